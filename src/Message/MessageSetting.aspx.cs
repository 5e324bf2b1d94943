/*
 * Fills the message-settings form from the stored settings of the session user. When a setting
 * record with a GID exists, the interval field is enabled with the stored value and the three read
 * flags set the checkboxes. Otherwise the interval is disabled with a default of 1. Without a
 * session user, nothing is filled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Message
{
    public class MessageSetting : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ck_interval;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_interval;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ck_sys;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ck_apply;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ck_audit;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_enter;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_userid;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_interval;
        private string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {

            #region 初始化个人消息设置
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();

                // h_userid gives the client the user id to save the settings against.
                h_userid.Value = strUserID.ToString();
            }
            if (strUserID != null)
            {
                UserMessageSettingDA da = new UserMessageSettingDA();
                UserMessageSettingEntity modelMsgSetting = da.GetUserMsgSettingByUserID(strUserID);
                if (modelMsgSetting != null)
                {
                    // A returned entity without a GID counts as having no saved setting, the same
                    // as a null result.
                    if (modelMsgSetting.GID != null)
                    {
                        // h_interval keeps the loaded interval and is left untouched in the
                        // default case.
                        h_interval.Value = modelMsgSetting.MessageInterVal.ToString();
                        txt_interval.Value = modelMsgSetting.MessageInterVal.ToString();
                        txt_interval.Disabled = false;
                        // The interval checkbox is ticked only when a saved setting exists.
                        ck_interval.Checked = true;
                        ck_sys.Checked = modelMsgSetting.IsReadSystem;
                        ck_apply.Checked = modelMsgSetting.IsReadApply;
                        ck_audit.Checked = modelMsgSetting.IsReadAudit;
                    }
                    else
                    {
                        // Default state: the interval box is disabled and shows 1, and the
                        // checkboxes keep their markup state.
                        txt_interval.Disabled = true;
                        txt_interval.Value = "1";
                    }
                }
                else
                {
                    txt_interval.Disabled = true;
                    txt_interval.Value = "1";
                }
            }
            #endregion
        }
    }
}

/*
 * Rejects a sales booking order. Page_Load requires a session user and, on the first load, keeps
 * the ORDNO query value in ViewState. Button1 refuses with an alert when GetSeaExportInfoDel
 * reports a reason for the order's export job. Otherwise, only for status 0 or 1, it stores the
 * TextBox1 reason with status 2, notifies the order's INPUTBY user and reloads the opener. Button2
 * only closes the window.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections.Generic;

namespace CalbeRo.Shipping
{
    public partial class SeaeOrderInfoRejected : System.Web.UI.Page
    {
        CrmSeaeorderDA CrmSeaeorderDA= new CrmSeaeorderDA();
        CrmSeaeorderEntity CrmSeaeorderEntity= new CrmSeaeorderEntity();
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA= new SeaExportInfoDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

         public string strUserID;
         private string strShowName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Server.Transfer ends this page's execution, so without a session user no handler
                // below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (!IsPostBack)
            {
                if (Request.QueryString["ORDNO"] != null)
                {
                    // Kept in ViewState so both button handlers can read it on postback.
                    this.ViewState["ORDNO"] = Request.QueryString["ORDNO"].ToString();
                }
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            Response.Write("<script>window.close();</script>");
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (this.ViewState["ORDNO"] != null)
            {
                TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["ORDNO"].ToString().Trim());

                // A non-null BSNO means an export job exists for this order. A non-empty string
                // from GetSeaExportInfoDel is then shown as the reason, and the order is left
                // unchanged.
                if (TopSeaeEntity.BSNO != null)
                {
                    string s = T_ALL_DA.GetSeaExportInfoDel(TopSeaeEntity.BSNO.Trim(), TopSeaeEntity.BSSTATUS, strUserID.Trim());
                    if (s != "")
                    {
                        Response.Write("<script>alert('" + s + " 因此不允许驳回！');window.close();</script>");
                        return;
                    }
                }
                CrmSeaeorderEntity = CrmSeaeorderDA.GetID(this.ViewState["ORDNO"].ToString().Trim());
                if (CrmSeaeorderEntity.ORDNO != null)
                {
                    // Only status 0 or 1 can be rejected; any other status leaves the order
                    // unchanged and writes no response.
                    if (CrmSeaeorderEntity.ORSTATUS.ToString().Trim().Equals("0") || CrmSeaeorderEntity.ORSTATUS.ToString().Trim().Equals("1"))
                    {
                        // Sets status 2 with the trimmed reason, doubling single quotes to keep
                        // both values inside their SQL literals.
                        int i = CrmSeaeorderDA.UpdateInfoCNTRTOTAL("update crm_seaeorder set ORREASON='" + this.TextBox1.Text.Trim().Replace("'", "''") + "',ORSTATUS='2' where ORDNO='" + this.ViewState["ORDNO"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());

                        // Success means exactly one row changed; any other count shows the retry
                        // alert instead.
                        if (i == 1)
                        {
                            ////消息提醒 Start		  
                            CalbeRo.EntityDA.UserDA userDA = new CalbeRo.EntityDA.UserDA();
                            CalbeRo.Models.UserEntity userEntity = new CalbeRo.Models.UserEntity();
                            // The receiver is found by the show name stored in the order's
                            // INPUTBY.
                            userEntity = userDA.GetUserAllBySHOWNAME(CrmSeaeorderEntity.INPUTBY);

                            IList<CalbeRo.Models.MessageEntity> listMsg = new List<CalbeRo.Models.MessageEntity>();
                            CalbeRo.EntityDA.MessageDA ALMS_Msg = new CalbeRo.EntityDA.MessageDA();
                            CalbeRo.Models.MessageEntity ALMS_MsgBody = new CalbeRo.Models.MessageEntity();
                            ALMS_MsgBody.GID = System.Guid.NewGuid().ToString();
                            ALMS_MsgBody.Name = "SeaOrderAudit";
                            ALMS_MsgBody.Description = "销售订舱审核通知";
                            ALMS_MsgBody.IsRead = false;
                            ALMS_MsgBody.ReadCount = 0;
                            ALMS_MsgBody.MessageContent = strShowName + " 未批准您的 [销售订舱审核] 申请,销售订舱被驳回 ";
                            ALMS_MsgBody.TaskID = "";
                            ALMS_MsgBody.Receiver = userEntity.Gid;
                            ALMS_MsgBody.TaskUrl = "shipping/SeaeOrderList.aspx";
                            ALMS_MsgBody.Type = ALMS_Msg.GetMessageType(CalbeRo.EntityDA.MessageType.SEAORDERAUDIT);
                            ALMS_MsgBody.RecvType = 3;

                            listMsg.Add(ALMS_MsgBody);

                            // 创建消息内容
                            if (listMsg.Count > 0)
                            {
                                // The notification is created only after the update succeeds.
                                ALMS_Msg.CreateMessage(CalbeRo.EntityDA.MessageType.SEAORDERAUDIT, listMsg);
                            }


                            ////消息提醒 end

                            Response.Write("<script>window.opener.location.reload();window.close();</script>");

                            return;
                        }
                        else
                        {
                            Response.Write("<script>alert('出错，请重新操作！');history.back();</script>");
                        }
                    }
                }
            }
        }
    }
}

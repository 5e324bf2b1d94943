/*
 * Shows a record's CODENAME, SHORTNAME and DESCRIPTION and submits new values for them. On first
 * load it reads the row for the id query string into read-only labels and copies the same values
 * into hidden fields. On save it passes the GID, those original values, the three edited text
 * boxes and the user's ID and display name to GetRepeatClient, and treats an empty result as
 * success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CalbeRo.EntityDA;
using System.Data.SqlClient;
namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitUpdate : System.Web.UI.Page
    {
        /// <summary>
        /// 处理类型
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        public string strUserID = string.Empty;
        public string strShowName = string.Empty;
        public int isOpenAnnounce;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private MoneyConvert MoneyConvert = new MoneyConvert();
        private Models.TopSeaeEntity TopSeaeEntity = new Models.TopSeaeEntity();
        private SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();

        private RangeDA RangeDA = new RangeDA();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in session the request is transferred to the error page and the
            // return stops the handler.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();


            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            // hdGid is set from the query string on every request, so the save postback sends the
            // same GID.
            if (Request.QueryString["id"] != null)
            {
                hdGid.Value = Request.QueryString["id"].ToString();
            }
            if (!IsPostBack)
            {
                if (hdGid.Value.ToString().Trim() != "")
                {
                    // Single quotes in the id are doubled before it is placed in the filter text;
                    // a null or empty result leaves the labels blank.
                    DataSet dsZ = T_ALL_DA.GetInfoClient(" and GID='" + hdGid.Value.ToString().Trim().Replace("'", "''") + "'");
                    if (dsZ==null)
                    {
                         
                    }
                    else
                    {
                        if (dsZ.Tables[0].Rows.Count>0)
                        {
                            tbCODENAME.Text = dsZ.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                            tbSHORTNAME.Text = dsZ.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                            tbDESCRIPTION.Text = dsZ.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                            // The hidden copies keep the loaded values across the postback and
                            // reach GetRepeatClient as the old values next to the edited ones.
                            hdyCODENAME.Value = dsZ.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                            hdySHORTNAME.Value = dsZ.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                            hdyDESCRIPTION.Value = dsZ.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                        }
                    }

                 }
                else
                {
                    
                }
            }
        }

        /// <summary>
        /// 生成编号
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // Gives "InfoClient" followed by the 32 hex digits of a new GUID with its hyphens
            // removed.
            string strBSNO = System.Guid.NewGuid().ToString();
            strBSNO = strBSNO.Replace("-", "");
            strBSNO = "InfoClient" + strBSNO;
            return strBSNO;
        }
        /// <summary>
        /// 判断是否为数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsNumeric(string s)
        {
            // Only text that int.Parse accepts counts: "12" is numeric, while "1.5", empty text,
            // null and values beyond the Int32 range are not.
            bool result = true;
            try
            {
                int bh = int.Parse(s);
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
                CalbeRo.EntityDA.T_ALL_DA bll = new CalbeRo.EntityDA.T_ALL_DA();
                // The lb text boxes hold the new values and the hdy hidden fields hold the values
                // loaded on first display; both sets are trimmed before the call.
                string sStr = bll.GetRepeatClient(hdGid.Value.ToString().Trim(), hdyCODENAME.Value.ToString().Trim(), hdySHORTNAME.Value.ToString().Trim(), hdyDESCRIPTION.Value.ToString().Trim(), lbCODENAME.Text.ToString().Trim(), lbSHORTNAME.Text.ToString().Trim(), lbDESCRIPTION.Text.ToString().Trim(), strUserID.Trim(), strShowName.Trim());

                // An empty string means success: the opener window reloads and the browser steps
                // back. Any other text shows a retry alert and leaves the form as it is.
                if (sStr == "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('操作成功！');window.opener.location.reload();history.back();</script>", false);
                    
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('出错，请重新填写！');</script>", false);
                }
         }
  }
}

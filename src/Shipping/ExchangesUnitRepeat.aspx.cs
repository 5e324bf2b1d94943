/*
 * Shows a client record chosen by the id query value and submits it together with a second client
 * picked in the browser. On first load, the record's CODENAME, SHORTNAME and DESCRIPTION fill the
 * labels and are copied into the hdy hidden fields. The submit handler can then send these
 * original values alongside the picked client's hdClientID and hd values, plus the current user,
 * to GetRepeatClient. An empty string back from that call counts as success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web.Mail;
using CalbeRo.EntityDA;
using ICSharpCode.SharpZipLib.Zip;

namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitRepeat : System.Web.UI.Page
    {
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        public string strUserID = string.Empty;
        public string strShowName = string.Empty;
        EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in session the request moves to the error page and nothing else runs.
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

            // Without id, hdGid keeps its posted value, which is empty on first load, so the
            // record lookup is skipped.
            if (Request.QueryString["id"] != null)
            {
                hdGid.Value = Request.QueryString["id"].ToString();
            }

            if (!IsPostBack)
            {
                if (hdGid.Value.ToString().Trim() != "")
                {
                    // Single quotes in the id are doubled before it goes into the filter text, so
                    // a quote stays inside the string literal.
                    DataSet dv = T_ALL_DA.GetInfoClient(" and GID='" + hdGid.Value.ToString().Trim().Replace("'", "''") + "'");
                    if (dv == null)
                    {
                    }
                    else
                    {
                        // Only the first matching row is shown; with no row, the labels keep their
                        // markup defaults.
                        if (dv.Tables[0].Rows.Count > 0)
                        {
                            tbCODENAME.Text = dv.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                            tbSHORTNAME.Text = dv.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                            tbDESCRIPTION.Text = dv.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                            // The hdy fields carry the loaded values across postbacks, because
                            // btnEnter_Click does not reload the record.
                            hdyCODENAME.Value = dv.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                            hdySHORTNAME.Value = dv.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                            hdyDESCRIPTION.Value = dv.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                        }
                    }
                }
                else
                {

                }
            }
            // Registered on every load, so the customer combo is set up each time the page
            // renders.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboCUSTOMERNAME();</script>");
        }

        /// <summary>
        /// Returns "InfoClient" followed by a new GUID with its dashes removed: 10 plus 32 hex
        /// digits, 42 characters in total.
        /// </summary>
        protected string getBSNO()
        {
            string BSNO = System.Guid.NewGuid().ToString();
            BSNO = BSNO.Replace("-", "");
            BSNO = "InfoClient" + BSNO;
            return BSNO;
        }
        EntityDA.MoneyConvert MoneyConvert = new EntityDA.MoneyConvert();
        Models.TopSeaeEntity TopSeaeEntity = new Models.TopSeaeEntity();
        EntityDA.SeaExportInfoDA SeaExportInfoDA = new EntityDA.SeaExportInfoDA();
        EntityDA.RangeDA RangeDA = new EntityDA.RangeDA();
        public int isOpenAnnounce;

        /// <summary>
        /// True only when int.Parse succeeds. "12" passes, while "12.5", "", null and values beyond
        /// the Int32 range all return false.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool result = true;
            try
            {
                int i = int.Parse(s);
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The labels are filled from the posted hd fields whatever the outcome, and any non-empty
        /// info string is reported as a generic error without its text.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            EntityDA.T_ALL_DA edt = new EntityDA.T_ALL_DA();
            string info = edt.GetRepeatClient(hdGid.Value.ToString().Trim(),hdyCODENAME.Value.ToString().Trim(),hdySHORTNAME.Value.ToString().Trim(),hdyDESCRIPTION.Value.ToString().Trim(),
                hdClientID.Value.ToString().Trim(),hdCODENAME.Value.ToString().Trim(),hdSHORTNAME.Value.ToString().Trim(),hdDESCRIPTION.Value.ToString().Trim(),strUserID.Trim(),
                strShowName.Trim());
            lbCODENAME.Text = hdCODENAME.Value.ToString().Trim();
            lbSHORTNAME.Text = hdSHORTNAME.Value.ToString().Trim();
            lbDESCRIPTION.Text = hdDESCRIPTION.Value.ToString().Trim();
            if (info == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('操作成功！');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        
    }
}

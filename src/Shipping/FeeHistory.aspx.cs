/*
 * Copies request inputs into hidden fields on each load. The bsno and oplb values pass through as
 * text, type is converted to an integer first, and the session's USERID is kept in strUserID.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace CalbeRo.Shipping
{
    public partial class FeeHistory : System.Web.UI.Page
    {
        private string strBSNO;
        private string strUserID;
        private int iFeeType;
        private string stroplb;

        protected HtmlGenericControl mygrid_container_fee;
        protected HtmlGenericControl mygrid_container_settlement;
        protected HtmlGenericControl mygrid_container_invoicemake;
        protected HtmlGenericControl mygrid_container_invoiceapp;
        protected HtmlGenericControl mygrid_container_invoiceverify;
        protected HtmlGenericControl mygrid_container_feemodify;
        protected HtmlForm form1;
        protected HtmlInputHidden h_bsno;
        protected HtmlInputHidden h_feetype;
        protected HtmlInputHidden h_oplb;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
                h_bsno.Value = strBSNO;
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
                h_oplb.Value = stroplb;
            }
            // If type is missing, h_feetype is left untouched rather than being set to 0.
            if (Request.QueryString["type"] != null)
            {
                // Any parse failure falls back to 0. For example, "3" gives 3, while "abc", an
                // empty value or "99999999999" (beyond int range) all throw and become 0, so
                // h_feetype always receives a plain integer.
                try
                {
                    iFeeType = int.Parse(Request.QueryString["type"].ToString());
                }
                catch
                {
                    iFeeType = 0;
                }
                h_feetype.Value = iFeeType.ToString();
            }
        }
    }
}

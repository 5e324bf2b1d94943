/*
 * Turns an amount into a text line. The iums query value is parsed as a decimal and passed to
 * MoneyConvert.ConverDigToEng, then the HTML-encoded sums value and " ONLY." are appended, so iums
 * "12.5" with sums "USD" gives "<converted text> USD ONLY.". This runs on postbacks too, nothing
 * is written when iums is missing or empty, and a non-numeric iums makes decimal.Parse throw.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using CalbeRo.EntityDA;
namespace CalbeRo.FeeCodes
{
    public partial class TOTALNOAdapter : System.Web.UI.Page
    {
        private string iums="";
        private string sums="";
        private string str = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["iums"] != null)
            {
                iums = Request.QueryString["iums"].ToString();
            }
            if (Request.QueryString["sums"] != null)
            {
                sums = Request.QueryString["sums"].ToString();
            }
            if (iums != "")
            {
                str = MoneyConvert.ConverDigToEng(decimal.Parse(iums)) + " "+HttpUtility.HtmlEncode(sums)+" ONLY.";
                Response.Write(str);
            }
        }
    }
}

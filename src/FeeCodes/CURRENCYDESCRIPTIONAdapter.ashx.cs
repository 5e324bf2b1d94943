/*
 * Looks up a currency's DESCRIPTION in code_currency by the CODENAME query value and writes it as
 * the whole response. A missing CODENAME queries with an empty code. A description equal to the
 * fixed literal checked below is sent back as an empty string.
 */
namespace CalbeRo.FeeCodes
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Text;
    using System.Data;
    using System.Web.UI;

    using CalbeRo.EntityDA;
    using CalbeRo.Models;

    public class CURRENCYDESCRIPTIONAdapter : Page
    {
        private string strCODENAME = "";
        private string strPortName = "";
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private UnicodeEncoding unicode = new UnicodeEncoding();
        protected void Page_Load(object sender, EventArgs e)
        {

            if (this.Request.QueryString["CODENAME"] != null)
            {
                this.strCODENAME = unicode.GetString(unicode.GetBytes(this.Request.QueryString["CODENAME"].ToString()));
            }
            // Doubling single quotes keeps the code inside its SQL string literal. Top 1 returns
            // one row even when several rows share the code.
            this.strPortName = T_ALL_DA.GetStrSQL("DESCRIPTION", "SELECT top 1 DESCRIPTION FROM [code_currency] where CODENAME='" + this.strCODENAME.Replace("'", "''") + "'");
            if (this.strPortName == "人民币")
            {
                this.strPortName = "";
            }
            this.Response.Write(strPortName);
        }

    }
}

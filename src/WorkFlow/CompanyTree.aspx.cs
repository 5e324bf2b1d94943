/*
 * Shows the company named by the compid query value as the single option in the sel_company list.
 * Page_Load stores the session user and the trimmed compid. InitWorkFlowInfo runs only when compid
 * is present, and it adds an option with the company's NAME as text and its GID as value. An empty
 * compid adds nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.WorkFlow
{
    public partial class CompanyTree : System.Web.UI.Page
    {
        private string strUserID;
        private string strCompanyID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["compid"] != null)
            {
                strCompanyID = Request.QueryString["compid"].ToString().Trim();
            }
            if (strCompanyID != null)
            {
                InitWorkFlowInfo();
            }
        }



        private void InitWorkFlowInfo()
        {
            CompanyDA CompanyDA = new CompanyDA();
            CompanyEntity CompanyInfo = new CompanyEntity();
            if (strCompanyID != "")
            {
                CompanyInfo = CompanyDA.GetCompanyByID(strCompanyID);
                sel_company.Items.Add(new ListItem(CompanyInfo.NAME, CompanyInfo.GID));
            }
        }

    }
}

/*
 * Code-behind that, on each load, copies the USERID session value and the "mod" query-string value
 * into hidden inputs so they are rendered with the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Settlements
{
    public class FeePayAudit : System.Web.UI.Page
    {
        /// <summary>
        /// ASP.NET binds these protected fields to the controls with the same IDs in the page
        /// markup. This class writes only to h_userid and h_mod.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl anylinkmenu1;
        protected System.Web.UI.HtmlControls.HtmlAnchor btprint;
        protected System.Web.UI.HtmlControls.HtmlAnchor btprint2;
        protected System.Web.UI.WebControls.DropDownList ddlBILLSTATUS;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_payaudit;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_userid;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_mod;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_searchJson;

        private string strUserID;
        private string strModuleName;

        /// <summary>
        /// Runs on every request, postbacks included. When the session entry or the query parameter
        /// is missing, the matching hidden field keeps its value from the markup.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                h_userid.Value = strUserID;
            }
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString();
                h_mod.Value = strModuleName;
            }
        }
    }
}

/*
 * Reads the optional mod query-string value on every request and copies it into the hidden field
 * h_mod, which renders it into the page; all other declared controls keep what the markup sets.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace CalbeRo.Settlements
{
	public partial class RecvSettleApplication : System.Web.UI.Page
    {
		private string strModuleName;

        protected HtmlGenericControl anylinkmenu1;
        protected HtmlAnchor btprint;
        protected HtmlAnchor btprint2;
        protected HtmlForm form1;
        protected DropDownList ddlBILLSTATUS;
        protected HtmlSelect sel_customer;
        protected HtmlInputButton input1;
        protected HtmlInputText txt_billno;
        protected HtmlInputText txt_blno;
        protected HtmlInputButton input2;
        protected HtmlGenericControl mygrid_container_application;
        protected HtmlInputHidden h_mod;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_searchJson;

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // When mod is absent, strModuleName stays null and h_mod keeps whatever value its
            // markup or postback gave it.
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString();
                h_mod.Value = strModuleName;
            }
		}


    }
}

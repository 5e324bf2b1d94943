/*
 * Code-behind for a query page that fills the date box with the database server's current date on
 * the first request only, so that postbacks keep whatever the user entered.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Newtonsoft.Json;
using CalbeRo.EntityDA;
using CalbeRo.Filter;

namespace CalbeRo.ZenmerioInfoLCL
{
    public class WmsFeeLCLQuery : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlInputText txt_outDate;
        protected HtmlSelect sel_customer;
        protected HtmlInputText txt_blno;
        protected HtmlInputText txt_customno;
        protected HtmlInputCheckBox ck_isout;
        protected HtmlGenericControl mygrid_container_invoiceapp;
        protected HtmlForm form1;
        protected HtmlInputHidden h_searchJson;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_outDate;
        protected HtmlInputHidden h_blno;
        protected HtmlInputHidden h_issearch;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                T_ALL_DA da = new T_ALL_DA();
                // Style 20 formats the date as year-month-day followed by the time, and char(10)
                // keeps only the first ten characters, so the box gets only the date part.
                txt_outDate.Value = da.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            }
        }
    }
}

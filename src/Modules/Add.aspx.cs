/*
 * Declares the server controls of an entry form (text inputs, a parent select list and two
 * buttons), which ASP.NET binds to these fields by ID. Page_Load does no work, so each control
 * shows only what its markup and any posted values give it.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRoComponent;
using CalbeRo.EntityDA;

namespace CalbeRo.Modules
{
    public partial class Add : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputText txt_name;
        protected HtmlInputText txt_description;
        protected HtmlInputText txt_linkurl;
        protected HtmlInputText txt_icon;
        protected HtmlInputText txt_state;
        protected HtmlInputText txt_sort;
        protected HtmlSelect list_parent;
        protected ClickOnceButton btn_enter;
        protected ClickOnceButton btn_update;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}

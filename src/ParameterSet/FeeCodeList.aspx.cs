/*
 * Page code-behind whose load handler is empty, so a request runs no server logic from this class.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;


namespace CalbeRo.ParameterSet
{
    public partial class FeeCodeList : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}

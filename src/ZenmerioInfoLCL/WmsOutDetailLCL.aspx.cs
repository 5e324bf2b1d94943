/*
 * Backs the WmsOutDetailLCL page; its Page_Load is empty, so it sets no control values.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;
using System;
using System.Web;
using System.Web.UI; 

namespace CalbeRo.ZenmerioInfoLCL
{ 
    public partial class WmsOutDetailLCL : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}

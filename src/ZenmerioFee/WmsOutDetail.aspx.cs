/*
 * Code-behind for an ASP.NET page whose server side does nothing when it loads; the page's HTML
 * controls and hidden inputs are declared in the partial designer class.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.Services;
using System.Web.Services.Description;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request, postbacks included, but sets no control values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }


    }
}

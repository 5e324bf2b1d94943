using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DsClass;
using ts = HcDBUtility.ClassForOptions;
using com.zenmerioCard.comBLL;
using DbHelperOra;
using System.Web.Services;
using System.Web.Services.Description;
using com.zenmerioBI.WebService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using BaseClass;
using TruckerPlatformWebService;
using HelpTools;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Nothing is set on the server at load, so each field and hidden input keeps its markup
        /// value, or its posted value on postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }


    }
}

/*
 * Code-behind for the exchange rate list page. Its load handler is empty, so the server adds
 * nothing on any request beyond the markup and the controls declared for it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.SessionState;
using JsonHelper;
using CalbeRo.DataAccess;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalbeRo.FeeCodes
{
    public partial class ExchangeRateList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}

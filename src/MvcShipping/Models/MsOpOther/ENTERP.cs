/*
 * Pairs a customer with an enterprise id as two plain strings that start empty. Neither has a
 * ModelDB tag, and no table name is set, unlike the row models beside it.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;


namespace CalbeRo.MvcShipping.Models.MsOpOther
{
    [Newtonsoft.Json.JsonObject]
    public class ENTERP : ModelObjectBase
    {
        private string _CUSTOMER = string.Empty;
        public string CUSTOMER
        {
            get { return _CUSTOMER; }
            set { _CUSTOMER = value; }
        }

        private string _ENTERPID = string.Empty;
        public string ENTERPID
        {
            get { return _ENTERPID; }
            set { _ENTERPID = value; }
        }
    }
}

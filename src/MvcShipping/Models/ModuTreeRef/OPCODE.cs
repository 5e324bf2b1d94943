/*
 * Holds one operation code in OPID on top of ModelObjectBillBody. It carries no ModelDB tag and
 * sets no table name.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;
using System.Xml.Serialization;

namespace CalbeRo.MvcShipping.Models.ModuTreeRef
{
    [Newtonsoft.Json.JsonObject]
    public class OPCODE : ModelObjectBillBody
    {

        private string _opcode = string.Empty;
        public string OPID
        {
            get { return _opcode; }
            set { _opcode = value; }
        }
    }
}

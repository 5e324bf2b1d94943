/*
 * Holds two strings, NewStatus and NewStatusRef, both empty by default, in a ModelObjectBillBody
 * with Newtonsoft.Json support; it sets no table name or bill-number field itself.
 */
using Newtonsoft.Json;

using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Comm
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class NewStatusmb : ModelObjectBillBody
    {
        private string _NewStatus = string.Empty;
        public string NewStatus
        {
            get { return _NewStatus; }
            set { _NewStatus = value; }
        }

        private string _NewStatusRef = string.Empty;
        public string NewStatusRef
        {
            get { return _NewStatusRef; }
            set { _NewStatusRef = value; }
        }
    }
}

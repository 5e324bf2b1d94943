/*
 * Carries a single KeyField string in a ModelObjectBillBody with Newtonsoft.Json support, and sets
 * an empty table name and an empty bill-number field name.
 */
using Newtonsoft.Json;

using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Comm
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class Keymb : ModelObjectBillBody
    {
        private string _KeyField = string.Empty;
        public string KeyField
        {
            get { return _KeyField; }
            set { _KeyField = value; }
        }

        public Keymb()
            : base()
        {
            this.TableName = "";
        }

        public override string GetBillNoFieldName(){

            return "";
        }
    }
}

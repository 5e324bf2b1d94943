/*
 * A bill-head model whose constructor binds it to the Import_main table, with Count kept as a
 * string.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class HTmb : ModelObjectBillHead
    {
        public HTmb()
        {
            this.TableName = "Import_main";
        }

        private string _count;
        public string Count
        {
            get { return _count; }
            set { _count = value; }
        }
    }
}

/*
 * Pairs a unit string with a decimal quantity and reports "BsNo" to its ModelObjectBillBody base
 * as the bill-number field name.
 */
using Newtonsoft.Json;

using HcUtility;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsSeaeFee
{
    [JsonObject]
    public class MsFeeUnit : ModelObjectBillBody
    {
        public string UNIT { get; set; }

        public decimal QUANTITY { get; set; }

        #region Overridden Methods
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
        #endregion Methods

    }//end class
}

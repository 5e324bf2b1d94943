/*
 * A bill-head model that pairs a field identifier with its value as strings. Its constructor sets
 * no TableName, unlike CZmb and HTmb, and both values start as null.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class Fieldmb: ModelObjectBillHead
    {
        public Fieldmb()
        {

        }
        private string _fieldId;
        public string FieldId
        {
            get { return _fieldId; }
            set { _fieldId = value; }
        }
        private string _fieldValue;
        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }
    }
}

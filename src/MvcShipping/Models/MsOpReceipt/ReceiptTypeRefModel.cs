/*
 * A plain data holder describing a receipt type and its defaults, marked for Newtonsoft.Json to
 * serialize as a JSON object.
 */
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpReceipt
{
    [JsonObject]
    public class ReceiptTypeRefModel
    {
        public string ReceiptCode { get; set; }
        public string Name { get; set; }
        public string DefaultCurr { get; set; }
        public string Description { get; set; }
        public string CodeAndName { get; set; }
        public string DefaultDebit { get; set; }
        public string DefaultCredit { get; set; }
    }
}

/*
 * Carries a single invoice number for JSON; INVNO returns "*" until a value is assigned.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.Account.Models.Chfee_cheque
{
    [JsonObject]
    public class ChInvoiceNo
    {
        public ChInvoiceNo()
        {
        }

        private string _Invno = "*";
        public string INVNO
        {
            get { return _Invno; }
            set { _Invno = value; }
        }
    }
}

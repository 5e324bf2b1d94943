/*
 * Carries only an invoice number for JSON exchange; INVNO reads "*" until set.
 */
namespace CalbeRo.Areas.Account.Models.Chfee_Invoice
{
    using Newtonsoft.Json;
    /// <summary>
    /// 发票是实体类
    /// </summary>
    [JsonObject]
    public class ChInvoiceNo
    {

        private string _Invno = "*";
        /// <summary>
        /// 发票编号
        /// </summary>
        public string INVNO { get { return _Invno; } set { _Invno = value; } }
    }
}

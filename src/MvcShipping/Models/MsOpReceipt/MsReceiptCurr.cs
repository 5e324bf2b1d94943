/*
 * Holds a currency code and a decimal DEFRATE that starts at zero. Neither property carries
 * ModelDBAttribute, and this class sets no table name.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpReceipt
{
    [JsonObjectAttribute]
    public class MsReceiptCurr:ModelObjectBillBody
    {
        private string _Curr = string.Empty;
        /// <summary>
        /// 货币
        /// </summary>
        public string CURR
        {
            get { return _Curr; }
            set { _Curr = value; }
        }

        private decimal _defrate = 0;
        /// <summary>
        /// 默认基数
        /// </summary>
        public decimal DEFRATE
        {
            get { return _defrate; }
            set { _defrate = value; }
        }

    }
}

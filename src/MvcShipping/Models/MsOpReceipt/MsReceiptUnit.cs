/*
 * Holds a unit, a second unit SUNIT and a decimal QUANTITY. No property carries ModelDBAttribute,
 * and this class sets no table name.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpReceipt
{
    [JsonObjectAttribute]
    public class MsReceiptUnit : ModelObjectBillBody
    {
        private string _unit = string.Empty;
        /// <summary>
        /// 单位
        /// </summary>
        public string UNIT
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private string _sunit = string.Empty;
        /// <summary>
        /// 转换单位
        /// </summary>
        public string SUNIT
        {
            get { return _sunit; }
            set { _sunit = value; }
        }

        /// <summary>
        /// Zero until it is set, so a freshly built instance reports no quantity.
        /// </summary>
        private decimal _quantity = 0;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal QUANTITY
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

    }
}

/*
 * Adds two string properties, SALESNO and DELIVERYNO, to the inherited fee object; both start
 * empty and carry no ModelDBAttribute.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// 从Excel 导入的费用对象
    /// </summary>
    [JsonObject]
    public class MsChFeeImport : MsChFee
    {
        // 销售单号
        private string _SALESNO = string.Empty;
        public string SALESNO { get { return _SALESNO; } set { _SALESNO = value; } }

        // 交货单号
        private string _DELIVERYNO = string.Empty;
        public string DELIVERYNO { get { return _DELIVERYNO; } set { _DELIVERYNO = value; } }
    }
}

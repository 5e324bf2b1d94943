/*
 * Builds a unique serial number from a new GUID's text by stripping its four hyphens and prefixing
 * "CarE". The result is 36 characters: 4 for the prefix plus 32 hex digits.
 */
using System;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 类 CrmPriceCarrierDA 有关承运人的方法实现类
    /// </summary>
    public partial class CrmPriceCarrierDA
    {
        /// <summary>
        /// 生成唯一编号
        /// </summary>
        /// <returns>返回唯一编号(流水号)</returns>
        protected string getBSNO()
        {
            string sequenceValue = System.Guid.NewGuid().ToString();
            sequenceValue = sequenceValue.Replace("-", "");
            sequenceValue = "CarE" + sequenceValue;
            return sequenceValue;
        }  

    }
}

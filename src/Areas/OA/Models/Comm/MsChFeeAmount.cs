/*
 * Holds a fee record from the base MsChFee plus one extra text value, FeeNameAmount, for a fee
 * total; it adds no logic of its own.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.Comm
{
    /// <summary>
    /// 合计费用实体类
    /// </summary>
    [JsonObject]
    public class MsChFeeAmount : MsChFee
    {

        #region === 私有变量 ==========

        /// <summary>
        /// Starts as an empty string, so FeeNameAmount reads as "" rather than null until it is
        /// set.
        /// </summary>
        private string _FeeNameAmount = string.Empty;

        #endregion

        #region === 构造函数 ==========

        public MsChFeeAmount()
        {
        }

        #endregion

        #region === 公共属性 ==========

        /// <summary>
        /// 费用金额
        /// </summary>
        public string FeeNameAmount
        {
            get { return _FeeNameAmount; }
            set { _FeeNameAmount = value; }
        }

        #endregion
    }
}

/*
 * Holds one currency's rate pair as a bill body object that Newtonsoft.Json serializes: the code
 * CURR, the bill rate EXRATE and the fixed rate DFEXRATE. It sets no table name and marks no
 * property with ModelDBAttribute.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.Chfee_Exrate
{
    [JsonObject]
    public class ChFeeExrate : ModelObjectBillBody
    {


        /// <summary>
        /// 币别
        /// </summary>
        private string _curr = string.Empty;
        /// <summary>
        /// 币别
        /// </summary>
        public string CURR
        {
            get { return _curr; }
            set { _curr = value; }
        }

        /// <summary>
        /// 单据汇率
        /// </summary>
        private decimal _exrate = 0;
        /// <summary>
        /// 单据汇率
        /// </summary>
        public decimal EXRATE
        {
            // A new object reports 0 here, so a 0 cannot be told apart from a rate never assigned.
            get { return _exrate; }
            set { _exrate = value; }
        }

        /// <summary>
        /// 固定汇率
        /// </summary>
        private decimal _dfexrate = 0;
        /// <summary>
        /// 固定汇率
        /// </summary>
        public decimal DFEXRATE
        {
            get { return _dfexrate; }
            set { _dfexrate = value; }
        }

    }
}

/*
 * Holds one summary line of fees for a bill body: a fee type code with its display text, an amount
 * and a currency. It is JSON-serializable.
 */
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Account.Models.Chfee_do_Sum
{
    /// <summary>
    /// Summary description for Chfee_do_Sum
    /// </summary>
    [JsonObject]
    public class Chfee_do_Sum : ModelObjectBillBody
    {
        #region Model
        private int _feeType = 0;
        private string _feeType_Ref = string.Empty;
        private decimal _amount = 0;
        /// <summary>
        /// The currency defaults to "RMB", so a summary row whose currency is never set reports in
        /// RMB.
        /// </summary>
        private string _currency = "RMB";

        public int FEETYPE
        {
            get { return _feeType; }
            set { _feeType = value; }
        }

        /// <summary>
        /// FEETYPEREF is stored separately and is never derived from FEETYPE, so the two must be
        /// set together to stay in step.
        /// </summary>
        public string FEETYPEREF
        {
            get { return _feeType_Ref; }
            set { _feeType_Ref = value; }
        }
        /// <summary>
        /// 费用金额
        /// </summary>
        public decimal AMOUNT
        {
            set { _amount = value; }
            get { return _amount; }
        }
        /// <summary>
        /// 币种
        /// </summary>
        public string CURRENCY
        {
            set { _currency = value; }
            get { return _currency; }
        }
        #endregion Model
    }
}

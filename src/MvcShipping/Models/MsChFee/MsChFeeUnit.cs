/*
 * Defines two bill-body models that have no constructor, no table name and no ModelDBAttribute
 * markings. MsFeeUnit pairs two unit strings with a decimal quantity, and MsFeeCurr pairs a fee ID
 * and a currency with two decimal rates. All strings start empty and all decimals start at zero.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    [JsonObject]
    public class MsFeeUnit : ModelObjectBillBody
    {
        private string _unit = string.Empty;
        public string UNIT
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private string _sunit = string.Empty;
        public string SUNIT
        {
            get { return _sunit; }
            set { _sunit = value; }
        }

        private decimal _quantity = 0;
        public decimal QUANTITY
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
    }

    [JsonObject]
    public class MsFeeCurr : ModelObjectBillBody
    {
        /// <summary>
        /// 费用ID
        /// </summary>
        private string _GID = string.Empty;
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _Curr = string.Empty;
        public string CURR
        {
            get { return _Curr; }
            set { _Curr = value; }
        }

        /// <summary>
        /// DEFRATE and CRDEFRATE are separate values, so one currency can carry two different
        /// default rates. A rate that was never set reads as zero.
        /// </summary>
        private decimal _defrate = 0;
        public decimal DEFRATE
        {
            get { return _defrate; }
            set { _defrate = value; }
        }

        private decimal _crdefrate = 0;
        public decimal CRDEFRATE
        {
            get { return _crdefrate; }
            set { _crdefrate = value; }
        }

    }
}

/*
 * Holds fee summary figures for one business number. MsChFeeGain maps to the fee_gain table and
 * holds debit, credit and profit amounts split into RMB, USD and other currencies, each with a
 * total. MsOpGain is a plain per-currency row with no table mapping and no base class. Every
 * amount is an independent settable decimal that starts at zero. Neither class computes totals or
 * profit from the other values, so the code that fills them must keep TTLDR, TTLCR and the profit
 * fields consistent with their parts.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// 收益
    /// </summary>
    [JsonObject]
    public class MsChFeeGain : ModelObjectBillBody
    {
        /// <summary>
        /// Field initializers run before this body, so an instance already has empty strings, zero
        /// amounts and a null CREATETIME; this body only adds the table name.
        /// </summary>
        public MsChFeeGain()
            : base()
        {
            base.TableName = "fee_gain";
        }

        private string _gId = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GId
        {
            get { return _gId; }
            set { _gId = value; }
        }

        /// <summary>
        /// BsNo carries the Primary operation type but not IsPrimary. GId alone is flagged as the
        /// primary key, while BsNo is still marked alongside it.
        /// </summary>
        private string _bsNo = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary)]
        public string BsNo
        {
            get { return _bsNo; }
            set { _bsNo = value; }
        }

        /// <summary>
        /// CUSTOMERNAME has no ModelDBAttribute, unlike the other properties of this class, so it
        /// is the one value here left out of that marking.
        /// </summary>
        private string _CustomerName = string.Empty;
        public string CUSTOMERNAME
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }
        /// <summary>
        /// The amounts come in three groups, DR, CR and PROFIT, and each group has RMB, USD and OT
        /// values plus a TTL value. None of these values is derived from the others.
        /// </summary>
        private decimal _rmbdr = 0;
        [ModelDBAttribute()]
        public decimal RMBDR
        {
            get { return _rmbdr; }
            set { _rmbdr = value; }
        }
        private decimal _usddr = 0;
        [ModelDBAttribute()]
        public decimal USDDR
        {
            get { return _usddr; }
            set { _usddr = value; }
        }

        private decimal _otdr = 0;
        [ModelDBAttribute()]
        public decimal OTDR
        {
            get { return _otdr; }
            set { _otdr = value; }
        }

        private decimal _ttldr = 0;
        [ModelDBAttribute()]
        public decimal TTLDR
        {
            get { return _ttldr; }
            set { _ttldr = value; }
        }

        private decimal _rmbcr = 0;
        [ModelDBAttribute()]
        public decimal RMBCR
        {
            get { return _rmbcr; }
            set { _rmbcr = value; }
        }

        private decimal _usdcr = 0;
        [ModelDBAttribute()]
        public decimal USDCR
        {
            get { return _usdcr; }
            set { _usdcr = value; }
        }

        private decimal _otcr = 0;
        [ModelDBAttribute()]
        public decimal OTCR
        {
            get { return _otcr; }
            set { _otcr = value; }
        }

        private decimal _ttlcr = 0;
        [ModelDBAttribute()]
        public decimal TTLCR
        {
            get { return _ttlcr; }
            set { _ttlcr = value; }
        }

        private decimal _rmbprofit = 0;
        [ModelDBAttribute()]
        public decimal RMBPROFIT
        {
            get { return _rmbprofit; }
            set { _rmbprofit = value; }
        }

        private decimal _usdprofit = 0;
        [ModelDBAttribute()]
        public decimal USDPROFIT
        {
            get { return _usdprofit; }
            set { _usdprofit = value; }
        }

        private decimal _otprofit = 0;
        [ModelDBAttribute()]
        public decimal OTPROFIT
        {
            get { return _otprofit; }
            set { _otprofit = value; }
        }

        private decimal _ttlprofit = 0;
        [ModelDBAttribute()]
        public decimal TTLPROFIT
        {
            get { return _ttlprofit; }
            set { _ttlprofit = value; }
        }

        private string _createuser = string.Empty;
        [ModelDBAttribute()]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// This property is nullable, so a record without a creation time stays null instead of
        /// getting a default date.
        /// </summary>
        private DateTime? _createtime;
        [ModelDBAttribute()]
        public DateTime? CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// The name is returned as a fixed string, the same one MsChFeeDo reports.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }

    /// <summary>
    /// Unlike MsChFeeGain, this class has no base class, no constructor and no ModelDBAttribute
    /// markings, so it only carries values, for example as JSON.
    /// </summary>
    [JsonObject]
    public class MsOpGain
    {
        private string _Curr = string.Empty;
        public string CURR
        {
            get { return _Curr; }
            set { _Curr = value; }
        }

        private decimal _noratedr = 0;
        public decimal NORATEDR
        {
            get { return _noratedr; }
            set { _noratedr = value; }
        }

        private decimal _dr = 0;
        public decimal DR
        {
            get { return _dr; }
            set { _dr = value; }
        }

        private decimal _noratecr = 0;
        public decimal NORATECR
        {
            get { return _noratecr; }
            set { _noratecr = value; }
        }

        private decimal _cr = 0;
        public decimal CR
        {
            get { return _cr; }
            set { _cr = value; }
        }

        /// <summary>
        /// PROFITRATE and the NORATE fields sit beside DR, CR and PR as separately set values.
        /// Nothing here computes a rate from them, so the zero default cannot be told apart from a
        /// real zero.
        /// </summary>
        private decimal _noratepr = 0;
        public decimal NORATEPR
        {
            get { return _noratepr; }
            set { _noratepr = value; }
        }

        private decimal _pr = 0;
        public decimal PR
        {
            get { return _pr; }
            set { _pr = value; }
        }

        private decimal _profitrate = 0;
        public decimal PROFITRATE
        {
            get { return _profitrate; }
            set { _profitrate = value; }
        }
    }
}

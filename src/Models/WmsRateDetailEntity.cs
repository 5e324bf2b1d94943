/*
 * Holds one rate detail line as plain properties: an associated number and customer name, integer
 * fee type, grade and scale codes, a billing date range, a fee unit and price, a quantity, an
 * amount and audit fields. Every new instance receives its own GUID string as GID, while the other
 * values sit at their initial defaults until a caller fills them.
 */
using System;

namespace CalbeRo.Models
{
    public class WmsRateDetailEntity
    {
        public WmsRateDetailEntity()
        { }
        /// <summary>
        /// Guid.NewGuid().ToString() yields a 36-character hyphenated hex string, so two instances
        /// built in a row practically never share a GID unless a caller overwrites it.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        private string _associatedno = "";
        private string _customername = "";
        private int _feetype = 0;
        private int _feegrade = 0;
        /// <summary>
        /// The billing dates have no initializer and start at DateTime.MinValue, unlike the create
        /// and modify times, which start at construction time.
        /// </summary>
        private DateTime _startbillingdate;
        private DateTime _endbillingdate;
        private int _feescale = 0;
        private string _feeunit = "";
        private decimal _feeprice = 0;
        private decimal _goodspfsl = 0;
        /// <summary>
        /// OUTFEE is stored, not computed: nothing here multiplies FEEPRICE by GOODSPFSL, so any
        /// such relation is kept by whoever sets the values.
        /// </summary>
        private decimal _outfee = 0;
        private string _remark = "";
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string ASSOCIATEDNO
        {
            set { _associatedno = value; }
            get { return _associatedno; }
        }
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        public int FEETYPE
        {
            set { _feetype = value; }
            get { return _feetype; }
        }
        public int FEEGRADE
        {
            set { _feegrade = value; }
            get { return _feegrade; }
        }
        public DateTime STARTBILLINGDATE
        {
            set { _startbillingdate = value; }
            get { return _startbillingdate; }
        }
        public DateTime ENDBILLINGDATE
        {
            set { _endbillingdate = value; }
            get { return _endbillingdate; }
        }
        public int FEESCALE
        {
            set { _feescale = value; }
            get { return _feescale; }
        }
        public string FEEUNIT
        {
            set { _feeunit = value; }
            get { return _feeunit; }
        }
        public decimal FEEPRICE
        {
            set { _feeprice = value; }
            get { return _feeprice; }
        }
        public decimal GOODSPFSL
        {
            set { _goodspfsl = value; }
            get { return _goodspfsl; }
        }
        public decimal OUTFEE
        {
            set { _outfee = value; }
            get { return _outfee; }
        }
        public string REMARK
        {
            set { _remark = value; }
            get { return _remark; }
        }
        public string CREATEUSER
        {
            set { _createuser = value; }
            get { return _createuser; }
        }
        public DateTime CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }
    }
}

/*
 * Describes one fee rate and gives every member a starting value at construction, so a new
 * instance is usable without setting anything. Strings start empty rather than null, the type
 * codes start at 1 and amounts at 0. Each property is a plain get/set with no checks.
 */
using System;

namespace CalbeRo.Models
{
    public class WmsRateEntity
    {
        /// <summary>
        /// ENDBILLINGDATE is the one member without an initializer, so it starts at
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _endbillingdate;
        public DateTime ENDBILLINGDATE
        {
            get { return _endbillingdate; }
            set { _endbillingdate = value; }
        }

        private decimal _addprice = 0;
        public decimal ADDPRICE
        {
            get { return _addprice; }
            set { _addprice = value; }
        }

        private decimal _CAPPRICE = 0;
        public decimal CAPPRICE
        {
            get { return _CAPPRICE; }
            set { _CAPPRICE = value; }
        }

        private string _feename = "";
        public string FEENAME
        {
            get { return _feename; }
            set { _feename = value; }
        }

        /// <summary>
        /// RATETYPE and FEETYPE both start at 1 rather than the int default of 0, so a fresh object
        /// already carries type 1.
        /// </summary>
        private int _ratetype = 1;
        public int RATETYPE
        {
            get { return _ratetype; }
            set { _ratetype = value; }
        }

        private int _FEETYPE = 1;
        public int FEETYPE
        {
            get { return _FEETYPE; }
            set { _FEETYPE = value; }
        }

        private bool _ISCHANGE = false;
        public bool ISCHANGE
        {
            get { return _ISCHANGE; }
            set { _ISCHANGE = value; }
        }

        /// <summary>
        /// Each instance gets its own new Guid string as GID, in the hyphenated 36-character form,
        /// so two new objects get distinct ids unless GID is overwritten.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _BSNO = "";
        private int _FEEGRADE = 0;
        private int _FEESCALE = 0;
        private decimal _FEEPRICE = 0;
        private string _FEEUNIT = "";
        private string _CREATEUSER = "";
        /// <summary>
        /// CREATETIME and MODIFIEDTIME are both set from local DateTime.Now as the fields
        /// initialize. They are therefore nearly equal on a new object and show construction time,
        /// not save time; later edits do not update MODIFIEDTIME by themselves.
        /// </summary>
        private DateTime _CREATETIME = System.DateTime.Now;
        private string _MODIFIEDUSER = "";
        private DateTime _MODIFIEDTIME = System.DateTime.Now;
        private string _REMARK = "";
        private string _CUSTOMERNAME = "";
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        public string BSNO
        {
            set { _BSNO = value; }
            get { return _BSNO; }
        }

        public int FEEGRADE
        {
            set { _FEEGRADE = value; }
            get { return _FEEGRADE; }
        }

        public int FEESCALE
        {
            set { _FEESCALE = value; }
            get { return _FEESCALE; }
        }

        public decimal FEEPRICE
        {
            set { _FEEPRICE = value; }
            get { return _FEEPRICE; }
        }

        public string FEEUNIT
        {
            set { _FEEUNIT = value; }
            get { return _FEEUNIT; }
        }

        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }

        public DateTime CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }

        public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }

        public DateTime MODIFIEDTIME
        {
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }

        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }

        public string CUSTOMERNAME
        {
            set { _CUSTOMERNAME = value; }
            get { return _CUSTOMERNAME; }
        }
    }
}

/*
 * Carries one detail line under numbered property names. Each property is a plain get and set over
 * a private field, in the order the fields are declared, with no validation and no link between
 * the amounts.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// 明细档类参数
    /// </summary>
    public class JsonCwVouchersAddDoEntity
    {

        #region Model
        private string _gid;
        /// <summary>
        /// _itemno is an int and the five decimal fields are not nullable, so an unset number reads
        /// back as zero rather than as missing.
        /// </summary>
        private int _itemno;
        private string _explan;
        private string _accid;
        private string _accname;
        /// <summary>
        /// The debit and credit amounts, the foreign-currency amounts and _fcyexrate are stored
        /// separately, and nothing here derives one from another; a caller that changes one amount
        /// must set the related ones itself.
        /// </summary>
        private decimal _amtdr;
        private decimal _amtcr;
        private decimal _fcydr;
        private decimal _fcycr;
        private decimal _fcyexrate;
        private string _corpid;
        private string _customername;
        private string _sale;
        private string _blno;
        
        #endregion

        #region 构造函数

        public JsonCwVouchersAddDoEntity()
        { }

        #endregion

        #region 公共属性

        /// <summary>
        /// Mapping: CwVouchersAddDo1 is _gid, 2 is _itemno, 3 is _explan, 4 is _accid, 5 is
        /// _accname, 6 is _amtdr, 7 is _amtcr, 8 is _fcydr, 9 is _fcycr, 10 is _fcyexrate, 11 is
        /// _corpid, 12 is _customername, 13 is _sale and 14 is _blno.
        /// </summary>
        public string CwVouchersAddDo1
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public int CwVouchersAddDo2
        {
            get { return _itemno; }
            set { _itemno = value; }
        }

        public string CwVouchersAddDo3
        {
            get { return _explan; }
            set { _explan = value; }
        }

        public string CwVouchersAddDo4
        {
            get { return _accid; }
            set { _accid = value; }
        }

        public string CwVouchersAddDo5
        {
            get { return _accname; }
            set { _accname = value; }
        }

        public decimal CwVouchersAddDo6
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }

        public decimal CwVouchersAddDo7
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }

        public decimal CwVouchersAddDo8
        {
            get { return _fcydr; }
            set { _fcydr = value; }
        }

        public decimal CwVouchersAddDo9
        {
            get { return _fcycr; }
            set { _fcycr = value; }
        }

        public decimal CwVouchersAddDo10
        {
            get { return _fcyexrate; }
            set { _fcyexrate = value; }
        }

        public string CwVouchersAddDo11
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        public string CwVouchersAddDo12
        {
            get { return _customername; }
            set { _customername = value; }
        }

        public string CwVouchersAddDo13
        {
            get { return _sale; }
            set { _sale = value; }
        }

        public string CwVouchersAddDo14
        {
            get { return _blno; }
            set { _blno = value; }
        }

        #endregion

    }
}

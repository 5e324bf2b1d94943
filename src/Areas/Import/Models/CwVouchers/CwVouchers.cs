/*
 * Represents one accounting voucher row for import. It carries an order number, voucher numbers,
 * voucher date, accounting year and month as strings, attachment count, debit and credit totals, a
 * currency code, the preparer, checker and enterer, an error message and soft-delete fields. The
 * class has no logic: every property reads and writes its own backing field, and Newtonsoft.Json
 * serializes the public properties.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CwVouchers
{
    [JsonObject]
    public class CwVouchers
    {
        #region 构造方法。
        public CwVouchers()
        { }
        #endregion

        #region 成员变量。
        /// <summary>
        /// Fields without an initializer take the type's default. ORDNO, VOUNO, VKNO, ACCYEAR,
        /// ACCMONTH, FCY and VOUALLNO are null until set, unlike QTY, VOUPROP, PREPARED, CHECKED,
        /// ENTERED, ERRMSG and DELETEUSER, which start as empty strings.
        /// </summary>
        private string _ordno;
        private string _vouno;
        private string _vkno;
        /// <summary>
        /// An unset DateTime is DateTime.MinValue (0001-01-01 00:00:00), and that value is what
        /// gets serialized if VOUDATE is never assigned.
        /// </summary>
        private DateTime _voudate;
        private string _accyear;
        private string _accmonth;
        private Int32 _attachs;
        /// <summary>
        /// QTY is text, not a number, so any arithmetic on it requires parsing first.
        /// </summary>
        private string _qty = "";
        /// <summary>
        /// The debit and credit totals are decimal and start at 0. Nothing here checks that AMTDR
        /// equals AMTCR.
        /// </summary>
        private Decimal _amtdr;
        private Decimal _amtcr;
        private string _fcy;
        private string _vouprop = "";
        private string _prepared = "";
        private string _checked = "";
        private string _entered = "";
        private string _errmsg = "";
        /// <summary>
        /// A new voucher starts not deleted. DELETEUSER starts empty and DELETETIME stays
        /// DateTime.MinValue until a deletion is recorded.
        /// </summary>
        private Boolean _isdelete = false;
        private string _deleteuser = "";
        private DateTime _deletetime;
        private string _vouallno;
        #endregion

        #region 公共属性。
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }

        public string VOUNO
        {
            set { _vouno = value; }
            get { return _vouno; }
        }

        public string VKNO
        {
            set { _vkno = value; }
            get { return _vkno; }
        }

        public DateTime VOUDATE
        {
            set { _voudate = value; }
            get { return _voudate; }
        }

        public string ACCYEAR
        {
            set { _accyear = value; }
            get { return _accyear; }
        }

        public string ACCMONTH
        {
            set { _accmonth = value; }
            get { return _accmonth; }
        }

        public Int32 ATTACHS
        {
            set { _attachs = value; }
            get { return _attachs; }
        }

        public string QTY
        {
            set { _qty = value; }
            get { return _qty; }
        }

        public Decimal AMTDR
        {
            set { _amtdr = value; }
            get { return _amtdr; }
        }

        public Decimal AMTCR
        {
            set { _amtcr = value; }
            get { return _amtcr; }
        }

        public string FCY
        {
            set { _fcy = value; }
            get { return _fcy; }
        }

        public string VOUPROP
        {
            set { _vouprop = value; }
            get { return _vouprop; }
        }

        public string PREPARED
        {
            set { _prepared = value; }
            get { return _prepared; }
        }

        public string CHECKED
        {
            set { _checked = value; }
            get { return _checked; }
        }

        public string ENTERED
        {
            set { _entered = value; }
            get { return _entered; }
        }

        public string ERRMSG
        {
            set { _errmsg = value; }
            get { return _errmsg; }
        }

        public Boolean ISDELETE
        {
            set { _isdelete = value; }
            get { return _isdelete; }
        }

        public string DELETEUSER
        {
            set { _deleteuser = value; }
            get { return _deleteuser; }
        }

        public DateTime DELETETIME
        {
            set { _deletetime = value; }
            get { return _deletetime; }
        }

        public string VOUALLNO
        {
            set { _vouallno = value; }
            get { return _vouallno; }
        }
        #endregion
    }
}

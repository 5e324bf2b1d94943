/*
 * Holds one flat record of accounting line data as public read-write properties, each backed by a
 * private field, with no logic beyond storage. The constructor gives the inherited TableName the
 * string "VW_cw_vouchers_vouitems_gl", and GetBillNoFieldName reports "GID", so the HcUtility base
 * class gets both the table string and the key property name from this type. Field initializers
 * set every default, including two separately generated GUID strings and three timestamps read
 * from the local clock. Two objects built at different moments therefore differ before any
 * property is set. The Newtonsoft JsonObject attribute lets Json.NET serialize the public
 * properties under its default opt-out rule.
 */
using System;

namespace CalbeRo.MvcShipping.Models.MsCwVouchersGl
{
    /// <summary>
    /// 凭证列表内容
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsCwVouchersVouitemsGl : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// C# runs the field initializers before the base constructor and before this body, so
        /// every private field already holds its default when TableName is assigned. The table
        /// string is the only value the constructor itself changes.
        /// </summary>
        public MsCwVouchersVouitemsGl()
        {
            this.TableName = "VW_cw_vouchers_vouitems_gl";
        }
        /// <summary>
        /// Starts as a fresh GUID string for each instance, in the standard 36-character hyphenated
        /// form. It is generated separately from GID's GUID, so the two identifiers are independent
        /// values from the start.
        /// </summary>
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }
        /// <summary>
        /// VOUNO, ATTACHS, ITEMNO, PROPERTY and GRADE are plain ints that start at 0. The class
        /// applies no range check to any of them.
        /// </summary>
        public int VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }

        public string VKNO
        {
            get { return _vkno; }
            set { _vkno = value; }
        }
        /// <summary>
        /// This is the only string field in the class without an initializer, so it is null rather
        /// than empty until it is set. Code that formats, trims or compares it must allow for null.
        /// </summary>
        public string VOUDATE
        {
            get { return _voudate; }
            set { _voudate = value; }
        }
        /// <summary>
        /// Defaults to the year of DateTime.Now at construction, formatted with int.ToString and no
        /// padding. It is stored as text, not as a number.
        /// </summary>
        public string ACCYEAR
        {
            get { return _accyear; }
            set { _accyear = value; }
        }
        /// <summary>
        /// Defaults to DateTime.Now.Month.ToString(), which has no zero padding: March gives "3",
        /// not "03". Under ordinal string order "10" sorts before "3", so month strings must be
        /// compared as numbers or padded first.
        /// </summary>
        public string ACCMONTH
        {
            get { return _accmonth; }
            set { _accmonth = value; }
        }
        public int ATTACHS
        {
            get { return _attachs; }
            set { _attachs = value; }
        }
        public string FCY
        {
            get { return _fcy; }
            set { _fcy = value; }
        }
        public string QTY
        {
            get { return _qty; }
            set { _qty = value; }
        }
        public string VOUPROP
        {
            get { return _vouprop; }
            set { _vouprop = value; }
        }
        public string PREPARED
        {
            get { return _prepared; }
            set { _prepared = value; }
        }
        public string CHECKED
        {
            get { return _checked; }
            set { _checked = value; }
        }
        public string ENTERED
        {
            get { return _entered; }
            set { _entered = value; }
        }
        public string ERRMSG
        {
            get { return _errmsg; }
            set { _errmsg = value; }
        }
        public bool ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        /// <summary>
        /// Like CHECKEDTIME and MODIFIEDTIME, this starts at the local time of construction, not
        /// DateTime.MinValue. A non-default value alone therefore does not show it was ever
        /// assigned. ISDELETE, which starts false, is a separate field.
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        public string VOUALLNO
        {
            get { return _vouallno; }
            set { _vouallno = value; }
        }
        public bool ISEXPORT
        {
            get { return _isexport; }
            set { _isexport = value; }
        }
        public bool ISCHECKED
        {
            get { return _ISCHECKED; }
            set { _ISCHECKED = value; }
        }
        public DateTime CHECKEDTIME
        {
            get { return _CHECKEDTIME; }
            set { _CHECKEDTIME = value; }
        }
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        /// <summary>
        /// This is the property named by GetBillNoFieldName. It receives its own new GUID string at
        /// construction, so a freshly built object already carries a non-empty value before any
        /// load or assignment replaces it.
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        public int ITEMNO
        {
            get { return _itemno; }
            set { _itemno = value; }
        }
        public string ACCID
        {
            get { return _accid; }
            set { _accid = value; }
        }
        public string PACCID
        {
            get { return _paccid; }
            set { _paccid = value; }
        }
        public string ACCNAME
        {
            get { return _accname; }
            set { _accname = value; }
        }
        public int PROPERTY
        {
            get { return _property; }
            set { _property = value; }
        }
        public int GRADE
        {
            get { return _grade; }
            set { _grade = value; }
        }
        public string DC
        {
            get { return _dc; }
            set { _dc = value; }
        }
        /// <summary>
        /// AMTDR and AMTCR are independent decimals that start at 0. Nothing here compares them,
        /// keeps them balanced or checks them against DC.
        /// </summary>
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }
        public bool ISFCY
        {
            get { return _isfcy; }
            set { _isfcy = value; }
        }
        /// <summary>
        /// Starts as "RMB" rather than empty, while ISFCY starts false and FCYEXRATE starts at 0.
        /// The class keeps no consistency among these three when one of them changes.
        /// </summary>
        public string FCYNO
        {
            get { return _fcyno; }
            set { _fcyno = value; }
        }
        /// <summary>
        /// Defaults to 0, not 1. Decimal division by this default throws DivideByZeroException, and
        /// multiplying by it yields 0.
        /// </summary>
        public decimal FCYEXRATE
        {
            get { return _fcyexrate; }
            set { _fcyexrate = value; }
        }
        public decimal FCYDR
        {
            get { return _fcydr; }
            set { _fcydr = value; }
        }
        public decimal FCYCR
        {
            get { return _fcycr; }
            set { _fcycr = value; }
        }
        public string QTYUNIT
        {
            get { return _qtyunit; }
            set { _qtyunit = value; }
        }
        public decimal QTYDR
        {
            get { return _qtydr; }
            set { _qtydr = value; }
        }
        public decimal QTYCR
        {
            get { return _qtycr; }
            set { _qtycr = value; }
        }
        public string EXPLAN
        {
            get { return _explan; }
            set { _explan = value; }
        }
        public bool ISDEPTACC
        {
            get { return _isdeptacc; }
            set { _isdeptacc = value; }
        }
        public bool ISEMPLACC
        {
            get { return _isemplacc; }
            set { _isemplacc = value; }
        }
        public bool ISCORPACC
        {
            get { return _iscorpacc; }
            set { _iscorpacc = value; }
        }
        public bool ISITEMACC
        {
            get { return _isitemacc; }
            set { _isitemacc = value; }
        }
        public string DEPTID
        {
            get { return _deptid; }
            set { _deptid = value; }
        }
        public string EMPLID
        {
            get { return _emplid; }
            set { _emplid = value; }
        }
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        /// <summary>
        /// PITEMID is an int that starts at 0, while ITEMID and ITEMGID are strings that start
        /// empty. The class does not link or convert between them.
        /// </summary>
        public int PITEMID
        {
            get { return _pitemid; }
            set { _pitemid = value; }
        }
        public string ITEMID
        {
            get { return _itemid; }
            set { _itemid = value; }
        }
        /// <summary>
        /// The ten generic FIELD properties are declared from 10 down to 1. All of them start as
        /// empty strings and have no behavior of their own.
        /// </summary>
        public string FIELD10
        {
            get { return _field10; }
            set { _field10 = value; }
        }
        public string FIELD9
        {
            get { return _field9; }
            set { _field9 = value; }
        }
        public string FIELD8
        {
            get { return _field8; }
            set { _field8 = value; }
        }
        public string FIELD7
        {
            get { return _field7; }
            set { _field7 = value; }
        }
        public string FIELD6
        {
            get { return _field6; }
            set { _field6 = value; }
        }
        public string FIELD5
        {
            get { return _field5; }
            set { _field5 = value; }
        }
        public string FIELD4
        {
            get { return _field4; }
            set { _field4 = value; }
        }
        public string FIELD3
        {
            get { return _field3; }
            set { _field3 = value; }
        }
        public string FIELD2
        {
            get { return _field2; }
            set { _field2 = value; }
        }
        public string FIELD1
        {
            get { return _field1; }
            set { _field1 = value; }
        }
        public bool ISSYS
        {
            get { return _issys; }
            set { _issys = value; }
        }
        public string FSETTLCODE
        {
            get { return _fsettlcode; }
            set { _fsettlcode = value; }
        }
        public string FSETTLENO
        {
            get { return _fsettleno; }
            set { _fsettleno = value; }
        }
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }
        public string BLNO
        {
            get { return _blno; }
            set { _blno = value; }
        }
        public string ITEMGID
        {
            get { return _ITEMGID; }
            set { _ITEMGID = value; }
        }
        public string DEPTGID
        {
            get { return _DEPTGID; }
            set { _DEPTGID = value; }
        }
        public string ACCALL
        {
            get { return _ACCALL; }
            set { _ACCALL = value; }
        }
        /// <summary>
        /// Stored on its own and starting at 0. The class does not derive it from FCYDR, FCYCR or
        /// FCYEXRATE, so code that sets those fields must also set this one if the values are meant
        /// to agree.
        /// </summary>
        public decimal FCYAMT
        {
            get { return _FCYAMT; }
            set { _FCYAMT = value; }
        }
        #region 字段私有变量
        /// <summary>
        /// These initializers run once per construction, so NewGuid and DateTime.Now are called
        /// even for objects that are built only to be filled from data or JSON. When a property is
        /// later assigned, its generated default is simply discarded.
        /// </summary>
        private string _ordno = System.Guid.NewGuid().ToString();
        private int _vouno = 0;
        private string _vkno = "";
        private string _voudate;
        private string _accyear = System.DateTime.Now.Year.ToString();
        private string _accmonth = System.DateTime.Now.Month.ToString();
        private int _attachs = 0;
        private string _fcy = "";
        private string _qty = "";
        private string _vouprop = "";
        private string _prepared = "";
        private string _checked = "";
        private string _entered = "";
        private string _errmsg = "";
        private bool _isdelete = false;
        private string _deleteuser = "";
        private DateTime _deletetime = System.DateTime.Now;
        private string _vouallno = "";
        private bool _isexport = false;
        private bool _ISCHECKED = false;
        private DateTime _CHECKEDTIME = System.DateTime.Now;
        private string _ACCDATE = "";
        private string _gid = System.Guid.NewGuid().ToString();
        private int _itemno = 0;
        private string _accid = "";
        private string _paccid = "";
        private string _accname = "";
        private int _property = 0;
        private int _grade = 0;
        private string _dc = "";
        private decimal _amtdr = 0;
        private decimal _amtcr = 0;
        private bool _isfcy = false;
        private string _fcyno = "RMB";
        private decimal _fcyexrate = 0;
        private decimal _fcydr = 0;
        private decimal _fcycr = 0;
        private string _qtyunit = "";
        private decimal _qtydr = 0;
        private decimal _qtycr = 0;
        private string _explan = "";
        private bool _isdeptacc = false;
        private bool _isemplacc = false;
        private bool _iscorpacc = false;
        private bool _isitemacc = false;
        private string _deptid = "";
        private string _emplid = "";
        private string _corpid = "";
        private int _pitemid = 0;
        private string _itemid = "";
        private string _field10 = "";
        private string _field9 = "";
        private string _field8 = "";
        private string _field7 = "";
        private string _field6 = "";
        private string _field5 = "";
        private string _field4 = "";
        private string _field3 = "";
        private string _field2 = "";
        private string _field1 = "";
        private bool _issys = false;
        private string _fsettlcode = "";
        private string _fsettleno = "";
        private string _modifieduser = "";
        private DateTime _modifiedtime = System.DateTime.Now;
        private string _customername = "";
        private string _sale = "";
        private string _blno = "";
        private string _ITEMGID = "";
        private string _DEPTGID = "";
        private string _ACCALL = "";
        private decimal _FCYAMT = 0;
        #endregion

        /// <summary>
        /// Overrides the base hook with the literal property name "GID". Because this is a plain
        /// string, renaming the GID property would not produce a compile error, and the returned
        /// name would then match no property.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}

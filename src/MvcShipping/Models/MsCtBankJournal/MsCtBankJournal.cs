/*
 * Models one row of the ct_bank_journal table, a bank journal, as a ModelObjectBillHead subclass.
 * The constructor sets TableName, and persisted columns are marked with ModelDBAttribute. GID
 * carries IsPrimary and the All operation type, while ITEMNO, CORPID, CREATEUSER and CREATETIME
 * use the Insert type. Properties without the attribute, such as the user names, account name,
 * ISCHECKING, VOUDATE_C and QTYBLC, are plain display values that callers fill. GetBillNoFieldName
 * reports GID as the bill-number field.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCtBankJournal
{
    // table:ct_bank_journal 银行日记账
    // class:MsCtBankJournal
    [JsonObject]
    public class MsCtBankJournal : ModelObjectBillHead
    {

        /// <summary>
        /// Sets TableName on the base class before the object is used, so the base class has its
        /// table name once the constructor returns.
        /// </summary>
        public MsCtBankJournal()
        {

            this.TableName = "ct_bank_journal";


        }

        /// <summary>
        /// String fields start as "" rather than null, so unset text columns read as empty strings.
        /// </summary>
        private string _gid = "";
        private string _accgid = "";
        private string _fcyno = "";
        /// <summary>
        /// DateTime fields default to DateTime.Now, evaluated once per instance when it is
        /// constructed. A row created and never assigned a date carries its construction time, not
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _voudate = DateTime.Now;
        private int _itemno = 0;
        private string _vgid = "";
        private string _vkno = "";
        private string _vouno = "";
        /// <summary>
        /// ITEMNO, FENTRYID and SETTLETYPE are integers defaulting to 0. ACCDATE, by contrast, is
        /// held as a string.
        /// </summary>
        private int _fentryid = 0;
        private string _accdate = "";
        private int _settletype = 0;
        private string _billno = "";
        private DateTime _svoudate = DateTime.Now;
        private string _dc = "";
        /// <summary>
        /// Every decimal amount, rate and quantity starts at zero. DR, CR, QTYDR and QTYCR are
        /// separate columns, and BLC is stored as its own value. None of these properties computes
        /// anything from the others.
        /// </summary>
        private decimal _dr = new decimal(0);
        private decimal _cr = new decimal(0);
        private decimal _fcyexrate = new decimal(0);
        private decimal _qtydr = new decimal(0);
        private decimal _qtycr = new decimal(0);
        private decimal _blc = new decimal(0);
        private string _explan = "";
        private string _entered = "";
        /// <summary>
        /// ISINITIAL is a real bool column, while ISCHECKING below is an unmapped string. The two
        /// are not tied together in this class.
        /// </summary>
        private bool _ISINITIAL = false;
        private string _checkinggid = "";
        private string _startgid = "";
        private string _corpid = "";
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// These five fields back the display-only properties that carry no ModelDBAttribute.
        /// </summary>
        private string _SETTLETYPENAME = "";
        private string _CREATEUSERNAME = "";
        private string _MODIFIEDUSERNAME = "";
        private string _ACCNAME = "";
        private string _ISCHECKING = "";
        private string _VOUDATE_C = "";
        private decimal _QTYBLC = new decimal(0);

        /// <summary>
        /// GID is the only member flagged IsPrimary, with the All operation type.
        /// GetBillNoFieldName also returns its name.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            get
            {
                return this._gid;
            }
            set
            {
                this._gid = value;
            }
        }

        [ModelDBAttribute()]
        public string ACCGID
        {
            set { _accgid = value; }
            get { return _accgid; }
        }

        [ModelDBAttribute()]
        public string FCYNO
        {
            set { _fcyno = value; }
            get { return _fcyno; }
        }

        [ModelDBAttribute()]
        public DateTime VOUDATE
        {
            set { _voudate = value; }
            get { return _voudate; }
        }

        /// <summary>
        /// Its attribute uses the Insert operation type, unlike the default attribute on most
        /// columns. CORPID, CREATEUSER and CREATETIME are marked the same way.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public int ITEMNO
        {
            set { _itemno = value; }
            get { return _itemno; }
        }

        [ModelDBAttribute()]
        public string VGID
        {
            set { _vgid = value; }
            get { return _vgid; }
        }

        [ModelDBAttribute()]
        public string VKNO
        {
            set { _vkno = value; }
            get { return _vkno; }
        }

        [ModelDBAttribute()]
        public string VOUNO
        {
            set { _vouno = value; }
            get { return _vouno; }
        }

        [ModelDBAttribute()]
        public int FENTRYID
        {
            set { _fentryid = value; }
            get { return _fentryid; }
        }

        [ModelDBAttribute()]
        public string ACCDATE
        {
            set { _accdate = value; }
            get { return _accdate; }
        }

        [ModelDBAttribute()]
        public int SETTLETYPE
        {
            set { _settletype = value; }
            get { return _settletype; }
        }

        /// <summary>
        /// Has no ModelDBAttribute. It is a companion text for SETTLETYPE that callers fill, and
        /// nothing here keeps the two in step.
        /// </summary>
        public string SETTLETYPENAME
        {
            set { _SETTLETYPENAME = value; }
            get { return _SETTLETYPENAME; }
        }

        [ModelDBAttribute()]
        public string BILLNO
        {
            set { _billno = value; }
            get { return _billno; }
        }

        [ModelDBAttribute()]
        public DateTime SVOUDATE
        {
            set { _svoudate = value; }
            get { return _svoudate; }
        }

        /// <summary>
        /// DC is kept as a free string. No check ties it to whether DR or CR holds the amount.
        /// </summary>
        [ModelDBAttribute()]
        public string DC
        {
            set { _dc = value; }
            get { return _dc; }
        }

        [ModelDBAttribute()]
        public decimal DR
        {
            set { _dr = value; }
            get { return _dr; }
        }

        [ModelDBAttribute()]
        public decimal CR
        {
            set { _cr = value; }
            get { return _cr; }
        }

        [ModelDBAttribute()]
        public decimal FCYEXRATE
        {
            set { _fcyexrate = value; }
            get { return _fcyexrate; }
        }

        [ModelDBAttribute()]
        public decimal QTYDR
        {
            set { _qtydr = value; }
            get { return _qtydr; }
        }

        [ModelDBAttribute()]
        public decimal QTYCR
        {
            set { _qtycr = value; }
            get { return _qtycr; }
        }

        /// <summary>
        /// BLC is stored as given, with no arithmetic against DR or CR. For example, DR 100 and CR
        /// 40 leave BLC at whatever a caller assigns, not 60.
        /// </summary>
        [ModelDBAttribute()]
        public decimal BLC
        {
            set { _blc = value; }
            get { return _blc; }
        }

        [ModelDBAttribute()]
        public string EXPLAN
        {
            set { _explan = value; }
            get { return _explan; }
        }

        [ModelDBAttribute()]
        public string ENTERED
        {
            set { _entered = value; }
            get { return _entered; }
        }

        [ModelDBAttribute()]
        public bool ISINITIAL
        {
            set { _ISINITIAL = value; }
            get { return _ISINITIAL; }
        }

        /// <summary>
        /// Has no ModelDBAttribute and is unrelated in type to the bool ISINITIAL. Any value here
        /// comes from callers.
        /// </summary>
        public string ISCHECKING
        {
            set { _ISCHECKING = value; }
            get { return _ISCHECKING; }
        }

        [ModelDBAttribute()]
        public string CHECKINGGID
        {
            set { _checkinggid = value; }
            get { return _checkinggid; }
        }

        [ModelDBAttribute()]
        public string STARTGID
        {
            set { _startgid = value; }
            get { return _startgid; }
        }

        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }

        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public string CREATEUSER
        {
            set { _createuser = value; }
            get { return _createuser; }
        }

        /// <summary>
        /// Insert-typed, like CREATEUSER. MODIFIEDUSER and MODIFIEDTIME below use the default
        /// attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public DateTime CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }

        [ModelDBAttribute()]
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }

        [ModelDBAttribute()]
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }

        /// <summary>
        /// CREATEUSERNAME, MODIFIEDUSERNAME and ACCNAME have no ModelDBAttribute. They sit beside
        /// the id columns CREATEUSER, MODIFIEDUSER and ACCGID, and callers fill them separately.
        /// </summary>
        public string CREATEUSERNAME
        {
            set { _CREATEUSERNAME = value; }
            get { return _CREATEUSERNAME; }
        }

        public string MODIFIEDUSERNAME
        {
            set { _MODIFIEDUSERNAME = value; }
            get { return _MODIFIEDUSERNAME; }
        }

        public string ACCNAME
        {
            set { _ACCNAME = value; }
            get { return _ACCNAME; }
        }

        /// <summary>
        /// A string companion of VOUDATE with no attribute. This class never formats VOUDATE into
        /// it.
        /// </summary>
        public string VOUDATE_C
        {
            get { return _VOUDATE_C; }
            set { _VOUDATE_C = value; }
        }

        /// <summary>
        /// QTYBLC starts at zero and has no attribute. Unlike BLC, it is a display value that
        /// callers assign.
        /// </summary>
        public decimal QTYBLC
        {
            get { return _QTYBLC; }
            set { _QTYBLC = value; }
        }

        /// <summary>
        /// Names GID as the bill-number field, the same property that is flagged as primary key.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}

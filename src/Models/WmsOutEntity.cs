/*
 * Carries one record as a bag of get/set properties: client and customer identifiers, storage and
 * area codes and names, goods description, quantities and fees as decimals, truck details, lock,
 * delete and audit fields, plus customs, inspection and transfer numbers. Every field but one has
 * an initializer, so a fresh instance returns no null strings and its dates already hold a time.
 * The accessors only read and write their backing fields and perform no checks, so any relation
 * between fields, such as a lock flag matching its lock user, must be kept by the callers.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 出库管理
    /// </summary>
    public class WmsOutEntity
    {
        #region 成员变量
        /// <summary>
        /// Strings start as empty rather than null, so callers can concatenate or compare them
        /// without null checks until someone assigns null explicitly through a setter.
        /// </summary>
        private string _gid = "";
        private string _associatedno = "";
        private string _bsno = "";
        private string _clientgid = "";
        private string _clientcode = "";
        private string _customername = "";
        /// <summary>
        /// DateTime.Now is evaluated once per instance when the field initializers run, so all
        /// these dates hold the construction moment, not the time the related event happened.
        /// </summary>
        private DateTime _dodate = DateTime.Now;
        private string _storagecode = "";
        private string _storagename = "";
        private string _areacode = "";
        private string _areaname = "";
        private string _goodscode = "";
        private string _goodsname = "";
        private string _goodstype = "";
        private string _goodsmodel = "";
        private string _goodsstandard = "";
        private string _goodspack = "";
        /// <summary>
        /// Decimal keeps quantities and fee amounts exact in base ten; all numeric fields start at
        /// zero.
        /// </summary>
        private Decimal _goodspfsl = 0;
        private Decimal _goodsoutfee = 0;
        private string _truckno = "";
        private string _remark = "";
        private Boolean _isdelete = false;
        /// <summary>
        /// DELETETIME starts at the construction time even though ISDELETE starts false, so a
        /// plausible delete time alone does not mean the record was deleted; check the flag.
        /// </summary>
        private DateTime _deletetime = DateTime.Now;
        private string _deleteuser = "";
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        private Decimal _goodspackpfsl = 0;
        private string _truckname = "";
        private string _wmsop = "";
        private string _storeman = "";
        /// <summary>
        /// The lock state is spread over three fields: ISLOCK starts false while LOCKTIME already
        /// holds the construction time and LOCKUSER is empty, and nothing updates them together.
        /// </summary>
        private Boolean _islock = false;
        private string _lockuser = "";
        private DateTime _locktime = DateTime.Now;
        /// <summary>
        /// GOODSOUTFEEAP, ARFEE and APFEE are separate stored amounts; no property derives one from
        /// another or from GOODSOUTFEE.
        /// </summary>
        private decimal _goodsoutfeeap = 0;
        private decimal _arfee = 0;
        private decimal _apfee = 0;
        private string _inspectionno = ""; //报检单号
        private string _customno = "";    //报关单号
        private string _corpid = ""; //总公司标识
        private string _clientnameold = "";    //原货主名称
        /// <summary>
        /// Starts at the construction time, so it only reflects a real operation once a caller
        /// assigns it.
        /// </summary>
        private DateTime _oldcustfeedate = DateTime.Now; //原货主金额操作时间
        private string _clientbsno = "";
        private string _ARCLIENTWMSOUT = "";
        private string _arclient = "";
        private string _ingidnew = "";
        private string _totalno = "";
        private string _remark2 = "";
        /// <summary>
        /// Unlike every other date here, _validdate has no initializer and so starts at
        /// DateTime.MinValue, which is what VALIDDATE returns until it is assigned.
        /// </summary>
        private DateTime _validdate;
        private string _CHARGEUNIT = "";
        private string _mblnonew = "";
        /// <summary>
        /// Both flags start false; like ISDELETE and ISLOCK they are plain stored booleans with no
        /// side effects when set.
        /// </summary>
        private bool _ISCHANGE = false;
        private string _BZTCHNO = "";
        private bool _ISCOLLECTING = false;
        #endregion

        #region 成员属性
        /// <summary>
        /// Setters store whatever is passed, including null, which replaces the empty-string
        /// default; the getter then returns null.
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        public string ASSOCIATEDNO
        {
            get { return _associatedno; }
            set { _associatedno = value; }
        }
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }
        public string CLIENTGID
        {
            get { return _clientgid; }
            set { _clientgid = value; }
        }
        public string CLIENTCODE
        {
            get { return _clientcode; }
            set { _clientcode = value; }
        }
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        public DateTime DODATE
        {
            get { return _dodate; }
            set { _dodate = value; }
        }
        public string STORAGECODE
        {
            get { return _storagecode; }
            set { _storagecode = value; }
        }
        public string STORAGENAME
        {
            get { return _storagename; }
            set { _storagename = value; }
        }
        public string AREACODE
        {
            get { return _areacode; }
            set { _areacode = value; }
        }
        public string AREANAME
        {
            get { return _areaname; }
            set { _areaname = value; }
        }
        public string GOODSCODE
        {
            get { return _goodscode; }
            set { _goodscode = value; }
        }
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }
        public string GOODSTYPE
        {
            get { return _goodstype; }
            set { _goodstype = value; }
        }
        public string GOODSMODEL
        {
            get { return _goodsmodel; }
            set { _goodsmodel = value; }
        }
        public string GOODSSTANDARD
        {
            get { return _goodsstandard; }
            set { _goodsstandard = value; }
        }
        public string GOODSPACK
        {
            get { return _goodspack; }
            set { _goodspack = value; }
        }
        /// <summary>
        /// GOODSPFSL and GOODSPACKPFSL are independent decimals; setting one never adjusts the
        /// other.
        /// </summary>
        public Decimal GOODSPFSL
        {
            get { return _goodspfsl; }
            set { _goodspfsl = value; }
        }
        public Decimal GOODSOUTFEE
        {
            get { return _goodsoutfee; }
            set { _goodsoutfee = value; }
        }
        public string TRUCKNO
        {
            get { return _truckno; }
            set { _truckno = value; }
        }
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// Setting ISDELETE does not touch DELETETIME or DELETEUSER, so code that marks a record
        /// deleted must assign all three itself.
        /// </summary>
        public Boolean ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }
        /// <summary>
        /// CREATETIME and MODIFIEDTIME both default to the construction moment, so a new instance
        /// looks modified at creation until a caller overrides one of them.
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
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
        public Decimal GOODSPACKPFSL
        {
            get { return _goodspackpfsl; }
            set { _goodspackpfsl = value; }
        }
        public string TRUCKNAME
        {
            get { return _truckname; }
            set { _truckname = value; }
        }
        public string WMSOP
        {
            get { return _wmsop; }
            set { _wmsop = value; }
        }
        public string STOREMAN
        {
            get { return _storeman; }
            set { _storeman = value; }
        }
        /// <summary>
        /// Toggling ISLOCK leaves LOCKUSER and LOCKTIME as they were; callers set them alongside
        /// the flag.
        /// </summary>
        public Boolean ISLOCK
        {
            get { return _islock; }
            set { _islock = value; }
        }
        public string LOCKUSER
        {
            get { return _lockuser; }
            set { _lockuser = value; }
        }
        public DateTime LOCKTIME
        {
            get { return _locktime; }
            set { _locktime = value; }
        }
        public decimal GOODSOUTFEEAP
        {
            get { return _goodsoutfeeap; }
            set { _goodsoutfeeap = value; }
        }
        public decimal ARFEE
        {
            get { return _arfee; }
            set { _arfee = value; }
        }
        public decimal APFEE
        {
            get { return _apfee; }
            set { _apfee = value; }
        }
        /// <summary>
        /// 报检单号
        /// </summary>
        public string INSPECTIONNO
        {
            get { return _inspectionno; }
            set { _inspectionno = value; }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        public string CUSTOMNO
        {
            get { return _customno; }
            set { _customno = value; }
        }
        /// <summary>
        /// 总公司标识
        /// </summary>
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        /// <summary>
        /// 原货主名称
        /// </summary>
        public string CLIENTNAMEOLD
        {
            get { return _clientnameold; }
            set { _clientnameold = value; }
        }
        public DateTime OLDCUSTFEEDATE
        {
            get { return _oldcustfeedate; }
            set { _oldcustfeedate = value; }
        }
        public string CLIENTBSNO
        {
            get { return _clientbsno; }
            set { _clientbsno = value; }
        }
        /// <summary>
        /// ARCLIENTWMSOUT and ARCLIENT are two separate string fields with their own empty
        /// defaults; neither getter falls back to the other.
        /// </summary>
        public string ARCLIENTWMSOUT
        {
            get { return _ARCLIENTWMSOUT; }
            set { _ARCLIENTWMSOUT = value; }
        }
        public string ARCLIENT
        {
            get { return _arclient; }
            set { _arclient = value; }
        }
        public string INGIDNEW
        {
            get { return _ingidnew; }
            set { _ingidnew = value; }
        }
        /// <summary>
        /// 总委托单号
        /// </summary>
        public string TOTALNO
        {
            get { return _totalno; }
            set { _totalno = value; }
        }
        /// <summary>
        /// 出库登记备注
        /// </summary>
        public string REMARK2
        {
            get { return _remark2; }
            set { _remark2 = value; }
        }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime VALIDDATE
        {
            get { return _validdate; }
            set { _validdate = value; }
        }
        /// <summary>
        /// 计费单位
        /// </summary>
        public string CHARGEUNIT
        {
            get { return _CHARGEUNIT; }
            set { _CHARGEUNIT = value; }
        }
        public string MBLNONEW
        {
            get { return _mblnonew; }
            set { _mblnonew = value; }
        }
        public bool ISCHANGE
        {
            get { return _ISCHANGE; }
            set { _ISCHANGE = value; }
        }
        /// <summary>
        /// 编制调拨业务号
        /// </summary>
        public string BZTCHNO
        {
            get { return _BZTCHNO; }
            set { _BZTCHNO = value; }
        }
        public bool ISCOLLECTING
        {
            get { return _ISCOLLECTING; }
            set { _ISCOLLECTING = value; }
        }
        #endregion
    }
}

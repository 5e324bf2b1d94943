/*
 * Represents one warehouse inbound record. It covers the record's number and date, customer and
 * staff, audit, lock and soft-delete stamps, piece and tonnage quantities both entered and
 * remaining, charge and payment amounts with their billing start dates and free storage periods,
 * and goods, contract, customs and collateral value details. Field initializers start most strings
 * at empty, numbers at 0 and flags at false, and the empty constructor adds nothing. A new
 * instance therefore has non-null strings, while its DateTime members read as DateTime.MinValue.
 * Every property is a direct get and set over its field, with no calculation or check linking
 * related values.
 */
using System;

namespace CalbeRo.Models
{
    public class WmsEntity
    {
        /// <summary>
        /// Strings start as string.Empty rather than null. Callers can read Length or concatenate
        /// without a null check, until a setter is given null.
        /// </summary>
        private string _gid = string.Empty;
        private string _wmsno = string.Empty;
        /// <summary>
        /// The DateTime fields have no initializer and default to DateTime.MinValue.
        /// </summary>
        private DateTime _wmsdate;
        private string _customername = string.Empty;
        private string _wmsop = string.Empty;
        private string _storeman = string.Empty;
        private string _CREATEUSER = string.Empty;
        private DateTime _CREATETIME;
        private string _modifieduser = string.Empty;
        private DateTime _modifiedtime;
        /// <summary>
        /// The three lock members are public fields. Code can write _ISLOCK, _LOCKTIME and
        /// _LOCKUSER directly or go through ISLOCK, LOCKTIME and LOCKUSER, and both routes reach
        /// the same storage.
        /// </summary>
        public bool _ISLOCK = false;
        public DateTime _LOCKTIME;
        public string _LOCKUSER = string.Empty;
        private bool _isdelete = false;
        private string _deleteuser = string.Empty;
        private DateTime _deletetime;
        private string _arclient = string.Empty;
        private string _truckname = string.Empty;
        /// <summary>
        /// Quantity and money fields are decimals starting at 0, so fractional tonnages and amounts
        /// are kept without binary rounding.
        /// </summary>
        private decimal _goodspack = 0;
        private decimal _goodspackstock = 0;
        private decimal _goodsrksl = 0;
        private decimal _goodsstock = 0;
        private decimal _arfee = 0;
        private decimal _apfee = 0;
        private string _associatedno = string.Empty;
        private string _blno = string.Empty;
        private DateTime _STARTBILLINGDATE;
        private DateTime _STARTBILLINGDATEAP;
        /// <summary>
        /// Free storage periods are whole ints. The receivable and payable periods are kept
        /// separately, and so are their billing start dates.
        /// </summary>
        private int _freestorageperiod = 0;
        private int _freestorageperiodap = 0;
        private string _contractno = string.Empty;
        private string _goodsname = string.Empty;
        private string _goodsmodel = string.Empty;
        private string _clientcodeold = string.Empty;
        private string _clientnameold = string.Empty;
        private string _storagename = string.Empty;
        private string _chargeunit = string.Empty;
        private string _customno = string.Empty;
        private string _CUSTNO = string.Empty;
        private string _GOODSSTANDARD = string.Empty;
        private decimal _GOODSPACKACTUAL = 0;
        private decimal _GOODSRKSLACTUAL = 0;
        private bool _ISCHANGE = false;
        /// <summary>
        /// CORPID, AREANAME, BZTCHNO and CLIENTBSNO start from the literal "" instead of
        /// string.Empty, which is the same empty value.
        /// </summary>
        private string _CORPID = "";
        private string _AREANAME = "";
        private decimal _MARKETVALUE = 0;///押品市价
        private decimal _BANKVALUE = 0;///银行质值
        private string _BZTCHNO = "";
        private string _CLIENTBSNO = "";




        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// 入库单号
        /// </summary>
        public string WMSNO
        {
            get { return _wmsno; }
            set { _wmsno = value; }
        }
        /// <summary>
        /// 入库日期
        /// </summary>
        public DateTime WMSDATE
        {
            get { return _wmsdate; }
            set { _wmsdate = value; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        /// <summary>
        /// 业务员
        /// </summary>
        public string WMSOP
        {
            get { return _wmsop; }
            set { _wmsop = value; }
        }
        /// <summary>
        /// 仓管员
        /// </summary>
        public string STOREMAN
        {
            get { return _storeman; }
            set { _storeman = value; }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            // No setter in this class updates MODIFIEDTIME; changing another property leaves it as
            // it was.
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool ISLOCK
        {
            // ISLOCK only records the flag. Setting it does not stamp LOCKTIME or LOCKUSER, which
            // must be set separately.
            get { return _ISLOCK; }
            set { _ISLOCK = value; }
        }
        /// <summary>
        /// 锁定时间
        /// </summary>
        public DateTime LOCKTIME
        {
            get { return _LOCKTIME; }
            set { _LOCKTIME = value; }
        }
        /// <summary>
        /// 锁定人
        /// </summary>
        public string LOCKUSER
        {
            get { return _LOCKUSER; }
            set { _LOCKUSER = value; }
        }
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool ISDELETE
        {
            // Setting ISDELETE does not fill DELETEUSER or DELETETIME; each of those is assigned
            // on its own.
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        /// <summary>
        /// 删除人
        /// </summary>
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        /// <summary>
        /// 收入合同口岸
        /// </summary>
        public string ARCLIENT
        {
            get { return _arclient; }
            set { _arclient = value; }
        }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string TRUCKNAME
        {
            get { return _truckname; }
            set { _truckname = value; }
        }
        /// <summary>
        /// 件数
        /// </summary>
        public decimal GOODSPACK
        {
            get { return _goodspack; }
            set { _goodspack = value; }
        }
        /// <summary>
        /// 剩余件数
        /// </summary>
        public decimal GOODSPACKSTOCK
        {
            // GOODSPACKSTOCK is stored independently of GOODSPACK. Setting GOODSPACK to 100, for
            // example, leaves GOODSPACKSTOCK at 0 until it is assigned too.
            get { return _goodspackstock; }
            set { _goodspackstock = value; }
        }
        /// <summary>
        /// 入库吨数
        /// </summary>
        public decimal GOODSRKSL
        {
            get { return _goodsrksl; }
            set { _goodsrksl = value; }
        }
        /// <summary>
        /// 剩余吨数
        /// </summary>
        public decimal GOODSSTOCK
        {
            // GOODSSTOCK likewise does not follow GOODSRKSL; the remaining tonnage is whatever
            // value was last set.
            get { return _goodsstock; }
            set { _goodsstock = value; }
        }
        /// <summary>
        /// 收费金额
        /// </summary>
        public decimal ARFEE
        {
            // ARFEE and APFEE are separate totals. This class never derives one from the other or
            // from the quantities.
            get { return _arfee; }
            set { _arfee = value; }
        }
        /// <summary>
        /// 付费金额
        /// </summary>
        public decimal APFEE
        {
            get { return _apfee; }
            set { _apfee = value; }
        }
        /// <summary>
        /// 委托单号
        /// </summary>
        public string ASSOCIATEDNO
        {
            get { return _associatedno; }
            set { _associatedno = value; }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        public string BLNO
        {
            get { return _blno; }
            set { _blno = value; }
        }
        /// <summary>
        /// 收费起期
        /// </summary>
        public DateTime STARTBILLINGDATE
        {
            // STARTBILLINGDATE and STARTBILLINGDATEAP read as DateTime.MinValue when unset, so a
            // day count taken from an unset date reaches back to year 1.
            get { return _STARTBILLINGDATE; }
            set { _STARTBILLINGDATE = value; }
        }
        /// <summary>
        /// 付费起期
        /// </summary>
        public DateTime STARTBILLINGDATEAP
        {
            get { return _STARTBILLINGDATEAP; }
            set { _STARTBILLINGDATEAP = value; }
        }
        /// <summary>
        /// 免仓期
        /// </summary>
        public int FREESTORAGEPERIOD
        {
            // FREESTORAGEPERIOD starts at 0, and nothing here ties it to STARTBILLINGDATE.
            get { return _freestorageperiod; }
            set { _freestorageperiod = value; }
        }
        /// <summary>
        /// 付费免仓期
        /// </summary>
        public int FREESTORAGEPERIODAP
        {
            get { return _freestorageperiodap; }
            set { _freestorageperiodap = value; }
        }
        /// <summary>
        /// 合同号
        /// </summary>
        public string CONTRACTNO
        {
            get { return _contractno; }
            set { _contractno = value; }
        }
        /// <summary>
        /// 货物名称
        /// </summary>
        public string GOODSNAME
        {
            // GOODSNAME is upper case here, unlike Goodsname on the container model, so name-based
            // mapping must use this spelling.
            get { return _goodsname; }
            set { _goodsname = value; }
        }
        /// <summary>
        /// 货物型号
        /// </summary>
        public string GOODSMODEL
        {
            get { return _goodsmodel; }
            set { _goodsmodel = value; }
        }
        /// <summary>
        /// 原客户contract
        /// </summary>
        public string CLIENTCODEOLD
        {
            get { return _clientcodeold; }
            set { _clientcodeold = value; }
        }
        /// <summary>
        /// 原客户client
        /// </summary>
        public string CLIENTNAMEOLD
        {
            get { return _clientnameold; }
            set { _clientnameold = value; }
        }
        /// <summary>
        /// 存放地点
        /// </summary>
        public string STORAGENAME
        {
            get { return _storagename; }
            set { _storagename = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string CHARGEUNIT
        {
            get { return _chargeunit; }
            set { _chargeunit = value; }
        }
        /// <summary>
        /// 海关编号
        /// </summary>
        public string CUSTOMNO
        {
            get { return _customno; }
            set { _customno = value; }
        }
        /// <summary>
        /// MTNO
        /// </summary>
        public string CUSTNO
        {
            // CUSTNO is a different member from CUSTOMNO. It is backed by _CUSTNO, and the two
            // hold separate values.
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        public string GOODSSTANDARD
        {
            get { return _GOODSSTANDARD; }
            set { _GOODSSTANDARD = value; }
        }
        /// <summary>
        /// 实际入件数
        /// </summary>
        public decimal GOODSPACKACTUAL
        {
            // The actual piece and tonnage figures are kept apart from GOODSPACK and GOODSRKSL, so
            // the two pairs can differ, for example 100 and 98 pieces.
            get { return _GOODSPACKACTUAL; }
            set { _GOODSPACKACTUAL = value; }
        }
        /// <summary>
        /// 实际入库吨数
        /// </summary>
        public decimal GOODSRKSLACTUAL
        {
            get { return _GOODSRKSLACTUAL; }
            set { _GOODSRKSLACTUAL = value; }
        }
        /// <summary>
        /// 是否变更
        /// </summary>
        public bool ISCHANGE
        {
            // ISCHANGE starts as false and is only a flag; setting it changes no other field.
            get { return _ISCHANGE; }
            set { _ISCHANGE = value; }
        }
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }

        public string AREANAME
        {
            get { return _AREANAME; }
            set { _AREANAME = value; }
        }
        /// <summary>
        /// 押品市价
        /// </summary>
        public decimal MARKETVALUE
        {
            // MARKETVALUE and BANKVALUE are decimals starting at 0 and are not linked. A bank
            // value of 80 next to a market value of 100 is stored exactly as given.
            get { return _MARKETVALUE; }
            set { _MARKETVALUE = value; }
        }
        /// <summary>
        /// 银行质值
        /// </summary>
        public decimal BANKVALUE
        {
            get { return _BANKVALUE; }
            set { _BANKVALUE = value; }
        }
        public string BZTCHNO
        {
            get { return _BZTCHNO; }
            set { _BZTCHNO = value; }
        }
        public string CLIENTBSNO
        {
            get { return _CLIENTBSNO; }
            set { _CLIENTBSNO = value; }
        }


        /// <summary>
        /// The constructor body is empty, so every starting value comes from the field
        /// initializers.
        /// </summary>
        public WmsEntity()
        {

        }
    }
}

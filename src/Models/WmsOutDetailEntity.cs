/*
 * Holds one outbound warehouse detail row as a plain mutable object. Every public property reads
 * and writes its own private field, with no validation, conversion or logic that links one field
 * to another. All strings start empty and all decimals and ints start at zero, so a fresh instance
 * never returns null until a caller assigns null. Most DateTime fields take the local clock time
 * when the object is created, but the two start-billing dates begin at DateTime.MinValue. The
 * receivable values and their AP-suffixed counterparts (fees, billing dates, day counts) sit side
 * by side and are never derived from each other here, so whatever fills the object must keep them
 * consistent.
 */
using System;

namespace CalbeRo.Models
{
    public class WmsOutDetailEntity
    {
        /// <summary>
        /// The constructor body is empty, so every default comes from the field initializers, which
        /// run for each new instance before this body.
        /// </summary>
        public WmsOutDetailEntity() { }

        #region Model
        /// <summary>
        /// This field has no initializer, so it starts at DateTime.MinValue instead of the creation
        /// time the other dates get; a caller that never sets STARTBILLINGDATE reads that minimum
        /// value back.
        /// </summary>
        private System.DateTime _startbillingdate;
        /// <summary>
        /// Like the receivable start date, this stays at DateTime.MinValue until STARTBILLINGDATEAP
        /// is assigned.
        /// </summary>
        private System.DateTime _startbillingdateap;
        /// <summary>
        /// Because of the empty-string defaults here and below, string properties return "" rather
        /// than null on a fresh instance; the setters still accept null and store it as given.
        /// </summary>
        private string _gid = "";
        private string _inbsno = "";
        private string _outbsno = "";
        private string _bsno = "";
        private string _clientgid = "";
        private string _clientcode = "";
        private string _customername = "";
        /// <summary>
        /// DateTime.Now is read once per instance, at construction and in local time, so two
        /// objects built moments apart get different DODATE, CREATETIME, LOCKTIME, OLDCUSTFEEDATE,
        /// ENDBILLINGDATE and ENDBILLINGDATEAP defaults.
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
        private string _chargeunit = "";
        /// <summary>
        /// Decimal fields start at 0M, so an amount that was never set reads as zero; code that
        /// sums these values cannot tell an unset amount from a real zero.
        /// </summary>
        private decimal _goodspfsl = 0M;
        private decimal _goodsoutfee = 0M;
        private string _truckno = "";
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _remark = "";
        private string _associatedno = "";
        private decimal _goodspackpfsl = 0M;
        private decimal _arfee = 0M;
        private decimal _apfee = 0M;
        /// <summary>
        /// The row starts unlocked. LOCKUSER and LOCKTIME are separate fields that are neither
        /// cleared nor stamped when ISLOCK changes, so a caller that toggles the lock must set all
        /// three itself.
        /// </summary>
        private bool _islock = false;
        private string _lockuser = "";
        private DateTime _locktime = DateTime.Now;
        private decimal _goodsoutfeeap = 0M;
        private string _corpid = "";
        private string _clientnameold = "";
        private DateTime _oldcustfeedate = DateTime.Now;
        private DateTime _endbillingdate = DateTime.Now;
        /// <summary>
        /// FEEDAYS is a stored count, not computed from STARTBILLINGDATE and ENDBILLINGDATE;
        /// changing either date leaves it at its old value, 0 by default, until a caller assigns a
        /// new one.
        /// </summary>
        private int _feedays = 0;
        private DateTime _endbillingdateap = DateTime.Now;
        /// <summary>
        /// The AP day count is likewise independent, both of its own two dates and of FEEDAYS.
        /// </summary>
        private int _feedaysap = 0;
        private decimal _goodsslice = 0M;
        private string _goodsgrade = "";
        private string _CUSTOMERNAMEPARENT = "";
        private bool _ISCHANGE = false;
        private decimal _MARKETVALUE = 0M;
        private string _BZTCHNO="";
        /// <summary>
        /// This is a pass-through accessor: nothing here generates or checks a GID, so an instance
        /// keeps "" until one is assigned.
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 入库作业单号
        /// </summary>
        public string INBSNO
        {
            set { _inbsno = value; }
            get { return _inbsno; }
        }
        /// <summary>
        /// 出库单作业单号
        /// </summary>
        public string OUTBSNO
        {
            set { _outbsno = value; }
            get { return _outbsno; }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        public string BSNO
        {
            // BSNO is stored separately from ASSOCIATEDNO even though both carry the same summary
            // text, and assigning one never updates the other.
            set { _bsno = value; }
            get { return _bsno; }
        }
        /// <summary>
        /// 客户主体GID
        /// </summary>
        public string CLIENTGID
        {
            set { _clientgid = value; }
            get { return _clientgid; }
        }
        /// <summary>
        /// 客户主体编码
        /// </summary>
        public string CLIENTCODE
        {
            set { _clientcode = value; }
            get { return _clientcode; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        /// <summary>
        /// 作业日期
        /// </summary>
        public DateTime DODATE
        {
            set { _dodate = value; }
            get { return _dodate; }
        }
        /// <summary>
        /// 仓库编码
        /// </summary>
        public string STORAGECODE
        {
            set { _storagecode = value; }
            get { return _storagecode; }
        }
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string STORAGENAME
        {
            set { _storagename = value; }
            get { return _storagename; }
        }
        /// <summary>
        /// 库区代码
        /// </summary>
        public string AREACODE
        {
            set { _areacode = value; }
            get { return _areacode; }
        }
        /// <summary>
        /// Setting AREACODE does not change AREANAME, and setting AREANAME does not change
        /// AREACODE; callers keep the pair in step.
        /// </summary>
        public string AREANAME
        {
            set { _areaname = value; }
            get { return _areaname; }
        }
        /// <summary>
        /// EAN代码
        /// </summary>
        public string GOODSCODE
        {
            set { _goodscode = value; }
            get { return _goodscode; }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GOODSNAME
        {
            set { _goodsname = value; }
            get { return _goodsname; }
        }
        /// <summary>
        /// 商品类别
        /// </summary>
        public string GOODSTYPE
        {
            set { _goodstype = value; }
            get { return _goodstype; }
        }
        /// <summary>
        /// 商品型号
        /// </summary>
        public string GOODSMODEL
        {
            set { _goodsmodel = value; }
            get { return _goodsmodel; }
        }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string GOODSSTANDARD
        {
            set { _goodsstandard = value; }
            get { return _goodsstandard; }
        }
        /// <summary>
        /// 包装形式
        /// </summary>
        public string GOODSPACK
        {
            set { _goodspack = value; }
            get { return _goodspack; }
        }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string CHARGEUNIT
        {
            set { _chargeunit = value; }
            get { return _chargeunit; }
        }
        /// <summary>
        /// 商品面积
        /// </summary>
        public decimal GOODSPFSL
        {
            set { _goodspfsl = value; }
            get { return _goodspfsl; }
        }
        /// <summary>
        /// 商品费用
        /// </summary>
        public decimal GOODSOUTFEE
        {
            // GOODSOUTFEE and GOODSOUTFEEAP are separate values, and neither is copied into or
            // derived from the other.
            set { _goodsoutfee = value; }
            get { return _goodsoutfee; }
        }
        public string TRUCKNO
        {
            set { _truckno = value; }
            get { return _truckno; }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            set { _createuser = value; }
            get { return _createuser; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        public string ASSOCIATEDNO
        {
            set { _associatedno = value; }
            get { return _associatedno; }
        }
        /// <summary>
        /// 托盘数
        /// </summary>
        public decimal GOODSPACKPFSL
        {
            set { _goodspackpfsl = value; }
            get { return _goodspackpfsl; }
        }
        /// <summary>
        /// 应收费用
        /// </summary>
        public decimal ARFEE
        {
            // ARFEE and APFEE are not summed from the per-goods fees here; each holds whatever
            // value was last assigned.
            set { _arfee = value; }
            get { return _arfee; }
        }
        /// <summary>
        /// 应付费用
        /// </summary>
        public decimal APFEE
        {
            set { _apfee = value; }
            get { return _apfee; }
        }
        /// <summary>
        /// 是否费用锁定
        /// </summary>
        public bool ISLOCK
        {
            set { _islock = value; }
            get { return _islock; }
        }
        public string LOCKUSER
        {
            set { _lockuser = value; }
            get { return _lockuser; }
        }
        /// <summary>
        /// LOCKTIME defaults to the creation time even while ISLOCK is false, so a LOCKTIME value
        /// on its own does not show that the row is locked; check ISLOCK.
        /// </summary>
        public DateTime LOCKTIME
        {
            set { _locktime = value; }
            get { return _locktime; }
        }
        /// <summary>
        /// 始作业费
        /// </summary>
        public decimal GOODSOUTFEEAP
        {
            set { _goodsoutfeeap = value; }
            get { return _goodsoutfeeap; }
        }
        /// <summary>
        /// 公司代码
        /// </summary>
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        /// <summary>
        /// 客户名称修改前
        /// </summary>
        public string CLIENTNAMEOLD
        {
            set { _clientnameold = value; }
            get { return _clientnameold; }
        }
        /// <summary>
        /// OLDCUSTFEEDATE defaults to the creation time rather than an empty value, so it always
        /// holds a date, even when CLIENTNAMEOLD is "".
        /// </summary>
        public DateTime OLDCUSTFEEDATE
        {
            set { _oldcustfeedate = value; }
            get { return _oldcustfeedate; }
        }
        /// <summary>
        /// 起始计费日
        /// </summary>
        public DateTime STARTBILLINGDATE
        {
            set { _startbillingdate = value; }
            get { return _startbillingdate; }
        }
        /// <summary>
        /// 出库作业时间
        /// </summary>
        public DateTime ENDBILLINGDATE
        {
            set { _endbillingdate = value; }
            get { return _endbillingdate; }
        }
        /// <summary>
        /// 计费天数
        /// </summary>
        public int FEEDAYS
        {
            set { _feedays = value; }
            get { return _feedays; }
        }
        /// <summary>
        /// 始作业起始计费日
        /// </summary>
        public DateTime STARTBILLINGDATEAP
        {
            set { _startbillingdateap = value; }
            get { return _startbillingdateap; }
        }
        /// <summary>
        /// 始作业出库时间
        /// </summary>
        public DateTime ENDBILLINGDATEAP
        {
            set { _endbillingdateap = value; }
            get { return _endbillingdateap; }
        }
        /// <summary>
        /// 始作业计费天数
        /// </summary>
        public int FEEDAYSAP
        {
            set { _feedaysap = value; }
            get { return _feedaysap; }
        }
        /// <summary>
        /// GOODSSLICE is a plain decimal that starts at 0M and keeps whatever scale the caller
        /// assigns.
        /// </summary>
        public decimal GOODSSLICE
        {
            set { _goodsslice = value; }
            get { return _goodsslice; }
        }
        public string GOODSGRADE
        {
            set { _goodsgrade = value; }
            get { return _goodsgrade; }
        }
        /// <summary>
        /// 调整多个客户备用1
        /// </summary>
        public string CUSTOMERNAMEPARENT
        {
            set { _CUSTOMERNAMEPARENT = value; }
            get { return _CUSTOMERNAMEPARENT; }
        }
        /// <summary>
        /// ISCHANGE starts false, and the class never sets it itself.
        /// </summary>
        public bool ISCHANGE
        {
            set { _ISCHANGE = value; }
            get { return _ISCHANGE; }
        }
        /// <summary>
        /// MARKETVALUE starts at 0M, and no rounding or range check is applied when it is set.
        /// </summary>
        public decimal MARKETVALUE
        {
            set { _MARKETVALUE = value; }
            get { return _MARKETVALUE; }
        }
        /// <summary>
        /// 保宅通出库单号
        /// </summary>
        public string BZTCHNO
        {
            // Assigned values are stored as given, without trimming, like every other string
            // property here.
            set { _BZTCHNO = value; }
            get { return _BZTCHNO; }
        }
        #endregion

    }
}

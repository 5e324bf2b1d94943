/*
 * Holds one warehouse-stock line as properties with defaults: empty strings, zero decimals, false
 * flags, and the construction time for DODATE, LOCKTIME, CREATETIME and MODIFIEDTIME. Most backing
 * fields are public, so callers can read or write either _NAME or NAME and reach the same storage.
 * The later dimension, grade, location, change, CORPID and value fields are private and reachable
 * only through their properties. No setter validates or recomputes anything: stock, quantity, fee
 * and lock fields change only when a caller assigns them.
 */
using System;
using System.Web;

namespace CalbeRo.Models
{
    /// <summary>
    /// 修改说明
    /// 新增字段:GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE
    /// 
    /// </summary>
    public class WmsInEntity
    {
        /// <summary>
        /// The constructor does nothing; all defaults come from field initializers, which run
        /// before its body.
        /// </summary>
        public WmsInEntity()
        { }
        /// <summary>
        /// Both the field and the property are public, and a write through either is seen by the
        /// other. LINENUM starts at 0.
        /// </summary>
        public int _LINENUM = 0;
        public int LINENUM
        {
            get { return _LINENUM; }
            set { _LINENUM = value; }
        }

        /// <summary>
        /// _GID is the only string here with no initializer, so GID is null on a new instance while
        /// every other string reads "". Code that reads GID before assigning it must handle null.
        /// </summary>
        public string _GID;
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        public string _ASSOCIATEDNO = "";
        /// <summary>
        /// 关联单号
        /// </summary>
        public string ASSOCIATEDNO
        {
            get { return _ASSOCIATEDNO; }
            set { _ASSOCIATEDNO = value; }
        }
        public string _BLNO = "";
        /// <summary>
        /// 提单号
        /// </summary>
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
        public string _CONTRACTNO = "";
        /// <summary>
        /// 合同号
        /// </summary>
        public string CONTRACTNO
        {
            get { return _CONTRACTNO; }
            set { _CONTRACTNO = value; }
        }
        public string _CTNALL = "";
        /// <summary>
        /// 货柜型号
        /// </summary>
        public string CTNALL
        {
            get { return _CTNALL; }
            set { _CTNALL = value; }
        }
        public string _CNTRNO = "";
         /// <summary>
        ///   货柜号
        /// </summary>
        public string CNTRNO
        {
            get { return _CNTRNO; }
            set { _CNTRNO = value; }
        }
        public string _SEALNO = "";
        /// <summary>
        /// 柜封号
        /// </summary>
        public string SEALNO
        {
            get { return _SEALNO; }
            set { _SEALNO = value; }
        }
 

        public string _BSNO = "";
        /// <summary>
        /// 港口指令
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        public string _CLIENTCODE = "";
        /// <summary>
        /// 客户编号
        /// </summary>
        public string CLIENTCODE
        {
            get { return _CLIENTCODE; }
            set { _CLIENTCODE = value; }
        }
        public string _CLIENTNAME = "";
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CLIENTNAME
        {
            get { return _CLIENTNAME; }
            set { _CLIENTNAME = value; }
        }
        /// <summary>
        /// The original client code and name are stored apart from CLIENTCODE and CLIENTNAME. No
        /// setter copies one into the other, so keeping the earlier value is up to the caller.
        /// </summary>
        public string _CLIENTCODEOLD = "";
        /// <summary>
        /// 原始客户编号
        /// </summary>
        public string CLIENTCODEOLD
        {
            get { return _CLIENTCODEOLD; }
            set { _CLIENTCODEOLD = value; }
        }
        public string _CLIENTNAMEOLD = "";
        /// <summary>
        /// 原始客户名称
        /// </summary>
        public string CLIENTNAMEOLD
        {
            get { return _CLIENTNAMEOLD; }
            set { _CLIENTNAMEOLD = value; }
        }
        /// <summary>
        /// DODATE is set to local DateTime.Now once, at construction, and stays fixed until
        /// assigned.
        /// </summary>
        public DateTime _DODATE = DateTime.Now;
        /// <summary>
        /// 在库日期
        /// </summary>
        public DateTime DODATE
        {
            get { return _DODATE; }
            set { _DODATE = value; }
        }
        public string _STORAGECODE = "";
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string STORAGECODE
        {
            get { return _STORAGECODE; }
            set { _STORAGECODE = value; }
        }
        public string _STORAGENAME = "";
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string STORAGENAME
        {
            get { return _STORAGENAME; }
            set { _STORAGENAME = value; }
        }
        public string _AREACODE = "";
        /// <summary>
        /// 库区编号
        /// </summary>
        public string AREACODE
        {
            get { return _AREACODE; }
            set { _AREACODE = value; }
        }
        public string _AREANAME = "";
        /// <summary>
        /// 库区名称
        /// </summary>
        public string AREANAME
        {
            get { return _AREANAME; }
            set { _AREANAME = value; }
        }
        public string _GOODSCODE = "";
        /// <summary>
        /// 货物编号
        /// </summary>
        public string GOODSCODE
        {
            get { return _GOODSCODE; }
            set { _GOODSCODE = value; }
        }
        public string _GOODSNAME = "";
        /// <summary>
        /// 货物名称
        /// </summary>
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        public string _GOODSTYPE = "";
        /// <summary>
        /// 货物类型
        /// </summary>
        public string GOODSTYPE
        {
            get { return _GOODSTYPE; }
            set { _GOODSTYPE = value; }
        }
        public string _GOODSMODEL = "";
        /// <summary>
        ///     规格
        /// </summary>
        public string GOODSMODEL
        {
            get { return _GOODSMODEL; }
            set { _GOODSMODEL = value; }
        }
        public string _GOODSSTANDARD = "";
        /// <summary>
        ///     型号
        /// </summary>
        public string GOODSSTANDARD
        {
            get { return _GOODSSTANDARD; }
            set { _GOODSSTANDARD = value; }
        }
        /// <summary>
        /// GOODSPACK and GOODSPACKSTOCK are decimals, so fractional counts can be stored. The stock
        /// figure is not reduced or derived from GOODSPACK here.
        /// </summary>
        public decimal _GOODSPACK = (decimal)0;
        /// <summary>
        /// 件数
        /// </summary>
        public decimal GOODSPACK
        {
            get { return _GOODSPACK; }
            set { _GOODSPACK = value; }
        }
        public decimal _GOODSPACKSTOCK = (decimal)0;
        /// <summary>
        /// 库存件数
        /// </summary>
        public decimal GOODSPACKSTOCK
        {
            get { return _GOODSPACKSTOCK; }
            set { _GOODSPACKSTOCK = value; }
        }
        public string _CHARGEUNIT = "";
        /// <summary>
        ///  计费单位
        /// </summary>
        public string CHARGEUNIT
        {
            get { return _CHARGEUNIT; }
            set { _CHARGEUNIT = value; }
        }
        /// <summary>
        /// GOODSRKSL and GOODSSTOCK are independent. Setting GOODSRKSL to 50 leaves GOODSSTOCK at 0
        /// unless the caller also sets it.
        /// </summary>
        public decimal _GOODSRKSL = (decimal)0;
        /// <summary>
        /// 入库数量
        /// </summary>
        public decimal GOODSRKSL
        {
            get { return _GOODSRKSL; }
            set { _GOODSRKSL = value; }
        }
        public decimal _GOODSSTOCK = (decimal)0;
        /// <summary>
        /// 库存数量
        /// </summary>
        public decimal GOODSSTOCK
        {
            get { return _GOODSSTOCK; }
            set { _GOODSSTOCK = value; }
        }
        /// <summary>
        /// ISLOCK starts false while LOCKTIME already holds the construction time. Whether a line
        /// is locked can be read only from ISLOCK, not from LOCKTIME being set.
        /// </summary>
        public bool _ISLOCK = false;
        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool ISLOCK
        {
            get { return _ISLOCK; }
            set { _ISLOCK = value; }
        }
        public DateTime _LOCKTIME = DateTime.Now;
        /// <summary>
        /// 锁定时间
        /// </summary>
        public DateTime LOCKTIME
        {
            get { return _LOCKTIME; }
            set { _LOCKTIME = value; }
        }
        public string _LOCKUSER = "";
        /// <summary>
        ///    锁定人
        /// </summary>
        public string LOCKUSER
        {
            get { return _LOCKUSER; }
            set { _LOCKUSER = value; }
        }
        /// <summary>
        /// ISDELETE is a flag only; setting it removes nothing. DELETETIME below has no
        /// initializer, so it reads DateTime.MinValue until assigned.
        /// </summary>
        public bool _ISDELETE = false;
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool ISDELETE
        {
            get { return _ISDELETE; }
            set { _ISDELETE = value; }
        }
        public DateTime _DELETETIME;
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _DELETETIME; }
            set { _DELETETIME = value; }
        }
        public string _DELETEUSER = "";
        /// <summary>
        /// 删除人
        /// </summary>
        public string DELETEUSER
        {
            get { return _DELETEUSER; }
            set { _DELETEUSER = value; }
        }
        public string _CREATEUSER = "";
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        /// <summary>
        /// CREATETIME and MODIFIEDTIME are both taken at construction, a few ticks apart.
        /// MODIFIEDTIME is not refreshed when other properties change.
        /// </summary>
        public DateTime _CREATETIME = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        public string _MODIFIEDUSER = "";
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        public DateTime _MODIFIEDTIME = DateTime.Now;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        public string _REMARK = "";
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        /// <summary>
        /// FREESTORAGEPERIOD is an int starting at 0, and negative values are not rejected.
        /// </summary>
        public int _FREESTORAGEPERIOD = 0;
        /// <summary>
        /// 免仓期
        /// </summary>
        public int FREESTORAGEPERIOD
        {
            get { return _FREESTORAGEPERIOD; }
            set { _FREESTORAGEPERIOD = value; }
        }
        /// <summary>
        /// The int literal 0 converts implicitly to decimal, giving the same zero as (decimal)0
        /// above.
        /// </summary>
        public decimal _GOODSKGS = 0;
        /// <summary>
        /// 总重量
        /// </summary>
        public decimal GOODSKGS
        {
            get { return _GOODSKGS; }
            set { _GOODSKGS = value; }
        }
        public string _KINDPKGS = "";
        /// <summary>
        /// 件类
        /// </summary>
        public string KINDPKGS
        {
            get { return _KINDPKGS; }
            set { _KINDPKGS = value; }
        }
        /// <summary>
        /// ARFEE and APFEE are independent decimals. No balance or margin between them is computed
        /// in this class.
        /// </summary>
        public decimal _ARFEE = 0;
        /// <summary>
        /// 应收费用
        /// </summary>
        public decimal ARFEE
        {
            get { return _ARFEE; }
            set { _ARFEE = value; }
        }
        public decimal _APFEE = 0;
        /// <summary>
        /// 应付费用
        /// </summary>
        public decimal APFEE
        {
            get { return _APFEE; }
            set { _APFEE = value; }
        }

        /// <summary>
        /// From here on, the backing fields are private, so these values can be reached only
        /// through their properties, unlike the public _NAME fields above.
        /// </summary>
        private decimal _goodsthickness = 0;
        /// <summary>
        /// 厚度
        /// </summary>
        public decimal GOODSTHICKNESS
        {
            get { return _goodsthickness; }
            set { _goodsthickness = value; }
        }
        private decimal _goodswidth = 0;
        /// <summary>
        /// 宽度
        /// </summary>
        public decimal GOODSWIDTH
        {
            get { return _goodswidth; }
            set { _goodswidth = value; }
        }
        private decimal _goodslength = 0;
        /// <summary>
        /// 长度
        /// </summary>
        public decimal GOODSLENGTH
        {
            get { return _goodslength; }
            set { _goodslength = value; }
        }
        /// <summary>
        /// GOODSSLICE is decimal like the piece counts, so non-integer values are accepted.
        /// </summary>
        private decimal _goodsslice = 0;
        /// <summary>
        /// 片数
        /// </summary>
        public decimal GOODSSLICE
        {
            get { return _goodsslice; }
            set { _goodsslice = value; }
        }
        private string _stacklocation = "";
        /// <summary>
        /// 码位
        /// </summary> 
        public string STACKLOCATION
        {
            get { return _stacklocation; }
            set { _stacklocation = value; }
        }
        /// <summary>
        /// STACKLOCATION and GOODSGRADE are plain strings with no format check.
        /// </summary>
        private string _goodsgrade = "";
        /// <summary>
        /// 产地
        /// </summary>
        public string GOODSGRADE
        {
            get { return _goodsgrade; }
            set { _goodsgrade = value; }
        }

        #region 新增字段区(20150324)
        /// <summary>
        /// _GOODSPACKACTUAL and _GOODSRKSLACTUAL are public again. They hold figures separate from
        /// GOODSPACK and GOODSRKSL, and neither pair updates the other.
        /// </summary>
        public decimal _GOODSPACKACTUAL = 0;
        public decimal GOODSPACKACTUAL
        {
            get { return _GOODSPACKACTUAL; }
            set { _GOODSPACKACTUAL = value; }
        }
        public decimal _GOODSRKSLACTUAL = 0;
        public decimal GOODSRKSLACTUAL
        {
            get { return _GOODSRKSLACTUAL; }
            set { _GOODSRKSLACTUAL = value; }
        }
        /// <summary>
        /// ISCHANGE starts false and is set only by callers. No setter in the class flips it when a
        /// value changes.
        /// </summary>
        private bool _ISCHANGE = false;
        public bool ISCHANGE
        {
            get { return _ISCHANGE; }
            set { _ISCHANGE = value; }
        }
        private string _CORPID = "";
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        /// <summary>
        /// MARKETVALUE and BANKVALUE are separate decimals starting at zero, with no relation
        /// computed between them or to GOODSSTOCK.
        /// </summary>
        private decimal _MARKETVALUE = 0;
        public decimal MARKETVALUE
        {
            get { return _MARKETVALUE; }
            set { _MARKETVALUE = value; }
        }
        private decimal _BANKVALUE = 0;
        public decimal BANKVALUE
        {
            get { return _BANKVALUE; }
            set { _BANKVALUE = value; }
        }
        #endregion
    }
}

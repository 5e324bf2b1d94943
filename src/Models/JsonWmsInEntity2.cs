/*
 * Represents one line of a received-goods record with locked charges, shaped for JSON transfer.
 * Its state lives in public fields with inline defaults, so a new object starts with empty
 * strings, zero decimals, false flags and the current time in every date. Fifteen properties,
 * WmsIn1 to WmsIn15, expose a chosen subset of those fields. Two of those fields, _MARKETVALUE and
 * _BANKVALUE, are private and reachable only through WmsIn12 and WmsIn13. Code can use the public
 * fields directly or go through the properties, and both paths reach the same storage.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    ///收货转费锁定表头，用于JSON方式
    /// </summary>
    public class JsonWmsInEntity2
    {
        /// <summary>
        /// Fields are initialised here rather than in the constructor, so every instance has these
        /// defaults before the empty constructor body runs.
        /// </summary>
        public int _LINENUM = 0;//行号
        public string _GID;//GID
        public string _ASSOCIATEDNO = "";//关联票号
        public string _BLNO = "";//进仓票号
        public string _CONTRACTNO = "";//合同号
        public string _CTNALL = "";//整柜集装箱号
        public string _CNTRNO = "";//集装箱号
        public string _SEALNO = "";//铅封号
        public string _BSNO = "";//配载号
        public string _CLIENTCODE = "";//客户代码
        public string _CLIENTNAME = "";//客户名称
        public string _CLIENTCODEOLD = "";//客户代码old
        public string _CLIENTNAMEOLD = "";//客户名称old
        /// <summary>
        /// DateTime.Now is evaluated per instance at construction. _DODATE, _LOCKTIME, _DELETETIME,
        /// _CREATETIME and _MODIFIEDTIME therefore all start at the local time the object was made,
        /// so an unset lock or delete time looks like a real one.
        /// </summary>
        public DateTime _DODATE = DateTime.Now;//作业日期
        public string _STORAGECODE = "";//仓库代码
        public string _STORAGENAME = "";//仓库名称
        public string _AREACODE = "";//库区代码
        public string _AREANAME = "";//库区名称
        public string _GOODSCODE = "";//商品代码
        public string _GOODSNAME = "";//商品名称
        public string _GOODSTYPE = "";//商品类型
        public string _GOODSMODEL = "";//商品型号
        public string _GOODSSTANDARD = "";//规格
        /// <summary>
        /// A literal written as 0.0000m carries a scale of four decimal places, so an untouched
        /// value prints as 0.0000 rather than 0.
        /// </summary>
        public decimal _GOODSPACK = 0.0000m;//件数
        public decimal _GOODSPACKSTOCK = 0.0000m;//库存件数
        public string _CHARGEUNIT = "";//计量单位(客户单位)
        public decimal _GOODSSTOCK = 0.0000m;//库存数量
        /// <summary>
        /// _ISLOCK defaults to false while _LOCKTIME already holds the creation time, so the flag,
        /// not the time, tells whether a line is locked.
        /// </summary>
        public bool _ISLOCK = false;//是否锁定
        public DateTime _LOCKTIME = DateTime.Now;//锁定时间
        public string _LOCKUSER = "";//锁定人
        public bool _ISDELETE = false;//是否删除
        public DateTime _DELETETIME = DateTime.Now;//删除时间
        public string _DELETEUSER = "";//删除人
        public string _CREATEUSER = "";//创建人
        public DateTime _CREATETIME = DateTime.Now;//创建时间
        public string _MODIFIEDUSER = "";//修改人
        public DateTime _MODIFIEDTIME = DateTime.Now;//修改时间
        public string _REMARK = "";//备注
        public int _FREESTORAGEPERIOD = 0;//免租期
        public decimal _GOODSKGS = 0.0000m;//重量
        public string _KINDPKGS = "";//件别
        public decimal _ARFEE = 0.0000m;//应收费用
        public decimal _APFEE = 0.0000m;//应付费用
        public decimal _GOODSRKSL = 0.0000m;//实收数量
        public decimal _GOODSPACKACTUAL = 0.0000m;//实收件数
        public decimal _GOODSRKSLACTUAL = 0.0000m;//实际重量
        /// <summary>
        /// These two are private, unlike the fields above, so WmsIn12 and WmsIn13 are the only way
        /// in or out for these values.
        /// </summary>
        private decimal _MARKETVALUE = 0.0000m;//按市场计价
        private decimal _BANKVALUE = 0.0000m;//按银行计价

        public JsonWmsInEntity2()
        {

        }

        #region 通用属性

        /// <summary>
        /// GID
        /// </summary>
        public string WmsIn1
        {
            // WmsIn1 wraps _GID and WmsIn2 wraps _LINENUM; the property numbers do not follow
            // field order, so match each property to its field by its setter body.
            set
            {
                _GID = value;
            }
            get
            {
                return _GID;
            }
        }

        /// <summary>
        /// 行号
        /// </summary>
        public int WmsIn2
        {
            set
            {
                _LINENUM = value;
            }
            get
            {
                return _LINENUM;
            }
        }

        /// <summary>
        /// 整柜集装箱号
        /// </summary>
        public string WmsIn3
        {
            set
            {
                _CTNALL = value;
            }
            get
            {
                return _CTNALL;
            }
        }

        /// <summary>
        /// 集装箱号
        /// </summary>
        public string WmsIn4
        {
            set
            {
                _CNTRNO = value;
            }
            get
            {
                return _CNTRNO;
            }
        }

        /// <summary>
        /// 铅封号
        /// </summary>
        public string WmsIn5
        {
            set
            {
                _SEALNO = value;
            }
            get
            {
                return _SEALNO;
            }
        }

        /// <summary>
        /// 件数
        /// </summary>
        public decimal WmsIn6
        {
            // WmsIn6 writes _GOODSPACK and WmsIn8 writes _GOODSPACKACTUAL; neither setter touches
            // the other field or _GOODSPACKSTOCK, so stock counts are not adjusted here.
            set
            {
                _GOODSPACK = value;
            }
            get
            {
                return _GOODSPACK;
            }
        }

        /// <summary>
        /// 实收数量
        /// </summary>
        public decimal WmsIn7
        {
            set
            {
                _GOODSRKSL = value;
            }
            get
            {
                return _GOODSRKSL;
            }
        }

        /// <summary>
        /// 实收件数
        /// </summary>
        public decimal WmsIn8
        {
            set
            {
                _GOODSPACKACTUAL = value;
            }
            get
            {
                return _GOODSPACKACTUAL;
            }
        }

        /// <summary>
        /// 实际重量
        /// </summary>
        public decimal WmsIn9
        {
            set
            {
                _GOODSRKSLACTUAL = value;
            }
            get
            {
                return _GOODSRKSLACTUAL;
            }
        }

        /// <summary>
        /// 应收费用
        /// </summary>
        public decimal WmsIn10
        {
            // The fee setters store the amount without rounding, so a value such as 12.345 keeps
            // three decimals.
            set
            {
                _ARFEE = value;
            }
            get
            {
                return _ARFEE;
            }
        }

        /// <summary>
        /// 应付费用
        /// </summary>
        public decimal WmsIn11
        {
            set
            {
                _APFEE = value;
            }
            get
            {
                return _APFEE;
            }
        }

        /// <summary>
        /// 按市场计价
        /// </summary>
        public decimal WmsIn12
        {
            set
            {
                _MARKETVALUE = value;
            }
            get
            {
                return _MARKETVALUE;
            }
        }

        /// <summary>
        /// 按银行计价
        /// </summary>
        public decimal WmsIn13
        {
            set
            {
                _BANKVALUE = value;
            }
            get
            {
                return _BANKVALUE;
            }
        }

        /// <summary>
        /// 库区名称
        /// </summary>
        public string WmsIn14
        {
            // Only the area name has a property; _AREACODE and many other public fields have none
            // and are reached directly.
            set
            {
                _AREANAME = value;
            }
            get
            {
                return _AREANAME;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string WmsIn15
        {
            set
            {
                _REMARK = value;
            }
            get
            {
                return _REMARK;
            }
        }

        #endregion
    }
}

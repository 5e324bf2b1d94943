/*
 * Two settings objects mark which profit item fields are switched on. ProfitFieldSet holds one
 * flag per figure, covering income, cost and profit for base currency, US dollars, other
 * currencies and combined, plus TEU, along with a company code. ProfitMonthFieldSet repeats the
 * same flags and adds three month fields. Neither has behaviour beyond its properties, and the two
 * share no base type.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.ProfitFieldSet
{
    /// <summary>
    /// 利润项目字段设置
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ProfitFieldSet
    {
        #region 字段
        /// <summary>
        /// Each instance gets its own GUID string unless one is assigned.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// All flags start false, so a fresh object has every figure switched off.
        /// </summary>
        private bool _RMBDR = false;
        private bool _RMBCR = false;
        private bool _USDDR = false;
        private bool _USDCR = false;
        private bool _OTDR = false;
        private bool _OTCR = false;
        private bool _TTLDR = false;
        private bool _TTLCR = false;
        private bool _TTLPROFIT = false;
        private bool _RMBPROFIT = false;
        private bool _USDPROFIT = false;
        private bool _OTPROFIT = false;
        private bool _TEU = false;
        /// <summary>
        /// The company code defaults to empty rather than null.
        /// </summary>
        private string _COMPANYID = string.Empty;
        #endregion

        #region 属性
        /// <summary>
        ///GID
        /// </summary>
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        ///本位币收入
        /// </summary>
        public bool RMBDR
        {
            // DR flags are the income side and CR flags the cost side; each currency group also
            // has a matching PROFIT flag, so switching on a profit column does not imply its two
            // inputs.
            get { return _RMBDR; }
            set { _RMBDR = value; }
        }
        /// <summary>
        ///本位币成本
        /// </summary>
        public bool RMBCR
        {
            get { return _RMBCR; }
            set { _RMBCR = value; }
        }
        /// <summary>
        ///美元收入
        /// </summary>
        public bool USDDR
        {
            get { return _USDDR; }
            set { _USDDR = value; }
        }
        /// <summary>
        ///美元成本
        /// </summary>
        public bool USDCR
        {
            get { return _USDCR; }
            set { _USDCR = value; }
        }
        /// <summary>
        ///其它收入
        /// </summary>
        public bool OTDR
        {
            get { return _OTDR; }
            set { _OTDR = value; }
        }
        /// <summary>
        ///其它成本
        /// </summary>
        public bool OTCR
        {
            get { return _OTCR; }
            set { _OTCR = value; }
        }
        /// <summary>
        ///综合收入
        /// </summary>
        public bool TTLDR
        {
            get { return _TTLDR; }
            set { _TTLDR = value; }
        }
        /// <summary>
        ///综合成本
        /// </summary>
        public bool TTLCR
        {
            get { return _TTLCR; }
            set { _TTLCR = value; }
        }
        /// <summary>
        ///综合利润
        /// </summary>
        public bool TTLPROFIT
        {
            get { return _TTLPROFIT; }
            set { _TTLPROFIT = value; }
        }
        /// <summary>
        ///本位币利润
        /// </summary>
        public bool RMBPROFIT
        {
            get { return _RMBPROFIT; }
            set { _RMBPROFIT = value; }
        }
        /// <summary>
        ///美元利润
        /// </summary>
        public bool USDPROFIT
        {
            get { return _USDPROFIT; }
            set { _USDPROFIT = value; }
        }
        /// <summary>
        ///其它利润
        /// </summary>
        public bool OTPROFIT
        {
            get { return _OTPROFIT; }
            set { _OTPROFIT = value; }
        }
        /// <summary>
        ///TEU
        /// </summary>
        public bool TEU
        {
            // Here TEU is only an on/off flag, not a quantity.
            get { return _TEU; }
            set { _TEU = value; }
        }
        /// <summary>
        /// 公司代码
        /// </summary>
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        #endregion
    }
    /// <summary>
    /// 月份利润项目字段设置
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ProfitMonthFieldSet
    {
        #region 字段
        /// <summary>
        /// Mirrors ProfitFieldSet field for field, so a flag added to one class has to be added to
        /// the other by hand.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private bool _RMBDR = false;
        private bool _RMBCR = false;
        private bool _USDDR = false;
        private bool _USDCR = false;
        private bool _OTDR = false;
        private bool _OTCR = false;
        private bool _TTLDR = false;
        private bool _TTLCR = false;
        private bool _TTLPROFIT = false;
        private bool _RMBPROFIT = false;
        private bool _USDPROFIT = false;
        private bool _OTPROFIT = false;
        private bool _TEU = false;
        private string _COMPANYID = string.Empty;

        /// <summary>
        /// These share names with the fields GetMonthList fills on MonthDataSet, where MONTHNAME is
        /// a label like yyyy年MM月, MONTHNO a zero-based offset from the start month and
        /// MONTHFIELDNAME a yyyy/MM key.
        /// </summary>
        private string _MONTHNAME = string.Empty;
        /// <summary>
        /// MONTHNO defaults to 0, the same value the first month gets in that scheme, so an unset
        /// object cannot be told apart from the first month by this field alone.
        /// </summary>
        private int _MONTHNO = 0;
        private string _MONTHFIELDNAME = string.Empty;
        #endregion

        #region 属性
        /// <summary>
        ///GID
        /// </summary>
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        ///本位币收入
        /// </summary>
        public bool RMBDR
        {
            get { return _RMBDR; }
            set { _RMBDR = value; }
        }
        /// <summary>
        ///本位币成本
        /// </summary>
        public bool RMBCR
        {
            get { return _RMBCR; }
            set { _RMBCR = value; }
        }
        /// <summary>
        ///美元收入
        /// </summary>
        public bool USDDR
        {
            get { return _USDDR; }
            set { _USDDR = value; }
        }
        /// <summary>
        ///美元成本
        /// </summary>
        public bool USDCR
        {
            get { return _USDCR; }
            set { _USDCR = value; }
        }
        /// <summary>
        ///其它收入
        /// </summary>
        public bool OTDR
        {
            get { return _OTDR; }
            set { _OTDR = value; }
        }
        /// <summary>
        ///其它成本
        /// </summary>
        public bool OTCR
        {
            get { return _OTCR; }
            set { _OTCR = value; }
        }
        /// <summary>
        ///综合收入
        /// </summary>
        public bool TTLDR
        {
            get { return _TTLDR; }
            set { _TTLDR = value; }
        }
        /// <summary>
        ///综合成本
        /// </summary>
        public bool TTLCR
        {
            get { return _TTLCR; }
            set { _TTLCR = value; }
        }
        /// <summary>
        ///本位币利润
        /// </summary>
        public bool RMBPROFIT
        {
            get { return _RMBPROFIT; }
            set { _RMBPROFIT = value; }
        }
        /// <summary>
        ///美元利润
        /// </summary>
        public bool USDPROFIT
        {
            get { return _USDPROFIT; }
            set { _USDPROFIT = value; }
        }
        /// <summary>
        ///其它利润
        /// </summary>
        public bool OTPROFIT
        {
            get { return _OTPROFIT; }
            set { _OTPROFIT = value; }
        }
        /// <summary>
        ///综合利润
        /// </summary>
        public bool TTLPROFIT
        {
            // TTLPROFIT comes after OTPROFIT here but before RMBPROFIT in ProfitFieldSet; only
            // code that depends on declaration order, such as default Newtonsoft.Json property
            // order, sees the difference.
            get { return _TTLPROFIT; }
            set { _TTLPROFIT = value; }
        }
        /// <summary>
        ///TEU
        /// </summary>
        public bool TEU
        {
            get { return _TEU; }
            set { _TEU = value; }
        }
        /// <summary>
        /// 公司代码
        /// </summary>
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// 月份名称(中文)
        /// </summary>
        public string MONTHNAME
        {
            get { return _MONTHNAME; }
            set { _MONTHNAME = value; }
        }
        /// <summary>
        /// 月份
        /// </summary>
        public int MONTHNO
        {
            get { return _MONTHNO; }
            set { _MONTHNO = value; }
        }
        /// <summary>
        /// 月份fieldname
        /// </summary>
        public string MONTHFIELDNAME
        {
            // Like the other strings here it defaults to empty, so an unset month key compares
            // unequal to any yyyy/MM value.
            get { return _MONTHFIELDNAME; }
            set { _MONTHFIELDNAME = value; }
        }
        #endregion
    }
}

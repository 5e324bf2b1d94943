/*
 * Holds one fee line of a quotation, a bill-body record under the lowercase table name
 * crm_quotation_detail. Like the carrier row, it keys on GID yet reports LINKGID as its
 * bill-number field. Fee prices, container counts and dates are all strings with plain get/set, so
 * no arithmetic or parsing happens here. CARRIER_REF and SHORTNAME carry no ModelDB attribute
 * while every other property does, and JsonObjectAttribute's opt-out default still serializes all
 * of them.
 */
namespace CalbeRo.MvcShipping.Models.CRM_QUOTATION_DETAIL
{
    /// <summary>
    /// CRM_QUOTATION_DETAILmb 的摘要说明
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class CRM_QUOTATION_DETAILmb : HcUtility.Core.ModelObjectBillBody
    {
        #region private parameter
        /// <summary>
        /// All backing fields start as string.Empty, so a new line returns "" from every property
        /// rather than null.
        /// </summary>
        private string _GID = string.Empty;									// GID
        private string _LINKGID = string.Empty;								// 关联LINKGID
        private string _LINKGID2 = string.Empty;							// 关联LINKGID2
        private string _FEETYPE = string.Empty;								// 费用类型
        private string _FEENAME = string.Empty;								// 费项
        private string _UNIT = string.Empty;								// 单位
        /// <summary>
        /// UNITPRICE is text, so a caller must parse it before any arithmetic; decimal.Parse on the
        /// default "" throws a FormatException.
        /// </summary>
        private string _UNITPRICE = string.Empty;							// 单价
        private string _CURRENCY = string.Empty;							// 币种
        /// <summary>
        /// _CARRIER and _CARRIER_REF are filled separately; nothing here derives one from the
        /// other.
        /// </summary>
        private string _CARRIER = string.Empty;								// 船公司
        private string _CARRIER_REF = string.Empty;							// 船公司REF
        private string _REMARK = string.Empty;								// 备注
        private string _CREATEUSER = string.Empty;							// 创建人
        private string _CREATETIME = string.Empty;							// 创建时间
        private string _MODIFIEDUSER = string.Empty;						// 修改人
        private string _MODIFIEDTIME = string.Empty;						// 修改时间
        private string _ETD = string.Empty;									// ETD
        private string _SHORTNAME = string.Empty;							// 客户简称
        /// <summary>
        /// ISUSE holds the enable flag as a string, and no fixed set of values is enforced.
        /// </summary>
        private string _ISUSE = string.Empty;								// 启用禁用
        private string _CTN = string.Empty;									// 20'GP
        private string _CTNNUM = string.Empty;								// 40'GP
        private string _CTN2 = string.Empty;								// 40'HC
        /// <summary>
        /// Only two cost fields exist, beside the sizes noted on _CTN and _CTN2; the count in
        /// _CTNNUM has no cost field of its own.
        /// </summary>
        private string _CTNPRICE = string.Empty;							// 20'GP支出
        private string _CTNPRICE2 = string.Empty;							// 40'HC支出
        /// <summary>
        /// The four fields from __20GP on are separate from the CTN group; assigning one never
        /// changes another.
        /// </summary>
        private string __20GP = string.Empty;
        private string __40GP = string.Empty;
        private string __40HC = string.Empty;
        private string __45 = string.Empty;
        #endregion
        #region public parameter
        /// <summary>
        /// GID
        /// </summary>		
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string GID
        {
            // GID is the only property here flagged with UpdateAndWhereFlag and IsPrimary.
            set { _GID = value; }
            get { return _GID; }
        }
        /// <summary>
        /// 关联LINKGID
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string LINKGID
        {
            // LINKGID is the name GetBillNoFieldName returns, while LINKGID2 is stored beside it
            // without that role.
            set { _LINKGID = value; }
            get { return _LINKGID; }
        }
        /// <summary>
        /// 关联LINKGID2
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string LINKGID2
        {
            set { _LINKGID2 = value; }
            get { return _LINKGID2; }
        }
        /// <summary>
        /// 费用类型
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string FEETYPE
        {
            set { _FEETYPE = value; }
            get { return _FEETYPE; }
        }
        /// <summary>
        /// 费项
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string FEENAME
        {
            set { _FEENAME = value; }
            get { return _FEENAME; }
        }
        /// <summary>
        /// 单位
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string UNIT
        {
            set { _UNIT = value; }
            get { return _UNIT; }
        }
        /// <summary>
        /// 单价
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string UNITPRICE
        {
            set { _UNITPRICE = value; }
            get { return _UNITPRICE; }
        }
        /// <summary>
        /// 币种
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CURRENCY
        {
            set { _CURRENCY = value; }
            get { return _CURRENCY; }
        }
        /// <summary>
        /// 船公司
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CARRIER
        {
            // CARRIER carries ModelDB and CARRIER_REF beside it does not; each must be set on its
            // own.
            set { _CARRIER = value; }
            get { return _CARRIER; }
        }
        /// <summary>
        /// 船公司REF
        /// </summary>		
        public string CARRIER_REF
        {
            set { _CARRIER_REF = value; }
            get { return _CARRIER_REF; }
        }
        /// <summary>
        /// 备注
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }
        /// <summary>
        /// 创建人
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CREATEUSER
        {
            // The audit fields are not stamped by this class; the caller supplies the user and
            // time strings.
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }
        /// <summary>
        /// 修改人
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string MODIFIEDTIME
        {
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }
        /// <summary>
        /// 20'GP
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTN
        {
            set { _CTN = value; }
            get { return _CTN; }
        }
        /// <summary>
        /// 40'GP
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTNNUM
        {
            set { _CTNNUM = value; }
            get { return _CTNNUM; }
        }
        /// <summary>
        /// 40'HC
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTN2
        {
            set { _CTN2 = value; }
            get { return _CTN2; }
        }
        /// <summary>
        /// 20'GP支出
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTNPRICE
        {
            // CTNPRICE and CTNPRICE2 are strings like the counts, so "" and non-numeric text are
            // accepted.
            set { _CTNPRICE = value; }
            get { return _CTNPRICE; }
        }
        /// <summary>
        /// 40'HC支出
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTNPRICE2
        {
            set { _CTNPRICE2 = value; }
            get { return _CTNPRICE2; }
        }
        /// <summary>
        /// ETD
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string ETD
        {
            // ETD here is separate from ETD on the quotation head; setting one does not update the
            // other.
            set { _ETD = value; }
            get { return _ETD; }
        }
        /// <summary>
        /// 客户简称
        /// </summary>		
        public string SHORTNAME
        {
            // SHORTNAME has no ModelDB attribute here, unlike the property of the same name on the
            // quotation head, which has one.
            set { _SHORTNAME = value; }
            get { return _SHORTNAME; }
        }
        /// <summary>
        /// 启用禁用
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string ISUSE
        {
            set { _ISUSE = value; }
            get { return _ISUSE; }
        }
        /// <summary>
        /// _20GP through _45 start with an underscore because a C# identifier cannot begin with a
        /// digit.
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string _20GP
        {
            set { __20GP = value; }
            get { return __20GP; }
        }
        [HcUtility.Core.ModelDB]
        public string _40GP
        {
            set { __40GP = value; }
            get { return __40GP; }
        }
        [HcUtility.Core.ModelDB]
        public string _40HC
        {
            set { __40HC = value; }
            get { return __40HC; }
        }
        [HcUtility.Core.ModelDB]
        public string _45
        {
            set { __45 = value; }
            get { return __45; }
        }
        #endregion


        #region 构造函数
        public CRM_QUOTATION_DETAILmb()
        {
            // The table name is written in lowercase here, while the other two quotation classes
            // use uppercase; the string is passed to the base unchanged.
            TableName = "crm_quotation_detail";
        }
        #endregion
        public override string GetBillNoFieldName()
        {
            // Returns "LINKGID", the same bill-number field name the carrier row class returns.
            return "LINKGID";
        }
    }
}

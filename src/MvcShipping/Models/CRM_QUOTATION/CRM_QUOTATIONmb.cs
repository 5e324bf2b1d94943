/*
 * Holds one quotation head record under the table name CRM_QUOTATION, which the constructor sets
 * on the HcUtility bill-head base class. Each property is a plain get/set over a private field
 * that starts as string.Empty, or 0 for TimeMark, so a fresh object never returns null from these
 * properties until a caller assigns null. Most properties carry a ModelDB attribute, but the _REF
 * values, TEL, EMAIL, TimeMark and GETBJ do not. JsonObjectAttribute's default opt-out mode still
 * serializes every public property. GID is both the one primary-key property and the name
 * GetBillNoFieldName returns.
 */
namespace CalbeRo.MvcShipping.Models.CRM_QUOTATION
{
    /// <summary>
    /// CRM_QUOTATIONmb 的摘要说明
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class CRM_QUOTATIONmb : HcUtility.Core.ModelObjectBillHead
    {
        #region private parameter
        /// <summary>
        /// Every backing field starts as string.Empty rather than null, so reading any string
        /// property on a new object yields "" and calling string methods on it does not throw.
        /// </summary>
        private string _GID = string.Empty;									// GID
        private string _BLTYPE = string.Empty;								// 单证类型(现规定 S出口,I进口,A内贸)
        private string _BLSTATUS_REF = string.Empty;						// 状态REF
        private string _BLSTATUS = string.Empty;							// 状态(提单确认CONFRIM，计费确认：COCONFRIM)
        private string _CLIENTGID = string.Empty;							// 客户
        private string _SHORTNAME = string.Empty;							// 客户简称
        private string _DESCRIPTION = string.Empty;							// 订舱LINE
        private string _SALE = string.Empty;								// 销售
        /// <summary>
        /// ASKDATE, QUOTATIONDATE, ETD, ETA, ENTREPORT, CREATETIME, MODIFIEDTIME, VALIDDATE and
        /// VALIDDATE_END are all strings, so this class never parses, compares or orders them, and
        /// any format a caller supplies is kept exactly as given.
        /// </summary>
        private string _ASKDATE = string.Empty;								// 询价日期
        private string _QUOTATIONDATE = string.Empty;						// 报价日期
        private string _CORPID = string.Empty;								// 公司GID
        private string _PORTLOAD = string.Empty;							// 起始港
        private string _PORTDISCHARGE = string.Empty;						// 目的港
        private string _LANE = string.Empty;								// LANE
        private string _CARRIER = string.Empty;								// 选用船公司
        private string _ETD = string.Empty;									// ETD
        private string _ETA = string.Empty;									// ETA
        private string _ENTREPORT = string.Empty;							// 截重日
        private string _TT = string.Empty;									// TT
        private string _GOODSNAME = string.Empty;							// 货描
        private string _REMARK = string.Empty;								// 备注
        private string _CREATEUSER = string.Empty;							// 创建人
        private string _CREATETIME = string.Empty;							// 创建时间
        private string _MODIFIEDUSER = string.Empty;						// 修改人
        private string _MODIFIEDTIME = string.Empty;						// 修改时间
        private string _CONTACTNAME = string.Empty;							// 联系人
        private string _VALIDDATE = string.Empty;							// 有效日期
        private string _WEEK = string.Empty;								// 航期
        /// <summary>
        /// TimeMark is the only numeric field and starts at 0m; its property carries no ModelDB
        /// attribute.
        /// </summary>
        private decimal _TimeMark = 0m;										// 时间戳
        /// <summary>
        /// _PORTLOAD_REF and _PORTDISCHARGE_REF are kept apart from _PORTLOAD and _PORTDISCHARGE;
        /// no code here copies one into the other, so each of the four must be set on its own.
        /// </summary>
        private string _PORTLOAD_REF = string.Empty;						// 起始港
        private string _PORTDISCHARGE_REF = string.Empty;					// 目的港
        private string _TEL = string.Empty;									// 电话
        private string _EMAIL = string.Empty;								// email
        /// <summary>
        /// The four CTN fields and the four fields from __20GP on are independent strings; setting
        /// any one of them never changes another.
        /// </summary>
        private string _CTN = string.Empty;									// 20'GP
        private string _CTNNUM = string.Empty;								// 40'GP
        private string _CTN2 = string.Empty;								// 40'HC
        private string _CTNNUM2 = string.Empty;								// 45'HC
        private string __20GP = string.Empty;
        private string __40GP = string.Empty;
        private string __40HC = string.Empty;
        private string __45 = string.Empty;
        private string _VALIDDATE_END = string.Empty;                //结束时间
        /// <summary>
        /// Starts as an empty string; no code in this class assigns any of the codes listed on the
        /// GETBJ property.
        /// </summary>
        private string _GETBJ = string.Empty;                //是否获单，是获单成交，否获单CONFIRM

        #endregion
        #region public parameter
        /// <summary>
        /// GID
        /// </summary>		
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string GID
        {
            // GID is the only property here whose attribute carries UpdateAndWhereFlag with
            // IsPrimary, and GetBillNoFieldName returns the same name, so this one value serves as
            // both key and bill number.
            set { _GID = value; }
            get { return _GID; }
        }
        /// <summary>
        /// 单证类型(现规定 S出口,I进口,A内贸)
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string BLTYPE
        {
            set { _BLTYPE = value; }
            get { return _BLTYPE; }
        }
        /// <summary>
        /// 状态REF
        /// </summary>		
        public string BLSTATUS_REF
        {
            // BLSTATUS_REF has no ModelDB attribute and is never derived from BLSTATUS in this
            // class; it changes only through this setter.
            set { _BLSTATUS_REF = value; }
            get { return _BLSTATUS_REF; }
        }
        /// <summary>
        /// 状态(提单确认CONFRIM，计费确认：COCONFRIM)
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string BLSTATUS
        {
            // The setter accepts any text, not only the two codes named in the summary, and does
            // not tie the value to BLSTATUS_REF.
            set { _BLSTATUS = value; }
            get { return _BLSTATUS; }
        }
        /// <summary>
        /// 客户
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CLIENTGID
        {
            // CLIENTGID and SHORTNAME are stored separately; changing the client id does not
            // refresh the short name, so the two must be set together to stay in step.
            set { _CLIENTGID = value; }
            get { return _CLIENTGID; }
        }
        /// <summary>
        /// 客户简称
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string SHORTNAME
        {
            set { _SHORTNAME = value; }
            get { return _SHORTNAME; }
        }
        /// <summary>
        /// 订舱LINE
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string DESCRIPTION
        {
            // DESCRIPTION is stored as given, with no length limit or trimming applied here.
            set { _DESCRIPTION = value; }
            get { return _DESCRIPTION; }
        }
        /// <summary>
        /// 销售
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string SALE
        {
            // SALE holds whatever identifier the caller passes; it is not checked against any user
            // list in this class.
            set { _SALE = value; }
            get { return _SALE; }
        }
        /// <summary>
        /// 报价日期
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string QUOTATIONDATE
        {
            // Nothing here requires QUOTATIONDATE to fall on or after ASKDATE; both are opaque
            // strings.
            set { _QUOTATIONDATE = value; }
            get { return _QUOTATIONDATE; }
        }
        /// <summary>
        /// 询价日期
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string ASKDATE
        {
            set { _ASKDATE = value; }
            get { return _ASKDATE; }
        }
        /// <summary>
        /// 公司GID
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CORPID
        {
            // CORPID and CLIENTGID are independent values, and neither is filled from the other.
            set { _CORPID = value; }
            get { return _CORPID; }
        }
        /// <summary>
        /// 起始港
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string PORTLOAD
        {
            // PORTLOAD and PORTDISCHARGE carry ModelDB, while their _REF counterparts below do
            // not.
            set { _PORTLOAD = value; }
            get { return _PORTLOAD; }
        }
        /// <summary>
        /// 目的港
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string PORTDISCHARGE
        {
            set { _PORTDISCHARGE = value; }
            get { return _PORTDISCHARGE; }
        }
        /// <summary>
        /// LANE
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string LANE
        {
            set { _LANE = value; }
            get { return _LANE; }
        }
        /// <summary>
        /// 选用船公司
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CARRIER
        {
            // CARRIER on the head is a single string; the carrier row class in this document holds
            // its own CARRIER, and nothing here copies values between them.
            set { _CARRIER = value; }
            get { return _CARRIER; }
        }
        /// <summary>
        /// ETD
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string ETD
        {
            // ETD and ETA are never compared, so an ETA string that reads earlier than ETD is
            // stored as it is.
            set { _ETD = value; }
            get { return _ETD; }
        }
        /// <summary>
        /// ETA
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string ETA
        {
            set { _ETA = value; }
            get { return _ETA; }
        }
        /// <summary>
        /// 截重日
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string ENTREPORT
        {
            set { _ENTREPORT = value; }
            get { return _ENTREPORT; }
        }
        /// <summary>
        /// TT
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string TT
        {
            // TT and WEEK are free text; no day count or week format is enforced.
            set { _TT = value; }
            get { return _TT; }
        }
        /// <summary>
        /// 货描
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string GOODSNAME
        {
            set { _GOODSNAME = value; }
            get { return _GOODSNAME; }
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
            // CREATEUSER through MODIFIEDTIME are plain setters; nothing in this class stamps the
            // current user or time, so the caller must fill them.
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
        /// 联系人
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CONTACTNAME
        {
            // CONTACTNAME, TEL and EMAIL are separate strings, and of the three only CONTACTNAME
            // is marked ModelDB.
            set { _CONTACTNAME = value; }
            get { return _CONTACTNAME; }
        }
        /// <summary>
        /// 有效日期
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string VALIDDATE
        {
            // VALIDDATE and VALIDDATE_END are separate strings, and nothing checks that the end
            // follows the start.
            set { _VALIDDATE = value; }
            get { return _VALIDDATE; }
        }
        /// <summary>
        /// 航期
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string WEEK
        {
            set { _WEEK = value; }
            get { return _WEEK; }
        }
        /// <summary>
        /// 时间戳
        /// </summary>		
        public decimal TimeMark
        {
            // A new object reports 0 here until a value is assigned; the property has no ModelDB
            // attribute.
            set { _TimeMark = value; }
            get { return _TimeMark; }
        }
        /// <summary>
        /// 起始港
        /// </summary>		
        public string PORTLOAD_REF
        {
            set { _PORTLOAD_REF = value; }
            get { return _PORTLOAD_REF; }
        }
        /// <summary>
        /// 目的港
        /// </summary>		
        public string PORTDISCHARGE_REF
        {
            set { _PORTDISCHARGE_REF = value; }
            get { return _PORTDISCHARGE_REF; }
        }
        /// <summary>
        /// 电话
        /// </summary>		
        public string TEL
        {
            // TEL and EMAIL are not validated; any string, including "", is kept.
            set { _TEL = value; }
            get { return _TEL; }
        }
        /// <summary>
        /// email
        /// </summary>		
        public string EMAIL
        {
            set { _EMAIL = value; }
            get { return _EMAIL; }
        }
        /// <summary>
        /// 20'GP
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTN
        {
            // Each container property only stores text, so "", "2" and "abc" are all accepted
            // alike, and a caller who needs a number must parse it.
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
        /// 45'HC
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CTNNUM2
        {
            set { _CTNNUM2 = value; }
            get { return _CTNNUM2; }
        }
        /// <summary>
        /// _20GP, _40GP, _40HC and _45 start with an underscore because a C# identifier cannot
        /// begin with a digit, and their fields add a second underscore; each carries a plain
        /// ModelDB attribute.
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
        /// <summary>
        /// 结束日期
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string VALIDDATE_END
        {
            set { _VALIDDATE_END = value; }
            get { return _VALIDDATE_END; }
        }
        /// <summary>
        /// 获单标记（F未处理，U获单成交 ，O未获单）
        /// </summary>		
        public string GETBJ
        {
            // The setter stores any text, so a value outside the listed codes is kept unchanged.
            set { _GETBJ = value; }
            get { return _GETBJ; }
        }
        #endregion


        #region 构造函数
        public CRM_QUOTATIONmb()
        {
            // TableName is inherited from the base class, and every new instance is set to
            // CRM_QUOTATION here.
            TableName = "CRM_QUOTATION";
        }
        #endregion
        public override string GetBillNoFieldName()
        {
            // Returns the primary-key name GID as the bill-number field, so a quotation head uses
            // one value in both roles.
            return "GID";
        }
    }
}

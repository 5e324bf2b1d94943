/*
 * Holds one fee row for JSON binding and repository saving. It is a plain property bag that
 * inherits ModelObjectBillHead, and GId is the only property marked through ModelDB, as the
 * primary key used in a special where clause. Most values, including amounts, exchange rate and
 * dates, are kept as strings; only UnitPrice and Quantity are decimals. No property validates,
 * converts or derives anything: each one just stores and returns its own backing field, so values
 * stay exactly as the caller or deserializer set them.
 */
using HcUtility.Core;

using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.ChfeeList
{
    /// <summary>
    /// Newtonsoft's JsonObject attribute in default mode serializes every public property under its
    /// C# name, so each JSON key matches the property name exactly, including its case.
    /// </summary>
    [JsonObject]
    public class ChfeeList : ModelObjectBillHead
    {
        /// <summary>
        /// The constructor sets nothing, so a new instance starts with every string null and both
        /// decimals at 0 until a caller or the deserializer fills them.
        /// </summary>
        public ChfeeList()
        {

        }
        private string _GId;
        /// <summary>
        /// 主键Id
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.SpecialWhere, IsPrimary = true)]
        public string GId
        {
            // Only this property carries a ModelDB attribute, and IsPrimary marks it as the key. A
            // row whose GId is left null or empty has no key value set here.
            get { return _GId; }
            set { _GId = value; }
        }
        /// <summary>
        /// 提单号
        /// </summary>   
        private string _BSNO;
        /// <summary>
        /// 提单号
        /// </summary>  
        public string BSNO
        {
            // BSNO is free text with no format or length check in this class.
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// 费用状态 
        /// </summary>   
        private string _FeeStatus;
        /// <summary>
        /// 费用状态
        /// </summary>  
        public string FeeStatus
        {
            // FeeStatus and FeeStatus_Ref are separate fields. Setting one never updates the
            // other, so a caller that changes the status must set both itself if both are to
            // match.
            get { return _FeeStatus; }
            set { _FeeStatus = value; }
        }
        /// <summary>
        /// 费用状态Ref
        /// </summary>   
        private string _FeeStatus_Ref;
        /// <summary>
        /// 费用状态Ref
        /// </summary>  
        public string FeeStatus_Ref
        {
            get { return _FeeStatus_Ref; }
            set { _FeeStatus_Ref = value; }
        }
        /// <summary>
        /// 费用名称Ref
        /// </summary>   
        private string _FeeName_Ref;
        /// <summary>
        /// 费用名称Ref
        /// </summary>  
        public string FeeName_Ref
        {
            // FeeName_Ref and FeeType_Ref are stored as given, with nothing here linking them to
            // any other field.
            get { return _FeeName_Ref; }
            set { _FeeName_Ref = value; }
        }
        /// <summary>
        /// 费用类型Ref
        /// </summary>   
        private string _FeeType_Ref;
        /// <summary>
        /// 费用类型Ref
        /// </summary>  
        public string FeeType_Ref
        {
            get { return _FeeType_Ref; }
            set { _FeeType_Ref = value; }
        }
        /// <summary>
        /// 支付合同
        /// </summary>   
        private string _BXGID;
        /// <summary>
        /// 支付合同
        /// </summary>  
        public string BXGID
        {
            // BXGID is held as a plain string and is not checked against any other record in this
            // class.
            get { return _BXGID; }
            set { _BXGID = value; }
        }
        /// <summary>
        /// 录入日期
        /// </summary>   
        private string _EnterDate;
        /// <summary>
        /// 录入日期
        /// </summary>  
        public string EnterDate
        {
            // EnterDate is text, not a DateTime, so no parsing happens and its format is whatever
            // the caller supplies; sorting it as a string only matches date order if the format
            // keeps that order.
            get { return _EnterDate; }
            set { _EnterDate = value; }
        }
        /// <summary>
        /// 客户名称Ref
        /// </summary>   
        private string _CustomerName_Ref;
        /// <summary>
        /// 客户名称Ref
        /// </summary>  
        public string CustomerName_Ref
        {
            // CustomerName_Ref is another independent string value.
            get { return _CustomerName_Ref; }
            set { _CustomerName_Ref = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>   
        private string _Unit;
        /// <summary>
        /// 单位
        /// </summary>  
        public string Unit
        {
            // Unit is text and is not used together with UnitPrice or Quantity anywhere in this
            // class.
            get { return _Unit; }
            set { _Unit = value; }
        }
        /// <summary>
        /// 单价
        /// </summary>   
        private decimal _UnitPrice;
        /// <summary>
        /// 单价
        /// </summary>  
        public decimal UnitPrice
        {
            // Because UnitPrice is a non-nullable decimal it can never hold null, so a value left
            // unset reads as 0, the same as an explicit zero.
            get { return _UnitPrice; }
            set { _UnitPrice = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>   
        private decimal _Quantity;
        /// <summary>
        /// 数量
        /// </summary>  
        public decimal Quantity
        {
            // Quantity works like UnitPrice: an unset value reads as 0.
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        /// <summary>
        /// 费用应收
        /// </summary>   
        private string _Amount_YS;
        /// <summary>
        /// 费用应收
        /// </summary>  
        public string Amount_YS
        {
            // Amount_YS is a string that is never computed from UnitPrice times Quantity here. For
            // example, with UnitPrice 10 and Quantity 3 it can still hold any text, so the fields
            // can disagree unless the caller keeps them in line.
            get { return _Amount_YS; }
            set { _Amount_YS = value; }
        }
        /// <summary>
        /// 费用应付
        /// </summary>   
        private string _Amount_YF;
        /// <summary>
        /// 费用应付
        /// </summary>  
        public string Amount_YF
        {
            get { return _Amount_YF; }
            set { _Amount_YF = value; }
        }
        /// <summary>
        /// 人民币应收
        /// </summary>   
        private string _Amount_RMBYS;
        /// <summary>
        /// 人民币应收
        /// </summary>  
        public string Amount_RMBYS
        {
            // Amount_RMBYS is not derived from Amount_YS and ExChangerate in this class, and the
            // same holds for Amount_RMBYF. Each amount keeps only the value it was given.
            get { return _Amount_RMBYS; }
            set { _Amount_RMBYS = value; }
        }
        /// <summary>
        /// 人民币应付
        /// </summary>   
        private string _Amount_RMBYF;
        /// <summary>
        /// 人民币应付
        /// </summary>  
        public string Amount_RMBYF
        {
            get { return _Amount_RMBYF; }
            set { _Amount_RMBYF = value; }
        }
        /// <summary>
        /// 费用币别
        /// </summary>   
        private string _Currency;
        /// <summary>
        /// 费用币别
        /// </summary>  
        public string Currency
        {
            // Currency and ExChangerate are stored independently, and the rate is never applied to
            // any amount here.
            get { return _Currency; }
            set { _Currency = value; }
        }
        /// <summary>
        /// 费用汇率
        /// </summary>   
        private string _ExChangerate;
        /// <summary>
        /// 费用汇率
        /// </summary>  
        public string ExChangerate
        {
            get { return _ExChangerate; }
            set { _ExChangerate = value; }
        }
        /// <summary>
        /// 用户备注
        /// </summary>   
        private string _Remark;
        /// <summary>
        /// 用户备注
        /// </summary>  
        public string Remark
        {
            // Remark holds free text with no length limit in this class.
            get { return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// MBLNO
        /// </summary>   
        private string _MBLNO;
        /// <summary>
        /// MBLNO
        /// </summary>  
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        /// <summary>
        /// buyer
        /// </summary>   
        private string _buyer;
        /// <summary>
        /// buyer
        /// </summary>  
        public string buyer
        {
            // This property is lowercase, unlike its neighbours, so its JSON key is "buyer" with a
            // lowercase b; renaming it changes the key that clients send and receive.
            get { return _buyer; }
            set { _buyer = value; }
        }
        /// <summary>
        /// Vessel
        /// </summary>   
        private string _Vessel;
        /// <summary>
        /// Vessel
        /// </summary>  
        public string Vessel
        {
            get { return _Vessel; }
            set { _Vessel = value; }
        }
        /// <summary>
        /// Voyage
        /// </summary>   
        private string _Voyage;
        /// <summary>
        /// Voyage
        /// </summary>  
        public string Voyage
        {
            get { return _Voyage; }
            set { _Voyage = value; }
        }
        /// <summary>
        /// CreateUser
        /// </summary>   
        private string _CreateUser;
        /// <summary>
        /// CreateUser
        /// </summary>  
        public string CreateUser
        {
            get { return _CreateUser; }
            set { _CreateUser = value; }
        }
        /// <summary>
        /// AC
        /// </summary>   
        private string _AC;
        /// <summary>
        /// AC
        /// </summary>  
        public string AC
        {
            // AC, AD, CR and DR are independent strings, and this class never checks any of them
            // against another.
            get { return _AC; }
            set { _AC = value; }
        }
        /// <summary>
        /// AD
        /// </summary>   
        private string _AD;
        /// <summary>
        /// AD
        /// </summary>  
        public string AD
        {
            get { return _AD; }
            set { _AD = value; }
        }
        /// <summary>
        /// CR
        /// </summary>   
        private string _CR;
        /// <summary>
        /// CR
        /// </summary>  
        public string CR
        {
            get { return _CR; }
            set { _CR = value; }
        }
        /// <summary>
        /// DR
        /// </summary>   
        private string _DR;
        /// <summary>
        /// DR
        /// </summary>  
        public string DR
        {
            get { return _DR; }
            set { _DR = value; }
        }
        /// <summary>
        /// ACCDATE
        /// </summary>   
        private string _ACCDATE;
        /// <summary>
        /// ACCDATE
        /// </summary>  
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        /// <summary>
        /// ISVOU
        /// </summary>   
        private string _ISVOU;
        /// <summary>
        /// ISVOU
        /// </summary>  
        public string ISVOU
        {
            // ISVOU is a string rather than a bool, so any text is accepted and no value is
            // interpreted here.
            get { return _ISVOU; }
            set { _ISVOU = value; }
        }
        /// <summary>
        /// VOUCHERNO
        /// </summary>   
        private string _VOUCHERNO;
        /// <summary>
        /// VOUCHERNO
        /// </summary>  
        public string VOUCHERNO
        {
            // VOUCHERNO and VOUNO are separate fields that are never kept in step with each other.
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; }
        }
        /// <summary>
        /// VOUNO
        /// </summary>   
        private string _VOUNO;
        /// <summary>
        /// VOUNO
        /// </summary>  
        public string VOUNO
        {
            get { return _VOUNO; }
            set { _VOUNO = value; }
        }
        /// <summary>
        /// AUDITOPERATOR
        /// </summary>   
        private string _AUDITOPERATOR;
        /// <summary>
        /// AUDITOPERATOR
        /// </summary>  
        public string AUDITOPERATOR
        {
            // AUDITOPERATOR and AUDITDATE are set independently; nothing here requires one when
            // the other is present.
            get { return _AUDITOPERATOR; }
            set { _AUDITOPERATOR = value; }
        }
        /// <summary>
        /// AUDITDATE
        /// </summary>   
        private string _AUDITDATE;
        /// <summary>
        /// AUDITDATE
        /// </summary>  
        public string AUDITDATE
        {
            get { return _AUDITDATE; }
            set { _AUDITDATE = value; }
        }

    }
}

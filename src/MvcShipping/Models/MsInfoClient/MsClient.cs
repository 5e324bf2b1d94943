/*
 * Holds one client record as a flat set of properties, each backed by a private field with a
 * default, so a freshly built instance already has its own GID, the construction time in OPTIME,
 * empty text in most string fields and false in every flag. Most properties carry
 * ModelDBAttribute: GID is marked as primary key, OPNAME, OPTIME and CORPID as attribute columns,
 * and CodeAndName and STATUS carry no attribute. The constructor gives the ModelObjectBillHead
 * base its table name. The two overrides report GID as the bill-number field and return no
 * property name for the time mark.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsInfoClient
{
    /// <summary>
    /// Newtonsoft's JsonObject without arguments keeps the default opt-out member handling, so
    /// every public property here is serialized, including CodeAndName and STATUS, which have no
    /// ModelDBAttribute.
    /// </summary>
    [JsonObject()]
    public class MsClient : ModelObjectBillHead
    {
        //客户编码＋客户名称
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// These text fields start as empty strings, so their getters return a string rather than
        /// null on a new instance.
        /// </summary>
        private string _PCORPNAME = "";
        private string _CODENAME = "";
        private string _SHORTNAME = "";
        private string _CodeAndName = "";
        private string _DESCRIPTION = "";
        private string _enfullname="";

        /// <summary>
        /// Starts at 0 and is exposed through STATUS, which has no ModelDBAttribute.
        /// </summary>
        private int _status = 0;
        /// <summary>
        /// Unlike the neighbouring text fields, _COUNTRY and _PROVINCE have no initializer, so they
        /// are null until set, and calling a string method on COUNTRY or PROVINCE of a new instance
        /// throws.
        /// </summary>
        private string _COUNTRY;
        private string _PROVINCE;
        private string _CITY = "";
        private string _addr = "";
        private string _EMAIL = "";
        private string _WEB = "";
        private string _TEL = "";
        private string _FAX = "";
        private string _CHIEF = "";
        private string _op = "";
        private string _DOC = "";
        private string _sale = "";
        private string _OPNAME = "";
        /// <summary>
        /// Stamped once, from the local clock, when the object is constructed, as text of 16
        /// characters: the date, then hours (24-hour clock) and minutes, with seconds dropped; the
        /// ':' in a custom format is the current culture's time separator.
        /// </summary>
        private string _OPTIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        private string _corpid = "";
        private string _OTHERS = "";
        /// <summary>
        /// A new client starts with ISSTOP false.
        /// </summary>
        private bool _ISSTOP = false;
        private string _BLCONTENT = "";
        //票据抬头
        private string _BillRises1 = "";
        /// <summary>
        /// The header fields are independent strings; nothing here copies one into another.
        /// </summary>
        private string _BillRises2 = "";
        private string _RMBBillRises = "";
        private string _USDBillRises = "";
        //信用额度
        private decimal _USDMaxAmountCredit = 0;
        private decimal _RMBMaxAmountCredit = 0;
        private decimal _MaxAmountCredit = 0;
        private string _stlname = "";
        private string _remark = "";
        /// <summary>
        /// A new instance holds 0 here, so a rate read before it is set is zero, not 1.
        /// </summary>
        private decimal _USDExchangeRate = 0;
        /// <summary>
        /// Settlement dates are kept as plain text, so no parsing or range check happens on
        /// assignment.
        /// </summary>
        private string _stldate = "";
        private string _STLFIRSTHALFDATE = "";//结算日上半月
        private string _STLMIDDLEDATE = "";//结算日中
        private string _STLDATEPJ = ""; //结账日（发票）
        private string _LEVEL = "";

        /// <summary>
        /// string.Empty is the same value as "", so these start like the other text fields.
        /// </summary>
        private string _LOGINNAME = string.Empty;
        private string _LOGINPASSWORD = string.Empty;


        private string _QQ = "";
        private string _MSN = "";
        private string _FARCODE = "";
        private string _FAPCODE = "";
        private string _UNITPRICE = "";
        private string _REGISTRATIONNO = "";
        private string _TAXNO = "";
        private string _InspectionNo = "";
        private string _EDICODE = "";
        private string _EDICODE2 = "";
        private string _EDICODE3 = "";
        private string _ORGANIZATIONCODE = "";
        /// <summary>
        /// Role flags all start false and are independent of each other; the class lets any
        /// combination be true at once.
        /// </summary>
        private bool _ISCARRIER = false;
        private bool _ISBOOKING = false;
        private bool _ISYARD = false;
        private bool _ISTRUCK = false;
        private bool _ISCONTROLLER = false;
        private bool _ISCUSTOM = false;
        private bool _ISAGENT = false;
        private bool _ISAGENTCN = false;
        private bool _ISEXPRESS = false;
        private bool _ISAIRLINES = false;
        private bool _ISSHIPPER = false;
        private bool _ISCONSIGNEE = false;
        private bool _ISNOTIFYPARTY = false;
        private bool _ISWAREHOUSE = false;
        private bool _ISINSURE = false;
        private bool _ISLEASING = false;
        private bool _ISTRADINGAGENCY = false;
        private bool _ISOTHER = false;
        private bool _ISENTERP = false;
        private string _ORDERNO = "";
        private bool _ISSHIPAGENCY = false;

        /// <summary>
        /// Backs the last-declared flag field; like the other role flags it starts false.
        /// </summary>
        [ModelDBAttribute]
        public bool ISSHIPAGENCY
        {
            set { _ISSHIPAGENCY = value; }
            get { return _ISSHIPAGENCY; }
        }
        //客户编码
        /// <summary>
        /// 客户编码
        /// </summary> 
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string GID
        {
            // Overwrites the GUID generated at construction.
            set { _GID = value; }
            get { return _GID; }
        }
        /// <summary>
        /// 客户编码
        /// </summary>
        [ModelDBAttribute]
        public string PCORPNAME
        {
            set { _PCORPNAME = value; }
            get { return _PCORPNAME; }
        }
        /// <summary>
        /// 客户代码
        /// </summary>
        [ModelDBAttribute]
        public string CODENAME
        {
            set { _CODENAME = value; }
            get { return _CODENAME; }
        }
        /// <summary>
        /// 客户简称
        /// </summary>
        [ModelDBAttribute]
        public string SHORTNAME
        {
            set { _SHORTNAME = value; }
            get { return _SHORTNAME; }
        }
        /// <summary>
        /// 客户代码＋客户简称
        /// </summary>
        public string CodeAndName
        {
            set { _CodeAndName = value; }
            get { return _CodeAndName; }
        }


        /// <summary>
        /// 客户类型
        /// </summary>
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            set { _DESCRIPTION = value; }
            get { return _DESCRIPTION; }
        }
        /// <summary>
        /// 客户完整名称
        /// </summary>
        [ModelDBAttribute]
        public string ENFULLNAME
        {
            set { _enfullname = value; }
            get { return _enfullname; }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public int STATUS
        {
            set { _status = value; }
            get { return _status; }
        }
        /// <summary>
        /// 地址
        /// </summary>
        [ModelDBAttribute]
        public string ADDR
        {
            set { _addr = value; }
            get { return _addr; }
        }
        /// <summary>
        /// EMAIL
        /// </summary>
        [ModelDBAttribute]
        public string EMAIL
        {
            set { _EMAIL = value; }
            get { return _EMAIL; }
        }
        /// <summary>
        /// 网址
        /// </summary>
        [ModelDBAttribute]
        public string WEB
        {
            set { _WEB = value; }
            get { return _WEB; }
        }
        /// <summary>
        /// 电话
        /// </summary>
        [ModelDBAttribute]
        public string TEL
        {
            set { _TEL = value; }
            get { return _TEL; }
        }
        /// <summary>
        /// 传真
        /// </summary>
        [ModelDBAttribute]
        public string FAX
        {
            set { _FAX = value; }
            get { return _FAX; }
        }
        /// <summary>
        /// 公司老板
        /// </summary>
        [ModelDBAttribute]
        public string CHIEF
        {
            set { _CHIEF = value; }
            get { return _CHIEF; }
        }
        /// <summary>
        /// 操&nbsp;作&nbsp;员
        /// </summary>
        [ModelDBAttribute]
        public string OP
        {
            set { _op = value; }
            get { return _op; }
        }
        [ModelDBAttribute]
        public string DOC
        {
            set { _DOC = value; }
            get { return _DOC; }
        }
        /// <summary>
        /// 业务员
        /// </summary>
        [ModelDBAttribute]
        public string SALE
        {
            set { _sale = value; }
            get { return _sale; }
        }
        /// <summary>
        /// 录入人英文名称
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AttributeColumn)]
        public string OPNAME
        {
            set { _OPNAME = value; }
            get { return _OPNAME; }
        }
        /// <summary>
        /// 录入时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AttributeColumn)]
        public string OPTIME
        {
            set { _OPTIME = value; }
            get { return _OPTIME; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.AttributeColumn)]
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        /// <summary>
        /// 其他
        /// </summary>
        [ModelDBAttribute]
        public string OTHERS
        {
            set { _OTHERS = value; }
            get { return _OTHERS; }
        }
        /// <summary>
        /// 全国禁止使用
        /// </summary>
        [ModelDBAttribute]
        public bool ISSTOP
        {
            set { _ISSTOP = value; }
            get { return _ISSTOP; }
        }
        /// <summary>
        /// Returns null on a new instance because the backing field has no initializer; PROVINCE
        /// below behaves the same.
        /// </summary>
        [ModelDBAttribute]
        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }
        [ModelDBAttribute]
        public string PROVINCE
        {
            get { return _PROVINCE; }
            set { _PROVINCE = value; }
        }
        [ModelDBAttribute]
        public string CITY
        {
            get { return _CITY; }
            set { _CITY = value; }
        }
        [ModelDBAttribute]
        public string BLCONTENT
        {
            set { _BLCONTENT = value; }
            get { return _BLCONTENT; }
        }


        /// <summary>
        /// 主票据抬头（中文）
        /// </summary>
        [ModelDBAttribute]
        public string BILLRISES1
        {
            set { _BillRises1 = value; }
            get { return _BillRises1; }
        }
        /// <summary>
        /// 主票据抬头（英文）
        /// </summary>
        [ModelDBAttribute]
        public string BILLRISES2
        {
            set { _BillRises2 = value; }
            get { return _BillRises2; }
        }
        /// <summary>
        /// RMB票据抬头
        /// </summary>
        [ModelDBAttribute]
        public string RMBBILLRISES
        {
            set { _RMBBillRises = value; }
            get { return _RMBBillRises; }
        }
        /// <summary>
        /// USD票据抬头
        /// </summary>
        [ModelDBAttribute]
        public string USDBILLRISES
        {
            set { _USDBillRises = value; }
            get { return _USDBillRises; }
        }
        /// <summary>
        /// USD信用额度
        /// </summary>
        [ModelDBAttribute]
        public decimal USDMAXAMOUNTCREDIT
        {
            set { _USDMaxAmountCredit = value; }
            get { return _USDMaxAmountCredit; }
        }
        /// <summary>
        /// RMB信用额度
        /// </summary>
        [ModelDBAttribute]
        public decimal RMBMAXAMOUNTCREDIT
        {
            set { _RMBMaxAmountCredit = value; }
            get { return _RMBMaxAmountCredit; }
        }
        /// <summary>
        /// 统一信用额度
        /// </summary>
        [ModelDBAttribute]
        public decimal MAXAMOUNTCREDIT
        {
            set { _MaxAmountCredit = value; }
            get { return _MaxAmountCredit; }
        }
        /// <summary>
        /// 结算方式
        /// </summary>
        [ModelDBAttribute]
        public string STLNAME
        {
            set { _stlname = value; }
            get { return _stlname; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// USD汇率（若主币中为RMB，此汇率为给定值）
        /// </summary>
        [ModelDBAttribute]
        public decimal USDEXCHANGERATE
        {
            get { return _USDExchangeRate; }
            set { _USDExchangeRate = value; }
        }
        /// <summary>
        /// 结算日
        /// </summary>
        [ModelDBAttribute]
        public string STLDATE
        {
            set { _stldate = value; }
            get { return _stldate; }
        }
        [ModelDBAttribute]
        public string STLFIRSTHALFDATE
        {
            set { _STLFIRSTHALFDATE = value; }
            get { return _STLFIRSTHALFDATE; }
        }
        [ModelDBAttribute]
        public string STLMIDDLEDATE
        {
            set { _STLMIDDLEDATE = value; }
            get { return _STLMIDDLEDATE; }
        }
        [ModelDBAttribute]
        public string STLDATEPJ
        {
            set { _STLDATEPJ = value; }
            get { return _STLDATEPJ; }
        }
        [ModelDBAttribute]
        public string LEVEL
        {
            set { _LEVEL = value; }
            get { return _LEVEL; }
        }
        /// <summary>
        /// Stored and returned as given, with no transformation in the accessors.
        /// </summary>
        [ModelDBAttribute]
        public string LOGINNAME
        {
            get { return _LOGINNAME; }
            set { _LOGINNAME = value; }
        }
        [ModelDBAttribute]
        public string LOGINPASSWORD
        {
            get { return _LOGINPASSWORD; }
            set { _LOGINPASSWORD = value; }
        }



        /// <summary>
        /// QQ
        /// </summary>
        [ModelDBAttribute]
        public string QQ
        {
            set { _QQ = value; }
            get { return _QQ; }
        }
        /// <summary>
        /// MSN
        /// </summary>
        [ModelDBAttribute]
        public string MSN
        {
            set { _MSN = value; }
            get { return _MSN; }
        }
        [ModelDBAttribute]
        public string FARCODE
        {
            set { _FARCODE = value; }
            get { return _FARCODE; }
        }
        [ModelDBAttribute]
        public string FAPCODE
        {
            set { _FAPCODE = value; }
            get { return _FAPCODE; }
        }
        [ModelDBAttribute]
        public string UNITPRICE
        {
            set { _UNITPRICE = value; }
            get { return _UNITPRICE; }
        }
        [ModelDBAttribute]
        public string REGISTRATIONNO
        {
            set { _REGISTRATIONNO = value; }
            get { return _REGISTRATIONNO; }
        }
        [ModelDBAttribute]
        public string TAXNO
        {
            set { _TAXNO = value; }
            get { return _TAXNO; }
        }
        [ModelDBAttribute]
        public string InspectionNo
        {
            set { _InspectionNo = value; }
            get { return _InspectionNo; }
        }
        [ModelDBAttribute]
        public string EDICODE
        {
            set { _EDICODE = value; }
            get { return _EDICODE; }
        }   
        [ModelDBAttribute]
        public string EDICODE2
        {
            set { _EDICODE2 = value; }
            get { return _EDICODE2; }
        }    
        [ModelDBAttribute]
        public string EDICODE3
        {
            set { _EDICODE3 = value; }
            get { return _EDICODE3; }
        }    
        [ModelDBAttribute]
        public string ORGANIZATIONCODE
        {
            set { _ORGANIZATIONCODE = value; }
            get { return _ORGANIZATIONCODE; }
        }
        /// <summary>
        /// The role flags are plain booleans, and setting one does not change any other.
        /// </summary>
        [ModelDBAttribute]
        public bool ISCARRIER
        {
            set { _ISCARRIER = value; }
            get { return _ISCARRIER; }
        }
        [ModelDBAttribute]
        public bool ISBOOKING
        {
            set { _ISBOOKING = value; }
            get { return _ISBOOKING; }
        }
        [ModelDBAttribute]
        public bool ISYARD
        {
            set { _ISYARD = value; }
            get { return _ISYARD; }
        }
        [ModelDBAttribute]
        public bool ISTRUCK
        {
            set { _ISTRUCK = value; }
            get { return _ISTRUCK; }
        }
        [ModelDBAttribute]
        public bool ISCONTROLLER
        {
            set { _ISCONTROLLER = value; }
            get { return _ISCONTROLLER; }
        }
        [ModelDBAttribute]
        public bool ISCUSTOM
        {
            set { _ISCUSTOM = value; }
            get { return _ISCUSTOM; }
        }
        [ModelDBAttribute]
        public bool ISAGENT
        {
            set { _ISAGENT = value; }
            get { return _ISAGENT; }
        }
        [ModelDBAttribute]
        public bool ISAGENTCN
        {
            set { _ISAGENTCN = value; }
            get { return _ISAGENTCN; }
        }
        [ModelDBAttribute]
        public bool ISEXPRESS
        {
            set { _ISEXPRESS = value; }
            get { return _ISEXPRESS; }
        }
        [ModelDBAttribute]
        public bool ISAIRLINES
        {
            set { _ISAIRLINES = value; }
            get { return _ISAIRLINES; }
        }
        [ModelDBAttribute]
        public bool ISSHIPPER
        {
            set { _ISSHIPPER = value; }
            get { return _ISSHIPPER; }
        }
        [ModelDBAttribute]
        public bool ISCONSIGNEE
        {
            set { _ISCONSIGNEE = value; }
            get { return _ISCONSIGNEE; }
        }
        [ModelDBAttribute]
        public bool ISNOTIFYPARTY
        {
            set { _ISNOTIFYPARTY = value; }
            get { return _ISNOTIFYPARTY; }
        }
        [ModelDBAttribute]
        public bool ISWAREHOUSE
        {
            set { _ISWAREHOUSE = value; }
            get { return _ISWAREHOUSE; }
        }
        [ModelDBAttribute]
        public bool ISINSURE
        {
            set { _ISINSURE = value; }
            get { return _ISINSURE; }
        }
        [ModelDBAttribute]
        public bool ISLEASING
        {
            set { _ISLEASING = value; }
            get { return _ISLEASING; }
        }
        [ModelDBAttribute]
        public bool ISTRADINGAGENCY
        {
            set { _ISTRADINGAGENCY = value; }
            get { return _ISTRADINGAGENCY; }
        }
        [ModelDBAttribute]
        public bool ISOTHER
        {
            set { _ISOTHER = value; }
            get { return _ISOTHER; }
        }
        [ModelDBAttribute]
        public bool ISENTERP
        {
            set { _ISENTERP = value; }
            get { return _ISENTERP; }
        }
        [ModelDBAttribute]
        public string ORDERNO
        {
            set { _ORDERNO = value; }
            get { return _ORDERNO; }
        }

        /// <summary>
        /// The base constructor runs first, and then TableName is assigned, so this value replaces
        /// anything the base constructor set.
        /// </summary>
        public MsClient()
            : base()
        {
            base.TableName = "info_client";
        }

        /// <summary>
        /// Returned as a string literal, so renaming the GID property leaves this name unchanged
        /// and the compiler will not flag the mismatch.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        /// <summary>
        /// Unlike GetBillNoFieldName, this returns no property name of this class.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
    }
}

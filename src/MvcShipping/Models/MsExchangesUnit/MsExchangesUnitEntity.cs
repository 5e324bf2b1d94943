/*
 * Holds one trading partner record for the info_client table. It covers names, contact details,
 * boolean role flags, invoice titles, RMB and USD bank details, credit limits, settlement days,
 * customs codes and an assigned login. Each property is a backing field with a plain getter and
 * setter, so nothing is validated, derived or synchronized inside the class. ModelDBAttribute
 * markers sort the properties into the primary GID, read-only-retrieve fields and plain fields.
 * The constructor names the table, GetBillNoFieldName points the inherited bill-head type at GID,
 * and [JsonObject] with default settings serializes every public property, whether mapped or not.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsExchangesUnit
{
    /// <summary>
    /// 往来单位
    /// </summary>
    [JsonObject]
    public class MsExchangesUnitEntity : ModelObjectBillHead
    {
        #region 接口

        /// <summary>
        /// Starts as "*", the same default as the contact entity's key, rather than an empty
        /// string. The setter stores any replacement without checks.
        /// </summary>
        private string _gid = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryField, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set
            {
                _gid = value;
            }
        }

        /// <summary>
        /// CODENAME, SHORTNAME, DESCRIPTION, NAME and EnFullName are separate strings and none is
        /// filled from another, so a caller that sets only NAME leaves SHORTNAME and EnFullName
        /// empty.
        /// </summary>
        private string _codename = "";
        [ModelDBAttribute]
        public string CODENAME
        {
            get { return _codename; }
            set { _codename = value; }
        }

        private string _shortname = "";
        [ModelDBAttribute]
        public string SHORTNAME
        {
            get { return _shortname; }
            set { _shortname = value; }
        }

        private string _description = "";
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }
        
        private string _name = "";
        [ModelDBAttribute]
        public string NAME
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Newtonsoft.Json writes the property name as declared, so the serialized key is
        /// EnFullName, not ENFULLNAME. The same holds for BillRises1, USDMaxAmountCredit and the
        /// other mixed-case names below.
        /// </summary>
        private string _enfullname = "";
        [ModelDBAttribute]
        public string EnFullName
        {
            get { return _enfullname; }
            set { _enfullname = value; }
        }

        /// <summary>
        /// An integer starting at 0. No values are named or range-checked in this class.
        /// </summary>
        private int _status = 0;
        [ModelDBAttribute]
        public int STATUS
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _addr = "";
        /// <summary>
        /// 地址
        /// </summary>
        [ModelDBAttribute]
        public string ADDR
        {
            get { return _addr; }
            set { _addr = value; }
        }

        private string _email = "";
        /// <summary>
        /// Email
        /// </summary>
        [ModelDBAttribute]
        public string EMAIL
        {
            get { return _email; }
            set { _email = value; }
        }

        private string _web = "";
        /// <summary>
        /// 公司网站
        /// </summary>
        [ModelDBAttribute]
        public string WEB
        {
            get { return _web; }
            set { _web = value; }
        }

        private string _tel = "";
        /// <summary>
        /// 联系方式
        /// </summary>
        [ModelDBAttribute]
        public string TEL
        {
            get { return _tel; }
            set { _tel = value; }
        }

        private string _fax = "";
        /// <summary>
        /// 传真
        /// </summary>
        [ModelDBAttribute]
        public string FAX
        {
            get { return _fax; }
            set { _fax = value; }
        }
        
        /// <summary>
        /// CHIEF, SALE, OP and DOC are plain strings, and nothing here links them to a user record
        /// or checks that they name one.
        /// </summary>
        private string _chief = "";
        /// <summary>
        /// 负责人
        /// </summary>
        [ModelDBAttribute]
        public string CHIEF
        {
            get { return _chief; }
            set { _chief = value; }
        }

        private string _sale = "";
        /// <summary>
        /// 业务员
        /// </summary>
        [ModelDBAttribute]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        private string _op = "";
        /// <summary>
        /// 操作
        /// </summary>
        [ModelDBAttribute]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        private string _doc = "";
        /// <summary>
        /// 跟单
        /// </summary>
        [ModelDBAttribute]
        public string DOC
        {
            get { return _doc; }
            set { _doc = value; }
        }

        /// <summary>
        /// The flags from ISCARRIER to ISWAREHOUSE, along with ISWHARF through ISTRADINGAGENCY,
        /// ISOTHER and ISENTERP further down, are independent booleans that all start false. A unit
        /// may be both ISSHIPPER and ISCONSIGNEE, and nothing requires any flag to be set, so a new
        /// unit has no role until a caller sets one.
        /// </summary>
        private bool _iscarrier = false;
        /// <summary>
        /// 承运人
        /// </summary>
        [ModelDBAttribute]
        public bool ISCARRIER
        {
            get { return _iscarrier; }
            set { _iscarrier = value; }
        }

        private bool _isbooking = false;
        /// <summary>
        /// 船公司
        /// </summary>
        [ModelDBAttribute]
        public bool ISBOOKING
        {
            get { return _isbooking; }
            set { _isbooking = value; }
        }

        private bool _isyard = false;
        /// <summary>
        /// 堆场
        /// </summary>
        [ModelDBAttribute]
        public bool ISYARD
        {
            get { return _isyard; }
            set { _isyard = value; }
        }

        private bool _istruck = false;
        /// <summary>
        /// 拖车公司
        /// </summary>
        [ModelDBAttribute]
        public bool ISTRUCK
        {
            get { return _istruck; }
            set { _istruck = value; }
        }

        private bool _iscontroller = false;
        /// <summary>
        /// 预录入
        /// </summary>
        [ModelDBAttribute]
        public bool ISCONTROLLER
        {
            get { return _iscontroller; }
            set { _iscontroller = value; }
        }

        private bool _iscustom = false;
        /// <summary>
        /// 海关
        /// </summary>
        [ModelDBAttribute]
        public bool ISCUSTOM
        {
            get { return _iscustom; }
            set { _iscustom = value; }
        }

        private bool _isagent = false;
        /// <summary>
        /// 代理商(海外)
        /// </summary>
        [ModelDBAttribute]
        public bool ISAGENT
        {
            get { return _isagent; }
            set { _isagent = value; }
        }

        private bool _isagentcn = false;
        /// <summary>
        /// 代理商(中国)
        /// </summary>
        [ModelDBAttribute]
        public bool ISAGENTCN
        {
            get { return _isagentcn; }
            set { _isagentcn = value; }
        }

        private bool _isexpress = false;
        /// <summary>
        /// 快递公司
        /// </summary>
        [ModelDBAttribute]
        public bool ISEXPRESS
        {
            get { return _isexpress; }
            set { _isexpress = value; }
        }

        private bool _isairlines = false;
        /// <summary>
        /// 航空公司
        /// </summary>
        [ModelDBAttribute]
        public bool ISAIRLINES
        {
            get { return _isairlines; }
            set { _isairlines = value; }
        }

        private bool _isshipper = false;
        /// <summary>
        /// 发货人
        /// </summary>
        [ModelDBAttribute]
        public bool ISSHIPPER
        {
            get { return _isshipper; }
            set { _isshipper = value; }
        }

        private bool _isconsignee = false;
        /// <summary>
        /// 收货人
        /// </summary>
        [ModelDBAttribute]
        public bool ISCONSIGNEE
        {
            get { return _isconsignee; }
            set { _isconsignee = value; }
        }

        private bool _isnotifyparty = false;
        /// <summary>
        /// 通知人
        /// </summary>
        [ModelDBAttribute]
        public bool ISNOTIFYPARTY
        {
            get { return _isnotifyparty; }
            set { _isnotifyparty = value; }
        }

        private bool _iswarehouse = false;
        /// <summary>
        /// 仓库
        /// </summary>
        [ModelDBAttribute]
        public bool ISWAREHOUSE
        {
            get { return _iswarehouse; }
            set { _iswarehouse = value; }
        }

        /// <summary>
        /// COUNTRY, PROVINCE and CITY are free text with empty defaults. This class does not check
        /// that a city belongs to the province or country given.
        /// </summary>
        private string _country = "";
        /// <summary>
        /// 国家
        /// </summary>
        [ModelDBAttribute]
        public string COUNTRY
        {
            get { return _country; }
            set { _country = value; }
        }

        private string _province = "";
        /// <summary>
        /// 省份
        /// </summary>
        [ModelDBAttribute]
        public string PROVINCE
        {
            get { return _province; }
            set { _province = value; }
        }

        private string _city = "";
        /// <summary>
        /// 市
        /// </summary>
        [ModelDBAttribute]
        public string CITY
        {
            get { return _city; }
            set { _city = value; }
        }
        
        /// <summary>
        /// Marked ReadOnlyRetrieve, like OPNAME and OPTIME, unlike the plainly attributed fields
        /// around it.
        /// </summary>
        private string _corpid = "";
        /// <summary>
        /// 公司
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnlyRetrieve)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        
        /// <summary>
        /// Free text with an empty default and no length or format limit in this class.
        /// </summary>
        private string _blcontent = "";
        /// <summary>
        /// 提单签单格式
        /// </summary>
        [ModelDBAttribute]
        public string BLCONTENT
        {
            get { return _blcontent; }
            set { _blcontent = value; }
            }

        private bool _isstop = false;
        /// <summary>
        /// 是否终止
        /// </summary>
        [ModelDBAttribute]
        public bool ISSTOP
        {
            get { return _isstop; }
            set { _isstop = value; }
        }

        /// <summary>
        /// BillRises1, BillRises2, USDBillRises and RMBBillRises are four independent invoice
        /// titles. Nothing here chooses one by currency or copies one into another, so each must be
        /// filled on its own.
        /// </summary>
        private string _billrises1 = "";
        /// <summary>
        /// 发票抬头1
        /// </summary>
        [ModelDBAttribute]
        public string BillRises1
        {
            get { return _billrises1; }
            set { _billrises1 = value; }
        }

        private string _billrises2 = "";
        /// <summary>
        /// 发票抬头2
        /// </summary>
        [ModelDBAttribute]
        public string BillRises2
        {
            get { return _billrises2; }
            set { _billrises2 = value; }
        }

        private string _usdbillrises = "";
        /// <summary>
        /// 发票抬头(美金)
        /// </summary>
        [ModelDBAttribute]
        public string USDBillRises
        {
            get { return _usdbillrises; }
            set { _usdbillrises = value; }
        }

        private string _rmbbillrises = "";
        /// <summary>
        /// (人民币)发票抬头
        /// </summary>
        [ModelDBAttribute]
        public string RMBBillRises
        {
            get { return _rmbbillrises; }
            set { _rmbbillrises = value; }
        }

        /// <summary>
        /// RMBBank, RMBAccount, RMBOnlineNO and RMBBankAddress mirror the USD set below. Each is
        /// set on its own, so a partly filled set, such as an account with no bank, can be stored.
        /// </summary>
        private string _rmbbank = "";
        /// <summary>
        /// (人民币)开户银行
        /// </summary>
        [ModelDBAttribute]
        public string RMBBank
        {
            get { return _rmbbank; }
            set { _rmbbank = value; }
        }

        private string _rmbaccount = "";
        /// <summary>
        /// (人民币)开户账号
        /// </summary>
        [ModelDBAttribute]
        public string RMBAccount
        {
            get { return _rmbaccount; }
            set { _rmbaccount = value; }
        }

        private string _rmbonlineno = "";
        /// <summary>
        /// (人民币)联行行号
        /// </summary>
        [ModelDBAttribute]
        public string RMBOnlineNO
        {
            get { return _rmbonlineno; }
            set { _rmbonlineno = value; }
        }

        private string _usdbank = "";
        /// <summary>
        /// (美金)开户银行
        /// </summary>
        [ModelDBAttribute]
        public string USDBank
        {
            get { return _usdbank; }
            set { _usdbank = value; }
        }

        private string _usdaccount = "";
        /// <summary>
        /// (美金)开户账号
        /// </summary>
        [ModelDBAttribute]
        public string USDAccount
        {
            get { return _usdaccount; }
            set { _usdaccount = value; }
        }

        private string _usdonlineno = "";
        /// <summary>
        /// (美金)联行行号
        /// </summary>
        [ModelDBAttribute]
        public string USDOnlineNO
        {
            get { return _usdonlineno; }
            set { _usdonlineno = value; }
        }

        private string _customattributes1 = "";
        /// <summary>
        /// 自定义属性1
        /// </summary>
        [ModelDBAttribute]
        public string CustomAttributes1
        {
            get { return _customattributes1; }
            set { _customattributes1 = value; }
        }

        private string _customattributes2 = "";
        /// <summary>
        /// 自定义属性2
        /// </summary>
        [ModelDBAttribute]
        public string CustomAttributes2
        {
            get { return _customattributes2; }
            set { _customattributes2 = value; }
        }

        /// <summary>
        /// All three credit limits are decimals starting at 0. MaxAmountCredit is stored separately
        /// and not computed from the USD and RMB limits. No sign check rejects negative values, so
        /// -500 is kept as given.
        /// </summary>
        private decimal  _usdmaxamountcredit = 0;
        /// <summary>
        /// 最大欠款金额(USD)
        /// </summary>
        [ModelDBAttribute]
        public decimal USDMaxAmountCredit
        {
            get { return _usdmaxamountcredit; }
            set { _usdmaxamountcredit = value; }
        }

        private decimal _rmbmaxamountcredit = 0;
        /// <summary>
        /// 最大欠款金额(RMB)
        /// </summary>
        [ModelDBAttribute]
        public decimal RMBMaxAmountCredit
        {
            get { return _rmbmaxamountcredit; }
            set { _rmbmaxamountcredit = value; }
        }

        private decimal _maxamountcredit = 0;
        /// <summary>
        /// 最大欠款金额
        /// </summary>
        [ModelDBAttribute]
        public decimal MaxAmountCredit
        {
            get { return _maxamountcredit; }
            set { _maxamountcredit = value; }
        }

        /// <summary>
        /// Plain text naming the settlement unit. It is not checked against any unit's GID or NAME
        /// here.
        /// </summary>
        private string _stlname = "";
        /// <summary>
        /// 结算单位
        /// </summary>
        [ModelDBAttribute]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }

        private string _opname = "";
        /// <summary>
        /// 操作人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnlyRetrieve)]
        public string OPNAME
        {
            get { return _opname; }
            set { _opname = value; }
        }

        /// <summary>
        /// Like MODIFIEDTIME, defaults to the construction moment. The two are separate fields, so
        /// updating one leaves the other at its own value.
        /// </summary>
        private DateTime _optime = DateTime.Now;
        /// <summary>
        /// 操作时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnlyRetrieve)]
        public DateTime OPTIME
        {
            get { return _optime; }
            set { _optime = value; }
        }

        private string _remark = "";
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        
        /// <summary>
        /// Starts at 0.00M, a decimal carrying two fractional digits, so ToString gives "0.00"
        /// until it is reassigned. Multiplying by the default gives zero, so 100 × 0.00M = 0.00.
        /// </summary>
        private decimal _usdexchangerate = 0.00M;
        /// <summary>
        /// 美金汇率
        /// </summary>
        [ModelDBAttribute]
        public decimal USDExchangeRate
        {
            get { return _usdexchangerate; }
            set { _usdexchangerate = value; }
        }

        /// <summary>
        /// STLDATE, STLFIRSTHALFDATE, STLMIDDLEDATE and STLDATEPJ are strings, not dates or
        /// numbers. This class does not tie the three day fields to the type in STLDATE, so all
        /// three can be filled whatever the type says.
        /// </summary>
        private string _stldate = "";
        /// <summary>
        /// 结算日期类型
        /// </summary>
        [ModelDBAttribute]
        public string STLDATE
        {
            get { return _stldate; }
            set { _stldate = value; }
        }

        private string _stlfirsthalfdate = "";
        /// <summary>
        /// 上半月结算日
        /// </summary>
        [ModelDBAttribute]
        public string STLFIRSTHALFDATE
        {
            get { return _stlfirsthalfdate; }
            set { _stlfirsthalfdate = value; }
        }

        private string _stlmiddledate = "";
        /// <summary>
        /// 中间月结算日
        /// </summary>
        [ModelDBAttribute]
        public string STLMIDDLEDATE
        {
            get { return _stlmiddledate; }
            set { _stlmiddledate = value; }
        }

        private string _stldatepj = "";
        /// <summary>
        /// 下半月结算日
        /// </summary>
        [ModelDBAttribute]
        public string STLDATEPJ
        {
            get { return _stldatepj; }
            set { _stldatepj = value; }
        }
        
        private string _level = "";
        /// <summary>
        /// 级别
        /// </summary>
        [ModelDBAttribute]
        public string LEVEL
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// LOGINNAME and LOGINPASSWORD are plain strings that the setters store unchanged. As
        /// public properties, both are part of the Newtonsoft.Json output like every other
        /// property.
        /// </summary>
        private string _loginname = "";
        /// <summary>
        /// 指定操作账号
        /// </summary>
        [ModelDBAttribute]
        public string LOGINNAME
        {
            get { return _loginname; }
            set { _loginname = value; }
        }

        private string _loginpassword = "";
        /// <summary>
        /// 指定操作账号密码
        /// </summary>
        [ModelDBAttribute]
        public string LOGINPASSWORD
        {
            get { return _loginpassword; }
            set { _loginpassword = value; }
        }

        private string _qq = "";
        /// <summary>
        /// QQ
        /// </summary>
        [ModelDBAttribute]
        public string QQ
        {
            get { return _qq; }
            set { _qq = value; }
        }
        
        private string _msn = "";
        /// <summary>
        /// MSN
        /// </summary>
        [ModelDBAttribute]
        public string MSN
        {
            get { return _msn; }
            set { _msn = value; }
        }

        /// <summary>
        /// Has no ModelDBAttribute, so it is outside the marked column set, while still public and
        /// serialized.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";

        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }

        private string _modifieduser = "";
        /// <summary>
        /// 操作人
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// Initialized from DateTime.Now, so an object made at 09:30 shows 09:30 here until a
        /// stored value is assigned. The setter does not refresh it when other fields change.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 操作时间
        /// </summary>
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        private bool _iswharf = false;
        /// <summary>
        /// 码头/场站
        /// </summary>
        [ModelDBAttribute]
        public bool ISWHARF
        {
            get { return _iswharf; }
            set { _iswharf = value; }
        }
        
        private bool  _isshippingagent = false;
        /// <summary>
        /// Agent
        /// </summary>
        [ModelDBAttribute]
        public bool  ISSHIPPINGAGENT
        {
            get { return _isshippingagent; }
            set { _isshippingagent = value; }
        }

        
        /// <summary>
        /// FARCODE and FAPCODE are separate codes with empty defaults. Nothing here keeps them
        /// equal, distinct or tied to a flag.
        /// </summary>
        private string  _farcode = "";
        /// <summary>
        /// 订舱Code
        /// </summary>
        [ModelDBAttribute]
        public string  FARCODE
        {
            get { return _farcode; }
            set { _farcode = value; }
        }

        
        private string  _fapcode = "";
        /// <summary>
        /// 付款Code
        /// </summary>
        [ModelDBAttribute]
        public string  FAPCODE
        {
            get { return _fapcode; }
            set { _fapcode = value; }
        }

        
        private bool  _isinsure = false;
        /// <summary>
        /// 保险
        /// </summary>
        [ModelDBAttribute]
        public bool  ISINSURE
        {
            get { return _isinsure; }
            set { _isinsure = value; }
        }

        
        private bool  _isleasing = false;
        /// <summary>
        /// 租赁
        /// </summary>
        [ModelDBAttribute]
        public bool  ISLEASING
        {
            get { return _isleasing; }
            set { _isleasing = value; }
        }

        
        private bool  _istradingagency = false;
        /// <summary>
        /// 贸易代理
        /// </summary>
        [ModelDBAttribute]
        public bool  ISTRADINGAGENCY
        {
            get { return _istradingagency; }
            set { _istradingagency = value; }
        }
        
        private bool  _isother = false;
        /// <summary>
        /// 其他
        /// </summary>
        [ModelDBAttribute]
        public bool  ISOTHER
        {
            get { return _isother; }
            set { _isother = value; }
        }

        
        /// <summary>
        /// Separate from ISOTHER. Setting the flag does not require this text, and filling the text
        /// does not set the flag.
        /// </summary>
        private string  _others = "";
        /// <summary>
        /// 其他备注
        /// </summary>
        [ModelDBAttribute]
        public string  OTHERS
        {
            get { return _others; }
            set { _others = value; }
        }

        
        /// <summary>
        /// A price held as text with default "0", so any arithmetic needs parsing by the caller. A
        /// value such as "12.5" stays a string here, and no numeric format is enforced.
        /// </summary>
        private string  _unitprice = "0";
        /// <summary>
        /// 单价
        /// </summary>
        [ModelDBAttribute]
        public string  UNITPRICE
        {
            get { return _unitprice; }
            set { _unitprice = value; }
        }

        
        private string  _registrationno = "";
        /// <summary>
        /// 登记号
        /// </summary>
        [ModelDBAttribute]
        public string  REGISTRATIONNO
        {
            get { return _registrationno; }
            set { _registrationno = value; }
        }
        
        private string  _orderno = "";
        /// <summary>
        /// 订单
        /// </summary>
        [ModelDBAttribute]
        public string  ORDERNO
        {
            get { return _orderno; }
            set { _orderno = value; }
        }
        
        private bool _isenterp = false;
        /// <summary>
        /// 零担
        /// </summary>
        [ModelDBAttribute]
        public bool ISENTERP
        {
            get { return _isenterp; }
            set { _isenterp = value; }
        }
        
        private string  _taxno = "";
        /// <summary>
        /// 税务登记证
        /// </summary>
        [ModelDBAttribute]
        public string  TAXNO
        {
            get { return _taxno; }
            set { _taxno = value; }
        }
        
        /// <summary>
        /// EDICODE, EDICODE2, EDICODE3 and ORGANIZATIONCODE are separate free-text codes with empty
        /// defaults. None is format-checked or derived from TAXNO.
        /// </summary>
        private string  _edicode = "";
        /// <summary>
        /// 报关行代码
        /// </summary>
        [ModelDBAttribute]
        public string  EDICODE
        {
            get { return _edicode; }
            set { _edicode = value; }
        }
        
        private string  _edicode2 = "";
        /// <summary>
        /// 进出口企业代码
        /// </summary>
        [ModelDBAttribute]
        public string  EDICODE2
        {
            get { return _edicode2; }
            set { _edicode2 = value; }
        }
        
        private string  _edicode3 = "";
        /// <summary>
        /// 海关I代码
        /// </summary>
        [ModelDBAttribute]
        public string  EDICODE3
        {
            get { return _edicode3; }
            set { _edicode3 = value; }
        }
        
        private string  _ORGANIZATIONCODE = "";
        /// <summary>
        /// 组织机构码
        /// </summary>
        [ModelDBAttribute]
        public string  ORGANIZATIONCODE
        {
            get { return _ORGANIZATIONCODE; }
            set { _ORGANIZATIONCODE = value; }
        }
        
        private string  _RMBBankAddress = "";
        /// <summary>
        /// (人民币)开户银行地址
        /// </summary>
        [ModelDBAttribute]
        public string  RMBBankAddress
        {
            get { return _RMBBankAddress; }
            set { _RMBBankAddress = value; }
        }
        
        private string  _USDBankAddress = "";
        /// <summary>
        /// (美金)开户银行地址
        /// </summary>
        [ModelDBAttribute]
        public string  USDBankAddress
        {
            get { return _USDBankAddress; }
            set { _USDBankAddress = value; }
        }
        #endregion;

        /// <summary>
        /// Runs after all field initializers, so every default, including the DateTime.Now values,
        /// is set when the inherited TableName is assigned.
        /// </summary>
        public MsExchangesUnitEntity()
        {
            TableName = "info_client";
        }

        /// <summary>
        /// Returns the name of the key property, so GID also serves as the bill number for the base
        /// type.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
      
    }
}

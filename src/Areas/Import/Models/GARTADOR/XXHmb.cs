/*
 * Holds one import contract record as a flat set of string, decimal and flag values, each read and
 * written through a plain property with no validation, conversion or side effects. The constructor
 * sets the inherited table name to Import_main, and the bill-number override names ContractNo, so
 * base-class code that relies on those two values gets them here. ModelDB attributes tag only some
 * of the properties, and id alone is flagged IsPrimary with MDBType PrimaryKey. Because the class
 * opts into Newtonsoft serialization, every public property appears in its JSON form, whether it
 * is tagged or not.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// JsonObject with no arguments leaves Newtonsoft in its opt-out mode. Every public property
    /// below is therefore serialized, including the untagged ones and both Exporter and Exporter2.
    /// The protected field hz is not written under its own name, but its value appears as
    /// ContractNo.
    /// </summary>
    [JsonObject]
    public class XXHmb : ModelObjectBillHead
    {
        /// <summary>
        /// These backing fields start as empty strings rather than null. A freshly built object
        /// serializes them as empty strings, and string methods on them don't throw until a caller
        /// assigns null. cgid, name and country carry no ModelDB tag, so code that collects
        /// properties by that attribute passes over them.
        /// </summary>
        private string _cgid = string.Empty;
        private string _name = string.Empty;
        private string _country = string.Empty;
        /// <summary>
        /// ywtype reads a backing field declared further down. C# runs all field initializers
        /// before the constructor body, so on a new object the getter returns import_main whatever
        /// the declaration order.
        /// </summary>
        public string ywtype
        {
            get { return _ywtype; }
            set { _ywtype = value; }
        }
        /// <summary>
        /// country and countryid are separate fields, and setting one leaves the other unchanged.
        /// Only countryid, further down, carries ModelDB.
        /// </summary>
        public string country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
            }
        }
        public string cgid
        {
            get
            {
                return _cgid;
            }
            set
            {
                _cgid = value;
            }
        }
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// AppNo and ValidDate only hold text. ValidDate is not parsed, so any date format, or the
        /// empty default, is stored and returned exactly as given.
        /// </summary>
        private string _AppNo = string.Empty;
        public string AppNo
        {
            get
            {
                return _AppNo;
            }
            set
            {
                _AppNo = value;
            }
        }
        private string _ValidDate = string.Empty;
        public string ValidDate
        {
            get
            {
                return _ValidDate;
            }
            set
            {
                _ValidDate = value;
            }
        }

        /// <summary>
        /// Both weights are kept as strings, so callers that do arithmetic must parse them and
        /// handle the empty-string default. For example, decimal.Parse on an untouched weight
        /// throws a FormatException, while decimal.TryParse returns false and yields 0.
        /// </summary>
        private string _weight_t = string.Empty;

        public string weight_t {
            get
            {
                return _weight_t;
            }
            set
            {
                _weight_t = value;
            }
        }
        private string _weight = string.Empty;
        public string weight
        {
            get
            {
                return _weight;
            }
            set
            {
                _weight = value;
            }
        }

        // <自动审批>描述字段
        private string _AutoAPPRef = string.Empty;
        /// <summary>
        /// AutoAPPRef is a separate value from AutoAPP further down. Only AutoAPP carries ModelDB,
        /// and nothing in this class copies one into the other.
        /// </summary>
        public string AutoAPPRef
        {
            get
            {
                return _AutoAPPRef;
            }
            set
            {
                _AutoAPPRef = value;
            }
        }

        /// <summary>
        /// printedRef stands apart from Printed, which is the ModelDB-tagged property. Each is
        /// assigned on its own.
        /// </summary>
        private string _printedRef = string.Empty;
        public string printedRef
        {
            get
            {
                return _printedRef;
            }
            set
            {
                _printedRef = value;
            }
        }

        /// <summary>
        /// WriteoffsRef pairs with the tagged Writeoffs property in the same loose way. Setting
        /// either leaves the other as it was.
        /// </summary>
        private string _WriteoffsRef = string.Empty;
        public string WriteoffsRef
        {
            get
            {
                return _WriteoffsRef;
            }
            set
            {
                _WriteoffsRef = value;
            }
        }
        /// <summary>
        /// AppName and APPREMARK have no ModelDB tag and no tagged counterpart elsewhere in the
        /// class. They travel only through JSON and direct property access.
        /// </summary>
        private string _AppName = string.Empty;
        public string AppName
        {
            get { return _AppName; }
            set { _AppName = value; }
        }
        private string _APPREMARK = string.Empty;
        public string APPREMARK
        {
            get { return _APPREMARK; }
            set { _APPREMARK = value; }
        }
        /// <summary>
        /// This is the default returned by ywtype until a caller overwrites it. It is written in
        /// lower case, while the constructor sets TableName to Import_main, so comparisons between
        /// the two must account for case.
        /// </summary>
        private string _ywtype = "import_main";



        /// <summary>
        /// id is a decimal rather than an int and starts at 0. Nothing in this class assigns a key,
        /// so a new object reports 0 until a caller or the base class sets it.
        /// </summary>
        private decimal _id = 0;
        /// <summary>
        /// hz backs ContractNo and is protected rather than private. A subclass can therefore read
        /// or change the contract number directly, without going through the property setter, and
        /// both routes write the same storage.
        /// </summary>
        protected string hz = string.Empty;
        private string _HTH = string.Empty;
        private string _seller = string.Empty;
        private string _company = string.Empty;
        private string _companyname = string.Empty;
        private string _buyer = string.Empty;
        private string _STT = string.Empty;
        private string _countryid = string.Empty;
        private string _creator = string.Empty;
        private string _Auditor = string.Empty;
        private string _AuditorREF = string.Empty;
        private string _Mainstate = string.Empty;
        private string _MainstateRef = string.Empty;
        private string _Printed = string.Empty;
        private string _AutoAPP = string.Empty;
        private string _ShipCompany_id = string.Empty;
        private string _ShipCompanyRef = string.Empty;
        private string _BillNo = string.Empty;
        private string _BillType = string.Empty;
        private string _BilltypeREF = string.Empty;
        private string _BillTime = string.Empty;
        private string _Vessel = string.Empty;
        private string _Voyage = string.Empty;
        private string _Ex_sailingdate = string.Empty;
        private string _Sailingdate = string.Empty;
        /// <summary>
        /// ArrivalDate starts as null instead of empty, as do customs release, both sampling dates,
        /// inspection sign-up and inspection date. Callers must null-check these six before calling
        /// string methods on them. With Newtonsoft's default settings, a new object serializes them
        /// as JSON null rather than an empty string.
        /// </summary>
        private string _ArrivalDate = null;
        private string _ContainerNo = string.Empty;
        private string _SealNo = string.Empty;
        private string _TransactionMethod = string.Empty;
        private string _PaymentMethods = string.Empty;
        private string _TransactionMethodRef = string.Empty;
        private string _PaymentMethodsRef = string.Empty;
        private string _SecurityDeposit = string.Empty;
        private string _CustomsReleaseDate = null;
        private string _SamplingDate_Plan = null;
        private string _SamplingDate_Act = null;
        private string _inspection_Signup_date = null;
        private string _inspection_no = string.Empty;
        private string _inspection_date = null;
        /// <summary>
        /// TimeMark is a decimal starting at 0 and, unlike id, has no ModelDB tag. It is carried
        /// only through JSON and direct access.
        /// </summary>
        private decimal _TimeMark = 0;
        private string _cicode = string.Empty;
        private string _ciname = string.Empty;
        private string _creattime = string.Empty;
        private string _Audittime = string.Empty;
        private string _CIQ_licence = string.Empty;
        private string _CIQ_canbesearch = string.Empty;
        private string _CIQ_canbesearchRef = string.Empty;
        private string _tax_date = string.Empty;
        private string _tax_paydate = string.Empty;
        private string _port = string.Empty;
        private string _remark = string.Empty;
        private string _portRef = string.Empty;
        private string _Freetime = string.Empty;
        private string _Writeoffs = string.Empty;
        private string _Paydate = string.Empty;
        private string _Prepaydate = string.Empty;
        private string _E_Billtime = string.Empty;
        private string _HDtime = string.Empty;
        private string _FinanceStatus = string.Empty;
        private string _FinanceStatusREF = string.Empty;
        private string _remark_2 = string.Empty;
        private string _remark_3 = string.Empty;
        private string _remark_4 = string.Empty;
        private string _Sampling_need = string.Empty;
        private string _Sampling_needREF = string.Empty;
        private string _DeclareNumber = string.Empty;
        private string _Inspection_Storage = string.Empty;
        private string _Inspection_StorageREF = string.Empty;
        private string _DeliveryDate = string.Empty;
        private string _DeliveryAddress = string.Empty;
        private string _Contacter = string.Empty;
        private string _Tel = string.Empty;
        private string _Overfilled = string.Empty;
        private string _OwnApp = string.Empty;
        private string _ReceiptStatus = string.Empty;
        private string _ReceiptStatusRef = string.Empty;
        private string _Receiptremark = string.Empty;
        private string _TRADINGAGENCY = string.Empty;
        private string _FactoryNo = string.Empty;
        private string _ACCDATE = string.Empty;
        private string _ContractStatus = string.Empty;
        private string _KCClear = string.Empty;
        private string _ISVOU = string.Empty;
        private string _VOUCHERNO = string.Empty;
        private string _RCVMode = string.Empty;
        private string _RCVModeREF = string.Empty;
        private string _OP = string.Empty;
        private string _Maoli = string.Empty;
        private string _FHPROFIT = string.Empty;
        private string _LCPROFIT = string.Empty;
        private string _OTPROFIT = string.Empty;
        private string _ZMQ = string.Empty;
        private string _MZBZ = string.Empty;
        private string _MZBZREF = string.Empty;
        private string _RecDate = string.Empty;
        private string _PortDays = string.Empty;
        private string _BUZTYPE = string.Empty;
        private string _BUZTYPEREF = string.Empty;
        private string _APPWEIGHT = string.Empty;
        private string _SELLERFULLNAME = string.Empty;
        private string _Exporter = string.Empty;
        private string _Inspection_Buyer = string.Empty;
        private string _Inspection_BuyerRef = string.Empty;
        private string _Inspection_Contacter = string.Empty;
        private string _Inspection_Tel = string.Empty;
        private string _Inspection_Email = string.Empty;
        private string _Inspection_Code = string.Empty;
        private string _Inspection_DeliveryAddress = string.Empty;
        private string _HaveContract = string.Empty;
        private string _HaveCargoMark = string.Empty;
        private string _Productiondate = string.Empty;
        private string _BZTCHNO = string.Empty;
        private string _appusedweight = string.Empty;
        private string _HK_profit = string.Empty;
        private string _RZ_profit = string.Empty;
        private string _HAVESAMPLE = string.Empty;
        private string _CHECKSAMPLE = string.Empty;
        private string _price = string.Empty;
        private string _price_agio = string.Empty;
        private string _CTN = string.Empty;
        private string _BILLTRANCNO = string.Empty;
        private string _SBYS = string.Empty;
        private string _BILL_RECEIVE_DATE = string.Empty;
        private string _BILL_SEND_DATE = string.Empty;
        private string _LOCK_EXCHANGERATE = string.Empty;
        private string _EXCHANGERATE = string.Empty;
        private string _Unsealdate = string.Empty;
        // 合同修改表<是否已重新下发>
        private string _ISREFORM = string.Empty;
        private string _InspectionNo = string.Empty;
        private string _IsRongZi = string.Empty;
        private string _MBLNOREPEAT = string.Empty;
        /// <summary>
        /// Besides _ywtype, this is the only field that starts with a non-empty value. A new object
        /// reports LOADFINISH as 1 until a caller changes it.
        /// </summary>
        private string _LOADFINISH = "1";
        // 服务公司的冗余字段，用于打印付款通知使用
        private string _Agent = string.Empty;
        /// <summary>
        /// _Agent2 and _Agent3 are independent strings beside _Agent. None of the three carries
        /// ModelDB, and nothing here fills any of them from another field.
        /// </summary>
        private string _Agent2 = string.Empty;
        private string _Agent3 = string.Empty;

        /// <summary>
        /// _CreateTime_2 is a separate string from _creattime. Both properties carry ModelDB, and
        /// neither is derived from the other.
        /// </summary>
        private string _CreateTime_2 = string.Empty;

        // 冻结交单日期，免滞时间，装船口岸, 报关经纪人
        private string _ResendTime = string.Empty;
        private string _Dock = string.Empty;
        private string _Customs_broker = string.Empty;

        /// <summary>
        /// _inspection_broker sits beside _Customs_broker and is also tagged with ModelDB, but the
        /// two values are kept apart.
        /// </summary>
        private string _inspection_broker = string.Empty;

        /// <summary>
        /// id is the single property tagged IsPrimary with MDBType PrimaryKey. Every other tagged
        /// property uses the attribute with no arguments.
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.PrimaryKey)]
        public decimal id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// ContractNo reads and writes the protected hz field. GetBillNoFieldName returns this
        /// property's name as a literal, so renaming the property also means changing that string.
        /// </summary>
        [ModelDB()]
        public string ContractNo
        {
            get { return hz; }
            set { hz = value; }
        }
        /// <summary>
        /// HTH is stored separately from ContractNo, and nothing here links the two values.
        /// </summary>
        [ModelDB()]
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }
        [ModelDB()]
        public string company
        {
            get { return _company; }
            set { _company = value; }
        }
        /// <summary>
        /// companyname, unlike company, has no ModelDB tag. Assigning company does not change it.
        /// </summary>
        public string companyname
        {
            get { return _companyname; }
            set { _companyname = value; }
        }
        [ModelDB()]
        public string seller
        {
            get { return _seller; }
            set { _seller = value; }
        }
        [ModelDB()]
        public string buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }
        [ModelDB()]
        public string STT
        {
            get { return _STT; }
            set { _STT = value; }
        }
        [ModelDB()]
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        /// <summary>
        /// creator, Auditor and AuditorREF carry no ModelDB tag, while creattime and Audittime
        /// further down do.
        /// </summary>
        public string creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        public string Auditor
        {
            get { return _Auditor; }
            set { _Auditor = value; }
        }
        public string AuditorREF
        {
            get { return _AuditorREF; }
            set { _AuditorREF = value; }
        }
        [ModelDB()]
        public string Mainstate
        {
            get { return _Mainstate; }
            set { _Mainstate = value; }
        }
        /// <summary>
        /// Every property ending in Ref or REF in this class is untagged and kept apart from its
        /// tagged partner. For example, setting Mainstate leaves MainstateRef unchanged, so callers
        /// must assign both to keep them in step.
        /// </summary>
        public string MainstateRef
        {
            get { return _MainstateRef; }
            set { _MainstateRef = value; }
        }
        [ModelDB()]
        public string Printed
        {
            get { return _Printed; }
            set { _Printed = value; }
        }
        [ModelDB()]
        public string AutoAPP
        {
            get { return _AutoAPP; }
            set { _AutoAPP = value; }
        }
        [ModelDB()]
        public string ShipCompany_id
        {
            get { return _ShipCompany_id; }
            set { _ShipCompany_id = value; }
        }
        public string ShipCompanyRef
        {
            get { return _ShipCompanyRef; }
            set { _ShipCompanyRef = value; }
        }
        [ModelDB()]
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; }
        }
        [ModelDB()]
        public string BillType
        {
            get { return _BillType; }
            set { _BillType = value; }
        }
        /// <summary>
        /// BillTypeREF is backed by _BilltypeREF, whose name differs in case. JSON output uses the
        /// property name BillTypeREF, not the field name.
        /// </summary>
        public string BillTypeREF
        {
            get { return _BilltypeREF; }
            set { _BilltypeREF = value; }
        }
        /// <summary>
        /// BillTime, the sailing and arrival dates, and the other dates and times in this class are
        /// plain strings. Nothing here checks their format, their order, or whether a later date
        /// precedes an earlier one.
        /// </summary>
        [ModelDB()]
        public string BillTime
        {
            get { return _BillTime; }
            set { _BillTime = value; }
        }
        [ModelDB()]
        public string Vessel
        {
            get { return _Vessel; }
            set { _Vessel = value; }
        }
        [ModelDB()]
        public string Voyage
        {
            get { return _Voyage; }
            set { _Voyage = value; }
        }
        [ModelDB()]
        public string Ex_sailingdate
        {
            get { return _Ex_sailingdate; }
            set { _Ex_sailingdate = value; }
        }
        [ModelDB()]
        public string Sailingdate
        {
            get { return _Sailingdate; }
            set { _Sailingdate = value; }
        }
        /// <summary>
        /// The backing field starts as null, so ArrivalDate returns null on a new object until it
        /// is set, unlike Sailingdate just above, which returns an empty string.
        /// </summary>
        [ModelDB()]
        public string ArrivalDate
        {
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }
        [ModelDB()]
        public string ContainerNo
        {
            get { return _ContainerNo; }
            set { _ContainerNo = value; }
        }
        [ModelDB()]
        public string SealNo
        {
            get { return _SealNo; }
            set { _SealNo = value; }
        }
        [ModelDB()]
        public string TransactionMethod
        {
            get { return _TransactionMethod; }
            set { _TransactionMethod = value; }
        }
        [ModelDB()]
        public string PaymentMethods
        {
            get { return _PaymentMethods; }
            set { _PaymentMethods = value; }
        }
        public string TransactionMethodRef
        {
            get { return _TransactionMethodRef; }
            set { _TransactionMethodRef = value; }
        }
        public string PaymentMethodsRef
        {
            get { return _PaymentMethodsRef; }
            set { _PaymentMethodsRef = value; }
        }
        [ModelDB()]
        public string SecurityDeposit
        {
            get { return _SecurityDeposit; }
            set { _SecurityDeposit = value; }
        }
        /// <summary>
        /// CustomsReleaseDate, both sampling dates, inspection_Signup_date and inspection_date all
        /// share the null starting value. Code that copies them into other string fields may carry
        /// a null along.
        /// </summary>
        [ModelDB()]
        public string CustomsReleaseDate
        {
            get { return _CustomsReleaseDate; }
            set { _CustomsReleaseDate = value; }
        }
        [ModelDB()]
        public string SamplingDate_Plan
        {
            get { return _SamplingDate_Plan; }
            set { _SamplingDate_Plan = value; }
        }
        [ModelDB()]
        public string SamplingDate_Act
        {
            get { return _SamplingDate_Act; }
            set { _SamplingDate_Act = value; }
        }
        [ModelDB()]
        public string inspection_Signup_date
        {
            get { return _inspection_Signup_date; }
            set { _inspection_Signup_date = value; }
        }
        [ModelDB()]
        public string inspection_no
        {
            get { return _inspection_no; }
            set { _inspection_no = value; }
        }
        [ModelDB()]
        public string inspection_date
        {
            get { return _inspection_date; }
            set { _inspection_date = value; }
        }
        [ModelDB()]
        public string creattime
        {
            get { return _creattime; }
            set { _creattime = value; }
        }
        [ModelDB()]
        public string Audittime
        {
            get { return _Audittime; }
            set { _Audittime = value; }
        }
        [ModelDB()]
        public string Freetime
        {
            get { return _Freetime; }
            set { _Freetime = value; }
        }
        [ModelDB()]
        public string CIQ_licence
        {
            get { return _CIQ_licence; }
            set { _CIQ_licence = value; }
        }
        /// <summary>
        /// CIQ_canbesearch is tagged, but its CIQ_canbesearchRef partner further down is not. The
        /// flag is stored as a string, so its allowed values are set by callers, not by this class.
        /// </summary>
        [ModelDB()]
        public string CIQ_canbesearch
        {
            get { return _CIQ_canbesearch; }
            set { _CIQ_canbesearch = value; }
        }
        [ModelDB()]
        public string tax_date
        {
            get { return _tax_date; }
            set { _tax_date = value; }
        }
        [ModelDB()]
        public string tax_paydate
        {
            get { return _tax_paydate; }
            set { _tax_paydate = value; }
        }
        [ModelDB()]
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }
        [ModelDB()]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        [ModelDB()]
        public string Writeoffs
        {
            get { return _Writeoffs; }
            set { _Writeoffs = value; }
        }
        [ModelDB()]
        public string Paydate
        {
            get { return _Paydate; }
            set { _Paydate = value; }
        }
        [ModelDB()]
        public string Prepaydate
        {
            get { return _Prepaydate; }
            set { _Prepaydate = value; }
        }
        [ModelDB()]
        public string E_Billtime
        {
            get { return _E_Billtime; }
            set { _E_Billtime = value; }
        }
        [ModelDB()]
        public string HDtime
        {
            get { return _HDtime; }
            set { _HDtime = value; }
        }
        /// <summary>
        /// FinanceStatus is tagged, while FinanceStatusREF just below is not. Each holds its own
        /// value.
        /// </summary>
        [ModelDB()]
        public string FinanceStatus
        {
            get { return _FinanceStatus; }
            set { _FinanceStatus = value; }
        }
        public string FinanceStatusREF
        {
            get { return _FinanceStatusREF; }
            set { _FinanceStatusREF = value; }
        }
        [ModelDB()]
        public string remark_2
        {
            get { return _remark_2; }
            set { _remark_2 = value; }
        }
        [ModelDB()]
        public string remark_3
        {
            get { return _remark_3; }
            set { _remark_3 = value; }
        }
        [ModelDB()]
        public string remark_4
        {
            get { return _remark_4; }
            set { _remark_4 = value; }
        }
        [ModelDB()]
        public string Sampling_need
        {
            get { return _Sampling_need; }
            set { _Sampling_need = value; }
        }
        public string Sampling_needREF
        {
            get { return _Sampling_needREF; }
            set { _Sampling_needREF = value; }
        }
        [ModelDB()]
        public string DeclareNumber
        {
            get { return _DeclareNumber; }
            set { _DeclareNumber = value; }
        }
        [ModelDB()]
        public string Inspection_Storage
        {
            get { return _Inspection_Storage; }
            set { _Inspection_Storage = value; }
        }
        public string Inspection_StorageREF
        {
            get { return _Inspection_StorageREF; }
            set { _Inspection_StorageREF = value; }
        }
        [ModelDB()]
        public string DeliveryDate
        {
            get { return _DeliveryDate; }
            set { _DeliveryDate = value; }
        }
        [ModelDB()]
        public string DeliveryAddress
        {
            get { return _DeliveryAddress; }
            set { _DeliveryAddress = value; }
        }
        [ModelDB()]
        public string Contacter
        {
            get { return _Contacter; }
            set { _Contacter = value; }
        }
        [ModelDB()]
        public string Tel
        {
            get { return _Tel; }
            set { _Tel = value; }
        }
        [ModelDB()]
        public string Overfilled
        {
            get { return _Overfilled; }
            set { _Overfilled = value; }
        }
        /// <summary>
        /// ReceiptStatus is tagged, while ReceiptStatusRef is untagged and declared much further
        /// down. Receiptremark sits between them and carries the tag.
        /// </summary>
        [ModelDB()]
        public string ReceiptStatus
        {
            get { return _ReceiptStatus; }
            set { _ReceiptStatus = value; }
        }
        [ModelDB()]
        public string Receiptremark
        {
            get { return _Receiptremark; }
            set { _Receiptremark = value; }
        }
        [ModelDB()]
        public string TRADINGAGENCY
        {
            get { return _TRADINGAGENCY; }
            set { _TRADINGAGENCY = value; }
        }
        [ModelDB()]
        public string KCClear
        {
            get { return _KCClear; }
            set { _KCClear = value; }
        }
        [ModelDB()]
        public string RCVMode
        {
            get { return _RCVMode; }
            set { _RCVMode = value; }
        }
        public string RCVModeREF
        {
            get { return _RCVModeREF; }
            set { _RCVModeREF = value; }
        }
        /// <summary>
        /// Every property from ACCDATE through ZMQ lacks the ModelDB tag. Attribute-driven code
        /// skips the whole run, while JSON still carries it.
        /// </summary>
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        public string ContractStatus
        {
            get { return _ContractStatus; }
            set { _ContractStatus = value; }
        }
        public string ISVOU
        {
            get { return _ISVOU; }
            set { _ISVOU = value; }
        }
        public string VOUCHERNO
        {
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; }
        }
        public string OwnApp
        {
            get { return _OwnApp; }
            set { _OwnApp = value; }
        }
        public string portRef
        {
            get { return _portRef; }
            set { _portRef = value; }
        }
        public decimal TimeMark
        {
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }
        public string cicode
        {
            get { return _cicode; }
            set { _cicode = value; }
        }
        public string ciname
        {
            get { return _ciname; }
            set { _ciname = value; }
        }
        public string CIQ_canbesearchRef
        {
            get { return _CIQ_canbesearchRef; }
            set { _CIQ_canbesearchRef = value; }
        }
        public string ReceiptStatusRef
        {
            get { return _ReceiptStatusRef; }
            set { _ReceiptStatusRef = value; }
        }
        public string FactoryNo
        {
            get { return _FactoryNo; }
            set { _FactoryNo = value; }
        }
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        /// <summary>
        /// Maoli and the profit properties below are strings. Totals must be parsed by callers, and
        /// an unset value is the empty string rather than zero.
        /// </summary>
        public string Maoli
        {
            get { return _Maoli; }
            set { _Maoli = value; }
        }
        public string FHPROFIT
        {
            get { return _FHPROFIT; }
            set { _FHPROFIT = value; }
        }
        public string LCPROFIT
        {
            get { return _LCPROFIT; }
            set { _LCPROFIT = value; }
        }
        public string OTPROFIT
        {
            get { return _OTPROFIT; }
            set { _OTPROFIT = value; }
        }
        public string HK_profit
        {
            get { return _HK_profit; }
            set { _HK_profit = value; }
        }
        public string RZ_profit
        {
            get { return _RZ_profit; }
            set { _RZ_profit = value; }
        }
        public string ZMQ
        {
            get { return _ZMQ; }
            set { _ZMQ = value; }
        }
        /// <summary>
        /// MZBZ, RecDate, PortDays and BUZTYPE are tagged again after the untagged run. Their Ref
        /// partners stay untagged.
        /// </summary>
        [ModelDB()]
        public string MZBZ
        {
            get { return _MZBZ; }
            set { _MZBZ = value; }
        }
        public string MZBZREF
        {
            get { return _MZBZREF; }
            set { _MZBZREF = value; }
        }
        [ModelDB()]
        public string RecDate
        {
            get { return _RecDate; }
            set { _RecDate = value; }
        }
        [ModelDB()]
        public string PortDays
        {
            get { return _PortDays; }
            set { _PortDays = value; }
        }
        [ModelDB()]
        public string BUZTYPE
        {
            get { return _BUZTYPE; }
            set { _BUZTYPE = value; }
        }
        public string BUZTYPEREF
        {
            get { return _BUZTYPEREF; }
            set { _BUZTYPEREF = value; }
        }
        /// <summary>
        /// APPWEIGHT and appusedweight further down are separate strings. Nothing here derives one
        /// from the other or from weight.
        /// </summary>
        public string APPWEIGHT
        {
            get { return _APPWEIGHT; }
            set { _APPWEIGHT = value; }
        }
        public string SELLERFULLNAME
        {
            get { return _SELLERFULLNAME; }
            set { _SELLERFULLNAME = value; }
        }
        /// <summary>
        /// Exporter shares its backing field with Exporter2 below.
        /// </summary>
        public string Exporter
        {
            get { return _Exporter; }
            set { _Exporter = value; }
        }
        /// <summary>
        /// Exporter2 reads and writes _Exporter, the same field as Exporter, so assigning either
        /// changes both. When JSON input carries both names, Newtonsoft applies them in the order
        /// they appear and the later value wins. For example, {"Exporter":"A","Exporter2":"B"}
        /// leaves both properties returning B.
        /// </summary>
        public string Exporter2
        {
            get { return _Exporter; }
            set { _Exporter = value; }
        }
        /// <summary>
        /// Within the inspection contact group, only Inspection_Buyer is tagged. Its Ref, contact,
        /// phone, delivery address, email and code properties are not.
        /// </summary>
        [ModelDB()]
        public string Inspection_Buyer
        {
            get { return _Inspection_Buyer; }
            set { _Inspection_Buyer = value; }
        }
        public string Inspection_BuyerRef
        {
            get { return _Inspection_BuyerRef; }
            set { _Inspection_BuyerRef = value; }
        }
        public string Inspection_Contacter
        {
            get { return _Inspection_Contacter; }
            set { _Inspection_Contacter = value; }
        }
        public string Inspection_Tel
        {
            get { return _Inspection_Tel; }
            set { _Inspection_Tel = value; }
        }
        public string Inspection_DeliveryAddress
        {
            get { return _Inspection_DeliveryAddress; }
            set { _Inspection_DeliveryAddress = value; }
        }
        public string Inspection_Email
        {
            get { return _Inspection_Email; }
            set { _Inspection_Email = value; }
        }
        public string Inspection_Code
        {
            get { return _Inspection_Code; }
            set { _Inspection_Code = value; }
        }
        public string HaveContract
        {
            get { return _HaveContract; }
            set { _HaveContract = value; }
        }
        public string HaveCargoMark
        {
            get { return _HaveCargoMark; }
            set { _HaveCargoMark = value; }
        }
        public string Productiondate
        {
            get { return _Productiondate; }
            set { _Productiondate = value; }
        }
        public string BZTCHNO
        {
            get { return _BZTCHNO; }
            set { _BZTCHNO = value; }
        }
        public string appusedweight
        {
            get { return _appusedweight; }
            set { _appusedweight = value; }
        }
        public string HAVESAMPLE
        {
            get { return _HAVESAMPLE; }
            set { _HAVESAMPLE = value; }
        }
        public string CHECKSAMPLE
        {
            get { return _CHECKSAMPLE; }
            set { _CHECKSAMPLE = value; }
        }
        /// <summary>
        /// price and price_agio are untagged strings. A caller combining them must parse both and
        /// decide what an empty value means.
        /// </summary>
        public string price
        {
            get { return _price; }
            set { _price = value; }
        }
        public string price_agio
        {
            get { return _price_agio; }
            set { _price_agio = value; }
        }
        /// <summary>
        /// CTN and BILLTRANCNO are tagged, while SBYS and the two bill date properties after them
        /// are not.
        /// </summary>
        [ModelDB()]
        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }
        [ModelDB()]
        public string BILLTRANCNO
        {
            get { return _BILLTRANCNO; }
            set { _BILLTRANCNO = value; }
        }
        public string SBYS
        {
            get { return _SBYS; }
            set { _SBYS = value; }
        }
        public string BILL_RECEIVE_DATE
        {
            get { return _BILL_RECEIVE_DATE; }
            set { _BILL_RECEIVE_DATE = value; }
        }
        public string BILL_SEND_DATE
        {
            get { return _BILL_SEND_DATE; }
            set { _BILL_SEND_DATE = value; }
        }
        /// <summary>
        /// LOCK_EXCHANGERATE and EXCHANGERATE are both tagged and both held as text, so a rate is
        /// stored exactly as given, without rounding or range checks.
        /// </summary>
        [ModelDB()]
        public string LOCK_EXCHANGERATE
        {
            get { return _LOCK_EXCHANGERATE; }
            set { _LOCK_EXCHANGERATE = value; }
        }
        [ModelDB()]
        public string EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }
        [ModelDB()]
        public string Unsealdate
        {
            get { return _Unsealdate; }
            set { _Unsealdate = value; }
        }
        [ModelDB()]
        public string ISREFORM
        {
            get { return _ISREFORM; }
            set { _ISREFORM = value; }
        }
        /// <summary>
        /// InspectionNo is distinct from the tagged inspection_no above. The names differ by an
        /// underscore as well as case, so both C# and JSON treat them as separate values.
        /// </summary>
        public string InspectionNo
        {
            get { return _InspectionNo; }
            set { _InspectionNo = value; }
        }
        public string IsRongZi
        {
            get { return _IsRongZi; }
            set { _IsRongZi = value; }
        }
        public string MBLNOREPEAT
        {
            get { return _MBLNOREPEAT; }
            set { _MBLNOREPEAT = value; }
        }
        /// <summary>
        /// LOADFINISH returns 1 on a new object because of its initializer. Code that tests for an
        /// empty value will treat an untouched record as already set.
        /// </summary>
        public string LOADFINISH
        {
            get { return _LOADFINISH; }
            set { _LOADFINISH = value; }
        }
        /// <summary>
        /// Nothing in this class fills the three Agent properties; they hold whatever a caller
        /// assigns.
        /// </summary>
        public string Agent
        {
            get { return _Agent; }
            set { _Agent = value; }
        }
        public string Agent2
        {
            get { return _Agent2; }
            set { _Agent2 = value; }
        }
        public string Agent3
        {
            get { return _Agent3; }
            set { _Agent3 = value; }
        }
        [ModelDB()]
        public string CreateTime_2
        {
            get { return _CreateTime_2; }
            set { _CreateTime_2 = value; }
        }
        /// <summary>
        /// ResendTime, Dock, Customs_broker and inspection_broker are tagged string properties with
        /// empty defaults, each set independently.
        /// </summary>
        [ModelDB()]
        public string ResendTime
        {
            get { return _ResendTime; }
            set { _ResendTime = value; }
        }
        [ModelDB()]
        public string Dock
        {
            get { return _Dock; }
            set { _Dock = value; }
        }
        [ModelDB()]
        public string Customs_broker
        {
            get { return _Customs_broker; }
            set { _Customs_broker = value; }
        }
        [ModelDB()]
        public string inspection_broker
        {
            get { return _inspection_broker; }
            set { _inspection_broker = value; }
        }

        /// <summary>
        /// The constructor sets the inherited TableName to Import_main. It runs after the field
        /// initializers, so every other value is already at its default by then.
        /// </summary>
        public XXHmb()
        {
            this.TableName = "Import_main";
        }
        /// <summary>
        /// Returns ContractNo as a fixed string naming the property that holds the bill number. It
        /// must match that property name exactly, while the value itself lives in hz.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";
        }
    }
}

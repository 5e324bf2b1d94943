/*
 * Holds one import contract record for the Import_main table, derives from ModelObjectBillHead and
 * names ContractNo as its bill number field. Its properties fall into a ModelDB-marked set,
 * covering contract, shipping, billing, audit and sample details, and an unmarked set of display
 * and lookup values such as company, buyer, port and the Inspection_ fields. Nearly every string
 * starts as string.Empty, but ArrivalDate starts as null, and id and TimeMark start at zero.
 * JsonObject makes Newtonsoft.Json carry every public property, marked or not.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.audit
{
    [JsonObject]
    public class auditmb : ModelObjectBillHead
    {
    
        /// <summary>
        /// cgid, name, country, AppNo, ValidDate and weight are unmarked strings; weight is text,
        /// so no numeric check or arithmetic applies to it here.
        /// </summary>
        private string _cgid = string.Empty;
        public string cgid
        {
            get { return _cgid; }
            set { _cgid = value; }

        }

        private string _name = string.Empty;
        public string name
        {
            get { return _name; }
            set { _name = value; }

        }
        private string _country = string.Empty;
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        private string _AppNo = string.Empty;
        public string AppNo
        {
            get { return _AppNo; }
            set { _AppNo = value; }
        }
        private string _ValidDate = string.Empty;
        public string ValidDate
        {
            get { return _ValidDate; }
            set { _ValidDate = value; }

        }
        private string _weight = string.Empty;
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }

        }
        /// <summary>
        /// The six Inspection_ properties are unmarked free text, and the Tel, Email and Code
        /// values are stored exactly as given, with no format checks.
        /// </summary>
        private string _Inspection_Buyer = string.Empty;
        public string Inspection_Buyer
        {
            get { return _Inspection_Buyer; }
            set { _Inspection_Buyer = value; }
        }
        private string _Inspection_Contacter = string.Empty;
        public string Inspection_Contacter
        {
            get { return _Inspection_Contacter; }
            set { _Inspection_Contacter = value; }
        }
        private string _Inspection_Tel = string.Empty;
        public string Inspection_Tel
        {
            get { return _Inspection_Tel; }
            set { _Inspection_Tel = value; }
        }
        private string _Inspection_Email = string.Empty;
        public string Inspection_Email
        {
            get { return _Inspection_Email; }
            set { _Inspection_Email = value; }

        }
        private string _Inspection_Code = string.Empty;
        public string Inspection_Code
        {
            get { return _Inspection_Code; }
            set { _Inspection_Code = value; }
        }
        private string _Inspection_DeliveryAddress = string.Empty;
        public string Inspection_DeliveryAddress
        {
            get { return _Inspection_DeliveryAddress; }
            set { _Inspection_DeliveryAddress = value; }
        }
        private string _CTN = string.Empty;
        [ModelDB]
        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }
        private string _BILLTRANCNO = string.Empty;
        [ModelDB]
        public string BILLTRANCNO
        {
            get { return _BILLTRANCNO; }
            set { _BILLTRANCNO = value; }
        }

        /// <summary>
        /// ywtype starts as the literal import_main on each new instance, including instances
        /// Newtonsoft.Json builds from JSON that lacks this property, and it carries no ModelDB
        /// mark.
        /// </summary>
        private string _ywtype = "import_main";
        public string ywtype
        {
            get { return _ywtype; }
            set { _ywtype = value; }
        }
        /// <summary>
        /// Decimal primary key: Import_main's identity, as for the other contract screens; a new
        /// record starts at 0 until the database gives it.
        /// </summary>
        private decimal _id = 0;
        /// <summary>
        /// The attribute uses MDBType PrimaryKey, whereas AuditStatusmb tags its key Identity and
        /// approvalmb uses CurrentTime_Double; being decimal, id travels through JSON as a number
        /// rather than text.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public decimal id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _ContractNo = string.Empty;
        [ModelDB]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }
        private string _HTH = string.Empty;
        [ModelDB]
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }
        /// <summary>
        /// seller carries ModelDB, while buyer, company and companyname further down do not.
        /// </summary>
        private string _seller = string.Empty;
        [ModelDB]
        public string seller
        {
            get { return _seller; }
            set { _seller = value; }
        }
        private string _company = string.Empty;
        public string company
        {
            get { return _company; }
            set { _company = value; }
        }
        private string _companyname = string.Empty;
        public string companyname
        {
            get { return _companyname; }
            set { _companyname = value; }
        }
        private string _buyer = string.Empty;
        public string buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }
        private string _STT = string.Empty;
        [ModelDB]
        public string STT
        {
            get { return _STT; }
            set { _STT = value; }
        }
        private string _countryid = string.Empty;
        [ModelDB]
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        private string _creator = string.Empty;
        public string creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        private string _Auditor = string.Empty;
        [ModelDB]
        public string Auditor
        {
            get { return _Auditor; }
            set { _Auditor = value; }
        }
        /// <summary>
        /// Mainstate is marked and MainstateRef is not, and nothing here updates MainstateRef when
        /// Mainstate changes.
        /// </summary>
        private string _Mainstate = string.Empty;
        [ModelDB]
        public string Mainstate
        {
            get { return _Mainstate; }
            set { _Mainstate = value; }
        }
        private string _MainstateRef = string.Empty;
        public string MainstateRef
        {
            get { return _MainstateRef; }
            set { _MainstateRef = value; }
        }
        /// <summary>
        /// ShipCompany_id is plain text despite its _id suffix, and no lookup or check happens in
        /// this class.
        /// </summary>
        private string _ShipCompany_id = string.Empty;
        [ModelDB]
        public string ShipCompany_id
        {
            get { return _ShipCompany_id; }
            set { _ShipCompany_id = value; }
        }
        private string _BillNo = string.Empty;
        [ModelDB]
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; }
        }
        private string _BillType = string.Empty;
        [ModelDB]
        public string BillType
        {
            get { return _BillType; }
            set { _BillType = value; }
        }
        /// <summary>
        /// BillTime, Ex_sailingdate, Sailingdate and ArrivalDate are strings, so dates pass through
        /// in whatever text format the caller uses, and none is parsed or range-checked here.
        /// </summary>
        private string _BillTime = string.Empty;
        [ModelDB]
        public string BillTime
        {
            get { return _BillTime; }
            set { _BillTime = value; }
        }
        private string _Vessel = string.Empty;
        [ModelDB]
        public string Vessel
        {
            get { return _Vessel; }
            set { _Vessel = value; }
        }
        private string _Voyage = string.Empty;
        [ModelDB]
        public string Voyage
        {
            get { return _Voyage; }
            set { _Voyage = value; }
        }
        private string _Ex_sailingdate = string.Empty;
        [ModelDB]
        public string Ex_sailingdate
        {
            get { return _Ex_sailingdate; }
            set { _Ex_sailingdate = value; }
        }
        private string _Sailingdate = string.Empty;
        [ModelDB]
        public string Sailingdate
        {
            get { return _Sailingdate; }
            set { _Sailingdate = value; }
        }
        /// <summary>
        /// Unlike every other string in this class, ArrivalDate starts as null, so a fresh instance
        /// serializes it as JSON null while its siblings serialize as empty strings; code that
        /// reads it without a null check can fail where the others would not.
        /// </summary>
        private string _ArrivalDate = null;
        [ModelDB]
        public string ArrivalDate
        {
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }
        private string _ContainerNo = string.Empty;
        [ModelDB]
        public string ContainerNo
        {
            get { return _ContainerNo; }
            set { _ContainerNo = value; }
        }
        private string _SealNo = string.Empty;
        [ModelDB]
        public string SealNo
        {
            get { return _SealNo; }
            set { _SealNo = value; }
        }
        private string _TransactionMethod = string.Empty;
        [ModelDB]
        public string TransactionMethod
        {
            get { return _TransactionMethod; }
            set { _TransactionMethod = value; }
        }
        /// <summary>
        /// TransactionMethod, PaymentMethods and SecurityDeposit are marked strings;
        /// SecurityDeposit is not numeric here, so any amount it holds is compared only as text.
        /// </summary>
        private string _PaymentMethods = string.Empty;
        [ModelDB]
        public string PaymentMethods
        {
            get { return _PaymentMethods; }
            set { _PaymentMethods = value; }
        }
        private string _SecurityDeposit = string.Empty;
        [ModelDB]
        public string SecurityDeposit
        {
            get { return _SecurityDeposit; }
            set { _SecurityDeposit = value; }
        }
        /// <summary>
        /// TimeMark is an unmarked decimal that starts at 0, and JSON that omits it leaves 0, which
        /// cannot be told apart from an explicit zero.
        /// </summary>
        private decimal _TimeMark = 0;
        public decimal TimeMark
        {
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }
        /// <summary>
        /// cicode and ciname are an unmarked code-and-name pair, like code and name in the other
        /// models.
        /// </summary>
        private string _cicode = string.Empty;
        public string cicode
        {
            get { return _cicode; }
            set { _cicode = value; }
        }
        private string _ciname = string.Empty;
        public string ciname
        {
            get { return _ciname; }
            set { _ciname = value; }
        }

        /// <summary>
        /// creattime, Audittime and Freetime are marked strings, again with no date parsing here.
        /// </summary>
        private string _creattime = string.Empty;
        [ModelDB]
        public string creattime
        {
            get { return _creattime; }
            set { _creattime = value; }
        }
        private string _Audittime = string.Empty;
        [ModelDB]
        public string Audittime
        {
            get { return _Audittime; }
            set { _Audittime = value; }
        }
        private string _Freetime = string.Empty;
        [ModelDB]
        public string Freetime
        {
            get { return _Freetime; }
            set { _Freetime = value; }
        }
        /// <summary>
        /// port and portRef are both unmarked strings, and nothing here links them.
        /// </summary>
        private string _port = string.Empty;
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }
        private string _remark = string.Empty;
        [ModelDB]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        private string _portRef = string.Empty;
        public string portRef
        {
            get { return _portRef; }
            set { _portRef = value; }
        }
        /// <summary>
        /// CIQ_licence is marked while CIQ_canbesearch below it is not, so only the licence value
        /// belongs to the ModelDB set.
        /// </summary>
        private string _CIQ_licence = string.Empty;
        [ModelDB]
        public string CIQ_licence
        {
            get { return _CIQ_licence; }
            set { _CIQ_licence = value; }
        }
        private string _CIQ_canbesearch = string.Empty;
        public string CIQ_canbesearch
        {
            get { return _CIQ_canbesearch; }
            set { _CIQ_canbesearch = value; }
        }
        private string _TRADINGAGENCY = string.Empty;
        [ModelDB]
        public string TRADINGAGENCY
        {
            get { return _TRADINGAGENCY; }
            set { _TRADINGAGENCY = value; }
        }
        private string _MZBZ = string.Empty;
        [ModelDB]
        public string MZBZ
        {
            get { return _MZBZ; }
            set { _MZBZ = value; }
        }
        /// <summary>
        /// HaveContract and HaveCargoMark are unmarked, while HAVESAMPLE, CHECKSAMPLE and
        /// MBLNOREPEAT below are marked; all five are strings, so each yes/no value is whatever
        /// text the caller stores.
        /// </summary>
        private string _HaveContract = string.Empty;
        public string HaveContract
        {
            get { return _HaveContract; }
            set { _HaveContract = value; }
        }
        private string _HaveCargoMark = string.Empty;
        public string HaveCargoMark
        {
            get { return _HaveCargoMark; }
            set { _HaveCargoMark = value; }
        }
        private string _HAVESAMPLE = string.Empty;
        [ModelDB]
        public string HAVESAMPLE
        {
            get { return _HAVESAMPLE; }
            set { _HAVESAMPLE = value; }
        }
        private string _CHECKSAMPLE = string.Empty;
        [ModelDB]
        public string CHECKSAMPLE
        {
            get { return _CHECKSAMPLE; }
            set { _CHECKSAMPLE = value; }
        }
        private string _MBLNOREPEAT = string.Empty;
        [ModelDB]
        public string MBLNOREPEAT
        {
            get { return _MBLNOREPEAT; }
            set { _MBLNOREPEAT = value; }
        }
        /// <summary>
        /// MODIFIEDUSER and MODIFIEDTIME are marked strings that nothing here fills in; they keep
        /// whatever a caller last assigned, or empty strings.
        /// </summary>
        private string _MODIFIEDUSER = string.Empty;
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        private string _MODIFIEDTIME = string.Empty;
        [ModelDB]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        /// <summary>
        /// Because TableName is set in the constructor, every instance carries the Import_main name
        /// before any property is assigned, including instances Newtonsoft.Json creates.
        /// </summary>
        public auditmb()
        {
            TableName = "Import_main";
        }

        /// <summary>
        /// Returns the literal ContractNo, which must match the ContractNo property's exact name
        /// and case; renaming the property without changing this string breaks that match.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";
        }

    }
}

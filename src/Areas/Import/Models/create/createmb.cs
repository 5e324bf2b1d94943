/*
 * Holds the head record of an import entry together with a small country lookup model; both bind
 * to tables through the shared model base classes. createmb derives from ModelObjectBillHead,
 * binds to Import_main and names ContractNo as its bill-number field, the same name Create_Cargomb
 * returns. XXHcountryDAL derives from ModelObjectBase and binds to code_country. In createmb only
 * the properties tagged with ModelDBAttribute are marked as columns. The Ref-suffixed companions,
 * TimeMark, FactoryNo, cgid, CargoType and BILLTRANCNO carry no such marking.
 */
using System.Data.Common;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.create
{
    [JsonObject]
    public class createmb : ModelObjectBillHead
    {
        /// <summary>
        /// _id starts as the string "0", not empty like the other fields. A fresh head record
        /// therefore already has a non-empty primary-key value before any id is assigned.
        /// </summary>
        private string _id = "0";
        private string _ContractNo = string.Empty;
        private string _HTH =  string.Empty;
        private string _seller = string.Empty;
        private string _buyer = string.Empty;
        private string _STT = string.Empty;
        private string _countryid = string.Empty;
        private string _creator = string.Empty;
        private string _Mainstate = string.Empty;
        private string _MainstateRef = string.Empty;
        private string _Ex_sailingdate = string.Empty;
        /// <summary>
        /// _TimeMark is the only non-string field. It is a decimal starting at 0, and its property
        /// has no ModelDBAttribute.
        /// </summary>
        private decimal _TimeMark = 0;
        /// <summary>
        /// creattime, Ex_sailingdate and MODIFIEDTIME are plain strings, so no date parsing or
        /// format check happens here. Whatever text is set is what gets stored and serialized.
        /// </summary>
        private string _creattime = string.Empty;
        private string _port = string.Empty;
        private string _remark = string.Empty;
        private string _portRef = string.Empty;
        private string _TransactionMethod = string.Empty;
        private string _PaymentMethods = string.Empty;
        private string _FinanceStatus = string.Empty;
        private string _TRADINGAGENCY = string.Empty;
        private string _FactoryNo = string.Empty;
        private string _RCVMode = string.Empty;
        private string _RCVModeREF = string.Empty;
        private string _OP = string.Empty;
        private string _BUZTYPE = string.Empty;
        private string _BUZTYPEREF = string.Empty;
        private string _HaveContract = string.Empty;
        private string _HaveCargoMark = string.Empty;
        private string _cgid = string.Empty;
        private string _CargoType = string.Empty;
        private string _remark_2 = string.Empty;
        private string _CTN = string.Empty;
        private string _BILLTRANCNO = string.Empty;
        private string _MODIFIEDUSER = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        private string _Agent = string.Empty;
        private string _Agent2 = string.Empty;
        private string _Agent3 = string.Empty;

        /// <summary>
        /// Tagged as the primary key. Combined with the "0" default, this is the value a brand-new
        /// record presents until a real id is assigned.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.DB_PrimaryKey, IsPrimary = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        [ModelDBAttribute()]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }
        [ModelDBAttribute()]
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }
        [ModelDBAttribute()]
        public string seller
        {
            get { return _seller; }
            set { _seller = value; }
        }
        [ModelDBAttribute()]
        public string buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }
        [ModelDBAttribute()]
        public string STT
        {
            get { return _STT; }
            set { _STT = value; }
        }
        [ModelDBAttribute()]
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        [ModelDBAttribute()]
        public string creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        [ModelDBAttribute()]
        public string creattime
        {
            get { return _creattime; }
            set { _creattime = value; }
        }
        [ModelDBAttribute()]
        public string Mainstate
        {
            get { return _Mainstate; }
            set { _Mainstate = value; }
        }
        /// <summary>
        /// MainstateRef sits beside the tagged Mainstate but has no tag of its own. The same
        /// tagged/untagged pairing repeats for port/portRef, RCVMode/RCVModeREF and
        /// BUZTYPE/BUZTYPEREF, and nothing in this class keeps either half of a pair in step with
        /// the other.
        /// </summary>
        public string MainstateRef
        {
            get { return _MainstateRef; }
            set { _MainstateRef = value; }
        }
        [ModelDBAttribute()]
        public string Ex_sailingdate
        {
            get { return _Ex_sailingdate; }
            set { _Ex_sailingdate = value; }
        }

        [ModelDBAttribute()]
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }
        [ModelDBAttribute()]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        [ModelDBAttribute()]
        public string remark_2
        {
            get { return _remark_2; }
            set { _remark_2 = value; }
        }
        [ModelDBAttribute()]
        public string TransactionMethod
        {
            get { return _TransactionMethod; }
            set { _TransactionMethod = value; }
        }
        [ModelDBAttribute()]
        public string PaymentMethods
        {
            get { return _PaymentMethods; }
            set { _PaymentMethods = value; }
        }
        [ModelDBAttribute()]
        public string FinanceStatus
        {
            get { return _FinanceStatus; }
            set { _FinanceStatus = value; }
        }
        [ModelDBAttribute()]
        public string TRADINGAGENCY
        {
            get { return _TRADINGAGENCY; }
            set { _TRADINGAGENCY = value; }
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
        public string FactoryNo
        {
            get { return _FactoryNo; }
            set { _FactoryNo = value; }
        }
       
        [ModelDBAttribute()]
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
        [ModelDBAttribute()]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        [ModelDBAttribute()]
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
        [ModelDBAttribute()]
        public string HaveContract
        {
            get { return _HaveContract; }
            set { _HaveContract = value; }
        }
        [ModelDBAttribute()]
        public string HaveCargoMark
        {
            get { return _HaveCargoMark; }
            set { _HaveCargoMark = value; }
        }
        /// <summary>
        /// cgid also appears in Create_Cargomb, and in both classes it has no ModelDBAttribute.
        /// </summary>
        public string cgid
        {
            get { return _cgid; }
            set { _cgid = value; }
        }
        public string CargoType
        {
            get { return _CargoType; }
            set { _CargoType = value; }
        }
        [ModelDBAttribute()]
        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }
        public string BILLTRANCNO
        {
            get { return _BILLTRANCNO; }
            set { _BILLTRANCNO = value; }
        }
        [ModelDBAttribute()]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        [ModelDBAttribute()]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        [ModelDBAttribute()]
        public string Agent
        {
            get { return _Agent; }
            set { _Agent = value; }
        }
        [ModelDBAttribute()]
        public string Agent2
        {
            get { return _Agent2; }
            set { _Agent2 = value; }
        }
        [ModelDBAttribute()]
        public string Agent3
        {
            get { return _Agent3; }
            set { _Agent3 = value; }
        }

        public createmb()
        {
            // The table name is fixed in the constructor, so every instance points at Import_main
            // from the moment it is created.
            this.TableName = "Import_main";
        }
        /// <summary>
        /// Returns the property name ContractNo, not its value.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";

        }
    }
    /// <summary>
    /// Despite the DAL suffix, this is a plain model like the others: two tagged string properties
    /// and a table name, with no query code of its own.
    /// </summary>
    [JsonObject]
    public class XXHcountryDAL : ModelObjectBase
    {
        private string _countryid = string.Empty;
        private string _country = string.Empty;
        [ModelDBAttribute()]
        public string countryid { get { return this._countryid; } set { this._countryid = value; } }//国家id
        [ModelDBAttribute()]
        public string country { get { return this._country; } set { this._country = value; } }//国家
        public XXHcountryDAL()
        {
            // base.TableName here and this.TableName in the other constructors reach the same
            // inherited member, because this class does not hide it.
            base.TableName = "code_country";
        }
    }
}

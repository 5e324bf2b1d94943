/*
 * Describes one fee line as a ModelObjectBillBody stored in the table "ch_fee", linked by BsNo,
 * which GetBillNoFieldName also reports as the bill-number field. Properties are plain get/set
 * wrappers over backing fields declared in the Model region at the bottom. Only the properties
 * carrying [ModelDBAttribute] are tagged for the table; the *_Ref texts, submit and audit dates,
 * debit, invoice and cheque numbers and several others carry no attribute and stay plain in-memory
 * values. Defaults give a new fee RMB currency, an exchange rate of 1 and "0" in the string flags.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Comm
{
    /// <summary>
    /// 实体
    /// </summary>
    [JsonObject]
    public class MsChFee : ModelObjectBillBody
    {
        /// <summary>
        /// 表名
        /// </summary>
        public MsChFee()
        {
            // TableName is assigned in the constructor, so every instance carries the table name
            // before any base-class operation reads it.
            this.TableName = "ch_fee";
        }

        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GId
        {
            // GId and BsNo both use ModelDBOprationType.Primary, but only GId also sets IsPrimary
            // = true. GId stays an empty string until a caller assigns an identifier.
            set { _gId = value; }
            get { return _gId; }
        }
        /// <summary>
        /// BsNo
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary)]
        public string BsNo
        {
            // The string "BsNo" returned by GetBillNoFieldName points at this property, so the two
            // names must keep matching.
            set { _bsNo = value; }
            get { return _bsNo; }
        }
        /// <summary>
        /// FeeStatus
        /// </summary>
        [ModelDBAttribute]
        public decimal FeeStatus
        {
            // FeeStatus is a decimal code, and its readable text lives separately in
            // FeeStatus_Ref; setting one does not change the other.
            set { _feeStatus = value; }
            get { return _feeStatus; }
        }
        /// <summary>
        /// FeeStatus_Ref
        /// </summary>
        public string FeeStatus_Ref
        {
            // FeeStatus_Ref has no ModelDBAttribute, so unlike FeeStatus it is not tagged as a
            // column. The same split applies to FeeType_Ref, FeeName_Ref, CustomerName_Ref and
            // IsOpen_Ref.
            set { _feeStatus_Ref = value; }
            get { return _feeStatus_Ref; }
        }
        /// <summary>
        /// FeeType
        /// </summary>
        [ModelDBAttribute]
        public decimal FeeType
        {
            set { _feeType = value; }
            get { return _feeType; }
        }
        /// <summary>
        /// FeeType_Ref
        /// </summary>
        public string FeeType_Ref
        {
            set { _feeType_Ref = value; }
            get { return _feeType_Ref; }
        }
        /// <summary>
        /// FeeName
        /// </summary>
        [ModelDBAttribute]
        public string FeeName
        {
            // FeeName is a string, while FeeStatus and FeeType are decimals; each has its own
            // untagged _Ref companion.
            set { _feeName = value; }
            get { return _feeName; }
        }
        /// <summary>
        /// FeeName_Ref
        /// </summary>
        public string FeeName_Ref
        {
            set { _feeName_Ref = value; }
            get { return _feeName_Ref; }
        }
        /// <summary>
        /// FeeDescription
        /// </summary>
        [ModelDBAttribute]
        public string FeeDescription
        {
            set { _feeDescription = value; }
            get { return _feeDescription; }
        }
        /// <summary>
        /// CustomerType
        /// </summary>
        public string CustomerType
        {
            // CustomerType carries no attribute, while CustomerName beside it does.
            set { _customerType = value; }
            get { return _customerType; }
        }
        /// <summary>
        /// CustomerName
        /// </summary>
        [ModelDBAttribute]
        public string CustomerName
        {
            set { _customerName = value; }
            get { return _customerName; }
        }
        /// <summary>
        /// CustomerName_Ref
        /// </summary>
        public string CustomerName_Ref
        {
            set { _customerName_Ref = value; }
            get { return _customerName_Ref; }
        }
        /// <summary>
        /// Unit
        /// </summary>
        [ModelDBAttribute]
        public string Unit
        {
            set { _unit = value; }
            get { return _unit; }
        }
        /// <summary>
        /// UnitPrice
        /// </summary>
        [ModelDBAttribute]
        public decimal UnitPrice
        {
            // UnitPrice, Quantity and Amount are stored independently. Nothing here multiplies
            // UnitPrice by Quantity: with 2.5 and 4, Amount reads 10 only if a caller assigns 10,
            // and it stays 0 otherwise.
            set { _unitPrice = value; }
            get { return _unitPrice; }
        }
        /// <summary>
        /// Quantity
        /// </summary>
        [ModelDBAttribute]
        public decimal Quantity
        {
            set { _quantity = value; }
            get { return _quantity; }
        }
        /// <summary>
        /// Amount
        /// </summary>
        [ModelDBAttribute]
        public decimal Amount
        {
            set { _amount = value; }
            get { return _amount; }
        }
        /// <summary>
        /// Currency
        /// </summary>
        [ModelDBAttribute]
        public string Currency
        {
            // Defaults to "RMB" rather than empty, so a fee built without a currency still has
            // one.
            set { _currency = value; }
            get { return _currency; }
        }
        /// <summary>
        /// ExChangerate
        /// </summary>
        [ModelDBAttribute]
        public decimal ExChangerate
        {
            // Defaults to 1, so an RMB fee converts one-to-one until a caller sets another rate.
            set { _exChangerate = value; }
            get { return _exChangerate; }
        }
        /// <summary>
        /// Reason
        /// </summary>
        public string Reason
        {
            // Reason has no attribute, unlike Remark just below it.
            set { _reason = value; }
            get { return _reason; }
        }
        /// <summary>
        /// Remark
        /// </summary>
        [ModelDBAttribute]
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// Commissionrate
        /// </summary>
        [ModelDBAttribute]
        public decimal Commissionrate
        {
            // Commissionrate, Settlement, Invoice, OrderAmount and OrderInvoice are separate
            // tagged decimals, each starting at 0 and set only by callers.
            set { _commissionrate = value; }
            get { return _commissionrate; }
        }
        /// <summary>
        /// Settlement
        /// </summary>
        [ModelDBAttribute]
        public decimal Settlement
        {
            set { _settlement = value; }
            get { return _settlement; }
        }
        /// <summary>
        /// Invoice
        /// </summary>
        [ModelDBAttribute]
        public decimal Invoice
        {
            set { _invoice = value; }
            get { return _invoice; }
        }
        /// <summary>
        /// OrderAmount
        /// </summary>
        [ModelDBAttribute]
        public decimal OrderAmount
        {
            set { _orderAmount = value; }
            get { return _orderAmount; }
        }
        /// <summary>
        /// OrderInvoice
        /// </summary>
        [ModelDBAttribute]
        public decimal OrderInvoice
        {
            set { _orderInvoice = value; }
            get { return _orderInvoice; }
        }
        /// <summary>
        /// SubmitDate
        /// </summary>
        public DateTime? SubmitDate
        {
            // SubmitDate, AuditDate and EnterDate are nullable and start as null, not as
            // DateTime.MinValue. Of the three, only EnterDate is tagged.
            set { _submitDate = value; }
            get { return _submitDate; }
        }
        /// <summary>
        /// Auditoperator
        /// </summary>
        public string Auditoperator
        {
            set { _auditoperator = value; }
            get { return _auditoperator; }
        }
        /// <summary>
        /// AuditDate
        /// </summary>
        public DateTime? AuditDate
        {
            set { _auditDate = value; }
            get { return _auditDate; }
        }
        /// <summary>
        /// EnteroPerator
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AddOnly)]
        public string EnteroPerator
        {
            // EnteroPerator is the only property in this class tagged ModelDBOprationType.AddOnly.
            set { _enteroPerator = value; }
            get { return _enteroPerator; }
        }
        /// <summary>
        /// EnterDate
        /// </summary>
        [ModelDBAttribute]
        public DateTime? EnterDate
        {
            set { _enterDate = value; }
            get { return _enterDate; }
        }
        /// <summary>
        /// DebitNo
        /// </summary>
        public string DebitNo
        {
            set { _debitNo = value; }
            get { return _debitNo; }
        }
        /// <summary>
        /// IsDebit
        /// </summary>
        public string IsDebit
        {
            // IsDebit, IsAdvancedpay, IsInvoice and IsCrmOrderFee are untagged flags held as
            // strings defaulting to "0", not as booleans.
            set { _isDebit = value; }
            get { return _isDebit; }
        }
        /// <summary>
        /// IsOpen
        /// </summary>
        [ModelDBAttribute]
        public string IsOpen
        {
            // IsOpen is tagged and starts at "0". Its untagged IsOpen_Ref starts with a matching
            // display text, and the two are not kept in step automatically.
            set { _isOpen = value; }
            get { return _isOpen; }
        }
        /// <summary>
        /// IsOpen_Ref
        /// </summary>
        public string IsOpen_Ref
        {
            set { _isOpen_Ref = value; }
            get { return _isOpen_Ref; }
        }
        /// <summary>
        /// IsAdvancedpay
        /// </summary>
        public string IsAdvancedpay
        {
            set { _isAdvancedpay = value; }
            get { return _isAdvancedpay; }
        }
        /// <summary>
        /// Sort
        /// </summary>
        [ModelDBAttribute]
        public string Sort
        {
            // Sort is a tagged string defaulting to "0", so any ordering done on it is textual,
            // not numeric.
            set { _sort = value; }
            get { return _sort; }
        }
        /// <summary>
        /// IsInvoice
        /// </summary>
        public string IsInvoice
        {
            set { _isInvoice = value; }
            get { return _isInvoice; }
        }
        /// <summary>
        /// FeeFrt
        /// </summary>
        [ModelDBAttribute]
        public string FeeFrt
        {
            set { _feeFrt = value; }
            get { return _feeFrt; }
        }
        /// <summary>
        /// IsCrmOrderFee
        /// </summary>
        public string IsCrmOrderFee
        {
            set { _isCrmOrderFee = value; }
            get { return _isCrmOrderFee; }
        }
        /// <summary>
        /// AuditStatus
        /// </summary>
        [ModelDBAttribute]
        public decimal AuditStatus
        {
            // AuditStatus is tagged, while Auditoperator and AuditDate above it are not.
            set { _auditStatus = value; }
            get { return _auditStatus; }
        }
        /// <summary>
        /// InvoiceNum
        /// </summary>
        public string InvoiceNum
        {
            set { _invoiceNum = value; }
            get { return _invoiceNum; }
        }
        /// <summary>
        /// ChequeNum
        /// </summary>
        public string ChequeNum
        {
            set { _chequeNum = value; }
            get { return _chequeNum; }
        }
        /// <summary>
        /// WmsOutBsNo
        /// </summary>
        public string WmsOutBsNo
        {
            set { _wmsOutBsNo = value; }
            get { return _wmsOutBsNo; }
        }
        /// <summary>
        /// ACCDATE
        /// </summary>
        public string ACCDATE
        {
            // ACCDATE holds a date as a string, not as a DateTime, and defaults to an empty
            // string.
            set { _ACCDATE = value; }
            get { return _ACCDATE; }
        }
        /// <summary>
        /// VOUCHERNO, OpName and SettlementDate have no attribute and no doc comment, and default
        /// to empty strings.
        /// </summary>
        public string VOUCHERNO
        {
            set { _VOUCHERNO = value; }
            get { return _VOUCHERNO; }
        }

        public string OpName
        {
            set { _OpName = value; }
            get { return _OpName; }
        }

        /// <summary>
        /// SettlementDate is a string, unlike SubmitDate, AuditDate and EnterDate, which are
        /// nullable DateTime.
        /// </summary>
        public string SettlementDate
        {
            set { _SettlementDate = value; }
            get { return _SettlementDate; }
        }
    
         /// <summary>
         /// MODIFIEDTIME is a tagged string, not a DateTime, so whatever text a caller assigns is
         /// stored as given.
         /// </summary>
         [ModelDBAttribute]
         public string MODIFIEDTIME
        {
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }

         /// <summary>
         /// MODIFIEDUSER is tagged and defaults to an empty string.
         /// </summary>
         [ModelDBAttribute]
         public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }

         /// <summary>
         /// CARGO_GID is tagged, while CARGO_NAME below it is not.
         /// </summary>
         [ModelDBAttribute]
         public string CARGO_GID
        {
            set { _CARGO_GID = value; }
            get { return _CARGO_GID; }
        }

         /// <summary>
         /// CARGO_NAME has no attribute and sits beside the tagged CARGO_GID.
         /// </summary>
         public string CARGO_NAME
        {
            set { _CARGO_NAME = value; }
            get { return _CARGO_NAME; }
        }
        #region Model
        /// <summary>
        /// These backing fields are declared after the properties that use them, which C# allows.
        /// Their initialisers set the defaults every new instance starts with.
        /// </summary>
        private string _gId = string.Empty;
        private string _bsNo = string.Empty;
        private decimal _feeStatus = 0;
        private string _feeStatus_Ref = string.Empty;
        private decimal _feeType = 0;
        private string _feeType_Ref = string.Empty;
        private string _feeName = string.Empty;
        private string _feeName_Ref = string.Empty;
        private string _feeDescription = string.Empty;
        private string _customerType = string.Empty;
        private string _customerName = string.Empty;
        private string _customerName_Ref = string.Empty;
        private string _unit = string.Empty;
        private decimal _unitPrice = 0;
        private decimal _quantity = 0;
        private decimal _amount = 0;
        /// <summary>
        /// This default is what gives each new fee its RMB currency.
        /// </summary>
        private string _currency = "RMB";
        /// <summary>
        /// Starts at 1, not 0, so an unset rate does not zero out a conversion.
        /// </summary>
        private decimal _exChangerate = 1;
        private string _reason = string.Empty;
        private string _remark = string.Empty;
        private decimal _commissionrate = 0;
        private decimal _settlement = 0;
        private decimal _invoice = 0;
        private decimal _orderAmount = 0;
        private decimal _orderInvoice = 0;
        /// <summary>
        /// Nullable dates start as null, so callers can tell an unset date from a real one.
        /// </summary>
        private DateTime? _submitDate = null;
        private string _auditoperator = string.Empty;
        private DateTime? _auditDate = null;
        private string _enteroPerator = string.Empty;
        private DateTime? _enterDate = null;
        private string _debitNo = string.Empty;
        /// <summary>
        /// String flags start at "0" instead of empty.
        /// </summary>
        private string _isDebit = "0";
        private string _isOpen = "0";
        /// <summary>
        /// This default display text pairs with the "0" default of _isOpen.
        /// </summary>
        private string _isOpen_Ref = "否";
        private string _isAdvancedpay = "0";
        private string _sort = "0";
        private string _isInvoice = "0";
        private string _feeFrt = string.Empty;
        private string _isCrmOrderFee = "0";
        private decimal _auditStatus = 0;
        private string _invoiceNum = string.Empty;
        private string _chequeNum = string.Empty;
        private string _wmsOutBsNo = string.Empty;
        private string _BXGID = string.Empty;

        private string _ACCDATE = string.Empty;
        private string _VOUCHERNO = string.Empty;
        private string _OpName = string.Empty;
        private string _SettlementDate = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        private string _MODIFIEDUSER = string.Empty;
        private string _CARGO_GID = string.Empty;
        private string _CARGO_NAME = string.Empty;
        #endregion

        ///<sumary>
        ///单据流水号字段名
        ///</sumary>
        ///<return>单据流水号字段名</return>
        public override string GetBillNoFieldName()
        {
            // Returns the name of the BsNo property, so the base class treats BsNo, not GId, as
            // the bill-number field.
            return "BsNo";
        }



    }
}

/*
 * Holds one receivable or payable fee line that belongs to a bill and maps to the ch_fee table.
 * The constructor sets the inherited TableName, and the GetBillNoFieldName override names BsNo as
 * the link to the parent bill's number. Every property is a plain getter and setter over a private
 * field, with no validation and no derived values. Amount, NoTaxAmount, TaxUnitPrice and UNINVOICE
 * are never calculated from price, quantity or rate here; whatever assigns them decides their
 * values. The field initialisers give every new instance non-null strings, "0" flags, a default
 * currency and a rate of 1.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// 应收应付费用明细
    /// </summary>
    [JsonObject]
    public class MsChFee : ModelObjectBillBody
    {
        /// <summary>
        ///唯一标识  
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.InsertAndUpdate, IsPrimary = true)]
        public string GId
        {
            // Row identity, tagged IsPrimary with InsertAndUpdate. It starts as an empty string,
            // and nothing in this class generates a key, so an unassigned instance carries an
            // empty GId.
            get { return _gId; }
            set { _gId = value; }
        }

        /// <summary>
        ///应收应付单号   
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.InsertAndUpdate)]
        public string BsNo
        {
            // Its name is returned as text by GetBillNoFieldName, so renaming this property
            // without changing that string breaks the link to the bill.
            get { return _bsNo; }
            set { _bsNo = value; }
        }

        /// <summary>
        ///费用状态   
        /// </summary>
        [ModelDB]
        public int FeeStatus
        {
            // Integer status with a bare ModelDB attribute, unlike the InsertAndUpdate arguments
            // on GId and BsNo; it defaults to 0.
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }

        /// <summary>
        ///费用状态   
        /// </summary>
        public string FeeStatus_Ref
        {
            // Has no ModelDB attribute. It is a separate string from the integer FeeStatus, and no
            // code here keeps the two in step.
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }

        /// <summary>
        ///费用类别   
        /// </summary>
        [ModelDB]
        public decimal FeeType
        {
            // A category held as a decimal rather than an integer or string. It defaults to 0.
            get { return _feeType; }
            set { _feeType = value; }
        }

        /// <summary>
        ///费用名称   
        /// </summary>
        [ModelDB]
        public string FeeName
        {
            get { return _feeName; }
            set { _feeName = value; }
        }

        /// <summary>
        ///费用描述   
        /// </summary>
        public string FeeDescription
        {
            // Like CustomerType and the audit and flag fields below, this has no ModelDB
            // attribute. The JsonObject attribute still serialises it as a public property.
            get { return _feeDescription; }
            set { _feeDescription = value; }
        }

        /// <summary>
        ///客户类型   
        /// </summary>
        public string CustomerType
        {
            get { return _customerType; }
            set { _customerType = value; }
        }

        /// <summary>
        ///客户名称   
        /// </summary>
        [ModelDB]
        public string CustomerName
        {
            // Carries ModelDB while CustomerType does not, although both describe the customer.
            get { return _customerName; }
            set { _customerName = value; }
        }

        /// <summary>
        ///单位   
        /// </summary>
        [ModelDB]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        ///单价   
        /// </summary>
        [ModelDB]
        public decimal UnitPrice
        {
            // Setting UnitPrice or Quantity does not update Amount or NoTaxAmount. For example, a
            // UnitPrice of 100 and a Quantity of 3 leave Amount at 0 until it is assigned.
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        /// <summary>
        ///含税单价   
        /// </summary>
        [ModelDB]
        public decimal TaxUnitPrice
        {
            // Stored on its own: giving UnitPrice 100 and TaxRate 0.06 still leaves TaxUnitPrice
            // at 0 unless a caller sets it.
            get { return _taxunitPrice; }
            set { _taxunitPrice = value; }
        }

        /// <summary>
        ///数量   
        /// </summary>
        [ModelDB]
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        ///税率   
        /// </summary>
        [ModelDB]
        public decimal TaxRate
        {
            get { return _taxrate; }
            set { _taxrate = value; }
        }

        /// <summary>
        ///未税金额     
        /// </summary>
        [ModelDB]
        public decimal NoTaxAmount
        {
            // NoTaxAmount and Amount are independent stored values; neither setter touches the
            // other.
            get { return _notaxamount; }
            set { _notaxamount = value; }
        }

        /// <summary>
        ///金额   
        /// </summary>
        [ModelDB]
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        /// <summary>
        ///预收金额   
        /// </summary>
        [ModelDB]
        public decimal PreAmount
        {
            // Pre-received amount, stored alongside Amount and defaulting to 0.
            get { return _preamount; }
            set { _preamount = value; }
        }

        /// <summary>
        ///录入方式   
        /// </summary>
        [ModelDB]
        public string INPUTMODE
        {
            // Defaults to the string in _INPUTMODE, so instances that never set it still report an
            // input mode.
            get { return _INPUTMODE; }
            set { _INPUTMODE = value; }
        }


        /// <summary>
        ///综合税率   
        /// </summary>
        [ModelDB]
        public decimal AccTaxRate
        {
            // Kept apart from TaxRate; neither property reads the other.
            get { return _acctaxrate; }
            set { _acctaxrate = value; }
        }

        /// <summary>
        ///币种
        /// </summary>
        [ModelDB]
        public string Currency
        {
            // Defaults to "RMB" and pairs with ExChangerate's default of 1.
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        ///汇率   
        /// </summary>
        [ModelDB]
        public decimal ExChangerate
        {
            // Starts at 1 rather than 0, so an instance left in the default currency carries a
            // neutral rate instead of one that zeroes any product.
            get { return _exChangerate; }
            set { _exChangerate = value; }
        }

        /// <summary>
        ///备注   
        /// </summary>
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        /// <summary>
        ///备注   
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        ///代理费佣金比例   
        /// </summary>
        [ModelDB]
        public decimal Commissionrate
        {
            get { return _commissionrate; }
            set { _commissionrate = value; }
        }

        /// <summary>
        ///已清算额   
        /// </summary>
        [ModelDB]
        public decimal Settlement
        {
            // Settled amount, starting at 0. Nothing here limits it to Amount.
            get { return _settlement; }
            set { _settlement = value; }
        }

        /// <summary>
        ///已开票额  
        /// </summary>
        [ModelDB]
        public decimal Invoice
        {
            // Invoiced amount, starting at 0. Like Settlement, it is not checked against Amount.
            get { return _invoice; }
            set { _invoice = value; }
        }

        /// <summary>
        ///订单表中的金额合计  
        /// </summary>
        [ModelDB]
        public decimal OrderAmount
        {
            get { return _orderAmount; }
            set { _orderAmount = value; }
        }

        /// <summary>
        ///订单表中的发票余额
        /// </summary>
        [ModelDB]
        public decimal OrderInvoice
        {
            // Stored next to OrderAmount with no relation enforced between them.
            get { return _orderInvoice; }
            set { _orderInvoice = value; }
        }

        /// <summary>
        ///费用提交时间   
        /// </summary>
        public Nullable<DateTime> SubmitDate
        {
            // Nullable, and stays null until assigned, like AuditDate, EnterDate and MODIFIEDTIME.
            get { return _submitDate; }
            set { _submitDate = value; }
        }

        /// <summary>
        ///审核人的工号  
        /// </summary>
        public string Auditoperator
        {
            get { return _auditoperator; }
            set { _auditoperator = value; }
        }

        /// <summary>
        ///审核时间   
        /// </summary>
        public Nullable<DateTime> AuditDate
        {
            get { return _auditDate; }
            set { _auditDate = value; }
        }

        /// <summary>
        ///录单人的工号  
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string EnteroPerator
        {
            // Unlike GId and BsNo, its ModelDB type is Insert rather than InsertAndUpdate.
            get { return _enteroPerator; }
            set { _enteroPerator = value; }
        }
        /// <summary>
        ///费用提交人的姓名
        /// </summary>
        public string OpName
        {
            get { return _opname; }
            set { _opname = value; }
        }

        /// <summary>
        ///审核人姓名
        /// </summary>
        public string AuditName
        {
            get { return _auditname; }
            set { _auditname = value; }
        }
        /// <summary>
        ///费用录单时间   
        /// </summary>
        public Nullable<DateTime> EnterDate
        {
            get { return _enterDate; }
            set { _enterDate = value; }
        }

        /// <summary>
        ///形成的借款单号   
        /// </summary>
        public string DebitNo
        {
            get { return _debitNo; }
            set { _debitNo = value; }
        }

        /// <summary>
        ///是否已经形成借款单   
        /// </summary>
        public string IsDebit
        {
            // IsDebit, IsOpen, IsAdvancedpay, Sort, IsInvoice, IsCrmOrderFee and IsAudit are
            // strings that default to "0" rather than booleans, so callers compare text values.
            get { return _isDebit; }
            set { _isDebit = value; }
        }

        /// <summary>
        ///是否已经勾挂   
        /// </summary>
        public string IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        /// <summary>
        ///是否已经生成预收单   
        /// </summary>
        public string IsAdvancedpay
        {
            get { return _isAdvancedpay; }
            set { _isAdvancedpay = value; }
        }
        /// <summary>
        /// Has no summary. It is a string defaulting to "0" like the flag properties.
        /// </summary>
        public string Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        /// <summary>
        /// 是否同步付款单600
        /// </summary>
        public string IsInvoice
        {
            get { return _isInvoice; }
            set { _isInvoice = value; }
        }

        /// <summary>
        /// 日销售同步销售费用
        /// </summary>
        public string FeeFrt
        {
            get { return _feeFrt; }
            set { _feeFrt = value; }
        }

        /// <summary>
        /// crm订单应收费用
        /// </summary>
        public string IsCrmOrderFee
        {
            get { return _isCrmOrderFee; }
            set { _isCrmOrderFee = value; }
        }
        ///<summary>
        //审核状态
        ///</summary>
        [ModelDB]
        public decimal AuditStatus
        {
            // Decimal status with ModelDB, defaulting to 0, held apart from FeeStatus.
            get { return _auditStatus; }
            set { _auditStatus = value; }
        }

        ///<summary>
        //发票号
        ///</summary>
        public string InvoiceNum
        {
            get { return _invoiceNum; }
            set { _invoiceNum = value; }
        }
        ///<summary>
        //回单号
        ///</summary>
        public string ChequeNum
        {
            get { return _chequeNum; }
            set { _chequeNum = value; }
        }
        ///<summary>
        //WMS专用
        ///</summary>
        [ModelDB]
        public string WmsOutBsNo
        {
            // String with ModelDB, defaulting to empty.
            get { return _wmsOutBsNo; }
            set { _wmsOutBsNo = value; }
        }
        ///<summary>
        //行号
        ///</summary>
        [ModelDB]
        public decimal LineNum
        {
            // Line number held as a decimal with ModelDB, defaulting to 0; nothing here assigns or
            // orders it.
            get { return _linenum; }
            set { _linenum = value; }
        }
        ///<summary>
        //是否后审
        ///</summary>
        public string IsAudit
        {
            get { return _isAudit; }
            set { _isAudit = value; }
        }

        /// <summary>
        ///更新者 
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        /// <summary>
        ///更新时间  
        /// </summary>
        public Nullable<DateTime> MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        /// <summary>
        ///待开票金额  
        /// </summary>
        public decimal UNINVOICE
        {
            // Stored value with no ModelDB attribute. It is not computed as Amount minus Invoice.
            get { return _UNINVOICE; }
            set { _UNINVOICE = value; }
        }


        #region MyRegion

        /// <summary>
        /// Backing fields whose initialisers define a new instance's state before any setter runs.
        /// </summary>
        private string _gId = string.Empty;
        private string _bsNo = string.Empty;
        private int _feeStatus = 0;
        private string _feeStatus_Ref = string.Empty;
        private decimal _feeType = 0;
        private string _feeName = string.Empty;
        private string _feeDescription = string.Empty;
        private string _customerType = string.Empty;
        private string _customerName = string.Empty;
        private string _unit = string.Empty;
        private decimal _unitPrice = 0;
        private decimal _taxunitPrice = 0;
        private decimal _quantity = 0;
        private decimal _taxrate = 0;
        private decimal _notaxamount = 0;
        private decimal _amount = 0;
        private decimal _acctaxrate = 0;
        /// <summary>
        /// Source of the Currency default.
        /// </summary>
        private string _currency = "RMB";
        /// <summary>
        /// Source of the ExChangerate default of 1.
        /// </summary>
        private decimal _exChangerate = 1;
        private string _reason = string.Empty;
        private string _remark = string.Empty;
        private decimal _commissionrate = 0;
        private decimal _settlement = 0;
        private decimal _invoice = 0;
        private decimal _orderAmount = 0;
        private decimal _orderInvoice = 0;
        private DateTime? _submitDate = null;
        private string _auditoperator = string.Empty;
        private string _auditname = string.Empty;
        private string _opname = string.Empty;
        private DateTime? _auditDate = null;
        private string _enteroPerator = string.Empty;
        private DateTime? _enterDate = null;
        private string _debitNo = string.Empty;
        /// <summary>
        /// Flag defaults start at the text "0", not an empty string.
        /// </summary>
        private string _isDebit = "0";
        private string _isOpen = "0";
        private string _isAdvancedpay = "0";
        private string _sort = "0";
        private string _isInvoice = "0";
        private string _feeFrt = string.Empty;
        private string _isCrmOrderFee = "0";
        private decimal _auditStatus = 0;
        private string _invoiceNum = string.Empty;
        private string _chequeNum = string.Empty;
        private string _wmsOutBsNo = string.Empty;
        private decimal _linenum = 0;
        private string _isAudit = "0";
        private string _MODIFIEDUSER = string.Empty;
        private DateTime? _MODIFIEDTIME = null;
        private decimal _UNINVOICE = 0;
        private decimal _preamount = 0;
        /// <summary>
        /// Non-empty default for INPUTMODE. It is the only string field besides the flags and
        /// currency that starts with content.
        /// </summary>
        private string _INPUTMODE = "手工";
        #endregion
        /// <summary>
        /// Only constructor. It runs after the field initialisers above and sets the table name, so
        /// every instance created through it targets ch_fee.
        /// </summary>
        public MsChFee()
        {
            // TableName is inherited from ModelObjectBillBody and assigned here rather than
            // declared in this class.
            this.TableName = "ch_fee";
        }
        /// <summary>
        /// Returns a property name, not a value. A caller wanting the bill number reads the
        /// property this string names.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Must match the BsNo property name exactly, since it is passed as text rather than
            // through a compile-time reference.
            return "BsNo";
        }
    }
}

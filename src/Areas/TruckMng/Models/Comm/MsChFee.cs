/*
 * Holds one fee line of a bill: amounts, currency, customer, invoicing, audit and flag data. Each
 * value sits in a private field behind a plain get/set property, with no validation and no
 * computation. Some properties carry ModelDBAttribute and others do not. Among the tagged ones,
 * GId is flagged IsPrimary, GId and BsNo carry MDBType CRUD, and EnteroPerator carries CU. The
 * constructor sets the ch_fee table name and GetBillNoFieldName returns BsNo. The OA subclass
 * keeps the table and replaces the bill field with BXGID.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.TruckMng.Models.Comm
{
    [JsonObject]
    public class MsChFee : ModelObjectBillBody
    {
        /// <summary>
        /// GId is the only property flagged IsPrimary. It defaults to empty, so a new object has no
        /// key until one is assigned.
        /// </summary>
        private string _gId = String.Empty;
        /// <summary>
        /// BsNo is the property named by GetBillNoFieldName in this class.
        /// </summary>
        private string _bsNo = String.Empty;
        /// <summary>
        /// Numeric status code. FeeStatus_Ref next to it is a separate string that nothing here
        /// derives from this value or keeps in step with it; the same holds for the fee type, fee
        /// name and customer name _Ref pairs.
        /// </summary>
        private decimal _feeStatus = 0;
        private string _feeStatus_Ref = String.Empty;
        private decimal _feeType = 0;
        private string _feeType_Ref = String.Empty;
        private string _feeName = String.Empty;
        private string _feeName_Ref = String.Empty;
        private string _feeDescription = String.Empty;
        private string _customerType = String.Empty;
        private string _customerName = String.Empty;
        private string _customerName_Ref = String.Empty;
        private string _unit = String.Empty;
        private decimal _unitPrice = 0;
        private decimal _quantity = 0;
        /// <summary>
        /// Amount is stored as it is set. Nothing here multiplies UnitPrice by Quantity, so a
        /// caller that changes either factor has to update Amount itself if the three are to stay
        /// consistent.
        /// </summary>
        private decimal _amount = 0;
        /// <summary>
        /// A new fee starts in RMB at an exchange rate of 1. Both defaults stay in place until the
        /// caller overwrites them, and no code here converts amounts between currencies.
        /// </summary>
        private string _currency = "RMB";
        private decimal _exChangerate = 1;
        /// <summary>
        /// Reason has no ModelDBAttribute here. The OA subclass declares its own tagged Reason,
        /// which hides this one when the object is used as that subclass.
        /// </summary>
        private string _reason = String.Empty;
        private string _remark = String.Empty;
        private decimal _commissionrate = 0;
        private decimal _settlement = 0;
        private decimal _invoice = 0;                    //开票
        private decimal _orderAmount = 0;                //订单金额
        private decimal _orderInvoice = 0;               //订单开票
        /// <summary>
        /// Nullable dates stay null until they are assigned, unlike the decimal fields, which start
        /// at zero.
        /// </summary>
        private DateTime? _submitDate;                   //提交日期
        private string _auditoperator = String.Empty;    //审核人员
        private DateTime? _auditDate;                    //审核日期
        /// <summary>
        /// EnteroPerator alone carries MDBType CU; the other tagged properties use CRUD or the
        /// attribute's defaults.
        /// </summary>
        private string _enteroPerator = String.Empty;    //录入人员
        private DateTime? _enterDate;                    //录入日期
        private string _debitNo = String.Empty;
        /// <summary>
        /// Flag fields are strings that default to "0" rather than booleans. Callers compare text
        /// such as "1", and any other string, empty included, is also a possible value.
        /// </summary>
        private string _isDebit = "0";
        /// <summary>
        /// The OA subclass hides IsOpen and IsAdvancedpay with its own properties, whose fields
        /// start empty. Reads through a base-class reference return these "0" defaults instead.
        /// </summary>
        private string _isOpen = "0";
        private string _isAdvancedpay = "0";            //是否预付账款(1:预付账款)
        private string _sort = "0";                     //0:正序(费用)，1：反序（退款）
        private string _isInvoice = "0";                //是否已申请过发票(1:已申请)
        private string _feeFrt = String.Empty;
        private string _isCrmOrderFee = "0";
        private decimal _auditStatus = 0;                //审核状态
        private string _invoiceNum = String.Empty;      //开票单号
        private string _chequeNum = String.Empty;       //支票号
        private string _wmsOutBsNo = String.Empty;      //出库单号
        private string _BXGID = String.Empty;
        /// <summary>
        /// The modification time is kept as a string, not a DateTime, so this class enforces no
        /// date format on it.
        /// </summary>
        private string _MODIFIEDTIME = String.Empty;
        private string _MODIFIEDUSER = String.Empty;


        //"GID"
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.CRUD)]
        public string GId
        {
            get { return _gId; }
            set { _gId = value; }
        }

        //"BSNO"
        [ModelDBAttribute(MDBType = ModelDBOprationType.CRUD)]
        public string BsNo
        {
            get { return _bsNo; }
            set { _bsNo = value; }
        }

        //"FEESTATUS"
        [ModelDBAttribute]
        public decimal FeeStatus
        {
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }
        /// <summary>
        /// Unlike FeeStatus, this companion carries no ModelDBAttribute.
        /// </summary>
        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }

        //"FEETYPE"
        [ModelDBAttribute]
        public decimal FeeType
        {
            get { return _feeType; }
            set { _feeType = value; }
        }
        public string FeeType_Ref
        {
            get { return _feeType_Ref; }
            set { _feeType_Ref = value; }
        }
        //"FEENAME"
        [ModelDBAttribute]
        public string FeeName
        {
            get { return _feeName; }
            set { _feeName = value; }
        }

        public string FeeName_Ref
        {
            get { return _feeName_Ref; }
            set { _feeName_Ref = value; }
        }
        //"FEEDESCRIPTION"
        public string FeeDescription
        {
            get { return _feeDescription; }
            set { _feeDescription = value; }
        }

        //"CUSTOMERTYPE"
        public string CustomerType
        {
            get { return _customerType; }
            set { _customerType = value; }
        }

        //"CUSTOMERNAME"
        [ModelDBAttribute]
        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }
        public string CustomerName_Ref
        {
            get { return _customerName_Ref; }
            set { _customerName_Ref = value; }
        }

        //"UNIT"
        [ModelDBAttribute]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        //"UNITPRICE"
        [ModelDBAttribute]
        public decimal UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        //"QUANTITY"
        [ModelDBAttribute]
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        //"AMOUNT"
        [ModelDBAttribute]
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        //"CURRENCY"
        [ModelDBAttribute]
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        //"EXCHANGERATE"
        [ModelDBAttribute]
        public decimal ExChangerate
        {
            get { return _exChangerate; }
            set { _exChangerate = value; }
        }

        //"REASON"
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        //"REMARK"
        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        //"COMMISSIONRATE"
        [ModelDBAttribute]
        public decimal Commissionrate
        {
            get { return _commissionrate; }
            set { _commissionrate = value; }
        }

        //"SETTLEMENT"
        [ModelDBAttribute]
        public decimal Settlement
        {
            get { return _settlement; }
            set { _settlement = value; }
        }

        //"INVOICE"
        [ModelDBAttribute]
        public decimal Invoice
        {
            get { return _invoice; }
            set { _invoice = value; }
        }

        //"ORDERAMOUNT"
        [ModelDBAttribute]
        public decimal OrderAmount
        {
            get { return _orderAmount; }
            set { _orderAmount = value; }
        }

        //"ORDERINVOICE"
        [ModelDBAttribute]
        public decimal OrderInvoice
        {
            get { return _orderInvoice; }
            set { _orderInvoice = value; }
        }

        //"SUBMITDATE"
        public DateTime? SubmitDate
        {
            get { return _submitDate; }
            set { _submitDate = value; }
        }

        //"AUDITOPERATOR"
        public string Auditoperator
        {
            get { return _auditoperator; }
            set { _auditoperator = value; }
        }

        //"AUDITDATE"
        public DateTime? AuditDate
        {
            get { return _auditDate; }
            set { _auditDate = value; }
        }

        //"ENTEROPERATOR"
        [ModelDBAttribute(MDBType = ModelDBOprationType.CU)]
        public string EnteroPerator
        {
            get { return _enteroPerator; }
            set { _enteroPerator = value; }
        }

        //"ENTERDATE"
        [ModelDBAttribute]
        public DateTime? EnterDate
        {
            get { return _enterDate; }
            set { _enterDate = value; }
        }

        //"MODIFIEDTIME"
        [ModelDBAttribute]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        //"MODIFIEDUSER"
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        
        //"DEBITNO"
        public string DebitNo
        {
            get { return _debitNo; }
            set { _debitNo = value; }
        }

        //"ISDEBIT"
        public string IsDebit
        {
            get { return _isDebit; }
            set { _isDebit = value; }
        }

        //"ISOPEN"
        public string IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        //"ISADVANCEDPAY"
        public string IsAdvancedpay
        {
            get { return _isAdvancedpay; }
            set { _isAdvancedpay = value; }
        }

        //"SORT"
        public string Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        //"ISINVOICE"
        [ModelDBAttribute]
        public string IsInvoice
        {
            get { return _isInvoice; }
            set { _isInvoice = value; }
        }

        //"FEEFRT"
        [ModelDBAttribute]
        public string FeeFrt
        {
            get { return _feeFrt; }
            set { _feeFrt = value; }
        }

        //"ISCRMORDERFEE"
        public string IsCrmOrderFee
        {
            get { return _isCrmOrderFee; }
            set { _isCrmOrderFee = value; }
        }

        //"AUDITSTATUS"
        [ModelDBAttribute]
        public decimal AuditStatus
        {
            // AuditStatus is numeric with a default of 0 and is tagged. InvoiceNum, ChequeNum and
            // WmsOutBsNo below are untagged strings.
            get { return _auditStatus; }
            set { _auditStatus = value; }
        }
        //"INVOICENUM"
        public string InvoiceNum
        {
            get { return _invoiceNum; }
            set { _invoiceNum = value; }
        }
        //"CHEQUENUM"
        public string ChequeNum
        {
            get { return _chequeNum; }
            set { _chequeNum = value; }
        }
        //"WMSOUTBSNO"
        public string WmsOutBsNo
        {
            get { return _wmsOutBsNo; }
            set { _wmsOutBsNo = value; }
        }

        /// <summary>
        /// Sets TableName during construction. Every instance therefore names the ch_fee table, and
        /// this runs before the OA subclass's constructor.
        /// </summary>
        public MsChFee()
        {
            TableName = "ch_fee";
        }

        /// <summary>
        /// Returns the property name BsNo with the property's exact casing. The OA subclass
        /// overrides this to return BXGID.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }
}

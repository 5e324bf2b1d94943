/*
 * Holds one fee line of an order as a mutable record: each public property reads and writes its
 * own private backing field with no checks, conversions or side effects. No member computes
 * anything from another, so totals, flags and status codes stay exactly as the caller set them.
 * Unset members keep the language defaults: null strings, zero numbers, false flags and
 * DateTime.MinValue dates.
 */
using System;

namespace CalbeRo.Models
{
    public class CrmOrderFeeEntity {
        /// <summary>
        /// Starts null, so the GID getter returns null until something assigns it; nothing here
        /// generates a value or checks uniqueness.
        /// </summary>
        private string _gid;
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _bsno;
        /// <summary>
        /// 业务编号
        /// </summary>	
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }
        /// <summary>
        /// FeeType is a bare int with no named values or range, so any integer, including
        /// negatives, is accepted, and a new instance reports zero.
        /// </summary>
        private int _fee_type;
        /// <summary>
        /// FeeType
        /// </summary>	
        public int FeeType
        {
            get { return _fee_type; }
            set { _fee_type = value; }
        }
        private string _fee_name;
        /// <summary>
        /// FeeName
        /// </summary>	
        public string FeeName
        {
            get { return _fee_name; }
            set { _fee_name = value; }
        }
        private string _fee_description;
        /// <summary>
        /// FeeDescription
        /// </summary>	
        public string FeeDescription
        {
            get { return _fee_description; }
            set { _fee_description = value; }
        }
        private string _customer_type;
        /// <summary>
        /// 客户类型
        /// </summary>	
        public string CustomerType
        {
            get { return _customer_type; }
            set { _customer_type = value; }
        }
        private string _customer_name;
        /// <summary>
        /// CustomerName
        /// </summary>	
        public string CustomerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }
        private string _unit;
        /// <summary>
        /// Unit
        /// </summary>	
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// UnitPrice and Quantity are decimal, so a product like 12.50 times 3 gives exactly 37.50
        /// with no binary rounding, but the class never multiplies them itself.
        /// </summary>
        private decimal _unitprice;
        /// <summary>
        /// 费用单价
        /// </summary>	
        public decimal UnitPrice
        {
            get { return _unitprice; }
            set { _unitprice = value; }
        }
        private decimal _quantity;
        /// <summary>
        /// 费用数量
        /// </summary>	
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        /// <summary>
        /// Amount is stored independently: setting UnitPrice to 10 and Quantity to 2 leaves Amount
        /// at 0 until the caller assigns 20.
        /// </summary>
        private decimal _amount;
        /// <summary>
        /// Amount
        /// </summary>	
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private string _currency;
        /// <summary>
        /// Currency
        /// </summary>	
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }
        /// <summary>
        /// ExchangeRate defaults to 0, not 1, so multiplying Amount by it on an instance where it
        /// was never set gives 0.
        /// </summary>
        private decimal _exchange_rate;
        /// <summary>
        /// 费用汇率
        /// </summary>	
        public decimal ExchangeRate
        {
            get { return _exchange_rate; }
            set { _exchange_rate = value; }
        }
        private string _reason;
        /// <summary>
        /// Reason
        /// </summary>	
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
        private string _remark;
        /// <summary>
        /// Remark
        /// </summary>	
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// CommissionRate is a raw decimal with no scale enforced; nothing here says whether 5 or
        /// 0.05 means five percent, and the rate is never applied to any amount.
        /// </summary>
        private decimal _commission_rate;
        /// <summary>
        /// CommissionRate
        /// </summary>	
        public decimal CommissionRate
        {
            get { return _commission_rate; }
            set { _commission_rate = value; }
        }
        /// <summary>
        /// Settlement, Invoice, OrderAmount and OrderInvoice are four separate decimals with no
        /// link to Amount or to each other; keeping them consistent is up to the code that fills
        /// them.
        /// </summary>
        private decimal _settlement;
        /// <summary>
        /// 结算金额
        /// </summary>	
        public decimal Settlement
        {
            get { return _settlement; }
            set { _settlement = value; }
        }
        private decimal _invoice;
        /// <summary>
        /// Invoice
        /// </summary>	
        public decimal Invoice
        {
            get { return _invoice; }
            set { _invoice = value; }
        }
        private decimal _order_amount;
        /// <summary>
        /// OrderAmount
        /// </summary>	
        public decimal OrderAmount
        {
            get { return _order_amount; }
            set { _order_amount = value; }
        }
        private decimal _order_invoice;
        /// <summary>
        /// OrderInvoice
        /// </summary>	
        public decimal OrderInvoice
        {
            get { return _order_invoice; }
            set { _order_invoice = value; }
        }
        /// <summary>
        /// DateTime is a value type, so an unset SubmitDate reads DateTime.MinValue rather than
        /// null; a "not submitted" check has to compare against that default.
        /// </summary>
        private DateTime _submit_date;
        /// <summary>
        /// SubmitDate
        /// </summary>	
        public DateTime SubmitDate
        {
            get { return _submit_date; }
            set { _submit_date = value; }
        }
        private string _audit_operator;
        /// <summary>
        /// AuditOperator
        /// </summary>	
        public string AuditOperator
        {
            get { return _audit_operator; }
            set { _audit_operator = value; }
        }
        /// <summary>
        /// AuditDate cannot be null either, so an unaudited fee still reports DateTime.MinValue
        /// here while AuditOperator stays null.
        /// </summary>
        private DateTime _audit_date;
        /// <summary>
        /// AuditDate
        /// </summary>	
        public DateTime AuditDate
        {
            get { return _audit_date; }
            set { _audit_date = value; }
        }
        private string _enter_operator;
        /// <summary>
        /// EnterOperator
        /// </summary>	
        public string EnterOperator
        {
            get { return _enter_operator; }
            set { _enter_operator = value; }
        }
        /// <summary>
        /// EnterDate is not stamped on construction; a new instance reports DateTime.MinValue until
        /// it is set.
        /// </summary>
        private DateTime _enter_date;
        /// <summary>
        /// EnterDate
        /// </summary>	
        public DateTime EnterDate
        {
            get { return _enter_date; }
            set { _enter_date = value; }
        }
        private string _debitno;
        /// <summary>
        /// DebitNO
        /// </summary>	
        public string DebitNO
        {
            get { return _debitno; }
            set { _debitno = value; }
        }
        /// <summary>
        /// The bool flags all start false and can be set in any combination; nothing ties IsDebit
        /// to DebitNO being non-null, or IsInvoice to Invoice being nonzero.
        /// </summary>
        private bool _is_debit;
        /// <summary>
        /// IsDebit
        /// </summary>	
        public bool IsDebit
        {
            get { return _is_debit; }
            set { _is_debit = value; }
        }
        private bool _is_open;
        /// <summary>
        /// IsOpen
        /// </summary>	
        public bool IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }
        private bool _is_advance_pay;
        /// <summary>
        /// IsAdvancePay
        /// </summary>	
        public bool IsAdvancePay
        {
            get { return _is_advance_pay; }
            set { _is_advance_pay = value; }
        }
        /// <summary>
        /// Sort is an int order key with no uniqueness or range; equal values are allowed, and this
        /// class does no ordering by it.
        /// </summary>
        private int _sort;
        /// <summary>
        /// Sort
        /// </summary>	
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
        private bool _is_invoice;
        /// <summary>
        /// IsInvoice
        /// </summary>	
        public bool IsInvoice
        {
            get { return _is_invoice; }
            set { _is_invoice = value; }
        }
        /// <summary>
        /// FeeStatus and AuditStatus are separate ints with no codes defined here, and both read 0
        /// on a new instance.
        /// </summary>
        private int _fee_status;
        /// <summary>
        /// FeeStatus
        /// </summary>	
        public int FeeStatus
        {
            get { return _fee_status; }
            set { _fee_status = value; }
        }
        private string _fee_frt;
        /// <summary>
        /// FeeFrt
        /// </summary>	
        public string FeeFrt
        {
            get { return _fee_frt; }
            set { _fee_frt = value; }
        }
        private int _audit_status;
        /// <summary>
        /// AuditStatus
        /// </summary>	
        public int AuditStatus
        {
            get { return _audit_status; }
            set { _audit_status = value; }
        }
        /// <summary>
        /// IsSubmitToFee is independent of SubmitDate; setting the flag does not set the date, and
        /// setting the date does not set the flag.
        /// </summary>
        private bool _is_submit_to_fee;
        /// <summary>
        /// IsSubmitToFee
        /// </summary>	
        public bool IsSubmitToFee
        {
            get { return _is_submit_to_fee; }
            set { _is_submit_to_fee = value; }
        }
    }
}

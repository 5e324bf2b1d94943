/*
 * Holds one fee record as a plain set of values, each exposed through a property that only stores
 * into or reads back its own private field. Nothing is computed, checked or linked between
 * properties, so values such as the amount, settlement and invoice totals stay exactly as last
 * assigned. An instance starts from field defaults and is filled by setting properties in any
 * order; no call sequence is required.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 费用实体
    /// </summary>
    public class FeeEntity
    {
        /// <summary>
        /// Reference-typed fields start as null, set explicitly here, so a string property read
        /// before it is set returns null rather than an empty string.
        /// </summary>
        private string _gid = null;
        private string _bsno = null;
        /// <summary>
        /// Value-typed fields take their language defaults: ints and decimals start at 0 and bools
        /// at false, so an unset number reads the same as a real zero.
        /// </summary>
        private int _fee_type;
        private string _fee_name = null;
        private string _fee_description = null;
        private string _customer_type = null;
        private string _customer_name = null;
        private string _unit = null;
        /// <summary>
        /// UnitPrice, Quantity and Amount are independent: setting UnitPrice to 2.5 and Quantity to
        /// 4 leaves Amount at 0 until it is assigned 10, or any other value, directly.
        /// </summary>
        private decimal _unitprice;
        private decimal _quantity;
        private decimal _amount;
        private string _currency = null;
        /// <summary>
        /// Starts at 0, so any amount multiplied by it before it is set comes out as 0.
        /// </summary>
        private decimal _exchange_rate;
        private string _reason = null;
        private string _remark = null;
        private decimal _commission_rate;
        private decimal _settlement;
        private decimal _invoice;
        /// <summary>
        /// Order-level totals are stored on each fee record next to that record's own Settlement
        /// and Invoice values; the class does not sum or compare them.
        /// </summary>
        private decimal _order_amount;
        private decimal _order_invoice;
        /// <summary>
        /// DateTime fields are not nullable and start at DateTime.MinValue, which is what an unset
        /// submit, audit or entry date reads as.
        /// </summary>
        private DateTime _submit_date;
        private string _audit_operator = null;
        private DateTime _audit_date;
        private string _enter_operator = null;
        private DateTime _enter_date;
        /// <summary>
        /// DebitNO and IsDebit are separate fields; setting one does not change the other.
        /// </summary>
        private string _debitno = null;
        private bool _is_debit;
        private bool _is_open;
        private bool _is_advance_pay;
        private int _sort;
        /// <summary>
        /// IsInvoice is a flag kept apart from the Invoice amount; setting Invoice to a nonzero
        /// value leaves this flag unchanged.
        /// </summary>
        private bool _is_invoice;
        private int _fee_status;
        private string _fee_frt = null;
        private bool _is_crm_order_fee;
        /// <summary>
        /// Declared without an initializer, but it still defaults to null like the other string
        /// fields.
        /// </summary>
        private string _WMSOUTBSNO;
        private int _LINENUM;

        /// <summary>
        /// The constructor sets nothing, so a new instance carries only the field defaults above.
        /// </summary>
        public FeeEntity()
        { }

        /// <summary>
        /// GID has no doc comment; it is stored and returned as given, including null.
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }

        /// <summary>
        /// 业务号/订单号B/S/NO, 
        /// </summary>
        public string BSNO
        {
            set { _bsno = value; }
            get { return _bsno; }
        }

        /// <summary>
        /// 费用类型, 
        /// </summary>
        public int FeeType
        {
            // Any int is accepted; the class holds no list of valid fee type codes.
            set { _fee_type = value; }
            get { return _fee_type; }
        }

        /// <summary>
        /// 费用名称, 
        /// </summary>
        public string FeeName
        {
            set { _fee_name = value; }
            get { return _fee_name; }
        }

        /// <summary>
        /// 费用描述, 
        /// </summary>
        public string FeeDescription
        {
            set { _fee_description = value; }
            get { return _fee_description; }
        }

        /// <summary>
        /// 客户类型（承运人/代理/客户/合作商）Carrier/Agent/Customer/Partner, 
        /// </summary>
        public string CustomerType
        {
            set { _customer_type = value; }
            get { return _customer_type; }
        }

        /// <summary>
        /// 客户名称, 
        /// </summary>
        public string CustomerName
        {
            set { _customer_name = value; }
            get { return _customer_name; }
        }

        /// <summary>
        /// 单位, 
        /// </summary>
        public string Unit
        {
            set { _unit = value; }
            get { return _unit; }
        }

        /// <summary>
        /// 单价, 
        /// </summary>
        public decimal UnitPrice
        {
            set { _unitprice = value; }
            get { return _unitprice; }
        }

        /// <summary>
        /// 数量, 
        /// </summary>
        public decimal Quantity
        {
            set { _quantity = value; }
            get { return _quantity; }
        }

        /// <summary>
        /// 金额, 
        /// </summary>
        public decimal Amount
        {
            set { _amount = value; }
            get { return _amount; }
        }

        /// <summary>
        /// 货币, 
        /// </summary>
        public string Currency
        {
            set { _currency = value; }
            get { return _currency; }
        }

        /// <summary>
        /// 美元兑换率, 
        /// </summary>
        public decimal ExchangeRate
        {
            // Assigned and returned without range checks, so zero or negative rates are kept as
            // given.
            set { _exchange_rate = value; }
            get { return _exchange_rate; }
        }

        /// <summary>
        /// 调整原因, 
        /// </summary>
        public string Reason
        {
            set { _reason = value; }
            get { return _reason; }
        }

        /// <summary>
        /// 备注, 
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }

        /// <summary>
        /// 佣金比例, 
        /// </summary>
        public decimal CommissionRate
        {
            set { _commission_rate = value; }
            get { return _commission_rate; }
        }

        /// <summary>
        /// 结算金额, 
        /// </summary>
        public decimal Settlement
        {
            set { _settlement = value; }
            get { return _settlement; }
        }

        /// <summary>
        /// 发票金额, 
        /// </summary>
        public decimal Invoice
        {
            set { _invoice = value; }
            get { return _invoice; }
        }

        /// <summary>
        /// 订单结算总金额, 
        /// </summary>
        public decimal OrderAmount
        {
            set { _order_amount = value; }
            get { return _order_amount; }
        }

        /// <summary>
        /// 订单开票总金额, 
        /// </summary>
        public decimal OrderInvoice
        {
            set { _order_invoice = value; }
            get { return _order_invoice; }
        }

        /// <summary>
        /// 提交日期, 
        /// </summary>
        public DateTime SubmitDate
        {
            set { _submit_date = value; }
            get { return _submit_date; }
        }

        /// <summary>
        /// 审核人, 
        /// </summary>
        public string AuditOperator
        {
            set { _audit_operator = value; }
            get { return _audit_operator; }
        }

        /// <summary>
        /// 审核日期, 
        /// </summary>
        public DateTime AuditDate
        {
            set { _audit_date = value; }
            get { return _audit_date; }
        }

        /// <summary>
        /// 录入人, 
        /// </summary>
        public string EnterOperator
        {
            set { _enter_operator = value; }
            get { return _enter_operator; }
        }

        /// <summary>
        /// 录入日期, 
        /// </summary>
        public DateTime EnterDate
        {
            set { _enter_date = value; }
            get { return _enter_date; }
        }

        /// <summary>
        /// 账单号, 
        /// </summary>
        public string DebitNO
        {
            set { _debitno = value; }
            get { return _debitno; }
        }

        /// <summary>
        /// 是否账单, 
        /// </summary>
        public bool IsDebit
        {
            set { _is_debit = value; }
            get { return _is_debit; }
        }

        /// <summary>
        /// 是否OPEN, 
        /// </summary>
        public bool IsOpen
        {
            set { _is_open = value; }
            get { return _is_open; }
        }

        /// <summary>
        /// 是否垫付, 
        /// </summary>
        public bool IsAdvancePay
        {
            set { _is_advance_pay = value; }
            get { return _is_advance_pay; }
        }

        /// <summary>
        /// 排序, 
        /// </summary>
        public int Sort
        {
            set { _sort = value; }
            get { return _sort; }
        }

        /// <summary>
        /// 是否开票, 
        /// </summary>
        public bool IsInvoice
        {
            set { _is_invoice = value; }
            get { return _is_invoice; }
        }

        /// <summary>
        /// 费用状态, 
        /// </summary>
        public int FeeStatus
        {
            // Like FeeType, this is an unrestricted int, and the class gives no meaning to its
            // values.
            set { _fee_status = value; }
            get { return _fee_status; }
        }

        /// <summary>
        ///费用科目 
        /// </summary>
        public string FeeFrt
        {
            set { _fee_frt = value; }
            get { return _fee_frt; }
        }

        /// <summary>
        /// 是否来在CRM订单录入的费用
        /// </summary>
        public bool IsFromCrmOrderFee
        {
            // The public name differs from its backing field _is_crm_order_fee, but both refer to
            // the same flag.
            set
            {
                _is_crm_order_fee = value;
            }
            get
            {
                return _is_crm_order_fee;
            }
        }

        /// <summary>
        /// WMS出库单号
        /// </summary>
        public string WMSOUTBSNO
        {
            // The getter comes before the setter here, unlike the earlier properties; the order
            // has no effect on behaviour.
            get { return _WMSOUTBSNO; }
            set { _WMSOUTBSNO = value; }
        }


        /// <summary>
        /// 箱贴号
        /// </summary>
        public int LINENUM
        {
            // LINENUM is an int, so an unset value reads as 0.
            get
            {
                return _LINENUM;
            }

            set
            {
                _LINENUM = value;
            }
        }
    }
}

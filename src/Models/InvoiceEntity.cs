/*
 * Holds one invoice record as a set of get/set properties, each backed by its own private field,
 * with no validation, conversion or cross-field checks. Values are only stored and returned. Any
 * rule that links fields, such as an amount matching its written form or the delete fields being
 * filled together, must be kept by the code that fills the object. Unset strings stay null,
 * decimals 0 and bools false.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 发票实体类
    /// </summary>
    public class InvoiceEntity
    {
        /// <summary>
        /// The constructor has no body, so an instance starts with only default values until a
        /// caller assigns properties one by one or through an object initializer.
        /// </summary>
        public InvoiceEntity() { }

        private string _gid;
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _invoice_no;
        public string InvoiceNO
        {
            get { return _invoice_no; }
            set { _invoice_no = value; }
        }

        private string _bill_no;
        public string BillNO
        {
            get { return _bill_no; }
            set { _bill_no = value; }
        }

        private string _customer_name;
        public string CustomerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }

        private string _invoice_cust_name;
        public string InvoiceCustName
        {
            get { return _invoice_cust_name; }
            set { _invoice_cust_name = value; }
        }

        /// <summary>
        /// InvoiceMakeTime is a non-nullable DateTime, so an invoice with no make time cannot be
        /// marked by null. Reading it before it is set returns DateTime.MinValue; ETD, ApplyTime
        /// and DeleteTime behave the same way.
        /// </summary>
        private DateTime _invoice_make_time;
        public DateTime InvoiceMakeTime
        {
            get { return _invoice_make_time; }
            set { _invoice_make_time = value; }
        }

        private string _bank;
        public string Bank
        {
            get { return _bank; }
            set { _bank = value; }
        }

        private string _account;
        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        private string _bsno;
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private string _vessel_voyage;
        public string VesselVoyage
        {
            get { return _vessel_voyage; }
            set { _vessel_voyage = value; }
        }

        private DateTime _etd;
        public DateTime ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        private string _pol;
        public string POL
        {
            get { return _pol; }
            set { _pol = value; }
        }

        private string _pod;
        public string POD
        {
            get { return _pod; }
            set { _pod = value; }
        }

        private string _fee_item;
        public string FeeItem
        {
            get { return _fee_item; }
            set { _fee_item = value; }
        }

        /// <summary>
        /// AmountList is a plain string stored beside the decimal Amount. Nothing here parses it or
        /// sums it into Amount.
        /// </summary>
        private string _amount_list;
        public string AmountList
        {
            get { return _amount_list; }
            set { _amount_list = value; }
        }

        private decimal _amount;
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// AmountCapital is stored apart from Amount, and neither setter updates the other. When
        /// the amount changes, both must be assigned by the caller.
        /// </summary>
        private string _amount_capital;
        public string AmountCapital
        {
            get { return _amount_capital; }
            set { _amount_capital = value; }
        }

        private string _currency;
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        private string _remark;
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _applicant;
        public string Applicant
        {
            get { return _applicant; }
            set { _applicant = value; }
        }

        private DateTime _apply_time;
        public DateTime ApplyTime
        {
            get { return _apply_time; }
            set { _apply_time = value; }
        }

        private string _operator;
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        private string _license_code;
        public string LicenseCode
        {
            get { return _license_code; }
            set { _license_code = value; }
        }

        private string _tax_code;
        public string TaxCode
        {
            get { return _tax_code; }
            set { _tax_code = value; }
        }

        /// <summary>
        /// InvoiceType is a raw int with no range check, so any value, including 0 for an unset
        /// field, is accepted.
        /// </summary>
        private int _invoice_type;
        public int InvoiceType
        {
            get { return _invoice_type; }
            set { _invoice_type = value; }
        }

        /// <summary>
        /// IsDelete, DeleteOperator and DeleteTime are independent. Setting IsDelete to true does
        /// not stamp the operator or the time.
        /// </summary>
        private bool _is_delete;
        public bool IsDelete
        {
            get { return _is_delete; }
            set { _is_delete = value; }
        }

        private string _delete_operator;
        public string DeleteOperator
        {
            get { return _delete_operator; }
            set { _delete_operator = value; }
        }

        private DateTime _delete_time;
        public DateTime DeleteTime
        {
            get { return _delete_time; }
            set { _delete_time = value; }
        }

        private bool _is_need_print;
        public bool IsNeedPrint
        {
            get { return _is_need_print; }
            set { _is_need_print = value; }
        }

        private bool _is_need_fee;
        public bool IsNeedFee
        {
            get { return _is_need_fee; }
            set { _is_need_fee = value; }
        }

        private string _mblno;
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        /// <summary>
        /// ExchangeRate and Rate are two separate decimals. Neither is computed from the other or
        /// from Amount, and both read 0 until set.
        /// </summary>
        private decimal _exchange_rate;
        public decimal ExchangeRate
        {
            get { return _exchange_rate; }
            set { _exchange_rate = value; }
        }

        private string _print_caption;
        /// <summary>
        /// PrintCaptial reads and writes _print_caption, so binding or serializing must use the
        /// property name PrintCaptial.
        /// </summary>
        public string PrintCaptial
        {
            get { return _print_caption; }
            set { _print_caption = value; }
        }

        /// <summary>
        /// PrintAmount is kept apart from Amount. A printed figure therefore stays at 0 or at its
        /// old value unless the caller copies or recomputes it.
        /// </summary>
        private decimal _print_amount;
        public decimal PrintAmount
        {
            get { return _print_amount; }
            set { _print_amount = value; }
        }

        private string _print_title;
        public string PrintTitle
        {
            get { return _print_title; }
            set { _print_title = value; }
        }

        private decimal _rate;
        public decimal Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }

        private string _company_id;
        public string CompanyID
        {
            get { return _company_id; }
            set { _company_id = value; }
        }
    }
}

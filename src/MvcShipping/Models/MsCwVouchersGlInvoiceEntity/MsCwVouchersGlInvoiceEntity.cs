/*
 * Models one row of the ch_fee_invoice table, a general-ledger receivable invoice, as a
 * ModelObjectBillHead subclass. The constructor sets TableName, and persisted columns carry
 * ModelDBAttribute, with GID as the only IsPrimary member. Lookup display texts (the REF
 * properties), applicant details, deletion details and several voucher and fee strings have no
 * attribute, so they stay object-only values that callers fill. GetBillNoFieldName reports GID,
 * not BILLNO, as the bill-number field. Defaults are mixed: some fields start empty or with fixed
 * values, and many start as null.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwVouchersGlInvoiceEntity
{
    // table:ch_fee_invoice 总账应收发票表
    // class:MsCwVouchersGlInvoiceEntity
    [JsonObject]
    public class MsCwVouchersGlInvoiceEntity : ModelObjectBillHead
    {

        /// <summary>
        /// Only sets TableName. The rest of the state comes from the field initializers.
        /// </summary>
        public MsCwVouchersGlInvoiceEntity()
        {

            this.TableName = "ch_fee_invoice";


        }

        /// <summary>
        /// GID starts as string.Empty, while BILLNO starts as "*". A new record therefore has an
        /// empty key but a non-empty bill number placeholder.
        /// </summary>
        private string _gid = string.Empty;
        private string _billno = "*";
        /// <summary>
        /// Fields without an initializer, such as the customer names, INVOICENO and the ports,
        /// start as null, unlike the "" defaults elsewhere in this class.
        /// </summary>
        private string _customername;
        private string _actualcustomername;
        /// <summary>
        /// INVOICECATEGORY is a string defaulting to "0", while INVOICETYPE and BILLSTATUS are ints
        /// defaulting to 0. Comparisons must match each type: INVOICECATEGORY == "0" holds on a new
        /// object, but it is not the integer 0.
        /// </summary>
        private string _invoicecategory = "0";
        private string _invoicecategoryref = "";
        private int _invoicetype = 0;
        private string _invoicetyperef = "";
        private int _billstatus = 0;
        private string _billstatusref = "";
        /// <summary>
        /// CURRENCY defaults to "RMB". Amount fields below default to zero, and EXCHANGERATE reads
        /// _rate, which starts at zero.
        /// </summary>
        private string _currency = "RMB";
        private decimal _amount = new decimal(0);
        private decimal _invamount = new decimal(0);
        private decimal _otcurramount = new decimal(0);
        private string _amountcapital = "";
        private decimal _rate = new decimal(0);
        private string _invoiceno;
        private string _invoicecustname;
        private string _applicant;
        private string _applicantname;
        /// <summary>
        /// APPLYTIME and DELETETIME are nullable and start as null. OPERATETIME is nullable but
        /// starts at DateTime.Now, taken when the instance is constructed.
        /// </summary>
        private DateTime? _applytime = null;
        /// <summary>
        /// INVOICEMAKETIME is a string, not a date. It is formatted once at construction as a
        /// four-digit year, two-digit month and two-digit day joined by hyphens, and later
        /// assignments replace it with whatever text is given.
        /// </summary>
        private string _invoicemaketime = DateTime.Now.ToString("yyyy-MM-dd");
        private string _operator;
        private string _operatorname;
        private DateTime? _operatetime = DateTime.Now;
        private string _companyid;
        private string _remark;
        private string _bsno;
        private string _mblno;
        private string _vesselvoyage;
        private string _etd;
        private string _pol;
        private string _pod;
        private string _custrateno;
        private string _custaddrtel;
        private string _custbank;
        private string _bank;
        private string _account;
        private string _licensecode;
        private string _taxcode;
        private string _isneedprint;
        private string _isneedfee;
        private string _isdelete;
        private string _deleteoperator;
        private string _deloperatorname;
        private DateTime? _deletetime = null;
        private string _voucherno;
        private string _nostl;
        private string _feeamount;
        private string _VOUNO;



        /// <summary>
        /// GID is the only IsPrimary member, using the All operation type. GetBillNoFieldName
        /// returns this same name.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)] //主键
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// BILLNO is an ordinary column starting as "*". It is not the field that
        /// GetBillNoFieldName reports.
        /// </summary>
        [ModelDBAttribute()]
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value; }
        }

        [ModelDBAttribute()]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        [ModelDBAttribute()]
        public string ACTUALCUSTOMERNAME
        {
            get { return _actualcustomername; }
            set { _actualcustomername = value; }
        }

        [ModelDBAttribute()]
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }

        [ModelDBAttribute()]
        public string INVOICENO
        {
            get { return _invoiceno; }
            set { _invoiceno = value; }
        }

        [ModelDBAttribute()]
        public string INVOICECUSTNAME
        {
            get { return _invoicecustname; }
            set { _invoicecustname = value; }
        }

        /// <summary>
        /// INVOICETYPE, BILLSTATUS and INVOICECATEGORY each have a matching REF string that carries
        /// no ModelDBAttribute. The stored value and its display text are set independently, and
        /// this class never fills one from the other.
        /// </summary>
        [ModelDBAttribute()]
        public int INVOICETYPE
        {
            get { return _invoicetype; }
            set { _invoicetype = value; }
        }

        //参照
        public string INVOICETYPEREF
        {
            get { return _invoicetyperef; }
            set { _invoicetyperef = value; }
        }

        [ModelDBAttribute()]
        public int BILLSTATUS
        {
            get { return _billstatus; }
            set { _billstatus = value; }
        }
        //参照
        public string BILLSTATUSREF
        {
            get { return _billstatusref; }
            set { _billstatusref = value; }
        }

        [ModelDBAttribute()]
        public string INVOICECATEGORY
        {
            get { return _invoicecategory; }
            set { _invoicecategory = value; }
        }
        //参照
        public string INVOICECATEGORYREF
        {
            get { return _invoicecategoryref; }
            set { _invoicecategoryref = value; }
        }

        /// <summary>
        /// The attribute here is written without parentheses. In C# that is the same as
        /// ModelDBAttribute() with no arguments, as on the neighbouring columns.
        /// </summary>
        [ModelDBAttribute]
        public decimal INVAMOUNT
        {
            get { return _invamount; }
            set { _invamount = value; }
        }

        /// <summary>
        /// AMOUNT, INVAMOUNT and OTCURRAMOUNT are separate decimals starting at zero. AMOUNTCAPITAL
        /// is a separate string, and nothing in this class derives it from AMOUNT.
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMOUNT
        {
            get { return _amount; }
            set { _amount = value; }
        }

        [ModelDBAttribute()]
        public decimal OTCURRAMOUNT
        {
            get { return _otcurramount; }
            set { _otcurramount = value; }
        }

        [ModelDBAttribute()]
        public string AMOUNTCAPITAL
        {
            get { return _amountcapital; }
            set { _amountcapital = value; }
        }

        /// <summary>
        /// The property is named EXCHANGERATE but reads and writes the field _rate. The JSON and
        /// attribute-facing name is EXCHANGERATE, not RATE.
        /// </summary>
        [ModelDBAttribute()]
        public decimal EXCHANGERATE
        {
            get { return _rate; }
            set { _rate = value; }
        }

        /// <summary>
        /// APPLICANT, APPLICANTNAME and APPLYTIME have no ModelDBAttribute and start as null. Any
        /// value here comes from callers.
        /// </summary>
        public string APPLICANT
        {
            get { return _applicant; }
            set { _applicant = value; }
        }

        public string APPLICANTNAME
        {
            get { return _applicantname; }
            set { _applicantname = value; }
        }

        public DateTime? APPLYTIME
        {
            get { return _applytime; }
            set { _applytime = value; }
        }

        [ModelDBAttribute()]
        public string INVOICEMAKETIME
        {
            get { return _invoicemaketime; }
            set { _invoicemaketime = value; }
        }

        /// <summary>
        /// OPERATOR is an attributed column, while OPERATORNAME below is not. The display name has
        /// to be supplied separately from the stored id.
        /// </summary>
        [ModelDBAttribute()]
        public string OPERATOR
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string OPERATORNAME
        {
            get { return _operatorname; }
            set { _operatorname = value; }
        }

        /// <summary>
        /// Attributed and nullable. A new instance already holds its construction time rather than
        /// null, so a null value here means something assigned null.
        /// </summary>
        [ModelDBAttribute()]
        public DateTime? OPERATETIME
        {
            get { return _operatetime; }
            set { _operatetime = value; }
        }


        [ModelDBAttribute()]
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }

        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        [ModelDBAttribute()]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        [ModelDBAttribute()]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        [ModelDBAttribute()]
        public string VESSELVOYAGE
        {
            get { return _vesselvoyage; }
            set { _vesselvoyage = value; }
        }

        [ModelDBAttribute()]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        [ModelDBAttribute()]
        public string POL
        {
            get { return _pol; }
            set { _pol = value; }
        }

        [ModelDBAttribute()]
        public string POD
        {
            get { return _pod; }
            set { _pod = value; }
        }

        [ModelDBAttribute()]
        public string CUSTRATENO
        {
            get { return _custrateno; }
            set { _custrateno = value; }
        }

        [ModelDBAttribute()]
        public string CUSTADDRTEL
        {
            get { return _custaddrtel; }
            set { _custaddrtel = value; }
        }

        [ModelDBAttribute()]
        public string CUSTBANK
        {
            get { return _custbank; }
            set { _custbank = value; }
        }

        [ModelDBAttribute()]
        public string BANK
        {
            get { return _bank; }
            set { _bank = value; }
        }

        [ModelDBAttribute()]
        public string ACCOUNT
        {
            get { return _account; }
            set { _account = value; }
        }

        [ModelDBAttribute()]
        public string LICENSECODE
        {
            get { return _licensecode; }
            set { _licensecode = value; }
        }

        [ModelDBAttribute()]
        public string TAXCODE
        {
            get { return _taxcode; }
            set { _taxcode = value; }
        }

        /// <summary>
        /// ISNEEDPRINT, ISNEEDFEE and ISDELETE are unattributed strings that start as null, not
        /// booleans. Checks against them must handle null as well as whatever text callers assign.
        /// </summary>
        public string ISNEEDPRINT
        {
            get { return _isneedprint; }
            set { _isneedprint = value; }
        }

        public string ISNEEDFEE
        {
            get { return _isneedfee; }
            set { _isneedfee = value; }
        }

        public string ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }

        /// <summary>
        /// DELETEOPERATOR, DELOPERATORNAME and DELETETIME have no attribute and start as null.
        /// </summary>
        public string DELETEOPERATOR
        {
            get { return _deleteoperator; }
            set { _deleteoperator = value; }
        }

        public string DELOPERATORNAME
        {
            get { return _deloperatorname; }
            set { _deloperatorname = value; }
        }

        public DateTime? DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }

        /// <summary>
        /// VOUCHERNO, NOSTL, FEEAMOUNT and VOUNO have no attribute and start as null. FEEAMOUNT is
        /// text, unlike the decimal amount columns, so numeric use needs parsing.
        /// </summary>
        public string VOUCHERNO
        {
            get { return _voucherno; }
            set { _voucherno = value; }
        }

        public string NOSTL
        {
            get { return _nostl; }
            set { _nostl = value; }
        }

        public string FEEAMOUNT
        {
            get { return _feeamount; }
            set { _feeamount = value; }
        }

        public string VOUNO
        {
            get { return _VOUNO; }
            set { _VOUNO = value; }
        }

        /// <summary>
        /// 查询单号字段名(理解为:)
        /// </summary>
        /// <returns>查询单号字段名(理解为:)</returns>
        public override string GetBillNoFieldName()
        {
            // Reports GID as the bill-number field even though a BILLNO column exists.
            return "GID";
        }
    }
}

/*
 * Holds one invoice record as a bill-head model that names ch_fee_invoice as its table. The class
 * carries only a JSON object attribute, so Newtonsoft's default opt-out mode serializes every
 * public property, tagged or not. Properties with the ModelDB attribute form the tagged set, with
 * GID flagged IsPrimary and IDENTITY. Untagged ones ride along as extra data: the *REF display
 * texts, applicant details, delete details, voucher numbers and FEEAMOUNT. Field initializers
 * supply every default, so the make date and operate time are fixed when the object is built, not
 * later.
 */
namespace CalbeRo.Areas.Account.Models.Chfee_Invoice
{
    using Newtonsoft.Json;
    using System;
    /// <summary>
    /// 对应表 ch_fee_invoice 发票
    /// </summary>
    [JsonObject]
    public class ChInvoice : HcUtility.Core.ModelObjectBillHead
    {
        public ChInvoice()
            : base()
        {
            // Runs after the base constructor, so this assignment replaces any table name the base
            // set, and each new instance targets ch_fee_invoice.
            this.TableName = "ch_fee_invoice";
        }
        /// <summary>
        /// Starts as an empty string, so a freshly built invoice has no key value until one is
        /// assigned.
        /// </summary>
        private string _gid = string.Empty;
        [HcUtility.Core.ModelDB(IsPrimary = true, MDBType = HcUtility.Core.ModelDBOprationType.IDENTITY)]
        public string GID { get { return _gid; } set { _gid = value; } }
        /// <summary>
        /// A new invoice reports the literal "*" as its bill number until one is set, so a test for
        /// a missing number must look for "*", not for empty or null.
        /// </summary>
        private string _billno = "*";
        [HcUtility.Core.ModelDB()]
        public string BILLNO { get { return _billno; } set { _billno = value; } }

        private string _customername;
        [HcUtility.Core.ModelDB()]
        public string CUSTOMERNAME { get { return _customername; } set { _customername = value; } }

        private string _actualcustomername;
        [HcUtility.Core.ModelDB()]
        public string ACTUALCUSTOMERNAME { get { return _actualcustomername; } set { _actualcustomername = value; } }
        /// <summary>
        /// CURRENCY and RECVCURR each default to "RMB" on their own; changing one leaves the other
        /// as it was.
        /// </summary>
        private string _currency = "RMB";
        [HcUtility.Core.ModelDB()]
        public string CURRENCY { get { return _currency; } set { _currency = value; } }

        private string _RECVCURR = "RMB";
        [HcUtility.Core.ModelDB()]
        public string RECVCURR { get { return _RECVCURR; } set { _RECVCURR = value; } }
        private string _invoiceno;
        [HcUtility.Core.ModelDB()]
        public string INVOICENO { get { return _invoiceno; } set { _invoiceno = value; } }

        private string _invoicecustname;
        [HcUtility.Core.ModelDB()]
        public string INVOICECUSTNAME { get { return _invoicecustname; } set { _invoicecustname = value; } }
        /// <summary>
        /// INVOICETYPE holds the numeric code, and the untagged INVOICETYPEREF beside it holds text
        /// for it. Nothing in this class keeps the two in step.
        /// </summary>
        private int _invoicetype = 0;
        [HcUtility.Core.ModelDB()]
        public int INVOICETYPE { get { return _invoicetype; } set { _invoicetype = value; } }
        private string _invoicetyperef = "";
        public string INVOICETYPEREF { get { return _invoicetyperef; } set { _invoicetyperef = value; } }
        /// <summary>
        /// BILLSTATUS starts at 0 with an empty BILLSTATUSREF. As with the type pair, the code and
        /// its text are set separately.
        /// </summary>
        private int _billstatus = 0;
        [HcUtility.Core.ModelDB()]
        public int BILLSTATUS { get { return _billstatus; } set { _billstatus = value; } }
        private string _billstatusref = "";
        public string BILLSTATUSREF { get { return _billstatusref; } set { _billstatusref = value; } }

        /// <summary>
        /// Held as a string, so the codes listed below compare as text such as "-1" or "2", not as
        /// numbers. The default "0" is the manual-invoicing case.
        /// </summary>
        private string _invoicecategory = "0";
        /// <summary>
        /// 数据类型
        /// -2:往账单,-1:其它付款申请单 0:手工开票
        /// 1:其它收款申请单 2:前台订单开票
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string INVOICECATEGORY { get { return _invoicecategory; } set { _invoicecategory = value; } }
        private string _invoicecategoryref = "";
        public string INVOICECATEGORYREF { get { return _invoicecategoryref; } set { _invoicecategoryref = value; } }

        /// <summary>
        /// 总金额
        /// </summary>
        private decimal _invamount = new decimal(0);
        /// <summary>
        /// INVAMOUNT, AMOUNT, OTCURRAMOUNT and EXCHANGERATE are independent values here. No total,
        /// tax or foreign-currency amount is computed from the others.
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public decimal INVAMOUNT { get { return _invamount; } set { _invamount = value; } }

        /// <summary>
        /// 金额--未税
        /// </summary>
        private decimal _amount = new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal AMOUNT { get { return _amount; } set { _amount = value; } }


        /// <summary>
        /// 开票金额_外币
        /// </summary>
        private decimal _otcurramount = new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal OTCURRAMOUNT { get { return _otcurramount; } set { _otcurramount = value; } }

        /// <summary>
        /// 开票金额大写
        /// </summary>
        private string _amountcapital = "";
        /// <summary>
        /// The capital-form text is stored as given; this class does not derive it from any amount
        /// field.
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string AMOUNTCAPITAL { get { return _amountcapital; } set { _amountcapital = value; } }


        /// <summary>
        /// _rate backs EXCHANGERATE despite the different name, and it stays zero until it is set.
        /// </summary>
        private decimal _rate = new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal EXCHANGERATE { get { return _rate; } set { _rate = value; } }

        /// <summary>
        /// The applicant fields carry no ModelDB attribute, unlike OPERATOR below.
        /// </summary>
        private string _applicant;
        public string APPLICANT { get { return _applicant; } set { _applicant = value; } }
        private string _applicantname;
        public string APPLICANTNAME { get { return _applicantname; } set { _applicantname = value; } }
        private DateTime? _applytime;
        public DateTime? APPLYTIME { get { return _applytime; } set { _applytime = value; } }

        /// <summary>
        /// Evaluated once per instance at construction from the local clock. It gives text in
        /// four-digit-year, two-digit-month, two-digit-day form, with no time part.
        /// </summary>
        private string _invoicemaketime = DateTime.Now.ToString("yyyy-MM-dd");
        [HcUtility.Core.ModelDB()]
        public string INVOICEMAKETIME { get { return _invoicemaketime; } set { _invoicemaketime = value; } }
        private string _operator;
        [HcUtility.Core.ModelDB()]
        public string OPERATOR { get { return _operator; } set { _operator = value; } }
        private string _operatorname;
        public string OPERATORNAME { get { return _operatorname; } set { _operatorname = value; } }
        /// <summary>
        /// Also captured at construction, but as a nullable DateTime that keeps the time of day,
        /// unlike the date-only text of INVOICEMAKETIME.
        /// </summary>
        private DateTime? _operatetime = DateTime.Now;
        [HcUtility.Core.ModelDB()]
        public DateTime? OPERATETIME { get { return _operatetime; } set { _operatetime = value; } }
        private string _companyid;
        [HcUtility.Core.ModelDB()]
        public string COMPANYID { get { return _companyid; } set { _companyid = value; } }
        private string _remark;
        [HcUtility.Core.ModelDB()]
        public string REMARK { get { return _remark; } set { _remark = value; } }
        /// <summary>
        /// These shipment fields are all tagged strings. ETD is text rather than a DateTime, so
        /// this class neither parses nor checks it.
        /// </summary>
        private string _bsno;
        [HcUtility.Core.ModelDB()]
        public string BSNO { get { return _bsno; } set { _bsno = value; } }
        private string _mblno;
        [HcUtility.Core.ModelDB()]
        public string MBLNO { get { return _mblno; } set { _mblno = value; } }
        private string _vesselvoyage;
        [HcUtility.Core.ModelDB()]
        public string VESSELVOYAGE { get { return _vesselvoyage; } set { _vesselvoyage = value; } }
        private string _etd;
        [HcUtility.Core.ModelDB()]
        public string ETD { get { return _etd; } set { _etd = value; } }
        private string _pol;
        [HcUtility.Core.ModelDB()]
        public string POL { get { return _pol; } set { _pol = value; } }
        private string _pod;
        [HcUtility.Core.ModelDB()]
        public string POD { get { return _pod; } set { _pod = value; } }
        private string _custrateno;
        [HcUtility.Core.ModelDB()]
        public string CUSTRATENO { get { return _custrateno; } set { _custrateno = value; } }

        /// <summary>
        /// The customer address, bank, account, licence and tax fields are tagged and have no
        /// defaults, so they read null until set.
        /// </summary>
        private string _custaddrtel;
        [HcUtility.Core.ModelDB()]
        public string CUSTADDRTEL { get { return _custaddrtel; } set { _custaddrtel = value; } }
        private string _custbank;
        [HcUtility.Core.ModelDB()]
        public string CUSTBANK { get { return _custbank; } set { _custbank = value; } }
        private string _bank;
        [HcUtility.Core.ModelDB()]
        public string BANK { get { return _bank; } set { _bank = value; } }
        private string _account;
        [HcUtility.Core.ModelDB()]
        public string ACCOUNT { get { return _account; } set { _account = value; } }
        private string _licensecode;
        [HcUtility.Core.ModelDB()]
        public string LICENSECODE { get { return _licensecode; } set { _licensecode = value; } }
        private string _taxcode;
        [HcUtility.Core.ModelDB()]
        public string TAXCODE { get { return _taxcode; } set { _taxcode = value; } }

        /// <summary>
        /// 是否打印发票
        /// </summary>
        private string _isneedprint;
        /// <summary>
        /// Both flags are untagged strings with no default, so each reads null until assigned.
        /// </summary>
        public string ISNEEDPRINT { get { return _isneedprint; } set { _isneedprint = value; } }
        /// <summary>
        /// 是否开费用明细
        /// </summary>
        private string _isneedfee;
        public string ISNEEDFEE { get { return _isneedfee; } set { _isneedfee = value; } }
        /// <summary>
        /// Deletion mark, deleting operator and time are all untagged.
        /// </summary>
        private string _isdelete;
        public string ISDELETE { get { return _isdelete; } set { _isdelete = value; } }
        private string _deleteoperator;
        public string DELETEOPERATOR { get { return _deleteoperator; } set { _deleteoperator = value; } }
        private string _deloperatorname;
        public string DELOPERATORNAME { get { return _deloperatorname; } set { _deloperatorname = value; } }
        private DateTime? _deletetime;
        public DateTime? DELETETIME { get { return _deletetime; } set { _deletetime = value; } }

        /// <summary>
        /// VOUCHERNO and VOUNO are separate untagged strings with no default.
        /// </summary>
        private string _voucherno;
        public string VOUCHERNO { get { return _voucherno; } set { _voucherno = value; } }
        private string _vouno;
        public string VOUNO { get { return _vouno; } set { _vouno = value; } }
        private string _nostl;
        public string NOSTL { get { return _nostl; } set { _nostl = value; } }

        /// <summary>
        /// Unlike the decimal amounts above, FEEAMOUNT is an untagged string, so any arithmetic on
        /// it needs a parse first.
        /// </summary>
        private string _feeamount;
        public string FEEAMOUNT { get { return _feeamount; } set { _feeamount = value; } }



    }
}

/*
 * Two data models over bill tables: ChSettlement maps the ch_fee_Settlement table and PAYRMBmb
 * maps ch_fee_Settlement_PAYRMB, and both derive from ModelObjectBillHead. Each constructor only
 * sets TableName. ChSettlement also overrides two base methods to name its bill-number column and
 * to return an empty string for the time-mark field. The public properties fall into two groups:
 * those marked with ModelDBAttribute (GID and PAYRMBmb's BILLNO are the ones flagged IsPrimary)
 * and unmarked ones such as the *REF texts and the AMOUNT totals. Json.NET serializes both groups,
 * since a bare [JsonObject] is opt-out. Every property is a plain get/set over a private field, so
 * the field initializers are the only defaults a new object gets.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.Areas.Account.Models.Chfee_Settlement
{
    //费销表
    [JsonObject]
    public class ChSettlement : ModelObjectBillHead
    {
        /// <summary>
        /// Nothing but TableName is set here, so every other value a new bill carries comes from
        /// the field initializers at the end of the class.
        /// </summary>
        public ChSettlement()
        {
            TableName = "ch_fee_Settlement";
        }

        /// <summary>
        /// The returned literal must match the BILLNO property name exactly; renaming the property
        /// without changing this string would put the two out of step.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BILLNO";
        }
        /// <summary>
        /// Returns an empty string instead of a column name, unlike GetBillNoFieldName, so no
        /// property of this class is reported as the time-mark field.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
        #region Field members 表字段


        /// <summary>
        /// GID is the only property here given explicit ReadWrite and IsPrimary settings; _gid
        /// starts as String.Empty, so a new object's key is empty until it is assigned.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value;  }
        }
        /// <summary>
        /// _billno starts as "*", so an unsaved bill shows "*" rather than null or empty; PAYRMBmb
        /// uses the same default.
        /// </summary>
        [ModelDBAttribute]
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value;}
        }
        [ModelDBAttribute]
        public DateTime? BILLDATE
        {
            get { return _billdate; }
            set { _billdate = value; }
        }
        /// <summary>
        /// SETTLEMODE and SETTLETYPE both default to 1 and their *REF texts to "", and no code here
        /// keeps a number and its text in step, so whoever sets one has to set the other.
        /// </summary>
        [ModelDBAttribute]
        public Int32 SETTLEMODE
        {
            get { return _settlemode; }
            set { _settlemode = value; }
        }
        string _settlemoderef = "";

        public string SETTLEMODEREF
        {
            get { return _settlemoderef; }
            set { _settlemoderef = value; }
        }
        /// <summary>
        /// _customername has no initializer, so CUSTOMERNAME is null on a new object, while most
        /// strings in this class start as "".
        /// </summary>
        string _customername;
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        [ModelDBAttribute]
        public Int32 SETTLETYPE
        {
            get { return _settletype; }
            set { _settletype = value; }
        }

        string _settletyperef = "";

        public string SETTLETYPEREF
        {
            get { return _settletyperef; }
            set { _settletyperef = value; }
        }
        /// <summary>
        /// Defaults to "RMB" from the _curr initializer.
        /// </summary>
        [ModelDBAttribute]
        public string CURR
        {
            get { return _curr; }
            set { _curr = value; }
        }

        /// <summary>
        /// AMOUNTRMB, AMOUNT, DOAMOUNT, AMOUNTUSD and AMOUNTOT carry no ModelDBAttribute, while the
        /// account and RATE columns around them do; all five start at 0 and still appear in the
        /// JSON.
        /// </summary>
        public decimal AMOUNTRMB
        {
            get { return _amountrmb; }
            set { _amountrmb = value; }
        }

        public decimal AMOUNT
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public decimal DOAMOUNT
        {
            get { return _doamount; }
            set { _doamount = value; }
        }
        [ModelDBAttribute]
        public string ACCOUNTRMB
        {
            get { return _accountrmb; }
            set { _accountrmb = value; }
        }

        string _account = "";
        public string ACCOUNT
        {
            get { return _account; }
            set { _account = value; }
        }
        string _accountref = "";
        public string ACCOUNTREF
        {
            get { return _accountref; }
            set { _accountref = value; }
        }
        /// <summary>
        /// RATE starts at 0, while the five *_RATE properties further down start at 1. On a fresh
        /// object, 100 multiplied by RATE gives 0, but 100 multiplied by ACCOUNTS_RATE stays 100.
        /// </summary>
        [ModelDBAttribute]
        public decimal RATE
        {
            get { return _rate; }
            set { _rate = value; }
        }

        public decimal AMOUNTUSD
        {
            get { return _amountusd; }
            set { _amountusd = value; }
        }

        public decimal AMOUNTOT
        {
            get { return _amountot; }
            set { _amountot = value; }
        }
        [ModelDBAttribute]
        public string ACCOUNTUSD
        {
            get { return _accountusd; }
            set { _accountusd = value; }
        }
        [ModelDBAttribute]
        public int BILLTYPE
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        [ModelDBAttribute]
        public string VOUCHERNO
        {
            get { return _voucherno; }
            set { _voucherno = value; }
        }
        [ModelDBAttribute]
        public string SETTLEUSER
        {
            get { return _settleuser; }
            set { _settleuser = value; }
        }
        public string SETTLEUSERREF
        {
            get { return _settleuserref; }
            set { _settleuserref = value; }
        }
        /// <summary>
        /// SETTLETIME and CREATETIME are strings that default to "", while BILLDATE and AUDITTIME
        /// are DateTime? values that default to null, so dates on this bill arrive in two different
        /// shapes.
        /// </summary>
        [ModelDBAttribute]
        public string SETTLETIME
        {
            get { return _settletime; }
            set { _settletime = value; }
        }
        string _bs_customername = string.Empty;
        public string BS_CUSTOMERNAME
        {
            get { return _bs_customername; }
            set { _bs_customername = value; }
        }
        /// <summary>
        /// AUDITUSER and AUDITTIME have no ModelDBAttribute; they start as "" and null.
        /// </summary>
        public string AUDITUSER
        {
            get { return _audituser; }
            set { _audituser = value; }
        }

        public DateTime? AUDITTIME
        {
            get { return _audittime; }
            set { _audittime = value; }
        }
        /// <summary>
        /// BILLSTATUS starts at 2 and BILLSTATUSREF starts as "未锁定", and neither is derived from
        /// the other, so changing BILLSTATUS leaves the text as it was.
        /// </summary>
        [ModelDBAttribute]
        public Int32 BILLSTATUS
        {
            get { return _billstatus; }
            set { _billstatus = value; }
        }

        string _billstatusref = "未锁定";
        public string BILLSTATUSREF
        {
            get { return _billstatusref; }
            set { _billstatusref = value; }
        }

        /// <summary>
        /// A plain bool with no attribute that is false by default; Json.NET still writes it out.
        /// </summary>
        bool _isexport;
        public bool ISEXPORT
        {
            get { return _isexport; }
            set { _isexport = value; }
        }
        /// <summary>
        /// _FINANCIALVOUCHER has no initializer, so this property reads as null until it is set.
        /// </summary>
        [ModelDBAttribute]
        public string FINANCIALVOUCHER
        {
            get { return _FINANCIALVOUCHER; }
            set { _FINANCIALVOUCHER = value; }
        }

        string _remark;
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        [ModelDBAttribute]
        public string STLCATEGROY
        {
            get { return _stlcategroy; }
            set { _stlcategroy = value; }
        }

        string _companyid;
        [ModelDBAttribute]
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }
        /// <summary>
        /// The backing fields _custbank and _custaccount are declared after these two properties,
        /// which C# allows; both start as null.
        /// </summary>
        [ModelDBAttribute]
        public string CUSTBANK
        {
            get { return _custbank; }
            set { _custbank = value; }
        }
        [ModelDBAttribute]
        public string CUSTACCOUNT
        {
            get { return _custaccount; }
            set { _custaccount = value; }
        }
        string _custbank;
        string _custaccount;

        /// <summary>
        /// VOUNO has no attribute and starts as null, and it is kept apart from the attributed
        /// VOUCHERNO, which starts as "".
        /// </summary>
        string _vouno;
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }
        // 结算币种
        [ModelDBAttribute]
        public String ACCOUNTS_CURRENCY
        {
            // The five groups ACCOUNTS, PREPAY, AHSR, FINANCIAL and ADVANCE each hold a currency
            // string, a rate and a money value, defaulting to "", 1 and 0, and nothing here links
            // the three values together.
            get { return _account_currency; }
            set { _account_currency = value; }
        }

        // 结算费率
        [ModelDBAttribute]
        public decimal ACCOUNTS_RATE
        {
            get { return _account_rate; }
            set { _account_rate = value; }
        }

        // 结算金额
        [ModelDBAttribute]
        public decimal ACCOUNTS_MONEY
        {
            get { return _account_money; }
            set { _account_money = value; }
        }
        // 预付款币种
        [ModelDBAttribute]
        public String PREPAY_CURRENCY
        {
            get { return _prepay_currency; }
            set { _prepay_currency = value; }
        }

        // 预付款汇率
        [ModelDBAttribute]
        public decimal PREPAY_RATE
        {
            get { return _prepay_rate; }
            set { _prepay_rate = value; }
        }

        // 预付款金额
        [ModelDBAttribute]
        public decimal PREPAY_MONEY
        {
            get { return _prepay_money; }
            set { _prepay_money = value; }
        }
        /// <summary>
        /// 相对于invoice产生工厂帐变更前的预付款金额
        /// </summary>
        public decimal OLDPREPAY_MONEY
        {
            // OLDPREPAY_MONEY has no attribute and starts at 0, and no code in this class copies
            // PREPAY_MONEY into it.
            get { return _oldprepay_money; }
            set { _oldprepay_money = value; }
        }
        // 保险及附加币种
        [ModelDBAttribute]
        public String AHSR_CURRENCY
        {
            get { return _ahsr_currency; }
            set { _ahsr_currency = value; }
        }

        // 保险及附加汇率
        [ModelDBAttribute]
        public decimal AHSR_RATE
        {
            get { return _ahsr_rate; }
            set { _ahsr_rate = value; }
        }

        // 保险及附加金额
        [ModelDBAttribute]
        public decimal AHSR_MONEY
        {
            get { return _ahsr_money; }
            set { _ahsr_money = value; }
        }
        // 财务费用扣除币种
        [ModelDBAttribute]
        public String FINANCIAL_CURRENCY
        {
            get { return _FINANCIAL_currency; }
            set { _FINANCIAL_currency = value; }
        }

        // 财务费用扣除费率
        [ModelDBAttribute]
        public decimal FINANCIAL_RATE
        {
            get { return _FINANCIAL_rate; }
            set { _FINANCIAL_rate = value; }
        }

        // 财务费用扣除金额
        [ModelDBAttribute]
        public decimal FINANCIAL_MONEY
        {
            get { return _FINANCIAL_money; }
            set { _FINANCIAL_money = value; }
        }
        // 预付款货款扣除币种
        [ModelDBAttribute]
        public String ADVANCE_CURRENCY
        {
            get { return _ADVANCE_currency; }
            set { _ADVANCE_currency = value; }
        }

        // 预付款货款扣除费率
        [ModelDBAttribute]
        public decimal ADVANCE_RATE
        {
            get { return _ADVANCE_rate; }
            set { _ADVANCE_rate = value; }
        }

        // 预付款货款扣除金额
        [ModelDBAttribute]
        public decimal ADVANCE_MONEY
        {
            get { return _ADVANCE_money; }
            set { _ADVANCE_money = value; }
        }
        /// <summary>
        /// NOINVOICE, FEEAMOUNT and PAYBILLNO are unattributed strings that start as "". FEEAMOUNT
        /// is text rather than a decimal, so any arithmetic on it needs parsing first.
        /// </summary>
        string _noinvoice = "";
        public string NOINVOICE
        {
            get { return _noinvoice; }
            set { _noinvoice = value; }
        }
        string _feeamount = "";
        public string FEEAMOUNT
        {
            get { return _feeamount; }
            set { _feeamount = value; }
        }
        string _paybill = "";
        public string PAYBILLNO
        {
            get { return _paybill; }
            set { _paybill = value; }
        }
        string _createuser = "";
        [ModelDBAttribute]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }
        /// <summary>
        /// CREATEUSER carries ModelDBAttribute but CREATEUSERREF does not, which is the same split
        /// as SETTLEUSER and SETTLEUSERREF.
        /// </summary>
        string _createuserref = "";
        public string CREATEUSERREF
        {
            get { return _createuserref; }
            set { _createuserref = value; }
        }
        [ModelDBAttribute]
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        #endregion
        #region Private member hold variable
        /// <summary>
        /// These initializers are the only defaults a new ChSettlement gets, because the
        /// constructor sets nothing else; changing one changes what every unsaved bill starts with.
        /// </summary>
        string _gid = String.Empty;
        string _billno = "*";
        DateTime? _billdate = null;
        int _settlemode = 1;
        int _settletype = 1;
        string _curr = "RMB";
        decimal _amount = 0;
        decimal _doamount = 0;
        decimal _amountrmb = 0;
        string _accountrmb = "";
        decimal _rate = 0;
        decimal _amountusd = 0;
        string _accountusd = "";
        decimal _amountot = 0;
        int _billtype = 1;
        string _voucherno = "";
        string _settleuser = "";
        string _settleuserref = "";
        string _settletime = "";
        string _audituser = "";
        DateTime? _audittime = null;
        int _billstatus = 2;
        string _FINANCIALVOUCHER;
        string _stlcategroy = "";
        string _createtime = "";
        String _account_currency = "";
        decimal _account_rate = 1;
        decimal _account_money = 0;

        String _prepay_currency = "";
        decimal _prepay_rate = 1;
        decimal _prepay_money = 0;
        decimal _oldprepay_money = 0;

        String _ahsr_currency = "";
        decimal _ahsr_rate = 1;
        decimal _ahsr_money = 0;

        String _FINANCIAL_currency = "";
        decimal _FINANCIAL_rate = 1;
        decimal _FINANCIAL_money = 0;

        String _ADVANCE_currency = "";
        decimal _ADVANCE_rate = 1;
        decimal _ADVANCE_money = 0;

        #endregion

    }


    // 实付帐数据模型
    [JsonObject]
    public class PAYRMBmb : ModelObjectBillHead
    {
        /// <summary>
        /// Sets TableName to ch_fee_Settlement_PAYRMB. Unlike ChSettlement, this class overrides
        /// neither GetBillNoFieldName nor GetTimeMarkFieldName.
        /// </summary>
        public PAYRMBmb()
        {
            TableName = "ch_fee_Settlement_PAYRMB";
        }
        #region Field members 表字段
        /// <summary>
        /// BILLNO is the primary key here and has the same name that ChSettlement returns from
        /// GetBillNoFieldName; it also defaults to "*".
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value; }
        }
        /// <summary>
        /// Amount, SXF and DHF are strings, not decimals, and each defaults to "0.0". Callers must
        /// parse them before doing arithmetic, because adding two defaults with + gives "0.00.0",
        /// not 0.
        /// </summary>
        [ModelDBAttribute]
        public string Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
        [ModelDBAttribute]
        public string SXF
        {
            get { return _SXF; }
            set { _SXF = value; }
        }
        [ModelDBAttribute]
        public string DHF
        {
            get { return _DHF; }
            set { _DHF = value; }
        }
        #endregion
        #region Private member hold variable
        private string _billno = "*";
        private string _Amount = "0.0";
        private string _SXF = "0.0";
        private string _DHF = "0.0";
        #endregion

    }
}

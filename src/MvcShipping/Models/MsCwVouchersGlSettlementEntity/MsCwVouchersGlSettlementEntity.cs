/*
 * Holds one settlement record, bound by its constructor to the table name ch_fee_Settlement and
 * derived from ModelObjectBillHead. Unlike the fee entity it mixes strings, nullable DateTime
 * values, int codes, decimal amounts and rates, and a bool. Properties split into two sets: those
 * marked [ModelDB], and companion values without the attribute. The companions include the *REF
 * display texts, the AMOUNT, DOAMOUNT, AMOUNTRMB and AMOUNTUSD sums, the audit fields and
 * ISEXPORT. Five currency groups (ACCOUNTS, PREPAY, AHSR, FINANCIAL, ADVANCE) each pair a currency
 * string with a rate defaulting to 1 and a money value defaulting to 0.
 */
using System;



using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCwVouchersGlSettlementEntity
{
    [Newtonsoft.Json.JsonObject]
    public class MsCwVouchersGlSettlementEntity : ModelObjectBillHead
    {
        public MsCwVouchersGlSettlementEntity()
        {
            // Every instance reports the fixed table name ch_fee_Settlement unless TableName is
            // reassigned after construction.
            TableName = "ch_fee_Settlement";
        }

        /// <summary>
        /// The key starts as string.Empty and carries IsPrimary. GetBillNoFieldName returns this
        /// property's name.
        /// </summary>
        private string _gid = string.Empty;

        [ModelDB(MDBType = ModelDBOprationType.KeyHasValue, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// BILLNO starts as "*", not empty. Code that treats an empty bill number as unset will not
        /// see a fresh object as blank.
        /// </summary>
        private string _billno = "*";

        [ModelDB]
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// BILLDATE is a nullable DateTime that stays null until assigned. SETTLETIME and
        /// CREATETIME, by contrast, are strings.
        /// </summary>
        private DateTime? _billdate = null;

        [ModelDB]
        public DateTime? BILLDATE
        {
            get { return _billdate; }
            set { _billdate = value; }
        }

        /// <summary>
        /// The mode code defaults to 1. SETTLEMODEREF beside it is a separate string, so changing
        /// the code does not update the text.
        /// </summary>
        private int _settlemode = 1;

        [ModelDB]
        public int SETTLEMODE
        {
            get { return _settlemode; }
            set { _settlemode = value; }
        }

       

        private string _settlemoderef = "";

        public string SETTLEMODEREF
        {
            get { return _settlemoderef; }
            set { _settlemoderef = value; }
        }
        
        /// <summary>
        /// This field and several below (FINANCIALVOUCHER, REMARK, COMPANYID, CUSTBANK,
        /// CUSTACCOUNT, VOUNO) have no initializer. They start as null rather than "", so callers
        /// must handle null.
        /// </summary>
        private string _customername;

        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        
        /// <summary>
        /// SETTLETYPE defaults to 0, while SETTLEMODE and BILLTYPE default to 1.
        /// </summary>
        private int _settletype = 0;

        [ModelDB]
        public int SETTLETYPE
        {
            get { return _settletype; }
            set { _settletype = value; }
        }

        private string _settletyperef = "";

        public string SETTLETYPEREF
        {
            get { return _settletyperef; }
            set { _settletyperef = value; }
        }

        private string _curr = "";

        [ModelDB]
        public string CURR
        {
            get { return _curr; }
            set { _curr = value; }
        }

        private decimal _amount = (decimal)0;//原币

        /// <summary>
        /// AMOUNT and DOAMOUNT have no [ModelDB] attribute, unlike CURR and RATE around them.
        /// </summary>
        public decimal AMOUNT
        {
            get { return _amount; }
            set { _amount = value; }
        }
        
        private decimal _doamount = (decimal)0;//本位币

        public decimal DOAMOUNT
        {
            get { return _doamount; }
            set { _doamount = value; }
        }
        
        private string _account = "";//科目_原币

        public string ACCOUNT
        {
            get { return _account; }
            set { _account = value; }
        }

        private string _accountref = "";//科目中文名称

        public string ACCOUNTREF
        {
            get { return _accountref; }
            set { _accountref = value; }
        }
     
        /// <summary>
        /// The amounts are plain decimals with no calculation in the setters. Setting AMOUNT to 100
        /// and RATE to 7 leaves AMOUNTRMB and AMOUNTUSD at 0 until they are assigned directly.
        /// </summary>
        private decimal _amountrmb = (decimal)0;//合计_人民币

        public decimal AMOUNTRMB
        {
            get { return _amountrmb; }
            set { _amountrmb = value; }
        }
        
        
        private string _accountrmb = "";//科目_人民币

        [ModelDB]
        public string ACCOUNTRMB
        {
            get { return _accountrmb; }
            set { _accountrmb = value; }
        }
        

        /// <summary>
        /// RATE starts at 0, whereas every rate in the five currency groups below starts at 1.
        /// </summary>
        private decimal _rate = (decimal)0;//"兑换比率"

        [ModelDB]
        public decimal RATE
        {
            get { return _rate; }
            set { _rate = value; }
        }
        
        private decimal _amountusd = (decimal)0;//"美元折美金"

        public decimal AMOUNTUSD
        {
            get { return _amountusd; }
            set { _amountusd = value; }
        }

        private string _accountusd = "";//科目_美元

        [ModelDB]
        public string ACCOUNTUSD
        {
            get { return _accountusd; }
            set { _accountusd = value; }
        }

        /// <summary>
        /// BILLTYPE defaults to 1. BILLTYPENAME is an unattributed string that is not derived from
        /// the code.
        /// </summary>
        private int _billtype = 1;

        [ModelDB]
        public int BILLTYPE
        {
            get { return _billtype; }
            set { _billtype = value; }
        }

        private string _BILLTYPENAME = "";

        public string BILLTYPENAME
        {
            get { return _BILLTYPENAME; }
            set { _BILLTYPENAME = value; }
        }
        
        private string _voucherno = "";

        [ModelDB]
        public string VOUCHERNO
        {
            get { return _voucherno; }
            set { _voucherno = value; }
        }
       
        private string _settleuser = "";

        [ModelDB]
        public string SETTLEUSER
        {
            get { return _settleuser; }
            set { _settleuser = value; }
        }

        private string _settleuserref = "";

        public string SETTLEUSERREF
        {
            get { return _settleuserref; }
            set { _settleuserref = value; }
        }
        
        /// <summary>
        /// SETTLETIME is stored as text, while BILLDATE and AUDITTIME are DateTime? values, so
        /// comparisons differ by type.
        /// </summary>
        private string _settletime = "";

        [ModelDB]
        public string SETTLETIME
        {
            get { return _settletime; }
            set { _settletime = value; }
        }

        /// <summary>
        /// AUDITUSER and AUDITTIME carry no [ModelDB] attribute. They are plain state on the object
        /// alongside the attributed columns.
        /// </summary>
        private string _audituser = "";

        public string AUDITUSER
        {
            get { return _audituser; }
            set { _audituser = value; }
        }

        private DateTime? _audittime = null;

        public DateTime? AUDITTIME
        {
            get { return _audittime; }
            set { _audittime = value; }
        }

        private int _billstatus = 2;//0登账 1在制 2锁定

        /// <summary>
        /// The setter accepts any int. Nothing here limits BILLSTATUS to the codes listed in the
        /// field's comment.
        /// </summary>
        [ModelDB]
        public int BILLSTATUS
        {
            get { return _billstatus; }
            set { _billstatus = value; }
        }

        private string _billstatusref = "未锁定";

        /// <summary>
        /// BILLSTATUSREF is a separate unattributed string and is not recomputed when BILLSTATUS
        /// changes.
        /// </summary>
        public string BILLSTATUSREF
        {
            get { return _billstatusref; }
            set { _billstatusref = value; }
        }

        /// <summary>
        /// ISEXPORT is an unattributed bool that starts false. It is still a public property, so
        /// JSON output includes it.
        /// </summary>
        private bool _isexport = false;

        public bool ISEXPORT
        {
            get { return _isexport; }
            set { _isexport = value; }
        }


        private string _FINANCIALVOUCHER;//传票接口返回结果表

        [ModelDB]
        public string FINANCIALVOUCHER
        {
            get { return _FINANCIALVOUCHER; }
            set { _FINANCIALVOUCHER = value; }
        }
        
        private string _remark;

        [ModelDB]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _companyid;

        [ModelDB]
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }
        
        private string _custbank;

        [ModelDB]
        public string CUSTBANK
        {
            get { return _custbank; }
            set { _custbank = value; }
        }

        private string _custaccount;

        [ModelDB]
        public string CUSTACCOUNT
        {
            get { return _custaccount; }
            set { _custaccount = value; }
        }

        private string _vouno;

        /// <summary>
        /// VOUNO is unattributed and starts null. It is a separate value from the attributed
        /// VOUCHERNO.
        /// </summary>
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }


        /// <summary>
        /// The ACCOUNTS group pairs a currency, a rate starting at 1 and a money value starting at
        /// 0. A fresh object thus holds a neutral rate and a zero amount, not a zero rate.
        /// </summary>
        private string _account_currency = "";

        [ModelDB]
        public string ACCOUNTS_CURRENCY
        {
            get { return _account_currency; }
            set { _account_currency = value; }
        }

        private decimal _account_rate = (decimal)1;

        [ModelDB]
        public decimal ACCOUNTS_RATE
        {
            get { return _account_rate; }
            set { _account_rate = value; }
        }

        private decimal _account_money = (decimal)0;

        [ModelDB]
        public decimal ACCOUNTS_MONEY
        {
            get { return _account_money; }
            set { _account_money = value; }
        }



        private string _prepay_currency = "";

        [ModelDB]
        public string PREPAY_CURRENCY
        {
            get { return _prepay_currency; }
            set { _prepay_currency = value; }
        }

        private decimal _prepay_rate = (decimal)1;

        [ModelDB]
        public decimal PREPAY_RATE
        {
            get { return _prepay_rate; }
            set { _prepay_rate = value; }
        }

        private decimal _prepay_money = (decimal)0;

        [ModelDB]
        public decimal PREPAY_MONEY
        {
            get { return _prepay_money; }
            set { _prepay_money = value; }
        }

        /// <summary>
        /// OLDPREPAY_MONEY is unattributed and independent of PREPAY_MONEY. It holds an earlier
        /// prepay amount only if a caller stores one there.
        /// </summary>
        private decimal _oldprepay_money = (decimal)0;

        public decimal OLDPREPAY_MONEY
        {
            get { return _oldprepay_money; }
            set { _oldprepay_money = value; }
        }

        /// <summary>
        /// The AHSR group follows the same pattern: an empty currency, a rate of 1 and money of 0
        /// until set.
        /// </summary>
        private string _ahsr_currency = "";

        [ModelDB]
        public string AHSR_CURRENCY
        {
            get { return _ahsr_currency; }
            set { _ahsr_currency = value; }
        }

        private decimal _ahsr_rate = (decimal)1;

        [ModelDB]
        public decimal AHSR_RATE
        {
            get { return _ahsr_rate; }
            set { _ahsr_rate = value; }
        }

        private decimal _ahsr_money = (decimal)0;

        [ModelDB]
        public decimal AHSR_MONEY
        {
            get { return _ahsr_money; }
            set { _ahsr_money = value; }
        }

        /// <summary>
        /// The FINANCIAL group uses the same defaults. None of its values is tied to the
        /// FINANCIALVOUCHER text above.
        /// </summary>
        private string _FINANCIAL_currency = "";

        [ModelDB]
        public string FINANCIAL_CURRENCY
        {
            get { return _FINANCIAL_currency; }
            set { _FINANCIAL_currency = value; }
        }

        private decimal _FINANCIAL_rate = (decimal)1;

        [ModelDB]
        public decimal FINANCIAL_RATE
        {
            get { return _FINANCIAL_rate; }
            set { _FINANCIAL_rate = value; }
        }

        private decimal _FINANCIAL_money = (decimal)0;

        [ModelDB]
        public decimal FINANCIAL_MONEY
        {
            get { return _FINANCIAL_money; }
            set { _FINANCIAL_money = value; }
        }

        /// <summary>
        /// The ADVANCE group is the last currency triple and follows the same 1 and 0 defaults.
        /// </summary>
        private string _ADVANCE_currency = "";

        [ModelDB]
        public string ADVANCE_CURRENCY
        {
            get { return _ADVANCE_currency; }
            set { _ADVANCE_currency = value; }
        }

        private decimal _ADVANCE_rate = (decimal)1;

        [ModelDB]
        public decimal ADVANCE_RATE
        {
            get { return _ADVANCE_rate; }
            set { _ADVANCE_rate = value; }
        }

        private decimal _ADVANCE_money = (decimal)0;

        [ModelDB]
        public decimal ADVANCE_MONEY
        {
            get { return _ADVANCE_money; }
            set { _ADVANCE_money = value; }
        }

        private decimal _noinvoice = (decimal)0;

        /// <summary>
        /// NOINVOICE is an unattributed decimal starting at 0, and no other property here sets it.
        /// </summary>
        public decimal NOINVOICE
        {
            get { return _noinvoice; }
            set { _noinvoice = value; }
        }

        private string _createuser = "";

        [ModelDB]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        private string _createuserref = "";

        /// <summary>
        /// CREATEUSERREF is display text kept beside the attributed CREATEUSER. Setting one does
        /// not fill the other.
        /// </summary>
        public string CREATEUSERREF
        {
            get { return _createuserref; }
            set { _createuserref = value; }
        }

        private string _createtime = "";

        [ModelDB]
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// Returns the literal "GID", the same property marked IsPrimary at the top of this class.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}

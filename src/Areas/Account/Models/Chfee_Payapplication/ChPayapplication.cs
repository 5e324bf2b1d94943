/*
 * Models a payment application as a bill-head object on ch_fee_payapplication, the same table the
 * edit model targets, but keyed by GID rather than BILLNO. ModelDB-tagged properties form the core
 * record. Untagged ones carry display texts, settlement and audit details, balances used for
 * budget offset, and three flat slots of fee name, currency, rate and amount, all kept as strings.
 * The initializers describe a new, unsubmitted application: status 1 with text "未提交", settle type
 * 1, invoice flag "否" and zero amounts.
 */
namespace CalbeRo.Areas.Account.Models.Chfee_Payapplication
{
    using Newtonsoft.Json;
    using System;
    [JsonObject]
    public class ChPayapplication : HcUtility.Core.ModelObjectBillHead
    {
        public ChPayapplication()
            : base()
        {
            // Runs after the base constructor, so every instance targets ch_fee_payapplication.
            this.TableName = "ch_fee_payapplication";
        }
        public string GetTimeMarkFieldName()
        {
            return "";
        }
        /// <summary>
        /// GID is the IsPrimary IDENTITY key here and starts empty. BILLNO below is only a tagged
        /// field with a "*" default.
        /// </summary>
        private string _gid = string.Empty;
        [HcUtility.Core.ModelDB(IsPrimary = true, MDBType = HcUtility.Core.ModelDBOprationType.IDENTITY)]
        public string GID { get { return _gid; } set { _gid = value; } }
        private string _billno = "*";
        [HcUtility.Core.ModelDB()]
        public string BILLNO { get { return _billno; } set { _billno = value; } }
        /// <summary>
        /// Defaults to 1, with BILLSTATUSREF set to "未提交" to match. Later changes to either one do
        /// not update the other.
        /// </summary>
        private int _billstatus = 1;
        [HcUtility.Core.ModelDB()]
        public int BILLSTATUS { get { return _billstatus; } set { _billstatus = value; } }
        private string _customername;
        [HcUtility.Core.ModelDB()]
        public string CUSTOMERNAME { get { return _customername; } set { _customername = value; } }
        /// <summary>
        /// The property comes before its backing field _paytype, which is declared further down and
        /// defaults to an empty string. Field order does not affect it.
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PAYTYPE { get { return _paytype; } set { _paytype = value; } }
        private string _billstatusref = "未提交";
        public string BILLSTATUSREF { get { return _billstatusref; } set { _billstatusref = value; } }
        /// <summary>
        /// ISINVOICE is untagged display text, so it is serialized to JSON but is outside the
        /// tagged set.
        /// </summary>
        private string _isinvoice = "否";
        public string ISINVOICE { get { return _isinvoice; } set { _isinvoice = value; } }

        private string _chequepayable;
        [HcUtility.Core.ModelDB()]
        public string CHEQUEPAYABLE { get { return _chequepayable; } set { _chequepayable = value; } }

        /// <summary>
        /// SETTLETYPE defaults to 1 while SETTLETYPEREF starts empty, so the code has no text until
        /// something fills it.
        /// </summary>
        private int _settletype = 1;
        [HcUtility.Core.ModelDB()]
        public int SETTLETYPE { get { return _settletype; } set { _settletype = value; } }
        private string _settletyperef = "";
        public string SETTLETYPEREF { get { return _settletyperef; } set { _settletyperef = value; } }
        private string _paytype = "";//收款方式
        /// <summary>
        /// The transfer date is kept as a string that starts empty, not as a DateTime.
        /// </summary>
        private string _payabletime="";//转账日期
        [HcUtility.Core.ModelDB()]
        public string PAYABLETIME { get { return _payabletime; } set { _payabletime = value; } }
        /// <summary>
        /// CURR defaults to an empty string here, unlike the invoice model's "RMB".
        /// </summary>
        private string _curr = "";
        [HcUtility.Core.ModelDB()]
        public string CURR { get { return _curr; } set { _curr = value; } }
        /// <summary>
        /// AMOUNTRMB and AMOUNTUSD are tagged, but the RATE between them is not. No code here
        /// derives one amount from the other and the rate.
        /// </summary>
        private decimal _amountrmb =new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal AMOUNTRMB { get { return _amountrmb; } set { _amountrmb = value; } }
        private decimal _rate =new decimal(0);
        public decimal RATE { get { return _rate; } set { _rate = value; } }

        private decimal _amountusd =new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal AMOUNTUSD { get { return _amountusd; } set { _amountusd = value; } }

        /// <summary>
        /// 预算人民币:用于手工创建申请单时使用(自动生成时预算金额为0)
        /// </summary>
        private decimal _preamountrmb =new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal PREAMOUNTRMB { get { return _preamountrmb; } set { _preamountrmb = value; } }

        /// <summary>
        /// 用于手工创建申请单时使用
        /// </summary>
        private decimal _preamountusd = new decimal(0);
        [HcUtility.Core.ModelDB()]
        public decimal PREAMOUNTUSD { get { return _preamountusd; } set { _preamountusd = value; } }


        /// <summary>
        /// 余款人民币:新增字段,用于冲预算.
        /// </summary>
        private decimal _balamountrmb =new decimal(0);
        public decimal BALAMOUNTRMB { get { return _balamountrmb; } set { _balamountrmb = value; } }

        /// <summary>
        /// 余款美金:新增字段,用于冲预算.
        /// </summary>
        private decimal _balamountusd = new decimal(0) ;
        public decimal BALAMOUNTUSD { get { return _balamountusd; } set { _balamountusd = value; } }

        /// <summary>
        /// AMOUNTOT and the three settlement values are untagged decimals that start at zero.
        /// </summary>
        private decimal _amountot =new decimal(0);
        public decimal AMOUNTOT { get { return _amountot; } set { _amountot = value; } }

        private decimal _settlermb = new decimal(0);
        public decimal SETTLERMB { get { return _settlermb; } set { _settlermb = value; } }
        private decimal _settleusd = new decimal(0);
        public decimal SETTLEUSD { get { return _settleusd; } set { _settleusd = value; } }
        private decimal _settlerate =new decimal(0);
        public decimal SETTLERATE { get { return _settlerate; } set { _settlerate = value; } }

        /// <summary>
        /// APPLICANT is tagged, but APPLICANTNAME is not; the name starts as an empty string rather
        /// than null.
        /// </summary>
        private string _applicant;
        [HcUtility.Core.ModelDB()]
        public string APPLICANT { get { return _applicant; } set { _applicant = value; } }
        private string _applicantname = "";
        public string APPLICANTNAME { get { return _applicantname; } set { _applicantname = value; } }
        /// <summary>
        /// Both times are tagged nullable values with no default, so they stay null until set. This
        /// differs from the invoice model, which stamps its operate time at construction.
        /// </summary>
        private DateTime? _applytime;
        [HcUtility.Core.ModelDB()]
        public DateTime? APPLYTIME { get { return _applytime; } set { _applytime = value; } }
        private DateTime? _entertime;
        [HcUtility.Core.ModelDB()]
        public DateTime? ENTERTIME { get { return _entertime; } set { _entertime = value; } }

        /// <summary>
        /// The settlement and audit user and time fields are untagged and have no defaults.
        /// </summary>
        private string _settleuser;
        public string SETTLEUSER { get { return _settleuser; } set { _settleuser = value; } }
        private DateTime? _settletime;
        public DateTime? SETTLETIME { get { return _settletime; } set { _settletime = value; } }
        private string _audiuser;
        public string AUDITUSER { get { return _audiuser; } set { _audiuser = value; } }
        private DateTime? _auditime;
        public DateTime? AUDITTIME { get { return _auditime; } set { _auditime = value; } }

        /// <summary>
        /// _invno is declared here, but its INVNO property sits after INVDATE. Both are tagged
        /// strings that start empty.
        /// </summary>
        private string _invno = "";//发票号

        private string _invdate = "";//发票日期
        [HcUtility.Core.ModelDB()]
        public string INVDATE { get { return _invdate; } set { _invdate = value; } }
        [HcUtility.Core.ModelDB()]
        public string INVNO { get { return _invno; } set { _invno = value; } }
        /// <summary>
        /// The receiving and paying accounts are stored as tagged references. The bank name,
        /// account number and paying company beside them are untagged texts, so nothing here keeps
        /// them consistent with those references.
        /// </summary>
        private string _CUSTACCOUNTGID = "";//受款账户名
        [HcUtility.Core.ModelDB()]
        public string CUSTACCOUNTGID { get { return _CUSTACCOUNTGID; } set { _CUSTACCOUNTGID = value; } }
        private string _CUSTBANKNAME = "";//银行名称
        public string CUSTBANKNAME { get { return _CUSTBANKNAME; } set { _CUSTBANKNAME = value; } }
        private string _CUSTACCOUNT = "";//银行账号
        public string CUSTACCOUNT { get { return _CUSTACCOUNT; } set { _CUSTACCOUNT = value; } }
        private string _PAYACCOUNTGID = "";//支付账户名
        [HcUtility.Core.ModelDB()]
        public string PAYACCOUNTGID { get { return _PAYACCOUNTGID; } set { _PAYACCOUNTGID = value; } }
        private string _PAYCOMPANY = "";//付款公司
        public string PAYCOMPANY { get { return _PAYCOMPANY; } set { _PAYCOMPANY = value; } }
        private string _PAYBANK = string.Empty;//兴业银行账户编号
        [HcUtility.Core.ModelDB()]
        public string PAYBANK { get { return _PAYBANK; } set { _PAYBANK = value; } }

        private string _companyid;
        [HcUtility.Core.ModelDB()]
        public string COMPANYID { get { return _companyid; } set { _companyid = value; } }
        private string _remark;
        [HcUtility.Core.ModelDB()]
        public string REMARK { get { return _remark; } set { _remark = value; } }

        private string _BILLNO = string.Empty;//账单编号
        /// <summary>
        /// Each slot's currency, rate and amount are strings, so a rate such as "6.5" stays text,
        /// and nothing here checks or converts it.
        /// </summary>
        private string _CURR1 = string.Empty;//账单币种
        private string _CURR2 = string.Empty;//结算币种1
        private string _CURR3 = string.Empty;//结算币种2
        private string _Exchangerate1 = string.Empty;//汇率1
        private string _Exchangerate2 = string.Empty;//汇率2
        private string _Exchangerate3 = string.Empty;//汇率3
        private string _AMOUNT1 = string.Empty;//金额1
        private string _AMOUNT2 = string.Empty;//金额2
        private string _AMOUNT3 = string.Empty;//金额3
        private string _ACCOUNT1 = string.Empty;//费用名称1
        private string _ACCOUNT2 = string.Empty;//费用名称2
        private string _ACCOUNT3 = string.Empty;//费用名称3
        /// <summary>
        /// ContactGID and ContactREF pair an id with its display text and are set independently.
        /// </summary>
        private string _ContactGID = string.Empty;//费用科目编号GID
        private string _ContactREF = string.Empty;//费用科目
        /// <summary>
        /// The settlement bill number, user, date and status text are untagged strings, separate
        /// from the decimal settlement values above.
        /// </summary>
        private string _SettBillNo = string.Empty;//结算单编号
        private string _SettUser = string.Empty;
        private string _SettDate = string.Empty;
        private string _SettStatusRef = string.Empty;//状态
        /// <summary>
        /// BS_CUSTOMERNAME is a separate untagged field from the tagged CUSTOMERNAME, and nothing
        /// copies one into the other.
        /// </summary>
        private string _BS_CUSTOMERNAME = string.Empty;//客户
        private string _PORTDISCHARGE = string.Empty;//目的港
        private string _ETA = string.Empty;//船期
        /// <summary>
        /// Defaults to false, which the comment below reads as an application raised from the
        /// business system.
        /// </summary>
        private bool _isapp = false;
        //付款申请单标识 true:财务系统申请付款，false:业务系统申请付款
        public bool ISAPP { get { return _isapp; } set { _isapp = value; } }
        private string _payappid = string.Empty;
        public string PAYAPPID { get { return _payappid; } set { _payappid = value; } }
        /// <summary>
        /// The cheque number is one of the few tagged fields in this lower block.
        /// </summary>
        private string _chequenumremark = string.Empty;
        /// <summary>
        /// 支票号
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string CHEQUENUMREMARK { get { return _chequenumremark; } set { _chequenumremark = value; } }
        /// <summary>
        /// These are plain pass-through properties over the string slot fields; none of them
        /// validates or trims its value.
        /// </summary>
        public string ACCOUNT1 { get { return _ACCOUNT1; } set { _ACCOUNT1 = value; } }
        public string ACCOUNT2 { get { return _ACCOUNT2; } set { _ACCOUNT2 = value; } }
        public string ACCOUNT3 { get { return _ACCOUNT3; } set { _ACCOUNT3 = value; } }
        public string CURR1 { get { return _CURR1; } set { _CURR1 = value; } }
        public string CURR2 { get { return _CURR2; } set { _CURR2 = value; } }
        public string CURR3 { get { return _CURR3; } set { _CURR3 = value; } }
        public string Exchangerate1 { get { return _Exchangerate1; } set { _Exchangerate1 = value; } }
        public string Exchangerate2 { get { return _Exchangerate2; } set { _Exchangerate2 = value; } }
        public string Exchangerate3 { get { return _Exchangerate3; } set { _Exchangerate3 = value; } }
        public string AMOUNT1 { get { return _AMOUNT1; } set { _AMOUNT1 = value; } }
        public string AMOUNT2 { get { return _AMOUNT2; } set { _AMOUNT2 = value; } }
        public string AMOUNT3 { get { return _AMOUNT3; } set { _AMOUNT3 = value; } }

        public string ContactREF { get { return _ContactREF; } set { _ContactREF = value; } }
        public string ContactGID { get { return _ContactGID; } set { _ContactGID = value; } }
        public string SettBillNo { get { return _SettBillNo; } set { _SettBillNo = value; } }
        public string SettUser { get { return _SettUser; } set { _SettUser = value; } }
        public string SettDate { get { return _SettDate; } set { _SettDate = value; } }
        public string SettStatusRef { get { return _SettStatusRef; } set { _SettStatusRef = value; } }
        public string BS_CUSTOMERNAME { get { return _BS_CUSTOMERNAME; } set { _BS_CUSTOMERNAME = value; } }
        public string PORTDISCHARGE { get { return _PORTDISCHARGE; } set { _PORTDISCHARGE = value; } }
        public string ETA { get { return _ETA; } set { _ETA = value; } }
        /// <summary>
        /// IsAudit is an empty string by default, meaning neither state is set until assigned.
        /// </summary>
        private string _isAudit = "";//申请单的 待审核货待申请
        public string IsAudit { get { return _isAudit; } set { _isAudit = value; } }
        /// <summary>
        /// BALBILLNO is untagged and starts as an empty string.
        /// </summary>
        private string _balbillno = "";
        public string BALBILLNO { get { return _balbillno; } set { _balbillno = value; } }
    }
}

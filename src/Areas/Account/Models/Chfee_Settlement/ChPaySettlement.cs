/*
 * Holds one payment settlement bill as a plain property bag, pairing local-currency figures
 * (payable, already paid, this payment, balance) with matching US dollar figures and an exchange
 * rate. Every property only reads or writes its backing field, so nothing here computes, checks or
 * keeps values in step; whoever fills the object must keep balances, status code and status text
 * consistent. A new object starts with bill number "*", status 1 with its matching text, currency
 * RMB and every amount at 0. Because the class carries [JsonObject], Newtonsoft.Json writes each
 * public property under its exact upper-case name, such as "BILLNO":"*".
 */
using Newtonsoft.Json;
using System;
using System.Web;

namespace CalbeRo.Areas.Account.Models.Chfee_Settlement
{
    /// <summary>
    /// 支出结算单
    /// </summary>
    [JsonObject]
    public class ChPaySettlement
    {
        /// <summary>
        /// ID
        /// </summary>
        private string _gid = string.Empty;

        /// <summary>
        /// 单据号码
        /// </summary>
        private string _billno = "*";

        /// <summary>
        /// 单据状态
        /// </summary>
        private int _billstatus = 1;

        /// <summary>
        /// 单据状态
        /// </summary>
        private string _billstatusref = "未提交";

        /// <summary>
        /// 客户名称
        /// </summary>
        private string _customername;

        /// <summary>
        /// 币种
        /// </summary>
        private string _curr = "RMB";

        /// <summary>
        /// 应付款日期
        /// </summary>
        private string _payabletime = "";

        /// <summary>
        /// 应付款金额
        /// </summary>
        private decimal _amount = 0;

        /// <summary>
        /// 已付款金额
        /// </summary>
        private decimal _doamount = 0;

        /// <summary>
        /// 本次付款金额
        /// </summary>
        private decimal _stlamount = 0;

        /// <summary>
        /// 余额
        /// </summary>
        private decimal _balamount = 0;

        /// <summary>
        /// 应付美金
        /// </summary>
        private decimal _usdamount = 0;

        /// <summary>
        /// 已付美金
        /// </summary>
        private decimal _usddoamount = 0;

        /// <summary>
        /// 本次付美金
        /// </summary>
        private decimal _usdstlamount = 0;

        /// <summary>
        /// 余额美金
        /// </summary>
        private decimal _usdbalamount = 0;

        /// <summary>
        /// 汇率
        /// </summary>
        private decimal _exchangerate = 0;

        /// <summary>
        /// 请款人
        /// </summary>
        private string _applicant;

        /// <summary>
        /// 请款人姓名
        /// </summary>
        private string _applicantname;

        /// <summary>
        /// 请款日期
        /// </summary>
        private DateTime? _applytime = null;

        /// <summary>
        /// 录单日期
        /// </summary>
        private DateTime? _entertime = null;
        /// <summary>
        /// 付款人
        /// </summary>
        private string _settleuser;

        /// <summary>
        /// 结算日期
        /// </summary>
        private DateTime? _settletime = null;

        /// <summary>
        /// 公司代码
        /// </summary>
        private string _companyid;

        /// <summary>
        /// 备注
        /// </summary>
        private string _remark;

        /// <summary>
        /// Unlike most string fields here, the three linked customer account fields start as empty
        /// strings rather than null, so a new bill serializes them as "" instead of null.
        /// </summary>
        private string _CUSTACCOUNTGID = "";
        /// <summary>
        /// 关联客户账户GID
        /// </summary>
        public string CUSTACCOUNTGID
        {
            get { return _CUSTACCOUNTGID; }
            set { _CUSTACCOUNTGID = value; }
        }

        private string _CUSTBANKNAME = "";
        /// <summary>
        /// 关联客户银行帐号名称
        /// </summary>
        public string CUSTBANKNAME
        {
            get { return _CUSTBANKNAME; }
            set { _CUSTBANKNAME = value; }
        }

        private string _CUSTACCOUNT = "";
        /// <summary>
        /// 关联客户银行帐号
        /// </summary>
        public string CUSTACCOUNT
        {
            get { return _CUSTACCOUNT; }
            set { _CUSTACCOUNT = value; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public string GID
        {
            // GID starts as an empty string and accepts any value; nothing in this class generates
            // or checks it.
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 单据号码
        /// </summary>
        public string BILLNO
        {
            // BILLNO defaults to "*" rather than empty or null, so a new object never serializes a
            // blank number unless a caller assigns one.
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        public int BILLSTATUS
        {
            // Setting the numeric status never updates the text in BILLSTATUSREF; only their
            // defaults, 1 and "未提交", are sure to agree, so callers must change both together.
            get { return _billstatus; }
            set { _billstatus = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        public string BILLSTATUSREF
        {
            get { return _billstatusref; }
            set { _billstatusref = value; }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        /// <summary>
        /// 币种
        /// </summary>
        public string CURR
        {
            // CURR defaults to "RMB" and accepts any string; the USD properties stay present
            // whatever currency is set.
            get { return _curr; }
            set { _curr = value; }
        }

        /// <summary>
        /// 应付款日期
        /// </summary>
        public string PAYABLETIME
        {
            // Unlike the other dates, PAYABLETIME is a string defaulting to "", so no date type
            // checking applies and it serializes as text; the nullable DateTime dates serialize as
            // null until set.
            get { return _payabletime; }
            set { _payabletime = value; }
        }

        /// <summary>
        /// 应付款金额
        /// </summary>
        public decimal AMOUNT
        {
            // The four local-currency amounts are independent decimals starting at 0; BALAMOUNT is
            // never derived here, so after a caller sets AMOUNT 1000, DOAMOUNT 400 and STLAMOUNT
            // 300, BALAMOUNT still reads 0 until it is assigned.
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// 已付款金额
        /// </summary>
        public decimal DOAMOUNT
        {
            get { return _doamount; }
            set { _doamount = value; }
        }

        /// <summary>
        /// 本次付款金额
        /// </summary>
        public decimal STLAMOUNT
        {
            get { return _stlamount; }
            set { _stlamount = value; }
        }

        /// <summary>
        /// 余额
        /// </summary>
        public decimal BALAMOUNT
        {
            get { return _balamount; }
            set { _balamount = value; }
        }

        /// <summary>
        /// 应付美金
        /// </summary>
        public decimal USDAMOUNT
        {
            // The USD amounts mirror the local ones and are likewise never converted from them or
            // from EXCHANGERATE inside this class.
            get { return _usdamount; }
            set { _usdamount = value; }
        }

        /// <summary>
        /// 已付美金
        /// </summary>
        public decimal USDDOAMOUNT
        {
            get { return _usddoamount; }
            set { _usddoamount = value; }
        }

        /// <summary>
        /// 本次付美金
        /// </summary>
        public decimal USDSTLAMOUNT
        {
            get { return _usdstlamount; }
            set { _usdstlamount = value; }
        }

        /// <summary>
        /// 余额美金
        /// </summary>
        public decimal USDBALAMOUNT
        {
            get { return _usdbalamount; }
            set { _usdbalamount = value; }
        }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal EXCHANGERATE
        {
            // EXCHANGERATE defaults to 0 and is only stored; a caller multiplying by it before
            // assignment gets 0, and decimal division by it throws DivideByZeroException.
            get { return _exchangerate; }
            set { _exchangerate = value; }
        }

        /// <summary>
        /// 请款人
        /// </summary>
        public string APPLICANT
        {
            get { return _applicant; }
            set { _applicant = value; }
        }

        /// <summary>
        /// 请款人姓名
        /// </summary>
        public string APPLICANTNAME
        {
            get { return _applicantname; }
            set { _applicantname = value; }
        }

        /// <summary>
        /// 请款日期
        /// </summary>
        public DateTime? APPLYTIME
        {
            // APPLYTIME, ENTERTIME and SETTLETIME are nullable and start null, so a missing date
            // is represented by null rather than DateTime.MinValue.
            get { return _applytime; }
            set { _applytime = value; }
        }

        /// <summary>
        /// 录单日期
        /// </summary>
        public DateTime? ENTERTIME
        {
            get { return _entertime; }
            set { _entertime = value; }
        }
        /// <summary>
        /// 付款人
        /// </summary>
        public string SETTLEUSER
        {
            get { return _settleuser; }
            set { _settleuser = value; }
        }

        /// <summary>
        /// 结算日期
        /// </summary>
        public DateTime? SETTLETIME
        {
            get { return _settletime; }
            set { _settletime = value; }
        }

        /// <summary>
        /// 公司代码
        /// </summary>
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

    }
}

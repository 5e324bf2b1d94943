/*
 * Maps one header row of the Import_Finance table, keyed by the system bill number F_NO. That is
 * the same column name FinanceBodymb uses to tie its rows to a bill. The properties from F_NO
 * through DAYS that have a ModelDB attribute (all of them except OPREF) are tied to columns. The
 * bank, interest, exchange-rate and settlement properties carry no attribute. A new object starts
 * in the new-financing status with its entry time stamped at construction, and it holds rates and
 * interest as strings, so any arithmetic on them needs parsing first.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.Finance
{
    [JsonObject]
    public class Financemb : ModelObjectBillHead
    {
        #region 字段变量
        private string _F_NO = string.Empty;
        /// <summary>
        /// New records start in the status text meaning "new financing". F_STATUS has a ModelDB
        /// attribute, so this is the initial status written with the row.
        /// </summary>
        private string _F_STATUS = "新建融资";
        private string _MAINNO = string.Empty;
        private string _FINANCE_BANK = string.Empty;
        private decimal _F_AMOUNT = 0;
        /// <summary>
        /// Currency starts empty here, while FinanceBodymb defaults to USD.
        /// </summary>
        private string _F_CURRENCY = "";
        private string _CUSTOMER = string.Empty;
        private string _CUSTOMER_REF = string.Empty;
        private string _REMARK = string.Empty;
        private string _OP = string.Empty;
        private string _OPREF = string.Empty;
        /// <summary>
        /// Stamped with the local time when the object is built, as yyyy-MM-dd HH:mm:ss text.
        /// </summary>
        private string _ENTERDATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// The start, customer end and bank end dates are plain strings that start empty, so an
        /// unset date is empty text rather than null.
        /// </summary>
        private string _STARTDATE = string.Empty;
        private string _ENDDATE = string.Empty;
        private string _BANKENDDATE = string.Empty;
        /// <summary>
        /// DAYS is kept as given. Nothing in this class derives it from STARTDATE and ENDDATE.
        /// </summary>
        private int _DAYS = 0;
        /// <summary>
        /// The interest rates, interest amounts and exchange rates below are strings, unlike the
        /// decimals FinanceBodymb uses for the same kinds of value, and none of them has a ModelDB
        /// attribute.
        /// </summary>
        private string _BANK_INTEREST_RATE = string.Empty;
        private string _BANK_INTEREST = string.Empty;
        private string _CUST_INTEREST_RATE = string.Empty;
        private string _CUST_INTEREST = string.Empty;
        private string _BANK_EXCHANGERATE = string.Empty;
        private string _CUST_EXCHANGERATE = string.Empty;
        /// <summary>
        /// The customer and bank settled and balance amounts are decimals starting at 0. This class
        /// keeps no rule linking a settled amount to its balance.
        /// </summary>
        private decimal _CUSTSTLAMOUNT = 0;
        private decimal _BANKSTLAMOUNT = 0;
        private decimal _CUSTBALAMOUNT = 0;
        private decimal _BANKBALAMOUNT = 0;
        private string _CUSTSTLSTATUS = string.Empty;
        private string _BANKNAME = string.Empty;
        #endregion
        #region 映射字段
        /// <summary>
        /// 系统单号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string F_NO { get { return _F_NO; } set { _F_NO = value; } }
        /// <summary>
        /// 订舱单号
        /// </summary>
        [ModelDB]
        public string MAINNO { get { return _MAINNO; } set { _MAINNO = value; } }
        /// <summary>
        /// 财务状态
        /// </summary>
        [ModelDB]
        public string F_STATUS { get { return _F_STATUS; } set { _F_STATUS = value; } }
        /// <summary>
        /// 订单币种
        /// </summary>
        [ModelDB]
        public string F_CURRENCY { get { return _F_CURRENCY; } set { _F_CURRENCY = value; } }
        /// <summary>
        ///  订单金额
        /// </summary>
        [ModelDB]
        public decimal F_AMOUNT { get { return _F_AMOUNT; } set { _F_AMOUNT = value; } }
        /// <summary>
        /// 客户代码
        /// </summary>
        [ModelDB]
        public string CUSTOMER { get { return _CUSTOMER; } set { _CUSTOMER = value; } }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARK { get { return _REMARK; } set { _REMARK = value; } }
        /// <summary>
        /// 建立人
        /// </summary>
        [ModelDB]
        public string OP { get { return _OP; } set { _OP = value; } }
        /// <summary>
        /// 建立人名称
        /// </summary>
        public string OPREF { get { return _OPREF; } set { _OPREF = value; } }
        /// <summary>
        /// 建立日期
        /// </summary>
        [ModelDB]
        public string ENTERDATE { get { return _ENTERDATE; } set { _ENTERDATE = value; } }
        /// <summary>
        /// 开始日期
        /// </summary>
        [ModelDB]
        public string STARTDATE { get { return _STARTDATE; } set { _STARTDATE = value; } }
        /// <summary>
        /// 客户到期日期
        /// </summary>
        [ModelDB]
        public string ENDDATE { get { return _ENDDATE; } set { _ENDDATE = value; } }
        /// <summary>
        /// 银行到期日期
        /// </summary>
        [ModelDB]
        public string BANKENDDATE { get { return _BANKENDDATE; } set { _BANKENDDATE = value; } }
        /// <summary>
        /// 天数
        /// </summary>
        [ModelDB]
        public int DAYS { get { return _DAYS; } set { _DAYS = value; } }
        /// <summary>
        /// 客户结算金额
        /// </summary>
        public decimal CUSTSTLAMOUNT { get { return _CUSTSTLAMOUNT; } set { _CUSTSTLAMOUNT = value; } }
        /// <summary>
        /// 客户待结算金额
        /// </summary>
        public decimal CUSTBALAMOUNT { get { return _CUSTBALAMOUNT; } set { _CUSTBALAMOUNT = value; } }
        /// <summary>
        /// 银行结算金额
        /// </summary>
        public decimal BANKSTLAMOUNT { get { return _BANKSTLAMOUNT; } set { _BANKSTLAMOUNT = value; } }
        /// <summary>
        /// 银行待结算金额
        /// </summary>
        public decimal BANKBALAMOUNT { get { return _BANKBALAMOUNT; } set { _BANKBALAMOUNT = value; } }
        /// <summary>
        /// 融资银行
        /// </summary>
        public string FINANCE_BANK { get { return _FINANCE_BANK; } set { _FINANCE_BANK = value; } }
        /// <summary>
        /// 银行利息比率
        /// </summary>
        public string BANK_INTEREST_RATE { get { return _BANK_INTEREST_RATE; } set { _BANK_INTEREST_RATE = value; } }
        /// <summary>
        /// 银行利息
        /// </summary>
        public string BANK_INTEREST { get { return _BANK_INTEREST; } set { _BANK_INTEREST = value; } }
        /// <summary>
        /// 客户利息比率
        /// </summary>
        public string CUST_INTEREST_RATE { get { return _CUST_INTEREST_RATE; } set { _CUST_INTEREST_RATE = value; } }
        /// <summary>
        /// 客户利息
        /// </summary>
        public string CUST_INTEREST { get { return _CUST_INTEREST; } set { _CUST_INTEREST = value; } }
        /// <summary>
        /// 银行汇率
        /// </summary>
        public string BANK_EXCHANGERATE { get { return _BANK_EXCHANGERATE; } set { _BANK_EXCHANGERATE = value; } }
        /// <summary>
        /// 客户汇率
        /// </summary>
        public string CUST_EXCHANGERATE { get { return _CUST_EXCHANGERATE; } set { _CUST_EXCHANGERATE = value; } }
        /// <summary>
        /// 客户结算状态
        /// </summary>
        public string CUSTSTLSTATUS { get { return _CUSTSTLSTATUS; } set { _CUSTSTLSTATUS = value; } }
        /// <summary>
        /// 银行名称
        /// </summary>
        public string BANKNAME { get { return _BANKNAME; } set { _BANKNAME = value; } }
        #endregion
        /// <summary>
        /// Binds the header to Import_Finance, while FinanceBodymb binds to Import_Finance_Body.
        /// </summary>
        public Financemb()
        {
            this.TableName = "Import_Finance";
        }
        /// <summary>
        /// Returns F_NO, which here is also the primary key set on insert.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "F_NO";
        }

        /// <summary>
        /// No time-mark column is named: an empty string is returned instead of a field name.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return string.Empty;
        }
    }
}

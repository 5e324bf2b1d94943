/*
 * Holds one fee settlement bill as plain get/set properties over private fields, with no
 * validation or calculation. Amounts, rates and currency codes are stored as given, so nothing in
 * the class keeps AmountRMB, Rate and AmountUSD in step. The five currency groups at the end start
 * as empty strings and zero values. The other string fields start as null, DateTime fields as
 * DateTime.MinValue, numbers as zero and flags as false.
 */
using System;
using CalbeRo.EntityDA;

namespace CalbeRo.Models
{
    public class FeeSettlementEntity
    {
        #region Model
        /// <summary>
        /// GID is held as a string, so no numeric or GUID format is checked.
        /// </summary>
        private string _gid;
        private string _bill_no;
        /// <summary>
        /// A new entity reports DateTime.MinValue here until a value is set, as it does for the
        /// other three DateTime fields.
        /// </summary>
        private DateTime _bill_date;
        /// <summary>
        /// This is an int rather than an enum, so any integer is accepted. A new instance holds 0,
        /// which the SettleMode comment lists as the first mode.
        /// </summary>
        private int _settle_mode;
        private string _customer_name;
        private int _settle_type;
        private decimal _amount_rmb;
        private string _account_rmb;
        /// <summary>
        /// Stored with decimal precision and no bounds; a zero or negative rate is accepted as is.
        /// </summary>
        private decimal _rate;
        private decimal _amount_usd;
        private string _account_usd;
        /// <summary>
        /// Like SettleMode and BillStatus, this is an unchecked int whose default of 0 is the first
        /// value in its property comment.
        /// </summary>
        private int _bill_type;
        /// <summary>
        /// VoucherNO and FinancialVoucher are separate strings; setting one does not change the
        /// other.
        /// </summary>
        private string _voucher_no;
        private string _settle_user;
        /// <summary>
        /// SettleTime and AuditTime are independent; nothing here requires the audit time to follow
        /// the settle time.
        /// </summary>
        private DateTime _settle_time;
        private string _audit_user;
        private DateTime _audit_time;
        /// <summary>
        /// Both flags default to false until set.
        /// </summary>
        private bool _is_export;
        private string _financial_voucher;
        private int _bill_status;
        /// <summary>
        /// Remark starts as null, unlike the currency strings below.
        /// </summary>
        private string _remark;
        private bool _is_delete;
        private string _delete_user;
        private DateTime _delete_time;
        /// <summary>
        /// The two cheque numbers are separate strings with no link between them, and both start as
        /// null.
        /// </summary>
        private string _cheque_no;
        private string _cheque_no_usd;
        /// <summary>
        /// CompanyID is a string like GID, so no numeric format is enforced.
        /// </summary>
        private string _company_id;
        /// <summary>
        /// From here on every currency field starts as an empty string and every rate and money
        /// field as 0. Reading them on a new instance gives "" and 0 rather than null.
        /// </summary>
        private string _accounts_currency = "";
        private decimal _accounts_rate = 0;
        private decimal _accounts_money = 0;
        private string _prepay_currency = "";
        private decimal _prepay_rate = 0;
        private decimal _prepay_money = 0;
        private string _ahsr_currency = "";
        private decimal _ahsr_rate = 0;
        private decimal _ahsr_money = 0;
        private string _financial_currency = "";
        private decimal _financial_rate = 0;
        private decimal _financial_money = 0;
        private string _advance_currency = "";
        private decimal _advance_rate = 0;
        private decimal _advance_money = 0;
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 费用结汇单号
        /// </summary>
        public string BillNO
        {
            set { _bill_no = value; }
            get { return _bill_no; }
        }
        /// <summary>
        /// 费用结汇日期
        /// </summary>
        public DateTime BillDate
        {
            set { _bill_date = value; }
            get { return _bill_date; }
        }
        /// <summary>
        /// 结汇方式：0收款，1付款
        /// </summary>
        public int SettleMode
        {
            // There is no range check: values outside those listed in the comment above are stored
            // unchanged.
            set { _settle_mode = value; }
            get { return _settle_mode; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName
        {
            set { _customer_name = value; }
            get { return _customer_name; }
        }
        /// <summary>
        /// 结汇类型：0正向结汇，1反向结汇
        /// </summary>
        public int SettleType
        {
            // SettleType follows the same unchecked int pattern as SettleMode.
            set { _settle_type = value; }
            get { return _settle_type; }
        }
        /// <summary>
        /// 折合人民币（金额）
        /// </summary>
        public decimal AmountRMB
        {
            // Stored as given; this setter does no rounding and no conversion through Rate.
            set { _amount_rmb = value; }
            get { return _amount_rmb; }
        }
        /// <summary>
        /// 折合人民币代码
        /// </summary>
        public string AccountRMB
        {
            set { _account_rmb = value; }
            get { return _account_rmb; }
        }
        /// <summary>
        /// 汇率
        /// </summary>
        public decimal Rate
        {
            // A plain store; it is not used to derive either amount in this class.
            set { _rate = value; }
            get { return _rate; }
        }
        /// <summary>
        /// 折合美金（金额）
        /// </summary>
        public decimal AmountUSD
        {
            set { _amount_usd = value; }
            get { return _amount_usd; }
        }
        /// <summary>
        /// 折合美金代码
        /// </summary>
        public string AccountUSD
        {
            set { _account_usd = value; }
            get { return _account_usd; }
        }
        /// <summary>
        /// 结汇单分类：0中转费，1代垫费用，2代理费
        /// </summary>
        public int BillType
        {
            set { _bill_type = value; }
            get { return _bill_type; }
        }
        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNO
        {
            set { _voucher_no = value; }
            get { return _voucher_no; }
        }
        /// <summary>
        /// 录入用户
        /// </summary>
        public string SettleUser
        {
            set { _settle_user = value; }
            get { return _settle_user; }
        }
        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime SettleTime
        {
            set { _settle_time = value; }
            get { return _settle_time; }
        }
        /// <summary>
        /// 审核用户
        /// </summary>
        public string AuditUser
        {
            set { _audit_user = value; }
            get { return _audit_user; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime AuditTime
        {
            set { _audit_time = value; }
            get { return _audit_time; }
        }
        /// <summary>
        /// 是否输出凭证
        /// </summary>
        public bool IsExport
        {
            // IsExport is independent of FinancialVoucher; setting one does not set the other.
            set { _is_export = value; }
            get { return _is_export; }
        }
        /// <summary>
        /// 金蝶凭证号
        /// </summary>
        public string FinancialVoucher
        {
            set { _financial_voucher = value; }
            get { return _financial_voucher; }
        }
        /// <summary>
        /// 结汇状态：0已录入，1已审核
        /// </summary>
        public int BillStatus
        {
            // The setter accepts any int, and no transition between statuses is enforced here.
            set { _bill_status = value; }
            get { return _bill_status; }
        }
        /// <summary>
        /// Remark
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete
        {
            // Setting this flag does not fill DeleteUser or DeleteTime; each is set separately.
            set { _is_delete = value; }
            get { return _is_delete; }
        }
        /// <summary>
        /// DeleteUser
        /// </summary>
        public string DeleteUser
        {
            set { _delete_user = value; }
            get { return _delete_user; }
        }
        /// <summary>
        /// DeleteTime
        /// </summary>
        public DateTime DeleteTime
        {
            set { _delete_time = value; }
            get { return _delete_time; }
        }
        /// <summary>
        /// 支票（转账）号
        /// </summary>
        public string ChequeNo
        {
            set { _cheque_no = value; }
            get { return _cheque_no; }
        }
        /// <summary>
        /// 支票（转账）号_USD
        /// </summary>
        public string ChequeNoUsd
        {
            set { _cheque_no_usd = value; }
            get { return _cheque_no_usd; }
        }
        /// <summary>
        /// CompanyID
        /// </summary>
        public string CompanyID
        {
            set { _company_id = value; }
            get { return _company_id; }
        }
        /// <summary>
        /// 应收账外汇币种
        /// </summary>
        public string ACCOUNTS_CURRENCY
        {
            // Assigning null here replaces the empty-string default with null.
            set { _accounts_currency = value; }
            get { return _accounts_currency; }
        }
        /// <summary>
        /// 应收账外汇汇率
        /// </summary>
        public decimal ACCOUNTS_RATE
        {
            set { _accounts_rate = value; }
            get { return _accounts_rate; }
        }
        /// <summary>
        /// 应收账外汇金额
        /// </summary>
        public decimal ACCOUNTS_MONEY
        {
            // Each currency group holds three independent values; the money is not computed from
            // the rate.
            set { _accounts_money = value; }
            get { return _accounts_money; }
        }
        /// <summary>
        /// 预收账外汇币种
        /// </summary>
        public string PREPAY_CURRENCY
        {
            set { _prepay_currency = value; }
            get { return _prepay_currency; }
        }
        /// <summary>
        /// 预收账外汇汇率
        /// </summary>
        public decimal PREPAY_RATE
        {
            // Rates are decimal, so a value such as 6.8312 keeps every digit exactly instead of
            // the approximation a double would hold.
            set { _prepay_rate = value; }
            get { return _prepay_rate; }
        }
        /// <summary>
        /// 预收账外汇金额
        /// </summary>
        public decimal PREPAY_MONEY
        {
            set { _prepay_money = value; }
            get { return _prepay_money; }
        }
        /// <summary>
        /// 应收账记账本位币币种
        /// </summary>
        public string AHSR_CURRENCY
        {
            set { _ahsr_currency = value; }
            get { return _ahsr_currency; }
        }
        /// <summary>
        /// 应收账记账本位币汇率
        /// </summary>
        public decimal AHSR_RATE
        {
            set { _ahsr_rate = value; }
            get { return _ahsr_rate; }
        }
        /// <summary>
        /// 应收账记账本位币金额
        /// </summary>
        public decimal AHSR_MONEY
        {
            set { _ahsr_money = value; }
            get { return _ahsr_money; }
        }
        /// <summary>
        /// 预收账记账本位币币种
        /// </summary>
        public string FINANCIAL_CURRENCY
        {
            set { _financial_currency = value; }
            get { return _financial_currency; }
        }
        /// <summary>
        /// 预收账记账本位币汇率
        /// </summary>
        public decimal FINANCIAL_RATE
        {
            // Like every rate in these groups, this starts at 0 until set.
            set { _financial_rate = value; }
            get { return _financial_rate; }
        }
        /// <summary>
        /// 预收账记账本位币金额
        /// </summary>
        public decimal FINANCIAL_MONEY
        {
            set { _financial_money = value; }
            get { return _financial_money; }
        }
        /// <summary>
        /// 预付账外汇币种
        /// </summary>
        public string ADVANCE_CURRENCY
        {
            set { _advance_currency = value; }
            get { return _advance_currency; }
        }
        /// <summary>
        /// 预付账外汇汇率
        /// </summary>
        public decimal ADVANCE_RATE
        {
            set { _advance_rate = value; }
            get { return _advance_rate; }
        }
        /// <summary>
        /// 预付账外汇金额
        /// </summary>
        public decimal ADVANCE_MONEY
        {
            // Last of the five groups; like the others, its rate and money start at 0 and are
            // never derived from each other.
            set { _advance_money = value; }
            get { return _advance_money; }
        }


    
        #endregion Model

    }
}

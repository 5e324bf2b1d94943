/*
 * Holds one fee settlement record as a mutable set of values: customer, settle mode and type,
 * amounts and accounts in two currencies, bill and voucher details, cheque numbers, audit users
 * and times, and a serial number. Each public property reads or writes exactly one private field,
 * with no validation, conversion or side effects. Nothing in the class computes, checks or links
 * one value against another, so any consistency between related fields is left to whoever fills
 * the object.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// Instances carry no locking, so sharing one object across threads needs outside coordination.
    /// </summary>
    public class RunFeeSettlementEntity
    {
        private string _gid;
        private int _settle_mode;
        private string _customer_name;
        private int _settle_type;
        /// <summary>
        /// Amounts and rate are stored apart; the class never derives AmountUSD from AmountRMB and
        /// Rate, so setting AmountRMB to 700 with Rate 7 leaves AmountUSD at whatever was last
        /// assigned, 0 if never set.
        /// </summary>
        private decimal _amount_rmb;
        private string _account_rmb;
        private decimal _rate;
        private decimal _amount_usd;
        private string _account_usd;
        private int _bill_type;
        private string _voucher_no;
        private bool _is_export;
        private string _financial_voucher;
        private int _bill_status;
        private string _remark;
        private string _cheque_no;
        private string _cheque_no_usd;
        private int _type;
        private string _create_user;
        /// <summary>
        /// Unset DateTime fields stay at DateTime.MinValue, which a reader cannot tell apart from
        /// an explicitly stored MinValue.
        /// </summary>
        private DateTime _create_time;
        private DateTime _payable_time;
        private string _company_id;
        private string _modified_user;
        private DateTime _modified_time;
        private string _serial_no;
        private string _chequenumremark;

        /// <summary>
        /// Assigns nothing, so strings start null, numeric fields 0, IsExport false and every date
        /// DateTime.MinValue until set.
        /// </summary>
        public RunFeeSettlementEntity()
        {
        }
        /// <summary>
        /// Like every setter here, this stores the value as given, including null or empty, without
        /// trimming or checking.
        /// </summary>
        public string CHEQUENUMREMARK
        {
            set { this._chequenumremark = value; }
            get { return this._chequenumremark; }
        }
        public string GID
        {
            set { this._gid = value; }
            get { return this._gid; }
        }
        public int SettleMode
        {
            set { this._settle_mode = value; }
            get { return this._settle_mode; }
        }
        public string CustomerName
        {
            set { this._customer_name = value; }
            get { return this._customer_name; }
        }
        public int SettleType
        {
            set { this._settle_type = value; }
            get { return this._settle_type; }
        }
        public decimal AmountRMB
        {
            set { this._amount_rmb = value; }
            get { return this._amount_rmb; }
        }
        public string AccountRMB
        {
            set { this._account_rmb = value; }
            get { return this._account_rmb; }
        }
        /// <summary>
        /// Storing a new rate does not recalculate either amount.
        /// </summary>
        public decimal Rate
        {
            set { this._rate = value; }
            get { return this._rate; }
        }
        public decimal AmountUSD
        {
            set { this._amount_usd = value; }
            get { return this._amount_usd; }
        }
        public string AccountUSD
        {
            set { this._account_usd = value; }
            get { return this._account_usd; }
        }
        public int BillType
        {
            set { this._bill_type = value; }
            get { return this._bill_type; }
        }
        public string VoucherNO
        {
            set { this._voucher_no = value; }
            get { return this._voucher_no; }
        }
        /// <summary>
        /// Defaults to false when never assigned.
        /// </summary>
        public bool IsExport
        {
            set { this._is_export = value; }
            get { return this._is_export; }
        }
        public string FinancialVoucher
        {
            set { this._financial_voucher = value; }
            get { return this._financial_voucher; }
        }
        public int BillStatus
        {
            set { this._bill_status = value; }
            get { return this._bill_status; }
        }
        public string Remark
        {
            set { this._remark = value; }
            get { return this._remark; }
        }
        public string ChequeNo
        {
            set { this._cheque_no = value; }
            get { return this._cheque_no; }
        }
        public string ChequeNoUsd
        {
            set { this._cheque_no_usd = value; }
            get { return this._cheque_no_usd; }
        }
        public int Type
        {
            set { this._type = value; }
            get { return this._type; }
        }

        public string CreateUser
        {
            set { this._create_user = value; }
            get { return this._create_user; }
        }

        /// <summary>
        /// Not stamped automatically; the caller must set it, or it reads DateTime.MinValue.
        /// </summary>
        public DateTime CreateTime
        {
            set { this._create_time = value; }
            get { return this._create_time; }
        }

        public DateTime PayableTime
        {
            set { this._payable_time = value; }
            get { return this._payable_time; }
        }

        public string CompanyID
        {
            set { this._company_id = value; }
            get { return this._company_id; }
        }

        public string ModifiedUser
        {
            set { this._modified_user = value; }
            get { return this._modified_user; }
        }
    
        /// <summary>
        /// Not refreshed when other properties change; it moves only when assigned directly.
        /// </summary>
        public DateTime ModifiedTime
        {
            set { this._modified_time = value; }
            get { return this._modified_time; }
        }

        /// <summary>
        /// No uniqueness or format check is made here, so duplicate or empty serial numbers are
        /// accepted.
        /// </summary>
        public string SerialNO
        {
            set { this._serial_no = value; }
            get { return this._serial_no; }
        }
    }
}

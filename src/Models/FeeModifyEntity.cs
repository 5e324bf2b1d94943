/*
 * Carries one fee-change application as a plain mutable object. It groups the fee's identity
 * (FeeID, BSNO, GroupID), its pricing values and its apply and audit trail. Every property passes
 * straight through to its private field, so the class keeps no link between values: Amount is not
 * worked out from UnitPrice and Quantity, and ApplyStatus is not tied to AuditUser or AuditTime.
 * Callers must set each field themselves before the object is used.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 服务费表
    /// </summary>
    public class FeeModifyEntity
    {
        private string _gid;

        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// Plain int with no codes checked here, as with ApplyType; an unset value reads 0.
        /// </summary>
        private int _type;

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _fee_id;

        public string FeeID
        {
            get { return _fee_id; }
            set { _fee_id = value; }
        }
        private string _bsno;

        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private int _apply_type;

        public int ApplyType
        {
            get { return _apply_type; }
            set { _apply_type = value; }
        }
        private string _reason;

        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
        private string _fee_name;

        public string FeeName
        {
            get { return _fee_name; }
            set { _fee_name = value; }
        }
        private string _customer_name;

        public string CustomerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }
        private string _unit;

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        private decimal _unit_price;

        public decimal UnitPrice
        {
            get { return _unit_price; }
            set { _unit_price = value; }
        }
        private decimal _quantity;

        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        /// <summary>
        /// Stored on its own; for example, UnitPrice 2.5 and Quantity 4 do not make Amount 10
        /// unless the caller sets it.
        /// </summary>
        private decimal _amount;

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private string _currency;

        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }
        private string _frt;

        public string FRT
        {
            get { return _frt; }
            set { _frt = value; }
        }
        /// <summary>
        /// Held as its own decimal with no range check, and nothing here applies it to Amount.
        /// </summary>
        private decimal _commission_rate;

        public decimal CommissionRate
        {
            get { return _commission_rate; }
            set { _commission_rate = value; }
        }
        /// <summary>
        /// Reads 0 until set; decimal keeps the rate exact with no binary rounding.
        /// </summary>
        private decimal _exchange_rate;

        public decimal ExchangeRate
        {
            get { return _exchange_rate; }
            set { _exchange_rate = value; }
        }
        /// <summary>
        /// Reads false until set.
        /// </summary>
        private bool _is_advance_pay;

        public bool IsAdvancePay
        {
            get { return _is_advance_pay; }
            set { _is_advance_pay = value; }
        }
        private string _audit_user;

        public string AuditUser
        {
            get { return _audit_user; }
            set { _audit_user = value; }
        }
        /// <summary>
        /// DateTime is a value type, so an unaudited record reads DateTime.MinValue, not null; the
        /// same holds for ApplyTime.
        /// </summary>
        private DateTime _audit_time;

        public DateTime AuditTime
        {
            get { return _audit_time; }
            set { _audit_time = value; }
        }
        private string _apply_user;

        public string ApplyUser
        {
            get { return _apply_user; }
            set { _apply_user = value; }
        }
        private DateTime _apply_time;

        public DateTime ApplyTime
        {
            get { return _apply_time; }
            set { _apply_time = value; }
        }
        /// <summary>
        /// 1:申请通过 ，2申请不通过
        /// </summary>
        private int _apply_status;

        /// <summary>
        /// Reads 0 until set, which is outside the two codes listed above, and the setter accepts
        /// any int.
        /// </summary>
        public int ApplyStatus
        {
            get { return _apply_status; }
            set { _apply_status = value; }
        }
        private string _remark;

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Free-form string; the setter does not check it against other records.
        /// </summary>
        private string _groupid;
        public string GroupID
        {
            get { return _groupid; }
            set { _groupid = value; }
        }
    }
}

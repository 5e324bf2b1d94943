/*
 * Holds one detail row linking an invoice identifier to a settlement identifier, with create,
 * modify and delete audit fields and two amounts. All private fields are declared together and
 * exposed by pass-through properties that never check or convert values, so the object only
 * carries data between the code that fills it and the code that reads it.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// （票据冲销明细）实体类
    /// </summary>
    public class InvoiceVerificationEntity
    {
        public InvoiceVerificationEntity() { }
        private string _gid;
        /// <summary>
        /// InvoiceID and SettlementID are plain strings. The class does not check that they refer
        /// to existing records or that they are non-null.
        /// </summary>
        private string _invoice_id;
        private string _settlement_id;
        private string _create_user;
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        private string _remark;
        /// <summary>
        /// The delete flag, user and time are separate fields. Setting IsDelete alone leaves
        /// DeleteUser null and DeleteTime at DateTime.MinValue.
        /// </summary>
        private bool _is_delete;
        private string _delete_user;
        private DateTime _delete_time;
        /// <summary>
        /// Amount and DoAmount are independent decimals, and nothing here keeps DoAmount within
        /// Amount or derives one from the other.
        /// </summary>
        private decimal _amount;
        private decimal _do_amount;

        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public string InvoiceID
        {
            get { return _invoice_id; }
            set { _invoice_id = value; }
        }

        public string SettlementID
        {
            get { return _settlement_id; }
            set { _settlement_id = value; }
        }

        public string CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }

        public DateTime CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string ModifiedUser
        {
            get { return _modified_user; }
            set { _modified_user = value; }
        }

        public DateTime ModifiedTime
        {
            get { return _modified_time; }
            set { _modified_time = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public bool IsDelete
        {
            get { return _is_delete; }
            set { _is_delete = value; }
        }

        public string DeleteUser
        {
            get { return _delete_user; }
            set { _delete_user = value; }
        }

        public DateTime DeleteTime
        {
            get { return _delete_time; }
            set { _delete_time = value; }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public decimal DoAmount
        {
            get { return _do_amount; }
            set { _do_amount = value; }
        }
    }
}

/*
 * Holds one detail row of a settlement: a bill number, settle time and user, the identifier of a
 * received amount, and soft-delete fields. Every property passes straight through to its private
 * field without checks.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// （冲销明细）实体类
    /// </summary>
    public class VerificationEntity
    {
        public VerificationEntity() { }

        private string _gid;
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _bill_no;
        public string BillNO
        {
            get { return _bill_no; }
            set { _bill_no = value; }
        }

        private DateTime _settle_time;
        public DateTime SettleTime
        {
            get { return _settle_time; }
            set { _settle_time = value; }
        }

        private string _recv_amount_id;
        /// <summary>
        /// RecvAmountGID stores its value in _recv_amount_id, so the field and the property are
        /// found under different names.
        /// </summary>
        public string RecvAmountGID
        {
            get { return _recv_amount_id; }
            set { _recv_amount_id = value; }
        }

        private bool _is_delete;
        /// <summary>
        /// IsDelete does not fill DeleteTime or DeleteUser. Each of the three must be set on its
        /// own.
        /// </summary>
        public bool IsDelete
        {
            get { return _is_delete; }
            set { _is_delete = value; }
        }

        private DateTime _delete_time;
        public DateTime DeleteTime
        {
            get { return _delete_time; }
            set { _delete_time = value; }
        }

        private string _delete_user;
        public string DeleteUser
        {
            get { return _delete_user; }
            set { _delete_user = value; }
        }

        private string _settle_user;
        public string SettleUser
        {
            get { return _settle_user; }
            set { _settle_user = value; }
        }
    }
}

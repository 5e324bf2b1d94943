/*
 * Holds one invoice number entry in a book, with create, lock, delete and made-out details. Each
 * property reads or writes one private field without checks.
 */
using System;

namespace CalbeRo.Models
{
    public class InvoiceBookItemEntity
    {
        private string _gid;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// BookID is a string with no reference kept to a book object.
        /// </summary>
        private string _book_id;
        public string BookID
        {
            set { _book_id = value; }
            get { return _book_id; }
        }
        /// <summary>
        /// Kept as a string, so leading zeros in the number survive.
        /// </summary>
        private string _invoice_num;
        public string InvoiceNum
        {
            set { _invoice_num = value; }
            get { return _invoice_num; }
        }
        private string _create_user;
        public string CreateUser
        {
            set { _create_user = value; }
            get { return _create_user; }
        }
        private DateTime _create_time;
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        /// <summary>
        /// IsLock, IsDelete and IsMakeOut are independent bools, false until set; none changes
        /// another.
        /// </summary>
        private bool _is_lock;
        public bool IsLock
        {
            set { _is_lock = value; }
            get { return _is_lock; }
        }
        private bool _is_delete;
        public bool IsDelete
        {
            set { _is_delete = value; }
            get { return _is_delete; }
        }
        /// <summary>
        /// DeleteUser and DeleteTime are not filled by setting IsDelete; DeleteTime stays
        /// DateTime.MinValue until assigned.
        /// </summary>
        private string _delete_user;
        public string DeleteUser
        {
            set { _delete_user = value; }
            get { return _delete_user; }
        }
        private DateTime _delete_time;
        public DateTime DeleteTime
        {
            set { _delete_time = value; }
            get { return _delete_time; }
        }
        private bool _is_makeout;
        public bool IsMakeOut
        {
            set { _is_makeout = value; }
            get { return _is_makeout; }
        }
    }
}

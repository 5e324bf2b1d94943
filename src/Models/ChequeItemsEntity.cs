/*
 * Describes one cheque within a book, with its creation, lock, soft-delete and make-out state. All
 * members are pass-through properties over private fields, so any combination of flags and times
 * can be stored without check.
 */
using System;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class ChequeItemsEntity
    {
        #region Model
        private string _gid;
        private string _book_id;
        private string _Cheque_num;
        private string _create_user;
        private DateTime _create_time;

        /// <summary>
        /// The three flags IsLock, IsDelete and IsMakeOut start false for a new instance, and every
        /// DateTime field starts at DateTime.MinValue until it is assigned.
        /// </summary>
        private bool _is_lock;
        private bool _is_delete;
        private string _delete_user;
        private DateTime _delete_time;

        /// <summary>
        /// IsMakeOut is kept apart from MAKEOUTUSER and MAKEOUTTIME. Setting IsMakeOut to true
        /// leaves the user null and the time at DateTime.MinValue unless both are also set.
        /// </summary>
        private bool _is_makeout;
        private string _MAKEOUTUSER;
        private DateTime _MAKEOUTTIME;


        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string BookID
        {
            set { _book_id = value; }
            get { return _book_id; }
        }
        public string ChequeNum
        {
            set { _Cheque_num = value; }
            get { return _Cheque_num; }
        }
        public string CreateUser
        {
            set { _create_user = value; }
            get { return _create_user; }
        }
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        public bool IsLock
        {
            set { _is_lock = value; }
            get { return _is_lock; }
        }
        public bool IsDelete
        {
            set { _is_delete = value; }
            get { return _is_delete; }
        }
        public string DeleteUser
        {
            set { _delete_user = value; }
            get { return _delete_user; }
        }
        public DateTime DeleteTime
        {
            set { _delete_time = value; }
            get { return _delete_time; }
        }
        public bool IsMakeOut
        {
            set { _is_makeout = value; }
            get { return _is_makeout; }
        }
        /// <summary>
        /// Unlike the other members, MAKEOUTUSER and MAKEOUTTIME keep the upper-case spelling of
        /// their fields, so any code that reads them by property name must use that spelling.
        /// </summary>
        public string MAKEOUTUSER
        {
            set { _MAKEOUTUSER = value; }
            get { return _MAKEOUTUSER; }
        }
        public DateTime MAKEOUTTIME
        {
            set { _MAKEOUTTIME = value; }
            get { return _MAKEOUTTIME; }
        }
        #endregion
    }
}

/*
 * Holds one attribute type's values in plain get/set properties, each reading and writing its own
 * private field with no checks or side effects.
 */
using System;

namespace CalbeRo.Models
{
    public class AttributeTypeEntity
    {
        #region Model
        /// <summary>
        /// GID is kept as an arbitrary string; nothing here checks its format, uniqueness or null.
        /// </summary>
        private string _gid;
        private string _name;
        private string _description;
        private string _create_user;
        /// <summary>
        /// The three DateTime fields start at DateTime.MinValue until set, so an unset time cannot
        /// be told apart from that date.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        /// <summary>
        /// IsDelete is only stored; nothing in this class hides the record or fills DeleteUser and
        /// DeleteTime when it becomes true.
        /// </summary>
        private bool _is_delete;
        private string _delete_user;
        private DateTime _delete_time;
        /// <summary>
        /// Sort defaults to 0 when never assigned, and any int, including negatives, is accepted.
        /// </summary>
        private int _sort;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string Description
        {
            set { _description = value; }
            get { return _description; }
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
        public string ModifiedUser
        {
            set { _modified_user = value; }
            get { return _modified_user; }
        }
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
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
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
        #endregion Model
    }
}

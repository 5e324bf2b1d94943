/*
 * Holds one system module row as a property bag in which each property reads and writes one
 * backing field without checks. Text fields start as empty strings rather than null, so a fresh
 * entity can be shown or compared without null tests.
 */
using System;

namespace CalbeRo.Models
{
    //表名：dbo.SYS_MODULE
    //表描述：系统模块
    public class ModuleEntity
    {
        private string _gid = "";
        private string _name = "";
        private string _description = "";
        private string _url = "";
        private string _icon = "";
        private string _parentid = "";
        private int _sort = 0;
        /// <summary>
        /// A new module starts with state 1, while sort, root display and type start at 0.
        /// </summary>
        private int _state = 1;
        private int _showroot = 0;
        private int _type = 0;
        /// <summary>
        /// The audit fields have no initializer: the user names start as null and the times start
        /// at DateTime.MinValue until set.
        /// </summary>
        private string _create_user;
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        
        public ModuleEntity()
        {
        }

        public string Gid
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public string ModuleName
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ModuleDescription
        {
            get { return _description; }
            set { _description = value; }
        }

        public string ModuleUrl
        {
            get { return _url; }
            set { _url = value; }
        }

        public string ModuleIcon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public string ParentID
        {
            get { return _parentid; }
            set { _parentid = value; }
        }

        public int ModuleState
        {
            get { return _state; }
            set { _state = value; }
        }

        public int ModuleSort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        /// <summary>
        /// ShowRootState exposes _showroot and ModuleType exposes _type, both plain ints with no
        /// range check.
        /// </summary>
        public int ShowRootState
        {
            get { return _showroot; }
            set { _showroot = value; }
        }

        public int ModuleType
        {
            get { return _type; }
            set { _type = value; }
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
    }
}

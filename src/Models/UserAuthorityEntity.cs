/*
 * Mutable record for one role entry: an identifier, name, description, module URL, four boolean
 * scope flags, who created or modified it and when, a soft-delete flag, and an attached range
 * object. Each property is a plain get/set over its private field, with no checks and no side
 * effects. Callers fill it field by field after the empty constructor runs, so anything they skip
 * keeps its default value.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 角色表实体
    /// </summary>
    public class UserAuthorityEntity
    {
        private string _gid;
        private string _name;
        private string _description;
        private string _module_url;
        /// <summary>
        /// The four flags all start false, and nothing here keeps them exclusive, so any
        /// combination of them can be true at once.
        /// </summary>
        private bool _is_all=false;
        private bool _is_company=false;
        private bool _is_department=false;
        private bool _is_person=false;
        private string _create_user;
        /// <summary>
        /// The DateTime fields are never assigned by the class, so an unset time reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        /// <summary>
        /// Only a flag: setting it true removes nothing, and the other fields keep their values.
        /// </summary>
        private bool _is_delete=false;

        /// <summary>
        /// Stays null until a caller assigns it, because the constructor leaves it unset.
        /// </summary>
        private UserAuthorityRangeEntity _userAuthorityRangeEntity;

        /// <summary>
        /// Assigns nothing, so every field holds its declared or type default (false, null or
        /// DateTime.MinValue) until a setter is called.
        /// </summary>
        public UserAuthorityEntity()
        {
        }

        public string GID
        {
            get
            {
                return _gid;
            }
            set
            {
                _gid = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public string ModuleUrl
        {
            get
            {
                return _module_url;
            }
            set
            {
                _module_url = value;
            }
        }

        public bool IsAll
        {
            get
            {
                return _is_all;
            }
            set
            {
                _is_all = value;
            }
        }

        public bool IsCompany
        {
            get
            {
                return _is_company;
            }
            set
            {
                _is_company = value;
            }
        }

        public bool IsDepartment
        {
            get
            {
                return _is_department;
            }
            set
            {
                _is_department = value;
            }
        }

        public bool IsPerson
        {
            get
            {
                return _is_person;
            }
            set
            {
                _is_person = value;
            }
        }

        public string CreateUser
        {
            get
            {
                return _create_user;
            }
            set
            {
                _create_user = value;
            }
        }

        public DateTime CreateTime
        {
            get
            {
                return _create_time;
            }
            set
            {
                _create_time = value;
            }
        }

        public string ModifiedUser
        {
            get
            {
                return _modified_user;
            }
            set
            {
                _modified_user = value;
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return _modified_time;
            }
            set
            {
                _modified_time = value;
            }
        }

        public bool IsDelete
        {
            get
            {
                return _is_delete;
            }
            set
            {
                _is_delete = value;
            }
        }

        /// <summary>
        /// The getter returns null until a value is set, so callers must check before reading the
        /// range's members.
        /// </summary>
        public UserAuthorityRangeEntity userAuthorityRange
        {
            get
            {
                return _userAuthorityRangeEntity;
            }
            set
            {
                _userAuthorityRangeEntity = value;
            }
        }
    }
}

/*
 * Holds a user account's data: identifiers, login, code and display names, password text,
 * enrollment and change stamps, deleted and disabled flags, and an optional UserBaseInfoEntity.
 * Properties are plain get/set over their fields. The second constructor only attaches the base
 * info object and sets nothing else.
 */
using System;

namespace CalbeRo.Models
{
    public class UserEntity
    {
        #region fields

        private string _gid;
        private string _username;
        private string _codename;
        private string _showname;
        private string _password;
        private DateTime _enrolltime;
        private string _create_userid;
        private string _modified_userid;
        private DateTime _modified_time;
        /// <summary>
        /// Both flags default to false, so a fresh object counts as neither deleted nor disabled.
        /// They are separate, and setting one leaves the other unchanged.
        /// </summary>
        private bool _isDeleted;
        private bool _isDisable;

        /// <summary>
        /// This stays null when the parameterless constructor is used, so callers reading BaseInfo
        /// must handle null.
        /// </summary>
        UserBaseInfoEntity _baseInfo;

        #endregion

        #region constructs

        public UserEntity() { }

        /// <summary>
        /// Stores baseInfo as given, null included, and every other field keeps its default.
        /// </summary>
        public UserEntity( UserBaseInfoEntity baseInfo )
        {
            _baseInfo = baseInfo;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gid is not generated by the class and stays null until it is assigned.
        /// </summary>
        public string Gid
        {
            get
            {
                return this._gid;
            }
            set
            {
                this._gid = value;
            }
        }

        public string UserName
        {
            get
            {
                return this._username;
            }
            set
            {
                this._username = value;
            }
        }

        public string CodeName
        {
            get
            {
                return this._codename;
            }
            set
            {
                this._codename = value;
            }
        }

        public string ShowName
        {
            get
            {
                return this._showname;
            }
            set
            {
                this._showname = value;
            }
        }

        /// <summary>
        /// PassWord keeps whatever string is set, and this class does not transform or compare it.
        /// </summary>
        public string PassWord
        {
            get
            {
                return this._password;
            }
            set
            {
                this._password = value;
            }
        }

        /// <summary>
        /// EnrollTime and ModifiedTime are not stamped automatically and read DateTime.MinValue
        /// until they are set.
        /// </summary>
        public DateTime EnrollTime
        {
            get
            {
                return this._enrolltime;
            }
            set
            {
                this._enrolltime = value;
            }
        }

        /// <summary>
        /// CreatedUserID and ModifiedUserID are free strings, and no link to any Gid is enforced
        /// here.
        /// </summary>
        public string CreatedUserID
        {
            get
            {
                return this._create_userid;
            }
            set
            {
                this._create_userid = value;
            }
        }

        public string ModifiedUserID
        {
            get
            {
                return this._modified_userid;
            }
            set
            {
                this._modified_userid = value;
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return this._modified_time;
            }
            set
            {
                this._modified_time = value;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return this._isDeleted;
            }
            set
            {
                this._isDeleted = value;
            }
        }

        public bool IsDisable
        {
            get
            {
                return this._isDisable;
            }
            set
            {
                this._isDisable = value;
            }
        }

        public UserBaseInfoEntity BaseInfo
        {
            get
            {
                return _baseInfo;
            }
            set
            {
                _baseInfo = value;
            }
        }

        #endregion
    }
}

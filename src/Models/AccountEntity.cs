/*
 * Plain data holder for an account record, where each property reads and writes its private field
 * directly with no validation or conversion. String fields start as null until they are set. The
 * two DateTime fields start as DateTime.MinValue, because DateTime is a value type and cannot hold
 * null. Anything that needs a value present has to set it before passing the object on.
 */
using System;

namespace CalbeRo.Models
{
    public class AccountEntity
    {
        /// <summary>
        /// Backing fields; the class adds no logic beyond the property accessors.
        /// </summary>
        private string _GID;
        private string _LINKID;
        private string _CODENAME;
        private string _CURRENCY;
        private string _BANKNAME;
        private string _ACCOUNT;
        private string _SubjectCode; // 科目代码
        private string _REMARK;
        private string _FINANCESOFTCODE;

        private string _CREATEUSER;
        /// <summary>
        /// An unset time reads as DateTime.MinValue, not null, so callers cannot tell "never set"
        /// from that value.
        /// </summary>
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;

        // 构造函数
        public AccountEntity(){}
        #region Model
        /// <summary>
        /// Setters store values as given, and null or empty strings pass through unchanged.
        /// </summary>
        public string GID
        {
            get
            {
                return _GID;
            }
            set
            {
                this._GID = value;
            }
        }

        public string LINKID
        {
            get
            {
                return _LINKID;
            }
            set
            {
                this._LINKID = value;
            }
        }

        public string CODENAME
        {
            get
            {
                return _CODENAME;
            }
            set
            {
                this._CODENAME = value;
            }
        }

        public string CURRENCY
        {
            get
            {
                return _CURRENCY;
            }
            set
            {
                this._CURRENCY = value;
            }
        }

        public string BANKNAME
        {
            get
            {
                return _BANKNAME;
            }
            set
            {
                this._BANKNAME = value;
            }
        }

        public string ACCOUNT
        {
            get
            {
                return _ACCOUNT;
            }
            set
            {
                this._ACCOUNT = value;
            }
        }

        public string SubjectCode
        {
            get
            {
                return _SubjectCode;
            }
            set
            {
                this._SubjectCode = value;
            }
        }

        public string REMARK
        {
            get
            {
                return _REMARK;
            }
            set
            {
                this._REMARK = value;
            }
        }

        public string FINANCESOFTCODE
        {
            get
            {
                return _FINANCESOFTCODE;
            }
            set
            {
                this._FINANCESOFTCODE = value;
            }
        }

        public string CREATEUSER
        {
            get
            {
                return _CREATEUSER;
            }
            set
            {
                this._CREATEUSER = value;
            }
        }
        /// <summary>
        /// Nothing in the entity stamps this time; callers must assign it.
        /// </summary>
        public DateTime CREATETIME
        {
            get
            {
                return _CREATETIME;
            }
            set
            {
                this._CREATETIME = value;
            }
        }

        public string MODIFIEDUSER
        {
            get
            {
                return _MODIFIEDUSER;
            }
            set
            {
                this._MODIFIEDUSER = value;
            }
        }
        /// <summary>
        /// Not updated when other properties change; the caller sets it like any other field.
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get
            {
                return _MODIFIEDTIME;
            }
            set
            {
                this._MODIFIEDTIME = value;
            }
        }
        #endregion Model
    }
}

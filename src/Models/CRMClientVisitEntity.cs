/*
 * Holds one CRM client visit record as plain mutable properties, each a direct get and set over
 * its own private field with no validation or conversion. It carries the visit itself, the planned
 * follow-up, creation and modification stamps, and lock state. The parameterless constructor sets
 * nothing, so whatever code loads or saves the record must fill and read every property itself.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// CRM客户拜访类参数
    /// </summary>
    public class CRMClientVisitEntity
    {
        #region Model
        /// <summary>
        /// String fields start as null, so an unassigned key or text reads back as null rather than
        /// as an empty string.
        /// </summary>
        private string _gid;
        private string _clientgid;
        private string _shortname;
        private string _contactname;
        private string _sale;
        private string _visitway;
        private string _visitcontent;
        /// <summary>
        /// DateTime fields are not nullable, so a date that was never assigned reads back as
        /// DateTime.MinValue; callers must treat that value as no date, not as a real one.
        /// </summary>
        private DateTime _visitdate;
        private string _nextaction;
        private string _nextcontent;
        /// <summary>
        /// The follow-up date obeys the same rule, so a visit with no planned next step still
        /// returns DateTime.MinValue here.
        /// </summary>
        private DateTime _nextdate;
        private string _createuser;
        /// <summary>
        /// Creation and modification stamps hold only what the caller assigns; nothing in this
        /// class sets them to the current time.
        /// </summary>
        private DateTime _createtime;
        private string _modifieduser;
        private DateTime _modifiedtime;
        /// <summary>
        /// The lock flag starts false and is independent of _locktime and _lockuser: setting one
        /// updates neither of the others, so all three must be changed together to stay consistent.
        /// </summary>
        private bool _islock;
        private DateTime _locktime;
        private string _lockuser;
        #endregion Model

        #region 构造函数

        /// <summary>
        /// No defaults are applied, so a new instance has null strings, false for the lock flag and
        /// DateTime.MinValue for every date.
        /// </summary>
        public CRMClientVisitEntity()
        { }

        #endregion

        #region 公共属性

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

        public string CLIENTGID
        {
            get
            {
                return _clientgid;
            }
            set
            {
                _clientgid = value;
            }
        }

        public string SHORTNAME
        {
            get
            {
                return _shortname;
            }
            set
            {
                _shortname = value;
            }
        }

        public string CONTACTNAME
        {
            get
            {
                return _contactname;
            }
            set
            {
                _contactname = value;
            }
        }

        public string SALE
        {
            get
            {
                return _sale;
            }
            set
            {
                _sale = value;
            }
        }

        public string VISITWAY
        {
            get
            {
                return _visitway;
            }
            set
            {
                _visitway = value;
            }
        }

        public string VISITCONTENT
        {
            get
            {
                return _visitcontent;
            }
            set
            {
                _visitcontent = value;
            }
        }

        /// <summary>
        /// DateTime is a value type, so the assigned date is copied, and later changes to the
        /// caller's variable do not reach this record.
        /// </summary>
        public DateTime VISITDATE
        {
            get
            {
                return _visitdate;
            }
            set
            {
                _visitdate = value;
            }
        }

        public string NEXTACTION
        {
            get
            {
                return _nextaction;
            }
            set
            {
                _nextaction = value;
            }
        }

        public string NEXTCONTENT
        {
            get
            {
                return _nextcontent;
            }
            set
            {
                _nextcontent = value;
            }
        }

        public DateTime NEXTDATE
        {
            get
            {
                return _nextdate;
            }
            set
            {
                _nextdate = value;
            }
        }

        public string CREATEUSER
        {
            get
            {
                return _createuser;
            }
            set
            {
                _createuser = value;
            }
        }

        public DateTime CREATETIME
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
            }
        }

        public string MODIFIEDUSER
        {
            get
            {
                return _modifieduser;
            }
            set
            {
                _modifieduser = value;
            }
        }

        public DateTime MODIFIEDTIME
        {
            get
            {
                return _modifiedtime;
            }
            set
            {
                _modifiedtime = value;
            }
        }

        public bool ISLOCK
        {
            get
            {
                return _islock;
            }
            set
            {
                _islock = value;
            }
        }

        public DateTime LOCKTIME
        {
            get
            {
                return _locktime;
            }
            set
            {
                _locktime = value;
            }
        }

        public string LOCKUSER
        {
            get
            {
                return _lockuser;
            }
            set
            {
                _lockuser = value;
            }
        }

        #endregion
    }


}

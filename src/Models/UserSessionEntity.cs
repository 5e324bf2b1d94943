/*
 * Holds the fields of a user session record as plain mutable properties: identifiers, creation and
 * deletion details, an expiry length and a type code. Each property reads and writes only its own
 * backing field, with no checks and no links between them. Setting IsDelete does not set
 * DeleteTime, and nothing here works out an expiry from CreateTime and ExpiresMinutes.
 */
using System;

namespace CalbeRo.Models
{
	/// <summary>
	/// UserSessionEntity model.
	/// </summary>
	public class UserSessionEntity
	{
		/// <summary>
		/// Empty constructor.
		/// </summary>
		public UserSessionEntity()
		{
        }

        private string _gid;
        /// <summary>
        /// GID.
        /// </summary>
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

        private string _session_id;
        /// <summary>
        /// SessionID.
        /// </summary>
        public string SessionID
        {
            get
            {
                return _session_id;
            }
            set
            {
                _session_id = value;
            }
        }

        private DateTime _create_time;
        /// <summary>
        /// CreateTime.
        /// </summary>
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

        private string _create_user;
        /// <summary>
        /// CreateUser.
        /// </summary>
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

        private bool _is_delete;
        /// <summary>
        /// IsDelete.
        /// </summary>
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
        /// DeleteTime keeps whatever was set even while IsDelete is false, so callers need IsDelete
        /// to know whether it means anything.
        /// </summary>
        private DateTime _delete_time;
        /// <summary>
        /// DeleteTime.
        /// </summary>
        public DateTime DeleteTime
        {
            get
            {
                return _delete_time;
            }
            set
            {
                _delete_time = value;
            }
        }

        /// <summary>
        /// ExpiresMinutes takes any int, including zero or negative values, because no range is
        /// enforced here.
        /// </summary>
        private int _expires_minutes;
        /// <summary>
        /// ExpiresMinutes.
        /// </summary>
        public int ExpiresMinutes
        {
            get
            {
                return _expires_minutes;
            }
            set
            {
                _expires_minutes = value;
            }
        }

        private int _type;
        /// <summary>
        /// Type.
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}

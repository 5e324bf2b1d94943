/*
 * Holds one chat sign-in record for a user: session ID, sign-in and sign-out times, keep-alive
 * minutes, a delete flag and a database timestamp. Every property is a plain get/set over its own
 * field, with no validation and no defaults set in code.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 用户聊天登录状态实体类
    /// </summary>
    public class UserLoginStatusEntity
    {
        private string _gid;
        private string _user_id;
        private DateTime _sign_in_time;
        private DateTime _sign_out_time;
        private string _session_id;
        /// <summary>
        /// Nothing here applies the 30 minutes named in the summary. A new instance reads 0 until a
        /// caller assigns a value.
        /// </summary>
        private int _expires_minutes;
        /// <summary>
        /// The field is a bool, so a new instance reads false.
        /// </summary>
        private bool _is_delete;
        /// <summary>
        /// This timestamp is kept apart from SignInTime and SignOutTime. The class never fills or
        /// compares any of them itself.
        /// </summary>
        private DateTime _server_datetime;

        public UserLoginStatusEntity() { }

        /// <summary>
        /// 主键
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        /// <summary>
        /// 签入时间
        /// </summary>
        public DateTime SignInTime
        {
            get { return _sign_in_time; }
            set { _sign_in_time = value; }
        }

        /// <summary>
        /// 签出时间
        /// </summary>
        public DateTime SignOutTime
        {
            get { return _sign_out_time; }
            set { _sign_out_time = value; }
        }

        /// <summary>
        /// 会话ID
        /// </summary>
        public string SessionID
        {
            get { return _session_id; }
            set { _session_id = value; }
        }

        /// <summary>
        /// 保持登录时间，默认框架中设置30分钟；
        /// </summary>
        public int ExpiresMinutes
        {
            get { return _expires_minutes; }
            set { _expires_minutes = value; }
        }

        /// <summary>
        /// 删除状态;0：未删除；1：删除
        /// </summary>
        public bool IsDelete
        {
            get { return _is_delete; }
            set { _is_delete = value; }
        }

        /// <summary>
        /// 数据库日期
        /// </summary>
        public DateTime ServerDateTime
        {
            get { return _server_datetime; }
            set { _server_datetime = value; }
        }
    }
}

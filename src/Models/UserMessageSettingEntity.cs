/*
 * Holds one user's message-notification preferences: how often to check for messages, plus three
 * on/off switches for system announcements, countersign requests and completed countersigns. Each
 * property reads and writes its field directly, so a new object has every switch off, an interval
 * of zero and DateTime.MinValue in both timestamps.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 用户消息通知设置
    /// </summary>
    public class UserMessageSettingEntity
    {
        private string _gid; /*GID*/
        private string _user_id;/*用户编号*/
        private DateTime _create_time;/*创建时间*/
        private DateTime _modified_time;/*修改时间*/
        /// <summary>
        /// The interval is an int in seconds according to its property note; there is no range
        /// check, so zero or negative values are stored as given.
        /// </summary>
        private int _message_interval;/*消息检查时间间隔*/
        /// <summary>
        /// The three bool switches default to false, so an object built without loading saved
        /// settings reads as all notifications disabled.
        /// </summary>
        private bool _is_read_system;/*系统公告*/
        private bool _is_read_apply;/*有人会签*/
        private bool _is_read_audit;/*完成会签*/
       
        /// <summary>
        /// 用户消息通知设置
        /// </summary>
        public UserMessageSettingEntity()
        {
        }

        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserID
        {
            set { _user_id = value; }
            get { return _user_id; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }

        /// <summary>
        /// 消息检查时间间隔(s 程度)
        /// </summary>
        public int MessageInterVal
        {
            set { _message_interval = value; }
            get { return _message_interval; }
        }

        /// <summary>
        /// 系统公告
        /// </summary>
        public bool IsReadSystem
        {
            set { _is_read_system = value; }
            get { return _is_read_system; }
        }

        /// <summary>
        /// 有人会签
        /// </summary>
        public bool IsReadApply
        {
            set { _is_read_apply = value; }
            get { return _is_read_apply; }
        }

        /// <summary>
        /// 完成会签
        /// </summary>
        public bool IsReadAudit
        {
            set { _is_read_audit = value; }
            get { return _is_read_audit; }
        }
    }
}

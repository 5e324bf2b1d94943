/*
 * Stores one announcement setting for one client: which announcement (ANNOUNCEGID), for which
 * client (CLIENTGID), a check interval, and separate closed and deleted flags with deletion
 * details. Properties only pass values to and from their fields. A fresh object therefore has null
 * strings, a zero interval, both flags false and DateTime.MinValue in every date.
 */
using System;


namespace CalbeRo.Models
{
    /// <summary>
    /// 系统公告设置
    /// </summary>
    public class SysAnnounceSetEntity
    {
        private string _gid; /*GID*/
        private string _CLIENTGID; /*用户编号*/
        private string _ANNOUNCEGID;/*公告ID*/
        private DateTime _create_time;/*创建时间*/
        private DateTime _modified_time;/*修改时间*/
        /// <summary>
        /// The interval is a bare int with no unit or lower bound here, so a zero left by a default
        /// object looks the same as a deliberate zero.
        /// </summary>
        private int _interval;/*消息检查时间间隔*/
        private bool _ISDELETE;/*是否删除*/
        private DateTime _DELETETIME;/*删除时间*/
        private string _DELETEUSER;/*删除人*/
        /// <summary>
        /// _ISCLOSE and _ISDELETE are independent flags, so a setting can be closed without being
        /// deleted or the reverse. Nothing sets _DELETETIME or _DELETEUSER when _ISDELETE changes.
        /// </summary>
        private bool _ISCLOSE;/*是否关闭公告*/
        /// <summary>
        /// 系统公告设置
        /// </summary>
        public SysAnnounceSetEntity()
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
        public string CLIENTGID
        {
            set { _CLIENTGID = value; }
            get { return _CLIENTGID; }
        }
        /// <summary>
        /// 公告ID
        /// </summary>
        public string ANNOUNCEGID
        {
            set { _ANNOUNCEGID = value; }
            get { return _ANNOUNCEGID; }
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
            // ModifiedTime is not refreshed when other properties change.
            set { _modified_time = value; }
            get { return _modified_time; }
        }

        /// <summary>
        /// 消息检查时间间隔
        /// </summary>
        public int InterVal
        {
            set { _interval = value; }
            get { return _interval; }
        }

        /// <summary>
        /// ISDELETE
        /// </summary>
        public bool ISDELETE
        {
            set { _ISDELETE = value; }
            get { return _ISDELETE; }
        }

        /// <summary>
        /// DELETETIME
        /// </summary>
        public DateTime DELETETIME
        {
            set { _DELETETIME = value; }
            get { return _DELETETIME; }
        }

        /// <summary>
        /// DELETEUSER
        /// </summary>
        public string DELETEUSER
        {
            set { _DELETEUSER = value; }
            get { return _DELETEUSER; }
        }

        /// <summary>
        /// ISCLOSE
        /// </summary>
        public bool ISCLOSE
        {
            set { _ISCLOSE = value; }
            get { return _ISCLOSE; }
        }
    }
}

/*
 * Models one announcement row: name, description, content, audit and soft-delete stamps, a display
 * window from BEGINTIME to ENDTIME, a scroll interval, a type code and an issue flag. Each
 * property simply stores and returns its private field. Rules such as BEGINTIME coming before
 * ENDTIME, or TYPE being 0 or 1, are not enforced here and are left to callers.
 */
using System;

namespace CalbeRo.Models
{
    public class SysAnnounceEntity
    {
        #region - 私有变量 -

        /// <summary>
        /// The string fields have no initializers, so they read as null until assigned.
        /// </summary>
        private string _GID;
        private string _NAME;
        private string _DESCRIPTION;
        private string _ANNOUNCECONTENT;
        private string _CREATEUSER;
        /// <summary>
        /// All five DateTime fields start as DateTime.MinValue, so an unset DELETETIME or ENDTIME
        /// reads as that minimum rather than as a missing value.
        /// </summary>
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;
        private DateTime _BEGINTIME;
        private DateTime _ENDTIME;
        /// <summary>
        /// ISDELETE and ISISSUE start as false. Deletion here is only a flag with its own time and
        /// user, and setting it clears no other field.
        /// </summary>
        private bool _ISDELETE;
        private DateTime _DELETETIME;
        private string _DELETEUSER;
        /// <summary>
        /// INTERVAL is an int, so it defaults to 0 and cannot hold a fractional number of seconds.
        /// </summary>
        private int _INTERVAL;
        /// <summary>
        /// TYPE starts at 0, which the summary lists as the announcement kind. A record whose type
        /// is never set therefore falls into that kind.
        /// </summary>
        private int _TYPE;
        private bool _ISISSUE;

        #endregion

        #region - 公共属性 -

        #region - GID -
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        #endregion


        #region - 名称 -
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }
        #endregion


        #region - 描述 -
        /// <summary>
        /// 描述
        /// </summary>
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }
        #endregion


        #region - 内容 -
        /// <summary>
        /// 内容
        /// </summary>
        public string ANNOUNCECONTENT
        {
            get { return _ANNOUNCECONTENT; }
            set { _ANNOUNCECONTENT = value; }
        }
        #endregion


        #region - 创建人 -
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        #endregion


        #region - 创建时间 -
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        #endregion


        #region - 修改人 -
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        #endregion


        #region - 修改时间 -
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        #endregion


        #region - 开始时间 -
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BEGINTIME
        {
            get { return _BEGINTIME; }
            set { _BEGINTIME = value; }
        }
        #endregion


        #region - 结束时间 -
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime ENDTIME
        {
            // ENDTIME and BEGINTIME are independent fields, and setting one never adjusts the
            // other. A window from 10:00 to 09:00, for example, is stored exactly as given.
            get { return _ENDTIME; }
            set { _ENDTIME = value; }
        }
        #endregion


        #region - ISDELETE -
        /// <summary>
        /// ISDELETE
        /// </summary>
        public bool ISDELETE
        {
            get { return _ISDELETE; }
            set { _ISDELETE = value; }
        }
        #endregion


        #region - 删除时间 -
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _DELETETIME; }
            set { _DELETETIME = value; }
        }
        #endregion


        #region - 删除人 -
        /// <summary>
        /// 删除人
        /// </summary>
        public string DELETEUSER
        {
            get { return _DELETEUSER; }
            set { _DELETEUSER = value; }
        }
        #endregion


        #region - 滚动间隔（秒） -
        /// <summary>
        /// 滚动间隔（秒）
        /// </summary>
        public int INTERVAL
        {
            get { return _INTERVAL; }
            set { _INTERVAL = value; }
        }
        #endregion


        #region - 类型：0-公告，1-白名单地址 -
        /// <summary>
        /// 类型：0-公告，1-白名单地址
        /// </summary>
        public int TYPE
        {
            get { return _TYPE; }
            set { _TYPE = value; }
        }
        #endregion

        #region - ISISSUE -
        /// <summary>
        /// ISISSUE
        /// </summary>
        public bool ISISSUE
        {
            get { return _ISISSUE; }
            set { _ISISSUE = value; }
        }
        #endregion

        #endregion
    }
}

/*
 * Holds one record's fields as plain get/set pairs: a title and contents, begin and end times, a
 * corporate id, an issue flag, and the usual create, modify and delete audit fields. No member
 * computes, validates or links one value to another, so every rule about these values lives in the
 * code that fills and reads the object.
 */
using System;

namespace CalbeRo.Models
{
    public class OpSailingDateEntity
    {
        /// <summary>
        /// The empty constructor leaves every field at its default: strings are null, bools false
        /// and every DateTime is DateTime.MinValue, so an unset time cannot be told apart from one
        /// explicitly set to that value.
        /// </summary>
        public OpSailingDateEntity()
        {
        }

        #region Model
        private string _GID;
        private string _TITLE;
        private string _CONTENTS;
        private string _CREATEUSER;
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;
        /// <summary>
        /// Nothing here ties ISDELETE to DELETETIME or DELETEUSER; setting the flag leaves the time
        /// at MinValue until a caller sets it too.
        /// </summary>
        private bool _ISDELETE;
        private DateTime _DELETETIME;
        private string _DELETEUSER;
        private bool _ISISSUE;
        /// <summary>
        /// BEGINTIME and ENDTIME are stored independently; the class does not check that the begin
        /// time precedes the end time.
        /// </summary>
        private DateTime _BEGINTIME;
        private DateTime _ENDTIME;
        private string _CORPID;
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }
        public string TITLE
        {
            set { _TITLE = value; }
            get { return _TITLE; }
        }
        public string CONTENTS
        {
            set { _CONTENTS = value; }
            get { return _CONTENTS; }
        }
        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }
        public DateTime CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }
        public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }
        public DateTime MODIFIEDTIME
        {
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }
        public bool ISDELETE
        {
            set { _ISDELETE = value; }
            get { return _ISDELETE; }
        }
        public DateTime DELETETIME
        {
            set { _DELETETIME = value; }
            get { return _DELETETIME; }
        }
        public string DELETEUSER
        {
            set { _DELETEUSER = value; }
            get { return _DELETEUSER; }
        }
        /// <summary>
        /// 是否是单证发布
        /// </summary>
        public bool ISISSUE
        {
            set { _ISISSUE = value; }
            get { return _ISISSUE; }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BEGINTIME
        {
            set { _BEGINTIME = value; }
            get { return _BEGINTIME; }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime ENDTIME
        {
            set { _ENDTIME = value; }
            get { return _ENDTIME; }
        }
        /// <summary>
        /// 总公司标识
        /// </summary>
        public string CORPID
        {
            set { _CORPID = value; }
            get { return _CORPID; }
        }
        #endregion Model
    }
}

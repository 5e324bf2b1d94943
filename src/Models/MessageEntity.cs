/*
 * Carries one message record as plain get/set properties: identity, title and body, read tracking,
 * receiver, message kind with an optional task link, deletion markers and a receive type. No field
 * has an initializer, so a new instance holds null strings, false flags, zero integers and
 * default(DateTime), which is DateTime.MinValue, for every timestamp. Setters store values
 * unchecked and no property updates another.
 */
using System;

namespace CalbeRo.Models
{
    public class MessageEntity
    {
        /// <summary>
        /// Unlike the fee template entity, no identifier is generated here, so GID is null until a
        /// caller assigns one.
        /// </summary>
        private string _gid;

        #region 
        public string GID
        {
          get { return _gid; }
          set { _gid = value; }
        }
        #endregion

        private string _name;

        #region 
        public string Name
        {
          get { return _name; }
          set { _name = value; }
        }
        #endregion

        private string _description;

        #region 
        public string Description
        {
          get { return _description; }
          set { _description = value; }
        }
        #endregion

        private DateTime _create_time;

        #region 
        public DateTime CreateTime
        {
          get { return _create_time; }
          set { _create_time = value; }
        }
        #endregion

        /// <summary>
        /// IsRead, ReadCount and LastReadTime are independent fields, so a message can show IsRead
        /// false with a nonzero ReadCount unless the caller updates all of them together.
        /// </summary>
        private bool _is_read;

        #region 
        public bool IsRead
        {
          get { return _is_read; }
          set { _is_read = value; }
        }
        #endregion

        private int _read_count;

        #region 
        public int ReadCount
        {
          get { return _read_count; }
          set { _read_count = value; }
        }
        #endregion

        private string _message_content;

        #region 
        public string  MessageContent
        {
          get { return _message_content; }
          set { _message_content = value; }
        }
        #endregion

        private DateTime _last_readtime;

        #region 
        public DateTime LastReadTime
        {
          get { return _last_readtime; }
          set { _last_readtime = value; }
        }
        #endregion

        private string _receiver;

        #region 
        public string Receiver
        {
          get { return _receiver; }
          set { _receiver = value; }
        }
        #endregion

        private int _type;

        #region 消息的类型 0广播消息 1任务消息
        public int  Type
        {
          get { return _type; }
          set { _type = value; }
        }
        #endregion

        /// <summary>
        /// TaskUrl and TaskID have no link to Type: nothing here clears them for a broadcast
        /// message (Type 0) or requires them for a task message (Type 1).
        /// </summary>
        private string _task_url;

        #region 
        public string TaskUrl
        {
          get { return _task_url; }
          set { _task_url = value; }
        }
        #endregion

        private string _task_id;

        #region 
        public string TaskID
        {
          get { return _task_id; }
          set { _task_id = value; }
        }
        #endregion

        /// <summary>
        /// Setting IsDelete does not fill DeleteUser or DeleteTime, and DeleteTime stays
        /// DateTime.MinValue until assigned.
        /// </summary>
        private bool _is_delete;

        #region 
        public bool IsDelete
        {
          get { return _is_delete; }
          set { _is_delete = value; }
        }
        #endregion

        private string _delete_user;

        #region 
        public string DeleteUser
        {
          get { return _delete_user; }
          set { _delete_user = value; }
        }
        #endregion

        private DateTime _delete_time;

        #region 
        public DateTime  DeleteTime
        {
          get { return _delete_time; }
          set { _delete_time = value; }
        }
        #endregion

        #region
        /// <summary>
        /// Stored as a bare int like Type and 0 when never set; this class assigns it no meaning of
        /// its own.
        /// </summary>
        private int _recv_type;
        public int RecvType
        {
            get { return _recv_type; }
            set { _recv_type = value; }
        }
        #endregion

 
    }

}

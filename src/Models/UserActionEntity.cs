/*
 * Holds one link between a user and an action, with creation and modification audit fields, as a
 * plain mutable data object. Every property reads and writes its own backing field directly, with
 * no validation, so callers fill it in any order. It can also carry the linked ActionEntity object
 * alongside the ActionID string.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 用户权限关系
    /// </summary>
    public class UserActionEntity
    {
        #region 字段
        private string _gid;
        /// <summary>
        /// Nothing links this identifier to the ActionEntity property, so the two are set
        /// separately and can differ.
        /// </summary>
        private string _action_id;
        private string _userid;
        private string _create_user;
        /// <summary>
        /// The two DateTime fields are value types, so when unset they hold DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        #endregion

        #region Action实体
        /// <summary>
        /// This field has no access modifier, so it is private, and it stays null until the
        /// ActionEntity property is assigned.
        /// </summary>
        ActionEntity _actionEntity;
        #endregion

        #region 构造函数
        public UserActionEntity()
        {
        } 
        #endregion

        #region 属性
        /// <summary>
        /// Setters store values exactly as given, so null or empty strings pass through unchanged.
        /// </summary>
        public string GID
        {
            set
            {
                _gid = value;
            }
            get
            {
                return _gid;
            }
        }
        public string ActionID
        {
            set
            {
                _action_id = value;
            }
            get
            {
                return _action_id;
            }
        }
        public string UserID
        {
            set
            {
                _userid = value;
            }
            get
            {
                return _userid;
            }
        }
        public string CreateUser
        {
            set
            {
                _create_user = value;
            }
            get
            {
                return _create_user;
            }
        }
        public DateTime CreateTime
        {
            set
            {
                _create_time = value;
            }
            get
            {
                return _create_time;
            }
        }
        public string ModifiedUser
        {
            set
            {
                _modified_user = value;
            }
            get
            {
                return _modified_user;
            }
        }
        public DateTime ModifiedTime
        {
            set
            {
                _modified_time = value;
            }
            get
            {
                return _modified_time;
            }
        }
        /// <summary>
        /// 权限表
        /// </summary>
        public ActionEntity ActionEntity
        {
            set
            {
                _actionEntity = value;
            }
            get
            {
                return _actionEntity;
            }
        }
        #endregion
    }
}

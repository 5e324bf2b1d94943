/*
 * Holds one user's range settings for one page function. Each property reads and writes its own
 * private field, with no checks and no derived values. A new instance has null strings, zero
 * ranges and DateTime.MinValue times until a caller fills them.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 用户权限实体类
    /// </summary>
    public class UserAuthorityRangeEntity
    {
        /// <summary>
        /// The fields back the properties one-to-one. Nothing else in the class touches them, so
        /// setting a property is the only way to change a value.
        /// </summary>
        private string _gid;
        private string _user_id;
        private string _authority_id;
        /// <summary>
        /// The visible and operate ranges are plain ints. Any value, including negatives, is stored
        /// unchanged.
        /// </summary>
        private int _visible_range;
        private int _operate_range;
        private string _create_user;
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;

        /// <summary>
        /// The constructor sets nothing, so the create and modify audit fields stay at their
        /// defaults until set.
        /// </summary>
        public UserAuthorityRangeEntity() { }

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
        /// 页面功能ID
        /// </summary>
        public string AuthorityID
        {
            get { return _authority_id; }
            set { _authority_id = value; }
        }

        /// <summary>
        /// 列表可见范围
        /// </summary>
        public int VisableRange
        {
            // The property is spelled VisableRange while its field is _visible_range. Callers must
            // use the property name as written.
            get { return _visible_range; }
            set { _visible_range = value; }
        }

        /// <summary>
        /// 操作范围
        /// </summary>
        public int OperateRange
        {
            get { return _operate_range; }
            set { _operate_range = value; }
        }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        /// <summary>
        /// 更新人
        /// </summary>
        public string ModifiedUser
        {
            get { return _modified_user; }
            set { _modified_user = value; }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime ModifiedTime
        {
            get { return _modified_time; }
            set { _modified_time = value; }
        }
    }
}

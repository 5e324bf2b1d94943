using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// Every field keeps its initializer or the language default until set, and nothing here
    /// validates any value.
    /// </summary>
    public class AttributeEntity
    {
        public AttributeEntity()
        {
        }

        /// <summary>
        /// gid
        /// </summary>
        private string _gid;
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;
        /// <summary>
        /// 描述
        /// </summary>
        private string _description;
        /// <summary>
        /// 默认值
        /// </summary>
        private string _default_value;
        /// <summary>
        /// 创建人
        /// </summary>
        private string _create_user;
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _create_time;
        /// <summary>
        /// 更新人
        /// </summary>
        private string _modified_user;
        /// <summary>
        /// 更新时间
        /// </summary>
        private DateTime _modified_time;
        /// <summary>
        /// 是否删除(1：是、0：否，默认：0)
        /// </summary>
        private bool _is_delete=false;
        /// <summary>
        /// 删除人
        /// </summary>
        private string _delete_user;
        /// <summary>
        /// 删除时间
        /// </summary>
        private DateTime _delete_time;
        /// <summary>
        /// 属性类型（1：图片；2：视频；3：产品文档；4：文本；5：选项）
        /// </summary>
        private string _type_id;
        /// <summary>
        /// 是否启动(1：是、0：否)
        /// </summary>
        private int _state;
        /// <summary>
        /// 排序
        /// </summary>
        private int _sort;
        /// <summary>
        /// gid
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        ///  名称
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        /// <summary>
        ///  描述
        /// </summary>
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
        /// <summary>
        ///  默认值
        /// </summary>
        public string DefaultValue
        {
            set { _default_value = value; }
            get { return _default_value; }
        }
        /// <summary>
        ///  创建人
        /// </summary>
        public string CreateUser
        {
            set { _create_user = value; }
            get { return _create_user; }
        }
        /// <summary>
        ///  创建时间
        /// </summary>
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        /// <summary>
        ///  更新人
        /// </summary>
        public string ModifiedUser
        {
            set { _modified_user = value; }
            get { return _modified_user; }
        }
        /// <summary>
        ///  更新时间
        /// </summary>
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }
        /// <summary>
        ///  是否删除(1：是、0：否，默认：0)
        /// </summary>
        public bool IsDelete
        {
            // The note's 1 and 0 correspond to true and false in this bool, and false matches the
            // stated default of 0.
            set { _is_delete = value; }
            get { return _is_delete; }
        }
        /// <summary>
        ///  删除人
        /// </summary>
        public string DeleteUser
        {
            set { _delete_user = value; }
            get { return _delete_user; }
        }
        /// <summary>
        ///  删除时间
        /// </summary>
        public DateTime DeleteTime
        {
            // DeleteTime holds DateTime.MinValue, not null, until assigned, and so do CreateTime
            // and ModifiedTime.
            set { _delete_time = value; }
            get { return _delete_time; }
        }
        /// <summary>
        ///  属性类型（1：图片；2：视频；3：产品文档；4：文本；5：选项）
        /// </summary>
        public string TypeID
        {
            // The type codes are kept as a string, so compare against "4", not 4. Any string is
            // accepted, including ones outside 1 to 5.
            set { _type_id = value; }
            get { return _type_id; }
        }
        /// <summary>
        ///  是否启动(1：是、0：否)
        /// </summary>
        public int State
        {
            // State is an int that starts at 0, which the note reads as not enabled, so a new
            // attribute stays disabled until set to 1. Values other than 0 and 1 are also
            // accepted.
            set { _state = value; }
            get { return _state; }
        }
        /// <summary>
        ///  排序
        /// </summary>
        public int Sort
        {
            // Sort starts at 0 and takes any int, including negative and duplicate values.
            set { _sort = value; }
            get { return _sort; }
        }
    }
}

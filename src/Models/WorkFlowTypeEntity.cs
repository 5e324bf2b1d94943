using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// Plain data holder with no checks in any setter. A new instance has null strings, TypeNo 0
    /// and both times at DateTime.MinValue until they are set.
    /// </summary>
    public class WorkFlowTypeEntity
    {
        #region Public parameter  
        /// <summary>
        /// 主键
        /// </summary>
        private string _gid;

        /// <summary>
        /// 表单类型名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 表单类型描述
        /// </summary>
        private string _description;

        /// <summary>
        /// 表单类型序号，用于表单类型列表的显示顺序
        /// </summary>
        private int _type_no;
        /// <summary>
        /// 创建类型的用户名称
        /// </summary>
        private string _create_user;

        /// <summary>
        /// 类型创建时间
        /// </summary>
        private DateTime _create_time;

        /// <summary>
        /// 类型修改者
        /// </summary>
        private string _modified_user;

        /// <summary>
        /// 类型修改时间
        /// </summary>
        private DateTime _modified_time;
        #endregion

        #region Contructor
        /// <summary>
        /// 实体结构
        /// </summary>
        public WorkFlowTypeEntity()
        {
        }
        #endregion

        #region public method
        /// <summary>
        /// 表单类型GID
        /// </summary>
        public String GID
        {
            get { return _gid; }
            // Stored without checks, so a null or empty GID is accepted.
            set { _gid = value; }
        }

        /// <summary>
        /// 表单类型名称
        /// </summary>
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 表单类型描述
        /// </summary>
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// 表单类型序号，用于表单类型列表的显示顺序
        /// </summary>
        public int TypeNo
        {
            get { return _type_no; }
            // Any int is stored as given. Negative or repeated numbers are accepted, and nothing
            // here keeps list positions unique.
            set { _type_no = value; }
        }

        ///<summary>
        ///创建用户
        ///</summary>
        public String CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }
        ///<summary>
        ///创建时间
        ///</summary>
        public DateTime CreateTime
        {
            get { return _create_time; }
            // DateTime cannot be null, so an unset creation time reads as DateTime.MinValue and
            // must be compared against that value.
            set { _create_time = value; }
        }

        ///<summary>
        ///修改用户
        ///</summary>
        public String ModifiedUser
        {
            get { return _modified_user; }
            set { _modified_user = value; }
        }
        ///<summary>
        ///修改时间
        ///</summary>
        public DateTime ModifiedTime
        {
            get { return _modified_time; }
            // Set independently of CreateTime; nothing here keeps it later than the creation time.
            set { _modified_time = value; }
        }
        #endregion
    }
}

/*
 * Holds a user's basic profile for the user_baseinfo table: GID, login account, company,
 * department, contact numbers and mail. Only GID and COMPANYNAME carry ModelDB, and the rest,
 * USERID included, are carried unmarked. Every field starts as an empty string, and each property
 * passes values through unchecked.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.UserBaseInfo
{
    /// <summary>
    /// 用户基本资料 
    /// </summary>
    [JsonObject]
    public class UserBaseInfoModel : ModelObjectBase
    {
        public UserBaseInfoModel()
            : base()
        {
            TableName = "user_baseinfo";
        }

        #region 成员变量
        private string _gid = string.Empty;
        private string _userid = string.Empty;
        private string _companyname = string.Empty;
        private string _deptname = string.Empty;
        private string _OFFICEPHONE = string.Empty;
        private string _MOBILE = string.Empty;
        private string _FAX = string.Empty;
        private string _EMAIL1 = string.Empty;
        #endregion

        #region 属性定义
        /// <summary>
        /// 操作码
        /// </summary>
        [ModelDB]
        public string GID
        {
            // GID is ModelDB-marked but, unlike the other models' keys, has no IsPrimary flag or
            // operation type, so nothing here generates its value.
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 登录账户
        /// </summary>
        public string USERID
        {
            // USERID, the login account, has no ModelDB attribute, so it is not among the marked
            // columns even though it identifies the user.
            get { return _userid; }
            set { _userid = value; }
        }

        /// <summary>
        /// 公司
        /// </summary>
        [ModelDB]
        public string COMPANYNAME
        {
            get { return _companyname; }
            set { _companyname = value; }
        }

        /// <summary>
        /// 部门
        /// </summary>
        public string DEPTNAME
        {
            get { return _deptname; }
            set { _deptname = value; }
        }

        /// <summary>
        /// 办公座机
        /// </summary>
        public string OFFICEPHONE
        {
            // Phone, mobile, fax and mail are kept as plain text, with no format checks on set.
            get { return _OFFICEPHONE; }
            set { _OFFICEPHONE = value; }
        }

        /// <summary>
        /// 手机
        /// </summary>
        public string MOBILE
        {
            get { return _MOBILE; }
            set { _MOBILE = value; }
        }

        /// <summary>
        /// 传真
        /// </summary>
        public string FAX
        {
            get { return _FAX; }
            set { _FAX = value; }
        }

        /// <summary>
        /// E-mail地址
        /// </summary>
        public string EMAIL1
        {
            get { return _EMAIL1; }
            set { _EMAIL1 = value; }
        }
        #endregion
    }
}

using System.Web;

namespace CalbeRo.TruckMng.Comm.Cookie
{
    /// <summary>
    /// 常量
    /// </summary>
    public class CookieConstant
    {
        #region 构造函数定义
        /// <summary>
        /// 初始化 <see cref="CookieConstant"/> 类的新实例.
        /// </summary>
        public CookieConstant()
        {
        }
        #endregion

        #region 变量定义

        /// <summary>
        /// 多角色时用的cookie名
        /// </summary>
        public static readonly string Roles = "roles";
        /// <summary>
        /// 用户ID
        /// </summary>
        public static readonly string UserId = "DSUSERID";

        /// <summary>
        /// 员工号用户名
        /// </summary>
        public static readonly string UserCode = "CODENAME";

        /// <summary>
        /// 用户名
        /// </summary>
        public static readonly string UserName = "SHOWNAME";

        /// <summary>
        /// 组织代码
        /// </summary>
        public static readonly string OrgCode = "COMPANYCODENAME";

        /// <summary>
        /// 组织名称
        /// </summary>
        public static readonly string OrgName = "COMPANYNAME";

        /// <summary>
        /// 营业所的OrgCode
        /// </summary>
        public static readonly string OrgYwStatus = "OrgYwStatus";

        /// <summary>
        /// 在组织表的类型
        /// </summary>
        public static readonly string OrgType = "OrgType";

        /// <summary>
        /// 总部的OrgCode
        /// </summary>
        public static readonly string ZbOrgCode = "ZbOrgCode";


        /// <summary>
        /// 报入仓管部的OrgCode
        /// </summary>
        public static readonly string InOrgCode = "InOrgCode";

        /// <summary>
        /// 用户在系统里的编码，不一定会经常用到
        /// </summary>
        public static readonly string PosNo = "PosNo";

        /// <summary>
        /// 营业日期
        /// </summary>
        public static readonly string RunDate = "RunDate";


        /// <summary>
        /// 机器配置
        /// </summary>
        public static readonly string MachineConfig = "MachineConfig";

        /// <summary>
        /// 单证号
        /// </summary>
        public static readonly string NoteCount = "NoteCount";
        #endregion
    }
}

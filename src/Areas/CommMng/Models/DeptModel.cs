/*
 * Holds one department record as plain string properties for Newtonsoft.Json; each property reads
 * and writes its own backing field with no checks.
 */
namespace CalbeRo.Areas.CommMng.Models
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class DeptModel
    {
        /// <summary>
        /// Every backing field starts as string.Empty, so a newly built model serializes empty
        /// strings rather than null, though the setters still accept null.
        /// </summary>
        private string _GID=string.Empty;
        /// <summary>
        /// CoDepts表的主键标识
        /// </summary>
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _deptno = string.Empty;
        /// <summary>
        /// 部门代码
        /// </summary>
        public string Deptno
        {
            get { return _deptno; }
            set { _deptno = value; }
        }
        private string _deptname = string.Empty;
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DeptName
        {
            get { return _deptname; }
            set { _deptname = value; }
        }
        private string _manage1 = string.Empty;
        /// <summary>
        /// 管理员1姓名
        /// </summary>
        public string Manage1
        {
            get { return _manage1; }
            set { _manage1 = value; }
        }
    }
}

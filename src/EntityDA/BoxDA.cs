using CalbeRo.DataAccess;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 集装箱信息数据访问类
    /// </summary>
    public class BoxDA
    {
        #region SQL语句
        /// <summary>
        /// 查询所有集装箱信息SQL语句
        /// </summary>
        private const string SQL_SELECT_BOX_ALL = "select * from container_info";
        #endregion


        /// <summary>
        /// 删除集装箱
        /// </summary>
        /// <param name="strGid">主键ID</param>
        /// <returns>返回错误信息</returns>
        public string GetBoxDel(string strGid, string strUserID)
        {
            string strMessage = "";

            string strSql = "delete  from container_info where Cntrid in (" + ToQuotedInList(strGid) + ")";

            bool bRet = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            if (!bRet)
            {
                strMessage = "删除操作出错！";
                return strMessage;
            }

            return strMessage;
        }

        /// <summary>
        /// 删除集装箱
        /// </summary>
        /// <param name="strGid">主键ID</param>
        /// <returns>返回错误信息</returns>
        public string GetBoxBusinessDel(string strGid, string strUserID)
        {
            string strMessage = "";

            string strSql = "delete  from container_business where b_id in (" + ToQuotedInList(strGid) + ")";

            bool bRet = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            if (!bRet)
            {
                strMessage = "删除操作出错！";
                return strMessage;
            }

            return strMessage;
        }

        /// <summary>
        /// 将逗号分隔的主键ID转换为带引号的IN列表
        /// </summary>
        private static string ToQuotedInList(string strGid)
        {
            if (string.IsNullOrEmpty(strGid))
            {
                return strGid;
            }
            string[] items = strGid.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string s = items[i].Trim();
                if (s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'"))
                {
                    s = s.Substring(1, s.Length - 2);
                }
                items[i] = "'" + s.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }
    }
}

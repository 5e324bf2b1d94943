/*
 * Looks up one attribute value for a company by joining attribute to company_attribute, matching
 * the attribute by name and the link by company ID, and returns that value as a string.
 */
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    public class CompanyAttributeDA
    {
        private const string PARM_COMPANY_ATTRIBUTE_GID = "@gid";
        private const string PARM_COMPANY_ATTRIBUTE_COMPANY_ID = "@company_id";
        private const string PARM_COMPANY_ATTRIBUTE_ATTRIBUTE_ID = "@attribute_id";
        private const string PARM_COMPANY_ATTRIBUTE_VALUE = "@value";
        private const string PARM_COMPANY_ATTRIBUTE_CREATE_USER = "@create_user";
        private const string PARM_COMPANY_ATTRIBUTE_CREATE_TIME = "@create_time";
        private const string PARM_COMPANY_ATTRIBUTE_MODIFIED_USER = "@modified_user";
        private const string PARM_COMPANY_ATTRIBUTE_MODIFIED_TIME = "@modified_time";
        private const string PARM_COMPANY_ATTRIBUTE_IS_DELETE = "@is_delete";
        private const string PARM_COMPANY_ATTRIBUTE_DELETE_USER = "@delete_user";
        private const string PARM_COMPANY_ATTRIBUTE_DELETE_TIME = "@delete_time";
        private const string PARM_ATTRIBUTE_NAME = "@name";

        private const string SQL_SELECT_COMPANY_ATTRIBUTE_VALUE = " SELECT VALUE FROM attribute AS A INNER JOIN company_attribute AS B ON A.GID = B.ATTRIBUTEID WHERE A.NAME = @name AND B.COMPANYID = @company_id ";

        /// <summary>
        /// 个人和公司的属性名称
        /// </summary>
        /// <param name="tempAttributeName"></param>
        /// <returns></returns>
        public string GetCompanyAttributeValue(string tempCompanyID, string tempAttributeName)
        {
            string retString = "";

            // 读取公司表的信息
            using (SqlConnection cn = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                SqlParameter[] commandParameters ={
											   new SqlParameter(PARM_ATTRIBUTE_NAME, SqlDbType.VarChar, 50),//名称
											   new SqlParameter(PARM_COMPANY_ATTRIBUTE_COMPANY_ID, SqlDbType.VarChar,36)//公司编号
			};
                commandParameters[0].Value = tempAttributeName;
                commandParameters[1].Value = tempCompanyID;
                // ExecuteScalar yields the first column of the first row. No row, a NULL VALUE or
                // a non-string value makes the as cast give null, which ?? turns into an empty
                // string, so callers never receive null.
                retString = WebSqlHelper.SqlHelper.ExecuteScalar(cn, CommandType.Text, SQL_SELECT_COMPANY_ATTRIBUTE_VALUE, commandParameters) as string ?? "";
            }
            return retString;
        }
    }
}

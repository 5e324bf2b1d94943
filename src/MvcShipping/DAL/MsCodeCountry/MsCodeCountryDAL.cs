/*
 * Reads and writes rows of the code_country table through the Enterprise Library data block.
 * GetDataList builds a SELECT over the eight country columns, adds a caller-supplied filter and an
 * ORDER BY, and hands the text to SetData, which maps each reader row to a CodeCountry. GetData
 * reuses GetDataList and keeps only the first row. SaveDetail writes a whole batch in one
 * transaction: it inserts each model whose GID is "*" or empty and updates every other model by
 * GID, so the batch is stored completely or not at all.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Transactions;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.MvcShipping.Models.MsCodeCountry;

namespace CalbeRo.MvcShipping.DAL.MsCodeCountry
{
    /// <summary>
    /// 国家地区代码
    /// </summary>
    public class MsCodeCountryDAL
    {
        /// <summary>
        /// 获取国家地区代码列表
        /// </summary>
        public static List<CodeCountry> GetDataList(string strCondition, string companyid, string sort = null)
        {
            
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("[GID],[COUNTRYID],[COUNTRY],[COUNTRYENAME],[CAPITAL],[CHAU],[EXPLAIN],[COUNTRYID_3]");
            strSql.Append(" from code_country ");

            // strCondition is appended as raw SQL text after WHERE, so it must be a complete
            // predicate; null or empty reads every row of the table.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" WHERE " + strCondition);
            }

            // When Getsortstring yields no text, rows are ordered by COUNTRY and then by
            // COUNTRYENAME.
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            } else
            {
                strSql.Append(" order by COUNTRY,COUNTRYENAME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取单笔数据
        /// </summary>
        public static CodeCountry GetData(string condition, string companyid)
        {
            CodeCountry model = null;
            // No sort is passed here, so which row comes first depends on the ordering GetDataList
            // applies by default.
            List<CodeCountry> list = GetDataList(condition, companyid);
            if (list.Count > 0) model = list[0];
            // Never returns null: when nothing matches, callers get an empty CodeCountry and must
            // inspect a field such as GID to tell that case apart.
            if (model == null)
            {
                model = new CodeCountry();
            }
            return model;
        }

        private static List<CodeCountry> SetData(StringBuilder strSql)
        {
            List<CodeCountry> list = new List<CodeCountry>();
            // CreateDatabase without a name uses the default database from configuration.
            Database dbWrapper = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when a row fails to map.
            using (IDataReader dataReader = dbWrapper.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    CodeCountry model = new CodeCountry();
                    // Convert.ToString turns a DBNull column into an empty string, so NULL columns
                    // reach the model as "" rather than null.
                    model.GID = Convert.ToString(dataReader["GID"]);
                    model.COUNTRYID = Convert.ToString(dataReader["COUNTRYID"]);
                    model.COUNTRY = Convert.ToString(dataReader["COUNTRY"]);
                    model.COUNTRYENAME = Convert.ToString(dataReader["COUNTRYENAME"]);
                    model.CAPITAL = Convert.ToString(dataReader["CAPITAL"]);
                    model.CHAU = Convert.ToString(dataReader["CHAU"]);
                    model.EXPLAIN = Convert.ToString(dataReader["EXPLAIN"]);
                    model.COUNTRYID_3 = Convert.ToString(dataReader["COUNTRYID_3"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }


        /// <summary>
        /// 国家地区代码保存
        /// </summary>
        public static DBResult SaveDetail(List<CodeCountry> bodyList,string companyid)
        {
            DBResult result = new DBResult();
            
            // One connection and one transaction cover every row of the batch, so a failure on any
            // row undoes all rows written before it.
            Database dbWrapper = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = dbWrapper.CreateConnection())
            {
                cn.Open();
                DbTransaction dt = cn.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every row; only their parameter
                    // values change per iteration.
                    DbCommand cmdInsert = dbWrapper.GetSqlStringCommand(@"insert into code_country ([GID],[COUNTRYID],[COUNTRY],[COUNTRYENAME],[CAPITAL],[CHAU],[EXPLAIN],[COUNTRYID_3]) 
                                   values (@GID,@COUNTRYID,@COUNTRY,@COUNTRYENAME,@CAPITAL,@CHAU,@EXPLAIN,@COUNTRYID_3) ");

                    DbCommand cmdUpdate = dbWrapper.GetSqlStringCommand(@"update code_country set COUNTRYID=@COUNTRYID,COUNTRY=@COUNTRY,COUNTRYENAME=@COUNTRYENAME,CAPITAL=@CAPITAL,CHAU=@CHAU,EXPLAIN=@EXPLAIN,COUNTRYID_3=@COUNTRYID_3 where GID=@GID  ");

                    // A null list skips the loop, commits an empty transaction and is reported as
                    // a success.
                    if (bodyList != null)
                    {
                        foreach (CodeCountry m in bodyList)
                        {
                            // "*" or an empty string marks a new row; any other GID is used as the
                            // key of an existing row to update.
                            if (m.GID == "*" || m.GID == "")
                            {
                                #region 新增
                                // AddInParameter adds to the parameter collection, so without
                                // clearing it the second insert would carry duplicate parameter
                                // names.
                                cmdInsert.Parameters.Clear();

                                // New rows always get a freshly generated GUID; the "*" or empty
                                // value sent by the caller is never stored.
                                dbWrapper.AddInParameter(cmdInsert, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                dbWrapper.AddInParameter(cmdInsert, "@COUNTRYID", DbType.String, m.COUNTRYID);
                                dbWrapper.AddInParameter(cmdInsert, "@COUNTRY", DbType.String, m.COUNTRY);
                                dbWrapper.AddInParameter(cmdInsert, "@COUNTRYENAME", DbType.String, m.COUNTRYENAME);
                                dbWrapper.AddInParameter(cmdInsert, "@CAPITAL", DbType.String, m.CAPITAL);
                                dbWrapper.AddInParameter(cmdInsert, "@CHAU", DbType.String, m.CHAU);
                                dbWrapper.AddInParameter(cmdInsert, "@EXPLAIN", DbType.String, m.EXPLAIN);
                                dbWrapper.AddInParameter(cmdInsert, "@COUNTRYID_3", DbType.String, m.COUNTRYID_3);
                                dbWrapper.ExecuteNonQuery(cmdInsert, dt);
                                #endregion
                            }
                            else
                            {
                                #region 更新
                                cmdUpdate.Parameters.Clear();

                                dbWrapper.AddInParameter(cmdUpdate, "@GID", DbType.String, m.GID);
                                dbWrapper.AddInParameter(cmdUpdate, "@COUNTRYID", DbType.String, m.COUNTRYID);
                                dbWrapper.AddInParameter(cmdUpdate, "@COUNTRY", DbType.String, m.COUNTRY);
                                dbWrapper.AddInParameter(cmdUpdate, "@COUNTRYENAME", DbType.String, m.COUNTRYENAME);
                                dbWrapper.AddInParameter(cmdUpdate, "@CAPITAL", DbType.String, m.CAPITAL);
                                dbWrapper.AddInParameter(cmdUpdate, "@CHAU", DbType.String, m.CHAU);
                                dbWrapper.AddInParameter(cmdUpdate, "@EXPLAIN", DbType.String, m.EXPLAIN);
                                dbWrapper.AddInParameter(cmdUpdate, "@COUNTRYID_3", DbType.String, m.COUNTRYID_3);
                                // An update whose GID matches no row changes nothing and raises no
                                // error, so the batch still commits.
                                dbWrapper.ExecuteNonQuery(cmdUpdate, dt);
                                #endregion
                            }
                        }
                    }
                    #region 提交保存结果

                    dt.Commit();
                    #endregion
                }
                catch (Exception ex)
                {
                    // Every failure is reported with the same generic message and the exception
                    // detail is not returned.
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;

            return result;
        }
    }
}

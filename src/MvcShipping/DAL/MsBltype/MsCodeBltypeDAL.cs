/*
 * Reads and writes GID/BLTYPE rows of the code_issutype table as CodeBltype objects through the
 * Enterprise Library default database. GetDataList builds a SELECT from a caller-supplied filter
 * and sort, and SetData runs it and maps each row; GetData takes the first row of that list.
 * SaveDetail writes a whole list in one transaction, inserting or updating each item depending on
 * its GID. It reports the outcome in a DBResult rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.CodeBltype;
using CalbeRo.Areas.CommMng.Models;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsBltype
{
    public class MsCodeBltypeDAL
    {

        /// <summary>
        /// strCondition is appended verbatim after WHERE, so it must be a complete SQL predicate;
        /// null or empty returns every row. When DatasetSort.Getsortstring yields nothing for sort,
        /// rows are ordered by BLTYPE.
        /// </summary>
        public static List<CodeBltype> GetDataList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,BLTYPE");
            strSql.Append(" from code_issutype ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" WHERE " + strCondition);
            }


            var strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by BLTYPE");
            }
            return SetData(strSql);
        }


        /// <summary>
        /// Never returns null: with no match it returns a new, empty CodeBltype. When several rows
        /// match, the first in the list's order wins.
        /// </summary>
        public static CodeBltype GetData(string condition)
        {
            CodeBltype entity = null;
            List<CodeBltype> ls = GetDataList(condition);
            if (ls.Count > 0) entity = ls[0];
            if (entity == null)
            {
                entity = new CodeBltype();
            }
            return entity;
        }

        private static List<CodeBltype> SetData(StringBuilder strSql)
        {
            List<CodeBltype> dsList = new List<CodeBltype>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeBltype ds = new CodeBltype();

                    // Convert.ToString turns a DBNull column into an empty string, so null columns
                    // come back as "".
                    ds.GID = Convert.ToString(reader["GID"]);
                    ds.BLTYPE = Convert.ToString(reader["BLTYPE"]);

                    dsList.Add(ds);
                }
                reader.Close();
            }
            return dsList;
        }

        public static DBResult SaveDetail(List<CodeBltype> bodyList)
        {
            DBResult d = new DBResult();
            #region 处理图式明细
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection())
            {
                connection.Open();
                // Every insert and update below runs on this one transaction, so a single failing
                // item undoes all earlier writes from this call.
                DbTransaction transaction = connection.BeginTransaction();
                try
                {

                    DbCommand dbCommandInsert = database.GetSqlStringCommand(@"insert into code_issutype (GID,BLTYPE) 
                                   values (@GID,@BLTYPE) ");
                    DbCommand dbCommandUpdate = database.GetSqlStringCommand(@"update code_issutype set BLTYPE=@BLTYPE where GID=@GID  ");

                    #region 添加数据
                    if (bodyList != null)
                    {
                        foreach (CodeBltype item in bodyList)
                        {
                            // "*" or "" marks a new row. For example, an item with GID "*" is
                            // inserted under a fresh GUID string, while its own GID field is left
                            // as "*". An item with GID "abc" updates the row whose GID is "abc";
                            // if no such row exists, the update changes nothing and raises no
                            // error. A null GID takes the update branch.
                            if (item.GID == "*" || item.GID == "")
                            {
                                #region 添加
                                // The same command object is reused for every item, so its
                                // parameters are cleared first; otherwise a second insert would
                                // carry duplicate @GID/@BLTYPE parameters.
                                dbCommandInsert.Parameters.Clear();
                                #region
                                database.AddInParameter(dbCommandInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(dbCommandInsert, "@BLTYPE", DbType.String, item.BLTYPE);
                                database.ExecuteNonQuery(dbCommandInsert, transaction);
                                #endregion
                                #endregion
                            }
                            else
                            {
                                #region 修改
                                dbCommandUpdate.Parameters.Clear();
                                #region
                                database.AddInParameter(dbCommandUpdate, "@GID", DbType.String, item.GID);
                                database.AddInParameter(dbCommandUpdate, "@BLTYPE", DbType.String, item.BLTYPE);
                                database.ExecuteNonQuery(dbCommandUpdate, transaction);
                                #endregion
                                #endregion
                            }

                        }
                    }
                    #endregion

                    // Commit is reached only after every item has executed without an exception.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // The exception is not rethrown; the caller only sees Success false and a
                    // fixed message.
                    transaction.Rollback();
                    d.Success = false;
                    d.Message = "保存出现错误，请重试或联系系统管理员";
                    return d;
                }
            }
            #endregion
            // A null or empty bodyList also ends here as a success with nothing written.
            d.Success = true;
            d.Message = "保存成功" + d.Message;
            return d;
        }
    }
}

/*
 * Reads and saves airport codes held in the code_air_port table. GetDataList builds a SELECT with
 * an optional WHERE and sort order, and SetData runs it and maps each row to a CodeAirPort;
 * GetData returns the first match or an empty object. SaveDetail writes a whole list inside one
 * transaction. It inserts rows whose GID is "*" or empty under a freshly generated GUID and
 * updates the others by GID. Any failure rolls back every row and returns a failure result instead
 * of throwing.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.CodeAirPort;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsCodeAirPort
{
    /// <summary>
    /// 
    /// <para>功能说明： 数据抓取 访问数据库</para>
    /// <para>调用方法：</para>
    /// </summary>
    public class MsCodeAirPortDAL
    {
        #region 列表查询
        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<CodeAirPort> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Display columns join code and name with a hyphen, e.g. PORTID "PVG" and PORTENAME
            // "SHANGHAI" give "PVG-SHANGHAI"; with the + operator, a NULL in either part makes the
            // whole value NULL, which SetData turns into an empty string.
            strSql.Append("GID,PORTID,PORTENAME,PORTCNAME,CITY,COUNTRY,PORTID+'-'+PORTENAME CODEANDNAME,PORTID+'-'+PORTCNAME CODEANDCNAME");
            strSql.Append(" from code_air_port ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Here strCondition becomes the whole WHERE clause, so it must be a complete
                // predicate on code_air_port columns.
                strSql.Append(" WHERE " + strCondition);
            }

            string orderbysql = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderbysql))
            {
                strSql.Append(" order by " + orderbysql);
            }
            else
            {
                // The default order groups ports by country and then sorts them by code within
                // each country.
                strSql.Append(" order by COUNTRY,PORTID");
            }

            return SetData(strSql);
        }
        #endregion
        #region 查询对象
        /// <summary>
        /// 查询对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CodeAirPort GetData(string condition, string companyid)
        {
            CodeAirPort m = null;
            List<CodeAirPort> ms = GetDataList(condition, companyid, null);
            // Only the first row in country-then-code order is kept when several match.
            if (ms.Count > 0) m = ms[0];
            // No match returns a new empty CodeAirPort, never null.
            if (m == null)
            {
                m = new CodeAirPort();
                

            }
            return m;

        }
        #endregion
        #region 设置数据
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CodeAirPort> SetData(StringBuilder strSql)
        {
            List<CodeAirPort> returnList = new List<CodeAirPort>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeAirPort item = new CodeAirPort();
                    // Convert.ToString turns DBNull columns into empty strings, so every text
                    // property is non-null.
                    item.GID = Convert.ToString(reader["GID"]);
                    item.PORTID = Convert.ToString(reader["PORTID"]);
                    item.PORTENAME = Convert.ToString(reader["PORTENAME"]);
                    item.PORTCNAME = Convert.ToString(reader["PORTCNAME"]);
                    item.CITY = Convert.ToString(reader["CITY"]);
                    item.COUNTRY = Convert.ToString(reader["COUNTRY"]);
                    item.CODEANDNAME = Convert.ToString(reader["CODEANDNAME"]);
                    item.CODEANDCNAME = Convert.ToString(reader["CODEANDCNAME"]);

                    returnList.Add(item);
                }
                reader.Close();
            }
            return returnList;
        }
        #endregion
        #region 保存表体
        public static HcUtility.Comm.DBResult SaveDetail(List<CodeAirPort> bodyList, string companyid)
        {
            HcUtility.Comm.DBResult re = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                // The connection is opened here so that every insert and update below can share
                // one transaction on it.
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {

                    // Each command is built once and reused for every item; the parameters are
                    // rebuilt per item from the item's fields.
                    DbCommand dcInsert = db.GetSqlStringCommand(
                   @"insert into code_air_port (GID,PORTID,PORTENAME,PORTCNAME,CITY,COUNTRY) 
                                   values (@GID,@PORTID,@PORTENAME,@PORTCNAME,@CITY,@COUNTRY) "
                   );

                    DbCommand dcUpdate = db.GetSqlStringCommand(
                    @"update code_air_port set PORTID=@PORTID,PORTENAME=@PORTENAME,PORTCNAME=@PORTCNAME,CITY=@CITY,COUNTRY=@COUNTRY where GID=@GID  "
                    );

                    //表体
                    if (bodyList != null)
                    {
                        foreach (CodeAirPort item in bodyList)
                        {
                            // A GID of "*" or "" marks a new row. A null GID takes the update
                            // path, and since GID=NULL never matches, nothing is changed for it.
                            if (item.GID == "*" || item.GID == "")
                            {
                                // Clearing first stops parameters from the previous item piling up
                                // on the shared command.
                                dcInsert.Parameters.Clear();
                                // A new GUID becomes the key, and the client's placeholder GID is
                                // discarded.
                                db.AddInParameter(dcInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(dcInsert, "@PORTID", DbType.String, item.PORTID);
                                db.AddInParameter(dcInsert, "@PORTENAME", DbType.String, item.PORTENAME);
                                db.AddInParameter(dcInsert, "@PORTCNAME", DbType.String, item.PORTCNAME);
                                db.AddInParameter(dcInsert, "@CITY", DbType.String, item.CITY);
                                db.AddInParameter(dcInsert, "@COUNTRY", DbType.String, item.COUNTRY);
                                
                                // The command runs inside tran, so a later failure also undoes
                                // this insert.
                                db.ExecuteNonQuery(dcInsert, tran);
                            }
                            else
                            {
                                dcUpdate.Parameters.Clear();
                                db.AddInParameter(dcUpdate, "@GID", DbType.String, item.GID);
                                db.AddInParameter(dcUpdate, "@PORTID", DbType.String, item.PORTID);
                                db.AddInParameter(dcUpdate, "@PORTENAME", DbType.String, item.PORTENAME);
                                db.AddInParameter(dcUpdate, "@PORTCNAME", DbType.String, item.PORTCNAME);
                                db.AddInParameter(dcUpdate, "@CITY", DbType.String, item.CITY);
                                db.AddInParameter(dcUpdate, "@COUNTRY", DbType.String, item.COUNTRY);
                                // The number of affected rows is not checked, so a GID with no
                                // matching row changes nothing and raises no error.
                                db.ExecuteNonQuery(dcUpdate, tran);
                            }
                        }

                    }
                    // Commit happens only after every item has been written, so the list is saved
                    // all together or not at all.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Any exception undoes all earlier inserts and updates and returns a fixed
                    // message; the exception details are not kept.
                    tran.Rollback();
                    re.Success = false;
                    re.Message = "保存出现错误，请重试或联系系统管理员";
                    return re;
                }
            }
            // Success is reached only after a completed commit, because the catch block returns
            // early.
            re.Success = true;
            re.Message = "保存成功" + re.Message;
            return re;
        }
        #endregion
    }
}

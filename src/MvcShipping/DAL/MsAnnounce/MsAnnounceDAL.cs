/*
 * Reads the system announcements that are currently live from sys_announce and turns each row into
 * an Announce object. GetDataList builds a SELECT that keeps only rows that are not deleted, are
 * issued, and whose BEGINTIME to ENDTIME window covers today's date. It then adds the caller's
 * condition and sort order and hands the text to SetData, which runs the query and copies the
 * columns into objects. GetData reuses GetDataList and keeps just the first row.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsAnnounce;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsAnnounce
{
    /// <summary>
    /// 
    /// <para>功能说明： 系统公告 访问数据库</para>
    /// <para>调用方法：</para>
    /// </summary>
    public class MsAnnounceDAL
    {
        #region 列表查询
        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<Announce> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,NAME,DESCRIPTION,ANNOUNCECONTENT,CREATETIME,CREATEUSER,");
            strSql.Append("MODIFIEDUSER,MODIFIEDTIME,BEGINTIME,ENDTIME,ISDELETE,DELETEUSER,DELETETIME,INTERVAL,TYPE,ISISSUE");
            // The creator's display name comes from a subquery on [user]; when no user matches,
            // the column is NULL and SetData turns it into an empty string.
            strSql.Append(",(select showname from [user] where gid=sys_announce.CREATEUSER) CREATEUSERREF");
            // TYPEREF is worked out in SQL: TYPE 1 gives 内部公告 (internal), and any other value,
            // NULL included, falls to ELSE and gives 外部公告 (external).
            strSql.Append(",(CASE TYPE WHEN 1 THEN '内部公告' ELSE '外部公告' END) TYPEREF");
            strSql.Append(" from sys_announce where ISDELETE<>1 and ISISSUE=1 ");
            // Today is written as yyyy-MM-dd with no time part, so the compare is against
            // midnight: ENDTIME >= midnight keeps an announcement all through its last day, while
            // a BEGINTIME later today is left out until tomorrow.
            strSql.Append("and ENDTIME>='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' ");
            strSql.Append("and BEGINTIME<='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is added as raw SQL after "and", so it must be a complete predicate
                // on sys_announce columns; null or empty adds nothing.
                strSql.Append(" and " + strCondition);
            }

            // When Getsortstring gives no ORDER BY text, the list falls back to the most recently
            // modified first.
            string orderbysql = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderbysql))
            {
                strSql.Append(" order by " + orderbysql);
            }
            else
            {
                strSql.Append(" order by MODIFIEDTIME DESC");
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
        public static Announce GetData(string condition, string companyid)
        {
            Announce m = null;
            List<Announce> ms = GetDataList(condition, companyid, null);
            // When several rows match, the first one in the chosen order wins; with the default
            // sort, that is the most recently modified.
            if (ms.Count > 0) m = ms[0];
            // No match gives a new empty Announce instead of null, so callers can read its fields
            // without a null check.
            if (m == null)
            {
                m = new Announce();
                              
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
        private static List<Announce> SetData(StringBuilder strSql)
        {
            List<Announce> returnList = new List<Announce>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Announce item = new Announce();
                    // Convert.ToString turns DBNull into an empty string, so the text fields are
                    // never null.
                    item.GID = Convert.ToString(reader["GID"]);
                    item.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    item.ANNOUNCECONTENT = Convert.ToString(reader["ANNOUNCECONTENT"]);
                    // Date, number and flag columns are checked for DBNull first because
                    // Convert.ToDateTime, ToInt16 and ToBoolean would throw on it; skipped fields
                    // keep the Announce defaults.
                    if (reader["CREATETIME"] != DBNull.Value) item.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]);
                    item.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    item.CREATEUSERREF = Convert.ToString(reader["CREATEUSERREF"]);
                    if (reader["MODIFIEDTIME"] != DBNull.Value) item.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);
                    // BEGINTIME and ENDTIME are kept on the model as yyyy-MM-dd strings, so any
                    // time-of-day in the column is dropped.
                    if (reader["BEGINTIME"] != DBNull.Value) item.BEGINTIME = Convert.ToDateTime(reader["BEGINTIME"]).ToString("yyyy-MM-dd");
                    if (reader["ENDTIME"] != DBNull.Value) item.ENDTIME = Convert.ToDateTime(reader["ENDTIME"]).ToString("yyyy-MM-dd");
                    if (reader["TYPE"] != DBNull.Value) item.TYPE = Convert.ToInt16(reader["TYPE"]);
                    item.TYPEREF = Convert.ToString(reader["TYPEREF"]);
                    if (reader["ISISSUE"] != DBNull.Value) item.ISISSUE = Convert.ToBoolean(reader["ISISSUE"]);
                    returnList.Add(item);
                }
                reader.Close();
            }
            return returnList;
        }
        #endregion
    }
}

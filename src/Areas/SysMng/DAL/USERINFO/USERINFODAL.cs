/*
 * Reads user rows from the [USER] table and profile rows from [USER_BASEINFO] into model lists.
 * Each public list method builds a SELECT text and appends the caller's condition word for word
 * after WHERE. It then hands the text to a private reader, which runs it against the default
 * database and maps each row by column name. GetData builds on GetDataList to return a single
 * user.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using CalbeRo.Areas.SysMng.Models.USERINFO;
namespace CalbeRo.Areas.SysMng.DAL.USERINFO
{
    /// <summary>
    /// 用户管理数据访问操作
    /// </summary>
    public class USERINFODAL
    {
        /// <summary>
        /// 通过条件获取列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>列表</returns>
        public static List<USERmb> GetDataList(string strCondition)
        {
            // The condition is pasted after the alias U, so it must be a SQL predicate written
            // against U, such as U.GID='abc'. A null or empty condition adds no WHERE and selects
            // every user.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("U.GID,U.SHOWNAME,U.PASSWORD");
            strSql.Append(" from [USER] U  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        private static List<USERmb> SetData(StringBuilder strSql)
        {
            List<USERmb> lstData = new List<USERmb>();
            // CreateDatabase with no name opens the default database from configuration. The using
            // block disposes the reader even if mapping throws partway through.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    USERmb model = new USERmb();
                    // Convert.ToString turns a DBNull column into an empty string, so no mapped
                    // field is null. The names read here must match the columns selected in
                    // GetDataList, or the indexer throws.
                    model.GID = Convert.ToString(dr["GID"]);
                    model.SHOWNAME = Convert.ToString(dr["SHOWNAME"]);
                    model.PASSWORD = Convert.ToString(dr["PASSWORD"]);
                    lstData.Add(model);
                }
                dr.Close();
            }
            return lstData;
        }
        /// <summary>
        /// 获取单个对象实体
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>对象实体</returns>
        public static USERmb GetData(string condition)
        {
            List<USERmb> lstusermb = GetDataList(condition);
            // No ORDER BY is applied, so with several matches the first row is whichever one the
            // database returns first. With no match an empty USERmb is returned, never null.
            if (lstusermb.Count > 0) return lstusermb[0]; else return new USERmb();
        }

        /// <summary>
        /// 通过条件获取列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>列表</returns>
        public static List<USERINFOmb> GetUSERINFOList(string strCondition)
        {
            // Follows the same pattern as GetDataList but reads [USER_BASEINFO] under alias UI, so
            // conditions must name UI columns, for example UI.USERID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("UI.GID,UI.USERID,UI.OFFICEPHONE,UI.HOMEPHONE,UI.MOBILE,UI.FAX,UI.EMAIL1,UI.EMAIL2,UI.HOMEADDRESS,UI.QQ");
            strSql.Append(" from [USER_BASEINFO] UI  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetUSERINFOData(strSql);
        }

        private static List<USERINFOmb> SetUSERINFOData(StringBuilder strSql)
        {
            List<USERINFOmb> lstData = new List<USERINFOmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    USERINFOmb model = new USERINFOmb();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.USERID = Convert.ToString(dr["USERID"]);

                    model.OFFICEPHONE = Convert.ToString(dr["OFFICEPHONE"]);
                    model.HOMEPHONE = Convert.ToString(dr["HOMEPHONE"]);
                    model.MOBILE = Convert.ToString(dr["MOBILE"]);
                    model.FAX = Convert.ToString(dr["FAX"]);
                    model.EMAIL1 = Convert.ToString(dr["EMAIL1"]);
                    model.EMAIL2 = Convert.ToString(dr["EMAIL2"]);
                    model.HOMEADDRESS = Convert.ToString(dr["HOMEADDRESS"]);
                    model.QQ = Convert.ToString(dr["QQ"]);
                    lstData.Add(model);
                }
                dr.Close();
            }
            return lstData;
        }
    

    }
}

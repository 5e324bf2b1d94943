/*
 * Reads FTP parameter rows from code_FtpSet for one company and turns them into CodeFtpSet
 * objects. GetDataList builds the SELECT text and always limits it to the given CORPID. It then
 * adds the caller's extra condition and an order clause, and hands the text to SetData, which runs
 * it and maps each row by column name. GetData takes the first row of that list and falls back to
 * an empty object, so it never returns null.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.FtpSet;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.MsCodeFtpSet
{
    /// <summary>
    /// FTP参数设定数据操作类
    /// </summary>
    public class MsCodeFtpSetDAL
    {
        /// <summary>
        /// 取得FTP参数设定数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns>FTP参数设定数据列表</returns>
        public static List<CodeFtpSet> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,EDINAME,SERVERIP,FOLDERNAME,USERNAME,[PASSWORD],CORPID,SENDCODE,RECEIVEEMAIL,RECEIVESIEMAIL,");
            strSql.Append("RECEIVECODE,SENDNAME,SENDATTN,SENDTEL,SENDEMAIL,RECEIVEOP,RECEIVESALE,RECEIVEDEPT,SENDCOMPANYCODE,SENDSUBCOMPANYCODE,CARRIERID ");
            // Doubling single quotes keeps a quote in the company id inside the string literal,
            // and a null id is compared as an empty string.
            strSql.Append(" from code_FtpSet where CORPID='" + (companyid ?? "").Replace("'", "''") + "'");

            //判断是否存在过滤条件，存在的话加入到查询语句中
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended as raw SQL after AND, so it must be a complete boolean
                // expression over code_FtpSet columns.
                strSql.Append(" and " + strCondition);
            }

            //排序
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                // When the sort helper yields nothing, rows come back ordered by EDINAME, which
                // also decides which row GetData treats as first.
                strSql.Append(" order by EDINAME");
            }
            return SetData(strSql);
        }

        public static CodeFtpSet GetData(string condition, string companyid)
        {
            CodeFtpSet line = null;

            // No sort is passed, so the list is in EDINAME order and GetData returns the match
            // with the lowest EDINAME.
            List<CodeFtpSet> list = GetDataList(condition, companyid);

            if (list.Count > 0)
                line = list[0];

            // The line is still null only when the query matched nothing; callers then get a
            // CodeFtpSet with default field values, so they must check a field such as GID to know
            // whether anything was found.
            if (line == null)
            {
                line = new CodeFtpSet();
            }

            return line;
        }

        /// <summary>
        /// 取得FTP参数设定表数据
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>FTP参数设定实体列表</returns>
        private static List<CodeFtpSet> SetData(StringBuilder strSql)
        {
            var resEntities = new List<CodeFtpSet>();

            Database database = DatabaseFactory.CreateDatabase();
            // Columns are read by name, so every name read below must appear in the SELECT list
            // built by GetDataList. The using block disposes the reader even if a conversion
            // throws.
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    var resEntity = new CodeFtpSet();

                    // Convert.ToString turns a DBNull value into an empty string, so NULL columns
                    // arrive as empty text rather than null.
                    resEntity.GID = Convert.ToString(dataReader["GID"]);
                    resEntity.EDINAME = Convert.ToString(dataReader["EDINAME"]);
                    resEntity.SERVERIP = Convert.ToString(dataReader["SERVERIP"]);
                    resEntity.FOLDERNAME = Convert.ToString(dataReader["FOLDERNAME"]);
                    resEntity.USERNAME = Convert.ToString(dataReader["USERNAME"]);
                    resEntity.PASSWORD = Convert.ToString(dataReader["PASSWORD"]);
                    resEntity.CORPID = Convert.ToString(dataReader["CORPID"]);
                    resEntity.SENDCODE = Convert.ToString(dataReader["SENDCODE"]);
                    resEntity.RECEIVECODE = Convert.ToString(dataReader["RECEIVECODE"]);
                    resEntity.SENDNAME = Convert.ToString(dataReader["SENDNAME"]);
                    resEntity.SENDATTN = Convert.ToString(dataReader["SENDATTN"]);
                    resEntity.SENDTEL = Convert.ToString(dataReader["SENDTEL"]);
                    resEntity.SENDEMAIL = Convert.ToString(dataReader["SENDEMAIL"]);
                    resEntity.RECEIVEOP = Convert.ToString(dataReader["RECEIVEOP"]);
                    resEntity.RECEIVESALE = Convert.ToString(dataReader["RECEIVESALE"]);
                    resEntity.RECEIVEDEPT = Convert.ToString(dataReader["RECEIVEDEPT"]);
                    resEntity.SENDCOMPANYCODE = Convert.ToString(dataReader["SENDCOMPANYCODE"]);
                    resEntity.SENDSUBCOMPANYCODE= Convert.ToString(dataReader["SENDSUBCOMPANYCODE"]);
                    resEntity.CARRIERID= Convert.ToString(dataReader["CARRIERID"]);
                    resEntity.RECEIVEEMAIL= Convert.ToString(dataReader["RECEIVEEMAIL"]);
                    resEntity.RECEIVESIEMAIL= Convert.ToString(dataReader["RECEIVESIEMAIL"]);


                    resEntities.Add(resEntity);
                }
                dataReader.Close();
            }
            return resEntities;
        }
    }
}

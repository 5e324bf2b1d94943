/*
 * Reads receipt document rows into ReceiptDocmb models, from either the Receipt_Doc table or the
 * Receipt_Doc_public table. Both public queries build SQL text with the same column list,
 * optionally add a caller-supplied where clause, and pass the text to SetDocList, which runs it
 * and maps each row. The public-table query fills the modifier columns with empty strings, so the
 * one mapper can read both result shapes.
 */
using System;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Collections.Generic;
using CalbeRo.Areas.Import.Models.ImportTrade;

namespace CalbeRo.Areas.Import.DAL.ReceiptDoc
{
    /// <summary>
    /// 数据访问层类
    /// </summary>
    public class ReceiptDocDAL
    {

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ReceiptDocmb> GetDocList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [GID],RECEIPTTYPE,[R_GID],[BSNO],[URL],[Driect_URL] ");
            // The modifier's display name comes from a correlated subquery on [user]. When no user
            // matches, the column is NULL and Convert.ToString turns it into an empty string.
            strSql.Append(" ,[MODIFIEDUSER],(select SHOWNAME from [user] where gid=[Receipt_Doc].MODIFIEDUSER) MODIFIEDUSERRef ");
            strSql.Append(" ,dbo.trimtime(MODIFIEDTIME)[MODIFIEDTIME] ");

            strSql.Append(" FROM [Receipt_Doc] ");
            // strCondition is appended verbatim after "where", so it must be a complete SQL
            // predicate. Null or empty returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by MODIFIEDTIME ");
            return SetDocList(strSql);
            
        }

      
        /// <summary>
        /// Runs the given text as-is and maps one model per row, returning an empty list when
        /// nothing matches. It reads columns by name, so every query passed in must expose all nine
        /// aliases.
        /// </summary>
        private static List<ReceiptDocmb> SetDocList(StringBuilder strSql)
        {
            List<ReceiptDocmb> headlist = new List<ReceiptDocmb>();
            Database db = DatabaseFactory.CreateDatabase();

            // The using block disposes the reader even if mapping a row throws.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {

                    ReceiptDocmb model = new ReceiptDocmb();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.RECEIPTTYPE = Convert.ToString(reader["RECEIPTTYPE"]);
                    model.R_GID = Convert.ToString(reader["R_GID"]);
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    model.URL = Convert.ToString(reader["URL"]);
                    model.Driect_URL = Convert.ToString(reader["Driect_URL"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDUSERRef = Convert.ToString(reader["MODIFIEDUSERRef"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    headlist.Add(model);
                }
                reader.Close();
            }
            return headlist;
        }


        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ReceiptDocmb> GetDocPubList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [GID],RECEIPTTYPE,[R_GID],[BSNO],[URL],[Driect_URL] ");
            // These empty-string literals keep the aliases SetDocList reads; without them it would
            // fail on the missing columns.
            strSql.Append(" ,'' [MODIFIEDUSER],'' MODIFIEDUSERRef ");
            strSql.Append(" ,''[MODIFIEDTIME] ");
            strSql.Append(" FROM [Receipt_Doc_public] ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // No order by is added here, so row order is left to the database.
            return SetDocList(strSql);
        }
    }
}

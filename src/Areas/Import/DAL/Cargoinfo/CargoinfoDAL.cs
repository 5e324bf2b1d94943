/*
 * Reads and writes cargo records in Import_cargoinfo and their Cargociq lines in Import_Cargociq
 * through the Enterprise Library default database. List and head lookups build SELECT text, append
 * any caller-given filter after WHERE, and hand it to a private reader that maps each row to an
 * entity. Head lookups keep only the first row and fall back to an empty entity. GetCargoid finds
 * the largest ID for a code. Save replaces the whole line set for one cargo ID inside a single
 * transaction, deleting the old lines before inserting the new list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.DataAccess;
using HcUtility.Comm;
using System.Data.OleDb;
using System.Data.SqlClient;
using CalbeRo.Areas.Import.Models.Cargociq;
using CalbeRo.Areas.Import.Models.Cargoinfo;

namespace CalbeRo.Areas.Import.DAL.Cargoinfo
{
    public class CargoinfoDAL
    {
        /// <summary>
        /// 业务单证列表的应用列表数据读取方法
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Import_Cargoinfo> GetDataList(String strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("ID,Code,Name,tax_zhg,tax_pt,tax_zz,JG");
            strSql.Append(" from Import_cargoinfo  ");
            // A null or empty condition returns every row; otherwise the text is appended verbatim
            // after WHERE, so it must already be valid SQL over these columns.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetData(strSql);
        }

        ///<summary>
        ///获取指定账户下的最大的业务单证的id
        ///</summary>
        ///<param name="CodeID"></param>
        ///<returns></returns>
        public static decimal GetCargoid(string CodeID)
        {
            // Stays 0 when no row has this code, because MAX over no rows gives a single NULL row,
            // which the DBNull check below skips.
            decimal IntCargoinID = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("Max(ID) as ID");
            strSql.Append(" from Import_cargoinfo  ");
            strSql.Append(" where Code=@Code");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null code is sent as an empty string, not DBNull, so it matches rows whose Code is
            // an empty string.
            db.AddInParameter(cmd, "@Code", DbType.String, CodeID ?? string.Empty);

            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                // MAX without GROUP BY always returns exactly one row, so this loop body runs
                // once.
                while (reader.Read())
                {
                    if (reader["ID"] != DBNull.Value)
                        IntCargoinID = Convert.ToDecimal(reader["ID"]);
                }
                reader.Close();
            }

            return IntCargoinID;
        }
        private static List<Import_Cargoinfo> SetData(StringBuilder strSql)
        {
            List<Import_Cargoinfo> list = new List<Import_Cargoinfo>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Import_Cargoinfo entity = new Import_Cargoinfo();
                    // Convert.ToDecimal throws on DBNull, so a NULL in ID or in any tax column
                    // aborts the whole read. Convert.ToString turns DBNull into an empty string,
                    // so Code, Name and JG become empty instead.
                    entity.ID = Convert.ToDecimal(reader["ID"]);
                    entity.Code = Convert.ToString(reader["Code"]);
                    entity.Name = Convert.ToString(reader["Name"]);
                    entity.Tax_Zhg = Convert.ToDecimal(reader["tax_zhg"]);
                    entity.Tax_Pt = Convert.ToDecimal(reader["tax_pt"]);
                    entity.Tax_Zz = Convert.ToDecimal(reader["tax_zz"]);
                    entity.JG = Convert.ToString(reader["JG"]);
                    list.Add(entity);
                }
                reader.Close();
            }
            return list;
        }

        //通过账户主键获得对象信息,用于修改界面
        public static Import_Cargoinfo GetHeadDataByBillNo(string billno)
        {
            Import_Cargoinfo entity = null;
            decimal id;
            // Non-numeric input such as "A12" returns a blank entity without querying.
            // NumberStyles.Number accepts group separators, so "1,200" parses to 1200 and the
            // filter becomes ID=1200.
            if (!decimal.TryParse(billno, NumberStyles.Number, CultureInfo.InvariantCulture, out id))
                return new Import_Cargoinfo();
            List<Import_Cargoinfo> list = GetDataList(" ID=" + id.ToString(CultureInfo.InvariantCulture));
            if (list.Count > 0)
                entity = list[0];
            // Callers always get an object: no match yields a new Import_Cargoinfo rather than
            // null.
            if (entity == null)
            {
                entity = new Import_Cargoinfo();
            }
            return entity;
        }
        public static Import_Cargoinfo GetHeadData(string Condition)
        {
            // Uses the same first-row-or-empty rule as GetHeadDataByBillNo, but the condition goes
            // to GetDataList unchanged. A null or empty condition therefore returns the first row
            // of the whole table, in whatever order the database gives, since no ORDER BY is
            // added.
            Import_Cargoinfo entity = null;
            List<Import_Cargoinfo> list = GetDataList(Condition);
            if (list.Count > 0)
                entity = list[0];
            if (entity == null)
            {
                entity = new Import_Cargoinfo();
            }
            return entity;
        }


        public static List<Import_Cargociq> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("ID,CargoinfoID,CargoinfoCode,CiqName,CiqCode");
            strSql.Append(" from Import_Cargociq  ");
            // Unlike GetDataList, this calls Trim on the condition, so the condition must not be
            // null; whitespace-only text returns all lines.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            return SetBodyData(strSql);
        }


        /// <summary>
        /// 单证列表的应用列表数据读取方法
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
       
        private static List<Import_Cargociq> SetBodyData(StringBuilder strSql)
        {
            List<Import_Cargociq> list = new List<Import_Cargociq>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Import_Cargociq entity = new Import_Cargociq();
                    // Every column, ID included, is read as a string, so DBNull values become
                    // empty strings instead of throwing.
                    entity.ID = Convert.ToString(reader["ID"]);
                    entity.CargoinfoID = Convert.ToString(reader["CargoinfoID"]);
                    entity.CargoinfoCode = Convert.ToString(reader["CargoinfoCode"]);
                    entity.CiqCode = Convert.ToString(reader["CiqCode"]);
                    entity.CiqName = Convert.ToString(reader["CiqName"]);
                    list.Add(entity);
                }
                reader.Close();
            }
            return list;
        }



        public static DBResult Save(Import_Cargoinfo headData, List<Import_Cargociq> bodyList, string  cargoID)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            //开始事务
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Both the delete and the inserts run on this transaction, so a failure partway
                // rolls back the delete too and the old lines survive.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    string sql;
                    // Every inserted line takes the head's Code, not its own CargoinfoCode, so all
                    // rows written in one save share a single code.
                    string cargo_ID = headData.Code;
                    
                    DbCommand cmd;
                    //保存单证中的品名
                    sql = "delete from Import_Cargociq where CargoinfoID=@ID";
                    cmd = db.GetSqlStringCommand(sql);
                    db.AddInParameter(cmd, "@ID", DbType.Int32, cargoID);
                    db.ExecuteNonQuery(cmd, tran);

                    sql = @"insert into Import_Cargociq (CargoinfoID, CargoinfoCODE, CIQCODE,CIQNAME) 
                                   values (@ID, @CODE, @CIQCODE, @CIQNAME) ";

                    // One command is reused for every line; clearing its parameters on each pass
                    // stops the same names from being added twice.
                    cmd = db.GetSqlStringCommand(sql);
                    foreach (Import_Cargociq cargo in bodyList)
                    {
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@ID", DbType.Int32, cargoID);
                        db.AddInParameter(cmd, "@CODE", DbType.String, cargo_ID);
                        db.AddInParameter(cmd, "@CIQCODE", DbType.String, cargo.CiqCode);
                        db.AddInParameter(cmd, "@CIQNAME", DbType.String, cargo.CiqName);
                        db.ExecuteNonQuery(cmd, tran);
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    // Any failure undoes the delete as well, and the caller gets a generic message
                    // instead of the exception text.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Reached only after Commit, because the catch returns early.
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
    }
}

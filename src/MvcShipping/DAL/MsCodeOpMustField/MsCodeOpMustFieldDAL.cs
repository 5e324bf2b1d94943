/*
 * Reads and writes rows of the CODE_OPMUSTFIELD table, each holding a GID key, a CORPID company, a
 * BSTYPE, a FIELDNAME and the ISMUST and ISCOLOR values. GetDataList always narrows the caller's
 * SQL condition to one company and adds an ordering. It then hands the text to SetData, which maps
 * each reader row to a CodeOpMustField, and GetData takes the first of those rows. SaveDetail and
 * DeleteDetail each process a whole list inside one transaction on their own connection, so either
 * every row in the list is written or none is. They report the outcome through a DBResult rather
 * than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CalbeRo.MvcShipping.Models.MsCodeOpMustField;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsCodeOpMustField
{
    public class MsCodeOpMustFieldDAL
    {
        #region CodeOpMustField  

        /// <summary>
        ///CodeOpMustField 
        /// </summary>
        public static List<CodeOpMustField> GetDataList(string strCondition, string companyid, string sort = null)
        {
            // A null company id is treated as empty, and each single quote is doubled so the value
            // stays inside the SQL literal: A'B becomes CORPID='A''B'.
            string strwhere = " CORPID='" + (companyid ?? "").Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(strwhere))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The caller's condition is wrapped in parentheses before the company filter
                    // is joined, so an OR inside it cannot bypass that filter: a=1 or b=2 with
                    // company X becomes (a=1 or b=2) and CORPID='X'.
                    strCondition = "(" + strCondition + ") and " + strwhere;
                }
                else
                {
                    strCondition = strwhere;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,CORPID,BSTYPE,FIELDNAME,ISMUST,ISCOLOR");
            strSql.Append(" from CODE_OPMUSTFIELD  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When the sort helper yields nothing for the given sort, rows are ordered by BSTYPE
            // and then FIELDNAME, which also decides which row GetData picks.
            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by BSTYPE,FIELDNAME");
            }


            return SetData(strSql);
        }

        /// <summary>
        /// Returns the first matching row for the company. When none match, it returns a new object
        /// carrying only the company id, so callers never receive null.
        /// </summary>
        public static CodeOpMustField GetData(string condition, string companyid)
        {
            CodeOpMustField data = null;
            List<CodeOpMustField> lists = GetDataList(condition, companyid);
            if (lists.Count > 0) data = lists[0];

            if (data == null)
            {
                data = new CodeOpMustField();
                data.CORPID = companyid;
            }

            return data;
        }

        /// <summary>
        /// Runs the finished SQL text on the default configured database and builds one object per
        /// row. Convert.ToString turns a DBNull column into an empty string, so every string
        /// property comes back non-null.
        /// </summary>
        private static List<CodeOpMustField> SetData(StringBuilder strSql)
        {
            List<CodeOpMustField> lists = new List<CodeOpMustField>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader odr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (odr.Read())
                {
                    CodeOpMustField body = new CodeOpMustField();

                    body.GID = Convert.ToString(odr["GID"]);
                    body.BSTYPE = Convert.ToString(odr["BSTYPE"]);
                    body.FIELDNAME = Convert.ToString(odr["FIELDNAME"]);
                    body.CORPID = Convert.ToString(odr["CORPID"]);
                    body.ISMUST = Convert.ToString(odr["ISMUST"]);
                    body.ISCOLOR = Convert.ToString(odr["ISCOLOR"]);

                    lists.Add(body);
                }
                odr.Close();
            }
            return lists;
        }


        /// <summary>
        /// 保存明细
        /// </summary>
        public static DBResult SaveDetail(List<CodeOpMustField> bodyList, string companyid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            string insertSql = @"insert into code_opmustfield (GID,CORPID,BSTYPE,FIELDNAME,ISMUST,ISCOLOR) 
                                   values (@GID,@CORPID,@BSTYPE,@FIELDNAME,@ISMUST,@ISCOLOR) ";

            string updateSql = @"update code_opmustfield set BSTYPE=@BSTYPE,FIELDNAME=@FIELDNAME,ISMUST=@ISMUST,ISCOLOR=@ISCOLOR where GID=@GID  ";

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every statement is passed this transaction, so a failure on any item rolls back
                // the items already written in this call.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand dbInsertCommand = db.GetSqlStringCommand(insertSql);
                    DbCommand dbUpdateCommand = db.GetSqlStringCommand(updateSql);
                    if (bodyList != null)
                    {
                        foreach (CodeOpMustField rsd in bodyList)
                        {
                            // A null GID matches neither test and takes the update path.
                            if (rsd.GID == "*" || rsd.GID == "")
                            {
                                // Both commands are reused for every item, so their parameters are
                                // cleared first; otherwise a second item would add a second set of
                                // parameters with the same names.
                                dbInsertCommand.Parameters.Clear();
                                db.AddInParameter(dbInsertCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(dbInsertCommand, "@CORPID", DbType.String, companyid);
                                db.AddInParameter(dbInsertCommand, "@BSTYPE", DbType.String, rsd.BSTYPE);
                                db.AddInParameter(dbInsertCommand, "@FIELDNAME", DbType.String, rsd.FIELDNAME);
                                db.AddInParameter(dbInsertCommand, "@ISMUST", DbType.String, rsd.ISMUST);
                                db.AddInParameter(dbInsertCommand, "@ISCOLOR", DbType.String, rsd.ISCOLOR);
                                db.ExecuteNonQuery(dbInsertCommand, tran);
                            }
                            else
                            {
                                dbUpdateCommand.Parameters.Clear();
                                db.AddInParameter(dbUpdateCommand, "@GID", DbType.String, rsd.GID);
                                db.AddInParameter(dbUpdateCommand, "@BSTYPE", DbType.String, rsd.BSTYPE);
                                db.AddInParameter(dbUpdateCommand, "@FIELDNAME", DbType.String, rsd.FIELDNAME);
                                db.AddInParameter(dbUpdateCommand, "@ISMUST", DbType.String, rsd.ISMUST);
                                db.AddInParameter(dbUpdateCommand, "@ISCOLOR", DbType.String, rsd.ISCOLOR);
                                db.ExecuteNonQuery(dbUpdateCommand, tran);
                            }
                        }
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 删除明细
        /// </summary>
        public static DBResult DeleteDetail(List<CodeOpMustField> headData)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand dbDeleteCmd;
                        foreach (CodeOpMustField rsd in headData)
                        {
                            dbDeleteCmd = db.GetSqlStringCommand("delete from code_opmustfield where GID=@GID");
                            // A null GID is sent as an empty string rather than as a null
                            // parameter.
                            db.AddInParameter(dbDeleteCmd, "@GID", DbType.String, rsd.GID ?? "");
                            db.ExecuteNonQuery(dbDeleteCmd, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        #endregion
    }
}

/*
 * Reads and saves per-user, per-form grid column settings (field, header, width, visibility,
 * sortability, order) in the IMPORT_TableCustomize table through Enterprise Library data access.
 * GetDataList builds a query whose WHERE clause depends on whether a user id is given, then hands
 * it to SetData, which binds only the parameters that query contains and maps each row to a
 * GridPanelShowmb. SaveDetail replaces a user's settings for one form in a single transaction: it
 * deletes the existing rows, inserts one row per list item, and rolls everything back if any
 * statement throws.
 */
using CalbeRo.Areas.Import.Models.GridPanelShow;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace CalbeRo.Areas.Import.DAL.GridPanelShowDAL
{
    /// <summary>
    /// Holds no state: every member is static and creates its own Database from DatabaseFactory's
    /// default configuration on each call.
    /// </summary>
    public class GridPanelShowDAL
    {
        /// <summary>
        /// 取得页面显示列列表
        /// </summary>
        /// <returns></returns>
        public static List<GridPanelShowmb> GetDataList(string USERID,string FORMNAME)
        {
            // The SQL text is built here but run in SetData, which must bind exactly the
            // parameters that appear in whichever WHERE clause is chosen below.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select id,USERID,FORMNAME,DATAORDER,dataIndex,header,width,hidden,sortable ");
            strSql.Append(" from IMPORT_TableCustomize ");
            // Without a user id, only rows whose USERID is empty are read, for the given form
            // name. SaveDetail stores a null user id as an empty USERID, so those rows are
            // what this branch finds.
            if (!string.IsNullOrEmpty(USERID))
            {
                strSql.Append(" where USERID=@USERID and FORMNAME=@FORMNAME");
            }
            else
                strSql.Append(" where USERID= '' and FORMNAME=@FORMNAME ");
            // Rows come back sorted by DATAORDER, and SetData keeps that order in the list it
            // returns.
            strSql.Append(" order by DATAORDER ");
            return SetData(strSql, USERID, FORMNAME);
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="userId"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        private static List<GridPanelShowmb> SetData(StringBuilder strSql, string userId, string formName)
        {
            List<GridPanelShowmb> customerMdlList = new List<GridPanelShowmb>();
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            // @USERID is bound only when the user id is non-empty, because GetDataList's
            // empty-user query has no @USERID placeholder; @FORMNAME appears in both queries, so
            // it is always bound, with null sent as an empty string.
            if (!string.IsNullOrEmpty(userId))
            {
                database.AddInParameter(dbCommand, "@USERID", DbType.String, userId);
            }
            database.AddInParameter(dbCommand, "@FORMNAME", DbType.String, formName ?? string.Empty);
            using (IDataReader dr = database.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    GridPanelShowmb mdl = new GridPanelShowmb();
                    // Convert.ToString turns a database NULL (DBNull) into an empty string, so
                    // every mapped property is non-null even when its column is NULL; USERID and
                    // FORMNAME are selected but not copied into the model.
                    mdl.id = Convert.ToString(dr["id"]);
                    mdl.DATAORDER  = Convert.ToString(dr["DATAORDER"]);
                    mdl.dataIndex  = Convert.ToString(dr["dataIndex"]);
                    mdl.header = Convert.ToString(dr["header"]);
                    mdl.width = Convert.ToString(dr["width"]);
                    mdl.hidden = Convert.ToString(dr["hidden"]);
                    mdl.sortable = Convert.ToString(dr["sortable"]);
                    customerMdlList.Add(mdl);
                }
                dr.Close();
            }
            return customerMdlList;
        }

        /// <summary>
        /// 保存明细
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="userid"></param>
        /// <param name="formname"></param>
        /// <returns></returns>
        public static DBResult SaveDetail(List<GridPanelShowmb> bodyList, string userid, string formname)
        {
            DBResult result = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // A null list skips both the delete and the inserts, so the transaction
                    // commits with no change and the call still reports success; an empty list
                    // instead deletes the user's rows for the form and inserts none.
                    if (bodyList != null)
                    {
                        // Deleting first and then inserting the whole list in the same transaction
                        // makes the save a full replacement: rows missing from the list are gone
                        // afterwards, and a failure partway through restores the old set.
                        DbCommand dbCommand = dataBase.GetSqlStringCommand("delete from IMPORT_TableCustomize where USERID=@USERID and FORMNAME=@FORMNAME");
                        dataBase.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? string.Empty);
                        dataBase.AddInParameter(dbCommand, "@FORMNAME", DbType.String, formname ?? string.Empty);
                        dataBase.ExecuteNonQuery(dbCommand, transaction);
                        string wpixth;
                        foreach (GridPanelShowmb body in bodyList)
                        {
                            wpixth = "0";
                            // An empty width is stored as "100", so width "" is saved as 100 while
                            // "80" is saved unchanged; a null width is not equal to "", so it
                            // passes through and is written as DBNull.
                            if (body.width == "")
                            {
                                wpixth = "100";
                            }
                            else
                                wpixth = body.width;
                            DbCommand dbCommand2 = dataBase.GetSqlStringCommand("insert into IMPORT_TableCustomize (USERID,FORMNAME,DATAORDER,dataIndex,header,width,hidden,sortable) values " + "(@USERID,@FORMNAME,@DATAORDER,@dataIndex,@header,@width,@hidden,@sortable)");
                            dataBase.AddInParameter(dbCommand2, "@USERID", DbType.String, userid ?? string.Empty);
                            dataBase.AddInParameter(dbCommand2, "@FORMNAME", DbType.String, formname ?? string.Empty);
                            dataBase.AddInParameter(dbCommand2, "@DATAORDER", DbType.String, (object)body.DATAORDER ?? DBNull.Value);
                            dataBase.AddInParameter(dbCommand2, "@dataIndex", DbType.String, body.dataIndex ?? string.Empty);
                            dataBase.AddInParameter(dbCommand2, "@header", DbType.String, body.header ?? string.Empty);
                            dataBase.AddInParameter(dbCommand2, "@width", DbType.String, (object)wpixth ?? DBNull.Value);
                            dataBase.AddInParameter(dbCommand2, "@hidden", DbType.String, (object)body.hidden ?? DBNull.Value);
                            dataBase.AddInParameter(dbCommand2, "@sortable", DbType.String, (object)body.sortable ?? DBNull.Value);
                            dataBase.ExecuteNonQuery(dbCommand2, transaction);
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // Any exception from the delete or from an insert undoes the whole batch and
                    // returns a failure result at once; the exception itself is not passed on to
                    // the caller.
                    transaction.Rollback();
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

/*
 * Reads and writes EDI code mappings kept in six tables: container, customer, package, vessel,
 * service and discharge port. Each row links a local value to an EDICODE under an EDINAME. Each
 * list method builds a SELECT that renames its table's key column to CTN and always returns a
 * PORTID column, so all six can share SetData, which turns reader rows into CodeCtnEdi objects.
 * The save methods take a batch of rows and, inside one transaction, insert those marked as new
 * and update the rest by GID. The delete methods remove one row by GID. Every call opens its own
 * database and connection, so the methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using HcUtility.Comm;
using System.Linq;
using CalbeRo.MvcShipping.Models.CodeCtnEdi;

namespace CalbeRo.MvcShipping.DAL.MsCodeCtnEdi
{
    /// <summary>
    /// Static data-access class with no fields; each method resolves the default database from
    /// configuration itself, so nothing carries over between calls.
    /// </summary>
    public class MsCodeCtnEdiDAL
    {
        /// <summary>
        /// Returns container mappings from code_ctn_edi. strCondition is appended verbatim after "
        /// and ", so it must be a complete SQL predicate written against this table's real column
        /// names; null or empty returns every row. PORTID is selected as an empty string literal
        /// because this table is not read for it, yet SetData reads PORTID from every row.
        /// </summary>
        public static List<CodeCtnEdi> GetDataList(string strCondition, string sort = null)
        {
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,CTN,EDICODE,EDINAME,REMARK");
            // The correlated subquery looks up the display text for EDINAME in tSysEnumValue,
            // restricted to LangId 0 and the shown enum type. When no entry matches, EDINAMEREF
            // comes back as DBNull, which SetData turns into an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=code_ctn_edi.EDINAME) as EDINAMEREF,'' as PORTID");
            // "where 1=1" is always true, so every optional filter can be appended as " and ..."
            // without checking whether a WHERE clause already exists.
            strSql.Append(" from code_ctn_edi where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Getsortstring turns the sort argument into an ORDER BY list. When it yields null or
            // empty, the fixed order EDINAME then CTN is used instead, so rows for one EDI name
            // stay together.
            var orderString = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderString))
            {
                strSql.Append(" order by " + orderString);
            }
            else
            {
                strSql.Append(" order by EDINAME,CTN");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Same query shape as GetDataList, but it reads code_cust_edi and aliases CUST as CTN, so
        /// callers get customer mappings in the shared CodeCtnEdi shape. strCondition must still
        /// name the column as CUST, because a SELECT alias cannot be used in the WHERE clause. The
        /// default ORDER BY uses CUST directly.
        /// </summary>
        public static List<CodeCtnEdi> GetCustList(string strCondition, string sort = null)
        {
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,CUST as CTN,EDICODE,EDINAME,REMARK");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=code_cust_edi.EDINAME) as EDINAMEREF,'' as PORTID");
            strSql.Append(" from code_cust_edi where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The sort text goes through the same helper as the other list methods. When that
            // helper returns nothing, the order falls back to EDINAME then CUST.
            var orderString = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderString))
            {
                strSql.Append(" order by " + orderString);
            }
            else
            {
                strSql.Append(" order by EDINAME,CUST");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Package counterpart of GetDataList over code_pkgs_edi. PKGS is aliased as CTN so SetData
        /// can read it, and PORTID is again an empty literal. Filters in strCondition must refer to
        /// PKGS, not CTN.
        /// </summary>
        public static List<CodeCtnEdi> GetPkgsList(string strCondition, string sort = null)
        {
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,PKGS as CTN,EDICODE,EDINAME,REMARK");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=code_pkgs_edi.EDINAME) as EDINAMEREF,'' as PORTID");
            strSql.Append(" from code_pkgs_edi where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            var orderString = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderString))
            {
                strSql.Append(" order by " + orderString);
            }
            else
            {
                strSql.Append(" order by EDINAME,PKGS");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Vessel counterpart over code_vessel_edi. VESSEL is aliased as CTN, PORTID is an empty
        /// literal, and the default order is EDINAME then VESSEL.
        /// </summary>
        public static List<CodeCtnEdi> GetVesselList(string strCondition, string sort = null)
        {
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,VESSEL as CTN,EDICODE,EDINAME,REMARK");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=code_vessel_edi.EDINAME) as EDINAMEREF,'' as PORTID");
            strSql.Append(" from code_vessel_edi where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            var orderString = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderString))
            {
                strSql.Append(" order by " + orderString);
            }
            else
            {
                strSql.Append(" order by EDINAME,VESSEL");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Service counterpart over code_service_edi. SERVICE is aliased as CTN. This table also
        /// has CREATEUSER and CREATETIME columns (SaveSERVICEDetail writes them), but they are not
        /// selected, so the returned models never carry them.
        /// </summary>
        public static List<CodeCtnEdi> GetSERVICEList(string strCondition, string sort = null)
        {
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,SERVICE as CTN,EDICODE,EDINAME,REMARK");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=code_service_edi.EDINAME) as EDINAMEREF,'' as PORTID");
            strSql.Append(" from code_service_edi where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            var orderString = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderString))
            {
                strSql.Append(" order by " + orderString);
            }
            else
            {
                strSql.Append(" order by EDINAME,SERVICE");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Discharge-port counterpart over code_disport_edi. It is the only list method that
        /// selects the real PORTID column rather than an empty literal. PORTDISCHARGE is aliased as
        /// CTN.
        /// </summary>
        public static List<CodeCtnEdi> GetPORTDISCHARGEList(string strCondition, string sort = null)
        {
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,PORTDISCHARGE as CTN,EDICODE,EDINAME,REMARK");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=code_disport_edi.EDINAME) as EDINAMEREF,PORTID");

            strSql.Append(" from code_disport_edi where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            var orderString = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderString))
            {
                strSql.Append(" order by " + orderString);
            }
            else
            {
                strSql.Append(" order by EDINAME,PORTDISCHARGE");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 取得实体对象
        /// </summary>
        /// <returns>CodeCtnEdi实体对象</returns>
        public static CodeCtnEdi GetData(string condition)
        {
            // Searches only code_ctn_edi and takes the first row in the default EDINAME, CTN
            // order, or in whatever ORDER BY the condition implies. With no match it returns a
            // new, empty CodeCtnEdi rather than null, so callers must test its fields to tell "not
            // found" from a real row. Database errors from GetDataList propagate unchanged.
            CodeCtnEdi model = null;
            var list = GetDataList(condition);
            if(list.Count > 0) model = list[0];
            if (model == null)
            {
                model = new CodeCtnEdi();
            }
            return model;
        }




        #region SetData
        /// <summary>
        /// Runs the assembled SQL and maps each row to a CodeCtnEdi. Every query passed in must
        /// return exactly the columns GID, CTN, EDICODE, EDINAME, EDINAMEREF, REMARK and PORTID
        /// under these names, or the reader indexer throws. That is why each list method aliases
        /// its key column as CTN and supplies PORTID. Convert.ToString maps DBNull to an empty
        /// string, so a null column becomes "" in the model.
        /// </summary>
        private static List<CodeCtnEdi> SetData(StringBuilder strSql)
        {
            var list = new List<CodeCtnEdi>();
            // With no name given, CreateDatabase uses the default database entry from
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The using block disposes the reader, which releases it even if a row fails to
            // convert partway through the loop. Rows read before a failure are discarded along
            // with the list.
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // A new model is created for each row, so the entries in the returned list
                    // never share an instance.
                    var model = new CodeCtnEdi();
                    model.GID = Convert.ToString(dataReader["GID"]);
                    model.CTN = Convert.ToString(dataReader["CTN"]);
                    model.EDICODE = Convert.ToString(dataReader["EDICODE"]);
                    model.EDINAME = Convert.ToString(dataReader["EDINAME"]);
                    model.EDINAMEREF = Convert.ToString(dataReader["EDINAMEREF"]);
                    model.REMARK = Convert.ToString(dataReader["REMARK"]);
                    model.PORTID = Convert.ToString(dataReader["PORTID"]);
                    list.Add(model);

                }
                dataReader.Close();
            }
            return list;
        }

        /// <summary>
        /// Deletes the customer mapping whose GID equals headdata.GID; no other field of headdata
        /// is read. ExecuteNonQuery's affected-row count is not checked, so a GID that matches
        /// nothing still commits and reports success. Any exception rolls back and returns a
        /// failure result with a fixed message. The returned texts are the same ones the save
        /// methods use.
        /// </summary>
        public static DBResult DeleteCust(CodeCtnEdi headdata)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            // The using block closes the connection on every exit path, including the early return
            // inside the catch block, which runs after the rollback.
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                // The transaction is passed to ExecuteNonQuery, so Enterprise Library runs the
                // command on this transaction's connection rather than opening a separate one.
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "delete from code_cust_edi where GID=@GID  ");
                    commandHeader.Parameters.Clear();
                    // GID is passed as a parameter rather than spliced into the SQL text, so its
                    // value cannot change the statement.
                    db.AddInParameter(commandHeader, "@GID", DbType.String, headdata.GID);
                    db.ExecuteNonQuery(commandHeader, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Reached only after Commit, because the catch block returns early. The success text
            // is prefixed to whatever Message a new DBResult already holds.
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        /// <summary>
        /// Package-table twin of DeleteCust: it removes the code_pkgs_edi row with headdata.GID in
        /// its own transaction. A missing GID still reports success, and any exception rolls back
        /// and returns a failure.
        /// </summary>
        public static DBResult DeletePkgs(CodeCtnEdi headdata)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "delete from code_pkgs_edi where GID=@GID  ");
                    commandHeader.Parameters.Clear();
                    db.AddInParameter(commandHeader, "@GID", DbType.String, headdata.GID);
                    db.ExecuteNonQuery(commandHeader, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// Deletes one code_service_edi row by GID, with the same transaction and rollback pattern
        /// as the other delete methods. Its failure and success texts differ from DeleteCust and
        /// DeletePkgs, so callers that compare Message text must allow for both sets.
        /// </summary>
        public static DBResult DeleteSERVICE(CodeCtnEdi headdata)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "delete from code_service_edi where GID=@GID");
                    commandHeader.Parameters.Clear();
                    db.AddInParameter(commandHeader, "@GID", DbType.String, headdata.GID);
                    db.ExecuteNonQuery(commandHeader, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "出现错误，请重试!";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功" + result.Message;
            return result;
        }
        /// <summary>
        /// Deletes one code_disport_edi row by headdata.GID. It uses the same transaction handling
        /// and message texts as DeleteSERVICE, and also reports success when no row matched.
        /// </summary>
        public static DBResult DeletePORTDISCHARGE(CodeCtnEdi headdata)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "delete from code_disport_edi where GID=@GID");
                    commandHeader.Parameters.Clear();
                    db.AddInParameter(commandHeader, "@GID", DbType.String, headdata.GID);
                    db.ExecuteNonQuery(commandHeader, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "出现错误，请重试!";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功" + result.Message;
            return result;
        }
        /// <summary>
        /// Deletes one code_vessel_edi row by headdata.GID. Its messages match DeleteCust, and
        /// rollback on any exception leaves the table unchanged.
        /// </summary>
        public static DBResult DeleteVessel(CodeCtnEdi headdata)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "delete from code_vessel_edi where GID=@GID  ");
                    commandHeader.Parameters.Clear();
                    db.AddInParameter(commandHeader, "@GID", DbType.String, headdata.GID);
                    db.ExecuteNonQuery(commandHeader, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// Upserts container mappings into code_ctn_edi as a single transaction. A row whose GID is
        /// "*" or empty is inserted under a new GUID; any other GID updates the row with that GID.
        /// companyid is not read. A null or empty bodyList commits an empty transaction and still
        /// reports success. If any row fails, the rollback also undoes the rows already written in
        /// this batch.
        /// </summary>
        public static DBResult SaveDetail(
          List<CodeCtnEdi> bodyList, string companyid)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every row. Parameters.Clear
                    // before each use is required because AddInParameter appends; without it, the
                    // second row would add duplicate parameter names to the command.
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        @"insert into code_ctn_edi (GID,CTN,EDICODE,EDINAME,REMARK) 
                                   values (@GID,@CTN,@EDICODE,@EDINAME,@REMARK) ");

                    DbCommand updateHeader = db.GetSqlStringCommand(
                        "update code_ctn_edi set CTN=@CTN,EDICODE=@EDICODE,EDINAME=@EDINAME,REMARK=@REMARK where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // Both "*" and "" mark a row as new. Example: for rows with GID "*"
                            // and GID "abc", the first is inserted under a fresh GUID and the
                            // second overwrites the row whose GID is "abc".
                            if (item.GID == "*" || item.GID == "")
                            {
                                commandHeader.Parameters.Clear();
                                // The GID of a new row is generated here, and item.GID is not
                                // updated with it, so the caller's list still holds "*" or ""
                                // after the save. Reload the list to learn the new keys.
                                db.AddInParameter(commandHeader, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(commandHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(commandHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(commandHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(commandHeader, "@REMARK", DbType.String, item.REMARK);

                                db.ExecuteNonQuery(commandHeader, dbTransaction);
                            }
                            else
                            {
                                updateHeader.Parameters.Clear();
                                db.AddInParameter(updateHeader, "@GID", DbType.String, item.GID);
                                db.AddInParameter(updateHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(updateHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(updateHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(updateHeader, "@REMARK", DbType.String, item.REMARK);
                           
                                // Overwrites CTN, EDICODE, EDINAME and REMARK on the matching row;
                                // GID itself never changes. An update that matches no row leaves
                                // the table unchanged and is still counted as success.
                                db.ExecuteNonQuery(updateHeader, dbTransaction);
                          
                            }

                        }
                    }



                    // Commit is reached only after every row has executed without throwing, so a
                    // batch is applied completely or not at all.
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // The exception object is not passed to the caller; only the fixed message in
                    // the result reports the failure.
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        public static DBResult SaveCustDetail(
          List<CodeCtnEdi> bodyList, string companyid)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // The parameter keeps the name @CTN, but the column is CUST. The parameter
                    // list below must use "@CTN" to match this SQL text.
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        @"insert into code_cust_edi (GID,CUST,EDICODE,EDINAME,REMARK) 
                                   values (@GID,@CTN,@EDICODE,@EDINAME,@REMARK) ");

                    DbCommand updateHeader = db.GetSqlStringCommand(
                        "update code_cust_edi set CUST=@CTN,EDICODE=@EDICODE,EDINAME=@EDINAME,REMARK=@REMARK where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // New rows are chosen by the same rule as in SaveDetail; every other
                            // GID is sent to the update command.
                            if (item.GID == "*" || item.GID == "")
                            {
                                commandHeader.Parameters.Clear();
                                db.AddInParameter(commandHeader, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(commandHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(commandHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(commandHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(commandHeader, "@REMARK", DbType.String, item.REMARK);
                            
                                db.ExecuteNonQuery(commandHeader, dbTransaction);
                          
                            }
                            else
                            {
                                updateHeader.Parameters.Clear();
                                db.AddInParameter(updateHeader, "@GID", DbType.String, item.GID);
                                db.AddInParameter(updateHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(updateHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(updateHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(updateHeader, "@REMARK", DbType.String, item.REMARK);
                           
                                db.ExecuteNonQuery(updateHeader, dbTransaction);
                          
                            }

                        }
                    }



                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        public static DBResult SavePkgsDetail(
          List<CodeCtnEdi> bodyList, string companyid)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        @"insert into code_pkgs_edi (GID,PKGS,EDICODE,EDINAME,REMARK) 
                                   values (@GID,@CTN,@EDICODE,@EDINAME,@REMARK) ");

                    DbCommand updateHeader = db.GetSqlStringCommand(
                        "update code_pkgs_edi set PKGS=@CTN,EDICODE=@EDICODE,EDINAME=@EDINAME,REMARK=@REMARK where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // A row with GID "*" or "" is inserted with a new GUID; any other GID
                            // updates the existing PKGS mapping.
                            if (item.GID == "*" || item.GID == "")
                            {
                                commandHeader.Parameters.Clear();
                                db.AddInParameter(commandHeader, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(commandHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(commandHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(commandHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(commandHeader, "@REMARK", DbType.String, item.REMARK);

                                db.ExecuteNonQuery(commandHeader, dbTransaction);
                            }
                            else
                            {
                                updateHeader.Parameters.Clear();
                                db.AddInParameter(updateHeader, "@GID", DbType.String, item.GID);
                                db.AddInParameter(updateHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(updateHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(updateHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(updateHeader, "@REMARK", DbType.String, item.REMARK);
                          
                                db.ExecuteNonQuery(updateHeader, dbTransaction);
                          
                            }

                        }
                    }



                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        public static DBResult SaveVesselDetail(
          List<CodeCtnEdi> bodyList, string companyid)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        @"insert into code_vessel_edi (GID,VESSEL,EDICODE,EDINAME,REMARK) 
                                   values (@GID,@CTN,@EDICODE,@EDINAME,@REMARK) ");

                    DbCommand updateHeader = db.GetSqlStringCommand(
                        "update code_vessel_edi set VESSEL=@CTN,EDICODE=@EDICODE,EDINAME=@EDINAME,REMARK=@REMARK where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // The same new-row test as the other save methods: "*" or empty
                            // inserts, and anything else updates by GID.
                            if (item.GID == "*" || item.GID == "")
                            {
                                commandHeader.Parameters.Clear();
                                db.AddInParameter(commandHeader, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(commandHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(commandHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(commandHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(commandHeader, "@REMARK", DbType.String, item.REMARK);
                          
                                db.ExecuteNonQuery(commandHeader, dbTransaction);
                          
                            }
                            else
                            {
                                updateHeader.Parameters.Clear();
                                db.AddInParameter(updateHeader, "@GID", DbType.String, item.GID);
                                db.AddInParameter(updateHeader, "@CTN", DbType.String, item.CTN);
                                db.AddInParameter(updateHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(updateHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(updateHeader, "@REMARK", DbType.String, item.REMARK);
                            
                                db.ExecuteNonQuery(updateHeader, dbTransaction);
                            }
                        }
                    }



                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        /// <summary>
        /// Service twin of SaveDetail for code_service_edi, with audit columns. CREATEUSER comes
        /// from each item, and CREATETIME is set by the database server's getdate(). The update
        /// also overwrites CREATEUSER and CREATETIME, so after a save they hold the last writer and
        /// the last save time, not the original creation. companyid is not read.
        /// </summary>
        public static DBResult SaveSERVICEDetail(
          List<CodeCtnEdi> bodyList, string companyid)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // The parameters here are named @SERVICE rather than @CTN, so the
                    // AddInParameter calls below must use "@SERVICE" for the model's CTN value.
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "insert into code_service_edi (GID,SERVICE,EDICODE,EDINAME,REMARK,CREATEUSER,CREATETIME) values (@GID,@SERVICE,@EDICODE,@EDINAME,@REMARK,@CREATEUSER,getdate())");

                    DbCommand updateHeader = db.GetSqlStringCommand(
                        "update code_service_edi set SERVICE=@SERVICE,EDICODE=@EDICODE,EDINAME=@EDINAME,REMARK=@REMARK,CREATEUSER=@CREATEUSER,CREATETIME=getdate() where GID=@GID");


                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            if (item.GID == "*" || item.GID == "")
                            {
                                commandHeader.Parameters.Clear();
                                db.AddInParameter(commandHeader, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(commandHeader, "@SERVICE", DbType.String, item.CTN);
                                db.AddInParameter(commandHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(commandHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(commandHeader, "@REMARK", DbType.String, item.REMARK);
                                // Each item carries its own CREATEUSER, so rows in one batch can
                                // record different users. Compare SavePORTDISCHARGEDetail, which
                                // takes a single user id for the whole batch.
                                db.AddInParameter(commandHeader, "@CREATEUSER", DbType.String, item.CREATEUSER);
                                db.ExecuteNonQuery(commandHeader, dbTransaction);
                            }
                            else
                            {
                                updateHeader.Parameters.Clear();
                                db.AddInParameter(updateHeader, "@GID", DbType.String, item.GID);
                                db.AddInParameter(updateHeader, "@SERVICE", DbType.String, item.CTN);
                                db.AddInParameter(updateHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(updateHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(updateHeader, "@REMARK", DbType.String, item.REMARK);
                                db.AddInParameter(updateHeader, "@CREATEUSER", DbType.String, item.CREATEUSER);
                          
                                db.ExecuteNonQuery(updateHeader, dbTransaction);
                            }
                        }
                    }



                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    // The failure text differs from the container, customer, package and vessel
                    // save methods.
                    result.Message = "保存出现错误，请重试!";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        /// <summary>
        /// Discharge-port save for code_disport_edi. Unlike SaveSERVICEDetail, CREATEUSER comes
        /// from the sUSERID argument for every row, and any CREATEUSER on the items is ignored.
        /// PORTID is written from each item. As in the service save, the update also resets
        /// CREATEUSER and CREATETIME. companyid is not read.
        /// </summary>
        public static DBResult SavePORTDISCHARGEDetail(
          List<CodeCtnEdi> bodyList, string companyid,string sUSERID)
        {
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // The column list includes PORTID, the only column that GetPORTDISCHARGEList
                    // reads back from a real table column; the other list methods return it as an
                    // empty literal.
                    DbCommand commandHeader = db.GetSqlStringCommand(
                        "insert into code_disport_edi (GID,PORTDISCHARGE,EDICODE,EDINAME,REMARK,CREATEUSER,CREATETIME,PORTID) values (@GID,@PORTDISCHARGE,@EDICODE,@EDINAME,@REMARK,@CREATEUSER,getdate(),@PORTID)");

                    DbCommand updateHeader = db.GetSqlStringCommand(
                        "update code_disport_edi set PORTDISCHARGE=@PORTDISCHARGE,EDICODE=@EDICODE,EDINAME=@EDINAME,REMARK=@REMARK,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),PORTID=@PORTID where GID=@GID");


                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // A row with GID "*" or empty becomes an insert under a new GUID. Any
                            // other GID updates that row, including its PORTID.
                            if (item.GID == "*" || item.GID == "")
                            {
                                commandHeader.Parameters.Clear();
                                db.AddInParameter(commandHeader, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(commandHeader, "@PORTDISCHARGE", DbType.String, item.CTN);
                                db.AddInParameter(commandHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(commandHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(commandHeader, "@REMARK", DbType.String, item.REMARK);
                                // Every inserted row in this call gets the same user, sUSERID.
                                db.AddInParameter(commandHeader, "@CREATEUSER", DbType.String, sUSERID);
                                db.AddInParameter(commandHeader, "@PORTID", DbType.String, item.PORTID);
                                db.ExecuteNonQuery(commandHeader, dbTransaction);
                            }
                            else
                            {
                                updateHeader.Parameters.Clear();
                                db.AddInParameter(updateHeader, "@GID", DbType.String, item.GID);
                                db.AddInParameter(updateHeader, "@PORTDISCHARGE", DbType.String, item.CTN);
                                db.AddInParameter(updateHeader, "@EDICODE", DbType.String, item.EDICODE);
                                db.AddInParameter(updateHeader, "@EDINAME", DbType.String, item.EDINAME);
                                db.AddInParameter(updateHeader, "@REMARK", DbType.String, item.REMARK);
                                // Updates overwrite CREATEUSER with sUSERID as well, so the last
                                // saver replaces the original creator.
                                db.AddInParameter(updateHeader, "@CREATEUSER", DbType.String, sUSERID);
                                db.AddInParameter(updateHeader, "@PORTID", DbType.String, item.PORTID);
                                db.ExecuteNonQuery(updateHeader, dbTransaction);
                            }
                        }
                    }



                    // Commit follows the last row. Any exception before this point, including one
                    // during a later row, rolls back the whole batch.
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试!";
                    return result;
                }
            }
            // Success is reported only when no row threw, whatever number of rows each statement
            // actually changed.
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion
    }
}

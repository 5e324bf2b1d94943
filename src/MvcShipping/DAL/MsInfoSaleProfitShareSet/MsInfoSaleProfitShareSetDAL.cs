/*
 * Reads and writes profit-share plans and the rows that hang off them, in four tables: plan
 * headers in info_sale_profitShare, month and profit-bracket rows in info_sale_profitShareDetail,
 * BDAY/EDAY rows in info_sale_profitShareLx, and rows in info_sale_profitShareSet that link a plan
 * to a sale. Each read method builds SQL text, appends an optional caller condition and a sort,
 * and hands the text to a private mapper that runs it and turns each row into a model. Each save
 * method opens its own connection and transaction. It inserts rows whose GID is "*" or empty under
 * a new Guid, updates the other rows by GID, and commits or rolls back the whole batch, returning
 * a DBResult. No state is kept between calls, and child rows are tied to a plan only through
 * PLANID, which the caller supplies when saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.InfoSaleProfitShareSet;

namespace CalbeRo.MvcShipping.DAL.MsInfoSaleProfitShareSet
{
    /// <summary>
    /// Holds only static methods and no fields; every method creates its own Database through
    /// DatabaseFactory.CreateDatabase, so all calls use the default configured connection and
    /// nothing is cached between them.
    /// </summary>
    public class MsInfoSaleProfitShareSetDAL
    {

        #region 计提方法
        //========================================= InfoSaleProfitSharePlan Begin ============================================================	
        public static List<InfoSaleProfitSharePlan> GetDataList(string strCondition, string companyid, string sort = null)
        {
            // Lists plan headers for one company; the company filter is always applied, and
            // strCondition and sort only narrow or reorder that set.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(@"SELECT ");
            strSql.Append(@"GID,PLANNAME,ISSTOPMONTH,POORDAY,COMPANYID,REMARKS,CREATEUSER,CREATETIME");
            // A null companyid becomes an empty string, so only rows whose COMPANYID is '' match.
            // Single quotes are doubled so the value stays inside the literal, e.g. A'B is written
            // as 'A''B'.
            strSql.Append(" from info_sale_profitShare  where COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended verbatim after "and", so it must be a complete SQL
                // predicate over this table's columns, for example GID='…'.
                strSql.Append(" and " + strCondition);
            }
            // Whenever the sort helper returns an empty string, the list falls back to newest
            // CREATETIME first.
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by CREATETIME DESC");
            }
            // The finished text is run once by SetData, which maps every returned row.
            return SetData(strSql);


        }


        /// <summary>
        /// Never returns null: if no header matches, it returns a freshly constructed model, so
        /// callers must check its fields rather than test for null to detect a missing plan.
        /// </summary>
        public static InfoSaleProfitSharePlan GetData(string condition, string companyid)
        {
            InfoSaleProfitSharePlan rurt = null;
            // No sort is passed, so the default CREATETIME DESC order applies and st[0] is the
            // newest matching header when several match.
            var st = GetDataList(condition, companyid);
            if (st.Count > 0) rurt = st[0];
            if (rurt == null)
            {
                rurt = new InfoSaleProfitSharePlan();

            }
            return rurt;
        }

        /// <summary>
        /// Runs the given SQL text and maps each row by column name, so the SELECT must name every
        /// column read below.
        /// </summary>
        private static List<InfoSaleProfitSharePlan> SetData(StringBuilder strSql)
        {
            List<InfoSaleProfitSharePlan> listData = new List<InfoSaleProfitSharePlan>();
            // Each mapper creates its own Database instance; the reader is disposed by the using
            // block even when a conversion throws.
            var db = DatabaseFactory.CreateDatabase();

            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    InfoSaleProfitSharePlan returnEntity = new InfoSaleProfitSharePlan();

                    // Convert.ToString turns a DBNull into an empty string, so null text columns
                    // arrive as empty strings rather than null.
                    returnEntity.GID = Convert.ToString(dataReader["GID"]);
                    returnEntity.PLANNAME = Convert.ToString(dataReader["PLANNAME"]);
                    // ISSTOPMONTH and POORDAY are converted with Convert.ToInt16, which throws
                    // InvalidCastException on DBNull; the exception is not caught here and reaches
                    // the caller.
                    returnEntity.ISSTOPMONTH = Convert.ToInt16(dataReader["ISSTOPMONTH"]);
                    returnEntity.POORDAY = Convert.ToInt16(dataReader["POORDAY"]);
                    returnEntity.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    returnEntity.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    returnEntity.CREATEUSER = Convert.ToString(dataReader["CREATEUSER"]);
                    // CREATETIME is the only column guarded against DBNull; when it is null the
                    // property keeps the model's default value.
                    if (dataReader["CREATETIME"] != DBNull.Value)
                        returnEntity.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);

                    listData.Add(returnEntity);
                }
                dataReader.Close();

            }
            return listData;
        }


        //========================================= InfoSaleProfitSharePlan End ============================================================	

        //========================================= InfoSaleProfitSharePlan Begin ============================================================	
        /// <summary>
        /// 删除计提方案及其明细
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult DeleteDetail(InfoSaleProfitSharePlan headData)
        {
            // Deletes a plan header together with all of its detail and Lx rows in one
            // transaction. Only headData.GID is read, and a null GID becomes an empty string.
            // Deleting zero rows is not an error, so an unknown GID still returns Success true.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();

            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // The transaction is started on conn, and each ExecuteNonQuery that receives it
                // runs on that transaction's connection, so all three deletes commit or roll back
                // together.
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    string planGid = headData.GID ?? "";

                    // All three statements are parameterized on the same planGid, so the header
                    // key and the children's PLANID must hold the same value for the children to
                    // be removed.
                    DbCommand dbCommand = db.GetSqlStringCommand("delete from info_sale_profitShare where GID=@GID");
                    db.AddInParameter(dbCommand, "@GID", DbType.String, planGid);
                    db.ExecuteNonQuery(dbCommand, transaction);

                    DbCommand dbCommandDetail = db.GetSqlStringCommand("delete from info_sale_profitShareDetail where PLANID=@PLANID");
                    db.AddInParameter(dbCommandDetail, "@PLANID", DbType.String, planGid);
                    db.ExecuteNonQuery(dbCommandDetail, transaction);

                    DbCommand dbCommandlx = db.GetSqlStringCommand("delete from info_sale_profitShareLx where PLANID=@PLANID");
                    db.AddInParameter(dbCommandlx, "@PLANID", DbType.String, planGid);
                    db.ExecuteNonQuery(dbCommandlx, transaction);


                    // Commit is reached only after all three deletes succeed; an exception in any
                    // of them skips it.
                    transaction.Commit();

                }
                catch (Exception ex)
                {
                    // Any failure undoes every delete already run. The caller receives only the
                    // fixed message in DBResult.Message; the exception itself is not passed on.
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            // The success result is built only after the using block has disposed the connection,
            // and it is reached only when the commit succeeded.
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }
        //========================================= MsInfoSaleProfitSharePlanDAL End ============================================================	



        //========================================= MsInfoSaleProfitShareDetailDAL Begin ============================================================	

        public static List<InfoSaleProfitShareDetail> GetSaleProfitDetailDataList(string strCondition, string companyid, string sort = null)
        {
            // Lists detail rows with no company filter. strCondition becomes the entire WHERE
            // clause, so an empty condition returns the rows of every plan. The default order is
            // MONTHNUM ascending.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(@"SELECT ");
            strSql.Append(@"GID,PLANID,MONTHNUM,PROFITDOWN,PROFITUP,SHAREPR,BEFORESHAREPR,REMARKS from info_sale_profitShareDetail ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by MONTHNUM");
            }
            return SetSaleProfitDetailData(strSql);
        }

        /// <summary>
        /// Every numeric column is converted without a DBNull check: a null MONTHNUM, PROFITDOWN,
        /// PROFITUP, SHAREPR or BEFORESHAREPR throws, and the exception reaches the caller because
        /// nothing here catches it.
        /// </summary>
        private static List<InfoSaleProfitShareDetail> SetSaleProfitDetailData(StringBuilder strSql)
        {
            List<InfoSaleProfitShareDetail> listData = new List<InfoSaleProfitShareDetail>();
            var db = DatabaseFactory.CreateDatabase();

            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    InfoSaleProfitShareDetail returnEntity = new InfoSaleProfitShareDetail();

                    returnEntity.GID = Convert.ToString(dataReader["GID"]);
                    returnEntity.PLANID = Convert.ToString(dataReader["PLANID"]);
                    returnEntity.MONTHNUM = Convert.ToInt16(dataReader["MONTHNUM"]);
                    returnEntity.PROFITDOWN = Convert.ToDecimal(dataReader["PROFITDOWN"]);
                    returnEntity.PROFITUP = Convert.ToDecimal(dataReader["PROFITUP"]);
                    returnEntity.SHAREPR = Convert.ToDecimal(dataReader["SHAREPR"]);
                    returnEntity.BEFORESHAREPR = Convert.ToDecimal(dataReader["BEFORESHAREPR"]);
                    returnEntity.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    listData.Add(returnEntity);
                }
                dataReader.Close();

            }
            return listData;
        }

        /// <summary>
        /// Upserts detail rows for one plan. Rows with GID "*" or "" are inserted under planid, and
        /// all other rows are updated by GID; rows missing from the list are neither updated nor
        /// deleted. For example, [{GID:"*",MONTHNUM:1},{GID:"abc",MONTHNUM:2}] inserts one new row
        /// under planid and updates row abc. A null list commits an empty transaction and returns
        /// Success true.
        /// </summary>
        public static HcUtility.Comm.DBResult SaveDetail(List<InfoSaleProfitShareDetail> bodyList, string planid)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();

            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // The insert and update commands are built once per call and reused for every
                    // item, which is why their parameters are cleared before each row.
                    DbCommand MsInfoSaleProfitShareDetailInsertDBCmd = db.GetSqlStringCommand(@"insert into info_sale_profitShareDetail (GID,PLANID,MONTHNUM,PROFITDOWN,PROFITUP,SHAREPR,BEFORESHAREPR,REMARKS) 
                                   values (@GID,@PLANID,@MONTHNUM,@PROFITDOWN,@PROFITUP,@SHAREPR,@BEFORESHAREPR,@REMARKS) ");

                    // The update does not set PLANID, so planid applies only to inserted rows and
                    // an existing row keeps the plan it was created under.
                    DbCommand MsInfoSaleProfitShareDetailUpdateDBCmd = db.GetSqlStringCommand(@"update info_sale_profitShareDetail set MONTHNUM=@MONTHNUM,PROFITDOWN=@PROFITDOWN,PROFITUP=@PROFITUP,SHAREPR=@SHAREPR,BEFORESHAREPR=@BEFORESHAREPR,REMARKS=@REMARKS where GID=@GID  ");


                    //保存InfoSaleProfitShareDetail
                    if (bodyList != null)
                    {
                        foreach (InfoSaleProfitShareDetail item in bodyList)
                        {
                            // Both "*" and an empty string mark a new row; any other value,
                            // including one that matches no existing row, takes the update branch.
                            if (item.GID == "*" || item.GID == "")
                            {
                                // AddInParameter adds to the command's collection, so without this
                                // Clear a second row would carry a duplicate @GID and the other
                                // parameters again.
                                MsInfoSaleProfitShareDetailInsertDBCmd.Parameters.Clear();
                                // The new key is generated here and is not written back to item,
                                // so the caller must re-read the rows to learn the keys of
                                // inserted rows.
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@PLANID", DbType.String, planid);
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@MONTHNUM", DbType.Int16, item.MONTHNUM);
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@PROFITDOWN", DbType.Decimal, item.PROFITDOWN);
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@PROFITUP", DbType.Decimal, item.PROFITUP);
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@SHAREPR", DbType.Decimal, item.SHAREPR);
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@BEFORESHAREPR", DbType.Decimal, item.BEFORESHAREPR);
                                db.AddInParameter(MsInfoSaleProfitShareDetailInsertDBCmd, "@REMARKS", DbType.String, item.REMARKS);

                                db.ExecuteNonQuery(MsInfoSaleProfitShareDetailInsertDBCmd, transaction);
                            }
                            else
                            {
                                MsInfoSaleProfitShareDetailUpdateDBCmd.Parameters.Clear();
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@GID", DbType.String, item.GID);
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@MONTHNUM", DbType.Int16, item.MONTHNUM);
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@PROFITDOWN", DbType.Decimal, item.PROFITDOWN);
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@PROFITUP", DbType.Decimal, item.PROFITUP);
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@SHAREPR", DbType.Decimal, item.SHAREPR);
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@BEFORESHAREPR", DbType.Decimal, item.BEFORESHAREPR);
                                db.AddInParameter(MsInfoSaleProfitShareDetailUpdateDBCmd, "@REMARKS", DbType.String, item.REMARKS);

                                // An update whose GID matches no row affects zero rows and raises
                                // no error, so such items are skipped without notice.
                                db.ExecuteNonQuery(MsInfoSaleProfitShareDetailUpdateDBCmd, transaction);
                            }
                        }
                    }




                    // One commit covers every item, so a failure on any row leaves none of the
                    // batch saved.
                    transaction.Commit();

                }
                catch (Exception ex)
                {
                    // Rolls back inserts and updates already run for earlier items and returns at
                    // once with Success false.
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            // Message is prefixed with the success text; nothing in this method sets Message on
            // the success path before this line.
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }
        //========================================= MsInfoSaleProfitShareDetailDAL End ============================================================	

        //========================================= MsInfoSaleProfitShareLxDAL Begin ============================================================	

        public static List<InfoSaleProfitShareLx> GetSaleProfitLxDataList(string strCondition, string sort = null)
        {
            // Lists Lx rows with no company filter. strCondition becomes the entire WHERE clause,
            // and the default order is BDAY ascending.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(@"SELECT ");
            strSql.Append(@"GID,PLANID,BDAY,EDAY,DEDUCTIN,REMARKS from info_sale_profitShareLx ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by BDAY");
            }
            return SetSaleProfitLxData(strSql);
        }

        /// <summary>
        /// BDAY and EDAY are read as Int16 and DEDUCTIN as decimal with no DBNull check, so a null
        /// in any of them throws to the caller.
        /// </summary>
        private static List<InfoSaleProfitShareLx> SetSaleProfitLxData(StringBuilder strSql)
        {
            List<InfoSaleProfitShareLx> listData = new List<InfoSaleProfitShareLx>();
            var db = DatabaseFactory.CreateDatabase();

            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    InfoSaleProfitShareLx returnEntity = new InfoSaleProfitShareLx();

                    returnEntity.GID = Convert.ToString(dataReader["GID"]);
                    returnEntity.PLANID = Convert.ToString(dataReader["PLANID"]);
                    returnEntity.BDAY = Convert.ToInt16(dataReader["BDAY"]);
                    returnEntity.EDAY = Convert.ToInt16(dataReader["EDAY"]);
                    returnEntity.DEDUCTIN = Convert.ToDecimal(dataReader["DEDUCTIN"]);
                    returnEntity.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    listData.Add(returnEntity);
                }
                dataReader.Close();

            }
            return listData;
        }

        /// <summary>
        /// Follows the same upsert rule as SaveDetail for Lx rows: "*" or empty GID inserts under
        /// planid with a new Guid, and any other GID updates BDAY, EDAY, DEDUCTIN and REMARKS. BDAY
        /// and EDAY are stored as given, with no check of their order or of overlap between rows.
        /// </summary>
        public static HcUtility.Comm.DBResult SaveLxDetail(List<InfoSaleProfitShareLx> bodyList, string planid)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();

            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand MsInfoSaleProfitShareLxInsertDBCmd = db.GetSqlStringCommand(@"insert into info_sale_profitShareLx (GID,PLANID,BDAY,EDAY,DEDUCTIN,REMARKS) 
                                   values (@GID,@PLANID,@BDAY,@EDAY,@DEDUCTIN,@REMARKS) ");

                    // As with detail rows, the update leaves PLANID unchanged, so planid affects
                    // only inserted rows.
                    DbCommand MsInfoSaleProfitShareLxUpdateDBCmd = db.GetSqlStringCommand(@"update info_sale_profitShareLx set BDAY=@BDAY,EDAY=@EDAY,DEDUCTIN=@DEDUCTIN,REMARKS=@REMARKS where GID=@GID  ");


                    //保存InfoSaleProfitShareLx
                    if (bodyList != null)
                    {
                        foreach (InfoSaleProfitShareLx item in bodyList)
                        {
                            // Same new-row marker as the detail save, so the caller's Lx rows need
                            // "*" or "" to be inserted.
                            if (item.GID == "*" || item.GID == "")
                            {
                                // Clearing before each row keeps the shared insert command's
                                // parameter set at exactly six entries.
                                MsInfoSaleProfitShareLxInsertDBCmd.Parameters.Clear();
                                db.AddInParameter(MsInfoSaleProfitShareLxInsertDBCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(MsInfoSaleProfitShareLxInsertDBCmd, "@PLANID", DbType.String, planid);
                                db.AddInParameter(MsInfoSaleProfitShareLxInsertDBCmd, "@BDAY", DbType.Int16, item.BDAY);
                                db.AddInParameter(MsInfoSaleProfitShareLxInsertDBCmd, "@EDAY", DbType.Int16, item.EDAY);
                                db.AddInParameter(MsInfoSaleProfitShareLxInsertDBCmd, "@DEDUCTIN", DbType.Decimal, item.DEDUCTIN);
                                db.AddInParameter(MsInfoSaleProfitShareLxInsertDBCmd, "@REMARKS", DbType.String, item.REMARKS);

                                db.ExecuteNonQuery(MsInfoSaleProfitShareLxInsertDBCmd, transaction);
                            }
                            else
                            {
                                // The update is keyed only by GID, so an unmatched GID changes
                                // nothing and does not stop the batch.
                                MsInfoSaleProfitShareLxUpdateDBCmd.Parameters.Clear();
                                db.AddInParameter(MsInfoSaleProfitShareLxUpdateDBCmd, "@GID", DbType.String, item.GID);
                                db.AddInParameter(MsInfoSaleProfitShareLxUpdateDBCmd, "@BDAY", DbType.Int16, item.BDAY);
                                db.AddInParameter(MsInfoSaleProfitShareLxUpdateDBCmd, "@EDAY", DbType.Int16, item.EDAY);
                                db.AddInParameter(MsInfoSaleProfitShareLxUpdateDBCmd, "@DEDUCTIN", DbType.Decimal, item.DEDUCTIN);
                                db.AddInParameter(MsInfoSaleProfitShareLxUpdateDBCmd, "@REMARKS", DbType.String, item.REMARKS);

                                db.ExecuteNonQuery(MsInfoSaleProfitShareLxUpdateDBCmd, transaction);
                            }
                        }
                    }




                    // Either every Lx row in the list is saved or, after a rollback, none is.
                    transaction.Commit();

                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            // Same success message as the other saves, appended to a Message that is unset on this
            // path.
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }
        //========================================= MsInfoSaleProfitShareLxDAL End ============================================================	


        #endregion


        //========================================= 销售计提方案分配表 Begin ============================================================
        public static List<InfoSaleProfitShareSet> GetSaleProfitSetDataList(string strCondition, string companyid, string sort = null)
        {
            // Lists plan-to-sale rows for one company, with the same quote doubling of companyid
            // as GetDataList and the same default of newest CREATETIME first.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(@"SELECT ");
            // PLANREF comes from a correlated subquery that looks up the header's PLANNAME by
            // PLANID. When no header has that GID, the subquery yields NULL, which the mapper
            // turns into an empty string.
            strSql.Append(@"GID,PLANID,SALEID,SALE,COMPANYID,CREATEUSER,CREATETIME,REMARKS,(SELECT PLANNAME FROM info_sale_profitShare WHERE GID=info_sale_profitShareSet.PLANID) PLANREF from info_sale_profitShareSet ");
            strSql.Append(" where COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is applied in the outer WHERE, so unqualified column names there
                // refer to info_sale_profitShareSet rather than to the subquery's table.
                strSql.Append(" and " + strCondition);
            }
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by CREATETIME DESC");
            }
            return SetSaleProfitSetData(strSql);
        }


        /// <summary>
        /// As with GetData, this never returns null: a missing row yields a new empty model, and
        /// with several matches the newest by CREATETIME is returned.
        /// </summary>
        public static InfoSaleProfitShareSet GetSaleProfitSetData(string condition, string companyid)
        {
            InfoSaleProfitShareSet rurt = null;
            var st = GetSaleProfitSetDataList(condition, companyid);
            if (st.Count > 0) rurt = st[0];
            if (rurt == null)
            {
                rurt = new InfoSaleProfitShareSet();

            }
            return rurt;
        }

      

        #region 销售计提方案分配表

        /// <summary>
        /// PLANREF is read like any other column, so any SELECT passed here must include that alias
        /// as well as the table's own columns.
        /// </summary>
        private static List<InfoSaleProfitShareSet> SetSaleProfitSetData(StringBuilder strSql)
        {
            List<InfoSaleProfitShareSet> listData = new List<InfoSaleProfitShareSet>();
            var db = DatabaseFactory.CreateDatabase();

            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    InfoSaleProfitShareSet returnEntity = new InfoSaleProfitShareSet();

                    returnEntity.GID = Convert.ToString(dataReader["GID"]);
                    returnEntity.PLANID = Convert.ToString(dataReader["PLANID"]);
                    returnEntity.PLANREF = Convert.ToString(dataReader["PLANREF"]);
                    returnEntity.SALE = Convert.ToString(dataReader["SALE"]);
                    returnEntity.SALEID = Convert.ToString(dataReader["SALEID"]);
                    returnEntity.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    returnEntity.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    returnEntity.CREATEUSER = Convert.ToString(dataReader["CREATEUSER"]);
                    // CREATETIME is again the only column guarded against DBNull.
                    if (dataReader["CREATETIME"] != DBNull.Value)
                        returnEntity.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);

                    listData.Add(returnEntity);
                }
                dataReader.Close();

            }
            return listData;
        }
        #endregion

        /// <summary>
        /// Upserts plan-to-sale rows. companyid and userid are used only for inserted rows, and
        /// updates change just PLANID, SALE, SALEID and REMARKS, leaving COMPANYID, CREATEUSER and
        /// CREATETIME as first saved. PLANID is written as given, without checking that a header
        /// with that GID exists.
        /// </summary>
        public static HcUtility.Comm.DBResult SaveSaleProfitSet(List<InfoSaleProfitShareSet> bodyList, string companyid,string userid)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();

            var db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand InfoSaleProfitShareSetInsertDBCmd = db.GetSqlStringCommand(@"insert into info_sale_profitShareSet (GID,PLANID,SALE,SALEID,COMPANYID,REMARKS,CREATEUSER,CREATETIME) 
                                   values (@GID,@PLANID,@SALE,@SALEID,@COMPANYID,@REMARKS,@CREATEUSER,@CREATETIME) ");

                    // The WHERE clause matches on GID alone, so the row's company is neither read
                    // nor changed by an update.
                    DbCommand InfoSaleProfitShareSetUpdateDBCmd = db.GetSqlStringCommand(@"update info_sale_profitShareSet set PLANID=@PLANID,SALE=@SALE,SALEID=@SALEID,REMARKS=@REMARKS
                           where GID=@GID  ");


                    //保存InfoSaleProfitShareSet
                    if (bodyList != null)
                    {
                        foreach (InfoSaleProfitShareSet item in bodyList)
                        {
                            // The insert-or-update choice uses the same "*" or empty-string GID
                            // marker as the other save methods.
                            if (item.GID == "*" || item.GID == "")
                            {
                                InfoSaleProfitShareSetInsertDBCmd.Parameters.Clear();
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@PLANID", DbType.String, item.PLANID);
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@SALE", DbType.String, item.SALE);
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@SALEID", DbType.String, item.SALEID);
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@COMPANYID", DbType.String, companyid);
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@REMARKS", DbType.String, item.REMARKS);
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@CREATEUSER", DbType.String, userid);
                                // CREATETIME is sent as yyyy-MM-dd text with no time part, so rows
                                // inserted on the same day get the same value and the CREATETIME
                                // DESC default order does not separate them.
                                db.AddInParameter(InfoSaleProfitShareSetInsertDBCmd, "@CREATETIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));

                                db.ExecuteNonQuery(InfoSaleProfitShareSetInsertDBCmd, transaction);
                            }
                            else
                            {
                                InfoSaleProfitShareSetUpdateDBCmd.Parameters.Clear();
                                // Each existing item is located by its GID; a GID that matches no
                                // row leaves the table unchanged.
                                db.AddInParameter(InfoSaleProfitShareSetUpdateDBCmd, "@GID", DbType.String, item.GID);
                                db.AddInParameter(InfoSaleProfitShareSetUpdateDBCmd, "@PLANID", DbType.String, item.PLANID);
                                db.AddInParameter(InfoSaleProfitShareSetUpdateDBCmd, "@SALE", DbType.String, item.SALE);
                                db.AddInParameter(InfoSaleProfitShareSetUpdateDBCmd, "@SALEID", DbType.String, item.SALEID);
                                db.AddInParameter(InfoSaleProfitShareSetUpdateDBCmd, "@REMARKS", DbType.String, item.REMARKS);

                                db.ExecuteNonQuery(InfoSaleProfitShareSetUpdateDBCmd, transaction);
                            }
                        }
                    }




                    // A single commit covers the whole list; on any exception the catch below
                    // rolls back every row written in this call.
                    transaction.Commit();

                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            // The message is the success text appended to a Message that nothing in this method
            // has set.
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }
        //========================================= 销售计提方案分配表 End ============================================================

    }





}

/*
 * Reads and writes fee-group templates: header rows in code_feegroup_format, their summary
 * currencies in code_feegroup_format_total and fee detail rows in code_dui_format_fee, all linked
 * by DM_ID. The read methods build SQL text, append a caller-supplied predicate after WHERE, and
 * hand it to private mappers that turn each reader row into a model with string fields. SaveDetail
 * replaces a template's detail and currency rows in one transaction by deleting and then
 * reinserting them, while DeleteDetail removes the header, detail and currency rows together.
 * GetRangDAStr turns a user's visible-range setting into a WHERE fragment that can be passed back
 * in as a condition. Every method opens the default database configured for DatabaseFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.DataAccess;

namespace CalbeRo.MvcShipping.DAL.MsCodeFeeGroupTemplate
{
    /// <summary>
    /// 代码-订舱费用点单模板维护
    /// </summary>
    public class MsCodeFeeGroupTempldateDAL
    {
        /// <summary>
        /// 代码-订舱费用点单模板维护
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public static List<Models.CodeFeeGroupTemplate.CodeFeeGroup> GetDataList(string strCondition, string sort = null)
        {
            // strCondition is appended verbatim after WHERE, so callers pass a complete predicate
            // without the keyword; null or empty returns every header row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("DM_ID");
            strSql.Append(",RPTNAME,RPTTYPE");
            strSql.Append(",REMARKS,INPUTBY,INPUTDATE");
            strSql.Append(" from code_feegroup_format  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Getsortstring turns the sort argument into an ORDER BY list; when it yields nothing,
            // rows fall back to RPTNAME order, so list order stays stable.
            string orderstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstring))
            {
                strSql.Append(" order by " + orderstring + "");
            }
            else
            {
                strSql.Append(" order by RPTNAME");
            }
            // SetData runs the assembled text and maps each row, so the column list above must
            // match the names SetData reads.
            return SetData(strSql);
        }

        /// <summary>
        /// 获取单模板
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        public static Models.CodeFeeGroupTemplate.CodeFeeGroup GetData(string condition)
        {
            // GetData takes the first row of GetDataList. With the default RPTNAME order, that is
            // the alphabetically first match when several rows qualify.
            Models.CodeFeeGroupTemplate.CodeFeeGroup head = null;
            List<Models.CodeFeeGroupTemplate.CodeFeeGroup> dlist = GetDataList(condition);
            if (dlist.Count > 0)
                head = dlist[0];
            // A condition matching zero rows yields a new CodeFeeGroup with default fields, so
            // callers never receive null.
            if (head == null)
            {
                head = new Models.CodeFeeGroupTemplate.CodeFeeGroup();
            }
            return head;
        }
              /// <summary>
        /// 返回对象实体
        /// </summary>
        /// <returns></returns>
        private static List<Models.CodeFeeGroupTemplate.CodeFeeGroup> SetData(StringBuilder strSql)
        {
            List<Models.CodeFeeGroupTemplate.CodeFeeGroup> dlist = new List<Models.CodeFeeGroupTemplate.CodeFeeGroup>();
            // The reader is disposed by the using block even if mapping throws, so the explicit
            // Close is not needed for cleanup.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.CodeFeeGroupTemplate.CodeFeeGroup model = new Models.CodeFeeGroupTemplate.CodeFeeGroup();
                    // Convert.ToString turns DBNull into an empty string, so null text columns
                    // become "" rather than null on the model.
                    model.DM_ID = Convert.ToString(dr["DM_ID"]);
                    model.RPTNAME = Convert.ToString(dr["RPTNAME"]);
                    model.RPTTYPE = Convert.ToString(dr["RPTTYPE"]);
                    model.REMARKS = Convert.ToString(dr["REMARKS"]);
                    model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    // INPUTDATE is only assigned when the column is not null, leaving the model
                    // default otherwise; a date value is turned into text using the current
                    // culture's format.
                    if (dr["INPUTDATE"] != DBNull.Value)
                        model.INPUTDATE = Convert.ToString(dr["INPUTDATE"]);
                    dlist.Add(model);
                }
                dr.Close();
            }
            return dlist;
        }

        /// <summary>
        /// 获取汇总币种列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<Models.CodeFeeGroupTemplate.CodeFeeGroupTotal> GetTotalCurrList(string strCondition)
        {
            // No ORDER BY is added, so currencies come back in whatever order the database returns
            // them.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("DM_ID,CURRENCY");
            strSql.Append(" from code_feegroup_format_total  ");
            // A condition that is empty or only whitespace adds no WHERE, returning every currency
            // row of every template.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetTotalCurrData(strSql);
        }

        /// <summary>
        /// 返回对象实体
        /// </summary>
        /// <returns></returns>
        private static List<Models.CodeFeeGroupTemplate.CodeFeeGroupTotal> SetTotalCurrData(StringBuilder strSql)
        {
            List<Models.CodeFeeGroupTemplate.CodeFeeGroupTotal> dlist = new List<Models.CodeFeeGroupTemplate.CodeFeeGroupTotal>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.CodeFeeGroupTemplate.CodeFeeGroupTotal model = new Models.CodeFeeGroupTemplate.CodeFeeGroupTotal();
                    model.DM_ID = Convert.ToString(dr["DM_ID"]);
                    model.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    dlist.Add(model);
                }
                dr.Close();
            }
            return dlist;
        }

        /// <summary>
        /// 保存费用明细数据
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="drbodyList"></param>
        /// <param name="crbodyList"></param>
        /// <param name="totalcurrList"></param>
        /// /// <returns></returns>
        public static HcUtility.Comm.DBResult SaveDetail(Models.CodeFeeGroupTemplate.CodeFeeGroup headData, List<Models.MsCodeDuiTemplate.CodeDuiTemplateFee> drbodyList, List<Models.MsCodeDuiTemplate.CodeDuiTemplateFee> crbodyList, List<Models.CodeFeeGroupTemplate.CodeFeeGroupTotal> totalcurrList)
        {
            // Only detail and currency rows are written; the header row in code_feegroup_format is
            // not inserted or updated here.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Both deletes and all inserts run on this one transaction, so a failure part-way
                // leaves the previous detail and currency rows in place.
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    //删除订单明细信息
                    DbCommand cmdDelDet = db.GetSqlStringCommand("delete from code_dui_format_fee where DM_ID=@DM_ID");
                    // A null DM_ID is sent as an empty string, so the delete then targets rows
                    // whose DM_ID is empty.
                    db.AddInParameter(cmdDelDet, "@DM_ID", DbType.String, headData.DM_ID ?? "");
                    db.ExecuteNonQuery(cmdDelDet, trans);
                    //删除汇总币种
                    DbCommand cmdDelTotCurr = db.GetSqlStringCommand("delete from code_feegroup_format_total where DM_ID=@DM_ID");
                    db.AddInParameter(cmdDelTotCurr, "@DM_ID", DbType.String, headData.DM_ID ?? "");
                    db.ExecuteNonQuery(cmdDelTotCurr, trans);
                    //插入点单费用明细信息
                    DbCommand cmdInsertRcvBD = db.GetSqlStringCommand(@"insert into code_dui_format_fee (DM_ID, FEETYPE, FEENAME,CURRENCY,DISPLAYNAME,FEECODE) 
                                   values (@DM_ID, @FEETYPE, @FEENAME,@CURRENCY,@DISPLAYNAME,@FEECODE) ");
                    // One insert command serves both fee lists. FEETYPE 1 marks rows from
                    // drbodyList and 2 marks rows from crbodyList, so both kinds share a table and
                    // differ only by that column.
                    if (drbodyList != null)
                    {
                        foreach (Models.MsCodeDuiTemplate.CodeDuiTemplateFee model in drbodyList)
                        {
                            // AddInParameter appends to the command, so without clearing, the
                            // second row would carry a duplicate set of parameter names.
                            cmdInsertRcvBD.Parameters.Clear();
                            db.AddInParameter(cmdInsertRcvBD, "@DM_ID", DbType.String, headData.DM_ID);
                            db.AddInParameter(cmdInsertRcvBD, "@FEETYPE", DbType.Int32,1);
                            db.AddInParameter(cmdInsertRcvBD, "@FEENAME", DbType.String, model.FeeName);
                            db.AddInParameter(cmdInsertRcvBD, "@CURRENCY", DbType.String, model.Currency);
                            db.AddInParameter(cmdInsertRcvBD, "@DISPLAYNAME", DbType.String, model.DisplayName);
                            db.AddInParameter(cmdInsertRcvBD, "@FEECODE", DbType.String, model.FeeCode);
                            db.ExecuteNonQuery(cmdInsertRcvBD, trans);
                        }
                    }
                    // A null list is skipped. Because its old rows were already deleted above,
                    // passing null for a list clears that list for the template.
                    if (crbodyList != null)
                    {
                        foreach (Models.MsCodeDuiTemplate.CodeDuiTemplateFee model in crbodyList)
                        {
                            cmdInsertRcvBD.Parameters.Clear();
                            db.AddInParameter(cmdInsertRcvBD, "@DM_ID", DbType.String, headData.DM_ID);
                            db.AddInParameter(cmdInsertRcvBD, "@FEETYPE", DbType.Int32, 2);
                            db.AddInParameter(cmdInsertRcvBD, "@FEENAME", DbType.String, model.FeeName);
                            db.AddInParameter(cmdInsertRcvBD, "@CURRENCY", DbType.String, model.Currency);
                            db.AddInParameter(cmdInsertRcvBD, "@DISPLAYNAME", DbType.String, model.DisplayName);
                            db.AddInParameter(cmdInsertRcvBD, "@FEECODE", DbType.String, model.FeeCode);
                            db.ExecuteNonQuery(cmdInsertRcvBD, trans);
                        }
                    }
                    //插入汇总币种
                    if (totalcurrList != null)
                    {
                        DbCommand cmdInsertCurrBD = db.GetSqlStringCommand(@"insert into code_feegroup_format_total (DM_ID, CURRENCY) 
                                   values (@DM_ID, @CURRENCY) ");
                        foreach (Models.CodeFeeGroupTemplate.CodeFeeGroupTotal model in totalcurrList)
                        {
                            cmdInsertCurrBD.Parameters.Clear();
                            db.AddInParameter(cmdInsertCurrBD, "@DM_ID", DbType.String, headData.DM_ID);
                            db.AddInParameter(cmdInsertCurrBD, "@CURRENCY", DbType.String, model.CURRENCY);
                            db.ExecuteNonQuery(cmdInsertCurrBD, trans);
                        }
                    }
                    
                    // Commit happens only after every insert has succeeded; nothing is visible to
                    // other connections before this point.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Any exception rolls back all deletes and inserts and returns a failure
                    // result instead of throwing; the exception itself is discarded.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            // Reached only after a commit, since the catch block returns early.
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }

        /// <summary>
        /// 删除明细数据
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult DeleteDetail(Models.MsCodeDuiTemplate.CodeDuiTemplate headData)
        {
            // Only DM_ID is read from the CodeDuiTemplate argument; it keys the deletes in all
            // three tables.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Header, detail and currency deletes share one transaction, so either all
                    // three tables lose the template's rows or none do.
                    DbCommand cmdDel = db.GetSqlStringCommand("delete from code_feegroup_format where DM_ID=@DM_ID");
                    db.AddInParameter(cmdDel, "@DM_ID", DbType.String, headData.DM_ID ?? "");
                    db.ExecuteNonQuery(cmdDel, trans);
                    DbCommand cmdDelDet = db.GetSqlStringCommand("delete from code_dui_format_fee where DM_ID=@DM_ID");
                    db.AddInParameter(cmdDelDet, "@DM_ID", DbType.String, headData.DM_ID ?? "");
                    db.ExecuteNonQuery(cmdDelDet, trans);
                    DbCommand cmdDelTotCurr = db.GetSqlStringCommand("delete from code_feegroup_format_total where DM_ID=@DM_ID");
                    db.AddInParameter(cmdDelTotCurr, "@DM_ID", DbType.String, headData.DM_ID ?? "");
                    db.ExecuteNonQuery(cmdDelTotCurr, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Failure handling matches SaveDetail: a rollback, then a result with Success
                    // false rather than an exception.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }
        /// <summary>
        /// 读取权限对应页面的dataauthority查询条件
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb,string userid, string usercode, string orgcode)
        {
            // The authority lookup is fixed to the entry named modTruckPj for the given USERID and
            // ignores deleted rows; tb only chooses the column used in the resulting filter.
            string strRangDA = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='" + "modTruckPj" + "' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4", so a user with no matching authority row ends up with
            // the predicate 1=2, which matches nothing.
            string visrange = "4";
            string operrange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    visrange = Convert.ToString(dr["VISIBLERANGE"]);
                    operrange = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first returned row is used; the break stops reading any further
                    // authority rows.
                    break;
                }
                dr.Close();
            }
            // Single quotes are doubled before the codes are embedded in SQL string literals; for
            // example, O'Neil becomes O''Neil.
            string safeUserCode = (usercode ?? "").Replace("'", "''");
            string safeOrgCode = (orgcode ?? "").Replace("'", "''");
            // Range 4 yields 1=2, 3 filters by UserCode when tb is "index" and by OrgCode
            // otherwise, and 2 and 1 filter by OrgCode. Any other value leaves an empty string,
            // which GetDataList treats as no filter.
            if (visrange == "4")//无
            {
                strRangDA = "1=2";
            }
            else if (visrange == "3")//个人
            {
                if (tb == "index")
                {
                    strRangDA = " UserCode='" + safeUserCode + "'";
                }
                else
                {
                    // The column is upper-cased but the compared value is not, so a match requires
                    // orgcode to be given in upper case.
                    strRangDA = " UPPER(OrgCode)='" + safeOrgCode + "'";
                }
            }
            else if (visrange == "2")//所属一级部门
            {
                if (tb == "index")
                {
                    strRangDA = " UPPER(OrgCode)='" + safeOrgCode + "'";
                }
                else
                {
                    strRangDA = " UPPER(OrgCode)='" + safeOrgCode + "'";
                }
            }
            else if (visrange == "1")//全部
            {
                strRangDA = " UPPER(OrgCode)='" + safeOrgCode + "'";
            }
            // The fragment carries no WHERE keyword, matching how GetDataList and GetTotalCurrList
            // expect their condition argument.
            return strRangDA;
        }
    }
}

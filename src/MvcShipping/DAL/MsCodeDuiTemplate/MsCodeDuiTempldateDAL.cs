/*
 * Reads and writes a report-template setup held in three tables: a header row in code_dui_format,
 * fee rows in code_dui_format_fee and sort rows in code_dui_format_sort, all tied together by
 * DM_ID. Each read method builds a SQL string and hands it to a private Set* method, which runs it
 * and maps every row into a model list. SaveDetail replaces a header's fee and sort rows inside
 * one transaction. DeleteDetail removes the header and both child sets inside one transaction.
 * GetRangDAStr turns the user's VISIBLERANGE value into a WHERE fragment that callers can add to
 * the conditions they pass into the list queries.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.MsCodeDuiTemplate;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data.Common;
using System.Collections.Generic;
using HcUtility.Comm;
using System.Text;
using System.Data;

namespace CalbeRo.MvcShipping.DAL.MsCodeDuiTemplate
{
    /// <summary>
    /// Stateless: every method is static and opens its own Database from DatabaseFactory, so calls
    /// share no state and need no set order.
    /// </summary>
    public class MsCodeDuiTempldateDAL : object
    {
        public MsCodeDuiTempldateDAL()
        {
        }
        //获取头集合
        public static List<CodeDuiTemplate> GetDataList(string strCondition, string userid, string usercode, string orgcode,
           string sort = null)
        {
            // The userid, usercode and orgcode parameters do not enter this query; any row
            // restriction must already be inside strCondition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("DM_ID");
            strSql.Append(",NAME");
            strSql.Append(",REMARKS,INPUTBY,INPUTDATE");
            strSql.Append(" from code_dui_format  ");
            // strCondition is appended after WHERE as it stands, so it must be a complete SQL
            // predicate; null or empty returns every header row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When DatasetSort yields no sort string, the fallback below orders by NAME, so the
            // result order is always defined.
            string sortString = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortString))
            {
                strSql.Append(" order by " + sortString);
            }
            else
            {
                strSql.Append(" order by Name");
            }
            // Returns an empty list, never null, when no row matches.
            return SetData(strSql);
        }
        //获取头信息
        public static CodeDuiTemplate GetData(string condition, string userid, string usercode, string orgcode)
        {
            CodeDuiTemplate model = null;
            // Calls GetDataList without sort, so the header rows come back ordered by NAME and
            // dlist[0] is the first name in that order.
            List<CodeDuiTemplate> dlist = GetDataList(condition, userid, usercode, orgcode);
            if (dlist.Count > 0) model = dlist[0];
            // With no match the caller gets a new, blank CodeDuiTemplate instead of null, so its
            // fields can be read without a null check.
            if (model == null)
            {
                model = new CodeDuiTemplate();
            }
            return model;
        }
        /// <summary>
        /// 转化为 实体类集合
        /// </summary>
        private static List<CodeDuiTemplate> SetData(StringBuilder strSql)
        {
            List<CodeDuiTemplate> dlist = new List<CodeDuiTemplate>();
            Database db = DatabaseFactory.CreateDatabase();
            // The reader runs the raw text built by the caller; the using block disposes it even
            // if mapping a row throws.
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    CodeDuiTemplate model = new CodeDuiTemplate();
                    // Convert.ToString turns a DBNull column into an empty string, so these text
                    // fields are never null.
                    model.DM_ID = Convert.ToString(idr["DM_ID"]);
                    model.NAME = Convert.ToString(idr["NAME"]);
                    model.REMARKS = Convert.ToString(idr["REMARKS"]);
                    model.INPUTBY = Convert.ToString(idr["INPUTBY"]);
                    // INPUTDATE is only set when the column has a value; for a NULL date the model
                    // keeps its default.
                    if (idr["INPUTDATE"] != DBNull.Value)
                        model.INPUTDATE = Convert.ToDateTime(idr["INPUTDATE"]);
                    dlist.Add(model);
                }
                idr.Close();
            }
            return dlist;
        }
        //获取表体
        public static List<CodeDuiTemplateFee> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("DM_ID,FEETYPE,FEENAME,CURRENCY,DISPLAYNAME,FEECODE");
            // The subquery looks up the display name for FeeType in tSysEnumValue with LangId 0
            // and the fixed EnumTypeID; a fee type with no matching enum row gives NULL, which
            // becomes an empty FeeTypeRef.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=code_dui_format_fee.FeeType) as FeeType_Ref");
            strSql.Append(" from code_dui_format_fee  ");
            // strCondition.Trim() is called directly, so this method needs a non-null condition;
            // an empty or blank one returns every fee row.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }
        /// <summary>
        /// 转化为 实体类集合
        /// </summary>
        private static List<CodeDuiTemplateFee> SetBodyData(StringBuilder strSql)
        {
            List<CodeDuiTemplateFee> dlist = new List<CodeDuiTemplateFee>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    CodeDuiTemplateFee model = new CodeDuiTemplateFee();
                    model.DM_ID = Convert.ToString(idr["DM_ID"]);
                    // Convert.ToDecimal throws on DBNull, so a NULL FEETYPE fails the whole read.
                    model.FeeType = Convert.ToDecimal(idr["FEETYPE"]);
                    model.FeeTypeRef = Convert.ToString(idr["FeeType_Ref"]);
                    model.FeeName = Convert.ToString(idr["FEENAME"]);
                    model.Currency = Convert.ToString(idr["CURRENCY"]);
                    model.DisplayName = Convert.ToString(idr["DISPLAYNAME"]);
                    model.FeeCode = Convert.ToString(idr["FEECODE"]);
                    dlist.Add(model);
                }
                idr.Close();
            }
            return dlist;
        }

        /// <summary>
        /// 获取排序字段集合
        /// </summary>
        public static List<CodeDuiTemplateSort> GetSortList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("DM_ID,SORTTYPE,SORTNUM,FIELDNAME");
            // SORTTYPE 1 gets the ascending label and any other value, NULL included, gets the
            // descending label.
            strSql.Append(",(CASE SORTTYPE WHEN 1 THEN '升序' else '降序' end) as SORTTYPEref  ");
            strSql.Append(" from code_dui_format_sort  ");
            // As in GetBodyList, a null condition throws here and a blank one selects every sort
            // row.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetSortData(strSql);
        }
        /// <summary>
        /// 转化为 实体类集合
        /// </summary>
        private static List<CodeDuiTemplateSort> SetSortData(StringBuilder strSql)
        {
            List<CodeDuiTemplateSort> dlist = new List<CodeDuiTemplateSort>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    CodeDuiTemplateSort model = new CodeDuiTemplateSort();
                    model.DM_ID = Convert.ToString(idr["DM_ID"]);
                    // SORTTYPE and SORTNUM must be non-null in the table, because
                    // Convert.ToDecimal throws on DBNull.
                    model.SortType = Convert.ToDecimal(idr["SORTTYPE"]);
                    model.SortNum = Convert.ToDecimal(idr["SORTNUM"]);
                    model.FieldName = Convert.ToString(idr["FIELDNAME"]);
                    model.SortTypeRef = Convert.ToString(idr["SORTTYPEref"]);
                    dlist.Add(model);
                }
                idr.Close();
            }
            return dlist;
        }
        /// <summary>
        /// 获取可选字段集合
        /// </summary>
        public static List<CodeDuiFeeName> GetFieldList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Lists the column names of the v_op_bill view from INFORMATION_SCHEMA; these are the
            // field names a sort row's FIELDNAME can refer to.
            strSql.Append("SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.columns WHERE TABLE_NAME='v_op_bill'");
            return SetFieldData(strSql);
        }
        /// <summary>
        /// 转化为 实体类集合
        /// </summary>
        private static List<CodeDuiFeeName> SetFieldData(StringBuilder strSql)
        {
            List<CodeDuiFeeName> dlist = new List<CodeDuiFeeName>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    CodeDuiFeeName model = new CodeDuiFeeName();
                    // Each row becomes a CodeDuiFeeName holding only the column name.
                    model.FieldName = Convert.ToString(idr["COLUMN_NAME"]);
                    dlist.Add(model);
                }
                idr.Close();
            }
            return dlist;
        }
        //保存
        public static DBResult SaveDetail(CodeDuiTemplate headData, List<CodeDuiTemplateFee> bodyList, List<CodeDuiTemplateSort> workList)
        {
            // db is the result object returned to the caller; db_dao is the data-access handle,
            // and the two must not be mixed up.
            DBResult db = new DBResult();
            Database db_dao = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db_dao.CreateConnection())
            {
                conn.Open();
                // Every statement below runs on this one transaction, so the deletes and inserts
                // are committed together or rolled back together.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // Clears the old fee and sort rows first, so a save is a full replace of the
                    // child rows for this DM_ID, not a merge; the header row in code_dui_format is
                    // not written here.
                    string sql = "delete from code_dui_format_fee where DM_ID=@DM_ID";
                    DbCommand cmd = db_dao.GetSqlStringCommand(sql);
                    db_dao.AddInParameter(cmd, "@DM_ID", DbType.String, headData.DM_ID ?? string.Empty);
                    db_dao.ExecuteNonQuery(cmd, tran);
                    string sql1 = "delete from code_dui_format_sort where DM_ID=@DM_ID";
                    DbCommand cmd1 = db_dao.GetSqlStringCommand(sql1);
                    db_dao.AddInParameter(cmd1, "@DM_ID", DbType.String, headData.DM_ID ?? string.Empty);
                    db_dao.ExecuteNonQuery(cmd1, tran);
                    // One command object is reused for every fee row; its parameters are cleared
                    // and added again on each pass.
                    string cmd_code_fee = @"insert into code_dui_format_fee (DM_ID, FEETYPE, FEENAME,CURRENCY,DISPLAYNAME,FEECODE) 
                                   values (@DM_ID, @FEETYPE, @FEENAME,@CURRENCY,@DISPLAYNAME,@FEECODE) ";
                    DbCommand cmdFee = db_dao.GetSqlStringCommand(cmd_code_fee);
                    // A null bodyList adds no fee rows, but the delete above has already run, so
                    // the saved header ends with no fees; workList is handled the same way for
                    // sort rows.
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // Without this Clear, the second item would add a duplicate @DM_ID and
                            // the insert would fail.
                            cmdFee.Parameters.Clear();
                            db_dao.AddInParameter(cmdFee, "@DM_ID", DbType.String, headData.DM_ID);
                            db_dao.AddInParameter(cmdFee, "@FEETYPE", DbType.Int32, item.FeeType);
                            db_dao.AddInParameter(cmdFee, "@FEENAME", DbType.String, item.FeeName);
                            db_dao.AddInParameter(cmdFee, "@CURRENCY", DbType.String, item.Currency);
                            db_dao.AddInParameter(cmdFee, "@DISPLAYNAME", DbType.String, item.DisplayName);
                            db_dao.AddInParameter(cmdFee, "@FEECODE", DbType.String, item.FeeCode);
                            db_dao.ExecuteNonQuery(cmdFee, tran);
                        }
                    }
                    if (workList != null)
                    {
                        string cmd_code_Sort = @"insert into code_dui_format_sort (DM_ID, SORTTYPE,SORTNUM,FIELDNAME) 
                                   values (@DM_ID, @SORTTYPE,@SORTNUM, @FIELDNAME) ";
                        DbCommand cmdSort = db_dao.GetSqlStringCommand(cmd_code_Sort);
                        foreach (var item in workList)
                        {
                            cmdSort.Parameters.Clear();
                            db_dao.AddInParameter(cmdSort, "@DM_ID", DbType.String, headData.DM_ID);
                            // SortType and SortNum are decimals in the model but are sent as Int32
                            // parameters.
                            db_dao.AddInParameter(cmdSort, "@SORTTYPE", DbType.Int32, item.SortType);
                            db_dao.AddInParameter(cmdSort, "@SORTNUM", DbType.Int32, item.SortNum);
                            db_dao.AddInParameter(cmdSort, "@FIELDNAME", DbType.String, item.FieldName);
                            db_dao.ExecuteNonQuery(cmdSort, tran);
                        }
                    }
                    // Commit is reached only if every delete and insert succeeded; any exception
                    // skips it and goes to the rollback.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // The exception is not passed on; the caller only sees Success false and a
                    // fixed message.
                    tran.Rollback();
                    db.Success = false;
                    db.Message = "保存出现错误，请重试或联系系统管理员";
                    return db;
                }
            }
            // Reached only after a commit, because the catch block returns early.
            db.Success = true;
            db.Message = "保存成功";
            return db;
        }
        //删除
        public static DBResult DeleteDetail(CodeDuiTemplate headData)
        {
            DBResult db = new DBResult();
            Database db_dao = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db_dao.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The header row and both child sets are removed in one transaction, so a
                    // failure part-way leaves all three tables unchanged.
                    string sql = "delete from code_dui_format where DM_ID=@DM_ID";
                    DbCommand cmd = db_dao.GetSqlStringCommand(sql);
                    // A null DM_ID is sent as an empty string, so the deletes then match only rows
                    // whose DM_ID is empty.
                    db_dao.AddInParameter(cmd, "@DM_ID", DbType.String, headData.DM_ID ?? string.Empty);
                    db_dao.ExecuteNonQuery(cmd, tran);

                    string sql1 = "delete from code_dui_format_fee where DM_ID=@DM_ID";
                    DbCommand cmd1 = db_dao.GetSqlStringCommand(sql1);
                    db_dao.AddInParameter(cmd1, "@DM_ID", DbType.String, headData.DM_ID ?? string.Empty);
                    db_dao.ExecuteNonQuery(cmd1, tran);

                    string sql2 = "delete from code_dui_format_sort where DM_ID=@DM_ID";
                    DbCommand cmd2 = db_dao.GetSqlStringCommand(sql2);
                    db_dao.AddInParameter(cmd2, "@DM_ID", DbType.String, headData.DM_ID ?? string.Empty);
                    db_dao.ExecuteNonQuery(cmd2, tran);

                    tran.Commit();
                }
                catch (Exception)
                {
                    // On failure the same fixed message as SaveDetail is returned, with Success
                    // false.
                    tran.Rollback();
                    db.Success = false;
                    db.Message = "保存出现错误，请重试或联系系统管理员";
                    return db;
                }
            }
            db.Success = true;
            db.Message = "保存成功";
            return db;
        }
        //权限
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Callers get a bare predicate with no WHERE and must join it to their own condition.
            string strRang = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The permission row is the one for the 'modTruckPj' entry for this user, with
            // ISDELETE 0; userid is passed as a parameter, not put into the text.
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@USERID and ISDELETE=0");
            // Both ranges start at "4", so a user with no matching row ends up in the "4" branch
            // below.
            string visibleRange = "4";
            string strOPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? string.Empty);
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                while (idr.Read())
                {
                    visibleRange = Convert.ToString(idr["VISIBLERANGE"]);
                    strOPERATERANGE = Convert.ToString(idr["OPERATERANGE"]);
                    // Only the first matching row is read; any further rows are ignored.
                    break;
                }
                idr.Close();
            }
            // "4" gives 1=2, a predicate that no row satisfies, so the caller's query returns
            // nothing.
            if (visibleRange == "4")
            {
                strRang = "1=2";
            }
            else if (visibleRange == "3")
            {
                // For "3" the tb argument decides the column: "index" filters on UserCode, for
                // example usercode u1 gives " UserCode='u1'"; any other tb filters on OrgCode.
                if (tb == "index")
                {
                    strRang = " UserCode='" + EscapeSql(usercode) + "'";
                }
                else
                {
                    strRang = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (visibleRange == "2")
            {
                // For "2" both branches build the same OrgCode filter, so tb makes no difference
                // here.
                if (tb == "index")
                {
                    strRang = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
                else
                {
                    strRang = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";

                }
            }
            else if (visibleRange == "1")
            {
                // Any VISIBLERANGE value other than 1 to 4 falls through every branch and returns
                // an empty string, which adds no filter. OPERATERANGE is read but never used in
                // building the result.
                strRang = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
            }
            return strRang;
        }

        /// <summary>
        /// Used to build quoted literals for GetRangDAStr: it doubles each single quote so the
        /// value stays inside its quotes, for example A'B becomes A''B.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null value becomes an empty string, so the filter compares against '' and does not
            // fail.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

    }
}

/*
 * Reads and maintains code_msds records and their two child tables, code_msds_factry and
 * code_msds_rejection. Each list query builds SQL text, appends a caller-supplied where clause and
 * an order by from DatasetSort.Getsortstring or a fixed default, then passes the text to a private
 * mapper that reads every row by column name. GetData and GetFactryData take the first row of a
 * list or fall back to a blank model, so they never return null. Saves and deletes run in one
 * transaction per call, and errors raised inside it are rolled back and reported through DBResult
 * with a fixed message.
 */
using System;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Collections.Generic;
using CalbeRo.MvcContainer.Models.MsCodeMsds;

namespace CalbeRo.MvcContainer.DAL.MsCodeMsds
{
    /// <summary>
    /// All members are static and each call gets its own Database from DatabaseFactory, so the
    /// class keeps no state between calls.
    /// </summary>
    public class MsCodeMsdsDAL
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        /// 

        public static List<CodeMSDS> GetDataList(string strCondition, string companyid, string sort = null)
        {
            // Single quotes in companyid are doubled so the value stays inside its string literal:
            // "A'B" gives " COMPANYID='A''B'". A null companyid becomes an empty one, which
            // matches only rows whose COMPANYID is empty.
            string dataAuthority = " COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'";
            // dataAuthority always holds at least " COMPANYID=''", so this test always passes and
            // the company filter is always applied.
            if (!string.IsNullOrEmpty(dataAuthority))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The caller's predicate is not wrapped in parentheses. For example,
                    // "UNNO='1203'" with company C1 gives "UNNO='1203' and  COMPANYID='C1'", and a
                    // predicate containing OR needs its own parentheses for the company filter to
                    // cover all of it.
                    strCondition = strCondition + " and " + dataAuthority;
                }
                else
                {
                    strCondition = dataAuthority;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT [GID],[GOODNAME],[TRADEGOODSNAME],CHEMICALGOODSNAME,CHEMICALCGOODSNAME,CASNO,[UNNO],[DCLASS],SDCLASS,PACKINGGROUP");
            strSql.Append(@",ISPOLLUTEOCEAN,[MELTINGPOINTB],[BOILINGPOINTB],[FLASHPOINTB],[MELTINGPOINTE],[BOILINGPOINTE],[FLASHPOINTE]");
            strSql.Append(@",[DENSITY],[PH],[STABILITY],REACTIVE,[IMDG],[REMARKS],[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(@",(select ShowName from [user] where GID=code_msds.INPUTBY) as INPUTBYREF");
            // CodeAndName joins CHEMICALCGOODSNAME and GOODNAME with a dash. Under SQL Server's
            // usual settings a NULL in either part makes the whole value NULL, which the mapper
            // turns into an empty string.
            strSql.Append(@",CHEMICALCGOODSNAME+ '-' + GOODNAME AS CodeAndName");
            strSql.Append(" from code_msds  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When Getsortstring gives an empty string, the query falls back to GOODNAME order, so
            // results always have a defined order.
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by GOODNAME");
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Builds exactly the same SQL as GetDataList, company filter and ordering included, but
        /// returns the text instead of running it. Both methods must be changed together to stay
        /// identical.
        /// </summary>
        public static string GetDataListStr(string strCondition, string companyid, string sort = null)
        {
            string dataAuthority = " COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(dataAuthority))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + dataAuthority;
                }
                else
                {
                    strCondition = dataAuthority;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT [GID],[GOODNAME],[TRADEGOODSNAME],CHEMICALGOODSNAME,CHEMICALCGOODSNAME,CASNO,[UNNO],[DCLASS],SDCLASS,PACKINGGROUP");
            strSql.Append(@",ISPOLLUTEOCEAN,[MELTINGPOINTB],[BOILINGPOINTB],[FLASHPOINTB],[MELTINGPOINTE],[BOILINGPOINTE],[FLASHPOINTE]");
            strSql.Append(@",[DENSITY],[PH],[STABILITY],REACTIVE,[IMDG],[REMARKS],[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(@",(select ShowName from [user] where GID=code_msds.INPUTBY) as INPUTBYREF");
            strSql.Append(@",CHEMICALCGOODSNAME+ '-' + GOODNAME AS CodeAndName");
            strSql.Append(" from code_msds  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by GOODNAME");
            }

            return strSql.ToString();
        }
        /// <summary>
        /// 获取得到实例
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CodeMSDS GetData(string condition, string companyid)
        {
            CodeMSDS entity = null;
            // Going through GetDataList means the company filter applies here as well, so a record
            // belonging to another company is never returned.
            List<CodeMSDS> headList = GetDataList(condition, companyid, null);

            // When several rows match, only the first in GOODNAME order is used.
            if (headList.Count > 0)
                entity = headList[0];

            if (entity == null)
            {
                // With no match, callers get a new model with only COMPANYID filled instead of
                // null.
                entity = new CodeMSDS();
                entity.COMPANYID = companyid;
            }
            return entity;
        }

        /// <summary>
        /// Maps each code_msds row to a CodeMSDS, with text columns read through Convert.ToString
        /// so NULLs become empty strings. It returns an empty list when no rows match.
        /// </summary>
        private static List<CodeMSDS> SetData(StringBuilder strSql)
        {
            List<CodeMSDS> headlist = new List<CodeMSDS>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeMSDS model = new CodeMSDS();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.GOODNAME = Convert.ToString(reader["GOODNAME"]);
                    model.TRADEGOODSNAME = Convert.ToString(reader["TRADEGOODSNAME"]);
                    model.CHEMICALGOODSNAME = Convert.ToString(reader["CHEMICALGOODSNAME"]);
                    model.CHEMICALCGOODSNAME = Convert.ToString(reader["CHEMICALCGOODSNAME"]);
                    model.CASNO = Convert.ToString(reader["CASNO"]);
                    model.UNNO = Convert.ToString(reader["UNNO"]);
                    model.DCLASS = Convert.ToString(reader["DCLASS"]);
                    model.SDCLASS = Convert.ToString(reader["SDCLASS"]);
                    model.PACKINGGROUP = Convert.ToString(reader["PACKINGGROUP"]);
                    // ISPOLLUTEOCEAN is assigned only when the column is not NULL, because
                    // Convert.ToBoolean cannot take DBNull. A NULL leaves the model's default
                    // value.
                    if (reader["ISPOLLUTEOCEAN"] != DBNull.Value) model.ISPOLLUTEOCEAN = Convert.ToBoolean(reader["ISPOLLUTEOCEAN"]);
                    model.MELTINGPOINTB = Convert.ToString(reader["MELTINGPOINTB"]);
                    model.BOILINGPOINTB = Convert.ToString(reader["BOILINGPOINTB"]);
                    model.FLASHPOINTB = Convert.ToString(reader["FLASHPOINTB"]);
                    model.MELTINGPOINTE = Convert.ToString(reader["MELTINGPOINTE"]);
                    model.BOILINGPOINTE = Convert.ToString(reader["BOILINGPOINTE"]);
                    model.FLASHPOINTE = Convert.ToString(reader["FLASHPOINTE"]);
                    model.DENSITY = Convert.ToString(reader["DENSITY"]);
                    model.PH = Convert.ToString(reader["PH"]);
                    model.STABILITY = Convert.ToString(reader["STABILITY"]);
                    model.REACTIVE = Convert.ToString(reader["REACTIVE"]);
                    model.IMDG = Convert.ToString(reader["IMDG"]);
                    model.REMARKS = Convert.ToString(reader["REMARKS"]);
                    model.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    model.INPUTBYREF = Convert.ToString(reader["INPUTBYREF"]);
                    // INPUTTIME is stored on the model as text in 24-hour form, so five past two
                    // in the afternoon reads "14:05:00" after the date part. A NULL leaves the
                    // property at its default.
                    if (reader["INPUTTIME"] != DBNull.Value) model.INPUTTIME = Convert.ToDateTime(reader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    model.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    // The CodeAndName alias is read into GOODNAMEANDCNAME, the one property whose
                    // name differs from its column.
                    model.GOODNAMEANDCNAME = Convert.ToString(reader["CodeAndName"]);
                    headlist.Add(model);
                }
                reader.Close();
            }
            return headlist;
        }
        /// <summary>
        /// 删除MSDS主档
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteCodeMSDS(List<CodeMSDS> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                // Every delete in the loop shares this transaction, so either all listed GIDs are
                // removed or, on any error, none are.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // A null or empty list commits an empty transaction and still reports success.
                    if (headData != null)
                    {
                        foreach (CodeMSDS cm in headData)
                        {
                            DbCommand cmd;
                            // Only code_msds rows are deleted here; rows in code_msds_factry and
                            // code_msds_rejection are left untouched. A GID that matches nothing
                            // affects zero rows and is not an error.
                            string delSql = "delete from code_msds where GID=@GID";
                            cmd = db.GetSqlStringCommand(delSql);
                            // A null GID is sent as an empty string, so it matches only rows whose
                            // GID is empty.
                            db.AddInParameter(cmd, "@GID", DbType.String, cm.GID ?? "");
                            db.ExecuteNonQuery(cmd, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {

                    // The early return skips the success lines below, so a rolled-back call always
                    // reports Success false.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }
        /// <summary>
        /// 工厂列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        /// 
        public static List<CodeMSDSFactry> GetFactryList(string strCondition, string sort = null)
        {
            // Unlike GetDataList, no company filter is added, so the condition alone limits the
            // rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT [GID],[MSDSID],[FACTORYNAME],[CUSTOMERNAME],[FACTORYADDR],[CONSIGNEE],[CONSIGNEEADDR]");
            strSql.Append(@",[REMARKS],[INPUTBY],[INPUTTIME],[LINKTEL],[SALE]");
            strSql.Append(@",(select ShowName from [user] where GID=code_msds_factry.INPUTBY) as INPUTBYREF");
            strSql.Append(" from code_msds_factry  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // By default factories are listed oldest INPUTTIME first.
                strSql.Append(" order by INPUTTIME");
            }

            return SetFactryData(strSql);
        }
        /// <summary>
        /// 获取得到实例
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CodeMSDSFactry GetFactryData(string condition)
        {
            CodeMSDSFactry entity = null;
            // GetFactryData receives the first row of this order, the oldest by default. With no
            // match, every field of the returned model is left unset.
            List<CodeMSDSFactry> headList = GetFactryList(condition, null);

            if (headList.Count > 0)
                entity = headList[0];

            if (entity == null)
            {
                entity = new CodeMSDSFactry();
            }
            return entity;
        }

        /// <summary>
        /// Maps code_msds_factry rows the same way SetData does, reading each alias by name. The
        /// INPUTTIME NULL check keeps Convert.ToDateTime from failing on DBNull.
        /// </summary>
        private static List<CodeMSDSFactry> SetFactryData(StringBuilder strSql)
        {
            List<CodeMSDSFactry> headlist = new List<CodeMSDSFactry>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeMSDSFactry model = new CodeMSDSFactry();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.MSDSID = Convert.ToString(reader["MSDSID"]);
                    model.FACTORYNAME = Convert.ToString(reader["FACTORYNAME"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.FACTORYADDR = Convert.ToString(reader["FACTORYADDR"]);
                    model.CONSIGNEE = Convert.ToString(reader["CONSIGNEE"]);
                    model.CONSIGNEEADDR = Convert.ToString(reader["CONSIGNEEADDR"]);
                    model.REMARKS = Convert.ToString(reader["REMARKS"]);
                    model.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    model.INPUTBYREF = Convert.ToString(reader["INPUTBYREF"]);
                    model.LINKTEL = Convert.ToString(reader["LINKTEL"]);
                    model.SALE = Convert.ToString(reader["SALE"]);
                    if (reader["INPUTTIME"] != DBNull.Value) model.INPUTTIME = Convert.ToDateTime(reader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    headlist.Add(model);
                }
                reader.Close();
            }
            return headlist;
        }
        /// <summary>
        /// 禁运列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        /// 
        public static List<CodeMSDSRejection> GetRejectionList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT [GID],[MSDSID],[REJECTID],[REMARKS],[INPUTBY],[INPUTTIME]");
            // GOODNAME is built from the code_msds record named by REJECTID, in the same
            // dash-joined form as CodeAndName. When REJECTID matches no record, it comes out
            // empty.
            strSql.Append(@",(select CHEMICALCGOODSNAME+ '-' + GOODNAME from code_msds where GID=code_msds_rejection.REJECTID) GOODNAME");
            strSql.Append(@",(select ShowName from [user] where GID=code_msds_rejection.INPUTBY) as INPUTBYREF");
            strSql.Append(" from code_msds_rejection  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // By default rejections are listed newest first.
                strSql.Append(" order by INPUTTIME DESC");
            }

            return SetRejectionData(strSql);
        }

        /// <summary>
        /// Maps code_msds_rejection rows, including the looked-up GOODNAME and INPUTBYREF. It
        /// returns an empty list when nothing matches.
        /// </summary>
        private static List<CodeMSDSRejection> SetRejectionData(StringBuilder strSql)
        {
            List<CodeMSDSRejection> headlist = new List<CodeMSDSRejection>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeMSDSRejection model = new CodeMSDSRejection();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.MSDSID = Convert.ToString(reader["MSDSID"]);
                    model.REJECTID = Convert.ToString(reader["REJECTID"]);
                    model.GOODNAME = Convert.ToString(reader["GOODNAME"]);
                    model.REMARKS = Convert.ToString(reader["REMARKS"]);
                    model.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    model.INPUTBYREF = Convert.ToString(reader["INPUTBYREF"]);
                    if (reader["INPUTTIME"] != DBNull.Value) model.INPUTTIME = Convert.ToDateTime(reader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    headlist.Add(model);
                }
                reader.Close();
            }
            return headlist;
        }

        /// <summary>
        /// 保存禁运
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="PID"></param>
        /// <returns></returns>
        public static DBResult SaveDetail(List<CodeMSDSRejection> bodyList, string PID, string userid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    string insertbodySql = @"insert into code_msds_rejection (GID,MSDSID,REJECTID,INPUTBY,INPUTTIME) 
                                   values (@GID,@MSDSID,@REJECTID,@INPUTBY,@INPUTTIME) ";
                    string updataSql = @"update code_msds_rejection set REJECTID=@REJECTID where GID=@GID  ";
                    // Both commands are created once and reused for every row. That is why each
                    // branch clears its parameters before adding new ones; otherwise a second row
                    // would add a duplicate @GID.
                    DbCommand bodycmd = db.GetSqlStringCommand(insertbodySql);
                    DbCommand upcmd = db.GetSqlStringCommand(updataSql);

                    if (bodyList != null)
                    {
                        foreach (CodeMSDSRejection detail in bodyList)
                        {
                            // A GID of "*" or "" marks a new row. Any other value, including null,
                            // goes to the update branch.
                            if (detail.GID == "*" || detail.GID == "") //新增
                            {
                                bodycmd.Parameters.Clear();
                                // New rows get a fresh GUID and are tied to the parent through
                                // PID. INPUTBY and INPUTTIME come from userid and the current
                                // local time, formatted as "yyyy-MM-dd HH:mm:ss" text.
                                db.AddInParameter(bodycmd, "@GID", DbType.String, Guid.NewGuid().ToString());

                                db.AddInParameter(bodycmd, "@MSDSID", DbType.String, PID);
                                db.AddInParameter(bodycmd, "@REJECTID", DbType.String, detail.REJECTID);
                                db.AddInParameter(bodycmd, "@INPUTBY", DbType.String, userid);
                                db.AddInParameter(bodycmd, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                db.ExecuteNonQuery(bodycmd, tran);
                            }
                            else
                            {
                                // An update changes only REJECTID; MSDSID, INPUTBY and INPUTTIME
                                // keep their stored values. A GID that matches no row updates
                                // nothing and raises no error.
                                upcmd.Parameters.Clear();
                                db.AddInParameter(upcmd, "@GID", DbType.String, detail.GID);
                                db.AddInParameter(upcmd, "@REJECTID", DbType.String, detail.REJECTID);
                                db.ExecuteNonQuery(upcmd, tran);
                            }
                        }
                    }
                    // The commit happens only after every insert and update has run, so one
                    // failing row rolls back the whole list.
                    tran.Commit();
                }
                catch (Exception ex)
                {

                    // The rollback undoes every row already written in this call, and the early
                    // return keeps the success message from being set.
                    tran.Rollback();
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
        /// 删除关联MSDS禁运
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteRejectionDetail(List<CodeMSDSRejection> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                // Deletes rejection rows by GID in one transaction, following the same all-or-none
                // pattern as DeleteCodeMSDS.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (CodeMSDSRejection cm in headData)
                        {
                            DbCommand cmd;
                            string delSql = "delete from code_msds_rejection where GID=@GID";
                            cmd = db.GetSqlStringCommand(delSql);
                            // A null GID is sent as an empty string, and an unmatched GID deletes
                            // nothing without error.
                            db.AddInParameter(cmd, "@GID", DbType.String, cm.GID ?? "");
                            db.ExecuteNonQuery(cmd, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {

                    tran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }

        /// <summary>
        /// 删除工厂
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeletefactryDetail(List<CodeMSDSFactry> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                // Factory rows are deleted by GID in one transaction, so a failure partway through
                // leaves every listed row in place.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (CodeMSDSFactry cm in headData)
                        {
                            DbCommand cmd;
                            string delSql = "delete from code_msds_factry where GID=@GID";
                            cmd = db.GetSqlStringCommand(delSql);
                            // A null GID is sent as an empty string. The code_msds record referred
                            // to by MSDSID is not touched.
                            db.AddInParameter(cmd, "@GID", DbType.String, cm.GID ?? "");
                            db.ExecuteNonQuery(cmd, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {

                    // After the rollback, the method returns Success false with a fixed message
                    // and skips the success lines below.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }
    }
}

/*
 * Reads and saves two numbering configuration tables: sys_billno_set, holding per-company
 * settings, and tSysBillType, holding bill type rules. It also issues new document numbers through
 * the sSysGetBillNo_new stored procedure. Each query method builds SQL text and hands it to a
 * private reader that maps rows into model objects; each single-record getter wraps its list
 * getter and returns the first row or an empty object. Both save methods insert rows whose GID is
 * "*" or empty under a fresh Guid and update all others by GID, in one transaction that is rolled
 * back as a whole on any error. GetFenCustNo derives a lettered suffix for a child record, and
 * DeleteBsNo flags a number in sys_no as no longer in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using System.Data.Common;
using System.Data.OleDb;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.SysBillType;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.MvcShipping.DAL.MsSysBillNoSet
{
    /// <summary>
    /// Stateless static data access class: every method opens its own Database from
    /// DatabaseFactory, so calls share no state and need no set-up order.
    /// </summary>
    public class MsSysBillNoSetDAL
    {
        /// <summary>
        /// 获取车辆送货-系统编号设置查询列表
        /// </summary>
        /// <param name="strCondition">where 表达式</param>
        /// <returns></returns>
        public static List<SysBillNoSet> GetDataList(string strCondition, string companyid, String sort = null, string dbname = "")
        {
            // The company filter is always applied first, so any extra condition is joined with
            // "and" and can only narrow one company's rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,OPLBNAME,RULEBLNO,RULEDATETYPE,BILLTYPE,COMPANYID,ISEDIT");
            // BILLTYPEREF is a correlated subquery that looks up the display name of the row's
            // BILLTYPE in tSysBillType; it comes back NULL when no bill type matches, and SetData
            // turns that into an empty string.
            strSql.Append(",(select BillName from tSysBillType where BillCode=sys_billno_set.BILLTYPE) BILLTYPEREF");
            // Single quotes in companyid are doubled so the value stays inside its SQL string
            // literal, and a null companyid becomes '' and matches only rows with an empty
            // COMPANYID.
            strSql.Append(" from sys_billno_set  where COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Getsortstring turns the caller's sort spec into an ORDER BY list; an empty result
            // falls back to ordering by OPLBNAME, so the order is always defined.
            string d = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(d))
            {
                strSql.Append(" order by " + d);
            }
            else
            {
                strSql.Append(" order by OPLBNAME");
            }
            // dbname is passed through so the same query can run against a named database instead
            // of the default one.
            return SetData(strSql, dbname);
        }

        /// <summary>
        /// 获取第一笔数据,没有数据时，返回空对象
        /// </summary>
        /// <returns></returns>
        public static SysBillNoSet GetData(string condition, string companyid, String dbname = "")
        {
            // Never returns null: with no matching row the caller gets a new SysBillNoSet whose
            // fields hold their defaults, so callers must check a field such as GID rather than
            // the reference.
            SysBillNoSet result = null;
            // No sort is passed, so "first" means the row with the lowest OPLBNAME under the
            // default ordering.
            List<SysBillNoSet> dslist = GetDataList(condition, companyid, null, dbname);
            if (dslist.Count > 0) result = dslist[0];
            if (result == null)
            {
                result = new SysBillNoSet();
            }
            return result;
        }

        /// <summary>
        /// 存放在SysBillNoSet类型的列表中
        /// </summary>
        /// <param name="strSql">SQL</param>
        /// <returns></returns>
        private static List<SysBillNoSet> SetData(StringBuilder strSql, string dbname = "")
        {
            List<SysBillNoSet> dslist = new List<SysBillNoSet>();
            // The default database is always created first and is only replaced when dbname is
            // non-empty; a null dbname is not equal to "" and is passed on to CreateDatabase.
            Database db = DatabaseFactory.CreateDatabase();
            if (dbname != "") db = DatabaseFactory.CreateDatabase(dbname);
            // Columns are read by name, so every query handed to this method must select GID,
            // OPLBNAME, RULEBLNO, RULEDATETYPE, COMPANYID, BILLTYPE, BILLTYPEREF and ISEDIT, or
            // the indexer throws.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    SysBillNoSet s = new SysBillNoSet();
                    // Convert.ToString maps DBNull to an empty string, so NULL columns arrive as
                    // "" rather than null in the model.
                    s.GID = Convert.ToString(dr["GID"]);
                    s.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    s.RULEBLNO = Convert.ToString(dr["RULEBLNO"]);
                    s.RULEDATETYPE = Convert.ToString(dr["RULEDATETYPE"]);
                    s.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    s.BILLTYPE =Convert.ToString(dr["BILLTYPE"]);
                    s.BILLTYPEREF = Convert.ToString(dr["BILLTYPEREF"]); 
                    s.ISEDIT = Convert.ToString(dr["ISEDIT"]); 
                    dslist.Add(s);
                }
                dr.Close();
            }
            return dslist;
        }
        /// <summary>
        /// 保存系统单据设置信息
        /// </summary>
        /// <param name="bodyList">明细数据</param>
        /// <returns></returns>
        public static DBResult SaveBillSetDetail(List<SysBillNoSet> bodyList, string companyid)
        {
            // Always writes to the default database; unlike the readers, this method takes no
            // dbname.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                // The transaction covers every row in bodyList, so a failure on any row undoes all
                // inserts and updates made earlier in the same call.
                DbTransaction tran = cn.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every row; each use clears and
                    // re-adds its parameters.
                    DbCommand insertCommand = db.GetSqlStringCommand(@"insert into sys_billno_set (GID,OPLBNAME,RULEBLNO,RULEDATETYPE,BILLTYPE,COMPANYID,ISEDIT) 
                                   values (@GID,@OPLBNAME,@RULEBLNO,@RULEDATETYPE,@BILLTYPE,@COMPANYID,@ISEDIT) ");
                    DbCommand updateCommand = db.GetSqlStringCommand(@"update sys_billno_set set OPLBNAME=@OPLBNAME,RULEBLNO=@RULEBLNO,RULEDATETYPE=@RULEDATETYPE,BILLTYPE=@BILLTYPE,COMPANYID=@COMPANYID,ISEDIT=@ISEDIT where GID=@GID  ");
                    if (bodyList != null)
                    {
                        foreach (SysBillNoSet obj in bodyList)
                        {
                            // "*" or an empty GID marks a new row. A null GID matches neither
                            // test, so it falls into the update branch and, in SQL, matches no
                            // row.
                            if (obj.GID == "*" || obj.GID == "")
                            {
                                // Clearing is required because the same command object runs once
                                // per new row; without it a second row would add duplicate
                                // parameter names.
                                insertCommand.Parameters.Clear();
                                // The key is generated here, so any GID in the incoming object is
                                // ignored for inserts and the caller never learns the new value
                                // from this method.
                                db.AddInParameter(insertCommand, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                db.AddInParameter(insertCommand, "@OPLBNAME", DbType.String, obj.OPLBNAME);
                                db.AddInParameter(insertCommand, "@RULEBLNO", DbType.String, obj.RULEBLNO);
                                db.AddInParameter(insertCommand, "@RULEDATETYPE", DbType.String, obj.RULEDATETYPE);
                                db.AddInParameter(insertCommand, "@BILLTYPE", DbType.String, obj.BILLTYPE);
                                db.AddInParameter(insertCommand, "@ISEDIT", DbType.String, obj.ISEDIT);
                                // New rows take the companyid argument, while the update branch
                                // below writes obj.COMPANYID, so an updated row keeps whatever
                                // company the object carries.
                                db.AddInParameter(insertCommand, "@COMPANYID", DbType.String, companyid);
                                db.ExecuteNonQuery(insertCommand, tran);
                            }
                            else
                            {
                                updateCommand.Parameters.Clear();
                                db.AddInParameter(updateCommand, "@GID", DbType.String, obj.GID);
                                db.AddInParameter(updateCommand, "@OPLBNAME", DbType.String, obj.OPLBNAME);
                                db.AddInParameter(updateCommand, "@RULEBLNO", DbType.String, obj.RULEBLNO);
                                db.AddInParameter(updateCommand, "@RULEDATETYPE", DbType.String, obj.RULEDATETYPE);
                                db.AddInParameter(updateCommand, "@BILLTYPE", DbType.String, obj.BILLTYPE);
                                db.AddInParameter(updateCommand, "@ISEDIT", DbType.String, obj.ISEDIT);
                                db.AddInParameter(updateCommand, "@COMPANYID", DbType.String, obj.COMPANYID);
                                // An update whose GID matches no row affects nothing and raises no
                                // error, so it counts as success.
                                db.ExecuteNonQuery(updateCommand, tran);
                            }
                        }
                    }
                    // A null bodyList skips the loop and still commits, so the method reports
                    // success without writing anything.
                    tran.Commit();
                }
                catch (System.Exception)
                {
                    // The exception is swallowed and replaced by a fixed message, so callers only
                    // see Success = false, never the underlying database error.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // Success text is prefixed to whatever Message already held on the new DBResult.
            result.Message = "保存成功" + result.Message;
            return result;
        }      
        /// <summary>
        /// 获取查询条件-单据类型
        /// </summary>
        /// <param name="strCondition">where 表达式</param>
        /// <returns></returns>
        public static List<BillType> GetBillTypeDataList(string strCondition, string companyid, String sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // IsDate is bracketed in the select list and in the insert column list; the update
            // statement below writes it without brackets.
            strSql.Append("GID,BillCode,BillName,BillGrp,IsRule,NoLength,IsPrefix,PrefixLen,PrefixNo,[IsDate],DateFmt,");
            strSql.Append(" SerialLen,YearNo,MonthNo,DayNo,MaxSerial,BillHeadTbl,IsOrgPrefix,IsEmpPrefix from tSysBillType ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Unlike GetDataList there is no company filter here, so the caller's condition,
                // if any, is the whole WHERE clause and an empty condition returns every bill
                // type.
                strSql.Append(" where " + strCondition);
            }
            string d = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(d))
            {
                strSql.Append(" order by " + d);
            }
            else
            {
                // Default ordering by BillCode means GetBillTypeData returns the lowest BillCode
                // among the matching rows.
                strSql.Append(" order by BillCode");
            }
            return SetBillTypeData(strSql);
        }
        /// <summary>
        /// 获取第一笔数据
        /// </summary>
        /// <returns></returns>
        public static BillType GetBillTypeData(string condition, string companyid)
        {
            BillType result = null;
            // The list call runs with the default sort, and an empty result yields a new BillType
            // instead of null.
            List<BillType> dslist = GetBillTypeDataList(condition, companyid);
            if (dslist.Count > 0) result = dslist[0];
            if (result == null)
            {
                result = new BillType();              
            }
            return result;
        }

        /// <summary>
        /// 存放在BillType类型的列表中
        /// </summary>
        /// <param name="strSql">SQL</param>
        /// <returns></returns>
        private static List<BillType> SetBillTypeData(StringBuilder strSql)
        {
            List<BillType> dslist = new List<BillType>();
            Database db = DatabaseFactory.CreateDatabase();
            // Always reads from the default database.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillType s = new BillType();
                    s.GID = Convert.ToString(dr["GID"]);
                    s.BillCode = Convert.ToString(dr["BillCode"]);
                    s.BillName = Convert.ToString(dr["BillName"]);
                    s.BillGrp = Convert.ToString(dr["BillGrp"]);
                    s.IsRule = Convert.ToString(dr["IsRule"]);
                    // Numeric columns use Convert.ToInt32 and Convert.ToInt16, which throw on
                    // DBNull, so a NULL in NoLength, PrefixLen, SerialLen or MaxSerial makes the
                    // whole read fail; the string columns map NULL to "".
                    s.NoLength = Convert.ToInt32(dr["NoLength"]);
                    s.IsPrefix = Convert.ToString(dr["IsPrefix"]);
                    // PrefixLen and SerialLen are read as 16-bit values, so a stored value outside
                    // -32768 to 32767 throws OverflowException.
                    s.PrefixLen = Convert.ToInt16(dr["PrefixLen"]);
                    s.PrefixNo = Convert.ToString(dr["PrefixNo"]);
                    s.IsDate = Convert.ToString(dr["IsDate"]);
                    s.DateFmt = Convert.ToString(dr["DateFmt"]);
                    s.SerialLen = Convert.ToInt16(dr["SerialLen"]);
                    s.YearNo = Convert.ToString(dr["YearNo"]);
                    s.MonthNo = Convert.ToString(dr["MonthNo"]);
                    s.DayNo = Convert.ToString(dr["DayNo"]);
                    s.MaxSerial = Convert.ToInt32(dr["MaxSerial"]);
                    s.BillHeadTbl = Convert.ToString(dr["BillHeadTbl"]);
                    s.IsOrgPrefix = Convert.ToString(dr["IsOrgPrefix"]);
                    s.IsEmpPrefix = Convert.ToString(dr["IsEmpPrefix"]);
                    dslist.Add(s);
                }
                dr.Close();
            }
            return dslist;
        }
        /// <summary>
        /// 保存单据类型信息
        /// </summary>
        /// <param name="bodyList">明细数据</param>
        /// <returns></returns>
        public static DBResult SaveBillTypeDetail(List<BillType> bodyList, string companyid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                // Same pattern as SaveBillSetDetail: one transaction for the whole list, reused
                // commands and all-or-nothing rollback.
                DbTransaction tran = cn.BeginTransaction();
                try
                {
                    DbCommand insertCommand = db.GetSqlStringCommand(@"insert into tSysBillType (GID,BillCode,BillName,BillGrp,IsRule,NoLength,IsPrefix,PrefixLen,PrefixNo,[IsDate],DateFmt,SerialLen,YearNo,MonthNo,DayNo,MaxSerial,BillHeadTbl,IsOrgPrefix,IsEmpPrefix) 
                                   values (@GID,@BillCode,@BillName,@BillGrp,@IsRule,@NoLength,@IsPrefix,@PrefixLen,@PrefixNo,@IsDate,@DateFmt,@SerialLen,@YearNo,@MonthNo,@DayNo,@MaxSerial,@BillHeadTbl,@IsOrgPrefix,@IsEmpPrefix) ");
                    DbCommand updateCommand = db.GetSqlStringCommand(@"update tSysBillType set BillCode=@BillCode,BillName=@BillName,BillGrp=@BillGrp,IsRule=@IsRule,NoLength=@NoLength,IsPrefix=@IsPrefix,PrefixLen=@PrefixLen,PrefixNo=@PrefixNo
                             ,IsDate=@IsDate,DateFmt=@DateFmt,SerialLen=@SerialLen,YearNo=@YearNo,MonthNo=@MonthNo,DayNo=@DayNo,MaxSerial=@MaxSerial,BillHeadTbl=@BillHeadTbl,
                             IsOrgPrefix=@IsOrgPrefix,IsEmpPrefix=@IsEmpPrefix where GID=@GID  ");
                    if (bodyList != null)
                    {
                        foreach (BillType obj in bodyList)
                        {
                            // Same new-row rule as for numbering settings: "*" or an empty GID
                            // inserts under a fresh Guid, anything else updates by GID.
                            if (obj.GID == "*" || obj.GID == "")
                            {
                                insertCommand.Parameters.Clear();
                                db.AddInParameter(insertCommand, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                db.AddInParameter(insertCommand, "@BillCode", DbType.String, obj.BillCode);
                                db.AddInParameter(insertCommand, "@BillName", DbType.String, obj.BillName);
                                db.AddInParameter(insertCommand, "@BillGrp", DbType.String, obj.BillGrp);
                                db.AddInParameter(insertCommand, "@IsRule", DbType.String, obj.IsRule);
                                // The DbType values here (Int32 for NoLength and MaxSerial, Int16
                                // for PrefixLen and SerialLen) match the conversions used when
                                // reading, so values round-trip unchanged.
                                db.AddInParameter(insertCommand, "@NoLength", DbType.Int32, obj.NoLength);
                                db.AddInParameter(insertCommand, "@IsPrefix", DbType.String, obj.IsPrefix);
                                db.AddInParameter(insertCommand, "@PrefixLen", DbType.Int16, obj.PrefixLen);
                                db.AddInParameter(insertCommand, "@PrefixNo", DbType.String, obj.PrefixNo);
                                db.AddInParameter(insertCommand, "@IsDate", DbType.String, obj.IsDate);
                                db.AddInParameter(insertCommand, "@DateFmt", DbType.String, obj.DateFmt);
                                db.AddInParameter(insertCommand, "@SerialLen", DbType.Int16, obj.SerialLen);
                                db.AddInParameter(insertCommand, "@YearNo", DbType.String, obj.YearNo);
                                db.AddInParameter(insertCommand, "@MonthNo", DbType.String, obj.MonthNo);
                                db.AddInParameter(insertCommand, "@DayNo", DbType.String, obj.DayNo);
                                db.AddInParameter(insertCommand, "@MaxSerial", DbType.Int32, obj.MaxSerial);
                                db.AddInParameter(insertCommand, "@BillHeadTbl", DbType.String, obj.BillHeadTbl);
                                db.AddInParameter(insertCommand, "@IsOrgPrefix", DbType.String, obj.IsOrgPrefix);
                                db.AddInParameter(insertCommand, "@IsEmpPrefix", DbType.String, obj.IsEmpPrefix);                               
                                db.ExecuteNonQuery(insertCommand, tran);
                            }
                            else
                            {
                                updateCommand.Parameters.Clear();
                                db.AddInParameter(updateCommand, "@GID", DbType.String, obj.GID);
                                db.AddInParameter(updateCommand, "@BillCode", DbType.String, obj.BillCode);
                                db.AddInParameter(updateCommand, "@BillName", DbType.String, obj.BillName);
                                db.AddInParameter(updateCommand, "@BillGrp", DbType.String, obj.BillGrp);
                                db.AddInParameter(updateCommand, "@IsRule", DbType.String, obj.IsRule);
                                db.AddInParameter(updateCommand, "@NoLength", DbType.Int32, obj.NoLength);
                                db.AddInParameter(updateCommand, "@IsPrefix", DbType.String, obj.IsPrefix);
                                db.AddInParameter(updateCommand, "@PrefixLen", DbType.Int16, obj.PrefixLen);
                                db.AddInParameter(updateCommand, "@PrefixNo", DbType.String, obj.PrefixNo);
                                db.AddInParameter(updateCommand, "@IsDate", DbType.String, obj.IsDate);
                                db.AddInParameter(updateCommand, "@DateFmt", DbType.String, obj.DateFmt);
                                db.AddInParameter(updateCommand, "@SerialLen", DbType.Int16, obj.SerialLen);
                                db.AddInParameter(updateCommand, "@YearNo", DbType.String, obj.YearNo);
                                db.AddInParameter(updateCommand, "@MonthNo", DbType.String, obj.MonthNo);
                                db.AddInParameter(updateCommand, "@DayNo", DbType.String, obj.DayNo);
                                db.AddInParameter(updateCommand, "@MaxSerial", DbType.Int32, obj.MaxSerial);
                                db.AddInParameter(updateCommand, "@BillHeadTbl", DbType.String, obj.BillHeadTbl);
                                db.AddInParameter(updateCommand, "@IsOrgPrefix", DbType.String, obj.IsOrgPrefix);
                                db.AddInParameter(updateCommand, "@IsEmpPrefix", DbType.String, obj.IsEmpPrefix);
                                db.ExecuteNonQuery(updateCommand, tran);
                            }
                        }
                    }
                    // A null bodyList commits an empty transaction and still reports success.
                    tran.Commit();
                }
                catch (System.Exception)
                {
                    // Any failure, including one on the last row, rolls back every row and returns
                    // the fixed error message.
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
        #region
        /// <summary>
        /// 获取车辆送货-获取用户编码
        /// </summary>
        /// <param name="username">用户显示名</param>
        /// <returns></returns>
        public static string GetUserCode(String username)
        {
            string result = "";
            StringBuilder strSql = new StringBuilder();
            // The lookup is by display name, not by code, so two users sharing a SHOWNAME are
            // indistinguishable here.
            strSql.Append("select CODENAME from [user] where SHOWNAME=@SHOWNAME");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand selectCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(selectCommand, "@SHOWNAME", DbType.String, username ?? "");
            using (IDataReader dr = db.ExecuteReader(selectCommand))
            {
                // Every matching row overwrites result, so with duplicate display names the last
                // row read wins, and with no match the method returns an empty string.
                while (dr.Read())
                {
                    result = Convert.ToString(dr["CODENAME"]);
                }
                dr.Close();
            }
            return result;
        }
        /// <summary>
        /// 获取单据编号
        /// </summary>
        public static string GetBillNo(SysBillNoSet billType, string bsdate, string accdate, string dbname = "", string opname = "")
        {
            // The organisation and employee codes come from the current request's cookies, so this
            // method depends on a logged-in web context.
            Cookies ck = new Cookies();
            String orgcode = ck.getCookie(CookieConstant.OrgCode);
            String empcode = ck.getCookie(CookieConstant.UserCode);
            Database db = DatabaseFactory.CreateDatabase();
            if (dbname != "") db = DatabaseFactory.CreateDatabase(dbname);
            // A non-empty opname replaces the cookie employee code with the CODENAME looked up by
            // display name; if no user matches, an empty employee code is sent to the procedure.
            if (opname != "")
            {
                empcode = GetUserCode(opname);                 
            }            
            // The number itself is produced inside the stored procedure; this method only supplies
            // bill type, organisation, employee and date, and reads back the output.
            DbCommand dbCommand = db.GetStoredProcCommand("sSysGetBillNo_new");
            db.AddInParameter(dbCommand, "@ps_BillType", DbType.String, billType.BILLTYPE);
            db.AddInParameter(dbCommand, "@ps_OrgCode", DbType.String, orgcode);
            db.AddInParameter(dbCommand, "@ps_EmpCode", DbType.String, empcode);
            // RULEDATETYPE selects which date drives the number. "业务日期" passes bsdate unchanged;
            // "会计期间" treats accdate as a year-month and appends "-01", so a yyyy-MM value becomes
            // the first day of that month. Any other value sends an empty date.
            if (billType.RULEDATETYPE == "业务日期")
                db.AddInParameter(dbCommand, "@ps_Date", DbType.String, bsdate);
            else if (billType.RULEDATETYPE == "会计期间")
                db.AddInParameter(dbCommand, "@ps_Date", DbType.String, accdate + "-01");
            else
                db.AddInParameter(dbCommand, "@ps_Date", DbType.String, "");
            // The output parameter is declared with size 20, so the returned number is at most 20
            // characters.
            db.AddOutParameter(dbCommand, "@ps_BillNo", System.Data.DbType.String, 20);
            // No reference number is supplied; the parameter is always passed as null.
            db.AddInParameter(dbCommand, "@ps_RefBillNo", System.Data.DbType.String, null);
            db.ExecuteNonQuery(dbCommand);

            // A NULL output value comes back as an empty string through Convert.ToString.
            return Convert.ToString(db.GetParameterValue(dbCommand, "@ps_BillNo"));
        }

        ///得到分单的流水
        public static String GetFenCustNo(String masterbsno, String tblname)
        {
            // Suffix letters run A to Z by position, so at most 26 child suffixes can be produced.
            string tempallCode = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            String result = "";
            String maxno = "";
            // Quotes in the master number are doubled before it is placed in the SQL literals
            // below.
            string safebsno = (masterbsno ?? "").Replace("'", "''");
            Database db = DatabaseFactory.CreateDatabase();
            // OBJECT_ID returns NULL for a name that is not an existing database object, which
            // arrives as DBNull and stops the method before tblname is concatenated into any
            // query.
            DbCommand checkCommand = db.GetSqlStringCommand("select OBJECT_ID(@TBLNAME)");
            db.AddInParameter(checkCommand, "@TBLNAME", DbType.String, tblname ?? "");
            object objId = db.ExecuteScalar(checkCommand);
            if (objId == null || objId == DBNull.Value)
            {
                throw new ArgumentException("无效的表名", "tblname");
            }
            T_ALL_DA da = new T_ALL_DA();
            // The base number is the custno of the record whose bsno equals the master number; the
            // letter found below is appended to it.
            string custon = da.GetStrSQL("custno", "select top 1 custno from " + tblname + " where bsno='" + safebsno + "' ");
            StringBuilder strSql = new StringBuilder();
            // Children are the other rows whose MASTERNO points at the master, sorted by custno so
            // their last letters can be compared in alphabetical order.
            strSql.Append("select custno from " + tblname + " where bsno<>'" + safebsno + "' and MASTERNO='" + safebsno + "' order by CUSTNO");
            int nowint = 0;
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    string custi = Convert.ToString(dr["custno"]);
                    // Only the last character of each child custno is compared; an empty custno
                    // makes Substring(-1, 1) throw.
                    string nowbasetextbac = custi.Substring(custi.Length - 1, 1);//当前编码
                    string nowbasetext = tempallCode.Substring(nowint, 1);
                    // The first position where the child's last letter differs from the expected
                    // letter is a gap, and that expected letter is reused. Example: children
                    // ending A, B, D; at index 2 the expected C differs from D, so maxno becomes
                    // C.
                    if (nowbasetextbac != nowbasetext)
                    {
                        maxno = nowbasetext;
                        break;
                    }
                    nowint++;
                }
                dr.Close();
            }
            // With no gap, the next letter after the existing children is taken. Children ending A
            // and B leave nowint at 2, giving C; no children gives A; 26 contiguous children make
            // the index run past Z and Substring throws.
            if (maxno == "")
                maxno = tempallCode.Substring(nowint, 1);
            // Example: a master custno of X001 with no children yields X001A.
            result = custon + maxno;
            return result;
        }

        /// <summary>
        /// Releases a business number by setting ISUSE to 0 on its sys_no rows instead of deleting
        /// them; an unknown BSNO affects no rows and still reports success.
        /// </summary>
        public static DBResult DeleteBsNo(String BSNO, String dbname = "")
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            if (dbname != "") db = DatabaseFactory.CreateDatabase(dbname);
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                // A single update runs in its own transaction, so the commit or rollback covers
                // just that statement.
                DbTransaction tran = cn.BeginTransaction();
                try
                {
                    DbCommand deleteCommand = db.GetSqlStringCommand(@"update sys_no set ISUSE=0 WHERE BSNO=@BSNO ");
                    // Clearing is not strictly needed on a freshly built command, but it keeps the
                    // add-parameter pattern identical to the save methods.
                    deleteCommand.Parameters.Clear();
                    db.AddInParameter(deleteCommand, "@BSNO", DbType.String, BSNO);
                    db.ExecuteNonQuery(deleteCommand, tran);
                    tran.Commit();
                }
                catch (System.Exception)
                {
                    tran.Rollback();
                    result.Success = false;
                    // Failure and success messages reuse the save wording, so callers cannot tell
                    // this operation apart from a save by its message.
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

    }
}

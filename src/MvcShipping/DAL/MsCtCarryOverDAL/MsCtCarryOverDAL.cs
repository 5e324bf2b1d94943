/*
 * Records and checks carry-over closing days (轧账) for the ledger that
 * BasicDataRefDAL.GetCtSTARTGID returns, kept as rows in ct_carry_over. GetDataList and GetData
 * build a SELECT limited to the company and that ledger, and both hand it to SetData, which maps
 * each reader row onto a MsCtCarryOver. onCARRYClick adds a closing day only if no row exists on
 * or after it. onRETURNClick rolls closing back to a target day by deleting later rows and, in
 * most cases, writing a marker row. onIsCARRY lets other screens refuse to change documents dated
 * on or before the latest closing day. Every method reads the ledger id again on each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsCtCarryOver;

namespace CalbeRo.MvcShipping.DAL.MsCtCarryOverDAL
{
    /// <summary>
    /// 轧账信息设置DAL
    /// </summary>
    public class MsCtCarryOverDAL
    {
        /// <summary>
        /// 获取轧账记录列表
        /// </summary> 
        public static List<MsCtCarryOver> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // Every query in this class is limited to this ledger id, so each list holds only the
            // current ledger's closing days.
            string startgid = BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder strSql = new StringBuilder();
            // The MODIFIEDUSERNAME subquery takes the SHOWNAME of the first matching user.
            // SqlValue doubles any quotes in the company id so that it stays inside its literal.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_carry_over.MODIFIEDUSER) from ct_carry_over where CORPID='" + SqlValue(companyid) + "' and STARTGID='" + startgid + "'");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is added as raw SQL after " and ", so callers must pass a whole
                // predicate written with ct_carry_over column names.
                strSql.Append(" and " + strCondition);
            }

            string strsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsortstring))
            {
                strSql.Append(" order by " + strsortstring);
            }
            else
            {
                // STARTGID is already fixed by the WHERE clause, so the default order lists days
                // from the oldest to the newest.
                strSql.Append(" order by STARTGID,ACCDAY");
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Returns the first matching row. When nothing matches it returns an empty MsCtCarryOver,
        /// never null, so callers must check its fields rather than test for null.
        /// </summary>
        public static MsCtCarryOver GetData(string condition, string companyid)
        {
            string startgid = BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_carry_over.MODIFIEDUSER) from ct_carry_over where CORPID='" + SqlValue(companyid) + "' and STARTGID='" + startgid + "'");

            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCtCarryOver> List = SetData(strSql);
            if (List.Count > 0)
                return List[0];
            else
                return new MsCtCarryOver();
        }

        /// <summary>
        /// Runs the SQL text against the default configured database and copies every row into a
        /// new model. The using block closes the reader even if a conversion throws.
        /// </summary>
        private static List<MsCtCarryOver> SetData(StringBuilder strSql)
        {
            List<MsCtCarryOver> List = new List<MsCtCarryOver>();
            Database objEducationConfig = DatabaseFactory.CreateDatabase();

            using (IDataReader objRS = objEducationConfig.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (objRS.Read())
                {
                    MsCtCarryOver model = new MsCtCarryOver();
                    model.GID = objRS["GID"] == null ? "" : Convert.ToString(objRS["GID"]);
                    model.STARTGID = objRS["STARTGID"] == null ? "" : Convert.ToString(objRS["STARTGID"]);
                    // ACCDAY has no fallback, so the column must be present in every row for the
                    // conversion to succeed.
                    model.ACCDAY = Convert.ToDateTime(objRS["ACCDAY"]);
                    model.YEAR = objRS["YEAR"] == null ? "" : Convert.ToString(objRS["YEAR"]);
                    model.MONTH = objRS["MONTH"] == null ? "" : Convert.ToString(objRS["MONTH"]);
                    model.DAY = objRS["DAY"] == null ? "" : Convert.ToString(objRS["DAY"]);
                    model.ISCARRY = objRS["ISCARRY"] == null ? false : Convert.ToBoolean(objRS["ISCARRY"]);
                    model.ACCDATE = objRS["ACCDATE"] == null ? "" : Convert.ToString(objRS["ACCDATE"]);
                    model.CORPID = objRS["CORPID"] == null ? "" : Convert.ToString(objRS["CORPID"]);
                    model.MODIFIEDUSER = objRS["MODIFIEDUSER"] == null ? "" : Convert.ToString(objRS["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = (DateTime)(model.MODIFIEDTIME == null ? DateTime.Now : Convert.ToDateTime(objRS["MODIFIEDTIME"]));
                    model.ISRETURN = objRS["ISRETURN"] == null ? false : Convert.ToBoolean(objRS["ISRETURN"]);
                    // MODIFIEDUSERNAME is the alias that the SELECT in GetDataList and GetData
                    // produces, so SetData only works with SQL that includes that subquery.
                    model.MODIFIEDUSERNAME = objRS["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(objRS["MODIFIEDUSERNAME"]);
                    List.Add(model);
                }
                objRS.Close();
            }
            return List;
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a '...' literal; for example O'Neil
        /// becomes O''Neil. A null value stays null, and concatenating it yields an empty literal.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 轧账
        /// </summary>
        public static DBResult onCARRYClick(string ACCDAY, string ISCARRY, string strCOMPANYID, string strUSERID)
        {
            // u1code is written into ACCDATE on every row that this method inserts.
            string startgid = BasicDataRefDAL.GetCtSTARTGID();
            string u1code = BasicDataRefDAL.GetCtACCDATE();

            DBResult result = new DBResult();
            T_ALL_DA _T_ALL_DA = new T_ALL_DA();

            // Counts closing rows on or after the requested day. ACCDAY is compared against the
            // quoted text, so closing can only move forward.
            string strSql = "select count(*) as inum from ct_carry_over where STARTGID='" + startgid.Trim() + "' and ACCDAY>='" + SqlValue(ACCDAY) + "'";
            // The count comes back as text, and int.Parse turns it into the number that gates the
            // insert.
            int inum = int.Parse(_T_ALL_DA.GetStrSQL("inum", strSql));

            if (inum == 0)
            {
                // The day is normalised to yyyy-MM-dd before it is stored. This call sits outside
                // the try block, so an unparseable ACCDAY throws to the caller instead of
                // returning a DBResult.
                string strISSUGGESTEDDATE = DateTime.Parse(ACCDAY).ToString("yyyy-MM-dd");

                // Takes fixed positions from the yyyy-MM-dd text: characters 0–3 are the year, 5–6
                // the month and 8–9 the day.
                string strYEAR = strISSUGGESTEDDATE.Substring(0, 4);
                string strMONTH = strISSUGGESTEDDATE.Substring(5, 2);
                string strDAY = strISSUGGESTEDDATE.Substring(8, 2);

                Database _DbProviderFactory = DatabaseFactory.CreateDatabase();
                using (System.Data.Common.DbConnection mConn = _DbProviderFactory.CreateConnection())
                {
                    mConn.Open();
                    System.Data.Common.DbTransaction mTrans = mConn.BeginTransaction();

                    try
                    {
                        // ISCARRY is the only value passed as a parameter. ISRETURN is set to 0,
                        // which marks an ordinary closing row, unlike the marker row that
                        // onRETURNClick writes.
                        strSql = "INSERT INTO [ct_carry_over]([GID],[STARTGID],[ACCDAY],[YEAR],[MONTH],[DAY],[ISCARRY],[ACCDATE],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME],[ISRETURN]) "
                                + "VALUES(newid(),'" + startgid + "','" + strISSUGGESTEDDATE + "','" + strYEAR + "','" + strMONTH + "','" + strDAY + "',@ISCARRY,'" + u1code + "','" + SqlValue(strCOMPANYID) + "','" + SqlValue(strUSERID) + "',getdate(),0)";

                        System.Data.Common.DbCommand dbCommand = _DbProviderFactory.GetSqlStringCommand(strSql);
                        _DbProviderFactory.AddInParameter(dbCommand, "@ISCARRY", DbType.String, ISCARRY);
                        _DbProviderFactory.ExecuteNonQuery(dbCommand, mTrans);

                        mTrans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any failure during the insert rolls back the transaction and returns a
                        // generic retry message. The exception itself is discarded.
                        mTrans.Rollback();
                        result.Success = false;
                        result.Message = "操作错误，请重试!";
                        return result;
                    }
                }
                result.Success = true;
                result.Message = "操作成功";
                return result;
            }
            else
            {
                result.Success = false;
                // This branch runs when a closing day already exists on or after the requested
                // day.
                result.Message = "此日期已经轧账，不允许重复操作！";
                return result;
            }
        }

        /// <summary>
        /// 返轧账
        /// </summary>
        public static DBResult onRETURNClick(string ACCDAY, string strCOMPANYID, string strUSERID)
        {
            // Checks run in this order: the target must not be before the enabled start month, at
            // least one closing row must exist, and the target must be earlier than the latest
            // closing day. Only then are rows changed.
            T_ALL_DA _T_ALL_DA = new T_ALL_DA();
            string strcwstartgid = BasicDataRefDAL.GetCwSTARTGID();
            string startgid = BasicDataRefDAL.GetCtSTARTGID();
            string u1code = BasicDataRefDAL.GetCtACCDATE();

            DBResult result = new DBResult();
            // STARTMONTH is read from the ledger's own setup row. It is used later as STARTMONTH +
            // "-01", the first day of the starting month.
            string strST = "select STARTMONTH from ct_design_startusing where (ISDELETE=0 or ISDELETE is null) and gid='" + startgid + "'";
            string STARTMONTH = _T_ALL_DA.GetStrSQL("STARTMONTH", strST);
            // Counts enabled setup rows under the other ledger id whose first day of the start
            // month falls after the target. The comparison is between strings, so it relies on
            // STARTMONTH having a yyyy-MM layout.
            string strSql = "select count(*) as inum from ct_design_startusing where STARTGID='" + strcwstartgid.Trim() + "' and ISENABLE=1 and (STARTMONTH+'-01')>'" + SqlValue(ACCDAY) + "'";
            int inum = int.Parse(_T_ALL_DA.GetStrSQL("inum", strSql));

            if (inum == 0)
            {

                // This second count only confirms that the ledger has at least one closing row.
                strSql = "select count(*) as inum from ct_carry_over where STARTGID='" + startgid.Trim() + "'";
                inum = int.Parse(_T_ALL_DA.GetStrSQL("inum", strSql));

                if (inum > 0)
                {
                    // The inner query picks the single latest ACCDAY and keeps it only if it is on
                    // or before the target. The result is therefore non-empty exactly when the
                    // target is not earlier than the latest closing day. If the latest day is
                    // after the target, no row comes back, and the code treats that as empty text.
                    strSql = "select isnull(ACCDAY,'') as ACCDAY from (select ACCDAY from (select top 1 ACCDAY from ct_carry_over where STARTGID='" + startgid.Trim() + "' order by STARTGID,ACCDAY DESC) as a where ACCDAY<='" + SqlValue(ACCDAY) + "') as b";
                    string strLASTCARRYselectedDate = _T_ALL_DA.GetStrSQL("ACCDAY", strSql);

                    // Empty here means that the target is earlier than the latest closing day,
                    // which is the only case in which rollback proceeds.
                    if (strLASTCARRYselectedDate.Trim() == "")
                    {
                        string strISSUGGESTEDDATE = DateTime.Parse(ACCDAY).ToString("yyyy-MM-dd");

                        string strYEAR = strISSUGGESTEDDATE.Substring(0, 4);
                        string strMONTH = strISSUGGESTEDDATE.Substring(5, 2);
                        string strDAY = strISSUGGESTEDDATE.Substring(8, 2);

                        Database _DbProviderFactory = DatabaseFactory.CreateDatabase();
                        using (System.Data.Common.DbConnection mConn = _DbProviderFactory.CreateConnection())
                        {
                            mConn.Open();
                            System.Data.Common.DbTransaction mTrans = mConn.BeginTransaction();

                            try
                            {
                                // Removes every closing row dated after the target. The delete and
                                // the following insert share one transaction, so either both apply
                                // or neither does.
                                strSql = "delete from [ct_carry_over] where STARTGID='" + startgid + "' and ACCDAY>@ACCDAY";
                                System.Data.Common.DbCommand dbCommand = _DbProviderFactory.GetSqlStringCommand(strSql);
                                _DbProviderFactory.AddInParameter(dbCommand, "@ACCDAY", DbType.String, ACCDAY);
                                _DbProviderFactory.ExecuteNonQuery(dbCommand, mTrans);

                                // Writes a marker row on the target day with ISCARRY 0 and
                                // ISRETURN 1. The marker is skipped when the target is the first
                                // day of the starting month, where deleting the rows alone resets
                                // closing.
                                if (strISSUGGESTEDDATE != STARTMONTH + "-01")
                                {
                                    strSql = "INSERT INTO [ct_carry_over]([GID],[STARTGID],[ACCDAY],[YEAR],[MONTH],[DAY],[ISCARRY],[ACCDATE],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME],[ISRETURN]) "
                                            + "VALUES(newid(),'" + startgid + "','" + strISSUGGESTEDDATE + "','" + strYEAR + "','" + strMONTH + "','" + strDAY + "',0,'" + u1code + "','" + SqlValue(strCOMPANYID) + "','" + SqlValue(strUSERID) + "',getdate(),1)";
                                    dbCommand = _DbProviderFactory.GetSqlStringCommand(strSql);
                                    _DbProviderFactory.ExecuteNonQuery(dbCommand, mTrans);
                                }

                                mTrans.Commit();
                            }
                            catch (Exception ex)
                            {
                                mTrans.Rollback();
                                result.Success = false;
                                result.Message = "操作错误，请重试!";
                                return result;
                            }
                        }
                        result.Success = true;
                        result.Message = "操作成功";
                        return result;
                    }
                    else
                    {
                        result.Success = false;
                        // The latest closing day is on or before the target, so rollback would
                        // have nothing to undo. The message shows that day.
                        result.Message = "返轧账指定日期不能大于上次轧账日期[" + DateTime.Parse(strLASTCARRYselectedDate).ToString("yyyy-MM-dd") + "]！";
                        return result;
                    }
                }
                else
                {
                    result.Success = false;
                    // No closing rows exist for this ledger.
                    result.Message = "现无轧账期间！";
                    return result;
                }
            }
            else
            {
                result.Success = false;
                // At least one enabled start period begins after the target day.
                result.Message = "不能返轧账到启用期间之前的期间！";
                return result;
            }
        }

        /// <summary>
        /// Returns Success false when a document falls on or before the latest closing day, and
        /// true otherwise. It also returns true when the ledger has no closing rows. For a new
        /// document (gid "*" or empty) it checks voudate. For an existing one it checks the stored
        /// VOUDATE in tablename.
        /// </summary>
        public static DBResult onIsCARRY(string gid, string voudate, string tablename, string strCOMPANYID, string strUSERID)
        {
            string startgid = BasicDataRefDAL.GetCtSTARTGID();

            DBResult result = new DBResult();
            T_ALL_DA _T_ALL_DA = new T_ALL_DA();

            // Takes the latest closing day. Despite the variable's name, it holds a day, not a
            // month.
            string strSql = "select top 1 ACCDAY from ct_carry_over where STARTGID='" + startgid.Trim() + "' order by STARTGID,ACCDAY desc";
            string strSTARTMONTH = _T_ALL_DA.GetStrSQL("ACCDAY", strSql);

            if (strSTARTMONTH != "")
            {
                strSTARTMONTH = DateTime.Parse(strSTARTMONTH).ToString("yyyy-MM-dd");

                // A gid of "*" or empty means that no row exists yet, so the check uses the date
                // the caller sent. An empty voudate passes.
                if (gid.Trim() == "*" || gid.Trim() == "")
                {
                    if (voudate != "")
                    {
                        // Strips the time-zone suffix that a browser's JavaScript Date text can
                        // carry, so that DateTime.Parse can read the rest.
                        voudate = voudate.Replace(" GMT+0800 (中国标准时间)", "");
                        voudate = DateTime.Parse(voudate).ToString("yyyy-MM-dd");
                        // Both sides are reduced to yyyy-MM-dd first. A voucher dated on the
                        // latest closing day itself is therefore rejected, not only earlier ones.
                        if (DateTime.Parse(voudate) <= DateTime.Parse(strSTARTMONTH))
                        {
                            result.Success = false;
                            result.Message = "[" + strSTARTMONTH + "]已经轧账，不允许操作之前的数据！";
                            return result;
                        }
                    }
                }
                else
                {
                    // tablename is spliced in as given and must contain STARTGID, gid and VOUDATE.
                    // A count of zero means either that the stored VOUDATE is on or before the
                    // closing day or that no such row exists under this ledger; both are rejected.
                    strSql = "select count(*) as inum from " + tablename + " where STARTGID='" + startgid.Trim() + "' and gid='" + SqlValue(gid) + "' and VOUDATE>'" + strSTARTMONTH + "'";
                    int inum = int.Parse(_T_ALL_DA.GetStrSQL("inum", strSql));

                    if (inum == 0)
                    {
                        result.Success = false;
                        result.Message = "[" + strSTARTMONTH + "]已经轧账，不允许操作之前的数据！";
                        return result;
                    }
                }
            }
            // Success with an empty message means that the caller may go ahead with the change.
            result.Success = true;
            result.Message = "";
            return result;
        }
    }
}

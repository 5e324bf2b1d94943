/*
 * Reads and updates bank reconciliation data: rows of the bank journal (ct_bank_journal) and the
 * bank statement (ct_bank_statement), and the ct_bank_checking rows that pair them. The list and
 * single-row readers each build a SELECT with display lookups and hand it to a matching mapper
 * that turns reader rows into models. Matching happens in three ways. onAutoClick pairs one
 * statement row with one journal row by amount, currency and date window, using a GID prefixed
 * "auto". onAddClick puts any chosen rows into one group with a "hand" GID. Delete clears groups
 * again. A pair or group is held in two places that must agree: the shared GID in ct_bank_checking
 * rows and the CHECKINGGID column on each linked row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using HcUtility.Comm;
using System.Text;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data ;
using CalbeRo.MvcShipping.Models.MsCtBankJournal;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using System.Web.Mvc;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsCtBankStatement;


namespace CalbeRo.MvcShipping.DAL.MsCtBankCheckingDAL
{
    /// <summary>
    /// 对账模块MsCtBankCheckingDAL层
    /// </summary>
    public class MsCtBankCheckingDAL
    {
        /// <summary>
        /// Lists journal rows. strCondition is raw SQL added after "where 1=1", so callers pass an
        /// expression without a leading "and". Each row also gets display columns looked up by
        /// subquery. ISCHECKING is '' when CHECKINGGID is empty, '*' when the group GID starts with
        /// "auto" (as onAutoClick creates), and '**' for any other group GID, such as the "hand"
        /// prefix from onAddClick. VOUDATE_C is the date stored on the linked ct_bank_checking row.
        /// </summary>
        public static List<MsCtBankJournal> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *");
            strSql.Append(",CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER)");
            strSql.Append(",MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER)");
            strSql.Append(",ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID)");
            strSql.Append(",SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE)");
            strSql.Append(",ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            strSql.Append(",VOUDATE_C=(select top 1 VOUDATE from [ct_bank_checking] where GID=ct_bank_journal.CHECKINGGID)");
            // WITH(NOLOCK) reads without taking shared locks, so the list does not wait on the
            // reconciliation transactions below.
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The sort text is turned into an ORDER BY list by DatasetSort; when that yields
            // nothing, the fixed order below is used.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                // ITEMNO is converted to a number so items order numerically within a voucher
                // date; for example 9 comes before 10 rather than after it as text would.
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Returns the first journal row that matches condition, using the same SELECT as
        /// GetDataList but with no ordering. When nothing matches, a new empty model is returned
        /// instead of null, so callers get default field values rather than a null check.
        /// </summary>
        public static MsCtBankJournal GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *");
            strSql.Append(",CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER)");
            strSql.Append(",MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER)");
            strSql.Append(",ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID)");
            strSql.Append(",SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE)");
            strSql.Append(",ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            strSql.Append(",VOUDATE_C=(select top 1 VOUDATE from [ct_bank_checking] where GID=ct_bank_journal.CHECKINGGID)");
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCtBankJournal> models = SetData(strSql);
            if (models.Count > 0)
                return models[0];
            else
                return new MsCtBankJournal();
        }
        /// <summary>
        /// 数据集合方法
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCtBankJournal> SetData(StringBuilder strSql)
        {
            // Runs the built SQL and maps every row into a MsCtBankJournal. The query must supply
            // every column read here, including the computed display columns, or the indexer
            // throws for the missing name.
            List<MsCtBankJournal> objList = new List<MsCtBankJournal>();
            // The database comes from the default configured connection.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCtBankJournal obj = new MsCtBankJournal();
                    // String columns go through Convert.ToString, which turns DBNull into "", so
                    // these fields are never null.
                    obj.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    obj.ACCGID = dr["ACCGID"] == null ? "" : Convert.ToString(dr["ACCGID"]);
                    obj.FCYNO = dr["FCYNO"] == null ? "" : Convert.ToString(dr["FCYNO"]);
                    // Dates are set only when the text is non-empty and contains neither "0001"
                    // nor "1900"; otherwise the property keeps its default. DBNull gives empty
                    // text and so is skipped as well.
                    if (dr["VOUDATE"] != null && dr["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && dr["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && dr["VOUDATE"].ToString().Trim() != "")
                    {
                        obj.VOUDATE = Convert.ToDateTime(dr["VOUDATE"]);
                    }
                    // Numeric columns compare against DBNull.Value and fall back to 0, so a
                    // missing amount reads the same as a zero amount.
                    obj.ITEMNO = dr["ITEMNO"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ITEMNO"]);
                    obj.VGID = dr["VGID"] == null ? "" : Convert.ToString(dr["VGID"]);
                    obj.VKNO = dr["VKNO"] == null ? "" : Convert.ToString(dr["VKNO"]);
                    obj.VOUNO = dr["VOUNO"] == null ? "" : Convert.ToString(dr["VOUNO"]);
                    obj.FENTRYID = dr["FENTRYID"] == DBNull.Value ? 0 : Convert.ToInt32(dr["FENTRYID"]);
                    obj.ACCDATE = dr["ACCDATE"] == null ? "" : Convert.ToString(dr["ACCDATE"]);
                    obj.SETTLETYPE = dr["SETTLETYPE"] == DBNull.Value ? 0 : Convert.ToInt32(dr["SETTLETYPE"]);
                    obj.BILLNO = dr["BILLNO"] == null ? "" : Convert.ToString(dr["BILLNO"]);
                    if (dr["SVOUDATE"] != null && dr["SVOUDATE"].ToString().Trim().IndexOf("0001") < 0 && dr["SVOUDATE"].ToString().Trim().IndexOf("1900") < 0 && dr["SVOUDATE"].ToString().Trim() != "")
                    {
                        obj.SVOUDATE = Convert.ToDateTime(dr["SVOUDATE"]);
                    }
                    obj.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]);
                    obj.DR = dr["DR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DR"]);
                    obj.CR = dr["CR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["CR"]);
                    obj.FCYEXRATE = dr["FCYEXRATE"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["FCYEXRATE"]);
                    obj.QTYDR = dr["QTYDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["QTYDR"]);
                    obj.QTYCR = dr["QTYCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["QTYCR"]);
                    obj.BLC = dr["BLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["BLC"]);
                    obj.EXPLAN = dr["EXPLAN"] == null ? "" : Convert.ToString(dr["EXPLAN"]);
                    obj.ENTERED = dr["ENTERED"] == null ? "" : Convert.ToString(dr["ENTERED"]);
                    obj.CHECKINGGID = dr["CHECKINGGID"] == null ? "" : Convert.ToString(dr["CHECKINGGID"]);
                    obj.STARTGID = dr["STARTGID"] == null ? "" : Convert.ToString(dr["STARTGID"]);
                    obj.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                    obj.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    if (dr["CREATETIME"] != null && dr["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && dr["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && dr["CREATETIME"].ToString().Trim() != "")
                    {
                        obj.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    }
                    obj.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != null && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        obj.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    }
                    obj.SETTLETYPENAME = dr["SETTLETYPENAME"] == null ? "" : Convert.ToString(dr["SETTLETYPENAME"]);
                    obj.CREATEUSERNAME = dr["CREATEUSERNAME"] == null ? "" : Convert.ToString(dr["CREATEUSERNAME"]);
                    obj.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);
                    obj.ACCNAME = dr["ACCNAME"] == null ? "" : Convert.ToString(dr["ACCNAME"]);
                    obj.ISCHECKING = dr["ISCHECKING"] == null ? "" : Convert.ToString(dr["ISCHECKING"]);
                    obj.VOUDATE_C = dr["VOUDATE_C"] == null ? "" : Convert.ToString(dr["VOUDATE_C"]);
                    objList.Add(obj);
                }
                // Closing the reader here is repeated by the using block's dispose; the list is
                // only returned after the reader is finished.
                dr.Close();
            }
            return objList;
        }

        /// <summary>
        /// The statement-side counterpart of GetDataList: same filter, sort and ISCHECKING rules,
        /// against ct_bank_statement. It adds ISIMPORTNAME, which holds a fixed display marker when
        /// ISIMPORT is true and '' otherwise.
        /// </summary>
        public static List<MsCtBankStatement> GetDataListStatement(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *");
            strSql.Append(",CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER)");
            strSql.Append(",MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER)");
            strSql.Append(",ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID)");
            strSql.Append(",SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE)");
            strSql.Append(",ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            strSql.Append(",ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end)");
            strSql.Append(",VOUDATE_C=(select top 1 VOUDATE from [ct_bank_checking] where GID=ct_bank_statement.CHECKINGGID)");
            strSql.Append(" from ct_bank_statement WITH(NOLOCK) where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            return SetDataStatement(strSql);
        }
        /// <summary>
        /// Returns the first statement row matching condition, or a new empty MsCtBankStatement
        /// when none matches, so callers never get null.
        /// </summary>
        public static MsCtBankStatement GetDataStatement(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *");
            strSql.Append(",CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER)");
            strSql.Append(",MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER)");
            strSql.Append(",ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID)");
            strSql.Append(",SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE)");
            strSql.Append(",ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            strSql.Append(",ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end)");
            strSql.Append(",VOUDATE_C=(select top 1 VOUDATE from [ct_bank_checking] where GID=ct_bank_statement.CHECKINGGID)");
            strSql.Append(" from ct_bank_statement WITH(NOLOCK) where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCtBankStatement> models = SetDataStatement(strSql);
            if (models.Count > 0)
                return models[0];
            else
                return new MsCtBankStatement();
        }
        /// <summary>
        /// 数据集合方法
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCtBankStatement> SetDataStatement(StringBuilder strSql)
        {
            // Maps statement rows using the same null and date rules as SetData. The statement
            // model has no voucher-link, SVOUDATE or quantity columns, so only the shared fields
            // and ISIMPORT are read.
            List<MsCtBankStatement> objList = new List<MsCtBankStatement>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCtBankStatement obj = new MsCtBankStatement();
                    obj.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    obj.ACCGID = dr["ACCGID"] == null ? "" : Convert.ToString(dr["ACCGID"]);
                    obj.FCYNO = dr["FCYNO"] == null ? "" : Convert.ToString(dr["FCYNO"]);
                    if (dr["VOUDATE"] != null && dr["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && dr["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && dr["VOUDATE"].ToString().Trim() != "")
                    {
                        obj.VOUDATE = Convert.ToDateTime(dr["VOUDATE"]);
                    }
                    obj.ITEMNO = dr["ITEMNO"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ITEMNO"]);
                    obj.ACCDATE = dr["ACCDATE"] == null ? "" : Convert.ToString(dr["ACCDATE"]);
                    obj.SETTLETYPE = dr["SETTLETYPE"] == DBNull.Value ? 0 : Convert.ToInt32(dr["SETTLETYPE"]);
                    obj.BILLNO = dr["BILLNO"] == null ? "" : Convert.ToString(dr["BILLNO"]);
                    obj.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]);
                    obj.DR = dr["DR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DR"]);
                    obj.CR = dr["CR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["CR"]);
                    obj.FCYEXRATE = dr["FCYEXRATE"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["FCYEXRATE"]);
                    obj.BLC = dr["BLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["BLC"]);
                    obj.EXPLAN = dr["EXPLAN"] == null ? "" : Convert.ToString(dr["EXPLAN"]);
                    obj.ENTERED = dr["ENTERED"] == null ? "" : Convert.ToString(dr["ENTERED"]);
                    // A DBNull ISIMPORT counts as false; any other value is converted to a
                    // boolean.
                    obj.ISIMPORT = dr["ISIMPORT"] != DBNull.Value && Convert.ToBoolean(dr["ISIMPORT"]);
                    obj.CHECKINGGID = dr["CHECKINGGID"] == null ? "" : Convert.ToString(dr["CHECKINGGID"]);
                    obj.STARTGID = dr["STARTGID"] == null ? "" : Convert.ToString(dr["STARTGID"]);
                    obj.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                    obj.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    if (dr["CREATETIME"] != null && dr["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && dr["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && dr["CREATETIME"].ToString().Trim() != "")
                    {
                        obj.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    }
                    obj.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != null && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        obj.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    }
                    obj.SETTLETYPENAME = dr["SETTLETYPENAME"] == null ? "" : Convert.ToString(dr["SETTLETYPENAME"]);
                    obj.CREATEUSERNAME = dr["CREATEUSERNAME"] == null ? "" : Convert.ToString(dr["CREATEUSERNAME"]);
                    obj.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);
                    obj.ACCNAME = dr["ACCNAME"] == null ? "" : Convert.ToString(dr["ACCNAME"]);
                    obj.ISCHECKING = dr["ISCHECKING"] == null ? "" : Convert.ToString(dr["ISCHECKING"]);
                    obj.ISIMPORTNAME = dr["ISIMPORTNAME"] == null ? "" : Convert.ToString(dr["ISIMPORTNAME"]);
                    obj.VOUDATE_C = dr["VOUDATE_C"] == null ? "" : Convert.ToString(dr["VOUDATE_C"]);
                    objList.Add(obj);
                }
                dr.Close();
            }
            return objList;
        }
        /// <summary> 
        /// 自动匹配按钮
        /// </summary>
        public static HcUtility.Comm.DBResult onAutoClick(string sACCGID, string sVOUDATE, string sVOUDATEend, string sDaysOf, string sCbSETTLETYPE, string sCbBILLNO, string sCbVOUDATE, string companyid, string userid)
        {
            HcUtility.Comm.DBResult res = new HcUtility.Comm.DBResult();
            List<MsCtBankJournal> alldata = new List<MsCtBankJournal>();
            T_ALL_DA da = new T_ALL_DA();
            // The STARTGID value written on every checking row created below.
            string startgid = BasicDataRefDAL.GetCtSTARTGID();
            // Counts committed pairs across both passes; it decides the outcome and message at the
            // end.
            int num = 0;
            string qACCGID = QuoteText(sACCGID);
            string qVOUDATEend = QuoteText(sVOUDATEend);
            // From here on, sVOUDATE holds the quote-doubled text that is placed directly into the
            // INSERT literals.
            sVOUDATE = QuoteText(sVOUDATE);
            // Builds a SQL float expression for the day tolerance, for example "3" becomes
            // convert(float,'3'); the window clauses below put a minus sign in front of it for the
            // lower bound.
            string qDaysOf = "convert(float,'" + QuoteText(sDaysOf) + "')";
            //先从对账单匹配
            string strDrOf = "SELECT * from ct_bank_statement WITH(NOLOCK) where (CHECKINGGID is null or CHECKINGGID='') and DR<>0 and ACCGID='" + qACCGID + "' and convert(varchar,VOUDATE,23)<='" + qVOUDATEend + "'";
            DataSet ds = da.GetAllSQL(strDrOf);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The candidate set is read once per pass. A statement row whose pairing fails
                    // stays unmatched and is not retried in this call.
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        // Looks for one unpaired journal row whose credit equals this statement
                        // row's debit, on the same account and FCYNO. The amount is placed as the
                        // reader's text form of the value. Because every committed pair sets the
                        // journal row's CHECKINGGID before the next lookup, a journal row can be
                        // used in at most one pair.
                        string strJourno = "select top 1 GID from ct_bank_journal WITH(NOLOCK) where (CHECKINGGID is null or CHECKINGGID='') and CR<>0 and CR=" + ds.Tables[0].Rows[j]["DR"].ToString() + " and ACCGID='" + qACCGID + "' and FCYNO='" + ds.Tables[0].Rows[j]["FCYNO"].ToString().Replace("'", "''") + "'";

                        // The journal date must also be no later than the end date; DateAdd with 0
                        // days just normalises the end date to yyyy-mm-dd.
                        strJourno = strJourno + " and convert(varchar,VOUDATE,23)<=convert(varchar(10),DateAdd(dd,(0),'" + qVOUDATEend + "'),23)";
                        // Together with the next line this keeps the journal date within DaysOf
                        // days of the statement date: with DaysOf 3, a statement on day D accepts
                        // journal dates from D-3 to D+3 inclusive.
                        strJourno = strJourno + " and convert(varchar,VOUDATE,23)>=convert(varchar(10),DateAdd(dd,(-" + qDaysOf + "),'" + ds.Tables[0].Rows[j]["VOUDATE"].ToString() + "'),23)";
                        strJourno = strJourno + " and convert(varchar,VOUDATE,23)<=convert(varchar(10),DateAdd(dd,(" + qDaysOf + "),'" + ds.Tables[0].Rows[j]["VOUDATE"].ToString() + "'),23)";

                        // When the settle-type option is "1", the journal row must have the same
                        // SETTLETYPE as the statement row.
                        if (sCbSETTLETYPE.Trim() == "1")
                            strJourno = strJourno + " and SETTLETYPE=" + ds.Tables[0].Rows[j]["SETTLETYPE"].ToString();

                        // When the bill-number option is "1", BILLNO must match exactly, with
                        // quotes doubled for the literal.
                        if (sCbBILLNO.Trim() == "1")
                            strJourno = strJourno + " and BILLNO='" + ds.Tables[0].Rows[j]["BILLNO"].ToString().Replace("'", "''") + "'";

                        // When this option is "1", the journal's SVOUDATE column must equal the
                        // statement date, and the journal row must have a non-zero SETTLETYPE.
                        if (sCbVOUDATE.Trim() == "1")
                        {
                            DateTime tmpVOUDATE = DateTime.Parse(ds.Tables[0].Rows[j]["VOUDATE"].ToString());
                            string syear = tmpVOUDATE.Year.ToString();
                            string smonth = tmpVOUDATE.Month.ToString();
                            string sday = tmpVOUDATE.Day.ToString();
                            // Month and day are zero-padded so the literal matches style 23 text;
                            // for example month 3, day 7 become "03" and "07".
                            if (smonth.Length == 1)
                                smonth = "0" + smonth;
                            if (sday.Length == 1)
                                sday = "0" + sday;
                            strJourno = strJourno + " and convert(varchar,sVOUDATE,23)='" + syear + "-" + smonth + "-" + sday + "' and SETTLETYPE<>0";
                        }

                        // An empty result means no journal row qualifies, and this statement row
                        // is left unmatched.
                        string journoGID = da.GetStrSQL("GID", strJourno);
                        if (journoGID != "")
                        {
                            Database db = DatabaseFactory.CreateDatabase();
                            using (DbConnection conn = db.CreateConnection())
                            {
                                conn.Open();
                                DbTransaction tran = conn.BeginTransaction();
                                try
                                {
                                    // The "auto" prefix is what makes ISCHECKING show '*' for this
                                    // pair. The GUID digits without hyphens make the group GID
                                    // unique.
                                    string ckid = "auto" + Guid.NewGuid().ToString().Replace("-", "");

                                    // Two ct_bank_checking rows share the same GID, one linking
                                    // the statement row and one linking the journal row, each
                                    // tagged with its side's LINKTYPE literal. Delete relies on
                                    // these LINKTYPE values.
                                    string strSql = "INSERT INTO [ct_bank_checking]([GID],[LINKGID],[LINKTYPE],[VOUDATE],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES('" + ckid + "','" + ds.Tables[0].Rows[j]["GID"].ToString() + "','银行对账单','" + sVOUDATE + "','" + startgid + "','" + companyid + "','" + userid + "',getdate())";
                                    DbCommand sc = db.GetSqlStringCommand(strSql);
                                    db.ExecuteNonQuery(sc, tran);
                                    strSql = "INSERT INTO [ct_bank_checking]([GID],[LINKGID],[LINKTYPE],[VOUDATE],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES('" + ckid + "','" + journoGID + "','银行日记账','" + sVOUDATE + "','" + startgid + "','" + companyid + "','" + userid + "',getdate())";
                                    sc = db.GetSqlStringCommand(strSql);
                                    db.ExecuteNonQuery(sc, tran);


                                    // Stamping CHECKINGGID on both rows inside the same
                                    // transaction keeps the link rows and the row markers in step;
                                    // the "unpaired" filters above depend on this column.
                                    sc = db.GetSqlStringCommand("update ct_bank_statement set CHECKINGGID='" + ckid + "' where GID='" + ds.Tables[0].Rows[j]["GID"].ToString() + "'");
                                    db.ExecuteNonQuery(sc, tran);

                                    sc = db.GetSqlStringCommand("update ct_bank_journal set CHECKINGGID='" + ckid + "' where GID='" + journoGID + "'");
                                    db.ExecuteNonQuery(sc, tran);

                                    tran.Commit();
                                    num++;
                                }
                                catch (Exception e)
                                {
                                    // A failed pair is rolled back, both rows stay unpaired, and
                                    // the loop moves on to the next statement row.
                                    tran.Rollback();
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            //再从对账单贷方匹配
            strDrOf = "SELECT * from ct_bank_statement WITH(NOLOCK) where (CHECKINGGID is null or CHECKINGGID='') and CR<>0 and ACCGID='" + qACCGID + "' and convert(varchar,VOUDATE,23)<='" + qVOUDATEend + "'";
            ds = da.GetAllSQL(strDrOf);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        // Here the journal row's debit must equal the statement row's credit. All
                        // other conditions match the first pass.
                        string strJourno = "select top 1 GID from ct_bank_journal WITH(NOLOCK) where (CHECKINGGID is null or CHECKINGGID='') and DR<>0 and DR=" + ds.Tables[0].Rows[j]["CR"].ToString() + " and ACCGID='" + qACCGID + "' and FCYNO='" + ds.Tables[0].Rows[j]["FCYNO"].ToString().Replace("'", "''") + "'";

                        // Same end-date limit and plus-or-minus DaysOf window around the statement
                        // date as in the first pass.
                        strJourno = strJourno + " and convert(varchar,VOUDATE,23)<=convert(varchar(10),DateAdd(dd,(0),'" + qVOUDATEend + "'),23)";
                        strJourno = strJourno + " and convert(varchar,VOUDATE,23)>=convert(varchar(10),DateAdd(dd,(-" + qDaysOf + "),'" + ds.Tables[0].Rows[j]["VOUDATE"].ToString() + "'),23)";
                        strJourno = strJourno + " and convert(varchar,VOUDATE,23)<=convert(varchar(10),DateAdd(dd,(" + qDaysOf + "),'" + ds.Tables[0].Rows[j]["VOUDATE"].ToString() + "'),23)";

                        // The optional settle-type, bill-number and SVOUDATE conditions work
                        // exactly as in the first pass.
                        if (sCbSETTLETYPE.Trim() == "1")
                            strJourno = strJourno + " and SETTLETYPE=" + ds.Tables[0].Rows[j]["SETTLETYPE"].ToString();

                        if (sCbBILLNO.Trim() == "1")
                            strJourno = strJourno + " and BILLNO='" + ds.Tables[0].Rows[j]["BILLNO"].ToString().Replace("'", "''") + "'";

                        if (sCbVOUDATE.Trim() == "1")
                        {
                            DateTime tmpVOUDATE = DateTime.Parse(ds.Tables[0].Rows[j]["VOUDATE"].ToString());
                            string syear = tmpVOUDATE.Year.ToString();
                            string smonth = tmpVOUDATE.Month.ToString();
                            string sday = tmpVOUDATE.Day.ToString();
                            if (smonth.Length == 1)
                                smonth = "0" + smonth;
                            if (sday.Length == 1)
                                sday = "0" + sday;
                            strJourno = strJourno + " and convert(varchar,sVOUDATE,23)='" + syear + "-" + smonth + "-" + sday + "' and SETTLETYPE<>0";
                        }

                        // As before, an empty GID means no qualifying journal row and no pair.
                        string journoGID = da.GetStrSQL("GID", strJourno);
                        if (journoGID != "")
                        {
                            Database db = DatabaseFactory.CreateDatabase();
                            using (DbConnection conn = db.CreateConnection())
                            {
                                conn.Open();
                                DbTransaction tran = conn.BeginTransaction();
                                try
                                {
                                    // Each pair in this pass also gets its own "auto" group GID.
                                    string ckid = "auto" + Guid.NewGuid().ToString().Replace("-", "");

                                    // Writes the same pair of link rows and CHECKINGGID stamps as
                                    // the first pass, committed as one unit.
                                    string strSql = "INSERT INTO [ct_bank_checking]([GID],[LINKGID],[LINKTYPE],[VOUDATE],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES('" + ckid + "','" + ds.Tables[0].Rows[j]["GID"].ToString() + "','银行对账单','" + sVOUDATE + "','" + startgid + "','" + companyid + "','" + userid + "',getdate())";
                                    DbCommand sc = db.GetSqlStringCommand(strSql);
                                    db.ExecuteNonQuery(sc, tran);
                                    strSql = "INSERT INTO [ct_bank_checking]([GID],[LINKGID],[LINKTYPE],[VOUDATE],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES('" + ckid + "','" + journoGID + "','银行日记账','" + sVOUDATE + "','" + startgid + "','" + companyid + "','" + userid + "',getdate())";
                                    sc = db.GetSqlStringCommand(strSql);
                                    db.ExecuteNonQuery(sc, tran);


                                    sc = db.GetSqlStringCommand("update ct_bank_statement set CHECKINGGID='" + ckid + "' where GID='" + ds.Tables[0].Rows[j]["GID"].ToString() + "'");
                                    db.ExecuteNonQuery(sc, tran);

                                    sc = db.GetSqlStringCommand("update ct_bank_journal set CHECKINGGID='" + ckid + "' where GID='" + journoGID + "'");
                                    db.ExecuteNonQuery(sc, tran);

                                    tran.Commit();
                                    num++;
                                }
                                catch (Exception e)
                                {
                                    // Rollback keeps a failed pair from leaving one side marked
                                    // without the other.
                                    tran.Rollback();
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            // Success is reported only when at least one pair was committed across both passes;
            // the message carries that count.
            if (num > 0)
            {
                res.Success = true;
                res.Message = "成功对账 " + num + "对对账单记录！";
            }
            else
            {
                res.Success = false;
                res.Message = "没有符合条件的对账单记录！";
            }
            return res;
        }
        /// <summary> 
        /// 增加按钮
        /// </summary>
        public static HcUtility.Comm.DBResult onAddClick(string gidJ, string gidS, string sACCGID, string sVOUDATE, string companyid, string userid)
        {
            HcUtility.Comm.DBResult res = new HcUtility.Comm.DBResult();
            string startgid = BasicDataRefDAL.GetCtSTARTGID();
            // Turns "a,b" into "'a','b'" for the IN lists below, doubling any quote first so each
            // GID stays one literal.
            string sgidS = "'" + gidS.Replace("'", "''").Replace(",", "','") + "'";
            string sgidJ = "'" + gidJ.Replace("'", "''").Replace(",", "','") + "'";
            // The "hand" prefix makes ISCHECKING show '**' for these rows and tells them apart
            // from automatic pairs.
            string ckid = "hand" + Guid.NewGuid().ToString().Replace("-", "");
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // INSERT ... SELECT writes a link row only for listed GIDs that exist in the
                    // statement table. The date, STARTGID, company and user go in as parameters.
                    string strSql = "INSERT INTO [ct_bank_checking]([GID],[LINKGID],[LINKTYPE],[VOUDATE],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) select '" + ckid + "',GID,'银行对账单',@VOUDATE,@STARTGID,@CORPID,@MODIFIEDUSER,getdate() from ct_bank_statement where GID in (" + sgidS + ")";
                    DbCommand sc = db.GetSqlStringCommand(strSql);
                    AddTextParameter(db, sc, "@VOUDATE", sVOUDATE);
                    AddTextParameter(db, sc, "@STARTGID", startgid);
                    AddTextParameter(db, sc, "@CORPID", companyid);
                    AddTextParameter(db, sc, "@MODIFIEDUSER", userid);
                    db.ExecuteNonQuery(sc, tran);
                    // The same insert for the journal side. The command is new, so the parameters
                    // are added again.
                    strSql = "INSERT INTO [ct_bank_checking]([GID],[LINKGID],[LINKTYPE],[VOUDATE],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) select '" + ckid + "',GID,'银行日记账',@VOUDATE,@STARTGID,@CORPID,@MODIFIEDUSER,getdate() from ct_bank_journal where GID in (" + sgidJ + ")";
                    sc = db.GetSqlStringCommand(strSql);
                    AddTextParameter(db, sc, "@VOUDATE", sVOUDATE);
                    AddTextParameter(db, sc, "@STARTGID", startgid);
                    AddTextParameter(db, sc, "@CORPID", companyid);
                    AddTextParameter(db, sc, "@MODIFIEDUSER", userid);
                    db.ExecuteNonQuery(sc, tran);


                    // Marks the grouped rows with the shared group GID after the link rows exist,
                    // in the same transaction.
                    sc = db.GetSqlStringCommand("update ct_bank_statement set CHECKINGGID='" + ckid + "' where GID in (" + sgidS + ")");
                    db.ExecuteNonQuery(sc, tran);

                    sc = db.GetSqlStringCommand("update ct_bank_journal set CHECKINGGID='" + ckid + "' where GID in (" + sgidJ + ")");
                    db.ExecuteNonQuery(sc, tran);

                    tran.Commit();
                }
                catch (Exception e)
                {
                    // Any failure undoes both inserts and both updates, and the method returns at
                    // once with the error message.
                    tran.Rollback();
                    res.Success = false;
                    res.Message = "出错，请重新操作！";
                    return res;
                }
            }
            res.Success = true;
            res.Message = "操作成功！";
            return res;
        }
        /// <summary> 
        /// 解除按钮
        /// </summary>
        public static HcUtility.Comm.DBResult Delete(string gidJ, string gidS, string sql, string sCbVOUDATE, string sACCGID, string companyid, string userid)
        {
            HcUtility.Comm.DBResult res = new HcUtility.Comm.DBResult();
            string startgid = BasicDataRefDAL.GetCtSTARTGID();
            T_ALL_DA da = new T_ALL_DA();
            // The same comma-to-IN-list conversion as onAddClick.
            string sgidS = "'" + gidS.Replace("'", "''").Replace(",", "','") + "'";
            string sgidJ = "'" + gidJ.Replace("'", "''").Replace(",", "','") + "'";
            if (sCbVOUDATE == "0")
            {
                Database db = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    conn.Open();
                    DbTransaction tran = conn.BeginTransaction();
                    try
                    {
                        // Only rows named in gidS or gidJ are changed. Other rows sharing their
                        // group GID keep that CHECKINGGID and their link rows.
                        DbCommand sc = db.GetSqlStringCommand("update ct_bank_statement set CHECKINGGID='' where GID in (" + sgidS + ")");
                        db.ExecuteNonQuery(sc, tran);
                        sc = db.GetSqlStringCommand("update ct_bank_journal set CHECKINGGID='' where GID in (" + sgidJ + ")");
                        db.ExecuteNonQuery(sc, tran);

                        // Link rows are removed by LINKGID and side. This deletes each listed
                        // row's own ct_bank_checking entry, not every row of its group.
                        sc = db.GetSqlStringCommand("delete from ct_bank_checking where LINKGID in (" + sgidS + ") and LINKTYPE='银行对账单'");
                        db.ExecuteNonQuery(sc, tran);
                        sc = db.GetSqlStringCommand("delete from ct_bank_checking where LINKGID in (" + sgidJ + ") and LINKTYPE='银行日记账'");
                        db.ExecuteNonQuery(sc, tran);

                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        res.Success = false;
                        res.Message = "出错，请重新操作！";
                        return res;
                    }
                }
            }
            else
            {
                // sql is a raw condition on ct_bank_checking columns and is prefixed with " and "
                // so it can follow the existing WHERE clauses.
                if (!string.IsNullOrEmpty(sql))
                {
                    sql = " and " + sql;
                }
                // Collects the group GIDs to delete. A group qualifies when a statement or journal
                // row of the current STARTGID and account carries it as CHECKINGGID and is linked
                // by a checking row on its side that passes the filter. GROUP BY removes duplicate
                // group GIDs, since each group has several link rows.
                string str = "select GID from ct_bank_checking where GID in (select CHECKINGGID from ct_bank_statement where STARTGID='" + QuoteText(startgid) + "' and ACCGID='" + QuoteText(sACCGID) + "' and GID in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' " + sql + ")) or GID in (select CHECKINGGID from ct_bank_journal where STARTGID='" + QuoteText(startgid) + "' and ACCGID='" + QuoteText(sACCGID) + "' and GID in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' " + sql + ")) group by GID";
                DataSet ds = da.GetAllSQL(str);
                if (ds != null)
                {
                    // If no group qualifies, nothing is changed and the method still reports
                    // success.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        Database db = DatabaseFactory.CreateDatabase();
                        using (DbConnection conn = db.CreateConnection())
                        {
                            conn.Open();
                            DbTransaction tran = conn.BeginTransaction();
                            try
                            {
                                // Clears CHECKINGGID on this STARTGID's and account's statement
                                // rows that appear as LINKGID in any checking row passing the
                                // filter. This subquery does not restrict LINKTYPE.
                                DbCommand sc = db.GetSqlStringCommand("update ct_bank_statement set CHECKINGGID='' where STARTGID=@STARTGID and ACCGID=@ACCGID and GID in (select LINKGID from ct_bank_checking where 1=1" + sql + ")");
                                AddTextParameter(db, sc, "@STARTGID", startgid);
                                AddTextParameter(db, sc, "@ACCGID", sACCGID);
                                db.ExecuteNonQuery(sc, tran);
                                // The same clearing for journal rows, with fresh parameters on the
                                // new command.
                                sc = db.GetSqlStringCommand("update ct_bank_journal set CHECKINGGID='' where STARTGID=@STARTGID and ACCGID=@ACCGID and GID in (select LINKGID from ct_bank_checking where 1=1" + sql + ")");
                                AddTextParameter(db, sc, "@STARTGID", startgid);
                                AddTextParameter(db, sc, "@ACCGID", sACCGID);
                                db.ExecuteNonQuery(sc, tran);

                                // Deletes every link row of each collected group by its shared
                                // GID, which removes both sides of the pair or group.
                                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                                {
                                    sc = db.GetSqlStringCommand("delete from ct_bank_checking where GID=@GID");
                                    AddTextParameter(db, sc, "@GID", ds.Tables[0].Rows[j]["GID"].ToString());
                                    db.ExecuteNonQuery(sc, tran);
                                }
                                tran.Commit();
                            }
                            catch (Exception e)
                            {
                                // On failure, the cleared markers and deletions are all rolled
                                // back together, and an error result is returned.
                                tran.Rollback();
                                res.Success = false;
                                res.Message = "出错，请重新操作！";
                                return res;
                            }
                        }
                    }
                }
            }
            res.Success = true;
            res.Message = "操作成功！";
            return res;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal, for example a'b
        /// becomes a''b; null becomes "".
        /// </summary>
        private static string QuoteText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Adds a string input parameter to the command, passing "" when the value is null so the
        /// parameter always has a value.
        /// </summary>
        private static void AddTextParameter(Database db, DbCommand cmd, string name, string value)
        {
            db.AddInParameter(cmd, name, DbType.String, value ?? "");
        }
    }
}

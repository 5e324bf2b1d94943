/*
 * Reads, saves and deletes bank journal rows in ct_bank_journal, always scoped to the ledger start
 * id that BasicDataRefDAL.GetCtSTARTGID returns, and keeps two derived things in step: the signed
 * running balance held in each row's BLC/DC pair and the per-day summary rows in
 * ct_genleg_accitems. The read methods build SQL text that adds display lookups and hand it to
 * SetData, which maps each reader row into a MsCtBankJournal. The write paths (Delete,
 * DeleteDetail, onImportExcelGID) change journal rows first and then call onBLC and/or
 * onCtGenlegAccitems. Those two recalculations read what is already committed, so they must run
 * after the journal change has been committed. onCtGenlegAccitems then hands the same account,
 * currency and date on to MsCtInitialBalanceDAL.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsCtBankJournal;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL.MsCtInitialBalanceDAL;
using System.Collections.Generic;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsCtBankJournalDAL
{
    /// <summary>
    /// Static-only data access with no fields. Each method asks DatabaseFactory or T_ALL_DA for its
    /// own connection, so no state is carried between calls.
    /// </summary>
    public class MsCtBankJournalDAL
    {
        #region 筛选数据源
        /// <summary>
        /// 获取数据，明细
        /// </summary>
        public static List<MsCtBankJournal> GetDataList2(string strCondition, string userid, string usercode, string companyid,string sort = null)
        {
            // Every query below filters on STARTGID, so rows that belong to another ledger start
            // never appear in any result.
            string CtCompany = BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder strSql = new StringBuilder();
            
            // SetData reads the five computed columns added here (the two user names, ACCNAME,
            // SETTLETYPENAME and ISCHECKING) by name. Any query passed to SetData must return
            // them, or the reader indexer throws.
            strSql.Append("SELECT *,"); 
            strSql.Append("CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),");
            strSql.Append("MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),");
            strSql.Append("ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),");
            strSql.Append("SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),");
            // ISCHECKING is a reconciliation marker: empty when CHECKINGGID is empty, '*' when
            // CHECKINGGID starts with 'auto', '**' for any other value.
            strSql.Append("ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {               
                // strCondition is appended as raw SQL after "and". Callers must pass a complete
                // predicate over ct_bank_journal columns.
                strSql.Append(" and " + strCondition);
            }
            var strorderby = DatasetSort.Getsortstring(sort);
            // A non-empty sort string from DatasetSort replaces the default ordering entirely.
            if (!string.IsNullOrEmpty(strorderby))
                strSql.Append(" order by " + strorderby);
            else
                strSql.Append(" order by VOUDATE desc,convert(decimal(10),ITEMNO) desc");//首先按照日期降序，然后按照条目降序
            return SetData(strSql);
        }

        /// <summary>
        /// Same projection as GetDataList2, but it returns only the first matching row. It never
        /// returns null: when nothing matches, the caller gets a freshly constructed
        /// MsCtBankJournal.
        /// </summary>
        public static MsCtBankJournal GetData(string condition, string companyid)
        {
            string CtCompany = BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder strSql = new StringBuilder();
            
            strSql.Append("SELECT *,"); 
            strSql.Append("CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),");
            strSql.Append("MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),");
            strSql.Append("ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),");
            strSql.Append("SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),");
            strSql.Append("ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCtBankJournal> listData = SetData(strSql);
            // With no ORDER BY, "first" is whatever row the server returns first. The condition
            // should therefore identify a single row, typically by GID.
            if (listData.Count > 0) return listData[0];
            else return new MsCtBankJournal();
        }
        #endregion

        #region 处理筛选数据源
        /// <summary>
        /// 数据源
        /// </summary>
        /// <param name="strSql">字符串</param>
        /// <returns></returns>
        private static List<MsCtBankJournal> SetData(StringBuilder strSql)
        {
            // Maps every row of the query into a new list. An empty result gives an empty list,
            // not null.
            List<MsCtBankJournal> listData = new List<MsCtBankJournal>();
            var db = DatabaseFactory.CreateDatabase();

            // The reader is disposed by the using block even if a conversion below throws part-way
            // through the rows.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCtBankJournal data = new MsCtBankJournal();
                    // A database NULL arrives as DBNull rather than null, so it passes this check.
                    // Convert.ToString then turns it into an empty string.
                    data.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    data.ACCGID = reader["ACCGID"] == null ? "" : Convert.ToString(reader["ACCGID"]);
                    data.FCYNO = reader["FCYNO"] == null ? "" : Convert.ToString(reader["FCYNO"]);
                    // Date columns are copied only when their text is non-empty and contains
                    // neither "0001" nor "1900". NULL (empty text) and placeholder dates therefore
                    // leave the property at its default. The check is on the string form, so any
                    // value whose text contains those digits is skipped.
                    if (reader["VOUDATE"] != null && reader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["VOUDATE"].ToString().Trim() != "")
                    {
                        data.VOUDATE = Convert.ToDateTime(reader["VOUDATE"]);
                    }
                    data.ITEMNO = reader["ITEMNO"] == null ? 0 : Convert.ToInt32(reader["ITEMNO"]);
                    data.VGID = reader["VGID"] == null ? "" : Convert.ToString(reader["VGID"]);
                    data.VKNO = reader["VKNO"] == null ? "" : Convert.ToString(reader["VKNO"]);
                    data.VOUNO = reader["VOUNO"] == null ? "" : Convert.ToString(reader["VOUNO"]);
                    data.FENTRYID = reader["FENTRYID"] == null ? 0 : Convert.ToInt32(reader["FENTRYID"]);
                    data.ACCDATE = reader["ACCDATE"] == null ? "" : Convert.ToString(reader["ACCDATE"]);
                    data.SETTLETYPE = reader["SETTLETYPE"] == null ? 0 : Convert.ToInt32(reader["SETTLETYPE"]);
                    data.BILLNO = reader["BILLNO"] == null ? "" : Convert.ToString(reader["BILLNO"]);
                    if (reader["SVOUDATE"] != null && reader["SVOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["SVOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["SVOUDATE"].ToString().Trim() != "")
                    {
                        data.SVOUDATE = Convert.ToDateTime(reader["SVOUDATE"]);
                    }
                    data.DC = reader["DC"] == null ? "" : Convert.ToString(reader["DC"]);
                    data.DR = reader["DR"] == null ? 0 : Convert.ToDecimal(reader["DR"]);
                    data.CR = reader["CR"] == null ? 0 : Convert.ToDecimal(reader["CR"]);
                    data.FCYEXRATE = reader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(reader["FCYEXRATE"]);
                    data.QTYDR = reader["QTYDR"] == null ? 0 : Convert.ToDecimal(reader["QTYDR"]);
                    data.QTYCR = reader["QTYCR"] == null ? 0 : Convert.ToDecimal(reader["QTYCR"]);
                    data.BLC = reader["BLC"] == null ? 0 : Convert.ToDecimal(reader["BLC"]);
                    data.EXPLAN = reader["EXPLAN"] == null ? "" : Convert.ToString(reader["EXPLAN"]);
                    data.ENTERED = reader["ENTERED"] == null ? "" : Convert.ToString(reader["ENTERED"]);
                    // ISINITIAL marks opening-balance rows. The summary and running-balance code
                    // elsewhere in this class only counts rows where it is 0.
                    data.ISINITIAL = reader["ISINITIAL"] != null && Convert.ToBoolean(reader["ISINITIAL"]);
                    data.CHECKINGGID = reader["CHECKINGGID"] == null ? "" : Convert.ToString(reader["CHECKINGGID"]);
                    data.STARTGID = reader["STARTGID"] == null ? "" : Convert.ToString(reader["STARTGID"]);
                    data.CORPID = reader["CORPID"] == null ? "" : Convert.ToString(reader["CORPID"]);
                    data.CREATEUSER = reader["CREATEUSER"] == null ? "" : Convert.ToString(reader["CREATEUSER"]);
                    if (reader["CREATETIME"] != null && reader["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && reader["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && reader["CREATETIME"].ToString().Trim() != "")
                    {
                        data.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]);
                    }
                    data.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    if (reader["MODIFIEDTIME"] != null && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        data.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);
                    }
                    // These four values come from the computed columns of the query, not from
                    // ct_bank_journal itself.
                    data.SETTLETYPENAME = reader["SETTLETYPENAME"] == null ? "" : Convert.ToString(reader["SETTLETYPENAME"]);
                    data.CREATEUSERNAME = reader["CREATEUSERNAME"] == null ? "" : Convert.ToString(reader["CREATEUSERNAME"]);
                    data.MODIFIEDUSERNAME = reader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(reader["MODIFIEDUSERNAME"]);
                    data.ACCNAME = reader["ACCNAME"] == null ? "" : Convert.ToString(reader["ACCNAME"]);
                    data.ISCHECKING = reader["ISCHECKING"] == null ? "" : Convert.ToString(reader["ISCHECKING"]);
                    listData.Add(data);
                }
                reader.Close();
            }
            return listData;
        }

        /// <summary>
        /// 获取数据列表，多表头
        /// </summary>
        public static List<MsCtBankJournal> GetDataList(string strCondition, string userid, string usercode, string companyid,string sort = null)
        {
            // Builds one grid with several header levels from a UNION of five branches, each
            // tagged with linenum: 0 opening balance, 1 detail rows, 2 daily totals, 3 period
            // totals, 4 grand total. Because the first branch uses SELECT *, every later branch
            // lists its columns by position in ct_bank_journal's column order. Adding or
            // reordering a table column breaks the union.
            string CtCompany = BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder strSql = new StringBuilder();

            strSql.Append("(SELECT *,");
            strSql.Append("CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),");
            strSql.Append("MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),");
            strSql.Append("ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),");
            strSql.Append("SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),");
            // linenum and ITEMNO1 exist only for ordering. ITEMNO1 is the numeric item number for
            // detail rows and '0' for every summary row.
            strSql.Append("ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),linenum=1,convert(decimal(10),ITEMNO) as ITEMNO1");
            // Detail rows exclude ISINITIAL=1 rows; the opening figure comes from the linenum 0
            // branch instead.
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where ISINITIAL=0 and STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(") union (");
            // Daily total: one row per VOUDATE. DC is chosen from the sign of the summed BLC,
            // where '贷' rows count negative. BLC is taken from the latest ct_genleg_accitems row
            // for that date: AMTLASTBLC when the currency is RMB, otherwise FCYLASTBLC.
            strSql.Append("select newid() as GID,'','',VOUDATE,0 as ITEMNO,'','','',0,'','','','',DC=(case when sum(case when DC='贷' then -BLC else BLC end)<0 then '贷' else '借' end),DR=isnull(SUM(DR),0),CR=isnull(SUM(CR),0),1,QTYDR=0,QTYCR=0,BLC=isnull((SELECT top 1 (CASE WHEN CURRENCY='RMB' THEN AMTLASTBLC ELSE FCYLASTBLC END) as BLC from ct_genleg_accitems WHERE STARTGID='" + CtCompany + "' AND ([YEAR]+'-'+[MONTH]+'-'+[DAY])=convert(varchar,ct_bank_journal.VOUDATE,23)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The caller's condition is rewritten so it can run against ct_genleg_accitems.
                // FCYNO becomes CURRENCY, ACCGID becomes LINKGID, and ACCDATE and VOUDATE become
                // the year-month and year-month-day text built from YEAR, MONTH and DAY. For
                // example "ACCGID='x' and FCYNO='RMB'" becomes "LINKGID='x' and CURRENCY='RMB'".
                // This is plain text replacement, so the condition should use these column names
                // exactly in this form.
                strSql.Append(" and " + strCondition.Trim().Replace("FCYNO","CURRENCY").Replace("ACCGID","LINKGID").Replace("ACCDATE","([YEAR]+'-'+[MONTH])").Replace("VOUDATE","([YEAR]+'-'+[MONTH]+'-'+[DAY])"));
            }
            // The fifteen empty strings fill the remaining journal columns by position, so the
            // branch matches the column count of SELECT *.
            strSql.Append(" ORDER by [YEAR] desc,[MONTH] desc,[DAY] desc),0),EXPLAN='本日合计','','','','','','','','','','','','','','',linenum=2,'0' as ITEMNO1");
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where ISINITIAL=0 and STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" group by VOUDATE) union (");
            // The period total's VOUDATE is the last day of the ACCDATE month. DATEDIFF counts the
            // days from the month's first day to the next month's first day, which equals the
            // month length. For a 30-day month the label becomes ACCDATE plus "-30", so the row
            // sorts after that month's daily rows.
            strSql.Append("select newid() as GID,'','',(ACCDATE+'-'+CONVERT(nvarchar(2), ");
	        strSql.Append("DATEDIFF(day,(ACCDATE+'-01'),DATEADD(month,1,(ACCDATE+'-01'))))) as VOUDATE,0 as ITEMNO,'','','',0,'','','','',DC=(case when sum(case when DC='贷' then -BLC else BLC end)<0 then '贷' else '借' end),DR=isnull(SUM(DR),0),CR=isnull(SUM(CR),0),1,QTYDR=0,QTYCR=0,BLC=isnull((SELECT top 1 (CASE WHEN CURRENCY='RMB' THEN AMTLASTBLC ELSE FCYLASTBLC END) as BLC from ct_genleg_accitems WHERE STARTGID='" + CtCompany + "' AND ([YEAR]+'-'+[MONTH])=ct_bank_journal.ACCDATE");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition.Trim().Replace("FCYNO", "CURRENCY").Replace("ACCGID", "LINKGID").Replace("ACCDATE", "([YEAR]+'-'+[MONTH])").Replace("VOUDATE", "([YEAR]+'-'+[MONTH]+'-'+[DAY])"));
            }
            strSql.Append(" ORDER by [YEAR] desc,[MONTH] desc,[DAY] desc),0),EXPLAN='本期合计','','','','','','','','','','','','','','',linenum=3,'0' as ITEMNO1");
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where ISINITIAL=0 and STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Period totals are grouped per account, currency and accounting month, so each
            // combination gets its own linenum 3 row.
            strSql.Append(" GROUP BY ACCGID,FCYNO,ACCDATE) union (");
            // The grand total carries the largest possible date, so the default VOUDATE ordering
            // always puts it last.
            strSql.Append("select newid() as GID,'','','9999-12-31 00:00:00.000',0,'','','',0,'','','','',DC=(case when sum(case when DC='贷' then -BLC else BLC end)<0 then '贷' else '借' end),DR=isnull(SUM(DR),0),CR=isnull(SUM(CR),0),1,QTYDR=0,QTYCR=0,BLC=isnull((SELECT top 1 (CASE WHEN CURRENCY='RMB' THEN AMTLASTBLC ELSE FCYLASTBLC END) as BLC from ct_genleg_accitems WHERE STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition.Trim().Replace("FCYNO", "CURRENCY").Replace("ACCGID", "LINKGID").Replace("ACCDATE", "([YEAR]+'-'+[MONTH])").Replace("VOUDATE", "([YEAR]+'-'+[MONTH]+'-'+[DAY])"));
            }
            strSql.Append(" ORDER by [YEAR] desc,[MONTH] desc,[DAY] desc),0),EXPLAN='合计','','','','','','','','','','','','','','',linenum=4,'0' as ITEMNO1");
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where ISINITIAL=0 and STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" group by ACCGID,FCYNO) union (");
            // Opening-balance row taken from ct_genleg_accitems. BLC is the absolute value of the
            // year-opening balance (AMT for RMB, FCY otherwise), and DC records the sign. Its
            // VOUDATE '' converts to the 1900 base date inside the datetime column, so it sorts
            // first. SetData then skips that 1900 value and leaves VOUDATE at its default.
            strSql.Append("select top 1 GID,'','','' as VOUDATE,0,'','','',0,'','','','',DC=(case when (case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end)<0 then '贷' else '借' end),DR=0,CR=0,1,QTYDR=0,QTYCR=0,BLC=isnull((case when (case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end)<0 then -(case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end) else (case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end) end),0),EXPLAN='（期初余额）','','','','','','','','','','','','','','',linenum=0,'0' as ITEMNO1");
            strSql.Append(" from ct_genleg_accitems WITH(NOLOCK) where STARTGID='" + CtCompany + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition.Trim().Replace("FCYNO", "CURRENCY").Replace("ACCGID", "LINKGID").Replace("ACCDATE", "([YEAR]+'-'+[MONTH])").Replace("VOUDATE", "([YEAR]+'-'+[MONTH]+'-'+[DAY])"));
            }
            strSql.Append(")");
            //2016-12-26 增加排序
            var strorderby = DatasetSort.Getsortstring(sort);
            // A caller-supplied sort overrides the default. The detail and summary rows then no
            // longer stay grouped by date.
            if (!string.IsNullOrEmpty(strorderby))
                strSql.Append(" order by " + strorderby);
            else
            strSql.Append(" order by VOUDATE,linenum,ITEMNO1"); //5.日记账明细账调整为：期初余额显示在表头部，显示其他数据		6.兼容多表头数据的排序和分页
            return SetData(strSql);
        }

        /// <summary>
        /// 明细账 单笔
        /// </summary>
        public static List<MsCtBankJournal> GetDetailList(string strCondition, string userid, string usercode, string companyid)
        {
            // Returns only unreconciled rows, optionally limited to dates after the latest
            // carry-over, in ascending date and numeric item order.
            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            string CtCompany = BasicDataRefDAL.GetCtSTARTGID();

            //2016-09-08 结转后只显示未对账的数据
            string qsql = "select top 1 ACCDAY from ct_carry_over where STARTGID='" + CtCompany.Trim() + "' order by STARTGID,ACCDAY desc";
            // The most recent carry-over day for this ledger start bounds the result. When the
            // lookup yields an empty string, no date limit is added.
            string accday = _da.GetStrSQL("ACCDAY", qsql);
            if (accday != "")
            {
                // The date is normalised to yyyy-MM-dd and compared with ">", so rows dated on the
                // carry-over day itself are excluded.
                accday = DateTime.Parse(accday).ToString("yyyy-MM-dd");
                accday = " and VOUDATE>'" + accday + "'";
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,");
            strSql.Append("CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),");
            strSql.Append("MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),");
            strSql.Append("ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),");
            strSql.Append("SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),");
            strSql.Append("ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            // Unreconciled means CHECKINGGID is empty or NULL. Both are tested because an equality
            // test alone does not match NULL.
            strSql.Append(" from ct_bank_journal WITH(NOLOCK) where STARTGID='" + CtCompany + "' and (CHECKINGGID='' or CHECKINGGID is null)" + accday + "");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Ascending order is the same walk order onBLC uses when it accumulates balances.
            strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            return SetData(strSql);
        }

        /// <summary>
        /// 初始化日记账数据时获取会计年月
        /// </summary>
        /// <param name="isInitial">isInitial</param>
        /// <param name="strCompanyID">strCompanyID</param>
        /// <returns>会计年月</returns>
        public static string GetInitData(string isInitial, string strCompanyID)
        {
            // Returns "-1" when either the ledger start id or the accounting month is missing.
            // Otherwise it returns four parts joined with a full-width comma '，': start id,
            // year-month, that month's last day, and a default date.
            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            string CtCompany = BasicDataRefDAL.GetCtSTARTGID();
            if (CtCompany == "")
            {
                return "-1";
            }
            // STARTMONTH is expected as "yyyy-MM", because "-01" is appended before parsing.
            string startMonth = _da.GetStrSQL("STARTMONTH", "select top 1 STARTMONTH from ct_design_startusing WITH(NOLOCK) where gid='" + CtCompany + "'");
            string accDate = BasicDataRefDAL.GetCtACCDATE();
            if (accDate == "")
            {
                return "-1";
            }
            if (isInitial == "1")
            {
                // Initial mode targets the month before the start month. Taking the first of the
                // start month and subtracting one day gives the previous month's last day, and its
                // first seven characters are that month's yyyy-MM.
                DateTime hg = DateTime.Parse(startMonth + "-01");
                hg = hg.AddDays(-1);
                string hgVDATE = hg.ToString("yyyy-MM-dd");
                startMonth = hgVDATE.Substring(0,7);
                // The default date reuses today's day-of-month without zero padding, so day 5
                // gives "yyyy-MM-5".
                string defaultQJ = startMonth + "-" + DateTime.Now.Day.ToString();
                return CtCompany + "，" + startMonth + "，" + hgVDATE + "，" + defaultQJ;
            }
            else
            {
                // Normal mode uses the current accounting month. The first of the month plus one
                // month, minus one day, is that month's last day, including 28 or 29 for February.
                DateTime hg = DateTime.Parse(accDate + "-01");
                hg = hg.AddMonths(1);
                hg = hg.AddDays(-1);
                string hgVDATE = hg.ToString("yyyy-MM-dd");
                string defaultQJ = accDate + "-" + DateTime.Now.Day.ToString();
                return CtCompany + "，" + accDate + "，" + hgVDATE + "，" + defaultQJ;
            }
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存期初余额表
        /// </summary>
        /// <param name="headRow">主类</param>
        public static void onCtGenlegAccitems(MsCtBankJournal headRow, string companyid, string userid)
        {
            /*
            月借方发生额 = (cw_accitems_GL.DC=借) AND (当日.币别=综合本位币)  ? Sum(ct_bank_journal.DR)：0
            月贷方发生额 = (ct_bank_journal.DC=贷) AND (当日.币别=综合本位币)  ? Sum(ct_bank_journal.CR)：0

            月余额 = (VW_cw_accitems_gl.DC=借)  AND (ct_bank_journal.币别=综合本位币) ? Sum(ct_bank_journal.DR-ct_bank_journal.CR)： Sum(ct_bank_journal. CR-ct_bank_journal.DR)

            上月余额=[@]Left(期间,4)&([@]SubStr(期间,6,2)-1) （需判断，如果月份为1月，则年份要-1，月份+12）

            借方累计=上月余额+月借方发生额（（cw_accitems_GL.DC=借）AND (当日.币别=综合本位币) ）
            贷方累计=上月余额+月贷方发生额（（cw_accitems_GL.DC=贷）AND（当日.币别=综合本位币） ）
            裸账余额=IIF(上月余额=0 AND (cw_accitems_GL.DC=借）AND （当日.币别=综合本位币）  ,月余额 RLC(Sum(ct_bank_journal.DR+ct_bank_journal.CR),20),RLC(上月余额+月余额,20))
            上月外币余额=[@]Left(期间,4)&([@]SubStr(期间,6,2)-1) （需判断，如果月份为1月，则年份要-1，月份+12）

            外币借方累计=当日.币别<>综合本位币?上月外币余额+月借方发生额（（cw_accitems_GL.DC=借）AND （当日.币别<>综合本位币）） ： 0  
            外币贷方累计=当日.币别<>综合本位币?上月外币余额+月贷方发生额（（cw_accitems_GL.DC=贷）AND （当日.币别<>综合本位币） 或 （cw_accitems_GL.DC=借） AND （当日.币别<>综合本位币） ）： 0  

            月数量借方发生额 = Sum(RLC(ct_bank_journal.DR * ct_bank_journal.FCYEXRATE,2))
            月数量贷方发生额 = Sum(RLC(ct_bank_journal.CR * ct_bank_journal.FCYEXRATE,2))
            数量月余额 = (cw_accitems_GL.DC=借) ?  RLC(Sum(ct_bank_journal.DR * ct_bank_journal.FCYEXRATE）,2) - RLC(Sum(ct_bank_journal.CR * ct_bank_journal.FCYEXRATE),20)： RLC(Sum(ct_bank_journal.CR * ct_bank_journal.FCYEXRATE),2) - RLC(Sum(ct_bank_journal.DR * ct_bank_journal.FCYEXRATE),20)
            数量累计借方=([@]数量月余额) AND (cw_accitems_GL.DC=借) ? [@]上月外币余额+[@]月借方发生额 :0 
            数量累计贷方= ([@]数量月余额) AND (cw_accitems_GL.DC=贷) ?[@]上月外币余额+[@]月贷方发生额:0 
            数量累计借方=RLC(([@]数量累计借方),20)
            数量累计贷方=RLC(([@]数量累计贷方),20)
            裸账数量余额=（[@]数量月余额）AND（cw_accitems_GL.DC=借） AND（当日.币别<>综合本位币）?RLC(Sum(ct_bank_journal.DR* ct_bank_journal.FCYEXRATE),20):0 
             */

            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            // Rebuilds the ct_genleg_accitems summary row for one day, account and currency from
            // all non-initial journal rows of that day. It then calls the two
            // MsCtInitialBalanceDAL routines for the same key. headRow only supplies the key; its
            // own amounts are not used here.
            string accDate = BasicDataRefDAL.GetCtACCDATE();
            string formcode = BasicDataRefDAL.GetCtSTARTGID();
            //cw_accitems_gl.DC=借，DC=贷
            string accgid = SqlStr(headRow.ACCGID.ToString());
            // SqlStr doubles single quotes so account and currency values stay inside the quoted
            // SQL literals below.
            string fcyno = SqlStr(headRow.FCYNO.ToString());
            string strSql = "select DC from cw_accitems_gl where GID='"+ accgid +"'";
            // LinkDC is the account's normal side. When it is '借', a balance is DR minus CR; for
            // any other value it is CR minus DR. Every balance expression below branches on it.
            string LinkDC = _da.GetStrSQL("DC", strSql);

            DateTime hg = headRow.VOUDATE;
            //年
            string Year = hg.Year.ToString();
            //月份
            string Month = hg.Month.ToString();
            // YEAR, MONTH and DAY are matched as two-digit text, so single-digit parts are
            // zero-padded, for example month 3 becomes "03".
            if (Month.Trim().Length == 1)
            {
                Month = "0" + Month;
            }
            //日
            string Day = hg.Day.ToString();
            if (Day.Trim().Length == 1)
            {
                Day = "0" + Day;
            }

            //下一天
            hg = headRow.VOUDATE;
            // AddDays rolls over month and year boundaries, so the last day of December yields the
            // next year's "01"/"01" key.
            hg = hg.AddDays(1);
            //年
            string Year1 = hg.Year.ToString();
            //月份
            string Month1 = hg.Month.ToString();
            if (Month1.Trim().Length == 1)
            {
                Month1 = "0" + Month1;
            }
            //日
            string Day1 = hg.Day.ToString();
            if (Day1.Trim().Length == 1)
            {
                Day1 = "0" + Day1;
            }
            
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            strSql = "select top 1 GID from ct_genleg_accitems where YEAR='" + Year + "' and MONTH='" + Month + "' and DAY='" + Day + "'" +
                     " and LINKGID='" + accgid + "' and CURRENCY='" + fcyno + "'";
            // An empty result means no summary row exists yet for this day, which selects the
            // INSERT branch below.
            string T_GID = _da.GetStrSQL("GID", strSql);

            strSql = "select top 1 GID from ct_genleg_accitems where YEAR='" + Year1 + "' and MONTH='" + Month1 + "' and DAY='" + Day1 + "'" +
                     " and LINKGID='" + accgid + "' and CURRENCY='" + fcyno + "'";
            string T_GID1 = _da.GetStrSQL("GID", strSql);

            // The most recent summary row strictly before this date supplies the opening figures.
            // Its LAST balances become this day's YEAR (opening) fields.
            strSql = "select top 1 * from ct_genleg_accitems where STARTGID='" + formcode + "' and LINKGID='" + accgid + "' and CURRENCY='" + fcyno + "'" +
                     " and convert(varchar,([Year] + '-' + [Month] + '-' + [Day]),23)<'" + headRow.VOUDATE.ToString("yyyy-MM-dd") + "' order by [YEAR] desc,[MONTH] desc,[DAY] desc";
            DataSet ds = _da.GetAllSQL(strSql);

            using (DbConnection conn = db.CreateConnection())
            {
                // The insert or update runs in its own transaction. The MsCtInitialBalanceDAL
                // calls after it run outside it.
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // When no summary row exists, one is inserted with INSERT…SELECT over the
                    // day's journal rows. Otherwise the existing row is updated in place: its
                    // movement columns are recomputed, each LAST column becomes the stored YEAR
                    // column plus the day's movement, and the YEAR columns are left untouched.
                    // Because the aggregate SELECT has no GROUP BY, it always produces exactly one
                    // row; a day with no journal rows is inserted with zero movements, since
                    // isnull turns the empty sums into 0.
                    if (T_GID.Trim() == "")
                    {
                        //INSERT 
                        strSql = @"INSERT INTO [ct_genleg_accitems]([GID],[YEAR],[MONTH],[DAY],[LINKGID],[CURRENCY],[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR],[AMTLASTBLC],
                                [FCYYEARDR],[FCYYEARCR],[FCYYEARBLC],[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR],[FCYLASTBLC],[QTYYEARDR],[QTYYEARCR],[QTYYEARBLC],[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],
                                [QTYLASTCR],[QTYLASTBLC],[IsInitialEntry],[CORPID],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ACCDATE],[STARTGID]) ";
                        // The key columns are inserted as literals; every other column is an
                        // aggregate over the FROM clause appended below.
                        strSql = strSql + "select NEWID() as GID,'" + Year + "' as [YEAR],'" + Month + "' as [MONTH],'" + Day + "' as [DAY],'" + accgid + "' as [LINKGID],'" + fcyno + "' as [CURRENCY]";
                        
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // The previous LAST balance becomes the opening balance. It goes
                                // into YEARDR for a '借' account and into YEARCR otherwise, and
                                // always into YEARBLC. Example for a '借' RMB account: previous
                                // AMTLASTBLC 500 and a day with DR 200 and CR 50 give AMTDR 200,
                                // AMTCR 50, AMTBLC 150, AMTLASTDR 700, AMTLASTCR 50 and AMTLASTBLC
                                // 650.
                                strSql = strSql + ",AMTYEARDR=" + (LinkDC == "借" ? ds.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") + ",AMTYEARCR=" + (LinkDC == "贷" ? ds.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") + ",AMTYEARBLC=" + ds.Tables[0].Rows[0]["AMTLASTBLC"].ToString();
                                // RMB movements go into the AMT columns and any other currency
                                // into the FCY columns; the unused set receives zeros.
                                strSql = strSql + ",AMTDR=(case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end),AMTCR=(case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end),AMTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";
                                strSql = strSql + ",AMTLASTDR=" + (LinkDC == "借" ? ds.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") + "+(case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end),AMTLASTCR=" + (LinkDC == "贷" ? ds.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") + "+(case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end),AMTLASTBLC=" + ds.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + "+(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";

                                strSql = strSql + ",FCYYEARDR=" + (LinkDC == "借" ? ds.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") + ",FCYYEARCR=" + (LinkDC == "贷" ? ds.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") + ",FCYYEARBLC=" + ds.Tables[0].Rows[0]["FCYLASTBLC"].ToString();
                                strSql = strSql + ",FCYDR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end),FCYCR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end),FCYBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";
                                strSql = strSql + ",FCYLASTDR=" + (LinkDC == "借" ? ds.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") + "+(case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end),FCYLASTCR=" + (LinkDC == "贷" ? ds.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") + "+(case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end),FCYLASTBLC=" + ds.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + "+(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";

                                strSql = strSql + ",QTYYEARDR=" + (LinkDC == "借" ? ds.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") + ",QTYYEARCR=" + (LinkDC == "贷" ? ds.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") + ",QTYYEARBLC=" + ds.Tables[0].Rows[0]["QTYLASTBLC"].ToString();
                                // Quantity columns sum DR×FCYEXRATE and CR×FCYEXRATE, each rounded
                                // to two decimals per row before summing. Unlike AMT and FCY, they
                                // are filled regardless of currency.
                                strSql = strSql + ",QTYDR=isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0),QTYCR=isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0),QTYBLC=(case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end)";
                                strSql = strSql + ",QTYLASTDR=" + (LinkDC == "借" ? ds.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") + "+isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0),QTYLASTCR=" + (LinkDC == "贷" ? ds.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") + "+isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0),QTYLASTBLC=" + ds.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + "+(case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end)";
                            }
                            else
                            {
                                // With no earlier summary row, the opening fields are zero and
                                // each LAST column equals the day's own movement.
                                strSql = strSql + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=(case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end),AMTCR=(case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end),AMTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";
                                strSql = strSql + ",AMTLASTDR=(case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end),AMTLASTCR=(case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end),AMTLASTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";

                                strSql = strSql + ",FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end),FCYCR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end),FCYBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";
                                strSql = strSql + ",FCYLASTDR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end),FCYLASTCR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end),FCYLASTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";

                                strSql = strSql + ",QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0),QTYCR=isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0),QTYBLC=(case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end)";
                                strSql = strSql + ",QTYLASTDR=isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0),QTYLASTCR=isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0),QTYLASTBLC=(case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end)";
                            }
                        }
                        else
                        {
                            // A null DataSet is handled the same way as an empty one: zero opening
                            // and the LAST columns equal the movement.
                            strSql = strSql + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=(case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end),AMTCR=(case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end),AMTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";
                            strSql = strSql + ",AMTLASTDR=(case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end),AMTLASTCR=(case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end),AMTLASTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";

                            strSql = strSql + ",FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end),FCYCR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end),FCYBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";
                            strSql = strSql + ",FCYLASTDR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end),FCYLASTCR=(case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end),FCYLASTBLC=(case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end)";

                            strSql = strSql + ",QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0),QTYCR=isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0),QTYBLC=(case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end)";
                            strSql = strSql + ",QTYLASTDR=isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0),QTYLASTCR=isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0),QTYLASTBLC=(case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end)";
                        }

                        // ACCDATE is stored as "yyyy-MM" from the padded parts. IsInitialEntry is
                        // always 0 for rows built here.
                        strSql = strSql + ",0 as IsInitialEntry,'" + SqlStr(companyid) + "' as CORPID,'" + SqlStr(userid) + "' as CREATEUSER,getdate() as CREATETIME,'" + SqlStr(userid) + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'" + Year + "-" + Month + "' as ACCDATE,'" + formcode + "' as STARTGID";
                        // The aggregate covers only non-initial rows of the same ledger start,
                        // account, currency and voucher date.
                        strSql = strSql + " FROM ct_bank_journal where STARTGID='" + formcode + "' and VOUDATE='" + headRow.VOUDATE.ToString() + "' and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0";

                        DbCommand cmd = db.GetSqlStringCommand(strSql);
                        db.ExecuteNonQuery(cmd, trans);
                    }
                    else 
                    {
                        //Update
                        strSql = "update [ct_genleg_accitems] set AMTDR=(select (case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),AMTCR=(select (case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),AMTBLC=(select (case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),AMTLASTDR=AMTYEARDR+(select (case when '" + fcyno + "'='RMB' then isnull(sum(DR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),AMTLASTCR=AMTYEARCR+(select (case when '" + fcyno + "'='RMB' then isnull(sum(CR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),AMTLASTBLC=AMTYEARBLC+(select (case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'='RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'='RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0)";
                        // Foreign-currency part of the update. It mirrors the RMB part with the
                        // currency test inverted, and each subquery repeats the same day, account,
                        // currency and non-initial filter.
                        strSql = strSql + ",FCYDR=(select (case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),FCYCR=(select (case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),FCYBLC=(select (case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),FCYLASTDR=FCYYEARDR+(select (case when '" + fcyno + "'<>'RMB' then isnull(sum(DR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),FCYLASTCR=FCYYEARCR+(select (case when '" + fcyno + "'<>'RMB' then isnull(sum(CR),0) else 0 end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),FCYLASTBLC=FCYYEARBLC+(select (case when '" + LinkDC + "'='借' then (case when '" + fcyno + "'<>'RMB' then (isnull(sum(DR),0)-isnull(sum(CR),0)) else 0 end) else (case when '" + fcyno + "'<>'RMB' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else 0 end) end) FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0)";
                        // Quantity part of the update. It also stamps MODIFIEDUSER and
                        // MODIFIEDTIME and targets the single row found earlier by T_GID.
                        strSql = strSql + ",QTYDR=(select isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0) as QTYDR FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),QTYCR=(select isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0) as QTYCR FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),QTYBLC=(select (case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end) as QTYBLC FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),QTYLASTDR=QTYYEARDR+(select isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0) as QTYDR FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),QTYLASTCR=QTYYEARCR+(select isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0) as QTYCR FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),QTYLASTBLC=QTYYEARBLC+(select (case when '" + LinkDC + "'='借' then (isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)) else (isnull(sum(Convert(decimal(18,2),(CR*FCYEXRATE))),0)-isnull(sum(Convert(decimal(18,2),(DR*FCYEXRATE))),0)) end) as QTYBLC FROM ct_bank_journal where VOUDATE='" + headRow.VOUDATE.ToString() + "'" +
                                    " and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0),[MODIFIEDUSER]='" + SqlStr(userid) + "',[MODIFIEDTIME]=getdate() where GID='" + T_GID + "'";

                        DbCommand cmd = db.GetSqlStringCommand(strSql);
                        db.ExecuteNonQuery(cmd, trans);
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    // After a rollback the exception is rethrown, so the MsCtInitialBalanceDAL
                    // calls below do not run when the summary write fails.
                    trans.Rollback();
                    throw;
                }
            }
            //插入日记账之后更新综合本位币和功能本位币的发生额和余额 2016-09-09 在当前的明细账中发现这几个值没有更新
            //2016-12-12 确保修改用户是当前登录用户，增加companyid， userid 参数
            MsCtInitialBalanceDAL.MsCtInitialBalanceDAL.SaveRow(headRow.ACCGID.ToString(), headRow.FCYNO.ToString(),headRow.VOUDATE.ToString("yyyy-MM-dd"), formcode, false, companyid, userid);

            //这个删掉之后金额不更新
            MsCtInitialBalanceDAL.MsCtInitialBalanceDAL.onCtGenlegAccitemsFor(headRow.ACCGID.ToString(), headRow.FCYNO.ToString(), headRow.VOUDATE.ToString("yyyy-MM-dd"), formcode, accDate, companyid, userid);
        }

        /// <summary>
        /// 保存金额
        /// </summary>
        /// <param name="headRow">主类</param>
        public static void onBLC(MsCtBankJournal headRow, string companyid, string userid)
        {
            // Recomputes the running BLC of every non-initial journal row for this account and
            // currency, from the first row that is either headRow itself or dated on or after
            // headRow.VOUDATE. It works in two passes: first it writes signed balances row by row,
            // then it converts them to an absolute BLC plus a DC side.
            string formcode = BasicDataRefDAL.GetCtSTARTGID();

            string accgid = SqlStr(headRow.ACCGID.ToString());
            string fcyno = SqlStr(headRow.FCYNO.ToString());
            string strSql = "select DC from cw_accitems_gl where GID='" + accgid + "'";
            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            string LinkDC = _da.GetStrSQL("DC", strSql);
            DataSet ds;

            // The opening balance comes from a summary row in the same year-month as
            // headRow.VOUDATE. DC records the sign of the year-opening balance and BLC its
            // absolute value, using the AMT columns for RMB and FCY otherwise.
            strSql = @"select top 1 GID,LINKGID as ACCGID,CURRENCY as FCYNO,([YEAR]+'-'+[MONTH]+'-'+[DAY]) as VOUDATE,0 as ITEMNO,'' as VGID,'' as VKNO,'' as VOUNO,'' as FENTRYID,([YEAR]+'-'+[MONTH]) as ACCDATE,'' as SETTLETYPE,'' as BILLNO,([YEAR]+'-'+[MONTH]+'-'+[DAY]) as SVOUDATE,DC=(case when (case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end)<0 then '贷' else '借' end),DR=isnull((case when (case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end)<0 then -(case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end) else (case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end) end),0),CR=isnull((case when (case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end)<0 then -(case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end) else (case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end) end),0),1 as FCYEXRATE,0 as QTYDR,0 as QTYCR,BLC=isnull((case when (case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end)<0 then -(case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end) else (case when CURRENCY='RMB' then AMTYEARBLC else FCYYEARBLC end) end),0),'' as EXPLAN,'' as ENTERED,0 as ISINITIAL,'' as CHECKINGGID,STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME"+
                     " from ct_genleg_accitems WITH(NOLOCK) where STARTGID='" + formcode + "' and ([YEAR]+'-'+[MONTH])='" + headRow.VOUDATE.ToString("yyyy-MM") + "'" +
                     " and LINKGID='" + accgid + "' and CURRENCY='" + fcyno + "'";
            ds = _da.GetAllSQL(strSql);

            strSql = @"select GID,ACCGID,FCYNO,VOUDATE,ITEMNO,VGID,VKNO,VOUNO,FENTRYID,ACCDATE,SETTLETYPE,BILLNO,SVOUDATE,DC,DR,CR,FCYEXRATE,QTYDR,QTYCR,BLC,EXPLAN,ENTERED,ISINITIAL,CHECKINGGID,STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME "+
                     " from ct_bank_journal WITH(NOLOCK) where STARTGID='" + formcode + "' and ACCGID='" + accgid + "'" +
                     " and FCYNO='" + fcyno + "' and ISINITIAL=0 order by VOUDATE,ITEMNO";
            // All non-initial rows of the account and currency in date then item order. The
            // running balance is accumulated in this order.
            DataSet ds1 = _da.GetAllSQL(strSql);

            decimal BLC = 0;
            bool Jxing = false;
            // The opening balance is made signed again: '贷' counts negative. An opening BLC of 300
            // with DC '贷' gives -300. When no summary row is found, the opening balance is 0.
            decimal openBLC = (ds != null && ds.Tables[0].Rows.Count > 0) ? (ds.Tables[0].Rows[0]["DC"].ToString() == "贷" ? -1 : 1) * decimal.Parse(ds.Tables[0].Rows[0]["BLC"].ToString()) : 0;
            if (ds1 != null)
            {
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        // Rows before the start point are skipped and keep their stored balances.
                        // Jxing switches on at the first row that matches headRow's GID or reaches
                        // its date, and stays on for every later row.
                        if (!Jxing && (ds1.Tables[0].Rows[i]["GID"].ToString() == headRow.GID.ToString() || Convert.ToDateTime(ds1.Tables[0].Rows[i]["VOUDATE"]) >= headRow.VOUDATE))
                        {
                            Jxing = true;
                            // When the very first row is the start point, the running balance
                            // starts from the opening balance instead of a previous row.
                            if (i == 0)
                            {
                                if (LinkDC == "借")
                                {
                                    BLC = decimal.Parse((decimal.Parse(ds1.Tables[0].Rows[i]["DR"].ToString()) - decimal.Parse(ds1.Tables[0].Rows[i]["CR"].ToString()) + openBLC).ToString("F2"));
                                }
                                else
                                {
                                    BLC = decimal.Parse((decimal.Parse(ds1.Tables[0].Rows[i]["CR"].ToString()) - decimal.Parse(ds1.Tables[0].Rows[i]["DR"].ToString()) + openBLC).ToString("F2"));
                                }
                            }
                            else
                            {
                                if (LinkDC == "借")
                                {
                                    // The previous row's stored BLC is an absolute value with a DC
                                    // side, so SignedBLC restores its sign before it is added.
                                    BLC = decimal.Parse((decimal.Parse(ds1.Tables[0].Rows[i]["DR"].ToString()) - decimal.Parse(ds1.Tables[0].Rows[i]["CR"].ToString()) + SignedBLC(ds1.Tables[0].Rows[i - 1], LinkDC)).ToString("F2"));
                                }
                                else
                                {
                                    BLC = decimal.Parse((decimal.Parse(ds1.Tables[0].Rows[i]["CR"].ToString()) - decimal.Parse(ds1.Tables[0].Rows[i]["DR"].ToString()) + SignedBLC(ds1.Tables[0].Rows[i - 1], LinkDC)).ToString("F2"));
                                }
                            }
                        }
                        else
                        {
                            if (Jxing)
                            {
                                if (LinkDC == "借")
                                {
                                    // After the start row, the balance carries forward in memory.
                                    // Example for a '借' account with opening 1000: a row with DR
                                    // 200 gives 1200, then a row with CR 1500 gives -300. Each
                                    // step is rounded to two decimals through the F2 format.
                                    BLC = decimal.Parse((decimal.Parse(ds1.Tables[0].Rows[i]["DR"].ToString()) - decimal.Parse(ds1.Tables[0].Rows[i]["CR"].ToString()) + BLC).ToString("F2"));
                                }
                                else
                                {
                                    BLC = decimal.Parse((decimal.Parse(ds1.Tables[0].Rows[i]["CR"].ToString()) - decimal.Parse(ds1.Tables[0].Rows[i]["DR"].ToString()) + BLC).ToString("F2"));
                                }
                            }
                        }

                        if (Jxing)
                        {
                            // Each recomputed row is written immediately with its signed BLC, one
                            // statement per row, outside any transaction.
                            strSql = @"update [ct_bank_journal] set BLC=" + BLC + " where gid='" + ds1.Tables[0].Rows[i]["GID"].ToString() + "'";
                            bool result = _da.GetExecuteSqlCommand(strSql);
                        }

                    }
                }
            }

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Second pass over rows dated on or after headRow.VOUDATE: a signed BLC
                    // becomes an absolute BLC plus DC. For a '借' account a negative balance gets
                    // DC '贷', so -300 is stored as BLC 300 with DC '贷'; a credit account is
                    // mirrored. Both subqueries read the row's BLC as it was before this
                    // statement, so DC is decided from the signed value. This pass must follow the
                    // loop above, because SignedBLC relies on the absolute BLC and DC pair in
                    // later calls.
                    strSql = "update [ct_bank_journal] set DC=(select (case when '" + LinkDC + "'='借' then (case when BLC>=0 then '借' else '贷' end) else (case when BLC>=0 then '贷' else '借' end) end) as DC FROM ct_bank_journal as a where a.GID=ct_bank_journal.GID)," +
                             "BLC=(select (case when BLC>=0 then BLC else -BLC end) as BLC FROM ct_bank_journal as b where b.GID=ct_bank_journal.GID) where STARTGID='" + formcode + "'" +
                             " and VOUDATE>='" + headRow.VOUDATE.ToString() + "' and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "' and ISINITIAL=0";
                    DbCommand cmd = db.GetSqlStringCommand(strSql);
                    db.ExecuteNonQuery(cmd, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                }
            }
        }

        /// <summary>
        /// 保存数据,期初余额表
        /// </summary>
        /// <param name="headRow">主类</param>
        public static void onINITIAL(MsCtBankJournal headRow, string companyid, string userid)
        {
            // Refreshes the ct_initial_balance row for the account and currency from the journal
            // rows flagged ISINITIAL=1.
            string formcode = BasicDataRefDAL.GetCtSTARTGID();
            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    //期初余额,更新外币，期初,年初是否已经更新
                    string accgid = SqlStr(headRow.ACCGID.ToString().Trim());
                    // Key values are trimmed before escaping, so stray spaces in the account or
                    // currency still match the stored keys.
                    string fcyno = SqlStr(headRow.FCYNO.ToString().Trim());
                    // QTYYEARDR_B and QTYYEARCR_B become the totals of DR and CR over the initial
                    // journal rows. An account with no initial rows gets 0 through isnull.
                    string strSql = "update [ct_initial_balance] set QTYYEARDR_B=(select isnull(sum(DR),0) as DR from ct_bank_journal where ISINITIAL=1" +
                        " and STARTGID='" + formcode + "' and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "')" +
                        ",QTYYEARCR_B=(select isnull(sum(CR),0) as CR from ct_bank_journal where ISINITIAL=1" +
                        " and STARTGID='" + formcode + "' and ACCGID='" + accgid + "' and FCYNO='" + fcyno + "')" +
                        " where STARTGID='" + formcode + "' and ACCGID='" + accgid + "' and " +
                        " CURRENCY='" + fcyno + "'";
                    DbCommand cmd = db.GetSqlStringCommand(strSql);
                    db.ExecuteNonQuery(cmd, trans);

                    // Runs after the first update because it reads the totals written there.
                    // Example: QTYYEARBLC_B 100, DR total 30 and CR total 10 give QTYYEARBLC_BH
                    // 120. If any operand is NULL, the whole result is 0.
                    strSql = "update [ct_initial_balance] set QTYYEARBLC_BH=isnull((QTYYEARBLC_B+QTYYEARDR_B-QTYYEARCR_B),0)" +
                                             " where STARTGID='" + formcode + "' and ACCGID='" + accgid + "' and CURRENCY='" + fcyno + "'";
                    cmd = db.GetSqlStringCommand(strSql);
                    db.ExecuteNonQuery(cmd, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                }            
            }                   
        }
        #endregion

        #region 删明细
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="gids">主键，逗号分隔</param>
        public static HcUtility.Comm.DBResult Delete(string gids, string companyid, string userid)
        {
            // Deletes a comma-separated list of journal GIDs as one unit and then recalculates
            // balances for each deleted row. If any listed row is already reconciled, nothing is
            // deleted.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            // Each id is quote-escaped and wrapped, so "a,b" becomes " and GID in ('a','b')". A
            // space after a comma stays part of the next id.
            string gidStr = " and GID in ('" + gids.Replace("'", "''").Replace(",", "','") + "')";
            string strSql;
            List<MsCtBankJournal> list = new List<MsCtBankJournal>();

            StringBuilder strSql2 = new StringBuilder();
            strSql2.Append("SELECT *,");
            strSql2.Append("CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),");
            strSql2.Append("MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),");
            strSql2.Append("ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),");
            strSql2.Append("SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),");
            strSql2.Append("ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end)");
            // The rows are loaded before deleting because their account, currency and date are
            // needed afterwards for the recalculations. Only unreconciled rows are loaded, and
            // reconciled ones stop the method below.
            strSql2.Append(" from ct_bank_journal WITH(NOLOCK) where 1=1 and (CHECKINGGID='' or CHECKINGGID is null)" + gidStr);
            strSql2.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            list = SetData(strSql2);

            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            strSql = "select count(*) as inum from ct_bank_journal where 1=1 and (CHECKINGGID<>'' and CHECKINGGID is not null)" + gidStr;
            int inum = int.Parse(_da.GetStrSQL("inum", strSql));
            // A single reconciled row rejects the whole batch with an error message before
            // anything changes.
            if (inum > 0)
            {
                dbResult.Success = false;
                dbResult.Message = "操作错误，已经对账的数据，不允许操作!";
                return dbResult;
            }

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    strSql = "delete from ct_bank_journal where 1=1" + gidStr;

                    DbCommand cmd = db.GetSqlStringCommand(strSql);
                    db.ExecuteNonQuery(cmd, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    // On failure the transaction is rolled back and an error result is returned,
                    // so no recalculation runs.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试!";
                    return dbResult;
                }
            }

            // Recalculation runs once per deleted row, with onBLC before the summary rebuild.
            // Several rows on the same day cause that day to be rebuilt more than once.
            foreach (MsCtBankJournal headRow in list)
            {
                onBLC(headRow, companyid, userid);
                onCtGenlegAccitems(headRow, companyid, userid);
            }
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="headRow">主类</param>
        public static void DeleteDetail(MsCtBankJournal headRow, string companyid, string userid)
        {
            // Deletes one row by a parameterised GID, then rebuilds that day's summary row.
            // Running balances are not recomputed here.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("delete from ct_bank_journal where GID=@GID");
                    db.AddInParameter(cmd, "@GID", DbType.String, headRow.GID.ToString());
                    db.ExecuteNonQuery(cmd, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    // A failed delete is rolled back without rethrowing, and the summary rebuild
                    // below runs either way.
                    trans.Rollback();
                }
            }
            onCtGenlegAccitems(headRow, companyid, userid);
        }

        #endregion

        #region 日记账导入
        /// <summary>
        /// 一键生成日记账数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult onImportExcelData(string condition, string companyid, string userid)
        {
            // Generates journal rows from voucher items of the current accounting month. Items
            // that already have a journal row are only reported back; items without one are
            // inserted.
            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();

            string accDate = BasicDataRefDAL.GetCtACCDATE();//会计年月
            string newgid = BasicDataRefDAL.GetCtSTARTGID();

            string sCtGID = "";
            #region
            StringBuilder strSql_S = new StringBuilder();
            // Voucher items already linked to a journal row through VGID. sCtGID in the result is
            // the linked journal row's GID, or '' when there is none.
            strSql_S.Append(@"SELECT *,sCtGID=isnull((select gid from ct_bank_journal where VGID=VW_cw_vouchers_vouitems_gl.GID),'') from [VW_cw_vouchers_vouitems_gl] WITH(NOLOCK)
            where (ISDELETE=0 or ISDELETE is null) and ACCDATE='" + accDate + "' and gid in (select VGID from ct_bank_journal where VGID<>'' and VGID is not null and STARTGID='" + newgid + "')");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql_S.Append(" and " + condition);
            }
            DataSet ds = _da.GetAllSQL(strSql_S.ToString());

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Each linked item adds a segment: a leading comma, the voucher item GID,
                        // a readable confirmation text, then the existing journal GID. The caller
                        // receives all the segments in one message.
                        sCtGID = sCtGID + "," + ds.Tables[0].Rows[i]["GID"].ToString().Trim() + "。第" + ds.Tables[0].Rows[i]["ACCMONTH"].ToString() + "期"
                                        + ds.Tables[0].Rows[i]["VKNO"].ToString() + "字" + ds.Tables[0].Rows[i]["VOUNO"].ToString() + "号第" + ds.Tables[0].Rows[i]["ITEMNO"].ToString() + "条分录已经存在对应的日记账记录，是否覆盖，请确认？。" + ds.Tables[0].Rows[i]["sCtGID"].ToString().Trim();
                    }
                }
            }

            int dsold = 0;
            StringBuilder strSql_S1 = new StringBuilder();
            strSql_S1.Append(@"SELECT *,sCtGID=isnull((select gid from ct_bank_journal where VGID=VW_cw_vouchers_vouitems_gl.GID),'') from [VW_cw_vouchers_vouitems_gl] WITH(NOLOCK)
            where (ISDELETE=0 or ISDELETE is null) and ACCDATE='" + accDate + "' and gid not in (select VGID from ct_bank_journal where VGID<>'' and VGID is not null and STARTGID='" + newgid + "')");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql_S1.Append(" and " + condition);
            }
            DataSet ds1 = _da.GetAllSQL(strSql_S1.ToString());

            HcUtility.Comm.DBResult dbResultH;
            if (ds1 != null)
            {
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        // Each item is saved and recalculated on its own. A failed save is not
                        // counted and does not stop the loop.
                        dbResultH = onImportExcelGID(ds1.Tables[0].Rows[i]["GID"].ToString().Trim(), "INSERT", "", companyid, userid);
                        if (dbResultH.Success)
                        {
                            dsold++;
                        }
                    }
                }
            }
            #endregion

            // The result is always Success. Its message is empty when nothing was inserted and
            // nothing was found, otherwise the inserted count followed by the segments, for
            // example "3" plus one segment when three were inserted and one already existed.
            if (sCtGID == "" && dsold == 0)
            {
                dbResult.Success = true;
                dbResult.Message = "";
                return dbResult;
            }
            else
            {
                sCtGID = dsold.ToString() + sCtGID;
                dbResult.Success = true;
                dbResult.Message = sCtGID;
                return dbResult;
            }
        }

        /// <summary>
        /// 一键生成日记账数据
        /// </summary>
        /// <param name="gids"></param>
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult isImportExcelGID(string gids, string companyid, string userid)
        {
            // Checks one voucher item GID. It returns Success false with a confirmation message
            // when a journal row already references it, and Success true with an empty message
            // otherwise.
            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();

            StringBuilder strSql_S = new StringBuilder();
            // gids is compared with "=", so it must be a single id, not a list.
            strSql_S.Append(@"SELECT top 1 * from VW_cw_vouchers_vouitems_gl where GID in (SELECT VGID from [ct_bank_journal] where VGID='" + (gids == null ? gids : gids.Replace("'", "''")) + "')");
            DataSet ds = _da.GetAllSQL(strSql_S.ToString());

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    dbResult.Success = false;
                    dbResult.Message = "第" + ds.Tables[0].Rows[0]["ACCMONTH"].ToString() + "期" + ds.Tables[0].Rows[0]["VKNO"].ToString() + "字" + ds.Tables[0].Rows[0]["VOUNO"].ToString() + "号第" + ds.Tables[0].Rows[0]["ITEMNO"].ToString() + "条分录已经存在对应的日记账记录，是否覆盖，请确认？";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "";
            return dbResult;
        }

        /// <summary>
        /// 一键生成日记账数据
        /// </summary>
        /// <param name="gids"></param>
        /// <param name="sTYPE"></param>
        /// <param name="sCtGID"></param>
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult onImportExcelGID(string gids, string sTYPE, string sCtGID, string companyid, string userid)
        {
            // Copies one voucher item into a MsCtBankJournal, saves it through ModelObjectDB as a
            // new row or as an update of an existing journal row, then recalculates balances.
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            string accDate = "";
            string newgid = BasicDataRefDAL.GetCtSTARTGID();

            CalbeRo.EntityDA.T_ALL_DA _da = new EntityDA.T_ALL_DA();
            string strSql = "SELECT top 1 * from VW_cw_vouchers_vouitems_gl where GID='" + (gids == null ? gids : gids.Replace("'", "''")) + "'";
            DataSet ds = _da.GetAllSQL(strSql);

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    MsCtBankJournal headRow = new MsCtBankJournal();
                    headRow.ISINITIAL = false;
                    headRow.ACCGID = ds.Tables[0].Rows[0]["ACCGID"].ToString();
                    headRow.FCYNO = ds.Tables[0].Rows[0]["FCYNO"].ToString();
                    headRow.VOUDATE = DateTime.Parse(ds.Tables[0].Rows[0]["VOUDATE"].ToString());
                    // The voucher date's default string form is reused as the date literal in the
                    // item-number query below.
                    accDate = headRow.VOUDATE.ToString();//日期

                    //获取最大条目号
                    strSql = "select isnull((select top 1 isnull(ITEMNO,0) as iITEMNO from ct_bank_journal where VOUDATE='" + accDate + "' order by VOUDATE desc,convert(decimal(10),ITEMNO) desc),0) as iITEMNO";
                    // The next item number is the highest numeric ITEMNO on that date across every
                    // journal row, plus one. No rows gives 0 and so item 1; a highest item of 7
                    // gives 8.
                    int iITEMNO = int.Parse(_da.GetStrSQL("iITEMNO", strSql));

                    headRow.ITEMNO = iITEMNO + 1;
                    headRow.VGID = ds.Tables[0].Rows[0]["GID"].ToString();
                    headRow.VKNO = ds.Tables[0].Rows[0]["VKNO"].ToString();
                    headRow.VOUNO = ds.Tables[0].Rows[0]["VOUNO"].ToString();
                    // The voucher's own item number is kept as FENTRYID. An empty value becomes 0.
                    headRow.FENTRYID = ds.Tables[0].Rows[0]["ITEMNO"].ToString() == "" ? 0 : int.Parse(ds.Tables[0].Rows[0]["ITEMNO"].ToString());
                    headRow.ACCDATE = ds.Tables[0].Rows[0]["ACCDATE"].ToString();
                    headRow.SETTLETYPE = ds.Tables[0].Rows[0]["FSETTLCODE"].ToString() == "" ? 0 : int.Parse(ds.Tables[0].Rows[0]["FSETTLCODE"].ToString());
                    headRow.BILLNO = ds.Tables[0].Rows[0]["FSETTLENO"].ToString();
                    headRow.SVOUDATE = headRow.VOUDATE;
                    headRow.DC = ds.Tables[0].Rows[0]["DC"].ToString();
                    headRow.DR = ds.Tables[0].Rows[0]["AMTDR"].ToString() == "" ? 0 : decimal.Parse(ds.Tables[0].Rows[0]["AMTDR"].ToString());
                    headRow.CR = ds.Tables[0].Rows[0]["AMTCR"].ToString() == "" ? 0 : decimal.Parse(ds.Tables[0].Rows[0]["AMTCR"].ToString());
                    headRow.FCYEXRATE = ds.Tables[0].Rows[0]["FCYEXRATE"].ToString() == "" ? 0 : decimal.Parse(ds.Tables[0].Rows[0]["FCYEXRATE"].ToString());
                    // The quantity is the amount times the rate, rounded to two decimals away from
                    // zero: DR 3.333 at rate 1.5 gives 4.9995, stored as 5.00.
                    headRow.QTYDR = Math.Round(headRow.DR * headRow.FCYEXRATE, 2, MidpointRounding.AwayFromZero);
                    headRow.QTYCR = Math.Round(headRow.CR * headRow.FCYEXRATE, 2, MidpointRounding.AwayFromZero);
                    // BLC starts at 0 because onBLC computes it after the save.
                    headRow.BLC = 0;
                    headRow.EXPLAN = ds.Tables[0].Rows[0]["EXPLAN"].ToString();
                    headRow.ENTERED = ds.Tables[0].Rows[0]["PREPARED"].ToString();
                    headRow.CHECKINGGID = "";
                    headRow.STARTGID = newgid;
                    headRow.CORPID = companyid;
                    headRow.CREATEUSER = userid;
                    headRow.CREATETIME = DateTime.Now;
                    headRow.MODIFIEDUSER = userid;
                    headRow.MODIFIEDTIME = DateTime.Now;
                    // "INSERT" creates a new GUID. Any other sTYPE overwrites the journal row
                    // whose GID is sCtGID.
                    if (sTYPE.Trim() == "INSERT")
                    {
                        headRow.GID = Guid.NewGuid().ToString();
                        headRow.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    }
                    else 
                    {
                        headRow.GID = sCtGID.Trim();
                        headRow.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                        headRow.ModelUIStatus = "E";
                    }

                    HcUtility.Core.ModelObjectDB MODB = new HcUtility.Core.ModelObjectDB();
                    dbResult = MODB.Save(headRow, "");
                    // Recalculation runs only after a successful save, with running balances first
                    // and then the day summary, which reads the committed journal rows.
                    if(dbResult.Success)
                    {               
                        onBLC(headRow, companyid, userid);
                        onCtGenlegAccitems(headRow, companyid, userid);
                    }
                }
            }
            return dbResult;
        }
        #endregion

        /// <summary>
        /// Turns a stored absolute BLC with its DC side back into a signed balance relative to the
        /// account's normal side. For a credit account, a row with DC '借' and BLC 40 yields -40.
        /// </summary>
        private static decimal SignedBLC(DataRow row, string LinkDC)
        {
            decimal v = decimal.Parse(row["BLC"].ToString());
            string positiveDC = LinkDC == "借" ? "借" : "贷";
            return row["DC"].ToString() == positiveDC ? v : -v;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. A null value is
        /// returned as null.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}

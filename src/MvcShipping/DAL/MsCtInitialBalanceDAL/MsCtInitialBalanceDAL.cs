/*
 * Maintains opening balances for accounts and carries them into the daily account ledger table
 * ct_genleg_accitems. GetData and the private SetData read ct_initial_balance rows into models.
 * onCtGenlegAccitems sums all stored initial balances for one account, currency and book start GID
 * into the ledger row dated the day before the current accounting month, inserting or updating
 * that row inside a transaction. It then calls SaveRow, which totals child ledger rows into their
 * parent accounts, and onCtGenlegAccitemsFor, which adds the next day's row and rolls closing
 * balances forward day by day, calling SaveRow for each day it writes. isSave separately reports
 * whether bank journal rows already match a given condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HcUtility;
using CalbeRo.MvcShipping.Models.MsCtInitialBalance;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using System.Web.Mvc.Ajax;
using CalbeRo.MvcShipping.Models.RptCtGenlegAccitems;

namespace CalbeRo.MvcShipping.DAL.MsCtInitialBalanceDAL
{
    /// <summary>
    /// All members are static and the class has no fields, so each call creates and releases its
    /// own database objects, lookups and transactions.
    /// </summary>
    public class MsCtInitialBalanceDAL
    {
        /// <summary>
        /// 按照条件获取数据
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="companyid">公司ID</param>
        /// <returns>实体</returns>

        public static MsCtInitialBalance GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // Besides all ct_initial_balance columns, the query adds the modifying user's display
            // name and the account name and ID from cw_accitems_gl through correlated subqueries.
            // SetData reads these three aliases by name, so they must stay in the select list. The
            // where 1=1 lets every extra condition start with and.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_initial_balance.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_initial_balance.ACCGID),ACCID=(select top 1 ACCID from [cw_accitems_gl] where gid=ct_initial_balance.ACCGID) from ct_initial_balance where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is SQL text appended as it is, so it must be a valid predicate
                // over ct_initial_balance columns, for example GID='...'. An empty or null
                // condition selects every row, and only the first one read is returned.
                strSql.Append(" and " + condition);
            }


            List<MsCtInitialBalance> ls = SetData(strSql);

            // There is no ORDER BY, so the first row is whichever the server returns first. When
            // nothing matches, a new default model is returned instead of null, so callers test
            // its fields, such as an empty GID, rather than the reference.
            if (ls.Count > 0)
                return ls[0];
            else
                return new MsCtInitialBalance();



        }

        /// <summary>
        /// 拼SQL将数据存入实体
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>集合</returns>
        private static List<MsCtInitialBalance> SetData(StringBuilder strSql)
        {
            // Runs the given query on the default database and maps each reader row to a model.
            // The result is an empty list, never null, when no row is read.
            List<MsCtInitialBalance> ls = new List<MsCtInitialBalance>();

            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion below throws. Reading a
            // column the query does not return makes the reader's indexer throw, which is why only
            // queries shaped like GetData's, with the three added aliases, suit this mapper.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCtInitialBalance model = new MsCtInitialBalance();
                    model.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    model.ACCGID = dr["ACCGID"] == null ? "" : Convert.ToString(dr["ACCGID"]);
                    model.CURRENCY = dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]);
                    model.STARTGID = dr["STARTGID"] == null ? "" : Convert.ToString(dr["STARTGID"]);
                    // These are the _D and _B balance and movement fields converted to decimal.
                    // The QTYYEARBLC_D and AMTYEARBLC_D values stored in this table are the ones
                    // onCtGenlegAccitems later sums into the ledger.
                    model.QTYYEARBLC_D = dr["QTYYEARBLC_D"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARBLC_D"]);
                    model.AMTYEARBLC_D = dr["AMTYEARBLC_D"] == null ? 0 : Convert.ToDecimal(dr["AMTYEARBLC_D"]);
                    model.QTYYEARCR_D = dr["QTYYEARCR_D"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARCR_D"]);
                    model.QTYYEARDR_D = dr["QTYYEARDR_D"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARDR_D"]);
                    model.QTYYEARBLC_DH = dr["QTYYEARBLC_DH"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARBLC_DH"]);
                    model.QTYYEARBLC_B = dr["QTYYEARBLC_B"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARBLC_B"]);
                    model.QTYYEARDR_B = dr["QTYYEARDR_B"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARDR_B"]);
                    model.QTYYEARCR_B = dr["QTYYEARCR_B"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARCR_B"]);
                    model.QTYYEARBLC_BH = dr["QTYYEARBLC_BH"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARBLC_BH"]);
                    model.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                    model.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    model.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    model.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    model.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);
                    model.ACCID = dr["ACCID"] == null ? "" : Convert.ToString(dr["ACCID"]);
                    model.ACCNAME = dr["ACCNAME"] == null ? "" : Convert.ToString(dr["ACCNAME"]);

                    // 单据日期取当前会计月 减1天
                    string strACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtACCDATE();
                    // VOUDATE is the same for every row: the first day of the current accounting
                    // month minus one day. The accounting month text must parse as a date once -01
                    // is appended. For a value ending in -03 this gives the first of March, and
                    // one day back gives the last day of February (28 or 29). The accounting month
                    // is read again for each row.
                    model.VOUDATE = (System.DateTime.Parse(strACCDATE + "-01").AddDays(-1)).ToString("yyyy-MM-dd");
                    ls.Add(model);
                }

                dr.Close();
            }

            return ls;
        }

        /// <summary>
        /// 根据科目账套期初余额录入科目列表
        /// </summary>
        /// <param name="headRow">
        /// 表头数据
        /// </param>
        public static void onCtGenlegAccitems(MsCtInitialBalance headRow, string companyid, string userid)
        {
            // 会计月
            string strACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtACCDATE();
            // 账套开始人民币序时账GID
            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();

            // The method works out the opening date, reads the account's debit/credit direction
            // and finds the existing ledger row for that date, then inserts or updates that row
            // inside one transaction. Only ACCGID and CURRENCY are taken from headRow. The amounts
            // come from every ct_initial_balance row stored for that account, currency and current
            // STARTGID, so an entry counts only once it has been saved there, and running the
            // method twice recomputes the same totals instead of adding them again.
            T_ALL_DA ClassDA = new T_ALL_DA();

            // 单据日期取当前会计月 减1天
            DateTime DateACC = System.DateTime.Parse(strACCDATE + "-01").AddDays(-1);
            // strYear, strMONTH and strDAY split the opening date into the text parts that
            // ct_genleg_accitems stores in its YEAR, MONTH and DAY columns.
            string strYear = DateACC.Year.ToString();

            string strMONTH = DateACC.Month.ToString();
            // Month and day are zero-padded to two digits (3 becomes 03). Rows are matched by
            // comparing these text columns, and onCtGenlegAccitemsFor compares joined
            // year-month-day strings, so an unpadded value would not match a stored padded one.
            if (strMONTH.Trim().Length == 1)
            {
                strMONTH = "0" + strMONTH;
            }

            string strDAY = DateACC.Day.ToString();
            if (strDAY.Trim().Length == 1)
            {
                strDAY = "0" + strDAY;
            }

            string strYearAdd = DateACC.AddDays(1).Year.ToString();

            string strMONTHAdd = DateACC.AddDays(1).Month.ToString();
            if (strMONTHAdd.Trim().Length == 1)
            {
                strMONTHAdd = "0" + strMONTHAdd;
            }

            string strDAYAdd = DateACC.AddDays(1).Day.ToString();
            if (strDAYAdd.Trim().Length == 1)
            {
                strDAYAdd = "0" + strDAYAdd;
            }

            // 科目方向
            string strSqlSubject = "select DC from cw_accitems_gl with(nolock) where GID='" + headRow.ACCGID.ToString() + "'";
            // DC holds the account's balance direction. Only the exact value 借 (debit) takes the
            // debit branches below. Any other value, including an empty result, is handled as a
            // credit-side account.
            string strGetDataSubject = ClassDA.GetStrSQL("DC", strSqlSubject);
            

            // 查询科目日明细
            string strSql = "select top 1 GID from ct_genleg_accitems with(nolock) where YEAR='" + strYear
                                + "' and MONTH='" + strMONTH
                                + "' and DAY='" + strDAY
                                + "' and LINKGID='" + headRow.ACCGID.ToString()
                                + "' and CURRENCY='" + headRow.CURRENCY.ToString()
                                + "'";
            // Looks up the opening-date ledger row for this account and currency. The code treats
            // an empty result as no row; otherwise it keeps the GID for the update's where clause.
            // This lookup does not filter on STARTGID.
            string strGetData = ClassDA.GetStrSQL("GID", strSql);

            string strSqlAdd = "select top 1 GID from ct_genleg_accitems with(nolock) where YEAR='" + strYearAdd
                                + "' and MONTH='" + strMONTHAdd
                                + "' and DAY='" + strDAYAdd
                                + "' and LINKGID='" + headRow.ACCGID.ToString()
                                + "' and CURRENCY='" + headRow.CURRENCY.ToString()
                                + "'";
            string strGetDataAdd = ClassDA.GetStrSQL("GID", strSqlAdd);

            // 开始事务
            Database db = DatabaseFactory.CreateDatabase();
            // The insert or update runs on a dedicated connection and transaction. The lookups
            // above ran outside it.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();

                DbTransaction tran = conn.BeginTransaction();

                try
                {
                    // An empty GID means no ledger row exists for the opening date, so one is
                    // built by INSERT ... SELECT. Otherwise the existing row is updated in place.
                    if (strGetData.Trim() == "")
                    {
                        // 月份没有建账的插入新账
                        strSql = "INSERT INTO [ct_genleg_accitems]([GID],[YEAR],[MONTH],[DAY],[LINKGID],[CURRENCY],[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR],[AMTLASTBLC],[FCYYEARDR],[FCYYEARCR],[FCYYEARBLC],[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR],[FCYLASTBLC],[QTYYEARDR],[QTYYEARCR],[QTYYEARBLC],[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR],[QTYLASTBLC],[IsInitialEntry],[CORPID],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ACCDATE],[STARTGID]) select NEWID() as GID,'" + strYear
                                + "' as [YEAR],'" + strMONTH
                                + "' as [MONTH],'" + strDAY
                                + "' as [DAY],'" + headRow.ACCGID.ToString()
                                + "' as [LINKGID],'" + headRow.CURRENCY.ToString()
                                + "' as [CURRENCY]";

                        // RMB
                        if (headRow.CURRENCY.ToString() == "RMB")
                        {
                            // Currency must equal RMB exactly; any other code, including a
                            // differently cased one, goes to the foreign-currency branch. For RMB,
                            // the summed QTYYEARBLC_D is written to both the AMT and the QTY
                            // column groups, and the FCY group is set to zero.
                            if (strGetDataSubject == "借")
                            {
                                // Debit side: a positive total goes to the DR columns, a negative
                                // one goes to CR as a positive number, and BLC keeps the signed
                                // total. Example: a total of 500 gives AMTDR 500, AMTCR 0, AMTBLC
                                // 500; a total of -200 gives AMTDR 0, AMTCR 200, AMTBLC -200. The
                                // LAST columns get the same values because the opening row has no
                                // movement of its own, and the YEAR columns are zero.
                                strSql = strSql + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),AMTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),AMTBLC=isnull(sum(QTYYEARBLC_D),0),AMTLASTDR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),AMTLASTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),AMTLASTBLC=isnull(sum(QTYYEARBLC_D),0),FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=0,FCYCR=0,FCYBLC=0,FCYLASTDR=0,FCYLASTCR=0,FCYLASTBLC=0,QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),QTYCR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),QTYBLC=isnull(sum(QTYYEARBLC_D),0),QTYLASTDR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),QTYLASTCR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),QTYLASTBLC=isnull(sum(QTYYEARBLC_D),0)";
                            }
                            else
                            {

                                // The credit side mirrors this. A negative total goes to DR as a
                                // positive number, a positive total goes to CR, and BLC still
                                // keeps the signed total. Example: a total of 500 gives AMTDR 0,
                                // AMTCR 500, AMTBLC 500; a total of -200 gives AMTDR 200, AMTCR 0,
                                // AMTBLC -200.
                                strSql = strSql + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),AMTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),AMTBLC=isnull(sum(QTYYEARBLC_D),0),AMTLASTDR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),AMTLASTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),AMTLASTBLC=isnull(sum(QTYYEARBLC_D),0),FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=0,FCYCR=0,FCYBLC=0,FCYLASTDR=0,FCYLASTCR=0,FCYLASTBLC=0,QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),QTYCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),QTYBLC=isnull(sum(QTYYEARBLC_D),0),QTYLASTDR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),QTYLASTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),QTYLASTBLC=isnull(sum(QTYYEARBLC_D),0)";
                            }
                        }
                        else
                        {
                            // 外币
                            if (strGetDataSubject == "借")
                            {
                                // Foreign currency: the AMT group is zero, the summed QTYYEARBLC_D
                                // fills the FCY group and the summed AMTYEARBLC_D fills the QTY
                                // group, each split by sign as in the debit RMB case. Example: a
                                // QTYYEARBLC_D total of 100 and an AMTYEARBLC_D total of 700 give
                                // FCYDR 100, FCYBLC 100, QTYDR 700 and QTYBLC 700.
                                strSql = strSql + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=0,AMTCR=0,AMTBLC=0,AMTLASTDR=0,AMTLASTCR=0,AMTLASTBLC=0,FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),FCYCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),FCYBLC=isnull(sum(QTYYEARBLC_D),0),FCYLASTDR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),FCYLASTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),FCYLASTBLC=isnull(sum(QTYYEARBLC_D),0),QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=(case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),QTYCR=(case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),QTYBLC=isnull(sum(AMTYEARBLC_D),0),QTYLASTDR=(case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),QTYLASTCR=(case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),QTYLASTBLC=isnull(sum(AMTYEARBLC_D),0)";
                            }
                            else
                            {
                                // Credit-side foreign currency uses the same column groups as
                                // above with the sign split reversed. A positive total goes to the
                                // CR columns and a negative one goes to DR as a positive amount.
                                strSql = strSql + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=0,AMTCR=0,AMTBLC=0,AMTLASTDR=0,AMTLASTCR=0,AMTLASTBLC=0,FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),FCYCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),FCYBLC=isnull(sum(QTYYEARBLC_D),0),FCYLASTDR=(case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),FCYLASTCR=(case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),FCYLASTBLC=isnull(sum(QTYYEARBLC_D),0),QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=(case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),QTYCR=(case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),QTYBLC=isnull(sum(AMTYEARBLC_D),0),QTYLASTDR=(case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),QTYLASTCR=(case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),QTYLASTBLC=isnull(sum(AMTYEARBLC_D),0)";
                            }
                        }

                        // The SELECT has aggregates and no GROUP BY, so it yields exactly one row
                        // even when no ct_initial_balance row matches. In that case isnull turns
                        // every sum into 0, and a zeroed opening row is still inserted.
                        // IsInitialEntry is 1, and ACCDATE is strYear, a hyphen and strMONTH, so
                        // an opening date in month 2 gives a value ending in -02.
                        strSql = strSql + ",1 as IsInitialEntry,'" + companyid
                            + "' as CORPID,'" + userid
                            + "' as CREATEUSER,getdate() as CREATETIME,'" + userid
                            + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'" + strYear + "-" + strMONTH
                            + "' as ACCDATE,'" + strSTARTGID
                            + "' as STARTGID FROM ct_initial_balance with(nolock) where STARTGID='" + strSTARTGID
                            + "' and ACCGID='" + headRow.ACCGID.ToString()
                            + "' and CURRENCY='" + headRow.CURRENCY.ToString()
                            + "'";

                        DbCommand dc = db.GetSqlStringCommand(strSql);
                        // The statement runs through the transaction overload, so the commit below
                        // or the rollback in the catch decides whether it persists.
                        db.ExecuteNonQuery(dc, tran);
                    }
                    else
                    {
                        // 月份已经建账则更新
                        strSql = "update [ct_genleg_accitems] set";
                        
                        // RMB
                        if (headRow.CURRENCY.ToString() == "RMB")
                        {
                            // In the update branch, every column is a separate subquery over the
                            // same ct_initial_balance filter (STARTGID, ACCGID, CURRENCY), using
                            // the same sign rules as the insert. The YEAR columns are not set
                            // here, so they keep the values the existing row already has.
                            if (strGetDataSubject == "借")
                            {
                                // Debit RMB: the summed QTYYEARBLC_D feeds both the AMT and the
                                // QTY groups, with positive totals in DR and negative totals in CR
                                // as positive amounts, and the FCY columns reset to 0. The inner
                                // isnull turns a missing sum into 0, and the outer isnull guards
                                // the case result.
                                strSql = strSql + " AMTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYDR=0,FCYCR=0,FCYBLC=0,QTYDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYLASTDR=0,FCYLASTCR=0,FCYLASTBLC=0,QTYLASTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "')";
                            }
                            else
                            {

                                // Credit RMB uses the same columns with DR and CR swapped by sign.
                                // A total of 500 sets AMTCR, QTYCR and their LAST counterparts to
                                // 500, while the DR columns become 0.
                                strSql = strSql + " AMTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYDR=0,FCYCR=0,FCYBLC=0,QTYDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYLASTDR=0,FCYLASTCR=0,FCYLASTBLC=0,QTYLASTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "')";
                            }
                        }
                        else
                        {
                            // 外币
                            if (strGetDataSubject == "借")
                            {
                                // Debit foreign currency: the AMT and AMTLAST columns are zeroed,
                                // QTYYEARBLC_D totals go to the FCY columns and AMTYEARBLC_D
                                // totals go to the QTY columns, matching the insert's foreign
                                // branch.
                                strSql = strSql + " AMTDR=0,AMTCR=0,AMTBLC=0,FCYDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYDR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYCR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYBLC=(select isnull(sum(AMTYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTDR=0,AMTLASTCR=0,AMTLASTBLC=0,FCYLASTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYLASTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then 0 else isnull(sum(-QTYYEARBLC_D),0) end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYLASTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTDR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTCR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTBLC=(select isnull(sum(AMTYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "')";
                            }
                            else
                            {
                                // Credit foreign currency uses the same mapping with the sign
                                // split reversed. A QTYYEARBLC_D total of -40 gives FCYDR 40,
                                // FCYCR 0 and FCYBLC -40.
                                strSql = strSql + " AMTDR=0,AMTCR=0,AMTBLC=0,FCYDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYDR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYCR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYBLC=(select isnull(sum(AMTYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),AMTLASTDR=0,AMTLASTCR=0,AMTLASTBLC=0,FCYLASTDR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)<0 then isnull(sum(-QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYLASTCR=(select isnull((case when isnull(sum(QTYYEARBLC_D),0)>0 then isnull(sum(QTYYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),FCYLASTBLC=(select isnull(sum(QTYYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTDR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)<0 then isnull(sum(-AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTCR=(select isnull((case when isnull(sum(AMTYEARBLC_D),0)>0 then isnull(sum(AMTYEARBLC_D),0) else 0 end),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "'),QTYLASTBLC=(select isnull(sum(AMTYEARBLC_D),0) from ct_initial_balance where STARTGID='" + strSTARTGID +
                                "' and ACCGID='" + headRow.ACCGID.ToString() +
                                "' and CURRENCY='" + headRow.CURRENCY.ToString() +
                                "')";
                            }

                        }

                        // Stamps the modifying user and time, and limits the update to the single
                        // row found by the lookup made before the transaction.
                        strSql = strSql + ",[MODIFIEDUSER]='" + userid + "',[MODIFIEDTIME]=getdate()"
                            + " where GID='" + strGetData + "'";

                        DbCommand dc = db.GetSqlStringCommand(strSql);
                        db.ExecuteNonQuery(dc, tran);
                    }

                    // The commit happens before SaveRow and onCtGenlegAccitemsFor run. Both run
                    // after it and separately from it, so a failure in them leaves this opening
                    // row saved.
                    tran.Commit();

                }
                catch (System.Exception e)
                {
                    // The transaction is rolled back and the exception rethrown. When the opening
                    // row cannot be written, neither the parent roll-up nor the forward roll below
                    // runs.
                    tran.Rollback();
                    throw;
                }
            }


            // 处理 chk_日明细 chk_余明细
            SaveRow(headRow.ACCGID.ToString(), headRow.CURRENCY.ToString(), DateACC.ToString("yyyy-MM-dd"),
                strSTARTGID, true, companyid, userid);


            // [插入日余额数据],
            // 要查询出之后的日期的数据
            onCtGenlegAccitemsFor(headRow.ACCGID.ToString(), headRow.CURRENCY.ToString(), DateACC.ToString("yyyy-MM-dd"),
                strSTARTGID, strACCDATE, companyid, userid);
        }

        /// <summary>
        /// 序时账插入次日余额并向后滚动更新以后各日的余额
        /// </summary>
        /// <param name="sACCGID">科目GID</param>
        /// <param name="sFCYNO">币别</param>
        /// <param name="sVOUDATE">开始日期</param>
        /// <param name="strSTARTGID">账套GID</param>
        /// <param name="strACCDATE">会计月</param>
        public static void onCtGenlegAccitemsFor(string sACCGID, string sFCYNO, string sVOUDATE, string strSTARTGID, string strACCDATE, string companyid, string userid)
        {
            // sVOUDATE is the opening date as yyyy-MM-dd text. The method makes sure a ledger row
            // exists for the following day. It then walks all ledger rows of this account,
            // currency and STARTGID from sVOUDATE onward in date order, setting each row's opening
            // balance to the previous row's closing balance and its closing balance to that
            // opening plus the day's movement. After each written row it calls SaveRow so that the
            // parent accounts' totals for that day follow.
            T_ALL_DA ClassDA = new T_ALL_DA();

            // Builds the next day's parts. For an opening date on the last day of February,
            // AddDays(1) gives March 1, so strYear, strMONTH and strDAY become that year, 03 and
            // 01. A year end rolls into the next year the same way.
            string strYear = System.DateTime.Parse(sVOUDATE).AddDays(1).Year.ToString();

            string strMONTH = System.DateTime.Parse(sVOUDATE).AddDays(1).Month.ToString();
            // Padded to two digits so the joined date below matches the stored year-month-day
            // text.
            if (strMONTH.Trim().Length == 1)
            {
                strMONTH = "0" + strMONTH;
            }

            string strDAY = System.DateTime.Parse(sVOUDATE).AddDays(1).Day.ToString();
            if (strDAY.Trim().Length == 1)
            {
                strDAY = "0" + strDAY;
            }

            // 查询科目方向
            string strSqlSubject = "select DC from cw_accitems_gl with(nolock) where GID='" + sACCGID + "'";

            // The direction is later inlined as a literal into the SQL CASE expressions, so each
            // CASE gives the same result for the whole call. 借 fills the DR columns, 贷 fills the
            // CR columns, and any other value leaves both at 0 while BLC still carries the
            // balance.
            string strGetDataSubject = ClassDA.GetStrSQL("DC", strSqlSubject);

            // 查询大于传入日期以后的数据
            string strSql = "select * from ct_genleg_accitems with(nolock) where STARTGID='" + strSTARTGID +
                "' and LINKGID='" + sACCGID + "'" +
                " and CURRENCY='" + sFCYNO + "'" +
                " and convert(varchar,([Year] + '-' + [Month] + '-' + [Day]),23)>='" + sVOUDATE + "'" +
                " order by [YEAR],[MONTH],[DAY]";

            // The date filter joins the text YEAR, MONTH and DAY columns and compares the result
            // with sVOUDATE as strings. This orders correctly only because all parts are
            // zero-padded. The opening row itself is included and, as the earliest date, normally
            // becomes Rows[0].
            System.Data.DataSet dsVouchiitemsDayblc = ClassDA.GetAllSQL(strSql);

            if (dsVouchiitemsDayblc != null)
            {
                // The flag starts true and is cleared when any fetched row already carries the
                // next day's date, so at most one next-day row is inserted per call.
                bool isInsertFlag = true;

                // 循环判断是否存在当前日期,如果存在则不插入
                for (int i = 0; i < dsVouchiitemsDayblc.Tables[0].Rows.Count; i++)
                {
                    // The target date is rebuilt on each pass and compared by plain string
                    // equality with the row's joined YEAR-MONTH-DAY columns, for example
                    // year-03-01 on both sides.
                    string strDateSalesmat = strYear + "-" + strMONTH + "-" + strDAY;
                    string strDateSalesmat2 = dsVouchiitemsDayblc.Tables[0].Rows[i]["YEAR"].ToString() + "-" + dsVouchiitemsDayblc.Tables[0].Rows[i]["MONTH"].ToString() + "-" + dsVouchiitemsDayblc.Tables[0].Rows[i]["DAY"].ToString();
                    if (strDateSalesmat == strDateSalesmat2)
                    {
                        isInsertFlag = false;
                    }
                }

                // 插入序时账科目余额
                if (isInsertFlag)
                {
                    // 开始事务
                    Database dbz = DatabaseFactory.CreateDatabase();
                    // The next-day insert gets its own connection and transaction.
                    using (DbConnection conn = dbz.CreateConnection())
                    {
                        conn.Open();

                        DbTransaction tran = conn.BeginTransaction();

                        try
                        {
                            // INSERT ... SELECT copies from Rows[0], the earliest fetched row. The
                            // select list maps to the insert's column list by position, not by the
                            // name=expression aliases, so both lists must keep the same order. The
                            // new row opens with Rows[0]'s closing balances: the YEAR and LAST
                            // columns get AMTLASTBLC, FCYLASTBLC and QTYLASTBLC split by
                            // direction, the day's own DR, CR and BLC are 0, and IsInitialEntry is
                            // 0. Example: a debit account with AMTLASTBLC 1200 gives AMTYEARDR
                            // 1200 and AMTLASTBLC 1200.
                            strSql = "INSERT INTO [ct_genleg_accitems]([GID],[YEAR],[MONTH],[DAY],[LINKGID],[CURRENCY],[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR],[AMTLASTBLC],[FCYYEARDR],[FCYYEARCR],[FCYYEARBLC],[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR],[FCYLASTBLC],[QTYYEARDR],[QTYYEARCR],[QTYYEARBLC],[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR],[QTYLASTBLC],[IsInitialEntry],[CORPID],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ACCDATE],[STARTGID]) select NEWID() as GID,'" + strYear
                                + "' as [YEAR],'" + strMONTH
                                + "' as [MONTH],'" + strDAY
                                + "' as [DAY],'" + sACCGID
                                + "' as [LINKGID],'" + sFCYNO
                                + "' as [CURRENCY],"
                                + "AMTYEARDR=(case when '" + strGetDataSubject + "'='借' then AMTLASTBLC else 0 end),"
                                + "AMTYEARCR=(case when '" + strGetDataSubject + "'='贷' then AMTLASTBLC else 0 end),"
                                + "AMTYEARBLC=AMTLASTBLC,"
                                + "AMTDR=0,AMTCR=0,AMTBLC=0,"
                                + "AMTLASTDR=(case when '" + strGetDataSubject + "'='借' then AMTLASTBLC else 0 end),"
                                + "AMTLASTCR=(case when '" + strGetDataSubject + "'='贷' then AMTLASTBLC else 0 end),"
                                + "AMTLASTBLC,"
                                + "FCYYEARDR=(case when '" + strGetDataSubject + "'='借' then FCYLASTBLC else 0 end),"
                                + "FCYYEARCR=(case when '" + strGetDataSubject + "'='贷' then FCYLASTBLC else 0 end),"
                                + "FCYYEARBLC=FCYLASTBLC,"
                                + "FCYDR=0,FCYCR=0,FCYBLC=0,"
                                + "FCYLASTDR=(case when '" + strGetDataSubject + "'='借' then FCYLASTBLC else 0 end),"
                                + "FCYLASTCR=(case when '" + strGetDataSubject + "'='贷' then FCYLASTBLC else 0 end),"
                                + "FCYLASTBLC,"
                                + "QTYYEARDR=(case when '" + strGetDataSubject + "'='借' then QTYLASTBLC else 0 end),"
                                + "QTYYEARCR=(case when '" + strGetDataSubject + "'='贷' then QTYLASTBLC else 0 end),"
                                + "QTYYEARBLC=QTYLASTBLC,"
                                + "QTYDR=0,QTYCR=0,QTYBLC=0,"
                                + "QTYLASTDR=(case when '" + strGetDataSubject + "'='借' then QTYLASTBLC else 0 end),"
                                + "QTYLASTCR=(case when '" + strGetDataSubject + "'='贷' then QTYLASTBLC else 0 end),"
                                + "QTYLASTBLC,"
                                + "0 as IsInitialEntry,'" + companyid
                                + "' as CORPID,'" + userid
                                + "' as CREATEUSER,getdate() as CREATETIME,'" + userid
                                + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'" + strYear + "-" + strMONTH
                                + "' as ACCDATE,'" + strSTARTGID
                                + "' as STARTGID FROM ct_genleg_accitems where GID='" + dsVouchiitemsDayblc.Tables[0].Rows[0]["GID"].ToString()
                                + "'";

                            DbCommand dc = dbz.GetSqlStringCommand(strSql);
                            dbz.ExecuteNonQuery(dc, tran);

                            tran.Commit();

                        }
                        catch (System.Exception e)
                        {
                            // The exception is not rethrown, so execution continues to SaveRow and
                            // the rolling loop whether or not the insert committed.
                            tran.Rollback();
                        }
                    }

                    // LINKGID and CURRENCY are taken from Rows[0], which matches this method's own
                    // account and currency filter. The roll-up date is the next day just handled.
                    string strLINKGID = dsVouchiitemsDayblc.Tables[0].Rows[0]["LINKGID"].ToString().Trim();
                    string strCURRENCY = dsVouchiitemsDayblc.Tables[0].Rows[0]["CURRENCY"].ToString().Trim();

                    string strChkdate = strYear + "-" + strMONTH + "-" + strDAY;

                    // 处理 chk_日明细 chk_余明细
                    SaveRow(strLINKGID, strCURRENCY, strChkdate, strSTARTGID, false, companyid, userid);
                }


                // 第一行以后的数据循环插入
                if (dsVouchiitemsDayblc.Tables[0].Rows.Count > 1)
                {
                    // Pass i updates row i+1 from row i. For rows opening, A and B, the updates
                    // run opening to A, then A to B. The inner check skips the last index, which
                    // has no following row.
                    for (int i = 0; i < dsVouchiitemsDayblc.Tables[0].Rows.Count; i++)
                    {
                        if ((i + 1) <= (dsVouchiitemsDayblc.Tables[0].Rows.Count - 1))
                        {
                            // 查询前一条记录
                            strSql = "select * from ct_genleg_accitems with(nolock) where GID='" + dsVouchiitemsDayblc.Tables[0].Rows[i]["GID"].ToString().Trim() + "'";

                            // Row i is re-read from the database instead of the snapshot because
                            // the previous pass may have just updated its LAST balances. Using the
                            // snapshot would chain from the old closing values. The snapshot was
                            // taken before the next-day insert, so that inserted row is not in the
                            // chain; it has zero movement, so its closing equals Rows[0]'s and
                            // later rows get the same opening.
                            System.Data.DataSet dsVouchiitemsDayblcLast = ClassDA.GetAllSQL(strSql);

                            // 开始事务
                            Database dbz = DatabaseFactory.CreateDatabase();
                            using (DbConnection conn = dbz.CreateConnection())
                            {
                                conn.Open();

                                DbTransaction tran = conn.BeginTransaction();

                                // Row i+1 takes row i's closing balances as its YEAR (opening)
                                // values and adds its own day movement to them for the LAST
                                // (closing) values. Example: a debit account with previous
                                // AMTLASTBLC 1000 and a row with AMTDR 300, AMTCR 100, AMTBLC 200
                                // gives AMTYEARDR 1000, AMTYEARCR 0, AMTYEARBLC 1000, AMTLASTDR
                                // 1300, AMTLASTCR 100 and AMTLASTBLC 1200. The previous values are
                                // inlined into the statement as text.
                                try
                                {
                                    // 更新
                                    strSql = @"update [ct_genleg_accitems] set AMTYEARDR=(case when '" + strGetDataSubject + "'='借' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + @" else 0 end),
                                            AMTYEARCR=(case when '" + strGetDataSubject + "'='贷' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + @" else 0 end),
                                            AMTYEARBLC=" + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + @",
                                            AMTLASTDR=(case when '" + strGetDataSubject + "'='借' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + @" else 0 end)+AMTDR,
                                            AMTLASTCR=(case when '" + strGetDataSubject + "'='贷' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + @" else 0 end)+AMTCR,
                                            AMTLASTBLC=" + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["AMTLASTBLC"].ToString() + @"+AMTBLC,
                                            FCYYEARDR=(case when '" + strGetDataSubject + "'='借' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + @" else 0 end),
                                            FCYYEARCR=(case when '" + strGetDataSubject + "'='贷' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + @" else 0 end),
                                            FCYYEARBLC=" + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + @",
                                            FCYLASTDR=(case when '" + strGetDataSubject + "'='借' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + @" else 0 end)+FCYDR,
                                            FCYLASTCR=(case when '" + strGetDataSubject + "'='贷' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + @" else 0 end)+FCYCR,
                                            FCYLASTBLC=" + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["FCYLASTBLC"].ToString() + @"+FCYBLC,
                                            QTYYEARDR=(case when '" + strGetDataSubject + "'='借' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + @" else 0 end),
                                            QTYYEARCR=(case when '" + strGetDataSubject + "'='贷' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + @" else 0 end),
                                            QTYYEARBLC=" + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + @",
                                            QTYLASTDR=(case when '" + strGetDataSubject + "'='借' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + @" else 0 end)+QTYDR,
                                            QTYLASTCR=(case when '" + strGetDataSubject + "'='贷' then " + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + @" else 0 end)+QTYCR,
                                            QTYLASTBLC=" + dsVouchiitemsDayblcLast.Tables[0].Rows[0]["QTYLASTBLC"].ToString() + @"+QTYBLC,[MODIFIEDUSER]='" + userid + "',[MODIFIEDTIME]=getdate()"
                                    + " where GID='" + dsVouchiitemsDayblc.Tables[0].Rows[i + 1]["GID"].ToString().Trim() + "'";

                                    DbCommand dc = dbz.GetSqlStringCommand(strSql);
                                    dbz.ExecuteNonQuery(dc, tran);

                                    tran.Commit();

                                }
                                catch (System.Exception e)
                                {
                                    // As with the insert, a failed update is rolled back without
                                    // rethrowing, and the loop moves on to the next pair.
                                    tran.Rollback();
                                }
                            }

                            // The roll-up for row i+1 uses that row's own stored YEAR, MONTH and
                            // DAY, trimmed and joined with hyphens, which SaveRow parses back into
                            // a date.
                            string strLINKGID = dsVouchiitemsDayblc.Tables[0].Rows[i + 1]["LINKGID"].ToString().Trim();
                            string strCURRENCY = dsVouchiitemsDayblc.Tables[0].Rows[i + 1]["CURRENCY"].ToString().Trim();

                            string strChkdate = dsVouchiitemsDayblc.Tables[0].Rows[i + 1]["YEAR"].ToString().Trim() + "-" +
                                dsVouchiitemsDayblc.Tables[0].Rows[i + 1]["MONTH"].ToString().Trim() + "-" +
                                dsVouchiitemsDayblc.Tables[0].Rows[i + 1]["DAY"].ToString().Trim();


                            // 处理 chk_日明细 chk_余明细
                            SaveRow(strLINKGID, strCURRENCY, strChkdate, strSTARTGID, false, companyid, userid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 余额控件专用保存 主要是插入当前月份
        /// </summary>
        /// <param name="strACCGID">科目账套GID</param>
        /// <param name="CURRENCY">币别</param>
        /// <param name="_VOUDATE">日期</param>
        /// <param name="strSTARTGID">账套GID</param>
        /// <param name="blIsInitialEntry">true:期初 false:正常</param> 
        public static void SaveRow(string strACCGID, string CURRENCY, string _VOUDATE, string strSTARTGID, bool blIsInitialEntry, string strCOMPANYID, string strUSERID)
        {
            // Totals the ledger rows of an account's children into the parent account's row for
            // one day and currency, then repeats for the grandparent and so on up the chain. Each
            // level is saved before moving up because the next level's sums read it.
            // blIsInitialEntry only sets the IsInitialEntry flag on the rows written.
            T_ALL_DA ClassDA = new T_ALL_DA();

            // 年月日
            string strYear = System.DateTime.Parse(_VOUDATE).Year.ToString();

            // Zero-padded so the YEAR, MONTH and DAY filters below match the text written by the
            // ledger methods.
            string strMONTH = System.DateTime.Parse(_VOUDATE).Month.ToString();
            if (strMONTH.Trim().Length == 1)
            {
                strMONTH = "0" + strMONTH;
            }

            string strDAY = System.DateTime.Parse(_VOUDATE).Day.ToString();
            if (strDAY.Trim().Length == 1)
            {
                strDAY = "0" + strDAY;
            }

            // 第二天
            string strYearAdd = System.DateTime.Parse(_VOUDATE).AddDays(1).Year.ToString();

            string strMONTHAdd = System.DateTime.Parse(_VOUDATE).AddDays(1).Month.ToString();
            if (strMONTHAdd.Trim().Length == 1)
            {
                strMONTHAdd = "0" + strMONTHAdd;
            }

            string strDAYAdd = System.DateTime.Parse(_VOUDATE).AddDays(1).Day.ToString();
            if (strDAYAdd.Trim().Length == 1)
            {
                strDAYAdd = "0" + strDAYAdd;
            }

            bool blSign = true;

            // 查询当前科目是否为末级科目
            string strSqlEnd = "select PACCGID from cw_accitems_gl with(nolock) where GID='" + strACCGID + "'";

            // PACCGID is the parent account's GID. The walk starts at that parent, so the given
            // account's own row is never written here.
            string strGetDataEnd = ClassDA.GetStrSQL("PACCGID", strSqlEnd);

            // 科目方向
            string strSqlSubject = "select DC from cw_accitems_gl with(nolock) where GID='" + strACCGID + "'";
            string strGetDataSubject = ClassDA.GetStrSQL("DC", strSqlSubject);

            // A PACCGID of 0 or one of the codes ZC, FZ, GT, QY, CB or SY marks an account with no
            // parent to roll into, so nothing is written for it.
            if (!(strGetDataEnd == "0" || strGetDataEnd == "ZC" || strGetDataEnd == "FZ" || strGetDataEnd == "GT" || strGetDataEnd == "QY" || strGetDataEnd == "CB" || strGetDataEnd == "SY"))
            {
                // 查询1002开头的科目

                string strSql = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),ACCATTRIBUTE,ISENABLE,ACCTYPE,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR from [cw_accitems_gl] where [YEAR]='" + strYear + "' and ACCID like '1002%' order by [YEAR],ACCID";

                // The candidate parents are the accounts for the date's year whose ACCID starts
                // with 1002, in year and ACCID order. The query turns the listed codes into '0' in
                // PACCGID, so a top-level account shows 0 there. Only parents present in this list
                // are totalled.
                System.Data.DataSet dsAccitemsGl = ClassDA.GetAllSQL(strSql);

                if (dsAccitemsGl != null)
                {
                    if (dsAccitemsGl.Tables[0].Rows.Count > 0)
                    {
                        // strFirstGID is the account being totalled in the current pass; an empty
                        // value ends the walk.
                        string strFirstGID = strGetDataEnd;

                        while (strFirstGID.Trim() != "")
                        {
                            // strPrevGID records the GID this pass started with, so the check
                            // after the for loop can tell whether that parent was found.
                            string strPrevGID = strFirstGID;

                            // 从上级科目开始逐级向上汇总下级科目的余额
                            for (int j = 0; j < dsAccitemsGl.Tables[0].Rows.Count; j++)
                            {
                                // Linear search for the current parent in the candidate list; the
                                // break below stops at the first match.
                                if (dsAccitemsGl.Tables[0].Rows[j]["GID"].ToString().Trim() == strFirstGID)
                                {
                                    RptCtGenlegAccitems RowS = new RptCtGenlegAccitems();

                                    // Finds the parent's existing ledger row for this day and
                                    // currency. An empty result leads to an insert with a new
                                    // GUID; otherwise the GID is reused for an update. This lookup
                                    // does not filter on STARTGID.
                                    string strGetData = ClassDA.GetStrSQL("gid", "select top 1 isnull(gid,'') as gid from ct_genleg_accitems where [YEAR]='" + strYear
                                                + "' and LINKGID='" + strFirstGID.Trim()
                                                + "' and YEAR='" + strYear
                                                + "' and MONTH='" + strMONTH
                                                + "' and DAY='" + strDAY
                                                + "' and CURRENCY='" + CURRENCY + "'");

                                    // Sums every ledger column over the rows whose account has the
                                    // current parent as PACCGID, for the same day and currency.
                                    // Aggregates without GROUP BY always give one row, and isnull
                                    // turns a parent with no child rows into all zeros. Example:
                                    // children with AMTLASTBLC 300 and 200 give the parent
                                    // AMTLASTBLC 500.
                                    string strSqlStart = @"SELECT isnull(sum(AMTYEARDR),0) as AMTYEARDR,isnull(sum(AMTYEARCR),0) as AMTYEARCR,isnull(sum(AMTYEARBLC),0) as AMTYEARBLC,isnull(sum(AMTDR),0) as AMTDR,isnull(sum(AMTCR),0) as AMTCR,isnull(sum(AMTBLC),0) as AMTBLC,isnull(sum(AMTLASTDR),0) as AMTLASTDR,isnull(sum(AMTLASTCR),0) as AMTLASTCR,isnull(sum(AMTLASTBLC),0) as AMTLASTBLC,isnull(sum(FCYYEARDR),0) as FCYYEARDR,isnull(sum(FCYYEARCR),0) as FCYYEARCR,isnull(sum(FCYYEARBLC),0) as FCYYEARBLC,isnull(sum(FCYDR),0) as FCYDR,isnull(sum(FCYCR),0) as FCYCR,isnull(sum(FCYBLC),0) as FCYBLC,isnull(sum(FCYLASTDR),0) as FCYLASTDR,isnull(sum(FCYLASTCR),0) as FCYLASTCR,isnull(sum(FCYLASTBLC),0) as FCYLASTBLC,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC from [ct_genleg_accitems] where " +
                                    "LINKGID in(select gid from cw_accitems_gl where PACCGID='" + strFirstGID.Trim() + @"') and YEAR='" + strYear
                                                + "' and MONTH='" + strMONTH
                                                + "' and DAY='" + strDAY
                                                + "' and CURRENCY='" + CURRENCY + "'";
                                    System.Data.DataSet dsVouchiitemsPre = ClassDA.GetAllSQL(strSqlStart);

                                    if (dsVouchiitemsPre != null)
                                    {
                                        if (dsVouchiitemsPre.Tables[0].Rows.Count > 0)
                                        {
                                            // Copies the key fields and every total into the
                                            // report model; decimal.Parse reads each sum back from
                                            // its text form.
                                            RowS.YEAR = strYear.ToString();
                                            RowS.MONTH = strMONTH.ToString();
                                            RowS.DAY = strDAY.ToString();
                                            RowS.LINKGID = strFirstGID.Trim();
                                            RowS.CURRENCY = CURRENCY;

                                            RowS.AMTYEARDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTYEARDR"].ToString().Trim());
                                            RowS.AMTYEARCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTYEARCR"].ToString().Trim());
                                            RowS.AMTYEARBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTYEARBLC"].ToString().Trim());

                                            RowS.AMTDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTDR"].ToString().Trim());
                                            RowS.AMTCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTCR"].ToString().Trim());
                                            RowS.AMTBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTBLC"].ToString().Trim());

                                            RowS.AMTLASTDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTLASTDR"].ToString().Trim());
                                            RowS.AMTLASTCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTLASTCR"].ToString().Trim());
                                            RowS.AMTLASTBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["AMTLASTBLC"].ToString().Trim());

                                            RowS.FCYYEARDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYYEARDR"].ToString().Trim());
                                            RowS.FCYYEARCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYYEARCR"].ToString().Trim());
                                            RowS.FCYYEARBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYYEARBLC"].ToString().Trim());

                                            RowS.FCYDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYDR"].ToString().Trim());
                                            RowS.FCYCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYCR"].ToString().Trim());
                                            RowS.FCYBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYBLC"].ToString().Trim());

                                            RowS.FCYLASTDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYLASTDR"].ToString().Trim());
                                            RowS.FCYLASTCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYLASTCR"].ToString().Trim());
                                            RowS.FCYLASTBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["FCYLASTBLC"].ToString().Trim());

                                            RowS.QTYYEARDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYYEARDR"].ToString().Trim());
                                            RowS.QTYYEARCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYYEARCR"].ToString().Trim());
                                            RowS.QTYYEARBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYYEARBLC"].ToString().Trim());

                                            RowS.QTYDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYDR"].ToString().Trim());
                                            RowS.QTYCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYCR"].ToString().Trim());
                                            RowS.QTYBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYBLC"].ToString().Trim());

                                            RowS.QTYLASTDR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYLASTDR"].ToString().Trim());
                                            RowS.QTYLASTCR = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYLASTCR"].ToString().Trim());
                                            RowS.QTYLASTBLC = decimal.Parse(dsVouchiitemsPre.Tables[0].Rows[0]["QTYLASTBLC"].ToString().Trim());

                                            // The create and modify stamps are both set to the
                                            // current time on every save, for inserts and updates
                                            // alike.
                                            RowS.CORPID = strCOMPANYID;
                                            RowS.CREATEUSER = strUSERID;
                                            RowS.CREATETIME = System.DateTime.Now;
                                            RowS.MODIFIEDUSER = strUSERID;
                                            RowS.MODIFIEDTIME = System.DateTime.Now;

                                            // true:期初 false:正常
                                            RowS.IsInitialEntry = blIsInitialEntry;

                                            // ACCDATE is the year and the two-digit month joined
                                            // by a hyphen, the same form the insert statements
                                            // write.
                                            RowS.ACCDATE = strYear + "-" + strMONTH;

                                            // 账套GID
                                            RowS.STARTGID = strSTARTGID;

                                            // The GID found above decides the operation: a new
                                            // GUID with Insert when no row exists, or the existing
                                            // GID with Update when one does.
                                            if (strGetData.Trim() == "")
                                            {
                                                RowS.GID = System.Guid.NewGuid().ToString();
                                                RowS.DbOperationType = DbOperationType.Insert;
                                                RowS.ModelUIStatus = "E";
                                            }
                                            else
                                            {
                                                RowS.GID = strGetData.Trim();
                                                RowS.DbOperationType = DbOperationType.Update;
                                                RowS.ModelUIStatus = "E";
                                            }
                                        }
                                    }

                                    // 保存
                                    if (blSign == true)
                                    {
                                        if (RowS != null)
                                        {
                                            // The Insert or Update type chosen above is carried on
                                            // the model passed to Save. The returned result is not
                                            // checked, and the walk continues to the next level
                                            // either way.
                                            ModelObjectDB db = new ModelObjectDB();
                                            DBResult res = db.Save(RowS, "");
                                        }
                                    }

                                    // If the parent just saved has a top-level PACCGID (0 after
                                    // the query's mapping, or one of the listed codes), the walk
                                    // ends. Otherwise it moves up to that parent's parent.
                                    if (dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "0" ||
                                        dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "ZC" ||
                                        dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "FZ" ||
                                        dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "GT" ||
                                        dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "QY" ||
                                        dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "CB" ||
                                         dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "SY"
                                        )
                                    {
                                        strFirstGID = "";
                                    }
                                    else
                                    {
                                        strFirstGID = dsAccitemsGl.Tables[0].Rows[j]["PACCGID"].ToString().Trim();
                                    }

                                    break;
                                }
                            }

                            // If no list entry matched, strFirstGID is unchanged, so equality with
                            // strPrevGID means the parent is outside the candidate list. Clearing
                            // it ends the while loop instead of repeating the same search forever.
                            if (strFirstGID == strPrevGID)
                            {
                                strFirstGID = "";
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 能否做保存
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="companyid">公司ID</param>
        /// <param name="userid">用户ID</param>
        /// <returns>检查结果</returns>
        public static DBResult isSave(string condition, string companyid, string userid)
        {
            // Reports whether bank journal rows already match the condition. Any match makes the
            // result unsuccessful.
            DBResult dr = new DBResult();
            T_ALL_DA ClassDA = new T_ALL_DA();

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(*) as inum from ((");
            strSql.Append("SELECT GID from ct_bank_journal where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                // Every occurrence of CURRENCY in the condition text becomes FCYNO, the column
                // used in ct_bank_journal; for example CURRENCY='USD' becomes FCYNO='USD'. The
                // replacement is plain text, so it also changes the word inside longer names or
                // quoted values.
                strSql.Append(" and " + condition.Replace("CURRENCY", "FCYNO"));
            }

            // UNION combines both subqueries and drops duplicate GIDs, so the outer count is the
            // number of distinct matching GIDs.
            strSql.Append(") union (");
            strSql.Append("SELECT GID from ct_bank_journal where 1=1");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition.Replace("CURRENCY", "FCYNO"));
            }
            strSql.Append(")) as a");

            // The count comes back as text and is parsed; a non-numeric result makes int.Parse
            // throw.
            int strCheckNum = int.Parse(ClassDA.GetStrSQL("inum", strSql.ToString()));

            



            // Any count above zero blocks the operation with a fixed message saying the record is
            // already in use and the operation is not allowed. A count of zero returns success
            // with an empty message.
            if (strCheckNum > 0)
            {
                dr.Success = false;
                dr.Message = "已经使用，不允许操作!";
                return dr;
            }
            else
            {
                dr.Success = true;
                dr.Message = "";
                return dr;
            }
        }
    }
}

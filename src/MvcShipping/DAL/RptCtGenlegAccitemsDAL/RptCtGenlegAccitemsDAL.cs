/*
 * Builds and runs a daily balance report over ct_genleg_accitems rows for one date, account and
 * currency, joined to account codes and names from cw_accitems_gl and to debit and credit counts
 * from ct_bank_journal. GetDataListSQL is the shared core, and it writes as well as reads. Before
 * returning the SELECT text, it finds detailed accounts with ACCID like '1002%' that lack a row
 * for the requested filters. For each one it calls insertRow to carry the latest earlier balance
 * forward, then MsCtInitialBalanceDAL.SaveRow. GetDataList adds ordering and maps the rows to
 * models through SetData, while GetDataListStr wraps the same text in a projection with Chinese
 * column headers. Every caller-supplied value is spliced into SQL text through SqlEscape.
 */
namespace CalbeRo.MvcShipping.DAL.RptCtGenlegAccitemsDAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// 科目数据处理
    /// </summary>
    public class RptCtGenlegAccitemsDAL
    {
         /// <summary>
        /// 取科目明细表数据
        /// </summary>
        /// <param name="sVOUDATE">查询日期</param>
        /// <param name="sACCID">科目代码</param>
        /// <param name="sCURRENCY">币种</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public static List<Models.RptCtGenlegAccitems.RptCtGenlegAccitems> GetDataList(string sVOUDATE, string sACCID, string sCURRENCY, string userid, string usercode, string companyid, string sort = null)
        {
  

            StringBuilder strSql = new StringBuilder();

            // GetDataListSQL may insert rows for missing accounts before it returns, so even this
            // read-only looking call writes to the database.
            string strSel = GetDataListSQL(sVOUDATE, sACCID, sCURRENCY, userid, usercode, companyid);

            strSql.Append(strSel);

            // If Getsortstring returns null or empty, the list falls back to LINKCODE, which is
            // the account-code alias produced by the subselect in GetDataListSQL.
            string strOrder = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                strSql.Append(" order by LINKCODE");
            }

            List<Models.RptCtGenlegAccitems.RptCtGenlegAccitems> lstRecord = SetData(strSql);

            return lstRecord;
        }

        /// <summary>
        /// Runs the finished text on the Enterprise Library default database and turns each row
        /// into one model, in reader order; no rows gives an empty list.
        /// </summary>
        private static List<Models.RptCtGenlegAccitems.RptCtGenlegAccitems> SetData(StringBuilder strSql)
        {
            List< Models.RptCtGenlegAccitems.RptCtGenlegAccitems> lists = new List<Models.RptCtGenlegAccitems.RptCtGenlegAccitems>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    Models.RptCtGenlegAccitems.RptCtGenlegAccitems model = new Models.RptCtGenlegAccitems.RptCtGenlegAccitems();

                    // String columns are compared with null rather than DBNull; a DBNull value
                    // still becomes an empty string because Convert.ToString returns String.Empty
                    // for DBNull.
                    model.GID = idr["GID"] == null ? "" : Convert.ToString(idr["GID"]);
                    model.YEAR = idr["YEAR"] == null ? "" : Convert.ToString(idr["YEAR"]);
                    model.MONTH = idr["MONTH"] == null ? "" : Convert.ToString(idr["MONTH"]);
                    model.DAY = idr["DAY"] == null ? "" : Convert.ToString(idr["DAY"]);
                    model.LINKGID = idr["LINKGID"] == null ? "" : Convert.ToString(idr["LINKGID"]);
                    model.CURRENCY = idr["CURRENCY"] == null ? "" : Convert.ToString(idr["CURRENCY"]);
                    // Numeric columns map DBNull to 0, so a missing amount and a real zero look
                    // the same in the model.
                    model.AMTYEARDR = idr["AMTYEARDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTYEARDR"]);
                    model.AMTYEARCR = idr["AMTYEARCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTYEARCR"]);
                    model.AMTYEARBLC = idr["AMTYEARBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTYEARBLC"]);
                    model.AMTDR = idr["AMTDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTDR"]);
                    model.AMTCR = idr["AMTCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTCR"]);
                    model.AMTBLC = idr["AMTBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTBLC"]);
                    model.AMTLASTDR = idr["AMTLASTDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTLASTDR"]);
                    model.AMTLASTCR = idr["AMTLASTCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTLASTCR"]);
                    model.AMTLASTBLC = idr["AMTLASTBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["AMTLASTBLC"]);
                    model.FCYYEARDR = idr["FCYYEARDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYYEARDR"]);
                    model.FCYYEARCR = idr["FCYYEARCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYYEARCR"]);
                    model.FCYYEARBLC = idr["FCYYEARBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYYEARBLC"]);
                    model.FCYDR = idr["FCYDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYDR"]);
                    model.FCYCR = idr["FCYCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYCR"]);
                    model.FCYBLC = idr["FCYBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYBLC"]);
                    model.FCYLASTDR = idr["FCYLASTDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYLASTDR"]);
                    model.FCYLASTCR = idr["FCYLASTCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYLASTCR"]);
                    model.FCYLASTBLC = idr["FCYLASTBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["FCYLASTBLC"]);
                    model.QTYYEARDR = idr["QTYYEARDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYYEARDR"]);
                    model.QTYYEARCR = idr["QTYYEARCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYYEARCR"]);
                    model.QTYYEARBLC = idr["QTYYEARBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYYEARBLC"]);
                    model.QTYDR = idr["QTYDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYDR"]);
                    model.QTYCR = idr["QTYCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYCR"]);
                    model.QTYBLC = idr["QTYBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYBLC"]);
                    model.QTYLASTDR = idr["QTYLASTDR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYLASTDR"]);
                    model.QTYLASTCR = idr["QTYLASTCR"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYLASTCR"]);
                    model.QTYLASTBLC = idr["QTYLASTBLC"] == DBNull.Value ? 0M : Convert.ToDecimal(idr["QTYLASTBLC"]);
                    // A DBNull IsInitialEntry reads as false.
                    model.IsInitialEntry = idr["IsInitialEntry"] == DBNull.Value ? false : Convert.ToBoolean(idr["IsInitialEntry"]);
                    model.CORPID = idr["CORPID"] == null ? "" : Convert.ToString(idr["CORPID"]);
                    model.CREATEUSER = idr["CREATEUSER"] == null ? "" : Convert.ToString(idr["CREATEUSER"]);
                    // A DBNull CREATETIME or MODIFIEDTIME is replaced with the current time at
                    // read, not a stored value.
                    model.CREATETIME = idr["CREATETIME"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(idr["CREATETIME"]);
                    model.MODIFIEDUSER = idr["MODIFIEDUSER"] == null ? "" : Convert.ToString(idr["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = idr["MODIFIEDTIME"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(idr["MODIFIEDTIME"]);
                    model.ACCDATE = idr["ACCDATE"] == null ? "" : Convert.ToString(idr["ACCDATE"]);
                    model.STARTGID = idr["STARTGID"] == null ? "" : Convert.ToString(idr["STARTGID"]);
                    model.LINKNAME = idr["LINKNAME"] == null ? "" : Convert.ToString(idr["LINKNAME"]);
                    model.LINKCODE = idr["LINKCODE"] == null ? "" : Convert.ToString(idr["LINKCODE"]);
                    model.DC = idr["DC"] == null ? "" : Convert.ToString(idr["DC"]);
                    model.DC2 = idr["DC2"] == null ? "" : Convert.ToString(idr["DC2"]);
                    // iDR and iCR are COUNT(*) results from GetDataListSQL, kept in the model as
                    // strings.
                    model.iDR = idr["iDR"] == null ? "" : Convert.ToString(idr["iDR"]);
                    model.iCR = idr["iCR"] == null ? "" : Convert.ToString(idr["iCR"]);


                    lists.Add(model);
                }
                // Closes the reader explicitly; the using block still disposes it if any mapping
                // above throws.
                idr.Close();

                
            }
            return lists;
        }
        /// <summary>
        /// Returns SQL text, not data. sCURRENCY "RMB" (case-sensitive) selects a 10-column
        /// local-currency layout; any other value selects a 14-column layout with paired original
        /// (FCY) and local (QTY) columns.
        /// </summary>
        public static string GetDataListStr(string sVOUDATE, string sACCID, string sCURRENCY, string sTYPE, string userid, string usercode, string companyid)
        {

            StringBuilder strSql = new StringBuilder();

            // This call has the same backfilling side effect as in GetDataList, even though only
            // text is returned.
            string strSel = GetDataListSQL(sVOUDATE, sACCID, sCURRENCY, userid, usercode, companyid);

            if (sCURRENCY == "RMB")
            {
                strSql.Append("select LINKCODE as 科目代码,LINKNAME as 科目名称,DC as 方向,QTYYEARBLC as 昨日余额,QTYDR as 今日借方,QTYCR as 今日贷方,DC2 as 方向,QTYLASTBLC as 今日余额,iDR as 借方笔数,iCR as 贷方笔数 from (" + strSel + ") as ls");
            }
            else
            {
                strSql.Append("select LINKCODE as [科目代码],LINKNAME as [科目名称],DC as 方向,FCYYEARBLC as [昨日余额（原币）],QTYYEARBLC as [昨日余额（本位币）],FCYDR as [今日借方（原币）],QTYDR as [今日借方（本位币）],FCYCR as [今日贷方（原币）],QTYCR as [今日贷方（本位币）],DC2 as [方向],FCYLASTBLC as [今日余额（原币）],QTYLASTBLC as [今日余额（本位币）],iDR as [借方笔数],iCR as [贷方笔数] from (" + strSel + ") as ls");
            }

            // Only sTYPE exactly "export" omits the ORDER BY; any other value, including null,
            // sorts by LINKCODE.
            if (sTYPE != "export")
            {
                strSql.Append(" order by LINKCODE");
            }
            return strSql.ToString();
        }

        /// <summary>
        /// 取科目明细表数据
        /// </summary>
        /// <param name="sVOUDATE">查询日期</param>
        /// <param name="sACCID">科目代码</param>
        /// <returns></returns>
        public static string GetDataListSQL(string sVOUDATE, string sACCID, string sCURRENCY, string userid, string usercode, string companyid)
        {
            // The STARTGID value is stamped onto inserted rows and used by insertRow to find the
            // previous balance, so it must be the same value in both places.
            string strCtSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();


            // strSel filters ct_genleg_accitems, strSel2 filters the ct_bank_journal count
            // subqueries (VOUDATE, FCYNO), and strSel3 filters cw_accitems_gl by ACCID; each
            // fragment starts with " and".
            string strSel = "";
            string strSel2 = "";
            string strSel3 = "";
            if (!string.IsNullOrEmpty(sVOUDATE))
            {
                // Matches by concatenating the text YEAR, MONTH and DAY columns, so sVOUDATE must
                // use the same zero-padded yyyy-MM-dd form that insertRow writes.
                strSel += " and ([YEAR]+'-'+[MONTH]+'-'+[DAY])='" + SqlEscape(sVOUDATE) + "'";
                strSel2 += " and VOUDATE='" + SqlEscape(sVOUDATE) + "'";
            }

            if (!string.IsNullOrEmpty(sACCID))
            {
                // The year of the account lookup is taken from the first four characters of
                // sVOUDATE, so this filter assumes sVOUDATE begins with the four-digit year.
                strSel += " and LINKGID in (select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + SqlEscape(sVOUDATE) + "',1,4) and ACCID='" + SqlEscape(sACCID) + "')";
                strSel3 += " and ACCID='" + SqlEscape(sACCID) + "'";
            }

            if (!string.IsNullOrEmpty(sCURRENCY))
            {
                strSel += " and CURRENCY='" + SqlEscape(sCURRENCY) + "'";
                strSel2 += " and FCYNO='" + SqlEscape(sCURRENCY) + "'";
            }


            CalbeRo.EntityDA.T_ALL_DA dataAllDA = new EntityDA.T_ALL_DA();
            // Picks detailed accounts for that year that have at least one ct_genleg_accitems row
            // ever but none matching strSel, narrowed to the requested account by strSel3.
            string sql0 = "select * from cw_accitems_gl where ACCID like '1002%' and DETAILED=1 and [YEAR]=SUBSTRING('" + SqlEscape(sVOUDATE) + "',1,4) and gid in (select LINKGID from ct_genleg_accitems GROUP BY LINKGID) and gid not in (select LINKGID from ct_genleg_accitems where 1=1" + strSel + ")" + strSel3;

            DataSet ds0 = dataAllDA.GetAllSQL(sql0);
            // A null DataSet or zero rows means nothing to backfill, and the method goes straight
            // to building the SELECT.
            if (ds0 != null)
            {
                if (ds0.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds0.Tables[0].Rows.Count; i++)
                    {
                        // Each account is handled in turn: insertRow copies the prior balance,
                        // then SaveRow is called with false. They are separate calls with no
                        // shared transaction, and insertRow needs sVOUDATE to parse as a date.
                        insertRow(ds0.Tables[0].Rows[i]["GID"].ToString(), ds0.Tables[0].Rows[i]["DC"].ToString(), sCURRENCY, sVOUDATE, strCtSTARTGID, companyid, userid);
                        CalbeRo.MvcShipping.DAL.MsCtInitialBalanceDAL.MsCtInitialBalanceDAL.SaveRow(ds0.Tables[0].Rows[i]["GID"].ToString(), sCURRENCY, sVOUDATE, strCtSTARTGID, false, companyid, userid);
                    }
                }
            }


            StringBuilder strSql = new StringBuilder();
            strSql.Append("select [GID],[YEAR],[MONTH],[DAY],[LINKGID],[CURRENCY],");
            strSql.Append("[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],");
            strSql.Append("[AMTDR],[AMTCR],[AMTBLC],");
            strSql.Append("[AMTLASTDR],[AMTLASTCR],");
            // AMTLASTBLC and the FCY and QTY YEAR and LAST balances are returned as absolute
            // values, leaving the sign only in DC and DC2. AMTYEARBLC and the day BLC columns keep
            // their sign.
            strSql.Append("[AMTLASTBLC]=(case when AMTLASTBLC<0 then (0-AMTLASTBLC) else AMTLASTBLC end),");
            strSql.Append("[FCYYEARDR],[FCYYEARCR],");
            strSql.Append("[FCYYEARBLC]=(case when FCYYEARBLC<0 then (0-FCYYEARBLC) else FCYYEARBLC end),");
            strSql.Append("[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR],");
            strSql.Append("[FCYLASTBLC]=(case when FCYLASTBLC<0 then (0-FCYLASTBLC) else FCYLASTBLC end),");
            strSql.Append("[QTYYEARDR],[QTYYEARCR],");
            strSql.Append("[QTYYEARBLC]=(case when QTYYEARBLC<0 then (0-QTYYEARBLC) else QTYYEARBLC end),");
            strSql.Append("[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR],");
            strSql.Append("[QTYLASTBLC]=(case when QTYLASTBLC<0 then (0-QTYLASTBLC) else QTYLASTBLC end),");
            strSql.Append("[IsInitialEntry],[CORPID],[CREATEUSER],[CREATETIME],");
            strSql.Append("[MODIFIEDUSER],[MODIFIEDTIME],[ACCDATE],[STARTGID],");
            // Code and name come from the first cw_accitems_gl row whose gid equals LINKGID; no
            // match yields NULL, which SetData reads as an empty string.
            strSql.Append("LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=ct_genleg_accitems.LINKGID),");
            strSql.Append("LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_genleg_accitems.LINKGID),");
            // The CASE reads the stored signed column, not the absolute alias above, because
            // select-list aliases are not visible in the same list. For example, QTYYEARBLC of
            // -500 returns 500 with DC '贷'.
            strSql.Append("DC=(CASE WHEN QTYYEARBLC<0 THEN '贷' ELSE '借' END),");
            strSql.Append("DC2=(CASE WHEN QTYLASTBLC<0 THEN '贷' ELSE '借' END),");
            // Counts journal lines with nonzero DR, and nonzero CR for iCR, on the same account,
            // filtered by date and currency when given; a line with both nonzero counts in both.
            strSql.Append("iDR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE DR<>0 AND ACCGID=ct_genleg_accitems.LINKGID" + strSel2 + "),");
            strSql.Append("iCR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE CR<>0 AND ACCGID=ct_genleg_accitems.LINKGID" + strSel2 + ") ");
            
            // "where 1=1" lets every optional fragment be appended with a leading " and".
            strSql.Append("from ct_genleg_accitems where 1=1");
            if (strSel != "")
            {
                strSql.Append(strSel);
            }

            return strSql.ToString();
        }


        /// <summary>
        /// Copies the most recent earlier row for the same STARTGID, account and currency into a
        /// new row dated sVOUDATE. The new row has zero day movement, and its opening and closing
        /// balances both equal the earlier closing balance.
        /// </summary>
        public static void insertRow(string strACCGID, string sACCDC, string sCURRENCY, string sVOUDATE, string strCtSTARTGID,string strCOMPANYID,string strUSERID)
        {

            CalbeRo.EntityDA.T_ALL_DA dataAllDA = new CalbeRo.EntityDA.T_ALL_DA();
            // sVOUDATE is parsed three times, and a FormatException is thrown before any database
            // work if it is not a date. Month and day are padded, so 3 becomes "03", giving the
            // text form that the date comparisons depend on.
            string strYEAR = System.DateTime.Parse(sVOUDATE).Year.ToString();
            string strMONTH = System.DateTime.Parse(sVOUDATE).Month.ToString();
            if (strMONTH.Trim().Length == 1)
            {
                strMONTH = "0" + strMONTH;
            }
            string strDAY = System.DateTime.Parse(sVOUDATE).Day.ToString();
            if (strDAY.Trim().Length == 1)
            {
                strDAY = "0" + strDAY;
            }


            // The "<" comparison is on text, which orders correctly only because the stored parts
            // are zero-padded; sorting descending and taking top 1 gives the latest earlier row.
            string sql0 = "select top 1 * from ct_genleg_accitems where STARTGID='" + SqlEscape(strCtSTARTGID) + "' and LINKGID='" + SqlEscape(strACCGID) + "' and CURRENCY='" + SqlEscape(sCURRENCY) + "' and ([Year]+'-'+[Month]+'-'+[Day])<'" + SqlEscape(sVOUDATE) + "' order by [YEAR] desc,[MONTH] desc,[DAY] desc";

            DataSet ds0 = dataAllDA.GetAllSQL(sql0);
            if (ds0 != null)
            {
                // With no earlier row for the account, nothing is inserted and the method returns
                // silently.
                if (ds0.Tables[0].Rows.Count > 0)
                {
                    Database db = DatabaseFactory.CreateDatabase();
                    using (System.Data.Common.DbConnection conn = db.CreateConnection())
                    {
                        conn.Open();
                        // The single INSERT runs in its own transaction; on any exception it is
                        // rolled back and not rethrown, so callers get no signal of failure.
                        System.Data.Common.DbTransaction tx = conn.BeginTransaction();
                        try
                        {
                            //保存期初
                            string strSQL = "INSERT INTO [ct_genleg_accitems]([GID],[YEAR],[MONTH],[DAY],[LINKGID],[CURRENCY],[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR],[AMTLASTBLC],[FCYYEARDR],[FCYYEARCR],[FCYYEARBLC],[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR],[FCYLASTBLC],[QTYYEARDR],[QTYYEARCR],[QTYYEARBLC],[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR],[QTYLASTBLC],[IsInitialEntry],[CORPID],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ACCDATE],[STARTGID])" +
                                " select NEWID() as GID,'" + strYEAR + "' as [YEAR],'" + strMONTH + "' as [MONTH],'" + strDAY + "' as [DAY],'" + SqlEscape(strACCGID) + "' as [LINKGID],'" + SqlEscape(sCURRENCY) + "' as [CURRENCY]," +
                                "AMTYEARDR=" + (sACCDC == "借" ? ds0.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") +
                                ",AMTYEARCR=" + (sACCDC == "贷" ? ds0.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") +
                                ",AMTYEARBLC=" + ds0.Tables[0].Rows[0]["AMTLASTBLC"].ToString() +
                                ",AMTDR=0,AMTCR=0,AMTBLC=0,AMTLASTDR=" + (sACCDC == "借" ? ds0.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") +
                                ",AMTLASTCR=" + (sACCDC == "贷" ? ds0.Tables[0].Rows[0]["AMTLASTBLC"].ToString() : "0") +
                                ",AMTLASTBLC=" + ds0.Tables[0].Rows[0]["AMTLASTBLC"].ToString() +
                                ",FCYYEARDR=" + (sACCDC == "借" ? ds0.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") +
                                ",FCYYEARCR=" + (sACCDC == "贷" ? ds0.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") +
                                ",FCYYEARBLC=" + ds0.Tables[0].Rows[0]["FCYLASTBLC"].ToString() +
                                ",FCYDR=0,FCYCR=0,FCYBLC=0,FCYLASTDR=" + (sACCDC == "借" ? ds0.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") +
                                ",FCYLASTCR=" + (sACCDC == "贷" ? ds0.Tables[0].Rows[0]["FCYLASTBLC"].ToString() : "0") +
                                ",FCYLASTBLC=" + ds0.Tables[0].Rows[0]["FCYLASTBLC"].ToString() +
                                ",QTYYEARDR=" + (sACCDC == "借" ? ds0.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") +
                                ",QTYYEARCR=" + (sACCDC == "贷" ? ds0.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") +
                                ",QTYYEARBLC=" + ds0.Tables[0].Rows[0]["QTYLASTBLC"].ToString() +
                                ",QTYDR=0,QTYCR=0,QTYBLC=0,QTYLASTDR=" + (sACCDC == "借" ? ds0.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") +
                                ",QTYLASTCR=" + (sACCDC == "贷" ? ds0.Tables[0].Rows[0]["QTYLASTBLC"].ToString() : "0") +
                                ",QTYLASTBLC=" + ds0.Tables[0].Rows[0]["QTYLASTBLC"].ToString() +
                                ",0 as IsInitialEntry,'"+SqlEscape(strCOMPANYID)+"' as CORPID,'" + SqlEscape(strUSERID) + "' as CREATEUSER,getdate() as CREATETIME,'" + SqlEscape(strUSERID) + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'"+strYEAR+"-"+strMONTH+"' as ACCDATE,'" + SqlEscape(strCtSTARTGID) + "' as STARTGID " +
                                "FROM ct_genleg_accitems where gid='" + SqlEscape(ds0.Tables[0].Rows[0]["gid"].ToString()) + "'";

                            // The account's DC decides which side gets the carried balance. For
                            // example, a previous AMTLASTBLC of 1200 with '借' gives
                            // AMTYEARDR=1200, AMTYEARCR=0, AMTYEARBLC=1200, and the same pattern
                            // for LASTDR, LASTCR and LASTBLC. With '贷' the CR columns get 1200,
                            // and with any other DC both sides are 0 while BLC still carries 1200.
                            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(strSQL);
                            db.ExecuteNonQuery(cmd, tx);
                            tx.Commit();
                        }
                        catch (Exception)
                        {
                            tx.Rollback();
                        }
                    }
                }
            }


        }
        /// <summary>
        /// 获取账套会计日期
        /// </summary>
        /// <returns></returns>
        public static string GetData()
        {
            // Passes through the account-set date from BasicDataRefDAL.GetACCDATE unchanged.
            string sVOUDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();

            return sVOUDATE;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubling single quotes keeps a value inside its quoted SQL literal. A null input
            // returns null, which C# string concatenation treats as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

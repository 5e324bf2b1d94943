/*
 * Builds, stores and posts warehouse storage-fee settlement statements on SQL Server, using
 * Enterprise Library readers for plain queries and SqlHelper transactions for multi-step writes.
 * GetFeeDataList clears the caller's rows in the shared work tables wms_settlement_detail_temp and
 * wms_settlement_detail_rate_detail_temp, prices current stock and each unsettled outbound line
 * through getWmsRate, and fills the temp table with rows tagged by LINENUM; GetMblnoDetailList and
 * the summary readers display that temp data. The Save overloads copy temp rows into
 * wms_settlement_list and wms_settlement_detail and record the billed ranges in
 * wms_settlement_date, which later fee runs read so billing resumes the day after. setislock posts
 * statement totals as ch_fee rows, while setnotlock and Delete_Main remove those rows after
 * invoice checks. Temp rows are filtered by CREATEUSER (and usually CORPID), so one user's run
 * only replaces that user's earlier run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.RptWmsSettlementListEntity;
using CalbeRo.MvcShipping.Models.RptWmsSettlementListViewEntity;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;
using System.Data;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Helper;


namespace CalbeRo.MvcShipping.DAL.RptWmsSettlementListDAL
{

    /// <summary>
    /// Holds only static methods and no fields; every call opens its own connection or transaction,
    /// and the methods share state only through database tables such as the temp detail table
    /// filled by GetFeeDataList and read by Save and GetMblnoDetailList.
    /// </summary>
    public class RptWmsSettlementListDAL
    {
        #region 业务接口
        #region 结算对账单查询页面
        /// <summary>
        /// 获得结算对账单
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="strUserID">操作人ID</param>
        /// <param name="strCompanyID">公司ID</param>
        /// <returns>结算对账单列表</returns>
        public static List<RptWmsSettlementListEntity> GetDataList(string strCondition, string strUserID, string strCompanyID, string usercode, string orgcode, string sort = null)
        {

            // Builds the statement-header query for one company, skipping soft-deleted headers;
            // the caller's condition and sort are added after this base text.
            StringBuilder strSql = new StringBuilder();
            // ISLOCK is returned as the text '是' for locked headers and an empty string otherwise,
            // the billing dates are cut to ten characters (yyyy-mm-dd) by CONVERT style 20, and
            // the two correlated subqueries replace user IDs with the first matching SHOWNAME from
            // the user table.
            strSql.Append("SELECT GID,(case when ISLOCK=1 then '是' else '' end) as ISLOCK,DUINO,CUSTOMERNAME,CONVERT(char(10), STARTBILLINGDATE, 20) as STARTBILLINGDATE,CONVERT(char(10), ENDBILLINGDATE, 20) as ENDBILLINGDATE,REMARK,CORPID,CREATEUSER,CREATETIME,ISMAKEOUT,MAKEOUTUSER,MAKEOUTTIME,(select top 1 SHOWNAME from [user] where gid=wms_settlement_list.CREATEUSER) as CREATEUSER_NAME,(select top 1 SHOWNAME from [user] where gid=wms_settlement_list.MAKEOUTUSER) as MAKEOUTUSER_NAME from wms_settlement_list where CORPID='" + strCompanyID + "' and ISDELETE=0");

            // strCondition is raw SQL text; it is joined with " and ", so it must be a bare
            // predicate such as "CUSTOMERNAME='X'", and null or empty adds nothing.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);

            }

            // DatasetSort turns the grid sort value into ORDER BY text; an empty result falls back
            // to the default order below.
            string orderstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstr))
            {
                strSql.Append(" order by " + orderstr);

            }
            else
            {
                // Default order shows the highest statement numbers first, and for equal numbers
                // the newest header first.
                strSql.Append(" order by DUINO desc,CREATETIME desc");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 设置和绑定结算对账单
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>结算对账单列表</returns>
        private static List<RptWmsSettlementListEntity> SetData(StringBuilder strSql)
        {
            // Runs the query on the default database configured for Enterprise Library
            // (CreateDatabase with no name) and maps each row to an entity; the reader is disposed
            // by the using block even when mapping throws.
            List<RptWmsSettlementListEntity> liModel = new List<RptWmsSettlementListEntity>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                RptWmsSettlementListEntity model;
                while (rdr.Read())
                {
                    model = new RptWmsSettlementListEntity();
                    // Convert.ToString turns DBNull into an empty string, so string columns never
                    // come back null.
                    model.GID = Convert.ToString(rdr["GID"]);
                    model.ISLOCK = Convert.ToString(rdr["ISLOCK"]);
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.STARTBILLINGDATE = Convert.ToString(rdr["STARTBILLINGDATE"]);
                    model.ENDBILLINGDATE = Convert.ToString(rdr["ENDBILLINGDATE"]);
                    model.REMARK = Convert.ToString(rdr["REMARK"]);
                    // MAKEOUTUSER receives the display name from the MAKEOUTUSER_NAME subquery,
                    // not the stored user ID.
                    model.MAKEOUTUSER = Convert.ToString(rdr["MAKEOUTUSER_NAME"]);
                    // A NULL MAKEOUTTIME leaves the entity's property at its default value instead
                    // of throwing in Convert.ToDateTime.
                    if (rdr["MAKEOUTTIME"] != DBNull.Value)
                        model.MAKEOUTTIME = Convert.ToDateTime(rdr["MAKEOUTTIME"]);


                    liModel.Add(model);
                }
                rdr.Close();
            }
            return liModel;
        }
        #endregion

        #region 计算费用
        /// <summary>
        /// Recomputes the caller's temp settlement detail for the period strSTARTBILLINGDATE to
        /// strENDBILLINGDATE inside one transaction, then returns one header row per BL and
        /// customer. strCondition filters wms, wms_in and the detail view rows, strCondition2
        /// filters the period outflow subqueries, strCondition3 applies after grouping, and
        /// strCondition4 filters the cumulative outflow subqueries; each must be a bare predicate.
        /// Dates are strings parsed with DateTime.Parse in the current culture. Rows are written in
        /// the order LINENUM 5 (stock), 2, 3, 4 (outbound) and 1 (inbound summary), and the later
        /// steps read what the earlier ones wrote.
        /// </summary>
        public static List<RptWmsSettlementDetailEntity> GetFeeDataList(string strCondition, string strCondition2, string strCondition3, string strCondition4, string strSTARTBILLINGDATE, string strENDBILLINGDATE, string strUserID, string strShowName, string strCompanyID, string orgcode, string sort)
        {
            // Declared outside the transaction block because the scratch table is dropped after
            // the transaction has been committed and disposed.
            string tableName = "";

            // Every statement in the run, including those inside getWmsRate, uses this
            // transaction, so a failure leaves the previous temp data of this user untouched.
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    int _rows = 0;
                    int _result = 0;

                    #region
                    // A GUID without hyphens gives each run its own scratch table, for example
                    // "temp_kc_" followed by 32 hex digits, so simultaneous runs never share one.
                    tableName = "temp_kc_" + System.Guid.NewGuid().ToString().Replace("-", "");
                    //条件




                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        // Each non-empty condition gets a leading " and " so it can be pasted
                        // straight after an existing WHERE clause; an empty condition stays empty
                        // and adds no dangling "and".
                        strCondition = " and " + strCondition;
                    }
                    if (!string.IsNullOrEmpty(strCondition2))
                    {
                        strCondition2 = " and " + strCondition2;
                    }
                    if (!string.IsNullOrEmpty(strCondition3))
                    {
                        strCondition3 = " and " + strCondition3;
                    }
                    if (!string.IsNullOrEmpty(strCondition4))
                    {
                        strCondition4 = " and " + strCondition4;
                    }




                    #region  计算数据并保存
                    try
                    {
                        string strSql = "";

                        //计算阶梯数据保存temp2表
                        strSql = "delete from [wms_settlement_detail_rate_detail_temp] where CREATEUSER='" + strUserID + "'";
                        // Removes every tier row this user left from an earlier run, for all
                        // companies, so the inner and left joins on ASSOCIATEDNO later only see
                        // rows created in this run.
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -3;
                        }

                        // Removes this user's temp detail rows for this company; Save and
                        // GetMblnoDetailList read exactly this user and company slice.
                        strSql = "delete from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "'";
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -3;
                        }


                        //添加数据
                        //添加库存数据

                        strSql = "select * into [" + tableName + "] " +
                            "from (" +
                            "select GID, WMSNO, WMSDATE, STARTBILLINGDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, " +
                            "ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, " +
                            "ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL, " +
                            "'" + strUserID + "' as CREATEUSER, '" + strCompanyID + "' as CORPID " +
                            "from (" +
                            "SELECT GID, WMSNO, CONVERT(char(10), WMSDATE, 120) AS WMSDATE, STARTBILLINGDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSSTANDARD, '' AS REMARK, " +
                            "'' as GOODSGRADE, 0 as GOODSSLICE, GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, GOODSPACKACTUAL, GOODSRKSLACTUAL, CORPID " +
                            " FROM wms WHERE CHARGEUNIT <> 'CBM' AND ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + " GROUP BY GID, WMSNO, CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, " +
                            "CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE, STARTBILLINGDATE " +
                            "UNION ALL " +
                            "select GID, WMSNO, WMSDATE, STARTBILLINGDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, " +
                            "ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, " +
                            "ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL, " +
                            "'" + strUserID + "' as CREATEUSER, '" + strCompanyID + "' as CORPID " +
                            "from (" +
                            "SELECT i.GID,isnull(i.BSNO,w.WMSNO) as WMSNO, CONVERT(char(10), w.WMSDATE, 120) AS WMSDATE, w.STARTBILLINGDATE, w.CUSTOMERNAME, w.BLNO, w.STORAGENAME, w.AREANAME, w.GOODSNAME, i.GOODSMODEL, w.ASSOCIATEDNO, w.CONTRACTNO, " +
                            "w.CHARGEUNIT, w.CUSTOMNO, i.GOODSGRADE, i.GOODSSLICE, i.GOODSSTANDARD, '' as REMARK, i.GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, i.GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, i.GOODSPACKACTUAL, i.GOODSRKSLACTUAL, w.CORPID " +
                            " FROM wms_in AS i LEFT OUTER JOIN wms AS w ON i.ASSOCIATEDNO = w.GID WHERE i.CHARGEUNIT = 'CBM' AND i.ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + " GROUP BY GID, WMSNO, CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, " +
                            "CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE, STARTBILLINGDATE) as a";
                        // Runs the SELECT INTO built above, which creates the scratch table with
                        // one row per inbound record. The first half takes wms rows whose
                        // CHARGEUNIT is not CBM; the second takes wms_in rows in CBM, joined to
                        // their parent wms row. Each row carries inflow totals, cumulative outflow
                        // (strCondition4), period outflow (strCondition2) and stock as inflow
                        // minus cumulative outflow; for example GOODSRKSL 100 with 30 shipped
                        // gives hj_GOODSSTOCK 70. CREATEUSER and CORPID are stamped on every row.
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -10;
                        }

                        // Reads back the scratch rows; the filter repeats the values stamped into
                        // the table, so every row is returned.
                        strSql = "select * from [" + tableName + "] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "'";
                        DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSql, null);
                        // A null dataset skips the stock pricing pass, so no LINENUM 5 rows are
                        // produced.
                        if (ds != null)
                        {
                            string ls_STARTBILLINGDATE, ls_GID_LINK;
                            string ls_sql;
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // Each inbound row starts from the requested start date until an
                                // earlier settlement moves it.
                                ls_STARTBILLINGDATE = strSTARTBILLINGDATE;
                                // ls_GID_LINK is the wms or wms_in GID; it is passed both as the
                                // rate source and as ASSOCIATEDNO, so the tier rows join back to
                                // this scratch row by GID.
                                ls_GID_LINK = dr["GID"].ToString().Trim();

                                //取出入库单最大日期
                                ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                // Looks up the latest non-deleted settlement range recorded for
                                // this inbound record (TABLENAME 'wms'), newest ENDBILLINGDATE
                                // first.
                                DataSet ds1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                if (ds1 != null)
                                {
                                    // With an earlier settlement, the start only moves when that
                                    // settlement ended after the requested start; otherwise the
                                    // requested start stands.
                                    if (ds1.Tables[0].Rows.Count > 0)
                                    {
                                        if (DateTime.Parse(ds1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(strSTARTBILLINGDATE))
                                        {
                                            // Resumes billing the day after the last settled day:
                                            // a settlement ending on the 15th with a requested
                                            // start on the 1st gives a start on the 16th. The date
                                            // is stored as current-culture text and parsed back
                                            // later in the same culture.
                                            ls_STARTBILLINGDATE = DateTime.Parse(ds1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        // Without any earlier settlement the row's own
                                        // STARTBILLINGDATE is used, even when the requested start
                                        // is later.
                                        ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                    }
                                }
                                else
                                {
                                    ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                }


                                // A start later than the requested end means the period is already
                                // settled, so no tier rows are written and the LINENUM 5 insert
                                // below finds nothing for this record.
                                if (DateTime.Parse(ls_STARTBILLINGDATE) <= DateTime.Parse(strENDBILLINGDATE))
                                {
                                    ///先算入库仓储费
                                    decimal _outnums = decimal.Parse(dr["hj_GOODSSTOCK"].ToString().Trim());
                                    // Prices the quantity still in stock with fee type 1; ck_jsfee
                                    // true enables pricing and isKuCun true lets getWmsRate skip
                                    // or catch up tiers that ended before the start date.
                                    getWmsRate(sqlTran, ls_STARTBILLINGDATE.Trim(), strENDBILLINGDATE.Trim(), ls_GID_LINK, dr["CUSTOMERNAME"].ToString().Trim(), _outnums, dr["GID"].ToString().Trim(), 1, strUserID, strShowName, "现有库存计算应收仓储费", true, true);
                                }

                            }
                        }


                        // Writes one LINENUM 5 row per tier row of each inbound record, joined on
                        // ASSOCIATEDNO = scratch GID, and only where both the tier fee and current
                        // stock are non-zero. DODATE and ENDBILLINGDATE_OUT are today, WMSDAYS
                        // counts days from WMSDATE to today plus one (stored ten days ago gives
                        // 11), FEEDAYS copies the tier's FEESCALE, OUTBSNO is empty and GID_LINK
                        // keeps the inbound GID.
                        strSql = "insert into [wms_settlement_detail_temp](" +
                                "[GID],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                ") " +
                                " select newid() as GID,t.BLNO,t.CUSTOMNO,t.CONTRACTNO,t.WMSNO,'',t.CUSTOMERNAME,t.STORAGENAME,t.GOODSNAME,t.GOODSMODEL,t.GOODSSTANDARD,t.GOODSGRADE,t.WMSDATE,CONVERT(char(10), getdate(), 120),(DATEDIFF(DAY, t.WMSDATE, CONVERT(char(10), getdate(), 20)) + 1),t.STARTBILLINGDATE,CONVERT(char(10), getdate(), 120),0,t.hj_GOODSPACK,t.hj_GOODSPACKACTUAL,t.hj_GOODSPACKPFSL,t.hj_GOODSPACKSTOCK,t.hj_GOODSRKSL,t.hj_GOODSRKSLACTUAL,t.hj_GOODSPFSL_OUT,t.hj_GOODSSTOCK,t.CHARGEUNIT,'',r.[FEETYPE],r.[FEEGRADE],r.[FEESCALE],r.[FEEPRICE],r.[STARTBILLINGDATE],r.[ENDBILLINGDATE],r.[FEESCALE],r.[OUTFEE],0,'" + strUserID + "',getdate(),0,'" + strUserID + "',getdate(),'" + strCompanyID + "',5,t.GID from [wms_settlement_detail_rate_detail_temp] as r INNER JOIN [" + tableName + "] as t on r.ASSOCIATEDNO=t.GID where  r.OUTFEE<>0 and t.hj_GOODSSTOCK<>0";
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -4;
                        }



                        //增加入库数据
                        strSql = "select *,isChFee=isnull((select top 1 gid from ch_fee where WMSOUTBSNO=VW_WMS_DETAIL_INNER.WMS_OUT_GID and FEENAME='仓储费'),'0') from VW_WMS_DETAIL_INNER where CUSTOMERNAME=ARCLIENTWMSOUT and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail')" + strCondition + strCondition2 + strCondition3;
                        // Loads unsettled outbound detail rows whose owner is also the payer
                        // (CUSTOMERNAME = ARCLIENTWMSOUT); a NID already recorded with TABLENAME
                        // 'wms_out_detail' is skipped. isChFee holds the GID of an existing
                        // storage-fee ('仓储费') ch_fee row for the outbound order, or '0' when none
                        // exists.
                        DataSet ds3 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSql, null);
                        if (ds3 != null)
                        {
                            string ls_STARTBILLINGDATE, ls_ENDBILLINGDATE;
                            string ls_sql;
                            foreach (DataRow dr in ds3.Tables[0].Rows)
                            {
                                // Start and end default to the requested period and are narrowed
                                // per row below.
                                ls_STARTBILLINGDATE = strSTARTBILLINGDATE;
                                ls_ENDBILLINGDATE = strENDBILLINGDATE;

                                //取出出库单最大日期
                                ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["WMS_OUT_GID"].ToString().Trim() + "' and TABLENAME='wms_out' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                // Latest non-deleted settlement recorded for this whole outbound
                                // order (TABLENAME 'wms_out').
                                DataSet ds4 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                if (ds4 != null)
                                {
                                    if (ds4.Tables[0].Rows.Count > 0)
                                    {
                                        // An outbound settlement ending after the requested start
                                        // moves the start to the following day; one ending earlier
                                        // leaves the requested start.
                                        if (DateTime.Parse(ds4.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(strSTARTBILLINGDATE))
                                        {
                                            ls_STARTBILLINGDATE = DateTime.Parse(ds4.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        // With no outbound settlement, the inbound record's
                                        // settlement (TABLENAME 'wms') decides the start instead,
                                        // compared against the requested start still held in
                                        // ls_STARTBILLINGDATE.
                                        ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                        DataSet ds_1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                        if (ds_1 != null)
                                        {
                                            if (ds_1.Tables[0].Rows.Count > 0)
                                            {
                                                if (DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(ls_STARTBILLINGDATE))
                                                {
                                                    ls_STARTBILLINGDATE = DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                                }
                                            }
                                            else
                                            {
                                                // Neither the outbound order nor the inbound record
                                                // has a settlement, so the view row's
                                                // STARTBILLINGDATE is used.
                                                ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    // A null outbound lookup takes the same inbound-settlement
                                    // path as an empty one.
                                    ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                    DataSet ds_1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                    if (ds_1 != null)
                                    {
                                        if (ds_1.Tables[0].Rows.Count > 0)
                                        {
                                            if (DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(ls_STARTBILLINGDATE))
                                            {
                                                ls_STARTBILLINGDATE = DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                    }
                                }

                                // The end is cut to the row's own ENDBILLINGDATE when that is
                                // earlier; a requested end on the 31st and a row end on the 20th
                                // bill only up to the 20th.
                                if (DateTime.Parse(dr["ENDBILLINGDATE"].ToString().Trim()) < DateTime.Parse(strENDBILLINGDATE))
                                {
                                    ls_ENDBILLINGDATE = dr["ENDBILLINGDATE"].ToString().Trim();
                                }

                                // Rows whose resolved start falls after their end produce no tier
                                // rows and so no LINENUM 2 row.
                                if (DateTime.Parse(ls_STARTBILLINGDATE) <= DateTime.Parse(ls_ENDBILLINGDATE))
                                {
                                    //有效期范围内时
                                    decimal _outnums = decimal.Parse(dr["GOODSPFSL_OUT"].ToString().Trim());
                                    // Prices the shipped quantity GOODSPFSL_OUT using the inbound
                                    // record's rates (GID), but stores the tier rows under the
                                    // outbound detail GID_OUT, which is the key the insert below
                                    // joins on.
                                    getWmsRate(sqlTran, ls_STARTBILLINGDATE.Trim(), ls_ENDBILLINGDATE.Trim(), dr["GID"].ToString().Trim(), dr["CUSTOMERNAME"].ToString().Trim(), _outnums, dr["GID_OUT"].ToString().Trim(), 1, strUserID, strShowName, "现有出库重新计算应收仓储费", true, true);
                                }
                            }
                        }


                        // Writes LINENUM 2 rows for owner-paid outbound lines, one per tier row
                        // joined on GID_OUT. The filter on r.CREATEUSER drops outbound rows that
                        // have no tier row of this user. OUTFEE is forced to 0 when isChFee shows
                        // a storage fee already exists for the outbound order; GOODSRKSL and
                        // GOODSSTOCK are 0 and GID_LINK is the outbound order GID.
                        strSql = "insert into [wms_settlement_detail_temp](" +
                                       "[GID],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                       ") " +
                                       " select newid() as GID,i.BLNO,i.CUSTOMNO,i.CONTRACTNO,i.WMSNO,i.OUTBSNO_OUT,i.CUSTOMERNAME,i.STORAGENAME,i.GOODSNAME,i.GOODSMODEL,i.GOODSSTANDARD,i.GOODSGRADE,i.WMSDATE,i.DODATE as DODATE_OUT,i.WMSDAYS,i.STARTBILLINGDATE,i.ENDBILLINGDATE,i.GOODSOUTFEE_OUT,i.GOODSPACK,i.GOODSPACKACTUAL,i.GOODSPACKPFSL_OUT,i.GOODSPACKSTOCK,0 as GOODSRKSL,i.GOODSRKSLACTUAL,i.GOODSPFSL_OUT,0 as GOODSSTOCK,i.CHARGEUNIT,i.REMARK_OUT,isnull(r.FEETYPE,1) as FEETYPE,isnull(r.FEEGRADE,1) as FEEGRADE,isnull(r.FEESCALE,0) as FEESCALE,isnull(r.FEEPRICE,0) as FEEPRICE,isnull(r.STARTBILLINGDATE,i.STARTBILLINGDATE) as STARTBILLINGDATE,isnull(r.ENDBILLINGDATE,i.ENDBILLINGDATE) as ENDBILLINGDATE,isnull(r.FEESCALE,0) as FEESCALE,(case when isChFee<>'0' then 0 else isnull(r.OUTFEE,0) end) as OUTFEE,0,'" + strUserID + "',getdate(),0,'" + strUserID + "',getdate(),'" + strCompanyID + "',2,i.WMS_OUT_GID " +
                                       " from (select *,isChFee=isnull((select top 1 gid from ch_fee where WMSOUTBSNO=VW_WMS_DETAIL_INNER.WMS_OUT_GID and FEENAME='仓储费'),'0') from VW_WMS_DETAIL_INNER where CUSTOMERNAME=ARCLIENTWMSOUT and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail')" + strCondition + strCondition2 + strCondition3 + ") as i LEFT JOIN [wms_settlement_detail_rate_detail_temp] as r on i.GID_OUT=r.ASSOCIATEDNO where isnull(r.FEETYPE,1)=1 and r.CREATEUSER='" + strUserID + "' ORDER BY r.ASSOCIATEDNO,r.FEETYPE,r.FEEGRADE,r.CREATETIME";
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -5;
                        }


                        //增加出库数据  CUSTOMERNAME<>ARCLIENTWMSOUT   
                        strSql = "select *,isChFee=isnull((select top 1 gid from ch_fee where WMSOUTBSNO=VW_WMS_DETAIL_INNER.WMS_OUT_GID and FEENAME='仓储费'),'0') from VW_WMS_DETAIL_INNER where CUSTOMERNAME<>ARCLIENTWMSOUT and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail')" + strCondition + strCondition2 + strCondition3;
                        // Same query as the LINENUM 2 pass but for outbound lines paid by someone
                        // other than the owner; the conditions still test CUSTOMERNAME, so they
                        // select by owner here.
                        DataSet ds2 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSql, null);
                        if (ds2 != null)
                        {
                            string ls_STARTBILLINGDATE, ls_ENDBILLINGDATE;
                            string ls_sql;
                            foreach (DataRow dr in ds2.Tables[0].Rows)
                            {
                                // From here the start and end are resolved exactly as in the
                                // owner-paid loop above.
                                ls_STARTBILLINGDATE = strSTARTBILLINGDATE;
                                ls_ENDBILLINGDATE = strENDBILLINGDATE;

                                //取出出库单最大日期
                                ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["WMS_OUT_GID"].ToString().Trim() + "' and TABLENAME='wms_out' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                // Settlement of the whole outbound order decides the start first.
                                DataSet ds4 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                if (ds4 != null)
                                {
                                    if (ds4.Tables[0].Rows.Count > 0)
                                    {
                                        if (DateTime.Parse(ds4.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(strSTARTBILLINGDATE))
                                        {
                                            ls_STARTBILLINGDATE = DateTime.Parse(ds4.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        // Falls back to the inbound record's settlement when the
                                        // outbound order has none.
                                        ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                        DataSet ds_1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                        if (ds_1 != null)
                                        {
                                            if (ds_1.Tables[0].Rows.Count > 0)
                                            {
                                                if (DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(ls_STARTBILLINGDATE))
                                                {
                                                    ls_STARTBILLINGDATE = DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                                }
                                            }
                                            else
                                            {
                                                // No settlement anywhere: start from the view row's
                                                // STARTBILLINGDATE.
                                                ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    // Null outbound lookup: inbound settlement decides, as in the
                                    // owner-paid loop.
                                    ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                    DataSet ds_1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                    if (ds_1 != null)
                                    {
                                        if (ds_1.Tables[0].Rows.Count > 0)
                                        {
                                            if (DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(ls_STARTBILLINGDATE))
                                            {
                                                ls_STARTBILLINGDATE = DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                    }
                                }

                                // Cuts the end to the row's own ENDBILLINGDATE when that is
                                // earlier.
                                if (DateTime.Parse(dr["ENDBILLINGDATE"].ToString().Trim()) < DateTime.Parse(strENDBILLINGDATE))
                                {
                                    ls_ENDBILLINGDATE = dr["ENDBILLINGDATE"].ToString().Trim();
                                }


                                if (DateTime.Parse(ls_STARTBILLINGDATE) <= DateTime.Parse(ls_ENDBILLINGDATE))
                                {
                                    //有效期范围内时
                                    decimal _outnums = decimal.Parse(dr["GOODSPFSL_OUT"].ToString().Trim());
                                    // getWmsRate first deletes tier rows with the same
                                    // ASSOCIATEDNO and fee type, so pricing an outbound line again
                                    // replaces its tier rows instead of adding duplicates.
                                    getWmsRate(sqlTran, ls_STARTBILLINGDATE.Trim(), ls_ENDBILLINGDATE.Trim(), dr["GID"].ToString().Trim(), dr["CUSTOMERNAME"].ToString().Trim(), _outnums, dr["GID_OUT"].ToString().Trim(), 1, strUserID, strShowName, "现有出库重新计算应收仓储费", true, true);
                                }
                            }
                        }


                        // Writes LINENUM 3 rows for the owner side of outbound lines paid by
                        // another customer: OUTFEE and ARFEE are both 0, and REMARK_OUT gains the
                        // note '由 X 代收仓储费' naming the paying customer. The join, the CREATEUSER
                        // filter and GID_LINK follow the LINENUM 2 insert.
                        strSql = "insert into [wms_settlement_detail_temp](" +
                                       "[GID],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                       ") " +
                                       " select newid() as GID,i.BLNO,i.CUSTOMNO,i.CONTRACTNO,i.WMSNO,i.OUTBSNO_OUT,i.CUSTOMERNAME,i.STORAGENAME,i.GOODSNAME,i.GOODSMODEL,i.GOODSSTANDARD,i.GOODSGRADE,i.WMSDATE,i.DODATE as DODATE_OUT,i.WMSDAYS,i.STARTBILLINGDATE,i.ENDBILLINGDATE,i.GOODSOUTFEE_OUT,i.GOODSPACK,i.GOODSPACKACTUAL,i.GOODSPACKPFSL_OUT,i.GOODSPACKSTOCK,0 as GOODSRKSL,i.GOODSRKSLACTUAL,i.GOODSPFSL_OUT,0 as GOODSSTOCK,i.CHARGEUNIT,(i.REMARK_OUT+'    由 '+i.ARCLIENTWMSOUT+' 代收仓储费；') as REMARK_OUT,isnull(r.FEETYPE,1) as FEETYPE,isnull(r.FEEGRADE,1) as FEEGRADE,isnull(r.FEESCALE,0) as FEESCALE,isnull(r.FEEPRICE,0) as FEEPRICE,isnull(r.STARTBILLINGDATE,i.STARTBILLINGDATE) as STARTBILLINGDATE,isnull(r.ENDBILLINGDATE,i.ENDBILLINGDATE) as ENDBILLINGDATE,isnull(r.FEESCALE,0) as FEESCALE,0,0,'" + strUserID + "',getdate(),0,'" + strUserID + "',getdate(),'" + strCompanyID + "',3,i.WMS_OUT_GID " +
                                       " from (select *,isChFee=isnull((select top 1 gid from ch_fee where WMSOUTBSNO=VW_WMS_DETAIL_INNER.WMS_OUT_GID and FEENAME='仓储费'),'0') from VW_WMS_DETAIL_INNER where CUSTOMERNAME<>ARCLIENTWMSOUT and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail')" + strCondition + strCondition2 + strCondition3 + ") as i LEFT JOIN [wms_settlement_detail_rate_detail_temp] as r on i.GID_OUT=r.ASSOCIATEDNO where isnull(r.FEETYPE,1)=1 and r.CREATEUSER='" + strUserID + "' ORDER BY r.ASSOCIATEDNO,r.FEETYPE,r.FEEGRADE,r.CREATETIME";
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -6;
                        }

                        //增加出库数据ARCLIENTWMSOUT，条件中的客户名称改为代收客户
                        string strCondition_AR = strCondition.Replace("CUSTOMERNAME", "ARCLIENTWMSOUT");
                        // Replace swaps every occurrence of the text CUSTOMERNAME in the three
                        // conditions, so " and CUSTOMERNAME='A'" becomes " and ARCLIENTWMSOUT='A'"
                        // and the same filter now picks lines that customer A pays for; any other
                        // text containing CUSTOMERNAME is rewritten too.
                        string strCondition2_AR = strCondition2.Replace("CUSTOMERNAME", "ARCLIENTWMSOUT");
                        string strCondition3_AR = strCondition3.Replace("CUSTOMERNAME", "ARCLIENTWMSOUT");
                        strSql = "select *,isChFee=isnull((select top 1 gid from ch_fee where WMSOUTBSNO=VW_WMS_DETAIL_INNER.WMS_OUT_GID and FEENAME='仓储费'),'0') from VW_WMS_DETAIL_INNER where CUSTOMERNAME<>ARCLIENTWMSOUT and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail')" + strCondition_AR + strCondition2_AR + strCondition3_AR;
                        // Loads outbound lines paid by a non-owner, selected through the rewritten
                        // payer conditions.
                        DataSet ds20 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSql, null);
                        if (ds20 != null)
                        {
                            string ls_STARTBILLINGDATE, ls_ENDBILLINGDATE;
                            string ls_sql;
                            foreach (DataRow dr in ds20.Tables[0].Rows)
                            {
                                // Start and end resolution repeats the owner-paid loop for the
                                // payer side.
                                ls_STARTBILLINGDATE = strSTARTBILLINGDATE;
                                ls_ENDBILLINGDATE = strENDBILLINGDATE;

                                //取出出库单最大日期
                                ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["WMS_OUT_GID"].ToString().Trim() + "' and TABLENAME='wms_out' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                // Outbound-order settlement first.
                                DataSet ds4 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                if (ds4 != null)
                                {
                                    if (ds4.Tables[0].Rows.Count > 0)
                                    {
                                        if (DateTime.Parse(ds4.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(strSTARTBILLINGDATE))
                                        {
                                            ls_STARTBILLINGDATE = DateTime.Parse(ds4.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        // Then the inbound record's settlement when the outbound
                                        // order has none.
                                        ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                        DataSet ds_1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                        if (ds_1 != null)
                                        {
                                            if (ds_1.Tables[0].Rows.Count > 0)
                                            {
                                                if (DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(ls_STARTBILLINGDATE))
                                                {
                                                    ls_STARTBILLINGDATE = DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                                }
                                            }
                                            else
                                            {
                                                ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    // Null outbound lookup: inbound settlement decides.
                                    ls_sql = "select top 1 * from wms_settlement_date where LINKGID='" + dr["GID"].ToString().Trim() + "' and TABLENAME='wms' and ISDELETE=0 order by ENDBILLINGDATE desc";
                                    DataSet ds_1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, ls_sql, null);
                                    if (ds_1 != null)
                                    {
                                        if (ds_1.Tables[0].Rows.Count > 0)
                                        {
                                            if (DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()) > DateTime.Parse(ls_STARTBILLINGDATE))
                                            {
                                                ls_STARTBILLINGDATE = DateTime.Parse(ds_1.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString().Trim()).AddDays(1).ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                        }
                                    }
                                    else
                                    {
                                        ls_STARTBILLINGDATE = dr["STARTBILLINGDATE"].ToString().Trim();
                                    }
                                }

                                // Row-level end date cut.
                                if (DateTime.Parse(dr["ENDBILLINGDATE"].ToString().Trim()) < DateTime.Parse(strENDBILLINGDATE))
                                {
                                    ls_ENDBILLINGDATE = dr["ENDBILLINGDATE"].ToString().Trim();
                                }


                                if (DateTime.Parse(ls_STARTBILLINGDATE) <= DateTime.Parse(ls_ENDBILLINGDATE))
                                {
                                    //有效期范围内时
                                    decimal _outnums = decimal.Parse(dr["GOODSPFSL_OUT"].ToString().Trim());
                                    // Recomputes the tier rows under GID_OUT; because of the
                                    // delete at the top of getWmsRate, the last computation for an
                                    // outbound line is the one the next insert joins.
                                    getWmsRate(sqlTran, ls_STARTBILLINGDATE.Trim(), ls_ENDBILLINGDATE.Trim(), dr["GID"].ToString().Trim(), dr["CUSTOMERNAME"].ToString().Trim(), _outnums, dr["GID_OUT"].ToString().Trim(), 1, strUserID, strShowName, "现有出库重新计算应收仓储费", true, true);
                                }
                            }
                        }


                        // Writes LINENUM 4 rows for the payer side: the CUSTOMERNAME column is
                        // filled from ARCLIENTWMSOUT, REMARK_OUT gains '代 X 付仓储费' naming the
                        // owner, and OUTFEE follows the LINENUM 2 rule, so the fee is billed to
                        // the payer while the LINENUM 3 row for the owner carries 0.
                        strSql = "insert into [wms_settlement_detail_temp](" +
                                       "[GID],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                       ") " +
                                       " select newid() as GID,i.BLNO,i.CUSTOMNO,i.CONTRACTNO,i.WMSNO,i.OUTBSNO_OUT,i.ARCLIENTWMSOUT,i.STORAGENAME,i.GOODSNAME,i.GOODSMODEL,i.GOODSSTANDARD,i.GOODSGRADE,i.WMSDATE,i.DODATE as DODATE_OUT,i.WMSDAYS,i.STARTBILLINGDATE,i.ENDBILLINGDATE,i.GOODSOUTFEE_OUT,i.GOODSPACK,i.GOODSPACKACTUAL,i.GOODSPACKPFSL_OUT,i.GOODSPACKSTOCK,0 as GOODSRKSL,i.GOODSRKSLACTUAL,i.GOODSPFSL_OUT,0 as GOODSSTOCK,i.CHARGEUNIT,(i.REMARK_OUT+'    代 '+i.CUSTOMERNAME+' 付仓储费；') as REMARK_OUT,isnull(r.FEETYPE,1) as FEETYPE,isnull(r.FEEGRADE,1) as FEEGRADE,isnull(r.FEESCALE,0) as FEESCALE,isnull(r.FEEPRICE,0) as FEEPRICE,isnull(r.STARTBILLINGDATE,i.STARTBILLINGDATE) as STARTBILLINGDATE,isnull(r.ENDBILLINGDATE,i.ENDBILLINGDATE) as ENDBILLINGDATE,isnull(r.FEESCALE,0) as FEESCALE,(case when isChFee<>'0' then 0 else isnull(r.OUTFEE,0) end) as OUTFEE,0,'" + strUserID + "',getdate(),0,'" + strUserID + "',getdate(),'" + strCompanyID + "',4,i.WMS_OUT_GID " +
                                       " from (select *,isChFee=isnull((select top 1 gid from ch_fee where WMSOUTBSNO=VW_WMS_DETAIL_INNER.WMS_OUT_GID and FEENAME='仓储费'),'0') from VW_WMS_DETAIL_INNER where CUSTOMERNAME<>ARCLIENTWMSOUT and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail')" + strCondition_AR + strCondition2_AR + strCondition3_AR + ") as i LEFT JOIN [wms_settlement_detail_rate_detail_temp] as r on i.GID_OUT=r.ASSOCIATEDNO where isnull(r.FEETYPE,1)=1 and r.CREATEUSER='" + strUserID + "' ORDER BY r.ASSOCIATEDNO,r.FEETYPE,r.FEEGRADE,r.CREATETIME";
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -6;
                        }




                        //加入增值服务数据
                        strSql = "update [wms_settlement_detail_temp] set ARFEE=isnull((select sum(isnull(AMOUNT,0)) as AMOUNT from ch_fee where isnull(WMSOUTBSNO,'')=[wms_settlement_detail_temp].GID_LINK and isnull(CUSTOMERNAME,'')=[wms_settlement_detail_temp].CUSTOMERNAME and feename<>'仓储费' and gid not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='ch_fee')),0) where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=2 or LINENUM=3 or LINENUM=4) and FEETYPE=1 and FEEGRADE=1";
                        // Fills ARFEE on outbound rows (LINENUM 2, 3, 4) with the sum of
                        // non-storage ch_fee amounts for the same outbound order and customer that
                        // are not yet recorded as settled (TABLENAME 'ch_fee'). Only rows with
                        // FEETYPE 1 and FEEGRADE 1 receive it, so a line split into several tiers
                        // adds those charges once per line rather than once per tier.
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -8;
                        }

                        //修改出库明细备注
                        strSql = "select * from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=2 or LINENUM=3 or LINENUM=4) and FEETYPE=1 and FEEGRADE=1 and ARFEE<>0";
                        // Selects the rows that received a non-zero ARFEE so their remark can list
                        // which charges it contains.
                        DataSet ds21 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSql, null);
                        if (ds21 != null)
                        {
                            foreach (DataRow dr in ds21.Tables[0].Rows)
                            {

                                strSql = "select * from ch_fee where isnull(WMSOUTBSNO,'')='" + dr["GID_LINK"].ToString().Trim() + "' and isnull(CUSTOMERNAME,'')='" + dr["CUSTOMERNAME"].ToString().Trim() + "' and feename<>'仓储费' and gid not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='ch_fee')";
                                // Repeats the ARFEE filter for one row to list the individual
                                // charges that make up its sum.
                                DataSet ds23 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSql, null);
                                if (ds23 != null)
                                {
                                    string ls_text = "";
                                    // Each fee name is added with a leading '、'; for names X and Y
                                    // the text becomes "、X、Y".
                                    foreach (DataRow dr1 in ds23.Tables[0].Rows)
                                    {
                                        ls_text = ls_text + "、" + dr1["FEENAME"].ToString().Trim();
                                    }
                                    if (ls_text != "")
                                    {
                                        // Substring(1) drops the first separator, giving
                                        // "出库费包含：X、Y；".
                                        ls_text = "出库费包含：" + ls_text.Substring(1) + "；";
                                        // Single quotes in fee names are doubled so the text stays
                                        // one SQL literal; the note is appended after four spaces
                                        // to the existing REMARK_OUT of that row only.
                                        strSql = "update [wms_settlement_detail_temp] set REMARK_OUT=REMARK_OUT+'    " + ls_text.Replace("'", "''") + "' where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and gid='" + dr["GID"].ToString().Trim() + "'";
                                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                                        if (_rows < 0)
                                        {
                                            sqlTran.Rollback();
                                            _result = -8;
                                        }
                                    }
                                }
                            }
                        }



                        // Writes LINENUM 1 inbound summary rows, one per grouped inbound detail
                        // from the view. A row is kept only when its inbound or outbound GID has
                        // tier rows and its WMSNO already appears in an outbound row (LINENUM 2 to
                        // 4), so this insert must run after those. GOODSSTOCK is period outflow
                        // plus current stock from the scratch table, for example 10 shipped this
                        // period and 70 left gives 80; it stays NULL when nothing was ever shipped
                        // (hj_GOODSRKSL equals hj_GOODSSTOCK).
                        strSql = "insert into [wms_settlement_detail_temp](" +
                                "[GID],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[STARTBILLINGDATE_OUT],[GOODSPACK],[GOODSPACKACTUAL],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSSTOCK],[CHARGEUNIT],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                ") " +
                                " select newid() as GID,BLNO,CUSTOMNO,CONTRACTNO,WMSNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSGRADE,WMSDATE,STARTBILLINGDATE,GOODSPACK,GOODSPACKACTUAL,GOODSRKSL,GOODSRKSLACTUAL,GOODSSTOCK=(select isnull((hj_GOODSPFSL_MONTH+hj_GOODSSTOCK),0) as ls_GOODSSTOCK from [" + tableName + "] where GID=VW_WMS_DETAIL_INNER.GID and hj_GOODSRKSL<>hj_GOODSSTOCK),CHARGEUNIT,'" + strUserID + "',getdate(),0,'" + strUserID + "',getdate(),'" + strCompanyID + "',1,GID from VW_WMS_DETAIL_INNER  where 1=1 and NID not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='wms_out_detail') and (gid in (select ASSOCIATEDNO from wms_settlement_detail_rate_detail_temp) or WMS_OUT_GID in (select ASSOCIATEDNO from wms_settlement_detail_rate_detail_temp)) and WMSNO in (select WMSNO from wms_settlement_detail_temp where WMSNO=VW_WMS_DETAIL_INNER.WMSNO and (LINENUM=2 or LINENUM=3 or LINENUM=4))" + strCondition + strCondition2 + strCondition3 +
                            " group by GID,BLNO,CUSTOMNO,CONTRACTNO,WMSNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSGRADE,WMSDATE,STARTBILLINGDATE,GOODSPACK,GOODSPACKACTUAL,GOODSRKSL,GOODSRKSLACTUAL,CHARGEUNIT";
                        _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, null);
                        if (_rows < 0)
                        {
                            sqlTran.Rollback();
                            _result = -7;
                        }

                        // All temp rows of this run become visible together with this commit.
                        _result = 1;
                        sqlTran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any exception rolls back every change of this run, including the scratch
                        // table and the tier rows, and is passed on to the caller; the drop and
                        // result query after the finally block then never run.
                        _result = -8;
                        sqlTran.Rollback();
                        _result = -9;
                        throw ex;
                    }
                    #endregion
                    #endregion
                }
                finally
                {
                    // Runs on both success and failure; after this point the transaction cannot be
                    // used.
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
                //删除临时表
                T_ALL_DA dal = new T_ALL_DA();
                // The scratch table is dropped on a separate connection after commit; its tier and
                // detail data already live in the temp tables.
                string sql1 = "DROP TABLE [" + tableName + "]";
                bool boolDAL = DataAccess.SqlHelper.ExecuteSqlCommand(DataAccess.SqlHelper.ConnectionStringLocalTransaction, sql1);

                //查询结果
                string strSql1 = "SELECT newid() as GID,DUIGID,DUINO,BLNO,CUSTOMNO,CONTRACTNO,CUSTOMERNAME,GOODSNAME FROM [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' group by DUIGID,DUINO,BLNO,CUSTOMNO,CONTRACTNO,CUSTOMERNAME,GOODSNAME,CREATEUSER,CORPID";
                // The returned list has one row per statement, BL, customer and goods name from
                // this user's temp rows; newid() gives every result row a fresh GID on each call,
                // so the IDs are not stable between calls.
                string orderstr = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(orderstr))
                {
                    strSql1 += " order by " + orderstr;
                }
                else
                {
                    // Default order is by BL and then customer.
                    strSql1 += " order by BLNO,CUSTOMERNAME";
                }
                return SetFeeData(strSql1);
            }
        }

        /// <summary>
        /// Maps the eight header columns; both GetFeeDataList and GetDataDetailListEdit pass
        /// queries that must return exactly these names, or the reader index throws.
        /// </summary>
        private static List<RptWmsSettlementDetailEntity> SetFeeData(string strSql)
        {
            List<RptWmsSettlementDetailEntity> liModel = new List<RptWmsSettlementDetailEntity>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                RptWmsSettlementDetailEntity model;
                while (rdr.Read())
                {
                    model = new RptWmsSettlementDetailEntity();
                    model.GID = Convert.ToString(rdr["GID"]);
                    model.DUIGID = Convert.ToString(rdr["DUIGID"]);
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.BLNO = Convert.ToString(rdr["BLNO"]);
                    model.CUSTOMNO = Convert.ToString(rdr["CUSTOMNO"]);
                    model.CONTRACTNO = Convert.ToString(rdr["CONTRACTNO"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.GOODSNAME = Convert.ToString(rdr["GOODSNAME"]);

                    liModel.Add(model);
                }
                rdr.Close();
            }
            return liModel;
        }
        #endregion


        #region 保存计算费用结果
        /// <summary>
        /// 添加or更新
        /// </summary>
        /// <param name="model">泛型</param>
        /// <param name="condition">条件</param>
        /// <param name="strUserID">用户id</param>
        /// <returns>保存结果</returns>
        public static DBResult Save(RptWmsSettlementListEntity model, string condition, string strUserID, string strCompanyID)
        {
            // Saves the computed temp rows as one statement for the customer in the model: header,
            // detail copies and billed-date markers, all in one transaction; condition is raw SQL
            // that must begin with " and" when not empty.
            DBResult _result = new DBResult();
            // A null model is rejected before any connection is opened.
            if (model == null)
            {
                _result.Success = false;
                _result.Message = "没有输入任何需要修改的数据";
                return _result;
            }
            List<ModelObjectBase> lisModule = new List<ModelObjectBase>();
            lisModule.Add(model);

            Database db = DatabaseFactory.CreateDatabase();
            // The header and all copies commit or roll back together, so a statement never exists
            // without its detail and date markers.
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //保存结算对账单主表
                    string strSql = "insert into wms_settlement_list(GID,DUINO,CUSTOMERNAME,{0}{2}REMARK,CORPID,CREATEUSER,CREATETIME,ISMAKEOUT,MAKEOUTUSER,MAKEOUTTIME) values (@GID,@DUINO,@CUSTOMERNAME,{1}{3}@REMARK,@CORPID,@CREATEUSER,getdate(),@ISMAKEOUT,@MAKEOUTUSER,getdate())";
                    // Sizes follow the target columns; a CUSTOMERNAME longer than 20 characters
                    // does not fit the parameter declared here.
                    SqlParameter[] _params ={
					new SqlParameter("@GID",SqlDbType.VarChar,36),
					new SqlParameter("@DUINO",SqlDbType.VarChar,100),
					new SqlParameter("@CUSTOMERNAME",SqlDbType.VarChar,20),
					new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
					new SqlParameter("@CORPID",SqlDbType.VarChar,36),
					new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
					new SqlParameter("@ISMAKEOUT",SqlDbType.Bit,1),
					new SqlParameter("@MAKEOUTUSER",SqlDbType.VarChar,36),
				};
                    _params[0].Value = model.GID;
                    _params[1].Value = model.DUINO;
                    _params[2].Value = model.CUSTOMERNAME;
                    _params[3].Value = model.REMARK;
                    _params[4].Value = strCompanyID;
                    // The saving user is stored both as creator and as make-out user, and
                    // ISMAKEOUT starts as false.
                    _params[5].Value = strUserID;
                    _params[6].Value = false;
                    _params[7].Value = strUserID;

                    // A billing date whose text contains "0001" is treated as not supplied: its
                    // column name and value both become empty strings, so the column is left out
                    // of the header insert. The quoted value with its trailing comma is reused in
                    // the date-marker inserts below.
                    string ls_STARTBILLINGDATE = model.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.STARTBILLINGDATE.ToString() + "',";
                    string ls_STARTBILLINGDATE1 = model.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATE,";
                    string ls_ENDBILLINGDATE = model.ENDBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.ENDBILLINGDATE.ToString() + "',";
                    string ls_ENDBILLINGDATE1 = model.ENDBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATE,";

                    // Placeholders {0}{2} receive the column names and {1}{3} the values, keeping
                    // both lists in the same order.
                    strSql = string.Format(strSql, ls_STARTBILLINGDATE1, ls_STARTBILLINGDATE, ls_ENDBILLINGDATE1, ls_ENDBILLINGDATE);
                    int _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql.ToString(), _params);

                    //保存费用信息表
                    strSql = "insert into wms_settlement_detail([GID],[DUIGID],[DUINO],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                    ") " +
                                    " select [GID],'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as [DUINO],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],getdate(),[ISMAKEOUT],[MAKEOUTUSER],getdate(),[CORPID],[LINENUM],[GID_LINK] from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "'" + condition;
                    // Copies the temp rows of this user and company into the permanent detail
                    // table, keeping the temp GID and stamping the new statement's GID as DUIGID
                    // and its number as DUINO; CREATETIME and MAKEOUTTIME are reset to now.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql.ToString(), null);


                    //保存计费日期表
                    strSql = "insert into wms_settlement_date([GID],[DUIGID],[DUINO],[LINKGID],[TABLENAME],[STARTBILLINGDATE],[ENDBILLINGDATE],[CREATEUSER],[CREATETIME]" +
                                      ") " +
                                       " select newid() as GID,'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as DUINO,GID_LINK as LINKGID,'wms' as TABLENAME," + ls_STARTBILLINGDATE + ls_ENDBILLINGDATE + "CREATEUSER,getdate() from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=1 or LINENUM=5) " + condition + " group by LINENUM,GID_LINK,CREATEUSER,CORPID";
                    // Records one billed range per inbound key and line kind (LINENUM 1 or 5)
                    // under TABLENAME 'wms', using the statement's header dates; GetFeeDataList
                    // reads these to start the next run after this range.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql.ToString(), null);

                    strSql = "insert into wms_settlement_date([GID],[DUIGID],[DUINO],[LINKGID],[TABLENAME],[STARTBILLINGDATE],[ENDBILLINGDATE],[CREATEUSER],[CREATETIME]" +
                                      ") " +
                                       " select newid() as GID,'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as DUINO,GID_LINK as LINKGID,'wms_out' as TABLENAME," + ls_STARTBILLINGDATE + ls_ENDBILLINGDATE + "CREATEUSER,getdate() from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=2 or LINENUM=3 or LINENUM=4) " + condition + " group by LINENUM,GID_LINK,CREATEUSER,CORPID";
                    // Records the billed range for each outbound order on LINENUM 2 to 4 under
                    // TABLENAME 'wms_out', which the outbound loops of GetFeeDataList read first.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql.ToString(), null);

                    strSql = "insert into wms_settlement_date([GID],[DUIGID],[DUINO],[LINKGID],[TABLENAME],[STARTBILLINGDATE],[ENDBILLINGDATE],[CREATEUSER],[CREATETIME]" +
                                      ") " +
                                       " select newid() as GID,'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as DUINO,GID as LINKGID,'ch_fee' as TABLENAME," + ls_STARTBILLINGDATE + ls_ENDBILLINGDATE + "'" + strUserID + "' as CREATEUSER,getdate() from ch_fee where isnull(WMSOUTBSNO,'') in (select GID_LINK from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=2 or LINENUM=3 or LINENUM=4) " + condition + ") and (FEESTATUS<>9 or FEESTATUS<>8)";
                    // Marks every ch_fee row linked to the saved outbound orders as settled
                    // (TABLENAME 'ch_fee'), which removes them from later ARFEE sums and from
                    // GetFeeDetailList.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql.ToString(), null);

                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure undoes all inserts and returns a generic message; the exception
                    // itself is not passed on.
                    sqlTran.Rollback();
                    _result.Success = false;
                    _result.Message = "保存出现错误，请重试或联系系统管理员";
                    return _result;
                }
                finally
                {
                    // Always closes the connection and disposes the transaction, including after
                    // the early return in catch.
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
            }
            _result.Success = true;
            _result.Message = "保存成功";
            return _result;
        }

        /// <summary>
        /// 添加or更新
        /// </summary>
        /// <param name="opstatus">操作状态</param>
        /// <param name="data">数据</param>
        /// <param name="condition">条件</param>
        /// <param name="strUserID">用户id</param>
        /// <returns>保存结果</returns>
        public static DBResult Save(string opstatus, string data, string condition, string strUserID, string strCompanyID)
        {
            // Saves the filtered temp rows as one statement per customer: for each distinct
            // CUSTOMERNAME the header, detail copies and date markers are written with that
            // customer's own statement GID and number, all inside one transaction.
            DBResult _result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            //先区分是哪个客户名称
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Lists the distinct customers present in this user's filtered temp rows; each
                    // becomes its own statement.
                    string strSQL1 = "select CUSTOMERNAME from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "'" + condition + " group by CUSTOMERNAME";
                    DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strSQL1, null);
                    if (ds != null)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // Extra filter appended to every temp query in this iteration so a
                            // statement only takes its own customer's rows.
                            string strINSERT = " and CUSTOMERNAME='" + dr["CUSTOMERNAME"].ToString().Trim() + "'";


                            // The JSON is deserialized again for each customer, so the fields set
                            // below do not carry over from the previous customer's statement.
                            RptWmsSettlementListEntity model = JsonConvert.Deserialize<RptWmsSettlementListEntity>(data);
                            if (opstatus == "add")
                            {
                                // A new statement ID is "WMSD" plus 32 hex digits from a GUID.
                                model.GID = "WMSD" + System.Guid.NewGuid().ToString().Replace("-", "");
                                // Takes the next statement number from PubSysDAL.GetBillNo; each
                                // customer in the loop gets its own number.
                                model.DUINO = PubSysDAL.GetBillNo("0302");
                                model.CUSTOMERNAME = dr["CUSTOMERNAME"].ToString().Trim();
                                model.CREATEUSER = strUserID;
                                model.CREATETIME = DateTime.Now;
                                model.DbOperationType = DbOperationType.Add;
                            }
                            else if (opstatus == "edit")
                            {
                                // Only DbOperationType changes for edit and any other status; the
                                // statements below are the same inserts for every status.
                                model.DbOperationType = DbOperationType.Modify;
                            }
                            else
                            {
                                model.DbOperationType = DbOperationType.Delete;
                            }




                            if (model == null)
                            {
                                _result.Success = false;
                                _result.Message = "没有输入任何需要修改的数据";
                            }
                            List<ModelObjectBase> lisModule = new List<ModelObjectBase>();
                            lisModule.Add(model);





                            //保存结算对账单主表
                            strSQL1 = "insert into wms_settlement_list(GID,DUINO,CUSTOMERNAME,{0}{2}REMARK,CORPID,CREATEUSER,CREATETIME,ISMAKEOUT,MAKEOUTUSER,MAKEOUTTIME) values (@GID,@DUINO,@CUSTOMERNAME,{1}{3}@REMARK,@CORPID,@CREATEUSER,getdate(),@ISMAKEOUT,@MAKEOUTUSER,getdate())";
                            SqlParameter[] _params ={
					                new SqlParameter("@GID",SqlDbType.VarChar,36),
					                new SqlParameter("@DUINO",SqlDbType.VarChar,100),
					                new SqlParameter("@CUSTOMERNAME",SqlDbType.VarChar,20),
					                new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
					                new SqlParameter("@CORPID",SqlDbType.VarChar,36),
					                new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
					                new SqlParameter("@ISMAKEOUT",SqlDbType.Bit,1),
					                new SqlParameter("@MAKEOUTUSER",SqlDbType.VarChar,36),
				                };
                            _params[0].Value = model.GID;
                            _params[1].Value = model.DUINO;
                            _params[2].Value = model.CUSTOMERNAME;
                            _params[3].Value = model.REMARK;
                            _params[4].Value = strCompanyID;
                            _params[5].Value = strUserID;
                            _params[6].Value = false;
                            _params[7].Value = strUserID;

                            // Same rule as the single-customer Save: date text containing "0001"
                            // drops the column and its value from the header insert.
                            string ls_STARTBILLINGDATE = model.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.STARTBILLINGDATE.ToString() + "',";
                            string ls_STARTBILLINGDATE1 = model.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATE,";
                            string ls_ENDBILLINGDATE = model.ENDBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.ENDBILLINGDATE.ToString() + "',";
                            string ls_ENDBILLINGDATE1 = model.ENDBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATE,";

                            strSQL1 = string.Format(strSQL1, ls_STARTBILLINGDATE1, ls_STARTBILLINGDATE, ls_ENDBILLINGDATE1, ls_ENDBILLINGDATE);
                            // Inserts this customer's header with the parameters above and the
                            // formatted date columns.
                            int _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSQL1.ToString(), _params);



                            //保存费用信息表
                            strSQL1 = "insert into wms_settlement_detail([GID],[DUIGID],[DUINO],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],[CREATETIME],[ISMAKEOUT],[MAKEOUTUSER],[MAKEOUTTIME],[CORPID],[LINENUM],[GID_LINK]" +
                                    ") " +
                                    " select [GID],'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as [DUINO],[BLNO],[CUSTOMNO],[CONTRACTNO],[WMSNO],[OUTBSNO],[CUSTOMERNAME],[STORAGENAME],[GOODSNAME],[GOODSMODEL],[GOODSSTANDARD],[GOODSGRADE],[WMSDATE],[DODATE],[WMSDAYS],[STARTBILLINGDATE_OUT],[ENDBILLINGDATE_OUT],[GOODSOUTFEE],[GOODSPACK],[GOODSPACKACTUAL],[GOODSPACKPFSL],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSRKSLACTUAL],[GOODSPFSL],[GOODSSTOCK],[CHARGEUNIT],[REMARK_OUT],[FEETYPE],[FEEGRADE],[FEESCALE],[FEEPRICE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[OUTFEE],[ARFEE],[CREATEUSER],getdate(),[ISMAKEOUT],[MAKEOUTUSER],getdate(),[CORPID],[LINENUM],[GID_LINK] from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "'" + condition + strINSERT;
                            // Copies only this customer's temp rows (condition plus strINSERT)
                            // under the new statement GID and number.
                            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSQL1.ToString(), null);


                            //保存计费日期表
                            strSQL1 = "insert into wms_settlement_date([GID],[DUIGID],[DUINO],[LINKGID],[TABLENAME],[STARTBILLINGDATE],[ENDBILLINGDATE],[CREATEUSER],[CREATETIME]" +
                                              ") " +
                                               " select newid() as GID,'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as DUINO,GID_LINK as LINKGID,'wms' as TABLENAME," + ls_STARTBILLINGDATE + ls_ENDBILLINGDATE + "CREATEUSER,getdate() from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=1 or LINENUM=5) " + condition + strINSERT + " group by LINENUM,GID_LINK,CREATEUSER,CORPID";
                            // Billed range per inbound key for this customer's LINENUM 1 and 5
                            // rows, TABLENAME 'wms'.
                            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSQL1.ToString(), null);

                            strSQL1 = "insert into wms_settlement_date([GID],[DUIGID],[DUINO],[LINKGID],[TABLENAME],[STARTBILLINGDATE],[ENDBILLINGDATE],[CREATEUSER],[CREATETIME]" +
                                              ") " +
                                               " select newid() as GID,'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as DUINO,GID_LINK as LINKGID,'wms_out' as TABLENAME," + ls_STARTBILLINGDATE + ls_ENDBILLINGDATE + "CREATEUSER,getdate() from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=2 or LINENUM=3 or LINENUM=4) " + condition + strINSERT + " group by LINENUM,GID_LINK,CREATEUSER,CORPID";
                            // Billed range per outbound order for this customer's LINENUM 2 to 4
                            // rows, TABLENAME 'wms_out'.
                            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSQL1.ToString(), null);

                            strSQL1 = "insert into wms_settlement_date([GID],[DUIGID],[DUINO],[LINKGID],[TABLENAME],[STARTBILLINGDATE],[ENDBILLINGDATE],[CREATEUSER],[CREATETIME]" +
                                              ") " +
                                               " select newid() as GID,'" + model.GID.ToString().Trim() + "' as DUIGID,'" + model.DUINO.ToString().Trim() + "' as DUINO,GID as LINKGID,'ch_fee' as TABLENAME," + ls_STARTBILLINGDATE + ls_ENDBILLINGDATE + "'" + strUserID + "' as CREATEUSER,getdate() from ch_fee where isnull(WMSOUTBSNO,'') in (select GID_LINK from [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "' and (LINENUM=2 or LINENUM=3 or LINENUM=4) " + condition + strINSERT + ") and (FEESTATUS<>9 or FEESTATUS<>8)";
                            // Marks ch_fee rows of this customer's outbound orders as settled
                            // under this statement.
                            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSQL1.ToString(), null);
                        }
                    }

                    // One commit covers all customers, so either every statement is saved or none
                    // is.
                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    // A failure for any customer rolls back the statements of all customers
                    // written so far.
                    sqlTran.Rollback();
                    _result.Success = false;
                    _result.Message = "保存出现错误，请重试或联系系统管理员";
                    return _result;
                }
                finally
                {
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
            }
            _result.Success = true;
            _result.Message = "保存成功";
            return _result;
        }

        /// <summary>
        /// Lists ch_fee rows not yet marked settled through wms_settlement_date; strCondition is
        /// appended directly, so it must start with " and" or another clause that fits after the
        /// subquery.
        /// </summary>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {

            string strSql = "SELECT * from ch_fee where gid not in (select LINKGID from wms_settlement_date where ISDELETE=0 and TABLENAME='ch_fee')";

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql += strCondition;
            }


            return SetFeeDetailData(strSql);
        }
        /// <summary>
        /// Maps fee rows for display, turning numeric status and type codes into the Chinese labels
        /// below.
        /// </summary>
        private static List<ChFeeDetail> SetFeeDetailData(string strSql)
        {
            List<ChFeeDetail> liModel = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql))
            {

                ChFeeDetail model;
                while (rdr.Read())
                {
                    model = new ChFeeDetail();
                    model.GID = Convert.ToString(rdr["GID"]);
                    // Status codes 0 to 9 each map to one label; any other value leaves FEESTATUS
                    // unset on the model.
                    if (Convert.ToString(rdr["FEESTATUS"]) == "0")
                    {
                        model.FEESTATUS = "审核通过";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "1")
                    {
                        model.FEESTATUS = "录入状态";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "2")
                    {
                        model.FEESTATUS = "提交审核";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "3")
                    {
                        model.FEESTATUS = "申请修改";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "4")
                    {
                        model.FEESTATUS = "申请删除";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "5")
                    {
                        model.FEESTATUS = "取消申请";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "6")
                    {
                        model.FEESTATUS = "驳回提交";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "7")
                    {
                        model.FEESTATUS = "驳回申请";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "8")
                    {
                        model.FEESTATUS = "部分结算";
                    }
                    else if (Convert.ToString(rdr["FEESTATUS"]) == "9")
                    {
                        model.FEESTATUS = "结算完毕";
                    }
                    // FEETYPE 1 is shown as '收' and every other value as '付'.
                    if (Convert.ToString(rdr["FEETYPE"]) == "1")
                    {
                        model.FEETYPE = "收";
                    }
                    else
                    {
                        model.FEETYPE = "付";
                    }
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.FEENAME = Convert.ToString(rdr["FEENAME"]);
                    // AMOUNT, SETTLEMENT and EXCHANGERATE must be non-null, because
                    // Convert.ToDecimal throws on DBNull.
                    model.AMOUNT = Convert.ToDecimal(rdr["AMOUNT"]);
                    model.CURRENCY = Convert.ToString(rdr["CURRENCY"]);
                    model.SETTLEMENT = Convert.ToDecimal(rdr["SETTLEMENT"]);
                    model.EXCHANGERATE = Convert.ToDecimal(rdr["EXCHANGERATE"]);


                    liModel.Add(model);
                }
                rdr.Close();
            }
            return liModel;
        }

        /// <summary>
        /// 此方法仅用于下部页面
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static List<RptWmsSettlementDetailEntity> GetMblnoDetailList(string strCondition, string strUserID, string strCompanyID, string sort = null)
        {

            // Reads this user's temp detail rows for the lower grid after GetFeeDataList;
            // strCondition is appended directly and must start with " and" when present. Dates
            // pass through dbo.trimdate before display.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,BLNO,CUSTOMNO,CONTRACTNO,WMSNO,OUTBSNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSGRADE,dbo.trimdate(WMSDATE) as WMSDATE,dbo.trimdate(DODATE) as DODATE,WMSDAYS,dbo.trimdate(STARTBILLINGDATE_OUT) as STARTBILLINGDATE_OUT,dbo.trimdate(ENDBILLINGDATE_OUT) as ENDBILLINGDATE_OUT,GOODSOUTFEE,GOODSPACK,GOODSPACKACTUAL,GOODSPACKPFSL,GOODSPACKSTOCK,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL,GOODSSTOCK,CHARGEUNIT,REMARK_OUT,FEETYPE,FEEGRADE,FEESCALE,FEEPRICE,dbo.trimdate(STARTBILLINGDATE) as STARTBILLINGDATE,dbo.trimdate(ENDBILLINGDATE) as ENDBILLINGDATE,FEEDAYS,OUTFEE,[ARFEE],CREATEUSER,CREATETIME,ISMAKEOUT,MAKEOUTUSER,MAKEOUTTIME,CORPID,LINENUM,GID_LINK FROM [wms_settlement_detail_temp] where CREATEUSER='" + strUserID + "' and CORPID='" + strCompanyID + "'" + strCondition);

            string orderstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstr))
            {
                strSql.Append(" order by " + orderstr);
            }
            else
            {
                // Default order groups each customer and BL, lists LINENUM 1 before outbound lines
                // and stock, and keeps a line's tiers in date and grade order.
                strSql.Append(" order by CUSTOMERNAME,BLNO,WMSNO,LINENUM,OUTBSNO,STARTBILLINGDATE,FEEGRADE");
            }

            // Shares the mapper with GetMblnoDetailListEdit, so both queries must return the same
            // column names.
            return SetMblnoDetailData(strSql);
        }
        /// <summary>
        /// Maps full detail rows from the temp or permanent detail table; every numeric column read
        /// with Convert.ToInt32, ToDecimal or ToBoolean must be non-null, because those conversions
        /// throw on DBNull.
        /// </summary>
        private static List<RptWmsSettlementDetailEntity> SetMblnoDetailData(StringBuilder strSql)
        {
            List<RptWmsSettlementDetailEntity> liModel = new List<RptWmsSettlementDetailEntity>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                RptWmsSettlementDetailEntity model;
                while (rdr.Read())
                {
                    model = new RptWmsSettlementDetailEntity();
                    model.GID = Convert.ToString(rdr["GID"]);
                    model.WMSNO = Convert.ToString(rdr["WMSNO"]);
                    model.OUTBSNO = Convert.ToString(rdr["OUTBSNO"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.STORAGENAME = Convert.ToString(rdr["STORAGENAME"]);
                    model.GOODSNAME = Convert.ToString(rdr["GOODSNAME"]);
                    model.GOODSMODEL = Convert.ToString(rdr["GOODSMODEL"]);
                    model.GOODSSTANDARD = Convert.ToString(rdr["GOODSSTANDARD"]);
                    model.GOODSGRADE = Convert.ToString(rdr["GOODSGRADE"]);
                    model.WMSDATE = Convert.ToString(rdr["WMSDATE"]);
                    model.DODATE = Convert.ToString(rdr["DODATE"]);
                    model.WMSDAYS = Convert.ToInt32(rdr["WMSDAYS"]);
                    model.STARTBILLINGDATE_OUT = Convert.ToString(rdr["STARTBILLINGDATE_OUT"]);
                    model.ENDBILLINGDATE_OUT = Convert.ToString(rdr["ENDBILLINGDATE_OUT"]);
                    model.GOODSOUTFEE = Convert.ToDecimal(rdr["GOODSOUTFEE"]);
                    model.GOODSPACK = Convert.ToDecimal(rdr["GOODSPACK"]);
                    model.GOODSPACKACTUAL = Convert.ToDecimal(rdr["GOODSPACKACTUAL"]);
                    model.GOODSPACKPFSL = Convert.ToDecimal(rdr["GOODSPACKPFSL"]);
                    model.GOODSPACKSTOCK = Convert.ToDecimal(rdr["GOODSPACKSTOCK"]);
                    model.GOODSRKSL = Convert.ToDecimal(rdr["GOODSRKSL"]);
                    model.GOODSRKSLACTUAL = Convert.ToDecimal(rdr["GOODSRKSLACTUAL"]);
                    model.GOODSPFSL = Convert.ToDecimal(rdr["GOODSPFSL"]);
                    model.GOODSSTOCK = Convert.ToDecimal(rdr["GOODSSTOCK"]);
                    model.CHARGEUNIT = Convert.ToString(rdr["CHARGEUNIT"]);
                    model.REMARK_OUT = Convert.ToString(rdr["REMARK_OUT"]);
                    model.FEETYPE = Convert.ToInt32(rdr["FEETYPE"]);
                    model.FEEGRADE = Convert.ToInt32(rdr["FEEGRADE"]);
                    model.FEESCALE = Convert.ToInt32(rdr["FEESCALE"]);
                    model.FEEPRICE = Convert.ToDecimal(rdr["FEEPRICE"]);
                    model.STARTBILLINGDATE = Convert.ToString(rdr["STARTBILLINGDATE"]);
                    model.ENDBILLINGDATE = Convert.ToString(rdr["ENDBILLINGDATE"]);
                    model.FEEDAYS = Convert.ToInt32(rdr["FEEDAYS"]);
                    model.OUTFEE = Convert.ToDecimal(rdr["OUTFEE"]);
                    model.ARFEE = Convert.ToDecimal(rdr["ARFEE"]);
                    model.CREATEUSER = Convert.ToString(rdr["CREATEUSER"]);
                    if (rdr["CREATETIME"] != DBNull.Value)
                        model.MAKEOUTTIME = Convert.ToDateTime(rdr["CREATETIME"]);
                    model.ISMAKEOUT = Convert.ToBoolean(rdr["ISMAKEOUT"]);
                    model.MAKEOUTUSER = Convert.ToString(rdr["MAKEOUTUSER"]);
                    if (rdr["MAKEOUTTIME"] != DBNull.Value)
                        model.MAKEOUTTIME = Convert.ToDateTime(rdr["MAKEOUTTIME"]);
                    model.CORPID = Convert.ToString(rdr["CORPID"]);
                    model.LINENUM = Convert.ToInt32(rdr["LINENUM"]);
                    model.GID_LINK = Convert.ToString(rdr["GID_LINK"]);

                    liModel.Add(model);
                }
                rdr.Close();
            }
            return liModel;
        }
        /// <summary>
        /// 此方法仅用于编辑
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static List<RptWmsSettlementDetailEntity> GetMblnoDetailListEdit(string strCondition, string strUserID, string strCompanyID, string sort = null)
        {

            // Same column list as GetMblnoDetailList but read from the permanent detail table for
            // one company, skipping soft-deleted rows; strCondition is appended directly and must
            // start with " and".
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,BLNO,CUSTOMNO,CONTRACTNO,WMSNO,OUTBSNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL," +
                           "GOODSSTANDARD,GOODSGRADE,dbo.trimdate(WMSDATE) as WMSDATE,dbo.trimdate(DODATE) as DODATE,WMSDAYS,dbo.trimdate(STARTBILLINGDATE_OUT) as STARTBILLINGDATE_OUT,dbo.trimdate(ENDBILLINGDATE_OUT) as ENDBILLINGDATE_OUT,GOODSOUTFEE,GOODSPACK,GOODSPACKACTUAL,GOODSPACKPFSL,GOODSPACKSTOCK," +
                           "GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL,GOODSSTOCK,CHARGEUNIT,REMARK_OUT,FEETYPE,FEEGRADE,FEESCALE,FEEPRICE,dbo.trimdate(STARTBILLINGDATE) as STARTBILLINGDATE,dbo.trimdate(ENDBILLINGDATE) as ENDBILLINGDATE,FEEDAYS,OUTFEE,[ARFEE]," +
                           "CREATEUSER,CREATETIME,ISMAKEOUT,MAKEOUTUSER,MAKEOUTTIME,CORPID,LINENUM,GID_LINK FROM wms_settlement_detail where CORPID='" + strCompanyID + "' and ISDELETE=0" + strCondition);

            string orderstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstr))
            {
                strSql.Append(" order by " + orderstr);
            }
            else
            {
                strSql.Append(" order by CUSTOMERNAME,BLNO,WMSNO,LINENUM,OUTBSNO,STARTBILLINGDATE,FEEGRADE");
            }

            return SetMblnoDetailData(strSql);
        }

        /// <summary>
        /// 此方法仅用于列表页面
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static List<RptWmsSettlementDetailEntity> GetDataDetailListEdit(string strCondition, string strUserID, string strCompanyID, string sort = null)
        {


            // Lists saved statements grouped by statement, BL, customer and goods name; unlike
            // most readers here, strCondition is a bare predicate that this method prefixes with "
            // and ".
            string strSql = "SELECT newid() as GID,DUIGID,DUINO,BLNO,CUSTOMNO,CONTRACTNO,CUSTOMERNAME,GOODSNAME FROM wms_settlement_detail where CORPID='" + strCompanyID + "' and ISDELETE=0";
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql = strSql + " and " + strCondition;
            }

            strSql += "group by DUIGID,DUINO,BLNO,CUSTOMNO,CONTRACTNO,CUSTOMERNAME,GOODSNAME,CREATEUSER,CORPID,ISDELETE";
            string orderstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstr))
            {
                strSql = strSql + " order by " + orderstr;
            }
            else
            {
                strSql += " order by BLNO,CUSTOMERNAME";
            }

            // Reuses the header mapper from GetFeeDataList, so the columns selected above must
            // match its eight names.
            return SetFeeData(strSql);
        }


        /// <summary>
        /// 此方法仅用于列表页面
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static List<RptWmsSettlementDetailEntity> GetDataListSum(string tablename, string condition, string strUserID, string strCompanyID, string hjname)
        {

            // Returns one total row per creator, company and statement from the table named by the
            // caller, with hjname shown in the customer column; tier fees of 10 and 5 give OUTFEE
            // 15. The table must have CORPID and ISDELETE columns, and condition must start with "
            // and".
            string strSql = "SELECT newid() as GID, '" + hjname + "'as CUSTOMERNAME, isnull(sum(OUTFEE),0) as OUTFEE, isnull(sum(ARFEE),0) as ARFEE FROM " + tablename + " where CORPID='" + strCompanyID + "' and ISDELETE=0 " + condition + " group by CREATEUSER,CORPID,DUIGID";

            return SetDataSum(strSql);
        }

        /// <summary>
        /// Maps only GID, CUSTOMERNAME, OUTFEE and ARFEE; the sums come back non-null because the
        /// query wraps them in isnull.
        /// </summary>
        public static List<RptWmsSettlementDetailEntity> SetDataSum(string strSql)
        {
            List<RptWmsSettlementDetailEntity> liModel = new List<RptWmsSettlementDetailEntity>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql))
            {

                RptWmsSettlementDetailEntity model;
                while (rdr.Read())
                {
                    model = new RptWmsSettlementDetailEntity();

                    model.GID = Convert.ToString(rdr["GID"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.OUTFEE = Convert.ToDecimal(rdr["OUTFEE"]);
                    model.ARFEE = Convert.ToDecimal(rdr["ARFEE"]);


                    liModel.Add(model);
                }
                rdr.Close();
            }
            return liModel;
        }
        #endregion

        #region  删除
        /// <summary>
        /// Soft-deletes whole statements and physically deletes their posted fees, after checking
        /// that no fee is invoiced or booked and no later statement has used the same BLs.
        /// </summary>
        public static DBResult Delete_Main(string gids, string strUserID, string strCompanyID)
        {
            DBResult _result = new DBResult();
            // An empty ID list returns a failure before any database work; a null list throws
            // here.
            if (gids.Trim() == "")
            {
                _result.Success = false;
                _result.Message = "没有输入任何需要修改的数据";
                return _result;
            }
            // Turns "a,b" into "'a','b'" for IN lists, doubling any single quote inside an ID.
            gids = "'" + gids.Trim().Replace("'", "''").Replace(",", "','") + "'";

            Database db = DatabaseFactory.CreateDatabase();
            //判断是否可以删除费用
            //条件：出库费内所有费用都不允许为发票或已开发票的费用，或是已审核的费用
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //判断条件
                    string strAudit = "0";
                    T_ALL_DA dal = new T_ALL_DA();
                    // Counts posted fees of these statements (setislock stores the statement GID
                    // in WMSOUTBSNO) that are invoiced, audited, carry an ORDERINVOICE amount or
                    // debit number, or have any status other than 1; a count other than "0" blocks
                    // the delete.
                    string sql = "select count(gid) nums from ch_fee where WMSOUTBSNO in (" + gids + ") and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or FEESTATUS<>1)";
                    strAudit = dal.GetStrSQL("nums", sql);
                    if (strAudit.Trim() == "0")
                    {
                        //手续费账页也不允许删除
                        sql = "select count(gid) nums from ch_fee_do where feeid in (select gid from ch_fee where WMSOUTBSNO in (" + gids + "))";
                        // Any ch_fee_do row that references one of these fees also blocks the
                        // delete.
                        strAudit = dal.GetStrSQL("nums", sql);
                        if (strAudit.Trim() != "0")
                        {
                            // Nothing has been written yet, so rolling back here only ends the
                            // transaction before returning.
                            sqlTran.Rollback();
                            _result.Success = false;
                            _result.Message = "有“已申请开票、已开发票或已对帐”的费用，不允许删除，请重新操作！";
                            return _result;
                        }
                    }
                    else
                    {
                        sqlTran.Rollback();
                        _result.Success = false;
                        _result.Message = "有“已申请开票、已开发票、已对帐”的费用，不允许删除，请重新操作！";
                        return _result;
                    }

                    //判断结算数据是否已经被使用过
                    string ls_BLNO = "";
                    int ln_cnt = 0;
                    int _rows = 0;
                    // Loads the non-deleted detail rows of these statements together with their
                    // header start and end dates for the check below.
                    sql = "select *,STARTBILLINGDATE_MAIN=(select top 1 STARTBILLINGDATE from wms_settlement_list where gid=wms_settlement_detail.DUIGID),ENDBILLINGDATE_MAIN=(select top 1 ENDBILLINGDATE from wms_settlement_list where gid=wms_settlement_detail.DUIGID) from wms_settlement_detail where ISDELETE=0 and DUIGID in (" + gids + ")";
                    DataSet ds1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, null);
                    if (ds1 != null)
                    {
                        foreach (DataRow dr in ds1.Tables[0].Rows)
                        {
                            //判断数据是否已经被使用了
                            sql = "select count(*) from wms_settlement_detail where BLNO='" + dr["BLNO"].ToString().Trim() + "' and DUIGID in (select gid from wms_settlement_list where STARTBILLINGDATE>'" + dr["ENDBILLINGDATE_MAIN"].ToString().Trim() + "')";
                            // Counts detail rows of the same BL in statements starting after this
                            // statement's end; any such row means a later statement exists for
                            // that BL.
                            object obj = DataAccess.SqlHelper.ExecuteScalar(sqlTran, CommandType.Text, sql, null);
                            if (obj != null)
                            {
                                ln_cnt = int.Parse(obj.ToString().Trim());
                            }
                            if (ln_cnt > 0)
                            {
                                // BL numbers are collected with a leading '、', removed before the
                                // message is built.
                                ls_BLNO = ls_BLNO + "、" + dr["BLNO"].ToString().Trim();
                            }
                        }
                    }
                    if (ls_BLNO.Trim() != "")
                    {
                        ls_BLNO = ls_BLNO.Trim().Substring(1);
                        _result.Success = false;
                        _result.Message = "提单号" + ls_BLNO + "已经有下一个阶段汇总的数据，因此不允许删除此账单！";
                        // Returns without writing; the finally block disposes the uncommitted
                        // transaction.
                        return _result;
                    }




                    //删除费用信息表
                    sql = "delete from ch_fee where WMSOUTBSNO in (" + gids + ")";
                    // Posted storage fees are removed outright, not soft-deleted.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //删除计费日期表
                    sql = "update wms_settlement_date set ISDELETE=1,DELETEUSER='" + strUserID + "',DELETETIME=getdate() where DUIGID in (" + gids + ")";
                    // Soft-deleting the date markers lets the next GetFeeDataList bill these
                    // periods again, because its settlement lookups only read ISDELETE=0 rows.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //删除费用明细信息
                    sql = "update wms_settlement_detail set ISDELETE=1,DELETEUSER='" + strUserID + "',DELETETIME=getdate() where DUIGID in (" + gids + ")";
                    // Soft-deletes the detail rows with the deleting user and time.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);


                    //删除主表
                    sql = "update wms_settlement_list set ISDELETE=1,DELETEUSER='" + strUserID + "',DELETETIME=getdate() where gid in (" + gids + ")";
                    // Soft-deletes the headers last; all four writes commit together.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);


                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    _result.Success = false;
                    _result.Message = "删除出现错误，请重试或联系系统管理员";

                    return _result;
                }
                finally
                {
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
            }
            _result.Success = true;
            _result.Message = "删除数据成功";
            return _result;
        }

        /// <summary>
        /// 此方法仅用于单票删除
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static DBResult Delete_Detail(RptWmsSettlementDetailEntity model, string DUIGID, string strBLNOs, string strUserID)
        {
            // Soft-deletes part of a statement: DUIGID and strBLNOs are raw SQL fragments, each
            // starting with " and", that select the statement and the BLs to remove.
            DBResult _result = new DBResult();
            if (model == null)
            {
                _result.Success = false;
                _result.Message = "没有输入任何需要修改的数据";
            }
            List<ModelObjectBase> lisModule = new List<ModelObjectBase>();
            lisModule.Add(model);

            //判断是否有生成汇总账单数据
            string ls_BLNO = "";
            Database db = DatabaseFactory.CreateDatabase();
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int ln_cnt = 0;
                    int _rows = 0;
                    // Loads the selected detail rows with their header dates to see whether a
                    // later statement already covers the same BLs.
                    string sql = "select *,STARTBILLINGDATE_MAIN=(select top 1 STARTBILLINGDATE from wms_settlement_list where gid=wms_settlement_detail.DUIGID),ENDBILLINGDATE_MAIN=(select top 1 ENDBILLINGDATE from wms_settlement_list where gid=wms_settlement_detail.DUIGID) from wms_settlement_detail where ISDELETE=0 " + strBLNOs;
                    DataSet ds1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, null);
                    if (ds1 != null)
                    {
                        foreach (DataRow dr in ds1.Tables[0].Rows)
                        {
                            //判断数据是否已经被使用了
                            sql = "select count(*) from wms_settlement_detail where BLNO='" + dr["BLNO"].ToString().Trim() + "' and DUIGID in (select gid from wms_settlement_list where STARTBILLINGDATE>'" + dr["ENDBILLINGDATE_MAIN"].ToString().Trim() + "')";
                            // Same later-statement count as in Delete_Main; BLs found here are
                            // only reported in the returned message.
                            object obj = DataAccess.SqlHelper.ExecuteScalar(sqlTran, CommandType.Text, sql, null);
                            if (obj != null)
                            {
                                ln_cnt = int.Parse(obj.ToString().Trim());
                            }
                            if (ln_cnt > 0)
                            {
                                ls_BLNO = ls_BLNO + "、" + dr["BLNO"].ToString().Trim();
                            }
                        }
                    }


                    //删除计费日期表
                    sql = "update wms_settlement_date set ISDELETE=1,DELETEUSER='" + strUserID + "',DELETETIME=getdate() where 1=1" + DUIGID + " and LINKGID in (select GID_LINK from wms_settlement_detail where ISDELETE=0 " + strBLNOs + ")";
                    // Soft-deletes the date markers whose LINKGID belongs to the selected detail
                    // rows; this runs before the detail update because its subquery only sees
                    // detail rows still marked ISDELETE=0.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //删除费用明细信息
                    sql = "update wms_settlement_detail set ISDELETE=1,DELETEUSER='" + strUserID + "',DELETETIME=getdate() where 1=1 " + DUIGID + strBLNOs;
                    // Soft-deletes the selected detail rows themselves.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);


                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    _result.Success = false;
                    _result.Message = "删除出现错误，请重试或联系系统管理员";

                    return _result;
                }
                finally
                {
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
            }



            // After a successful commit, a non-empty BL list turns the result into a failure
            // message naming those BLs.
            if (ls_BLNO.Trim() != "")
            {
                ls_BLNO = ls_BLNO.Trim().Substring(1);
                _result.Success = false;
                _result.Message = "删除数据成功，但部分提单号" + ls_BLNO + "已经有下一个阶段汇总的数据不允许删除！";
                return _result;
            }

            _result.Success = true;
            _result.Message = "删除数据成功";
            return _result;
        }
        #endregion

        ///<summary>
        /// 结算对入账
        /// </summary>
        /// <param name="gids">对账单ID</param>
        /// <param name="strUserID">用户id</param>
        /// <returns>保存结果</returns>
        public static DBResult setislock(string gids, string strUserID, string strCompanyID, string strDEPTNAME)
        {
            // Posts the storage fees of unlocked statements into ch_fee and then locks their
            // detail and header rows, limited by the user's operating range.
            DBResult _result = new DBResult();
            if (gids.Trim() == "")
            {
                _result.Success = false;
                _result.Message = "没有输入任何需要修改的数据";
                return _result;
            }

            RangeDA rangeDA = new RangeDA();
            // Reads the user's operating range for this module and turns it into an extra SQL
            // filter.
            string rangeStr = rangeDA.GetOPERATERANGE(strUserID.Trim(), "modRptWmsSettlementListIndex");
            if (rangeStr.Trim().Equals("0"))
            {
                // Range "0" adds no restriction.
                rangeStr = "";
            }
            else if (rangeStr.Trim().Equals("1"))
            {
                // Ranges "1" to "3" take the company, department or personal filter text from
                // RangeDA.
                rangeStr = rangeDA.GetRptWmsSettlementListIndexCompany(strCompanyID.Trim());
            }
            else if (rangeStr.Trim().Equals("2"))
            {
                rangeStr = rangeDA.GetRptWmsSettlementListIndexDEPT(strCompanyID, strUserID, strDEPTNAME);
            }
            else if (rangeStr.Trim().Equals("3"))
            {
                rangeStr = rangeDA.GetRptWmsSettlementListIndexPerson(strCompanyID, strUserID);
            }
            else if (rangeStr.Trim().Equals("4"))
            {
                // Range "4" and any unknown value add "and 1<0", which matches no rows, so nothing
                // is posted or locked although the method still reports success.
                rangeStr = " and 1<0";
            }
            else
            {
                rangeStr = " and 1<0";
            }

            Database db = DatabaseFactory.CreateDatabase();

            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //将gids转为引用型
                    gids = "'" + gids.Trim().Replace("'", "''").Replace(",", "','") + "'";

                    string sql;
                    int _rows;
                    //保存费用信息表
                    sql = "insert into ch_fee(GID,BSNO,FEETYPE,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,AMOUNT,EXCHANGERATE,CURRENCY,COMMISSIONRATE,FEEFRT,REMARK,ISADVANCEDPAY,ENTEROPERATOR,ENTERDATE,FEESTATUS,WMSOUTBSNO,LINENUM,[TAXRATE],[NOTAXAMOUNT],[TAX],[ORDERSETTLEMENT],[TAXUNITPRICE],[ORDERINVSETTLEMENT]) select newid() as GID,bsno=(select top 1 bsno from V_op_bill where mblno=[wms_settlement_detail].blno),1,'仓储费',CUSTOMERNAME,'单票',sum(isnull(OUTFEE,0)),1,sum(isnull(OUTFEE,0)),1,'RMB',0,'PP',((select top 1 CONVERT(char(10), STARTBILLINGDATE, 20) AS STARTBILLINGDATE from wms_settlement_detail where blno=wms_settlement_detail.blno and STARTBILLINGDATE is not null and CORPID='" + strCompanyID + "' and ISLOCK=0 and ISDELETE=0 and isnull(OUTFEE,0)<>0 and DUIGID in (" + gids + ")" + rangeStr + " order by STARTBILLINGDATE)+'至'+(select top 1 CONVERT(char(10), ENDBILLINGDATE, 20) AS ENDBILLINGDATE from wms_settlement_detail where blno=wms_settlement_detail.blno and ENDBILLINGDATE is not null and CORPID='" + strCompanyID + "' and ISLOCK=0 and ISDELETE=0 and isnull(OUTFEE,0)<>0 and DUIGID in (" + gids + ")" + rangeStr + " order by ENDBILLINGDATE desc)+'仓储结算清单'+DUINO+'”中的单票仓储费汇总'),0,'" + strUserID + "',getdate(),1,DUIGID,LINENUM=(select top 1 LINENUM=isnull((select top 1 LINENUM from ch_fee where bsno=(select top 1 bsno from v_op_bill where mblno=[wms_settlement_detail].blno) and feetype=1 order by LINENUM desc),0)+1),0,sum(isnull(OUTFEE,0)),0,0,sum(isnull(OUTFEE,0)),0 from [wms_settlement_detail] where CORPID='" + strCompanyID + "' and ISLOCK=0 and ISDELETE=0 and isnull(OUTFEE,0)<>0 and DUIGID in (" + gids + ")" + rangeStr + " group by blno,CUSTOMERNAME,CREATEUSER,CORPID,DUINO,DUIGID";
                    // Inserts one receivable storage-fee row per BL, customer and statement,
                    // summing non-zero OUTFEE of unlocked, non-deleted rows; tiers of 10 and 5
                    // give one fee of 15 with quantity 1. BSNO comes from V_op_bill by BL, REMARK
                    // joins the earliest start and latest end with '至' plus the statement number,
                    // WMSOUTBSNO holds the statement GID that setnotlock and Delete_Main search
                    // by, and LINENUM is the business's highest receivable line plus one.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //更新明细状态
                    sql = "update wms_settlement_detail set ISLOCK=1,LOCKUSER='" + strUserID + "',LOCKTIME=getdate() where ISLOCK=0 and DUIGID in (" + gids + ")" + rangeStr;
                    // Locking must follow the insert, because the insert only reads rows still
                    // marked ISLOCK=0.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //更新主表状态
                    sql = "update wms_settlement_list set ISLOCK=1,LOCKUSER='" + strUserID + "',LOCKTIME=getdate() where ISLOCK=0 and gid in (" + gids + ")" + rangeStr;
                    // Locks the headers with the same range filter.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    _result.Success = false;
                    _result.Message = "操作出现错误，请重试或联系系统管理员";
                    return _result;
                }
                finally
                {
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
            }
            _result.Success = true;
            _result.Message = "操作成功！（注意如果用户权限不够，将不予以入账！）";
            return _result;
        }


        ///<summary>
        /// 结算对取消入账
        /// </summary>
        /// <param name="gids">对账单ID</param>
        /// <param name="strUserID">用户id</param>
        /// <returns>保存结果</returns>
        public static DBResult setnotlock(string gids, string strUserID, string strCompanyID, string strDEPTNAME)
        {
            // Reverses setislock for locked statements: refuses when any posted fee is invoiced or
            // booked, otherwise deletes the posted fees and clears the locks.
            DBResult _result = new DBResult();
            if (gids.Trim() == "")
            {
                _result.Success = false;
                _result.Message = "没有输入任何需要修改的数据";
                return _result;
            }

            RangeDA rangeDA = new RangeDA();
            // Same range resolution as setislock; "4" or an unknown range matches no rows.
            string rangeStr = rangeDA.GetOPERATERANGE(strUserID.Trim(), "modRptWmsSettlementListIndex");
            if (rangeStr.Trim().Equals("0"))
            {
                rangeStr = "";
            }
            else if (rangeStr.Trim().Equals("1"))
            {
                rangeStr = rangeDA.GetRptWmsSettlementListIndexCompany(strCompanyID.Trim());
            }
            else if (rangeStr.Trim().Equals("2"))
            {
                rangeStr = rangeDA.GetRptWmsSettlementListIndexDEPT(strCompanyID, strUserID, strDEPTNAME);
            }
            else if (rangeStr.Trim().Equals("3"))
            {
                rangeStr = rangeDA.GetRptWmsSettlementListIndexPerson(strCompanyID, strUserID);
            }
            else if (rangeStr.Trim().Equals("4"))
            {
                rangeStr = " and 1<0";
            }
            else
            {
                rangeStr = " and 1<0";
            }


            Database db = DatabaseFactory.CreateDatabase();

            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //将gids转为引用型
                    gids = "'" + gids.Trim().Replace("'", "''").Replace(",", "','") + "'";
                    //先判断是否已经开发票
                    string strAudit = "0";
                    String sql = "";
                    int _rows;
                    T_ALL_DA dal = new T_ALL_DA();
                    // Counts posted fees of locked statements that are invoiced, carry an
                    // ORDERINVOICE amount or debit number, or have a status other than 1 or 6; any
                    // count other than "0" blocks the unlock.
                    sql = "select count(gid) nums from ch_fee where WMSOUTBSNO in (select gid from wms_settlement_list where ISLOCK=1 and gid in(" + gids + ") " + rangeStr + ") and (ISINVOICE=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>1 and FEESTATUS<>6))";
                    strAudit = dal.GetStrSQL("nums", sql);
                    if (strAudit.Trim() == "0")
                    {
                        //手续费账页也不允许删除
                        sql = "select count(gid) nums from ch_fee_do where feeid in (select gid from ch_fee where WMSOUTBSNO in (select gid from wms_settlement_list where ISLOCK=1 and gid in(" + gids + ") " + rangeStr + "))";
                        // Any ch_fee_do row referencing those fees also blocks the unlock.
                        strAudit = dal.GetStrSQL("nums", sql);
                        if (strAudit.Trim() != "0")
                        {
                            sqlTran.Rollback();
                            _result.Success = false;
                            _result.Message = "有“已申请开票、已开发票或已对帐”的费用，不允许取消入账，请重新操作！";
                            return _result;
                        }
                    }
                    else
                    {
                        sqlTran.Rollback();
                        _result.Success = false;
                        _result.Message = "有“已申请开票、已开发票、已对帐”的费用，不允许取消入账，请重新操作！";
                        return _result;
                    }

                    //删除费用信息表
                    sql = "delete from ch_fee where WMSOUTBSNO in (select gid from wms_settlement_list where ISLOCK=1 and gid in(" + gids + ") " + rangeStr + ")";
                    // The fees are deleted before unlocking, because this subquery only finds
                    // headers still marked ISLOCK=1.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //更新明细状态
                    sql = "update wms_settlement_detail set ISLOCK=0,LOCKUSER='" + strUserID + "',LOCKTIME=getdate() where ISLOCK=1 and DUIGID in (" + gids + ")" + rangeStr;
                    // Unlocks detail rows and records who unlocked them in LOCKUSER and LOCKTIME.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);

                    //更新主表状态
                    sql = "update wms_settlement_list set ISLOCK=0,LOCKUSER='" + strUserID + "',LOCKTIME=getdate() where ISLOCK=1 and gid in (" + gids + ")" + rangeStr;
                    // Unlocks the headers last; the fee delete and both updates commit together.
                    _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql.ToString(), null);
                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    _result.Success = false;
                    _result.Message = "入账出现错误，请重试或联系系统管理员";
                    return _result;
                }
                finally
                {
                    DataAccess.SqlHelper.CloseConnection();
                    sqlTran.Dispose();
                }
            }
            _result.Success = true;
            _result.Message = "入账数据成功";
            return _result;
        }

        /// <summary>
        /// 计算仓储费，改写为返回总费用及天数的方法
        /// </summary>
        /// <param name="sqlTran"></param>
        /// <param name="strSTARTBILLINGDATE"></param>
        /// <param name="strOLDCUSTFEEDATE"></param>
        /// <param name="strINBSNO"></param>
        /// <param name="strCUSTOMERNAME"></param>
        /// <param name="outnums"></param>
        /// <param name="strASSOCIATEDNO"></param>
        /// <param name="strFEETYPE"></param>
        /// <param name="strUserID"></param>
        /// <param name="strShowName"></param>
        /// <param name="sBillno"></param>
        /// <param name="ck_jsfee"></param>
        /// <param name="isKuCun"></param>
        /// <returns></returns>
        public static string getWmsRate2(SqlTransaction sqlTran, string strSTARTBILLINGDATE, string strOLDCUSTFEEDATE, string strINBSNO, string strCUSTOMERNAME, decimal outnums, string strASSOCIATEDNO, int strFEETYPE, string strUserID, string strShowName, string sBillno, bool ck_jsfee, bool isKuCun)
        {
            // Prices one quantity over a period with the tiered rates of an inbound record, writes
            // the tier rows to the rate temp table and returns "amount，days" with a full-width
            // comma, or "-9" or "-1" after rolling back on a failed statement. Tiers are walked in
            // FEEGRADE order; a tier with ADDPRICE is split into blocks of FEESCALE units whose
            // price rises by ADDPRICE up to CAPPRICE.
            string _result = "";
            int _rows = 0;
            int iDays = 0;
            string sql = "";
            WmsOutDetailDA dal = new WmsOutDetailDA();
            decimal dec_AMOUNT = new decimal(0);
            IList<WmsRateDetailEntity> list = new List<WmsRateDetailEntity>();
            int totalDays = 0;
            int totalLine = 0;
            int lo_line = 0;

            string ls_STARTBILLINGDATE = strSTARTBILLINGDATE;

            // Clears earlier tier rows for this key and fee type so a new computation replaces
            // them.
            sql = "delete from [wms_settlement_detail_rate_detail_temp] where ASSOCIATEDNO = '" + strASSOCIATEDNO.Trim() + "' and FEETYPE=" + strFEETYPE;
            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql, null);
            if (_rows < 0)
            {
                sqlTran.Rollback();
                _result = "-9";
                return _result;
            }


            // With ck_jsfee false nothing is priced and the result is "0，0".
            if (ck_jsfee)
            {
                sql = "SELECT top 1 * FROM wms where GID='" + strINBSNO + "' or gid in (select ASSOCIATEDNO from wms_in where gid='" + strINBSNO + "')";
                DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, null);
                // Total length of the period in days; zero or less means nothing to bill.
                iDays = dal.GetDaysCount("day", strSTARTBILLINGDATE, strOLDCUSTFEEDATE.Trim());
                if (iDays > 0)
                {
                    // totalDays keeps this first day count and is what the result reports, not the
                    // sum of the tier rows.
                    totalDays = iDays;

                    //需要计算仓储费
                    sql = "SELECT GID,FEEGRADE,FEETYPE,FEESCALE,FEEPRICE,ADDPRICE,FEEUNIT,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,REMARK,CREATEUSER,CREATETIME,BSNO,CAPPRICE FROM wms_rate where (BSNO='" + strINBSNO + "' or BSNO in (select ASSOCIATEDNO from wms_in where gid='" + strINBSNO + "')) and FEETYPE=" + strFEETYPE + " order by FEEGRADE ";
                    // Loads the rate tiers of the inbound record, or of the wms record a wms_in
                    // row belongs to, for the requested fee type, lowest grade first.
                    ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, null);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            int _outDays = 0;
                            decimal _price = new decimal(0);
                            decimal _amount = new decimal(0);
                            int _grade = 1;

                            for (int ln_cnt = 0; ln_cnt < ds.Tables[0].Rows.Count; ln_cnt++)
                            {
                                //如果是库存计算，则要判断
                                if (isKuCun)
                                {
                                    // In stock runs a tier whose end date lies before the period
                                    // start is skipped entirely.
                                    if (DateTime.Parse(strSTARTBILLINGDATE) > DateTime.Parse(ds.Tables[0].Rows[ln_cnt]["ENDBILLINGDATE"].ToString()))
                                    {
                                        continue;
                                    }
                                }

                                WmsRateDetailEntity model = new WmsRateDetailEntity();
                                _outDays = int.Parse(ds.Tables[0].Rows[ln_cnt]["FEESCALE"].ToString());
                                _price = decimal.Parse(ds.Tables[0].Rows[ln_cnt]["FEEPRICE"].ToString());
                                decimal _addprice = decimal.Parse(ds.Tables[0].Rows[ln_cnt]["ADDPRICE"].ToString());
                                decimal _capprice = decimal.Parse(ds.Tables[0].Rows[ln_cnt]["CAPPRICE"].ToString());
                                string _feeunit = ds.Tables[0].Rows[ln_cnt]["FEEUNIT"].ToString();

                                string _endBillDate = ds.Tables[0].Rows[ln_cnt]["ENDBILLINGDATE"].ToString();

                                string strsql = "day";
                                // A unit containing '月' counts the tier in months; rows are still
                                // stored in days, with the unit relabelled to its first character
                                // plus '天'.
                                if (_feeunit.IndexOf("月") > -1)
                                {
                                    strsql = "month";
                                }

                                // Length from the current start to the period end, in the tier's
                                // unit.
                                iDays = dal.GetDaysCount(strsql, ls_STARTBILLINGDATE, strOLDCUSTFEEDATE.Trim());//获得本次结算的计费天数



                                // The period is longer than this tier's scale, so it has to be
                                // split.
                                if (iDays > _outDays)
                                {
                                    // Length from the current start to this tier's own end date.
                                    lo_line = dal.GetDaysCount(strsql, ls_STARTBILLINGDATE, _endBillDate.Trim());//获得本次结算的计费天数
                                    if (lo_line > _outDays)
                                    {
                                        int Big_line = 0;
                                        int small_line = 0;
                                        // The period runs past this tier's end: bill this tier in
                                        // blocks of the scale; on the last tier without ADDPRICE
                                        // the whole rest of the period goes to one row.
                                        if (iDays > lo_line)
                                        {
                                            Big_line = _outDays;
                                            small_line = lo_line;

                                            if (ln_cnt + 1 == ds.Tables[0].Rows.Count)
                                            {
                                                if (_addprice <= new decimal(0))
                                                {
                                                    Big_line = iDays;
                                                    _endBillDate = strOLDCUSTFEEDATE;//如果增加价格为0，且超出费率范围，且在最后费率等级时，则截止日期等结算有效截止日期
                                                }
                                                small_line = iDays;
                                            }
                                        }
                                        else
                                        {
                                            // The period ends inside this tier: one row up to the
                                            // period end.
                                            Big_line = iDays;
                                            _endBillDate = strOLDCUSTFEEDATE;
                                        }


                                        // With ADDPRICE, the tier is cut into full blocks plus a
                                        // remainder, each block a price step higher. Scale 10, 25
                                        // days, price 1.0, ADDPRICE 0.5, no cap and quantity 4
                                        // give rows of 10 days at 1.0 (40), 10 days at 1.5 (60)
                                        // and 5 days at 2.0 (40).
                                        if (_addprice > new decimal(0))
                                        {
                                            int Big_line_cnt = small_line / _outDays;
                                            int Big_line_out = small_line % _outDays;
                                            decimal _price1 = _price;
                                            for (int j = 0; j < Big_line_cnt; j++)
                                            {
                                                DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                // Each day block ends scale minus one days after its
                                                // start, so consecutive blocks touch without
                                                // overlap.
                                                DateTime _SDay = _EdDay.AddDays(_outDays - 1);
                                                int _cnt = Big_line;
                                                string _FEEUNIT = _feeunit;

                                                if (_feeunit.IndexOf("月") > -1)
                                                {

                                                    // For month units the block ends the day before the
                                                    // same date the scale's months later, cut to the
                                                    // tier end, or to the period end on the last tier,
                                                    // and its real day count is used.
                                                    DateTime _outTime = _EdDay.AddMonths(_outDays);
                                                    _SDay = _outTime.AddDays(-1);

                                                    if (_SDay > DateTime.Parse(_endBillDate))
                                                    {
                                                        if (ln_cnt + 1 == ds.Tables[0].Rows.Count && _SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                        {
                                                            _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                        }
                                                        else
                                                        {
                                                            _SDay = DateTime.Parse(_endBillDate);
                                                        }
                                                    }
                                                    _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                    _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                }

                                                // Fee is quantity times current price times days in
                                                // the block.
                                                _amount = outnums * _price1 * _cnt;
                                                dec_AMOUNT += _amount;
                                                totalLine += _cnt;
                                                WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                                model1.FEEPRICE = _price1;
                                                model1.GOODSPFSL = outnums;
                                                model1.FEESCALE = _cnt;
                                                model1.OUTFEE = _amount;
                                                model1.FEEUNIT = _FEEUNIT;
                                                model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                model1.ENDBILLINGDATE = _SDay;
                                                model1.FEEGRADE = _grade;
                                                model1.REMARK = sBillno;
                                                model1.CREATEUSER = strUserID;
                                                model1.MODIFIEDUSER = strUserID;
                                                model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                                model1.CUSTOMERNAME = strCUSTOMERNAME;
                                                model1.FEETYPE = strFEETYPE;
                                                list.Add(model1);

                                                _grade++;
                                                // With a cap, the price rises by ADDPRICE while
                                                // below CAPPRICE and is set to CAPPRICE on the next
                                                // step once it has reached or passed it; without a
                                                // cap it keeps rising.
                                                if (_capprice != new decimal(0))
                                                {
                                                    if (_price1 < _capprice)
                                                    {
                                                        _price1 += _addprice;
                                                    }
                                                    else
                                                    {
                                                        _price1 = _capprice;
                                                    }
                                                }
                                                else
                                                {
                                                    _price1 += _addprice;
                                                }

                                                // The next block starts the day after this block
                                                // ends.
                                                ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                            }

                                            // The leftover days after the full blocks form one
                                            // last row at the next price step.
                                            if (Big_line_out > 0)
                                            {
                                                DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                DateTime _SDay = _EdDay.AddDays(Big_line_out - 1);
                                                int _cnt = Big_line_out;
                                                string _FEEUNIT = _feeunit;

                                                if (_feeunit.IndexOf("月") > -1)
                                                {

                                                    DateTime _outTime = _EdDay.AddMonths(Big_line_out);
                                                    _SDay = _outTime.AddDays(-1);
                                                    if (_SDay > DateTime.Parse(_endBillDate))
                                                    {
                                                        if (ln_cnt + 1 == ds.Tables[0].Rows.Count && _SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                        {
                                                            _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                        }
                                                        else
                                                        {
                                                            _SDay = DateTime.Parse(_endBillDate);
                                                        }
                                                    }
                                                    _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                    _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                }


                                                _amount = outnums * _price1 * _cnt;
                                                dec_AMOUNT += _amount;
                                                totalLine += _cnt;

                                                model.FEEPRICE = _price1;
                                                model.GOODSPFSL = outnums;
                                                model.FEESCALE = _cnt;
                                                model.OUTFEE = _amount;
                                                model.FEEUNIT = _FEEUNIT;
                                                model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                model.ENDBILLINGDATE = _SDay;
                                                model.FEEGRADE = _grade;
                                                model.REMARK = sBillno;
                                                model.CREATEUSER = strUserID;
                                                model.MODIFIEDUSER = strUserID;
                                                model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                model.CUSTOMERNAME = strCUSTOMERNAME;
                                                model.FEETYPE = strFEETYPE;
                                                list.Add(model);

                                                _grade++;
                                                ls_STARTBILLINGDATE = model.ENDBILLINGDATE.AddDays(1).ToString();

                                            }
                                        }
                                        else
                                        {

                                            // Without ADDPRICE the tier is one row from the
                                            // current start to the tier end (or period end) at the
                                            // base price.
                                            DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                            DateTime _SDay = DateTime.Parse(_endBillDate);
                                            int _cnt = Big_line;
                                            string _FEEUNIT = _feeunit;

                                            if (_feeunit.IndexOf("月") > -1)
                                            {
                                                _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                            }

                                            _amount = outnums * _price * _cnt;
                                            dec_AMOUNT += _amount;
                                            totalLine += _cnt;

                                            model.FEEPRICE = _price;
                                            model.GOODSPFSL = outnums;
                                            model.FEESCALE = _cnt;
                                            model.OUTFEE = _amount;
                                            model.FEEUNIT = _FEEUNIT;
                                            model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                            model.ENDBILLINGDATE = DateTime.Parse(_endBillDate);
                                            model.FEEGRADE = _grade;
                                            model.REMARK = sBillno;
                                            model.CREATEUSER = strUserID;
                                            model.MODIFIEDUSER = strUserID;
                                            model.ASSOCIATEDNO = strASSOCIATEDNO;
                                            model.CUSTOMERNAME = strCUSTOMERNAME;
                                            model.FEETYPE = strFEETYPE;
                                            list.Add(model);
                                            _grade++;

                                            // The next tier starts the day after this tier's end.
                                            ls_STARTBILLINGDATE = DateTime.Parse(_endBillDate).AddDays(1).ToString();

                                        }

                                        // Stops once the period has ended inside this tier.
                                        if (iDays <= lo_line)
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // The tier's remaining length is within one scale: same
                                        // block logic, but month blocks are only cut at the period
                                        // end.
                                        int Big_line = 0;
                                        int small_line = 0;
                                        if (iDays > lo_line)
                                        {
                                            Big_line = lo_line;
                                            small_line = lo_line;
                                            if (ln_cnt + 1 == ds.Tables[0].Rows.Count)
                                            {
                                                if (_addprice <= new decimal(0))
                                                {
                                                    Big_line = iDays;//如果增加价格为0，且超出费率范围，且在最后费率等级时，则截止日期等结算有效截止日期
                                                    _endBillDate = strOLDCUSTFEEDATE;
                                                }
                                                small_line = iDays;
                                            }

                                        }
                                        else
                                        {
                                            Big_line = iDays;
                                            _endBillDate = strOLDCUSTFEEDATE;
                                        }




                                        if (_addprice > new decimal(0))
                                        {
                                            int Big_line_cnt = small_line / _outDays;
                                            int Big_line_out = small_line % _outDays;
                                            decimal _price1 = _price;
                                            for (int j = 0; j < Big_line_cnt; j++)
                                            {
                                                DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                DateTime _SDay = _EdDay.AddDays(_outDays - 1);
                                                int _cnt = Big_line;
                                                string _FEEUNIT = _feeunit;
                                                if (_feeunit.IndexOf("月") > -1)
                                                {
                                                    DateTime _outTime = _EdDay.AddMonths(_outDays);
                                                    _SDay = _outTime.AddDays(-1);

                                                    if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                    {
                                                        _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                    }
                                                    _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                    _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                }

                                                _amount = outnums * _price1 * _cnt;
                                                dec_AMOUNT += _amount;
                                                totalLine += _cnt;

                                                WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                                model1.FEEPRICE = _price1;
                                                model1.GOODSPFSL = outnums;
                                                model1.FEESCALE = _cnt;
                                                model1.OUTFEE = _amount;
                                                model1.FEEUNIT = _FEEUNIT;
                                                model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                model1.ENDBILLINGDATE = _SDay;
                                                model1.FEEGRADE = _grade;
                                                model1.REMARK = sBillno;
                                                model1.CREATEUSER = strUserID;
                                                model1.MODIFIEDUSER = strUserID;
                                                model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                                model1.CUSTOMERNAME = strCUSTOMERNAME;
                                                model1.FEETYPE = strFEETYPE;
                                                list.Add(model1);

                                                _grade++;
                                                if (_capprice != new decimal(0))
                                                {
                                                    if (_price1 < _capprice)
                                                    {
                                                        _price1 += _addprice;
                                                    }
                                                    else
                                                    {
                                                        _price1 = _capprice;
                                                    }
                                                }
                                                else
                                                {
                                                    _price1 += _addprice;
                                                }


                                                ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                            }

                                            if (Big_line_out > 0)
                                            {
                                                DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                DateTime _SDay = _EdDay.AddDays(Big_line_out - 1);
                                                int _cnt = Big_line_out;
                                                string _FEEUNIT = _feeunit;
                                                if (_feeunit.IndexOf("月") > -1)
                                                {
                                                    DateTime _outTime = _EdDay.AddMonths(Big_line_out);
                                                    _SDay = _outTime.AddDays(-1);
                                                    if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                    {
                                                        _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                    }
                                                    _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                    _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                }


                                                _amount = outnums * _price1 * _cnt;
                                                dec_AMOUNT += _amount;
                                                totalLine += _cnt;

                                                model.FEEPRICE = _price1;
                                                model.GOODSPFSL = outnums;
                                                model.FEESCALE = _cnt;
                                                model.OUTFEE = _amount;
                                                model.FEEUNIT = _FEEUNIT;
                                                model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                model.ENDBILLINGDATE = _SDay;
                                                model.FEEGRADE = _grade;
                                                model.REMARK = sBillno;
                                                model.CREATEUSER = strUserID;
                                                model.MODIFIEDUSER = strUserID;
                                                model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                model.CUSTOMERNAME = strCUSTOMERNAME;
                                                model.FEETYPE = strFEETYPE;
                                                list.Add(model);
                                                _grade++;
                                                ls_STARTBILLINGDATE = model.ENDBILLINGDATE.AddDays(1).ToString();
                                            }
                                        }
                                        else
                                        {
                                            DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                            DateTime _SDay = DateTime.Parse(_endBillDate);
                                            int _cnt = Big_line;
                                            string _FEEUNIT = _feeunit;

                                            if (_feeunit.IndexOf("月") > -1)
                                            {
                                                _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                            }

                                            _amount = outnums * _price * _cnt;
                                            dec_AMOUNT += _amount;
                                            totalLine += _cnt;

                                            model.FEEPRICE = _price;
                                            model.GOODSPFSL = outnums;
                                            model.FEESCALE = _cnt;
                                            model.OUTFEE = _amount;
                                            model.FEEUNIT = _FEEUNIT;
                                            model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                            model.ENDBILLINGDATE = DateTime.Parse(_endBillDate);
                                            model.FEEGRADE = _grade;
                                            model.REMARK = sBillno;
                                            model.CREATEUSER = strUserID;
                                            model.MODIFIEDUSER = strUserID;
                                            model.ASSOCIATEDNO = strASSOCIATEDNO;
                                            model.CUSTOMERNAME = strCUSTOMERNAME;
                                            model.FEETYPE = strFEETYPE;
                                            list.Add(model);
                                            _grade++;

                                            ls_STARTBILLINGDATE = DateTime.Parse(_endBillDate).AddDays(1).ToString();

                                        }

                                        if (iDays <= lo_line)
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // The period fits inside this tier's scale: one row at the
                                    // base price up to the period end, then the loop stops.
                                    DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                    DateTime _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                    int _cnt = iDays;
                                    string _FEEUNIT = _feeunit;

                                    if (_feeunit.IndexOf("月") > -1)
                                    {
                                        _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                        _cnt = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                    }

                                    _amount = outnums * _price * _cnt;
                                    dec_AMOUNT += _amount;
                                    totalLine += _cnt;

                                    model.FEEPRICE = _price;
                                    model.GOODSPFSL = outnums;
                                    model.FEESCALE = _cnt;
                                    model.OUTFEE = _amount;
                                    model.FEEUNIT = _FEEUNIT;
                                    model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                    model.ENDBILLINGDATE = DateTime.Parse(strOLDCUSTFEEDATE);
                                    model.FEEGRADE = _grade;
                                    model.REMARK = sBillno;
                                    model.CREATEUSER = strUserID;
                                    model.MODIFIEDUSER = strUserID;
                                    model.ASSOCIATEDNO = strASSOCIATEDNO;
                                    model.CUSTOMERNAME = strCUSTOMERNAME;
                                    model.FEETYPE = strFEETYPE;
                                    list.Add(model);
                                    _grade++;

                                    ls_STARTBILLINGDATE = DateTime.Parse(strOLDCUSTFEEDATE).AddDays(1).ToString();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // No rate tiers: nothing is billed and the result is "0，0".
                            iDays = 0;
                            totalDays = 0;
                            dec_AMOUNT = new decimal(0);
                        }
                    }
                    else
                    {
                        iDays = 0;
                        totalDays = 0;
                        dec_AMOUNT = new decimal(0);
                    }
                }
                else
                {
                    iDays = 0;
                    totalDays = 0;
                    dec_AMOUNT = new decimal(0);
                }

                if (list != null)
                {
                    if (list.Count > 0)
                    {
                        foreach (WmsRateDetailEntity item in list)
                        {
                            // Each tier row is inserted as formatted text; dates and numbers use
                            // the current culture's ToString format.
                            string sql1 = "insert into [wms_settlement_detail_rate_detail_temp](GID,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,CREATEUSER,CREATETIME,ASSOCIATEDNO,CUSTOMERNAME,FEETYPE,FEEGRADE,STARTBILLINGDATE,ENDBILLINGDATE,FEESCALE,FEEUNIT,MODIFIEDUSER) values(newid(),'{0}','{1}','{2}','{3}','{4}',getdate(),'{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}')";
                            string _sql = string.Format(sql1, item.FEEPRICE, item.GOODSPFSL, item.OUTFEE, item.REMARK, item.CREATEUSER, item.ASSOCIATEDNO, item.CUSTOMERNAME, item.FEETYPE, item.FEEGRADE, item.STARTBILLINGDATE, item.ENDBILLINGDATE, item.FEESCALE, item.FEEUNIT, item.MODIFIEDUSER);
                            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, _sql, null);
                            // Each insert must add exactly one row; otherwise everything is rolled
                            // back and "-1" is returned.
                            if (_rows != 1)
                            {
                                sqlTran.Rollback();
                                _result = "-1";
                                return _result;
                            }
                        }
                    }
                }
            }
            else
            {
                list = null;
                iDays = 0;
                totalDays = 0;
                dec_AMOUNT = new decimal(0);
            }

            // For example a total of 140 over 25 days returns "140，25".
            _result = dec_AMOUNT.ToString() + "，" + totalDays.ToString();


            return _result;
        }
        /// <summary>
        /// Prices one quantity over a period with an inbound record's tiered rates and writes the
        /// rows to wms_settlement_detail_rate_detail_temp under strASSOCIATEDNO, which
        /// GetFeeDataList joins back; nothing is returned. Tiers before the last bill at their flat
        /// price up to their end date; only the last tier uses ADDPRICE steps capped by CAPPRICE.
        /// </summary>
        public static void getWmsRate(SqlTransaction sqlTran, string strSTARTBILLINGDATE, string strOLDCUSTFEEDATE, string strINBSNO, string strCUSTOMERNAME, decimal outnums, string strASSOCIATEDNO, int strFEETYPE, string strUserID, string strShowName, string sBillno, bool ck_jsfee, bool isKuCun)
        {
            // _resu only records a failure code inside this method; callers cannot see it.
            int _rows = 0, _resu;
            string sql = "";
            WmsOutDetailDA dal = new WmsOutDetailDA();
            IList<WmsRateDetailEntity> list = new List<WmsRateDetailEntity>();
            int iDays = 0;
            int inday;
            string ls_STARTBILLINGDATE = strSTARTBILLINGDATE;

            // Clears earlier tier rows for this key and fee type, so each call replaces the
            // previous result for the same line.
            sql = "delete from [wms_settlement_detail_rate_detail_temp] where ASSOCIATEDNO = '" + strASSOCIATEDNO.Trim() + "' and FEETYPE=" + strFEETYPE;
            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql, null);
            if (_rows < 0)
            {
                sqlTran.Rollback();
                _resu = -9;
            }

            if (ck_jsfee)
            {
                sql = "SELECT top 1 * FROM wms where GID='" + strINBSNO + "' or gid in (select ASSOCIATEDNO from wms_in where gid='" + strINBSNO + "')";
                DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, null);
                // Total days of the period; zero or less leaves the tier list empty and inserts
                // nothing.
                iDays = dal.GetDaysCount("day", strSTARTBILLINGDATE, strOLDCUSTFEEDATE.Trim());
                if (iDays > 0)
                {
                    //需要计算仓储费
                    sql = "SELECT GID,FEEGRADE,FEETYPE,FEESCALE,FEEPRICE,ADDPRICE,FEEUNIT,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,REMARK,CREATEUSER,CREATETIME,BSNO,CAPPRICE FROM wms_rate where (BSNO='" + strINBSNO + "' or BSNO in (select ASSOCIATEDNO from wms_in where gid='" + strINBSNO + "')) and FEETYPE=" + strFEETYPE + " order by FEEGRADE ";
                    // Loads the rate tiers for the inbound record or its parent wms record,
                    // ordered by FEEGRADE.
                    ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, null);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            int i = ds.Tables[0].Rows.Count;
                            int _outDays = 0;
                            decimal _price = new decimal(0);
                            decimal _amount = new decimal(0);
                            int _grade = 1;

                            for (int ln_cnt = 0; ln_cnt < i; ln_cnt++)
                            {
                                WmsRateDetailEntity model = new WmsRateDetailEntity();
                                _outDays = int.Parse(ds.Tables[0].Rows[ln_cnt]["FEESCALE"].ToString());
                                _price = decimal.Parse(ds.Tables[0].Rows[ln_cnt]["FEEPRICE"].ToString());
                                decimal _addprice = decimal.Parse(ds.Tables[0].Rows[ln_cnt]["ADDPRICE"].ToString());
                                decimal _capprice = decimal.Parse(ds.Tables[0].Rows[ln_cnt]["CAPPRICE"].ToString());
                                string _feeunit = ds.Tables[0].Rows[ln_cnt]["FEEUNIT"].ToString();

                                string _endBillDate = ds.Tables[0].Rows[ln_cnt]["ENDBILLINGDATE"].ToString();

                                string strsql = "day";
                                if (_feeunit.IndexOf("月") > -1)
                                {
                                    strsql = "month";
                                }

                                // Only the last tier is open-ended and may use price steps.
                                if ((ln_cnt + 1) == i)
                                {
                                    // Length of the remaining period from the current start, in
                                    // the tier's unit.
                                    iDays = dal.GetDaysCount(strsql, ls_STARTBILLINGDATE, strOLDCUSTFEEDATE.Trim());//获得本次结算的计费天数
                                    if (iDays > 0)
                                    {
                                        #region
                                        if (_addprice > new decimal(0))
                                        {
                                            // _outnums1 holds the running unit price, starting
                                            // from the tier's base price.
                                            decimal _outnums1 = _price;
                                            //开始计算最后阶段
                                            if (isKuCun)
                                            {
                                                // A stock run that starts after the last tier's end
                                                // must first find which price step the goods have
                                                // reached since that end.
                                                if (DateTime.Parse(ls_STARTBILLINGDATE) > DateTime.Parse(ds.Tables[0].Rows[ln_cnt]["ENDBILLINGDATE"].ToString()))
                                                {
                                                    // Counts units from the tier end to the day before
                                                    // the start and turns them into elapsed steps. With
                                                    // 25 units and scale 10: 2 full steps, 5 units into
                                                    // the third, so the price rises three times and the
                                                    // current block still has 10 − 5 = 5 units to run.
                                                    int Big_line = dal.GetDaysCount(strsql, ds.Tables[0].Rows[ln_cnt]["ENDBILLINGDATE"].ToString(), DateTime.Parse(ls_STARTBILLINGDATE).AddDays(-1).ToString());
                                                    int Big_line_cnt = Big_line / _outDays;
                                                    int Big_line_out = Big_line % _outDays;

                                                    if (Big_line_out != 0)
                                                    {
                                                        Big_line_cnt++;
                                                    }
                                                    for (int j = 0; j < Big_line_cnt; j++)
                                                    {
                                                        _outnums1 += _addprice;
                                                    }
                                                    Big_line_out = _outDays - Big_line_out;

                                                    // Elapsed steps never push the price above a
                                                    // non-zero cap.
                                                    if (_capprice != new decimal(0))
                                                    {
                                                        if (_outnums1 > _capprice)
                                                        {
                                                            _outnums1 = _capprice;
                                                        }
                                                    }

                                                    // Bills the rest of the current block, cut to the
                                                    // period end, at the caught-up price.
                                                    if (Big_line_out > 0)
                                                    {
                                                        DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        DateTime _SDay = _EdDay.AddDays(Big_line_out);
                                                        if (DateTime.Parse(strOLDCUSTFEEDATE.Trim()) < _SDay)
                                                        {
                                                            _SDay = DateTime.Parse(strOLDCUSTFEEDATE.Trim());
                                                        }

                                                        inday = dal.GetDaysCount(strsql, _EdDay.ToString(), _SDay.ToString());
                                                        string _FEEUNIT = _feeunit;
                                                        if (_feeunit.IndexOf("月") > -1)
                                                        {

                                                            DateTime _outTime = _EdDay.AddMonths(_outDays);
                                                            _SDay = _outTime.AddDays(-1);

                                                            if (_SDay > DateTime.Parse(_endBillDate))
                                                            {
                                                                if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                                {
                                                                    _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                                }
                                                                else
                                                                {
                                                                    _SDay = DateTime.Parse(_endBillDate);
                                                                }
                                                            }
                                                            _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                            inday = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                        }

                                                        // Fee for the partial block: quantity times price
                                                        // times its day count.
                                                        _amount = outnums * _outnums1 * inday;


                                                        WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                                        model1.FEEPRICE = _outnums1;
                                                        model1.GOODSPFSL = outnums;
                                                        model1.FEESCALE = inday;
                                                        model1.OUTFEE = _amount;
                                                        model1.FEEUNIT = _FEEUNIT;
                                                        model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        model1.ENDBILLINGDATE = _SDay;
                                                        model1.FEEGRADE = _grade;
                                                        model1.REMARK = sBillno;
                                                        model1.CREATEUSER = strUserID;
                                                        model1.MODIFIEDUSER = strUserID;
                                                        model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                                        model1.CUSTOMERNAME = strCUSTOMERNAME;
                                                        model1.FEETYPE = strFEETYPE;
                                                        list.Add(model1);

                                                        // Then raises the price one step for the next block,
                                                        // observing the cap.
                                                        if (_capprice != new decimal(0))
                                                        {
                                                            if (_outnums1 < _capprice)
                                                            {
                                                                _outnums1 += _addprice;
                                                            }
                                                            else
                                                            {
                                                                _outnums1 = _capprice;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _outnums1 += _addprice;
                                                        }

                                                        _grade++;
                                                        ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                                    }


                                                }
                                            }

                                            //开始计算最后阶段
                                            if (DateTime.Parse(ls_STARTBILLINGDATE) <= DateTime.Parse(strOLDCUSTFEEDATE))
                                            {
                                                // The start is still within the last tier's end
                                                // date: bill up to that end first, then continue in
                                                // blocks beyond it.
                                                if (DateTime.Parse(ls_STARTBILLINGDATE) <= DateTime.Parse(_endBillDate.Trim()))
                                                {
                                                    // The tier end is pulled back to the period end when
                                                    // the period ends first.
                                                    if (DateTime.Parse(strOLDCUSTFEEDATE) < DateTime.Parse(_endBillDate))
                                                    {
                                                        _endBillDate = strOLDCUSTFEEDATE;
                                                    }

                                                    // Length of the first block, from the current start
                                                    // to the tier end.
                                                    int Big_line = dal.GetDaysCount(strsql, ls_STARTBILLINGDATE, _endBillDate.Trim());
                                                    //先计算第一阶

                                                    int _leng = dal.GetDaysCount(strsql, _endBillDate, strOLDCUSTFEEDATE.Trim()) - 1;
                                                    // _leng counts units after the tier end; the first
                                                    // of the _leng/scale + 1 blocks is the stretch up to
                                                    // the tier end and the others each span one scale.
                                                    // With _leng 25 and scale 10: three blocks plus a
                                                    // 5-unit remainder.
                                                    int _Big_line_cnt = _leng / _outDays + 1;
                                                    int _Big_line_out = _leng % _outDays;

                                                    for (int j = 0; j < _Big_line_cnt; j++)
                                                    {
                                                        DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        DateTime _SDay = _EdDay.AddDays(_outDays - 1);
                                                        
                                                        int _outFK = _outDays;

                                                        // The first block covers only the stretch up to the
                                                        // tier end, so it uses that length instead of the
                                                        // scale.
                                                        if (j == 0)
                                                        {
                                                            _outFK = Big_line;
                                                            _SDay = _EdDay.AddDays(Big_line - 1);
                                                        }

                                                        string _FEEUNIT = _feeunit;
                                                        if (_feeunit.IndexOf("月") > -1)
                                                        {

                                                            DateTime _outTime = _EdDay.AddMonths(_outDays);
                                                            _SDay = _outTime.AddDays(-1);

                                                            if (_SDay > DateTime.Parse(_endBillDate))
                                                            {
                                                                if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                                {
                                                                    _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                                }
                                                                else
                                                                {
                                                                    _SDay = DateTime.Parse(_endBillDate);
                                                                }
                                                            }
                                                            _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                            _outFK = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                        }


                                                        // Fee per block: quantity times current price times
                                                        // the block's units.
                                                        _amount = outnums * _outnums1 * (decimal)_outFK;

                                                        WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                                        model1.FEEPRICE = _outnums1;
                                                        model1.GOODSPFSL = outnums;
                                                        model1.FEESCALE = _outFK;
                                                        model1.OUTFEE = _amount;
                                                        model1.FEEUNIT = _FEEUNIT;
                                                        model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        model1.ENDBILLINGDATE = _SDay;
                                                        model1.FEEGRADE = _grade;
                                                        model1.REMARK = sBillno;
                                                        model1.CREATEUSER = strUserID;
                                                        model1.MODIFIEDUSER = strUserID;
                                                        model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                                        model1.CUSTOMERNAME = strCUSTOMERNAME;
                                                        model1.FEETYPE = strFEETYPE;
                                                        list.Add(model1);

                                                        // Price steps follow the same cap rule as elsewhere
                                                        // in the method.
                                                        if (_capprice != new decimal(0))
                                                        {
                                                            if (_outnums1 < _capprice)
                                                            {
                                                                _outnums1 += _addprice;
                                                            }
                                                            else
                                                            {
                                                                _outnums1 = _capprice;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _outnums1 += _addprice;
                                                        }
                                                        _grade++;
                                                        ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                                    }

                                                    // The remainder after the full blocks is billed as
                                                    // one last row at the next price step.
                                                    if (_Big_line_out > 0)
                                                    {
                                                        DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        DateTime _SDay = _EdDay.AddDays(_Big_line_out - 1);
                                                        int _outFK = _Big_line_out;
                                                        string _FEEUNIT = _feeunit;
                                                        if (_feeunit.IndexOf("月") > -1)
                                                        {

                                                            DateTime _outTime = _EdDay.AddMonths(_Big_line_out);
                                                            _SDay = _outTime.AddDays(-1);

                                                            if (_SDay > DateTime.Parse(_endBillDate))
                                                            {
                                                                if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                                {
                                                                    _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                                }
                                                                else
                                                                {
                                                                    _SDay = DateTime.Parse(_endBillDate);
                                                                }
                                                            }
                                                            _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                            _outFK = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                        }

                                                        _amount = outnums * _outnums1 * (decimal)_outFK;

                                                        model.FEEPRICE = _outnums1;
                                                        model.GOODSPFSL = outnums;
                                                        model.FEESCALE = _outFK;
                                                        model.OUTFEE = _amount;
                                                        model.FEEUNIT = _FEEUNIT;
                                                        model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        model.ENDBILLINGDATE = _SDay;
                                                        model.FEEGRADE = _grade;
                                                        model.REMARK = sBillno;
                                                        model.CREATEUSER = strUserID;
                                                        model.MODIFIEDUSER = strUserID;
                                                        model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                        model.CUSTOMERNAME = strCUSTOMERNAME;
                                                        model.FEETYPE = strFEETYPE;
                                                        list.Add(model);

                                                        _grade++;
                                                        ls_STARTBILLINGDATE = model.ENDBILLINGDATE.AddDays(1).ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    //起始日期已超出费率截止日期
                                                    if (DateTime.Parse(strOLDCUSTFEEDATE) > DateTime.Parse(_endBillDate))
                                                    {
                                                        _endBillDate = strOLDCUSTFEEDATE;
                                                    }


                                                    // Start already beyond the tier end: the whole
                                                    // start-to-end stretch is cut into full blocks of
                                                    // the scale plus a remainder, each a price step
                                                    // higher.
                                                    int _leng = dal.GetDaysCount(strsql, ls_STARTBILLINGDATE.Trim(), _endBillDate);
                                                    int _Big_line_cnt = _leng / _outDays;
                                                    int _Big_line_out = _leng % _outDays;

                                                    // Each full block starts at the current start, is
                                                    // billed at the current price and then raises the
                                                    // price one step.
                                                    for (int j = 0; j < _Big_line_cnt; j++)
                                                    {
                                                        DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        DateTime _SDay = _EdDay.AddDays(_outDays - 1);

                                                        int _outFK = _outDays;
                                                        string _FEEUNIT = _feeunit;
                                                        if (_feeunit.IndexOf("月") > -1)
                                                        {

                                                            DateTime _outTime = _EdDay.AddMonths(_outDays);
                                                            _SDay = _outTime.AddDays(-1);

                                                            if (_SDay > DateTime.Parse(_endBillDate))
                                                            {
                                                                if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                                {
                                                                    _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                                }
                                                                else
                                                                {
                                                                    _SDay = DateTime.Parse(_endBillDate);
                                                                }
                                                            }
                                                            _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                            _outFK = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                        }

                                                        _amount = outnums * _outnums1 * (decimal)_outFK;

                                                        WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                                        model1.FEEPRICE = _outnums1;
                                                        model1.GOODSPFSL = outnums;
                                                        model1.FEESCALE = _outFK;
                                                        model1.OUTFEE = _amount;
                                                        model1.FEEUNIT = _FEEUNIT;
                                                        model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        model1.ENDBILLINGDATE = _SDay;
                                                        model1.FEEGRADE = _grade;
                                                        model1.REMARK = sBillno;
                                                        model1.CREATEUSER = strUserID;
                                                        model1.MODIFIEDUSER = strUserID;
                                                        model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                                        model1.CUSTOMERNAME = strCUSTOMERNAME;
                                                        model1.FEETYPE = strFEETYPE;
                                                        list.Add(model1);

                                                        if (_capprice != new decimal(0))
                                                        {
                                                            if (_outnums1 < _capprice)
                                                            {
                                                                _outnums1 += _addprice;
                                                            }
                                                            else
                                                            {
                                                                _outnums1 = _capprice;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _outnums1 += _addprice;
                                                        }
                                                        _grade++;
                                                        ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                                    }

                                                    // Remainder units after the full blocks form one
                                                    // last row.
                                                    if (_Big_line_out > 0)
                                                    {
                                                        DateTime _EdDay = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        DateTime _SDay = _EdDay.AddDays(_Big_line_out - 1);
                                                        int _outFK = _Big_line_out;
                                                        string _FEEUNIT = _feeunit;
                                                        if (_feeunit.IndexOf("月") > -1)
                                                        {

                                                            DateTime _outTime = _EdDay.AddMonths(_Big_line_out);
                                                            _SDay = _outTime.AddDays(-1);

                                                            if (_SDay > DateTime.Parse(_endBillDate))
                                                            {
                                                                if (_SDay > DateTime.Parse(strOLDCUSTFEEDATE))
                                                                {
                                                                    _SDay = DateTime.Parse(strOLDCUSTFEEDATE);
                                                                }
                                                                else
                                                                {
                                                                    _SDay = DateTime.Parse(_endBillDate);
                                                                }
                                                            }
                                                            _FEEUNIT = _feeunit.Trim().Substring(0, 1) + "天";
                                                            _outFK = dal.GetDaysCount("day", _EdDay.ToString().Trim(), _SDay.ToString().Trim());
                                                        }

                                                        _amount = outnums * _outnums1 * (decimal)_outFK;

                                                        model.FEEPRICE = _outnums1;
                                                        model.GOODSPFSL = outnums;
                                                        model.FEESCALE = _outFK;
                                                        model.OUTFEE = _amount;
                                                        model.FEEUNIT = _FEEUNIT;
                                                        model.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                                        model.ENDBILLINGDATE = _SDay;
                                                        model.FEEGRADE = _grade;
                                                        model.REMARK = sBillno;
                                                        model.CREATEUSER = strUserID;
                                                        model.MODIFIEDUSER = strUserID;
                                                        model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                        model.CUSTOMERNAME = strCUSTOMERNAME;
                                                        model.FEETYPE = strFEETYPE;
                                                        list.Add(model);

                                                        _grade++;
                                                        ls_STARTBILLINGDATE = model.ENDBILLINGDATE.AddDays(1).ToString();
                                                    }
                                                }

                                            }

                                        }
                                        else
                                        {
                                            //无递增价格时按最后阶段一次计算
                                            _amount = outnums * _price * (decimal)iDays;

                                            // Without ADDPRICE the whole remaining period is one
                                            // row at the base price: quantity 4, price 1.0 and 20
                                            // days give 80.
                                            WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                            model1.FEEPRICE = _price;
                                            model1.GOODSPFSL = outnums;
                                            model1.FEESCALE = iDays;
                                            model1.OUTFEE = _amount;
                                            model1.FEEUNIT = _feeunit;
                                            model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                            model1.ENDBILLINGDATE = DateTime.Parse(strOLDCUSTFEEDATE.Trim());
                                            model1.FEEGRADE = _grade;
                                            model1.REMARK = sBillno;
                                            model1.CREATEUSER = strUserID;
                                            model1.MODIFIEDUSER = strUserID;
                                            model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                            model1.CUSTOMERNAME = strCUSTOMERNAME;
                                            model1.FEETYPE = strFEETYPE;
                                            list.Add(model1);
                                            _grade++;

                                            // Advances the start past the billed period.
                                            ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                        }
                                    }
                                    #endregion
                                }
                                else
                                {
                                    //非财务日期最后阶段
                                    if (isKuCun)
                                    {
                                        // In stock runs a non-last tier that ended before the
                                        // current start is skipped.
                                        if (DateTime.Parse(ls_STARTBILLINGDATE) > DateTime.Parse(ds.Tables[0].Rows[ln_cnt]["ENDBILLINGDATE"].ToString()))
                                        {
                                            continue;
                                        }
                                    }
                                    // A non-last tier is billed only up to its own end or the
                                    // period end, whichever comes first.
                                    if (DateTime.Parse(strOLDCUSTFEEDATE) < DateTime.Parse(_endBillDate))
                                    {
                                        _endBillDate = strOLDCUSTFEEDATE;
                                    }
                                    // Length of this tier's share in its unit; zero or less writes
                                    // no row for it.
                                    iDays = dal.GetDaysCount(strsql, ls_STARTBILLINGDATE, _endBillDate.Trim());//获得本次结算的计费天数
                                    if (iDays > 0)
                                    {
                                        {
                                            // Flat fee for this tier: quantity times base price
                                            // times its length.
                                            _amount = outnums * _price * (decimal)iDays;

                                            WmsRateDetailEntity model1 = new WmsRateDetailEntity();
                                            model1.FEEPRICE = _price;
                                            model1.GOODSPFSL = outnums;
                                            model1.FEESCALE = iDays;
                                            model1.OUTFEE = _amount;
                                            model1.FEEUNIT = _feeunit;
                                            model1.STARTBILLINGDATE = DateTime.Parse(ls_STARTBILLINGDATE);
                                            model1.ENDBILLINGDATE = DateTime.Parse(_endBillDate.Trim());
                                            model1.FEEGRADE = _grade;
                                            model1.REMARK = sBillno;
                                            model1.CREATEUSER = strUserID;
                                            model1.MODIFIEDUSER = strUserID;
                                            model1.ASSOCIATEDNO = strASSOCIATEDNO;
                                            model1.CUSTOMERNAME = strCUSTOMERNAME;
                                            model1.FEETYPE = strFEETYPE;
                                            list.Add(model1);
                                            _grade++;

                                            // The next tier starts the day after this tier's
                                            // billed end.
                                            ls_STARTBILLINGDATE = model1.ENDBILLINGDATE.AddDays(1).ToString();
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                // Writes every collected tier row inside the caller's transaction.
                if (list != null)
                {
                    if (list.Count > 0)
                    {
                        foreach (WmsRateDetailEntity item in list)
                        {
                            string sql1 = "insert into [wms_settlement_detail_rate_detail_temp](GID,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,CREATEUSER,CREATETIME,ASSOCIATEDNO,CUSTOMERNAME,FEETYPE,FEEGRADE,STARTBILLINGDATE,ENDBILLINGDATE,FEESCALE,FEEUNIT,MODIFIEDUSER) values(newid(),'{0}','{1}','{2}','{3}','{4}',getdate(),'{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}')";
                            string _sql = string.Format(sql1, item.FEEPRICE, item.GOODSPFSL, item.OUTFEE, item.REMARK, item.CREATEUSER, item.ASSOCIATEDNO, item.CUSTOMERNAME, item.FEETYPE, item.FEEGRADE, item.STARTBILLINGDATE, item.ENDBILLINGDATE, item.FEESCALE, item.FEEUNIT, item.MODIFIEDUSER);
                            _rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, _sql, null);
                            // A failed insert rolls back the whole transaction passed in by the
                            // caller.
                            if (_rows != 1)
                            {
                                sqlTran.Rollback();
                                _resu = -1;
                            }
                        }
                    }
                }
            }
            else
            {
                list = null;

            }

        }


        #endregion


    }
}

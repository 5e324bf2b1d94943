/*
 * Answers the settlement screens' AJAX calls. Page_Load copies the user from Session and every
 * option from the query string into fields, then picks one handler by the lower-cased handle value
 * and writes its return value to the response. Reader handlers turn a JSON-like search string into
 * SQL fragments, query through the data-access classes and build grid JSON by hand. Selection
 * handlers keep three Session tables under keys the client chooses: picked fees, picked work
 * orders and a one-row total. Each of them ends in GetSumFeeJson, and the post handlers copy the
 * tables to another Session key for the next step.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Authority;
using System.Collections.Generic;
using System.Linq;
using CalbeRo.Log;


namespace CalbeRo.Settlements
{
    /// <summary>
    /// One instance serves one request. Page_Load fills every field below and the chosen handler
    /// reads them. Only the Session entries survive to the next call, so any state that must last
    /// between clicks lives in the named Session tables.
    /// </summary>
    public class SettlementGridSourceApp : PageBase
    {
        //----------全局变量--------
        string strHandle = null;
        string strCondition = null;
        /// <summary>
        /// Work order number with single quotes doubled. Besides feeding handlers directly,
        /// GetOrderTable and GetFeeByOrderBsnoTable test this field for null to decide whether to
        /// add their BSNO filter, so it must be set whenever they are asked for one order.
        /// </summary>
        string strBSNO = null;
        /// <summary>
        /// Search criteria shaped like {"cus":"ABC","no":"DR1"}. Every parser in this class strips
        /// braces and brackets, splits on commas and then on colons, so keys and values cannot
        /// contain those characters without being cut apart.
        /// </summary>
        string strSearch = null;
        /// <summary>
        /// Second criteria string in the same key:value shape, read only by the fee-grid readers to
        /// filter fee rows of one work order.
        /// </summary>
        string strFeeSearch = null;
        /// <summary>
        /// Target currency, upper-cased by Page_Load. The value "ALL" keeps each fee in its own
        /// currency; any other value makes IsDifferentCurrency compare against it and
        /// PostRecvSettlementSession convert into it.
        /// </summary>
        string strCurrency = null;
        string strBillNO = null;
        string strALLBSNO = null;
        /// <summary>
        /// Session key of the picked-fee table. The client chooses the key and sends it on every
        /// call, so different screens in one session can keep separate selections.
        /// </summary>
        string strOrderCacheName = null;
        string strSelectedOrder = null;
        string strCheckType = null;
        string strFeeID = null;
        string strPostSessionID = null;
        /// <summary>
        /// Rate used by PostRecvSettlementSession when a fee's currency differs from the target
        /// currency. It stays 0 when the exchange value is absent, which turns every converted
        /// amount into 0.
        /// </summary>
        decimal dExchangeRate = 0;
        /// <summary>
        /// New open amounts for one fee, written into the cached fee row by ChangeFeeCstl together
        /// with dUSTL.
        /// </summary>
        decimal dCSTL = 0;
        decimal dUSTL = 0;
        /// <summary>
        /// One-based page number and page size for the list readers. Leaving either at 0 makes
        /// those readers run their unpaged query instead.
        /// </summary>
        int iCurrentPage = 0;
        int iShowPage = 0;
        string strSettlementID = null;
        string strCompanyID = null;
        string strShowName = null;
        string strDeptName = null;
        //modPaySettlementSearch(付费货款查询)
        //modRecvSettleSearch(收费结算查询)
        //modRecvSettleAppSearch(收费结算申请查询)
        //modPaySettleAppSearch(付费结算申请查询)
        string strDoTypeName = null;
        /// <summary>
        /// Id of the signed-in user, used for authority lookups, for the cancel calls and as the
        /// author of log entries.
        /// </summary>
        string strUserID = null;
        //创建核销单缓存名称
        string strVerifyCacheName = null;
        //核销的收费到款GID
        string strRecvAmountGID = null;
        //付款申请GID
        string strPayAppGID = null;

        //----新增----
        //单据合计金额
        string strTotalCacheName = null;
        //工作单BSNO集合
        string strBsnoCacheName = null;
        //业务类别
        string stroplb = null;
        //业务类型
        string strbstype = null;


        /// <summary>
        /// Every query value is read before dispatch, so a handler may use any field regardless of
        /// which handle was requested.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A missing Session entry leaves its field null; later authority and SQL code receives
            // that null rather than failing here.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            // Trimming and lower-casing makes " OrderList" and "orderlist" select the same branch
            // in the dispatch below.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["oplb"] != null)
            {
                this.stroplb = Request.QueryString["oplb"].ToString().Trim();
            }
            if (Request.QueryString["bstype"] != null)
            {
                this.strbstype = Request.QueryString["bstype"].ToString().Trim();
            }
            if (Request.QueryString["condition"] != null)
            {
                strCondition = Request.QueryString["condition"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                // Doubling quotes turns AB'C into AB''C, so the value stays one literal when it is
                // spliced between single quotes in SQL text.
                strBSNO = EscapeSqlValue(Request.QueryString["bsno"].ToString());
            }
            if (Request.QueryString["billno"] != null)
            {
                this.strBillNO = EscapeSqlValue(Request.QueryString["billno"].ToString());
            }
            if (Request.QueryString["payappid"] != null)
            {
                this.strPayAppGID = Request.QueryString["payappid"].ToString();
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding gb = new System.Text.UnicodeEncoding();
                this.strSearch = EscapeSqlValue(gb.GetString(gb.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString()))));

            }
            if (Request.QueryString["fsearch"] != null)
            {
                System.Text.UnicodeEncoding gb = new System.Text.UnicodeEncoding();
                this.strFeeSearch = EscapeSqlValue(gb.GetString(gb.GetBytes(Regex.Unescape(Request.QueryString["fsearch"].ToString()))));
            }
            if (Request.QueryString["all"] != null)
            {
                System.Text.UnicodeEncoding gb = new System.Text.UnicodeEncoding();
                this.strALLBSNO = gb.GetString(gb.GetBytes(Regex.Unescape(Request.QueryString["all"].ToString())));
            }
            if (Request.QueryString["ordercachename"] != null)
            {
                strOrderCacheName = Request.QueryString["ordercachename"].ToString();
            }
            if (Request.QueryString["selectedorder"] != null)
            {
                strSelectedOrder = Request.QueryString["selectedorder"].ToString();
            }
            if (Request.QueryString["op"] != null)
            {
                strCheckType = Request.QueryString["op"].ToString();
            }
            if (Request.QueryString["feeid"] != null)
            {
                strFeeID = EscapeSqlValue(Request.QueryString["feeid"].ToString().Trim());
            }
            if (Request.QueryString["postsession"] != null)
            {
                strPostSessionID = Request.QueryString["postsession"].ToString();
            }
            if (Request.QueryString["exchange"] != null)
            {
                // decimal.Parse throws FormatException for non-numeric text, so a bad exchange
                // value fails the whole request before any handler runs; an absent value keeps 0.
                dExchangeRate = decimal.Parse(Request.QueryString["exchange"].ToString());
            }
            if (Request.QueryString["cstl"] != null)
            {
                dCSTL = decimal.Parse(Request.QueryString["cstl"].ToString());
            }
            if (Request.QueryString["ustl"] != null)
            {
                dUSTL = decimal.Parse(Request.QueryString["ustl"].ToString());
            }
            if (Request.QueryString["currency"] != null)
            {
                strCurrency = Request.QueryString["currency"].ToString().Trim().ToUpper();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // A missing cur_page or show_page resets to 0, the value that tells the list
                // readers not to page; a non-integer value throws.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            if (Request.QueryString["settlementid"] != null)
            {
                this.strSettlementID = EscapeSqlValue(Request.QueryString["settlementid"].ToString());
            }
            if (Request.QueryString["do"] != null)
            {
                // The do value selects both the authority module consulted and the sign of the net
                // totals in GetSumFeeJson; every comparison uses the lower-cased form.
                this.strDoTypeName = Request.QueryString["do"].ToString().ToLower();
            }
            //获取核销单缓存名称
            if (Request.QueryString["verifycachename"] != null)
            {
                this.strVerifyCacheName = Request.QueryString["verifycachename"].ToString();
            }
            //获取当前核销的收费到款GID
            if (Request.QueryString["recvamountid"] != null)
            {
                this.strRecvAmountGID = EscapeSqlValue(Request.QueryString["recvamountid"].ToString());
            }
            //获取当前工作单合计缓存名称
            if (Request.QueryString["totalcachename"] != null)
            {
                this.strTotalCacheName = Request.QueryString["totalcachename"].ToString();
            }
            //获取当前工作单条数缓存名称
            if (Request.QueryString["bsnocachename"] != null)
            {
                this.strBsnoCacheName = Request.QueryString["bsnocachename"].ToString();
            }

            // Each branch lists the fields its handler needs. When one is missing no branch
            // matches and the response body stays empty, which the client receives as a blank
            // reply instead of an error.
            if (strHandle != null)
            {
                if (strHandle == "orderlist")
                {
                    // Unfiltered list of work orders that still have open fees.
                    Response.Write(GetSeaeOrder());
                }
                else if (strHandle == "feelist" && strBSNO != null)
                {
                    // Fees of one order that are not yet in an open payment application.
                    Response.Write(GetFeeList(strBSNO));
                }
                else if (strHandle == "ordersearch")
                {
                    // Filtered work-order search; it also drops the picked-fee cache named by
                    // ordercachename.
                    Response.Write(GetSeaeOrderBySearch(strSearch));
                }
                else if (strHandle == "billlist")
                {
                    Response.Write(GetSettleBill(strBillNO));
                }
                else if (strHandle == "settlelist")
                {
                    // List and count are separate calls: settlelist returns one page,
                    // settlelistpage the total row count for the pager, and both apply the same
                    // filters.
                    Response.Write(GetSettleList());
                }
                else if (strHandle == "settlelistpage")
                {
                    Response.Write(GetSettleListPage());
                }
                else if (strHandle == "orderfee")
                {
                    // Open fees of one order, ticked where they already sit in the fee cache.
                    Response.Write(GetSelectedOrderFee(strBSNO));
                }
                else if (strHandle == "bankinfo")
                {
                    Response.Write(GetBankInfoList());
                }
                else if (strHandle == "cacheorder" && strOrderCacheName != null && strBsnoCacheName != null && strTotalCacheName != null && strSearch != null)
                {
                    // Selects or clears every order of the current search, depending on op.
                    Response.Write(CheckAllOrder(strSearch, strBsnoCacheName, strOrderCacheName, strTotalCacheName, strCheckType));
                }
                else if (strHandle == "checkorder" && strBSNO != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null)
                {
                    // Checks or unchecks one whole work order together with all of its open fees.
                    Response.Write(ExcuteCheckOrder(strBSNO, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName));
                }
                else if (strHandle == "checkfee" && strFeeID != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null && strBSNO != null)
                {
                    //--解决反复选择相同IE地址缓存问题--
                    Response.Write(ExcuteCheckFee(strFeeID, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName, strBSNO));
                }
                else if (strHandle == "checkallfee" && strBSNO != null && strOrderCacheName != null && strCheckType != null)
                {
                    // Merges or removes all open fees of one order without replacing the rest of
                    // the cache.
                    Response.Write(ExcuteCheckAllFee(strBSNO, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName));
                }
                else if (strHandle == "validatepost" && strOrderCacheName != null)
                {
                    // Returns flags telling the client whether the picked fees mix customers or
                    // currencies before it posts them.
                    Response.Write(ValidatePostInfo(strOrderCacheName));
                }
                else if (strHandle == "valibsnotype" && strBsnoCacheName != null)
                {
                    // Reports whether all picked orders share one OPLBNAME.
                    Response.Write(ValiBsnoTypeName(strBsnoCacheName));
                }
                else if (strHandle == "postrecvsettle" && strPostSessionID != null && strOrderCacheName != null)
                {
                    // Receiving side: serialises the picked fees into JSON text stored under the
                    // postsession key.
                    Response.Write(PostRecvSettlementSession(strPostSessionID, strOrderCacheName));
                }
                else if (strHandle == "postpaysettle" && strPostSessionID != null && strOrderCacheName != null)
                {
                    // Paying side: stores copies of the three selection tables as one DataSet
                    // under the postsession key.
                    Response.Write(PostPaySettlementSession(strPostSessionID, strBsnoCacheName, strOrderCacheName, strTotalCacheName));
                }
                else if (strHandle == "changefee" && strOrderCacheName != null && strFeeID != null && strBsnoCacheName != null && strTotalCacheName != null && strBSNO != null)
                {
                    // Overrides the open amounts of one fee in the cache with the cstl and ustl
                    // values.
                    Response.Write(ChangeFeeCstl(strOrderCacheName, strFeeID, dCSTL, dUSTL, strBsnoCacheName, strTotalCacheName, strBSNO));
                }
                else if (strHandle == "settleeditfee" && strSettlementID != null && strBSNO != null)
                {
                    // Both settlement edit handles run the same fee detail query by settlement
                    // GID.
                    Response.Write(GetSettlementEditFeeByGID(strSettlementID, strBSNO));
                }
                else if (strHandle == "paysettleeditfee" && strSettlementID != null && strBSNO != null)
                {
                    Response.Write(GetSettlementEditFeeByGID(strSettlementID, strBSNO));
                }
                else if (strHandle == "payauditorderlist" && strBillNO != null)
                {
                    // Orders of one payment application bill; the search value must be present
                    // here.
                    Response.Write(GetFeePayApplyOrder(strBillNO, strSearch));
                }
                else if (strHandle == "payauditfeelist" && strBSNO != null)
                {
                    Response.Write(GetPaySettleApplicationList(strBSNO));
                }
                else if (strHandle == "cancelrecvsettle" && strBillNO != null)
                {
                    // A receiving settlement is cancelled through CacelRecvSettle, which takes the
                    // user from Session.
                    Response.Write(CacelRecvSettle(strBillNO));
                }
                else if (strHandle == "cancelpaysettle" && strBillNO != null)
                {
                    Response.Write(CancelPaySettlement(strUserID, strBillNO));
                }
                else if (strHandle == "getrecvamount")
                {
                    // Receive amounts of the current company, paged when cur_page and show_page
                    // are set.
                    Response.Write(GetReceiveAmountList());
                }
                else if (strHandle == "getrecvamountpage")
                {
                    // Row count for the receive-amount pager.
                    Response.Write(GetReceiveAmountListPage());
                }
                else if (strHandle == "getunverfiyrecvamount")
                {
                    // Receive amounts that are neither deleted nor finished.
                    Response.Write(GetUnverifyReceiveAmountList());
                }
                else if (strHandle == "getunverfiyrecvamountpage")
                {
                    Response.Write(GetUnverifyReceiveAmountListPage());
                }
                else if (strHandle == "cacheverify")
                {
                    // Adds one receive-amount GID to the verify cache named by verifycachename.
                    Response.Write(CacheReceiveAmountVerify(strVerifyCacheName, strRecvAmountGID));
                }
                else if (strHandle == "getverifycache" && strVerifyCacheName != null)
                {
                    Response.Write(GetVerifyCacheRecvAmount(strVerifyCacheName));
                }
                else if (strHandle == "deleterecvamount" && strRecvAmountGID != null)
                {
                    // Writes a numeric code; DeleteReceiveAmountByGID lists their meanings.
                    Response.Write(DeleteReceiveAmountByGID(strRecvAmountGID));
                }
                else if (strHandle == "refreshorder" && strOrderCacheName != null && strBsnoCacheName != null && strTotalCacheName != null && strSearch != null)
                {
                    // Redraws the order grid either from the order cache or from a fresh search,
                    // depending on op.
                    Response.Write(RefreshOrder(strSearch, strBsnoCacheName, strOrderCacheName, strTotalCacheName, strCheckType));
                }
                else if (strHandle == "getchecksumfeejson" && strFeeID != null && strDoTypeName != null)
                {
                    // Payment totals for a comma-separated list of fee GIDs.
                    Response.Write(GetCheckSumfeeJson(strDoTypeName, strFeeID));
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Null passes through so callers can keep testing fields for null. Only the apostrophe
            // changes: O'Neil becomes O''Neil and every other character is kept.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 删除到款
        /// </summary>
        /// <param name="tempRecvAmountGID"></param>
        /// <returns></returns>
        private int DeleteReceiveAmountByGID(string tempRecvAmountGID)
        {
            // Result codes: 0 when no record matches, -2 finished, -3 partly applied (DoAmount
            // above 0), -4 already marked deleted, otherwise the count returned by the data-access
            // delete.
            int intCount = 0;

            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            ReceiveAmountEntity recvAmountEntity = new ReceiveAmountEntity();
            // The entity is tested both for null and for a null GID, because either form means no
            // matching row; both leave the result at 0.
            recvAmountEntity = recvAmountDA.GetRecvAmountByGID(tempRecvAmountGID);
            if (recvAmountEntity != null)
            {
                if (recvAmountEntity.GID != null)
                {
                    // The checks run in this order, so a finished record reports -2 even when it
                    // also has an applied amount; an unfinished record with DoAmount 50 reports
                    // -3.
                    if (recvAmountEntity.IsFinish == true)
                    {
                        intCount = -2;
                    }
                    else if (recvAmountEntity.DoAmount > 0)
                    {
                        intCount = -3;
                    }
                    else if (recvAmountEntity.IsDelete == true)
                    {
                        intCount = -4;
                    }
                    else
                    {
                        // Reached only for a record that exists, is unfinished, has nothing
                        // applied and is not marked deleted.
                        intCount = recvAmountDA.DeleteRecvAmountByGID(tempRecvAmountGID);
                    }
                }
            }
            return intCount;
        }

        /// <summary>
        /// 获取核销单缓存中的所有到款信息
        /// </summary>
        /// <param name="tempVerifyCacheName"></param>
        /// <returns></returns>
        private string GetVerifyCacheRecvAmount(string tempVerifyCacheName)
        {
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            DataTable resultTable = null;
            DataTable cacheTable = new DataTable();
            // When the key is unknown the new empty table is kept, so no GIDs are collected below.
            if (Session[tempVerifyCacheName] != null)
            {
                cacheTable = (DataTable)Session[tempVerifyCacheName];
            }
            string validateTemps = "";
            if (cacheTable != null)
            {
                if (cacheTable.Rows.Count > 0)
                {
                    for (int i = 0; i < cacheTable.Rows.Count; i++)
                    {
                        // Builds a quoted list such as 'g1','g2', for the IN clause; the trailing
                        // comma is removed right after.
                        validateTemps += "'" + cacheTable.Rows[i]["GID"].ToString() + "',";
                    }
                }
            }
            if (validateTemps.Trim().EndsWith(","))
            {
                validateTemps = validateTemps.Trim().Substring(0, validateTemps.Trim().Length - 1);
            }
            // DOAMOUNT and UNSETTLE both hold the unapplied remainder: RECVAMOUNT 1000 with
            // DOAMOUNT 300 shows 700 in each, and a NULL on either side counts as 0. Column 0 is
            // the GID used as row id.
            string strSqlResult = string.Format("SELECT A.GID,B.SHORTNAME,A.CURRENCY,(ISNULL(A.RECVAMOUNT,0) - ISNULL(A.DOAMOUNT,0)) AS DOAMOUNT,(ISNULL(A.RECVAMOUNT,0) - ISNULL(A.DOAMOUNT,0)) AS UNSETTLE  FROM ch_fee_recvamount AS A INNER JOIN info_client AS B ON A.CLIENTID = B.GID WHERE A.GID IN ({0})", validateTemps);
            resultTable = recvAmountDA.GetExcuteSql(strSqlResult).Tables[0];

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            // The data array starts with "1" so the grid shows every cached amount ticked; the
            // other columns follow in query order after the id column.
            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + resultTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"1\",");
                //每行数据
                for (int j = 1; j < resultTable.Columns.Count; j++)
                {
                    // The last cell and the last row get no trailing comma, which keeps the
                    // hand-built JSON well formed.
                    if (j == resultTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + resultTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + resultTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == resultTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 缓存核销单到款
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <param name="tempRecvAmountGID"></param>
        /// <returns></returns>
        private int CacheReceiveAmountVerify(string tempCacheName, string tempRecvAmountGID)
        {
            // Keeps the GIDs of receive amounts picked for verification as a one-column table in
            // Session.
            int intCount = 0;
            DataTable cacheTable = null;
            if (Session[tempCacheName] != null)
            {
                cacheTable = (DataTable)Session[tempCacheName];
                for (int i = 0; i < cacheTable.Rows.Count; i++)
                {
                    if (!cacheTable.Rows[i]["GID"].ToString().Equals(tempRecvAmountGID))
                    {
                        DataRow newRow = cacheTable.NewRow();
                        newRow["GID"] = tempRecvAmountGID;
                        cacheTable.Rows.Add(newRow);
                    }
                }
            }
            else
            {
                // First use of the key builds the single GID column that GetVerifyCacheRecvAmount
                // and ValidatePostInfo read back.
                cacheTable = new DataTable();
                cacheTable.Columns.Add("GID");
                DataRow newRow = cacheTable.NewRow();
                newRow["GID"] = tempRecvAmountGID;
                cacheTable.Rows.Add(newRow);
            }
            Session[tempCacheName] = cacheTable;
            // Every path reports 1.
            intCount = 1;
            return intCount;
        }


        /// <summary>
        /// 获取未核销到款信息的记录数
        /// </summary>
        /// <returns></returns>
        private int GetUnverifyReceiveAmountListPage()
        {
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            // Counts undeleted, unfinished receive amounts with the filters of
            // GetUnverifyReceiveAmountList, so the pager total fits the pages that list shows.
            string strSqlResult = "SELECT COUNT(*) FROM ch_fee_recvamount as A WHERE ISNULL(ISDELETE,0) <> 1 AND ISFINISH <> 1 ";
            string conditions = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strJsonWhere = strSearch;
                    // Removing braces and brackets flattens {"btime":"x","cus":"y"} into
                    // "btime":"x","cus":"y", which the comma split then cuts into key:value parts.
                    strJsonWhere = strJsonWhere.Replace("{", "");
                    strJsonWhere = strJsonWhere.Replace("}", "");
                    strJsonWhere = strJsonWhere.Replace("[", "");
                    strJsonWhere = strJsonWhere.Replace("]", "");
                    string[] searchs = strJsonWhere.Split(',');
                    
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        // Each part must contain a colon; a part without one leaves a
                        // single-element array and temps[1] throws. A value with its own colon is
                        // cut at that colon.
                        string[] temps = searchs[i].Split(':');
                        // Blank values are skipped, so empty form fields add no condition.
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // convert(char(10), x, 120) keeps only the yyyy-mm-dd part, so
                                    // comparing it with a typed day as text includes that whole
                                    // day at either bound.
                                    conditions += string.Format(" AND convert(char(10),SETTLETIME,120) >= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    conditions += string.Format(" AND convert(char(10),SETTLETIME,120) <= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    // Customer and bill number match anywhere in the text, because
                                    // the LIKE pattern has % on both sides.
                                    conditions += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", temps[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    conditions += string.Format(" AND BILLNO LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    strSqlResult += conditions;
                }
            }
            // The single COUNT(*) cell is read as text and parsed into the returned total.
            int totalCount = int.Parse(recvAmountDA.GetExcuteSql(strSqlResult).Tables[0].Rows[0][0].ToString());
            return totalCount;
        }

        /// <summary>
        /// 获取未核销到款信息
        /// </summary>
        /// <returns></returns>
        private string GetUnverifyReceiveAmountList()
        {
            // Lists undeleted, unfinished receive amounts as grid JSON, newest first, paged when
            // both paging values are positive.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            DataTable reslutTable = null;

            string conditions = "";
            string conditionsTop = "";
            string conditionsAll = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strJsonWhere = strSearch;
                    strJsonWhere = strJsonWhere.Replace("{", "");
                    strJsonWhere = strJsonWhere.Replace("}", "");
                    strJsonWhere = strJsonWhere.Replace("[", "");
                    strJsonWhere = strJsonWhere.Replace("]", "");
                    string[] searchs = strJsonWhere.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "btime":
                                    conditions += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    conditions += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    conditions += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", temps[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    conditions += string.Format(" AND A.BILLNO LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            string sqlWhereTop = "";
            string sqlWhereAll = "";

            // Paging needs both page number and page size above zero; otherwise the unpaged query
            // below returns every open record.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Page 1 simply takes TOP show_page rows in creation-time order.
                    sqlWhereTop = string.Format(" SELECT {0} A.GID,A.DESCRIPTION, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME, A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID  WHERE ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1 " + conditionsAll + conditions + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Later pages skip earlier rows: with show_page 20 and cur_page 3,
                    // conditionsTop becomes "top 40" and conditionsAll "top 20", so the outer
                    // query takes the 20 newest rows whose GIDs are not among the 40 newest, rows
                    // 41 to 60.
                    conditionsTop = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    conditionsAll = "top " + iShowPage.ToString();

                    // The filters and the ordering are repeated inside the NOT IN subquery; if
                    // they differed, the skipped rows would not be the rows of the earlier pages.
                    sqlWhereTop = string.Format(" SELECT {0} A.GID,A.DESCRIPTION, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID  LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1 AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_recvamount WHERE 1 > 0 " + sqlWhereAll + conditions + " AND ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1 ORDER BY CREATETIME DESC ) " + sqlWhereAll + conditions + " ORDER BY A.CREATETIME DESC ", conditionsAll, conditionsTop);
                }
            }
            else
            {
                // Unpaged form: every open record, newest first.
                sqlWhereTop = " SELECT A.GID,A.DESCRIPTION, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY, ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT, A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1  ORDER BY A.CREATETIME DESC ";
            }

            // Column 0 of the result is the GID that becomes the grid row id.
            reslutTable = recvAmountDA.GetExcuteSql(sqlWhereTop).Tables[0];

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");

            for (int i = 0; i < reslutTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + reslutTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                // The leading "0" is the unticked checkbox cell.
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < reslutTable.Columns.Count; j++)
                {
                    if (j == reslutTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == reslutTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取到款信息的记录数
        /// </summary>
        private int GetReceiveAmountListPage()
        {
            // Counts undeleted receive amounts, finished or not, for the pager of
            // GetReceiveAmountList.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            string strSqlResult = "SELECT COUNT(*) FROM ch_fee_recvamount as A WHERE ISNULL(ISDELETE,0) <> 1 ";
            string conditions = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strJsonWhere = strSearch;
                    strJsonWhere = strJsonWhere.Replace("{", "");
                    strJsonWhere = strJsonWhere.Replace("}", "");
                    strJsonWhere = strJsonWhere.Replace("[", "");
                    strJsonWhere = strJsonWhere.Replace("]", "");
                    string[] searchs = strJsonWhere.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "btime":
                                    conditions += string.Format(" AND convert(char(10),CREATETIME,120) >= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    conditions += string.Format(" AND convert(char(10),CREATETIME,120) <= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    // The customer filter goes through info_client.SHORTNAME in a
                                    // subquery, because the amount table itself holds only the
                                    // client GID.
                                    conditions += string.Format(" AND (CLIENTID IN (SELECT GID FROM info_client WHERE SHORTNAME LIKE  '%{0}%'))  ", temps[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    conditions += string.Format(" AND NO LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    strSqlResult += conditions;
                }
            }
            int totalCount = int.Parse(recvAmountDA.GetExcuteSql(strSqlResult).Tables[0].Rows[0][0].ToString());
            return totalCount;
        }

        /// <summary>
        /// 获取到款信息
        /// </summary>
        /// <returns></returns>
        private string GetReceiveAmountList()
        {
            // Lists receive amounts of the Session company as grid JSON, with the same TOP / NOT
            // IN paging as the unverified list.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            DataTable reslutTable = null;
            string conditions = "";
            string conditionsTop = "";
            string conditionsAll = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strJsonWhere = strSearch;
                    strJsonWhere = strJsonWhere.Replace("{", "");
                    strJsonWhere = strJsonWhere.Replace("}", "");
                    strJsonWhere = strJsonWhere.Replace("[", "");
                    strJsonWhere = strJsonWhere.Replace("]", "");
                    string[] searchs = strJsonWhere.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "btime":
                                    conditions += string.Format(" AND convert(char(10),A.CREATETIME,120) >= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    conditions += string.Format(" AND convert(char(10),A.CREATETIME,120) <= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    conditions += string.Format(" AND (A.CLIENTID IN (SELECT GID FROM info_client WHERE SHORTNAME LIKE  '%{0}%'))  ", temps[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    conditions += string.Format(" AND A.NO LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            //定义SQL
            string sqlWhereTop = "";
            string sqlWhereAll = "";

            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // The outer query keeps only rows whose COMPANYID equals the company read from
                    // Session.
                    sqlWhereTop = string.Format(" SELECT {0} A.GID,A.DESCRIPTION,A.NO, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME, A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISDELETE <> 1 AND COMPANYID = '" + this.strCompanyID + "' " + conditionsAll + conditions + " ORDER BY A.CREATETIME DESC ", "top " +iShowPage.ToString());
                }
                else
                {
                    // Same arithmetic as the unverified list: page 2 of size 10 skips the 10
                    // newest rows and takes the next 10.
                    conditionsTop = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    conditionsAll = "top " + iShowPage.ToString();

                    sqlWhereTop = string.Format(" SELECT {0} A.GID,A.DESCRIPTION,A.NO, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISDELETE <> 1 AND COMPANYID = '" + this.strCompanyID + "' AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_recvamount WHERE 1 > 0 " + sqlWhereAll + conditions + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY CREATETIME DESC ) " + sqlWhereAll + conditions + " ORDER BY A.CREATETIME DESC ", conditionsAll, conditionsTop);
                }
            }
            else
            {
                sqlWhereTop = string.Format(" SELECT A.GID,A.DESCRIPTION,A.NO, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY, ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT, A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISDELETE <> 1 AND COMPANYID = '" + this.strCompanyID + "' " + conditionsAll + conditions + " ORDER BY A.CREATETIME DESC ");
            }
            // getStatusNameTable only relabels a FEETYPE column; this result has none, so rows are
            // copied as they are. An empty result becomes a table without columns, which the loop
            // below treats as no rows.
            reslutTable = getStatusNameTable(recvAmountDA.GetExcuteSql(sqlWhereTop).Tables[0]);

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");

            for (int i = 0; i < reslutTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + reslutTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < reslutTable.Columns.Count; j++)
                {
                    if (j == reslutTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == reslutTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 取消付费结算
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        private string CancelPaySettlement(string tempUserID, string tempBillNO)
        {
            // Return codes as text: "-4" when no settlement has the bill number, "-3" when it is
            // already marked deleted, otherwise the value returned by RevocateSettlement.
            string result = "";
            FeeSettlementDA feeSettleDA = new FeeSettlementDA();
            FeeSettlementEntity feeSettlementEntity = new FeeSettlementEntity();
            feeSettlementEntity = feeSettleDA.GetFeeSettlementByBillNO(tempBillNO);
            if (feeSettlementEntity != null)
            {
                if (feeSettlementEntity.GID != null)
                {
                    if (feeSettlementEntity.IsDelete == false)
                    {
                        // Revocation runs only for a bill that exists and is not marked deleted.
                        result = feeSettleDA.RevocateSettlement(tempUserID, tempBillNO).ToString();
                    }
                    else
                    {
                        result = "-3";
                    }
                }
                else
                {
                    result = "-4";
                }
            }
            else
            {
                result = "-4";
            }
            return result;
        }

        /// <summary>
        /// 取消收费结算
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        private string CancelRecvSettlement(string tempUserID, string tempBillNO)
        {
            // Same checks and codes as CancelPaySettlement, calling the same RevocateSettlement.
            string result = "";
            FeeSettlementDA feeSettleDA = new FeeSettlementDA();
            FeeSettlementEntity feeSettlementEntity = new FeeSettlementEntity();
            feeSettlementEntity = feeSettleDA.GetFeeSettlementByBillNO(tempBillNO);
            if (feeSettlementEntity != null)
            {
                if (feeSettlementEntity.GID != null)
                {
                    if (feeSettlementEntity.IsDelete == false)
                    {
                        result = feeSettleDA.RevocateSettlement(tempUserID, tempBillNO).ToString();
                    }
                    else
                    {
                        result = "-3";
                    }
                }
                else
                {
                    result = "-4";
                }
            }
            else
            {
                result = "-4";
            }
            return result;
        }

        /// <summary>
        /// 取消收费结算
        /// </summary>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        private int CacelRecvSettle(string tempBillNO)
        {
            // Returns 0 for an unknown bill, -5 when advance-payment detail rows still use it, -6
            // when the settlement has a voucher number, otherwise the count from the data-access
            // cancel.
            int count = 0;

            FeeSettlementDA settleDA = new FeeSettlementDA();
            FeeSettlementEntity settleEntity = settleDA.GetFeeSettlementByBillNO(tempBillNO);
            if (settleEntity != null)
            {
                if (settleEntity.GID != null)
                {
                    //是否使用
                    T_ALL_DA da_all = new T_ALL_DA();
                    // Counts undeleted rows (ISDELETE 0 or NULL) of the advance-payment detail
                    // table carrying this bill number; any such row blocks the cancel.
                    string strSql = "select count(*) as nums from ch_fee_advance_payment_detail where BILLNO='" + settleEntity.BillNO.ToString() + "' and (ISDELETE=0 or ISDELETE is null)";
                    // GetStrSQL returns the named column as text, parsed here into the count.
                    int nums = int.Parse(da_all.GetStrSQL("nums", strSql));
                    if (nums != 0)
                    {
                       return -5; 
                    }
                    else
                    {
                        // A settlement whose VOUNO is neither NULL nor empty also blocks the
                        // cancel.
                        strSql ="select count(*) as nums from ch_fee_settlement where BILLNO='" + settleEntity.BillNO.ToString() + "' and (ISDELETE=0 or ISDELETE is null) and (VOUNO is not null and VOUNO<>'')";
                        nums = int.Parse(da_all.GetStrSQL("nums", strSql));
                        if (nums != 0)
                        {
                            return -6;
                        }
                    }

                    // The trimmed settlement GID, bill number, current user and company are handed
                    // to the data layer together.
                    count = settleDA.CacelRecvSettle(settleEntity.GID.ToString().Trim(), settleEntity.BillNO, this.strUserID, settleEntity.CompanyID);
                    // Only a result of exactly 1 counts as a completed cancel and gets a log
                    // entry.
                    if (count == 1)
                    {
                        CalbeRo.Models.LogEntity log = new CalbeRo.Models.LogEntity();
                        log.GID = Guid.NewGuid().ToString();
                        log.Name = "撤销收费结算信息";
                        log.LogType = "CANCEL 撤销操作";
                        log.CreateUserID = this.strUserID;
                        // The log text is the display name followed by the CANCEL template filled
                        // with the module label and the bill number.
                        log.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.CANCEL), "收费结算", "结算单号:" + settleEntity.BillNO);

                        Logger.Instance.WriteLog(log);
                    }
                }
            }
            return count;
        }


        /// <summary>
        /// 获取付费申请中的工作单信息
        /// </summary>
        /// <param name="tempBillNO"></param>
        /// <param name="tempSearch"></param>

        public string GetFeePayApplyOrder(string tempBillNO, string tempSearch)
        {
            // tempSearch comes from the search field and must not be null, or the first Replace
            // throws.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");

            // Parts are key:value pairs; each must contain a colon, as in the other parsers.
            string[] strArrSearch = tempSearch.Split(',');

            string strSearchCondition = "";
            string strSearchValue = "";

            for (int i = 0; i < strArrSearch.Length; i++)
            {
                string[] strAll = strArrSearch[i].Split(':');
                if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strAll[0].Replace("\"", ""))
                    {
                        case "cus": //客户代码
                            // Fee filters gather in strSearchValue and go inside the subquery over
                            // ch_fee (alias C), so an order is listed when at least one of its
                            // fees in the application matches.
                            strSearchValue += string.Format(" AND C.CUSTOMERNAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "bno": //业务单号
                            // Order filters gather in strSearchCondition and apply to
                            // VW_Settlement; one text is matched against five reference-number
                            // columns.
                            strSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                            break;
                        case "bt": //开始ETD
                            strSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "et": //结束ETD
                            strSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "ves": //船名
                            strSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "voy": //航次
                            strSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "fnm": //费用名称
                            if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                            {
                                // A value that parses as an integer is a label id from the
                                // drop-down rather than a name, so it adds no condition; any other
                                // text becomes a LIKE filter on the fee name.
                                int intFeeName = -1;
                                try
                                {
                                    intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                }
                                catch
                                {
                                }
                                if (intFeeName == -1)
                                {
                                    strSearchValue += string.Format(" AND C.FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty": //费用类型
                            // int.Parse throws for non-numeric text; 0 or less means every type
                            // and adds nothing.
                            int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intFeeType > 0)
                            {
                                strSearchValue += string.Format(" AND C.FEETYPE = {0}", intFeeType);
                            }
                            break;
                        case "cur": //币种
                            // 1 selects RMB, 2 selects USD; any other number leaves currency
                            // unfiltered.
                            int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intCurre == 1)
                            {
                                strSearchValue += string.Format(" AND C.CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (intCurre == 2)
                            {
                                strSearchValue += string.Format(" AND C.CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;

                    }
                }
            }

            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();

            // RMBSUM and USDSUM are payable minus receivable lines of this order inside the given
            // application, per currency: pay lines of 500 and a receive line of 100 in RMB give
            // RMBSUM 400. A currency without lines yields NULL.
            string strAllResult = string.Format(" SELECT BSNO,OPLBNAME,CUSTOMERNAME,MBLNO,(SELECT (sum(case B.FEETYPE when 2 then B.AMOUNT else 0 end)-sum(case B.FEETYPE when 1 then B.AMOUNT else 0 end)) as AMOUNT FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE B.BSNO=VW_Settlement.BSNO and CURRENCY='RMB' and A.BILLNO ='{0}') as RMBSUM,(SELECT (sum(case B.FEETYPE when 2 then B.AMOUNT else 0 end)-sum(case B.FEETYPE when 1 then B.AMOUNT else 0 end)) as AMOUNT FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE B.BSNO=VW_Settlement.BSNO and CURRENCY='USD' and A.BILLNO ='{0}') as USDSUM,CUSTOMNO,CUSTOMNO2,CUSTNO,HBLNO FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE A.BILLNO ='{0}' {1} ) {2} ", tempBillNO, strSearchValue, strSearchCondition);

            DataTable dt = orderDA.GetExcuteSql(strAllResult).Tables[0];


            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            // Grid JSON: BSNO is the row id and the other columns follow an unticked "0" cell.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取付费货款申请中的付费费用
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        public string GetPaySettleApplicationList(string tempBSNO)
        {
            // Lists fees of one work order that are tied to payment applications, as grid JSON.
            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();
            DataTable reslutTable = null;
            string strJsonWhere = "";
            // Without a fee search no extra condition is added.
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string strFeeText = strFeeSearch;
                    strFeeText = strFeeText.Replace("{", "");
                    strFeeText = strFeeText.Replace("}", "");
                    strFeeText = strFeeText.Replace("[", "");
                    strFeeText = strFeeText.Replace("]", "");
                    string[] searchs = strFeeText.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "cus": //客户代码
                                    strJsonWhere += string.Format(" AND C.CUSTOMERNAME LIKE '%{0}%' ", temps[1].Replace("\"", ""));
                                    break;
                                case "fnm": //费用名称

                                    if (!temps[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                        //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                        int intFeeName = -1;
                                        try
                                        {
                                            intFeeName = int.Parse(temps[1].Replace("\"", "").Trim());
                                        }
                                        catch
                                        {
                                        }
                                        if (intFeeName == -1)
                                        {
                                            strJsonWhere += string.Format(" AND C.FEENAME LIKE '%{0}%' ", temps[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty": //费用类型
                                    int intFeeType = int.Parse(temps[1].Replace("\"", "").Trim());
                                    if (intFeeType > 0)
                                    {
                                        strJsonWhere += string.Format(" AND C.FEETYPE = {0}", intFeeType);
                                    }
                                    break;
                                case "cur": //币种
                                    int intCurre = int.Parse(temps[1].Replace("\"", "").Trim());
                                    if (intCurre == 1)
                                    {
                                        strJsonWhere += string.Format(" AND C.CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (intCurre == 2)
                                    {
                                        strJsonWhere += string.Format(" AND C.CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                case "billno":
                                    //核销申请,核销单GID
                                    string strPayAppBillNO = temps[1].Replace("\"", "").Trim();
                                    if (strPayAppBillNO.Trim() != "")
                                    {
                                        strJsonWhere += string.Format(" AND A.billno = '{0}' ", strPayAppBillNO.Trim());
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            //右边选中的核销对象

            string strAllResult = string.Format(" SELECT C.GID,C.FEETYPE,C.CUSTOMERNAME,C.FEENAME,C.CURRENCY,C.AMOUNT,B.AMOUNT,B.AMOUNT,OPLB=(SELECT OPLB FROM VW_Settlement WHERE BSNO=C.BSNO),C.REMARK  FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE  C.BSNO IN (SELECT BSNO FROM VW_Settlement WHERE 1 > 0 AND BSNO = '{0}') {1}", strBSNO, strJsonWhere);
            // Uses the strBSNO field, which holds the same value as tempBSNO. B.AMOUNT is selected
            // twice, so two grid columns start from the applied amount; OPLB comes from
            // VW_Settlement by a correlated subquery and FEETYPE is relabelled.
            reslutTable = getStatusNameTable(orderDA.GetExcuteSql(strAllResult).Tables[0]);

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            for (int i = 0; i < reslutTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + reslutTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < reslutTable.Columns.Count; j++)
                {
                    if (j == reslutTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == reslutTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取银行信息
        /// </summary>
        /// <returns></returns>
        public string GetBankInfoList()
        {
            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();
            // Every row of sys_bank; the columns are read by position below: 0 id, 1 code, 2
            // currency, 3 bank name, 4 account.
            string strAllResult = "SELECT GID,CODENAME,CURRENCY,BANKNAME,ACCOUNT FROM sys_bank";
            DataTable resultTable = orderDA.GetExcuteSql(strAllResult).Tables[0];

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("banks:[");
            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                // The first object has no leading comma and each later one does, which keeps the
                // array well formed without trimming afterwards.
                if (i == 0)
                {
                    strb.Append("{id:\"" + resultTable.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    strb.Append(",{id:\"" + resultTable.Rows[i][0].ToString() + "\",");
                }
                strb.Append("\"code\":\"" + resultTable.Rows[i][1].ToString() + "\",");
                strb.Append("\"cur\":\"" + resultTable.Rows[i][2].ToString() + "\",");
                strb.Append("\"bank\":\"" + resultTable.Rows[i][3].ToString() + "\",");
                strb.Append("\"acc\":\"" + resultTable.Rows[i][4].ToString() + "\"}");
            }
            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取收费结算单的总条数
        /// </summary>
        /// <returns></returns>
        private string GetSettleListPage()
        {
            string jsonWhere = "";
            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();
            // BILLNO LIKE '%DR%' keeps only bills whose number contains DR; GetSettleList applies
            // the same test so count and pages agree.
            string strAllResult = "SELECT COUNT(*) FROM ch_fee_settlement as A WHERE BILLNO LIKE '%DR%' AND ISNULL(ISDELETE,0) <> 1 ";


            //---权限控制---
            string conditionRange = "";
            // The visible-range fragment is added only when the user has an operate right on the
            // module; with AuthorityType.NULL no range condition is added.
            CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(this.strUserID, "modRecvSettleList");
            if (userAumanage.OperateType != AuthorityType.NULL)
            {
                conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                    ModuleType.RECVSETTLELIST, strShowName, strCompanyID, strDeptName, this.strUserID);
                strAllResult += conditionRange;
            }


            string strAmount1 = "";
            string strAmount2 = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strSearchText = strSearch;
                    strSearchText = strSearchText.Replace("{", "");
                    strSearchText = strSearchText.Replace("}", "");
                    strSearchText = strSearchText.Replace("[", "");
                    strSearchText = strSearchText.Replace("]", "");
                    string[] searchs = strSearchText.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "btime":
                                    jsonWhere += string.Format(" AND convert(char(10),SETTLETIME,120) >= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    jsonWhere += string.Format(" AND convert(char(10),SETTLETIME,120) <= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    jsonWhere += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", temps[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    jsonWhere += string.Format(" AND A.BILLNO LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                case "mblno":
                                    // Matches bills that settled at least one fee line of a work
                                    // order whose MBLNO contains the text.
                                    jsonWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%') and BILLNO LIKE '%DR%')", temps[1].Replace("\"", ""));
                                    break;
                                case "other":
                                    // "other" searches the invoice number of the settled fees in
                                    // the same way.
                                    jsonWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where INVOICENUM LIKE '%{0}%') and BILLNO LIKE '%DR%')", temps[1].Replace("\"", ""));
                                    break;
                                case "amount1":
                                    // Amount bounds are only collected in the loop and turned into
                                    // a condition after it, because the condition depends on
                                    // whether one or both bounds were given.
                                    strAmount1 = temps[1].Replace("\"", "");
                                    break;
                                case "amount2":
                                    strAmount2 = temps[1].Replace("\"", "");
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // Both bounds: a bill passes when either currency total lies in the range, so
                    // 100 and 500 keep a bill with RMB total 300 even when its USD total is 0.
                    if (strAmount1.Trim() != "" && strAmount2.Trim() != "")
                    {
                        jsonWhere += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", strAmount1.Trim(), strAmount2.Trim());
                    }
                    else
                    {
                        if (strAmount1.Trim() != "")
                        {
                            // Lower bound only: either currency total at or above it.
                            jsonWhere += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", strAmount1.Trim());
                        }
                        else if (strAmount2.Trim() != "")
                        {
                            // Upper bound only: either currency total at or below it.
                            jsonWhere += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", strAmount2.Trim());
                        }
                    }

                    strAllResult += jsonWhere;
                }
            }
            // Returned as text because Page_Load writes it straight into the response.
            int totalCount = int.Parse(orderDA.GetExcuteSql(strAllResult).Tables[0].Rows[0][0].ToString());
            return totalCount.ToString();
        }

        /// <summary>
        /// 获取收费结算单
        /// </summary>
        /// <returns></returns>
        public string GetSettleList()
        {
            // Lists DR receiving settlements as grid JSON, with coded columns turned into labels
            // and multi-line text flattened.
            string jsonWhere = "";
            string strAmount1 = "";
            string strAmount2 = "";

            FeeSettlementDA orderDA = new FeeSettlementDA();
            DataTable reslutTable = null;
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strSearchText = strSearch;
                    strSearchText = strSearchText.Replace("{", "");
                    strSearchText = strSearchText.Replace("}", "");
                    strSearchText = strSearchText.Replace("[", "");
                    strSearchText = strSearchText.Replace("]", "");
                    string[] searchs = strSearchText.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "btime":
                                    jsonWhere += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    jsonWhere += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    jsonWhere += string.Format(" AND A.CUSTOMERNAME LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    jsonWhere += string.Format(" AND A.BILLNO LIKE '%{0}%'", temps[1].Replace("\"", ""));
                                    break;
                                case "mblno":
                                    jsonWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%') and BILLNO LIKE '%DR%')", temps[1].Replace("\"", ""));
                                    break;
                                case "other":
                                    jsonWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where INVOICENUM LIKE '%{0}%') and BILLNO LIKE '%DR%')", temps[1].Replace("\"", ""));
                                    break;
                                case "amount1":
                                    strAmount1 = temps[1].Replace("\"", "");
                                    break;
                                case "amount2":
                                    strAmount2 = temps[1].Replace("\"", "");
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    if (strAmount1.Trim() != "" && strAmount2.Trim() != "")
                    {
                        jsonWhere += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", strAmount1.Trim(), strAmount2.Trim());
                    }
                    else
                    {
                        if (strAmount1.Trim() != "")
                        {
                            jsonWhere += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", strAmount1.Trim());
                        }
                        else if (strAmount2.Trim() != "")
                        {
                            jsonWhere += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", strAmount2.Trim());
                        }
                    }
                }
            }

            //---权限控制---
            string conditionRange = "";
            // Same authority rule as GetSettleListPage, so the counted rows and the listed rows
            // share one visible range.
            CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(this.strUserID, "modRecvSettleList");
            if (userAumanage.OperateType != AuthorityType.NULL)
            {
                conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                    ModuleType.RECVSETTLELIST, strShowName, strCompanyID, strDeptName, this.strUserID);
            }

            string sqlWhereTop = "";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // ORDER BY BILLNO DESC puts the highest bill number first; paging relies on
                    // the skip subquery using the same order.
                    sqlWhereTop = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE, INVOICENUM=(select top 1 INVOICENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)),A.AMOUNTUSD,A.AMOUNTRMB,A.AHSR_MONEY,B.SHOWNAME,A.SETTLETIME, dbo.F_SQDH(A.BILLNO) as SQDH, A.REMARK  FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%DR%' " + conditionRange + jsonWhere + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Page 3 of size 15 skips TOP 45 and takes TOP 15.
                    string conditionsTop = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    string conditionsAll = "top " + iShowPage.ToString();

                    // Inside the NOT IN subquery the table has no alias A, so "A." is stripped
                    // from the range and filter fragments to keep them valid there.
                    sqlWhereTop = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE, INVOICENUM=(select top 1 INVOICENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)),A.AMOUNTUSD,A.AMOUNTRMB,A.AHSR_MONEY,B.SHOWNAME,A.SETTLETIME, dbo.F_SQDH(A.BILLNO) as SQDH, A.REMARK  FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%DR%' AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_settlement WHERE BILLNO LIKE '%DR%' " + conditionRange.Replace("A.", "") + jsonWhere.Replace("A.", "") + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ) " + conditionRange + jsonWhere + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ", conditionsAll, conditionsTop);
                }
            }
            else
            {
                // Unpaged form with the same filters, used when either paging value is 0.
                sqlWhereTop = " SELECT A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE, INVOICENUM=(select top 1 INVOICENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)),A.AMOUNTUSD,A.AMOUNTRMB,A.AHSR_MONEY,B.SHOWNAME,A.SETTLETIME, dbo.F_SQDH(A.BILLNO) as SQDH, A.REMARK  FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%DR%' " + conditionRange + jsonWhere + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ";
            }

            // BILLSTATUS, SETTLEMODE and SETTLETYPE codes become labels; each must hold an integer
            // or int.Parse throws.
            reslutTable = getStatusNameTableBillStatus(orderDA.GetExcuteSql(sqlWhereTop).Tables[0]);


            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");

            for (int i = 0; i < reslutTable.Rows.Count; i++)
            {
                //每行数据
                strb.Append("{id:\"" + reslutTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                for (int j = 1; j < reslutTable.Columns.Count; j++)
                {
                    string strEvery = reslutTable.Rows[i][j].ToString();
                    // Line breaks are replaced by two spaces because a raw newline inside a JSON
                    // string literal breaks the client's parse.
                    strEvery = strEvery.Replace("\r\n", "  ");
                    strEvery = strEvery.Replace("\n", "  ");
                    if (j == reslutTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + strEvery + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + strEvery + "\",");
                    }
                }
                if (i == reslutTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 得到收费结算单信息
        /// </summary>
        /// <param name="strBillNO"></param>
        /// <returns></returns>
        public string GetSettleBill(string strBillNO)
        {
            return "{rows:[]}";
        }

        /// <summary>
        /// 得到已经选择的工作单的费用
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        public string GetSelectedOrderFee(string tempBSNO)
        {
            // Lists open fees of one work order as grid JSON, ticking those already in the
            // picked-fee cache.
            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();
            DataTable reslutTable = null;
            string jsonWhere = "";
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string strFeeText = strFeeSearch;
                    strFeeText = strFeeText.Replace("{", "");
                    strFeeText = strFeeText.Replace("}", "");
                    strFeeText = strFeeText.Replace("[", "");
                    strFeeText = strFeeText.Replace("]", "");
                    string[] searchs = strFeeText.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "cus": //客户代码
                                    // Customer must match exactly here, unlike the LIKE match in
                                    // GetFeeList.
                                    jsonWhere += string.Format(" AND CUSTOMERNAME = '{0}' ", temps[1].Replace("\"", ""));
                                    break;
                                case "fnm": //费用名称

                                    if (!temps[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                        //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                        int intFeeName = -1;
                                        try
                                        {
                                            intFeeName = int.Parse(temps[1].Replace("\"", "").Trim());
                                        }
                                        catch
                                        {
                                        }
                                        if (intFeeName == -1)
                                        {
                                            jsonWhere += string.Format(" AND FEENAME LIKE '%{0}%' ", temps[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty": //费用类型
                                    int intFeeType = int.Parse(temps[1].Replace("\"", "").Trim());
                                    if (intFeeType > 0)
                                    {
                                        jsonWhere += string.Format(" AND FEETYPE = {0}", intFeeType);
                                    }
                                    break;
                                case "cur": //币种
                                    int intCurre = int.Parse(temps[1].Replace("\"", "").Trim());
                                    if (intCurre == 1)
                                    {
                                        jsonWhere += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (intCurre == 2)
                                    {
                                        jsonWhere += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                case "amount1":
                                    // amount1 is the lower and amount2 the upper bound on AMOUNT,
                                    // both inclusive.
                                    jsonWhere += string.Format(" AND AMOUNT >= '{0}'", temps[1].Replace("\"", ""));
                                    break;
                                case "amount2":
                                    jsonWhere += string.Format(" AND AMOUNT <= '{0}'", temps[1].Replace("\"", ""));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            //然后判断内容
            string strAllResult = "";
            // CTL is the open amount: when |settled| < |amount| it is AMOUNT - ORDERAMOUNT if
            // |settled| < |ordered|, else AMOUNT - SETTLEMENT; otherwise 0. AMOUNT 1000,
            // SETTLEMENT 200, ORDERAMOUNT 300 gives 700; with ORDERAMOUNT 100 it gives 800. UCTL
            // repeats the formula. WHERE keeps status 0 or 8 fees whose |settled| and |ordered|
            // are both below |amount|.
            strAllResult =
                string.Format(
                    " SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as CTL,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT)	END ELSE 0 END) as UCTL,REMARK  FROM ch_fee  WHERE ((FEESTATUS = 0 OR FEESTATUS = 8) and (case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) and (case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end))  AND BSNO IN ('{0}')  {1} ORDER BY CUSTOMERNAME DESC ",
                    tempBSNO, jsonWhere);

            // FEETYPE is turned into its receive or pay label before output.
            reslutTable = getStatusNameTable(orderDA.GetExcuteSql(strAllResult).Tables[0]);
            DataTable tempTable = null;
            // Without ordercachename, or with nothing cached under it, every fee is sent unticked.
            if (strOrderCacheName != null)
            {
                if (Session[strOrderCacheName] != null)
                {
                    tempTable = (DataTable)Session[strOrderCacheName];
                }
            }

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            for (int i = 0; i < reslutTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + reslutTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                if (tempTable != null)
                {
                    int blCheckcount = 0;
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        // A fee is ticked when its GID appears in the cache; the search stops at
                        // the first match.
                        if (tempTable.Rows[k]["GID"].ToString().Trim().Equals(reslutTable.Rows[i][0].ToString()))
                        {
                            strb.Append("\"1\",");
                            blCheckcount++;
                            break;
                        }
                    }
                    // No match leaves the checkbox cell at "0".
                    if (blCheckcount == 0)
                    {
                        strb.Append("\"0\",");
                    }
                    blCheckcount = 0;
                }
                else
                {
                    strb.Append("\"0\",");
                }

                //每行数据
                for (int j = 1; j < reslutTable.Columns.Count; j++)
                {
                    if (j == reslutTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == reslutTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取有未结算费用的工作单
        /// </summary>
        /// <returns></returns>
        public string GetSeaeOrder()
        {
            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();
            // A single fee with status 0 or 8 is enough to list its order; no authority range or
            // search applies here.
            string strAllResult = "SELECT BSNO,OPLBNAME,CUSTOMERNAME,MBLNO,HBLNO,CUSTOMNO FROM VW_Settlement WHERE BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS = 8 OR FEESTATUS = 0)) ";
            DataTable resultTable = orderDA.GetExcuteSql(strAllResult).Tables[0];

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + resultTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < resultTable.Columns.Count; j++)
                {
                    if (j == resultTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + resultTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + resultTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == resultTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 按查询条件获取工作单
        /// </summary>
        /// <param name="tempSearch"></param>
        /// <returns></returns>
        public string GetSeaeOrderBySearch(string tempSearch)
        {
            //重新查询时清除已选费用缓存
            if (strOrderCacheName != null)
            {
                // A new search drops the picked-fee cache, so earlier picks do not carry into
                // totals for a different result.
                if (Session[strOrderCacheName] != null)
                {
                    Session.Remove(strOrderCacheName);
                }
            }
            int blType = 0;

            //取出条件信息并替换
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            // Parts are key:value pairs; each must contain a colon.
            string[] strArrSearch = tempSearch.Split(',');
            string blSearchCondition = "";
            string blSearchValue = "";

            //---权限控制---
            string conditionRange = "";
            // The do value chooses which module's visible range limits the orders, and the bstype
            // field is passed on to the range builder.
            if (strDoTypeName != null)
            {
                if (strDoTypeName == "paysettle")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                    }
                }
                else if (strDoTypeName == "paysettleapp")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                    }
                }
                else if (strDoTypeName == "recvsettle")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                    }
                }
                else if (strDoTypeName == "recvsettleapp")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleAppSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.RECVSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                    }
                }
            }
            else
            {
                // With no do value the condition 1 < 0 is always false, so the search returns no
                // orders at all.
                conditionRange = " AND 1< 0 ";
            }
            //---权限控制---

            for (int i = 0; i < strArrSearch.Length; i++)
            {
                string[] strAll = strArrSearch[i].Split(':');
                if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strAll[0].Replace("\"", ""))
                    {
                        case "cus": //客户代码
                            // Fee-level filters gather in blSearchValue and go into the ch_fee
                            // subquery: an order is listed when one of its open fees matches.
                            blSearchValue += string.Format(" AND CUSTOMERNAME = '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "bno": //业务单号
                            // Order-level filters gather in blSearchCondition and apply to
                            // VW_Settlement columns.
                            blSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                            break;
                        case "bt": //开始ETD
                            blSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "et": //结束ETD
                            blSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "ves": //船名
                            blSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "voy": //航次
                            blSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "fnm": //费用名称
                            if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                            {
                                //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                int intFeeName = -1;
                                try
                                {
                                    intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                }
                                catch
                                {
                                }
                                if (intFeeName == -1)
                                {
                                    blSearchValue += string.Format(" AND FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty": //费用类型
                            int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intFeeType > 0)
                            {
                                blSearchValue += string.Format(" AND FEETYPE = {0}", intFeeType);
                            }
                            break;
                        case "cur": //币种
                            int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intCurre == 1)
                            {
                                blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (intCurre == 2)
                            {
                                blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        case "bty": //业务类型
                            // "bty" is only stored here; the switch after the loop turns it into
                            // an OPLBNAME filter.
                            blType = int.Parse(strAll[1].Replace("\"", "").Trim());
                            break;
                        case "amount1":
                            blSearchValue += string.Format(" AND AMOUNT >= '{0}'", strAll[1].Replace("\"", ""));
                            break;
                        case "amount2":
                            blSearchValue += string.Format(" AND AMOUNT <= '{0}'", strAll[1].Replace("\"", ""));
                            break;
                        case "accSta":
                            blSearchCondition += string.Format(" AND ACCDATE ='{0}'", strAll[1].Replace("\"", ""));
                            break;
                        case "op":
                            blSearchCondition += string.Format(" AND op ='{0}'", strAll[1].Replace("\"", ""));
                            break;
                    }
                }
            }

            FeeSettlementDA orderDA = new FeeSettlementDA();
            string strWhereBTY = "";
            // 0 means every type; 1 to 9, 11 and 12 map to fixed OPLBNAME labels; 10 or any other
            // number matches no case and leaves the filter empty.
            switch (blType)
            {
                case 0:
                    strWhereBTY = "";
                    break;
                case 1:
                    strWhereBTY = " and OPLBNAME='海运出口' ";
                    break;
                case 2:
                    strWhereBTY = " and OPLBNAME='海运进口' ";
                    break;
                case 3:
                    strWhereBTY = " and OPLBNAME='空运出口' ";
                    break;
                case 4:
                    strWhereBTY = " and OPLBNAME='空运进口' ";
                    break;
                case 5:
                    strWhereBTY = " and OPLBNAME='陆运托运' ";
                    break;
                case 6:
                    strWhereBTY = " and OPLBNAME='仓储费' ";
                    break;
                case 7:
                    strWhereBTY = " and OPLBNAME='仓储入库' ";
                    break;
                case 8:
                    strWhereBTY = " and OPLBNAME='仓储出库' ";
                    break;
                case 9:
                    strWhereBTY = " and OPLBNAME='陆运派车' ";
                    break;
                case 11:
                    strWhereBTY = " and OPLBNAME='报关业务' ";
                    break;
                case 12:
                    strWhereBTY = " and OPLBNAME='大宗散货' ";
                    break;
            }

            // Placeholders: {0} fee filters inside the ch_fee subquery, then {1} authority range,
            // {2} order filters and {3} business type on VW_Settlement; rows are ordered by MBLNO,
            // customer and CUSTNO.
            string strAllResult = string.Format(" SELECT BSNO,OPLBNAME,CUSTOMERNAME,MBLNO,CUSTNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE BSNO IN (SELECT BSNO FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8) and (case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) and (case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) {0}  ) {1} {2} {3} ORDER BY MBLNO,CUSTOMERNAME,CUSTNO ASC ", blSearchValue, conditionRange, blSearchCondition, strWhereBTY);
            DataTable resultTable = orderDA.GetExcuteSql(strAllResult).Tables[0];

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + resultTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < resultTable.Columns.Count; j++)
                {
                    if (j == resultTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + resultTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + resultTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == resultTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取工作单中未申请付费的费用
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        public string GetFeeList(string tempBSNO)
        {
            // Lists fees of one order that no open payment application holds yet, as grid JSON.
            CalbeRo.EntityDA.FeeSettlementDA orderDA = new FeeSettlementDA();
            DataTable reslutTable = null;
            string jsonWhere = "";
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string strFeeText = strFeeSearch;
                    strFeeText = strFeeText.Replace("{", "");
                    strFeeText = strFeeText.Replace("}", "");
                    strFeeText = strFeeText.Replace("[", "");
                    strFeeText = strFeeText.Replace("]", "");
                    string[] searchs = strFeeText.Split(',');
                    for (int i = 0; i < searchs.Length; i++)
                    {
                        string[] temps = searchs[i].Split(':');
                        if (!temps[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (temps[0].Replace("\"", ""))
                            {
                                case "cus": //客户代码
                                    jsonWhere += string.Format(" AND CUSTOMERNAME LIKE '%{0}%' ", temps[1].Replace("\"", ""));
                                    break;
                                case "fnm": //费用名称
                                    if (!temps[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                        //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                        int intFeeName = -1;
                                        try
                                        {
                                            intFeeName = int.Parse(temps[1].Replace("\"", "").Trim());
                                        }
                                        catch
                                        {
                                        }
                                        if (intFeeName == -1)
                                        {
                                            jsonWhere += string.Format(" AND FEENAME LIKE '%{0}%' ", temps[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty": //费用类型
                                    int intFeeType = int.Parse(temps[1].Replace("\"", "").Trim());
                                    if (intFeeType > 0)
                                    {
                                        jsonWhere += string.Format(" AND FEETYPE = {0}", intFeeType);
                                    }
                                    break;
                                case "cur": //币种
                                    int intCurre = int.Parse(temps[1].Replace("\"", "").Trim());
                                    if (intCurre == 1)
                                    {
                                        jsonWhere += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (intCurre == 2)
                                    {
                                        jsonWhere += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // A fee is left out while any payment application with BILLSTATUS below 4 lists it;
            // AMOUNT <> SETTLEMENT drops fully settled fees, and |ORDERAMOUNT| may equal |AMOUNT|
            // here. CTL and UCTL use the open-amount formula of GetSelectedOrderFee.
            string strAllResult = string.Format(" SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as CTL,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as UCTL,REMARK FROM ch_fee WHERE GID NOT IN  (SELECT DISTINCT B.FEEID FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B  ON A.BILLNO = B.BILLNO WHERE A.BILLSTATUS < 4) AND AMOUNT <> SETTLEMENT AND ((case when ORDERAMOUNT<0 then (-ORDERAMOUNT) else ORDERAMOUNT end) <= (case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) AND BSNO IN ('{0}') {1}", tempBSNO, jsonWhere);
            reslutTable = getStatusNameTable(orderDA.GetExcuteSql(strAllResult).Tables[0]);

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");
            for (int i = 0; i < reslutTable.Rows.Count; i++)
            {
                strb.Append("{id:\"" + reslutTable.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < reslutTable.Columns.Count; j++)
                {
                    if (j == reslutTable.Columns.Count - 1)
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + reslutTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == reslutTable.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 将费用类型转换为名称
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // A new table is built because a DataColumn's DataType cannot change once the table
            // holds rows, and FEETYPE must now hold text labels.
            DataTable resultTable = new DataTable();
            bool columnsCreated = false;
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                // Columns are created on the first row, so an input without rows gives a table
                // without columns.
                if (!columnsCreated)
                {
                    for (int j = 0; j < tempTable.Columns.Count; j++)
                    {
                        DataColumn column = new DataColumn();
                        column.ColumnName = tempTable.Columns[j].ColumnName;
                        if (tempTable.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            column.DataType = Type.GetType("System.String");
                        }
                        else
                        {
                            column.DataType = tempTable.Columns[j].DataType;
                        }
                        resultTable.Columns.Add(column);
                    }
                    columnsCreated = true;
                }

                DataRow newRow = resultTable.NewRow();
                for (int j = 0; j < tempTable.Columns.Count; j++)
                {
                    string columnName = tempTable.Columns[j].ColumnName;
                    if (columnName.Equals("FEETYPE"))
                    {
                        // A NULL or non-numeric FEETYPE makes int.Parse throw; 1 becomes the
                        // receive label, 2 the pay label, any other number an empty string.
                        int feeType = int.Parse(tempTable.Rows[i][j].ToString());
                        string feeTypeName = "";
                        switch (feeType)
                        {
                            case 1:
                                feeTypeName = "收";
                                break;
                            case 2:
                                feeTypeName = "付";
                                break;
                        }
                        newRow[columnName] = feeTypeName;
                    }
                    else
                    {
                        // Other cells keep their original values and types.
                        newRow[columnName] = tempTable.Rows[i][j];
                    }
                }
                resultTable.Rows.Add(newRow);
            }
            return resultTable;
        }

        /// <summary>
        /// 将结算单状态、结算方式、结算类型转换为名称
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTableBillStatus(DataTable tempTable)
        {
            // Same rebuild scheme as getStatusNameTable, for three coded columns at once.
            DataTable resultTable = new DataTable();
            bool columnsCreated = false;
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                if (!columnsCreated)
                {
                    for (int j = 0; j < tempTable.Columns.Count; j++)
                    {
                        string columnName = tempTable.Columns[j].ColumnName;
                        DataColumn column = new DataColumn();
                        column.ColumnName = columnName;
                        // These three columns become strings so they can hold labels.
                        if (columnName.Equals("BILLSTATUS") || columnName.Equals("SETTLEMODE") || columnName.Equals("SETTLETYPE"))
                        {
                            column.DataType = Type.GetType("System.String");
                        }
                        else
                        {
                            column.DataType = tempTable.Columns[j].DataType;
                        }
                        resultTable.Columns.Add(column);
                    }
                    columnsCreated = true;
                }

                DataRow newRow = resultTable.NewRow();
                for (int j = 0; j < tempTable.Columns.Count; j++)
                {
                    string columnName = tempTable.Columns[j].ColumnName;
                    if (columnName.Equals("BILLSTATUS"))
                    {
                        string statusName = "";
                        // BILLSTATUS 1 and 2 become the locked and unlocked labels; other codes an
                        // empty string.
                        switch (int.Parse(tempTable.Rows[i][j].ToString()))
                        {
                            case 1:
                                statusName = "锁定";
                                break;
                            case 2:
                                statusName = "未锁定";
                                break;
                        }
                        newRow[columnName] = statusName;
                    }
                    else if (columnName.Equals("SETTLEMODE"))
                    {
                        string modeName = "";
                        // SETTLEMODE codes 1 to 4 each get a label; anything else becomes empty.
                        switch (int.Parse(tempTable.Rows[i][j].ToString()))
                        {
                            case 1:
                                modeName = "申请";
                                break;
                            case 2:
                                modeName = "自由";
                                break;
                            case 3:
                                modeName = "发票";
                                break;
                            case 4:
                                modeName = "流程";
                                break;
                        }
                        newRow[columnName] = modeName;
                    }
                    else if (columnName.Equals("SETTLETYPE"))
                    {
                        string typeName = "";
                        // SETTLETYPE codes 1 to 5 become payment-method labels; anything else
                        // becomes empty.
                        switch (int.Parse(tempTable.Rows[i][j].ToString()))
                        {
                            case 1:
                                typeName = "现金";
                                break;
                            case 2:
                                typeName = "支票";
                                break;
                            case 3:
                                typeName = "电汇";
                                break;
                            case 4:
                                typeName = "转账";
                                break;
                            case 5:
                                typeName = "承兑汇票";
                                break;
                        }
                        newRow[columnName] = typeName;
                    }
                    else
                    {
                        newRow[columnName] = tempTable.Rows[i][j];
                    }
                }
                resultTable.Rows.Add(newRow);
            }
            return resultTable;
        }

        /// <summary>
        /// 缓存所选工作单的费用
        /// </summary>
        /// <param name="tempSelectedOrder"></param>
        /// <param name="tempOrderCacheName"></param>
        /// <returns></returns>
        private string CacheOrderFee(string tempSelectedOrder, string tempOrderCacheName)
        {
            // Applies a batch check or uncheck for several work orders sent as JSON, counting
            // orders outside the user's operate range as refused.
            string result = "";
            int userMode = 0;
            int deniedCount = 0;
            CalbeRo.Authority.UserAuthorityManage userAumanage = null;
            // The authority module follows do; for any value other than these three no manager is
            // created.
            if (strDoTypeName == "paysettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
            }
            if (strDoTypeName == "recvsettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
            }

            ArrayList bsnoList = new ArrayList();
            string validateOrders = "";
            string strOrders = tempSelectedOrder;
            // Expects text like [{"bsno":"B1"},{"bsno":"B2"}]; only the part between the first '['
            // and the first ']' is read.
            if (strOrders.IndexOf("[") >= 0 && strOrders.IndexOf("]") > 0)
            {
                string strInner = strOrders.Substring(strOrders.IndexOf("[") + 1, strOrders.IndexOf("]") - strOrders.IndexOf("[") - 1);
                // Splitting on "},{" separates the objects; their leftover braces are stripped
                // next.
                string[] orders = strInner.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < orders.Length; i++)
                {
                    orders[i] = orders[i].Replace("{", "");
                    orders[i] = orders[i].Replace("}", "");
                    string[] fields = orders[i].Split(',');
                    for (int j = 0; j < fields.Length; j++)
                    {
                        string[] pair = fields[j].Split(':');
                        // Only the "bsno" field of each object is used; other fields are ignored.
                        if (pair[0].Replace("\"", "") == "bsno")
                        {
                            string bsno = pair[1].Replace("\"", "").Trim();
                            bsnoList.Add(bsno);
                            if (strDoTypeName == "paysettle")
                            {
                                // An operate right of AuthorityType.NULL skips the range check;
                                // userMode starts at 0, which the test below treats as refused.
                                if (userAumanage.OperateType != AuthorityType.NULL)
                                {
                                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAumanage.OperateType,
                                        strShowName, strCompanyID, strDeptName, bsno, "", strUserID);
                                }
                            }
                            else if (strDoTypeName == "recvsettle")
                            {
                                if (userAumanage.OperateType != AuthorityType.NULL)
                                {
                                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAumanage.OperateType,
                                        strShowName, strCompanyID, strDeptName, bsno, "", strUserID);
                                }
                            }
                            else if (strDoTypeName == "paysettleapp")
                            {
                                if (userAumanage.OperateType != AuthorityType.NULL)
                                {
                                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAumanage.OperateType,
                                        strShowName, strCompanyID, strDeptName, bsno, "", strUserID);
                                }
                            }

                            // 1 means the order is in the user's operate range; such orders join
                            // the quoted IN list, the rest only raise deniedCount.
                            if (userMode == 1)
                            {
                                validateOrders += "'" + bsno + "',";
                            }
                            else
                            {
                                deniedCount++;
                            }
                        }
                    }
                }
            }

            if (strCheckType != null)
            {
                if (strCheckType.Trim().ToLower().Equals("check"))
                {
                    // The trailing comma from the list builder is removed.
                    if (validateOrders.Trim().EndsWith(","))
                    {
                        validateOrders = validateOrders.Substring(0, validateOrders.Length - 1);
                    }
                    if (validateOrders.Trim().Equals(""))
                    {
                        // When every order was refused the list is empty, and '' keeps the IN
                        // clause valid while matching no order.
                        validateOrders = "''";
                    }
                    string strSql = GetSearchSql(strSearch, validateOrders);
                    FeeDA feeDA = new FeeDA();
                    DataTable feeTable = feeDA.GetExcuteSql(strSql).Tables[0];
                    // The fee cache is replaced only when the query found fees; an empty result
                    // leaves any earlier cache in place.
                    if (feeTable.Rows.Count > 0)
                    {
                        Session[tempOrderCacheName] = feeTable;
                    }
                    if (deniedCount > 0)
                    {
                        // A negative state reports how many orders were refused, two refused
                        // orders giving -2; totals are still computed from the fees found.
                        result = GetSumFeeJson(feeTable, -deniedCount, 0, false);
                    }
                    else
                    {
                        // checkType 1 with checkAll true recomputes and stores the totals.
                        result = GetSumFeeJson(feeTable, 1, 1, true);
                    }
                }
                else
                {
                    // Uncheck removes every cached fee whose BSNO is in the received list.
                    if (Session[tempOrderCacheName] != null)
                    {
                        DataTable feeTable = (DataTable)Session[tempOrderCacheName];
                        if (bsnoList.Count > 0)
                        {
                            //去掉缓存中属于取消选择工作单的费用
                            for (int k = 0; k < bsnoList.Count; k++)
                            {
                                // The loop runs backward so removing a row does not shift rows
                                // that are still to be visited.
                                for (int x = feeTable.Rows.Count - 1; x >= 0; x--)
                                {
                                    if (feeTable.Rows[x]["BSNO"].ToString().Trim().Equals(bsnoList[k].ToString()))
                                    {
                                        feeTable.Rows.Remove(feeTable.Rows[x]);
                                    }
                                }
                            }
                            if (feeTable.Rows.Count == 0)
                            {
                                // An emptied cache is removed from Session instead of being kept
                                // as an empty table.
                                Session.Remove(tempOrderCacheName);
                            }
                            else
                            {
                                Session[tempOrderCacheName] = feeTable;
                            }
                            if (deniedCount > 0)
                            {
                                result = GetSumFeeJson(feeTable, -deniedCount, 0, false);
                            }
                            else
                            {
                                // checkType 2 with checkAll true makes GetSumFeeJson drop the
                                // total cache and report zeros. Without a fee cache or without any
                                // bsno the result stays an empty string.
                                result = GetSumFeeJson(feeTable, 1, 2, true);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 选择或取消选择工作单
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <param name="tempCheckType"></param>
        /// <param name="tempCacheName"></param>
        /// <param name="tempBsnoCacheName"></param>
        /// <param name="tempTotalCacheName"></param>
        /// <returns></returns>
        private string ExcuteCheckOrder(string tempBSNO, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName)
        {
            // Checks or unchecks one work order: authority first, then its fees are merged into or
            // removed from the fee cache and its row added to or removed from the order cache.
            string result = "";
            DataTable feeTable = null;
            int userMode = 0;

            //-------权限控制--------
            CalbeRo.Authority.UserAuthorityManage userAumanage;
            if (strDoTypeName == "paysettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    // The range check runs against VW_Settlement for the received order number.
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                // A refused order leaves every cache unchanged and returns the current totals with
                // state -1.
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "paysettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "recvsettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "recvsettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLEAPPSEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            //-------权限控制--------

            if (Session[tempCacheName] != null)
            {
                // With a fee cache present, check merges and uncheck removes; with none, the
                // branch further down builds the cache from scratch.
                feeTable = (DataTable)Session[tempCacheName];
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    // Fees of this order that pass the current search filters.
                    DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                    if (tempFeeTable.Rows.Count > 0)
                    {
                        for (int j = 0; j < tempFeeTable.Rows.Count; j++)
                        {
                            int boolCount = 0;
                            // A fee already cached is skipped, so ticking the same order twice
                            // adds no duplicates.
                            for (int k = 0; k < feeTable.Rows.Count; k++)
                            {
                                if (feeTable.Rows[k]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[j]["GID"].ToString().Trim()))
                                {
                                    boolCount++;
                                    break;
                                }
                            }
                            if (boolCount == 0)
                            {
                                // Values are copied by column name, which needs the cached table
                                // to have the ten columns of CreateFeeTable or of the fee query.
                                DataRow newRow = feeTable.NewRow();
                                newRow["GID"] = tempFeeTable.Rows[j]["GID"].ToString();
                                newRow["BSNO"] = tempFeeTable.Rows[j]["BSNO"].ToString();
                                newRow["FEETYPE"] = tempFeeTable.Rows[j]["FEETYPE"].ToString();
                                newRow["CUSTOMERNAME"] = tempFeeTable.Rows[j]["CUSTOMERNAME"].ToString();
                                newRow["FEENAME"] = tempFeeTable.Rows[j]["FEENAME"].ToString();
                                newRow["CURRENCY"] = tempFeeTable.Rows[j]["CURRENCY"].ToString();
                                newRow["AMOUNT"] = tempFeeTable.Rows[j]["AMOUNT"].ToString();
                                newRow["CTL"] = tempFeeTable.Rows[j]["CTL"].ToString();
                                newRow["UCTL"] = tempFeeTable.Rows[j]["UCTL"].ToString();
                                newRow["EXCHANGERATE"] = tempFeeTable.Rows[j]["EXCHANGERATE"].ToString();
                                feeTable.Rows.Add(newRow);
                            }
                        }
                        Session[tempCacheName] = feeTable;
                    }

                    DataTable bsnoTable = null;
                    if (Session[tempBsnoCacheName] != null)
                    {
                        bsnoTable = (DataTable)Session[tempBsnoCacheName];
                        // The matching row is removed first, so the search below cannot find it
                        // and the order is appended again from fresh data: in effect a refresh
                        // that moves the row to the end.
                        for (int q = 0; q < bsnoTable.Rows.Count; q++)
                        {
                            if (bsnoTable.Rows[q]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                bsnoTable.Rows.RemoveAt(q);
                                break;
                            }
                        }
                        // GetOrderTable must return the order; if the search filters now exclude
                        // it, Rows[0] throws.
                        DataTable orderTable = GetOrderTable(strSearch, tempBSNO);
                        int boolbsno = 0;
                        for (int j = 0; j < bsnoTable.Rows.Count; j++)
                        {
                            if (bsnoTable.Rows[j]["BSNO"].ToString().Trim().Equals(tempBSNO))
                            {
                                bsnoTable.Rows[j]["BSNO"] = orderTable.Rows[0]["BSNO"].ToString();
                                bsnoTable.Rows[j]["CUSTOMERNAME"] = orderTable.Rows[0]["CUSTOMERNAME"].ToString();
                                bsnoTable.Rows[j]["CUSTNO"] = orderTable.Rows[0]["CUSTNO"].ToString();
                                bsnoTable.Rows[j]["MBLNO"] = orderTable.Rows[0]["MBLNO"].ToString();
                                bsnoTable.Rows[j]["HBLNO"] = orderTable.Rows[0]["HBLNO"].ToString();
                                boolbsno++;
                                break;
                            }
                        }
                        if (boolbsno == 0)
                        {
                            DataRow newRow = bsnoTable.NewRow();
                            newRow["BSNO"] = orderTable.Rows[0]["BSNO"].ToString();
                            newRow["CUSTOMERNAME"] = orderTable.Rows[0]["CUSTOMERNAME"].ToString();
                            newRow["CUSTNO"] = orderTable.Rows[0]["CUSTNO"].ToString();
                            newRow["MBLNO"] = orderTable.Rows[0]["MBLNO"].ToString();
                            newRow["HBLNO"] = orderTable.Rows[0]["HBLNO"].ToString();
                            bsnoTable.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        bsnoTable = GetOrderTable(strSearch, tempBSNO);
                    }
                    // The key is taken from the field, which carries the same value as
                    // tempBsnoCacheName.
                    Session[strBsnoCacheName] = bsnoTable;
                    // checkType 1 with checkAll false recomputes totals without clearing anything.
                    result = GetSumFeeJson(feeTable, 1, 1, false);
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                    if (tempFeeTable.Rows.Count > 0)
                    {
                        for (int j = 0; j < tempFeeTable.Rows.Count; j++)
                        {
                            // Each fee of the order is removed from the cache once; the break
                            // stops after the first matching GID.
                            for (int k = 0; k < feeTable.Rows.Count; k++)
                            {
                                if (feeTable.Rows[k]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[j]["GID"].ToString().Trim()))
                                {
                                    feeTable.Rows.Remove(feeTable.Rows[k]);
                                    break;
                                }
                            }
                        }
                        Session[tempCacheName] = feeTable;
                    }

                    if (Session[tempBsnoCacheName] != null)
                    {
                        DataTable bsnoTable = (DataTable)Session[tempBsnoCacheName];
                        for (int q = 0; q < bsnoTable.Rows.Count; q++)
                        {
                            if (bsnoTable.Rows[q]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                bsnoTable.Rows.RemoveAt(q);
                                break;
                            }
                        }
                        Session[tempBsnoCacheName] = bsnoTable;
                    }
                    // Totals are recomputed from what remains; an empty fee table is still stored
                    // in Session in this branch.
                    result = GetSumFeeJson(feeTable, 1, 2, false);
                }
            }
            else
            {
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    // The order cache is only created here when missing; an existing one is left
                    // as it is.
                    if (Session[strBsnoCacheName] == null)
                    {
                        Session[strBsnoCacheName] = GetOrderTable(strSearch, tempBSNO);
                    }
                    // The order's fees become the whole fee cache, since none existed.
                    feeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                    Session[tempCacheName] = feeTable;
                    result = GetSumFeeJson(feeTable, 1, 1, false);
                }
                else
                {
                    // Uncheck with no fee cache only removes the order row; totals come from a
                    // null table and are all 0.
                    DataTable bsnoTable = null;
                    if (Session[strBsnoCacheName] != null)
                    {
                        bsnoTable = (DataTable)Session[strBsnoCacheName];
                    }
                    if (bsnoTable != null)
                    {
                        for (int q = 0; q < bsnoTable.Rows.Count; q++)
                        {
                            if (bsnoTable.Rows[q]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                bsnoTable.Rows.RemoveAt(q);
                                break;
                            }
                        }
                        Session[strBsnoCacheName] = bsnoTable;
                    }
                    result = GetSumFeeJson(feeTable, 1, 2, false);
                }
            }
            return result;
        }

        /// <summary>
        /// 选择或取消选择单条费用
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempCheckType"></param>
        /// <param name="tempCacheName"></param>
        /// <param name="tempBsnoCacheName"></param>
        /// <param name="tempTotalCacheName"></param>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private string ExcuteCheckFee(string tempFeeID, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName, string tempBSNO)
        {
            string result = "";
            //取得数据存量
            DataTable feeTable = (DataTable)Session[tempCacheName] ?? CreateFeeTable();
            DataTable bsnoTable = (DataTable)Session[tempBsnoCacheName] ?? CreateBsnoTable();
            DataTable totalTable = (DataTable)Session[tempTotalCacheName] ?? CreateTotalTable();
            int userMode = 0;

            //-------权限控制--------
            CalbeRo.Authority.UserAuthorityManage userAumanage;
            // The range check uses the strBSNO field, which holds the same bsno as tempBSNO.
            if (strDoTypeName == "paysettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    // Refused fee: caches unchanged, current totals returned with state -1.
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "paysettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "recvsettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "recvsettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLEAPPSEARCH, userAumanage.OperateType,
                        strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            //-------权限控制--------

            if (tempCheckType.Trim().ToLower().Equals("check"))
            {
                // GetSimpleFeeByGID returns the fee whatever its status, so a fully settled fee
                // can be ticked with CTL 0.
                DataTable tempFeeTable = GetSimpleFeeByGID(tempFeeID);
                for (int j = 0; j < tempFeeTable.Rows.Count; j++)
                {
                    int boolCount = 0;
                    //缓存中存在当前费用则替换,不存在则添加
                    for (int k = 0; k < feeTable.Rows.Count; k++)
                    {
                        // A fee already in the cache is overwritten with fresh values instead of
                        // duplicated.
                        if (feeTable.Rows[k]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[j]["GID"].ToString().Trim()))
                        {
                            feeTable.Rows[k]["GID"] = tempFeeTable.Rows[j]["GID"].ToString();
                            feeTable.Rows[k]["BSNO"] = tempFeeTable.Rows[j]["BSNO"].ToString();
                            feeTable.Rows[k]["FEETYPE"] = tempFeeTable.Rows[j]["FEETYPE"].ToString();
                            feeTable.Rows[k]["CUSTOMERNAME"] = tempFeeTable.Rows[j]["CUSTOMERNAME"].ToString();
                            feeTable.Rows[k]["FEENAME"] = tempFeeTable.Rows[j]["FEENAME"].ToString();
                            feeTable.Rows[k]["CURRENCY"] = tempFeeTable.Rows[j]["CURRENCY"].ToString();
                            feeTable.Rows[k]["AMOUNT"] = tempFeeTable.Rows[j]["AMOUNT"].ToString();
                            feeTable.Rows[k]["CTL"] = tempFeeTable.Rows[j]["CTL"].ToString();
                            feeTable.Rows[k]["UCTL"] = tempFeeTable.Rows[j]["UCTL"].ToString();
                            feeTable.Rows[k]["EXCHANGERATE"] = tempFeeTable.Rows[j]["EXCHANGERATE"].ToString();
                            boolCount++;
                            break;
                        }
                    }
                    if (boolCount == 0)
                    {
                        DataRow newRow = feeTable.NewRow();
                        newRow["GID"] = tempFeeTable.Rows[j]["GID"].ToString();
                        newRow["BSNO"] = tempFeeTable.Rows[j]["BSNO"].ToString();
                        newRow["FEETYPE"] = tempFeeTable.Rows[j]["FEETYPE"].ToString();
                        newRow["CUSTOMERNAME"] = tempFeeTable.Rows[j]["CUSTOMERNAME"].ToString();
                        newRow["FEENAME"] = tempFeeTable.Rows[j]["FEENAME"].ToString();
                        newRow["CURRENCY"] = tempFeeTable.Rows[j]["CURRENCY"].ToString();
                        newRow["AMOUNT"] = tempFeeTable.Rows[j]["AMOUNT"].ToString();
                        newRow["CTL"] = tempFeeTable.Rows[j]["CTL"].ToString();
                        newRow["UCTL"] = tempFeeTable.Rows[j]["UCTL"].ToString();
                        newRow["EXCHANGERATE"] = tempFeeTable.Rows[j]["EXCHANGERATE"].ToString();
                        feeTable.Rows.Add(newRow);
                    }
                }

                //获取当前缓存中是否有当前工作单信息，如果存在则更新，如果不存在，则添加当前工作单信息
                DataTable orderTable = GetOrderTable(strSearch, tempBSNO);
                // The order row is updated in place when present and appended otherwise;
                // GetOrderTable must find the order or Rows[0] throws.
                int boolbsno = 0;
                for (int j = 0; j < bsnoTable.Rows.Count; j++)
                {
                    if (bsnoTable.Rows[j]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        bsnoTable.Rows[j]["BSNO"] = orderTable.Rows[0]["BSNO"].ToString();
                        bsnoTable.Rows[j]["CUSTOMERNAME"] = orderTable.Rows[0]["CUSTOMERNAME"].ToString();
                        bsnoTable.Rows[j]["CUSTNO"] = orderTable.Rows[0]["CUSTNO"].ToString();
                        bsnoTable.Rows[j]["MBLNO"] = orderTable.Rows[0]["MBLNO"].ToString();
                        bsnoTable.Rows[j]["HBLNO"] = orderTable.Rows[0]["HBLNO"].ToString();
                        boolbsno++;
                        break;
                    }
                }
                if (boolbsno == 0)
                {
                    DataRow newRow = bsnoTable.NewRow();
                    newRow["BSNO"] = orderTable.Rows[0]["BSNO"].ToString();
                    newRow["CUSTOMERNAME"] = orderTable.Rows[0]["CUSTOMERNAME"].ToString();
                    newRow["CUSTNO"] = orderTable.Rows[0]["CUSTNO"].ToString();
                    newRow["MBLNO"] = orderTable.Rows[0]["MBLNO"].ToString();
                    newRow["HBLNO"] = orderTable.Rows[0]["HBLNO"].ToString();
                    bsnoTable.Rows.Add(newRow);
                }
                // Both caches are stored before totals are taken, so the totals describe the new
                // selection.
                Session[tempBsnoCacheName] = bsnoTable;
                Session[tempCacheName] = feeTable;
                result = GetSumFeeJson(feeTable, 1, 1, false);
            }
            else
            {
                // Counts cached fees of the same order that stay after the removal; 0 means the
                // order has no picked fee left.
                int sameOrderCount = 0;
                DataTable tempFeeTable = GetSimpleFeeByGID(tempFeeID);
                for (int j = 0; j < tempFeeTable.Rows.Count; j++)
                {
                    int rowCount = feeTable.Rows.Count;
                    // rowCount is refreshed after each removal and k stepped back, so the row that
                    // slid into the freed slot is still examined.
                    for (int k = 0; k < rowCount; k++)
                    {
                        if (feeTable.Rows[k]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[j]["GID"].ToString().Trim()))
                        {
                            feeTable.Rows.Remove(feeTable.Rows[k]);
                            k--;
                            rowCount = feeTable.Rows.Count;
                        }
                        else if (feeTable.Rows[k]["BSNO"].ToString().Trim().Equals(tempBSNO))
                        {
                            // With fees F1 and F2 of order B cached, unticking F1 counts F2 and
                            // keeps B; unticking F2 afterwards counts nothing and drops B.
                            sameOrderCount++;
                        }
                    }
                }
                //缓存中没有该工作单的其他费用时,去掉缓存中的工作单
                if (sameOrderCount == 0)
                {
                    // Only the first matching order row is removed.
                    for (int q = 0; q < bsnoTable.Rows.Count; q++)
                    {
                        if (bsnoTable.Rows[q]["BSNO"].ToString().Trim().Equals(tempBSNO))
                        {
                            bsnoTable.Rows.RemoveAt(q);
                            break;
                        }
                    }
                    // Empty tables are removed from Session instead of stored.
                    if (bsnoTable.Rows.Count > 0)
                    {
                        Session[tempBsnoCacheName] = bsnoTable;
                    }
                    else
                    {
                        Session.Remove(tempBsnoCacheName);
                    }
                }
                if (feeTable.Rows.Count > 0)
                {
                    Session[tempCacheName] = feeTable;
                }
                else
                {
                    Session.Remove(tempCacheName);
                }
                result = GetSumFeeJson(feeTable, 1, 2, false);
            }
            return result;
        }

        /// <summary>
        /// 计算费用合计并返回JSON,同时更新合计缓存
        /// </summary>
        /// <param name="tempFeeTable"></param>
        /// <param name="tempState"></param>
        /// <param name="tempCheckType"></param>
        /// <param name="tempCheckAll"></param>
        /// <returns></returns>
        private string GetSumFeeJson(DataTable tempFeeTable, int tempState, int tempCheckType, bool tempCheckAll)
        {
            // Sums CTL by fee type and currency, nets the sums in the direction of the current
            // screen, writes them to the total cache and returns them as JSON with the given
            // state.
            decimal recvRMB = 0;
            decimal payRMB = 0;
            decimal recvUSD = 0;
            decimal payUSD = 0;
            decimal totalRMB = 0;
            decimal totalUSD = 0;

            // Null or empty input leaves every sum at 0 and the total cache untouched.
            if (tempFeeTable != null && tempFeeTable.Rows.Count > 0)
            {
                // Only an uncheck-all (type other than 1 with checkAll true) clears the total
                // cache; the returned sums then stay 0.
                if (tempCheckType != 1 && tempCheckAll)
                {
                    //全部取消时清除合计缓存
                    if (Session[strTotalCacheName] != null)
                    {
                        Session.Remove(strTotalCacheName);
                    }
                }
                else
                {
                    for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                    {
                        string currency = tempFeeTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                        // CTL must be numeric text; an empty cell makes decimal.Parse throw.
                        decimal ctl = decimal.Parse(tempFeeTable.Rows[i]["CTL"].ToString());
                        int feeType = int.Parse(tempFeeTable.Rows[i]["FEETYPE"].ToString());
                        // Type 1 counts as receivable and 2 as payable; other currencies than RMB
                        // and USD, and zero amounts, add nothing.
                        if (feeType == 1 && currency == "RMB" && ctl != 0)
                        {
                            recvRMB += ctl;
                        }
                        else if (feeType == 1 && currency == "USD" && ctl != 0)
                        {
                            recvUSD += ctl;
                        }
                        else if (feeType == 2 && currency == "RMB" && ctl != 0)
                        {
                            payRMB += ctl;
                        }
                        else if (feeType == 2 && currency == "USD" && ctl != 0)
                        {
                            payUSD += ctl;
                        }
                    }
                    // Pay screens show payable minus receivable, the others receivable minus
                    // payable: receivable 500 and payable 200 RMB give 300 for recvsettle and -300
                    // for paysettle.
                    if (strDoTypeName == "paysettle" || strDoTypeName == "paysettleapp")
                    {
                        totalRMB = payRMB - recvRMB;
                        totalUSD = payUSD - recvUSD;
                    }
                    else
                    {
                        totalRMB = recvRMB - payRMB;
                        totalUSD = recvUSD - payUSD;
                    }

                    DataTable totalTable = null;
                    // Reads the field, which Page_Load filled from the same totalcachename that
                    // callers pass.
                    if (Session[strTotalCacheName] != null)
                    {
                        totalTable = (DataTable)Session[strTotalCacheName];
                    }
                    else
                    {
                        totalTable = CreateTotalTable();
                        // A new total table gets its only row here; every reader uses Rows[0].
                        totalTable.Rows.Add(totalTable.NewRow());
                    }
                    totalTable.Rows[0]["RECVRMB"] = recvRMB.ToString();
                    totalTable.Rows[0]["RECVUSD"] = recvUSD.ToString();
                    totalTable.Rows[0]["PAYRMB"] = payRMB.ToString();
                    totalTable.Rows[0]["PAYUSD"] = payUSD.ToString();
                    totalTable.Rows[0]["TOTALRMB"] = totalRMB.ToString();
                    totalTable.Rows[0]["TOTALUSD"] = totalUSD.ToString();
                    Session[strTotalCacheName] = totalTable;
                }
            }

            StringBuilder strbJson = new StringBuilder();
            strbJson.Append("{");
            strbJson.Append("\"totals\":");
            strbJson.Append("[");
            strbJson.Append("{");
            // Sums are written as bare numbers, and state closes the object.
            strbJson.Append("\"recvrmb\":" + recvRMB.ToString() + ",");
            strbJson.Append("\"recvusd\":" + recvUSD.ToString() + ",");
            strbJson.Append("\"payrmb\":" + payRMB.ToString() + ",");
            strbJson.Append("\"payusd\":" + payUSD.ToString() + ",");
            strbJson.Append("\"totalrmb\":" + totalRMB.ToString() + ",");
            strbJson.Append("\"totalusd\":" + totalUSD.ToString() + ",");
            // state is 1 for an accepted change, -1 for a refused order or fee, or minus the
            // refused count from CacheOrderFee.
            strbJson.Append("\"state\":" + tempState.ToString());
            strbJson.Append("}");
            strbJson.Append("]");
            strbJson.Append("}");
            return strbJson.ToString();
        }

        /// <summary>
        /// 获取所选费用的合计
        /// </summary>
        /// <param name="strDoTypeName">操作类型</param>
        /// <param name="strFeeID">费用GID,以逗号分隔</param>
        /// <returns></returns>
        private string GetCheckSumfeeJson(string strDoTypeName, string strFeeID)
        {
            
            // Nets payable minus receivable per currency for a list of fee GIDs; only paysettleapp
            // runs the query, any other do value returns 0 and 0.
            StringBuilder strbJson = new StringBuilder();
            T_ALL_DA da_all = new T_ALL_DA();
            decimal payrmb = 0;
            decimal payusd = 0;

            string sqlStr = "";
            // The default 1<0 condition matches nothing, so an empty id list yields sums of 0
            // rather than every fee.
            string strwhere = " and 1<0";
            if (strFeeID.Trim() != "")
            {
                // "g1,g2" becomes gid in ('g1','g2').
                string strtemp = strFeeID.Replace(",", "','");
                strwhere = " and gid in ('" + strtemp + "')";
            }
            if (strDoTypeName == "paysettleapp")
            {
                // Type 2 adds and type 1 subtracts the amount, and a NULL currency counts as RMB:
                // pay 100 and receive 30 in RMB give rmb 70. isnull around each SUM turns no
                // matching rows into 0.
                sqlStr = "select isnull(sum(case when (FEETYPE=1 and isnull(CURRENCY,'RMB')='RMB') then -AMOUNT when (FEETYPE=2 and isnull(CURRENCY,'RMB')='RMB') then AMOUNT else 0 end),0) as PayRMBHj,isnull(sum(case when (FEETYPE=1 and isnull(CURRENCY,'RMB')='USD') then -AMOUNT when (FEETYPE=2 and isnull(CURRENCY,'RMB')='USD') then AMOUNT else 0 end),0) as PayUSDHj from ch_fee where 1=1" + strwhere;
                DataSet ds = da_all.GetAllSQL(sqlStr);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Both sums are read by column name from the first row.
                        payrmb = decimal.Parse(ds.Tables[0].Rows[0]["PayRMBHj"].ToString());
                        payusd = decimal.Parse(ds.Tables[0].Rows[0]["PayUSDHj"].ToString());
                    }
                }
            }
            strbJson.Append("{");
            strbJson.Append("\"totals\":");
            strbJson.Append("[");
            strbJson.Append("{");
            strbJson.Append("\"rmb\":" + payrmb + ",");
            strbJson.Append("\"usd\":" + payusd);
            strbJson.Append("}");
            strbJson.Append("]");
            strbJson.Append("}");
            return strbJson.ToString();
        }

        /// <summary>
        /// 取出搜索语句
        /// </summary>
        /// <returns></returns>
        private string GetSearchSql(string tempSearch, string tempValidateOrder)
        {
            // Builds the fee query for CacheOrderFee: open fees of the listed orders, narrowed by
            // the fee-level filters of the search.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");

            string[] strArrSearch = tempSearch.Split(',');

            string strSearchCondition = "";
            string strSearchValue = "";

            for (int i = 0; i < strArrSearch.Length; i++)
            {
                string[] strAll = strArrSearch[i].Split(':');
                if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strAll[0].Replace("\"", ""))
                    {
                        case "cus": //客户代码
                            // Unlike the other fee parsers, "cus" is a LIKE match here.
                            strSearchValue += string.Format("AND CUSTOMERNAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "bno": //业务单号
                            strSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                            break;
                        case "bt": //开始ETD
                            strSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "et": //结束ETD
                            strSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "ves": //船名
                            strSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "voy": //航次
                            strSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "fnm": //费用名称
                            if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                            {
                                //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                int intFeeName = -1;
                                try
                                {
                                    intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                }
                                catch
                                {
                                }
                               
                                if (intFeeName == -1)
                                {
                                    strSearchValue += string.Format(" AND FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty": //费用类型
                            int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intFeeType > 0)
                            {
                                strSearchValue += string.Format(" AND FEETYPE = {0}", intFeeType);
                            }
                            break;
                        case "cur": //币种
                            int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intCurre == 1)
                            {
                                strSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (intCurre == 2)
                            {
                                strSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                    }
                }
            }

            // {0} is the quoted BSNO list and {1} the fee filters; CTL and UCTL follow the
            // open-amount formula and the WHERE repeats the status 0/8 and open-amount tests.
            string sqlResult = string.Format(" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as CTL,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as UCTL,EXCHANGERATE,REMARK  FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8) and (case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) and (case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) AND BSNO IN ({0}) {1}", tempValidateOrder, strSearchValue);

            return sqlResult;
        }


        /// <summary>
        /// 添加工作单中的未结算费用
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private string ExcuteCheckAllFee(string tempBSNO, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName)
        {

            // Adds every open fee of one order to the caches on check, or removes them on uncheck,
            // after an authority test like that of ExcuteCheckFee.
            string result = "";
            int userMode = 0;
            //取得数据存量
            DataTable feeTable = (DataTable)Session[tempCacheName] ?? CreateFeeTable();
            DataTable bsnoTable = (DataTable)Session[tempBsnoCacheName] ?? CreateBsnoTable();
            DataTable totalTable = (DataTable)Session[tempTotalCacheName] ?? CreateTotalTable();

            //-------权限控制--------

            CalbeRo.Authority.UserAuthorityManage userAumanage;
            // These are separate ifs, but do holds one value, so at most one block runs.
            if (strDoTypeName == "paysettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLESEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, tempBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    // Refused order: caches unchanged, current totals with state -1.
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            if (strDoTypeName == "recvsettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLESEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, tempBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, tempBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        feeTable = (DataTable)Session[tempCacheName];
                    }
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            //-------权限控制--------


            if (tempCheckType.Trim().ToLower().Equals("check"))
            {
                // Fees of the order that pass the current search filters.
                DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);

                for (int j = 0; j < tempFeeTable.Rows.Count; j++)
                {
                    int boolCount = 0;
                    //还得判断一下,现有缓存是否存在当前的费用,如果存在,则替换,如果不存在,则添加
                    for (int k = 0; k < feeTable.Rows.Count; k++)
                    {
                        // Cached fees are refreshed in place and new ones appended.
                        if (feeTable.Rows[k]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[j]["GID"].ToString().Trim()))
                        {
                            feeTable.Rows[k]["GID"] = tempFeeTable.Rows[j]["GID"].ToString();
                            feeTable.Rows[k]["BSNO"] = tempFeeTable.Rows[j]["BSNO"].ToString();
                            feeTable.Rows[k]["FEETYPE"] = tempFeeTable.Rows[j]["FEETYPE"].ToString();
                            feeTable.Rows[k]["CUSTOMERNAME"] = tempFeeTable.Rows[j]["CUSTOMERNAME"].ToString();
                            feeTable.Rows[k]["FEENAME"] = tempFeeTable.Rows[j]["FEENAME"].ToString();
                            feeTable.Rows[k]["CURRENCY"] = tempFeeTable.Rows[j]["CURRENCY"].ToString();
                            feeTable.Rows[k]["AMOUNT"] = tempFeeTable.Rows[j]["AMOUNT"].ToString();
                            feeTable.Rows[k]["CTL"] = tempFeeTable.Rows[j]["CTL"].ToString();
                            feeTable.Rows[k]["UCTL"] = tempFeeTable.Rows[j]["UCTL"].ToString();
                            feeTable.Rows[k]["EXCHANGERATE"] = tempFeeTable.Rows[j]["EXCHANGERATE"].ToString();
                            boolCount++;
                            break;
                        }

                    }
                    if (boolCount == 0)
                    {
                        DataRow newRow = feeTable.NewRow();
                        newRow["GID"] = tempFeeTable.Rows[j]["GID"].ToString();
                        newRow["BSNO"] = tempFeeTable.Rows[j]["BSNO"].ToString();
                        newRow["FEETYPE"] = tempFeeTable.Rows[j]["FEETYPE"].ToString();
                        newRow["CUSTOMERNAME"] = tempFeeTable.Rows[j]["CUSTOMERNAME"].ToString();
                        newRow["FEENAME"] = tempFeeTable.Rows[j]["FEENAME"].ToString();
                        newRow["CURRENCY"] = tempFeeTable.Rows[j]["CURRENCY"].ToString();
                        newRow["AMOUNT"] = tempFeeTable.Rows[j]["AMOUNT"].ToString();
                        newRow["CTL"] = tempFeeTable.Rows[j]["CTL"].ToString();
                        newRow["UCTL"] = tempFeeTable.Rows[j]["UCTL"].ToString();
                        newRow["EXCHANGERATE"] = tempFeeTable.Rows[j]["EXCHANGERATE"].ToString();
                        feeTable.Rows.Add(newRow);
                    }
                }
                //获取当前缓存中是否有当前工作单信息，如果存在，只做加值，如果不存在，则添加当前工作单信息
                DataTable orderTable = GetOrderTable(strSearch, tempBSNO);
                // The order row is refreshed or appended; GetOrderTable must return the order or
                // Rows[0] throws.
                int boolbsno = 0;
                for (int j = 0; j < bsnoTable.Rows.Count; j++)
                {

                    if (bsnoTable.Rows[j]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        bsnoTable.Rows[j]["BSNO"] = orderTable.Rows[0]["BSNO"].ToString();
                        bsnoTable.Rows[j]["CUSTOMERNAME"] = orderTable.Rows[0]["CUSTOMERNAME"].ToString();
                        bsnoTable.Rows[j]["CUSTNO"] = orderTable.Rows[0]["CUSTNO"].ToString();
                        bsnoTable.Rows[j]["MBLNO"] = orderTable.Rows[0]["MBLNO"].ToString();
                        bsnoTable.Rows[j]["HBLNO"] = orderTable.Rows[0]["HBLNO"].ToString();
                        boolbsno++;
                        break;
                    }

                }
                if (boolbsno == 0)
                {
                    DataRow newRow = bsnoTable.NewRow();
                    newRow["BSNO"] = orderTable.Rows[0]["BSNO"].ToString();
                    newRow["CUSTOMERNAME"] = orderTable.Rows[0]["CUSTOMERNAME"].ToString();
                    newRow["CUSTNO"] = orderTable.Rows[0]["CUSTNO"].ToString();
                    newRow["MBLNO"] = orderTable.Rows[0]["MBLNO"].ToString();
                    newRow["HBLNO"] = orderTable.Rows[0]["HBLNO"].ToString();
                    bsnoTable.Rows.Add(newRow);
                }

                Session[tempBsnoCacheName] = bsnoTable;
                Session[tempCacheName] = feeTable;
                // Totals are recomputed from the merged cache with state 1.
                result = GetSumFeeJson(feeTable, 1, 1, false);
            }
            else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
            {

                //先取值
                DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);

                // Each fee of the order is removed from the cache once.
                for (int j = 0; j < tempFeeTable.Rows.Count; j++)
                {
                    //从缓存中去掉当前费用
                    for (int k = 0; k < feeTable.Rows.Count; k++)
                    {
                        if (feeTable.Rows[k]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[j]["GID"].ToString().Trim()))
                        {
                            feeTable.Rows.Remove(feeTable.Rows[k]);
                            break;
                        }

                    }
                }
                // The order row is removed from the order cache whether or not other fees of it
                // remain.
                for (int q = 0; q < bsnoTable.Rows.Count; q++)
                {
                    if (bsnoTable.Rows[q]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        bsnoTable.Rows.RemoveAt(q);
                        break;
                    }
                }
                // Empty caches are dropped from Session.
                if (bsnoTable.Rows.Count > 0)
                {
                    Session[tempBsnoCacheName] = bsnoTable;
                }
                else
                {
                    Session.Remove(tempBsnoCacheName);
                }
                if (feeTable.Rows.Count > 0)
                {
                    Session[tempCacheName] = feeTable;
                }
                else
                {
                    Session.Remove(tempCacheName);
                }
                result = GetSumFeeJson(feeTable, 1, 2, false);
            }
            return result;
        }

        /// <summary>
        /// 后台校验发送的缓存选项
        /// </summary>
        /// <returns></returns>
        private string ValidatePostInfo(string tempCacheName)
        {
            // Returns validation flags for the picked fees; all six values are -2 when the fee
            // cache is missing.
            string result = "";
            if (Session[tempCacheName] != null)
            {
                DataTable dt = (DataTable)Session[tempCacheName];
                // 1 when customers differ, 0 when all match, -1 for an empty cache.
                int diffCustomer = IsDifferentCustomer(dt);
                // Compared with the target currency, or with the first row when none was sent.
                int diffCurrency = IsDifferentCurrency(dt);
                int verifyClient = 0;
                int verifyCurrency = 0;
                // The extra checks run only when a verify cache of receive amounts exists.
                if (strVerifyCacheName != null)
                {
                    if (Session[strVerifyCacheName] != null)
                    {
                        DataTable cacheRecvAmount = (DataTable)Session[strVerifyCacheName];

                        IList<ReceiveAmountEntity> recvAmountList = new List<ReceiveAmountEntity>();
                        ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
                        decimal allRecvAmount = 0;
                        for (int i = 0; i < cacheRecvAmount.Rows.Count; i++)
                        {
                            // Each cached receive amount is looked up again by GID; missing ones
                            // are skipped.
                            ReceiveAmountEntity recvAmountEntity =
                                recvAmountDA.GetRecvAmountByGID(cacheRecvAmount.Rows[i]["GID"].ToString());
                            if (recvAmountEntity != null)
                            {
                                allRecvAmount = recvAmountEntity.ReceiveAmount;
                                // The target currency must be set on this path; a different
                                // currency on any amount sets verifyCurrency.
                                if (!strCurrency.Equals(recvAmountEntity.Currency))
                                {
                                    verifyCurrency = 1;
                                }
                                CRMClientDA clientDA = new CRMClientDA();
                                // The client record of the amount supplies the short name compared
                                // with each fee's customer.
                                CRMClientEntity clientEntiry = clientDA.GetCrmClientInfoByGID(recvAmountEntity.ClientID);
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    // One fee with another customer name is enough to set
                                    // verifyClient.
                                    if (clientEntiry.ShortName != dt.Rows[j]["CUSTOMERNAME"].ToString().Trim())
                                    {
                                        verifyClient = 1;
                                        break;
                                    }
                                }
                                recvAmountList.Add(recvAmountEntity);
                            }
                        }
                    }
                }

                // ismaxline and maxline are sent as 0.
                result = GetValidateResult(diffCustomer, diffCurrency, 0, 0, verifyClient, verifyCurrency);
            }
            else
            {
                // -2 everywhere signals a missing fee cache.
                result = GetValidateResult(-2, -2, -2, -2, -2, -2);
            }
            return result;
        }

        /// <summary>
        /// Reports "same" when every cached order shares the OPLBNAME of the first and "disff"
        /// otherwise; the order cache must exist and hold a row, or Rows[0] throws. One lookup
        /// query runs per order.
        /// </summary>
        protected string ValiBsnoTypeName(string bsnoCachName)
        {
            DataTable bsnoTable = (DataTable)Session[bsnoCachName];
            
            string typeName = "same";
            string sTypeName = GetOplbnameByBsno(bsnoTable.Rows[0]["BSNO"].ToString().Trim());
            for (int i = 1; i < bsnoTable.Rows.Count; i++)
            {
                if (sTypeName != GetOplbnameByBsno(bsnoTable.Rows[i]["BSNO"].ToString().Trim()))
                {
                    typeName = "disff";
                    break;
                }
            }
            return typeName;
        }

        /// <summary>
        /// Returns the OPLBNAME of one work order as text through GetStrSQL.
        /// </summary>
        protected string GetOplbnameByBsno(string bsno)
        {
            T_ALL_DA da = new T_ALL_DA();
            return da.GetStrSQL("OPLBNAME", "SELECT OPLBNAME FROM VW_Settlement WHERE BSNO='"+bsno.Trim()+"'");
        }

        /// <summary>
        /// Builds the validates JSON; each value goes under the key matching its parameter name.
        /// </summary>
        private string GetValidateResult(int tempIsDiffCust, int tempIsDiffCurr, int tempIsMaxLine, int tempMaxLine, int tempVerifyCurrency, int tempVerifyClient)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("\"validates\":");
            strb.Append("[");
            strb.Append("{");
            strb.Append("\"diffcust\":" + tempIsDiffCust + ",");
            strb.Append("\"diffcurr\":" + tempIsDiffCurr + ",");
            strb.Append("\"ismaxline\":" + tempIsMaxLine + ",");
            strb.Append("\"maxline\":" + tempMaxLine + ",");
            strb.Append("\"verclient\":" + tempVerifyClient + ",");
            strb.Append("\"vercurr\":" + tempVerifyCurrency);
            strb.Append("}");
            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// -1 for no rows, 0 when every trimmed customer name equals the first, 1 when any differs;
        /// the scan stops at the first difference.
        /// </summary>
        private int IsDifferentCustomer(DataTable tempDataTable)
        {
            int result = 0;
            if (tempDataTable.Rows.Count > 0)
            {
                string customerName = tempDataTable.Rows[0]["CUSTOMERNAME"].ToString().Trim();
                int boolDifferent = 0;
                for (int i = 1; i < tempDataTable.Rows.Count; i++)
                {
                    if (!tempDataTable.Rows[i]["CUSTOMERNAME"].ToString().Trim().Equals(customerName))
                    {
                        boolDifferent++;
                        break;
                    }
                }
                if (boolDifferent > 0)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// With a target currency, "ALL" gives 0; otherwise 1 when any fee's upper-cased currency
        /// differs, 0 when none does, -1 for no rows. Without one, each row is compared with the
        /// first, with the same -1/0/1 meanings.
        /// </summary>
        private int IsDifferentCurrency(DataTable tempDataTable)
        {
            int result = 0;
            if (strCurrency != null)
            {
                if (strCurrency.ToUpper().Equals("ALL"))
                {
                    result = 0;
                }
                else
                {
                    if (tempDataTable.Rows.Count > 0)
                    {
                        int boolDifferent = 0;
                        for (int i = 0; i < tempDataTable.Rows.Count; i++)
                        {
                            if (!tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals(strCurrency))
                            {
                                boolDifferent++;
                                break;
                            }
                        }
                        if (boolDifferent > 0)
                        {
                            result = 1;
                        }
                        else
                        {
                            result = 0;
                        }
                    }
                    else
                    {
                        result = -1;
                    }
                }

            }
            else
            {
                if (tempDataTable.Rows.Count > 0)
                {
                    string currency = tempDataTable.Rows[0]["CURRENCY"].ToString().Trim();
                    int boolDifferent = 0;
                    for (int i = 1; i < tempDataTable.Rows.Count; i++)
                    {
                        if (!tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals(currency))
                        {
                            boolDifferent++;
                            break;
                        }
                    }
                    if (boolDifferent > 0)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else
                {
                    result = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// 将收费结算Session重新赋值
        /// </summary>
        /// <param name="tempPostSessionName"></param>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private string PostRecvSettlementSession(string tempPostSessionName, string tempCacheName)
        {
            // Serialises the picked fees, converted to the target currency, into a JSON string
            // stored under the post key for the next page.
            string result = "";
            StringBuilder strbJson = new StringBuilder();

            StringBuilder strbResult = new StringBuilder();

            if (Session[tempCacheName] != null)
            {
                DataTable dt = (DataTable)Session[tempCacheName];
                strbJson.Append("{\"caches\":[");
                // The decimal rate becomes a double so it can be multiplied with the double
                // amounts below.
                double dExchange = double.Parse(dExchangeRate.ToString());
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    double cstl = 0;
                    double ustl = 0;
                    // This local shadows the field; the field, read as this.strCurrency, is the
                    // target currency and must not be null.
                    string strCurrency = dt.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                    double dCstl = double.Parse(dt.Rows[i]["CTL"].ToString());
                    double dUstl = double.Parse(dt.Rows[i]["UCTL"].ToString());
                    int dFeeType = int.Parse(dt.Rows[i]["FEETYPE"].ToString());

                    if (strCurrency.ToUpper().Equals("RMB") && this.strCurrency.ToUpper().Equals("USD"))
                    {
                        // Both conversion directions multiply by the same exchange value, so the
                        // caller sends the factor from the fee's currency into the target: USD CTL
                        // 100 at 6.5 into RMB gives 650, rounded to 2 places by C1Round.
                        cstl = C1Round(dCstl * dExchange, 2);
                        ustl = C1Round(dUstl * dExchange, 2);
                    }
                    else if (strCurrency.ToUpper().Equals("USD") && this.strCurrency.ToUpper().Equals("RMB"))
                    {
                        cstl = C1Round(dCstl * dExchange, 2);
                        ustl = C1Round(dUstl * dExchange, 2);
                    }
                    else
                    {
                        // Same currency, or target ALL, keeps the amounts unchanged.
                        cstl = dCstl;
                        ustl = dUstl;
                    }

                    strbJson.Append("{");
                    strbJson.Append("\"id\":\"" + dt.Rows[i]["GID"].ToString() + "\",");
                    strbJson.Append("\"type\":" + dt.Rows[i]["FEETYPE"].ToString() + ",");
                    strbJson.Append("\"bsno\":\"" + dt.Rows[i]["BSNO"].ToString() + "\",");
                    strbJson.Append("\"cus\":\"" + dt.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                    strbJson.Append("\"fname\":\"" + dt.Rows[i]["FEENAME"].ToString() + "\",");
                    // With target ALL each fee keeps its own currency label.
                    string currency = this.strCurrency.ToUpper() == "ALL" ? dt.Rows[i]["CURRENCY"].ToString() : this.strCurrency.ToUpper();
                    strbJson.Append("\"cur\":\"" + currency + "\",");
                    // stl carries the original AMOUNT; cstl and ustl carry the possibly converted
                    // amounts.
                    strbJson.Append("\"stl\":" + dt.Rows[i]["AMOUNT"].ToString() + ",");
                    strbJson.Append("\"cstl\":" + cstl + ",");
                    strbJson.Append("\"ustl\":" + ustl + ",");
                    // orig is always 1; oname, ocstl and ocurr repeat the fee name, the
                    // unconverted CTL and the original currency.
                    strbJson.Append("\"orig\":1,");
                    strbJson.Append("\"oname\":\"" + dt.Rows[i]["FEENAME"].ToString() + "\",");
                    strbJson.Append("\"ocstl\":" + dt.Rows[i]["CTL"].ToString() + ",");
                    strbJson.Append("\"ocurr\":\"" + dt.Rows[i]["CURRENCY"].ToString() + "\"");

                    strbJson.Append("},");
                }
            }

            // The final object's trailing comma is cut before the array is closed.
            if (strbJson.ToString().EndsWith(","))
            {
                strbResult.Append(strbJson.ToString().Substring(0, strbJson.Length - 1));
                strbResult.Append("]}");
                Session[tempPostSessionName] = strbResult.ToString();
                // Both branches store the string and report success.
                result = GetPostResult(PostNoticeTypeApp.POSTSUCCESS);
            }
            else
            {
                strbResult.Append(strbJson.ToString());
                strbResult.Append("]}");
                Session[tempPostSessionName] = strbResult.ToString();
                result = GetPostResult(PostNoticeTypeApp.POSTSUCCESS);
            }
            return result;
        }

        /// <summary>
        /// 将付费结算Session重新赋值
        /// </summary>
        /// <param name="tempPostSessionName"></param>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private string PostPaySettlementSession(string tempPostSessionName, string tempBsnoCacheName, string tempCacheName, string tempTotalCacheName)
        {
            // Stores copies of the order, fee and total caches as one DataSet under the post key;
            // all three must exist.
            string result = "";
            DataTable bsnoTable = null;
            DataTable feeTable = null;
            DataTable totalTable = null;
            if (Session[tempBsnoCacheName] != null)
            {
                bsnoTable = (DataTable)Session[tempBsnoCacheName];
            }
            if (Session[tempCacheName] != null)
            {
                feeTable = (DataTable)Session[tempCacheName];
            }
            if (Session[tempTotalCacheName] != null)
            {
                totalTable = (DataTable)Session[tempTotalCacheName];
            }
            if (bsnoTable != null && feeTable != null && totalTable != null)
            {
                DataSet postSession = new DataSet();
                // Copies are added because a DataTable owned by one DataSet cannot join another;
                // the copies also keep later edits of the live caches out of the posted data.
                postSession.Tables.Add(bsnoTable.Copy());
                //这里做个重命名,不然有tableName的数据集无法加入
                feeTable.TableName = "feeTableCopy";
                // The renames give each table a distinct name, since a DataSet rejects two tables
                // of the same name; they also rename the tables held in the live caches.
                postSession.Tables.Add(feeTable.Copy());
                totalTable.TableName = "totalTableCopy";
                postSession.Tables.Add(totalTable.Copy());
                // The post key holds a DataSet here, where the receiving side stores a string.
                Session[tempPostSessionName] = postSession;
                result = GetPostResult(PostNoticeTypeApp.POSTSUCCESS);
            }
            else
            {
                // Any missing cache gives "-4".
                result = GetPostResult(PostNoticeTypeApp.SESSIONFAILURE);
            }
            return result;
        }

        /// <summary>
        /// Rounds half up: value times 10^digit plus 0.5, floored, divided back. With 2 digits
        /// 2.345 gives 234.5 + 0.5 = 235 → 2.35, while -2.345 gives -234.5 + 0.5 = -234 → -2.34, so
        /// negative halves move toward zero.
        /// </summary>
        public double C1Round(double value, int digit)
        {
            double dRetVal;
            double dMod = Math.Pow(10, digit);

            dRetVal = value * dMod;
            dRetVal += 0.5;

            dRetVal = Math.Floor(dRetVal) / dMod;
            return dRetVal;
        }

        /// <summary>
        /// Maps notice types to the text codes the client reads: -1 different customer, -2
        /// different currency, -3 beyond max line, -4 session failure, 1 success; any other value
        /// gives an empty string.
        /// </summary>
        private string GetPostResult(PostNoticeTypeApp tempPostNoticeTypeApp)
        {
            string result = "";
            switch (tempPostNoticeTypeApp)
            {
                case PostNoticeTypeApp.DIFFCUSTOMER:
                    result = "-1";
                    break;
                case PostNoticeTypeApp.DIFFCURRENCY:
                    result = "-2";
                    break;
                case PostNoticeTypeApp.BEYONDMAXLINE:
                    result = "-3";
                    break;
                case PostNoticeTypeApp.SESSIONFAILURE:
                    result = "-4";
                    break;
                case PostNoticeTypeApp.POSTSUCCESS:
                    result = "1";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 对费用单条数据进行换汇
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <param name="tempFeeID"></param>
        /// <returns></returns>
        private string ChangeFeeCstl(string tempCacheName, string tempFeeID, decimal tempCSTL, decimal tempUSTL, string tempBsnoCacheName, string tempTotalCacheName, string tempBSNO)
        {
            // Overrides CTL and UCTL of one fee, adding the fee from the database when it is not
            // cached yet, and makes sure its order is in the order cache.
            string result = "";
            //取得数据存量
            DataTable feeTable = (DataTable)Session[tempCacheName] ?? CreateFeeTable();
            DataTable bsnoTable = (DataTable)Session[tempBsnoCacheName] ?? CreateBsnoTable();
            DataTable totalTable = (DataTable)Session[tempTotalCacheName] ?? CreateTotalTable();

            int userMode = 0;

            //-------权限控制--------

            CalbeRo.Authority.UserAuthorityManage userAumanage;
            // A refused edit changes nothing and returns the current totals with state -1.
            if (strDoTypeName == "paysettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLESEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, strBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "recvsettle")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLESEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, strBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "paysettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, strBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }
            else if (strDoTypeName == "recvsettleapp")
            {
                userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleAppSearch");
                if (userAumanage.OperateType != AuthorityType.NULL)
                {
                    userMode = userAumanage.CheckOperateRange(ModuleType.RECVSETTLEAPPSEARCH,
                        userAumanage.OperateType,
                        strShowName,
                        strCompanyID,
                        strDeptName, strBSNO, "",
                        strUserID, "VW_Settlement");
                }
                if (userMode != 1)
                {
                    result = GetSumFeeJson(feeTable, -1, 0, false);
                    return result;
                }
            }

            int boolFee = 0;
            if (feeTable.Rows.Count > 0)
            {
                for (int i = 0; i < feeTable.Rows.Count; i++)
                {
                    // Exact GID match, without trimming.
                    if (feeTable.Rows[i]["GID"].ToString().Equals(tempFeeID))
                    {
                        // The decimal values replace the cached ones; a string-typed column stores
                        // them as text.
                        feeTable.Rows[i]["CTL"] = tempCSTL;
                        feeTable.Rows[i]["UCTL"] = tempUSTL;
                        boolFee++;
                        break;
                    }
                }
            }

            if (boolFee > 0)
            {
                Session[tempCacheName] = feeTable;
            }
            else
            {
                // The fee is read from ch_fee, the new values applied and the row appended; an
                // unknown GID leaves no row and Rows[0] throws.
                DataTable tempFeeTable = GetSimpleFeeByGID(tempFeeID);
                if (tempFeeTable.Rows.Count > 0)
                {
                    tempFeeTable.Rows[0]["CTL"] = tempCSTL;
                    tempFeeTable.Rows[0]["UCTL"] = tempUSTL;
                }

                DataRow newRow = feeTable.NewRow();
                newRow["GID"] = tempFeeTable.Rows[0]["GID"].ToString();
                newRow["BSNO"] = tempFeeTable.Rows[0]["BSNO"].ToString();
                newRow["FEETYPE"] = tempFeeTable.Rows[0]["FEETYPE"].ToString();
                newRow["CUSTOMERNAME"] = tempFeeTable.Rows[0]["CUSTOMERNAME"].ToString();
                newRow["FEENAME"] = tempFeeTable.Rows[0]["FEENAME"].ToString();
                newRow["CURRENCY"] = tempFeeTable.Rows[0]["CURRENCY"].ToString();
                newRow["AMOUNT"] = tempFeeTable.Rows[0]["AMOUNT"].ToString();
                newRow["CTL"] = tempFeeTable.Rows[0]["CTL"].ToString();
                newRow["UCTL"] = tempFeeTable.Rows[0]["UCTL"].ToString();
                newRow["EXCHANGERATE"] = tempFeeTable.Rows[0]["EXCHANGERATE"].ToString();
                feeTable.Rows.Add(newRow);
                Session[tempCacheName] = feeTable;
                // This path returns totals with state 1 after the append.
                result = GetSumFeeJson(feeTable, 1, 1, false);
            }

            // The order row is added only when missing; an existing row is not refreshed.
            int blCheckcountByBsno = 0;
            for (int q = 0; q < bsnoTable.Rows.Count; q++)
            {
                if (bsnoTable.Rows[q]["BSNO"].ToString().Trim().Equals(tempBSNO))
                {
                    blCheckcountByBsno++;
                    break;
                }
            }
            if (blCheckcountByBsno == 0)
            {
                // GetOrderTable must still find the order under the current search.
                DataTable tempSimpleTable = GetOrderTable(strSearch, tempBSNO);
                DataRow newRowTwo = bsnoTable.NewRow();
                newRowTwo["BSNO"] = tempSimpleTable.Rows[0]["BSNO"].ToString();
                newRowTwo["CUSTOMERNAME"] = tempSimpleTable.Rows[0]["CUSTOMERNAME"].ToString();
                newRowTwo["CUSTNO"] = tempSimpleTable.Rows[0]["CUSTNO"].ToString();
                newRowTwo["MBLNO"] = tempSimpleTable.Rows[0]["MBLNO"].ToString();
                newRowTwo["HBLNO"] = tempSimpleTable.Rows[0]["HBLNO"].ToString();
                bsnoTable.Rows.Add(newRowTwo);
                Session[tempBsnoCacheName] = bsnoTable;
            }
            return result;
        }

        /// <summary>
        /// 获取发票对应的费用明细
        /// </summary>
        /// <param name="tempSettlementID"></param>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private string GetInvoiceMakeOutEditFeeByGID(string tempSettlementID, string tempBSNO)
        {
            
            // Lists fee lines of one invoice bill as grid JSON, optionally for one order only.
            InvoiceDA feeSettlementDA = new InvoiceDA();

            // An empty BSNO drops the order filter, so every fee of the invoice is listed.
            string strWhere = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + tempBSNO + "'";

            // FEETYPE 1 shows the receive label and any other value the pay label; UNINVOICE is
            // AMOUNT minus the invoiced part, so 1000 with 400 invoiced gives 600.
            string strAllResult = " SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT,  C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.INVOICE,0) as INVOICE,C.AMOUNT - ISNULL(C.INVOICE,0) as UNINVOICE,C.REMARK  FROM ch_fee_do as A INNER JOIN ch_fee_invoice as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempSettlementID + "' " + strWhere;

            System.Data.DataTable dt = new System.Data.DataTable();
            dt = feeSettlementDA.GetExcuteSql(strAllResult).Tables[0];

            System.Text.StringBuilder strb = new System.Text.StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        /// <summary>
        /// 获取结算单对应的费用明细
        /// </summary>
        /// <param name="tempSettlementID"></param>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private string GetSettlementEditFeeByGID(string tempSettlementID, string tempBSNO)
        {
            // Lists fee lines of one settlement bill as grid JSON, optionally for one order only.
            FeePaySettleApplicationDA feeSettlementDA = new FeePaySettleApplicationDA();

            // tempBSNO must not be null; an empty value drops the BSNO filter.
            string strWhere = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + tempBSNO + "'";

            // Fees are reached through ch_fee_do by bill number; UNSETTLEMENT is AMOUNT minus
            // settled, a NULL settled amount counting as 0, so 1000 with 400 settled gives 600.
            string strAllResult = " SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT,  C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.SETTLEMENT,0) as SETTLEMENT,C.AMOUNT - ISNULL(C.SETTLEMENT,0) as UNSETTLEMENT,C.REMARK  FROM ch_fee_do as A INNER JOIN ch_fee_settlement as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempSettlementID + "' " + strWhere;


            System.Data.DataTable dt = new System.Data.DataTable();
            dt = feeSettlementDA.GetDataSetBySql(strAllResult).Tables[0];

            System.Text.StringBuilder strb = new System.Text.StringBuilder();
            strb.Append("{");
            strb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strb.Append("data:[");
                strb.Append("\"0\",");
                //每行数据
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strb.Append("]}");
                }
                else
                {
                    strb.Append("]},");
                }
            }

            strb.Append("]");
            strb.Append("}");
            return strb.ToString();
        }

        //------------Create Table--------------

        private DataTable CreateTotalTable()
        {
            // One-row totals table; columns added by name alone are string-typed, so amounts are
            // kept as text.
            DataTable tempTotalTable = new DataTable();
            tempTotalTable.Columns.Add("RECVRMB");
            tempTotalTable.Columns.Add("RECVUSD");
            tempTotalTable.Columns.Add("PAYRMB");
            tempTotalTable.Columns.Add("PAYUSD");
            tempTotalTable.Columns.Add("TOTALRMB");
            tempTotalTable.Columns.Add("TOTALUSD");
            return tempTotalTable;
        }

        private DataTable CreateBsnoTable()
        {
            // Picked work orders; RefreshOrder uses column 0 as the row id, so BSNO has to stay
            // first.
            DataTable tempBsnoTable = new DataTable();
            tempBsnoTable.Columns.Add("BSNO");
            tempBsnoTable.Columns.Add("CUSTOMERNAME");
            tempBsnoTable.Columns.Add("CUSTNO");
            tempBsnoTable.Columns.Add("MBLNO");
            tempBsnoTable.Columns.Add("HBLNO");
            return tempBsnoTable;
        }

        private DataTable CreateFeeTable()
        {
            // Picked fees; column names match the fee queries so rows copy field by field, and
            // GetSumFeeJson reads CURRENCY, CTL and FEETYPE from them.
            DataTable tempFeeTable = new DataTable();
            tempFeeTable.Columns.Add("GID");
            tempFeeTable.Columns.Add("BSNO");
            tempFeeTable.Columns.Add("FEETYPE");
            tempFeeTable.Columns.Add("CUSTOMERNAME");
            tempFeeTable.Columns.Add("FEENAME");
            tempFeeTable.Columns.Add("CURRENCY");
            tempFeeTable.Columns.Add("AMOUNT");
            tempFeeTable.Columns.Add("CTL");
            tempFeeTable.Columns.Add("UCTL");
            tempFeeTable.Columns.Add("EXCHANGERATE");
            return tempFeeTable;
        }

        //------------Create Table--------------

        /// <summary>
        /// 收费结算-工作单全选
        /// </summary>
        /// <param name="tempSearch"></param>
        /// <returns></returns>
        private string CheckAllOrder(string tempSearch, string tempBSNOCacheName, string tempOrderCacheName, string tempTotalCacheName, string tempCheckType)
        {
            // Check selects every order matching the search and caches the open fees; anything
            // else clears both caches.
            string result = "";
            int blType = 0;

            // Only the exact lower-case "check" selects; "uncheck" or any other value clears.
            if (tempCheckType == "check")
            {
                //取出条件信息并替换
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");

                //根据DO编号去获得费用详细
                string[] strArrSearch = tempSearch.Split(',');

                string blSearchCondition = "";
                string blSearchValue = "";

                //---权限控制---
                string conditionRange = "";
                // Same visible-range choice as GetSeaeOrderBySearch; a null do value yields 1<0
                // and no orders.
                if (strDoTypeName != null)
                {
                    if (strDoTypeName == "paysettle")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID,this.strbstype);
                        }
                    }
                    if (strDoTypeName == "paysettleapp")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                    if (strDoTypeName == "recvsettle")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                    if (strDoTypeName == "recvsettleapp")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleAppSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.RECVSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                }
                else
                {
                    conditionRange = " AND 1< 0 ";
                }
                //---权限控制---

                if (strArrSearch.Length > 0)
                {
                    for (int i = 0; i < strArrSearch.Length; i++)
                    {
                        string[] strAll = strArrSearch[i].Split(':');
                        if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strAll[0].Replace("\"", ""))
                            {
                                case "cus": //客户代码
                                    // Fee-level filters; "op" is treated as one here and compared
                                    // against ch_fee.
                                    blSearchValue += string.Format(" AND CUSTOMERNAME = '{0}' ", strAll[1].Replace("\"", ""));
                                    break;
                                case "bno": //业务单号
                                    blSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                                    break;
                                case "bt": //开始ETD
                                    blSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                                    break;
                                case "et": //结束ETD
                                    blSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                                    break;
                                case "ves": //船名
                                    blSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                    break;
                                case "voy": //航次
                                    blSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                    break;
                                case "fnm": //费用名称
                                    if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                        //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                        int intFeeName = -1;
                                        try
                                        {
                                            intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                        }
                                        catch
                                        {
                                        }
                                        if (intFeeName == -1)
                                        {
                                            blSearchValue += string.Format(" AND FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty": //费用类型
                                    int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                                    if (intFeeType > 0)
                                    {
                                        blSearchValue += string.Format(" AND FEETYPE = {0}", intFeeType);
                                    }
                                    break;
                                case "cur": //币种
                                    int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                                    if (intCurre == 1)
                                    {
                                        blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (intCurre == 2)
                                    {
                                        blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                case "bty":
                                    blType = int.Parse(strAll[1].Replace("\"", ""));
                                    break;
                                case "amount1":
                                    blSearchValue += string.Format(" AND AMOUNT >= '{0}'", strAll[1].Replace("\"", ""));
                                    break;
                                case "amount2":
                                    blSearchValue += string.Format(" AND AMOUNT <= '{0}'", strAll[1].Replace("\"", ""));
                                    break;
                                case "op":
                                    blSearchValue += string.Format(" AND op = '{0}'", strAll[1].Replace("\"", ""));
                                    break;
                            }
                        }

                    }
                }

                FeeSettlementDA orderDA = new FeeSettlementDA();

                string businessType = "";
                string strWhereBTY = "";
                // Same mapping as GetSeaeOrderBySearch for codes 1 to 9; any other code adds no
                // type filter.
                switch (blType)
                {
                    case 0:
                        strWhereBTY = "";
                        break;
                    case 1:
                        strWhereBTY = " and OPLBNAME='海运出口' ";
                        break;
                    case 2:
                        strWhereBTY = " and OPLBNAME='海运进口' ";
                        break;
                    case 3:
                        strWhereBTY = " and OPLBNAME='空运出口' ";
                        break;
                    case 4:
                        strWhereBTY = " and OPLBNAME='空运进口' ";
                        break;
                    case 5:
                        strWhereBTY = " and OPLBNAME='陆运托运' ";
                        break;
                    case 6:
                        strWhereBTY = " and OPLBNAME='仓储费' ";
                        break;
                    case 7:
                        strWhereBTY = " and OPLBNAME='仓储入库' ";
                        break;
                    case 8:
                        strWhereBTY = " and OPLBNAME='仓储出库' ";
                        break;
                    case 9:
                        strWhereBTY = " and OPLBNAME='陆运派车' ";
                        break;
                }




                // Fee filters and the visible range sit inside the ch_fee subquery, order filters
                // and type on VW_Settlement. The open-amount test here compares signed values, not
                // absolute ones.
                businessType = string.Format(" SELECT BSNO,OPLBNAME, CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO FROM VW_Settlement WHERE BSNO IN  (SELECT BSNO FROM ch_fee WHERE (ISNULL(SETTLEMENT,0) < AMOUNT AND ISNULL(ORDERAMOUNT,0) < AMOUNT AND (FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} ) {2} {3}  ORDER BY CUSTOMERNAME DESC ", blSearchValue,conditionRange, blSearchCondition, strWhereBTY);
                DataTable orderTable = orderDA.GetExcuteSql(businessType).Tables[0];
                StringBuilder strBsno = new StringBuilder();
                for (int i = 0; i < orderTable.Rows.Count; i++)
                {
                    if (i == orderTable.Rows.Count - 1)
                    {
                        strBsno.Append(orderTable.Rows[i]["BSNO"].ToString());
                    }
                    else
                    {
                        strBsno.Append(orderTable.Rows[i]["BSNO"].ToString() + ",");
                    }
                }

                //----添加顶部单据选择个数----
                if (Session[strBsnoCacheName] != null)
                {
                    // The matching orders replace any earlier order cache.
                    Session[strBsnoCacheName] = orderTable;
                }
                else
                {
                    Session[strBsnoCacheName] = orderTable;
                }
                //----添加顶部单据选择个数----

                businessType = string.Format(" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as CTL,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as UCTL,EXCHANGERATE,REMARK  FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8) and (case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) and (case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) {0} ", blSearchValue);
                // The fee query applies the status and open-amount tests plus the fee-level
                // filters; its rows replace the fee cache.
                DataTable resultTable = orderDA.GetExcuteSql(businessType).Tables[0];
                if (Session[strOrderCacheName] != null)
                {
                    Session[strOrderCacheName] = resultTable;
                }
                else
                {
                    Session[strOrderCacheName] = resultTable;
                }

                // checkType 1 with checkAll true stores fresh totals for the new selection.
                result = GetSumFeeJson(resultTable, 1, 1, true);
            }
            else
            {
                // Uncheck-all removes both caches; the null table makes GetSumFeeJson return
                // zeros.
                DataTable totalTable = null;
                //清除当前缓存的工作单中的费用
                if (Session[strOrderCacheName] != null)
                {
                    Session.Remove(strOrderCacheName);
                }

                //----清除缓存集合当中的工作单----
                if (Session[strBsnoCacheName] != null)
                {
                    Session.Remove(strBsnoCacheName);
                }

                result = GetSumFeeJson(totalTable, 1, 2, true);
            }
            return result;
        }

        /// <summary>
        /// 刷新当前工作单
        /// </summary>
        /// <param name="tempSearch"></param>
        /// <param name="tempBSNOCacheName"></param>
        /// <param name="tempOrderCacheName"></param>
        /// <param name="tempTotalCacheName"></param>
        /// <param name="tempCheckType"></param>
        /// <returns></returns>
        private string RefreshOrder(string tempSearch, string tempBSNOCacheName, string tempOrderCacheName, string tempTotalCacheName, string tempCheckType)
        {
            // A missing order cache leaves an empty table, so check mode then returns an empty
            // grid.
            DataTable bsnoTable = new DataTable();
            if (Session[tempBSNOCacheName] != null)
            {
                bsnoTable = (DataTable)Session[tempBSNOCacheName];
            }
            // check redraws only the cached orders, all ticked; otherwise the search runs again
            // and every order comes back unticked.
            if (tempCheckType == "check")  
            { 
                StringBuilder strb = new StringBuilder();
                strb.Append("{");
                strb.Append("rows:[");
                for (int i = 0; i < bsnoTable.Rows.Count; i++)
                {
                    // Column 0 of the cached table is BSNO and becomes the row id.
                    strb.Append("{id:\"" + bsnoTable.Rows[i][0].ToString() + "\",");
                    strb.Append("data:[");
                    strb.Append("\"1\",");
                    //每行数据
                    for (int j = 1; j < bsnoTable.Columns.Count; j++)
                    {
                        if (j == bsnoTable.Columns.Count - 1)
                        {
                            strb.Append("\"" + bsnoTable.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            strb.Append("\"" + bsnoTable.Rows[i][j].ToString() + "\",");
                        }
                    }
                    if (i == bsnoTable.Rows.Count - 1)
                    {
                        strb.Append("]}");
                    }
                    else
                    {
                        strb.Append("]},");
                    }
                }
                strb.Append("]");
                strb.Append("}");
                return strb.ToString();
            }
            else
            {
                //取出条件信息并替换
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                // Same parsing and filters as CheckAllOrder, without a business-type filter.
                string[] strArrSearch = tempSearch.Split(',');
                string blSearchCondition = "";
                string blSearchValue = "";

                //---权限控制---
                string conditionRange = "";
                if (strDoTypeName != null)
                {
                    if (strDoTypeName == "paysettle")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                    if (strDoTypeName == "paysettleapp")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                    if (strDoTypeName == "recvsettle")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                    if (strDoTypeName == "recvsettleapp")
                    {
                        CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleAppSearch");
                        if (userAumanage.OperateType != AuthorityType.NULL)
                        {
                            conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                                ModuleType.RECVSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, this.strbstype);
                        }
                    }
                }
                else
                {
                    conditionRange = " AND 1< 0 ";
                }
                //---权限控制---

                for (int i = 0; i < strArrSearch.Length; i++)
                {
                    string[] strAll = strArrSearch[i].Split(':');
                    if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                    {
                        switch (strAll[0].Replace("\"", ""))
                        {
                            case "cus": //客户代码
                                blSearchValue += string.Format(" AND CUSTOMERNAME = '{0}' ", strAll[1].Replace("\"", ""));
                                break;
                            case "bno": //业务单号
                                blSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                                break;
                            case "bt": //开始ETD
                                blSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                                break;
                            case "et": //结束ETD
                                blSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                                break;
                            case "ves": //船名
                                blSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                break;
                            case "voy": //航次
                                blSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                break;
                            case "fnm": //费用名称

                                if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                    //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                    int intFeeName = -1;
                                    try
                                    {
                                        intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                    }
                                    catch
                                    {
                                    }
                                    if (intFeeName == -1)
                                    {
                                        blSearchValue += string.Format(" AND FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                    }
                                }
                                break;
                            case "fty": //费用类型
                                int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                                if (intFeeType > 0)
                                {
                                    blSearchValue += string.Format(" AND FEETYPE = {0}", intFeeType);
                                }
                                break;
                            case "cur": //币种
                                int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                                if (intCurre == 1)
                                {
                                    blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (intCurre == 2)
                                {
                                    blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;
                            case "amount1":
                                blSearchValue += string.Format(" AND AMOUNT >= '{0}'", strAll[1].Replace("\"", ""));
                                break;
                            case "amount2":
                                blSearchValue += string.Format(" AND AMOUNT <= '{0}'", strAll[1].Replace("\"", ""));
                                break;
                            case "op":
                                blSearchValue += string.Format(" AND op = '{0}'", strAll[1].Replace("\"", ""));
                                break;
                        }
                    }
                }

                FeeSettlementDA orderDA = new FeeSettlementDA();
                // Placeholders: {0} fee filters and {1} visible range inside the ch_fee subquery,
                // {2} order filters on VW_Settlement.
                string businessType =
                    string.Format(
                        " SELECT BSNO,OPLBNAME, CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO FROM VW_Settlement WHERE BSNO IN  (SELECT BSNO FROM ch_fee WHERE (ISNULL(SETTLEMENT,0) < AMOUNT AND ISNULL(ORDERAMOUNT,0) < AMOUNT AND (FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} ) {2} ORDER BY CUSTOMERNAME DESC ",
                        blSearchValue, conditionRange, blSearchCondition);
                DataTable orderTable = orderDA.GetExcuteSql(businessType).Tables[0];

                StringBuilder strb = new StringBuilder();
                strb.Append("{");
                strb.Append("rows:[");

                for (int i = 0; i < orderTable.Rows.Count; i++)
                {
                    strb.Append("{id:\"" + orderTable.Rows[i][0].ToString() + "\",");
                    strb.Append("data:[");
                    strb.Append("\"0\",");
                    //每行数据
                    for (int j = 1; j < orderTable.Columns.Count; j++)
                    {
                        if (j == orderTable.Columns.Count - 1)
                        {
                            strb.Append("\"" + orderTable.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            strb.Append("\"" + orderTable.Rows[i][j].ToString() + "\",");
                        }
                    }
                    if (i == orderTable.Rows.Count - 1)
                    {
                        strb.Append("]}");
                    }
                    else
                    {
                        strb.Append("]},");
                    }
                }

                strb.Append("]");
                strb.Append("}");
                return strb.ToString();
            }
        }

        /// <summary>
        /// 获得工作单查询中的对应的工作单表
        /// </summary>
        /// <param name="tempSearch"></param>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private DataTable GetOrderTable(string tempSearch, string tempBSNO)
        {
            //取出条件信息并替换
            tempSearch = tempSearch.Replace("{", "");
            // Returns visible work orders matching the search, limited to one BSNO when the
            // strBSNO field is set; callers read Rows[0].
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] strArrSearch = tempSearch.Split(',');
            string blSearchCondition = "";
            string blSearchValue = "";

            //---权限控制---
            string conditionRange = "";
            // The range builder is called here without the bstype argument that the search methods
            // pass.
            if (strDoTypeName != null)
            {
                if (strDoTypeName == "paysettle")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                if (strDoTypeName == "paysettleapp")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                if (strDoTypeName == "recvsettle")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
            }
            else
            {
                // A null do value makes the query return no order, so callers reading Rows[0]
                // throw.
                conditionRange = " AND 1< 0 ";
            }
            //---权限控制---

            for (int i = 0; i < strArrSearch.Length; i++)
            {
                string[] strAll = strArrSearch[i].Split(':');
                if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strAll[0].Replace("\"", ""))
                    {
                        case "cus": //客户代码
                            blSearchValue += string.Format(" AND CUSTOMERNAME = '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "bno": //业务单号
                            blSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                            break;
                        case "bt": //开始ETD
                            blSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "et": //结束ETD
                            blSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "ves": //船名
                            blSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "voy": //航次
                            blSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "fnm": //费用名称

                            if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                            {
                                //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                int intFeeName = -1;
                                try
                                {
                                    intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                }
                                catch
                                {
                                }
                                if (intFeeName == -1)
                                {
                                    blSearchValue += string.Format(" AND FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty": //费用类型
                            int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intFeeType > 0)
                            {
                                blSearchValue += string.Format(" AND FEETYPE = {0}", intFeeType);
                            }
                            break;
                        case "cur": //币种
                            int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intCurre == 1)
                            {
                                blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (intCurre == 2)
                            {
                                blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        case "op":
                            // Here "op" filters VW_Settlement rows.
                            blSearchCondition += string.Format(" AND op = '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                    }
                }
            }
            // The test reads the field while the value added is the parameter; callers pass the
            // same bsno.
            if (strBSNO != null)
            {
                blSearchCondition += string.Format(" AND BSNO = '{0}' ", tempBSNO);
            }

            FeeSettlementDA orderDA = new FeeSettlementDA();
            // {0} fee filters inside the ch_fee subquery, {1} visible range and {2} order filters
            // on VW_Settlement.
            string strAllResult =
                string.Format(
                    " SELECT BSNO,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE BSNO IN  (SELECT BSNO FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8) and (case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) and (case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) {0} ) {1} {2} ORDER BY CUSTOMERNAME DESC ",
                    blSearchValue, conditionRange, blSearchCondition);
            DataTable dt = orderDA.GetExcuteSql(strAllResult).Tables[0];
            return dt;
        }

        /// <summary>
        /// 获取当前工作单中的费用
        /// </summary>
        /// <param name="tempSearch"></param>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private DataTable GetFeeByOrderBsnoTable(string tempSearch, string tempBSNO)
        {
            //取出条件信息并替换
            tempSearch = tempSearch.Replace("{", "");
            // Returns open fees of one order that pass the fee-level filters of the search.
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] strArrSearch = tempSearch.Split(',');
            string blSearchCondition = "";
            string blSearchValue = "";
            //---权限控制---
            string conditionRange = "";
            if (strDoTypeName != null)
            {
                if (strDoTypeName == "paysettle")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettlementSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                if (strDoTypeName == "paysettleapp")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                if (strDoTypeName == "recvsettle")
                {
                    CalbeRo.Authority.UserAuthorityManage userAumanage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modRecvSettleSearch");
                    if (userAumanage.OperateType != AuthorityType.NULL)
                    {
                        conditionRange = userAumanage.GetVisibleRangeSql(userAumanage.VisibleType,
                            ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
            }
            else
            {
                conditionRange = " AND 1< 0 ";
            }
            //---权限控制---

            for (int i = 0; i < strArrSearch.Length; i++)
            {
                string[] strAll = strArrSearch[i].Split(':');
                if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strAll[0].Replace("\"", ""))
                    {
                        case "cus": //客户代码
                            blSearchValue += string.Format(" AND CUSTOMERNAME = '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "bno": //业务单号
                            blSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strAll[1].Replace("\"", ""));
                            break;
                        case "bt": //开始ETD
                            blSearchCondition += string.Format(" AND ETD >= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "et": //结束ETD
                            blSearchCondition += string.Format(" AND ETD <= '{0}' ", strAll[1].Replace("\"", ""));
                            break;
                        case "ves": //船名
                            blSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "voy": //航次
                            blSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                            break;
                        case "fnm": //费用名称

                            if (!strAll[1].Replace("\"", "").Trim().Equals(""))
                            {
                                //定义一个int,判断是否是纯数字,如果是纯数字,跳过不加入条件
                                //因为页面上费用名称的下拉列表,绑定的value是费用的labelID
                                int intFeeName = -1;
                                try
                                {
                                    intFeeName = int.Parse(strAll[1].Replace("\"", "").Trim());
                                }
                                catch
                                {
                                }
                                if (intFeeName == -1)
                                {
                                    blSearchValue += string.Format(" AND FEENAME LIKE '%{0}%' ", strAll[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty": //费用类型
                            int intFeeType = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intFeeType > 0)
                            {
                                blSearchValue += string.Format(" AND FEETYPE = {0}", intFeeType);
                            }
                            break;
                        case "cur": //币种
                            int intCurre = int.Parse(strAll[1].Replace("\"", "").Trim());
                            if (intCurre == 1)
                            {
                                blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (intCurre == 2)
                            {
                                blSearchValue += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                    }
                }
            }

            // The BSNO condition joins the fee filters, which fill the query's only placeholder.
            if (strBSNO != null)
            {
                blSearchValue += string.Format(" AND BSNO = '{0}' ", tempBSNO);
            }

            // Same open-amount formula and status test as the other fee queries; the columns match
            // CreateFeeTable plus REMARK.
            string sqlValue =
                string.Format(
                    " SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as CTL,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as UCTL ,EXCHANGERATE,REMARK  FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8) and (case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) and (case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) {0} ",
                    blSearchValue);
            FeeSettlementDA orderDA = new FeeSettlementDA();
            DataTable dt = orderDA.GetExcuteSql(sqlValue).Tables[0];
            return dt;
        }

        /// <summary>
        /// 获得工作单对应的费用表
        /// </summary>
        /// <param name="tempFeeGID"></param>
        /// <returns></returns>
        private DataTable GetSimpleFeeByGID(string tempFeeGID)
        {
            // Reads one fee by GID with its open amounts; no status or open-amount filter applies.
            DataTable dt = null;
            string strAllResult =
                string.Format(
                    "SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as CTL,(CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when AMOUNT<0 then (-AMOUNT) else AMOUNT end)) THEN CASE WHEN ((case when ISNULL(SETTLEMENT,0)<0 then (-ISNULL(SETTLEMENT,0)) else ISNULL(SETTLEMENT,0) end)<(case when ISNULL(ORDERAMOUNT,0)<0 then (-ISNULL(ORDERAMOUNT,0)) else ISNULL(ORDERAMOUNT,0) end)) THEN (AMOUNT - ORDERAMOUNT) ELSE (AMOUNT - SETTLEMENT) END ELSE 0 END) as UCTL ,EXCHANGERATE,REMARK  FROM ch_fee WHERE GID = '{0}' ",
                    tempFeeGID);
            FeeSettlementDA orderDA = new FeeSettlementDA();
            // Zero rows when the GID is unknown; callers that read Rows[0] then throw.
            dt = orderDA.GetExcuteSql(strAllResult).Tables[0];
            return dt;
        }
    }
}

/*
 * Serves query-string requests for fee settlement and receive-amount grids. Page_Load copies
 * session identity and request values into fields, then runs one handler chosen by the lowercase
 * handle value and writes its return value as the whole response: grid rows, a totals or
 * validation object, or a bare number. Fee selections persist between requests in Session tables
 * whose keys the client sends. The check handlers verify permission, edit those tables and call
 * GetSumFeeJson, which recomputes the totals and stores them. The post handlers then copy the
 * selection to a session entry for the next step to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
using CalbeRo.Authority;

namespace CalbeRo.Settlements
{
    /// <summary>
    /// ASP.NET creates a new page instance for every request, so these fields only hold the current
    /// request's inputs. Anything that has to outlast a request is kept in Session under names the
    /// client passes in. The page writes raw text with Response.Write rather than rendering
    /// controls.
    /// </summary>
    public class SettlementGridSource : PageBase
    {
        #region Field

        //处理的字符串
        private string strHandle;

        private string strCondition;
        /// <summary>
        /// Business number from bsno, stored without escaping; each method that puts it into SQL
        /// runs it through SafeSqlValue or SafeSqlInValues first. GetOrderTable and
        /// GetFeeByOrderBsnoTable check whether this field is null, not their own parameter, when
        /// deciding whether to add a BSNO filter.
        /// </summary>
        private string strBSNO;
        /// <summary>
        /// Search object from search, unescaped and with its single quotes doubled. Readers strip
        /// {, }, [ and ], split on commas into pairs, and split each pair on a colon. A value that
        /// contains a comma or a colon is therefore cut short, and a pair without a colon throws
        /// when index 1 is read.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// Fee-grid search object from fsearch. It is prepared like strSearch but is read only by
        /// the fee-list methods, so order filters and fee filters can be sent separately.
        /// </summary>
        private string strFeeSearch;

        /// <summary>
        /// Settlement currency, trimmed and upper-cased. ALL makes IsDifferentCurrency report no
        /// mismatch and makes PostRecvSettlementSession keep each fee's own currency. RMB or USD
        /// makes fees in the other currency convert at dExchangeRate.
        /// </summary>
        private string strCurrency;
        /// <summary>
        /// Settlement bill number. The cancel handlers pass it to FeeSettlementDA lookups and never
        /// concatenate it into SQL here.
        /// </summary>
        private string strBillNO;
        private string strALLBSNO;

        /// <summary>
        /// Session key of the fee cache: a DataTable of ticked fees holding at least GID, BSNO,
        /// FEETYPE, CUSTOMERNAME, FEENAME, CURRENCY, AMOUNT, CTL and UCTL. Because the client picks
        /// the key, separate screens can keep separate selections in one session.
        /// </summary>
        private string strOrderCacheName;
        private string strSelectedOrder;
        /// <summary>
        /// Value of op. Most handlers trim and lower-case it before comparing it with check and
        /// uncheck. CheckAllOrder and RefreshOrder compare it exactly with check and treat anything
        /// else as uncheck.
        /// </summary>
        private string strCheckType;
        /// <summary>
        /// Fee GID with single quotes doubled, so GetSimpleFeeByGID can put it straight between
        /// quotes. It is trimmed first, so padding from the client does not break the exact GID
        /// matches against the cache.
        /// </summary>
        private string strFeeID;

        /// <summary>
        /// Session key where the post handlers leave the prepared selection: a JSON string for
        /// receivable posts and a DataSet for payable posts.
        /// </summary>
        private string strPostSessionID;

        /// <summary>
        /// Parsed with decimal.Parse in the current culture, so malformed text throws inside
        /// Page_Load before any handler runs. If exchange is absent the rate stays 0, and
        /// PostRecvSettlementSession multiplies every cross-currency amount by it.
        /// </summary>
        private decimal dExchangeRate;
        /// <summary>
        /// Client-edited CTL for a single fee, written into the fee cache by ChangeFeeCstl. It
        /// stays 0 when cstl is absent.
        /// </summary>
        private decimal dCSTL;
        /// <summary>
        /// Client-edited UCTL, stored alongside dCSTL on the same cached fee.
        /// </summary>
        private decimal dUSTL;

        //当前页
        private int iCurrentPage;

        /// <summary>
        /// Page size. Paging applies only when both this value and iCurrentPage are above 0; with
        /// either at 0 the list methods return every matching row in one response.
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// Settlement GID with quotes doubled. GetSettlementEditFeeByGID concatenates it into its
        /// WHERE clause without escaping it again.
        /// </summary>
        private string strSettlementID;

        /// <summary>
        /// Company GID from Session. GetReceiveAmountList restricts its rows to this company, and
        /// the authority calls receive it when building visibility SQL.
        /// </summary>
        private string strCompanyID;
        /// <summary>
        /// Display name from Session, handed to UserAuthorityManage for range checks and visibility
        /// SQL.
        /// </summary>
        private string strShowName;
        /// <summary>
        /// Department name from Session, also used only by the authority calls.
        /// </summary>
        private string strDeptName;
        /// <summary>
        /// Lower-cased value of do. It chooses the permission module (paysettle, paysettleapp or
        /// recvsettle) and decides which way GetSumFeeJson nets receivable and payable amounts.
        /// </summary>
        private string strDoTypeName;
        /// <summary>
        /// User GID from Session. It identifies the user to UserAuthorityManage and is passed as
        /// the acting user to RevocateSettlement; it is null when the session has no USERID.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Session key of the receive-amount selection, a one-column GID table maintained by
        /// CacheReceiveAmountVerify and read by GetVerifyCacheRecvAmount and ValidatePostInfo.
        /// </summary>
        private string strVerifyCacheName;
        /// <summary>
        /// Receive-amount GID with quotes doubled; the cacheverify and deleterecvamount handlers
        /// use it.
        /// </summary>
        private string strRecvAmountGID;
        private string strPayAppGID;

        /// <summary>
        /// Session key of the one-row totals table. GetSumFeeJson reads this field directly,
        /// whatever total cache name a caller passes, and overwrites the row each time it
        /// recomputes.
        /// </summary>
        private string strTotalCacheName;
        /// <summary>
        /// Session key of the business-number cache: one row per order that has ticked fees. The
        /// check handlers copy BSNO, CUSTOMERNAME, CUSTNO, MBLNO and HBLNO into it; CheckAllOrder
        /// fills it with wider search rows.
        /// </summary>
        private string strBsnoCacheName;

        private string stroplb;
        /// <summary>
        /// Business-type value passed as the final argument to GetVisibleRangeSql by the order
        /// search methods. GetOrderTable and GetFeeByOrderBsnoTable call the shorter overload
        /// without it.
        /// </summary>
        private string strbstype;

        #endregion Field

        #region Function

        /// <summary>
        /// Reads every input first and then runs at most one handler. A branch whose required
        /// values are missing is skipped and the following branches are still tested, so a request
        /// that matches nothing gets an empty response with no error.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is optional. A missing value leaves its field null, and that null
            // is then passed to the authority and revocation calls.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }


            // Trimmed and lower-cased, so the handle comparisons below ignore the case the client
            // uses.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString().Trim();
            }
            if (Request.QueryString["bstype"] != null)
            {
                strbstype = Request.QueryString["bstype"].ToString().Trim();
            }

            if (Request.QueryString["condition"] != null)
            {
                strCondition = Request.QueryString["condition"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                // Kept as sent; it may hold several business numbers joined by ',' for the
                // fee-list handlers, which escape it with SafeSqlInValues.
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["billno"] != null)
            {
                // Used only as an argument to FeeSettlementDA lookups by the cancel handlers.
                strBillNO = Request.QueryString["billno"].ToString();
            }
            if (Request.QueryString["payappid"] != null)
            {
                strPayAppGID = Request.QueryString["payappid"].ToString();
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();

                strSearch = SafeSqlValue(converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString()))));
            }
            if (Request.QueryString["fsearch"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                // Same unescaping and quote doubling as search, applied to the fee-grid filter
                // object.
                strFeeSearch = SafeSqlValue(converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["fsearch"].ToString()))));
            }
            if (Request.QueryString["all"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strALLBSNO = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["all"].ToString())));
            }
            if (Request.QueryString["ordercachename"] != null)
            {
                // Cache names are used unchanged as Session keys, so the client must send the same
                // names on every call for the selection to carry over.
                strOrderCacheName = Request.QueryString["ordercachename"].ToString();
            }
            if (Request.QueryString["selectedorder"] != null)
            {
                strSelectedOrder = Request.QueryString["selectedorder"].ToString();
            }
            if (Request.QueryString["op"] != null)
            {
                // op is kept in its original case; each handler normalises it as it needs.
                strCheckType = Request.QueryString["op"].ToString();
            }
            if (Request.QueryString["feeid"] != null)
            {
                strFeeID = SafeSqlValue(Request.QueryString["feeid"].ToString().Trim());
            }
            if (Request.QueryString["postsession"] != null)
            {
                // Name of the session entry the post handlers fill. The receivable post needs
                // ordercachename as well; the payable post needs all three cache names.
                strPostSessionID = Request.QueryString["postsession"].ToString();
            }
            if (Request.QueryString["exchange"] != null)
            {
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
                // Upper-cased so IsDifferentCurrency can compare it with upper-cased fee
                // currencies and PostRecvSettlementSession can test for RMB, USD and ALL.
                strCurrency = Request.QueryString["currency"].ToString().Trim().ToUpper();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on non-numeric text. If cur_page is absent the page becomes 0,
                // which turns paging off.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                // Same rule as cur_page: absent means 0, which turns paging off.
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }

            if (Request.QueryString["settlementid"] != null)
            {
                // Quotes are doubled because the settlement GID is concatenated straight into SQL.
                strSettlementID = SafeSqlValue(Request.QueryString["settlementid"].ToString());
            }
            if (Request.QueryString["do"] != null)
            {
                // Lower-cased so that Do, DO and do all select the same permission module.
                strDoTypeName = Request.QueryString["do"].ToString().ToLower();
            }
            if (Request.QueryString["verifycachename"] != null)
            {
                // Verify cache name is kept raw and used only as a Session key.
                strVerifyCacheName = Request.QueryString["verifycachename"].ToString();
            }
            if (Request.QueryString["recvamountid"] != null)
            {
                // Quotes are doubled before the GID reaches the delete and cache handlers.
                strRecvAmountGID = SafeSqlValue(Request.QueryString["recvamountid"].ToString());
            }
            if (Request.QueryString["totalcachename"] != null)
            {
                // Totals cache name; the check handlers require it, although GetSumFeeJson writes
                // through the strTotalCacheName field.
                strTotalCacheName = Request.QueryString["totalcachename"].ToString();
            }
            if (Request.QueryString["bsnocachename"] != null)
            {
                // Business-number cache name; most selection handlers require it before they run.
                strBsnoCacheName = Request.QueryString["bsnocachename"].ToString();
            }

            // The first branch whose handle and required values match is the only one that runs.
            // Integer results, such as counts and delete codes, go through Response.Write's object
            // overload and are written as their decimal text.
            if (strHandle != null)
            {
                //委托列表
                if (strHandle == "orderlist")
                {
                    // Lists every order that has an open fee, with no search or permission filter.
                    Response.Write(GetSeaeOrder());
                }
                //费用列表
                else if (strHandle == "feelist" && strBSNO != null)
                {
                    // Fee grid for the business numbers in bsno; several can be sent joined by
                    // ','.
                    Response.Write(GetFeeList(strBSNO));
                }
                //委托列表搜索
                else if (strHandle == "ordersearch")
                {
                    // Order search. It also discards the fee cache named by ordercachename, so a
                    // new search starts with nothing ticked.
                    Response.Write(GetSeaeOrderBySearch(strSearch));
                }
                //结算单
                else if (strHandle == "billlist")
                {
                    Response.Write(GetSettleBill(strBillNO));
                }
                //结算单列表
                else if (strHandle == "settlelist")
                {
                    // Rows of the settlement list; settlelistpage returns only the matching count
                    // so the client can size its pager.
                    Response.Write(GetSettleList());
                }
                else if (strHandle == "settlelistpage")
                {
                    Response.Write(GetSettleListPage());
                }
                //已选委托的费用
                else if (strHandle == "orderfee")
                {
                    // Fee grid for the chosen orders, with ticks restored from the fee cache.
                    Response.Write(GetSelectedOrderFee(strBSNO));
                }
                else if (strHandle == "bankinfo")
                {
                    // All configured bank accounts, in a different JSON shape from the grids.
                    Response.Write(GetBankInfoList());
                }
                //委托选择
                else if (strHandle == "cacheorder" && strOrderCacheName != null && strBsnoCacheName != null && strTotalCacheName != null && strSearch != null)
                {
                    // Select-all or clear-all over the current search. Every cache name and the
                    // search object are required because the whole selection is rebuilt.
                    Response.Write(CheckAllOrder(strSearch, strBsnoCacheName, strOrderCacheName, strTotalCacheName, strCheckType));
                }
                //单条委托选择
                else if (strHandle == "checkorder" && strBSNO != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null)
                {
                    // Ticks or unticks one order, together with all of its fees that match the
                    // search.
                    Response.Write(ExcuteCheckOrder(strBSNO, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName));
                }
                //费用选择
                else if (strHandle == "checkfee" && strFeeID != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null && strBSNO != null)
                {
                    // Ticks or unticks one fee. bsno is needed to keep the order's row in the
                    // business-number cache correct.
                    Response.Write(ExcuteCheckFee(strFeeID, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName, strBSNO));
                }
                //费用全部选择
                else if (strHandle == "checkallfee" && strBSNO != null && strOrderCacheName != null && strCheckType != null)
                {
                    // Ticks or unticks every search-matching fee of one order at once.
                    Response.Write(ExcuteCheckAllFee(strBSNO, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName));
                }
                //费用提交
                else if (strHandle == "validatepost" && strOrderCacheName != null)
                {
                    // Checks the cached selection for mixed customers or currencies before the
                    // client posts it.
                    Response.Write(ValidatePostInfo(strOrderCacheName));
                }
                //应收提交
                else if (strHandle == "postrecvsettle" && strPostSessionID != null && strOrderCacheName != null)
                {
                    // Receivable post: the fee cache is serialised to JSON into
                    // Session[postsession].
                    Response.Write(PostRecvSettlementSession(strPostSessionID, strOrderCacheName));
                }
                //应付提交
                else if (strHandle == "postpaysettle" && strPostSessionID != null && strOrderCacheName != null)
                {
                    // Payable post: copies of the three caches are bundled into a DataSet in
                    // Session[postsession].
                    Response.Write(PostPaySettlementSession(strPostSessionID, strBsnoCacheName, strOrderCacheName, strTotalCacheName));
                }
                //更改费用
                else if (strHandle == "changefee" && strOrderCacheName != null && strFeeID != null && strBsnoCacheName != null && strTotalCacheName != null && strBSNO != null)
                {
                    // Stores client-edited CTL and UCTL for one fee in the cache and returns new
                    // totals.
                    Response.Write(ChangeFeeCstl(strOrderCacheName, strFeeID, dCSTL, dUSTL, strBsnoCacheName, strTotalCacheName, strBSNO));
                }
                //应收应付业务单修改获取业务费用
                else if (strHandle == "settleeditfee" && strSettlementID != null && strBSNO != null)
                {
                    // Fees linked to one settlement GID, optionally narrowed to one business
                    // number.
                    Response.Write(GetSettlementEditFeeByGID(strSettlementID, strBSNO));
                }
                //暂估单生成查看弹出框获取应付费用列表
                else if (strHandle == "paysettleeditfee" && strSettlementID != null && strBSNO != null)
                {
                    // Reaches the same query as settleeditfee, so both handles return the fees of
                    // the settlement in settlementid.
                    Response.Write(GetSettlementEditFeeByGID(strSettlementID, strBSNO));
                }
                //暂估单应付提交时获取业务单对应的费用信息
                else if (strHandle == "payauditfeelist" && strBSNO != null)
                {
                    // Fees of one business number that sit on payment application bills, filtered
                    // by fsearch.
                    Response.Write(GetPaySettleApplicationList(strBSNO));
                }
                else if (strHandle == "cancelrecvsettle" && strBillNO != null)
                {
                    // Both cancel handles write -4, -3 or the text of the revocation result.
                    Response.Write(CancelRecvSettlement(strUserID, strBillNO));
                }
                else if (strHandle == "cancelpaysettle" && strBillNO != null)
                {
                    Response.Write(CancelPaySettlement(strUserID, strBillNO));
                }
                else if (strHandle == "getrecvamount")
                {
                    // Receive-amount rows; getrecvamountpage returns the matching count for
                    // paging.
                    Response.Write(GetReceiveAmountList());
                }
                else if (strHandle == "getrecvamountpage")
                {
                    Response.Write(GetReceiveAmountListPage());
                }
                else if (strHandle == "getunverfiyrecvamount")
                {
                    // Receive amounts that are neither deleted nor finished; the page variant
                    // below returns their count.
                    Response.Write(GetUnverifyReceiveAmountList());
                }
                else if (strHandle == "getunverfiyrecvamountpage")
                {
                    Response.Write(GetUnverifyReceiveAmountListPage());
                }
                else if (strHandle == "cacheverify")
                {
                    // Adds one receive-amount GID to the verify selection; the response is always
                    // 1.
                    Response.Write(CacheReceiveAmountVerify(strVerifyCacheName, strRecvAmountGID));
                }
                else if (strHandle == "getverifycache" && strVerifyCacheName != null)
                {
                    // Rows for every receive amount in the verify selection, all shown ticked.
                    Response.Write(GetVerifyCacheRecvAmount(strVerifyCacheName));
                }
                else if (strHandle == "deleterecvamount" && strRecvAmountGID != null)
                {
                    // Writes a negative code or 0 when the record cannot be deleted, otherwise the
                    // DA result.
                    Response.Write(DeleteReceiveAmountByGID(strRecvAmountGID));
                }
                else if (strHandle == "refreshorder" && strOrderCacheName != null && strBsnoCacheName != null && strTotalCacheName != null && strSearch != null)
                {
                    // Rebuilds the order grid: ticked rows from the business-number cache after
                    // select-all, or a fresh unticked search otherwise.
                    Response.Write(RefreshOrder(strSearch, strBsnoCacheName, strOrderCacheName, strTotalCacheName, strCheckType));
                }
            }
        }

        //转义SQL字符串中的单引号
        private string SafeSqlValue(string tempValue)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal: it's
            // becomes it''s. Null is returned unchanged, and a caller that concatenates it gets an
            // empty string in its place.
            if (tempValue == null)
            {
                return tempValue;
            }
            return tempValue.Replace("'", "''");
        }

        //转义IN列表中各项的单引号
        private string SafeSqlInValues(string tempValue)
        {
            // Escapes a list already joined by ',' between items, as bsno carries it. The text is
            // split on that separator, each item's quotes are doubled, and the items are rejoined,
            // so the caller can wrap it as IN ('...'). For A1','B'2 the items are A1 and B'2,
            // giving A1','B''2.
            if (tempValue == null)
            {
                return tempValue;
            }
            // StringSplitOptions.None keeps empty items, so text without any separator becomes a
            // single item and the join returns it unchanged apart from its escaping.
            string[] tempParts = tempValue.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < tempParts.Length; i++)
            {
                tempParts[i] = SafeSqlValue(tempParts[i]);
            }
            return string.Join("','", tempParts);
        }

        /// <summary>
        /// Result codes: 0 when no record is found, -2 when it is finished, -3 when part of it has
        /// been applied, -4 when it is already deleted, otherwise the DA delete result. The checks
        /// run in that order, so a record that is both finished and deleted reports -2.
        /// </summary>
        private int DeleteReceiveAmountByGID(string tempRecvAmountGID)
        {
            int tempResult = 0;
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            ReceiveAmountEntity recvAmountEntity = new ReceiveAmountEntity();
            recvAmountEntity = recvAmountDA.GetRecvAmountByGID(tempRecvAmountGID);

            if (recvAmountEntity != null)
            {
                // An entity that comes back with a null GID is treated like a missing record, and
                // the result stays 0.
                if(recvAmountEntity.GID!=null)
                {
                    if (recvAmountEntity.IsFinish == true)
                    {
                        tempResult = -2;
                    }
                    else if (recvAmountEntity.DoAmount > Math.Round((decimal)0, 2))
                    {
                        tempResult = -3;
                    }
                    else if (recvAmountEntity.IsDelete == true)
                    {
                        tempResult = -4;
                    }
                    else
                    {
                        tempResult = recvAmountDA.DeleteRecvAmountByGID(tempRecvAmountGID);
                    }
                }
            }

            return tempResult;
        }

        /// <summary>
        /// Builds a grid of the receive amounts held in the verify selection. The cached GIDs
        /// become a quoted IN list, one query fetches each amount with its client's short name, and
        /// every row is returned ticked.
        /// </summary>
        private string GetVerifyCacheRecvAmount(string tempVerifyCacheName)
        {
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            DataTable tempRecvAmountInfoTable;
            DataTable tempVerifyCacheTable = new DataTable();
            // Without a cache the empty table created above remains, so the loop below adds
            // nothing.
            if (Session[tempVerifyCacheName] != null)
            {
                tempVerifyCacheTable = (DataTable)Session[tempVerifyCacheName];
            }

            string tempVerifyCache = "";
            if (tempVerifyCacheTable != null)
            {
                if (tempVerifyCacheTable.Rows.Count > 0)
                {
                    for (int i = 0; i < tempVerifyCacheTable.Rows.Count; i++)
                    {
                        // Each GID is wrapped in quotes and followed by a comma; for g1 and g2
                        // this gives 'g1','g2', and the final comma is cut off below.
                        tempVerifyCache += "'" + tempVerifyCacheTable.Rows[i]["GID"].ToString() + "',";
                    }
                }
            }
            if (tempVerifyCache.Trim().EndsWith(","))
            {
                tempVerifyCache = tempVerifyCache.Trim().Substring(0, tempVerifyCache.Trim().Length - 1);
            }

            // DOAMOUNT and UNSETTLE both hold the unapplied remainder, RECVAMOUNT minus DOAMOUNT
            // with nulls counted as 0; 1000 received with 300 applied shows 700 in both columns.
            string tempSql = string.Format(@"SELECT A.GID,B.SHORTNAME,A.CURRENCY,(ISNULL(A.RECVAMOUNT,0) - ISNULL(A.DOAMOUNT,0)) AS DOAMOUNT,(ISNULL(A.RECVAMOUNT,0) - ISNULL(A.DOAMOUNT,0)) AS UNSETTLE 
 FROM ch_fee_recvamount AS A INNER JOIN info_client AS B ON A.CLIENTID = B.GID WHERE A.GID IN ({0})",tempVerifyCache);

            tempRecvAmountInfoTable = recvAmountDA.GetExcuteSql(tempSql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            // Column 0 becomes the row id and the other columns follow as quoted strings. A comma
            // is written after a cell or row only when it is not the last one, so nothing has to
            // be trimmed afterwards.
            for (int i = 0; i < tempRecvAmountInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + tempRecvAmountInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                // The first data cell is the tick-box state; it is 1 here because every listed
                // amount is already selected.
                sb.Append("\"1\",");
                for (int j = 1; j < tempRecvAmountInfoTable.Columns.Count; j++)
                {
                    if (j == tempRecvAmountInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + tempRecvAmountInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + tempRecvAmountInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tempRecvAmountInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Adds a receive-amount GID to the selection table in Session[tempCacheName], creating a
        /// table with a single GID column on first use. A GID already present is not added again.
        /// The table is stored back every time, and the method always returns 1.
        /// </summary>
        private int CacheReceiveAmountVerify(string tempCacheName, string tempRecvAmountGID)
        {
            int tempResult = 0;
            DataTable tempVerifyTable;
            if (Session[tempCacheName] != null)
            {
                tempVerifyTable = (DataTable)Session[tempCacheName];
                int tempExistCount = 0;
                for (int i = 0; i < tempVerifyTable.Rows.Count; i++)
                {
                    // The match is an exact, case-sensitive comparison of the stored text.
                    if (tempVerifyTable.Rows[i]["GID"].ToString().Equals(tempRecvAmountGID))
                    {
                        tempExistCount++;
                        break;
                    }
                }
                if (tempExistCount == 0)
                {
                    DataRow tempRow = tempVerifyTable.NewRow();
                    tempRow["GID"] = tempRecvAmountGID;
                    tempVerifyTable.Rows.Add(tempRow);
                }
            }
            else
            {
                tempVerifyTable = new DataTable();
                tempVerifyTable.Columns.Add("GID");
                DataRow tempRow = tempVerifyTable.NewRow();
                tempRow["GID"] = tempRecvAmountGID;
                tempVerifyTable.Rows.Add(tempRow);
            }

            // Stores the table whether it was just created or was already cached.
            Session[tempCacheName] = tempVerifyTable;
            tempResult = 1;
            return tempResult;
        }

        //未核销收款列表分页
        private int GetUnverifyReceiveAmountListPage()
        {
            // Counts receive amounts that are neither deleted nor finished, narrowed by the search
            // object, so the client can work out how many pages GetUnverifyReceiveAmountList will
            // produce.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            string tempSql = "SELECT COUNT(*) FROM ch_fee_recvamount as A WHERE ISNULL(ISDELETE,0) <> 1 AND ISFINISH <> 1 ";
            string tempCondition = "";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Parsing example: {"cus":"ABC","no":"R1"} loses its braces, splits into
                    // "cus":"ABC" and "no":"R1", and each pair splits on its colon into key and
                    // value, with the quotes then removed.
                    string tempTiaoObj = strSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiao_1 = tempTiao[i].Split(':');
                        // Pairs with a blank value add no condition, so the client can send every
                        // search field whether or not it is filled.
                        if (!tempTiao_1[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiao_1[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // convert(char(10), X, 120) gives the date part as yyyy-mm-dd
                                    // text, so btime and etime form an inclusive range compared as
                                    // strings in that format.
                                    tempCondition += string.Format(" AND convert(char(10),SETTLETIME,120) >= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    tempCondition += string.Format(" AND convert(char(10),SETTLETIME,120) <= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    tempCondition += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    tempCondition += string.Format(" AND BILLNO LIKE '%{0}%'", tempTiao_1[1].Replace("\"", ""));
                                    break;

                            }
                        }
                    }
                    // Conditions are appended only when the search object is present and
                    // non-blank; otherwise the count covers every open amount.
                    tempSql += tempCondition;
                }
            }
            // The count query returns one row with one column; its text is parsed back into an
            // int.
            int tempResult = int.Parse(recvAmountDA.GetExcuteSql(tempSql).Tables[0].Rows[0][0].ToString());
            return tempResult;
        }

        //未核销收款列表
        private string GetUnverifyReceiveAmountList()
        {
            // Returns unticked grid rows of receive amounts that are still open, newest first, one
            // page at a time when paging is on.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            DataTable tempResultTable;
            string tempCondition = "";
            string tempStart = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiao_1 = tempTiao[i].Split(':');
                        if (!tempTiao_1[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiao_1[0].Replace("\"", ""))
                            {
                                case "btime":
                                    tempCondition += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    tempCondition += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    tempCondition += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    tempCondition += string.Format(" AND A.BILLNO LIKE '%{0}%'", tempTiao_1[1].Replace("\"", ""));
                                    break;

                            }
                        }
                    }
                }
            }

            string tempNotIn = "";
            string tempNotSearch = "";
            // Paging works by exclusion. Page 1 takes the first size rows. Page p takes size rows
            // whose GID is not among the first size*(p-1) rows in the same order and filter. With
            // size 20 and page 3 that is rows 41 to 60.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // The search conditions are concatenated before string.Format fills {0}. This
                    // cannot create stray placeholders because every brace was stripped from the
                    // search text during parsing.
                    tempNotSearch = string.Format(@" SELECT {0} A.GID,A.DESCRIPTION, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME, A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID  WHERE ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1 " + tempCondition + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // tempNotIn limits the excluded subquery to the earlier pages, and tempStart
                    // limits the page itself.
                    tempNotIn = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    tempStart = "top " + iShowPage.ToString();
                    tempNotSearch = string.Format(@" SELECT {0} A.GID,A.DESCRIPTION, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID  LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1 AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_recvamount WHERE 1 > 0 " + tempCondition + " AND ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1 ORDER BY CREATETIME DESC ) " + tempCondition + " ORDER BY A.CREATETIME DESC ", tempStart, tempNotIn);
                }
            }
            else
            {
                tempNotSearch = @" SELECT A.GID,A.DESCRIPTION, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY, ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT, A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISNULL(ISDELETE,0) <> 1 AND ISNULL(ISFINISH,0) <> 1  ORDER BY A.CREATETIME DESC ";
            }

            // Cells are written by column index, so the order of the SELECT list fixes the order
            // of the grid columns.
            tempResultTable = recvAmountDA.GetExcuteSql(tempNotSearch).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < tempResultTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + tempResultTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                // The tick box starts cleared for every row.
                sb.Append("\"0\",");
                for (int j = 1; j < tempResultTable.Columns.Count; j++)
                {
                    if (j == tempResultTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + tempResultTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + tempResultTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tempResultTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        //收款列表分页
        private int GetReceiveAmountListPage()
        {
            // Counts receive amounts that are not deleted and match the search. Unlike the
            // unverified count, it filters on CREATETIME, matches customers through info_client
            // short names, and matches NO instead of BILLNO.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            string tempSql = "SELECT COUNT(*) FROM ch_fee_recvamount as A WHERE ISNULL(ISDELETE,0) <> 1 ";
            string tempCondition = "";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiao_1 = tempTiao[i].Split(':');
                        if (!tempTiao_1[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiao_1[0].Replace("\"", ""))
                            {
                                case "btime":
                                    tempCondition += string.Format(" AND convert(char(10),CREATETIME,120) >= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    tempCondition += string.Format(" AND convert(char(10),CREATETIME,120) <= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    // cus is matched through a subquery on info_client, so every
                                    // client whose short name contains the text qualifies.
                                    tempCondition += string.Format(" AND (CLIENTID IN (SELECT GID FROM info_client WHERE SHORTNAME LIKE  '%{0}%'))  ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    tempCondition += string.Format(" AND NO LIKE '%{0}%'", tempTiao_1[1].Replace("\"", ""));
                                    break;

                            }
                        }
                    }
                    // Only the search conditions are appended; this count has no company filter.
                    tempSql += tempCondition;
                }
            }
            // The single count cell is parsed back into an int for Response.Write.
            int tempResult = int.Parse(recvAmountDA.GetExcuteSql(tempSql).Tables[0].Rows[0][0].ToString());
            return tempResult;
        }

        //收款列表
        private string GetReceiveAmountList()
        {
            // Returns grid rows of receive amounts for the signed-in user's company, newest first,
            // paged like GetUnverifyReceiveAmountList, with the NO column added after DESCRIPTION.
            ReceiveAmountDA recvAmountDA = new ReceiveAmountDA();
            DataTable tempResultTable;
            string tempCondition = "";
            string tempStart = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiao_1 = tempTiao[i].Split(':');
                        if (!tempTiao_1[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiao_1[0].Replace("\"", ""))
                            {
                                case "btime":
                                    tempCondition += string.Format(" AND convert(char(10),A.CREATETIME,120) >= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    tempCondition += string.Format(" AND convert(char(10),A.CREATETIME,120) <= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    tempCondition += string.Format(" AND (A.CLIENTID IN (SELECT GID FROM info_client WHERE SHORTNAME LIKE  '%{0}%'))  ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    tempCondition += string.Format(" AND A.NO LIKE '%{0}%'", tempTiao_1[1].Replace("\"", ""));
                                    break;

                            }
                        }
                    }
                }
            }

            string tempNotIn = "";
            string tempNotSearch = "";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // strCompanyID comes from Session, not from the request, and is concatenated
                    // into the query text.
                    tempNotSearch = string.Format(@" SELECT {0} A.GID,A.DESCRIPTION,A.NO, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME, A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISDELETE <> 1 AND COMPANYID = '" + strCompanyID + "' " + tempCondition + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    tempNotIn = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    tempStart = "top " + iShowPage.ToString();
                    // The NOT IN subquery repeats the search condition, so the rows it excludes
                    // are the earlier pages of this same filtered list.
                    tempNotSearch = string.Format(@" SELECT {0} A.GID,A.DESCRIPTION,A.NO, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY,ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT,A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISDELETE <> 1 AND COMPANYID = '" + strCompanyID + "' AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_recvamount WHERE 1 > 0 " + tempCondition + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY CREATETIME DESC ) " + tempCondition + " ORDER BY A.CREATETIME DESC ", tempStart, tempNotIn);
                }
            }
            else
            {
                tempNotSearch = @" SELECT A.GID,A.DESCRIPTION,A.NO, A.RECVAMOUNT, ISNULL(D.SHORTNAME,'') AS CUSTOMERNAME,B.SHOWNAME AS CREATEUSER, A.CREATETIME,A.CURRENCY, ISNULL(A.DOAMOUNT,0) AS DOAMOUNT,(A.RECVAMOUNT - ISNULL(A.DOAMOUNT,0)) AS UNSETTLEAMOUNT, A.SETTLETIME, C.SHOWNAME AS SETTLEUSER,A.REMARK  FROM ch_fee_recvamount as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID LEFT JOIN [user] AS C ON A.SETTLEUSER = C.GID LEFT JOIN info_client AS D ON A.CLIENTID = D.GID WHERE ISDELETE <> 1 AND COMPANYID = '" + strCompanyID + "' " + tempCondition + " ORDER BY A.CREATETIME DESC ";
            }

            // getStatusNameTable rebuilds the table; with no FEETYPE column it copies the values
            // unchanged, and with no rows it returns a table without columns, which still gives an
            // empty rows array.
            tempResultTable = getStatusNameTable(recvAmountDA.GetExcuteSql(tempNotSearch).Tables[0]);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < tempResultTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + tempResultTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < tempResultTable.Columns.Count; j++)
                {
                    if (j == tempResultTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + tempResultTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + tempResultTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tempResultTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        //取消结算运作
        private string CancelPaySettlement(string tempUserID, string tempBillNO)
        {
            // Revokes a settlement by bill number. Returns -4 when no record or no GID is found,
            // -3 when the record is already deleted, and otherwise the text of
            // RevocateSettlement's result, with tempUserID as the acting user.
            string tempResult = "";

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            FeeSettlementEntity feeSettlementEntity = new FeeSettlementEntity();
            feeSettlementEntity = feeSettlementDA.GetFeeSettlementByBillNO(tempBillNO);
            if (feeSettlementEntity != null)
            {
                if (feeSettlementEntity.GID != null)
                {
                    // IsDelete marks a settlement that is already cancelled; revoking it again is
                    // refused with -3.
                    if (!feeSettlementEntity.IsDelete)
                    {
                        //暂估单结算状态变更
                        tempResult = feeSettlementDA.RevocateSettlement(tempUserID, tempBillNO).ToString();
                    }
                    else
                    {
                        tempResult = "-3";//已取消
                    }
                }
                else
                {
                    tempResult = "-4";//单据不存在
                }
            }
            else
            {
                tempResult = "-4";//单据不存在
            }
            return tempResult;
        }

        //取消结算应收
        private string CancelRecvSettlement(string tempUserID, string tempBillNO)
        {
            // Follows the same steps and uses the same result codes as CancelPaySettlement,
            // through the same lookup and revocation calls.
            string tempResult = "";

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            FeeSettlementEntity feeSettlementEntity = new FeeSettlementEntity();
            feeSettlementEntity = feeSettlementDA.GetFeeSettlementByBillNO(tempBillNO);
            if (feeSettlementEntity != null)
            {
                if (feeSettlementEntity.GID != null)
                {
                    if (!feeSettlementEntity.IsDelete)
                    {
                        tempResult = feeSettlementDA.RevocateSettlement(tempUserID, tempBillNO).ToString();
                    }
                    else
                    {
                        tempResult = "-3";//已取消
                    }
                }
                else
                {
                    tempResult = "-4";//单据不存在
                }
            }
            else
            {
                tempResult = "-4";//单据不存在
            }
            return tempResult;
        }

        #region 应收应付业务单修改获取业务费用详情

        //应收应付业务单修改获取业务费用详情
        private string GetSettlementEditFeeByGID(string tempSettlementID, string tempBSNO)
        {
            // Lists the fees attached to one settlement bill. ch_fee_do rows are joined to the
            // settlement by BILLNO and to ch_fee by FEEID, then written as unticked grid rows.
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();

            // A blank tempBSNO adds no filter and returns every fee of the bill; Trim throws on
            // null, but Page_Load calls this only when bsno is present.
            string tempB = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + SafeSqlValue(tempBSNO) + "'";
            // SETTLEMENT is the amount on this bill's fee_do row and UNSETTLEMENT is the fee
            // amount minus it; a 500 fee with 200 on the bill shows 300. FEETYPE 1 gets the
            // receive label and any other value the pay label.
            string tempSql = @" SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, 
 C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(A.AMOUNT,0) as SETTLEMENT,C.AMOUNT - ISNULL(A.AMOUNT,0) as UNSETTLEMENT,C.REMARK 
 FROM ch_fee_do as A INNER JOIN ch_fee_settlement as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempSettlementID + "' " + tempB;

            DataTable feeInfoTable = new DataTable();
            // The same grid writer as elsewhere follows: column 0 is the id, the rest are quoted
            // cells after a leading 0 tick state.
            feeInfoTable = feePaySettleApplicationDA.GetDataSetBySql(tempSql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < feeInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + feeInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < feeInfoTable.Columns.Count; j++)
                {
                    if (j == feeInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + feeInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + feeInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == feeInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        #region 结算运作列表分页

        //结算运作列表分页
        private string GetSettleListPage()
        {
            // Returns, as text, the number of settlement rows whose BILLNO contains CR and that
            // are not deleted, narrowed by the user's visible range and by the search, the same
            // filters GetSettleList applies.
            FeeSettlementDA settleDA = new FeeSettlementDA();
            string tempSql = "SELECT COUNT(*) FROM ch_fee_settlement as A WHERE BILLNO LIKE '%CR%' AND ISNULL(ISDELETE,0) <> 1 ";
            string tempCondition = "";
            //应收结算权限
            UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleList");
            // When OperateType is NULL no range condition is appended, so the count covers every
            // bill that matches the search.
            if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
            {
                // The returned fragment is appended directly to the WHERE clause, so it must begin
                // with its own AND.
                tempCondition = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);
                tempSql += tempCondition;
            }
            string tempCondition2 = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiao_1 = tempTiao[i].Split(':');
                        if (!tempTiao_1[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiao_1[0].Replace("\"", ""))
                            {
                                case "btime":
                                    tempCondition2 += string.Format(" AND convert(char(10),SETTLETIME,120) >= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    tempCondition2 += string.Format(" AND convert(char(10),SETTLETIME,120) <= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    tempCondition2 += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    tempCondition2 += string.Format(" AND BILLNO LIKE '%{0}%'", tempTiao_1[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                    // The search conditions follow the range condition in the same WHERE clause.
                    tempSql += tempCondition2;
                }
            }
            int tempResult = int.Parse(settleDA.GetExcuteSql(tempSql).Tables[0].Rows[0][0].ToString());
            return tempResult.ToString();
        }
        #endregion

        #region 暂估单生成查看弹出框获取应付费用列表

        //暂估单生成查看弹出框获取应付费用列表
        public string GetPaySettleApplicationList(string tempBSNO)
        {
            // Lists fees of one business number that appear on payment application bills, reached
            // through ch_fee_do by BILLNO, with fsearch filters on customer, fee name, fee type,
            // currency and bill number.
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable feeInfoTable;
            string tempFeeCondition = "";
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strFeeSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiaoTemp = tempTiao[i].Split(':');
                        if (!tempTiaoTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiaoTemp[0].Replace("\"", ""))
                            {
                                case "cus":
                                    tempFeeCondition += string.Format(" AND C.CUSTOMERNAME LIKE '%{0}%' ", tempTiaoTemp[1].Replace("\"", ""));
                                    break;
                                case "fnm":
                                    // A fee name that parses as an integer adds no filter. Text
                                    // such as Freight fails to parse, leaves -1 and adds a LIKE
                                    // filter. The value -1 itself also falls through to LIKE.
                                    if (!tempTiaoTemp[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        int tempTempStr = -1;
                                        try
                                        {
                                            tempTempStr = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                        }
                                        catch { }
                                        if (tempTempStr == -1)
                                        {
                                            tempFeeCondition += string.Format(" AND C.FEENAME LIKE '%{0}%' ", tempTiaoTemp[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty":
                                    // fty must be numeric or int.Parse throws. Values above 0
                                    // filter on that FEETYPE, and 0 leaves all types.
                                    int tempIndex = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                    if (tempIndex > 0)
                                    {
                                        tempFeeCondition += string.Format(" AND C.FEETYPE = {0}", tempIndex);
                                    }
                                    break;
                                case "cur":
                                    // cur 1 filters RMB and 2 filters USD, each as a substring
                                    // match; any other number adds nothing.
                                    int tempIndex2 = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                    if (tempIndex2 == 1)
                                    {
                                        tempFeeCondition += string.Format(" AND C.CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (tempIndex2 == 2)
                                    {
                                        tempFeeCondition += string.Format(" AND C.CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                case "billno":
                                    // billno must equal A.billno exactly after trimming.
                                    string tempBillNo = tempTiaoTemp[1].Replace("\"", "").Trim();
                                    if (tempBillNo.Trim() != "")
                                    {
                                        tempFeeCondition += string.Format(" AND A.billno = '{0}' ", tempBillNo.Trim());
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // The query reads the strBSNO field, not tempBSNO; Page_Load passes strBSNO, so the
            // two agree. B.AMOUNT fills two grid columns, and OPLB is taken from VW_Settlement for
            // the fee's BSNO.
            string tempSql = string.Format(@" SELECT C.GID,C.FEETYPE,C.CUSTOMERNAME,C.FEENAME,C.CURRENCY,C.AMOUNT,B.AMOUNT,B.AMOUNT,OPLB=(SELECT BSNO FROM VW_Settlement WHERE BSNO=C.BSNO),C.REMARK 
 FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID 
 WHERE C.BSNO IN (SELECT BSNO FROM VW_Settlement WHERE 1 > 0 AND BSNO = '{0}') {1}", SafeSqlValue(strBSNO), tempFeeCondition);
            // FEETYPE codes 1 and 2 are replaced by their text labels before output.
            feeInfoTable = getStatusNameTable(feeSettlementDA.GetExcuteSql(tempSql).Tables[0]);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < feeInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + feeInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < feeInfoTable.Columns.Count; j++)
                {
                    if (j == feeInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + feeInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + feeInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == feeInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        #region 结算运作列表

        //获取银行列表
        public string GetBankInfoList()
        {

            // Returns every sys_bank row as {banks:[{id,code,cur,bank,acc}]}, not the grid shape.
            // The comma between items is written before each item except the first.
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable bankInfoTable;
            string tempSql = "SELECT GID,CODENAME,CURRENCY,BANKNAME,ACCOUNT FROM sys_bank";
            bankInfoTable = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("banks:[");
            for (int i = 0; i < bankInfoTable.Rows.Count; i++)
            {
                // The first item gets no leading comma, which keeps the array valid without
                // trimming.
                if (i == 0)
                {
                    sb.Append("{id:\"" + bankInfoTable.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    sb.Append(",{id:\"" + bankInfoTable.Rows[i][0].ToString() + "\",");
                }
                sb.Append("\"code\":\"" + bankInfoTable.Rows[i][1].ToString() + "\",");
                sb.Append("\"cur\":\"" + bankInfoTable.Rows[i][2].ToString() + "\",");
                sb.Append("\"bank\":\"" + bankInfoTable.Rows[i][3].ToString() + "\",");
                sb.Append("\"acc\":\"" + bankInfoTable.Rows[i][4].ToString() + "\"}");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        //结算运作列表
        public string GetSettleList()
        {
            // Returns grid rows of settlement bills whose BILLNO contains CR and that are not
            // deleted, highest bill number first, filtered by the search and by the user's visible
            // range. Status codes are turned into labels.
            FeeSettlementDA settleDA = new FeeSettlementDA();
            DataTable tempResultTable;

            string tempCondition = "";
            string tempStart = "";
            string tempShow = "";
            // The search is parsed as in the other lists; here every condition uses the A alias of
            // the outer query.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiao_1 = tempTiao[i].Split(':');
                        if (!tempTiao_1[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiao_1[0].Replace("\"", ""))
                            {
                                case "btime":
                                    tempCondition += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    tempCondition += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    tempCondition += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", tempTiao_1[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    tempCondition += string.Format(" AND A.BILLNO LIKE '%{0}%'", tempTiao_1[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            //应收结算权限
            string tempCondition2 = "";
            // A user whose OperateType is NULL gets no range restriction, because tempCondition2
            // stays empty.
            UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleList");
            if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
            {
                tempCondition2 = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);
            }

            string tempSql = "";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // The range SQL is concatenated into the text, while the search conditions go
                    // in through placeholder {1}.
                    tempSql = string.Format(@" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,A.REMARK 
 FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%CR%' " + tempCondition2 + " {1}" + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ", "top " + iShowPage.ToString(), tempCondition);
                }
                else
                {
                    tempStart = "top " + iShowPage.ToString();
                    tempShow = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    // In the subquery the range SQL has its A. prefixes removed, because that
                    // SELECT reads ch_fee_settlement without an alias.
                    tempSql = string.Format(@" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,A.REMARK 
 FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%CR%' AND A.GID NOT IN 
 (SELECT {1} GID FROM ch_fee_settlement WHERE BILLNO LIKE '%CR%' " + tempCondition2.Replace("A.", "") + " {2}" + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ) " + tempCondition2 + " {3} " + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ", tempStart, tempShow, tempCondition, tempCondition);
                }
            }
            else
            {
                tempSql = " SELECT A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,A.REMARK " +
                          " FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%CR%' " + tempCondition2 + " {0} AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ";
                // Without paging, every matching bill is returned in a single response.
                tempSql = string.Format(tempSql, tempCondition);
            }

            // BILLSTATUS, SETTLEMODE and SETTLETYPE codes become labels; each must be numeric or
            // getStatusNameTableBillStatus throws.
            tempResultTable = getStatusNameTableBillStatus(settleDA.GetExcuteSql(tempSql).Tables[0]);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < tempResultTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + tempResultTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < tempResultTable.Columns.Count; j++)
                {
                    if (j == tempResultTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + tempResultTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + tempResultTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tempResultTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        #region 结算单

        //获取结算单
        public string GetSettleBill(string strBillNO)
        {
            return "{rows:[]}";
        }
        #endregion

        #region 已选委托费用列表

        //已选委托费用列表
        public string GetSelectedOrderFee(string tempBSNO)
        {
            // Lists the open fees of the given business numbers, meaning FEESTATUS 0 or 8 with no
            // run_fee_do row. Each fee already in the fee cache is ticked, so the grid shows
            // earlier selections.
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable orderInfoTable;

            string tempOrderCondition = "";
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strFeeSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiaoTemp = tempTiao[i].Split(':');
                        if (!tempTiaoTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiaoTemp[0].Replace("\"", ""))
                            {
                                case "cus":
                                    // Here cus must equal the customer name exactly, unlike the
                                    // LIKE match in GetFeeList.
                                    tempOrderCondition += string.Format(" AND CUSTOMERNAME = '{0}' ", tempTiaoTemp[1].Replace("\"", ""));
                                    break;
                                case "fnm":
                                    if (!tempTiaoTemp[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        int tempTempStr = -1;
                                        try
                                        {
                                            tempTempStr = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                        }
                                        catch { }
                                        if (tempTempStr == -1)
                                        {
                                            tempOrderCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", tempTiaoTemp[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty":
                                    int tempIndex = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                    if (tempIndex > 0)
                                    {
                                        tempOrderCondition += string.Format(" AND FEETYPE = {0}", tempIndex);
                                    }
                                    break;
                                case "cur":
                                    int tempIndex2 = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                    if (tempIndex2 == 1)
                                    {
                                        tempOrderCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (tempIndex2 == 2)
                                    {
                                        tempOrderCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                case "amount1":
                                    // amount1 and amount2 bound AMOUNT inclusively. The value is
                                    // quoted, and SQL Server converts it for the numeric
                                    // comparison.
                                    tempOrderCondition += string.Format(" AND AMOUNT >= '{0}'", tempTiaoTemp[1].Replace("\"", ""));
                                    break;
                                case "amount2":
                                    tempOrderCondition += string.Format(" AND AMOUNT <= '{0}'", tempTiaoTemp[1].Replace("\"", ""));
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // AMOUNT here is the unsettled part, AMOUNT minus SETTLEMENT with a null shown as 0;
            // the two constant 0 columns fill grid cells. A bsno of A','B becomes IN ('A','B')
            // after SafeSqlInValues.
            string tempSql = string.Format(@" SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,isnull(AMOUNT - SETTLEMENT,0) as AMOUNT,0,0,REMARK FROM ch_fee WHERE gid not in (select feeid from run_fee_do) and ((FEESTATUS = 0 OR FEESTATUS = 8))  AND BSNO IN ('{0}')  " + tempOrderCondition + " ORDER BY CUSTOMERNAME DESC ", SafeSqlInValues(tempBSNO));

            orderInfoTable = getStatusNameTable(feeSettlementDA.GetExcuteSql(tempSql).Tables[0]);

            //已存在缓存表
            DataTable tempOrderCacheTable = null;
            // The cache name is optional; without it every row starts unticked.
            if (strOrderCacheName != null)
            {
                if (Session[strOrderCacheName] != null)
                {
                    tempOrderCacheTable = (DataTable)Session[strOrderCacheName];
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < orderInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + orderInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                if (tempOrderCacheTable != null)
                {
                    // Each fee is looked up in the cache by a linear scan. A match writes 1 and
                    // stops the scan; otherwise 0 is written once after the loop.
                    int tempExistCount = 0;
                    for (int k = 0; k < tempOrderCacheTable.Rows.Count; k++)
                    {
                        if (tempOrderCacheTable.Rows[k]["GID"].ToString().Trim().Equals(orderInfoTable.Rows[i][0].ToString()))
                        {
                            sb.Append("\"1\",");
                            tempExistCount++;
                            break;
                        }
                    }
                    if (tempExistCount == 0)
                    {
                        sb.Append("\"0\",");
                    }
                    tempExistCount = 0;
                }
                else
                {
                    sb.Append("\"0\",");
                }

                for (int j = 1; j < orderInfoTable.Columns.Count; j++)
                {
                    if (j == orderInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + orderInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + orderInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == orderInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        #region 委托列表

        //获取委托列表
        public string GetSeaeOrder()
        {
            // Lists every business number in VW_Settlement that has a fee with FEESTATUS 0 or 8,
            // unticked, with no search or permission filter.
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable cntrInfoTable;
            string tempSql = "SELECT BSNO,OPLBNAME,CUSTOMERNAME,MBLNO,HBLNO,CUSTOMNO FROM VW_Settlement WHERE BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS = 8 OR FEESTATUS = 0)) ";
            cntrInfoTable = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < cntrInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + cntrInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");

                for (int j = 1; j < cntrInfoTable.Columns.Count; j++)
                {
                    if (j == cntrInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + cntrInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + cntrInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == cntrInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }

            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        //获取委托列表
        public string GetSeaeOrderBySearch(string tempSearch)
        {
            // Runs the order search. It drops the fee cache so the new result starts with nothing
            // ticked, builds fee-level, order-level and visibility conditions from the search
            // object and the do type, and returns unticked order rows.
            if (strOrderCacheName != null)
            {
                if (Session[strOrderCacheName] != null)
                {
                    // Only the fee cache is removed; the business-number and totals caches are
                    // left as they are.
                    Session.Remove(strOrderCacheName);
                }
            }

            int tempBusiType = 0;

            // tempSearch must not be null, because Replace on null throws NullReferenceException.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempTiao = tempSearch.Split(',');
            string tempCondition = "";
            string tempCondition2 = "";
            string tempCondition3 = "";

            // The visibility fragment depends on do. An unknown do value leaves it empty, while a
            // missing do adds AND 1< 0, which matches no row.
            if (strDoTypeName != null)
            {
                if (strDoTypeName == "paysettle")
                {
                    UserAuthorityManage paySettleAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                    if (paySettleAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = paySettleAuthorityManage.GetVisibleRangeSql(paySettleAuthorityManage.VisibleType, ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                    }
                }
                else if (strDoTypeName == "paysettleapp")
                {
                    UserAuthorityManage paySettleAppAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                    if (paySettleAppAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = paySettleAppAuthorityManage.GetVisibleRangeSql(paySettleAppAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                    }
                }
                else if (strDoTypeName == "recvsettle")
                {
                    UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                    if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                    }
                }
            }
            else
            { tempCondition3 = " AND 1< 0 "; }


            // cus, fnm, fty, cur and the amount bounds go into tempCondition for the ch_fee
            // subquery. bno, bt, et, ves, voy and accDate go into tempCondition2 for the view. bty
            // picks the business type.
            for (int i = 0; i < tempTiao.Length; i++)
            {
                string[] tempValue = tempTiao[i].Split(':');
                if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (tempValue[0].Replace("\"", ""))
                    {
                        case "cus":
                            tempCondition += string.Format(" AND CUSTOMERNAME = '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "bno":
                            // bno matches any of five reference columns by substring.
                            tempCondition2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", tempValue[1].Replace("\"", ""));
                            break;
                        case "bt":
                            // bt and et bound ETD inclusively, using the values exactly as sent.
                            tempCondition2 += string.Format(" AND ETD >= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "et":
                            tempCondition2 += string.Format(" AND ETD <= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "ves":
                            tempCondition2 += string.Format(" AND VESSEL LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "voy":
                            tempCondition2 += string.Format(" AND VOYNO LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "fnm":
                            if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                            {
                                int tempTempStr = -1;
                                try
                                {
                                    tempTempStr = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                }
                                catch { }
                                if (tempTempStr == -1)
                                {
                                    tempCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty":
                            int tempIndex = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex > 0)
                            {
                                tempCondition += string.Format(" AND FEETYPE = {0}", tempIndex);
                            }
                            break;
                        case "cur":
                            int tempIndex2 = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex2 == 1)
                            {
                                tempCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempIndex2 == 2)
                            {
                                tempCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        case "bty":
                            // bty must parse as an int; the switch below turns it into an OPLBNAME
                            // filter.
                            tempBusiType = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            break;
                        case "amount1":
                            tempCondition += string.Format(" AND AMOUNT >= '{0}'", tempValue[1].Replace("\"", ""));
                            break;
                        case "amount2":
                            tempCondition += string.Format(" AND AMOUNT <= '{0}'", tempValue[1].Replace("\"", ""));
                            break;
                        case "accDate":
                            // accDate must equal ACCDATE exactly.
                            tempCondition2 += string.Format(" AND ACCDATE='{0}'", tempValue[1].Replace("\"", ""));
                            break;
                        default:
                            break;
                    }
                }
            }

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();

            DataTable orderInfoTable2;

            string tempBsnoTable = "";
            // Codes 1 to 11 each select one fixed OPLBNAME value; 0 or any other number leaves the
            // business type unfiltered.
            switch (tempBusiType)
            {
                case 0:
                    tempBsnoTable = "";
                    break;
                case 1:
                    tempBsnoTable = " and OPLBNAME='海运出口' ";
                    break;
                case 2:
                    tempBsnoTable = " and OPLBNAME='海运进口' ";
                    break;
                case 3:
                    tempBsnoTable = " and OPLBNAME='空运出口' ";
                    break;
                case 4:
                    tempBsnoTable = " and OPLBNAME='空运进口' ";
                    break;
                case 5:
                    tempBsnoTable = " and OPLBNAME='陆运托运' ";
                    break;
                case 6:
                    tempBsnoTable = " and OPLBNAME='仓储费' ";
                    break;
                case 7:
                    tempBsnoTable = " and OPLBNAME='仓储入库' ";
                    break;
                case 8:
                    tempBsnoTable = " and OPLBNAME='仓储出库' ";
                    break;
                case 9:
                    tempBsnoTable = " and OPLBNAME='陆运派车' ";
                    break;
                case 10:
                    tempBsnoTable = " and OPLBNAME='进口贸易' ";
                    break;
                case 11:
                    tempBsnoTable = " and OPLBNAME='报关业务' ";
                    break;
            }
            // An order is returned only when at least one of its fees is open, has no run_fee_do
            // row and matches the fee filters and visibility; {2} and {3} then filter the view
            // rows themselves.
            string tempSql3 = string.Format(@" SELECT BSNO,OPLBNAME,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE BSNO IN 
 (SELECT BSNO FROM ch_fee WHERE gid not in(select feeid from run_fee_do) and (FEESTATUS = 0 OR FEESTATUS = 8) {0} {1} ) {2} {3} ORDER BY CUSTOMERNAME DESC ", tempCondition, tempCondition3, tempCondition2, tempBsnoTable);
            orderInfoTable2 = feeSettlementDA.GetExcuteSql(tempSql3).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < orderInfoTable2.Rows.Count; i++)
            {
                sb.Append("{id:\"" + orderInfoTable2.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                // Search results always start unticked; ticks come from the check handlers.
                sb.Append("\"0\",");

                for (int j = 1; j < orderInfoTable2.Columns.Count; j++)
                {
                    if (j == orderInfoTable2.Columns.Count - 1)
                    {
                        sb.Append("\"" + orderInfoTable2.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + orderInfoTable2.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == orderInfoTable2.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }

            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        #endregion

        #region 费用列表

        //获取费用列表
        public string GetFeeList(string tempBSNO)
        {
            // Lists fees of the given business numbers that still have an unsettled amount and are
            // not on a payment application with BILLSTATUS below 4. They are returned as unticked
            // grid rows with suggested settle amounts.
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable feeInfoTable;
            string tempFeeCondition = "";
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string tempTiaoObj = strFeeSearch;
                    tempTiaoObj = tempTiaoObj.Replace("{", "");
                    tempTiaoObj = tempTiaoObj.Replace("}", "");
                    tempTiaoObj = tempTiaoObj.Replace("[", "");
                    tempTiaoObj = tempTiaoObj.Replace("]", "");
                    // The fee filters follow the same key:value parsing as the other fee grids.
                    string[] tempTiao = tempTiaoObj.Split(',');
                    for (int i = 0; i < tempTiao.Length; i++)
                    {
                        string[] tempTiaoTemp = tempTiao[i].Split(':');
                        if (!tempTiaoTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempTiaoTemp[0].Replace("\"", ""))
                            {
                                case "cus":
                                    tempFeeCondition += string.Format(" AND CUSTOMERNAME LIKE '%{0}%' ", tempTiaoTemp[1].Replace("\"", ""));
                                    break;
                                case "fnm":
                                    if (!tempTiaoTemp[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        int tempTempStr = -1;
                                        try
                                        {
                                            tempTempStr = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                        }
                                        catch { }
                                        if (tempTempStr == -1)
                                        {
                                            tempFeeCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", tempTiaoTemp[1].Replace("\"", ""));
                                        }
                                    }
                                    break;
                                case "fty":
                                    int tempIndex = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                    if (tempIndex > 0)
                                    {
                                        tempFeeCondition += string.Format(" AND FEETYPE = {0}", tempIndex);
                                    }
                                    break;
                                case "cur":
                                    int tempIndex2 = int.Parse(tempTiaoTemp[1].Replace("\"", "").Trim());
                                    if (tempIndex2 == 1)
                                    {
                                        tempFeeCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (tempIndex2 == 2)
                                    {
                                        tempFeeCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // CTL and UCTL carry the same value. When AMOUNT exceeds SETTLEMENT it is AMOUNT minus
            // the larger of SETTLEMENT and ORDERAMOUNT, otherwise 0. AMOUNT 1000, SETTLEMENT 200
            // and ORDERAMOUNT 300 give 700; with SETTLEMENT 400 they give 600.
            string tempSql = string.Format(@" SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,CASE WHEN AMOUNT > SETTLEMENT THEN CASE WHEN SETTLEMENT < ORDERAMOUNT THEN AMOUNT - ORDERAMOUNT ELSE AMOUNT - SETTLEMENT END ELSE 0 END as CTL,CASE WHEN AMOUNT > SETTLEMENT THEN CASE WHEN SETTLEMENT < ORDERAMOUNT THEN AMOUNT - ORDERAMOUNT ELSE AMOUNT - SETTLEMENT END ELSE 0 END as UCTL,REMARK 
 FROM ch_fee  WHERE GID NOT IN (SELECT DISTINCT B.FEEID FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.BILLSTATUS < 4) AND AMOUNT <> SETTLEMENT AND ORDERAMOUNT <= AMOUNT AND BSNO IN ('{0}') " + tempFeeCondition, SafeSqlInValues(tempBSNO));

            // FEETYPE is converted to its label before the rows are written.
            feeInfoTable = getStatusNameTable(feeSettlementDA.GetExcuteSql(tempSql).Tables[0]);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < feeInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + feeInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < feeInfoTable.Columns.Count; j++)
                {
                    if (j == feeInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + feeInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + feeInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == feeInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Returns a copy of the table with FEETYPE as text: 1 becomes the receive label, 2 the pay
        /// label, and any other number an empty string. The schema is copied while the first row is
        /// processed, so an input with no rows yields a table with no columns. A FEETYPE that is
        /// not an integer, DBNull included, makes int.Parse throw.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tempTable2 = tempTable;
            DataTable tempResultTable = new DataTable();
            int tempCount = 0;
            for (int i = 0; i < tempTable2.Rows.Count; i++)
            {
                if (tempCount == 0)
                {
                    for (int j = 0; j < tempTable2.Columns.Count; j++)
                    {
                        if (tempTable2.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = tempTable2.Columns[j].ColumnName;
                            // FEETYPE gets a string column because the labels cannot be stored in
                            // the source's numeric column.
                            tempColumn.DataType = Type.GetType("System.String");
                            tempResultTable.Columns.Add(tempColumn);
                        }
                        else
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = tempTable2.Columns[j].ColumnName;
                            tempColumn.DataType = tempTable2.Columns[j].DataType;
                            tempResultTable.Columns.Add(tempColumn);
                        }
                    }
                    // tempCount only records that the columns have been created, so they are built
                    // once.
                    tempCount = 1;
                }
                DataRow tempRow = tempResultTable.NewRow();
                for (int j = 0; j < tempTable2.Columns.Count; j++)
                {
                    if (tempTable2.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        int tempInt = int.Parse(tempTable2.Rows[i][j].ToString());
                        string tempFeeType = "";
                        switch (tempInt)
                        {
                            case 1:
                                tempFeeType = "收";
                                break;
                            case 2:
                                tempFeeType = "付";
                                break;
                        }
                        tempRow[tempTable2.Columns[j].ColumnName] = tempFeeType;
                    }
                    else
                    {
                        tempRow[tempTable2.Columns[j].ColumnName] = tempTable2.Rows[i][j];
                    }
                }
                tempResultTable.Rows.Add(tempRow);
            }

            return tempResultTable;
        }

        /// <summary>
        /// Uses the same copying pattern as getStatusNameTable for settlement lists. BILLSTATUS 1
        /// or 2, SETTLEMODE 1 to 4 and SETTLETYPE 1 to 5 become labels; other codes become empty
        /// strings, and all other columns are copied unchanged.
        /// </summary>
        private DataTable getStatusNameTableBillStatus(DataTable tempTable)
        {
            DataTable tempTable2 = tempTable;
            DataTable tempResultTable = new DataTable();
            int tempCount = 0;
            for (int i = 0; i < tempTable2.Rows.Count; i++)
            {
                if (tempCount == 0)
                {
                    for (int j = 0; j < tempTable2.Columns.Count; j++)
                    {
                        if (tempTable2.Columns[j].ColumnName.Equals("BILLSTATUS")
                            || tempTable2.Columns[j].ColumnName.Equals("SETTLEMODE")
                            || tempTable2.Columns[j].ColumnName.Equals("SETTLETYPE"))
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = tempTable2.Columns[j].ColumnName;
                            tempColumn.DataType = Type.GetType("System.String");
                            tempResultTable.Columns.Add(tempColumn);
                        }
                        else
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = tempTable2.Columns[j].ColumnName;
                            tempColumn.DataType = tempTable2.Columns[j].DataType;
                            tempResultTable.Columns.Add(tempColumn);
                        }
                    }
                    tempCount = 1;
                }
                DataRow tempRow = tempResultTable.NewRow();
                for (int j = 0; j < tempTable2.Columns.Count; j++)
                {
                    if (tempTable2.Columns[j].ColumnName.Equals("BILLSTATUS"))
                    {
                        int tempInt = int.Parse(tempTable2.Rows[i][j].ToString());
                        string tempBillStatus = "";
                        switch (tempInt)
                        {
                            case 1:
                                tempBillStatus = "锁定";
                                break;
                            case 2:
                                tempBillStatus = "未锁定";
                                break;
                        }
                        tempRow[tempTable2.Columns[j].ColumnName] = tempBillStatus;
                    }
                    else if (tempTable2.Columns[j].ColumnName.Equals("SETTLEMODE"))
                    {
                        int tempInt = int.Parse(tempTable2.Rows[i][j].ToString());
                        string tempSettleMode = "";
                        switch (tempInt)
                        {
                            case 1:
                                tempSettleMode = "申请";
                                break;
                            case 2:
                                tempSettleMode = "自由";
                                break;
                            case 3:
                                tempSettleMode = "发票";
                                break;
                            case 4:
                                tempSettleMode = "流程";
                                break;
                        }
                        tempRow[tempTable2.Columns[j].ColumnName] = tempSettleMode;
                    }
                    else if (tempTable2.Columns[j].ColumnName.Equals("SETTLETYPE"))
                    {
                        int tempInt = int.Parse(tempTable2.Rows[i][j].ToString());
                        string tempSettleType = "";
                        switch (tempInt)
                        {
                            case 1:
                                tempSettleType = "现金";
                                break;
                            case 2:
                                tempSettleType = "支票";
                                break;
                            case 3:
                                tempSettleType = "电汇";
                                break;
                            case 4:
                                tempSettleType = "转账";
                                break;
                            case 5:
                                tempSettleType = "承兑汇票";
                                break;
                        }
                        tempRow[tempTable2.Columns[j].ColumnName] = tempSettleType;
                    }
                    else
                    {
                        tempRow[tempTable2.Columns[j].ColumnName] = tempTable2.Rows[i][j];
                    }
                }
                tempResultTable.Rows.Add(tempRow);
            }

            return tempResultTable;
        }

        //缓存委托费用
        private string CacheOrderFee(string tempSelectedOrder, string tempOrderCacheName)
        {

            // Takes a selected-order list in JSON-like text and keeps only the business numbers
            // the user may operate on. It then either replaces the fee cache with all open fees of
            // those orders or removes their fees from it, and returns totals from GetSumFeeJson.
            string tempResult = "";
            int tempR = 0;
            int tempNoCount = 0;

            //缓存至费用界面
            //权限
            UserAuthorityManage userAuthorityManage = null;
            // For any other do value userAuthorityManage stays null and no check is made, so tempR
            // stays 0 and every number counts as refused.
            if (strDoTypeName == "paysettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
            }
            if (strDoTypeName == "recvsettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
            }

            ArrayList tempBSNOArray = new ArrayList();

            string tempValue = "";
            string tempSelected = tempSelectedOrder;


            string tempTempFee = "";
            if (tempSelected.IndexOf("[") >= 0 && tempSelected.IndexOf("]") > 0)
            {
                // Takes the text between the first [ and the first ], then splits items on },{.
                // For [{"bsno":"B1"},{"bsno":"B2"}] the items are "bsno":"B1" and "bsno":"B2" once
                // the remaining braces are stripped.
                tempTempFee = tempSelected.Substring(tempSelected.IndexOf("[") + 1, tempSelected.IndexOf("]") - tempSelected.IndexOf("[") - 1);
                string[] tempTempFeeArray = tempTempFee.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (tempTempFeeArray.Length > 0)
                {
                    for (int i = 0; i < tempTempFeeArray.Length; i++)
                    {
                        tempTempFeeArray[i] = tempTempFeeArray[i].ToString().Replace("{", "");
                        tempTempFeeArray[i] = tempTempFeeArray[i].ToString().Replace("}", "");

                        string[] tempTempFeeSub = tempTempFeeArray[i].Split(',');

                        if (tempTempFeeSub.Length > 0)
                        {
                            FeeDoEntity tempFeeInfoObj = new FeeDoEntity();
                            for (int j = 0; j < tempTempFeeSub.Length; j++)
                            {
                                string[] tempTempFeeSub2 = tempTempFeeSub[j].Split(':');
                                switch (tempTempFeeSub2[0].Replace("\"", ""))
                                {
                                    case "bsno":

                                        // Every business number is recorded for the uncheck path,
                                        // whether or not it passes the permission check.
                                        tempBSNOArray.Add(tempTempFeeSub2[1].ToString().Replace("\"", "").Trim());

                                        if (strDoTypeName == "paysettle")
                                        {
                                            if (userAuthorityManage.OperateType != AuthorityType.NULL)
                                            {
                                                tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempTempFeeSub2[1].ToString().Replace("\"", "").Trim(), "", strUserID);
                                            }
                                        }
                                        if (strDoTypeName == "recvsettle")
                                        {
                                            if (userAuthorityManage.OperateType != AuthorityType.NULL)
                                            {
                                                tempR = userAuthorityManage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempTempFeeSub2[1].ToString().Replace("\"", "").Trim(), "", strUserID);
                                            }
                                        }
                                        if (strDoTypeName == "paysettleapp")
                                        {
                                            if (userAuthorityManage.OperateType != AuthorityType.NULL)
                                            {
                                                tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempTempFeeSub2[1].ToString().Replace("\"", "").Trim(), "", strUserID);
                                            }
                                        }

                                        // CheckOperateRange must return 1 for the number to join
                                        // the IN list; any other result counts as refused.
                                        if (tempR == 1)
                                        {
                                            tempValue = tempValue + "'" + SafeSqlValue(tempTempFeeSub2[1].ToString().Replace("\"", "").Trim()) + "',";
                                        }
                                        else
                                        {
                                            tempNoCount++;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // Nothing is done unless op is given; the result then stays an empty string.
            if (strCheckType != null)
            {
                if (strCheckType.Trim().ToLower().Equals("check"))
                {
                    if (tempValue.Trim().EndsWith(","))
                    {
                        tempValue = tempValue.Substring(0, tempValue.Length - 1);
                    }
                    if (tempValue.Trim().Equals(""))
                    {
                        // When nothing is permitted the list becomes '', so the IN clause matches
                        // no fee instead of being empty.
                        tempValue = "''";
                    }
                    string tempSql = GetSearchSql(strSearch, tempValue);
                    DataTable tempTable = new DataTable();
                    FeeDA feeDA = new FeeDA();
                    tempTable = feeDA.GetExcuteSql(tempSql).Tables[0];

                    if (tempTable.Rows.Count > 0)
                    {
                        // An empty result leaves any existing cache untouched.
                        Session[tempOrderCacheName] = tempTable;
                    }
                    if (tempNoCount > 0)
                    {
                        // A negative state reports how many numbers were refused: two refusals
                        // give -2, and the totals are still computed from the query result.
                        tempResult = GetSumFeeJson(tempTable, -tempNoCount, 0, false);
                    }
                    else
                    {
                        tempResult = GetSumFeeJson(tempTable, 1, 1, true);
                    }
                }
                else
                {
                    if (Session[tempOrderCacheName] != null)
                    {
                        DataTable tempTable = (DataTable)Session[tempOrderCacheName];
                        if (tempBSNOArray.Count > 0)
                        {
                            for (int i = 0; i < tempBSNOArray.Count; i++)
                            {
                                // After a removal, j is set to -1 and the increment restarts the
                                // scan at 0, because removing a row shifts the later rows down.
                                for (int j = 0; j < tempTable.Rows.Count; )
                                {

                                    if (tempTable.Rows[j]["BSNO"].ToString().Trim().Equals(tempBSNOArray[i].ToString()))
                                    {
                                        tempTable.Rows.Remove(tempTable.Rows[j]);
                                        j = -1;
                                    }
                                    j++;
                                }
                            }
                            if (tempTable.Rows.Count == 0)
                            {
                                Session.Remove(tempOrderCacheName);
                                if (tempNoCount > 0)
                                {
                                    tempResult = GetSumFeeJson(tempTable, -tempNoCount, 0, false);
                                }
                                else
                                {
                                    tempResult = GetSumFeeJson(tempTable, 1, 2, true);
                                }
                            }
                            else
                            {
                                Session[tempOrderCacheName] = tempTable;
                                if (tempNoCount > 0)
                                {
                                    tempResult = GetSumFeeJson(tempTable, -tempNoCount, 0, false);
                                }
                                else
                                {
                                    tempResult = GetSumFeeJson(tempTable, 1, 2, true);
                                }
                            }
                        }
                    }
                }
            }
            return tempResult;
        }

        //单条委托费用选择
        private string ExcuteCheckOrder(string tempBSNO, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName)
        {
            // Ticks or unticks a whole order. After the permission check it merges the order's
            // search-matching fees into the fee cache, skipping GIDs already there, and records
            // the order in the business-number cache. Unticking removes those fees and the order
            // row. Totals come back from GetSumFeeJson.
            string tempResult = "";
            DataTable tempTable = null;

            int tempR = 0;
            UserAuthorityManage userAuthorityManage;
            if (strDoTypeName == "paysettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    // Only a result of 1 passes. A user whose OperateType is NULL keeps tempR at 0
                    // and is refused; a do value other than the three known ones skips the check
                    // entirely.
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempTable = (DataTable)Session[tempCacheName];
                    }
                    // A refusal returns the current totals with state -1 and leaves every cache
                    // unchanged.
                    tempResult = GetSumFeeJson(tempTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "recvsettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempTable, -1, 0, false);
                    return tempResult;
                }
            }


            if (Session[tempCacheName] != null)
            {
                // The cached table is edited in place, and the same object is written back to
                // Session afterwards.
                tempTable = (DataTable)Session[tempCacheName];
                // the select-all cache (cacheorder) has no EXCHANGERATE, which a ticked bill's fees add
                if (!tempTable.Columns.Contains("EXCHANGERATE")) tempTable.Columns.Add("EXCHANGERATE");

                // check merges and uncheck removes; any other op returns an empty string and
                // changes nothing.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string tempSerach = GetSearchSql(strSearch, "'" + SafeSqlValue(tempBSNO) + "'");

                    DataTable tempOrderFeeTable = new DataTable();
                    DataTable tempBsnoTable = null;
                    FeeDA feeDA = new FeeDA();

                    // GetFeeByOrderBsnoTable applies the fee-level search filters and this
                    // business number.
                    tempOrderFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);


                    if (tempOrderFeeTable.Rows.Count > 0)
                    {
                        for (int i = 0; i < tempOrderFeeTable.Rows.Count; i++)
                        {
                            // Fees whose GID is already cached are skipped, so a fee ticked singly
                            // is not added twice and any CTL the user edited is kept.
                            int tempExistCount = 0;
                            for (int j = 0; j < tempTable.Rows.Count; j++)
                            {
                                if (tempTable.Rows[j]["GID"].ToString().Trim().Equals(tempOrderFeeTable.Rows[i]["GID"].ToString().Trim()))
                                {
                                    tempExistCount++;
                                    break;
                                }
                            }
                            if (tempExistCount == 0)
                            {
                                DataRow tempRow = tempTable.NewRow();
                                tempRow["GID"] = tempOrderFeeTable.Rows[i]["GID"].ToString();
                                tempRow["BSNO"] = tempOrderFeeTable.Rows[i]["BSNO"].ToString();
                                tempRow["FEETYPE"] = tempOrderFeeTable.Rows[i]["FEETYPE"].ToString();
                                tempRow["CUSTOMERNAME"] = tempOrderFeeTable.Rows[i]["CUSTOMERNAME"].ToString();
                                tempRow["FEENAME"] = tempOrderFeeTable.Rows[i]["FEENAME"].ToString();
                                tempRow["CURRENCY"] = tempOrderFeeTable.Rows[i]["CURRENCY"].ToString();
                                tempRow["AMOUNT"] = tempOrderFeeTable.Rows[i]["AMOUNT"].ToString();
                                tempRow["CTL"] = tempOrderFeeTable.Rows[i]["CTL"].ToString();
                                tempRow["UCTL"] = tempOrderFeeTable.Rows[i]["UCTL"].ToString();
                                tempRow["EXCHANGERATE"] = tempOrderFeeTable.Rows[i]["EXCHANGERATE"].ToString();
                                tempTable.Rows.Add(tempRow);
                            }
                        }
                        // The cache is written back only when the order had matching fees.
                        Session[tempCacheName] = tempTable;
                    }

                    // The order's existing row is removed and a current one is then added from
                    // GetOrderTable, which must return at least one row or Rows[0] throws.
                    if (Session[tempBsnoCacheName] != null)
                    {
                        tempBsnoTable = (DataTable)Session[tempBsnoCacheName];
                        for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                        {
                            if (tempBsnoTable.Rows[i]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                tempBsnoTable.Rows.RemoveAt(i);
                                break;
                            }
                        }

                        DataTable tempOrderTable = GetOrderTable(strSearch, tempBSNO);
                        int tempExist = 0;
                        for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                        {
                            if (tempBsnoTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                            {
                                tempBsnoTable.Rows[i]["BSNO"] = tempOrderTable.Rows[0]["BSNO"].ToString();
                                tempBsnoTable.Rows[i]["CUSTOMERNAME"] = tempOrderTable.Rows[0]["CUSTOMERNAME"].ToString();
                                tempBsnoTable.Rows[i]["CUSTNO"] = tempOrderTable.Rows[0]["CUSTNO"].ToString();
                                tempBsnoTable.Rows[i]["MBLNO"] = tempOrderTable.Rows[0]["MBLNO"].ToString();
                                tempBsnoTable.Rows[i]["HBLNO"] = tempOrderTable.Rows[0]["HBLNO"].ToString();
                                tempExist++;
                                break;
                            }
                        }
                        if (tempExist == 0)
                        {
                            DataRow tempRow = tempBsnoTable.NewRow();
                            tempRow["BSNO"] = tempOrderTable.Rows[0]["BSNO"].ToString();
                            tempRow["CUSTOMERNAME"] = tempOrderTable.Rows[0]["CUSTOMERNAME"].ToString();
                            tempRow["CUSTNO"] = tempOrderTable.Rows[0]["CUSTNO"].ToString();
                            tempRow["MBLNO"] = tempOrderTable.Rows[0]["MBLNO"].ToString();
                            tempRow["HBLNO"] = tempOrderTable.Rows[0]["HBLNO"].ToString();
                            tempBsnoTable.Rows.Add(tempRow);
                        }
                    }
                    else
                    {
                        // With no business-number cache yet, the whole GetOrderTable result
                        // becomes the cache.
                        tempBsnoTable = GetOrderTable(strSearch, tempBSNO);

                    }

                    Session[strBsnoCacheName] = tempBsnoTable;

                    // Type 1 makes GetSumFeeJson recompute the totals over the updated cache and
                    // store them.
                    tempResult = GetSumFeeJson(tempTable, 1, 1, false);
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    DataTable tempOrderFeeTable = null;
                    tempOrderFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);

                    if (tempOrderFeeTable.Rows.Count > 0)
                    {
                        for (int i = 0; i < tempOrderFeeTable.Rows.Count; i++)
                        {
                            // Each matching GID is removed once. Fees of this order that the
                            // current search does not return stay in the cache.
                            for (int j = 0; j < tempTable.Rows.Count; j++)
                            {
                                if (tempTable.Rows[j]["GID"].ToString().Trim().Equals(tempOrderFeeTable.Rows[i]["GID"].ToString().Trim()))
                                {
                                    tempTable.Rows.Remove(tempTable.Rows[j]);
                                    break;
                                }
                            }
                        }
                        Session[tempCacheName] = tempTable;
                    }

                    DataTable tempBsnoTable = null;

                    if (Session[tempBsnoCacheName] != null)
                    {
                        tempBsnoTable = (DataTable)Session[tempBsnoCacheName];
                        for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                        {
                            if (tempBsnoTable.Rows[i]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                tempBsnoTable.Rows.RemoveAt(i);
                                break;
                            }
                        }

                        Session[tempBsnoCacheName] = tempBsnoTable;
                    }
                    // With checkAll false, type 2 recomputes the totals over the remaining rows
                    // exactly as type 1 does.
                    tempResult = GetSumFeeJson(tempTable, 1, 2, false);

                }
            }
            else
            {
                // With no fee cache yet, ticking stores the query result itself as the cache,
                // including its EXCHANGERATE and REMARK columns.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    DataTable tempBsnoTable = null;
                    if (Session[strBsnoCacheName] != null)
                    {
                        tempBsnoTable = (DataTable)Session[strBsnoCacheName];

                    }
                    else
                    {
                        tempBsnoTable = GetOrderTable(strSearch, tempBSNO);
                        Session[strBsnoCacheName] = tempBsnoTable;
                    }

                    tempTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                    Session[tempCacheName] = tempTable;

                    tempResult = GetSumFeeJson(tempTable, 1, 1, false);
                }
                else
                {
                    DataTable tempBsnoTable = null;
                    if (Session[strBsnoCacheName] != null)
                    {
                        tempBsnoTable = (DataTable)Session[strBsnoCacheName];
                    }
                    if (tempBsnoTable != null)
                    {
                        for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                        {
                            if (tempBsnoTable.Rows[i]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                tempBsnoTable.Rows.RemoveAt(i);
                                break;
                            }
                        }
                        Session[strBsnoCacheName] = tempBsnoTable;
                    }
                    // Unticking with no fee cache leaves tempTable null, so zero totals are
                    // returned.
                    tempResult = GetSumFeeJson(tempTable, 1, 2, false);
                }
            }

            return tempResult;
        }

        //单条费用选择
        private string ExcuteCheckFee(string tempFeeID, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName, string tempBSNO)
        {
            // Ticks or unticks one fee. Ticking copies the fee's current database values into the
            // fee cache and makes sure its order is in the business-number cache. Unticking
            // removes the fee and drops the order row once no other fee of that order is cached.
            // Tables left empty are removed from Session.
            string tempResult = "";
            DataTable tempCacheTable;

            if (Session[tempCacheName] != null)
            {
                tempCacheTable = (DataTable)Session[tempCacheName];
            }
            else
            {
                // Missing caches start as empty tables with the fixed schemas from CreateFeeTable
                // and CreateBsnoTable.
                tempCacheTable = CreateFeeTable();
            }

            DataTable tempBsnoTable;
            if (Session[tempBsnoCacheName] != null)
            {
                tempBsnoTable = (DataTable)Session[tempBsnoCacheName];
            }
            else
            {
                tempBsnoTable = CreateBsnoTable();
            }

            DataTable tempTotalTable;
            if (Session[tempTotalCacheName] != null)
            {
                tempTotalTable = (DataTable)Session[tempTotalCacheName];
            }
            else
            {
                tempTotalTable = CreateTotalTable();
            }

            int tempR = 0;
            UserAuthorityManage userAuthorityManage;
            if (strDoTypeName == "paysettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempCacheTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempCacheTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "recvsettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempCacheTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }

            if (tempCheckType.Trim().ToLower().Equals("check"))
            {
                // A cached row for the same GID is overwritten with fresh database values, which
                // also discards any edited CTL or UCTL.
                DataTable tempFeeTable = GetSimpleFeeByGID(tempFeeID);
                for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                {
                    int tempExistCount = 0;
                    for (int j = 0; j < tempCacheTable.Rows.Count; j++)
                    {

                        if (tempCacheTable.Rows[j]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[i]["GID"].ToString().Trim()))
                        {
                            tempCacheTable.Rows[j]["GID"] = tempFeeTable.Rows[i]["GID"].ToString();
                            tempCacheTable.Rows[j]["BSNO"] = tempFeeTable.Rows[i]["BSNO"].ToString();
                            tempCacheTable.Rows[j]["FEETYPE"] = tempFeeTable.Rows[i]["FEETYPE"].ToString();
                            tempCacheTable.Rows[j]["CUSTOMERNAME"] = tempFeeTable.Rows[i]["CUSTOMERNAME"].ToString();
                            tempCacheTable.Rows[j]["FEENAME"] = tempFeeTable.Rows[i]["FEENAME"].ToString();
                            tempCacheTable.Rows[j]["CURRENCY"] = tempFeeTable.Rows[i]["CURRENCY"].ToString();
                            tempCacheTable.Rows[j]["AMOUNT"] = tempFeeTable.Rows[i]["AMOUNT"].ToString();
                            tempCacheTable.Rows[j]["CTL"] = tempFeeTable.Rows[i]["CTL"].ToString();
                            tempCacheTable.Rows[j]["UCTL"] = tempFeeTable.Rows[i]["UCTL"].ToString();
                            tempCacheTable.Rows[j]["EXCHANGERATE"] = tempFeeTable.Rows[i]["EXCHANGERATE"].ToString();

                            tempExistCount++;
                            break;
                        }
                    }
                    // A fee not yet cached is appended as a new row with all ten cache fields.
                    if (tempExistCount == 0)
                    {
                        DataRow tempRow = tempCacheTable.NewRow();
                        tempRow["GID"] = tempFeeTable.Rows[i]["GID"].ToString();
                        tempRow["BSNO"] = tempFeeTable.Rows[i]["BSNO"].ToString();
                        tempRow["FEETYPE"] = tempFeeTable.Rows[i]["FEETYPE"].ToString();
                        tempRow["CUSTOMERNAME"] = tempFeeTable.Rows[i]["CUSTOMERNAME"].ToString();
                        tempRow["FEENAME"] = tempFeeTable.Rows[i]["FEENAME"].ToString();
                        tempRow["CURRENCY"] = tempFeeTable.Rows[i]["CURRENCY"].ToString();
                        tempRow["AMOUNT"] = tempFeeTable.Rows[i]["AMOUNT"].ToString();
                        tempRow["CTL"] = tempFeeTable.Rows[i]["CTL"].ToString();
                        tempRow["UCTL"] = tempFeeTable.Rows[i]["UCTL"].ToString();
                        tempRow["EXCHANGERATE"] = tempFeeTable.Rows[i]["EXCHANGERATE"].ToString();
                        tempCacheTable.Rows.Add(tempRow);
                    }
                }

                // GetOrderTable must return at least one row for this business number under the
                // current search and visibility, otherwise Rows[0] throws.
                DataTable tempOrderTable = GetOrderTable(strSearch, tempBSNO);
                int tempBsnoExist = 0;
                for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                {
                    if (tempBsnoTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        tempBsnoTable.Rows[i]["BSNO"] = tempOrderTable.Rows[0]["BSNO"].ToString();
                        tempBsnoTable.Rows[i]["CUSTOMERNAME"] = tempOrderTable.Rows[0]["CUSTOMERNAME"].ToString();
                        tempBsnoTable.Rows[i]["CUSTNO"] = tempOrderTable.Rows[0]["CUSTNO"].ToString();
                        tempBsnoTable.Rows[i]["MBLNO"] = tempOrderTable.Rows[0]["MBLNO"].ToString();
                        tempBsnoTable.Rows[i]["HBLNO"] = tempOrderTable.Rows[0]["HBLNO"].ToString();
                        tempBsnoExist++;
                        break;
                    }
                }
                if (tempBsnoExist == 0)
                {
                    DataRow tempRow = tempBsnoTable.NewRow();
                    tempRow["BSNO"] = tempOrderTable.Rows[0]["BSNO"].ToString();
                    tempRow["CUSTOMERNAME"] = tempOrderTable.Rows[0]["CUSTOMERNAME"].ToString();
                    tempRow["CUSTNO"] = tempOrderTable.Rows[0]["CUSTNO"].ToString();
                    tempRow["MBLNO"] = tempOrderTable.Rows[0]["MBLNO"].ToString();
                    tempRow["HBLNO"] = tempOrderTable.Rows[0]["HBLNO"].ToString();
                    tempBsnoTable.Rows.Add(tempRow);
                }

                Session[tempBsnoCacheName] = tempBsnoTable;
                // Both caches are stored only after they have both been updated, so they stay
                // consistent with each other.
                Session[tempCacheName] = tempCacheTable;
                tempResult = GetSumFeeJson(tempCacheTable, 1, 1, false);
            }
            else
            {

                int tempOrderCount = 0;
                DataTable tempFeeTable = GetSimpleFeeByGID(tempFeeID);

                for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                {
                    // tempRows is refreshed and j stepped back after a removal, so the row that
                    // shifts into slot j is still checked. tempOrderCount counts other cached fees
                    // of the same order: with F1 and F2 of B1 cached, unticking F1 removes it and
                    // counts F2, so B1 stays.
                    int tempRows = tempCacheTable.Rows.Count;
                    for (int j = 0; j < tempRows; j++)
                    {
                        if (tempCacheTable.Rows[j]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[i]["GID"].ToString().Trim()))
                        {
                            tempCacheTable.Rows.Remove(tempCacheTable.Rows[j]);
                            j--;
                            tempRows = tempCacheTable.Rows.Count;
                        }
                        else if (tempCacheTable.Rows[j]["BSNO"].ToString().Trim().Equals(tempBSNO))
                        {
                            tempOrderCount++;
                        }
                    }
                }

                // No other fee of this order remains cached, so the order row is removed as well.
                if (tempOrderCount == 0)
                {
                    for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                    {
                        if (tempBsnoTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                        {
                            tempBsnoTable.Rows.RemoveAt(i);
                            break;
                        }
                    }

                    // Empty tables are removed rather than stored, so later null checks treat the
                    // selection as absent.
                    if (tempBsnoTable.Rows.Count > 0)
                    {
                        Session[tempBsnoCacheName] = tempBsnoTable;
                    }
                    else
                    {
                        Session.Remove(tempBsnoCacheName);
                    }

                }

                if (tempCacheTable.Rows.Count > 0)
                {
                    Session[tempCacheName] = tempCacheTable;
                }
                else
                {
                    Session.Remove(tempCacheName);
                }
                tempResult = GetSumFeeJson(tempCacheTable, 1, 2, false);

            }
            return tempResult;
        }


        //结费用统计Json
        private string GetSumFeeJson(DataTable tempFeeTable, int tempState, int tempCheckType, bool tempCheckAll)
        {
            // Returns {"totals":[{recvrmb, recvusd, payrmb, payusd, totalrmb, totalusd, state}]}.
            // CTL amounts are summed by FEETYPE, 1 as receivable and 2 as payable, and by
            // currency; currencies other than RMB and USD are ignored. State is echoed unchanged.
            // Whenever the sums are computed they are also written to Session[strTotalCacheName].
            StringBuilder sb = new StringBuilder();
            // Math.Round of 0 to two places is simply 0; each sum starts at zero.
            decimal tempRecvRMB = Math.Round((decimal)0, 2);
            decimal tempRecvUSD = Math.Round((decimal)0, 2);
            decimal tempPayRMB = Math.Round((decimal)0, 2);
            decimal tempPayUSD = Math.Round((decimal)0, 2);
            decimal tempTotalRMB = Math.Round((decimal)0, 2);
            decimal tempTotalUSD = Math.Round((decimal)0, 2);
            if (tempFeeTable != null)
            {
                if (tempFeeTable.Rows.Count > 0)
                {
                    // Type 1 always recomputes. Any other type also recomputes unless tempCheckAll
                    // is true, in which case the stored totals are dropped and zeros are returned.
                    if (tempCheckType == 1)
                    {
                        for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                        {
                            string tempType = tempFeeTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                            // CTL is parsed from text, so an empty cell makes decimal.Parse throw.
                            decimal tempAmount = decimal.Parse(tempFeeTable.Rows[i]["CTL"].ToString());
                            int tempFeeType = int.Parse(tempFeeTable.Rows[i]["FEETYPE"].ToString());
                            if (tempFeeType == 1 && tempType == "RMB" && tempAmount != Math.Round((decimal)0, 2))
                            {
                                tempRecvRMB += tempAmount;
                            }
                            else if (tempFeeType == 1 && tempType == "USD" && tempAmount != Math.Round((decimal)0, 2))
                            {
                                tempRecvUSD += tempAmount;
                            }
                            else if (tempFeeType == 2 && tempType == "RMB" && tempAmount != Math.Round((decimal)0, 2))
                            {
                                tempPayRMB += tempAmount;
                            }
                            else if (tempFeeType == 2 && tempType == "USD" && tempAmount != Math.Round((decimal)0, 2))
                            {
                                tempPayUSD += tempAmount;
                            }
                        }

                        // Net totals follow the do type: payable screens report pay minus receive,
                        // all others receive minus pay. Receive RMB 1000 and pay RMB 300 give 700
                        // on recvsettle and -700 on paysettle.
                        if (strDoTypeName == "paysettle" || strDoTypeName == "paysettleapp")
                        {
                            tempTotalRMB = tempPayRMB - tempRecvRMB;
                            tempTotalUSD = tempPayUSD - tempRecvUSD;
                        }
                        else
                        {
                            tempTotalRMB = tempRecvRMB - tempPayRMB;
                            tempTotalUSD = tempRecvUSD - tempPayUSD;
                        }

                        sb.Append("{");
                        sb.Append("\"totals\":");
                        sb.Append("[");
                        sb.Append("{");
                        sb.Append("\"recvrmb\":" + tempRecvRMB.ToString() + ",");
                        sb.Append("\"recvusd\":" + tempRecvUSD.ToString() + ",");
                        sb.Append("\"payrmb\":" + tempPayRMB.ToString() + ",");
                        sb.Append("\"payusd\":" + tempPayUSD.ToString() + ",");
                        sb.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                        sb.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                        sb.Append("\"state\":" + tempState.ToString());
                        sb.Append("}");
                        sb.Append("]");
                        sb.Append("}");

                        // The totals table always has exactly one row, which is created along with
                        // the table on first use.
                        DataTable tempTotalTable = null;
                        if (Session[strTotalCacheName] != null)
                        {
                            tempTotalTable = (DataTable)Session[strTotalCacheName];
                        }
                        else
                        {
                            tempTotalTable = CreateTotalTable();
                            DataRow tempRow = tempTotalTable.NewRow();
                            tempTotalTable.Rows.Add(tempRow);
                        }
                        // The totals are stored as text in untyped columns, mirroring what the
                        // JSON reports.
                        tempTotalTable.Rows[0]["RECVRMB"] = tempRecvRMB.ToString();
                        tempTotalTable.Rows[0]["RECVUSD"] = tempRecvUSD.ToString();
                        tempTotalTable.Rows[0]["PAYRMB"] = tempPayRMB.ToString();
                        tempTotalTable.Rows[0]["PAYUSD"] = tempPayUSD.ToString();
                        tempTotalTable.Rows[0]["TOTALRMB"] = tempTotalRMB.ToString();
                        tempTotalTable.Rows[0]["TOTALUSD"] = tempTotalUSD.ToString();
                        Session[strTotalCacheName] = tempTotalTable;
                    }
                    else
                    {
                        // Clears the stored totals, so the next computation starts from nothing.
                        if (tempCheckAll)
                        {
                            if (Session[strTotalCacheName] != null)
                            {
                                Session.Remove(strTotalCacheName);
                            }
                            sb.Append("{");
                            sb.Append("\"totals\":");
                            sb.Append("[");
                            sb.Append("{");
                            sb.Append("\"recvrmb\":0,");
                            sb.Append("\"recvusd\":0,");
                            sb.Append("\"payrmb\":0,");
                            sb.Append("\"payusd\":0,");
                            sb.Append("\"totalrmb\":0,");
                            sb.Append("\"totalusd\":0,");
                            sb.Append("\"state\":" + tempState.ToString());
                            sb.Append("}");
                            sb.Append("]");
                            sb.Append("}");
                        }
                        else
                        {
                            // Same summing and netting as the type 1 branch.
                            for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                            {
                                string tempType = tempFeeTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                                decimal tempAmount = decimal.Parse(tempFeeTable.Rows[i]["CTL"].ToString());
                                int tempFeeType = int.Parse(tempFeeTable.Rows[i]["FEETYPE"].ToString());
                                if (tempFeeType == 1 && tempType == "RMB" && tempAmount != Math.Round((decimal)0, 2))
                                {
                                    tempRecvRMB += tempAmount;
                                }
                                else if (tempFeeType == 1 && tempType == "USD" && tempAmount != Math.Round((decimal)0, 2))
                                {
                                    tempRecvUSD += tempAmount;
                                }
                                else if (tempFeeType == 2 && tempType == "RMB" && tempAmount != Math.Round((decimal)0, 2))
                                {
                                    tempPayRMB += tempAmount;
                                }
                                else if (tempFeeType == 2 && tempType == "USD" && tempAmount != Math.Round((decimal)0, 2))
                                {
                                    tempPayUSD += tempAmount;
                                }
                            }

                            if (strDoTypeName == "paysettle" || strDoTypeName == "paysettleapp")
                            {
                                tempTotalRMB = tempPayRMB - tempRecvRMB;
                                tempTotalUSD = tempPayUSD - tempRecvUSD;
                            }
                            else
                            {
                                tempTotalRMB = tempRecvRMB - tempPayRMB;
                                tempTotalUSD = tempRecvUSD - tempPayUSD;
                            }

                            sb.Append("{");
                            sb.Append("\"totals\":");
                            sb.Append("[");
                            sb.Append("{");
                            sb.Append("\"recvrmb\":" + tempRecvRMB.ToString() + ",");
                            sb.Append("\"recvusd\":" + tempRecvUSD.ToString() + ",");
                            sb.Append("\"payrmb\":" + tempPayRMB.ToString() + ",");
                            sb.Append("\"payusd\":" + tempPayUSD.ToString() + ",");
                            sb.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                            sb.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                            sb.Append("\"state\":" + tempState.ToString());
                            sb.Append("}");
                            sb.Append("]");
                            sb.Append("}");

                            DataTable tempTotalTable = null;
                            if (Session[strTotalCacheName] != null)
                            {
                                tempTotalTable = (DataTable)Session[strTotalCacheName];
                            }
                            else
                            {
                                tempTotalTable = CreateTotalTable();
                                DataRow tempRow = tempTotalTable.NewRow();
                                tempTotalTable.Rows.Add(tempRow);
                            }
                            tempTotalTable.Rows[0]["RECVRMB"] = tempRecvRMB.ToString();
                            tempTotalTable.Rows[0]["RECVUSD"] = tempRecvUSD.ToString();
                            tempTotalTable.Rows[0]["PAYRMB"] = tempPayRMB.ToString();
                            tempTotalTable.Rows[0]["PAYUSD"] = tempPayUSD.ToString();
                            tempTotalTable.Rows[0]["TOTALRMB"] = tempTotalRMB.ToString();
                            tempTotalTable.Rows[0]["TOTALUSD"] = tempTotalUSD.ToString();
                            Session[strTotalCacheName] = tempTotalTable;
                        }
                    }
                }
                else
                {
                    // An empty table yields zeros and leaves the stored totals untouched.
                    sb.Append("{");
                    sb.Append("\"totals\":");
                    sb.Append("[");
                    sb.Append("{");
                    sb.Append("\"recvrmb\":" + tempRecvRMB.ToString() + ",");
                    sb.Append("\"recvusd\":" + tempRecvUSD.ToString() + ",");
                    sb.Append("\"payrmb\":" + tempPayRMB.ToString() + ",");
                    sb.Append("\"payusd\":" + tempPayUSD.ToString() + ",");
                    sb.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                    sb.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                    sb.Append("\"state\":" + tempState.ToString());
                    sb.Append("}");
                    sb.Append("]");
                    sb.Append("}");
                }
            }
            else
            {
                // A null table, as when unticking with no cache, also yields zeros without
                // touching the stored totals.
                sb.Append("{");
                sb.Append("\"totals\":");
                sb.Append("[");
                sb.Append("{");
                sb.Append("\"recvrmb\":" + tempRecvRMB.ToString() + ",");
                sb.Append("\"recvusd\":" + tempRecvUSD.ToString() + ",");
                sb.Append("\"payrmb\":" + tempPayRMB.ToString() + ",");
                sb.Append("\"payusd\":" + tempPayUSD.ToString() + ",");
                sb.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                sb.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                sb.Append("\"state\":" + tempState.ToString());
                sb.Append("}");
                sb.Append("]");
                sb.Append("}");
            }

            return sb.ToString();
        }

        //结费用查询条件
        private string GetSearchSql(string tempSearch, string tempValidateOrder)
        {
            // Builds the open-fee query for an already quoted IN list of business numbers and
            // appends the fee-level search filters: customer, fee name, fee type and currency.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempTiao = tempSearch.Split(',');
            string tempCondition = "";
            string tempCondition2 = "";
            for (int i = 0; i < tempTiao.Length; i++)
            {
                string[] tempValue = tempTiao[i].Split(':');
                if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (tempValue[0].Replace("\"", ""))
                    {
                        case "cus":
                            // cus is a LIKE match here, while the order search uses equality.
                            tempCondition2 += string.Format("AND CUSTOMERNAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "bno":
                            tempCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%')", tempValue[1].Replace("\"", ""));
                            break;
                        case "bt":
                            tempCondition += string.Format(" AND ETD >= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "et":
                            tempCondition += string.Format(" AND ETD <= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "ves":
                            tempCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "voy":
                            tempCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "fnm":
                            if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                            {
                                int tempTempStr = -1;
                                try
                                {
                                    tempTempStr = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                }
                                catch { }
                                if (tempTempStr == -1)
                                {
                                    tempCondition2 += string.Format(" AND FEENAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty":
                            int tempIndex = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex > 0)
                            {
                                tempCondition2 += string.Format(" AND FEETYPE = {0}", tempIndex);
                            }
                            break;
                        case "cur":
                            int tempIndex2 = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex2 == 1)
                            {
                                tempCondition2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempIndex2 == 2)
                            {
                                tempCondition2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // CTL and UCTL are AMOUNT minus SETTLEMENT when the amount's magnitude exceeds the
            // settled magnitude, otherwise 0. AMOUNT -500 with SETTLEMENT -200 gives -300; AMOUNT
            // 500 with SETTLEMENT 500 gives 0. Comparing magnitudes lets negative fees report
            // their remainder as well.
            string tempSql = string.Format(@" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as CTL,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as UCTL,REMARK FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8)) AND BSNO IN ({0}) ", tempValidateOrder);
            {
                tempSql = tempSql + tempCondition2;
            }
            return tempSql;
        }

        //费用全部选择
        private string ExcuteCheckAllFee(string tempBSNO, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName)
        {

            // Ticks or unticks every search-matching fee of one order at once, with the same
            // permission check, caches and update rules as ExcuteCheckFee.
            string tempResult = "";
            int tempR = 0;

            DataTable tempCacheTable;

            if (Session[tempCacheName] != null)
            {
                tempCacheTable = (DataTable)Session[tempCacheName];
            }
            else
            {
                tempCacheTable = CreateFeeTable();
            }

            DataTable tempBsnoTable;
            if (Session[tempBsnoCacheName] != null)
            {
                tempBsnoTable = (DataTable)Session[tempBsnoCacheName];
            }
            else
            {
                tempBsnoTable = CreateBsnoTable();
            }

            DataTable tempTotalTable;
            if (Session[tempTotalCacheName] != null)
            {
                tempTotalTable = (DataTable)Session[tempTotalCacheName];
            }
            else
            {
                tempTotalTable = CreateTotalTable();
            }

            // The permission check matches the other handlers: only a result of 1 continues, and
            // anything else returns state -1 with the caches unchanged.
            UserAuthorityManage userAuthorityManage;
            if (strDoTypeName == "paysettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempCacheTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "recvsettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempCacheTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempCacheTable = (DataTable)Session[tempCacheName];
                    }
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }

            if (tempCheckType.Trim().ToLower().Equals("check"))
            {
                // Rows already cached are refreshed from the query, so edited CTL values are
                // replaced.
                DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                {
                    int tempExistCount = 0;
                    for (int j = 0; j < tempCacheTable.Rows.Count; j++)
                    {

                        if (tempCacheTable.Rows[j]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[i]["GID"].ToString().Trim()))
                        {
                            tempCacheTable.Rows[j]["GID"] = tempFeeTable.Rows[i]["GID"].ToString();
                            tempCacheTable.Rows[j]["BSNO"] = tempFeeTable.Rows[i]["BSNO"].ToString();
                            tempCacheTable.Rows[j]["FEETYPE"] = tempFeeTable.Rows[i]["FEETYPE"].ToString();
                            tempCacheTable.Rows[j]["CUSTOMERNAME"] = tempFeeTable.Rows[i]["CUSTOMERNAME"].ToString();
                            tempCacheTable.Rows[j]["FEENAME"] = tempFeeTable.Rows[i]["FEENAME"].ToString();
                            tempCacheTable.Rows[j]["CURRENCY"] = tempFeeTable.Rows[i]["CURRENCY"].ToString();
                            tempCacheTable.Rows[j]["AMOUNT"] = tempFeeTable.Rows[i]["AMOUNT"].ToString();
                            tempCacheTable.Rows[j]["CTL"] = tempFeeTable.Rows[i]["CTL"].ToString();
                            tempCacheTable.Rows[j]["UCTL"] = tempFeeTable.Rows[i]["UCTL"].ToString();
                            tempCacheTable.Rows[j]["EXCHANGERATE"] = tempFeeTable.Rows[i]["EXCHANGERATE"].ToString();
                            tempExistCount++;
                            break;
                        }
                    }
                    if (tempExistCount == 0)
                    {
                        DataRow tempRow = tempCacheTable.NewRow();
                        tempRow["GID"] = tempFeeTable.Rows[i]["GID"].ToString();
                        tempRow["BSNO"] = tempFeeTable.Rows[i]["BSNO"].ToString();
                        tempRow["FEETYPE"] = tempFeeTable.Rows[i]["FEETYPE"].ToString();
                        tempRow["CUSTOMERNAME"] = tempFeeTable.Rows[i]["CUSTOMERNAME"].ToString();
                        tempRow["FEENAME"] = tempFeeTable.Rows[i]["FEENAME"].ToString();
                        tempRow["CURRENCY"] = tempFeeTable.Rows[i]["CURRENCY"].ToString();
                        tempRow["AMOUNT"] = tempFeeTable.Rows[i]["AMOUNT"].ToString();
                        tempRow["CTL"] = tempFeeTable.Rows[i]["CTL"].ToString();
                        tempRow["UCTL"] = tempFeeTable.Rows[i]["UCTL"].ToString();
                        tempRow["EXCHANGERATE"] = tempFeeTable.Rows[i]["EXCHANGERATE"].ToString();
                        tempCacheTable.Rows.Add(tempRow);
                    }
                }

                // The order row is refreshed from GetOrderTable, which must return a row for this
                // business number.
                DataTable tempOrderTable = GetOrderTable(strSearch, tempBSNO);
                int tempBsnoExist = 0;
                for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                {
                    if (tempBsnoTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        tempBsnoTable.Rows[i]["BSNO"] = tempOrderTable.Rows[0]["BSNO"].ToString();
                        tempBsnoTable.Rows[i]["CUSTOMERNAME"] = tempOrderTable.Rows[0]["CUSTOMERNAME"].ToString();
                        tempBsnoTable.Rows[i]["CUSTNO"] = tempOrderTable.Rows[0]["CUSTNO"].ToString();
                        tempBsnoTable.Rows[i]["MBLNO"] = tempOrderTable.Rows[0]["MBLNO"].ToString();
                        tempBsnoTable.Rows[i]["HBLNO"] = tempOrderTable.Rows[0]["HBLNO"].ToString();
                        tempBsnoExist++;
                        break;
                    }
                }
                if (tempBsnoExist == 0)
                {
                    DataRow tempRow = tempBsnoTable.NewRow();
                    tempRow["BSNO"] = tempOrderTable.Rows[0]["BSNO"].ToString();
                    tempRow["CUSTOMERNAME"] = tempOrderTable.Rows[0]["CUSTOMERNAME"].ToString();
                    tempRow["CUSTNO"] = tempOrderTable.Rows[0]["CUSTNO"].ToString();
                    tempRow["MBLNO"] = tempOrderTable.Rows[0]["MBLNO"].ToString();
                    tempRow["HBLNO"] = tempOrderTable.Rows[0]["HBLNO"].ToString();
                    tempBsnoTable.Rows.Add(tempRow);
                }

                // Both caches are stored after the merge, and totals are recomputed over the whole
                // fee cache.
                Session[tempBsnoCacheName] = tempBsnoTable;
                Session[tempCacheName] = tempCacheTable;
                tempResult = GetSumFeeJson(tempCacheTable, 1, 1, false);
            }
            else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
            {
                // Only fees returned by the current search are removed. The order row is removed
                // even if other fees of the order stay cached.
                DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                {
                    for (int j = 0; j < tempCacheTable.Rows.Count; j++)
                    {

                        if (tempCacheTable.Rows[j]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[i]["GID"].ToString().Trim()))
                        {
                            tempCacheTable.Rows.Remove(tempCacheTable.Rows[j]);
                            break;
                        }
                    }
                }
                for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
                {
                    if (tempBsnoTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        tempBsnoTable.Rows.RemoveAt(i);
                        break;
                    }
                }
                if (tempBsnoTable.Rows.Count > 0)
                {
                    Session[tempBsnoCacheName] = tempBsnoTable;
                }
                else
                {
                    Session.Remove(tempBsnoCacheName);
                }
                // Empty caches are removed from Session instead of being stored empty.
                if (tempCacheTable.Rows.Count > 0)
                {
                    Session[tempCacheName] = tempCacheTable;
                }
                else
                {
                    Session.Remove(tempCacheName);
                }
                tempResult = GetSumFeeJson(tempCacheTable, 1, 2, false);
            }
            return tempResult;
        }

        //费用提交验证内容
        private string ValidatePostInfo(string tempCacheName)
        {
            // Checks the fee cache before posting and returns a validates object. diffcust and
            // diffcurr come from IsDifferentCustomer and IsDifferentCurrency. vercurr is 1 when a
            // selected receive amount's currency differs from the settlement currency, and
            // verclient is 1 when its client's short name differs from a cached fee's customer.
            // ismaxline and maxline are always 0.
            string tempResult = "";
            if (Session[tempCacheName] != null)
            {
                DataTable tempTable = (DataTable)Session[tempCacheName];
                int tempDiffCust = IsDifferentCustomer(tempTable);
                int tempDiffCurr = IsDifferentCurrency(tempTable);

                int tempVerifyClient = 0;
                int tempVerifyCurrency = 0;

                // Receive-amount checks run only when a verify selection exists; otherwise both
                // flags stay 0.
                if (strVerifyCacheName != null)
                {
                    if (Session[strVerifyCacheName] != null)
                    {
                        DataTable tempRecvCacheTable = (DataTable)Session[strVerifyCacheName];
                        IList<ReceiveAmountEntity> tempRecvAmountList = new List<ReceiveAmountEntity>();
                        ReceiveAmountDA tempRecvAmountDA = new ReceiveAmountDA();
                        decimal tempRecvAmount = Math.Round((decimal)0, 2);

                        for (int i = 0; i < tempRecvCacheTable.Rows.Count; i++)
                        {
                            ReceiveAmountEntity recvAmountEntity = tempRecvAmountDA.GetRecvAmountByGID(tempRecvCacheTable.Rows[i]["GID"].ToString());
                            if (recvAmountEntity != null)
                            {
                                tempRecvAmount = recvAmountEntity.ReceiveAmount;
                                // strCurrency must be present here, because Equals is called on
                                // the field.
                                if (!strCurrency.Equals(recvAmountEntity.Currency))
                                {
                                    tempVerifyCurrency = 1;
                                }

                                CRMClientDA crmClientDA = new CRMClientDA();
                                // The client lookup is expected to return an entity; ShortName is
                                // read without a null check.
                                CRMClientEntity crmClientEntity = crmClientDA.GetCrmClientInfoByGID(recvAmountEntity.ClientID);
                                for (int k = 0; k < tempTable.Rows.Count; k++)
                                {
                                    // One differing fee is enough to set the flag and stop
                                    // scanning for this amount.
                                    if (crmClientEntity.ShortName != tempTable.Rows[k]["CUSTOMERNAME"].ToString().Trim())
                                    {
                                        tempVerifyClient = 1;
                                        break;
                                    }
                                }
                                tempRecvAmountList.Add(recvAmountEntity);
                            }
                        }

                    }
                }

                tempResult = GetValidateResult(tempDiffCust, tempDiffCurr, 0, 0, tempVerifyCurrency, tempVerifyClient);
            }
            else
            {
                // With no fee cache every flag is -2, which the client can tell apart from the 0
                // and 1 results.
                tempResult = GetValidateResult(-2, -2, -2, -2, -2, -2);
            }

            return tempResult;
        }

        //费用验证结果
        private string GetValidateResult(int tempIsDiffCust, int tempIsDiffCurr, int tempIsMaxLine, int tempMaxLine, int tempVerifyCurrency, int tempVerifyClient)
        {
            // Writes the six flags in a fixed key order; the client reads them by name.
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"validates\":");
            sb.Append("[");
            sb.Append("{");
            sb.Append("\"diffcust\":" + tempIsDiffCust.ToString() + ",");
            sb.Append("\"diffcurr\":" + tempIsDiffCurr.ToString() + ",");
            sb.Append("\"ismaxline\":" + tempIsMaxLine.ToString() + ",");
            sb.Append("\"maxline\":" + tempMaxLine.ToString() + ",");
            sb.Append("\"verclient\":" + tempVerifyClient.ToString() + ",");
            sb.Append("\"vercurr\":" + tempVerifyCurrency.ToString());
            sb.Append("}");
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        //是否选择不同客户
        private int IsDifferentCustomer(DataTable tempDataTable)
        {
            // Returns -1 for an empty table, 1 when any trimmed CUSTOMERNAME differs from the
            // first row's, and 0 when all match. Rows A, A, B give 1 at the third row.
            int tempResult = 0;
            if (tempDataTable.Rows.Count > 0)
            {

                string tempCustomerName = tempDataTable.Rows[0]["CUSTOMERNAME"].ToString().Trim();
                int tempEqual = 0;
                for (int i = 1; i < tempDataTable.Rows.Count; i++)
                {
                    if (!tempDataTable.Rows[i]["CUSTOMERNAME"].ToString().Trim().Equals(tempCustomerName))
                    {
                        tempEqual++;
                        break;
                    }
                }
                if (tempEqual > 0)
                {
                    tempResult = 1;
                }
                else
                {
                    tempResult = 0;
                }
            }
            else
            {
                tempResult = -1;
            }

            return tempResult;
        }

        //是否选择不同币种
        private int IsDifferentCurrency(DataTable tempDataTable)
        {
            // Returns 0 when strCurrency is ALL. With a settlement currency, 1 means some fee's
            // upper-cased currency differs from it. Without one, rows are compared with the first
            // row's trimmed currency. An empty table gives -1 in both cases.
            int tempResult = 0;
            if (strCurrency != null)
            {
                if (strCurrency.ToUpper().Equals("ALL"))
                {
                    tempResult = 0;
                }
                else
                {
                    if (tempDataTable.Rows.Count > 0)
                    {
                        int tempEqual = 0;
                        for (int i = 0; i < tempDataTable.Rows.Count; i++)
                        {
                            // Fee currencies are upper-cased to match strCurrency, which Page_Load
                            // upper-cased.
                            if (!tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals(strCurrency))
                            {
                                tempEqual++;
                                break;
                            }
                        }
                        if (tempEqual > 0)
                        {
                            tempResult = 1;
                        }
                        else
                        {
                            tempResult = 0;
                        }
                    }
                    else
                    {
                        tempResult = -1;
                    }
                }
            }
            else
            {
                if (tempDataTable.Rows.Count > 0)
                {
                    string tempCurrency = tempDataTable.Rows[0]["CURRENCY"].ToString().Trim();
                    int tempEqual = 0;
                    for (int i = 1; i < tempDataTable.Rows.Count; i++)
                    {
                        if (!tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals(tempCurrency))
                        {
                            tempEqual++;
                            break;
                        }
                    }
                    if (tempEqual > 0)
                    {
                        tempResult = 1;
                    }
                    else
                    {
                        tempResult = 0;
                    }
                }
                else
                {
                    tempResult = -1;
                }
            }

            return tempResult;
        }

        //应收业务单提交
        private string PostRecvSettlementSession(string tempPostSessionName, string tempCacheName)
        {
            // Serialises the fee cache into {"caches":[...]} under Session[tempPostSessionName],
            // converting CTL and UCTL into the settlement currency, and always returns the success
            // code 1.
            string tempResult = "";
            StringBuilder sbCache = new StringBuilder();
            StringBuilder sbRow = new StringBuilder();
            if (Session[tempCacheName] != null)
            {
                DataTable tempTable = (DataTable)Session[tempCacheName];
                sbCache.Append("{\"caches\":[");
                // The decimal rate is converted to double through its text form for the double
                // arithmetic below.
                double tempExchange = double.Parse(dExchangeRate.ToString());
                for (int i = 0; i < tempTable.Rows.Count; i++)
                {
                    double tempCSTL = 0;
                    double tempUSTL = 0;
                    string tempCurrency = tempTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                    // CTL and UCTL are parsed from their stored text; an empty value throws.
                    double tempFeeCstl = double.Parse(tempTable.Rows[i]["CTL"].ToString());
                    double tempFeeUstl = double.Parse(tempTable.Rows[i]["UCTL"].ToString());
                    int tempFeeType = int.Parse(tempTable.Rows[i]["FEETYPE"].ToString());
                    // Both cross-currency cases multiply by the same rate, so the client must send
                    // a rate that converts from the fee currency into strCurrency. A 100 USD CTL
                    // settled in RMB at a rate of 6.5 becomes 650.
                    if ((tempCurrency.ToUpper().Equals("RMB") && strCurrency.ToUpper().Equals("USD")))
                    {
                        // C1Round rounds half up to two places before the value is written.
                        tempCSTL = C1Round((tempFeeCstl * tempExchange), 2);
                        tempUSTL = C1Round((tempFeeUstl * tempExchange), 2);
                    }
                    else if ((tempCurrency.ToUpper().Equals("USD") && strCurrency.ToUpper().Equals("RMB")))
                    {
                        tempCSTL = C1Round((tempFeeCstl * tempExchange), 2);
                        tempUSTL = C1Round((tempFeeUstl * tempExchange), 2);
                    }
                    else
                    {
                        // Fees already in the settlement currency, or any fee when the currency is
                        // ALL, keep their amounts unchanged.
                        tempCSTL = tempFeeCstl;
                        tempUSTL = tempFeeUstl;
                    }
                    sbRow.Append("{");
                    sbRow.Append("\"id\":\"" + tempTable.Rows[i]["GID"].ToString() + "\",");
                    sbRow.Append("\"type\":" + tempTable.Rows[i]["FEETYPE"].ToString() + ",");
                    sbRow.Append("\"bsno\":\"" + tempTable.Rows[i]["BSNO"].ToString() + "\",");
                    sbRow.Append("\"cus\":\"" + tempTable.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                    sbRow.Append("\"fname\":\"" + tempTable.Rows[i]["FEENAME"].ToString() + "\",");
                    // With ALL each fee keeps its own currency; otherwise every row is labelled
                    // with the settlement currency.
                    string tempCurr = strCurrency.ToUpper() == "ALL" ? tempTable.Rows[i]["CURRENCY"].ToString() : strCurrency.ToUpper();
                    sbRow.Append("\"cur\":\"" + tempCurr + "\",");
                    // stl carries the full fee amount, while cstl and ustl carry the converted
                    // settle amounts.
                    sbRow.Append("\"stl\":" + tempTable.Rows[i]["AMOUNT"].ToString() + ",");
                    sbRow.Append("\"cstl\":" + tempCSTL.ToString() + ",");
                    sbRow.Append("\"ustl\":" + tempUSTL.ToString() + ",");
                    // orig, oname, ocstl and ocurr carry the fee's original name, CTL and currency
                    // beside the converted values.
                    sbRow.Append("\"orig\":1,");
                    sbRow.Append("\"oname\":\"" + tempTable.Rows[i]["FEENAME"].ToString() + "\",");
                    sbRow.Append("\"ocstl\":" + tempTable.Rows[i]["CTL"].ToString() + ",");
                    sbRow.Append("\"ocurr\":\"" + tempTable.Rows[i]["CURRENCY"].ToString() + "\"");
                    sbRow.Append("},");
                }
            }

            // Removes the comma after the last row. With no rows the array is written empty and
            // success is still reported.
            if (sbRow.ToString().EndsWith(","))
            {
                sbCache.Append(sbRow.ToString().Substring(0, sbRow.Length - 1));
                sbCache.Append("]}");
                Session[tempPostSessionName] = sbCache.ToString();
                tempResult = GetPostResult(PostNoticeType.POSTSUCCESS);
            }
            else
            {
                sbCache.Append(sbRow.ToString());
                sbCache.Append("]}");
                Session[tempPostSessionName] = sbCache.ToString();
                tempResult = GetPostResult(PostNoticeType.POSTSUCCESS);
            }
            return tempResult;
        }

        //应付业务单提交
        private string PostPaySettlementSession(string tempPostSessionName, string tempBsnoCacheName, string tempCacheName, string tempTotalCacheName)
        {
            // Packs the business-number, fee and totals caches into one DataSet under
            // Session[tempPostSessionName]. If any of the three is missing it returns -4 and
            // writes nothing.
            string tempResult = "";

            DataTable tempBSNO = null;
            DataTable tempCache = null;
            DataTable tempTotal = null;

            if (Session[tempBsnoCacheName] != null)
            {
                tempBSNO = (DataTable)Session[tempBsnoCacheName];
            }
            if (Session[tempCacheName] != null)
            {
                tempCache = (DataTable)Session[tempCacheName];
            }
            if (Session[tempTotalCacheName] != null)
            {
                tempTotal = (DataTable)Session[tempTotalCacheName];
            }

            if (tempBSNO != null && tempCache != null && tempTotal != null)
            {
                DataSet tempDataSet = new DataSet();
                // Copy duplicates schema and rows, so later changes to the live caches do not
                // alter the posted set.
                tempDataSet.Tables.Add(tempBSNO.Copy());
                // The source tables are renamed before copying so the copies carry these names;
                // the new names also stay on the cached tables.
                tempCache.TableName = "feeTableCopy";
                tempDataSet.Tables.Add(tempCache.Copy());
                tempTotal.TableName = "totalTableCopy";
                tempDataSet.Tables.Add(tempTotal.Copy());


                Session[tempPostSessionName] = tempDataSet;

                tempResult = GetPostResult(PostNoticeType.POSTSUCCESS);
            }
            else
            {
                tempResult = GetPostResult(PostNoticeType.SESSIONFAILURE);
            }

            return tempResult;
        }

        //自定义四舍五入
        public double C1Round(double value, int digit)
        {
            // Rounds half up by adding 0.5 to the scaled value and flooring. 1.125 with digit 2
            // becomes 112.5 + 0.5 = 113, then 1.13; -1.125 becomes -112.5 + 0.5 = -112, then
            // -1.12, so negative halves move toward zero.
            double vt = Math.Pow(10, digit);
            double vrt = value * vt;
            vrt = vrt + 0.5;
            return Math.Floor(vrt) / vt;
        }

        //提交验证结果
        private string GetPostResult(PostNoticeType tempPostNoticeType)
        {
            // Maps a notice type to the string code the client reads: DIFFCUSTOMER -1,
            // DIFFCURRENCY -2, BEYONDMAXLINE -3, SESSIONFAILURE -4, POSTSUCCESS 1. Any other value
            // gives an empty string.
            string tempResult = "";

            switch (tempPostNoticeType)
            {
                case PostNoticeType.DIFFCUSTOMER:
                    tempResult = "-1";
                    break;
                case PostNoticeType.DIFFCURRENCY:
                    tempResult = "-2";
                    break;
                case PostNoticeType.BEYONDMAXLINE:
                    tempResult = "-3";
                    break;
                case PostNoticeType.SESSIONFAILURE:
                    tempResult = "-4";
                    break;
                case PostNoticeType.POSTSUCCESS:
                    tempResult = "1";
                    break;
            }

            return tempResult;
        }

        //改变费用本币折合金额
        private string ChangeFeeCstl(string tempCacheName, string tempFeeID, decimal tempCSTL, decimal tempUSTL, string tempBsnoCacheName, string tempTotalCacheName, string tempBSNO)
        {
            // Applies client-edited CTL and UCTL to one fee. A cached fee is updated in place; an
            // uncached fee is loaded, given the new values and added. The order is then added to
            // the business-number cache if it is missing, and new totals are returned.
            string tempResult = "";

            DataTable tempCacheTable;
            if (Session[tempCacheName] != null)
            {
                tempCacheTable = (DataTable)Session[tempCacheName];
            }
            else
            {
                tempCacheTable = CreateFeeTable();
            }

            DataTable tempBsnoTable;
            if (Session[tempBsnoCacheName] != null)
            {
                tempBsnoTable = (DataTable)Session[tempBsnoCacheName];
            }
            else
            {
                tempBsnoTable = CreateBsnoTable();
            }

            DataTable tempTotalTable;
            if (Session[tempTotalCacheName] != null)
            {
                tempTotalTable = (DataTable)Session[tempTotalCacheName];
            }
            else
            {
                tempTotalTable = CreateTotalTable();
            }

            int tempR = 0;
            UserAuthorityManage userAuthorityManage;
            if (strDoTypeName == "paysettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    // The permission check uses the strBSNO field; Page_Load requires bsno for
                    // this handle, so it equals tempBSNO.
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    // A refusal returns the current totals with state -1 and changes nothing.
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "recvsettle")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.RECVSETTLESEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }
            if (strDoTypeName == "paysettleapp")
            {
                userAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                if (userAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempR = userAuthorityManage.CheckOperateRange(ModuleType.PAYSETTLEAPPSEARCH, userAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempR != 1)
                {
                    tempResult = GetSumFeeJson(tempCacheTable, -1, 0, false);
                    return tempResult;
                }
            }

            int tempFeeExist = 0;
            if (tempCacheTable.Rows.Count > 0)
            {
                for (int i = 0; i < tempCacheTable.Rows.Count; i++)
                {
                    if (tempCacheTable.Rows[i]["GID"].ToString().Equals(tempFeeID))
                    {
                        // The values are stored as text to match the untyped cache columns;
                        // GetSumFeeJson parses them back.
                        tempCacheTable.Rows[i]["CTL"] = tempCSTL.ToString();
                        tempCacheTable.Rows[i]["UCTL"] = tempUSTL.ToString();
                        tempFeeExist++;
                        break;
                    }
                }
            }

            if (tempFeeExist > 0)
            {
                Session[tempCacheName] = tempCacheTable;
                tempResult = GetSumFeeJson(tempCacheTable, 1, 1, false);
            }
            else
            {
                // GetSimpleFeeByGID must find the fee, because the new row reads Rows[0]
                // unconditionally.
                DataTable tempFeeTable = GetSimpleFeeByGID(tempFeeID);

                if (tempFeeTable.Rows.Count > 0)
                {
                    tempFeeTable.Rows[0]["CTL"] = tempCSTL.ToString();
                    tempFeeTable.Rows[0]["UCTL"] = tempUSTL.ToString();
                }

                DataRow tempRow = tempCacheTable.NewRow();
                tempRow["GID"] = tempFeeTable.Rows[0]["GID"].ToString();
                tempRow["BSNO"] = tempFeeTable.Rows[0]["BSNO"].ToString();
                tempRow["FEETYPE"] = tempFeeTable.Rows[0]["FEETYPE"].ToString();
                tempRow["CUSTOMERNAME"] = tempFeeTable.Rows[0]["CUSTOMERNAME"].ToString();
                tempRow["FEENAME"] = tempFeeTable.Rows[0]["FEENAME"].ToString();
                tempRow["CURRENCY"] = tempFeeTable.Rows[0]["CURRENCY"].ToString();
                tempRow["AMOUNT"] = tempFeeTable.Rows[0]["AMOUNT"].ToString();
                tempRow["CTL"] = tempFeeTable.Rows[0]["CTL"].ToString();
                tempRow["UCTL"] = tempFeeTable.Rows[0]["UCTL"].ToString();
                tempRow["EXCHANGERATE"] = tempFeeTable.Rows[0]["EXCHANGERATE"].ToString();
                tempCacheTable.Rows.Add(tempRow);

                Session[tempCacheName] = tempCacheTable;
                tempResult = GetSumFeeJson(tempCacheTable, 1, 1, false);
            }

            // Editing an amount also ticks the fee, so its order must appear in the
            // business-number cache.
            int tempExistCount = 0;
            for (int i = 0; i < tempBsnoTable.Rows.Count; i++)
            {
                if (tempBsnoTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                {
                    tempExistCount++;
                    break;
                }
            }
            if (tempExistCount == 0)
            {
                // GetOrderTable is called only when the order is missing, and its first row is
                // used.
                DataTable tempOrderInfo = GetOrderTable(strSearch, tempBSNO);

                DataRow tempRow = tempBsnoTable.NewRow();
                tempRow["BSNO"] = tempOrderInfo.Rows[0]["BSNO"].ToString();
                tempRow["CUSTOMERNAME"] = tempOrderInfo.Rows[0]["CUSTOMERNAME"].ToString();
                tempRow["CUSTNO"] = tempOrderInfo.Rows[0]["CUSTNO"].ToString();
                tempRow["MBLNO"] = tempOrderInfo.Rows[0]["MBLNO"].ToString();
                tempRow["HBLNO"] = tempOrderInfo.Rows[0]["HBLNO"].ToString();
                tempBsnoTable.Rows.Add(tempRow);

                Session[tempBsnoCacheName] = tempBsnoTable;
            }

            return tempResult;
        }

        //应收应付业务单修改获取费用信息
        private string GetInvoiceMakeOutEditFeeByGID(string tempSettlementID, string tempBSNO)
        {
            // Lists the fees attached to one invoice bill. ch_fee_do rows are joined to
            // ch_fee_invoice by BILLNO and to ch_fee by FEEID, with INVOICE as the invoiced amount
            // and UNINVOICE the remainder; a 500 fee with 200 invoiced shows 300.
            InvoiceDA invoiceDA = new InvoiceDA();

            string tempB = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + SafeSqlValue(tempBSNO) + "'";
            string tempSql = @" SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, 
 C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.INVOICE,0) as INVOICE,C.AMOUNT - ISNULL(C.INVOICE,0) as UNINVOICE,C.REMARK 
 FROM ch_fee_do as A INNER JOIN ch_fee_invoice as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempSettlementID + "' " + tempB;

            DataTable invoiceFeeInfoTable = new DataTable();
            invoiceFeeInfoTable = invoiceDA.GetExcuteSql(tempSql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < invoiceFeeInfoTable.Rows.Count; i++)
            {
                sb.Append("{id:\"" + invoiceFeeInfoTable.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < invoiceFeeInfoTable.Columns.Count; j++)
                {
                    if (j == invoiceFeeInfoTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + invoiceFeeInfoTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + invoiceFeeInfoTable.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == invoiceFeeInfoTable.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// Six untyped columns, which default to string; GetSumFeeJson stores each total as text in
        /// row 0.
        /// </summary>
        private DataTable CreateTotalTable()
        {
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("RECVRMB");
            tempTable.Columns.Add("RECVUSD");
            tempTable.Columns.Add("PAYRMB");
            tempTable.Columns.Add("PAYUSD");
            tempTable.Columns.Add("TOTALRMB");
            tempTable.Columns.Add("TOTALUSD");
            return tempTable;
        }

        /// <summary>
        /// Schema of the business-number cache; the check handlers copy these five fields from
        /// GetOrderTable.
        /// </summary>
        private DataTable CreateBsnoTable()
        {
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("BSNO");
            tempTable.Columns.Add("CUSTOMERNAME");
            tempTable.Columns.Add("CUSTNO");
            tempTable.Columns.Add("MBLNO");
            tempTable.Columns.Add("HBLNO");
            return tempTable;
        }

        /// <summary>
        /// Schema of the fee cache. Every column is a string, so amounts are stored as text and
        /// parsed again when the totals are summed.
        /// </summary>
        private DataTable CreateFeeTable()
        {
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("GID");
            tempTable.Columns.Add("BSNO");
            tempTable.Columns.Add("FEETYPE");
            tempTable.Columns.Add("CUSTOMERNAME");
            tempTable.Columns.Add("FEENAME");
            tempTable.Columns.Add("CURRENCY");
            tempTable.Columns.Add("AMOUNT");
            tempTable.Columns.Add("CTL");
            tempTable.Columns.Add("UCTL");
            tempTable.Columns.Add("EXCHANGERATE");
            return tempTable;
        }

        //搜索的委托全选
        private string CheckAllOrder(string tempSearch, string tempBSNOCacheName, string tempOrderCacheName, string tempTotalCacheName, string tempCheckType)
        {
            // Select-all for the order search. Ticking runs the same order query as
            // GetSeaeOrderBySearch and stores its rows as the business-number cache, then fetches
            // the open fees of those orders with the same filters into the fee cache and returns
            // totals with checkAll set. Unticking removes both caches and returns zeros.
            string tempResult = "";
            int tempBusiType = 0;
            // Only the exact value check selects everything; any other op clears the selection.
            if (tempCheckType == "check")
            {
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                string[] tempTiao = tempSearch.Split(',');
                string tempCondition = "";
                string tempCondition2 = "";
                string tempCondition3 = "";

                // Visibility follows the same do-type rules as the order search, including AND 1<
                // 0 when do is missing.
                if (strDoTypeName != null)
                {

                    if (strDoTypeName == "paysettle")
                    {
                        UserAuthorityManage paySettleAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                        if (paySettleAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempCondition3 = paySettleAuthorityManage.GetVisibleRangeSql(paySettleAuthorityManage.VisibleType, ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                        }
                    }
                    else if (strDoTypeName == "paysettleapp")
                    {
                        UserAuthorityManage paySettleAppAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                        if (paySettleAppAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempCondition3 = paySettleAppAuthorityManage.GetVisibleRangeSql(paySettleAppAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                        }
                    }
                    else if (strDoTypeName == "recvsettle")
                    {
                        UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                        if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempCondition3 = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                        }
                    }
                }
                else
                { tempCondition3 = " AND 1< 0 "; }


                // Keys are split between the fee subquery and the view exactly as in
                // GetSeaeOrderBySearch.
                for (int i = 0; i < tempTiao.Length; i++)
                {
                    string[] tempValue = tempTiao[i].Split(':');
                    if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                    {
                        switch (tempValue[0].Replace("\"", ""))
                        {
                            case "cus":
                                tempCondition += string.Format(" AND CUSTOMERNAME = '{0}' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "bno":
                                tempCondition2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", tempValue[1].Replace("\"", ""));
                                break;
                            case "bt":
                                tempCondition2 += string.Format(" AND ETD >= '{0}' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "et":
                                tempCondition2 += string.Format(" AND ETD <= '{0}' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "ves":
                                tempCondition2 += string.Format(" AND VESSEL LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "voy":
                                tempCondition2 += string.Format(" AND VOYNO LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "fnm":
                                if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    int tempTempStr = -1;
                                    try
                                    {
                                        tempTempStr = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                    }
                                    catch { }
                                    if (tempTempStr == -1)
                                    {
                                        tempCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                    }
                                }
                                break;
                            case "fty":
                                int tempIndex = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                if (tempIndex > 0)
                                {
                                    tempCondition += string.Format(" AND FEETYPE = {0}", tempIndex);
                                }
                                break;
                            case "cur":
                                int tempIndex2 = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                if (tempIndex2 == 1)
                                {
                                    tempCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (tempIndex2 == 2)
                                {
                                    tempCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;
                            case "bty":
                                tempBusiType = int.Parse(tempValue[1].Replace("\"", ""));
                                break;
                            case "amount1":
                                tempCondition += string.Format(" AND AMOUNT >= '{0}'", tempValue[1].Replace("\"", ""));
                                break;
                            case "amount2":
                                tempCondition += string.Format(" AND AMOUNT <= '{0}'", tempValue[1].Replace("\"", ""));
                                break;
                            default:
                                break;
                        }
                    }
                }

                FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
                DataTable orderInfoTable;
                string tempBsnoTable = "";
                // bty codes select the same OPLBNAME values as in the search.
                switch (tempBusiType)
                {
                    case 0:
                        tempBsnoTable = "";
                        break;
                    case 1:
                        tempBsnoTable = " and OPLBNAME='海运出口' ";
                        break;
                    case 2:
                        tempBsnoTable = " and OPLBNAME='海运进口' ";
                        break;
                    case 3:
                        tempBsnoTable = " and OPLBNAME='空运出口' ";
                        break;
                    case 4:
                        tempBsnoTable = " and OPLBNAME='空运进口' ";
                        break;
                    case 5:
                        tempBsnoTable = " and OPLBNAME='陆运托运' ";
                        break;
                    case 6:
                        tempBsnoTable = " and OPLBNAME='仓储费' ";
                        break;
                    case 7:
                        tempBsnoTable = " and OPLBNAME='仓储入库' ";
                        break;
                    case 8:
                        tempBsnoTable = " and OPLBNAME='仓储出库' ";
                        break;
                    case 9:
                        tempBsnoTable = " and OPLBNAME='陆运派车' ";
                        break;
                    case 10:
                        tempBsnoTable = " and OPLBNAME='进口贸易' ";
                        break;
                    case 11:
                        tempBsnoTable = " and OPLBNAME='报关业务' ";
                        break;
                }
                string tempSql = string.Format(@" SELECT BSNO,OPLBNAME,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE BSNO IN 
 (SELECT BSNO FROM ch_fee WHERE gid not in(select feeid from run_fee_do) and ((FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} ) {2}{3} ORDER BY CUSTOMERNAME DESC ", tempCondition, tempCondition3, tempCondition2, tempBsnoTable);
                // These rows keep OPLBNAME, CUSTOMNO and CUSTOMNO2, so this business-number cache
                // has more columns than one built by CreateBsnoTable.
                orderInfoTable = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];

                #region 加入Session
                StringBuilder tempBSNO = new StringBuilder();
                for (int i = 0; i < orderInfoTable.Rows.Count; i++)
                {
                    if (i == orderInfoTable.Rows.Count - 1)
                    {
                        tempBSNO.Append(orderInfoTable.Rows[i]["BSNO"].ToString());
                    }
                    else
                    {
                        tempBSNO.Append(orderInfoTable.Rows[i]["BSNO"].ToString() + ",");
                    }
                }
                if (Session[strBsnoCacheName] != null)
                {
                    Session[strBsnoCacheName] = orderInfoTable;
                }
                else
                {
                    Session[strBsnoCacheName] = orderInfoTable;
                }

                // The outer query applies the fee filters, and the nested copy of the order query
                // limits it to the business numbers just cached.
                string tempSql2 = string.Format(@" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as CTL,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as UCTL,REMARK FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE BSNO IN (SELECT BSNO FROM ch_fee WHERE gid not in(select feeid from run_fee_do) and ((FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} ) {2}{3}) ", tempCondition, tempCondition3, tempCondition2, tempBsnoTable);
                DataTable tempTempTable = feeSettlementDA.GetExcuteSql(tempSql2).Tables[0];

                if (Session[strOrderCacheName] != null)
                {
                    Session[strOrderCacheName] = tempTempTable;
                }
                else
                {
                    Session[strOrderCacheName] = tempTempTable;
                }
                // Type 1 with checkAll recomputes and stores totals over every fee just cached.
                tempResult = GetSumFeeJson(tempTempTable, 1, 1, true);
                #endregion 加入Session
            }
            else
            {
                DataTable tempBSNO = null;
                if (Session[strOrderCacheName] != null)
                {

                    Session.Remove(strOrderCacheName);

                }
                if (Session[strBsnoCacheName] != null)
                {
                    Session.Remove(strBsnoCacheName);
                }
                // A null table gives zero totals; this path does not clear the stored totals.
                tempResult = GetSumFeeJson(tempBSNO, 1, 2, true);
            }
            return tempResult;
        }

        //刷新费用委托列表
        private string RefreshOrder(string tempSearch, string tempBSNOCacheName, string tempOrderCacheName, string tempTotalCacheName, string tempCheckType)
        {


            // Rebuilds the order grid after a select-all change. For check it replays the
            // business-number cache as ticked rows; otherwise it runs the order search again and
            // returns unticked rows.
            DataTable tempBSNOTable = new DataTable();

            // Without a cache the table stays empty, so check returns an empty rows array.
            if (Session[tempBSNOCacheName] != null)
            {
                tempBSNOTable = (DataTable)Session[tempBSNOCacheName];
            }

            if (tempCheckType == "check")
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("{");
                sb.Append("rows:[");
                for (int i = 0; i < tempBSNOTable.Rows.Count; i++)
                {
                    // Column 0 is the id and the remaining columns are whatever the cache holds,
                    // so a cache from CheckAllOrder and one from GetOrderTable produce rows of
                    // different lengths.
                    sb.Append("{id:\"" + tempBSNOTable.Rows[i][0].ToString() + "\",");
                    sb.Append("data:[");
                    sb.Append("\"1\",");

                    for (int j = 1; j < tempBSNOTable.Columns.Count; j++)
                    {
                        if (j == tempBSNOTable.Columns.Count - 1)
                        {
                            sb.Append("\"" + tempBSNOTable.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            sb.Append("\"" + tempBSNOTable.Rows[i][j].ToString() + "\",");
                        }
                    }

                    if (i == tempBSNOTable.Rows.Count - 1)
                    {
                        sb.Append("]}");
                    }
                    else
                    {
                        sb.Append("]},");
                    }

                }
                sb.Append("]");
                sb.Append("}");
                return sb.ToString();
            }

            else
            {
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                string[] tempTiao = tempSearch.Split(',');
                string tempCondition = "";
                string tempCondition2 = "";
                string tempCondition3 = "";

                // Visibility and key parsing follow the rules of the order search.
                if (strDoTypeName != null)
                {
                    if (strDoTypeName == "paysettle")
                    {
                        UserAuthorityManage paySettleAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                        if (paySettleAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempCondition3 = paySettleAuthorityManage.GetVisibleRangeSql(paySettleAuthorityManage.VisibleType, ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                        }
                    }
                    else if (strDoTypeName == "paysettleapp")
                    {
                        UserAuthorityManage paySettleAppAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                        if (paySettleAppAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempCondition3 = paySettleAppAuthorityManage.GetVisibleRangeSql(paySettleAppAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                        }
                    }
                    else if (strDoTypeName == "recvsettle")
                    {
                        UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                        if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempCondition3 = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID, strbstype);
                        }
                    }
                }
                else
                { tempCondition3 = " AND 1< 0 "; }


                for (int i = 0; i < tempTiao.Length; i++)
                {
                    string[] tempValue = tempTiao[i].Split(':');
                    if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                    {
                        switch (tempValue[0].Replace("\"", ""))
                        {
                            case "cus":
                                tempCondition += string.Format(" AND CUSTOMERNAME = '{0}' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "bno":
                                tempCondition2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", tempValue[1].Replace("\"", ""));
                                break;
                            case "bt":
                                tempCondition2 += string.Format(" AND ETD >= '{0}' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "et":
                                tempCondition2 += string.Format(" AND ETD <= '{0}' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "ves":
                                tempCondition2 += string.Format(" AND VESSEL LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "voy":
                                tempCondition2 += string.Format(" AND VOYNO LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                break;
                            case "fnm":
                                if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    int tempTempStr = -1;
                                    try
                                    {
                                        tempTempStr = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                    }
                                    catch { }
                                    if (tempTempStr == -1)
                                    {
                                        tempCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                    }
                                }
                                break;
                            case "fty":
                                int tempIndex = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                if (tempIndex > 0)
                                {
                                    tempCondition += string.Format(" AND FEETYPE = {0}", tempIndex);
                                }
                                break;
                            case "cur":
                                int tempIndex2 = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                if (tempIndex2 == 1)
                                {
                                    tempCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (tempIndex2 == 2)
                                {
                                    tempCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;
                            case "amount1":
                                tempCondition += string.Format(" AND AMOUNT >= '{0}'", tempValue[1].Replace("\"", ""));
                                break;
                            case "amount2":
                                tempCondition += string.Format(" AND AMOUNT <= '{0}'", tempValue[1].Replace("\"", ""));
                                break;
                            default:
                                break;
                        }
                    }
                }

                FeeSettlementDA feeSettlementDA = new FeeSettlementDA();

                // Orders are limited to those with an open, unreserved fee that matches the fee
                // filters and visibility.
                string tempSql = string.Format(@" SELECT BSNO,OPLBNAME,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE BSNO IN (SELECT BSNO FROM ch_fee WHERE gid not in(select feeid from run_fee_do) and ((FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} ) {2} ORDER BY CUSTOMERNAME DESC ", tempCondition, tempCondition3, tempCondition2);
                DataTable tempOrderTable2 = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];

                StringBuilder sb = new StringBuilder();
                sb.Append("{");
                sb.Append("rows:[");
                for (int i = 0; i < tempOrderTable2.Rows.Count; i++)
                {
                    sb.Append("{id:\"" + tempOrderTable2.Rows[i][0].ToString() + "\",");
                    sb.Append("data:[");
                    sb.Append("\"0\",");

                    for (int j = 1; j < tempOrderTable2.Columns.Count; j++)
                    {
                        if (j == tempOrderTable2.Columns.Count - 1)
                        {
                            sb.Append("\"" + tempOrderTable2.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            sb.Append("\"" + tempOrderTable2.Rows[i][j].ToString() + "\",");
                        }
                    }

                    if (i == tempOrderTable2.Rows.Count - 1)
                    {
                        sb.Append("]}");
                    }
                    else
                    {
                        sb.Append("]},");
                    }

                }
                sb.Append("]");
                sb.Append("}");
                return sb.ToString();
            }
        }

        //获取空费用的委托信息
        private DataTable GetOrderTable(string tempSearch, string tempBSNO)
        {
            // Fetches order header rows from VW_Settlement for one business number under the
            // search and the user's visibility. Here fee-level filters collect in tempCondition2
            // and order-level ones in tempCondition, the reverse of the search methods. Callers
            // read only Rows[0].
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempTiao = tempSearch.Split(',');
            string tempCondition = "";
            string tempCondition2 = "";
            string tempCondition3 = "";

            if (strDoTypeName != null)
            {

                if (strDoTypeName == "paysettle")
                {
                    UserAuthorityManage paySettleAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                    if (paySettleAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        // Visibility is requested here without the business-type argument.
                        tempCondition3 = paySettleAuthorityManage.GetVisibleRangeSql(paySettleAuthorityManage.VisibleType, ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

                else if (strDoTypeName == "paysettleapp")
                {
                    UserAuthorityManage paySettleAppAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                    if (paySettleAppAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = paySettleAppAuthorityManage.GetVisibleRangeSql(paySettleAppAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

                else if (strDoTypeName == "recvsettle")
                {
                    UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                    if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

            }
            else
            { tempCondition3 = " AND 1< 0 "; }


            for (int i = 0; i < tempTiao.Length; i++)
            {
                string[] tempValue = tempTiao[i].Split(':');
                if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (tempValue[0].Replace("\"", ""))
                    {
                        case "cus":
                            // cus must equal the customer name exactly, as in the order search.
                            tempCondition2 += string.Format(" AND CUSTOMERNAME = '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "bno":
                            tempCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", tempValue[1].Replace("\"", ""));
                            break;
                        case "bt":
                            tempCondition += string.Format(" AND ETD >= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "et":
                            tempCondition += string.Format(" AND ETD <= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "ves":
                            tempCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "voy":
                            tempCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "fnm":
                            if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                            {
                                int tempTempStr = -1;
                                try
                                {
                                    tempTempStr = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                }
                                catch { }
                                if (tempTempStr == -1)
                                {
                                    tempCondition2 += string.Format(" AND FEENAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty":
                            int tempIndex = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex > 0)
                            {
                                tempCondition2 += string.Format(" AND FEETYPE = {0}", tempIndex);
                            }
                            break;
                        case "cur":
                            int tempIndex2 = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex2 == 1)
                            {
                                tempCondition2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempIndex2 == 2)
                            {
                                tempCondition2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // The BSNO filter is added only when the strBSNO field is set; without it every
            // matching order is returned and callers take the first.
            if (strBSNO != null)
            {
                tempCondition += string.Format(" AND BSNO = '{0}' ", SafeSqlValue(tempBSNO));
            }

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            // {0} filters the fee subquery, {1} adds visibility and {2} filters the view rows.
            string tempSql = string.Format(@" SELECT BSNO,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE BSNO IN 
 (SELECT BSNO FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8)) {0} {1} ) {2} ORDER BY CUSTOMERNAME DESC ", tempCondition2, tempCondition3, tempCondition);

            DataTable tempOrderTable2 = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];

            return tempOrderTable2;
        }

        //获取委托下费用信息
        private DataTable GetFeeByOrderBsnoTable(string tempSearch, string tempBSNO)
        {
            // Fetches the open fees (FEESTATUS 0 or 8) of one business number with CTL, UCTL and
            // EXCHANGERATE, the columns the check handlers copy into the fee cache.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempTiao = tempSearch.Split(',');
            string tempCondition = "";
            string tempCondition2 = "";
            string tempCondition3 = "";

            // The visibility fragment is computed by the same do-type rules as in GetOrderTable.
            if (strDoTypeName != null)
            {

                if (strDoTypeName == "paysettle")
                {
                    UserAuthorityManage paySettleAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettlementSearch");
                    if (paySettleAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = paySettleAuthorityManage.GetVisibleRangeSql(paySettleAuthorityManage.VisibleType, ModuleType.PAYSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

                else if (strDoTypeName == "paysettleapp")
                {
                    UserAuthorityManage paySettleAppAuthorityManage = new UserAuthorityManage(strUserID, "modPaySettleAppSearch");
                    if (paySettleAppAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = paySettleAppAuthorityManage.GetVisibleRangeSql(paySettleAppAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

                else if (strDoTypeName == "recvsettle")
                {
                    UserAuthorityManage recvSettleAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleSearch");
                    if (recvSettleAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempCondition3 = recvSettleAuthorityManage.GetVisibleRangeSql(recvSettleAuthorityManage.VisibleType, ModuleType.RECVSETTLESEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

            }
            else
            { tempCondition3 = " AND 1< 0 "; }


            for (int i = 0; i < tempTiao.Length; i++)
            {
                string[] tempValue = tempTiao[i].Split(':');
                if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (tempValue[0].Replace("\"", ""))
                    {
                        case "cus":
                            tempCondition2 += string.Format(" AND CUSTOMERNAME = '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "bno":
                            tempCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%')", tempValue[1].Replace("\"", ""));
                            break;
                        case "bt":
                            tempCondition += string.Format(" AND ETD >= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "et":
                            tempCondition += string.Format(" AND ETD <= '{0}' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "ves":
                            tempCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "voy":
                            tempCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                            break;
                        case "fnm":
                            if (!tempValue[1].Replace("\"", "").Trim().Equals(""))
                            {
                                int tempTempStr = -1;
                                try
                                {
                                    tempTempStr = int.Parse(tempValue[1].Replace("\"", "").Trim());
                                }
                                catch { }
                                if (tempTempStr == -1)
                                {
                                    tempCondition2 += string.Format(" AND FEENAME LIKE '%{0}%' ", tempValue[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty":
                            int tempIndex = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex > 0)
                            {
                                tempCondition2 += string.Format(" AND FEETYPE = {0}", tempIndex);
                            }
                            break;
                        case "cur":
                            int tempIndex2 = int.Parse(tempValue[1].Replace("\"", "").Trim());
                            if (tempIndex2 == 1)
                            {
                                tempCondition2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempIndex2 == 2)
                            {
                                tempCondition2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // The business-number filter is added only when the strBSNO field is set, as in
            // GetOrderTable.
            if (strBSNO != null)
            {
                tempCondition2 += string.Format(" AND BSNO = '{0}' ", SafeSqlValue(tempBSNO));
            }

            // Only tempCondition2 is placed in the query: the fee-level filters and the BSNO
            // equality. CTL uses the magnitude rule of GetSearchSql, so AMOUNT 800 with SETTLEMENT
            // 300 gives 500.
            string tempSql = string.Format(@" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as CTL,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as UCTL,EXCHANGERATE,REMARK 
 FROM ch_fee WHERE ((FEESTATUS = 0 OR FEESTATUS = 8)) {0} ", tempCondition2);

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable tempTable = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];
            return tempTable;
        }

        //通过费用ID获取费用信息
        private DataTable GetSimpleFeeByGID(string tempFeeGID)
        {
            // Fetches one fee by GID with the same columns and CTL rule as GetFeeByOrderBsnoTable,
            // without any FEESTATUS filter. The GID is placed between quotes as given; Page_Load
            // has already doubled its single quotes.
            DataTable tempTable = null;
            string tempSql = string.Format(@" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as CTL,(CASE WHEN ((case when AMOUNT<0 then (-AMOUNT) else AMOUNT end) > (case when SETTLEMENT<0 then (-SETTLEMENT) else SETTLEMENT end)) THEN AMOUNT - SETTLEMENT ELSE 0 END) as UCTL,EXCHANGERATE,REMARK 
 FROM ch_fee WHERE GID = '{0}' ", tempFeeGID);
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            tempTable = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];
            return tempTable;
        }

        #endregion Function
    }
}

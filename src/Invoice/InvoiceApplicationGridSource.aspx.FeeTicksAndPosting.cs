/*
 * Keeps a user's invoice selection in ASP.NET session state as DataTables: a fee table keyed by
 * GID, an order table keyed by BSNO, and a totals table, each stored under a cache name the caller
 * passes in. The three Excute methods handle check/uncheck of a whole order, a single fee, or all
 * fees of an order. Each may first run a range check, then fetch fresh rows from the database,
 * merge them into or remove them from the cached tables, and return summary JSON built by
 * GetSumFeeJson. ValidatePostInfo then checks the cached fees for a single customer, a single
 * currency and a line cap. PostInvoiceApplicationSession copies all three tables into a DataSet
 * under a post key, so selection must come before validation and posting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CalbeRo.EntityDA;
using CalbeRo.Authority;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        #region 方法
        /// <summary>
        /// 处理选中提单参数
        /// </summary>
        /// <param name="tempBSNO">提单号</param>
        /// <param name="tempCheckType">check/uncheck</param>
        /// <param name="tempCacheName">存储费用缓存名称</param>
        /// <param name="tempTotalCacheName">存储统计结果缓存名称</param>
        /// <returns>处理结果json</returns>
        private string ExcuteCheckOrder(string tempBSNO,string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName)
        {
            // Stays empty when the check type in the fee-cache branch is neither "check" nor
            // "uncheck"; that empty string is then returned.
            string tempExcuteResult = "";
            DataTable tempFeeSessionTable = null;
            int tempRangeResult = 0;
            // Only the "app" mode runs a range check here; every other value of strDoTypeName goes
            // straight to the selection logic.
            if (strDoTypeName == "app")
            {
                //目前仅发票申请选中订单需要新增权限判断
                UserAuthorityManage tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                // When the user has no operate type for the module, the range check is skipped and
                // tempRangeResult stays 0. That counts as denied below.
                if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    // A result of 1 is the only value that lets the selection go ahead; the
                    // order's BSNO is the record being checked against the settlement view.
                    tempRangeResult = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEAPPSEARCH, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                // On denial the caches are left untouched. The current fee selection, possibly
                // null, is summarised with -1 as the first flag and 0 as the action, so the page
                // can show the refusal alongside the existing totals.
                if (tempRangeResult != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempFeeSessionTable = (DataTable)Session[tempCacheName];
                    }
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, -1, 0, false);
                    return tempExcuteResult;
                }
            }
            // Two shapes follow: with a fee cache present, fees are merged or removed row by row;
            // without one, the fetched fee table becomes the cache as a whole.
            if (Session[tempCacheName] != null)
            {
                tempFeeSessionTable = (DataTable)Session[tempCacheName];
                int tempFeeRepeatTimes, tempFeeRepeatI;
                // The check type is compared after trimming and lower-casing, so " Check " and
                // "CHECK" both select this branch.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string tempBSNOSql = GetSearchSql(strSearch, "'" + tempBSNO + "'");
                    DataTable tempOrderSessionTable = null;
                    FeeDA tempFeeDA = new FeeDA();

                    // Fetches every fee of this order under the current search filter strSearch;
                    // these rows drive both the add and the remove paths.
                    DataTable tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                    //检查是否费用暂存表中包含选中的费用，并添加到费用暂存
                    if (tempFeeTable.Rows.Count > 0)
                    {
                        // Deduplicates by trimmed GID. Each fetched fee is appended only if no
                        // cached row already has that GID, so checking the same order twice leaves
                        // one copy of each fee.
                        for (int feeTableI = 0; feeTableI < tempFeeTable.Rows.Count; feeTableI++)
                        {
                            tempFeeRepeatTimes = 0;
                            tempFeeRepeatI = 0;
                            // Linear scan of the cached fees; the cost is rows fetched times rows
                            // cached for each request.
                            for (; tempFeeRepeatI < tempFeeSessionTable.Rows.Count; tempFeeRepeatI++) 
                            {
                                if (tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[feeTableI]["GID"].ToString().Trim()))
                                {
                                    tempFeeRepeatTimes++;
                                    break;
                                }
                            }
                            // Only new fees are added; fees already cached keep their earlier
                            // values and are not refreshed in this method.
                            if (tempFeeRepeatTimes == 0)
                            {
                                //新增此行费用到费用缓存Session
                                DataRow newFeeRow = tempFeeSessionTable.NewRow();
                                newFeeRow["GID"] = tempFeeTable.Rows[feeTableI]["GID"].ToString();
                                newFeeRow["BSNO"] = tempFeeTable.Rows[feeTableI]["BSNO"].ToString();
                                newFeeRow["FEETYPE"] = tempFeeTable.Rows[feeTableI]["FEETYPE"].ToString();
                                newFeeRow["CUSTOMERNAME"] = tempFeeTable.Rows[feeTableI]["CUSTOMERNAME"].ToString();
                                newFeeRow["FEENAME"] = tempFeeTable.Rows[feeTableI]["FEENAME"].ToString();
                                newFeeRow["CURRENCY"] = tempFeeTable.Rows[feeTableI]["CURRENCY"].ToString();
                                newFeeRow["AMOUNT"] = tempFeeTable.Rows[feeTableI]["AMOUNT"].ToString();
                                newFeeRow["CTL"] = tempFeeTable.Rows[feeTableI]["CTL"].ToString();
                                newFeeRow["UCTL"] = tempFeeTable.Rows[feeTableI]["UCTL"].ToString();
                                tempFeeSessionTable.Rows.Add(newFeeRow);
                            }
                        }
                        // Written back only when the order has fees; with zero fees the cache
                        // object is still the same session instance and is left as it was.
                        Session[tempCacheName] = tempFeeSessionTable;
                    }

                    //检查费用缓存中是否包含选中提单订单号，若no，则新增
                    if (Session[tempBsnoCacheName] != null)
                    {
                        tempOrderSessionTable = (DataTable)Session[tempBsnoCacheName];

                        for (int result = 0; result < tempOrderSessionTable.Rows.Count; result++)
                        {
                            // BSNO is compared without trimming here, unlike the trimmed GID
                            // comparison used for fees.
                            if (tempOrderSessionTable.Rows[result]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                // Only the first matching order row is removed, because the loop
                                // breaks after RemoveAt; removing and then breaking also avoids
                                // skipping a shifted row.
                                tempOrderSessionTable.Rows.RemoveAt(result);
                                break;
                            }
                        }

                        DataTable tempOrderInfoTable = GetOrderTable(strSearch, tempBSNO);
                        // Copies all seven order columns, including the two custom-number columns
                        // that the single-fee path does not set.
                        if (tempOrderInfoTable.Rows.Count > 0)
                        {
                            for (int op = 0; op < tempOrderInfoTable.Rows.Count; op++)
                            {
                                DataRow orderRow = tempOrderSessionTable.NewRow();
                                orderRow["BSNO"] = tempOrderInfoTable.Rows[op]["BSNO"].ToString();
                                orderRow["CUSTOMERNAME"] = tempOrderInfoTable.Rows[op]["CUSTOMERNAME"].ToString();
                                orderRow["CUSTNO"] = tempOrderInfoTable.Rows[op]["CUSTNO"].ToString();
                                orderRow["MBLNO"] = tempOrderInfoTable.Rows[op]["MBLNO"].ToString();
                                orderRow["HBLNO"] = tempOrderInfoTable.Rows[op]["HBLNO"].ToString();
                                orderRow["CUSTOMNO"] = tempOrderInfoTable.Rows[op]["CUSTOMNO"].ToString();
                                orderRow["CUSTOMNO2"] = tempOrderInfoTable.Rows[op]["CUSTOMNO2"].ToString();
                                tempOrderSessionTable.Rows.Add(orderRow);
                            }
                        }
                    }
                    else
                    {
                        // With no order cache yet, the freshly queried order table itself becomes
                        // the cache, with whatever schema GetOrderTable returns.
                        tempOrderSessionTable = GetOrderTable(strSearch, tempBSNO);
                    }
                    Session[strBsnoCacheName] = tempOrderSessionTable;

                    //计算所有已选中费用统计表
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 1, false);
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    DataTable tempOrderSessionTable;
                    DataTable tempFeeTable = null;
                    // Uncheck re-queries the order's fees instead of filtering the cache by BSNO,
                    // so only fees the current search still returns are removed.
                    tempFeeTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);

                    if (tempFeeTable.Rows.Count > 0)
                    {
                        // For each fetched fee at most one cached row with the same trimmed GID is
                        // removed; the break right after Remove keeps the loop index valid.
                        for (int feeTableI = 0; feeTableI < tempFeeTable.Rows.Count; feeTableI++)
                        {
                            tempFeeRepeatI = 0;
                            for (; tempFeeRepeatI < tempFeeSessionTable.Rows.Count; tempFeeRepeatI++) 
                            {
                                if (tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"].ToString().Trim().Equals(tempFeeTable.Rows[feeTableI]["GID"].ToString().Trim()))
                                {
                                    tempFeeSessionTable.Rows.Remove(tempFeeSessionTable.Rows[tempFeeRepeatI]);
                                    break;
                                }
                            }
                        }
                        Session[tempCacheName] = tempFeeSessionTable;
                    }

                    //检查费用缓存中是否包含选中提单订单号，若no，则移除
                    tempOrderSessionTable = null;
                    // The order row is removed whatever fees of that order might still be cached,
                    // unlike ExcuteCheckFee, which keeps the order while any of its fees remain.
                    if (Session[tempBsnoCacheName] != null)
                    {
                        tempOrderSessionTable = (DataTable)Session[tempBsnoCacheName];
                        for (int result = 0; result < tempOrderSessionTable.Rows.Count; result++)
                        {
                            if (tempOrderSessionTable.Rows[result]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                tempOrderSessionTable.Rows.RemoveAt(result);
                                break;
                            }
                        }
                        Session[tempBsnoCacheName] = tempOrderSessionTable;
                    }


                    //计算所有已选中费用统计表
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 2, false);
                }
            }
            else
            {
                // Reached when no fee cache exists yet; here the order cache uses the page-level
                // key strBsnoCacheName rather than the tempBsnoCacheName parameter.
                DataTable tempOrderSessionTable;
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    //检查费用缓存中是否包含选中提单订单号，若no，则新增

                    tempOrderSessionTable = null;
                    // An existing order cache is reused as is, without adding this order's row;
                    // only when none exists is it built from this order.
                    if (Session[strBsnoCacheName] != null)
                    {
                        tempOrderSessionTable = (DataTable)Session[strBsnoCacheName];
                    }
                    else
                    {
                        tempOrderSessionTable = GetOrderTable(strSearch, tempBSNO);
                        Session[strBsnoCacheName] = tempOrderSessionTable;
                    }
                    // The fee cache is created from exactly this order's fees, so the first
                    // checked order seeds the whole selection.
                    tempFeeSessionTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);
                    Session[tempCacheName] = tempFeeSessionTable;
                    //计算所有已选中费用统计表
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 1, false);
                }
                else
                {
                    // Any check type other than "check" lands here and is treated as uncheck,
                    // unlike the fee-cache branch, which needs the exact word "uncheck".
                    tempOrderSessionTable = null;
                    if (Session[strBsnoCacheName] != null)
                    {
                        tempOrderSessionTable = (DataTable)Session[strBsnoCacheName];
                    }
                    if (tempOrderSessionTable != null)
                    {
                        // Removes the first order row whose BSNO equals the argument exactly, then
                        // stores the table back.
                        for(int result=0;result<tempOrderSessionTable.Rows.Count;result++)
                        {
                            if(tempOrderSessionTable.Rows[result]["BSNO"].ToString().Equals(tempBSNO))
                            {
                                tempOrderSessionTable.Rows.RemoveAt(result);
                                break;
                            }
                        }
                        Session[strBsnoCacheName]=tempOrderSessionTable;
                    }
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 2, false);
                }
            }
            return tempExcuteResult;
        }


        /// <summary>
        /// 处理选中费用参数
        /// </summary>
        /// <param name="tempFeeID">gid</param>
        /// <param name="tempCheckType">check/uncheck</param>
        /// <param name="tempCacheName">存储费用缓存名称</param>
        /// <param name="tempTotalCacheName">存储统计结果缓存名称</param>
        /// <returns>处理结果json</returns>
        private string ExcuteCheckFee(string tempFeeID, string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName,string tempBSNO)
        {
            string tempExcuteResult = "";
            DataTable tempFeeSessionTable;
            DataTable tempBsnoSessionTable;
            DataTable tempTotalSessionTable;
            // Missing caches are replaced with empty tables from the Create* helpers, so the merge
            // loops below always have a schema to work with. These new tables only reach session
            // when the code below stores them.
            tempFeeSessionTable = (Session[tempCacheName] == null) ? CreateFeeTable() : (DataTable)Session[tempCacheName];
            tempBsnoSessionTable = (Session[tempBsnoCacheName] == null) ? CreateBsnoTable() : (DataTable)Session[tempBsnoCacheName];
            tempTotalSessionTable = (Session[tempTotalCacheName] == null) ? CreateTotalTable() : (DataTable)Session[tempTotalCacheName];

            int tempRangeResult = 0;
            // Both "app" and "import" modes run a range check here, each against its own module
            // name and ModuleType; other modes skip it.
            if (strDoTypeName == "app")
            {
                //目前仅发票申请选中订单需要新增权限判断
                UserAuthorityManage tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    // The record passed to the range check is the page-level strBSNO, not the
                    // tempBSNO parameter used for the order update below.
                    tempRangeResult = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEAPPSEARCH, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                // Denied or unchecked (result not 1): the selection is left alone and the current
                // fee cache is summarised with flag -1 and action 0.
                if (tempRangeResult != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempFeeSessionTable = (DataTable)Session[tempCacheName];
                    }
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, -1, 0, false);
                    return tempExcuteResult;
                }
            }
            else if (strDoTypeName == "import")
            {
                //目前仅发票导入明细选中订单需要新增权限判断
                UserAuthorityManage tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempRangeResult = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEIMPORT, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempRangeResult != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempFeeSessionTable = (DataTable)Session[tempCacheName];
                    }
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, -1, 0, false);
                    return tempExcuteResult;
                }
            }
            // Anything other than "check" (after trimming and lower-casing) takes the removal path
            // below.
            if (tempCheckType.Trim().ToLower().Equals("check"))
            {
                //检查并删除费用缓存中包含选中费用
                int tempFeeRepeatTimes, tempFeeRepeatI;
                // Looks the fee up by GID; normally one row, but every returned row is merged.
                DataTable tempFeeInfoTable = GetSimpleFeeByGID(tempFeeID);
                for (int addI = 0; addI < tempFeeInfoTable.Rows.Count; addI++)
                {
                    tempFeeRepeatTimes = 0;
                    tempFeeRepeatI = 0;
                    // Upsert by trimmed GID: a cached row with the same GID is overwritten field
                    // by field with fresh values, otherwise a new row is appended. Re-checking a
                    // fee therefore refreshes its amount and other columns.
                    for (; tempFeeRepeatI < tempFeeSessionTable.Rows.Count; tempFeeRepeatI++)
                    {
                        if (tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"].ToString().Trim().Equals(tempFeeInfoTable.Rows[addI]["GID"].ToString().Trim()))
                        {
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"] = tempFeeInfoTable.Rows[addI]["GID"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["BSNO"] = tempFeeInfoTable.Rows[addI]["BSNO"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["FEETYPE"] = tempFeeInfoTable.Rows[addI]["FEETYPE"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["CUSTOMERNAME"] = tempFeeInfoTable.Rows[addI]["CUSTOMERNAME"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["FEENAME"] = tempFeeInfoTable.Rows[addI]["FEENAME"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["CURRENCY"] = tempFeeInfoTable.Rows[addI]["CURRENCY"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["AMOUNT"] = tempFeeInfoTable.Rows[addI]["AMOUNT"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["CTL"] = tempFeeInfoTable.Rows[addI]["CTL"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["UCTL"] = tempFeeInfoTable.Rows[addI]["UCTL"].ToString();
                            // Marks the fee as found so the append below is skipped; break stops
                            // after the first match.
                            tempFeeRepeatTimes++;
                            break;
                        }
                    }
                    // Fee not yet cached, so it is appended with the same nine columns.
                    if (tempFeeRepeatTimes == 0)
                    {
                        //新增此行费用到费用缓存Session
                        DataRow newFeeRow = tempFeeSessionTable.NewRow();
                        newFeeRow["GID"] = tempFeeInfoTable.Rows[addI]["GID"].ToString();
                        newFeeRow["BSNO"] = tempFeeInfoTable.Rows[addI]["BSNO"].ToString();
                        newFeeRow["FEETYPE"] = tempFeeInfoTable.Rows[addI]["FEETYPE"].ToString();
                        newFeeRow["CUSTOMERNAME"] = tempFeeInfoTable.Rows[addI]["CUSTOMERNAME"].ToString();
                        newFeeRow["FEENAME"] = tempFeeInfoTable.Rows[addI]["FEENAME"].ToString();
                        newFeeRow["CURRENCY"] = tempFeeInfoTable.Rows[addI]["CURRENCY"].ToString();
                        newFeeRow["AMOUNT"] = tempFeeInfoTable.Rows[addI]["AMOUNT"].ToString();
                        newFeeRow["CTL"] = tempFeeInfoTable.Rows[addI]["CTL"].ToString();
                        newFeeRow["UCTL"] = tempFeeInfoTable.Rows[addI]["UCTL"].ToString();
                        tempFeeSessionTable.Rows.Add(newFeeRow);
                    }
                }

                //再次处理提单费用
                DataTable tempOrderInfoTable = GetOrderTable(strSearch, tempBSNO);
                int bsnoRepeatI = 0, bsnoRepeatTimes = 0;
                for (; bsnoRepeatI < tempBsnoSessionTable.Rows.Count; bsnoRepeatI++)
                {
                    // The cached BSNO is trimmed but the argument is not, so an argument with
                    // surrounding spaces never matches and a second row would be appended.
                    if (tempBsnoSessionTable.Rows[bsnoRepeatI]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        // Only five order columns are refreshed here; CUSTOMNO and CUSTOMNO2 are
                        // not set on this path.
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["BSNO"] = tempOrderInfoTable.Rows[0]["BSNO"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["CUSTOMERNAME"] = tempOrderInfoTable.Rows[0]["CUSTOMERNAME"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["CUSTNO"] = tempOrderInfoTable.Rows[0]["CUSTNO"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["MBLNO"] = tempOrderInfoTable.Rows[0]["MBLNO"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["HBLNO"] = tempOrderInfoTable.Rows[0]["HBLNO"].ToString();
                        bsnoRepeatTimes++;
                        break;
                    }
                }
                if (bsnoRepeatTimes == 0)
                {
                    //新增此行提单信息至提单缓存Session
                    DataRow newOrderRow = tempBsnoSessionTable.NewRow();

                    newOrderRow["BSNO"] = tempOrderInfoTable.Rows[0]["BSNO"].ToString();
                    newOrderRow["CUSTOMERNAME"] = tempOrderInfoTable.Rows[0]["CUSTOMERNAME"].ToString();
                    newOrderRow["CUSTNO"] = tempOrderInfoTable.Rows[0]["CUSTNO"].ToString();
                    newOrderRow["MBLNO"] = tempOrderInfoTable.Rows[0]["MBLNO"].ToString();
                    newOrderRow["HBLNO"] = tempOrderInfoTable.Rows[0]["HBLNO"].ToString();

                    tempBsnoSessionTable.Rows.Add(newOrderRow);
                }

                // Both caches are written back on every check, which also stores tables freshly
                // created by the Create* helpers.
                Session[tempBsnoCacheName] = tempBsnoSessionTable;
                Session[tempCacheName] = tempFeeSessionTable;

                //请求制作姐选中费用的统计表
                tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 1, false);
            }
            else
            {
                // Counts cached fees of the same order that survive the removal; if it stays 0 the
                // order row is dropped too.
                int tempBsnoNum = 0;
                //检查并删除费用缓存中包含选中费用
                int tempFeeRepeatI;
                DataTable tempFeeInfoTable = GetSimpleFeeByGID(tempFeeID);
                for (int addI = 0; addI < tempFeeInfoTable.Rows.Count; addI++)
                {
                    // The bound is kept in a variable and refreshed after each Remove, because
                    // removing shifts later rows down and shortens the table.
                    int iNumber = tempFeeSessionTable.Rows.Count;
                    tempFeeRepeatI = 0;
                    // Unlike the check path, this scan does not stop at the first match. Every
                    // cached row with the GID is removed, and every other row of the same order is
                    // counted.
                    for (; tempFeeRepeatI < iNumber; tempFeeRepeatI++)
                    {
                        if (tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"].ToString().Trim().Equals(tempFeeInfoTable.Rows[addI]["GID"].ToString().Trim()))
                        {
                            tempFeeSessionTable.Rows.Remove(tempFeeSessionTable.Rows[tempFeeRepeatI]);
                            // Steps the index back so the row that slid into this slot is examined
                            // on the next pass. Example: rows [A, A, B] with GID A: remove at 0,
                            // index back to -1 then 0, the second A is removed, then B is checked.
                            tempFeeRepeatI--;
                            iNumber = tempFeeSessionTable.Rows.Count;
                        }
                        else if (tempFeeSessionTable.Rows[tempFeeRepeatI]["BSNO"].ToString().Trim().Equals(tempBSNO))
                            {
                                tempBsnoNum++;
                        }
                    }
                }
                // Only zero matters; with several fetched fee rows the count can add up over
                // passes, but any positive value keeps the order.
                if (tempBsnoNum == 0)
                {
                    //若此订单对应费用都移除了，那么移除此订单
                    for (int bsnoRepeatI = 0; bsnoRepeatI < tempBsnoSessionTable.Rows.Count; bsnoRepeatI++)
                    {
                        if (tempBsnoSessionTable.Rows[bsnoRepeatI]["BSNO"].ToString().Trim().Equals(tempBSNO))
                        {
                            tempBsnoSessionTable.Rows.RemoveAt(bsnoRepeatI);
                            break;
                        }
                    }
                    // An empty order cache is removed from session rather than stored, so later
                    // reads see null instead of a table with no rows.
                    if (tempBsnoSessionTable.Rows.Count > 0)
                    {
                        Session[tempBsnoCacheName] = tempBsnoSessionTable;
                    }
                    else
                    {
                        Session.Remove(tempBsnoCacheName);
                    }
                }
                // Same rule for the fee cache: the key is removed once the last fee is unchecked.
                // The local table is still passed to GetSumFeeJson below.
                if (tempFeeSessionTable.Rows.Count > 0)
                {
                    Session[tempCacheName] = tempFeeSessionTable;
                }
                else
                {
                    Session.Remove(tempCacheName);
                }


                //请求制作姐选中费用的统计表
                tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 2, false);
            }
            return tempExcuteResult;
        }


        /// <summary>
        /// 处理选中所有查询结果的参数
        /// </summary>
        /// <param name="tempBSNO">提单号</param>
        /// <param name="tempCheckType">check/uncheck</param>
        /// <param name="tempCacheName">存储费用缓存名称</param>
        /// <param name="tempTotalCacheName">存储统计结果缓存名称</param>
        /// <returns>处理结果json</returns>
        private string ExcuteCheckAllFee(string tempBSNO,string tempCheckType, string tempCacheName, string tempBsnoCacheName, string tempTotalCacheName)
        {
            string tempExcuteResult = "";
            DataTable tempFeeSessionTable;
            DataTable tempBsnoSessionTable;
            DataTable tempTotalSessionTable;
            // Like ExcuteCheckFee, missing caches start as empty tables from the Create* helpers;
            // the totals table is loaded here but not changed.
            tempFeeSessionTable = (Session[tempCacheName] == null) ? CreateFeeTable() : (DataTable)Session[tempCacheName];
            tempBsnoSessionTable = (Session[tempBsnoCacheName] == null) ? CreateBsnoTable() : (DataTable)Session[tempBsnoCacheName];
            tempTotalSessionTable = (Session[tempTotalCacheName] == null) ? CreateTotalTable() : (DataTable)Session[tempTotalCacheName];

            int tempRangeResult = 0;
            if (strDoTypeName == "app")
            {
                //目前仅发票申请选中订单需要新增权限判断
                UserAuthorityManage tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    // Here the range check uses the tempBSNO argument, the order being
                    // bulk-selected.
                    tempRangeResult = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEAPPSEARCH, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempRangeResult != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempFeeSessionTable = (DataTable)Session[tempCacheName];
                    }
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, -1, 0, false);
                    return tempExcuteResult;
                }
            }
            else if (strDoTypeName == "import")
            {
                //目前仅发票导入明细选中订单需要新增权限判断
                UserAuthorityManage tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    tempRangeResult = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEIMPORT, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempBSNO, "", strUserID, "VW_Settlement");
                }
                if (tempRangeResult != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        tempFeeSessionTable = (DataTable)Session[tempCacheName];
                    }
                    tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, -1, 0, false);
                    return tempExcuteResult;
                }
            }
            if (tempCheckType.Trim().ToLower().Equals("check"))
            {
                //检查并删除费用缓存中包含选中提单对应的所有费用
                DataTable tempFeeInfoTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);

                int tempFeeRepeatI;

                for (int addI = 0; addI < tempFeeInfoTable.Rows.Count; addI++)
                {
                    int tempFeeRepeatTimes = 0;
                    tempFeeRepeatI = 0;
                    // Same GID upsert as the single-fee path: matching cached rows are refreshed
                    // with fresh values, and missing ones are appended after the scan.
                    for (; tempFeeRepeatI < tempFeeSessionTable.Rows.Count; tempFeeRepeatI++)
                    {
                        if (tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"].ToString().Trim().Equals(tempFeeInfoTable.Rows[addI]["GID"].ToString().Trim()))
                        {
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"] = tempFeeInfoTable.Rows[addI]["GID"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["BSNO"] = tempFeeInfoTable.Rows[addI]["BSNO"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["FEETYPE"] = tempFeeInfoTable.Rows[addI]["FEETYPE"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["CUSTOMERNAME"] = tempFeeInfoTable.Rows[addI]["CUSTOMERNAME"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["FEENAME"] = tempFeeInfoTable.Rows[addI]["FEENAME"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["CURRENCY"] = tempFeeInfoTable.Rows[addI]["CURRENCY"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["AMOUNT"] = tempFeeInfoTable.Rows[addI]["AMOUNT"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["CTL"] = tempFeeInfoTable.Rows[addI]["CTL"].ToString();
                            tempFeeSessionTable.Rows[tempFeeRepeatI]["UCTL"] = tempFeeInfoTable.Rows[addI]["UCTL"].ToString();
                            tempFeeRepeatTimes++;
                            break;
                        }
                    }
                    if (tempFeeRepeatTimes == 0)
                    {
                        //新增此行费用到费用缓存Session
                        DataRow newFeeRow = tempFeeSessionTable.NewRow();
                        newFeeRow["GID"] = tempFeeInfoTable.Rows[addI]["GID"].ToString();
                        newFeeRow["BSNO"] = tempFeeInfoTable.Rows[addI]["BSNO"].ToString();
                        newFeeRow["FEETYPE"] = tempFeeInfoTable.Rows[addI]["FEETYPE"].ToString();
                        newFeeRow["CUSTOMERNAME"] = tempFeeInfoTable.Rows[addI]["CUSTOMERNAME"].ToString();
                        newFeeRow["FEENAME"] = tempFeeInfoTable.Rows[addI]["FEENAME"].ToString();
                        newFeeRow["CURRENCY"] = tempFeeInfoTable.Rows[addI]["CURRENCY"].ToString();
                        newFeeRow["AMOUNT"] = tempFeeInfoTable.Rows[addI]["AMOUNT"].ToString();
                        newFeeRow["CTL"] = tempFeeInfoTable.Rows[addI]["CTL"].ToString();
                        newFeeRow["UCTL"] = tempFeeInfoTable.Rows[addI]["UCTL"].ToString();
                        tempFeeSessionTable.Rows.Add(newFeeRow);
                    }
                }

                //再次处理提单费用
                DataTable tempOrderInfoTable = GetOrderTable(strSearch, tempBSNO);
                int bsnoRepeatI = 0, bsnoRepeatTimes = 0;
                for (; bsnoRepeatI < tempBsnoSessionTable.Rows.Count; bsnoRepeatI++)
                {
                    // Trimmed cached BSNO compared with the untrimmed argument, as in
                    // ExcuteCheckFee.
                    if (tempBsnoSessionTable.Rows[bsnoRepeatI]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["BSNO"] = tempOrderInfoTable.Rows[0]["BSNO"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["CUSTOMERNAME"] = tempOrderInfoTable.Rows[0]["CUSTOMERNAME"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["CUSTNO"] = tempOrderInfoTable.Rows[0]["CUSTNO"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["MBLNO"] = tempOrderInfoTable.Rows[0]["MBLNO"].ToString();
                        tempBsnoSessionTable.Rows[bsnoRepeatI]["HBLNO"] = tempOrderInfoTable.Rows[0]["HBLNO"].ToString();
                        bsnoRepeatTimes++;
                        break;
                    }
                }
                if (bsnoRepeatTimes == 0)
                {
                    //新增此行提单信息至提单缓存Session
                    DataRow newOrderRow = tempBsnoSessionTable.NewRow();

                    newOrderRow["BSNO"] = tempOrderInfoTable.Rows[0]["BSNO"].ToString();
                    newOrderRow["CUSTOMERNAME"] = tempOrderInfoTable.Rows[0]["CUSTOMERNAME"].ToString();
                    newOrderRow["CUSTNO"] = tempOrderInfoTable.Rows[0]["CUSTNO"].ToString();
                    newOrderRow["MBLNO"] = tempOrderInfoTable.Rows[0]["MBLNO"].ToString();
                    newOrderRow["HBLNO"] = tempOrderInfoTable.Rows[0]["HBLNO"].ToString();

                    tempBsnoSessionTable.Rows.Add(newOrderRow);
                }

                // Both caches are stored even when the order has no fees, so an empty fee table
                // can end up in session on this path.
                Session[tempBsnoCacheName] = tempBsnoSessionTable;
                Session[tempCacheName] = tempFeeSessionTable;

                //请求制作姐选中费用的统计表
                tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 1, false);
            }
            else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
            {
                //检查并删除费用缓存中包含对应提单的费用
                DataTable tempFeeInfoTable = GetFeeByOrderBsnoTable(strSearch, tempBSNO);

                int tempFeeRepeatI;
                for (int addI = 0; addI < tempFeeInfoTable.Rows.Count; addI++)
                {
                    tempFeeRepeatI = 0;
                    // Removes at most one cached row per fetched GID; the break right after Remove
                    // keeps the index valid.
                    for (; tempFeeRepeatI < tempFeeSessionTable.Rows.Count; tempFeeRepeatI++)
                    {
                        if (tempFeeSessionTable.Rows[tempFeeRepeatI]["GID"].ToString().Trim().Equals(tempFeeInfoTable.Rows[addI]["GID"].ToString().Trim()))
                        {
                            tempFeeSessionTable.Rows.Remove(tempFeeSessionTable.Rows[tempFeeRepeatI]);
                            break;
                        }
                    }
                }

                //若此订单对应费用都移除了，那么移除此订单
                for (int bsnoRepeatI = 0; bsnoRepeatI < tempBsnoSessionTable.Rows.Count; bsnoRepeatI++)
                {
                    if (tempBsnoSessionTable.Rows[bsnoRepeatI]["BSNO"].ToString().Trim().Equals(tempBSNO))
                    {
                        tempBsnoSessionTable.Rows.RemoveAt(bsnoRepeatI);
                        break;
                    }
                }
                // Empty tables are removed from session rather than stored, matching
                // ExcuteCheckFee.
                if (tempBsnoSessionTable.Rows.Count > 0)
                {
                    Session[tempBsnoCacheName] = tempBsnoSessionTable;
                }
                else
                {
                    Session.Remove(tempBsnoCacheName);
                }

                if (tempFeeSessionTable.Rows.Count > 0)
                {
                    Session[tempCacheName] = tempFeeSessionTable;
                }
                else
                {
                    Session.Remove(tempCacheName);
                }

                //请求制作姐选中费用的统计表
                tempExcuteResult = GetSumFeeJson(tempFeeSessionTable, 1, 2, false);
            }
            return tempExcuteResult;
        }

        /// <summary>
        /// 验证Session合法性,Session有数据后，传送数据
        /// </summary>
        /// <param name="tempCacheName">存储费用缓存名称</param>
        /// <returns>处理结果json</returns>
        private string ValidatePostInfo(string tempCacheName)
        {
            string tempExcuteResult = "";
            // Without a fee cache, every flag is -2, which lets the page tell "nothing selected"
            // apart from a real validation result.
            if (Session[tempCacheName] != null)
            {
                DataTable tempFeeSessionTable = (DataTable)Session[tempCacheName];
                // Customer check gives 0 for all the same, 1 for different and -1 for no rows; the
                // currency check does the same against the page currency strCurrency.
                int tempDifferentCustomerResult = this.IsDifferentCustomer(tempFeeSessionTable);
                int tempDifferentCurrencyResult = this.IsDifferentCurrency(tempFeeSessionTable, strCurrency);

                // The invoice config is fetched as an object and cast to a list of config
                // entities; a different stored type would throw InvalidCastException here.
                object tempConfigInfo = CalbeRo.ConfigManager.ConfigManager.Instance().GetConfigInfo(CalbeRo.ConfigManager.ConfigType.INVOICECONFIG);
                IList<CalbeRo.Models.InvoiceConfigEntity> tempConfigList = new List<CalbeRo.Models.InvoiceConfigEntity>();
                tempConfigList = (IList<CalbeRo.Models.InvoiceConfigEntity>)tempConfigInfo;

                int tempIsMaxLineResult = 0;
                int tempMaxLine = 0;

                if (tempConfigList.Count > 0)
                {
                    // The first entry whose name lower-cases to "maxline" sets the cap; int.Parse
                    // throws on a non-numeric value.
                    foreach (CalbeRo.Models.InvoiceConfigEntity invoiceEntity in tempConfigList)
                    {
                        if (invoiceEntity.ItemName.ToLower().Equals("maxline"))
                        {
                            tempMaxLine = int.Parse(invoiceEntity.ItemValue);
                            break;
                        }
                    }
                }
                // A cap of 0 or below, including no maxline entry, means no limit.
                if (tempMaxLine > 0)
                {
                    // Exceeding means strictly more rows than the cap. Example: maxline 20 with 20
                    // cached fees gives 0, with 21 gives 1.
                    if (tempFeeSessionTable.Rows.Count > tempMaxLine)
                    {
                        tempIsMaxLineResult = 1;
                    }
                    else
                    {
                        tempIsMaxLineResult = 0;
                    }
                }
                else
                {
                    tempIsMaxLineResult = 0;
                }

                // The cap itself is returned too, so the page can show the limit next to the flag.
                tempExcuteResult = GetValidateResult(tempDifferentCustomerResult, tempDifferentCurrencyResult, tempIsMaxLineResult, tempMaxLine);
            }
            else
            {
                tempExcuteResult = GetValidateResult(-2, -2, -2, -2);
            }
            return tempExcuteResult;
        }


        /// <summary>
        /// 验证返回结果格式,json
        /// </summary>
        /// <param name="tempIsDiffCust">是否存在不同客户</param>
        /// <param name="tempIsDiffCurr">是否存在不同币种</param>
        /// <param name="tempIsMaxLine">是否 > maxline</param>
        /// <param name="tempMaxLine">最大上限行数</param>
        /// <returns>json</returns>
        private string GetValidateResult(int tempIsDiffCust, int tempIsDiffCurr, int tempIsMaxLine, int tempMaxLine)
        {
            // Builds JSON by hand with no escaping, which works only because every value is an
            // int. Example: (0, 1, 0, 20) gives
            // {"validates":[{"diffcust":0,"diffcurr":1,"ismaxline":0,"maxline":20}]}.
            System.Text.StringBuilder tempStrBuilder = new System.Text.StringBuilder();
            tempStrBuilder.Append("{");
            tempStrBuilder.Append("\"validates\":");
            tempStrBuilder.Append("[");
            tempStrBuilder.Append("{");
            tempStrBuilder.Append("\"diffcust\":" + tempIsDiffCust.ToString() + ",");
            tempStrBuilder.Append("\"diffcurr\":" + tempIsDiffCurr.ToString() + ",");
            tempStrBuilder.Append("\"ismaxline\":" + tempIsMaxLine.ToString() + ",");
            tempStrBuilder.Append("\"maxline\":" + tempMaxLine.ToString());
            tempStrBuilder.Append("}");
            tempStrBuilder.Append("]");
            tempStrBuilder.Append("}");
            return tempStrBuilder.ToString();
        }
        
        #region 传送选中数据
        /// <summary>
        /// 将暂存表FeeTable复制为DataSet保存到Session
        /// </summary>
        /// <param name="tempPostSessionName"></param>
        /// <returns></returns>
        private string PostInvoiceApplicationSession(string tempPostSessionName, string tempBsnoCacheName, string tempCacheName, string tempTotalCacheName)
        {
            string tempExcuteResult = "";
            DataTable tempOrderSessionTable = null;
            DataTable tempFeeSessionTable = null;
            DataTable tempTotalSessionTable = null;

            // Each table is read only if its session key exists; the totals table is only read in
            // this code, never written.
            if (Session[tempBsnoCacheName] != null)
            {
                tempOrderSessionTable = (DataTable)Session[tempBsnoCacheName];
            }
            if (Session[tempCacheName] != null)
            {
                tempFeeSessionTable = (DataTable)Session[tempCacheName];
            }
            if (Session[tempTotalCacheName] != null)
            {
                tempTotalSessionTable = (DataTable)Session[tempTotalCacheName];
            }

            // Posting needs all three tables; if any one is missing, nothing is written and the
            // SESSIONFAILURE code "-4" is returned.
            if (tempOrderSessionTable != null && tempFeeSessionTable != null && tempTotalSessionTable != null)
            {
                DataSet tempPostDataSet = new DataSet();
                // The order table keeps its own TableName in the DataSet, while the other two get
                // fixed names below.
                tempPostDataSet.Tables.Add(tempOrderSessionTable.Copy());

                // The name is set on the session table itself before copying, and the copy carries
                // it. Readers of the posted DataSet can then find the fee and total tables by
                // name.
                tempFeeSessionTable.TableName = "feeTableCopy";
                // A copy is added rather than the session table, which keeps the session table
                // outside the DataSet; later selection changes therefore do not alter what was
                // posted.
                tempPostDataSet.Tables.Add(tempFeeSessionTable.Copy());

                tempTotalSessionTable.TableName = "totalTableCopy";
                tempPostDataSet.Tables.Add(tempTotalSessionTable.Copy());

                // The posted DataSet replaces anything already stored under the post key.
                Session[tempPostSessionName] = tempPostDataSet;

                tempExcuteResult = GetPostResult(PostNoticeType.POSTSUCCESS);
            }
            else
            {
                tempExcuteResult = GetPostResult(PostNoticeType.SESSIONFAILURE);
            }
            return tempExcuteResult;
        }


        /// <summary>
        /// 获取传送结果种类对应的前台txtPostFlag的值
        /// </summary>
        /// <param name="tempPostNoticeType">传送结果种类</param>
        /// <returns>txtPostFlag值</returns>
        private string GetPostResult(PostNoticeType tempPostNoticeType)
        {
            string tempExcuteResult = "";
            // Maps each outcome to the value sent back for txtPostFlag: negative codes for the
            // failure kinds, "1" for success. An enum value not listed here yields an empty
            // string.
            switch (tempPostNoticeType)
            {
                case PostNoticeType.DIFFCUSTOMER:
                    tempExcuteResult = "-1";
                    break;
                case PostNoticeType.DIFFCURRENCY:
                    tempExcuteResult = "-2";
                    break;
                case PostNoticeType.BEYONDMAXLINE:
                    tempExcuteResult = "-3";
                    break;
                case PostNoticeType.SESSIONFAILURE:
                    tempExcuteResult = "-4";
                    break;
                case PostNoticeType.POSTSUCCESS:
                    tempExcuteResult = "1";
                    break;
            }
            return tempExcuteResult;
        }
        #endregion


        #region 判断费用是否合法
        /// <summary>
        /// 判断费用账目客户客户是否相同
        /// </summary>
        /// <param name="tempDataTable">费用暂存表</param>
        /// <returns>0相同1不相同-1无费用</returns>
        private int IsDifferentCustomer(DataTable tempDataTable)
        {
            int tempResult = 0;
            // With no rows the result is -1, which is kept apart from the 0/1 answers.
            if (tempDataTable.Rows.Count > 0)
            {
                // Every other row is compared with the first row's trimmed customer name,
                // case-sensitively; the first mismatch sets the result to 1 and stops the scan.
                string tempFirstCustomer = tempDataTable.Rows[0]["CUSTOMERNAME"].ToString().Trim();
                int tempDiffCustCount = 0;
                for (int diffCustI = 1; diffCustI < tempDataTable.Rows.Count; diffCustI++)
                {
                    if (!tempDataTable.Rows[diffCustI]["CUSTOMERNAME"].ToString().Trim().Equals(tempFirstCustomer))
                    {
                        tempDiffCustCount++;
                        break;
                    }
                }
                if (tempDiffCustCount > 0)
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

        /// <summary>
        /// 判断费用账目客户币种是否相同
        /// </summary>
        /// <param name="tempDataTable">费用暂存表</param>
        /// <returns>0相同1不相同-1无费用</returns>
        private int IsDifferentCurrency(DataTable tempDataTable, string tempCurrency)
        {
            int tempResult = 0;
            if (tempDataTable.Rows.Count > 0)
            {
                // The first row's currency is trimmed but not upper-cased, then compared with
                // tempCurrency exactly; a mismatch there gives 1 without scanning the rest.
                string tempFirstCurrency = tempDataTable.Rows[0]["CURRENCY"].ToString().Trim();
                int tempDiffCurrCount = 0;
                if (tempFirstCurrency != tempCurrency)
                {
                    tempDiffCurrCount++;
                }
                else
                {
                    // Later rows are trimmed and upper-cased, then must equal both the first row's
                    // currency and tempCurrency. Example: target "USD" with rows "USD" and " usd "
                    // gives 0; if the first row is "usd", it fails the exact check and gives 1.
                    for (int diffCurrI = 1; diffCurrI < tempDataTable.Rows.Count; diffCurrI++)
                    {
                        if (!tempDataTable.Rows[diffCurrI]["CURRENCY"].ToString().Trim().ToUpper().Equals(tempFirstCurrency))
                        {
                            tempDiffCurrCount++;
                            break;
                        }
                        if (!tempDataTable.Rows[diffCurrI]["CURRENCY"].ToString().Trim().ToUpper().Equals(tempCurrency))
                        {
                            tempDiffCurrCount++;
                            break;
                        }
                    }
                }
                // Any mismatch counted above gives 1; otherwise 0. An empty table gives -1 in the
                // else branch.
                if (tempDiffCurrCount > 0)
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
        #endregion
        #endregion

        /// <summary>
        /// Rounds to digit decimal places by scaling, adding 0.5 and flooring, so halves round
        /// toward positive infinity. Example: 1.25 with digit 1 gives 12.5 + 0.5 = 13, then 1.3;
        /// -1.25 gives -12.5 + 0.5 = -12, then -1.2. Binary representation can make a value that
        /// looks like a half fall just below it.
        /// </summary>
        public double C1Round(double value, int digit)
        {
            double temp10n = Math.Pow(10, digit);
            double temp = value * temp10n;
            temp += 0.5;
            return Math.Floor(temp) / temp10n;

        }
    }
}

/*
 * Builds the SQL filters, counts and grid payloads behind the invoice and invoice-application
 * grids, and carries out the invoice and application actions. Search criteria arrive in the page
 * field strSearch as a loosely JSON-shaped string. They are flattened into key/value pairs and
 * turned into AND clauses. A visibility clause from UserAuthorityManage is appended to limit the
 * rows to what the current user may see. Detail and lookup methods run one query through a
 * data-access object and hand-build a JavaScript object string for the client grid. The action
 * methods (print, void, delete, post) follow one pattern: load the entity, check the user's
 * operate range, then map each outcome to an integer status code. ChangeFeeCstl keeps working fee
 * and BSNO tables in Session between requests, under keys the caller supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Mvc;
using System.Web.Services;
using Newtonsoft.Json;

using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using CalbeRo.Authority;

namespace CalbeRo.Invoice
{
    /// <summary>
    /// 发票作业
    /// </summary>
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. A null input is returned as null. LIKE wildcards such as % and _
        /// are left untouched, so they still act as wildcards where the result is used in a LIKE
        /// pattern.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 获得开票作业页数
        /// <summary>
        /// 获得开票作业页数
        /// </summary>
        /// <returns>开票作业数量</returns>
        private int GetMakeOutListPage()
        {
            // Returns the raw number of matching ch_fee_invoice rows from a COUNT(*) query, not a
            // number of pages.
            InvoiceDA invoicedal = new InvoiceDA();
            string searchSql = "";
            // A null or blank search string adds no filter, so the count covers every row the
            // visibility clause allows.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    //过滤字符串当中的{[]}
                    string inputPara = strSearch;
                    // Removing the brackets flattens input such as {"cus":"abc","no":"123"} into
                    // "cus":"abc","no":"123". The comma split then yields one segment per pair.
                    inputPara = inputPara.Replace("{", "");
                    inputPara = inputPara.Replace("}", "");
                    inputPara = inputPara.Replace("[", "");
                    inputPara = inputPara.Replace("]", "");

                    //将‘,’作为分割符将字符串分割成key-value对
                    string[] sArray = inputPara.Split(',');
                    for (int index = 0; index < sArray.Length; index++)
                    {
                        // Each segment splits on ':' into a key and a value, with quotes stripped
                        // later. Only the text between the first and second colon is used as the
                        // value, and a segment with no colon has no index 1 and throws. A value
                        // that contains a comma is cut into separate segments.
                        string[] sArrayChild = sArray[index].Split(':');
                        //不对空的查询值做处理
                        if (!sArrayChild[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Keys that are not listed here are ignored silently. Each recognised
                            // key appends one AND clause, so repeating a key stacks its
                            // conditions.
                            switch (sArrayChild[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Style 20 turns APPLYTIME into yyyy-mm-dd text, and char(10)
                                    // keeps only the date part. The bound is therefore compared as
                                    // text, and it only orders correctly when the client sends the
                                    // same zero-padded format. Both time bounds are inclusive.
                                    searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    searchSql += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    // The same escaped value is substituted into all three {0}
                                    // slots, so a single term matches the bill number, the invoice
                                    // number or the MBL number.
                                    searchSql += string.Format(" AND (A.BILLNO LIKE '%{0}%' OR A.INVOICENO LIKE '%{0}%' OR A.MBLNO LIKE '%{0}%') ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "amount1":
                                    // The amount1 and amount2 bounds are inclusive and are written
                                    // as quoted literals. The database has to convert them to
                                    // compare them with AMOUNT.
                                    searchSql += string.Format(" AND A.AMOUNT >= '{0}'", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "amount2":
                                    searchSql += string.Format(" AND A.AMOUNT <= '{0}'", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }


            string rangorsql = "";
            // The visibility clause is only built when the user holds some authority on this
            // module. It is appended verbatim after the WHERE clause, so it has to be empty or
            // start with a connector such as AND.
            UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceManagement");
            if (UAM.OperateType != AuthorityType.NULL)
            {
                //2012-10-30修改部门权限
                rangorsql = UAM.GetVisibleRangeSql(UAM.VisibleType, ModuleType.INVOICEMAKEOUT, strShowName,
                    strCompanyID,
                    strDeptName, strUserID);
            }


            // WHERE 1>0 is always true, so every appended clause can begin with AND without
            // tracking whether it is the first. The user joins are LEFT joins, so invoices with no
            // matching applicant or operator are still counted.
            string makoutcountsql =
                "select count(*) FROM ch_fee_invoice as A LEFT JOIN [user] as B ON A.APPLICANT = B.GID LEFT JOIN [user] as C ON A.OPERATOR = C.GID WHERE 1>0 " +
                rangorsql + searchSql;
            // The count comes from the first cell of the first table and is parsed back from its
            // string form.
            int makeoutcount = int.Parse(invoicedal.GetExcuteSql(makoutcountsql).Tables[0].Rows[0][0].ToString());

            return makeoutcount;

        }
        #endregion

        #region 根据发票GID查询明细HTML字符串
        /// <summary>
        /// 根据发票GID查询明细HTML字符串
        /// </summary>
        /// <param name="tempInvoiceGID">发票GID</param>
        /// <returns>HTML字符串</returns>
        private string GetInvoiceMakeOutEditFeeByGID(string tempInvoiceGID, string tempBSNO)
        {
            // Returns the fee lines behind one invoice as the grid's rows object. Both SQL
            // branches yield 13 columns in the same order, so the client layout does not depend on
            // which branch ran.
            InvoiceDA invoicedal = new InvoiceDA();

            // The BSNO restriction is only added for a non-blank tempBSNO. A null tempBSNO throws
            // on Trim here, before any query runs.
            string bsnosql = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + SqlEscape(tempBSNO) + "'";

            string sql = "";
            // The trimmed, case-insensitive value handmakeout selects the manual branch. That
            // branch reaches ch_fee through the invoice's own FEEID and ignores the BSNO filter.
            if (tempBSNO.Trim().ToLower().Equals("handmakeout"))
            {
                // For manual invoices the columns are synthesised: the type is always '收',
                // quantity and exchange rate are 1, the invoiced amount equals DOAMOUNT and the
                // uninvoiced amount is 0.
                sql = " SELECT B.GID,'收',B.FEENAME,A.CUSTOMERNAME,'',"
                    + "B.DOAMOUNT,1,B.DOAMOUNT,A.CURRENCY,1,B.DOAMOUNT,0,C.REMARK "
                    + " FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO "
                    + " INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE A.GID = '" + SqlEscape(tempInvoiceGID) + "' ";
            }
            else
            {
                // FEETYPE 1 shows as '收' and every other value as '付'. UNINVOICE is AMOUNT minus
                // the invoiced amount, with null counted as 0; for example, AMOUNT 500 with
                // INVOICE null gives INVOICE 0 and UNINVOICE 500.
                sql = " SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, "
                  + " C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.INVOICE,0) as INVOICE,C.AMOUNT - ISNULL(C.INVOICE,0) as UNINVOICE,C.REMARK "
                  + " FROM ch_fee_do as A INNER JOIN ch_fee_invoice as B ON A.BILLNO = B.BILLNO "
                  + " INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + SqlEscape(tempInvoiceGID) + "' " + bsnosql + " ";
            }

            DataTable dt = new DataTable();
            dt = invoicedal.GetExcuteSql(sql).Tables[0];
            StringBuilder sb = new StringBuilder();
            // The output is a JavaScript object literal with unquoted keys,
            // {rows:[{id:"...",data:[...]}]}, rather than strict JSON. A query that returns no
            // rows produces {rows:[]}.
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0, the fee GID, becomes the row id, and JavaScriptStringEncode escapes
                // quotes and backslashes so they cannot end the string literal.
                sb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                sb.Append("data:[");
                // A literal "0" takes the place of the GID column, so data still has one entry per
                // query column. With 13 columns, that is "0" followed by 12 values.
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // A comma is written after every value except the last one, and the same rule
                    // separates rows, so no trailing comma is produced.
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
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

        #region 根据申请单GID查询明细HTML字符串
        /// <summary>
        /// 根据申请单GID查询明细HTML字符串
        /// </summary>
        /// <param name="tempInvoiceAppGID">申请单GID</param>
        /// <returns>HTML字符串</returns>
        private string GetInvoiceApplicationEditFeeByGID(string tempInvoiceAppGID, string tempBSNO)
        {

            // Builds the same rows object as the invoice version, but for an invoice application.
            // Applied amounts are read from ORDERINVOICE, and only ch_fee_do links with CATEGORY =
            // 6 are included.
            InvoiceDA invoicedal = new InvoiceDA();

            // As in the invoice version, a blank BSNO adds no filter, and a null BSNO throws on
            // Trim.
            string bsnosql = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + SqlEscape(tempBSNO) + "'";
            // UNORDERINVOICE is AMOUNT minus ORDERINVOICE, with null counted as 0. For example,
            // AMOUNT 800 with ORDERINVOICE 300 gives 500.
            string sql = " SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, "
                    + " C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERINVOICE,0) as ORDERINVOICE,C.AMOUNT - ISNULL(C.ORDERINVOICE,0) as UNORDERINVOICE,C.REMARK "
                    + " FROM ch_fee_do as A INNER JOIN ch_fee_invoiceapplication as B ON A.BILLNO = B.BILLNO "
                    + " INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + SqlEscape(tempInvoiceAppGID) + "' " + bsnosql + " AND A.CATEGORY = 6 ";

            DataTable dt = new DataTable();
            dt = invoicedal.GetExcuteSql(sql).Tables[0];
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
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

        #region 单个折让后更新Session
        /// <summary>
        /// Sets the CTL and UCTL values of one fee in the session fee table, adding the fee first
        /// if it is not there. It also makes sure the fee's BSNO is present in the session BSNO
        /// table. The result is the summary string from GetSumFeeJson, computed from the fee table
        /// only.
        /// </summary>
        private string ChangeFeeCstl(string tempCacheName, string tempFeeID, decimal tempCSTL, decimal tempUSTL, string tempBsnoCacheName, string tempTotalCacheName, string tempBSNO)
        {

            string jsonString = "";
            DataTable dt_Fees;
            DataTable dt_Bsno;
            DataTable dt_Total;
            #region 获得缓存信息
            // A missing session entry starts from an empty table of the expected shape. That table
            // only reaches Session when it is stored back further down.
            if (Session[tempCacheName] == null)
            {
                dt_Fees = CreateFeeTable();
            }
            else
            {
                dt_Fees = (DataTable)Session[tempCacheName];
            }
            if (Session[tempBsnoCacheName] == null)
            {
                dt_Bsno = CreateBsnoTable();
            }
            else
            {
                dt_Bsno = (DataTable)Session[tempBsnoCacheName];
            }
            if (Session[tempTotalCacheName] == null)
            {
                dt_Total = CreateTotalTable();
            }
            else
            {
                dt_Total = (DataTable)Session[tempTotalCacheName];
            }
            #endregion

            #region 权限
            // isright has to be exactly 1 for the change to go ahead. For "app" and "import", any
            // other value, including 0 when the user has no authority, returns the current summary
            // without touching the tables. The range check uses the page field strBSNO, not the
            // tempBSNO argument.
            int isright = 0;
            if (strDoTypeName == "app")
            {
                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceAppSearch");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    isright = UAM.CheckOperateRange(ModuleType.INVOICEAPPSEARCH, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, this.strBSNO, "", strUserID);
                }
                if (isright != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        dt_Fees = (DataTable)Session[tempCacheName];
                    }
                    // The refusal path calls GetSumFeeJson with -1 and 0, where the success paths
                    // pass 1 and 1, so the caller can tell a refused change from an applied one.
                    jsonString = GetSumFeeJson(dt_Fees, -1, 0, false);
                    return jsonString;
                }
            }
            else if (strDoTypeName == "import")
            {
                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceImport");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    isright = UAM.CheckOperateRange(ModuleType.INVOICEIMPORT, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, this.strBSNO, "", strUserID);
                }
                if (isright != 1)
                {
                    if (Session[tempCacheName] != null)
                    {
                        dt_Fees = (DataTable)Session[tempCacheName];
                    }
                    jsonString = GetSumFeeJson(dt_Fees, -1, 0, false);
                    return jsonString;
                }
            }
            #endregion

            #region 添加费用项缓存
            int addrow = 0;
            // This is a linear search by GID; only the first matching row is updated before the
            // loop breaks. The values are stored as strings produced by decimal.ToString, which
            // uses the current culture's format.
            if (dt_Fees.Rows.Count > 0)//修改
            {
                for (int i = 0; i < dt_Fees.Rows.Count; i++)
                {
                    if (dt_Fees.Rows[i]["GID"].ToString().Equals(tempFeeID))
                    {
                        dt_Fees.Rows[i]["CTL"] = tempCSTL.ToString();
                        dt_Fees.Rows[i]["UCTL"] = tempUSTL.ToString();
                        addrow++;
                        break;
                    }
                }
            }


            if (addrow > 0)//修改
            {
                // Writing the table back is what persists a table that was newly created for this
                // request. An existing table is the same object that was read from Session.
                Session[tempCacheName] = dt_Fees;
                jsonString = GetSumFeeJson(dt_Fees, 1, 1, false);
            }
            else //新增
            {
                //获取小计参数
                DataTable dt_Total_Tmp = GetSimpleFeeByGID(tempFeeID);
                if (dt_Total_Tmp.Rows.Count > 0)
                {
                    dt_Total_Tmp.Rows[0]["CTL"] = tempCSTL.ToString();
                    dt_Total_Tmp.Rows[0]["UCTL"] = tempUSTL.ToString(); ;
                }
                //新增加的费用项
                DataRow drFee = dt_Fees.NewRow();
                drFee["GID"] = dt_Total_Tmp.Rows[0]["GID"].ToString();
                drFee["BSNO"] = dt_Total_Tmp.Rows[0]["BSNO"].ToString();
                drFee["FEETYPE"] = dt_Total_Tmp.Rows[0]["FEETYPE"].ToString();
                drFee["CUSTOMERNAME"] = dt_Total_Tmp.Rows[0]["CUSTOMERNAME"].ToString();
                drFee["FEENAME"] = dt_Total_Tmp.Rows[0]["FEENAME"].ToString();
                drFee["CURRENCY"] = dt_Total_Tmp.Rows[0]["CURRENCY"].ToString();
                drFee["AMOUNT"] = dt_Total_Tmp.Rows[0]["AMOUNT"].ToString();
                drFee["CTL"] = dt_Total_Tmp.Rows[0]["CTL"].ToString();
                drFee["UCTL"] = dt_Total_Tmp.Rows[0]["UCTL"].ToString();
                dt_Fees.Rows.Add(drFee);
                Session[tempCacheName] = dt_Fees;
                jsonString = GetSumFeeJson(dt_Fees, 1, 1, false);
            }
            #endregion

            #region 添加库位缓存

            int isAddBsno = 0;
            // Duplicate BSNOs are prevented by comparing each cached value, trimmed, with tempBSNO
            // as given. Order data is only fetched when no cached row matches.
            for (int i = 0; i < dt_Bsno.Rows.Count; i++)
            {
                if (dt_Bsno.Rows[i]["BSNO"].ToString().Trim().Equals(tempBSNO))
                {
                    isAddBsno++;
                    break;
                }
            }
            if (isAddBsno == 0)
            {
                // The order row is looked up with the page's current search string and this BSNO.
                // Only its first row is copied into the BSNO cache.
                DataTable dt = GetOrderTable(this.strSearch, tempBSNO);
                //新增加的库位
                DataRow drBsno = dt_Bsno.NewRow();
                drBsno["BSNO"] = dt.Rows[0]["BSNO"].ToString();
                drBsno["CUSTOMERNAME"] = dt.Rows[0]["CUSTOMERNAME"].ToString();
                drBsno["CUSTNO"] = dt.Rows[0]["CUSTNO"].ToString();
                drBsno["MBLNO"] = dt.Rows[0]["MBLNO"].ToString();
                drBsno["HBLNO"] = dt.Rows[0]["HBLNO"].ToString();
                dt_Bsno.Rows.Add(drBsno);
                Session[tempBsnoCacheName] = dt_Bsno;
            }
            #endregion

            return jsonString;
        }
        #endregion

        #region 申请开票作业
        /// <summary>
        /// 获得开票作业页数
        /// </summary>
        /// <returns>开票作业数量</returns>
        private int GetInvoiceApplicationPageCount()
        {
            // Counts invoice applications that are not marked deleted; a null ISDELETE counts as
            // not deleted. Range and search clauses are appended directly to this SQL string.
            InvoiceApplicationDA invoiceappdal = new InvoiceApplicationDA();
            string invoiceappcountsql = "SELECT COUNT(*) FROM ch_fee_invoiceapplication as A LEFT JOIN [user] as B ON A.Applicant = B.GID LEFT JOIN [user] as C ON A.OPERATOR = C.GID WHERE 1 > 0 AND ISNULL(A.ISDELETE,0) <> 1  ";
            string searchSql = "";
            string rangorsql = "";
            UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceAppList");
            if (UAM.OperateType != AuthorityType.NULL)
            {
                //2012-10-30修改部门权限
                rangorsql = UAM.GetVisibleRangeSql(UAM.VisibleType, ModuleType.INVOICEAPPLIST, strShowName,
                    strCompanyID,
                    strDeptName, strUserID);
                // The visibility clause is only appended when the user holds some authority on the
                // application-list module.
                invoiceappcountsql = invoiceappcountsql + rangorsql;
            }
            // The parsing here matches the invoice count, with the same colon and comma limits.
            // Only the btime, etime, cus and no keys are recognised; the amount bounds are not.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    //过滤字符串当中的{[]}
                    string inputPara = strSearch;
                    inputPara = inputPara.Replace("{", "");
                    inputPara = inputPara.Replace("}", "");
                    inputPara = inputPara.Replace("[", "");
                    inputPara = inputPara.Replace("]", "");

                    //将‘,’作为分割符将字符串分割成key-value对
                    string[] sArray = inputPara.Split(',');
                    for (int index = 0; index < sArray.Length; index++)
                    {
                        string[] sArrayChild = sArray[index].Split(':');
                        //不对空的查询值做处理
                        if (!sArrayChild[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (sArrayChild[0].Replace("\"", ""))
                            {
                                case "btime":
                                    searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    searchSql += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    // no matches an application whose BILLNO contains the term, or
                                    // whose BILLNO is linked through ch_fee_do to a fee with a
                                    // matching INVOICENUM, or to a fee whose bsno has a matching
                                    // MBLNO in VW_Settlement. Both subquery routes only accept
                                    // BILLNO values containing IA. The escaped term fills all
                                    // three {0} slots.
                                    searchSql += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where INVOICENUM LIKE '%{0}%') and BILLNO LIKE '%IA%') or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')) and BILLNO LIKE '%IA%')) ", SqlEscape(sArrayChild[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                    invoiceappcountsql = invoiceappcountsql + searchSql;
                }
            }
            // The assembled COUNT(*) statement is executed by the data-access method, and its
            // result is returned unchanged.
            int invoiceappcount = invoiceappdal.GetInvoiceApplicationPageCount(invoiceappcountsql);

            return invoiceappcount;

        }
        #endregion

        #region 根据客户信息查询支付条款和地址
        /// <summary>
        /// 根据客户信息查询支付条款和地址
        /// </summary>
        /// <param name="tempCustomerName">客户名称</param>
        /// <returns>JSON 字符串</returns>
        private string GetCustomerPayable(string tempCustomerName)
        {
            // Looks up clients by exact SHORTNAME. When BILLRISES1 is empty or null, DESCRIPTION
            // is returned in its place as pay1.
            CRMClientDA clientdal = new CRMClientDA();
            string sql = string.Format(@"SELECT GID,CASE WHEN BILLRISES1 = '' OR BILLRISES1 IS NULL THEN DESCRIPTION ELSE BILLRISES1 END as BILLRISES1 ,BILLRISES2  FROM info_client WHERE SHORTNAME = '{0}'", SqlEscape(tempCustomerName));
            DataTable dt = clientdal.GetExcuteSql(sql).Tables[0];
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("clients:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A comma goes before every row except the first. Several clients that share a
                // short name therefore give several entries, and no match gives {clients:[]}.
                if (i > 0)
                {
                    sb.Append(",");
                }
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("\"pay1\":\"" + dt.Rows[i][1].ToString() + "\",");
                sb.Append("\"pay2\":\"" + dt.Rows[i][2].ToString() + "\"}");
            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }
        #endregion

        #region 根据开票币种获取银行
        /// <summary>
        /// 根据开票币种获取银行
        /// </summary>
        /// <param name="strUserID">当前用户</param>
        /// <param name="strCurrency">开票币种</param>
        /// <returns>JSON字符串</returns>
        private string GetBankInfo(string strUserID, string strCurrency)
        {
            // Lists the bank accounts that belong to any company the user is linked to through
            // user_company, provided the user is not marked deleted. Only accounts whose currency
            // exactly matches strCurrency are listed. The strUserID parameter hides the page field
            // of the same name inside this method.
            CRMClientDA clientdal = new CRMClientDA();
            string sql = string.Format(@" SELECT GID,BANKNAME,ACCOUNT,CURRENCY FROM sys_bank WHERE LINKID IN  (SELECT C.GID FROM [user] as A INNER JOIN user_company as B on A.GID = B.USERID INNER JOIN [company] as C  ON B.COMPANYID = C.GID WHERE A.GID = '{0}' and A.ISDELETED=0) AND CURRENCY = '{1}'", SqlEscape(strUserID), SqlEscape(strCurrency));
            DataTable dt = clientdal.GetExcuteSql(sql).Tables[0];
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("banks:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("\"bank\":\"" + dt.Rows[i][1].ToString() + "\",");
                sb.Append("\"account\":\"" + dt.Rows[i][2].ToString() + "\",");
                // The last row closes its object without a trailing comma. No rows gives
                // {banks:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("\"currency\":\"" + dt.Rows[i][3].ToString() + "\"}");
                }
                else
                {
                    sb.Append("\"currency\":\"" + dt.Rows[i][3].ToString() + "\"},");
                }

            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }
        #endregion

        #region 根据申请单GID获取申请单抬头信息
        /// <summary>
        /// 根据申请单GID获取申请单抬头信息
        /// </summary>
        /// <param name="tempInvoiceApplicationGID">申请单GID</param>
        /// <returns>申请单抬头信息JSON格式</returns>
        private string GetInvoiceApplicationByAppGID(string tempInvoiceApplicationGID)
        {
            // Reads the header fields of one application by GID and returns them under apps, with
            // ETD reduced to a date.
            InvoiceApplicationDA invoiceappdal = new InvoiceApplicationDA();
            string invoiceappsql = "SELECT GID,CUSTOMERNAME,INVOICENO,INVOICECUSTNAME,BSNO,VESSELVOYAGE,ETD,POL,POD,MBLNO"
               + " FROM ch_fee_invoiceapplication WHERE GID = '" + SqlEscape(tempInvoiceApplicationGID) + "'";
            DataTable dt = invoiceappdal.GetExcuteSql(invoiceappsql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("apps:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("\"custname\":\"" + dt.Rows[i][1].ToString() + "\",");
                sb.Append("\"inno\":\"" + dt.Rows[i][2].ToString() + "\",");
                sb.Append("\"incust\":\"" + dt.Rows[i][3].ToString() + "\",");
                sb.Append("\"custno\":\"" + dt.Rows[i][4].ToString() + "\",");
                sb.Append("\"vessel\":\"" + dt.Rows[i][5].ToString() + "\",");
                string etdstr = "";
                // A null or blank ETD becomes an empty string. Otherwise the value is
                // round-tripped through DateTime.Parse under the current culture and written as
                // yyyy-MM-dd.
                if (!dt.Rows[i][6].ToString().Trim().Equals(""))
                {
                    etdstr = DateTime.Parse(dt.Rows[i][6].ToString()).ToString("yyyy-MM-dd");
                }
                sb.Append("\"etd\":\"" + etdstr + "\",");
                sb.Append("\"pol\":\"" + dt.Rows[i][7].ToString() + "\",");
                sb.Append("\"pod\":\"" + dt.Rows[i][8].ToString() + "\",");
                sb.Append("\"mblno\":\"" + dt.Rows[i][9].ToString() + "\"}");

            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }
        #endregion

        #region 开具发票作业
        /// <summary>
        /// 开具发票
        /// </summary>
        /// <param name="tempInvoiceGID">开票作业GID</param>
        /// <returns>1：开票成功 0：系统异常 -1：发票已作废不能开票 -2：发票已被作废不能开票 -3：没有权限开票</returns>
        private int PrintInvoice(string tempInvoiceGID)
        {
            // Returns 0 when no invoice has this GID, because the entity's GID stays null and none
            // of the branches below run.
            int returninvalue = 0;//0系统异常 -1发票已作废不能开票 -2发票已被作废不能开票 -3没有权限开票
            int row = 0;

            InvoiceDA invoicedal = new InvoiceDA();
            InvoiceEntity invoicemodel = new InvoiceEntity();
            invoicemodel = invoicedal.GetInvoiceByGID(tempInvoiceGID);
            if (invoicemodel.GID != null)
            {
                // row stays 0, which leads to -3, unless the user has authority on the module and
                // the range check for this invoice's bill number returns a positive value.
                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceManagement");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    row = UAM.CheckOperateRange(ModuleType.INVOICEMAKEOUT, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, "", invoicemodel.BillNO, strUserID);
                }
                if (row > 0)
                {
                    // A voided invoice (IsDelete) gives -2. Otherwise the data-access result is
                    // returned when it is 1 or more, and any lower result is reported as -1.
                    if (!invoicemodel.IsDelete)
                    {
                        returninvalue = invoicedal.PrintInvoiceByGID(tempInvoiceGID);
                        if (returninvalue < 1)
                        {
                            returninvalue = -1;//系统异常
                        }
                    }
                    else
                    {
                        returninvalue = -2;//发票已被作废不能开票
                    }
                }
                else
                {
                    returninvalue = -3;//没有权限开票
                }
            }

            return returninvalue;

        }
        #endregion

        #region 作废发票作业
        /// <summary>
        /// 作废发票
        /// </summary>
        /// <param name="tempInvoiceGID">开票作业GID</param>
        /// <returns>1：作废成功 0：系统异常 -1：发票已开具不能作废 -2：发票已被作废不能重复作废 -3没有权限作废</returns>
        private int VoidInvoice(string tempInvoiceGID)
        {
            // Uses the same load, permission and IsDelete checks as PrintInvoice. VoidInvoiceByGID
            // also receives the acting user's ID.
            int returninvalue = 0;//0系统异常 -1发票已开具不能作废 -2发票已被作废不能重复作废 -3没有权限作废
            int row = 0;

            InvoiceDA invoicedal = new InvoiceDA();
            InvoiceEntity invoicemodel = new InvoiceEntity();
            invoicemodel = invoicedal.GetInvoiceByGID(tempInvoiceGID);
            if (invoicemodel.GID != null)
            {

                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceManagement");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    row = UAM.CheckOperateRange(ModuleType.INVOICEMAKEOUT, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, "", invoicemodel.BillNO, strUserID);
                }
                if (row > 0)
                {
                    if (!invoicemodel.IsDelete)
                    {
                        returninvalue = invoicedal.VoidInvoiceByGID(tempInvoiceGID, strUserID);
                        // A data-access result below 1 is reported as -1, and a positive result is
                        // returned unchanged.
                        if (returninvalue < 1)
                        {
                            returninvalue = -1;//系统异常
                        }
                    }
                    else
                    {
                        returninvalue = -2;//发票已被作废不能重复作废
                    }
                }
                else
                {
                    returninvalue = -3;//没有权限作废
                }
            }

            return returninvalue;
        }
        #endregion

        #region 删除发票作业
        private int DeleteInvoice(string tempInvoiceGID)
        {
            // Returns 0 when the invoice is not found and -3 without permission. An invoice that
            // still has IsNeedPrint set gives -1 and is not deleted.
            int returninvalue = 0;//0系统异常 -1发票已过账不能修改 -2发票已被作废不能 -3权限

            InvoiceDA invoicedal = new InvoiceDA();
            InvoiceEntity invoicemodel = new InvoiceEntity();
            invoicemodel = invoicedal.GetInvoiceByGID(tempInvoiceGID);

            int row = 0;
            if (invoicemodel.GID != null)
            {
                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceManagement");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    row = UAM.CheckOperateRange(ModuleType.INVOICEMAKEOUT, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, "", invoicemodel.BillNO, strUserID);
                }
                if (row > 0)
                {
                    if (!invoicemodel.IsNeedPrint)
                    {
                        IList<FeeDoEntity> dolist = new List<FeeDoEntity>();
                        FeeDoDA dodal = new FeeDoDA();
                        dolist = dodal.GetFeeDoByBillNO(invoicemodel.BillNO);
                        // The delete routine depends on whether any ch_fee_do rows exist for the
                        // invoice's bill number: DeleteInvoiceByGID2 when there are none,
                        // DeleteInvoiceByGID otherwise. Both routines receive the bill number and
                        // the user.
                        if (dolist.Count == 0)
                        {
                            returninvalue = invoicedal.DeleteInvoiceByGID2(tempInvoiceGID, invoicemodel.BillNO, strUserID);
                        }
                        else
                        {
                            returninvalue = invoicedal.DeleteInvoiceByGID(tempInvoiceGID, invoicemodel.BillNO, strUserID);
                        }
                        // Only a negative data-access result is mapped to -2; 0 or a positive
                        // result is returned as it is.
                        if (returninvalue < 0)
                        {
                            returninvalue = -2;//系统异常
                        }
                    }
                    else
                    {
                        returninvalue = -1;
                    }
                }
                else
                {
                    returninvalue = -3;
                }
            }

            return returninvalue;
        }
        #endregion

        #region 删除未过账的申请单
        /// <summary>
        /// 删除未过账的申请单
        /// </summary>
        /// <param name="tempInvoiceGID">要删除的申请单GID</param>
        /// <returns></returns>
        private string DeleteUnPostApplication(string tempInvoiceGID)
        {

            // The code is returned as a string. A status other than 1 or 2 leaves the initial 0 in
            // place.
            int returninvalue = 0;// 1删除成功 0系统异常 -1没有找到申请单号 -2已经被过账不能删除 -3系统异常 -4没有权限删除

            InvoiceApplicationDA invoiceappdal = new InvoiceApplicationDA();
            InvoiceApplicationEntity invoiceappmodel = new InvoiceApplicationEntity();
            invoiceappmodel = invoiceappdal.GetInvoiceApplicationByGID(tempInvoiceGID);
            if (invoiceappmodel.GID != null)
            {

                int row = 0;
                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceAppList");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    row = UAM.CheckOperateRange(ModuleType.INVOICEAPPLIST, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, "", invoiceappmodel.BillNO, strUserID);
                }
                if (row > 0)
                {
                    // Only BillStatus 1 can be deleted. Status 2 is what PostMakeOutInvoiceApply
                    // sets when it posts an application, so posted applications give -2.
                    if (invoiceappmodel.BillStatus == 1)
                    {
                        int delappresult = invoiceappdal.DeleteInvoiceApplication(invoiceappmodel.GID);
                        if (delappresult > 0)
                        {
                            returninvalue = 1;
                        }
                        else
                        {
                            returninvalue = -3;//系统异常
                        }
                    }
                    else if (invoiceappmodel.BillStatus == 2)
                    {
                        returninvalue = -2;
                    }
                }
                else
                {
                    returninvalue = -4;//没有权限删除
                }
            }
            else
            {
                returninvalue = -1;
            }

            return returninvalue.ToString();

        }
        #endregion

        #region 获得待开票的申请单
        /// <summary>
        /// 获得待开票的申请单
        /// </summary>
        /// <returns></returns>
        private string GetMakeOutInvoiceApplication()
        {
            // Lists applications that have been applied for and posted (ISAPPLY = 1, BILLSTATUS =
            // 2) and are not deleted, newest bill number first, within the user's visibility on
            // the application-list module.
            InvoiceDA invoicedal = new InvoiceDA();
            DataTable invoiceappdt;

            string rangorsql = "";
            UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceAppList");
            if (UAM.OperateType != AuthorityType.NULL)
            {
                //2012-10-30修改部门权限
                rangorsql = UAM.GetVisibleRangeSql(UAM.VisibleType, ModuleType.INVOICEAPPLIST, strShowName,
                    strCompanyID,
                    strDeptName, strUserID);
            }


            // The applicant and operator names come from TOP 1 subqueries on [user]. A GID with no
            // matching user gives null, which serialises as an empty string.
            string invoiceappsql = " SELECT GID,BILLNO,BILLSTATUS,INVOICENO,CUSTOMERNAME,INVOICECUSTNAME,APPLYAMOUNT,CURRENCY,(select top 1 SHOWNAME from [user] where GID=APPLICANT) as APPLICANT,APPLYTIME,(select top 1 SHOWNAME from [user] where GID=OPERATOR) as OPERATOR,OPERATETIME"
                    + " FROM ch_fee_invoiceapplication as A WHERE ISAPPLY = 1 AND BILLSTATUS = 2 AND ISNULL(ISDELETE,0) <> 1 " + rangorsql + " ORDER BY BILLNO DESC ";
            // The raw query result passes through getBillStatusNameTable before it is serialised,
            // and the returned table's column order defines the data array.
            invoiceappdt = getBillStatusNameTable(invoicedal.GetExcuteSql(invoiceappsql).Tables[0]);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < invoiceappdt.Rows.Count; i++)
            {
                // Uses the same row layout as the fee grids: column 0 becomes the id, a literal
                // "0" fills the first data slot, and the remaining columns follow in order.
                sb.Append("{id:\"" + invoiceappdt.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < invoiceappdt.Columns.Count; j++)
                {
                    if (j == invoiceappdt.Columns.Count - 1)
                    {
                        sb.Append("\"" + invoiceappdt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + invoiceappdt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == invoiceappdt.Rows.Count - 1)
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

        #region 过账待开票的申请单
        /// <summary>
        /// 过账待开票的申请单
        /// </summary>
        /// <returns></returns>
        private string PostMakeOutInvoiceApply(string tempInvoiceGID)
        {

            // Moves an application from BillStatus 1 to 2 after the user's range check passes. A
            // status that is neither 1 nor 2 leaves the result at 0.
            int returninvalue = 0;// 1过账成功 0系统异常 -1没有找到申请单号 -2已经被过账 -3系统异常 -4没有权限

            InvoiceApplicationDA invoiceappdal = new InvoiceApplicationDA();
            InvoiceApplicationEntity invoiceappmodel = new InvoiceApplicationEntity();
            invoiceappmodel = invoiceappdal.GetInvoiceApplicationByGID(tempInvoiceGID);
            if (invoiceappmodel.GID != null)
            {
                int row = 0;
                UserAuthorityManage UAM = new UserAuthorityManage(this.strUserID, "modInvoiceAppList");
                if (UAM.OperateType != AuthorityType.NULL)
                {
                    //检查修改权限
                    row = UAM.CheckOperateRange(ModuleType.INVOICEAPPLIST, UAM.OperateType,
                        strShowName, strCompanyID, strDeptName, "", invoiceappmodel.BillNO, strUserID);
                }
                if (row > 0)
                {
                    if (invoiceappmodel.BillStatus == 1)
                    {
                        //更改申请单状态
                        int postresult = invoiceappdal.UpdateInvoiceApplicationStatus(invoiceappmodel.GID, 2, true, invoiceappmodel.BillNO);
                        if (postresult > 0)
                        {
                            returninvalue = 1;
                        }
                        else
                        {
                            returninvalue = -3;//系统异常
                        }
                    }
                    else if (invoiceappmodel.BillStatus == 2)
                    {
                        returninvalue = -2;
                    }
                }
                else
                {
                    returninvalue = -4;//没有权限
                }
            }
            else
            {
                returninvalue = -1;
            }
            return returninvalue.ToString();
        }
        #endregion

        /// <summary>
        /// 根据提单号批量过账
        /// </summary>
        /// <param name="tempBillNO">提单号</param>
        /// <returns></returns>
        private string PostMakeOutInvoiceApplyByBillNO(string tempBillNO)
        {

            // Unlike the GID version, this looks the application up by bill number and goes
            // straight to the status check, so its result is 1, 0, -1, -2 or -3 and never -4.
            int returninvalue = 0;// 1过账成功 0系统异常 -1没有找到申请单号 -2已经被过账 -3系统异常

            InvoiceApplicationDA invoiceappdal = new InvoiceApplicationDA();
            InvoiceApplicationEntity invoiceappmodel = new InvoiceApplicationEntity();
            invoiceappmodel = invoiceappdal.GetInvoiceApplicationByBillNO(tempBillNO);

            if (invoiceappmodel.GID != null)
            {

                if (invoiceappmodel.BillStatus == 1)
                {

                    //更改申请单状态
                    int postresult = invoiceappdal.UpdateInvoiceApplicationStatus(invoiceappmodel.GID, 2, true, invoiceappmodel.BillNO);
                    if (postresult > 0)
                    {
                        returninvalue = 1;
                    }
                    else
                    {
                        returninvalue = -3;//系统异常
                    }
                }
                else if (invoiceappmodel.BillStatus == 2)
                {
                    returninvalue = -2;
                }
            }
            else
            {
                returninvalue = -1;
            }

            return returninvalue.ToString();
        }
    }
}

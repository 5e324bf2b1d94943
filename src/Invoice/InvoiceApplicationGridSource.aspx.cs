/*
 * Serves an invoice page's background requests: Page_Load copies the session identity and many
 * query-string values into per-request fields, then picks one handler by the lower-cased "handle"
 * value and writes that handler's string or number result straight into the response. The shown
 * handlers look up company bank accounts as object-literal text, cancel an invoice application and
 * return a status code, and keep a verification selection table in Session. That selection table
 * lives under a client-supplied cache name. Rows are added, edited or removed there, and totals
 * are recomputed by GetProfitValue. Several handlers read fields such as dExchangeRate,
 * iExchangeType, dDoAmount, dUnDoAmount and strUserID directly, so they depend on Page_Load having
 * parsed the query string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using NPOI.HSSF.Util;
using NPOI.HSSF.Record;
using Decimal = System.Decimal;
using System.Web.UI;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        private string strHandle;    //执行操作的类型
        private string strSearch;    //单号、客户、客户款期
        private string strBSNO;      //业务编号
        private string strFeeSearch; //费用查询
        private string strApplicationGID; //开票查询条件
        private string strInvoiceGID;     //开票编号
        private string strUserID;   //用户编码
        private string strBillNO;     //开票申请人BillNO
        private string strCurrency;
        private string strCustomerName;
        /// <summary>
        /// Parsed from "cur_page" and set to 0 when the parameter is absent; a non-numeric value
        /// makes Int32.Parse throw before any handler runs.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Parsed from "show_page" with the same default of 0 and the same parse failure as the
        /// current page.
        /// </summary>
        private int iShowPage;
        private string strOrderCacheName; //session_id 订单集合
        private string strSelectedOrder;  //业务编号
        private string strCheckType;      //1: 选中    2:全选
        private string strFeeID;          //费用编号
        private string strPostSessionID;  //Session_ID
        private string strRename;         //开票抬头
        /// <summary>
        /// Filled from "exchange", then replaced by "rate" when that parameter is also present;
        /// GetProfitValue receives it as the rate for verification totals.
        /// </summary>
        private decimal dExchangeRate;    //出口当地FEE汇率
        /// <summary>
        /// Only assigned when "cstl" is present; otherwise it keeps the decimal default of 0
        /// because each request gets a new page instance.
        /// </summary>
        private decimal dCSTL;            //修改成本汇率
        private decimal dUSTL;            //修改美元汇率
        private string strInvoiceAppID;   //InvoiceApplicationID
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strDoTypeName;
        /// <summary>
        /// Session key of the verification selection table that CacheVerificationFee,
        /// EditVerificationFee and ReStatisticVerificationFee share.
        /// </summary>
        private string strCacheName;
        private string strVerifyFeeID;
        /// <summary>
        /// Parsed from "checktype"; CacheVerificationFee treats 1 to 4 as select, unselect, select
        /// all and clear, and the dispatcher ignores the request when it is 0.
        /// </summary>
        private int iCheckType;
        /// <summary>
        /// Parsed from "settletype" (0 when absent) and passed unchanged to GetProfitValue with the
        /// exchange rate.
        /// </summary>
        private int iExchangeType;
        /// <summary>
        /// Parsed from "doamount"; EditVerificationFee writes it into the SETTLEMENT column of the
        /// edited fee row.
        /// </summary>
        private decimal dDoAmount;
        /// <summary>
        /// Parsed from "unamount"; EditVerificationFee writes it into the UNSETTLE column of the
        /// edited fee row.
        /// </summary>
        private decimal dUnDoAmount;
        private string strBankName;
        private string strTotalCacheName;
        private string strBsnoCacheName;
        private string strBorrowPay;
        protected void Page_Load(object sender, EventArgs e)
        {
            //操作类型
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
            if (Request.QueryString["handle"] != null)
            {
                // The handle is trimmed and lower-cased so the dispatch below can compare against
                // lower-case literals, e.g. " OrderSearch " becomes "ordersearch".
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["bstype"] != null)
            {
                strbstype = Request.QueryString["bstype"].ToString();
            }
            if (Request.QueryString["billno"] != null)
            {
                // Bill numbers are lower-cased here before reaching
                // PostMakeOutInvoiceApplyByBillNO.
                strBillNO = Request.QueryString["billno"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding _coding = new System.Text.UnicodeEncoding();
                strSearch = _coding.GetString(_coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }
            if (Request.QueryString["fsearch"] != null)
            {
                System.Text.UnicodeEncoding _coding = new System.Text.UnicodeEncoding();
                strFeeSearch = _coding.GetString(_coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["fsearch"].ToString())));
            }
            if (Request.QueryString["customer"] != null)
            {
                System.Text.UnicodeEncoding _coding = new System.Text.UnicodeEncoding();
                strCustomerName = _coding.GetString(_coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["customer"].ToString())));
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["appid"] != null)
            {
                strApplicationGID = Request.QueryString["appid"].ToString().Trim();
            }
            if (Request.QueryString["invoiceid"] != null)
            {
                strInvoiceGID = Request.QueryString["invoiceid"].ToString();
            }
            if (Request.QueryString["currency"] != null)
            {
                // Currency codes are trimmed and upper-cased before being used in bank lookups, so
                // "usd " becomes "USD".
                strCurrency = Request.QueryString["currency"].ToString().Trim().ToUpper();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Int32.Parse throws FormatException on an empty or non-numeric value, which ends
                // the request before dispatch.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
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
                strFeeID = Request.QueryString["feeid"].ToString().Trim();
            }
            if (Request.QueryString["postsession"] != null)
            {
                strPostSessionID = Request.QueryString["postsession"].ToString();
            }

            if (Request.QueryString["rename"] != null)
            {
                System.Text.UnicodeEncoding _coding = new System.Text.UnicodeEncoding();
                strRename = _coding.GetString(_coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["rename"].ToString())));
            }

            if (Request.QueryString["exchange"] != null)
            {
                // Decimal.Parse follows the server's current culture, so the decimal separator the
                // client sends must match it.
                dExchangeRate = Decimal.Parse(Request.QueryString["exchange"].ToString());
            }
            else
            {
                dExchangeRate = 0;
            }

            if (Request.QueryString["cstl"] != null)
            {
                dCSTL = Decimal.Parse(Request.QueryString["cstl"].ToString());
            }

            if (Request.QueryString["ustl"] != null)
            {
                dUSTL = Decimal.Parse(Request.QueryString["ustl"].ToString());
            }

            if (Request.QueryString["invoiceappid"] != null)
            {
                strInvoiceAppID = Request.QueryString["invoiceappid"].ToString();
            }

            if (Request.QueryString["do"] != null)
            {
                strDoTypeName = Request.QueryString["do"].ToString().ToLower();
            }

            if (Request.QueryString["cachename"] != null)
            {
                strCacheName = Request.QueryString["cachename"].ToString();
            }

            if (Request.QueryString["verifyfee"] != null)
            {
                strVerifyFeeID = Request.QueryString["verifyfee"].ToString();
            }

            if (Request.QueryString["checktype"] != null)
            {
                iCheckType = Int32.Parse(Request.QueryString["checktype"].ToString());
            }
            else
            {
                iCheckType = 0;
            }

            // "rate" overrides "exchange": a query with exchange=6.5&rate=7 leaves dExchangeRate
            // at 7.
            if (Request.QueryString["rate"] != null)
            {
                dExchangeRate = Decimal.Parse(Request.QueryString["rate"].ToString());
            }

            if (Request.QueryString["settletype"] != null)
            {
                // An absent settle type is 0, which is passed to GetProfitValue as is.
                iExchangeType = Int32.Parse(Request.QueryString["settletype"].ToString());
            }
            else
            {
                iExchangeType = 0;
            }

            if (Request.QueryString["doamount"] != null)
            {
                dDoAmount = Decimal.Parse(Request.QueryString["doamount"].ToString());
            }
            else
            {
                dDoAmount = 0;
            }

            if (Request.QueryString["unamount"] != null)
            {
                dUnDoAmount = Decimal.Parse(Request.QueryString["unamount"].ToString());
            }
            else
            {
                dUnDoAmount = 0;
            }

            if (Request.QueryString["bankname"] != null)
            {
                System.Text.UnicodeEncoding _coding = new System.Text.UnicodeEncoding();
                strBankName = _coding.GetString(_coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["bankname"].ToString())));
            }

            if (Request.QueryString["totalcachename"] != null)
            {
                strTotalCacheName = Request.QueryString["totalcachename"].ToString();
            }
            if (Request.QueryString["bsnocachename"] != null)
            {
                strBsnoCacheName = Request.QueryString["bsnocachename"].ToString();
            }

            if (Request.QueryString["BorrowFee"] != null)
            {
                strBorrowPay = Request.QueryString["BorrowFee"].ToString();
            }


            // Only the first matching branch runs; a branch whose required parameters are null is
            // skipped, so a request such as handle=orderfee without bsno gets an empty response.
            if (strHandle != null)
            {
                //客户开票申请列表
                if (strHandle.Equals("invoiceapplist"))
                {
                    Response.Write(GetInvoiceApplicationAll());
                }
                //第几页
                else if (strHandle == "invoiceapplistpage")
                {
                    // The page count is a number, so it is written as its text form.
                    Response.Write(GetInvoiceApplicationPageCount().ToString());
                }
                //默认开票申请列表
                else if (strHandle.Equals("applist"))
                {
                    Response.Write(GetInvoiceApplication());
                }
                else if (strHandle == "ordersearch")
                {//订单查询
                    Response.Write(GetSeaeOrderBySearch(strSearch));

                }
                //订单对应的费用
                else if (strHandle == "orderfee" && strBSNO != null)
                {
                    Response.Write(GetSelectedOrderFee(strBSNO));
                }//业务作业
                else if (strHandle == "opseae" && strBSNO != null)
                {
                    Response.Write(GetOpSeaeInfo(strBSNO));
                }//开票管理列表
                else if (strHandle == "makeoutlist")
                {
                    Response.Write(GetMakeOutList());
                }//第几页
                else if (strHandle == "makeoutlistpage")
                {
                    Response.Write(GetMakeOutListPage());
                }
                else if (strHandle == "makeoutlistexcel")
                {
                    Response.Write(GetMakeOutListExcel());
                } //选择开票申请转变成开票工作单
                else if (strHandle == "postapply" && strApplicationGID != null)
                {
                    Response.Write(PostMakeOutInvoiceApply(strApplicationGID));
                }//选择开票申请转变成开票工作单
                else if (strHandle == "postapplybillno" && strBillNO != null)
                {
                    Response.Write(PostMakeOutInvoiceApplyByBillNO(strBillNO));
                }//选择开票申请列表
                else if (strHandle == "makeoutapp")
                {
                    Response.Write(GetMakeOutInvoiceApplication());
                }//删除还没有提交的开票申请
                else if (strHandle == "deleteapply")
                {
                    Response.Write(DeleteUnPostApplication(strApplicationGID));
                }//删除还没有审核的开票工作单
                else if (strHandle == "deleteinvoice" && strInvoiceGID != null)
                {
                    Response.Write(DeleteInvoice(strInvoiceGID));
                }//作废已经审核的开票工作单
                else if (strHandle == "voidinvoice" && strInvoiceGID != null)
                {
                    Response.Write(VoidInvoice(strInvoiceGID));
                }//打印
                else if (strHandle == "print" && strInvoiceGID != null)
                {
                    Response.Write(PrintInvoice(strInvoiceGID));
                }//根据申请编号查询开票申请
                else if (strHandle == "invoiceapp" && strApplicationGID != null)
                {
                    Response.Write(GetInvoiceApplicationByAppGID(strApplicationGID));
                }//查询银行账号
                else if (strHandle == "bankinfo" && strCurrency != null)
                {
                    Response.Write(GetBankInfo(strUserID, strCurrency));
                }//账扣数据
                else if (strHandle == "cuspayable" && strCustomerName != null)
                {
                    Response.Write(GetCustomerPayable(strCustomerName));
                }
                //批量选中和全选订单
                else if (strHandle == "cacheorder" && strOrderCacheName != null)
                {
                    // Unlike the single-order and single-fee branches, this one only requires the
                    // order cache name; the other cache names and the check type may be passed as
                    // null.
                    Response.Write(CheckAllOrder(strSearch, strBsnoCacheName, strOrderCacheName, strTotalCacheName, strCheckType));
                }
                //勾选和点击编辑费用
                else if (strHandle == "checkorder" && strBSNO != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null)
                {
                    Response.Write(ExcuteCheckOrder(strBSNO, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName));
                }//单个业务费用的选择与不选择操作
                else if (strHandle == "checkfee" && strFeeID != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null && strBSNO != null)
                {
                    Response.Write(ExcuteCheckFee(strFeeID, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName, strBSNO));
                }//选中所有的还没有开票的费用
                else if (strHandle == "checkallfee" && strBSNO != null && strOrderCacheName != null && strCheckType != null && strBsnoCacheName != null && strTotalCacheName != null)
                {
                    Response.Write(ExcuteCheckAllFee(strBSNO, strCheckType, strOrderCacheName, strBsnoCacheName, strTotalCacheName));
                }//验证订单和费用是否被选中
                else if (strHandle == "validatepost" && strOrderCacheName != null)
                {
                    Response.Write(ValidatePostInfo(strOrderCacheName));
                }//提交选中的费用转变到开票申请
                else if (strHandle == "postinvoiceapp" && strPostSessionID != null && strOrderCacheName != null && strBsnoCacheName != null && strTotalCacheName != null)
                {
                    Response.Write(PostInvoiceApplicationSession(strPostSessionID, strBsnoCacheName, strOrderCacheName, strTotalCacheName));
                }//修改费用成本汇率美本位汇率
                else if (strHandle == "changefee" && strOrderCacheName != null && strFeeID != null && strBsnoCacheName != null && strTotalCacheName != null && strBSNO != null)
                {
                    Response.Write(ChangeFeeCstl(strOrderCacheName, strFeeID, dCSTL, dUSTL, strBsnoCacheName, strTotalCacheName, strBSNO));
                }//开票管理修改费用
                else if (strHandle == "invoiceeditfee" && strInvoiceGID != null && strBSNO != null)
                {
                    Response.Write(GetInvoiceMakeOutEditFeeByGID(strInvoiceGID, strBSNO));
                }//开票申请修改费用
                else if (strHandle == "invoiceappeditfee" && strInvoiceAppID != null && strBSNO != null)
                {
                    Response.Write(GetInvoiceApplicationEditFeeByGID(strInvoiceAppID, strBSNO));
                }//判断用户是否有过账操作权限
                else if (strHandle == "validatemakeout")
                {
                    // The authority check result is written through ToString, so the client
                    // receives its text form.
                    Response.Write(ValidateUserMakeOutAuthority().ToString());
                }
                else if (strHandle == "validateinvoiceapp")
                {
                    Response.Write(ValidateUserInvoiceApplicationAuthority().ToString());
                }//核销审核列表
                else if (strHandle == "unverifyinvoice")
                {
                    Response.Write(GetUnverificationInvoice());
                }//第几页
                else if (strHandle == "unverifyinvoicepage")
                {
                    Response.Write(GetUnverificationListPage());
                }//核销审核发票列表
                else if (strHandle == "unverificationfee" && strInvoiceGID != null)
                {
                    Response.Write(GetUnverificationFeeList(strInvoiceGID));
                }//第几页
                else if (strHandle == "unverificationfeepage" && strInvoiceGID != null)
                {
                    Response.Write(GetUnverificationFeeListPage(strInvoiceGID));
                }//核销审核业务选中操作
                else if (strHandle == "checkverifyfee" && strInvoiceGID != null && strCacheName != null && iCheckType > 0)
                {
                    // Requires a positive checktype, so a request without it writes nothing;
                    // strVerifyFeeID is not required because the select-all and clear types do not
                    // use it.
                    Response.Write(CacheVerificationFee(strInvoiceGID, strVerifyFeeID, iCheckType, strCacheName));
                }//核销审核编辑
                else if (strHandle == "editverifyfee" && strInvoiceGID != null && strVerifyFeeID != null && strCacheName != null)
                {
                    Response.Write(EditVerificationFee(strInvoiceGID, strVerifyFeeID, strCacheName));
                }//核销重新统计
                else if (strHandle == "verifyfeerate" && strCacheName != null)
                {
                    // Recomputes totals for the cached selection using the current rate and settle
                    // type, e.g. after the user changes the exchange rate.
                    Response.Write(ReStatisticVerificationFee(strCacheName));
                }//开票申请撤销
                else if (strHandle == "voidinvoiceapp" && strInvoiceAppID != null)
                {
                    Response.Write(CancelInvoiceApplication(strInvoiceAppID));
                }//根据银行名称和币种查询账户
                else if (strHandle == "getaccount" && strCurrency != null && strBankName != null)
                {
                    Response.Write(GetBankInfoByBankName(strUserID, strCurrency, strBankName));
                }//费用筛选
                else if (strHandle == "refreshorder" && strOrderCacheName != null && strBsnoCacheName != null && strTotalCacheName != null && strSearch != null)
                {
                    // Requires the search text as well as all three cache names, unlike the
                    // cacheorder branch.
                    Response.Write(RefreshOrder(strSearch, strBsnoCacheName, strOrderCacheName, strTotalCacheName, strCheckType));
                }
            }
        }

        /// <summary>
        /// 根据公司账户编码、币种以及银行账号查询公司对应的银行
        /// </summary>
        /// <param name="strUserID">用户账户编码</param>
        /// <param name="strCurrency">币种</param>
        /// <param name="tempBankName">银行账户</param>
        /// <returns></returns>
        private string GetBankInfoByBankName(string strUserID, string strCurrency, string tempBankName)
        {
            // Returns every bank row attached to the companies linked to the given user whose
            // currency and bank name match exactly, as object-literal text.
            CRMClientDA CRMBDA = new CRMClientDA();
            // Each value goes through EscapeSqlValue before being placed inside the quoted
            // literals; the subquery joins the user to their companies through user_company and
            // only considers users with ISDELETED = 0.
            string sql = string.Format(
                         " SELECT GID,BANKNAME,ACCOUNT,CURRENCY FROM sys_bank "
                        + " WHERE LINKID IN "
                        + " (SELECT C.GID FROM [user] as A "
                        + " INNER JOIN user_company as B on A.GID = B.USERID "
                        + " INNER JOIN [company] as C "
                        + " ON B.COMPANYID = C.GID "
                        + " WHERE A.GID = '{0}' and A.ISDELETED=0) "
                        + " AND CURRENCY = '{1}' "
                        + " AND BANKNAME = '{2}' ", EscapeSqlValue(strUserID), EscapeSqlValue(strCurrency), EscapeSqlValue(tempBankName));
            // Only the first result table is read; the column positions 0 to 3 below follow the
            // SELECT order GID, BANKNAME, ACCOUNT, CURRENCY.
            DataTable tempTable = CRMBDA.GetExcuteSql(sql).Tables[0];
            StringBuilder json = new StringBuilder();
            // The output has the shape {banks:[{id:"…","bank":"…","account":"…","currency":"…"}]},
            // with the banks and id keys unquoted, so the client reads it as an object literal.
            json.Append("{");
            json.Append("banks:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                json.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                json.Append("\"bank\":\"" + tempTable.Rows[i][1].ToString() + "\",");
                json.Append("\"account\":\"" + tempTable.Rows[i][2].ToString() + "\",");
                // A comma is written after every object except the last, e.g. two rows give
                // {…},{…}; with no rows the result is {banks:[]}.
                if (i == tempTable.Rows.Count - 1)
                {
                    json.Append("\"currency\":\"" + tempTable.Rows[i][3].ToString() + "\"}");
                }
                else
                {
                    json.Append("\"currency\":\"" + tempTable.Rows[i][3].ToString() + "\"},");
                }
            }
            json.Append("]");
            json.Append("}");
            return json.ToString();
        }

        /// <summary>
        /// 申请撤销
        /// </summary>
        /// <param name="tempInvoiceID">发票编码</param>
        /// <returns></returns>
        private int CancelInvoiceApplication(string tempInvoiceID)
        {
            // Stays 0 when the application exists but is already flagged deleted; otherwise it
            // ends up as the voiding call's result or -3.
            int result = 0;
            IList<FeeDoEntity> tempFeeDoList = new List<FeeDoEntity>();
            InvoiceApplicationDA appDA = new InvoiceApplicationDA();
            InvoiceApplicationEntity tempApp = new InvoiceApplicationEntity();
            // The looked-up entity replaces the empty one created above.
            tempApp = appDA.GetInvoiceApplicationByGID(tempInvoiceID);
            if (tempApp != null)
            {
                // A returned entity with a null GID is treated the same as no entity and yields
                // -3.
                if (tempApp.GID != null)
                {
                    if (tempApp.IsDelete != true)
                    {
                        // Voids the application with the current user and the application's own
                        // BillNO, and returns that call's result unchanged to the client.
                        result = appDA.voidInvoiceApplication(tempInvoiceID, strUserID, tempApp.BillNO);
                    }
                }
                else
                {
                    result = -3;
                }
            }
            else
            {
                result = -3;
            }

            return result;
        }

        /// <summary>
        /// 重新计算核销审核合计
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private string ReStatisticVerificationFee(string tempCacheName)
        {
            // Reads the cached selection without changing it; when no table is cached, an empty
            // table with no rows is totalled instead.
            string result = "";
            DataTable tempCacheTable;
            if (Session[tempCacheName] != null)
            {
                tempCacheTable = (DataTable)Session[tempCacheName];
            }
            else
            {
                tempCacheTable = new DataTable();
            }
            // Totals use dExchangeRate and iExchangeType from the current query string, so the
            // same cache can be re-totalled at different rates.
            result = GetProfitValue(tempCacheTable, dExchangeRate, iExchangeType);
            return result;
        }

        /// <summary>
        /// 核销审核编辑
        /// </summary>
        /// <param name="tempInvoiceGID">发票编号</param>
        /// <param name="tempVerifyFeeID">费用编号</param>
        /// <param name="tempCacheName">数据缓存表名</param>
        /// <returns></returns>
        private string EditVerificationFee(string tempInvoiceGID, string tempVerifyFeeID, string tempCacheName)
        {
            // Overrides the settlement amounts of one fee in the cached selection with the
            // doamount and unamount values, adding the fee to the cache when it is not there yet,
            // and returns the new totals.
            string result = "";
            string tempSQL = "";
            InvoiceDA tempInvoiceDA = new InvoiceDA();
            DataTable tempDataTable = new DataTable();
            if (Session[tempCacheName] != null)
            {
                tempDataTable = (DataTable)Session[tempCacheName];
            }
            // Fetches the single fee on the invoice's bill whose ch_fee_do row has CATEGORY 7 and
            // that is not yet fully settled; SETTLEMENT and UNSETTLE both start as AMOUNT -
            // SETTLEMENT, e.g. 1000 - 400 = 600, and are overwritten below.
            tempSQL = " SELECT A.GID,E.CUSTNO,E.MBLNO,E.HBLNO,A.CUSTOMERNAME,A.FEENAME,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,A.AMOUNT - A.SETTLEMENT as SETTLEMENT, A.AMOUNT - A.SETTLEMENT as UNSETTLE,A.INVOICE,A.UNIT,A.UNITPRICE,A.QUANTITY,A.AMOUNT,A.CURRENCY,A.EXCHANGERATE,A.ENTERDATE,A.BSNO,A.REMARK " +
                      " FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID INNER JOIN VW_Settlement as E ON A.BSNO = E.BSNO " +
                      " WHERE B.BILLNO IN ( SELECT BILLNO FROM ch_fee_invoice WHERE GID = '" + EscapeSqlValue(tempInvoiceGID) + "') AND A.SETTLEMENT <> A.AMOUNT AND A.GID = '" + EscapeSqlValue(tempVerifyFeeID) + "' AND B.CATEGORY = 7";
            DataTable tempCacheTable = tempInvoiceDA.GetExcuteSql(tempSQL).Tables[0];

            // With a non-empty cache, each fetched row either updates the cached row with the same
            // GID or is appended; the break stops after the first match.
            if (tempDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < tempCacheTable.Rows.Count; i++)
                {
                    int iCount = 0;
                    for (int j = 0; j < tempDataTable.Rows.Count; j++)
                    {
                        if (tempCacheTable.Rows[i]["GID"].ToString().Equals(tempDataTable.Rows[j]["GID"].ToString()))
                        {
                            iCount++;
                            tempDataTable.Rows[j]["SETTLEMENT"] = dDoAmount.ToString();
                            tempDataTable.Rows[j]["UNSETTLE"] = dUnDoAmount.ToString();
                            break;
                        }
                    }
                    if (iCount == 0)
                    {
                        // The appended row copies every column except REMARK, which stays empty,
                        // and takes the edited amounts instead of the fetched ones.
                        DataRow _newRow = tempDataTable.NewRow();
                        _newRow["GID"] = tempCacheTable.Rows[i]["GID"].ToString();
                        _newRow["CUSTNO"] = tempCacheTable.Rows[i]["CUSTNO"].ToString();
                        _newRow["MBLNO"] = tempCacheTable.Rows[i]["MBLNO"].ToString();
                        _newRow["HBLNO"] = tempCacheTable.Rows[i]["HBLNO"].ToString();
                        _newRow["CUSTOMERNAME"] = tempCacheTable.Rows[i]["CUSTOMERNAME"].ToString();
                        _newRow["FEENAME"] = tempCacheTable.Rows[i]["FEENAME"].ToString();
                        _newRow["FEETYPE"] = tempCacheTable.Rows[i]["FEETYPE"].ToString();
                        _newRow["SETTLEMENT"] = dDoAmount.ToString();
                        _newRow["UNSETTLE"] = dUnDoAmount.ToString();
                        _newRow["INVOICE"] = tempCacheTable.Rows[i]["INVOICE"].ToString();
                        _newRow["UNIT"] = tempCacheTable.Rows[i]["UNIT"].ToString();
                        _newRow["UNITPRICE"] = tempCacheTable.Rows[i]["UNITPRICE"].ToString();
                        _newRow["QUANTITY"] = tempCacheTable.Rows[i]["QUANTITY"].ToString();
                        _newRow["AMOUNT"] = tempCacheTable.Rows[i]["AMOUNT"].ToString();
                        _newRow["CURRENCY"] = tempCacheTable.Rows[i]["CURRENCY"].ToString();
                        _newRow["EXCHANGERATE"] = tempCacheTable.Rows[i]["EXCHANGERATE"].ToString();
                        _newRow["ENTERDATE"] = tempCacheTable.Rows[i]["ENTERDATE"].ToString();
                        _newRow["BSNO"] = tempCacheTable.Rows[i]["BSNO"].ToString();
                        tempDataTable.Rows.Add(_newRow);
                    }
                }
                // The table is stored back under the same key so later requests see the edit.
                Session[tempCacheName] = tempDataTable;
            }
            else
            {
                // When the cache is missing or empty, the fetched table becomes the cache; this
                // requires the query to return a row, since Rows[0] throws when it is empty.
                tempCacheTable.Rows[0]["SETTLEMENT"] = dDoAmount.ToString();
                tempCacheTable.Rows[0]["UNSETTLE"] = dUnDoAmount.ToString();
                Session[tempCacheName] = tempCacheTable;
                // Reading it back makes tempDataTable refer to the stored table that
                // GetProfitValue totals.
                tempDataTable = (DataTable)Session[tempCacheName];
            }
            // Totals are computed from the whole cached selection, not just the edited fee.
            result = GetProfitValue(tempDataTable, dExchangeRate, iExchangeType);
            return result;
        }

        /// <summary>
        /// 对核销审核操作业务类型进行操作
        /// </summary>
        /// <param name="tempInvoiceGID">发票编码</param>
        /// <param name="tempVerifyFeeID">费用编码</param>
        /// <param name="tempType">1:选中;2:取消选中;3:全选;4:全不选</param>
        /// <returns></returns>
        private string CacheVerificationFee(string tempInvoiceGID, string tempVerifyFeeID, int tempType, string tempCacheName)
        {
            // Changes the cached verification selection according to tempType and returns the
            // totals of the resulting selection from GetProfitValue.
            string result = "";
            string tempSQL = "";
            InvoiceDA tempInvoiceDA = new InvoiceDA();
            DataTable tempDataTable = new DataTable();

            if (Session[tempCacheName] != null)
            {
                tempDataTable = (DataTable)Session[tempCacheName];
            }
            DataTable tempCacheTable;
            switch (tempType)
            {
                case 1:
                    // Derives the fee's remaining amount on this invoice: the invoiced DOAMOUNT
                    // minus the DOAMOUNT already settled through non-deleted settlement rows that
                    // carry an INVOICESETTLENO, dropping fees whose remainder is 0; e.g. invoiced
                    // 500 and settled 200 give SETTLEMENT and UNSETTLE 300 and INVOICE 500.
                    // Settled amounts are grouped by INVOICESETTLENO and FEEID, so one fee can
                    // produce one row per settlement number.
                    tempSQL = " SELECT W.GID,E.CUSTNO,E.MBLNO,E.HBLNO,W.CUSTOMERNAME,W.FEENAME,CASE WHEN W.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE, " +
                              " F.TOTALAMOUNT as SETTLEMENT,F.TOTALAMOUNT as UNSETTLE,F.DOAMOUNT as INVOICE,W.UNIT,W.UNITPRICE,W.QUANTITY,W.AMOUNT,W.CURRENCY,W.EXCHANGERATE,W.ENTERDATE,W.BSNO,W.REMARK " +
                              " FROM ch_fee as W INNER JOIN VW_Settlement as E ON W.BSNO = E.BSNO INNER JOIN (SELECT C.FEEID,(C.DOAMOUNT - ISNULL(D.TOTALAMOUNT,0)) as TOTALAMOUNT,C.DOAMOUNT " +
                              " FROM (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B " +
                              " ON A.BILLNO = B.BILLNO WHERE A.GID = '" + EscapeSqlValue(tempInvoiceGID) + "') AS C " +
                              " LEFT JOIN (SELECT B.FEEID,SUM(ISNULL(B.DOAMOUNT,0)) AS TOTALAMOUNT FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO " +
                              " WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1 GROUP BY INVOICESETTLENO,FEEID ) AS D ON C.FEEID = D.FEEID " +
                              " WHERE ((ISNULL(C.DOAMOUNT,0) - ISNULL(TOTALAMOUNT,0)) <> 0)) AS F ON W.GID = F.FEEID WHERE W.GID = '" + EscapeSqlValue(tempVerifyFeeID) + "'";
                    tempCacheTable = tempInvoiceDA.GetExcuteSql(tempSQL).Tables[0];
                    if (tempDataTable != null)
                    {
                        if (tempDataTable.Rows.Count > 0)
                        {
                            // The fee row is appended without checking whether its GID is already
                            // cached, so selecting the same fee twice adds it twice; the query
                            // must return a row or Rows[0] throws.
                            DataRow _newRow = tempDataTable.NewRow();
                            _newRow["GID"] = tempCacheTable.Rows[0]["GID"].ToString();
                            _newRow["CUSTNO"] = tempCacheTable.Rows[0]["CUSTNO"].ToString();
                            _newRow["MBLNO"] = tempCacheTable.Rows[0]["MBLNO"].ToString();
                            _newRow["HBLNO"] = tempCacheTable.Rows[0]["HBLNO"].ToString();
                            _newRow["CUSTOMERNAME"] = tempCacheTable.Rows[0]["CUSTOMERNAME"].ToString();
                            _newRow["FEENAME"] = tempCacheTable.Rows[0]["FEENAME"].ToString();
                            _newRow["FEETYPE"] = tempCacheTable.Rows[0]["FEETYPE"].ToString();
                            _newRow["SETTLEMENT"] = tempCacheTable.Rows[0]["SETTLEMENT"].ToString();
                            _newRow["UNSETTLE"] = tempCacheTable.Rows[0]["UNSETTLE"].ToString();
                            _newRow["INVOICE"] = tempCacheTable.Rows[0]["INVOICE"].ToString();
                            _newRow["UNIT"] = tempCacheTable.Rows[0]["UNIT"].ToString();
                            _newRow["UNITPRICE"] = tempCacheTable.Rows[0]["UNITPRICE"].ToString();
                            _newRow["QUANTITY"] = tempCacheTable.Rows[0]["QUANTITY"].ToString();
                            _newRow["AMOUNT"] = tempCacheTable.Rows[0]["AMOUNT"].ToString();
                            _newRow["CURRENCY"] = tempCacheTable.Rows[0]["CURRENCY"].ToString();
                            _newRow["EXCHANGERATE"] = tempCacheTable.Rows[0]["EXCHANGERATE"].ToString();
                            _newRow["ENTERDATE"] = tempCacheTable.Rows[0]["ENTERDATE"].ToString();
                            _newRow["BSNO"] = tempCacheTable.Rows[0]["BSNO"].ToString();
                            tempDataTable.Rows.Add(_newRow);
                            Session[tempCacheName] = tempDataTable;
                        }
                        else
                        {
                            // With an empty cache the fetched table itself is stored, which gives
                            // the cache the query's column layout that later NewRow calls rely on.
                            Session[tempCacheName] = tempCacheTable;
                            tempDataTable = (DataTable)Session[tempCacheName];
                        }
                    }
                    else
                    {
                        Session[tempCacheName] = tempCacheTable;
                        tempDataTable = (DataTable)Session[tempCacheName];
                    }
                    break;
                case 2:
                    // The row count is read once and the loop breaks right after RemoveAt, because
                    // removing a row shifts later indexes and makes the stored count stale; an id
                    // with no match, or a null id, leaves the table unchanged.
                    int iCount = tempDataTable.Rows.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        if (tempDataTable.Rows[i]["GID"].ToString().Trim().Equals(tempVerifyFeeID))
                        {
                            tempDataTable.Rows.RemoveAt(i);
                            break;
                        }
                    }
                    // The table is stored back even when nothing was removed.
                    Session[tempCacheName] = tempDataTable;
                    break;
                case 3:
                    // Loads every not fully settled fee on the invoice's bill; when the bill row's
                    // AMOUNT differs from its DOAMOUNT the invoiced DOAMOUNT is used, otherwise
                    // AMOUNT - SETTLEMENT, e.g. DOAMOUNT 600 of 1000 gives 600, while a fully
                    // invoiced fee of 1000 with 0 settled gives 1000.
                    tempSQL = " SELECT A.GID,E.CUSTNO,E.MBLNO,E.HBLNO,A.CUSTOMERNAME,A.FEENAME,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,CASE WHEN B.AMOUNT <> B.DOAMOUNT THEN B.DOAMOUNT ELSE A.AMOUNT - A.SETTLEMENT END as SETTLEMENT, CASE WHEN B.AMOUNT <> B.DOAMOUNT THEN B.DOAMOUNT ELSE A.AMOUNT - A.SETTLEMENT END as UNSETTLE,B.DOAMOUNT as INVOICE,A.UNIT,A.UNITPRICE,A.QUANTITY,A.AMOUNT,A.CURRENCY,A.EXCHANGERATE,A.ENTERDATE,A.BSNO,A.REMARK  " +
                              " FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID INNER JOIN VW_Settlement as E ON A.BSNO = E.BSNO " +
                              " WHERE B.BILLNO IN ( SELECT BILLNO FROM ch_fee_invoice WHERE GID = '" + EscapeSqlValue(tempInvoiceGID) + "') AND A.SETTLEMENT <> A.AMOUNT ";
                    tempCacheTable = tempInvoiceDA.GetExcuteSql(tempSQL).Tables[0];

                    // Only fees not yet cached are appended, so amounts already edited through
                    // EditVerificationFee are kept on select-all.
                    if (tempDataTable.Rows.Count > 0)
                    {
                        for (int i = 0; i < tempCacheTable.Rows.Count; i++)
                        {
                            int iMatchCount = 0;
                            for (int j = 0; j < tempDataTable.Rows.Count; j++)
                            {
                                if (tempCacheTable.Rows[i]["GID"].ToString().Equals(tempDataTable.Rows[j]["GID"].ToString()))
                                {
                                    iMatchCount++;
                                    break;
                                }
                            }
                            if (iMatchCount == 0)
                            {
                                DataRow _newRow = tempDataTable.NewRow();
                                _newRow["GID"] = tempCacheTable.Rows[i]["GID"].ToString();
                                _newRow["CUSTNO"] = tempCacheTable.Rows[i]["CUSTNO"].ToString();
                                _newRow["MBLNO"] = tempCacheTable.Rows[i]["MBLNO"].ToString();
                                _newRow["HBLNO"] = tempCacheTable.Rows[i]["HBLNO"].ToString();
                                _newRow["CUSTOMERNAME"] = tempCacheTable.Rows[i]["CUSTOMERNAME"].ToString();
                                _newRow["FEENAME"] = tempCacheTable.Rows[i]["FEENAME"].ToString();
                                _newRow["FEETYPE"] = tempCacheTable.Rows[i]["FEETYPE"].ToString();
                                _newRow["SETTLEMENT"] = tempCacheTable.Rows[i]["SETTLEMENT"].ToString();
                                _newRow["UNSETTLE"] = tempCacheTable.Rows[i]["UNSETTLE"].ToString();
                                _newRow["INVOICE"] = tempCacheTable.Rows[i]["INVOICE"].ToString();
                                _newRow["UNIT"] = tempCacheTable.Rows[i]["UNIT"].ToString();
                                _newRow["UNITPRICE"] = tempCacheTable.Rows[i]["UNITPRICE"].ToString();
                                _newRow["QUANTITY"] = tempCacheTable.Rows[i]["QUANTITY"].ToString();
                                _newRow["AMOUNT"] = tempCacheTable.Rows[i]["AMOUNT"].ToString();
                                _newRow["CURRENCY"] = tempCacheTable.Rows[i]["CURRENCY"].ToString();
                                _newRow["EXCHANGERATE"] = tempCacheTable.Rows[i]["EXCHANGERATE"].ToString();
                                _newRow["ENTERDATE"] = tempCacheTable.Rows[i]["ENTERDATE"].ToString();
                                _newRow["BSNO"] = tempCacheTable.Rows[i]["BSNO"].ToString();
                                tempDataTable.Rows.Add(_newRow);
                            }
                        }
                        Session[tempCacheName] = tempDataTable;
                    }
                    else
                    {
                        // An empty cache is replaced wholesale by the fetched table.
                        Session[tempCacheName] = tempCacheTable;
                        tempDataTable = (DataTable)Session[tempCacheName];
                    }
                    break;
                case 4:
                    // Clearing removes the session entry, and a new empty table is totalled so the
                    // client receives zero-row totals.
                    Session.Remove(tempCacheName);
                    tempDataTable = new DataTable();
                    break;
            }

            // Any other tempType leaves the cache as it was, but totals are still computed and
            // returned.
            result = GetProfitValue(tempDataTable, dExchangeRate, iExchangeType);
            return result;
        }
    }
}

/*
 * Answers GET requests from an invoice screen with JSON-like text, choosing the reply by the
 * handle query value. Page_Load parses every query value into fields, then the matching handle
 * branch writes one response. Session state under the cachename key is the shared store. addfee,
 * deletefee and getdirectfee read and write a DataTable of direct fee adjustments shaped by
 * CreateFeeTable. getinvoiceapp and getinvoiceapptotal read a DataSet of three tables that must
 * already be in the session. getinvoiceappmake works from the database instead: first from the fee
 * XML stored on the invoice application, then from the bill's fee rows.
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
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Data.SqlClient;

namespace CalbeRo.Invoice
{
    public partial class InvoiceModifyGridSource : System.Web.UI.Page
    {
        private string strHandle;// 操作标识 如：getinvoiceapp,getinvoiceapptotal,getinvoiceappmake
        private string strCacheName;// SESSION 缓存名
        private int iCurrencyType;// 结算币种 1-人民币 2-美元
        private decimal dExchangeRate;// (有)结算汇率
        private string strInvoiceAppID; //开票申请ID

        private string strDirectFeeID; //直增直降的费用ID
        private string strDirectFeeName; //直增直降的费用名目
        private decimal dDirectAmount; //直增直降的费用金额

        //费用增减字段定义
        //GID 费用GID
        //BSNO 单号
        //FEETYPE 费用类型 1:应收 2:应付
        //CUSTOMERNAME 客户名
        //FEENAME 费用名称
        //CURRENCY 币种
        //AMOUNT 录入金额
        //CTL  控制总费用金额
        //UCTL
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every query value is optional here; each handle branch below names the ones it
            // needs.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["cachename"] != null)
            {
                strCacheName = Request.QueryString["cachename"].ToString();
            }
            if (Request.QueryString["settlectype"] != null)
            {
                // An absent settlectype leaves 0, which disables getinvoiceapp, getinvoiceapptotal
                // and getdirectfee; a non-numeric value makes int.Parse throw.
                iCurrencyType = int.Parse(Request.QueryString["settlectype"].ToString());
            }
            else
            {
                iCurrencyType = 0;
            }
            if (Request.QueryString["invoiceappid"] != null)
            {
                strInvoiceAppID = Request.QueryString["invoiceappid"].ToString();
            }
            if (Request.QueryString["rate"] != null)
            {
                // An absent rate leaves dExchangeRate at 0, so every cross-currency conversion
                // below then yields 0.
                dExchangeRate = decimal.Parse(Request.QueryString["rate"].ToString());
            }
            if (Request.QueryString["directfeeid"] != null)
            {
                strDirectFeeID = Request.QueryString["directfeeid"].ToString();
            }
            if (Request.QueryString["directfeename"] != null)
            {
                strDirectFeeName = UnicodeToGB(Request.QueryString["directfeename"].ToString());
            }
            if (Request.QueryString["directfeeamount"] != null)
            {
                // An absent amount becomes 0, so addfee with no amount stores a row of 0.
                dDirectAmount = decimal.Parse(Request.QueryString["directfeeamount"].ToString());
            }
            else
            {
                dDirectAmount = 0;
            }
            // The checks are separate ifs, but handle holds one value, so at most one branch
            // writes; an unknown handle, or one missing its required values, writes nothing.
            if (strHandle != null)
            {
                if ((strHandle == "getinvoiceapp") && (strCacheName != null) && (iCurrencyType != 0))
                {
                    Response.Write(GetInvoiceApplicationJsonFeeList(strCacheName, iCurrencyType, dExchangeRate));
                }
                if ((strHandle == "getinvoiceapptotal") && (strCacheName != null) && (iCurrencyType != 0))
                {
                    Response.Write(GetInvoiceApplicationTotalList(strCacheName, iCurrencyType, dExchangeRate));
                }
                if ((strHandle == "getinvoiceappmake") && (strInvoiceAppID != null))
                {
                    Response.Write(GetInvoiceApplicationToMakeOutFeeList(strInvoiceAppID));
                }
                if ((strHandle == "addfee") && (strCacheName != null))
                {
                    // addfee and deletefee run even without settlectype; the fee is then labelled
                    // and totalled as USD, because only 1 maps to RMB.
                    Response.Write(AddDirectInvoiceFee(strCacheName, strDirectFeeID, iCurrencyType, strDirectFeeName, dDirectAmount));
                }
                if ((strHandle == "deletefee") && (strCacheName != null))
                {
                    Response.Write(DeleteDirectInvoiceFee(strCacheName, strDirectFeeID, iCurrencyType));
                }
                if ((strHandle == "getdirectfee") && (strCacheName != null) && (iCurrencyType != 0))
                {
                    Response.Write(GetDirectMakeOutFeeList(strCacheName));
                }
                // getdirectfeetotal matches but writes nothing, so the response body is empty.
                if ((strHandle == "getdirectfeetotal") && (strCacheName != null) && (iCurrencyType != 0))
                {
                }
            }
        }

        /// <summary>
        /// Inserts or updates one direct fee in the session DataTable and returns the total for the
        /// requested currency. Any value cached under the key must be a DataTable; a DataSet there
        /// makes the cast throw. Example: cached rows RMB 100 and USD 20, then adding a new id as
        /// RMB 50 with tempCurrency 1, appends a row and returns finaltotal 150.
        /// </summary>
        private string AddDirectInvoiceFee(string tempCacheName, string tempDirectFeeID, int tempCurrency, string tempFeeName, decimal tempAmount)
        {
            StringBuilder strMsg = new StringBuilder();
            DataTable dtFeeList = new DataTable();
            if (Session[tempCacheName] != null)
            {
                dtFeeList = (DataTable)Session[tempCacheName];

                int iCount = 0;
                for (int i = 0; i < dtFeeList.Rows.Count; i++)
                {
                    // Matches on trimmed GID; the first match has its name overwritten, and both
                    // AMOUNT and CTL are reset to the new amount.
                    if (dtFeeList.Rows[i]["GID"].ToString().Trim() == tempDirectFeeID)
                    {
                        dtFeeList.Rows[i]["FEENAME"] = tempFeeName;
                        dtFeeList.Rows[i]["AMOUNT"] = tempAmount;
                        dtFeeList.Rows[i]["CTL"] = tempAmount;
                        iCount++;
                        break;
                    }
                }

                // With no match a new row is appended; UCTL starts at 0, and BSNO, FEETYPE and
                // CUSTOMERNAME are left unset.
                if (iCount == 0)
                {
                    DataRow dr = dtFeeList.NewRow();
                    dr["GID"] = tempDirectFeeID;
                    dr["FEENAME"] = tempFeeName;
                    dr["CURRENCY"] = tempCurrency == 1 ? "RMB" : "USD";
                    dr["AMOUNT"] = tempAmount;
                    dr["CTL"] = tempAmount;
                    dr["UCTL"] = 0;
                    dtFeeList.Rows.Add(dr);
                }

            }
            else
            {
                // With nothing cached, a fresh table is created and holds just this fee.
                dtFeeList = CreateFeeTable();
                DataRow dr = dtFeeList.NewRow();
                dr["GID"] = tempDirectFeeID;
                dr["FEENAME"] = tempFeeName;
                dr["CURRENCY"] = tempCurrency == 1 ? "RMB" : "USD";
                dr["AMOUNT"] = tempAmount;
                dr["CTL"] = tempAmount;
                dr["UCTL"] = 0;
                dtFeeList.Rows.Add(dr);
            }

            // Needed for the new-table branch; for an already cached table it reassigns the same
            // object.
            Session[tempCacheName] = dtFeeList;

            // The keys total, invoice and id are written without quotes, while finaltotal and
            // currency are quoted, so clients must read these replies as JavaScript literals.
            strMsg.Append("{");
            strMsg.Append("total:");
            strMsg.Append("[");
            decimal decTotalRmb = 0;
            decimal decTotalUsd = 0;
            // The total is summed from CTL over all rows, not only the one just added; currencies
            // other than RMB and USD are ignored.
            for (int i = 0; i < dtFeeList.Rows.Count; i++)
            {
                if (dtFeeList.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("RMB"))
                {
                    // The columns are string-typed, so CTL is parsed back here; a non-numeric CTL
                    // makes decimal.Parse throw.
                    decTotalRmb += decimal.Parse(dtFeeList.Rows[i]["CTL"].ToString());
                }
                else if (dtFeeList.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("USD"))
                {
                    decTotalUsd += decimal.Parse(dtFeeList.Rows[i]["CTL"].ToString());
                }
            }
            strMsg.Append("{\"finaltotal\":" + (tempCurrency == 1 ? decTotalRmb.ToString() : decTotalUsd.ToString()) + ",");
            strMsg.Append("\"currency\":\"" + (tempCurrency == 1 ? "RMB" : "USD") + "\"}");

            strMsg.Append("]");
            strMsg.Append("}");
            return strMsg.ToString();
        }

        /// <summary>
        /// Removes every row whose trimmed GID equals the fee id and returns the remaining total
        /// for the requested currency; with nothing cached it returns a total of 0.
        /// </summary>
        private string DeleteDirectInvoiceFee(string tempCacheName, string tempDirectFeeID, int tempCurrency)
        {
            StringBuilder strMsg = new StringBuilder();
            DataTable dtFeeList = new DataTable();
            if (Session[tempCacheName] != null)
            {
                dtFeeList = (DataTable)Session[tempCacheName];

                strMsg.Append("{");
                strMsg.Append("total:");
                strMsg.Append("[");

                decimal decTotalRmb = 0;
                decimal decTotalUsd = 0;
                // j holds the current row count and is refreshed after each removal. Example: rows
                // A RMB 100 and B RMB 30, deleting A: at i=0 A is removed, j becomes 1, i drops to
                // -1 and i++ revisits index 0, so B adds 30 and finaltotal is 30.
                for (int i = 0, j = dtFeeList.Rows.Count; i < j; i++)
                {
                    if (dtFeeList.Rows[i]["GID"].ToString().Trim() == tempDirectFeeID)
                    {
                        dtFeeList.Rows.RemoveAt(i);
                        j = dtFeeList.Rows.Count;
                        // When the last row was just removed, i is left alone; i++ then passes j=0
                        // and the loop ends.
                        if (dtFeeList.Rows.Count > 0)
                        {
                            i--;
                        }
                    }
                    else
                    {
                        if (dtFeeList.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("RMB"))
                        {
                            decTotalRmb += decimal.Parse(dtFeeList.Rows[i]["CTL"].ToString());
                        }
                        else if (dtFeeList.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("USD"))
                        {
                            decTotalUsd += decimal.Parse(dtFeeList.Rows[i]["CTL"].ToString());
                        }
                    }
                }
                // The session key is reassigned only while rows remain.
                if (dtFeeList.Rows.Count > 0)
                {
                    Session[tempCacheName] = dtFeeList;
                }
                strMsg.Append("{\"finaltotal\":" + (tempCurrency == 1 ? decTotalRmb.ToString() : decTotalUsd.ToString()) + ",");
                strMsg.Append("\"currency\":\"" + (tempCurrency == 1 ? "RMB" : "USD") + "\"}");
                strMsg.Append("]");
                strMsg.Append("}");
            }
            else
            {
                // With nothing cached, the reply keeps the same shape and reports 0 in the
                // requested currency.
                strMsg.Append("{");
                strMsg.Append("total:");
                strMsg.Append("[");
                decimal decTotalRmb = 0;
                decimal decTotalUsd = 0;
                strMsg.Append("{\"finaltotal\":" + (tempCurrency == 1 ? decTotalRmb.ToString() : decTotalUsd.ToString()) + ",");
                strMsg.Append("\"currency\":\"" + (tempCurrency == 1 ? "RMB" : "USD") + "\"}");
                strMsg.Append("]");
                strMsg.Append("}");
            }
            return strMsg.ToString();
        }

        /// <summary>
        /// Lists the cached direct fees as invoice entries, or an empty invoice array when nothing
        /// is cached. Page_Load reaches it only with a non-zero settlectype, though the list itself
        /// never uses the currency type.
        /// </summary>
        private string GetDirectMakeOutFeeList(string tempCacheName)
        {
            StringBuilder strMsg = new StringBuilder();
            DataTable dtFeeList = new DataTable();
            if (Session[tempCacheName] != null)
            {
                dtFeeList = (DataTable)Session[tempCacheName];
            }

            strMsg.Append("{");
            strMsg.Append("invoice:");
            strMsg.Append("[");
            if (dtFeeList.Rows.Count > 0)
            {
                for (int i = 0; i < dtFeeList.Rows.Count; i++)
                {
                    strMsg.Append("{");
                    strMsg.Append("id:\"" + HttpUtility.JavaScriptStringEncode(dtFeeList.Rows[i]["GID"].ToString()) + "\",");
                    strMsg.Append("feename:\"" + HttpUtility.JavaScriptStringEncode(dtFeeList.Rows[i]["FEENAME"].ToString()) + "\",");
                    strMsg.Append("currency:\"" + HttpUtility.JavaScriptStringEncode(dtFeeList.Rows[i]["CURRENCY"].ToString()) + "\",");
                    // doamount and origamount both take CTL with no conversion, and ftype is
                    // written as 1 for every entry.
                    strMsg.Append("doamount:\"" + HttpUtility.JavaScriptStringEncode(dtFeeList.Rows[i]["CTL"].ToString()) + "\",");
                    strMsg.Append("origamount:\"" + HttpUtility.JavaScriptStringEncode(dtFeeList.Rows[i]["CTL"].ToString()) + "\",");

                    strMsg.Append("ftype:\"" + 1 + "\",");
                    strMsg.Append("origname:\"" + HttpUtility.JavaScriptStringEncode(dtFeeList.Rows[i]["FEENAME"].ToString()) + "\"");

                    // Every entry except the last is followed by a comma.
                    if (i == dtFeeList.Rows.Count - 1)
                    {
                        strMsg.Append("}");
                    }
                    else if (i == 0 && dtFeeList.Rows.Count == 1)
                    {
                        strMsg.Append("}");
                    }
                    else
                    {
                        strMsg.Append("},");
                    }
                }
            }
            strMsg.Append("]");
            strMsg.Append("}");
            return strMsg.ToString();
        }

        /// <summary>
        /// Builds the make-out fee list for one invoice application. It returns only the first
        /// stored fee item with Orig 3 when there is one. If the application is not found, has no
        /// GID or holds no such item, it rebuilds the list from the bill's fee rows.
        /// </summary>
        private string GetInvoiceApplicationToMakeOutFeeList(string tempInvoiceAppGID)
        {
            StringBuilder strMsg = new StringBuilder();

            InvoiceApplicationDA dateInvoiceApp = new InvoiceApplicationDA();
            InvoiceApplicationEntity tempInvoiceAppEntity = new InvoiceApplicationEntity();
            tempInvoiceAppEntity = dateInvoiceApp.GetInvoiceApplicationByGID(tempInvoiceAppGID);
            //直接将开票申请费用表中的在押金账户开票中的费用取出来
            int iCountFlag = 0;
            if (tempInvoiceAppEntity != null)
            {
                if (tempInvoiceAppEntity.GID != null)
                {
                    // GetFeeDoXml throws on FeeItem text it cannot read, and nothing here catches
                    // it, so the request fails.
                    IList<FeeDoEntity> listFeeDo = GetFeeDoXml(tempInvoiceAppEntity.FeeItem);
                    foreach (FeeDoEntity feedoEntity in listFeeDo)
                    {
                        // Because of the break, only the first Orig 3 item is sent; its currency
                        // is the application's, and doamount and origamount both take its
                        // DoAmount.
                        if (feedoEntity.Orig == 3)
                        {
                            // This branch opens the object and array itself; the closing ] and }
                            // at the end of the method serve both branches.
                            strMsg.Append("{");
                            strMsg.Append("invoice:");
                            strMsg.Append("[");
                            strMsg.Append("{");
                            strMsg.Append("id:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(feedoEntity.FeeID)) + "\",");
                            strMsg.Append("feename:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(feedoEntity.FeeName)) + "\",");
                            strMsg.Append("currency:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(tempInvoiceAppEntity.Currency)) + "\",");
                            strMsg.Append("doamount:\"" + feedoEntity.DoAmount + "\",");
                            strMsg.Append("origamount:\"" + feedoEntity.DoAmount + "\",");
                            strMsg.Append("ftype:\"" + feedoEntity.FeeType.ToString() + "\",");
                            strMsg.Append("origname:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(feedoEntity.FeeName)) + "\"");
                            strMsg.Append("}");

                            iCountFlag++;
                            break;
                        }
                    }
                }
            }
            //当没有找到开票申请费用表中的费用数据时，就重新从账单中取（以发票申请单据申请时的为准）
            if (iCountFlag == 0)
            {
                InvoiceDA dateInvoiceDA = new InvoiceDA();
                // Joins the application to the bill fees on BILLNO and COMPANYID; single quotes in
                // the id are doubled before it is placed in the SQL text.
                string strSql = string.Format(" SELECT A.CURRENCY AS MAKEOUTCURRENCY,B.GID,B.FEENAME,B.CURRENCY,B.ORIGAMOUNT,B.EXCHANGERATE,B.FEETYPE FROM ch_fee_invoiceapplication AS A "
                                                + " INNER JOIN ch_fee_do AS B ON A.BILLNO = B.BILLNO AND A.COMPANYID = B.COMPANYID WHERE A.GID = '{0}' ", tempInvoiceAppGID.Replace("'", "''"));
                DataTable dt = new DataTable();
                dt = dateInvoiceDA.GetExcuteSql(strSql).Tables[0];
                strMsg.Append("{");
                strMsg.Append("invoice:");
                strMsg.Append("[");

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strMsg.Append("{");

                    string strBillCurrency = dt.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                    // An empty or non-numeric EXCHANGERATE or ORIGAMOUNT makes decimal.Parse
                    // throw.
                    decimal decExchangeRate = decimal.Parse(dt.Rows[i]["EXCHANGERATE"].ToString());
                    decimal decOrigAmount = decimal.Parse(dt.Rows[i]["ORIGAMOUNT"].ToString());
                    decimal decDoAmount = 0;
                    // Only RMB and USD convert, in either direction. Example: ORIGAMOUNT 15 USD,
                    // EXCHANGERATE 6.8337 and make-out currency RMB give 102.5055. C1Round turns
                    // this into 102.51: 10250.55 + 0.5 is floored to 10251, then divided by 100.
                    if ((strBillCurrency == "RMB" && dt.Rows[i]["MAKEOUTCURRENCY"].ToString().Trim().ToUpper() == "USD") ||
                        (strBillCurrency == "USD" && dt.Rows[i]["MAKEOUTCURRENCY"].ToString().Trim().ToUpper() == "RMB"))
                    {
                        decDoAmount = decimal.Parse(C1Round(double.Parse((decOrigAmount * decExchangeRate).ToString()), 2).ToString());
                    }
                    else
                    {
                        decDoAmount = decOrigAmount;
                    }
                    strMsg.Append("id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["GID"].ToString()) + "\",");
                    strMsg.Append("feename:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["FEENAME"].ToString()) + "\",");
                    // currency reports the fee's own currency, not the make-out currency.
                    strMsg.Append("currency:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["CURRENCY"].ToString()) + "\",");
                    strMsg.Append("doamount:\"" + decDoAmount.ToString() + "\",");
                    strMsg.Append("origamount:\"" + decOrigAmount.ToString() + "\",");
                    strMsg.Append("ftype:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["FEETYPE"].ToString()) + "\",");
                    strMsg.Append("origname:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i]["FEENAME"].ToString()) + "\"");

                    if (i == dt.Rows.Count - 1)
                    {
                        strMsg.Append("}");
                    }
                    else if (i == 0 && dt.Rows.Count == 1)
                    {
                        strMsg.Append("}");
                    }
                    else
                    {
                        strMsg.Append("},");
                    }
                }
            }
            strMsg.Append("]");
            strMsg.Append("}");
            return strMsg.ToString();
        }

        /// <summary>
        /// Lists the fee detail rows of the cached DataSet, converting each amount into the
        /// settlement currency; the first and third tables are read but not used here.
        /// </summary>
        private string GetInvoiceApplicationJsonFeeList(string tempCacheName, int tempSettleType, decimal tempRate)
        {
            #region //数据缓存方式取数
            StringBuilder strMsg = new StringBuilder();

            DataTable table = null;
            DataTable FeeDetial = null;
            DataTable totalTable = null;
            DataSet ds = null;

            if (Session[tempCacheName] != null)
            {
                ds = (System.Data.DataSet)Session[tempCacheName];
            }
            // The session key must hold a DataSet with at least three tables; when nothing is
            // cached, ds stays null and this line throws NullReferenceException.
            table = ds.Tables[0];
            FeeDetial = ds.Tables[1];
            totalTable = ds.Tables[2];

            strMsg.Append("{");
            strMsg.Append("invoice:");
            strMsg.Append("[");
            for (int i = 0; i < FeeDetial.Rows.Count; i++)
            {
                strMsg.Append("{");
                string strRecordCurrency = FeeDetial.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                decimal decRecordAmount = decimal.Parse(FeeDetial.Rows[i]["CTL"].ToString());
                decimal decDoAmount = 0;

                // A record converts only when its currency disagrees with the settlement type: RMB
                // with type 2, or USD with type 1. The rate comes from the dExchangeRate field,
                // which Page_Load filled from the same query value passed in as tempRate.
                if ((strRecordCurrency == "RMB" && tempSettleType == 2) || (strRecordCurrency == "USD" && tempSettleType == 1))
                {
                    // Example: CTL 500 RMB, settlement type 2 and rate 0.1464 give doamount 73.2.
                    decDoAmount = decimal.Parse(C1Round(double.Parse((decRecordAmount * dExchangeRate).ToString()), 2).ToString());
                }
                else
                {
                    decDoAmount = decRecordAmount;
                }

                strMsg.Append("id:\"" + HttpUtility.JavaScriptStringEncode(FeeDetial.Rows[i]["GID"].ToString()) + "\",");
                strMsg.Append("feename:\"" + HttpUtility.JavaScriptStringEncode(FeeDetial.Rows[i]["FEENAME"].ToString()) + "\",");
                strMsg.Append("currency:\"" + HttpUtility.JavaScriptStringEncode(FeeDetial.Rows[i]["CURRENCY"].ToString()) + "\",");
                strMsg.Append("doamount:\"" + decDoAmount.ToString() + "\",");
                // origamount is the unconverted CTL value.
                strMsg.Append("origamount:\"" + decRecordAmount.ToString() + "\",");
                strMsg.Append("ftype:\"" + HttpUtility.JavaScriptStringEncode(FeeDetial.Rows[i]["FEETYPE"].ToString()) + "\",");
                strMsg.Append("origname:\"" + HttpUtility.JavaScriptStringEncode(FeeDetial.Rows[i]["FEENAME"].ToString()) + "\"");

                if (i == FeeDetial.Rows.Count - 1)
                {
                    strMsg.Append("}");
                }
                else if (i == 0 && FeeDetial.Rows.Count == 1)
                {
                    strMsg.Append("}");
                }
                else
                {
                    strMsg.Append("},");
                }
            }
            strMsg.Append("]");
            strMsg.Append("}");
            #endregion
            return strMsg.ToString();
        }

        /// <summary>
        /// Builds the summary object from the third cached table. It passes the receivable and
        /// payable amounts through as stored and adds a finaltotal in the settlement currency. It
        /// has the same DataSet precondition as the fee list.
        /// </summary>
        private string GetInvoiceApplicationTotalList(string tempCacheName, int tempSettleType, decimal tempRate)
        {
            #region //数据缓存方式取数
            StringBuilder strMsg = new StringBuilder();
            DataTable table = null;
            DataTable FeeDetial = null;
            DataTable totalTable = null;
            DataSet ds = null;

            if (Session[tempCacheName] != null)
            {
                ds = (System.Data.DataSet)Session[tempCacheName];
            }
            table = ds.Tables[0];
            FeeDetial = ds.Tables[1];
            totalTable = ds.Tables[2];

            strMsg.Append("{");
            strMsg.Append("total:");
            strMsg.Append("[");
            // Each pass reads row 0's values, whatever the value of i.
            for (int i = 0; i < totalTable.Rows.Count; i++)
            {
                // These values go out unparsed and unquoted, exactly as ToString renders them.
                strMsg.Append("{\"recvrmb\":" + totalTable.Rows[0]["RECVRMB"].ToString() + ",");
                strMsg.Append("\"recvusd\":" + totalTable.Rows[0]["RECVUSD"].ToString() + ",");
                strMsg.Append("\"payrmb\":" + totalTable.Rows[0]["PAYRMB"].ToString() + ",");
                strMsg.Append("\"payusd\":" + totalTable.Rows[0]["PAYUSD"].ToString() + ",");

                decimal decRecvRmb = decimal.Parse(totalTable.Rows[0]["TOTALRMB"].ToString());
                strMsg.Append("\"totalrmb\":" + decRecvRmb.ToString() + ",");
                decimal decRecvUsd = decimal.Parse(totalTable.Rows[0]["TOTALUSD"].ToString());
                strMsg.Append("\"totalusd\":" + decRecvUsd.ToString() + ",");
                decimal decRecvTotal = 0;
                // Type 1 adds the converted USD total to the RMB total; any other type adds the
                // converted RMB total to the USD total. Example: TOTALRMB 1000, TOTALUSD 15, rate
                // 6.8337 and type 1 give 1000 + 102.51 = 1102.51.
                if (tempSettleType == 1)
                {
                    decRecvTotal = decRecvRmb + decimal.Parse(C1Round(double.Parse((decRecvUsd * dExchangeRate).ToString()), 2).ToString());
                }
                else
                {
                    decRecvTotal = decRecvUsd + decimal.Parse(C1Round(double.Parse((decRecvRmb * dExchangeRate).ToString()), 2).ToString());
                }
                strMsg.Append("\"finaltotal\":" + decRecvTotal.ToString() + "}");
            }
            strMsg.Append("]");
            strMsg.Append("}");
            #endregion
            return strMsg.ToString();
        }

        /// <summary>
        /// C1Round 四舍五入 有小数位数控制
        /// </summary>
        /// <param name="value">参与运算的数值</param>
        /// <param name="digit">小数位数</param>
        /// <returns></returns>
        public double C1Round(double value, int digit)
        {
            //保留小数位数的乘数 
            double multiplier = Math.Pow(10, digit);

            //利用入的数来乘该数，得到被加数。 
            double tmp = value * multiplier;

            //对tmp进行四舍五入 
            tmp += 0.5;

            //返回加工后的计算值 
            return Math.Floor(tmp) / multiplier;
        }

        /// <summary>
        /// Defines the nine columns of the direct fee cache. Columns.Add with only a name makes
        /// each column a string, so amounts are stored as text and parsed back with decimal.Parse.
        /// </summary>
        private DataTable CreateFeeTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("GID");
            dt.Columns.Add("BSNO");
            dt.Columns.Add("FEETYPE");
            dt.Columns.Add("CUSTOMERNAME");
            dt.Columns.Add("FEENAME");
            dt.Columns.Add("CURRENCY");
            dt.Columns.Add("AMOUNT");
            dt.Columns.Add("CTL");
            dt.Columns.Add("UCTL");
            return dt;
        }

        public string UnicodeToGB(string text)
        {
            System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
            byte[] encodedBytes = unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim()));
            text = unicode.GetString(encodedBytes);
            return text;
        }

        /// <summary>
        /// unicode转换成汉字
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text)
        {
            //匹配汉字Unicode码的正则表达式
            var regex = new System.Text.RegularExpressions.Regex("([\\w]+)|(\\\\u([\\w]{4}))");
            var matchCollection = regex.Matches(text);
            if (matchCollection != null && matchCollection.Count > 0)
            {
                StringBuilder result = new StringBuilder();
                foreach (var item in matchCollection)
                {
                    string str = item.ToString();
                    if (str.IndexOf("\\") >= 0)
                    {
                        //取出汉字的编码
                        string word = str.Substring(2);

                        //高/低字节
                        byte[] bytes = new byte[2];
                        int highByte = Convert.ToInt32(word.Substring(0, 2), 16);
                        int lowByte = Convert.ToInt32(word.Substring(2), 16);

                        //转换成汉字
                        bytes[0] = (byte)lowByte;
                        bytes[1] = (byte)highByte;
                        result.Append(System.Text.Encoding.Unicode.GetString(bytes));
                    }
                    else
                    {
                        result.Append(str);
                    }
                }
                return result.ToString();
            }
            else
            {
                return text;
            }
        }

        /// <summary>
        /// 从XML转换出费用信息
        /// </summary>
        /// <param name="strXml">费用信息XML</param>
        /// <returns>费用信息列表</returns>
        private IList<FeeDoEntity> GetFeeDoXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml fetches no external DTD or entity.
            xmlDoc.XmlResolver = null;
            IList<FeeDoEntity> listFeeDo = new List<FeeDoEntity>();
            try
            {
                xmlDoc.LoadXml(strXml);
                // Expected shape: the root must be the document's first node, so nothing such as
                // an XML declaration may precede it. The root's first child holds one element per
                // fee. Each fee's first six children give, in order, FeeID, FeeName, DoAmount,
                // Category, FeeType and Orig; fewer children or non-numeric values throw.
                for (int i = 0; i < xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes.Count; i++)
                {
                    FeeDoEntity eneityFeeDo = new FeeDoEntity();
                    eneityFeeDo.FeeID = xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    eneityFeeDo.FeeName = xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    eneityFeeDo.DoAmount = decimal.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    eneityFeeDo.Category = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    eneityFeeDo.FeeType = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    eneityFeeDo.Orig = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[5].InnerText.Trim());
                    listFeeDo.Add(eneityFeeDo);
                }
            }
            catch (Exception e)
            {
                // Any load or parse error propagates to the caller.
                throw e;
            }
            return listFeeDo;
        }
    }
}

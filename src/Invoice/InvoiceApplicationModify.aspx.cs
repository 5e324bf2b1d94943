/*
 * Submits an invoice application built from a bill-and-fee DataSet kept in Session under the key
 * passed as "postsession". Page_Load reads the settlement currency, both exchange rates and the
 * header-field flags from the query string into fields and mirrors them into hidden inputs. On the
 * first request it fills the header fields from the first bill. When the client posts back with
 * h_enter set to "1", PostInvoiceApplication turns matching bill/fee rows into FeeDoEntity
 * objects, serialises them to XML with CreateFeeDoXml and inserts the application through
 * InvoiceApplicationDA. Every method expects bills in table 0, fee rows in table 1 and a row with
 * TOTALRMB and TOTALUSD in table 2. The ViewState keys "enter", "SaveState", "RunSettleID" and
 * "InvoiceAppID" record what has already run, so a repeated postback does not insert a second
 * time.
 */
using System;
using System.Data;
using System.Text;
using System.ComponentModel;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;

using System.Collections.Generic;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationModify : System.Web.UI.Page
    {
        /// <summary>
        /// Display name from Session; it is quoted in the auditor message text and passed to
        /// InsertRunSettle.
        /// </summary>
        private string strShowName; 
        private string strUserID;
        private string strCacheName;
        /// <summary>
        /// Raw "currency" query value. "1" settles in RMB and "2" in USD; in
        /// SaveInvoiceApplication, "3" keeps both totals unconverted with a rate of 1.
        /// </summary>
        private string strSettleCurrency;
        /// <summary>
        /// Taken from the "rex" query value. It converts USD totals when settling in RMB and is the
        /// ExchangeRate given to fee rows whose currency is USD.
        /// </summary>
        private decimal usdToRmb;
        /// <summary>
        /// Taken from the "uex" query value. It converts RMB totals when settling in USD and is the
        /// ExchangeRate given to fee rows whose currency is RMB.
        /// </summary>
        private decimal rmbToUsd;
        /// <summary>
        /// Decoded "rn" value. When h_rename is non-empty, PostInvoiceApplication replaces the XML
        /// fee list with a single line carrying this name.
        /// </summary>
        private string strRename;
        /// <summary>
        /// Parsed from "detail" and only copied into h_isdetail for the client.
        /// </summary>
        private int isShowDetail;

        /// <summary>
        /// These flags default to 0 and are set from the query string. Only the value 1 makes
        /// ResovlePostSessionTable fill the matching header field; any other value leaves that
        /// field as it is.
        /// </summary>
        private int isCustNo = 0;
        private int isVessel = 0;
        private int isMblno = 0;
        private int isEtd = 0;
        private int isPol = 0;
        private int isPod = 0;
        private string strCompanyID;
        private string strDeptName;
        /// <summary>
        /// Decoded "oplb" value. Its lower-case form picks the OPLBNAME filter added to the header
        /// query.
        /// </summary>
        private string stroplb;
        /// <summary>
        /// Runs on every request. Fields do not survive a postback, so every query value is parsed
        /// again each time before any branch below uses it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // This value is the Session key of the DataSet; every later method reads that same
            // key.
            if (Request.QueryString["postsession"] != null)
            {
                strCacheName = Request.QueryString["postsession"].ToString();
                h_cachename.Value = strCacheName;
                txt_type.Value = "申请发票";
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if(Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if( Request.QueryString["currency"] != null)
            {
                strSettleCurrency = Request.QueryString["currency"].ToString();
                // The value must parse as an integer. Values other than 1 and 2 still reach the
                // hidden fields but leave txt_currency unchanged.
                int tempCurrency = int.Parse(strSettleCurrency);
                h_currency.Value = tempCurrency.ToString();
                switch(tempCurrency)
                {
                    case 1:
                        txt_currency.Value = "RMB";
                        break;
                    case 2:
                        txt_currency.Value = "USD";
                        break;
                }
                h_settlecurrency.Value = strSettleCurrency;
            }
            if(Request.QueryString["uex"] != null)
            {
                // decimal.Parse uses the server culture, so the rate must be written in that
                // culture's number format.
                rmbToUsd = decimal.Parse(Request.QueryString["uex"].ToString());
                h_rmbtousd.Value = rmbToUsd.ToString();
            }
            if(Request.QueryString["rex"] != null)
            {
                usdToRmb = decimal.Parse(Request.QueryString["rex"].ToString());
                h_usdtormb.Value = usdToRmb.ToString();
            }


            if (Request.QueryString["cno"] != null)
            {
                isCustNo = int.Parse(Request.QueryString["cno"].ToString());
                h_iscustno.Value = isCustNo.ToString();
            }
            if (Request.QueryString["vel"] != null)
            {
                isVessel = int.Parse(Request.QueryString["vel"].ToString());
                h_isvessel.Value = isVessel.ToString();
            }  
            if (Request.QueryString["mbl"] != null)
            {
                isMblno = int.Parse(Request.QueryString["mbl"].ToString());
                h_ismblno.Value = isMblno.ToString();
            }
            if (Request.QueryString["etd"] != null)
            {
                isEtd = int.Parse(Request.QueryString["etd"].ToString());
                h_isetd.Value = isEtd.ToString();
            }
            if (Request.QueryString["pol"] != null)
            {
                isPol = int.Parse(Request.QueryString["pol"].ToString());
                h_ispol.Value = isPol.ToString();
            }
            if (Request.QueryString["pod"] != null)
            {
                isPod = int.Parse(Request.QueryString["pod"].ToString());
                h_ispod.Value = isPod.ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = UnicodeToGB(Request.QueryString["oplb"].ToString());
            }
            if(Request.QueryString["rn"] != null)
            {
                strRename = UnicodeToGB(Request.QueryString["rn"].ToString());
                h_rename.Value = strRename;
            }
            if( Request.QueryString["detail"] != null)
            {
                isShowDetail = int.Parse(Request.QueryString["detail"].ToString());
                h_isdetail.Value = isShowDetail.ToString();
            }
            // ViewState "enter" is null only before the first postback, so the header fields are
            // filled once and later edits are not overwritten.
            if (ViewState["enter"] == null)
            {
                ResovlePostSessionTable(strCacheName);               
                ViewState["enter"] = "0";
            }
            // The client sets h_enter to "1" to request submission. PostInvoiceApplication still
            // checks ViewState, so the insert happens at most once per page view state.
            if (h_enter.Value.Trim() == "1")
            {
                PostInvoiceApplication(strCacheName);
            }
            
        }

        /// <summary>
        /// Fills the header fields from the view VW_Settlement. The loop runs only for i = 0, so
        /// only the first bill's BSNO is used. Each header field is filled only when its query flag
        /// is 1, and always from row 0 of the query result.
        /// </summary>
        private void ResovlePostSessionTable(string tempPostSessionName)
        {
            DataTable dtbBill = null;
            DataTable dtbFinance = null;
            DataTable dtbRename = null;
            DataSet dstPostSession = null;
            if (Session[tempPostSessionName] != null)
            {
                dstPostSession = (DataSet)Session[tempPostSessionName];
            }
            dtbBill = dstPostSession.Tables[0];
            dtbFinance = dstPostSession.Tables[1];
            dtbRename = dstPostSession.Tables[2];
            for (int i = 0; i < 1; i++)
            {
                // The BSNO comes from the session DataSet. Its single quotes are doubled before it
                // is placed in the SQL literal.
                string tempBsNo = dtbBill.Rows[i]["BSNO"].ToString();
                #region 查询制单信息
                /// <summary>
                /// 查询制单信息
                /// </summary>
                
                InvoiceDA invoiceDA = new InvoiceDA();
                string sqlCustNo = "SELECT BSNO,VESSEL+' '+VOYNO as VESSELVOYAGE,MBLNO,CASE WHEN ETD IS NULL THEN '' ELSE ETD END AS ETD,PORTLOAD,PORTDISCHARGE,CUSTNO FROM VW_Settlement WHERE BSNO = '" + tempBsNo.Replace("'", "''") + "'";
                // Each known operation key adds an equality filter on OPLBNAME. A key not listed
                // here adds no filter, so the query matches that BSNO across every operation
                // category.
                switch (stroplb.ToLower())
                { 
                    case "op_seae":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='海运出口' ";
                        break;
                    case "op_zenmerio":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='海运进口' ";
                        break;
                    case "tmswlbshead":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='陆运托运' ";
                        break;
                    case "wms_fee":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='仓储费' ";
                        break;
                    case "wms":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='仓储入库' ";
                        break;
                    case "wms_out":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='仓储出库' ";
                        break;
                    case "tmswlpchead":
                        sqlCustNo = sqlCustNo + " and OPLBNAME='陆运派车' ";
                        break;
                }
                DataTable dtbCustNo = invoiceDA.GetExcuteSql(sqlCustNo).Tables[0];
                if (isCustNo == 1)
                    txt_custno.Value = dtbCustNo.Rows[0]["CUSTNO"].ToString();
                if (isVessel == 1)
                    txt_vesselvoyage.Value = dtbCustNo.Rows[0]["VESSELVOYAGE"].ToString();
                if (isMblno == 1)
                    txt_mblno.Value = dtbCustNo.Rows[0]["MBLNO"].ToString();
                // A null ETD becomes the empty string in the SQL CASE, and SQL Server converts an
                // empty string to 1900-01-01 when the column is a datetime. That default text is
                // shown as a blank field.
                if (isEtd == 1)
                    txt_etd.Value = dtbCustNo.Rows[0]["ETD"].ToString() == "1900-1-1 0:00:00" ? "" : dtbCustNo.Rows[0]["ETD"].ToString();
                if (isPol == 1)
                    txt_pol.Value = dtbCustNo.Rows[0]["PORTLOAD"].ToString();
                if (isPod == 1)
                    txt_pod.Value = dtbCustNo.Rows[0]["PORTDISCHARGE"].ToString();
                #endregion
            }
            // The customer name always comes from the first fee row, whatever its BSNO.
            h_customername.Value = dtbFinance.Rows[0]["CUSTOMERNAME"].ToString();
        }
       

        /// <summary>
        /// Builds one RunFeeDoEntity for every bill/fee pair whose BSNO values match after
        /// trimming, plus one RunFeeSettlementEntity. The settlement's GID is also each fee's
        /// RunSettleID, and InsertRunSettle writes them together. The ViewState "SaveState" guard
        /// stops a second insert after a success.
        /// </summary>
        private void SaveInvoiceApplication(string tempPostSessionName)
        {
            int tempFeeType = 0;
            DataTable dtbBill = null;
            DataTable dtbFinance = null;
            DataTable dtbExchangeRate = null;
            DataSet dstPostSession = null;
            if (Session[tempPostSessionName] != null)
            {
                dstPostSession = (DataSet)Session[tempPostSessionName];
            }
            dtbBill = dstPostSession.Tables[0];
            dtbFinance = dstPostSession.Tables[1];
            dtbExchangeRate = dstPostSession.Tables[2];
            RunFeeDoDA tempRunFeeDoDA = new RunFeeDoDA();
            if(ViewState["SaveState"] == null)
            {
                string tempCustomerName = "";
                string strRunID = System.Guid.NewGuid().ToString();
                IList<RunFeeDoEntity> tempRunFeeDoEntities = new List<RunFeeDoEntity>();
                for(int i=0; i < dtbBill.Rows.Count; i++)
                {
                    for(int j=0; j < dtbFinance.Rows.Count; j++)
                    {
                        // The customer name is taken from fee row 0 on every bill pass, even when
                        // that row belongs to a different BSNO.
                        if(j == 0)
                        {
                            tempCustomerName = dtbFinance.Rows[j]["CUSTOMERNAME"].ToString();
                        }
                        if(dtbBill.Rows[i]["BSNO"].ToString().Trim() != dtbFinance.Rows[j]["BSNO"].ToString().Trim())
                        {
                            continue;
                        }
                        RunFeeDoEntity tempRunFeeDoEntity = new RunFeeDoEntity();
                        tempRunFeeDoEntity.FeeID = dtbFinance.Rows[j]["GID"].ToString();
                        tempRunFeeDoEntity.FeeType = int.Parse(dtbFinance.Rows[j]["FEETYPE"].ToString());
                        // Holds the FeeType of the last matched fee row. BillType receives it
                        // first, but the later assignment of 2 replaces it.
                        tempFeeType = tempRunFeeDoEntity.FeeType;
                        tempRunFeeDoEntity.Currency = dtbFinance.Rows[j]["CURRENCY"].ToString();
                        tempRunFeeDoEntity.Amount = decimal.Parse(dtbFinance.Rows[j]["AMOUNT"].ToString());
                        tempRunFeeDoEntity.DoAmount = decimal.Parse(dtbFinance.Rows[j]["CTL"].ToString());
                        tempRunFeeDoEntity.UnsettleAmount = decimal.Parse(dtbFinance.Rows[j]["UCTL"].ToString());
                        tempRunFeeDoEntity.CustomerName = dtbFinance.Rows[j]["CUSTOMERNAME"].ToString();
                        tempRunFeeDoEntity.FeeName = dtbFinance.Rows[j]["FEENAME"].ToString();
                        tempRunFeeDoEntity.OriginalFeeName = dtbFinance.Rows[j]["FEENAME"].ToString();
                        tempRunFeeDoEntity.OriginalFeeCSTL = decimal.Parse(dtbFinance.Rows[j]["CTL"].ToString());
                        // The same ExchangeRate is applied to every fee row according to the
                        // settlement currency, not the row's own currency.
                        if(strSettleCurrency == "1")
                        {
                            tempRunFeeDoEntity.ExchangeRate = usdToRmb;
                        }
                        else if (strSettleCurrency == "2")
                        {
                            tempRunFeeDoEntity.ExchangeRate = rmbToUsd;
                        }
                        tempRunFeeDoEntity.BSNO = dtbBill.Rows[i]["BSNO"].ToString();
                        tempRunFeeDoEntity.MBLNO = dtbBill.Rows[i]["MBLNO"].ToString();
                        tempRunFeeDoEntity.HBLNO = dtbBill.Rows[i]["HBLNO"].ToString();
                        tempRunFeeDoEntity.GID = System.Guid.NewGuid().ToString();
                        tempRunFeeDoEntity.Category = 6;
                        tempRunFeeDoEntity.BSType = 1;
                        tempRunFeeDoEntity.BillStatus = 2;
                        tempRunFeeDoEntity.Remark = "";
                        tempRunFeeDoEntity.OrigCurrency = "";
                        tempRunFeeDoEntity.RunSettleID = strRunID;
                        tempRunFeeDoEntity.InvoiceSettleNO = "";
                        tempRunFeeDoEntity.CreateUser = strUserID;
                        tempRunFeeDoEntity.CompanyID = strCompanyID;
                        tempRunFeeDoEntities.Add(tempRunFeeDoEntity);
                    }
                }
                RunFeeSettlementEntity tempRunFeeSettlementEntity = new RunFeeSettlementEntity();
                tempRunFeeSettlementEntity.GID = strRunID;
                tempRunFeeSettlementEntity.BillType = tempFeeType;
                tempRunFeeSettlementEntity.BillStatus = 1;

                tempRunFeeSettlementEntity.CreateUser = strUserID;
                tempRunFeeSettlementEntity.PayableTime = DateTime.MinValue;
                tempRunFeeSettlementEntity.CustomerName = tempCustomerName;
                tempRunFeeSettlementEntity.SettleType = 1;
                tempRunFeeSettlementEntity.Remark = txt_remark.Value.Trim();
                tempRunFeeSettlementEntity.BillType = 2;//019修改为2表示货代系统与结算系统通用，否则结算系统无法看到发票
                tempRunFeeSettlementEntity.Type = 2;//019修改为2表示货代系统与结算系统通用，否则结算系统无法看到发票
                tempRunFeeSettlementEntity.VoucherNO = "";
                tempRunFeeSettlementEntity.FinancialVoucher = "";
                tempRunFeeSettlementEntity.CompanyID = strCompanyID;
                // The table 2 totals are parsed with decimal.Parse, so both columns must hold
                // numeric text.
                decimal tempRunRMB = decimal.Parse(dtbExchangeRate.Rows[0]["TOTALRMB"].ToString());
                decimal tempRunUSD = decimal.Parse(dtbExchangeRate.Rows[0]["TOTALUSD"].ToString());
                decimal tempAmountRmb = 0;
                decimal tempAmountUsd = 0;
                if (strSettleCurrency == "1")
                {
                    // Example: TOTALUSD 100, usdToRmb 6.8 and TOTALRMB 50 give 680.00 + 50 =
                    // 730.00 RMB. Rate is 6.8 only because the USD total is non-zero; otherwise it
                    // is 1.
                    tempAmountRmb = StatisticSettleAmount(tempRunUSD, usdToRmb) + tempRunRMB;
                    tempRunFeeSettlementEntity.Rate = (tempRunUSD != 0 ? usdToRmb : 1);
                }
                else if (strSettleCurrency == "2")
                {
                    tempAmountUsd = StatisticSettleAmount(tempRunRMB, rmbToUsd) + tempRunUSD;
                    tempRunFeeSettlementEntity.Rate = (tempRunRMB != 0 ? rmbToUsd : 1);
                }
                else if(strSettleCurrency == "3")
                {
                    tempAmountRmb = tempRunRMB;
                    tempAmountUsd = tempRunUSD;
                    tempRunFeeSettlementEntity.Rate = 1;
                }
                
                tempRunFeeSettlementEntity.AmountRMB = tempAmountRmb;
                tempRunFeeSettlementEntity.AmountUSD = tempAmountUsd;
                tempRunFeeSettlementEntity.AccountRMB = "";
                tempRunFeeSettlementEntity.AccountUSD = "";
                tempRunFeeSettlementEntity.ChequeNo = "";
                tempRunFeeSettlementEntity.ChequeNoUsd = "";
                tempRunFeeSettlementEntity.CHEQUENUMREMARK = "";
                // A return of 1 is treated as success. That branch sets ViewState "RunSettleID",
                // which later makes PostInvoiceApplication skip its insert.
                int tempResult = tempRunFeeDoDA.InsertRunSettle(tempRunFeeDoEntities, tempRunFeeSettlementEntity, strUserID, strShowName, "UNPAYSETTLE");
                if (tempResult == 1)
                {
                    ViewState["enter"] = "1";
                    ViewState["SaveState"] = "1";
                    ViewState["RunSettleID"] = tempRunFeeSettlementEntity.GID;
                    // The script shows an alert, calls refresh() and reloads the window that
                    // opened the parent, so its list shows the new settlement.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算保存成功');refresh();window.parent.opener.location.href = window.parent.opener.location.href;</script>");
                }
                else
                {
                    ViewState["enter"] = "1";
                    // Removing SaveState lets the next call build and insert the settlement again.
                    ViewState.Remove("SaveState");
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('付费结算保存失败');refresh()</script>");
                }
            }
        }


        /// <summary>
        /// Builds and inserts the invoice application. It runs only while neither ViewState
        /// "RunSettleID" nor "InvoiceAppID" is set, so a successful submit or settlement blocks any
        /// further insert.
        /// </summary>
        private void PostInvoiceApplication(string tempPostSessionName)
        {
            DataTable dtbBill = null;
            DataTable dtbFinance = null;
            DataTable dtbExchangeRate = null;
            DataSet dstPostSession = null;
            if (Session[tempPostSessionName] != null)
            {
                dstPostSession = (DataSet)Session[tempPostSessionName];
            }
            dtbBill = dstPostSession.Tables[0];
            dtbFinance = dstPostSession.Tables[1];
            dtbExchangeRate = dstPostSession.Tables[2];

            // A fresh GUID is generated on every call and becomes the application's GID.
            string strRunSettleID = System.Guid.NewGuid().ToString();

            string tempCustomerName = "";
            InvoiceApplicationEntity tempInvoiceAppEntity = new InvoiceApplicationEntity();
            InvoiceApplicationDA tempInvoiceAppDA = new InvoiceApplicationDA();
            if (ViewState["RunSettleID"] == null && ViewState["InvoiceAppID"] == null)
            {
                #region 从财务清单中获取币种
                // Example: with currency "1", rmb 200, usd 10 and usdToRmb 6.8, the USD part
                // rounds to 68.00 and the total is 268.00. Rate is the exchange rate only when the
                // foreign total is non-zero.
                decimal rmb = decimal.Parse(dtbExchangeRate.Rows[0]["TOTALRMB"].ToString());
                decimal usd = decimal.Parse(dtbExchangeRate.Rows[0]["TOTALUSD"].ToString());
                decimal tempTotalAmount = 0;
                if (strSettleCurrency == "1")
                {
                    tempTotalAmount = StatisticSettleAmount(usd, usdToRmb) + rmb;
                    tempInvoiceAppEntity.Rate = (usd != 0 ? usdToRmb : 1);
                }
                else if (strSettleCurrency == "2")
                {
                    tempTotalAmount = StatisticSettleAmount(rmb, rmbToUsd) + usd;
                    tempInvoiceAppEntity.Rate = (rmb != 0 ? rmbToUsd : 1);
                }
                #endregion

                // Both lists hold the same entity objects. tempFeeDoEntityList goes to
                // InsertInvoiceApplication. tempFeeDoEntities becomes the FeeItem XML and may be
                // replaced by one renamed line.
                IList<FeeDoEntity> tempFeeDoEntityList = new List<FeeDoEntity>();
                IList<FeeDoEntity> tempFeeDoEntities = new List<FeeDoEntity>();
                for (int i = 0; i < dtbBill.Rows.Count; i++)
                {
                    // Every fee row is compared with every bill. A fee row whose BSNO matches no
                    // bill is never added.
                    for (int j = 0; j < dtbFinance.Rows.Count; j++)
                    {
                        if (j == 0)
                        {
                            tempCustomerName = dtbFinance.Rows[j]["CUSTOMERNAME"].ToString();
                        }
                        if (dtbBill.Rows[i]["BSNO"].ToString().Trim() != dtbFinance.Rows[j]["BSNO"].ToString().Trim())
                        {
                            continue;
                        }

                        #region Build the feedo entity.

                        FeeDoEntity tempFeeDoEntity = new FeeDoEntity();
                        tempFeeDoEntity.FeeID = dtbFinance.Rows[j]["GID"].ToString();
                        tempFeeDoEntity.FeeType = int.Parse(dtbFinance.Rows[j]["FEETYPE"].ToString());
                        tempFeeDoEntity.Currency = dtbFinance.Rows[j]["CURRENCY"].ToString();
                        tempFeeDoEntity.Amount = decimal.Parse(dtbFinance.Rows[j]["AMOUNT"].ToString());
                        tempFeeDoEntity.DoAmount = decimal.Parse(dtbFinance.Rows[j]["CTL"].ToString());
                        tempFeeDoEntity.UnsettleAmount = decimal.Parse(dtbFinance.Rows[j]["UCTL"].ToString());
                        tempFeeDoEntity.CustomerName = dtbFinance.Rows[j]["CUSTOMERNAME"].ToString();
                        tempFeeDoEntity.FeeName = dtbFinance.Rows[j]["FEENAME"].ToString();
                        tempFeeDoEntity.OriginalFeeName = dtbFinance.Rows[j]["FEENAME"].ToString();
                        tempFeeDoEntity.OriginalFeeCSTL = decimal.Parse(dtbFinance.Rows[j]["CTL"].ToString());
                        tempFeeDoEntity.BSNO = dtbBill.Rows[i]["BSNO"].ToString();
                        tempFeeDoEntity.MBLNO = dtbBill.Rows[i]["MBLNO"].ToString();
                        tempFeeDoEntity.HBLNO = dtbBill.Rows[i]["HBLNO"].ToString();
                        tempFeeDoEntity.BillNO = "";
                        tempFeeDoEntity.GID = System.Guid.NewGuid().ToString();
                        tempFeeDoEntity.Category = 6;
                        tempFeeDoEntity.BSType = 1;
                        tempFeeDoEntity.BillStatus = 2;
                        tempFeeDoEntity.Remark = "";
                        tempFeeDoEntity.Orig = 1;//2经确认改名为1，2：2018-06-22 以运费结算添加的费用需要添加变更记录—标识为2：运费结算，这里发票需要添加为1
                        tempFeeDoEntity.OrigCurrency = dtbFinance.Rows[j]["CURRENCY"].ToString();
                        // Here the rate follows the fee row's own currency: USD rows get usdToRmb,
                        // RMB rows get rmbToUsd, and any other currency gets 1.
                        if (tempFeeDoEntity.Currency == "USD")
                        {
                            tempFeeDoEntity.ExchangeRate = usdToRmb;
                        }
                        else if (tempFeeDoEntity.Currency == "RMB")
                        {
                            tempFeeDoEntity.ExchangeRate = rmbToUsd;
                        }
                        else
                        {
                            tempFeeDoEntity.ExchangeRate = 1;
                        }
                        tempFeeDoEntity.CompanyID = strCompanyID;
                        tempFeeDoEntityList.Add(tempFeeDoEntity);
                        tempFeeDoEntities.Add(tempFeeDoEntity);
                        #endregion

                    }
                }
                // When a rename is given, the XML lists one synthetic fee instead of the real
                // ones. It has Category 7 and Orig 3, and its amount is the whole total. The real
                // fees still go to the insert through tempFeeDoEntityList.
                if (h_rename.Value.Trim() != "")
                {
                    var tempFeeItem = new FeeDoEntity();
                    tempFeeItem.FeeID = System.Guid.NewGuid().ToString();
                    tempFeeItem.FeeType = 1;
                    tempFeeItem.Currency = (strSettleCurrency == "1" ? "RMB" : "USD");
                    // h_total is expected to be "<currency> <amount>" separated by one space.
                    // Example: "RMB 268.00" gives 268.00 from token 1.
                    string[] actualTotalFee = h_total.Value.Trim().Split(' ');
                    tempFeeItem.Amount = decimal.Parse(actualTotalFee[1]);
                    tempFeeItem.DoAmount = decimal.Parse(actualTotalFee[1]);
                    tempFeeItem.UnsettleAmount = 0;
                    // The customer name is copied from the last built fee, so at least one
                    // bill/fee pair must have matched before a rename can be applied.
                    tempFeeItem.CustomerName = tempFeeDoEntityList[tempFeeDoEntityList.Count - 1].CustomerName;
                    tempFeeItem.FeeName = strRename;
                    tempFeeItem.OriginalFeeName = strRename;
                    tempFeeItem.OriginalFeeCSTL = decimal.Parse(actualTotalFee[1]);
                    tempFeeItem.BSNO = "";
                    tempFeeItem.MBLNO = h_mblno.Value.Trim();
                    tempFeeItem.HBLNO = "";
                    tempFeeItem.BillNO = "";
                    tempFeeItem.GID = System.Guid.NewGuid().ToString();
                    tempFeeItem.Category = 7;//改名标识
                    tempFeeItem.BSType = 1;
                    tempFeeItem.BillStatus = 2;
                    tempFeeItem.Remark = "";
                    tempFeeItem.Orig = 3;
                    tempFeeItem.OrigCurrency = (strSettleCurrency == "1" ? "RMB" : "USD");
                    if (tempFeeItem.Currency == "USD")
                    {
                        tempFeeItem.ExchangeRate = usdToRmb;
                    }
                    else if (tempFeeItem.Currency == "RMB")
                    {
                        tempFeeItem.ExchangeRate = rmbToUsd;
                    }
                    else
                    {
                        tempFeeItem.ExchangeRate = 1;
                    }
                    tempFeeItem.CompanyID = strCompanyID;
                    tempFeeDoEntities.Clear();
                    tempFeeDoEntities.Add(tempFeeItem);
                }


                tempInvoiceAppEntity.GID = strRunSettleID;
                tempInvoiceAppEntity.InvoiceNO = txt_invoiceno.Value.Trim();           //发票号
                tempInvoiceAppEntity.BillStatus = 2;                                   //发票拿取状态：2--从财务清单拿取，1--从运费结算单拿取,3--批量
                tempInvoiceAppEntity.Currency = txt_currency.Value.Trim().ToUpper();   //制单币种
                tempInvoiceAppEntity.InvoiceCustomer = h_payable.Value.Trim();         //开票客户
                tempInvoiceAppEntity.CustomerName = tempCustomerName;                  //结算客户
                // FeeItem stores the whole fee list as the XML text produced by CreateFeeDoXml.
                tempInvoiceAppEntity.FeeItem = CreateFeeDoXml(tempFeeDoEntities).OuterXml;//费用和金额汇总
                tempInvoiceAppEntity.AmountList = "";                                  //无用字段
                tempInvoiceAppEntity.BillNO = "";                                      //单号类别：IV申请+年份(YYYYMM)+xxx顺序号
                tempInvoiceAppEntity.BSNO = h_custno.Value.Trim();                     //提单 or CustNO
                tempInvoiceAppEntity.Applicant = strUserID;                            //申请人
                tempInvoiceAppEntity.Remark = txt_remark.Value.Trim();                 //申请发票备注
                tempInvoiceAppEntity.AmountCapital = h_capitial.Value.Trim();          //大写金额
                tempInvoiceAppEntity.VesselVoyage = h_vesselvoyage.Value.Trim();       //vessel and voyage
                // Same format as above: the second space-separated token of h_total becomes
                // ApplyAmount.
                string[] totalFee = h_total.Value.Trim().Split(' ');
                tempInvoiceAppEntity.ApplyAmount = decimal.Parse(totalFee[1]);                     //申请总金额
                tempInvoiceAppEntity.MBLNO = h_mblno.Value.Trim();                     //MBLNO
                // An empty ETD is stored as DateTime.MinValue. Any other text is parsed with
                // DateTime.Parse in the server culture.
                tempInvoiceAppEntity.ETD = h_etd.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(h_etd.Value.Trim());//ETD
                tempInvoiceAppEntity.POL = h_pol.Value.Trim();                         //POLOAD
                tempInvoiceAppEntity.POD = h_pod.Value.Trim();                         //PODISCHARGE
                tempInvoiceAppEntity.IsApply = true;                                   //申请提交与保存选项
                tempInvoiceAppEntity.CompanyID = strCompanyID;                                   //公司ID隔离数据

                // A return of 1 is treated as success. Any other value takes the failure branch,
                // which sets no InvoiceAppID.
                int tempResult = tempInvoiceAppDA.InsertInvoiceApplication(tempInvoiceAppEntity, tempFeeDoEntityList);
                if (tempResult == 1)
                {
                    ViewState["enter"] = "1";
                    ViewState["SaveState"] = "1";
                    ViewState["InvoiceAppID"] = tempInvoiceAppEntity.GID;
                    h_invoiceappid.Value = tempInvoiceAppEntity.GID;
                    // Reads the BILLNO stored with the new GID so the auditor message can quote
                    // it.
                    string strSql = "select BILLNO from ch_fee_invoiceapplication where GID='" + tempInvoiceAppEntity.GID + "'";
                    T_ALL_DA tempOP = new T_ALL_DA();
                    var billno = tempOP.GetStrSQL("BILLNO", strSql);
                    // One message goes to each auditor row returned for the company. If there are
                    // no auditors, no message is sent.
                    DataTable dtbAudit = tempInvoiceAppDA.GetMessageAuditor(strCompanyID);
                    IList<MessageEntity> tempMessageEntityList = new List<MessageEntity>();
                    MessageDA messageDA = new MessageDA();
                    MessageEntity tempMessageEntity = new MessageEntity();
                    if (dtbAudit.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtbAudit.Rows.Count; i++)
                        {
                            string userid = dtbAudit.Rows[i]["userid"].ToString();
                            // The same entity object is reused on every pass with a new GID. The
                            // list holds only that one item and is cleared after each
                            // CreateMessage call, so each call sends exactly one message.
                            tempMessageEntity.GID = Guid.NewGuid().ToString();
                            tempMessageEntity.Name = "InvoiceAppAudit";
                            tempMessageEntity.Description = "发票申请审核";
                            tempMessageEntity.IsRead = false;
                            tempMessageEntity.ReadCount = 0;
                            tempMessageEntity.MessageContent = strShowName + " 提交了发票号为："+ billno.ToString()+"的[发票审核] 申请";
                            tempMessageEntity.TaskID = "";
                            tempMessageEntity.TaskUrl = "Invoice/InvoiceMakeOut.aspx";
                            tempMessageEntity.Receiver = userid;
                            tempMessageEntity.Type = messageDA.GetMessageType(MessageType.INVOICEAPP);
                            tempMessageEntity.RecvType = 2;
                            tempMessageEntityList.Add(tempMessageEntity);
                            messageDA.CreateMessage(MessageType.INVOICEAPP, tempMessageEntityList);
                            tempMessageEntityList.Clear();
                        }
                    }
                    
                    // The apply button is disabled, and the script refreshes the opener and closes
                    // the window, so the user cannot submit again from this page.
                    btn_apply.Disabled = true;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('发票申请提交成功');refresh();window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                }
                else
                {
                    // InvoiceAppID stays unset on failure, so another postback with h_enter set to
                    // "1" will try the insert again.
                    ViewState["enter"] = "1";
                    ViewState.Remove("SaveState");
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('发票申请提交失败');refresh();</script>");
                }
            }
        }

        /// <summary>
        /// Builds a bill number as BANKSHEAD + "IV" + yyyyMM + a four-digit serial. The next serial
        /// follows the highest matching BILLNO found in either the invoice table or the application
        /// table.
        /// </summary>
        private string  CreateBillNO()
        {
            //单号类别：IV申请+年份(YYYYMM)+xxx顺序号
            int serialNumberMAXLength = 4;

            string generatedBillNumber = "";
            var tempList = new ArrayList();

            T_ALL_DA tempOP = new T_ALL_DA();
            // BANKSHEAD for the current company is the first part of the prefix.
            string strSql = "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'";
            string bankshead = tempOP.GetStrSQL("BANKSHEAD",strSql);
            string startWith = string.Format("{0}IV", bankshead);

            FeeDoDA feeDoDA = new FeeDoDA();
            // Year and month come from the database server clock rather than the web server clock.
            DateTime serverDateTime = feeDoDA.getServerDateTime();
            string tempYear = serverDateTime.Year.ToString();
            // The month is padded to two digits so the prefix always has a fixed length.
            string tempMonth = (serverDateTime.Month.ToString().Length < 2 ? "0" + serverDateTime.Month.ToString() : serverDateTime.Month.ToString());
            string tempYearMonth = tempYear + tempMonth;
            string billNOPrefix = startWith + tempYearMonth;//"IV"+年月（YYYYMM）


            // BILLNO is text, so DESC ordering is a string comparison. With fixed-width serials
            // the top row is the highest number.
            string strSqlz = " SELECT TOP 1 BILLNO FROM " +
                " (SELECT BILLNO FROM ch_fee_invoice WHERE BILLNO LIKE '" + bankshead.Replace("'", "''") + "IV" + tempYearMonth + "%'" +
                " UNION " +
                " SELECT BILLNO FROM ch_fee_invoiceapplication WHERE BILLNO LIKE '" + bankshead.Replace("'", "''") + "IV" + tempYearMonth + "%') as A" +
                " ORDER BY BILLNO DESC";
            DataTable dtbLastBillNO = feeDoDA.GetExcuteSql(strSqlz).Tables[0];
            // tempList holds four serial positions, all starting at 0.
            for (int i = 0; i < serialNumberMAXLength; i++)//COUNT 4 can be dynamic.
            {
                tempList.Add(0);
            }
            string billNO = "";
            if (dtbLastBillNO.Rows.Count > 0)
            {
                string lastBillNO = dtbLastBillNO.Rows[0][0].ToString();
                // The prefix is cut off, leaving only the serial digits.
                if (lastBillNO.IndexOf(billNOPrefix) >= 0)
                {
                    lastBillNO = lastBillNO.Substring(billNOPrefix.Length, lastBillNO.Length - billNOPrefix.Length);
                    //处理字符以‘0’开头的字符串，如果位数=4截取掉开头的‘0’
                    if (lastBillNO.Length == serialNumberMAXLength)
                    {
                        // Leading zeros are removed one at a time. Setting i to -1 restarts the
                        // scan at index 0 after each removal. Example: "0042" becomes "42".
                        for (int i = 0; i < lastBillNO.Length; i++)
                        {
                            //去掉开始开头'0'并重新获取单号
                            if (lastBillNO[i].ToString().IndexOf("0") == 0)
                            {
                                lastBillNO = lastBillNO.Remove(i, 1);
                                i = -1;
                                continue;
                            }
                            break;
                        }
                    }
                }
                //处理以运费结算产生发票的单号，会导致重复
                int orderNumber = int.Parse(lastBillNO);
                orderNumber++;
                string strNumber = orderNumber.ToString();
                // The incremented number is copied into tempList from the right. Example: 42 + 1 =
                // 43 gives 0, 0, '4', '3', which joins to "0043".
                for (int i = strNumber.Length - 1, k =(tempList.Count - 1); i >= 0 ; i--, k--)
                {
                    tempList[k] = strNumber[i];
                }
            }
            else
            {
                // With no earlier bill number this month, the last position becomes "1", so the
                // serial is "0001".
                int lastInt = int.Parse(tempList[tempList.Count - 1].ToString());
                tempList[(tempList.Count - 1)] = (lastInt+1).ToString();
            }
            // Positions still holding 0 and positions holding digit chars both print as single
            // digits when joined.
            for (int i = 0; i < tempList.Count; i++)
            {
                generatedBillNumber += tempList[i].ToString();
            }
            billNO = startWith + tempYearMonth + generatedBillNumber;
            return billNO;
        }

        public string UnicodeToGB(string text)
        {
            UnicodeEncoding ue = new UnicodeEncoding();
            text = ue.GetString(ue.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }

        public string UnicodeToGB_Old(string text)
        {
            // 正則表達式匹配中文字符
            MatchCollection mc = Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder str = new StringBuilder();
                //遍歷匹配出來的中文
                foreach (Match ma in mc)
                {
                    string temp = ma.Value;
                    //判斷是否爲中文，是則進行轉換
                    if (temp.IndexOf("\\") > -1)
                    {
                        string data = temp.Substring(2);
                        byte[] bts = new byte[2];
                        int execulte = Convert.ToInt32(data.Substring(0, 2), 16);
                        int execulte1 = Convert.ToInt32(data.Substring(2), 16);
                        bts[0] = (byte)execulte1;
                        bts[1] = (byte)execulte;
                        str.Append(Encoding.Unicode.GetString(bts));
                    }
                    else
                    {
                        str.Append(temp);
                    }
                }
                return str.ToString();
            }

            return text;
        }

        /// <summary>
        /// Multiplies the amount by the rate as decimals, goes through text to double, rounds to
        /// two places with C1Round, then goes back through text to decimal. Example: 10 × 6.8 =
        /// 68.0, which rounds to 68.
        /// </summary>
        private decimal StatisticSettleAmount(decimal tempOrigAmount, decimal tempRate)
        {
            decimal tempAmount = 0;
            tempAmount = decimal.Parse(C1Round(double.Parse((tempOrigAmount * tempRate).ToString()), 2).ToString());
            return tempAmount;
        }

        /// <summary>
        /// M端定义的四舍五入,根据小数位数确定四舍五入位数
        /// </summary>
        /// <param name="value">待舍入的值</param>
        /// <param name="digit">保留的小数位数</param>
        /// <returns></returns>
        public double C1Round(double value, int digit)
        {
            // The value is scaled by 10^digit, 0.5 is added and the result is floored, so halves
            // always round toward positive infinity. Example: 1.25 with one digit gives floor(13)
            // / 10 = 1.3, while -1.25 gives floor(-12) / 10 = -1.2.
            double d = Math.Pow(10, digit);
            double r = value * d;
            r += 0.5;
            return Math.Floor(r) / d;
        }

        /// <summary>
        /// Produces &lt;fees&gt;&lt;it&gt; with one &lt;do&gt; per fee. Each &lt;do&gt; holds g =
        /// FeeID, n = FeeName, p = DoAmount, c = Category, t = FeeType and o = Orig, in list order.
        /// An empty list still yields &lt;fees&gt;&lt;it/&gt;&lt;/fees&gt;.
        /// </summary>
        private XmlDocument CreateFeeDoXml(IList<FeeDoEntity> tempFeeDoEntities)
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement fees = xmlDocument.CreateElement("fees");
            XmlElement it1 = xmlDocument.CreateElement("it");

            foreach (FeeDoEntity tempFeeDoEntity in tempFeeDoEntities)
            {
                // Each child's InnerText is escaped by XmlDocument, so fee names containing markup
                // characters still give well-formed XML.
                XmlElement it = xmlDocument.CreateElement("do");
                XmlElement g = xmlDocument.CreateElement("g");
                g.InnerText = tempFeeDoEntity.FeeID;
                it.AppendChild(g);
                XmlElement n = xmlDocument.CreateElement("n");
                n.InnerText = tempFeeDoEntity.FeeName;
                it.AppendChild(n);
                XmlElement p = xmlDocument.CreateElement("p");
                p.InnerText = tempFeeDoEntity.DoAmount.ToString();
                it.AppendChild(p);
                XmlElement c = xmlDocument.CreateElement("c");
                c.InnerText = tempFeeDoEntity.Category.ToString();
                it.AppendChild(c);
                XmlElement t = xmlDocument.CreateElement("t");
                t.InnerText = tempFeeDoEntity.FeeType.ToString();
                it.AppendChild(t);
                XmlElement o = xmlDocument.CreateElement("o");
                o.InnerText = tempFeeDoEntity.Orig.ToString();
                it.AppendChild(o);
                it1.AppendChild(it);
            }
            // The single "it" wrapper is attached only after all fee entries have been added, so
            // the root always has exactly one child.
            fees.AppendChild(it1);
            xmlDocument.AppendChild(fees);
            return xmlDocument;
        }
        
    }
}

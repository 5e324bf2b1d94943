/*
 * Drives a popup page that turns a set of selected payable fees into a pay settlement. The bill,
 * fee and total tables come from a DataSet that another page leaves in Session under the key
 * passed as "obj". Exchange rates and the settlement currency code come from the query string. The
 * first request only builds a JSON totals summary for the client. Later postbacks are routed by
 * the hidden field h_enter: "1" saves or updates a draft run settlement, and "2" posts a final pay
 * settlement, either freshly or from that saved draft. ViewState keys "enter", "SaveState",
 * "RunSettleID" and "PaySettleID" record how far the workflow has gone, and the cancel button
 * undoes a posted settlement.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Log;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;


namespace CalbeRo.Settlements
{
    public partial class DoPaySettlement : System.Web.UI.Page
    {
        /// <summary>
        /// Read from Session on every request; it is written as CreateUser, SettleUser and the
        /// log's user on everything this page saves.
        /// </summary>
        private string strUserID;
        private string strShowName;
        /// <summary>
        /// Session key of the DataSet holding the bill table (0), fee table (1) and totals table
        /// (2); every handler that touches data requires it to be present.
        /// </summary>
        private string strCacheName;
        /// <summary>
        /// Currency code from the query string: "1" converts everything into the RMB total, "2"
        /// converts everything into the USD total, and "3" keeps the two currencies apart.
        /// </summary>
        private string strSettleCurrency; //结算收入币种

        /// <summary>
        /// Filled from the "rex" query value and kept at 0 when that value is absent, so any
        /// conversion that uses it then yields 0.
        /// </summary>
        private decimal usdToRmb = 0;
        /// <summary>
        /// Filled from the "uex" query value and kept at 0 when that value is absent.
        /// </summary>
        private decimal rmbToUsd = 0;

        private string strCompanyID;
        private string strDeptName;

        /// <summary>
        /// Runs on every request, including before btn_cancelsettle_Click, so the h_enter dispatch
        /// below has already happened by the time that button handler runs.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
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

            // The query string is read again on every postback, so the page URL must keep carrying
            // obj, currency, uex and rex for the later saves to see the same values.
            if (Request.QueryString["obj"] != null)
            {
                strCacheName = Request.QueryString["obj"].ToString();
            }

            if (Request.QueryString["currency"] != null)
            {
                string tempCy = Request.QueryString["currency"].ToString();
                strSettleCurrency = tempCy;
                h_settlecurrency.Value = strSettleCurrency;
            }

            if (Request.QueryString["uex"] != null)
            {
                // decimal.Parse throws on a non-numeric value, so a malformed rate stops the whole
                // page load. The value is also echoed into a hidden field for client-side use.
                rmbToUsd = decimal.Parse(Request.QueryString["uex"].ToString());  //美到人
                h_rmbtousd.Value = rmbToUsd.ToString();
            }

            if (Request.QueryString["rex"] != null)
            {
                usdToRmb = decimal.Parse(Request.QueryString["rex"].ToString()); //人到美
                h_usdtormb.Value = usdToRmb.ToString();
            }

            // Runs before the branch below so the user name and time boxes are filled on both
            // first loads and postbacks.
            InitDoSettlement();

            // ViewState "enter" is absent only on the first GET. Its value after that records the
            // last outcome: "1" after a successful save or post, "2" after a failed post.
            if (this.ViewState["enter"] == null)
            {
                ResovlePostSessionTable(strCacheName);
                this.ViewState["enter"] = "0";
            }
            else
            {
                //系统要求的条件-初始化条件
                if (h_enter.Value.Trim().Equals("1"))
                {
                    // h_enter is set client-side to choose the action. "1" goes to save, which
                    // inserts the draft the first time and updates it once ViewState "SaveState"
                    // exists.
                    SavePaySettle(strCacheName);
                }
                else if (h_enter.Value.Trim().Equals("2"))
                {
                    if (this.ViewState["enter"] != null)
                    {
                        // "2" goes to post, which does nothing once ViewState "PaySettleID" is
                        // set, so a second post after success is a no-op.
                        PostPaySettle(strCacheName);
                    }
                }
            }
        }

        /// <summary>
        /// Builds {"totals":[{...}]} from the first totals row and stores it in h_total for the
        /// client script. Precondition: Session must hold the DataSet, otherwise tempSettleSet
        /// stays null and the table access throws.
        /// </summary>
        private void ResovlePostSessionTable(string tempPostSessionName)
        {
            DataTable tempBillTable = null;
            DataTable tempFeeTable = null;
            DataTable tempTotalTable = null;
            DataSet tempSettleSet = null;

            //表组装-----------------------------------------
            if (Session[tempPostSessionName] != null)
            {
                tempSettleSet = (DataSet)Session[tempPostSessionName];
            }

            // Only table 2 is used here. The bill and fee tables are unpacked to match the other
            // handlers.
            tempBillTable = tempSettleSet.Tables[0];
            tempFeeTable = tempSettleSet.Tables[1];
            tempTotalTable = tempSettleSet.Tables[2];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"totals\":");
            sb.Append("[");
            sb.Append("{");

            // Parsing throws if the TOTALRMB or TOTALUSD cell is empty or DBNull.
            decimal total_rmb = decimal.Parse(tempTotalTable.Rows[0]["TOTALRMB"].ToString());
            decimal total_usd = decimal.Parse(tempTotalTable.Rows[0]["TOTALUSD"].ToString());

            decimal total_usdTo_rmb = 0;
            decimal total_rmbTo_usd = 0;


            // Example with currency "1", TOTALRMB 1000, TOTALUSD 100 and usdToRmb 6.5: totalrmb =
            // 650 + 1000 = 1650 and totalusd stays 0. An unknown currency code leaves both totals
            // at 0.
            if (strSettleCurrency == "1")
            {
                total_usdTo_rmb = StatisticSettleAmount(total_usd, usdToRmb) + total_rmb;
            }
            else if (strSettleCurrency == "2")
            {
                total_rmbTo_usd = StatisticSettleAmount(total_rmb, rmbToUsd) + total_usd;
            }
            else if (strSettleCurrency == "3")
            {
                // With currency "3" no conversion happens, and the RMB and USD totals are reported
                // as they are.
                total_usdTo_rmb = total_rmb;
                total_rmbTo_usd = total_usd;
            }


            // The receivable and payable cells are copied as raw text, so the client relies on
            // them being plain numeric strings in JSON form.
            sb.Append("\"recvrmb\":" + tempTotalTable.Rows[0]["RECVRMB"].ToString() + ",");
            sb.Append("\"recvusd\":" + tempTotalTable.Rows[0]["RECVUSD"].ToString() + ",");
            sb.Append("\"payrmb\":" + tempTotalTable.Rows[0]["PAYRMB"].ToString() + ",");
            sb.Append("\"payusd\":" + tempTotalTable.Rows[0]["PAYUSD"].ToString() + ",");
            sb.Append("\"totalrmb\":" + total_usdTo_rmb.ToString() + ",");
            sb.Append("\"totalusd\":" + total_rmbTo_usd.ToString() + "");
            sb.Append("}");
            sb.Append("]");
            sb.Append("}");

            // The hidden field is rewritten only on the first load. Postbacks keep whatever the
            // form posts back.
            h_total.Value = sb.ToString();
        }

        /// <summary>
        /// Fills the header boxes on every request: the user's display name is overwritten each
        /// time, the bill status box gets a fixed label, and the time is filled only when empty.
        /// </summary>
        private void InitDoSettlement()
        {
            txt_settleUser.Value = strShowName;           //取当前用户

            // The time comes from the database server (getdate()), not from the web server, and it
            // is fetched only while the box is empty, so a posted-back time is kept.
            if (txt_settleTime.Value.Trim() == "")
            {
                T_ALL_DA da = new T_ALL_DA();
                string settleTime = da.GetStrSQL("rq", "select getdate() as rq");
                txt_settleTime.Value = settleTime;        //取当前时间
            }

            // Always overwritten with the same status label, so the user cannot change what is
            // shown after a postback.
            txt_billStatus.Value = "锁定";

        }

        /// <summary>
        /// 保存付费结算
        /// </summary>
        /// <param name="tempPostSessionName"></param>
        private void SavePaySettle(string tempPostSessionName)
        {
            // Save handler. It holds the last matched fee's FeeType, which becomes the
            // settlement's BillType. With no matching fees it stays 0.
            int billType = 0;

            DataTable tempBillTable = null;
            DataTable tempFeeTable = null;
            DataTable tempTotalTable = null;

            DataSet tempSettleSet = null;

            //表组装-----------------------------------------
            if (Session[tempPostSessionName] != null)
            {
                tempSettleSet = (DataSet)Session[tempPostSessionName];
            }

            // Same precondition as on first load: a missing Session entry leaves the DataSet null
            // and this line throws.
            tempBillTable = tempSettleSet.Tables[0];
            tempFeeTable = tempSettleSet.Tables[1];
            tempTotalTable = tempSettleSet.Tables[2];

            RunFeeDoDA tempRunDA = new RunFeeDoDA();

            // "SaveState" is set only after a successful insert. Without it a brand-new draft is
            // inserted; with it the existing draft named by "RunSettleID" is updated.
            if (this.ViewState["SaveState"] == null)
            {
                string customerName = "";
                // One id links the header to all of its detail rows. It is reused below as the
                // settlement's GID.
                string runSettleID = Guid.NewGuid().ToString();
                //插入付费结算明细表
                IList<RunFeeDoEntity> tempInsertFeeDoList = new List<RunFeeDoEntity>();

                // A nested loop joins bill rows to fee rows on trimmed BSNO. Each matching pair
                // yields one detail entity, so a fee whose BSNO is in no bill row is skipped.
                for (int iRow = 0; iRow < tempBillTable.Rows.Count; iRow++)
                {
                    for (int iFee = 0; iFee < tempFeeTable.Rows.Count; iFee++)
                    {
                        // The customer name is taken from fee row 0 on every outer pass, whether
                        // or not that row matches, so the header always carries the first fee
                        // row's customer.
                        if (iFee == 0)
                        {
                            customerName = tempFeeTable.Rows[iFee]["CUSTOMERNAME"].ToString();
                        }

                        // Trimmed on both sides so that padded BSNO values from different tables
                        // still match.
                        if (tempBillTable.Rows[iRow]["BSNO"].ToString().Trim() != tempFeeTable.Rows[iFee]["BSNO"].ToString().Trim())
                        {
                            continue;
                        }

                        RunFeeDoEntity tempEntity = new RunFeeDoEntity();
                        tempEntity.FeeID = tempFeeTable.Rows[iFee]["GID"].ToString();
                        tempEntity.FeeType = int.Parse(tempFeeTable.Rows[iFee]["FEETYPE"].ToString());

                        // Overwritten by every match, so with mixed fee types the header gets the
                        // type of the last matched fee.
                        billType = tempEntity.FeeType;

                        tempEntity.Currency = tempFeeTable.Rows[iFee]["CURRENCY"].ToString();
                        tempEntity.Amount = decimal.Parse(tempFeeTable.Rows[iFee]["AMOUNT"].ToString());
                        tempEntity.DoAmount = decimal.Parse(tempFeeTable.Rows[iFee]["CTL"].ToString());
                        tempEntity.UnsettleAmount = decimal.Parse(tempFeeTable.Rows[iFee]["UCTL"].ToString());
                        tempEntity.CustomerName = tempFeeTable.Rows[iFee]["CUSTOMERNAME"].ToString(); //对账单位
                        tempEntity.FeeName = tempFeeTable.Rows[iFee]["FEENAME"].ToString();
                        tempEntity.OriginalFeeName = tempFeeTable.Rows[iFee]["FEENAME"].ToString();
                        tempEntity.OriginalFeeCSTL = decimal.Parse(tempFeeTable.Rows[iFee]["CTL"].ToString());

                        // The per-fee rate is set only for currency codes "1" and "2". For "3" it
                        // keeps the entity's default value.
                        if (strSettleCurrency == "1")
                        {
                            tempEntity.ExchangeRate = usdToRmb;
                        }
                        else if (strSettleCurrency == "2")
                        {
                            tempEntity.ExchangeRate = rmbToUsd;
                        }
                        tempEntity.BSNO = tempBillTable.Rows[iRow]["BSNO"].ToString();
                        tempEntity.MBLNO = tempBillTable.Rows[iRow]["MBLNO"].ToString();
                        tempEntity.HBLNO = tempBillTable.Rows[iRow]["HBLNO"].ToString();
                        // Each detail row gets its own GID, while RunSettleID ties it to the
                        // header built below.
                        tempEntity.GID = Guid.NewGuid().ToString();
                        tempEntity.Category = 4;
                        tempEntity.BSType = 1;
                        tempEntity.BillStatus = 2;
                        tempEntity.Remark = "";
                        tempEntity.OrigCurrency = "";
                        tempEntity.RunSettleID = runSettleID;
                        tempEntity.InvoiceSettleNO = "";
                        tempEntity.CreateUser = strUserID;
                        tempEntity.CompanyID = strCompanyID;
                        tempInsertFeeDoList.Add(tempEntity);
                    }
                }

                //保存付费结算表
                RunFeeSettlementEntity tempRunFeeSettle = new RunFeeSettlementEntity();

                tempRunFeeSettle.GID = runSettleID;
                tempRunFeeSettle.BillType = billType;
                tempRunFeeSettle.BillStatus = 1;
                tempRunFeeSettle.CreateUser = strUserID;
                // A time containing "0001" is treated as unset; that is the text of
                // DateTime.MinValue's year, which the time box can hold. In that case CreateTime
                // keeps its default value.
                if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                {
                    tempRunFeeSettle.CreateTime = DateTime.Parse(txt_settleTime.Value.Trim());
                }
                // The payable time is stored as DateTime.MinValue. The update branch below passes
                // the same value.
                tempRunFeeSettle.PayableTime = DateTime.MinValue;
                tempRunFeeSettle.CustomerName = customerName;
                tempRunFeeSettle.SettleType = int.Parse(sel_settlemode.Value);
                tempRunFeeSettle.Remark = txt_remark.Value.Trim();
                tempRunFeeSettle.Type = 2;
                tempRunFeeSettle.VoucherNO = "";
                tempRunFeeSettle.FinancialVoucher = "";
                tempRunFeeSettle.CompanyID = strCompanyID;

                decimal tempTotal_rmb = decimal.Parse(tempTotalTable.Rows[0]["TOTALRMB"].ToString());
                decimal tempTotal_usd = decimal.Parse(tempTotalTable.Rows[0]["TOTALUSD"].ToString());

                decimal tempAmount_rmb = 0;
                decimal tempAmount_usd = 0;

                // Example with currency "2", TOTALRMB 650, TOTALUSD 20 and rmbToUsd 0.15:
                // AmountUSD = 97.50 + 20 = 117.50 and AmountRMB stays 0.
                if (strSettleCurrency == "1")
                {
                    tempAmount_rmb = StatisticSettleAmount(tempTotal_usd, usdToRmb) + tempTotal_rmb;
                    // The rate is recorded only if something was actually converted. When the USD
                    // total is 0, Rate is 1 even with currency "1".
                    tempRunFeeSettle.Rate = tempTotal_usd != 0 ? usdToRmb : 1;
                }
                else if (strSettleCurrency == "2")
                {
                    tempAmount_usd = StatisticSettleAmount(tempTotal_rmb, rmbToUsd) + tempTotal_usd;
                    tempRunFeeSettle.Rate = tempTotal_rmb != 0 ? rmbToUsd : 1;
                }
                else if (strSettleCurrency == "3")
                {
                    tempAmount_rmb = tempTotal_rmb;
                    tempAmount_usd = tempTotal_usd;
                    tempRunFeeSettle.Rate = 1;
                }

                tempRunFeeSettle.AmountRMB = tempAmount_rmb;
                tempRunFeeSettle.AmountUSD = tempAmount_usd;

                tempRunFeeSettle.AccountRMB = h_rmbaccount.Value.Trim();
                tempRunFeeSettle.AccountUSD = h_usdaccount.Value.Trim();
                tempRunFeeSettle.ChequeNo = txt_chequeno.Value.Trim();
                tempRunFeeSettle.ChequeNoUsd = txt_chequenousd.Value.Trim();
                tempRunFeeSettle.CHEQUENUMREMARK = "";


                // Header and details go to the data layer in one call with the fixed tag
                // "UNPAYSETTLE". Only a return of exactly 1 counts as success.
                int insertCount = tempRunDA.InsertRunSettle(tempInsertFeeDoList, tempRunFeeSettle, strUserID, strShowName, "UNPAYSETTLE");

                // On success, "SaveState" and "RunSettleID" switch later saves to the update
                // branch and make a later post convert this draft instead of inserting a new
                // settlement.
                if (insertCount == 1)
                {

                    this.ViewState["enter"] = "1";
                    this.ViewState["SaveState"] = "1";
                    this.ViewState["RunSettleID"] = tempRunFeeSettle.GID;
                    txt_customerName.Value = tempRunFeeSettle.CustomerName;
                    // The script reloads the opener window so its list reflects the new draft,
                    // then closes this popup.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算保存成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                }
                else
                {
                    this.ViewState["enter"] = "1";
                    // Clearing "SaveState" after a failure makes the next click attempt a fresh
                    // insert again.
                    this.ViewState.Remove("SaveState");
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('付费结算保存失败');</script>");
                }
            }
            else
            {
                string runSettleID = "";
                RunFeeSettlementEntity tempRunFeeSettle = new RunFeeSettlementEntity();
                RunFeeSettlementEntity oldRunBillEntity = new RunFeeSettlementEntity();
                // The update branch works only when the draft's id survived in ViewState and the
                // record can still be loaded with a non-null GID. Otherwise nothing happens and no
                // message is shown.
                if (this.ViewState["RunSettleID"] != null)
                {
                    runSettleID = ViewState["RunSettleID"].ToString();
                    RunFeeSettlementDA runFeeSettlementDA = new RunFeeSettlementDA();
                    tempRunFeeSettle = runFeeSettlementDA.GetRunFeeSettlementByGID(runSettleID);

                    if (tempRunFeeSettle != null)
                    {
                        if (tempRunFeeSettle.GID != null)
                        {
                            LogEntity log = new LogEntity();

                            log.GID = System.Guid.NewGuid().ToString();
                            log.Name = "更新付费结算保存信息";
                            log.LogType = "UPDATE 更新操作";
                            log.CreateUserID = strUserID;


                            int settleType = int.Parse(sel_settlemode.Value);
                            // Each changed field appends one formatted line to LogContent, showing
                            // its old and new value. Settle types are shown through
                            // GetSettleTypeName.
                            if (tempRunFeeSettle.SettleType != int.Parse(sel_settlemode.Value))
                            {
                                log.LogContent += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                                "结算方式", GetSettleTypeName(tempRunFeeSettle.SettleType), GetSettleTypeName(settleType));
                            }

                            string chequeno = txt_chequeno.Value.Trim();
                            // A null stored value is compared as an empty string, so a
                            // null-to-empty change is not logged.
                            if ((tempRunFeeSettle.ChequeNo ?? "") != chequeno)
                            {
                                log.LogContent += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                                "支票号码RMB", tempRunFeeSettle.ChequeNo, chequeno);
                            }

                            string chequeno_usd = txt_chequenousd.Value.Trim();
                            if ((tempRunFeeSettle.ChequeNoUsd ?? "") != chequeno_usd)
                            {
                                log.LogContent += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                                "支票号码USD", tempRunFeeSettle.ChequeNoUsd, chequeno_usd);
                            }

                            string vouchno = txt_voucherNO.Value.Trim();
                            if ((tempRunFeeSettle.VoucherNO ?? "") != vouchno)
                            {
                                log.LogContent += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                                "凭证号码", tempRunFeeSettle.VoucherNO, vouchno);
                            }

                            int iupdate = runFeeSettlementDA.UpdateRunSettleByGID(
                                                                runSettleID,
                                                                settleType,
                                                                chequeno,
                                                                chequeno_usd,
                                                                DateTime.MinValue,
                                                                strUserID,
                                                                vouchno);

                            // LogContent stays null when no field changed, so nothing is logged
                            // for an unchanged save. A log is also written only when the update
                            // affected exactly one row.
                            if (log.LogContent != null)
                            {
                                if (iupdate == 1)
                                {
                                    log.LogContent = strShowName + " " + log.LogContent;
                                    Logger.Instance.WriteLog(log);
                                }
                            }

                            // When the update does not return 1, no message is shown and the page
                            // stays as it is.
                            if (iupdate == 1)
                            {
                                txt_customerName.Value = tempRunFeeSettle.CustomerName;
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算保存成功');refresh();</script>");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 结算提交
        /// </summary>
        /// <param name="tempPostSessionName"></param>
        private void PostPaySettle(string tempPostSessionName)
        {
            // Post handler. It has three cases decided by ViewState: a direct post when neither id
            // is set, converting the saved draft when only RunSettleID is set, and nothing when
            // PaySettleID is already set.
            int billType = 0;

            DataTable tempBillTable = null;
            DataTable tempFeeTable = null;
            DataTable tempTotalTable = null;

            DataSet tempSettleSet = null;

            //表组装-----------------------------------------
            if (Session[tempPostSessionName] != null)
            {
                tempSettleSet = (DataSet)Session[tempPostSessionName];
            }

            tempBillTable = tempSettleSet.Tables[0];
            tempFeeTable = tempSettleSet.Tables[1];
            tempTotalTable = tempSettleSet.Tables[2];

            // A fresh GUID on every call. It becomes the new pay settlement's GID in both cases
            // and is handed to cwvouchersadd on the client.
            string tempBillNO = Guid.NewGuid().ToString();

            FeePaySettleDA tempDA = new FeePaySettleDA();

            // A direct post without a prior save builds the whole settlement here from the Session
            // tables.
            if (this.ViewState["RunSettleID"] == null && this.ViewState["PaySettleID"] == null)
            {
                string customerName = "";

                FeeSettlementEntity tempSTAmount = new FeeSettlementEntity();

                tempSTAmount.GID = tempBillNO;

                decimal tempTotal_rmb = decimal.Parse(tempTotalTable.Rows[0]["TOTALRMB"].ToString());
                decimal tempTotal_usd = decimal.Parse(tempTotalTable.Rows[0]["TOTALUSD"].ToString());

                decimal tempAmount_rmb = 0;
                decimal tempAmount_usd = 0;

                // The amounts and rate follow the same rules as in SavePaySettle, so a saved draft
                // and a direct post carry the same totals.
                if (strSettleCurrency == "1")
                {
                    tempAmount_rmb = StatisticSettleAmount(tempTotal_usd, usdToRmb) + tempTotal_rmb;
                    tempSTAmount.Rate = tempTotal_usd != 0 ? usdToRmb : 1;
                }
                else if (strSettleCurrency == "2")
                {
                    tempAmount_usd = StatisticSettleAmount(tempTotal_rmb, rmbToUsd) + tempTotal_usd;
                    tempSTAmount.Rate = tempTotal_rmb != 0 ? rmbToUsd : 1;
                }
                else if (strSettleCurrency == "3")
                {
                    tempAmount_rmb = tempTotal_rmb;
                    tempAmount_usd = tempTotal_usd;
                    tempSTAmount.Rate = 1;
                }

                //插入付费结算明细表
                IList<FeeDoEntity> tempInsertFeeDoList = new List<FeeDoEntity>();

                // The same BSNO join as in SavePaySettle, but it builds FeeDoEntity rows with
                // Category 8 instead of the run-settlement entities.
                for (int iRow = 0; iRow < tempBillTable.Rows.Count; iRow++)
                {
                    for (int iFee = 0; iFee < tempFeeTable.Rows.Count; iFee++)
                    {
                        if (iFee == 0)
                        {
                            customerName = tempFeeTable.Rows[iFee]["CUSTOMERNAME"].ToString();
                        }

                        if (tempBillTable.Rows[iRow]["BSNO"].ToString().Trim() != tempFeeTable.Rows[iFee]["BSNO"].ToString().Trim())
                        {
                            continue;
                        }

                        FeeDoEntity tempEntity = new FeeDoEntity();
                        tempEntity.FeeID = tempFeeTable.Rows[iFee]["GID"].ToString();
                        tempEntity.FeeType = int.Parse(tempFeeTable.Rows[iFee]["FEETYPE"].ToString());

                        billType = tempEntity.FeeType;

                        tempEntity.Currency = tempFeeTable.Rows[iFee]["CURRENCY"].ToString();
                        tempEntity.Amount = decimal.Parse(tempFeeTable.Rows[iFee]["AMOUNT"].ToString());
                        tempEntity.DoAmount = decimal.Parse(tempFeeTable.Rows[iFee]["CTL"].ToString());
                        tempEntity.UnsettleAmount = decimal.Parse(tempFeeTable.Rows[iFee]["UCTL"].ToString());
                        tempEntity.CustomerName = tempFeeTable.Rows[iFee]["CUSTOMERNAME"].ToString(); //对账单位
                        tempEntity.FeeName = tempFeeTable.Rows[iFee]["FEENAME"].ToString();
                        tempEntity.OriginalFeeName = tempFeeTable.Rows[iFee]["FEENAME"].ToString();
                        tempEntity.OriginalFeeCSTL = decimal.Parse(tempFeeTable.Rows[iFee]["CTL"].ToString());
                        // This check compares against "RMB" and "USD", not the numeric codes, and
                        // any rate set here is overwritten by the currency-based assignment a few
                        // lines below.
                        if (strSettleCurrency == "RMB")
                        {
                            tempEntity.ExchangeRate = usdToRmb;
                        }
                        else if (strSettleCurrency == "USD")
                        {
                            tempEntity.ExchangeRate = rmbToUsd;
                        }
                        tempEntity.BSNO = tempBillTable.Rows[iRow]["BSNO"].ToString();
                        tempEntity.MBLNO = tempBillTable.Rows[iRow]["MBLNO"].ToString();
                        tempEntity.HBLNO = tempBillTable.Rows[iRow]["HBLNO"].ToString();
                        tempEntity.BillNO = "";
                        tempEntity.GID = Guid.NewGuid().ToString();
                        tempEntity.Category = 8;
                        tempEntity.BSType = 1;
                        tempEntity.BillStatus = 2;
                        tempEntity.Remark = "";
                        // The detail's final rate depends on the fee's own currency: USD takes
                        // usdToRmb, RMB takes rmbToUsd, and any other currency takes 1.
                        if (tempEntity.Currency == "USD")
                        {
                            tempEntity.ExchangeRate = usdToRmb;
                        }
                        else if (tempEntity.Currency == "RMB")
                        {
                            tempEntity.ExchangeRate = rmbToUsd;
                        }
                        else
                        {
                            tempEntity.ExchangeRate = 1;
                        }
                        tempEntity.CompanyID = strCompanyID;
                        tempInsertFeeDoList.Add(tempEntity);
                    }
                }

                //新生成一张付费结算表
                tempSTAmount.AmountRMB = tempAmount_rmb;
                tempSTAmount.AmountUSD = tempAmount_usd;

                tempSTAmount.AccountRMB = h_rmbaccount.Value.Trim();
                tempSTAmount.AccountUSD = h_usdaccount.Value.Trim();
                //增加结算币种汇率字段
                tempSTAmount.ACCOUNTS_CURRENCY = tempSTAmount.AmountUSD == 0 ? "RMB" : "USD";
                tempSTAmount.ACCOUNTS_RATE = tempSTAmount.Rate;
                // ACCOUNTS_MONEY and AHSR_MONEY carry the settled amount in the chosen currency.
                // For example, AmountUSD 0 and AmountRMB 1650 give "RMB" and 1650.
                tempSTAmount.ACCOUNTS_MONEY = tempSTAmount.AmountUSD == 0 ? tempSTAmount.AmountRMB : tempSTAmount.AmountUSD;

                tempSTAmount.PREPAY_CURRENCY = tempSTAmount.AmountUSD == 0 ? "RMB" : "USD";
                tempSTAmount.PREPAY_RATE = tempSTAmount.Rate;
                // The prepay, financial and advance amounts start at 0, while their currency and
                // rate mirror the accounts values.
                tempSTAmount.PREPAY_MONEY = 0;

                tempSTAmount.AHSR_CURRENCY = tempSTAmount.AmountUSD == 0 ? "RMB" : "USD";
                tempSTAmount.AHSR_RATE = tempSTAmount.Rate;
                tempSTAmount.AHSR_MONEY = tempSTAmount.AmountUSD == 0 ? tempSTAmount.AmountRMB : tempSTAmount.AmountUSD;

                tempSTAmount.FINANCIAL_CURRENCY = tempSTAmount.AmountUSD == 0 ? "RMB" : "USD";
                tempSTAmount.FINANCIAL_RATE = tempSTAmount.Rate;
                tempSTAmount.FINANCIAL_MONEY = 0;

                tempSTAmount.ADVANCE_CURRENCY = tempSTAmount.AmountUSD == 0 ? "RMB" : "USD";
                tempSTAmount.ADVANCE_RATE = tempSTAmount.Rate;
                tempSTAmount.ADVANCE_MONEY = 0;

                tempSTAmount.BillType = billType;
                tempSTAmount.BillStatus = 1;   //初始状态     以后跟着调整
                // SettleMode is fixed at 2 for this page. The user's choice from the dropdown goes
                // into SettleType instead.
                tempSTAmount.SettleMode = 2;
                tempSTAmount.ChequeNo = txt_chequeno.Value.Trim();
                tempSTAmount.ChequeNoUsd = txt_chequenousd.Value.Trim();
                tempSTAmount.SettleUser = strUserID;
                tempSTAmount.CustomerName = customerName;

                tempSTAmount.SettleType = int.Parse(sel_settlemode.Value);
                tempSTAmount.Remark = txt_remark.Value.Trim();
                tempSTAmount.CompanyID = strCompanyID;
                tempSTAmount.FinancialVoucher = "";
                tempSTAmount.VoucherNO = "";
                if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                {
                    tempSTAmount.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                }

                // Details and header are inserted together, and only a return of 1 counts as
                // success.
                int insertCount = tempDA.InsertFeePaySettle(tempInsertFeeDoList, tempSTAmount);

                if (insertCount == 1)
                {
                    this.ViewState["enter"] = "1";
                    // Recording PaySettleID makes any further post a no-op and enables the cancel
                    // button's handler. Disabling both buttons stops further saves from the UI.
                    this.ViewState["PaySettleID"] = tempSTAmount.GID;
                    btn_enter.Disabled = true;
                    btn_post.Disabled = true;
                    txt_customerName.Value = tempSTAmount.CustomerName;

                    #region 处理会计凭证
                    T_ALL_DA da = new T_ALL_DA();
                    // The cw_design flags are read as text. Only when both read exactly "True"
                    // does the startup script also call cwvouchersadd with the new settlement id.
                    string result = da.GetStrSQL("ISSETTLEMENTS", "SELECT TOP 1 ISSETTLEMENTS FROM cw_design");

                    if (result.Trim() == "True")
                    {
                        string tempSet = da.GetStrSQL("ISSETTLEMENTSOPEN", "SELECT TOP 1 ISSETTLEMENTSOPEN FROM cw_design");

                        if (tempSet.Trim() == "True")
                        {
                            // The same script key "key1" is used in every success path, and only
                            // one of them is registered per request.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算提交成功');refresh();cwvouchersadd('" + tempBillNO + "');</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算提交成功');refresh();</script>");
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算提交成功');refresh();</script>");
                    }
                    #endregion
                }
                else
                {
                    // After a failure, "enter" becomes "2" and no id is stored, so the next post
                    // retries as a direct insert.
                    this.ViewState["enter"] = "2";
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('付费结算提交失败');refresh()</script>");
                }
            }
            else if (this.ViewState["RunSettleID"] != null && this.ViewState["PaySettleID"] == null)
            {
                // Declared empty, then filled from the new settlement's bill number once it
                // exists.
                string runSettleID = "";
                string runSettleSerial = "";

                if (this.ViewState["RunSettleID"] != null)
                {
                    runSettleID = ViewState["RunSettleID"].ToString();
                    string remark = txt_remark.Value.Trim();
                    RunFeeSettlementDA runFeeSettlementDA = new RunFeeSettlementDA();
                    RunFeeSettlementEntity tempRunFeeSettle = runFeeSettlementDA.GetRunFeeSettlementByGID(runSettleID);
                    if (tempRunFeeSettle != null)
                    {
                        // Converts the saved draft into a pay settlement under the new id,
                        // carrying the current remark. Only a return of 1 counts as success.
                        int insertCount = tempDA.PostSavePaySettle(tempBillNO, runSettleID, strUserID, remark, strCompanyID);

                        if (insertCount == 1)
                        {
                            // The new settlement's number is looked up by its id after the insert,
                            // so that the log can name both the draft's SerialNO and the new
                            // number.
                            runSettleSerial = tempDA.GetBillNoByPaySettleID(tempBillNO);
                            this.ViewState["enter"] = "1";
                            btn_enter.Disabled = true;
                            btn_post.Disabled = true;

                            LogEntity log = new LogEntity();

                            log.GID = System.Guid.NewGuid().ToString();
                            log.Name = "添加付费结算信息";
                            log.LogType = "INSERT 插入操作";
                            log.CreateUserID = strUserID;
                            // One INSERT log line records which draft number produced which pay
                            // settlement number.
                            log.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "付费结算", "由编号:" + tempRunFeeSettle.SerialNO + " 生成 付费结算 编号:" + runSettleSerial);

                            Logger.Instance.WriteLog(log);

                            // After this, both ids are in ViewState, so any further post falls
                            // through every branch and does nothing.
                            this.ViewState["PaySettleID"] = tempBillNO;
                            txt_customerName.Value = tempRunFeeSettle.CustomerName;

                            //处理提交会计凭证
                            #region 处理会计凭证
                            T_ALL_DA da = new T_ALL_DA();
                            string result = da.GetStrSQL("ISSETTLEMENTS", "SELECT TOP 1 ISSETTLEMENTS FROM cw_design");

                            if (result.Trim() == "True")
                            {
                                string tempSet = da.GetStrSQL("ISSETTLEMENTSOPEN", "SELECT TOP 1 ISSETTLEMENTSOPEN FROM cw_design");

                                if (tempSet.Trim() == "True")
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('结算提交成功');refresh();cwvouchersadd('" + tempBillNO + "');</script>");
                                }
                                else
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('结算提交成功');refresh();</script>");
                                }
                            }
                            else
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('结算提交成功');refresh();</script>");
                            }
                            #endregion
                        }
                        else
                        {
                            this.ViewState["enter"] = "2";
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('结算提交失败');refresh()</script>");
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// 生成账单结算单号
        /// </summary>
        /// <returns></returns>
        private string CreateSettleCode()
        {
            // Builds a bill number of the form company BANKSHEAD + "CR" + year + two-digit month +
            // a four-digit serial, taking the next serial after the highest such number already
            // used in ch_fee_do or ch_fee_payapplication.
            int iEndNum = 4;//流水号默认4位
            string tempSerial = "";

            T_ALL_DA tempallda = new T_ALL_DA();

            // Single quotes in the company id are doubled before it is embedded in the SQL
            // literal.
            string bankHead = tempallda.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");

            string tempCode = bankHead + "CR";//DR 借记单    CR 领退单

            FeeDoDA tempFeeDoDA = new FeeDoDA();

            DateTime tempDate = tempFeeDoDA.getServerDateTime();

            string sYear = tempDate.Year.ToString();
            // Pads the month to two digits, so month 3 becomes "03".
            string sMonth = tempDate.Month.ToString().Length < 2 ? "0" + tempDate.Month.ToString() : tempDate.Month.ToString();

            string tempSerialYearMonth = sYear + sMonth;

            string tempSerialCode = tempCode + tempSerialYearMonth;

            string tempSqlCode = (tempCode + tempSerialYearMonth).Replace("'", "''");

            // Both tables are searched with the same prefix, and the highest match in descending
            // text order gives the last serial used this month.
            string tempSql = " SELECT TOP 1 BILLNO FROM  (SELECT BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + tempSqlCode + "%' UNION " +
              " SELECT BILLNO FROM ch_fee_payapplication WHERE BILLNO LIKE '" + tempSqlCode + "%') as A ORDER BY BILLNO DESC";

            DataTable tempDT = tempFeeDoDA.GetExcuteSql(tempSql).Tables[0];

            ArrayList tempLs = new ArrayList();
            // Four slots, each starting at 0, hold the serial digits, so the result always has
            // exactly four characters.
            for (int t = 0; t < iEndNum; t++)
            {
                tempLs.Add(0);
            }

            string sTempCode = "";

            // With no existing number this month, the else branch sets the last slot to "1",
            // giving serial "0001".
            if (tempDT.Rows.Count > 0)
            {
                string sMax = tempDT.Rows[0][0].ToString();
                if (sMax.IndexOf(tempSerialCode) >= 0)
                {
                    // Cuts off the prefix and leaves the serial part, for example "0042".
                    sMax = sMax.Substring(tempSerialCode.Length, sMax.Length - tempSerialCode.Length);

                    if (sMax.Length == iEndNum)
                    {
                        // Each leading zero is removed and i resets to -1 so the scan starts again
                        // at index 0, turning "0042" into "42". A suffix that is not exactly four
                        // characters is left untouched.
                        for (int i = 0; i < sMax.Length; i++)
                        {
                            if (sMax[i].ToString().IndexOf("0") == 0)
                            {
                                sMax = sMax.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // For example, "42" becomes 43.
                int iMax = int.Parse(sMax);
                iMax++;
                string sNext = iMax.ToString();

                // The digits of the next number fill the slots from the right, so 43 gives slots
                // 0, 0, '4', '3' and the serial "0043". The next number must fit in four digits,
                // since a fifth digit would index below slot 0.
                int iIndex = tempLs.Count - 1;
                for (int i = sNext.Length - 1; i >= 0; i--)
                {
                    tempLs[iIndex] = sNext[i];
                    iIndex--;
                }
            }
            else
            {
                // Slot values are mixed ints and chars, and ToString joins them into digit text
                // below.
                int iLast = int.Parse(tempLs[tempLs.Count - 1].ToString());
                tempLs[tempLs.Count - 1] = (iLast + 1).ToString();
            }

            for (int i = 0; i < tempLs.Count; i++)
            {
                sTempCode += tempLs[i].ToString();
            }

            // Example: BANKSHEAD "XX" with serial 43 gives "XXCR" + yyyyMM + "0043".
            tempSerial = tempSerialCode + sTempCode;

            return tempSerial;
        }

        public string UnicodeToGB(string text)
        {
            //正则表达式  
            MatchCollection matches = Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            // Regex.Matches returns an empty collection rather than null, so input with no matches
            // returns unchanged.
            if (matches != null && matches.Count > 0)
            {
                StringBuilder sbText = new StringBuilder();
                foreach (Match match in matches)
                {
                    string word = match.Value;
                    if (word.IndexOf("\\") >= 0)
                    {
                        string tempWord = word.Substring(2);
                        byte[] codes = new byte[2];
                        int code1 = Convert.ToInt32(tempWord.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(tempWord.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code1;
                        sbText.Append(Encoding.Unicode.GetString(codes));
                    }
                    else
                    {
                        // A plain word-character run is copied through as it is.
                        sbText.Append(word);
                    }
                }
                return sbText.ToString();
            }
            else
            {
                return text;
            }
        }

        /// <summary>
        /// Multiplies the amount by the rate and rounds to two decimals through C1Round. For
        /// example, 100 × 6.5 = 650.00, and 3.333 × 1 = 3.33.
        /// </summary>
        private decimal StatisticSettleAmount(decimal tempOrigAmount, decimal tempRate)
        {
            decimal tempSettleAmount = 0;
            // The product goes decimal to string to double and back through a string to decimal,
            // because C1Round works on double.
            tempSettleAmount = decimal.Parse(C1Round(double.Parse((tempOrigAmount * tempRate).ToString()), 2).ToString());
            return tempSettleAmount;
        }

        /// <summary>
        /// Rounds half upward at the given number of digits by scaling, adding 0.5 and flooring.
        /// With digit 2, 12.345 becomes 1234.5 + 0.5 = 1235, giving 12.35.
        /// </summary>
        public double C1Round(double value, int digit)
        {
            double mi = System.Math.Pow(10, digit);
            double num = value * mi;
            // Because floor always moves toward minus infinity, negative halves round upward:
            // -12.345 becomes -1234.5 + 0.5 = -1234, giving -12.34.
            num += 0.5;
            return System.Math.Floor(num) / mi;
        }

        /// <summary>
        /// Maps settle type codes 1 to 5 to the labels written into update logs. Any other code
        /// gives an empty string, so the log shows a blank name.
        /// </summary>
        private string GetSettleTypeName(int iSettleType)
        {
            string tempSettleTypeName = "";
            switch (iSettleType)
            {
                case 1:
                    tempSettleTypeName = "现金";
                    break;
                case 2:
                    tempSettleTypeName = "支票";
                    break;
                case 3:
                    tempSettleTypeName = "电汇";
                    break;
                case 4:
                    tempSettleTypeName = "转账";
                    break;
                case 5:
                    tempSettleTypeName = "承兑汇票";
                    break;
            }
            // Returns "" for codes outside 1 to 5.
            return tempSettleTypeName;
        }

        /// <summary>
        /// Cancels the pay settlement posted on this page. It acts only after a successful post has
        /// stored "PaySettleID" in ViewState.
        /// </summary>
        protected void btn_cancelsettle_Click(object sender, EventArgs e)
        {
            string paySettleID = "";
            // Before a successful post, or after the ViewState is lost, the click does nothing and
            // shows no message.
            if (this.ViewState["PaySettleID"] != null)
            {
                paySettleID = this.ViewState["PaySettleID"].ToString().Trim();

                FeePaySettleDA pSettleDA = new FeePaySettleDA();
                FeeSettlementDA feeSettleDA = new FeeSettlementDA();
                FeeSettlementEntity tempFeeSettle = new FeeSettlementEntity();
                tempFeeSettle = feeSettleDA.GetFeeSettlementByGID(paySettleID);
                if (tempFeeSettle != null)
                {
                    if (tempFeeSettle.GID != null)
                    {
                        // The data layer receives the settlement's own BillNO and CompanyID read
                        // back from the database, not the values held by this page.
                        int resSettleCancel = pSettleDA.CacelPaySettle(paySettleID, tempFeeSettle.BillNO, strUserID, tempFeeSettle.CompanyID);

                        // Only a return of 1 logs the cancellation and closes the page. Any other
                        // result leaves the page as it was, with no message.
                        if (resSettleCancel == 1)
                        {
                            LogEntity log = new LogEntity();

                            log.GID = System.Guid.NewGuid().ToString();
                            log.Name = "撤销付费结算信息";
                            log.LogType = "CANCEL 撤销操作";
                            log.CreateUserID = strUserID;
                            log.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.CANCEL), "付费结算", "结算单号:" + tempFeeSettle.BillNO);

                            Logger.Instance.WriteLog(log);

                            // All three action buttons are disabled so the cancelled settlement
                            // cannot be saved, posted or cancelled again from this page.
                            btn_enter.Disabled = true;
                            btn_cancelsettle.Enabled = false;
                            btn_post.Disabled = true;

                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('撤销结算成功');closeAction();</script>");
                        }
                    }

                }
            }
        }
    }
}

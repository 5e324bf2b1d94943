/*
 * Turns a cached selection of bills and fee lines into a receivable settlement application. On the
 * first request it reads a three-table DataSet (bills, fee lines, totals) from the session key
 * named by the "obj" query value. It then writes a JSON summary of the totals, converted to the
 * chosen settlement currency, into a hidden field. On a postback where the hidden field h_enter
 * holds "2", it builds one fee entity per fee row matched to a bill, plus a header entity holding
 * converted totals and form input, and inserts them together through the data-access class.
 * ViewState["enter"] tracks progress: absent on the first request, "0" once the summary is
 * written, "1" after a successful insert and "2" after a failure.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Settlements;
using CalbeRo.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace CalbeRo.Settlements
{
    public partial class DoRecvApplication : System.Web.UI.Page
    {
        #region 参数声明
        /// <summary>
        /// Bill number used in the log content written after a successful insert.
        /// </summary>
        private string strBillNO;
        private string strUserID,strCacheName;
        private string strSettleCurrency;
        /// <summary>
        /// usdToRmb comes from the "rex" query value and rmbToUsd from "uex"; either stays 0 when
        /// its value is absent.
        /// </summary>
        private decimal usdToRmb, rmbToUsd;
        private string strModuleName;
        private string strCompanyID, strDeptName, strShowName;
        private string stroplb;
        #endregion

        /// <summary>
        /// The fields are per-request instance state, so query and session values are read again on
        /// every request. They must be read before the summary or submit step runs, because both
        /// depend on the settlement currency and the rates.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 接收传值
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"]!=null)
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
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString();
            }
            if (Request.QueryString["obj"] != null)
            {
                strCacheName = Request.QueryString["obj"].ToString();
            }
            if (Request.QueryString["currency"]!=null)
            {
                strSettleCurrency = Request.QueryString["currency"].ToString();
                // Settlement currency codes used below are "1" (convert to RMB), "2" (convert to
                // USD) and "3" (keep both currencies).
                h_settlecurrency.Value = strSettleCurrency;
            }
            if (Request.QueryString["uex"] != null)
            {
                // decimal.Parse throws on non-numeric text, so a malformed "uex" fails the whole
                // page load. The parsed value is echoed into a hidden field.
                rmbToUsd = decimal.Parse(Request.QueryString["uex"].ToString());
                h_rmbtousd.Value = rmbToUsd.ToString();
            }
            if (Request.QueryString["rex"] != null)
            {
                usdToRmb = decimal.Parse(Request.QueryString["rex"].ToString());
                h_usdtormb.Value = usdToRmb.ToString();
            }
            #endregion

            // This runs after posted form values are loaded, so it resets them on every request.
            // As a result, the apply time later parsed in PostPaySettleRequest is the server time
            // of the submitting request.
            InitDoSettlement();
          
            // No ViewState marker means this is the first request, so only the totals summary is
            // prepared.
            if (ViewState["enter"] == null)
            {
                ResovlePostSessionTable(strCacheName);
                ViewState["enter"] = "0";
            }
            else
            {
                // The client sets h_enter to "2" to ask the server to submit the application on
                // this postback.
                if (h_enter.Value.Trim().Equals("2"))
                {
                    if (ViewState["enter"] != null)
                    {
                        PostPaySettleRequest(strCacheName);
                    }
                }
            }
        }

        #region 提交申请
        /// <summary>
        /// 提交申请
        /// </summary>
        /// <param name="tempPostSessionName"></param>
        private void PostPaySettleRequest(string tempPostSessionName)
        {
            DataTable dtbill = null;  //申请单，费用清单
            DataTable dtfee = null;   //费用条目
            DataTable dttotal = null; //费用统计 
            DataSet ds = null;
            #region 从中间表取出并解析出表
            if (Session[tempPostSessionName]!=null)
            {
                ds=(DataSet)Session[tempPostSessionName];
            }
            // The check requires all three tables; with fewer, the tables stay null and the next
            // check reports a cache error.
            if (ds != null && ds.Tables.Count > 2)
            {
                dtbill = ds.Tables[0];
                dtfee = ds.Tables[1];
                dttotal = ds.Tables[2];
            }
            #endregion
            // A missing or empty table marks the step as failed ("2"), then alerts the user and
            // calls the client refresh function.
            if (dtbill == null || dtfee == null || dttotal == null || dtbill.Rows.Count < 1 || dtfee.Rows.Count < 1 || dttotal.Rows.Count < 1)
            {
                ViewState["enter"] = "2";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('缓存信息出错，申请提交失败，请重新登录系统！');refresh()</script>");
            }
            else
            {
                #region 检查业务类别是否相同
                // Ends at 0 when every bill shares the first bill's OPLBNAME, otherwise 1, because
                // the loop stops at the first difference. Each comparison runs one database query
                // per bill.
                int iopmark = 0;
                string strOplbname = GetOplbnameByBsno(dtbill.Rows[0]["BSNO"].ToString().Trim());
                for (int i=1;i<dtbill.Rows.Count;i++)
                {
                    if (strOplbname != GetOplbnameByBsno(dtbill.Rows[i]["BSNO"].ToString().Trim()))
                    {
                        iopmark ++;
                        break;
                    }
                }
                #endregion

                //申请编号
                string strId = Guid.NewGuid().ToString();
                //表单下的费用
                string username = "";
                // A nested loop pairs each bill with the fee rows whose trimmed BSNO matches it.
                // Fee rows matching no bill are skipped, and two bills with the same BSNO add the
                // same fee twice.
                IList<FeeDoEntity> settlelist = new List<FeeDoEntity>();
                for (int i = 0; i < dtbill.Rows.Count; i++) 
                {
                    #region 取出本单下的所有费用信息
                    //本单下的费用信息
                    for (int j = 0; j < dtfee.Rows.Count; j++)
                    {
                        if (j==0)
                        {
                            // The customer name always comes from the first fee row of the whole
                            // table, whatever its BSNO. It is assigned again on each bill pass.
                            username = dtfee.Rows[j]["CUSTOMERNAME"].ToString();
                        }
                        
                        if (dtbill.Rows[i]["BSNO"].ToString().Trim() != dtfee.Rows[j]["BSNO"].ToString().Trim())
                        {
                            continue;
                        }
                        FeeDoEntity doentity = new FeeDoEntity();
                        doentity.FeeID = dtfee.Rows[j]["GID"].ToString();
                        // Empty or DBNull cells become empty strings, so int.Parse and
                        // decimal.Parse throw here and in the following lines.
                        doentity.FeeType = int.Parse(dtfee.Rows[j]["FEETYPE"].ToString());
                        doentity.Currency = dtfee.Rows[j]["CURRENCY"].ToString();
                        doentity.Amount = decimal.Parse(dtfee.Rows[j]["AMOUNT"].ToString());
                        doentity.DoAmount = decimal.Parse(dtfee.Rows[j]["CTL"].ToString());
                        doentity.UnsettleAmount = decimal.Parse(dtfee.Rows[j]["UCTL"].ToString());
                        doentity.CustomerName = dtfee.Rows[j]["CUSTOMERNAME"].ToString();
                        doentity.FeeName = dtfee.Rows[j]["FEENAME"].ToString();
                        doentity.OriginalFeeName = dtfee.Rows[j]["FEENAME"].ToString();
                        doentity.OriginalFeeCSTL = decimal.Parse(dtfee.Rows[j]["CTL"].ToString());
                        //汇率放在这里
                        if (strSettleCurrency == "1")
                        {
                            // For RMB settlement the forced USD-to-RMB rate is used, which is 0
                            // when "rex" was not passed.
                            doentity.ExchangeRate = usdToRmb;
                        }
                        else if (strSettleCurrency == "2")
                        {
                            // For USD settlement a forced rate of 0 or 1 counts as unset, and the
                            // fee row's own rate is used. Example: uex=0.14 gives every fee rate
                            // 0.14, while uex=1 keeps each row's EXCHANGERATE.
                            if (rmbToUsd == 0 || rmbToUsd.ToString().Trim().Equals("0.00000") || rmbToUsd == 1 || rmbToUsd.ToString().Trim().Equals("1.00000"))
                            {
                                doentity.ExchangeRate = decimal.Parse(dtfee.Rows[j]["EXCHANGERATE"].ToString());
                            }
                            else
                            {
                                doentity.ExchangeRate = rmbToUsd;
                            }
                        }
                        else
                        {
                            // Currency "3", any other code, or no code keeps the fee row's stored
                            // rate.
                            doentity.ExchangeRate = decimal.Parse(dtfee.Rows[j]["EXCHANGERATE"].ToString());
                        }

                        doentity.BSNO = dtbill.Rows[i]["BSNO"].ToString();
                        doentity.MBLNO = dtbill.Rows[i]["MBLNO"].ToString();
                        doentity.HBLNO = dtbill.Rows[i]["HBLNO"].ToString();
                        doentity.BillNO = "";   //申请书编号
                        // Each fee entity gets its own new GID, separate from the header's strId.
                        doentity.GID = Guid.NewGuid().ToString();
                        doentity.Category = 4;  //应收
                        doentity.BSType = 1;    //业务
                        doentity.BillStatus = 2; //审批中
                        doentity.Remark = "";
                        doentity.CompanyID = strCompanyID;

                        settlelist.Add(doentity);
                    }
                    #endregion
                }

                #region 主单（原来的）
                //主单
                ChFeeRecvApplicationEntity spentity = new ChFeeRecvApplicationEntity();
                spentity.GID = strId;

                //汇率放在这里
                decimal totalrmb = decimal.Parse(dttotal.Rows[0]["TOTALRMB"].ToString());
                decimal totalusd = decimal.Parse(dttotal.Rows[0]["TOTALUSD"].ToString());
                decimal totalamountrmb = 0;
                decimal totalamountusd = 0;


                // Example: TOTALUSD 100, rex 7, TOTALRMB 50 gives 700.00 + 50 = 750 RMB. RATE is
                // 7, or 1 when there is no USD to convert, and AMOUNTUSD stays 0.
                if (strSettleCurrency == "1")
                { 
                    #region 强制汇率
                    totalamountrmb = StatisticSettleAmount(totalusd, usdToRmb) + totalrmb;
                    spentity.RATE = totalusd != 0 ? usdToRmb : 1;
                    #endregion
                }
                else if (strSettleCurrency == "2")
                {
                    #region 强制汇率
                    // Example: TOTALRMB 700, uex 0.14, TOTALUSD 10 gives 98.00 + 10 = 108 USD, and
                    // AMOUNTRMB stays 0.
                    totalamountusd = StatisticSettleAmount(totalrmb, rmbToUsd) + totalusd;
                    spentity.RATE = totalrmb != 0 ? rmbToUsd : 1;
                    #endregion
                }
                else if (strSettleCurrency == "3")
                {
                    // Currency "3" keeps both totals unconverted with rate 1. Any other code
                    // leaves both amounts at 0 and RATE unset.
                    totalamountrmb = totalrmb;
                    totalamountusd = totalusd; 
                    spentity.RATE = 1;
                }

                spentity.AMOUNTRMB = totalamountrmb;
                spentity.AMOUNTUSD = totalamountusd;
                spentity.BILLSTATUS = (short)0;
                spentity.INVOICETITLE = txt_chequeNo.Value.Trim();//支票票号
                spentity.APPLICANT = strUserID;
                // DateTime.Parse throws on text it cannot read. A blank payable date is stored as
                // DateTime.MinValue instead.
                spentity.APPLYTIME = DateTime.Parse(txt_applyTime.Value.Trim());
                spentity.RECVTIME = txt_payableDate.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(txt_payableDate.Value.Trim());//客户支付日期
                spentity.CUSTOMERNAME = username;
                // int.Parse of the selected settlement mode, which must be numeric.
                spentity.SETTLETYPE = int.Parse(sel_settlemode.Value);
                spentity.REMARK = txt_remark.Value.Trim();
                spentity.COMPANYID = strCompanyID;
                spentity.INVOICENUMREMARK = chequenumermark.Text.Trim();
                #endregion


                ChFeeRecvApplicationDA dspa = new ChFeeRecvApplicationDA();
                // The fee list and the header go to a single insert call, and only a return value
                // of 1 counts as success.
                int intInsert = dspa.InsertFeeRecvApplication(settlelist, spentity);
                if (intInsert == 1)
                {
                    // Marking the step "1" and disabling the button stops the rendered page from
                    // offering the submit button again.
                    ViewState["enter"] = "1";
                    btn_enter.Disabled = true; 

                    #region 记录日志
                    LogEntity logEntity = new LogEntity();
                    logEntity.GID = Guid.NewGuid().ToString();
                    logEntity.Name = "添加收费申请信息";
                    logEntity.LogType = "INSERT 插入操作";
                    logEntity.CreateUserID = strUserID;
                    logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "收费申请", "申请编号:" + strBillNO);
                    Logger.Instance.WriteLog(logEntity);
                    #endregion

                    // The new application GID is kept in ViewState and passed to the client
                    // openAction function.
                    ViewState["PaySettleAppID"] = strId;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('申请提交成功');openAction('" + strId + "');</script>");
                }
                else
                {
                    ViewState["enter"] = "2"; ;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('申请提交失败');refresh()</script>");
                }
            }
        }


        protected string GetOplbnameByBsno(string bsno)
        {
            T_ALL_DA tall = new T_ALL_DA();
            // Single quotes are doubled so the bill number stays inside the SQL string literal.
            // The query returns the OPLBNAME value for that BSNO.
            return tall.GetStrSQL("OPLBNAME", "SELECT OPLBNAME FROM VW_Settlement WHERE BSNO='" + bsno.Trim().Replace("'", "''") + "'");
        }
        #endregion
        

        #region 初始化
        /// <summary>
        /// Fills the read-only display fields: applicant name, current server time, and a fixed
        /// "锁定" status text.
        /// </summary>
        private void InitDoSettlement()
        {
            txt_applicant.Value = strShowName;
            txt_applyTime.Value = DateTime.Now.ToString();
            txt_billStatus.Value = "锁定";
        }
        #endregion

        #region 解析并获取中间表
        private void ResovlePostSessionTable(string tempPostSessionName)
        {
            DataTable dtbill = null;  //申请单，费用清单
            DataTable dtfee = null;   //费用条目
            DataTable dttotal = null; //费用统计 
            DataSet ds = null;
            #region 从中间表取出并解析出表
            if (Session[tempPostSessionName] != null)
            {
                ds = (DataSet)Session[tempPostSessionName];
            }
            // If the cache or the totals row is missing, the method returns early and h_total is
            // left unset. Bill and fee rows are not checked here.
            if (ds == null || ds.Tables.Count < 3 || ds.Tables[2].Rows.Count < 1)
            {
                return;
            }
            dtbill = ds.Tables[0];
            dtfee = ds.Tables[1];
            dttotal = ds.Tables[2];
            #endregion

            #region 统计
            //统计
            StringBuilder sbquery = new StringBuilder();
            // Builds JSON shaped like
            // {"totals":[{"recvrmb":…,"recvusd":…,"payrmb":…,"payusd":…,"totalrmb":…,"totalusd":…,"currency":"RMB"}]}.
            sbquery.Append("{");
            sbquery.Append("\"totals\":");
            sbquery.Append("[");
            sbquery.Append("{");

            decimal totalrmb = decimal.Parse(dttotal.Rows[0]["TOTALRMB"].ToString());
            decimal totalusd = decimal.Parse(dttotal.Rows[0]["TOTALUSD"].ToString());
            decimal totalcomprmb = 0;
            decimal totalcompusd = 0;
            string currency = "";

            // The conversion rules match PostPaySettleRequest, so the displayed total equals the
            // amount later submitted.
            if (strSettleCurrency == "1")
            {
                totalcomprmb = StatisticSettleAmount(totalusd, usdToRmb) + totalrmb;
                currency = "RMB";
            }
            else if (strSettleCurrency == "2")
            {
                totalcompusd = StatisticSettleAmount(totalrmb, rmbToUsd) + totalusd;
                currency = "USD";
            }
            else if (strSettleCurrency == "3")
            {
                totalcomprmb = totalrmb;
                totalcompusd = totalusd;
            }
            // Raw column text is inserted unquoted, so these cells must hold numeric text for the
            // JSON to parse.
            sbquery.Append("\"recvrmb\":" + dttotal.Rows[0]["RECVRMB"].ToString() + ",");
            sbquery.Append("\"recvusd\":" + dttotal.Rows[0]["RECVUSD"].ToString() + ",");
            sbquery.Append("\"payrmb\":" + dttotal.Rows[0]["PAYRMB"].ToString() + ",");
            sbquery.Append("\"payusd\":" + dttotal.Rows[0]["PAYUSD"].ToString() + ",");
            sbquery.Append("\"totalrmb\":" + totalcomprmb.ToString() + ",");
            sbquery.Append("\"totalusd\":" + totalcompusd.ToString() + ",");
            // currency is "RMB", "USD", or an empty string for "3" and unknown codes.
            sbquery.Append("\"currency\":\"" + currency + "\"");
            sbquery.Append("}");
            sbquery.Append("]");
            sbquery.Append("}");
            h_total.Value = sbquery.ToString(); 
            #endregion
        }
        #endregion

        #region 统计结算金额
        /// <summary>
        /// 统计结算金额
        /// </summary>
        /// <param name="tempOrigAmount"></param>
        /// <param name="tempRate"></param>
        private decimal StatisticSettleAmount(decimal tempOrigAmount, decimal tempRate)
        {
            decimal result = 0.00M; 
            // The product is computed in decimal, passed as text into double for rounding, and
            // parsed back to decimal. Example: 123.456 × 1 becomes 123.46.
            result = decimal.Parse(C1Round(double.Parse((tempOrigAmount * tempRate).ToString()), 2).ToString());
           
            return result;
        }

        /// <summary>
        /// 四舍五入保留两位小数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digit"></param>
        /// <returns></returns>
        public double C1Round(double value, int digit)
        {

            // Rounds half up by scaling, adding 0.5 and flooring. Example with digit 2: 1.125 →
            // 112.5 + 0.5 = 113 → 1.13. Negative halves round toward positive infinity: -1.125 →
            // -1.12.
            double mid = Math.Pow(10, digit);

            double temp = value * mid; 
            temp += 0.5;             

            temp = Math.Floor(temp);
            return temp / mid;
        }
        #endregion

        #region 获取应收付结算方式名称
        /// <summary>
        /// 获取应收付结算方式名称
        /// </summary>
        /// <param name="iSettleType"></param>
        /// <returns></returns>
        private string GetSettleTypeName(int iSettleType)
        {
            // Maps a settlement type to its display name, and returns an empty string for values
            // outside the five listed cases.
            string strSettleTypeName = "";
            #region 条件判断

            switch (iSettleType)
            {
                case (int)EFeeSettleType.CASH:
                    strSettleTypeName = "现金";
                    break;
                case (int)EFeeSettleType.INVOICE:
                    strSettleTypeName = "发票";
                    break;
                case (int)EFeeSettleType.WIRE:
                    strSettleTypeName = "电汇";
                    break;
                case (int)EFeeSettleType.TRANSFER:
                    strSettleTypeName = "转账";
                    break;
                case (int)EFeeSettleType.ACCEPTANCE:
                    strSettleTypeName = "承兑汇票";
                    break;
            }
            #endregion

            return strSettleTypeName;

        }
        #endregion
    }
}

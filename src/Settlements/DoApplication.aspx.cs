/*
 * Turns a cached selection of fees into a payment application, either saving it as an unsubmitted
 * draft or submitting it straight into an audit workflow. Page_Load reads the user from Session
 * and the settlement currency and two exchange rates from the query string. It then uses
 * ViewState["enter"] and the hidden h_enter field to choose a path: the first render shows totals,
 * a posted "1" saves and a posted "2" submits. All three paths read the same three-table DataSet
 * stored in Session under the "obj" key. A successful save records a RunSettleID in ViewState,
 * which later turns Save into an update and Submit into posting that draft.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.Log;

namespace CalbeRo.Settlements
{
    /// <summary>
    /// 确认-申请付费
    /// </summary>
    public partial class DoApplication : System.Web.UI.Page
    {
        /// <summary>
        /// Bill number read back after a fresh submit; it keys the workflow-do lookup, the audit
        /// message text and task, and the log entry.
        /// </summary>
        string strBillNO;           //付费申请账单号
        string strUserID;           //用户ID
        /// <summary>
        /// Session key of the DataSet whose tables are, in this order, the BSNO group rows, the fee
        /// rows and a single totals row; every handler indexes them by position, so that order must
        /// hold.
        /// </summary>
        string strCacheName;        //缓存名称
        /// <summary>
        /// Picks the conversion: "1" folds USD into an RMB total, "2" folds RMB into a USD total,
        /// "3" keeps both currencies; any other value leaves both totals at zero.
        /// </summary>
        string strSettleCurrency;   //结算币种
        /// <summary>
        /// Filled from the "rex" query value; used for the "1" conversion and as each fee's rate in
        /// that case.
        /// </summary>
        decimal usdToRmb;           //USD->RMB汇率    
        /// <summary>
        /// Filled from the "uex" query value; used for the "2" conversion and stays 0 when the
        /// value is absent.
        /// </summary>
        decimal rmbToUsd;           //RMB->USD汇率
        string strModuleName;       //业务名称
        private string strCompanyID;   //公司ID
        string strDeptName;         //部门名称
        string strShowName;         //用户登陆姓名
        /// <summary>
        /// Business line key from the "oplb" query value; lowercased and compared on submit to pick
        /// the audit workflow.
        /// </summary>
        private string stroplb;

        /// <summary>
        /// Page fields are not kept between postbacks, so every request refills them from Session
        /// and the query string before any handler reads them.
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
            // The query string values are reread on each postback too, so the page URL must keep
            // carrying oplb, mod, obj, currency and the rates.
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
            if (Request.QueryString["currency"] != null)
            {
                strSettleCurrency = Request.QueryString["currency"].ToString();
                this.h_settlecurrency.Value = strSettleCurrency;
            }
            if (Request.QueryString["uex"] != null)
            {
                // decimal.Parse throws on a non-numeric value, so a malformed rate fails the whole
                // request before any handler runs; the parsed rate is mirrored into a hidden field
                // for client script.
                rmbToUsd = decimal.Parse(Request.QueryString["uex"].ToString());
                this.h_rmbtousd.Value = rmbToUsd.ToString();
            }
            if (Request.QueryString["rex"] != null)
            {
                usdToRmb = decimal.Parse(Request.QueryString["rex"].ToString());
                this.h_usdtormb.Value = usdToRmb.ToString();
            }
            // Runs before the handlers and after posted values are loaded, so txt_applyTime is
            // overwritten with the server clock on every request; the value PostPaySettleRequest
            // parses is the submit time, not anything the browser posted.
            InitDoSettlement();
            // ViewState has no marker only on the first render; once set it survives postbacks, so
            // later requests go to the handler picked by h_enter instead of recomputing totals.
            if (ViewState["enter"] == null)
            {
                ResovlePostSessionTable(strCacheName);
                ViewState["enter"] = "0";
            }
            else
            {
                // Client script sets h_enter before posting: "1" means save as draft, "2" means
                // submit; any other value only re-renders the page.
                if (h_enter.Value.Trim().Equals("1"))
                {
                    SavePaySettleRequest(strCacheName);
                }
                else if (h_enter.Value.Trim().Equals("2"))
                {
                    if (ViewState["enter"] != null)
                    {
                        PostPaySettleRequest(strCacheName);
                    }
                }
            }
        }
        /// <summary>
        ///  提交付费申请
        /// </summary>
        /// <param name="tempPostSessionName">缓存名称</param>
        private void PostPaySettleRequest(string tempPostSessionName)
        {
            // Validates the cache, detects whether the selection mixes business lines, then either
            // inserts a new application with its fee rows or posts the saved draft, and in both
            // cases starts step one of the chosen audit workflow.
            DataTable tempGroup = null;
            DataTable tempList = null;
            DataTable tempTotal = null;
            DataSet tempSet = null;
            if (Session[tempPostSessionName] != null)
            {
                tempSet = (DataSet)Session[tempPostSessionName];
            }
            if (tempSet != null)
            {
                tempGroup = tempSet.Tables[0];
                tempList = tempSet.Tables[1];
                tempTotal = tempSet.Tables[2];
            }
            // Every table must exist and hold at least one row; otherwise the marker becomes "2",
            // the client reloads, and nothing is written.
            if (tempGroup == null || tempList == null || tempTotal == null || tempGroup.Rows.Count<1 || tempList.Rows.Count<1 || tempTotal.Rows.Count<1)
            {
                ViewState["enter"] = "2";
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('缓存信息出错，申请提交失败，请重新登录系统！');refresh()</script>");
                return;
            }
            // complex becomes 1 as soon as one group row's OPLBNAME differs from the first row's;
            // e.g. names A, A, B stop the loop at the third row. Each comparison issues one query,
            // so the loop costs one query per row until the first difference.
            int complex = 0;//组合应用 0 单一 1 组合
            string tempOplb = GetOplbnameByBsno(tempGroup.Rows[0]["BSNO"].ToString().Trim());
            for (int j = 1; j < tempGroup.Rows.Count; j++)
            {
                if (tempOplb != GetOplbnameByBsno(tempGroup.Rows[j]["BSNO"].ToString().Trim()))
                {
                    complex++;
                    break;
                }
            }
            FeePaySettleApplicationDA tempDa = new FeePaySettleApplicationDA();
            // New application GID; in the saved-draft branch it is handed to
            // PostSavedPaySettleRequest and then used to read the bill number back.
            string tempPaySettleAppID = System.Guid.NewGuid().ToString();
            // Both flags null means nothing was saved from this page, so a fresh application is
            // inserted; after a successful SavePaySettleRequest SaveState is set and submit posts
            // the draft instead.
            if (this.ViewState["SaveState"] == null && this.ViewState["PAYSETTLESTATE"] == null)
            {
                string tempCustomerName = "";
                IList<FeeDoEntity> tempDoLists = new List<FeeDoEntity>();
                // For each group row, every fee row with the same trimmed BSNO becomes one
                // FeeDoEntity; fee rows whose BSNO matches no group row are skipped, and a BSNO
                // listed twice in the group table adds its fees twice.
                for (int i = 0; i < tempGroup.Rows.Count; i++)
                {
                    //生成单证费控信息
                    for (int j = 0; j < tempList.Rows.Count; j++)
                    {
                        // The customer name is taken from the first fee row whether or not it
                        // matches this group row; each outer pass reassigns the same value.
                        if (j == 0)
                        {
                            //只获取客户名 
                            tempCustomerName = tempList.Rows[j]["CUSTOMERNAME"].ToString();
                        }
                        if (tempGroup.Rows[i]["BSNO"].ToString().Trim() != tempList.Rows[j]["BSNO"].ToString().Trim())
                        {//单证编号
                            continue;
                        }
                        FeeDoEntity tempFeeDoModel = new FeeDoEntity();
                        tempFeeDoModel.FeeID = tempList.Rows[j]["GID"].ToString();
                        tempFeeDoModel.FeeType = int.Parse(tempList.Rows[j]["FEETYPE"].ToString());
                        tempFeeDoModel.Currency = tempList.Rows[j]["CURRENCY"].ToString();
                        tempFeeDoModel.Amount = decimal.Parse(tempList.Rows[j]["AMOUNT"].ToString());
                        // CTL is stored twice, as the amount being applied and as the original
                        // figure, while UCTL becomes the unsettled amount.
                        tempFeeDoModel.DoAmount = decimal.Parse(tempList.Rows[j]["CTL"].ToString());
                        tempFeeDoModel.UnsettleAmount = decimal.Parse(tempList.Rows[j]["UCTL"].ToString());
                        tempFeeDoModel.CustomerName = tempList.Rows[j]["CUSTOMERNAME"].ToString();
                        tempFeeDoModel.FeeName = tempList.Rows[j]["FEENAME"].ToString();
                        tempFeeDoModel.OriginalFeeName = tempList.Rows[j]["FEENAME"].ToString();
                        tempFeeDoModel.OriginalFeeCSTL = decimal.Parse(tempList.Rows[j]["CTL"].ToString());
                        //币种转换
                        if (strSettleCurrency == "1")
                        {
                            //USD->RMB
                            tempFeeDoModel.ExchangeRate = usdToRmb;
                        }
                        else if (strSettleCurrency == "2")
                        {
                            //RMB->USD
                            if (rmbToUsd == (decimal)0 || rmbToUsd.ToString().Trim().Equals("0.00000") || rmbToUsd == (decimal)1 || rmbToUsd.ToString().Trim().Equals("1.00000"))
                            {
                                // A page rate of 0 or 1 counts as not supplied, so the fee's own
                                // EXCHANGERATE is kept; e.g. uex=1.00000 keeps the stored rate,
                                // while any other nonzero value overrides it for every fee.
                                tempFeeDoModel.ExchangeRate = decimal.Parse(tempList.Rows[j]["EXCHANGERATE"].ToString());
                            }
                            else
                            {
                                tempFeeDoModel.ExchangeRate = rmbToUsd;
                            }
                        }
                        else
                        {
                            // For "3" or any other currency code each fee keeps the EXCHANGERATE
                            // from its row.
                            tempFeeDoModel.ExchangeRate = decimal.Parse(tempList.Rows[j]["EXCHANGERATE"].ToString());
                        }
                        tempFeeDoModel.BSNO = tempGroup.Rows[i]["BSNO"].ToString();
                        tempFeeDoModel.MBLNO = tempGroup.Rows[i]["MBLNO"].ToString();
                        tempFeeDoModel.HBLNO = tempGroup.Rows[i]["HBLNO"].ToString();
                        tempFeeDoModel.BillNO = "";
                        // Every fee entry gets its own new GID; BillNO stays empty at this point.
                        tempFeeDoModel.GID = System.Guid.NewGuid().ToString();
                        tempFeeDoModel.Category = 4;//账单附表1为客户账单2为应付账单3为银行账单,4 付费申请
                        tempFeeDoModel.BSType = 1;//代理类型1出口2进口
                        tempFeeDoModel.BillStatus = 2;//1全部核销 2部分核销
                        tempFeeDoModel.Remark = "";
                        tempFeeDoModel.CompanyID = strCompanyID;
                        tempDoLists.Add(tempFeeDoModel);
                    }
                }

                FeePayApplicationEntity tempPaySettleModel = new FeePayApplicationEntity();
                tempPaySettleModel.GID = tempPaySettleAppID;

                // Totals come from the first row of the third table; decimal.Parse throws if
                // either column is empty or not numeric.
                decimal tempPayRMB = decimal.Parse(tempTotal.Rows[0]["TOTALRMB"].ToString());//付款RMB
                decimal tempPayUSD = decimal.Parse(tempTotal.Rows[0]["TOTALUSD"].ToString());//付款USD

                decimal tempResultRMB = 0;
                decimal tempResultUSD = 0;
                if (strSettleCurrency == "1")
                {
                    //USD->RMB
                    tempResultRMB = StatisticSettleAmount(tempPayUSD, usdToRmb) + tempPayRMB;
                    // Rate records usdToRmb only when there was USD to convert, otherwise 1.
                    // Example: TOTALUSD 100.5, usdToRmb 6.25, TOTALRMB 1000 gives 628.13 + 1000 =
                    // 1628.13 RMB, and the USD total stays 0.
                    tempPaySettleModel.Rate = tempPayUSD != (decimal)0 ? usdToRmb : (decimal)1;
                }
                else if (strSettleCurrency == "2")
                {
                    //RMB->USD
                    tempResultUSD = StatisticSettleAmount(tempPayRMB, rmbToUsd) + tempPayUSD;
                    // Mirror of the USD case: RMB is converted and added to the USD total, the RMB
                    // total stays 0, and a zero TOTALRMB leaves the rate at 1.
                    tempPaySettleModel.Rate = tempPayRMB != (decimal)0 ? rmbToUsd : (decimal)1;
                }
                else if (strSettleCurrency == "3")
                {
                    //原币结算
                    tempResultRMB = tempPayRMB;
                    tempResultUSD = tempPayUSD;
                    // Original-currency settlement keeps both totals unconverted at rate 1; for
                    // any other code neither branch runs, both amounts stay 0 and Rate is not
                    // assigned.
                    tempPaySettleModel.Rate = (decimal)1;
                }
                tempPaySettleModel.AmountRMB = tempResultRMB;
                tempPaySettleModel.AmountUSD = tempResultUSD;


                // Status 3 marks the application as submitted at insert time;
                // UpdatePayApplicationStatus sets 3 again once the workflow rows exist.
                tempPaySettleModel.BillStatus = 3;//生成付费申请，状态为[已提交]3
                tempPaySettleModel.ChequePayable = this.txt_chequeNo.Value.Trim();
                tempPaySettleModel.Applicant = strUserID;
                // Parses the server time that InitDoSettlement wrote on this same request; both
                // sides use the current culture, so the round trip holds.
                tempPaySettleModel.ApplyTime = DateTime.Parse(this.txt_applyTime.Value.Trim());
                // An empty payable date is stored as DateTime.MinValue; the save path and its
                // change log treat MinValue the same way.
                tempPaySettleModel.PayableTime = this.txt_payableDate.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.txt_payableDate.Value.Trim());
                tempPaySettleModel.CustomerName = tempCustomerName;
                tempPaySettleModel.SettleType = int.Parse(this.sel_settlemode.Value);
                tempPaySettleModel.Remark = this.txt_remark.Value.Trim();
                tempPaySettleModel.CompanyID = strCompanyID;
                tempPaySettleModel.CHEQUENUMREMARK = this.chequenumermark.Text.Trim();

                // Success is a return value of exactly 1; any other value is reported to the user
                // as a failed submission.
                int retVal = tempDa.InsertFeePayApplication(tempDoLists, tempPaySettleModel);
                if (retVal == 1)
                {
                    //插入工作流
                    ViewState["enter"] = "1";
                    // The bill number is not known on this page, so it is read back by the
                    // application GID for the workflow lookup, message and log.
                    strBillNO = tempDa.GetBillNoByPaySettleAppID(tempPaySettleAppID);
                    //启动工作流
                    CalbeRo.WorkFlow.WorkFlowHelper tempHelper = new CalbeRo.WorkFlow.WorkFlowHelper();
                    // Starts as an empty entity; if stroplb matches none of the branches below it
                    // stays that way, so the later null check only catches FindWorkFlow returning
                    // null.
                    CalbeRo.Models.WorkFlowEntity tempWorkFlow = new CalbeRo.Models.WorkFlowEntity();


                    // Workflow by business line: op_seae, op_zenmerio and op_apply use their own
                    // workflow for a single line and the combined FeeSeaAllPaySettleAudit when
                    // complex is 1; import_main always uses the combined one; the TMS keys and the
                    // WMS keys each use one workflow regardless of complex.
                    if (stroplb.ToLower() == "op_seae")
                    {
                        if (complex == 0)
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
                        }
                        else
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                        }
                    }
                    else if (stroplb.ToLower() == "op_zenmerio")
                    {
                        if (complex == 0)
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
                        }
                        else
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                        }
                    }
                    else if (stroplb.ToLower() == "import_main")//海运+空运 主营业务 进口
                    {
                        tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                    else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")//物流-TMM
                    {
                        tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
                    }
                    else if (stroplb.ToLower() == "wms_fee"|| stroplb.ToLower()=="wms"|| stroplb.ToLower() == "wms_out")//物流-WMS(辅营或主营)
                    {
                        tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
                    }
                    else if (stroplb.ToLower() == "op_apply")//货代
                    {
                        if (complex == 0)
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
                        }
                        else
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                        }
                    }

                    IList<WorkFlowDoEntity> tempWorkFlowDos = new List<WorkFlowDoEntity>();
                    // With no workflow found the application stays inserted and the page still
                    // reports success, but no audit row, status update or message is created.
                    if (tempWorkFlow != null)
                    {
                        IList<MessageEntity> tempMsgLists = new List<MessageEntity>();
                        MessageDA tempMsgDA = new MessageDA();

                        WorkFlowDoEntity tempWorkFlowDo = null; //工作流

                        WorkFlowDoDA tempWorkFlowDoDA = new WorkFlowDoDA();
                        // Looks for a workflow-do already tied to this workflow and bill; rows are
                        // added only when none exists or the one found has no GID, so starting the
                        // same bill twice adds nothing.
                        tempWorkFlowDo = tempWorkFlowDoDA.GetSigleWorkFlowDoByBillNO(tempWorkFlow.GID, strBillNO);
                        if (tempWorkFlowDo == null)
                        {
                            if(tempWorkFlowDo == null || tempWorkFlowDo.GID == null)
                            { 
                            // Only step 1 gets a pending row and a message to its Auditor; later
                            // steps are left for the audit pages.
                            foreach (WorkFlowStepEntity tempStepModel in tempWorkFlow.WorkFlowSteps)
                            {
                                //工作流子步骤
                                if (tempStepModel.StepNO == 1)
                                {

                                    //第一步由付费人本人执行
                                    WorkFlowDoEntity tempWorkFlowDoTemp = new WorkFlowDoEntity();
                                    tempWorkFlowDoTemp.GID = System.Guid.NewGuid().ToString();
                                    tempWorkFlowDoTemp.WorkFlowID = tempWorkFlow.GID;
                                    tempWorkFlowDoTemp.StepID = tempStepModel.GID;
                                    tempWorkFlowDoTemp.StepNO = tempStepModel.StepNO;
                                    tempWorkFlowDoTemp.Auditor = tempStepModel.Auditor;
                                    tempWorkFlowDoTemp.BillNO = strBillNO;
                                    tempWorkFlowDoTemp.IsFinish = false;
                                    tempWorkFlowDoTemp.Applicant = strUserID;
                                    tempWorkFlowDos.Add(tempWorkFlowDoTemp);

                                    //发消息
                                    MessageEntity tempMsg = new MessageEntity();
                                    tempMsg.GID = System.Guid.NewGuid().ToString();
                                    // The message name follows complex alone, independent of which
                                    // workflow was chosen.
                                    if (complex==0)
                                    {
                                        tempMsg.Name = "FeePayAudit";
                                    }
                                    else
                                    {
                                        tempMsg.Name = "FeeSeaAllPaySettleAudit";
                                    }                                    
                                    tempMsg.Description = "付费申请审核";
                                    tempMsg.IsRead = false;
                                    tempMsg.ReadCount = 0;
                                    tempMsg.MessageContent = strShowName + " 业务编号：" + strBillNO + " 提交待审核 " + "[付费申请] ";
                                    tempMsg.TaskID = strBillNO;
                                    tempMsg.Receiver = tempStepModel.Auditor;
                                    tempMsg.TaskUrl = "settlements/feepayaudit.aspx";
                                    tempMsg.Type = tempMsgDA.GetMessageType(MessageType.FEEPAYAPP);
                                    tempMsg.RecvType = 2;
                                    tempMsgLists.Add(tempMsg);
                                }
                            }
                            // Order: workflow rows first, then status 3 on the bill, then
                            // messages, which are sent only when the workflow had a step 1.
                            tempWorkFlowDoDA.InsertWorkFlowDo(tempWorkFlowDos);
                            tempDa.UpdatePayApplicationStatus(strBillNO, 3, strCompanyID);
                            if (tempMsgLists.Count > 0)
                            {
                                tempMsgDA.CreateMessage(MessageType.FEEPAYAPP, tempMsgLists);
                            }
                            }
                        }
                        else
                        {
                            // Same as the branch above, except the auditor falls back to
                            // DefaultAuditor when Auditor is null and the fee, BSNO, status and
                            // query fields are set to empty values.
                            if (tempWorkFlowDo.GID == null)
                            {
                                foreach (WorkFlowStepEntity tempStepModel in tempWorkFlow.WorkFlowSteps)
                                {
                                    //工作流子步骤
                                    if (tempStepModel.StepNO == 1)
                                    {

                                        //第一步由付费人本人执行
                                        WorkFlowDoEntity tempWorkFlowDoTemp = new WorkFlowDoEntity();
                                        tempWorkFlowDoTemp.GID = System.Guid.NewGuid().ToString();
                                        tempWorkFlowDoTemp.WorkFlowID = tempWorkFlow.GID;
                                        tempWorkFlowDoTemp.StepID = tempStepModel.GID;
                                        tempWorkFlowDoTemp.StepNO = tempStepModel.StepNO;
                                        tempWorkFlowDoTemp.Auditor = (tempStepModel.Auditor == null) ? tempStepModel.DefaultAuditor : tempStepModel.Auditor;
                                        tempWorkFlowDoTemp.FeeID = "";
                                        tempWorkFlowDoTemp.BSNO = "";
                                        tempWorkFlowDoTemp.FeeStatus = 0;
                                        tempWorkFlowDoTemp.DoQuerySql = "";
                                        tempWorkFlowDoTemp.BillNO = strBillNO;
                                        tempWorkFlowDoTemp.IsFinish = false;
                                        tempWorkFlowDoTemp.Applicant = strUserID;
                                        tempWorkFlowDos.Add(tempWorkFlowDoTemp);

                                        //发消息
                                        MessageEntity tempMsg = new MessageEntity();
                                        tempMsg.GID = System.Guid.NewGuid().ToString();
                                        if (complex == 0)
                                        {
                                            tempMsg.Name = "FeePayAudit";
                                        }
                                        else
                                        {
                                            tempMsg.Name = "FeeSeaAllPaySettleAudit";
                                        }
                                        tempMsg.Description = "付费申请审核";
                                        tempMsg.IsRead = false;
                                        tempMsg.ReadCount = 0;
                                        tempMsg.MessageContent = strShowName + " 业务编号：" + strBillNO + " 提交待审核 " + "[付费申请] ";
                                        tempMsg.TaskID = strBillNO;
                                        tempMsg.Receiver = tempStepModel.Auditor;
                                        tempMsg.TaskUrl = "settlements/feepayaudit.aspx";
                                        tempMsg.Type = tempMsgDA.GetMessageType(MessageType.FEEPAYAPP);
                                        tempMsg.RecvType = 2;
                                        tempMsgLists.Add(tempMsg);
                                    }
                                }
                                tempWorkFlowDoDA.InsertWorkFlowDo(tempWorkFlowDos);
                                tempDa.UpdatePayApplicationStatus(strBillNO, 3, strCompanyID);
                                if (tempMsgLists.Count > 0)
                                {
                                    tempMsgDA.CreateMessage(MessageType.FEEPAYAPP, tempMsgLists);
                                }
                            }
                        }

                    }
                    //插入工作流

                    ViewState["enter"] = "1";
                    // Renders both buttons disabled, so the returned page offers no further save
                    // or submit for this application.
                    btn_enter.Disabled = true;
                    btn_save.Disabled = true;
                    LogEntity log = new LogEntity();
                    log.GID = System.Guid.NewGuid().ToString();
                    log.Name = "添加付费申请信息";
                    log.LogType = "INSERT 插入操作";
                    log.CreateUserID = strUserID;
                    // The display name is prefixed to the INSERT template filled with the record
                    // type and the bill number.
                    log.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "付费申请", "申请编号:" + strBillNO);

                    Logger.Instance.WriteLog(log);

                    ViewState["PaySettleAppID"] = tempPaySettleAppID;
                    // The client opens the new application by its GID; the GID is also kept in
                    // ViewState for later postbacks.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('申请提交成功');openAction('" + tempPaySettleAppID + "');</script>");
                }
                else
                {
                    // On failure the marker becomes "2" and refresh() reloads; SaveState is
                    // untouched, so a retry takes the same branch.
                    ViewState["enter"] = "2";
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('申请提交失败');refresh()</script>");
                }
            }
            else
            {
                string tempRunSettleID = "";
                string tempBillNO = "";
                // Saved-draft branch: acts only when a successful save stored a RunSettleID;
                // otherwise nothing is written and no script is emitted.
                if (ViewState["RunSettleID"] != null)
                {
                    tempRunSettleID = ViewState["RunSettleID"].ToString();
                    string tempRemark = txt_remark.Value.Trim();
                    // Posts the stored draft under the new application GID with the current
                    // remark; the other form fields are not passed, so the draft keeps the values
                    // it was saved with.
                    int retVal = tempDa.PostSavedPaySettleRequest(tempPaySettleAppID, tempRunSettleID, strUserID, tempRemark, strCompanyID);
                    if (retVal == 1)
                    {
                        //此处插入审核工作流
                        tempBillNO = tempDa.GetBillNoByPaySettleAppID(tempPaySettleAppID);
                        //启动工作流
                        CalbeRo.WorkFlow.WorkFlowHelper tempHelper = new CalbeRo.WorkFlow.WorkFlowHelper();
                        // The workflow selection and step-1 start below repeat the fresh branch,
                        // keyed by tempBillNO instead of strBillNO.
                        CalbeRo.Models.WorkFlowEntity tempWorkFlow = new CalbeRo.Models.WorkFlowEntity();


                        if (stroplb.ToLower() == "op_seae")
                        {
                            if (complex == 0)
                            {
                                tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
                            }
                            else
                            {
                                tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                            }
                        }
                        else if (stroplb.ToLower() == "op_zenmerio")
                        {
                            if (complex == 0)
                            {
                                tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
                            }
                            else
                            {
                                tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                            }
                        }
                        else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")//物流-TMM
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
                        }
                        else if (stroplb.ToLower() == "wms_fee"|| stroplb.ToLower()=="wms"|| stroplb.ToLower()=="wms_out")//物流-WMS(辅营或主营)
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
                        }
                        else if (stroplb.ToLower() == "import_main")//海运+空运 主营业务 进口
                        {
                            tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                        }
                        else if (stroplb.ToLower() == "op_apply")//货代
                        {
                            if (complex == 0)
                            {
                                tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
                            }
                            else
                            {
                                tempWorkFlow = tempHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                            }
                        }

                        IList<WorkFlowDoEntity> tempWorkFlowDos = new List<WorkFlowDoEntity>();
                        if (tempWorkFlow != null)
                        {
                            IList<MessageEntity> tempMsgLists = new List<MessageEntity>();
                            MessageDA tempMsgDA = new MessageDA();

                            WorkFlowDoEntity tempWorkFlowDo = null; //工作流

                            WorkFlowDoDA tempWorkFlowDoDA = new WorkFlowDoDA();
                            // Same duplicate guard as the fresh branch: an existing workflow-do
                            // with a GID means no new rows or messages.
                            tempWorkFlowDo = tempWorkFlowDoDA.GetSigleWorkFlowDoByBillNO(tempWorkFlow.GID, tempBillNO);
                            if (tempWorkFlowDo == null)
                            {
                                if(tempWorkFlowDo == null || tempWorkFlowDo.GID == null)
                            {
                            foreach (WorkFlowStepEntity tempStepModel in tempWorkFlow.WorkFlowSteps)
                            {
                                //工作流子步骤
                                if (tempStepModel.StepNO == 1)
                                {
                                    //第一步由付费人本人执行
                                    WorkFlowDoEntity tempWorkFlowDoTemp = new WorkFlowDoEntity();
                                    tempWorkFlowDoTemp.GID = System.Guid.NewGuid().ToString();
                                    tempWorkFlowDoTemp.WorkFlowID = tempWorkFlow.GID;
                                    tempWorkFlowDoTemp.StepID = tempStepModel.GID;
                                    tempWorkFlowDoTemp.StepNO = tempStepModel.StepNO;
                                    tempWorkFlowDoTemp.Auditor = tempStepModel.Auditor;
                                    tempWorkFlowDoTemp.BillNO = tempBillNO;
                                    tempWorkFlowDoTemp.IsFinish = false;
                                    tempWorkFlowDoTemp.Applicant = strUserID;
                                    tempWorkFlowDos.Add(tempWorkFlowDoTemp);

                                    //发消息
                                    MessageEntity tempMsg = new MessageEntity();
                                    tempMsg.GID = System.Guid.NewGuid().ToString();
                                    if (complex == 0)
                                    {
                                        tempMsg.Name = "FeePayAudit";
                                    }
                                    else
                                    {
                                        tempMsg.Name = "FeeSeaAllPaySettleAudit";
                                    }
                                    tempMsg.Description = "付费申请审核";
                                    tempMsg.IsRead = false;
                                    tempMsg.ReadCount = 0;
                                    tempMsg.MessageContent = strShowName + " 业务编号：" + tempBillNO + " 提交待审核 " + "[付费申请] ";
                                    tempMsg.TaskID = tempBillNO;
                                    tempMsg.Receiver = tempStepModel.Auditor;
                                    tempMsg.TaskUrl = "settlements/feepayaudit.aspx";
                                    tempMsg.Type = tempMsgDA.GetMessageType(MessageType.FEEPAYAPP);
                                    tempMsg.RecvType = 2;
                                    tempMsgLists.Add(tempMsg);
                                }
                            }
                            tempWorkFlowDoDA.InsertWorkFlowDo(tempWorkFlowDos);
                            tempDa.UpdatePayApplicationStatus(tempBillNO, 3, strCompanyID);
                            if (tempMsgLists.Count > 0)
                            {
                                tempMsgDA.CreateMessage(MessageType.FEEPAYAPP, tempMsgLists);
                            }
                                }
                            }
                            else
                            {
                                if (tempWorkFlowDo.GID == null)
                                {
                                    foreach (WorkFlowStepEntity tempStepModel in tempWorkFlow.WorkFlowSteps)
                                    {
                                        //工作流子步骤
                                        if (tempStepModel.StepNO == 1)
                                        {
                                            //第一步由付费人本人执行
                                            WorkFlowDoEntity tempWorkFlowDoTemp = new WorkFlowDoEntity();
                                            tempWorkFlowDoTemp.GID = System.Guid.NewGuid().ToString();
                                            tempWorkFlowDoTemp.WorkFlowID = tempWorkFlow.GID;
                                            tempWorkFlowDoTemp.StepID = tempStepModel.GID;
                                            tempWorkFlowDoTemp.StepNO = tempStepModel.StepNO;
                                            tempWorkFlowDoTemp.Auditor = (tempStepModel.Auditor == null) ? tempStepModel.DefaultAuditor : tempStepModel.Auditor;
                                            tempWorkFlowDoTemp.FeeID = "";
                                            tempWorkFlowDoTemp.BSNO = "";
                                            tempWorkFlowDoTemp.FeeStatus = 0;
                                            tempWorkFlowDoTemp.DoQuerySql = "";
                                            tempWorkFlowDoTemp.BillNO = tempBillNO;
                                            tempWorkFlowDoTemp.IsFinish = false;
                                            tempWorkFlowDoTemp.Applicant = strUserID;
                                            tempWorkFlowDos.Add(tempWorkFlowDoTemp);

                                            //发消息
                                            MessageEntity tempMsg = new MessageEntity();
                                            tempMsg.GID = System.Guid.NewGuid().ToString();
                                            if (complex == 0)
                                            {
                                                tempMsg.Name = "FeePayAudit";
                                            }
                                            else
                                            {
                                                tempMsg.Name = "FeeSeaAllPaySettleAudit";
                                            }
                                            tempMsg.Description = "付费申请审核";
                                            tempMsg.IsRead = false;
                                            tempMsg.ReadCount = 0;
                                            tempMsg.MessageContent = strShowName + " 业务编号：" + tempBillNO + " 提交待审核 " + "[付费申请] ";
                                            tempMsg.TaskID = tempBillNO;
                                            tempMsg.Receiver = tempStepModel.Auditor;
                                            tempMsg.TaskUrl = "settlements/feepayaudit.aspx";
                                            tempMsg.Type = tempMsgDA.GetMessageType(MessageType.FEEPAYAPP);
                                            tempMsg.RecvType = 2;
                                            tempMsgLists.Add(tempMsg);
                                        }
                                    }
                                    tempWorkFlowDoDA.InsertWorkFlowDo(tempWorkFlowDos);
                                    tempDa.UpdatePayApplicationStatus(tempBillNO, 3, strCompanyID);
                                    if (tempMsgLists.Count > 0)
                                    {
                                        tempMsgDA.CreateMessage(MessageType.FEEPAYAPP, tempMsgLists);
                                    }
                                }
                            }

                        }

                        // Same success handling as the fresh branch: buttons disabled, INSERT
                        // logged, client opens the application by its GID.
                        ViewState["enter"] = "1";
                        btn_enter.Disabled = true;
                        btn_save.Disabled = true;
                        LogEntity log = new LogEntity();
                        log.GID = System.Guid.NewGuid().ToString();
                        log.Name = "添加付费申请信息";
                        log.LogType = "INSERT 插入操作";
                        log.CreateUserID = strUserID;
                        log.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "付费申请", "申请编号:" + tempBillNO);

                        Logger.Instance.WriteLog(log);
                        ViewState["PaySettleAppID"] = tempPaySettleAppID;
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('申请提交成功');openAction('" + tempPaySettleAppID + "');</script>");
                    }
                    else
                    {
                        ViewState["enter"] = "2";
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('申请提交失败');refresh()</script>");
                    }
                }
            }
        }

        /// <summary>
        /// 根据业务编号读取业务类型名称
        /// </summary>
        /// <param name="bsno">业务编号</param>
        /// <returns>业务类型名称</returns>
        protected string GetOplbnameByBsno(string bsno)
        {
            // Runs one query per call against VW_Settlement, doubling single quotes in the BSNO
            // before placing it in the literal; PostPaySettleRequest compares the results to
            // detect mixed business lines.
            T_ALL_DA tempAllDA = new T_ALL_DA();
            return tempAllDA.GetStrSQL("OPLBNAME", "SELECT OPLBNAME FROM VW_Settlement WHERE BSNO='" + bsno.Trim().Replace("'", "''") + "'");
        }

        /// <summary>
        /// 保存付费申请
        /// </summary>
        /// <param name="tempPostSessionName">缓存名称</param>
        private void SavePaySettleRequest(string tempPostSessionName)
        {
            // Ends up holding the FEETYPE of the last fee row added, which becomes the
            // settlement's BillType; stays 0 if no fee matched a group row.
            int feetype=0;
            DataTable tempGroup = null;
            DataTable tempList = null;
            DataTable tempTotal = null;
            DataSet tempSet = null;
            if (Session[tempPostSessionName] != null)
            {
                tempSet = (DataSet)Session[tempPostSessionName];
            }
            // The cached DataSet must be in Session; its tables are read here without the check
            // PostPaySettleRequest makes first.
            tempGroup = tempSet.Tables[0];
            tempList = tempSet.Tables[1];
            tempTotal = tempSet.Tables[2];
            RunFeeDoDA tempRunDoDA = new RunFeeDoDA();

            // SaveState null means this page has not saved yet, so a new draft is inserted; after
            // a successful insert later saves take the update branch.
            if (this.ViewState["SaveState"] == null)
            {
                string tempCustomerName = "";
                // One GID ties the draft settlement to all its fee rows through RunSettleID and is
                // kept in ViewState for the update and submit paths.
                string tempRunSettleID = System.Guid.NewGuid().ToString();
                IList<RunFeeDoEntity> tempDoLists = new List<RunFeeDoEntity>();
                for (int i = 0; i < tempGroup.Rows.Count; i++)
                {
                    //生成单证费控信息
                    for (int j = 0; j < tempList.Rows.Count; j++)
                    {
                        if (j == 0)
                        {
                            //只获取客户名 
                            tempCustomerName = tempList.Rows[j]["CUSTOMERNAME"].ToString();
                        }
                        if (tempGroup.Rows[i]["BSNO"].ToString().Trim() != tempList.Rows[j]["BSNO"].ToString().Trim())
                        {
                            continue;
                        }
                        RunFeeDoEntity tempFeeDoModel = new RunFeeDoEntity();
                        tempFeeDoModel.FeeID = tempList.Rows[j]["GID"].ToString();
                        tempFeeDoModel.FeeType = int.Parse(tempList.Rows[j]["FEETYPE"].ToString());
                        feetype = tempFeeDoModel.FeeType;
                        tempFeeDoModel.Currency = tempList.Rows[j]["CURRENCY"].ToString();
                        tempFeeDoModel.Amount = decimal.Parse(tempList.Rows[j]["AMOUNT"].ToString());
                        tempFeeDoModel.DoAmount = decimal.Parse(tempList.Rows[j]["CTL"].ToString());
                        tempFeeDoModel.UnsettleAmount = decimal.Parse(tempList.Rows[j]["UCTL"].ToString());
                        tempFeeDoModel.CustomerName = tempList.Rows[j]["CUSTOMERNAME"].ToString();
                        tempFeeDoModel.FeeName = tempList.Rows[j]["FEENAME"].ToString();
                        tempFeeDoModel.OriginalFeeName = tempList.Rows[j]["FEENAME"].ToString();
                        tempFeeDoModel.OriginalFeeCSTL = decimal.Parse(tempList.Rows[j]["CTL"].ToString());
                        //币种转换
                        if (strSettleCurrency == "1")
                        {
                            //USD->RMB
                            tempFeeDoModel.ExchangeRate = usdToRmb;
                        }
                        else if (strSettleCurrency == "2")
                        {
                            //RMB->USD
                            tempFeeDoModel.ExchangeRate = rmbToUsd;
                        }
                        // The rate set just above comes only from the page rates: unlike submit
                        // there is no fallback to the row's EXCHANGERATE, and for "3" the rate is
                        // not assigned at all.
                        tempFeeDoModel.BSNO = tempGroup.Rows[i]["BSNO"].ToString();
                        tempFeeDoModel.MBLNO = tempGroup.Rows[i]["MBLNO"].ToString();
                        tempFeeDoModel.HBLNO = tempGroup.Rows[i]["HBLNO"].ToString();
                        tempFeeDoModel.GID = System.Guid.NewGuid().ToString();
                        tempFeeDoModel.Category = 4;//账单附表1为客户账单2为应付账单3为银行账单,4 付费申请
                        tempFeeDoModel.BSType = 1;//代理类型1出口2进口
                        tempFeeDoModel.BillStatus = 2;//1全部核销 2部分核销
                        tempFeeDoModel.Remark = "";
                        tempFeeDoModel.OrigCurrency = "";
                        tempFeeDoModel.RunSettleID = tempRunSettleID;
                        tempFeeDoModel.InvoiceSettleNO = "";
                        tempFeeDoModel.CreateUser = strUserID;
                        tempDoLists.Add(tempFeeDoModel);
                    }
                }

                RunFeeSettlementEntity tempPaySettle = new RunFeeSettlementEntity();
                tempPaySettle.GID = tempRunSettleID;
                // Status 1 keeps the draft unsubmitted until submit posts it through
                // PostSavedPaySettleRequest.
                tempPaySettle.BillStatus = 1;//新建保存付费申请，状态为[未提交]1
                tempPaySettle.CreateUser = strUserID;
                tempPaySettle.PayableTime = this.txt_payableDate.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.txt_payableDate.Value.Trim());
                tempPaySettle.CustomerName = tempCustomerName;
                tempPaySettle.SettleType = int.Parse(this.sel_settlemode.Value);
                tempPaySettle.Remark = this.txt_remark.Value.Trim();
                tempPaySettle.BillType = feetype;
                tempPaySettle.Type = 1;//1,付费 2,收费
                tempPaySettle.VoucherNO = "";
                tempPaySettle.FinancialVoucher = "";
                tempPaySettle.CompanyID = strCompanyID;
                tempPaySettle.CHEQUENUMREMARK = this.chequenumermark.Text.Trim();
                // Totals and rate follow the same rules as on submit, so a saved draft and a
                // direct submit of the same selection carry the same amounts.
                decimal tempPayRMB = decimal.Parse(tempTotal.Rows[0]["TOTALRMB"].ToString());//付款RMB
                decimal tempPayUSD = decimal.Parse(tempTotal.Rows[0]["TOTALUSD"].ToString());//付款USD

                decimal tempResultRMB = 0;
                decimal tempResultUSD = 0;
                if (strSettleCurrency == "1")
                {
                    //USD->RMB
                    tempResultRMB = StatisticSettleAmount(tempPayUSD, usdToRmb) + tempPayRMB;
                    tempPaySettle.Rate = tempPayUSD != (decimal)0 ? usdToRmb : (decimal)1;//AMOUNT_USD为负数，结算币种为人民币，结算总额处理
                }
                else if (strSettleCurrency == "2")
                {
                    //RMB->USD
                    tempResultUSD = StatisticSettleAmount(tempPayRMB, rmbToUsd) + tempPayUSD;
                    tempPaySettle.Rate = tempPayRMB != (decimal)0 ? rmbToUsd : (decimal)1; //AMOUNT_RMB为负数，结算币种为美元，结算总额处理；
                }
                else if (strSettleCurrency == "3")
                {
                    //原币结算
                    tempResultRMB = tempPayRMB;
                    tempResultUSD = tempPayUSD;
                    tempPaySettle.Rate = (decimal)1;
                }
                tempPaySettle.AmountRMB = tempResultRMB;
                tempPaySettle.AmountUSD = tempResultUSD;
                tempPaySettle.AccountRMB = "";
                tempPaySettle.AccountUSD = "";
                // The one cheque field fills both the RMB and the USD cheque number; the update
                // branch does the same.
                tempPaySettle.ChequeNo = this.txt_chequeNo.Value.Trim();
                tempPaySettle.ChequeNoUsd = this.txt_chequeNo.Value.Trim();
                // Inserts the settlement and its fee rows in one call under the current user and
                // the key "UNPAYAPP"; 1 means success.
                int retVal = tempRunDoDA.InsertRunSettle(tempDoLists, tempPaySettle, strUserID, strShowName, "UNPAYAPP");
                if (retVal == 1)
                {
                    ViewState["enter"] = "1";
                    // Setting SaveState and RunSettleID switches later saves to the update branch
                    // and submit to the saved-draft branch.
                    ViewState["SaveState"] = "1";
                    ViewState["RunSettleID"] = tempPaySettle.GID;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('申请保存成功');refresh()</script>");
                }
                else
                {
                    ViewState["enter"] = "1";
                    // Removing SaveState keeps the next save on the insert path; the marker stays
                    // "1".
                    ViewState.Remove("SaveState");
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('申请保存失败');refresh()</script>");
                }
            }
            else
            {
                string tempRunSettleID = "";
                RunFeeSettlementEntity tempbeforePaySettle = new RunFeeSettlementEntity();
                RunFeeSettlementEntity tempafterPaySettle = new RunFeeSettlementEntity();
                if (ViewState["RunSettleID"] != null)
                {
                    tempRunSettleID = ViewState["RunSettleID"].ToString();
                    RunFeeSettlementDA tempPaySettleDa = new RunFeeSettlementDA();
                    // The stored draft is read first so each changed field can be logged with its
                    // old and new values; if it is missing nothing is updated.
                    tempbeforePaySettle = tempPaySettleDa.GetRunFeeSettlementByGID(tempRunSettleID);//修改之前的数据
                    if (tempbeforePaySettle != null)
                    {
                        if (tempbeforePaySettle.GID != null)
                        {
                            LogEntity log = new LogEntity();
                            log.GID = System.Guid.NewGuid().ToString();
                            log.Name = "更新付费申请信息";
                            log.LogType = "UPDATE 更新操作";
                            log.CreateUserID = strUserID;
                            int settype = int.Parse(this.sel_settlemode.Value);
                            //日志字段验证

                            if (tempbeforePaySettle.SettleType != int.Parse(this.sel_settlemode.Value))
                            {
                                // GetSettleTypeName turns the codes into names for the log; an
                                // unknown code logs as an empty name.
                                log.LogContent = log.LogContent + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "结算方式", this.GetSettleTypeName(tempbeforePaySettle.SettleType), this.GetSettleTypeName(settype));
                            }
                            string tempchequeno = this.txt_chequeNo.Value.Trim();
                            // A null stored cheque number compares as empty, so leaving an empty
                            // field empty is not logged; a change appends two entries, one for
                            // ChequeNo and one for ChequeNoUsd.
                            if ((tempbeforePaySettle.ChequeNo ?? "") != tempchequeno)
                            {
                                log.LogContent = log.LogContent + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "支票抬头", tempbeforePaySettle.ChequeNo, tempchequeno);
                                log.LogContent = log.LogContent + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "支票抬头", tempbeforePaySettle.ChequeNoUsd, tempchequeno);
                            }
                            // Parsed the same way as on insert, so an empty field compares against
                            // a stored MinValue as unchanged.
                            DateTime tempPayableTime = this.txt_payableDate.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.txt_payableDate.Value.Trim());
                            if (tempbeforePaySettle.PayableTime != tempPayableTime)
                            {
                                log.LogContent = log.LogContent + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "要求支付日期",
                                    tempbeforePaySettle.PayableTime == DateTime.MinValue ? "" : tempbeforePaySettle.PayableTime.ToString("yyyy-MM-dd hh:mm:ss"),
                                    tempPayableTime == DateTime.MinValue ? "" : tempPayableTime.ToString("yyyy-MM-dd hh:mm:ss"));
                            }
                            // The update runs whether or not any field changed; the same cheque
                            // text goes to both cheque columns.
                            int retVal = tempPaySettleDa.UpdateRunSettleByGID(tempRunSettleID, settype, tempchequeno, tempchequeno, tempPayableTime, strUserID, "");//修改之后的数据
                            // LogContent starts null and only grows when a field differs, so an
                            // unchanged save writes no log; a failed update writes none either.
                            if (log.LogContent != null)
                            {
                                //单证日志记录生成
                                if (retVal == 1)
                                {
                                    log.LogContent = this.strShowName + " " + log.LogContent;
                                    Logger.Instance.WriteLog(log);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重置页面初始数据
        /// </summary>
        private void InitDoSettlement()
        {
            // Resets the displayed applicant, apply time and status on every request;
            // DateTime.Now.ToString uses the server culture, which the later DateTime.Parse reads
            // back.
            this.txt_applicant.Value = strShowName;
            this.txt_applyTime.Value = DateTime.Now.ToString();
            this.txt_billStatus.Value = "锁定"; ;
        }

        /// <summary>
        /// 解析提交的数据表并生成前台显示的合计金额
        /// </summary>
        /// <param name="tempPostSessionName">提交的表格</param>
        private void ResovlePostSessionTable(string tempPostSessionName)
        {
            // Computes the display totals on the first render; the cached DataSet must be in
            // Session, as its tables are read without a null check.
            DataTable tempGroup = null;
            DataTable tempList = null;
            DataTable tempTotal = null;
            DataSet tempSet = null;
            if (Session[tempPostSessionName] != null)
            {
                tempSet = (DataSet)Session[tempPostSessionName];
            }
            tempGroup = tempSet.Tables[0];
            tempList = tempSet.Tables[1];
            tempTotal = tempSet.Tables[2];

            // Builds {"totals":[{recvrmb,recvusd,payrmb,payusd,totalrmb,totalusd}]} for client
            // script; the four receive and pay values are copied from the totals row unquoted, so
            // they must already be numeric text.
            StringBuilder tempStr = new StringBuilder();
            tempStr.Append("{");
            tempStr.Append("\"totals\":");
            tempStr.Append("[");
            tempStr.Append("{");

            decimal tempPayRMB = decimal.Parse(tempTotal.Rows[0]["TOTALRMB"].ToString());//付款RMB
            decimal tempPayUSD = decimal.Parse(tempTotal.Rows[0]["TOTALUSD"].ToString());//付款USD
            decimal tempResultRMB = 0;
            decimal tempResultUSD = 0;
            // Same conversion as save and submit, without a Rate: currency "1" with TOTALUSD
            // 100.5, usdToRmb 6.25 and TOTALRMB 1000 gives totalrmb 1628.13 and totalusd 0.
            if (strSettleCurrency == "1")
            {
                //USD->RMB
                tempResultRMB = StatisticSettleAmount(tempPayUSD, usdToRmb) + tempPayRMB;
            }
            else if (strSettleCurrency == "2")
            {
                //RMB->USD
                tempResultUSD = StatisticSettleAmount(tempPayRMB, rmbToUsd) + tempPayUSD;
            }
            else if (strSettleCurrency == "3")
            {
                //原币结算
                tempResultRMB = tempPayRMB;
                tempResultUSD = tempPayUSD;
            }
            tempStr.Append("\"recvrmb\":" + tempTotal.Rows[0]["RECVRMB"].ToString() + ",");
            tempStr.Append("\"recvusd\":" + tempTotal.Rows[0]["RECVUSD"].ToString() + ",");
            tempStr.Append("\"payrmb\":" + tempTotal.Rows[0]["PAYRMB"].ToString() + ",");
            tempStr.Append("\"payusd\":" + tempTotal.Rows[0]["PAYUSD"].ToString() + ",");
            tempStr.Append("\"totalrmb\":" + tempResultRMB.ToString() + ",");
            tempStr.Append("\"totalusd\":" + tempResultUSD.ToString());
            tempStr.Append("}");
            tempStr.Append("]");
            tempStr.Append("}");
            // h_total carries the JSON to the client, which renders the totals from it.
            h_total.Value = tempStr.ToString();
        }

        /// <summary>
        ///  生成与结算方式对应的结算编码
        /// </summary>
        /// <returns>结算编号</returns>
        private string CreateSettleCode()
        {
            // Width of the sequence part; a code is BANKSHEAD + "AC" + four-digit year + two-digit
            // month + this many digits.
            int tempCount = 4;
            string retVal = "";//结算号
            T_ALL_DA tempAllDA = new T_ALL_DA();
            // Company prefix for this user's company; single quotes in the ID are doubled before
            // it goes into the literal.
            string tempBanksHead = tempAllDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string tempStrPaySettleHead = tempBanksHead + "AC";//结算编码头部
            FeeDoDA tempFeeDoDA = new FeeDoDA();
            DateTime tempServerTime = tempFeeDoDA.getServerDateTime();
            string tempYear = tempServerTime.Year.ToString();
            // Pads the month to two digits, e.g. 3 becomes "03", so every code in a month shares
            // one fixed-length prefix.
            string tempMonth = tempServerTime.Month.ToString().Length < 2 ? "0" + tempServerTime.Month.ToString() : tempServerTime.Month.ToString();
            string tempStrPaySettleMHead = tempYear + tempMonth;//结算编码月份头部
            string tempPaySettleCodeHead = tempStrPaySettleHead + tempStrPaySettleMHead;//结算编码月份头部
            // Takes the highest existing BILLNO with this prefix; because the counter is
            // zero-padded to a fixed width, string order matches numeric order.
            string tempQry = "SELECT TOP 1 BILLNO FROM ch_fee_payapplication WHERE BILLNO LIKE '" + (tempStrPaySettleHead + tempStrPaySettleMHead).Replace("'", "''") + "%' ORDER BY BILLNO DESC";
            DataTable tempNos = tempFeeDoDA.GetExcuteSql(tempQry).Tables[0];
            // Four slots start as the integer 0; the new number's digits are written into the
            // rightmost slots and the rest print as 0.
            ArrayList tempNoAdd = new ArrayList();
            for (int i = 0; i < tempCount; i++)
            {
                tempNoAdd.Add(0);
            }
            string tempNoAddStr = "";
            if (tempNos.Rows.Count > 0)
            {
                string tempStrTempSettleNo = tempNos.Rows[0][0].ToString();
                // Strips the prefix so only the counter remains, then drops its leading zeros when
                // it has the expected width.
                if (tempStrTempSettleNo.IndexOf(tempPaySettleCodeHead) >= 0)
                {
                    tempStrTempSettleNo = tempStrTempSettleNo.Substring(tempPaySettleCodeHead.Length, tempStrTempSettleNo.Length - tempPaySettleCodeHead.Length);
                    if (tempStrTempSettleNo.Length == tempCount)
                    {
                        // Removes one leading zero at a time and restarts from index 0 after each
                        // removal, e.g. "0041" becomes "41".
                        for (int i = 0; i < tempStrTempSettleNo.Length; i++)
                        {
                            if (tempStrTempSettleNo[i].ToString().IndexOf("0") == 0)
                            {
                                tempStrTempSettleNo = tempStrTempSettleNo.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // Parses, increments and right-aligns: 41 becomes 42, whose digits land in the
                // last two slots to give "0042".
                int tempTempNo = int.Parse(tempStrTempSettleNo);

                tempTempNo++;
                string tempStrTempTempNo = tempTempNo.ToString();
                int tempIndex = tempNoAdd.Count - 1;
                for (int i = tempStrTempTempNo.Length - 1; i >= 0; i--)
                {
                    tempNoAdd[tempIndex] = tempStrTempTempNo[i];
                    tempIndex--;
                }
            }
            else
            {
                // No code exists yet this month, so the last slot becomes 1 and the counter reads
                // "0001".
                int tempEnd = int.Parse(tempNoAdd[tempNoAdd.Count - 1].ToString());
                tempNoAdd[tempNoAdd.Count - 1] = (tempEnd + 1).ToString();
            }
            for (int i = 0; i < tempNoAdd.Count; i++)
            {
                tempNoAddStr += tempNoAdd[i].ToString();
            }
            retVal = tempStrPaySettleHead + tempStrPaySettleMHead + tempNoAddStr;
            return retVal;
        }
        /// <summary>
        /// Unicode转为GB2312
        /// </summary>
        /// <param name="text">需转换的字符串</param>
        /// <returns>转换后的字符串</returns>
        public string UnicodeToGB(string text)
        {
            //匹配汉字Unicode编码的正则表达式
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder tempStr = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match ma in mc)
                {
                    string tempValue = ma.Value;
                    if (tempValue.IndexOf("\\") >= 0)
                    {//按照Unicode编码进行转换
                        string str = tempValue.Substring(2);
                        byte[] bytes = new byte[2];
                        bytes[0] = (byte)Convert.ToInt32(str.Substring(2), 16);
                        bytes[1] = (byte)Convert.ToInt32(str.Substring(0, 2), 16);
                        tempStr.Append(System.Text.Encoding.Unicode.GetString(bytes));
                    }
                    else
                    {//非Unicode编码直接拼接
                        tempStr.Append(tempValue);
                    }
                }
                return tempStr.ToString();
            }
            else
            {
                return text;
            }
        }
        /// <summary>
        /// 转换币种
        /// </summary>
        /// <param name="tempOrigAmount">原币金额</param>
        /// <param name="tempRate">币种兑换金额</param>
        /// <returns>转换后金额</returns>
        private decimal StatisticSettleAmount(decimal tempOrigAmount, decimal tempRate)
        {
            decimal tempID = (decimal)0;
            // Multiplies in decimal, then round-trips through strings to double for C1Round and
            // back to decimal, using the current culture both ways. Example: 100.5 × 6.25 =
            // 628.125, which rounds to 628.13.
            tempID = decimal.Parse(C1Round(double.Parse((tempOrigAmount * tempRate).ToString()), 2).ToString());
            return tempID;
        }
        /// <summary>
        /// 汇率转换算法
        /// </summary>
        /// <param name="value">转换前值</param>
        /// <param name="digit">小数点保留位数</param>
        /// <returns>转换后的</returns>
        public double C1Round(double value, int digit)
        {
            // Rounds halves upward by adding 0.5 to the scaled value and flooring: 7.125 at 2
            // digits gives 712.5 + 0.5 = 713, so 7.13; -7.125 gives -712.5 + 0.5 = -712, so -7.12,
            // as halves move toward positive infinity.
            double vt = System.Math.Pow(10, digit);
            double vx = value * vt;
            vx += 0.5;
            return System.Math.Floor(vx) / vt;
        }

        /// <summary>
        /// 读取付费方式
        /// </summary>
        /// <param name="iSettleType">付费方式编号</param>
        /// <returns>付费方式名称</returns>
        private string GetSettleTypeName(int iSettleType)
        {
            // Maps settlement mode codes 1 to 5 to their names for the update log; any other code
            // yields an empty string.
            string sResult = "";
            switch (iSettleType)
            {
                case 1:
                    sResult = "现金";
                    break;
                case 2:
                    sResult = "支票";
                    break;
                case 3:
                    sResult = "电汇";
                    break;
                case 4:
                    sResult = "转账";
                    break;
                case 5:
                    sResult = "承兑汇票";
                    break;
            }
            return sResult;
        }

    }
}

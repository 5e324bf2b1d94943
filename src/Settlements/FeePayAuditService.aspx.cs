/*
 * Handles a single page request that approves, rejects or checks the status of a fee payment
 * application bill, and writes a bare integer code to the response. The query string picks the
 * action and the bill, and session values supply the current user, display name and company.
 * Approve and reject follow the same pattern. Each reads the settlement rows linked to the bill to
 * see whether it mixes business types, then picks a workflow from the business code and that mix.
 * Each then acts only on workflow-do records whose auditor is the current user. A successful
 * approve advances the step, may update the application status, and queues notices to auditors and
 * the applicant; a successful reject closes the user's record, calls the workflow reject and
 * notifies applicants. All per-request state lives in instance fields that Page_Load fills before
 * any action method runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.WorkFlow;
using WebSqlHelper;

namespace CalbeRo.Settlements
{
    public partial class FeePayAuditService : System.Web.UI.Page
    {
        /// <summary>
        /// Action name from the handle query parameter. Page_Load only dispatches when it is
        /// exactly auditpass, auditreject or issettled, and writes nothing for any other value.
        /// </summary>
        string strHandle;
        /// <summary>
        /// Current user id from session. Approve and reject compare it with each workflow-do
        /// record's Auditor to find the records this user may act on, and reject also stores it as
        /// DeleteOperator.
        /// </summary>
        string strUserID;
        /// <summary>
        /// Bill number from the billno query parameter. It keys every lookup on this page, and
        /// approve and reject are only dispatched when it is present.
        /// </summary>
        string strBillNO;
        /// <summary>
        /// Display name from session. It is placed at the start of every notification text, so
        /// receivers see who approved or rejected.
        /// </summary>
        string strShowName;
        /// <summary>
        /// Company id from session. It scopes the workflow lookups, the application lookup and the
        /// status update.
        /// </summary>
        string strCompanyID;
        string strDeptName;
        /// <summary>
        /// Taken from the oplb query parameter and compared in lowercase with fixed codes to choose
        /// a workflow and the message texts. When it arrives blank, the approve path fills it from
        /// the bill's settlement rows, so its value can change during a request.
        /// </summary>
        string stroplb;//业务类型标识
        /// <summary>
        /// Copies the session and query values into fields first, because the three action methods
        /// read those fields rather than taking arguments. The result is written as the integer's
        /// text; for example, a successful approve writes 1. The handle comparisons are exact and
        /// case-sensitive, so a value such as Auditpass matches nothing.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session key is checked for null before ToString, so an absent key leaves its
            // field null instead of throwing.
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

            // Query values are read the same way. The caller chooses the action and the bill
            // through handle and billno, and may pass oplb to pick the workflow family.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
            }

            // At most one branch can match, since handle equals at most one of the names. The
            // status check, unlike the other two, is called without requiring billno.
            if (strHandle != null)
            {
                if (strHandle == "auditpass" && strBillNO != null)
                {
                    // The approve method returns a status code, which the page writes as text for
                    // the caller to interpret.
                    Response.Write(FeePayApplicationAuditPass(strBillNO).ToString());
                }
                if (strHandle == "auditreject" && strBillNO != null)
                {
                    Response.Write(FeePayApplicationAuditReject(strBillNO).ToString());
                }

                if (strHandle == "issettled")
                {
                    Response.Write(IsFeePayApplicationSettled(strBillNO));
                }
            }
        }

        /// <summary>
        /// Maps the stored application for this bill and company to a code. It returns -1 when the
        /// loaded entity's GID is null, 1 for BillStatus 4, -2 for BillStatus 3, and 0 for status 0
        /// or any other status. The last case holds because result starts at 0 and only those three
        /// statuses change it. Example: a bill with BillStatus 2 returns 0, the same as status 0.
        /// </summary>
        private int IsFeePayApplicationSettled(string tempBillNO)
        {
            int result = 0;
            FeePayApplicationEntity tempFeePayApplication = new FeePayApplicationEntity();
            FeePaySettleApplicationDA tempFeePayApplicationDA = new FeePaySettleApplicationDA();
            tempFeePayApplication = tempFeePayApplicationDA.GetFeePayApplicationByBillNO(tempBillNO, strCompanyID);
            // The code treats a null GID on the returned entity as meaning no application exists
            // for this bill in this company.
            if (tempFeePayApplication.GID != null)
            {
                if (tempFeePayApplication.BillStatus == 4)
                {
                    result = 1;
                }
                else if (tempFeePayApplication.BillStatus == 0)
                {
                    result = 0;
                }
                else if (tempFeePayApplication.BillStatus == 3)
                {
                    result = -2; //已驳回
                }
            }
            else
            {
                result = -1;
            }

            return result;
        }


        #region 审核付费
        /// <summary>
        /// Approves the current user's step on the bill and queues notices. It returns 1 when the
        /// step is done and, on a last step, the status update succeeded. It returns -3 when
        /// records exist but none names this user as auditor, -4 when the user's record is already
        /// finished, and -5 when a last step passed but the status update did not return 1. It
        /// returns 0 when no workflow-do records come back; otherwise it returns whatever
        /// DoWorkFlowStep returned. When the user owns several records, the code reflects the last
        /// one in list order.
        /// </summary>
        private int FeePayApplicationAuditPass(string tempBillNO)
        {
            int result = 0;

            // Counts settlement rows whose business type name differs from the first row. Any
            // nonzero value marks the bill as mixing business types, which forces the combined
            // workflow and changes the Name of every notice.
            int flag = 0;
            WorkFlowHelper tempWorkFlowHelper = new WorkFlowHelper();
            // The SQL text below is run through T_ALL_DA, which returns either a DataSet or the
            // named column of the first result as a string.
            T_ALL_DA TALLDA = new T_ALL_DA();
            // Collects one settlement row per business number whose fees are tied to this bill
            // through the payment application, its fee-do links and the fee records. Single quotes
            // in the bill number are doubled before it is placed in the SQL text.
            string selESql = " SELECT BSNO,OPLB,OPLBNAME,CUSTOMERNAME,MBLNO FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE A.BILLNO ='" + tempBillNO.Trim().Replace("'", "''") + "') ";
            DataSet dses = TALLDA.GetAllSQL(selESql);
            // With zero or one row, the bill counts as single-type and flag stays 0. Example: rows
            // named A, A, B give flag 1, and rows A, B, B give flag 2, because each row is
            // compared with the first rather than with its neighbour.
            if (dses != null && dses.Tables[0].Rows.Count > 1)
            {
                // The first row's OPLBNAME is the reference value for the whole comparison.
                string strTmpOPLBNAME = dses.Tables[0].Rows[0]["OPLBNAME"].ToString().Trim();
                for (int i = 1; i < dses.Tables[0].Rows.Count; i++)
                {
                    // A blank oplb is replaced with the OPLB of the second row, since the loop
                    // starts at index 1. A later row only replaces it while it is still blank. A
                    // one-row bill never fills it here.
                    if (stroplb.ToLower().Trim() == "")
                    {
                        stroplb = dses.Tables[0].Rows[i]["OPLB"].ToString().Trim();
                    }
                    if (strTmpOPLBNAME != dses.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim())
                    {
                        flag++;
                    }
                }
            }

            //判断该单据应该传入的工作流
            string sqlese = "SELECT top 1 [WORKFLOWID] FROM [workflow_do] where [BILLNO]='" + tempBillNO.Replace("'", "''") + "' order by [AUDITTIME] desc";
            // strese holds the WORKFLOWID of the most recently audited workflow-do row for this
            // bill. The choice below uses it to tell whether the bill has been running under its
            // type's own workflow.
            string strese = TALLDA.GetStrSQL("WORKFLOWID", sqlese);
            WorkFlowEntity workFlow = new WorkFlowEntity();
            // For op_seae, op_zenmerio, op_apply and op_bulk, a single-type bill uses its type's
            // own workflow unless the latest WORKFLOWID differs from that workflow's GID, in which
            // case the combined FeeSeaAllPaySettleAudit workflow is used. A mixed bill always uses
            // the combined one. Example: op_bulk with flag 0 and a latest WORKFLOWID that differs
            // from the BULK workflow's GID ends with the combined workflow.
            if (stroplb.ToLower() == "op_seae")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
                    // Both sides are trimmed, but the comparison is an exact, case-sensitive
                    // string match of the GID text against the stored id.
                    if (strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        WorkFlowHelper tempWorkFlow = new WorkFlowHelper();
                        workFlow = null;
                        workFlow = tempWorkFlow.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            else if (stroplb.ToLower() == "op_zenmerio")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
                    if (strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
            {
                // These two codes share one workflow and never consult flag or strese.
                workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb.ToLower() == "import_main")
            {
                // import_main always goes straight to the combined workflow, whatever flag is.
                workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
            }
            else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
            {
                // The three wms codes share one workflow, regardless of flag or strese.
                workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb.ToLower() == "op_apply")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
                    if (strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            else if (stroplb.ToLower() == "op_bulk")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.BULKPAYSETTLEAUDIT, strCompanyID);
                    if (strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            // Everything below uses the chosen workflow's GID to find this bill's workflow-do
            // records. The workflow choice above therefore decides which records the user can act
            // on.
            if (workFlow != null)
            {
                FeePaySettleApplicationDA tempFeePayApplicationDA = new FeePaySettleApplicationDA();
                FeePayApplicationEntity tempFeePayApplication = tempFeePayApplicationDA.GetFeePayApplicationByBillNO(tempBillNO, strCompanyID);
                IList<MessageEntity> messageLists = new List<MessageEntity>();
                MessageDA messageDA = new MessageDA();

                IList<WorkFlowDoEntity> workFlowDos = new List<WorkFlowDoEntity>();
                WorkFlowDoDA workFlowDoDA = new WorkFlowDoDA();
                // These are the records for this bill under the chosen workflow. If none come
                // back, nothing below runs and the method returns 0.
                workFlowDos = workFlowDoDA.GetAllWorkFlowDoByBillNO(workFlow.GID, tempBillNO);
                if (workFlowDos.Count > 0)
                {
                    // flg counts records whose auditor is the current user. It is tested after the
                    // notifications to return -3 when the user has none.
                    int flg = 0;
                    foreach (WorkFlowDoEntity tempWorkFlowDo in workFlowDos)
                    {
                        // Only the current user's records are acted on, matched by exact string
                        // equality between Auditor and the session user id.
                        if (tempWorkFlowDo.Auditor == strUserID)
                        {
                            if (tempWorkFlowDo.IsFinish == false)
                            {
                                // DoWorkFlowStep performs the step, and its return value becomes
                                // result directly. Only 1 lets the last-step status update and the
                                // notifications run.
                                result = tempWorkFlowHelper.DoWorkFlowStep(tempWorkFlowDo, workFlow);
                                if (result == 1)
                                {
                                    FeePaySettleApplicationDA tempPayDA = new FeePaySettleApplicationDA();
                                    // Looks up this record's step definition by StepNO to learn
                                    // whether it was the workflow's final step.
                                    foreach (WorkFlowStepEntity item in workFlow.WorkFlowSteps)
                                    {
                                        if (item.StepNO == tempWorkFlowDo.StepNO)
                                        {
                                            if (item.IsLast)
                                            {
                                                // On the final step, the application status is set
                                                // to 0 for this bill and company. Any return other
                                                // than 1 turns the result into -5, which also
                                                // suppresses the notifications below.
                                                int temp = tempPayDA.UpdatePayApplicationStatus(tempWorkFlowDo.BillNO, 0, strCompanyID);
                                                if (temp != 1)
                                                {
                                                    result = -5;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            else if (tempWorkFlowDo.IsFinish == true)
                            {
                                // An already finished record gives -4. Because result is
                                // reassigned for each of the user's records, a later record can
                                // replace an earlier outcome.
                                result = -4;
                            }

                            flg++;
                        }
                    }

                    // Notices are built only on success. flag1 ensures the applicant gets at most
                    // one notice per approval, however many records are returned.
                    if (result == 1)
                    {
                        int flag1 = 0;
                        // Get next user
                        workFlowDos = workFlowDoDA.GetWorkFlowDoAuditPassForMessage(workFlow.GID, tempBillNO);

                        // Each returned record is matched to its step definition. Every branch
                        // ends with a break, so at most one step is handled per record.
                        if (workFlowDos.Count > 0)
                        {

                            foreach (WorkFlowDoEntity tempWorkFlowDo in workFlowDos)
                            {
                                foreach (WorkFlowStepEntity item in workFlow.WorkFlowSteps)
                                {
                                    if (item.StepNO == tempWorkFlowDo.StepNO)
                                    {
                                        if (item.IsLast)
                                        {
                                            // An unfinished record on the last step gets an
                                            // auditor notice linking to the audit page with
                                            // RecvType 2. It also gets the applicant's
                                            // awaiting-next-audit notice if none has been queued
                                            // yet.
                                            if (tempWorkFlowDo.IsFinish == false)
                                            {
                                                MessageEntity tempMessageEntity = new MessageEntity();
                                                tempMessageEntity.GID = Guid.NewGuid().ToString();
                                                // Name follows only the mixed-type flag: FeePayAudit
                                                // for a single-type bill and FeeSeaAllPaySettleAudit
                                                // for a mixed one. This holds even when a
                                                // single-type bill was routed to the combined
                                                // workflow.
                                                if (flag == 0)
                                                {
                                                    tempMessageEntity.Name = "FeePayAudit";
                                                }
                                                else
                                                {
                                                    tempMessageEntity.Name = "FeeSeaAllPaySettleAudit";
                                                }

                                                tempMessageEntity.IsRead = false;
                                                tempMessageEntity.ReadCount = 0;
                                                tempMessageEntity.TaskID = "";
                                                tempMessageEntity.Receiver = tempWorkFlowDo.Auditor;
                                                tempMessageEntity.TaskUrl = "settlements/FeePayAudit.aspx";
                                                // The message type is looked up with
                                                // MessageType.FEEPAY, while the list is later stored
                                                // through CreateMessage with MessageType.FEEPAYAPP.
                                                tempMessageEntity.Type = messageDA.GetMessageType(MessageType.FEEPAY);
                                                tempMessageEntity.RecvType = 2;
                                                // Description and content are picked by business
                                                // code, and a code not listed leaves both unset.
                                                // These texts tell the receiving auditor that the
                                                // named user approved and the audit now waits for
                                                // them.
                                                if (stroplb.ToLower() == "op_seae")
                                                {
                                                    tempMessageEntity.Description = "海运出口付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已批准 [海运出口付费申请审核] 审核,当前等待您的审核 ";
                                                }
                                                else if (stroplb.ToLower() == "op_zenmerio")
                                                {
                                                    tempMessageEntity.Description = "海运进口付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已批准 [海运进口付费申请审核] 审核,当前等待您的审核 ";
                                                }
                                                else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                                                {
                                                    tempMessageEntity.Description = "陆运付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已经批准通过 [陆运付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                                                {
                                                    tempMessageEntity.Description = "仓储付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已经批准通过 [仓储付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "import_main")
                                                {
                                                    tempMessageEntity.Description = "海运进口付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已批准 [海运进口付费申请审核] 审核,当前等待您的审核 ";
                                                }
                                                else if (stroplb.ToLower() == "op_apply")
                                                {
                                                    tempMessageEntity.Description = "报关业务付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已批准 [报关业务付费申请审核] 审核,当前等待您的审核 ";
                                                }
                                                else if (stroplb.ToLower() == "op_bulk")
                                                {
                                                    tempMessageEntity.Description = "大宗散货付费申请审核通知";
                                                    tempMessageEntity.MessageContent = strShowName + " 已批准 [大宗散货付费申请审核] 审核,当前等待您的审核 ";
                                                }
                                                messageLists.Add(tempMessageEntity);

                                                // The applicant notice is built only for the first
                                                // record that reaches this point; incrementing flag1
                                                // then blocks further copies.
                                                if (flag1 == 0)
                                                {
                                                    MessageEntity tempMessageEntity1 = new MessageEntity();
                                                    tempMessageEntity1.GID = Guid.NewGuid().ToString();
                                                    if (flag == 0)
                                                    {
                                                        tempMessageEntity1.Name = "FeePayAudit";
                                                    }
                                                    else
                                                    {
                                                        tempMessageEntity1.Name = "FeeSeaAllPaySettleAudit";
                                                    }
                                                    tempMessageEntity1.IsRead = false;
                                                    tempMessageEntity1.ReadCount = 0;
                                                    tempMessageEntity1.TaskID = "";
                                                    // Applicant notices go to the record's Applicant,
                                                    // with the payment application page link and
                                                    // RecvType 3.
                                                    tempMessageEntity1.Receiver = tempWorkFlowDo.Applicant;
                                                    tempMessageEntity1.TaskUrl = "settlements/paysettleapplication.aspx";
                                                    tempMessageEntity1.Type = messageDA.GetMessageType(MessageType.FEEPAY);
                                                    tempMessageEntity1.RecvType = 3;
                                                    if (stroplb.ToLower() == "op_seae")
                                                    {
                                                        tempMessageEntity1.Description = "海运出口付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运出口付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "op_zenmerio")
                                                    {
                                                        tempMessageEntity1.Description = "海运进口付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运进口付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                                                    {
                                                        tempMessageEntity1.Description = "陆运付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [陆运付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                                                    {
                                                        tempMessageEntity1.Description = "仓储付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [仓储付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "import_main")
                                                    {
                                                        tempMessageEntity1.Description = "海运进口付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运进口付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "op_apply")
                                                    {
                                                        tempMessageEntity1.Description = "报关业务付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [报关业务付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "op_bulk")
                                                    {
                                                        tempMessageEntity1.Description = "大宗散货付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [大宗散货付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    messageLists.Add(tempMessageEntity1);
                                                    flag1++;
                                                }
                                                // Ends the step search once this record's step is
                                                // handled, and moves on to the next record.
                                                break;
                                            }
                                            else
                                            {
                                                // A finished record on the last step produces no
                                                // auditor notice, only the applicant notice. For
                                                // most codes that text says all audits are complete.
                                                // The tmswlbshead, tmswlpchead and wms codes keep
                                                // the awaiting-next-audit wording.
                                                if (flag1 == 0)
                                                {
                                                    MessageEntity tempMessageEntity1 = new MessageEntity();
                                                    tempMessageEntity1.GID = Guid.NewGuid().ToString();
                                                    if (flag == 0)
                                                    {
                                                        tempMessageEntity1.Name = "FeePayAudit";
                                                    }
                                                    else
                                                    {
                                                        tempMessageEntity1.Name = "FeeSeaAllPaySettleAudit";
                                                    }
                                                    tempMessageEntity1.IsRead = false;
                                                    tempMessageEntity1.ReadCount = 0;
                                                    tempMessageEntity1.TaskID = "";
                                                    tempMessageEntity1.Receiver = tempWorkFlowDo.Applicant;
                                                    tempMessageEntity1.TaskUrl = "settlements/paysettleapplication.aspx";
                                                    tempMessageEntity1.Type = messageDA.GetMessageType(MessageType.FEEPAY);
                                                    tempMessageEntity1.RecvType = 3;
                                                    if (stroplb.ToLower() == "op_seae")
                                                    {
                                                        tempMessageEntity1.Description = "海运出口付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运出口付费申请审核] 申请,全部审核已完成 ";
                                                    }
                                                    else if (stroplb.ToLower() == "op_zenmerio")
                                                    {
                                                        tempMessageEntity1.Description = "海运进口付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运进口付费申请审核] 申请,全部审核已完成 ";
                                                    }
                                                    else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                                                    {
                                                        tempMessageEntity1.Description = "陆运付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [陆运付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                                                    {
                                                        tempMessageEntity1.Description = "仓储付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [仓储付费申请审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb.ToLower() == "import_main")
                                                    {
                                                        tempMessageEntity1.Description = "海运进口付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运进口付费申请审核] 申请,全部审核已完成 ";
                                                    }
                                                    else if (stroplb.ToLower() == "op_apply")
                                                    {
                                                        tempMessageEntity1.Description = "报关业务付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [报关业务付费申请审核] 申请,全部审核已完成 ";
                                                    }
                                                    else if (stroplb.ToLower() == "op_bulk")
                                                    {
                                                        tempMessageEntity1.Description = "大宗散货付费申请审核通知";
                                                        tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [大宗散货付费申请审核] 申请,全部审核已完成 ";
                                                    }
                                                    messageLists.Add(tempMessageEntity1);
                                                    flag1++;
                                                }
                                                break;
                                            }

                                        }
                                        else
                                        {
                                            // A record on a non-final step gets the auditor notice
                                            // and, if none is queued yet, the applicant notice,
                                            // whether or not the record is finished.
                                            MessageEntity tempMessageEntity = new MessageEntity();
                                            tempMessageEntity.GID = Guid.NewGuid().ToString();
                                            if (flag == 0)
                                            {
                                                tempMessageEntity.Name = "FeePayAudit";
                                            }
                                            else
                                            {
                                                tempMessageEntity.Name = "FeeSeaAllPaySettleAudit";
                                            }
                                            tempMessageEntity.IsRead = false;
                                            tempMessageEntity.ReadCount = 0;
                                            tempMessageEntity.TaskID = "";
                                            tempMessageEntity.Receiver = tempWorkFlowDo.Auditor;
                                            tempMessageEntity.TaskUrl = "settlements/FeePayAudit.aspx";
                                            tempMessageEntity.Type = messageDA.GetMessageType(MessageType.FEEPAY);
                                            tempMessageEntity.RecvType = 2;
                                            if (stroplb.ToLower() == "op_seae")
                                            {
                                                tempMessageEntity.Description = "海运出口付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已批准 [海运出口付费申请审核] 审核,当前等待您的审核 ";
                                            }
                                            else if (stroplb.ToLower() == "op_zenmerio")
                                            {
                                                tempMessageEntity.Description = "海运进口付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已批准 [海运进口付费申请审核] 审核,当前等待您的审核 ";
                                            }
                                            else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                                            {
                                                tempMessageEntity.Description = "陆运付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已经批准通过 [陆运付费申请审核] 申请,现等待下一步审核 ";
                                            }
                                            else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                                            {
                                                tempMessageEntity.Description = "仓储付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已经批准通过 [仓储付费申请审核] 申请,现等待下一步审核 ";
                                            }
                                            else if (stroplb.ToLower() == "import_main")
                                            {
                                                tempMessageEntity.Description = "海运进口付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已批准 [海运进口付费申请审核] 审核,当前等待您的审核 ";
                                            }
                                            else if (stroplb.ToLower() == "op_apply")
                                            {
                                                tempMessageEntity.Description = "报关业务付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已批准 [报关业务付费申请审核] 审核,当前等待您的审核 ";
                                            }
                                            else if (stroplb.ToLower() == "op_bulk")
                                            {
                                                tempMessageEntity.Description = "大宗散货付费申请审核通知";
                                                tempMessageEntity.MessageContent = strShowName + " 已批准 [大宗散货付费申请审核] 审核,当前等待您的审核 ";
                                            }
                                            messageLists.Add(tempMessageEntity);

                                            if (flag1 == 0)
                                            {
                                                MessageEntity tempMessageEntity1 = new MessageEntity();
                                                tempMessageEntity1.GID = Guid.NewGuid().ToString();
                                                if (flag == 0)
                                                {
                                                    tempMessageEntity1.Name = "FeePayAudit";
                                                }
                                                else
                                                {
                                                    tempMessageEntity1.Name = "FeeSeaAllPaySettleAudit";
                                                }
                                                tempMessageEntity1.IsRead = false;
                                                tempMessageEntity1.ReadCount = 0;
                                                tempMessageEntity1.TaskID = "";
                                                tempMessageEntity1.Receiver = tempWorkFlowDo.Applicant;
                                                tempMessageEntity1.TaskUrl = "settlements/paysettleapplication.aspx";
                                                tempMessageEntity1.Type = messageDA.GetMessageType(MessageType.FEEPAY);
                                                tempMessageEntity1.RecvType = 3;
                                                if (stroplb.ToLower() == "op_seae")
                                                {
                                                    tempMessageEntity1.Description = "海运出口付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运出口付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "op_zenmerio")
                                                {
                                                    tempMessageEntity1.Description = "海运进口付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运进口付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                                                {
                                                    tempMessageEntity1.Description = "陆运付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [陆运付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                                                {
                                                    tempMessageEntity1.Description = "仓储付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [仓储付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "import_main")
                                                {
                                                    tempMessageEntity1.Description = "海运进口付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [海运进口付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "op_apply")
                                                {
                                                    tempMessageEntity1.Description = "报关业务付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [报关业务付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                else if (stroplb.ToLower() == "op_bulk")
                                                {
                                                    tempMessageEntity1.Description = "大宗散货付费申请审核通知";
                                                    tempMessageEntity1.MessageContent = strShowName + " 已经批准通过 [大宗散货付费申请审核] 申请,现等待下一步审核 ";
                                                }
                                                messageLists.Add(tempMessageEntity1);
                                                flag1++;
                                            }
                                            break;
                                        }

                                    }
                                }
                            }
                        }

                        // All queued notices are written in one CreateMessage call, and only when
                        // at least one was built.
                        if (messageLists.Count > 0)
                        {
                            messageDA.CreateMessage(MessageType.FEEPAYAPP, messageLists);
                        }
                    }

                    // Checked after the notifications so that -3 replaces the initial 0 when no
                    // record named this user. In that case result never became 1, so no notices
                    // were sent.
                    if (flg == 0)
                    {
                        result = -3;
                    }
                }
            }

            return result;
        }
        #endregion

        #region 审核驳回
        /// <summary>
        /// Rejects the bill at the current user's step and notifies applicants. It returns 1 when
        /// DoWorkFlowReject returned 1, and -1 when it returned anything else. It returns -2 when
        /// records exist but none belongs to this user, and -3 when the user's record is finished
        /// on a step that is not the last. It returns 0 when no workflow is found or no records
        /// come back. An unfinished record can always be rejected; a finished one only when it sits
        /// on the last step.
        /// </summary>
        private int FeePayApplicationAuditReject(string tempBillNO)
        {
            int result = 0;

            FeeDoDA tempFeeDoDA = new FeeDoDA();
            IList<FeeDoEntity> tempFeeDos = new List<FeeDoEntity>();
            // The bill's fee-do rows are loaded first, because DoWorkFlowReject takes them as an
            // argument.
            tempFeeDos = tempFeeDoDA.GetFeeDoByBillNO(tempBillNO);
            // Same mixed-type count as in the approve path. This query has no OPLB column and
            // stroplb is never filled from it, so the business code must come from the query
            // string.
            int flag = 0;
            T_ALL_DA TALLDA = new T_ALL_DA();
            string selESql = " SELECT BSNO,OPLBNAME,CUSTOMERNAME,MBLNO FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE A.BILLNO ='" + tempBillNO.Trim().Replace("'", "''") + "') ";
            DataSet dses = TALLDA.GetAllSQL(selESql);
            if (dses != null && dses.Tables[0].Rows.Count > 1)
            {
                string strTmpOPLBNAME = dses.Tables[0].Rows[0]["OPLBNAME"].ToString().Trim();
                for (int i = 1; i < dses.Tables[0].Rows.Count; i++)
                {
                    if (strTmpOPLBNAME != dses.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim())
                    {
                        flag++;
                    }
                }
            }
            WorkFlowHelper tempWorkFlowHelper = new WorkFlowHelper();
            // Reads the latest WORKFLOWID for the bill with a parameterized query.
            // Convert.ToString always yields a string here, so the Trim calls below need no null
            // check on strese.
            string strese = Convert.ToString(SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "SELECT top 1 [WORKFLOWID] FROM [workflow_do] where [BILLNO]=@BILLNO order by [AUDITTIME] desc", new SqlParameter("@BILLNO", tempBillNO)));
            WorkFlowEntity workFlow = new WorkFlowEntity();
            // As in the pass path, a single-type bill last handled under a different workflow than
            // its own is taken to be in the combined workflow; a mixed bill uses the combined
            // one.
            if (stroplb.ToLower() == "op_seae")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
                    // The null check means a missing type-specific workflow leaves workFlow null.
                    // The block below is then skipped and the method returns 0.
                    if (workFlow != null && strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = new WorkFlowHelper().FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            else if (stroplb.ToLower() == "op_zenmerio")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
                    if (workFlow != null && strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = new WorkFlowHelper().FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
            {
                // The remaining codes map straight to fixed workflows and ignore flag and strese,
                // the same mapping the approve path uses.
                workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
            {
                workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb.ToLower() == "import_main")
            {
                workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
            }
            else if (stroplb.ToLower() == "op_apply")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
                    if (workFlow != null && strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = new WorkFlowHelper().FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            else if (stroplb.ToLower() == "op_bulk")
            {
                if (flag == 0)
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.BULKPAYSETTLEAUDIT, strCompanyID);
                    if (workFlow != null && strese.Trim() != workFlow.GID.ToString().Trim())
                    {
                        workFlow = new WorkFlowHelper().FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else
                {
                    workFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
            }
            if (workFlow != null)
            {
                // flag1 counts the current user's records. If it is still zero after the loop, the
                // result becomes -2.
                int flag1 = 0;

                FeePaySettleApplicationDA tempFeePayApplicationDA = new FeePaySettleApplicationDA();
                FeePayApplicationEntity tempFeePayApplication = tempFeePayApplicationDA.GetFeePayApplicationByBillNO(tempBillNO, strCompanyID);
                IList<MessageEntity> messageLists = new List<MessageEntity>();
                MessageDA messageDA = new MessageDA();
                IList<WorkFlowDoEntity> workFlowDos = new List<WorkFlowDoEntity>();
                WorkFlowDoDA workFlowDoDA = new WorkFlowDoDA();
                // Uses the chosen workflow's GID. With no records, the user checks are skipped,
                // result stays 0 and no notice is sent.
                workFlowDos = workFlowDoDA.GetAllWorkFlowDoByBillNO(workFlow.GID, tempBillNO);
                if (workFlowDos.Count > 0)
                {
                    foreach (WorkFlowDoEntity tempWorkFlowDo in workFlowDos)
                    {
                        if (tempWorkFlowDo.Auditor == strUserID)
                        {
                            flag1++;
                            if (tempWorkFlowDo.IsFinish == false)
                            {
                                // The record is marked finished and deleted, with DeleteStep and
                                // DeleteStepNO copied from its own step and the current user
                                // recorded as DeleteOperator. DoWorkFlowReject receives it already
                                // closed.
                                tempWorkFlowDo.IsFinish = true;
                                tempWorkFlowDo.IsDelete = true;
                                tempWorkFlowDo.DeleteStep = tempWorkFlowDo.StepID;
                                tempWorkFlowDo.DeleteOperator = strUserID;
                                tempWorkFlowDo.DeleteStepNO = tempWorkFlowDo.StepNO;
                                tempWorkFlowDo.IsFinish = true;
                                // The reject always passes WorkFlowType.PAYSETTLEAUDIT together
                                // with the bill's fee-do rows and company, whichever workflow was
                                // chosen above. A return of 1 maps to result 1, and anything else
                                // maps to -1.
                                int flg = tempWorkFlowHelper.DoWorkFlowReject(tempWorkFlowDo,WorkFlowType.PAYSETTLEAUDIT, tempFeeDos, tempBillNO, strCompanyID);
                                if (flg == 1)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = -1;
                                }
                                // The first pending record of this user ends the record loop, so
                                // later records are not examined.
                                break;
                            }
                            else
                            {
                                // For a finished record, its step definition decides the outcome.
                                // On the last step the same closing and reject are applied, so a
                                // record already finished on the final step can still be rejected.
                                // On any other step the result becomes -3.
                                foreach (WorkFlowStepEntity item in workFlow.WorkFlowSteps)
                                {
                                    if (tempWorkFlowDo.StepNO == item.StepNO)
                                    {
                                        if (item.IsLast)
                                        {
                                            // Same closing fields as for a pending record, set
                                            // before the same reject call.
                                            tempWorkFlowDo.IsFinish = true;
                                            tempWorkFlowDo.IsDelete = true;
                                            tempWorkFlowDo.DeleteStep = tempWorkFlowDo.StepID;
                                            tempWorkFlowDo.DeleteOperator = strUserID;
                                            tempWorkFlowDo.DeleteStepNO = tempWorkFlowDo.StepNO;
                                            tempWorkFlowDo.IsFinish = true;
                                            int flg = tempWorkFlowHelper.DoWorkFlowReject(tempWorkFlowDo,WorkFlowType.PAYSETTLEAUDIT, tempFeeDos, tempBillNO, strCompanyID);
                                            if (flg == 1)
                                            {
                                                result = 1;
                                            }
                                            else
                                            {
                                                result = -1;
                                            }
                                            // This break only leaves the step search. The record
                                            // loop continues, so a later record of the same user
                                            // can still change result.
                                            break;
                                        }
                                        else
                                        {
                                            result = -3;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Set after the loop, so -2 means the workflow has records for the bill but
                    // none names this user.
                    if (flag1 == 0)
                    {
                        result = -2;
                    }
                }

                // Rejection notices are built only when the result ends as 1.
                if (result == 1)
                {
                    #region 生成邮件信息
                    // Each returned record yields one notice to its Applicant. Several records
                    // with the same applicant therefore produce several notices.
                    workFlowDos = workFlowDoDA.GetWorkFlowDoAuditRejectForMessage(workFlow.GID, tempBillNO);
                    if (workFlowDos.Count > 0)
                    {
                        foreach (WorkFlowDoEntity tempWorkFlowDo in workFlowDos)
                        {
                            MessageEntity tempMessageEntity3 = new MessageEntity();
                            tempMessageEntity3.GID = Guid.NewGuid().ToString();
                            // Name again follows only the mixed-type flag. The description and
                            // content are the same for every business code, unlike the approve
                            // notices.
                            if (flag == 0)
                            {
                                tempMessageEntity3.Name = "FeePayAudit";
                            }
                            else
                            {
                                tempMessageEntity3.Name = "FeeSeaAllPaySettleAudit";
                            }


                            tempMessageEntity3.Description = "付费申请审核通知";
                            tempMessageEntity3.IsRead = false;
                            tempMessageEntity3.ReadCount = 0;
                            tempMessageEntity3.MessageContent = strShowName + " 驳回 [付费申请审核] 申请 ";
                            tempMessageEntity3.TaskID = "";
                            tempMessageEntity3.Receiver = tempWorkFlowDo.Applicant;
                            tempMessageEntity3.TaskUrl = "settlements/paysettleapplication.aspx";
                            // Here the message type is looked up with FEEPAYAPP, the same type
                            // later passed to CreateMessage.
                            tempMessageEntity3.Type = messageDA.GetMessageType(MessageType.FEEPAYAPP);
                            tempMessageEntity3.RecvType = 3;
                            messageLists.Add(tempMessageEntity3);
                        }
                        // Every returned record adds one notice, so the list is non-empty whenever
                        // this point is reached, and all notices are stored in one call.
                        if (messageLists.Count > 0)
                        {
                            messageDA.CreateMessage(MessageType.FEEPAYAPP, messageLists);
                        }
                    }
                    #endregion
                }
            }

            return result;
        }
        #endregion
    }
}

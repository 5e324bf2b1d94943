/*
 * Handles one page request that runs a single fee audit, fee modify or fee lock action and writes
 * its result code as the whole response body. Page_Load copies the user, company, display name and
 * department from Session, and the handle, oplb, bsno, id and type parameters from the query
 * string, into instance fields. It then sends the request to the one worker method that matches
 * handle. The workers read the current user, company and oplb from those fields rather than from
 * parameters, so they only work after Page_Load has filled them. oplb decides which workflow type
 * and which business-record data access class each call uses. Results are small integer codes, or
 * for amend a numeric string, that the calling page must interpret.
 */
namespace CalbeRo.AuditProcess
{
    #region
    using System;
    using System.Collections.Generic;
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using CalbeRo.WorkFlow;

    using CalbeRo.MvcShipping.Models.MsOpApply;

    using CalbeRo.MvcShipping.DAL.MsOpApplyDAL;
    #endregion
    /// <summary>
    /// Each request gets a new instance, so the fields hold one request's values and are shared by
    /// Page_Load and every helper it calls. Most helpers build their result in a local n that later
    /// steps overwrite, so the last assignment wins. Anyone adding a step must decide whether it
    /// may replace an error code set earlier in the same method.
    /// </summary>
    public class AuditService : System.Web.UI.Page
    {
        #region public AuditService()
        /// <summary>
        /// 构造
        /// </summary>
        public AuditService()
        {
        }
        #endregion

        #region Field
        //操作类型
        private string strHandle;
        //费用表GID
        private string strFeeGid;
        //业务 GID
        private string strBSNO;
        //Session用户ID
        private string strUserID;
        //锁类型
        private int iType;
        //Session公司ID
        private string strCompanyID;
        //Session姓名
        private string strShowName;
        //Session部门ID
        private string strDeptName;
        //菜单类型
        private string stroplb;
        #endregion

        #region Event Load
        #region protected void Page_Load(object sender, EventArgs e)
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Session values are copied only when present. A missing USERID leaves strUserID null,
            // and the Auditor comparisons in the approval and reject paths then match only
            // workflow records whose Auditor is also null.
            if (Session["USERID"] != null)
            {
                // USERID is the identity compared with each workflow record's Auditor. It is also
                // passed on as approver, applicant and delete operator in the methods below.
                this.strUserID = Session["USERID"].ToString();
            }

            if (Session["SHOWNAME"] != null)
            {
                // The display name is placed at the start of every notification text that
                // BatchAuditPass builds.
                this.strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                // The company id selects which company's workflow FindWorkFlow returns in every
                // audit path, so the same oplb can lead to different workflows for different
                // companies.
                this.strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }

            // handle is trimmed and then compared case-sensitively by the branches below, so a
            // value such as "Audit" matches nothing and the response stays empty. ExcuteHandle
            // lowercases it again, which is how "Seaiaudit" reaches its seaiaudit branch rather
            // than the audit branch.
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim();
            }

            if (Request.QueryString["oplb"] != null)
            {
                // oplb is not trimmed. It must exactly equal op_Seae, op_Zenmerio, op_Brinolor,
                // op_Apply, op_Bulk or op_Other, or wms_out for single approval, before a workflow
                // or business-record class is chosen.
                this.stroplb = Request.QueryString["oplb"].ToString();
            }

            if (Request.QueryString["bsno"] != null)
            {
                // bsno is the business number used by the batch handles and by amend. The batch
                // handles below write nothing at all when it is absent.
                this.strBSNO = Request.QueryString["bsno"].ToString().Trim();
            }

            if (Request.QueryString["id"] != null)
            {
                // id is the fee GID for the single-fee handles. Except for getstatus, these
                // handles run even when id is absent and pass null through.
                this.strFeeGid = Request.QueryString["id"].ToString().Trim();
            }

            if (Request.QueryString["type"] != null)
            {
                // A type value that is present but not numeric makes int.Parse throw before any
                // handle runs. When type is absent, iType stays 0.
                this.iType = int.Parse(Request.QueryString["type"].ToString().Trim());
            }

            //审核模式
            if (strHandle == "audit" || strHandle == "Seaiaudit")
            {
                // Both submit-style handles go through ExcuteHandle, which chooses its audit or
                // seaiaudit branch from the lowercased handle.
                Response.Write(this.ExcuteHandle(this.strHandle, this.strFeeGid));
            }

            //批准
            if (strHandle == "auditpass")
            {
                // Single-fee approval returns 1 for an intermediate step, the re-read fee status
                // after the last step, or a negative code from ExcuteHandle.
                Response.Write(this.ExcuteHandle(this.strHandle, this.strFeeGid));
            }

            //驳回
            if (strHandle == "reject")
            {
                // Single-fee rejection returns the fee status read back after a successful reject,
                // or 0, -4, -5 or -10 as set in ExcuteHandle.
                Response.Write(this.ExcuteHandle(this.strHandle, this.strFeeGid));
            }

            //修改批准
            if (strHandle == "modifypass")
            {
                // Approves a pending modify request for the fee, with the session user passed
                // along as the approver.
                Response.Write(this.ApplyModifyFee(this.strFeeGid, this.iType));
            }

            //修改驳回
            if (strHandle == "modifyreject")
            {
                // Rejects a pending modify request, recording the session user.
                Response.Write(this.ApplyRejectFee(this.strFeeGid));
            }

            //删除批准
            if (strHandle == "deletepass")
            {
                // Approves a pending delete request for the fee.
                Response.Write(this.ApplyDeleteFee(this.strFeeGid));
            }

            //删除驳回
            if (strHandle == "deletereject")
            {
                // Rejects a pending delete request for the fee.
                Response.Write(this.ApplyDeleteRejectFee(this.strFeeGid));
            }

            //修改复制
            if (strHandle == "amend")
            {
                // amend is the only handle whose worker returns a string. The value is the
                // row-count result of the copy, written unchanged.
                Response.Write(this.ExcuteModifyByCopy(this.strBSNO));
            }

            //检查修改历史
            if (strHandle == "history")
            {
                // The history handle reaches ExistFeeModifyHistory, which calls GetExistFeeModify
                // and writes 1 or 0.
                Response.Write(this.ExistFeeModifyHistory(this.strFeeGid));
            }

            //检查费用是否申请修改,是否存在修改历史,是否处于申请中／允许修改状态中
            if (strHandle == "existmodify" || strHandle == "Seaiexistmodify")
            {
                // Both spellings reach IsExistFeeModify, which calls GetFeeModifyHistory and
                // writes 1 or 0.
                Response.Write(this.IsExistFeeModify(this.strFeeGid));
            }

            //批量批准
            if (strHandle == "batchpass")
            {
                if (this.strBSNO != null)
                {
                    // Batch approval uses the session user both to select the fees and to match
                    // workflow records.
                    Response.Write(this.BatchAuditPass(this.strBSNO, this.strUserID));
                }
            }

            //批量锁定费用
            if (strHandle == "lockfee")
            {
                if (this.strBSNO != null)
                {
                    // The lock result is 2 or 3 after a successful lock, -2 when some fee status
                    // blocks it, or the raw lock result.
                    Response.Write(this.BatchLockFee(this.strBSNO));
                }
            }

            //批量解锁费用
            if (strHandle == "unlockfee")
            {
                if (this.strBSNO != null)
                {
                    // The unlock result is 2 or 3 after a successful unlock, -3 when the business
                    // record is missing, or 0 when nothing was unlocked.
                    Response.Write(this.BatchUnLockFee(this.strBSNO));
                }
            }

            //获得单个费用的状态,
            if (strHandle == "getstatus")
            {
                if (this.strFeeGid != null)
                {
                    // getstatus writes the stored fee status, or -1 when the fee cannot be found.
                    Response.Write(this.GetFeeStatus(this.strFeeGid));
                }
            }
            //批量锁定是否开票
            if (strHandle == "LockFeeisinvoice")
            {
                if (this.strBSNO != null)
                {
                    // The invoice lock passes the business number to FeeDA and writes its result
                    // unchanged.
                    Response.Write(this.BatchLockFeeisinvoice(this.strBSNO));
                }
            }

            //批量取消锁定
            if (strHandle == "unlockfeeisinvoice")
            {
                if (this.strBSNO != null)
                {
                    // The invoice unlock mirrors the lock call above.
                    Response.Write(this.BatchUnLockFeeisinvoice(this.strBSNO));
                }
            }

        } 
        #endregion

        #region private int GetFeeStatus(string tempFeeID)
        /// <summary>
        /// 获得当前费用的状态以免出现错误锁定费用
        /// </summary>
        /// <param name="tempFeeID">tempFeeID</param>
        /// <returns>n</returns>
        private int GetFeeStatus(string tempFeeID)
        {
            // n is only returned after one of the branches below has assigned it, so 0 here is
            // never the result of a missing fee.
            int n = 0;
            FeeEntity fee = new FeeEntity();
            FeeDA FeeDa = new FeeDA();
            // The fee is looked up by GID. Both a null result and an entity with a null GID count
            // as not found.
            fee = FeeDa.GetFeeByID(tempFeeID);
            // -1 covers both a missing fee and a fee whose GID is null, so callers cannot tell the
            // two apart. Otherwise the raw FeeStatus is returned, including 0.
            if (fee != null)
            {
                if (fee.GID != null)
                {
                    n = fee.FeeStatus;
                }
                else
                {
                    n = -1;
                }
            }
            else
            {
                n = -1;
            }

            return n;
        }
        #endregion
        #endregion

        #region 方法
        #region private int BatchAuditPass(string tempBSNO, string tempUserID)
        /// <summary>
        /// 批量批准
        /// </summary>
        /// <param name="tempBSNO">BSNO</param>
        /// <param name="tempUserID">UserID</param>
        /// <returns>n</returns>
        private int BatchAuditPass(string tempBSNO, string tempUserID)
        {
            // n stays 0 when no fee reaches a workflow step, for example when feeList is empty, no
            // fee has status 2, or no workflow was found.
            int n = 0;
            FeeDA da = new FeeDA();
            IList<FeeEntity> feeList = new List<FeeEntity>();
            WorkFlowHelper flow = new WorkFlowHelper();
            WorkFlowEntity tempworkflow = new WorkFlowEntity();

            // Each of the six oplb values picks a workflow type for the session company. With any
            // other oplb the freshly constructed WorkFlowEntity from above stays in tempworkflow,
            // so the null check further down does not skip it.
            if (this.stroplb == "op_Seae")
            {
                tempworkflow = flow.FindWorkFlow(WorkFlowType.FEEAUDIT, this.strCompanyID);
            }

            if (this.stroplb == "op_Zenmerio")
            {
                tempworkflow = flow.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, this.strCompanyID);
            }

            if (this.stroplb == "op_Brinolor")
            {
                tempworkflow = flow.FindWorkFlow(WorkFlowType.FeeOpBrinolorRecvPayAudit, this.strCompanyID);
            }

            if (this.stroplb == "op_Apply")
            {
                tempworkflow = flow.FindWorkFlow(WorkFlowType.APPLYFEEAUDIT, this.strCompanyID);
            }

            if (this.stroplb == "op_Bulk")
            {
                tempworkflow = flow.FindWorkFlow(WorkFlowType.BULKFEEAUDIT, this.strCompanyID);
            }
            if (this.stroplb == "op_Other")
            {
                tempworkflow = flow.FindWorkFlow(WorkFlowType.FeeOpOtherRecvPayAudit, this.strCompanyID);
            }

            // These data access objects and the message list are created once and shared by every
            // fee in the batch. All messages therefore go out together at the end.
            WorkFlowDoDA doda = new WorkFlowDoDA();
            IList<WorkFlowDoEntity> dolist = new List<WorkFlowDoEntity>();
            MessageDA messageDa = new MessageDA();
            IList<MessageEntity> list = new List<MessageEntity>();

            // Only the fees that GetAuditFeeByBSNO returns for this business number and this user
            // take part in the batch.
            feeList = da.GetAuditFeeByBSNO(tempBSNO, tempUserID);

            #region //批量批准
            // n is overwritten for every fee that reaches a workflow step. After the loop it holds
            // the outcome for the last such fee, not a summary of all of them. Example: fee A ends
            // with 1 and fee B with -4, so the batch returns -4 and sends no messages.
            foreach (FeeEntity fee in feeList)
            {
                // Only fees with FeeStatus 2 take part. Others are passed over without changing n.
                if (fee.FeeStatus == 2)
                {
                    if (fee.FeeStatus == 2)
                    {
                        // A null workflow means FindWorkFlow found none for this type and company.
                        // Such fees are skipped and n keeps its earlier value.
                        if (tempworkflow != null)
                        {
                            IList<WorkFlowDoEntity> wfdolist = new List<WorkFlowDoEntity>();
                            // All workflow-do records of this fee in this workflow are fetched,
                            // because the current user may own records on more than one step.
                            wfdolist = doda.GetAllWorkFlowDoByBillNO(tempworkflow.GID, fee.GID);
                            if (wfdolist.Count > 0)
                            {
                                int n2 = 0;
                                // The first record owned by the current user decides the outcome.
                                // If it is unfinished, its step is run; if it is already finished,
                                // n becomes -4. The loop stops in both cases. Records of other
                                // users are passed over, so the result depends on the order in
                                // which GetAllWorkFlowDoByBillNO returns them.
                                foreach (WorkFlowDoEntity wfdo in wfdolist)
                                {
                                    if (wfdo.Auditor == this.strUserID)
                                    {
                                        n2++;
                                        if (!wfdo.IsFinish)
                                        {
                                            // DoWorkFlowStep's return value becomes n directly.
                                            // Only 1 goes on to the last-step check, and any other
                                            // value is kept as the fee's outcome.
                                            n = flow.DoWorkFlowStep(wfdo, tempworkflow);
                                            if (n == 1)
                                            {
                                                // The step definition with the same StepNO as the
                                                // completed record tells whether this approval was
                                                // the final one.
                                                foreach (WorkFlowStepEntity steps in tempworkflow.WorkFlowSteps)
                                                {
                                                    WorkFlowStepEntity step = steps;
                                                    if (step.StepNO == wfdo.StepNO)
                                                    {
                                                        if (step.IsLast)
                                                        {
                                                            // Completing the last step sets the fee to status 0.
                                                            // If that update does not return 1, n becomes -5
                                                            // even though the workflow step itself succeeded.
                                                            int n3 = da.UpdateFeeStatus(0, fee.GID);
                                                            if (!(n3 == 1))
                                                            {
                                                                n = -5;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            break;
                                        }
                                        else
                                        {
                                            if (wfdo.IsFinish)
                                            {
                                                n = -4;
                                                break;
                                            }
                                        }
                                    }
                                }

                                // n2 counts the current user's records for this fee. When there
                                // are none, n becomes -3 for this fee.
                                if (n2 == 0)
                                {
                                    n = -3;
                                }
                            }
                        }
                    }
                    else
                    {
                        n = -1;
                    }
                }
            }

            //发送消息
            int countMessage = 0;
            // Messages are built only when the last processed fee left n at 1. That value can only
            // come from DoWorkFlowStep, so tempworkflow is non-null here. Only the first fee's
            // records are read, so a batch of three approved fees sends notifications based on
            // feeList[0] alone.
            if (feeList.Count > 0 && n == 1)
            {
                // GetWorkFlowDoAuditPassForMessage supplies the records whose steps are checked
                // for notifications.
                dolist = doda.GetWorkFlowDoAuditPassForMessage(tempworkflow.GID, feeList[0].GID);
                if (dolist.Count > 0)
                {
                    // For each record only its matching step is examined, and only a step marked
                    // IsLast produces messages. Records on other steps add nothing to the list.
                    foreach (WorkFlowDoEntity wfdo in dolist)
                    {
                        foreach (WorkFlowStepEntity steps in tempworkflow.WorkFlowSteps)
                        {
                            WorkFlowStepEntity step = steps;
                            if (step.StepNO == wfdo.StepNO)
                            {
                                if (step.IsLast)
                                {
                                    // An unfinished record on the last step gets a message to its
                                    // auditor and, once per call, a message to the applicant
                                    // saying the approval has moved on. A finished record means
                                    // the chain is complete, so only the applicant is told.
                                    if (!wfdo.IsFinish)
                                    {
                                        #region 创建消息
                                        MessageEntity message = new MessageEntity();
                                        // Each message gets a fresh GUID and starts unread with a
                                        // read count of 0.
                                        message.GID = System.Guid.NewGuid().ToString();
                                        message.Name = "FeeAudit";
                                        message.IsRead = false;
                                        message.ReadCount = 0;
                                        message.TaskID = string.Empty;
                                        // The receiver is the auditor of the unfinished last-step
                                        // record, the person who must approve next.
                                        message.Receiver = wfdo.Auditor; /* [接受人为下一部审核的人] */
                                        // The auditor's link opens the fee audit page, while the
                                        // applicant messages below link to each oplb's business
                                        // list.
                                        message.TaskUrl = "auditprocess/feeaudit.aspx";
                                        // The message type is resolved through MessageDA for every
                                        // message rather than once per batch.
                                        message.Type = messageDa.GetMessageType(MessageType.FEEAUDIT);
                                        ////ReceiveType (1接受 2传阅 3提示)
                                        message.RecvType = 2;
                                        // Description and content are chosen by oplb. With an oplb
                                        // outside the six handled values, neither is assigned on
                                        // the message.
                                        if (this.stroplb == "op_Zenmerio")
                                        {
                                            message.Description = "海运进口应收应付待审核通知";
                                            message.MessageContent = this.strShowName + " 已批准 [海运进口应收应付费用审核] 审核,当前等待您的审核 ";
                                        }

                                        if (this.stroplb == "op_Seae")
                                        {
                                            message.Description = "海运出口应收应付待审核通知";
                                            message.MessageContent = this.strShowName + " 已批准 [海运出口应收应付费用审核] 审核,当前等待您的审核 ";
                                        }

                                        if (this.stroplb == "op_Brinolor")
                                        {
                                            message.Description = "内贸海运应收应付待审核通知";
                                            message.MessageContent = this.strShowName + " 已批准[内贸海运应收应付费用审核] 审核，当前等待您的审核";
                                        }

                                        if (this.stroplb == "op_Apply")
                                        {
                                            message.Description = "报关业务应收应付待审核通知";
                                            message.MessageContent = this.strShowName + " 已批准 [报关业务应收应付费用审核] 审核,当前等待您的审核 ";
                                        }

                                        if (this.stroplb == "op_Bulk")
                                        {
                                            message.Description = "大宗散货业务应收应付待审核通知";
                                            message.MessageContent = this.strShowName + " 已批准 [大宗散货业务应收应付费用审核] 审核,当前等待您的审核 ";
                                        }
                                        if (this.stroplb == "op_Other")
                                        {
                                            message.Description = "散杂运输应收应付待审核通知";
                                            message.MessageContent = this.strShowName + " 已批准 [散杂运输应收应付费用审核] 审核,当前等待您的审核 ";
                                        }
                                        // The auditor message is added for every qualifying
                                        // record. The applicant message below is limited by
                                        // countMessage.
                                        list.Add(message);
                                        #endregion

                                        #region 创建申请人消息
                                        // countMessage allows only one applicant message per call,
                                        // even when several records qualify. Its Receiver comes
                                        // from whichever qualifying record is met first.
                                        if (countMessage == 0)
                                        {
                                            MessageEntity message2 = new MessageEntity();
                                            message2.GID = System.Guid.NewGuid().ToString();
                                            message2.Name = "FeeAudit";
                                            message2.IsRead = false;
                                            message2.ReadCount = 0;
                                            message2.TaskID = string.Empty;
                                            // The receiver is the Applicant stored on the
                                            // workflow-do record, which the seaiaudit branch of
                                            // ExcuteHandle sets to the submitting user.
                                            message2.Receiver = wfdo.Applicant;
                                            message2.Type = messageDa.GetMessageType(MessageType.FEEAUDIT);
                                            ////ReceiveType (1接受 2传阅 3提示)
                                            message2.RecvType = 3;
                                            if (this.stroplb == "op_Zenmerio")
                                            {
                                                // The applicant's link goes to the business list
                                                // page for this oplb, with oplb appended to the
                                                // query string.
                                                message2.TaskUrl = "ZenmerioInfo/SeaImportList.aspx?oplb=" + this.stroplb;
                                                message2.Description = "海运进口应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [海运进口应收应付费用审核] 申请,现等待下一步审核 ";
                                            }

                                            if (this.stroplb == "op_Seae")
                                            {
                                                message2.TaskUrl = "shipping/orderlist.aspx?oplb=" + this.stroplb;
                                                message2.Description = "海运出口应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [海运出口应收应付费用审核] 申请,现等待下一步审核 ";
                                            }

                                            if (this.stroplb == "op_Brinolor")
                                            {
                                                message2.TaskUrl = "BrinolorInfo/BrinolorInTradeList.aspx?oplb=" + this.stroplb;
                                                message2.Description = "内贸海运应收应付待审核通知";
                                                message2.MessageContent = this.strShowName +
                                                                          " 已经批准通过 [内贸海运应收应付费用审核] 申请，现等待下一步审核";
                                            }

                                            if (this.stroplb == "op_Apply")
                                            {
                                                message2.TaskUrl = "MvcShipping/MsOpApply?oplb=" + this.stroplb;
                                                message2.Description = "报关业务应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [报关业务应收应付费用审核] 申请,现等待下一步审核 ";
                                            }

                                            if (this.stroplb == "op_Bulk")
                                            {
                                                message2.TaskUrl = "MvcShipping/MsOpBulk?oplb=" + this.stroplb;
                                                message2.Description = "大宗散货业务应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [大宗散货业务应收应付费用审核] 申请,现等待下一步审核 ";
                                            }
                                            if (this.stroplb == "op_Other")
                                            {
                                                message2.TaskUrl = "MvcShipping/MsOpOther?oplb=" + this.stroplb;
                                                message2.Description = "散杂运输应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [散杂运输应收应付费用审核] 申请,现等待下一步审核 ";
                                            }
                                            list.Add(message2);
                                            countMessage++;
                                        }
                                        #endregion
                                        // After the matching step has produced its messages, the
                                        // inner step loop stops and the outer loop moves to the
                                        // next record.
                                        break;

                                    }
                                    else
                                    {
                                        #region 创建申请人消息
                                        // A finished last-step record produces only the applicant
                                        // message, and its text reports that all audits are
                                        // complete.
                                        if (countMessage == 0)
                                        {
                                            MessageEntity message2 = new MessageEntity();
                                            message2.GID = System.Guid.NewGuid().ToString();
                                            message2.Name = "FeeAudit";
                                            message2.IsRead = false;
                                            message2.ReadCount = 0;
                                            message2.TaskID = string.Empty;
                                            message2.Receiver = wfdo.Applicant;
                                            message2.Type = messageDa.GetMessageType(MessageType.FEEAUDIT);

                                            // Uses the same RecvType 3 as the applicant message in
                                            // the unfinished branch.
                                            message2.RecvType = 3;
                                            if (this.stroplb == "op_Zenmerio")
                                            {
                                                // Apart from the closing words of the text, the
                                                // receiver, link and description match the
                                                // unfinished branch for each oplb.
                                                message2.TaskUrl = "ZenmerioInfo/SeaImportList.aspx?oplb=" + this.stroplb;
                                                message2.Description = "海运进口应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [海运进口应收应付费用审核] 申请,全部审核已完成 ";
                                            }

                                            if (this.stroplb == "op_Seae")
                                            {
                                                message2.TaskUrl = "shipping/orderlist.aspx?oplb=" + this.stroplb;
                                                message2.Description = "海运出口应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [海运出口应收应付费用审核] 申请,全部审核已完成 ";
                                            }

                                            if (this.stroplb == "op_Brinolor")
                                            {
                                                message2.TaskUrl = "BrinolorInfo/BrinolorInTradeList.aspx?oplb=" + this.stroplb;
                                                message2.Description = "内贸海运应收应付待审核通知";
                                                message2.MessageContent = this.strShowName + "已经批准通过 [内贸海运应收应付费用审核] 申请，全部审核已完成";
                                            }

                                            if (this.stroplb == "op_Apply")
                                            {
                                                message2.TaskUrl = "MvcShipping/MsOpApply?oplb=" + this.stroplb;
                                                message2.Description = "报关业务应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [报关业务应收应付费用审核] 申请,全部审核已完成 ";
                                            }

                                            if (this.stroplb == "op_Bulk")
                                            {
                                                message2.TaskUrl = "MvcShipping/MsOpBulk?oplb=" + this.stroplb;
                                                message2.Description = "大宗散货业务应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [大宗散货业务应收应付费用审核] 申请,全部审核已完成 ";
                                            }
                                            if (this.stroplb == "op_Other")
                                            {
                                                message2.TaskUrl = "MvcShipping/MsOpOther?oplb=" + this.stroplb;
                                                message2.Description = "散杂运输应收应付待审核通知";
                                                message2.MessageContent = this.strShowName
                                                                          +
                                                                          " 已经批准通过 [散杂运输应收应付费用审核] 申请,全部审核已完成 ";
                                            }
                                            list.Add(message2);
                                            countMessage++;
                                        }
                                        #endregion
                                        // As in the other branch, the step loop stops once the
                                        // matching step has been handled.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // All messages collected for the batch are written in a single CreateMessage
                    // call, and only when at least one was built.
                    if (list.Count > 0)
                    {
                        messageDa.CreateMessage(MessageType.FEEAUDIT, list);
                    }
                }
            }
            #endregion

            // Possible results: 0 nothing processed, 1 step succeeded, -3 user owns no record, -4
            // user's first record already finished, -5 final status update failed, or any other
            // value DoWorkFlowStep returned.
            return n;
        }
        #endregion

        #region private int BatchLockFee(string tempBSNO)
        /// <summary>
        /// 批量锁定费用
        /// </summary>
        /// <param name="tempBSNO">BSNO</param>
        /// <returns>n</returns>
        private int BatchLockFee(string tempBSNO)
        {
            int n = 0;
            FeeDA da = new FeeDA();

            IList<FeeEntity> l_feeList = new List<FeeEntity>();
            // Every fee of the business number is read to check whether locking is allowed.
            l_feeList = da.GetFeeByBSNO(tempBSNO);
            int n2 = 0;
            // n2 counts the fees whose status is 0, 8 or 9. Every fee must be in one of these
            // states for the lock to go ahead.
            for (int nn = 0; nn < l_feeList.Count; nn++)
            {
                if (l_feeList[nn].FeeStatus == 0 || l_feeList[nn].FeeStatus == 8 || l_feeList[nn].FeeStatus == 9)
                {
                    n2++;
                }
            }
            // An empty fee list gives n2 = 0 = Count, so a business number with no fees is locked
            // too. Example: statuses 0, 9 and 2 give n2 = 2 against Count 3, so n becomes -2 and
            // nothing is locked.
            if (n2 == l_feeList.Count)
            {
                // Each oplb uses its own data access class for the same pattern: lock, then read
                // the business record back and report its FEESTATUS flag. An oplb outside these
                // values leaves n at 0.
                if (this.stroplb == "op_Seae")
                {
                    SeaExportInfoDA seaE = new SeaExportInfoDA();
                    // Only a lock result of 1 leads to the read-back. Any other value is returned
                    // as it is.
                    n = seaE.LockFeeStatus(tempBSNO);
                    if (n == 1)
                    {
                        // After a successful lock the record is read again. FEESTATUS true gives 2
                        // and false gives 3, while a missing record or a null BSNO leaves n at 1.
                        TopSeaeEntity TE = seaE.GetID(tempBSNO);
                        if (TE != null)
                        {
                            if (TE.BSNO != null)
                            {
                                if (TE.FEESTATUS)
                                {
                                    n = 2;
                                }
                                else
                                {
                                    n = 3;
                                }
                            }
                        }
                    }
                }
                else if (this.stroplb == "op_Zenmerio")
                {
                    SeaImportInfoDA zenmeRio = new SeaImportInfoDA();
                    // Same lock and read-back pattern, using the SeaImportInfoDA class.
                    n = zenmeRio.LockFeeStatus(tempBSNO);
                    if (n == 1)
                    {
                        TopZenmerioEntity TI = zenmeRio.GetID(tempBSNO);
                        if (TI != null)
                        {
                            if (TI.BSNO != null)
                            {
                                if (TI.FEESTATUS)
                                {
                                    n = 2;
                                }
                                else
                                {
                                    n = 3;
                                }
                            }
                        }
                    }
                }
                else if (this.stroplb == "op_Brinolor")
                {
                    Opsean brinoLor = new Opsean();
                    // Same pattern through Opsean, whose methods carry Brinolor in their names.
                    n = brinoLor.LockBrinolorFeeStatus(tempBSNO);
                    if (n == 1)
                    {
                        OpseanEntity Te = new OpseanEntity();
                        Te = brinoLor.GetAllBrinolorInfo(tempBSNO);
                        if (Te != null)
                        {
                            if (Te.BSNO != null)
                            {
                                if (Te.FEESTATUS)
                                {
                                    n = 2;
                                }
                                else
                                {
                                    n = 3;
                                }
                            }
                        }
                    }
                }
                else if (this.stroplb == "op_Apply")
                {
                    // The static MsOpApplyDAL methods follow the same pattern as the instance
                    // classes above.
                    n = MsOpApplyDAL.LockFeeStatus(tempBSNO);
                    if (n == 1)
                    {
                        // GetData takes a filter string. Single quotes in the business number are
                        // doubled so the value stays inside the quoted literal; for example O'1
                        // becomes 'O''1'.
                        MsOpApply msi = MsOpApplyDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                        if (msi != null)
                        {
                            if (msi.BSNO != null)
                            {
                                if (msi.FEESTATUS)
                                {
                                    n = 2;
                                }
                                else
                                {
                                    n = 3;
                                }
                            }
                        }
                    }
                }
                else if (this.stroplb == "op_Bulk")
                {
                    // Same lock and read-back pattern through the static MsOpBulkDAL methods.
                    n = CalbeRo.MvcShipping.DAL.MsOpBulkDAL.MsOpBulkDAL.LockFeeStatus(tempBSNO);
                    if (n == 1)
                    {
                        CalbeRo.MvcShipping.Models.MsOpBulk.MsOpBulk msi = CalbeRo.MvcShipping.DAL.MsOpBulkDAL.MsOpBulkDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                        if (msi != null)
                        {
                            if (msi.BSNO != null)
                            {
                                if (msi.FEESTATUS)
                                {
                                    n = 2;
                                }
                                else
                                {
                                    n = 3;
                                }
                            }
                        }
                    }
                }
                else if (this.stroplb == "op_Other")
                {
                    // Same lock and read-back pattern through the static MsOpOtherDAL methods.
                    n = CalbeRo.MvcShipping.DAL.MsOpOtherDAL.MsOpOtherDAL.LockFeeStatus(tempBSNO);
                    if (n == 1)
                    {
                        CalbeRo.MvcShipping.Models.MsOpOther.MsOpOtherEntity msi = CalbeRo.MvcShipping.DAL.MsOpOtherDAL.MsOpOtherDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                        if (msi != null)
                        {
                            if (msi.BSNO != null)
                            {
                                if (msi.FEESTATUS)
                                {
                                    n = 2;
                                }
                                else
                                {
                                    n = 3;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // -2 means at least one fee had a status other than 0, 8 or 9. No lock call was
                // made in that case.
                n = -2;
            }
            return n;
        }
        #endregion

        #region private int BatchUnLockFee(string tempBSNO)
        /// <summary>
        /// 批量解锁费用
        /// </summary>
        /// <param name="tempBSNO">BSNO</param>
        /// <returns>n</returns>
        private int BatchUnLockFee(string tempBSNO)
        {
            // Possible results: 0 for an unhandled oplb or a record whose FEESTATUS is already
            // false, -3 for a missing record or null BSNO, 2 or 3 from the read-back after a
            // successful unlock, or the unlock call's own result when it is not 1.
            int n = 0;
            if (this.stroplb == "op_Seae")
            {
                TopSeaeEntity TE = new TopSeaeEntity();
                SeaExportInfoDA seaE = new SeaExportInfoDA();
                // Unlike locking, unlocking checks no fee statuses. It reads the business record
                // first and calls UnLockFeeStatus only when FEESTATUS is true.
                TE = seaE.GetID(tempBSNO);
                if (TE != null)
                {
                    if (TE.BSNO != null)
                    {
                        if (TE.FEESTATUS)
                        {
                            // A result of 1 is followed by a second read. FEESTATUS still true
                            // gives 2, and false gives 3.
                            n = seaE.UnLockFeeStatus(tempBSNO);
                            if (n == 1)
                            {
                                TE = seaE.GetID(tempBSNO);
                                if (TE != null)
                                {
                                    if (TE.BSNO != null)
                                    {
                                        if (TE.FEESTATUS)
                                        {
                                            n = 2;
                                        }
                                        else
                                        {
                                            n = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // -3 covers both a record without a BSNO and, below, a null record.
                        n = -3;
                    }                    
                }
                else
                {
                    n = -3;
                }
            }
            else if (this.stroplb == "op_Zenmerio")
            {
                TopZenmerioEntity TI = new TopZenmerioEntity();
                SeaImportInfoDA zenmeRio = new SeaImportInfoDA();
                // Same read, unlock and read-back pattern through SeaImportInfoDA.
                TI = zenmeRio.GetID(tempBSNO);
                if (TI != null)
                {
                    if (TI.BSNO != null)
                    {
                        if (TI.FEESTATUS)
                        {
                            n = zenmeRio.UnLockFeeStatus(tempBSNO);
                            if (n == 1)
                            {
                                TI = zenmeRio.GetID(tempBSNO);
                                if (TI != null)
                                {
                                    if (TI.BSNO != null)
                                    {
                                        if (TI.FEESTATUS)
                                        {
                                            n = 2;
                                        }
                                        else
                                        {
                                            n = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        n = -3;
                    }
                }
                else
                {
                    n = -3;
                }
            }
            else if (this.stroplb == "op_Brinolor")
            {
                Opsean brinoLor = new Opsean();
                OpseanEntity TN = new OpseanEntity();
                // Same pattern through Opsean's Brinolor methods.
                TN = brinoLor.GetAllBrinolorInfo(tempBSNO);
                if (TN != null)
                {
                    if (TN.BSNO != null)
                    {
                        if (TN.FEESTATUS)
                        {
                            n = brinoLor.UnLockBrinolorFeeStatus(tempBSNO);
                            if (n == 1)
                            {
                                TN = brinoLor.GetAllBrinolorInfo(tempBSNO);
                                if (TN != null)
                                {
                                    if (TN.BSNO != null)
                                    {
                                        if (TN.FEESTATUS)
                                        {
                                            n = 2;
                                        }
                                        else
                                        {
                                            n = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        n = -3;
                    }
                }
                else
                {
                    n = -3;
                }
            }
            else if (this.stroplb == "op_Apply")
            {
                // The filter is quoted as in BatchLockFee, with single quotes doubled. It is built
                // again for the second read below.
                MsOpApply msa = MsOpApplyDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                if (msa != null)
                {
                    if (msa.BSNO != null)
                    {
                        if (msa.FEESTATUS)
                        {
                            n = MsOpApplyDAL.UnLockFeeStatus(tempBSNO);
                            if (n == 1)
                            {
                                msa = MsOpApplyDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                                if (msa != null)
                                {
                                    if (msa.BSNO != null)
                                    {
                                        if (msa.FEESTATUS)
                                        {
                                            n = 2;
                                        }
                                        else
                                        {
                                            n = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        n = -3;
                    }
                }
                else
                {
                    n = -3;
                }
            }
            else if (this.stroplb == "op_Bulk")
            {
                // Same pattern through the static MsOpBulkDAL methods.
                CalbeRo.MvcShipping.Models.MsOpBulk.MsOpBulk msa = CalbeRo.MvcShipping.DAL.MsOpBulkDAL.MsOpBulkDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                if (msa != null)
                {
                    if (msa.BSNO != null)
                    {
                        if (msa.FEESTATUS)
                        {
                            n = CalbeRo.MvcShipping.DAL.MsOpBulkDAL.MsOpBulkDAL.UnLockFeeStatus(tempBSNO);
                            if (n == 1)
                            {
                                msa = CalbeRo.MvcShipping.DAL.MsOpBulkDAL.MsOpBulkDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                                if (msa != null)
                                {
                                    if (msa.BSNO != null)
                                    {
                                        if (msa.FEESTATUS)
                                        {
                                            n = 2;
                                        }
                                        else
                                        {
                                            n = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        n = -3;
                    }
                }
                else
                {
                    n = -3;
                }
            }
            else if (this.stroplb == "op_Other")
            {
                // Same pattern through the static MsOpOtherDAL methods.
                CalbeRo.MvcShipping.Models.MsOpOther.MsOpOtherEntity msa = CalbeRo.MvcShipping.DAL.MsOpOtherDAL.MsOpOtherDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                if (msa != null)
                {
                    if (msa.BSNO != null)
                    {
                        if (msa.FEESTATUS)
                        {
                            n = CalbeRo.MvcShipping.DAL.MsOpOtherDAL.MsOpOtherDAL.UnLockFeeStatus(tempBSNO);
                            if (n == 1)
                            {
                                msa = CalbeRo.MvcShipping.DAL.MsOpOtherDAL.MsOpOtherDAL.GetData("BSNO='" + tempBSNO.Replace("'", "''") + "'");
                                if (msa != null)
                                {
                                    if (msa.BSNO != null)
                                    {
                                        if (msa.FEESTATUS)
                                        {
                                            n = 2;
                                        }
                                        else
                                        {
                                            n = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        n = -3;
                    }
                }
                else
                {
                    n = -3;
                }
            }

            return n;
        }
        #endregion

        #region 批量锁定发票是否开票和取消锁定
        /// <summary>
        /// 批量锁定发票是否开票和取消锁定
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        private int BatchLockFeeisinvoice(string tempGid)
        {
            int n = 0;
            FeeDA da = new FeeDA();

            // Page_Load passes the bsno value here as tempGid. LockFeeISINVOICE does all the work
            // and its result is returned unchanged.
            n = da.LockFeeISINVOICE(tempGid);

            return n;
        }
        /// <summary>
        /// Counterpart of BatchLockFeeisinvoice. It passes the same bsno value to
        /// UnLockFeeISINVOICE and returns its result unchanged.
        /// </summary>
        private int BatchUnLockFeeisinvoice(string tempGid)
        {
            int n = 0;
            FeeDA da = new FeeDA();

            n = da.UnLockFeeISINVOICE(tempGid);

            return n;
        }
        #endregion

        #region private int IsExistFeeModify(string tempFeeID)
        /// <summary>
        /// 检查费用是否存在修改历史和申请中状态
        /// </summary>
        /// <param name="tempFeeID">tempFeeID</param>
        /// <returns>n</returns>
        private int IsExistFeeModify(string tempFeeID)
        {
            int n = 0;
            FeeModifyDA FeeModify = new FeeModifyDA();
            IList<FeeModifyEntity> list = new List<FeeModifyEntity>();
            // Reached through existmodify and Seaiexistmodify. Any row from GetFeeModifyHistory
            // for the fee gives 1, and none gives 0.
            list = FeeModify.GetFeeModifyHistory(tempFeeID);
            if (list.Count > 0)
            {
                n = 1;
            }

            return n;
        }
        #endregion

        #region private int ExistFeeModifyHistory(string strFeeGID)
        /// <summary>
        /// 检查费用修改历史
        /// </summary>
        /// <param name="strFeeGID">strFeeGID</param>
        /// <returns>n</returns>
        private int ExistFeeModifyHistory(string strFeeGID)
        {
            int n = 0;
            FeeModifyDA FeeModifyDA = new FeeModifyDA();
            IList<FeeModifyEntity> list = new List<FeeModifyEntity>();
            // Reached through the history handle. The rows from GetExistFeeModify are reduced to 1
            // when there is at least one, otherwise 0.
            list = FeeModifyDA.GetExistFeeModify(strFeeGID);
            if (list.Count > 0)
            {
                n = 1;
            }

            return n;
        }
        #endregion

        #region private int ApplyModifyFee(string tempFeeID, int tempType)
        /// <summary>
        /// 允许修改
        /// </summary>
        /// <param name="tempFeeID">GID</param>
        /// <param name="tempType">修改状态</param>
        /// <returns>n</returns>
        private int ApplyModifyFee(string tempFeeID, int tempType)
        {
            int n = 0;
            FeeModifyDA FeeModifyDA = new FeeModifyDA();
            // The session user is passed along as the approver, and FeeModifyDA's result goes
            // straight to the response.
            n = FeeModifyDA.ApplyModifyPass(tempFeeID, this.strUserID);
            return n;
        }
        #endregion

        #region private int ApplyRejectFee(string tempFeeID)
        /// <summary>
        /// 驳回修改
        /// </summary>
        /// <param name="tempFeeID">费用表GID</param>
        /// <returns>n</returns>
        private int ApplyRejectFee(string tempFeeID)
        {
            int n = 0;
            FeeModifyDA FeeModifyDA = new FeeModifyDA();
            // The session user is recorded as the one who rejected the modify request.
            n = FeeModifyDA.ApplyModifyReject(tempFeeID, this.strUserID);
            return n;
        }
        #endregion

        #region private int ApplyDeleteFee(string tempFeeID)
        /// <summary>
        /// 允许删除
        /// </summary>
        /// <param name="tempFeeID">GID</param>
        /// <returns>n</returns>
        private int ApplyDeleteFee(string tempFeeID)
        {
            int n = 0;
            FeeModifyDA FeeModifyDA = new FeeModifyDA();
            // The session user is recorded as the one who approved the delete request.
            n = FeeModifyDA.ApplyDeletePass(tempFeeID, this.strUserID);
            return n;
        }
        #endregion

        #region private int ApplyDeleteRejectFee(string tempFeeID)
        /// <summary>
        /// 驳回删除
        /// </summary>
        /// <param name="tempFeeID">GID</param>
        /// <returns>n</returns>
        private int ApplyDeleteRejectFee(string tempFeeID)
        {
            int n = 0;
            FeeModifyDA FeeModifyDA = new FeeModifyDA();
            // The session user is recorded as the one who rejected the delete request.
            n = FeeModifyDA.ApplyDeleteReject(tempFeeID, this.strUserID);
            return n;
        }
        #endregion

        #region 费用操作(private int ExcuteHandle(string tempHandle, string strGid) )
        /// <summary>
        /// 费用操作
        /// </summary>
        /// <param name="tempHandle">操作类型</param>
        /// <param name="strGid">表Gid</param>
        /// <returns>strValue</returns>
        private int ExcuteHandle(string tempHandle, string strGid)
        {
            // n carries the result. x holds intermediate values: row counts from status updates
            // and the ch_fee_do count in the reject branch.
            int n = 0;
            int x = 0;
            FeeDA Fee = new FeeDA();
            FeeEntity fee = new FeeEntity();
            // The fee is loaded once up front, and each branch below checks its FeeStatus before
            // changing anything.
            fee = Fee.GetFeeByID(strGid);

            /* 提交审核 */
            if (tempHandle.ToLower().Equals("audit"))
            {
                // Submission is allowed only from status 1 or 6. The reject branch below sets 6,
                // so a rejected fee can be submitted again. Any other status gives -1.
                if (fee.FeeStatus == 1 || fee.FeeStatus == 6)
                {
                    WorkFlowHelper flow = new WorkFlowHelper();
                    WorkFlowEntity workflow = new WorkFlowEntity();

                    // With an oplb outside the six listed values, the new empty WorkFlowEntity
                    // stays in place. It is non-null, so it goes on to FeeAudit.
                    if (this.stroplb == "op_Seae")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Zenmerio")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Brinolor")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FeeOpBrinolorRecvPayAudit, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Apply")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.APPLYFEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Bulk")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.BULKFEEAUDIT, this.strCompanyID);
                    }
                    if (this.stroplb == "op_Other")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FeeOpOtherRecvPayAudit, this.strCompanyID);
                    }

                    if (workflow != null)
                    {
                        WorkFlowDoDA WorkFlowDo = new WorkFlowDoDA();
                        // FeeAudit receives the workflow, the fee GID and the current user, and
                        // its result is returned as it is.
                        n = WorkFlowDo.FeeAudit(workflow, strGid, this.strUserID);
                    }
                    else
                    {
                        /* [没有设置工作流流程][设置为不需要审核状态] */
                        n = Fee.UpdateFeeStatus(0, strGid);
                        // With no workflow configured, the fee is set directly to status 0. A
                        // successful update is reported as 10, not the 1 a workflow submission
                        // returns, so callers can tell the two apart.
                        if (n == 1)
                        {
                            n = 10;
                        }
                    }
                }
                else
                {
                    n = -1;
                }
            }

            /* 批准 */
            if (tempHandle.ToLower().Equals("auditpass"))
            {
                // Approval needs status 2, the status a submission sets. Any other status gives
                // -1.
                if (fee.FeeStatus == 2)
                {
                    WorkFlowHelper flow = new WorkFlowHelper();
                    WorkFlowEntity workflow = new WorkFlowEntity();

                    if (this.stroplb == "op_Seae")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Zenmerio")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, this.strCompanyID);
                    }

                    // wms_out is accepted only in this approval branch, not in submission,
                    // rejection or batch approval.
                    if (this.stroplb == "wms_out")
                    {
                        //*出仓费*//
                        workflow = flow.FindWorkFlow(WorkFlowType.WmsOutFEEAUDIT, this.strCompanyID);
                    }
                    
                    if (this.stroplb == "op_Brinolor")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FeeOpBrinolorRecvPayAudit, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Apply")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.APPLYFEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Bulk")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.BULKFEEAUDIT, this.strCompanyID);
                    }
                    if (this.stroplb == "op_Other")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FeeOpOtherRecvPayAudit, this.strCompanyID);
                    }

                    // If no workflow is found, or the fee has no records in it, n stays 0.
                    if (workflow != null)
                    {
                        IList<WorkFlowDoEntity> wfdolist = new List<WorkFlowDoEntity>();
                        WorkFlowDoDA doda = new WorkFlowDoDA();
                        wfdolist = doda.GetAllWorkFlowDoByBillNO(workflow.GID, strGid);
                        if (wfdolist.Count > 0)
                        {
                            int n2 = 0;
                            // As in BatchAuditPass, the first record owned by the current user
                            // decides. If it is unfinished, its step runs; if it is finished, -4
                            // is returned. The loop stops either way, so the order of the returned
                            // records matters.
                            foreach (WorkFlowDoEntity wfdo in wfdolist)
                            {
                                WorkFlowDoEntity wfdoE = wfdo;
                                if (wfdoE.Auditor == this.strUserID)
                                {
                                    n2++;
                                    if (!wfdoE.IsFinish)
                                    {
                                        n = flow.DoWorkFlowStep(wfdoE, workflow);
                                        if (n == 1)
                                        {
                                            foreach (WorkFlowStepEntity steps in workflow.WorkFlowSteps)
                                            {
                                                if (steps.StepNO == wfdoE.StepNO)
                                                {
                                                    if (steps.IsLast)
                                                    {
                                                        // On the last step the fee is set to status 0. If
                                                        // the update fails, n is -5; if it succeeds, the fee
                                                        // is read again and its stored FeeStatus is returned
                                                        // instead of 1.
                                                        x = Fee.UpdateFeeStatus(0, strGid);
                                                        if (!(x == 1))
                                                        {
                                                            n = -5;
                                                        }

                                                        if (x == 1)
                                                        {
                                                            fee = Fee.GetFeeByID(strGid);
                                                            n = fee.FeeStatus;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                    else
                                    {
                                        if (wfdoE.IsFinish)
                                        {
                                            n = -4;
                                            break;
                                        }
                                    }
                                }
                            }

                            // The current user owns no record of this fee in the workflow.
                            if (n2 == 0)
                            {
                                n = -3;
                            }
                        }
                    }
                }
                else
                {
                    n = -1;
                }
            }

            /* 驳回 */
            if (tempHandle.ToLower().Equals("reject"))
            {
                // Rejection is allowed from status 2, 5 or 0. For any other status this branch
                // does nothing and n stays 0; unlike the other branches, it sets no -1.
                if (fee.FeeStatus == 2 || fee.FeeStatus == 5 || fee.FeeStatus == 0)
                {
                    #region 判断将要驳回的工作流有没有进行核销，如核销则不能进行驳回
                    T_ALL_DA da = new T_ALL_DA();
                    // Counts the ch_fee_do rows for this fee that are not marked deleted. A null
                    // GID becomes an empty string, single quotes are doubled inside the literal,
                    // and the returned text is read with int.Parse.
                    x = int.Parse(da.GetStrSQL("hj", "select count(*) as hj from ch_fee_do where (ISDELETED=0 or ISDELETED is null) and feeid='" + (strGid ?? string.Empty).Replace("'", "''") + "'"));
                    // A fee at status 0 with at least one such row is refused with -10 before any
                    // workflow change. Fees at status 2 or 5 continue even when rows exist.
                    if (x > 0 && fee.FeeStatus == 0) { return -10; }
                    #endregion

                    #region 驳回操作
                    FeeDoDA feedoda = new FeeDoDA();
                    IList<FeeDoEntity> sourcedoList = new List<FeeDoEntity>();
                    // The fee-do records of this bill are loaded once and handed unchanged to
                    // every DoWorkFlowReject call below.
                    sourcedoList = feedoda.GetFeeDoByBillNO(strGid);

                    WorkFlowHelper flow = new WorkFlowHelper();
                    WorkFlowEntity workflow = new WorkFlowEntity();

                    if (this.stroplb == "op_Seae")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Zenmerio")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Brinolor")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FeeOpBrinolorRecvPayAudit, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Apply")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.APPLYFEEAUDIT, this.strCompanyID);
                    }

                    if (this.stroplb == "op_Bulk")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.BULKFEEAUDIT, this.strCompanyID);
                    }
                    if (this.stroplb == "op_Other")
                    {
                        workflow = flow.FindWorkFlow(WorkFlowType.FeeOpOtherRecvPayAudit, this.strCompanyID);
                    }

                    if (workflow != null)
                    {
                        IList<WorkFlowDoEntity> wfdolist = new List<WorkFlowDoEntity>();
                        WorkFlowDoDA doda = new WorkFlowDoDA();
                        // All workflow records of this fee are fetched. If there are none, n stays
                        // 0.
                        wfdolist = doda.GetAllWorkFlowDoByBillNO(workflow.GID, strGid);
                        if (wfdolist.Count > 0)
                        {
                            // Every record owned by the current user is rejected, with no break. n
                            // ends with the outcome for the last such record, and stays 0 if the
                            // user owns none.
                            foreach (WorkFlowDoEntity wfdo in wfdolist)
                            {
                                WorkFlowDoEntity wfdoE = wfdo;
                                // Before the reject call, the record is marked finished and
                                // deleted. Its step id, step number and the current user are
                                // stored as the delete step, delete step number and delete
                                // operator.
                                if (wfdoE.Auditor == this.strUserID)
                                {
                                    /* [记录审核人] */
                                    wfdoE.IsFinish = true;
                                    wfdoE.IsDelete = true;
                                    wfdoE.DeleteStep = wfdoE.StepID;
                                    wfdoE.DeleteOperator = this.strUserID;
                                    wfdoE.DeleteStepNO = wfdoE.StepNO;
                                    wfdoE.IsFinish = true;

                                    // The reject call always passes WorkFlowType.FEEAUDIT,
                                    // whichever oplb chose the workflow above.
                                    n = flow.DoWorkFlowReject(wfdoE, WorkFlowType.FEEAUDIT, sourcedoList, strGid, this.strCompanyID);
                                    if (n == 1)
                                    {
                                        // A successful reject moves the fee to status 6, which the
                                        // audit and seaiaudit branches accept for resubmission.
                                        // The re-read status is returned, -5 if the status update
                                        // fails, and -4 if the reject itself does not return 1.
                                        x = Fee.UpdateFeeStatus(6, strGid);
                                        if (x == 1)
                                        {
                                            fee = Fee.GetFeeByID(strGid);
                                            n = fee.FeeStatus;
                                        }
                                        else
                                        {
                                            n = -5;
                                        }
                                    }
                                    else
                                    {
                                        n = -4;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }            

            /* [海运进口][费用提交审核] */
            if (tempHandle.ToLower().Equals("seaiaudit"))
            {
                // The seaiaudit branch also requires status 1 or 6, and returns -1 otherwise.
                if (fee.FeeStatus == 1 || fee.FeeStatus == 6)
                {
                    /* [修改费用状态][提交审核状态] */
                    n = Fee.UpdateFeeStatus(2, strGid);
                    // The fee is moved to status 2 before any workflow record exists. If the
                    // workflow is missing or the insert fails later, the status change stays and n
                    // remains 1.
                    if (n == 1)
                    {
                        /* [海运进口费用审核工作流] */
                        WorkFlowHelper flow = new WorkFlowHelper();
                        // This branch always uses the ZenmerioFEEAUDIT workflow for the session
                        // company and ignores oplb.
                        WorkFlowEntity workflow2 = flow.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, this.strCompanyID);
                        if (workflow2 != null)
                        {
                            WorkFlowDoEntity wfdo = null;
                            WorkFlowDoDA doda = new WorkFlowDoDA();
                            // If a record with a GID already exists, the fee already has an audit
                            // run, so nothing is inserted and n stays 1.
                            wfdo = doda.GetSigleWorkFlowDoByBillNO(workflow2.GID, strGid);

                            // Records are built only when no record exists or the one found has a
                            // null GID. The two branches below build the same list.
                            if (wfdo == null)
                            {
                                IList<WorkFlowDoEntity> wfdolist = new List<WorkFlowDoEntity>();
                                if (wfdo == null || wfdo.GID == null)
                                {
                                    /* [海运进口费用审核][确定当前审核人] */
                                    foreach (var item in workflow2.WorkFlowSteps)
                                    {
                                        WorkFlowStepEntity step = item;

                                        /* [审核步骤] */
                                        if (step.StepNO == 1)
                                        {
                                            // Only steps with StepNO 1 get a record, so the run
                                            // starts with the first step's auditors. A department
                                            // step is added only when the current user's
                                            // department id, after trimming, equals the step's
                                            // non-empty DepartmentID. A non-department step is
                                            // added without that check.
                                            if (step.IsDepartment)
                                            {
                                                string departmentid = step.DepartmentID == null
                                                                          ? string.Empty
                                                                          : step.DepartmentID;
                                                if (!((departmentid.Trim() == null)))
                                                {
                                                    SysDeptDA dept = new SysDeptDA();
                                                    string userdeptid = dept.GetDepartmentIdByUser(this.strUserID);
                                                    if (userdeptid.Trim().Equals(departmentid) && departmentid != string.Empty)
                                                    {
                                                        WorkFlowDoEntity wfdo2 = new WorkFlowDoEntity();
                                                        wfdo2.GID = System.Guid.NewGuid().ToString();
                                                        wfdo2.WorkFlowID = workflow2.GID;
                                                        wfdo2.StepID = step.GID;
                                                        wfdo2.StepNO = step.StepNO;
                                                        // The step's Auditor is used, falling back to
                                                        // DefaultAuditor when Auditor is null.
                                                        wfdo2.Auditor = step.Auditor == null ? step.DefaultAuditor : step.Auditor;
                                                        wfdo2.FeeID = string.Empty;
                                                        wfdo2.BSNO = string.Empty;
                                                        wfdo2.FeeStatus = 0;
                                                        wfdo2.DoQuerySql = string.Empty;
                                                        // BillNO holds the fee GID, which is how
                                                        // GetAllWorkFlowDoByBillNO finds these records
                                                        // during approval and rejection. FeeID and BSNO stay
                                                        // empty.
                                                        wfdo2.BillNO = strGid;
                                                        wfdo2.IsFinish = false;
                                                        // Applicant is the submitting user. BatchAuditPass
                                                        // later sends the applicant messages to this user.
                                                        wfdo2.Applicant = this.strUserID;
                                                        wfdolist.Add(wfdo2);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                WorkFlowDoEntity wfdo2 = new WorkFlowDoEntity();
                                                wfdo2.GID = System.Guid.NewGuid().ToString();
                                                wfdo2.WorkFlowID = workflow2.GID;
                                                wfdo2.StepID = step.GID;
                                                wfdo2.StepNO = step.StepNO;
                                                wfdo2.Auditor = step.Auditor == null ? step.DefaultAuditor : step.Auditor;
                                                wfdo2.FeeID = string.Empty;
                                                wfdo2.BSNO = string.Empty;
                                                wfdo2.FeeStatus = 0;
                                                wfdo2.DoQuerySql = string.Empty;
                                                wfdo2.BillNO = strGid;
                                                wfdo2.IsFinish = false;
                                                wfdo2.Applicant = this.strUserID;
                                                wfdolist.Add(wfdo2);
                                            }
                                        }
                                    }

                                    // The whole list is inserted in one call. Only a result of 1
                                    // goes on to UpdateFeeAuditStatus, whose failure gives -5.
                                    // When no first step qualified, the insert still runs with an
                                    // empty list.
                                    x = doda.InsertWorkFlowDo(wfdolist);
                                    if (x == 1)
                                    {
                                        /* [设置费用状态][提交审核状态] */
                                        int x1 = Fee.UpdateFeeAuditStatus(strGid, 1);
                                        if (!(x1 == 1))
                                        {
                                            n = -5;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                IList<WorkFlowDoEntity> wfdolist = new List<WorkFlowDoEntity>();
                                // Reached when a record exists but its GID is null. It builds the
                                // same first-step records as the branch above.
                                if (wfdo.GID == null)
                                {
                                    /* [海运进口费用审核][确定当前审核人] */
                                    foreach (var item in workflow2.WorkFlowSteps)
                                    {
                                        WorkFlowStepEntity step = item;

                                        /* [审核步骤] */
                                        if (step.StepNO == 1)
                                        {
                                            if (step.IsDepartment)
                                            {
                                                string departmentid = step.DepartmentID == null
                                                                          ? string.Empty
                                                                          : step.DepartmentID;
                                                if (!((departmentid.Trim() == null)))
                                                {
                                                    SysDeptDA dept = new SysDeptDA();
                                                    string userdeptid = dept.GetDepartmentIdByUser(this.strUserID);
                                                    // As above, the department id must match the current
                                                    // user's trimmed department id and must not be
                                                    // empty.
                                                    if (userdeptid.Trim().Equals(departmentid) && departmentid != string.Empty)
                                                    {
                                                        WorkFlowDoEntity wfdo2 = new WorkFlowDoEntity();
                                                        wfdo2.GID = System.Guid.NewGuid().ToString();
                                                        wfdo2.WorkFlowID = workflow2.GID;
                                                        wfdo2.StepID = step.GID;
                                                        wfdo2.StepNO = step.StepNO;
                                                        wfdo2.Auditor = step.Auditor == null ? step.DefaultAuditor : step.Auditor;
                                                        wfdo2.FeeID = string.Empty;
                                                        wfdo2.BSNO = string.Empty;
                                                        wfdo2.FeeStatus = 0;
                                                        wfdo2.DoQuerySql = string.Empty;
                                                        wfdo2.BillNO = strGid;
                                                        wfdo2.IsFinish = false;
                                                        wfdo2.Applicant = this.strUserID;
                                                        wfdolist.Add(wfdo2);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                WorkFlowDoEntity wfdo2 = new WorkFlowDoEntity();
                                                wfdo2.GID = System.Guid.NewGuid().ToString();
                                                wfdo2.WorkFlowID = workflow2.GID;
                                                wfdo2.StepID = step.GID;
                                                wfdo2.StepNO = step.StepNO;
                                                wfdo2.Auditor = step.Auditor == null ? step.DefaultAuditor : step.Auditor;
                                                wfdo2.FeeID = string.Empty;
                                                wfdo2.BSNO = string.Empty;
                                                wfdo2.FeeStatus = 0;
                                                wfdo2.DoQuerySql = string.Empty;
                                                wfdo2.BillNO = strGid;
                                                wfdo2.IsFinish = false;
                                                wfdo2.Applicant = this.strUserID;
                                                wfdolist.Add(wfdo2);
                                            }
                                        }
                                    }

                                    // Same single insert followed by UpdateFeeAuditStatus, with -5
                                    // when that update does not return 1.
                                    x = doda.InsertWorkFlowDo(wfdolist);
                                    if (x == 1)
                                    {
                                        /* [设置费用状态][提交审核状态] */
                                        int x1 = Fee.UpdateFeeAuditStatus(strGid, 1);
                                        if (!(x1 == 1))
                                        {
                                            n = -5;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    n = -1;
                }
            }           

            // Branches are checked one after another on the lowercased handle. An unmatched handle
            // returns the initial 0.
            return n;
        }
        #endregion

        #region private string ExcuteModifyByCopy(string tempBSNO)
        /// <summary>
        /// 复制修改
        /// </summary>
        /// <param name="tempBSNO">BSNO</param>
        /// <returns>strValue</returns>
        private string ExcuteModifyByCopy(string tempBSNO)
        {
            TopSeaeEntity fbo = new TopSeaeEntity();
            int n = 0;
            SeaExportInfoDA seaEDa = new SeaExportInfoDA();
            // The source record is read by business number. If its BSNO is null, nothing is
            // written and the method returns "0".
            fbo = seaEDa.GetID(tempBSNO);
            if (fbo.BSNO != null)
            {
                // list[0] holds the source record and list[1] the copy, and each of them gets an
                // amend row.
                IList<TopSeaeEntity> list = new List<TopSeaeEntity>();
                list.Add(fbo);
                // The copy comes from a second GetID call, and only that object's BSNO is
                // replaced.
                TopSeaeEntity fboB = seaEDa.GetID(tempBSNO);
                // The new business number is "topseae" followed by a GUID with its dashes removed:
                // 32 hex digits, 39 characters in all.
                fboB.BSNO = "topseae" + System.Guid.NewGuid().ToString().Replace("-", string.Empty);
                list.Add(fboB);

                AmendDA ADA = new AmendDA();
                IList<AmendEntity> amendList = new List<AmendEntity>();
                for (int i = 0; i < list.Count; i++)
                {
                    AmendEntity amend = new AmendEntity();
                    amend.GID = System.Guid.NewGuid().ToString();
                    amend.BSNO = list[i].BSNO;
                    // Both amend rows take their ParentID from list[0], which links the copy to
                    // its source. Each starts with FeeStatus 1 and an empty reason and remarks.
                    amend.ParentID = list[0].BSNO;
                    amend.CreateUser = this.strUserID;
                    amend.FeeStatus = 1;
                    amend.Reason = string.Empty;
                    amend.Remarks = string.Empty;
                    amendList.Add(amend);
                }

                // The amend rows are inserted first. The copied record is inserted only when
                // InsertAmends returns more than 0, and InserInfo's result then replaces n.
                n = ADA.InsertAmends(amendList);
                if (n > 0)
                {
                    n = seaEDa.InserInfo(fboB);
                }
            }

            // The count is returned as text, and Page_Load writes it unchanged.
            return n.ToString();
        }
        #endregion 复制修改
        #endregion
    }
}

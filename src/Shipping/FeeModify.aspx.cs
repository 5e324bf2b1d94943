/*
 * Handles a fee change request and its review. An applicant submits old and new fee values, and
 * auditors then approve or reject the request through a configured workflow. Page_Load reads the
 * session identity and query-string parameters into fields, copies several of them into hidden
 * inputs, and then acts on the hidden h_do value: 1 submits, 2 approves and 3 rejects. Submitting
 * stores an old/new pair of modification records, creates first-step pending workflow rows and
 * notification messages, cancels any running fee-audit workflow for the fee, and sets the fee's
 * audit status. Every path picks its workflow type and message text from the oplb value, and
 * approve and reject act only on workflow rows assigned to the current user.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.WorkFlow;
using CalbeRo.EntityDA;
using CalbeRo;
using JsonHelper;
using NPOI.HSSF.UserModel;

namespace CalbeRo.Shipping
{
    public partial class FeeModify : System.Web.UI.Page
    {
        /// <summary>
        /// Per-request state. ASP.NET creates a new page instance for every request, so these
        /// fields are empty until Page_Load fills them. That must happen before any of the submit,
        /// approve or reject methods runs, because they read the fields directly.
        /// </summary>
        private string strFeeID;
        private string strBSNO;
        private string strOldVal;
        private string strNewVal;
        /// <summary>
        /// Parsed from the "type" query value. PostFeeModify reads the hidden h_type copy instead
        /// of this field.
        /// </summary>
        private int iType;
        /// <summary>
        /// Stays 0 when the "handle" query value is missing. Only a nonzero value changes which
        /// panels are visible.
        /// </summary>
        private int iHandle;
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Decides which workflow type and which message text every handler uses. The four values
        /// handled are op_Seae, op_Zenmerio, op_Brinolor and wms_out.
        /// </summary>
        private string stroplb;
        /// <summary>
        /// Runs on the first load and on every postback. Session and query-string values are read
        /// first because the action dispatch at the end depends on strUserID, strCompanyID,
        /// strShowName, stroplb and strFeeID. A missing session entry leaves the matching field
        /// null.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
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

            // The value is copied into hidden h_oplb so that it is posted with the form.
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
                this.h_oplb.Value = stroplb;
            }

            if (Request.QueryString["type"] != null)
            {
                // int.Parse throws FormatException if "type" is present but not an integer. The
                // same applies to "handle" below.
                iType = int.Parse(Request.QueryString["type"].ToString());
                this.h_type.Value = iType.ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                iHandle = int.Parse(Request.QueryString["handle"].ToString());
                this.h_handle.Value = iHandle.ToString();
            }
            else
            {
                iHandle = 0;
            }

            if (Request.QueryString["id"] != null)
            {
                // The fee id is trimmed. It becomes the bill number under which workflow rows are
                // looked up in approve and reject.
                strFeeID = Request.QueryString["id"].ToString().Trim();

                this.h_fee.Value = strFeeID;
            }

            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString().Trim();
                this.h_bsno.Value = strBSNO;
            }

            // The display mode is set before the action dispatch, so a handler that runs
            // afterwards can still overwrite h_applystate or disable controls.
            if (iHandle != 0)
            {
                GetFeeModifyLoadType(iHandle);
            }

            // An empty h_do means no action. Any other value must be an integer or int.Parse
            // throws. Values other than 1, 2 and 3 do nothing, including the "0" that approve and
            // reject write back.
            if (!this.h_do.Value.Trim().Equals(""))
            {
                int tempDo = int.Parse(this.h_do.Value.Trim());

                if (tempDo == 1)
                {
                    // A submit needs both the old and the new JSON payloads. If either is blank,
                    // nothing is stored. PostFeeModify never resets h_do.
                    if (!this.h_old.Value.Trim().Equals("") && !this.h_new.Value.Trim().Equals(""))
                    {
                        PostFeeModify();
                    }
                }

                if (tempDo == 2)
                {
                    // Both audit methods receive the fee id from the query string, which is null
                    // if "id" was not supplied.
                    AuditPassFeeModify(strFeeID, strUserID);
                }

                if (tempDo == 3)
                {
                    AuditRejectFeeModify(strFeeID, strUserID);
                }
            }

        }

        /// <summary>
        /// 申请修改条件
        /// </summary>
        /// <param name="tempHandleType"></param>
        private void GetFeeModifyLoadType(int tempHandleType)
        {
            // Handle 1 is the applicant view: it shows the submit panel, sets applystate "0",
            // disables sel_check and enables the reason box. Handle 2 only sets applystate "1" and
            // shows no panel. Handle 3 shows the audit panel. Any other value leaves the page
            // defaults unchanged.
            switch (tempHandleType)
            {
                case 1:
                    this.dvPostModify.Style["display"] = "";
                    this.h_applystate.Value = "0";
                    this.sel_check.Disabled = true;
                    this.txt_reason.Disabled = false;
                    break;

                case 2:
                    this.h_applystate.Value = "1";
                    break;

                case 3:
                    this.dvAudit.Style["display"] = "";
                    this.h_applystate.Value = "1";
                    this.txt_reason.Disabled = false;
                    break;
            }
        }

        #region 申请修改
        /// <summary>
        /// 申请修改 增加两条记录
        /// </summary>
        private void PostFeeModify()
        {
            // Receives the result of InsertApplyModify. The workflow and message steps below run
            // only when it is exactly 1.
            int iCount = 0;

            strOldVal = this.h_old.Value.Trim();
            strNewVal = this.h_new.Value.Trim();
            // Shared by the old and new records so the pair can be linked, while each record still
            // gets its own GID.
            string GroupID = Guid.NewGuid().ToString();

            IList<FeeModifyEntity> objFeeModifyList = new List<FeeModifyEntity>();

            // The JSON is deserialized and only the first JsonFeeEntities element is used. An
            // empty list throws ArgumentOutOfRangeException before anything is stored.
            JsonFeeGroupEntity tempOldFeeGroup = GetPostEntity(strOldVal);
            List<JsonFeeEntity> tempOldFeeEntityList = new List<JsonFeeEntity>();
            tempOldFeeEntityList = tempOldFeeGroup.JsonFeeEntities;

            FeeModifyEntity modifyOldEntity = new FeeModifyEntity();
            modifyOldEntity.GID = Guid.NewGuid().ToString();
            modifyOldEntity.FeeID = tempOldFeeEntityList[0].fee1;
            // Text fields whose value is the literal string "null" in any case, after trimming,
            // become empty; for example " NULL " becomes "". A field that is actually null makes
            // Trim throw. The numeric-looking fields fee6 to fee12 and fee14 are copied unchanged.
            modifyOldEntity.FeeName = tempOldFeeEntityList[0].fee3.Trim().ToLower().Equals("null") ? "" : tempOldFeeEntityList[0].fee3;
            // Read from the hidden h_type input. If the page was opened without "type", this is
            // empty and int.Parse throws.
            modifyOldEntity.Type = int.Parse(this.h_type.Value.Trim());
            // ApplyType 1 marks this record as the snapshot before the change. The matching record
            // built below uses 2 for the requested values. Both start with ApplyStatus 1.
            modifyOldEntity.ApplyType = 1;
            modifyOldEntity.Reason = this.h_reason.Value.Trim();
            modifyOldEntity.BSNO = this.h_bsno.Value.Trim();
            modifyOldEntity.CustomerName = tempOldFeeEntityList[0].fee4.Trim().ToLower().Equals("null") ? "" : tempOldFeeEntityList[0].fee4;
            modifyOldEntity.Unit = tempOldFeeEntityList[0].fee5.Trim().ToLower().Equals("null") ? "" : tempOldFeeEntityList[0].fee5;
            modifyOldEntity.UnitPrice = tempOldFeeEntityList[0].fee6;
            modifyOldEntity.Quantity = tempOldFeeEntityList[0].fee7;
            modifyOldEntity.Amount = tempOldFeeEntityList[0].fee9;
            modifyOldEntity.Currency = tempOldFeeEntityList[0].fee10;
            modifyOldEntity.FRT = tempOldFeeEntityList[0].fee12;
            modifyOldEntity.CommissionRate = tempOldFeeEntityList[0].fee8;
            modifyOldEntity.ExchangeRate = tempOldFeeEntityList[0].fee11;
            modifyOldEntity.IsAdvancePay = tempOldFeeEntityList[0].fee14;
            modifyOldEntity.ApplyUser = strUserID;
            modifyOldEntity.ApplyStatus = 1;
            modifyOldEntity.Remark = tempOldFeeEntityList[0].fee13.Trim().ToLower().Equals("null") ? "" : tempOldFeeEntityList[0].fee13;
            modifyOldEntity.GroupID = GroupID;
            objFeeModifyList.Add(modifyOldEntity);

            // The requested values are built the same way as the old snapshot, field for field, so
            // the stored pair can be compared directly.
            JsonFeeGroupEntity tempNewFeeGroup = GetPostEntity(strNewVal);
            List<JsonFeeEntity> tempNewFeeEntityList = new List<JsonFeeEntity>();
            tempNewFeeEntityList = tempNewFeeGroup.JsonFeeEntities;

            FeeModifyEntity modifyNewEntity = new FeeModifyEntity();
            modifyNewEntity.GID = Guid.NewGuid().ToString();
            modifyNewEntity.FeeID = tempNewFeeEntityList[0].fee1;
            modifyNewEntity.FeeName = tempNewFeeEntityList[0].fee3.Trim().ToLower().Equals("null") ? "" : tempNewFeeEntityList[0].fee3;
            modifyNewEntity.Type = int.Parse(this.h_type.Value.Trim());
            modifyNewEntity.ApplyType = 2;
            modifyNewEntity.Reason = this.h_reason.Value.Trim();
            modifyNewEntity.BSNO = this.h_bsno.Value.Trim();
            modifyNewEntity.CustomerName = tempNewFeeEntityList[0].fee4.Trim().ToLower().Equals("null") ? "" : tempNewFeeEntityList[0].fee4;
            modifyNewEntity.Unit = tempNewFeeEntityList[0].fee5.Trim().ToLower().Equals("null") ? "" : tempNewFeeEntityList[0].fee5;
            modifyNewEntity.UnitPrice = tempNewFeeEntityList[0].fee6;
            modifyNewEntity.Quantity = tempNewFeeEntityList[0].fee7;
            modifyNewEntity.Amount = tempNewFeeEntityList[0].fee9;
            modifyNewEntity.Currency = tempNewFeeEntityList[0].fee10;
            modifyNewEntity.FRT = tempNewFeeEntityList[0].fee12;
            modifyNewEntity.CommissionRate = tempNewFeeEntityList[0].fee8;
            modifyNewEntity.ExchangeRate = tempNewFeeEntityList[0].fee11;
            modifyNewEntity.IsAdvancePay = tempNewFeeEntityList[0].fee14;
            modifyNewEntity.ApplyUser = strUserID;
            modifyNewEntity.ApplyStatus = 1;
            modifyNewEntity.Remark = tempNewFeeEntityList[0].fee13.Trim().ToLower().Equals("null") ? "" : tempNewFeeEntityList[0].fee13;
            modifyNewEntity.GroupID = GroupID;
            objFeeModifyList.Add(modifyNewEntity);


            FeeModifyDA modifyDA = new FeeModifyDA();
            // Both records are passed in one call.
            iCount = modifyDA.InsertApplyModify(objFeeModifyList);

            IList<MessageEntity> objMessageList = new List<MessageEntity>();
            MessageDA messageDA = new MessageDA();
            // Only a result of exactly 1 moves on. Any other count skips the workflow setup and
            // leaves the form enabled.
            if (iCount == 1)
            {
                //获取审核流程
                //获取审核流程节点
                //生成待处理
                WorkFlowHelper workFlowHelper = new WorkFlowHelper();
                WorkFlowEntity workFlowEntity = new WorkFlowEntity();

                // Each oplb maps to its own fee-modify audit workflow for the current company.
                if (stroplb == "op_Seae")
                {
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FEEMODIFYAUDIT, strCompanyID);
                }
                else if (stroplb == "op_Zenmerio")
                {
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioFEEMODIFYAUDIT, strCompanyID);
                }
                else if (stroplb == "wms_out")
                {
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.WmsOutFEEMODIFYAUDIT, strCompanyID);
                }
                else if (stroplb == "op_Brinolor")
                {
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.SEANFEEMODIFYAUDIT, strCompanyID);
                }

                if (workFlowEntity != null)
                {
                    WorkFlowDoEntity workDoEntity = null;
                    WorkFlowDoDA doDA = new WorkFlowDoDA();

                    // Looks for an existing pending row for this workflow, keyed by the fee id
                    // from the old snapshot.
                    workDoEntity = doDA.GetSigleWorkFlowDoByBillNO(workFlowEntity.GID, modifyOldEntity.FeeID);
                    IList<WorkFlowDoEntity> workFlowDoEntityList = new List<WorkFlowDoEntity>();

                    // With no existing row, a pending row is created for step 1. Later steps are
                    // created by the workflow helper when an auditor approves.
                    if (workDoEntity == null)
                    {
                        if (workDoEntity == null || workDoEntity.GID == null)
                        {
                            // Every step numbered 1 gets one pending row and one message, so a
                            // workflow with two step-1 definitions produces two of each. In this
                            // branch the auditor is copied from the step as-is.
                            foreach (WorkFlowStepEntity tempStepEntity in workFlowEntity.WorkFlowSteps)
                            {
                                WorkFlowStepEntity stepEntity = tempStepEntity;
                                if (stepEntity.StepNO == 1)
                                {
                                    //生成待处理数据
                                    WorkFlowDoEntity tempWorkDoEntity = new WorkFlowDoEntity();
                                    tempWorkDoEntity.GID = Guid.NewGuid().ToString();
                                    tempWorkDoEntity.WorkFlowID = workFlowEntity.GID;
                                    tempWorkDoEntity.StepID = stepEntity.GID;
                                    tempWorkDoEntity.StepNO = stepEntity.StepNO;
                                    tempWorkDoEntity.Auditor = stepEntity.Auditor;
                                    tempWorkDoEntity.BillNO = modifyOldEntity.FeeID;
                                    tempWorkDoEntity.IsFinish = false;
                                    tempWorkDoEntity.Applicant = strUserID;
                                    workFlowDoEntityList.Add(tempWorkDoEntity);

                                    MessageEntity entity = new MessageEntity();
                                    entity.GID = Guid.NewGuid().ToString();
                                    entity.Name = "FeeModify";
                                    entity.IsRead = false;
                                    entity.ReadCount = 0;
                                    entity.TaskID = modifyOldEntity.FeeID;
                                    entity.Receiver = stepEntity.Auditor;
                                    // The task link carries oplb so the audit page resolves the
                                    // same workflow family.
                                    entity.TaskUrl = "auditprocess/feeaudit.aspx?oplb=" + stroplb;
                                    entity.Type = messageDA.GetMessageType(MessageType.FEEMODIFY);
                                    entity.RecvType = 2;

                                    // The message text depends on oplb. An unmatched oplb leaves
                                    // Description and MessageContent unset.
                                    if (stroplb == "op_Seae")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交 [海运出口应收应付费用申请修改] 待审核信息";
                                    }
                                    else if (stroplb == "op_Brinolor")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交  [内贸海运应收应付费用申请修改] 带审核信息";
                                    }
                                    else if (stroplb == "op_Zenmerio")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交 [海运进口应收应付费用申请修改] 待审核信息";
                                    }
                                    else if (stroplb == "wms_out")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交 [仓储费申请修改] 待审核信息";
                                    }

                                    objMessageList.Add(entity);
                                }
                            }

                            // Messages are created only when the pending rows were inserted and
                            // InsertWorkFlowDo returned exactly 1.
                            if (workFlowDoEntityList.Count > 0)
                            {
                                int iWFDoCount = doDA.InsertWorkFlowDo(workFlowDoEntityList);

                                if (iWFDoCount == 1)
                                {
                                    if (objMessageList.Count > 0)
                                    {
                                        messageDA.CreateMessage(MessageType.FEEMODIFY, objMessageList);
                                    }
                                }
                            }

                            // Cancels the fee-audit workflow for the fee and then sets the fee's
                            // audit status to 1. Both run even when no step-1 row was created.
                            ExcuteCancelWorkFlow(modifyOldEntity.FeeID);

                            FeeDA feeDA = new FeeDA();
                            feeDA.UpdateFeeAuditStatus(modifyOldEntity.FeeID, 1);
                        }

                    }
                    else
                    {
                        // A row was found. New rows are created only when that row has no GID. A
                        // found row with a GID creates nothing, but the form is still locked
                        // below.
                        if (workDoEntity.GID == null)
                        {
                            foreach (WorkFlowStepEntity tempStepEntity in workFlowEntity.WorkFlowSteps)
                            {
                                WorkFlowStepEntity stepEntity = tempStepEntity;
                                if (stepEntity.StepNO == 1)
                                {
                                    //生成待处理数据
                                    WorkFlowDoEntity tempWorkDoEntity = new WorkFlowDoEntity();
                                    tempWorkDoEntity.GID = Guid.NewGuid().ToString();
                                    tempWorkDoEntity.WorkFlowID = workFlowEntity.GID;
                                    tempWorkDoEntity.StepID = stepEntity.GID;
                                    tempWorkDoEntity.StepNO = stepEntity.StepNO;
                                    // A step with no Auditor falls back to its DefaultAuditor for
                                    // the pending row.
                                    tempWorkDoEntity.Auditor = (stepEntity.Auditor == null) ? stepEntity.DefaultAuditor : stepEntity.Auditor;
                                    // Fields left empty in the other branch are set to explicit
                                    // blanks and zero here.
                                    tempWorkDoEntity.FeeID = "";
                                    tempWorkDoEntity.BSNO = "";
                                    tempWorkDoEntity.FeeStatus = 0;
                                    tempWorkDoEntity.DoQuerySql = "";
                                    tempWorkDoEntity.BillNO = modifyOldEntity.FeeID;
                                    tempWorkDoEntity.IsFinish = false;
                                    tempWorkDoEntity.Applicant = strUserID;
                                    workFlowDoEntityList.Add(tempWorkDoEntity);

                                    MessageEntity entity = new MessageEntity();
                                    entity.GID = Guid.NewGuid().ToString();
                                    entity.Name = "FeeModify";
                                    entity.IsRead = false;
                                    entity.ReadCount = 0;
                                    entity.TaskID = modifyOldEntity.FeeID;
                                    entity.Receiver = stepEntity.Auditor;
                                    entity.TaskUrl = "auditprocess/feeaudit.aspx?oplb=" + stroplb;
                                    entity.Type = messageDA.GetMessageType(MessageType.FEEMODIFY);
                                    entity.RecvType = 2;
                                    if (stroplb == "op_Seae")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交 [海运出口应收应付费用申请修改] 待审核信息";
                                    }
                                    else if (stroplb == "op_Zenmerio")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交 [海运进口应收应付费用申请修改] 待审核信息";
                                    }
                                    else if (stroplb == "op_Brinolor")
                                    {
                                        entity.Description = "费用申请更改审核通知";
                                        entity.MessageContent = strShowName + " 提示 [内贸海运应收应付费用申请修改]  待审核信息";
                                    }
                                    else if (stroplb == "wms_out")
                                    {
                                        entity.Description = "费用申请修改审核通知";
                                        entity.MessageContent = strShowName + " 提交 [仓储费申请修改] 待审核信息";
                                    }

                                    objMessageList.Add(entity);
                                }
                            }

                            // In this branch the fee-audit cancellation runs before the new
                            // pending rows are inserted. The audit status update still comes last.
                            ExcuteCancelWorkFlow(modifyOldEntity.FeeID);

                            if (workFlowDoEntityList.Count > 0)
                            {
                                int iWFDoCount = doDA.InsertWorkFlowDo(workFlowDoEntityList);

                                if (iWFDoCount == 1)
                                {
                                    if (objMessageList.Count > 0)
                                    {
                                        messageDA.CreateMessage(MessageType.FEEMODIFY, objMessageList);
                                    }
                                }
                            }
                            FeeDA feeDA = new FeeDA();
                            feeDA.UpdateFeeAuditStatus(modifyOldEntity.FeeID, 1);
                        }
                    }
                }

                // Locks the form once the records are stored, whether or not a workflow was found,
                // and sets applystate "1".
                this.btn_save.Disabled = true;
                this.txt_reason.Disabled = true;
                this.btn_cancel.Value = "退出";
                this.h_applystate.Value = "1";
            }
        }
        /// <summary>
        /// 执行作废工作流
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <returns></returns>
        private int ExcuteCancelWorkFlow(string tempFeeID)
        {
            // Cancels the ordinary fee-audit workflow, not the modify workflow, for the given fee.
            // wms_out has no mapping here. The FeeDo records for the fee are loaded up front
            // because the workflow helper's reject call takes them.
            int iCount = 0;

            FeeDoDA feeDoDA = new FeeDoDA();
            IList<FeeDoEntity> feeDoList = new List<FeeDoEntity>();
            feeDoList = feeDoDA.GetFeeDoByBillNO(tempFeeID);

            WorkFlowHelper workFlowHelper = new WorkFlowHelper();
            WorkFlowEntity workFlowEntity = new WorkFlowEntity();

            if (stroplb == "op_Seae")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FEEAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Brinolor")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeOpBrinolorRecvPayAudit, strCompanyID);
            }
            else if (stroplb == "op_Zenmerio")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, strCompanyID);
            }

            if (workFlowEntity != null)
            {
                IList<WorkFlowDoEntity> tempWorkFlowDoList = new List<WorkFlowDoEntity>();
                WorkFlowDoDA doda = new WorkFlowDoDA();

                // Gets every workflow row recorded for this fee under the fee-audit workflow.
                tempWorkFlowDoList = doda.GetAllWorkFlowDoByBillNO(workFlowEntity.GID, tempFeeID);

                //如果表记录存在
                if (tempWorkFlowDoList.Count > 0)
                {
                    int rejectNum = 0;
                    // Each row is marked finished and deleted, with the current user and the row's
                    // own step recorded as the deletion point, and then passed to the helper's
                    // reject. The break ends the loop after the first row.
                    foreach (WorkFlowDoEntity tempWorkFlowDoEntity in tempWorkFlowDoList)
                    {
                        //获取正在处理中的工作流信息
                        tempWorkFlowDoEntity.IsFinish = true;
                        tempWorkFlowDoEntity.IsDelete = true;
                        tempWorkFlowDoEntity.DeleteStep = tempWorkFlowDoEntity.StepID;
                        tempWorkFlowDoEntity.DeleteOperator = strUserID;
                        tempWorkFlowDoEntity.DeleteStepNO = tempWorkFlowDoEntity.StepNO;
                        tempWorkFlowDoEntity.IsFinish = true;
                        tempWorkFlowDoEntity.Applicant = strUserID;

                        int iWorkFlowReject = 0;
                        if (stroplb == "op_Seae")
                        {
                            iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.FEEAUDIT, feeDoList, tempFeeID, strCompanyID);
                        }
                        else if (stroplb == "op_Zenmerio")
                        {
                            iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.ZenmerioFEEAUDIT, feeDoList, tempFeeID, strCompanyID);
                        }

                        else if (stroplb == "op_Brinolor")
                        {
                            iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.FeeOpBrinolorRecvPayAudit, feeDoList, tempFeeID, strCompanyID);
                        }
                        break;
                    }

                    // When rows were found, the method returns -3. When no workflow or no rows
                    // were found, it returns 0.
                    if (rejectNum == 0)
                    {
                        iCount = -3;
                    }

                }

            }
            return iCount;
        }
        #endregion

        #region 申请修改审核 新架构适用
        /// <summary>
        /// 申请退回
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempUserID"></param>
        private void AuditRejectFeeModify(string tempFeeID, string tempUserID)
        {
            // Result codes: 1 means the workflow and the request were both rejected, -2 means the
            // workflow reject did not return 1, and -3 means ApplyModifyReject did not return 1.
            // Only a result of 1 locks the buttons.
            int iCount = 0;

            FeeDoDA feeDoDA = new FeeDoDA();
            IList<FeeDoEntity> feeDoList = new List<FeeDoEntity>();
            feeDoList = feeDoDA.GetFeeDoByBillNO(tempFeeID);

            WorkFlowHelper workFlowHelper = new WorkFlowHelper();
            WorkFlowEntity workFlowEntity = new WorkFlowEntity();

            if (stroplb == "op_Seae")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FEEMODIFYAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Zenmerio")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioFEEMODIFYAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Brinolor")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.SEANFEEMODIFYAUDIT, strCompanyID);
            }
            else if (stroplb == "wms_out")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.WmsOutFEEMODIFYAUDIT, strCompanyID);
            }

            if (workFlowEntity != null)
            {
                IList<WorkFlowDoEntity> tempWorkFlowDoList = new List<WorkFlowDoEntity>();
                WorkFlowDoDA doda = new WorkFlowDoDA();

                // Rows are looked up by the strFeeID field. This is the same value as tempFeeID,
                // which Page_Load passes in from that field.
                tempWorkFlowDoList = doda.GetAllWorkFlowDoByBillNO(workFlowEntity.GID, strFeeID);

                //如果表记录存在
                if (tempWorkFlowDoList.Count > 0)
                {
                    foreach (WorkFlowDoEntity tempWorkFlowDoEntity in tempWorkFlowDoList)
                    {
                        // Only rows assigned to the current user are rejected, and there is no
                        // check on IsFinish. With no break, every matching row is processed, and
                        // the last one's outcome decides iCount.
                        if (tempWorkFlowDoEntity.Auditor == strUserID)
                        {
                            //获取正在处理中的工作流信息
                            tempWorkFlowDoEntity.IsFinish = true;
                            tempWorkFlowDoEntity.IsDelete = true;
                            tempWorkFlowDoEntity.DeleteStep = tempWorkFlowDoEntity.StepID;
                            tempWorkFlowDoEntity.DeleteOperator = strUserID;
                            tempWorkFlowDoEntity.DeleteStepNO = tempWorkFlowDoEntity.StepNO;
                            tempWorkFlowDoEntity.IsFinish = true;
                            tempWorkFlowDoEntity.Applicant = strUserID;

                            int iWorkFlowReject = 0;

                            if (stroplb == "op_Seae")
                            {
                                iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.FEEMODIFYAUDIT, feeDoList, tempFeeID, strCompanyID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.ZenmerioFEEMODIFYAUDIT, feeDoList, tempFeeID, strCompanyID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.SEANFEEMODIFYAUDIT, feeDoList, tempFeeID, strCompanyID);
                            }
                            else if (stroplb == "wms_out")
                            {
                                iWorkFlowReject = workFlowHelper.DoWorkFlowReject(tempWorkFlowDoEntity, WorkFlowType.WmsOutFEEMODIFYAUDIT, feeDoList, tempFeeID, strCompanyID);
                            }

                            //更新订单状态
                            if (iWorkFlowReject == 1)
                            {
                                FeeModifyDA modifyDa = new FeeModifyDA();
                                int iReject = modifyDa.ApplyModifyReject(tempFeeID, tempUserID);

                                if (iReject == 1)
                                {
                                    iCount = 1;
                                }
                                else
                                {
                                    iCount = -3;
                                }
                            }
                            else
                            {
                                iCount = -2;
                            }

                        }
                    }
                }
            }


            if (iCount == 1)
            {
                this.btn_auditpass.Disabled = true;
                this.btn_auditreject.Disabled = true;
                this.txt_reason.Disabled = true;
            }

            // h_do is reset to "0" so that the next postback triggers no action.
            this.h_do.Value = "0";
        }


        /// <summary>
        /// 申请批准
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempUserID"></param>
        private void AuditPassFeeModify(string tempFeeID, string tempUserID)
        {
            // Result codes: 1 is a successful step, -3 is a row that is not the current user's, -4
            // is a row of the user's that is already finished, -5 means ApplyModifyPass failed on
            // the last step, and -6 means DoWorkFlowStep failed. iMessage ensures the applicant is
            // notified at most once.
            int iCount = 0;
            int iMessage = 0;

            IList<MessageEntity> messageList = new List<MessageEntity>();
            MessageDA messageda = new MessageDA();
            //分析流程
            WorkFlowHelper workFlowHelper = new WorkFlowHelper();
            WorkFlowEntity workFlowEntity = new WorkFlowEntity();

            if (stroplb == "op_Seae")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FEEMODIFYAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Zenmerio")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioFEEMODIFYAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Brinolor")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.SEANFEEMODIFYAUDIT, strCompanyID);
            }
            else if (stroplb == "wms_out")
            {
                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.WmsOutFEEMODIFYAUDIT, strCompanyID);
            }
            if (workFlowEntity != null)
            {
                IList<WorkFlowDoEntity> tempWorkFlowDoList = new List<WorkFlowDoEntity>();
                WorkFlowDoDA doda = new WorkFlowDoDA();

                tempWorkFlowDoList = doda.GetAllWorkFlowDoByBillNO(workFlowEntity.GID, tempFeeID);

                //如果表记录存在
                if (tempWorkFlowDoList.Count > 0)
                {
                    foreach (WorkFlowDoEntity tempWorkFlowDoEntity in tempWorkFlowDoList)
                    {
                        // Rows belonging to other auditors set -3, and the loop continues. The
                        // first unfinished row of the current user is processed, and then the loop
                        // breaks. Example: [other, user-unfinished] ends as 1 on success.
                        // [user-finished, other] ends as -3.
                        if (tempWorkFlowDoEntity.Auditor == strUserID)
                        {
                            if (tempWorkFlowDoEntity.IsFinish == false)
                            {
                                //处理工作流
                                iCount = workFlowHelper.DoWorkFlowStep(tempWorkFlowDoEntity, workFlowEntity);

                                //判断操作结果：成功
                                if (iCount == 1)
                                {

                                    //判断是否是工作流的最后一步
                                    IList<WorkFlowStepEntity> wfsEntityList = new List<WorkFlowStepEntity>();

                                    // The step definition is matched by StepNO to learn whether
                                    // the approved step is the workflow's last.
                                    foreach (WorkFlowStepEntity wfEntity in workFlowEntity.WorkFlowSteps)
                                    {
                                        if (wfEntity.StepNO == tempWorkFlowDoEntity.StepNO)
                                        {
                                            //如果是最后一步
                                            if (wfEntity.IsLast == true)
                                            {
                                                FeeModifyDA modifyDa = new FeeModifyDA();
                                                // On the last step the change request is applied as
                                                // passed. The applicant of the workflow row receives
                                                // one completion message.
                                                int iAccept = modifyDa.ApplyModifyPass(strFeeID, strUserID);

                                                if (iAccept != 1)
                                                {
                                                    iCount = -5;
                                                }
                                                else if (iMessage == 0)
                                                {
                                                    MessageEntity entity = new MessageEntity();
                                                    entity.GID = Guid.NewGuid().ToString();
                                                    entity.Name = "FeeModify";
                                                    entity.Description = "费用申请修改审核通知";
                                                    entity.IsRead = false;
                                                    entity.ReadCount = 0;
                                                    entity.MessageContent = strShowName + " 已经批准通过 [应收应付费用申请修改] 申请,所有审核已完成 ";
                                                    entity.TaskID = tempFeeID;
                                                    entity.Receiver = tempWorkFlowDoEntity.Applicant;
                                                    entity.TaskUrl = "shipping/orderlist.aspx?oplb=" + stroplb;
                                                    entity.Type = messageda.GetMessageType(MessageType.FEEMODIFY);
                                                    messageList.Add(entity);
                                                    iMessage++;
                                                }
                                            }
                                            else
                                            {
                                                // When this is not the last step, the rows awaiting
                                                // the next approval are loaded. Each unfinished one
                                                // produces a message to its auditor.
                                                WorkFlowDoDA wfDa = new WorkFlowDoDA();
                                                IList<WorkFlowDoEntity> wfDoEntityList = new List<WorkFlowDoEntity>();

                                                wfDoEntityList = wfDa.GetWorkFlowDoAuditPassForMessage(workFlowEntity.GID, tempFeeID);

                                                if (wfDoEntityList.Count > 0)
                                                {
                                                    foreach (WorkFlowDoEntity tempWfDo in wfDoEntityList)
                                                    {
                                                        if (tempWfDo.IsFinish == false)
                                                        {
                                                            MessageEntity entity = new MessageEntity();
                                                            entity.GID = Guid.NewGuid().ToString();
                                                            entity.Name = "FeeModify";
                                                            entity.Description = "费用申请修改审核通知";
                                                            entity.IsRead = false;
                                                            entity.ReadCount = 0;
                                                            entity.MessageContent = strShowName + " 已经批准通过 [应收应付费用申请修改] 申请,现等待您的审核 ";
                                                            entity.TaskID = tempWfDo.BillNO;
                                                            entity.Receiver = tempWfDo.Auditor;
                                                            entity.TaskUrl = "auditprocess/feeaudit.aspx?oplb=" + stroplb;
                                                            entity.Type = messageda.GetMessageType(MessageType.FEEMODIFY);
                                                            entity.RecvType = 2;
                                                            messageList.Add(entity);

                                                            // The first such row also triggers one progress note
                                                            // to its applicant, sent with RecvType 3 and an
                                                            // empty TaskID.
                                                            if (iMessage == 0)
                                                            {

                                                                //发送消息

                                                                MessageEntity auditEntity = new MessageEntity();
                                                                auditEntity.GID = Guid.NewGuid().ToString();
                                                                auditEntity.Name = "FeeAudit";
                                                                auditEntity.Description = "应收应付待审核通知";
                                                                auditEntity.IsRead = false;
                                                                auditEntity.ReadCount = 0;
                                                                auditEntity.MessageContent = strShowName + " 已经批准通过 [应收应付费用审核] 申请,现等待下一步审核 ";
                                                                auditEntity.TaskID = "";
                                                                auditEntity.Receiver = tempWfDo.Applicant;
                                                                auditEntity.TaskUrl = "shipping/orderlist.aspx?oplb=" + stroplb;
                                                                auditEntity.Type = messageda.GetMessageType(MessageType.FEEAUDIT);
                                                                auditEntity.RecvType = 3;

                                                                messageList.Add(auditEntity);
                                                                iMessage++;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    iCount = -6;
                                }
                                break;

                            }
                            else if (tempWorkFlowDoEntity.IsFinish == true)
                            {
                                iCount = -4;
                            }
                        }
                        else
                        {
                            iCount = -3;
                        }
                    }
                }
            }

            // All queued messages are sent in a single call under the FEEMODIFY type, even though
            // the progress note carries the FEEAUDIT type on its own entity.
            if (messageList.Count > 0)
            {
                messageda.CreateMessage(MessageType.FEEMODIFY, messageList);
            }

            if (iCount == 1)
            {
                this.btn_auditpass.Disabled = true;
                this.btn_auditreject.Disabled = true;
                this.txt_reason.Disabled = true;
            }

            // h_do is reset to "0" so that the next postback repeats no approval.
            this.h_do.Value = "0";
        }

        #endregion

        /// <summary>
        /// 修改项目实体
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        public JsonFeeGroupEntity GetPostEntity(string tempValue)
        {
            // Maps the posted JSON onto JsonFeeGroupEntity with JavaScriptSerializer. Malformed
            // JSON throws. Callers only pass values that are non-empty after trimming.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonFeeGroupEntity tempFeeInfo = serializer.Deserialize<JsonFeeGroupEntity>(tempValue);
            return tempFeeInfo;
        }
    }
}

/*
 * Looks up a company's approval workflow and moves approval records along its steps. FindWorkFlow
 * turns a workflow type into a type number, loads the workflow with its steps and each step's
 * condition, and caches it on the instance. DoWorkFlowStep takes the record for the step just
 * acted on and closes it. It then queues a pending record for the step numbered one higher, or
 * finishes the flow at the last step, and hands both lists to WorkFlowDoDA. DoWorkFlowReject acts
 * only after FindWorkFlow has cached a workflow on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.WorkFlow
{
    /// <summary>
    /// Keeps the first workflow it finds, so a new instance is needed to look up a different type
    /// or company.
    /// </summary>
    public class WorkFlowHelper
    {
        /// <summary>
        /// 工作流实体
        /// </summary>
        private WorkFlowEntity _workFlowEntity;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WorkFlowHelper()
        {

        }

        /// <summary>
        /// 查询工作流
        /// </summary>
        /// <param name="tempWorkFlowType"></param>
        /// <param name="tempCompanyID"></param>
        /// <returns></returns>
        public WorkFlowEntity FindWorkFlow(WorkFlowType tempWorkFlowType, string tempCompanyID)
        {
            // 初始化工作流
            if (this._workFlowEntity == null)
            {
                // This block runs only when nothing is cached. Once a workflow is stored, later
                // calls return it whatever type or company they pass.
                WorkFlowDA workFlowDA = new WorkFlowDA();
                // Each listed type maps to a fixed type number. A type not listed keeps 0 and is
                // still passed to the lookup.
                int TypeNO = 0;
                switch (tempWorkFlowType)
                {
                    case WorkFlowType.FEEAUDIT:
                        TypeNO = 1;
                        break;
                    case WorkFlowType.PAYSETTLEAUDIT:
                        TypeNO = 2;
                        break;
                    case WorkFlowType.FEEMODIFYAUDIT:
                        TypeNO = 3;
                        break;
                    case WorkFlowType.ZenmerioFEEAUDIT:
                        TypeNO = 11;
                        break;
                    case WorkFlowType.ZenmerioPAYSETTLEAUDIT:
                        TypeNO = 12;
                        break;
                    case WorkFlowType.ZenmerioFEEMODIFYAUDIT:
                        TypeNO = 13;
                        break;
                    case WorkFlowType.WmsOutFEEAUDIT:
                        TypeNO = 21;
                        break;
                    case WorkFlowType.WmsOutPAYSETTLEAUDIT:
                        TypeNO = 22;
                        break;
                    case WorkFlowType.WmsOutFEEMODIFYAUDIT:
                        TypeNO = 23;
                        break;
                    case WorkFlowType.PritevikPAYSETTLEAUDIT:
                        TypeNO = 61;
                        break;
                    //货代物流应付确认
                    case WorkFlowType.tValreRelPAYSETTLEAUDIT: 
                        TypeNO = 51;
                        break;
                    case WorkFlowType.FeeOpBrinolorRecvPayAudit:
                        TypeNO = 72;
                        break;
                    case WorkFlowType.FeeOpBrinolorSettleAudit:
                        TypeNO = 71;
                        break;
                    case WorkFlowType.SEANFEEMODIFYAUDIT:
                        TypeNO = 73;
                        break;
                    case WorkFlowType.FeeSeaAllPaySettleAudit:
                        TypeNO = 74;
                        break;
                    case WorkFlowType.APPLYFEEAUDIT:
                        TypeNO = 101;
                        break;
                    case WorkFlowType.APPLYPAYSETTLEAUDIT:  //付费申请
                        TypeNO = 102;
                        break;
                    case WorkFlowType.APPLYFEEMODIFYAUDIT:
                        TypeNO = 103;
                        break;
                    case WorkFlowType.BULKFEEAUDIT:   //驳载申请
                        TypeNO = 104;
                        break;
                    case WorkFlowType.BULKPAYSETTLEAUDIT:
                        TypeNO = 105;
                        break; ;
                    case WorkFlowType.BULKFEEMODIFYAUDIT:
                        TypeNO = 106;
                        break;
                    case WorkFlowType.FeeOpOtherRecvPayAudit:
                        TypeNO = 82;
                        break;
                }
                try
                {
                    // A null result from the lookup throws on the next line and lands in the
                    // catch, which returns null.
                    this._workFlowEntity = workFlowDA.GetSingleWorkFlowByTypeNo(TypeNO, tempCompanyID);
                    // Steps are loaded only when the lookup did not already supply them.
                    if (_workFlowEntity.WorkFlowSteps == null)
                    {
                        WorkFlowStepDA _WorkFlowStepDA = new WorkFlowStepDA();
                        // A workflow without a GID counts as not found. The cache is cleared and
                        // null is returned, so the next call queries again.
                        if (_workFlowEntity.GID != null)
                        {
                            _workFlowEntity.WorkFlowSteps = _WorkFlowStepDA.GetWorkFlowSteps(_workFlowEntity.GID);
                            for (int i = 0; i < _workFlowEntity.WorkFlowSteps.Count; i++)
                            {
                                // Only steps with a ConditionID get their condition loaded here.
                                if (_workFlowEntity.WorkFlowSteps[i].ConditionID != null)
                                {
                                    WorkFlowConditionDA _WorkFlowConditionDA = new WorkFlowConditionDA();
                                    _workFlowEntity.WorkFlowSteps[i].WorkFlowCondition = _WorkFlowConditionDA.GetWorkFlowCondition(_workFlowEntity.WorkFlowSteps[i].ConditionID);
                                }
                            }
                        }
                        else
                        {
                            this._workFlowEntity = null;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure while loading returns null and leaves nothing cached, so a later
                    // call retries.
                    this._workFlowEntity = null;
                    return this._workFlowEntity;
                }
            }
            return this._workFlowEntity;
        }

        /// <summary>
        /// 执行工作流
        /// </summary>
        /// <param name="tempWorkFlowDoEntity"></param>
        /// <param name="workFlowEntity"></param>
        /// <returns></returns>
        public int DoWorkFlowStep(WorkFlowDoEntity tempWorkFlowDoEntity, WorkFlowEntity workFlowEntity)
        {
            // Stays 0 when the workflow is null, when no step matches the record's StepID, or when
            // no step has the next step number.
            int IntResult = 0;
            if (workFlowEntity != null)
            {
                WorkFlowDA _WorkFlowDA = new WorkFlowDA();
                WorkFlowDoDA _WorkFlowDoDA = new WorkFlowDoDA();
                IList<WorkFlowDoEntity> _WorkFlowDoUpdates = new List<WorkFlowDoEntity>();
                IList<WorkFlowDoEntity> _WorkFlowDoInserts = new List<WorkFlowDoEntity>();
                int NextStepNO = 0;
                bool IsFinishWork = false;
                foreach (WorkFlowStepEntity tempWorkStepFlow in workFlowEntity.WorkFlowSteps)
                {
                    // The current step is the one whose GID equals the record's StepID.
                    if (tempWorkStepFlow.GID == tempWorkFlowDoEntity.StepID)
                    {
                        //如果是最后一步的话，直接返回业务表
                        if (tempWorkStepFlow.IsLast)
                        {
                            // At the last step the record is marked finished and written at once
                            // with the finish flag set. No new record is queued.
                            IsFinishWork = true;
                            tempWorkFlowDoEntity.IsFinish = true;
                            _WorkFlowDoUpdates.Add(tempWorkFlowDoEntity);
                            IntResult = _WorkFlowDoDA.UpdateWorkFlowDoStep(_WorkFlowDoUpdates, _WorkFlowDoInserts, IsFinishWork, workFlowEntity.WorkFlowSteps);
                        }
                        else
                        {
                            // The next step is found by number, not by list order: StepNO 2 leads
                            // to the step with StepNO 3. Every step with that number gets its own
                            // queued record.
                            NextStepNO = tempWorkStepFlow.StepNO + 1;
                            foreach (WorkFlowStepEntity tempNextWorkStepFlow in workFlowEntity.WorkFlowSteps)
                            {
                                if (tempNextWorkStepFlow.StepNO == NextStepNO)
                                {
                                    //不是一级部门
                                    if (!tempNextWorkStepFlow.IsDepartment)
                                    {
                                        // The record just acted on is closed. The new open record
                                        // copies its bill, business, fee, query and applicant data
                                        // but takes the next step's GID, number and auditor.
                                        tempWorkFlowDoEntity.IsFinish = true;

                                        WorkFlowDoEntity _WorkFlowDoTemp = new WorkFlowDoEntity();
                                        _WorkFlowDoTemp.GID = Guid.NewGuid().ToString();
                                        _WorkFlowDoTemp.BillNO = tempWorkFlowDoEntity.BillNO;
                                        _WorkFlowDoTemp.WorkFlowID = tempWorkFlowDoEntity.WorkFlowID;
                                        _WorkFlowDoTemp.StepID = tempNextWorkStepFlow.GID;
                                        _WorkFlowDoTemp.StepNO = tempNextWorkStepFlow.StepNO;
                                        _WorkFlowDoTemp.Auditor = tempNextWorkStepFlow.Auditor;
                                        _WorkFlowDoTemp.BSNO = tempWorkFlowDoEntity.BSNO;
                                        _WorkFlowDoTemp.FeeID = tempWorkFlowDoEntity.FeeID;
                                        _WorkFlowDoTemp.FeeStatus = tempWorkFlowDoEntity.FeeStatus;
                                        _WorkFlowDoTemp.DoQuerySql = tempWorkFlowDoEntity.DoQuerySql;
                                        _WorkFlowDoTemp.IsFinish = false;
                                        _WorkFlowDoTemp.Applicant = tempWorkFlowDoEntity.Applicant;
                                        // The current record goes into the update list and the new
                                        // one into the insert list, and both are written together
                                        // after the loop.
                                        _WorkFlowDoUpdates.Add(tempWorkFlowDoEntity);
                                        _WorkFlowDoInserts.Add(_WorkFlowDoTemp);
                                    }
                                    else
                                    {
                                        // This branch reads the current step's department and the
                                        // next auditor's department, then closes and queues
                                        // records the same way as the branch above.
                                        string tempDepartment = tempWorkStepFlow.DepartmentID == null ? "" : tempWorkStepFlow.DepartmentID;
                                        if (tempDepartment.Trim() != null)
                                        {
                                            SysDeptDA sysDept = new SysDeptDA();
                                            String UserDeptID = sysDept.GetDepartmentIdByUser(tempNextWorkStepFlow.Auditor);
                                            if (UserDeptID.Trim().Equals(tempDepartment) && tempDepartment != "")
                                            {
                                            }
                                        }

                                        tempWorkFlowDoEntity.IsFinish = true;

                                        WorkFlowDoEntity _WorkFlowDoTemp = new WorkFlowDoEntity();
                                        _WorkFlowDoTemp.GID = Guid.NewGuid().ToString();
                                        _WorkFlowDoTemp.BillNO = tempWorkFlowDoEntity.BillNO;
                                        _WorkFlowDoTemp.WorkFlowID = tempWorkFlowDoEntity.WorkFlowID;
                                        _WorkFlowDoTemp.StepID = tempNextWorkStepFlow.GID;
                                        _WorkFlowDoTemp.StepNO = tempNextWorkStepFlow.StepNO;
                                        _WorkFlowDoTemp.Auditor = tempNextWorkStepFlow.Auditor;
                                        _WorkFlowDoTemp.BSNO = tempWorkFlowDoEntity.BSNO;
                                        _WorkFlowDoTemp.FeeID = tempWorkFlowDoEntity.FeeID;
                                        _WorkFlowDoTemp.FeeStatus = tempWorkFlowDoEntity.FeeStatus;
                                        _WorkFlowDoTemp.DoQuerySql = tempWorkFlowDoEntity.DoQuerySql;
                                        _WorkFlowDoTemp.IsFinish = false;
                                        _WorkFlowDoTemp.Applicant = tempWorkFlowDoEntity.Applicant;

                                        _WorkFlowDoUpdates.Add(tempWorkFlowDoEntity);
                                        _WorkFlowDoInserts.Add(_WorkFlowDoTemp);
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs whenever any record was collected, including after the last-step write
                // above. It passes false as the finish flag, and its result replaces IntResult.
                if (!(_WorkFlowDoUpdates.Count < 1))
                {
                    IntResult = _WorkFlowDoDA.UpdateWorkFlowDoStep(_WorkFlowDoUpdates, _WorkFlowDoInserts, false, workFlowEntity.WorkFlowSteps);
                }
            }
            return IntResult;
        }

        /// <summary>
        /// 驳回工作流
        /// </summary>
        /// <param name="workFlowDoEntity"></param>
        /// <param name="workFlowType"></param>
        /// <param name="feeDoEntities"></param>
        /// <param name="tempBillNO"></param>
        /// <param name="tempCompanyID"></param>
        /// <returns></returns>
        public int DoWorkFlowReject(WorkFlowDoEntity workFlowDoEntity, WorkFlowType workFlowType, IList<FeeDoEntity> feeDoEntities, string tempBillNO, string tempCompanyID)
        {
            int IntResult = 0;
            // Rejecting needs a workflow cached by FindWorkFlow on this instance. Otherwise
            // nothing is done and 0 is returned. The rejection itself, including the fee records,
            // is carried out by ExcuteRejectWorkFlowDo.
            if (this._workFlowEntity != null)
            {
                WorkFlowDA _WorkFlowDA = new WorkFlowDA();
                WorkFlowDoDA _WorkFlowDoDA = new WorkFlowDoDA();
                IntResult = _WorkFlowDoDA.ExcuteRejectWorkFlowDo(workFlowDoEntity, workFlowType, feeDoEntities, tempBillNO, tempCompanyID);
            }
            return IntResult;
        }
    }
}

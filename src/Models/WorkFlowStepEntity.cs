/*
 * Describes one step of a workflow as plain properties over private fields. It covers the step's
 * identity and position, who audits it, an optional condition, department and parallel flags, and
 * who created and last changed it. The class runs no logic of its own, so no property checks,
 * fills or updates another. For example, IsLast is stored apart from StepNO, and ConditionID is
 * stored apart from the WorkFlowCondition object.
 */
using System;

namespace CalbeRo.Models
{
  public class WorkFlowStepEntity
    {
        private string _gid;
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _workflow_id;
        public string WorkFlowID
        {
            get { return _workflow_id; }
            set { _workflow_id = value; }
        }
        /// <summary>
        /// StepNO is 0 when unset. Nothing here keeps step numbers unique or in order within a
        /// workflow.
        /// </summary>
        private int _step_no;
        public int StepNO
        {
            get { return _step_no; }
            set { _step_no = value; }
        }
        /// <summary>
        /// DefaultAuditor and Auditor are separate fields, so setting one leaves the other
        /// unchanged, and both stay null until assigned.
        /// </summary>
        private string _default_auditor;
        public string DefaultAuditor
        {
            get { return _default_auditor; }
            set { _default_auditor = value; }
        }
        private string _auditor;
        public string Auditor
        {
            get { return _auditor; }
            set { _auditor = value; }
        }
        /// <summary>
        /// Setting ConditionID does not load or replace WorkFlowCondition, and assigning
        /// WorkFlowCondition does not update ConditionID.
        /// </summary>
        private string _condition_id;
        public string ConditionID
        {
            get { return _condition_id; }
            set { _condition_id = value; }
        }
        /// <summary>
        /// IsMust and IsLast are false unless they are set.
        /// </summary>
        private bool _is_must;
        public bool IsMust
        {
            get { return _is_must; }
            set { _is_must = value; }
        }
        private bool _is_last;
        public bool IsLast
        {
            get { return _is_last; }
            set { _is_last = value; }
        }
        private string _groupid;
        public string GroupID
        {
            get { return _groupid; }
            set { _groupid = value; }
        }
        private string _create_user;
        public string CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }
        /// <summary>
        /// CreateTime and ModifiedTime stay DateTime.MinValue until assigned, because no setter
        /// stamps the current time.
        /// </summary>
        private DateTime _create_time;
        public DateTime CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }
        private string _modified_user;
        public string ModifiedUser
        {
            get { return _modified_user; }
            set { _modified_user = value; }
        }
        private DateTime _modified_time;
        public DateTime ModifiedTime
        {
            get { return _modified_time; }
            set { _modified_time = value; }
        }
        private string _remark;
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// Null until it is assigned. The setter keeps the given instance itself rather than a
        /// copy.
        /// </summary>
        private WorkFlowConditionEntity _workFlowConditionEntity;
        public WorkFlowConditionEntity WorkFlowCondition
        {
            get { return _workFlowConditionEntity; }
            set { _workFlowConditionEntity = value; }
        }
        /// <summary>
        /// IsDepartment and DepartmentID are independent. DepartmentID keeps whatever was set, even
        /// when IsDepartment is false.
        /// </summary>
        private bool _is_department;
        public bool IsDepartment
        {
            get { return _is_department; }
            set { _is_department = value; }
        }
        /// <summary>
        /// IsParallel is false when unset, and no code here reads it.
        /// </summary>
        private bool _is_parallel;
        public bool IsParallel
        {
            get { return _is_parallel; }
            set { _is_parallel = value; }
        }
        private string _department_id;
        public string DepartmentID
        {
            get { return _department_id; }
            set { _department_id = value; }
        }
    }
}

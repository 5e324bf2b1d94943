using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One audit step done on a fee or business in a work flow (workflow_do).
    /// </summary>
    [Serializable]
    public class WorkFlowDoEntity
    {
        public WorkFlowDoEntity()
        {
        }

        public string Auditor { get; set; }
        public bool IsFinish { get; set; }
        public int StepNO { get; set; }
        public string Applicant { get; set; }
        public string GID { get; set; }
        public string WorkFlowID { get; set; }
        public string StepID { get; set; }
        public string FeeID { get; set; }
        public string BSNO { get; set; }
        public int FeeStatus { get; set; }
        public string DoQuerySql { get; set; }
        public string BillNO { get; set; }
        public bool IsDelete { get; set; }
        public string DeleteStep { get; set; }
        public string DeleteOperator { get; set; }
        public int DeleteStepNO { get; set; }
        public DateTime AuditTime { get; set; }
    }
}

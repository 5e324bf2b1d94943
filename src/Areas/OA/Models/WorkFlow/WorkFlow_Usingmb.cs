/*
 * Pairs a BSNO with a WORKFLOWID and a STEPNO, and adds rejection, finish and delete fields. Every
 * value is a string that starts empty, every property carries [ModelDB], and the constructor
 * points the record at the workflow_using table. Like the other workflow models, it reports
 * WORKFLOWID as its bill-number field.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.WorkFlow
{
    [JsonObject]
    public class WorkFlow_Usingmb : ModelObjectBillBody
    {
        /// <summary>
        /// No property here is marked IsPrimary, so nothing in this class singles out a key column.
        /// </summary>
        private string _BSNO = string.Empty;
        [ModelDB]
        public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
        private string _WORKFLOWID = string.Empty;
        [ModelDB]
        public string WORKFLOWID { get { return _WORKFLOWID; } set { _WORKFLOWID = value; } }
        private string _STEPNO = string.Empty;
        [ModelDB]
        public string STEPNO { get { return _STEPNO; } set { _STEPNO = value; } }
        private string _REJECTOR_ID = string.Empty;
        [ModelDB]
        public string REJECTOR_ID { get { return _REJECTOR_ID; } set { _REJECTOR_ID = value; } }
        private string _REJECT_TIME = string.Empty;
        [ModelDB]
        public string REJECT_TIME { get { return _REJECT_TIME; } set { _REJECT_TIME = value; } }
        /// <summary>
        /// FINISHED and ISDELETE are text flags with no fixed values defined here; a fresh instance
        /// reports both as "".
        /// </summary>
        private string _FINISHED = string.Empty;
        [ModelDB]
        public string FINISHED { get { return _FINISHED; } set { _FINISHED = value; } }
        private string _ISDELETE = string.Empty;
        [ModelDB]
        public string ISDELETE { get { return _ISDELETE; } set { _ISDELETE = value; } }
        private string _DELETEUSER = string.Empty;
        [ModelDB]
        public string DELETEUSER { get { return _DELETEUSER; } set { _DELETEUSER = value; } }
        private string _DELETETIME = string.Empty;
        [ModelDB]
        public string DELETETIME { get { return _DELETETIME; } set { _DELETETIME = value; } }

        public WorkFlow_Usingmb()
        {
            // This table name is lower case, while the other two workflow models use mixed case.
            this.TableName = "workflow_using";
        }
        public override string GetBillNoFieldName()
        {
            return "WORKFLOWID";
        }
    }
}

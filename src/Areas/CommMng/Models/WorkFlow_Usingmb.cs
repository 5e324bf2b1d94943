/*
 * Holds one row of the workflow_using table as a bill-body model. It has nine string properties,
 * and each is backed by a private field that starts as string.Empty and is tagged with
 * ModelDBAttribute. The constructor sets the base TableName. GetBillNoFieldName returns WORKFLOWID
 * as the name of the bill-number field. All values, including times and flags, are kept as text
 * and are not parsed or checked here.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 工作流程使用临时档
    /// </summary>
    [JsonObject]
    public class WorkFlow_Usingmb : HcUtility.Core.ModelObjectBillBody
    {
        /// <summary>
        /// Every backing field in this class starts as string.Empty, so an unset property reads as
        /// empty rather than null. The setter stores whatever it is given, null included.
        /// </summary>
        private string _BSNO = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string BSNO
        {
            get { return this._BSNO; }
            set { this._BSNO = value; }
        }

        private string _WORKFLOWID = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string WORKFLOWID
        {
            get { return this._WORKFLOWID; }
            set { this._WORKFLOWID = value; }
        }

        private string _STEPNO = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string STEPNO
        {
            get { return this._STEPNO; }
            set { this._STEPNO = value; }
        }

        private string _REJECTOR_ID = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string REJECTOR_ID
        {
            get { return this._REJECTOR_ID; }
            set { this._REJECTOR_ID = value; }
        }

        /// <summary>
        /// The time is stored as text and no format is enforced, so any parsing into a date is left
        /// to the code that reads it.
        /// </summary>
        private string _REJECT_TIME = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string REJECT_TIME
        {
            get { return this._REJECT_TIME; }
            set { this._REJECT_TIME = value; }
        }

        private string _FINISHED = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string FINISHED
        {
            get { return this._FINISHED; }
            set { this._FINISHED = value; }
        }

        private string _ISDELETE = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string ISDELETE
        {
            get { return this._ISDELETE; }
            set { this._ISDELETE = value; }
        }

        private string _DELETEUSER = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string DELETEUSER
        {
            get { return this._DELETEUSER; }
            set { this._DELETEUSER = value; }
        }

        private string _DELETETIME = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string DELETETIME
        {
            get { return this._DELETETIME; }
            set { this._DELETETIME = value; }
        }

        /// <summary>
        /// This returns the name of a property, not its value, so renaming WORKFLOWID without
        /// changing this string breaks the match.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "WORKFLOWID";
        }

        /// <summary>
        /// TableName is set on every construction, so a new instance already carries its table name
        /// before any property is assigned.
        /// </summary>
        public WorkFlow_Usingmb()
        {
            base.TableName = "workflow_using";
        }
    }
}

/*
 * Represents one step of a workflow as a bill-body record. Each value is a string backed by a
 * field that starts empty, most properties carry [ModelDB], and the constructor names the table.
 * WORKFLOWID is both a stored property and the name returned by GetBillNoFieldName. STEPNO and
 * ISLAST are text, so an unparsed sort orders "10" before "2".
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.WorkFlow
{
    [JsonObject]
    public class WorkFlowStepmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        /// <summary>
        /// GID is the primary key with ReadWrite access, whereas the stock-take model marks its GID
        /// ReadOnly.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }
        private string _NAME = string.Empty;
        [ModelDB]
        public string NAME { get { return _NAME; } set { _NAME = value; } }
        private string _DESCRIPTION = string.Empty;
        [ModelDB]
        public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; } }
        private string _WORKFLOWID = string.Empty;
        [ModelDB]
        public string WORKFLOWID { get { return _WORKFLOWID; } set { _WORKFLOWID = value; } }
        private string _STEPNO = string.Empty;
        [ModelDB]
        public string STEPNO { get { return _STEPNO; } set { _STEPNO = value; } }
        private string _AUDITOR = string.Empty;
        [ModelDB]
        public string AUDITOR { get { return _AUDITOR; } set { _AUDITOR = value; } }
        /// <summary>
        /// AUDITOR_REF, ISLAST_REF, CREATEUSER_REF and MODIFIEDUSER_REF carry no ModelDB attribute,
        /// unlike the property each one follows. They are still public and appear in the JSON
        /// output.
        /// </summary>
        private string _AUDITOR_REF = string.Empty;
        public string AUDITOR_REF { get { return _AUDITOR_REF; } set { _AUDITOR_REF = value; } }
        private string _ISLAST = string.Empty;
        [ModelDB]
        public string ISLAST { get { return _ISLAST; } set { _ISLAST = value; } }
        private string _ISLAST_REF = string.Empty;
        public string ISLAST_REF { get { return _ISLAST_REF; } set { _ISLAST_REF = value; } }
        private string _GROUPID = string.Empty;
        [ModelDB]
        public string GROUPID { get { return _GROUPID; } set { _GROUPID = value; } }
        private string _NEXTGROUP = string.Empty;
        [ModelDB]
        public string NEXTGROUP { get { return _NEXTGROUP; } set { _NEXTGROUP = value; } }
        private string _CREATEUSER = string.Empty;
        [ModelDB]
        public string CREATEUSER { get { return _CREATEUSER; } set { _CREATEUSER = value; } }
        private string _CREATEUSER_REF = string.Empty;
        public string CREATEUSER_REF { get { return _CREATEUSER_REF; } set { _CREATEUSER_REF = value; } }
        private string _CREATETIME = string.Empty;
        [ModelDB]
        public string CREATETIME { get { return _CREATETIME; } set { _CREATETIME = value; } }
        private string _MODIFIEDUSER = string.Empty;
        [ModelDB]
        public string MODIFIEDUSER { get { return _MODIFIEDUSER; } set { _MODIFIEDUSER = value; } }
        private string _MODIFIEDUSER_REF = string.Empty;
        public string MODIFIEDUSER_REF { get { return _MODIFIEDUSER_REF; } set { _MODIFIEDUSER_REF = value; } }
        private string _MODIFIEDTIME = string.Empty;
        [ModelDB]
        public string MODIFIEDTIME { get { return _MODIFIEDTIME; } set { _MODIFIEDTIME = value; } }
        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK { get { return _REMARK; } set { _REMARK = value; } }

        /// <summary>
        /// The table name is assigned in the constructor, so every instance starts with it,
        /// including ones Json.NET builds through this parameterless constructor.
        /// </summary>
        public WorkFlowStepmb()
        {
            this.TableName = "WorkFlow_Step";
        }
        /// <summary>
        /// The returned name is a plain literal that the compiler does not tie to the property.
        /// Renaming WORKFLOWID without editing this string leaves the two out of step.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "WORKFLOWID";
        }
    }
}

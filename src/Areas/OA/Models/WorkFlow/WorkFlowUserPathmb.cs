/*
 * Links a user to a workflow as a bill-body record named for the WorkFlow_UserPath table. It
 * returns WORKFLOWID as the bill-number field name, as the step model does, and every backing
 * field starts as an empty string.
 */
using System;
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.WorkFlow
{
    [JsonObject]
    public class WorkFlowUserPathmb : ModelObjectBillBody
    {
        private string _ID = string.Empty;
        /// <summary>
        /// ID is the primary key and uses the String operation type, a different ModelDB setting
        /// from the ReadWrite GID key of the step model.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.String, IsPrimary = true)]
        public string ID { get { return _ID; } set { _ID = value; } }
        private string _USERID = string.Empty;
        [ModelDB]
        public string USERID { get { return _USERID; } set { _USERID = value; } }
        private string _USERNAME = string.Empty;
        /// <summary>
        /// USERNAME and WORKFLOWNAME carry no ModelDB attribute, unlike USERID and WORKFLOWID
        /// beside them. They still appear in serialized JSON.
        /// </summary>
        public string USERNAME { get { return _USERNAME; } set { _USERNAME = value; } }
        private string _WORKFLOWID = string.Empty;
        [ModelDB]
        public string WORKFLOWID { get { return _WORKFLOWID; } set { _WORKFLOWID = value; } }
        private string _WORKFLOWTYPENO = string.Empty;
        [ModelDB]
        public string WORKFLOWTYPENO { get { return _WORKFLOWTYPENO; } set { _WORKFLOWTYPENO = value; } }
        private string _WORKFLOWNAME = string.Empty;
        public string WORKFLOWNAME { get { return _WORKFLOWNAME; } set { _WORKFLOWNAME = value; } }

        public WorkFlowUserPathmb()
        {
            this.TableName = "WorkFlow_UserPath";
        }
        public override string GetBillNoFieldName()
        {
            return "WORKFLOWID";
        }
    }
}

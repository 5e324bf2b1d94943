/*
 * Holds three string properties of a workflow record, each starting as string.Empty. Unlike
 * WorkFlow_Usingmb, no property carries ModelDBAttribute, and the class itself sets no TableName
 * or bill-number field name.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// table名：workflow
    /// </summary>
    [JsonObject]
    public class WorkFlowmb : HcUtility.Core.ModelObjectBillBody
    {
        private string _GID = string.Empty;
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        private string _NAME = string.Empty;
        public string NAME
        {
            get { return this._NAME; }
            set { this._NAME = value; }
        }

        private string _TYPENO = string.Empty;
        public string TYPENO
        {
            get { return this._TYPENO; }
            set { this._TYPENO = value; }
        }
    }
}

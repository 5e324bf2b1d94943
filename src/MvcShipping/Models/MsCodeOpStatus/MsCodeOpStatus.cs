/*
 * Describes one operation status code head record stored in "code_op_status": company id,
 * description, operation type, status type and creator. OPTYPESTR and STTYPESTR carry no
 * ModelDBAttribute, unlike the other properties, so they travel with the object and its JSON
 * beside the tagged columns. GID is both the primary key and, through the GetBillNoFieldName
 * override, the bill number field, which is the same field name MsCodeOpStatusDetail returns.
 */
using System.Linq;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCodeOpStatus
{
    [JsonObject]
    public class MsCodeOpStatus : ModelObjectBillHead
    {
        /// <summary>
        /// Unlike models that seed a GUID, the key starts as the literal "*", so every instance
        /// that is not given a GID shares that same value.
        /// </summary>
        private string _GID = "*";
        /// <summary>
        /// 公司ID
        /// </summary>
        private string _CORPID = string.Empty;
        /// <summary>
        /// 状态描述
        /// </summary>
        private string _DESCRIPTION = "";
        /// <summary>
        /// 操作类型
        /// </summary>
        private string _OPTYPE = "";
        /// <summary>
        /// 操作类型描述
        /// </summary>
        private string _OPTYPESTR = "";
        /// <summary>
        /// 状态类型
        /// </summary>
        private string _STTYPE = "";
        /// <summary>
        /// 状态类型描述
        /// </summary>
        private string _STTYPESTR = "";
        /// <summary>
        /// 创建人
        /// </summary>
        private string _CREATEUSER = "";
        /// <summary>
        /// Returns "GID", so the primary key column also serves as the bill number field of this
        /// head.
        /// </summary>
        public override string GetBillNoFieldName() { return "GID"; }
        public MsCodeOpStatus()
        {
            // The table name is assigned in the constructor, so it is in place as soon as the
            // object exists.
            this.TableName = "code_op_status";
        }
        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }
        /// <summary>
        /// 公司ID
        /// </summary>
        [ModelDBAttribute()]
        public string CORPID { get { return _CORPID; } set { _CORPID = value; } }
        /// <summary>
        /// 状态描述
        /// </summary>
        [ModelDBAttribute()]
        public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; } }
        /// <summary>
        /// 操作类型
        /// </summary>
        [ModelDBAttribute()]
        public string OPTYPE { get { return _OPTYPE; } set { _OPTYPE = value; } }
        /// <summary>
        /// 操作类型描述
        /// </summary>
        public string OPTYPESTR { get { return _OPTYPESTR; } set { _OPTYPESTR = value; } }
        /// <summary>
        /// 状态类型
        /// </summary>
        [ModelDBAttribute()]
        public string STTYPE { get { return _STTYPE; } set { _STTYPE = value; } }
        /// <summary>
        /// 状态类型描述
        /// </summary>
        public string STTYPESTR { get { return _STTYPESTR; } set { _STTYPESTR = value; } }
        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDBAttribute()]
        public string CREATEUSER { get { return _CREATEUSER; } set { _CREATEUSER = value; } }

    }
}

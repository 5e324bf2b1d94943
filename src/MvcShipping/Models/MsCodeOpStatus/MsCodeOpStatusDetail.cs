/*
 * Describes one detail line of an operation status: operation type, status type, display text for
 * the status, the source company or department id, and remarks. It derives from
 * ModelObjectBillBody and marks both GID and SerialNo as primary, so a line is identified by the
 * pair; for example, GID "A1" with SerialNo 1 and GID "A1" with SerialNo 2 are two separate lines.
 * Its constructor sets no TableName, unlike MsCodeOpStatus.
 */
using System.Linq;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCodeOpStatus
{
    /// <summary>
    /// 单证状态操作详情
    /// </summary>
    [JsonObject]
    public class MsCodeOpStatusDetail : ModelObjectBillBody
    {
        /// <summary>
        /// Starts as "*", like the head's GID, so a new line needs a GID assigned before it differs
        /// from other unassigned lines.
        /// </summary>
        private string _GID = "*";
        /// <summary>
        /// 序号
        /// </summary>
        private decimal _serialNo = 0;
        /// <summary>
        /// 操作类型
        /// </summary>
        private string _OPTYPE = "";
        /// <summary>
        /// 状态类型
        /// </summary>
        private string _STTYPE = "";
        /// <summary>
        /// 操作状态显示字段
        /// </summary>
        private string _OPSTATUS = "";
        /// <summary>
        /// 数据来源域ID，企业ID或部门ID
        /// </summary>
        private string _CORPID = "";
        /// <summary>
        /// 备注
        /// </summary>
        private string _REMARKS = "";
        /// <summary>
        /// Returns "GID", the same bill number field name that MsCodeOpStatus returns.
        /// </summary>
        public override string GetBillNoFieldName() { return "GID"; }
        public MsCodeOpStatusDetail() { }
        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }

        /// <summary>
        /// 序号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public decimal SerialNo { get { return _serialNo; } set { _serialNo = value; } }
        /// <summary>
        /// 操作类型
        /// </summary>
        [ModelDBAttribute()]
        public string OPTYPE { get { return _OPTYPE; } set { _OPTYPE = value; } }


        /// <summary>
        /// 操作状态显示字段
        /// </summary>
        [ModelDBAttribute()]
        public string OPSTATUS { get { return _OPSTATUS; } set { _OPSTATUS = value; } }

        /// <summary>
        /// 数据来源域ID，企业ID或部门ID
        /// </summary>
        [ModelDBAttribute()]
        public string CORPID { get { return _CORPID; } set { _CORPID = value; } }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute()]
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; } }

        /// <summary>
        /// 状态类型
        /// </summary>
        [ModelDBAttribute()]
        public string STTYPE { get { return _STTYPE; } set { _STTYPE = value; } }

    }
}

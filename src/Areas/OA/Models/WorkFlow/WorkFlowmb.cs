/*
 * Maps one row of the WorkFlow table as a bill-head model, pairing string columns that carry a
 * ModelDB attribute with a few _REF properties that have none and travel alongside them in JSON.
 * Every backing field starts as string.Empty, so an unset value reads as empty rather than null.
 * The ModelDB flags differ per column: GID is primary and listed for select, insert and update,
 * while the creator columns leave update out. The two overrides report GID as the bill number
 * field and name no time-mark field.
 */
using HcUtility.Core;
using CalbeRo.Areas.OA.Models.WorkFlow;
using CalbeRo.Areas.CommMng.Models;
using Newtonsoft.Json;


namespace CalbeRo.Areas.OA.Models.WorkFlow
{
    /// <summary>
    /// 实体类 WorkFlow 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [JsonObject()]
    public class WorkFlowmb:ModelObjectBillHead
    {
        public WorkFlowmb()
        {
            // Set in the constructor so every instance, including ones Json.NET builds through
            // this constructor, already carries its table name.
            this.TableName = "WorkFlow";
        }


        # region 属性

        #region 表头
        private string _GID=string.Empty;
        /// <summary>
        /// 主键
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.select | ModelDBOprationType.insert | ModelDBOprationType.update, IsPrimary = true)]
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        private string _NAME=string.Empty;
        /// <summary>
        /// 工作流程名称
        /// </summary>
        [ModelDB()]
        public string NAME
        {
            set { _NAME = value; }
            get { return _NAME; }
        }

        private string _DESCRIPTION=string.Empty;
        /// <summary>
        /// 工作流程描述
        /// </summary>
        [ModelDB()]
        public string DESCRIPTION
        {
            set { _DESCRIPTION = value; }
            get { return _DESCRIPTION; }
        }

        /// <summary>
        /// Held as a plain string; nothing in this model checks it against the GID of a
        /// WorkFlowTypemb row.
        /// </summary>
        private string _TYPE=string.Empty;
        /// <summary>
        /// 工作流程分类ID
        /// </summary>
        [ModelDB()]
        public string TYPE
        {
            set { _TYPE = value; }
            get { return _TYPE; }
        }

        /// <summary>
        /// Its flags list select and insert but not update, unlike MODIFIEDUSER, which uses the
        /// attribute's defaults; CREATETIME follows the same pattern.
        /// </summary>
        private string _CREATEUSER=string.Empty;
        /// <summary>
        /// 绑定人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.select | ModelDBOprationType.insert)]
        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }
        /// <summary>
        /// The _REF properties carry no ModelDB attribute, so none of them is declared as a column;
        /// they are ordinary serialized values kept next to the code they accompany.
        /// </summary>
        private string _CREATEUSER_REF=string.Empty;
        public string CREATEUSER_REF
        {
            set { _CREATEUSER_REF = value; }
            get { return _CREATEUSER_REF; }
        }
        private string _CREATETIME=string.Empty;
        /// <summary>
        /// 绑定时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.select | ModelDBOprationType.insert)]
        public string CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }

        private string _MODIFIEDUSER=string.Empty;
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDB()]
        public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }
        /// <summary>
        /// Like CREATEUSER_REF, this has no ModelDB attribute and travels with the model only as a
        /// plain property.
        /// </summary>
        private string _MODIFIEDUSER_REF=string.Empty;
        public string MODIFIEDUSER_REF
        {
            set { _MODIFIEDUSER_REF = value; }
            get { return _MODIFIEDUSER_REF; }
        }
        private string _MODIFIEDTIME=string.Empty;
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDB()]
        public string MODIFIEDTIME
        {
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }

        /// <summary>
        /// Its companion property is named COMPANY_REF, without the ID part, so anything pairing
        /// the two by name must use that exact spelling.
        /// </summary>
        private string _COMPANYID=string.Empty;
        /// <summary>
        /// 公司ID
        /// </summary>
        [ModelDB()]
        public string COMPANYID
        {
            set { _COMPANYID = value; }
            get { return _COMPANYID; }
        }
        private string _COMPANY_REF=string.Empty;
        public string COMPANY_REF
        {
            set { _COMPANY_REF = value; }
            get { return _COMPANY_REF; }
        }
        /// <summary>
        /// Stored as a string rather than a bool; this model applies no check on which values it
        /// holds.
        /// </summary>
        private string _ISDEFAULT=string.Empty;
        /// <summary>
        /// 默认流程
        /// </summary>
        [ModelDB()]
        public string ISDEFAULT
        {
            set { _ISDEFAULT = value; }
            get { return _ISDEFAULT; }
        }

        #endregion 表头

        #endregion

        /// <summary>
        /// 获得单据编号字段名
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";//单号控制字段
        }

        public override string GetTimeMarkFieldName()
        {
            // An empty string here means this head declares no time-mark field at all.
            return "";//业务的更新时间标识
        }
    }
}

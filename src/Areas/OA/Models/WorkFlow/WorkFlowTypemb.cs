/*
 * Maps one row of the WorkFlow_Type table as a bill-body model whose properties are all strings
 * backed by fields that start as string.Empty, so an unset value reads as empty rather than null.
 * The constructor names the table, each persisted property carries a ModelDB attribute, and the
 * JsonObject attribute lets Json.NET serialize the object. GetBillNoFieldName makes the primary
 * key serve as the bill number.
 */
using HcUtility.Core;
using CalbeRo.Areas.CommMng.Models;
using Newtonsoft.Json;


namespace CalbeRo.Areas.OA.Models.WorkFlow
{
    /// <summary>
    /// 实体类 WorkFlow_Type 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [JsonObject()]
    public class WorkFlowTypemb:ModelObjectBillBody
    {
        public WorkFlowTypemb()
        {
         // Json.NET creates objects through this parameterless constructor, so deserialized
         // instances also carry the table name.
         this.TableName = "WorkFlow_Type";
        }


        # region 属性

        /// <summary>
        /// Only GID spells out its ModelDB flags: it is listed for select, insert and update and
        /// marked IsPrimary, while the other properties use the attribute's defaults.
        /// </summary>
        private string _GID=string.Empty;
        /// <summary>
        /// GID
        /// </summary>
		[ModelDB(MDBType = ModelDBOprationType.select | ModelDBOprationType.insert | ModelDBOprationType.update, IsPrimary = true)]
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        private string _NAME=string.Empty;
        /// <summary>
        /// 工作流程类型名称
        /// </summary>
		[ModelDB()]
        public string NAME
        {
            set { _NAME = value; }
            get { return _NAME; }
        }

        private string _DESCRIPTION=string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
		[ModelDB()]
        public string DESCRIPTION
        {
            set { _DESCRIPTION = value; }
            get { return _DESCRIPTION; }
        }

        private string _TYPENO=string.Empty;
        /// <summary>
        /// 流程类型编码
        /// </summary>
		[ModelDB()]
        public string TYPENO
        {
            set { _TYPENO = value; }
            get { return _TYPENO; }
        }

        private string _CREATEUSER=string.Empty;
        /// <summary>
        /// 创建人
        /// </summary>
		[ModelDB()]
        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }

        /// <summary>
        /// Times are kept as plain strings, so this model enforces no date format.
        /// </summary>
        private string _CREATETIME=string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
		[ModelDB()]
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

        #endregion

        /// <summary>
        /// 获得单据编号字段名
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // The bill number and the primary key are the same column.
            return "GID";//单号控制字段
        }
    }
}

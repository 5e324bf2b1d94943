/*
 * Holds the header of a template record for the code_dui_format table: a key, a name, remarks, who
 * entered it and when. Properties marked ModelDB are the ones the ModelObjectBillHead base
 * persists, and DM_ID is the key. JsonObject lets Newtonsoft.Json serialize the object as a whole.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCodeDuiTemplate
{
    /// <summary>
    /// 场站对账模板(表头)
    /// </summary>
    [JsonObject]
    public class CodeDuiTemplate : ModelObjectBillHead
    {
        public CodeDuiTemplate()
            : base()
        {
            // Points the base persistence at code_dui_format, so every save and read of this model
            // targets that table.
            TableName = "code_dui_format";
        }

        #region 成员变量
        /// <summary>
        /// String fields start as empty text, so a property that is never set reads "" rather than
        /// null.
        /// </summary>
        private string _DM_ID = string.Empty;
        private string _NAME = string.Empty;
        private string _REMARKS = string.Empty;
        private string _INPUTBY = string.Empty;
        /// <summary>
        /// Defaults to the moment the object is built, so a new record carries a date even when
        /// none is assigned.
        /// </summary>
        private DateTime _INPUTDATE = DateTime.Now;
        #endregion

        #region 属性定义
        /// <summary>
        /// Marked as the primary key with the Guid operation type of the base persistence.
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Guid, IsPrimary = true)]
        public string DM_ID
        {
            get { return _DM_ID; }
            set { _DM_ID = value; }
        }
        /// <summary>
        /// 模板名称
        /// </summary>
        [ModelDB]
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// 录入人
        /// </summary>
        [ModelDB]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        /// <summary>
        /// 录入日期
        /// </summary>
        [ModelDB]
        public DateTime INPUTDATE
        {
            get { return _INPUTDATE; }
            set { _INPUTDATE = value; }
        }
        #endregion
    }
}

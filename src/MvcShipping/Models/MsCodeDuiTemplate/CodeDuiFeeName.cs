/*
 * Carries one field name for the yard reconciliation fee list as a bill-body model. The
 * constructor sets no table name, and the single ModelDB-marked FieldName starts empty and passes
 * through unchanged.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCodeDuiTemplate
{
    /// <summary>
    /// 场站对账费目字段名
    /// </summary>
    [JsonObject]
    public class CodeDuiFeeName : ModelObjectBillBody
    {
        public CodeDuiFeeName()
            : base()
        {
        }

        #region 构造函数
        #endregion

        #region 成员变量
        private string _fieldName = string.Empty;
        #endregion

        #region 属性定义
        /// <summary>
        /// 字段名
        /// </summary>
        [ModelDB]
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
        #endregion
    }
}

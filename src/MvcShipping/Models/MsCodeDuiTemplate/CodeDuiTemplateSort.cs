/*
 * Holds one sort rule of a yard reconciliation template in code_dui_format_sort: the field to sort
 * on, a sort type and a numeric order value. The rule is keyed by the Guid-type DM_ID, which also
 * serves as the bill number field.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCodeDuiTemplate
{
    /// <summary>
    /// 场站对账需求模板排序表
    /// </summary>
    [JsonObject]
    public class CodeDuiTemplateSort : ModelObjectBillBody
    {
        public CodeDuiTemplateSort()
            : base()
        {
            TableName = "code_dui_format_sort";
        }

        #region 构造函数
        #endregion

        #region 成员变量
        private string _DM_ID = string.Empty;
        /// <summary>
        /// SortType and SortNum are decimals that start at 0, so a new rule has type 0 and position
        /// 0 until set. Two rules with equal SortNum are not told apart here.
        /// </summary>
        private decimal _sortType = 0;
        private decimal _sortNum = 0;
        private string _sortTypeRef = string.Empty;
        private string _fieldName = string.Empty;
        #endregion

        #region 属性定义
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Guid, IsPrimary = true)]
        public string DM_ID
        {
            get { return _DM_ID; }
            set { _DM_ID = value; }
        }
        /// <summary>
        /// 排列方式
        /// </summary>
        [ModelDB]
        public decimal SortType
        {
            get { return _sortType; }
            set { _sortType = value; }
        }

        /// <summary>
        /// 二次开发用
        /// </summary>
        public string SortTypeRef
        {
            // SortTypeRef is unmarked text kept beside SortType. Nothing here ties the two
            // together.
            get { return _sortTypeRef; }
            set { _sortTypeRef = value; }
        }

        /// <summary>
        /// 排序表内数值
        /// </summary>
        [ModelDB]
        public decimal SortNum
        {
            get { return _sortNum; }
            set { _sortNum = value; }
        }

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

        public override string GetBillNoFieldName()
        {
            return "DM_ID";
        }
    }
}

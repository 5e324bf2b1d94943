/*
 * Describes one fee line of a yard reconciliation template, stored in code_dui_format_fee. It
 * holds a Guid-type primary key DM_ID, a numeric fee type, the fee name and code, a currency and a
 * display name, all ModelDB-marked except FeeTypeRef. Values pass through plain properties with no
 * checks.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCodeDuiTemplate
{
    /// <summary>
    /// 场站对账费用列表
    /// </summary>
    [JsonObject]
    public class CodeDuiTemplateFee : ModelObjectBillBody
    {
        public CodeDuiTemplateFee()
            : base()
        {
            TableName = "code_dui_format_fee";
        }

        #region 构造函数
        #endregion

        #region 成员变量
        private string _DM_ID = string.Empty;
        /// <summary>
        /// Fee type starts at 0. The unmarked text FeeTypeRef is not derived from this number here.
        /// </summary>
        private decimal _feeType = 0;
        private string _feeTyperef = string.Empty;
        private string _feeName = string.Empty;
        /// <summary>
        /// Currency defaults to RMB, so a line created without setting it still carries a currency
        /// code.
        /// </summary>
        private string _currency = "RMB";
        private string _displayname = "";

        private string _feeCode = "";
        #endregion

        #region 属性定义
        /// <summary>
        /// DM_ID uses the Guid operation type, so the key is text rather than a number.
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Guid, IsPrimary = true)]
        public string DM_ID
        {
            get { return _DM_ID; }
            set { _DM_ID = value; }
        }
        /// <summary>
        /// 费用类型
        /// </summary>
        [ModelDB]
        public decimal FeeType
        {
            get { return _feeType; }
            set { _feeType = value; }
        }

        /// <summary>
        /// 二次开发用
        /// </summary>
        public string FeeTypeRef
        {
            get { return _feeTyperef; }
            set { _feeTyperef = value; }
        }

        /// <summary>
        /// 费目
        /// </summary>
        [ModelDB]
        public string FeeName
        {
            get { return _feeName; }
            set { _feeName = value; }
        }

        /// <summary>
        /// 费目代码
        /// </summary>
        [ModelDB]
        public string FeeCode
        {
            get { return _feeCode; }
            set { _feeCode = value; }
        }
        /// <summary>
        /// 币种
        /// </summary>
        [ModelDB]
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// 显示名字（中文或英文）
        /// </summary>
        [ModelDB]
        public string DisplayName
        {
            get { return _displayname; }
            set { _displayname = value; }
        }

        #endregion

        /// <summary>
        /// DM_ID, the primary key, doubles as the bill number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "DM_ID";
        }
    }
}

/*
 * Holds one fee type reference record as a plain bag of nine string properties, each backed by its
 * own private field. The class has no logic. The JsonObject attribute marks it for
 * Newtonsoft.Json, which reads and writes each public property by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// 费用类别参照对象
    /// </summary>
    [JsonObject]
    public class FeeTypeRefModel
    {
        /// <summary>
        /// 费用代码
        /// </summary>
        private string feeCode;
        /// <summary>
        /// Each property here passes values straight through to its field, with no trimming,
        /// validation or null check, so null is stored and returned as given.
        /// </summary>
        public string FeeCode
        {
            get { return this.feeCode; }
            set { this.feeCode = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string name;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// 基准币种
        /// </summary>
        private string defaultCurr;
        public string DefaultCurr
        {
            get { return this.defaultCurr; }
            set { this.defaultCurr = value; }
        }

        /// <summary>
        /// 说明
        /// </summary>
        private string description;
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// 代码+费用名称
        /// </summary>
        private string codeAndName;
        /// <summary>
        /// This value is stored on its own rather than built from FeeCode and Name, so it holds
        /// only what a caller sets and can differ from them.
        /// </summary>
        public string CodeAndName
        {
            get { return this.codeAndName; }
            set { this.codeAndName = value; }
        }

        /// <summary>
        /// 借方科目
        /// </summary>
        private string defaultDebit;
        public string DefaultDebit
        {
            get { return this.defaultDebit; }
            set { this.defaultDebit = value; }
        }

        /// <summary>
        /// 贷方科目
        /// </summary>
        private string defaultCredit;
        public string DefaultCredit
        {
            get { return this.defaultCredit; }
            set { this.defaultCredit = value; }
        }

        /// <summary>
        /// 单据内容默认计价单位
        /// </summary>
        private string defaultUnit;
        public string DefaultUnit
        {
            get { return this.defaultUnit; }
            set { this.defaultUnit = value; }
        }

        /// <summary>
        /// 费用类型代码
        /// </summary>
        private string feeType;
        /// <summary>
        /// Newtonsoft.Json takes the property name as the JSON key by default, so this value is
        /// written under FEETYPE.
        /// </summary>
        public string FEETYPE
        {
            get { return this.feeType; }
            set { this.feeType = value; }
        }
    }
}

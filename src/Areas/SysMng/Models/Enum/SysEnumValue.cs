/*
 * Maps one row of the tSysEnumValue table: a value within an enum type, with a language ID, two
 * name columns, a default flag, a display order and a version string, setting its table name in
 * the constructor and naming EnumTypeID as its bill-number field.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
using Newtonsoft.Json.Linq;

namespace CalbeRo.Areas.SysMng.Models.Enum
{
    /// <summary>
    /// 系统类型数据模型
    /// </summary>
    [JsonObject]
    public class SysEnumValue : ModelObjectBillBody
    {
        private decimal _langID = 0;

        /// <summary>
        /// 语言ID
        /// </summary>
        [ModelDBAttribute()]
        public decimal LangID
        {
            get { return _langID; }
            set { _langID = value; }
        }

        /// <summary>
        /// One half of the composite key: both this and EnumValueID carry IsPrimary, so a row is
        /// identified by the pair, not by either ID alone.
        /// </summary>
        private string _enumTypeID = string.Empty;

        /// <summary>
        /// 枚举类型ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string EnumTypeID
        {
            get { return _enumTypeID; }
            set { _enumTypeID = value; }
        }

        private string _enumValueID = string.Empty;

        /// <summary>
        /// 枚举值ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string EnumValueID
        {
            get { return _enumValueID; }
            set { _enumValueID = value; }
        }

        private string _enumValueName = "1.00";

        /// <summary>
        /// 枚举值名称
        /// </summary>
        [ModelDBAttribute()]
        public string EnumValueName
        {
            get { return _enumValueName; }
            set { _enumValueName = value; }
        }


        private string _enumValueName_2 = "1.00";

        /// <summary>
        /// 枚举值名称2
        /// </summary>
        [ModelDBAttribute()]
        public string EnumValueName_2 
        {
            get { return _enumValueName_2; }
            set { _enumValueName_2 = value; }
        }

        /// <summary>
        /// Held as a string flag starting at "0"; unlike the named columns, this property and
        /// DispIndex carry no ModelDBAttribute.
        /// </summary>
        private string _isDefault = "0";

        /// <summary>
        /// 是否默认值
        /// </summary>
        public string IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        private decimal _dispIndex = 0;

        /// <summary>
        /// 显示顺序
        /// </summary>
        public decimal DispIndex
        {
            get { return _dispIndex; }
            set { _dispIndex = value; }
        }

        private string _verNo = "1.00";

        /// <summary>
        /// 版本号
        /// </summary>
        [ModelDBAttribute()]
        public string VerNo
        {
            get { return _verNo; }
            set { _verNo = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SysEnumValue()
        {
            // Set in the constructor so every instance names its table from creation onward.
            TableName = "tSysEnumValue";
        }

        /// <summary>
        /// 获得单据编号字段
        /// </summary>
        /// <returns>字段名</returns>
        public override string GetBillNoFieldName()
        {
            // Returns the enum type column rather than EnumValueID, so all values of one type,
            // e.g. type "Sex" with values "M" and "F", share the same value in the bill-number
            // field.
            return "EnumTypeID";
        }
    }
}

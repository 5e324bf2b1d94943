/*
 * Model for one row of table tSysEnumType: an enumeration type keyed jointly by language ID and
 * enumeration type ID, carrying a name and a version string. The constructor and the two overrides
 * supply ModelObjectBillHead with the table name and field names.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.SysMng.Models.Enum
{
    /// <summary>
    /// 枚举列表
    /// </summary>
    [JsonObject]
    public class SysEnumType : ModelObjectBillHead
    {
        public SysEnumType()
        {
            // Set in the constructor, so every new instance carries its table name before any
            // property is used.
            base.TableName = "tSysEnumType";
        }

        /// <summary>
        /// Both key fields start at 0, so a new object has no real key until LangID and EnumTypeID
        /// are assigned.
        /// </summary>
        private decimal _langID = 0;
        /// <summary>
        /// 多语言ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKeyNumberString, IsPrimary = true)]
        public decimal LangID
        {
            get { return _langID; }
            set { _langID = value; }
        }
        private decimal _enumTypeID = 0;
        /// <summary>
        /// 枚举名ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKeyNumberString, IsPrimary = true)]
        public decimal EnumTypeID
        {
            get { return _enumTypeID; }
            set { _enumTypeID = value; }
        }
        private string _enumTypeName = string.Empty;
        /// <summary>
        /// 枚举名称
        /// </summary>
        [ModelDBAttribute()]
        public string EnumTypeName
        {
            get { return _enumTypeName; }
            set { _enumTypeName = value; }
        }
        /// <summary>
        /// New objects default to version 1.00.
        /// </summary>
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

        public override string GetBillNoFieldName()
        {
            // The enumeration type ID, not LangID, serves as the bill number; this string must
            // match the EnumTypeID property name exactly.
            return "EnumTypeID";
        }

        public override string GetTimeMarkFieldName()
        {
            return "";
        }
    }
}

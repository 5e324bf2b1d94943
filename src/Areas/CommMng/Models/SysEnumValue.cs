/*
 * Holds one value of a system enumeration as a flat property bag, with language, type id, value
 * id, two name variants, a default flag, display order, version number and a combined
 * value-and-name string. Each property only reads and writes its own field. No property validates
 * or derives another property's value.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    #region 系统枚举类型。
    /// <summary>
    /// 系统枚举类型。
    /// </summary>
    [JsonObject]
    public class SysEnumValue
    {
        #region 构造方法。
        public SysEnumValue()
        { }
        #endregion            

        #region 成员变量。        
        /// <summary>
        /// Decimal fields have no initializer, so LangId, EnumTypeId and DispIndex read 0 until
        /// they are set, while every string field starts empty.
        /// </summary>
        private decimal _langId;
        private decimal _enumTypeId;
        private string _enumValueId = string.Empty;
        private string _enumValueName = string.Empty;
        private string _enumValueName_2 = string.Empty;
        /// <summary>
        /// IsDefault is kept as a string, not a bool, so callers compare it as text and an unset
        /// value is an empty string.
        /// </summary>
        private string _isDefault = string.Empty;
        private decimal _dispIndex;
        private string _verNo = string.Empty;
        /// <summary>
        /// Nothing in this class builds EnumValueAndName from EnumValueId and EnumValueName. It
        /// stays empty unless a caller assigns it.
        /// </summary>
        private string _enumValueAndName = string.Empty;
        #endregion

        #region 公共属性。
        public decimal LangId
        {
            set { _langId = value; }
            get { return _langId; }
        }
        public decimal EnumTypeId
        {
            set { _enumTypeId = value; }
            get { return _enumTypeId; }
        }
        public string EnumValueId
        {
            set { _enumValueId = value; }
            get { return _enumValueId; }
        }
        public string EnumValueName
        {
            set { _enumValueName = value; }
            get { return _enumValueName; }
        }
        public string EnumValueName_2
        {
            set { _enumValueName_2 = value; }
            get { return _enumValueName_2; }
        }
        public string IsDefault
        {
            set { _isDefault = value; }
            get { return _isDefault; }
        }
        public decimal DispIndex
        {
            set { _dispIndex = value; }
            get { return _dispIndex; }
        }
        public string VerNo
        {
            set { _verNo = value; }
            get { return _verNo; }
        }
        public string EnumValueAndName
        {
            set { _enumValueAndName = value; }
            get { return _enumValueAndName; }
        }
        #endregion
    }
    #endregion
}

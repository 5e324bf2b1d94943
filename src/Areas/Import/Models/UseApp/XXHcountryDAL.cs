/*
 * Holds one row of the code_country table, pairing a country id with its name. Both properties are
 * ModelDB-marked, start as empty strings and pass values through unchecked.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Import.Models.UseApp
{
    [JsonObject]
    public class XXHcountryDAL : ModelObjectBase
    {
        public XXHcountryDAL()
            : base()
        {
            //国家信息表
            TableName = "code_country";
        }
        #region 成员变量
        private string _countryid = string.Empty;
        private string _country = string.Empty;
        #endregion
        #region 属性定义
        [ModelDB]
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        [ModelDB]
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        #endregion
    }
}

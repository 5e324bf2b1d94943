/*
 * Maps the code_country lookup table to a model with two string properties, a code and its name,
 * both marked ModelDB and both starting empty. It derives from ModelObjectBase and has no
 * bill-number override.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// 数据结构表：code_country
    /// </summary>
    [JsonObject]
    public class XXHcountryDAL : ModelObjectBase
    {
        #region 初始化
        /// 国家/地区代码
        private string _countryid = string.Empty;
        /// 国家/地区
        private string _country = string.Empty;

        public XXHcountryDAL()
        {
            // Sets the table name at construction, before any property is read.
            this.TableName = "code_country";
        }
        #endregion

        #region 获得和设置实体类的属性
        /// <summary>
        /// 国家/地区代码字段
        /// </summary>
        /// 国家/地区代码
        [ModelDB]
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        /// <summary>
        /// 国家/地区字段
        /// </summary>
        /// 国家/地区
        [ModelDB]
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        #endregion
    }
}

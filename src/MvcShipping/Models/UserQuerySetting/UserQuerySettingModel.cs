/*
 * Defines three JSON-marked models for query settings. UserQuerySettingModel holds a user's saved
 * values for one form in "user_query_setting". QueryFieldModel holds one query field of a form,
 * with its type, names, nested SQL and sort order, in "sys_queryfield_setting". DsQueryListModel
 * is a bare name/value pair with no table. Only GID, FORMNAME and FIELDVALUES of the first model
 * carry ModelDBAttribute; QueryFieldModel and DsQueryListModel carry none.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.UserQuerySetting
{
    /// <summary>
    /// 查询设置实体
    /// </summary>
    [JsonObject]
    public class UserQuerySettingModel : ModelObjectBase
    {
        public UserQuerySettingModel()
        {
            base.TableName = "user_query_setting";
        }

        /// <summary>
        /// GID starts empty rather than as a new GUID, so this model generates no key of its own.
        /// </summary>
        private string _gid = string.Empty;
        [ModelDBAttribute()]
        public string GID { get { return this._gid; } set { this._gid = value; } }

        private string _userid = string.Empty;
        /// <summary>
        /// USERID has no ModelDBAttribute, unlike GID, FORMNAME and FIELDVALUES.
        /// </summary>
        public string USERID { get { return this._userid; } set { this._userid = value; } }

        private string _formname = string.Empty;
        [ModelDBAttribute()]
        public string FORMNAME { get { return this._formname; } set { this._formname = value; } }

        /// <summary>
        /// This flag and ISSAVEVALUE both start true and, like USERID, carry no ModelDBAttribute.
        /// </summary>
        private bool _isvisible = true;
        public bool ISVISIBLE { get { return this._isvisible; } set { this._isvisible = value; } }

        private bool _issavevalue = true;
        public bool ISSAVEVALUE { get { return this._issavevalue; } set { this._issavevalue = value; } }

        private string _fieldvalues = string.Empty;
        [ModelDBAttribute()]
        public string FIELDVALUES { get { return this._fieldvalues; } set { this._fieldvalues = value; } }
    }

    /// <summary>
    /// 查询模块字段
    /// </summary>
    [JsonObject]
    public class QueryFieldModel : ModelObjectBase
    {
        public QueryFieldModel()
        {
            base.TableName = "sys_queryfield_setting";
        }

        private string _gid = string.Empty;
        public string GID { get { return this._gid; } set { this._gid = value; } }
        private string _formname = string.Empty;
        public string FORMNAME { get { return this._formname; } set { this._formname = value; } }
        private string _fieldcname = string.Empty;
        public string FIELDCNAME { get { return this._fieldcname; } set { this._fieldcname = value; } }
        private string _fieldtype = string.Empty;
        public string FIELDTYPE { get { return this._fieldtype; } set { this._fieldtype = value; } }
        private string _fieldname = string.Empty;
        public string FIELDNAME { get { return this._fieldname; } set { this._fieldname = value; } }
        private string _nestedsql = string.Empty;
        public string NESTEDSQL { get { return this._nestedsql; } set { this._nestedsql = value; } }
        /// <summary>
        /// Sort order defaults to 0, so fields with no order set all share the same position.
        /// </summary>
        private int _sort = 0;
        public int SORT { get { return this._sort; } set { this._sort = value; } }
    }

    /// <summary>
    /// 用于转换的JSON类
    /// </summary>
    [JsonObject]
    public class DsQueryListModel : ModelObjectBase
    {
        /// <summary>
        /// Name half of the pair; with VALUE, it is the only data this type adds to its base.
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// 字段名称
        /// </summary>
        public string NAME { get { return this._name; } set { this._name = value; } }

        private string _value = string.Empty;
        /// <summary>
        /// 字段值
        /// </summary>
        public string VALUE { get { return this._value; } set { this._value = value; } }
    }
}

/*
 * Carries one service code record as two string properties, GID and SERVICE. Both backing fields
 * start as empty strings, so an unassigned instance serializes as empty values, not null.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    #region 代码-service数据实体类。
    /// <summary>
    /// 代码-service数据实体类。
    /// </summary>
    [JsonObject]
    public class CodeSERVICEModel
    {
        #region 公共属性。

        private string _gid = "";
        private string _service = "";
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }

        public string SERVICE
        {
            set { _service = value; }
            get { return _service; }
        }
        #endregion
    }
    #endregion
}

/*
 * Holds one package-kind code record as four string properties: PKGS, CEXPLAIN, EDICODE and GID.
 * Each property's backing field starts as an empty string, so a new instance reads as empty, not
 * null, until a value is assigned. [JsonObject] marks it for Newtonsoft.Json to serialize as a
 * JSON object.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    #region 代码-包装种类数据实体类。
    /// <summary>
    /// 代码-包装种类数据实体类。
    /// </summary>
    [JsonObject]
    public class CodePackageModel
    {
        #region 公共属性。

        private string _pkgs = "";
        public string PKGS
        {
            set { _pkgs = value; }
            get { return _pkgs; }
        }

        private string _cexplain = "";
        public string CEXPLAIN
        {
            set { _cexplain = value; }
            get { return _cexplain; }
        }

        private string _edicode = "";
        public string EDICODE
        {
            set { _edicode = value; }
            get { return _edicode; }
        }

        private string _gid = "";
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        #endregion
    }
    #endregion
}

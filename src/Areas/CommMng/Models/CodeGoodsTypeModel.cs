/*
 * Holds one goods type record as five string properties whose backing fields start as empty
 * strings, so a fresh instance serializes with empty values rather than nulls. The JsonObject
 * attribute marks it for Newtonsoft.Json serialization.
 */
using Newtonsoft.Json;
namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    public class CodeGoodsTypeModel
    {
        /// <summary>
        /// 货物种类
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        public string GoodsTypeCode
        {
            get { return _goodstypecode; }
            set { _goodstypecode = value; }
        }
        public string GoodsTypeName
        {
            get { return _goodstypename; }
            set { _goodstypename = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// Stored on its own and not built from GoodsTypeCode and GoodsTypeName, so callers must
        /// set it themselves.
        /// </summary>
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
        /// <summary>
        /// The empty default applies only at construction; a setter can still store null.
        /// </summary>
        private string _gid = "";
        private string _goodstypecode = "";
        private string _goodstypename = "";
        private string _description = "";
        private string _CodeAndName = "";
    }
}

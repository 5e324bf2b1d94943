/*
 * Holds one repair type code and name pair, plus a combined code-and-name string, as a plain
 * JSON-serializable object with no database attributes.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsKfWx
{
    /// <summary>
    /// MsKfWxBody-参照实体类(MsKfBzWx)：维修类型
    /// </summary>
    [JsonObject]
    public class MsKfWxBodyRefMsKfBzWx
    {
        private string _wxLxCode = string.Empty;
        private string _wxLxName = string.Empty;
        private string _codeAndName = string.Empty;

        /// <summary>
        /// 维修类型编码
        /// </summary>
        public string WxLxCode
        {
            get { return _wxLxCode; }
            set { _wxLxCode = value; }
        }

        /// <summary>
        /// 维修类型名称
        /// </summary>
        public string WxLxName
        {
            get { return _wxLxName; }
            set { _wxLxName = value; }
        }

        /// <summary>
        /// 编码-名称
        /// </summary>
        public string CodeAndName
        {
            // CodeAndName is a separate field, not built from WxLxCode and WxLxName, so it must be
            // set on its own.
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }
    }
}

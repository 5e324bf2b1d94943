/*
 * Carries one insurance company choice for the insurance header's reference list. It holds a code,
 * a name and a combined label, and is sent through JSON only, with no table mapping.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelInsure
{
    /// <summary>
    /// ValreRelInsureHead-参照实体类(ValreRelInsureLtd)：保险公司
    /// </summary>
    [JsonObject]
    public class ValreRelInsureHeadRefValreRelInsureLtd
    {
        private string _code = string.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// _codeAndName is a separate stored string, not built from _code and _name. Whoever fills
        /// the object must set it so that it matches them.
        /// </summary>
        private string _codeAndName = string.Empty;

        /// <summary>
        /// 保险公司编码
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// 保险公司名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 编码-名称
        /// </summary>
        public string CodeAndName
        {
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }
    }
}

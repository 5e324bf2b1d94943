/*
 * Carries one code_Template row, an ID and its template text, through JSON.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 模板（code_Template）
    /// </summary>
    [JsonObject]
    public class CodeTemplateModel
    {
        public string TEMPLATEID { get; set; }
        public string TEMPLATE { get; set; }
    }
}

/*
 * Carries a voyage code, a name and a combined code-and-name text as a JSON object. Each backing
 * field starts as an empty string, so a property never assigned reads as "" rather than null.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 航次下拉实体
    /// </summary>
    [JsonObject]
    public class VoyRefModel
    {
        private string _voyCode = string.Empty;
        public string VoyCode { get { return _voyCode; } set { _voyCode = value; } }

        private string _voyName = string.Empty;
        public string VoyName { get { return _voyName; } set { _voyName = value; } }

        private string _codeAndName = string.Empty;
        public string CodeAndName { get { return _codeAndName; } set { _codeAndName = value; } }
    }
}

/*
 * Two JSON-serializable shapes: a product reference holding code, name, a combined code-and-name
 * text, unit, spec and price, and a record pairing a GID with a BLTYPE.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    public class PluRefModel
    {
        public string PluCode { get; set; }
        public string PluName { get; set; }

        public string CodeAndName { get; set; }

        public string Unit { get; set; }

        public string Spec { get; set; }

        public decimal Price { get; set; }
    }

    [JsonObject]
    public class CodeBLTYPEModel
    {
        /// <summary>
        /// Both backing fields start as empty strings, so a new instance serializes GID and BLTYPE
        /// as "" rather than null unless a caller sets null.
        /// </summary>
        private string _gid = "";
        public string GID
        {
            get
            {
                return _gid;
            }
            set
            {
                _gid = value;
            }
        }

        private string _bltype = "";
        public string BLTYPE
        {
            get
            {
                return _bltype;
            }
            set
            {
                _bltype = value;
            }
        }
    }

}

/*
 * Holds a container code, name and combined display text, all of which start as empty strings.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    [Serializable]
    public class CtnRefModel
    {
        private string _ctnCode = string.Empty;
        private string _ctnName = string.Empty;
        private string _codeAndName = string.Empty;

        public string CtnCode
        {
            get
            {
                return _ctnCode;
            }
            set
            {
                _ctnCode = value;
            }
        }
        public string CtnName
        {
            get
            {
                return _ctnName;
            }
            set
            {
                _ctnName = value;
            }
        }
        /// <summary>
        /// Stored on its own rather than built from CtnCode and CtnName. Setting those two never
        /// changes it, so it must be filled separately.
        /// </summary>
        public string CodeAndName
        {
            get
            {
                return _codeAndName;
            }
            set
            {
                _codeAndName = value;
            }
        }

    }
}

/*
 * A JSON-serializable record of three strings, GID, KEYTYPE and KEYVALUE, with no logic or
 * validation.
 */
using Newtonsoft.Json;
using System;
using System.Web;
namespace CalbeRo.Areas.CommMng.Models
{
    // Key键对应关系表
    [JsonObject]
    public class CrmKeyCodeModel
    {
        // GID
        public string GID
        {
            get
            {
                return _GID;
            }

            set
            {
                _GID = value;
            }
        }
        // KEYTYPE
        public string KEYTYPE
        {
            get
            {
                return _KEYTYPE;
            }

            set
            {
                _KEYTYPE = value;
            }
        }
        //KEYVALUE
        public string KEYVALUE
        {
            get
            {
                return _KEYVALUE;
            }

            set
            {
                _KEYVALUE = value;
            }
        }
        /// <summary>
        /// Each field starts as String.Empty, so a new instance reads as empty rather than null,
        /// although the setters still accept null.
        /// </summary>
        private string _GID = String.Empty;
        private string _KEYTYPE = String.Empty;
        private string _KEYVALUE = String.Empty;
    }
}

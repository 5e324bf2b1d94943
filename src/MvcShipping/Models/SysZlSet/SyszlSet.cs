/*
 * Holds one record of eight numbered name-and-day pairs plus a company identifier, as a plain
 * object that Newtonsoft.Json can write and fill. Each property is a bare get/set over a private
 * backing field with no checks, so callers set and read values directly.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.SysZlSet
{
    /// <summary>
    /// JsonObject marks the class for Newtonsoft's object serialization; with no member attributes,
    /// each public property is written under its own name.
    /// </summary>
    [JsonObject]
    public class SyszlSet {

        public SyszlSet() {
        }

        /// <summary>
        /// Each new instance gets a fresh GUID string, so GID starts non-empty; deserialization
        /// replaces it when the JSON supplies one.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        public string GID { get { return _GID; } set { _GID = value; } }
        private string _ZL1NAME = string.Empty;
        public string ZL1NAME { get { return _ZL1NAME; } set { _ZL1NAME = value; } }
        /// <summary>
        /// Day values start at zero and accept any int, negatives included; nothing checks a day
        /// against its matching name.
        /// </summary>
        private int _ZL1DAY = 0;
        public int ZL1DAY { get { return _ZL1DAY; } set { _ZL1DAY = value; } }
        private string _ZL2NAME = string.Empty;
        public string ZL2NAME { get { return _ZL2NAME; } set { _ZL2NAME = value; } }
        private int _ZL2DAY = 0;
        public int ZL2DAY { get { return _ZL2DAY; } set { _ZL2DAY = value; } }
        private string _ZL3NAME = string.Empty;
        public string ZL3NAME { get { return _ZL3NAME; } set { _ZL3NAME = value; } }
        private int _ZL3DAY = 0;
        public int ZL3DAY { get { return _ZL3DAY; } set { _ZL3DAY = value; } }
        private string _ZL4NAME = string.Empty;
        public string ZL4NAME { get { return _ZL4NAME; } set { _ZL4NAME = value; } }
        private int _ZL4DAY = 0;
        public int ZL4DAY { get { return _ZL4DAY; } set { _ZL4DAY = value; } }
        private string _ZL5NAME = string.Empty;
        public string ZL5NAME { get { return _ZL5NAME; } set { _ZL5NAME = value; } }
        private int _ZL5DAY = 0;
        public int ZL5DAY { get { return _ZL5DAY; } set { _ZL5DAY = value; } }
        private string _ZL6NAME = string.Empty;
        public string ZL6NAME { get { return _ZL6NAME; } set { _ZL6NAME = value; } }
        private int _ZL6DAY = 0;
        public int ZL6DAY { get { return _ZL6DAY; } set { _ZL6DAY = value; } }
        private string _ZL7NAME = string.Empty;
        public string ZL7NAME { get { return _ZL7NAME; } set { _ZL7NAME = value; } }
        private int _ZL7DAY = 0;
        public int ZL7DAY { get { return _ZL7DAY; } set { _ZL7DAY = value; } }
        private string _ZL8NAME = string.Empty;
        public string ZL8NAME { get { return _ZL8NAME; } set { _ZL8NAME = value; } }
        private int _ZL8DAY = 0;
        public int ZL8DAY { get { return _ZL8DAY; } set { _ZL8DAY = value; } }
        /// <summary>
        /// Starts as an empty string like the names, so a fresh instance has no null strings.
        /// </summary>
        private string _COMPANYID = string.Empty;
        public string COMPANYID { get { return _COMPANYID; } set { _COMPANYID = value; } }
    }
}

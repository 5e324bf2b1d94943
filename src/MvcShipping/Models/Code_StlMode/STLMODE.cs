/*
 * Pairs an STLCODE with an STLNAME as two plain string properties that Json.NET can serialize.
 */
namespace CalbeRo.MvcShipping.Models.Code_StlMode
{
    using HcUtility.Core;
    using Newtonsoft.Json;

    [JsonObject]
    public class STLMODE
    {
        // Methods
        public STLMODE()
        {
        }

        // Properties
        public string STLCODE
        {
            get { return  _stlcode; }
            set { _stlcode =value ; }
        }

        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }

        // Fields
        private string _stlcode = string.Empty;
        /// <summary>
        /// Both backing fields start as string.Empty, so a new instance reports no null until null
        /// is assigned.
        /// </summary>
        private string _stlname = string.Empty;
    }
}

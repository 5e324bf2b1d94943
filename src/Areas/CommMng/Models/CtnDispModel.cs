/*
 * Holds an ID, ten string values and a CORPID as a plain property bag that Newtonsoft.Json can
 * write and fill, with every value starting as an empty string.
 */
using System.Web.Security;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// Under Json.NET's default opt-out member serialization, each public property below is written
    /// and read under its own name, while the private backing fields are not.
    /// </summary>
    [JsonObject]
    public class CtnDispModel
    {
        public CtnDispModel()
        { }
        /// <summary>
        /// Starting each field at string.Empty makes a new instance serialize these values as empty
        /// strings rather than null; the setters do no checks, so assigning null still stores null.
        /// </summary>
        private string _id = string.Empty;

        private string _cnt1 = string.Empty;
        private string _cnt2 = string.Empty;
        private string _cnt3 = string.Empty;
        private string _cnt4 = string.Empty;
        private string _cnt5 = string.Empty;
        private string _cnt6 = string.Empty;
        private string _cnt7 = string.Empty;
        private string _cnt8 = string.Empty;
        private string _cnt9 = string.Empty;
        private string _cnt10 = string.Empty;

        private string _corpid = string.Empty;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string CNT1
        {
            get { return _cnt1; }
            set { _cnt1 = value; }
        }
        public string CNT2
        {
            get { return _cnt2; }
            set { _cnt2 = value; }
        }
        public string CNT3
        {
            get { return _cnt3; }
            set { _cnt3 = value; }
        }
        public string CNT4
        {
            get { return _cnt4; }
            set { _cnt4 = value; }
        }
        public string CNT5
        {
            get { return _cnt5; }
            set { _cnt5 = value; }
        }
        public string CNT6
        {
            get { return _cnt6; }
            set { _cnt6 = value; }
        }
        public string CNT7
        {
            get { return _cnt7; }
            set { _cnt7 = value; }
        }
        public string CNT8
        {
            get { return _cnt8; }
            set { _cnt8 = value; }
        }
        public string CNT9
        {
            get { return _cnt9; }
            set { _cnt9 = value; }
        }
        public string CNT10
        {
            get { return _cnt10; }
            set { _cnt10 = value; }
        }
        /// <summary>
        /// CORPID is stored and returned exactly as given, with no check against ID or the CNT
        /// values.
        /// </summary>
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
     
    }
}

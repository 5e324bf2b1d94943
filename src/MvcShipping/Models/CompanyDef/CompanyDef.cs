/*
 * Holds company defaults as eight plain string properties, each backed by a private field that
 * starts as an empty string, so a fresh instance never returns null until a caller assigns null.
 * It has no base class, no database attributes and no methods. The JsonObject attribute has
 * Newtonsoft.Json write it as a JSON object of these properties.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.CompanyDef
{
    [JsonObject]
    public class CompanyDef
    {

        /// <summary>
        /// Does nothing, so every value comes from the field initializers below.
        /// </summary>
        public CompanyDef()
        {

        }

        /// <summary>
        /// Each backing field starts as string.Empty, not null, so callers can concatenate or
        /// compare the values without null checks until something assigns null.
        /// </summary>
        private string _GID = string.Empty;

        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _CORPID = string.Empty;

        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }



        private string _PORTLOADID = string.Empty;

        public string PORTLOADID
        {
            get { return _PORTLOADID; }
            set { _PORTLOADID = value; }
        }

        private string _PORTLOAD = string.Empty;

        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }

        private string _BLFRT = string.Empty;

        public string BLFRT
        {
            get { return _BLFRT; }
            set { _BLFRT = value; }
        }

        private string _AFRCARRIERID = string.Empty;

        public string AFRCARRIERID
        {
            get { return _AFRCARRIERID; }
            set { _AFRCARRIERID = value; }
        }


        private string _AFRAGENTID = string.Empty;

        public string AFRAGENTID
        {
            get { return _AFRAGENTID; }
            set { _AFRAGENTID = value; }
        }

        private string _AFRETDTIME = string.Empty;

        public string AFRETDTIME
        {
            get { return _AFRETDTIME; }
            set { _AFRETDTIME = value; }
        }
    }
}

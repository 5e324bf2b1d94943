/*
 * Describes one country record tied to the code_country table. Its properties carry ModelDB
 * attributes, with GID flagged as the primary key.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace CalbeRo.MvcShipping.Models.MsCodeCountry
{
    /// <summary>
    /// Under Newtonsoft's default opt-out mode, every public property is serialized, CAPITAL
    /// included.
    /// </summary>
    [JsonObject]
    public class CodeCountry : ModelObjectBillHead
    {
        #region Members

        /// <summary>
        /// Each new instance starts with its own GUID string, so a fresh country already has a
        /// distinct key. The setter can replace it.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// Only GID sets MDBType and IsPrimary; the other tagged properties use the attribute's
        /// defaults.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)] 
        public string GID { get { return _GID; } set { _GID = value; } }

        private string _COUNTRYID = String.Empty;
        [ModelDB]
        public string COUNTRYID { get { return _COUNTRYID; } set { _COUNTRYID = value; } }

        private string _COUNTRY = String.Empty;
        [ModelDB]
        public string COUNTRY { get { return _COUNTRY; } set { _COUNTRY = value; } }

        private String _COUNTRYENAME = String.Empty;
        [ModelDB]
        public String COUNTRYENAME { get { return _COUNTRYENAME; } set { _COUNTRYENAME = value; } }

        /// <summary>
        /// CAPITAL is the one property here without ModelDB.
        /// </summary>
        private string _CAPITAL = String.Empty;
        public string CAPITAL { get { return _CAPITAL; } set { _CAPITAL = value; } }

        private string _CHAU = String.Empty;
        [ModelDB]
        public string CHAU { get { return _CHAU; } set { _CHAU = value; } }

        private string _EXPLAIN = String.Empty;
        [ModelDB]
        public string EXPLAIN { get { return _EXPLAIN; } set { _EXPLAIN = value; } }
        private string _COUNTRYID_3 = string.Empty;
        [ModelDB]
        public string COUNTRYID_3 { get { return _COUNTRYID_3; } set { _COUNTRYID_3 = value; } }
        #endregion

        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        public CodeCountry()
        {
            // Every instance sets the inherited TableName to code_country.
            TableName = "code_country";
        }

        #endregion
    }
}

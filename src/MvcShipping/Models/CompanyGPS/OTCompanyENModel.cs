/*
 * Carries a company's GID, NAME and ENNAME as text values that default to empty strings and are
 * all serialized by Json.NET. The table name is set to company in the constructor.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;



namespace CalbeRo.MvcShipping.Models.CompanyGPS
{
    [JsonObject]
    public class OTCompanyENModel : ModelObjectBase
    {
        private string _gid = string.Empty;
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _name = string.Empty;
        public string NAME
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _enname = string.Empty;
        public string ENNAME
        {
            get { return _enname; }
            set { _enname = value; }
        }

        /// <summary>
        /// None of the three properties carries a ModelDB attribute; the table name is the only
        /// storage setting shown.
        /// </summary>
        public OTCompanyENModel()
        {
            this.TableName = "company";
        }
    }
}

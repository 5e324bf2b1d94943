/*
 * Body row keyed by three values marked as primary key: DUINO, BSNO and CH_ID. One row therefore
 * ties a DUINO and a BSNO to a single CH_ID, and the three keys together must be unique.
 */
using System.Web;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDui
{
    [JsonObject]
    public class ChDuiDetail : ModelObjectBillBody
    {
        private string _DUINO = "*";
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }

        private string _BSNO = "*";
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// The two keys above default to "*", but this key starts as an empty string, so a row
        /// built without it carries an empty third key part.
        /// </summary>
        private string _CH_ID = string.Empty;
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string CH_ID
        {
            get { return _CH_ID; }
            set { _CH_ID = value; }
        }

        /// <summary>
        /// Gives the same fixed "BsNo" name as the other body rows, not the CH_ID key.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }
}

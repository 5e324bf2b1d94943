/*
 * Holds one record with a string Code and a string Name, both starting empty, for the table named
 * in the constructor; it is marked for JSON serialization and its attributes mark fields for
 * database operations.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using System.Data.SqlClient;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelInsureLtd
{
    [JsonObject]
    public class ValreRelInsureLtd : ModelObjectBase
    {
        private String _code = String.Empty;
        /// <summary>
        /// Code is the key field, and its attribute also includes it in insert and update
        /// operations.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary|ModelDBOprationType.Insert|ModelDBOprationType.Update, IsPrimary = true)]
        public String Code
        {
            get { return this._code; }
            set { this._code = value; }
        }

        private String _name = String.Empty;
        [ModelDBAttribute()]
        public String Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public ValreRelInsureLtd()
        {
            this.TableName = "tValreRelInsureLtd";
        }
    }
}

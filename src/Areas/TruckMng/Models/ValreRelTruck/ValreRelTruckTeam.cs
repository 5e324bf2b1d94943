/*
 * Maps team rows of tValrerelTruckTeam, with GID as the key and ORGCODE and TEAMNAME as the mapped
 * columns. COMPANYNAME and INSERTED carry no ModelDB attribute, and INSERTED is the field that
 * GetBillNoFieldName names as the bill number.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruck
{
    using CalbeRo.Areas.TruckMng.Models;
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    /// <summary>
    /// Fleet team row in tValrerelTruckTeam. It is a bill body, not a bill head, and has no time-stamp
    /// override.
    /// </summary>
    [JsonObject]
    public class ValreRelTruckTeam : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _ORGCODE = string.Empty;
        private string _COMPANYNAME = string.Empty;
        private string _TEAMNAME = string.Empty;
        private string _INSERTED = string.Empty;

        public ValreRelTruckTeam()
        {
            base.TableName = "tValrerelTruckTeam";
        }

        /// <summary>
        /// Returns "INSERTED", so the bill number read for a team row is the INSERTED value rather
        /// than GID. INSERTED starts empty, so a row where it is never set has an empty bill
        /// number.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "INSERTED";
        }

        [ModelDB(MDBType = ModelDBOprationType.Not, IsPrimary = true)]
        public string GID
        {
            get
            {
                return this._GID;
            }
            set
            {
                this._GID = value;
            }
        }

        [ModelDB]
        public string ORGCODE
        {
            get
            {
                return this._ORGCODE;
            }
            set
            {
                this._ORGCODE = value;
            }
        }

        /// <summary>
        /// Not attributed, so COMPANYNAME is outside the mapping while ORGCODE is stored. It holds
        /// only what a caller sets.
        /// </summary>
        public string COMPANYNAME
        {
            get
            {
                return this._COMPANYNAME;
            }
            set
            {
                this._COMPANYNAME = value;
            }
        }

        [ModelDB]
        public string TEAMNAME
        {
            get
            {
                return this._TEAMNAME;
            }
            set
            {
                this._TEAMNAME = value;
            }
        }

        public string INSERTED
        {
            get
            {
                return this._INSERTED;
            }
            set
            {
                this._INSERTED = value;
            }
        }
    }
}

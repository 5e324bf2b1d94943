/*
 * Model for rows of tValreRel_Port_FuelPrice: a fuel price for one date, fuel type and company,
 * keyed by GID, the only property flagged IsPrimary. Every value, price included, is held as a
 * string that starts empty rather than null. The bill-number field is reported as inserted, a
 * property that carries no ModelDB attribute.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Data.SqlTypes;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    [JsonObject]
    public class FuelPricemb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        /// <summary>
        /// Backs the FuelDate property; the lower-case d in the field name differs from the
        /// property name.
        /// </summary>
        private string _Fueldate = string.Empty;
        private string _FuelType = string.Empty;
        private string _price = string.Empty;
        private string _COMPANYID = string.Empty;

        private string _COMPANYNAME = string.Empty;
        private string _inserted = string.Empty;

        public FuelPricemb()
        {
            this.TableName = "tValreRel_Port_FuelPrice";
        }


        [ModelDB(MDBType = ModelDBOprationType.O_ALL, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string FuelDate
        {
            get { return _Fueldate; }
            set { _Fueldate = value; }
        }

        [ModelDB]
        public string FuelType
        {
            get { return _FuelType; }
            set { _FuelType = value; }
        }

        /// <summary>
        /// Price is backed by _price and held as text, so it carries no numeric type of its own.
        /// </summary>
        [ModelDB]
        public string Price
        {
            get { return _price; }
            set { _price = value; }
        }

        [ModelDB]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        [ModelDB]
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        /// <summary>
        /// Of all the properties here, only inserted lacks a ModelDB attribute, yet it is the name
        /// GetBillNoFieldName returns.
        /// </summary>
        public string inserted
        {
            get { return _inserted; }
            set { _inserted = value; }
        }

        public override string GetBillNoFieldName()
        {
            return "inserted";
        }
    }
}

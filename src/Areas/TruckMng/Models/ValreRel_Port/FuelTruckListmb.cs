/*
 * Model for a per-truck fuel listing: truck and driver codes, fuel type, quantity, a begin date,
 * an end date and an amount, all held as strings defaulting to empty. It sets an empty table name,
 * marks no property with ModelDB, and keeps the base GetBillNoFieldName.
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
    public class FuelTruckListmb : ModelObjectBillBody
    {
        private string _TRUCKNO = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _FuelType = string.Empty;
        private string _FuelQty = string.Empty;
        private string _beginDate = string.Empty;
        private string _endDate = string.Empty;
        private string _Amount = string.Empty;

        public FuelTruckListmb()
        {
            // TableName is an empty string, not null, so no table is named for this model.
            this.TableName = "";
        }

        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }
        public string DRVCODE
        {
            get { return _DRVCODE; }
            set { _DRVCODE = value; }
        }
        public string FuelType
        {
            get { return _FuelType; }
            set { _FuelType = value; }
        }
        public string FuelQty
        {
            get { return _FuelQty; }
            set { _FuelQty = value; }
        }
        /// <summary>
        /// The property names begindate and enddate are lower-case while their fields are
        /// _beginDate and _endDate; Newtonsoft serialization uses the property names.
        /// </summary>
        public string begindate
        {
            get { return _beginDate; }
            set { _beginDate = value; }
        }
        public string enddate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        public string Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
    }
}

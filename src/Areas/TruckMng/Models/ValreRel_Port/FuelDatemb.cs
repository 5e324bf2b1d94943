/*
 * Model classes for rows of the tValreRel_Port_FuelDate table, each holding one truck's fuel
 * entry: truck number, driver code and name, fuel type, quantity and date. Every value is a string
 * that starts empty, and GID is the only property flagged IsPrimary. FuelDate_Truckmb shares the
 * table and all the fields, and differs only in naming TRUCKNO instead of inserted as its
 * bill-number field.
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
    public class FuelDatemb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _DRVNAME = string.Empty;

        private string _FuelType = string.Empty;
        private string _FuelQty = string.Empty;
        private string _FuelDate = string.Empty;
        private string _inserted = string.Empty;

        public FuelDatemb()
        {
            // The table name is set here, and FuelDate_Truckmb's implicit constructor runs this
            // one, so both classes map to the same table.
            this.TableName = "tValreRel_Port_FuelDate";
        }

        [ModelDB(MDBType = ModelDBOprationType.O_ALL, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }

        [ModelDB]
        public string DRVCODE
        {
            get { return _DRVCODE; }
            set { _DRVCODE = value; }
        }

        /// <summary>
        /// Unlike its neighbours, DRVNAME carries no ModelDB attribute; inserted below is the same.
        /// </summary>
        public string DRVNAME
        {
            get { return _DRVNAME; }
            set { _DRVNAME = value; }
        }

        [ModelDB]
        public string FuelType
        {
            get { return _FuelType; }
            set { _FuelType = value; }
        }

        [ModelDB]
        public string FuelQty
        {
            get { return _FuelQty; }
            set { _FuelQty = value; }
        }

        [ModelDB]
        public string FuelDate
        {
            get { return _FuelDate; }
            set { _FuelDate = value; }
        }

        public string inserted
        {
            get { return _inserted; }
            set { _inserted = value; }
        }

        /// <summary>
        /// Returns a field name rather than a value: the string "inserted" names the property
        /// declared above.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "inserted";
        }
    }

    [JsonObject]
    public class FuelDate_Truckmb : FuelDatemb
    {
        public override string GetBillNoFieldName()
        {
            return "TRUCKNO";
        }
    }
}

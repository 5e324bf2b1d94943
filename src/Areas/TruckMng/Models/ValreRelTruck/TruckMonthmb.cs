/*
 * Maps a monthly row of tValreRelTruck_Month through the ModelObjectBillBody base. The two
 * overrides tell the base which field is the bill number and which marks time. GID is the key,
 * while TRUCKNO, ACCDATE, ZJF, BXF and GZCR are mapped columns, and XLCR and ZCR have no
 * attribute. Every value, ACCDATE included, is a string starting empty.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruck
{
    using CalbeRo.Areas.TruckMng.Models;
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    /// <summary>
    /// Monthly cost row per vehicle in tValreRelTruck_Month, linked to the vehicle through TRUCKNO.
    /// </summary>
    [JsonObject]
    public class TruckMonthmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _ACCDATE = string.Empty;
        /// <summary>
        /// ZJF, BXF and GZCR are strings rather than decimals, so non-numeric text is kept as given
        /// and any totals need a conversion outside these accessors.
        /// </summary>
        private string _ZJF = string.Empty;
        private string _BXF = string.Empty;
        private string _GZCR = string.Empty;
        private string _XLCR = string.Empty;
        private string _ZCR = string.Empty;

        public TruckMonthmb()
        {
            base.TableName = "tValreRelTruck_Month";
        }

        /// <summary>
        /// Returns "TRUCKNO" in upper case, matching this class's own property. The vehicle head
        /// class returns "TruckNo" in mixed case for its own property of that name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "TRUCKNO";
        }

        /// <summary>
        /// Returns an empty string, so this row names no time-mark field to the base.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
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
        public string TRUCKNO
        {
            get
            {
                return this._TRUCKNO;
            }
            set
            {
                this._TRUCKNO = value;
            }
        }

        [ModelDB]
        public string ACCDATE
        {
            get
            {
                return this._ACCDATE;
            }
            set
            {
                this._ACCDATE = value;
            }
        }

        [ModelDB]
        public string ZJF
        {
            get
            {
                return this._ZJF;
            }
            set
            {
                this._ZJF = value;
            }
        }

        [ModelDB]
        public string BXF
        {
            get
            {
                return this._BXF;
            }
            set
            {
                this._BXF = value;
            }
        }

        [ModelDB]
        public string GZCR
        {
            get
            {
                return this._GZCR;
            }
            set
            {
                this._GZCR = value;
            }
        }

        /// <summary>
        /// XLCR and ZCR carry no ModelDB attribute, unlike GZCR above, so they are not mapped
        /// columns and only travel with the object.
        /// </summary>
        public string XLCR
        {
            get
            {
                return this._XLCR;
            }
            set
            {
                this._XLCR = value;
            }
        }

        public string ZCR
        {
            get
            {
                return this._ZCR;
            }
            set
            {
                this._ZCR = value;
            }
        }
    }
}

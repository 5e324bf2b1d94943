/*
 * Maps one row of the op_bulk_station_kc table. The row is keyed by the combination of ORGCODE,
 * STATION and GOODCODE, each tagged as a primary key. PKGS and KGS are plain decimal columns that
 * start at zero.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpBulk
{
    [JsonObjectAttribute]
    public class MsOpBulkStationKc:ModelObjectBillBody
    {
        /// <summary>
        /// Unlike the other two keys, this one starts as "*" rather than empty, so a new row
        /// carries that value unless the caller sets it.
        /// </summary>
        private string _ORGCODE = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Primary, IsPrimary = true)]
        public string ORGCODE
        {
            get { return _ORGCODE; }
            set { _ORGCODE = value; }
        }

        private string _STATION = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Primary, IsPrimary = true)]
        public string STATION
        {
            get { return _STATION; }
            set { _STATION = value; }
        }


        private string _GOODCODE = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Primary, IsPrimary = true)]
        public string GOODCODE
        {
            get { return _GOODCODE; }
            set { _GOODCODE = value; }
        }

        private decimal _pkgs = 0;
        [ModelDBAttribute]
        public decimal PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }


        private decimal _kgs = 0;
        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        public MsOpBulkStationKc()
        {
            // The table name is fixed here, so every instance targets the same table.
            this.TableName = "op_bulk_station_kc";
        }
    }
}

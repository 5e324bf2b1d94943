/*
 * Describes one row of table op_Bulk_station_kc_modify as a bill child object for the HcUtility
 * model layer. Each stored column is a ModelDB-marked property over a private backing field.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpBulk
{
    /// <summary>
    /// Marked for Newtonsoft.Json so that the row is serialized and deserialized as a JSON object.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpBulkKcModify : ModelObjectBillBody
    {
        /// <summary>
        /// Every new instance gets a fresh GUID string as its key, so rows created without an
        /// explicit GID do not collide.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        private string _custno = string.Empty;
        private string _StationNo = string.Empty;
        private string _OP = string.Empty;
        private string _bsdate = string.Empty;
        /// <summary>
        /// Quantities start at 0 and the strings start empty, so unset columns are never null.
        /// </summary>
        private decimal _pkgs = 0;
        private decimal _kgs = 0;
        private string _REMARK = "";


        public MsOpBulkKcModify()
        {
            // The base class's TableName is set here, in the constructor, naming the table the row
            // is stored in.
            base.TableName = "op_Bulk_station_kc_modify";
        }

        /// <summary>
        /// The only property marked IsPrimary, with AnyOpration as its operation type.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AnyOpration, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }

        [ModelDB]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        [ModelDB]
        public string STATIONNO
        {
            get { return _StationNo; }
            set { _StationNo = value; }
        }

        [ModelDB]
        public string BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }

        [ModelDB]
        public decimal PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }

        [ModelDB]
        public decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }

        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
    }
}

/*
 * Models one row of op_railway_bill_road as a bill-body record; the constructor names the table.
 * Each property is a string wrapping a field that defaults to empty. Stations come as name and ID
 * pairs for the FR and TO ends.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpRailwayBill
{
     [Newtonsoft.Json.JsonObject]
    public class MsOpRailwayBillRoad : ModelObjectBillBody
    {
        public MsOpRailwayBillRoad()
        {
            this.TableName = "op_railway_bill_road";
        }

        /// <summary>
        /// GID and BSNO both carry SysFlag with IsPrimary, so two fields are marked primary
        /// together.
        /// </summary>
        private string _gid = "";
        [ModelDB(MDBType = ModelDBOprationType.SysFlag, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _BSNO = "";
        [ModelDB(MDBType = ModelDBOprationType.SysFlag, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// SORTNO is text, not a number, so its default is empty rather than zero.
        /// </summary>
        private string _sortno = "";
        [ModelDB]
        public string SORTNO
        {
            get { return _sortno; }
            set { _sortno = value; }
        }
        private string _carrier = "";
        [ModelDB]
        public string CARRIER
        {
            get { return _carrier; }
            set { _carrier = value; }
        }
        private string _frstation = "";
        [ModelDB]
        public string FRSTATION
        {
            get { return _frstation; }
            set { _frstation = value; }
        }
        /// <summary>
        /// Each ID field sits beside its display name and is set independently; nothing here keeps
        /// a name and its ID in step.
        /// </summary>
        private string _frstationid = "";
        [ModelDB]
        public string FRSTATIONID
        {
            get { return _frstationid; }
            set { _frstationid = value; }
        }
        private string _tostation = "";
        [ModelDB]
        public string TOSTATION
        {
            get { return _tostation; }
            set { _tostation = value; }
        }
        private string _tostationid = "";
        [ModelDB]
        public string TOSTATIONID
        {
            get { return _tostationid; }
            set { _tostationid = value; }
        }
        private string _remark = "";
        [ModelDB]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}

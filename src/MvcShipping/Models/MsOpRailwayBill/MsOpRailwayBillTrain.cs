/*
 * Models one row of op_railway_bill_train as a bill-body record; the constructor names the table.
 * Unlike the road model, it mixes text fields with numeric ones for weights and counts. All of
 * them carry plain ModelDB attributes except the key pair.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpRailwayBill
{
     [Newtonsoft.Json.JsonObject]
    public class MsOpRailwayBillTrain : ModelObjectBillBody
    {
        public MsOpRailwayBillTrain()
        {
            this.TableName = "op_railway_bill_train";
        }

        /// <summary>
        /// As on the road model, GID and BSNO are both flagged SysFlag and primary.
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
        private string _sortno = "";
        [ModelDB]
        public string SORTNO
        {
            get { return _sortno; }
            set { _sortno = value; }
        }
        private string _trainno = "";
        [ModelDB]
        public string TRAINNO
        {
            get { return _trainno; }
            set { _trainno = value; }
        }
        private string _carrier = "";
        [ModelDB]
        public string CARRIER
        {
            get { return _carrier; }
            set { _carrier = value; }
        }
        /// <summary>
        /// Numeric fields default to 0 and are non-nullable, so an unset weight or count reads the
        /// same as an entered zero.
        /// </summary>
        private decimal _kgs = 0;
        [ModelDB]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        /// <summary>
        /// SHAFTNUM and AFTERPKGS are int, while KGS, TRAINKGS and AFTERKGS are decimal, so only
        /// the weights can hold fractions such as 12.5.
        /// </summary>
        private int _shaftnum = 0;
        [ModelDB]
        public int SHAFTNUM
        {
            get { return _shaftnum; }
            set { _shaftnum = value; }
        }
        private decimal _trainkgs = 0;
        [ModelDB]
        public decimal TRAINKGS
        {
            get { return _trainkgs; }
            set { _trainkgs = value; }
        }
        private string _remark = "";
        [ModelDB]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// AFTERPKGS and AFTERKGS are separate from KGS and TRAINKGS, and the class derives none of
        /// these from one another.
        /// </summary>
        private int _afterpkgs = 0;
        [ModelDB]
        public int AFTERPKGS
        {
            get { return _afterpkgs; }
            set { _afterpkgs = value; }
        }

        private decimal _afterkgs = 0;
        [ModelDB]
        public decimal AFTERKGS
        {
            get { return _afterkgs; }
            set { _afterkgs = value; }
        }
        private string _tanktype = "";
        [ModelDB]
        public string TANKTYPE
        {
            get { return _tanktype; }
            set { _tanktype = value; }
        }
    }
}

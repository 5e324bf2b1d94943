/*
 * Holds one railway tracking entry per instance: container, seal, train, activity, location and
 * distance values, with TK_ID and BSNO as the two properties flagged IsPrimary. Every property
 * carries a ModelDB attribute. Strings default to empty and decimals to zero, so a freshly built
 * instance holds no null strings. The constructor binds the type to op_railway_tracking.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpRailway
{
    [JsonObject]
    public class MsOpRailwayTracking : ModelObjectBillBody
    {
        /// <summary>
        /// Backs TK_ID even though the names differ; the JSON member name comes from the public
        /// property, TK_ID, not from this private field.
        /// </summary>
        private string _gid = "";
        [ModelDB(MDBType = ModelDBOprationType.WAIL, IsPrimary = true)]
        public string TK_ID
        {
            get { return _gid; }
            set { _gid = value; }
        }


        /// <summary>
        /// Also flagged IsPrimary, like TK_ID, so the key is the pair of values rather than either
        /// one alone.
        /// </summary>
        private string _BSNO = "";
        [ModelDB(MDBType = ModelDBOprationType.WAIL, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _sortno = "";
        [ModelDB()]
        public string SORTNO
        {
            get { return _sortno; }
            set { _sortno = value; }
        }


        private string _inputby = "";
        [ModelDB()]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        /// <summary>
        /// INPUTDATE and TRACKDATE are plain strings, so no date parsing or format check happens
        /// here; whatever text is set is the text stored and serialized.
        /// </summary>
        private string _inputdate = "";
        [ModelDB()]
        public string INPUTDATE
        {
            get { return _inputdate; }
            set { _inputdate = value; }
        }

        private string _trackdate = "";
        [ModelDB()]
        public string TRACKDATE
        {
            get { return _trackdate; }
            set { _trackdate = value; }
        }
        private string _cntrno = "";
        [ModelDB()]
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }

        private string _sealno = "";
        [ModelDB()]
        public string SEALNO
        {
            get { return _sealno; }
            set { _sealno = value; }
        }

        private string _efcntr = "";
        [ModelDB()]
        public string EFCNTR
        {
            get { return _efcntr; }
            set { _efcntr = value; }
        }

        private string _trainno = "";
        [ModelDB()]
        public string TRAINNO
        {
            get { return _trainno; }
            set { _trainno = value; }
        }

        private string _frtrainno = "";
        [ModelDB()]
        public string FRTRAINNO
        {
            get { return _frtrainno; }
            set { _frtrainno = value; }
        }
        private string _activity = "";
        [ModelDB()]
        public string ACTIVITY
        {
            get { return _activity; }
            set { _activity = value; }
        }

        private string _location = "";
        [ModelDB()]
        public string LOCATION
        {
            get { return _location; }
            set { _location = value; }
        }

        private string _locationid = "";
        [ModelDB()]
        public string LOCATIONID
        {
            get { return _locationid; }
            set { _locationid = value; }
        }


        /// <summary>
        /// DISTANCE and DISTANCEDEST default to 0M, so an unset distance cannot be told apart from
        /// a real zero.
        /// </summary>
        private decimal _distance = 0M;
        [ModelDB()]
        public decimal DISTANCE
        {
            get { return _distance; }
            set { _distance = value; }
        }

        private decimal _DISTANCEDEST = 0M;
        [ModelDB()]
        public decimal DISTANCEDEST
        {
            get { return _DISTANCEDEST; }
            set { _DISTANCEDEST = value; }
        }

        private string _remark = "";
        [ModelDB()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }


        /// <summary>
        /// Sets only the TableName inherited from ModelObjectBillBody, because every field already
        /// has its own initialiser, which runs before this body.
        /// </summary>
        public MsOpRailwayTracking()
        {
            this.TableName = "op_railway_tracking";
        }

    }
}

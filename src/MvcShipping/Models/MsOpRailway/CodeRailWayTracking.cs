/*
 * Describes a tracking-code record with three string properties (GID, TRACKINGCODE, REMARK), each
 * starting as an empty string rather than null and each carrying a ModelDB attribute. The
 * constructor binds the type to the code_railwaytracking table.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpRailway
{
    [JsonObject]
    public class CodeRailWayTracking : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        /// <summary>
        /// GID is the only property flagged IsPrimary, so it alone serves as this record's key.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.WAIL, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }


        private string _TRACKINGCODE = string.Empty;
        [ModelDB()]
        public string TRACKINGCODE
        {
            get { return _TRACKINGCODE; }
            set { _TRACKINGCODE = value; }
        }

        private string _REMARK = string.Empty;
        [ModelDB()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        public CodeRailWayTracking()
        {
            this.TableName = "code_railwaytracking";
        }

    }
}

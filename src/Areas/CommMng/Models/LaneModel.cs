/*
 * Holds one lane record as five strings for Newtonsoft JSON serialization: GID, lane number, lane
 * name, English lane name and code. Each field starts as an empty string rather than null.
 */
namespace CalbeRo.Areas.CommMng.Models
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class LaneModel
    {
        private string _GID = string.Empty;
        public string GID
        {
            get { return _GID; }
            // Every property here passes values through with no validation or trimming, so null or
            // blank values are kept as given.
            set { _GID = value; }
        }
        ///
        /// 检录线编号
        ///
        private string _laneid = string.Empty;
        public string LANEID
        {
            get { return _laneid; }
            set { _laneid = value; }
        }
        ///
        /// 检录线名称
        ///
        private string _lane = string.Empty;
        public string LANE
        {
            get { return _lane; }
            set { _lane = value; }
        }
        ///
        /// 英文检录线名称
        ///
        private string _laneen = string.Empty;
        /// <summary>
        /// Set separately from LANE; neither setter fills in the other.
        /// </summary>
        public string LANEEN
        {
            get { return _laneen; }
            set { _laneen = value; }
        }
        ///
        /// 编码
        ///
        private string _edicode = string.Empty;
        public string EDICODE
        {
            get { return _edicode; }
            set { _edicode = value; }
        }
    }
}

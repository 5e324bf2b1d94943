/*
 * Holds one detail row tied to a source by SourceID as three string properties that Json.NET can
 * serialize; every backing field starts as an empty string, so a property reads as empty rather
 * than null until a caller assigns null.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    public class SourceDetailModel
    {
        private string _sourcedetailid = string.Empty;
        private string _sourceid = string.Empty;
        private string _sourcedetail = string.Empty;


        public string SourceDetailID
        {
            get { return _sourcedetailid; }
            set { _sourcedetailid = value; }
        }
        public string SourceID
        {
            get { return _sourceid; }
            set { _sourceid = value; }
        }
        public string SourceDetail
        {
            get { return _sourcedetail; }
            set { _sourcedetail = value; }
        }
    }
}

/*
 * Holds a source's ID, name and CorpID as strings for Json.NET serialization; the fields start
 * empty, so a new model returns empty strings, not null, until a caller assigns null.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    public class SourceModel
    {
        private string _sourceid = string.Empty;
        private string _sourceName = string.Empty;
        private string _corpid = string.Empty;

        public string SourceID
        {
            set { _sourceid = value; }
            get { return _sourceid; }
        }
        public string SourceName
        {
            set { _sourceName = value; }
            get { return _sourceName; }
        }

        public string CorpID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
    }
}

using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One inbound-warehouse row posted by the grid as JSON; WmsIn1 is the GID, the others follow the grid's columns.
    /// </summary>
    [Serializable]
    public class JsonWmsInEntity4
    {
        public JsonWmsInEntity4()
        {
        }

        public string WmsIn1 { get; set; }
        public string WmsIn2 { get; set; }
        public string WmsIn3 { get; set; }
        public string WmsIn4 { get; set; }
        public string WmsIn5 { get; set; }
        public string WmsIn6 { get; set; }
        public string WmsIn7 { get; set; }
        public string WmsIn8 { get; set; }
        public string WmsIn9 { get; set; }
        public string WmsIn10 { get; set; }
        public string WmsIn11 { get; set; }
        public string WmsIn12 { get; set; }
        public string WmsIn13 { get; set; }
        public string WmsIn14 { get; set; }
        public string WmsIn15 { get; set; }
        public string WmsIn16 { get; set; }
        public string WmsIn17 { get; set; }
    }
}

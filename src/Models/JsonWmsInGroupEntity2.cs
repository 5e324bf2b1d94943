/*
 * Wraps a list of JsonWmsInEntity2 items so that a JSON array from the page binds to one object.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// 入库明细集合实体(JsonWmsInEntity2 的集合,由页面以JSON提交)
    /// </summary>
    public class JsonWmsInGroupEntity2
    {
        /// <summary>
        /// Starts null, because nothing here creates the list, so readers must check it before use.
        /// </summary>
        private List<JsonWmsInEntity2> _json_WmsIn_entities;

        public JsonWmsInGroupEntity2()
        {
        }

        public List<JsonWmsInEntity2> JsonWmsInEntities
        {
            get { return _json_WmsIn_entities; }
            set { _json_WmsIn_entities = value; }
        }
    }
}

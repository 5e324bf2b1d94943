/*
 * Wraps a list of JsonWmsInEntity items so that a JSON array from the page binds to one object.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// 入库明细集合实体(JsonWmsInEntity 的集合,由页面以JSON提交)
    /// </summary>
    public class JsonWmsInGroupEntity
    {
        /// <summary>
        /// Starts null, because nothing here creates the list, so readers must check it before use.
        /// </summary>
        private List<JsonWmsInEntity> _json_WmsIn_entities;

        public JsonWmsInGroupEntity()
        {
        }

        public List<JsonWmsInEntity> JsonWmsInEntities
        {
            get { return _json_WmsIn_entities; }
            set { _json_WmsIn_entities = value; }
        }
    }
}

/*
 * Wraps a list of JsonWmsInEntity4 items under one property. The list is null until a caller
 * assigns one.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
    public class JsonWmsInGroupEntity4
    {
        private List<JsonWmsInEntity4> _json_WmsIn_entities;

        /// <summary>
        /// 入库单表Json数组
        /// </summary>
        public List<JsonWmsInEntity4> JsonWmsInEntities
        {
            get { return _json_WmsIn_entities; }
            set { _json_WmsIn_entities = value; }
        }
    }
}

/*
 * Wraps a List<JsonOpBlissueEntity> in one property; the empty constructor leaves it null, so a
 * caller must assign a list before adding items or iterating.
 */
namespace CalbeRo.Models
{
    using System.Collections.Generic;
    /// <summary>
    /// 数据实体类
    /// </summary>
    public class JsonOpBlissueGroupEntity
    {
        private List<JsonOpBlissueEntity> _json_OpBlissue_entities;

        public JsonOpBlissueGroupEntity()
        {

        }

        public List<JsonOpBlissueEntity> JsonOpBlissueEntities
        {
            get
            {
                return _json_OpBlissue_entities;
            }
            set
            {
                _json_OpBlissue_entities = value;
            }
        }

    }
}

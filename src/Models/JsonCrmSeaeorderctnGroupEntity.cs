/*
 * Wraps one list of JsonCrmSeaeorderctnEntity items behind a get/set property; the list is null
 * until a caller assigns one, since the constructor creates none.
 */
using System.Collections.Generic;
using System.Web;

namespace CalbeRo.Models
{
    public class JsonCrmSeaeorderctnGroupEntity
    {
        private List<JsonCrmSeaeorderctnEntity> _json_CrmSeaeorderctn_entities;
        public JsonCrmSeaeorderctnGroupEntity()
        {
        }

        public List<JsonCrmSeaeorderctnEntity> JsonCrmSeaeorderctnEntities
        {
            get { return _json_CrmSeaeorderctn_entities; }
            set { _json_CrmSeaeorderctn_entities = value; }
        }
    }
}

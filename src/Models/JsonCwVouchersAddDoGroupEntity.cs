/*
 * Holds a single list of JsonCwVouchersAddDoEntity items through a get/set property; the
 * constructor leaves that list null until a caller sets it.
 */
using System.Collections.Generic;
using System.Web;

namespace CalbeRo.Models
{
    public class JsonCwVouchersAddDoGroupEntity
    {
        private List<JsonCwVouchersAddDoEntity> _json_CwVouchersAddDo_entities;
        public JsonCwVouchersAddDoGroupEntity()
        {
        }

        public List<JsonCwVouchersAddDoEntity> JsonCwVouchersAddDoEntities
        {
            get { return _json_CwVouchersAddDo_entities; }
            set { _json_CwVouchersAddDo_entities = value; }
        }
    }
}

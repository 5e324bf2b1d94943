/*
 * Wraps a list of JsonAccountEntity items in one serializable object. The constructor creates no
 * list, so JsonAccountEntities is null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    [Serializable]
    public class JsonAccountGroupEntity
    {
        private List<JsonAccountEntity> _json_Account_entities;

        public JsonAccountGroupEntity()
        {
        }

        public List<JsonAccountEntity> JsonAccountEntities
        {
            get { return _json_Account_entities; }
            set { _json_Account_entities = value; }
        }
    }
}

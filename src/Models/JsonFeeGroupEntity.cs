/*
 * Groups JsonFeeEntity objects in one list. The list starts null, so a caller must assign
 * JsonFeeEntities before adding to it.
 */
using System.Collections.Generic;
using CalbeRo.Models;

namespace CalbeRo.Models
{ 
    public class JsonFeeGroupEntity
    {
        #region fields
        List<JsonFeeEntity> _json_fee_entities;
        #endregion

        #region construct functions

        public JsonFeeGroupEntity()
        {

        }
        #endregion

        #region properties

        public List<JsonFeeEntity> JsonFeeEntities
        {
            get { return _json_fee_entities; }
            set { _json_fee_entities = value; }
        }

        #endregion
    }
}

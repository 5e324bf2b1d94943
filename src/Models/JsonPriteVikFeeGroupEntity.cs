/*
 * Wraps a list of JsonPriteVikFeeEntity items in one object with a single get/set property.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class JsonPriteVikFeeGroupEntity
    {
       
        private List<JsonPriteVikFeeEntity> _json_PriteVikFee_entities;      

        /// <summary>
        /// The empty constructor leaves the list null, so callers must assign
        /// JsonPriteVikFeeEntities before iterating over it or adding to it.
        /// </summary>
        public JsonPriteVikFeeGroupEntity() 
        {
        }	
	
        public List<JsonPriteVikFeeEntity> JsonPriteVikFeeEntities
        {
	    set{  _json_PriteVikFee_entities=value;}
	    get{return _json_PriteVikFee_entities;}
        }
        
    }
}

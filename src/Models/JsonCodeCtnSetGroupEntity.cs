/*
 * Wraps a list of JsonCodeCtnSetEntity items in one property so a whole batch travels as a single
 * object; the list is null until assigned and is stored as given.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
   public class JsonCodeCtnSetGroupEntity
    {
       private List<JsonCodeCtnSetEntity> _json_CodeCtnSet_entities;
       public List<JsonCodeCtnSetEntity> JsonCodeCtnSetEntities
       {
           get
           {
               return this._json_CodeCtnSet_entities;
           }
           set
           {
               this._json_CodeCtnSet_entities = value;
           }
       }
    }
}

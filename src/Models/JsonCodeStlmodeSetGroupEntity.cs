/*
 * Wraps a list of JsonCodeStlmodeSetEntity items as a single object, exposing the list through one
 * get/set property.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class JsonCodeStlmodeSetGroupEntity
    {
        #region Model
        /// <summary>
        /// Null until it is assigned, since the class never creates the list itself.
        /// </summary>
        private List<JsonCodeStlmodeSetEntity> _json_CodeStlmodeSet_entities;

        public List<JsonCodeStlmodeSetEntity> JsonCodeStlmodeSetEntities
        {
            set { _json_CodeStlmodeSet_entities = value; }
            get { return _json_CodeStlmodeSet_entities; }
        }
        #endregion Model

    }
}

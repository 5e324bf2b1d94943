/*
 * Wraps a list of JsonSysDeptEntity items in one serializable object. The constructor creates no
 * list, so JsonSysDeptEntities is null until a caller assigns it.
 */
using System;
using System.Collections.Generic;




namespace CalbeRo.Models
{
    [Serializable]
    public class JsonSysDeptGroupEntity
    {
        private List<JsonSysDeptEntity> _json_SysDept_entities;

        public JsonSysDeptGroupEntity()
        {
        }
        /// <summary> 
        /// 返回数据源对象 
        /// </summary> 
        public List<JsonSysDeptEntity> JsonSysDeptEntities
        {
            get { return _json_SysDept_entities; }
            set { _json_SysDept_entities = value; }
        }

    }
}

/*
 * Wraps a list of JsonSysBankEntity items under one property. The list is null until a caller
 * assigns one.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
    public class JsonSysBankGroupEntity
    {
        private List<JsonSysBankEntity> _json_SysBank_entities;

        /// <summary>
        /// 银行表Json数组
        /// </summary>
        public List<JsonSysBankEntity> JsonSysBankEntities
        {
            get { return _json_SysBank_entities; }
            set { _json_SysBank_entities = value; }
        }

    }
}

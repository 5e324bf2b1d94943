/*
 * Wraps a list of JsonUserEntity items under one property. The list stays null until assigned.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
    public class JsonUserGroupEntity
    {
        private List<JsonUserEntity> _json_User_entities;

        /// <summary>
        /// 用户表Json数组
        /// </summary>
        public List<JsonUserEntity> JsonUserEntities
        {
            get { return _json_User_entities; }
            set { _json_User_entities = value; }
        }
    }
}

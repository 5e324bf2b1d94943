using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// Grid column settings posted by the page as JSON: the columns and the rows shown per page.
    /// </summary>
    [Serializable]
    public class JsonColumnGroupEntity
    {
        public JsonColumnGroupEntity()
        {
        }

        public List<JsonColumnEntity> JsonColumnEntities { get; set; }
        public int ShowCount { get; set; }
    }
}

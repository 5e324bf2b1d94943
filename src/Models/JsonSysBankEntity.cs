using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One bank account row posted by the bank grid as JSON; SysBank1 is the GID.
    /// </summary>
    [Serializable]
    public class JsonSysBankEntity
    {
        public JsonSysBankEntity()
        {
        }

        public string SysBank1 { get; set; }
        public string SysBank6 { get; set; }
    }
}

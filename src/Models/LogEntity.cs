using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One operation log line (table sys_log).
    /// </summary>
    [Serializable]
    public class LogEntity
    {
        public LogEntity()
        {
        }

        public string GID { get; set; }
        public string Name { get; set; }
        public string LogType { get; set; }
        public string LogContent { get; set; }
        public string CreateUserID { get; set; }
    }
}

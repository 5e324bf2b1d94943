using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// An action (table [action]) of a module that users are granted through user_action.
    /// </summary>
    [Serializable]
    public class ActionEntity
    {
        public ActionEntity()
        {
        }

        public string GID { get; set; }
        public string ActionName { get; set; }
        public string Description { get; set; }
        public string ModuleID { get; set; }
        public string CreateUserID { get; set; }
        public ModuleEntity ModuleEntity { get; set; }
    }
}

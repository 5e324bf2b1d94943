using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// A user's saved setting (table user_setting); XML holds the setting itself, e.g. a grid's columns.
    /// </summary>
    [Serializable]
    public class UserSettingEntity
    {
        public UserSettingEntity()
        {
        }

        public string GID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
        public string Url { get; set; }
        public string Page { get; set; }
        public string Xml { get; set; }
        public string UserID { get; set; }
        public string CreateUser { get; set; }
        public DateTime CreateTime { get; set; }
        public string ModifiedUser { get; set; }
        public DateTime ModifiedTime { get; set; }
    }
}

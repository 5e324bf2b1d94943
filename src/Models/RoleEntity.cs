using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// Role (table role) that users are granted through user_role.
    /// </summary>
    [Serializable]
    public class RoleEntity
    {
        public RoleEntity()
        {
        }

        public string GID { get; set; }
        public string RoleName { get; set; }
        public string RoleDescription { get; set; }
        public string CreateUserID { get; set; }
        public DateTime CreateTime { get; set; }
        public string ModifiedUserID { get; set; }
        public DateTime ModifiedTime { get; set; }
        public int State { get; set; }
        public int Sort { get; set; }
    }
}

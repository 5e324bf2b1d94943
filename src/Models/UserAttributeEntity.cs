using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 用户扩展属性实体类 (user_attribute); RefEntity holds the user's own value of the attribute
    /// (user_userattribute) when the attribute is read for one user.
    /// </summary>
    public class UserAttributeEntity
    {
        public UserAttributeEntity() { }

        public string Gid { get; set; }

        public string AttributeName { get; set; }

        public string Description { get; set; }

        public string DefaultValue { get; set; }

        public string CreateUserID { get; set; }

        public DateTime CreateTime { get; set; }

        public string ModifiedUserID { get; set; }

        public DateTime ModifiedTime { get; set; }

        public int State { get; set; }

        public int Sort { get; set; }

        public UserAttributeRefEntity RefEntity { get; set; }
    }
}

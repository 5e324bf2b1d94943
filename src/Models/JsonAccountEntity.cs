using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One bank account row posted by the account grid as JSON; Account1 is the GID, Account9 the link id.
    /// </summary>
    [Serializable]
    public class JsonAccountEntity
    {
        public JsonAccountEntity()
        {
        }

        public string Account1 { get; set; }
        public string Account2 { get; set; }
        public string Account3 { get; set; }
        public string Account4 { get; set; }
        public string Account5 { get; set; }
        public string Account6 { get; set; }
        public string Account7 { get; set; }
        public string Account8 { get; set; }
        public string Account9 { get; set; }
    }
}

using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// One status a business has reached (table op_status), as the fee checks read it.
    /// </summary>
    [Serializable]
    public class OpStatusEntity
    {
        public string Status { get; set; }
    }
}

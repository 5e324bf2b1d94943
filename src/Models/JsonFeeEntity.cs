using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One fee row posted by the fee grid as JSON; fee1 is the fee id, the others follow the grid's columns.
    /// </summary>
    [Serializable]
    public class JsonFeeEntity
    {
        public JsonFeeEntity()
        {
        }

        public string fee1 { get; set; }
        public string fee3 { get; set; }
        public string fee4 { get; set; }
        public string fee5 { get; set; }
        public decimal fee6 { get; set; }
        public decimal fee7 { get; set; }
        public decimal fee8 { get; set; }
        public decimal fee9 { get; set; }
        public string fee10 { get; set; }
        public decimal fee11 { get; set; }
        public string fee12 { get; set; }
        public string fee13 { get; set; }
        public bool fee14 { get; set; }
    }
}

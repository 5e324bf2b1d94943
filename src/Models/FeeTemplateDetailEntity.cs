using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One fee line of a fee template.
    /// </summary>
    [Serializable]
    public class FeeTemplateDetailEntity
    {
        public FeeTemplateDetailEntity()
        {
        }

        public string GID { get; set; }
        public int FeeType { get; set; }
        public string FeeName { get; set; }
        public string CustomerName { get; set; }
        public int Client { get; set; }
        public string Unit { get; set; }
        public decimal UnitPrice { get; set; }
        public string Currency { get; set; }
        public decimal ExchangeRate { get; set; }
        public string Remark { get; set; }
        public int Sort { get; set; }
        public string CreateUser { get; set; }
        public string ModifiedUser { get; set; }
        public string TemplateID { get; set; }
        public string FeeCode { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// Invoice book: a numbered range of invoices with its items.
    /// </summary>
    [Serializable]
    public class InvoiceBookEntity
    {
        public InvoiceBookEntity()
        {
        }

        public string GID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
        public string InvoiceCode { get; set; }
        public string InvoiceNumStart { get; set; }
        public string InvoiceNumEnd { get; set; }
        public int InvoiceTotal { get; set; }
        public bool IsLock { get; set; }
        public bool IsDelete { get; set; }
        public string CreateUser { get; set; }
        public string CompanyID { get; set; }
        public IList<InvoiceBookItemEntity> InvoiceBookItemEntities { get; set; }
        public DateTime CreateTime { get; set; }
        public string ModifiedUser { get; set; }
        public DateTime ModifiedTime { get; set; }
        public string DeleteUser { get; set; }
        public DateTime DeleteTime { get; set; }
    }
}

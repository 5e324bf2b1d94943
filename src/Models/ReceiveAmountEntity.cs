using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// Amount received from a client, settled against fees.
    /// </summary>
    [Serializable]
    public class ReceiveAmountEntity
    {
        public ReceiveAmountEntity()
        {
        }

        public string GID { get; set; }
        public string Currency { get; set; }
        public decimal DoAmount { get; set; }
        public string SettleUser { get; set; }
        public string Description { get; set; }
        public string ClientID { get; set; }
        public decimal ReceiveAmount { get; set; }
        public string CreateUser { get; set; }
        public DateTime CreateTime { get; set; }
        public string ModifiedUser { get; set; }
        public DateTime ModifiedTime { get; set; }
        public DateTime SettleTime { get; set; }
        public string Remark { get; set; }
        public bool IsDelete { get; set; }
        public string DeleteUser { get; set; }
        public DateTime DeleteTime { get; set; }
        public bool IsFinish { get; set; }
        public string Bank { get; set; }
        public string Account { get; set; }
        public string CompanyID { get; set; }
        public int SettleType { get; set; }
        public string VoucherNO { get; set; }
        public string NO { get; set; }
    }
}

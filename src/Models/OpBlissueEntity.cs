using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// Bill of lading issue record (op_blissue).
    /// </summary>
    [Serializable]
    public class OpBlissueEntity
    {
        public OpBlissueEntity()
        {
        }

        public string BSNO { get; set; }
        public string BLNO { get; set; }
        public string BLNAME { get; set; }
        public string BLSTATUS { get; set; }
        public string BLORDERNO { get; set; }
        public string ISSUETYPE { get; set; }
        public string OPNAME { get; set; }
        public string BSINKNO { get; set; }
        public string REMARK { get; set; }
        public bool DElFLAG { get; set; }
        public string EXPRESSCORP { get; set; }
        public string EXPRESSNO { get; set; }
        public bool ISADD { get; set; }
        public DateTime PUTSINGLETIME { get; set; }
        public string PUTSINGLE { get; set; }
        public DateTime PAYTIME { get; set; }
        public decimal PAYRMB { get; set; }
        public decimal PAYUSD { get; set; }
        public string ID { get; set; }
        public DateTime OPTIME { get; set; }
        public string SALE { get; set; }
    }
}

/*
 * Holds one row of a container company's customer statement report as plain string properties,
 * each defaulting to empty so none reads as null unless null is assigned. Unlike the table-backed
 * models, it sets no table name and marks no property with ModelDB, so it inherits
 * ModelObjectBillHead without adding any mapping of its own.
 */
using HcUtility;
using HcUtility.Core;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.Import.Models.RptReceiptList
{
    /// <summary>
    /// 集装箱公司客户对账单
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class RptReceiptmb : ModelObjectBillHead
    {

        #region 数据库属性  NOT MAP DB
        private string _BSNO = string.Empty;
        public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
        private string _RECEIPTNAME = string.Empty;
        public string RECEIPTNAME { get { return _RECEIPTNAME; } set { _RECEIPTNAME = value; } }
        private string _NEEDTYPE = string.Empty;
        public string NEEDTYPE { get { return _NEEDTYPE; } set { _NEEDTYPE = value; } }
        private string _NEED = string.Empty;
        public string NEED { get { return _NEED; } set { _NEED = value; } }
        private string _NEEDREF = string.Empty;
        public string NEEDREF { get { return _NEEDREF; } set { _NEEDREF = value; } }
        private string _TRANCNO = string.Empty;
        public string TRANCNO { get { return _TRANCNO; } set { _TRANCNO = value; } }
        /// <summary>
        /// R_DATE and CREATETIME are strings, not dates, so sorting or comparing them depends on
        /// the text format the caller supplies.
        /// </summary>
        private string _R_DATE = string.Empty;
        public string R_DATE { get { return _R_DATE; } set { _R_DATE = value; } }
        /// <summary>
        /// This GID has no primary-key or GetNew attribute and starts empty, unlike the GID of the
        /// table-backed models.
        /// </summary>
        private string _GID = string.Empty;
        public string GID { get { return _GID; } set { _GID = value; } }
        private string _OPLBNAME = string.Empty;
        public string OPLBNAME { get { return _OPLBNAME; } set { _OPLBNAME = value; } }
        private string _CREATETIME = string.Empty;
        public string CREATETIME { get { return _CREATETIME; } set { _CREATETIME = value; } }
        private string _CUSTNO = string.Empty;
        public string CUSTNO { get { return _CUSTNO; } set { _CUSTNO = value; } }
        /// <summary>
        /// MBLNO and HBLNO are independent strings. Empty is their unset value, so a missing bill
        /// number shows as an empty string rather than null.
        /// </summary>
        private string _MBLNO = string.Empty;
        public string MBLNO { get { return _MBLNO; } set { _MBLNO = value; } }
        private string _HBLNO = string.Empty;
        public string HBLNO { get { return _HBLNO; } set { _HBLNO = value; } }
        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME { get { return _CUSTOMERNAME; } set { _CUSTOMERNAME = value; } }
        private string _PORTLOAD = string.Empty;
        public string PORTLOAD { get { return _PORTLOAD; } set { _PORTLOAD = value; } }
        private string _PORTDISCHARGE = string.Empty;
        public string PORTDISCHARGE { get { return _PORTDISCHARGE; } set { _PORTDISCHARGE = value; } }
        private string _COMPANY = string.Empty;
        public string COMPANY { get { return _COMPANY; } set { _COMPANY = value; } }
        #endregion
    }
}

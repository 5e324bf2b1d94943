/*
 * Holds one row of info_sale_profitShareLx linked to a plan by PLANID, with a BDAY to EDAY day
 * range, a DEDUCTIN amount and remarks. It follows the detail model's pattern: a Guid key marked
 * as the primary, equality-matched column, and plain mapped columns for the rest.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan
{
    /// <summary>
    /// 提成方案扣除利息
    /// </summary>
    [JsonObject]
    public class InfoSaleProfitShareLx : ModelObjectBillHead
    {
        /// <summary>
        /// 提成方案扣除利息
        /// </summary>
        public InfoSaleProfitShareLx()
        {
            TableName = "info_sale_profitShareLx";
        }
        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.EqualsAnd, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// PLANID
        /// </summary>
        [ModelDB]
        public string PLANID
        {
            get { return _PLANID; }
            set { _PLANID = value; }
        }
        /// <summary>
        /// BDAY
        /// </summary>
        [ModelDB]
        public int BDAY
        {
            // BDAY and EDAY are separate ints, both 0 by default. The class neither orders nor
            // validates them, so EDAY may end up below BDAY.
            get { return _BDAY; }
            set { _BDAY = value; }
        }
        /// <summary>
        /// EDAY
        /// </summary>
        [ModelDB]
        public int EDAY
        {
            get { return _EDAY; }
            set { _EDAY = value; }
        }
        /// <summary>
        /// DEDUCTIN
        /// </summary>
        [ModelDB]
        public decimal DEDUCTIN
        {
            get { return _DEDUCTIN; }
            set { _DEDUCTIN = value; }
        }
        /// <summary>
        /// REMARKS
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// The key is a new Guid at construction, so rows created for insert already carry a unique
        /// GID.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _PLANID="";
        private int _BDAY=0;
        private int _EDAY=0;
        private decimal _DEDUCTIN=0;
        private string _REMARKS="";
    }
}

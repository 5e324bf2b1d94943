/*
 * Describes one row of info_sale_profitShareDetail: a PLANID link, a MONTHNUM, a profit range from
 * PROFITDOWN to PROFITUP, the decimals SHAREPR and BEFORESHAREPR, and remarks. The constructor
 * sets the inherited TableName. The ModelDB attributes mark GID as the primary key matched by
 * equality, while the other columns carry the plain attribute.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan
{
    /// <summary>
    /// 提成方案明细
    /// </summary>
    [JsonObject]
    public class InfoSaleProfitShareDetail : ModelObjectBillHead
    {
        /// <summary>
        /// 提成方案明细
        /// </summary>
        public InfoSaleProfitShareDetail()
        {
            // Field initializers have already run by the time this body executes, so every
            // instance maps to info_sale_profitShareDetail with its defaults in place.
            TableName = "info_sale_profitShareDetail";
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
        /// MONTHNUM
        /// </summary>
        [ModelDB]
        public int MONTHNUM
        {
            get { return _MONTHNUM; }
            set { _MONTHNUM = value; }
        }
        /// <summary>
        /// PROFITDOWN
        /// </summary>
        [ModelDB]
        public decimal PROFITDOWN
        {
            get { return _PROFITDOWN; }
            set { _PROFITDOWN = value; }
        }
        /// <summary>
        /// PROFITUP
        /// </summary>
        [ModelDB]
        public decimal PROFITUP
        {
            get { return _PROFITUP; }
            set { _PROFITUP = value; }
        }
        /// <summary>
        /// SHAREPR
        /// </summary>
        [ModelDB]
        public decimal SHAREPR
        {
            get { return _SHAREPR; }
            set { _SHAREPR = value; }
        }
        /// <summary>
        /// BEFORESHAREPR
        /// </summary>
        [ModelDB]
        public decimal BEFORESHAREPR
        {
            get { return _BEFORESHAREPR; }
            set { _BEFORESHAREPR = value; }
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
        /// Each new instance gets a fresh Guid string as its key, so a detail built for insert
        /// already has a unique GID. Assigning GID from a loaded row replaces the generated value.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _PLANID="";
        private int _MONTHNUM=0;
        /// <summary>
        /// Both bounds default to 0, so an unset range runs from 0 to 0. Nothing here checks that
        /// PROFITDOWN is not above PROFITUP.
        /// </summary>
        private decimal _PROFITDOWN=0;
        private decimal _PROFITUP=0;
        private decimal _SHAREPR=0;
        private decimal _BEFORESHAREPR=0;
        private string _REMARKS="";
    }
}

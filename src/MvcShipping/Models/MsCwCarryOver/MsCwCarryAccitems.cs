/*
 * Holds one carry-over setting record: three string fields named for exchange gains, exchange loss
 * and current-year profits, the company id, and the last modifier with the time, with the
 * inherited TableName set to cw_carry_accitems. GID, filled with a fresh GUID per instance, is
 * returned as the bill-number field. MODIFIEDUSERNAME is the one untagged property and sits next
 * to the tagged MODIFIEDUSER.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsCwCarryOver
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class MsCwCarryAccitems : ModelObjectBillHead
    {

        private string _gid = Guid.NewGuid().ToString();
        /// <summary>
        /// Tagged with a plain ModelDB, without the IsPrimary flag used by most sibling models, yet
        /// still returned by GetBillNoFieldName.
        /// </summary>
        [ModelDB]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        private string _exchangegains = "";
        [ModelDB]
        public string ExchangeGains
        {
            get { return this._exchangegains; }
            set { this._exchangegains = value; }
        }

        private string _exchangeloss = "";
        [ModelDB]
        public string ExchangeLoss
        {
            get { return this._exchangeloss; }
            set { this._exchangeloss = value; }
        }

        private string _currentyearprofits = "";
        [ModelDB]
        public string CurrentYearProfits
        {
            get { return this._currentyearprofits; }
            set { this._currentyearprofits = value; }
        }

        private string _corpid = "";
        [ModelDB]
        public string CORPID
        {
            get { return this._corpid; }
            set { this._corpid = value; }
        }

        private string _modifieduser = "";
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return this._modifieduser; }
            set { this._modifieduser = value; }
        }

        /// <summary>
        /// Holds the construction time, not the save time, until it is assigned.
        /// </summary>
        private DateTime _modifiedtime = System.DateTime.Now;
        [ModelDB]
        public DateTime MODIFIEDTIME
        {
            get { return this._modifiedtime; }
            set { this._modifiedtime = value; }
        }

        /// <summary>
        /// Untagged and independent of MODIFIEDUSER; nothing here fills one from the other.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";
        public string MODIFIEDUSERNAME
        {
            get { return this._MODIFIEDUSERNAME; }
            set { this._MODIFIEDUSERNAME = value; }
        }

        public MsCwCarryAccitems()
        {
            this.TableName = "cw_carry_accitems";
        }

         /// <summary> 
        /// 获取单据单号字段名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }


    }
}

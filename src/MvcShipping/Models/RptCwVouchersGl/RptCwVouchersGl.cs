/*
 * Model bound to cw_vouitems_gl_rpt_temp that holds per-account rows with DR and CR amounts. No
 * property carries ModelDBAttribute, and GetBillNoFieldName reports GID.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.RptCwVouchersGl
{
    /// <summary>
    /// 业务费用类
    /// </summary>
    [JsonObject]
    public class RptCwVouchersGl : ModelObjectBillHead
    {
        public RptCwVouchersGl()
        {
            TableName = "cw_vouitems_gl_rpt_temp";
        }

        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        #region
        /// <summary>
        /// Each instance is seeded with a fresh GUID, so rows built in a loop get distinct keys
        /// without help from the caller.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        public string GID { get { return _gid; } set { this._gid = value; } }

        private string _accid = "";
        public string ACCID { get { return _accid; } set { this._accid = value; } }

        private string _accname = "";
        public string ACCNAME { get { return _accname; } set { this._accname = value; } }

        private string _accgid = "";
        public string ACCGID { get { return _accgid; } set { this._accgid = value; } }

        private string _paccgid = "";
        public string PACCGID { get { return _paccgid; } set { this._paccgid = value; } }

        /// <summary>
        /// DR and CR are decimals that start at 0, so when only one is set the other reads 0. For
        /// example, setting only DR to 500 leaves CR at 0.
        /// </summary>
        private decimal _dr = 0;
        public decimal DR
        { get { return _dr; } set { this._dr = value; } }

        private decimal _cr = 0;
        public decimal CR { get { return _cr; } set { this._cr = value; } }

        /// <summary>
        /// CREATEUSER and CORPID start empty.
        /// </summary>
        private string _createuser = "";
        public string CREATEUSER { get { return _createuser; } set { this._createuser = value; } }

        private string _corpid = "";
        public string CORPID { get { return _corpid; } set { this._corpid = value; } }
        #endregion

    }


}

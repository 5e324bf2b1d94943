/*
 * Extends WMSmb for import-trade bills on the same "WMS" table, repeating the constructor and both
 * overrides with identical values and adding REMARK plus its own ModelDB-marked CARGO_GID that
 * hides the base one.
 */
using HcUtility;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    /// 对象
    [Newtonsoft.Json.JsonObject]
    public class WMSmb_ImportTrade : WMSmb
    {
        public WMSmb_ImportTrade()
            : base()
        {
            this.TableName = "WMS";
        }
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        public override string GetTimeMarkFieldName()
        {
            return "";
        }

        /// <summary>
        /// Backed by a field separate from the base _CARGO_GID, so a value set through a
        /// WMSmb-typed reference is not seen here.
        /// </summary>
        private string _CARGO_GID = string.Empty;
        /// <summary>
        /// 进口货物批次GID
        /// </summary>
        [ModelDB()]
        public new string CARGO_GID { get { return _CARGO_GID; } set { _CARGO_GID = value; } }

        private string _REMARK = string.Empty;
        /// <summary> 备注 </summary>
        [ModelDB()]
        public string REMARK { get { return _REMARK; } set { _REMARK = value; } }
    }
}

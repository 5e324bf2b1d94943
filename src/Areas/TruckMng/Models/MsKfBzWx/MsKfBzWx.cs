/*
 * Maps one row of table tMsKfBzWx, keyed only by WxLxCode, with a name, a decimal FyTotal and a
 * remark. Every property carries a ModelDB marker, so the class has no reference-only fields.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsKfBzWx
{
    [JsonObject]
    public class MsKfBzWx : ModelObjectBase
    {
        public MsKfBzWx()
        {
            // Setting TableName in the constructor ties each new instance to tMsKfBzWx before any
            // property is filled.
            base.TableName = "tMsKfBzWx";
        }

        #region 属性

        private string _wxLxCode = string.Empty;

        /// <summary>
        /// 维修类型编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Key, IsPrimary = true)]
        public string WxLxCode
        {
            get { return _wxLxCode; }
            set { _wxLxCode = value; }
        }

        private string _wxLxName = string.Empty;

        /// <summary>
        /// 维修类型名称
        /// </summary>
        [ModelDB]
        public string WxLxName
        {
            get { return _wxLxName; }
            set { _wxLxName = value; }
        }

        /// <summary>
        /// FyTotal starts at 0 rather than null, so a freshly built row reads as 0 until it is
        /// assigned.
        /// </summary>
        private decimal _fyTotal = 0;

        /// <summary>
        /// 费用
        /// </summary>
        [ModelDB]
        public decimal FyTotal
        {
            get { return _fyTotal; }
            set { _fyTotal = value; }
        }

        private string _remark = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        #endregion
    }
}

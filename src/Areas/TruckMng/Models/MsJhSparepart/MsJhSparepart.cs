/*
 * Spare-part receipt record bound to table tMsJhSparepart through the TableName set in its
 * constructor. Each property wraps a private field. ModelDB attributes mark the columns the
 * HcUtility base works with: PcNo is the primary key in every operation, and Spec and Unit take
 * part only in insert and update. PluCode_Ref, TyreType_Ref and FPrice carry no ModelDB attribute.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System.Web;

namespace CalbeRo.Areas.TruckMng.Models.MsJhSparepart
{
    /// <summary>
    /// With Newtonsoft's default opt-out member serialization, every public property goes into
    /// JSON, including those without ModelDB.
    /// </summary>
    [JsonObject]
    public class MsJhSparepart : ModelObjectBase
    {
        /// <summary>
        /// 配件编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string PcNo { get { return _pcNo; } set { _pcNo = value; } }
        /// <summary>
        /// 备件
        /// </summary>
        [ModelDB]
        public string PluCode { get { return _pluCode; } set { _pluCode = value; } }
        /// <summary>
        /// PluCode_Ref has no ModelDB attribute, unlike PluCode beside it, so it is not among the
        /// attributed columns.
        /// </summary>
        public string PluCode_Ref { get { return _pluCode_Ref; } set { _pluCode_Ref = value; } }
        /// <summary>
        /// PluName uses the default ModelDB attribute with no operation type, the same form as
        /// PluCode and TyreType.
        /// </summary>
        [ModelDB]
        public string PluName { get { return _pluName; } set { _pluName = value; } }
        /// <summary>
        /// 规格型号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSERT_UPDATE)]
        public string Spec { get { return _spec; } set { _spec = value; } }
        /// <summary>
        /// 单位
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSERT_UPDATE)]
        public string Unit { get { return _unit; } set { _unit = value; } }
        /// <summary>
        /// 轮胎品种
        /// </summary>
        [ModelDB]
        public string TyreType { get { return _tyreType; } set { _tyreType = value; } }
        /// <summary>
        /// 轮胎品种
        /// </summary>
        public string TyreType_Ref { get { return _tyreType_Ref; } set { _tyreType_Ref = value; } }
        /// <summary>
        /// 收货日期
        /// </summary>
        [ModelDB]
        public string JhDate { get { return _jhDate; } set { _jhDate = value; } }
        /// <summary>
        /// 收货单号
        /// </summary>
        [ModelDB]
        public string JhBillNo { get { return _jhBillNo; } set { _jhBillNo = value; } }
        /// <summary>
        /// 运营组织
        /// </summary>
        [ModelDB]
        public string OrgCode { get { return _orgCode; } set { _orgCode = value; } }
        /// <summary>
        /// 实际金额
        /// </summary>
        [ModelDB]
        public decimal RealMil { get { return _realMil; } set { _realMil = value; } }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal FPrice { get { return _fprice; } set { _fprice = value; } }
        /// <summary>
        /// String fields start empty instead of null, so reading a property on a new object never
        /// yields null.
        /// </summary>
        private string _pcNo = string.Empty;
        /// <summary>
        /// 备件
        /// </summary>
        private string _pluCode = string.Empty;
        /// <summary>
        /// _pluCode_Ref backs PluCode_Ref and starts empty, like the coded field it sits beside.
        /// </summary>
        private string _pluCode_Ref = string.Empty;
        /// <summary>
        /// _pluName starts empty, so a new part has a blank name until one is assigned.
        /// </summary>
        private string _pluName = string.Empty;
        /// <summary>
        /// 规格型号
        /// </summary>
        private string _spec = string.Empty;
        /// <summary>
        /// 单位
        /// </summary>
        private string _unit = string.Empty;
        /// <summary>
        /// 轮胎品种
        /// </summary>
        private string _tyreType = "0";
        /// <summary>
        /// 轮胎品种
        /// </summary>
        private string _tyreType_Ref = "0";
        /// <summary>
        /// 收货日期
        /// </summary>
        private string _jhDate = string.Empty;
        /// <summary>
        /// 收货单号
        /// </summary>
        private string _jhBillNo = string.Empty;
        /// <summary>
        /// 运营组织
        /// </summary>
        private string _orgCode = string.Empty;
        /// <summary>
        /// 实际金额
        /// </summary>
        private decimal _realMil = 0;
        /// <summary>
        /// 单价
        /// </summary>
        private decimal _fprice = 0;
        /// <summary>
        /// Setting the inherited TableName here means every instance, including one built by
        /// deserialization through this constructor, refers to tMsJhSparepart.
        /// </summary>
        public MsJhSparepart()
        {
            // TableName must name the actual table, because it is the only table reference this
            // class holds.
            TableName = "tMsJhSparepart";
        }
    }
}

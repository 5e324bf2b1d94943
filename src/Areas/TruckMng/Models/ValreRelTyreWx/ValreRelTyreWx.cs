/*
 * Tyre repair record bound to table tValreRelTyreWx, plus two plain lookup-row classes: one for
 * organizations and one for trucks. In the repair record, SerialNo is the primary key in every
 * operation, OrgCode and Spec take part only in insert and update, and the other attributed fields
 * use the default attribute. Several coded fields have a _Ref twin with no ModelDB attribute. The
 * lookup classes have no base type and no attributes; each holds a code, a second value and a
 * separately stored combined label.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System.Web;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreWx
{
    /// <summary>
    /// Default opt-out member serialization puts every public property into JSON, including the
    /// _Ref twins.
    /// </summary>
    [JsonObject]
    public class ValreRelTyreWx : ModelObjectBase
    {
        /// <summary>
        /// 单据流水号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public decimal SerialNo { get { return _serialNo; } set { _serialNo = value; } }
        /// <summary>
        /// 运营组织
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSERT_UPDATE)]
        public string OrgCode { get { return _orgCode; } set { _orgCode = value; } }
        /// <summary>
        /// 运营组织
        /// </summary>
        public string OrgCode_Ref { get { return _orgCode_Ref; } set { _orgCode_Ref = value; } }
        /// <summary>
        /// 车号
        /// </summary>
        [ModelDB]
        public string TruckNo { get { return _truckNo; } set { _truckNo = value; } }
        /// <summary>
        /// 车号
        /// </summary>
        public string TruckNo_Ref { get { return _truckNo_Ref; } set { _truckNo_Ref = value; } }
        /// <summary>
        /// 已安装轮胎号码
        /// </summary>
        [ModelDB]
        public string PcNo { get { return _pcNo; } set { _pcNo = value; } }
        /// <summary>
        /// 轮胎规格
        /// </summary>
        [ModelDB]
        public string PluCode { get { return _pluCode; } set { _pluCode = value; } }
        /// <summary>
        /// PluCode_Ref has no ModelDB attribute, unlike the PluCode column it accompanies.
        /// </summary>
        public string PluCode_Ref { get { return _pluCode_Ref; } set { _pluCode_Ref = value; } }
        /// <summary>
        /// PluName has no ModelDB attribute here, whereas the spare-part model marks its PluName
        /// with one.
        /// </summary>
        public string PluName { get { return _pluName; } set { _pluName = value; } }
        /// <summary>
        /// 规格型号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSERT_UPDATE)]
        public string Spec { get { return _spec; } set { _spec = value; } }
        /// <summary>
        /// 轮胎类型
        /// </summary>
        [ModelDB]
        public string TyreType { get { return _tyreType; } set { _tyreType = value; } }
        /// <summary>
        /// TyreType_Ref, like TyreType, starts at "0" rather than empty.
        /// </summary>
        public string TyreType_Ref { get { return _tyreType_Ref; } set { _tyreType_Ref = value; } }
        /// <summary>
        /// 安装位置
        /// </summary>
        [ModelDB]
        public string TyrePos { get { return _tyrePos; } set { _tyrePos = value; } }
        /// <summary>
        /// TyrePos_Ref has no ModelDB attribute and starts empty, beside the attributed TyrePos.
        /// </summary>
        public string TyrePos_Ref { get { return _tyrePos_Ref; } set { _tyrePos_Ref = value; } }
        /// <summary>
        /// 累计行驶里程
        /// </summary>
        [ModelDB]
        public decimal WxTotal { get { return _wxTotal; } set { _wxTotal = value; } }
        /// <summary>
        /// 维修订生效日期
        /// </summary>
        [ModelDB]
        public string WxDate { get { return _wxDate; } set { _wxDate = value; } }
        /// <summary>
        /// 维修商
        /// </summary>
        [ModelDB]
        public string EtpName { get { return _etpName; } set { _etpName = value; } }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark { get { return _remark; } set { _remark = value; } }
        /// <summary>
        /// SerialNo starts at 0, the primary key value a new record holds before one is assigned.
        /// </summary>
        private decimal _serialNo = 0;
        /// <summary>
        /// 运营组织
        /// </summary>
        private string _orgCode = string.Empty;
        /// <summary>
        /// 运营组织
        /// </summary>
        private string _orgCode_Ref = string.Empty;
        /// <summary>
        /// 车号
        /// </summary>
        private string _truckNo = string.Empty;
        /// <summary>
        /// 车号
        /// </summary>
        private string _truckNo_Ref = string.Empty;
        /// <summary>
        /// 已安装轮胎号码
        /// </summary>
        private string _pcNo = string.Empty;
        /// <summary>
        /// 轮胎规格
        /// </summary>
        private string _pluCode = string.Empty;
        /// <summary>
        /// Backing field for PluCode_Ref; it starts empty.
        /// </summary>
        private string _pluCode_Ref = string.Empty;
        /// <summary>
        /// Backing field for the unattributed PluName; it starts empty.
        /// </summary>
        private string _pluName = string.Empty;
        /// <summary>
        /// 规格型号
        /// </summary>
        private string _spec = string.Empty;
        /// <summary>
        /// 轮胎类型
        /// </summary>
        private string _tyreType = "0";
        /// <summary>
        /// The type code and its twin both start at "0", so a new record shows a type value instead
        /// of a blank.
        /// </summary>
        private string _tyreType_Ref = "0";
        /// <summary>
        /// 安装位置
        /// </summary>
        private string _tyrePos = string.Empty;
        /// <summary>
        /// Backing field for TyrePos_Ref; it starts empty.
        /// </summary>
        private string _tyrePos_Ref = string.Empty;
        /// <summary>
        /// 累计行驶里程
        /// </summary>
        private decimal _wxTotal = 0;
        /// <summary>
        /// 维修订生效日期
        /// </summary>
        private string _wxDate = string.Empty;
        /// <summary>
        /// 维修商
        /// </summary>
        private string _etpName = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        private string _remark = string.Empty;
        /// <summary>
        /// The constructor sets the inherited TableName, so every instance refers to
        /// tValreRelTyreWx.
        /// </summary>
        public ValreRelTyreWx()
        {
            TableName = "tValreRelTyreWx";
        }
    }
    /// <summary>
    /// Organization lookup row with no base class. Its fields start as null, not empty, and
    /// CodeAndName is stored on its own rather than built from OrgCode and OrgName, so whoever
    /// fills it must keep the three values consistent.
    /// </summary>
    public class ValreRelTyreWxRefMsTruckOrg
    {
        /// <summary>
        /// 01
        /// </summary>
        private string _orgCode;
        /// <summary>
        /// 01
        /// </summary>
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }
        /// <summary>
        /// 公司
        /// </summary>
        private string _orgName;
        /// <summary>
        /// 公司
        /// </summary>
        public string OrgName
        {
            // Plain accessors with no checks: null or any other value passes straight through.
            get { return _orgName; }
            set { _orgName = value; }
        }
        /// <summary>
        /// 01 公司
        /// </summary>
        private string _codeAndName;
        /// <summary>
        /// 01 公司
        /// </summary>
        public string CodeAndName
        {
            // CodeAndName is never derived from OrgCode and OrgName, so changing either one leaves
            // it stale until it is set again.
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }
    }
    /// <summary>
    /// 关联车辆表
    /// </summary>
    public class ValreRelTyreWxRefValreRelTruck
    {
        /// <summary>
        /// 车号
        /// </summary>
        private string _TruckNo;
        /// <summary>
        /// 车号
        /// </summary>
        public string TruckNo
        {
            // TruckNo is stored as given; no trimming or validation happens.
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }
        /// <summary>
        /// 车辆规格
        /// </summary>
        private string _TruckSpec;
        /// <summary>
        /// 车辆规格
        /// </summary>
        public string TruckSpec
        {
            get { return _TruckSpec; }
            set { _TruckSpec = value; }
        }
        /// <summary>
        /// The truck label is stored independently of TruckNo and TruckSpec and starts as null.
        /// </summary>
        private string _CodeAndName;
        public string CodeAndName
        {
            // Plain accessor; nothing keeps it in step with TruckNo or TruckSpec.
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
    }
}

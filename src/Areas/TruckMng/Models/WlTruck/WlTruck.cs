/*
 * Maps one vehicle of table tWlTruck and adds a small driver code/name pair. WlTruck derives from
 * ModelObjectBase rather than from a bill head or body, names its table in the constructor and is
 * keyed by TruckNo alone. It tags its columns with ModelDBAttribute, while the two _Ref properties
 * stay untagged. Type and status codes are strings defaulting to "0". WlTruckRefWlDriver stands
 * alone, with no base class and fields that start null.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.WlTruck
{
    public class WlTruck : ModelObjectBase
    {
        /// <summary>
        /// Sets TableName per instance, so each new truck names tWlTruck before any field is set.
        /// </summary>
        public WlTruck()
        {
            base.TableName = "tWlTruck";
        }

        /// <summary>
        /// 车主内码
        /// </summary>
        private string _orgCode = string.Empty;
        [ModelDBAttribute]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        private string _truckNo = string.Empty;
        /// <summary>
        /// The only property flagged IsPrimary, so the plate string alone keys the row; OrgCode and
        /// DepCode are plain columns.
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.CSR)]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        /// <summary>
        /// 车型规格
        /// </summary>
        private string _truckSpec = string.Empty;
        [ModelDBAttribute]
        public string TruckSpec
        {
            get { return _truckSpec; }
            set { _truckSpec = value; }
        }

        /// <summary>
        /// 车辆类型
        /// </summary>
        private string _truckType = "0";
        [ModelDBAttribute]
        public string TruckType
        {
            get { return _truckType; }
            set { _truckType = value; }
        }
        /// <summary>
        /// An untagged companion to TruckType that starts at "0" like it rather than empty; nothing
        /// here keeps the two in step.
        /// </summary>
        private string _truckType_Ref = "0";
        public string TruckType_Ref
        {
            get { return _truckType_Ref; }
            set { _truckType_Ref = value; }
        }

        /// <summary>
        /// 车辆颜色
        /// </summary>
        private string _trunkColor = string.Empty;
        [ModelDBAttribute]
        public string TrunkColor
        {
            get { return _trunkColor; }
            set { _trunkColor = value; }
        }

        /// <summary>
        /// 车辆品牌
        /// </summary>
        private string _trunkBrand = string.Empty;
        [ModelDBAttribute]
        public string TrunkBrand
        {
            get { return _trunkBrand; }
            set { _trunkBrand = value; }
        }

        /// <summary>
        /// 装载能力
        /// </summary>
        private Decimal _loadCount = new Decimal(0);
        /// <summary>
        /// The only numeric field in WlTruck, a decimal starting at 0; every other value, dates and
        /// codes included, is a string.
        /// </summary>
        [ModelDBAttribute]
        public Decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }

        /// <summary>
        /// 车架号
        /// </summary>
        private string _cjNo = string.Empty;
        [ModelDBAttribute]
        public string CjNo
        {
            get { return _cjNo; }
            set { _cjNo = value; }
        }

        /// <summary>
        /// 发动机号
        /// </summary>
        private string _fdjNo = string.Empty;
        [ModelDBAttribute]
        public string FdjNo
        {
            get { return _fdjNo; }
            set { _fdjNo = value; }
        }

        /// <summary>
        /// 购置日期
        /// </summary>
        private string _gzDate = string.Empty;
        /// <summary>
        /// Dates are strings defaulting to empty, so no format is checked and an unset date is ""
        /// rather than a DateTime default.
        /// </summary>
        [ModelDBAttribute]
        public string GzDate
        {
            get { return _gzDate; }
            set { _gzDate = value; }
        }

        /// <summary>
        /// 自注册日期
        /// </summary>
        private string _zrDate = string.Empty;
        [ModelDBAttribute]
        public string ZrDate
        {
            get { return _zrDate; }
            set { _zrDate = value; }
        }

        /// <summary>
        /// 常跑司机
        /// </summary>
        private string _drvCode = string.Empty;
        [ModelDBAttribute]
        public string DrvCode
        {
            get { return _drvCode; }
            set { _drvCode = value; }
        }
        /// <summary>
        /// Untagged like TruckType_Ref, but starts empty rather than "0".
        /// </summary>
        private string _drvCode_Ref = string.Empty;
        public string DrvCode_Ref
        {
            get { return _drvCode_Ref; }
            set { _drvCode_Ref = value; }
        }

        /// <summary>
        /// 当前状态
        /// 0 良好
        /// 1 修理中
        /// 2 在途
        /// 3 检测中
        /// 4 故障
        /// </summary>
        private string _nowStatus = "0";
        /// <summary>
        /// Defaults to "0", the first listed status. As a plain string nothing here limits it to
        /// 0–4, so a value such as "5" is accepted when set.
        /// </summary>
        [ModelDBAttribute]
        public string NowStatus
        {
            get { return _nowStatus; }
            set { _nowStatus = value; }
        }

        /// <summary>
        /// 归属分公司
        /// </summary>
        private string _depCode = string.Empty;
        [ModelDBAttribute]
        public string DepCode
        {
            get { return _depCode; }
            set { _depCode = value; }
        }

        /// <summary>
        /// 排班级别
        /// </summary>
        private string _truncClass = string.Empty;
        [ModelDBAttribute]
        public string TruncClass
        {
            get { return _truncClass; }
            set { _truncClass = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _remark = string.Empty;
        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
    /// <summary>
    /// A plain pair with no base class or attributes. Its fields have no initializers, so DrvCode
    /// and DrvName read null until set, unlike the empty-string defaults in WlTruck.
    /// </summary>
    public class WlTruckRefWlDriver
    {
        private string _DrvCode;
        public string DrvCode
        {
            get { return _DrvCode; }
            set { _DrvCode = value; }
        }

        private string _DrvName;
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }

    }
}

/*
 * Holds the header of a dispatch bill as a data object tied to table tValreRelDjHead. It carries
 * creator, customer, cargo, route, status and mileage data. Properties with a ModelDB attribute
 * are the mapped columns: BillNo is the AllAble primary key, and the creator fields use the Insert
 * type. Every other mapped field uses a bare ModelDB. The _Ref properties and TimeMark have no
 * ModelDB attribute, but JsonObject still makes Newtonsoft serialise them with everything else. No
 * property computes or checks anything; each one only stores what callers assign.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelDj
{
    /// <summary>
    /// 调度单表头
    /// </summary>
    [JsonObject]
    public class ValreRelDjHead : ModelObjectBillHead
    {
        /// <summary>
        /// _billNo backs the only IsPrimary property, so it identifies the header row. It starts as
        /// an empty string, never null, until a caller assigns it.
        /// </summary>
        private string _billNo = string.Empty;
        private DateTime? _lrDate = null;
        /// <summary>
        /// _jzDate is mapped through a bare ModelDB attribute, while _lrDate's property is tagged
        /// Insert. Both start as null, so a new header carries neither date.
        /// </summary>
        private DateTime? _jzDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private string _ywType = string.Empty;
        /// <summary>
        /// _timeMark backs TimeMark, which has no ModelDB attribute and so is not one of the mapped
        /// columns. It still appears in JSON, and it starts at zero.
        /// </summary>
        private decimal _timeMark = 0;
        private string _GId = string.Empty;
        private string _salesCode = string.Empty;
        /// <summary>
        /// Each _Ref field sits beside a code field: sales, customer, bill status, fee status and
        /// fee operation status. Its property has no ModelDB attribute, and nothing here fills it
        /// from the code. Callers must set it themselves, and it travels only through JSON.
        /// </summary>
        private string _salesCode_Ref = string.Empty;
        private string _salesName = string.Empty;
        private string _custCode = string.Empty;
        private string _custCode_Ref = string.Empty;
        private string _custName = string.Empty;
        /// <summary>
        /// The customer, load and arrival dates are plain strings, so no parsing or format check
        /// happens here. Any text, including an empty string, is accepted as it is.
        /// </summary>
        private string _custDate = string.Empty;
        private string _needLoadDate = string.Empty;
        private string _needArriveDate = string.Empty;
        private string _clsName = string.Empty;
        /// <summary>
        /// Counts, measures, weight and insured total are decimals that start at zero. A zero
        /// therefore cannot be told apart from a value that was never set.
        /// </summary>
        private decimal _PNum = 0;
        private decimal _PKgs = 0;
        private decimal _weight = 0;
        private decimal _length = 0;
        private decimal _wide = 0;
        private decimal _height = 0;
        private decimal _insureTotal = 0;
        private string _sedArea = string.Empty;
        private string _sedNation = string.Empty;
        private string _dstArea = string.Empty;
        private string _detNation = string.Empty;
        private string _billStatus = string.Empty;
        private string _billStatus_Ref = string.Empty;
        private string _feeStatus = string.Empty;
        private string _feeStatus_Ref = string.Empty;
        private string _feeOpStatus = string.Empty;
        private string _feeOpStatus_Ref = string.Empty;
        private string _remark = string.Empty;
        private decimal _oneMil = 0;
        /// <summary>
        /// _overPNum is set on its own, and nothing in this class derives it from _PNum. Code that
        /// changes the piece count must update this field itself, or the two will drift apart.
        /// </summary>
        private decimal _overPNum = 0;

        public ValreRelDjHead()
        {
            // Setting TableName on every construction ties each instance to tValreRelDjHead before
            // any property is assigned.
            this.TableName = "tValreRelDjHead";
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 制单日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// 记账日期
        /// </summary>
        [ModelDB]
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        /// <summary>
        /// 制单人编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        /// <summary>
        /// 制单人姓名
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 制单人机构编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        /// <summary>
        /// 制单人机构名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        [ModelDB]
        public string YwType
        {
            get { return _ywType; }
            set { _ywType = value; }
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        /// <summary>
        /// GId carries a bare ModelDB attribute and no description. This class never generates or
        /// checks its value, so it stays empty unless a caller supplies it.
        /// </summary>
        [ModelDB]
        public string GId
        {
            get { return _GId; }
            set { _GId = value; }
        }

        /// <summary>
        /// 业务员编码
        /// </summary>
        [ModelDB]
        public string SalesCode
        {
            get { return _salesCode; }
            set { _salesCode = value; }
        }

        public string SalesCode_Ref
        {
            get { return _salesCode_Ref; }
            set { _salesCode_Ref = value; }
        }

        /// <summary>
        /// 业务员姓名
        /// </summary>
        [ModelDB]
        public string SalesName
        {
            get { return _salesName; }
            set { _salesName = value; }
        }

        /// <summary>
        /// 客户编码
        /// </summary>
        [ModelDB]
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }

        public string CustCode_Ref
        {
            get { return _custCode_Ref; }
            set { _custCode_Ref = value; }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        [ModelDB]
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }

        /// <summary>
        /// 委托日期
        /// </summary>
        [ModelDB]
        public string CustDate
        {
            get { return _custDate; }
            set { _custDate = value; }
        }

        /// <summary>
        /// 要求装货日期
        /// </summary>
        [ModelDB]
        public string NeedLoadDate
        {
            get { return _needLoadDate; }
            set { _needLoadDate = value; }
        }

        /// <summary>
        /// 要求到达日期
        /// </summary>
        [ModelDB]
        public string NeedArriveDate
        {
            get { return _needArriveDate; }
            set { _needArriveDate = value; }
        }

        /// <summary>
        /// 货物名称
        /// </summary>
        [ModelDB]
        public string ClsName
        {
            get { return _clsName; }
            set { _clsName = value; }
        }

        /// <summary>
        /// 件数
        /// </summary>
        [ModelDB]
        public decimal PNum
        {
            get { return _PNum; }
            set { _PNum = value; }
        }

        /// <summary>
        /// 包装
        /// </summary>
        [ModelDB]
        public decimal PKgs
        {
            get { return _PKgs; }
            set { _PKgs = value; }
        }

        /// <summary>
        /// 重量
        /// </summary>
        [ModelDB]
        public decimal Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// 长
        /// </summary>
        [ModelDB]
        public decimal Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// 宽
        /// </summary>
        [ModelDB]
        public decimal Wide
        {
            get { return _wide; }
            set { _wide = value; }
        }

        /// <summary>
        /// 高
        /// </summary>
        [ModelDB]
        public decimal Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// 保险金额
        /// </summary>
        [ModelDB]
        public decimal InsureTotal
        {
            get { return _insureTotal; }
            set { _insureTotal = value; }
        }

        /// <summary>
        /// 起运地
        /// </summary>
        [ModelDB]
        public string SedArea
        {
            get { return _sedArea; }
            set { _sedArea = value; }
        }

        /// <summary>
        /// 起运地区
        /// </summary>
        [ModelDB]
        public string SedNation
        {
            get { return _sedNation; }
            set { _sedNation = value; }
        }

        /// <summary>
        /// 目的地
        /// </summary>
        [ModelDB]
        public string DstArea
        {
            get { return _dstArea; }
            set { _dstArea = value; }
        }

        /// <summary>
        /// 目的地区
        /// </summary>
        [ModelDB]
        public string DetNation
        {
            get { return _detNation; }
            set { _detNation = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        [ModelDB]
        public string BillStatus
        {
            // BillStatus, FeeStatus and FeeOpStatus accept any string. This class defines no
            // allowed values and no transitions between them.
            get { return _billStatus; }
            set { _billStatus = value; }
        }

        public string BillStatus_Ref
        {
            get { return _billStatus_Ref; }
            set { _billStatus_Ref = value; }
        }

        /// <summary>
        /// 费用状态
        /// </summary>
        [ModelDB]
        public string FeeStatus
        {
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }

        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }

        /// <summary>
        /// 费用操作状态
        /// </summary>
        [ModelDB]
        public string FeeOpStatus
        {
            get { return _feeOpStatus; }
            set { _feeOpStatus = value; }
        }

        public string FeeOpStatus_Ref
        {
            get { return _feeOpStatus_Ref; }
            set { _feeOpStatus_Ref = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 单程里程
        /// </summary>
        [ModelDB]
        public decimal OneMil
        {
            // OneMil is stored as given and is not derived from any other field here. Like the
            // other decimals, it reads as zero on a new header.
            get { return _oneMil; }
            set { _oneMil = value; }
        }

        /// <summary>
        /// 剩余件数
        /// </summary>
        [ModelDB]
        public decimal OverPNum
        {
            get { return _overPNum; }
            set { _overPNum = value; }
        }
    }
}

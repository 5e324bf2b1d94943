/*
 * Maps the header of a business bill onto the table named in its constructor, through the
 * ModelObjectBillHead base. Each stored property carries a [ModelDB] attribute whose MDBType is
 * AllAble, Insert or the default. BillNo is the only primary key and the only AllAble member.
 * LrDate and the four creator properties after it are Insert, and the rest use the default.
 * CustName_Ref and the other _Ref properties, along with TimeMark, PcType and TruckNo, have no
 * attribute: they serialize to JSON but sit outside the base class's column handling. Only LrDate
 * and JzDate are real dates; every other date is text.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    /// <summary>
    /// 订舱委托表头
    /// </summary>
    [JsonObject]
    public class ValreRelBsHead : ModelObjectBillHead
    {
        /// <summary>
        /// Every string field starts as string.Empty and the two DateTime? fields start as null. An
        /// unsaved header therefore serializes "" for its text values and null for LrDate and
        /// JzDate, rather than a default date.
        /// </summary>
        private string _billNo = string.Empty;
        private DateTime? _lrDate = null;
        private DateTime? _jzDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private string _logisticsNo = string.Empty;
        private string _custCode = string.Empty;
        private string _custName = string.Empty;
        private string _custName_Ref = string.Empty;
        private string _custDate = string.Empty;
        private string _voyVeg = string.Empty;
        private string _voyVeg_Ref = string.Empty;
        private string _etDate = string.Empty;
        private string _endPortDate = string.Empty;
        private string _mblNo = string.Empty;
        private string _salesCode = string.Empty;
        private string _salesCode_Ref = string.Empty;
        private string _salesName = string.Empty;
        private string _dispatchCode = string.Empty;
        private string _dispatchCode_Ref = string.Empty;
        private string _dispatchName = string.Empty;
        private string _sendYardCode = string.Empty;
        private string _sendYardCode_Ref = string.Empty;
        private string _sendYardName = string.Empty;
        private string _rtnYardCode = string.Empty;
        private string _rtnYard = string.Empty;
        private string _dstArea = string.Empty;
        private string _detiNation = string.Empty;
        private string _detiLinkTel = string.Empty;
        private string _detiLinkMan = string.Empty;
        private string _remark = string.Empty;
        private string _bsType = string.Empty;
        private string _bsType_Ref = string.Empty;
        private string _billStatus = string.Empty;
        private string _billStatus_Ref = string.Empty;
        private string _feeStatus = string.Empty;
        private string _feeStatus_Ref = string.Empty;
        private string _GId = string.Empty;
        /// <summary>
        /// _timeMark is the only decimal field and starts at 0. A header that never had it assigned
        /// reports 0 and serializes as a number rather than "".
        /// </summary>
        private decimal _timeMark = 0;
        private string _custLikeManCode = string.Empty;
        private string _custLikeManName = string.Empty;
        private string _custTel = string.Empty;
        private string _neadLoadDate = string.Empty;
        private string _needArriveDate = string.Empty;
        private string _billRises1 = string.Empty;
        private string _feeOpStatus = string.Empty;
        private string _feeOpStatus_Ref = string.Empty;
        private string _voyVegSe = string.Empty;
        private string _goodsName = string.Empty;
        private string _pcType = string.Empty;
        private string _truckNo = string.Empty;

        /// <summary>
        /// The table name differs from the class name by a leading t, so it cannot be inferred from
        /// the type. Every new header gets it here, before any property is assigned.
        /// </summary>
        public ValreRelBsHead()
        {
            this.TableName = "tValreRelBsHead";
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            // BillNo is the key, while GId is stored as an ordinary default column. The two
            // identifiers are separate values, and nothing in this class keeps them consistent
            // with each other.
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 制单日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            // LrDate and the four creator properties after it are the only Insert members, while
            // JzDate and the business fields use the default attribute. Because LrDate is
            // nullable, an unsaved header has no creation date at all, rather than
            // DateTime.MinValue.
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
        /// 物流编号
        /// </summary>
        [ModelDB]
        public string LogisticsNo
        {
            get { return _logisticsNo; }
            set { _logisticsNo = value; }
        }

        /// <summary>
        /// 委托单位编码
        /// </summary>
        [ModelDB]
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }

        /// <summary>
        /// 委托单位名称
        /// </summary>
        [ModelDB]
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }

        /// <summary>
        /// CustName_Ref has no [ModelDB]. Like every _Ref property here, it sits beside a stored
        /// property as a separate plain value, so setting it leaves CustName and CustCode
        /// unchanged.
        /// </summary>
        public string CustName_Ref
        {
            get { return _custName_Ref; }
            set { _custName_Ref = value; }
        }

        /// <summary>
        /// 委托日期
        /// </summary>
        [ModelDB]
        public string CustDate
        {
            // CustDate, EtDate, EndPortDate, NeadLoadDate and NeedArriveDate are strings, not
            // DateTime?. Their format is whatever the caller assigns, and comparing them compares
            // text: a month written as "9" sorts after one written as "10".
            get { return _custDate; }
            set { _custDate = value; }
        }

        /// <summary>
        /// 船名航次
        /// </summary>
        [ModelDB]
        public string VoyVeg
        {
            get { return _voyVeg; }
            set { _voyVeg = value; }
        }

        public string VoyVeg_Ref
        {
            get { return _voyVeg_Ref; }
            set { _voyVeg_Ref = value; }
        }

        /// <summary>
        /// 到港日期
        /// </summary>
        [ModelDB]
        public string EtDate
        {
            get { return _etDate; }
            set { _etDate = value; }
        }

        /// <summary>
        /// 截港日期
        /// </summary>
        [ModelDB]
        public string EndPortDate
        {
            get { return _endPortDate; }
            set { _endPortDate = value; }
        }

        /// <summary>
        /// 运单号
        /// </summary>
        [ModelDB]
        public string MblNo
        {
            get { return _mblNo; }
            set { _mblNo = value; }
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

        /// <summary>
        /// The code and name pairs are stored as separate columns: SalesCode/SalesName,
        /// DispatchCode/DispatchName and SendYardCode/SendYardName. A name is not looked up from
        /// its code here, so the two disagree if only one is updated. The _Ref member is a third,
        /// unattributed value.
        /// </summary>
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
        /// 调度编码
        /// </summary>
        [ModelDB]
        public string DispatchCode
        {
            get { return _dispatchCode; }
            set { _dispatchCode = value; }
        }

        public string DispatchCode_Ref
        {
            get { return _dispatchCode_Ref; }
            set { _dispatchCode_Ref = value; }
        }

        /// <summary>
        /// 调度姓名
        /// </summary>
        [ModelDB]
        public string DispatchName
        {
            get { return _dispatchName; }
            set { _dispatchName = value; }
        }

        /// <summary>
        /// 提箱堆场编码
        /// </summary>
        [ModelDB]
        public string SendYardCode
        {
            get { return _sendYardCode; }
            set { _sendYardCode = value; }
        }

        public string SendYardCode_Ref
        {
            get { return _sendYardCode_Ref; }
            set { _sendYardCode_Ref = value; }
        }

        /// <summary>
        /// 提箱堆场名称
        /// </summary>
        [ModelDB]
        public string SendYardName
        {
            get { return _sendYardName; }
            set { _sendYardName = value; }
        }

        /// <summary>
        /// 还箱堆场编码
        /// </summary>
        [ModelDB]
        public string RtnYardCode
        {
            // RtnYardCode pairs with RtnYard rather than a Name property and has no _Ref
            // companion, unlike SendYardCode. Any code mirroring the send-yard handling has to use
            // these names.
            get { return _rtnYardCode; }
            set { _rtnYardCode = value; }
        }

        /// <summary>
        /// 还箱堆场
        /// </summary>
        [ModelDB]
        public string RtnYard
        {
            get { return _rtnYard; }
            set { _rtnYard = value; }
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
        /// 送货地
        /// </summary>
        [ModelDB]
        public string DetiNation
        {
            get { return _detiNation; }
            set { _detiNation = value; }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        [ModelDB]
        public string DetiLinkTel
        {
            // DetiLinkTel, like CustTel further down, is a free string with no format or length
            // check in this class.
            get { return _detiLinkTel; }
            set { _detiLinkTel = value; }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        [ModelDB]
        public string DetiLinkMan
        {
            get { return _detiLinkMan; }
            set { _detiLinkMan = value; }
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
        /// 业务类型
        /// </summary>
        [ModelDB]
        public string BsType
        {
            // BsType, BillStatus, FeeStatus and FeeOpStatus each store a code and have an
            // unattributed _Ref beside it. Nothing here limits the code to a fixed set of values
            // or fills the _Ref from it.
            get { return _bsType; }
            set { _bsType = value; }
        }

        public string BsType_Ref
        {
            get { return _bsType_Ref; }
            set { _bsType_Ref = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        [ModelDB]
        public string BillStatus
        {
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
        /// GId carries the plain [ModelDB] without IsPrimary, so it is saved as a column but plays
        /// no part in the key.
        /// </summary>
        [ModelDB]
        public string GId
        {
            get { return _GId; }
            set { _GId = value; }
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public decimal TimeMark
        {
            // TimeMark has no [ModelDB], so it is not among the attributed columns even though it
            // is a field on the header. It travels only through JSON.
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        /// <summary>
        /// 客户联系人编码
        /// </summary>
        [ModelDB]
        public string CustLikeManCode
        {
            get { return _custLikeManCode; }
            set { _custLikeManCode = value; }
        }

        /// <summary>
        /// 客户联系人
        /// </summary>
        [ModelDB]
        public string CustLikeManName
        {
            get { return _custLikeManName; }
            set { _custLikeManName = value; }
        }

        /// <summary>
        /// 客户电话
        /// </summary>
        [ModelDB]
        public string CustTel
        {
            get { return _custTel; }
            set { _custTel = value; }
        }

        /// <summary>
        /// 要求装货日期
        /// </summary>
        [ModelDB]
        public string NeadLoadDate
        {
            get { return _neadLoadDate; }
            set { _neadLoadDate = value; }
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
        /// BillRises1 is an ordinary default column; use it under this name as it stands.
        /// </summary>
        [ModelDB]
        public string BillRises1
        {
            get { return _billRises1; }
            set { _billRises1 = value; }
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
        /// 二程船名航次
        /// </summary>
        [ModelDB]
        public string VoyVegSe
        {
            get { return _voyVegSe; }
            set { _voyVegSe = value; }
        }

        /// <summary>
        /// 货名
        /// </summary>
        [ModelDB]
        public string GoodsName
        {
            get { return _goodsName; }
            set { _goodsName = value; }
        }

        /// <summary>
        /// 派车状态（有派车为0）
        /// </summary>
        public string PcType
        {
            // PcType and TruckNo have no [ModelDB], so they ride on the header as plain strings
            // outside the attributed columns. PcType is text, so a check against its value
            // compares strings, not numbers.
            get { return _pcType; }
            set { _pcType = value; }
        }

        /// <summary>
        /// 车号
        /// </summary>
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }
    }
}

/*
 * Carries one weighing detail row of a dispatch bill, joined with the truck and driver data of its
 * dispatch order, for JSON transport only. It has no base class, no TableName and no ModelDB
 * attributes, so nothing here maps it to a table. It is a plain container, and Newtonsoft
 * serialises all its public properties because of JsonObject. No member computes or checks
 * anything, so every value, even ones that could be derived, must be filled by whoever builds the
 * row.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelDj
{
    /// <summary>
    /// 调度单称重明细（含派车单车辆、司机信息）
    /// </summary>
    [JsonObject]
    public class ValreRelDjPoundView
    {
        /// <summary>
        /// _billNo holds the dispatch-order number. The dispatch-bill number is kept apart in
        /// _djBillNo, so the two keys must not be swapped.
        /// </summary>
        private string _billNo = string.Empty;
        /// <summary>
        /// _serialNo is a decimal starting at zero, so a new row reports serial zero until it is
        /// assigned.
        /// </summary>
        private decimal _serialNo = 0;
        /// <summary>
        /// _djBillNo holds the same kind of value as the BillNo key of the dispatch bill header. It
        /// links this row to that header.
        /// </summary>
        private string _djBillNo = string.Empty;
        private string _GId = string.Empty;
        private string _custCode = string.Empty;
        private string _custCode_Ref = string.Empty;
        private string _custName = string.Empty;
        private string _clsName = string.Empty;
        /// <summary>
        /// The departure, work-time and dispatch dates are strings, so no date parsing or
        /// validation happens here.
        /// </summary>
        private string _departureDate = string.Empty;
        private string _loadPlace = string.Empty;
        private string _unLoadPlace = string.Empty;
        /// <summary>
        /// The planned mileages and load count sit beside their actual counterparts further down.
        /// Nothing here compares them or derives one set from the other.
        /// </summary>
        private decimal _planOverLoadMil = 0;
        private decimal _planNoLoadMil = 0;
        private decimal _planLoadCount = 0;
        /// <summary>
        /// The actual mileages and load count default to zero, like the planned ones, so an
        /// unfilled row reads as zero distance.
        /// </summary>
        private decimal _overLoadMil = 0;
        private decimal _noLoadMil = 0;
        private decimal _loadCount = 0;
        private decimal _PNum = 0;
        private decimal _PKgs = 0;
        private decimal _weight = 0;
        private decimal _ratedFuel = 0;
        private decimal _realFuel = 0;
        /// <summary>
        /// _tonMil is stored, not computed. Nothing here multiplies _weight by a mileage, so
        /// callers must keep it in step with the figures it depends on.
        /// </summary>
        private decimal _tonMil = 0;
        private string _workTime = string.Empty;
        private string _truckNo = string.Empty;
        /// <summary>
        /// _truckNo_Ref and _drvName_Ref are extra strings beside the truck number and driver name.
        /// This class does not derive them, so they stay empty unless set.
        /// </summary>
        private string _truckNo_Ref = string.Empty;
        private string _drvCode = string.Empty;
        private string _drvName = string.Empty;
        private string _drvName_Ref = string.Empty;
        private string _mobile = string.Empty;
        /// <summary>
        /// _expDate defaults to an empty string, so a row with no dispatch date serialises as empty
        /// text rather than null.
        /// </summary>
        private string _expDate = string.Empty;

        /// <summary>
        /// 派车单编号
        /// </summary>
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// 调度单编号
        /// </summary>
        public string DjBillNo
        {
            get { return _djBillNo; }
            set { _djBillNo = value; }
        }

        public string GId
        {
            get { return _GId; }
            set { _GId = value; }
        }

        /// <summary>
        /// 客户编码
        /// </summary>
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
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }

        /// <summary>
        /// 货物名称
        /// </summary>
        public string ClsName
        {
            get { return _clsName; }
            set { _clsName = value; }
        }

        /// <summary>
        /// 出发日期
        /// </summary>
        public string DepartureDate
        {
            get { return _departureDate; }
            set { _departureDate = value; }
        }

        /// <summary>
        /// 装货地
        /// </summary>
        public string LoadPlace
        {
            get { return _loadPlace; }
            set { _loadPlace = value; }
        }

        /// <summary>
        /// 卸货地
        /// </summary>
        public string UnLoadPlace
        {
            get { return _unLoadPlace; }
            set { _unLoadPlace = value; }
        }

        /// <summary>
        /// 计划重载里程
        /// </summary>
        public decimal PlanOverLoadMil
        {
            get { return _planOverLoadMil; }
            set { _planOverLoadMil = value; }
        }

        /// <summary>
        /// 计划空载里程
        /// </summary>
        public decimal PlanNoLoadMil
        {
            get { return _planNoLoadMil; }
            set { _planNoLoadMil = value; }
        }

        /// <summary>
        /// 计划装载次数
        /// </summary>
        public decimal PlanLoadCount
        {
            get { return _planLoadCount; }
            set { _planLoadCount = value; }
        }

        /// <summary>
        /// 重载里程
        /// </summary>
        public decimal OverLoadMil
        {
            get { return _overLoadMil; }
            set { _overLoadMil = value; }
        }

        /// <summary>
        /// 空载里程
        /// </summary>
        public decimal NoLoadMil
        {
            get { return _noLoadMil; }
            set { _noLoadMil = value; }
        }

        /// <summary>
        /// 装载次数
        /// </summary>
        public decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }

        /// <summary>
        /// 件数
        /// </summary>
        public decimal PNum
        {
            get { return _PNum; }
            set { _PNum = value; }
        }

        /// <summary>
        /// 包装
        /// </summary>
        public decimal PKgs
        {
            get { return _PKgs; }
            set { _PKgs = value; }
        }

        /// <summary>
        /// 重量
        /// </summary>
        public decimal Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// 定额油耗
        /// </summary>
        public decimal RatedFuel
        {
            get { return _ratedFuel; }
            set { _ratedFuel = value; }
        }

        /// <summary>
        /// 实际油耗
        /// </summary>
        public decimal RealFuel
        {
            get { return _realFuel; }
            set { _realFuel = value; }
        }

        /// <summary>
        /// 吨公里
        /// </summary>
        public decimal TonMil
        {
            get { return _tonMil; }
            set { _tonMil = value; }
        }

        /// <summary>
        /// 工作时间
        /// </summary>
        public string WorkTime
        {
            get { return _workTime; }
            set { _workTime = value; }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// 司机编码
        /// </summary>
        public string DrvCode
        {
            get { return _drvCode; }
            set { _drvCode = value; }
        }

        /// <summary>
        /// 司机姓名
        /// </summary>
        public string DrvName
        {
            get { return _drvName; }
            set { _drvName = value; }
        }

        public string DrvName_Ref
        {
            get { return _drvName_Ref; }
            set { _drvName_Ref = value; }
        }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        /// <summary>
        /// 派车日期
        /// </summary>
        public string ExpDate
        {
            get { return _expDate; }
            set { _expDate = value; }
        }
    }
}

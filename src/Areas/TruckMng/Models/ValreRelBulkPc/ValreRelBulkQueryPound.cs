/*
 * Bill-body record for a bulk-cargo dispatch query that carries route, customer, cargo, vehicle,
 * mileage, trip-count, weight and fee figures. Each property wraps a private field that has a
 * default. ModelDB marks the properties the HcUtility base works with. UserCode, UserName,
 * OrgCode, OrgName, ExpDate and Vessel carry no such attribute, so they are held on the object and
 * serialized but are not attributed columns. Unlike the other models here, the class derives from
 * ModelObjectBillBody and names no table itself.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System.Web;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulkPc
{
    /// <summary>
    /// Newtonsoft's default opt-out member serialization means all public properties appear in
    /// JSON, whether or not they carry ModelDB.
    /// </summary>
    [JsonObject]
    public class ValreRelBulkQueryPound : ModelObjectBillBody
    {
        /// <summary>
        /// 单号
        /// </summary>
        [ModelDB]
        public string BillNo { get { return _billNo; } set { _billNo = value; } }
        /// <summary>
        /// 流水号
        /// </summary>
        [ModelDB]
        public decimal SerialNo { get { return _serialNo; } set { _serialNo = value; } }
        /// <summary>
        /// 散货派车单号
        /// </summary>
        [ModelDB]
        public string BulkBillNo { get { return _bulkBillNo; } set { _bulkBillNo = value; } }
        /// <summary>
        /// 派车单唯一标识
        /// </summary>
        [ModelDB]
        public string GId { get { return _gId; } set { _gId = value; } }
        /// <summary>
        /// 操作员
        /// </summary>
        public string UserCode { get { return _userCode; } set { _userCode = value; } }
        /// <summary>
        /// 操作员
        /// </summary>
        public string UserName { get { return _userName; } set { _userName = value; } }
        /// <summary>
        /// 组织机构
        /// </summary>
        public string OrgCode { get { return _orgCode; } set { _orgCode = value; } }
        /// <summary>
        /// 组织机构
        /// </summary>
        public string OrgName { get { return _orgName; } set { _orgName = value; } }
        /// <summary>
        /// 客户
        /// </summary>
        [ModelDB]
        public string CustCode { get { return _custCode; } set { _custCode = value; } }
        /// <summary>
        /// 客户
        /// </summary>
        [ModelDB]
        public string CustName { get { return _custName; } set { _custName = value; } }
        /// <summary>
        /// 有效期
        /// </summary>
        public string ExpDate { get { return _expDate; } set { _expDate = value; } }
        /// <summary>
        /// 运价
        /// </summary>
        [ModelDB]
        public decimal TransPrice { get { return _transPrice; } set { _transPrice = value; } }
        /// <summary>
        /// 货物名称
        /// </summary>
        [ModelDB]
        public string ClsName { get { return _clsName; } set { _clsName = value; } }
        /// <summary>
        /// 包装规格
        /// </summary>
        [ModelDB]
        public string PackSpec { get { return _packSpec; } set { _packSpec = value; } }
        /// <summary>
        /// 发车日期
        /// </summary>
        [ModelDB]
        public string DepartureDate { get { return _departureDate; } set { _departureDate = value; } }
        /// <summary>
        /// 发车时间
        /// </summary>
        [ModelDB]
        public string DepartureTime { get { return _departureTime; } set { _departureTime = value; } }
        /// <summary>
        /// 装货地点
        /// </summary>
        [ModelDB]
        public string LoadPlace { get { return _loadPlace; } set { _loadPlace = value; } }
        /// <summary>
        /// 卸货地点
        /// </summary>
        [ModelDB]
        public string UnLoadPlace { get { return _unLoadPlace; } set { _unLoadPlace = value; } }
        /// <summary>
        /// 船名
        /// </summary>
        public string Vessel { get { return _Vessel; } set { _Vessel = value; } }
        /// <summary>
        /// 计划公里
        /// </summary>
        [ModelDB]
        public decimal PlanOverLoadMil { get { return _planOverLoadMil; } set { _planOverLoadMil = value; } }
        /// <summary>
        /// 计划空车公里
        /// </summary>
        [ModelDB]
        public decimal PlanNoLoadMil { get { return _planNoLoadMil; } set { _planNoLoadMil = value; } }
        /// <summary>
        /// 计划趟数
        /// </summary>
        [ModelDB]
        public decimal PlanLoadCount { get { return _planLoadCount; } set { _planLoadCount = value; } }
        /// <summary>
        /// 重车公里
        /// </summary>
        [ModelDB]
        public decimal OverLoadMil { get { return _overLoadMil; } set { _overLoadMil = value; } }
        /// <summary>
        /// 空车公里
        /// </summary>
        [ModelDB]
        public decimal NoLoadMil { get { return _noLoadMil; } set { _noLoadMil = value; } }
        /// <summary>
        /// 趟数
        /// </summary>
        [ModelDB]
        public decimal LoadCount { get { return _loadCount; } set { _loadCount = value; } }
        /// <summary>
        /// 重量
        /// </summary>
        [ModelDB]
        public decimal Weight { get { return _weight; } set { _weight = value; } }
        /// <summary>
        /// 派车费
        /// </summary>
        [ModelDB]
        public decimal TransTotal { get { return _transTotal; } set { _transTotal = value; } }
        /// <summary>
        /// 车号
        /// </summary>
        [ModelDB]
        public string TruckNo { get { return _truckNo; } set { _truckNo = value; } }
        /// <summary>
        /// 司机
        /// </summary>
        [ModelDB]
        public string DrvName { get { return _drvName; } set { _drvName = value; } }
        /// <summary>
        /// 时间
        /// </summary>
        [ModelDB]
        public string WorkTime { get { return _workTime; } set { _workTime = value; } }
        /// <summary>
        /// UnLoadCount is an attributed decimal column and starts at 0.
        /// </summary>
        [ModelDB]
        public decimal UnLoadCount { get { return _unloadcount; } set { _unloadcount = value; } }
        /// <summary>
        /// RatedFuel is an attributed decimal column, declared like UnLoadCount, and starts at 0.
        /// </summary>
        [ModelDB]
        public decimal RatedFuel { get { return _ratedfuel; } set { _ratedfuel = value; } }
        /// <summary>
        /// TonMil is an attributed decimal column, declared like UnLoadCount, and starts at 0.
        /// </summary>
        [ModelDB]
        public decimal TonMil { get { return _tonmil; } set { _tonmil = value; } }
        /// <summary>
        /// HeapWeight is an attributed decimal column, declared like UnLoadCount, and starts at 0.
        /// </summary>
        [ModelDB]
        public decimal HeapWeight { get { return _heapweight; } set { _heapweight = value; } }
        /// <summary>
        /// OneMil is the last attributed decimal column and starts at 0 like the others.
        /// </summary>
        [ModelDB]
        public decimal OneMil { get { return _onemil; } set { _onemil = value; } }

        /// <summary>
        /// BillNo defaults to "*", not an empty string. It is the only string field here with a
        /// non-empty default, so a new row carries "*" until a real bill number is set.
        /// </summary>
        private string _billNo = "*";
        /// <summary>
        /// Decimal fields start at 0 rather than being nullable, so an unset numeric column cannot
        /// be told apart from a real zero.
        /// </summary>
        private decimal _serialNo = 0;
        private string _bulkBillNo = string.Empty;
        /// <summary>
        /// GId starts empty and holds the dispatch identifier as a string.
        /// </summary>
        private string _gId = string.Empty;
        /// <summary>
        /// Operator and organization fields start empty and are not attributed for storage.
        /// </summary>
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        /// <summary>
        /// Customer code and name are separate attributed strings, and both must be set for a
        /// complete row.
        /// </summary>
        private string _custCode = string.Empty;
        /// <summary>
        /// _custCode_Ref is declared and starts empty, but no property in this class reads or
        /// writes it.
        /// </summary>
        private string _custCode_Ref = string.Empty;
        private string _custName = string.Empty;
        private string _expDate = string.Empty;
        private decimal _transPrice = 0;
        private string _clsName = string.Empty;
        private string _packSpec = string.Empty;
        /// <summary>
        /// Departure date and time are kept as two separate strings, not one date value, so any
        /// date comparison has to parse them.
        /// </summary>
        private string _departureDate = string.Empty;
        private string _departureTime = string.Empty;
        private string _loadPlace = string.Empty;
        private string _unLoadPlace = string.Empty;
        private string _Vessel = string.Empty;
        /// <summary>
        /// Planned figures (loaded miles, empty miles, trip count) are kept apart from the recorded
        /// OverLoadMil, NoLoadMil and LoadCount, and all start at 0.
        /// </summary>
        private decimal _planOverLoadMil = 0;
        private decimal _planNoLoadMil = 0;
        private decimal _planLoadCount = 0;
        private decimal _overLoadMil = 0;
        private decimal _noLoadMil = 0;
        private decimal _loadCount = 0;
        /// <summary>
        /// Weight and TransTotal start at 0 and are attributed decimal columns.
        /// </summary>
        private decimal _weight = 0;
        private decimal _transTotal = 0;
        private string _truckNo = string.Empty;
        private string _drvName = string.Empty;
        private string _workTime = string.Empty;
        /// <summary>
        /// The five lower-case backing fields belong to the undocumented properties from
        /// UnLoadCount to OneMil, and all start at 0.
        /// </summary>
        private decimal _unloadcount = 0;
        private decimal _ratedfuel = 0;
        private decimal _tonmil = 0;
        private decimal _heapweight = 0;
        private decimal _onemil = 0;
    }
}

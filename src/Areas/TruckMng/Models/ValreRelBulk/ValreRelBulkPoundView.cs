/*
 * Models one pound row as a ModelObjectBillBody subclass whose constructor sets TableName. Only
 * three properties carry ModelDB marks: GId as primary key, and RealTransPrice and RealTransTotal
 * as plain columns. BillNo, SerialNo and the planned, actual, weight and amount fields carry none.
 * Every accessor simply stores and returns its field, so no total, tonnage or fuel figure is
 * computed here, and any consistency between related fields is left to callers.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulk
{
    /// <summary>
    /// One weighbridge row of a road settlement bill, in tValreRelBulkPound. Its key is GId, not BillNo
    /// plus SerialNo.
    /// </summary>
    [JsonObject]
    public class ValreRelBulkPoundView : ModelObjectBillBody
    {
        /// <summary>
        /// _billNo starts as "*", the same default as ValreRelBulkHead.BillNo, so an unlinked row
        /// and an unnumbered header carry the same text.
        /// </summary>
        private string _billNo = "*";
        private decimal _serialNo = 0;
        /// <summary>
        /// _gId starts empty, and unlike the header no constructor fills it, so a new row has an
        /// empty primary key until a caller assigns one.
        /// </summary>
        private string _gId = string.Empty;
        private decimal _transPrice = 0;
        private string _clsName = string.Empty;
        private string _packSpec = string.Empty;
        private string _departureDate = string.Empty;
        private string _departureTime = string.Empty;
        private string _loadPlace = string.Empty;
        private string _unLoadPlace = string.Empty;
        /// <summary>
        /// Each planned figure has an actual counterpart (PlanOverLoadMil and OverLoadMil,
        /// PlanNoLoadMil and NoLoadMil, PlanLoadCount and LoadCount); they are stored independently
        /// and nothing here compares them.
        /// </summary>
        private decimal _planOverLoadMil = 0;
        private decimal _planNoLoadMil = 0;
        private decimal _planLoadCount = 0;
        private decimal _overLoadMil = 0;
        private decimal _noLoadMil = 0;
        private decimal _loadCount = 0;
        private decimal _weight = 0;
        private decimal _transTotal = 0;
        private string _truckNo = string.Empty;
        private string _drvName = string.Empty;
        private string _workTime = string.Empty;
        private decimal _unloadcount = 0;
        private decimal _ratedfuel = 0;
        private decimal _tonmil = 0;
        private decimal _heapweight = 0;
        private decimal _onemil = 0;
        /// <summary>
        /// RealTransPrice and RealTransTotal sit beside TransPrice and TransTotal, but only this
        /// pair carries ModelDB marks.
        /// </summary>
        private decimal _realtransPrice = 0;
        private decimal _realtransTotal = 0;

        /// <summary>
        ///公路地磅计费
        /// </summary>
        public ValreRelBulkPoundView()
        {
            // Only the table name is set, and no GId is generated, in contrast to
            // ValreRelBulkHead's constructor.
            this.TableName = "tValreRelBulkPound";
        }

        /// <summary>
        /// BillNo carries no ModelDB mark, unlike GId, so the link to the header is held only in
        /// this plain property.
        /// </summary>
        public string BillNo
        {
            get { return this._billNo; }
            set
            {
                this._billNo = value;
            }
        }

        /// <summary>
        /// SerialNo starts at 0, and nothing in this class numbers rows or keeps serial numbers
        /// unique.
        /// </summary>
        public decimal SerialNo
        {
            get { return this._serialNo; }
            set
            {
                this._serialNo = value;
            }
        }

        /// <summary>
        /// 订单GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PRIMARY_KEY, IsPrimary = true)]
        public string GId
        {
            get { return this._gId; }
            set
            {
                this._gId = value;
            }
        }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal TransPrice
        {
            get { return this._transPrice; }
            set
            {
                this._transPrice = value;
            }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string ClsName
        {
            get { return this._clsName; }
            set
            {
                this._clsName = value;
            }
        }

        /// <summary>
        /// 包装规格
        /// </summary>
        public string PackSpec
        {
            get { return this._packSpec; }
            set
            {
                this._packSpec = value;
            }
        }

        /// <summary>
        /// 出发日期
        /// </summary>
        public string DepartureDate
        {
            get { return this._departureDate; }
            set
            {
                this._departureDate = value;
            }
        }

        /// <summary>
        /// 出发时间
        /// </summary>
        public string DepartureTime
        {
            get { return this._departureTime; }
            set
            {
                this._departureTime = value;
            }
        }

        /// <summary>
        /// 装货地点
        /// </summary>
        public string LoadPlace
        {
            get { return this._loadPlace; }
            set
            {
                this._loadPlace = value;
            }
        }

        /// <summary>
        /// 卸货地点
        /// </summary>
        public string UnLoadPlace
        {
            get { return this._unLoadPlace; }
            set
            {
                this._unLoadPlace = value;
            }
        }

        /// <summary>
        /// 计划满载公里
        /// </summary>
        public decimal PlanOverLoadMil
        {
            get { return this._planOverLoadMil; }
            set
            {
                this._planOverLoadMil = value;
            }
        }

        /// <summary>
        /// 计划空载公里
        /// </summary>
        public decimal PlanNoLoadMil
        {
            get { return this._planNoLoadMil; }
            set
            {
                this._planNoLoadMil = value;
            }
        }

        /// <summary>
        /// 计划装货次数
        /// </summary>
        public decimal PlanLoadCount
        {
            get { return this._planLoadCount; }
            set
            {
                this._planLoadCount = value;
            }
        }

        /// <summary>
        /// 实际满载公里
        /// </summary>
        public decimal OverLoadMil
        {
            get { return this._overLoadMil; }
            set
            {
                this._overLoadMil = value;
            }
        }

        /// <summary>
        /// 实际空载公里
        /// </summary>
        public decimal NoLoadMil
        {
            get { return this._noLoadMil; }
            set
            {
                this._noLoadMil = value;
            }
        }

        /// <summary>
        /// 实际装货次数
        /// </summary>
        public decimal LoadCount
        {
            get { return this._loadCount; }
            set
            {
                this._loadCount = value;
            }
        }

        /// <summary>
        /// 总重量
        /// </summary>
        public decimal Weight
        {
            // TransTotal is not computed from TransPrice and Weight in this class: setting
            // TransPrice 12 and Weight 30 leaves TransTotal at 0 until a caller assigns 360 or any
            // other value.
            get { return this._weight; }
            set
            {
                this._weight = value;
            }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TransTotal
        {
            get { return this._transTotal; }
            set
            {
                this._transTotal = value;
            }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string TruckNo
        {
            get { return this._truckNo; }
            set
            {
                this._truckNo = value;
            }
        }

        /// <summary>
        /// 司机
        /// </summary>
        public string DrvName
        {
            get { return this._drvName; }
            set
            {
                this._drvName = value;
            }
        }

        /// <summary>
        /// 作业时间
        /// </summary>
        public string WorkTime
        {
            get { return this._workTime; }
            set
            {
                this._workTime = value;
            }
        }

        /// <summary>
        /// 卸货次数
        /// </summary>
        public decimal UnLoadCount
        {
            get { return this._unloadcount; }
            set
            {
                this._unloadcount = value;
            }
        }

        /// <summary>
        /// 平均吨公里油耗
        /// </summary>
        public decimal RatedFuel
        {
            get { return this._ratedfuel; }
            set
            {
                this._ratedfuel = value;
            }
        }

        /// <summary>
        /// 吨公里
        /// </summary>
        public decimal TonMil
        {
            // TonMil is stored as given and not derived from Weight and OverLoadMil here, so a row
            // with Weight 30 and OverLoadMil 10 still reports TonMil 0 unless it is set.
            get { return this._tonmil; }
            set
            {
                this._tonmil = value;
            }
        }

        /// <summary>
        /// 磅差量
        /// </summary>
        public decimal HeapWeight
        {
            get { return this._heapweight; }
            set
            {
                this._heapweight = value;
            }
        }

        /// <summary>
        /// 里程    
        /// </summary>
        public decimal OneMil
        {
            // OneMil shares its name with the header's OneMil, but the two are separate values
            // with no copying between them.
            get { return this._onemil; }
            set
            {
                this._onemil = value;
            }
        }

        [ModelDB()]
        public decimal RealTransPrice
        {
            get { return this._realtransPrice; }
            set
            {
                this._realtransPrice = value;
            }
        }

        /// <summary>
        /// RealTransTotal is likewise independent of RealTransPrice; both start at 0.
        /// </summary>
        [ModelDB()]
        public decimal RealTransTotal
        {
            get { return this._realtransTotal; }
            set
            {
                this._realtransTotal = value;
            }
        }
    }
}

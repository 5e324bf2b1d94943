/*
 * Maps rows of tValreRelBulkPound with a two-part primary key, BillNo plus SerialNo, so several
 * lines can share a BillNo and differ by serial. Codes, prices, mileages, counts, weights and
 * dates carry plain ModelDBAttribute. Six name and place fields are marked NoChange, and the two
 * _Ref properties carry no attribute. Numbers are decimals defaulting to 0, and dates and times
 * are text. Setters store values as given, so no total or rate is derived inside the class.
 * ValreRelBulkPoundRefValreRelBulkHead below carries only a BillNo.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulkPc
{
    /// <summary>
    /// One weighing and transport line of a bulk dispatch, stored in tValreRelBulkPound.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ValreRelBulkPound : ModelObjectBillBody
    {
        public ValreRelBulkPound()
        {
            // The constructor fixes the table name, so every instance, including one Json.NET
            // builds, targets tValreRelBulkPound.
            this.TableName = "tValreRelBulkPound";
        }
        /// <summary>
        /// Defaults to "*", not empty, so a line whose BillNo was never assigned carries "*" as the
        /// first half of its key.
        /// </summary>
        private string _billNo = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primarykey, IsPrimary = true)]
        public string BillNo
        {
            get
            {
                return _billNo;
            }
            set
            {
                _billNo = value;
            }
        }

        private decimal _serialNo = 0;
        /// <summary>
        /// Second key part; the pair must be unique per row. It defaults to 0, so callers must
        /// number lines: two unnumbered lines under BillNo "B1" would both be ("B1", 0).
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primarykey, IsPrimary = true)]
        public decimal SerialNo
        {
            get
            {
                return _serialNo;
            }
            set
            {
                _serialNo = value;
            }
        }



        /// <summary>
        /// Stored as its own column, separate from the BillNo key; nothing here copies one into the
        /// other.
        /// </summary>
        private string _bulkBillNo = string.Empty;

        [ModelDBAttribute]
        public string BulkBillNo
        {
            get
            {
                return _bulkBillNo;
            }
            set
            {
                _bulkBillNo = value;
            }
        }



        private string _gId = string.Empty;

        [ModelDBAttribute]
        public string GId
        {
            get
            {
                return _gId;
            }
            set
            {
                _gId = value;
            }
        }



        /// <summary>
        /// CustCode is the mapped value. CustCode_Ref and CustName are held alongside it and are
        /// not looked up from it here.
        /// </summary>
        private string _custCode = string.Empty;

        [ModelDBAttribute]
        public string CustCode
        {
            get
            {
                return _custCode;
            }
            set
            {
                _custCode = value;
            }
        }


        /// <summary>
        /// Has no ModelDBAttribute, like PayCustCode_Ref, so it is not among the columns marked for
        /// the table.
        /// </summary>
        private string _custCode_Ref = string.Empty;

        public string CustCode_Ref
        {
            get
            {
                return _custCode_Ref;
            }
            set
            {
                _custCode_Ref = value;
            }
        }

        private string _custName = string.Empty;

        /// <summary>
        /// Marked ModelDBOprationType.NoChange rather than the default. PayCustName, ClsName,
        /// PackSpec, LoadPlace and UnLoadPlace use the same marking, while the codes beside them
        /// use the plain attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string CustName
        {
            get
            {
                return _custName;
            }
            set
            {
                _custName = value;
            }
        }



        /// <summary>
        /// Kept apart from CustCode, so a line can name a paying customer different from its
        /// customer, and nothing here fills one from the other.
        /// </summary>
        private string _payCustCode = string.Empty;

        [ModelDBAttribute]
        public string PayCustCode
        {
            get
            {
                return _payCustCode;
            }
            set
            {
                _payCustCode = value;
            }
        }

        /// <summary>
        /// Held beside PayCustCode without ModelDBAttribute, mirroring CustCode_Ref.
        /// </summary>
        private string _payCustCode_Ref = string.Empty;

        public string PayCustCode_Ref
        {
            get
            {
                return _payCustCode_Ref;
            }
            set
            {
                _payCustCode_Ref = value;
            }
        }



        private string _payCustName = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string PayCustName
        {
            get
            {
                return _payCustName;
            }
            set
            {
                _payCustName = value;
            }
        }



        private decimal _transPrice = 0;

        [ModelDBAttribute]
        public decimal TransPrice
        {
            get
            {
                return _transPrice;
            }
            set
            {
                _transPrice = value;
            }
        }



        /// <summary>
        /// ClsName and PackSpec are NoChange text; the line keeps no code property for either, only
        /// these values.
        /// </summary>
        private string _clsName = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string ClsName
        {
            get
            {
                return _clsName;
            }
            set
            {
                _clsName = value;
            }
        }



        private string _packSpec = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string PackSpec
        {
            get
            {
                return _packSpec;
            }
            set
            {
                _packSpec = value;
            }
        }



        /// <summary>
        /// Date and time are separate strings with no parsing or format check here, so whatever
        /// text a caller assigns is what is stored.
        /// </summary>
        private string _departureDate = string.Empty;

        [ModelDBAttribute]
        public string DepartureDate
        {
            get
            {
                return _departureDate;
            }
            set
            {
                _departureDate = value;
            }
        }



        private string _departureTime = string.Empty;

        [ModelDBAttribute]
        public string DepartureTime
        {
            get
            {
                return _departureTime;
            }
            set
            {
                _departureTime = value;
            }
        }




        /// <summary>
        /// LoadPlace and UnLoadPlace are NoChange text with no code properties beside them.
        /// </summary>
        private string _loadPlace = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string LoadPlace
        {
            get
            {
                return _loadPlace;
            }
            set
            {
                _loadPlace = value;
            }
        }



        private string _unLoadPlace = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string UnLoadPlace
        {
            get
            {
                return _unLoadPlace;
            }
            set
            {
                _unLoadPlace = value;
            }
        }



        /// <summary>
        /// Planned figures pair with actual ones further down: PlanOverLoadMil with OverLoadMil,
        /// PlanNoLoadMil with NoLoadMil, and PlanLoadCount with LoadCount. Each is set
        /// independently, and no difference is computed.
        /// </summary>
        private decimal _planOverLoadMil = 0;

        [ModelDBAttribute]
        public decimal PlanOverLoadMil
        {
            get
            {
                return _planOverLoadMil;
            }
            set
            {
                _planOverLoadMil = value;
            }
        }



        private decimal _planNoLoadMil = 0;

        [ModelDBAttribute]
        public decimal PlanNoLoadMil
        {
            get
            {
                return _planNoLoadMil;
            }
            set
            {
                _planNoLoadMil = value;
            }
        }



        private decimal _planLoadCount = 0;

        [ModelDBAttribute]
        public decimal PlanLoadCount
        {
            get
            {
                return _planLoadCount;
            }
            set
            {
                _planLoadCount = value;
            }
        }



        private decimal _overLoadMil = 0;

        [ModelDBAttribute]
        public decimal OverLoadMil
        {
            get
            {
                return _overLoadMil;
            }
            set
            {
                _overLoadMil = value;
            }
        }



        private decimal _noLoadMil = 0;

        [ModelDBAttribute]
        public decimal NoLoadMil
        {
            get
            {
                return _noLoadMil;
            }
            set
            {
                _noLoadMil = value;
            }
        }



        private decimal _loadCount = 0;

        [ModelDBAttribute]
        public decimal LoadCount
        {
            get
            {
                return _loadCount;
            }
            set
            {
                _loadCount = value;
            }
        }



        /// <summary>
        /// Decimal defaulting to 0, so a line with no weight assigned reads as zero, not missing.
        /// </summary>
        private decimal _weight = 0;

        [ModelDBAttribute]
        public decimal Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                _weight = value;
            }
        }



        /// <summary>
        /// TransPrice and TransTotal are both stored as assigned; the class does not compute
        /// TransTotal from TransPrice, Weight or any mileage.
        /// </summary>
        private decimal _transTotal = 0;

        [ModelDBAttribute]
        public decimal TransTotal
        {
            get
            {
                return _transTotal;
            }
            set
            {
                _transTotal = value;
            }
        }

        /// <summary>
        /// TruckNo and DrvName are mapped on each line, so one BillNo can hold lines with different
        /// trucks or drivers.
        /// </summary>
        private string _truckNo = string.Empty;

        [ModelDBAttribute]
        public string TruckNo
        {
            get
            {
                return _truckNo;
            }
            set
            {
                _truckNo = value;
            }
        }

        private string _drvName = string.Empty;

        [ModelDBAttribute]
        public string DrvName
        {
            get
            {
                return _drvName;
            }
            set
            {
                _drvName = value;
            }
        }

        /// <summary>
        /// WorkTime is text like the departure fields, not a TimeSpan or number.
        /// </summary>
        private string _workTime = string.Empty;

        [ModelDBAttribute]
        public string WorkTime
        {
            get
            {
                return _workTime;
            }
            set
            {
                _workTime = value;
            }
        }

        /// <summary>
        /// Decimal like LoadCount and PlanLoadCount, so fractional values are not rejected here.
        /// </summary>
        private decimal _unloadcount = 0;

        [ModelDBAttribute]
        public decimal UnLoadCount
        {
            get
            {
                return _unloadcount;
            }
            set
            {
                _unloadcount = value;
            }
        }


        /// <summary>
        /// 计划油耗
        /// </summary>
        private decimal _ratedfuel = 0;

        /// <summary>
        /// RatedFuel, TonMil, HeapWeight and OneMil are stored as assigned; none is derived from
        /// Weight or the mileage fields in this class.
        /// </summary>
        [ModelDBAttribute]
        public decimal RatedFuel
        {
            get
            {
                return _ratedfuel;
            }
            set
            {
                _ratedfuel = value;
            }
        }
        /// <summary>
        /// 吨公里
        /// </summary>
        private decimal _tonmil = 0;

        [ModelDBAttribute]
        public decimal TonMil
        {
            get
            {
                return _tonmil;
            }
            set
            {
                _tonmil = value;
              
            }
        }
        /// <summary>
        /// 核舱重
        /// </summary>
        private decimal _heapweight = 0;

        [ModelDBAttribute]
        public decimal HeapWeight
        {
            get
            {
                return _heapweight;
            }
            set
            {
                _heapweight = value;
              
            }
        }

        /// <summary>
        /// 百公里
        /// </summary>
        private decimal _onemil = 0;

        [ModelDBAttribute]
        public decimal OneMil
        {
            get
            {
                return _onemil;
            }
            set
            {
                _onemil = value;

            }
        }



    }

    /// <summary>
    /// 公路应配关联配车头表
    /// </summary>
    public class ValreRelBulkPoundRefValreRelBulkHead
    {
        /// <summary>
        /// 提单号
        /// </summary>
        public String BillNo { get; set; } 
    }
}

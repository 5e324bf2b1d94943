/*
 * Models the header of a settlement bill as a ModelObjectBillHead subclass whose constructor sets
 * TableName and gives each new instance a fresh GId. BillNo is marked as the primary key. LrDate,
 * WcDate, UserCode, UserName, OrgCode, OrgName, YwType and GId are UPDATE_ONLY, and the customer,
 * cargo, route, price and status fields are plain columns. JzDate, RptDate, TimeMark, DumpPrice
 * and the four _Ref strings carry no mark. Several dates are plain strings, while LrDate, JzDate
 * and WcDate are nullable DateTime values.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulk
{
    /// <summary>
    /// Header of a road settlement bill, stored in tValreRelBulkHead. Its pound rows are
    /// ValreRelBulkPoundView, linked by BillNo.
    /// </summary>
    [JsonObject]
    public class ValreRelBulkHead : ModelObjectBillHead
    {
        /// <summary>
        /// BillNo starts as "*" rather than empty, so a header that never had a number assigned
        /// carries that text; ValreRelBulkPoundView uses the same default for its BillNo.
        /// </summary>
        private string _billNo = "*";
        private DateTime? _lrDate = null;
        private DateTime? _jzDate = null;
        private DateTime? _wcDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private string _rptDate = string.Empty;
        /// <summary>
        /// YwType starts as the literal "0113" on every new header and changes only when a caller
        /// assigns it.
        /// </summary>
        private string _ywType = "0113";
        private decimal _timeMark = 0;
        private string _gId = string.Empty;
        private string _salesCode = string.Empty;
        private string _salesCode_Ref = string.Empty;
        private string _salesName = string.Empty;
        private string _custCode = string.Empty;
        private string _custCode_Ref = string.Empty;
        private string _custName = string.Empty;
        private string _custLinkman = string.Empty;
        private string _detiNation = string.Empty;
        private string _linkTel = string.Empty;
        private string _shipper = string.Empty;
        private string _consignee = string.Empty;
        private string _custDate = string.Empty;
        private string _departureDate = string.Empty;
        private string _arrivalDate = string.Empty;
        private string _clsName = string.Empty;
        private string _packSpec = string.Empty;
        private string _cargoLevel = string.Empty;
        private string _loadItem = string.Empty;
        private decimal _weight = 0;
        private string _loadPlace = string.Empty;
        private string _unLoadPlace = string.Empty;
        private decimal _oneMil = 0;
        private string _payCustCode = string.Empty;
        private string _payCustCode_Ref = string.Empty;
        private string _payCustName = string.Empty;
        private string _payDate = string.Empty;
        private string _Vessel = string.Empty;
        private decimal _transPrice = 0;
        private decimal _loadPrice = 0;
        /// <summary>
        /// BillStatus and BillStatus_Ref both start as "0", and setting one never updates the
        /// other, so keeping them in agreement is left to callers.
        /// </summary>
        private string _billStatus = "0";
        private string _billStatus_Ref = "0";
        /// <summary>
        /// RealWeight is stored next to Weight, and nothing here derives one from the other.
        /// </summary>
        private decimal _realweight = 0;
        /// <summary>
        /// DumpPrice has no ModelDB mark, unlike TransPrice and LoadPrice.
        /// </summary>
        private decimal _dumpprice = 0;

        /// <summary>
        /// TruckMng:公路结算 
        /// </summary>
        public ValreRelBulkHead()
        {
            this.TableName = "tValreRelBulkHead";

            // ToString("N") gives 32 hex digits with no hyphens and ToUpper makes them upper case,
            // so 1b4e28ba-2fa1-11d2-883f-0016d3cca427 becomes 1B4E28BA2FA111D2883F0016D3CCA427.
            // When Newtonsoft deserializes a header, this constructor runs first and any GId
            // present in the JSON then replaces the generated one.
            this.GId = Guid.NewGuid().ToString("N").ToUpper();
        }

        /// <summary>
        /// BillNo is the only property marked as primary key, so the stored identity is the bill
        /// number and not the GId created in the constructor.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PRIMARY_KEY, IsPrimary = true)]
        public string BillNo
        {
            get { return this._billNo; }
            set
            {
                this._billNo = value;
            }
        }

        /// <summary>
        /// LrDate starts as null and carries the UPDATE_ONLY type, like the other audit fields that
        /// follow.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public DateTime? LrDate
        {
            get { return this._lrDate; }
            set
            {
                this._lrDate = value;
            }
        }

        /// <summary>
        /// JzDate carries no ModelDB mark, so unlike LrDate and WcDate it sits outside the
        /// attributed columns; it starts as null.
        /// </summary>
        public DateTime? JzDate
        {
            get { return this._jzDate; }
            set
            {
                this._jzDate = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public DateTime? WcDate
        {
            get { return this._wcDate; }
            set
            {
                this._wcDate = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string UserCode
        {
            get { return this._userCode; }
            set
            {
                this._userCode = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string UserName
        {
            get { return this._userName; }
            set
            {
                this._userName = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string OrgCode
        {
            get { return this._orgCode; }
            set
            {
                this._orgCode = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string OrgName
        {
            get { return this._orgName; }
            set
            {
                this._orgName = value;
            }
        }

        /// <summary>
        /// RptDate is an unmarked string, separate from the DateTime? fields, and starts empty.
        /// </summary>
        public string RptDate
        {
            get { return this._rptDate; }
            set
            {
                this._rptDate = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string YwType
        {
            get { return this._ywType; }
            set
            {
                this._ywType = value;
            }
        }

        /// <summary>
        /// TimeMark is an unmarked decimal starting at 0; nothing in this class sets or compares
        /// it.
        /// </summary>
        public decimal TimeMark
        {
            get { return this._timeMark; }
            set
            {
                this._timeMark = value;
            }
        }

        /// <summary>
        /// GId is filled by the constructor before any caller code runs, so a fresh header never
        /// has an empty GId unless one is assigned later.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string GId
        {
            get { return this._gId; }
            set
            {
                this._gId = value;
            }
        }

        [ModelDB()]
        public string SalesCode
        {
            get { return this._salesCode; }
            set
            {
                this._salesCode = value;
            }
        }

       
        /// <summary>
        /// SalesCode_Ref has no mark and is not derived from SalesCode; SalesName is a separate,
        /// marked column.
        /// </summary>
        public string SalesCode_Ref
        {
            get { return this._salesCode_Ref; }
            set
            {
                this._salesCode_Ref = value;
            }
        }

        [ModelDB()]
        public string SalesName
        {
            get { return this._salesName; }
            set
            {
                this._salesName = value;
            }
        }

        [ModelDB()]
        public string CustCode
        {
            get { return this._custCode; }
            set
            {
                this._custCode = value;
            }
        }

       
        public string CustCode_Ref
        {
            get { return this._custCode_Ref; }
            set
            {
                this._custCode_Ref = value;
            }
        }

        [ModelDB()]
        public string CustName
        {
            get { return this._custName; }
            set
            {
                this._custName = value;
            }
        }

        [ModelDB()]
        public string CustLinkman
        {
            get { return this._custLinkman; }
            set
            {
                this._custLinkman = value;
            }
        }

        [ModelDB()]
        public string DetiNation
        {
            get { return this._detiNation; }
            set
            {
                this._detiNation = value;
            }
        }

        [ModelDB()]
        public string LinkTel
        {
            get { return this._linkTel; }
            set
            {
                this._linkTel = value;
            }
        }

        [ModelDB()]
        public string Shipper
        {
            get { return this._shipper; }
            set
            {
                this._shipper = value;
            }
        }

        [ModelDB()]
        public string Consignee
        {
            get { return this._consignee; }
            set
            {
                this._consignee = value;
            }
        }

        /// <summary>
        /// CustDate, DepartureDate, ArrivalDate and PayDate are strings, unlike the DateTime?
        /// fields above, so their format is whatever the caller supplies.
        /// </summary>
        [ModelDB()]
        public string CustDate
        {
            get { return this._custDate; }
            set
            {
                this._custDate = value;
            }
        }

        [ModelDB()]
        public string DepartureDate
        {
            get { return this._departureDate; }
            set
            {
                this._departureDate = value;
            }
        }

        [ModelDB()]
        public string ArrivalDate
        {
            get { return this._arrivalDate; }
            set
            {
                this._arrivalDate = value;
            }
        }

        [ModelDB()]
        public string ClsName
        {
            get { return this._clsName; }
            set
            {
                this._clsName = value;
            }
        }

        [ModelDB()]
        public string PackSpec
        {
            get { return this._packSpec; }
            set
            {
                this._packSpec = value;
            }
        }

        [ModelDB()]
        public string CargoLevel
        {
            get { return this._cargoLevel; }
            set
            {
                this._cargoLevel = value;
            }
        }

        [ModelDB()]
        public string LoadItem
        {
            get { return this._loadItem; }
            set
            {
                this._loadItem = value;
            }
        }
        [ModelDB()]
        public string Vessel
        {
            get { return this._Vessel; }
            set
            {
                this._Vessel = value;
            }
        }
        [ModelDB()]
        public decimal Weight
        {
            get { return this._weight; }
            set
            {
                this._weight = value;
            }
        }

        [ModelDB()]
        public string LoadPlace
        {
            get { return this._loadPlace; }
            set
            {
                this._loadPlace = value;
            }
        }

        [ModelDB()]
        public string UnLoadPlace
        {
            get { return this._unLoadPlace; }
            set
            {
                this._unLoadPlace = value;
            }
        }

        /// <summary>
        /// The pound rows have their own OneMil, and nothing here sums or copies row values into
        /// this header field.
        /// </summary>
        [ModelDB()]
        public decimal OneMil
        {
            get { return this._oneMil; }
            set
            {
                this._oneMil = value;
            }
        }

        [ModelDB()]
        public string PayCustCode
        {
            get { return this._payCustCode; }
            set
            {
                this._payCustCode = value;
            }
        }

        public string PayCustCode_Ref
        {
            get { return this._payCustCode_Ref; }
            set
            {
                this._payCustCode_Ref = value;
            }
        }

        [ModelDB()]
        public string PayCustName
        {
            get { return this._payCustName; }
            set
            {
                this._payCustName = value;
            }
        }

        [ModelDB()]
        public string PayDate
        {
            get { return this._payDate; }
            set
            {
                this._payDate = value;
            }
        }

        /// <summary>
        /// TransPrice and LoadPrice are independent decimals; no total is computed from them or
        /// from Weight in this class.
        /// </summary>
        [ModelDB()]
        public decimal TransPrice
        {
            get { return this._transPrice; }
            set
            {
                this._transPrice = value;
            }
        }

        [ModelDB()]
        public decimal LoadPrice
        {
            get { return this._loadPrice; }
            set
            {
                this._loadPrice = value;
            }
        }

        [ModelDB()]
        public string BillStatus
        {
            get { return this._billStatus; }
            set
            {
                this._billStatus = value;
            }
        }

        public string BillStatus_Ref
        {
            get { return this._billStatus_Ref; }
            set
            {
                this._billStatus_Ref = value;
            }
        }

        [ModelDB()]
        public decimal RealWeight
        {
            get { return this._realweight; }
            set
            {
                this._realweight = value;
            }
        }

        public decimal DumpPrice
        {
            get { return this._dumpprice; }
            set
            {
                this._dumpprice = value;
            }
        }
    }
}

/*
 * Maps one vehicle of tValreRelTruck as a bill head on ModelObjectBillHead. Its overrides name
 * TruckNo as the bill-number field and give no time-mark field. TruckNo is also the key, with
 * operation type Not, and OrgCode alone is ReadOnly. Coded fields such as TruckType, NowStatus,
 * VerifiType and InsureType start at "0", and these, like Emissions, BizProperty, Property,
 * FuelType, DrvCode and OWNER, have _Ref partners outside the mapping. Dates stay strings and fuel
 * figures are decimals starting at zero, with no checks or calculations in any accessor.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruck
{
    using CalbeRo.Areas.TruckMng.Models;
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    /// <summary>
    /// Vehicle record mapped to tValreRelTruck. Members marked ModelDB are written to the table;
    /// unmarked members travel only in JSON.
    /// </summary>
    [JsonObject]
    public class ValreRelTruck : ModelObjectBillHead
    {
        private string _RowNumber = string.Empty;
        private string _orgCode = string.Empty;
        private string _truckNo = string.Empty;
        private string _truckSpec = string.Empty;
        /// <summary>
        /// TruckType and TruckType_Ref both start as "0", so a fresh vehicle reads "0" for the code
        /// and its _Ref until one is set. Nothing keeps the pair in step.
        /// </summary>
        private string _truckType = "0";
        private string _truckType_Ref = "0";
        private string _trunkColor = string.Empty;
        private string _trunkBrand = string.Empty;
        /// <summary>
        /// LoadCount and the four fuel fields below are decimals starting at 0, so an unassigned
        /// figure reads 0 rather than null.
        /// </summary>
        private decimal _loadCount = 0M;
        private string _cjNo = string.Empty;
        private string _fdjNo = string.Empty;
        private string _gzDate = string.Empty;
        private string _zrDate = string.Empty;
        private string _drvCode = string.Empty;
        private string _drvCode_Ref = string.Empty;
        private string _drvName = string.Empty;
        /// <summary>
        /// NowStatus and NowStatus_Ref share the "0" default, like the other coded pairs in this
        /// class.
        /// </summary>
        private string _nowStatus = "0";
        private string _nowStatus_Ref = "0";
        private string _truncClass = string.Empty;
        private string _nsDqDate = string.Empty;
        /// <summary>
        /// VerifiType and InsureType, with their _Ref fields, also start at "0", so all four coded
        /// pairs read "0" on a new instance.
        /// </summary>
        private string _verifiType = "0";
        private string _verifiType_Ref = "0";
        private string _insureType = "0";
        private string _insureType_Ref = "0";
        private string _insureDate = string.Empty;
        private string _acciDate = string.Empty;
        private string _acciExplain = string.Empty;
        private string _dealResult = string.Empty;
        private string _repairDate = string.Empty;
        /// <summary>
        /// IsRotine starts at "0" like the coded fields, but it has no _Ref partner.
        /// </summary>
        private string _isRotine = "0";
        private string _remark = string.Empty;
        private string _level2Date = string.Empty;
        private string _emissions = string.Empty;
        private decimal _unloadfuel = 0M;
        private decimal _cranefuel = 0M;
        private decimal _basisfuel = 0M;
        private decimal _tonmilfuel = 0M;
        private string _OWNER = string.Empty;
        private string _OWNER_REF = string.Empty;
        private string _WORKNO = string.Empty;
        private string _LINKTRUCKNO = string.Empty;
        private string _emissions_Ref = string.Empty;
        private string _bizProperty = string.Empty;
        private string _bizProperty_Ref = string.Empty;
        private string _nativeAddr = string.Empty;
        private string _mngOrg = string.Empty;
        private string _property = string.Empty;
        private string _property_Ref = string.Empty;
        private string _fuelType = string.Empty;
        private string _fuelType_Ref = string.Empty;

        /// <summary>
        /// The table name is set in the constructor, so every instance, including those created by
        /// JSON deserialization, points at tValreRelTruck.
        /// </summary>
        public ValreRelTruck()
        {
            base.TableName = "tValreRelTruck";
        }

        /// <summary>
        /// Returns "TruckNo" in mixed case, the same text as the property name. The bill number the
        /// base reads is therefore the key value itself.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "TruckNo";
        }

        /// <summary>
        /// Returns string.Empty, so this head names no time-mark field to the base.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Has no ModelDB attribute, so RowNumber is not a column of tValreRelTruck. It starts
        /// empty and holds only what a caller assigns.
        /// </summary>
        public string RowNumber
        {
            get
            {
                return this._RowNumber;
            }
            set
            {
                this._RowNumber = value;
            }
        }

        [ModelDB]
        public string Emissions
        {
            get
            {
                return this._emissions;
            }
            set
            {
                this._emissions = value;
            }
        }

        /// <summary>
        /// Unlike the _Ref fields defaulting to "0", this one, like the BizProperty, Property and
        /// FuelType partners, starts empty.
        /// </summary>
        public string Emissions_Ref
        {
            get
            {
                return this._emissions_Ref;
            }
            set
            {
                this._emissions_Ref = value;
            }
        }

        //经营性质
        [ModelDB]
        public string BizProperty
        {
            get
            {
                return this._bizProperty;
            }
            set
            {
                this._bizProperty = value;
            }
        }
        //经营性质
        public string BizProperty_Ref
        {
            get
            {
                return this._bizProperty_Ref;
            }
            set
            {
                this._bizProperty_Ref = value;
            }
        }

        //所属地
        [ModelDB]
        public string NativeAddr
        {
            get
            {
                return this._nativeAddr;
            }
            set
            {
                this._nativeAddr = value;
            }
        }

        //管理单位
        [ModelDB]
        public string MngOrg
        {
            get
            {
                return this._mngOrg;
            }
            set
            {
                this._mngOrg = value;
            }
        }

        //权属
        [ModelDB]
        public string Property
        {
            get
            {
                return this._property;
            }
            set
            {
                this._property = value;
            }
        }

        /// <summary>
        /// Not attributed, so not mapped. Nothing here fills it from Property, so it holds only
        /// what a caller sets.
        /// </summary>
        public string Property_Ref
        {
            get
            {
                return this._property_Ref;
            }
            set
            {
                this._property_Ref = value;
            }
        }

        //能源类型
        [ModelDB]
        public string FuelType
        {
            get
            {
                return this._fuelType;
            }
            set
            {
                this._fuelType = value;
            }
        }
        /// <summary>
        /// Not attributed, so not mapped. It starts empty and is independent of FuelType in every
        /// accessor.
        /// </summary>
        public string FuelType_Ref
        {
            get
            {
                return this._fuelType_Ref;
            }
            set
            {
                this._fuelType_Ref = value;
            }
        }

        /// <summary>
        /// This is the only property in this class marked ReadOnly, which sets OrgCode apart from
        /// the default [ModelDB] columns. ValreRelDriver marks its OrgCode Insert instead.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string OrgCode
        {
            get
            {
                return this._orgCode;
            }
            set
            {
                this._orgCode = value;
            }
        }

        /// <summary>
        /// The key and the bill-number field are the same property, because GetBillNoFieldName
        /// returns this property's name as written. Renaming it leaves that returned string
        /// pointing at a name that no longer exists.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Not, IsPrimary = true)]
        public string TruckNo
        {
            get
            {
                return this._truckNo;
            }
            set
            {
                this._truckNo = value;
            }
        }

        [ModelDB]
        public string TruckSpec
        {
            get
            {
                return this._truckSpec;
            }
            set
            {
                this._truckSpec = value;
            }
        }

        [ModelDB]
        public string TruckType
        {
            get
            {
                return this._truckType;
            }
            set
            {
                this._truckType = value;
            }
        }

        public string TruckType_Ref
        {
            get
            {
                return this._truckType_Ref;
            }
            set
            {
                this._truckType_Ref = value;
            }
        }

        [ModelDB]
        public string TrunkColor
        {
            get
            {
                return this._trunkColor;
            }
            set
            {
                this._trunkColor = value;
            }
        }

        [ModelDB]
        public string TrunkBrand
        {
            get
            {
                return this._trunkBrand;
            }
            set
            {
                this._trunkBrand = value;
            }
        }

        /// <summary>
        /// A decimal starting at 0, so a vehicle with no load figure reads 0. No accessor rejects
        /// negative or fractional values.
        /// </summary>
        [ModelDB]
        public decimal LoadCount
        {
            get
            {
                return this._loadCount;
            }
            set
            {
                this._loadCount = value;
            }
        }

        [ModelDB]
        public string CjNo
        {
            get
            {
                return this._cjNo;
            }
            set
            {
                this._cjNo = value;
            }
        }

        [ModelDB]
        public string FdjNo
        {
            get
            {
                return this._fdjNo;
            }
            set
            {
                this._fdjNo = value;
            }
        }

        /// <summary>
        /// GzDate and ZrDate are strings, so any text is stored as given and no date parsing or
        /// ordering check happens here.
        /// </summary>
        [ModelDB]
        public string GzDate
        {
            get
            {
                return this._gzDate;
            }
            set
            {
                this._gzDate = value;
            }
        }

        [ModelDB]
        public string ZrDate
        {
            get
            {
                return this._zrDate;
            }
            set
            {
                this._zrDate = value;
            }
        }

        [ModelDB]
        public string DrvCode
        {
            get
            {
                return this._drvCode;
            }
            set
            {
                this._drvCode = value;
            }
        }

        /// <summary>
        /// Not attributed, so only DrvCode is a column. This _Ref starts empty and is not derived
        /// from DrvCode.
        /// </summary>
        public string DrvCode_Ref
        {
            get
            {
                return this._drvCode_Ref;
            }
            set
            {
                this._drvCode_Ref = value;
            }
        }

        /// <summary>
        /// DrvName has no ModelDB attribute, so a driver name set on this object is not stored in
        /// tValreRelTruck. Only DrvCode is.
        /// </summary>
        public string DrvName
        {
            get
            {
                return this._drvName;
            }
            set
            {
                this._drvName = value;
            }
        }

        [ModelDB]
        public string NowStatus
        {
            get
            {
                return this._nowStatus;
            }
            set
            {
                this._nowStatus = value;
            }
        }

        public string NowStatus_Ref
        {
            get
            {
                return this._nowStatus_Ref;
            }
            set
            {
                this._nowStatus_Ref = value;
            }
        }

        /// <summary>
        /// TruncClass has no attribute, so it is not mapped even though it sits among mapped
        /// properties.
        /// </summary>
        public string TruncClass
        {
            get
            {
                return this._truncClass;
            }
            set
            {
                this._truncClass = value;
            }
        }

        /// <summary>
        /// NsDqDate, like InsureDate, AcciDate, RepairDate and Level2Date below, is a string, so
        /// dates keep whatever text form the caller supplies.
        /// </summary>
        [ModelDB]
        public string NsDqDate
        {
            get
            {
                return this._nsDqDate;
            }
            set
            {
                this._nsDqDate = value;
            }
        }

        [ModelDB]
        public string VerifiType
        {
            get
            {
                return this._verifiType;
            }
            set
            {
                this._verifiType = value;
            }
        }

        /// <summary>
        /// Not attributed, so not mapped. It starts at "0" and changes only when a caller sets it.
        /// </summary>
        public string VerifiType_Ref
        {
            get
            {
                return this._verifiType_Ref;
            }
            set
            {
                this._verifiType_Ref = value;
            }
        }

        [ModelDB]
        public string InsureType
        {
            get
            {
                return this._insureType;
            }
            set
            {
                this._insureType = value;
            }
        }

        /// <summary>
        /// Not attributed, so not mapped. It starts at "0" like InsureType, but neither setter
        /// touches the other.
        /// </summary>
        public string InsureType_Ref
        {
            get
            {
                return this._insureType_Ref;
            }
            set
            {
                this._insureType_Ref = value;
            }
        }

        [ModelDB]
        public string InsureDate
        {
            get
            {
                return this._insureDate;
            }
            set
            {
                this._insureDate = value;
            }
        }

        [ModelDB]
        public string AcciDate
        {
            get
            {
                return this._acciDate;
            }
            set
            {
                this._acciDate = value;
            }
        }

        [ModelDB]
        public string AcciExplain
        {
            get
            {
                return this._acciExplain;
            }
            set
            {
                this._acciExplain = value;
            }
        }

        [ModelDB]
        public string DealResult
        {
            get
            {
                return this._dealResult;
            }
            set
            {
                this._dealResult = value;
            }
        }

        [ModelDB]
        public string RepairDate
        {
            get
            {
                return this._repairDate;
            }
            set
            {
                this._repairDate = value;
            }
        }

        /// <summary>
        /// Stored as a string starting at "0", not as a bool, so any text a caller assigns is kept
        /// unchanged.
        /// </summary>
        [ModelDB]
        public string IsRotine
        {
            get
            {
                return this._isRotine;
            }
            set
            {
                this._isRotine = value;
            }
        }

        [ModelDB]
        public string Remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }

        [ModelDB]
        public string Level2Date
        {
            get
            {
                return this._level2Date;
            }
            set
            {
                this._level2Date = value;
            }
        }

        /// <summary>
        /// UnloadFuel, CraneFuel, BasisFuel and TonMilFuel are separate mapped decimals. Nothing
        /// here combines them into a total or checks their range.
        /// </summary>
        [ModelDB]
        public decimal UnloadFuel
        {
            get
            {
                return this._unloadfuel;
            }
            set
            {
                this._unloadfuel = value;
            }
        }

        [ModelDB]
        public decimal CraneFuel
        {
            get
            {
                return this._cranefuel;
            }
            set
            {
                this._cranefuel = value;
            }
        }

        [ModelDB]
        public decimal BasisFuel
        {
            get
            {
                return this._basisfuel;
            }
            set
            {
                this._basisfuel = value;
            }
        }

        [ModelDB]
        public decimal TonMilFuel
        {
            get
            {
                return this._tonmilfuel;
            }
            set
            {
                this._tonmilfuel = value;
            }
        }
        /// <summary>
        /// Newtonsoft uses property names as JSON keys by default, so OWNER, OWNER_REF, WORKNO and
        /// LINKTRUCKNO appear in JSON in upper case, unlike the mixed-case names above.
        /// </summary>
        [ModelDB]
        public string OWNER
        {
            get
            {
                return this._OWNER;
            }
            set
            {
                this._OWNER = value;
            }
        }
        /// <summary>
        /// Not attributed, so OWNER_REF is outside the mapping while OWNER is a column. Nothing
        /// links the two.
        /// </summary>
        public string OWNER_REF
        {
            get
            {
                return this._OWNER_REF;
            }
            set
            {
                this._OWNER_REF = value;
            }
        }
        [ModelDB]
        public string WORKNO
        {
            get
            {
                return this._WORKNO;
            }
            set
            {
                this._WORKNO = value;
            }
        }
        /// <summary>
        /// LINKTRUCKNO is a plain mapped string. It is not checked here against TruckNo or any
        /// other vehicle.
        /// </summary>
        [ModelDB]
        public string LINKTRUCKNO
        {
            get
            {
                return this._LINKTRUCKNO;
            }
            set
            {
                this._LINKTRUCKNO = value;
            }
        }
    }
}

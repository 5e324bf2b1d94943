/*
 * Two model classes point at the same table name, "tMsMlieage", by setting TableName in their
 * ModelObjectBase constructors. MsMlieage holds a full record: a SerialNo key, the truck number, a
 * report date kept as text, and five decimal figures. MsMlieageSum repeats the truck number and
 * the five figures but has no key, date or _Ref value. Every setter only stores its value; nothing
 * here validates, converts or links the figures.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsMlieage
{
    /// <summary>
    /// With no arguments, JsonObject leaves Json.NET in opt-out mode, so every public property,
    /// including TruckNo_Ref, is serialised unless it is marked to be ignored.
    /// </summary>
    [JsonObject]
    public class MsMlieage : ModelObjectBase
    {
        #region Constructors
        public MsMlieage()
        {
            TableName = "tMsMlieage";
        }

        #endregion

        #region Properties
        /// <summary>
        /// The only property in this class flagged IsPrimary, and the only one given the View
        /// operation type instead of the default attribute settings.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.View, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { 
                   _serialNo = value;
                 }
        }

        [ModelDBAttribute]
        public string TruckNo
        {
            get { return _truckNo; }
            set { 
                   _truckNo = value;
                 }
        }

        /// <summary>
        /// Carries no ModelDBAttribute, unlike the properties around it, so it stays outside the
        /// attribute-marked set while still being serialised to JSON.
        /// </summary>
        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// Kept as a string: no date format is parsed or enforced here, so the stored text is
        /// whatever the caller sets.
        /// </summary>
        [ModelDBAttribute]
        public string RptDate
        {
            get { return _rptDate; }
            set { 
                   _rptDate = value;
                 }
        }

        /// <summary>
        /// Stored on its own; nothing in this class checks it against HeavyMileage plus
        /// EmptyMileage, so values of 100, 60 and 30 are all accepted together.
        /// </summary>
        [ModelDBAttribute]
        public decimal TotalMil
        {
            get { return _totalMil; }
            set { 
                   _totalMil = value;
                 }
        }

        [ModelDBAttribute]
        public decimal HeavyMileage
        {
            get { return _heavyMileage; }
            set { 
                   _heavyMileage = value;
                 }
        }

        [ModelDBAttribute]
        public decimal EmptyMileage
        {
            get { return _emptyMileage; }
            set { 
                   _emptyMileage = value;
                 }
        }

        [ModelDBAttribute]
        public decimal TransVolume
        {
            get { return _transVolume; }
            set { 
                   _transVolume = value;
                 }
        }

        [ModelDBAttribute]
        public decimal AroundTon
        {
            get { return _aroundTon; }
            set { 
                   _aroundTon = value;
                 }
        }


       #endregion
        
        #region Private Fields	
/// <summary>
/// The fields start at zero or an empty string, so a new object reports 0 and "" rather than null
/// for every property.
/// </summary>
private decimal _serialNo=0;

private string _truckNo=string.Empty;

private string _truckNo_Ref=string.Empty;

private string _rptDate=string.Empty;

private decimal _totalMil=0;

private decimal _heavyMileage=0;

private decimal _emptyMileage=0;

private decimal _transVolume=0;

private decimal _aroundTon=0;

		#endregion 
    }


    /// <summary>
    /// 业务对象
    /// </summary>
    public class MsMlieageSum : ModelObjectBase
    {
        #region Constructors
        /// <summary>
        /// Uses the same table as MsMlieage but has no SerialNo, RptDate or TruckNo_Ref and no
        /// IsPrimary flag; it also lacks JsonObject, which Json.NET does not require for default
        /// serialisation.
        /// </summary>
        public MsMlieageSum()
        {
            TableName = "tMsMlieage";
        }

        #endregion

        #region Properties


        [ModelDBAttribute]
        public string TruckNo
        {
            get { return _truckNo; }
            set
            {
                _truckNo = value;
            }
        }

        [ModelDBAttribute]
        public decimal TotalMil
        {
            get { return _totalMil; }
            set
            {
                _totalMil = value;
            }
        }

        [ModelDBAttribute]
        public decimal HeavyMileage
        {
            get { return _heavyMileage; }
            set
            {
                _heavyMileage = value;
            }
        }

        [ModelDBAttribute]
        public decimal EmptyMileage
        {
            get { return _emptyMileage; }
            set
            {
                _emptyMileage = value;
            }
        }

        [ModelDBAttribute]
        public decimal TransVolume
        {
            get { return _transVolume; }
            set
            {
                _transVolume = value;
            }
        }

        [ModelDBAttribute]
        public decimal AroundTon
        {
            get { return _aroundTon; }
            set
            {
                _aroundTon = value;
            }
        }
        #endregion

        #region Private Fields	

        private string _truckNo = string.Empty;

        private decimal _totalMil = 0;

        private decimal _heavyMileage = 0;

        private decimal _emptyMileage = 0;

        private decimal _transVolume = 0;

        private decimal _aroundTon = 0;

        #endregion 
    }
}

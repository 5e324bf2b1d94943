/*
 * Models one record of the table "tValreRelTyre" as a ModelObjectBase subclass whose constructor
 * sets TableName. Properties marked with ModelDBAttribute carry the truck, a code, spec, tyre type
 * and position, a PcNo, three decimal mileage figures, an initial date as text, an organisation
 * code and a remark. Four _Ref companions sit beside TruckNo, PluCode, TyreType and TyrePos
 * without that attribute. Setters only store values, and defaults are zero or empty text except
 * for the tyre type pair, which starts at "0".
 */
using System.Linq;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyre
{
    [JsonObject]
    public class ValreRelTyre : ModelObjectBase
    {
        #region Constructors
        public ValreRelTyre()
        {
            TableName = "tValreRelTyre";
        }

        #endregion

        #region Properties
        /// <summary>
        /// Primary key, flagged with the View operation type in the same way as MsMlieage's
        /// SerialNo.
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
        /// One of four unmarked _Ref properties; each is set independently of its base property, so
        /// TruckNo can change without TruckNo_Ref following it.
        /// </summary>
        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        [ModelDBAttribute]
        public string PluCode
        {
            get { return _pluCode; }
            set { 
                   _pluCode = value;
                 }
        }

        public string PluCode_Ref
        {
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }
        [ModelDBAttribute]
        public string Spec
        {
            get { return _Spec; }
            set { 
                   _Spec = value;
                 }
        }

        [ModelDBAttribute]
        public string TyreType
        {
            get { return _tyreType; }
            set { 
                   _tyreType = value;
                 }
        }

        public string TyreType_Ref
        {
            get { return _tyreType_Ref; }
            set { _tyreType_Ref = value; }
        }

        [ModelDBAttribute]
        public string TyrePos
        {
            get { return _tyrePos; }
            set { 
                   _tyrePos = value;
                 }
        }


        public string TyrePos_Ref
        {
            get { return _tyrePos_Ref; }
            set { _tyrePos_Ref = value; }
        }

        [ModelDBAttribute]
        public string PcNo
        {
            get { return _pcNo; }
            set { 
                   _pcNo = value;
                 }
        }

        /// <summary>
        /// PlanMil, InitMil and RealMil are stored separately; no figure is derived from or checked
        /// against another here.
        /// </summary>
        [ModelDBAttribute]
        public decimal PlanMil
        {
            get { return _planMil; }
            set { 
                   _planMil = value;
                 }
        }

        [ModelDBAttribute]
        public decimal InitMil
        {
            get { return _initMil; }
            set { 
                   _initMil = value;
                 }
        }

        /// <summary>
        /// Text, not a DateTime, so any format the caller supplies is kept unchanged.
        /// </summary>
        [ModelDBAttribute]
        public string InitDate
        {
            get { return _initDate; }
            set { 
                   _initDate = value;
                 }
        }

        [ModelDBAttribute]
        public decimal RealMil
        {
            get { return _realMil; }
            set { 
                   _realMil = value;
                 }
        }

       /// <summary>
       /// The only property using the Where operation type, unlike the plain attribute on the
       /// others.
       /// </summary>
       [ModelDBAttribute(MDBType=ModelDBOprationType.Where)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { 
                   _orgCode = value;
                 }
        }

        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { 
                   _remark = value;
                 }
        }


       #endregion
        
        #region Private Fields	
private decimal _serialNo=0;

private string _truckNo=string.Empty;

private string _truckNo_Ref=string.Empty;

private string _pluCode=string.Empty;

private string _pluCode_Ref=string.Empty;

private string _Spec=string.Empty;

/// <summary>
/// Tyre type and its _Ref start at "0" rather than empty text, so an unset tyre type is never an
/// empty string.
/// </summary>
private string _tyreType="0";

private string _tyreType_Ref="0";

private string _tyrePos=string.Empty;

private string _tyrePos_Ref=string.Empty;

private string _pcNo=string.Empty;

private decimal _planMil=0;

private decimal _initMil=0;

private string _initDate=string.Empty;

private decimal _realMil=0;

private string _orgCode=string.Empty;

private string _remark=string.Empty;

		#endregion 
    }
}

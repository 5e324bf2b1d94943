/*
 * Holds one bill head row for table tWlPcHead as a plain property bag, plus three small classes
 * that each hold a code and a name. Properties carrying ModelDBAttribute are the ones marked for
 * the column mapping, and BillNo is flagged as the primary key. The rest, including every _Ref and
 * display-name property, carry no attribute and are only held on the object. Properties ending in
 * Se repeat the unsuffixed voyage, yard, address, contact and container group field for field.
 * String fields start as empty strings and decimals as 0.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.WlBsCard
{
    /// <summary>
    /// Adds only its own properties and the table name; all other bill head behaviour comes from
    /// ModelObjectBillHead.
    /// </summary>
    public class WlPcHead : ModelObjectBillHead
    {
        public WlPcHead()
        {
            // The table name is set in the constructor, so it is in place as soon as the object
            // exists, before any property is assigned.
            this.TableName = "tWlPcHead";
        }

        /// <summary>
        /// BillNo is the only property whose attribute sets IsPrimary = true and an explicit
        /// MDBType; every other mapped property uses the attribute with its defaults.
        /// </summary>
        private string _billNo=string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.String, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        private string _lrDate=string.Empty;

        [ModelDBAttribute]
        public string LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// LrTime has no ModelDBAttribute, unlike LrDate above, so the date and the time of this
        /// pair are treated differently by the mapping.
        /// </summary>
        private string _lrTime=string.Empty;

        public string LrTime
        {
            get { return _lrTime; }
            set { _lrTime = value; }
        }

        /// <summary>
        /// RzDate, RzTime and JzDate carry no attribute either, so they are held on the object
        /// only.
        /// </summary>
        private string _rzDate=string.Empty;

        public string RzDate
        {
            get { return _rzDate; }
            set { _rzDate = value; }
        }


        private string _rzTime=string.Empty;

        public string RzTime
        {
            get { return _rzTime; }
            set { _rzTime = value; }
        }


        private string _jzDate=string.Empty;

        public string JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        /// <summary>
        /// UserCode is the mapped value of this user trio; UserCode_Ref and UserName below carry no
        /// attribute.
        /// </summary>
        private string _userCode =string.Empty;

        [ModelDBAttribute]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        /// <summary>
        /// Follows the pattern used throughout the class: a mapped code property X is paired with
        /// an unattributed X_Ref. The two hold separate values, and nothing in this class keeps
        /// them in step.
        /// </summary>
        private string _userCode_Ref =string.Empty;

        public string UserCode_Ref
        {
            get { return _userCode_Ref; }
            set { _userCode_Ref = value; }
        }

        /// <summary>
        /// UserName is not mapped; like OrgName and DdName, it lives on the object only.
        /// </summary>
        private string _userName=string.Empty;

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// OrgCode is mapped, while its companions OrgCode_Ref and OrgName are not.
        /// </summary>
        private string _orgCode=string.Empty;

        [ModelDBAttribute]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        private string _orgCode_Ref=string.Empty;

        public string OrgCode_Ref
        {
            get { return _orgCode_Ref; }
            set { _orgCode_Ref = value; }
        }

        private string _orgName=string.Empty;

        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        /// <summary>
        /// TruckNo, DrvName and Mobile are mapped free-text strings, and no format is checked on
        /// them here.
        /// </summary>
        private string _truckNo=string.Empty;

        [ModelDBAttribute]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        private string _drvName=string.Empty;

        [ModelDBAttribute]
        public string DrvName
        {
            get { return _drvName; }
            set { _drvName = value; }
        }

        private string _mobile=string.Empty;

        [ModelDBAttribute]
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        /// <summary>
        /// ExpDate and ExpTime are stored as two separate strings, so any ordering or comparison of
        /// them has to be done by the caller on the text.
        /// </summary>
        private string _expDate=string.Empty;

        [ModelDBAttribute]
        public string ExpDate
        {
            get { return _expDate; }
            set { _expDate = value; }
        }

        private string _expTime=string.Empty;

        [ModelDBAttribute]
        public string ExpTime
        {
            get { return _expTime; }
            set { _expTime = value; }
        }

        private string _containerType=string.Empty;

        [ModelDBAttribute]
        public string ContainerType
        {
            get { return _containerType; }
            set { _containerType = value; }
        }

        private string _containerType_Ref=string.Empty;

        public string ContainerType_Ref
        {
            get { return _containerType_Ref; }
            set { _containerType_Ref = value; }
        }

        /// <summary>
        /// Quantities and measures in this class are decimal and default to 0, so an unset value
        /// cannot be told apart from a real zero.
        /// </summary>
        private decimal _containerQty=0;

        [ModelDBAttribute]
        public decimal ContainerQty
        {
            get { return _containerQty; }
            set { _containerQty = value; }
        }

        private string _containerNa=string.Empty;

        [ModelDBAttribute]
        public string ContainerNa
        {
            get { return _containerNa; }
            set { _containerNa = value; }
        }

        /// <summary>
        /// IsDouble is a string flag that defaults to "0" rather than empty, the only string field
        /// here with a non-empty default; any other value is accepted as is.
        /// </summary>
        private string _isDouble="0";

        [ModelDBAttribute]
        public string IsDouble
        {
            get { return _isDouble; }
            set { _isDouble = value; }
        }

        /// <summary>
        /// VoyVeg through LinkMan form the first group, which the Se properties further down
        /// mirror; the voyage and yard codes have unattributed _Ref companions.
        /// </summary>
        private string _voyVeg=string.Empty;

        [ModelDBAttribute]
        public string VoyVeg
        {
            get { return _voyVeg; }
            set { _voyVeg = value; }
        }

        private string _voyVeg_Ref=string.Empty;

        public string VoyVeg_Ref
        {
            get { return _voyVeg_Ref; }
            set { _voyVeg_Ref = value; }
        }

        private string _etDate=string.Empty;

        [ModelDBAttribute]
        public string EtDate
        {
            get { return _etDate; }
            set { _etDate = value; }
        }

        private string _endPortDate=string.Empty;

        [ModelDBAttribute]
        public string EndPortDate
        {
            get { return _endPortDate; }
            set { _endPortDate = value; }
        }

        private string _mblNo=string.Empty;

        [ModelDBAttribute]
        public string MblNo
        {
            get { return _mblNo; }
            set { _mblNo = value; }
        }

        private string _sendYard=string.Empty;

        [ModelDBAttribute]
        public string SendYard
        {
            get { return _sendYard; }
            set { _sendYard = value; }
        }

        private string _sendYard_Ref=string.Empty;

        public string SendYard_Ref
        {
            get { return _sendYard_Ref; }
            set { _sendYard_Ref = value; }
        }

        private string _rtnYard=string.Empty;

        [ModelDBAttribute]
        public string RtnYard
        {
            get { return _rtnYard; }
            set { _rtnYard = value; }
        }

        private string _rtnYard_Ref=string.Empty;

        public string RtnYard_Ref
        {
            get { return _rtnYard_Ref; }
            set { _rtnYard_Ref = value; }
        }

        private string _dstArea=string.Empty;

        [ModelDBAttribute]
        public string DstArea
        {
            get { return _dstArea; }
            set { _dstArea = value; }
        }

        private string _detiNation=string.Empty;

        [ModelDBAttribute]
        public string DetiNation
        {
            get { return _detiNation; }
            set { _detiNation = value; }
        }

        private string _factoryAddr=string.Empty;

        [ModelDBAttribute]
        public string FactoryAddr
        {
            get { return _factoryAddr; }
            set { _factoryAddr = value; }
        }

        private string _linkTel=string.Empty;

        [ModelDBAttribute]
        public string LinkTel
        {
            get { return _linkTel; }
            set { _linkTel = value; }
        }

        private string _linkMan=string.Empty;

        [ModelDBAttribute]
        public string LinkMan
        {
            get { return _linkMan; }
            set { _linkMan = value; }
        }

        /// <summary>
        /// Start of the Se group: VoyVegSe through LinkManSe repeat VoyVeg through LinkMan one for
        /// one, including unattributed _Ref companions for the voyage and yard codes.
        /// </summary>
        private string _voyVegSe=string.Empty;

        [ModelDBAttribute]
        public string VoyVegSe
        {
            get { return _voyVegSe; }
            set { _voyVegSe = value; }
        }

        private string _voyVegSe_Ref=string.Empty;

        public string VoyVegSe_Ref
        {
            get { return _voyVegSe_Ref; }
            set { _voyVegSe_Ref = value; }
        }

        private string _etDateSe=string.Empty;

        [ModelDBAttribute]
        public string EtDateSe
        {
            get { return _etDateSe; }
            set { _etDateSe = value; }
        }

        private string _endPortDateSe=string.Empty;

        [ModelDBAttribute]
        public string EndPortDateSe
        {
            get { return _endPortDateSe; }
            set { _endPortDateSe = value; }
        }

        private string _mblNoSe=string.Empty;

        [ModelDBAttribute]
        public string MblNoSe
        {
            get { return _mblNoSe; }
            set { _mblNoSe = value; }
        }

        private string _sendYardSe=string.Empty;

        [ModelDBAttribute]
        public string SendYardSe
        {
            get { return _sendYardSe; }
            set { _sendYardSe = value; }
        }

        private string _sendYardSe_Ref=string.Empty;

        public string SendYardSe_Ref
        {
            get { return _sendYardSe_Ref; }
            set { _sendYardSe_Ref = value; }
        }

        private string _rtnYardSe=string.Empty;

        [ModelDBAttribute]
        public string RtnYardSe
        {
            get { return _rtnYardSe; }
            set { _rtnYardSe = value; }
        }

        private string _rtnYardSe_Ref=string.Empty;

        public string RtnYardSe_Ref
        {
            get { return _rtnYardSe_Ref; }
            set { _rtnYardSe_Ref = value; }
        }

        private string _dstAreaSe=string.Empty;

        [ModelDBAttribute]
        public string DstAreaSe
        {
            get { return _dstAreaSe; }
            set { _dstAreaSe = value; }
        }

        private string _detiNationSe=string.Empty;

        [ModelDBAttribute]
        public string DetiNationSe
        {
            get { return _detiNationSe; }
            set { _detiNationSe = value; }
        }

        private string _factoryAddrSe=string.Empty;

        [ModelDBAttribute]
        public string FactoryAddrSe
        {
            get { return _factoryAddrSe; }
            set { _factoryAddrSe = value; }
        }

        private string _linkTelSe=string.Empty;

        [ModelDBAttribute]
        public string LinkTelSe
        {
            get { return _linkTelSe; }
            set { _linkTelSe = value; }
        }

        private string _linkManSe=string.Empty;

        [ModelDBAttribute]
        public string LinkManSe
        {
            get { return _linkManSe; }
            set { _linkManSe = value; }
        }

        /// <summary>
        /// RatedMil and RatedFuel are mapped, but FuelQty next to them is not.
        /// </summary>
        private decimal _ratedMil=0;

        [ModelDBAttribute]
        public decimal RatedMil
        {
            get { return _ratedMil; }
            set { _ratedMil = value; }
        }

        private decimal _ratedFuel=0;

        [ModelDBAttribute]
        public decimal RatedFuel
        {
            get { return _ratedFuel; }
            set { _ratedFuel = value; }
        }

        /// <summary>
        /// FuelQty carries no ModelDBAttribute, so it sits beside the mapped RatedFuel and RealFuel
        /// without being marked for the column mapping.
        /// </summary>
        private decimal _fuelQty=0;

        public decimal FuelQty
        {
            get { return _fuelQty; }
            set { _fuelQty = value; }
        }

        private decimal _realMil=0;

        [ModelDBAttribute]
        public decimal RealMil
        {
            get { return _realMil; }
            set { _realMil = value; }
        }

        private decimal _realFuel=0;

        [ModelDBAttribute]
        public decimal RealFuel
        {
            get { return _realFuel; }
            set { _realFuel = value; }
        }

        private decimal _noLoadMil=0;

        [ModelDBAttribute]
        public decimal NoLoadMil
        {
            get { return _noLoadMil; }
            set { _noLoadMil = value; }
        }

        private decimal _overLoadMil=0;

        [ModelDBAttribute]
        public decimal OverLoadMil
        {
            get { return _overLoadMil; }
            set { _overLoadMil = value; }
        }

        private decimal _ton=0;

        [ModelDBAttribute]
        public decimal Ton
        {
            get { return _ton; }
            set { _ton = value; }
        }

        private decimal _aroundTon=0;

        [ModelDBAttribute]
        public decimal AroundTon
        {
            get { return _aroundTon; }
            set { _aroundTon = value; }
        }

        /// <summary>
        /// LoadCount is decimal like the tonnages, so nothing here stops a fractional count.
        /// </summary>
        private decimal _loadCount=0;

        [ModelDBAttribute]
        public decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }

        /// <summary>
        /// ArriveDate, ArriveTime, ReturnDate, ReturnTime and HzDate are unattributed, so none of
        /// these is marked for the mapping, even though ExpDate and EtDate are.
        /// </summary>
        private string _arriveDate=string.Empty;

        public string ArriveDate
        {
            get { return _arriveDate; }
            set { _arriveDate = value; }
        }

        private string _arriveTime=string.Empty;

        public string ArriveTime
        {
            get { return _arriveTime; }
            set { _arriveTime = value; }
        }

        /// <summary>
        /// DdCode is mapped; DdCode_Ref and DdName below are its unattributed companions.
        /// </summary>
        private string _ddCode=string.Empty;

        [ModelDBAttribute]
        public string DdCode
        {
            get { return _ddCode; }
            set { _ddCode = value; }
        }

        private string _ddCode_Ref=string.Empty;

        public string DdCode_Ref
        {
            get { return _ddCode_Ref; }
            set { _ddCode_Ref = value; }
        }

        private string _ddName=string.Empty;

        public string DdName
        {
            get { return _ddName; }
            set { _ddName = value; }
        }

        private string _returnDate=string.Empty;

        public string ReturnDate
        {
            get { return _returnDate; }
            set { _returnDate = value; }
        }

        private string _returnTime=string.Empty;

        public string ReturnTime
        {
            get { return _returnTime; }
            set { _returnTime = value; }
        }

        private string _hzDate=string.Empty;

        public string HzDate
        {
            get { return _hzDate; }
            set { _hzDate = value; }
        }

        /// <summary>
        /// Remark is mapped free text and starts empty.
        /// </summary>
        private string _remark=string.Empty;

        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        
        /// <summary>
        /// ContainerTypeSe and ContainerQtySe mirror ContainerType and ContainerQty and sit apart
        /// from the rest of the Se group. ContainerNa and IsDouble have no Se counterpart.
        /// </summary>
        private string _containerTypeSe=string.Empty;

        [ModelDBAttribute]
        public string ContainerTypeSe
        {
            get { return _containerTypeSe; }
            set { _containerTypeSe = value; }
        }

        private string _containerTypeSe_Ref=string.Empty;

        public string ContainerTypeSe_Ref
        {
            get { return _containerTypeSe_Ref; }
            set { _containerTypeSe_Ref = value; }
        }

        private decimal _containerQtySe=0;

        [ModelDBAttribute]
        public decimal ContainerQtySe
        {
            get { return _containerQtySe; }
            set { _containerQtySe = value; }
        }

        /// <summary>
        /// RefBillType is unattributed, while RefBillNo and RefBillNoSe are mapped, so only the
        /// referenced bill numbers are marked for the mapping.
        /// </summary>
        private string _refBillType=string.Empty;

        public string RefBillType
        {
            get { return _refBillType; }
            set { _refBillType = value; }
        }

        private string _refBillNo=string.Empty;

        [ModelDBAttribute]
        public string RefBillNo
        {
            get { return _refBillNo; }
            set { _refBillNo = value; }
        }

        private string _refBillNoSe=string.Empty;

        [ModelDBAttribute]
        public string RefBillNoSe
        {
            get { return _refBillNoSe; }
            set { _refBillNoSe = value; }
        }

    }

    /// <summary>
    /// Holds one CODENAME/SHOWNAME pair. Unlike WlPcHead, its fields start as null rather than
    /// empty strings.
    /// </summary>
    public class WlPcHeadRefTruckUser
    {
        public WlPcHeadRefTruckUser()
        { }

        private string cODENAME;

        public string CODENAME
        {
            get { return cODENAME; }
            set { cODENAME = value; }
        }

        private string sHOWNAME;

        public string SHOWNAME
        {
            get { return sHOWNAME; }
            set { sHOWNAME = value; }
        }
    }

    /// <summary>
    /// OrgCode/OrgName pair using the same property names as WlPcHead, but its fields default to
    /// null and it has only the implicit parameterless constructor.
    /// </summary>
    public class WlPcHeadRefBmOrg
    {
        private string _orgCode;

        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        private string _orgName;

        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }
    }

    /// <summary>
    /// Holds one CTNKINDCODE/CTNKINDNAME pair; both fields start as null.
    /// </summary>
    public class WlPcHeadRefode_ctn_type
    {
        public WlPcHeadRefode_ctn_type()
        { }

        private string _cTNKINDCODE;

        public string CTNKINDCODE
        {
            get { return _cTNKINDCODE; }
            set { _cTNKINDCODE = value; }
        }

        private string _cTNKINDNAME;

        public string CTNKINDNAME
        {
            get { return _cTNKINDNAME; }
            set { _cTNKINDNAME = value; }
        }
    }
}

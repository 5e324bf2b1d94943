/*
 * Describes a dispatch header row in tValreRelPcHead as a JSON-serializable bill-head model,
 * together with two small holders for container numbers and container-seal pairs. The constructor
 * sets the table and stamps a fresh gId on every instance. GetBillNoFieldName reports "GId", while
 * BillNo carries the primary-key ModelDBAttribute. Properties with ModelDBAttribute sit beside
 * unmarked ones such as the fee fields, ywType and timeMark, and RtnYardName is marked with
 * MDBType Nothing. Fields and properties are interleaved in the lower half, so a property may read
 * a field declared further down.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    /// <summary>
    /// 承运车户维护-派车 -外返散单 或 通知派车发起 或 出下场当日扣款包柜 模型
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ValreRelPcHead_WFSDEdit : ModelObjectBillHead
    {
        #region Fields
        /// <summary>
        /// _ywType starts as "0121", and its property, ywType, has no ModelDBAttribute.
        /// </summary>
        private string _ywType = "0121";
        /// <summary>
        /// timeMark is a decimal starting at 0; like ywType, its property has no ModelDBAttribute.
        /// </summary>
        private decimal _timeMark = 0;
        private string _gId = string.Empty;
        private string _PGid = string.Empty;
        private string _BLTYPE = "";//0 普通外返散单 1 通知转派发起， 4 海外定单 5 当日扣款， 6 外返合并， 7非合并外返 ，8当日扣款合并散单
        private string _RowNumber = string.Empty;
        private string _OrgCode = "";

        /// <summary>
        /// BillNo starts as "*" rather than empty, so a new instance already has a non-empty value
        /// in the property marked as primary key; a caller that needs a real number must replace
        /// it.
        /// </summary>
        private string _BillNo = "*";
        /// <summary>
        /// PcBillType starts as "3", so an instance that never sets it still reads back "3" rather
        /// than an empty string.
        /// </summary>
        private string _PcBillType = "3";
        private string _PcBillTypeREF = string.Empty;
        private string _ExpDate = string.Empty;
        private string _GroupDate = string.Empty;
        private string _ArriveDate = string.Empty;
        private string _ReturnDate = string.Empty;
        private string _CustomerName = string.Empty;
        private string _LinkMan = string.Empty;
        private string _F_CustomerName = string.Empty;
        private string _DrvName = string.Empty;
        private string _TruckNo = string.Empty;
        private string _MblNo = string.Empty;
        private string _DstArea = string.Empty;
        private string _DetiNation = string.Empty;
        /// <summary>
        /// ContainerQty, Ton and LoadCount default to the text "0", not a number, and the class
        /// never parses them.
        /// </summary>
        private string _ContainerQty = "0";
        private string _Ton = "0";
        private string _LoadCount = "0";
        private string _LoadPlace = string.Empty;
        private string _TruckSpec = string.Empty;
        private string _IsDouble = string.Empty;
        private string _Property = string.Empty;
        private string _YUNFEI = string.Empty;
        private string _HCHJ = string.Empty;
        private string _ZXF = string.Empty;
        private string _DDF = string.Empty;
        private string _QTFee = string.Empty;
        private string _TotalFee = string.Empty;
        private string _Remark = string.Empty;
        private string _FeeStatus = string.Empty;
        private string _UserCode = string.Empty;
        private string _UserName = string.Empty;
        private string _OrgName = string.Empty;
        private string _LrDate = string.Empty;
        private string _ddCode = "";//以前这里是由界面传过来的，现在 18-3-16，15-39 改成岗位传，海运外返散单 岗位为 Ow_Haiwaisandan 001  操作员， 02 操作员主管
        private string _PCSTATUSREF = string.Empty;
        private string _RefBillNo = string.Empty;
        private string _RefBillNose = string.Empty;
        #endregion Fields
        #region relations
        /// <summary>
        /// Because construction always replaces gId with a new value, an object filled from a
        /// stored row keeps the stored gId only if that value is assigned after construction.
        /// </summary>
        public ValreRelPcHead_WFSDEdit()
        {
            this.TableName = "tValreRelPcHead";
            // This gives "SDPC" plus 32 upper-case hex digits, 36 characters in all. It shares
            // tValreRelPcHead with the "TMSPC" identifiers. It is assigned through the gId property,
            // whose name is lower-case, unlike GId in ValreRelPcHead_ZALDERENEdit.
            this.gId = "SDPC" + Guid.NewGuid().ToString("N").ToUpper(); ;
        }
        public override string GetBillNoFieldName()
        {
            // Returns the same "GId" as ValreRelPcHead_ZALDERENEdit, so both models that share
            // tValreRelPcHead report one bill-number field name.
            return "GId";
        }
        #endregion relations

        #region Attributes
        /// <summary>
        /// BillNo carries MDBType Where and IsPrimary true, while GetBillNoFieldName names "GId",
        /// so the key attribute and the bill-number field name refer to different properties.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Where, IsPrimary = true)]
        public string BillNo
        {
            get { return this._BillNo; }
            set { this._BillNo = value; }
        }
        public string ywType
        {
            get { return this._ywType; }
            set { this._ywType = value; }
        }
        [ModelDBAttribute()]
        public string PcBillType
        {
            get { return this._PcBillType; }
            set { this._PcBillType = value; }
        }
        /// <summary>
        /// PcBillTypeREF, like RowNumber, GroupDate and PCSTATUSREF, has no ModelDBAttribute and is
        /// simply held on the object beside the marked columns.
        /// </summary>
        public string PcBillTypeREF
        {
            get { return _PcBillTypeREF; }
            set { _PcBillTypeREF = value; }
        }
        public decimal timeMark
        {
            get { return this._timeMark; }
            set { this._timeMark = value; }
        }

        [ModelDBAttribute()]
        public string gId
        {
            get { return this._gId; }
            set { this._gId = value; }
        }
        [ModelDBAttribute()]
        public string PGid
        {
            get { return this._PGid; }
            set { this._PGid = value; }
        }
        /// <summary>
        /// BLTYPE starts as an empty string, so none of the codes listed in the field comment is
        /// set until a caller assigns one.
        /// </summary>
        [ModelDBAttribute()]
        public string BLTYPE
        {
            get { return this._BLTYPE; }
            set { this._BLTYPE = value; }
        }
        public string RowNumber
        {
            get { return this._RowNumber; }
            set { this._RowNumber = value; }
        }
        [ModelDBAttribute()]
        public string ExpDate
        {
            get { return this._ExpDate; }
            set { this._ExpDate = value; }
        }
        public string GroupDate
        {
            get { return this._GroupDate; }
            set { this._GroupDate = value; }
        }
        [ModelDBAttribute()]
        public string ArriveDate
        {
            get { return this._ArriveDate; }
            set { this._ArriveDate = value; }
        }
        [ModelDBAttribute()]
        public string ReturnDate
        {
            get { return this._ReturnDate; }
            set { this._ReturnDate = value; }
        }
        [ModelDBAttribute()]
        public string CustomerName
        {
            get { return this._CustomerName; }
            set { this._CustomerName = value; }
        }
        [ModelDBAttribute()]
        public string F_CustomerName
        {
            get { return this._F_CustomerName; }
            set { this._F_CustomerName = value; }
        }
        [ModelDBAttribute()]
        public string DrvName
        {
            get { return this._DrvName; }
            set { this._DrvName = value; }
        }
        [ModelDBAttribute()]
        public string TruckNo
        {
            get { return this._TruckNo; }
            set { this._TruckNo = value; }
        }
        [ModelDBAttribute()]
        public string MblNo
        {
            get { return this._MblNo; }
            set { this._MblNo = value; }
        }
        [ModelDBAttribute()]
        public string LinkMan
        {
            get { return this._LinkMan; }
            set { this._LinkMan = value; }
        }
        [ModelDBAttribute()]
        public string DstArea
        {
            get { return this._DstArea; }
            set { this._DstArea = value; }
        }
        [ModelDBAttribute()]
        public string DetiNation
        {
            get { return this._DetiNation; }
            set { this._DetiNation = value; }
        }
        [ModelDBAttribute()]
        public string ContainerQty
        {
            get { return this._ContainerQty; }
            set { this._ContainerQty = value; }
        }
        [ModelDBAttribute()]
        public string Ton
        {
            get { return this._Ton; }
            set { this._Ton = value; }
        }
        [ModelDBAttribute()]
        public string LoadCount
        {
            get { return this._LoadCount; }
            set { this._LoadCount = value; }
        }
        [ModelDBAttribute()]
        public string LoadPlace
        {
            get { return this._LoadPlace; }
            set { this._LoadPlace = value; }
        }
        [ModelDBAttribute()]
        public string TruckSpec
        {
            get { return this._TruckSpec; }
            set { this._TruckSpec = value; }
        }
        [ModelDBAttribute()]
        public string IsDouble
        {
            get { return this._IsDouble; }
            set { this._IsDouble = value; }
        }
        [ModelDBAttribute()]
        public string Property
        {
            get { return this._Property; }
            set { this._Property = value; }
        }
        /// <summary>
        /// YUNFEI, HCHJ, ZXF, DDF, QTFee and TotalFee have no ModelDBAttribute, and TotalFee is a
        /// separate string, not computed from the other fee fields.
        /// </summary>
        public string YUNFEI
        {
            get { return this._YUNFEI; }
            set { this._YUNFEI = value; }
        }
        public string HCHJ
        {
            get { return this._HCHJ; }
            set { this._HCHJ = value; }
        }
        public string ZXF
        {
            get { return this._ZXF; }
            set { this._ZXF = value; }
        }
        public string DDF
        {
            get { return this._DDF; }
            set { this._DDF = value; }
        }
        public string QTFee
        {
            get { return this._QTFee; }
            set { this._QTFee = value; }
        }
        public string TotalFee
        {
            get { return this._TotalFee; }
            set { this._TotalFee = value; }
        }
        [ModelDBAttribute()]
        public string Remark
        {
            get { return this._Remark; }
            set { this._Remark = value; }
        }
        /// <summary>
        /// The property is named FEESTATUS while its field is _FeeStatus, so JSON output and any
        /// lookup by property name see the upper-case form.
        /// </summary>
        public string FEESTATUS
        {
            get { return this._FeeStatus; }
            set { this._FeeStatus = value; }
        }
        [ModelDBAttribute()]
        public string UserCode
        {
            get { return this._UserCode; }
            set { this._UserCode = value; }
        }
        [ModelDBAttribute()]
        public string UserName
        {
            get { return this._UserName; }
            set { this._UserName = value; }
        }
        [ModelDBAttribute()]
        public string OrgCode
        {
            get { return this._OrgCode; }
            set { this._OrgCode = value; }
        }
        [ModelDBAttribute()]
        public string OrgName
        {
            get { return this._OrgName; }
            set { this._OrgName = value; }
        }
        [ModelDBAttribute()]
        public string LrDate
        {
            get { return this._LrDate; }
            set { this._LrDate = value; }
        }
        /// <summary>
        /// Ddcode exposes _ddCode under yet another spelling, while ValreRelPcHead_ZALDERENEdit
        /// uses DDCode for its own property.
        /// </summary>
        [ModelDBAttribute()]
        public string Ddcode
        {
            get { return this._ddCode; }
            set { this._ddCode = value; }
        }
        public string PCSTATUSREF
        {
            get { return this._PCSTATUSREF; }
            set { this._PCSTATUSREF = value; }
        }
        [ModelDBAttribute()]
        public string RefBillNo
        {
            get { return this._RefBillNo; }
            set { this._RefBillNo = value; }
        }
        [ModelDBAttribute()]
        public string RefBillNose
        {
            get { return this._RefBillNose; }
            set { this._RefBillNose = value; }
        }
        /// <summary>
        /// MblNoSe reads _MblNoSe, which is declared further down; field order does not matter in
        /// C#, so this compiles and the value starts as string.Empty.
        /// </summary>
        [ModelDBAttribute()]
        public string MblNoSe
        {
            get { return this._MblNoSe; }
            set { this._MblNoSe = value; }
        }
        private string _voyVeg = string.Empty;
        /// <summary>
        /// 船次航次
        /// </summary>
        [ModelDBAttribute()]
        public string VoyVeg
        {
            get { return this._voyVeg; }
            set { this._voyVeg = value; }
        }
        private string _voyVeg_Ref = string.Empty;

        private string _etDate = string.Empty;
        [ModelDBAttribute()]
        public string EtDate
        {
            get { return this._etDate; }
            set { this._etDate = value; }
        }
        private string _endPortDate = string.Empty;

        private string _MblNoSe = string.Empty;

        private string _DispatchName = string.Empty;

        /// <summary>
        /// _RoadFee is a decimal starting at 0, unlike the string fee fields above, and its RoadFee
        /// property carries ModelDBAttribute.
        /// </summary>
        private decimal _RoadFee = 0;

        private string _containerType = string.Empty;
        [ModelDBAttribute()]
        public string ContainerType {
            get { return _containerType; }
            set { _containerType = value; }
        }
        private string _linkTel = string.Empty;
        [ModelDBAttribute()]
        public string LinkTel
        {
            get { return _linkTel; }
            set { _linkTel = value; }
        }
        private string _yardName = string.Empty;
        [ModelDBAttribute()]
        public string YardName
        {
            get { return _yardName; }
            set { _yardName = value; }
        }

        private string _linkManSe= string.Empty;

        [ModelDBAttribute()]
        public string LinkManSe {
            get { return _linkManSe; }
            set { _linkManSe = value; }
        }
        private string _linkTelSe = string.Empty;
        [ModelDBAttribute()]
        public string LinkTelSe {
            get { return _linkTelSe; }
            set { _linkTelSe = value; }
        }

        private string _rtnYardName = string.Empty;
        /// <summary>
        /// RtnYardName is the only property here whose ModelDBAttribute sets MDBType Nothing; its
        /// neighbours use the default attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Nothing)]
        public string RtnYardName {
            get { return _rtnYardName; }
            set { _rtnYardName = value; }
        }

        /// <summary>
        /// _bsType starts as "0", the same default that ValreRelPcHead_ZALDERENEdit uses.
        /// </summary>
        private string _bsType = "0";
        [ModelDBAttribute()]
        public string BsType
        {
            get { return this._bsType; }
            set { this._bsType = value; }
        }

        /// <summary>
        /// From here on, properties use expression-bodied accessors, and each backing field may be
        /// declared before or after its property, as _changedReson is just below.
        /// </summary>
        [ModelDBAttribute()]
        public string ChangedReson { get => _changedReson; set => _changedReson = value; }

        private string _changedReson = string.Empty;

        private string _CustName= string.Empty;
        [ModelDBAttribute()]
        public string CustName { get => _CustName; set => _CustName = value; }

        private string _custLikeManName = string.Empty;
        [ModelDBAttribute()]
        public string CustLikeManName { get => _custLikeManName; set => _custLikeManName = value; }

        private string _custTel = string.Empty;
        [ModelDBAttribute()]
        public string CustTel { get => _custTel; set => _custTel = value; }

        [ModelDBAttribute()]
        public decimal RoadFee { get => _RoadFee; set => _RoadFee = value; }

        private string _factoryAddr= string.Empty;
        [ModelDBAttribute()]
        public string FactoryAddr { get => _factoryAddr; set => _factoryAddr = value; }

        [ModelDBAttribute()]
        public string DispatchName { get => _DispatchName; set => _DispatchName = value; }

        private string _INVOICENO = string.Empty;
        [ModelDBAttribute()]
        public string INVOICENO { get => _INVOICENO; set => _INVOICENO = value; }

        private string _KINDPKGS = string.Empty;

        private string _CUSTNO = string.Empty;

        [ModelDBAttribute()]
        public string KINDPKGS { get => _KINDPKGS; set => _KINDPKGS = value; }
        [ModelDBAttribute()]
        public string CUSTNO { get => _CUSTNO; set => _CUSTNO = value; }
        #endregion Attributes
    }
    /// <summary>
    /// Holds only a container number; it does not derive from ModelObjectBillHead, has no
    /// attributes, and _containerNo starts as null rather than string.Empty.
    /// </summary>
    public class ValreRelBsHeadRefMsContainers
    {
        private string _containerNo;

        public string ContainerNo {
            get { return _containerNo; }
            set { _containerNo = value; }
        }
    }
    /// <summary>
    /// Pairs a container number with a seal number; both fields start as null, so an unset pair
    /// reads back as two nulls.
    /// </summary>
    public class ValreRelBsHeadRefMsSeals {
        private string _containerNo;

        public string ContainerNo
        {
            get { return _containerNo; }
            set { _containerNo = value; }
        }

        private string _sealNo;

        public string SealNo {
            get { return _sealNo; }
            set { _sealNo = value; }
        }
    }
}

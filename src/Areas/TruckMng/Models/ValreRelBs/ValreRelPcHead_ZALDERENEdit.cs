/*
 * Describes a second kind of dispatch header row in tValreRelPcHead as a JSON-serializable
 * bill-head model. As in ValreRelPcHead_WFSDEdit, the constructor sets the table and a fresh GId,
 * GetBillNoFieldName reports "GId", and BillNo holds the primary-key ModelDBAttribute. Columns are
 * string fields behind pass-through properties. Marked ones sit beside unmarked ones such as
 * TimeMark, RowNumber, GroupDate, CustomerNameFull, PCSTATUSREF and the _Ref fields. No property
 * validates or converts its value.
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
    /// 承运车户维护-提货单-出口捡空返 模型 gid 改为 billno
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ValreRelPcHead_ZALDERENEdit : ModelObjectBillHead
    {
        #region relations
        public ValreRelPcHead_ZALDERENEdit()
        {
            // The same table is used by ValreRelPcHead_WFSDEdit, so both models write rows into
            // tValreRelPcHead.
            this.TableName = "tValreRelPcHead";
            // This gives "TMSPC" plus 32 upper-case hex digits with no dashes, 37 characters in
            // all. The prefix tells these rows apart from the "SDPC" ones that ValreRelPcHead_WFSDEdit
            // writes to the same table. A new value is made for every instance, including
            // instances that are later filled from an existing row.
            this.GId = "TMSPC" + Guid.NewGuid().ToString("N").ToUpper(); ;
        }
        public override string GetBillNoFieldName()
        {
            // Here the returned "GId" matches the property name exactly, since this class spells
            // its identifier property GId.
            return "GId";
        }
        #endregion relations
        #region Fields
        /// <summary>
        /// The business type code starts as "0121", the same default that ValreRelPcHead_WFSDEdit uses.
        /// YwType has no ModelDBAttribute.
        /// </summary>
        private string _ywType = "0121";
        /// <summary>
        /// Like YwType, the TimeMark property over this decimal field has no ModelDBAttribute, and
        /// it starts at 0.
        /// </summary>
        private decimal _timeMark = 0;
        private string _gId = string.Empty;
        private string _RowNumber = string.Empty;
        private string _PCSTATUSREF = string.Empty;

        /// <summary>
        /// BillNo starts as "*", as in ValreRelPcHead_WFSDEdit, so the primary-key property is
        /// non-empty before any real number is assigned.
        /// </summary>
        private string _BillNo = "*";
        private string _ExpDate = string.Empty;
        private string _GroupDate = string.Empty;
        private string _CustomerName = string.Empty;
        private string _CustomerNameFull = string.Empty;
        private string _F_CustomerName = string.Empty;
        private string _DstArea = string.Empty;
        private string _DetiNation = string.Empty;
        private string _ContainerType = string.Empty;
        private string _ContainerType_Ref = string.Empty;
        /// <summary>
        /// ContainerQty starts as string.Empty here, whereas ValreRelPcHead_WFSDEdit defaults it to
        /// "0", so the two models hold different values for an unset quantity.
        /// </summary>
        private string _ContainerQty = string.Empty;
        private string _TruckNo = string.Empty;
        private string _MblNo = string.Empty;
        private string _EndPortDate = string.Empty;
        private string _DrvCode = string.Empty;
        private string _DrvName = string.Empty;
        private string _Mobile = string.Empty;
        private string _YardCode = string.Empty;
        private string _YardCode_Ref = string.Empty;
        private string _RtnYardCode = string.Empty;
        private string _RtnYardCode_Ref = string.Empty;
        private string _VoyVeg = string.Empty;
        private string _OrgCode = string.Empty;
        private string _DDCode = string.Empty;
        private string _PropertyRef = string.Empty;
        private string _LoadPlace = string.Empty;
        private string _bsType = "0";
        #endregion Fields
        #region Attributes 
        [ModelDBAttribute(MDBType = ModelDBOprationType.Where, IsPrimary = true)]
        public string BillNo
        {
            get { return this._BillNo; }
            set { this._BillNo = value; }
        }
        public string YwType
        {
            get { return this._ywType; }
            set { this._ywType = value; }
        }
        public decimal TimeMark
        {
            get { return this._timeMark; }
            set { this._timeMark = value; }
        }

        /// <summary>
        /// GId carries the default ModelDBAttribute, not the primary-key one, even though the
        /// constructor fills it for every instance.
        /// </summary>
        [ModelDBAttribute()]
        public string GId
        {
            get { return this._gId; }
            set { this._gId = value; }
        }
        public string RowNumber
        {
            get { return this._RowNumber; }
            set { this._RowNumber = value; }
        }
        public string PCSTATUSREF
        {
            get { return this._PCSTATUSREF; }
            set { this._PCSTATUSREF = value; }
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
        public string CustomerName
        {
            get { return this._CustomerName; }
            set { this._CustomerName = value; }
        }
        /// <summary>
        /// CustomerNameFull has no attribute and sits next to the marked CustomerName; setting one
        /// does not change the other.
        /// </summary>
        public string CustomerNameFull
        {
            get { return this._CustomerNameFull; }
            set { this._CustomerNameFull = value; }
        }
        [ModelDBAttribute()]
        public string F_CustomerName
        {
            get { return this._F_CustomerName; }
            set { this._F_CustomerName = value; }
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
        public string ContainerType
        {
            get { return this._ContainerType; }
            set { this._ContainerType = value; }
        }
        /// <summary>
        /// ContainerType_Ref, YardCode_Ref and RtnYardCode_Ref are unmarked and independent of
        /// their code properties, and nothing here keeps a code and its _Ref text in step.
        /// </summary>
        public string ContainerType_Ref
        {
            get { return this._ContainerType_Ref; }
            set { this._ContainerType_Ref = value; }
        }
        [ModelDBAttribute()]
        public string ContainerQty
        {
            get { return this._ContainerQty; }
            set { this._ContainerQty = value; }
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
        public string EndPortDate
        {
            get { return this._EndPortDate; }
            set { this._EndPortDate = value; }
        }
        [ModelDBAttribute()]
        public string DrvCode
        {
            get { return this._DrvCode; }
            set { this._DrvCode = value; }
        }

        [ModelDBAttribute()]
        public string DrvName
        {
            get { return this._DrvName; }
            set { this._DrvName = value; }
        }
        [ModelDBAttribute()]
        public string Mobile
        {
            get { return this._Mobile; }
            set { this._Mobile = value; }
        }
        [ModelDBAttribute()]
        public string YardCode
        {
            get { return this._YardCode; }
            set { this._YardCode = value; }
        }
        public string YardCode_Ref
        {
            get { return this._YardCode_Ref; }
            set { this._YardCode_Ref = value; }
        }
        [ModelDBAttribute()]
        public string RtnYardCode
        {
            get { return this._RtnYardCode; }
            set { this._RtnYardCode = value; }
        }

        public string RtnYardCode_Ref
        {
            get { return this._RtnYardCode_Ref; }
            set { this._RtnYardCode_Ref = value; }
        }
        [ModelDBAttribute()]
        public string VoyVeg
        {
            get { return this._VoyVeg; }
            set { this._VoyVeg = value; }
        }
        [ModelDBAttribute()]
        public string OrgCode
        {
            get { return this._OrgCode; }
            set { this._OrgCode = value; }
        }
        [ModelDBAttribute()]
        public string DDCode
        {
            get { return this._DDCode; }
            set { this._DDCode = value; }
        }
        /// <summary>
        /// PropertyRef is unmarked, and unlike ValreRelPcHead_WFSDEdit this class has no Property
        /// column to pair it with.
        /// </summary>
        public string PropertyRef
        {
            get { return this._PropertyRef; }
            set { this._PropertyRef = value; }
        }
        [ModelDBAttribute()]
        public string LoadPlace
        {
            get { return this._LoadPlace; }
            set { this._LoadPlace = value; }
        }
        /// <summary>
        /// BsType defaults to "0", matching ValreRelPcHead_WFSDEdit, and carries the default
        /// ModelDBAttribute.
        /// </summary>
        [ModelDBAttribute()]
        public string BsType
        {
            get { return this._bsType; }
            set { this._bsType = value; }
        }
        #endregion Attributes
    }
}

/*
 * Defines one line of a delivery bill as a ModelObjectBillBody whose constructor sets TableName to
 * Import_Deliverydetail. Every value is held in a string field that starts as String.Empty, so an
 * unset property reads as an empty string rather than null, though a setter can still store null.
 * GID, DELIVERYNO, SALEDETAIL_GID, WEIGHT, BOXCOUNT, WEIGHT_EX, BOXCOUNT_EX and REMARK carry
 * ModelDBAttribute, and the other properties carry none. Because the class is marked [JsonObject]
 * with default settings, Json.NET serializes all public properties, tagged or not. The two
 * overrides report DELIVERYNO as the bill number field and return an empty string for the
 * time-mark field.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    [JsonObject]
    public class DeliveryDetailmb : ModelObjectBillBody
    {
        /// <summary>
        /// TableName is set before any property is assigned, so every instance carries
        /// Import_Deliverydetail from the moment it is constructed.
        /// </summary>
        public DeliveryDetailmb()
        {
            this.TableName = "Import_Deliverydetail";
        }

        private String _GID = String.Empty;
        /// <summary>
        /// GID is the only property here flagged IsPrimary and given the OnlyInsert operation type;
        /// the other tagged properties use the attribute with no arguments.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.OnlyInsert, IsPrimary = true)]
        public String GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// DELIVERYNO is a stored column on each line, and GetBillNoFieldName below names it.
        /// </summary>
        private String _DELIVERYNO = String.Empty;
        [ModelDBAttribute]
        public String DELIVERYNO
        {
            get { return _DELIVERYNO; }
            set { _DELIVERYNO = value; }
        }

        private String _SALEDETAIL_GID = String.Empty;
        [ModelDBAttribute]
        public String SALEDETAIL_GID
        {
            get { return _SALEDETAIL_GID; }
            set { _SALEDETAIL_GID = value; }
        }

        /// <summary>
        /// SALESNO has no ModelDBAttribute.
        /// </summary>
        private String _SALESNO = String.Empty;
        public String SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        /// <summary>
        /// WEIGHT and BOXCOUNT hold numbers as text, and nothing in this class parses or checks
        /// them, so a value such as "abc" is stored exactly as given.
        /// </summary>
        private String _WEIGHT = String.Empty;
        [ModelDBAttribute]
        public String WEIGHT
        {
            get { return _WEIGHT; }
            set { _WEIGHT = value; }
        }

        private String _BOXCOUNT = String.Empty;
        [ModelDBAttribute]
        public String BOXCOUNT
        {
            get { return _BOXCOUNT; }
            set { _BOXCOUNT = value; }
        }

        private String _WEIGHT_EX = String.Empty;
        [ModelDBAttribute]
        public String WEIGHT_EX
        {
            get { return _WEIGHT_EX; }
            set { _WEIGHT_EX = value; }
        }
        private String _BOXCOUNT_EX = String.Empty;
        [ModelDBAttribute]
        public String BOXCOUNT_EX
        {
            get { return _BOXCOUNT_EX; }
            set { _BOXCOUNT_EX = value; }
        }


        /// <summary>
        /// From HTH down to GOODSPACKSTOCK, REMARK is the only property with ModelDBAttribute; the
        /// rest are plain properties that Json.NET still serializes.
        /// </summary>
        private String _HTH = String.Empty;
        public String HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }

        private String _CARGONAME = String.Empty;
        public String CARGONAME
        {
            get { return _CARGONAME; }
            set { _CARGONAME = value; }
        }

        private String _FACTORYNO = String.Empty;
        public String FACTORYNO
        {
            get { return _FACTORYNO; }
            set { _FACTORYNO = value; }
        }

        private String _CARGOWEIGHT = String.Empty;
        public String CARGOWEIGHT
        {
            get { return _CARGOWEIGHT; }
            set { _CARGOWEIGHT = value; }
        }

        /// <summary>
        /// WEIGHT_SALE/BOXCOUNT_SALE and WEIGHT_DE/BOXCOUNT_DE follow the same naming as
        /// WEIGHT/BOXCOUNT and WEIGHT_EX/BOXCOUNT_EX, but no code in this class relates, compares
        /// or totals any of these pairs.
        /// </summary>
        private String _WEIGHT_SALE = String.Empty;
        public String WEIGHT_SALE
        {
            get { return _WEIGHT_SALE; }
            set { _WEIGHT_SALE = value; }
        }
        private String _BOXCOUNT_SALE = String.Empty;
        public String BOXCOUNT_SALE
        {
            get { return _BOXCOUNT_SALE; }
            set { _BOXCOUNT_SALE = value; }
        }


        private String _WEIGHT_DE = String.Empty;
        public String WEIGHT_DE
        {
            get { return _WEIGHT_DE; }
            set { _WEIGHT_DE = value; }
        }
        private String _BOXCOUNT_DE = String.Empty;
        public String BOXCOUNT_DE
        {
            get { return _BOXCOUNT_DE; }
            set { _BOXCOUNT_DE = value; }
        }

        private String _CARGO_GID = String.Empty;
        public String CARGO_GID
        {
            get { return _CARGO_GID; }
            set { _CARGO_GID = value; }
        }


        private String _CUSTOMERNAME = String.Empty;
        public String CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private String _REMARK = String.Empty;
        [ModelDBAttribute]
        public String REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private String _SALESTATUS = String.Empty;
        public String SALESTATUS
        {
            get { return _SALESTATUS; }
            set { _SALESTATUS = value; }
        }


        private String _MAINSTATE = String.Empty;
        public String MAINSTATE
        {
            get { return _MAINSTATE; }
            set { _MAINSTATE = value; }
        }

        private String _GOODSSTOCK = String.Empty;
        public String GOODSSTOCK
        {
            get { return _GOODSSTOCK; }
            set { _GOODSSTOCK = value; }
        }
        private String _GOODSPACKSTOCK = String.Empty;
        public String GOODSPACKSTOCK
        {
            get { return _GOODSPACKSTOCK; }
            set { _GOODSPACKSTOCK = value; }
        }

       

        /// <summary>
        /// Returns DELIVERYNO as the bill number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "DELIVERYNO";
        }
        /// <summary>
        /// Returns an empty string instead of a property name; this type has no TIMEMARK property,
        /// whereas the head type Deliverymb returns TIMEMARK here.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
    }
}

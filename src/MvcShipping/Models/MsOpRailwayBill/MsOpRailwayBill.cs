/*
 * Describes one railway waybill as a bill-head model whose constructor binds it to the
 * op_railway_bill table. Each property wraps a private field, and ModelDB attributes tag the
 * properties; AS_ID is tagged as the primary key and is also returned as the bill-number field
 * name. Every string starts as an empty string rather than null, so a freshly built bill reads as
 * blanks. Dates such as the arrival and contract dates, and quantities such as packages and
 * weight, are kept as plain strings, with no parsing or range checks in this class.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpRailwayBill
{
	// 铁路运单
	[JsonObject]
    public class MsOpRailwayBill : ModelObjectBillHead
    {
        
        private string _as_id = "";
        
        private string _bsno = "";
        
        private string _custno = "";
        
        private string _inputby = "";
        
        /// <summary>
        /// Set from the local clock when the object is constructed, so a bill whose CREATETIME is
        /// never assigned carries its construction moment rather than DateTime.MinValue.
        /// </summary>
        private DateTime _createtime = System.DateTime.Now;

        private string _TRAINNO = "";
        
        private string _shipperid = "";
        
        private string _consigneeid = "";
        
        private string _shipper = "";
        
        private string _consignee = "";
        
        private string _placeloadename = "";
        
        private string _destinationename = "";
        
        private string _shencode = "";
        
        private string _shipperstatement = "";
        
        private string _nobindingrecord = "";
        
        private string _customerrecord = "";
        
        private string _shipperfiles = "";
        
        private string _otherfield1 = "";
        
        private string _placetransitename = "";
        
        private string _nopkgs = "";
        
        private string _pkgs = "";
        
        /// <summary>
        /// Weight is text like the other quantity fields, so values such as "1200.5" are kept
        /// exactly as supplied and no arithmetic is possible without parsing.
        /// </summary>
        private string _kgs = "";
        
        private string _SEALNO = "";
        
        private string _LOADER = "";
        
        private string _WEIGHTMETHODS = "";

        private string _CUSTCONTRACTNODATE = "";

        private string _CUSTCONTRACTNO = "";

        /// <summary>
        /// Held as text like CUSTCONTRACTNODATE above, so whatever date format the caller supplies
        /// is kept unchanged; nothing here validates it.
        /// </summary>
        private string _ARRIVALDATE = "";

        private string _description = "";

        private string _grossweight = "";

        private string _totalno = "";

        private string _cntrtotal = "";

        private string _goodsname = "";
		
		/// <summary>
		/// Field initializers run before the base constructor, so every property already holds its
		/// default when TableName is set here and before any caller writes to it.
		/// </summary>
		public MsOpRailwayBill() : base() { base.TableName = "op_railway_bill"; }

		/// <summary>
		/// FilterString with IsPrimary marks AS_ID as the key; GetBillNoFieldName returns this same
		/// name as a string, so renaming the property means changing that string too.
		/// </summary>
		[ModelDB(MDBType=ModelDBOprationType.FilterString,IsPrimary=true)]
		public string AS_ID { set { _as_id = value; } get { return _as_id; } }
		/// <summary>
		/// BSNO alone uses the DirtString operation type; every other tagged string property below
		/// takes the attribute's defaults.
		/// </summary>
		[ModelDB(MDBType=ModelDBOprationType.DirtString)]
		public string BSNO { set { _bsno = value; } get { return _bsno; } }
		[ModelDB]
		public string CUSTNO { set { _custno = value; } get { return _custno; } }
		[ModelDB]
		public string INPUTBY { set { _inputby = value; } get { return _inputby; } }
		[ModelDB]
		public DateTime CREATETIME { set { _createtime = value; } get { return _createtime; } }

        /// <summary>
        /// Among this class's properties, only TRAINNO is declared without a ModelDB attribute.
        /// </summary>
        public string TRAINNO { set { _TRAINNO = value; } get { return _TRAINNO; } }
		[ModelDB]
		public string SHIPPERID { set { _shipperid = value; } get { return _shipperid; } }
		[ModelDB]
		public string CONSIGNEEID { set { _consigneeid = value; } get { return _consigneeid; } }
		[ModelDB]
		public string SHIPPER { set { _shipper = value; } get { return _shipper; } }
		[ModelDB]
		public string CONSIGNEE { set { _consignee = value; } get { return _consignee; } }
		[ModelDB]
		public string PLACELOADENAME { set { _placeloadename = value; } get { return _placeloadename; } }
		[ModelDB]
		public string DESTINATIONENAME { set { _destinationename = value; } get { return _destinationename; } }
		[ModelDB]
		public string SHENCODE { set { _shencode = value; } get { return _shencode; } }
		[ModelDB]
		public string SHIPPERSTATEMENT { set { _shipperstatement = value; } get { return _shipperstatement; } }
		[ModelDB]
		public string NOBINDINGRECORD { set { _nobindingrecord = value; } get { return _nobindingrecord; } }
		[ModelDB]
		public string CUSTOMERRECORD { set { _customerrecord = value; } get { return _customerrecord; } }
		[ModelDB]
		public string SHIPPERFILES { set { _shipperfiles = value; } get { return _shipperfiles; } }
		[ModelDB]
		public string OTHERFIELD1 { set { _otherfield1 = value; } get { return _otherfield1; } }
		[ModelDB]
		public string PLACETRANSITENAME { set { _placetransitename = value; } get { return _placetransitename; } }
		[ModelDB]
		public string NOPKGS { set { _nopkgs = value; } get { return _nopkgs; } }
		[ModelDB]
		public string PKGS { set { _pkgs = value; } get { return _pkgs; } }
		[ModelDB]
		public string KGS { set { _kgs = value; } get { return _kgs; } }

        [ModelDB]
        public string SEALNO { set { _SEALNO = value; } get { return _SEALNO; } }
        [ModelDB]
        public string LOADER { set { _LOADER = value; } get { return _LOADER; } }
        [ModelDB]
        public string WEIGHTMETHODS { set { _WEIGHTMETHODS = value; } get { return _WEIGHTMETHODS; } }
        [ModelDB]
        public string CUSTCONTRACTNODATE { set { _CUSTCONTRACTNODATE = value; } get { return _CUSTCONTRACTNODATE; } }
        [ModelDB]
        public string CUSTCONTRACTNO { set { _CUSTCONTRACTNO = value; } get { return _CUSTCONTRACTNO; } }
        [ModelDB]
        public string ARRIVALDATE { set { _ARRIVALDATE = value; } get { return _ARRIVALDATE; } }

        [ModelDB]
        public string DESCRIPTION { set { _description = value; } get { return _description; } }
        
        [ModelDB]
        public string GROSSWEIGHT { set { _grossweight = value; } get { return _grossweight; } }
        [ModelDB]
        public string TOTALNO { set { _totalno = value; } get { return _totalno; } }
        [ModelDB]
        public string CNTRTOTAL { set { _cntrtotal = value; } get { return _cntrtotal; } }
        [ModelDB]
        public string GOODSNAME { set { _goodsname = value; } get { return _goodsname; } }

        /// <summary>
        /// Returns the name of the key property, not its value.
        /// </summary>
        public override string GetBillNoFieldName() { return "AS_ID"; }
        
    }
    
}

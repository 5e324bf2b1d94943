/*
 * Holds one bill record as a plain mutable object. Every value sits in a private field behind a
 * public property: the getter returns the field and the setter stores the value unchanged. No
 * setter validates, trims, converts or cross-checks, so readers get exactly what a caller
 * assigned. Nothing in the class assigns a value first, so unset strings stay null, unset DateTime
 * members stay DateTime.MinValue, and unset int and decimal members stay 0.
 */
using System;

namespace CalbeRo.Models
{
    public partial class TopSeaeBillmanageEntity
    {
         /// <summary>
         /// The parameterless constructor leaves every field at its type default, so a new instance
         /// has null strings, zero numbers and DateTime.MinValue dates until a caller sets them.
         /// </summary>
         public TopSeaeBillmanageEntity()
		{
		}
		
		/// <summary>
		/// Backing field for AS_ID. Like every field here it is touched only by its own property,
		/// so swapping a property for an auto-property would behave the same.
		/// </summary>
		private string _AS_ID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string AS_ID {
			get {
				return this._AS_ID;
			}
			set {
				this._AS_ID = value;
			}
		}
		
		/// <summary>
		/// Stored as text, so any formatting or leading zeros a caller supplies are kept as given,
		/// and any comparison on it is a string comparison.
		/// </summary>
		private string _BSNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string BSNO {
			get {
				return this._BSNO;
			}
			set {
				this._BSNO = value;
			}
		}
		
		private string _MBLNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string MBLNO {
			get {
				return this._MBLNO;
			}
			set {
				this._MBLNO = value;
			}
		}
		
		private string _HBLNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string HBLNO {
			get {
				return this._HBLNO;
			}
			set {
				this._HBLNO = value;
			}
		}
		
		/// <summary>
		/// Held only as a string; nothing in this class reads it to change how other members
		/// behave.
		/// </summary>
		private string _TEMPLATE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string TEMPLATE {
			get {
				return this._TEMPLATE;
			}
			set {
				this._TEMPLATE = value;
			}
		}
		
		private string _BILLTYPE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string BILLTYPE {
			get {
				return this._BILLTYPE;
			}
			set {
				this._BILLTYPE = value;
			}
		}
		
		/// <summary>
		/// SHIPPERID and SHIPPER are separate fields with no link between them. Changing one never
		/// updates the other, so a caller must set both to keep them consistent, and the same holds
		/// for the other ID and name pairs below.
		/// </summary>
		private string _SHIPPERID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string SHIPPERID {
			get {
				return this._SHIPPERID;
			}
			set {
				this._SHIPPERID = value;
			}
		}
		
		private string _CONSIGNEEID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string CONSIGNEEID {
			get {
				return this._CONSIGNEEID;
			}
			set {
				this._CONSIGNEEID = value;
			}
		}
		
		private string _NOTIFYPARTYID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string NOTIFYPARTYID {
			get {
				return this._NOTIFYPARTYID;
			}
			set {
				this._NOTIFYPARTYID = value;
			}
		}
		
		private string _SHIPPER;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string SHIPPER {
			get {
				return this._SHIPPER;
			}
			set {
				this._SHIPPER = value;
			}
		}
		
		private string _CONSIGNEE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string CONSIGNEE {
			get {
				return this._CONSIGNEE;
			}
			set {
				this._CONSIGNEE = value;
			}
		}
		
		private string _NOTIFYPARTY;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string NOTIFYPARTY {
			get {
				return this._NOTIFYPARTY;
			}
			set {
				this._NOTIFYPARTY = value;
			}
		}
		
		/// <summary>
		/// AGENTID and AGENT are another ID and name pair, and the two are stored independently.
		/// </summary>
		private string _AGENTID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string AGENTID {
			get {
				return this._AGENTID;
			}
			set {
				this._AGENTID = value;
			}
		}
		
		private string _AGENT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string AGENT {
			get {
				return this._AGENT;
			}
			set {
				this._AGENT = value;
			}
		}
		
		private string _YARD;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string YARD {
			get {
				return this._YARD;
			}
			set {
				this._YARD = value;
			}
		}
		
		private string _VESSEL;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string VESSEL {
			get {
				return this._VESSEL;
			}
			set {
				this._VESSEL = value;
			}
		}
		
		private string _VOYNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string VOYNO {
			get {
				return this._VOYNO;
			}
			set {
				this._VOYNO = value;
			}
		}
		
		/// <summary>
		/// A value-type field, so it cannot be null, and readers cannot tell an unset ETD from one
		/// explicitly set to DateTime.MinValue.
		/// </summary>
		private System.DateTime _ETD;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public System.DateTime ETD {
			get {
				return this._ETD;
			}
			set {
				this._ETD = value;
			}
		}
		
		/// <summary>
		/// Also a DateTime with no default assigned; no rule here keeps it in any order relative to
		/// ETD or ETA.
		/// </summary>
		private System.DateTime _CLOSINGDATE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public System.DateTime CLOSINGDATE {
			get {
				return this._CLOSINGDATE;
			}
			set {
				this._CLOSINGDATE = value;
			}
		}
		
		private System.DateTime _ETA;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public System.DateTime ETA {
			get {
				return this._ETA;
			}
			set {
				this._ETA = value;
			}
		}
		
		/// <summary>
		/// The property name is used exactly as spelled, with a lowercase l, so any code or mapping
		/// that refers to it by name must match that spelling.
		/// </summary>
		private string _PlACERECEIPT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PlACERECEIPT {
			get {
				return this._PlACERECEIPT;
			}
			set {
				this._PlACERECEIPT = value;
			}
		}
		
		private string _PORTLOADID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PORTLOADID {
			get {
				return this._PORTLOADID;
			}
			set {
				this._PORTLOADID = value;
			}
		}
		
		private string _PORTLOAD;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PORTLOAD {
			get {
				return this._PORTLOAD;
			}
			set {
				this._PORTLOAD = value;
			}
		}
		
		private string _PORTDISCHARGEID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PORTDISCHARGEID {
			get {
				return this._PORTDISCHARGEID;
			}
			set {
				this._PORTDISCHARGEID = value;
			}
		}
		
		private string _PORTDISCHARGE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PORTDISCHARGE {
			get {
				return this._PORTDISCHARGE;
			}
			set {
				this._PORTDISCHARGE = value;
			}
		}
		
		private string _PLACEDELIVERYID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PLACEDELIVERYID {
			get {
				return this._PLACEDELIVERYID;
			}
			set {
				this._PLACEDELIVERYID = value;
			}
		}
		
		private string _PLACEDELIVERY;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PLACEDELIVERY {
			get {
				return this._PLACEDELIVERY;
			}
			set {
				this._PLACEDELIVERY = value;
			}
		}
		
		private string _DESTINATIONID;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string DESTINATIONID {
			get {
				return this._DESTINATIONID;
			}
			set {
				this._DESTINATIONID = value;
			}
		}
		
		private string _DESTINATION;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string DESTINATION {
			get {
				return this._DESTINATION;
			}
			set {
				this._DESTINATION = value;
			}
		}
		
		/// <summary>
		/// Kept as a string with no parsing, so it may hold any text a caller assigns.
		/// </summary>
		private string _NOBILL;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string NOBILL {
			get {
				return this._NOBILL;
			}
			set {
				this._NOBILL = value;
			}
		}
		
		private string _ISSUETYPE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string ISSUETYPE {
			get {
				return this._ISSUETYPE;
			}
			set {
				this._ISSUETYPE = value;
			}
		}
		
		/// <summary>
		/// Another non-nullable DateTime that stays DateTime.MinValue until set.
		/// </summary>
		private System.DateTime _ISSUEDATE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public System.DateTime ISSUEDATE {
			get {
				return this._ISSUEDATE;
			}
			set {
				this._ISSUEDATE = value;
			}
		}
		
		private string _ISSUEPLACE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string ISSUEPLACE {
			get {
				return this._ISSUEPLACE;
			}
			set {
				this._ISSUEPLACE = value;
			}
		}
		
		private string _BLFRT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string BLFRT {
			get {
				return this._BLFRT;
			}
			set {
				this._BLFRT = value;
			}
		}
		
		private string _PREPARDAT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PREPARDAT {
			get {
				return this._PREPARDAT;
			}
			set {
				this._PREPARDAT = value;
			}
		}
		
		private string _PAYABLEAT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string PAYABLEAT {
			get {
				return this._PAYABLEAT;
			}
			set {
				this._PAYABLEAT = value;
			}
		}
		
		private string _SERVICE;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string SERVICE {
			get {
				return this._SERVICE;
			}
			set {
				this._SERVICE = value;
			}
		}
		
		/// <summary>
		/// Free-form text with no length limit enforced here; line breaks and any other characters
		/// are kept as given.
		/// </summary>
		private string _MARKS;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string MARKS {
			get {
				return this._MARKS;
			}
			set {
				this._MARKS = value;
			}
		}
		
		/// <summary>
		/// A single string, so any number of values must be packed into it by the caller; this
		/// class does not split or join them.
		/// </summary>
		private string _CNTRSEALNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string CNTRSEALNO {
			get {
				return this._CNTRSEALNO;
			}
			set {
				this._CNTRSEALNO = value;
			}
		}
		
		/// <summary>
		/// Text value held apart from the int PKGS below. The class never derives one from the
		/// other, so they can disagree if a caller sets only one.
		/// </summary>
		private string _NOPKGS;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string NOPKGS {
			get {
				return this._NOPKGS;
			}
			set {
				this._NOPKGS = value;
			}
		}
		
		private string _DESCRIPTION;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string DESCRIPTION {
			get {
				return this._DESCRIPTION;
			}
			set {
				this._DESCRIPTION = value;
			}
		}
		
		private string _GOODSNAME;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string GOODSNAME {
			get {
				return this._GOODSNAME;
			}
			set {
				this._GOODSNAME = value;
			}
		}
		
		/// <summary>
		/// Text value held apart from the decimal KGS; nothing here converts between them.
		/// </summary>
		private string _GROSSWEIGHT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string GROSSWEIGHT {
			get {
				return this._GROSSWEIGHT;
			}
			set {
				this._GROSSWEIGHT = value;
			}
		}
		
		/// <summary>
		/// Likewise separate from the decimal CBM, so each must be set on its own.
		/// </summary>
		private string _MEASUREMENT;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string MEASUREMENT {
			get {
				return this._MEASUREMENT;
			}
			set {
				this._MEASUREMENT = value;
			}
		}
		
		/// <summary>
		/// An int, so it defaults to 0 and cannot express an unknown count. Negative values are
		/// accepted unchanged.
		/// </summary>
		private int _PKGS;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public int PKGS {
			get {
				return this._PKGS;
			}
			set {
				this._PKGS = value;
			}
		}
		
		private string _KINDPKGS;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string KINDPKGS {
			get {
				return this._KINDPKGS;
			}
			set {
				this._KINDPKGS = value;
			}
		}
		
		/// <summary>
		/// A decimal, so a value such as 1234.56 is kept exactly without binary rounding. It
		/// defaults to 0, and negative values are not rejected.
		/// </summary>
		private decimal _KGS;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public decimal KGS {
			get {
				return this._KGS;
			}
			set {
				this._KGS = value;
			}
		}
		
		/// <summary>
		/// A decimal as well, with the same default of 0 and no range check.
		/// </summary>
		private decimal _CBM;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public decimal CBM {
			get {
				return this._CBM;
			}
			set {
				this._CBM = value;
			}
		}
		
		/// <summary>
		/// Stored as free text; nothing here relates it to CNTRNO or CNTRTOTAL.
		/// </summary>
		private string _TOTALNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string TOTALNO {
			get {
				return this._TOTALNO;
			}
			set {
				this._TOTALNO = value;
			}
		}
		
		private string _CNTRNO;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string CNTRNO {
			get {
				return this._CNTRNO;
			}
			set {
				this._CNTRNO = value;
			}
		}
		
		private string _CNTRTOTAL;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string CNTRTOTAL {
			get {
				return this._CNTRTOTAL;
			}
			set {
				this._CNTRTOTAL = value;
			}
		}
		
		/// <summary>
		/// Like every other field, this is filled only by callers; the class never sets it itself,
		/// so it stays null unless assigned.
		/// </summary>
		private string _INPUTBY;
		/// <summary>
		/// Auto-generated property with internal storage.
		/// </summary>
		public string INPUTBY {
			get {
				return this._INPUTBY;
			}
			set {
				this._INPUTBY = value;
			}
		}
    }
}

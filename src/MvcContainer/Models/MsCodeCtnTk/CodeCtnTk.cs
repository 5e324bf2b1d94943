/*
 * Defines a plain data record whose public properties each wrap a private backing field, with no
 * logic in any accessor. The class derives from ModelObjectBillHead and fixes TableName in its
 * constructor. GID is the only property marked IsPrimary, and most other properties carry a
 * ModelDB attribute. INPUTBYREF, PREGOODNAME, INSURANCENO and five date strings carry none.
 * Because of [JsonObject] in Newtonsoft's default opt-out mode, every public property goes to and
 * from JSON whether or not it has the attribute. Dates and times are plain strings, so this class
 * never parses or checks their format.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcContainer.Models.MsCodeCtnTk
{
    /** class CodeCtnTk
	
	 * 罐箱档案
	
	 **/
    [JsonObject]
	public class CodeCtnTk:ModelObjectBillHead
	{
		/// <summary>
		/// The field initializer generates a new GUID string for every instance, so a freshly built
		/// record already has a distinct key. Newtonsoft runs the parameterless constructor first
		/// and then overwrites GID only if the JSON supplies one. JSON without a GID therefore
		/// yields a brand-new key, not null.
		/// </summary>
		private string _GID = System.Guid.NewGuid().ToString();
		[ModelDB(MDBType = ModelDBOprationType.UpdateDel,IsPrimary=true)]
		public string GID
		{
			get{ return _GID;}
			set{ _GID = value;}
		}
        public CodeCtnTk()
        {
            // This runs after the base constructor and the field initializers, so every instance,
            // including those created by deserialization, ends up with this TableName.
            TableName = "code_ctntk";
        }
	
		private string _CTNNO ; 
		[ModelDB]
		public string CTNNO
		{
			get{ return _CTNNO;}
			set{ _CTNNO = value;}
		}
        private string _CTNPROP ; 
		[ModelDB]
		public string CTNPROP
		{
			get{ return _CTNPROP;}
			set{ _CTNPROP = value;}
		}
        private string _CTNSTATUS ; 
		[ModelDB]
		public string CTNSTATUS
		{
			get{ return _CTNSTATUS;}
			set{ _CTNSTATUS = value;}
		}
        private string _NAMEPLATE ; 
		[ModelDB]
		public string NAMEPLATE
		{
			get{ return _NAMEPLATE;}
			set{ _NAMEPLATE = value;}
		}
        private string _OWNERCTN ; 
		[ModelDB]
		public string OWNERCTN
		{
			get{ return _OWNERCTN;}
			set{ _OWNERCTN = value;}
		}
        private string _MADEDATE ; 
		[ModelDB]
		public string MADEDATE
		{
			get{ return _MADEDATE;}
			set{ _MADEDATE = value;}
		}
        private string _MADEFACTORY ; 
		[ModelDB]
		public string MADEFACTORY
		{
			get{ return _MADEFACTORY;}
			set{ _MADEFACTORY = value;}
		}
        /// <summary>
        /// The decimal measurements default to 0m. A record whose TANKWALLTHICK or similar value
        /// was never set reads 0, so these properties alone cannot distinguish "zero" from "not
        /// entered".
        /// </summary>
        private decimal _TANKWALLTHICK ; 
		[ModelDB]
		public decimal TANKWALLTHICK
		{
			get{ return _TANKWALLTHICK;}
			set{ _TANKWALLTHICK = value;}
		}
        private decimal _HEADTHICK ; 
		[ModelDB]
		public decimal HEADTHICK
		{
			get{ return _HEADTHICK;}
			set{ _HEADTHICK = value;}
		}
        private decimal _TANKVOLUMN ; 
		[ModelDB]
		public decimal TANKVOLUMN
		{
			get{ return _TANKVOLUMN;}
			set{ _TANKVOLUMN = value;}
		}
        private decimal _TAREWEIGHT ; 
		[ModelDB]
		public decimal TAREWEIGHT
		{
			get{ return _TAREWEIGHT;}
			set{ _TAREWEIGHT = value;}
		}
        private decimal _MAXWORKINGGPRESSURE ; 
		[ModelDB]
		public decimal MAXWORKINGGPRESSURE
		{
			get{ return _MAXWORKINGGPRESSURE;}
			set{ _MAXWORKINGGPRESSURE = value;}
		}
        private decimal _TESTINGGPRESSURE ; 
		[ModelDB]
		public decimal TESTINGGPRESSURE
		{
			get{ return _TESTINGGPRESSURE;}
			set{ _TESTINGGPRESSURE = value;}
		}
        private decimal _DESIGNTEMPERATUREB ; 
		[ModelDB]
		public decimal DESIGNTEMPERATUREB
		{
			get{ return _DESIGNTEMPERATUREB;}
			set{ _DESIGNTEMPERATUREB = value;}
		}
        private decimal _DESIGNTEMPERATUREE ; 
		[ModelDB]
		public decimal DESIGNTEMPERATUREE
		{
			get{ return _DESIGNTEMPERATUREE;}
			set{ _DESIGNTEMPERATUREE = value;}
		}
        private string _TRAILPEDAL ; 
		[ModelDB]
		public string TRAILPEDAL
		{
			get{ return _TRAILPEDAL;}
			set{ _TRAILPEDAL = value;}
		}
        private string _AIRVALVE ; 
		[ModelDB]
		public string AIRVALVE
		{
			get{ return _AIRVALVE;}
			set{ _AIRVALVE = value;}
		}
        private string _SAFETYVALVE ; 
		[ModelDB]
		public string SAFETYVALVE
		{
			get{ return _SAFETYVALVE;}
			set{ _SAFETYVALVE = value;}
		}
        private string _TOPVALVE ; 
		[ModelDB]
		public string TOPVALVE
		{
			get{ return _TOPVALVE;}
			set{ _TOPVALVE = value;}
		}
        private string _BOTTOMVALVE ; 
		[ModelDB]
		public string BOTTOMVALVE
		{
			get{ return _BOTTOMVALVE;}
			set{ _BOTTOMVALVE = value;}
		}
        /// <summary>
        /// The EXSIT flags default to false, so a JSON payload that omits EXSITSIPHONPIPE leaves it
        /// false after deserialization.
        /// </summary>
        private bool _EXSITSIPHONPIPE ; 
		[ModelDB]
		public bool EXSITSIPHONPIPE
		{
			get{ return _EXSITSIPHONPIPE;}
			set{ _EXSITSIPHONPIPE = value;}
		}
        private bool _EXSITPRESSUREGAUGE ; 
		[ModelDB]
		public bool EXSITPRESSUREGAUGE
		{
			get{ return _EXSITPRESSUREGAUGE;}
			set{ _EXSITPRESSUREGAUGE = value;}
		}
        private bool _EXSITTOPOVERFLOWBOX ; 
		[ModelDB]
		public bool EXSITTOPOVERFLOWBOX
		{
			get{ return _EXSITTOPOVERFLOWBOX;}
			set{ _EXSITTOPOVERFLOWBOX = value;}
		}
        private bool _EXSITINTOOVERFLOWBOX ; 
		[ModelDB]
		public bool EXSITINTOOVERFLOWBOX
		{
			get{ return _EXSITINTOOVERFLOWBOX;}
			set{ _EXSITINTOOVERFLOWBOX = value;}
		}
        private bool _EXSITBOTTONVALVEDUSTCOVER ; 
		[ModelDB]
		public bool EXSITBOTTONVALVEDUSTCOVER
		{
			get{ return _EXSITBOTTONVALVEDUSTCOVER;}
			set{ _EXSITBOTTONVALVEDUSTCOVER = value;}
		}
        private string _STEAMPIPE ; 
		[ModelDB]
		public string STEAMPIPE
		{
			get{ return _STEAMPIPE;}
			set{ _STEAMPIPE = value;}
		}
        private string _REMARKS ; 
		[ModelDB]
		public string REMARKS
		{
			get{ return _REMARKS;}
			set{ _REMARKS = value;}
		}
        private string _CTNRENT ; 
		[ModelDB]
		public string CTNRENT
		{
			get{ return _CTNRENT;}
			set{ _CTNRENT = value;}
		}
        private string _INPUTBY ; 
		/// <summary>
		/// INPUTBY, INPUTTIME and COMPANYID use ModelDB with MDBType NotUpdate rather than the bare
		/// attribute. Any difference in treatment comes from the ModelDB handling, since their
		/// accessors match the others exactly.
		/// </summary>
		[ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string INPUTBY
		{
			get{ return _INPUTBY;}
			set{ _INPUTBY = value;}
		}
        private string _INPUTBYREF ; 
		
		/// <summary>
		/// INPUTBYREF has no ModelDB attribute, so anything that selects properties by that
		/// attribute skips it. It still appears in JSON as a public property.
		/// </summary>
		public string INPUTBYREF
		{
			get{ return _INPUTBYREF;}
			set{ _INPUTBYREF = value;}
		}
        private string _INPUTTIME ; 
		[ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string INPUTTIME
		{
			get{ return _INPUTTIME;}
			set{ _INPUTTIME = value;}
		}
        private string _COMPANYID ; 
		[ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string COMPANYID
		{
			get{ return _COMPANYID;}
			set{ _COMPANYID = value;}
		}
        /// <summary>
        /// These date strings and PREGOODNAME, INSPECTDATE, INSURANCENO, INBEGINDATE and INENDDATE
        /// likewise lack ModelDB and exist only as JSON-visible properties here.
        /// </summary>
        private string _INSPECTION_EXPIRE_DATE ; 
		
		public string INSPECTION_EXPIRE_DATE
		{
			get{ return _INSPECTION_EXPIRE_DATE;}
			set{ _INSPECTION_EXPIRE_DATE = value;}
		}
        private string _INSURANCE_EXPIRE_DATE ; 
		
		public string INSURANCE_EXPIRE_DATE
		{
			get{ return _INSURANCE_EXPIRE_DATE;}
			set{ _INSURANCE_EXPIRE_DATE = value;}
		}
        private string _CURPORT ; 
		[ModelDB]
		public string CURPORT
		{
			get{ return _CURPORT;}
			set{ _CURPORT = value;}
		}
        /// <summary>
        /// CURSTATOIN keeps this exact spelling in its JSON key, so renaming it changes the
        /// serialized shape.
        /// </summary>
        private string _CURSTATOIN ; 
		[ModelDB]
		public string CURSTATOIN
		{
			get{ return _CURSTATOIN;}
			set{ _CURSTATOIN = value;}
		}
        private string _PREGOODNAME ; 
		
		public string PREGOODNAME
		{
			get{ return _PREGOODNAME;}
			set{ _PREGOODNAME = value;}
		}
        private string _INSPECTDATE ; 
		
		public string INSPECTDATE
		{
			get{ return _INSPECTDATE;}
			set{ _INSPECTDATE = value;}
		}
        private string _INSURANCENO ; 
		
		public string INSURANCENO
		{
			get{ return _INSURANCENO;}
			set{ _INSURANCENO = value;}
		}
        private string _INBEGINDATE ; 
		
		public string INBEGINDATE
		{
			get{ return _INBEGINDATE;}
			set{ _INBEGINDATE = value;}
		}
        private string _INENDDATE ; 
		
		public string INENDDATE
		{
			get{ return _INENDDATE;}
			set{ _INENDDATE = value;}
		}
        /// <summary>
        /// ISSTOPUSE defaults to false until set.
        /// </summary>
        private bool _ISSTOPUSE ; 
		[ModelDB]
		public bool ISSTOPUSE
		{
			get{ return _ISSTOPUSE;}
			set{ _ISSTOPUSE = value;}
		}
	}
}

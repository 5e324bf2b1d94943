/*
 * Holds one sea-export order as a flat set of strings, decimals and flags, derived from
 * ModelObjectBillHead and marked for Newtonsoft JSON serialization. Field initializers give each
 * fresh instance its state: a unique BSNO built from a GUID, the creation time in BSDATE, status
 * "9", and default bill type, freight term and service; the constructor itself adds nothing.
 * Properties carrying [ModelDB] are the ones tagged for the base class's database mapping, with
 * ORDNO as the primary one. The UP flags, the AS strings, the status text and the audit and
 * operator-contact properties carry no such tag. No property validates or converts its input;
 * every setter stores the value as given.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsSeaeOrder
{
    /// <summary>
    /// With Json.NET's default opt-out mode, every public property below is serialized under its
    /// exact name, whether or not it carries [ModelDB], so renaming any of them changes the JSON
    /// keys.
    /// </summary>
    [JsonObject]
    public class MsSeaeOrderBill : ModelObjectBillHead
    {
        private string _ordno = "";
	    /// <summary>
	    /// Each new instance gets its own key: "topseae" (7 characters) plus Guid.ToString() in the
	    /// default D format (36 characters with hyphens), giving a 43-character BSNO made of that
	    /// prefix followed by 8-4-4-4-12 hex groups. Because this runs in the field initializer, an
	    /// object rebuilt from JSON first gets a fresh GUID and then has it replaced if the JSON
	    /// supplies BSNO.
	    /// </summary>
	    private string	_bsno = "topseae" + System.Guid.NewGuid().ToString();
        /// <summary>
        /// ORSTATUS "9" and the ORSTATUSREF text are separate defaults; nothing in this class keeps
        /// the code and its label in step, so setting one leaves the other unchanged.
        /// </summary>
        private string _ORSTATUS = "9";
        private string _ORSTATUSREF = "录入状态";
        private string _ORREASON = "";
        /// <summary>
        /// DateTime.Now is local time taken at construction, not at save, so an object created long
        /// before it is stored keeps the earlier time unless BSDATE is reassigned.
        /// </summary>
        private DateTime _bsdate = System.DateTime.Now;
	    private string	_mblno ="";
        /// <summary>
        /// CUSTNO, backed here, is the one customer property without [ModelDB]; CUSTOMERNAME next
        /// to it is tagged.
        /// </summary>
        private string _custno = "";
        private string _customername = "";
        /// <summary>
        /// ORDTYPE starts empty and accepts any string; no list of allowed order types is checked
        /// here.
        /// </summary>
        private string _ordtype = "";
        private string _shipper = "";
	    private string	_consignee ="";
        private string _notifyparty = "";
        private string _vessel = "";
	    private string	_voyno="";
        /// <summary>
        /// _etd and _issuedate have no initializer and so start as null, unlike the empty strings
        /// around them; ETD and ISSUEDATE return null on a new object, and string methods called on
        /// them throw NullReferenceException.
        /// </summary>
        private string _etd;
	    /// <summary>
	    /// Backs PlACERECEIPT, whose mixed-case name is used as written for the JSON key and for
	    /// any lookup by property name.
	    /// </summary>
	    private string	_placereceipt="";
        private string _portloadid = "";
	    private string	_portload ="";
        private string _portdischargeid = "";
        private string _portdischarge = "";
        private string _placedeliveryid = "";
	    private string	_placedelivery="";
        private string _destinationid = "";
        private string _destination = "";
        private string _nobill = "";
        private string _issuetype = "";
        private string _issuedate;
        private string _issueplace = "";
        /// <summary>
        /// Defaults for a new order: BLTYPE is the full-container value shown, BLFRT is "FREIGHT
        /// PREPAID" and SERVICE is "CY-CY"; each is a plain string, so other values pass through
        /// unchecked.
        /// </summary>
        private string _bltype = "整箱";
        private string _blfrt = "FREIGHT PREPAID";
        private string _prepardat = "";
        private string _payableat = "";
        private string _service = "CY-CY";
	    private string	_marks="";
        /// <summary>
        /// Package count, weight and volume each exist twice: NOPKGS, GROSSWEIGHT and MEASUREMENT
        /// as free text, and PKGS, KGS and CBM as decimals starting at 0; setting one form does not
        /// update the other.
        /// </summary>
        private string _nopkgs = "";
	    private string	_description="";
        private string _grossweight = "";
        private string _measurement = "";
	    private decimal	_pkgs = 0;
        private string _kindpkgs = "";
	    private decimal	_cbm =0;
        private decimal _kgs = 0;
        private string _totalno = "";
        private string _cntrtotal = "";
        private string _GOODSNAME = "";
	    private string	_inputby ="";
        private string _hscode = "";
	    private string	_cargoid ="";
        /// <summary>
        /// The dangerous-goods backing fields start empty, so an order with no hazardous data shows
        /// empty strings, not null, in those properties.
        /// </summary>
        private string _dclass = "";
        private string _dunno = "";
        private string _dpage = "";
        private string _dlabel = "";
	    private string	_linkman="";
        private string _reeferf = "";
        private string _tempid = "";
        private string _tempset = "";
        private string _tempmax = "";
        private string _tempmin = "";
        private string _remark = "";

        /// <summary>
        /// The UP flags all start false; each of the 36 has a public property without [ModelDB],
        /// and all but UPCTN share a suffix with one of the AS strings below.
        /// </summary>
        private bool _upshipper = false;
        private bool _upconsignee = false;
        private bool _upnotifyparty = false;
        private bool _upvessel = false;
	    private	bool	_upvoyno = false;
        private bool _upportload = false;
        private bool _upportdischarge = false;
        private bool _upplacedelivery = false;
        private bool _updestination = false;
        private bool _uppkgs = false;
        private bool _upkindpkgs = false;
        private bool _upkgs = false;
        private bool _upcbm = false;
        private bool _uptotalno = false;
        private bool _upmarks = false;
        private bool _updescription = false;
        private bool _upservice = false;
        private bool _upcargoid = false;
        private bool _uphscode = false;
        private bool _updclass = false;
        private bool _updunno = false;
        private bool _updpage = false;
        private bool _updlabel = false;
        private bool _uplinkman = false;
        private bool _upreeferf = false;
        private bool _uptempid = false;
        private bool _uptempset = false;
        private bool _uptempmax = false;
        private bool _uptempmin = false;
        private bool _upblfrt = false;
        private bool _upprepardat = false;
        private bool _uppayableat = false;
        private bool _upissuetype = false;
        private bool _upissuedate = false;
        private bool _upissueplace = false;
        private bool _upctn = false;



        /// <summary>
        /// The 35 AS strings all start empty and are typed as strings even where the matching main
        /// property is decimal (ASPKGS, ASKGS, ASCBM).
        /// </summary>
        private string _asshipper = "";
        private string _asconsignee = "";
        private string _asnotifyparty = "";
        private string _asvessel = "";
	    private	string	_asvoyno="";
        private string _asportload = "";
        private string _asportdischarge = "";
        private string _asplacedelivery = "";
        private string _asdestination = "";
        private string _aspkgs = "";
        private string _askindpkgs = "";
        private string _askgs = "";
	    private string	_AScbm = "";
        private string _AStotalno = "";
	    private string	_asmarks="";
        private string _asdescription = "";
        private string _asservice = "";
	    private string	_ascargoid = "";
        private string _ashscode = "";
        private string _asdclass = "";
        private string _asdunno = "";
        private string _asdpage = "";
        private string _asdlabel = "";
        private string _aslinkman = "";
        private string _asreeferf = "";
        private string _astempid = "";
        private string _astempset = "";
        private string _astempmax = "";
        private string _astempmin = "";
        private string _asblfrt = "";
        private string _asprepardat = "";
        private string _aspayableat = "";
        private string _asissuetype = "";
        private string _asissuedate = "";
        private string _asissueplace = "";


        /// <summary>
        /// OP, CUSTSERVICE and DOC are tagged [ModelDB], while the four audit and operator-contact
        /// properties declared after them are not.
        /// </summary>
        private string _op = "";
        private string _custservice = "";
        private string _doc = "";

        /// <summary>
        /// AUDITDATE is a string like most dates here, so no date format is enforced on it.
        /// </summary>
        private string _AUDITOPERATOR = "";
        private string _AUDITDATE = "";
        private string _OPERATORTEL = "";
        private string _OPERATOREMAIL = "";
        /// <summary>
        /// The constructor body is empty: every default above comes from field initializers, which
        /// run before it on each construction, and no TableName is assigned in this class.
        /// </summary>
        public MsSeaeOrderBill()
        {
        }



        #region 字段转换为显示内容结束

        /// <summary>
        /// ORDNO is the primary tagged property but defaults to empty, and nothing here generates
        /// it; BSNO, not ORDNO, is the value given a unique default.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string ORDNO
        {
            set { _ordno = value; }
            get { return _ordno; }
        }
        /// <summary>
        /// BSNO uses OnlyAddItem rather than the default operation type, as BSDATE does; these are
        /// the only two properties tagged that way.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyAddItem)]
        public string BSNO
        {
            set { _bsno = value; }
            get { return _bsno; }
        }
        /// <summary>
        /// ORSTATUS is the only status member tagged [ModelDB]; ORSTATUSREF and ORREASON below
        /// carry no tag.
        /// </summary>
        [ModelDB]
        public string ORSTATUS
        {
            set { _ORSTATUS = value; }
            get { return _ORSTATUS; }
        }
        public string ORSTATUSREF
        {
            set { _ORSTATUSREF = value; }
            get { return _ORSTATUSREF; }
        }
        /// <summary>
        /// ORREASON starts empty and nothing in this class sets it.
        /// </summary>
        public string ORREASON
        {
            set { _ORREASON = value; }
            get { return _ORREASON; }
        }
        //客户下单日期
        [ModelDB(MDBType = ModelDBOprationType.OnlyAddItem)]
        public DateTime BSDATE
        {
            // BSDATE is a DateTime, unlike the string dates elsewhere in this class, so it is the
            // only date here that cannot be null.
            set { _bsdate = value; }
            get { return _bsdate; }
        }

        [ModelDB]
        public string MBLNO
        {
            set { _mblno = value; }
            get { return _mblno; }
        }

        //委托客户代码
        public string CUSTNO
        {
            set { _custno = value; }
            get { return _custno; }
        }

        //委托客户名称
        [ModelDB]
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        [ModelDB]
        public string ORDTYPE
        {
            set { _ordtype = value; }
            get { return _ordtype; }
        }

        //发货人
        [ModelDB]
        public string SHIPPER
        {
            // SHIPPER, CONSIGNEE and NOTIFYPARTY are single strings, so a multi-line party block
            // is held as one text with whatever line breaks the caller includes.
            set { _shipper = value; }
            get { return _shipper; }
        }
        
        //收货人
        [ModelDB]
        public string CONSIGNEE
        {
            set { _consignee = value; }
            get { return _consignee; }
        }
       
        //通知人
         [ModelDB]
        public string NOTIFYPARTY
        {
            set { _notifyparty = value; }
            get { return _notifyparty; }
        }
        
        //船名
         [ModelDB]
        public string VESSEL
        {
            set { _vessel = value; }
            get { return _vessel; }
        }
        
        //航次
         [ModelDB]
        public string VOYNO
        {
            set { _voyno = value; }
            get { return _voyno; }
        }
        /// <summary>
        /// ETD is kept as text, not DateTime, so its values are not parsed or compared as dates
        /// here.
        /// </summary>
        [ModelDB]
        public string ETD
        {
            set { _etd = value; }
            get { return _etd; }
        }
        //始发港
         [ModelDB]
        public string PlACERECEIPT
        {
            set { _placereceipt = value; }
            get { return _placereceipt; }
        }
        /// <summary>
        /// Loading, discharge, delivery and destination each have an ID property and a name
        /// property, all tagged; a setter on one does not change its partner, so callers must set
        /// both.
        /// </summary>
        [ModelDB]
        public string PORTLOADID
        {
            set { _portloadid = value; }
            get { return _portloadid; }
        }
        
         [ModelDB]
        public string PORTLOAD
        {
            set { _portload = value; }
            get { return _portload; }
        }
        [ModelDB]
        public string PORTDISCHARGEID
        {
            set { _portdischargeid = value; }
            get { return _portdischargeid; }
        }

         [ModelDB]
        public string PORTDISCHARGE
        {
            set { _portdischarge = value; }
            get { return _portdischarge; }
        }
        [ModelDB]
        public string PLACEDELIVERYID
        {
            set { _placedeliveryid = value; }
            get { return _placedeliveryid; }
        }
        
        //货交付地	
         [ModelDB]
        public string PLACEDELIVERY
        {
            set { _placedelivery = value; }
            get { return _placedelivery; }
        }
        [ModelDB]
        public string DESTINATIONID
        {
            set { _destinationid = value; }
            get { return _destinationid; }
        }
        //目的港		
         [ModelDB]
        public string DESTINATION
        {
            set { _destination = value; }
            get { return _destination; }
        }
        //份数		
         [ModelDB]
        public string NOBILL
        {
            // NOBILL is a string, so a copy count such as "3" is neither parsed nor range-checked
            // here.
            set { _nobill = value; }
            get { return _nobill; }
        }
        /// <summary>
        /// ISSUETYPE, ISSUEDATE and ISSUEPLACE are tagged strings; ISSUEDATE alone among them
        /// starts as null.
        /// </summary>
        [ModelDB]
        public string ISSUETYPE
        {
            set { _issuetype = value; }
            get { return _issuetype; }
        }
        [ModelDB]
        public string ISSUEDATE
        {
            set { _issuedate = value; }
            get { return _issuedate; }
        }
        [ModelDB]
        public string ISSUEPLACE
        {
            set { _issueplace = value; }
            get { return _issueplace; }
        }
        //提单类型
         [ModelDB]
        public string BLTYPE
        {
            set { _bltype = value; }
            get { return _bltype; }
        }
        //运费
         [ModelDB]
        public string BLFRT
        {
            set { _blfrt = value; }
            get { return _blfrt; }
        }
        /// <summary>
        /// PREPARDAT and PAYABLEAT are independent strings; nothing here ties either one to the
        /// BLFRT value.
        /// </summary>
        [ModelDB]
        public string PREPARDAT
        {
            set { _prepardat = value; }
            get { return _prepardat; }
        }
        [ModelDB]
        public string PAYABLEAT
        {
            set { _payableat = value; }
            get { return _payableat; }
        }
        //服务类型
         [ModelDB]
        public string SERVICE
        {
            set { _service = value; }
            get { return _service; }
        }
        //唛头 
         [ModelDB]
        public string MARKS
        {
            // MARKS and DESCRIPTION accept text of any length, and the setters do no trimming.
            set { _marks = value; }
            get { return _marks; }
        }

        //件数	
         [ModelDB]
        public string NOPKGS
        {
            set { _nopkgs = value; }
            get { return _nopkgs; }
        }
        
        //货物描述	
         [ModelDB]
        public string DESCRIPTION
        {
            set { _description = value; }
            get { return _description; }
        }
        
         /// <summary>
         /// GROSSWEIGHT is free text next to the decimal KGS, so a value like "1200 KGS" can sit
         /// here while KGS still holds 0.
         /// </summary>
         [ModelDB]
        public string GROSSWEIGHT
        {
            set { _grossweight = value; }
            get { return _grossweight; }
        }
        
        //体积
         [ModelDB]
        public string MEASUREMENT
        {
            set { _measurement = value; }
            get { return _measurement; }
        }
        //件数
         [ModelDB]
        public decimal PKGS
        {
            // PKGS is decimal, so a fractional package count such as 2.5 is accepted without
            // rounding.
            set { _pkgs = value; }
            get { return _pkgs; }
        }
        

         [ModelDB]
        public string KINDPKGS
        {
            set { _kindpkgs = value; }
            get { return _kindpkgs; }
        }
        /// <summary>
        /// CBM and KGS are decimals with no range check; negative values are stored as given.
        /// </summary>
        [ModelDB]
        public decimal CBM
        {
            set { _cbm = value; }
            get { return _cbm; }
        }
        [ModelDB]
        public decimal KGS
        {
            set { _kgs = value; }
            get { return _kgs; }
        }
        /// <summary>
        /// TOTALNO and CNTRTOTAL are separate text fields; neither is computed from PKGS or any
        /// other property.
        /// </summary>
        [ModelDB]
        public string TOTALNO
        {
            set { _totalno = value; }
            get { return _totalno; }
        }
        [ModelDB]
        public string CNTRTOTAL
        {
            set { _cntrtotal = value; }
            get { return _cntrtotal; }
        }
        //品名
         [ModelDB]
        public string GOODSNAME
        {
            set { _GOODSNAME = value; }
            get { return _GOODSNAME; }
        }
        
        //录单人
         [ModelDB]
        public string INPUTBY
        {
            set { _inputby = value; }
            get { return _inputby; }
        }
         /// <summary>
         /// HSCODE has no format check; any string, including an empty one, is accepted.
         /// </summary>
         [ModelDB]
        public string HSCODE
        {
            set { _hscode = value; }
            get { return _hscode; }
        }
        
        //货物类型
         [ModelDB]
        public string CARGOID
        {
            // CARGOID and the dangerous-goods fields DCLASS, DUNNO, DPAGE and DLABEL are set
            // independently; nothing here requires the latter to be filled for any CARGOID value.
            set { _cargoid = value; }
            get { return _cargoid; }
        }
        //危险品等级
         [ModelDB]
        public string DCLASS
        {
            set { _dclass = value; }
            get { return _dclass; }
        }
        //危险品编码
         [ModelDB]
        public string DUNNO
        {
            set { _dunno = value; }
            get { return _dunno; }
        }
        
        //危险品页码
         [ModelDB]
        public string DPAGE
        {
            set { _dpage = value; }
            get { return _dpage; }
        }
        
        //危险品标签
         [ModelDB]
        public string DLABEL
        {
            set { _dlabel = value; }
            get { return _dlabel; }
        }
        
        //联系人
         [ModelDB]
        public string LINKMAN
        {
            set { _linkman = value; }
            get { return _linkman; }
        }
        /// <summary>
        /// The reefer fields REEFERF, TEMPID, TEMPSET, TEMPMAX and TEMPMIN are all strings, so a
        /// setting such as "-18" stays text, and no check ensures TEMPMIN is below TEMPMAX.
        /// </summary>
        [ModelDB]
        public string REEFERF
        {
            set { _reeferf = value; }
            get { return _reeferf; }
        }
        [ModelDB]
        public string TEMPID
        {
            set { _tempid = value; }
            get { return _tempid; }
        }
        [ModelDB]
        public string TEMPSET
        {
            set { _tempset = value; }
            get { return _tempset; }
        }
        [ModelDB]
        public string TEMPMAX
        {
            set { _tempmax = value; }
            get { return _tempmax; }
        }
        [ModelDB]
        public string TEMPMIN
        {
            set { _tempmin = value; }
            get { return _tempmin; }
        }
        /// <summary>
        /// REMARK is the last tagged property before the untagged UP and AS groups.
        /// </summary>
        [ModelDB]
        public string REMARK
        {
            set { _remark = value; }
            get { return _remark; }
        }







        //提单更新状态		

        public bool UPSHIPPER
        {
            // UPSHIPPER opens the UP group: plain bool properties with no [ModelDB] tag, still
            // serialized to JSON as true or false.
            set { _upshipper = value; }
            get { return _upshipper; }
        }
        public bool UPCONSIGNEE
        {
            set { _upconsignee = value; }
            get { return _upconsignee; }
        }

        public bool UPNOTIFYPARTY
        {
            set { _upnotifyparty = value; }
            get { return _upnotifyparty; }
        }

        public bool UPVESSEL
        {
            set { _upvessel = value; }
            get { return _upvessel; }
        }
        
        public bool UPVOYNO
        {
            set { _upvoyno = value; }
            get { return _upvoyno; }
        }
        

        public bool UPPORTLOAD
        {
            set { _upportload = value; }
            // No UP flag exists for the ID properties such as PORTLOADID; the flags and AS strings
            // cover only the name properties.
            get { return _upportload; }
        }
        
        
        public bool UPPORTDISCHARGE
        {
            set { _upportdischarge = value; }
            get { return _upportdischarge; }
        }
        

        public bool UPPLACEDELIVERY
        {
            set { _upplacedelivery = value; }
            get { return _upplacedelivery; }
        }
        public bool UPDESTINATION
        {
            set { _updestination = value; }
            get { return _updestination; }
        }
        
        public bool UPPKGS
        {
            set { _uppkgs = value; }
            get { return _uppkgs; }
        }
        
        public bool UPKINDPKGS
        {
            set { _upkindpkgs = value; }
            get { return _upkindpkgs; }
        }
        
        public bool UPKGS
        {
            set { _upkgs = value; }
            get { return _upkgs; }
        }
        
        public bool UPCBM
        {
            set { _upcbm = value; }
            get { return _upcbm; }
        }
        
        public bool UPTOTALNO
        {
            set { _uptotalno = value; }
            get { return _uptotalno; }
        }
        
        public bool UPMARKS
        {
            set { _upmarks = value; }
            get { return _upmarks; }
        }
        
        public bool UPDESCRIPTION
        {
            set { _updescription = value; }
            get { return _updescription; }
        }
        
        
        public bool UPSERVICE
        {
            set { _upservice = value; }
            get { return _upservice; }
        }
        
        public bool UPCARGOID
        {
            set { _upcargoid = value; }
            get { return _upcargoid; }
        }
        
        public bool UPHSCODE
        {
            set { _uphscode = value; }
            get { return _uphscode; }
        }
        
        public bool UPDCLASS
        {
            set { _updclass = value; }
            get { return _updclass; }
        }
        
        public bool UPDUNNO
        {
            set { _updunno = value; }
            get { return _updunno; }
        }
        
        public bool UPDPAGE
        {
            set { _updpage = value; }
            get { return _updpage; }
        }
        
        public bool UPDLABEL
        {
            set { _updlabel = value; }
            get { return _updlabel; }
        }
        
        public bool UPLINKMAN
        {
            set { _uplinkman = value; }
            get { return _uplinkman; }
        }
        
        public bool UPREEFERF
        {
            set { _upreeferf = value; }
            get { return _upreeferf; }
        }
        
        public bool UPTEMPID
        {
            set { _uptempid = value; }
            get { return _uptempid; }
        }
        
        public bool UPTEMPSET
        {
            set { _uptempset = value; }
            get { return _uptempset; }
        }
        
        public bool UPTEMPMAX
        {
            set { _uptempmax = value; }
            get { return _uptempmax; }
        }
        
        public bool UPTEMPMIN
        {
            set { _uptempmin = value; }
            get { return _uptempmin; }
        }
        
        public bool UPBLFRT
        {
            set { _upblfrt = value; }
            get { return _upblfrt; }
        }
        
        public bool UPPREPARDAT
        {
            set { _upprepardat = value; }
            get { return _upprepardat; }
        }
        
        public bool UPPAYABLEAT
        {
            set { _uppayableat = value; }
            get { return _uppayableat; }
        }
        
        public bool UPISSUETYPE
        {
            set { _upissuetype = value; }
            get { return _upissuetype; }
        }
        
        public bool UPISSUEDATE
        {
            set { _upissuedate = value; }
            get { return _upissuedate; }
        }
        
        public bool UPISSUEPLACE
        {
            set { _upissueplace = value; }
            get { return _upissueplace; }
        }
        
        /// <summary>
        /// UPCTN is the one UP flag with no AS string sharing its suffix.
        /// </summary>
        public bool UPCTN
        {
            set { _upctn = value; }
            get { return _upctn; }
        }

        //AS



        public string ASSHIPPER
        {
            // ASSHIPPER opens the AS group; like the UP flags these have no [ModelDB] tag, and no
            // code in this class copies values between an AS string, its UP flag and the main
            // property.
            set { _asshipper = value; }
            get { return _asshipper; }
        }
        public string ASCONSIGNEE
        {
            set { _asconsignee = value; }
            get { return _asconsignee; }
        }

        public string ASNOTIFYPARTY
        {
            set { _asnotifyparty = value; }
            get { return _asnotifyparty; }
        }

        public string ASVESSEL
        {
            set { _asvessel = value; }
            get { return _asvessel; }
        }
        
        public string ASVOYNO
        {
            set { _asvoyno = value; }
            get { return _asvoyno; }
        }
        

        public string ASPORTLOAD
        {
            set { _asportload = value; }
            get { return _asportload; }
        }
        
        
        public string ASPORTDISCHARGE
        {
            set { _asportdischarge = value; }
            get { return _asportdischarge; }
        }
        

        public string ASPLACEDELIVERY
        {
            set { _asplacedelivery = value; }
            get { return _asplacedelivery; }
        }
        public string ASDESTINATION
        {
            set { _asdestination = value; }
            get { return _asdestination; }
        }
        
        /// <summary>
        /// ASPKGS holds text while PKGS is decimal, so a count arriving here is not parsed; the
        /// same holds for ASKGS and ASCBM.
        /// </summary>
        public string ASPKGS
        {
            set { _aspkgs = value; }
            get { return _aspkgs; }
        }
        
        public string ASKINDPKGS
        {
            set { _askindpkgs = value; }
            get { return _askindpkgs; }
        }
        
        public string ASKGS
        {
            set { _askgs = value; }
            get { return _askgs; }
        }
        
        public string ASCBM
        {
            set { _AScbm = value; }
            get { return _AScbm; }
        }
        
        public string ASTOTALNO
        {
            set { _AStotalno = value; }
            get { return _AStotalno; }
        }
        
        public string ASMARKS
        {
            set { _asmarks = value; }
            get { return _asmarks; }
        }
        
        public string ASDESCRIPTION
        {
            set { _asdescription = value; }
            get { return _asdescription; }
        }
        
        public string ASSERVICE
        {
            set { _asservice = value; }
            get { return _asservice; }
        }
        
        public string ASCARGOID
        {
            set { _ascargoid = value; }
            get { return _ascargoid; }
        }
        
        public string ASHSCODE
        {
            set { _ashscode = value; }
            get { return _ashscode; }
        }
        
        public string ASDCLASS
        {
            set { _asdclass = value; }
            get { return _asdclass; }
        }
        
        public string ASDUNNO
        {
            set { _asdunno = value; }
            get { return _asdunno; }
        }
        
        public string ASDPAGE
        {
            set { _asdpage = value; }
            get { return _asdpage; }
        }
        
        public string ASDLABEL
        {
            set { _asdlabel = value; }
            get { return _asdlabel; }
        }
        
        public string ASLINKMAN
        {
            set { _aslinkman = value; }
            get { return _aslinkman; }
        }
        
        public string ASREEFERF
        {
            set { _asreeferf = value; }
            get { return _asreeferf; }
        }
        
        public string ASTEMPID
        {
            set { _astempid = value; }
            get { return _astempid; }
        }
        
        public string ASTEMPSET
        {
            set { _astempset = value; }
            get { return _astempset; }
        }
        
        /// <summary>
        /// ASTEMPMAX and ASTEMPMIN are text like TEMPMAX and TEMPMIN, so no comparison between the
        /// two happens.
        /// </summary>
        public string ASTEMPMAX
        {
            set { _astempmax = value; }
            get { return _astempmax; }
        }
        
        public string ASTEMPMIN
        {
            set { _astempmin = value; }
            get { return _astempmin; }
        }
        
        public string ASBLFRT
        {
            set { _asblfrt = value; }
            get { return _asblfrt; }
        }
        
        public string ASPREPARDAT
        {
            set { _asprepardat = value; }
            get { return _asprepardat; }
        }
        
        public string ASPAYABLEAT
        {
            set { _aspayableat = value; }
            get { return _aspayableat; }
        }
        
        public string ASISSUETYPE
        {
            set { _asissuetype = value; }
            get { return _asissuetype; }
        }
        
        /// <summary>
        /// ASISSUEDATE starts as an empty string whereas ISSUEDATE starts as null, so the two
        /// defaults differ when compared.
        /// </summary>
        public string ASISSUEDATE
        {
            set { _asissuedate = value; }
            get { return _asissuedate; }
        }
        
        public string ASISSUEPLACE
        {
            set { _asissueplace = value; }
            get { return _asissueplace; }
        }
        
        //操作员		
         [ModelDB]
        public string OP
        {
            // OP, CUSTSERVICE and DOC hold plain text; no lookup against any staff list happens
            // here.
            set { _op = value; }
            get { return _op; }
        }
       
        //客户专员
         [ModelDB]
        public string CUSTSERVICE
        {
            set { _custservice = value; }
            get { return _custservice; }
        }
        //单证员		
         [ModelDB]
        public string DOC
        {
            set { _doc = value; }
            get { return _doc; }
        }


        /// <summary>
        /// AUDITOPERATOR, AUDITDATE, OPERATORTEL and OPERATOREMAIL have no [ModelDB] tag and start
        /// empty.
        /// </summary>
        public string AUDITOPERATOR
        {
            set { _AUDITOPERATOR = value; }
            get { return _AUDITOPERATOR; }
        }
        public string AUDITDATE
        {
            set { _AUDITDATE = value; }
            get { return _AUDITDATE; }
        }
        /// <summary>
        /// OPERATORTEL is text, so leading zeros and symbols such as "+" are kept.
        /// </summary>
        public string OPERATORTEL
        {
            set { _OPERATORTEL = value; }
            get { return _OPERATORTEL; }
        }

        /// <summary>
        /// OPERATOREMAIL takes any string; no address format is checked.
        /// </summary>
        public string OPERATOREMAIL
        {
            set { _OPERATOREMAIL = value; }
            get { return _OPERATOREMAIL; }
        }
        #endregion

    }
    
}

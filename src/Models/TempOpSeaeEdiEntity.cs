/*
 * Holds one record as 140 private fields, each wrapped by a public property with a plain get and
 * set and no other logic. A setter stores its value unchanged and a getter returns it. Nothing is
 * validated, converted or derived, and no property reads or writes another, so properties may be
 * set in any order and none keeps another up to date. Any value a caller never assigns keeps its
 * CLR default: null for strings, false for bools, zero for int and decimal, and DateTime.MinValue
 * for dates.
 */
using System;
namespace CalbeRo.Models
{
    /// <summary>
    /// 实体类TEMP_OP_SEAE_EDI 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class TempOpSeaeEdiEntity
    {
        /// <summary>
        /// The empty constructor assigns nothing, so a new instance starts with every field at its
        /// default. For example, new TempOpSeaeEdiEntity().ETD equals DateTime.MinValue, PKGS is 0
        /// and BSNO is null.
        /// </summary>
        public TempOpSeaeEdiEntity()
        { }
        #region Model
        /// <summary>
        /// Each field has exactly one property below it, with a matching name minus the leading
        /// underscore. A field is only ever read or written through that property, so renaming a
        /// property never touches another member.
        /// </summary>
        private string _BSNO;
        private string _MASTERNO;
        /// <summary>
        /// Bool fields cannot hold "not set", so an instance that was never assigned looks the same
        /// as one explicitly set to false. Code that must tell the two apart has to track that
        /// elsewhere.
        /// </summary>
        private bool _BSSTATUS;
        private bool _FEESTATUS;
        /// <summary>
        /// BSDATE is a DateTime while ACCDATE is a string. ACCDATE has no enforced format and is
        /// never parsed here, so any text, including an empty string, is kept as given.
        /// </summary>
        private DateTime _BSDATE;
        private string _ACCDATE;
        private string _MBLNO;
        private string _HBLNO;
        private string _CUSTNO;
        private string _TRANSNO;
        private string _CUSTOMERNAME;
        private string _BLTYPE;
        /// <summary>
        /// Each ID field and its name field, such as SHIPPERID and SHIPPER, are stored separately.
        /// Setting one leaves the other unchanged, so a caller that changes an ID must also set the
        /// matching name itself.
        /// </summary>
        private string _SHIPPERID;
        private string _CONSIGNEEID;
        private string _NOTIFYPARTYID;
        private string _SHIPPER;
        private string _CONSIGNEE;
        private string _NOTIFYPARTY;
        private string _AGENTID;
        private string _AGENT;
        private string _YARD;
        private string _VESSEL;
        private string _VOYNO;
        /// <summary>
        /// DateTime fields are value types and cannot be null. An unassigned ETD, CLOSINGDATE or
        /// ETA reads as DateTime.MinValue, and callers that need "no date" must test for that
        /// value.
        /// </summary>
        private DateTime _ETD;
        private DateTime _CLOSINGDATE;
        private DateTime _ETA;
        /// <summary>
        /// The field and its property are spelled with a lower-case l as the second letter. C#
        /// names are case-sensitive, and so is a default reflection lookup by name, so
        /// "PLACERECEIPT" would not find this member.
        /// </summary>
        private string _PlACERECEIPT;
        private string _PORTLOADID;
        private string _PORTLOAD;
        private string _PORTDISCHARGEID;
        private string _PORTDISCHARGE;
        private string _PLACEDELIVERYID;
        private string _PLACEDELIVERY;
        private string _DESTINATIONID;
        private string _DESTINATION;
        private string _NOBILL;
        private string _ISSUETYPE;
        private DateTime _ISSUEDATE;
        private string _ISSUEPLACE;
        private string _BLFRT;
        private string _PREPARDAT;
        private string _PAYABLEAT;
        private string _SERVICE;
        private string _MARKS;
        private string _CNTRSEALNO;
        /// <summary>
        /// NOPKGS is text while PKGS holds an int count. The two are independent, so a change to
        /// one is not reflected in the other.
        /// </summary>
        private string _NOPKGS;
        private string _DESCRIPTION;
        private string _GOODSNAME;
        /// <summary>
        /// GROSSWEIGHT and MEASUREMENT are strings, while KGS and CBM are decimals. Nothing
        /// converts between them, so a weight written to one pair stays absent from the other until
        /// the caller sets it too.
        /// </summary>
        private string _GROSSWEIGHT;
        private string _MEASUREMENT;
        private int _PKGS;
        private string _KINDPKGS;
        private decimal _KGS;
        private decimal _CBM;
        private string _TOTALNO;
        private string _CNTRNO;
        /// <summary>
        /// CNTR1 to CNTR10 and OTCNTR are ten plus one independent int counters. They default to 0
        /// and accept negative values, because the setters store whatever int they are given.
        /// </summary>
        private int _CNTR1;
        private int _CNTR2;
        private int _CNTR3;
        private int _CNTR4;
        private int _CNTR5;
        private int _CNTR6;
        private int _CNTR7;
        private int _CNTR8;
        private int _CNTR9;
        private int _CNTR10;
        private int _OTCNTR;
        /// <summary>
        /// TEU is an int that is stored, not computed. Setting any CNTR counter leaves TEU and
        /// CNTRTOTAL unchanged, so for example CNTR1 = 2 still reads TEU as 0 until a caller
        /// assigns it.
        /// </summary>
        private int _TEU;
        private string _CNTRTOTAL;
        private string _INPUTBY;
        private string _OP;
        private string _CUSTSERVICE;
        private string _LANE;
        private string _SALE;
        private string _CARRIER;
        private string _FORWARDER;
        private string _CUSTOMSER;
        private string _TRUCKER;
        private string _INVNO;
        private string _CARGOID;
        private string _DCLASS;
        private string _DUNNO;
        private string _REEFERF;
        private string _TEMPID;
        /// <summary>
        /// TEMPSET, TEMPMAX and TEMPMIN are strings, so comparing them without parsing compares
        /// text rather than numbers. For example, string.CompareOrdinal("10", "9") is negative,
        /// because the character '1' sorts before '9'.
        /// </summary>
        private string _TEMPSET;
        private string _TEMPMAX;
        private string _TEMPMIN;
        private string _BSSOURCE;
        private string _BSSOURCEDETAIL;
        private int _CUSTOMSNUM;
        private string _CONTRACTNO;
        /// <summary>
        /// ORDTYPE here and ORDERTYPE further down are separate fields with separate properties.
        /// Writing one never changes the other.
        /// </summary>
        private string _ORDTYPE;
        private string _ORDERNO;
        private string _INSURANCEER;
        private string _INSURANCENO;
        /// <summary>
        /// INAMOUT, KGS and CBM use decimal, which keeps base-10 digits exactly. For example, 0.1m
        /// + 0.2m equals 0.3m, and a stored value reads back with the same digits it was given.
        /// </summary>
        private decimal _INAMOUT;
        private bool _ISVOU;
        private string _VOUNO;
        private string _REMARK;
        /// <summary>
        /// STATUS1 to STATUS5, SERVICE9 and SERVICE10 are plain independent bools. Setting one has
        /// no effect on the string SERVICE field or on any other flag.
        /// </summary>
        private bool _STATUS1;
        private bool _STATUS2;
        private bool _STATUS3;
        private bool _STATUS4;
        private bool _STATUS5;
        private bool _ISFUMIGATION;
        private bool _ISSTORAGE;
        private bool _ISLAND;
        private bool _ISCUSTOMS;
        private bool _ISINSPECTION;
        private bool _ISBOOKING;
        private bool _ISAGENT;
        private bool _ISHBLNO;
        private bool _SERVICE9;
        private bool _SERVICE10;
        private string _DOC;
        private string _PACKINGTYPE;
        private string _WAREHOUSE;
        /// <summary>
        /// CLOSEDOCDATE, INTOPORTDATE, CREATETIME and STLDATE follow the same rule as the other
        /// DateTime fields. Each is DateTime.MinValue until assigned, and nothing here sets
        /// CREATETIME automatically.
        /// </summary>
        private DateTime _CLOSEDOCDATE;
        private DateTime _INTOPORTDATE;
        private string _CORPID;
        private string _SALEDEPT;
        /// <summary>
        /// MBLFRT and BLFRT are separate string fields. Neither property reads or copies the other.
        /// </summary>
        private string _MBLFRT;
        private DateTime _CREATETIME;
        private string _STLNAME;
        private DateTime _STLDATE;
        private string _ORDERTYPE;
        private string _OPERATORCODE;
        private string _OPERATOR;
        private string _OPERATOREMAIL;
        private string _OPERATORTEL;
        private string _OPERATORFAX;
        private string _FINANCIALSTAFFCODE;
        private string _FINANCIALSTAFF;
        private string _FINANCIALSTAFFEMAIL;
        private string _FINANCIALSTAFFTEL;
        private string _FINANCIALSTAFFFAX;
        /// <summary>
        /// GID and DOCGID are plain strings that the constructor never fills. Each stays null until
        /// a caller assigns one, because no identifier is generated here.
        /// </summary>
        private string _GID;
        private string _DOCGID;
        /// <summary>
        /// ISOK and CAUSE are stored independently. Setting ISOK to true does not clear CAUSE, and
        /// setting CAUSE does not change ISOK.
        /// </summary>
        private bool _ISOK;
        private string _CAUSE;
        /// <summary>
        /// Every property from here on has the same two-line form: set stores value into its field
        /// and get returns that field, with no side effects.
        /// </summary>
        public string BSNO
        {
            set { _BSNO = value; }
            get { return _BSNO; }
        }
        public string MASTERNO
        {
            set { _MASTERNO = value; }
            get { return _MASTERNO; }
        }
        public bool BSSTATUS
        {
            set { _BSSTATUS = value; }
            get { return _BSSTATUS; }
        }
        public bool FEESTATUS
        {
            set { _FEESTATUS = value; }
            get { return _FEESTATUS; }
        }
        /// <summary>
        /// Assigning a DateTime keeps its Kind and ticks exactly as passed in. No time-zone
        /// conversion or truncation to the date happens in this setter.
        /// </summary>
        public DateTime BSDATE
        {
            set { _BSDATE = value; }
            get { return _BSDATE; }
        }
        public string ACCDATE
        {
            set { _ACCDATE = value; }
            get { return _ACCDATE; }
        }
        public string MBLNO
        {
            set { _MBLNO = value; }
            get { return _MBLNO; }
        }
        public string HBLNO
        {
            set { _HBLNO = value; }
            get { return _HBLNO; }
        }
        public string CUSTNO
        {
            set { _CUSTNO = value; }
            get { return _CUSTNO; }
        }
        public string TRANSNO
        {
            set { _TRANSNO = value; }
            get { return _TRANSNO; }
        }
        public string CUSTOMERNAME
        {
            set { _CUSTOMERNAME = value; }
            get { return _CUSTOMERNAME; }
        }
        public string BLTYPE
        {
            set { _BLTYPE = value; }
            get { return _BLTYPE; }
        }
        public string SHIPPERID
        {
            set { _SHIPPERID = value; }
            get { return _SHIPPERID; }
        }
        public string CONSIGNEEID
        {
            set { _CONSIGNEEID = value; }
            get { return _CONSIGNEEID; }
        }
        public string NOTIFYPARTYID
        {
            set { _NOTIFYPARTYID = value; }
            get { return _NOTIFYPARTYID; }
        }
        public string SHIPPER
        {
            set { _SHIPPER = value; }
            get { return _SHIPPER; }
        }
        public string CONSIGNEE
        {
            set { _CONSIGNEE = value; }
            get { return _CONSIGNEE; }
        }
        public string NOTIFYPARTY
        {
            set { _NOTIFYPARTY = value; }
            get { return _NOTIFYPARTY; }
        }
        public string AGENTID
        {
            set { _AGENTID = value; }
            get { return _AGENTID; }
        }
        public string AGENT
        {
            set { _AGENT = value; }
            get { return _AGENT; }
        }
        public string YARD
        {
            set { _YARD = value; }
            get { return _YARD; }
        }
        public string VESSEL
        {
            set { _VESSEL = value; }
            get { return _VESSEL; }
        }
        public string VOYNO
        {
            set { _VOYNO = value; }
            get { return _VOYNO; }
        }
        public DateTime ETD
        {
            set { _ETD = value; }
            get { return _ETD; }
        }
        public DateTime CLOSINGDATE
        {
            set { _CLOSINGDATE = value; }
            get { return _CLOSINGDATE; }
        }
        public DateTime ETA
        {
            set { _ETA = value; }
            get { return _ETA; }
        }
        /// <summary>
        /// Any code that maps values to this entity by name must use this exact casing,
        /// PlACERECEIPT, or the value will not land here.
        /// </summary>
        public string PlACERECEIPT
        {
            set { _PlACERECEIPT = value; }
            get { return _PlACERECEIPT; }
        }
        public string PORTLOADID
        {
            set { _PORTLOADID = value; }
            get { return _PORTLOADID; }
        }
        public string PORTLOAD
        {
            set { _PORTLOAD = value; }
            get { return _PORTLOAD; }
        }
        public string PORTDISCHARGEID
        {
            set { _PORTDISCHARGEID = value; }
            get { return _PORTDISCHARGEID; }
        }
        public string PORTDISCHARGE
        {
            set { _PORTDISCHARGE = value; }
            get { return _PORTDISCHARGE; }
        }
        public string PLACEDELIVERYID
        {
            set { _PLACEDELIVERYID = value; }
            get { return _PLACEDELIVERYID; }
        }
        public string PLACEDELIVERY
        {
            set { _PLACEDELIVERY = value; }
            get { return _PLACEDELIVERY; }
        }
        public string DESTINATIONID
        {
            set { _DESTINATIONID = value; }
            get { return _DESTINATIONID; }
        }
        public string DESTINATION
        {
            set { _DESTINATION = value; }
            get { return _DESTINATION; }
        }
        public string NOBILL
        {
            set { _NOBILL = value; }
            get { return _NOBILL; }
        }
        public string ISSUETYPE
        {
            set { _ISSUETYPE = value; }
            get { return _ISSUETYPE; }
        }
        public DateTime ISSUEDATE
        {
            set { _ISSUEDATE = value; }
            get { return _ISSUEDATE; }
        }
        public string ISSUEPLACE
        {
            set { _ISSUEPLACE = value; }
            get { return _ISSUEPLACE; }
        }
        public string BLFRT
        {
            set { _BLFRT = value; }
            get { return _BLFRT; }
        }
        public string PREPARDAT
        {
            set { _PREPARDAT = value; }
            get { return _PREPARDAT; }
        }
        public string PAYABLEAT
        {
            set { _PAYABLEAT = value; }
            get { return _PAYABLEAT; }
        }
        public string SERVICE
        {
            set { _SERVICE = value; }
            get { return _SERVICE; }
        }
        public string MARKS
        {
            set { _MARKS = value; }
            get { return _MARKS; }
        }
        public string CNTRSEALNO
        {
            set { _CNTRSEALNO = value; }
            get { return _CNTRSEALNO; }
        }
        public string NOPKGS
        {
            set { _NOPKGS = value; }
            get { return _NOPKGS; }
        }
        public string DESCRIPTION
        {
            set { _DESCRIPTION = value; }
            get { return _DESCRIPTION; }
        }
        public string GOODSNAME
        {
            set { _GOODSNAME = value; }
            get { return _GOODSNAME; }
        }
        public string GROSSWEIGHT
        {
            set { _GROSSWEIGHT = value; }
            get { return _GROSSWEIGHT; }
        }
        public string MEASUREMENT
        {
            set { _MEASUREMENT = value; }
            get { return _MEASUREMENT; }
        }
        /// <summary>
        /// PKGS is an int, so a count above int.MaxValue cannot be stored. Overflow would happen in
        /// the caller's conversion, not in this setter.
        /// </summary>
        public int PKGS
        {
            set { _PKGS = value; }
            get { return _PKGS; }
        }
        public string KINDPKGS
        {
            set { _KINDPKGS = value; }
            get { return _KINDPKGS; }
        }
        /// <summary>
        /// KGS is stored exactly as given, with any number of decimal places. No rounding is
        /// applied when the value is read back.
        /// </summary>
        public decimal KGS
        {
            set { _KGS = value; }
            get { return _KGS; }
        }
        public decimal CBM
        {
            set { _CBM = value; }
            get { return _CBM; }
        }
        public string TOTALNO
        {
            set { _TOTALNO = value; }
            get { return _TOTALNO; }
        }
        public string CNTRNO
        {
            set { _CNTRNO = value; }
            get { return _CNTRNO; }
        }
        /// <summary>
        /// The CNTR properties each read and write only their own field. Summing them into a total
        /// is left to the caller.
        /// </summary>
        public int CNTR1
        {
            set { _CNTR1 = value; }
            get { return _CNTR1; }
        }
        public int CNTR2
        {
            set { _CNTR2 = value; }
            get { return _CNTR2; }
        }
        public int CNTR3
        {
            set { _CNTR3 = value; }
            get { return _CNTR3; }
        }
        public int CNTR4
        {
            set { _CNTR4 = value; }
            get { return _CNTR4; }
        }
        public int CNTR5
        {
            set { _CNTR5 = value; }
            get { return _CNTR5; }
        }
        public int CNTR6
        {
            set { _CNTR6 = value; }
            get { return _CNTR6; }
        }
        public int CNTR7
        {
            set { _CNTR7 = value; }
            get { return _CNTR7; }
        }
        public int CNTR8
        {
            set { _CNTR8 = value; }
            get { return _CNTR8; }
        }
        public int CNTR9
        {
            set { _CNTR9 = value; }
            get { return _CNTR9; }
        }
        public int CNTR10
        {
            set { _CNTR10 = value; }
            get { return _CNTR10; }
        }
        public int OTCNTR
        {
            set { _OTCNTR = value; }
            get { return _OTCNTR; }
        }
        /// <summary>
        /// TEU can disagree with the CNTR counters, because no setter recalculates it from them.
        /// </summary>
        public int TEU
        {
            set { _TEU = value; }
            get { return _TEU; }
        }
        public string CNTRTOTAL
        {
            set { _CNTRTOTAL = value; }
            get { return _CNTRTOTAL; }
        }
        public string INPUTBY
        {
            set { _INPUTBY = value; }
            get { return _INPUTBY; }
        }
        public string OP
        {
            set { _OP = value; }
            get { return _OP; }
        }
        public string CUSTSERVICE
        {
            set { _CUSTSERVICE = value; }
            get { return _CUSTSERVICE; }
        }
        public string LANE
        {
            set { _LANE = value; }
            get { return _LANE; }
        }
        public string SALE
        {
            set { _SALE = value; }
            get { return _SALE; }
        }
        public string CARRIER
        {
            set { _CARRIER = value; }
            get { return _CARRIER; }
        }
        public string FORWARDER
        {
            set { _FORWARDER = value; }
            get { return _FORWARDER; }
        }
        public string CUSTOMSER
        {
            set { _CUSTOMSER = value; }
            get { return _CUSTOMSER; }
        }
        public string TRUCKER
        {
            set { _TRUCKER = value; }
            get { return _TRUCKER; }
        }
        public string INVNO
        {
            set { _INVNO = value; }
            get { return _INVNO; }
        }
        public string CARGOID
        {
            set { _CARGOID = value; }
            get { return _CARGOID; }
        }
        public string DCLASS
        {
            set { _DCLASS = value; }
            get { return _DCLASS; }
        }
        public string DUNNO
        {
            set { _DUNNO = value; }
            get { return _DUNNO; }
        }
        public string REEFERF
        {
            set { _REEFERF = value; }
            get { return _REEFERF; }
        }
        public string TEMPID
        {
            set { _TEMPID = value; }
            get { return _TEMPID; }
        }
        public string TEMPSET
        {
            set { _TEMPSET = value; }
            get { return _TEMPSET; }
        }
        /// <summary>
        /// The temperature values are kept as the exact strings supplied, including any signs,
        /// spaces or units. Nothing here checks that TEMPMIN is not above TEMPMAX.
        /// </summary>
        public string TEMPMAX
        {
            set { _TEMPMAX = value; }
            get { return _TEMPMAX; }
        }
        public string TEMPMIN
        {
            set { _TEMPMIN = value; }
            get { return _TEMPMIN; }
        }
        public string BSSOURCE
        {
            set { _BSSOURCE = value; }
            get { return _BSSOURCE; }
        }
        public string BSSOURCEDETAIL
        {
            set { _BSSOURCEDETAIL = value; }
            get { return _BSSOURCEDETAIL; }
        }
        /// <summary>
        /// CUSTOMSNUM defaults to 0, which cannot be told apart from an explicit zero.
        /// </summary>
        public int CUSTOMSNUM
        {
            set { _CUSTOMSNUM = value; }
            get { return _CUSTOMSNUM; }
        }
        public string CONTRACTNO
        {
            set { _CONTRACTNO = value; }
            get { return _CONTRACTNO; }
        }
        public string ORDTYPE
        {
            set { _ORDTYPE = value; }
            get { return _ORDTYPE; }
        }
        public string ORDERNO
        {
            set { _ORDERNO = value; }
            get { return _ORDERNO; }
        }
        public string INSURANCEER
        {
            set { _INSURANCEER = value; }
            get { return _INSURANCEER; }
        }
        public string INSURANCENO
        {
            set { _INSURANCENO = value; }
            get { return _INSURANCENO; }
        }
        /// <summary>
        /// INAMOUT defaults to 0m. Any amount, including a negative one, is stored as given.
        /// </summary>
        public decimal INAMOUT
        {
            set { _INAMOUT = value; }
            get { return _INAMOUT; }
        }
        public bool ISVOU
        {
            set { _ISVOU = value; }
            get { return _ISVOU; }
        }
        public string VOUNO
        {
            set { _VOUNO = value; }
            get { return _VOUNO; }
        }
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }
        public bool STATUS1
        {
            set { _STATUS1 = value; }
            get { return _STATUS1; }
        }
        public bool STATUS2
        {
            set { _STATUS2 = value; }
            get { return _STATUS2; }
        }
        public bool STATUS3
        {
            set { _STATUS3 = value; }
            get { return _STATUS3; }
        }
        public bool STATUS4
        {
            set { _STATUS4 = value; }
            get { return _STATUS4; }
        }
        public bool STATUS5
        {
            set { _STATUS5 = value; }
            get { return _STATUS5; }
        }
        public bool ISFUMIGATION
        {
            set { _ISFUMIGATION = value; }
            get { return _ISFUMIGATION; }
        }
        public bool ISSTORAGE
        {
            set { _ISSTORAGE = value; }
            get { return _ISSTORAGE; }
        }
        public bool ISLAND
        {
            set { _ISLAND = value; }
            get { return _ISLAND; }
        }
        public bool ISCUSTOMS
        {
            set { _ISCUSTOMS = value; }
            get { return _ISCUSTOMS; }
        }
        public bool ISINSPECTION
        {
            set { _ISINSPECTION = value; }
            get { return _ISINSPECTION; }
        }
        public bool ISBOOKING
        {
            set { _ISBOOKING = value; }
            get { return _ISBOOKING; }
        }
        public bool ISAGENT
        {
            set { _ISAGENT = value; }
            get { return _ISAGENT; }
        }
        public bool ISHBLNO
        {
            set { _ISHBLNO = value; }
            get { return _ISHBLNO; }
        }
        public bool SERVICE9
        {
            set { _SERVICE9 = value; }
            get { return _SERVICE9; }
        }
        public bool SERVICE10
        {
            set { _SERVICE10 = value; }
            get { return _SERVICE10; }
        }
        public string DOC
        {
            set { _DOC = value; }
            get { return _DOC; }
        }
        public string PACKINGTYPE
        {
            set { _PACKINGTYPE = value; }
            get { return _PACKINGTYPE; }
        }
        public string WAREHOUSE
        {
            set { _WAREHOUSE = value; }
            get { return _WAREHOUSE; }
        }
        public DateTime CLOSEDOCDATE
        {
            set { _CLOSEDOCDATE = value; }
            get { return _CLOSEDOCDATE; }
        }
        public DateTime INTOPORTDATE
        {
            set { _INTOPORTDATE = value; }
            get { return _INTOPORTDATE; }
        }
        public string CORPID
        {
            set { _CORPID = value; }
            get { return _CORPID; }
        }
        public string SALEDEPT
        {
            set { _SALEDEPT = value; }
            get { return _SALEDEPT; }
        }
        public string MBLFRT
        {
            set { _MBLFRT = value; }
            get { return _MBLFRT; }
        }
        /// <summary>
        /// CREATETIME is not stamped when an instance is created. It reads DateTime.MinValue until
        /// a caller sets it.
        /// </summary>
        public DateTime CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }
        public string STLNAME
        {
            set { _STLNAME = value; }
            get { return _STLNAME; }
        }
        public DateTime STLDATE
        {
            set { _STLDATE = value; }
            get { return _STLDATE; }
        }
        public string ORDERTYPE
        {
            set { _ORDERTYPE = value; }
            get { return _ORDERTYPE; }
        }
        public string OPERATORCODE
        {
            set { _OPERATORCODE = value; }
            get { return _OPERATORCODE; }
        }
        public string OPERATOR
        {
            set { _OPERATOR = value; }
            get { return _OPERATOR; }
        }
        public string OPERATOREMAIL
        {
            set { _OPERATOREMAIL = value; }
            get { return _OPERATOREMAIL; }
        }
        public string OPERATORTEL
        {
            set { _OPERATORTEL = value; }
            get { return _OPERATORTEL; }
        }
        public string OPERATORFAX
        {
            set { _OPERATORFAX = value; }
            get { return _OPERATORFAX; }
        }
        public string FINANCIALSTAFFCODE
        {
            set { _FINANCIALSTAFFCODE = value; }
            get { return _FINANCIALSTAFFCODE; }
        }
        public string FINANCIALSTAFF
        {
            set { _FINANCIALSTAFF = value; }
            get { return _FINANCIALSTAFF; }
        }
        public string FINANCIALSTAFFEMAIL
        {
            set { _FINANCIALSTAFFEMAIL = value; }
            get { return _FINANCIALSTAFFEMAIL; }
        }
        public string FINANCIALSTAFFTEL
        {
            set { _FINANCIALSTAFFTEL = value; }
            get { return _FINANCIALSTAFFTEL; }
        }
        public string FINANCIALSTAFFFAX
        {
            set { _FINANCIALSTAFFFAX = value; }
            get { return _FINANCIALSTAFFFAX; }
        }
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }
        public string DOCGID
        {
            set { _DOCGID = value; }
            get { return _DOCGID; }
        }
        /// <summary>
        /// ISOK defaults to false, so a record never marked reads as not OK.
        /// </summary>
        public bool ISOK
        {
            set { _ISOK = value; }
            get { return _ISOK; }
        }
        /// <summary>
        /// CAUSE may be null, empty or any text. No property here depends on its value.
        /// </summary>
        public string CAUSE
        {
            set { _CAUSE = value; }
            get { return _CAUSE; }
        }
        #endregion Model

    }
}

/*
 * Holds one record's values as mutable properties. Each property is backed by a private field that
 * starts with a default: empty strings, zero numbers, false flags, a fresh GUID string for BSNO,
 * and the construction time for BSDATE and CREATETIME. Every getter returns its field and every
 * setter stores the given value unchanged, so no property checks, converts or derives another.
 * Totals such as CNTRTOTAL, TEU or DIFFERENCEKGS therefore hold only what a caller assigns.
 * DateTime fields without an initializer read as DateTime.MinValue until something sets them.
 */
using System;
using System.Web;

namespace CalbeRo.Models
{
    public class TopZenmerioEntity
    {
        /// <summary>
        /// The body is empty on purpose. Field initializers run before any constructor body, so an
        /// instance from new already carries every default below, and object-initializer
        /// assignments made by callers overwrite them afterwards.
        /// </summary>
        public TopZenmerioEntity()
        { }
        /// <summary>
        /// Each instance gets its own value from Guid.NewGuid, formatted by ToString as 32 hex
        /// digits in hyphenated groups. Two freshly built objects practically never share a BSNO.
        /// Code that fills the object from an existing record must assign BSNO, or the generated
        /// value stays in place.
        /// </summary>
        private string _BSNO = Guid.NewGuid().ToString();
        /// <summary>
        /// The setter accepts any string, including null or an empty one. A caller that replaces
        /// the generated key takes over responsibility for its uniqueness.
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// String fields in this class start as "" rather than null, so a fresh instance can be
        /// concatenated or compared without null checks. A caller can still assign null through the
        /// setter, since nothing prevents it.
        /// </summary>
        private string _MASTERNO = "";
        public string MASTERNO
        {
            get { return _MASTERNO; }
            set { _MASTERNO = value; }
        }
        private string _PARENTID = "";
        public string PARENTID
        {
            get { return _PARENTID; }
            set { _PARENTID = value; }
        }
        /// <summary>
        /// False is also the CLR default for bool, so the explicit initializer changes nothing at
        /// runtime. FEESTATUS below follows the same pattern.
        /// </summary>
        private bool _BSSTATUS = false;
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }
        private bool _FEESTATUS = false;
        public bool FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }
        /// <summary>
        /// DateTime.Now is read once, when the instance is built, and gives local time. The value
        /// does not move forward on later reads, so an object kept for a while reports when it was
        /// created, not the current time.
        /// </summary>
        private DateTime _BSDATE = DateTime.Now;
        public DateTime BSDATE
        {
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }
        /// <summary>
        /// Unlike BSDATE, this value is a string, so no parsing or format check happens here.
        /// Whatever text is assigned comes back exactly as it was stored.
        /// </summary>
        private string _ACCDATE = "";
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        private string _MBLNO = "";
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        private string _HBLNO = "";
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }
        private string _CUSTNO = "";
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        private string _CUSTOMERNAME = "";
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        private string _VESSEL = "";
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }
        private string _VOYNO = "";
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }
        /// <summary>
        /// With no initializer, ETD holds default(DateTime), which is DateTime.MinValue, until
        /// assigned. Callers that display or compare it need to treat that value as "not set".
        /// </summary>
        private DateTime _ETD;
        public DateTime ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        private string _PORTLOADID = "";
        public string PORTLOADID
        {
            get { return _PORTLOADID; }
            set { _PORTLOADID = value; }
        }
        private string _PORTLOAD = "";
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        private string _PORTDISCHARGEID = "";
        public string PORTDISCHARGEID
        {
            get { return _PORTDISCHARGEID; }
            set { _PORTDISCHARGEID = value; }
        }
        private string _PORTDISCHARGE = "";
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        private string _GOODSNAME = "";
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        /// <summary>
        /// (decimal)0 is the same value as 0m. Weights start at zero, not at null, so an unset
        /// weight cannot be told apart from a real zero.
        /// </summary>
        private decimal _KGS = (decimal)0;
        public decimal KGS
        {
            get { return _KGS; }
            set { _KGS = value; }
        }
        private string _CNTRNO = "";
        public string CNTRNO
        {
            get { return _CNTRNO; }
            set { _CNTRNO = value; }
        }
        /// <summary>
        /// CNTR1 through CNTR10, OTCNTR and TEU are eleven independent int counters. Nothing here
        /// adds them up or keeps them in step with CNTRTOTAL, so changing one count leaves any
        /// total untouched.
        /// </summary>
        private int _CNTR1 = 0;
        public int CNTR1
        {
            get { return _CNTR1; }
            set { _CNTR1 = value; }
        }
        private int _CNTR2 = 0;
        public int CNTR2
        {
            get { return _CNTR2; }
            set { _CNTR2 = value; }
        }
        private int _CNTR3 = 0;
        public int CNTR3
        {
            get { return _CNTR3; }
            set { _CNTR3 = value; }
        }
        private int _CNTR4 = 0;
        public int CNTR4
        {
            get { return _CNTR4; }
            set { _CNTR4 = value; }
        }
        private int _CNTR5 = 0;
        public int CNTR5
        {
            get { return _CNTR5; }
            set { _CNTR5 = value; }
        }
        private int _CNTR6 = 0;
        public int CNTR6
        {
            get { return _CNTR6; }
            set { _CNTR6 = value; }
        }
        private int _CNTR7 = 0;
        public int CNTR7
        {
            get { return _CNTR7; }
            set { _CNTR7 = value; }
        }
        private int _CNTR8 = 0;
        public int CNTR8
        {
            get { return _CNTR8; }
            set { _CNTR8 = value; }
        }
        private int _CNTR9 = 0;
        public int CNTR9
        {
            get { return _CNTR9; }
            set { _CNTR9 = value; }
        }
        private int _CNTR10 = 0;
        public int CNTR10
        {
            get { return _CNTR10; }
            set { _CNTR10 = value; }
        }
        private int _OTCNTR = 0;
        public int OTCNTR
        {
            get { return _OTCNTR; }
            set { _OTCNTR = value; }
        }
        private int _TEU = 0;
        public int TEU
        {
            get { return _TEU; }
            set { _TEU = value; }
        }
        /// <summary>
        /// CNTRTOTAL is a free-form string, not a computed sum of the CNTR counters. For example,
        /// setting CNTR1 to 2 does not change it from "".
        /// </summary>
        private string _CNTRTOTAL = "";
        public string CNTRTOTAL
        {
            get { return _CNTRTOTAL; }
            set { _CNTRTOTAL = value; }
        }
        private string _INPUTBY = "";
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        private string _OP = "";
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        private string _CUSTSERVICE = "";
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }
        private string _SALE = "";
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        private string _CUSTOMSER = "";
        public string CUSTOMSER
        {
            get { return _CUSTOMSER; }
            set { _CUSTOMSER = value; }
        }
        private string _BSSOURCE = "";
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }
        private string _BSSOURCEDETAIL = "";
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }
        /// <summary>
        /// CORPID is stored only here. Nothing in the class filters or checks other fields against
        /// it.
        /// </summary>
        private string _CORPID = "";
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        private string _SALEDEPT = "";
        public string SALEDEPT
        {
            get { return _SALEDEPT; }
            set { _SALEDEPT = value; }
        }
        private string _CONTRACTNO = "";
        public string CONTRACTNO
        {
            get { return _CONTRACTNO; }
            set { _CONTRACTNO = value; }
        }
        /// <summary>
        /// CREATETIME is evaluated separately from BSDATE. Field initializers run in textual order,
        /// so BSDATE is read first, and the two can differ by the few ticks between the two calls.
        /// </summary>
        private DateTime _CREATETIME = DateTime.Now;
        public DateTime CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        private string _ORDERTYPE = "";
        public string ORDERTYPE
        {
            get { return _ORDERTYPE; }
            set { _ORDERTYPE = value; }
        }
        private string _COUNTRYOFORIGIN = "";
        public string COUNTRYOFORIGIN
        {
            get { return _COUNTRYOFORIGIN; }
            set { _COUNTRYOFORIGIN = value; }
        }

        /// <summary>
        /// NUMBERPLATE and BALES are strings, while NETWEIGHT below is decimal. Arithmetic on BALES
        /// needs parsing by the caller.
        /// </summary>
        private string _NUMBERPLATE = "";
        public string NUMBERPLATE
        {
            get { return _NUMBERPLATE; }
            set { _NUMBERPLATE = value; }
        }
        private string _BALES = "";
        public string BALES
        {
            get { return _BALES; }
            set { _BALES = value; }
        }
        private decimal _NETWEIGHT = (decimal)0;
        public decimal NETWEIGHT
        {
            get { return _NETWEIGHT; }
            set { _NETWEIGHT = value; }
        }
        private string _CUSTOMNO = "";
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        /// <summary>
        /// CUSTOMDATE and INSPECTIONDATE have no initializer, so both read as DateTime.MinValue
        /// until a caller assigns them.
        /// </summary>
        private DateTime _CUSTOMDATE;
        public DateTime CUSTOMDATE
        {
            get { return _CUSTOMDATE; }
            set { _CUSTOMDATE = value; }
        }
        private string _INSPECTION = "";
        public string INSPECTION
        {
            get { return _INSPECTION; }
            set { _INSPECTION = value; }
        }
        private string _INSPECTIONNO = "";
        public string INSPECTIONNO
        {
            get { return _INSPECTIONNO; }
            set { _INSPECTIONNO = value; }
        }
        private DateTime _INSPECTIONDATE;
        public DateTime INSPECTIONDATE
        {
            get { return _INSPECTIONDATE; }
            set { _INSPECTIONDATE = value; }
        }
        /// <summary>
        /// From here the backing fields use lower-case names such as _fbp and _bmddate. They behave
        /// exactly like the upper-case ones and stay private, so access goes through FBP, BMDDATE
        /// and the other properties.
        /// </summary>
        private int _fbp = 0;
        public int FBP
        {
            get { return _fbp; }
            set { _fbp = value; }
        }
        private DateTime _bmddate;
        public DateTime BMDDATE
        {
            get { return _bmddate; }
            set { _bmddate = value; }
        }
        private DateTime _mdtdate;
        public DateTime MDTDATE
        {
            get { return _mdtdate; }
            set { _mdtdate = value; }
        }
        private string _unitofweight = "";
        public string UNITOFWEIGHT
        {
            get { return _unitofweight; }
            set { _unitofweight = value; }
        }
        private int _PKGS = 0;
        public int PKGS
        {
            get { return _PKGS; }
            set { _PKGS = value; }
        }
        private bool _ISVOU = false;
        public bool ISVOU
        {
            get { return _ISVOU; }
            set { _ISVOU = value; }
        }
        private string _VOUNO = "";
        public string VOUNO
        {
            get { return _VOUNO; }
            set { _VOUNO = value; }
        }
        /// <summary>
        /// The int literal 0 converts implicitly to decimal. The result equals (decimal)0 used
        /// elsewhere.
        /// </summary>
        private decimal _MT = 0;
        public decimal MT
        {
            get { return _MT; }
            set { _MT = value; }
        }
        private string _KINDPKGS = "";
        public string KINDPKGS
        {
            get { return _KINDPKGS; }
            set { _KINDPKGS = value; }
        }
        private string _TRADINGAGENCY = "";
        public string TRADINGAGENCY
        {
            get { return _TRADINGAGENCY; }
            set { _TRADINGAGENCY = value; }
        }
        private string _GOODSTYPENAME = "";
        public string GOODSTYPENAME
        {
            get { return _GOODSTYPENAME; }
            set { _GOODSTYPENAME = value; }
        }
        private string _TRADETYPE = "";
        public string TRADETYPE
        {
            get { return _TRADETYPE; }
            set { _TRADETYPE = value; }
        }

        private string _REMARK = "";
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _yard = "";
        public string YARD
        {
            get { return _yard; }
            set { _yard = value; }
        }
        private string _grade = "";
        public string GRADE
        {
            get { return _grade; }
            set { _grade = value; }
        }
        /// <summary>
        /// NOR starts as DateTime.MinValue like the other uninitialized dates.
        /// </summary>
        private DateTime _nor;
        public DateTime NOR
        {
            get { return _nor; }
            set { _nor = value; }
        }
        private string _storagename = "";
        public string STORAGENAME
        {
            get { return _storagename; }
            set { _storagename = value; }
        }
        /// <summary>
        /// The default is false. The flag is a plain stored value and triggers nothing when set.
        /// </summary>
        private bool _isforcedtodespatch = false;
        public bool ISFORCEDTODESPATCH
        {
            get { return _isforcedtodespatch; }
            set { _isforcedtodespatch = value; }
        }
        /// <summary>
        /// BSKGS, ACTUALKGS, DRAFTKGS, WHARFSKGS, WMSINKGS and WMSOUTKGS are separate decimals
        /// starting at zero. None is derived from another.
        /// </summary>
        private decimal _bskgs = (decimal)0;
        public decimal BSKGS
        {
            get { return _bskgs; }
            set { _bskgs = value; }
        }
        private decimal _actualkgs = (decimal)0;
        public decimal ACTUALKGS
        {
            get { return _actualkgs; }
            set { _actualkgs = value; }
        }
        private decimal _draftkgs = (decimal)0;
        public decimal DRAFTKGS
        {
            get { return _draftkgs; }
            set { _draftkgs = value; }
        }
        private decimal _wharfskgs = (decimal)0;
        public decimal WHARFSKGS
        {
            get { return _wharfskgs; }
            set { _wharfskgs = value; }
        }
        private decimal _wmsinkgs = (decimal)0;
        public decimal WMSINKGS
        {
            get { return _wmsinkgs; }
            set { _wmsinkgs = value; }
        }
        private decimal _wmsoutkgs = (decimal)0;
        public decimal WMSOUTKGS
        {
            get { return _wmsoutkgs; }
            set { _wmsoutkgs = value; }
        }
        /// <summary>
        /// DIFFERENCEKGS is stored, not calculated. If ACTUALKGS is 1000 and BSKGS is 980, it still
        /// reads 0 until a caller assigns 20 or whatever difference it uses.
        /// </summary>
        private decimal _differencekgs = (decimal)0;
        public decimal DIFFERENCEKGS
        {
            get { return _differencekgs; }
            set { _differencekgs = value; }
        }
        /// <summary>
        /// WATERCONTENT and WATERDENSITY are strings, so any numeric comparison needs the caller to
        /// parse them first.
        /// </summary>
        private string _watercontent = "";
        public string WATERCONTENT
        {
            get { return _watercontent; }
            set { _watercontent = value; }
        }
        private string _waterdensity = "";
        public string WATERDENSITY
        {
            get { return _waterdensity; }
            set { _waterdensity = value; }
        }
        private string _BLTYPE = "";
        public string BLTYPE
        {
            get { return _BLTYPE; }
            set { _BLTYPE = value; }
        }
        private string _BSTYPE = "";
        public string BSTYPE
        {
            get { return _BSTYPE; }
            set { _BSTYPE = value; }
        }
        /// <summary>
        /// CBM is a decimal starting at zero and independent of the weight fields.
        /// </summary>
        private decimal _CBM = (decimal)0;
        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }
       
        /// <summary>
        /// IMPORTVALUE and UNITPRICE are independent; no product of UNITPRICE and a quantity is
        /// computed here. CURRENCY below is a plain string, and no conversion between currencies
        /// happens in this class.
        /// </summary>
        private decimal _importvalue = (decimal)0;
        public decimal IMPORTVALUE
        {
            get { return _importvalue; }
            set { _importvalue = value; }
        }
        private decimal _unitprice = (decimal)0;
        public decimal UNITPRICE
        {
            get { return _unitprice; }
            set { _unitprice = value; }
        }
        private string _currency = "";
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }
        /// <summary>
        /// Unlike CREATETIME, UPDATETIME has no initializer. It reads as DateTime.MinValue until
        /// set, and assigning other properties does not refresh it.
        /// </summary>
        private DateTime _updatetime;
        public DateTime UPDATETIME
        {
            get { return _updatetime; }
            set { _updatetime = value; }
        }
        /// <summary>
        /// This date also starts at DateTime.MinValue. Code that binds it by name must use the
        /// property name exactly as declared.
        /// </summary>
        private DateTime _TARRIFSPAIEDTIEM;
        public DateTime TARRIFSPAIEDTIEM
        {
            get { return _TARRIFSPAIEDTIEM; }
            set { _TARRIFSPAIEDTIEM = value; }
        }
       
        private string _APPROVENO = "";
        public string APPROVENO
        {
            get { return _APPROVENO; }
            set { _APPROVENO = value; }
        }
        private string _SHOWNAME = "";
        public string SHOWNAME
        {
            get { return _SHOWNAME; }
            set { _SHOWNAME = value; }
        }
        private string _TEL = "";
        public string TEL
        {
            get { return _TEL; }
            set { _TEL = value; }
        }
        private string _FAX = "";
        public string FAX
        {
            get { return _FAX; }
            set { _FAX = value; }
        }
        private string _EMAIL = "";
        public string EMAIL
        {
            get { return _EMAIL; }
            set { _EMAIL = value; }
        }
        /// <summary>
        /// LEVELS starts at zero and accepts any int, including negatives.
        /// </summary>
        private int _LEVELS = 0;
        public int LEVELS
        {
            get { return _LEVELS; }
            set { _LEVELS = value; }
        }
          private string _CARRIER = "";
        public string CARRIER
        {
            get { return _CARRIER; }
            set { _CARRIER = value; }
        }
          private string _TRUCKER = "";
        public string TRUCKER
        {
            get { return _TRUCKER; }
            set { _TRUCKER = value; }
        }
        /// <summary>
        /// WMSTYPE is a plain string with no link to the weight fields above.
        /// </summary>
        private string _WMSTYPE = "";
        public string WMSTYPE
        {
            get { return _WMSTYPE; }
            set { _WMSTYPE = value; }
        }
    }
}

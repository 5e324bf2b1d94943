/*
 * Carries one record of text values, DateTime values, two bool flags and a large set of decimal
 * amounts, exposed through read-write properties that each pass straight through to one private
 * field. Nothing is computed, validated or cross-checked on get or set, so related amounts such as
 * a D_ value and its PROFIT counterpart can disagree. The decimal members repeat one layout per
 * suffix (20GP, 40GP, 40HQ, 45HQ, 40RH, 40NOR, 20RS): numbered values 0 to 3, PROFIT values, and
 * OF, BAF, CAF, PSS, GRI, INLAND, ISPS, SZ and AG components. The empty constructor leaves strings
 * null, decimals 0, bools false and dates at DateTime.MinValue.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// [dbo.CRM_PRICE_CARRIER字段]数据实体类
    /// </summary>
    public class CrmPriceCarrierEntity
    {

        /// <summary>
        /// _GID is a plain string with no format or uniqueness check; an instance made by the
        /// constructor holds null here until a caller assigns it.
        /// </summary>
        private string _GID;

        /// <summary>
        /// _LOCKFLAG is read only by its own getter; no setter in the class consults it, so a true
        /// value does not stop any other field from being changed.
        /// </summary>
        private bool _LOCKFLAG;

        /// <summary>
        /// _PODLOAD, _PORTDISCHARGE and _DESTINATION are separate free-text strings; nothing here
        /// checks that they differ from each other or are filled in together.
        /// </summary>
        private string _PODLOAD;

        private string _PORTDISCHARGE;

        private string _DESTINATION;

        private string _CARRIER;

        private string _FORWARDER;

        /// <summary>
        /// _ETD is a string rather than a DateTime, so any value, including an empty or oddly
        /// formatted one, is stored unchanged and any parsing is left to whoever reads it.
        /// </summary>
        private string _ETD;

        /// <summary>
        /// _TT is also a string, not a number, so a value such as an empty string is kept as it is
        /// and no arithmetic on it happens in this class.
        /// </summary>
        private string _TT;

        private string _VIA;

        /// <summary>
        /// _VIA and _PIRICEVIAPORT are independent strings; setting one neither clears nor fills
        /// the other.
        /// </summary>
        private string _PIRICEVIAPORT;

        private string _POC;

        private string _SVC;

        private string _LANE;

        private string _CARRIERLANE;

        private string _OWS;

        /// <summary>
        /// _VALIDDATE and _EFFECTIVEDATE are non-nullable DateTime values, so an unset date reads
        /// as DateTime.MinValue and cannot be told apart from one deliberately set to that value;
        /// no code checks their order.
        /// </summary>
        private System.DateTime _VALIDDATE;

        private System.DateTime _EFFECTIVEDATE;

        private string _INPUTBY;

        /// <summary>
        /// _INPUTTIME and _MODIFYTIME are not stamped automatically: the constructor is empty and
        /// no setter writes them, so they stay at DateTime.MinValue until a caller assigns them.
        /// </summary>
        private System.DateTime _INPUTTIME;

        private System.DateTime _MODIFYTIME;

        /// <summary>
        /// _COMMODITY through _CYCLSG are free-text strings stored as given; none is parsed or tied
        /// to any other field.
        /// </summary>
        private string _COMMODITY;

        private string _SC;

        private string _NAMEAC;

        private string _SICUT;

        private string _CUSCLSG;

        private string _CYCLSG;

        /// <summary>
        /// The four _20GP fields are numbered 0 to 3; the 40GP, 40HQ and 45HQ blocks below repeat
        /// the same four-slot shape, each a decimal that starts at 0.
        /// </summary>
        private decimal _20GP0;

        private decimal _20GP1;

        private decimal _20GP2;

        private decimal _20GP3;

        /// <summary>
        /// The 40GP slots have the same shape as the 20GP ones, but no code links a 20GP slot to
        /// the 40GP slot with the same number.
        /// </summary>
        private decimal _40GP0;

        private decimal _40GP1;

        private decimal _40GP2;

        private decimal _40GP3;

        private decimal _40HQ0;

        private decimal _40HQ1;

        private decimal _40HQ2;

        private decimal _40HQ3;

        private decimal _45HQ0;

        private decimal _45HQ1;

        private decimal _45HQ2;

        private decimal _45HQ3;

        /// <summary>
        /// _MODIFIEDUSER is not set by any other setter, so changing a value elsewhere leaves it as
        /// it was.
        /// </summary>
        private string _MODIFIEDUSER;

        /// <summary>
        /// _ISISSUE is a bool that starts false; like _LOCKFLAG it is read only through its own
        /// property.
        /// </summary>
        private bool _ISISSUE;

        /// <summary>
        /// For 20GP, 40GP, 40HQ and 45HQ only slot 1 has a PROFIT field, while the 40RH, 40NOR and
        /// 20RS blocks further down have PROFIT fields for slots 1, 2 and 3.
        /// </summary>
        private decimal _PROFIT20GP1;

        private decimal _PROFIT40GP1;

        private decimal _PROFIT40HQ1;

        private decimal _PROFIT45HQ1;


        /// <summary>
        /// The component fields start here, nine per suffix in the order OF, BAF, CAF, PSS, GRI,
        /// INLAND, ISPS, SZ, AG; for 20GP to 45HQ they sit apart from their numbered slots, while
        /// the later suffixes keep slots and components together.
        /// </summary>
        private decimal _OF20GP;

        private decimal _BAF20GP;


        private decimal _CAF20GP;


        private decimal _PSS20GP;

        private decimal _GRI20GP;

        private decimal _INLAND20GP;


        private decimal _ISPS20GP;


        private decimal _SZ20GP;


        private decimal _AG20GP;


        /// <summary>
        /// The 40GP component set uses the same nine names in the same order as the 20GP set.
        /// </summary>
        private decimal _OF40GP;


        private decimal _BAF40GP;


        private decimal _CAF40GP;


        private decimal _PSS40GP;


        private decimal _GRI40GP;


        private decimal _INLAND40GP;


        private decimal _ISPS40GP;


        private decimal _SZ40GP;


        private decimal _AG40GP;


        /// <summary>
        /// In the 40HQ component set, as in the others, nothing sums the components into the
        /// numbered slots or checks the two against each other.
        /// </summary>
        private decimal _OF40HQ;


        private decimal _BAF40HQ;


        private decimal _CAF40HQ;


        private decimal _PSS40HQ;


        private decimal _GRI40HQ;


        private decimal _INLAND40HQ;


        private decimal _ISPS40HQ;


        private decimal _SZ40HQ;


        private decimal _AG40HQ;


        /// <summary>
        /// The 45HQ component set is the last block of upper-case fields.
        /// </summary>
        private decimal _OF45HQ;


        private decimal _BAF45HQ;


        private decimal _CAF45HQ;


        private decimal _PSS45HQ;


        private decimal _GRI45HQ;


        private decimal _INLAND45HQ;


        private decimal _ISPS45HQ;


        private decimal _SZ45HQ;


        private decimal _AG45HQ;


        /// <summary>
        /// _REMARK and _REMARK2 are separate strings; writing one leaves the other untouched.
        /// </summary>
        private string _REMARK;


        /// <summary>
        /// _CARRIERCN is a string of its own and is never derived from _CARRIER.
        /// </summary>
        private string _CARRIERCN;


        /// <summary>
        /// _BOOKINGFEE, _CTNFEE, _THCFEE and _FILEFEE are strings, unlike the decimal components
        /// above, so text such as an empty value is kept and any arithmetic needs a parse first.
        /// </summary>
        private string _BOOKINGFEE;


        private string _CTNFEE;


        private string _THCFEE;


        private string _FILEFEE;


        /// <summary>
        /// _LCLCOST and _LCLPRICE are strings as well; nothing here compares them or derives one
        /// from the other.
        /// </summary>
        private string _LCLCOST;


        private string _LCLPRICE;


        private string _CISF;


        private string _REMARK2;

        /// <summary>
        /// _TYPE and _CORPID are unchecked strings; any value, null included, is accepted.
        /// </summary>
        private string _TYPE;

        private string _CORPID;

        /// <summary>
        /// From here on the fields use lower-case names while their properties are upper case, for
        /// example _40rh0 behind D_40RH0, so a case-sensitive search by one spelling misses the
        /// other.
        /// </summary>
        private decimal _40rh0;
        private decimal _40rh1;
        private decimal _40rh2;
        private decimal _40rh3;
        /// <summary>
        /// 40RH has three PROFIT fields, for slots 1 to 3, unlike the single PROFIT field of each
        /// 20GP to 45HQ block.
        /// </summary>
        private decimal _profit40rh1;
        private decimal _profit40rh2;
        private decimal _profit40rh3;
        private decimal _of40rh;

        /// <summary>
        /// The 40RH components follow the same nine-name order as the earlier sets, declared in two
        /// groups of four and five.
        /// </summary>
        private decimal _baf40rh;
        private decimal _caf40rh;
        private decimal _pss40rh;
        private decimal _gri40rh;

        private decimal _inland40rh;
        private decimal _isps40rh;
        private decimal _sz40rh;
        private decimal _ag40rh;

        /// <summary>
        /// The 40NOR block repeats the 40RH layout: four numbered slots, three PROFIT fields and
        /// nine components.
        /// </summary>
        private decimal _40nor0;
        private decimal _40nor1;
        private decimal _40nor2;
        private decimal _40nor3;
        private decimal _profit40nor1;
        private decimal _profit40nor2;
        private decimal _profit40nor3;
        private decimal _of40nor;

        private decimal _baf40nor;
        private decimal _caf40nor;
        private decimal _pss40nor;
        private decimal _gri40nor;

        private decimal _inland40nor;
        private decimal _isps40nor;
        private decimal _sz40nor;
        private decimal _ag40nor;

        /// <summary>
        /// The 20RS block repeats the same layout once more and is the last group of fields.
        /// </summary>
        private decimal _20rs0;
        private decimal _20rs1;
        private decimal _20rs2;
        private decimal _20rs3;
        private decimal _profit20rs1;
        private decimal _profit20rs2;
        private decimal _profit20rs3;
        private decimal _of20rs;

        private decimal _baf20rs;
        private decimal _caf20rs;
        private decimal _pss20rs;
        private decimal _gri20rs;

        private decimal _inland20rs;
        private decimal _isps20rs;
        private decimal _sz20rs;
        private decimal _ag20rs;



        /// <summary>
        /// The constructor assigns nothing, so every field keeps the default of its type until a
        /// setter runs.
        /// </summary>
        public CrmPriceCarrierEntity()
        { }

        /// <summary>
        /// Every property below has a getter that returns its field and a setter that stores the
        /// value as given, with no trimming, rounding, range or null check.
        /// </summary>
        public string GID
        {
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        }

        /// <summary>
        /// Reading or writing LOCKFLAG has no effect on any other property.
        /// </summary>
        public bool LOCKFLAG
        {
            get
            {
                return _LOCKFLAG;
            }
            set
            {
                _LOCKFLAG = value;
            }
        }

        public string PODLOAD
        {
            get
            {
                return _PODLOAD;
            }
            set
            {
                _PODLOAD = value;
            }
        }

        public string PORTDISCHARGE
        {
            get
            {
                return _PORTDISCHARGE;
            }
            set
            {
                _PORTDISCHARGE = value;
            }
        }

        public string DESTINATION
        {
            get
            {
                return _DESTINATION;
            }
            set
            {
                _DESTINATION = value;
            }
        }

        public string CARRIER
        {
            get
            {
                return _CARRIER;
            }
            set
            {
                _CARRIER = value;
            }
        }

        public string FORWARDER
        {
            get
            {
                return _FORWARDER;
            }
            set
            {
                _FORWARDER = value;
            }
        }

        /// <summary>
        /// ETD returns exactly the string stored, so any date formatting is done by whatever reads
        /// it.
        /// </summary>
        public string ETD
        {
            get
            {
                return _ETD;
            }
            set
            {
                _ETD = value;
            }
        }

        public string TT
        {
            get
            {
                return _TT;
            }
            set
            {
                _TT = value;
            }
        }

        public string VIA
        {
            get
            {
                return _VIA;
            }
            set
            {
                _VIA = value;
            }
        }

        public string PIRICEVIAPORT
        {
            get
            {
                return _PIRICEVIAPORT;
            }
            set
            {
                _PIRICEVIAPORT = value;
            }
        }

        public string POC
        {
            get
            {
                return _POC;
            }
            set
            {
                _POC = value;
            }
        }

        public string SVC
        {
            get
            {
                return _SVC;
            }
            set
            {
                _SVC = value;
            }
        }

        public string LANE
        {
            get
            {
                return _LANE;
            }
            set
            {
                _LANE = value;
            }
        }

        public string CARRIERLANE
        {
            get
            {
                return _CARRIERLANE;
            }
            set
            {
                _CARRIERLANE = value;
            }
        }

        public string OWS
        {
            get
            {
                return _OWS;
            }
            set
            {
                _OWS = value;
            }
        }

        /// <summary>
        /// VALIDDATE returns DateTime.MinValue on an instance where it was never set.
        /// </summary>
        public System.DateTime VALIDDATE
        {
            get
            {
                return _VALIDDATE;
            }
            set
            {
                _VALIDDATE = value;
            }
        }

        /// <summary>
        /// The setter accepts an EFFECTIVEDATE later than VALIDDATE; no pair of dates is rejected.
        /// </summary>
        public System.DateTime EFFECTIVEDATE
        {
            get
            {
                return _EFFECTIVEDATE;
            }
            set
            {
                _EFFECTIVEDATE = value;
            }
        }

        public string INPUTBY
        {
            get
            {
                return _INPUTBY;
            }
            set
            {
                _INPUTBY = value;
            }
        }

        /// <summary>
        /// INPUTTIME is not filled in by the constructor or by any other setter.
        /// </summary>
        public System.DateTime INPUTTIME
        {
            get
            {
                return _INPUTTIME;
            }
            set
            {
                _INPUTTIME = value;
            }
        }

        /// <summary>
        /// MODIFYTIME changes only when this setter is called; updating another property does not
        /// touch it.
        /// </summary>
        public System.DateTime MODIFYTIME
        {
            get
            {
                return _MODIFYTIME;
            }
            set
            {
                _MODIFYTIME = value;
            }
        }

        public string COMMODITY
        {
            get
            {
                return _COMMODITY;
            }
            set
            {
                _COMMODITY = value;
            }
        }

        public string SC
        {
            get
            {
                return _SC;
            }
            set
            {
                _SC = value;
            }
        }

        public string NAMEAC
        {
            get
            {
                return _NAMEAC;
            }
            set
            {
                _NAMEAC = value;
            }
        }

        public string SICUT
        {
            get
            {
                return _SICUT;
            }
            set
            {
                _SICUT = value;
            }
        }

        public string CUSCLSG
        {
            get
            {
                return _CUSCLSG;
            }
            set
            {
                _CUSCLSG = value;
            }
        }

        public string CYCLSG
        {
            get
            {
                return _CYCLSG;
            }
            set
            {
                _CYCLSG = value;
            }
        }

        /// <summary>
        /// C# identifiers cannot start with a digit, so the property takes a D_ prefix while its
        /// field keeps the digit after the underscore; the same holds for every D_ property.
        /// </summary>
        public decimal D_20GP0
        {
            get
            {
                return _20GP0;
            }
            set
            {
                _20GP0 = value;
            }
        }

        /// <summary>
        /// D_20GP1 and PROFIT20GP1 are independent: setting D_20GP1 to 100 leaves PROFIT20GP1 at
        /// whatever it held, 0 on a new instance.
        /// </summary>
        public decimal D_20GP1
        {
            get
            {
                return _20GP1;
            }
            set
            {
                _20GP1 = value;
            }
        }

        public decimal D_20GP2
        {
            get
            {
                return _20GP2;
            }
            set
            {
                _20GP2 = value;
            }
        }

        public decimal D_20GP3
        {
            get
            {
                return _20GP3;
            }
            set
            {
                _20GP3 = value;
            }
        }

        public decimal D_40GP0
        {
            get
            {
                return _40GP0;
            }
            set
            {
                _40GP0 = value;
            }
        }

        public decimal D_40GP1
        {
            get
            {
                return _40GP1;
            }
            set
            {
                _40GP1 = value;
            }
        }

        public decimal D_40GP2
        {
            get
            {
                return _40GP2;
            }
            set
            {
                _40GP2 = value;
            }
        }

        public decimal D_40GP3
        {
            get
            {
                return _40GP3;
            }
            set
            {
                _40GP3 = value;
            }
        }

        public decimal D_40HQ0
        {
            get
            {
                return _40HQ0;
            }
            set
            {
                _40HQ0 = value;
            }
        }

        public decimal D_40HQ1
        {
            get
            {
                return _40HQ1;
            }
            set
            {
                _40HQ1 = value;
            }
        }

        public decimal D_40HQ2
        {
            get
            {
                return _40HQ2;
            }
            set
            {
                _40HQ2 = value;
            }
        }

        public decimal D_40HQ3
        {
            get
            {
                return _40HQ3;
            }
            set
            {
                _40HQ3 = value;
            }
        }

        public decimal D_45HQ0
        {
            get
            {
                return _45HQ0;
            }
            set
            {
                _45HQ0 = value;
            }
        }

        public decimal D_45HQ1
        {
            get
            {
                return _45HQ1;
            }
            set
            {
                _45HQ1 = value;
            }
        }

        public decimal D_45HQ2
        {
            get
            {
                return _45HQ2;
            }
            set
            {
                _45HQ2 = value;
            }
        }

        public decimal D_45HQ3
        {
            get
            {
                return _45HQ3;
            }
            set
            {
                _45HQ3 = value;
            }
        }

        /// <summary>
        /// MODIFIEDUSER stores whatever string it is given, null included.
        /// </summary>
        public string MODIFIEDUSER
        {
            get
            {
                return _MODIFIEDUSER;
            }
            set
            {
                _MODIFIEDUSER = value;
            }
        }

        /// <summary>
        /// ISISSUE is false on a new instance and is not linked to LOCKFLAG in any way.
        /// </summary>
        public bool ISISSUE
        {
            get
            {
                return _ISISSUE;
            }
            set
            {
                _ISISSUE = value;
            }
        }

        /// <summary>
        /// PROFIT20GP1 is stored, not computed: with D_20GP1 at 500 and D_20GP0 at 450 it still
        /// reads 0 until a caller assigns it.
        /// </summary>
        public decimal PROFIT20GP1
        {
            get
            {
                return _PROFIT20GP1;
            }
            set
            {
                _PROFIT20GP1 = value;
            }
        }

        public decimal PROFIT40GP1
        {
            get
            {
                return _PROFIT40GP1;
            }
            set
            {
                _PROFIT40GP1 = value;
            }
        }

        public decimal PROFIT40HQ1
        {
            get
            {
                return _PROFIT40HQ1;
            }
            set
            {
                _PROFIT40HQ1 = value;
            }
        }

        public decimal PROFIT45HQ1
        {
            get
            {
                return _PROFIT45HQ1;
            }
            set
            {
                _PROFIT45HQ1 = value;
            }
        }

        /// <summary>
        /// OF20GP starts the 20GP component properties; no total of the nine is kept, so OF20GP at
        /// 300 and BAF20GP at 50 produce no stored 350 anywhere.
        /// </summary>
        public decimal OF20GP
        {
            get
            {
                return _OF20GP;
            }
            set
            {
                _OF20GP = value;
            }
        }

        public decimal BAF20GP
        {
            get
            {
                return _BAF20GP;
            }
            set
            {
                _BAF20GP = value;
            }
        }

        public decimal CAF20GP
        {
            get
            {
                return _CAF20GP;
            }
            set
            {
                _CAF20GP = value;
            }
        }

        public decimal PSS20GP
        {
            get
            {
                return _PSS20GP;
            }
            set
            {
                _PSS20GP = value;
            }
        }

        public decimal GRI20GP
        {
            get
            {
                return _GRI20GP;
            }
            set
            {
                _GRI20GP = value;
            }
        }

        public decimal INLAND20GP
        {
            get
            {
                return _INLAND20GP;
            }
            set
            {
                _INLAND20GP = value;
            }
        }

        public decimal ISPS20GP
        {
            get
            {
                return _ISPS20GP;
            }
            set
            {
                _ISPS20GP = value;
            }
        }

        public decimal SZ20GP
        {
            get
            {
                return _SZ20GP;
            }
            set
            {
                _SZ20GP = value;
            }
        }

        public decimal AG20GP
        {
            get
            {
                return _AG20GP;
            }
            set
            {
                _AG20GP = value;
            }
        }

        /// <summary>
        /// The 40GP component properties mirror the 20GP ones name for name.
        /// </summary>
        public decimal OF40GP
        {
            get
            {
                return _OF40GP;
            }
            set
            {
                _OF40GP = value;
            }
        }

        public decimal BAF40GP
        {
            get
            {
                return _BAF40GP;
            }
            set
            {
                _BAF40GP = value;
            }
        }

        public decimal CAF40GP
        {
            get
            {
                return _CAF40GP;
            }
            set
            {
                _CAF40GP = value;
            }
        }

        public decimal PSS40GP
        {
            get
            {
                return _PSS40GP;
            }
            set
            {
                _PSS40GP = value;
            }
        }

        public decimal GRI40GP
        {
            get
            {
                return _GRI40GP;
            }
            set
            {
                _GRI40GP = value;
            }
        }

        public decimal INLAND40GP
        {
            get
            {
                return _INLAND40GP;
            }
            set
            {
                _INLAND40GP = value;
            }
        }

        public decimal ISPS40GP
        {
            get
            {
                return _ISPS40GP;
            }
            set
            {
                _ISPS40GP = value;
            }
        }

        public decimal SZ40GP
        {
            get
            {
                return _SZ40GP;
            }
            set
            {
                _SZ40GP = value;
            }
        }

        public decimal AG40GP
        {
            get
            {
                return _AG40GP;
            }
            set
            {
                _AG40GP = value;
            }
        }

        /// <summary>
        /// The 40HQ component properties follow the same nine-name order.
        /// </summary>
        public decimal OF40HQ
        {
            get
            {
                return _OF40HQ;
            }
            set
            {
                _OF40HQ = value;
            }
        }

        public decimal BAF40HQ
        {
            get
            {
                return _BAF40HQ;
            }
            set
            {
                _BAF40HQ = value;
            }
        }

        public decimal CAF40HQ
        {
            get
            {
                return _CAF40HQ;
            }
            set
            {
                _CAF40HQ = value;
            }
        }

        public decimal PSS40HQ
        {
            get
            {
                return _PSS40HQ;
            }
            set
            {
                _PSS40HQ = value;
            }
        }

        public decimal GRI40HQ
        {
            get
            {
                return _GRI40HQ;
            }
            set
            {
                _GRI40HQ = value;
            }
        }

        public decimal INLAND40HQ
        {
            get
            {
                return _INLAND40HQ;
            }
            set
            {
                _INLAND40HQ = value;
            }
        }

        public decimal ISPS40HQ
        {
            get
            {
                return _ISPS40HQ;
            }
            set
            {
                _ISPS40HQ = value;
            }
        }

        public decimal SZ40HQ
        {
            get
            {
                return _SZ40HQ;
            }
            set
            {
                _SZ40HQ = value;
            }
        }

        public decimal AG40HQ
        {
            get
            {
                return _AG40HQ;
            }
            set
            {
                _AG40HQ = value;
            }
        }

        /// <summary>
        /// The 45HQ component properties close the upper-case groups.
        /// </summary>
        public decimal OF45HQ
        {
            get
            {
                return _OF45HQ;
            }
            set
            {
                _OF45HQ = value;
            }
        }

        public decimal BAF45HQ
        {
            get
            {
                return _BAF45HQ;
            }
            set
            {
                _BAF45HQ = value;
            }
        }

        public decimal CAF45HQ
        {
            get
            {
                return _CAF45HQ;
            }
            set
            {
                _CAF45HQ = value;
            }
        }

        public decimal PSS45HQ
        {
            get
            {
                return _PSS45HQ;
            }
            set
            {
                _PSS45HQ = value;
            }
        }

        public decimal GRI45HQ
        {
            get
            {
                return _GRI45HQ;
            }
            set
            {
                _GRI45HQ = value;
            }
        }

        public decimal INLAND45HQ
        {
            get
            {
                return _INLAND45HQ;
            }
            set
            {
                _INLAND45HQ = value;
            }
        }

        public decimal ISPS45HQ
        {
            get
            {
                return _ISPS45HQ;
            }
            set
            {
                _ISPS45HQ = value;
            }
        }

        public decimal SZ45HQ
        {
            get
            {
                return _SZ45HQ;
            }
            set
            {
                _SZ45HQ = value;
            }
        }

        public decimal AG45HQ
        {
            get
            {
                return _AG45HQ;
            }
            set
            {
                _AG45HQ = value;
            }
        }

        public string REMARK
        {
            get
            {
                return _REMARK;
            }
            set
            {
                _REMARK = value;
            }
        }

        public string CARRIERCN
        {
            get
            {
                return _CARRIERCN;
            }
            set
            {
                _CARRIERCN = value;
            }
        }

        /// <summary>
        /// BOOKINGFEE returns the stored string, so a caller adding it to decimal amounts has to
        /// parse it and deal with null or non-numeric text itself.
        /// </summary>
        public string BOOKINGFEE
        {
            get
            {
                return _BOOKINGFEE;
            }
            set
            {
                _BOOKINGFEE = value;
            }
        }

        public string CTNFEE
        {
            get
            {
                return _CTNFEE;
            }
            set
            {
                _CTNFEE = value;
            }
        }

        public string THCFEE
        {
            get
            {
                return _THCFEE;
            }
            set
            {
                _THCFEE = value;
            }
        }

        public string FILEFEE
        {
            get
            {
                return _FILEFEE;
            }
            set
            {
                _FILEFEE = value;
            }
        }

        public string LCLCOST
        {
            get
            {
                return _LCLCOST;
            }
            set
            {
                _LCLCOST = value;
            }
        }

        public string LCLPRICE
        {
            get
            {
                return _LCLPRICE;
            }
            set
            {
                _LCLPRICE = value;
            }
        }

        public string CISF
        {
            get
            {
                return _CISF;
            }
            set
            {
                _CISF = value;
            }
        }

        public string REMARK2
        {
            get
            {
                return _REMARK2;
            }
            set
            {
                _REMARK2 = value;
            }
        }

        /// <summary>
        /// TYPE accepts any string; no set of allowed values is enforced here.
        /// </summary>
        public string TYPE
        {
            get
            {
                return _TYPE;
            }
            set
            {
                _TYPE = value;
            }
        }

        /// <summary>
        /// CORPID is stored as given; the class does not filter or compare anything by it.
        /// </summary>
        public string CORPID
        {
            get
            {
                return _CORPID;
            }
            set
            {
                _CORPID = value;
            }
        }

        /// <summary>
        /// D_40RH0 wraps the lower-case field _40rh0; each RH, NOR and RS property below pairs an
        /// upper-case name with a lower-case field.
        /// </summary>
        public decimal D_40RH0
        {
            get
            {
                return _40rh0;
            }
            set
            {
                _40rh0 = value;
            }
        }

        public decimal D_40RH1
        {
            get
            {
                return _40rh1;
            }
            set
            {
                _40rh1 = value;
            }
        }
        public decimal D_40RH2
        {
            get
            {
                return _40rh2;
            }
            set
            {
                _40rh2 = value;
            }
        }
        public decimal D_40RH3
        {
            get
            {
                return _40rh3;
            }
            set
            {
                _40rh3 = value;
            }
        }
        /// <summary>
        /// PROFIT40RH1 to PROFIT40RH3 are three separate stored values; none is derived from
        /// D_40RH1 to D_40RH3.
        /// </summary>
        public decimal PROFIT40RH1
        {
            get
            {
                return _profit40rh1;
            }
            set
            {
                _profit40rh1 = value;
            }
        }
        public decimal PROFIT40RH2
        {
            get
            {
                return _profit40rh2;
            }
            set
            {
                _profit40rh2 = value;
            }
        }
        public decimal PROFIT40RH3
        {
            get
            {
                return _profit40rh3;
            }
            set
            {
                _profit40rh3 = value;
            }
        }

        /// <summary>
        /// OF40RH begins the 40RH component properties, in the same order as the earlier suffixes.
        /// </summary>
        public decimal OF40RH
        {
            get
            {
                return _of40rh;
            }
            set
            {
                _of40rh = value;
            }
        }
        public decimal BAF40RH
        {
            get
            {
                return _baf40rh;
            }
            set
            {
                _baf40rh = value;
            }
        }

        public decimal CAF40RH
        {
            get
            {
                return _caf40rh;
            }
            set
            {
                _caf40rh = value;
            }
        }
        public decimal PSS40RH
        {
            get
            {
                return _pss40rh;
            }
            set
            {
                _pss40rh = value;
            }
        }
        public decimal GRI40RH
        {
            get
            {
                return _gri40rh;
            }
            set
            {
                _gri40rh = value;
            }
        }


        public decimal INLAND40RH
        {
            get
            {
                return _inland40rh;
            }
            set
            {
                _inland40rh = value;
            }
        }
        public decimal ISPS40RH
        {
            get
            {
                return _isps40rh;
            }
            set
            {
                _isps40rh = value;
            }
        }

        public decimal SZ40RH
        {
            get
            {
                return _sz40rh;
            }
            set
            {
                _sz40rh = value;
            }
        }
        public decimal AG40RH
        {
            get
            {
                return _ag40rh;
            }
            set
            {
                _ag40rh = value;
            }
        }



        /// <summary>
        /// The 40NOR properties repeat the 40RH set one for one.
        /// </summary>
        public decimal D_40NOR0
        {
            get
            {
                return _40nor0;
            }
            set
            {
                _40nor0 = value;
            }
        }

        public decimal D_40NOR1
        {
            get
            {
                return _40nor1;
            }
            set
            {
                _40nor1 = value;
            }
        }
        public decimal D_40NOR2
        {
            get
            {
                return _40nor2;
            }
            set
            {
                _40nor2 = value;
            }
        }
        public decimal D_40NOR3
        {
            get
            {
                return _40nor3;
            }
            set
            {
                _40nor3 = value;
            }
        }
        /// <summary>
        /// PROFIT40NOR1 to PROFIT40NOR3 are stored independently of the D_40NOR slots.
        /// </summary>
        public decimal PROFIT40NOR1
        {
            get
            {
                return _profit40nor1;
            }
            set
            {
                _profit40nor1 = value;
            }
        }
        public decimal PROFIT40NOR2
        {
            get
            {
                return _profit40nor2;
            }
            set
            {
                _profit40nor2 = value;
            }
        }
        public decimal PROFIT40NOR3
        {
            get
            {
                return _profit40nor3;
            }
            set
            {
                _profit40nor3 = value;
            }
        }

        public decimal OF40NOR
        {
            get
            {
                return _of40nor;
            }
            set
            {
                _of40nor = value;
            }
        }
        public decimal BAF40NOR
        {
            get
            {
                return _baf40nor;
            }
            set
            {
                _baf40nor = value;
            }
        }

        public decimal CAF40NOR
        {
            get
            {
                return _caf40nor;
            }
            set
            {
                _caf40nor = value;
            }
        }
        public decimal PSS40NOR
        {
            get
            {
                return _pss40nor;
            }
            set
            {
                _pss40nor = value;
            }
        }
        public decimal GRI40NOR
        {
            get
            {
                return _gri40nor;
            }
            set
            {
                _gri40nor = value;
            }
        }


        public decimal INLAND40NOR
        {
            get
            {
                return _inland40nor;
            }
            set
            {
                _inland40nor = value;
            }
        }
        public decimal ISPS40NOR
        {
            get
            {
                return _isps40nor;
            }
            set
            {
                _isps40nor = value;
            }
        }

        public decimal SZ40NOR
        {
            get
            {
                return _sz40nor;
            }
            set
            {
                _sz40nor = value;
            }
        }
        public decimal AG40NOR
        {
            get
            {
                return _ag40nor;
            }
            set
            {
                _ag40nor = value;
            }
        }

        /// <summary>
        /// The 20RS properties repeat the same set again, with the four numbered slots first.
        /// </summary>
        public decimal D_20RS0
        {
            get
            {
                return _20rs0;
            }
            set
            {
                _20rs0 = value;
            }
        }

        public decimal D_20RS1
        {
            get
            {
                return _20rs1;
            }
            set
            {
                _20rs1 = value;
            }
        }
        public decimal D_20RS2
        {
            get
            {
                return _20rs2;
            }
            set
            {
                _20rs2 = value;
            }
        }
        public decimal D_20RS3
        {
            get
            {
                return _20rs3;
            }
            set
            {
                _20rs3 = value;
            }
        }
        /// <summary>
        /// PROFIT20RS1 to PROFIT20RS3 hold their own values and are not recalculated when a slot
        /// changes.
        /// </summary>
        public decimal PROFIT20RS1
        {
            get
            {
                return _profit20rs1;
            }
            set
            {
                _profit20rs1 = value;
            }
        }
        public decimal PROFIT20RS2
        {
            get
            {
                return _profit20rs2;
            }
            set
            {
                _profit20rs2 = value;
            }
        }
        public decimal PROFIT20RS3
        {
            get
            {
                return _profit20rs3;
            }
            set
            {
                _profit20rs3 = value;
            }
        }

        /// <summary>
        /// OF20RS starts the last component group of the class.
        /// </summary>
        public decimal OF20RS
        {
            get
            {
                return _of20rs;
            }
            set
            {
                _of20rs = value;
            }
        }
        public decimal BAF20RS
        {
            get
            {
                return _baf20rs;
            }
            set
            {
                _baf20rs = value;
            }
        }

        public decimal CAF20RS
        {
            get
            {
                return _caf20rs;
            }
            set
            {
                _caf20rs = value;
            }
        }
        public decimal PSS20RS
        {
            get
            {
                return _pss20rs;
            }
            set
            {
                _pss20rs = value;
            }
        }
        public decimal GRI20RS
        {
            get
            {
                return _gri20rs;
            }
            set
            {
                _gri20rs = value;
            }
        }


        public decimal INLAND20RS
        {
            get
            {
                return _inland20rs;
            }
            set
            {
                _inland20rs = value;
            }
        }
        public decimal ISPS20RS
        {
            get
            {
                return _isps20rs;
            }
            set
            {
                _isps20rs = value;
            }
        }

        public decimal SZ20RS
        {
            get
            {
                return _sz20rs;
            }
            set
            {
                _sz20rs = value;
            }
        }
        /// <summary>
        /// AG20RS is the final property; no member of the class totals or checks any of the
        /// amounts.
        /// </summary>
        public decimal AG20RS
        {
            get
            {
                return _ag20rs;
            }
            set
            {
                _ag20rs = value;
            }
        }

    }
}

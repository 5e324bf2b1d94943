/*
 * Holds one container row of a bill body, whose TableName the constructor sets to op_ctn. Each
 * property is a plain get/set over a private field initialised to an empty string or zero, so
 * unset values read as "" or 0 rather than null. Properties from CTN_ID to WEIGHDATE carry a
 * ModelDB attribute, and CTN_ID and BSNO are both flagged IsPrimary, forming a two-part key. GID,
 * MASTERNO and the gate, vessel, truck and loading fields carry no such attribute and are plain
 * values on the object.
 */
using HcUtility.Core;
using HcUtility.Comm;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    /// <summary>
    /// JsonObject marks the class for Newtonsoft.Json, which by default serialises all public
    /// properties, including the ones without a ModelDB attribute such as GID and VESSEL.
    /// </summary>
    [JsonObject]
    public class MsOpSeaeDetail : ModelObjectBillBody
    {
        /// <summary>
        /// GID has no ModelDB attribute, unlike the key and data columns below it.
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
        /// CTN_ID and BSNO both set IsPrimary with the INSRT_UPDATE_SELECT_DELETE operation type,
        /// so the key is declared as the pair, not as CTN_ID alone.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSRT_UPDATE_SELECT_DELETE, IsPrimary = true)]
        public string CTN_ID
        {
            get
            {
                return _ctn_id;
            }
            set
            {
                _ctn_id = value;
            }
        }
        [ModelDB(MDBType = ModelDBOprationType.INSRT_UPDATE_SELECT_DELETE, IsPrimary = true)]
        public string BSNO
        {
            get
            {
                return _BSNO;
            }
            set
            {
                _BSNO = value;
            }
        }
        /// <summary>
        /// MASTERNO carries no ModelDB attribute, even though it sits between the tagged BSNO and
        /// CTNCODE.
        /// </summary>
        public string MASTERNO
        {
            get
            {
                return _MASTERNO;
            }
            set
            {
                _MASTERNO = value;
            }
        }
        /// <summary>
        /// A bare [ModelDB()] takes the attribute's default settings, unlike the two key
        /// properties, which set the operation type and IsPrimary explicitly.
        /// </summary>
        [ModelDB()]
        public string CTNCODE
        {
            get
            {
                return _ctncode;
            }
            set
            {
                _ctncode = value;
            }
        }

        [ModelDB()]
        public string SIZE
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        [ModelDB()]
        public string CTN
        {
            get
            {
                return _ctn;
            }
            set
            {
                _ctn = value;
            }
        }
        /// <summary>
        /// Counts are ints that default to 0, so an unset count cannot be told apart from an
        /// explicit zero.
        /// </summary>
        [ModelDB()]
        public int CTNNUM
        {
            get
            {
                return _ctnnum;
            }
            set
            {
                _ctnnum = value;
            }
        }
        /// <summary>
        /// TEU is an int, so only whole numbers can be stored here.
        /// </summary>
        [ModelDB()]
        public int TEU
        {
            get
            {
                return _teu;
            }
            set
            {
                _teu = value;
            }
        }
        [ModelDB()]
        public string CTNALL
        {
            get
            {
                return _ctnall;
            }
            set
            {
                _ctnall = value;
            }
        }
        [ModelDB()]
        public string CNTRNO
        {
            get
            {
                return _cntrno;
            }
            set
            {
                _cntrno = value;
            }
        }
        [ModelDB()]
        public string SEALNO
        {
            get
            {
                return _sealno;
            }
            set
            {
                _sealno = value;
            }
        }
        /// <summary>
        /// PKGS is likewise an int with a default of 0.
        /// </summary>
        [ModelDB()]
        public int PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }
        /// <summary>
        /// Weights and volumes use decimal, which holds decimal fractions such as 12.345 exactly,
        /// without binary rounding.
        /// </summary>
        [ModelDB()]
        public decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }
        [ModelDB()]
        public decimal CBM
        {
            get
            {
                return _cbm;
            }
            set
            {
                _cbm = value;
            }
        }
        [ModelDB()]
        public string REMARK
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        [ModelDB()]
        public string KINDPKGS
        {
            get
            {
                return _kindpkgs;
            }
            set
            {
                _kindpkgs = value;
            }
        }
        /// <summary>
        /// 箱重
        /// </summary>
        [ModelDB()]
        public decimal TAREWEIGHT
        {
            // TAREWEIGHT also defaults to 0 when never set.
            get
            {
                return _tareweight;
            }
            set
            {
                _tareweight = value;
            }
        }
        [ModelDB()]
        public string GOODSNAME
        {
            get
            {
                return _goodsname;
            }
            set
            {
                _goodsname = value;
            }
        }
        /// <summary>
        /// 称重类型
        /// </summary>
        [ModelDB()]
        public string WEIGHTYPE
        {
            // WEIGHTYPE is free text, and no set of allowed values is enforced here.
            get
            {
                return _WEIGHTYPE;
            }
            set
            {
                _WEIGHTYPE = value;
            }
        }
        /// <summary>
        /// 称重重量
        /// </summary>
        [ModelDB()]
        public decimal WEIGHKGS
        {
            // WEIGHKGS is stored separately from KGS and TAREWEIGHT, and nothing in this class
            // derives any of them from the others.
            get
            {
                return _WEIGHKGS;
            }
            set
            {
                _WEIGHKGS = value;
            }
        }
        /// <summary>
        /// 联系人
        /// </summary>
        [ModelDB()]
        public string WEIGHATTN
        {
            get
            {
                return _WEIGHATTN;
            }
            set
            {
                _WEIGHATTN = value;
            }
        }
        /// <summary>
        /// 电话
        /// </summary>
        [ModelDB()]
        public string WEIGHTEL
        {
            get
            {
                return _WEIGHTEL;
            }
            set
            {
                _WEIGHTEL = value;
            }
        }
        /// <summary>
        /// 称重确认人
        /// </summary>
        [ModelDB()]
        public string WEIGHSIGN
        {
            get
            {
                return _WEIGHSIGN;
            }
            set
            {
                _WEIGHSIGN = value;
            }
        }
        /// <summary>
        /// 称重确认时间
        /// </summary>
        [ModelDB()]
        public string WEIGHDATE
        {
            // WEIGHDATE is a string, not a DateTime, so its format is whatever the caller stores,
            // and an unset value is "".
            get
            {
                return _WEIGHDATE;
            }
            set
            {
                _WEIGHDATE = value;
            }
        }
        

      
        /// <summary>
        /// 放行门
        /// </summary>
        public string EXITDOOR
        {
            // From here down, no property carries a ModelDB attribute; these are plain values on
            // the object, such as VESSEL and TRUCKNO.
            get
            {
                return _exitdoor;
            }
            set
            {
                _exitdoor = value;
            }
        }
        /// <summary>
        /// 进闸门
        /// </summary>
        public string ENTERDOOR
        {
            get
            {
                return _enterdoor;
            }
            set
            {
                _enterdoor = value;
            }
        }
        /// <summary>
        /// 箱状态（CtnStatusCode）
        /// </summary>
        public string CTNSTATUS
        {
            get
            {
                return _ctnstatus;
            }
            set
            {
                _ctnstatus = value;
            }
        }
        //船名
        public string VESSEL
        {
            get
            {
                return _vessel;
            }
            set
            {
                _vessel = value;
            }
        }
        //航次
        public string VOYNO
        {
            get
            {
                return _voyno;
            }
            set
            {
                _voyno = value;
            }
        }
        //提单号
        public string MBLNO
        {
            get
            {
                return _mblno;
            }
            set
            {
                _mblno = value;
            }
        }
        //场内车牌
        public string TRUCKNO
        {
            get
            {
                return _truckno;
            }
            set
            {
                _truckno = value;
            }
        }
        //车的类型：内拉。海进
        public string TRUCKTYPE
        {
            get
            {
                return _trucktype;
            }
            set
            {
                _trucktype = value;
            }
        }
        //上船  0待装船1已装船
        public string ONBORD
        {
            // ONBORD is a string rather than a number, so its unset value is "", which matches
            // neither of the two codes in the comment above.
            get
            {
                return _ONBORD;
            }
            set
            {
                _ONBORD = value;
            }
        }
        //订单截仓时间
        public string ETD
        {
            // ETD is kept as a string with an empty default rather than as a date.
            get
            {
                return _ETD;
            }
            set
            {
                _ETD = value;
            }
        }
        

        /// <summary>
        /// These initialisers make every string property start as "" and every numeric one as 0. A
        /// setter given null still stores null.
        /// </summary>
        private string _GID = "";
        private string _ctn_id = "";
        private string _BSNO = "";
        private string _MASTERNO = "";//主单号
        private string _ctncode = "";
        private string _size = "";
        private string _ctn = "";
        private int _ctnnum = 0;
        private int _teu = 0;
        private string _ctnall = "";
        private string _cntrno = "";
        private string _sealno = "";
        private int _pkgs = 0;
        private decimal _kgs = 0;
        private decimal _cbm = 0;
        private string _remark = "";
        private string _kindpkgs = "";
        private decimal _tareweight = 0;
        private string _goodsname = "";
        
        private string _WEIGHTYPE = "";
        private decimal _WEIGHKGS = 0;
        private string _WEIGHATTN = "";
        private string _WEIGHTEL = "";
        private string _WEIGHSIGN = "";
        private string _WEIGHDATE = "";
        
        
        private string _exitdoor = "";
        private string _enterdoor = "";
        private string _ctnstatus = "";
        private string _vessel = "";
        private string _voyno = "";
        private string _mblno = "";
        private string _truckno = "";
        private string _trucktype = "";
        private string _ONBORD = "";
        private string _ETD = "";

        /// <summary>
        /// The constructor does only one thing: it names the table on the base class, so every
        /// instance targets op_ctn.
        /// </summary>
        public MsOpSeaeDetail()
        {
            this.TableName = "op_ctn";
        }
    }
}

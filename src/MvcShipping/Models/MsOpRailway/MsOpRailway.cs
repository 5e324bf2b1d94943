/*
 * Holds one railway shipment record as a flat set of public properties, each backed by a private
 * field with its own default, and ties the object to the op_railway table through the TableName
 * set in the constructor. Field initializers run for every new instance before the constructor
 * body, so each object starts with a fresh key built from a new GUID, date stamps read from the
 * local clock at creation, and fixed status and type texts. Most properties carry
 * ModelDBAttribute, some with MDBType limited to Insert, while a few text properties carry none.
 * GetBillNoFieldName names BSNO, the property marked IsPrimary, as the bill number field.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpRailway
{
	/// <summary>
	/// 铁路数据库对象
	/// </summary>
	[JsonObject]
    public class MsOpRailway : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// Runs after the ModelObjectBillHead base constructor and after every field initializer in
        /// this class, so the generated key and the date defaults are already filled in when
        /// TableName is assigned.
        /// </summary>
        public MsOpRailway()
        {
            // Assigned on every construction, so each new MsOpRailway refers to op_railway
            // regardless of how its properties are filled later.
            this.TableName = "op_railway";
        }

        /// <summary>
        /// The default is "railway" followed by Guid.ToString() in its default format, which is 32
        /// hex digits in five hyphen-separated groups, 36 characters, so a fresh key is 7 + 36 = 43
        /// characters long. A new GUID is drawn per instance, so two objects created back to back
        /// get different default keys; an object meant to stand for an existing row gets that row's
        /// key only by assignment through the setter.
        /// </summary>
        private string _bsno = "railway"+Guid.NewGuid().ToString();
        /// <summary>
        /// BSNO is the only property marked IsPrimary and the only one whose MDBType lists Insert,
        /// Update and Delete together; GetBillNoFieldName returns this name as a literal, so
        /// renaming the property means changing that string as well.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert | ModelDBOprationType.Update | ModelDBOprationType.Delete, IsPrimary = true)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private string _masterno = "";
        /// <summary>
        /// MDBType here names Insert alone, the same setting used on BSSTATUS, FEESTATUS and
        /// CORPID, while most other columns use the attribute with no arguments; the two forms are
        /// read differently by whatever consumes the attribute, so copy the exact form when adding
        /// a similar column.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public string MASTERNO
        {
            get { return _masterno; }
            set { _masterno = value; }
        }

        private string _custno = "";
        [ModelDBAttribute]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }

        private string _mblno = "";
        [ModelDBAttribute]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        private string _hblno = "";
        [ModelDBAttribute]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }
        /// <summary>
        /// Defaults to false, matching the default BSSTATUSREF text; nothing in this class keeps
        /// the flag and the text in step, so code that changes one has to update the other itself.
        /// </summary>
        private bool _bsstatus = false;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public bool BSSTATUS
        {
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }
        /// <summary>
        /// Carries no ModelDBAttribute, unlike the mapped columns around it. The default text means
        /// "not locked" and mirrors the false default of BSSTATUS.
        /// </summary>
        private string _BSSTATUSREF = "未锁定";
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }
        /// <summary>
        /// Also has no ModelDBAttribute; it starts as the text for an accepted commission, and no
        /// member of this class changes it afterwards.
        /// </summary>
        private string _OPSTATUS = "接受委托";
        public string OPSTATUS
        {
            get { return _OPSTATUS; }
            set { _OPSTATUS = value; }
        }

        /// <summary>
        /// Same Insert-only MDBType and false default as BSSTATUS; FEESTATUSREF below carries the
        /// matching not-locked text but is not tied to this flag by any code here.
        /// </summary>
        private bool _feestatus = false;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public bool FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }
        /// <summary>
        /// Unmapped text companion of FEESTATUS, defaulting to the same not-locked wording as
        /// BSSTATUSREF.
        /// </summary>
        private string _FEESTATUSREF = "未锁定";
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        /// <summary>
        /// Carries no ModelDBAttribute and starts empty; nothing in this class sets or reads it.
        /// </summary>
        private string _FENPIAO = "";
        public string FENPIAO
        {
            get { return _FENPIAO; }
            set { _FENPIAO = value; }
        }
        /// <summary>
        /// Formatted with "yyyy-MM-dd" from the local clock when the object is created, giving a
        /// 10-character text of a four-digit year, two-digit month and two-digit day. Because no
        /// format provider is passed, the current culture's calendar supplies the numbers. The zero
        /// padding lets these texts sort in date order when compared as strings.
        /// </summary>
        private string _bsdate = DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDBAttribute]
        public string BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }

        /// <summary>
        /// Unlike BSDATE and ACCDATE this keeps a full DateTime including time of day; the three
        /// defaults come from separate DateTime.Now reads during initialization, so an object
        /// created exactly at midnight or at a month change can hold stamps that fall on different
        /// days.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        [ModelDBAttribute]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// "yyyy-MM" keeps only year and month, a 7-character text equal to the first seven
        /// characters of the BSDATE default, so every record created within one calendar month gets
        /// the same default ACCDATE.
        /// </summary>
        private string _accdate = DateTime.Now.ToString("yyyy-MM");
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }

        private string _customername = "";
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _bssource = "";
        [ModelDBAttribute]
        public string BSSOURCE
        {
            get { return _bssource; }
            set { _bssource = value; }
        }

        private string _bssourcedetail = "";
        [ModelDBAttribute]
        public string BSSOURCEDETAIL
        {
            get { return _bssourcedetail; }
            set { _bssourcedetail = value; }
        }

        private string _inputby = "";
        [ModelDBAttribute]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        private string _op = "";
        [ModelDBAttribute]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        private string _custservice = "";
        [ModelDBAttribute]
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }

        private string _sale = "";
        [ModelDBAttribute]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        /// <summary>
        /// Insert-only like MASTERNO; it starts empty and nothing in this class fills it, so any
        /// value it needs has to be assigned by the caller.
        /// </summary>
        private string _corpid = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        private string _saledept = "";
        [ModelDBAttribute]
        public string SALEDEPT
        {
            get { return _saledept; }
            set { _saledept = value; }
        }

        private string _transno = "";
        [ModelDBAttribute]
        public string TRANSNO
        {
            get { return _transno; }
            set { _transno = value; }
        }

        private string _trainno = "";
        [ModelDBAttribute]
        public string TRAINNO
        {
            get { return _trainno; }
            set { _trainno = value; }
        }

        /// <summary>
        /// Defaults to the text for transit traffic rather than to an empty string, so a record
        /// saved without setting this still carries a transport type.
        /// </summary>
        private string _transtype = "过境";
        [ModelDBAttribute]
        public string TRANSTYPE
        {
            get { return _transtype; }
            set { _transtype = value; }
        }

        /// <summary>
        /// Defaults to the text for a single railway bill; like TRANSTYPE it is never empty on a
        /// new object.
        /// </summary>
        private string _bltype = "铁路单票";
        [ModelDBAttribute]
        public string BLTYPE
        {
            get { return _bltype; }
            set { _bltype = value; }
        }

        private string _transdirect = "";
        [ModelDBAttribute]
        public string TRANSDIRECT
        {
            get { return _transdirect; }
            set { _transdirect = value; }
        }

        private string _carrier = "";
        [ModelDBAttribute]
        public string CARRIER
        {
            get { return _carrier; }
            set { _carrier = value; }
        }

        /// <summary>
        /// PLACELOADID, PLACELOAD and PLACELOADENAME are three independent strings; setting one
        /// does not fill the others, and the same holds for the DESTINATION, PLACETRANSIT and
        /// FRPLACETRANSIT groups below.
        /// </summary>
        private string _placeloadid = "";
        [ModelDBAttribute]
        public string PLACELOADID
        {
            get { return _placeloadid; }
            set { _placeloadid = value; }
        }

        /// <summary>
        /// The property and its field keep the mixed-case spelling PlACERECEIPT exactly; C# names
        /// are case-sensitive, so anything that refers to this property by name has to use that
        /// spelling.
        /// </summary>
        private string _PlACERECEIPT = "";
        [ModelDBAttribute]
        public string PlACERECEIPT
        {
            get { return _PlACERECEIPT; }
            set { _PlACERECEIPT = value; }
        }

        private string _placeload = "";
        [ModelDBAttribute]
        public string PLACELOAD
        {
            get { return _placeload; }
            set { _placeload = value; }
        }

        private string _placeloadename = "";
        [ModelDBAttribute]
        public string PLACELOADENAME
        {
            get { return _placeloadename; }
            set { _placeloadename = value; }
        }

        private string _destinationid = "";
        [ModelDBAttribute]
        public string DESTINATIONID
        {
            get { return _destinationid; }
            set { _destinationid = value; }
        }

        private string _destination = "";
        [ModelDBAttribute]
        public string DESTINATION
        {
            get { return _destination; }
            set { _destination = value; }
        }

        private string _destinationename = "";
        [ModelDBAttribute]
        public string DESTINATIONENAME
        {
            get { return _destinationename; }
            set { _destinationename = value; }
        }

        private string _destinationdetail = "";
        [ModelDBAttribute]
        public string DESTINATIONDETAIL
        {
            get { return _destinationdetail; }
            set { _destinationdetail = value; }
        }

        private string _placetransitid = "";
        [ModelDBAttribute]
        public string PLACETRANSITID
        {
            get { return _placetransitid; }
            set { _placetransitid = value; }
        }

        private string _placetransit = "";
        [ModelDBAttribute]
        public string PLACETRANSIT
        {
            get { return _placetransit; }
            set { _placetransit = value; }
        }

        private string _placetransitename = "";
        [ModelDBAttribute]
        public string PLACETRANSITENAME
        {
            get { return _placetransitename; }
            set { _placetransitename = value; }
        }

        /// <summary>
        /// Unlike most string fields here this one has no initializer, so it starts as null rather
        /// than empty. The same holds for TRAINREPORTDATE, STATIONTIME, ETA, CUSTOMDATE,
        /// CUSTOMCLEARDATE, CUSTOMTRANSITCORP, REPLACEDOCDATE, SHENCODETIME, GIVECODETIME,
        /// ARRIVEPLACETRANSIT, SETOUTPLACETRANSIT and STLDATE, so code calling string methods on
        /// any of them has to check for null first.
        /// </summary>
        private string _setoutdate;
        /// <summary>
        /// 发车日期
        /// </summary>
        [ModelDBAttribute]
        public string SETOUTDATE
        {
            get { return _setoutdate; }
            set { _setoutdate = value; }
        }

        private string _trainreportdate;
        /// <summary>
        /// 报车日期
        /// </summary>
        [ModelDBAttribute]
        public string TRAINREPORTDATE
        {
            get { return _trainreportdate; }
            set { _trainreportdate = value; }
        }

        /// <summary>
        /// TRAINDAY, VESSELDAY and TRANSITDAY are plain ints starting at 0, so a new record cannot
        /// tell an unknown count from zero days; nothing here derives them from the date texts.
        /// </summary>
        private int _trainday = 0;
        /// <summary>
        /// 铁路在途天数
        /// </summary>
        [ModelDBAttribute]
        public int TRAINDAY
        {
            get { return _trainday; }
            set { _trainday = value; }
        }

        private string _stationtime;
        /// <summary>
        /// 进站时间
        /// </summary>
        [ModelDBAttribute]
        public string STATIONTIME
        {
            get { return _stationtime; }
            set { _stationtime = value; }
        }

        private string _eta;
        /// <summary>
        /// 海运/空运离境日期
        /// </summary>
        [ModelDBAttribute]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }

        private string _prevessel = "";
        [ModelDBAttribute]
        public string PREVESSEL
        {
            get { return _prevessel; }
            set { _prevessel = value; }
        }

        private string _prevoy = "";
        [ModelDBAttribute]
        public string PREVOY
        {
            get { return _prevoy; }
            set { _prevoy = value; }
        }

        private int _vesselday = 0;
        /// <summary>
        /// 海运在途天数
        /// </summary>
        [ModelDBAttribute]
        public int VESSELDAY
        {
            get { return _vesselday; }
            set { _vesselday = value; }
        }

        private string _customdate;
        /// <summary>
        /// 预计进关日期
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMDATE
        {
            get { return _customdate; }
            set { _customdate = value; }
        }

        private string _customcleardate;
        /// <summary>
        /// 通关放行
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMCLEARDATE
        {
            get { return _customcleardate; }
            set { _customcleardate = value; }
        }

        private string _customtransitcorp;
        /// <summary>
        /// 承运分公司
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMTRANSITCORP
        {
            get { return _customtransitcorp; }
            set { _customtransitcorp = value; }
        }

        /// <summary>
        /// The backing field is named _replacedate while the public property is REPLACEDOCDATE, so
        /// a search by the field name does not find the property name.
        /// </summary>
        private string _replacedate;
        /// <summary>
        /// 换单日期
        /// </summary>
        [ModelDBAttribute]
        public string REPLACEDOCDATE
        {
            get { return _replacedate; }
            set { _replacedate = value; }
        }

        private string _shencode = "";
        [ModelDBAttribute]
        public string SHENCODE
        {
            get { return _shencode; }
            set { _shencode = value; }
        }

        private string _codestatus = "";
        [ModelDBAttribute]
        public string CODESTATUS
        {
            get { return _codestatus; }
            set { _codestatus = value; }
        }

        private string _shencodetime;
        /// <summary>
        /// 申请代码时间
        /// </summary>
        [ModelDBAttribute]
        public string SHENCODETIME
        {
            get { return _shencodetime; }
            set { _shencodetime = value; }
        }

        private string _givecodetime;
        /// <summary>
        /// 提供代码时间
        /// </summary>
        [ModelDBAttribute]
        public string GIVECODETIME
        {
            get { return _givecodetime; }
            set { _givecodetime = value; }
        }

        private string _arriveplacetransit;
        /// <summary>
        /// 到达场地
        /// </summary>
        [ModelDBAttribute]
        public string ARRIVEPLACETRANSIT
        {
            get { return _arriveplacetransit; }
            set { _arriveplacetransit = value; }
        }

        private string _setoutplacetransit;
        /// <summary>
        /// 发出场地
        /// </summary>
        [ModelDBAttribute]
        public string SETOUTPLACETRANSIT
        {
            get { return _setoutplacetransit; }
            set { _setoutplacetransit = value; }
        }

        /// <summary>
        /// Stored on its own; no code here computes it from ARRIVEPLACETRANSIT and
        /// SETOUTPLACETRANSIT, which are free text and start as null.
        /// </summary>
        private int _transitday = 0;
        /// <summary>
        /// 场地停留天数
        /// </summary>
        [ModelDBAttribute]
        public int TRANSITDAY
        {
            get { return _transitday; }
            set { _transitday = value; }
        }

        private string _retrainno = "";
        [ModelDBAttribute]
        public string RETRAINNO
        {
            get { return _retrainno; }
            set { _retrainno = value; }
        }

        private string _frplacetransitid = "";
        [ModelDBAttribute]
        public string FRPLACETRANSITID
        {
            get { return _frplacetransitid; }
            set { _frplacetransitid = value; }
        }

        private string _frplacetransit = "";
        [ModelDBAttribute]
        public string FRPLACETRANSIT
        {
            get { return _frplacetransit; }
            set { _frplacetransit = value; }
        }

        private string _arrivefrplacetransit = "";
        [ModelDBAttribute]
        public string ARRIVEFRPLACETRANSIT
        {
            get { return _arrivefrplacetransit; }
            set { _arrivefrplacetransit = value; }
        }

        /// <summary>
        /// ARRIVALDATE starts as an empty string, as do RECTNDATE, ONROADDATE, RETURNDATE and
        /// RECEIVECTNDATE, while the date texts further up start as null, so both null and "" have
        /// to be treated as an unset date across this class.
        /// </summary>
        private string _arrivaldate = "";
        [ModelDBAttribute]
        public string ARRIVALDATE
        {
            get { return _arrivaldate; }
            set { _arrivaldate = value; }
        }

        private string _rectntype = "";
        [ModelDBAttribute]
        public string RECTNTYPE
        {
            get { return _rectntype; }
            set { _rectntype = value; }
        }

        private string _rectndate = "";
        [ModelDBAttribute]
        public string RECTNDATE
        {
            get { return _rectndate; }
            set { _rectndate = value; }
        }

        private string _onroaddate = "";
        [ModelDBAttribute]
        public string ONROADDATE
        {
            get { return _onroaddate; }
            set { _onroaddate = value; }
        }

        private string _onroadplace = "";
        [ModelDBAttribute]
        public string ONROADPLACE
        {
            get { return _onroadplace; }
            set { _onroadplace = value; }
        }

        private string _returnctncorp = "";
        [ModelDBAttribute]
        public string RETURNCTNCORP
        {
            get { return _returnctncorp; }
            set { _returnctncorp = value; }
        }

        private string _returndate = "";
        [ModelDBAttribute]
        public string RETURNDATE
        {
            get { return _returndate; }
            set { _returndate = value; }
        }

        private string _receivectndate = "";
        [ModelDBAttribute]
        public string RECEIVECTNDATE
        {
            get { return _receivectndate; }
            set { _receivectndate = value; }
        }

        private string _receiveyard = "";
        [ModelDBAttribute]
        public string RECEIVEYARD
        {
            get { return _receiveyard; }
            set { _receiveyard = value; }
        }

        private string _ctnsource = "";
        [ModelDBAttribute]
        public string CTNSOURCE
        {
            get { return _ctnsource; }
            set { _ctnsource = value; }
        }

        private string _ctnall = "";
        [ModelDBAttribute]
        public string CTNALL
        {
            get { return _ctnall; }
            set { _ctnall = value; }
        }

        /// <summary>
        /// The only count that defaults to 1 rather than 0, so a new record already counts one unit
        /// before anything is entered; PKGS, by contrast, starts at 0.
        /// </summary>
        private int _ctnnum = 1;
        /// <summary>
        /// 件数
        /// </summary>
        [ModelDBAttribute]
        public int CTNNUM
        {
            get { return _ctnnum; }
            set { _ctnnum = value; }
        }

        private string _cntrno = "";
        [ModelDBAttribute]
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }

        private string _sealno = "";
        [ModelDBAttribute]
        public string SEALNO
        {
            get { return _sealno; }
            set { _sealno = value; }
        }

        private string _frsealno = "";
        [ModelDBAttribute]
        public string FRSEALNO
        {
            get { return _frsealno; }
            set { _frsealno = value; }
        }

        /// <summary>
        /// Starts at 0 and is not tied to CTNNUM or KINDPKGS; the setter accepts any int, negative
        /// values included.
        /// </summary>
        private int _pkgs = 0;
        [ModelDBAttribute]
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        private string _kindpkgs = "";
        [ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }

        /// <summary>
        /// Held as decimal, so volumes are kept exactly in base ten without binary rounding; starts
        /// at 0.
        /// </summary>
        private decimal _cbm = 0;
        /// <summary>
        /// 体积
        /// </summary>
        [ModelDBAttribute]
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }

        private string _goodsname = "";
        [ModelDBAttribute]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        /// <summary>
        /// Also decimal and starting at 0; CTNWEIGHT below is held separately and no code here adds
        /// or compares the two.
        /// </summary>
        private decimal _kgs = 0;
        /// <summary>
        /// 重量
        /// </summary>
        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        private decimal _ctnweight = 0;
        /// <summary>
        /// 集装箱重量
        /// </summary>
        [ModelDBAttribute]
        public decimal CTNWEIGHT
        {
            get { return _ctnweight; }
            set { _ctnweight = value; }
        }

        [ModelDBAttribute]
        private string _orderno = "";
        [ModelDBAttribute]
        public string ORDERNO
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        /// <summary>
        /// Starts false and is not tied to VOUNO; a record can hold a VOUNO while ISVOU stays
        /// false, since no code here links them.
        /// </summary>
        private bool _isvou = false;
        [ModelDBAttribute]
        public bool ISVOU
        {
            get { return _isvou; }
            set { _isvou = value; }
        }

        private string _vouno = "";
        [ModelDBAttribute]
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }

        private string _remark = "";
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _doc = "";
        [ModelDBAttribute]
        public string DOC
        {
            get { return _doc; }
            set { _doc = value; }
        }

        private string _stlname = "";
        [ModelDBAttribute]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }

        /// <summary>
        /// Starts null like the other unset dates, while STLNAME above it starts as an empty
        /// string.
        /// </summary>
        private string _stldate;
        /// <summary>
        /// 确认日期
        /// </summary>
        [ModelDBAttribute]
        public string STLDATE
        {
            get { return _stldate; }
            set { _stldate = value; }
        }

        /// <summary>
        /// OPERATORCODE through OPERATORFAX and the FINANCIALSTAFF group below are independent
        /// texts stored on the record; nothing here fills the name, email, tel or fax from the
        /// code.
        /// </summary>
        private string _operatorcode = "";
        [ModelDBAttribute]
        public string OPERATORCODE
        {
            get { return _operatorcode; }
            set { _operatorcode = value; }
        }

        private string _operator = "";
        [ModelDBAttribute]
        public string OPERATOR
        {
            get { return _operator; }
            set { _operator = value; }
        }

        private string _operatoremail = "";
        [ModelDBAttribute]
        public string OPERATOREMAIL
        {
            get { return _operatoremail; }
            set { _operatoremail = value; }
        }

        private string _operatortel = "";
        [ModelDBAttribute]
        public string OPERATORTEL
        {
            get { return _operatortel; }
            set { _operatortel = value; }
        }

        private string _operatorfax = "";
        [ModelDBAttribute]
        public string OPERATORFAX
        {
            get { return _operatorfax; }
            set { _operatorfax = value; }
        }

        private string _financialstaffcode = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFCODE
        {
            get { return _financialstaffcode; }
            set { _financialstaffcode = value; }
        }

        private string _financialstaff = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFF
        {
            get { return _financialstaff; }
            set { _financialstaff = value; }
        }

        private string _financialstaffemail = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFEMAIL
        {
            get { return _financialstaffemail; }
            set { _financialstaffemail = value; }
        }

        private string _financialstafftel = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFTEL
        {
            get { return _financialstafftel; }
            set { _financialstafftel = value; }
        }

        private string _financialstafffax = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFFAX
        {
            get { return _financialstafffax; }
            set { _financialstafffax = value; }
        }
        
        /// <summary>
        /// Held as a string rather than a bool and carries no ModelDBAttribute; it starts empty.
        /// </summary>
        private string _ISPRINTPR = "";
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }

        #region 重载方法
        /// <summary>
        /// Overrides the base class hook that reports which property holds the bill number. It
        /// returns the name of the IsPrimary key, so the bill number and the row key are one and
        /// the same value, such as a generated 43-character "railway" key.
        /// </summary>
        public override string GetBillNoFieldName()
        {

            // The literal has to match the BSNO property name exactly; as a plain string, a
            // renamed property is not caught at compile time.
            return "BSNO";
        }
        #endregion
    }
}

/*
 * Carries one client company record between layers: codes and names, status, contact details,
 * billing titles and bank details for RMB and USD, custom attributes, operator and modifier
 * stamps, trade details, two stamp image paths and thirteen lane flags. It has no behavior, since
 * each public property only reads or writes its own private field, with no validation, conversion
 * or shared state. Unset strings stay null, numbers 0, flags false and DateTime values
 * DateTime.MinValue, so code reading a partly filled entity must allow for those defaults.
 */
using System;

/// <summary>
///CRMInfoClientEntity 的摘要说明
/// </summary>
namespace CalbeRo.Models
{
    public class CRMInfoClientEntity
    {
        /// <summary>
        /// Null until set; the entity never creates its own key.
        /// </summary>
        private string _gid;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// Setters written with this. and without it assign the field in the same way.
        /// </summary>
        private string _codename;
        public string CODENAME
        {
            set { this._codename = value; }
            get { return _codename; }
        }
        private string _shortname;
        public string SHORTNAME
        {
            set { _shortname = value; }
            get { return _shortname; }
        }
        /// <summary>
        /// DESCRIPTION is free text with no length check here.
        /// </summary>
        private string _description;
        public string DESCRIPTION
        {
            set { this._description = value; }
            get { return _description; }
        }
        /// <summary>
        /// NAME, SHORTNAME and CODENAME are separate strings; setting one never fills another.
        /// </summary>
        private string _name;
        public string NAME
        {
            set { this._name = value; }
            get { return _name; }
        }

        /// <summary>
        /// 企业英文全称
        /// </summary>		
        private string _enfullname;
        /// <summary>
        /// Backed by _enfullname, separate from ENFULLNAME2 and ENFULLNAME3, which have their own
        /// fields.
        /// </summary>
        public string EnFullName
        {
            set { this._enfullname = value; }
            get { return _enfullname; }
        }
        /// <summary>
        /// Any int is accepted; no set of status codes is checked here.
        /// </summary>
        private int _status;
        public int STATUS
        {
            set { _status = value; }
            get { return _status; }
        }
        private bool _isofficial;
        public bool ISOFFICIAL
        {
            set { this._isofficial = value; }
            get { return _isofficial; }
        }
        private string _addr;
        public string ADDR
        {
            set { this._addr = value; }
            get { return _addr; }
        }
        /// <summary>
        /// EMAIL, WEB, TEL and FAX are kept as raw text with no format check.
        /// </summary>
        private string _email;
        public string EMAIL
        {
            set { this._email = value; }
            get { return _email; }
        }
        private string _web;
        public string WEB
        {
            set { this._web = value; }
            get { return _web; }
        }
        private string _tel;
        public string TEL
        {
            set { this._tel = value; }
            get { return _tel; }
        }
        private string _fax;
        public string FAX
        {
            set { this._fax = value; }
            get { return _fax; }
        }
        /// <summary>
        /// CHIEF and SALE are plain strings; nothing here ties either to another record.
        /// </summary>
        private string _chief;
        public string CHIEF
        {
            set { this._chief = value; }
            get { return _chief; }
        }
        private string _sale;
        public string SALE
        {
            set { this._sale = value; }
            get { return _sale; }
        }
        /// <summary>
        /// CORPID is a plain string with no link kept to GID.
        /// </summary>
        private string _corpid;
        public string CORPID
        {
            set { this._corpid = value; }
            get { return _corpid; }
        }
        /// <summary>
        /// BLCONTENT holds its text as one string, with no size limit at this level.
        /// </summary>
        private string _blcontent;
        public string BLCONTENT
        {
            set { this._blcontent = value; }
            get { return _blcontent; }
        }
        /// <summary>
        /// BillRises1 and BillRises2 stand apart from the per-currency RMBBillRises and
        /// USDBillRises.
        /// </summary>
        private string _billrises1;
        public string BillRises1
        {
            set { this._billrises1 = value; }
            get { return _billrises1; }
        }
        private string _billrises2;
        public string BillRises2
        {
            set { this._billrises2 = value; }
            get { return _billrises2; }
        }
        private string _rmbbillrises;
        public string RMBBillRises
        {
            set { this._rmbbillrises = value; }
            get { return _rmbbillrises; }
        }
        /// <summary>
        /// The RMB bank, account and line number are three independent fields; nothing requires
        /// them to be filled together.
        /// </summary>
        private string _rmbbank;
        public string RMBBank
        {
            set { this._rmbbank = value; }
            get { return _rmbbank; }
        }
        private string _rmbaccount;
        public string RMBAccount
        {
            set { this._rmbaccount = value; }
            get { return _rmbaccount; }
        }
        /// <summary>
        /// 人民币帐户开户行联行号
        /// </summary>		
        private string _rmbonlineno;
        /// <summary>
        /// Stored as a string, so leading zeros in the number survive.
        /// </summary>
        public string RMBOnlineNO
        {
            set { _rmbonlineno = value; }
            get { return _rmbonlineno; }
        }
        private string _usdbillrises;
        public string USDBillRises
        {
            set { this._usdbillrises = value; }
            get { return _usdbillrises; }
        }
        /// <summary>
        /// The USD bank fields mirror the RMB ones field for field and are just as independent.
        /// </summary>
        private string _usdbank;
        public string USDBank
        {
            set { this._usdbank = value; }
            get { return _usdbank; }
        }
        private string _usdaccount;
        public string USDAccount
        {
            set { this._usdaccount = value; }
            get { return _usdaccount; }
        }
        /// <summary>
        /// 美元帐户开户行联行号
        /// </summary>		
        private string _usdonlineno;
        public string USDOnlineNO
        {
            set { _usdonlineno = value; }
            get { return _usdonlineno; }
        }
        /// <summary>
        /// Two untyped extra slots, stored exactly as the caller assigns them.
        /// </summary>
        private string _customattributes1;
        public string CustomAttributes1
        {
            set { this._customattributes1 = value; }
            get { return _customattributes1; }
        }
        private string _customattributes2;
        public string CustomAttributes2
        {
            set { this._customattributes2 = value; }
            get { return _customattributes2; }
        }
        /// <summary>
        /// STLNAME is independent of the bank fields above.
        /// </summary>
        private string _stlname;
        public string STLNAME
        {
            set { this._stlname = value; }
            get { return _stlname; }
        }
        /// <summary>
        /// OPNAME and OPTIME are set only by callers; the entity never stamps them itself.
        /// </summary>
        private string _opname;
        public string OPNAME
        {
            set { this._opname = value; }
            get { return _opname; }
        }
        /// <summary>
        /// DateTime.MinValue until assigned, since this DateTime can't be null.
        /// </summary>
        private DateTime _optime;
        public DateTime OPTIME
        {
            set { this._optime = value; }
            get { return _optime; }
        }
        private string _remark;
        public string REMARK
        {
            set { this._remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// 美元汇率
        /// </summary>		
        private decimal _usdexchangerate;
        /// <summary>
        /// Zero until set; no check keeps the rate positive.
        /// </summary>
        public decimal USDExchangeRate
        {
            set { _usdexchangerate = value; }
            get { return _usdexchangerate; }
        }
        /// <summary>
        /// MODIFIEDUSER
        /// </summary>		
        private string _modifieduser;
        /// <summary>
        /// MODIFIEDUSER and MODIFIEDTIME are independent of OPNAME and OPTIME, so each pair must be
        /// set separately.
        /// </summary>
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        /// <summary>
        /// MODIFIEDTIME
        /// </summary>		
        private DateTime _modifiedtime;
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }

        /// <summary>
        /// An int rather than a bool, so values other than 0 and 1 are kept as given.
        /// </summary>
        private int _isjhcu;
        public int ISJHCU
        {
            set { _isjhcu = value; }
            get { return _isjhcu; }
        }
        /// <summary>
        /// AREA
        /// </summary>		
        private string _area;
        /// <summary>
        /// AREA, PRODUCT, CTNNUM and LANE are free text; CTNNUM is a string, so no arithmetic is
        /// done on it.
        /// </summary>
        public string AREA
        {
            set { _area = value; }
            get { return _area; }
        }
        /// <summary>
        /// PRODUCT
        /// </summary>		
        private string _product;
        public string PRODUCT
        {
            set { _product = value; }
            get { return _product; }
        }
        /// <summary>
        /// CTNNUM
        /// </summary>		
        private string _ctnnum;
        public string CTNNUM
        {
            set { _ctnnum = value; }
            get { return _ctnnum; }
        }
        /// <summary>
        /// LANE
        /// </summary>		
        private string _lane;
        public string LANE
        {
            set { _lane = value; }
            get { return _lane; }
        }

        /// <summary>
        /// 顾客印鉴1(相对路径)
        /// </summary>		
        private string _imageurl;
        /// <summary>
        /// Stored as given; nothing here resolves the path or checks that a file exists.
        /// </summary>
        public string IMAGEURL
        {
            set { _imageurl = value; }
            get { return _imageurl; }
        }

        /// <summary>
        /// 顾客印鉴2(相对路径)
        /// </summary>		
        private string _imageurl2;
        /// <summary>
        /// Separate from IMAGEURL; either may be set without the other.
        /// </summary>
        public string IMAGEURL2
        {
            set { _imageurl2 = value; }
            get { return _imageurl2; }
        }


        /// <summary>
        /// 运输条款1
        /// </summary>		
        private bool _islane1;
        /// <summary>
        /// Each of the thirteen lane flags is its own bool field, false by default; there is no
        /// array, so adding another flag means a new field and property pair.
        /// </summary>
        public bool ISLANE1
        {
            set { _islane1 = value; }
            get { return _islane1; }
        }

        /// <summary>
        /// 运输条款2
        /// </summary>		
        private bool _islane2;
        public bool ISLANE2
        {
            set { _islane2 = value; }
            get { return _islane2; }
        }


        /// <summary>
        /// 运输条款3
        /// </summary>		
        private bool _islane3;
        public bool ISLANE3
        {
            set { _islane3 = value; }
            get { return _islane3; }
        }


        /// <summary>
        /// 运输条款4
        /// </summary>		
        private bool _islane4;
        /// <summary>
        /// Flags don't affect one another; setting ISLANE4 leaves the other twelve as they were.
        /// </summary>
        public bool ISLANE4
        {
            set { _islane4 = value; }
            get { return _islane4; }
        }


        /// <summary>
        /// 运输条款5
        /// </summary>		
        private bool _islane5;
        public bool ISLANE5
        {
            set { _islane5 = value; }
            get { return _islane5; }
        }


        /// <summary>
        /// 运输条款6
        /// </summary>		
        private bool _islane6;
        public bool ISLANE6
        {
            set { _islane6 = value; }
            get { return _islane6; }
        }


        /// <summary>
        /// 运输条款7
        /// </summary>		
        private bool _islane7;
        public bool ISLANE7
        {
            set { _islane7 = value; }
            get { return _islane7; }
        }


        /// <summary>
        /// 运输条款8
        /// </summary>		
        private bool _islane8;
        public bool ISLANE8
        {
            set { _islane8 = value; }
            get { return _islane8; }
        }



        /// <summary>
        /// 运输条款9
        /// </summary>		
        private bool _islane9;
        public bool ISLANE9
        {
            set { _islane9 = value; }
            get { return _islane9; }
        }


        /// <summary>
        /// 运输条款10
        /// </summary>		
        private bool _islane10;
        public bool ISLANE10
        {
            set { _islane10 = value; }
            get { return _islane10; }
        }



        /// <summary>
        /// 运输条款11
        /// </summary>		
        private bool _islane11;
        public bool ISLANE11
        {
            set { _islane11 = value; }
            get { return _islane11; }
        }


        /// <summary>
        /// 运输条款12
        /// </summary>		
        private bool _islane12;
        public bool ISLANE12
        {
            set { _islane12 = value; }
            get { return _islane12; }
        }

        /// <summary>
        /// 运输条款13
        /// </summary>		
        private bool _islane13;
        public bool ISLANE13
        {
            set { _islane13 = value; }
            get { return _islane13; }
        }


        /// <summary>
        /// 企业英文全称1
        /// </summary>		
        private string _enfullname2;
        /// <summary>
        /// Backed by _enfullname2; all three English full-name properties are read and written
        /// independently.
        /// </summary>
        public string ENFULLNAME2
        {
            set { this._enfullname2 = value; }
            get { return _enfullname2; }
        }

        /// <summary>
        /// 企业英文全称2
        /// </summary>		
        private string _enfullname3;
        /// <summary>
        /// The last property; a new value added after it needs its own private field and property
        /// like the rest.
        /// </summary>
        public string ENFULLNAME3
        {
            set { this._enfullname3 = value; }
            get { return _enfullname3; }
        }
    }
}

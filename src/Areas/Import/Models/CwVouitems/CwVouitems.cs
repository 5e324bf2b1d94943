/*
 * Holds one record row as a flat, mutable set of values that Newtonsoft.Json can write to and read
 * from JSON. Under the bare [JsonObject] attribute every public property is serialized, so each
 * property name here is also a JSON key. Every property simply passes through to a private field
 * with no checks, conversion or cross-field rules. Any consistency between related values, such as
 * a flag and the fields it goes with, must be kept by whoever fills the object. Defaults come only
 * from the field initializers, and those decide what an untouched instance serializes as.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CwVouitems
{
    /// <summary>
    /// CwVouitems:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [JsonObject]
    public class CwVouitems
    {
        /// <summary>
        /// The constructor does no work. A new instance holds exactly the field initializer values,
        /// so nothing needs to be called before the setters are used.
        /// </summary>
        public CwVouitems()
        { }
        #region Model
        /// <summary>
        /// _gid, _ordno, _accid, _accname, _dc and _explan have no initializer. On a fresh instance
        /// their properties return null and serialize as JSON null, unlike the string fields
        /// further down, which start as the empty string.
        /// </summary>
        private string _gid;
        private string _ordno;
        /// <summary>
        /// As an int, _itemno starts at 0 and can never be null, so a row that never had ITEMNO set
        /// can't be told apart from one set to 0.
        /// </summary>
        private int _itemno;
        private string _accid;
        /// <summary>
        /// Starts as the empty string, so PACCID reads "" rather than null until it is set. The
        /// setter still accepts null, which would replace it.
        /// </summary>
        private string _paccid = "";
        private string _accname;
        /// <summary>
        /// _property and _grade are plain ints that default to 0, and the class puts no range on
        /// them.
        /// </summary>
        private int _property = 0;
        private int _grade = 0;
        private string _dc;
        /// <summary>
        /// Amounts use decimal, so values such as 0.1 add exactly, without binary rounding. _amtdr
        /// and _amtcr both start at 0, and nothing here stops both from being non-zero at once.
        /// </summary>
        private decimal _amtdr = 0;
        private decimal _amtcr = 0;
        /// <summary>
        /// _isfcy is only a stored flag. The class never reads it, so FCYNO, FCYEXRATE, FCYDR and
        /// FCYCR keep whatever was set, whether the flag is true or false.
        /// </summary>
        private bool _isfcy = false;
        private string _fcyno = "";
        /// <summary>
        /// Nothing in the class multiplies _fcyexrate by FCYDR or FCYCR or compares the result with
        /// AMTDR or AMTCR. Any such derived figure must be worked out and checked by callers.
        /// </summary>
        private decimal _fcyexrate = 0;
        private decimal _fcydr = 0;
        private decimal _fcycr = 0;
        /// <summary>
        /// QTYUNIT, QTYDR and QTYCR follow the same pattern as the amount pairs: a unit string
        /// starting at "" and two decimals starting at 0.
        /// </summary>
        private string _qtyunit = "";
        private decimal _qtydr = 0;
        private decimal _qtycr = 0;
        private string _explan;
        /// <summary>
        /// The four ISxxxACC flags are independent of DEPTID, EMPLID, CORPID and ITEMID. Setting an
        /// id does not set its flag, and setting a flag does not touch the id.
        /// </summary>
        private bool _isdeptacc = false;
        private bool _isemplacc = false;
        private bool _iscorpacc = false;
        private bool _isitemacc = false;
        private string _deptid = "";
        private string _emplid = "";
        private string _corpid = "";
        /// <summary>
        /// PITEMID is an int (default 0) while ITEMID is a string (default ""), so a caller moving
        /// a key between them must convert it.
        /// </summary>
        private int _pitemid = 0;
        private string _itemid = "";
        /// <summary>
        /// The ten FIELD values are declared from 10 down to 1 but are otherwise identical
        /// empty-string slots. Declaration order has no effect on the properties or their JSON
        /// keys.
        /// </summary>
        private string _field10 = "";
        private string _field9 = "";
        private string _field8 = "";
        private string _field7 = "";
        private string _field6 = "";
        private string _field5 = "";
        private string _field4 = "";
        private string _field3 = "";
        private string _field2 = "";
        private string _field1 = "";
        private bool _issys = false;
        private string _fsettlcode = "";
        private string _fsettleno = "";
        private string _modifieduser = "";
        /// <summary>
        /// _modifiedtime has no initializer, so an unset MODIFIEDTIME is DateTime.MinValue.
        /// Json.NET writes that as 0001-01-01T00:00:00 rather than null, so callers that need "no
        /// time" must test for that value.
        /// </summary>
        private DateTime _modifiedtime;
        /// <summary>
        /// _customername, _sale and _blno start as "", like the other optional strings.
        /// </summary>
        private string _customername = "";
        private string _sale = "";
        private string _blno = "";
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            // Stores the value exactly as given, including null. There is no trimming or length
            // check.
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// ORDNO
        /// </summary>
        public string ORDNO
        {
            set { _ordno = value; }
            get { return _ordno; }
        }
        /// <summary>
        /// ITEMNO
        /// </summary>
        public int ITEMNO
        {
            set { _itemno = value; }
            get { return _itemno; }
        }
        /// <summary>
        /// ACCID
        /// </summary>
        public string ACCID
        {
            set { _accid = value; }
            get { return _accid; }
        }
        /// <summary>
        /// PACCID
        /// </summary>
        public string PACCID
        {
            set { _paccid = value; }
            get { return _paccid; }
        }
        /// <summary>
        /// ACCNAME
        /// </summary>
        public string ACCNAME
        {
            set { _accname = value; }
            get { return _accname; }
        }
        /// <summary>
        /// PROPERTY
        /// </summary>
        public int PROPERTY
        {
            set { _property = value; }
            get { return _property; }
        }
        /// <summary>
        /// GRADE
        /// </summary>
        public int GRADE
        {
            set { _grade = value; }
            get { return _grade; }
        }
        /// <summary>
        /// DC
        /// </summary>
        public string DC
        {
            set { _dc = value; }
            get { return _dc; }
        }
        /// <summary>
        /// AMTDR
        /// </summary>
        public decimal AMTDR
        {
            // Reads and writes touch only this field. There is no rounding, no sign check and no
            // link to AMTCR.
            set { _amtdr = value; }
            get { return _amtdr; }
        }
        /// <summary>
        /// AMTCR
        /// </summary>
        public decimal AMTCR
        {
            set { _amtcr = value; }
            get { return _amtcr; }
        }
        /// <summary>
        /// ISFCY
        /// </summary>
        public bool ISFCY
        {
            // Changing ISFCY does not clear or recompute the foreign-currency fields.
            set { _isfcy = value; }
            get { return _isfcy; }
        }
        /// <summary>
        /// FCYNO
        /// </summary>
        public string FCYNO
        {
            set { _fcyno = value; }
            get { return _fcyno; }
        }
        /// <summary>
        /// FCYEXRATE
        /// </summary>
        public decimal FCYEXRATE
        {
            set { _fcyexrate = value; }
            get { return _fcyexrate; }
        }
        /// <summary>
        /// FCYDR
        /// </summary>
        public decimal FCYDR
        {
            set { _fcydr = value; }
            get { return _fcydr; }
        }
        /// <summary>
        /// FCYCR
        /// </summary>
        public decimal FCYCR
        {
            set { _fcycr = value; }
            get { return _fcycr; }
        }
        /// <summary>
        /// QTYUNIT
        /// </summary>
        public string QTYUNIT
        {
            set { _qtyunit = value; }
            get { return _qtyunit; }
        }
        /// <summary>
        /// QTYDR
        /// </summary>
        public decimal QTYDR
        {
            set { _qtydr = value; }
            get { return _qtydr; }
        }
        /// <summary>
        /// QTYCR
        /// </summary>
        public decimal QTYCR
        {
            set { _qtycr = value; }
            get { return _qtycr; }
        }
        /// <summary>
        /// EXPLAN
        /// </summary>
        public string EXPLAN
        {
            set { _explan = value; }
            get { return _explan; }
        }
        /// <summary>
        /// ISDEPTACC
        /// </summary>
        public bool ISDEPTACC
        {
            set { _isdeptacc = value; }
            get { return _isdeptacc; }
        }
        /// <summary>
        /// ISEMPLACC
        /// </summary>
        public bool ISEMPLACC
        {
            set { _isemplacc = value; }
            get { return _isemplacc; }
        }
        /// <summary>
        /// ISCORPACC
        /// </summary>
        public bool ISCORPACC
        {
            set { _iscorpacc = value; }
            get { return _iscorpacc; }
        }
        /// <summary>
        /// ISITEMACC
        /// </summary>
        public bool ISITEMACC
        {
            set { _isitemacc = value; }
            get { return _isitemacc; }
        }
        /// <summary>
        /// DEPTID
        /// </summary>
        public string DEPTID
        {
            set { _deptid = value; }
            get { return _deptid; }
        }
        /// <summary>
        /// EMPLID
        /// </summary>
        public string EMPLID
        {
            set { _emplid = value; }
            get { return _emplid; }
        }
        /// <summary>
        /// CORPID
        /// </summary>
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        /// <summary>
        /// PITEMID
        /// </summary>
        public int PITEMID
        {
            set { _pitemid = value; }
            get { return _pitemid; }
        }
        /// <summary>
        /// ITEMID
        /// </summary>
        public string ITEMID
        {
            set { _itemid = value; }
            get { return _itemid; }
        }
        /// <summary>
        /// FIELD10
        /// </summary>
        public string FIELD10
        {
            set { _field10 = value; }
            get { return _field10; }
        }
        /// <summary>
        /// FIELD9
        /// </summary>
        public string FIELD9
        {
            set { _field9 = value; }
            get { return _field9; }
        }
        /// <summary>
        /// FIELD8
        /// </summary>
        public string FIELD8
        {
            set { _field8 = value; }
            get { return _field8; }
        }
        /// <summary>
        /// FIELD7
        /// </summary>
        public string FIELD7
        {
            set { _field7 = value; }
            get { return _field7; }
        }
        /// <summary>
        /// FIELD6
        /// </summary>
        public string FIELD6
        {
            set { _field6 = value; }
            get { return _field6; }
        }
        /// <summary>
        /// FIELD5
        /// </summary>
        public string FIELD5
        {
            set { _field5 = value; }
            get { return _field5; }
        }
        /// <summary>
        /// FIELD4
        /// </summary>
        public string FIELD4
        {
            set { _field4 = value; }
            get { return _field4; }
        }
        /// <summary>
        /// FIELD3
        /// </summary>
        public string FIELD3
        {
            set { _field3 = value; }
            get { return _field3; }
        }
        /// <summary>
        /// FIELD2
        /// </summary>
        public string FIELD2
        {
            set { _field2 = value; }
            get { return _field2; }
        }
        /// <summary>
        /// FIELD1
        /// </summary>
        public string FIELD1
        {
            set { _field1 = value; }
            get { return _field1; }
        }
        /// <summary>
        /// ISSYS
        /// </summary>
        public bool ISSYS
        {
            set { _issys = value; }
            get { return _issys; }
        }
        /// <summary>
        /// FSETTLCODE
        /// </summary>
        public string FSETTLCODE
        {
            set { _fsettlcode = value; }
            get { return _fsettlcode; }
        }
        /// <summary>
        /// FSETTLENO
        /// </summary>
        public string FSETTLENO
        {
            set { _fsettleno = value; }
            get { return _fsettleno; }
        }
        /// <summary>
        /// MODIFIEDUSER
        /// </summary>
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        /// <summary>
        /// MODIFIEDTIME
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }
        /// <summary>
        /// CUSTOMERNAME
        /// </summary>
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        /// <summary>
        /// SALE
        /// </summary>
        public string SALE
        {
            set { _sale = value; }
            get { return _sale; }
        }
        /// <summary>
        /// BLNO
        /// </summary>
        public string BLNO
        {
            set { _blno = value; }
            get { return _blno; }
        }
        #endregion Model
    }
}

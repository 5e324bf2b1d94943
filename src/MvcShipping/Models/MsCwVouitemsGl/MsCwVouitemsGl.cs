/*
 * Holds one record for the cw_vouitems_gl table as a bag of properties on ModelObjectBillHead.
 * Each public property wraps a private field that has a default, and the constructor sets the
 * inherited TableName. Most properties carry ModelDBAttribute with per-property options
 * (IsPrimary, Substr or NotUpdate), and GetBillNoFieldName names the same property that is flagged
 * IsPrimary. No member checks values against one another, so each setter stores exactly what it
 * receives.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwVouitemsGl
{
    /// <summary>
    /// [JsonObject] with no MemberSerialization argument is Newtonsoft's opt-out mode. Every public
    /// property below is written to JSON and filled from JSON by name, including FCYAMT and cType,
    /// which lack ModelDBAttribute.
    /// </summary>
    [JsonObject]
    public class MsCwVouitemsGl : ModelObjectBillHead
    {
        /// <summary>
        /// Each new instance gets a fresh Guid string in the default 36-character hyphenated form,
        /// so an object that never has GID set still has a distinct key. The setter or
        /// deserialization replaces it.
        /// </summary>
        private string _gid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// IsPrimary marks GID as the key, and GetBillNoFieldName returns "GID" as well, so both
        /// identities point at this one property. It is the only property here with MDBType Substr.
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.Substr)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _ordno = "";
        [ModelDBAttribute]
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }

        /// <summary>
        /// ITEMNO defaults to 0, and nothing in this class numbers the lines, so callers must
        /// assign it.
        /// </summary>
        private int _itemno = 0;
        [ModelDBAttribute]
        public int ITEMNO
        {
            get { return _itemno; }
            set { _itemno = value; }
        }

        private string _accid = "";
        [ModelDBAttribute]
        public string ACCID
        {
            get { return _accid; }
            set { _accid = value; }
        }

        private string _paccid = "";
        [ModelDBAttribute]
        public string PACCID
        {
            get { return _paccid; }
            set { _paccid = value; }
        }

        private string _accname = "";
        [ModelDBAttribute]
        public string ACCNAME
        {
            get { return _accname; }
            set { _accname = value; }
        }

        /// <summary>
        /// PROPERTY and GRADE default to 0 and use MDBType NotUpdate instead of the bare attribute.
        /// The same option is shared by the QTY fields, PITEMID, FIELD1 to FIELD10, ISSYS and the
        /// two settlement fields.
        /// </summary>
        private int _property = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public int PROPERTY
        {
            get { return _property; }
            set { _property = value; }
        }

        private int _grade = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public int GRADE
        {
            get { return _grade; }
            set { _grade = value; }
        }
       
        /// <summary>
        /// DC is a free string, and no code here ties its value to whether AMTDR or AMTCR is
        /// non-zero.
        /// </summary>
        private string _dc = "";
        [ModelDBAttribute]
        public string DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        /// <summary>
        /// AMTDR and AMTCR are independent decimals that default to 0. Neither setter clears the
        /// other, so both can be non-zero at once.
        /// </summary>
        private decimal _amtdr = 0;
        [ModelDBAttribute]
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }

        private decimal _amtcr = 0;
        [ModelDBAttribute]
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }

        /// <summary>
        /// ISFCY defaults to false while FCYNO defaults to "RMB", and the two are not linked here.
        /// A fresh line therefore carries a currency code even though ISFCY is false.
        /// </summary>
        private bool _isfcy = false;
        [ModelDBAttribute]
        public bool ISFCY
        {
            get { return _isfcy; }
            set { _isfcy = value; }
        }

        private string _fcyno = "RMB";
        [ModelDBAttribute]
        public string FCYNO
        {
            get { return _fcyno; }
            set { _fcyno = value; }
        }

        /// <summary>
        /// FCYEXRATE defaults to 0 and is never used to compute any amount. For example, setting
        /// FCYDR to 100 with a FCYEXRATE of 7 leaves AMTDR at 0 until a caller sets it.
        /// </summary>
        private decimal _fcyexrate = 0;
        [ModelDBAttribute]
        public decimal FCYEXRATE
        {
            get { return _fcyexrate; }
            set { _fcyexrate = value; }
        }

        private decimal _fcydr = 0;
        [ModelDBAttribute]
        public decimal FCYDR
        {
            get { return _fcydr; }
            set { _fcydr = value; }
        }

        private decimal _fcycr = 0;
        [ModelDBAttribute]
        public decimal FCYCR
        {
            get { return _fcycr; }
            set { _fcycr = value; }
        }

        /// <summary>
        /// QTYUNIT, QTYDR and QTYCR are stored as given, with no rounding or sign checks. They are
        /// marked NotUpdate, unlike the amount fields.
        /// </summary>
        private string _qtyunit = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string QTYUNIT
        {
            get { return _qtyunit; }
            set { _qtyunit = value; }
        }

        private decimal _qtydr = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public decimal QTYDR
        {
            get { return _qtydr; }
            set { _qtydr = value; }
        }

        private decimal _qtycr = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public decimal QTYCR
        {
            get { return _qtycr; }
            set { _qtycr = value; }
        }

       /// <summary>
       /// EXPLAN defaults to "" and carries the bare attribute, like the amount and currency
       /// fields.
       /// </summary>
       private string _explan = "";
        [ModelDBAttribute]
        public string EXPLAN
        {
            get { return _explan; }
            set { _explan = value; }
        }

        /// <summary>
        /// The four IS...ACC flags each default to false and sit beside DEPTID, EMPLID, CORPID and
        /// ITEMID. No code enforces these pairs, so an ID can be filled while its flag stays false,
        /// or the reverse.
        /// </summary>
        private bool _isdeptacc = false;
        [ModelDBAttribute]
        public bool ISDEPTACC
        {
            get { return _isdeptacc; }
            set { _isdeptacc = value; }
        }

        private bool _isemplacc = false;
        [ModelDBAttribute]
        public bool ISEMPLACC
        {
            get { return _isemplacc; }
            set { _isemplacc = value; }
        }

        private bool _iscorpacc = false;
        [ModelDBAttribute]
        public bool ISCORPACC
        {
            get { return _iscorpacc; }
            set { _iscorpacc = value; }
        }

        private bool _isitemacc = false;
        [ModelDBAttribute]
        public bool ISITEMACC
        {
            get { return _isitemacc; }
            set { _isitemacc = value; }
        }

        private string _deptid = "";
        [ModelDBAttribute]
        public string DEPTID
        {
            get { return _deptid; }
            set { _deptid = value; }
        }

        private string _emplid = "";
        [ModelDBAttribute]
        public string EMPLID
        {
            get { return _emplid; }
            set { _emplid = value; }
        }

        private string _corpid = "";
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// PITEMID is an int, while ITEMID and ITEMGID are strings, and no conversion between them
        /// happens in this class.
        /// </summary>
        private int _pitemid = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public int PITEMID
        {
            get { return _pitemid; }
            set { _pitemid = value; }
        }

        private string _itemid = "";
        [ModelDBAttribute]
        public string ITEMID
        {
            get { return _itemid; }
            set { _itemid = value; }
        }

        /// <summary>
        /// FIELD10 down to FIELD1 are declared in descending order. Each is a string defaulting to
        /// "" and marked NotUpdate.
        /// </summary>
        private string _field10 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD10
        {
            get { return _field10; }
            set { _field10 = value; }
        }

        private string _field9 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD9
        {
            get { return _field9; }
            set { _field9 = value; }
        }

        private string _field8 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD8
        {
            get { return _field8; }
            set { _field8 = value; }
        }

        private string _field7 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD7
        {
            get { return _field7; }
            set { _field7 = value; }
        }

        private string _field6 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD6
        {
            get { return _field6; }
            set { _field6 = value; }
        }

        private string _field5 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD5
        {
            get { return _field5; }
            set { _field5 = value; }
        }

        private string _field4 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD4
        {
            get { return _field4; }
            set { _field4 = value; }
        }

        private string _field3 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD3
        {
            get { return _field3; }
            set { _field3 = value; }
        }

        private string _field2 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD2
        {
            get { return _field2; }
            set { _field2 = value; }
        }

        private string _field1 = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FIELD1
        {
            get { return _field1; }
            set { _field1 = value; }
        }

        /// <summary>
        /// ISSYS defaults to false and is marked NotUpdate, and nothing in this class reads it.
        /// </summary>
        private bool _issys = false;
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public bool ISSYS
        {
            get { return _issys; }
            set { _issys = value; }
        }

        /// <summary>
        /// The property names FSETTLCODE and FSETTLENO differ in spelling, and JSON uses these
        /// names exactly as written.
        /// </summary>
        private string _fsettlcode = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FSETTLCODE
        {
            get { return _fsettlcode; }
            set { _fsettlcode = value; }
        }

        private string _fsettleno = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.NotUpdate)]
        public string FSETTLENO
        {
            get { return _fsettleno; }
            set { _fsettleno = value; }
        }

        private string _modifieduser = "";
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// The default is DateTime.Now, taken in local time when the object is constructed. Setting
        /// other properties does not refresh it, so JSON input that omits MODIFIEDTIME leaves the
        /// construction time in place.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// CUSTOMERNAME, SALE and BLNO are plain strings that default to "" and carry the bare
        /// attribute.
        /// </summary>
        private string _customername = "";
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _sale = "";
        [ModelDBAttribute]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }
        private string _blno = "";
        [ModelDBAttribute]
        public string BLNO
        {
            get { return _blno; }
            set { _blno = value; }
        }

        /// <summary>
        /// ITEMGID, DEPTGID and ACCALL use expression-bodied accessors but behave like the
        /// block-bodied properties above.
        /// </summary>
        private string _ITEMGID = "";
        [ModelDBAttribute]
        public string ITEMGID { get => _ITEMGID; set => _ITEMGID = value; }

        private string _DEPTGID = "";
        [ModelDBAttribute]
        public string DEPTGID { get => _DEPTGID; set => _DEPTGID = value; }

        private string _ACCALL = "";
        [ModelDBAttribute]
        public string ACCALL { get => _ACCALL; set => _ACCALL = value; }

        /// <summary>
        /// _FCYAMT has no ModelDBAttribute. FCYAMT is a separate value that is not derived from
        /// FCYDR, FCYCR or FCYEXRATE.
        /// </summary>
        private decimal _FCYAMT = 0;

        public decimal FCYAMT { get => _FCYAMT; set => _FCYAMT = value; }

        /// <summary>
        /// Field initializers run before this body, so GID and MODIFIEDTIME already hold their
        /// defaults when TableName is assigned.
        /// </summary>
        public MsCwVouitemsGl()
        {
            TableName = "cw_vouitems_gl";
        }

        /// <summary>
        /// This must match the name of the property marked IsPrimary. If one is renamed without the
        /// other, the two identities would point at different properties.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        /// <summary>
        /// _cType starts as null, unlike the other string fields, which start as "". JSON output
        /// therefore shows null for cType until it is set.
        /// </summary>
        private string _cType;

        public string cType { get => _cType; set => _cType = value; }
    }
}

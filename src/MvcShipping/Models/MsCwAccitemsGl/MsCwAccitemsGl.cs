/*
 * Models a general-ledger account item for one year and month: account id and name, parent GID,
 * DC, attribute and type, a detailed flag, an enable flag, and flags for foreign currency and for
 * department, employee, corporate and item accounting, with the inherited TableName set to
 * cw_accitems_gl. Beside the ModelDB-tagged fields it carries untagged values, PACCID, id, NAME,
 * leaf, expanded, the DR, CR, PFADR and PFACR amounts and STARTMONTH, which are set directly on
 * the object. The [JsonObject] attribute with default member serialization includes these public
 * properties in JSON output. GID is both the primary key and the bill-number field.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsCwAccitemsGl
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class MsCwAccitemsGl : ModelObjectBillHead
    {

        /// <summary>
        /// A new GUID string is generated per instance, so each new account item has its own key
        /// until GID is assigned.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        [ModelDB(MDBType = ModelDBOprationType.InsertUpdateSelect, IsPrimary = true)]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        private string _accid = "";
        [ModelDB]
        public string ACCID
        {
            get { return this._accid; }
            set { this._accid = value; }
        }

        private string _accname = "";
        [ModelDB]
        public string ACCNAME
        {
            get { return this._accname; }
            set { this._accname = value; }
        }

        /// <summary>
        /// DETAILED, YEAR, MONTH and ISENABLE are all tagged with the Insert operation type and
        /// IsPrimary true, alongside GID's InsertUpdateSelect key, so five properties are flagged
        /// IsPrimary; check how the ModelDB handling treats them before changing any of these
        /// flags.
        /// </summary>
        private bool _detailed = false;
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public bool DETAILED
        {
            get { return this._detailed; }
            set { this._detailed = value; }
        }

        /// <summary>
        /// DC is a free-form string starting empty; this class accepts any text and enforces no set
        /// of values.
        /// </summary>
        private string _dc = "";
        [ModelDB]
        public string DC
        {
            get { return this._dc; }
            set { this._dc = value; }
        }

        private bool _isfcy = false;
        [ModelDB]
        public bool ISFCY
        {
            get { return this._isfcy; }
            set { this._isfcy = value; }
        }
   
        private bool _isdeptacc = false;
        [ModelDB]
        public bool ISDEPTACC
        {
            get { return this._isdeptacc; }
            set { this._isdeptacc = value; }
        }

        private bool _isemplacc = false;
        [ModelDB]
        public bool ISEMPLACC
        {
            get { return this._isemplacc; }
            set { this._isemplacc = value; }
        }

        private bool _iscorpacc = false;
        [ModelDB]
        public bool ISCORPACC
        {
            get { return this._iscorpacc; }
            set { this._iscorpacc = value; }
        }

        private bool _isitemacc = false;
        [ModelDB]
        public bool ISITEMACC
        {
            get { return this._isitemacc; }
            set { this._isitemacc = value; }
        }

        private string _remarks = "";
        [ModelDB]
        public string REMARKS
        {
            get { return this._remarks; }
            set { this._remarks = value; }
        }

        /// <summary>
        /// YEAR is a string, not an int, as is MONTH, so values such as 3 and 03 are different as
        /// far as this class is concerned.
        /// </summary>
        private string _year = "";
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string YEAR
        {
            get { return this._year; }
            set { this._year = value; }
        }

        private string _month = "";
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string MONTH
        {
            get { return this._month; }
            set { this._month = value; }
        }

        /// <summary>
        /// PACCGID is tagged while PACCID further down is not; they are separate properties, and
        /// neither is filled from the other here.
        /// </summary>
        private string _paccgid = "";
        [ModelDB]
        public string PACCGID
        {
            get { return this._paccgid; }
            set { this._paccgid = value; }
        }

        private string _accattribute = "";
        [ModelDB]
        public string ACCATTRIBUTE
        {
            get { return this._accattribute; }
            set { this._accattribute = value; }
        }

        private bool _isenable = false;
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public bool ISENABLE
        {
            get { return this._isenable; }
            set { this._isenable = value; }
        }

        private string _ACCTYPE = "";
        [ModelDB]
        public string ACCTYPE
        {
            get { return this._ACCTYPE; }
            set { this._ACCTYPE = value; }
        }

        private string _PACCID = "";
        public string PACCID
        {
            get { return this._PACCID; }
            set { this._PACCID = value; }
        }

        /// <summary>
        /// id and NAME are untagged and independent of ACCID and ACCNAME; nothing in this class
        /// copies one pair into the other, so whatever builds the list or tree must fill both.
        /// </summary>
        private string _id = "";
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private string _name = "";
        public string NAME
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// leaf and expanded both default to true, so a node left unset reads as an expanded leaf;
        /// a node with children needs leaf set to false explicitly.
        /// </summary>
        private bool _leaf = true;
        public bool leaf
        {
            get { return this._leaf; }
            set { this._leaf = value; }
        }

        private bool _expanded = true;
        public bool expanded
        {
            get { return this._expanded; }
            set { this._expanded = value; }
        }

        /// <summary>
        /// DR, CR, PFADR and PFACR are untagged decimals starting at 0, so an item whose amounts
        /// are never filled reports zero rather than null.
        /// </summary>
        private Decimal _DR = 0;
        public Decimal DR
        {
            get { return _DR; }
            set { _DR = value; }
        }

        private Decimal _CR = 0;
        public Decimal CR
        {
            get { return _CR; }
            set { _CR = value; }
        }

        private Decimal _PFADR = 0;
        public Decimal PFADR
        {
            get { return _PFADR; }
            set { _PFADR = value; }
        }

        private Decimal _PFACR = 0;
        public Decimal PFACR
        {
            get { return _PFACR; }
            set { _PFACR = value; }
        }

        /// <summary>
        /// STARTMONTH is an untagged string, separate from the tagged MONTH, and starts empty.
        /// </summary>
        private string _STARTMONTH = "";
        public string STARTMONTH
        {
            get { return this._STARTMONTH; }
            set { this._STARTMONTH = value; }
        }

        public MsCwAccitemsGl()
        {
            this.TableName = "cw_accitems_gl";
        }

        /// <summary> 
        /// 获取单据单号字段名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // The same GID that is flagged IsPrimary also serves as the bill-number field.
            return "GID";
        }
    }
}

/*
 * Describes one contact row of info_client_contact. It holds names, an address, several phone and
 * messaging fields, personal details, role and stop flags, a birthday and two anniversaries, and
 * creation stamps. Each value is a private field behind a get/set property. Most properties carry
 * ModelDBAttribute with a trailing comment naming the column type; GID is the primary key and
 * LINKID the only Condition property. A new instance gets a random GUID key and a creation-date
 * string at construction. CREATEUSERREF and PICURL have no attribute but are serialized to JSON
 * with the rest.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsInfoClientContact
{
    /// <summary>
    /// Newtonsoft's default opt-out mode serializes every public property, including the two
    /// unmarked ones at the end.
    /// </summary>
    [JsonObjectAttribute]
    public class MsClientContact : ModelObjectBillHead
    {
        public MsClientContact()
        {
            // Sets the inherited TableName so that every instance targets info_client_contact.
            this.TableName = "info_client_contact";
        }

        #region 数据库对象
        /// <summary>
        /// The GUID is generated per instance, so every new contact starts with a distinct key. An
        /// object meant to stand for an existing row must have GID assigned, or it keeps the random
        /// value.
        /// </summary>
        private String _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// LINKID starts empty and is the only Condition-marked property in this class.
        /// </summary>
        private String _LINKID = "";
        private String _CODENAME = "";
        private String _SHORTNAME = "";
        private string _addr = "";
        private String _EMAIL = "";
        private String _TEL = "";
        private String _QQ = "";
        private String _FAX = "";
        private String _MOBILE = "";
        private String _JOB = "";
        /// <summary>
        /// SEX, AGE, MARRY and CHILDREN are free strings. AGE in particular is text, so nothing
        /// here limits it to digits or to a range.
        /// </summary>
        private String _SEX = "";
        private String _AGE = "";
        private String _MARRY = "";
        private String _CHILDREN = "";
        private String _HOBBIES = "";
        /// <summary>
        /// The role flags and ISSTOP all start false, so a new contact has no role set and is not
        /// stopped until a caller says otherwise.
        /// </summary>
        private Boolean _ISFINANCIALSTAFF = false;
        private Boolean _ISOPERATOR = false;
        private Boolean _ISSALEMAN = false;
        private Boolean _ISOTHER = false;
        /// <summary>
        /// ISSTOP is a Boolean here, whereas MsCompanysAccount holds its ISSTOP as a string.
        /// </summary>
        private Boolean _ISSTOP = false;
        private string _remark = "";
        /// <summary>
        /// BIRTHDAY and both ANNIVERSARY values are strings, and their column comments say varchar,
        /// so this class enforces no date format on them.
        /// </summary>
        private String _BIRTHDAY = "";
        private Boolean _ISBIRTHDAY = false;
        /// <summary>
        /// BIRTHDAYDAY and the two ANNIVERSARYDAY ints start at 0, and this class attaches no
        /// bounds to them.
        /// </summary>
        private int _BIRTHDAYDAY = 0;
        private String _ANNIVERSARY1 = "";
        private Boolean _ISANNIVERSARY1 = false;
        private int _ANNIVERSARYDAY1 = 0;
        private String _AREMARK1 = "";
        private String _ANNIVERSARY2 = "";
        private Boolean _ISANNIVERSARY2 = false;
        private int _ANNIVERSARYDAY2 = 0;
        private String _AREMARK2 = "";
        /// <summary>
        /// The creation date is formatted once, at construction, with a four-digit year and
        /// two-digit month and day. This gives ten characters and no time of day. Setting
        /// CREATETIME replaces the whole string, and nothing checks its format afterwards.
        /// </summary>
        private string _createtime = System.DateTime.Now.ToString("yyyy-MM-dd");
        private String _CREATEUSER = "";
        private String _CREATEUSERREF = "";
        private String _PICURL = "";
        #endregion

        #region 数据库操作属性

        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PKey, IsPrimary = true)]     //Type:nvarchar
        public String GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// LINKID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]     //Type:nvarchar
        public String LINKID
        {
            get { return this._LINKID; }
            set { this._LINKID = value; }
        }
        /// <summary>
        /// CODENAME
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String CODENAME
        {
            get { return this._CODENAME; }
            set { this._CODENAME = value; }
        }
        /// <summary>
        /// SHORTNAME
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String SHOWNAME
        {
            // The public name is SHOWNAME even though it reads and writes _SHORTNAME, so JSON and
            // any caller see the name SHOWNAME.
            get { return this._SHORTNAME; }
            set { this._SHORTNAME = value; }
        }
        /// <summary>
        /// ADDR
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public string ADDR
        {
            get { return this._addr; }
            set { this._addr = value; }
        }
        /// <summary>
        /// EMAIL
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String EMAIL
        {
            get { return this._EMAIL; }
            set { this._EMAIL = value; }
        }
        /// <summary>
        /// TEL
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String TEL
        {
            get { return this._TEL; }
            set { this._TEL = value; }
        }
        /// <summary>
        /// QQ
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String QQ
        {
            get { return this._QQ; }
            set { this._QQ = value; }
        }
        /// <summary>
        /// FAX
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String FAX
        {
            get { return this._FAX; }
            set { this._FAX = value; }
        }
        /// <summary>
        /// MOBILE
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String MOBILE
        {
            get { return this._MOBILE; }
            set { this._MOBILE = value; }
        }
        /// <summary>
        /// JOB
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String JOB
        {
            get { return this._JOB; }
            set { this._JOB = value; }
        }
        /// <summary>
        /// SEX
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String SEX
        {
            get { return this._SEX; }
            set { this._SEX = value; }
        }
        /// <summary>
        /// AGE
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String AGE
        {
            get { return this._AGE; }
            set { this._AGE = value; }
        }
        /// <summary>
        /// MARRY
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String MARRY
        {
            get { return this._MARRY; }
            set { this._MARRY = value; }
        }
        /// <summary>
        /// CHILDREN
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String CHILDREN
        {
            get { return this._CHILDREN; }
            set { this._CHILDREN = value; }
        }
        /// <summary>
        /// HOBBIES
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String HOBBIES
        {
            get { return this._HOBBIES; }
            set { this._HOBBIES = value; }
        }
        /// <summary>
        /// ISFINANCIALSTAFF
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISFINANCIALSTAFF
        {
            get { return this._ISFINANCIALSTAFF; }
            set { this._ISFINANCIALSTAFF = value; }
        }
        /// <summary>
        /// ISOPERATOR
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISOPERATOR
        {
            get { return this._ISOPERATOR; }
            set { this._ISOPERATOR = value; }
        }
        /// <summary>
        /// ISSALEMAN
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISSALEMAN
        {
            get { return this._ISSALEMAN; }
            set { this._ISSALEMAN = value; }
        }
        /// <summary>
        /// ISOTHER
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISOTHER
        {
            get { return this._ISOTHER; }
            set { this._ISOTHER = value; }
        }
        /// <summary>
        /// ISSTOP
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISSTOP
        {
            get { return this._ISSTOP; }
            set { this._ISSTOP = value; }
        }
        /// <summary>
        /// REMARK
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public string REMARK
        {
            get { return this._remark; }
            set { this._remark = value; }
        }
        /// <summary>
        /// BIRTHDAY
        /// </summary>
        [ModelDBAttribute]     //Type:varchar
        public String BIRTHDAY
        {
            get { return this._BIRTHDAY; }
            set { this._BIRTHDAY = value; }
        }
        /// <summary>
        /// ISBIRTHDAY
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISBIRTHDAY
        {
            // The date strings, flags, ints and remarks grouped by name (BIRTHDAY with ISBIRTHDAY
            // and BIRTHDAYDAY, each ANNIVERSARY with its own flag, day and AREMARK) are
            // independent fields. Setting a flag therefore does not require a date, and this class
            // keeps no consistency between them.
            get { return this._ISBIRTHDAY; }
            set { this._ISBIRTHDAY = value; }
        }
        /// <summary>
        /// BIRTHDAYDAY
        /// </summary>
        [ModelDBAttribute]     //Type:int
        public int BIRTHDAYDAY
        {
            get { return this._BIRTHDAYDAY; }
            set { this._BIRTHDAYDAY = value; }
        }
        /// <summary>
        /// ANNIVERSARY1
        /// </summary>
        [ModelDBAttribute]     //Type:varchar
        public String ANNIVERSARY1
        {
            get { return this._ANNIVERSARY1; }
            set { this._ANNIVERSARY1 = value; }
        }
        /// <summary>
        /// ISANNIVERSARY1
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISANNIVERSARY1
        {
            get { return this._ISANNIVERSARY1; }
            set { this._ISANNIVERSARY1 = value; }
        }
        /// <summary>
        /// ANNIVERSARYDAY1
        /// </summary>
        [ModelDBAttribute]     //Type:int
        public int ANNIVERSARYDAY1
        {
            get { return this._ANNIVERSARYDAY1; }
            set { this._ANNIVERSARYDAY1 = value; }
        }
        /// <summary>
        /// AREMARK1
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String AREMARK1
        {
            get { return this._AREMARK1; }
            set { this._AREMARK1 = value; }
        }
        /// <summary>
        /// ANNIVERSARY2
        /// </summary>
        [ModelDBAttribute]     //Type:varchar
        public String ANNIVERSARY2
        {
            get { return this._ANNIVERSARY2; }
            set { this._ANNIVERSARY2 = value; }
        }
        /// <summary>
        /// ISANNIVERSARY2
        /// </summary>
        [ModelDBAttribute]     //Type:bit
        public Boolean ISANNIVERSARY2
        {
            get { return this._ISANNIVERSARY2; }
            set { this._ISANNIVERSARY2 = value; }
        }
        /// <summary>
        /// ANNIVERSARYDAY2
        /// </summary>
        [ModelDBAttribute]     //Type:int
        public int ANNIVERSARYDAY2
        {
            get { return this._ANNIVERSARYDAY2; }
            set { this._ANNIVERSARYDAY2 = value; }
        }
        /// <summary>
        /// AREMARK2
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String AREMARK2
        {
            get { return this._AREMARK2; }
            set { this._AREMARK2 = value; }
        }

        /// <summary>
        /// CREATETIME
        /// </summary>
        [ModelDBAttribute]     //Type:date
        public string CREATETIME
        {
            // CREATETIME is returned as the stored string rather than a DateTime, even though its
            // column comment says date.
            get { return this._createtime; }
            set { this._createtime = value; }
        }
        /// <summary>
        /// CREATEUSER
        /// </summary>
        [ModelDBAttribute]     //Type:nvarchar
        public String CREATEUSER
        {
            // CREATEUSER carries the plain attribute here, whereas the account, statement and
            // start models mark CREATEUSER as Condition.
            get { return this._CREATEUSER; }
            set { this._CREATEUSER = value; }
        }
        /// <summary>
        /// CREATEUSERREF
        /// </summary>
        public String CREATEUSERREF
        {
            // CREATEUSERREF and PICURL, the last two properties, have no ModelDBAttribute. Both
            // start empty and are serialized with the rest.
            get { return this._CREATEUSERREF; }
            set { this._CREATEUSERREF = value; }
        }
        /// <summary>
        /// PICURL
        /// </summary>
        public String PICURL
        {
            get { return this._PICURL; }
            set { this._PICURL = value; }
        }
        #endregion

        #region ModelObject


        /// <summary>
        /// Reports GID, the primary key, as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        #endregion
    }
}

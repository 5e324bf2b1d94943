/*
 * Holds one person's contact, emergency-contact, company and audit details as a plain mutable
 * object. Each property reads or writes its own private field directly, with no validation,
 * conversion or side effects, so the object keeps whatever a caller assigns. No call order is
 * required. Fields start at language defaults, except the two URL fields, which start as empty
 * strings.
 */
using System;
namespace CalbeRo.Models
{
    /// <summary>
    /// 个人信息模型
    /// </summary>
    public class UserBaseInfoEntity
    {
        /// <summary>
        /// The constructor does no work, so a new instance holds only the field defaults and
        /// initializers declared below.
        /// </summary>
        public UserBaseInfoEntity()
        {
        }
        #region Model
        private string _gid;
        private string _userid;
        private string _office_num;
        private string _home_num;
        private string _mobile_num;
        private string _fax_num;
        private string _email_addr_p;
        private string _email_addr_s;
        private string _home_addr;
        private string _remarks;
        private string _create_userid;
        /// <summary>
        /// As a DateTime value type, this starts at default(DateTime) rather than null, and nothing
        /// in this class sets it. Callers cannot tell "never set" from a real value unless they
        /// check for the default.
        /// </summary>
        private DateTime _create_time;
        private string _modified_userid;
        private DateTime _modified_time;
        private string _emerg_user;
        private string _emerg_phone;
        private string _emerg_email;
        private string _postcode;
        /// <summary>
        /// Starting these two at "" means a fresh instance returns empty strings for IMAGEURL and
        /// SIGNATUREURL, while every other string property returns null until it is assigned.
        /// </summary>
        private string _imageurl="";
        private string _signatureurl="";
        private string _COMPANYNAME;
        private string _DEPTNAME;
        private string _QQ;
        private string _MSN;
        /// <summary>
        /// An array is a reference type and is stored as given. The caller that set it and any
        /// caller reading SIGNATURE share one array, so changing its bytes changes the entity's
        /// data too.
        /// </summary>
        private byte[] _SIGNATURE;
        private string _FINANCESOFTCODE;
        public string Gid
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string UserID
        {
            set { _userid = value; }
            get { return _userid; }
        }
        public string OfficePhone
        {
            set { _office_num = value; }
            get { return _office_num; }
        }
        public string HomePhone
        {
            set { _home_num = value; }
            get { return _home_num; }
        }
        public string MobilePhone
        {
            set { _mobile_num = value; }
            get { return _mobile_num; }
        }
        public string FaxNum
        {
            set { _fax_num = value; }
            get { return _fax_num; }
        }
        public string EmailAddressPrimary
        {
            set { _email_addr_p = value; }
            get { return _email_addr_p; }
        }
        public string EmailAddressSecond
        {
            set { _email_addr_s = value; }
            get { return _email_addr_s; }
        }
        public string HomeAddress
        {
            set { _home_addr = value; }
            get { return _home_addr; }
        }
        public string Remarks
        {
            set { _remarks = value; }
            get { return _remarks; }
        }
        public string CreateUserID
        {
            set { _create_userid = value; }
            get { return _create_userid; }
        }
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        public string ModifiedUserID
        {
            set { _modified_userid = value; }
            get { return _modified_userid; }
        }
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }

        public string EmergencyUser
        {
            set { _emerg_user = value; }
            get { return _emerg_user; }
        }
        public string EmergencyPhone
        {
            set { _emerg_phone = value; }
            get { return _emerg_phone; }
        }
        public string EmergencyEmail
        {
            set { _emerg_email = value; }
            get { return _emerg_email; }
        }
        public string PostCode
        {
            set { _postcode = value; }
            get { return _postcode; }
        }
        public string COMPANYNAME
        {
            set { _COMPANYNAME = value; }
            get { return _COMPANYNAME; }
        }
        public string DEPTNAME
        {
            set { _DEPTNAME = value; }
            get { return _DEPTNAME; }
        }
        public string QQ
        {
            set { _QQ = value; }
            get { return _QQ; }
        }
        public string MSN
        {
            set { _MSN = value; }
            get { return _MSN; }
        }
        /// <summary>
        /// The getter returns the stored array itself, not a copy. Callers that need an independent
        /// buffer must clone it.
        /// </summary>
        public byte[] SIGNATURE
        {
            set { _SIGNATURE = value; }
            get { return _SIGNATURE; }
        }
        public string FINANCESOFTCODE
        {
            set { _FINANCESOFTCODE = value; }
            get { return _FINANCESOFTCODE; }
        }
        /// <summary>
        /// The setter accepts null, which replaces the empty-string default. After that, readers
        /// get null back, so code that relies on the initial "" must still handle null.
        /// </summary>
        public string IMAGEURL
        {
            set { _imageurl = value; }
            get { return _imageurl; }
        }
        public string SIGNATUREURL
        {
            set { _signatureurl = value; }
            get { return _signatureurl; }
        }
        #endregion Model

       
    }
}

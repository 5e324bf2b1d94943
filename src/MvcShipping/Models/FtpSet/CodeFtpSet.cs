/*
 * Holds one row of the code_FtpSet table as a flat record of settings, with no logic beyond plain
 * get and set. Construction sets TableName on the state inherited from ModelObjectBillHead and
 * gives GID a fresh GUID string. Every other field starts as an empty string, so reads return ""
 * rather than null until a caller assigns null. ModelDB attributes mark GID as the primary key
 * used with PKWhere and CORPID with Save, and every remaining property carries the parameterless
 * attribute.
 */
using System;
using System.Web;

namespace CalbeRo.MvcShipping.Models.FtpSet
{
    /// <summary>
    /// With default settings, Newtonsoft's JsonObject attribute serializes every public property.
    /// That means all the fields below, including the inherited TableName if it is public, appear
    /// in JSON output and are filled from it on deserialization.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class CodeFtpSet : HcUtility.Core.ModelObjectBillHead
    {
        public CodeFtpSet()
        {
            // TableName belongs to the base class. Setting it in the constructor means each
            // instance carries its table name from creation, before any property is touched.
            TableName = "code_FtpSet";
        }
        /// <summary>
        /// The field initializer runs once per instance, before the constructor body. Each new
        /// object therefore gets a distinct 36-character GUID string, for example 8 hex digits, a
        /// hyphen, then groups of 4, 4, 4 and 12. An object filled from stored or JSON data
        /// overwrites it through the setter.
        /// </summary>
        string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// GID is the only property here with IsPrimary set and the PKWhere operation type, so it
        /// is the key this model identifies a row by.
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.PKWhere, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// CORPID is the only property besides GID given an explicit MDBType, here Save. The
        /// remaining properties, EDINAME through RECEIVESIEMAIL, use the attribute with no
        /// arguments.
        /// </summary>
        string _CORPID = "";
        /// <summary>
        /// 客户编号
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Save)]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        /// <summary>
        /// All the string properties from here on share the same shape: a private backing field
        /// defaulting to "" and an unchecked setter. Nothing in the class trims, validates or
        /// limits length, so any value, including null, is stored as given.
        /// </summary>
        string _EDINAME = "";
        /// <summary>
        /// EDINAME
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string EDINAME
        {
            get { return _EDINAME; }
            set { _EDINAME = value; }
        }
        string _SERVERIP = "";
        /// <summary>
        /// SERVERIP
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SERVERIP
        {
            get { return _SERVERIP; }
            set { _SERVERIP = value; }
        }
        string _FOLDERNAME = "";
        /// <summary>
        /// FOLDERNAME
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string FOLDERNAME
        {
            get { return _FOLDERNAME; }
            set { _FOLDERNAME = value; }
        }
        string _USERNAME = "";
        /// <summary>
        /// USERNAME
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string USERNAME
        {
            get { return _USERNAME; }
            set { _USERNAME = value; }
        }
        string _PASSWORD = "";
        /// <summary>
        /// PASSWORD
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PASSWORD
        {
            get { return _PASSWORD; }
            set { _PASSWORD = value; }
        }
        string _SENDCODE = "";
        /// <summary>
        /// SENDCODE
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDCODE
        {
            get { return _SENDCODE; }
            set { _SENDCODE = value; }
        }
        string _RECEIVECODE = "";
        /// <summary>
        /// RECEIVECODE
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string RECEIVECODE
        {
            get { return _RECEIVECODE; }
            set { _RECEIVECODE = value; }
        }
        string _SENDNAME = "";
        /// <summary>
        /// SENDNAME
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDNAME
        {
            get { return _SENDNAME; }
            set { _SENDNAME = value; }
        }
        string _SENDATTN = "";
        /// <summary>
        /// SENDATTN
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDATTN
        {
            get { return _SENDATTN; }
            set { _SENDATTN = value; }
        }
        string _SENDTEL = "";
        /// <summary>
        /// SENDTEL
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDTEL
        {
            get { return _SENDTEL; }
            set { _SENDTEL = value; }
        }
        string _SENDEMAIL = "";
        /// <summary>
        /// SENDEMAIL
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDEMAIL
        {
            get { return _SENDEMAIL; }
            set { _SENDEMAIL = value; }
        }
        string _RECEIVEOP = "";
        /// <summary>
        /// RECEIVEOP
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string RECEIVEOP
        {
            get { return _RECEIVEOP; }
            set { _RECEIVEOP = value; }
        }
        string _RECEIVESALE = "";
        /// <summary>
        /// RECEIVESALE
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string RECEIVESALE
        {
            get { return _RECEIVESALE; }
            set { _RECEIVESALE = value; }
        }
        string _RECEIVEDEPT = "";
        /// <summary>
        /// RECEIVEDEPT
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string RECEIVEDEPT
        {
            get { return _RECEIVEDEPT; }
            set { _RECEIVEDEPT = value; }
        }
        string _SENDCOMPANYCODE = "";
        /// <summary>
        /// SENDCOMPANYCODE
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDCOMPANYCODE
        {
            get { return _SENDCOMPANYCODE; }
            set { _SENDCOMPANYCODE = value; }
        }
        string _SENDSUBCOMPANYCODE = "";
        /// <summary>
        /// SENDSUBCOMPANYCODE
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SENDSUBCOMPANYCODE
        {
            get { return _SENDSUBCOMPANYCODE; }
            set { _SENDSUBCOMPANYCODE = value; }
        }
        string _CARRIERID = "";
        /// <summary>
        /// CARRIERID
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string CARRIERID
        {
            get { return _CARRIERID; }
            set { _CARRIERID = value; }
        }
        string _RECEIVEEMAIL = "";
        /// <summary>
        /// RECEIVEEMAIL
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string RECEIVEEMAIL
        {
            get { return _RECEIVEEMAIL; }
            set { _RECEIVEEMAIL = value; }
        }
        string _RECEIVESIEMAIL = "";
        /// <summary>
        /// RECEIVESIEMAIL
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string RECEIVESIEMAIL
        {
            get { return _RECEIVESIEMAIL; }
            set { _RECEIVESIEMAIL = value; }
        }
    }
}

/*
 * Holds one row of the sys_bank table as a plain object, with a private field and a public get/set
 * property for each column, and serializes to JSON through Newtonsoft. Every string field starts
 * as an empty string and each DateTime field starts at the moment the instance is built, so a
 * fresh object holds no null text. The constructor fixes the table name on the inherited
 * TableName. The ModelDBAttribute marks separate the key (PKey, IsPrimary), the Condition-marked
 * properties and the plain columns.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCompanysAccount
{
    /// <summary>
    /// JsonObjectAttribute keeps Newtonsoft's default opt-out mode, so every public property is
    /// serialized, including those without ModelDBAttribute.
    /// </summary>
    [JsonObjectAttribute]
    public class MsCompanysAccount : ModelObjectBillHead
    {
        private string _gid = "";
        private string _linkid = "";
        private string _accountname = "";
        private string _codename = "";
        private string _currency = "";
        private string _bankname = "";
        private string _account = "";
        private string _subjectcode = "";
        private string _remark = "";
        private string _financesoftcode = "";
        private string _createuser = "";
        /// <summary>
        /// DateTime.Now is read once per instance during construction, so objects built at
        /// different times carry different CREATETIME and MODIFIEDTIME values until a caller
        /// assigns them.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        private string _cwglaccid = "";
        private string _MODIFIEDUSERNAME = "";
        private string _ISSTOP = "";
        private string _BANKNAME2 = "";
        public MsCompanysAccount()
        {
            // TableName is not declared in this class, so it comes from the base type; setting it
            // here ties every instance to sys_bank before any caller uses it.
            this.TableName = "sys_bank";
        }

        #region 数据库操作属性

        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PKey, IsPrimary = true)]     //Type:nvarchar
        public String GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        /// <summary>
        /// LINKID, CREATEUSER and CREATETIME use MDBType Condition, while ACCOUNTNAME and the other
        /// data columns use the plain attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public String LINKID
        {
            get { return this._linkid; }
            set { this._linkid = value; }
        }
        [ModelDBAttribute]
        public String ACCOUNTNAME
        {
            get { return this._accountname; }
            set { this._accountname = value; }
        }
        [ModelDBAttribute]
        public String CODENAME
        {
            get { return this._codename; }
            set { this._codename = value; }
        }
        [ModelDBAttribute]
        public String CURRENCY
        {
            get { return this._currency; }
            set { this._currency = value; }
        }
        [ModelDBAttribute]
        public String BANKNAME
        {
            get { return this._bankname; }
            set { this._bankname = value; }
        }
        [ModelDBAttribute]
        public String ACCOUNT
        {
            get { return this._account; }
            set { this._account = value; }
        }
        [ModelDBAttribute]
        public String SUBJECTCODE
        {
            get { return this._subjectcode; }
            set { this._subjectcode = value; }
        }
        [ModelDBAttribute]
        public String REMARK
        {
            get { return this._remark; }
            set { this._remark = value; }
        }
        [ModelDBAttribute]
        public String FINANCESOFTCODE
        {
            get { return this._financesoftcode; }
            set { this._financesoftcode = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public String CREATEUSER
        {
            get { return this._createuser; }
            set { this._createuser = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public DateTime CREATETIME
        {
            get { return this._createtime; }
            set { this._createtime = value; }
        }
        /// <summary>
        /// MODIFIEDUSER and MODIFIEDTIME have no ModelDBAttribute here, whereas both carry one in
        /// MsCtBankStatement and MsCwDesignStartusing.
        /// </summary>
        public String MODIFIEDUSER
        {
            get { return this._modifieduser; }
            set { this._modifieduser = value; }
        }
        public DateTime MODIFIEDTIME
        {
            get { return this._modifiedtime; }
            set { this._modifiedtime = value; }
        }
        [ModelDBAttribute]
        public String CWGLACCID
        {
            get { return this._cwglaccid; }
            set { this._cwglaccid = value; }
        }
        public String MODIFIEDUSERNAME { get { return this._MODIFIEDUSERNAME; } set { this._MODIFIEDUSERNAME = value; } }
        /// <summary>
        /// ISSTOP is a string here, not the Boolean used by MsClientContact, so its value is
        /// compared as text rather than as true or false.
        /// </summary>
        [ModelDBAttribute]
        public String ISSTOP
        {
            get { return this._ISSTOP; }
            set { this._ISSTOP = value; }
        }
        [ModelDBAttribute]
        public string BANKNAME2
        {
            get { return this._BANKNAME2; }
            set { this._BANKNAME2 = value; }
        }

        #endregion

        /// <summary>
        /// Returns the primary-key property name, so the bill-number field and the key are the same
        /// GID value.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}

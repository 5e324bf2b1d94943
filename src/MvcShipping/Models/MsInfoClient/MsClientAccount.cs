/*
 * Holds one bank-account row as a ModelObjectBillBody whose constructor sets the table name
 * info_client_bank. GID is the primary key; LINKID, CREATEUSER and CREATETIME are attribute
 * columns; CUSTNAME, ACCOUNTNAMEREF, BANKNAME_ACCOUNT and COUNTRY carry no ModelDBAttribute.
 * GetBillNoFieldName names LINKID, so the bill number reported for an account is its link value
 * rather than its own key.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsInfoClient
{
    [JsonObject()]
    public class MsClientAccount : ModelObjectBillBody
    {
        /// <summary>
        /// Unlike MsClient, no GUID is generated here, so GID stays at its empty default until a
        /// caller assigns it.
        /// </summary>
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
        /// Starts empty and is not stamped from the clock here, unlike MsClient's OPTIME, so any
        /// creation time must be set by the caller.
        /// </summary>
        private string _createtime = "";

        /// <summary>
        /// These two fields back properties without ModelDBAttribute.
        /// </summary>
        private string _CUSTNAME = "";
        private string _ACCOUNTNAMEREF = "";

        /// <summary>
        /// string.Empty equals "", so these start like the fields above.
        /// </summary>
        private string _SWIFT = string.Empty;
        private string _BANKAGENTNAME = string.Empty;
        private string _BANKADDR = string.Empty;
        private string _BANKACNO = string.Empty;
        private string _BANKNAME_ACCOUNT = string.Empty;

        /// <summary>
        /// COUNTRYID is attributed but COUNTRY is not, so only the identifier is marked with
        /// ModelDBAttribute.
        /// </summary>
        private string _COUNTRYID = string.Empty;
        private string _COUNTRY = string.Empty;

        /// <summary>
        /// The only property marked as primary key in this class.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// Marked as an attribute column and also named by GetBillNoFieldName.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AttributeColumn)]
        public string LINKID
        {
            set { _linkid = value; }
            get { return _linkid; }
        }

        /// <summary>
        /// 账户名称
        /// </summary>
        [ModelDBAttribute]
        public string ACCOUNTNAME
        {
            set { _accountname = value; }
            get { return _accountname; }
        }

        /// <summary>
        /// 科目代码
        /// </summary>
        [ModelDBAttribute]
        public string CODENAME
        {
            set { _codename = value; }
            get { return _codename; }
        }

        /// <summary>
        /// 币种
        /// </summary>
        [ModelDBAttribute]
        public string CURRENCY
        {
            set { _currency = value; }
            get { return _currency; }
        }

        /// <summary>
        /// 银行名称
        /// </summary>
        [ModelDBAttribute]
        public string BANKNAME
        {
            set { _bankname = value; }
            get { return _bankname; }
        }

        /// <summary>
        /// 银行账号
        /// </summary>
        [ModelDBAttribute]
        public string ACCOUNT
        {
            set { _account = value; }
            get { return _account; }
        }

        /// <summary>
        /// 科目代号
        /// </summary>
        [ModelDBAttribute]
        public string SUBJECTCODE
        {
            set { _subjectcode = value; }
            get { return _subjectcode; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            set { _remark = value; }
            get { return _remark; }
        }

        /// <summary>
        /// 财务软件接口代码
        /// </summary>
        [ModelDBAttribute]
        public string FINANCESOFTCODE
        {
            set { _financesoftcode = value; }
            get { return _financesoftcode; }
        }

        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AttributeColumn)]
        public string CREATEUSER
        {
            set { _createuser = value; }
            get { return _createuser; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AttributeColumn)]
        public string CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTNAME
        {
            set { _CUSTNAME = value; }
            get { return _CUSTNAME; }
        }

        /// <summary>
        /// Carries no ModelDBAttribute.
        /// </summary>
        public string ACCOUNTNAMEREF
        {
            set { _ACCOUNTNAMEREF = value; }
            get { return _ACCOUNTNAMEREF; }
        }

        [ModelDBAttribute]
        public string SWIFT
        {
            get { return _SWIFT; }
            set { _SWIFT = value; }
        }

        [ModelDBAttribute]
        public string BANKAGENTNAME
        {
            get { return _BANKAGENTNAME; }
            set { _BANKAGENTNAME = value; }
        }

        [ModelDBAttribute]
        public string BANKADDR
        {
            get { return _BANKADDR; }
            set { _BANKADDR = value; }
        }

        [ModelDBAttribute]
        public string BANKACNO
        {
            get { return _BANKACNO; }
            set { _BANKACNO = value; }
        }

        /// <summary>
        /// Carries no ModelDBAttribute, unlike BANKNAME and the other bank fields.
        /// </summary>
        public string BANKNAME_ACCOUNT
        {
            get { return _BANKNAME_ACCOUNT; }
            set { _BANKNAME_ACCOUNT = value; }
        }

        [ModelDBAttribute]
        public string COUNTRYID
        {
            get { return _COUNTRYID; }
            set { _COUNTRYID = value; }
        }

        /// <summary>
        /// Carries no ModelDBAttribute.
        /// </summary>
        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }

        /// <summary>
        /// TableName is assigned after the base constructor runs, so this value is the one the
        /// instance keeps.
        /// </summary>
        public MsClientAccount()
            : base()
        {
            base.TableName = "info_client_bank";
        }

        /// <summary>
        /// Returns a literal that must match the LINKID property name; renaming the property leaves
        /// this string unchanged.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "LINKID";
        }
    }
}

/*
 * Defines two JSON-serializable data models: a cheque record body tied to the table name
 * "Ch_fee_cheque", and a bill head that carries a single BLNO value. Both are plain holders of
 * string values exposed through get/set properties, with no validation or conversion, so values
 * come back exactly as assigned. Some body properties carry ModelDB attributes, with GID flagged
 * as primary, while the rest have none. The body class reports GID as its bill number field
 * through an override.
 */
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.OA.Models.ChequeCheck
{
    /// <summary>
    /// With Newtonsoft's default opt-out member serialization, JsonObject causes every public
    /// property to be written, including those without ModelDB.
    /// </summary>
    [JsonObject]
    public class ChequeCheckmb : ModelObjectBillBody
    {

        public ChequeCheckmb()
        {
            // The table name is set in the constructor, so every instance carries it before any
            // property is read, including one a serializer builds through this parameterless
            // constructor.
            this.TableName = "Ch_fee_cheque";


        }
        /// <summary>
        /// 单据序号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            // GID is the only property flagged IsPrimary, and GetBillNoFieldName below names it by
            // string, so renaming it means updating that literal too.
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// 借款支票号
        /// </summary>
        public string CHEQUENO
        {
            // CHEQUENO, BILLNO and ENTERDATE have no ModelDB attribute, unlike the neighbouring
            // time, password, customer and amount properties.
            get { return _CHEQUENO; }
            set { _CHEQUENO = value; }
        }
        /// <summary>
        /// 工单号
        /// </summary>
        public string BILLNO
        {
            get { return _BILLNO; }
            set { _BILLNO = value; }
        }
        /// <summary>
        /// 开票时间
        /// </summary>
        [ModelDB]
        public string CHEQUEMAKETIME
        {
            // Times are kept as strings with no parsing or format check here, so any assigned text
            // is returned unchanged.
            get { return _CHEQUEMAKETIME; }
            set { _CHEQUEMAKETIME = value; }
        }
        /// <summary>
        /// 打印时间
        /// </summary>
        [ModelDB]
        public string PRINTTIME
        {
            get { return _PRINTTIME; }
            set { _PRINTTIME = value; }
        }

        /// <summary>
        /// 日期
        /// </summary>
        public string ENTERDATE
        {
            get { return _ENTERDATE; }
            set { _ENTERDATE = value; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        [ModelDB]
        public string PASSWORD
        {
            get { return _PASSWORD; }
            set { _PASSWORD = value; }
        }



        /// <summary>
        /// 开票对象
        /// </summary>
        [ModelDB]
        public string CHEQUECUSTNAME
        {
            get { return _CHEQUECUSTNAME; }
            set { _CHEQUECUSTNAME = value; }
        }
        /// <summary>
        /// 支票金额
        /// </summary>
        [ModelDB]
        public string CHEQUEAMOUNT
        {
            // The amount is a string, so values such as "1200.50" and "1,200.50" are both stored
            // as given, and any arithmetic or comparison must parse them first.
            get { return _CHEQUEAMOUNT; }
            set { _CHEQUEAMOUNT = value; }
        }

        /// <summary>
        /// This property and all those after it have no ModelDB attribute, but they are still
        /// serialized to JSON.
        /// </summary>
        public string CHEQUEAMOUNTUPPER
        {
            get { return _CHEQUEAMOUNTUPPER; }
            set { _CHEQUEAMOUNTUPPER = value; }
        }
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }
        public string DEPTNAME
        {
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }
        public string SHOWNAME
        {
            get { return _SHOWNAME; }
            set { _SHOWNAME = value; }
        }
        public string BXAMOUNT
        {
            get { return _BXAMOUNT; }
            set { _BXAMOUNT = value; }
        }
        public string BXGID
        {
            get { return _BXGID; }
            set { _BXGID = value; }
        }
        public string BXNO
        {
            get { return _BXNO; }
            set { _BXNO = value; }
        }
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }

        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        public string DEPTID
        {
            get { return _DEPTID; }
            set { _DEPTID = value; }
        }
        public string USERID
        {
            get { return _USERID; }
            set { _USERID = value; }
        }
        public string JKAMOUNT
        {
            get { return _JKAMOUNT; }
            set { _JKAMOUNT = value; }
        }
        public string JKREMAIN
        {
            get { return _JKREMAIN; }
            set { _JKREMAIN = value; }
        }
        /// <summary>
        /// 内部变量
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// Each backing field starts as string.Empty, so a new instance returns "" rather than null
        /// until a setter assigns a value; assigning null is not prevented.
        /// </summary>
        private string _CHEQUENO = string.Empty;
        private string _BILLNO = string.Empty;
        private string _CHEQUEMAKETIME = string.Empty;
        private string _PRINTTIME = string.Empty;
        private string _ENTERDATE = string.Empty;
        private string _PASSWORD = string.Empty;
        private string _CHEQUEAMOUNT = string.Empty;
        private string _CHEQUECUSTNAME = string.Empty;
        private string _CHEQUEAMOUNTUPPER = string.Empty;
        private string _COMPANYNAME = string.Empty;
        private string _DEPTNAME = string.Empty;
        private string _SHOWNAME = string.Empty;
        private string _BXAMOUNT = string.Empty;
        private string _BXGID = string.Empty;
        private string _BXNO = string.Empty;
        private string _CUSTNO = string.Empty;
        private string _COMPANYID = string.Empty;
        private string _DEPTID = string.Empty;
        private string _USERID = string.Empty;
        private string _JKAMOUNT = string.Empty;
        private string _JKREMAIN = string.Empty;

        /// <summary>
        /// Returns the literal "GID" rather than "BILLNO", so the bill-number field for this body
        /// is its primary key.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

    }


    /// <summary>
    /// Head-level model that holds only BLNO; its empty constructor sets no table name, unlike the
    /// body class.
    /// </summary>
    [JsonObject]
    public class BLNOmb : ModelObjectBillHead
    {
        public BLNOmb()
        {
        }
        /// <summary>
        /// Uses the same pattern as the body: a string backing field that starts as string.Empty
        /// and is returned as assigned.
        /// </summary>
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
        /// <summary>
        /// 内部变量
        /// </summary>
        private string _BLNO = string.Empty;

    }



}

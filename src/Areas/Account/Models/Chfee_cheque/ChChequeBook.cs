/*
 * Holds one cheque book record as a plain data object: a range of cheque numbers with its count,
 * type, currency, bank and owning company, plus creation, deletion and lock bookkeeping. The
 * constructor stores the table name ch_fee_chequebooks in the inherited TableName, and the ModelDB
 * attribute marks GID as the primary key. Every property only reads and writes its backing field,
 * so none of them validates a value or derives one from another.
 */
using HcUtility.Core;
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Account.Models.Chfee_cheque
{
    /// <summary>
    /// 支票签章
    /// </summary>
    [JsonObject]
    public class ChChequeBook : ModelObjectBillHead
    {
        #region" 实现 "
        /// <summary>
        /// GID starts as an empty string rather than null, so a new object reports an empty key
        /// until a caller assigns one.
        /// </summary>
        private string _gid = String.Empty;
        private string _name;
        private string _DESCRIPTION;
        private string _CREATEUSER;
        private string _CREATEUSERREF;
        /// <summary>
        /// Taken from local time when the object is built, keeping only the date part, so an object
        /// created at any hour of a given day holds that day as yyyy-MM-dd.
        /// </summary>
        private string _CREATETIME = DateTime.Now.ToString("yyyy-MM-dd");
        private string _CHEQUECODE = "";
        private string _CHEQUENUMSTART;
        private string _CHEQUENUMEND;
        /// <summary>
        /// The count starts at zero and is stored apart from the start and end numbers; no code
        /// here computes it from the range, so whoever sets the range must set the count as well.
        /// </summary>
        private int _CHEQUETOTAL = 0;
        private string _companyid;
        private string _isdelete;
        private string _deleteoperator;
        private string _deloperatorname;
        private string _deletetime = "";
        private string _ISLOCK;
        /// <summary>
        /// These defaults give a new book a type label and the currency RMB before any caller
        /// chooses them.
        /// </summary>
        private string _TYPE = "转账支票";
        private string _CURRENCY = "RMB";
        private string _remark;
        private string _BANKID;
        private string _ACCOUNTNAME;
        public ChChequeBook()
            : base()
        {
            TableName = "ch_fee_chequebooks";
        }
        #endregion

        #region "属性"
        /// <summary>
        /// Only GID is flagged IsPrimary with MDBType ALL; the other attributed properties use
        /// plain ModelDB.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { this._gid = value; }
        }
        [ModelDB]
        public string NAME
        {
            get { return _name; }
            set { this._name = value; }
        }
        [ModelDB]
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { this._DESCRIPTION = value; }
        }
        [ModelDB]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { this._CREATEUSER = value; }
        }
        /// <summary>
        /// CREATEUSERREF carries no ModelDB attribute, unlike CREATEUSER, and the same holds for
        /// ISDELETE, the delete fields, ISLOCK and ACCOUNTNAME.
        /// </summary>
        public string CREATEUSERREF
        {
            get { return _CREATEUSERREF; }
            set { this._CREATEUSERREF = value; }
        }
        [ModelDB]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { this._CREATETIME = value; }
        }
        [ModelDB]
        public string CHEQUECODE
        {
            get { return _CHEQUECODE; }
            set { this._CHEQUECODE = value; }
        }
        /// <summary>
        ///支票起始号码
        /// </summary>
        [ModelDB]
        public string CHEQUENUMSTART
        {
            // Cheque numbers are strings, so leading zeros survive, but comparing two of them
            // compares text rather than numeric value.
            get { return _CHEQUENUMSTART; }
            set
            {
                this._CHEQUENUMSTART = value;
            }
        }
        /// <summary>
        /// 支票结束号码
        /// </summary>
        [ModelDB]
        public string CHEQUENUMEND
        {
            get { return _CHEQUENUMEND; }
            set { this._CHEQUENUMEND = value; }
        }
        /// <summary>
        ///支票数量
        /// </summary>
        [ModelDB]
        public int CHEQUETOTAL
        {
            get { return _CHEQUETOTAL; }
            set { this._CHEQUETOTAL = value; }
        }
        public string ISDELETE
        {
            get { return _isdelete; }
            set { this._isdelete = value; }
        }
        /// <summary>
        /// DELETEUSER is backed by _deleteoperator and DELETEUSERREF by _deloperatorname, so the
        /// field names do not match the property names.
        /// </summary>
        public string DELETEUSER
        {
            get { return _deleteoperator; }
            set { this._deleteoperator = value; }
        }
        public string DELETEUSERREF
        {
            get { return _deloperatorname; }
            set { this._deloperatorname = value; }
        }
        public string DELETETIME
        {
            get { return _deletetime; }
            set { this._deletetime = value; }
        }

        public string ISLOCK
        {
            get { return _ISLOCK; }
            set { this._ISLOCK = value; }
        }
        [ModelDB]
        public string TYPE
        {
            get { return _TYPE; }
            set { _TYPE = value; }
        }
        [ModelDB]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { this._CURRENCY = value; }
        }
        [ModelDB]
        public string COMPANYID
        {
            get { return _companyid; }
            set { this._companyid = value; }
        }
        [ModelDB]
        public string BANKID
        {
            get { return _BANKID; }
            set { this._BANKID = value; }
        }
        public string ACCOUNTNAME
        {
            get { return _ACCOUNTNAME; }
            set { this._ACCOUNTNAME = value; }
        }
        #endregion
    }
}

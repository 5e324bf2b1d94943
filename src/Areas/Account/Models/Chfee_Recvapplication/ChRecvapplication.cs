/*
 * Carries the header of a bill stored in ch_fee_recvapplication as a plain data object, with
 * customer, currency, settlement choice, amounts, users and times. Every property is a bare
 * get/set. The only logic is the field initializers, which give a new instance BILLNO "*",
 * BILLSTATUS 1, CURR "RMB", SETTLETYPE 1 and today's date in RECVTIME. No amount, balance or rate
 * is derived from another. Only some properties carry ModelDB, while all public ones are
 * serialized to JSON.
 */
namespace CalbeRo.Areas.Account.Models.Chfee_Recvapplication {
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System;
    
    /// <summary>
    /// JsonObject with the default opt-out mode makes Newtonsoft serialize every public property
    /// here, with or without ModelDB.
    /// </summary>
    [JsonObject]
    public class ChRecvapplication : ModelObjectBillHead {        
        public ChRecvapplication() {
            // Assigned in the constructor so each instance names its table from creation;
            // TableName comes from ModelObjectBillHead.
            this.TableName = "ch_fee_recvapplication";
        }
        
        private string _gid = string.Empty;
        
        /// <summary>
        /// GID is the only property marked IsPrimary; the operation type 字女 is used as it stands.
        /// </summary>
        [ModelDB(IsPrimary=true, MDBType=ModelDBOprationType.字女)]
        public string GID {
            get {
                return this._gid;
            }
            set {
                this._gid = value;
            }
        }
        
        /// <summary>
        /// Starts as "*" rather than empty, so a new header has a non-empty bill number until
        /// something assigns one; nothing in this class replaces it.
        /// </summary>
        private string _billno = "*";
        
        [ModelDB()]
        public string BILLNO {
            get {
                return this._billno;
            }
            set {
                this._billno = value;
            }
        }
        
        /// <summary>
        /// BILLSTATUS starts at 1 and BILLSTATUSREF at a fixed text, but setting either never
        /// updates the other, and neither carries ModelDB.
        /// </summary>
        private int _billstatus = 1;
        
        public int BILLSTATUS {
            get {
                return this._billstatus;
            }
            set {
                this._billstatus = value;
            }
        }
        
        private string _billstatusref = "未提交";
        
        public string BILLSTATUSREF {
            get {
                return this._billstatusref;
            }
            set {
                this._billstatusref = value;
            }
        }
        
        /// <summary>
        /// Unlike the invoice line class, several text fields here have no initializer and stay
        /// null until set: this one, INVOICETITLE, APPLICANT, APPLICANTNAME, SETTLEUSER, AUDITUSER,
        /// COMPANYID, REMARK and INVOICENUMREMARK; readers must allow null.
        /// </summary>
        private string _customername;
        
        [ModelDB()]
        public string CUSTOMERNAME {
            get {
                return this._customername;
            }
            set {
                this._customername = value;
            }
        }
        
        /// <summary>
        /// Defaults to "RMB" for every new instance.
        /// </summary>
        private string _curr = "RMB";
        
        [ModelDB()]
        public string CURR {
            get {
                return this._curr;
            }
            set {
                this._curr = value;
            }
        }
        
        private string _invoicetitle;
        
        [ModelDB()]
        public string INVOICETITLE {
            get {
                return this._invoicetitle;
            }
            set {
                this._invoicetitle = value;
            }
        }
        
        /// <summary>
        /// SETTLETYPE starts at 1 and SETTLETYPEREF at an empty string; they are independent, so
        /// changing the type leaves the text as it was.
        /// </summary>
        private int _settletype = 1;
        
        [ModelDB()]
        public int SETTLETYPE {
            get {
                return this._settletype;
            }
            set {
                this._settletype = value;
            }
        }
        
        private string _settletyperef = "";
        
        public string SETTLETYPEREF {
            get {
                return this._settletyperef;
            }
            set {
                this._settletyperef = value;
            }
        }
        
        /// <summary>
        /// Kept as a string, not a DateTime; the initializer reads DateTime.Now from the local
        /// clock each time an instance is constructed and formats it as four-digit year, two-digit
        /// month and day joined by hyphens, so two objects built either side of midnight get
        /// different values.
        /// </summary>
        private string _recvtime = System.DateTime.Now.ToString("yyyy-MM-dd");
        
        [ModelDB()]
        public string RECVTIME {
            get {
                return this._recvtime;
            }
            set {
                this._recvtime = value;
            }
        }
        
        /// <summary>
        /// AMOUNTRMB, RATE, AMOUNTUSD and the three SETTLE amounts carry no ModelDB and are not
        /// computed from one another; for example, setting AMOUNTRMB to 700 and RATE to 7 leaves
        /// AMOUNTUSD at 0.
        /// </summary>
        private decimal _amountrmb = new decimal(0);
        
        public decimal AMOUNTRMB {
            get {
                return this._amountrmb;
            }
            set {
                this._amountrmb = value;
            }
        }
        
        private decimal _rate = new decimal(0);
        
        public decimal RATE {
            get {
                return this._rate;
            }
            set {
                this._rate = value;
            }
        }
        
        private decimal _amountusd = new decimal(0);
        
        public decimal AMOUNTUSD {
            get {
                return this._amountusd;
            }
            set {
                this._amountusd = value;
            }
        }
        
        private decimal _settlermb = new decimal(0);
        
        public decimal SETTLERMB {
            get {
                return this._settlermb;
            }
            set {
                this._settlermb = value;
            }
        }
        
        private decimal _settleusd = new decimal(0);
        
        public decimal SETTLEUSD {
            get {
                return this._settleusd;
            }
            set {
                this._settleusd = value;
            }
        }
        
        private decimal _settlerate = new decimal(0);
        
        public decimal SETTLERATE {
            get {
                return this._settlerate;
            }
            set {
                this._settlerate = value;
            }
        }
        
        private string _applicant;
        
        [ModelDB()]
        public string APPLICANT {
            get {
                return this._applicant;
            }
            set {
                this._applicant = value;
            }
        }
        
        private string _applicantname;
        
        public string APPLICANTNAME {
            get {
                return this._applicantname;
            }
            set {
                this._applicantname = value;
            }
        }
        
        /// <summary>
        /// APPLYTIME and ENTERTIME are nullable, null until assigned and marked ModelDB, unlike
        /// RECVTIME, which is always a formatted string.
        /// </summary>
        private System.Nullable<System.DateTime> _applytime = null;
        
        [ModelDB()]
        public System.Nullable<System.DateTime> APPLYTIME {
            get {
                return this._applytime;
            }
            set {
                this._applytime = value;
            }
        }
        
        private System.Nullable<System.DateTime> _entertime = null;
        
        [ModelDB()]
        public System.Nullable<System.DateTime> ENTERTIME {
            get {
                return this._entertime;
            }
            set {
                this._entertime = value;
            }
        }
        
        /// <summary>
        /// SETTLEUSER and SETTLETIME carry no ModelDB; SETTLETIME stays null until assigned.
        /// </summary>
        private string _settleuser;
        
        public string SETTLEUSER {
            get {
                return this._settleuser;
            }
            set {
                this._settleuser = value;
            }
        }
        
        private System.Nullable<System.DateTime> _settletime = null;
        
        public System.Nullable<System.DateTime> SETTLETIME {
            get {
                return this._settletime;
            }
            set {
                this._settletime = value;
            }
        }
        
        /// <summary>
        /// The field _audiuser backs AUDITUSER and _auditime backs AUDITTIME; neither property
        /// carries ModelDB.
        /// </summary>
        private string _audiuser;
        
        public string AUDITUSER {
            get {
                return this._audiuser;
            }
            set {
                this._audiuser = value;
            }
        }
        
        private System.Nullable<System.DateTime> _auditime = null;
        
        public System.Nullable<System.DateTime> AUDITTIME {
            get {
                return this._auditime;
            }
            set {
                this._auditime = value;
            }
        }
        
        /// <summary>
        /// PREAMOUNTRMB and PREAMOUNTUSD carry ModelDB, but the BALAMOUNT pair does not, and no
        /// balance is computed here: AMOUNTRMB 100 with PREAMOUNTRMB 30 still leaves BALAMOUNTRMB
        /// at 0 unless it is set.
        /// </summary>
        private decimal _preamountrmb = new decimal(0);
        
        [ModelDB()]
        public decimal PREAMOUNTRMB {
            get {
                return this._preamountrmb;
            }
            set {
                this._preamountrmb = value;
            }
        }
        
        private decimal _preamountusd = new decimal(0);
        
        [ModelDB()]
        public decimal PREAMOUNTUSD {
            get {
                return this._preamountusd;
            }
            set {
                this._preamountusd = value;
            }
        }
        
        private decimal _balamountrmb = new decimal(0);
        
        public decimal BALAMOUNTRMB {
            get {
                return this._balamountrmb;
            }
            set {
                this._balamountrmb = value;
            }
        }
        
        private decimal _balamountusd = new decimal(0);
        
        public decimal BALAMOUNTUSD {
            get {
                return this._balamountusd;
            }
            set {
                this._balamountusd = value;
            }
        }
        
        /// <summary>
        /// Null until assigned; nothing here fills it from the current user or context.
        /// </summary>
        private string _companyid;
        
        [ModelDB()]
        public string COMPANYID {
            get {
                return this._companyid;
            }
            set {
                this._companyid = value;
            }
        }
        
        private string _remark;
        
        [ModelDB()]
        public string REMARK {
            get {
                return this._remark;
            }
            set {
                this._remark = value;
            }
        }
        
        /// <summary>
        /// Marked ModelDB and null by default, like REMARK above it.
        /// </summary>
        private string _invoicenumremark;
        
        [ModelDB()]
        public string INVOICENUMREMARK {
            get {
                return this._invoicenumremark;
            }
            set {
                this._invoicenumremark = value;
            }
        }
    }
}

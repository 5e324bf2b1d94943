/*
 * Holds one application record as a bill head whose constructor points TableName at
 * ch_fee_balapplication and whose primary key is GID. Only some properties carry the ModelDB
 * attribute. RATE, the balance and settled amounts, AMOUNTOT, APPLICANTNAME, BILLSTATUSREF,
 * AUDITUSER and AUDITTIME carry none, so they travel as plain values on the object and in its
 * JSON. Every property simply reads and writes its own backing field. No setter validates its
 * input or derives one amount from another. Any conversion or balancing between the RMB and USD
 * figures happens outside this class.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao
{
    /// <summary>
    /// 收入报关申请单
    /// </summary>
    [JsonObject]
    [Serializable]
    public class ChBalapplication : ModelObjectBillHead
    {
        /// <summary>
        /// The key starts as an empty string rather than null, so a new record has an empty GID
        /// until one is assigned.
        /// </summary>
        private string _gid = string.Empty;
        /// <summary>
        /// New records start with the bill number "*" until a real number is set.
        /// </summary>
        private string _billno = "*";
        /// <summary>
        /// The numeric status and its display text start as a matching pair: 1 and "未提交". They are
        /// separate fields, so changing one never updates the other.
        /// </summary>
        private int _billstatus = 1;
        private string _billstatusref = "未提交";
        /// <summary>
        /// Fields without an initializer, such as this one, stay null until set.
        /// </summary>
        private string _customername;
        /// <summary>
        /// Currency starts empty rather than null. The comment on CURR gives RMB or USD as its
        /// values.
        /// </summary>
        private string _curr = "";
        /// <summary>
        /// All amounts and the rate start at zero. No setter recalculates another amount, so each
        /// figure must be set on its own.
        /// </summary>
        private decimal _amountrmb = 0M;
        private decimal _rate = 0M;
        private decimal _amountusd = 0M;
        private decimal _amountot = 0M;
        private decimal _balamountrmb = 0M;
        private decimal _balamountusd = 0M;
        private decimal _stlamountrmb = 0M;
        private decimal _stlamountusd = 0M;
        private string _applicant;
        private string _applicantname;
        /// <summary>
        /// The apply time is kept as text, while the entry and audit times are nullable DateTime
        /// values.
        /// </summary>
        private string _applytime = null;
        private DateTime? _entertime = null;
        /// <summary>
        /// Backing field for AUDITUSER.
        /// </summary>
        private string _audiuser;
        private DateTime? _auditime = null;
        private string _remark;
        private string _companyid;

        /// <summary>
        /// The constructor only sets TableName. Every other value comes from the field
        /// initializers.
        /// </summary>
        public ChBalapplication()
        {
            TableName = "ch_fee_balapplication";
        }
        /// <summary>
        /// GID is the only member marked as primary key, with IsPrimary set.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string GID
        {
            get
            {
                return _gid;
            }
            set
            {
                _gid = value;
            }
        }
        [ModelDB]
        public string BILLNO
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
            }
        }
        [ModelDB]
        public int BILLSTATUS
        {
            get
            {
                return _billstatus;
            }
            set
            {
                _billstatus = value;
            }
        }
        /// <summary>
        /// Carries no ModelDB attribute, so the status text is kept apart from the mapped numeric
        /// BILLSTATUS.
        /// </summary>
        public string BILLSTATUSREF
        {
            get
            {
                return _billstatusref;
            }
            set
            {
                _billstatusref = value;
            }
        }
        [ModelDB]
        public string CUSTOMERNAME
        {
            get
            {
                return _customername;
            }
            set
            {
                _customername = value;
            }
        }
        /// <summary>
        /// RMB/USD
        /// </summary>
        [ModelDB]
        public string CURR
        {
            get
            {
                return _curr;
            }
            set
            {
                _curr = value;
            }
        }
        /// <summary>
        /// The rate carries no ModelDB attribute, unlike the AMOUNTRMB and AMOUNTUSD values next to
        /// it.
        /// </summary>
        public decimal RATE
        {
            get
            {
                return _rate;
            }
            set
            {
                _rate = value;
            }
        }
        [ModelDB]
        public decimal AMOUNTRMB
        {
            get
            {
                return _amountrmb;
            }
            set
            {
                _amountrmb = value;
            }
        }
        [ModelDB]
        public decimal AMOUNTUSD
        {
            get
            {
                return _amountusd;
            }
            set
            {
                _amountusd = value;
            }
        }
        /// <summary>
        /// The balance and settled amounts in both currencies are plain properties without ModelDB.
        /// </summary>
        public decimal BALAMOUNTRMB
        {
            get
            {
                return _balamountrmb;
            }
            set
            {
                _balamountrmb = value;
            }
        }
        public decimal BALAMOUNTUSD
        {
            get
            {
                return _balamountusd;
            }
            set
            {
                _balamountusd = value;
            }
        }
        public decimal STLAMOUNTRMB
        {
            get
            {
                return _stlamountrmb;
            }
            set
            {
                _stlamountrmb = value;
            }
        }
        public decimal STLAMOUNTUSD
        {
            get
            {
                return _stlamountusd;
            }
            set
            {
                _stlamountusd = value;
            }
        }
        /// <summary>
        /// 核销实际金额
        /// </summary>
        public decimal AMOUNTOT
        {
            get
            {
                return _amountot;
            }
            set
            {
                _amountot = value;
            }
        }
        [ModelDB]
        public string APPLICANT
        {
            get
            {
                return _applicant;
            }
            set
            {
                _applicant = value;
            }
        }
        public string APPLICANTNAME
        {
            get
            {
                return _applicantname;
            }
            set
            {
                _applicantname = value;
            }
        }
        /// <summary>
        /// Holds text rather than a date. Any format is kept exactly as it is given.
        /// </summary>
        [ModelDB]
        public string APPLYTIME
        {
            get
            {
                return _applytime;
            }
            set
            {
                _applytime = value;
            }
        }
        /// <summary>
        /// The only member flagged with the DateTime type option. It is null until set.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.DateTime)]
        public DateTime? ENTERTIME
        {
            get
            {
                return _entertime;
            }
            set
            {
                _entertime = value;
            }
        }
        /// <summary>
        /// Exposes the field _audiuser under the name AUDITUSER.
        /// </summary>
        public string AUDITUSER
        {
            get
            {
                return _audiuser;
            }
            set
            {
                _audiuser = value;
            }
        }
        public DateTime? AUDITTIME
        {
            get
            {
                return _auditime;
            }
            set
            {
                _auditime = value;
            }
        }
        /// <summary>
        /// The company id starts as null, since its field has no initializer.
        /// </summary>
        [ModelDB]
        public string COMPANYID
        {
            get
            {
                return _companyid;
            }
            set
            {
                _companyid = value;
            }
        }
        [ModelDB]
        public string REMARK
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
    }
}

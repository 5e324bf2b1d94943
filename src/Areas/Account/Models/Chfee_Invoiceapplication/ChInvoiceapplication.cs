/*
 * Holds one invoice application record for the ch_fee_invoiceapplication table as a plain property
 * bag on top of ModelObjectBillHead, with no logic beyond field defaults and the table name set in
 * the constructor. Each public property only reads and writes its own private field, so values are
 * never checked, converted or derived from one another here. Properties carrying the ModelDB
 * attribute stand apart from untagged ones such as the *REF name fields, APPLYAMOUNT,
 * APPLICANTNAME, OPERATOR, OPERATETIME, ISAPPLY and FEEAMOUNT, so a new column needs a deliberate
 * choice about tagging. The JsonObject attribute, with Json.NET's default opt-out member
 * serialization, lets every public property be serialized whether tagged or not.
 */
using System;
using System.Web;
using HcUtility.Core;

namespace CalbeRo.Areas.Account.Models.Chfee_Invoiceapplication
{
    /// <summary>
    /// ch_fee_invoiceapplication 发票申请表 对应数据表模型
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ChInvoiceapplication : ModelObjectBillHead
    {
        /// <summary>
        /// Starts as an empty string rather than null, so a new record's key reads as blank until a
        /// value is assigned.
        /// </summary>
        private string _gid = string.Empty;    //发票流水号
        /// <summary>
        /// A new application starts with the literal "*" as its number rather than null or empty,
        /// so a test for an unnumbered bill sees "*" and not an empty value.
        /// </summary>
        private string _billno = "*";    //申请单号
        /// <summary>
        /// Starts at 1 and is paired with the status name default just below; nothing here derives
        /// one from the other, so changing one default without the other leaves a new record's code
        /// and name out of step.
        /// </summary>
        private int _billstatus = 1;    //申请单状态
        private string _billstatusref = "未提交";    //申请单状态名称
        private string _customername;    //客户短名称
        private string _actualcustomername;    //实际客户短名称(组合)
        /// <summary>
        /// Both currency codes default to the same "RMB" value but live in separate fields, so
        /// setting CURRENCY never changes RECVCURR, and the reverse.
        /// </summary>
        private string _curr = "RMB";    //发票金额货币种类
        private string _RECVCURR = "RMB";    //收款金额货币种类
        private string _invoiceno;    //发票号码
        private string _invoicenoref;    //发票号码名称
        private string _invoicecustname;    //发票客户名称
        /// <summary>
        /// The category code is held as the string "0", not a number, and its display name starts
        /// empty; the code and the name are set independently.
        /// </summary>
        private string _invoicecategory = "0";    //发票类别
        private string _invoicecategoryref = ""; //发票类别名称
        /// <summary>
        /// The amounts and the rate default to zero rather than null, so an unset rate reads as 0;
        /// decimal division by a zero RATE throws DivideByZeroException.
        /// </summary>
        private decimal _applyamount = 0;    //申请金额
        private decimal _otcurramount = 0;    //其他货币金额
        private decimal _invamount = 0;    //开票金额
        /// <summary>
        /// Starts empty and is never computed from INVAMOUNT here, so whoever sets the invoice
        /// amount has to set this text as well.
        /// </summary>
        private string _amountcapital = "";    //开票大写金额
        private decimal _rate = 0;    //汇率
        private string _applicant;    //申请人
        private string _applicantname;    //申请人名称
        /// <summary>
        /// Evaluated by the field initializer of each new instance, so it holds the day the object
        /// was created, not the day it is saved, as a year-month-day string with dashes formatted
        /// under the current culture.
        /// </summary>
        private string _applytime = System.DateTime.Now.ToString("yyyy-MM-dd");    //申请日期
        /// <summary>
        /// Unlike APPLYTIME, this stays null until assigned, so readers must handle a missing
        /// value.
        /// </summary>
        private DateTime? _entertime = null; //录入时间
        private string _operator;    //操作人
        private DateTime? _operatetime = null;  //操作时间
        private string _companyid;  //制单公司
        /// <summary>
        /// Defaults to false on every new instance.
        /// </summary>
        private bool _isapply = false;  //是否已申请开票
        private string _remark;    //备注
        private string _bsno;    //BSNO
        private string _mblno; //MBLNO
        private string _vesselvoyage; //船名/航次
        private string _etd; //开航日
        private string _pol; //起运港
        private string _pod; //目的港
        private string _custrateno;    //纳税人税号
        private string _custaddrtel;  //客户地址及电话
        private string _custbank;//客户开户行及账号

        /// <summary>
        /// The billing-company fields default to empty strings, while most other text fields here
        /// default to null.
        /// </summary>
        private string _PAYCOMPANYID = string.Empty;    //账单公司
        private string _PAYCOMPANYREF = string.Empty;    //账单公司名称
        /// <summary>
        /// Held as a string rather than a decimal like the other amounts, so any arithmetic on it
        /// needs parsing first, and it reads null until set.
        /// </summary>
        private string _feeamount; //费用金额

        /// <summary>
        /// ch_fee_invoiceapplication 发票申请表 构造函数
        /// </summary>
        public ChInvoiceapplication()
        {
            // Runs after all the field initializers above, so the defaults are already in place
            // when the table name is stored on the inherited TableName property.
            this.TableName = "ch_fee_invoiceapplication";
        }

        /// <summary>
        /// 发票流水号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.DBPrimaryKeyAbleToStringAndSetValue, IsPrimary = true)]
        public string GID
        {
            // The attribute marks this as the primary key; the value is returned exactly as
            // stored, with no trimming or generation here.
            get
            {
                return _gid;
            }
            set
            {
                _gid = value;
            }
        }

        /// <summary>
        /// 申请单号
        /// </summary>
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

        /// <summary>
        /// 申请单状态
        /// </summary>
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
        /// 申请单状态名称
        /// </summary>
        public string BILLSTATUSREF
        {
            // Carries no ModelDB attribute, unlike BILLSTATUS, and setting BILLSTATUS does not
            // update this name.
            get
            {
                return _billstatusref;
            }
            set
            {
                _billstatusref = value;
            }
        }

        /// <summary>
        /// 客户短名称
        /// </summary>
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
        /// 实际客户短名称(组合)
        /// </summary>
        [ModelDB]
        public string ACTUALCUSTOMERNAME
        {
            get
            {
                return _actualcustomername;
            }
            set
            {
                _actualcustomername = value;
            }
        }

        /// <summary>
        /// 发票金额货币种类
        /// </summary>
        [ModelDB]
        public string CURRENCY
        {
            // Exposed under the name CURRENCY while the backing field is _curr; the getter and
            // setter pass the value through unchanged.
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
        /// 收款金额货币种类
        /// </summary>
        [ModelDB]
        public string RECVCURR
        {
            get
            {
                return _RECVCURR;
            }
            set
            {
                _RECVCURR = value;
            }
        }

        /// <summary>
        /// 发票号码
        /// </summary>
        [ModelDB]
        public string INVOICENO
        {
            get
            {
                return _invoiceno;
            }
            set
            {
                _invoiceno = value;
            }
        }

        /// <summary>
        /// 发票号码名称
        /// </summary>
        public string INVOICENOREF
        {
            // Untagged companion of INVOICENO; it is not filled from INVOICENO here, so the two
            // can disagree.
            get
            {
                return _invoicenoref;
            }
            set
            {
                _invoicenoref = value;
            }
        }

        /// <summary>
        /// 发票客户名称
        /// </summary>
        [ModelDB]
        public string INVOICECUSTNAME
        {
            get
            {
                return _invoicecustname;
            }
            set
            {
                _invoicecustname = value;
            }
        }

        /// <summary>
        /// 发票类型
        /// </summary>
        [ModelDB]
        public string INVOICECATEGORY
        {
            get
            {
                return _invoicecategory;
            }
            set
            {
                _invoicecategory = value;
            }
        }

        /// <summary>
        /// 发票类型名称
        /// </summary>
        public string INVOICECATEGORYREF
        {
            get
            {
                return _invoicecategoryref;
            }
            set
            {
                _invoicecategoryref = value;
            }
        }

        /// <summary>
        /// 申请金额
        /// </summary>
        public decimal APPLYAMOUNT
        {
            // Unlike INVAMOUNT and OTCURRAMOUNT, this amount carries no ModelDB attribute.
            get
            {
                return _applyamount;
            }
            set
            {
                _applyamount = value;
            }
        }

        /// <summary>
        /// 其他货币金额
        /// </summary>
        [ModelDB]
        public decimal OTCURRAMOUNT
        {
            get
            {
                return _otcurramount;
            }
            set
            {
                _otcurramount = value;
            }
        }

        /// <summary>
        /// 开票金额
        /// </summary>
        [ModelDB]
        public decimal INVAMOUNT
        {
            get
            {
                return _invamount;
            }
            // Setting the invoice amount leaves AMOUNTCAPITAL, RATE and OTCURRAMOUNT unchanged;
            // each must be set on its own.
            set
            {
                _invamount = value;
            }
        }

        /// <summary>
        /// 开票大写金额
        /// </summary>
        [ModelDB]
        public string AMOUNTCAPITAL
        {
            get
            {
                return _amountcapital;
            }
            set {
                _amountcapital=value;
            }
        }

        /// <summary>
        /// 汇率
        /// </summary>
        [ModelDB]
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

        /// <summary>
        /// 申请人
        /// </summary>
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

        /// <summary>
        /// 申请人名称
        /// </summary>
        public string APPLICANTNAME
        {
            // Untagged name kept beside APPLICANT; the id and the name are set separately and
            // never checked against each other.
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
        /// 申请日期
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
        /// 录入时间
        /// </summary>
        [ModelDB]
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
        /// 操作人
        /// </summary>
        public string OPERATOR
        {
            // Neither OPERATOR nor OPERATETIME carries ModelDB, unlike ENTERTIME, and OPERATETIME,
            // like ENTERTIME, stays null until set.
            get
            {
                return _operator;
            }
            set
            {
                _operator = value;
            }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? OPERATETIME
        {
            get
            {
                return _operatetime;
            }
            set
            {
                _operatetime = value;
            }
        }

        /// <summary>
        /// 制单公司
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

        /// <summary>
        /// 是否已申请开票
        /// </summary>
        public bool ISAPPLY
        {
            // Carries no ModelDB attribute, so it stands apart from the tagged bill fields such as
            // BILLSTATUS.
            get
            {
                return _isapply;
            }
            set
            {
                _isapply = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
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
        /// <summary>
        /// BSNO
        /// </summary>
        [ModelDB]
        public string BSNO
        {
            get
            {
                return _bsno;
            }
            set
            {
                _bsno = value;
            }
        }
        /// <summary>
        /// MBLNO
        /// </summary>
        [ModelDB]
        public string MBLNO
        {
            get
            {
                return _mblno;
            }
            set
            {
                _mblno = value;
            }
        }
        /// <summary>
        /// 船名/航次（VESSELNAME/VOYAGE）
        /// </summary>
        [ModelDB]
        public string VESSELVOYAGE
        {
            get
            {
                return _vesselvoyage;
            }
            set
            {
                _vesselvoyage = value;
            }
        }
        /// <summary>
        /// ETD
        /// </summary>
        [ModelDB]
        public string ETD
        {
            // The sailing date is kept as free text, so no date format or range is enforced here.
            get
            {
                return _etd;
            }
            set
            {
                _etd = value;
            }
        }
         /// <summary>
        /// POL
        /// </summary>
        [ModelDB]
        public string POL
        {
            get
            {
                return _pol;
            }
            set
            {
                _pol = value;
            }
        }
         /// <summary>
        /// POD
        /// </summary>
        [ModelDB]
        public string POD
        {
            get
            {
                return _pod;
            }
            set
            {
                _pod = value;
            }
        }

        /// <summary>
        /// 纳税人税号
        /// </summary>
        [ModelDB]
        public string CUSTRATENO
        {
            // The tax number, address and bank fields default to null and accept any text without
            // checks.
            get
            {
                return _custrateno;
            }
            set
            {
                _custrateno = value;
            }
        }
        /// <summary>
        /// 客户地址及电话
        /// </summary>
        [ModelDB]
        public string CUSTADDRTEL
        {
            get
            {
                return _custaddrtel;
            }
            set { _custaddrtel = value; }
        }
        /// <summary>
        /// 客户开户行及账号
        /// </summary>
        [ModelDB]
        public string CUSTBANK
        {
            get
            {
                return _custbank;
            }
            set
            {
                _custbank = value;
            }
        }

        /// <summary>
        ///计费公司代码
        /// </summary>
        [ModelDB]
        public string PAYCOMPANYID
        {
            get
            {
                return _PAYCOMPANYID;
            }
            set
            {
                _PAYCOMPANYID = value;
            }
        }

        /// <summary>
        /// 计费公司名称
        /// </summary>
        public string PAYCOMPANYREF
        {
            // Only PAYCOMPANYID is tagged; this name is a separate untagged value that setting the
            // id does not refresh.
            get
            {
                return _PAYCOMPANYREF;
            }
            set
            {
                _PAYCOMPANYREF = value;
            }
        }

        public string FEEAMOUNT
        {
            // Has no ModelDB attribute and no XML doc summary, unlike the properties above.
            get
            {
                return _feeamount;
            }
            set { _feeamount = value; }
        }
    }
}

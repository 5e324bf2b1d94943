/*
 * Holds one cheque record for fee write-off: payer and payee bank details, the amount as a decimal
 * and as separate per-digit strings, the date with its upper-case forms, and void, audit and
 * creator information. The constructor fixes the table name. Most properties carry the ModelDB
 * attribute; the void, print, audit, remark, creator-name and status-description ones do not.
 * Nothing in the class computes one field from another, so the decimal amount, its upper-case text
 * and the digit strings agree only if callers set them together. ChCheckNo is a separate
 * one-property holder.
 */
using System;
using System.Data.Common;
using HcUtility;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.Account.Models.Chfee_cheque
{
    /// <summary>
    /// 核销开支票情况表
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ChCheque : ModelObjectBillHead
    {
        /// <summary>
        /// The base constructor runs before this body, so this assignment replaces any table name
        /// the base sets.
        /// </summary>
        public ChCheque() : base()
        {
            base.TableName = "ch_fee_cheque";
        }

        #region 数据库属性 MAP DB

        /// <summary>
        /// Backing field for CUSTOMERNAME, declared apart from its property further down; it starts
        /// null, unlike the empty-string GID.
        /// </summary>
        string _customername;

        private string _gid = string.Empty;
        /// <summary>
        /// ID[AUTOGUID:GET WHEN INSERT.UPDATE FORBIDDEN]
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.GetNew, IsPrimary = true)]
        public string GID{get { return _gid; }set { _gid = value; }}

        /// <summary>
        /// Starts as a single asterisk rather than empty, the same default ChCheckNo uses for its
        /// number, so a test for an empty bill number will not match a fresh object.
        /// </summary>
        private string _billno = "*";
        /// <summary>
        /// 单据号码
        /// </summary>
        [ModelDB()]
        public string BILLNO{get { return _billno; }set { _billno = value; }}

        /// <summary>
        /// 客户名称
        /// </summary>
        [ModelDB()]
        public  string CUSTOMERNAME { get { return _customername; } set { _customername = value; } }

        /// <summary>
        /// 支票号
        /// </summary>
        string _CHEQUENO;
        [ModelDB()]
        public string CHEQUENO { get { return _CHEQUENO; } set { _CHEQUENO = value; } }

        /// <summary>
        /// 客户名称
        /// </summary>
        string _CHEQUECUSTNAME;
        /// <summary>
        /// Kept separate from CUSTOMERNAME even though both carry the same description; setting one
        /// does not change the other.
        /// </summary>
        [ModelDB()]
        public string CHEQUECUSTNAME { get { return _CHEQUECUSTNAME; } set { _CHEQUECUSTNAME = value; } }

        /// <summary>
        /// 制单时间
        /// </summary>
        private string _CHEQUEMAKETIME = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// The default is taken once, when the object is constructed, as a four-digit year,
        /// two-digit month and two-digit day joined by hyphens. It is a string rather than a
        /// DateTime, so later assignments are not checked as dates.
        /// </summary>
        [ModelDB()]
        public string CHEQUEMAKETIME { get { return _CHEQUEMAKETIME; } set { _CHEQUEMAKETIME = value; } }
        /// <summary>
        /// 时间--年
        /// </summary>
        string _year;
        /// <summary>
        /// YEAR, MONTH and DAY start null and are not split out of CHEQUEMAKETIME here; callers
        /// must fill them to match the make time.
        /// </summary>
        [ModelDB()]
        public string YEAR { get { return _year; } set { _year = value; } }
        /// <summary>
        /// 时间--月
        /// </summary>
        string _month;
        [ModelDB()]
        public string MONTH { get { return _month; } set { _month = value; } }
        /// <summary>
        /// 时间--日
        /// </summary>
        string _day;
        [ModelDB()]
        public string DAY { get { return _day; } set { _day = value; } }
        /// <summary>
        /// 时间--年
        /// </summary>
        string _YEARUPPER;
        /// <summary>
        /// These are the upper-case counterparts of YEAR, MONTH and DAY despite sharing their
        /// descriptions; they are not derived here and start null.
        /// </summary>
        [ModelDB()]
        public string YEARUPPER { get { return _YEARUPPER; } set { _YEARUPPER = value; } }
        /// <summary>
        /// 时间--月
        /// </summary>
        string _MONTHUPPER;
        [ModelDB()]
        public string MONTHUPPER { get { return _MONTHUPPER; } set { _MONTHUPPER = value; } }
        /// <summary>
        /// 时间--日
        /// </summary>
        string _DAYUPPER;
        [ModelDB()]
        public string DAYUPPER { get { return _DAYUPPER; } set { _DAYUPPER = value; } }
        /// <summary>
        /// 制单时间(大写)
        /// </summary>
        private string _MAKETIMEUPPER = "";
        /// <summary>
        /// Starts empty rather than null and is not derived from CHEQUEMAKETIME, so a new object
        /// has a date but no upper-case form of it.
        /// </summary>
        [ModelDB()]
        public string MAKETIMEUPPER { get { return _MAKETIMEUPPER; } set { _MAKETIMEUPPER = value; } }
        /// <summary>
        /// 币种 默认人民币
        /// </summary>
        private string _CHEQUECURRENCY = "RMB";
        [ModelDB()]
        public string CHEQUECURRENCY { get { return _CHEQUECURRENCY; } set { _CHEQUECURRENCY = value; } }
        /// <summary>
        /// 金额
        /// </summary>
        private decimal _CHEQUEAMOUNT = 0;
        /// <summary>
        /// Decimal keeps amounts such as 0.10 exact. The upper-case text and per-digit fields below
        /// hold the same value only if callers keep them in step.
        /// </summary>
        [ModelDB()]
        public decimal CHEQUEAMOUNT { get { return _CHEQUEAMOUNT; } set { _CHEQUEAMOUNT = value; } }

        /// <summary>
        /// 票据类型 默认转账支票
        /// </summary>
        private string _CHEQUETYPE = "转账支票";
        [ModelDB()]
        public string CHEQUETYPE { get { return _CHEQUETYPE; } set { _CHEQUETYPE = value; } }

        /// <summary>
        /// 用途
        /// </summary>
        string _PURPOSE;
        [ModelDB()]
        public string PURPOSE { get { return _PURPOSE; } set { _PURPOSE = value; } }

        /// <summary>
        /// 密码
        /// </summary>
        string _PASSWORD;
        [ModelDB()]
        public string PASSWORD { get { return _PASSWORD; } set { _PASSWORD = value; } }

        /// <summary>
        ///金额(大写)
        /// </summary>
        private string _CHEQUEAMOUNTUPPER = "";
        /// <summary>
        /// Empty by default, so a fresh object's zero amount has no upper-case text.
        /// </summary>
        [ModelDB()]
        public string CHEQUEAMOUNTUPPER { get { return _CHEQUEAMOUNTUPPER; } set { _CHEQUEAMOUNTUPPER = value; } }

        /// <summary>
        /// 百亿位
        /// </summary>
        string _baiyi;
        /// <summary>
        /// The twelve fields from BAIYI down to FEN hold one place each, from the largest place
        /// down to fen. By those places, 1234.56 puts 1, 2, 3, 4, 5 and 6 in QIAN, BAI, SHI, YUAN,
        /// JIAO and FEN, and leaves the higher places for the caller to fill or blank.
        /// </summary>
        [ModelDB()]
        public string BAIYI { get { return _baiyi; } set { _baiyi = value; } }

        /// <summary>
        /// 拾亿位
        /// </summary>
        string _shiyi;
        [ModelDB()]
        public string SHIYI { get { return _shiyi; } set { _shiyi = value; } }

        /// <summary>
        /// 千万位
        /// </summary>
        string _qianwan;
        [ModelDB()]
        public string QIANWAN { get { return _qianwan; } set { _qianwan = value; } }

        /// <summary>
        /// 百万位
        /// </summary>
        string _baiwan;
        [ModelDB()]
        public string BAIWAN { get { return _baiwan; } set { _baiwan = value; } }

        /// <summary>
        /// 拾万位
        /// </summary>
        string _shiwan;
        [ModelDB()]
        public string SHIWAN { get { return _shiwan; } set { _shiwan = value; } }

        /// <summary>
        /// 万位
        /// </summary>
        string _wan;
        [ModelDB()]
        public string WAN { get { return _wan; } set { _wan = value; } }

        /// <summary>
        /// 千位
        /// </summary>
        string _qian;
        [ModelDB()]
        public string QIAN { get { return _qian; } set { _qian = value; } }

        /// <summary>
        /// 百位
        /// </summary>
        string _bai;
        [ModelDB()]
        public string BAI { get { return _bai; } set { _bai = value; } }

        /// <summary>
        /// 拾位
        /// </summary>
        string _shi;
        [ModelDB()]
        public string SHI { get { return _shi; } set { _shi = value; } }
        /// <summary>
        /// 元位
        /// </summary>
        string _yuan;
        [ModelDB()]
        public string YUAN { get { return _yuan; } set { _yuan = value; } }
        /// <summary>
        /// 角位
        /// </summary>
        string _jiao;
        [ModelDB()]
        public string JIAO { get { return _jiao; } set { _jiao = value; } }
        /// <summary>
        /// 分位
        /// </summary>
        string _fen;
        [ModelDB()]
        public string FEN { get { return _fen; } set { _fen = value; } }


        /// <summary>
        /// 作废标识
        /// </summary>
        string _isdelete;
        /// <summary>
        /// The fields from here through ISPRINT carry no ModelDB attribute, unlike the cheque
        /// fields around them. This flag is a string whose unset value is null.
        /// </summary>
        public string ISDELETE { get { return _isdelete; } set { _isdelete = value; } }

        /// <summary>
        /// 作废操作人
        /// </summary>
        string _deleteoperator;
        public string DELETEOPERATOR { get { return _deleteoperator; } set { _deleteoperator = value; } }

        /// <summary>
        /// 作废操作人名称
        /// </summary>
        string _deloperatorname;
        public string DELOPERATORNAME { get { return _deloperatorname; } set { _deloperatorname = value; } }

        /// <summary>
        /// 作废时间
        /// </summary>
        string _deletetime = "";
        /// <summary>
        /// Starts as an empty string while AUDITDATE starts null, so checks for an unset time must
        /// handle both forms.
        /// </summary>
        public string DELETETIME { get { return _deletetime; } set { _deletetime = value; } }

        /// <summary>
        /// 打印
        /// </summary>
        string _isprint;
        public string ISPRINT { get { return _isprint; } set { _isprint = value; } }

        /// <summary>
        /// 付款行行名
        /// </summary>
        string _PAYBANK;
        [ModelDB()]
        public string PAYBANK { get { return _PAYBANK; } set { _PAYBANK = value; } }

        /// <summary>
        /// 付款行帐号
        /// </summary>
        string _PAYBANKACCOUNT;
        [ModelDB()]
        public string PAYBANKACCOUNT { get { return _PAYBANKACCOUNT; } set { _PAYBANKACCOUNT = value; } }

      

        /// <summary>
        /// 收款行行名
        /// </summary>
        string _PAYEEBANK;
        [ModelDB()]
        public string PAYEEBANK { get { return _PAYEEBANK; } set { _PAYEEBANK = value; } }

        /// <summary>
        /// 收款行帐号
        /// </summary>
        string _PAYEEBANKACCOUNT;
        [ModelDB()]
        public string PAYEEBANKACCOUNT { get { return _PAYEEBANKACCOUNT; } set { _PAYEEBANKACCOUNT = value; } }

        /// <summary>
        /// 收款人地址
        /// </summary>
        string _PAYEEADR;
        [ModelDB()]
        public string PAYEEADR { get { return _PAYEEADR; } set { _PAYEEADR = value; } }

        /// <summary>
        /// 审核标识
        /// </summary>
        bool _ISAUDIT = false;
        /// <summary>
        /// A bool defaulting to false, unlike the string ISDELETE and ISPRINT flags, whose unset
        /// value is null.
        /// </summary>
        public bool ISAUDIT { get { return _ISAUDIT; } set { _ISAUDIT = value; } }

        /// <summary>
        /// 审核操作人
        /// </summary>
        string _AUDITOPERATOR;
        public string AUDITOPERATOR { get { return _AUDITOPERATOR; } set { _AUDITOPERATOR = value; } }

        /// <summary>
        /// 审核时间
        /// </summary>
        string _AUDITDATE = null;
        public string AUDITDATE { get { return _AUDITDATE; } set { _AUDITDATE = value; } }

        /// <summary>
        /// 制单人【必填CREATETIME和OPERATOR一致】
        /// </summary>
        string _CREATEUSER;
        [ModelDB()]
        public string CREATEUSER { get { return _CREATEUSER; } set { _CREATEUSER = value; } }
        /// <summary>
        /// 制单人姓名
        /// </summary>
        string _CREATEUSERREF;
        public string CREATEUSERREF { get { return _CREATEUSERREF; } set { _CREATEUSERREF = value; } }
        /// <summary>
        /// 制单时间
        /// </summary>
        string _CREATETIME;
        /// <summary>
        /// CHEQUEMAKETIME also describes a make time and defaults to the construction date, but
        /// this field has no default and starts null.
        /// </summary>
        [ModelDB()]
        public string CREATETIME { get { return _CREATETIME; } set { _CREATETIME = value; } }
        /// <summary>
        /// 备注
        /// </summary>
        string _remark;
        public string REMARK { get { return _remark; } set { _remark = value; } }

        /// <summary>
        /// 公司编码
        /// </summary>
        string _companyid;
        [ModelDB()]
        public string COMPANYID { get { return _companyid; } set { _companyid = value; } }


        /// <summary>
        /// 单据状态
        /// </summary>
        private int _billstatus = 2;
        /// <summary>
        /// Status 2 is paired by default with the description text in BILLSTATUSREF. Nothing here
        /// keeps the two in step, so changing BILLSTATUS alone leaves the description stale.
        /// </summary>
        [ModelDB()]
        public int BILLSTATUS { get { return _billstatus; } set { _billstatus = value; } }

        /// <summary>
        /// 单据状态描述
        /// </summary>
        private string _billstatusref = "未锁定";
        public string BILLSTATUSREF { get { return _billstatusref; } set { _billstatusref = value; } }

        /// <summary>
        /// 支票本ID
        /// </summary>
        string _BANKID;
        [ModelDB()]
        public string BANKID { get { return _BANKID; } set { _BANKID = value; } }
        #endregion
    }

    /// <summary>
    /// Does not derive from ModelObjectBillHead and has no table name or ModelDB attributes, so it
    /// is only a plain JSON-serializable holder. Its number defaults to an asterisk, like BILLNO.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ChCheckNo
    {
        private string _Invno = "*";
        public string INVNO { get { return _Invno; } set { _Invno = value; } }
    }
}

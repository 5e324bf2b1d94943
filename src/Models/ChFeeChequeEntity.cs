/*
 * Carries the data for one printed settlement cheque: reference numbers, payer and payee, issue
 * date, amount, bank details, and print, audit and deletion status. Besides the raw values it
 * keeps several pre-rendered forms of the same facts. The issue date is held as YEAR/MONTH/DAY
 * strings plus their capital-numeral forms, and the amount as CHEQUEAMOUNTUPPER plus one string
 * per place value from BAIYI down to FEN. Every property only stores and returns its field, so
 * none of these forms is derived from CHEQUEAMOUNT or CHEQUEMAKETIME here; whoever fills the
 * object must write each form so they agree.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 费用结算票据。
    /// </summary>
    public class ChFeeChequeEntity
    {
        /// <summary>
        /// Sets nothing, so every string starts null, the amount at zero and CHEQUETYPE at 0, with
        /// all flags false: a fresh object reads as unaudited, unprinted and not deleted.
        /// </summary>
        public ChFeeChequeEntity()
        {
        }

        #region Model
        private string _GID;
        /// <summary>
        /// _CHEQUENO, _BILLNO and _PAYSETTLEBILLNO are three separate references kept as text;
        /// nothing here links them or checks them against each other.
        /// </summary>
        private string _CHEQUENO;
        private string _BILLNO;
        private string _PAYSETTLEBILLNO;
        private string _CUSTOMERNAME;
        private string _CHEQUECUSTNAME;
        /// <summary>
        /// _CHEQUEMAKETIME holds the issue date as a DateTime, while _MAKETIMEUPPER and _YEAR
        /// through _DAYUPPER hold text versions; changing one does not touch the others.
        /// </summary>
        private DateTime _CHEQUEMAKETIME;
        private string _MAKETIMEUPPER;
        private string _YEAR;
        private string _MONTH;
        private string _DAY;
        private string _YEARUPPER;
        private string _MONTHUPPER;
        private string _DAYUPPER;
        private string _PURPOSE;
        private string _PASSWORD;
        private string _CHEQUECURRENCY;
        /// <summary>
        /// _CHEQUETYPE is an int, so any integer is accepted even though only 1 and 0 carry a
        /// meaning in the property note; a default object reads as 0.
        /// </summary>
        private int _CHEQUETYPE;
        /// <summary>
        /// Decimal keeps cent values such as 0.01 exact, and this is the only numeric form of the
        /// amount; the digit strings below and CHEQUEAMOUNTUPPER are text copies.
        /// </summary>
        private decimal _CHEQUEAMOUNT;
        private string _CHEQUEAMOUNTUPPER;
        /// <summary>
        /// _BAIYI through _FEN are thirteen strings, one per place from ten-billion down to fen.
        /// For 12345.67 the digits would sit as 1 in _WAN, 2 in _QIAN, 3 in _BAI, 4 in _SHI, 5 in
        /// _YUAN, 6 in _JIAO and 7 in _FEN, with the higher places left for the caller to fill or
        /// blank.
        /// </summary>
        private string _BAIYI;
        private string _SHIYI;
        private string _YI;
        private string _QIANWAN;
        private string _BAIWAN;
        private string _SHIWAN;
        private string _WAN;
        private string _QIAN;
        private string _BAI;
        private string _SHI;
        private string _YUAN;
        private string _JIAO;
        private string _FEN;
        private string _UNIT;
        /// <summary>
        /// _ISDELETE, _DELETEOPERATOR, _DELETECAUSE and _DELETETIME record a deletion as data on
        /// the object; setting the flag does not fill the other three.
        /// </summary>
        private bool _ISDELETE;
        private string _DELETEOPERATOR;
        private string _DELETECAUSE;
        private DateTime _DELETETIME;
        private bool _ISPRINT;
        private string _PAYBANK;
        private string _PAYBANKACCOUNT;
        private string _PAYEEBANK;
        private string _PAYEEBANKACCOUNT;
        private string _PAYEEADR;
        /// <summary>
        /// _ISAUDIT is a bool, so the 0/1 in its property note map to false/true. _AUDITOPERATOR
        /// and _AUDITDATE are kept separately and are not cleared when the flag goes back to false.
        /// </summary>
        private bool _ISAUDIT;
        private string _AUDITOPERATOR;
        private DateTime _AUDITDATE;
        private string _CREATEUSER;
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }
        /// <summary>
        /// 票据号
        /// </summary>
        public string CHEQUENO
        {
            set { _CHEQUENO = value; }
            get { return _CHEQUENO; }
        }
        /// <summary>
        /// 关联票号
        /// </summary>
        public string BILLNO
        {
            set { _BILLNO = value; }
            get { return _BILLNO; }
        }
        /// <summary>
        /// 付款通知单号
        /// </summary>
        public string PAYSETTLEBILLNO
        {
            set { _PAYSETTLEBILLNO = value; }
            get { return _PAYSETTLEBILLNO; }
        }
        /// <summary>
        /// 结算单位（支票客户）
        /// </summary>
        public string CUSTOMERNAME
        {
            set { _CUSTOMERNAME = value; }
            get { return _CUSTOMERNAME; }
        }
        /// <summary>
        /// 支付单位（收款人）
        /// </summary>
        public string CHEQUECUSTNAME
        {
            // CUSTOMERNAME and CHEQUECUSTNAME name two different parties, and swapping them is not
            // caught anywhere in this class.
            set { _CHEQUECUSTNAME = value; }
            get { return _CHEQUECUSTNAME; }
        }
        /// <summary>
        /// 支票签发日期
        /// </summary>
        public DateTime CHEQUEMAKETIME
        {
            set { _CHEQUEMAKETIME = value; }
            get { return _CHEQUEMAKETIME; }
        }
        /// <summary>
        /// 支票签发日期大写
        /// </summary>
        public string MAKETIMEUPPER
        {
            set { _MAKETIMEUPPER = value; }
            get { return _MAKETIMEUPPER; }
        }
        /// <summary>
        /// 支票签发日期 年
        /// </summary>
        public string YEAR
        {
            set { _YEAR = value; }
            get { return _YEAR; }
        }
        /// <summary>
        /// 支票签发日期 月
        /// </summary>
        public string MONTH
        {
            set { _MONTH = value; }
            get { return _MONTH; }
        }
        /// <summary>
        /// 支票签发日期 日
        /// </summary>
        public string DAY
        {
            set { _DAY = value; }
            get { return _DAY; }
        }
        /// <summary>
        /// 支票签发日期 年（大写）
        /// </summary>
        public string YEARUPPER
        {
            set { _YEARUPPER = value; }
            get { return _YEARUPPER; }
        }
        /// <summary>
        /// 支票签发日期 月（大写）
        /// </summary>
        public string MONTHUPPER
        {
            set { _MONTHUPPER = value; }
            get { return _MONTHUPPER; }
        }
        /// <summary>
        /// 支票签发日期 日（大写）
        /// </summary>
        public string DAYUPPER
        {
            set { _DAYUPPER = value; }
            get { return _DAYUPPER; }
        }
        /// <summary>
        /// 支票用途
        /// </summary>
        public string PURPOSE
        {
            set { _PURPOSE = value; }
            get { return _PURPOSE; }
        }
        /// <summary>
        /// 支付密码
        /// </summary>
        public string PASSWORD
        {
            set { _PASSWORD = value; }
            get { return _PASSWORD; }
        }
        /// <summary>
        /// 支票超额标志
        /// </summary>
        public string CHEQUECURRENCY
        {
            set { _CHEQUECURRENCY = value; }
            get { return _CHEQUECURRENCY; }
        }
        /// <summary>
        /// 支票类型：1-正支票 0-反支票
        /// </summary>
        public int CHEQUETYPE
        {
            set { _CHEQUETYPE = value; }
            get { return _CHEQUETYPE; }
        }
        /// <summary>
        /// 支票金额
        /// </summary>
        public decimal CHEQUEAMOUNT
        {
            set { _CHEQUEAMOUNT = value; }
            get { return _CHEQUEAMOUNT; }
        }
        /// <summary>
        /// 支票金额大写
        /// </summary>
        public string CHEQUEAMOUNTUPPER
        {
            // CHEQUEAMOUNTUPPER is its own string and is not recomputed when CHEQUEAMOUNT changes,
            // so setting only the amount leaves the written-out form stale.
            set { _CHEQUEAMOUNTUPPER = value; }
            get { return _CHEQUEAMOUNTUPPER; }
        }
        /// <summary>
        /// 百亿
        /// </summary>
        public string BAIYI
        {
            set { _BAIYI = value; }
            get { return _BAIYI; }
        }
        /// <summary>
        /// 拾亿
        /// </summary>
        public string SHIYI
        {
            set { _SHIYI = value; }
            get { return _SHIYI; }
        }
        /// <summary>
        /// 亿
        /// </summary>
        public string YI
        {
            set { _YI = value; }
            get { return _YI; }
        }
        /// <summary>
        /// 仟万
        /// </summary>
        public string QIANWAN
        {
            set { _QIANWAN = value; }
            get { return _QIANWAN; }
        }
        /// <summary>
        /// 佰万
        /// </summary>
        public string BAIWAN
        {
            set { _BAIWAN = value; }
            get { return _BAIWAN; }
        }
        /// <summary>
        /// 拾万
        /// </summary>
        public string SHIWAN
        {
            set { _SHIWAN = value; }
            get { return _SHIWAN; }
        }
        /// <summary>
        /// 万
        /// </summary>
        public string WAN
        {
            set { _WAN = value; }
            get { return _WAN; }
        }
        /// <summary>
        /// 仟
        /// </summary>
        public string QIAN
        {
            set { _QIAN = value; }
            get { return _QIAN; }
        }
        /// <summary>
        /// 佰
        /// </summary>
        public string BAI
        {
            set { _BAI = value; }
            get { return _BAI; }
        }
        /// <summary>
        /// 拾
        /// </summary>
        public string SHI
        {
            set { _SHI = value; }
            get { return _SHI; }
        }
        /// <summary>
        /// Holds the units-of-yuan digit, the place between SHI and JIAO in the per-digit amount
        /// layout.
        /// </summary>
        public string YUAN
        {
            set { _YUAN = value; }
            get { return _YUAN; }
        }
        /// <summary>
        /// 角
        /// </summary>
        public string JIAO
        {
            set { _JIAO = value; }
            get { return _JIAO; }
        }
        /// <summary>
        /// 分
        /// </summary>
        public string FEN
        {
            set { _FEN = value; }
            get { return _FEN; }
        }
        /// <summary>
        /// 货币
        /// </summary>
        public string UNIT
        {
            // UNIT is free text and is not tied to CHEQUECURRENCY; the two are separate strings.
            set { _UNIT = value; }
            get { return _UNIT; }
        }
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool ISDELETE
        {
            set { _ISDELETE = value; }
            get { return _ISDELETE; }
        }
        /// <summary>
        /// 删除操作员
        /// </summary>
        public string DELETEOPERATOR
        {
            set { _DELETEOPERATOR = value; }
            get { return _DELETEOPERATOR; }
        }
        /// <summary>
        /// 删除原因
        /// </summary>
        public string DELETECAUSE
        {
            set { _DELETECAUSE = value; }
            get { return _DELETECAUSE; }
        }
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            set { _DELETETIME = value; }
            get { return _DELETETIME; }
        }
        /// <summary>
        /// 是否打印
        /// </summary>
        public bool ISPRINT
        {
            // Nothing in this class sets ISPRINT, so it stays false until assigned.
            set { _ISPRINT = value; }
            get { return _ISPRINT; }
        }
        /// <summary>
        /// 出票行
        /// </summary>
        public string PAYBANK
        {
            // PAYBANK and PAYBANKACCOUNT describe the issuing side, and PAYEEBANK,
            // PAYEEBANKACCOUNT and PAYEEADR the receiving side. All five are unchecked text, so
            // account numbers keep any spaces or leading zeros exactly as written.
            set { _PAYBANK = value; }
            get { return _PAYBANK; }
        }
        /// <summary>
        /// 出票行账户
        /// </summary>
        public string PAYBANKACCOUNT
        {
            set { _PAYBANKACCOUNT = value; }
            get { return _PAYBANKACCOUNT; }
        }
        /// <summary>
        /// 收款人开户行
        /// </summary>
        public string PAYEEBANK
        {
            set { _PAYEEBANK = value; }
            get { return _PAYEEBANK; }
        }
        /// <summary>
        /// 收款人账号
        /// </summary>
        public string PAYEEBANKACCOUNT
        {
            set { _PAYEEBANKACCOUNT = value; }
            get { return _PAYEEBANKACCOUNT; }
        }
        /// <summary>
        /// 收款人地址
        /// </summary>
        public string PAYEEADR
        {
            set { _PAYEEADR = value; }
            get { return _PAYEEADR; }
        }
        /// <summary>
        /// 是否审核（0～未审核，1～已审核）
        /// </summary>
        public bool ISAUDIT
        {
            set { _ISAUDIT = value; }
            get { return _ISAUDIT; }
        }
        /// <summary>
        /// 审核操作员
        /// </summary>
        public string AUDITOPERATOR
        {
            set { _AUDITOPERATOR = value; }
            get { return _AUDITOPERATOR; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime AUDITDATE
        {
            // AUDITDATE reads DateTime.MinValue until assigned, so an unaudited object shows that
            // value rather than null.
            set { _AUDITDATE = value; }
            get { return _AUDITDATE; }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            // No setter in this class updates MODIFIEDTIME, so changes to other properties leave
            // it as last assigned.
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }
        #endregion Model

    }
}

/*
 * Holds one set of finance settings as a flat bag of properties: templates, on/off flags, text
 * rules for generating fee descriptions, currency conversion formulas and rates, and who last
 * changed the set. Each property only reads and writes a private field, with no validation, so
 * flags and strings stay independent even where one acts as a switch for another. Every field has
 * an initialiser. A fresh instance therefore carries a new GID, zeros, false, empty strings and
 * the current local time rather than nulls.
 */
using System;

namespace CalbeRo.Models
{
    public partial class CwDesignEntity
    {
        #region
        /// <summary>
        /// Each new instance draws a fresh GUID in the hyphenated 36-character form, which has no
        /// spaces, so Trim leaves it unchanged. A caller filling the object from an existing record
        /// must overwrite GID, or the instance keeps its random key.
        /// </summary>
        private string _gid = System.Guid.NewGuid().ToString().Trim();
        /// <summary>
        /// 唯一标识
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }


        #endregion

        #region
        /// <summary>
        /// The software code is an int starting at 0. No range is enforced, so any int, negative
        /// included, is accepted.
        /// </summary>
        private int _fsoftcode=0;
        /// <summary>
        /// 00 财务软件编码
        /// </summary>
        public int FSOFTCODE
        {
            set { _fsoftcode = value; }
            get { return _fsoftcode; }
        }
        #endregion
        

        #region
        /// <summary>
        /// Template fields start as "" rather than null, so readers can call string methods on them
        /// without a null check, unless a caller has set null through the property.
        /// </summary>
        private string _tvw = "";
        /// <summary>
        /// 运价审核出账/应收应付表头模板 
        /// </summary>
        public string TVW
        {
            set { _tvw = value; }
            get { return _tvw; }
        }
        #endregion


        #region
        /// <summary>
        /// This detail template goes with TVW, the header template for the same rate-review billing
        /// screen, but the two are stored and set separately.
        /// </summary>
        private string _cpvw = "";
        /// <summary>
        /// 运价审核出账/应收应付明细模板
        /// </summary>
        public string CPVW
        {
            set { _cpvw = value; }
            get { return _cpvw; }
        }
        #endregion
        #region
        private string _crtw = "";
        /// <summary>
        /// 业务关单/账单转账明细模板
        /// </summary>
        public string CRTW
        {
            set { _crtw = value; }
            get { return _crtw; }
        }
        #endregion


        #region
        /// <summary>
        /// BPVW and BRTW cover bill-of-lading fees: one holds the receivable/payable detail
        /// template, the other the transfer detail template.
        /// </summary>
        private string _bpvw = "";
        /// <summary>
        /// 提单费用应收应付明细模板
        /// </summary>
        public string BPVW
        {
            set { _bpvw = value; }
            get { return _bpvw; }
        }
        #endregion


        #region
        private string _brtw = "";
        /// <summary>
        /// 提单费用转账明细模板
        /// </summary>
        public string BRTW
        {
            set { _brtw = value; }
            get { return _brtw; }
        }
        #endregion

        #region
        /// <summary>
        /// Boolean options here default to false, so a new instance has each of them off until a
        /// caller switches it on.
        /// </summary>
        private bool _istcoiied = false;
        /// <summary>
        /// 应收应付出账允许单费用控制
        /// </summary>
        public bool ISTCOIIED
        {
            set { _istcoiied = value; }
            get { return _istcoiied; }
        }
        #endregion

        #region
        private bool _isuapge = false;
        /// <summary>
        /// 编辑状态应收应付出账允许修改金额
        /// </summary>
        public bool ISUAPGE
        {
            set { _isuapge = value; }
            get { return _isuapge; }
        }
        #endregion

        #region
        /// <summary>
        /// AMCODE is an int rather than a bool, and this class gives its values no meaning beyond
        /// the starting 0.
        /// </summary>
        private int _amcode=0;
        /// <summary>
        /// 出账后重新生成凭证
        /// </summary>
        public int AMCODE
        {
            set { _amcode = value; }
            get { return _amcode; }
        }
        #endregion

        #region
        /// <summary>
        /// The bookkeeper names for confirming, un-confirming and deleting a billing are free text
        /// defaulting to "", with no check that they name real users.
        /// </summary>
        private string _caname = "";
        /// <summary>
        /// 确认出账记账员
        /// </summary>
        public string CANAME
        {
            set { _caname = value; }
            get { return _caname; }
        }
        #endregion

        #region
        private string _saname = "";
        /// <summary>
        /// 反确认出账记账员
        /// </summary>
        public string SANAME
        {
            set { _saname = value; }
            get { return _saname; }
        }
        #endregion

        #region
        private string _daname = "";
        /// <summary>
        /// 删除出账记账员
        /// </summary>
        public string DANAME
        {
            set { _daname = value; }
            get { return _daname; }
        }
        #endregion

        #region
        /// <summary>
        /// PANAEM is typed as a string while its description reads as a yes/no choice; whatever
        /// text is assigned is stored unchanged.
        /// </summary>
        private string _panaem = "";
        /// <summary>
        /// 出账确认状态下是否重新生成凭证
        /// </summary>
        public string PANAEM
        {
            set { _panaem = value; }
            get { return _panaem; }
        }
        #endregion

        #region
        /// <summary>
        /// The attachment count starts at 0 and accepts any int, including negatives.
        /// </summary>
        private int _affixno = 0;
        /// <summary>
        /// 统计业务关单/账单单投附件数量
        /// </summary>
        public int AFFIXNO
        {
            set { _affixno = value; }
            get { return _affixno; }
        }
        #endregion

        #region
        /// <summary>
        /// The two footer flags are independent. Receivable/payable totals and invoice totals can
        /// be shown together, separately or not at all.
        /// </summary>
        private bool _isattnotcvvgv = false;
        /// <summary>
        /// 业务关单/账单表尾统计应收应付
        /// </summary>
        public bool ISATTNOTCVVGV
        {
            set { _isattnotcvvgv = value; }
            get { return _isattnotcvvgv; }
        }
        #endregion

        #region
        private bool _isatbgv = false;
        /// <summary>
        /// 业务关单/账单表尾统计发票
        /// </summary>
        public bool ISATBGV
        {
            set { _isatbgv = value; }
            get { return _isatbgv; }
        }
        #endregion

        #region
        private bool _ismgsc = false;
        /// <summary>
        /// 应收应付出账更新提单团体运价
        /// </summary>
        public bool ISMGSC
        {
            set { _ismgsc = value; }
            get { return _ismgsc; }
        }
        #endregion

        #region
        private bool _isvbm = false;
        /// <summary>
        /// 应收应付出账验证费用范围
        /// </summary>
        public bool ISVBM
        {
            set { _isvbm = value; }
            get { return _isvbm; }
        }
        #endregion

        #region
        /// <summary>
        /// The seven un-transfer cheque switches from ISCLIENTNAME through ISETD, plus ISBILLNO
        /// further down, each default to false and are set one at a time. Turning one on does not
        /// change the others.
        /// </summary>
        private bool _isclientname = false;
        /// <summary>
        /// 应收应付出账反转账开启货主支票
        /// </summary>
        public bool ISCLIENTNAME
        {
            set { _isclientname = value; }
            get { return _isclientname; }
        }
        #endregion

        #region
        private bool _iscotcode = false;
        /// <summary>
        /// 应收应付出账反转账开启代理支票
        /// </summary>
        public bool ISCOTCODE
        {
            set { _iscotcode = value; }
            get { return _iscotcode; }
        }
        #endregion

        #region
        private bool _iscustno = false;
        /// <summary>
        /// 应收应付出账反转账开启提单支票
        /// </summary>
        public bool ISCUSTNO
        {
            set { _iscustno = value; }
            get { return _iscustno; }
        }
        #endregion

        #region
        private bool _ismblno = false;
        /// <summary>
        /// 应收应付出账反转账开启分单支票
        /// </summary>
        public bool ISMBLNO
        {
            set { _ismblno = value; }
            get { return _ismblno; }
        }
        #endregion

        #region
        private bool _isvessel = false;
        /// <summary>
        /// 应收应付出账反转账开启船名支票
        /// </summary>
        public bool ISVESSEL
        {
            set { _isvessel = value; }
            get { return _isvessel; }
        }
        #endregion

        #region
        private bool _isvoyno = false;
        /// <summary>
        /// 应收应付出账反转账开启航次支票
        /// </summary>
        public bool ISVOYNO
        {
            set { _isvoyno = value; }
            get { return _isvoyno; }
        }
        #endregion

        #region
        private bool _isetd = false;
        /// <summary>
        /// 应收应付出账反转账开启提开日期支票
        /// </summary>
        public bool ISETD
        {
            set { _isetd = value; }
            get { return _isetd; }
        }
        #endregion

        #region
        /// <summary>
        /// The ISRP flags from here to ISRPETD each switch a separate approval, display or voucher
        /// option. Their descriptions, not their names, say which option each one controls.
        /// </summary>
        private bool _isrpclientname = false;
        /// <summary>
        /// 审批／红冲支持显示分部
        /// </summary>
        public bool ISRPCLIENTNAME
        {
            set { _isrpclientname = value; }
            get { return _isrpclientname; }
        }
        #endregion

        #region
        private bool _isrpcotcode = false;
        /// <summary>
        /// 审批显示申请人
        /// </summary>
        public bool ISRPCOTCODE
        {
            set { _isrpcotcode = value; }
            get { return _isrpcotcode; }
        }
        #endregion

        #region
        private bool _isrpmblno = false;
        /// <summary>
        /// 审批显示修改日期
        /// </summary>
        public bool ISRPMBLNO
        {
            set { _isrpmblno = value; }
            get { return _isrpmblno; }
        }
        #endregion

        #region
        private bool _isrpcustno = false;
        /// <summary>
        /// 出账记录提单支票号
        /// </summary>
        public bool ISRPCUSTNO
        {
            set { _isrpcustno = value; }
            get { return _isrpcustno; }
        }
        #endregion

        #region
        private bool _isrpvessel = false;
        /// <summary>
        /// 申请阶段审批人不能为空
        /// </summary>
        public bool ISRPVESSEL
        {
            set { _isrpvessel = value; }
            get { return _isrpvessel; }
        }
        #endregion

        #region
        private bool _isrpvoyno = false;
        /// <summary>
        /// 红冲重新生成凭证
        /// </summary>
        public bool ISRPVOYNO
        {
            set { _isrpvoyno = value; }
            get { return _isrpvoyno; }
        }
        #endregion

        #region
        private bool _isrpetd = false;
        /// <summary>
        /// 申请阶段删除在审批中操作
        /// </summary>
        public bool ISRPETD
        {
            set { _isrpetd = value; }
            get { return _isrpetd; }
        }
        #endregion

        #region
        /// <summary>
        /// ISSETTLEMENTS decides whether refunds appear in the receipt/payment search, and
        /// ISSETTLEMENTSOPEN holds the prepayment checkbox state. Both start false.
        /// </summary>
        private bool _ISSETTLEMENTS = false;
        /// <summary>
        /// 收付款页面检索出退款
        /// </summary>
        public bool ISSETTLEMENTS
        {
            set { _ISSETTLEMENTS = value; }
            get { return _ISSETTLEMENTS; }
        }
        #endregion
        #region
        private bool _ISSETTLEMENTSOPEN = false;
        /// <summary>
        /// 收付款预付款复选框状态
        /// </summary>
        public bool ISSETTLEMENTSOPEN
        {
            set { _ISSETTLEMENTSOPEN = value; }
            get { return _ISSETTLEMENTSOPEN; }
        }
        #endregion

        #region
        /// <summary>
        /// AR and AP hold the rules for generating receivable and payable detail fee descriptions,
        /// and ARFC and APFC hold the matching pinyin conversion modes. All four are plain strings
        /// whose format is not checked here.
        /// </summary>
        private string _ar = "";
        /// <summary>
        /// 账单应收明细收费说明生成规则
        /// </summary>
        public string AR
        {
            set { _ar = value; }
            get { return _ar; }
        }
        #endregion

        #region
        private string _arfc = "";
        /// <summary>
        /// 账单应收明细收费说明拼音转换方式
        /// </summary>
        public string ARFC
        {
            set { _arfc = value; }
            get { return _arfc; }
        }
        #endregion

        #region
        private string _ap = "";
        /// <summary>
        /// 账单应付明细收费说明生成规则
        /// </summary>
        public string AP
        {
            set { _ap = value; }
            get { return _ap; }
        }
        #endregion

        #region
        private string _apfc = "";
        /// <summary>
        /// 账单应付明细收费说明拼音转换方式
        /// </summary>
        public string APFC
        {
            set { _apfc = value; }
            get { return _apfc; }
        }
        #endregion

        #region
        /// <summary>
        /// MBINCOME and MBSPENDING are the bill-of-lading counterparts: one rule for charge
        /// descriptions and one for prepaid descriptions.
        /// </summary>
        private string _mbincome = "";
        /// <summary>
        /// 提单费用明细收费说明生成规则
        /// </summary>
        public string MBINCOME
        {
            set { _mbincome = value; }
            get { return _mbincome; }
        }
        #endregion

        #region
        private string _mbspending = "";
        /// <summary>
        /// 提单费用明细预付说明生成规则
        /// </summary>
        public string MBSPENDING
        {
            set { _mbspending = value; }
            get { return _mbspending; }
        }
        #endregion

        #region
        /// <summary>
        /// TMFCI and TMSFC serve job-closing transfers, while AMFCI and AMSFC further down serve
        /// bill transfers. Each pair is a description rule plus a pinyin handling setting.
        /// </summary>
        private string _tmfci = "";
        /// <summary>
        /// 业务关单转账收费说明生成规则
        /// </summary>
        public string TMFCI
        {
            set { _tmfci = value; }
            get { return _tmfci; }
        }
        #endregion

        #region
        private string _tmsfc = "";
        /// <summary>
        /// 业务关单转账收费说明拼音转换处理
        /// </summary>
        public string TMSFC
        {
            set { _tmsfc = value; }
            get { return _tmsfc; }
        }
        #endregion

        #region
        /// <summary>
        /// AABWI and AMBS carry the same description text but are separate fields, so a caller must
        /// choose between them by property name.
        /// </summary>
        private string _aabwi = "";
        /// <summary>
        /// 账单转账单预付说明生成规则
        /// </summary>
        public string AABWI
        {
            set { _aabwi = value; }
            get { return _aabwi; }
        }
        #endregion

        #region
        private string _ambs = "";
        /// <summary>
        /// 账单转账单预付说明生成规则
        /// </summary>
        public string AMBS
        {
            set { _ambs = value; }
            get { return _ambs; }
        }
        #endregion

        #region
        private string _amfci = "";
        /// <summary>
        /// 账单转账收费说明生成规则
        /// </summary>
        public string AMFCI
        {
            set { _amfci = value; }
            get { return _amfci; }
        }
        #endregion

        #region
        private string _amsfc = "";
        /// <summary>
        /// 账单转账收费说明拼音转换处理
        /// </summary>
        public string AMSFC
        {
            set { _amsfc = value; }
            get { return _amsfc; }
        }
        #endregion

        #region
        /// <summary>
        /// OTHERR and OTHERP hold the other-fee settings for receipts and for payments
        /// respectively, each defaulting to "".
        /// </summary>
        private string _otherr = "";
        /// <summary>
        /// 收付款其他费用收费
        /// </summary>
        public string OTHERR
        {
            set { _otherr = value; }
            get { return _otherr; }
        }
        #endregion

        #region
        private string _otherp = "";
        /// <summary>
        /// 收付款其他费用付款 
        /// </summary>
        public string OTHERP
        {
            set { _otherp = value; }
            get { return _otherp; }
        }
        #endregion

        #region
        /// <summary>
        /// EGOL stores the EG algorithm for manual rate billing as text; nothing in this class
        /// parses or checks it.
        /// </summary>
        private string _egol = "";
        /// <summary>
        /// 运价手工出账EG算法
        /// </summary>
        public string EGOL
        {
            set { _egol = value; }
            get { return _egol; }
        }
        #endregion

        #region
        /// <summary>
        /// MODIFIEDUSER starts as "". MODIFIEDTIME below starts as DateTime.Now in local time, so
        /// it shows when the object was built unless a caller overwrites it.
        /// </summary>
        private string _modifieduser = "";
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        #endregion


        #region
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }
        #endregion

        #region
        /// <summary>
        /// ISAPMBSPENDING switches currency conversion for manual-bill payable prepaid fees, and
        /// APMBSPENDING holds the prefix for the generated description. The class does not link the
        /// two, so the prefix can be set while the flag is false.
        /// </summary>
        private bool _ISAPMBSPENDING = false;
        /// <summary>
        /// 手工账单应付预付费用支持币种转换处理
        /// </summary>
        public bool ISAPMBSPENDING
        {
            set { _ISAPMBSPENDING = value; }
            get { return _ISAPMBSPENDING; }
        }
        #endregion

        #region
        private string _APMBSPENDING = "";
        /// <summary>
        /// 手工账单应付预付费用支持币种转换收费说明前缀
        /// </summary>
        public string APMBSPENDING
        {
            set { _APMBSPENDING = value; }
            get { return _APMBSPENDING; }
        }
        #endregion

        #region
        /// <summary>
        /// ISAPTMSFC and APTMSFC form the same flag-plus-prefix pair for manual-bill payable charge
        /// fees, again with no link enforced between them.
        /// </summary>
        private bool _ISAPTMSFC = false;
        /// <summary>
        /// 手工账单应付收费费用支持币种转换处理
        /// </summary>
        public bool ISAPTMSFC
        {
            set { _ISAPTMSFC = value; }
            get { return _ISAPTMSFC; }
        }
        #endregion

        #region
        private string _APTMSFC = "";
        /// <summary>
        /// 手工账单应付预付费用支持币种转换收费说明前缀
        /// </summary>
        public string APTMSFC
        {
            set { _APTMSFC = value; }
            get { return _APTMSFC; }
        }
        #endregion

        #region
        /// <summary>
        /// DR and DRFC hold the bill-to-USD formula and rate as strings. Parsing them into numbers,
        /// and handling any failure, falls to the code that reads them.
        /// </summary>
        private string _DR = "";
        /// <summary>
        /// 账单转美元公式
        /// </summary>
        public string DR
        {
            set { _DR = value; }
            get { return _DR; }
        }
        #endregion

        #region
        private string _DRFC = "";
        /// <summary>
        /// 账单转美元汇率
        /// </summary>
        public string DRFC
        {
            set { _DRFC = value; }
            get { return _DRFC; }
        }
        #endregion

        #region
        /// <summary>
        /// CR and CRFC are the matching formula and rate strings for converting bills to RMB, both
        /// defaulting to "".
        /// </summary>
        private string _CR = "";
        /// <summary>
        /// 账单转人民币公式
        /// </summary>
        public string CR
        {
            set { _CR = value; }
            get { return _CR; }
        }
        #endregion

        #region
        private string _CRFC = "";
        /// <summary>
        /// 账单转人民币汇率
        /// </summary>
        public string CRFC
        {
            set { _CRFC = value; }
            get { return _CRFC; }
        }
        #endregion

        #region
        private bool _isbillno = false;
        /// <summary>
        /// 应收应付出账反转账开启账单支票
        /// </summary>
        public bool ISBILLNO
        {
            set { _isbillno = value; }
            get { return _isbillno; }
        }
        #endregion
        #region
        private bool _isrpbillno = false;
        /// <summary>
        /// 出账记录账单支票号
        /// </summary>
        public bool ISRPBILLNO
        {
            set { _isrpbillno = value; }
            get { return _isrpbillno; }
        }
        #endregion
        #region
        /// <summary>
        /// ISFILLSERIALNO shares its description with ISRPBILLNO but is a separate flag with its
        /// own default of false.
        /// </summary>
        private bool _ISFILLSERIALNO = false;
        /// <summary>
        /// 出账记录账单支票号
        /// </summary>
        public bool ISFILLSERIALNO
        {
            set { _ISFILLSERIALNO = value; }
            get { return _ISFILLSERIALNO; }
        }
        #endregion
    }
}

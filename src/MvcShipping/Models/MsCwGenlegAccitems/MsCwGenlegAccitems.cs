/*
 * Holds one record for table cw_genleg_accitems as plain properties over private fields declared
 * together at the top of the class. The figures come in debit, credit and balance triples,
 * repeated under AMT, FCY and QTY prefixes and for yearly, current and LAST periods, plus
 * unprefixed, PFA and CP variants. The class stores each figure on its own and computes none from
 * another. GID gets a fresh Guid per instance and is the key that GetBillNoFieldName reports.
 * CORPID, the deletion and creation fields, ISENABLE and IsInitialEntry carry MDBType ReadOnly,
 * and twelve properties carry no ModelDBAttribute.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCwGenlegAccitems
{
    /// <summary>
    /// JsonObject lets Newtonsoft.Json write every public property, including the twelve without
    /// ModelDBAttribute and the mixed-case IsInitialEntry under that exact name.
    /// </summary>
    [JsonObject]
    public class MsCwGenlegAccitems : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// The base constructor runs before TableName is assigned, so this value replaces any
        /// TableName the base set.
        /// </summary>
        public MsCwGenlegAccitems()
            : base()
        {
            TableName = "cw_genleg_accitems";
        }

        /// <summary>
        /// Guid.NewGuid runs for each construction, so two new instances get different 36-character
        /// keys (32 hex digits plus 4 hyphens); assigning GID afterwards overwrites the generated
        /// one.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        
        /// <summary>
        /// 实际ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Both,IsPrimary=true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// YEAR and MONTH are free strings defaulting to empty; nothing here checks their range or
        /// padding, so the caller decides whether a month is stored as "3" or "03".
        /// </summary>
        private string _year = "";
        private string _month = "";
        /// <summary>
        /// LINKGID and the four analysis codes below start empty and are not checked against any
        /// other record, so an empty code and an unset code look the same.
        /// </summary>
        private string _linkgid = "";
        private string _deptacc = "";
        private string _emplacc = "";
        private string _corpacc = "";
        private string _itemacc = "";
        private string _currency = "";
        /// <summary>
        /// Every decimal figure starts at 0, so an unloaded row reads as all-zero amounts; a stored
        /// zero cannot be told apart from a value never assigned.
        /// </summary>
        private decimal _amtyeardr = 0;
        private decimal _amtyearcr = 0;
        /// <summary>
        /// The BLC fields are stored, not derived: with AMTYEARDR 100 and AMTYEARCR 30, AMTYEARBLC
        /// still reads 0 until it is assigned, for example 70.
        /// </summary>
        private decimal _amtyearblc = 0;
        private decimal _amtdr = 0;
        private decimal _amtcr = 0;
        private decimal _amtblc = 0;
        /// <summary>
        /// The LAST triple is separate from the current-month triple, so moving a month's figures
        /// into LAST fields is the caller's job; nothing here copies AMTBLC into AMTLASTBLC.
        /// </summary>
        private decimal _amtlastdr = 0;
        private decimal _amtlastcr = 0;
        private decimal _amtlastblc = 0;
        /// <summary>
        /// The FCY figures are kept apart from the AMT figures, and CURRENCY is not consulted, so
        /// no exchange rate is applied between the two groups here.
        /// </summary>
        private decimal _fcyyeardr = 0;
        private decimal _fcyyearcr = 0;
        private decimal _fcyyearblc = 0;
        private decimal _fcydr = 0;
        private decimal _fcycr = 0;
        private decimal _fcyblc = 0;
        private decimal _fcylastdr = 0;
        private decimal _fcylastcr = 0;
        private decimal _fcylastblc = 0;
        /// <summary>
        /// The QTY triples follow the same pattern as the amount triples, with a zero default and
        /// no link to any amount field.
        /// </summary>
        private decimal _qtyyeardr = 0;
        private decimal _qtyyearcr = 0;
        private decimal _qtyyearblc = 0;
        private decimal _qtydr = 0;
        private decimal _qtycr = 0;
        private decimal _qtyblc = 0;
        private decimal _qtylastdr = 0;
        private decimal _qtylastcr = 0;
        private decimal _qtylastblc = 0;
        private string _corpid = "";
        /// <summary>
        /// ISDELETE starts false, but DELETETIME still defaults to the construction time, so test
        /// ISDELETE, not DELETETIME, to tell whether a row is deleted.
        /// </summary>
        private bool _isdelete = false;
        private string _deleteuser = "";
        private DateTime _deletetime = DateTime.Now;
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// LINKCODE, LINKNAME and MODIFIEDUSERNAME have no ModelDBAttribute; they default to empty
        /// and nothing here fills them from LINKGID or MODIFIEDUSER.
        /// </summary>
        private string _LINKCODE = "";
        private string _LINKNAME = "";
        private string _MODIFIEDUSERNAME = "";
        private decimal _DR = 0;
        private decimal _CR = 0;
        private decimal _BLC = 0;
        /// <summary>
        /// ISENABLE defaults to false, so a new instance reads as not enabled until set.
        /// </summary>
        private bool _ISENABLE = false;
        private decimal _PFADR = 0;
        private decimal _PFACR = 0;
        private string _STARTGID = "";
        private string _ACCDATE = "";
        private bool _IsInitialEntry = false;
        private string _DC = "";
        private string _EXPLAN = "";
        /// <summary>
        /// The four CP figures have no ModelDBAttribute and no tie to the AMT or QTY triples; each
        /// stays 0 until assigned.
        /// </summary>
        private decimal _AMTCPDR = 0;
        private decimal _AMTCPCR = 0;
        private decimal _QTYCPDR = 0;
        private decimal _QTYCPCR = 0;
        
        /// <summary>
        /// 会计年
        /// </summary>
        [ModelDBAttribute()]
        public string YEAR
        {
            get { return _year; }
            set { _year = value; }
        }
        
        /// <summary>
        /// 会计月
        /// </summary>
        [ModelDBAttribute()]
        public string MONTH
        {
            get { return _month; }
            set { _month = value; }
        }
        
        /// <summary>
        /// 科目码
        /// </summary>
        [ModelDBAttribute()]
        public string LINKGID
        {
            get { return _linkgid; }
            set { _linkgid = value; }
        }
        
        /// <summary>
        /// 业务码
        /// </summary>
        [ModelDBAttribute()]
        public string DEPTACC
        {
            get { return _deptacc; }
            set { _deptacc = value; }
        }
        
        /// <summary>
        /// 员工码
        /// </summary>
        [ModelDBAttribute()]
        public string EMPLACC
        {
            get { return _emplacc; }
            set { _emplacc = value; }
        }
        
        /// <summary>
        /// 往来单位码
        /// </summary>
        [ModelDBAttribute()]
        public string CORPACC
        {
            get { return _corpacc; }
            set { _corpacc = value; }
        }
        
        /// <summary>
        /// 项目码
        /// </summary>
        [ModelDBAttribute()]
        public string ITEMACC
        {
            get { return _itemacc; }
            set { _itemacc = value; }
        }
        
        /// <summary>
        /// 币别码
        /// </summary>
        [ModelDBAttribute()]
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }
        
        /// <summary>
        /// 本年累计借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTYEARDR
        {
            get { return _amtyeardr; }
            set { _amtyeardr = value; }
        }
        
        /// <summary>
        /// 本年累计贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTYEARCR
        {
            get { return _amtyearcr; }
            set { _amtyearcr = value; }
        }
        
        /// <summary>
        /// 本年余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTYEARBLC
        {
            get { return _amtyearblc; }
            set { _amtyearblc = value; }
        }
        
        /// <summary>
        /// 本月发生借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }
        
        /// <summary>
        /// 本月发生贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }
        
        /// <summary>
        /// 本月余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTBLC
        {
            get { return _amtblc; }
            set { _amtblc = value; }
        }
        
        /// <summary>
        /// 上月余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTLASTDR
        {
            get { return _amtlastdr; }
            set { _amtlastdr = value; }
        }
        
        /// <summary>
        /// 上月余额贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTLASTCR
        {
            get { return _amtlastcr; }
            set { _amtlastcr = value; }
        }
        
        /// <summary>
        /// 上月余额
        /// </summary>
        [ModelDBAttribute()]
        public decimal AMTLASTBLC
        {
            get { return _amtlastblc; }
            set { _amtlastblc = value; }
        }
        
        /// <summary>
        /// 外币本年累计借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYYEARDR
        {
            get { return _fcyyeardr; }
            set { _fcyyeardr = value; }
        }
        
        /// <summary>
        /// 外币本年累计贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYYEARCR
        {
            get { return _fcyyearcr; }
            set { _fcyyearcr = value; }
        }
        
        /// <summary>
        /// 外币本年余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYYEARBLC
        {
            get { return _fcyyearblc; }
            set { _fcyyearblc = value; }
        }
        
        /// <summary>
        /// 外币本月发生借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYDR
        {
            get { return _fcydr; }
            set { _fcydr = value; }
        }
        
        /// <summary>
        /// 外币本月发生贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYCR
        {
            get { return _fcycr; }
            set { _fcycr = value; }
        }
        
        /// <summary>
        /// 外币本月余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYBLC
        {
            get { return _fcyblc; }
            set { _fcyblc = value; }
        }
        
        /// <summary>
        /// 外币上月余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYLASTDR
        {
            get { return _fcylastdr; }
            set { _fcylastdr = value; }
        }
        
        /// <summary>
        /// 外币上月余额贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYLASTCR
        {
            get { return _fcylastcr; }
            set { _fcylastcr = value; }
        }
        
        /// <summary>
        /// 外币上月余额
        /// </summary>
        [ModelDBAttribute()]
        public decimal FCYLASTBLC
        {
            get { return _fcylastblc; }
            set { _fcylastblc = value; }
        }
        
        /// <summary>
        /// 本年数量累计借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYYEARDR
        {
            get { return _qtyyeardr; }
            set { _qtyyeardr = value; }
        }
        
        /// <summary>
        /// 本年数量累计贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYYEARCR
        {
            get { return _qtyyearcr; }
            set { _qtyyearcr = value; }
        }
        
        /// <summary>
        /// 本年余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYYEARBLC
        {
            get { return _qtyyearblc; }
            set { _qtyyearblc = value; }
        }
        
        /// <summary>
        /// 本月数量发生借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYDR
        {
            get { return _qtydr; }
            set { _qtydr = value; }
        }
        
        /// <summary>
        /// 本月数量发生贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYCR
        {
            get { return _qtycr; }
            set { _qtycr = value; }
        }
        
        /// <summary>
        /// 本月余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYBLC
        {
            get { return _qtyblc; }
            set { _qtyblc = value; }
        }
        
        /// <summary>
        /// 上月数量余额借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYLASTDR
        {
            get { return _qtylastdr; }
            set { _qtylastdr = value; }
        }
        
        /// <summary>
        /// 上月数量余额贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYLASTCR
        {
            get { return _qtylastcr; }
            set { _qtylastcr = value; }
        }
        
        /// <summary>
        /// 上月数量余额
        /// </summary>
        [ModelDBAttribute()]
        public decimal QTYLASTBLC
        {
            get { return _qtylastblc; }
            set { _qtylastblc = value; }
        }
        
        /// <summary>
        /// 公司码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public string CORPID
        {
            // CORPID is marked ReadOnly like the audit fields below, while MODIFIEDUSER and
            // MODIFIEDTIME keep the default attribute.
            get { return _corpid; }
            set { _corpid = value; }
        }
        
        /// <summary>
        /// 是否删除
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public bool ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        
        /// <summary>
        /// 删除人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        
        /// <summary>
        /// 删除时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        
        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public string CREATEUSER
        {
            // CREATEUSER and CREATETIME are ReadOnly like the deletion fields, and CREATETIME
            // starts at construction time, just as MODIFIEDTIME does.
            get { return _createuser; }
            set { _createuser = value; }
        }
        
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDBAttribute()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDBAttribute()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        
        /// <summary>
        /// 科目代码
        /// </summary>
        public string LINKCODE
        {
            get { return _LINKCODE; }
            set { _LINKCODE = value; }
        }
        
        /// <summary>
        /// 科目名称
        /// </summary>
        public string LINKNAME
        {
            get { return _LINKNAME; }
            set { _LINKNAME = value; }
        }
        
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
        
        /// <summary>
        /// DR, CR and BLC carry no prefix and no ModelDBAttribute; they are separate from AMTDR,
        /// AMTCR and AMTBLC, and setting one pair never updates the other.
        /// </summary>
        public decimal DR
        {
            get { return _DR; }
            set { _DR = value; }
        }
        
        public decimal CR
        {
            get { return _CR; }
            set { _CR = value; }
        }
        
        /// <summary>
        /// BLC is not computed from DR and CR, so with DR 50 and CR 20 it stays 0 until the caller
        /// assigns 30.
        /// </summary>
        public decimal BLC
        {
            get { return _BLC; }
            set { _BLC = value; }
        }
        
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public bool ISENABLE
        {
            get { return _ISENABLE; }
            set { _ISENABLE = value; }
        }
        
        /// <summary>
        /// 预付借方
        /// </summary>
        [ModelDBAttribute()]
        public decimal PFADR
        {
            // PFADR and PFACR carry the default attribute and are independent of every other debit
            // and credit pair here.
            get { return _PFADR; }
            set { _PFADR = value; }
        }
        
        /// <summary>
        /// 预付贷方
        /// </summary>
        [ModelDBAttribute()]
        public decimal PFACR
        {
            get { return _PFACR; }
            set { _PFACR = value; }
        }
        
        /// <summary>
        /// 第一次记账审核分录标识
        /// </summary>
        [ModelDBAttribute()]
        public string STARTGID
        {
            // STARTGID is a plain string that defaults to empty; nothing here checks it against
            // GID or any other instance.
            get { return _STARTGID; }
            set { _STARTGID = value; }
        }
        
        /// <summary>
        /// num：8
        /// </summary>
        [ModelDBAttribute()]
        public string ACCDATE
        {
            // ACCDATE is stored as text with an empty default; the setter applies no length or
            // format check.
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        
        /// <summary>
        /// IsInitialEntry is ReadOnly, defaults to false and is spelled in mixed case, unlike the
        /// other properties.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnly)]
        public bool IsInitialEntry
        {
            get { return _IsInitialEntry; }
            set { _IsInitialEntry = value; }
        }
        
        /// <summary>
        /// DC accepts any string and defaults to empty; nothing limits it to particular codes or
        /// ties it to the DR and CR figures.
        /// </summary>
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }
        
        /// <summary>
        /// This EXPLAN carries no ModelDBAttribute here and defaults to empty.
        /// </summary>
        public string EXPLAN
        {
            get { return _EXPLAN; }
            set { _EXPLAN = value; }
        }
        
        /// <summary>
        /// 采购金额借方
        /// </summary>
        public decimal AMTCPDR
        {
            get { return _AMTCPDR; }
            set { _AMTCPDR = value; }
        }
        
        /// <summary>
        /// 采购金额贷方
        /// </summary>
        public decimal AMTCPCR
        {
            get { return _AMTCPCR; }
            set { _AMTCPCR = value; }
        }
        
        /// <summary>
        /// 采购数量借方
        /// </summary>
        public decimal QTYCPDR
        {
            get { return _QTYCPDR; }
            set { _QTYCPDR = value; }
        }
        
        /// <summary>
        /// 采购数量贷方
        /// </summary>
        public decimal QTYCPCR
        {
            get { return _QTYCPCR; }
            set { _QTYCPCR = value; }
        }

        /// <summary>
        /// Returns the literal "GID", which must stay equal to the key property's name if either is
        /// renamed.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}

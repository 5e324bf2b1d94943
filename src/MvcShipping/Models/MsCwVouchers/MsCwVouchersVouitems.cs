/*
 * Combines voucher-level fields, such as number, date, period and the preparer, checker and
 * enterer, with line-level fields, such as account, debit and credit amounts, original currency,
 * quantities and four auxiliary accounting dimensions, so one instance describes a line in full.
 * It is a plain property bag whose setters only store values. The only behaviour is the
 * constructor, which sets TableName to VW_cw_vouchers_vouitems, and GetBillNoFieldName, which
 * names GID. None of its properties carries ModelDBAttribute.
 */
using System;
using HcUtility.Core;
using HcUtility.Comm;
using System.Data.SqlClient;
using HcUtility.Core;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.MvcShipping.Models.MsCwVouchers
{
    /// <summary>
    /// VOUCHERS表对应的实体类
    /// 实体类是程序员根据访问的数据库的表的结构来自动实现的，主要是对响应的字段的实现
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsCwVouchersVouitems : ModelObjectBillHead
    {
        #region  成员
        private string _ordno = "";
        public string ORDNO { get { return _ordno; } set { _ordno = value; } }
        /// <summary>
        /// 凭证号
        ///</summary>
        private string _vouno = "" ;
        public string VOUNO { get { return _vouno; } set { _vouno = value; } }
        /// <summary>
        /// 凭证类型
        ///</summary>
        private string _vkno = "" ;
        public string VKNO { get { return _vkno; } set { _vkno = value; } }
        /// <summary>
        /// 凭证日期
        ///</summary>
        private string _voudate = "" ;
        /// <summary>
        /// Dates and the accounting period are kept as strings. Nothing here checks their format or
        /// that ACCYEAR and ACCMONTH agree with VOUDATE; values are held exactly as the caller or
        /// database supplies them.
        /// </summary>
        public string VOUDATE { get { return _voudate; } set { _voudate = value; } }
        /// <summary>
        /// 财务年
        ///</summary>
        private string _accyear = "" ;
        public string ACCYEAR { get { return _accyear; } set { _accyear = value; } }
        /// <summary>
        /// 财务月
        ///</summary>
        private string _accmonth = "" ;
        public string ACCMONTH { get { return _accmonth; } set { _accmonth = value; } }
        /// <summary>
        /// 附件数
        ///</summary>
        private int _attachs = 1 ;
        /// <summary>
        /// ATTACHS starts at 1 rather than 0, so a new line reports one attachment until the caller
        /// sets it.
        /// </summary>
        public int ATTACHS { get { return _attachs; } set { _attachs = value; } }
        /// <summary>
        /// 制单日期
        ///</summary>
        private	string _ACCDATE = "";
        public string ACCDATE { get { return _ACCDATE; } set { _ACCDATE = value; } }
        /// <summary>
        /// FCY and QTY are strings, separate from the decimal FCYDR, FCYCR, QTYDR and QTYCR further
        /// down; no property links their values.
        /// </summary>
        private string _fcy = "";
        public string FCY { get { return _fcy; } set { _fcy = value; } }
        private string _qty = "";
        public string QTY { get { return _qty; } set { _qty = value; } }
        /// <summary>
        /// 凭证属性
        ///</summary>
        private string _vouprop = "";
        public string VOUPROP { get { return _vouprop; } set { _vouprop = value; } }
        /// <summary>
        /// 制单人
        ///</summary>
        private string _prepared = "" ;
        public string PREPARED { get { return _prepared; } set { _prepared = value; } }
        /// <summary>
        /// 审核人
        ///</summary>
        private string _checked = "" ;
        public string CHECKED { get { return _checked; } set { _checked = value; } }
        /// <summary>
        /// 录入人
        ///</summary>
        private string _entered = "" ;
        public string ENTERED { get { return _entered; } set { _entered = value; } }
        /// <summary>
        /// 错误信息
        ///</summary>
        private string _errmsg = "" ;
        public string ERRMSG { get { return _errmsg; } set { _errmsg = value; } }
        /// <summary>
        /// 作废
        ///</summary>
        private bool _isdelete = false ;
        /// <summary>
        /// ISDELETE marks a voided voucher. DELETEUSER and DELETETIME record who voided it and
        /// when, but nothing here keeps them in step with the flag.
        /// </summary>
        public bool ISDELETE { get { return _isdelete; } set { _isdelete = value; } }
        private string _deleteuser = "" ;
        public string DELETEUSER { get { return _deleteuser; } set { _deleteuser = value; } }
        /// <summary>
        /// 作废时间
        ///</summary>
        private DateTime _deletetime = DateTime.Now ;
        /// <summary>
        /// DELETETIME defaults to the construction time, so a line that was never voided still
        /// holds a real-looking timestamp; read ISDELETE first.
        /// </summary>
        public DateTime DELETETIME { get { return _deletetime; } set { _deletetime = value; } }
        /// <summary>
        /// 凭证号
        ///</summary>
        private string _vouallno = "" ;
        public string VOUALLNO { get { return _vouallno; } set { _vouallno = value; } }
        /// <summary>
        /// 提单号
        ///</summary>
        private string _mblno = "";
        public string MBLNO { get { return _mblno; } set { _mblno = value; } }
        /// <summary>
        /// GID starts empty, unlike MsCwAccitemsCurrency, which generates a GUID, so a caller must
        /// assign it. It is also the field that GetBillNoFieldName returns.
        /// </summary>
        private string _gid = "" ;
        public string GID { get { return _gid; } set { _gid = value; } }
        private int _itemno = 0 ;
        public int ITEMNO { get { return _itemno; } set { _itemno = value; } }
        /// <summary>
        /// 会计科目
        ///</summary>
        private string _accid = "" ;
        public string ACCID { get { return _accid; } set { _accid = value; } }
        /// <summary>
        /// 父会计科目
        ///</summary>
        private string _paccid = "" ;
        /// <summary>
        /// PACCID and GRADE are stored as given; the class does not derive the parent account or
        /// the level from ACCID.
        /// </summary>
        public string PACCID { get { return _paccid; } set { _paccid = value; } }
        /// <summary>
        /// 会计科目名称
        ///</summary>
        private string _accname = "" ;
        public string ACCNAME { get { return _accname; } set { _accname = value; } }
        /// <summary>
        /// 科目属性
        ///</summary>
        private int _property = 0 ;
        public int PROPERTY { get { return _property; } set { _property = value; } }
        /// <summary>
        /// 会计科目级次
        ///</summary>
        private int _grade = 0 ;
        public int GRADE { get { return _grade; } set { _grade = value; } }
        /// <summary>
        /// 借贷方向
        ///</summary>
        private string _dc = "" ;
        /// <summary>
        /// DC is a free string and is not tied to which of AMTDR or AMTCR is non-zero; a line
        /// carries both amounts if the caller sets both.
        /// </summary>
        public string DC { get { return _dc; } set { _dc = value; } }
        /// <summary>
        /// 记账汇率借方
        ///</summary>
        private decimal _amtdr = 0 ;
        /// <summary>
        /// Debit and credit in the bookkeeping currency are separate decimals, both 0 by default,
        /// so on a fresh line debit minus credit is 0.
        /// </summary>
        public decimal AMTDR { get { return _amtdr; } set { _amtdr = value; } }
        /// <summary>
        /// 记账汇率贷方
        ///</summary>
        private decimal _amtcr = 0 ;
        public decimal AMTCR { get { return _amtcr; } set { _amtcr = value; } }
        /// <summary>
        /// 是否外币
        ///</summary>
        private bool _isfcy = false ;
        /// <summary>
        /// ISFCY defaults to false and FCYNO to empty. Nothing here clears or checks FCYNO,
        /// FCYEXRATE, FCYDR or FCYCR against the flag.
        /// </summary>
        public bool ISFCY { get { return _isfcy; } set { _isfcy = value; } }
        /// <summary>
        /// 原币币制
        ///</summary>
        private string _fcyno = "" ;
        public string FCYNO { get { return _fcyno; } set { _fcyno = value; } }
        /// <summary>
        /// 原币记帐汇率
        ///</summary>
        private decimal _fcyexrate = 0 ;
        /// <summary>
        /// FCYEXRATE, FCYDR and FCYCR are stored independently of AMTDR and AMTCR. No property
        /// computes a bookkeeping amount from the original amount and the rate, so a caller who
        /// changes one must update the others.
        /// </summary>
        public decimal FCYEXRATE { get { return _fcyexrate; } set { _fcyexrate = value; } }
        /// <summary>
        /// 原币记账汇率借方
        ///</summary>
        private decimal _fcydr = 0 ;
        public decimal FCYDR { get { return _fcydr; } set { _fcydr = value; } }
        /// <summary>
        /// 原币记账汇率贷方
        ///</summary>
        private decimal _fcycr = 0 ;
        public decimal FCYCR { get { return _fcycr; } set { _fcycr = value; } }
        /// <summary>
        /// 数量单位
        ///</summary>
        private string _qtyunit = "" ;
        public string QTYUNIT { get { return _qtyunit; } set { _qtyunit = value; } }
        /// <summary>
        /// 借方数量
        ///</summary>
        private decimal _qtydr = 0 ;
        /// <summary>
        /// QTYDR and QTYCR hold debit and credit quantities in the unit named by QTYUNIT, and both
        /// default to 0.
        /// </summary>
        public decimal QTYDR { get { return _qtydr; } set { _qtydr = value; } }
        /// <summary>
        /// 贷方数量
        ///</summary>
        private decimal _qtycr = 0 ;
        public decimal QTYCR { get { return _qtycr; } set { _qtycr = value; } }
        /// <summary>
        /// 摘要
        ///</summary>
        private string _explan = "" ;
        public string EXPLAN { get { return _explan; } set { _explan = value; } }
        /// <summary>
        /// 是否部门核算
        ///</summary>
        private bool _isdeptacc = false ;
        /// <summary>
        /// Each of the four ISxxxACC flags pairs with an id (DEPTID, EMPLID, CORPID, ITEMID) and a
        /// text field (DEPTACC, EMPLACC, CORPACC, ITEMACC) further down. All flags default to
        /// false, and setting a flag, an id or a text field does not update its partners.
        /// </summary>
        public bool ISDEPTACC { get { return _isdeptacc; } set { _isdeptacc = value; } }
        /// <summary>
        /// 是否员工核算
        ///</summary>
        private bool _isemplacc = false ;
        public bool ISEMPLACC { get { return _isemplacc; } set { _isemplacc = value; } }
        /// <summary>
        /// 是否客户核算
        ///</summary>
        private bool _iscorpacc = false ;
        public bool ISCORPACC { get { return _iscorpacc; } set { _iscorpacc = value; } }
        /// <summary>
        /// 是否项目核算
        ///</summary>
        private bool _isitemacc = false ;
        public bool ISITEMACC { get { return _isitemacc; } set { _isitemacc = value; } }
        /// <summary>
        /// 部门核算id
        ///</summary>
        private string _deptid = "";
        public string DEPTID { get { return _deptid; } set { _deptid = value; } }
        /// <summary>
        /// 员工核算id
        ///</summary>
        private string _emplid = "";
        public string EMPLID { get { return _emplid; } set { _emplid = value; } }
        /// <summary>
        /// 维护单位核算id
        ///</summary>
        private string _corpid = "";
        public string CORPID { get { return _corpid; } set { _corpid = value; } }
        /// <summary>
        /// PITEMID is an int that defaults to 0, while ITEMID and ITEMGID are strings; the class
        /// keeps all three independent.
        /// </summary>
        private int _pitemid = 0 ;
        public int PITEMID { get { return _pitemid; } set { _pitemid = value; } }
        /// <summary>
        /// 项目核算id
        ///</summary>
        private string _itemid = "";
        public string ITEMID { get { return _itemid; } set { _itemid = value; } }
        /// <summary>
        /// FIELD1 to FIELD10 are untyped string slots, all empty by default, with no meaning fixed
        /// in this class.
        /// </summary>
        private string _field10 = "";
        public string FIELD10 { get { return _field10; } set { _field10 = value; } }
        private string _field9 = "";
        public string FIELD9 { get { return _field9; } set { _field9 = value; } }
        private string _field8 = "";
        public string FIELD8 { get { return _field8; } set { _field8 = value; } }
        private string _field7 = "";
        public string FIELD7 { get { return _field7; } set { _field7 = value; } }
        private string _field6 = "";
        public string FIELD6 { get { return _field6; } set { _field6 = value; } }
        private string _field5 = "";
        public string FIELD5 { get { return _field5; } set { _field5 = value; } }
        private string _field4 = "";
        public string FIELD4 { get { return _field4; } set { _field4 = value; } }
        private string _field3 = "";
        public string FIELD3 { get { return _field3; } set { _field3 = value; } }
        private string _field2 = "";
        public string FIELD2 { get { return _field2; } set { _field2 = value; } }
        private string _field1 = "" ;
        public string FIELD1 { get { return _field1; } set { _field1 = value; } }
        /// <summary>
        /// 系统数据
        ///</summary>
        private bool _issys = false ;
        public bool ISSYS { get { return _issys; } set { _issys = value; } }
        /// <summary>
        /// 对应结算代码
        ///</summary>
        private string _fsettlcode = "" ;
        public string FSETTLCODE { get { return _fsettlcode; } set { _fsettlcode = value; } }
        /// <summary>
        /// 对应结算号
        ///</summary>
        private string _fsettleno = "" ;
        public string FSETTLENO { get { return _fsettleno; } set { _fsettleno = value; } }
        /// <summary>
        /// 修改人
        ///</summary>
        private string _modifieduser = "" ;
        public string MODIFIEDUSER { get { return _modifieduser; } set { _modifieduser = value; } }
        /// <summary>
        /// 修改时间
        ///</summary>
        private DateTime _modifiedtime = DateTime.Now ;
        /// <summary>
        /// MODIFIEDTIME, like DELETETIME and CHECKEDTIME, defaults to construction time, so this
        /// default alone cannot show whether a line was ever modified.
        /// </summary>
        public DateTime MODIFIEDTIME { get { return _modifiedtime; } set { _modifiedtime = value; } }

        /// <summary>
        /// From here on the properties use expanded accessor bodies but behave like those above:
        /// each setter only stores the value, with no validation or change notification.
        /// </summary>
        private string _customername = "";
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }


        private string _sale = "";
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        private string _blno = "";
        public string BLNO
        {
            get { return _blno; }
            set { _blno = value; }
        }


        private string _deptacc = "";
        public string DEPTACC
        {
            get { return _deptacc; }
            set { _deptacc = value; }
        }

        private string _emplacc = "";
        public string EMPLACC
        {
            get { return _emplacc; }
            set { _emplacc = value; }
        }

        private string _corpacc = "";
        public string CORPACC
        {
            get { return _corpacc; }
            set { _corpacc = value; }
        }

        private string _itemacc = "";
        public string ITEMACC
        {
            get { return _itemacc; }
            set { _itemacc = value; }
        }

        /// <summary>
        /// ISEXPORT and ISCHECKED have no initializer, so they start as false, the default for
        /// bool.
        /// </summary>
        private bool _isexport;
        public bool ISEXPORT
        {
            get { return _isexport; }
            set
            {
                _isexport = value;
            }
        }

        private string _itemgid = "";
        public string ITEMGID
        {
            get { return _itemgid; }
            set
            {
                _itemgid = value;
            }
        }

        private string _deptgid = "";
        public string DEPTGID
        {
            get { return _deptgid; }
            set
            {
                _deptgid = value;
            }
        }



        private string _accall = "";
        public string ACCALL
        {
            get { return _accall; }
            set
            {
                _accall = value;
            }
        }

        private bool _ischecked;
        public bool ISCHECKED
        {
            get { return _ischecked; }
            set
            {
                _ischecked = value;
            }
        }

        /// <summary>
        /// CHECKEDTIME defaults to construction time even while ISCHECKED is false, so check the
        /// flag before relying on the timestamp.
        /// </summary>
        private DateTime _checkedtime=DateTime.Now;
        public DateTime CHECKEDTIME
        {
            get { return _checkedtime; }
            set
            {
                _checkedtime = value;
            }
        }

        /// <summary>
        /// 结转标记 cw_vouchers_dz==> fcarryovertype
        /// </summary>
        private string _carryovertype = "";
        public string CarryOverType
        {
            get { return _carryovertype; }
            set
            {
                _carryovertype = value;
            }
        }
        #endregion
        /// <summary>
        /// The constructor only sets the TableName inherited through ModelObjectBillHead. Every
        /// field already has its default from its initializer, so no other setup runs here.
        /// </summary>
        public MsCwVouchersVouitems()
        {
            this.TableName = "VW_cw_vouchers_vouitems";
        }

        /// <summary>
        /// 获取单据编号的字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The field named as the bill number is GID, not VOUNO or VOUALLNO.
            return "GID";
        }
    }
}

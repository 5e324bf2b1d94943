/*
 * Holds one line of an accounting voucher as plain get/set properties. It covers the voucher and
 * line numbers, the account and its parent, local debit and credit amounts, and optional
 * foreign-currency and quantity amounts. It also holds auxiliary-accounting flags with the
 * department, employee, company and item IDs they relate to, ten custom fields, settlement links
 * and audit fields. No property validates, converts or computes anything. Debit and credit
 * balance, agreement between a flag and its ID, and exchange-rate arithmetic all depend on
 * whatever code fills the object.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// CW_VOUITEMS:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CwVouitemsEntity
    {
        #region Model
        /// <summary>
        /// Until set, strings read null, bools false, ints and decimals 0, and MODIFIEDTIME reads
        /// DateTime.MinValue.
        /// </summary>
        private string _gid;
        private string _ordno;
        /// <summary>
        /// ITEMNO is an int line number within the voucher named by ORDNO. This class does not keep
        /// it unique, ordered or free of gaps.
        /// </summary>
        private int _itemno;
        /// <summary>
        /// ACCID and PACCID are independent strings. The account hierarchy is only recorded here: a
        /// PACCID is not checked against any ACCID.
        /// </summary>
        private string _accid;
        private string _paccid;
        private string _accname;
        /// <summary>
        /// PROPERTY and GRADE accept any int, with no range check, and read 0 when unset.
        /// </summary>
        private int _property;
        private int _grade;
        /// <summary>
        /// DC is a free string, not an enum, so its allowed codes are whatever callers write. The
        /// debit and credit amounts below are stored independently of it.
        /// </summary>
        private string _dc;
        /// <summary>
        /// Debit and credit are two separate decimals rather than one signed amount. For example, a
        /// debit of 100.00 is stored as AMTDR = 100.00, while AMTCR keeps its default of 0 unless
        /// something sets it.
        /// </summary>
        private decimal _amtdr;
        private decimal _amtcr;
        /// <summary>
        /// ISFCY is a bool and is not linked to the foreign-currency fields that follow. Those
        /// fields can be filled while it is false, or stay 0 and null while it is true.
        /// </summary>
        private bool _isfcy;
        private string _fcyno;
        /// <summary>
        /// FCYEXRATE is only stored; no property derives a local amount from it. A caller might
        /// store FCYDR 100, FCYEXRATE 7.1 and AMTDR 710, but this class holds the three values
        /// independently and accepts any combination.
        /// </summary>
        private decimal _fcyexrate;
        private decimal _fcydr;
        private decimal _fcycr;
        /// <summary>
        /// Quantity is tracked as a unit string plus separate debit and credit decimals. All three
        /// read null or 0 when the line has no quantity.
        /// </summary>
        private string _qtyunit;
        private decimal _qtydr;
        private decimal _qtycr;
        private string _explan;
        /// <summary>
        /// Each of the four auxiliary flags corresponds to an ID below: department to DEPTID,
        /// employee to EMPLID, company to CORPID, and item to PITEMID and ITEMID. Changing a flag
        /// neither clears nor requires its ID.
        /// </summary>
        private bool _isdeptacc;
        private bool _isemplacc;
        private bool _iscorpacc;
        private bool _isitemacc;
        private string _deptid;
        private string _emplid;
        private string _corpid;
        /// <summary>
        /// The item appears as an int PITEMID, a string ITEMID, and later ITEMGID. All three are
        /// set independently and are not checked against each other.
        /// </summary>
        private int _pitemid;
        private string _itemid;
        /// <summary>
        /// The custom fields are declared here from 10 down to 1. Declaration order has no effect
        /// on how the FIELD properties behave.
        /// </summary>
        private string _field10;
        private string _field9;
        private string _field8;
        private string _field7;
        private string _field6;
        private string _field5;
        private string _field4;
        private string _field3;
        private string _field2;
        private string _field1;
        /// <summary>
        /// ISSYS, FSETTLCODE and FSETTLENO are stored side by side. A false ISSYS does not stop the
        /// settlement code or number from being filled.
        /// </summary>
        private bool _issys;
        private string _fsettlcode;
        private string _fsettleno;
        /// <summary>
        /// MODIFIEDUSER and MODIFIEDTIME are not updated when other properties change. They hold
        /// only what a caller assigns.
        /// </summary>
        private string _modifieduser;
        private DateTime _modifiedtime;
        /// <summary>
        /// CUSTOMERNAME, SALE and BLNO are plain strings with no format checks.
        /// </summary>
        private string _customername;
        private string _sale;
        private string _blno;
        /// <summary>
        /// These three fields use upper-case names, unlike most fields here. Their properties still
        /// pass values straight through.
        /// </summary>
        private string _ITEMGID;
        private string _DEPTGID;
        private string _ACCALL;
        /// <summary>
        /// cType is a free string, so the values that mark the changed side are defined by the
        /// callers that set it. It reads null until assigned.
        /// </summary>
        private string _cType;//标识借贷哪方发送变化
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 凭证编号
        /// </summary>
        public string ORDNO
        {
            set { _ordno = value; }
            get { return _ordno; }
        }
        /// <summary>
        /// 凭证分录号
        /// </summary>
        public int ITEMNO
        {
            set { _itemno = value; }
            get { return _itemno; }
        }
        /// <summary>
        /// 科目编号
        /// </summary>
        public string ACCID
        {
            set { _accid = value; }
            get { return _accid; }
        }
        /// <summary>
        /// 父级科目编号
        /// </summary>
        public string PACCID
        {
            set { _paccid = value; }
            get { return _paccid; }
        }
        /// <summary>
        /// 科目全名
        /// </summary>
        public string ACCNAME
        {
            set { _accname = value; }
            get { return _accname; }
        }
        /// <summary>
        /// 科目性质
        /// </summary>
        public int PROPERTY
        {
            set { _property = value; }
            get { return _property; }
        }
        /// <summary>
        /// 科目等级
        /// </summary>
        public int GRADE
        {
            set { _grade = value; }
            get { return _grade; }
        }
        /// <summary>
        /// 借贷方向
        /// </summary>
        public string DC
        {
            set { _dc = value; }
            get { return _dc; }
        }
        /// <summary>
        /// 借方发生额
        /// </summary>
        public decimal AMTDR
        {
            set { _amtdr = value; }
            get { return _amtdr; }
        }
        /// <summary>
        /// 贷方发生额
        /// </summary>
        public decimal AMTCR
        {
            set { _amtcr = value; }
            get { return _amtcr; }
        }
        /// <summary>
        /// 3-外币 其它-本币
        /// </summary>
        public bool ISFCY
        {
            set { _isfcy = value; }
            get { return _isfcy; }
        }
        /// <summary>
        /// 外币币别编号
        /// </summary>
        public string FCYNO
        {
            set { _fcyno = value; }
            get { return _fcyno; }
        }
        /// <summary>
        /// 外币汇率
        /// </summary>
        public decimal FCYEXRATE
        {
            set { _fcyexrate = value; }
            get { return _fcyexrate; }
        }
        /// <summary>
        /// 外币借方发生额
        /// </summary>
        public decimal FCYDR
        {
            set { _fcydr = value; }
            get { return _fcydr; }
        }
        /// <summary>
        /// 外币贷方发生额
        /// </summary>
        public decimal FCYCR
        {
            set { _fcycr = value; }
            get { return _fcycr; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string QTYUNIT
        {
            set { _qtyunit = value; }
            get { return _qtyunit; }
        }
        /// <summary>
        /// 借方数量
        /// </summary>
        public decimal QTYDR
        {
            set { _qtydr = value; }
            get { return _qtydr; }
        }
        /// <summary>
        /// 贷方数量
        /// </summary>
        public decimal QTYCR
        {
            set { _qtycr = value; }
            get { return _qtycr; }
        }
        /// <summary>
        /// 凭证摘要
        /// </summary>
        public string EXPLAN
        {
            set { _explan = value; }
            get { return _explan; }
        }
        /// <summary>
        /// 科目辅助核算部门标志
        /// </summary>
        public bool ISDEPTACC
        {
            set { _isdeptacc = value; }
            get { return _isdeptacc; }
        }
        /// <summary>
        /// 科目辅助核算员工标志
        /// </summary>
        public bool ISEMPLACC
        {
            set { _isemplacc = value; }
            get { return _isemplacc; }
        }
        /// <summary>
        /// 科目辅助核算往来单位标志
        /// </summary>
        public bool ISCORPACC
        {
            set { _iscorpacc = value; }
            get { return _iscorpacc; }
        }
        /// <summary>
        /// 科目辅助核算项目标志
        /// </summary>
        public bool ISITEMACC
        {
            set { _isitemacc = value; }
            get { return _isitemacc; }
        }
        /// <summary>
        /// 核算的部门
        /// </summary>
        public string DEPTID
        {
            set { _deptid = value; }
            get { return _deptid; }
        }
        /// <summary>
        /// 核算的员工
        /// </summary>
        public string EMPLID
        {
            set { _emplid = value; }
            get { return _emplid; }
        }
        /// <summary>
        /// 核算的往来单位
        /// </summary>
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        /// <summary>
        /// 核算的项目编号
        /// </summary>
        public int PITEMID
        {
            set { _pitemid = value; }
            get { return _pitemid; }
        }
        /// <summary>
        /// 核算的项目编码
        /// </summary>
        public string ITEMID
        {
            set { _itemid = value; }
            get { return _itemid; }
        }
        /// <summary>
        /// 自定义字段10
        /// </summary>
        public string FIELD10
        {
            set { _field10 = value; }
            get { return _field10; }
        }
        /// <summary>
        /// 自定义字段9
        /// </summary>
        public string FIELD9
        {
            set { _field9 = value; }
            get { return _field9; }
        }
        /// <summary>
        /// 自定义字段8
        /// </summary>
        public string FIELD8
        {
            set { _field8 = value; }
            get { return _field8; }
        }
        /// <summary>
        /// 自定义字段7
        /// </summary>
        public string FIELD7
        {
            set { _field7 = value; }
            get { return _field7; }
        }
        /// <summary>
        /// 自定义字段6
        /// </summary>
        public string FIELD6
        {
            set { _field6 = value; }
            get { return _field6; }
        }
        /// <summary>
        /// 自定义字段5
        /// </summary>
        public string FIELD5
        {
            set { _field5 = value; }
            get { return _field5; }
        }
        /// <summary>
        /// 自定义字段4
        /// </summary>
        public string FIELD4
        {
            set { _field4 = value; }
            get { return _field4; }
        }
        /// <summary>
        /// 自定义字段3
        /// </summary>
        public string FIELD3
        {
            set { _field3 = value; }
            get { return _field3; }
        }
        /// <summary>
        /// 自定义字段2
        /// </summary>
        public string FIELD2
        {
            set { _field2 = value; }
            get { return _field2; }
        }
        /// <summary>
        /// 自定义字段1
        /// </summary>
        public string FIELD1
        {
            set { _field1 = value; }
            get { return _field1; }
        }
        /// <summary>
        /// 是否费用结算系统的凭证
        /// </summary>
        public bool ISSYS
        {
            set { _issys = value; }
            get { return _issys; }
        }
        /// <summary>
        /// 费用结算编码
        /// </summary>
        public string FSETTLCODE
        {
            set { _fsettlcode = value; }
            get { return _fsettlcode; }
        }
        /// <summary>
        /// 费用结算编号
        /// </summary>
        public string FSETTLENO
        {
            set { _fsettleno = value; }
            get { return _fsettleno; }
        }
        /// <summary>
        /// 修改人员
        /// </summary>
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }
        /// <summary>
        /// 客户名
        /// </summary>
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        public string SALE
        {
            set { _sale = value; }
            get { return _sale; }
        }
        public string BLNO
        {
            set { _blno = value; }
            get { return _blno; }
        }
        public string ITEMGID
        {
            set { _ITEMGID = value; }
            get { return _ITEMGID; }
        }
        public string DEPTGID
        {
            set { _DEPTGID = value; }
            get { return _DEPTGID; }
        }
        public string ACCALL
        {
            set { _ACCALL = value; }
            get { return _ACCALL; }
        }
		/// <summary>
		/// The property keeps the lower-case leading c, so anything that finds properties by name
		/// has to use cType exactly.
		/// </summary>
		public string cType
        {
            set { _cType = value; }
            get { return _cType; }
        }
    #endregion Model

    }
}

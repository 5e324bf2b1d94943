/*
 * Defines the two record classes for accounting vouchers: MsCwVouchers for a header row in
 * cw_vouchers keyed by ORDNO, and MsCwVouitems for a line row in cw_vouitems keyed by GID that
 * also has an ORDNO property. Both derive from ModelObjectBillHead, set their table name in the
 * constructor, and override GetBillNoFieldName to return the name of their key property. Most
 * properties carry ModelDBAttribute. In the header, the check and delete properties are marked
 * with Update as their operation type, and in each class a few properties have no attribute at
 * all. Nothing here computes totals or links lines to headers; both classes only hold data.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCwVouchers
{
    [JsonObject]
    public class MsCwVouchers : ModelObjectBillHead
    {
        /// <summary>
        /// ORDNO starts empty, and no GUID is generated for it, so the header's key stays "" until
        /// it is assigned.
        /// </summary>
        private string _ordno = "";
        private string _vouno = "";
        private string _vkno = "";
        /// <summary>
        /// 传票日期
        /// </summary>
        private string _voudate =DateTime.Now.ToString();
        /// <summary>
        /// Year and month are separate strings, independent of VOUDATE, and nothing in this class
        /// keeps them in step with the date.
        /// </summary>
        private string _accyear = "";
        private string _accmonth = "";
        /// <summary>
        /// 附件张数
        /// </summary>
        private int _attachs = 1;
        /// <summary>
        /// 借方金额
        /// </summary>
        private decimal _amtdr = 0;
        /// <summary>
        /// 贷方金额
        /// </summary>
        private decimal _amtcr = 0;
        /// <summary>
        /// 币种
        /// </summary>
        private string _fcy = "";
        /// <summary>
        /// QTY is text in the header, while the line quantities QTYDR and QTYCR are decimals.
        /// </summary>
        private string _qty = "";
        /// <summary>
        /// 0：正式，1：临时，2：校对后，3：作废    1：临时状态，（2：审核，3：删除）
        /// </summary>
        private string _vouprop = "";
        /// <summary>
        /// 编制人
        /// </summary>
        private string _prepared = "";
        /// <summary>
        /// 审核人
        /// </summary>
        private string _checked = "";
        /// <summary>
        /// 录入人
        /// </summary>
        private string _entered = "";
        private string _errmsg = "";
        private bool _isdelete = false;
        private string _deleteuser = "";
        /// <summary>
        /// The delete and check times default to the moment the object is built, so they hold a
        /// real time even before any delete or check happens. Read ISDELETE and ISCHECKED to tell
        /// whether these times mean anything.
        /// </summary>
        private DateTime _deletetime = DateTime.Now;
        /// <summary>
        /// 全凭证字号
        /// </summary>
        private string _vouallno = "";
        /// <summary>
        /// 是否导出(总账使用)		Y:已经被总账使用不能删凭证
        /// </summary>
        private bool _isexport = false;
        /// <summary>
        /// ISCHECKED goes together with CHECKED and CHECKEDTIME; all three are marked with Update
        /// as their operation type.
        /// </summary>
        private bool _ischecked = false;
        private DateTime _checkedtime = DateTime.Now;
        /// <summary>
        /// 结转类型
        /// </summary>
        private string _carryovertype = "";
        /// <summary>
        /// The header's MODIFIEDUSER has no ModelDBAttribute, unlike the attributed MODIFIEDUSER on
        /// the line class.
        /// </summary>
        private string _MODIFIEDUSER = "";
        
        public MsCwVouchers()
        {
            // The table name is set once in the constructor and not changed elsewhere in the
            // class.
            this.TableName = "cw_vouchers";
        }

        /// <summary>
        /// ORDNO is the header's only primary property, and it is also the name that
        /// GetBillNoFieldName reports.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }
        [ModelDBAttribute]
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }
        [ModelDBAttribute]
        public string VKNO
        {
            get { return _vkno; }
            set { _vkno = value; }
        }
        /// <summary>
        /// VOUDATE starts as DateTime.Now.ToString(), which records the construction time as text
        /// in the current culture's format. The layout of this default string therefore depends on
        /// the machine's culture settings.
        /// </summary>
        [ModelDBAttribute]
        public string VOUDATE
        {
            get { return _voudate; }
            set { _voudate = value; }
        }
        [ModelDBAttribute]
        public string ACCYEAR
        {
            get { return _accyear; }
            set { _accyear = value; }
        }
        [ModelDBAttribute]
        public string ACCMONTH
        {
            get { return _accmonth; }
            set { _accmonth = value; }
        }
        [ModelDBAttribute]
        public int ATTACHS
        {
            get { return _attachs; }
            set { _attachs = value; }
        }
        /// <summary>
        /// The header debit and credit totals start at 0. This class neither compares them nor sums
        /// them from the lines.
        /// </summary>
        [ModelDBAttribute]
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }
        [ModelDBAttribute]
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }
        [ModelDBAttribute]
        public string FCY
        {
            get { return _fcy; }
            set { _fcy = value; }
        }
        [ModelDBAttribute]
        public string QTY
        {
            get { return _qty; }
            set { _qty = value; }
        }
        [ModelDBAttribute]
        public string VOUPROP
        {
            get { return _vouprop; }
            set { _vouprop = value; }
        }
        [ModelDBAttribute]
        public string PREPARED
        {
            get { return _prepared; }
            set { _prepared = value; }
        }
        /// <summary>
        /// CHECKED, like the delete fields and ISCHECKED, is marked with Update as its operation
        /// type rather than the plain attribute that the other columns use.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public string CHECKED
        {
            get { return _checked; }
            set { _checked = value; }
        }
        [ModelDBAttribute]
        public string ENTERED
        {
            get { return _entered; }
            set { _entered = value; }
        }
        [ModelDBAttribute]
        public string ERRMSG
        {
            get { return _errmsg; }
            set { _errmsg = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public bool ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        [ModelDBAttribute]
        public string VOUALLNO
        {
            get { return _vouallno; }
            set { _vouallno = value; }
        }
        /// <summary>
        /// 是否导出(1-是,0-否)
        /// </summary>    
        [ModelDBAttribute]
        public bool ISEXPORT
        {
            get { return _isexport; }
            set { _isexport = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public bool ISCHECKED
        {
            get { return _ischecked; }
            set { _ischecked = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public DateTime CHECKEDTIME
        {
            get { return _checkedtime; }
            set { _checkedtime = value; }
        }
        [ModelDBAttribute]
        public string CarryOverType
        {
            get { return _carryovertype; }
            set { _carryovertype = value; }
        }
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }


        /// <summary>
        /// Returns the property name, not its value. For a header whose ORDNO is "V001", the result
        /// is still "ORDNO".
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ORDNO";
        }
    }
    /// <summary>
    /// The line class has an ORDNO property with the same name as the header's key, but its own key
    /// is GID.
    /// </summary>
    [JsonObject]
    public class MsCwVouitems:ModelObjectBillHead
    {
        #region 
        /// <summary>
        /// GID starts as "" rather than a new GUID, and nothing in this class fills it, so each
        /// line's key has to be assigned.
        /// </summary>
        private string _gid = "";
        private string _ordno = "";
        /// <summary>
        /// 序号
        /// </summary>
        private int _itemno = 0;
        /// <summary>
        /// 科目
        /// </summary>
        private string _accid = "";
        /// <summary>
        /// 父科目
        /// </summary>
        private string _paccid = "";
        /// <summary>
        /// 科目名称
        /// </summary>
        private string _accname = "";
        /// <summary>
        /// 科目性质		0 什么都不是，1 资产，2 负债，3权益，4 成本，5 损益，6 表外，7 资产和负债，8 损益和权益，9 固定资产和折旧
        /// </summary>
        private int _property =0;
        /// <summary>
        /// 级数?   0是父科目
        /// </summary>
        private int _grade = 0;
        /// <summary>
        /// 借贷方向
        /// </summary>
        private string _dc = "";
        /// <summary>
        /// 借方
        /// </summary>
        private decimal _amtdr = 0;
        /// <summary>
        /// 贷方
        /// </summary>
        private decimal _amtcr = 0;
        /// <summary>
        /// 是否外币
        /// </summary>
        private bool _isfcy =false;
        /// <summary>
        /// 币种
        /// </summary>
        private string _fcyno = "";
        /// <summary>
        /// 汇率
        /// </summary>
        private decimal _fcyexrate = 0;
        /// <summary>
        /// 借方
        /// </summary>
        private decimal _fcydr = 0;
        /// <summary>
        /// 贷方
        /// </summary>
        private decimal _fcycr = 0;
        /// <summary>
        /// 数量单位
        /// </summary>
        private string _qtyunit = "";
        /// <summary>
        /// 借方
        /// </summary>
        private decimal _qtydr = 0;
        /// <summary>
        /// 贷方
        /// </summary>
        private decimal _qtycr = 0;
        /// <summary>
        /// 摘要
        /// </summary>
        private string _explan ="";
        /// <summary>
        /// 是否部门科目
        /// </summary>
        private bool _isdeptacc = false;
        /// <summary>
        /// 是否人员科目
        /// </summary>
        private bool _isemplacc =false;
        /// <summary>
        /// 未使用
        /// </summary>
        private bool _iscorpacc =false;
        private bool _isitemacc = false;
        /// <summary>
        /// 部门科目编号
        /// </summary>
        private string _deptid = "";
        /// <summary>
        /// 人员科目编号
        /// </summary>
        private string _emplid = "";
        /// <summary>
        /// 公司科目编号
        /// </summary>
        private string _corpid = "";
        /// <summary>
        /// PITEMID is an int, while ITEMID is a string.
        /// </summary>
        private int _pitemid = 0;
        private string _itemid = "";
        /// <summary>
        /// FIELD1 to FIELD10 are generic text columns, and this class gives none of them a fixed
        /// meaning.
        /// </summary>
        private string _field10 = "";
        private string _field9 = "";
        private string _field8 = "";
        private string _field7 = "";
        private string _field6 = "";
        private string _field5 = "";
        private string _field4 = "";
        private string _field3 = "";
        private string _field2 = "";
        private string _field1 = "";
        private bool _issys = false;
        /// <summary>
        /// 辅助核算要求
        /// </summary>
        private string _fsettlcode = "";
        /// <summary>
        /// 辅助核算编号
        /// </summary>
        private string _fsettleno = "";
        private string _modifieduser = "";
        /// <summary>
        /// MODIFIEDTIME defaults to the time the object is built, not the time of any later change.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        private string _customername = "";
        private string _sale = "";
        private string _blno = "";
        private string _itemgid = "";
        private string _deptgid = "";
        private string _accall = "";
        private string _ITEMNAME = "";
        private string _DEPTNAME = "";
        private decimal _FCYAMT = 0;
        /// <summary>
        /// ITEMNAME, DEPTNAME and FCYAMT have no ModelDBAttribute, unlike the other line
        /// properties, and they are declared inside the region together with the fields.
        /// </summary>
        public string ITEMNAME
        {
            get { return _ITEMNAME; }
            set { _ITEMNAME = value; }
        }
        public string DEPTNAME
        {
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }
        public decimal FCYAMT
        {
            get { return _FCYAMT; }
            set { _FCYAMT = value; }
        }
        #endregion

        public MsCwVouitems()
        {
            // The table name is set once in the constructor and not changed elsewhere in the
            // class.
            this.TableName = "cw_vouitems";
        }

        /// <summary>
        /// GID is the line class's only property marked as primary with the Insert operation type.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string GID { get { return _gid; } set { _gid = value; } }
        [ModelDBAttribute]
        public string ORDNO { get { return _ordno; } set { _ordno = value; } }
        /// <summary>
        /// ITEMNO is 0 until it is set, and nothing in this class numbers the lines or checks for
        /// duplicate numbers.
        /// </summary>
        [ModelDBAttribute]
        public int ITEMNO { get { return _itemno; } set { _itemno = value; } }
        [ModelDBAttribute]
        public string ACCID { get { return _accid; } set { _accid = value; } }
        [ModelDBAttribute]
        public string PACCID { get { return _paccid; } set { _paccid = value; } }
        [ModelDBAttribute]
        public string ACCNAME { get { return _accname; } set { _accname = value; } }
        /// <summary>
        /// PROPERTY is a plain int, and nothing checks that it falls within the codes listed on its
        /// field.
        /// </summary>
        [ModelDBAttribute]
        public int PROPERTY { get { return _property; } set { _property = value; } }
        [ModelDBAttribute]
        public int GRADE { get { return _grade; } set { _grade = value; } }
        /// <summary>
        /// DC is free text, and nothing checks it against which of AMTDR or AMTCR is non-zero.
        /// </summary>
        [ModelDBAttribute]
        public string DC { get { return _dc; } set { _dc = value; } }
        [ModelDBAttribute]
        public decimal AMTDR { get { return _amtdr; } set { _amtdr = value; } }
        [ModelDBAttribute]
        public decimal AMTCR { get { return _amtcr; } set { _amtcr = value; } }
        /// <summary>
        /// ISFCY does not gate the foreign-currency fields; FCYNO, FCYEXRATE, FCYDR and FCYCR can
        /// be set whatever it holds. For example, with FCYDR at 100 and FCYEXRATE at 7, AMTDR is
        /// not filled with 700 here; each amount is set on its own.
        /// </summary>
        [ModelDBAttribute]
        public bool ISFCY { get { return _isfcy; } set { _isfcy = value; } }
        [ModelDBAttribute]
        public string FCYNO { get { return _fcyno; } set { _fcyno = value; } }
        [ModelDBAttribute]
        public decimal FCYEXRATE { get { return _fcyexrate; } set { _fcyexrate = value; } }
        [ModelDBAttribute]
        public decimal FCYDR { get { return _fcydr; } set { _fcydr = value; } }
        [ModelDBAttribute]
        public decimal FCYCR { get { return _fcycr; } set { _fcycr = value; } }
        [ModelDBAttribute]
        public string QTYUNIT { get { return _qtyunit; } set { _qtyunit = value; } }
        [ModelDBAttribute]
        public decimal QTYDR { get { return _qtydr; } set { _qtydr = value; } }
        [ModelDBAttribute]
        public decimal QTYCR { get { return _qtycr; } set { _qtycr = value; } }
        [ModelDBAttribute]
        public string EXPLAN { get { return _explan; } set { _explan = value; } }
        [ModelDBAttribute]
        public bool ISDEPTACC { get { return _isdeptacc; } set { _isdeptacc = value; } }
        [ModelDBAttribute]
        public bool ISEMPLACC { get { return _isemplacc; } set { _isemplacc = value; } }
        [ModelDBAttribute]
        public bool ISCORPACC { get { return _iscorpacc; } set { _iscorpacc = value; } }
        [ModelDBAttribute]
        public bool ISITEMACC { get { return _isitemacc; } set { _isitemacc = value; } }
        [ModelDBAttribute]
        public string DEPTID { get { return _deptid; } set { _deptid = value; } }
        [ModelDBAttribute]
        public string EMPLID { get { return _emplid; } set { _emplid = value; } }
        [ModelDBAttribute]
        public string CORPID { get { return _corpid; } set { _corpid = value; } }
        [ModelDBAttribute]
        public int PITEMID { get { return _pitemid; } set { _pitemid = value; } }
        [ModelDBAttribute]
        public string ITEMID { get { return _itemid; } set { _itemid = value; } }
        [ModelDBAttribute]
        public string FIELD10 { get { return _field10; } set { _field10 = value; } }
        [ModelDBAttribute]
        public string FIELD9 { get { return _field9; } set { _field9 = value; } }
        [ModelDBAttribute]
        public string FIELD8 { get { return _field8; } set { _field8 = value; } }
        [ModelDBAttribute]
        public string FIELD7 { get { return _field7; } set { _field7 = value; } }
        [ModelDBAttribute]
        public string FIELD6 { get { return _field6; } set { _field6 = value; } }
        [ModelDBAttribute]
        public string FIELD5 { get { return _field5; } set { _field5 = value; } }
        [ModelDBAttribute]
        public string FIELD4 { get { return _field4; } set { _field4 = value; } }
        [ModelDBAttribute]
        public string FIELD3 { get { return _field3; } set { _field3 = value; } }
        [ModelDBAttribute]
        public string FIELD2 { get { return _field2; } set { _field2 = value; } }
        [ModelDBAttribute]
        public string FIELD1 { get { return _field1; } set { _field1 = value; } }
        [ModelDBAttribute]
        public bool ISSYS { get { return _issys; } set { _issys = value; } }
        [ModelDBAttribute]
        public string FSETTLCODE { get { return _fsettlcode; } set { _fsettlcode = value; } }
        [ModelDBAttribute]
        public string FSETTLENO { get { return _fsettleno; } set { _fsettleno = value; } }
        [ModelDBAttribute]
        public string MODIFIEDUSER { get { return _modifieduser; } set { _modifieduser = value; } }
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME { get { return _modifiedtime; } set { _modifiedtime = value; } }
        [ModelDBAttribute]
        public string CUSTOMERNAME { get { return _customername; } set { _customername = value; } }
        [ModelDBAttribute]
        public string SALE { get { return _sale; } set { _sale = value; } }
        [ModelDBAttribute]
        public string BLNO { get { return _blno; } set { _blno = value; } }
        [ModelDBAttribute]
        public string ITEMGID { get { return _itemgid; } set { _itemgid = value; } }
        [ModelDBAttribute]
        public string DEPTGID { get { return _deptgid; } set { _deptgid = value; } }
        [ModelDBAttribute]
        public string ACCALL { get { return _accall; } set { _accall = value; } }

        /// <summary>
        /// Line rows report GID as their bill-number field, whereas the header reports ORDNO.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

    }

}

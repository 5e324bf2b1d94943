/*
 * Data model for one row of the cw_vouchers_gl voucher header table, serialized with
 * Newtonsoft.Json and derived from ModelObjectBillHead. The constructor sets the table name, and
 * GetBillNoFieldName reports ORDNO, which is also the primary key and is filled with a new GUID
 * when the object is created. The backing fields hold defaults such as the current accounting year
 * and month, zero amounts and the construction time. The first block of properties through
 * VOUALLNO is tagged with [ModelDB], except DELETETIME. The trailing export, review, carry-over
 * and modification properties are untagged.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwVouchersGl
{
    /// <summary>
    /// 【解决问题】凭证主表，模型类
    /// </summary>
    [JsonObject]
    public class MsCwVouchersGl : ModelObjectBillHead
    {
        public MsCwVouchersGl()
        {
            // The table name is fixed at construction, so every instance maps to the same table.
            this.TableName = "cw_vouchers_gl";
        }

        /// <summary>
        /// 实现父类抽象方法, 返回单据编号字段名, 作用于此存储单据编号的字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // ORDNO serves as the bill-number field and, through its ModelDB attribute, as the
            // primary key.
            return "ORDNO";
        }

        /// <summary>
        /// Each new instance draws a fresh GUID string, so ORDNO is unique without being assigned.
        /// Deserialization or an explicit set replaces it.
        /// </summary>
        private string _ordno = Guid.NewGuid().ToString();
        private string _vouno = "";
        private string _vkno = "";
        /// <summary>
        /// The only string field with no initializer. VOUDATE therefore reads null, not "", until
        /// it is set.
        /// </summary>
        private string _voudate;
        /// <summary>
        /// Year and month are taken as unpadded strings at construction. For example, a voucher
        /// built in March gets ACCMONTH "3", not "03".
        /// </summary>
        private string _accyear = DateTime.Now.Year.ToString();
        private string _accmonth = DateTime.Now.Month.ToString();
        /// <summary>
        /// ATTACHS and both amounts start at zero.
        /// </summary>
        private int _attachs = 0;
        private decimal _amtdr = 0;
        private decimal _amtcr = 0;
        private string _fcy = "";
        /// <summary>
        /// QTY is kept as a string, not a number, even though it is tagged NotNull.
        /// </summary>
        private string _qty = "";
        private string _vouprop = "";
        private string _prepared = "";
        private string _checked = "";
        private string _entered = "";
        private string _errmsg = "";
        private bool _isdelete = false;
        private string _deleteuser = "";
        /// <summary>
        /// DateTime fields default to the local construction time. For DELETETIME and CHECKEDTIME,
        /// that means they hold a timestamp even when nothing has been deleted or checked.
        /// </summary>
        private DateTime _deletetime = DateTime.Now;
        private string _vouallno = "";
        private bool _isexport = false;
        /// <summary>
        /// Review state starts false, with an empty reviewer name.
        /// </summary>
        private bool _ISCHECKED = false;
        private DateTime _CHECKEDTIME = DateTime.Now;
        private string _CHECKEDNAME = "";
        private string _CarryOverType = "";
        private string _MODIFIEDUSER = "";
        private DateTime _MODIFIEDTIME = DateTime.Now;

        /// <summary>
        /// ORDNO 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Increase, IsPrimary = true)]
        public String ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }

        /// <summary>
        /// VOUNO
        /// </summary>
        [ModelDB]
        public String VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }

        /// <summary>
        /// VKNO
        /// </summary>
        [ModelDB]
        public String VKNO
        {
            get { return _vkno; }
            set { _vkno = value; }
        }

        /// <summary>
        /// VOUDATE
        /// </summary>
        [ModelDB]
        public String VOUDATE
        {
            get { return _voudate; }
            set { _voudate = value; }
        }

        /// <summary>
        /// ACCYEAR
        /// </summary>
        [ModelDB]
        public String ACCYEAR
        {
            get { return _accyear; }
            set { _accyear = value; }
        }

        /// <summary>
        /// ACCMONTH 
        /// </summary>
        [ModelDB]
        public String ACCMONTH
        {
            get { return _accmonth; }
            set { _accmonth = value; }
        }

        /// <summary>
        /// ATTACHS
        /// </summary>
        [ModelDB]
        public Int32 ATTACHS
        {
            get { return _attachs; }
            set { _attachs = value; }
        }

        /// <summary>
        /// AMTDR
        /// </summary>
        [ModelDB]
        public Decimal AMTDR
        {
            // AMTDR and AMTCR are set independently. Nothing in this class compares them or keeps
            // them equal.
            get { return _amtdr; }
            set { _amtdr = value; }
        }

        /// <summary>
        /// AMTCR
        /// </summary>
        [ModelDB]
        public Decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }

        /// <summary>
        /// FCY
        /// </summary>
        [ModelDB]
        public String FCY
        {
            get { return _fcy; }
            set { _fcy = value; }
        }

        /// <summary>
        /// QTY 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String QTY
        {
            get { return _qty; }
            set { _qty = value; }
        }

        /// <summary>
        /// VOUPROP 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String VOUPROP
        {
            get { return _vouprop; }
            set { _vouprop = value; }
        }

        /// <summary>
        /// PREPARED
        /// </summary>
        [ModelDB]
        public String PREPARED
        {
            get { return _prepared; }
            set { _prepared = value; }
        }

        /// <summary>
        /// CHECKED
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String CHECKED
        {
            get { return _checked; }
            set { _checked = value; }
        }

        /// <summary>
        /// ENTERED 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String ENTERED
        {
            get { return _entered; }
            set { _entered = value; }
        }

        /// <summary>
        /// ERRMSG 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String ERRMSG
        {
            get { return _errmsg; }
            set { _errmsg = value; }
        }

        /// <summary>
        /// ISDELETE 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public Boolean ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }

        /// <summary>
        /// DELETEUSER 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }

        /// <summary>
        /// DELETETIME 
        /// </summary>
        public DateTime DELETETIME
        {
            // Unlike DELETEUSER above, DELETETIME carries no ModelDB attribute.
            get { return _deletetime; }
            set { _deletetime = value; }
        }

        /// <summary>
        /// VOUALLNO 
        /// </summary>
        [ModelDB]
        public String VOUALLNO
        {
            get { return _vouallno; }
            set { _vouallno = value; }
        }

        /// <summary>
        /// ISEXPORT 
        /// </summary>
        public Boolean ISEXPORT
        {
            // ISEXPORT and every property after it lack a ModelDB attribute. They remain ordinary
            // properties and are still serialized to JSON.
            get { return _isexport; }
            set { _isexport = value; }
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        public Boolean ISCHECKED
        {
            get { return _ISCHECKED; }
            set { _ISCHECKED = value; }
        }

        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime CHECKEDTIME
        {
            get { return _CHECKEDTIME; }
            set { _CHECKEDTIME = value; }
        }

        /// <summary>
        /// 审核人
        /// </summary>
        public String CHECKEDNAME
        {
            get { return _CHECKEDNAME; }
            set { _CHECKEDNAME = value; }
        }

        /// <summary>
        /// 结转方式
        /// </summary>
        public String CarryOverType
        {
            get { return _CarryOverType; }
            set { _CarryOverType = value; }
        }

        /// <summary>
        /// 修改人
        /// </summary>
        public String MODIFIEDUSER
        {
            // In this model MODIFIEDUSER and MODIFIEDTIME are untagged, while MsCtDesignStartusing
            // tags its fields of the same names with [ModelDB].
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
    }
}

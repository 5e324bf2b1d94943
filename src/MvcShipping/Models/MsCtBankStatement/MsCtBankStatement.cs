/*
 * Carries one row of the ct_bank_statement table as field-backed get/set properties that serialize
 * to JSON. The column properties are marked with ModelDBAttribute: GID is the primary key, and
 * ITEMNO, ISIMPORT, CORPID, CREATEUSER and CREATETIME are marked Condition. Seven trailing
 * one-line string properties carry no attribute. Numbers start at zero, flags at false, text at an
 * empty string and dates at construction time. The constructor binds each instance to its table
 * through the inherited TableName, and GetBillNoFieldName reports GID as the bill-number field.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCtBankStatement
{
    /// <summary>
    /// Newtonsoft's default opt-out mode applies, so the seven unmarked string properties at the
    /// end are serialized along with the mapped columns.
    /// </summary>
    [JsonObjectAttribute]
    public class MsCtBankStatement : ModelObjectBillHead
    {
        private string _gid = "";
        private string _accgid = "";
        private string _fcyno = "";
        /// <summary>
        /// VOUDATE is a DateTime that starts at construction time, while ACCDATE is free text that
        /// starts empty. The two dates are held in different types, and this class does not keep
        /// them in step.
        /// </summary>
        private DateTime _voudate = DateTime.Now;
        /// <summary>
        /// ITEMNO and SETTLETYPE are ints that default to 0, so inside the object an unset value
        /// cannot be told apart from a real 0.
        /// </summary>
        private int _itemno = 0;
        private string _accdate = "";
        private int _settletype = 0;
        private string _billno = "";
        private string _dc = "";
        /// <summary>
        /// DR, CR, FCYEXRATE and BLC are decimals that start at 0. Nothing in this class derives
        /// BLC from DR and CR, so a caller must set every amount explicitly.
        /// </summary>
        private decimal _dr = 0;
        private decimal _cr = 0;
        private decimal _fcyexrate = 0;
        private decimal _blc = 0;
        private string _explan = "";
        private string _ENTERED = "";
        /// <summary>
        /// ISINITIAL and ISIMPORT are Booleans that default to false, whereas ISCHECKING and
        /// ISIMPORTNAME further down are strings that start empty.
        /// </summary>
        private Boolean _ISINITIAL = false;
        private Boolean _ISIMPORT = false;
        private string _checkinggid = "";
        private string _startgid = "";
        private string _corpid = "";
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        private string _SETTLETYPENAME = "";
        private string _CREATEUSERNAME = "";
        private string _MODIFIEDUSERNAME = "";
        private string _ACCNAME = "";
        private string _ISCHECKING = "";
        private string _VOUDATE_C = "";
        private string _ISIMPORTNAME = "";
        public MsCtBankStatement()
        {
            // Sets the inherited TableName so that every instance points at ct_bank_statement from
            // the moment it is created.
            this.TableName = "ct_bank_statement";
        }

        #region 数据库操作属性

        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PKey, IsPrimary = true)]     //Type:nvarchar
        public String GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        [ModelDBAttribute]
        public String ACCGID
        {
            get { return this._accgid; }
            set { this._accgid = value; }
        }
        [ModelDBAttribute]
        public String FCYNO
        {
            get { return this._fcyno; }
            set { this._fcyno = value; }
        }
        [ModelDBAttribute]
        public DateTime VOUDATE
        {
            get { return this._voudate; }
            set { this._voudate = value; }
        }
        /// <summary>
        /// ITEMNO is the only numeric property marked Condition; SETTLETYPE and the decimals use
        /// the plain attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public int ITEMNO
        {
            get { return this._itemno; }
            set { this._itemno = value; }
        }
        [ModelDBAttribute]
        public String ACCDATE
        {
            get { return this._accdate; }
            set { this._accdate = value; }
        }
        [ModelDBAttribute]
        public int SETTLETYPE
        {
            get { return this._settletype; }
            set { this._settletype = value; }
        }
        [ModelDBAttribute]
        public String BILLNO
        {
            get { return this._billno; }
            set { this._billno = value; }
        }
        [ModelDBAttribute]
        public String DC
        {
            get { return this._dc; }
            set { this._dc = value; }
        }
        [ModelDBAttribute]
        public decimal DR
        {
            get { return this._dr; }
            set { this._dr = value; }
        }
        [ModelDBAttribute]
        public decimal CR
        {
            get { return this._cr; }
            set { this._cr = value; }
        }
        [ModelDBAttribute]
        public decimal FCYEXRATE
        {
            get { return this._fcyexrate; }
            set { this._fcyexrate = value; }
        }
        [ModelDBAttribute]
        public decimal BLC
        {
            get { return this._blc; }
            set { this._blc = value; }
        }
        [ModelDBAttribute]
        public String EXPLAN
        {
            get { return this._explan; }
            set { this._explan = value; }
        }
        [ModelDBAttribute]
        public String ENTERED
        {
            get { return this._ENTERED; }
            set { this._ENTERED = value; }
        }
        [ModelDBAttribute]
        public Boolean ISINITIAL
        {
            get { return this._ISINITIAL; }
            set { this._ISINITIAL = value; }
        }
        /// <summary>
        /// ISIMPORT is the only Boolean in this class marked Condition; ISINITIAL uses the plain
        /// attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public Boolean ISIMPORT
        {
            get { return this._ISIMPORT; }
            set { this._ISIMPORT = value; }
        }
        [ModelDBAttribute]
        public String CHECKINGGID
        {
            get { return this._checkinggid; }
            set { this._checkinggid = value; }
        }
        [ModelDBAttribute]
        public String STARTGID
        {
            get { return this._startgid; }
            set { this._startgid = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public String CORPID
        {
            get { return this._corpid; }
            set { this._corpid = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public String CREATEUSER
        {
            get { return this._createuser; }
            set { this._createuser = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public DateTime CREATETIME
        {
            get { return this._createtime; }
            set { this._createtime = value; }
        }
        /// <summary>
        /// Unlike MsCompanysAccount, this model puts the plain ModelDBAttribute on MODIFIEDUSER and
        /// MODIFIEDTIME.
        /// </summary>
        [ModelDBAttribute]
        public String MODIFIEDUSER
        {
            get { return this._modifieduser; }
            set { this._modifieduser = value; }
        }
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return this._modifiedtime; }
            set { this._modifiedtime = value; }
        }
        /// <summary>
        /// From here to the end of the region, each property is a one-line string with no
        /// ModelDBAttribute. Each starts empty and is still serialized to JSON.
        /// </summary>
        public String SETTLETYPENAME { get { return this._SETTLETYPENAME; } set { this._SETTLETYPENAME = value; } }
        public String CREATEUSERNAME { get { return this._CREATEUSERNAME; } set { this._CREATEUSERNAME = value; } }
        public String MODIFIEDUSERNAME { get { return this._MODIFIEDUSERNAME; } set { this._MODIFIEDUSERNAME = value; } }
        public String ACCNAME { get { return this._ACCNAME; } set { this._ACCNAME = value; } }
        public String ISCHECKING { get { return this._ISCHECKING; } set { this._ISCHECKING = value; } }
        public String VOUDATE_C { get { return this._VOUDATE_C; } set { this._VOUDATE_C = value; } }
        public String ISIMPORTNAME { get { return this._ISIMPORTNAME; } set { this._ISIMPORTNAME = value; } }
        #endregion

        /// <summary>
        /// Reports GID, the primary key, as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}

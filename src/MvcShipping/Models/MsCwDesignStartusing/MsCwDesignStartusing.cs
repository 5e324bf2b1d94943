/*
 * Models one row of the cw_design_startusing table: STARTNAME, STARTMONTH kept as text, the
 * ISENABLE and ISLOGIN flags, a CORPID, and create, modify and delete stamps. Each column is a
 * private field behind a get/set property marked with ModelDBAttribute. GID is the primary key,
 * and the delete and create properties are marked Condition. Two unmarked strings,
 * MODIFIEDUSERNAME and CORPNAME, are serialized to JSON with the rest, and GetBillNoFieldName
 * reports GID.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwDesignStartusing
{
    [JsonObjectAttribute]
    public class MsCwDesignStartusing : ModelObjectBillHead
    {
        private string _gid = "";
        private string _startname = "";
        private string _startmonth = "";
        private Boolean _isenable = false;
        private Boolean _ISLOGIN = false;
        private string _corpid = "";
        private Boolean _isdelete = false;
        private string _deleteuser = "";
        /// <summary>
        /// DELETETIME starts at construction time even though ISDELETE starts false, so a fresh
        /// object carries a delete timestamp without any deletion. Only ISDELETE shows whether the
        /// row is deleted.
        /// </summary>
        private DateTime _deletetime = DateTime.Now;
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        private string _MODIFIEDUSERNAME = "";
        private string _CORPNAME = "";
        public MsCwDesignStartusing()
        {
            // Binds every instance to cw_design_startusing through the inherited TableName.
            this.TableName = "cw_design_startusing";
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
        public String STARTNAME
        {
            get { return this._startname; }
            set { this._startname = value; }
        }
        [ModelDBAttribute]
        public String STARTMONTH
        {
            get { return this._startmonth; }
            set { this._startmonth = value; }
        }
        [ModelDBAttribute]
        public Boolean ISENABLE
        {
            get { return this._isenable; }
            set { this._isenable = value; }
        }
        [ModelDBAttribute]
        public Boolean ISLOGIN
        {
            get { return this._ISLOGIN; }
            set { this._ISLOGIN = value; }
        }
        /// <summary>
        /// CORPID uses the plain attribute here, whereas MsCtBankStatement marks its CORPID as
        /// Condition.
        /// </summary>
        [ModelDBAttribute]
        public String CORPID
        {
            get { return this._corpid; }
            set { this._corpid = value; }
        }
        /// <summary>
        /// ISDELETE, DELETEUSER, DELETETIME, CREATEUSER and CREATETIME form the Condition-marked
        /// group, while MODIFIEDUSER and MODIFIEDTIME below are plain columns.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public Boolean ISDELETE
        {
            get { return this._isdelete; }
            set { this._isdelete = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public String DELETEUSER
        {
            get { return this._deleteuser; }
            set { this._deleteuser = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public DateTime DELETETIME
        {
            get { return this._deletetime; }
            set { this._deletetime = value; }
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
        /// These two strings have no ModelDBAttribute; they start empty and still appear in the
        /// JSON form.
        /// </summary>
        public String MODIFIEDUSERNAME { get { return this._MODIFIEDUSERNAME; } set { this._MODIFIEDUSERNAME = value; } }
        public String CORPNAME { get { return this._CORPNAME; } set { this._CORPNAME = value; } }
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

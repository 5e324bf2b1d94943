/*
 * Data model for one row of the ct_design_startusing table, serialized with Newtonsoft.Json and
 * derived from ModelObjectBillHead. The constructor names the table, and GetBillNoFieldName points
 * the base class at GID. Each column lives in a private backing field with a default value,
 * exposed through a plain property. Properties that carry [ModelDB] are tagged for the table, and
 * the optional arguments mark GID as primary and the delete and create columns as NotNull.
 * STARTNAME and MODIFIEDUSERNAME carry no attribute.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCtDesignStartusing
{
    /// <summary>
    /// 【解决问题】月份设置，模型类
    /// </summary>
    [JsonObject]
    public class MsCtDesignStartusing : ModelObjectBillHead
    {
        public MsCtDesignStartusing()
        {
            // The table name is fixed at construction, so every instance maps to the same table.
            this.TableName = "ct_design_startusing";
        }

        /// <summary>
        /// 实现父类抽象方法, 返回单据编号字段名, 作用于此存储单据编号的字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // GID acts both as the bill-number field and, through its ModelDB attribute, as the
            // primary key.
            return "GID";
        }

        /// <summary>
        /// String fields start as empty strings rather than null, so reads return "" until a value
        /// is assigned.
        /// </summary>
        private string _gid = "";
        private string _startmonth = "";
        private string _startgid = "";
        private string _STARTNAME = "";
        /// <summary>
        /// Both flags start false, so a new object is neither enabled nor deleted.
        /// </summary>
        private bool _isenable = false;
        private string _corpid = "";
        private bool _isdelete = false;
        private string _deleteuser = "";
        /// <summary>
        /// Every DateTime field defaults to the local time at which the object was constructed, not
        /// to the moment it is saved.
        /// </summary>
        private DateTime _deletetime = DateTime.Now;
        private string _createuser = "";
        private DateTime _createtime = DateTime.Now;
        private string _modifieduser = "";
        private DateTime _modifiedtime = DateTime.Now;
        private string _MODIFIEDUSERNAME = "";

        /// <summary>
        /// GID 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Increase, IsPrimary = true)]
        public String GID
        {
            // Starts empty and is not generated here. The attribute marks it primary with MDBType
            // Increase.
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// STARTMONTH
        /// </summary>
        [ModelDB]
        public String STARTMONTH
        {
            get { return _startmonth; }
            set { _startmonth = value; }
        }

        /// <summary>
        /// STARTGID
        /// </summary>
        [ModelDB]
        public String STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }

        /// <summary>
        /// STARTNAME
        /// </summary>
        public String STARTNAME
        {
            // Unlike STARTGID, this has no ModelDB attribute. It stays a plain property that is
            // still serialized to JSON.
            get { return _STARTNAME; }
            set { _STARTNAME = value; }
        }

        /// <summary>
        /// ISENABLE
        /// </summary>
        [ModelDB]
        public Boolean ISENABLE
        {
            get { return _isenable; }
            set { _isenable = value; }
        }

        /// <summary>
        /// CORPID
        /// </summary>
        [ModelDB]
        public String CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// ISDELETE 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public Boolean ISDELETE
        {
            // ISDELETE and the fields after it through CREATETIME carry the NotNull operation
            // type.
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
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }

        /// <summary>
        /// CREATEUSER 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public String CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// CREATETIME 
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NotNull)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// MODIFIEDUSER 
        /// </summary>
        [ModelDB]
        public String MODIFIEDUSER
        {
            // MODIFIEDUSER and MODIFIEDTIME are tagged with plain [ModelDB], without NotNull.
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// MODIFIEDTIME 
        /// </summary>
        [ModelDB]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// MODIFIEDUSERNAME
        /// </summary>
        public String MODIFIEDUSERNAME
        {
            // Carries no ModelDB attribute, like STARTNAME, so it is not tagged as a column.
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
    }
}

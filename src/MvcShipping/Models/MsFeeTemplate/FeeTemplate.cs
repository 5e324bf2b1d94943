/*
 * Holds one row of the code_fee_template table as a ModelObjectBase model that HcUtility's
 * ModelObjectDB can work with. The constructor records the table name, and the ModelDB attribute
 * marks GID as the primary key. Every other property is a plain get/set over its own backing field
 * with no checks or conversions. The JsonObject attribute lets Newtonsoft.Json serialize the
 * object as a whole, so it can travel through the same JSON paths the controllers use.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace CalbeRo.MvcShipping.Models.MsFeeTemplate
{
    [JsonObject]
    public class FeeTemplate : ModelObjectBase
    {
        #region Build ModelCode Automatic.


        /// <summary>
        /// 初始化类 FeeTemplate 的新实例。
        /// </summary>
        public FeeTemplate()
        {
            // The table name is set in the constructor, so every instance names code_fee_template
            // to the base class before any property is assigned.
            base.TableName = "code_fee_template";

        }

        #endregion


        #region Model Field define and property.

        /// <summary>
        /// GID is the only property whose ModelDB attribute marks it as Primary and IsPrimary.
        /// Other properties carry no ModelDB attribute at all.
        /// </summary>
        private string _gid;
        /// <summary>
        /// GID
        /// </summary>		
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Primary, IsPrimary = true)]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }
        /// <summary>
        /// Name 
        /// </summary>		
        private string _name;
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        /// <summary>
        /// Description 
        /// </summary>		
        private string _description;
        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }
        /// <summary>
        /// OP_Type 
        /// </summary>		
        private int _op_type;
        /// <summary>
        /// OpType and FeeType are non-nullable ints, so if they are left out of the incoming JSON
        /// they stay 0. OpTyperef and FeeTyperef are stored separately as strings and are not
        /// derived from these numbers.
        /// </summary>
        public int OpType
        {
            get { return this._op_type; }
            set { this._op_type = value; }
        }
        /// <summary>
        /// Fee_Type 
        /// </summary>		
        private int _fee_type;
        public int FeeType
        {
            get { return this._fee_type; }
            set { this._fee_type = value; }
        }
        /// <summary>
        /// OP_TypeRef
        /// </summary>		
        private string _op_typeref;
        public string OpTyperef
        {
            get { return this._op_typeref; }
            set { this._op_typeref = value; }
        }
        /// <summary>
        /// Fee_TypeRef
        /// </summary>		
        private string _fee_typeref;
        public string FeeTyperef
        {
            get { return this._fee_typeref; }
            set { this._fee_typeref = value; }
        }
        /// <summary>
        /// Create_User
        /// </summary>		
        private string _create_user;
        public string CreateUser
        {
            get { return this._create_user; }
            set { this._create_user = value; }
        }
        /// <summary>
        /// Create_Time
        /// </summary>		
        private DateTime _create_time;
        /// <summary>
        /// CreateTime is a non-nullable DateTime, so a new instance holds DateTime.MinValue until
        /// it is assigned.
        /// </summary>
        public DateTime CreateTime
        {
            get { return this._create_time; }
            set { this._create_time = value; }
        }
        /// <summary>
        /// Modified_User
        /// </summary>		
        private string _modified_user;
        public string ModifiedUser
        {
            get { return this._modified_user; }
            set { this._modified_user = value; }
        }
        /// <summary>
        /// Modified_Time
        /// </summary>		
        private DateTime _modified_time;
        /// <summary>
        /// ModifiedTime also defaults to DateTime.MinValue. Nothing in this class updates it or
        /// ModifiedUser when other fields change, so callers have to set both.
        /// </summary>
        public DateTime ModifiedTime
        {
            get { return this._modified_time; }
            set { this._modified_time = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>		
        private string _remark;
        /// <summary>
        /// Remark is a free-text string with no length or content check in this class.
        /// </summary>
        public string Remark
        {
            get { return this._remark; }
            set { this._remark = value; }
        }
        #endregion
    }
}

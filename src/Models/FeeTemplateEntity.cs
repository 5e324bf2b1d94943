/*
 * Holds one fee template as a plain data object: a header with identity, naming, operation-ticket
 * type, template kind, audit fields, unit ID and remark, plus a list of detail records. Every
 * property is a direct get/set over a private field with no checks, so nulls or out-of-range
 * integers are stored as given. Defaults are set at construction: a new identifier, empty strings
 * and the current local time for both audit timestamps.
 */
using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    public class FeeTemplateEntity
    {
        /// <summary>
        /// Each new instance gets its own GUID in the default hyphenated string form, so two
        /// templates built without setting GID never share an identifier; assigning GID replaces
        /// it.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();

        #region 
        public string GID
        {
          get { return _gid; }
          set { _gid = value; }
        }
        #endregion

        private string _name = "";

        #region 
        public string Name
        {
          get { return _name; }
          set { _name = value; }
        }
        #endregion

        private string _description = "";

        #region 
        public string Description
        {
          get { return _description; }
          set { _description = value; }
        }
        #endregion

        private int _op_type;

        #region 费用模板对应的操作票类型，与DW_OPTICKETFEE中的定义类型相同
        public int  OpType
        {
          get { return _op_type; }
          set { _op_type = value; }
        }
        #endregion

        private int _fee_type;

        #region 费用模板的类型，0默认模板，1电厂模板，2用户模板
        public int FeeType
        {
            get { return _fee_type; }
            set { _fee_type = value; }
        }
        #endregion

        private string _create_user = "";

        #region 
        public string CreateUser
        {
          get { return _create_user; }
          set { _create_user = value; }
        }
        #endregion

        /// <summary>
        /// This and the modified time each read DateTime.Now when the object is built, so a new
        /// template starts with near-identical local times until a caller overwrites them.
        /// </summary>
        private DateTime _create_time = DateTime.Now;

        #region 
        public DateTime CreateTime
        {
          get { return _create_time; }
          set { _create_time = value; }
        }
        #endregion

        private string _modified_user = "";

        #region 
        public string ModifiedUser
        {
          get { return _modified_user; }
          set { _modified_user = value; }
        }
        #endregion

        private DateTime _modified_time = DateTime.Now;

        #region 
        public DateTime  ModifiedTime
        {
          get { return _modified_time; }
          set { _modified_time = value; }
        }
        #endregion

        private string _remark = "";

        #region 备注
        public string Remark
        {
          get { return _remark; }
          set { _remark = value; }
        }
        #endregion

        private string _CORPID = "";

        #region 单位ID，作为增量同步的条件
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        #endregion

        /// <summary>
        /// Unlike the string fields this has no initializer and stays null until a list is
        /// assigned, so code reading FeeTemplateDetailEntity must handle null rather than an empty
        /// list.
        /// </summary>
        private IList<FeeTemplateDetailEntity> _feeTemplateDetailEntities;

        #region 模板详细信息关联对象
        public IList<FeeTemplateDetailEntity> FeeTemplateDetailEntity
        {
            get { return _feeTemplateDetailEntities; }
            set { _feeTemplateDetailEntities = value; }
        }
        #endregion
    }
}

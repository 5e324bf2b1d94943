/*
 * Carries one workflow condition record: a name and description, a table name and query text held
 * as plain strings, audit users and times, a numeric state and a remark. Every property passes
 * straight through to its backing field with no validation, trimming or parsing, so the query text
 * is kept exactly as assigned. The empty constructor leaves strings null, State at 0 and both
 * times at DateTime.MinValue.
 */
using System;

namespace CalbeRo.Models
{
    #region WorkFlow_ConditionEntity
    /// <summary>
    /// WorkFlow_Condition:实体类
    /// </summary>
    public class WorkFlowConditionEntity
    {
        public WorkFlowConditionEntity()
        { }
        #region Model
        private string _gid;
        private string _name;
        private string _description;
        private string _query_table;
        private string _query_sql_str;
        private string _create_user;
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        /// <summary>
        /// Plain int with no named values in this class; any number is accepted, including the 0
        /// left by construction.
        /// </summary>
        private int _state;
        private string _remark;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
        public string QueryTable
        {
            set { _query_table = value; }
            get { return _query_table; }
        }
        public string QuerySqlStr
        {
            // Stored verbatim; this class neither builds nor runs the query.
            set { _query_sql_str = value; }
            get { return _query_sql_str; }
        }
        public string CreateUser
        {
            set { _create_user = value; }
            get { return _create_user; }
        }
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        public string ModifiedUser
        {
            set { _modified_user = value; }
            get { return _modified_user; }
        }
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }
        public int State
        {
            set { _state = value; }
            get { return _state; }
        }
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        #endregion Model

    }
    #endregion

}

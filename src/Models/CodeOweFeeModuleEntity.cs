/*
 * Holds one record that pairs a module name with a table name, along with the creating user, the
 * creation time and a CORPID value. Each property reads and writes its own private field directly,
 * with no checks, so a caller gets back exactly what it assigned.
 */
using System;

namespace CalbeRo.Models
{
    public class CodeOweFeeModuleEntity
    {
        /// <summary>
        /// None of the string fields has an initializer, so each reads as null until it is
        /// assigned.
        /// </summary>
        private string _gid;
        private string _modulename;
        private string _tablename;
        private string _createuser;
        /// <summary>
        /// DateTime is a value type, so CREATETIME reads as DateTime.MinValue until something sets
        /// it.
        /// </summary>
        private DateTime _createtime;
        private string _corpid;




        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// 模块名
        /// </summary>
        public string MODULENAME
        {
            get { return _modulename; }
            set { _modulename = value; }
        }
        /// <summary>
        /// 表名
        /// </summary>
        public string TABLENAME
        {
            get { return _tablename; }
            set { _tablename = value; }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
    }
}

/*
 * Describes one field of a detail row that is linked to a parent record through LINKGID. It gives
 * the table column name, the column's description and whether the column is a fee field, and each
 * property stores and returns its private field unchanged.
 */
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class CodeOweFeeModuleDetailEntity
    {
        #region Model
        private string _gid;
        private string _linkgid;
        private string _fields;
        private string _fieldname;
        /// <summary>
        /// Starts false, so a detail created without setting ISFEEFIELD reads as a non-fee field to
        /// any code that tests it.
        /// </summary>
        private bool _ISFEEFIELD;
       
        /// <summary>
        /// gid
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 外键
        /// </summary>
        public string LINKGID
        {
            set { _linkgid = value; }
            get { return _linkgid; }
        }
        /// <summary>
        /// 表字段名
        /// </summary>
        public string FIELDS
        {
            set { _fields = value; }
            get { return _fields; }
        }
        /// <summary>
        /// 字段说明
        /// </summary>
        public string FIELDNAME
        {
            set { _fieldname = value; }
            get { return _fieldname; }
        }

       
        public bool ISFEEFIELD
        {
            set { _ISFEEFIELD = value; }
            get { return _ISFEEFIELD; }
        }
        #endregion Model

    }
}

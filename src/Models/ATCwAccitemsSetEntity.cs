/*
 * Holds one record's values as a plain data carrier: each public property reads and writes its own
 * private field directly, with no validation, conversion or cross-field checks. Any combination of
 * values can be set, and nothing ties the boolean flags to each other or to DC, so callers must
 * keep any such rules themselves.
 */
using CalbeRo;
using CalbeRo.Models;

namespace CalbeRo.Models
{
    /// <summary>
    /// ATCwAccitemsSet:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class ATCwAccitemsSetEntity
    {

        #region Model
        /// <summary>
        /// These fields keep their defaults, null for the strings and false for the bools, until a
        /// setter runs.
        /// </summary>
        private string _gid;
        private string _accid;
        private string _accname;
        private bool _detailed;
        private string _dc;
        private bool _isfcy;
        private bool _isdeptacc;
        private bool _isemplacc;
        private bool _iscorpacc;
        private bool _isitemacc;
        private string _remarks;

        /// <summary>
        /// The constructor sets nothing, and setters store values as given, so null and empty
        /// strings stay distinct and untrimmed.
        /// </summary>
        public ATCwAccitemsSetEntity()
        { }
        #region Model
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 会计科目编号
        /// </summary>
        public string ACCID
        {
            set { _accid = value; }
            get { return _accid; }
        }
        /// <summary>
        /// 会计科目名称
        /// </summary>
        public string ACCNAME
        {
            set { _accname = value; }
            get { return _accname; }
        }
        /// <summary>
        /// 明细科目
        /// </summary>
        public bool DETAILED
        {
            // A false here cannot be told apart from a flag that was never set, since false is
            // also the default.
            set { _detailed = value; }
            get { return _detailed; }
        }
        /// <summary>
        /// 借贷方向
        /// </summary>
        public string DC
        {
            // Any string is accepted, including null; no fixed set of values is enforced.
            set { _dc = value; }
            get { return _dc; }
        }
        /// <summary>
        /// 是否带有外币核算
        /// </summary>
        public bool ISFCY
        {
            set { _isfcy = value; }
            get { return _isfcy; }
        }
        /// <summary>
        /// 是否带有部门核算
        /// </summary>
        public bool ISDEPTACC
        {
            set { _isdeptacc = value; }
            get { return _isdeptacc; }
        }
        /// <summary>
        /// 是否带有员工核算
        /// </summary>
        public bool ISEMPLACC
        {
            set { _isemplacc = value; }
            get { return _isemplacc; }
        }
        /// <summary>
        /// 是否带有往来对象核算
        /// </summary>
        public bool ISCORPACC
        {
            set { _iscorpacc = value; }
            get { return _iscorpacc; }
        }
        /// <summary>
        /// 是否带有品项核算
        /// </summary>
        public bool ISITEMACC
        {
            set { _isitemacc = value; }
            get { return _isitemacc; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARKS
        {
            set { _remarks = value; }
            get { return _remarks; }
        }
        #endregion Model

        #endregion Model

    }

}

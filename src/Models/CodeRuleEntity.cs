/*
 * Carries the settings of one code rule: its name and content, date and year parts, sequence
 * length, several on/off flags, audit users and times, and an integer rule type. Each property
 * passes straight through to a private field, so the class stores values without interpreting or
 * validating them. Any meaning given to the flags and strings comes from the code that reads them.
 */
using System;

namespace CalbeRo.Models
{
    public class CodeRuleEntity
    {
        #region - 私有变量 -

        /// <summary>
        /// GID and the other string fields have no initializers, so they start as null rather than
        /// empty.
        /// </summary>
        private string _GID;
        private string _RULENAME;
        private string _RULECONTENT;
        /// <summary>
        /// RULEDATE, RULEYEAR and RULENOLENGTH are all held as strings. A length of 4, for example,
        /// is stored as the text "4", and a reader must parse it before using it as a number.
        /// </summary>
        private string _RULEDATE;
        private string _RULEYEAR;
        private string _RULENOLENGTH;
        /// <summary>
        /// The five flags start as false. A newly built rule therefore reports not started, not
        /// editable, not cleared at month start, and neither per company nor per department until
        /// each flag is set.
        /// </summary>
        private bool _ISSTARTUSING;
        private bool _ISALLOWEDITS;
        private bool _ISCLEAREDINEARLY;
        /// <summary>
        /// ISCOMPANY and ISDEPT are separate fields, so both can be true at the same time; nothing
        /// in this class makes them exclusive.
        /// </summary>
        private bool _ISCOMPANY;
        private bool _ISDEPT;
        private string _CREATEUSER;
        /// <summary>
        /// Both time stamps are DateTime values and read as DateTime.MinValue when never assigned.
        /// </summary>
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;
        /// <summary>
        /// RULETYPE starts at 0, and nothing here limits which integers it may hold.
        /// </summary>
        private int _RULETYPE;

        #endregion

        #region - 公共属性 -

        #region - GID -
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        #endregion


        #region - 规则名称 -
        /// <summary>
        /// 规则名称
        /// </summary>
        public string RULENAME
        {
            get { return _RULENAME; }
            set { _RULENAME = value; }
        }
        #endregion


        #region - 规则内容 -
        /// <summary>
        /// 规则内容
        /// </summary>
        public string RULECONTENT
        {
            get { return _RULECONTENT; }
            set { _RULECONTENT = value; }
        }
        #endregion


        #region - 规则日期 -
        /// <summary>
        /// 规则日期
        /// </summary>
        public string RULEDATE
        {
            get { return _RULEDATE; }
            set { _RULEDATE = value; }
        }
        #endregion


        #region - 规则年份 -
        /// <summary>
        /// 规则年份
        /// </summary>
        public string RULEYEAR
        {
            get { return _RULEYEAR; }
            set { _RULEYEAR = value; }
        }
        #endregion


        #region - 流水长度 -
        /// <summary>
        /// 流水长度
        /// </summary>
        public string RULENOLENGTH
        {
            get { return _RULENOLENGTH; }
            set { _RULENOLENGTH = value; }
        }
        #endregion


        #region - 立即启用 -
        /// <summary>
        /// 立即启用
        /// </summary>
        public bool ISSTARTUSING
        {
            get { return _ISSTARTUSING; }
            set { _ISSTARTUSING = value; }
        }
        #endregion


        #region - 允许手工修改 -
        /// <summary>
        /// 允许手工修改
        /// </summary>
        public bool ISALLOWEDITS
        {
            get { return _ISALLOWEDITS; }
            set { _ISALLOWEDITS = value; }
        }
        #endregion


        #region - 月初是否清零 -
        /// <summary>
        /// 月初是否清零
        /// </summary>
        public bool ISCLEAREDINEARLY
        {
            get { return _ISCLEAREDINEARLY; }
            set { _ISCLEAREDINEARLY = value; }
        }
        #endregion


        #region - 按公司 -
        /// <summary>
        /// 按公司
        /// </summary>
        public bool ISCOMPANY
        {
            get { return _ISCOMPANY; }
            set { _ISCOMPANY = value; }
        }
        #endregion


        #region - 按部门 -
        /// <summary>
        /// 按部门
        /// </summary>
        public bool ISDEPT
        {
            get { return _ISDEPT; }
            set { _ISDEPT = value; }
        }
        #endregion


        #region - 创建人 -
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        #endregion


        #region - 创建日期 -
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        #endregion


        #region - 修改人 -
        /// <summary>
        /// 修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        #endregion


        #region - 修改日期 -
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        #endregion


        #region - 规则类型 -
        /// <summary>
        /// 规则类型
        /// </summary>
        public int RULETYPE
        {
            get { return _RULETYPE; }
            set { _RULETYPE = value; }
        }
        #endregion

        #endregion
    }
}

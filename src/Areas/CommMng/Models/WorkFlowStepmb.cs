/*
 * Holds three workflow shapes, all bill bodies whose values are strings that start as empty
 * strings. WorkFlowStepmb describes a step, with its number, group and the flags for all-pass,
 * required and last, and marks every property with ModelDB. BSNOWorkFlowStatemb pairs a step and
 * auditor with a business bill number and carries no attributes. WorkFlowStepNOmb holds just a
 * step number. No TableName is set in any of these classes.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    [Serializable]
    public class WorkFlowStepmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _NAME = string.Empty;
        /// <summary>
        /// The step number is text, so comparing it as a string puts "10" before "2". Parse it
        /// before ordering steps.
        /// </summary>
        private string _STEPNO = string.Empty;
        /// <summary>
        /// The three step flags are strings, not bools, so any text value is accepted.
        /// </summary>
        private string _NEEDALLPASS = string.Empty;
        private string _ISMUST = string.Empty;
        private string _ISLAST = string.Empty;
        private string _GROUPID = string.Empty;

        [ModelDB]
        public string GID
        {
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        }
        [ModelDB]
        public string NAME
        {
            get
            {
                return _NAME;
            }
            set
            {
                _NAME = value;
            }
        }
        [ModelDB]
        public string STEPNO
        {
            get
            {
                return _STEPNO;
            }
            set
            {
                _STEPNO = value;
            }
        }
        [ModelDB]
        public string GROUPID
        {
            get
            {
                return _GROUPID;
            }
            set
            {
                _GROUPID = value;
            }
        }
        [ModelDB]
        public string NEEDALLPASS
        {
            get
            {
                return _NEEDALLPASS;
            }
            set
            {
                _NEEDALLPASS = value;
            }
        }
        [ModelDB]
        public string ISMUST
        {
            get
            {
                return _ISMUST;
            }
            set
            {
                _ISMUST = value;
            }
        }
        [ModelDB]
        public string ISLAST
        {
            get
            {
                return _ISLAST;
            }
            set
            {
                _ISLAST = value;
            }
        }

    }

    /// <summary>
    /// None of its properties carry ModelDB, so it is a plain carrier of step, auditor and bill
    /// number.
    /// </summary>
    [JsonObject]
    [Serializable]
    public class BSNOWorkFlowStatemb : ModelObjectBillBody
    {
        private string _NAME = string.Empty;
        private string _GROUPID = string.Empty;
        private string _STEPNO = string.Empty;
        private string _AUDITOR = string.Empty;
        private string _SHOWNAME = string.Empty;
        private string _BILLNO = string.Empty;

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME
        {
            get
            {
                return _NAME;
            }

            set
            {
                _NAME = value;
            }
        }
        /// <summary>
        /// 分组/审核量ID
        /// </summary>
        public string GROUPID
        {
            get
            {
                return _GROUPID;
            }

            set
            {
                _GROUPID = value;
            }
        }
        /// <summary>
        /// 审核步骤
        /// </summary>
        public string STEPNO
        {
            get
            {
                return _STEPNO;
            }

            set
            {
                _STEPNO = value;
            }
        }
        /// <summary>
        /// 审核员
        /// </summary>
        public string AUDITOR
        {
            get
            {
                return _AUDITOR;
            }

            set
            {
                _AUDITOR = value;
            }
        }
        /// <summary>
        /// 审核员姓名
        /// </summary>
        public string SHOWNAME
        {
            get
            {
                return _SHOWNAME;
            }

            set
            {
                _SHOWNAME = value;
            }
        }
        /// <summary>
        /// 业务单号
        /// </summary>
        public string BILLNO
        {
            get
            {
                return _BILLNO;
            }

            set
            {
                _BILLNO = value;
            }
        }
    }
    /// <summary>
    /// Holds only a step number, kept as text like in the other step classes.
    /// </summary>
    [JsonObject]
    [Serializable]
    public class WorkFlowStepNOmb : ModelObjectBillBody
    {
        private string _STEPNO = string.Empty;

        public string STEPNO
        {
            get
            {
                return _STEPNO;
            }
            set
            {
                _STEPNO = value;
            }
        }
    }
}

/*
 * Holds one row of the company fee settlement view as a model object derived from
 * ModelObjectBillHead. The constructor points the inherited TableName at VW_Settlement, and each
 * public property is a plain string wrapper over its own private field. Every field starts as an
 * empty string, so a new instance reads empty text rather than null for any column until a setter
 * assigns something else. The JsonObject attribute marks the class for Newtonsoft.Json
 * serialization.
 */
using HcUtility.Core;
using System.Web;
using Newtonsoft.Json;


namespace CalbeRo.Areas.OA.Models.FeeInput
{
    /// <summary>
    /// 公司费用结算--视图
    /// </summary>
    [JsonObject]
    public class VWSettlement : ModelObjectBillHead
    {
        public VWSettlement()
        {
            // Set in the constructor so every instance names VW_Settlement before any property is
            // filled.
            this.TableName = "VW_Settlement";
        }

        /// <summary>
        /// The setter stores the value exactly as given, with no trimming, validation or null
        /// check, so assigning null replaces the empty-string default.
        /// </summary>
        private string _BSNO = string.Empty;
        public string BSNO
        {
            get
            {
                return _BSNO;
            }
            set
            {
                _BSNO = value;
            }
        }

        /// <summary>
        /// Same pattern as BSNO: an empty-string default and an unchecked setter. Every remaining
        /// property down to CUSTOMNO repeats it.
        /// </summary>
        private string _CORPID = string.Empty;

        public string CORPID
        {
            get
            {
                return _CORPID;
            }
            set
            {
                _CORPID = value;
            }
        }

        private string _OPLBNAME = string.Empty;
        public string OPLBNAME
        {
            get
            {
                return _OPLBNAME;
            }
            set
            {
                _OPLBNAME = value;
            }
        }
        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME
        {
            get
            {
                return _CUSTOMERNAME;
            }
            set
            {
                _CUSTOMERNAME = value;
            }
        }

        private string _CUSTNO = string.Empty;
        public string CUSTNO
        {
            get
            {
                return _CUSTNO;
            }
            set
            {
                _CUSTNO = value;
            }
        }

        private string _MBLNO = string.Empty;
        public string MBLNO
        {
            get
            {
                return _MBLNO;
            }
            set
            {
                _MBLNO = value;
            }
        }

        private string _VESSEL = string.Empty;
        public string VESSEL
        {
            get
            {
                return _VESSEL;
            }
            set
            {
                _VESSEL = value;
            }
        }

        private string _VOYNO = string.Empty;
        public string VOYNO
        {
            get
            {
                return _VOYNO;
            }
            set
            {
                _VOYNO = value;
            }
        }

        private string _INPUTBY = string.Empty;
        public string INPUTBY
        {
            get
            {
                return _INPUTBY;
            }
            set
            {
                _INPUTBY = value;
            }
        }

        private string _OP = string.Empty;
        public string OP
        {
            get
            {
                return _OP;
            }
            set
            {
                _OP = value;
            }
        }

        /// <summary>
        /// Like the others, this starts empty and is overwritten as given. The text of one field is
        /// never derived from another.
        /// </summary>
        private string _CUSTOMNO = string.Empty;
        /// <summary>
        /// 报关单号
        /// </summary>
        public string CUSTOMNO
        {
            get
            {
                return _CUSTOMNO;
            }
            set
            {
                _CUSTOMNO = value;
            }
        }

    }

}

/*
 * Maps one header row of the op_apply_service table, a service application bill, for the
 * ModelObjectBillHead model layer and JSON serialization. The constructor fixes TableName, and
 * each column is a field-backed property tagged with ModelDBAttribute. BSNO and OPFIELD carry
 * SelectWhere with IsPrimary, STATUS carries SelectWhere alone, and the rest use the default
 * attribute. A new object starts with BSNO as "*", STATUS as 未完成 and the time fields as empty
 * strings, and GetBillNoFieldName reports BsNo as the bill number field.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpApplyService
{
    /// <summary>
    ///MsOpApplyService 改作业管理系统中的作业申请管理的主文件
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpApplyService : ModelObjectBillHead
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MsOpApplyService()
        {
            // Set in the constructor, so each new instance targets op_apply_service before any
            // property is assigned.
            this.TableName = "op_apply_service";
        }

        #region  模型对应的数据表字段
        /// <summary>
        /// BSNO starts as the literal "*" rather than empty, and that value stays in the key column
        /// until a real bill number is assigned.
        /// </summary>
        private string _BSNO = "*";
        /// <summary>
        /// 单据号
        /// </summary>
        [HcUtility.Core.ModelDBAttribute( MDBType = ModelDBOprationType.SelectWhere,IsPrimary=true)]
        public string BSNO
        {
            get
            {
                return this._BSNO;
            }
            set
            {
                this._BSNO = value;
            }
        }

        /// <summary>
        /// OPFIELD has no summary but carries the same SelectWhere and IsPrimary marking as BSNO,
        /// so these two are the properties flagged as key; it starts empty.
        /// </summary>
        private string _OPField = "";
        [HcUtility.Core.ModelDBAttribute( MDBType = ModelDBOprationType.SelectWhere,IsPrimary=true)]
        public string OPFIELD
        {
            get
            {
                return this._OPField;
            }
            set
            {
                this._OPField = value;
            }
        }

        private string _GID = string.Empty;
        /// <summary>
        /// 作业流水号
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string GID
        {
            get
            {
                return this._GID;
            }
            set
            {
                this._GID = value;
            }
        }

        /// <summary>
        /// STATUS defaults to 未完成 (not finished) and shares the SelectWhere marking with the key
        /// fields, but without IsPrimary.
        /// </summary>
        private string _STATUS = "未完成";

        /// <summary>
        /// 状态
        /// </summary>
        [HcUtility.Core.ModelDBAttribute( MDBType = ModelDBOprationType.SelectWhere)]
        public string STATUS
        {
            get
            {
                return this._STATUS;
            }
            set
            {
                this._STATUS = value;
            }
        }

        private string _OP = "";

        /// <summary>
        /// 操作
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string OP
        {
            get
            {
                return this._OP;
            }
            set
            {
                this._OP = value;
            }
        }

        private string _INPUTBY = "";

        /// <summary>
        /// 登记人
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string INPUTBY
        {
            get
            {
                return this._INPUTBY;
            }
            set
            {
                this._INPUTBY = value;
            }
        }

        private string _SERVICE = "";

        /// <summary>
        /// 作业
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string SERVICE
        {
            get
            {
                return this._SERVICE;
            }
            set
            {
                this._SERVICE = value;
            }
        }

        /// <summary>
        /// The start, planned end and end times are strings that default to empty, not DateTime, so
        /// any format the caller stores is kept as is.
        /// </summary>
        private string _STARTDATETIME = string.Empty;

        /// <summary>
        /// 开始时间
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string STARTDATETIME
        {
            get
            {
                return this._STARTDATETIME;
            }
            set
            {
                this._STARTDATETIME = value;
            }
        }

        private string _ENDOP = "";

        /// <summary>
        /// 完成操作
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string ENDOP
        {
            get
            {
                return this._ENDOP;
            }
            set
            {
                this._ENDOP = value;
            }
        }

        private string _PLANENDTIME = string.Empty;

        /// <summary>
        /// 计划完成时间
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string PLANENDTIME
        {
            get
            {
                return this._PLANENDTIME;
            }
            set
            {
                this._PLANENDTIME = value;
            }
        }

        private string _ENDDATETIME = string.Empty;

        /// <summary>
        /// 完成时间
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string ENDDATETIME
        {
            get
            {
                return this._ENDDATETIME;
            }
            set
            {
                this._ENDDATETIME = value;
            }
        }

        private string _REMARK = "";

        /// <summary>
        /// 备注
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string REMARK
        {
            get
            {
                return this._REMARK;
            }
            set
            {
                this._REMARK = value;
            }
        }
        #endregion

        #region Function
        #endregion

        /// <summary>
        /// 获取单号字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Overrides the base hook with the name BsNo, written in mixed case while the property
            // itself is BSNO.
            return "BsNo";
        }
    }
}

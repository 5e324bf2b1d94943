/*
 * Maps one detail line of the service application as a ModelObjectBillBody and carries the same
 * BSNO bill number property as the header model. Unlike the header, it sets no TableName in a
 * constructor. BSNO and SerialNo are marked SelectWhere with IsPrimary, OPFIELD is SelectOnly, and
 * STATUS is SelectWhere without IsPrimary. Each property is a plain get/set over a field. Most
 * strings start empty, but the three time fields have no initializer and so start as null.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpApplyService
{
    /// <summary>
    ///MsOpApplyServiceDetail 改作业管理系统中的作业申请管理的明细文件
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpApplyServiceDetail : ModelObjectBillBody
    {
        #region  模型对应的数据表字段
        /// <summary>
        /// GID here is a plain column with the default attribute and starts empty, whereas the
        /// header's GID starts as string.Empty.
        /// </summary>
        private string _GID = "";

        /// <summary>
        /// 作业编号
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
        /// As in the header, BSNO starts as the literal "*". Together with SerialNo, it forms the
        /// pair marked IsPrimary for a detail line.
        /// </summary>
        private string _BSNO = "*";
        /// <summary>
        /// 单据编号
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
        /// OPFIELD is marked SelectOnly here, whereas the header marks the same name SelectWhere
        /// and IsPrimary, so it is not part of this line's key marking.
        /// </summary>
        private string _OPField = "";

        [HcUtility.Core.ModelDBAttribute( MDBType = ModelDBOprationType.SelectOnly)]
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

        /// <summary>
        /// SerialNo is a decimal that starts at 0, so new lines under one bill share serial 0 until
        /// they are numbered: two unsaved lines for bill X both carry the key pair (X, 0).
        /// </summary>
        private decimal _serialNo = 0;

        /// <summary>
        /// 序号
        /// </summary>
        [HcUtility.Core.ModelDBAttribute( MDBType = ModelDBOprationType.SelectWhere,IsPrimary=true)]
        public decimal SerialNo
        {
            get
            {
                return _serialNo;
            }
            set
            {
                _serialNo = value;
            }
        }

        /// <summary>
        /// Each detail line has its own STATUS, defaulting to 未完成 (not finished), separate from the
        /// header's STATUS; nothing here keeps the two in step.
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

        private string _WORK = "";

        /// <summary>
        /// 作业
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string WORK
        {
            get
            {
                return this._WORK;
            }
            set
            {
                this._WORK = value;
            }
        }

        /// <summary>
        /// STARTDATETIME, PLANENDTIME and ENDDATETIME have no initializer and read as null on a new
        /// line. In the header they start as empty strings, so code handling both models must check
        /// for null here.
        /// </summary>
        private string _STARTDATETIME;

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

        /// <summary>
        /// NOFINISHRESON, NEXTPLAN, OTADVICE and HELPOP are free-text strings that start empty and
        /// are stored exactly as given.
        /// </summary>
        private string _NOFINISHRESON = "";

        /// <summary>
        /// 未完成原因
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string NOFINISHRESON
        {
            get
            {
                return this._NOFINISHRESON;
            }
            set
            {
                this._NOFINISHRESON = value;
            }
        }

        private string _NEXTPLAN = "";

        /// <summary>
        /// 明日作业计划
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string NEXTPLAN
        {
            get
            {
                return this._NEXTPLAN;
            }
            set
            {
                this._NEXTPLAN = value;
            }
        }

        private string _OTADVICE = "";

        /// <summary>
        /// 加班意见
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string OTADVICE
        {
            get
            {
                return this._OTADVICE;
            }
            set
            {
                this._OTADVICE = value;
            }
        }

        private string _HELPOP = "";

        /// <summary>
        /// 协助作业
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string HELPOP
        {
            get
            {
                return this._HELPOP;
            }
            set
            {
                this._HELPOP = value;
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

        private string _PLANENDTIME;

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

        private string _ENDDATETIME;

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
            // Reports BsNo as the bill number field name, the same value the header model returns.
            return "BsNo";
        }
    }
}

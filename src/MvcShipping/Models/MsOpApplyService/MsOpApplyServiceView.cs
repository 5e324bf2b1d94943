/*
 * Combines the columns of the service application header with a longer set of business, shipping,
 * sales and customs fields in one JSON-serializable ModelObjectBillHead. It uses op_apply_service
 * as its TableName and the same ModelDBAttribute-tagged columns as MsOpApplyService, except that
 * STATUS is SelectOnly instead of SelectWhere. No property from SERVICETYPE onward carries
 * ModelDBAttribute. Every property is a plain get/set over a field with no side effects, so the
 * defaults described at each declaration are what a newly built object reports.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpApplyService
{
    /// <summary>
    ///MsOpApplyServiceView 改作业管理系统中的作业申请管理的主文件
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpApplyServiceView : ModelObjectBillHead
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MsOpApplyServiceView()
        {
            // Same table name as MsOpApplyService, so both models target op_apply_service from
            // construction.
            this.TableName = "op_apply_service";
        }

        #region  模型对应的数据表字段
        /// <summary>
        /// BSNO starts as the literal "*". It carries SelectWhere and IsPrimary together with
        /// OPFIELD below, matching the header model's key marking.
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

        /// <summary>
        /// GID starts as an empty string, not null, so a fresh object can be compared or
        /// concatenated without a null check.
        /// </summary>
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
        /// STATUS still defaults to 未完成 (not finished), but the attribute here is SelectOnly rather
        /// than the header's SelectWhere, so the two models mark the same column differently.
        /// </summary>
        private string _STATUS = "未完成";

        /// <summary>
        /// 状态
        /// </summary>
        [HcUtility.Core.ModelDBAttribute(MDBType = ModelDBOprationType.SelectOnly)]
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

        /// <summary>
        /// OP, INPUTBY and SERVICE start empty and use the default attribute, the same as in the
        /// header model.
        /// </summary>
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
        /// The time columns are strings that start empty; nothing here parses them, so their format
        /// is whatever was assigned.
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

        /// <summary>
        /// From SERVICETYPE to the end of the region, no property has ModelDBAttribute. Each is a
        /// plain field-backed value with its own default, and they differ in type and in whether
        /// they start empty or null.
        /// </summary>
        private string _SERVICETYPE = "";

        /// <summary>
        /// 作业类型
        /// </summary>
        public string SERVICETYPE
        {
            get
            {
                return this._SERVICETYPE;
            }
            set
            {
                this._SERVICETYPE = value;
            }
        }

        /// <summary>
        /// BSSTATUS is a bool that starts false, while BSSTATUSREF below holds its text and starts
        /// as 未锁定 (not locked). Setting one does not change the other, so setting BSSTATUS to true
        /// still leaves BSSTATUSREF reading 未锁定; the caller has to set both.
        /// </summary>
        private bool _BSSTATUS = false;

        /// <summary>
        /// 理货状态
        /// </summary>
        public bool BSSTATUS
        {
            get
            {
                return this._BSSTATUS;
            }
            set
            {
                this._BSSTATUS = value;
            }
        }

        /// <summary>
        /// Holds the display text for the bill lock flag above, kept independently of that flag.
        /// </summary>
        private string _BSSTATUSREF = "未锁定";

        /// <summary>
        /// 理货单状态说明
        /// </summary>
        public string BSSTATUSREF
        {
            get
            {
                return this._BSSTATUSREF;
            }
            set
            {
                this._BSSTATUSREF = value;
            }
        }

        /// <summary>
        /// FEESTATUS and FEESTATUSREF follow the same pattern as the bill lock pair: by default the
        /// flag is false and the text is 未锁定, and each is set separately.
        /// </summary>
        private bool _FEESTATUS = false;

        /// <summary>
        /// 费用状态
        /// </summary>
        public bool FEESTATUS
        {
            get
            {
                return this._FEESTATUS;
            }
            set
            {
                this._FEESTATUS = value;
            }
        }

        private string _FEESTATUSREF = "未锁定";

        /// <summary>
        /// 费用状态说明
        /// </summary>
        public string FEESTATUSREF
        {
            get
            {
                return this._FEESTATUSREF;
            }
            set
            {
                this._FEESTATUSREF = value;
            }
        }

        /// <summary>
        /// BSDATE is this class's only DateTime field and is set to DateTime.Now when the object is
        /// built. A new instance therefore reads its local creation time rather than an empty date
        /// until a real application date is assigned, and two objects built a second apart get
        /// different values.
        /// </summary>
        private DateTime _BSDATE = DateTime.Now;

        /// <summary>
        /// 申请日期
        /// </summary>
        public DateTime BSDATE
        {
            get
            {
                return this._BSDATE;
            }
            set
            {
                this._BSDATE = value;
            }
        }

        /// <summary>
        /// ACCDATE is a string that starts empty, unlike BSDATE, so the date fields in this class
        /// do not share one type.
        /// </summary>
        private string _ACCDATE = "";

        /// <summary>
        /// 账单日期
        /// </summary>
        public string ACCDATE
        {
            get
            {
                return this._ACCDATE;
            }
            set
            {
                this._ACCDATE = value;
            }
        }

        /// <summary>
        /// MBLNO, CUSTNO, CUSTOMERNAME, BSTYPE, VESSEL and VOYNO are plain strings that start empty
        /// and are stored exactly as given.
        /// </summary>
        private string _MBLNO = "";

        /// <summary>
        /// 进出口编号
        /// </summary>
        public string MBLNO
        {
            get
            {
                return this._MBLNO;
            }
            set
            {
                this._MBLNO = value;
            }
        }

        private string _CUSTNO = "";

        /// <summary>
        /// 客户代码
        /// </summary>
        public string CUSTNO
        {
            get
            {
                return this._CUSTNO;
            }
            set
            {
                this._CUSTNO = value;
            }
        }

        private string _CUSTOMERNAME = "";

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        {
            get
            {
                return this._CUSTOMERNAME;
            }
            set
            {
                this._CUSTOMERNAME = value;
            }
        }

        private string _BSTYPE = "";

        /// <summary>
        /// 业务类型
        /// </summary>
        public string BSTYPE
        {
            get
            {
                return this._BSTYPE;
            }
            set
            {
                this._BSTYPE = value;
            }
        }

        private string _VESSEL = "";

        /// <summary>
        /// 船名
        /// </summary>
        public string VESSEL
        {
            get
            {
                return this._VESSEL;
            }
            set
            {
                this._VESSEL = value;
            }
        }

        private string _VOYNO = "";

        /// <summary>
        /// 航次
        /// </summary>
        public string VOYNO
        {
            get
            {
                return this._VOYNO;
            }
            set
            {
                this._VOYNO = value;
            }
        }

        /// <summary>
        /// ETD and ETA start as null rather than empty. Under Json.NET's default settings, a fresh
        /// object serializes them as null while the neighbouring text fields come out as empty
        /// strings.
        /// </summary>
        private string _ETD = null;

        /// <summary>
        /// 开航时间
        /// </summary>
        public string ETD
        {
            get
            {
                return this._ETD;
            }
            set
            {
                this._ETD = value;
            }
        }

        private string _ETA = null;

        /// <summary>
        /// 到港时间
        /// </summary>
        public string ETA
        {
            get
            {
                return this._ETA;
            }
            set
            {
                this._ETA = value;
            }
        }

        /// <summary>
        /// The loading and discharge ports start as empty strings, unlike the null ETD and ETA just
        /// above.
        /// </summary>
        private string _PORTLOAD = "";

        /// <summary>
        /// 装货港
        /// </summary>
        public string PORTLOAD
        {
            get
            {
                return this._PORTLOAD;
            }
            set
            {
                this._PORTLOAD = value;
            }
        }

        private string _PORTDISCHARGE = "";

        /// <summary>
        /// 卸货港
        /// </summary>
        public string PORTDISCHARGE
        {
            get
            {
                return this._PORTDISCHARGE;
            }
            set
            {
                this._PORTDISCHARGE = value;
            }
        }

        /// <summary>
        /// AINPUTBY and AOP hold the commissioning person and operator, separate from INPUTBY and
        /// OP above; they start empty and are not tied to those fields.
        /// </summary>
        private string _AINPUTBY = "";

        /// <summary>
        /// 委托人
        /// </summary>
        public string AINPUTBY
        {
            get
            {
                return this._AINPUTBY;
            }
            set
            {
                this._AINPUTBY = value;
            }
        }

        private string _AOP = "";

        /// <summary>
        /// 委托操作
        /// </summary>
        public string AOP
        {
            get
            {
                return this._AOP;
            }
            set
            {
                this._AOP = value;
            }
        }

        /// <summary>
        /// SALE, CUSTOMSER, BSSOURCE, BSSOURCEDETAIL, CORPID and SALEDEPT are plain strings that
        /// start empty.
        /// </summary>
        private string _SALE = "";
        /// <summary>
        /// 业务员
        /// </summary>
        public string SALE
        {
            get
            {
                return this._SALE;
            }
            set
            {
                this._SALE = value;
            }
        }

        private string _CUSTOMSER = "";

        /// <summary>
        /// 客服员
        /// </summary>
        public string CUSTOMSER
        {
            get
            {
                return this._CUSTOMSER;
            }
            set
            {
                this._CUSTOMSER = value;
            }
        }

        private string _BSSOURCE = "";

        /// <summary>
        /// 订单来源
        /// </summary>
        public string BSSOURCE
        {
            get
            {
                return this._BSSOURCE;
            }
            set
            {
                this._BSSOURCE = value;
            }
        }

        private string _BSSOURCEDETAIL = "";

        /// <summary>
        /// 订单来源说明
        /// </summary>
        public string BSSOURCEDETAIL
        {
            get
            {
                return this._BSSOURCEDETAIL;
            }
            set
            {
                this._BSSOURCEDETAIL = value;
            }
        }

        private string _CORPID = "";

        /// <summary>
        /// 销售公司
        /// </summary>
        public string CORPID
        {
            get
            {
                return this._CORPID;
            }
            set
            {
                this._CORPID = value;
            }
        }

        private string _SALEDEPT = "";

        /// <summary>
        /// 销售部门
        /// </summary>
        public string SALEDEPT
        {
            get
            {
                return this._SALEDEPT;
            }
            set
            {
                this._SALEDEPT = value;
            }
        }

        /// <summary>
        /// CUSTOMNO starts empty while CUSTOMDATE below starts null, and INSPECTIONNO and
        /// INSPECTIONDATE split the same way. A missing number reads "" and a missing date reads
        /// null, so checks must handle each case.
        /// </summary>
        private string _CUSTOMNO = "";

        /// <summary>
        /// 报关单号
        /// </summary>
        public string CUSTOMNO
        {
            get
            {
                return this._CUSTOMNO;
            }
            set
            {
                this._CUSTOMNO = value;
            }
        }

        /// <summary>
        /// The declaration dates are strings that default to null, consistent with ETD and ETA but
        /// not with ACCDATE.
        /// </summary>
        private string _CUSTOMDATE = null;

        /// <summary>
        /// 报关申报日期
        /// </summary>
        public string CUSTOMDATE
        {
            get
            {
                return this._CUSTOMDATE;
            }
            set
            {
                this._CUSTOMDATE = value;
            }
        }

        private string _INSPECTIONNO = "";

        /// <summary>
        /// 商检号
        /// </summary>
        public string INSPECTIONNO
        {
            get
            {
                return this._INSPECTIONNO;
            }
            set
            {
                this._INSPECTIONNO = value;
            }
        }

        private string _INSPECTIONDATE = null;

        /// <summary>
        /// 商检申报日期
        /// </summary>
        public string INSPECTIONDATE
        {
            get
            {
                return this._INSPECTIONDATE;
            }
            set
            {
                this._INSPECTIONDATE = value;
            }
        }

        /// <summary>
        /// INVNO through ENTERPID are trade and customs reference strings that start empty and are
        /// stored as given.
        /// </summary>
        private string _INVNO = "";

        /// <summary>
        /// 发票号码
        /// </summary>
        public string INVNO
        {
            get
            {
                return this._INVNO;
            }
            set
            {
                this._INVNO = value;
            }
        }

        private string _CONTRACTNO = "";

        /// <summary>
        /// 合同号码
        /// </summary>
        public string CONTRACTNO
        {
            get
            {
                return this._CONTRACTNO;
            }
            set
            {
                this._CONTRACTNO = value;
            }
        }

        private string _ARCOUNTRY = "";

        /// <summary>
        /// 贸易国别
        /// </summary>
        public string ARCOUNTRY
        {
            get
            {
                return this._ARCOUNTRY;
            }
            set
            {
                this._ARCOUNTRY = value;
            }
        }

        private string _GOODSOURCE = "";

        /// <summary>
        /// 货物来源地
        /// </summary>
        public string GOODSOURCE
        {
            get
            {
                return this._GOODSOURCE;
            }
            set
            {
                this._GOODSOURCE = value;
            }
        }

        private string _DOCNO = "";

        /// <summary>
        /// DOC号
        /// </summary>
        public string DOCNO
        {
            get
            {
                return this._DOCNO;
            }
            set
            {
                this._DOCNO = value;
            }
        }

        private string _TRADETYPE = "";

        /// <summary>
        /// 贸易方式
        /// </summary>
        public string TRADETYPE
        {
            get
            {
                return this._TRADETYPE;
            }
            set
            {
                this._TRADETYPE = value;
            }
        }

        private string _BOOKNO = "";

        /// <summary>
        /// 手册编号
        /// </summary>
        public string BOOKNO
        {
            get
            {
                return this._BOOKNO;
            }
            set
            {
                this._BOOKNO = value;
            }
        }

        /// <summary>
        /// BYCUSTOM is a string, not a bool, so whatever text is assigned is kept without
        /// conversion.
        /// </summary>
        private string _BYCUSTOM = "";

        /// <summary>
        /// 代理报关
        /// </summary>
        public string BYCUSTOM
        {
            get
            {
                return this._BYCUSTOM;
            }
            set
            {
                this._BYCUSTOM = value;
            }
        }

        private string _ENTERP = "";

        /// <summary>
        /// 报关企业名称
        /// </summary>
        public string ENTERP
        {
            get
            {
                return this._ENTERP;
            }
            set
            {
                this._ENTERP = value;
            }
        }

        private string _ENTERPID = "";

        /// <summary>
        /// 报关企业代码
        /// </summary>
        public string ENTERPID
        {
            get
            {
                return this._ENTERPID;
            }
            set
            {
                this._ENTERPID = value;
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
            // Returns BsNo as the bill number field name, the same as the header and detail
            // models.
            return "BsNo";
        }
    }
}

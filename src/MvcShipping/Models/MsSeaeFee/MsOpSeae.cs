/*
 * Holds one sea-freight shipment row as a ModelObjectBillBody and reports "BsNo" as its
 * bill-number field name. Every member is a plain pass-through property over a private field, so
 * the field initializers set all the defaults. Each new instance gets a fresh GUID string for BSNO
 * and the current local time for BSDATE. The other string fields start empty, the flags start
 * false, and PKGS, KGS and CBM start at zero. ETD, CREATETIME, CLOSINGDATE and ETA start at
 * DateTime.MinValue. No property checks, converts or derives any value; each setter stores exactly
 * what it is given.
 */
using System;
using Newtonsoft.Json;

using HcUtility;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsSeaeFee
{
    /// <summary>
    /// 开舱\报关单\提单相关-表Op_Seae 海运
    /// </summary>
    [JsonObject]
    public class MsOpSeae : ModelObjectBillBody
    {
        /// <summary>
        /// 提单号GUID
        /// </summary>
        public string BSNO
        {
            // Returns whatever was last stored; with no assignment it is the GUID text made at
            // construction, in the usual 36-character form of five hyphen-separated hex groups
            // (8-4-4-4-12).
            get { return _BSNO; }
            // The setter stores the value unchanged, so an assigned null or empty string replaces
            // the generated GUID.
            set { _BSNO = value; }
        }

        /// <summary>
        /// 账单状态：True：OP已完成；False：OP未完成，默认值为FALSE
        /// </summary>
        public bool BSSTATUS
        { get { return _BSSTATUS; } set { _BSSTATUS = value; } }

        /// <summary>
        /// 签收状态;true-签收；false-未签收
        /// </summary>
        public bool FEESTATUS
        {
            // _FEESTATUS has no initializer, so a new object reads false here, the unsigned state
            // named in the summary above.
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        /// <summary>
        /// 提单日期
        /// </summary>
        public DateTime BSDATE
        { get { return _BSDATE; } set { _BSDATE = value; } }

        /// <summary>
        /// 核算对账期
        /// </summary>
        public string ACCDATE
        { get { return _ACCDATE; } set { _ACCDATE = value; } }

        /// <summary>
        /// 主提单号
        /// </summary>
        public string MBLNO
        { get { return _MBLNO; } set { _MBLNO = value; } }

        /// <summary>
        /// 分提单号
        /// </summary>
        public string HBLNO
        { get { return _HBLNO; } set { _HBLNO = value; } }

        /// <summary>
        /// 客户编码（客户编码存客户GID）
        /// </summary>
        public string CUSTNO
        { get { return _CUSTNO; } set { _CUSTNO = value; } }

        /// <summary>
        /// 客户委托书号
        /// </summary>
        public string TRANSNO
        { get { return _TRANSNO; } set { _TRANSNO = value; } }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        { get { return _CUSTOMERNAME; } set { _CUSTOMERNAME = value; } }

        /// <summary>
        /// 分提单种类（M 为FCL LCL，H为HBL；T为FAK）
        /// </summary>
        public string BLTYPE
        { get { return _BLTYPE; } set { _BLTYPE = value; } }

        /// <summary>
        /// 托运人（指公司名称）
        /// </summary>
        public string SHIPPERID
        { get { return _SHIPPERID; } set { _SHIPPERID = value; } }

        /// <summary>
        /// 收货人（指公司名称）
        /// </summary>
        public string CONSIGNEEID
        { get { return _CONSIGNEEID; } set { _CONSIGNEEID = value; } }

        /// <summary>
        /// 通知人（指公司名称）
        /// </summary>
        public string NOTIFYPARTYID
        { get { return _NOTIFYPARTYID; } set { _NOTIFYPARTYID = value; } }

        /// <summary>
        /// 代理（指公司名称）
        /// </summary>
        public string AGENTID
        { get { return _AGENTID; } set { _AGENTID = value; } }

        /// <summary>
        /// 目的地进仓堆场
        /// </summary>
        public string YARD
        { get { return _YARD; } set { _YARD = value; } }

        /// <summary>
        /// 船名
        /// </summary>
        public string VESSEL
        { get { return _VESSEL; } set { _VESSEL = value; } }

        /// <summary>
        /// 航次
        /// </summary>
        public string VOYNO
        { get { return _VOYNO; } set { _VOYNO = value; } }

        /// <summary>
        /// 预计开船日期
        /// </summary>
        public DateTime ETD
        {
            // ETD is a non-nullable DateTime with no initializer, so an unset value reads as
            // DateTime.MinValue (0001-01-01 00:00:00) rather than null; an unset date can be
            // detected only by comparing with that value.
            get { return _ETD; }
            set { _ETD = value; }
        }

        /// <summary>
        /// 开单签单日时间
        /// </summary>
        public DateTime CREATETIME
        {
            // Unlike BSDATE, CREATETIME is not stamped at construction; it stays at
            // DateTime.MinValue until something assigns it.
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

        /// <summary>
        /// 截单时间
        /// </summary>
        public DateTime CLOSINGDATE
        {
            // CLOSINGDATE also starts at DateTime.MinValue, and nothing here orders it against
            // ETD.
            get { return _CLOSINGDATE; }
            set { _CLOSINGDATE = value; }
        }

        /// <summary>
        /// 目的地预计到达日期
        /// </summary>
        public DateTime ETA
        {
            // No relation to ETD is enforced, so an ETA earlier than ETD is stored as given.
            get { return _ETA; }
            set { _ETA = value; }
        }

        /// <summary>
        /// 到达目的港
        /// </summary>
        public string PORTDISCHARGEID
        { get { return _PORTDISCHARGEID; } set { _PORTDISCHARGEID = value; } }

        /// <summary>
        /// 装货港（起货点）
        /// </summary>
        public string PORTLOAD
        { get { return _PORTLOAD; } set { _PORTLOAD = value; } }

        /// <summary>
        /// 卸货港（目的港）
        /// </summary>
        public string PORTDISCHARGE
        { get { return _PORTDISCHARGE; } set { _PORTDISCHARGE = value; } }

        /// <summary>
        /// 提单运费条款: PP（预付）, CC（到付）
        /// </summary>
        public string BLFRT
        { get { return _BLFRT; } set { _BLFRT = value; } }

        /// <summary>
        /// 服务模式（整柜（CY/CY/CFS/DR/DT）、散件（CFS/DR/LTL）、普通LCL（CFS/CFS/DR/LCL）、当地提单FCL（PARTS/DR/LCL）、当地提单CFS（PARTS/DR/CFS））
        /// </summary>
        public string SERVICE
        { get { return _SERVICE; } set { _SERVICE = value; } }

        /// <summary>
        /// 是否已入库
        /// </summary>
        public string CNTRTOTAL
        {
            // Returns the raw string with no conversion; a new object returns an empty string
            // here.
            get {
                return _CNTRTOTAL;
            }
            set { _CNTRTOTAL = value; }
        }

        /// <summary>
        /// 录单员
        /// </summary>
        public string INPUTBY
        { get { return _INPUTBY; } set { _INPUTBY = value; } }
        /// <summary>
        /// OP操作员
        /// </summary>
        public string OP
        { get { return _OP; } set { _OP = value; } }

        /// <summary>
        /// 外贸OP操作员
        /// </summary>
        public string CUSTSERVICE
        { get { return _CUSTSERVICE; } set { _CUSTSERVICE = value; } }
        /// <summary>
        /// 航线派送专员(不用管理权限也需赋值)
        /// </summary>
        public string LANE
        { get { return _LANE; } set { _LANE = value; } }

        /// <summary>
        /// 销售（不用管理权限也需赋值）
        /// </summary>
        public string SALE
        { get { return _SALE; } set { _SALE = value; } }

        /// <summary>
        /// 船公司/航空公司(指公司名称)
        /// </summary>
        public string CARRIER
        { get { return _CARRIER; } set { _CARRIER = value; } }

        /// <summary>
        /// 海外代理(指公司名称)
        /// </summary>
        public string FORWARDER
        { get { return _FORWARDER; } set { _FORWARDER = value; } }

        /// <summary>
        /// 报关行(指公司名称)
        /// </summary>
        public string CUSTOMSER
        { get { return _CUSTOMSER; } set { _CUSTOMSER = value; } }

        /// <summary>
        /// 短驳车(指公司名称)
        /// </summary>
        public string TRUCKER
        { get { return _TRUCKER; } set { _TRUCKER = value; } }

        /// <summary>
        /// 业务来源
        /// </summary>
        public string BSSOURCE
        { get { return _BSSOURCE; } set { _BSSOURCE = value; } }

        /// <summary>
        /// 业务来源细分
        /// </summary>
        public string BSSOURCEDETAIL
        { get { return _BSSOURCEDETAIL; } set { _BSSOURCEDETAIL = value; } }

        /// <summary>
        /// 委托类型
        /// </summary>
        public string ORDTYPE
        { get { return _ORDTYPE; } set { _ORDTYPE = value; } }

        /// <summary>
        /// 订舱ID
        /// </summary>
        public string ORDERNO
        { get { return _ORDERNO; } set { _ORDERNO = value; } }

        /// <summary>
        /// 代理要熏蒸服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISFUMIGATION
        { get { return _ISFUMIGATION; } set { _ISFUMIGATION = value; } }

        /// <summary>
        /// 代理要订仓库服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISSTORAGE
        { get { return _ISSTORAGE; } set { _ISSTORAGE = value; } }

        /// <summary>
        /// 代理要订到仓库服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISLAND
        { get { return _ISLAND; } set { _ISLAND = value; } }

        /// <summary>
        /// 代理要报关服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISCUSTOMS
        { get { return _ISCUSTOMS; } set { _ISCUSTOMS = value; } }

        /// <summary>
        /// 代理要报检服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISINSPECTION
        { get { return _ISINSPECTION; } set { _ISINSPECTION = value; } }

        /// <summary>
        /// 代理要订舱服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISBOOKING
        { get { return _ISBOOKING; } set { _ISBOOKING = value; } }

        /// <summary>
        /// 代理要代理工作服务（(资料状态: 已确定、审核通过、反审批、已提交): true-有服务，false-无服务）
        /// </summary>
        public bool ISAGENT
        { get { return _ISAGENT; } set { _ISAGENT = value; } }

        /// <summary>
        /// 代理要下分单
        /// </summary>
        public bool ISHBLNO
        { get { return _ISHBLNO; } set { _ISHBLNO = value; } }

        /// <summary>
        /// 报关（0或空白：无此服务、1：发货人、2收货人、3：本公司）
        /// </summary>
        public bool SERVICE9
        { get { return _SERVICE9; } set { _SERVICE9 = value; } }

        /// <summary>
        /// 下分单（0或空白：无此服务、 1：提单已有比例、2：提单比例不足）
        /// </summary>
        public bool SERVICE10
        { get { return _SERVICE10; } set { _SERVICE10 = value; } }

        /// <summary>
        /// 公司ID
        /// </summary>
        public string CORPID
        { get { return _CORPID; } set { _CORPID = value; } }

        /// <summary>
        /// 部门
        /// </summary>
        public string SALEDEPT
        { get { return _SALEDEPT; } set { _SALEDEPT = value; } }

        /// <summary>
        /// 主提单运费条款
        /// </summary>
        public string MBLFRT
        { get { return _MBLFRT; } set { _MBLFRT = value; } }

        /// <summary>
        /// 件数
        /// </summary>
        public int PKGS
        { get { return _PKGS; } set { _PKGS = value; } }
        /// <summary>
        /// 重量
        /// </summary>
        public decimal KGS
        { get { return _KGS; } set { _KGS = value; } }
        /// <summary>
        /// 材积
        /// </summary>
        public decimal CBM
        { get { return _CBM; } set { _CBM = value; } }

        #region Private
        /// <summary>
        /// Initialized once per instance, so two objects built one after the other still get
        /// different keys. When Json.NET fills an object whose payload carries BSNO, that value
        /// replaces the generated one; if the payload omits BSNO, the fresh GUID remains.
        /// </summary>
        private string _BSNO = Guid.NewGuid().ToString();
        /// <summary>
        /// No initializer, so this starts false, which is the not-yet-finished OP state described
        /// on BSSTATUS.
        /// </summary>
        private bool _BSSTATUS;
        private bool _FEESTATUS;
        /// <summary>
        /// Captures DateTime.Now, the local clock including time of day, when the object is built.
        /// A deserialized object whose payload lacks BSDATE therefore carries its creation time
        /// rather than DateTime.MinValue.
        /// </summary>
        private DateTime _BSDATE = DateTime.Now;
        /// <summary>
        /// ACCDATE is free-form text; no period format is checked here.
        /// </summary>
        private string _ACCDATE = "";
        /// <summary>
        /// MBLNO and HBLNO are independent strings; nothing here links a house number to a master
        /// number or to BLTYPE.
        /// </summary>
        private string _MBLNO = "";
        private string _HBLNO = "";
        /// <summary>
        /// Holds the customer GID as text, kept apart from CUSTOMERNAME with no lookup between the
        /// two.
        /// </summary>
        private string _CUSTNO = "";
        private string _TRANSNO = "";
        private string _CUSTOMERNAME = "";
        /// <summary>
        /// Any string is accepted; the M, H and T letters listed on BLTYPE are not validated here.
        /// </summary>
        private string _BLTYPE = "";
        private string _SHIPPERID = "";
        private string _CONSIGNEEID = "";
        private string _NOTIFYPARTYID = "";
        private string _AGENTID = "";
        private string _YARD = "";
        private string _VESSEL = "";
        private string _VOYNO = "";
        /// <summary>
        /// The four schedule dates ETD, CREATETIME, CLOSINGDATE and ETA have no initializer and
        /// hold DateTime.MinValue until they are set.
        /// </summary>
        private DateTime _ETD;
        private DateTime _CREATETIME;
        private DateTime _CLOSINGDATE;
        private DateTime _ETA;
        private string _PORTLOAD = "";
        /// <summary>
        /// PORTDISCHARGEID and PORTDISCHARGE are stored separately, so setting one does not update
        /// the other.
        /// </summary>
        private string _PORTDISCHARGEID = "";
        private string _PORTDISCHARGE = "";
        /// <summary>
        /// Stored as given, so PP and CC are not enforced; it is independent of MBLFRT, and the two
        /// freight terms may differ.
        /// </summary>
        private string _BLFRT = "";
        /// <summary>
        /// SERVICE accepts any text; the service-mode list on its summary is not checked against.
        /// </summary>
        private string _SERVICE = "";
        private string _CNTRTOTAL = "";
        /// <summary>
        /// The staff fields from INPUTBY through SALE start empty and are plain text with no
        /// lookup.
        /// </summary>
        private string _INPUTBY = "";
        private string _OP = "";
        private string _CUSTSERVICE = "";
        private string _LANE = "";
        private string _SALE = "";
        private string _CARRIER = "";
        private string _FORWARDER = "";
        private string _CUSTOMSER = "";
        private string _TRUCKER = "";
        /// <summary>
        /// BSSOURCE and BSSOURCEDETAIL are separate strings; nothing checks that the detail belongs
        /// to the source.
        /// </summary>
        private string _BSSOURCE = "";
        private string _BSSOURCEDETAIL = "";
        private string _ORDTYPE = "";
        private string _ORDERNO = "";
        /// <summary>
        /// The service flags here start false explicitly, which is the same as the default for
        /// bool.
        /// </summary>
        private bool _ISFUMIGATION = false;
        private bool _ISSTORAGE = false;
        private bool _ISLAND = false;
        private bool _ISCUSTOMS = false;
        private bool _ISINSPECTION = false;
        private bool _ISBOOKING = false;
        private bool _ISAGENT = false;
        private bool _ISHBLNO = false;
        private bool _SERVICE9 = false;
        private bool _SERVICE10 = false;
        /// <summary>
        /// CORPID starts empty and is not filled from any context in this class.
        /// </summary>
        private string _CORPID = "";
        private string _SALEDEPT = "";
        private string _MBLFRT = "";
        /// <summary>
        /// PKGS is an int while KGS and CBM are decimals, so a piece count cannot hold a fraction
        /// but weight and volume can, for example 12 pieces, 350.5 kg and 1.25 CBM.
        /// </summary>
        private int _PKGS;
        private decimal _KGS;
        private decimal _CBM;
        #endregion

        /// <summary>
        /// Runs the base constructor first and then sets TableName, so "op_seae" replaces any table
        /// name the base constructor assigned.
        /// </summary>
        public MsOpSeae():base()
        {
            TableName = "op_seae";
        }
        #region Overridden Methods
        /// <summary>
        /// Returns a constant, so every instance reports the same field name whatever its data.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
        #endregion Methods

    }//end class
}

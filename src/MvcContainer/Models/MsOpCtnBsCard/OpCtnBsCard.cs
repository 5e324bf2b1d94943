/*
 * Holds one container record for the op_ctnbscard table as a flat set of string, bool and decimal
 * properties. Each property is a plain get/set over a private field, with no validation,
 * conversion or computation. Dates are kept as strings, day counts and money as decimals, and
 * statuses as strings or bools, so any parsing, totalling or status change is up to the callers.
 * Each new instance gets a fresh GUID string in GID before the constructor sets TableName on the
 * ModelObjectBillHead base. Some properties carry ModelDBAttribute options for the HcUtility.Core
 * model layer, and all public properties take part in Newtonsoft.Json serialization.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcContainer.Models.MsOpCtnBsCard
{
    /// <summary>
    /// JsonObjectAttribute with no arguments keeps Json.NET's opt-out member serialization, so
    /// every public property below is written and read whether or not it carries ModelDBAttribute.
    /// </summary>
    [global::Newtonsoft.Json.JsonObjectAttribute]
    public class OpCtnBsCard : ModelObjectBillHead
    {
        /// <summary>
        /// Set from Guid.NewGuid for each instance, so a record that was never loaded still starts
        /// with its own 36-character key. Code that fills an existing object from another record
        /// must assign GID, or the object keeps the fresh key made here.
        /// </summary>
        private string _GID = global::System.Guid.NewGuid().ToString();

        /// <summary>
        /// Most text fields from here on have no initializer and are null on a new record, unlike
        /// the time fields further down that start as empty strings. Readers must allow for null
        /// here rather than "".
        /// </summary>
        private string _CTNNO;

        private string _CTNPROP;

        private string _CUSTOMERNAME;

        private string _BSNO;

        private string _APPLYNO;

        /// <summary>
        /// 货物名称原文
        /// </summary>
        private string _PREGOODSNAME;

        private string _GOODSNAME;

        private string _AGENTNAME;

        private string _CUR_PORT;

        private string _CUR_DATE;

        /// <summary>
        /// Starts at the string "0", not null, so a new record already reads as the first of the
        /// two states listed on FEESTATUS.
        /// </summary>
        private string _FEESTATUS = "0";

        /// <summary>
        /// 预计开航时间
        /// </summary>
        private string _ETD = "";

        /// <summary>
        /// 真实开航时间
        /// </summary>
        private string _NETD = "";

        /// <summary>
        /// 预计到达时间
        /// </summary>
        private string _ETA = "";

        /// <summary>
        /// The explicit zero matches the decimal default, so a new record reports zero cycle days.
        /// Callers cannot tell an unset value from a real zero.
        /// </summary>
        private decimal _CYCLE_DAY = 0;

        /// <summary>
        /// Like _CYCLE_DAY, this is zero until set, and the class never derives it from any of the
        /// date strings.
        /// </summary>
        private decimal _CYCLE_CNTDAY = 0;

        /// <summary>
        /// The three flags from here start false, so a record that never set them reads the same as
        /// an explicit no.
        /// </summary>
        private bool _IS_RETURE_EMPTY;

        private bool _IS_POD_CLEAN;

        private bool _IS_BOOKING;

        /// <summary>
        /// The I_ fields parallel the unprefixed fields of the same stem (customer, bill number,
        /// carrier, ports, times) as separate storage. Nothing here copies one set into the other,
        /// so each side must be written on its own.
        /// </summary>
        private string _I_CUSTNO;

        private string _I_MBLNO;

        private string _I_CUSTNAME;

        private string _I_CARRIER;

        private string _I_CONTRACT;

        private string _I_PORTLOAD;

        /// <summary>
        /// _I_DESTPORT_STATOIN and _I_DESTPORT are two independent strings, and setting one leaves
        /// the other as it was.
        /// </summary>
        private string _I_DESTPORT_STATOIN;

        private string _I_DESTPORT;

        private string _CUSTNO;

        private string _OP;

        private string _BOOKGOODNAME;

        private string _TRUCKNAME;

        private string _TRUCKLINKNAME;

        private string _TRUCKLINKTEL;

        private string _CURSTATOIN;

        private string _LOADADDR;

        private string _CUSTOMGOODNAME;

        /// <summary>
        /// _MBLNO and _I_MBLNO are separate fields, so a change to one is not seen through the
        /// other.
        /// </summary>
        private string _MBLNO;

        private string _CARRIER;

        private string _PORTLOAD_STATOIN;

        private string _LOADFACTORY;

        private string _PORTLOAD;
        /// <summary>
        /// 目的港
        /// </summary>
        private string _DESTPORT;

        private string _ARRIVALDATE;

        private string _DESTAGENTNAME;

        private string _DESTPORT_STATOIN;

        private string _REMARKS;

        private string _INPUTBY;

        private string _INPUTBYREF;

        /// <summary>
        /// Null on a new record, unlike the empty-string time fields that follow. Code that
        /// compares times must handle both null and "".
        /// </summary>
        private string _INPUTTIME;
        /// <summary>
        /// 出运相关时间
        /// </summary>
        private string _I_ETD = "";

        private string _I_ETA = "";

        /// <summary>
        /// _I_PORTLOAD_CNT_TIME, _I_ARRIVALDATE, _I_DEST_CNT_TIME and _I_DEST_RTCNT_TIME all start
        /// as "", not null.
        /// </summary>
        private string _I_PORTLOAD_CNT_TIME = "";

        private string _I_ARRIVALDATE = "";

        private string _I_DEST_CNT_TIME = "";

        private string _I_DEST_RTCNT_TIME = "";

        /// <summary>
        /// 装货港归还时间
        /// </summary>
        private string _PORTLOAD_CNT_TIME = "";
        /// <summary>
        /// 装货港归还时间（预计）
        /// </summary>
        private string _NPORTLOAD_CNT_TIME = "";

        /// <summary>
        ///免用箱天数
        /// </summary>
        private decimal _PORTLOAD_FREE_DAYS = 0;

        /// <summary>
        /// 超期天数
        /// </summary>
        private decimal _PORTLOAD_OVER_DAYS = 0;

        /// <summary>
        /// 超期费用
        /// </summary>
        private decimal _PORTLOAD_OVER_DAYS_FEE = 0;

        /// <summary>
        /// 总金额
        /// </summary>
        private decimal _PORTLOAD_OVER_DAYS_AMT = 0;

        /// <summary>
        ///目的港还箱时间
        /// </summary>
        private string _DEST_CNT_TIME = "";
        /// <summary>
        /// 目的港箱子实际回空时间
        /// </summary>
        private string _DEST_RTCNT_TIME = "";

        /// <summary>
        /// The four destination-port decimals from here repeat the load-port set. Each is zero on a
        /// new record, and none is recomputed from another inside this class.
        /// </summary>
        private decimal _DESTPORT_FREE_DAYS = 0;

        private decimal _DESTPORT_OVER_DAYS = 0;

        private decimal _DESTPORT_OVER_DAYS_FEE = 0;

        private decimal _DESTPORT_OVER_DAYS_AMT = 0;
        /// <summary>
        ///  合计超期滞留天数
        /// </summary>
        private decimal _DETAIN_CTN_DAYS = 0;

        /// <summary>
        /// Starts as "", in the same way as the other time strings rather than null.
        /// </summary>
        private string _PRE_CNT_TIME = "";

        /// <summary>
        /// 关闭时间
        /// </summary>
        private string _CLOSEDATE = "";
        /// <summary>
        /// 修箱申请状态结果
        /// </summary>
        private string _REPAIRSTATUS = "未提交";

        /// <summary>
        /// _CLEARINGSTATUS and _AUDITSTATUS share the default "未提交" with _REPAIRSTATUS, so all
        /// three status strings start equal. FEESTATUS uses "0" instead, so code that checks for
        /// the unsubmitted state has to know which form each status takes.
        /// </summary>
        private string _CLEARINGSTATUS = "未提交";

        private string _AUDITSTATUS = "未提交";

        /// <summary>
        /// The audit person, proxy, time and result fields have no initializer and stay null until
        /// set, even while _AUDITSTATUS holds its default text.
        /// </summary>
        private string _AUDITBY;

        private string _AUDITBYREF;

        private string _AUDITTIME;

        private string _AUDITRESULT;

        /// <summary>
        /// 关闭状态
        /// </summary>
        private bool _ISCLOSE;
        /// <summary>
        /// 公司代码
        /// </summary>
        private string _COMPANYID;
        /// <summary>
        /// False by default. It is independent of _PUTCTNDATE, which starts as "".
        /// </summary>
        private bool _IS_PUTCTN;

        /// <summary>
        /// 放箱时间
        /// </summary>
        private string _PUTCTNDATE = "";

        /// <summary>
        /// Each money field from here is a decimal initialised to zero and only ever set from
        /// outside. The totals and profits among them are stored as given and are not summed from
        /// their parts here.
        /// </summary>
        private decimal _RMBDR = 0;

        private decimal _RMBCR = 0;

        private decimal _USDDR = 0;

        private decimal _USDCR = 0;

        private decimal _XSFUSDDR = 0;

        private decimal _OTUSDDR = 0;

        private decimal _XSFRMBDR = 0;

        private decimal _OTRMBDR = 0;

        private decimal _XSFDRTTLINUSD = 0;

        private decimal _GXFUSDDR = 0;

        private decimal _HDFDR = 0;

        private decimal _OTDRTTLINUSD = 0;

        private decimal _TTLDRINUSD = 0;

        private decimal _TTLCRINUSD = 0;

        private decimal _PROFITINUSD = 0;

        private decimal _DAYPROFITINUSD = 0;

        private decimal _OPPROFITINUSD = 0;

        /// <summary>
        /// A string in the middle of the decimal amounts. It defaults to "" rather than null.
        /// </summary>
        private string _CTNRENT = "";

        private decimal _RENTPROFITINUSD = 0;

        private decimal _ACPROFITINUSD = 0;

        /// <summary>
        /// Defaults to "". No code here limits it to the two codes named on LINES.
        /// </summary>
        private string _LINES = "";

        /// <summary>
        /// 修改ETD条件
        /// </summary>
        private string _RTCNT_TIME = "";

        /// <summary>
        /// By the time this body runs, the field initializers (including the new GID) and the
        /// ModelObjectBillHead constructor have already run.
        /// </summary>
        public OpCtnBsCard()
        {
            // Every instance names the same table, including ones a deserializer builds through
            // this public parameterless constructor.
            TableName = "op_ctnbscard";
        }
        /// <summary>
        /// ReP ID
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.All)]
        public string GID
        {
            // GID is the only property flagged IsPrimary, and it uses ModelDBOprationType.All. The
            // other properties use the attribute with no options or with LikeString. The setter
            // accepts any string, including null or a key already in use, with no format check.
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        }
        /// <summary>
        /// 箱子号
        /// </summary>
        [ModelDBAttribute]
        public string CTNNO
        {
            // The container number is stored as given, with no trimming, case change or length
            // check on set.
            get
            {
                return _CTNNO;
            }
            set
            {
                _CTNNO = value;
            }
        }

        /// <summary>
        /// 箱型箱况
        /// </summary>
        [ModelDBAttribute]
        public string CTNPROP
        {
            // Free text, null until set, and not split into type and condition by this class.
            get
            {
                return _CTNPROP;
            }
            set
            {
                _CTNPROP = value;
            }
        }

        /// <summary>
        /// 原提单号
        /// </summary>
        [ModelDBAttribute]
        public string BSNO
        {
            // Independent of MBLNO and I_MBLNO. Setting one bill-number property leaves the others
            // untouched.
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
        /// 放箱费明细追果 0:未提交,1:已提交
        /// </summary>
        public string FEESTATUS
        {
            // Unlike most neighbours, it has no ModelDBAttribute. The setter takes any string, so
            // values other than "0" and "1", or null, are stored as given.
            get
            {
                return _FEESTATUS;
            }
            set
            {
                _FEESTATUS = value;
            }
        }

        /// <summary>
        /// 放箱单号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.LikeString)]
        public string APPLYNO
        {
            // Carries MDBType = LikeString. It is one of four properties with that option, along
            // with INPUTBY, INPUTTIME and COMPANYID.
            get
            {
                return _APPLYNO;
            }
            set
            {
                _APPLYNO = value;
            }
        }

        /// <summary>
        /// 托运人
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            // Null until set, and not tied to I_CUSTNAME or I_CUSTNO.
            get
            {
                return _CUSTOMERNAME;
            }
            set
            {
                _CUSTOMERNAME = value;
            }
        }

        /// <summary>
        /// 放箱品名
        /// </summary>
        [ModelDBAttribute]
        public string GOODSNAME
        {
            // GOODSNAME, PREGOODSNAME, BOOKGOODNAME and CUSTOMGOODNAME are four separate strings,
            // and this class copies none of them into another.
            get
            {
                return _GOODSNAME;
            }
            set
            {
                _GOODSNAME = value;
            }
        }

        /// <summary>
        /// 货物名称原文
        /// </summary>
        [ModelDBAttribute]
        public string PREGOODSNAME
        {
            get
            {
                return _PREGOODSNAME;
            }
            set
            {
                _PREGOODSNAME = value;
            }
        }

        /// <summary>
        /// 预计开航时间
        /// </summary>
        [ModelDBAttribute]
        public string ETD
        {
            // ETD carries ModelDBAttribute but NETD does not. Both start as "", but only ETD is
            // marked for the model layer.
            get
            {
                return _ETD;
            }
            set
            {
                _ETD = value;
            }
        }

        /// <summary>
        /// 真实开航时间
        /// </summary>
        public string NETD
        {
            // Starts as "". Setting it does not change ETD or I_ETD.
            get
            {
                return _NETD;
            }
            set
            {
                _NETD = value;
            }
        }

        /// <summary>
        /// 预计到达时间
        /// </summary>
        [ModelDBAttribute]
        public string ETA
        {
            // Kept apart from I_ETA and ARRIVALDATE, and none of them is derived from the others.
            get
            {
                return _ETA;
            }
            set
            {
                _ETA = value;
            }
        }

        /// <summary>
        /// 放箱运输代理
        /// </summary>
        [ModelDBAttribute]
        public string AGENTNAME
        {
            // Null until set, and separate from DESTAGENTNAME, which holds its own value.
            get
            {
                return _AGENTNAME;
            }
            set
            {
                _AGENTNAME = value;
            }
        }

        /// <summary>
        /// Has no summary and no ModelDBAttribute, and its backing field starts null.
        /// </summary>
        public string CUR_PORT
        {
            get
            {
                return _CUR_PORT;
            }
            set
            {
                _CUR_PORT = value;
            }
        }

        /// <summary>
        /// A date held as a string with no initializer, so it is null rather than "" on a new
        /// record.
        /// </summary>
        public string CUR_DATE
        {
            get
            {
                return _CUR_DATE;
            }
            set
            {
                _CUR_DATE = value;
            }
        }

        /// <summary>
        /// Has no ModelDBAttribute. A decimal that allows fractions or negatives, since the setter
        /// applies no range check.
        /// </summary>
        public decimal CYCLE_DAY
        {
            get
            {
                return _CYCLE_DAY;
            }
            set
            {
                _CYCLE_DAY = value;
            }
        }

        /// <summary>
        /// Same shape as CYCLE_DAY: a zero default, no ModelDBAttribute, and no check on the value
        /// set.
        /// </summary>
        public decimal CYCLE_CNTDAY
        {
            get
            {
                return _CYCLE_CNTDAY;
            }
            set
            {
                _CYCLE_CNTDAY = value;
            }
        }

        /// <summary>
        /// 是否买返空
        /// </summary>
        [ModelDBAttribute]
        public bool IS_RETURE_EMPTY
        {
            // Because this is a bool, a record that never set it reads false, the same as an
            // explicit no.
            get
            {
                return _IS_RETURE_EMPTY;
            }
            set
            {
                _IS_RETURE_EMPTY = value;
            }
        }

        /// <summary>
        /// 是否POD CLEAN
        /// </summary>
        [ModelDBAttribute]
        public bool IS_POD_CLEAN
        {
            // Defaults to false in the same way as IS_RETURE_EMPTY.
            get
            {
                return _IS_POD_CLEAN;
            }
            set
            {
                _IS_POD_CLEAN = value;
            }
        }

        /// <summary>
        /// 是否BOOKING
        /// </summary>
        [ModelDBAttribute]
        public bool IS_BOOKING
        {
            // Defaults to false and does not depend on whether TRUCKNAME or the other booking text
            // fields are filled.
            get
            {
                return _IS_BOOKING;
            }
            set
            {
                _IS_BOOKING = value;
            }
        }

        /// <summary>
        /// 关联客户代码
        /// </summary>
        [ModelDBAttribute]
        public string I_CUSTNO
        {
            // Null until set. It is independent of CUSTNO, which carries its own value.
            get
            {
                return _I_CUSTNO;
            }
            set
            {
                _I_CUSTNO = value;
            }
        }

        /// <summary>
        /// 关联预计开航时间
        /// </summary>
        [ModelDBAttribute]
        public string I_ETD
        {
            // Starts as "" rather than null, unlike most I_ text fields such as I_CUSTNO.
            get
            {
                return _I_ETD;
            }
            set
            {
                _I_ETD = value;
            }
        }


        /// <summary>
        /// 关联预计到港时间
        /// </summary>
        [ModelDBAttribute]
        public string I_ETA
        {
            // Starts as "". Setting ETA does not change it.
            get
            {
                return _I_ETA;
            }
            set
            {
                _I_ETA = value;
            }
        }

        /// <summary>
        /// 关联提单号
        /// </summary>
        [ModelDBAttribute]
        public string I_MBLNO
        {
            // Separate from MBLNO, so the two bill numbers can differ.
            get
            {
                return _I_MBLNO;
            }
            set
            {
                _I_MBLNO = value;
            }
        }


        /// <summary>
        /// 关联客户名称
        /// </summary>
        [ModelDBAttribute]
        public string I_CUSTNAME
        {
            get
            {
                return _I_CUSTNAME;
            }
            set
            {
                _I_CUSTNAME = value;
            }
        }

        /// <summary>
        /// 关联船公司
        /// </summary>
        [ModelDBAttribute]
        public string I_CARRIER
        {
            // Null until set, and kept apart from CARRIER.
            get
            {
                return _I_CARRIER;
            }
            set
            {
                _I_CARRIER = value;
            }
        }

        /// <summary>
        /// 关联合约
        /// </summary>
        [ModelDBAttribute]
        public string I_CONTRACT
        {
            get
            {
                return _I_CONTRACT;
            }
            set
            {
                _I_CONTRACT = value;
            }
        }

        /// <summary>
        /// 关联装货港还箱时间
        /// </summary>
        [ModelDBAttribute]
        public string I_PORTLOAD_CNT_TIME
        {
            // Starts as "". It is stored separately from PORTLOAD_CNT_TIME and NPORTLOAD_CNT_TIME.
            get
            {
                return _I_PORTLOAD_CNT_TIME;
            }
            set
            {
                _I_PORTLOAD_CNT_TIME = value;
            }
        }
        /// <summary>
        /// 关联装货港
        /// </summary>
        [ModelDBAttribute]
        public string I_PORTLOAD
        {
            // Null until set, and not tied to PORTLOAD or PORTLOAD_STATOIN.
            get
            {
                return _I_PORTLOAD;
            }
            set
            {
                _I_PORTLOAD = value;
            }
        }

        /// <summary>
        /// 关联到达时间
        /// </summary>
        [ModelDBAttribute]
        public string I_ARRIVALDATE
        {
            get
            {
                return _I_ARRIVALDATE;
            }
            set
            {
                _I_ARRIVALDATE = value;
            }
        }

        /// <summary>
        /// 关联目的港还箱时间
        /// </summary>
        [ModelDBAttribute]
        public string I_DEST_CNT_TIME
        {
            // Starts as "". I_DEST_RTCNT_TIME below is a separate value.
            get
            {
                return _I_DEST_CNT_TIME;
            }
            set
            {
                _I_DEST_CNT_TIME = value;
            }
        }
        /// <summary>
        /// 关联目的港归还时间
        /// </summary>
        [ModelDBAttribute]
        public string I_DEST_RTCNT_TIME
        {
            get
            {
                return _I_DEST_RTCNT_TIME;
            }
            set
            {
                _I_DEST_RTCNT_TIME = value;
            }
        }

        /// <summary>
        /// 关联目的港
        /// </summary>
        [ModelDBAttribute]
        public string I_DESTPORT_STATOIN
        {
            // Shares its summary text with I_DESTPORT but is backed by its own field, so the two
            // hold different values.
            get
            {
                return _I_DESTPORT_STATOIN;
            }
            set
            {
                _I_DESTPORT_STATOIN = value;
            }
        }
        /// <summary>
        /// 关联目的港
        /// </summary>
        [ModelDBAttribute]
        public string I_DESTPORT
        {
            // Independent of I_DESTPORT_STATOIN and of DESTPORT.
            get
            {
                return _I_DESTPORT;
            }
            set
            {
                _I_DESTPORT = value;
            }
        }
        /// <summary>
        /// 船公司代码
        /// </summary>
        [ModelDBAttribute]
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

        /// <summary>
        /// OP
        /// </summary>
        [ModelDBAttribute]
        public string OP
        {
            // Null until set, with no link to INPUTBY.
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
        /// 预订舱货物名称
        /// </summary>
        [ModelDBAttribute]
        public string BOOKGOODNAME
        {
            get
            {
                return _BOOKGOODNAME;
            }
            set
            {
                _BOOKGOODNAME = value;
            }
        }

        /// <summary>
        /// 订舱时安排的车队
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKNAME
        {
            get
            {
                return _TRUCKNAME;
            }
            set
            {
                _TRUCKNAME = value;
            }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKLINKNAME
        {
            get
            {
                return _TRUCKLINKNAME;
            }
            set
            {
                _TRUCKLINKNAME = value;
            }
        }

        /// <summary>
        /// 联系人电话
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKLINKTEL
        {
            // Stored as a plain string, with no format or length check on the number.
            get
            {
                return _TRUCKLINKTEL;
            }
            set
            {
                _TRUCKLINKTEL = value;
            }
        }

        /// <summary>
        /// 箱号位置
        /// </summary>
        [ModelDBAttribute]
        public string CURSTATOIN
        {
            // Free text, null until set. CUR_PORT is a separate value without ModelDBAttribute.
            get
            {
                return _CURSTATOIN;
            }
            set
            {
                _CURSTATOIN = value;
            }
        }

        /// <summary>
        /// 工厂或装运地址
        /// </summary>
        [ModelDBAttribute]
        public string LOADADDR
        {
            get
            {
                return _LOADADDR;
            }
            set
            {
                _LOADADDR = value;
            }
        }

        /// <summary>
        /// 客户货量名称
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMGOODNAME
        {
            get
            {
                return _CUSTOMGOODNAME;
            }
            set
            {
                _CUSTOMGOODNAME = value;
            }
        }

        /// <summary>
        /// 提单编号
        /// </summary>
        [ModelDBAttribute]
        public string MBLNO
        {
            // Independent of BSNO and I_MBLNO.
            get
            {
                return _MBLNO;
            }
            set
            {
                _MBLNO = value;
            }
        }

        /// <summary>
        /// 船公司
        /// </summary>
        [ModelDBAttribute]
        public string CARRIER
        {
            get
            {
                return _CARRIER;
            }
            set
            {
                _CARRIER = value;
            }
        }

        /// <summary>
        /// 装货港地点
        /// </summary>
        [ModelDBAttribute]
        public string PORTLOAD_STATOIN
        {
            // PORTLOAD_STATOIN and PORTLOAD are separate strings, and neither is filled from the
            // other.
            get
            {
                return _PORTLOAD_STATOIN;
            }
            set
            {
                _PORTLOAD_STATOIN = value;
            }
        }
        /// <summary>
        /// 装货港归还时间
        /// </summary>
        [ModelDBAttribute]
        public string PORTLOAD_CNT_TIME
        {
            // Carries ModelDBAttribute, but the estimated form NPORTLOAD_CNT_TIME below does not.
            // Both start as "".
            get
            {
                return _PORTLOAD_CNT_TIME;
            }
            set
            {
                _PORTLOAD_CNT_TIME = value;
            }
        }
        /// <summary>
        /// 装货港归还时间（预计）
        /// </summary>
        public string NPORTLOAD_CNT_TIME
        {
            // Starts as "". Setting it does not fill PORTLOAD_CNT_TIME, or the other way round.
            get
            {
                return _NPORTLOAD_CNT_TIME;
            }
            set
            {
                _NPORTLOAD_CNT_TIME = value;
            }
        }
        /// <summary>
        /// 工厂
        /// </summary>
        [ModelDBAttribute]
        public string LOADFACTORY
        {
            // Null until set, and separate from LOADADDR.
            get
            {
                return _LOADFACTORY;
            }
            set
            {
                _LOADFACTORY = value;
            }
        }

        /// <summary>
        /// 装货港
        /// </summary>
        [ModelDBAttribute]
        public string PORTLOAD
        {
            get
            {
                return _PORTLOAD;
            }
            set
            {
                _PORTLOAD = value;
            }
        }
        /// <summary>
        ///免用箱天数
        /// </summary>
        [ModelDBAttribute]
        public decimal PORTLOAD_FREE_DAYS
        {
            // A decimal with no range check, so fractional or negative day counts are stored as
            // given.
            get
            {
                return _PORTLOAD_FREE_DAYS;
            }
            set
            {
                _PORTLOAD_FREE_DAYS = value;
            }
        }
        /// <summary>
        /// 超期天数
        /// </summary>
        [ModelDBAttribute]
        public decimal PORTLOAD_OVER_DAYS
        {
            // Not computed here from the return time and the free days. It stays zero until a
            // caller sets it.
            get
            {
                return _PORTLOAD_OVER_DAYS;
            }
            set
            {
                _PORTLOAD_OVER_DAYS = value;
            }
        }
        /// <summary>
        /// 装货港超期费用
        /// </summary>
        [ModelDBAttribute]
        public decimal PORTLOAD_OVER_DAYS_FEE
        {
            get
            {
                return _PORTLOAD_OVER_DAYS_FEE;
            }
            set
            {
                _PORTLOAD_OVER_DAYS_FEE = value;
            }
        }
        /// <summary>
        /// 装货港总金额
        /// </summary>
        [ModelDBAttribute]
        public decimal PORTLOAD_OVER_DAYS_AMT
        {
            // Stored, not derived. For example, with PORTLOAD_OVER_DAYS at 5 and
            // PORTLOAD_OVER_DAYS_FEE at 20, this still reads 0 until a caller writes 100 itself.
            get
            {
                return _PORTLOAD_OVER_DAYS_AMT;
            }
            set
            {
                _PORTLOAD_OVER_DAYS_AMT = value;
            }
        }

        /// <summary>
        /// 目的港
        /// </summary>
        [ModelDBAttribute]
        public string DESTPORT
        {
            get
            {
                return _DESTPORT;
            }
            set
            {
                _DESTPORT = value;
            }
        }

        /// <summary>
        /// 到达日
        /// </summary>
        [ModelDBAttribute]
        public string ARRIVALDATE
        {
            // A string date with no initializer, so it is null on a new record, while
            // I_ARRIVALDATE starts as "".
            get
            {
                return _ARRIVALDATE;
            }
            set
            {
                _ARRIVALDATE = value;
            }
        }

        /// <summary>
        /// 目的港代理
        /// </summary>
        [ModelDBAttribute]
        public string DESTAGENTNAME
        {
            get
            {
                return _DESTAGENTNAME;
            }
            set
            {
                _DESTAGENTNAME = value;
            }
        }
        /// <summary>
        /// 目的港还箱时间
        /// </summary>
        [ModelDBAttribute]
        public string DEST_CNT_TIME
        {
            // Starts as "". The actual return time is held separately in DEST_RTCNT_TIME.
            get
            {
                return _DEST_CNT_TIME;
            }
            set
            {
                _DEST_CNT_TIME = value;
            }
        }
        /// <summary>
        /// 目的港箱子实际回空时间
        /// </summary>
        [ModelDBAttribute]
        public string DEST_RTCNT_TIME
        {
            // Independent of DEST_CNT_TIME and of RTCNT_TIME. Setting one leaves the others
            // unchanged.
            get
            {
                return _DEST_RTCNT_TIME;
            }
            set
            {
                _DEST_RTCNT_TIME = value;
            }
        }

        /// <summary>
        /// 目的港地点
        /// </summary>
        [ModelDBAttribute]
        public string DESTPORT_STATOIN
        {
            get
            {
                return _DESTPORT_STATOIN;
            }
            set
            {
                _DESTPORT_STATOIN = value;
            }
        }

        /// <summary>
        /// 免费期
        /// </summary>
        [ModelDBAttribute]
        public decimal DESTPORT_FREE_DAYS
        {
            // Zero by default, with no range check on set.
            get
            {
                return _DESTPORT_FREE_DAYS;
            }
            set
            {
                _DESTPORT_FREE_DAYS = value;
            }
        }

        /// <summary>
        /// 管箱超过免用期
        /// </summary>
        [ModelDBAttribute]
        public decimal DESTPORT_OVER_DAYS
        {
            get
            {
                return _DESTPORT_OVER_DAYS;
            }
            set
            {
                _DESTPORT_OVER_DAYS = value;
            }
        }

        /// <summary>
        /// 管箱金额
        /// </summary>
        [ModelDBAttribute]
        public decimal DESTPORT_OVER_DAYS_FEE
        {
            // Kept as entered. It is not multiplied by DESTPORT_OVER_DAYS anywhere in this class.
            get
            {
                return _DESTPORT_OVER_DAYS_FEE;
            }
            set
            {
                _DESTPORT_OVER_DAYS_FEE = value;
            }
        }

        /// <summary>
        /// 金额合计
        /// </summary>
        [ModelDBAttribute]
        public decimal DESTPORT_OVER_DAYS_AMT
        {
            // Stored, not derived. With DESTPORT_OVER_DAYS at 4 and DESTPORT_OVER_DAYS_FEE at 15,
            // it stays 0 until a caller sets 60.
            get
            {
                return _DESTPORT_OVER_DAYS_AMT;
            }
            set
            {
                _DESTPORT_OVER_DAYS_AMT = value;
            }
        }

        /// <summary>
        /// 合计超期滞留天数
        /// </summary>
        [ModelDBAttribute]
        public decimal DETAIN_CTN_DAYS
        {
            // Not summed here from the two over-day counts. With PORTLOAD_OVER_DAYS at 3 and
            // DESTPORT_OVER_DAYS at 4, it remains 0 until assigned.
            get
            {
                return _DETAIN_CTN_DAYS;
            }
            set
            {
                _DETAIN_CTN_DAYS = value;
            }
        }

        /// <summary>
        /// 预计放箱时间
        /// </summary>
        [ModelDBAttribute]
        public string PRE_CNT_TIME
        {
            // Starts as "", and no code here compares it with PUTCTNDATE.
            get
            {
                return _PRE_CNT_TIME;
            }
            set
            {
                _PRE_CNT_TIME = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARKS
        {
            get
            {
                return _REMARKS;
            }
            set
            {
                _REMARKS = value;
            }
        }

        /// <summary>
        /// 主操作员
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.LikeString)]
        public string INPUTBY
        {
            // Carries LikeString, like APPLYNO, INPUTTIME and COMPANYID.
            get
            {
                return _INPUTBY;
            }
            set
            {
                _INPUTBY = value;
            }
        }

        /// <summary>
        /// 主操作员代理 主操作员不为空时不起作用
        /// </summary>
        public string INPUTBYREF
        {
            // INPUTBY and INPUTBYREF are stored independently. The precedence in the summary is
            // not applied by this class, and only INPUTBY carries ModelDBAttribute.
            get
            {
                return _INPUTBYREF;
            }
            set
            {
                _INPUTBYREF = value;
            }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.LikeString)]
        public string INPUTTIME
        {
            // A string with LikeString and no initializer, so a new record holds null here.
            get
            {
                return _INPUTTIME;
            }
            set
            {
                _INPUTTIME = value;
            }
        }

        /// <summary>
        /// 审批状态
        /// </summary>
        public string AUDITSTATUS
        {
            // Has no ModelDBAttribute. It starts as "未提交" and accepts any string, with no check
            // against a fixed set of states.
            get
            {
                return _AUDITSTATUS;
            }
            set
            {
                _AUDITSTATUS = value;
            }
        }

        /// <summary>
        /// 审核人
        /// </summary>
        public string AUDITBY
        {
            // Null until set. Setting AUDITSTATUS does not fill it.
            get
            {
                return _AUDITBY;
            }
            set
            {
                _AUDITBY = value;
            }
        }

        /// <summary>
        /// 审核人代理
        /// </summary>
        public string AUDITBYREF
        {
            // Stored independently of AUDITBY, with no precedence applied here.
            get
            {
                return _AUDITBYREF;
            }
            set
            {
                _AUDITBYREF = value;
            }
        }

        /// <summary>
        /// 审核日期
        /// </summary>
        public string AUDITTIME
        {
            // Null until set, and not stamped automatically when AUDITSTATUS changes.
            get
            {
                return _AUDITTIME;
            }
            set
            {
                _AUDITTIME = value;
            }
        }

        /// <summary>
        /// Has no summary and no ModelDBAttribute, and starts null.
        /// </summary>
        public string AUDITRESULT
        {
            get
            {
                return _AUDITRESULT;
            }
            set
            {
                _AUDITRESULT = value;
            }
        }


        /// <summary>
        /// 关闭状态
        /// </summary>
        public bool ISCLOSE
        {
            // Setting ISCLOSE to true does not fill CLOSEDATE, and clearing it does not reset the
            // date. The two are kept in step only by callers.
            get
            {
                return _ISCLOSE;
            }
            set
            {
                _ISCLOSE = value;
            }
        }

        /// <summary>
        /// 关闭时间
        /// </summary>
        public string CLOSEDATE
        {
            // Starts as "". Like the other audit and close fields, it has no ModelDBAttribute.
            get
            {
                return _CLOSEDATE;
            }
            set
            {
                _CLOSEDATE = value;
            }
        }

        /// <summary>
        /// 放箱状态
        /// </summary>
        public bool IS_PUTCTN
        {
            // Independent of PUTCTNDATE. A true flag with an empty date, or the reverse, is stored
            // as given.
            get
            {
                return _IS_PUTCTN;
            }
            set
            {
                _IS_PUTCTN = value;
            }
        }

        /// <summary>
        /// 放空签收时间
        /// </summary>
        public string PUTCTNDATE
        {
            // Starts as "" rather than null.
            get
            {
                return _PUTCTNDATE;
            }
            set
            {
                _PUTCTNDATE = value;
            }
        }

        /// <summary>
        /// 修箱申请状态结果
        /// </summary>
        public string REPAIRSTATUS
        {
            // Starts as "未提交" and takes any string, without a ModelDBAttribute.
            get
            {
                return _REPAIRSTATUS;
            }
            set
            {
                _REPAIRSTATUS = value;
            }
        }

        /// <summary>
        /// Has no summary. It shares the "未提交" default with REPAIRSTATUS and AUDITSTATUS.
        /// </summary>
        public string CLEARINGSTATUS
        {
            get
            {
                return _CLEARINGSTATUS;
            }
            set
            {
                _CLEARINGSTATUS = value;
            }
        }

        /// <summary>
        /// 公司代码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.LikeString)]
        public string COMPANYID
        {
            // Carries LikeString. It is null on a new record because its field has no initializer.
            get
            {
                return _COMPANYID;
            }
            set
            {
                _COMPANYID = value;
            }
        }
        /// <summary>
        /// 按表入账收入RMB
        /// </summary>
        public decimal RMBDR
        {
            // None of the money properties from here on carries ModelDBAttribute. All are zero
            // until set from outside.
            get
            {
                return _RMBDR;
            }
            set
            {
                _RMBDR = value;
            }
        }
        /// <summary>
        /// 按表入账收入RMB
        /// </summary>
        public decimal RMBCR
        {
            get
            {
                return _RMBCR;
            }
            set
            {
                _RMBCR = value;
            }
        }
        /// <summary>
        /// 按表入账收入USD
        /// </summary>
        public decimal USDDR
        {
            get
            {
                return _USDDR;
            }
            set
            {
                _USDDR = value;
            }
        }
        /// <summary>
        /// 按表入账收入USD
        /// </summary>
        public decimal USDCR
        {
            get
            {
                return _USDCR;
            }
            set
            {
                _USDCR = value;
            }
        }
        /// <summary>
        /// 销售费USD
        /// </summary>
        public decimal XSFUSDDR
        {
            // Sales-fee amounts in USD and RMB are held separately. No currency conversion happens
            // here.
            get
            {
                return _XSFUSDDR;
            }
            set
            {
                _XSFUSDDR = value;
            }
        }
        /// <summary>
        /// 其他USD
        /// </summary>
        public decimal OTUSDDR
        {
            get
            {
                return _OTUSDDR;
            }
            set
            {
                _OTUSDDR = value;
            }
        }

        /// <summary>
        /// 按表入账支出RMB
        /// </summary>
        public decimal XSFRMBDR
        {
            get
            {
                return _XSFRMBDR;
            }
            set
            {
                _XSFRMBDR = value;
            }
        }
        /// <summary>
        /// 按表入账支出RMB
        /// </summary>
        public decimal OTRMBDR
        {
            get
            {
                return _OTRMBDR;
            }
            set
            {
                _OTRMBDR = value;
            }
        }
        /// <summary>
        /// 按表入账支出USD
        /// </summary>
        public decimal XSFDRTTLINUSD
        {
            // Not summed from XSFUSDDR and XSFRMBDR here. Setting those leaves this value
            // unchanged.
            get
            {
                return _XSFDRTTLINUSD;
            }
            set
            {
                _XSFDRTTLINUSD = value;
            }
        }
        /// <summary>
        /// 按表入账支出USD
        /// </summary>
        public decimal GXFUSDDR
        {
            get
            {
                return _GXFUSDDR;
            }
            set
            {
                _GXFUSDDR = value;
            }
        }
        /// <summary>
        /// 内部拖车支出RMB
        /// </summary>
        public decimal HDFDR
        {
            // An RMB amount next to USD totals. This class does not convert it.
            get
            {
                return _HDFDR;
            }
            set
            {
                _HDFDR = value;
            }
        }

        /// <summary>
        /// 按表入账支出USD
        /// </summary>
        public decimal OTDRTTLINUSD
        {
            get
            {
                return _OTDRTTLINUSD;
            }
            set
            {
                _OTDRTTLINUSD = value;
            }
        }
        /// <summary>
        /// 支出合计USD
        /// </summary>
        public decimal TTLDRINUSD
        {
            // Stored total, not derived from the cost parts above. With XSFDRTTLINUSD at 100 and
            // OTDRTTLINUSD at 50, it stays 0 until set.
            get
            {
                return _TTLDRINUSD;
            }
            set
            {
                _TTLDRINUSD = value;
            }
        }

        /// <summary>
        /// 应收合计USD
        /// </summary>
        public decimal TTLCRINUSD
        {
            // Not derived from USDCR or RMBCR. It stays zero until assigned.
            get
            {
                return _TTLCRINUSD;
            }
            set
            {
                _TTLCRINUSD = value;
            }
        }
        /// <summary>
        /// 箱派利润USD
        /// </summary>
        public decimal PROFITINUSD
        {
            // This class does not derive it from TTLCRINUSD and TTLDRINUSD. Setting those to 500
            // and 300 leaves it at 0 until a caller writes it.
            get
            {
                return _PROFITINUSD;
            }
            set
            {
                _PROFITINUSD = value;
            }
        }
        /// <summary>
        /// 箱派日数USD
        /// </summary>
        public decimal DAYPROFITINUSD
        {
            // Not divided by CYCLE_DAY or any other day count here. It is stored as given.
            get
            {
                return _DAYPROFITINUSD;
            }
            set
            {
                _DAYPROFITINUSD = value;
            }
        }
        /// <summary>
        /// 箱量USD
        /// </summary>
        public decimal OPPROFITINUSD
        {
            // Zero until set, and independent of PROFITINUSD.
            get
            {
                return _OPPROFITINUSD;
            }
            set
            {
                _OPPROFITINUSD = value;
            }
        }
        /// <summary>
        /// 箱子性质
        /// </summary>
        public string CTNRENT
        {
            // A string among the money fields. It starts as "" and is not restricted to a fixed
            // list.
            get
            {
                return _CTNRENT;
            }
            set
            {
                _CTNRENT = value;
            }
        }
        /// <summary>
        /// Has no summary and no ModelDBAttribute. It starts at zero and is never derived from
        /// CTNRENT.
        /// </summary>
        public decimal RENTPROFITINUSD
        {
            get
            {
                return _RENTPROFITINUSD;
            }
            set
            {
                _RENTPROFITINUSD = value;
            }
        }
        /// <summary>
        /// 运费差额
        /// </summary>
        public decimal ACPROFITINUSD
        {
            // Stored as given and not computed from the other profit fields.
            get
            {
                return _ACPROFITINUSD;
            }
            set
            {
                _ACPROFITINUSD = value;
            }
        }
        /// <summary>
        /// R 收入 C 支出
        /// </summary>
        public string LINES
        {
            // Starts as "". The setter accepts any string, not only the two codes named in the
            // summary.
            get
            {
                return _LINES;
            }
            set
            {
                _LINES = value;
            }
        }


        /// <summary>
        /// 修改ETD条件
        /// </summary>
        public string RTCNT_TIME
        {
            // Starts as "" and has no ModelDBAttribute. It is separate from DEST_RTCNT_TIME and
            // I_DEST_RTCNT_TIME, and setting it does not change ETD.
            get
            {
                return _RTCNT_TIME;
            }
            set
            {
                _RTCNT_TIME = value;
            }
        }
    }

}

/*
 * Models one sea-import bill on top of ModelObjectBillBody: the constructor hands the table name
 * to the base class, and GetBillNoFieldName names the bill-number column. Each property passes
 * straight through to a private field, so no setter validates, trims or converts a value. A new
 * object gets a fresh GUID string as BSNO and the current local time as BSDATE. The other DateTime
 * fields stay at DateTime.MinValue until assigned. Every string field has an initializer, so a
 * freshly built bill has no null strings until a setter stores one.
 */
using System;
using HcUtility.Core;


namespace CalbeRo.MvcShipping.Models.MsZenmerioFee
{
    /// <summary>
    /// Sea-import bill record stored in table op_zenmerio. The JsonObject attribute lets
    /// Newtonsoft.Json serialize it for JSON exchange. Defaults are set in the field initializers
    /// below, so a new instance is ready to fill in without further setup.
    /// </summary>
    [global::Newtonsoft.Json.JsonObject]
    public class MsOpZenmerio : HcUtility.Core.ModelObjectBillBody
    {
        #region 自己添加属性

        /// <summary>
        /// 主单号
        /// </summary>		
        public string BSNO
        {
            // Returns the GUID string made at construction unless a caller or the JSON
            // deserializer has replaced it. The setter accepts any value, including null or empty.
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// 收结汇状态，在DB中以INT保存，此属性1为收汇，是0为结汇
        /// </summary>		
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        /// <summary>
        /// 财务处理状态(收,应付应收明细表中含有此提单号的明细数据全部已对帐(对帐状态为Y))，此属性true已结束，false未结束
        /// </summary>		
        public bool FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        /// <summary>
        /// 提单日期
        /// </summary>		
        public DateTime BSDATE
        {
            // This is a DateTime whose default is the moment the object was constructed, not the
            // moment the bill is saved.
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }

        /// <summary>
        /// 验证日期
        /// </summary>		
        public string ACCDATE
        {
            // Held as a string that defaults to empty, unlike BSDATE, so any date comparison on it
            // works on text unless the text is parsed first.
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        /// <summary>
        /// 主单号
        /// </summary>		
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        /// <summary>
        /// 分单号
        /// </summary>		
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }
        /// <summary>
        /// 客户代号
        /// </summary>		
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        /// <summary>
        /// 转口对象代号
        /// </summary>		
        public string TRANSNO
        {
            get { return _TRANSNO; }
            set { _TRANSNO = value; }
        }
        /// <summary>
        /// 转口对象名称
        /// </summary>		
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        /// <summary>
        /// 提单类型(从基础库DBO.EXPORTTYPE中获取)
        /// </summary>		
        public string BLTYPE
        {
            get { return _BLTYPE; }
            set { _BLTYPE = value; }
        }
        /// <summary>
        /// 发货人
        /// </summary>		
        public string SHIPPERID
        {
            get { return _SHIPPERID; }
            set { _SHIPPERID = value; }
        }
        /// <summary>
        /// 收货人
        /// </summary>		
        public string CONSIGNEEID
        {
            get { return _CONSIGNEEID; }
            set { _CONSIGNEEID = value; }
        }
        /// <summary>
        /// 通知方
        /// </summary>		
        public string NOTIFYPARTYID
        {
            get { return _NOTIFYPARTYID; }
            set { _NOTIFYPARTYID = value; }
        }
        /// <summary>
        /// 代理
        /// </summary>		
        public string AGENTID
        {
            get { return _AGENTID; }
            set { _AGENTID = value; }
        }
        /// <summary>
        /// 箱场代号
        /// </summary>		
        public string YARD
        {
            get { return _YARD; }
            set { _YARD = value; }
        }
        /// <summary>
        /// 船公司代号
        /// </summary>		
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }
        /// <summary>
        /// 挂靠船名
        /// </summary>		
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }
        /// <summary>
        /// 预离日期
        /// </summary>		
        public DateTime ETD
        {
            // An unset ETD reads as DateTime.MinValue, not null, because DateTime is a value type
            // here. Callers cannot tell "never set" apart from a value that really equals
            // MinValue.
            get { return _ETD; }
            set { _ETD = value; }
        }
        /// <summary>
        /// 输入日期
        /// </summary>		
        public DateTime CREATETIME
        {
            // Its field has no initializer, so unlike BSDATE it is not stamped with the creation
            // moment. It reads as DateTime.MinValue until set.
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        /// <summary>
        /// 船截日
        /// </summary>		
        public DateTime CLOSINGDATE
        {
            get { return _CLOSINGDATE; }
            set { _CLOSINGDATE = value; }
        }
        /// <summary>
        /// 预抵日期
        /// </summary>		
        public DateTime ETA
        {
            get { return _ETA; }
            set { _ETA = value; }
        }
        /// <summary>
        /// 卸货港
        /// </summary>		
        public string PORTDISCHARGEID
        {
            get { return _PORTDISCHARGEID; }
            set { _PORTDISCHARGEID = value; }
        }
        /// <summary>
        /// 装货港
        /// </summary>		
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        /// <summary>
        /// 目的地
        /// </summary>		
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        /// <summary>
        /// 提单运费
        /// </summary>		
        public string BLFRT
        {
            get { return _BLFRT; }
            set { _BLFRT = value; }
        }
        /// <summary>
        /// 装船航线服务,空UP,PP,UU CFS,FCL
        /// </summary>		
        public string SERVICE
        {
            get { return _SERVICE; }
            set { _SERVICE = value; }
        }
        /// <summary>
        /// 拼柜现况
        /// </summary>		
        public string CNTRTOTAL
        {
            get { return _CNTRTOTAL; }
            set { _CNTRTOTAL = value; }
        }
        /// <summary>
        /// 建单人
        /// </summary>		
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        /// <summary>
        /// 操作
        /// </summary>		
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        /// <summary>
        /// 客服
        /// </summary>		
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }
        /// <summary>
        /// 航线
        /// </summary>		
        public string LANE
        {
            get { return _LANE; }
            set { _LANE = value; }
        }
        /// <summary>
        /// 业务
        /// </summary>		
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        /// <summary>
        /// 运价订舱者
        /// </summary>		
        public string CARRIER
        {
            get { return _CARRIER; }
            set { _CARRIER = value; }
        }
        /// <summary>
        /// 海
        /// </summary>		
        public string FORWARDER
        {
            get { return _FORWARDER; }
            set { _FORWARDER = value; }
        }
        /// <summary>
        /// 报关人
        /// </summary>		
        public string CUSTOMSER
        {
            get { return _CUSTOMSER; }
            set { _CUSTOMSER = value; }
        }
        /// <summary>
        /// 拖車車行/
        /// </summary>		
        public string TRUCKER
        {
            get { return _TRUCKER; }
            set { _TRUCKER = value; }
        }
        /// <summary>
        /// CSR(客户服务中心);OLM(线上物流管理系统)
        /// </summary>		
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }
        /// <summary>
        /// BSSOURCE的明细原因
        /// </summary>		
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }
        /// <summary>
        /// 转入转出(INVOICE)0:出货、1:转入
        /// </summary>		
        public string ORDTYPE
        {
            get { return _ORDTYPE; }
            set { _ORDTYPE = value; }
        }
        /// <summary>
        /// INVOCIE单号
        /// </summary>		
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }
        /// <summary>
        /// 事业部
        /// </summary>		
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        /// <summary>
        /// BD
        /// </summary>		
        public string SALEDEPT
        {
            get { return _SALEDEPT; }
            set { _SALEDEPT = value; }
        }
        /// <summary>
        /// 主单运费
        /// </summary>		
        public string MBLFRT
        {
            get { return _MBLFRT; }
            set { _MBLFRT = value; }
        }
        /// <summary>
        /// 件数
        /// </summary>		
        public int PKGS
        {
            // Held as int, while KGS, CBM and NETWEIGHT are decimal and MsOpBulkDetail.PKGS is
            // decimal. Copying that decimal here needs an explicit cast, which truncates toward
            // zero, so (int)12.9m gives 12. Values outside the int range throw OverflowException.
            get { return _PKGS; }
            set { _PKGS = value; }
        }
        /// <summary>
        /// 重量
        /// </summary>		
        public decimal KGS
        {
            get { return _KGS; }
            set { _KGS = value; }
        }
        /// <summary>
        /// 体积
        /// </summary>		
        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }
        /// <summary>
        /// 净重
        /// </summary>		
        public decimal NETWEIGHT
        {
            get { return _NETWEIGHT; }
            set { _NETWEIGHT = value; }
        }
        /// <summary>
        /// 货名
        /// </summary>		
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        /// <summary>
        /// 业务类型
        /// </summary>	
        public string TRADETYPE
        {
            get { return _TRADETYPE; }
            set { _TRADETYPE = value; }
        }
        #endregion

        #region 属性默认值



        /// <summary>
        /// Guid.NewGuid().ToString() gives 36 characters: 32 lowercase hex digits in groups of
        /// 8-4-4-4-12. This runs on every construction, so Newtonsoft.Json deserialization also
        /// makes one, and replaces it only if the payload contains BSNO.
        /// </summary>
        string _BSNO = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Defaults to false, which by the property's comment is the 0 state.
        /// </summary>
        bool _BSSTATUS;

        /// <summary>
        /// Defaults to false, so a new bill starts out as not finished.
        /// </summary>
        bool _FEESTATUS;

        /// <summary>
        /// DateTime.Now is local time including the time of day. Each instance reads the clock when
        /// it is constructed, so two bills built a moment apart get different values. A
        /// deserialized bill keeps this value if the payload has no BSDATE.
        /// </summary>
        DateTime _BSDATE = System.DateTime.Now;

        string _ACCDATE = "";

        string _MBLNO = "";

        string _HBLNO = "";

        string _CUSTNO = "";

        string _TRANSNO = "";

        string _CUSTOMERNAME = "";

        string _BLTYPE = "";

        string _SHIPPERID = "";

        string _CONSIGNEEID = "";

        string _NOTIFYPARTYID = "";

        string _AGENTID = "";

        string _YARD = "";

        string _VESSEL = "";

        string _VOYNO = "";

        /// <summary>
        /// ETD, CLOSINGDATE and ETA have no initializer, so they start at default(DateTime), which
        /// equals DateTime.MinValue.
        /// </summary>
        DateTime _ETD;

        DateTime _CLOSINGDATE;

        DateTime _ETA;

        string _PORTLOAD = "";

        string _PORTDISCHARGEID = "";

        string _PORTDISCHARGE = "";

        string _BLFRT = "";

        string _SERVICE = "";

        string _CNTRTOTAL = "";

        string _INPUTBY = "";

        string _OP = "";

        string _CUSTSERVICE = "";

        string _LANE = "";

        string _SALE = "";

        string _CARRIER = "";

        string _FORWARDER = "";

        string _CUSTOMSER = "";

        string _TRUCKER = "";

        string _BSSOURCE = "";

        string _BSSOURCEDETAIL = "";

        /// <summary>
        /// Starts empty, which is neither of the two codes listed on ORDTYPE. Readers therefore see
        /// a third state until the field is assigned.
        /// </summary>
        string _ORDTYPE = "";

        string _ORDERNO = "";

        string _CORPID = "";

        string _SALEDEPT = "";

        string _MBLFRT = "";

        /// <summary>
        /// PKGS, KGS, CBM and NETWEIGHT start at 0. Nothing here derives one from another or
        /// rejects negative values.
        /// </summary>
        int _PKGS = 0;

        decimal _KGS = 0;

        decimal _CBM = 0;

        decimal _NETWEIGHT = 0;

        string _GOODSNAME = "";

        string _TRADETYPE = "";

        DateTime _CREATETIME;

        #endregion

        /// <summary>
        /// Field initializers, including the GUID and clock reads above, run before this body. By
        /// the time TableName is set, the object already holds all its defaults.
        /// </summary>
        public MsOpZenmerio()
        {
            base.TableName = "op_zenmerio";
        }
        /// <summary>
        /// 取取分单字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Returns "BsNo" in mixed case, while the property is spelled BSNO. This override
            // hands back this string, not the property name, and MsFeeUnit returns the same one.
            return "BsNo";
        }
    }
}

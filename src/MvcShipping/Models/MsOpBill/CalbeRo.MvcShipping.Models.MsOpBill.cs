using HcUtility.Core;


namespace CalbeRo.MvcShipping.Models.MsOpBill
{
    /// <summary>
    /// General operation bill stored in op_bill, serialized with Newtonsoft.Json.
    /// </summary>
    [global::Newtonsoft.Json.JsonObject]
	public class MsOpBill : HcUtility.Core.ModelObjectBillBody
    {
        #region 自己添加属性

        /// <summary>
        /// 主单号
        /// </summary>		
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// 收结汇状态，在DB中以INT保存，此属性true是收汇，false是结汇
        /// </summary>		
        public bool BSSTATUS
        {
            // In memory this is a bool, but the database keeps it as an int, with true for receipt
            // and false for settlement.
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
        /// 收汇状态,SETTLEDREF2是收抗备注1,SETTLEDREF2是收杭备注2
        /// </summary>		
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }
        /// <summary>
        /// 财务处理状态,SUMMARREF2是杭备注1,SUMMARREF2是杭备注2
        /// </summary>		
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        /// <summary>
        /// 验证日期
        /// </summary>		
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        /// <summary>
        /// 作业流程
        /// </summary>		
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }
        /// <summary>
        /// 作业流程名称
        /// </summary>		
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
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
        /// 报关单号
        /// </summary>		
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>		
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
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
        public string ETD
        {
            // ETD is a string in this class, while MsOpZenmerio uses DateTime. Values passed between
            // the two must be converted.
            get { return _ETD; }
            set { _ETD = value; }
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
        /// 文管
        /// </summary>		
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }
        /// <summary>
        /// 业务简称
        /// </summary>		
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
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
        /// 事业部
        /// </summary>		
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        #endregion

        #region 属性默认值

        /// <summary>
        /// The bill number starts empty, unlike MsOpZenmerio, which assigns a GUID. A new bill has no
        /// distinct key until one is set.
        /// </summary>
        string _BSNO = "";

        bool _BSSTATUS;

        bool _FEESTATUS;

        /// <summary>
        /// The two status-remark fields have no initializer, so they are null rather than "".
        /// Callers must handle null when reading them.
        /// </summary>
        string _BSSTATUSREF;

        string _FEESTATUSREF;

        string _ACCDATE = "";

        string _OPLB = "";

        string _OPLBNAME = "";

        string _MBLNO = "";

        string _HBLNO = "";

        string _CUSTNO = "";

        string _CUSTOMNO = "";

        string _CUSTOMERNAME = "";

        string _VESSEL = "";

        string _VOYNO = "";

        /// <summary>
        /// ETD also starts as null, not "", unlike the neighbouring text fields.
        /// </summary>
        string _ETD; // ETD

        string _PORTLOAD = "";

        string _PORTDISCHARGE = "";

        string _INPUTBY = "";

        string _SALE = "";

        string _OP = "";

        string _DOC = "";

        string _CUSTSERVICE = "";

        string _BSSOURCE = "";

        string _BSSOURCEDETAIL = "";

        string _CORPID = "";

        #endregion

		public MsOpBill()
		{
            // Storage uses this table name, so it must match the database table.
            base.TableName = "op_bill";
		}
        /// <summary>
        /// 取取分单字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Names the bill-number column as "BsNo", the same value MsOpZenmerio returns, while the
            // property itself is spelled BSNO.
            return "BsNo";
        }
	}
}

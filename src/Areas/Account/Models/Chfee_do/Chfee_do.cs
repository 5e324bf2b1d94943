/*
 * Represents one fee record of the ch_fee_do table as a JSON-serializable bill-head model. The
 * constructor fixes the inherited table name. Each column is a private backing field exposed
 * through a plain get/set property, and most of those properties are marked with ModelDB. No
 * property validates its value, derives it from another one or updates another one, so amounts,
 * rates and status codes stay exactly as callers set them.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Account.Models.Chfee_do
{
    /// <summary>
    /// ch_fee_do:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [JsonObject]
    public class Chfee_do : ModelObjectBillHead
    {
        /// <summary>
        /// Every new instance sets the inherited TableName to "ch_fee_do"; no other state is set
        /// here.
        /// </summary>
        public Chfee_do()
        {
            TableName = "ch_fee_do";
        }
        #region Model
        /// <summary>
        /// String fields declared with an initializer start as an empty string, so reading them
        /// before assignment gives "" rather than null.
        /// </summary>
        private string _gid = string.Empty;
        /// <summary>
        /// BILLNO starts as "*" rather than empty, so a new record carries "*" until a bill number
        /// is assigned.
        /// </summary>
        private string _billno = "*";
        private string _bsno = "";
        private string _mblno = "";
        private string _hblno = "";
        private string _customno = "";
        /// <summary>
        /// Integer code fields start at 0, the first code in each property's documented list; for
        /// example, BILLSTATUS starts at 0 (未完成) and CATEGORY at 0 (customer bill).
        /// </summary>
        private int _bstype = 0;
        private string _feeid = "";
        private string _feename = "";
        private string _currency = "";
        /// <summary>
        /// AMOUNT and DOAMOUNT are independent; nothing here keeps DOAMOUNT within AMOUNT or moves
        /// BILLSTATUS to 1 or 2 when payments arrive.
        /// </summary>
        private decimal _amount = 0;
        private decimal _doamount = 0;
        private int _feetype = 0;
        private int _category = 0;
        private int _billstatus = 0;
        /// <summary>
        /// EXCHANGERATE starts at 0 and nothing here computes AMOUNT from ORIGAMOUNT and this rate,
        /// so callers must keep the three consistent themselves.
        /// </summary>
        private decimal _exchangerate = 0;
        private string _origcurrency = "";
        private decimal _origamount = 0;
        /// <summary>
        /// These string fields have no initializer, so they are null until set, unlike the
        /// empty-string fields above.
        /// </summary>
        private string _customername;

        private string _remark;

        private string _invoicesettleno;

        private string _companyid;


        /// <summary>
        /// GID is the only property marked as primary and with the View operation type; every other
        /// tagged column uses the default ModelDB().
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.View, IsPrimary = true)]
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 费用单号
        /// </summary>
        [ModelDB()]
        public string BILLNO
        {
            set { _billno = value; }
            get { return _billno; }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        [ModelDB()]
        public string BSNO
        {
            set { _bsno = value; }
            get { return _bsno; }
        }
        /// <summary>
        /// 主提单号
        /// </summary>
        [ModelDB()]
        public string MBLNO
        {
            set { _mblno = value; }
            get { return _mblno; }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        [ModelDB()]
        public string HBLNO
        {
            set { _hblno = value; }
            get { return _hblno; }
        }
        /// <summary>
        /// 委托单号
        /// </summary>
        [ModelDB()]
        public string CUSTOMNO
        {
            set { _customno = value; }
            get { return _customno; }
        }





        /// <summary>
        /// 账单状态：0：未完成，1：完全结算，2：部分结算。
        /// </summary>
        [ModelDB()]
        public int BILLSTATUS
        {
            set { _billstatus = value; }
            get { return _billstatus; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        [ModelDB()]
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        /// <summary>
        /// 0 空运 1海运 2拖车
        /// </summary>
        [ModelDB()]
        public int BSTYPE
        {
            set { _bstype = value; }
            get { return _bstype; }
        }
        /// <summary>
        /// 费用ID
        /// </summary>
        [ModelDB()]
        public string FEEID
        {
            set { _feeid = value; }
            get { return _feeid; }
        }
        /// <summary>
        /// 费用名称
        /// </summary>
        [ModelDB()]
        public string FEENAME
        {
            set { _feename = value; }
            get { return _feename; }
        }
        /// <summary>
        /// 币种
        /// </summary>
        [ModelDB()]
        public string CURRENCY
        {
            set { _currency = value; }
            get { return _currency; }
        }
        /// <summary>
        /// 费用金额
        /// </summary>
        [ModelDB()]
        public decimal AMOUNT
        {
            set { _amount = value; }
            get { return _amount; }
        }
        /// <summary>
        /// 已付金额
        /// </summary>
        [ModelDB()]
        public decimal DOAMOUNT
        {
            set { _doamount = value; }
            get { return _doamount; }
        }
        /// <summary>
        /// 0 销售费用 1 销售成本 2 垫付款项
        /// </summary>
        [ModelDB()]
        public int FEETYPE
        {
            set { _feetype = value; }
            get { return _feetype; }
        }
        /// <summary>
        /// 账单类型:0 应向客户收取的账单费用，1 应向船公司、代理、车队、仓库收取的账单费用
        /// </summary>
        [ModelDB()]
        public int CATEGORY
        {
            set { _category = value; }
            get { return _category; }
        }
        /// <summary>
        /// 汇率
        /// </summary>
        [ModelDB()]
        public decimal EXCHANGERATE
        {
            set { _exchangerate = value; }
            get { return _exchangerate; }
        }
        /// <summary>
        /// 原币种
        /// </summary>
        [ModelDB()]
        public string ORIGCURRENCY
        {
            set { _origcurrency = value; }
            get { return _origcurrency; }
        }
        /// <summary>
        /// 原金额
        /// </summary>
        [ModelDB()]
        public decimal ORIGAMOUNT
        {
            set { _origamount = value; }
            get { return _origamount; }
        }


        /// <summary>
        /// Tagged with ModelDB like the documented columns, but starts as null.
        /// </summary>
        [ModelDB()]
        public string INVOICESETTLENO
        {
            get { return _invoicesettleno; }
            set { _invoicesettleno = value; }
        }

        /// <summary>
        /// 公司ID
        /// </summary>
        [ModelDB()]
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }

        [ModelDB()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// BILLDATE, BILLUSER and INVNO carry no ModelDB attribute, unlike the columns above.
        /// BILLDATE is held as a string, so no date parsing or checking happens here.
        /// </summary>
        private string _billdate;

        public string BILLDATE
        {
            get { return _billdate; }
            set { _billdate = value; }
        }

        private string _billuser;

        public string BILLUSER
        {
            get { return _billuser; }
            set { _billuser = value; }
        }

        private string _invno;

        public string INVNO
        {
            get { return _invno; }
            set { _invno = value; }
        }
        #endregion Model

    }
}

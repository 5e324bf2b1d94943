/*
 * Holds one fee bill record for Json.NET serialization and for the ModelObjectBillHead base, and
 * its constructor points that base at the ch_fee table. Every value, including amounts and dates,
 * is kept as a string, so parsing and formatting happen outside this class. Only four properties
 * carry ModelDBAttribute: GId, ACCDATE, ISVOU and VOUCHERNO, with GId marked as the primary key.
 * Most backing fields start as empty strings, but ArrivalDate and AC, AD, CR and DR start as null,
 * which matters to any code or JSON output that tells null apart from empty.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CRBill
{
    /// <summary>   
    /// 实体类CHFEE 。(属性说明自动提取数据库字段的描述信息)   
    /// </summary>   
    [JsonObject]
    public class CRBill : ModelObjectBillHead
    {
        /// <summary>
        /// Sets the inherited TableName to ch_fee on every new instance; this is the only place in
        /// the class that names the table.
        /// </summary>
        public CRBill()
        {
            base.TableName = "ch_fee";
        }

        private string _country = string.Empty;
        /// <summary>
        /// 国家
        /// </summary>
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }

        /// <summary>
        /// Backing field for ShipCompanyRef, declared away from its property; like most fields here
        /// it starts as an empty string rather than null.
        /// </summary>
        private string _ShipCompanyRef = string.Empty;
        private string _ywtype = "";

        /// <summary>
        /// 业务类型
        /// </summary>
        public string ywtype
        {
            get { return _ywtype; }
            set { _ywtype = value; }
        }

        /// <summary>
        /// GId is the only property marked IsPrimary, and it uses the SelectIf operation type,
        /// while ACCDATE, ISVOU and VOUCHERNO use the attribute with no arguments.
        /// </summary>
        private string _GId = string.Empty;
        /// <summary>   
        /// 费用GID。
        /// </summary>   
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.SelectIf)]
        public string GId
        {
            get { return _GId; }
            set { _GId = value; }
        }
        private string _FEENAME = string.Empty;
        /// <summary>   
        /// 费目。
        /// </summary>   
        public string FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }
        private string _CUSTOMERNAME = string.Empty;
        /// <summary>   
        /// 结算单位。
        /// </summary>   
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        private string _FEETYPEREF = string.Empty;
        /// <summary>   
        /// 结算类型。
        /// </summary>   
        public string FEETYPEREF
        {
            get { return _FEETYPEREF; }
            set { _FEETYPEREF = value; }
        }
        private string _FEESTATUSREF = string.Empty;
        /// <summary>   
        /// 状态。
        /// </summary>   
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        /// <summary>
        /// The amount is held as text, so any arithmetic or comparison needs parsing by the caller;
        /// an unset amount is an empty string, not zero.
        /// </summary>
        private string _AMOUNT = string.Empty;
        /// <summary>   
        /// 结算金额。
        /// </summary>   
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }
        private string _ContractNo = string.Empty;
        /// <summary>   
        /// 业务合同号。
        /// </summary>   
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }
        private string _HTH = string.Empty;
        /// <summary>   
        /// 合同号。
        /// </summary>   
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }
        private string _seller = string.Empty;
        /// <summary>   
        /// 卖方。
        /// </summary>   
        public string seller
        {
            get { return _seller; }
            set { _seller = value; }
        }
        private string _buyer = string.Empty;
        /// <summary>   
        /// 买方。
        /// </summary>   
        public string buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }
        private string _countryid = string.Empty;
        /// <summary>   
        /// 国家id。
        /// </summary>   
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        private string _creator = string.Empty;
        /// <summary>   
        /// 创建人。
        /// </summary>   
        public string creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        private string _Mainstate = string.Empty;
        /// <summary>   
        /// 作业状态。
        /// </summary>   
        public string Mainstate
        {
            get { return _Mainstate; }
            set { _Mainstate = value; }
        }
        private string _MainstateRef = string.Empty;
        /// <summary>   
        /// 作业状态ref。
        /// </summary>   
        public string MainstateRef
        {
            get { return _MainstateRef; }
            set { _MainstateRef = value; }
        }
        private string _ShipCompany_id = string.Empty;
        /// <summary>   
        /// 船公司id。
        /// </summary>   
        public string ShipCompany_id
        {
            get { return _ShipCompany_id; }
            set { _ShipCompany_id = value; }
        }


        /// <summary>
        /// 船公司ref
        /// </summary>
        public string ShipCompanyRef
        {
            get { return _ShipCompanyRef; }
            set { _ShipCompanyRef = value; }
        }

        private string _BillNo = string.Empty;
        /// <summary>   
        /// 提单号。
        /// </summary>   
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; }
        }
        private string _Vessel = string.Empty;
        /// <summary>   
        /// 船名。
        /// </summary>   
        public string Vessel
        {
            get { return _Vessel; }
            set { _Vessel = value; }
        }
        private string _Voyage = string.Empty;
        /// <summary>   
        /// 航次。
        /// </summary>   
        public string Voyage
        {
            get { return _Voyage; }
            set { _Voyage = value; }
        }
        /// <summary>
        /// Both sailing dates are plain strings with no format enforced here, and unset values are
        /// empty strings.
        /// </summary>
        private string _Ex_sailingdate = string.Empty;
        /// <summary>   
        /// 预计开航日期。
        /// </summary>   
        public string Ex_sailingdate
        {
            get { return _Ex_sailingdate; }
            set { _Ex_sailingdate = value; }
        }
        private string _Sailingdate = string.Empty;
        /// <summary>   
        /// 实际开航日期。
        /// </summary>   
        public string Sailingdate
        {
            get { return _Sailingdate; }
            set { _Sailingdate = value; }
        }
        /// <summary>
        /// Unlike the neighbouring date fields, this one starts as null, so a fresh object
        /// serializes ArrivalDate as null in JSON rather than as an empty string.
        /// </summary>
        private string _ArrivalDate = null;
        /// <summary>   
        /// 最终目的港预计到达日期。
        /// </summary>   
        public string ArrivalDate
        {
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }
        private string _creattime = string.Empty;
        /// <summary>   
        /// 创建时间。
        /// </summary>   
        public string creattime
        {
            get { return _creattime; }
            set { _creattime = value; }
        }
        private string _port = string.Empty;
        /// <summary>   
        /// 港口。
        /// </summary>   
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }
        private string _remark = string.Empty;
        /// <summary>   
        /// 备注。
        /// </summary>   
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        private string _ACCDATE = string.Empty;
        /// <summary>   
        /// 制单日期。
        /// </summary>   
        [ModelDBAttribute()]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        /// <summary>
        /// The status code is a string, so checks against the documented states are string
        /// comparisons, for example "1" rather than the number 1.
        /// </summary>
        private string _ISVOU = string.Empty;
        /// <summary>   
        /// 凭单制作状态(0未制作 1已制作 2已核准 3白冲 4红冲 5已返回 6已返回已修改 7未确认)。
        /// </summary>   
        [ModelDBAttribute()]
        public string ISVOU
        {
            get { return _ISVOU; }
            set { _ISVOU = value; }
        }
        private string _VOUCHERNO = string.Empty;
        /// <summary>   
        /// 凭单号。
        /// </summary>   
        [ModelDBAttribute()]
        public string VOUCHERNO
        {
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; }
        }
        private string _portRef = string.Empty;
        /// <summary>   
        /// 港口ref。
        /// </summary>   
        public string portRef
        {
            get { return _portRef; }
            set { _portRef = value; }
        }

        /// <summary>
        /// vi, vj, vk and vl have no initializer and so start as null; AC, AD, CR and DR are plain
        /// get/set pass-throughs to them with no checks, and because they are public they appear in
        /// JSON output.
        /// </summary>
        string vi;
        public string AC { get => vi; set => vi = value; }

        string vj;
        public string AD { get => vj; set => vj = value; }

        string vk;
        public string CR { get => vk; set => vk = value; }

        string vl;
        public string DR { get => vl; set => vl = value; }

        /// <summary>
        /// 表取得账单号的字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Gives the base class the fixed column name BSNO for the bill number; this is a
            // different name from the BillNo property declared above.
            return "BSNO";
        }

        /// <summary>
        /// 表取得时间戳字段名
        /// </summary>
        /// <returns></returns>
        public string GetTimeMarkFieldName()
        {
            // Returns a constant and is not declared override, so it is reached only through a
            // CRBill reference, whereas GetBillNoFieldName is also reached through the base type.
            return "";
        }
    }
}

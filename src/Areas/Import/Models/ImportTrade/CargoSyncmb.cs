/*
 * A row model for the table named in the constructor, inheriting from ModelObjectBillBody and
 * exposing one string property per backing field, each a plain get/set pass-through with no
 * parsing or checks. Every property but the last two carries ModelDBAttribute, with GID alone
 * flagged as primary key. Because the class uses Newtonsoft's JsonObject attribute with its
 * default opt-out mode, every public property, attributed or not, takes part in JSON
 * serialization. No call order is required beyond construction, which sets TableName before any
 * property is touched.
 */
using Newtonsoft.Json;
using HcUtility.Core;
using System.ComponentModel.DataAnnotations;
namespace CalbeRo.Areas.Import.Models.ImportTrade
{ /// <summary>
  /// 商品货款 -商品同步医疗器械信息表
  /// </summary>

    [JsonObject]
    public class CargoSyncmb : ModelObjectBillBody
    {
        #region local members

        /// <summary>
        /// Every backing field starts as string.Empty, so a freshly built instance reads back empty
        /// strings rather than null; setters do not guard against null, so once a caller assigns
        /// null the getter returns null.
        /// </summary>
        private string _GID = string.Empty;
        private string _ContractNo = string.Empty;
        private string _cargoinfo_id = string.Empty;
        private string _cargociq_id = string.Empty;
        private string _Name = string.Empty;
        private string _Ename = string.Empty;
        private string _UNIT = string.Empty;
        /// <summary>
        /// Prices, weights, amounts and rates are all held as strings, so no numeric format, sign
        /// or precision is enforced here; any arithmetic on them must parse the text first and
        /// handle empty or malformed values, since an untouched field is the empty string.
        /// </summary>
        private string _U_PRICE = string.Empty;
        private string _U_weight = string.Empty;
        private string _weight = string.Empty;
        private string _m_weight = string.Empty;
        private string _price = string.Empty;
        private string _price_limit = string.Empty;
        private string _Amount = string.Empty;
        private string _pay_Amount = string.Empty;
        private string _tax_Amount = string.Empty;
        private string _BoxCount = string.Empty;
        private string _BoxWeight = string.Empty;
        private string _Exporter = string.Empty;
        private string _FactoryNo = string.Empty;
        /// <summary>
        /// Dates are also plain strings, so their format is whatever the caller or data source
        /// supplies; nothing here converts or validates them.
        /// </summary>
        private string _Productiondate = string.Empty;
        private string _currid = string.Empty;
        private string _prepayments = string.Empty;
        private string _balance = string.Empty;
        private string _paypart = string.Empty;
        private string _baolv = string.Empty;
        private string _tariff = string.Empty;
        private string _tax = string.Empty;
        private string _tax_zz = string.Empty;
        private string _tax_1 = string.Empty;
        private string _tax_zz_1 = string.Empty;
        private string _tax_2 = string.Empty;
        private string _tax_zz_2 = string.Empty;
        private string _Declarenumber = string.Empty;
        private string _Exchangerate = string.Empty;
        private string _Exchangerate_Customs = string.Empty;
        private string _PreProportion = string.Empty;
        private string _Amount_Writeoffs = string.Empty;
        private string _sequence = string.Empty;
        private string _SBYS = string.Empty;
        private string _BZTCHNO = string.Empty;
        private string _CargoType = string.Empty;
        private string _KINDPKGS = string.Empty;
        private string _Weight_Act = string.Empty;
        private string _BoxCount_Act = string.Empty;
        private string _ExpirationDate = string.Empty;
        private string _AGENCRATE = string.Empty;
        private string _MOREORLESS = string.Empty;
        private string _Remark = string.Empty;
        private string _SPECIFICATIONS = string.Empty;
        /// <summary>
        /// These last two fields back properties that, unlike the others, carry no
        /// ModelDBAttribute.
        /// </summary>
        private string _cicodeandname = string.Empty;
        private string _ciqcodeandname = string.Empty;

        #endregion local members
        /// <summary>
        /// The parameterless constructor is what both direct callers and Newtonsoft's deserializer
        /// use, so the table name is set for every instance however it is created.
        /// </summary>
        public CargoSyncmb()
        {
            // TableName is inherited from ModelObjectBillBody; setting it here ties every instance
            // to this table, and changing the string moves all reads and writes that rely on it.
            this.TableName = "import_cargo_public";
        }
        #region Model

		
		/// <summary>
		/// GID is the only property marked with MDBType Table_PKEY and IsPrimary = true, so it is
		/// the one member singled out as the key; its default is the empty string, so a caller that
		/// never assigns it passes an empty key onward.
		/// </summary>
		[ModelDBAttribute(MDBType = ModelDBOprationType.Table_PKEY, IsPrimary = true)] 
		public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
		
		/// <summary>
		/// From here on each property repeats one pattern, a bare ModelDBAttribute with default
		/// settings over a direct pass-through to its field, so adding a column means adding a
		/// field, a property and this attribute together.
		/// </summary>
		[ModelDBAttribute]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }
		
		/// <summary>
		/// cargoinfo_id and cargociq_id are stored as free text like everything else; nothing here
		/// checks that they refer to existing records.
		/// </summary>
		[ModelDBAttribute]
        public string cargoinfo_id
        {
            get { return _cargoinfo_id; }
            set { _cargoinfo_id = value; }
        }
		
		[ModelDBAttribute]
        public string cargociq_id
        {
            get { return _cargociq_id; }
            set { _cargociq_id = value; }
        }
		
		[ModelDBAttribute]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
		
		[ModelDBAttribute]
        public string Ename
        {
            get { return _Ename; }
            set { _Ename = value; }
        }
		
		[ModelDBAttribute]
        public string UNIT
        {
            get { return _UNIT; }
            set { _UNIT = value; }
        }
		
		[ModelDBAttribute]
        public string U_PRICE
        {
            get { return _U_PRICE; }
            set { _U_PRICE = value; }
        }
		
		[ModelDBAttribute]
        public string U_weight
        {
            get { return _U_weight; }
            set { _U_weight = value; }
        }
		
		[ModelDBAttribute]
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
		
		[ModelDBAttribute]
        public string m_weight
        {
            get { return _m_weight; }
            set { _m_weight = value; }
        }
		
		[ModelDBAttribute]
        public string price
        {
            get { return _price; }
            set { _price = value; }
        }
		
		[ModelDBAttribute]
        public string price_limit
        {
            get { return _price_limit; }
            set { _price_limit = value; }
        }
		
		/// <summary>
		/// Amount, pay_Amount and tax_Amount are independent fields; no setter recomputes one from
		/// another, so keeping them consistent is left to whoever assigns them.
		/// </summary>
		[ModelDBAttribute]
        public string Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
		
		[ModelDBAttribute]
        public string pay_Amount
        {
            get { return _pay_Amount; }
            set { _pay_Amount = value; }
        }
		
		[ModelDBAttribute]
        public string tax_Amount
        {
            get { return _tax_Amount; }
            set { _tax_Amount = value; }
        }
		
		[ModelDBAttribute]
        public string BoxCount
        {
            get { return _BoxCount; }
            set { _BoxCount = value; }
        }
		
		[ModelDBAttribute]
        public string BoxWeight
        {
            get { return _BoxWeight; }
            set { _BoxWeight = value; }
        }
		
		[ModelDBAttribute]
        public string Exporter
        {
            get { return _Exporter; }
            set { _Exporter = value; }
        }
		
		[ModelDBAttribute]
        public string FactoryNo
        {
            get { return _FactoryNo; }
            set { _FactoryNo = value; }
        }
		
		[ModelDBAttribute]
        public string Productiondate
        {
            get { return _Productiondate; }
            set { _Productiondate = value; }
        }
		
		[ModelDBAttribute]
        public string currid
        {
            get { return _currid; }
            set { _currid = value; }
        }
		
		[ModelDBAttribute]
        public string prepayments
        {
            get { return _prepayments; }
            set { _prepayments = value; }
        }
		
		[ModelDBAttribute]
        public string balance
        {
            get { return _balance; }
            set { _balance = value; }
        }
		
		[ModelDBAttribute]
        public string paypart
        {
            get { return _paypart; }
            set { _paypart = value; }
        }
		
		[ModelDBAttribute]
        public string baolv
        {
            get { return _baolv; }
            set { _baolv = value; }
        }
		
		[ModelDBAttribute]
        public string tariff
        {
            get { return _tariff; }
            set { _tariff = value; }
        }
		
		[ModelDBAttribute]
        public string tax
        {
            get { return _tax; }
            set { _tax = value; }
        }
		
		[ModelDBAttribute]
        public string tax_zz
        {
            get { return _tax_zz; }
            set { _tax_zz = value; }
        }
		
		/// <summary>
		/// The numbered tax and tax_zz pairs are separate columns with no link between them in this
		/// class; setting one leaves the others unchanged.
		/// </summary>
		[ModelDBAttribute]
        public string tax_1
        {
            get { return _tax_1; }
            set { _tax_1 = value; }
        }
		
		[ModelDBAttribute]
        public string tax_zz_1
        {
            get { return _tax_zz_1; }
            set { _tax_zz_1 = value; }
        }
		
		[ModelDBAttribute]
        public string tax_2
        {
            get { return _tax_2; }
            set { _tax_2 = value; }
        }
		
		[ModelDBAttribute]
        public string tax_zz_2
        {
            get { return _tax_zz_2; }
            set { _tax_zz_2 = value; }
        }
		
		[ModelDBAttribute]
        public string Declarenumber
        {
            get { return _Declarenumber; }
            set { _Declarenumber = value; }
        }
		
		/// <summary>
		/// Exchangerate and Exchangerate_Customs are held apart and neither is derived from the
		/// other here, so code converting amounts must pick the one it needs explicitly.
		/// </summary>
		[ModelDBAttribute]
        public string Exchangerate
        {
            get { return _Exchangerate; }
            set { _Exchangerate = value; }
        }
		
		[ModelDBAttribute]
        public string Exchangerate_Customs
        {
            get { return _Exchangerate_Customs; }
            set { _Exchangerate_Customs = value; }
        }
		
		[ModelDBAttribute]
        public string PreProportion
        {
            get { return _PreProportion; }
            set { _PreProportion = value; }
        }
		
		[ModelDBAttribute]
        public string Amount_Writeoffs
        {
            get { return _Amount_Writeoffs; }
            set { _Amount_Writeoffs = value; }
        }
		
		/// <summary>
		/// sequence is a string, so sorting rows by it compares text, where "10" comes before "9",
		/// unless the value is parsed to a number first.
		/// </summary>
		[ModelDBAttribute]
        public string sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }
		
		[ModelDBAttribute]
        public string SBYS
        {
            get { return _SBYS; }
            set { _SBYS = value; }
        }
		
		[ModelDBAttribute]
        public string BZTCHNO
        {
            get { return _BZTCHNO; }
            set { _BZTCHNO = value; }
        }
		
		[ModelDBAttribute]
        public string CargoType
        {
            get { return _CargoType; }
            set { _CargoType = value; }
        }
		
		[ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _KINDPKGS; }
            set { _KINDPKGS = value; }
        }
		
		[ModelDBAttribute]
        public string Weight_Act
        {
            get { return _Weight_Act; }
            set { _Weight_Act = value; }
        }
		
		[ModelDBAttribute]
        public string BoxCount_Act
        {
            get { return _BoxCount_Act; }
            set { _BoxCount_Act = value; }
        }
		
		[ModelDBAttribute]
        public string ExpirationDate
        {
            get { return _ExpirationDate; }
            set { _ExpirationDate = value; }
        }
		
		[ModelDBAttribute]
        public string AGENCRATE
        {
            get { return _AGENCRATE; }
            set { _AGENCRATE = value; }
        }
		
		[ModelDBAttribute]
        public string MOREORLESS
        {
            get { return _MOREORLESS; }
            set { _MOREORLESS = value; }
        }
		
		[ModelDBAttribute]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
		
		/// <summary>
		/// SPECIFICATIONS is the last property carrying ModelDBAttribute; every attributed property
		/// from GID down to here follows the same getter and setter pattern.
		/// </summary>
		[ModelDBAttribute]
        public string SPECIFICATIONS
        {
            get { return _SPECIFICATIONS; }
            set { _SPECIFICATIONS = value; }
        }

        /// <summary>
        /// cicodeandname has no ModelDBAttribute, which sets it apart from the attributed
        /// properties above, yet under JsonObject's default opt-out mode it is still written to and
        /// read from JSON.
        /// </summary>
        public string cicodeandname
        {
            get { return _cicodeandname; }
            set { _cicodeandname = value; }
        }

        /// <summary>
        /// ciqcodeandname mirrors cicodeandname: no ModelDBAttribute, a public getter and setter,
        /// and an empty-string default until assigned.
        /// </summary>
        public string ciqcodeandname
        {
            get { return _ciqcodeandname; }
            set { _ciqcodeandname = value; }
        }
        #endregion Model

    }
}

/*
 * Defines four XmlSerializer shapes for customs declaration data carried as XML: a declaration
 * header list, its receipt documents, its fees and its cargo lines. Each root type (ImportInfo,
 * SyncReceiptDoc, SyncFee, SyncCargo) holds one wrapper field, and each wrapper holds a flattened
 * array whose items map element by element onto public string fields. All four roots use the same
 * namespace URI, and the serializer rejects a document whose root element is not in that exact
 * namespace. Every value, including dates, amounts and rates, is kept as raw text, and no value is
 * parsed or checked here.
 */
using System.Xml.Serialization;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    /// <summary>
    /// 报关单XML
    /// </summary>
    [XmlRoot("ImportInfo", Namespace = "urn:Declaration:datamodel:standard:CN:MT2101:1", IsNullable = true)]
    public class ImportInfo
    {
        /// <summary>
        /// This field has no XmlElement attribute, so the element name comes from the field name
        /// and the document must contain an ImportList element under the root. Renaming this field
        /// changes the XML this class reads and writes. If the element is absent, the field stays
        /// null, so readers must check it before touching ImportList.Import.
        /// </summary>
        public XmlImportList ImportList;
    }

    /// <summary>
    /// This wrapper's only member is a flattened array, so the Import items sit directly inside
    /// ImportList with no extra container element.
    /// </summary>
    public class XmlImportList
    {
        /// <summary>
        /// XmlElement on an array turns each XmlImport into a repeated Import sibling instead of
        /// nesting them in an array element. Document order is kept, so the first Import element
        /// becomes Import[0].
        /// </summary>
        [XmlElement(ElementName = "Import")]
        public XmlImport[] Import;
    }

    /// <summary>
    /// One declaration record. Every field is a string, so an absent element leaves the field null,
    /// while an empty element such as an empty remark yields an empty string. Code that reads these
    /// values has to tell the two apart where it matters.
    /// </summary>
    public class XmlImport
    {
        /// <summary>
        /// Element names are matched case-sensitively, which is why each attribute spells its name
        /// exactly, with mixed forms like id, Audittime and ACCDATE side by side. If the case of
        /// one name changes, that field simply stays unfilled, because the serializer skips unknown
        /// elements without raising an error.
        /// </summary>
        [XmlElement(ElementName = "id")]
        public string id;
         [XmlElement(ElementName = "ContractNo")]
        public string ContractNo;
         [XmlElement(ElementName = "HTH")]
        public string HTH;
         [XmlElement(ElementName = "company")]
        public string company;
         [XmlElement(ElementName = "seller")]
        public string seller;
         [XmlElement(ElementName = "buyer")]
        public string buyer;
         [XmlElement(ElementName = "STT")]
        public string STT;
         [XmlElement(ElementName = "countryid")]
        public string countryid;
         /// <summary>
         /// creattime and the other date-like fields below are plain strings with no format
         /// imposed, so whatever text the sender writes is kept as it is.
         /// </summary>
         [XmlElement(ElementName = "creattime")]
        public string creattime;
         [XmlElement(ElementName = "Audittime")]
        public string Audittime;
         [XmlElement(ElementName = "MainState")]
        public string MainState;
         [XmlElement(ElementName = "printed")]
        public string printed;
         [XmlElement(ElementName = "AutoAPP")]
        public string AutoAPP;
         [XmlElement(ElementName = "ShipCompany_id")]
        public string ShipCompany_id;
         [XmlElement(ElementName = "Billno")]
        public string Billno;
         [XmlElement(ElementName = "BillType")]
        public string BillType;
         [XmlElement(ElementName = "BillTime")]
        public string BillTime;
         [XmlElement(ElementName = "Vessel")]
        public string Vessel;
         [XmlElement(ElementName = "Voyage")]
        public string Voyage;
         [XmlElement(ElementName = "Ex_sailingdate")]
        public string Ex_sailingdate;
         [XmlElement(ElementName = "Sailingdate")]
        public string Sailingdate;
         [XmlElement(ElementName = "ArrivalDate")]
        public string ArrivalDate;
         [XmlElement(ElementName = "ContainerNo")]
        public string ContainerNo;
         [XmlElement(ElementName = "SealNo")]
        public string SealNo;
         [XmlElement(ElementName = "Freetime")]
        public string Freetime;
         [XmlElement(ElementName = "TransactionMethod")]
        public string TransactionMethod;
         [XmlElement(ElementName = "PaymentMethods")]
        public string PaymentMethods;
         [XmlElement(ElementName = "SecurityDeposit")]
        public string SecurityDeposit;
         [XmlElement(ElementName = "CustomsReleaseDate")]
        public string CustomsReleaseDate;
         [XmlElement(ElementName = "SamplingDate_Plan")]
        public string SamplingDate_Plan;
         [XmlElement(ElementName = "SamplingDate_Act")]
        public string SamplingDate_Act;
         [XmlElement(ElementName = "inspection_Signup_date")]
        public string inspection_Signup_date;
         [XmlElement(ElementName = "inspection_no")]
        public string inspection_no;
         [XmlElement(ElementName = "inspection_date")]
        public string inspection_date;
         [XmlElement(ElementName = "timemark")]
        public string timemark;
         [XmlElement(ElementName = "CIQ_licence")]
        public string CIQ_licence;
         [XmlElement(ElementName = "CIQ_canbesearch")]
        public string CIQ_canbesearch;
         [XmlElement(ElementName = "tax_date")]
        public string tax_date;
         [XmlElement(ElementName = "tax_paydate")]
        public string tax_paydate;
         [XmlElement(ElementName = "remark")]
        public string remark;
         [XmlElement(ElementName = "port")]
        public string port;
         [XmlElement(ElementName = "Writeoffs")]
        public string Writeoffs;
         [XmlElement(ElementName = "Paydate")]
        public string Paydate;
         [XmlElement(ElementName = "E_Billtime")]
        public string E_Billtime;
         [XmlElement(ElementName = "HDtime")]
        public string HDtime;
         [XmlElement(ElementName = "FinanceStatus")]
        public string FinanceStatus;
         [XmlElement(ElementName = "remark_2")]
        public string remark_2;
         [XmlElement(ElementName = "remark_3")]
        public string remark_3;
         [XmlElement(ElementName = "remark_4")]
        public string remark_4;
         [XmlElement(ElementName = "Sampling_need")]
        public string Sampling_need;
         [XmlElement(ElementName = "DeclareNumber")]
        public string DeclareNumber;
         [XmlElement(ElementName = "Inspection_Storage")]
        public string Inspection_Storage;
         [XmlElement(ElementName = "DeliveryDate")]
        public string DeliveryDate;
         [XmlElement(ElementName = "DeliveryAddress")]
        public string DeliveryAddress;
         [XmlElement(ElementName = "Contacter")]
        public string Contacter;
         [XmlElement(ElementName = "Tel")]
        public string Tel;
         [XmlElement(ElementName = "Overfilled")]
        public string Overfilled;
         [XmlElement(ElementName = "OwnApp")]
        public string OwnApp;
         [XmlElement(ElementName = "ReceiptStatus")]
        public string ReceiptStatus;
         [XmlElement(ElementName = "Receiptremark")]
        public string Receiptremark;
         [XmlElement(ElementName = "Prepaydate")]
        public string Prepaydate;
         [XmlElement(ElementName = "TRADINGAGENCY")]
        public string TRADINGAGENCY;
         [XmlElement(ElementName = "ACCDATE")]
        public string ACCDATE;
         [XmlElement(ElementName = "ContractStatus")]
        public string ContractStatus;
         [XmlElement(ElementName = "KCClear")]
        public string KCClear;
         [XmlElement(ElementName = "RCVMode")]
        public string RCVMode;
         [XmlElement(ElementName = "ISVOU")]
        public string ISVOU;
         [XmlElement(ElementName = "VOUCHERNO")]
        public string VOUCHERNO;
         [XmlElement(ElementName = "OP")]
        public string OP;
         [XmlElement(ElementName = "MZBZ")]
        public string MZBZ;
         [XmlElement(ElementName = "RecDate")]
        public string RecDate;
         [XmlElement(ElementName = "PortDays")]
        public string PortDays;
         [XmlElement(ElementName = "OPBillTime")]
        public string OPBillTime;
         [XmlElement(ElementName = "Dock")]
        public string Dock;
         [XmlElement(ElementName = "Customs_broker")]
        public string Customs_broker;
         [XmlElement(ElementName = "inspection_broker")]
        public string inspection_broker;
         [XmlElement(ElementName = "CreateTime_2")]
        public string CreateTime_2;
         [XmlElement(ElementName = "ResendTime")]
        public string ResendTime;
         [XmlElement(ElementName = "BuzType")]
        public string BuzType;
         [XmlElement(ElementName = "Inspection_Buyer")]
        public string Inspection_Buyer;
         [XmlElement(ElementName = "Inspection_Contacter")]
        public string Inspection_Contacter;
         [XmlElement(ElementName = "Inspection_Tel")]
        public string Inspection_Tel;
         [XmlElement(ElementName = "Inspection_DeliveryAddress")]
        public string Inspection_DeliveryAddress;
         [XmlElement(ElementName = "HaveContract")]
        public string HaveContract;
         [XmlElement(ElementName = "HaveCargoMark")]
        public string HaveCargoMark;
         [XmlElement(ElementName = "CORPID")]
        public string CORPID;
         [XmlElement(ElementName = "DEPTID")]
        public string DEPTID;
         [XmlElement(ElementName = "Supplier_Billno")]
        public string Supplier_Billno;
         [XmlElement(ElementName = "Other_Billno")]
        public string Other_Billno;
         [XmlElement(ElementName = "Agent")]
        public string Agent;
         [XmlElement(ElementName = "Buy_Type")]
        public string Buy_Type;
         [XmlElement(ElementName = "Buy_OP")]
        public string Buy_OP;
         [XmlElement(ElementName = "Bill_ExpressNo")]
        public string Bill_ExpressNo;
         [XmlElement(ElementName = "Agents_paydate")]
        public string Agents_paydate;
         [XmlElement(ElementName = "HAVESAMPLE")]
        public string HAVESAMPLE;
         [XmlElement(ElementName = "ISBONDED")]
        public string ISBONDED;
         [XmlElement(ElementName = "CHECKSAMPLY")]
        public string CHECKSAMPLY;
         [XmlElement(ElementName = "CHECKSAMPLE")]
        public string CHECKSAMPLE;
         [XmlElement(ElementName = "CTN")]
        public string CTN;
         [XmlElement(ElementName = "BILLTRANCNO")]
        public string BILLTRANCNO;
         /// <summary>
         /// LOCK_EXCHANGERATE and EXCHANGERATE are strings too, so a value like 6.8 is not
         /// converted to a number here, and a comma used as a decimal separator passes through
         /// unchanged.
         /// </summary>
         [XmlElement(ElementName = "LOCK_EXCHANGERATE")]
        public string LOCK_EXCHANGERATE;
         [XmlElement(ElementName = "EXCHANGERATE")]
        public string EXCHANGERATE;
         [XmlElement(ElementName = "Unsealdate")]
        public string Unsealdate;
         [XmlElement(ElementName = "ISREFORM")]
        public string ISREFORM;
    }

    /// <summary>
    /// 报关单单证XML
    /// </summary>
    [XmlRoot("SyncReceiptDoc", Namespace = "urn:Declaration:datamodel:standard:CN:MT2101:1", IsNullable = true)]
    public class SyncReceiptDoc
    {
        /// <summary>
        /// This value is read from a DocList element under SyncReceiptDoc, again named after the
        /// field, and stays null when that element is missing.
        /// </summary>
        public XMLDocList DocList;
    }

    public class XMLDocList
    {
        /// <summary>
        /// Each Doc sibling becomes one XmlDoc, in document order.
        /// </summary>
        [XmlElement(ElementName = "Doc")]
        public XmlDoc[] Doc;
    }

    /// <summary>
    /// One document entry. URL and Driect_URL map to separate elements with exactly those
    /// spellings, so a sender using any other spelling leaves the field null.
    /// </summary>
    public class XmlDoc
    {
        [XmlElement(ElementName = "GID")]
        public string GID;
        [XmlElement(ElementName = "RECEIPTTYPE")]
        public string RECEIPTTYPE;
        /// <summary>
        /// The same element name BSNO also appears in XmlFee. The two classes do not reference each
        /// other, so any link between their records rests only on equal string values.
        /// </summary>
        [XmlElement(ElementName = "BSNO")]
        public string BSNO;
        [XmlElement(ElementName = "URL")]
        public string URL;
        [XmlElement(ElementName = "Driect_URL")]
        public string Driect_URL;
    }

    /// <summary>
    /// 报关单费用Xml
    /// </summary>
    [XmlRoot("SyncFee", Namespace = "urn:Declaration:datamodel:standard:CN:MT2101:1", IsNullable = true)]
    public class SyncFee
    {
        /// <summary>
        /// The element is named SyncFeeList after this field, and it stays null when that element
        /// is absent.
        /// </summary>
        public XMLSyncFeeList SyncFeeList;
    }

    public class XMLSyncFeeList
    {
        /// <summary>
        /// Each Fee sibling becomes one XmlFee, in document order.
        /// </summary>
        [XmlElement(ElementName = "Fee")]
        public XmlFee[] Fee;
    }

    /// <summary>
    /// One fee line. GID and Local_GID, like BSNO and Local_BSNO, are read as independent strings,
    /// and nothing here ties a local value to its counterpart.
    /// </summary>
    public class XmlFee
    {
        [XmlElement(ElementName = "GID")]
        public string GID;
        [XmlElement(ElementName = "Local_GID")]
        public string Local_GID;
        [XmlElement(ElementName = "BSNO")]
        public string BSNO;
        [XmlElement(ElementName = "FEETYPE")]
        public string FEETYPE;
        [XmlElement(ElementName = "Local_BSNO")]
        public string Local_BSNO;
        [XmlElement(ElementName = "CUSTOMERNAME")]
        public string CUSTOMERNAME;
        [XmlElement(ElementName = "FEENAME")]
        public string FEENAME;
        /// <summary>
        /// UNITPRICE, QUANTITY and AMOUNT arrive separately and are never recomputed from one
        /// another. A line with UNITPRICE 2.5 and QUANTITY 4 keeps whatever AMOUNT text was sent,
        /// whether or not it reads 10.
        /// </summary>
        [XmlElement(ElementName = "UNITPRICE")]
        public string UNITPRICE;
        [XmlElement(ElementName = "QUANTITY")]
        public string QUANTITY;
        [XmlElement(ElementName = "AMOUNT")]
        public string AMOUNT;
        [XmlElement(ElementName = "CURRENCY")]
        public string CURRENCY;
        [XmlElement(ElementName = "EXCHANGERATE")]
        public string EXCHANGERATE;
        [XmlElement(ElementName = "SETTLEDATE")]
        public string SETTLEDATE;
        [XmlElement(ElementName = "SETTLEMENT")]
        public string SETTLEMENT;
        [XmlElement(ElementName = "REMARK")]
        public string REMARK;

    }
    /// <summary>
    /// 报关单货物XML
    /// </summary>
    [XmlRoot("SyncCargo", Namespace = "urn:Declaration:datamodel:standard:CN:MT2101:1", IsNullable = true)]
    public class SyncCargo
    {
        /// <summary>
        /// Unlike the other roots, this field's name SyncCargoList differs from its type name
        /// XmlCargoList. The element is named after the field, so the XML must contain a
        /// SyncCargoList element.
        /// </summary>
        public XmlCargoList SyncCargoList;
    }

    public class XmlCargoList
    {
        /// <summary>
        /// Each Cargo sibling becomes one XmlCargo, in document order.
        /// </summary>
        [XmlElement(ElementName = "Cargo")]
        public XmlCargo[] Cargo;
    }

    /// <summary>
    /// One cargo line, with GID and ContractNo carried as text like every other field.
    /// </summary>
    public class XmlCargo
    {
        [XmlElement(ElementName = "GID")]
        public string GID;
        [XmlElement(ElementName = "ContractNo")]
        public string ContractNo;
        [XmlElement(ElementName = "cargoinfo_id")]
        public string cargoinfo_id;
        [XmlElement(ElementName = "cargociq_id")]
        public string cargociq_id;
        [XmlElement(ElementName = "Name")]
        public string Name;
        [XmlElement(ElementName = "Ename")]
        public string Ename;
        [XmlElement(ElementName = "UNIT")]
        public string UNIT;
        /// <summary>
        /// U_PRICE, the weight fields, price and Amount are stored independently as text, and no
        /// product or total is derived in this class.
        /// </summary>
        [XmlElement(ElementName = "U_PRICE")]
        public string U_PRICE;
        [XmlElement(ElementName = "U_weight")]
        public string U_weight;
        [XmlElement(ElementName = "weight")]
        public string weight;
        [XmlElement(ElementName = "m_weight")]
        public string m_weight;
        [XmlElement(ElementName = "price")]
        public string price;
        [XmlElement(ElementName = "price_limit")]
        public string price_limit;
        [XmlElement(ElementName = "Amount")]
        public string Amount;
        [XmlElement(ElementName = "tax_Amount")]
        public string tax_Amount;
        [XmlElement(ElementName = "BoxCount")]
        public string BoxCount;
        [XmlElement(ElementName = "BoxWeight")]
        public string BoxWeight;
        [XmlElement(ElementName = "Exporter")]
        public string Exporter;
        [XmlElement(ElementName = "FactoryNo")]
        public string FactoryNo;
        [XmlElement(ElementName = "Productiondate")]
        public string Productiondate;
        [XmlElement(ElementName = "currid")]
        public string currid;
        [XmlElement(ElementName = "prepayments")]
        public string prepayments;
        [XmlElement(ElementName = "balance")]
        public string balance;
        [XmlElement(ElementName = "paypart")]
        public string paypart;
        [XmlElement(ElementName = "baolv")]
        public string baolv;
        [XmlElement(ElementName = "tariff")]
        public string tariff;
        [XmlElement(ElementName = "tax")]
        public string tax;
        [XmlElement(ElementName = "tax_zz")]
        public string tax_zz;
        [XmlElement(ElementName = "Declarenumber")]
        public string Declarenumber;
        /// <summary>
        /// This name is written Exchangerate in mixed case, unlike EXCHANGERATE in XmlImport and
        /// XmlFee. A cargo element written as EXCHANGERATE therefore does not fill this field and
        /// is skipped without error.
        /// </summary>
        [XmlElement(ElementName = "Exchangerate")]
        public string Exchangerate;
        [XmlElement(ElementName = "Exchangerate_Customs")]
        public string Exchangerate_Customs;
        [XmlElement(ElementName = "PreProportion")]
        public string PreProportion;
        [XmlElement(ElementName = "Amount_Writeoffs")]
        public string Amount_Writeoffs;
        [XmlElement(ElementName = "sequence")]
        public string sequence;
        [XmlElement(ElementName = "SBYS")]
        public string SBYS;
        [XmlElement(ElementName = "BZTCHNO")]
        public string BZTCHNO;
        [XmlElement(ElementName = "CargoType")]
        public string CargoType;
        [XmlElement(ElementName = "KINDPKGS")]
        public string KINDPKGS;
        [XmlElement(ElementName = "Weight_Act")]
        public string Weight_Act;
        [XmlElement(ElementName = "BoxCount_Act")]
        public string BoxCount_Act;
        [XmlElement(ElementName = "ExpirationDate")]
        public string ExpirationDate;
        [XmlElement(ElementName = "AGENCRATE")]
        public string AGENCRATE;
        [XmlElement(ElementName = "MOREORLESS")]
        public string MOREORLESS;
        [XmlElement(ElementName = "Remark")]
        public string Remark;
        [XmlElement(ElementName = "SPECIFICATIONS")]
        public string SPECIFICATIONS;
        [XmlElement(ElementName = "pay_Amount")]
        public string pay_Amount;
        /// <summary>
        /// tax_1 and tax_zz_1 are separate elements from tax and tax_zz. Each is read on its own,
        /// and none overwrites another.
        /// </summary>
        [XmlElement(ElementName = "tax_1")]
        public string tax_1;
        [XmlElement(ElementName = "tax_zz_1")]
        public string tax_zz_1;
    }
}

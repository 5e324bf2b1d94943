/*
 * Defines a row model for the CH_FEE table that holds one fee line and names JKGID as its
 * bill-number field. Every value is a plain backing field behind a get/set property, with no
 * validation or side effects, so whatever a caller assigns is what is stored and serialized.
 * Persistence metadata comes from the ModelDB attributes and from two members: the constructor
 * fixes TableName, and GetBillNoFieldName returns the bill-number column name to the
 * ModelObjectBillBody base. Because [JsonObject] is used without arguments, Newtonsoft serializes
 * every public property, including those without ModelDB.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.Jiekuan
{
    /// <summary>
    /// [JsonObject] with no arguments keeps Newtonsoft's opt-out mode, so every public property
    /// below, attributed or not, is written to and read from JSON.
    /// </summary>
    [JsonObject]
    public class Jiekuan2Bodymb : ModelObjectBillBody
    {
        /// <summary>
        /// String fields start as string.Empty rather than null, so a newly built row reads back
        /// empty text for any value never assigned.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// GID is the only member here marked IsPrimary with PrimaryKeyFixup; the class itself
        /// never assigns it a value.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKeyFixup, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// GetBillNoFieldName returns the literal "JKGID", so this property and that string must be
        /// renamed together to keep naming the same column.
        /// </summary>
        private string _JKGID = string.Empty;
        [ModelDB]
        public string JKGID
        {
            get { return _JKGID; }
            set { _JKGID = value; }
        }

        private string _BXGID = string.Empty;
        [ModelDB]
        public string BXGID
        {
            get { return _BXGID; }
            set { _BXGID = value; }
        }

        private string _FEETYPE = string.Empty;
        [ModelDB]
        public string FEETYPE
        {
            get { return _FEETYPE; }
            set { _FEETYPE = value; }
        }

        /// <summary>
        /// Unlike FEETYPE, this property has no ModelDB attribute, yet it is still serialized to
        /// JSON because of the opt-out JsonObject mode.
        /// </summary>
        private string _FEETYPE_REF = string.Empty;
        public string FEETYPE_REF
        {
            get { return _FEETYPE_REF; }
            set { _FEETYPE_REF = value; }
        }


        private string _FEESTATUS = string.Empty;
        [ModelDB]
        public string FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }


        /// <summary>
        /// Like FEETYPE_REF, this companion of FEESTATUS carries no ModelDB attribute.
        /// </summary>
        private string _FEESTATUS_REF = string.Empty;
        public string FEESTATUS_REF
        {
            get { return _FEESTATUS_REF; }
            set { _FEESTATUS_REF = value; }
        }


        private string _SALESNO = string.Empty;
        [ModelDB]
        public string SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        private string _FEENAME = string.Empty;
        [ModelDB]
        public string FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }

        private string _CURRENCY = string.Empty;
        [ModelDB]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        private decimal _AMOUNT = 0;
        [ModelDB]
        public decimal AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _MODIFIEDUSER = string.Empty;
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        /// <summary>
        /// The modification time is held as a string, so no date parsing or format checking happens
        /// in this class.
        /// </summary>
        private string _MODIFIEDTIME = string.Empty;
        [ModelDB]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        private string _Remark = string.Empty;
        [ModelDB]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        private string _REASON = string.Empty;
        [ModelDB]
        public string REASON
        {
            get { return _REASON; }
            set { _REASON = value; }
        }

        private decimal _UNITPRICE = 0;
        [ModelDB]
        public decimal UNITPRICE
        {
            get { return _UNITPRICE; }
            set { _UNITPRICE = value; }
        }

        /// <summary>
        /// QUANTITY starts at 1, as does EXCHANGERATE below, while every other decimal field starts
        /// at 0; a row built without setting them carries 1 for both.
        /// </summary>
        private decimal _QUANTITY = 1;
        [ModelDB]
        public decimal QUANTITY
        {
            get { return _QUANTITY; }
            set { _QUANTITY = value; }
        }

        private decimal _EXCHANGERATE = 1;
        [ModelDB]
        public decimal EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        private decimal _COMMISSIONRATE = 0;
        [ModelDB]
        public decimal COMMISSIONRATE
        {
            get { return _COMMISSIONRATE; }
            set { _COMMISSIONRATE = value; }
        }

        /// <summary>
        /// SETTLEMENT has no ModelDB attribute, in contrast with ORDERSETTLEMENT and
        /// ORDERINVSETTLEMENT further down, which do.
        /// </summary>
        private decimal _SETTLEMENT = 0;
        public decimal SETTLEMENT
        {
            get { return _SETTLEMENT; }
            set { _SETTLEMENT = value; }
        }

        private decimal _INVOICE = 0;
        [ModelDB]
        public decimal INVOICE
        {
            get { return _INVOICE; }
            set { _INVOICE = value; }
        }

        private decimal _ORDERAMOUNT = 0;
        [ModelDB]
        public decimal ORDERAMOUNT
        {
            get { return _ORDERAMOUNT; }
            set { _ORDERAMOUNT = value; }
        }

        private decimal _ORDERINVOICE = 0;
        [ModelDB]
        public decimal ORDERINVOICE
        {
            get { return _ORDERINVOICE; }
            set { _ORDERINVOICE = value; }
        }

        private decimal _SORT = 0;
        [ModelDB]
        public decimal SORT
        {
            get { return _SORT; }
            set { _SORT = value; }
        }

        private decimal _AUDITSTATUS = 0;
        [ModelDB]
        public decimal AUDITSTATUS
        {
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }

        private decimal _LINENUM = 0;
        [ModelDB]
        public decimal LINENUM
        {
            get { return _LINENUM; }
            set { _LINENUM = value; }
        }

        private decimal _TAXRATE = 0;
        [ModelDB]
        public decimal TAXRATE
        {
            get { return _TAXRATE; }
            set { _TAXRATE = value; }
        }

        private decimal _NOTAXAMOUNT = 0;
        [ModelDB]
        public decimal NOTAXAMOUNT
        {
            get { return _NOTAXAMOUNT; }
            set { _NOTAXAMOUNT = value; }
        }

        private decimal _ACCTAXRATE = 0;
        /// <summary>
        /// 税制
        /// </summary> 
        [ModelDB]
        public decimal ACCTAXRATE
        {
            get { return _ACCTAXRATE; }
            set { _ACCTAXRATE = value; }
        }

        private decimal _TAX = 0;
        /// <summary>
        /// 应税金额
        /// </summary>
        [ModelDB]
        public decimal TAX
        {
            get { return _TAX; }
            set { _TAX = value; }
        }

        private decimal _ORDERSETTLEMENT = 0;
        /// <summary>
        /// 导入时Settlement
        /// </summary> 
        [ModelDB]
        public decimal ORDERSETTLEMENT
        {
            get { return _ORDERSETTLEMENT; }
            set { _ORDERSETTLEMENT = value; }
        }

        private decimal _TAXUNITPRICE = 0;
        [ModelDB]
        public decimal TAXUNITPRICE
        {
            get { return _TAXUNITPRICE; }
            set { _TAXUNITPRICE = value; }
        }

        private decimal _ORDERINVSETTLEMENT = 0;
        /// <summary>
        /// 导入时发票Settlement
        /// </summary>
        [ModelDB]
        public decimal ORDERINVSETTLEMENT
        {
            get { return _ORDERINVSETTLEMENT; }
            set { _ORDERINVSETTLEMENT = value; }
        }

        /// <summary>
        /// Setting TableName in the constructor means every instance already names CH_FEE before
        /// any caller touches it.
        /// </summary>
        public Jiekuan2Bodymb()
        {
            TableName = "CH_FEE";
        }
        /// <summary>
        /// Returns the column name JKGID, matching the JKGID property, for the ModelObjectBillBody
        /// base to use as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "JKGID";
        }
    }
}

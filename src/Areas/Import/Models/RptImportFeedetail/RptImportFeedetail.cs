/*
 * A plain property bag, with no logic, holding contract, shipping, fee, amount and voucher fields.
 * It is marked for Newtonsoft.Json object serialization and inherits from ModelObjectBillHead, so
 * outside code sets and reads every value.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Import.Models.RptImportFeedetail
{
     [JsonObject]
    public class RptImportFeedetail: ModelObjectBillHead
    {
        /// <summary>
        /// This attribute marks GId as primary and gives it the sel operation type; no other
        /// property in the class sets IsPrimary.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.sel, IsPrimary = true)]
        public string GId { get; set; }
        public string ContractNo { get; set; }
        public string HTH { get; set; }
        public string seller { get; set; }
        public string buyer { get; set; }
        public string Billno { get; set; }
        public string Vessel { get; set; }
        public string Voyage { get; set; }
        public string Sailingdate { get; set; }
        public string ArrivalDate { get; set; }
        public string ContainerNo { get; set; }
        public string SealNo { get; set; }
        public string creattime { get; set; }
        public string FeeType_Ref { get; set; }
        public string FeeStatus_Ref { get; set; }
        public string FeeStatus { get; set; }
        public string FeeName_Ref { get; set; }
        public string FeeDescription { get; set; }
        public string CustomerName_Ref { get; set; }
        public string Unit { get; set; }
        public string Currency { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// UnitPrice and Quantity are the only decimal properties, so they read 0 rather than null
        /// when never set.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// The amounts, exchange rate and dates are strings, so this class does no arithmetic or
        /// parsing on them; callers convert them.
        /// </summary>
        public string Amount_YS { get; set; }
        public string Amount_YF { get; set; }
        public string Amount_RMBYS { get; set; }
        public string Amount_RMBYF { get; set; }
        public string ExChangerate { get; set; }
        public string EnterDate { get; set; }
        public string dotype { get; set; }
        /// <summary>
        /// remain and REMAIN are separate properties because C# names are case-sensitive; setting
        /// one leaves the other unchanged.
        /// </summary>
        public string remain { get; set; }
        public string CreateUser { get; set; }
        public string AC_AD { get; set; }
        public string CR_DR { get; set; }
        /// <summary>
        /// ACCDATE, ISVOU and VOUCHERNO carry a bare ModelDB attribute, unlike VOUNO and the other
        /// plain properties.
        /// </summary>
        [ModelDB]
        public string ACCDATE { get; set; }
        [ModelDB]
        public string ISVOU { get; set; }
        [ModelDB]
        public string VOUCHERNO { get; set; }
        public string VOUNO { get; set; }
        public string AUDITOPERATOR { get; set; }
        public string AUDITDATE { get; set; }
        public string SETTLEMENT_ys { get; set; }
        public string SETTLEMENT_yf { get; set; }
        public string REMAIN { get; set; }
        public string CARGONAME { get; set; }
        public string COMPANY { get; set; }
        public string OP { get; set; }
        public string DEBITNO { get; set; }
        public string INV { get; set; }
    }

}

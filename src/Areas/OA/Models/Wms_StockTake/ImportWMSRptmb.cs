/*
 * Extends the stock-take summary row with more string columns for an import report, so one
 * serialized object carries the inherited stock-take fields and these extras together.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.Wms_StockTake
{
    [JsonObject]
    public class ImportWMSRptmb : Wms_StockTakemb
    {

        /// <summary>
        /// These auto-properties start as null and none carries a ModelDB attribute. All are
        /// public, so Json.NET writes each one, nulls included, after the inherited properties.
        /// </summary>
        public string  COUNTRY{get;set;}
        public string  FACTORYNO{get;set;}
        public string  CONTAINERNO{get;set;}
        public string COSTPRICE { get; set; }
        public string STOCKCOST { get; set; }
        public string WMSINCOST { get; set; }
        public string Productiondate_min { get; set; }
        public string Productiondate_max { get; set; }
        public string ExpirationDate { get; set; }
        public string  StoreDays{get;set;}
        public string  CargoDays{get;set;}
        public string  SALEINFO{get;set;}
        public string CargoType { get; set; }
        public string PAYCOMPANY { get; set; }
        public string remark_6 { get; set; }
        public string Inspection_Storage { get; set; }
        public string Unsealdate { get; set; }
    }
}

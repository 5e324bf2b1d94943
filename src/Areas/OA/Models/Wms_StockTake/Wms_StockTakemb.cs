/*
 * Describes one stock-take summary row as public string auto-properties, all of which Json.NET
 * serializes because of the [JsonObject] attribute. Unlike the detail model's empty-string fields,
 * each property here starts as null and is written as null until set.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.Wms_StockTake
{
    [JsonObject]
    public class Wms_StockTakemb : ModelObjectBillHead
    {
        /// <summary>
        /// GID is the only property with a ModelDB attribute, marked primary and ReadOnly.
        /// ImportWMSRptmb inherits it, so a change here affects both classes.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly, IsPrimary = true)]
        public string  GID{get;set;}
        public string  WMSDATE{get;set;}
        public string  CUSTOMERNAME{get;set;}
        public string  MBLNO{get;set;}
        public string  CUSTNO{get;set;}
        public string  STORAGENAME{get;set;}
        public string  GOODSNAME{get;set;}
        public string  GOODSMODEL{get;set;}
        public string  hj_GOODSRKSL{get;set;}
        public string  hj_GOODSPFSL_OUT{get;set;}
        public string  hj_GOODSSTOCK{get;set;}
        public string  hj_GOODSPACK{get;set;}
        public string  hj_GOODSPACKPFSL{get;set;}
        public string  hj_GOODSPACKSTOCK{get;set;}
        public string  ASSOCIATEDNO{get;set;}
        public string  CONTRACTNO{get;set;}
        public string  CHARGEUNIT{get;set;}
        public string  CUSTOMNO{get;set;}
        public string  GOODSGRADE{get;set;}
        public string  GOODSSLICE{get;set;}
        public string  GOODSSTANDARD{get;set;}
        public string  REMARK{get;set;}
        public string  hj_GOODSPACKACTUAL{get;set;}
        public string  hj_GOODSRKSLACTUAL{get;set;}
        public string  COMPANYNAME{get;set;}
    }
}

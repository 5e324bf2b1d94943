/*
 * Row model for the bulk transport report. Its properties mirror the columns the report query
 * selects, and [JsonObject] lets Newtonsoft.Json serialise it. It builds on ModelObjectBillHead.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.RptMng.Models
{
    /// <summary>
    /// ExpDate is a string because the query returns both expiry dates already joined as dd/mm/yyyy
    /// ~ dd/mm/yyyy text. The numeric columns are decimals, matching the NUMERIC(18,2) casts in the
    /// query.
    /// </summary>
    [JsonObject]
    public class MsRptBulkTrans : ModelObjectBillHead
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public string TruckNo { get; set; }


        /// <summary>
        /// 到期日期
        /// </summary>
        public string ExpDate { get; set; }


        /// <summary>
        /// 实际里程
        /// </summary>  
        public decimal RealMil { get; set; }

        /// <summary>
        /// 超载里程
        /// </summary>  
        public decimal OverLoadMil { get; set; }

        /// <summary>
        /// 空驶里程
        /// </summary>  
        public decimal NoLoadMil { get; set; }

        /// <summary>
        /// 进仓次数
        /// </summary>  
        public decimal LoadCount { get; set; }

        /// <summary>
        /// 出仓次数
        /// </summary>  
        public decimal UnLoadCount { get; set; }

        /// <summary>
        /// 吨位
        /// </summary>  
        public decimal Weight { get; set; }

        /// <summary>
        /// 吨公里
        /// </summary>  
        public decimal TonMil { get; set; }

        /// <summary>
        /// 额定油耗
        /// </summary>  
        public decimal RatedFuel { get; set; }


        /// <summary>
        /// 加油量
        /// </summary>  
        public decimal FuelQty { get; set; }


        /// <summary>
        /// 运价
        /// </summary>  
        public decimal TransTotal { get; set; }

        /// <summary>
        /// GId
        /// </summary>  
        public string GId { get; set; }


    }
}

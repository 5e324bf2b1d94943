namespace CalbeRo.Areas.TruckMng.Models.WlBsCard
{
    /// <summary>
    /// 备件计划单据命令头 WlPcHeadRef_TruckVoy 车货匹配信息
    /// </summary>
    public class WlPcHeadRefTruckVoyInfo
    {
        /// <summary>
        /// 车货匹配单据ID
        /// </summary>
        public string VOID { get; set; }
        /// <summary>
        /// 航次
        /// </summary>
        public string VESSELVOYNO { get; set; }
    }
}

namespace CalbeRo.Areas.TruckMng.Models.WlBsCard
{
    /// <summary>
    /// 备件计划单据命令头 WlPcHeadRef_TruckClient 车货匹配货主信息
    /// </summary>
    public class WlPcHeadRefTruckClient
    {
        /// <summary>
        /// 货主名称
        /// </summary>
        public string CODENAME { get; set; }
        /// <summary>
        /// 货主名称简称
        /// </summary>
        public string SHORTNAME { get; set; }
    }
}

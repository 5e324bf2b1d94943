namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk
{
    /// <summary>
    /// Lookup row for choosing a truck; CodeAndName joins the plate number and spec for display.
    /// </summary>
    public class ValreRelTyreCkRefValreRelTruck
    {
        /// <summary>
        /// 车牌号
        /// </summary>
        public string TruckNo { get; set; }
        /// <summary>
        /// 车辆规格
        /// </summary>
        public string TruckSpec { get; set; }
        /// <summary>
        /// 车牌号和规格拼接
        /// </summary>
        public string CodeAndName { get; set; }
    }
}

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk
{
    /// <summary>
    /// Lookup row for choosing a spare part; its CargoNo fills CargoNo on the inspection bill.
    /// </summary>
    public class ValreRelTyreCkRefMsJhSparepart
    {
        /// <summary>
        /// 备件编码
        /// </summary>
        public string SparepartNo { get; set; }
        /// <summary>
        /// 资产编码
        /// </summary>
        public string CargoNo { get; set; }
        /// <summary>
        /// 备件编码和名称拼接
        /// </summary>
        public string CodeAndName { get; set; }
    }
}

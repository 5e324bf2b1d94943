namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk
{
    /// <summary>
    /// Lookup row for choosing a company on an inspection bill; it is not mapped to a table.
    /// </summary>
    public class ValreRelTyreCkRefMsTruckOrg
    {
        /// <summary>
        /// 公司代码
        /// </summary>
        public string OrgCode { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// 公司代码和名称拼接
        /// </summary>
        public string CodeAndName { get; set; }
    }
}

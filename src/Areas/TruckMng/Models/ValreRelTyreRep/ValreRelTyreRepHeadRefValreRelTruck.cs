namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreRep
{
    /// <summary>
    /// 轮胎翻新单的车号下拉数据（与轮胎档案的车号数据相同）
    /// </summary>
    public class ValreRelTyreRepHeadRefValreRelTruck : CalbeRo.Areas.TruckMng.Models.ValreRelTyre.ValreRelTyreRefValreRelTruck
    {
    }
}

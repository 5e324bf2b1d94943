/*
 * Holds the same three auto-properties as MsMlieageRefValreRelTruck, declared again in the
 * ValreRelTyre namespace, with no attributes or base class and null defaults.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyre
{
    /// <summary>
    /// 业务对象
    /// </summary>
    public class ValreRelTyreRefValreRelTruck
    {
        public string TruckNo
        {
            get;
            set;
        }
        public string TruckSpec
        {
            get;
            set;
        }
        public string CodeAndName
        {
            get;
            set;
        }
    }
}

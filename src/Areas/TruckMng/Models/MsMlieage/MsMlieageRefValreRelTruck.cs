/*
 * Plain holder for a truck number, truck spec and combined code-and-name text; its auto-properties
 * start as null and nothing ties it to a table.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.MsMlieage
{
    /// <summary>
    /// 业务对象
    /// </summary>
    public class MsMlieageRefValreRelTruck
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

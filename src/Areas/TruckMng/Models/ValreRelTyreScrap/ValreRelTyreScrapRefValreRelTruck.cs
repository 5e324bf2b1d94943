/*
 * Holds a truck number, its spec and a CodeAndName text as three plain string properties with no
 * base class or ModelDB attributes. CodeAndName is set separately rather than built from TruckNo.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreScrap
{
    /// <summary>
    /// ValreRelTyreScrapRefValreRelTruck 的摘要说明
    /// </summary>
    public class ValreRelTyreScrapRefValreRelTruck
    {
        /// <summary>
        /// Fields start as null, not as empty strings.
        /// </summary>
        private string _truckNo;
        private string _truckSpec;
        private string _codeAndName;

        public string TruckNo
        {
            set { _truckNo = value; }
            get { return _truckNo; }
        }
        public string TruckSpec
        {
            set { _truckSpec = value; }
            get { return _truckSpec; }
        }
        public string CodeAndName
        {
            set { _codeAndName = value; }
            get { return _codeAndName; }
        }
    }
}

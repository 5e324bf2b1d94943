/*
 * Holds OrgCode, OrgName and CodeAndName as three plain string properties with no base class,
 * table name or ModelDB attributes. The setters store values as given, and CodeAndName is never
 * built from the other two.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreScrap
{
    /// <summary>
    /// ValreRelTyreScrapRefMsTruckOrg 的摘要说明
    /// </summary>
    public class ValreRelTyreScrapRefMsTruckOrg
    {
        private string _orgCode;
        private string _orgName;
        private string _codeAndName;

        public string OrgCode
        {
            set { _orgCode = value; }
            get { return _orgCode; }
        }
        public string OrgName
        {
            set { _orgName = value; }
            get { return _orgName; }
        }
        public string CodeAndName
        {
            set { _codeAndName = value; }
            get { return _codeAndName; }
        }
    }
}

/*
 * Holds two text values, OBJNAME and OBJNUM, on a bill-head base; it sets no table name and tags
 * no property with ModelDB.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.RptCwGLDetailColumnChart
{
	[JsonObject]
    public class RptCwGLDetailColumnChart : ModelObjectBillHead
    {
        
        private string _OBJNAME = "";
		public string OBJNAME { set { _OBJNAME = value; } get { return _OBJNAME; } }

        private string _OBJNUM = "";
        public string OBJNUM { set { _OBJNUM = value; } get { return _OBJNUM; } }
        
	}
}

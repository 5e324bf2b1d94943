/*
 * Describes one month entry with a display name, a month number and a field name. It has no base
 * class and no ModelDB tags, so it is only a plain holder that Json.NET can serialize. MONTHNO
 * starts at 0 and the strings start empty until they are assigned.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.RptCwGLDetailColumnCompare
{
   [JsonObject]
   public class MonthDataSet
    {
       private string _MONTHNAME = string.Empty;
       public string MONTHNAME
       {
           get { return this._MONTHNAME; }
           set { this._MONTHNAME = value; }
       }

       private int _MONTHNO = 0;
       public int MONTHNO
       {
           get { return this._MONTHNO; }
           set { this._MONTHNO = value; }
       }

       private string _MONTHFIELDNAME = string.Empty;
       public string MONTHFIELDNAME
       {
           get { return this._MONTHFIELDNAME; }
           set { this._MONTHFIELDNAME = value; }
       }

    }
}

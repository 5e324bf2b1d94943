/*
 * Pairs an auditor id with a name as a bill body with no attributes, an empty TableName and an
 * empty bill-number field name.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.CommMng.Models
{
     [JsonObject]
    [Serializable]
    public class Auditormb : ModelObjectBillBody
    {
         /// <summary>
         /// Backing field for GID.
         /// </summary>
         private string _AUDITORID = string.Empty;
         private string _NAME = string.Empty;
         public Auditormb()
         {
             // The table name is set to an empty string.
             this.TableName = "";
         }

         public string GID
         {
             get
             {
                 return _AUDITORID;
             }
             set
             {
                 _AUDITORID = value;
             }
         }

         public string NAME
         {
             get
             {
                 return _NAME;
             }
             set
             {
                 _NAME = value;
             }
         }
         /// <summary>
         /// Returns an empty string rather than naming any field.
         /// </summary>
         public override string GetBillNoFieldName()
         {
             return "";
         }
    }
}

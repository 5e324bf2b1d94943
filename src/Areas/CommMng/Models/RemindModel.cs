/*
 * Pairs a reminder name with its SQL text as a JSON-serializable object; both start as empty
 * strings.
 */
using System.Web;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObjectAttribute]
    public class RemindModel
    {
	    #region public propertys
        private string _remindname = string.Empty;		
        public string RemindName
        {
            get { return _remindname;}
            set { _remindname = value;}
        }
        /// <summary>
        /// The SQL is kept as raw text; nothing here checks or runs it.
        /// </summary>
        private string _remindsql = string.Empty;		
        public string RemindSql
        {
            get { return _remindsql;}
            set { _remindsql = value;}
        }
	    #endregion
	}
    
}

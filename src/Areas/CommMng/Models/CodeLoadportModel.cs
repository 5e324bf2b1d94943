/*
 * Carries one port code row as JSON-serializable properties: id, port, Chinese name, EDI code and
 * a combined label. All of them start as empty strings.
 */
using System.Web;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 码头代码数据库实体类
    /// </summary>	
    [JsonObject]
    public class CodeLoadportModel
    {
	    #region public propertys
        private string _portid = "";		
        public string PORTID
        {
            get { return _portid;}
            set { _portid = value;}
        }
        private string _port = "";		
        public string PORT
        {
            get { return _port;}
            set { _port = value;}
        }
        private string _cname = "";		
        public string CNAME
        {
            get { return _cname;}
            set { _cname = value;}
        }
        private string _edicode = "";		
        public string EDICODE
        {
            get { return _edicode;}
            set { _edicode = value;}
        }
        /// <summary>
        /// CodeAndName is a stored field of its own, not built from PORT or CNAME, so it stays
        /// empty unless a caller fills it.
        /// </summary>
        private string _CodeAndName = "";
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
	    #endregion
	}
}

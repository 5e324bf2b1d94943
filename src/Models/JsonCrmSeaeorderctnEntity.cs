/*
 * Holds five values behind positional properties: _CTN_ID, _CTNALL, the integer _CTNNUM, _REMARK
 * and _ORDNO map to CrmSeaeorderctn1 to CrmSeaeorderctn5 in that order. A serialised object
 * therefore carries numbered keys rather than the field names. Strings start null and the count
 * starts at zero.
 */
using System.Data.SqlClient;
using System.Security.Cryptography;
using CalbeRo;
namespace CalbeRo.Models
{
    public class JsonCrmSeaeorderctnEntity
    {
		private string _CTN_ID;
		public string CrmSeaeorderctn1
        {
            set { _CTN_ID=value; }
		    get{return _CTN_ID;}
        }
        private string _CTNALL;
        public string CrmSeaeorderctn2
        {
            set { _CTNALL=value; }
		    get{return _CTNALL;}
        }
        private int _CTNNUM;
        public int CrmSeaeorderctn3
        {
            set { _CTNNUM=value; }
		    get{return _CTNNUM;}
        }
        private string _REMARK;
        public string CrmSeaeorderctn4
        {
            set { _REMARK=value; }
		    get{return _REMARK;}
        }
        private string _ORDNO;
        public string CrmSeaeorderctn5
        {
            set { _ORDNO=value; }
            get { return _ORDNO; }
        }

		
    }

}

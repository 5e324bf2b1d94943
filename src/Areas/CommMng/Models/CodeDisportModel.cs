/*
 * Holds one port entry as eleven string properties over private fields, each initialised to "", so
 * every property reads as empty rather than null until it is set. There is no base class, no
 * validation and no logic. Json.NET writes every public property under its own name.
 */
using Newtonsoft.Json;
using System.Web;

namespace CalbeRo.Areas.CommMng.Models
{
    // 港口
    [JsonObject]
    public class CodeDisportModel
    {
        // 港口
        public string PORTID
        {
            get
            {
                return _portid;
            }

            set
            {
                _portid = value;
            }
        }

        // 港口
        public string PORT
        {
            get
            {
                return _port;
            }

            set
            {
                _port = value;
            }
        }

        // 中文港口名
        public string CNAME
        {
            get
            {
                return _cname;
            }

            set
            {
                _cname = value;
            }
        }

        // 国家
        public string COUNTRY
        {
            get
            {
                return _country;
            }

            set
            {
                _country = value;
            }
        }

        // 洲
        public string CHAU
        {
            get
            {
                return _chau;
            }

            set
            {
                _chau = value;
            }
        }

        // 含义
        public string EXPLAIN
        {
            get
            {
                return _explain;
            }

            set
            {
                _explain = value;
            }
        }

        // 类型：O起运地；P目的地；B起运或目的地
        public string PORTTYPE
        {
            get
            {
                return _porttype;
            }

            // The setter accepts any string; the O/P/B letters in the comment above are not
            // checked, so a value such as "X" is stored as it is.
            set
            {
                _porttype = value;
            }
        }

        // 国家ID
        public string COUNTRYID
        {
            get
            {
                return _countryid;
            }

            // COUNTRYID and COUNTRY are stored separately, and setting one does not change the
            // other.
            set
            {
                _countryid = value;
            }
        }

        // 线路
        public string LANEGID
        {
            get
            {
                return _lanegid;
            }

            set
            {
                _lanegid = value;
            }
        }

        // edi代码
        public string EDICODE
        {
            get
            {
                return _edicode;
            }

            set
            {
                _edicode = value;
            }
        }

        // edi联动代码+名称
        public string CodeAndName
        {
            get
            {
                return _CodeAndName;
            }

            // CodeAndName is set on its own and is not built from EDICODE and a name, so changing
            // EDICODE leaves it stale. Because of its mixed case, it is also the one JSON key here
            // not written in capitals.
            set
            {
                _CodeAndName = value;
            }
        }

        // 港口
        private string _portid = "";

        // 港口
        private string _port = "";

        // 中文港口名
        private string _cname = "";

        // 国家
        private string _country = "";

        // 洲
        private string _chau = "";

        // 含义
        private string _explain = "";

        // 类型：O起运地；P目的地；B起运或目的地
        private string _porttype = "";

        // 国家ID
        private string _countryid = "";

        // 线路
        private string _lanegid = "";

        // edi代码
        private string _edicode = "";

        // edi联动代码+名称
        private string _CodeAndName = "";
    }
}

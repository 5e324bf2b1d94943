/*
 * Plain JSON-serializable holder for one vessel record. Every property only reads or writes its
 * own backing field, so values are stored exactly as assigned, with no trimming or validation.
 */
namespace CalbeRo.Areas.CommMng.Models
{
    using Newtonsoft.Json;

    [JsonObject]
    public class VesselModel
    {
        /// <summary>
        /// All backing fields start as empty strings, so a new instance serializes empty text
        /// rather than null until a setter is given null.
        /// </summary>
        private string _vsid = string.Empty;
        private string _vessel = string.Empty;
        private string _cname = string.Empty;
        private string _edicode = string.Empty;

        private string _codeAndName = string.Empty;
        

        /// <summary>
        /// 船舶ID
        /// </summary>
        public string VSID
        {
            get { return _vsid; }
            set { _vsid = value; }
        }


        /// <summary>
        /// 英文船名
        /// </summary>
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        /// <summary>
        /// 中文船名
        /// </summary>
        public string CNAME
        {
            get { return _cname; }
            set { _cname = value; }
        }
        /// <summary>
        /// 编码 名称
        /// </summary>
        public string CodeAndName
        {
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }

        /// <summary>
        /// EDI
        /// </summary>
        public string EDICODE
        {
            get { return _edicode; }
            set { _edicode = value; }
        }


    }
}

/*
 * Holds one record of seven text values in a plain class that Json.NET serializes through its
 * public properties, each property reading and writing its own private field with no checks or
 * conversion.
 */
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// 包干计费模板（尺数量）
    /// </summary>
    [JsonObject]
    public class FeeDefaultUnitmb
    {
        /// <summary>
        /// 作业标准
        /// </summary>
        private string _oplb;
        /// <summary>
        /// With no JsonProperty attribute, the JSON key is the property name as written, here OPLB.
        /// </summary>
        public string OPLB
        {
            get { return _oplb; }
            set { _oplb = value; }
        }

        /// <summary>
        /// 总毛重
        /// </summary>
        private string _kgs;
        /// <summary>
        /// Weights are kept as text, so callers must parse them before doing arithmetic; an unset
        /// value stays null.
        /// </summary>
        public string KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        /// <summary>
        /// 总净重
        /// </summary>
        private string _weight;
        public string WEIGHT
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// TEU
        /// </summary>
        private string _teu;
        public string TEU
        {
            get { return _teu; }
            set { _teu = value; }
        }

        /// <summary>
        /// 总件数
        /// </summary>
        private string _ctnall;
        public string CTNALL
        {
            get { return _ctnall; }
            set { _ctnall = value; }
        }

        /// <summary>
        /// 尺寸  20GP,40GP,45GP,20TP
        /// </summary>
        private string _feetype;
        /// <summary>
        /// The setter accepts any string; the sizes listed above are not enforced here.
        /// </summary>
        public string FEETYPE
        {
            get { return _feetype; }
            set { _feetype = value; }
        }

        /// <summary>
        /// 尺寸数量
        /// </summary>
        private string _ctnnum;
        /// <summary>
        /// Like CTNALL, this count is a string and must be parsed by the caller.
        /// </summary>
        public string CTNNUM
        {
            get { return _ctnnum; }
            set { _ctnnum = value; }
        }
    }
}

/*
 * Holds one record's fields as mutable properties for Newtonsoft.Json serialization. Every string
 * starts empty and CTNWEIGHT starts at zero, so a property that is never set serializes as an
 * empty string or 0 rather than null.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.EntityDA;
namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 箱类型对象
    /// </summary>
    [JsonObject]
    public class CodeCtnModel
    {

        private string _ctnid = "";
        public string CTNID
        {
            get { return _ctnid; }
            set { _ctnid = value; }
        }
        private string _ctnsize = "";
        public string CTNSIZE
        {
            get { return _ctnsize; }
            set { _ctnsize = value; }
        }
        private string _ctntype = "";
        public string CTNTYPE
        {
            get { return _ctntype; }
            set { _ctntype = value; }
        }
        private string _ctn = "";
        public string CTN
        {
            get { return _ctn; }
            set { _ctn = value; }
        }
        private string _edicode = "";
        public string EDICODE
        {
            get { return _edicode; }
            set { _edicode = value; }
        }
        /// <summary>
        /// A decimal, unlike the other fields, so it serializes as a number rather than text.
        /// </summary>
        private decimal _ctnweight = 0;
        public decimal CTNWEIGHT
        {
            get { return _ctnweight; }
            set { _ctnweight = value; }
        }
        private string _eexplain = "";
        public string EEXPLAIN
        {
            get { return _eexplain; }
            set { _eexplain = value; }
        }
        private string _cexplain = "";
        public string CEXPLAIN
        {
            get { return _cexplain; }
            set { _cexplain = value; }
        }
    }
}

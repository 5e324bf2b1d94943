/*
 * Carries only a client's code, short name, full-name and combined code-and-name strings, each
 * starting empty. None has ModelDBAttribute, and the constructor only calls the
 * ModelObjectBillHead base without setting a table name.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsInfoClient
{
    [JsonObject()]
    public class MsInfoClentGroup:ModelObjectBillHead
    {
        //客户编码＋客户名称
        private string _PCORPNAME = "";
        private string _CODENAME = "";
        private string _SHORTNAME = "";
        private string _CodeAndName = "";
        /// <summary>
        /// 客户编码
        /// </summary>
        public string PCORPNAME
        {
            set { _PCORPNAME = value; }
            get { return _PCORPNAME; }
        }
        /// <summary>
        /// 客户代码
        /// </summary>
        public string CODENAME
        {
            set { _CODENAME = value; }
            get { return _CODENAME; }
        }
        /// <summary>
        /// 客户简称
        /// </summary>
        public string SHORTNAME
        {
            set { _SHORTNAME = value; }
            get { return _SHORTNAME; }
        }
        /// <summary>
        /// 客户代码＋客户简称
        /// </summary>
        public string CodeAndName
        {
            set { _CodeAndName = value; }
            get { return _CodeAndName; }
        }
        /// <summary>
        /// Sets no TableName, unlike MsClient.
        /// </summary>
        public MsInfoClentGroup() : base()
        { }
    }
}

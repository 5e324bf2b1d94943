/*
 * Returns the services from GetTCodeService as an XML list of options for a dropdown. Page_Load
 * reads mask and pos on the first request only. GetDoc then parses the text built by BuildXML, and
 * the result is written as text/xml. BuildXML reads strMark and iPos, so they must be set before
 * GetDoc runs.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Xml;
using System.Text;

using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 描述：SPLC服务
    /// </summary>
    public partial class TcodeServiceAdapter : Page
    {
        private string strMark;     //用于 转换 意图
        private string strPos;      //用于 转换 意图
        private int iPos = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

            // On a postback nothing is written, because the whole handler sits inside this check.
            if (!IsPostBack)
            {
                string url = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes int.Parse throw before any XML is written.
                    iPos = int.Parse(strPos);
                }

                XmlDocument xmlDoc = GetDoc();

                Response.ContentType = "text/xml";
                Response.Write(xmlDoc.OuterXml.ToString());
            }
        }

        /// <summary>
        /// 建立模糊匹配结果
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            StringBuilder sbFlow = new StringBuilder();
            sbFlow.Append("<?xml version=\"1.0\" ?>");
            sbFlow.AppendFormat("<complete{0}>", (iPos == 0) ? string.Empty : " add=\"true\"");//xml节点<complete>的声明，如果是有多个下拉框则用add="true"区别
            if (!string.IsNullOrEmpty(strMark))
            {
                //读取出数据
                T_ALL_DA da = new T_ALL_DA();
                DataSet SPLCdt = da.GetTCodeService(); 
                // A null DataSet leaves only the trailing empty option. Only the first table is
                // read.
                if (SPLCdt != null)
                {
                    foreach (DataRow flow in SPLCdt.Tables[0].Rows)
                    {
                        if (flow["SERVICE"].ToString().Trim() != "")
                        {
                            // The trimmed SERVICE value serves as both value and text. Rows are
                            // not de-duplicated, so repeated service names give repeated options.
                            sbFlow.AppendFormat("<option value=\"{0}\">{1}</option>", flow["SERVICE"].ToString().Trim(), flow["SERVICE"].ToString().Trim() );
                        }
                    }
                }
            }
            sbFlow.AppendFormat("<option value=\"{0}\">{1}</option>", "", "" );
            sbFlow.Append("</complete>");
            // Every & is turned into &amp; so LoadXml accepts service names that contain it; an
            // existing entity such as &lt; would also be turned into &amp;lt;.
            return sbFlow.ToString().Replace("&", "&amp;");
        }
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string ss = BuildXML();
            // If LoadXml throws, the empty catch leaves doc with no content, and Page_Load writes
            // an empty body.
            try
            {
                doc.LoadXml(ss);
            }
            catch (Exception)
            {
                
            }
            return doc;
        }
    }
}

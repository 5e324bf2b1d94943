/*
 * Returns a fixed list of four transport-type options as XML. Page_Load reads mask and pos on the
 * first request, GetDoc calls BuildXML and parses its result, and Page_Load writes the document as
 * text/xml. The options are constants, so no data source is queried.
 */
using System;
using System.Web;
using System.Xml;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
namespace CalbeRo.FeeCodes
{
    public partial class TRANTYPEAdapter : System.Web.UI.Page
    {
        private string strMark;
        private string strPos;
        private int iPos = 0;
        public string strBSNO = "";

        protected void Page_Load(object sender, EventArgs e)

        {
            if (!IsPostBack)
            {
               
                string s = Request.Url.ToString();
               
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes int.Parse throw before any output. A missing pos
                    // leaves iPos at 0, and the root then gets no add attribute.
                    iPos = int.Parse(strPos);
                }

                #region 绑定品名及代码
                XmlDocument docbind = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(docbind.OuterXml.ToString());
                #endregion
            }
        }

        #region 生成XML
        public string BuildXML()
        {
            StringBuilder sbXml = new StringBuilder();
            sbXml.Append("<?xml version=\"1.0\" ?>");// 写入版本控制信息
            // Any non-zero pos, for example pos=2, adds add="true" to the root element.
            sbXml.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");// 开始主节点

            // The four options appear only when mask is non-empty. Unlike the other option lists,
            // no trailing empty option is appended, so without mask the root element is empty.
            if (!string.IsNullOrEmpty(strMark))
            {
                 sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "海运", "海运");
                 sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "空运", "空运");
                 sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "陆运", "陆运");
                 sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "铁路", "铁路");
            }

            sbXml.Append("</complete>"); // 结尾节点
            return sbXml.ToString().Replace("&", "&amp;");
        }
        #endregion

        #region  强制转为XML
        /// <summary>
        /// 强制转为XML
        /// </summary>
        /// <returns>XmlDocument</returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string xml = BuildXML();
            try
            {
                // If parsing throws, the exception is swallowed and the empty document is
                // returned, so the response body is empty.
                doc.LoadXml(xml);
            }
            catch (Exception)
            {

            }
            return doc;
        }
        #endregion
    }
}

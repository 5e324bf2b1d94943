/*
 * Returns a fixed two-item XML option list. Page_Load reads mask and pos, then GetDoc builds the
 * XML string with BuildXML, parses it, and the page writes it as text/xml.
 */
using System;
using System.Linq;
using System.Xml;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public class PACKINGTYPEAdapter : Page
    {
        /// <summary>
        /// pos 0 keeps the root bare, and any other number adds add="true". A non-numeric pos makes
        /// int.Parse throw.
        /// </summary>
        private int iPos = 0;
        public string strBSNO = "";
        string strMark;
        string strPos;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string str = Request.Url.ToString();

                #region 获取页面显示内容
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    iPos = int.Parse(strPos);
                }
                #endregion

                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }

        /// <summary>
        /// 创建xml文档内容
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            StringBuilder strXML = new StringBuilder();

            strXML.Append(@"<?xml version=""1.0"" ?>");
            strXML.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : @" add=""true""");
            // The two fixed options appear only when mask is non-empty. No blank option is
            // appended here, so without mask the root element is empty.
            if (!string.IsNullOrEmpty(strMark))
            {
                strXML.AppendFormat(@"<option value=""{0}"">{1}</option>", "内装", "内装");
                strXML.AppendFormat(@"<option value=""{0}"">{1}</option>", "门到门", "门到门");
            }

            strXML.Append("</complete>");
            // Ampersands are escaped for LoadXml; the fixed values contain none.
            return strXML.ToString().Replace("&", "&amp;");
        }
        /// <summary>
        /// 输出XML内容
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string str = BuildXML();
            try
            {
                // A parse failure is swallowed, and the empty document yields an empty response
                // body.
                doc.LoadXml(str);
            }
            catch (Exception)
            {
            }
            return doc;
        }

    }
}

/*
 * Reads invoice print settings from an XML template file into a list of name/value entities
 * through one shared manager instance. GetConfigInfo picks the work by template type and asks
 * GetXmlConfigObj for the invoice section of Templates/Templates.xml, which is found relative to
 * the current request path; each child element of that section becomes one entity. A live
 * HttpContext is required because the file location comes from the request.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Xml;
using CalbeRo.Models;

namespace CalbeRo.TemplateManger
{
    /// <summary>
    /// 模板管理类(单例模式实现)
    /// </summary>
    public class TemplateManager
    {
        private TemplateManager() { }

        /// <summary>
        /// Created once when the type is initialized, so every Instance() call returns this same
        /// object.
        /// </summary>
        private static TemplateManager configManager = new TemplateManager();

        public static TemplateManager Instance()
        {
            return configManager;
        }

        public Object GetConfigInfo(TemplateType tempConfigType)
        {
            Object result = null;//返回结果值
            // Only INVOICECONFIG is handled; any other type falls through and returns null.
            switch (tempConfigType)
            {
                case TemplateType.INVOICECONFIG://获取发票打印信息
                    IList<InvoiceConfigEntity> ltInvoiceConfig = new List<InvoiceConfigEntity>();
                    XmlNode node = GetXmlConfigObj("Templates/Templates.xml", "invoice");
                    int intCount = 0;
                    // When the section is not found, node is null and the loop throws on
                    // node.ChildNodes instead of returning an empty list.
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        InvoiceConfigEntity c = new InvoiceConfigEntity();
                        c.ItemName = node.ChildNodes[i].Name;
                        c.ItemValue = node.ChildNodes[i].InnerText;
                        ltInvoiceConfig.Add(c);
                        intCount++;
                    }
                    if (intCount > 0)
                    {
                        result = ltInvoiceConfig;
                    }
                    else
                    {
                        result = ltInvoiceConfig;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取Xml配置对象的节点
        /// </summary>
        /// <returns></returns>
        private XmlNode GetXmlConfigObj(string tempXmlUrl, string tempNodeName)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode result = null;
            string strPre = HttpContext.Current.Request.Path;
            // Keeps the path up to and including its second-to-last slash: for
            // /app/Invoice/Print.aspx the last slash leaves /app/Invoice, whose own last slash is
            // at index 4, so the prefix is /app/ and the file maps to
            // /app/Templates/Templates.xml.
            string strFileArr = HttpContext.Current.Server.MapPath(strPre.Substring(0, strPre.Substring(0, strPre.LastIndexOf("/")).LastIndexOf("/") + 1) + tempXmlUrl);
            try
            {
                doc.Load(strFileArr);
                // ChildNodes[1] is the second top-level node, which is the root element when the
                // file opens with an XML declaration; names are trimmed and lowercased before
                // comparing, so tempNodeName must be lowercase, and the last matching child wins.
                for (int i = 0; i < doc.ChildNodes[1].ChildNodes.Count; i++)
                {
                    if (doc.ChildNodes[1].ChildNodes[i].Name.Trim().ToLower().Equals(tempNodeName))
                    {
                        result = doc.ChildNodes[1].ChildNodes[i];
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}

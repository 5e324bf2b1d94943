/*
 * Reads invoice settings from an XML file under the web application's root through one shared
 * instance. GetConfigInfo picks the section by ConfigType and turns each child element of the
 * invoice section, located by GetXmlConfigObj, into a name/value entity.
 */
using CalbeRo.Models;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Web;
namespace CalbeRo.ConfigManager
{
    /*-
     * 功能：配置管理器（读取发票配置）
     */
    public class ConfigManager
    {
        /// <summary>
        /// Created once when the class is initialized; the private constructor leaves Instance as
        /// the only way to obtain it.
        /// </summary>
        static ConfigManager configManager = new ConfigManager();
        private ConfigManager() { }
        /*-
         * 功能：获取配置管理器
         * 
         * @return
         */
        public static ConfigManager Instance()
        {
            return configManager;
        }

        /*-
         * 功能：获取配置信息
         * 
         * @param tempConfigType
         * @return
         */
        public object GetConfigInfo(ConfigType tempConfigType)
        {
            object obj = null;
            // INVOICECONFIG returns a list even when the invoice element has no children, because
            // both branches below assign the same list; USERSETTING and any other value return
            // null.
            switch (tempConfigType)
            {
                case ConfigType.INVOICECONFIG:
                     IList<InvoiceConfigEntity> listInvioves = new List<InvoiceConfigEntity>();
                     // A missing or malformed file throws in GetXmlConfigObj; a file with no
                     // "invoice" element gives a null node, which makes the next line throw.
                     XmlNode node = this.GetXmlConfigObj("configs/config.xml", "invoice");
                     int n = 0;
                   
                     for (int i = 0; i < node.ChildNodes.Count; i++)
                     {
                         InvoiceConfigEntity entity = new InvoiceConfigEntity();
                         // Each child's element name becomes ItemName and its inner text becomes
                         // ItemValue; a child <rate>13</rate> gives rate and 13.
                         entity.ItemName = node.ChildNodes[i].Name;
                         entity.ItemValue = node.ChildNodes[i].InnerText;
                         listInvioves.Add(entity);
                         n++;
                     }
                     if (n > 0)
                     {
                         obj =  listInvioves;
                     }
                     else
                     {
                         obj = listInvioves;
                     }
                    break;
                case ConfigType.USERSETTING:
                     
                     break;
            }
            return obj;

        }


        /*-
         * 功能：读取指定URL的配置文件的某个节点值
         * 
         * @param tempXmlUrl
         * @param tempNodeName
         * @return
         */
        private  XmlNode GetXmlConfigObj(String tempXmlUrl,String tempNodeName)
        {
           XmlDocument doc = new XmlDocument();
           // With no resolver, external DTDs and entities referenced by the file are not fetched.
           doc.XmlResolver = null;
           XmlNode obj = null;
           // Runs outside the try, so it needs a current HTTP request; the relative path is
           // combined with the application root.
           String urlPath = HttpContext.Current.Server.MapPath("~/");
           String url = System.IO.Path.Combine(urlPath, tempXmlUrl);
           try
           {
               doc.Load(url);
               // ChildNodes[1] is taken as the root element, so the file is expected to have an
               // XML declaration ahead of it. Child names are trimmed and lowercased but
               // tempNodeName is not, so callers pass it in lowercase; with no break, the last
               // matching child wins.
               for (int i = 0; i < doc.ChildNodes[1].ChildNodes.Count;i++ )
               {
                   if(doc.ChildNodes[1].ChildNodes[i].Name.Trim().ToLower().Equals(tempNodeName))
                   {
                       obj = doc.ChildNodes[1].ChildNodes[i];
                   }
               }
           }
           catch (Exception e)
           {
               // Any load or scan failure is wrapped together with the file path, keeping the
               // original exception as the inner exception.
               throw new InvalidOperationException("Unable to load config file: " + tempXmlUrl, e);
           }
           return obj;
        }
    }
}

/*
 * Keeps an FTP server address, sender name and password in SendFTP.xml under the site's xml
 * folder, and shows or saves them through this page's text boxes. Page_Load first requires a
 * USERID session entry. A non-empty hdExport field then triggers a save; otherwise the boxes are
 * filled from the file on the first request only. setXML calls createXML when the file is absent
 * and updateXML when it exists, and updateXML falls back to insertXML when no entry matches. Every
 * reader and writer uses only the first child of Data whose id attribute trims to "1".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

namespace CalbeRo.Accounts
{
    public partial class FTPXML : System.Web.UI.Page
    {
        public string strGIDS;
        public string strBSNO;
        public string strUserID;
        /// <summary>
        /// Copied from the session in Page_Load; each one stays null when its session key is
        /// absent.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
       
        protected void Page_Load(object sender, EventArgs e)
        {
       
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // Without a USERID the request is handed to the error page, so none of the loading
                // or saving below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }


            // A save request takes priority over the first-load check. After saving, the password
            // box gets its value attribute from hdPASSWORD rather than from its Text, so the
            // rendered box shows the hidden field's copy.
            if (hdExport.Value != "")
            {
                setXML();
                tbPASSWORD.Attributes.Add("value", hdPASSWORD.Value.Trim());
            }
            else if (!IsPostBack)
            {
                // Later postbacks without hdExport set skip this step, so the boxes keep the
                // values that were posted.
                getXML();
            }

        }

        protected void getXML()
        {
            string xmlDirectoryName = "xml";
            string xmlPath = Server.MapPath(xmlDirectoryName);
            string xmlName = "SendFTP.xml";
            //判断该文件是否存在
            if (System.IO.File.Exists(xmlPath + "//" + xmlName) == true)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities in the file are not fetched while
                // it loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlPath + "//" + xmlName);
                // If the file has no Data root, objRootNode is null and the foreach below throws.
                XmlNode objRootNode = xmlDoc.SelectSingleNode("Data");


                foreach (XmlNode objChildNode in objRootNode)
                {
                    XmlElement objSubNode = (XmlElement)objChildNode;

                    // GetAttribute returns an empty string when id is missing, so such children
                    // are skipped; " 1 " still matches after trimming.
                    if (objSubNode.GetAttribute("id").ToString().Trim() == "1")
                    {
                        XmlNodeList nodes = objSubNode.ChildNodes;

                        foreach (XmlNode node in nodes)
                        {
                            XmlElement childElement = (XmlElement)node;

                            if (childElement.Name == "FTPSERVE")
                            {
                                this.tbFTPSERVE.Text = childElement.InnerText.Trim();
                            }
                            else if (childElement.Name == "SENDER")
                            {
                                this.tbSENDER.Text = childElement.InnerText.Trim();
                            }
                            else if (childElement.Name == "PASSWORD")
                            {
                                // The password is written as a value attribute rather than through
                                // Text, and only when a PASSWORD child exists.
                                this.tbPASSWORD.Attributes.Add("value", childElement.InnerText.Trim());
                            }
                        }
                        // Only the first matching entry is read, even if later ones also have id
                        // "1".
                        break;
                    }
                }
            }

        }

        protected void setXML()
        {
            string xmlDirectoryName = "xml";
            string xmlPath = Server.MapPath(xmlDirectoryName);
            string xmlName = "SendFTP.xml";

            //判断该文件是否存在
            if (System.IO.File.Exists(xmlPath + "//" + xmlName) == true)
            {
                updateXML(xmlPath, xmlName);
            }
            else
            {
                createXML(xmlPath, xmlName);
            }

            // Clearing the marker stops the next postback from saving again unless the client sets
            // it again.
            hdExport.Value = "";
       
        }

        protected void updateXML(string xmlPath, string xmlName)
        {
            // Records whether an id "1" entry was found. When none is found, xmlDoc is dropped
            // unsaved and insertXML reloads the file from disk.
            int flag = 0;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath+"//"+xmlName);
            XmlNode objRootNode = xmlDoc.SelectSingleNode("Data");

           
            foreach (XmlNode objChildNode in objRootNode)
            {
                XmlElement objSubNode = (XmlElement)objChildNode;

                if (objSubNode.GetAttribute("id").ToString().Trim() == "1")
                {
                    flag=1;
                    XmlNodeList nodes= objSubNode.ChildNodes;

                    foreach (XmlNode node in nodes)
                    {
                        XmlElement childElement = (XmlElement)node;

                        if (childElement.Name == "FTPSERVE")
                        {
                            childElement.InnerText = this.tbFTPSERVE.Text.Trim();
                        }
                        else if (childElement.Name == "SENDER")
                        {
                            childElement.InnerText = this.tbSENDER.Text.Trim();
                        }
                        else if (childElement.Name == "PASSWORD")
                        {
                            // This saves the box's posted Text, while Page_Load redisplays the
                            // value taken from hdPASSWORD.
                            childElement.InnerText = this.tbPASSWORD.Text.Trim();
                        }
                    }
                    break;
                }
            }

            if(flag==0)
            {
                insertXML(xmlPath,xmlName);
            }
            else
            {
               xmlDoc.Save(xmlPath + "//" +xmlName);
            }


        }

        protected void createXML(string xmlPath, string xmlName)
        {
            //建立目录
            System.IO.Directory.CreateDirectory(xmlPath);
           
            XmlDocument xmlDoc = new XmlDocument();

            //建立XML头部    
            XmlNode xmlnode = xmlDoc.CreateXmlDeclaration("1.0", "gb2312", null);    
            // XmlDocument.Save writes the file in the encoding named in this declaration.
            xmlDoc.AppendChild(xmlnode);    

            //创建根节点
            XmlElement root = xmlDoc.CreateElement("Data");    
            xmlDoc.AppendChild(root);
         
            // This id "1" element is the entry that getXML and updateXML search for.
            XmlElement bakNode = xmlDoc.CreateElement("Bak");
            bakNode.SetAttribute("id", "1");
            root.AppendChild(bakNode);

            XmlElement FTPSERVE = xmlDoc.CreateElement("FTPSERVE");
            FTPSERVE.InnerText = tbFTPSERVE.Text.Trim();
            bakNode.AppendChild(FTPSERVE);

            XmlElement SENDER = xmlDoc.CreateElement("SENDER");
            SENDER.InnerText = tbSENDER.Text.Trim();
            bakNode.AppendChild(SENDER);

            XmlElement PASSWORD = xmlDoc.CreateElement("PASSWORD");
            PASSWORD.InnerText = tbPASSWORD.Text.Trim();
            bakNode.AppendChild(PASSWORD);

            xmlDoc.Save(xmlPath + "//" + xmlName);
        }

        protected void insertXML(string xmlPath, string xmlName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath+"\\"+xmlName);

            XmlNode root = xmlDoc.SelectSingleNode("Data");
          
            XmlElement bakNode = xmlDoc.CreateElement("Bak");
            bakNode.SetAttribute("id", "1");
            // The new entry goes after any children Data already has, so earlier entries without
            // id "1" are kept.
            root.AppendChild(bakNode);

            XmlElement FTPSERVE = xmlDoc.CreateElement("FTPSERVE");
            FTPSERVE.InnerText = tbFTPSERVE.Text.Trim();
            bakNode.AppendChild(FTPSERVE);

            XmlElement SENDER = xmlDoc.CreateElement("SENDER");
            SENDER.InnerText = tbSENDER.Text.Trim();
            bakNode.AppendChild(SENDER);

            XmlElement PASSWORD = xmlDoc.CreateElement("PASSWORD");
            PASSWORD.InnerText = tbPASSWORD.Text.Trim();
            bakNode.AppendChild(PASSWORD);

            xmlDoc.Save(xmlPath + "//" + xmlName);
        }
    }
}

/*
 * Lets a signed-in user view and save mail settings for their company (server, sender, password
 * and two title/remark pairs). The settings are kept in xml/SendMail.xml under the site, with one
 * Bak element per company id under a Data root. Page_Load reads the company id from session. On a
 * first visit getXML fills the text boxes from that company's block. When the hidden hdExport
 * field is non-empty the post is a save: setXML calls createXML if the file is missing, otherwise
 * updateXML, which edits the matching block in place or falls back to insertXML to append a new
 * block.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Xml;
using System.IO;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Accounts
{
    public class SendMailXML : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputButton imgExport;
        protected TextBox tbMAILSERVE;
        protected TextBox tbSENDER;
        protected TextBox tbPASSWORD;
        protected TextBox tbTITLEAUDIT;
        protected TextBox tbREMARKAUDIT;
        protected TextBox tbTITLE;
        protected TextBox tbREMARK;
        protected HtmlInputHidden hdExport;
        protected HtmlInputHidden hdPASSWORD;

        /// <summary>
        /// Filled from session in Page_Load on every request. strCompanyID is the key that picks
        /// which Bak block getXML reads and updateXML or insertXML writes; with no COMPANYID in
        /// session it stays empty and then matches only a block whose trimmed companyid attribute
        /// is empty.
        /// </summary>
        public string strGIDS = "";
        public string strBSNO = "";
        public string strUserID = "";
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString();
            else
            {
                // With no USERID in session the request is handed to the error page and nothing
                // below runs, so no settings are read or written.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
                strShowName = Session["SHOWNAME"].ToString();
            if (Session["COMPANYID"] != null)
                strCompanyID =Session["COMPANYID"].ToString();
            if (Session["DEPTNAME"] != null)
                strDeptName = Session["DEPTNAME"].ToString();
            // A non-empty hdExport marks a save post. It is checked before IsPostBack, so the save
            // happens on any post that sets it, and getXML is then skipped so the just-posted
            // values stay in the boxes.
            if (hdExport.Value != "")
            {
                setXML();
                // Writes the posted password back as the value attribute, so the rendered field
                // still holds it after the save.
                tbPASSWORD.Attributes.Add("value", hdPASSWORD.Value.Trim());
            }
            else if (!IsPostBack)
            {
                // The boxes are filled from the file only on the first GET; later posts without
                // the save flag keep what the user typed.
                getXML();
            }
        }
        protected void getXML()
        {
            string xmlPath = "xml";
            string mapPath = Server.MapPath(xmlPath);
            string xmlName = "SendMail.xml";
            // While the file does not exist the boxes keep their markup defaults; the first save
            // creates the file.
            if (System.IO.File.Exists(mapPath + "//" + xmlName))
            {
                XmlDocument xmlDoc1 = new XmlDocument();
                // With no resolver set, loading fetches no external resources such as DTDs or
                // entities referenced by the file.
                xmlDoc1.XmlResolver = null;
                xmlDoc1.Load(mapPath + "//" + xmlName);
                XmlNode node1 = xmlDoc1.SelectSingleNode("Data");
                // Each child of Data is cast to XmlElement and compared by its trimmed companyid
                // attribute. The first match wins and the loop breaks, so any later block with the
                // same id is never read.
                foreach (XmlNode node in node1)
                {
                    XmlElement element1 = (XmlElement)node;

                    if (element1.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                    {
                        XmlNodeList nodeList2 = element1.ChildNodes;//得到Bak的子节点集合;

                        foreach (XmlNode node2 in nodeList2)
                        {
                            XmlElement element2 = (XmlElement)node2;
                            if (element2.Name == "MAILSERVE")
                            {
                                tbMAILSERVE.Text = element2.InnerText.Trim();
                            }
                            else if (element2.Name == "SENDER")
                            {
                                tbSENDER.Text = element2.InnerText.Trim();
                            }
                            else if (element2.Name == "PASSWORD")
                            {
                                // The stored password is never put into the page. Its element only
                                // clears the field's value attribute, so the box renders empty,
                                // and updateXML keeps the old password unless a new one is typed.
                                tbPASSWORD.Attributes.Remove("value");
                            }
                            else if (element2.Name == "TITLE")
                            {
                                tbTITLE.Text = element2.InnerText.Trim();
                            }
                            else if (element2.Name == "REMARK")
                            {
                                tbREMARK.Text = element2.InnerText.Trim();
                            }
                            else if (element2.Name == "TITLEAUDIT")
                            {
                                tbTITLEAUDIT.Text = element2.InnerText.Trim();
                            }
                            else if (element2.Name == "REMARKAUDIT")
                            {
                                tbREMARKAUDIT.Text = element2.InnerText.Trim();
                            }
                        }
                        break;
                    }
                }
            }
        }
        protected void setXML()
        {
            string xmlPath = "xml";
            string mapPath = Server.MapPath(xmlPath);
            string xmlName = "SendMail.xml";
            if (System.IO.File.Exists(mapPath + "//" + xmlName))//如果改文件存在则更新，否则创建
            {
                updateXML(mapPath, xmlName);
            }
            else
            {
                createXML(mapPath, xmlName);
            }
            // Cleared so the flag is not sent back in the rendered page and the next post is not
            // taken as another save.
            hdExport.Value = "";
        }
        protected void updateXML(string xmlPath, string xmlName)
        {
            // Set to 1 once a block for the current company is found; 0 after the loop means no
            // block exists and a new one must be appended.
            int tids = 0;
            XmlDocument xmlDoc1 = new XmlDocument();
            xmlDoc1.XmlResolver = null;
            xmlDoc1.Load(xmlPath + "//" + xmlName);
            XmlNode node1 = xmlDoc1.SelectSingleNode("Data");
            foreach (XmlNode node in node1)
            {
                XmlElement element1 = (XmlElement)node;

                if (element1.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                {
                    tids = 1;
                    XmlNodeList nodeList2 = element1.ChildNodes;//得到Bak的子节点集合;
                   
                    // Only child elements already in the block are overwritten. A missing child
                    // name is not added here, and elements with other names are left untouched.
                    foreach (XmlNode node2 in nodeList2)
                    {
                        XmlElement element2 = (XmlElement)node2;
                        if (element2.Name == "MAILSERVE")
                        {
                            element2.InnerText = tbMAILSERVE.Text.Trim();
                        }
                        else if (element2.Name == "SENDER")
                        {
                            element2.InnerText = tbSENDER.Text.Trim();
                        }
                        else if (element2.Name == "PASSWORD")
                        {
                            // An empty password box leaves the stored password as it was. This
                            // matches getXML, which never sends the password back to the form.
                            if (tbPASSWORD.Text.Trim() != "")
                                element2.InnerText = tbPASSWORD.Text.Trim();
                        }
                        else if (element2.Name == "TITLE")
                        {
                            element2.InnerText = tbTITLE.Text.Trim();
                        }
                        else if (element2.Name == "REMARK")
                        {
                            element2.InnerText = tbREMARK.Text.Trim();
                        }
                        else if (element2.Name == "TITLEAUDIT")
                        {
                            element2.InnerText = tbTITLEAUDIT.Text.Trim();
                        }
                        else if (element2.Name == "REMARKAUDIT")
                        {
                            element2.InnerText = tbREMARKAUDIT.Text.Trim();
                        }
                    }
                    break;
                }
            }
            if (tids == 0)
            {
                // insertXML reloads the file from disk and appends to it, so this in-memory
                // document is dropped unsaved.
                insertXML(xmlPath, xmlName);
            }
            else
            {
                xmlDoc1.Save(xmlPath + "//" + xmlName);
            }
        }
        protected void createXML(string xmlPath, string xmlName)
        {
            // Makes sure the xml folder exists; CreateDirectory does nothing if it is already
            // there.
            Directory.CreateDirectory(xmlPath);
            XmlDocument xmldoc = new XmlDocument();
            // The declaration names gb2312, so Save writes the file in that encoding and later
            // loads decode it by this declaration.
            XmlNode xmldecl = xmldoc.CreateXmlDeclaration("1.0", "gb2312", null);
            xmldoc.AppendChild(xmldecl);
            XmlElement root = xmldoc.CreateElement("Data");
            xmldoc.AppendChild(root);
            // Builds the single company block with its seven children in a fixed order. getXML and
            // updateXML find children by name, so the order only affects the file layout.
            XmlElement node1 = xmldoc.CreateElement("Bak");
            node1.SetAttribute("companyid", strCompanyID.Trim());
            root.AppendChild(node1);
            XmlElement node2 = xmldoc.CreateElement("MAILSERVE");
            node2.InnerText = tbMAILSERVE.Text.Trim();
            node1.AppendChild(node2);
            XmlElement node3 = xmldoc.CreateElement("SENDER");
            node3.InnerText = tbSENDER.Text.Trim();
            node1.AppendChild(node3);
            XmlElement node4 = xmldoc.CreateElement("PASSWORD");
            node4.InnerText = tbPASSWORD.Text.Trim();
            node1.AppendChild(node4);
            XmlElement node5 = xmldoc.CreateElement("TITLE");
            node5.InnerText = tbTITLE.Text.Trim();
            node1.AppendChild(node5);
            XmlElement node6 = xmldoc.CreateElement("REMARK");
            node6.InnerText = tbREMARK.Text.Trim();
            node1.AppendChild(node6);
            XmlElement node7 = xmldoc.CreateElement("TITLEAUDIT");
            node7.InnerText = tbTITLEAUDIT.Text.Trim();
            node1.AppendChild(node7);
            XmlElement node8 = xmldoc.CreateElement("REMARKAUDIT");
            node8.InnerText = tbREMARKAUDIT.Text.Trim();
            node1.AppendChild(node8);
            xmldoc.Save(xmlPath + "//" + xmlName);
            return;
        }
        protected void insertXML(string xmlPath, string xmlName)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            // Appends a new Bak block under the existing Data root without checking for one with
            // the same companyid. It must only be reached when updateXML found no block for
            // strCompanyID, because getXML and updateXML act only on the first match.
            xmldoc.Load(xmlPath + "\\" + xmlName);//该节点下添加子节点
            XmlNode rootNode = xmldoc.SelectSingleNode("Data");
            XmlElement node1 = xmldoc.CreateElement("Bak");
            node1.SetAttribute("companyid", strCompanyID.Trim());
            rootNode.AppendChild(node1);
            XmlElement node2 = xmldoc.CreateElement("MAILSERVE");
            node2.InnerText = tbMAILSERVE.Text.Trim();
            node1.AppendChild(node2);
            XmlElement node3 = xmldoc.CreateElement("SENDER");
            node3.InnerText = tbSENDER.Text.Trim();
            node1.AppendChild(node3);
            XmlElement node4 = xmldoc.CreateElement("PASSWORD");
            // Unlike the update path, an empty password box here stores an empty PASSWORD element.
            node4.InnerText = tbPASSWORD.Text.Trim();
            node1.AppendChild(node4);
            XmlElement node5 = xmldoc.CreateElement("TITLE");
            node5.InnerText = tbTITLE.Text.Trim();
            node1.AppendChild(node5);
            XmlElement node6 = xmldoc.CreateElement("REMARK");
            node6.InnerText = tbREMARK.Text.Trim();
            node1.AppendChild(node6);
            XmlElement node7 = xmldoc.CreateElement("TITLEAUDIT");
            node7.InnerText = tbTITLEAUDIT.Text.Trim();
            node1.AppendChild(node7);
            XmlElement node8 = xmldoc.CreateElement("REMARKAUDIT");
            node8.InnerText = tbREMARKAUDIT.Text.Trim();
            node1.AppendChild(node8);
            xmldoc.Save(xmlPath + "//" + xmlName);
        }
    }
}

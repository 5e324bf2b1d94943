/*
 * Builds an Npsesa EDI text message for sea export shipments and sends it to the browser as a
 * download. It also keeps each company's sender code, receiver code, issuing party code and file
 * function in xml/Npsesa.xml. On the first GET, query string values are copied into hidden fields
 * and the saved settings for the session's company are loaded into the form. On the export post
 * (hdExport set), the form's settings are written back to the XML file first. The message is then
 * built record by record from EDIExportDA segment builders and streamed out, which ends the
 * response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.IO;

namespace CalbeRo.EDI
{
    public partial class NpsesaEDIExport : System.Web.UI.Page
    {
        /// <summary>
        /// These page fields last for one request only. strGIDS and strBSNO are set only on the
        /// first load, so later postbacks depend on hdGIDS and hdBSNO, which are what
        /// setExcelReport reads.
        /// </summary>
        public string strGIDS;
        public string strBSNO;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session the request is moved to the error page, and the return
            // keeps the export and settings logic below from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            // strCompanyID stays null when COMPANYID is missing from session, yet getXML and the
            // XML writers call Trim on it, so a company id in session is a precondition for them.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // A non-empty hdExport marks the export post. Settings are saved before the export
            // because setExcelReport ends the response with Response.End, so anything placed after
            // it would never run.
            if (hdExport.Value != "")
            {
                setXML();
                setExcelReport();
            }
            else if (!IsPostBack)
            {
                // Query string values are copied into hidden fields so they come back with the
                // export post. id is the single main record key and ids is a comma-separated list
                // of keys.
                if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                {
                    strBSNO = Request.QueryString["id"].ToString().Trim();
                    hdBSNO.Value = strBSNO;
                }

                if (Request.QueryString["ids"] != null && Request.QueryString["ids"].ToString().Trim() != "")
                {
                    strGIDS = Request.QueryString["ids"].ToString().Trim();
                    hdGIDS.Value = strGIDS;
                }


                // An ishbl of "0" leaves the third type option (index 2) disabled. Any other
                // value, including a missing one, selects that option. The same hdISHBL value
                // later picks the branch in setExcelReport.
                if (Request.QueryString["ishbl"] != null && Request.QueryString["ishbl"].ToString().Trim() != "")
                {
                    hdISHBL.Value = Request.QueryString["ishbl"].ToString().Trim();
                }
                if (hdISHBL.Value.Trim() == "0")
                {
                    rblTYPE.Items[2].Enabled = false;
                }
                else
                {
                    rblTYPE.Items[2].Selected = true;
                }
                // Prefills the settings fields from the saved XML for this company. A postback
                // without hdExport does neither this nor the export.
                getXML();
            }
        }
       
        /// <summary>
        /// Looks up the Bak element under History whose companyid attribute equals the session
        /// company and copies its four child values into the form. The break stops at the first
        /// match. When the file or a matching entry is missing, the form keeps its defaults.
        /// </summary>
        protected void getXML()
        {
            string xmlFolder = "xml";
            string xmlPath = Server.MapPath(xmlFolder);
            string path = "Npsesa.xml";
            if (File.Exists(xmlPath + "//" + path))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities referenced
                // by the file.
                doc.XmlResolver = null;
                doc.Load(xmlPath + "//" + path);
                XmlNode xHis = doc.SelectSingleNode("History");
                foreach (XmlNode xNode in xHis)
                {
                    XmlElement xBak = (XmlElement)xNode;
                    if (xBak.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                    {
                        XmlNodeList xChilNote = xBak.ChildNodes;
                        foreach (XmlNode xCNode in xChilNote)
                        {
                            XmlElement xChlEl = (XmlElement)xCNode;
                            if (xChlEl.Name == "SENDERCODE")
                            {
                                tbSENDERCODE.Text = xChlEl.InnerText.Trim();
                            }
                            else if (xChlEl.Name == "RECEIVERCODE")
                            {
                                tbRECEIVERCODE.Text = xChlEl.InnerText.Trim();
                            }
                            else if (xChlEl.Name == "ISSUEPARTYCODE")
                            {
                                tbISSUEPARTYCODE.Text = xChlEl.InnerText.Trim();
                            }
                            else if (xChlEl.Name == "FILEFUNCTION")
                            {
                                // Assigning a SelectedValue that is not among the list's items
                                // throws, so the stored value has to match one of
                                // rblFILEFUNCTION's options.
                                rblFILEFUNCTION.SelectedValue = xChlEl.InnerText.ToString().Trim();
                            }
                           
                        }
                        break;
                    }
                }

            }
        }
        /// <summary>
        /// Saves the form's settings for the current company. An existing file is updated or
        /// extended, and a missing one is created together with its folder.
        /// </summary>
        protected void setXML()
        {
            string xmlFolder = "xml";
            string xmlPath = Server.MapPath(xmlFolder); //创建物理路径
            string path = "Npsesa.xml";
            if (File.Exists(xmlPath + "//" + path))
            {
                updateXML(xmlPath, path);
            }
            else
            {
                createXML(xmlPath, path);
            }
        }
        /// <summary>
        /// Edits the child elements of the company's Bak entry in place and saves. Only elements
        /// already present are updated; none are added. When no entry matches, this loaded document
        /// is dropped and insertXML reloads the file from disk to append a new entry.
        /// </summary>
        protected void updateXML(string xmlPath, string xmlName)
        {
            int iIsExist = 0;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath + "//" + xmlName);
            XmlNode xHis = doc.SelectSingleNode("History");
            foreach (XmlNode xNode in xHis)
            {
                XmlElement xBak = (XmlElement)xNode;
                if (xBak.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                {
                    iIsExist = 1;
                    XmlNodeList xChilNote = xBak.ChildNodes;
                    foreach (XmlNode xCNode in xChilNote)
                    {
                        XmlElement xChlEl = (XmlElement)xCNode;
                        if (xChlEl.Name == "SENDERCODE")
                        {
                            xChlEl.InnerText = tbSENDERCODE.Text.Trim();
                        }
                        else if (xChlEl.Name == "RECEIVERCODE")
                        {
                            xChlEl.InnerText = tbRECEIVERCODE.Text.Trim();
                        }
                        else if (xChlEl.Name == "ISSUEPARTYCODE")
                        {
                            xChlEl.InnerText = tbISSUEPARTYCODE.Text.Trim();
                        }
                        else if (xChlEl.Name == "FILEFUNCTION")
                        {
                            xChlEl.InnerText = rblFILEFUNCTION.SelectedValue.ToString().Trim();
                        }
                        
                    }
                    break;
                }
            }
            if (iIsExist == 0)
            {
                insertXML(xmlPath, xmlName);
            }
            else
            {
                doc.Save(xmlPath + "//" + xmlName);
            }
        }
        /// <summary>
        /// Writes a new file holding a gb2312 declaration, a History root and one Bak entry for the
        /// current company. CreateDirectory does nothing when the folder already exists.
        /// </summary>
        protected void createXML(string xmlPath, string xmlName)
        {
            Directory.CreateDirectory(xmlPath);
            XmlDocument doc1 = new XmlDocument();
            XmlNode node = doc1.CreateXmlDeclaration("1.0", "gb2312", null);
            doc1.AppendChild(node);
            XmlElement root1;

            root1 = doc1.CreateElement("History");
            doc1.AppendChild(root1);

            XmlElement jchis = doc1.CreateElement("Bak");//创建节点
            jchis.SetAttribute("companyid", strCompanyID.Trim());
            root1.AppendChild(jchis);//将节点赋值到文件上

            XmlElement juser = doc1.CreateElement("SENDERCODE");//创建节点SENDERCODE
            juser.InnerText = tbSENDERCODE.Text.Trim();
            jchis.AppendChild(juser);//将节点SENDERCODE赋值到文件上

            XmlElement jcolor = doc1.CreateElement("RECEIVERCODE");//创建节点RECEIVERCODE
            jcolor.InnerText = tbRECEIVERCODE.Text.Trim();
            jchis.AppendChild(jcolor);//将节点RECEIVERCODE赋值到文件上

            XmlElement jadd = doc1.CreateElement("ISSUEPARTYCODE");//创建节点ISSUEPARTYCODE
            jadd.InnerText = tbISSUEPARTYCODE.Text.Trim();
            jchis.AppendChild(jadd);//将节点ISSUEPARTYCODE赋值到文件上

            XmlElement jpro = doc1.CreateElement("FILEFUNCTION");//创建节点FILEFUNCTION
            jpro.InnerText = rblFILEFUNCTION.SelectedValue.ToString().Trim();
            jchis.AppendChild(jpro);//将节点FILEFUNCTION赋值到文件上

            doc1.Save(xmlPath + "//" + xmlName);
        }
        /// <summary>
        /// 插入XML文档
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <param name="xmlName"></param>
        protected void insertXML(string xmlPath, string xmlName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath + "\\" + xmlName);
            XmlNode xHis = doc.SelectSingleNode("History");

            // Appends a Bak entry with the same four children that createXML writes, so getXML and
            // updateXML find the same structure for every company.
            XmlElement xBak = doc.CreateElement("Bak");
            xBak.SetAttribute("companyid", strCompanyID.Trim());
            xHis.AppendChild(xBak);

            XmlElement jsend = doc.CreateElement("SENDERCODE");
            jsend.InnerText = tbSENDERCODE.Text.Trim();
            xBak.AppendChild(jsend);

            XmlElement jcolor = doc.CreateElement("RECEIVERCODE");
            jcolor.InnerText = tbRECEIVERCODE.Text.Trim();
            xBak.AppendChild(jcolor);

            XmlElement jtime = doc.CreateElement("ISSUEPARTYCODE");
            jtime.InnerText = tbISSUEPARTYCODE.Text.Trim();
            xBak.AppendChild(jtime);

            XmlElement jadd = doc.CreateElement("FILEFUNCTION");
            jadd.InnerText = rblFILEFUNCTION.SelectedValue.ToString().Trim();
            xBak.AppendChild(jadd);


            doc.Save(xmlPath + "//" + xmlName);
        }

        /// <summary>
        /// Builds the whole message as one string and sends it as a download. hdISHBL "0" builds
        /// one message over every key in hdGIDS, each read as a sea export record. Otherwise,
        /// rblTYPE "2" builds one over every key in hdGIDS read as bill records, each paired with
        /// the hdBSNO record. Any other type builds one for the hdBSNO record alone. In every
        /// layout, segments 00 and 10 open the message once and segment 99 closes it once.
        /// </summary>
        protected void setExcelReport()
        {

            EDIExportDA expDA = new EDIExportDA();

            string txtFile = "";
            string strFileName = "";
            // Keys are split on commas with empty entries removed, so "a,,b," yields two keys.
            // With no keys, the loops add nothing, the file is empty and the download is named
            // ".txt".
            string[] xx = hdGIDS.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (hdISHBL.Value.Trim() == "0")
            {
                for (int i = 0; i < xx.Length; i++)
                {
                    SeaExportInfoDA seaInfoDA = new SeaExportInfoDA();
                    TopSeaeEntity expEntity = new TopSeaeEntity();             
                    expEntity = seaInfoDA.GetID(xx[i].ToString().Trim());
                    // The name is overwritten on every pass, so the download is named after the
                    // last record's VESSEL and VOYNO joined by an underscore.
                    strFileName = expEntity.VESSEL.ToString().Trim() + "_" + expEntity.VOYNO.ToString().Trim();
                    // Header segments 00 and 10 are written only for the first record. Segments 12
                    // to 71 repeat for each record.
                    if (i == 0)
                    {
                        txtFile += expDA.GetNpsesa00(expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), tbSENDERCODE.Text.Trim(), tbRECEIVERCODE.Text.Trim());
                        txtFile += expDA.GetNpsesa10(expEntity);
                    }
                    txtFile += expDA.GetNpsesa12(expEntity);
                    txtFile += expDA.GetNpsesa14(expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), tbISSUEPARTYCODE.Text.Trim());
                    txtFile += expDA.GetNpsesa20(expEntity);
                    txtFile += expDA.GetNpsesa21(expEntity);
                    txtFile += expDA.GetNpsesa22(expEntity);
                    txtFile += expDA.GetNpsesa40(expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), rblTYPE.SelectedValue.ToString().Trim());
                    txtFile += expDA.GetNpsesa41(expEntity);
                    string strCargoID = expEntity.CARGOID.ToString().Trim();
                    // Segment 43 is left out only when CARGOID is "S".
                    if (expEntity.CARGOID.ToString().Trim() != "S")
                    {
                        txtFile += expDA.GetNpsesa43(expEntity);
                    }
                    txtFile += expDA.GetNpsesa44(expEntity);
                    txtFile += expDA.GetNpsesa47(expEntity);
                    // File function "3" skips segment 48; every other value writes it.
                    if (rblFILEFUNCTION.SelectedValue.ToString().Trim() == "3")
                    {
                    }
                    else
                    {
                        txtFile += expDA.GetNpsesa48(expEntity);                    
                    }
                    txtFile += expDA.GetNpsesa60(expEntity);
                    txtFile += expDA.GetNpsesa71(expEntity);
                    // On the last record, the trailer gets the number of non-empty CRLF-separated
                    // lines built so far plus one. For example, if the text holds 38 lines at this
                    // point, GetNpsesa99 receives 39.
                    if (i == xx.Length - 1)
                    {

                        string[] xx1 = txtFile.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        int iLen = xx1.Length + 1;
                        txtFile += expDA.GetNpsesa99(iLen);
                    }

                }
            }
            else
            {
                // Type "2" repeats the per-record segments for each bill key in hdGIDS. The hdBSNO
                // record supplies the shared sea export data, is read again on every pass, and
                // gives the file its name through MBLNO.
                if (rblTYPE.SelectedValue.ToString().Trim() == "2")
                {
                    for (int i = 0; i < xx.Length; i++)
                    {
                        TopSeaeBillmanageDA billDA = new TopSeaeBillmanageDA();
                        TopSeaeBillmanageEntity billEntity = new TopSeaeBillmanageEntity();                      
                        billEntity = billDA.GetID(xx[i].ToString().Trim());

                        SeaExportInfoDA seaInfoDA = new SeaExportInfoDA();
                        TopSeaeEntity expEntity = new TopSeaeEntity();
                        expEntity = seaInfoDA.GetID(hdBSNO.Value.ToString().Trim());
                        strFileName = expEntity.MBLNO.ToString().Trim();
                        if (i == 0)
                        {
                            txtFile += expDA.GetNpsesa00(billEntity, expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), tbSENDERCODE.Text.Trim(), tbRECEIVERCODE.Text.Trim());
                            txtFile += expDA.GetNpsesa10(billEntity, expEntity);
                        }
                        // Segments 12, 41, 43, 48 and 60 come from the hdBSNO record, while 20,
                        // 21, 22, 44 and 47 come from the bill. Segments 00, 10, 14, 40 and 71
                        // take both.
                        txtFile += expDA.GetNpsesa12(expEntity);
                        txtFile += expDA.GetNpsesa14(billEntity, expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), tbISSUEPARTYCODE.Text.Trim());
                        txtFile += expDA.GetNpsesa20(billEntity);
                        txtFile += expDA.GetNpsesa21(billEntity);
                        txtFile += expDA.GetNpsesa22(billEntity);
                        txtFile += expDA.GetNpsesa40(billEntity, expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), rblTYPE.SelectedValue.ToString().Trim());
                        txtFile += expDA.GetNpsesa41(expEntity);
                        string strCargoID = expEntity.CARGOID.ToString().Trim();
                        if (expEntity.CARGOID.ToString().Trim() != "S")
                        {
                            txtFile += expDA.GetNpsesa43(expEntity);
                        }
                        txtFile += expDA.GetNpsesa44(billEntity);
                        txtFile += expDA.GetNpsesa47(billEntity);
                        if (rblFILEFUNCTION.SelectedValue.ToString().Trim() == "3")
                        {
                        }
                        else
                        {
                            txtFile += expDA.GetNpsesa48(expEntity);                            
                        }
                        txtFile += expDA.GetNpsesa60(expEntity);
                        txtFile += expDA.GetNpsesa71(billEntity, expEntity);
                        if (i == xx.Length - 1)
                        {

                            string[] xx1 = txtFile.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            int iLen = xx1.Length + 1;
                            txtFile += expDA.GetNpsesa99(iLen);
                        }

                    }
                }
                else
                {
                    // Any other type builds one message for the hdBSNO record alone, so header,
                    // body and trailer are each written once without a loop.
                    SeaExportInfoDA seaInfoDA = new SeaExportInfoDA();
                    TopSeaeEntity expEntity = new TopSeaeEntity();
                    expEntity = seaInfoDA.GetID(hdBSNO.Value.ToString().Trim());
                    strFileName = expEntity.MBLNO.ToString().Trim();

                    txtFile += expDA.GetNpsesa00(expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), tbSENDERCODE.Text.Trim(), tbRECEIVERCODE.Text.Trim());
                    txtFile += expDA.GetNpsesa10(expEntity);
                    txtFile += expDA.GetNpsesa12(expEntity);
                    txtFile += expDA.GetNpsesa14(expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), tbISSUEPARTYCODE.Text.Trim());
                    txtFile += expDA.GetNpsesa20(expEntity);
                    txtFile += expDA.GetNpsesa21(expEntity);
                    txtFile += expDA.GetNpsesa22(expEntity);
                    txtFile += expDA.GetNpsesa40(expEntity, rblFILEFUNCTION.SelectedValue.ToString().Trim(), rblTYPE.SelectedValue.ToString().Trim());
                    txtFile += expDA.GetNpsesa41(expEntity);
                    string strCargoID = expEntity.CARGOID.ToString().Trim();
                    if (expEntity.CARGOID.ToString().Trim() != "S")
                    {
                        txtFile += expDA.GetNpsesa43(expEntity);
                    }
                    txtFile += expDA.GetNpsesa44(expEntity);
                    txtFile += expDA.GetNpsesa47(expEntity);
                    if (rblFILEFUNCTION.SelectedValue.ToString().Trim() == "3")
                    {
                    }
                    else
                    {
                        txtFile += expDA.GetNpsesa48(expEntity);                       
                    }
                    txtFile += expDA.GetNpsesa60(expEntity);
                    txtFile += expDA.GetNpsesa71(expEntity);

                    // Uses the same trailer count as the loops: non-empty lines so far plus one.
                    string[] xx2 = txtFile.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    int iLen = xx2.Length + 1;
                    txtFile += expDA.GetNpsesa99(iLen);
                }

            }
            // WriteLine adds a line break after the message. Response.Write(sw) writes the
            // writer's text, which is still available after Close.
            StringWriter sw = new StringWriter();




            sw.WriteLine(txtFile);
            sw.Close();

            // The text goes out as a GB2312-encoded .txt attachment named from strFileName.
            // Response.End stops the page, so no other output follows the file.
            Response.AddHeader("Content-Disposition", "attachment; filename=" + strFileName + ".txt");
            Response.ContentType = "application/txt";
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            Response.Write(sw);
            Response.End();
        }
    }
}

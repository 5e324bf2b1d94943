/*
 * Turns shipment records, fetched by id, into UN/EDIFACT IFTMIN text and keeps per-company export
 * settings in an XML file. On the first request, Page_Load copies the id lists from the query
 * string into hidden fields, and getXML fills the form from the company's saved Bak record in
 * xml/INTTRA.xml. When the hidden export flag is set, setXML first writes the current form values
 * back through updateXML, insertXML or createXML. setExcelReport then builds one UNB…UNZ
 * interchange per id and sends them all as a single GB2312 text download. RadioGroup1 chooses
 * between the two message layouts, and the session company id keys the saved settings.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

#region 增加引用
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
#endregion

namespace CalbeRo.EDI
{
    public partial class INTTRAEDIExport : System.Web.UI.Page
    {
        /// <summary>
        /// Comma-separated list of record ids taken from the "ids" query string. It is copied into
        /// hdGIDS so the list survives the postback that starts the export, where setExcelReport
        /// reads hdGIDS rather than this field.
        /// </summary>
        public string strGIDS;
        public string strBSNO;         //当前的主编号
        public string strUserID;       //当前用户
        public string strCompanyID;     //当前公司
        public string strShowName;     //当前用户姓名
        public string strDeptName;     //当前用户部门名称
        /// <summary>
        /// Runs on every request. It requires a logged-in session, then either performs an export
        /// (when hdExport has a value) or, on the first GET only, captures the query-string ids and
        /// loads the saved settings. Session values are copied into fields first because getXML and
        /// the XML writers compare against strCompanyID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // USERID is the only session value this method requires; without it the request goes
            // to the error page and nothing else here runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // Server.Transfer hands the request to the error page; the return keeps the rest
                // of Page_Load, which relies on the session fields, from running.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            // COMPANYID is optional at this point, but getXML, updateXML, createXML and insertXML
            // all call strCompanyID.Trim(), so they need it once the settings file is involved.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Any non-empty value in hdExport selects the export path, whether or not the request
            // is a postback; the id list then comes from the hdGIDS value posted with the form.
            if (hdExport.Value != "")
            {
                // setXML runs before setExcelReport so the form values are saved even when the
                // export writes nothing. setExcelReport ends with Response.End when it sends a
                // file, so nothing after it in the request runs.
                setXML();
                setExcelReport();
            }
            else
            {
                // Query-string reading and getXML happen only on the first request. On later
                // postbacks the controls keep the values the user posted, and those are what
                // setXML saves.
                if (!IsPostBack)
                {
                    // The id is stored in hdBSNO because this block is skipped on postbacks, so
                    // strBSNO is not assigned again there.
                    if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                    {
                        strBSNO = Request.QueryString["id"].ToString().Trim();
                        hdBSNO.Value = strBSNO;
                    }
                    
                    // hdGIDS carries the id list to the export postback, where setExcelReport
                    // splits it on commas. An empty hdGIDS makes the export produce nothing.
                    if (Request.QueryString["ids"] != null && Request.QueryString["ids"].ToString().Trim() != "")
                    {
                        strGIDS = Request.QueryString["ids"].ToString().Trim();
                        hdGIDS.Value = strGIDS;
                    }
                    // Prefills the form from the saved settings of the current company, if a
                    // record exists.
                    getXML();
                }
            }
        }

        /// <summary>
        /// Reads INTTRA.xml from the "xml" folder mapped relative to the current request. It finds
        /// the first Bak element under History whose companyid attribute equals the session
        /// company, then copies each known child element's text into the control with the same
        /// name. If the file is missing or no record matches, the controls keep their markup
        /// values.
        /// </summary>
        protected void getXML()
        {
            String strXmlPath = "xml";
            String xmlPath = Server.MapPath(strXmlPath);
            String xmlName = "INTTRA.xml";
            // setXML, updateXML and createXML build the same folder + "//" + file path, so all of
            // them read and write one file.
            if (System.IO.File.Exists(xmlPath +"//"+ xmlName))
            {
                XmlDocument myXmlDocument = new XmlDocument();
                myXmlDocument.Load(xmlPath + "//" + xmlName);
                // The root element must be named History. Otherwise SelectSingleNode returns null
                // and the foreach below throws.
                XmlNode myNode = myXmlDocument.SelectSingleNode("History");
                foreach (XmlNode node1 in myNode)
                {
                    // Every child of History, and every child of the matched Bak, is cast to
                    // XmlElement, so a comment or other non-element node in the file makes the
                    // cast throw.
                    XmlElement xe1 = (XmlElement)node1;
                    // Company ids are compared after trimming both sides. Only the first matching
                    // record is used, because of the break below.
                    if (xe1.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                    {
                        XmlNodeList nodeList = xe1.ChildNodes;
                        foreach (XmlNode node in nodeList)
                        {
                            XmlElement xe = (XmlElement)node;
                            // Element names map one-to-one to control IDs. Elements with other
                            // names are ignored, and a control with no element keeps its current
                            // value.
                            if (xe.Name == "Edit1")
                            {
                                Edit1.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit2")
                            {
                                Edit2.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit3")
                            {
                                Edit3.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit4")
                            {
                                Edit4.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit7")
                            {
                                Edit7.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit5")
                            {
                                Edit5.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit6")
                            {
                                Edit6.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "Edit12")
                            {
                                Edit12.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "RadioGroup3")
                            {
                                // RadioButtonList.SelectedValue must match one of the list's item
                                // values; a saved value not in the list makes this assignment
                                // throw.
                                RadioGroup3.SelectedValue = xe.InnerText.ToString().Trim();
                            }
                            else if (xe.Name == "RadioGroup1")
                            {
                                RadioGroup1.SelectedValue = xe.InnerText.ToString().Trim();
                            }
                            else if (xe.Name == "tbAddr")
                            {
                                tbAddr.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "tbName")
                            {
                                tbName.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "tbPassword")
                            {
                                tbPassword.Text = xe.InnerText.Trim();
                            }
                            else if (xe.Name == "tbFile")
                            {
                                tbFile.Text = xe.InnerText.Trim();
                            }
                        }
                        // Stops after the first matching company, so a second record for the same
                        // company is never read.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Persists the current form values for the session company. An existing file is updated in
        /// place, or extended with a new record, and a missing file is created with a single
        /// record.
        /// </summary>
        protected void setXML()
        {
            String strXmlPath = "xml";
            String xmlPath = Server.MapPath(strXmlPath);
            String xmlName = "INTTRA.xml";
            //判断有没有公司的记录，如果有的话，修改他；没有增加。
            if (System.IO.File.Exists(xmlPath +"//"+ xmlName))
            {
                // updateXML falls back to insertXML when the file has no record for this company.
                updateXML(xmlPath, xmlName);
            }
            else
            {
                // createXML also creates the xml folder when it is missing.
                createXML(xmlPath, xmlName);
            }
        }
        #region //修改xml
        /// <summary>
        /// Rewrites the text of each child element of the company's Bak record from the matching
        /// control. Only elements already present are touched: a record without a tbFile element
        /// still has none afterwards, and getXML then leaves tbFile unchanged. When no record
        /// matches, the loaded document is discarded and insertXML appends a new record.
        /// </summary>
        protected void updateXML(String xmlPath, String xmlName)
        {
            // Set to 1 once a record for the company is found; it decides between saving this
            // document and calling insertXML.
            int flag = 0;
            XmlDocument myXmlDocument = new XmlDocument();
            myXmlDocument.Load(xmlPath + "//" + xmlName);
            XmlNode myNode = myXmlDocument.SelectSingleNode("History");
            foreach (XmlNode node1 in myNode)
            {
                XmlElement xe1 = (XmlElement)node1;
                if (xe1.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                {
                    flag = 1;
                    XmlNodeList nodeList = xe1.ChildNodes;
                    // Same element-to-control mapping as getXML, in reverse. A new saved setting
                    // needs a branch here, in getXML, createXML and insertXML.
                    foreach (XmlNode node in nodeList)
                    {
                        XmlElement xe = (XmlElement)node;
                        if (xe.Name == "Edit1")
                        {
                            xe.InnerText = Edit1.Text.Trim();
                        }
                        else if (xe.Name == "Edit2")
                        {
                            xe.InnerText = Edit2.Text.Trim();
                        }
                        else if (xe.Name == "Edit3")
                        {
                            xe.InnerText = Edit3.Text.Trim();
                        }
                        else if (xe.Name == "Edit4")
                        {
                            xe.InnerText = Edit4.Text.Trim();
                        }
                        else if (xe.Name == "Edit7")
                        {
                            xe.InnerText = Edit7.Text.Trim();
                        }
                        else if (xe.Name == "Edit5")
                        {
                            xe.InnerText = Edit5.Text.Trim();
                        }
                        else if (xe.Name == "Edit6")
                        {
                            xe.InnerText = Edit6.Text.Trim();
                        }
                        else if (xe.Name == "Edit12")
                        {
                            xe.InnerText = Edit12.Text.Trim();
                        }
                        else if (xe.Name == "RadioGroup3")
                        {
                            xe.InnerText = RadioGroup3.SelectedValue.ToString().Trim();
                        }
                        else if (xe.Name == "RadioGroup1")
                        {
                            xe.InnerText = RadioGroup1.SelectedValue.ToString().Trim();
                        }
                        else if (xe.Name == "tbAddr")
                        {
                            xe.InnerText = tbAddr.Text.Trim();
                        }
                        else if (xe.Name == "tbName")
                        {
                            xe.InnerText = tbName.Text.Trim();
                        }
                        else if (xe.Name == "tbPassword")
                        {
                            xe.InnerText = tbPassword.Text.Trim();
                        }
                        else if (xe.Name == "tbFile")
                        {
                            xe.InnerText = tbFile.Text.Trim();
                        }
                    }
                    break;
                }
            }
            // With flag 0 nothing in myXmlDocument changed, so it is not saved; insertXML loads
            // the file again itself.
            if (flag == 0)
            {
                insertXML(xmlPath, xmlName);//增加一条公司记录
            }
            else
            {
                // Overwrites the file the document was loaded from.
                myXmlDocument.Save(xmlPath + "//" + xmlName);
            }
        }
        #endregion
        #region //创建xml
        /// <summary>
        /// Creates the settings file from scratch: a History root holding one Bak record for the
        /// session company, with one child element per saved control, in the same order insertXML
        /// writes them.
        /// </summary>
        protected void createXML(String xmlPath, String xmlName)
        {
            // Directory.CreateDirectory does nothing if the folder exists and otherwise creates
            // it, so the Save at the end has a folder to write into.
            Directory.CreateDirectory(xmlPath);//创建folder
            XmlDocument myXmlDocument = new XmlDocument();
            //加入XML的声明段落,<?xml version="1.0" encoding="gb2312"?>
            XmlNode xmldecl;
            // XmlDocument.Save writes the file in the encoding this declaration names, so the
            // settings file is stored as gb2312.
            xmldecl = myXmlDocument.CreateXmlDeclaration("1.0", "gb2312", null);
            myXmlDocument.AppendChild(xmldecl);

            XmlElement root = myXmlDocument.CreateElement("History");
            myXmlDocument.AppendChild(root);

            // Each company's settings live in one Bak element identified by its trimmed companyid
            // attribute; getXML and updateXML match on it.
            XmlElement root1 = myXmlDocument.CreateElement("Bak");
            root1.SetAttribute("companyid", strCompanyID.Trim());
            root.AppendChild(root1);

            // Element names must equal the names getXML and updateXML test for, or the value is
            // never read back.
            XmlElement xeEdit1 = myXmlDocument.CreateElement("Edit1");
            xeEdit1.InnerText = Edit1.Text.Trim();
            root1.AppendChild(xeEdit1);
            XmlElement xeEdit2 = myXmlDocument.CreateElement("Edit2");
            xeEdit2.InnerText = Edit2.Text.Trim();
            root1.AppendChild(xeEdit2);
            XmlElement xeEdit3 = myXmlDocument.CreateElement("Edit3");
            xeEdit3.InnerText = Edit3.Text.Trim();
            root1.AppendChild(xeEdit3);
            XmlElement xeEdit4 = myXmlDocument.CreateElement("Edit4");
            xeEdit4.InnerText = Edit4.Text.Trim();
            root1.AppendChild(xeEdit4);
            XmlElement xeEdit7 = myXmlDocument.CreateElement("Edit7");
            xeEdit7.InnerText = Edit7.Text.Trim();
            root1.AppendChild(xeEdit7);
            XmlElement xeEdit5 = myXmlDocument.CreateElement("Edit5");
            xeEdit5.InnerText = Edit5.Text.Trim();
            root1.AppendChild(xeEdit5);
            XmlElement xeEdit6 = myXmlDocument.CreateElement("Edit6");
            xeEdit6.InnerText = Edit6.Text.Trim();
            root1.AppendChild(xeEdit6);
            XmlElement xe12 = myXmlDocument.CreateElement("Edit12");
            xe12.InnerText = Edit12.Text.Trim();
            root1.AppendChild(xe12);
            XmlElement xeRadioGroup3 = myXmlDocument.CreateElement("RadioGroup3");
            xeRadioGroup3.InnerText = RadioGroup3.SelectedValue.ToString().Trim();
            root1.AppendChild(xeRadioGroup3);
            XmlElement xeRadioGroup1 = myXmlDocument.CreateElement("RadioGroup1");
            xeRadioGroup1.InnerText = RadioGroup1.SelectedValue.ToString().Trim();
            root1.AppendChild(xeRadioGroup1);
            XmlElement xeAddr = myXmlDocument.CreateElement("tbAddr");
            xeAddr.InnerText = tbAddr.Text.Trim();
            root1.AppendChild(xeAddr);
            XmlElement xeName = myXmlDocument.CreateElement("tbName");
            xeName.InnerText = tbName.Text.Trim();
            root1.AppendChild(xeName);
            XmlElement xePassword = myXmlDocument.CreateElement("tbPassword");
            xePassword.InnerText = tbPassword.Text.Trim();
            root1.AppendChild(xePassword);
            XmlElement xeFile = myXmlDocument.CreateElement("tbFile");
            xeFile.InnerText = tbFile.Text.Trim();
            root1.AppendChild(xeFile);
            // Saved with the same "//" path that setXML tested for existence.
            myXmlDocument.Save(xmlPath + "//" + xmlName);
        }
        /// <summary>
        /// Appends a new Bak record for the session company to an existing file and saves it. It is
        /// called from updateXML only when no record for the company was found.
        /// </summary>
        protected void insertXML(String xmlPath, String xmlName)
        {
            XmlDocument myXmlDocument = new XmlDocument();
            // Loads the file again instead of reusing updateXML's document. The path here is
            // joined with "\\", while the Save below uses "//".
            myXmlDocument.Load(xmlPath + "\\" + xmlName);
            XmlNode root = myXmlDocument.SelectSingleNode("History");
            // The record is attached under History first, then filled with the same elements, in
            // the same order, as createXML, so getXML reads it back the same way.
            XmlElement root1 = myXmlDocument.CreateElement("Bak");
            root1.SetAttribute("companyid", strCompanyID.Trim());
            root.AppendChild(root1);

            XmlElement xeEdit1 = myXmlDocument.CreateElement("Edit1");
            xeEdit1.InnerText = Edit1.Text.Trim();
            root1.AppendChild(xeEdit1);
            XmlElement xeEdit2 = myXmlDocument.CreateElement("Edit2");
            xeEdit2.InnerText = Edit2.Text.Trim();
            root1.AppendChild(xeEdit2);
            XmlElement xeEdit3 = myXmlDocument.CreateElement("Edit3");
            xeEdit3.InnerText = Edit3.Text.Trim();
            root1.AppendChild(xeEdit3);
            XmlElement xeEdit4 = myXmlDocument.CreateElement("Edit4");
            xeEdit4.InnerText = Edit4.Text.Trim();
            root1.AppendChild(xeEdit4);
            XmlElement xeEdit7 = myXmlDocument.CreateElement("Edit7");
            xeEdit7.InnerText = Edit7.Text.Trim();
            root1.AppendChild(xeEdit7);
            XmlElement xeEdit5 = myXmlDocument.CreateElement("Edit5");
            xeEdit5.InnerText = Edit5.Text.Trim();
            root1.AppendChild(xeEdit5);
            XmlElement xeEdit6 = myXmlDocument.CreateElement("Edit6");
            xeEdit6.InnerText = Edit6.Text.Trim();
            root1.AppendChild(xeEdit6);
            XmlElement xe12 = myXmlDocument.CreateElement("Edit12");
            xe12.InnerText = Edit12.Text.Trim();
            root1.AppendChild(xe12);
            XmlElement xeRadioGroup3 = myXmlDocument.CreateElement("RadioGroup3");
            xeRadioGroup3.InnerText = RadioGroup3.SelectedValue.ToString().Trim();
            root1.AppendChild(xeRadioGroup3);
            XmlElement xeRadioGroup1 = myXmlDocument.CreateElement("RadioGroup1");
            xeRadioGroup1.InnerText = RadioGroup1.SelectedValue.ToString().Trim();
            root1.AppendChild(xeRadioGroup1);
            XmlElement xeAddr = myXmlDocument.CreateElement("tbAddr");
            xeAddr.InnerText = tbAddr.Text.Trim();
            root1.AppendChild(xeAddr);
            XmlElement xeName = myXmlDocument.CreateElement("tbName");
            xeName.InnerText = tbName.Text.Trim();
            root1.AppendChild(xeName);
            XmlElement xePassword = myXmlDocument.CreateElement("tbPassword");
            xePassword.InnerText = tbPassword.Text.Trim();
            root1.AppendChild(xePassword);
            XmlElement xeFile = myXmlDocument.CreateElement("tbFile");
            xeFile.InnerText = tbFile.Text.Trim();
            root1.AppendChild(xeFile);
            // Writes the extended document back over the file it was loaded from.
            myXmlDocument.Save(xmlPath + "//" + xmlName);
        }
        #endregion
        /// <summary>
        /// Builds EDIFACT text for every id in hdGIDS and sends it as a download. Each id is
        /// fetched with Da.GetID and turned into one interchange: UNB, UNH, the body segments, then
        /// UNT with a computed segment count, and UNZ. RadioGroup1 values "0" and "1" select two
        /// segment layouts that share the same party, text-wrapping and container logic. Any other
        /// value leaves aCont empty, and the method returns without sending anything.
        /// </summary>
        protected void setExcelReport()
        {
            // expVocAll supplies getdate, CutVoyNo, getEDIFormat and getEDISUB, which most
            // segments below go through; t_allDa runs the SQL lookups through GetStrSQL and
            // GetAllSQL.
            EDIExportDA expVocAll = new EDIExportDA();
            T_ALL_DA t_allDa = new T_ALL_DA();
            SeaExportInfoDA Da = new SeaExportInfoDA();
            Models.TopSeaeEntity t_TopSeaeSearch = new Models.TopSeaeEntity();
            // aCont accumulates the whole output across all ids. sCont is a scratch string reused
            // for the payment place, code lookups, text pieces and the segment count. strVoy names
            // the downloaded file.
            string aCont = "";
            string sCont = "";
            string strVoy = "";
            string[] aID;
            // Ids are split on commas with empty entries dropped, so "12,,15," yields two ids;
            // each is trimmed before lookup.
            aID = hdGIDS.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            int k;
            // Layout "0": BGM 335, a DTM+137 segment, party text in pieces of up to 35 characters,
            // description and marks in pieces of up to 50, door-service and forwarder parties, and
            // container details limited to EQD and EQN.
            if (RadioGroup1.SelectedValue.ToString().Trim() == "0")
            {
                for (k = 0; k < aID.Length; k++)
                {
                    // t_TopSeaeSearch is replaced for each id. Every field below is read with
                    // ToString(), so the returned entity and each field used must be non-null.
                    t_TopSeaeSearch = Da.GetID(aID[k].ToString().Trim());
                    // Overwritten on every pass, so with several ids the file name comes from the
                    // last one.
                    strVoy = t_TopSeaeSearch.VESSEL.ToString().Trim() + " " + t_TopSeaeSearch.VOYNO.ToString().Trim();
                    // Marks where this record's interchange starts in aCont; the UNT count at the
                    // end covers only lines written after this offset.
                    int intMsgStart = aCont.Length;
                    // An apostrophe ends each segment, + separates elements and : separates
                    // components. Every segment is followed by CRLF so the count at the end can
                    // split on line breaks. In this layout SO follows Edit1 in the sender element,
                    // and CUSTNO serves as the interchange reference here and the message
                    // reference in UNH.
                    aCont = aCont + "UNB+UNOC:2+" + Edit1.Text.Trim() + "SO:ZZZ+" + Edit3.Text.Trim() + ":ZZZ+" + expVocAll.getdate("", 2) + "+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "UNH+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "+IFTMIN:D:99B:UN'\r\n";
                    // BGM carries 335, MBLNO followed by the letters SO, and RadioGroup3's value.
                    aCont = aCont + "BGM+335+" + t_TopSeaeSearch.MBLNO.ToString().Trim() + "SO+" + RadioGroup3.SelectedValue.ToString().Trim() + "'\r\n";
                    aCont = aCont + "DTM+137:" + expVocAll.getdate("", 1) + ":203'\r\n";
                    // SERVICE is compared upper-cased, so "door-door" also matches. CY-CY and
                    // OTHER both give 30, and any other service writes no TSR segment.
                    if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "DOOR-DOOR")
                    { aCont = aCont + "TSR+27+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "DOOR-CY")
                    { aCont = aCont + "TSR+28+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "CY-DOOR")
                    { aCont = aCont + "TSR+29+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "CY-CY")
                    { aCont = aCont + "TSR+30+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "OTHER")
                    { aCont = aCont + "TSR+30+2'\r\n"; }


                    // The place for the payment text prefers PREPARDAT and uses PAYABLEAT only
                    // when PREPARDAT is empty.
                    if (t_TopSeaeSearch.PREPARDAT.ToString().Trim() != "")
                    {
                        sCont = expVocAll.getEDIFormat(t_TopSeaeSearch.PREPARDAT.ToString().Trim());
                    }
                    else if (t_TopSeaeSearch.PAYABLEAT.ToString().Trim() != "")
                    {
                        sCont = expVocAll.getEDIFormat(t_TopSeaeSearch.PAYABLEAT.ToString().Trim());
                    }

                    // REMARK's CRLFs become " \n" before getEDIFormat, so a multi-line remark
                    // stays on one output line; the count at the end splits on CRLF and would
                    // otherwise count each remark line as a segment. Example: BLFRT "FREIGHT
                    // PREPAID", SERVICE "CY-CY", PKGS 10 and KINDPKGS "CTNS" give "FREIGHT PREPAID
                    // Payable at <place> CY-CY 10CTNS <remark>".
                    aCont = aCont + "FTX+AAI+++" + t_TopSeaeSearch.BLFRT.ToString().Trim() + " Payable at " + sCont + " " + t_TopSeaeSearch.SERVICE.ToString().Trim() + " " + t_TopSeaeSearch.PKGS.ToString().Trim() + t_TopSeaeSearch.KINDPKGS.ToString().Trim() + " " + expVocAll.getEDIFormat(t_TopSeaeSearch.REMARK.ToString().Trim().Replace("\r\n", " \n")) + "'\r\n";
                    // Totals written as stored: KGS with unit KGM, PKGS, and CBM with unit MTQ.
                    aCont = aCont + "CNT+7:" + t_TopSeaeSearch.KGS.ToString().Trim() + ":KGM'\r\n";
                    aCont = aCont + "CNT+11:" + t_TopSeaeSearch.PKGS.ToString().Trim() + "'\r\n";
                    aCont = aCont + "CNT+15:" + t_TopSeaeSearch.CBM.ToString().Trim() + ":MTQ'\r\n";

                    // BLFRT is matched upper-cased. FREIGHT COLLECT uses the discharge port id
                    // with PAYABLEAT; FREIGHT PREPAID and every other value use the load port id
                    // with PREPARDAT.
                    if (t_TopSeaeSearch.BLFRT.ToString().Trim().ToUpper() == "FREIGHT PREPAID")
                    {
                        aCont = aCont + "LOC+57+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + "::6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.PREPARDAT.ToString().Trim()) + "'\r\n";
                    }
                    else if (t_TopSeaeSearch.BLFRT.ToString().Trim().ToUpper() == "FREIGHT COLLECT")
                    {
                        aCont = aCont + "LOC+57+" + t_TopSeaeSearch.PORTDISCHARGEID.ToString().Trim() + "::6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.PAYABLEAT.ToString().Trim()) + "'\r\n";
                    }
                    else
                    {
                        aCont = aCont + "LOC+57+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + "::6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.PREPARDAT.ToString().Trim()) + "'\r\n";
                    }

                    // MBLNO is sent as both the BN and the BM reference in this layout; layout 1
                    // prefers ORDERNO for BN.
                    aCont = aCont + "RFF+BN:" + t_TopSeaeSearch.MBLNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "RFF+BM:" + t_TopSeaeSearch.MBLNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "RFF+CT:" + t_TopSeaeSearch.CONTRACTNO.ToString().Trim() + "'\r\n";
                    // Any BLFRT containing PREPAID, checked upper-cased, gives P; everything else,
                    // including an empty value, gives C.
                    if (t_TopSeaeSearch.BLFRT.ToString().Trim().ToUpper().IndexOf("PREPAID") > -1) { aCont = aCont + "CPI+4++P'\r\n"; }
                    else { aCont = aCont + "CPI+4++C'\r\n"; }
                    // The voyage goes through CutVoyNo before TDT; the formatted vessel name fills
                    // the last component.
                    aCont = aCont + "TDT+20+" + expVocAll.CutVoyNo(t_TopSeaeSearch.VOYNO.ToString().Trim()) + "+1+++++:::" + expVocAll.getEDIFormat(t_TopSeaeSearch.VESSEL.ToString().Trim()) + "'\r\n";
                    aCont = aCont + "LOC+9+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + ":139:6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.PORTLOAD.ToString().Trim()) + "'\r\n";
                    // ETD goes through getdate with 1 as the second argument, as the DTM+137 value
                    // does.
                    aCont = aCont + "DTM+133:" + expVocAll.getdate(t_TopSeaeSearch.ETD.ToString().Trim(), 1) + ":102'\r\n";
                    aCont = aCont + "LOC+88+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + ":139:6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.PORTLOAD.ToString().Trim()) + "'\r\n";
                    aCont = aCont + "LOC+11+" + t_TopSeaeSearch.PORTDISCHARGEID.ToString().Trim() + ":139:6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.PORTDISCHARGE.ToString().Trim()) + "'\r\n";
                    aCont = aCont + "LOC+7+" + t_TopSeaeSearch.DESTINATIONID.ToString().Trim() + ":139:6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.DESTINATION.ToString().Trim()) + "'\r\n";
                    // Collects shipper text that does not fit in NAD+CZ. The ".*" prefix pairs
                    // with the "*" marker written after the fifth NAD component and is sent at the
                    // start of the overflow FTX+AAA text. If nothing overflows it becomes "", and
                    // if SHIPPER is empty it stays ".*"; both fail the Length > 2 check before
                    // output.
                    String aArray = ".*";
                    String strTemp;
                    strTemp = t_TopSeaeSearch.SHIPPER.ToString().Trim();
                    // Each CRLF-separated line of SHIPPER is broken up separately. Blank lines are
                    // dropped, and an empty SHIPPER writes no NAD+CZ at all.
                    string[] bArray = (strTemp.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bArray.Length > 0)
                    {
                        aCont = aCont + "NAD+CZ+++";
                        ArrayList alOne = new ArrayList();
                        int intTemp;
                        int intCheckCount;
                        string strAddress;
                        int intPosition;
                        // Fills alOne with pieces of at most 35 characters; text from one line is
                        // never joined with the next line.
                        for (intTemp = 0; intTemp < bArray.Length; intTemp++)
                        {
                            strTemp = bArray[intTemp].ToString().Trim();
                            // The number of passes is Length/35 + 1, fixed from the line's length
                            // on entry. Example: a 50-character line gets 2 passes. If getEDISUB
                            // returned 30 for its first 35 characters, pass one adds 30 characters
                            // and pass two adds the trimmed remainder of about 20.
                            for (intCheckCount = 0; intCheckCount < ((strTemp.Length / 35) + 1); intCheckCount++)
                            {
                                if (strTemp.Length < 36)
                                {
                                    alOne.Add(strTemp);
                                }
                                else
                                {
                                    // The cut position comes from getEDISUB applied to the first
                                    // 35 characters; the text after that position is what the next
                                    // pass works on.
                                    strAddress = strTemp.Trim().Substring(0, 35);
                                    intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    alOne.Add(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                            }
                        }
                        int intTime = 0;
                        // Writes at most five pieces as components of NAD+CZ, each followed by
                        // ":".
                        while (intTime < 5)
                        {
                            try
                            {
                                // Six or more pieces count as overflow; only then does the fifth
                                // component get the "*" marker.
                                if (alOne.Count > 5)
                                {
                                    // Index 4 is the fifth component. If it is 35 characters or
                                    // longer, it is cut within 34 so the piece plus "*" fits in
                                    // 35, and its leftover goes into aArray ahead of the later
                                    // pieces.
                                    if (intTime == 4)
                                    {
                                        strTemp = alOne[intTime].ToString().Trim();
                                        if (strTemp.Length < 35)
                                        {
                                            aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + "*:";
                                        }
                                        else
                                        {
                                            strAddress = strTemp.Trim().Substring(0, 34);
                                            intPosition = expVocAll.getEDISUB(strAddress, 34);
                                            strAddress = strAddress.Trim().Substring(0, intPosition);
                                            aCont = aCont + expVocAll.getEDIFormat(strAddress.Trim()) + "*:";
                                            strTemp = strTemp.Trim().Substring(intPosition);
                                            aArray = aArray + strTemp.Trim() + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                    }
                                }
                                else
                                {
                                    aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                }
                            }
                            catch (Exception ex)
                            {
                                // With fewer than five pieces, alOne[intTime] throws
                                // ArgumentOutOfRangeException for the missing indexes. The catch
                                // appends nothing, so pieces A, B and C give "NAD+CZ+++A:B:C:"
                                // before the trailing colon is removed.
                                aCont = aCont + "";
                            }
                            intTime += 1;
                        }
                        // Drops the last character, which is the trailing ":" written by the loop.
                        // Example: "NAD+CZ+++A:B:C:" becomes "NAD+CZ+++A:B:C".
                        aCont = aCont.Trim().Substring(0, aCont.Trim().Length - 1);
                        // Pieces from index 5 on are queued in aArray, one per CRLF line; with
                        // five or fewer pieces aArray is cleared. Example: seven short pieces give
                        // "NAD+CZ+++P0:P1:P2:P3:P4*" and aArray ".*P5\r\nP6\r\n".
                        if (alOne.Count > 5)
                        {
                            for (intTime = 5; intTime < alOne.Count; intTime++)
                            {
                                aArray = aArray + alOne[intTime].ToString().Trim() + "\r\n";
                            }
                        }
                        else
                        {
                            aArray = "";
                        }
                        aCont = aCont + "'\r\n";
                    }
                    // Consignee overflow buffer, using the same scheme as aArray with ".**" and
                    // the "**" marker; it is checked with Length > 3 before output.
                    String bArray1 = ".**";
                    strTemp = t_TopSeaeSearch.CONSIGNEE.ToString().Trim();
                    string[] bArray11 = (strTemp.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bArray11.Length > 0)
                    {
                        aCont = aCont + "NAD+CN+++";
                        ArrayList alOne = new ArrayList();
                        int intTemp;
                        int intCheckCount;
                        string strAddress;
                        int intPosition;
                        for (intTemp = 0; intTemp < bArray11.Length; intTemp++)
                        {
                            strTemp = bArray11[intTemp].ToString().Trim();
                            for (intCheckCount = 0; intCheckCount < ((strTemp.Length / 35) + 1); intCheckCount++)
                            {
                                if (strTemp.Length < 36)
                                {
                                    alOne.Add(strTemp);
                                }
                                else
                                {
                                    strAddress = strTemp.Trim().Substring(0, 35);
                                    intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    alOne.Add(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                            }
                        }
                        int intTime = 0;
                        while (intTime < 5)
                        {
                            try
                            {
                                if (alOne.Count > 5)
                                {
                                    if (intTime == 4)
                                    {
                                        strTemp = alOne[intTime].ToString().Trim();
                                        // The fifth consignee piece is cut within 33 characters so
                                        // it plus "**" fits in 35.
                                        if (strTemp.Length < 34)
                                        {
                                            aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + "**:";
                                        }
                                        else
                                        {
                                            strAddress = strTemp.Trim().Substring(0, 33);
                                            intPosition = expVocAll.getEDISUB(strAddress, 33);
                                            strAddress = strAddress.Trim().Substring(0, intPosition);
                                            aCont = aCont + expVocAll.getEDIFormat(strAddress.Trim()) + "**:";
                                            strTemp = strTemp.Trim().Substring(intPosition);
                                            // The leftover of a cut fifth consignee piece is
                                            // appended to aArray, the shipper buffer, not to
                                            // bArray1.
                                            aArray = aArray + strTemp.Trim() + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                    }
                                }
                                else
                                {
                                    aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                }
                            }
                            catch (Exception ex)
                            {
                                aCont = aCont + "";
                            }
                            intTime += 1;
                        }
                        aCont = aCont.Trim().Substring(0, aCont.Trim().Length - 1);
                        if (alOne.Count > 5)
                        {
                            for (intTime = 5; intTime < alOne.Count; intTime++)
                            {
                                bArray1 = bArray1 + alOne[intTime].ToString().Trim() + "\r\n";
                            }
                        }
                        else
                        {
                            bArray1 = "";
                        }
                        aCont = aCont + "'\r\n";
                    }
                    // Notify-party overflow buffer with the prefix ".***"; it is checked with
                    // Length > 4 before output.
                    String cArray = ".***";
                    strTemp = t_TopSeaeSearch.NOTIFYPARTY.ToString().Trim();
                    string[] bArray12 = (strTemp.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bArray12.Length > 0)
                    {
                        aCont = aCont + "NAD+NI+++";
                        ArrayList alOne = new ArrayList();
                        int intTemp;
                        int intCheckCount;
                        string strAddress;
                        int intPosition;
                        for (intTemp = 0; intTemp < bArray12.Length; intTemp++)
                        {
                            strTemp = bArray12[intTemp].ToString().Trim();
                            for (intCheckCount = 0; intCheckCount < ((strTemp.Length / 35) + 1); intCheckCount++)
                            {
                                if (strTemp.Length < 36)
                                {
                                    alOne.Add(strTemp);
                                }
                                else
                                {
                                    strAddress = strTemp.Trim().Substring(0, 35);
                                    intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    alOne.Add(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                            }
                        }
                        int intTime = 0;
                        while (intTime < 5)
                        {
                            try
                            {
                                if (alOne.Count > 5)
                                {
                                    if (intTime == 4)
                                    {
                                        strTemp = alOne[intTime].ToString().Trim();
                                        // The fifth notify piece is cut within 32 characters so it
                                        // plus "***" fits in 35. In the shorter case on the next
                                        // line, the piece is written without getEDIFormat.
                                        if (strTemp.Length < 33)
                                        {
                                            aCont = aCont + alOne[intTime].ToString().Trim() + "***:";
                                        }
                                        else
                                        {
                                            strAddress = strTemp.Trim().Substring(0, 32);
                                            intPosition = expVocAll.getEDISUB(strAddress, 32);
                                            strAddress = strAddress.Trim().Substring(0, intPosition);
                                            aCont = aCont + expVocAll.getEDIFormat(strAddress.Trim()) + "***:";
                                            strTemp = strTemp.Trim().Substring(intPosition);
                                            // As with the consignee, the remainder of a cut fifth
                                            // notify piece goes into aArray.
                                            aArray = aArray + strTemp.Trim() + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                    }
                                }
                                else
                                {
                                    aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                }
                            }
                            catch (Exception ex)
                            {
                                aCont = aCont + "";
                            }
                            intTime += 1;
                        }
                        aCont = aCont.Trim().Substring(0, aCont.Trim().Length - 1);
                        if (alOne.Count > 5)
                        {
                            // When the notify party overflows, another "***" is appended after the
                            // trailing colon is cut, so the last component ends with the loop's
                            // "***" followed by this one.
                            aCont = aCont + "***";
                            for (intTime = 5; intTime < alOne.Count; intTime++)
                            {
                                cArray = cArray + alOne[intTime].ToString().Trim() + "\r\n";
                            }
                        }
                        else
                        {
                            cArray = "";
                        }
                        aCont = aCont + "'\r\n";
                    }
                    // Carrier party: VESSELID in the id element and the formatted CARRIER as the
                    // name.
                    aCont = aCont + "NAD+CA+" + t_TopSeaeSearch.VESSELID.ToString().Trim() + ":160:86++" + expVocAll.getEDIFormat(t_TopSeaeSearch.CARRIER.ToString().Trim()) + "'\r\n";
                    // Door-related services add parties built from the form and record. DOOR-DOOR
                    // writes NAD+SF from Edit12 and NAD+ST from the shipper text, DOOR-CY writes
                    // only NAD+SF, and CY-DOOR writes only NAD+ST from the consignee. Each is
                    // followed by CTA and COM lines from Edit7, Edit5 and Edit6.
                    if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "DOOR-DOOR")
                    {
                        // CRLFs become " \n" so the party text is handled as one string and adds
                        // no lines to the segment count.
                        strTemp = Edit12.Text.Trim().Replace("\r\n", " \n");
                        int ijk = 0;
                        // Text over 35 characters is split. The first 35 go in their own element,
                        // then up to five more pieces, cut by getEDISUB at 35, are joined with ":"
                        // in the next element. Example: 100 characters give 35, then a piece cut
                        // from the next 35, then the rest once it is under 36. Text beyond five
                        // extra pieces is dropped by the ijk limit.
                        if (strTemp.Length > 35)
                        {
                            aCont = aCont + "NAD+SF+++" + strTemp.Trim().Substring(0, 35) + "+";
                            strTemp = strTemp.Trim().Substring(35);
                            while (strTemp.Length > 0)
                            {
                                if (strTemp.Length < 36)
                                {
                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strTemp);
                                    strTemp = "";
                                }
                                else
                                {
                                    string strAddress = strTemp.Trim().Substring(0, 35);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);

                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                                ijk++;
                                if (strTemp.Trim() == "")
                                {
                                    break;
                                }
                                if (ijk == 5)
                                {
                                    break;
                                }
                            }
                            aCont = aCont + "'\r\n";
                        }
                        else
                        {
                            // Text of up to 35 characters fits in a single element.
                            aCont = aCont + "NAD+SF+++" + expVocAll.getEDIFormat(strTemp.Trim()) + "'\r\n";
                        }
                        aCont = aCont + "CTA+IC+:" + Edit7.Text.Trim() + "'\r\n";
                        aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                        aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";
                        // The ship-to text normally comes from SHIPPER, but if SHIPPER contains TO
                        // ORDER or SAME AS, checked upper-cased, NOTIFYPARTY is used instead.
                        strTemp = t_TopSeaeSearch.SHIPPER.ToString().Trim().Replace("\r\n", " \n");
                        if (strTemp.Trim().ToUpper().IndexOf("TO ORDER") > -1 || strTemp.Trim().ToUpper().IndexOf("SAME AS") > -1)
                        {
                            strTemp = t_TopSeaeSearch.NOTIFYPARTY.ToString().Trim().Replace("\r\n", " \n");
                        }
                        ijk = 0;
                        if (strTemp.Length > 35)
                        {
                            aCont = aCont + "NAD+ST+++" + strTemp.Trim().Substring(0, 35) + "+";
                            strTemp = strTemp.Trim().Substring(35);
                            while (strTemp.Length > 0)
                            {
                                if (strTemp.Length < 36)
                                {
                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strTemp);
                                    strTemp = "";
                                }
                                else
                                {
                                    string strAddress = strTemp.Trim().Substring(0, 35);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                                ijk++;
                                if (strTemp.Trim() == "")
                                {
                                    break;
                                }
                                if (ijk == 5)
                                {
                                    break;
                                }
                            }
                            aCont = aCont + "'\r\n";
                        }
                        else
                        {
                            aCont = aCont + "NAD+ST+++" + expVocAll.getEDIFormat(strTemp.Trim()) + "'\r\n";
                        }
                        aCont = aCont + "CTA+IC+:" + Edit7.Text.Trim() + "'\r\n";
                        aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                        aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";
                    }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "DOOR-CY")
                    {
                        // DOOR-CY repeats the NAD+SF splitting above; here the first 35 characters
                        // also go through getEDIFormat.
                        strTemp = Edit12.Text.Trim().Replace("\r\n", " \n");
                        int ijk = 0;
                        if (strTemp.Length > 35)
                        {
                            aCont = aCont + "NAD+SF+++" + expVocAll.getEDIFormat(strTemp.Trim().Substring(0, 35)) + "+";
                            strTemp = strTemp.Trim().Substring(35);
                            while (strTemp.Length > 0)
                            {
                                if (strTemp.Length < 36)
                                {
                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strTemp);
                                    strTemp = "";
                                }
                                else
                                {
                                    string strAddress = strTemp.Trim().Substring(0, 35);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);

                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                                ijk++;
                                if (strTemp.Trim() == "")
                                {
                                    break;
                                }
                                if (ijk == 5)
                                {
                                    break;
                                }
                            }
                            aCont = aCont + "'\r\n";
                        }
                        else
                        {
                            aCont = aCont + "NAD+SF+++" + expVocAll.getEDIFormat(strTemp.Trim()) + "'\r\n";
                        }
                        aCont = aCont + "CTA+IC+:" + Edit7.Text.Trim() + "'\r\n";
                        aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                        aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";
                    }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim().ToUpper() == "CY-DOOR")
                    {
                        // CY-DOOR builds NAD+ST from CONSIGNEE with the same 35-character
                        // splitting.
                        strTemp = t_TopSeaeSearch.CONSIGNEE.ToString().Trim().Replace("\r\n", " \n");
                        int ijk = 0;
                        if (strTemp.Length > 35)
                        {
                            aCont = aCont + "NAD+ST+++" + expVocAll.getEDIFormat(strTemp.Trim().Substring(0, 35)) + "+";
                            strTemp = strTemp.Trim().Substring(35);
                            while (strTemp.Length > 0)
                            {
                                if (strTemp.Length < 36)
                                {
                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strTemp);
                                    strTemp = "";
                                }
                                else
                                {
                                    string strAddress = strTemp.Trim().Substring(0, 35);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);

                                    aCont = aCont + ":" + expVocAll.getEDIFormat(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                                ijk++;
                                if (strTemp.Trim() == "")
                                {
                                    break;
                                }
                                if (ijk == 5)
                                {
                                    break;
                                }
                            }
                            aCont = aCont + "'\r\n";
                        }
                        else
                        {
                            aCont = aCont + "NAD+ST+++" + expVocAll.getEDIFormat(strTemp.Trim()) + "'\r\n";
                        }
                        aCont = aCont + "CTA+IC+:" + Edit7.Text.Trim() + "'\r\n";
                        aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                        aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";
                    }
                    // Edit2 goes into NAD+FW as one element up to 35 characters, and as 35 plus
                    // the rest up to 70. Above 70 only the first 70 are sent. Example: 50
                    // characters give 35 + 15; 90 give 35 + 35, and the last 20 are dropped.
                    if (Edit2.Text.Trim().Length <= 35)
                    {
                        aCont = aCont + "NAD+FW+SAMPLEFWD:160:86++" + Edit2.Text.Trim() + "'\r\n";
                    }
                    else if (Edit2.Text.Trim().Length > 70)
                    {
                        aCont = aCont + "NAD+FW+SAMPLEFWD:160:86++" + Edit2.Text.Trim().Substring(0, 35) + "+" + Edit2.Text.Trim().Substring(35, 35) + "'\r\n";
                    }
                    else
                    {
                        aCont = aCont + "NAD+FW+SAMPLEFWD:160:86++" + Edit2.Text.Trim().Substring(0, 35) + "+" + Edit2.Text.Trim().Substring(35) + "'\r\n";
                    }
                    // NAD+HI uses the same Edit2 split; both segments carry the fixed SAMPLEFWD
                    // id.
                    if (Edit2.Text.Trim().Length <= 35)
                    {
                        aCont = aCont + "NAD+HI+SAMPLEFWD:160:86++" + Edit2.Text.Trim() + "'\r\n";
                    }
                    else if (Edit2.Text.Trim().Length > 70)
                    {
                        aCont = aCont + "NAD+HI+SAMPLEFWD:160:86++" + Edit2.Text.Trim().Substring(0, 35) + "+" + Edit2.Text.Trim().Substring(35, 35) + "'\r\n";
                    }
                    else
                    {
                        aCont = aCont + "NAD+HI+SAMPLEFWD:160:86++" + Edit2.Text.Trim().Substring(0, 35) + "+" + Edit2.Text.Trim().Substring(35) + "'\r\n";
                    }
                    // One contact block after NAD+HI, taken from Edit7, Edit5 and Edit6.
                    aCont = aCont + "CTA+IC+:" + Edit7.Text.Trim() + "'\r\n";
                    aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                    aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";

                    // NAD+MR sends Edit2 unsplit, whatever its length, followed only by the Edit7
                    // contact and the Edit6 COM line.
                    aCont = aCont + "NAD+MR+++" + Edit2.Text.Trim() + "'\r\n";
                    aCont = aCont + "CTA+NT+:" + Edit7.Text.Trim() + "'\r\n";
                    aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";
                    // Looks up the code for KINDPKGS in code_package. Single quotes are doubled so
                    // the value stays inside the SQL string literal, and sCont then holds the
                    // returned code for GID.
                    sCont = t_allDa.GetStrSQL("EDICODE", "select EDICODE from code_package where pkgs='" + expVocAll.getEDIFormat(t_TopSeaeSearch.KINDPKGS.ToString().Trim()).Replace("'", "''") + "'");
                    // GID carries the package count, the looked-up code and the formatted package
                    // kind.
                    aCont = aCont + "GID+1+" + t_TopSeaeSearch.PKGS.ToString().Trim() + ":" + sCont.Trim() + "::6:" + expVocAll.getEDIFormat(t_TopSeaeSearch.KINDPKGS.ToString().Trim()) + "'\r\n";

                   
                    // DESCRIPTION is written line by line as FTX+AAA segments, with each line cut
                    // into pieces shorter than 51 characters.
                    sCont = t_TopSeaeSearch.DESCRIPTION.ToString().Trim();
                    if (sCont.Trim() != "")
                    {
                        string[] bArray13 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray13.Length; ii++)
                        {
                            sCont = bArray13[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                // Example: for a 120-character line, the first 50 are cut at
                                // getEDISUB's position, the trimmed rest is cut the same way, and
                                // so on until what remains is under 51 and is written whole.
                                if (sCont.Length < 51)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 50);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 50);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    // aArray holds the shipper overflow; Length > 2 means it has content beyond
                    // its ".*" prefix. The first FTX line starts with ".*", pairing it with the
                    // "*" marker in NAD+CZ.
                    sCont = aArray.Trim();
                    if (sCont.Trim().Length > 2)
                    {
                        string[] bArray14 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray14.Length; ii++)
                        {
                            sCont = bArray14[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 51)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 50);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 50);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    // Consignee overflow: Length > 3 means more than the ".**" prefix.
                    sCont = bArray1.Trim();
                    if (sCont.Trim().Length > 3)
                    {
                        string[] bArray15 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray15.Length; ii++)
                        {
                            sCont = bArray15[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 51)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 50);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 50);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    // Notify overflow: Length > 4 means more than the ".***" prefix.
                    sCont = cArray.Trim();
                    if (sCont.Trim().Length > 4)
                    {
                        string[] bArray16 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray16.Length; ii++)
                        {
                            sCont = bArray16[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 51)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 50);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 50);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    // Weight and volume for the whole record follow all the free text.
                    aCont = aCont + "MEA+AAE+WT+KGM:" + t_TopSeaeSearch.KGS.ToString().Trim() + "'\r\n";
                    aCont = aCont + "MEA+AAE+AAW+MTQ:" + t_TopSeaeSearch.CBM.ToString().Trim() + "'\r\n";

                    // Each MARKS line becomes PCI segments, cut into pieces under 51 characters
                    // like the description.
                    sCont = t_TopSeaeSearch.MARKS.ToString().Trim();
                    if (sCont.Trim() != "")
                    {
                        string[] bArray17 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray17.Length; ii++)
                        {
                            sCont = bArray17[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 51)
                                {
                                    aCont = aCont + "PCI++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 50);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 50);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "PCI++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }

                    // CARGOID "D" adds a DGS segment with DCLASS and DUNNO, plus a contact from
                    // Edit7 and Edit5.
                    if (t_TopSeaeSearch.CARGOID.ToString().Trim() == "D")
                    {
                        aCont = aCont + "DGS+IMD+" + t_TopSeaeSearch.DCLASS.ToString().Trim() + "+" + t_TopSeaeSearch.DUNNO.ToString().Trim() + "'\r\n";
                        aCont = aCont + "CTA+HG+:" + expVocAll.getEDIFormat(Edit7.Text.Trim()) + "'\r\n";
                        aCont = aCont + "COM+" + expVocAll.getEDIFormat(Edit5.Text.Trim()) + ":TE'\r\n";
                    }
                   
                    DataSet ds = new DataSet();
                    // Loads this record's container rows by BSNO, with EDICODE looked up in
                    // code_ctn from CTNALL; BSNO's quotes are doubled for the literal.
                    ds = t_allDa.GetAllSQL("select *,EDICODE=(select EDICODE from code_ctn where CTN=op_ctn.CTNALL),pkEDICODE1=(select EDICODE from code_package where PKGS=op_ctn.KINDPKGS) from op_ctn where bsno='" + t_TopSeaeSearch.BSNO.ToString().Trim().Replace("'", "''") + "'");
                    // Every table and row of the result is written; no rows means no equipment
                    // segments.
                    if (ds != null)
                    {
                        foreach (DataTable table in ds.Tables)
                        {
                            foreach (DataRow dr in table.Rows)
                            {
                                // ISCONTAINERSOC picks the last EQD element: 1 when set, 2
                                // otherwise. This layout leaves the number element of EQD empty
                                // and sends CTNNUM in EQN.
                                if (t_TopSeaeSearch.ISCONTAINERSOC)
                                {
                                    aCont = aCont + "EQD+CN++" + dr["EDICODE"].ToString().Trim() + "+1'\r\n";
                                }
                                else
                                {
                                    aCont = aCont + "EQD+CN++" + dr["EDICODE"].ToString().Trim() + "+2'\r\n";
                                }
                                aCont = aCont + "EQN+" + dr["CTNNUM"].ToString().Trim() + "'\r\n";
                                // CARGOID "R" repeats the record's REEFERF and TEMPSET under every
                                // container.
                                if (t_TopSeaeSearch.CARGOID.ToString().Trim() == "R")
                                {
                                    aCont = aCont + "MEA+AAE+AAS+CBM:" + t_TopSeaeSearch.REEFERF.ToString().Trim() + "'\r\n";
                                    aCont = aCont + "TMP+2+" + t_TopSeaeSearch.TEMPSET.ToString().Trim() + ":CEL'\r\n";
                                }
                            }
                        }
                    }
                    // Counts the CRLF lines written since intMsgStart, UNB included. Because UNB
                    // is counted and UNT is not yet written, the number equals the segments from
                    // UNH through UNT. Example: UNB, UNH and 38 further segments give 40 lines, so
                    // UNT+40. Empty lines are not counted, and a segment containing only a bare \n
                    // still counts as one line.
                    sCont = aCont.Substring(intMsgStart).Trim();
                    string[] bArrayAll = sCont.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    sCont = bArrayAll.Length.ToString().Trim();
                    // UNT and UNZ repeat CUSTNO, the reference used in UNH and UNB; UNZ states one
                    // message.
                    aCont = aCont + "UNT+" + sCont + "+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "UNZ+1+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "'\r\n";
                }
            }
            else if (RadioGroup1.SelectedValue.ToString().Trim() == "1")
            {
                // Layout "1": BGM 340, no DTM, free text in pieces of up to 512, LOC+73, an
                // ORDERNO-based BN reference, DOC from NOBILL and ISSUETYPE, PIA lines,
                // description in pieces of up to 26, per-container SGP, MEA and SEL segments, and
                // NAD+HI as the only form-built party.
                for (k = 0; k < aID.Length; k++)
                {
                    t_TopSeaeSearch = Da.GetID(aID[k].ToString().Trim());
                    strVoy = t_TopSeaeSearch.VESSEL.ToString().Trim() + " " + t_TopSeaeSearch.VOYNO.ToString().Trim();
                    int intMsgStart = aCont.Length;
                    // Unlike layout 0, the sender element is Edit1 without the SO suffix.
                    aCont = aCont + "UNB+UNOC:2+" + Edit1.Text.Trim() + ":ZZZ+" + Edit3.Text.Trim() + ":ZZZ+" + expVocAll.getdate("", 2) + "+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "UNH+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "+IFTMIN:D:99B:UN'\r\n";
                    // MBLNO is sent unchanged here, without the SO suffix.
                    aCont = aCont + "BGM+340+" + t_TopSeaeSearch.MBLNO.ToString().Trim() + "+" + RadioGroup3.SelectedValue.ToString().Trim() + "'\r\n";
                    // These comparisons are case-sensitive, unlike layout 0, so only exactly
                    // matching upper-case SERVICE values produce a TSR.
                    if (t_TopSeaeSearch.SERVICE.ToString().Trim() == "DOOR-DOOR")
                    { aCont = aCont + "TSR+27+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim() == "DOOR-CY")
                    { aCont = aCont + "TSR+28+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim() == "CY-DOOR")
                    { aCont = aCont + "TSR+29+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim() == "CY-CY")
                    { aCont = aCont + "TSR+30+2'\r\n"; }
                    else if (t_TopSeaeSearch.SERVICE.ToString().Trim() == "OTHER")
                    { aCont = aCont + "TSR+30+2'\r\n"; }

                    if (t_TopSeaeSearch.PREPARDAT.ToString().Trim() != "")
                    {
                        sCont = expVocAll.getEDIFormat(t_TopSeaeSearch.PREPARDAT.ToString().Trim());
                    }
                    // Both checks run, so PAYABLEAT wins when both places are set; layout 0
                    // prefers PREPARDAT.
                    if (t_TopSeaeSearch.PAYABLEAT.ToString().Trim() != "")
                    {
                        sCont = expVocAll.getEDIFormat(t_TopSeaeSearch.PAYABLEAT.ToString().Trim());
                    }
                    // The whole payment text is built in sCont. REMARK keeps its line breaks here,
                    // so the split below turns each CRLF-separated line left after getEDIFormat
                    // into its own FTX+AAI.
                    sCont = t_TopSeaeSearch.BLFRT.ToString().Trim() + " Payable at " + sCont.Trim() + " " + t_TopSeaeSearch.SERVICE.ToString().Trim() + " " + t_TopSeaeSearch.PKGS.ToString().Trim() + t_TopSeaeSearch.KINDPKGS.ToString().Trim() + " " + expVocAll.getEDIFormat(t_TopSeaeSearch.REMARK.ToString().Trim()) + " ";
                    string[] bArray18 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int ij = 0; ij < bArray18.Length; ij++)
                    {
                        sCont = bArray18[ij].ToString().Trim();
                        while (sCont.Length > 0)
                        {
                            // Each line is sent in pieces under 513 characters; a 1,100-character
                            // line, for example, needs at least three FTX+AAI segments.
                            if (sCont.Length < 513)
                            {
                                aCont = aCont + "FTX+AAI+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                sCont = "";
                            }
                            else
                            {
                                string strAddress = sCont.Trim().Substring(0, 512);
                                int intPosition = expVocAll.getEDISUB(strAddress, 512);
                                strAddress = strAddress.Trim().Substring(0, intPosition);
                                aCont = aCont + "FTX+AAI+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                sCont = sCont.Trim().Substring(intPosition);
                            }
                        }
                    }
                    aCont = aCont + "CNT+7:" + t_TopSeaeSearch.KGS.ToString().Trim() + ":KGM'\r\n";
                    aCont = aCont + "CNT+11:" + t_TopSeaeSearch.PKGS.ToString().Trim() + "'\r\n";
                    aCont = aCont + "CNT+15:" + t_TopSeaeSearch.CBM.ToString().Trim() + ":MTQ'\r\n";
                    // Same LOC+57 choice as layout 0, but BLFRT is compared exactly and the place
                    // names are written without getEDIFormat.
                    if (t_TopSeaeSearch.BLFRT.ToString().Trim() == "FREIGHT PREPAID")
                    {
                        aCont = aCont + "LOC+57+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + "::6:" + t_TopSeaeSearch.PREPARDAT.ToString().Trim() + "'\r\n";
                    }
                    else if (t_TopSeaeSearch.BLFRT.ToString().Trim() == "FREIGHT COLLECT")
                    {
                        aCont = aCont + "LOC+57+" + t_TopSeaeSearch.PORTDISCHARGEID.ToString().Trim() + "::6:" + t_TopSeaeSearch.PAYABLEAT.ToString().Trim() + "'\r\n";
                    }
                    else
                    {
                        aCont = aCont + "LOC+57+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + "::6:" + t_TopSeaeSearch.PREPARDAT.ToString().Trim() + "'\r\n";
                    }

                    // Issue place id and name, written without getEDIFormat.
                    aCont = aCont + "LOC+73+" + t_TopSeaeSearch.ISSUEPLACEID.ToString().Trim() + "::6:" + t_TopSeaeSearch.ISSUEPLACE.ToString().Trim() + "'\r\n";
                    // The BN reference is ORDERNO when present, otherwise MBLNO.
                    if (t_TopSeaeSearch.ORDERNO.ToString().Trim() == "")
                    {
                        aCont = aCont + "RFF+BN:" + t_TopSeaeSearch.MBLNO.ToString().Trim() + "'\r\n";
                    }
                    else
                    {
                        aCont = aCont + "RFF+BN:" + t_TopSeaeSearch.ORDERNO.ToString().Trim() + "'\r\n";
                    }
                    aCont = aCont + "RFF+BM:" + t_TopSeaeSearch.MBLNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "RFF+CT:" + t_TopSeaeSearch.CONTRACTNO.ToString().Trim() + "'\r\n";
                    // The PREPAID check here is case-sensitive, unlike layout 0.
                    if (t_TopSeaeSearch.BLFRT.ToString().Trim().IndexOf("PREPAID") > -1) { aCont = aCont + "CPI+4++P'\r\n"; }
                    else { aCont = aCont + "CPI+4++C'\r\n"; }
                    aCont = aCont + "TDT+20+" + expVocAll.CutVoyNo(t_TopSeaeSearch.VOYNO.ToString().Trim()) + "+1+++++:::" + t_TopSeaeSearch.VESSEL.ToString().Trim() + "'\r\n";
                    aCont = aCont + "LOC+9+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + ":139:6:" + t_TopSeaeSearch.PORTLOAD.ToString().Trim() + "'\r\n";
                    aCont = aCont + "LOC+88+" + t_TopSeaeSearch.PORTLOADID.ToString().Trim() + ":139:6:" + t_TopSeaeSearch.PORTLOAD.ToString().Trim() + "'\r\n";
                    aCont = aCont + "LOC+11+" + t_TopSeaeSearch.PORTDISCHARGEID.ToString().Trim() + ":139:6:" + t_TopSeaeSearch.PORTDISCHARGE.ToString().Trim() + "'\r\n";
                    aCont = aCont + "LOC+7+" + t_TopSeaeSearch.DESTINATIONID.ToString().Trim() + ":139:6:" + t_TopSeaeSearch.DESTINATION.ToString().Trim() + "'\r\n";
                    // The shipper, consignee and notify blocks below follow the same
                    // five-component, overflow-marker scheme as layout 0, with the buffers aArray,
                    // bArray1 and cArray.
                    String aArray = ".*";
                    String strTemp;
                    strTemp = t_TopSeaeSearch.SHIPPER.ToString().Trim();
                    string[] bArray = (strTemp.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bArray.Length > 0)
                    {
                        aCont = aCont + "NAD+CZ+++";
                        ArrayList alOne = new ArrayList();
                        int intTemp;
                        int intCheckCount;
                        string strAddress;
                        int intPosition;
                        for (intTemp = 0; intTemp < bArray.Length; intTemp++)
                        {
                            strTemp = bArray[intTemp].ToString().Trim();
                            for (intCheckCount = 0; intCheckCount < ((strTemp.Length / 35) + 1); intCheckCount++)
                            {
                                if (strTemp.Length < 36)
                                {
                                    alOne.Add(strTemp);
                                }
                                else
                                {
                                    strAddress = strTemp.Trim().Substring(0, 35);
                                    intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    alOne.Add(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                            }
                        }
                        int intTime = 0;
                        while (intTime < 5)
                        {
                            try
                            {
                                if (alOne.Count > 5)
                                {
                                    if (intTime == 4)
                                    {
                                        strTemp = alOne[intTime].ToString().Trim();
                                        if (strTemp.Length < 35)
                                        {
                                            aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + "*:";
                                        }
                                        else
                                        {
                                            strAddress = strTemp.Trim().Substring(0, 34);
                                            intPosition = expVocAll.getEDISUB(strAddress, 34);
                                            strAddress = strAddress.Trim().Substring(0, intPosition);
                                            aCont = aCont + expVocAll.getEDIFormat(strAddress.Trim()) + "*:";
                                            strTemp = strTemp.Trim().Substring(intPosition);
                                            aArray = aArray + strTemp.Trim() + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                    }
                                }
                                else
                                {
                                    aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                }
                            }
                            catch (Exception ex)
                            {
                                aCont = aCont + "";
                            }
                            intTime += 1;
                        }
                        aCont = aCont.Trim().Substring(0, aCont.Trim().Length - 1);
                        if (alOne.Count > 5)
                        {
                            for (intTime = 5; intTime < alOne.Count; intTime++)
                            {
                                aArray = aArray + alOne[intTime].ToString().Trim() + "\r\n";
                            }
                        }
                        else
                        {
                            aArray = "";
                        }
                        aCont = aCont + "'\r\n";
                    }
                    String bArray1 = ".**";
                    strTemp = t_TopSeaeSearch.CONSIGNEE.ToString().Trim();
                    string[] bArray11 = (strTemp.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bArray11.Length > 0)
                    {
                        aCont = aCont + "NAD+CN+++";
                        ArrayList alOne = new ArrayList();
                        int intTemp;
                        int intCheckCount;
                        string strAddress;
                        int intPosition;
                        for (intTemp = 0; intTemp < bArray11.Length; intTemp++)
                        {
                            strTemp = bArray11[intTemp].ToString().Trim();
                            for (intCheckCount = 0; intCheckCount < ((strTemp.Length / 35) + 1); intCheckCount++)
                            {
                                if (strTemp.Length < 36)
                                {
                                    alOne.Add(strTemp);
                                }
                                else
                                {
                                    strAddress = strTemp.Trim().Substring(0, 35);
                                    intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    alOne.Add(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                            }
                        }
                        int intTime = 0;
                        while (intTime < 5)
                        {
                            try
                            {
                                if (alOne.Count > 5)
                                {
                                    if (intTime == 4)
                                    {
                                        strTemp = alOne[intTime].ToString().Trim();
                                        if (strTemp.Length < 34)
                                        {
                                            aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + "**:";
                                        }
                                        else
                                        {
                                            strAddress = strTemp.Trim().Substring(0, 33);
                                            intPosition = expVocAll.getEDISUB(strAddress, 33);
                                            strAddress = strAddress.Trim().Substring(0, intPosition);
                                            aCont = aCont + expVocAll.getEDIFormat(strAddress.Trim()) + "**:";
                                            strTemp = strTemp.Trim().Substring(intPosition);
                                            aArray = aArray + strTemp.Trim() + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                    }
                                }
                                else
                                {
                                    aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                }
                            }
                            catch (Exception ex)
                            {
                                aCont = aCont + "";
                            }
                            intTime += 1;
                        }
                        aCont = aCont.Trim().Substring(0, aCont.Trim().Length - 1);
                        if (alOne.Count > 5)
                        {
                            for (intTime = 5; intTime < alOne.Count; intTime++)
                            {
                                bArray1 = bArray1 + alOne[intTime].ToString().Trim() + "\r\n";
                            }
                        }
                        else
                        {
                            bArray1 = "";
                        }
                        aCont = aCont + "'\r\n";
                    }
                    String cArray = ".***";
                    strTemp = t_TopSeaeSearch.NOTIFYPARTY.ToString().Trim();
                    string[] bArray12 = (strTemp.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bArray12.Length > 0)
                    {
                        aCont = aCont + "NAD+NI+++";
                        ArrayList alOne = new ArrayList();
                        int intTemp;
                        int intCheckCount;
                        string strAddress;
                        int intPosition;
                        for (intTemp = 0; intTemp < bArray12.Length; intTemp++)
                        {
                            strTemp = bArray12[intTemp].ToString().Trim();
                            for (intCheckCount = 0; intCheckCount < ((strTemp.Length / 35) + 1); intCheckCount++)
                            {
                                if (strTemp.Length < 36)
                                {
                                    alOne.Add(strTemp);
                                }
                                else
                                {
                                    strAddress = strTemp.Trim().Substring(0, 35);
                                    intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    alOne.Add(strAddress);
                                    strTemp = strTemp.Trim().Substring(intPosition);
                                }
                            }
                        }
                        int intTime = 0;
                        while (intTime < 5)
                        {
                            try
                            {
                                if (alOne.Count > 5)
                                {
                                    if (intTime == 4)
                                    {
                                        strTemp = alOne[intTime].ToString().Trim();
                                        if (strTemp.Length < 33)
                                        {
                                            aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + "***:";
                                        }
                                        else
                                        {
                                            strAddress = strTemp.Trim().Substring(0, 32);
                                            intPosition = expVocAll.getEDISUB(strAddress, 32);
                                            strAddress = strAddress.Trim().Substring(0, intPosition);
                                            aCont = aCont + expVocAll.getEDIFormat(strAddress.Trim()) + "***:";
                                            strTemp = strTemp.Trim().Substring(intPosition);
                                            aArray = aArray + strTemp.Trim() + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                    }
                                }
                                else
                                {
                                    aCont = aCont + expVocAll.getEDIFormat(alOne[intTime].ToString().Trim()) + ":";
                                }
                            }
                            catch (Exception ex)
                            {
                                aCont = aCont + "";
                            }
                            intTime += 1;
                        }
                        aCont = aCont.Trim().Substring(0, aCont.Trim().Length - 1);
                        if (alOne.Count > 5)
                        {
                            aCont = aCont + "***";
                            for (intTime = 5; intTime < alOne.Count; intTime++)
                            {
                                cArray = cArray + alOne[intTime].ToString().Trim() + "\r\n";
                            }
                        }
                        else
                        {
                            cArray = "";
                        }
                        aCont = aCont + "'\r\n";
                    }
                    // Carrier party, with the CARRIER name written without getEDIFormat.
                    aCont = aCont + "NAD+CA+" + t_TopSeaeSearch.VESSELID.ToString().Trim() + ":160:86++" + t_TopSeaeSearch.CARRIER.ToString().Trim() + "'\r\n";
                    // Layout 1 sends Edit2 unsplit in NAD+HI and writes no NAD+FW, NAD+MR or
                    // door-service parties.
                    aCont = aCont + "NAD+HI+SAMPLEFWD:160:86++" + Edit2.Text.Trim() + "'\r\n";
                    aCont = aCont + "CTA+IC+:" + Edit7.Text.Trim() + "'\r\n";
                    aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                    aCont = aCont + "COM+" + Edit6.Text.Trim() + ":EM'\r\n";
                    // NOBILL words are matched exactly as spelled, including "SERVEN" and "NIGHT".
                    // If none matches, sCont is still the empty string left by the FTX+AAI loop,
                    // so DOC ends with an empty element.
                    if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "ONE")
                        sCont = "1";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "TWO")
                        sCont = "2";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "THREE")
                        sCont = "3";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "FOUR")
                        sCont = "4";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "FIVE")
                        sCont = "5";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "SIX")
                        sCont = "6";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "SERVEN")
                        sCont = "7";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "EIGHT")
                        sCont = "8";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "NIGHT")
                        sCont = "9";
                    else if (t_TopSeaeSearch.NOBILL.ToString().Trim() == "TEN")
                        sCont = "10";
                    // ISSUETYPE selects the DOC code; values not listed, including an empty one,
                    // fall back to 706.
                    string strIssueType = "";
                    if (t_TopSeaeSearch.ISSUETYPE.ToString().Trim() == "正本")
                    {
                        strIssueType = "706";
                        aCont = aCont + "DOC+" + strIssueType + "+++" + sCont + "'\r\n";
                    }
                    else if (t_TopSeaeSearch.ISSUETYPE.ToString().Trim() == "海运单")
                    {
                        strIssueType = "710";
                        aCont = aCont + "DOC+" + strIssueType + "+++" + sCont + "'\r\n";
                    }
                    else if (t_TopSeaeSearch.ISSUETYPE.ToString().Trim() == "BILL COPY")
                    {
                        strIssueType = "707";
                        aCont = aCont + "DOC+" + strIssueType + "+++" + sCont + "'\r\n";
                    }
                    else if (t_TopSeaeSearch.ISSUETYPE.ToString().Trim() == "HOUSE BILL")
                    {
                        strIssueType = "714";
                        aCont = aCont + "DOC+" + strIssueType + "+++" + sCont + "'\r\n";
                    }
                    else if (t_TopSeaeSearch.ISSUETYPE.ToString().Trim() == "正副本")
                    {
                        // "正副本" writes two DOC segments: 706 with the NOBILL number and 707 with a
                        // fixed 1.
                        strIssueType = "706";
                        aCont = aCont + "DOC+" + strIssueType + "+++" + sCont + "'\r\n";
                        strIssueType = "707";
                        aCont = aCont + "DOC+" + strIssueType + "+++1'\r\n";
                    }
                    else
                    {
                        strIssueType = "706";
                        aCont = aCont + "DOC+" + strIssueType + "+++" + sCont + "'\r\n";
                    }
                    // Same code lookup as layout 0; the GID below writes KINDPKGS without
                    // getEDIFormat.
                    sCont = t_allDa.GetStrSQL("EDICODE", "select EDICODE from code_package where pkgs='" + expVocAll.getEDIFormat(t_TopSeaeSearch.KINDPKGS.ToString().Trim()).Replace("'", "''") + "'");
                    aCont = aCont + "GID+1+" + t_TopSeaeSearch.PKGS.ToString().Trim() + ":" + sCont.Trim() + "::6:" + t_TopSeaeSearch.KINDPKGS.ToString().Trim() + "'\r\n";
                    
                    // PIA lines are written only when SERVICE is non-empty. Every op_seae_hs row
                    // for the BSNO gives one PIA+5 with its CARGOCODE.
                    if (t_TopSeaeSearch.SERVICE.ToString().Trim() != "")
                    {
                        DataSet ssd = new DataSet();
                        ssd = t_allDa.GetAllSQL("select *,pkEDICODE1=(select EDICODE from code_package where PKGS=op_seae_hs.KINDPKGS1),pkEDICODE2=(select EDICODE from code_package where PKGS=op_seae_hs.KINDPKGS2) from op_seae_hs where bsno='" + t_TopSeaeSearch.BSNO.ToString().Trim().Replace("'", "''") + "'");
                        if (ssd != null)
                        {
                            foreach (DataTable table in ssd.Tables)
                            {
                                foreach (DataRow dr in table.Rows)
                                {
                                    aCont = aCont + "PIA+5+" + dr["CARGOCODE"].ToString().Trim() + ":HS'\r\n";
                                }
                            }
                        }
                    }


                    // Description lines are cut into pieces under 27 characters in this layout; a
                    // 60-character line, for example, needs at least three FTX+AAA segments.
                    sCont = t_TopSeaeSearch.DESCRIPTION.ToString().Trim();
                    if (sCont.Trim() != "")
                    {
                        string[] bArray13 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray13.Length; ii++)
                        {
                            sCont = bArray13[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 27)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 26);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 26);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    // The overflow buffers follow the description, with the same prefix-length
                    // checks as layout 0, cut into pieces under 27 characters.
                    sCont = aArray.Trim();
                    if (sCont.Trim().Length > 2)
                    {
                        string[] bArray14 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray14.Length; ii++)
                        {
                            sCont = bArray14[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 27)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 26);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 26);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    sCont = bArray1.Trim();
                    if (sCont.Trim().Length > 3)
                    {
                        string[] bArray15 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray15.Length; ii++)
                        {
                            sCont = bArray15[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 27)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 26);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 26);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    sCont = cArray.Trim();
                    if (sCont.Trim().Length > 4)
                    {
                        string[] bArray16 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < bArray16.Length; ii++)
                        {
                            sCont = bArray16[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 27)
                                {
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 26);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 26);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "FTX+AAA+++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    aCont = aCont + "MEA+AAE+WT+KGM:" + t_TopSeaeSearch.KGS.ToString().Trim() + "'\r\n";
                    aCont = aCont + "MEA+AAE+AAW+MTQ:" + t_TopSeaeSearch.CBM.ToString().Trim() + "'\r\n";
                    // MARKS lines are cut into pieces under 36 characters in this layout.
                    sCont = t_TopSeaeSearch.MARKS.ToString().Trim();
                    if (sCont.Trim() != "")
                    {
                        string[] aArray17 = (sCont.Trim()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < aArray17.Length; ii++)
                        {
                            sCont = aArray17[ii].ToString().Trim();
                            while (sCont.Length > 0)
                            {
                                if (sCont.Length < 36)
                                {
                                    aCont = aCont + "PCI++" + expVocAll.getEDIFormat(sCont) + "'\r\n";
                                    sCont = "";
                                }
                                else
                                {
                                    string strAddress = sCont.Trim().Substring(0, 35);
                                    int intPosition = expVocAll.getEDISUB(strAddress, 35);
                                    strAddress = strAddress.Trim().Substring(0, intPosition);
                                    aCont = aCont + "PCI++" + expVocAll.getEDIFormat(strAddress) + "'\r\n";
                                    sCont = sCont.Trim().Substring(intPosition);
                                }
                            }
                        }
                    }
                    DataSet ds = new DataSet();
                    // Same container query as layout 0; ds is reused below for the EQD pass.
                    ds = t_allDa.GetAllSQL("select *,EDICODE=(select EDICODE from code_ctn where CTN=op_ctn.CTNALL),pkEDICODE1=(select EDICODE from code_package where PKGS=op_ctn.KINDPKGS) from op_ctn where bsno='" + t_TopSeaeSearch.BSNO.ToString().Trim().Replace("'", "''") + "'");
                    if (ds != null)
                    {
                        foreach (DataTable table in ds.Tables)
                        {
                            foreach (DataRow dr in table.Rows)
                            {
                                // First pass: for each container, an SGP with CNTRNO and PKGS,
                                // followed by that container's KGS and CBM.
                                aCont = aCont + "SGP+" + dr["CNTRNO"].ToString().Trim() + "+" + dr["PKGS"].ToString().Trim() + "'\r\n";
                                aCont = aCont + "MEA+AAE+WT+KGM:" + dr["KGS"].ToString().Trim() + "'\r\n";
                                aCont = aCont + "MEA+AAE+AAW+MTQ:" + dr["CBM"].ToString().Trim() + "'\r\n";
                            }
                        }
                    }

                    // The DGS block sits between the SGP pass and the EQD pass.
                    if (t_TopSeaeSearch.CARGOID.ToString().Trim() == "D")
                    {
                        aCont = aCont + "DGS+IMD+" + t_TopSeaeSearch.DCLASS.ToString().Trim() + "+" + t_TopSeaeSearch.DUNNO.ToString().Trim() + "'\r\n";
                        aCont = aCont + "CTA+HG+:" + Edit7.Text.Trim() + "'\r\n";
                        aCont = aCont + "COM+" + Edit5.Text.Trim() + ":TE'\r\n";
                    }


                    // Second pass over the same rows. Each container gets EQD with CNTRNO and
                    // EDICODE, its weight and volume, REEFERF when CARGOID is "R", the seal
                    // number, then TMP when CARGOID is "R".
                    if (ds != null)
                    {
                        foreach (DataTable table in ds.Tables)
                        {
                            foreach (DataRow dr in table.Rows)
                            {
                                if (t_TopSeaeSearch.ISCONTAINERSOC)
                                {
                                    aCont = aCont + "EQD+CN+" + dr["CNTRNO"].ToString().Trim() + "+" + dr["EDICODE"].ToString().Trim() + "+1'\r\n";
                                }
                                else
                                {
                                    aCont = aCont + "EQD+CN+" + dr["CNTRNO"].ToString().Trim() + "+" + dr["EDICODE"].ToString().Trim() + "+2'\r\n";
                                }
                                aCont = aCont + "MEA+AAE+WT+KGM:" + dr["KGS"].ToString().Trim() + "'\r\n";
                                aCont = aCont + "MEA+AAE+AAW+MTQ:" + dr["CBM"].ToString().Trim() + "'\r\n";
                                if (t_TopSeaeSearch.CARGOID.ToString().Trim() == "R")
                                {
                                    aCont = aCont + "MEA+AAE+AAS+CBM:" + t_TopSeaeSearch.REEFERF.ToString().Trim() + "'\r\n";
                                }
                                // SEALNO is written even when empty, which gives "SEL++CA".
                                aCont = aCont + "SEL+" + dr["SEALNO"].ToString().Trim() + "+CA'\r\n";
                                if (t_TopSeaeSearch.CARGOID.ToString().Trim() == "R")
                                {

                                    aCont = aCont + "TMP+2+" + t_TopSeaeSearch.TEMPSET.ToString().Trim() + ":CEL'\r\n";
                                }
                            }
                        }
                    }

                    // Same count as layout 0: lines from UNB up to the last segment before UNT.
                    sCont = aCont.Substring(intMsgStart).Trim();
                    string[] bArrayAll = sCont.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    sCont = bArrayAll.Length.ToString().Trim();
                    aCont = aCont + "UNT+" + sCont + "+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "'\r\n";
                    aCont = aCont + "UNZ+1+" + t_TopSeaeSearch.CUSTNO.ToString().Trim() + "'\r\n";
                }
            }

            // With nothing built (no ids, or a RadioGroup1 value other than 0 or 1), returning
            // lets the page render normally, with no download.
            if (aCont.Trim() == "")
            {
                return;
            }

            // WriteLine adds one more CRLF after the last segment.
            StringWriter sb = new StringWriter();
            sb.WriteLine(aCont);
            sb.Close();
            // The attachment name is strVoy plus ".txt", which is the last record's vessel and
            // voyage separated by a space.
            Response.AddHeader("Content-Disposition", "attachment; filename=" + strVoy + ".txt");
            Response.ContentType = "application/txt";
            // The text is sent encoded as GB2312, the same encoding createXML names for the
            // settings file.
            Response.ContentEncoding = Encoding.GetEncoding("GB2312");
            // Response.Write(object) writes sb.ToString(), which is the collected text.
            Response.Write(sb);
            // Response.End stops the page here, so the download contains only the EDI text and no
            // page markup.
            Response.End();
        }
    }
}

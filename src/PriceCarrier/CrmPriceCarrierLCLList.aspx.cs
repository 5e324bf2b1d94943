/*
 * Backs the list page for LCL carrier prices. Each request reads the user from session and sends
 * anonymous requests to an error page, then loads the user's visible and operate ranges into
 * hidden fields and saves any column layout posted from the client. The buttons delete the
 * selected rows by GID, export the rows of a query as tab-separated text served as an .xls
 * download, and import uploaded .xls sheets through OLE DB. A column layout arrives as JSON, is
 * merged into or built as a GridEntity, and is stored per user as XML. SaveUserSetting and
 * GetSettingXml must agree on element order, because reading is positional.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierLCLList : System.Web.UI.Page
    {
        private CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        private RangeDA RangeDA = new RangeDA();

        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Passed with the user ID to GetUserSettingByUserIDType to find this user's stored grid
        /// layout.
        /// </summary>
        private string strType = "31";
        /// <summary>
        /// Holds the JSON most recently taken from hid_setting or hid_header within this request.
        /// </summary>
        private string strColumnVal;

        protected void Page_Load(object sender, EventArgs e)
        {
            
            // The user check comes first because every later step, including the range lookups and
            // the setting save, uses strUserID. The return after Server.Transfer keeps the rest of
            // the method from running with a null user ID.
            if (Session["USERID"] != null)
            {
                strUserID = (String)Session["USERID"].ToString().Trim();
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

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                hdCompanyid.Value = strCompanyID.Trim();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Both ranges are looked up under the module key "modCrmPriceCarrierList" and placed
            // in hidden inputs, so they reach the rendered page.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            hdRange.Value = "";
            hdRange.Value = "";

            // The comparison is on the trimmed string, so " 4" matches too. The HTML controls are
            // switched off through Disabled, while btExcel2 is a WebControls Button and uses
            // Enabled.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                imgDel.Disabled = true;
                imgFresh.Disabled = true;
                divexcel.Disabled = true;
                anylinkmenu1.Disabled = true;

                btLOCKFLAG0.Disabled = true;
                btLOCKFLAG1.Disabled = true;
                btLOCKFLAG2.Disabled = true;
                btLOCKFLAG3.Disabled = true;
                anylinkmenu2.Disabled = true;

                ibIssue0.Disabled = true;
                ibIssue1.Disabled = true;
                ibIssue2.Disabled = true;
                ibIssue3.Disabled = true;

                import_file.Disabled = true;
                btExcel2.Enabled = false;
                btERAR.Disabled = true;
            }


            if (!Page.IsPostBack)
            {
                strUserID = strUserID.Trim();
            }

            // Each hidden field is cleared after saving, so the same layout is not saved again on
            // the next postback. When both fields are posted, the setting field is saved first and
            // the header field second, so on an update the header values are applied last.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();

                SaveColumnSetting(strColumnVal);

                hid_setting.Value = "";
            }

            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);

                hid_header.Value = "";
            }

        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            // The filter built here has the form " or GID='a' or GID='b'". For example, "a,,b,"
            // gives two terms because empty entries are removed, and any single quote inside an ID
            // is doubled.
            string strString = "";
            if (hid_id.Value.Trim() != "")
            {
                string[] tstr = (hid_id.Value.Trim().Split(new[] { ",", }, StringSplitOptions.RemoveEmptyEntries));
                for (int i = 0; i < tstr.Length; i++)
                {
                    strString = strString + " or GID='" + tstr[i].ToString().Trim().Replace("'", "''") + "'";
                }
                // strString is reused to hold the reply. A non-empty reply is shown as an alert
                // and ends the handler. An empty reply means nothing is shown.
                strString = CrmPriceCarrierDA.GetCrmPriceCarrierDel(strString.Trim(), strUserID.Trim());

                if (strString != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('" + strString + "');</script>");
                    return;
                }
                else
                { }
            }         
        }

        /// <summary>
        /// 取BSNO
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // The default Guid format has 36 characters, including four hyphens. Removing the
            // hyphens leaves 32 hex digits, and the prefix brings the result back to 36
            // characters.
            string s = Guid.NewGuid().ToString();
            s = s.Replace("-", "");
            s = "EBPQ" + s;
            return s;
        }

        #region Excel输出
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            this.setExcelReport();
        }


        /// <summary>
        /// 导出excel
        /// </summary>
        protected void setExcelReport()
        {
            // The first output line is the header text from hdNAMES. Each data row of the query in
            // hdSQL becomes one line of tab-separated values.
            StringWriter myString = new StringWriter();
            String rint = "";
            myString.WriteLine(hdNAMES.Value.Trim());
            T_ALL_DA dataDA = new T_ALL_DA();
            DataSet custVE = dataDA.GetAllSQL(hdSQL.Value.Trim());
            // When the DataSet is null, nothing is written and the response is left alone, so the
            // page renders as usual.
            if (custVE != null)
            {
                foreach (DataTable table in custVE.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        rint = "";
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            // A separator is added only when rint has non-blank content. Trim also
                            // strips tabs, so the empty-cell branch below supplies the tab for
                            // leading blanks. Trace for cells "", "A", "": the first gives "\t",
                            // the second adds no separator and gives "\tA", and the third gives
                            // "\tA\t".
                            if (rint.Trim() != "")
                            {
                                rint += "\t";
                            }

                            // An empty cell adds a tab only while the line is still blank. After
                            // real content exists, the separator added above stands in for the
                            // empty cell.
                            if (row[i].ToString() == null || row[i].ToString() == "")
                            {
                                rint = rint ?? "";
                                if (rint.Trim() == "")
                                {
                                    rint += "\t";
                                }
                            }
                            else
                            {
                                rint += row[i].ToString().Trim();
                            }
                        }
                        myString.WriteLine(rint);
                    }
                }

                // Closing a StringWriter keeps its buffer, so Response.Write still writes the text
                // collected above.
                myString.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                // GB2312 is the encoding used to send the Chinese header text in the download.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                Response.Write(myString);
                // Response.End stops the request here, so the page's normal HTML is not appended
                // after the exported text.
                Response.End();

            }
        }
        #endregion

        #region Excel导入
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        /// <summary>
        /// Both fields are reset in btExcel2_Click on every call and carry no state between
        /// requests.
        /// </summary>
        private HttpFileCollection files;
        private int fileCount;

        protected void btExcel2_Click(object sender, EventArgs e)
        {

            string sFileType;
            string sFileName;

            string strServerFileName;
            string sFilePath = "TempFiles";
            sFilePath += "/";
            string loadpath = Server.MapPath(sFilePath);
            files = HttpContext.Current.Request.Files;
            //检查目录是否存在
            if (!Directory.Exists(Server.MapPath(sFilePath)))
            {
                Directory.CreateDirectory(Server.MapPath(sFilePath));
            }

            fileCount = 0;
            for (; fileCount < files.Count; fileCount++)
            {
                HttpPostedFile MyFile = files[fileCount];
                string sFile = Path.GetFileName(MyFile.FileName);
                // File inputs left empty still post an entry with no name, and those entries are
                // skipped.
                if (sFile != String.Empty)
                {
                    sFileType = Path.GetExtension(sFile);
                    // The check is an exact, case-sensitive match, so ".XLS" and ".xlsx" are
                    // rejected. The return also skips any later files, while files processed
                    // earlier have already been imported.
                    if (sFileType != ".xls")
                    {
                        //不是xls文
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('选择的文件类型不正确，只能为*.xls！');</script>");
                        return;
                    }
                    else
                    {

                        try
                        {
                            sFileName = System.IO.Path.GetFileName(sFile);
                            // The 14-digit timestamp, to the second, goes in front of the original
                            // name. Uploads of the same name made in different seconds therefore
                            // get different server paths.
                            strServerFileName = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
                            MyFile.SaveAs(loadpath + strServerFileName + sFileName);

                            //读取EXCEL
                            OleDbConnection con
                            = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;Data Source="
                                + loadpath + strServerFileName + sFileName);
                                   
                            // Only rows of Sheet1 whose FLAG column is 'Y' are read, and the sheet
                            // must have all fourteen named columns. A different sheet name or a
                            // missing column makes Fill throw, which the catch below reports as a
                            // format error.
                            OleDbDataAdapter mycommand = new OleDbDataAdapter("SELECT [FLAG],[LANE],[DESTINATION],[CARRIER],[LCLCOST],[LCLPRICE],[ETD],[TT],[VIA],[EFFECTIVEDATE],[CISF],[REMARK],[REMARK2],[PIRICEVIAPORT] FROM [Sheet1$] where FLAG='Y'"
                                ,con);

                            DataSet ds = new DataSet();
                            mycommand.Fill(ds);
                            if (ds == null)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('无符合条件的数据！');</script>");
                            }
                            else
                            {

                                CrmPriceCarrierDA pO = new CrmPriceCarrierDA();
                                // The whole DataSet goes to InsertInfoExcelLCL with the session
                                // user and company. A positive result shows the success alert, a
                                // negative one shows the format alert, and zero shows nothing.
                                int iResult = pO.InsertInfoExcelLCL(ds, this.strUserID, this.strCompanyID);

                                if (iResult > 0)
                                {
                                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('导入完毕！');</script>");
                                }
                                else
                                {
                                    if (iResult < 0)
                                    {
                                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('格式错误，不能导入！');</script>");

                                    }
                                }
                            }

                            //删除上传的文件
                            if (System.IO.File.Exists(loadpath + strServerFileName + sFileName))  //存在
                            {
                                System.IO.File.Delete(loadpath + strServerFileName + sFileName);
                            }
                        }
                        catch (Exception ex11)
                        {
                            // Every failure in reading or inserting, whatever its cause, is
                            // reported with the same format-error alert.
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key11", "<script>alert('格式错误，不能导入！');</script>");
                        }
                    }
                }

            }
        }
        #endregion


        /// <summary>
        /// 保存表头
        /// </summary>
        /// <param name="tempColumnVal">表头的值,是一个jason格式的字符串</param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //从表头中读取json格式的数据并组合TransactionEntity对象
            JsonColumnGroupEntity jsonData = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> jsonColumnEntity = new List<JsonColumnEntity>();

            //保存UserSetting信息
            UserSettingDA userSettingDA = new UserSettingDA();

            // A returned entity whose GID is null means no layout is stored yet, and the else
            // branch creates one.
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            if (userSetting.GID != null)
            {
                //更新UserSetting
                userSetting.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();

                //读取保存的用户gird的xml对象
                gridEntity = GetSettingXml(userSetting.Xml);

                // The page size always comes from the posted JSON.
                gridEntity.PagePreCount = jsonData.ShowCount;

                // Posted columns are matched to stored columns by caption (col3). Posted entries
                // with no match are ignored, and stored columns not posted keep their old width,
                // index and visibility.
                foreach (JsonColumnEntity e in jsonData.JsonColumnEntities)
                {
                    foreach (GridColumnEntity colEntity in gridEntity.Columns)
                    {
                        if (colEntity.Description.Equals(e.col3))
                        {
                            colEntity.Description = e.col3;
                            colEntity.Width = e.col5;
                            colEntity.Index = e.col4;
                            // A col6 of -1 leaves the stored visibility unchanged. Any other value
                            // replaces it.
                            if (e.col6 != -1)
                            {
                                colEntity.VisibleState = e.col6;
                            }
                            break;
                        }
                    }
                }

                // The merged entity is written back as XML with SaveUserSetting, the same format
                // GetSettingXml reads.
                userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int userSettingResult = userSettingDA.UpdateUserSetting(userSetting);
            }
            else
            {
                // A new record is created only when the JSON parsed to a non-null object.
                if (jsonData != null)
                {
                    //新增UserSetting
                    userSetting = new UserSettingEntity();
                    userSetting.GID = Guid.NewGuid().ToString();
                    userSetting.Name = "CrmPriceCarrierLCLListGridSetting";
                    userSetting.Description = "海运拼箱运价管理Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = 1;

                    // The URL is split at its last '/'. For a URL ending in
                    // /PriceCarrier/X.aspx?a=1, Page gets "X.aspx?a=1" (query string included) and
                    // Url gets everything before that slash.
                    string toUrl = Request.Url.ToString();
                    string url_Part1 = toUrl.Substring(0, toUrl.LastIndexOf("/"));
                    string url_Part2 = toUrl.Substring(toUrl.LastIndexOf("/") + 1, toUrl.Length - toUrl.LastIndexOf("/") - 1);

                    userSetting.Url = url_Part1;
                    userSetting.Page = url_Part2;

                    userSetting.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts start with 15 rows as the default page size, alongside the
                    // posted page size.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonData.ShowCount;

                    List<GridColumnEntity> columnEntities = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity e in jsonData.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        // When col6 is not -1, the client supplies both the field name (col2) and
                        // the visibility. Otherwise the name is derived from the caption and
                        // visibility is set to 0.
                        if (e.col6 != -1)
                        {
                            columnEntity.Name = e.col2;
                            columnEntity.VisibleState = e.col6;
                        }
                        else
                        {
                            // A caption not listed here leaves Name unset, and the column is still
                            // stored with its caption, index and width.
                            switch (e.col3.Trim())
                            {
                                case "锁定":
                                    columnEntity.Name = "LOCKFLAG";
                                    break;
                                case "发布":
                                    columnEntity.Name = "ISISSUE";
                                    break;
                                case "航线":
                                    columnEntity.Name = "LANE";
                                    break;
                                case "目的港":
                                    columnEntity.Name = "DESTINATION";
                                    break;
                                case "船公司":
                                    columnEntity.Name = "CARRIE";
                                    break;
                                case "成本":
                                    columnEntity.Name = "LCLCOST";
                                    break;
                                case "卖价":
                                    columnEntity.Name = "LCLPRICE";
                                    break;
                                case "ETD":
                                    columnEntity.Name = "ETD";
                                    break;
                                case "航程":
                                    columnEntity.Name = "TT";
                                    break;
                                case "转运港":
                                    columnEntity.Name = "VIA";
                                    break;
                                case "生效期":
                                    columnEntity.Name = "EFFECTIVEDATE";
                                    break;
                                case "CISF（USD）":
                                    columnEntity.Name = "CISF";
                                    break;

                                case "备注1":
                                    columnEntity.Name = "REMARK";
                                    break;
                                case "备注2":
                                    columnEntity.Name = "REMARK2";
                                    break;
                                case "分公司":
                                    columnEntity.Name = "CORPID";
                                    break;

                            }

                            columnEntity.VisibleState = 0;
                        }
                        // Caption, index and width come from the JSON in both branches.
                        columnEntity.Description = e.col3;
                        columnEntity.Index = e.col4;

                        columnEntity.Width = e.col5;

                        columnEntities.Add(columnEntity);
                    }
                    gridEntity.Columns = columnEntities;

                    userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int userSettingResult = userSettingDA.InsertUserSetting(userSetting);
                    // The insert result is written into dvSaveState so it appears on the rendered
                    // page.
                    dvSaveState.InnerHtml = userSettingResult.ToString();
                }
            }
        }

        /// <summary>
        /// 提取表头的Jason格式的数据
        /// </summary>
        /// <param name="tempValue">表头的Jason格式的数据</param>
        /// <returns>返回JsonColumnGroupEntity对象</returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonData = new JsonColumnGroupEntity();

            try
            {
                // A string that does not parse, or that parses to another type, throws here. The
                // exception propagates through SaveColumnSetting up to Page_Load.
                jsonData = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return jsonData;
        }

        /// <summary>
        /// 把表头格式转换成XML文件
        /// </summary>
        /// <param name="gridEntity">表头的格式</param>
        /// <returns>返回XmlDocument类型的数据包含GID、UserID、create-time、group-by、page-pre</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The element order is gid, userid, create-time, columns, group-by, then page holding
            // page-default and page-pre. GetSettingXml reads these by position, so the two methods
            // must change together.
            XmlDocument document = new XmlDocument();
            XmlElement userElement = document.CreateElement("user-settings");

            XmlElement gidElement = document.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userElement.AppendChild(gidElement);

            XmlElement useridElement = document.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            userElement.AppendChild(useridElement);

            XmlElement dateElement = document.CreateElement("create-time");
            dateElement.InnerText = gridEntity.CreateTime.ToString();
            userElement.AppendChild(dateElement);

            XmlElement columnsElement = document.CreateElement("columns");

            // Each column element holds exactly five children in the order name, description,
            // index, width, visible. GetSettingXml reads them by index 0 to 4.
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = document.CreateElement("column");
                XmlElement nameElement = document.CreateElement("name");
                nameElement.InnerText = columnEntity.Name;

                columnElement.AppendChild(nameElement);

                XmlElement descriptionElement = document.CreateElement("description");
                descriptionElement.InnerText = columnEntity.Description;

                columnElement.AppendChild(descriptionElement);

                XmlElement indexElement = document.CreateElement("index");
                indexElement.InnerText = columnEntity.Index.ToString();
                columnElement.AppendChild(indexElement);

                XmlElement widthElement = document.CreateElement("width");
                widthElement.InnerText = columnEntity.Width.ToString();

                columnElement.AppendChild(widthElement);

                XmlElement visibleElement = document.CreateElement("visible");
                visibleElement.InnerText = columnEntity.VisibleState.ToString();

                columnElement.AppendChild(visibleElement);

                columnsElement.AppendChild(columnElement);
            }

            userElement.AppendChild(columnsElement);

            XmlElement groupbyElement = document.CreateElement("group-by");
            groupbyElement.InnerText = gridEntity.GroupBy;

            userElement.AppendChild(groupbyElement);

            XmlElement pageElement = document.CreateElement("page");

            XmlElement pagedefaultElement = document.CreateElement("page-default");
            pagedefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();

            pageElement.AppendChild(pagedefaultElement);

            XmlElement pageprecountElement = document.CreateElement("page-pre");
            pageprecountElement.InnerText = gridEntity.PagePreCount.ToString();

            pageElement.AppendChild(pageprecountElement);

            userElement.AppendChild(pageElement);

            // No XML declaration is added, so the root element stays at ChildNodes[0] when
            // GetSettingXml loads the OuterXml.
            document.AppendChild(userElement);

            return document;
        }

        /// <summary>
        /// 取得xml格式的对象
        /// </summary>
        /// <param name="strXml">需要格式化的字符串</param>
        /// <returns>返回GridEntity格式的对象</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while the stored XML is
            // loaded.
            document.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();

            try
            {
                document.LoadXml(strXml);

                // Children of the root are read by position: 0 gid, 1 userid, 2 create-time, 3
                // columns, 4 group-by, 5 page.
                gridEntity.GID = document.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = document.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // The time was written with ToString() and is parsed here under the current
                // culture, so both must run under the same culture or Parse throws.
                gridEntity.CreateTime = DateTime.Parse(document.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEntities = new List<GridColumnEntity>();
                int columCount = document.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < columCount; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();

                    columnEntity.Name = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visible must be integer text. A non-numeric value throws,
                    // and the exception propagates to the caller.
                    columnEntity.Index = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    columnEntities.Add(columnEntity);
                }

                gridEntity.Columns = columnEntities;
                gridEntity.GroupBy = document.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Under the page element, position 0 is page-default and position 1 is page-pre,
                // matching the order written by SaveUserSetting.
                gridEntity.DefaultPrePageCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
    }
}

/*
 * Serves a list page for op_sailingdate records: a signed-in user can delete rows, switch their
 * ISISSUE flag, export a query result as a tab-separated spreadsheet, and keep a per-user grid
 * layout. Page_Load requires a session user, then saves any column layout the client posted in
 * hid_setting or hid_header. The layout arrives as JSON and is either merged into a stored
 * GridEntity or used to build a new one, which is then stored as XML through UserSettingDA.
 * SaveUserSetting writes that XML and GetSettingXml reads it back by node position, so the two
 * must keep the same element order. The delete and publish handlers each build an OR chain of
 * quoted GID conditions from a comma-separated hidden field.
 */
namespace CalbeRo.PriceCarrier
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using JsonHelper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;

    public class OpSailingDateList : System.Web.UI.Page
    {
        /// <summary>
        /// User ID taken from the session on every request and trimmed; every data call and stored
        /// setting on this page is keyed by it.
        /// </summary>
        public string strUserID;
        private OpSailingDateDA OpSailingDateDA = new OpSailingDateDA();
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Type key passed with the user ID to look up the stored grid setting; a saved layout is
        /// found again only while this value stays the same.
        /// </summary>
        private string strType = "42";
        /// <summary>
        /// Holds the most recent layout JSON taken from hid_setting or hid_header during Page_Load.
        /// </summary>
        private string strColumnVal;
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddlISISSUE;
        protected System.Web.UI.WebControls.TextBox tbTITLE;
        protected System.Web.UI.WebControls.TextBox tbCREATETIME;
        protected System.Web.UI.WebControls.TextBox tbCREATETIME2;
        protected System.Web.UI.HtmlControls.HtmlImage imgAdd;
        protected System.Web.UI.HtmlControls.HtmlImage imgEdit;
        protected System.Web.UI.HtmlControls.HtmlImage imgDel;
        protected System.Web.UI.HtmlControls.HtmlImage imgFresh;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        /// <summary>
        /// Carries layout JSON from the client; Page_Load empties it after saving so the same
        /// layout is not saved again on the next postback.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        /// <summary>
        /// Comma-separated GIDs of the rows to delete, read by btDel_Click.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected System.Web.UI.WebControls.Button btDel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIE;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPODLOAD;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTDISCHARGE;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        /// <summary>
        /// Comma-separated GIDs whose ISISSUE flag btSubmit_Click sets, with isISISSUEGID choosing
        /// the new value.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdISISSUEGID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden isISISSUEGID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdISSUEGID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden isISSUE;
        /// <summary>
        /// Query text run by setExcelReport; hdNAMES supplies the header line written above its
        /// rows.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected System.Web.UI.WebControls.Button btSubmit;
        protected System.Web.UI.WebControls.Button btExcel1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request goes to the error page, and the return keeps the
            // column-setting code below from running with a null user ID.
            if (base.Session["USERID"] != null)
            {
                this.strUserID = base.Session["USERID"].ToString().Trim();
            }
            else
            {
                base.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!base.IsPostBack)
            {
                this.strUserID = this.strUserID.Trim();
            }
            // Both hidden fields go through the same save path; when both hold JSON in one
            // postback, the header value is saved second and so has the last word.
            if (this.hid_setting.Value.Trim() != "")
            {
                this.strColumnVal = this.hid_setting.Value.Trim();
                this.SaveColumnSetting(this.strColumnVal);
                this.hid_setting.Value = "";
            }
            if (this.hid_header.Value.Trim() != "")
            {
                this.strColumnVal = this.hid_header.Value.Trim();
                this.SaveColumnSetting(this.strColumnVal);
                this.hid_header.Value = "";
            }
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            // Starts empty so that every selected ID adds its own " or GID='...'" clause; single
            // quotes inside an ID are doubled so it stays inside the SQL literal.
            string tempWhere = "";
            if (this.hid_id.Value.Trim() != "")
            {
                string[] TmpID = this.hid_id.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int m = 0; m < TmpID.Length; m++)
                {
                    tempWhere = tempWhere + " or GID='" + TmpID[m].ToString().Trim().Replace("'", "''") + "'";
                }
                // The variable is reused to hold the message returned for the delete; a non-empty
                // message is shown to the user in an alert, and an empty one shows nothing.
                tempWhere = this.OpSailingDateDA.GetOpSailingDateDel(tempWhere.Trim(), this.strUserID.Trim());
                if (tempWhere != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(base.GetType(), "key0", "<script>alert('" + tempWhere + "');</script>");
                }
            }
        }

        protected void btSubmit_Click(object sender, EventArgs e)
        {
            string tempWhere = "";
            // Empty entries are dropped, so input such as "a,,b," gives two IDs.
            string[] TmpID = this.hdISISSUEGID.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int m = 0; m < TmpID.Length; m++)
            {
                tempWhere = tempWhere + " or GID='" + TmpID[m].ToString().Trim().Replace("'", "''") + "'";
            }
            int nCnt = 0;
            if (this.isISISSUEGID.Value.Trim().Equals("0"))
            {
                // The clauses are appended after "where 1=0", so only the OR'ed GIDs can match.
                // For IDs a and b the condition is "where 1=0 or GID='a' or GID='b'", and with no
                // IDs it matches nothing. A value of "0" unpublishes and stamps ENDTIME; any other
                // value publishes and stamps BEGINTIME.
                nCnt = this.OpSailingDateDA.UpdateInfoCNTRTOTAL("update op_sailingdate set ISISSUE='0',ENDTIME=getdate() where 1=0 " + tempWhere, this.strUserID.Trim());
            }
            else
            {
                nCnt = this.OpSailingDateDA.UpdateInfoCNTRTOTAL("update op_sailingdate set ISISSUE='1',BEGINTIME=getdate() where 1=0 " + tempWhere, this.strUserID.Trim());
            }
            // Any return value other than exactly 1 shows the error alert.
            if (nCnt != 1)
            {
                this.Page.ClientScript.RegisterStartupScript(base.GetType(), "key3", "<script>alert('操作出错！');</script>");
            }
        }

        /// <summary>
        /// Returns "EBPQ" followed by the 32 hex digits of a new GUID with its dashes removed, 36
        /// characters in total.
        /// </summary>
        protected string getBSNO()
        {
            string str = System.Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            return ("EBPQ" + str);
        }

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            this.setExcelReport();
        }

        protected void setExcelReport()
        {
            // Builds the export as plain text: one header line from hdNAMES, then one
            // tab-separated line per row of every table the query returns.
            StringWriter excelReport = new StringWriter();
            T_ALL_DA all_DA = new T_ALL_DA();
            string excelLine = "";
            excelReport.WriteLine(this.hdNAMES.Value.Trim());
            DataSet objDataSet = all_DA.GetAllSQL(this.hdSQL.Value.Trim());
            if (objDataSet != null)
            {
                foreach (DataTable objDataTable in objDataSet.Tables)
                {
                    foreach (DataRow dr in objDataTable.Rows)
                    {
                        // A separator is added only when the line is non-empty after Trim, and
                        // Trim also strips tabs. An empty value therefore appends its own tab
                        // whenever the line so far is blank or only tabs. For values "", "", "b"
                        // this gives "\t", then "\t\t", then "\t\tb"; for "a", "", "b" it gives
                        // "a", then "a\t", then "a\t\tb". Either way each column keeps its
                        // position.
                        excelLine = "";
                        for (int n = 0; n < objDataTable.Columns.Count; n++)
                        {
                            if (excelLine.Trim() != "")
                            {
                                excelLine = excelLine + "\t";
                            }
                            if (dr[n].ToString() == null || dr[n].ToString() == "")
                            {
                                excelLine = excelLine + "";
                                if (excelLine.Trim() == "")
                                {
                                    excelLine = excelLine + "\t";
                                }
                            }
                            else
                            {
                                excelLine = excelLine + dr[n].ToString().Trim();
                            }
                        }
                        excelReport.WriteLine(excelLine);
                    }
                }
                // Closing the StringWriter keeps its text, and Response.Write writes that
                // accumulated text. Response.End then stops the page, so only the file is sent.
                // When the query returns no DataSet, nothing is sent and the page renders
                // normally.
                excelReport.Close();
                base.Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                base.Response.ContentType = "application/ms-excel";
                // The text is encoded as GB2312, and the .xls name and ms-excel content type make
                // the browser hand the tab-separated text to a spreadsheet program.
                base.Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                base.Response.Write(excelReport);
                base.Response.End();
            }
        }

        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity tempJsonColumnGroupEntity = this.GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> JsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA UserSettingDA = new UserSettingDA();
            // A non-null GID on the returned entity means a layout is already stored for this user
            // and strType, so it is updated; otherwise a new setting is inserted.
            UserSettingEntity entity = UserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity tempGridEntity = null;
            if (entity.GID != null)
            {
                entity.ModifiedUser = this.strUserID;
                IList<GridColumnEntity> tempColumns = new List<GridColumnEntity>();
                // Merges by header text: each posted column (col3) is matched to the first stored
                // column with the same Description, and its width (col5) and index (col4) are
                // copied over. Visibility (col6) is copied too, except when it is -1, which leaves
                // the stored value unchanged. Stored columns that are not posted keep their
                // values, and posted columns with no match are dropped.
                tempGridEntity = this.GetSettingXml(entity.Xml);
                tempGridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;
                foreach (JsonColumnEntity tempJsonColumnEntity in tempJsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity tempColumn in tempGridEntity.Columns)
                    {
                        if (tempColumn.Description.Equals(tempJsonColumnEntity.col3))
                        {
                            tempColumn.Description = tempJsonColumnEntity.col3;
                            tempColumn.Width = tempJsonColumnEntity.col5;
                            tempColumn.Index = tempJsonColumnEntity.col4;
                            if (tempJsonColumnEntity.col6 != -1)
                            {
                                tempColumn.VisibleState = tempJsonColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is written back as XML through SaveUserSetting so that
                // GetSettingXml can read it on the next save.
                entity.Xml = this.SaveUserSetting(tempGridEntity).OuterXml;
                UserSettingDA.UpdateUserSetting(entity);
            }
            else if (tempJsonColumnGroupEntity != null)
            {
                entity = new UserSettingEntity();
                entity.GID = System.Guid.NewGuid().ToString();
                entity.Name = "OpSailingDateListGridSetting";
                entity.Description = "船期表和涨价通知表Grid设置";
                entity.UserID = this.strUserID;
                entity.Type = 1;
                string fullUrl = base.Request.Url.ToString();
                // Splits the request URL at its last slash: Url gets everything before the slash
                // and Page everything after it, including any query string.
                string url = fullUrl.Substring(0, fullUrl.LastIndexOf("/"));
                string page = fullUrl.Substring(fullUrl.LastIndexOf("/") + 1, (fullUrl.Length - fullUrl.LastIndexOf("/")) - 1);
                entity.Url = url;
                entity.Page = page;
                entity.CreateUser = this.strUserID;
                tempGridEntity = new GridEntity();
                tempGridEntity.GID = entity.GID;
                tempGridEntity.UserID = this.strUserID;
                tempGridEntity.GroupBy = "";
                // A new layout starts with a default page size of 15, while PagePreCount takes the
                // page size the client posted.
                tempGridEntity.DefaultPrePageCount = 15;
                tempGridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;
                IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                foreach (JsonColumnEntity tempJsonColumnEntity in tempJsonColumnGroupEntity.JsonColumnEntities)
                {
                    GridColumnEntity tempColumn = new GridColumnEntity();
                    // When col6 is given, col2 supplies the column name. When col6 is -1, the name
                    // comes from matching the header text against the four known headers, and the
                    // column is stored with visibility 0. Header text outside those four leaves
                    // Name unset.
                    if (tempJsonColumnEntity.col6 != -1)
                    {
                        tempColumn.Name = tempJsonColumnEntity.col2;
                        tempColumn.VisibleState = tempJsonColumnEntity.col6;
                    }
                    else
                    {
                        string str3 = tempJsonColumnEntity.col3.Trim();
                        if (str3 != null)
                        {
                            switch (str3)
                            {
                                case "发布":
                                    tempColumn.Name = "ISISSUE";
                                    break;

                                case "标题":
                                    tempColumn.Name = "TITLE";
                                    break;

                                case "创建人":
                                    tempColumn.Name = "CREATEUSER";
                                    break;

                                case "创建时间":
                                    tempColumn.Name = "CREATETIME";
                                    break;
                            }
                        }
                        tempColumn.VisibleState = 0;
                    }
                    tempColumn.Description = tempJsonColumnEntity.col3;
                    tempColumn.Index = tempJsonColumnEntity.col4;
                    tempColumn.Width = tempJsonColumnEntity.col5;
                    Columns.Add(tempColumn);
                }
                tempGridEntity.Columns = Columns;
                entity.Xml = this.SaveUserSetting(tempGridEntity).OuterXml;
                int reInt = UserSettingDA.InsertUserSetting(entity);
                // Shows the insert's return value in dvSaveState so the client can read the
                // outcome.
                this.dvSaveState.InnerHtml = reInt.ToString();
            }
        }

        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity tempJsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // Deserializes the posted JSON and casts the result to JsonColumnGroupEntity; a
                // parse or cast failure goes on to the caller, so no layout is saved.
                tempJsonColumnGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tempJsonColumnGroupEntity;
        }

        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order is fixed as gid, userid, create-time, columns, group-by and page
            // (page-default, page-pre), and each column holds name, description, index, width and
            // visible. GetSettingXml reads these by position, so adding or reordering an element
            // here also requires changing the indices there. No declaration node is written, so
            // the root is the document's first child.
            XmlDocument doc = new XmlDocument();
            XmlElement userSettingsElement = doc.CreateElement("user-settings");
            XmlElement gidElement = doc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingsElement.AppendChild(gidElement);
            XmlElement userIDElement = doc.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            userSettingsElement.AppendChild(userIDElement);
            XmlElement createTimeElement = doc.CreateElement("create-time");
            // Written with the current culture's DateTime.ToString and read back with
            // DateTime.Parse, so both must run under the same culture for the value to come back
            // the same.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingsElement.AppendChild(createTimeElement);
            XmlElement columnsElement = doc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = doc.CreateElement("column");
                XmlElement nameElement = doc.CreateElement("name");
                nameElement.InnerText = columnEntity.Name;
                columnElement.AppendChild(nameElement);
                XmlElement descriptionElement = doc.CreateElement("description");
                descriptionElement.InnerText = columnEntity.Description;
                columnElement.AppendChild(descriptionElement);
                XmlElement indexElement = doc.CreateElement("index");
                indexElement.InnerText = columnEntity.Index.ToString();
                columnElement.AppendChild(indexElement);
                XmlElement widthElement = doc.CreateElement("width");
                widthElement.InnerText = columnEntity.Width.ToString();
                columnElement.AppendChild(widthElement);
                XmlElement visibleElement = doc.CreateElement("visible");
                visibleElement.InnerText = columnEntity.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);
                columnsElement.AppendChild(columnElement);
            }
            userSettingsElement.AppendChild(columnsElement);
            XmlElement groupByElement = doc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingsElement.AppendChild(groupByElement);
            XmlElement pageElement = doc.CreateElement("page");
            XmlElement pageDefaultElement = doc.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            XmlElement pagePreElement = doc.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);
            userSettingsElement.AppendChild(pageElement);
            doc.AppendChild(userSettingsElement);
            return doc;
        }

        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched while it
            // loads.
            doc.XmlResolver = null;
            GridEntity gridEnitty = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // Reads purely by child position under the root: 0 gid, 1 userid, 2 create-time, 3
                // columns, 4 group-by, 5 page. Any extra node, such as whitespace kept as a node
                // or a comment, would shift these indices.
                gridEnitty.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEnitty.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEnitty.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> objList = new List<GridColumnEntity>();
                // Every child of the columns node is read as a column, and within each column the
                // order must be name, description, index, width, visible; index, width and visible
                // must parse as integers.
                int tempCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                int i = 0;
                while (i < tempCount)
                {
                    GridColumnEntity tempColumn = new GridColumnEntity();
                    tempColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    objList.Add(tempColumn);
                    i += 1;
                }
                gridEnitty.Columns = objList;
                gridEnitty.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page node holds page-default first and page-pre second, matching the order
                // SaveUserSetting writes them.
                gridEnitty.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEnitty.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load or parse failure goes on to SaveColumnSetting, so a stored layout this
                // method cannot read stops the update.
                throw ex;
            }
            return gridEnitty;
        }

        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        }
    }
}

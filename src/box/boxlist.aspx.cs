/*
 * Backs the container list page. Each request requires USERID in the session, then saves any grid
 * column layout the client posted in hid_setting or hid_header. It also handles deletion of the
 * box whose id is in hid_id, and the import of box numbers from an uploaded .xls sheet. A posted
 * layout is parsed from JSON into JsonColumnGroupEntity, then merged into the user's stored
 * GridEntity or built as a new one. SaveUserSetting writes that entity as XML in a fixed element
 * order, which GetSettingXml reads back by position. Results reach the browser through
 * ScriptManager script blocks built by the Alert helpers.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using WebSqlHelper;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using JsonHelper;


namespace CalbeRo.box
{
    public partial class boxlist : System.Web.UI.Page
    {
        /// <summary>
        /// This instance serves the Excel import; boxDA serves deletion.
        /// </summary>
        private CalbeRo.EntityDA.BoxDA business = new CalbeRo.EntityDA.BoxDA();
        public enum SqlName{
            NAME,  //*名称
            LOGTYPE, //日志类型
            LOGTIME, //*时间
            LOGCONTENT,//日志内容
            USERNAME,//创建人


        }
        /// <summary>
        /// Used by btDel_Click to delete a box.
        /// </summary>
        private BoxDA boxDA = new BoxDA();
        private string strColumnVal;
        /// <summary>
        /// Setting type used to look up this user's grid layout; new settings are stored with Type
        /// 1 so that the same lookup finds them later.
        /// </summary>
        private string strType = "1";
        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a signed-in user, the request goes to the error page and none of the
                // handlers below run.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
            }
            // Each hidden field is cleared after saving, so the same layout is not saved again on
            // the next postback. Both fields can be processed in one request, with hid_header
            // applied second.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim()!="")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }

        /// <summary>
        /// Deletes the box whose id is in hid_id, on behalf of the current user; an empty hid_id
        /// does nothing.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim()!="")
	        {
                string strErrMsg=boxDA.GetBoxDel(hid_id.Value.Trim(),strUserID.Trim());
                // An empty message means the delete succeeded; any other text is shown to the
                // user.
                if (strErrMsg=="")
	            {
                    return;
	            }
                // The message sits inside single quotes in the script, and history.back() returns
                // the browser to the previous page after the alert.
                Response.Write("<script>alert('" + strErrMsg+ "');history.back();</script>");
	        }
        }

        /// <summary>
        /// Updates the user's stored layout if one exists, otherwise creates one. An existing
        /// layout keeps its columns and only takes the posted width, index and visibility. A new
        /// layout is built entirely from the posted columns.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntity = new List<JsonColumnEntity>();
            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(
                strUserID,strType);
            // A non-null GID means a stored setting was found, so the posted values are merged
            // into it.
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                // Columns are matched by display label (Description equal to col3), and only the
                // first match is changed. Posted columns with no stored match are dropped, and
                // stored columns that were not posted keep their old values.
                foreach (JsonColumnEntity jsonColumnEntityTemp in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(jsonColumnEntityTemp.col3))
                        {
                            gridColumnEntity.Description = jsonColumnEntityTemp.col3;
                            gridColumnEntity.Width = jsonColumnEntityTemp.col5;
                            gridColumnEntity.Index = jsonColumnEntityTemp.col4;
                            // A col6 of -1 means the visibility is left as stored.
                            if (jsonColumnEntityTemp.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = jsonColumnEntityTemp.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged entity is written back to XML and replaces the stored text.
                userSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                int result = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // A new setting is created only when the posted JSON parsed to an entity.
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "BoxGridSetting";
                    userSettingEntity.Description = "集装箱管理Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    string strUrl = Request.Url.ToString();
                    // The request URL is split at its last slash; for example,
                    // .../box/boxlist.aspx gives Url .../box and Page boxlist.aspx.
                    string strUrlPart = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strPagePart = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strUrlPart;
                    userSettingEntity.Page = strPagePart;
                    userSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts start with 15 rows per page as the default, while the current
                    // page size comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonColumnEntity1 in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // When col6 carries a visibility, the field name is taken from col2. When
                        // col6 is -1, the name is looked up from the column label and the column
                        // starts with visibility 0; a label not in the switch leaves Name unset.
                        if (jsonColumnEntity1.col6 != -1)
                        {
                            gridColumnEntity.Name = jsonColumnEntity1.col2;
                            gridColumnEntity.VisibleState = jsonColumnEntity1.col6;
                        }
                        else
                        {
                            switch (jsonColumnEntity1.col3.Trim())
                            {
                                case("编码"):
                                    gridColumnEntity.Name = "CODENAME";
                                    break;
                                case("公司简称"):
                                    gridColumnEntity.Name = "NAME";
                                    break;
                                case("公司全称"):
                                    gridColumnEntity.Name = "FULLNAME";
                                    break;
                                case("联系电话"):
                                    gridColumnEntity.Name = "OFFICEPHONE";
                                    break;
                                case("传真"):
                                    gridColumnEntity.Name = "FAX";
                                    break;
                                default:
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        gridColumnEntity.Description = jsonColumnEntity1.col3;
                        gridColumnEntity.Index = jsonColumnEntity1.col4;
                        gridColumnEntity.Width = jsonColumnEntity1.col5;
                        gridColumnEntityList.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = gridColumnEntityList;
                    userSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                    int result = userSettingDA.InsertUserSetting(userSettingEntity);
                    // Only the insert path reports its result, as a number shown in dvSaveState.
                    this.dvSaveState.InnerHtml = result.ToString();
                }
            }
        }

        /// <summary>
        /// Converts the posted JSON into a JsonColumnGroupEntity. If ToObject yields another type,
        /// the cast throws InvalidCastException, and any exception reaches the caller.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity JsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                JsonColumnGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }
            return JsonColumnGroupEntity;
        }

        /// <summary>
        /// Serialises a GridEntity in a fixed order: gid, userid, create-time, columns, group-by
        /// and page. Each column holds name, description, index, width and visible, and
        /// GetSettingXml relies on this exact order.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument XD = new XmlDocument();
            XmlElement root = XD.CreateElement("user-settings");
            XmlElement GID = XD.CreateElement("gid");
            GID.InnerText = gridEntity.GID;
            root.AppendChild(GID);
            XmlElement userid = XD.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement create_time = XD.CreateElement("create-time");
            // The time is written with the current culture's ToString and read back with
            // DateTime.Parse, so both must run under the same culture.
            create_time.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(create_time);
            XmlElement columns = XD.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement column = XD.CreateElement("column");
                {
                    XmlElement butName = XD.CreateElement("name");
                    butName.InnerText = gridColumnEntity.Name;
                    column.AppendChild(butName);
                    XmlElement description = XD.CreateElement("description");
                    description.InnerText = gridColumnEntity.Description;
                    column.AppendChild(description);
                    XmlElement index = XD.CreateElement("index");
                    index.InnerText = gridColumnEntity.Index.ToString();
                    column.AppendChild(index);
                    XmlElement width = XD.CreateElement("width");
                    width.InnerText = gridColumnEntity.Width.ToString();
                    column.AppendChild(width);
                    XmlElement visible = XD.CreateElement("visible");
                    visible.InnerText = gridColumnEntity.VisibleState.ToString();
                    column.AppendChild(visible);
                    columns.AppendChild(column);
                }
            }
            root.AppendChild(columns);
            XmlElement groupBy = XD.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);
            XmlElement page = XD.CreateElement("page");
            {
                XmlElement pageDefault = XD.CreateElement("page-default");
                pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
                page.AppendChild(pageDefault);
                XmlElement pagePre = XD.CreateElement("page-pre");
                pagePre.InnerText = gridEntity.PagePreCount.ToString();
                page.AppendChild(pagePre);
            }
            root.AppendChild(page);
            XD.AppendChild(root);
            return XD;
        }

        /// <summary>
        /// Rebuilds a GridEntity by child position rather than by element name. The root must be
        /// the document's first node, as SaveUserSetting writes it, and any parse or index failure
        /// is thrown to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                // The fourth child of the root is the columns element; each of its children is one
                // column.
                int iColumns = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumns; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional, so a column node with only four children
                    // loads with VisibleState left at its default.
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                        gridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }
            return gridEntity;
        }

        #region EXCEL导入
        /// <summary>
        /// Saves the uploaded workbook to /Reports/Import under a yyyyMMddHHmmss name. It then
        /// reads the first sheet the schema reports, passes that sheet's rows to ImportBoxNO, and
        /// shows the returned message before reloading the page.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {

            // With no file chosen, the user is only alerted and nothing is saved.
            if (!string.IsNullOrEmpty(file.FileName))
            {
                string filename = Server.MapPath(@"/Reports/Import/" +
               DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls");//生成当前导入文件的文件名及存放的路径

                file.PostedFile.SaveAs(filename); //将导入的文件下载到默认位置


                System.Data.DataSet ds = LoadDataFromExcel(filename, 
                    ExcelSheetName(filename)[0].ToString());//执行封装的方法

                //将获取到的exel保存数据库

                Alert2(business.ImportBoxNO(ds.Tables[0]));

            }
            else
            {
                Alert("请选择要导入的文件");
            }

        }



        //Excel导入
        public System.Data.DataSet LoadDataFromExcel(string filePath, string table)
        {
            // Jet OLE DB 4.0 with Excel 8.0 opens .xls workbooks. IMEX=1 reads columns of mixed
            // types as text, and with HDR unset the first row supplies the column names.
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";Extended Properties='Excel 8.0;IMEX=1;'";
            using (System.Data.OleDb.OleDbConnection connection = new
            System.Data.OleDb.OleDbConnection(strConn))
            {
                connection.Open();
                string strExcel = "";
                // The sheet name followed by $ addresses the whole sheet.
                strExcel = "SELECT * FROM  [" + table + "$]";

                System.Data.OleDb.OleDbDataAdapter adapter = new
                  System.Data.OleDb.OleDbDataAdapter(strExcel, connection);
                System.Data.DataSet ds = new System.Data.DataSet();
                adapter.Fill(ds);
                return ds;
            }

        }


        /// <summary>
        /// Lists the workbook's sheet names. The schema query is restricted to TABLE entries,
        /// column 2 of each row is TABLE_NAME, and the trailing $ is trimmed so that
        /// LoadDataFromExcel can add it back.
        /// </summary>
        public System.Collections.ArrayList ExcelSheetName(string filepath)
        {
            System.Collections.ArrayList tablelist = new System.Collections.ArrayList();
            String connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties='Excel 8.0;IMEX=1;'";

            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connString);
            conn.Open();
            System.Data.DataTable dt = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            // The schema table is already in memory, so the connection can be closed before the
            // rows are read.
            conn.Close();
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                tablelist.Add(dr[2].ToString().TrimEnd(new char[] { '$' }));
            }
            return tablelist;
        }

        /// <summary>
        /// The message is embedded in single quotes in the script. ScriptManager emits one block
        /// per type and key, so the key given here decides whether repeated alerts all appear.
        /// </summary>
        public void Alert(string msg)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + msg + "');", true);
        }
        /// <summary>
        /// After the alert, assigning location.href to itself reloads the page, which shows the
        /// imported data.
        /// </summary>
        public void Alert2(string msg)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + msg + "');" + 
                "window.location.href = window.location.href;", true);
        }
        public void Run(string script)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), script, true);
        }

        /// <summary>
        /// The redirect is added only when Redirect is non-empty; otherwise only the alert runs.
        /// </summary>
        public void ShowMessageAndRedirect(string Message, string Redirect)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + Message + "');" + (string.IsNullOrEmpty(Redirect) ? "" : "location='" + Redirect + "';"), true);
        }

        #endregion

    }
}

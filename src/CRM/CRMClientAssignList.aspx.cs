/*
 * Serves a client-assignment list page. Each load requires a session user, reads that user's
 * visible and operate ranges, and saves any grid column layout the browser posted in hidden
 * fields. The layout goes from JSON (GetPostEntity) into a GridEntity. It is either merged into
 * the user's stored setting or built as a new one, then written as XML by SaveUserSetting and
 * stored through UserSettingDA. GetSettingXml reads that XML back by child position, so the two
 * methods must keep the same element order. A separate upload handler saves posted .xls files to a
 * temp folder, reads Sheet1 through the Jet OLE DB provider, passes the rows to CrmPriceCarrierDA
 * for insertion, and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using CalbeRo.Models;
using System.Data;
using System.Data.OleDb;
using System.Xml.XPath;
using System.Data.SqlClient;

namespace CalbeRo.CRM
{
    /// <summary>
    /// ASP.NET fills the protected control fields below from the page markup by matching control
    /// IDs, so each name must stay the same as its control's ID.
    /// </summary>
    public class CRMClientAssignList : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox tbname;
        protected HtmlSelect ddlSALE;
        protected HtmlInputButton Button4;
        protected HtmlInputButton Button5;
        protected HtmlImage imgDel;
        protected HtmlImage imgFresh;
        protected HtmlInputButton btAssign;
        protected HtmlInputButton btISJHCU;
        protected HtmlGenericControl mygrid_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlInputHidden hid_associatedno;
        protected HtmlGenericControl dvSaveState;
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        protected HtmlInputHidden hdRange;
        protected HtmlInputHidden hd_exceltitle;
        protected HtmlInputHidden hd_comboSALE;
        protected HtmlInputHidden hdUserID;

        /// <summary>
        /// A new page instance handles each request, so these data-access helpers are created again
        /// on every request.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        RangeDA RangeDA = new RangeDA();
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        /// <summary>
        /// This value, together with strUserID, is the key SaveColumnSetting uses to find or create
        /// this page's stored grid setting.
        /// </summary>
        string strType = "46";//客户代号分配
        /// <summary>
        /// Holds the JSON from whichever hidden field is being saved in the current Page_Load pass.
        /// </summary>
        string strColumnVal = "";

        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// The upload handler uses these as its loop state. They only have meaning during
        /// btExcel2_Click.
        /// </summary>
        private HttpFileCollection files;
        private int fileCount;

        /// <summary>
        /// Runs on first loads and on postbacks, so the hidden-field checks below act on every post
        /// that carries a column layout.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // The rest of the method and both save paths depend on strUserID, so it must be set
            // before anything else.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                // The return keeps the code below from running without a user ID.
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

            // Both ranges come from the "modExchangesUnit" module key and are written into hidden
            // fields, so they are rendered into the page.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");
            hdRange.Value = "";
            hdRange.Value = "";

            // An operate range of exactly "4" after trimming disables the assign button and the
            // delete image. Any other value leaves them as the markup set them.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                btAssign.Disabled = true;
                imgDel.Disabled = true;
            }

            // The id query value is passed on through hid_associatedno. When it is absent the
            // field is set to empty, so a value from an earlier post does not carry over.
            if (Request.QueryString["id"] != null)
            {
                hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                hid_associatedno.Value = "";
            }

            #region 客户设置
            // Each hidden field may carry a JSON column layout. It is saved and then cleared, so
            // the same JSON is not posted back and saved again. If both are filled in one post,
            // hid_setting is saved first and hid_header second, and the second can overwrite the
            // first's changes.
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
            #endregion

            // The fixed key "key" registers this startup script only once per response, so
            // initComboSALE runs once on each page load in the browser.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboSALE();</script>");
        }
        
        //导入分配客户和船公司
        protected void btExcel2_Click(object sender, EventArgs e)
        {
            // Handles posted files one at a time in request order. Each .xls file is saved under a
            // timestamped name, read as a database, imported, and deleted before the next file is
            // handled.
            string strfileExtension = "";//导入文件扩展名
            string strnewFileName = "";//生成文件名
            string strfileNames = "";
            string strfileName = "";
            string strfileSaves = "";
            // The temp folder sits under the page's folder as resolved by Server.MapPath. It is
            // created on demand if it does not exist.
            string strfilePaths = "TempFiles";
            strfilePaths = strfilePaths + "/";
            string strfilePath = Server.MapPath(strfilePaths);
            files = System.Web.HttpContext.Current.Request.Files;
            if (!System.IO.Directory.Exists(Server.MapPath(strfilePaths)))
                System.IO.Directory.CreateDirectory(Server.MapPath(strfilePaths));//判断文件是否存在,如果不存在则创建 
            // The loop counter is the fileCount field, so after the loop that field holds the
            // number of files visited.
            for (fileCount = 0; fileCount < files.Count; fileCount++)
            {
                HttpPostedFile postedFile = files[fileCount];
                string fileName = System.IO.Path.GetFileName(postedFile.FileName);
                // File inputs left empty post an entry with an empty name, and those entries are
                // skipped.
                if (fileName != string.Empty)
                {
                    strfileExtension = System.IO.Path.GetExtension(fileName);
                    // The extension must be exactly ".xls", and the string comparison is
                    // case-sensitive. The first file that fails this check ends the handler. Files
                    // already handled stay imported, and later files are not read.
                    if (strfileExtension != ".xls")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('选择的文件类型不正确，只能为*.xls！');</script>");
                        return;
                    }
                    try
                    {
                        strfileName = System.IO.Path.GetFileName(fileName);

                        // The yyyyMMddHHmmss format gives 14 digits that go in front of the
                        // original name. For example, "list.xls" is saved as those 14 digits
                        // followed by "list.xls".
                        strnewFileName = String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
                        postedFile.SaveAs(strfilePath + strnewFileName + strfileName);
                        // Collects the relative path of each saved file, with a comma after each
                        // one.
                        strfileSaves = strfileSaves + strfilePaths + strnewFileName + strfileName + ",";//保存的文件路径和名字
                        strfileNames = strfileNames + strfileName + ",";
                        strfileNames = strfileSaves;//保存的文件
                     
                        #region 导入
                        string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;Data Source=" + strfilePath + strnewFileName + strfileName;
                        // The Jet 4.0 provider with Excel 5.0 extended properties treats the saved
                        // workbook as a database. Fill opens the closed connection itself and
                        // closes it again afterwards.
                        OleDbConnection myConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;Data Source=" + strfilePath + strnewFileName + strfileName);
                        // The query reads named columns from the sheet called Sheet1. If that
                        // sheet or any listed header is missing from the workbook, Fill fails and
                        // control goes to the catch block below.
                        OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT [*客户代码],[*客户简称],[*客户中文全称],[*客户负责人],[*通讯地址],[*电话],[客户英文简称],[客户英文全称],[客户英文全称],[客户英文全称]," +
                                                                         "[电子邮箱],[网页],[传真],[销售],[所属分公司代码],[详细信息],[发票抬头],[发票抬头2],[人民币支票抬头],[人民币开户银行],[人民币账号],[人民币联机行号],[美元支票抬头]," +
                                                                        "[美元开户银行],[美元账号],[美元联机行号],[结算币别],[简介],[美金汇率],[公司所属区域],[主营产品],[箱量]," +
                                                                        "[非洲航线],[澳洲航线],[黑海航线],[欧洲航线],[印巴航线],[日本航线],[韩国航线],[中东航线],[红海航线],[东南亚航线],[南美航线],[台湾航线],[美加航线] FROM [Sheet1$]", myConnection);

                        DataSet ds = new DataSet();
                        myCommand.Fill(ds);
                        if (null == ds)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('无符合条件的数据！');</script>");
                        }
                        else
                        {

                            CrmPriceCarrierDA tempDA = new CrmPriceCarrierDA();

                            // The result decides the message. A positive result shows the
                            // import-finished alert, a negative one shows the format-error alert,
                            // and zero adds no message.
                            int intRet = tempDA.InsertInfoExcel(ds, strUserID, strCompanyID);

                            if (intRet > 0)
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('导入完毕！');</script>");
                            else if (intRet < 0)
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('格式错误，不能导入！');</script>");
                        }
                        // The saved copy is removed once its rows have been handed to the data
                        // layer.
                        System.IO.File.Delete(strfilePath + strnewFileName + strfileName);
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Registers the format-error alert and then rethrows, so the exception
                        // still leaves the handler.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key11", "<script>alert('格式错误，不能导入！');</script>");
                        throw ex;
                    }
                }
            }
        }

        #region 自定义Grid
        /// <summary>
        /// 保存列设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Turns the posted JSON into column settings. When the user already has a setting for
            // strType, the JSON is merged into it; otherwise a new record is built from the JSON
            // alone. Both paths store XML produced by SaveUserSetting.
            JsonColumnGroupEntity jsonEntity = GetPostEntity(tempColumnVal);
            IList<JsonColumnEntity> JsonColumnEntity = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            // The lookup result is used without a null check. Its GID being null is what selects
            // the insert branch.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            if (userSettingEntity.GID != null)
            {
                //update
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                IList<GridColumnEntity> columnEntityList = new List<GridColumnEntity>();
                // The stored XML is parsed back into a GridEntity, and the posted ShowCount then
                // replaces its rows-per-page value.
                gridEntity = GetSettingXml(userSettingEntity.Xml);

                gridEntity.PagePreCount = jsonEntity.ShowCount;
                // Columns are matched on Description equal to col3. JSON entries with no stored
                // match are ignored, and stored columns missing from the JSON keep their values.
                // The break means that only the first column with a given description is updated.
                // For example, a stored column with width 80 that matches col5 = 120 and col4 = 3
                // ends up with width 120 and index 3.
                foreach (JsonColumnEntity jsonColumn in jsonEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(jsonColumn.col3))
                        {
                            column.Description = jsonColumn.col3;
                            column.Width = jsonColumn.col5;
                            column.Index = jsonColumn.col4;
                            // A col6 of -1 keeps the stored visibility. Any other value replaces
                            // it.
                            if (jsonColumn.col6 != -1)
                            {
                                column.VisibleState = jsonColumn.col6;
                            }
                            break;
                        }
                    }
                }
                // The GID, user ID and create time parsed from the old XML are written back
                // unchanged, so only layout values differ.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                int intRet = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                //insert
                if (jsonEntity != null)
                {
                    // A new record gets a fresh GUID. Its name, description and Type 1 are fixed
                    // values.
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "WmsListGridSetting";
                    userSettingEntity.Description = "入库Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;

                    // The URL is split at its last '/'. For example, "a/b/Page.aspx?id=5" gives
                    // Url "a/b" and Page "Page.aspx?id=5", so the query string stays in Page.
                    string strTempUrl = Request.Url.ToString();
                    string strUrl = strTempUrl.Substring(0, strTempUrl.LastIndexOf("/"));
                    string strPage = strTempUrl.Substring(strTempUrl.LastIndexOf("/") + 1, strTempUrl.Length - strTempUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strUrl;
                    userSettingEntity.Page = strPage;

                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New grids start with a default page size of 15, while PagePreCount takes the
                    // posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonEntity.ShowCount;
                    IList<GridColumnEntity> columnEntityList = new List<GridColumnEntity>();
                    GridColumnEntity columnEntity;
                    foreach (JsonColumnEntity jsonColumn in jsonEntity.JsonColumnEntities)
                    {
                        columnEntity = new GridColumnEntity();
                        // When col6 is not -1, the name comes from col2 and the visibility from
                        // col6. Otherwise the name is looked up from the caption in col3, and the
                        // column is stored with VisibleState 0.
                        if (jsonColumn.col6 != -1)
                        {
                            columnEntity.Name = jsonColumn.col2;
                            columnEntity.VisibleState = jsonColumn.col6;
                        }
                        else
                        {
                            // Maps known captions to field names. Any other caption leaves Name
                            // unassigned on the new column entity.
                            switch (jsonColumn.col3.Trim())
                            {
                                case "入库单号":
                                    columnEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    columnEntity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    columnEntity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    columnEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    columnEntity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    columnEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    columnEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    columnEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    columnEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    columnEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    columnEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    columnEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    columnEntity.Name = "DODATE";
                                    break;
                                default:
                                    break;
                            }

                            columnEntity.VisibleState = 0;
                        }
                        // Description, index and width are copied for every column whichever
                        // branch set the name.
                        columnEntity.Description = jsonColumn.col3;
                        columnEntity.Index = jsonColumn.col4;
                        columnEntity.Width = jsonColumn.col5;
                        columnEntityList.Add(columnEntity);
                    }

                    gridEntity.Columns = columnEntityList;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int intRet = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is written into dvSaveState, so it is rendered with the
                    // page.
                    dvSaveState.InnerHtml = intRet.ToString();
                }
            }
        }

        /// <summary>
        /// 将tempValue json格式的字符串转成实体对象
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // The parsed object is cast to JsonColumnGroupEntity, so JSON that does not parse to
            // that type throws. Any exception is rethrown to SaveColumnSetting and from there out
            // of Page_Load.
            JsonColumnGroupEntity jsonEntity = new JsonColumnGroupEntity();
            try
            {
                jsonEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonEntity;
        }

        /// <summary>
        /// 保存设置XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds the root with children in this order: gid, userid, create-time, columns,
            // group-by, page. GetSettingXml reads those children by index, so adding or reordering
            // elements here breaks the read. Each column is written as name, description, index,
            // width, visible.
            XmlDocument doc = new XmlDocument();
            XmlElement userSettings = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);

            XmlElement userID = doc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userID);

            XmlElement createTime = doc.CreateElement("create-time");
            // The time is written with the current culture's format. GetSettingXml parses it with
            // DateTime.Parse, which also uses the current culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");
            XmlElement column, name, description, index, width, visible;
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                column = doc.CreateElement("column");

                name = doc.CreateElement("name");
                name.InnerText = columnEntity.Name;
                column.AppendChild(name);

                description = doc.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);

                index = doc.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);

                width = doc.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);

                visible = doc.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            userSettings.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = doc.CreateElement("page-pre");
            // The page element holds page-default and then page-pre, which GetSettingXml reads as
            // children 0 and 1.
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            userSettings.AppendChild(page);

            // No XML declaration or other node is added before the root, so the root is the
            // document's first child.
            doc.AppendChild(userSettings);
            return doc;
        }

        /// <summary>
        /// 将设置XML转成实体对象
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Setting XmlResolver to null stops the loader from fetching any external resources
            // the XML refers to.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // doc.ChildNodes[0] is the root only because SaveUserSetting writes nothing before
                // it. Children 0 to 2 are gid, userid and create-time, each trimmed.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // A create time that does not parse in the current culture throws here and is
                // rethrown.
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columnEntities = new List<GridColumnEntity>();
                // The columns element is child 3 of the root. Each of its children is read as one
                // column.
                int nodeCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int j = 0; j < nodeCount; j++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    // Inside a column, child 0 is the name and child 1 is the description.
                    columnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    // The visible element (child 4) is read back, so columns keep their stored
                    // VisibleState unless the JSON merge sets it.
                    columnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    // Index and width are parsed as integers, so a non-numeric value throws.
                    columnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    columnEntities.Add(columnEntity);
                }
                gridEntity.Columns = columnEntities;
                // Group-by is child 4 of the root. The page element is child 5, holding
                // page-default and then page-pre.
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or index failure reaches SaveColumnSetting, which does not catch it.
                throw ex;
            }
            return gridEntity;
        }

        #endregion

    }
}

/*
 * Backs a profit report page: every request must have a user ID in session, the first load fills a
 * business-type dropdown from a grouped view query, and any request may save a grid column layout
 * posted through hidden fields. The layout arrives as JSON, is merged into a stored GridEntity or
 * built as a new one, turned into fixed-order XML by SaveUserSetting and stored per user through
 * UserSettingDA. GetSettingXml reads that XML back by child position, so both methods must keep
 * the same element order. Excel export reruns query text kept in session under
 * SaleProfitReportExcelSQL, with header names taken from hdNAMES.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Configuration;
using System.Xml;
using Newtonsoft.Json;
using JsonHelper;
using System.Data;
using System.IO;
using System.Text;

namespace CalbeRo.CRM
{
    public partial class SaleProfitReport : System.Web.UI.Page
    {
        /// <summary>
        /// Data-access instance used for the dropdown query; the export methods create their own.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Setting type passed with the user ID when looking up this page's stored grid setting.
        /// </summary>
        string strType = "17";
        /// <summary>
        /// Ordinal positions 0 through 4, in declaration order.
        /// </summary>
        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        }

        /// <summary>
        /// Holds the last non-empty hidden-field value handed to SaveColumnSetting during this
        /// request.
        /// </summary>
        string strColumnVal;
        /// <summary>
        /// Trimmed session user ID; SaveColumnSetting reads it, so Page_Load must set it first.
        /// </summary>
        public string strUserID;
        #region   页面加载 PageLoad 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            // The check runs on postbacks too, so a lapsed session reaches the error page before
            // any setting is saved.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                h_uid.Value = strUserID;
            }
            else
            {
                // Server.Transfer hands the request to the error page, and the return keeps the
                // rest of Page_Load from running without a user ID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The dropdown is filled only on first load, so view state keeps the user's choice
            // across postbacks.
            if (!IsPostBack)
            {
                hdUserID.Value = strUserID.Trim();
                hid_userid.Value = strUserID.Trim();

                // The database name from appSettings is placed inside the bracketed three-part
                // view name; a missing key makes the indexer return null and ToString throw.
                string csDataName = System.Configuration.ConfigurationSettings.AppSettings["crmCsDataName"].ToString();

                //业务类型
                string yl_sql = "SELECT 业务类型 FROM [" + csDataName + "].[dbo].[v_op_bscard] group by 业务类型 order by 业务类型";
                DataSet dshk_1 = T_ALL_DA.GetAllSQL(yl_sql);
                // A null DataSet leaves the dropdown as it is.
                if (dshk_1 != null)
                {
                    this.ddlBSTYPE.Items.Clear();
                    // "all" goes first and is selected after the loop, and each distinct business
                    // type follows in the query's sort order, taken from every returned table.
                    ddlBSTYPE.Items.Add(new ListItem("all", "all"));
                    foreach (DataTable da1 in dshk_1.Tables)
                    {
                        foreach (DataRow dahk1 in da1.Rows)
                        {
                            ddlBSTYPE.Items.Add(new ListItem(dahk1["业务类型"].ToString().Trim(), dahk1["业务类型"].ToString().Trim()));
                        }
                    }
                    this.ddlBSTYPE.SelectedValue = "all";
                }
            }

            // hid_setting and hid_header both carry column JSON. Each is saved and then cleared so
            // the same layout is not saved again on the next postback. If both are set, both are
            // saved in that order.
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
        #endregion

        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }

        protected void setExcelReport2()
        {
            // Export needs a non-empty hdSQL and a non-empty session query, but only the session
            // text is run. Convert.ToString turns a missing session entry into an empty string, so
            // that case exports nothing.
            if (hdSQL.Value.Trim() != "" && Convert.ToString(Session["SaleProfitReportExcelSQL"]) != "")
            {
                T_ALL_DA sp = new T_ALL_DA();
                DataSet ds = sp.GetAllSQL(Convert.ToString(Session["SaleProfitReportExcelSQL"]));
                if (ds != null)
                {
                    ExcelDA ex = new ExcelDA();
                    // Only the first table is rendered, with hdNAMES supplying the header names.
                    System.IO.MemoryStream stream = ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());
                    // Streams the workbook to the client under the file name report.xls.
                    ExcelDA.RenderToBrowser(stream, this.Context, "report.xls");
                }
            }
        }

        /// <summary>
        /// Builds tab-separated text instead of a binary workbook. The first line is hdNAMES as
        /// given, followed by one line per row from every table.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter stringWrite = new StringWriter();
            string tempString = "";
            stringWrite.WriteLine(hdNAMES.Value.Trim());
            T_ALL_DA sp = new T_ALL_DA();
            DataSet ds = sp.GetAllSQL(Convert.ToString(Session["SaleProfitReportExcelSQL"]));
            if (ds != null)
            {
                foreach (System.Data.DataTable da in ds.Tables)
                {
                    foreach (DataRow dr in da.Rows)
                    {
                        tempString = "";
                        for (int i = 0; i < da.Columns.Count; i++)
                        {
                            // A separator is added only once the line is non-blank; Trim treats
                            // tabs as blank, so leading separators do not count.
                            if (tempString.Trim() != "") {
                                tempString += "\t";
                            }

                            // An empty cell adds nothing while the line already has content,
                            // because the separator above covers it. While the line is still blank
                            // it adds its own tab. Traced: ["", "", "A"] gives "\t\tA", and ["A",
                            // "", ""] gives "A\t\t", so each case keeps three fields.
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                tempString = tempString ?? "";
                                if (tempString.Trim() == "") {
                                    tempString += "\t";
                                }
                            }
                            else
                            {
                                tempString += dr[i].ToString().Trim();
                            }
                        }
                        stringWrite.WriteLine(tempString);
                    }
                }

                stringWrite.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                // GB2312 encoding keeps Chinese header and cell text readable when the file is
                // opened.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(stringWrite);
                // Response.End stops the page from rendering, so only the text is sent.
                Response.End();
            }
        }
        #region 保存设置
        /// <summary>
        /// 保存表头
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Parse errors from GetPostEntity propagate out of Page_Load.
            JsonColumnGroupEntity jsonPost = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonEntityList = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A non-null GID marks an existing stored setting, which is updated; otherwise a new
            // record is inserted.
            if (userSettingEntity.GID != null)  //Update
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> list = new List<GridColumnEntity>();
                // The stored XML is parsed back and the posted page size replaces the old one.
                // Only matching columns change: posted columns with no match are ignored, and
                // stored columns that were not posted keep their values.
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = jsonPost.ShowCount;
                foreach (JsonColumnEntity entity in jsonPost.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Columns are matched by header text, and only the first match is changed.
                        // col5 becomes the width and col4 the index. A col6 of -1 leaves
                        // visibility as stored.
                        if (gridColumnEntity.Description.Equals(entity.col3))
                        {
                            gridColumnEntity.Description = entity.col3;
                            gridColumnEntity.Width = entity.col5;
                            gridColumnEntity.Index = entity.col4;
                            if (entity.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = entity.col6;
                            }
                            break;
                        }
                    }
                }

                // The whole XML is rebuilt from the merged entity and replaces the stored text.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                int iCount = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // The insert path runs only when parsing returned an entity.
                if (jsonPost != null)    //Insert
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "ProfitReportGridSetting";
                    userSettingEntity.Description = "利润报表Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 5;

                    //获取地址栏URL和文件名
                    string strRequestUri = Request.Url.ToString();
                    // The URL is split at its last slash, so "a/b/Page.aspx" gives Url "a/b" and
                    // Page "Page.aspx". A query string without slashes stays with Page.
                    string strUrlPath = strRequestUri.Substring(0, strRequestUri.LastIndexOf("/"));
                    string strFileName = strRequestUri.Substring(strRequestUri.LastIndexOf("/") + 1, strRequestUri.Length - strRequestUri.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strUrlPath;
                    userSettingEntity.Page = strFileName;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the post.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonPost.ShowCount;
                    List<GridColumnEntity> list = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity entity in jsonPost.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // A col6 of -1 marks a column whose stored name is derived from its header
                        // text by this switch, and it starts with VisibleState 0. Header text not
                        // listed leaves Name unset. Other columns take their name from col2 and
                        // their visibility from col6.
                        if (entity.col6 == -1)      //新增列（productGridtop)
                        {
                            switch (entity.col3.Trim())
                            {
                                case "委托单位":
                                    gridColumnEntity.Name = "CUSTOMERNAME";
                                    break;
                                case "委托编号":
                                    gridColumnEntity.Name = "CUSTNO";
                                    break;
                                case "主提单号":
                                    gridColumnEntity.Name = "MBLNO";
                                    break;
                                case "分提单号":
                                    gridColumnEntity.Name = "HBLNO";
                                    break;
                                case "船名":
                                    gridColumnEntity.Name = "VESSEL";
                                    break;
                                case "航次":
                                    gridColumnEntity.Name = "VOYNO";
                                    break;
                                case "ETD":
                                    gridColumnEntity.Name = "ETD";
                                    break;
                                case "目的港":
                                    gridColumnEntity.Name = "PORTDISCHARGE";
                                    break;
                                case "揽货人":
                                    gridColumnEntity.Name = "SALE";
                                    break;
                                case "应收RMB":
                                    gridColumnEntity.Name = "RMBDR";
                                    break;
                                case "应收USD":
                                    gridColumnEntity.Name = "USDDR";
                                    break;
                                case "应付RMB":
                                    gridColumnEntity.Name = "RMBCR";
                                    break;
                                case "应付USD":
                                    gridColumnEntity.Name = "USDCR";
                                    break;
                                case "应收合计":
                                    gridColumnEntity.Name = "DRTTL";
                                    break;
                                case "应付合计":
                                    gridColumnEntity.Name = "CRTTL";
                                    break;
                                case "RMB利润":
                                    gridColumnEntity.Name = "RMBPROFIT";
                                    break;
                                case "USD利润":
                                    gridColumnEntity.Name = "USDPROFIT";
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        else     //删除列 （SetupColumn2）
                        {
                            gridColumnEntity.Name = entity.col2;
                            gridColumnEntity.VisibleState = entity.col6;
                        }
                        // Both branches take description, index and width from the posted column.
                        gridColumnEntity.Description = entity.col3;
                        gridColumnEntity.Index = entity.col4;
                        gridColumnEntity.Width = entity.col5;
                        list.Add(gridColumnEntity);
                    }

                    gridEntity.Columns = list;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int iCount = userSettingDA.InsertUserSetting(userSettingEntity);
                    // Only the insert path shows its affected-row count in dvSaveState.
                    dvSaveState.InnerHtml = iCount.ToString();
                }
            }
        }

        /// <summary>
        /// 获取列传入的列表头系列化数据
        /// </summary>
        /// <param name="tempValue">传入的JSON 字符串</param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonPost = new JsonColumnGroupEntity();

            try
            {
                // The cast throws if the JSON maps to a different type; the catch rethrows, so
                // callers see every failure.
                jsonPost = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception er)
            {
                throw er;
            }

            return jsonPost;
        }
        /// <summary>
        /// The root's children are written in a fixed order: gid, userid, create-time, columns,
        /// group-by and page. GetSettingXml reads them back by this position, so reordering here
        /// breaks later updates.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement settingEle = xmlDoc.CreateElement("user-settings");

            XmlElement gidEle = xmlDoc.CreateElement("gid");
            gidEle.InnerText = gridEntity.GID;
            settingEle.AppendChild(gidEle);

            XmlElement userIdEle = xmlDoc.CreateElement("userid");
            userIdEle.InnerText = gridEntity.UserID;
            settingEle.AppendChild(userIdEle);

            XmlElement createTimeEle = xmlDoc.CreateElement("create-time");
            createTimeEle.InnerText = gridEntity.CreateTime.ToString();
            settingEle.AppendChild(createTimeEle);

            XmlElement columnsEle = xmlDoc.CreateElement("columns");
            // Each column writes name, description, index, width and visible in that order,
            // matching the child positions GetSettingXml reads.
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement columnEle = xmlDoc.CreateElement("column");

                XmlElement columnNameEle = xmlDoc.CreateElement("name");
                columnNameEle.InnerText = entity.Name;
                columnEle.AppendChild(columnNameEle);

                XmlElement columnDescriptionEle = xmlDoc.CreateElement("description");
                columnDescriptionEle.InnerText = entity.Description;
                columnEle.AppendChild(columnDescriptionEle);

                XmlElement columnIndexEle = xmlDoc.CreateElement("index");
                columnIndexEle.InnerText = entity.Index.ToString();
                columnEle.AppendChild(columnIndexEle);

                XmlElement columnWidthEle = xmlDoc.CreateElement("width");
                columnWidthEle.InnerText = entity.Width.ToString();
                columnEle.AppendChild(columnWidthEle);

                XmlElement columnVisibleEle = xmlDoc.CreateElement("visible");
                columnVisibleEle.InnerText = entity.VisibleState.ToString();
                columnEle.AppendChild(columnVisibleEle);

                columnsEle.AppendChild(columnEle);
            }
            settingEle.AppendChild(columnsEle);

            XmlElement groupByEle = xmlDoc.CreateElement("group-by");
            groupByEle.InnerText = gridEntity.GroupBy;
            settingEle.AppendChild(groupByEle);

            // page-default is written before page-pre; the reader takes child 0 as the default
            // page size and child 1 as the current page size.
            XmlElement pageEle = xmlDoc.CreateElement("page");
            XmlElement pageDefaultEle = xmlDoc.CreateElement("page-default");
            pageDefaultEle.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageEle.AppendChild(pageDefaultEle);
            XmlElement pagePreEle = xmlDoc.CreateElement("page-pre");
            pagePreEle.InnerText = gridEntity.PagePreCount.ToString();
            pageEle.AppendChild(pagePreEle);
            settingEle.AppendChild(pageEle);

            xmlDoc.AppendChild(settingEle);

            return xmlDoc;

        }

        /// <summary>
        /// Reads by node position rather than name, so it depends on SaveUserSetting's layout.
        /// ChildNodes[0] is the root because no XML declaration is written. A missing node, a bad
        /// number or a bad date throws, and the catch rethrows it to SaveColumnSetting. The
        /// create-time text was written with DateTime.ToString and is parsed back with
        /// DateTime.Parse.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                int columnsCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnsCount; i++)
                {
                    GridColumnEntity entity = new GridColumnEntity();
                    entity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    entity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility must parse as integers, because they were
                    // written from int values.
                    entity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    entity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    entity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(entity);
                }
                gridEntity.Columns = list;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

                return gridEntity;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}

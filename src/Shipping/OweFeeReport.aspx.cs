/*
 * Serves a report page that exports the rows of a query held in a hidden field as a downloadable
 * spreadsheet, and keeps each user's grid column layout. Every request first needs a user id in
 * session. Postbacks that carry column JSON in hid_setting or hid_header then go through
 * SaveColumnSetting, which either merges that JSON into the stored layout or creates a new one
 * keyed by the user and type 18. Layouts are stored as XML. SaveUserSetting writes the elements in
 * a fixed order and GetSettingXml reads them back by position, so the two methods must change
 * together.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml.XPath;
using System.IO;

namespace CalbeRo.Shipping
{
    public partial class OweFeeReport : System.Web.UI.Page
    {
        #region 【变量】...
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        /// <summary>
        /// Per-request copy of the column JSON read from a hidden field; it is reassigned before
        /// each SaveColumnSetting call.
        /// </summary>
        string strColumnVal = "";

        /// <summary>
        /// 用户ID
        /// </summary>
        public string strUserID = "";

        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Lookup key for this page's stored layout. The insert path writes the matching numeric
        /// Type 18, and the two must agree or a saved layout would not be found by later lookups.
        /// </summary>
        private String strType = "18";//当前用户参数

        #endregion 【变量】...
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Without a session user the request is handed to the error page. The return keeps the
            // remaining steps from running against an empty user id.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // Only on first load: the user id is copied into hidden fields so it travels with
            // every later form post, and the selection field starts empty.
            if (!IsPostBack)
            {
                hdUserID.Value = strUserID.Trim();
                hid_userid.Value = strUserID.Trim();
                hid_sel.Value = "";

            }
            // Each field is cleared after saving, so it renders back empty and the same JSON is
            // not saved again on the next postback. When both fields are filled in one postback,
            // both saves run, hid_setting first.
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



        #region 【导出事件】.
        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }

        /// <summary>
        /// Runs the query text in hdSQL and streams the result, headed by the names in hdNAMES, as
        /// a download named report.xls. An empty hdSQL or a null DataSet writes nothing, so the
        /// page simply re-renders.
        /// </summary>
        protected void setExcelReport2()
        {

            if (hdSQL.Value.Trim() != "")
            {
                T_ALL_DA T_ALL_DA = new T_ALL_DA();
                DataSet ds = T_ALL_DA.GetAllSQL(hdSQL.Value.Trim());
                if (ds != null)
                {
                    ExcelDA ExcelDA = new ExcelDA();
                    // Only ds.Tables[0] is rendered; any further tables in the result are ignored.
                    System.IO.MemoryStream ms = global::CalbeRo.EntityDA.ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());//数据源

                    CalbeRo.EntityDA.ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
                }
            }
        }
        /// <summary>
        /// Alternative export that writes GB2312 tab-separated text instead of a workbook: one
        /// header line from hdNAMES, then one line per row of every table in the result.
        /// </summary>
        protected void setExcelReport()
        {

            System.IO.StringWriter sw = new System.IO.StringWriter();
            string farr = "";
            sw.WriteLine(hdNAMES.Value.Trim());


            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet ds = T_ALL_DA.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable tb in ds.Tables)
                {
                    foreach (DataRow r in tb.Rows)
                    {
                        farr = "";
                        for (int i = 0; i < tb.Columns.Count; i++)
                        {
                            // A separator is added only when the line so far holds more than
                            // whitespace. Because Trim also strips tabs, an empty first field is
                            // marked by the tab appended below instead. Trace for "", "A", "B":
                            // the first value gives "\t"; "A" sees an all-whitespace line, so no
                            // separator is added and the line becomes "\tA"; "B" gets a separator,
                            // giving "\tA\tB".
                            if (farr.Trim() != "") farr += "\t";

                            // An empty cell adds a tab only while the line is still blank. Later
                            // empty cells rely on the separator added above, so "A", "", "B"
                            // becomes "A\t\tB".
                            if (r[i].ToString() == null || r[i].ToString() == "")
                            {
                                farr = farr == null ? "" : farr;
                                if (farr.Trim() == "")
                                {
                                    farr += "\t";
                                }
                            }
                            else
                            {
                                farr += r[i].ToString().Trim();
                            }

                        }
                        sw.WriteLine(farr);
                    }
                }
                sw.Close();
                // Buffering is turned off and Response.End stops the page once the text is
                // written, so no page markup is appended to the attachment.
                Response.ClearContent();
                Response.Buffer = false;
                // Charset and ContentEncoding are both GB2312, so the declared encoding matches
                // the bytes actually sent for the Chinese header text.
                Response.Charset = "GB2312";

                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                Response.Write(sw);
                Response.End();
            }

        }
        #endregion 【导出事件】.
        #region
        //保存Column配置
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Merges the posted column JSON into this user's stored layout, or creates a layout
            // when none exists. A null GID on the fetched entity is taken to mean that no record
            // is stored.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);


            // Update path: each posted column is matched to a stored one by caption (col3), and a
            // caption with no match is skipped. This path therefore never adds or removes columns.
            if (userSettingEntity.GID != null)
            {//修改
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntityOrg = null;
                IList<GridColumnEntity> columnOrgs = new List<GridColumnEntity>();
                gridEntityOrg = GetSettingXml(userSettingEntity.Xml);
                // ShowCount replaces only the current page size; DefaultPrePageCount and GroupBy
                // keep their stored values.
                gridEntityOrg.PagePreCount = jsonColumnGroupEntity.ShowCount;
                foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                {//添加显示的列

                    foreach (GridColumnEntity columnOrg in gridEntityOrg.Columns)
                    {
                        if (columnOrg.Description.Equals(item.col3))
                        {//替换列
                            columnOrg.Description = item.col3;
                            columnOrg.Width = item.col5;
                            columnOrg.Index = item.col4;
                            // A col6 of -1 leaves the stored visibility unchanged; any other value
                            // replaces it.
                            if (item.col6 != -1)
                            {
                                columnOrg.VisibleState = item.col6;
                            }
                            // The search stops at the first stored column with this caption, so if
                            // two stored columns share a caption, only the earlier one is updated.
                            break;
                        }
                    }
                }
                //替换原来的列
                userSettingEntity.Xml = SaveUserSetting(gridEntityOrg).OuterXml;
                // The whole re-serialized XML replaces the stored text. Unlike the insert path,
                // the returned count is not shown on the page.
                int iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                return;
            }
            else
            {//新增
                // The insert runs only when the JSON parsed to a non-null object; otherwise
                // nothing is stored.
                if (jsonColumnGroupEntity != null)
                {
                    #region 插入
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "OweFeeReportGridSetting";
                    userSettingEntity.Description = "利润报表Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 18;

                    // The request URL is split at its last '/'. For a/b/OweFeeReport.aspx, Url
                    // gets a/b and Page gets OweFeeReport.aspx, and a query string containing no
                    // '/' stays in Page.
                    string strUrl = Request.Url.ToString();
                    string UrlPart1 = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string UrlPart2 = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = UrlPart1;
                    userSettingEntity.Page = UrlPart2;
                    userSettingEntity.CreateUser = strUserID;


                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts start with a default page size of 15 and no grouping. The posted
                    // ShowCount is kept separately as the current page size.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        // When col6 is not -1, the data-field name comes straight from col2 and
                        // col6 sets visibility. Otherwise the name is looked up from the displayed
                        // caption and the column starts with VisibleState 0.
                        if (item.col6 != -1)
                        {
                            columnEntity.Name = item.col2;
                            columnEntity.VisibleState = item.col6;
                        }
                        else
                        {
                            // Maps each known caption to its query field name. A caption not
                            // listed here leaves Name unassigned by this code.
                            switch (item.col3.Trim())
                            {
                                case "业务类型": columnEntity.Name = "bstype"; break;
                                case "委托单位": columnEntity.Name = "CUSTOMERNAME"; break;
                                case "委托编号": columnEntity.Name = "CUSTNO"; break;
                                case "主提单号": columnEntity.Name = "MBLNO"; break;
                                case "分提单号": columnEntity.Name = "HBLNO"; break;
                                case "船名": columnEntity.Name = "VESSEL"; break;
                                case "航次": columnEntity.Name = "VOYNO"; break;
                                case "ETD": columnEntity.Name = "ETD"; break;
                                case "目的港": columnEntity.Name = "PORTDISCHARGE"; break;
                                case "揽货人": columnEntity.Name = "SALE"; break;
                                case "应收RMB": columnEntity.Name = "RMBDR"; break;
                                case "实收RMB": columnEntity.Name = "RMBDRTTL"; break;
                                case "应收USD": columnEntity.Name = "USDDR"; break;
                                case "实收USD": columnEntity.Name = "USDDRTTL"; break;
                                case "余额": columnEntity.Name = "RMBBLC"; break;
                                case "应付RMB": columnEntity.Name = "RMBCR"; break;
                                case "实付RMB": columnEntity.Name = "RMBCRTTL"; break;
                                case "应付USD": columnEntity.Name = "USDCR"; break;
                                case "实付USD": columnEntity.Name = "USDCRTTL"; break;
                                case "差额": columnEntity.Name = "RMBDIFF"; break;
                                case "BSNO": columnEntity.Name = "BSNO"; break;
                            }
                            columnEntity.VisibleState = 0;
                        }
                        // Caption, index and width are stored for every column, whichever branch
                        // supplied the name. The caption is what the update path later matches on.
                        columnEntity.Description = item.col3;
                        columnEntity.Index = item.col4;
                        columnEntity.Width = item.col5;

                        columns.Add(columnEntity);
                    }
                    gridEntity.Columns = columns;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int iResult = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert's return value is written into the page, so the result of the
                    // save is visible after the postback.
                    dvSaveState.InnerHtml = iResult.ToString();
                    #endregion 插入
                    return;
                }
            }
        }
        /// <summary>
        /// Deserializes the posted JSON and casts it to the group entity. A parse error or a result
        /// of another type propagates out of Page_Load.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroup = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroup = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroup;
        }

        /// <summary>
        /// 保存表头列相互之间的顺序，并返回
        /// </summary>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds the layout with children in the fixed order gid, userid, create-time,
            // columns, group-by, page. GetSettingXml reads them by position, so inserting or
            // reordering an element here breaks loading. No XML declaration is written, which
            // keeps the root at ChildNodes[0].
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement xmlElement = xmlDocument.CreateElement("user-settings");
            XmlElement xmlElementGid = xmlDocument.CreateElement("gid");
            xmlElementGid.InnerText = gridEntity.GID;
            xmlElement.AppendChild(xmlElementGid);

            XmlElement xmlElementUserID = xmlDocument.CreateElement("userid");
            xmlElementUserID.InnerText = gridEntity.UserID;
            xmlElement.AppendChild(xmlElementUserID);

            XmlElement xmlElementCreateTime = xmlDocument.CreateElement("create-time");
            // CreateTime is written in the current culture's default format and read back with
            // DateTime.Parse, so both steps must run under compatible culture settings.
            xmlElementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlElement.AppendChild(xmlElementCreateTime);

            XmlElement xmlElementColumns = xmlDocument.CreateElement("columns");
            // Each column becomes a column element with five children in the order name,
            // description, index, width, visible.
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement xmlElementColumn = xmlDocument.CreateElement("column");
                XmlElement xmlElementName = xmlDocument.CreateElement("name");
                xmlElementName.InnerText = item.Name;
                xmlElementColumn.AppendChild(xmlElementName);

                XmlElement xmlElementDesc = xmlDocument.CreateElement("description");
                xmlElementDesc.InnerText = item.Description;
                xmlElementColumn.AppendChild(xmlElementDesc);

                XmlElement xmlElementIndex = xmlDocument.CreateElement("index");
                xmlElementIndex.InnerText = item.Index.ToString();
                xmlElementColumn.AppendChild(xmlElementIndex);

                XmlElement xmlElementWidth = xmlDocument.CreateElement("width");
                xmlElementWidth.InnerText = item.Width.ToString();
                xmlElementColumn.AppendChild(xmlElementWidth);

                XmlElement xmlElementVisible = xmlDocument.CreateElement("visible");
                xmlElementVisible.InnerText = item.VisibleState.ToString();
                xmlElementColumn.AppendChild(xmlElementVisible);

                xmlElementColumns.AppendChild(xmlElementColumn);
            }
            xmlElement.AppendChild(xmlElementColumns);

            XmlElement xmlElementGroupBy = xmlDocument.CreateElement("group-by");
            xmlElementGroupBy.InnerText = gridEntity.GroupBy;
            xmlElement.AppendChild(xmlElementGroupBy);

            XmlElement xmlElementPage = xmlDocument.CreateElement("page");
            // page-default comes before page-pre because GetSettingXml takes them as children 0
            // and 1 of page.
            XmlElement xmlElementPageDefault = xmlDocument.CreateElement("page-default");
            xmlElementPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlElementPage.AppendChild(xmlElementPageDefault);

            XmlElement xmlElementPagePre = xmlDocument.CreateElement("page-pre");
            xmlElementPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlElementPage.AppendChild(xmlElementPagePre);

            xmlElement.AppendChild(xmlElementPage);
            xmlDocument.AppendChild(xmlElement);
            return xmlDocument;
        }

        /// <summary>
        /// Rebuilds a GridEntity from stored XML purely by child position, not by element name.
        /// Every column must have all five children, because visible is parsed unconditionally. A
        /// missing node or non-numeric text throws, and the save fails.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                // ChildNodes[0] is the root element only when the stored text begins directly with
                // it, as SaveUserSetting produces.
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEntities = new List<GridColumnEntity>();
                //column节点
                int iColumnNodeCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumnNodeCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    //column节点的子节点
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    gridColumnEntity.Index = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columnEntities.Add(gridColumnEntity);
                }
                gridEntity.Columns = columnEntities;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        #endregion
    }
}

/*
 * Serves a report page that needs a logged-in session user, exports query results as an Excel
 * download and stores each user's grid column layout. Page_Load reads session values. When the
 * client posts a column layout as JSON in hid_setting or hid_header, Page_Load hands it to
 * SaveColumnSetting. That method parses the JSON with GetPostEntity and either merges it into the
 * user's stored layout or builds a new one. Layouts are stored as XML: SaveUserSetting writes them
 * and GetSettingXml reads them back by element position, so both must keep the same element order.
 * The Excel button runs the SQL text held in hdSQL and streams the first result table under the
 * hdNAMES header.
 */
using CalbeRo.EntityDA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Xml;
using CalbeRo.Models;
using System.Text;
using System.IO;
namespace CalbeRo.Shipping
{
    public partial class CRReport : System.Web.UI.Page
    {
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Type key passed with the user ID when SaveColumnSetting looks up this user's saved grid
        /// setting.
        /// </summary>
        private string strType = "51";
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        #region  枚举
        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID the request is transferred to the error page and the method returns,
            // so strUserID is set for everything that runs after this block.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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
                // Copied into a hidden field so the rendered page carries the company ID.
                strCompanyID = Session["COMPANYID"].ToString();
                hdCompanyID.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // On every request, postbacks included, hid_associatedno is overwritten: the id query
            // value when present, otherwise an empty string.
            if (Request.QueryString["id"] != null)
            {
                this.hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                this.hid_associatedno.Value = "";
            }


            if (!IsPostBack)
            {
               
            }
            // Both hidden fields carry a JSON column layout and both can be handled in one
            // request, hid_setting first. Each field is cleared after saving so that the next
            // postback does not save the same layout again.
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
            // Registered on every load, postbacks included, so initComboCLIENTNAME runs each time
            // the page renders.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCLIENTNAME();</script>");
        }

       
        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }
        /// <summary>
        /// Does nothing when hdSQL is blank or GetAllSQL returns no DataSet. Otherwise only
        /// Tables[0] is exported, with hdNAMES as the header text, and the result is sent as
        /// report.xls.
        /// </summary>
        protected void setExcelReport2()
        {
            if (hdSQL.Value.Trim() != "")
            {
                T_ALL_DA da = new T_ALL_DA();
                DataSet ds = da.GetAllSQL(hdSQL.Value.Trim());
                if (ds != null)
                {
                    ExcelDA E = new ExcelDA();
                   MemoryStream ms= ExcelDA.RenderToExcel(ds.Tables[0],hdNAMES.Value.Trim());
                   ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
                }
            }
        }
        /// <summary>
        /// Builds a tab-separated text body: first the hdNAMES line, then one line per row of every
        /// table, with cell values trimmed. It is sent as an Excel attachment.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter sw = new StringWriter();
            string tempStr = "";
            sw.WriteLine(hdNAMES.Value.Trim()) ;
            T_ALL_DA da = new T_ALL_DA();
            DataSet ds = da.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        tempStr = "";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if(tempStr.Trim()!="") tempStr += "\t" ;
                            if (dr[i].ToString() == null || dr[i].ToString()=="")
                            {
                                tempStr = tempStr + "";
                                if (tempStr.Trim() == "")
                                {
                                    tempStr += "\t";
                                }
                            }
                            else
                            {
                                tempStr += dr[i].ToString().Trim();
                            }
                        }
                        sw.WriteLine(tempStr);
                    }
                }
                sw.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");           
                Response.ContentType = "application/ms-excel";
                // GB2312 is the encoding used for the response body, so the header text and cell
                // text are written in that encoding.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(sw);
                // Response.End stops the rest of the page lifecycle, so no page markup follows the
                // file content.
                Response.End();
            }
        }
        #region  保存columns

        #region  获取Grid表头列信息

        /// <summary>
        /// 获取Grid表头列信息
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// 保存Grid表头列信息
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The parsed group supplies ShowCount and the posted columns. A malformed value throws
            // here, before any database access.
            JsonColumnGroupEntity groupEntity = GetPostEntity(tempColumnVal);
            IList<JsonColumnEntity> jsonColumn = new List<JsonColumnEntity>();


            UserSettingDA da = new UserSettingDA();
            // A non-null GID is taken as an existing saved layout for this user and type;
            // otherwise the else branch builds and inserts a new record.
            UserSettingEntity userSetting = da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSetting.GID != null)
            {
                userSetting.ModifiedUser = strUserID;
                IList<GridColumnEntity> metaLineColumns = new List<GridColumnEntity>();
                // Merge rules: only columns already in the stored XML are updated, and they are
                // matched by header text (Description against col3). Posted columns with no match
                // are ignored, and stored columns that were not posted keep their values. Example:
                // a stored column with header 品名 and width 80, posted with col3 品名, col4 2 and
                // col5 120, becomes index 2 and width 120.
                gridEntity = GetSettingXml(userSetting.Xml);
                gridEntity.PagePreCount = groupEntity.ShowCount;
                foreach (JsonColumnEntity column in groupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity metaLineColumn in gridEntity.Columns)
                    {
                        if (metaLineColumn.Description.Equals(column.col3))
                        {
                            metaLineColumn.Description = column.col3;
                            metaLineColumn.Width = column.col5;
                            metaLineColumn.Index = column.col4;
                            // A col6 of -1 leaves the stored visibility unchanged; any other value
                            // replaces it.
                            if (column.col6 != -1)
                            {
                                metaLineColumn.VisibleState = column.col6;
                            }
                            break;
                        }
                    }
                }
                // The whole layout is serialised again and replaces the record's XML.
                userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = da.UpdateUserSetting(userSetting);
            }
            else
            {
                if (groupEntity != null)
                {
                    userSetting = new UserSettingEntity();
                    userSetting.GID = Guid.NewGuid().ToString();
                    userSetting.Name = "VwWmsStocktakeListGridSetting";
                    userSetting.Description = "库存盘点Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = 1;
                    // The request URL is split at its last slash. For a URL ending in
                    // /Shipping/CRReport.aspx, Url keeps everything up to /Shipping and Page gets
                    // CRReport.aspx; any query string stays in Page.
                    string strURL = Request.Url.ToString();
                    string strURLRemovePage = strURL.Substring(0, strURL.LastIndexOf("/"));
                    string strPage = strURL.Substring(strURL.LastIndexOf("/") + 1, strURL.Length - strURL.LastIndexOf("/") - 1);
                    userSetting.Url = strURLRemovePage;
                    userSetting.Page = strPage;
                    userSetting.CreateUser = strUserID;
                    gridEntity = new GridEntity();
                    gridEntity.GID = userSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts get a fixed default page size of 15, while the chosen page size
                    // comes from ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = groupEntity.ShowCount;
                    IList<GridColumnEntity> metaLineColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity column in groupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity metaLineColumn = new GridColumnEntity();
                        // When col6 carries a visibility value, the field name is taken from col2.
                        // When col6 is -1, the name is derived from the header text and the column
                        // starts with VisibleState 0.
                        if (column.col6 != -1)
                        {
                            metaLineColumn.Name = column.col2;
                            metaLineColumn.VisibleState = column.col6;
                        }
                        else
                        {
                            // Header text not listed here leaves Name unset, and SaveUserSetting
                            // then writes an empty name element for that column.
                            switch (column.col3.Trim())
                            {
                                case "货主":
                                    metaLineColumn.Name="CLIENTNAME";
                                    break ;
                                case "品名":
                                    metaLineColumn.Name = "GOODSNAME";
                                    break;
                                case "入库数量":
                                     metaLineColumn.Name="hj_GOODSRKSL";
                                    break;
                                case "出库数量":
                                    metaLineColumn.Name = "hj_GOODSPFSL_OUT";
                                    break ;
                                case "库存数量":
                                    metaLineColumn.Name = "hj_GOODSSTOCK";
                                    break;
                                case "入库件数":
                                    metaLineColumn.Name = "hj_GOODSPACK";
                                    break;
                                case "出库件数":
                                    metaLineColumn.Name = "hj_GOODSPACKPFSL";
                                    break;
                                case "库存件数":
                                    metaLineColumn.Name = "hj_GOODSPACKSTOCK";
                                    break;
                            }
                            metaLineColumn.VisibleState = 0;
                        }
                        // Header text, index and width are copied for every posted column in both
                        // cases, so the stored order follows the posted order.
                        metaLineColumn.Description = column.col3;
                        metaLineColumn.Index = column.col4;
                        metaLineColumn.Width = column.col5;
                        metaLineColumns.Add(metaLineColumn);
                    }
                    gridEntity.Columns = metaLineColumns;
                    userSetting.Xml = SaveUserSetting(gridEntity).OuterXml; 
                    int result = da.InsertUserSetting(userSetting);
                    // The insert result is written into dvSaveState so that it appears in the
                    // rendered page.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }
        }
        /// <summary>
        /// 转换Json数据为实体类
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity entty = new JsonColumnGroupEntity();
            try
            {
                // The parser's result replaces the empty instance. A parse failure or a failed
                // cast is rethrown to SaveColumnSetting and from there out of Page_Load.
                entty = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return entty;
        }
        #endregion

        #region  用户Grid表头XML设置
        /// <summary>
        /// 用户Grid表头XML设置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order is fixed: gid, userid, create-time, columns, group-by, page.
            // GetSettingXml reads by child index, so reordering or adding elements here breaks
            // loading of saved layouts.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement userSettingsElement = xmlDocument.CreateElement("user-settings");
            XmlElement gidElement = xmlDocument.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingsElement.AppendChild(gidElement);
            XmlElement useridElement = xmlDocument.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            userSettingsElement.AppendChild(useridElement);
            XmlElement timeElement = xmlDocument.CreateElement("create-time");
            // Written with the current culture's DateTime.ToString and read back with
            // DateTime.Parse, so the round trip relies on both running under the same culture.
            timeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingsElement.AppendChild(timeElement);
            XmlElement columnsElement = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                // Each column element holds name, description, index, width and visible in that
                // order, matching child indexes 0 to 4 in GetSettingXml.
                XmlElement columnElement = xmlDocument.CreateElement("column");

                XmlElement nameElement = xmlDocument.CreateElement("name");
                nameElement.InnerText = column.Name;
                columnElement.AppendChild(nameElement);
                XmlElement descElement = xmlDocument.CreateElement("description");
                descElement.InnerText = column.Description;
                columnElement.AppendChild(descElement);
                XmlElement indexElement = xmlDocument.CreateElement("index");
                indexElement.InnerText = column.Index.ToString();
                columnElement.AppendChild(indexElement);
                XmlElement widthElement = xmlDocument.CreateElement("width");
                widthElement.InnerText = column.Width.ToString();
                columnElement.AppendChild(widthElement);
                XmlElement visibleElement = xmlDocument.CreateElement("visible");
                visibleElement.InnerText = column.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);
                columnsElement.AppendChild(columnElement);

            }
            userSettingsElement.AppendChild(columnsElement);
            XmlElement groupByElement = xmlDocument.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingsElement.AppendChild(groupByElement);
            XmlElement pageElement = xmlDocument.CreateElement("page");
            // The page element holds page-default first and page-pre second; GetSettingXml reads
            // them as children 0 and 1.
            XmlElement pageDefaultElement = xmlDocument.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            XmlElement pagePreElement = xmlDocument.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);
            userSettingsElement.AppendChild(pageElement);
            // No XML declaration is added, so the user-settings element is the document's first
            // child, which is what GetSettingXml's ChildNodes[0] expects.
            xmlDocument.AppendChild(userSettingsElement);
            return xmlDocument;
        }
        #endregion

        #region  获取用户Grid表头列表
        /// <summary>
        /// 获取用户Grid表头列表
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads a layout purely by position, without checking element names. Any missing
            // element or non-numeric value throws and is rethrown to the caller.
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // By default LoadXml drops insignificant whitespace, so indented XML does not
                // shift the child indexes. A declaration or comment before the root would shift
                // them.
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                // ChildNodes[3] is the columns element; its child count is the number of stored
                // columns, and zero yields an empty list.
                int len = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < len; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    // Children 0 to 4 of each column are name, description, index, width and
                    // visible; the last three must parse as integers.
                    column.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                // ChildNodes[4] is group-by, and ChildNodes[5] holds page-default and page-pre in
                // that order.
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Rethrown so that a corrupt stored layout stops SaveColumnSetting before anything
                // is written back.
                throw (ex);
            }
            return gridEntity;
        }
        #endregion


        #endregion
    }
}

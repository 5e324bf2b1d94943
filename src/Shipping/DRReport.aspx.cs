/*
 * Serves a report page that needs a logged-in session, exports query results as a spreadsheet
 * download, and saves per-user grid column settings posted from the browser. Page_Load copies
 * session values into fields and hidden inputs. When hid_setting or hid_header carries a JSON
 * payload, Page_Load passes it to SaveColumnSetting and then clears the field. SaveColumnSetting
 * parses the payload with GetPostEntity and loads the stored setting for this user and strType. It
 * then either merges into the XML read by GetSettingXml or builds a new grid, and SaveUserSetting
 * turns the grid back into XML for storage.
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
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using System.Net.Mail;
using System.Web.Mail;
using CalbeRo.EntityDA;
using ICSharpCode.SharpZipLib.Zip;
using JsonHelper;
using CalbeRo.Models;
using System.Xml;
using System.IO;

namespace CalbeRo.Shipping
{
    public partial class DRReport : System.Web.UI.Page
    {
        /// <summary>
        /// Has the same name as its type; both export methods declare a local of the same name, so
        /// they use their own instance and not this field.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private string strColumnVal;
        /// <summary>
        /// Lookup key passed with strUserID to GetUserSettingByUserIDType when loading the stored
        /// grid setting.
        /// </summary>
        private string strType = "51";
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in session the request is transferred to the error page and the rest
            // of Page_Load does not run; strUserID later becomes the owner of saved settings.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // SHOWNAME, COMPANYID and DEPTNAME are optional; when absent, their fields stay null.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                hdCompanyID.Value = strCompanyID;
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // A missing id query value gives hid_associatedno an empty string, never null.
            if (Request.QueryString["id"] != null)
            {
                hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                hid_associatedno.Value = "";
            }

            if (!IsPostBack)
            {
            }

            // Runs on every request, postbacks included. Clearing each hidden field after saving
            // stops the same JSON from being saved again on the next postback. If both fields are
            // set, hid_setting is saved first.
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
            // Registered on every load, first or postback, so the client-side combo initialisers
            // run each time the page renders.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCLIENTNAME();initComboSALE();</script>");
        }

        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
            
        }

        /// <summary>
        /// Does nothing when hdSQL is blank or the query returns null. Otherwise only ds.Tables[0]
        /// is rendered, with hdNAMES as the header text, and the stream is sent to the browser as
        /// report.xls.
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
                    MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
                }
            }
        }
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        /// <summary>
        /// Builds tab-separated text. The first line is hdNAMES, followed by one line per row from
        /// every table in the result set. The text is sent as an attachment with an Excel content
        /// type, and Response.End stops further page processing.
        /// </summary>
        protected void setExcelReport()
        {
            System.IO.StringWriter tw = new System.IO.StringWriter();
            string strTemp = "";
            tw.WriteLine(hdNAMES.Value.Trim());
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet ds = T_ALL_DA.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strTemp = "";
                        // Cells are joined one by one; a separator goes in before a value only
                        // once the line's trimmed text is non-blank.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (strTemp.Trim() != "") strTemp += "\t";

                            // An empty cell adds a tab only while the line is still blank. For
                            // cells "", "a", "", "b": step one gives "\t". Step two adds no
                            // separator, because "\t" trims to blank, giving "\ta". Step three
                            // gives "\ta\t". Step four adds another tab and gives "\ta\t\tb".
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                if (strTemp == null) strTemp = "";
                                if (strTemp.Trim() == "")
                                {
                                    strTemp += "\t";
                                }
                            }
                            else
                            {
                                strTemp += dr[i].ToString().Trim();
                            }
                        }
                        tw.WriteLine(strTemp);
                    }
                }
                tw.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                // The response is sent in the GB2312 code page rather than the page's default
                // encoding.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(tw);
                Response.End();
            }
        }

        #region  ColumnSetting
        /// <summary>
        /// Saves the posted column layout for strUserID. A stored setting with a non-null GID is
        /// updated in place. Otherwise a new grid is built from the posted columns and inserted,
        /// and the insert result is shown in dvSaveState.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jcge = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA mobjUserSettingDA = new UserSettingDA();
            // Expects the lookup to return an entity, with GID null when the user has no setting
            // of this type yet.
            UserSettingEntity mobjUserSettingEntity = mobjUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (mobjUserSettingEntity.GID != null)
            {
                mobjUserSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                List<GridColumnEntity> gEntities = new List<GridColumnEntity>();
                // The stored XML must be readable by GetSettingXml; a malformed record throws out
                // of this save.
                gridEntity = GetSettingXml(mobjUserSettingEntity.Xml);
                // The posted page size replaces the stored one on every update.
                gridEntity.PagePreCount = jcge.ShowCount;
                // Posted columns are matched to stored ones by caption, comparing Description with
                // col3. The first match wins, and a posted column with no matching caption is
                // ignored, so no column is ever added here.
                foreach (JsonColumnEntity jsItem in jcge.JsonColumnEntities)
                {
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(jsItem.col3))
                        {
                            item.Description = jsItem.col3;
                            item.Width = jsItem.col5;
                            item.Index = jsItem.col4;
                            // A col6 of -1 keeps the stored visibility; any other value overwrites
                            // it.
                            if (jsItem.col6 != -1)
                            {
                                item.VisibleState = jsItem.col6;
                            }

                            break;
                        }
                    }
                }
                // The whole stored XML is replaced by the re-serialized grid.
                mobjUserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = mobjUserSettingDA.UpdateUserSetting(mobjUserSettingEntity);
            }
            else//保存setting
            {
                if (jcge != null)
                {
                    mobjUserSettingEntity = new UserSettingEntity();
                    mobjUserSettingEntity.GID = System.Guid.NewGuid().ToString();
                    mobjUserSettingEntity.Name = "VwWmsStocktakeListGridSetting";
                    mobjUserSettingEntity.Description = "库存盘点Grid设置";
                    mobjUserSettingEntity.UserID = strUserID;
                    mobjUserSettingEntity.Type = 1;

                    // Splits the request URL at its last slash. For a URL ending in
                    // /Shipping/DRReport.aspx?id=5, Url is everything before that slash and Page
                    // is DRReport.aspx?id=5, query string included.
                    var url = Request.Url.ToString();
                    var splitBySlashPath = url.Substring(0, url.LastIndexOf("/"));
                    var pageName = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    mobjUserSettingEntity.Url = splitBySlashPath;
                    mobjUserSettingEntity.Page = pageName; //获取查询串
                    mobjUserSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = mobjUserSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new grid starts with a default page size of 15 and the posted count as its
                    // current size.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jcge.ShowCount;
                    List<GridColumnEntity> gEntities = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in jcge.JsonColumnEntities)
                    {
                        GridColumnEntity gEntity = new GridColumnEntity();
                        // When col6 is set, the name comes from col2 and the posted visibility is
                        // kept. When col6 is -1, the name is looked up from the caption and
                        // VisibleState is 0.
                        if (item.col6 != -1)
                        {
                            gEntity.Name = item.col2;
                            gEntity.VisibleState = item.col6;
                        }
                        else
                        {
                            // A caption outside these eight cases leaves Name unset.
                            switch (item.col3.Trim())
                            {
                                case "货主":
                                    gEntity.Name = "CLIENTNAME";
                                    break;
                                case "品名":
                                    gEntity.Name = "GOODSNAME";
                                    break;
                                case "入库数量":
                                    gEntity.Name = "hj_GOODSRKSL";
                                    break;
                                case "出库数量":
                                    gEntity.Name = "hj_GOODSPFSL_OUT";
                                    break;
                                case "库存数量":
                                    gEntity.Name = "hj_GOODSSTOCK";
                                    break;
                                case "入库件数":
                                    gEntity.Name = "hj_GOODSPACK";
                                    break;
                                case "出库件数":
                                    gEntity.Name = "hj_GOODSPACKPFSL";
                                    break;
                                case "库存件数":
                                    gEntity.Name = "hj_GOODSPACKSTOCK";
                                    break;
                            }
                            gEntity.VisibleState = 0;
                        }
                        // Caption, index and width are copied from col3, col4 and col5 on both
                        // branches.
                        gEntity.Description = item.col3;
                        gEntity.Index = item.col4;
                        gEntity.Width = item.col5;
                        gEntities.Add(gEntity);
                    }
                    gridEntity.Columns = gEntities;

                    mobjUserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int result = mobjUserSettingDA.InsertUserSetting(mobjUserSettingEntity);
                    // Only the insert path writes to dvSaveState; updates leave it as it was.
                    this.dvSaveState.InnerHtml = result.ToString();
                }
            }
        }

        /// <summary>
        /// Deserializes with JSON.Instance.ToObject and casts the result. A parse failure or a
        /// wrong runtime type reaches the caller as an exception, and a null result is returned as
        /// null.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jcge = new JsonColumnGroupEntity();
            try
            {
                jcge = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jcge;
        }

        /// <summary>
        /// Writes the layout that GetSettingXml reads back by position, so the order of appended
        /// elements must not change. The root holds gid, userid, create-time, columns, group-by and
        /// page. Each column holds name, description, index, width and visible, and page holds the
        /// default size and then the current size.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);

            XmlElement createTime = doc.CreateElement("create-time");
            // Written with the default ToString and read back with DateTime.Parse, so both sides
            // depend on the server's culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");

                XmlElement name = doc.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);

                XmlElement description = doc.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);

                XmlElement index = doc.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);

                XmlElement width = doc.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            root.AppendChild(page);

            doc.AppendChild(root);
            return doc;
        }

        /// <summary>
        /// Reads by child position only, never by element name: children 0 to 2 are id, user and
        /// time, 3 is the columns, 4 is group-by, and 5 is the page sizes. A missing node, a
        /// non-numeric value or an unparsable date throws.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {

            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Assumes the root element is the document's first node; any node before it would
                // shift every index below.
                doc.LoadXml(strXml);
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntity = new List<GridColumnEntity>() { };
                int count3 = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count3; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntity.Add(gridColumn);
                }
                gridEntity.Columns = gridColumnEntity;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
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

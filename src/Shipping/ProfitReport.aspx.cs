/*
 * Backs the profit report page: it checks the session user, saves the user's grid column layout
 * when the client posts it as JSON, looks up the user's visible range and exports query results to
 * Excel. SaveColumnSetting turns the JSON into column settings and either merges them into the
 * user's type-17 setting record or creates a new one. The layout is stored as XML, built by
 * SaveUserSetting and read back by GetSettingXml; the two must keep the same element order because
 * reading is purely positional. The export handlers run the SQL text held in hdSQL and send the
 * first result table as report.xls, with a header taken from hdNAMES or hdNAMES2.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using System.Text;

namespace CalbeRo.Shipping
{
    public partial class ProfitReport : System.Web.UI.Page
    {
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Setting type used to find this user's saved grid layout; the insert branch of
        /// SaveColumnSetting writes the same type as the number 17, so the two must change
        /// together.
        /// </summary>
        private string strType = "17";
        /// <summary>
        /// Holds the column JSON taken from hid_setting or hid_header for the current request.
        /// </summary>
        private string strColumnVal;
        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request goes to the error page; otherwise the user id is
            // copied into h_uid on every request.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                h_uid.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (!IsPostBack)
            {
                // hdUserID and hid_userid are filled only on first load; on postbacks they keep
                // the values posted back with the form.
                hdUserID.Value = strUserID.Trim();
                hid_userid.Value = strUserID.Trim();

            }
            // A non-empty hid_setting or hid_header carries a layout to save, and each is cleared
            // afterwards so it is not saved again. When both are set, the hid_header save runs
            // second against the record the first save left, so its values overwrite matching
            // columns.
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

            // Runs on every request, so hid_rangeView is refreshed on postbacks too.
            getRangeView();
        }
        protected void getRangeView()
        {
            // Looks up the user's visible range under the key modProfitreportRange and passes the
            // result to the page through hid_rangeView.
            hid_rangeView.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modProfitreportRange");
        }
        /// <summary>
        /// 2014-07-10
        /// push 入 excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }
        /// <summary>
        /// 通过查询结果集生成excel 主提单的
        /// </summary>
        protected void setExcelReport2()
        {
            // Nothing is exported when hdSQL is empty; otherwise the query text it holds is run as
            // is, and only the first result table is rendered with hdNAMES as its header.
            if (hdSQL.Value.Trim() != "")
            {
                CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                DataSet ds = da.GetAllSQL(hdSQL.Value.Trim());
                // A null DataSet leaves the response without a download.
                if (ds != null)
                {
                    ExcelDA exda = new ExcelDA();
                    MemoryStream stram = ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(stram, this.Context, "report.xls");
                }
            }
        }
        /// <summary>
        /// 2014-07-10
        /// DataSet导出Exel
        /// </summary>
        protected void setExcelReport()
        {
            // Alternative export that writes tab-separated text rather than a workbook: a header
            // line from hdNAMES, then one line per row from every result table, sent with an Excel
            // content type in GB2312 encoding.
            StringWriter tw = new StringWriter();
            string itemValue = "";
            tw.WriteLine(hdNAMES.Value.Trim());
            CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
            DataSet ds = da.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        itemValue = "";
                        for (int k = 0; k < dt.Columns.Count; k++)
                        {
                            // The separator test trims itemValue, and Trim also strips tabs, so a
                            // tab is added only once real text is present, while an empty cell
                            // adds a tab as long as the line is still blank. Traced: cells "", "X"
                            // give "\t" then "\tX", and cells "A", "", "B" give "A", "A\t", then
                            // "A\t\tB", so each row keeps one tab between neighbouring columns.
                            if (itemValue.Trim() != "")
                            {
                                itemValue += "\t";
                            }
                            if (dr[k].ToString() == null || dr[k].ToString() == "")
                            {
                                if (itemValue == null) itemValue = "";
                                if (itemValue.Trim() == "")
                                {
                                    itemValue += "\t";
                                }
                            }
                            else
                            {
                                // Values are trimmed, so leading and trailing whitespace inside a
                                // cell is dropped.
                                itemValue += dr[k].ToString().Trim();
                            }
                        }

                        tw.WriteLine(itemValue);
                    }
                }
                tw.Close();
                // Response.End stops the rest of the page lifecycle, so the text file is the whole
                // response.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                Response.Write(tw);
                Response.End();
            }
        }
        /// <summary>
        /// 2014-07-10
        /// 保存列表列设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // JSON parse failures are not caught here and reach Page_Load.
            CalbeRo.Models.JsonColumnGroupEntity entity = GetPostEntity(tempColumnVal);
            List<CalbeRo.Models.JsonColumnEntity> entitys = new List<Models.JsonColumnEntity>();
            EntityDA.UserSettingDA da = new EntityDA.UserSettingDA();
            // A record with a non-null GID means this user already has a layout of this type,
            // which is updated; otherwise a new record is created.
            CalbeRo.Models.UserSettingEntity setBigEntity = da.GetUserSettingByUserIDType(strUserID, strType);
            if (setBigEntity.GID != null)
            {
                setBigEntity.ModifiedUser = strUserID;
                CalbeRo.Models.GridEntity gridEntity = null;
                IList<CalbeRo.Models.GridColumnEntity> columns = new List<CalbeRo.Models.GridColumnEntity>();
                // The existing layout is rebuilt from its stored XML, edited in place and
                // serialized again.
                gridEntity = GetSettingXml(setBigEntity.Xml);
                gridEntity.PagePreCount = entity.ShowCount; //赋值 PagePreCount
                foreach (CalbeRo.Models.JsonColumnEntity jsonEntity in entity.JsonColumnEntities)
                {
                    foreach (CalbeRo.Models.GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        // Posted columns are matched to stored ones by caption, comparing
                        // Description with col3. A posted column with no matching caption is
                        // ignored, stored columns that were not posted keep their values, and a
                        // col6 of -1 leaves the stored visibility unchanged.
                        if (columnEntity.Description.Equals(jsonEntity.col3))
                        {
                            columnEntity.Description = jsonEntity.col3;
                            columnEntity.Width = jsonEntity.col5;
                            columnEntity.Index = jsonEntity.col4;
                            if (jsonEntity.col6 != -1)
                                columnEntity.VisibleState = jsonEntity.col6;
                            break;
                        }
                    }
                }
                // Re-serializes the whole layout, so the stored XML always has the element order
                // GetSettingXml expects.
                setBigEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int counts = da.UpdateUserSetting(setBigEntity);
            }
            else
            {
                // A null group creates no record.
                if (entity != null)
                {
                    setBigEntity = new CalbeRo.Models.UserSettingEntity();
                    setBigEntity.GID = System.Guid.NewGuid().ToString();
                    setBigEntity.Name = "ProfitReportGridSetting";
                    setBigEntity.Description = "利润报表Grid设置";
                    setBigEntity.UserID = strUserID;
                    setBigEntity.Type = 17;
                    // Splits the request URL at its last slash: for …/Shipping/ProfitReport.aspx,
                    // Url keeps the part ending in /Shipping and Page gets ProfitReport.aspx, Page
                    // taking everything after that slash.
                    string strUrl = Request.Url.ToString(); //获取父窗体信息
                    string strLeft = strUrl.Substring(0, strUrl.LastIndexOf("/")); //除去"/"左侧值
                    string strRight = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    setBigEntity.Url = strLeft;
                    setBigEntity.Page = strRight;
                    setBigEntity.CreateUser = strUserID;

                    CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
                    gridEntity.GID = setBigEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with a default page size of 15 and no grouping, while
                    // its current page size comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = entity.ShowCount; //赋值 PagePreCount
                    IList<CalbeRo.Models.GridColumnEntity> columns = new List<CalbeRo.Models.GridColumnEntity>();
                    foreach (CalbeRo.Models.JsonColumnEntity jsonEntity in entity.JsonColumnEntities)
                    {
                        CalbeRo.Models.GridColumnEntity columnEntity = new CalbeRo.Models.GridColumnEntity();
                        // A col6 other than -1 carries both the field name (col2) and the
                        // visibility; with -1 the field name is derived from the caption instead
                        // and the column starts with visibility 0.
                        if (jsonEntity.col6 != -1)
                        {
                            columnEntity.Name = jsonEntity.col2;
                            columnEntity.VisibleState = jsonEntity.col6;
                        }
                        else
                        {
                            // Maps each known report caption to its result-column name, for
                            // instance "ETD" to ETD; a caption not listed leaves Name unassigned.
                            switch (jsonEntity.col3.Trim())
                            {
                                case "委托单位":
                                    columnEntity.Name = "CUSTOMERNAME";
                                    break;
                                case "委托编号":
                                    columnEntity.Name = "CUSTNO";
                                    break;
                                case "主提单号":
                                    columnEntity.Name = "MBLNO";
                                    break;
                                case "分提单号":
                                    columnEntity.Name = "HBLNO";
                                    break;
                                case "船名":
                                    columnEntity.Name = "VESSEL";
                                    break;
                                case "航次":
                                    columnEntity.Name = "VOYNO";
                                    break;
                                case "ETD":
                                    columnEntity.Name = "ETD";
                                    break;
                                case "目的港":
                                    columnEntity.Name = "PORTDISCHARGE";
                                    break;
                                case "揽货人":
                                    columnEntity.Name = "SALE";
                                    break;
                                 case "应收RMB":
                                    columnEntity.Name = "RMBDR";
                                    break;
                                 case "应收USD":
                                    columnEntity.Name = "USDDR";
                                    break;
                                case "应付RMB":
                                    columnEntity.Name = "RMBCR";
                                    break;
                                case "应付USD":
                                    columnEntity.Name = "USDCR";
                                    break;
                                case "应收合计":
                                    columnEntity.Name = "DRTTL";
                                    break;
                                case "应付合计":
                                    columnEntity.Name = "CRTTL";
                                    break;
                                case "RMB利润":
                                    columnEntity.Name = "RMBPROFIT";
                                    break;
                                case "USD利润":
                                    columnEntity.Name = "USDPROFIT";
                                    break;
                            }
                            columnEntity.VisibleState = 0;
                        }

                        // Caption, position and width are copied for every column, whichever
                        // branch set its name.
                        columnEntity.Description = jsonEntity.col3;
                        columnEntity.Index = jsonEntity.col4;
                        columnEntity.Width = jsonEntity.col5;
                        columns.Add(columnEntity);
                    }
                    gridEntity.Columns = columns;
                    setBigEntity.Xml = SaveUserSetting(gridEntity).OuterXml; //设置xml模式

                    int counts = da.InsertUserSetting(setBigEntity);
                    // Shows the row count returned by the insert in dvSaveState.
                    dvSaveState.InnerHtml = counts.ToString();
                }
            }
        }
        /// <summary>
        /// 2014-07-02
        /// 将传入字符串值返回为实体类
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private CalbeRo.Models.JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // This placeholder is replaced by the parsed result; parse or cast errors are rethrown
            // to the caller.
            CalbeRo.Models.JsonColumnGroupEntity entity = new CalbeRo.Models.JsonColumnGroupEntity();
            try
            {
                entity = (CalbeRo.Models.JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }
        /// <summary>
        /// 2014-07-02
        /// 保存Xml列设置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private System.Xml.XmlDocument SaveUserSetting(CalbeRo.Models.GridEntity gridEntity)
        {
            // Writes the layout with no XML declaration and a fixed child order: gid, userid,
            // create-time, columns, group-by, then page holding page-default and page-pre. Each
            // column holds name, description, index, width and visible. GetSettingXml reads these
            // by position, so reordering or adding elements here breaks reading of saved layouts.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("user-settings");

            System.Xml.XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            System.Xml.XmlElement userID = doc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            root.AppendChild(userID);

            System.Xml.XmlElement createtime = doc.CreateElement("create-time");
            // Written in the current culture's default date format; GetSettingXml reads it back
            // with DateTime.Parse.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);

            System.Xml.XmlElement columns = doc.CreateElement("columns");
            foreach (CalbeRo.Models.GridColumnEntity entity in gridEntity.Columns)
            {
                System.Xml.XmlElement column = doc.CreateElement("column");
                System.Xml.XmlElement name = doc.CreateElement("name");
                name.InnerText = entity.Name;
                column.AppendChild(name);

                System.Xml.XmlElement description = doc.CreateElement("description");
                description.InnerText = entity.Description;
                column.AppendChild(description);

                System.Xml.XmlElement index = doc.CreateElement("index");
                index.InnerText = entity.Index.ToString();
                column.AppendChild(index);

                System.Xml.XmlElement width = doc.CreateElement("width");
                width.InnerText = entity.Width.ToString();
                column.AppendChild(width);

                System.Xml.XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = entity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            System.Xml.XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            System.Xml.XmlElement pages = doc.CreateElement("page");
            System.Xml.XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pages.AppendChild(pageDefault);

            System.Xml.XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            pages.AppendChild(pagePre);
            root.AppendChild(pages);

            doc.AppendChild(root);
            return doc;
        }
        /// <summary>
        /// 2014-07-02
        /// 取值
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            // Every value is read by child position, not by element name; ChildNodes[0] is the
            // root only because SaveUserSetting writes no declaration or other node before it.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
            try
            {
                doc.LoadXml(strXml);
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = System.DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                System.Collections.Generic.IList<CalbeRo.Models.GridColumnEntity> columns = new System.Collections.Generic.List<Models.GridColumnEntity>();
                // One GridColumnEntity is built per column element; index and width must be
                // integer text, or int.Parse throws.
                int count = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    CalbeRo.Models.GridColumnEntity entity = new Models.GridColumnEntity();
                    entity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    entity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    entity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    entity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column element with only four children, meaning no visible element, leaves
                    // VisibleState at its default.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                        entity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(entity);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load or parse error is rethrown, so a malformed stored layout makes
                // SaveColumnSetting fail instead of overwriting it.
                throw ex;
            }
            return gridEntity;
        }

        protected void ibExcel2_Click(object sender, ImageClickEventArgs e)
        {
            setExcelReport3();
        }
        /// <summary>
        /// 2014-07-10
        /// push 入 excel2
        /// </summary>
        protected void setExcelReport3()
        {
            // Same flow as setExcelReport2, except that the header row comes from hdNAMES2.
            if (hdSQL.Value.Trim() != "")
            {
                CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                DataSet ds = da.GetAllSQL(hdSQL.Value.Trim());
                if (ds != null)
                {
                    ExcelDA exda = new ExcelDA();
                    MemoryStream stram = ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES2.Value.Trim());
                    ExcelDA.RenderToBrowser(stram, this.Context, "report.xls");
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
    }
}

/*
 * Checks that a user is logged in, then saves any grid column layout the client posted through two
 * hidden fields. The layout is kept as XML in a per-user settings record whose lookup key is the
 * user id plus page type "34". Posted JSON goes from GetPostEntity to SaveColumnSetting. That
 * method either merges it into the stored layout parsed by GetSettingXml or builds a new layout,
 * and SaveUserSetting turns the result back into XML. GetSettingXml reads elements by position, so
 * it depends on the exact order in which SaveUserSetting writes them. The export button runs the
 * SQL text held in a hidden field and sends the rows as a tab-separated .xls download.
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
using System.Web.SessionState;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;


namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryLogLCList : System.Web.UI.Page
    {
        CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        RangeDA RangeDA = new RangeDA();

        //界面上拉列表名称
        public enum SqlName
        {
            NAME,//船公司
            LOGTYPE,//日志类型
            LOGTIME,//日志时间
            LOGCONTENT,//日志内容
            USERNAME,//用户名
        }

        /// <summary>
        /// Filled from the session by Page_Load on each request. Only the user id is required; the
        /// other three stay null when their session keys are absent.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        // 页面类型标识
        private string strType = "34";

        /// <summary>
        /// Holds the raw JSON of whichever hidden field is being saved, and is overwritten for each
        /// field within the same request.
        /// </summary>
        private string strColumnVal;

        /// <summary>
        /// Runs on every request, postbacks included, so a layout posted by client script is saved
        /// on the postback that carries it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user id nothing can be saved or exported, so the request is handed to the
            // error page and the return keeps the rest of this method from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                // The company id is copied into a hidden field so that it travels back to the
                // browser with the page.
                hdCompanyid.Value = strCompanyID.Trim();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }


            if (!IsPostBack)
            {

                strUserID = strUserID.Trim();
            }

            // Each hidden field is cleared after saving so the same layout is not saved again on
            // the next postback. When both fields carry data in one request, hid_setting is saved
            // first and hid_header second.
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
        /// Builds a unique id: a GUID with its hyphens removed leaves 32 hex digits, and the EBPQ
        /// prefix makes 36 characters in all.
        /// </summary>
        protected string getBSNO()
        {
            //生成GUID
            string bsno = System.Guid.NewGuid().ToString();
            //replace 横线
            bsno = bsno.Replace("-", "");
            bsno = "EBPQ" + bsno;
            return bsno;
        }

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }
        /// <summary>
        /// Writes hdNAMES as the header line, runs the SQL text from hdSQL, and writes one
        /// tab-separated line per row of every returned table. When the query returns no DataSet,
        /// nothing is sent and the page renders normally.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter srwer = new StringWriter();
            string str = "";
            srwer.WriteLine(hdNAMES.Value.Trim());
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet objRec = T_ALL_DA.GetAllSQL(hdSQL.Value.Trim());
            if (objRec != null)
            {
                foreach (DataTable dt in objRec.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        str = "";
                        // Cells are trimmed and joined with tabs, but a separator is added only
                        // after some non-blank text, and an empty cell adds a tab only while the
                        // line is still blank. Trace: cells "", "", "B" give "\t\tB"; cells "A",
                        // "", "B" give "A\t\tB"; cells "", "A", "" give "\tA\t". Each value
                        // therefore keeps its column position.
                        for (int i = 0, count = dt.Columns.Count; i < count; i++)
                        {
                            if (str.Trim() != "")
                            {
                                str += "\t";
                            }

                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                str = str == null ? "" : str;
                                if (str.Trim() == "")
                                {
                                    str += "\t";
                                }
                            }
                            else
                            {
                                str += dr[i].ToString().Trim();
                            }

                        }
                        srwer.WriteLine(str);
                    }
                }
                // Closing a StringWriter keeps its buffered text, so Response.Write still outputs
                // the whole report through the writer's ToString.
                srwer.Close();

                // The body is tab-separated text, not a binary workbook. The attachment header and
                // Excel content type make the browser treat it as report.xls, and the text is
                // encoded as GB2312 instead of the response's default encoding.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                Response.Write(srwer);
                // Response.End stops the page here, so no page markup is appended after the report
                // text.
                Response.End();
            }

        }
        /// <summary>
        /// Merges a posted layout into this user's saved grid settings for page type strType, or
        /// creates them when none exist. From the JSON it uses ShowCount as the rows per page and,
        /// for each column, col2 as a data name, col3 as the header text, col4 as the index, col5
        /// as the width and col6 as the visibility. A col6 of -1 means the stored visibility is
        /// kept.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity postEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> strChangeScreen = new List<JsonColumnEntity>();
            UserSettingDA userDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userDA.GetUserSettingByUserIDType(strUserID, strType);

            // A record with a GID means a saved layout exists; it is parsed, changed in place and
            // written back with an update.
            if (userSettingEntity.GID != null)
            {
                //已有设置数据，做UPDATE操作
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntityUpdate = null;
                List<GridColumnEntity> gridColumnListUpdate = new List<GridColumnEntity>();
                gridEntityUpdate = GetSettingXml(userSettingEntity.Xml);//从数据库中取出
                gridEntityUpdate.PagePreCount = postEntity.ShowCount;//通过JSON传过来
                // Posted columns are matched to stored ones by header text (Description), and the
                // first match wins. A posted column with no match is ignored, and stored columns
                // that are not posted keep their values, so the header text is the key linking
                // later posts to the saved layout. Example: posting col3 船公司 with col4 2 and col5
                // 120 sets that stored column's index to 2 and its width to 120.
                foreach (JsonColumnEntity postColumnEntity in postEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntityUpdate.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(postColumnEntity.col3))
                        {
                            gridColumnEntity.Description = postColumnEntity.col3;
                            gridColumnEntity.Width = postColumnEntity.col5;
                            gridColumnEntity.Index = postColumnEntity.col4;
                            if (postColumnEntity.col6 != -1)
                            {
                                //如果处于临时显示，则保留原有显示状态
                                gridColumnEntity.VisibleState = postColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // Rebuilding the XML also rewrites the create-time read from the stored XML.
                // Because SaveUserSetting uses ToString and GetSettingXml uses DateTime.Parse,
                // both must run under the same culture for the value to read back.
                userSettingEntity.Xml = SaveUserSetting(gridEntityUpdate).OuterXml;
                int res = userDA.UpdateUserSetting(userSettingEntity);

            }
            else
            {
                //新建一个Grid设置
                if (postEntity != null)
                {
                    // A new record gets a fresh GUID, shared by the setting and its grid XML, plus
                    // type 1 and the request URL split at its last slash. For a URL ending in
                    // /PriceCarrier/EBPricequeryLogLCList.aspx, Url keeps everything before that
                    // slash and Page gets EBPricequeryLogLCList.aspx.
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "EBPricequeryLogLCListGridSetting";
                    userSettingEntity.Description = "海运代订舱费用日志查询Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    string url = Request.Url.ToString();
                    string url1 = url.Substring(0, url.LastIndexOf("/"));
                    string page = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    userSettingEntity.Url = url1;
                    userSettingEntity.Page = page;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with no grouping and a default page size of 15, while
                    // the current page size comes from the posted ShowCount. CreateTime is not
                    // assigned here, so whatever GridEntity holds by default is what gets stored.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = postEntity.ShowCount;

                    List<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity colEntity in postEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumn = new GridColumnEntity();
                        //列对应数据库数据，而不是UI列头中文
                        if (colEntity.col6 != -1)
                        {
                            gridColumn.Name = colEntity.col2;
                            gridColumn.VisibleState = colEntity.col6;
                        }
                        else
                        {
                            // Maps known header captions to data column names. A caption not
                            // listed here leaves Name unassigned for that column.
                            switch (colEntity.col3.Trim())
                            {
                                case "船公司":
                                    gridColumn.Name = "CARRIE";
                                    break;
                                case "客户":
                                    gridColumn.Name = "CREATEUSER";
                                    break;
                                case "揽货人":
                                    gridColumn.Name = "SALE";
                                    break;
                                case "分公司":
                                    gridColumn.Name = "CORPID";
                                    break;
                                case "查询时间":
                                    gridColumn.Name = "LOGTIME";
                                    break;


                            }
                            gridColumn.VisibleState = 0;
                        }
                        gridColumn.Description = colEntity.col3;
                        gridColumn.Index = colEntity.col4;
                        gridColumn.Width = colEntity.col5;
                        gridColumnList.Add(gridColumn);
                    }
                    gridEntity.Columns = gridColumnList;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int res = userDA.InsertUserSetting(userSettingEntity);
                    // The count returned by the insert is written into dvSaveState; the update
                    // branch writes nothing there.
                    dvSaveState.InnerHtml = res.ToString();
                }
            }
        }

        //从隐藏域中，取得 列隐藏/显示的状态，转换为JSON实体
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity JsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // The deserialized object is cast to JsonColumnGroupEntity, so JSON that yields
                // any other type raises InvalidCastException. Parse and cast failures are rethrown
                // to SaveColumnSetting, which then saves nothing.
                JsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return JsonColumnGroupEntity;
        }

        #region 保存用户设置XML操作

        /// <summary>
        /// Serializes a layout in a fixed element order: gid, userid, create-time, then columns
        /// (each with name, description, index, width and visible), then group-by, then page
        /// holding page-default and page-pre. GetSettingXml reads this by position, so adding,
        /// removing or reordering elements here breaks the reading of saved settings.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlElement xUserSettings = xDoc.CreateElement("user-settings");

            XmlElement id = xDoc.CreateElement("gid");
            id.InnerText = gridEntity.GID;
            xUserSettings.AppendChild(id);

            XmlElement xUserID = xDoc.CreateElement("userid");
            xUserID.InnerText = gridEntity.UserID;
            xUserSettings.AppendChild(xUserID);

            XmlElement xDatetime = xDoc.CreateElement("create-time");
            xDatetime.InnerText = gridEntity.CreateTime.ToString();
            xUserSettings.AppendChild(xDatetime);

            XmlElement xColumns = xDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumn in gridEntity.Columns)
            {

                XmlElement xColumn = xDoc.CreateElement("column");

                XmlElement xName = xDoc.CreateElement("name");
                xName.InnerText = gridColumn.Name;
                xColumn.AppendChild(xName);

                XmlElement xDesc = xDoc.CreateElement("description");
                xDesc.InnerText = gridColumn.Description;
                xColumn.AppendChild(xDesc);

                XmlElement xIndex = xDoc.CreateElement("index");
                xIndex.InnerText = gridColumn.Index.ToString();
                xColumn.AppendChild(xIndex);

                XmlElement xWidth = xDoc.CreateElement("width");
                xWidth.InnerText = gridColumn.Width.ToString();
                xColumn.AppendChild(xWidth);

                XmlElement xVisilbe = xDoc.CreateElement("visible");
                xVisilbe.InnerText = gridColumn.VisibleState.ToString();
                xColumn.AppendChild(xVisilbe);

                xColumns.AppendChild(xColumn);
            }
            xUserSettings.AppendChild(xColumns);

            XmlElement xGroupBy = xDoc.CreateElement("group-by");
            xGroupBy.InnerText = gridEntity.GroupBy;
            xUserSettings.AppendChild(xGroupBy);

            XmlElement xPage = xDoc.CreateElement("page");

            XmlElement xPageDefault = xDoc.CreateElement("page-default");
            xPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xPage.AppendChild(xPageDefault);

            XmlElement xPagePre = xDoc.CreateElement("page-pre");
            xPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xPage.AppendChild(xPagePre);
            xUserSettings.AppendChild(xPage);
            xDoc.AppendChild(xUserSettings);
            return xDoc;
        }

        /// <summary>
        /// Reads a layout by child position, not by element name, following the order
        /// SaveUserSetting writes. A missing element or a non-numeric index, width or page value
        /// throws, and that exception is rethrown to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xDoc = new XmlDocument();
            GridEntity gridEntitySetting = new GridEntity();
            try
            {
                xDoc.LoadXml(strXml);

                gridEntitySetting.GID = xDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntitySetting.UserID = xDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntitySetting.CreateTime = DateTime.Parse(xDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                for (int i = 0, count = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < count; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional: a column entry with only four children, or
                    // with a visible value that is not an integer, leaves VisibleState at its
                    // default.
                    if (xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        int visibleState;
                        if (int.TryParse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim(), out visibleState))
                        {
                            gridColumnEntity.VisibleState = visibleState;
                        }
                    }
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntitySetting.Columns = gridColumnEntityList;
                // group-by is the fifth child of the root and page is the sixth; page's first
                // child is the default page size and its second the current page size.
                gridEntitySetting.GroupBy = xDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntitySetting.DefaultPrePageCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntitySetting.PagePreCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntitySetting;
        }
        #endregion
    }
}

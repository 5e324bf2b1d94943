/*
 * Code-behind for a stocktake list page that does two jobs: exporting rows to a spreadsheet
 * download and saving each user's grid column layout. Every request needs a user ID in session or
 * it is transferred to an error page. It then copies the query-string id into a hidden field and,
 * if the browser posted column-layout JSON in either hidden field, saves it. SaveColumnSetting
 * parses that JSON with GetPostEntity and loads the user's saved setting for strType. It either
 * merges the JSON into the XML read by GetSettingXml or builds a new layout, and SaveUserSetting
 * writes the XML back. GetSettingXml reads elements by position, so it depends on the exact
 * element order SaveUserSetting produces.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;
using System.Text;
using JsonHelper;

namespace CalbeRo.PRITEVIK
{
    public partial class VwWmsStocktakeList : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the JSON text just read from a hidden field until it is handed to
        /// SaveColumnSetting.
        /// </summary>
        private string strColumnVal;
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Setting type key for this page's grid layout. It is used as a string for the lookup and
        /// parsed to int for the insert, so both paths refer to the same stored row.
        /// </summary>
        private string strType = "51";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user ID no setting could be keyed, so the request is sent to the error
            // page and the return skips everything below.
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
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }


            // The hidden field is reset to empty when there is no id, so it never keeps an id
            // posted by an earlier request.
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
            //保存网格线
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            // The header field goes through the same save path, so either field can carry a layout
            // change; when both are filled, the header JSON is applied second.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            // Registered on every load, so the two client-side combo initialisers run after each
            // postback as well as the first visit.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCLIENTNAME();initComboGOODSNAME();</script>");
        }


        //Excel按钮
        protected void ibExcel_Click(object sender, EventArgs e)
        {
            // Builds the file and ends the response, so no page markup follows the download.
            setExcelReport();
        }

        /// <summary>
        /// 写下载Excel
        /// </summary>
        protected void setExcelReport()
        {
            System.IO.StringWriter strWr = new System.IO.StringWriter();
            string strLine = "";
            // The header line comes first, taken verbatim from hdNAMES; data rows follow in the
            // query's column order.
            strWr.WriteLine(hdNAMES.Value.Trim());
            T_ALL_DA oT_ALL_DA = new T_ALL_DA();

            // Runs the SQL text held in the session under PritevikStocktakeListExcelSQL. If the
            // call returns null, nothing is written and the page renders normally.
            DataSet dsSql = oT_ALL_DA.GetAllSQL(Convert.ToString(Session["PritevikStocktakeListExcelSQL"]));
            if (dsSql != null)
            {
                // Every table in the result set is written one after another, with no separator
                // line between tables.
                foreach (DataTable tempDt in dsSql.Tables)
                {
                    foreach (DataRow tempDr in tempDt.Rows)
                    {
                        strLine = "";
                        for (int j = 0; j < tempDt.Columns.Count; j++)
                        {
                            // Trim also removes tabs, so a line holding only tabs from leading
                            // empty cells counts as empty here and gets no separator. The
                            // empty-cell branch supplies that tab instead.
                            if (strLine.Trim() != "")
                                strLine = strLine + "\t";

                            // Trace for cells "", "", "A": j=0 gives "\t", j=1 gives "\t\t", and
                            // j=2 skips the separator and appends to give "\t\tA". For "X", "",
                            // "Y" the result is "X\t\tY".
                            if (tempDr[j].ToString() == null || tempDr[j].ToString() == "")
                            {
                                strLine = (strLine != null ? strLine : "");
                                if (strLine.Trim() == "")
                                {
                                    strLine = strLine + "\t";
                                }
                            }
                            else
                            {
                                {
                                    strLine = strLine + tempDr[j].ToString().Trim();
                                }
                            }
                        }
                        strWr.WriteLine(strLine);
                    }
                }
                // Closing the StringWriter keeps its buffer readable, and Response.Write(object)
                // emits it through ToString.
                strWr.Close();
                // The body is tab-separated text, labelled as an Excel attachment named
                // report.xls.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                // GB2312 is used so Chinese text in the header and cells is encoded for the
                // download.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(strWr);

                // Stops the page here so the rendered form markup is not appended to the file.
                Response.End();
            }
        }

        #region--------------------------------------------------------------存储用户自定义Grid表头设置--------------------------------------------

        /// <summary>
        /// 存储设置内容
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity getPostEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> tempJsonColumnList = new List<JsonColumnEntity>();
            UserSettingDA oUserSettingDA = new UserSettingDA();

            // A non-null GID is treated as an existing saved layout for this user and type;
            // otherwise a new setting is created.
            UserSettingEntity userSettingEntity = oUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                List<GridColumnEntity> listGridColumnEntity = new List<GridColumnEntity>();
                //读出原来用户自定义设置的表头设置的XML为几个表头的实体
                gridEntity = GetSettingXml(userSettingEntity.Xml);

                // Only the per-page count is taken from the post; the default page count and
                // grouping keep their stored values.
                gridEntity.PagePreCount = getPostEntity.ShowCount;
                // Posted columns are matched to saved ones by caption: col3 against Description. A
                // posted caption with no saved match is ignored, and saved columns not posted keep
                // their old index, width and visibility.
                foreach (JsonColumnEntity tempJsonColumn in getPostEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity tempGridColumn in gridEntity.Columns)
                    {

                        if (tempGridColumn.Description.Equals(tempJsonColumn.col3))
                        {
                            //表头简称不变，中文名称传递的值替换，表头简称对用的表头宽度传递的值替换，表头简称对用的顺序号传递的值替换
                            tempGridColumn.Description = tempJsonColumn.col3;
                            tempGridColumn.Width = tempJsonColumn.col5;
                            tempGridColumn.Index = tempJsonColumn.col4;
                            // A col6 of -1 keeps the stored visibility. For example, posting "品名"
                            // with col4 2, col5 120 and col6 -1 changes only that column's Index
                            // and Width.
                            if (tempJsonColumn.col6 != -1)
                            {
                                tempGridColumn.VisibleState = tempJsonColumn.col6;
                            }
                            break;
                        }
                    }
                }

                // The merged layout is serialised again and written back over the user's existing
                // row.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = oUserSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                //插入新设置
                if (getPostEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();

                    userSettingEntity.GID = Guid.NewGuid().ToString();

                    userSettingEntity.Name = "VwWmsStocktakeListGridSetting";

                    userSettingEntity.Description = "库存盘点Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = int.Parse(strType);

                    string url = Request.Url.ToString();
                    // Url gets everything before the last slash of the full request URL, and Page
                    // gets the rest. With a query string the page part includes it, for example
                    // "VwWmsStocktakeList.aspx?id=5".
                    string beginPath = url.Substring(0, url.LastIndexOf("/"));//此为动作路径
                    string webName = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    userSettingEntity.Url = beginPath;
                    userSettingEntity.Page = webName;

                    userSettingEntity.CreateUser = strUserID;


                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;

                    gridEntity.GroupBy = "";

                    // New layouts start with a fixed default of 15 rows per page, alongside the
                    // posted per-page count.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = getPostEntity.ShowCount;

                    List<GridColumnEntity> tempListGridColumnEntity = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity tempJsonColumn in getPostEntity.JsonColumnEntities)
                    {
                        GridColumnEntity tempGridColumn = new GridColumnEntity();
                        // When col6 carries a real value, the column's Name comes from col2. When
                        // col6 is -1, Name is derived from the caption below and visibility is
                        // forced to 0.
                        if (tempJsonColumn.col6 != -1)
                        {
                            tempGridColumn.Name = tempJsonColumn.col2;
                            tempGridColumn.VisibleState = tempJsonColumn.col6;
                        }
                        else
                        {
                            // Maps each of the eight known captions to its data field name. Any
                            // other caption leaves Name unassigned.
                            switch (tempJsonColumn.col3.Trim())
                            {
                                case "货主":
                                    tempGridColumn.Name = "CLIENTNAME";
                                    break;
                                case "品名":
                                    tempGridColumn.Name = "GOODSNAME";
                                    break;
                                case "入库数量":
                                    tempGridColumn.Name = "hj_GOODSRKSL";
                                    break;
                                case "出库数量":
                                    tempGridColumn.Name = "hj_GOODSPFSL_OUT";
                                    break;
                                case "库存数量":
                                    tempGridColumn.Name = "hj_GOODSSTOCK";
                                    break;
                                case "入库件数":
                                    tempGridColumn.Name = "hj_GOODSPACK";
                                    break;
                                case "出库件数":
                                    tempGridColumn.Name = "hj_GOODSPACKPFSL";
                                    break;
                                case "库存件数":
                                    tempGridColumn.Name = "hj_GOODSPACKSTOCK";
                                    break;
                            }
                            tempGridColumn.VisibleState = 0;
                        }
                        tempGridColumn.Description = tempJsonColumn.col3;
                        tempGridColumn.Index = tempJsonColumn.col4;
                        tempGridColumn.Width = tempJsonColumn.col5;
                        tempListGridColumnEntity.Add(tempGridColumn);
                    }
                    gridEntity.Columns = tempListGridColumnEntity;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int result = oUserSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is rendered into dvSaveState so the browser can read
                    // whether the save succeeded.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }

        }


        /// <summary>
        /// 返回JASON格式的值的实体类
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity tempHead = new JsonColumnGroupEntity();
            try
            {
                JSON instance = JSON.Instance;
                // ToObject returns an object that is cast here. A malformed string or a different
                // resulting type throws, and the exception is rethrown out through
                // SaveColumnSetting into Page_Load.
                tempHead = (JsonColumnGroupEntity)instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tempHead;
        }



        /// <summary>
        /// 组装XML存网格线
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();
            // GetSettingXml reads children by position. The root's children must stay in this
            // order: gid, userid, create-time, columns, group-by, page.
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);


            XmlElement createintTime = doc.CreateElement("create-time");
            // Written with the default DateTime string form and read back with DateTime.Parse, so
            // both sides must agree on its format.
            createintTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createintTime);

            //Column集合
            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity gridCol in gridEntity.Columns)
            {
                // Each column holds name, description, index, width and visible in that order,
                // matching the positions GetSettingXml reads.
                XmlElement column = doc.CreateElement("column");

                XmlElement cname = doc.CreateElement("name");
                cname.InnerText = gridCol.Name;
                column.AppendChild(cname);

                XmlElement description = doc.CreateElement("description");
                description.InnerText = gridCol.Description;
                column.AppendChild(description);

                XmlElement index = doc.CreateElement("index");
                index.InnerText = gridCol.Index.ToString();
                column.AppendChild(index);

                XmlElement width = doc.CreateElement("width");
                width.InnerText = gridCol.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = gridCol.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            //group by
            XmlElement groupby = doc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            //page
            XmlElement page = doc.CreateElement("page");

            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            root.AppendChild(page);
            // Only the root element is appended, with no XML declaration, which is what lets the
            // reader take ChildNodes[0] as the root.
            doc.AppendChild(root);
            return doc;

        }

        /// <summary>
        /// 读XML网格线
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Any missing position, non-numeric index, width, visibility or page value, or
                // unparsable time throws, and the exception is rethrown to SaveColumnSetting.
                doc.LoadXml(strXml);
                //gid
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                //userid
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                //createtime
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                //Column集合
                IList<GridColumnEntity> listCol = new List<GridColumnEntity>();
                // The number of column entries is taken from the fourth root child, so every child
                // there is read as a column.
                int intColCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intColCount; i++)
                {
                    GridColumnEntity gridCol = new GridColumnEntity();

                    gridCol.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridCol.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridCol.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridCol.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridCol.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    listCol.Add(gridCol);
                }
                gridEntity.Columns = listCol;
                //groupby
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                //page
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // The page element's two children are read as default count first, then per-page
                // count, mirroring the write order.
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        #endregion
        
        /// <summary>
        /// Each member has an explicit value from 0 to 4, so the numbers stay fixed even if members
        /// are reordered.
        /// </summary>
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

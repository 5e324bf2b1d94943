/*
 * Serves the log list for sea-freight LCL price queries. On each request it reads the user ID from
 * the session, transferring to an error page when it is missing, and copies other session values
 * into fields. When the grid posts a JSON column layout through hid_setting or hid_header,
 * Page_Load passes it to SaveColumnSetting. SaveColumnSetting either merges the layout into the
 * user's stored grid XML or builds and inserts a new setting record. GetSettingXml and
 * SaveUserSetting convert between that XML and a GridEntity, so both depend on the same element
 * order. The Excel button exports the rows returned by the SQL text held in hdSQL as tab-separated
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.Models;
using JsonHelper;
using CalbeRo.EntityDA;
using System.IO;

namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryLogLCLList : System.Web.UI.Page
    {
        private CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        /// <summary>
        /// Filled from Session in Page_Load on every request; strUserID is the key under which this
        /// page's column settings are read and written.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// 获取页面传来的列信息.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// 标准SQL字段名
        /// </summary>
        public enum SqlName
        {
            /// <summary>
            /// 报价单名称
            /// </summary>
            NAME,
            /// <summary>
            /// 日志类型
            /// </summary>
            LOGTYPE,
            /// <summary>
            /// 日志时间
            /// </summary>
            LOGTIME,            
            /// <summary>
            /// 日志内容
            /// </summary>
            LOGCONTENT,
            /// <summary>
            /// 用户名
            /// </summary>
            USERNAME

        }

        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Type key passed with the user ID to GetUserSettingByUserIDType when looking up this
        /// page's stored grid setting.
        /// </summary>
        private string strType = "35";//日志类别Type。

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user ID, Server.Transfer hands the request to the error page, and the
            // return keeps the rest of Page_Load from running with strUserID unset.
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
                // Passes the trimmed company ID to the client through a hidden field.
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

            // Each hidden field that is not empty carries a JSON column layout; it is saved and
            // then cleared so the same layout is not saved again on the next postback. When both
            // are set, hid_setting is saved first and hid_header second, so hid_header's widths,
            // order, visibility and page size win where they overlap.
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
        /// 获取生成页面的号码
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // Builds an ID from a new GUID with its hyphens removed and an EBPQ prefix: the
            // 36-character GUID text becomes 32 hex digits, giving a 36-character result.
            string xx = System.Guid.NewGuid().ToString();
            xx = xx.Replace("-", "");
            xx = "EBPQ" + xx;
            return xx;
        }

        /// <summary>
        /// 新增页面报表制作
        /// </summary>
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }
               
        /// <summary>
        /// The first line is the header text from hdNAMES, followed by one tab-separated line per
        /// row of every table returned for the SQL in hdSQL. When the query returns null nothing is
        /// written and the page renders normally.
        /// </summary>
        protected void setExcelReport()
        {
            //StringWriter文件写入器
            StringWriter exlS = new StringWriter();

            string cusName = "";

            //报表第一行抬头
            exlS.WriteLine(hdNAMES.Value.Trim());

            //数据
            T_ALL_DA db = new T_ALL_DA();

            DataSet ds = db.GetAllSQL(hdSQL.Value.Trim());

            //写入每一行的数据,格式为表名+"\t"
            if (ds != null)
            {
                foreach (DataTable td in ds.Tables)
                {
                    foreach (DataRow row in td.Rows)
                    {
                        cusName = "";

                        for (int i = 0; i < td.Columns.Count; i++)
                        {
                            // Separators depend on the trimmed line so far, and Trim also strips
                            // tabs, so a line holding only tabs counts as empty and a leading
                            // blank cell adds its own tab. Traced: cells A, empty, C give A, then
                            // A\t, then A\t\tC; cells empty, B give \t, then \tB; in both cases
                            // adjacent columns stay one tab apart.
                            if (cusName.Trim() != "") cusName += "\t";
                            
                            // DBNull values turn into an empty string here, so they are written as
                            // blank cells.
                            if (row[i].ToString() == null || (row[i].ToString()) == "")
                            {
                                cusName = cusName == null ? "" : cusName;  //判断是否为null,接下来错误不断

                                if (cusName.Trim() == "") cusName += "\t";
                            }
                            else
                            {
                                cusName += row[i].ToString().Trim();
                            }

                        }     
                        exlS.WriteLine(cusName);
                    }
                }

                #region

                exlS.Close();
                // These headers make the browser save the body as report.xls, and GB2312 keeps
                // Chinese text readable in the file. Response.End then stops the page so no page
                // markup is appended to the export.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = Encoding.GetEncoding("GB2312");//只要是使他导出的文件支持中文就可以了

                Response.Write(exlS);

                Response.End();
                #endregion
            }
        }

        /// <summary>
        /// 保存Grid表头信息（列）设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //解析传递过来的JOSN数据
            JsonColumnGroupEntity jsonColumnGroup = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();

            //从数据库获取 UserType的数据
            UserSettingDA userDA = new UserSettingDA();
            // A null GID on the returned entity is treated as no stored setting, and userEntity is
            // used without a null check, so the lookup must return an entity even when nothing is
            // stored.
            UserSettingEntity userEntity = userDA.GetUserSettingByUserIDType(strUserID, strType);



            //有数据的情况下，将POST传递过来的数据保存到指定的XML进行更新
            if (userEntity.GID != null)
            {
                userEntity.ModifiedUser = strUserID;
                GridEntity grid = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();


                //处理传递过来的数据
                grid = GetSettingXml(userEntity.Xml);
                //更新显示行数
                grid.PagePreCount = jsonColumnGroup.ShowCount;

                // Each posted column is matched to a stored column by its description (col3). On a
                // match, width (col5) and index (col4) are copied, and visibility (col6) is copied
                // only when it is not -1, so -1 keeps the stored visibility. Posted columns with
                // no stored match are ignored, and stored columns that were not posted keep their
                // values.
                foreach (JsonColumnEntity jce in jsonColumnGroup.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gce in grid.Columns)
                    {
                        if (gce.Description.Equals(jce.col3))
                        {
                            gce.Description = jce.col3;
                            gce.Width = jce.col5;
                            gce.Index = jce.col4;
                            if (jce.col6 != -1)
                            {
                                gce.VisibleState = jce.col6;
                            }
                            // Stops at the first stored column with that description, so later
                            // columns with the same description are left as they were.
                            break;
                        }
                    }
                }

                // Reserializes the merged grid and replaces the stored XML with it.
                userEntity.Xml = SaveUserSetting(grid).OuterXml;
                int uflag = userDA.UpdateUserSetting(userEntity);
            }
            ///没有数据的情况下，用来初始化Grid设置
            else
            {
                if (jsonColumnGroup != null)
                {
                    userEntity = new UserSettingEntity();
                    userEntity.GID = System.Guid.NewGuid().ToString();
                    userEntity.Name = "EBPricequeryLogLCLListGridSetting";
                    userEntity.Description = "海运拼箱运价日志查询Grid设置";
                    userEntity.UserID = strUserID;
                    userEntity.Type = 1;


               
                    // Splits the request URL at its last slash into folder and page. For example,
                    // a/b/Page.aspx?x=1 gives Url a/b and Page Page.aspx?x=1, with the query
                    // string kept in the page part.
                    string url = Request.Url.ToString();
                    string url1 = url.Substring(0, url.LastIndexOf("/"));
                    string url2 = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    userEntity.Url = url1;
                    userEntity.Page = url2;

                    userEntity.CreateUser = strUserID;
                    GridEntity grid = new GridEntity();
                    grid.GID = userEntity.GID;
                    grid.UserID = strUserID;
                    grid.GroupBy = "";
                    // A new grid starts with 15 as its default page size, while the current page
                    // size comes from the posted ShowCount.
                    grid.DefaultPrePageCount = 15;
                    grid.PagePreCount = jsonColumnGroup.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();


                    foreach (JsonColumnEntity ce in jsonColumnGroup.JsonColumnEntities)
                    {
                        GridColumnEntity tempColumn = new GridColumnEntity();
                        // A column with a visibility other than -1 takes its field name from col2.
                        // For -1, the field name is looked up from the display caption in col3 and
                        // the column starts with visibility 0. A caption not listed in the switch
                        // leaves Name unset.
                        if (ce.col6 != -1)
                        {
                            tempColumn.Name = ce.col2;
                            tempColumn.VisibleState = ce.col6;
                        }
                        else
                        {
                            switch (ce.col3.Trim())
                            {
                                case "起运港":
                                    tempColumn.Name = "PODLOAD";
                                    break;
                                case "目的港":
                                    tempColumn.Name = "DESTINATION";
                                    break;
                                case "船公司":
                                    tempColumn.Name = "CARRIE";
                                    break;
                                case "航线别":
                                    tempColumn.Name = "LANE";
                                    break;
                                case "客户":
                                    tempColumn.Name = "CREATEUSER";
                                    break;
                                case "揽货人":
                                    tempColumn.Name = "SALE";
                                    break;
                                case "查询时间":
                                    tempColumn.Name = "LOGTIME";
                                    break;
                                case "分公司":
                                    tempColumn.Name = "CORPID";
                                    break;
                            }

                            tempColumn.VisibleState = 0;
                        }

                        tempColumn.Description = ce.col3;
                        tempColumn.Index = ce.col4;
                        tempColumn.Width = ce.col5;
                        columns.Add(tempColumn);
                    }

                    grid.Columns = columns;

                    userEntity.Xml = SaveUserSetting(grid).OuterXml;
                    int uflag = userDA.InsertUserSetting(userEntity);
                    // Shows the insert result count in dvSaveState.
                    dvSaveState.InnerHtml = uflag.ToString();

                }
            }
        }

        /// <summary>
        /// 转换传递过来的JSON格式的数据.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity result = new JsonColumnGroupEntity();
            try
            {
                // Deserializes the posted text with JSON.Instance.ToObject and casts it; a parse
                // or cast failure is passed on to Page_Load.
                result = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 组合GridXml 进行存储.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The root user-settings element gets children in a fixed order: gid, userid,
            // create-time, columns, group-by, page. Each column holds name, description, index,
            // width and visible in that order. GetSettingXml reads these back by position, so
            // reordering or inserting elements here breaks the parsing of stored settings.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement userNode = xmlDoc.CreateElement("user-settings");

            //GID
            XmlElement gidNode = xmlDoc.CreateElement("gid");
            gidNode.InnerText = gridEntity.GID;
            userNode.AppendChild(gidNode);
            //UserID
            XmlElement useridNode = xmlDoc.CreateElement("userid");
            useridNode.InnerText = gridEntity.UserID;
            userNode.AppendChild(useridNode);
            //Time
            XmlElement timeNode = xmlDoc.CreateElement("create-time");
            // Written with ToString and read back with DateTime.Parse, both using the server's
            // current culture.
            timeNode.InnerText = gridEntity.CreateTime.ToString();
            userNode.AppendChild(timeNode);
            //Columns
            XmlElement columnsNode = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement columnNode = xmlDoc.CreateElement("column");

                XmlElement nameNode = xmlDoc.CreateElement("name");
                nameNode.InnerText = column.Name;
                columnNode.AppendChild(nameNode);

                XmlElement descriptionNode = xmlDoc.CreateElement("description");
                descriptionNode.InnerText = column.Description;
                columnNode.AppendChild(descriptionNode);

                XmlElement indexNode = xmlDoc.CreateElement("index");
                indexNode.InnerText = column.Index.ToString();
                columnNode.AppendChild(indexNode);

                XmlElement sortNode = xmlDoc.CreateElement("width");
                sortNode.InnerText = column.Width.ToString();
                columnNode.AppendChild(sortNode);

                XmlElement visibleNode = xmlDoc.CreateElement("visible");
                visibleNode.InnerText = column.VisibleState.ToString();
                columnNode.AppendChild(visibleNode);

                columnsNode.AppendChild(columnNode);
            }

            userNode.AppendChild(columnsNode);
            //Group
            XmlElement groupByNode = xmlDoc.CreateElement("group-by");
            groupByNode.InnerText = gridEntity.GroupBy;
            userNode.AppendChild(groupByNode);
            //Page
            XmlElement pageNode = xmlDoc.CreateElement("page");
            XmlElement pageDefaultNode = xmlDoc.CreateElement("page-default");
            pageDefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pageDefaultNode);

            XmlElement pagePreNode = xmlDoc.CreateElement("page-pre");
            pagePreNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pagePreNode);

            userNode.AppendChild(pageNode);

            xmlDoc.AppendChild(userNode);

            return xmlDoc;
        }

        /// <summary>
        /// 解析XML并获取Grid设置管理对象.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, LoadXml fetches no external resources referenced by
            // the stored XML.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                // Nodes are read by position, not by name. ChildNodes[0] is the root, and its
                // children 0 to 5 are gid, userid, create-time, columns, group-by and page,
                // matching the order SaveUserSetting writes. A declaration or comment node before
                // the root would shift these indexes.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //column
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int colCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < colCount; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();

                    // Within each column, children 0 to 4 are name, description, index, width and
                    // visible; the last three must parse as integers or int.Parse throws.
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    columns.Add(columnEntity);
                }

                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Page children 0 and 1 are the default page size and the current page size.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (System.Exception ex)
            {
                throw ex;

            }
            return gridEntity;
        }
    }
}

/*
 * Handles a list page that requires a logged-in session; on each load it saves any grid column
 * layout the browser posted in hidden fields as per-user XML settings. Posted JSON is parsed by
 * GetPostEntity, merged into a stored GridEntity or built as a new one in SaveColumnSetting,
 * written out as XML by SaveUserSetting and then stored. GetSettingXml reads that XML back by node
 * position, so the writer and the reader must keep the same element order. The Excel button runs
 * the query text held in hdSQL and streams the result as report.xls, with hdNAMES as the header
 * text.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;
using System.IO;

namespace CalbeRo.WMS
{
    public partial class VwWmsDetailList : System.Web.UI.Page
    {
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        /// <summary>
        /// Setting type used to look up this user's grid setting; the insert path in
        /// SaveColumnSetting writes the literal 51, so the two must stay equal or a saved setting
        /// is never found again and each save inserts a new row.
        /// </summary>
        string strType = "51";

        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Holds the raw JSON taken from hid_setting or hid_header between reading it and handing
        /// it to SaveColumnSetting.
        /// </summary>
        private string strColumnVal;

        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID nothing below can work, because every saved setting is keyed by the
            // user ID, so the request is handed to the error page and the rest of Page_Load is
            // skipped.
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
            // The id query value is copied into a hidden field for client script; when it is
            // absent the field is reset to empty so a stale value from view state is not kept.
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
            //获取表格设置内容
            if (hid_setting.Value.Trim() != "")
            {
               // Both hidden fields carry the same JSON shape and go through the same save; each
               // is cleared after saving so the next postback does not save the same layout again.
               strColumnVal = hid_setting.Value.Trim();
      
                SaveColumnSetting(strColumnVal);
               hid_setting.Value = "";
            }
            //获取表格设置内容
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();

                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            // Runs on every request, postbacks included, so the client combo boxes are rebuilt
            // after each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCLIENTNAME();initComboGOODSNAME();initComboSTORAGENAME();</script>");
        }

        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }
        //按照数据值直接返回
        protected void setExcelReport2()
        {

            // An empty hdSQL or a null DataSet produces no response at all; only the first table
            // of the result is exported, with hdNAMES passed as the header.
            if (hdSQL.Value.Trim() != "")
            {
                T_ALL_DA getDA = new T_ALL_DA();
                DataSet ds = getDA.GetAllSQL(hdSQL.Value.Trim());
                if (ds != null)
                {
                    ExcelDA ExcelDA = new ExcelDA();
                    // Export Excel and save the file as stream
                    MemoryStream ms = CalbeRo.EntityDA.ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());
                    CalbeRo.EntityDA.ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
                }
            }
        }
        //直接返回
        protected void setExcelReport()
        {
            // Builds a tab-separated text file by hand: the first line is hdNAMES as given, then
            // one line per row of every table, sent as GB2312 text with an Excel content type.
            StringWriter sw = new StringWriter();
            string sLogInHtml = "";
            //写标题栏
            sw.WriteLine(hdNAMES.Value.Trim());


            T_ALL_DA getDA = new T_ALL_DA();
            DataSet ds = getDA.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                // write the data
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        sLogInHtml = "";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // A tab goes before a field only when the line so far is not blank
                            // after trimming, and an empty value adds a tab only while the line is
                            // still blank. Example: ("A","","B") gives "A", then "A\t", then
                            // "A\t\tB"; ("","B") gives "\t", then "\tB".
                            if (sLogInHtml.Trim() != "")
                                sLogInHtml += "\t";
                            if (row[i].ToString() == null || row[i].ToString() == "")
                            {
                                if (sLogInHtml.Trim() == "")
                                {
                                    sLogInHtml += "\t";
                                }
                            }
                            else
                            {
                                sLogInHtml += row[i].ToString().Trim();
                            }
                        }
                        sw.WriteLine(sLogInHtml);
                    }
                }
                sw.Close();
                this.Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                this.Response.ContentType = "application/ms-excel";
                this.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                this.Response.Write(sw);
                // Response.End stops the request here, so nothing after this call runs and no page
                // markup is appended to the file.
                this.Response.End();
            }
        }

        /// <summary>
        /// 保存表格设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> columnList = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            // A GID on the result means this user already has a setting of this type and it is
            // updated; otherwise a new one is built from the posted columns alone.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                //修改
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                // The posted row count always replaces the stored one, even when no column matches
                // below.
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;

                //取到原XML的Setting配置信息循环
                foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (var p in gridEntity.Columns)
                    {
                        // Posted and stored columns are matched by header text (col3), and the
                        // loop breaks at the first match. Posted columns with no match are
                        // dropped, and stored columns that were not posted keep their old values.
                        if (p.Description.Equals(item.col3))
                        {

                            p.Description = item.col3;
                            p.Width = item.col5;
                            p.Index = item.col4;
                            // A col6 of -1 means no visibility was sent, so the stored
                            // VisibleState is kept.
                            if (item.col6 != -1)
                            {
                                p.VisibleState = item.col6;
                            }
                            break;
                        }
                    }
                }


                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                int upcount = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                //保存
                if (jsonColumnGroupEntity != null)
                {
                            userSettingEntity = new UserSettingEntity();
                            userSettingEntity.GID = Guid.NewGuid().ToString();
                            userSettingEntity.Name = "VwWmsStocktakeListGridSetting";
                            userSettingEntity.Description = "库存盘点Grid设置";
                            userSettingEntity.UserID = strUserID;
                            userSettingEntity.Type = 51;
                            string strUrl = Request.Url.ToString();
                            // Url gets everything before the last slash of the request URL and
                            // Page everything after it, including any query string, because the
                            // length passed is the rest of the string.
                            string strSqlHref = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                            string strSqlPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);

                            userSettingEntity.Url = strSqlHref;
                            userSettingEntity.Page = strSqlPage;
                            userSettingEntity.CreateUser = strUserID;


                            GridEntity gridEntity = new GridEntity();

                            gridEntity.GID = userSettingEntity.GID;
                            gridEntity.UserID = strUserID;
                            gridEntity.GroupBy = "";
                            // New settings always start with a default page size of 15, while the
                            // current page size comes from the posted ShowCount.
                            gridEntity.DefaultPrePageCount = 15;
                            gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                            IList<GridColumnEntity> columns = new List<GridColumnEntity>();




                            foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                            {
                                GridColumnEntity column = new GridColumnEntity();
                                // When col6 carries a visibility value the column name is taken
                                // from col2; otherwise the name is chosen from the header text in
                                // the switch below and the column is saved with VisibleState 0.
                                if (item.col6 != -1)
                                {
                                    column.Name = item.col2;
                                    column.VisibleState = item.col6;
                                }
                                else
                                {
                                    switch (item.col3.Trim())
                                    {
                                        case "货主": column.Name = "CLIENTNAME";
                                            break;
                                        case "品名": column.Name = "GOODSNAME";
                                            break;
                                        case "入库数量": column.Name = "hj_GOODSRKSL";
                                            break;
                                        case "出库数量": column.Name = "hj_GOODSPFSL_OUT";
                                            break;
                                        case "库存数量": column.Name = "hj_GOODSSTOCK";
                                            break;
                                        case "入库件数": column.Name = "hj_GOODSPACK";
                                            break;
                                        case "出库件数": column.Name = "hj_GOODSPACKPFSL";
                                            break;
                                        case "库存件数": column.Name = "hj_GOODSPACKSTOCK";
                                            break;
                                        // Header text outside these cases leaves Name unset, so
                                        // the column is stored with an empty name element.
                                        default:  break;
                                    }
                                    column.VisibleState = 0;
                                }
                                column.Description = item.col3;
                                column.Index = item.col4;
                                column.Width = item.col5;
                                columns.Add(column);
                            }

                            gridEntity.Columns = columns;

                            userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                            int upcount = userSettingDA.InsertUserSetting(userSettingEntity);
                            // Only the insert path writes the affected row count to dvSaveState;
                            // an update leaves it unchanged.
                            dvSaveState.InnerHtml = upcount.ToString();

                }
            }
        }

        /// <summary>
        /// 反序列化Post数据流
        /// </summary>
        /// <param name="tempValue">JSON 字符串</param>
        /// <returns>PostEntity实体类</returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // Any parse failure or a result that is not a JsonColumnGroupEntity throws out of
                // this method, which stops SaveColumnSetting before anything is stored.
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// 保存页面表格结构
        /// </summary>
        /// <param name="gridEntity">表格</param>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order here is the contract GetSettingXml depends on: gid, userid,
            // create-time, columns, group-by, then page holding page-default and page-pre; each
            // column holds name, description, index, width, visible.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement usersettingElement = xmlDoc.CreateElement("user-settings");
            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            usersettingElement.AppendChild(gidElement);
            XmlElement useridElement = xmlDoc.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            usersettingElement.AppendChild(useridElement);
            XmlElement createtimeElement = xmlDoc.CreateElement("create-time");
            createtimeElement.InnerText = gridEntity.CreateTime.ToString();
            usersettingElement.AppendChild(createtimeElement);
            XmlElement columnElement = xmlDoc.CreateElement("columns");
            foreach (var p in gridEntity.Columns)
            {
                XmlElement column1Element = xmlDoc.CreateElement("column");

                XmlElement nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = p.Name;
                column1Element.AppendChild(nameElement);

                XmlElement desElement = xmlDoc.CreateElement("description");
                desElement.InnerText = p.Description;
                column1Element.AppendChild(desElement);

                XmlElement indexElement = xmlDoc.CreateElement("index");
                indexElement.InnerText = p.Index.ToString();
                column1Element.AppendChild(indexElement);

                XmlElement widthElement = xmlDoc.CreateElement("width");
                widthElement.InnerText = p.Width.ToString();
                column1Element.AppendChild(widthElement);

                XmlElement visibleElement = xmlDoc.CreateElement("visible");
                visibleElement.InnerText = p.VisibleState.ToString();
                column1Element.AppendChild(visibleElement);

                columnElement.AppendChild(column1Element);
            }
            usersettingElement.AppendChild(columnElement);
            XmlElement groupbyElement = xmlDoc.CreateElement("group-by");
            groupbyElement.InnerText = gridEntity.GroupBy;
            usersettingElement.AppendChild(groupbyElement);
            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement pagedefaultElement = xmlDoc.CreateElement("page-default");
            pagedefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pagedefaultElement);
            XmlElement pageprecountElement = xmlDoc.CreateElement("page-pre");
            pageprecountElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pageprecountElement);
            usersettingElement.AppendChild(pageElement);
            xmlDoc.AppendChild(usersettingElement);
            return xmlDoc;
        }

        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Every value is read by child position rather than by element name, so reordering
                // or removing any element in SaveUserSetting shifts these indexes and leads to a
                // wrong value or an exception.
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                int length = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < length; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional when reading: a column with only four
                    // children keeps the default VisibleState of a new GridColumnEntity.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumn.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    gridColumns.Add(gridColumn);
                }

                gridEntity.Columns = gridColumns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Malformed XML, a missing node, or a number or date that does not parse is
                // rethrown to SaveColumnSetting, so a broken stored setting blocks every later
                // save for that user.
                throw ex;
            }

            return gridEntity;
        }
    }
}

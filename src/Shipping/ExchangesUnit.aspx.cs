/*
 * Serves the exchange-unit (client) management page: it checks the session user, loads that user's
 * visible and operate ranges into hidden fields, and saves grid column layouts posted from the
 * browser. Page_Load always runs before the click handlers, so the delete handler reads an operate
 * range that the server has just recomputed. Column settings arrive as JSON in hidden fields and
 * pass through GetPostEntity. They are then merged with, or used to create, a per-user XML record
 * that SaveUserSetting writes and GetSettingXml reads back by element position. The two Excel
 * exports run the SQL text held in hdSQL, and use hdNAMES as the header row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using JsonHelper;

using CalbeRo.Models;
using CalbeRo.EntityDA;



namespace CalbeRo.Shipping
{
    public partial class ExchangesUnit : System.Web.UI.Page
    {
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// 获取权限
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>   
        /// 用户ID
        /// </summary>   
        public String strUserID = "";
        /// <summary>   
        /// 用户姓名
        /// </summary>   
        public String strUserName = "";


        /// <summary>
        /// 功能模块 1 表示是接前台页面标志，用于表格保存设置的功能         
        /// </summary>
        private string strColumnVal = "";

        /// <summary>
        /// Type key that GetUserSettingByUserIDType uses to find this user's saved grid record for
        /// this page.
        /// </summary>
        private string strType = "11";

        public enum SqlName
        {
            NAME=0,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        /// <summary>
        /// Runs on every request, first postbacks included, before any button handler. Hidden
        /// fields are refreshed here, so client script and the handlers see current values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session the request moves to the error page. Server.Transfer
            // ends the current response, so nothing below runs for anonymous requests.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                this.hdUserID.Value = strUserID;
            }
            else  
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            {
                strUserName = Session["SHOWNAME"].ToString().Trim();
                this.hdUserName.Value = strUserName;
            }

            // Both ranges use the module key "modExchangesUnit". The operate range stored here is
            // the value btDel_Click reads later in the same postback.
            this.hdRangeV.Value = this.RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");
            this.hdRangeO.Value = this.RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");

            this.hdRange.Value = "";
          

            this.hdRange.Value = "";



            // Operate range "4" disables the add, edit and delete images. btDel_Click also turns
            // "4" into a filter that matches nothing, so deletion is refused on the server as
            // well.
            if (this.hdRangeO.Value.Trim().Equals("4"))
            {
                this.imgAdd.Disabled = true;
                this.imgEdit.Disabled = true;
                this.imgDel.Disabled = true;
            }


            if (!IsPostBack)
            {  
            }


            // The client puts column-setting JSON into these hidden inputs. Each value is saved
            // and then cleared, because a hidden input's value is posted back again. Without the
            // clear, every later postback would save the same layout again. If both fields are
            // filled in one request, both are saved, in this order.
            if (this.hid_setting.Value.Trim() != "")
            {
                strColumnVal = this.hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                this.hid_setting.Value = "";
            }

            if (this.hid_header.Value.Trim() != "")
            {
                strColumnVal = this.hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                this.hid_header.Value = "";
            }

        }


        /// <summary>
        /// Builds an extra WHERE fragment from the operate range and checks that the selected
        /// record is visible under that fragment. Only then does it hand the same fragment to
        /// GetInfoClientDel, so the check and the delete apply the same restriction.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            // With no record id selected, the click does nothing.
            if (this.hid_id.Value.Trim() != "")
            {
                string tempRangeO = this.hdRangeO.Value;

                
                if (tempRangeO.Trim().Equals("0"))
                {
                    tempRangeO = "";
                }
                else if (tempRangeO.Trim().Equals("1"))
                {
                    // Range "1" limits the match to the GID that GetUnitCompany returns for this
                    // user and record. If that GID differs from hid_id, the existence check below
                    // finds no row.
                    tempRangeO = " and GID ='" + this.RangeDA.GetUnitCompany(strUserID.Trim(), this.hid_id.Value.Trim()) + "'";
                }
                else if (tempRangeO.Trim().Equals("2"))
                {
                }
                else if (tempRangeO.Trim().Equals("3"))
                {
                    tempRangeO = " and GID ='" + this.RangeDA.GetUnitPerson(strUserID.Trim(), this.hid_id.Value.Trim()) + "'";
                }
                else if (tempRangeO.Trim().Equals("4"))
                {
                    // "1<0" is never true, so the lookup returns no row and the user gets the
                    // no-permission alert. The else branch treats any unrecognized range the same
                    // way.
                    tempRangeO = " and 1<0";
                }
                else
                {
                    tempRangeO = " and 1<0";
                }


                T_ALL_DA l_TAllDA = new T_ALL_DA();

                // Single quotes in the id are doubled before the id goes into the query text. An
                // empty result means the record does not exist or is outside the user's range, and
                // both cases end in the alert and history.back.
                string strhaveid = l_TAllDA.GetStrSQL("gid", "select gid from info_client where 1=1 and Gid='" + this.hid_id.Value.Trim().Replace("'", "''") + "' " + tempRangeO + "");
                if (strhaveid == "")
                {
                    Response.Write("<script>alert('无删除权限！');history.back();</script>");
                    return;
                }

                // GetInfoClientDel gets the same filter plus the user id. Any non-empty string it
                // returns is shown to the user in an alert, and an empty string produces no
                // message.
                string strOut = l_TAllDA.GetInfoClientDel(" and Gid='" + this.hid_id.Value.Trim().Replace("'", "''") + "' " + tempRangeO + "", this.strUserID.Trim());
                if (strOut != "")
                {
                    Response.Write("<script>alert('" + strOut + "');history.back();</script>");
                }
            }
        }

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            this.setExcelReport2();
        }

        /// <summary>
        /// Exports the data behind the grid. The query text comes from hdSQL and the column
        /// captions from hdNAMES. If hdSQL is empty or the query gives a null DataSet, nothing is
        /// written and the page renders as usual.
        /// </summary>
        protected void setExcelReport2()
        {
            if (this.hdSQL.Value.Trim() != "")
            {
                T_ALL_DA l_TAllDA = new T_ALL_DA();
                DataSet myds = l_TAllDA.GetAllSQL(this.hdSQL.Value.Trim());
                if (myds != null)
                {
                    ExcelDA xlsDA = new ExcelDA();

                    // Only the first table of the DataSet is exported. ExcelDA renders it to a
                    // memory stream, which is then sent to the browser as the download
                    // "report.xls".
                    System.IO.MemoryStream ms = ExcelDA.RenderToExcel(myds.Tables[0], this.hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(ms, Context, "report.xls");
                }
            }
        }

        /// <summary>
        /// Writes a tab-separated text file. The first line is the hdNAMES value as-is, followed by
        /// one line per row of every table in the DataSet. The file is served with an Excel content
        /// type so that Excel opens it.
        /// </summary>
        protected void setExcelReport()
        {
            System.IO.StringWriter tw = new System.IO.StringWriter();
            string strRow = "";

            tw.WriteLine(this.hdNAMES.Value.Trim());


            T_ALL_DA l_TAllDA = new T_ALL_DA();
            DataSet myDs = l_TAllDA.GetAllSQL(this.hdSQL.Value.Trim());
            if (myDs != null)
            {
                foreach (System.Data.DataTable table in myDs.Tables)
                {
                    foreach (System.Data.DataRow row1 in table.Rows)
                    {
                        strRow = "";
                        // Cell values are trimmed and joined with tabs. The line for each row is
                        // built fresh, because strRow is reset before this loop.
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            if (strRow.Trim() != "")
                            {
                                strRow = strRow + "\t";
                            }
                            if (row1[i].ToString() == null || row1[i].ToString() == "")
                            {
                                strRow = strRow ?? "";
                                if (strRow.Trim() == "")
                                {
                                    strRow = strRow + "\t";
                                }
                            }
                            else
                            {
                                strRow = strRow + row1[i].ToString().Trim();
                            }
                        }

                        tw.WriteLine(strRow);

                    }
                }


                tw.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");

                Response.ContentType = "application/ms-excel";

                // The body is encoded as GB2312 rather than with the response's default encoding,
                // and this affects how non-ASCII captions and data decode when the file is opened.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                Response.Write(tw);
                // Response.End stops the page, so only the exported text reaches the downloaded
                // file and no page markup follows it.
                Response.End();

            }
        }



        /// <summary>
        /// 保存列设置信息
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {

            // Parses the posted JSON. The result holds ShowCount, used as the page size, and one
            // JsonColumnEntity per grid column, where col2 is the field name, col3 the caption,
            // col4 the index, col5 the width and col6 the visibility.
            JsonColumnGroupEntity postEntity = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> jsonColumnEntityLists = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();

            // A record whose GID is set already exists for this user and type, and the posted
            // layout is merged into it. Otherwise a new record is built from the posted columns
            // alone.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);


            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                gridEntity = new GridEntity();
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                // The stored XML replaces the empty GridEntity created just above. The posted
                // ShowCount becomes the new page size.
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = postEntity.ShowCount;


                // Posted columns are matched to stored ones by caption, and the first match wins.
                // For example, a posted column with col4 = 2, col5 = 120 and col6 = -1 gives the
                // matching stored column Index 2 and Width 120, and leaves its visibility as
                // stored. A posted caption with no stored match is ignored, and stored columns
                // that were not posted keep their values.
                foreach (JsonColumnEntity jce in postEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gce in gridEntity.Columns)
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

                            break;
                        }
                    }
                }

                // The merged layout is written back as XML. The update result in iState is not
                // passed to the page.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
               

                int iState = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // A new record is created only when the JSON parsed to a non-null entity.
                if (postEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();

                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "ExchangesUnitGridSetting";
                    userSettingEntity.Description = "往来单位管理Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    // The request URL is split at its last slash. For a URL ending
                    // "…/Shipping/ExchangesUnit.aspx", Url becomes the part up to "…/Shipping" and
                    // Page becomes "ExchangesUnit.aspx".
                    string strUrl = Request.Url.ToString();
                    string strLocationUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strLocationUrl;
                    userSettingEntity.Page = strPage;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = postEntity.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();



                    foreach (JsonColumnEntity jce in postEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumn = new GridColumnEntity();
                        // When col6 carries a real visibility, the field name comes from col2.
                        // When col6 is -1, the name is looked up from the caption and the column
                        // is stored with visibility 0. A caption missing from the switch leaves
                        // Name as GridColumnEntity initializes it.
                        if (jce.col6 != -1)
                        {
                            gridColumn.Name = jce.col2;
                            gridColumn.VisibleState = jce.col6;
                        }
                        else
                        {
                            switch (jce.col3.Trim())
                            {

                                case "序号": gridColumn.Name = "ORDERNO";
                                    break;
                                case "客户代码": gridColumn.Name = "CODENAME";
                                    break;
                                case "客户简称": gridColumn.Name = "SHORTNAME";
                                    break;
                                case "客户全称": gridColumn.Name = "DESCRIPTION";
                                    break;
                                case "电话": gridColumn.Name = "TEL";
                                    break;
                                case "传真": gridColumn.Name = "FAX";
                                    break;


                                case "结算方式": gridColumn.Name = "STLNAME";
                                    break;
                                case "揽货人": gridColumn.Name = "SALE";
                                    break;
                                case "录入人": gridColumn.Name = "OPNAME";
                                    break;
                                case "录入日期": gridColumn.Name = "OPTIME";
                                    break;
                                case "是否停用": gridColumn.Name = "ISSTOP";
                                    break;

                            }
                            gridColumn.VisibleState = 0;
                        }
                        gridColumn.Description = jce.col3;
                        gridColumn.Index = jce.col4;
                        gridColumn.Width = jce.col5;
                        columns.Add(gridColumn);
                    }
                    gridEntity.Columns = columns;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int iState = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is written into dvSaveState so that the page's markup
                    // shows it.
                    this.dvSaveState.InnerHtml = iState.ToString();
                }
            }

        }


        /// <summary>
        /// Parse errors are thrown on to the caller. A malformed payload therefore fails the whole
        /// request rather than saving a partial layout.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();

            try
            {
                jsonColumnGroupEntity = JsonHelper.JSON.Instance.ToObject<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// 保存设置Xml文件
        /// </summary>
        /// <param name="gridEntity">grid</param>
        /// <returns>XmlDocument</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds the stored layout in a fixed order. Under the root "user-settings" it adds
            // gid, userid, create-time, columns, group-by and page. Each column holds name,
            // description, index, width and visible, and page holds page-default and page-pre.
            // GetSettingXml reads these nodes by position, so reordering or inserting elements
            // here breaks reading existing records.
            XmlDocument doc = new XmlDocument();
            XmlElement userSetting = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSetting.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            userSetting.AppendChild(userid);

            XmlElement createTime = doc.CreateElement("create-time");
            // The time is written with the current culture's ToString. GetSettingXml reads it back
            // with DateTime.Parse, so a round trip depends on both steps using compatible culture
            // settings.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSetting.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");

            foreach (GridColumnEntity gc in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");
                XmlElement name = doc.CreateElement("name");
                name.InnerText = gc.Name;
                column.AppendChild(name);

                XmlElement description = doc.CreateElement("description");
                description.InnerText = gc.Description;
                column.AppendChild(description);

                XmlElement index = doc.CreateElement("index");
                index.InnerText = gc.Index.ToString();
                column.AppendChild(index);

                XmlElement width = doc.CreateElement("width");
                width.InnerText = gc.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = gc.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }

            userSetting.AppendChild(columns);

            XmlElement groupby = doc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            userSetting.AppendChild(groupby);

            XmlElement page = doc.CreateElement("page");

            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            userSetting.AppendChild(page);
            doc.AppendChild(userSetting);
            return doc;
        }

        /// <summary>
        /// Rebuilds a GridEntity by walking child nodes by index instead of by name. On the root,
        /// child 0 is gid, 1 is userid, 2 is create-time, 3 is columns, 4 is group-by and 5 is
        /// page. Inside page, child 0 is page-default and child 1 is page-pre.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                // XML that is malformed, or whose nodes are missing or non-numeric, throws here or
                // in the parses below, and the exception reaches SaveColumnSetting.
                doc.LoadXml(strXml);

                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                int columnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                IList<GridColumnEntity> columnList = new List<GridColumnEntity>();

                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional. A column with only four children keeps the
                    // VisibleState it had on construction, so layouts stored without visibility
                    // still load.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    columnList.Add(gridColumnEntity);
                }

                gridEntity.Columns = columnList;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount =
                    int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount =
                    int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }



    }
}

/*
 * Backs a list page that limits its toolbar by the user's permission ranges and saves per-user
 * grid column layouts posted from the browser. Page_Load requires USERID in session, copies the
 * other session values, reads the visible and operate ranges for the module, and records the
 * optional client id from the query string. When either hidden field carries JSON,
 * SaveColumnSetting deserializes it with GetPostEntity. It then merges the JSON into the user's
 * stored layout, parsed by GetSettingXml, or builds a new layout, and writes the result back as
 * XML produced by SaveUserSetting. SaveUserSetting and GetSettingXml share one element order, and
 * the reader depends on it by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using JsonHelper;
using System.Xml;
using System.Web.Script.Serialization;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
    public partial class CRMClientQuotationList : System.Web.UI.Page
    {
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Supplies the visible and operate range values that Page_Load copies into hidden fields.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Holds the JSON text taken from hid_setting or hid_header just before it is passed to
        /// SaveColumnSetting.
        /// </summary>
        private String strColumnVal;
        /// <summary>
        /// Setting-type key used together with the user ID to look up the stored grid layout in
        /// SaveColumnSetting.
        /// </summary>
        String strType = "46";
        /// <summary>
        /// Set from the session in Page_Load; SaveColumnSetting uses it as owner and modifier of
        /// the setting, so it must be assigned before any save runs.
        /// </summary>
        public String strUserID = null;
        public String strCompanyID = null;
        public String strShowName = null;
        public String strDeptName = null;

        /// <summary>
        /// Members take the values 0 to 4 in declaration order.
        /// </summary>
        public enum SqlName
        {
            NAME=0,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a logged-in user the request goes to the error page; the return keeps
                // the code below from running with a null user ID, which the Trim calls and the
                // saves would dereference.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)//员工姓名
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)//登录公司
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)//部门名称
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            //设置按钮
            this.hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientQuotationList");
            this.hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientQuotationList");
            this.hdRange.Value = "";
            this.hdRange.Value = "";
            // An operate range of "4" disables the add, edit and delete buttons; any other value
            // leaves them as declared in the markup.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                imgAdd.Disabled = true;
                imgEdit.Disabled = true;
                imgDel.Disabled = true;
            }
            // A non-empty id query value is kept in view state and mirrored into hd_clientgid for
            // client script; otherwise the hidden field is set to empty, so client script sees no
            // client on this request.
            if (this.Request.QueryString["id"] != null && this.Request.QueryString["id"].ToString() != "")
            {
                this.ViewState["GID"] = this.Request.QueryString["id"].ToString();
                hd_clientgid.Value = this.ViewState["GID"].ToString().Trim();
            }
            else
            {
                hd_clientgid.Value = "";
            }
            // Column settings arrive as JSON in either hidden field; each one is saved and then
            // emptied so the same JSON is not saved again on the next postback. Both can be
            // processed on one request, hid_setting first.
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
            // Registered on every load, postbacks included, so initComboSALE runs in the browser
            // after each render.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboSALE();</script>");
        }

        /*-
         * 保存列设置
         * @param tempColumnVal
         */
        private void SaveColumnSetting(String tempColumnVal)
        {
            // Deserializes the posted layout, then looks up the user's stored setting by user ID
            // and strType; a setting with a non-null GID is updated in place, otherwise a new one
            // is inserted.
            JsonColumnGroupEntity tempJsonColumnGroupEntity = this.GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> tempJsonColumnEntities = new List<JsonColumnEntity>();
            EntityDA.UserSettingDA tempUserSettingDA = new EntityDA.UserSettingDA();
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (tempUserSettingEntity.GID != null)
            {
                tempUserSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> listColuEntities = new List<GridColumnEntity>();
                // The stored XML is read back with visibility; columns whose incoming col6 is
                // not -1 get a new visible state on update.
                gridEntity = this.GetSettingXml(tempUserSettingEntity.Xml);
                // On every update the posted page size replaces the stored one.
                gridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;
                // Incoming columns are matched to stored ones by comparing Description with col3;
                // the first match takes col5 as width and col4 as index, and the inner loop stops.
                // An incoming column with no match is dropped and stored columns not mentioned
                // keep their values, so an update never adds or removes columns. For example, a
                // stored column of width 80 matched by an entry with col5 120 and col6 -1 ends
                // with width 120 and its old visible state.
                foreach (JsonColumnEntity tempJsonColumnEntity in tempJsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
                    {
                        if (tempGridColumnEntity.Description.Equals(tempJsonColumnEntity.col3))
                        {
                              tempGridColumnEntity.Description = tempJsonColumnEntity.col3;
                              tempGridColumnEntity.Width = tempJsonColumnEntity.col5;
                              tempGridColumnEntity.Index = tempJsonColumnEntity.col4;
                            if (tempJsonColumnEntity.col6 != -1)
                            {
                                tempGridColumnEntity.VisibleState = tempJsonColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is serialized back to XML, which replaces the stored text before
                // the update call.
                tempUserSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                int tempInt = tempUserSettingDA.UpdateUserSetting(tempUserSettingEntity);
            }
            else
            {
                // The insert path runs only when deserialization produced an object.
                if (tempJsonColumnGroupEntity != null)
                {
                    tempUserSettingEntity = new UserSettingEntity();
                    // The new GUID serves both as the setting's key and, below, as the grid's gid
                    // element.
                    tempUserSettingEntity.GID = System.Guid.NewGuid().ToString();
                    
                    tempUserSettingEntity.Name = "WmsListGridSetting";
                    tempUserSettingEntity.Description = "入库Grid设置";
                    tempUserSettingEntity.UserID = strUserID;
                    tempUserSettingEntity.Type = 1;
                    // Splits the full request URL at its last slash. If that slash is at index 20
                    // of a 40-character URL, Url takes characters 0 to 19 and Page takes the 19
                    // characters after the slash, including any query string.
                    String tempUrl = Request.Url.ToString();
                    String tempUrl1 = tempUrl.Substring(0, tempUrl.LastIndexOf("/"));
                    String tempUrl2 = tempUrl.Substring(tempUrl.LastIndexOf("/") + 1, tempUrl.Length - tempUrl.LastIndexOf("/") - 1);
                    tempUserSettingEntity.Url = tempUrl1;
                    tempUserSettingEntity.Page = tempUrl2;
                    tempUserSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID =tempUserSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts start with a default page size of 15, while PagePreCount takes
                    // the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> listColuEntities = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity tempJsonColumnEntity in tempJsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity tempGridColumnEntity = new GridColumnEntity();
                        // A col6 other than -1 means the browser supplied the field name in col2
                        // and the visibility directly.
                        if (tempJsonColumnEntity.col6 != -1)
                        {
                            tempGridColumnEntity.Name =  tempJsonColumnEntity.col2;
                            tempGridColumnEntity.VisibleState = tempJsonColumnEntity.col6;
                        }
                        else
                        {
                            // With col6 equal to -1 the field name is chosen from the trimmed
                            // caption in col3. A caption not listed here leaves Name unassigned,
                            // and every column on this path is stored with VisibleState 0.
                            switch (tempJsonColumnEntity.col3.Trim())
                            {
                                case "入库单号":
                                    tempGridColumnEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    tempGridColumnEntity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    tempGridColumnEntity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    tempGridColumnEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    tempGridColumnEntity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    tempGridColumnEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    tempGridColumnEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    tempGridColumnEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    tempGridColumnEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    tempGridColumnEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    tempGridColumnEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    tempGridColumnEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    tempGridColumnEntity.Name = "DODATE";
                                    break;

                            }
                            tempGridColumnEntity.VisibleState = 0;
                        }
                        // Caption, index and width are copied the same way in both cases.
                        tempGridColumnEntity.Description = tempJsonColumnEntity.col3;
                        tempGridColumnEntity.Index = tempJsonColumnEntity.col4;
                        tempGridColumnEntity.Width = tempJsonColumnEntity.col5;
                        listColuEntities.Add(tempGridColumnEntity);
                    }
                    gridEntity.Columns = listColuEntities;
                    tempUserSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                    int tempInt = tempUserSettingDA.InsertUserSetting(tempUserSettingEntity);
                    // The insert's return value is shown in dvSaveState; the update path writes
                    // nothing there.
                    dvSaveState.InnerHtml = tempInt.ToString();
                }
            }
        }

        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            // Deserializes the posted JSON with JavaScriptSerializer; malformed JSON throws, and
            // the catch rethrows it, so the error leaves SaveColumnSetting and Page_Load.
            JsonColumnGroupEntity obj = new JsonColumnGroupEntity();
            try
            {
                obj = new JavaScriptSerializer().Deserialize<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return obj;
        }

        /*-
         * 功能：保存设置
         * 
         * @param gridEntity
         * @return
         */
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds the document in a fixed order. The root user-settings holds gid, userid,
            // create-time, columns, group-by and page, and each column holds name, description,
            // index, width and visible. GetSettingXml reads these by position, so reordering,
            // adding or removing an element here breaks the reading of stored settings. No XML
            // declaration is added, which keeps the root at ChildNodes[0].
            XmlDocument _dom = new XmlDocument();
            XmlElement grid = _dom.CreateElement("user-settings");
            XmlElement gid = _dom.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            grid.AppendChild(gid);
            XmlElement userid = _dom.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            grid.AppendChild(userid);
            XmlElement createTime = _dom.CreateElement("create-time");
            // Written with DateTime.ToString under the current culture and read back by
            // DateTime.Parse, so the value round-trips only when both run under compatible culture
            // settings.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            grid.AppendChild(createTime);
            //列存储
            XmlElement columns = _dom.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement column = _dom.CreateElement("column");
                XmlElement name = _dom.CreateElement("name");
                name.InnerText = columnEntity.Name;
                column.AppendChild(name);
                XmlElement description = _dom.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);
                XmlElement index = _dom.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);
                XmlElement width = _dom.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = _dom.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            grid.AppendChild(columns);
            //分组
            XmlElement groupBy = _dom.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            grid.AppendChild(groupBy);
            //分页
            XmlElement page = _dom.CreateElement("page");
            XmlElement pageDefault = _dom.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = _dom.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            grid.AppendChild(page);
            _dom.AppendChild(grid);
            return _dom;
        }

        /*-
         * 功能：获取设置详情
         * 
         * @return
         */
        private GridEntity GetSettingXml(String strXml)
        {
            // Every value is fetched by child position, in SaveUserSetting's order: root children
            // 0 to 5 are gid, userid, create-time, columns, group-by and page. A missing element,
            // or a non-numeric index, width, visible or page value, makes this throw, and the
            // catch passes the exception on to the caller.
            XmlDocument _doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                _doc.LoadXml(strXml);
                gridEntity.GID = _doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = _doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(_doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> listColumn = new List<GridColumnEntity>();
                // i holds the column count and j walks the columns; for a columns element with
                // three column children, j runs 0, 1 and 2.
                for (int i = _doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = _doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = _doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    // Name, description, index, width and visible state are read back.
                    gridColumn.Index = int.Parse(_doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(_doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(_doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    listColumn.Add(gridColumn);
                }
                gridEntity.Columns = listColumn;
                gridEntity.GroupBy = _doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // page-default and page-pre are the first and second children of the page element.
                gridEntity.DefaultPrePageCount = int.Parse(_doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(_doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

       
    }
}

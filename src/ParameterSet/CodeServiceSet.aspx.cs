/*
 * Lets a signed-in user save a personal column layout for the transport-terms grid, and delete
 * rows from code_service. Page_Load reads a JSON layout from one of two hidden fields and passes
 * it to SaveColumnSetting. SaveColumnSetting either merges the layout into the user's stored
 * layout of type 38 or builds a new one. Layouts are stored as XML: SaveUserSetting writes the
 * elements in a fixed order, and GetSettingXml reads them back purely by position, so the two must
 * change together. Deletion runs on its own from btDel_Click, keyed by the GID held in hid_id.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    public class CodeServiceSet : System.Web.UI.Page
    {
        /// <summary>
        /// 列类型
        /// 运输条款类型为【38】
        /// </summary>
        private string strType = "38";
        /// <summary>
        /// 列默认值
        /// </summary>
        private string strColumnVal;

        /// <summary>
        /// In this class it only runs the delete statement in btDel_Click.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        public string strUserID;

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox tbSERVICE;
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlInputHidden hid_id;
        protected Button btDel;
        protected HtmlGenericControl dvSaveState;

        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 用户是否已经登录，未登录则跳转到登录页面;
            // The session check runs first, so strUserID is always set before SaveColumnSetting
            // uses it as owner and modifier. Without a session the request is transferred to the
            // error page, and return stops any further handling.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #endregion

            // Both hidden fields carry the same kind of JSON layout and go through the same save.
            // Each field is emptied after use so its value is not posted back and saved again on
            // the next postback. If both are filled, both are saved in turn, the header one last.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                this.SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                this.SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }
        #region 删除
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // Single quotes in the id are doubled before it goes inside the quoted literal. On
                // success nothing is written back; on failure an alert script is written straight
                // into the response and the browser goes back one page.
                if (T_ALL_DA.GetExecuteSqlCommand("delete from code_service where GID='" + hid_id.Value.Trim().Replace("'", "''") + "'"))
                {
                    //删除数据成功
                    return;
                }
                else
                {
                    //删除数据失败
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
            }
        }
        #endregion

        #region 个性化设置列方法
        /// <summary>
        /// 个性化设置列方法
        /// </summary>
        /// <param name="tempColumnVal">将要保存的列设置</param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // GetPostEntity rethrows any parse error, so malformed JSON stops the save before the
            // stored layout is read.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, this.strType);
            // A returned setting that has a GID counts as an existing record for this user and
            // type, and is merged and updated; otherwise a new record is inserted.
            if (userSetting.GID != null)
            {
                userSetting.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                // The stored XML is parsed back into a GridEntity, so only the posted columns and
                // page size change and GroupBy and the default page size keep their saved values.
                gridEntity = this.GetSettingXml(userSetting.Xml);
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;

                // Posted columns are matched to stored ones by description (col3). A posted column
                // with no matching description is ignored, and stored columns that were not posted
                // keep their values. Break stops at the first match, so with duplicate
                // descriptions only the first is updated. Example: posted col3 "运输条款", col4 2,
                // col5 120, col6 -1 sets that column's index to 2 and width to 120 and leaves its
                // visibility unchanged.
                foreach (JsonColumnEntity colEntity in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(colEntity.col3))
                        {
                            column.Description = colEntity.col3;
                            column.Width = colEntity.col5;
                            column.Index = colEntity.col4;
                            if (colEntity.col6 != -1)
                            {
                                column.VisibleState = colEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged layout is serialized again and replaces the whole stored XML; unlike
                // the insert path, the row count is not shown.
                userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int row = userSettingDA.UpdateUserSetting(userSetting);
            }
            else
            {             
                // Only a null parse result skips creating the record.
                if (jsonColumnGroupEntity != null)
                {
                    userSetting = new UserSettingEntity();
                    userSetting.GID = Guid.NewGuid().ToString();
                    userSetting.Name = "CodeServiceSetGridSetting";
                    userSetting.Description = "运输条款Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = int.Parse(this.strType);
                    string url = Request.Url.ToString();
                    // The request URL is split at its last slash. A URL ending in
                    // ".../ParameterSet/CodeServiceSet.aspx" gives a Url ending at "ParameterSet"
                    // and a Page of "CodeServiceSet.aspx"; any query string stays in Page.
                    string UserUrl = url.Substring(0, url.LastIndexOf("/"));
                    string UserWeb = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    userSetting.Url = UserUrl;
                    userSetting.Page = UserWeb;
                    userSetting.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity colEntity in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        // When col6 carries a visibility, col2 supplies the column name. When col6
                        // is -1, the name comes from the description: only "运输条款" maps to
                        // "SERVICE", any other description leaves Name unset, and the column is
                        // stored with visibility 0.
                        if (colEntity.col6 != -1)
                        {
                            columnEntity.Name = colEntity.col2;
                            columnEntity.VisibleState = colEntity.col6;
                        }
                        else
                        {
                            switch (colEntity.col3.Trim())
                            {
                                case "运输条款":
                                    columnEntity.Name = "SERVICE";
                                    break;
                            }
                            columnEntity.VisibleState = 0;
                        }
                        columnEntity.Description = colEntity.col3;
                        columnEntity.Index = colEntity.col4;
                        columnEntity.Width = colEntity.col5;
                        gridColumns.Add(columnEntity);
                    }
                    gridEntity.Columns = gridColumns;
                    userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int row = userSettingDA.InsertUserSetting(userSetting);
                    // The row count returned by InsertUserSetting is written into dvSaveState.
                    dvSaveState.InnerHtml = row.ToString();
                }
            }
        }

        /// <summary>
        /// 获取Json提交过来的值
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // The cast requires the deserialized object to be a JsonColumnGroupEntity; any other
            // type throws, and that error is rethrown to the caller like a parse error. The empty
            // instance created first is replaced whenever deserialization succeeds.
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroupEntity;
        }

        #region 将Grid设置转换成xml格式数据
        /// <summary>
        /// 将Grid设置转换成xml格式数据
        /// </summary>
        /// <param name="gridEntity">将Grid设置转换成xml格式数据</param>
        /// <returns>将Grid设置转换成xml格式数据</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The root user-settings element gets its children in a fixed order: gid, userid,
            // create-time, columns, group-by, page. Each column holds name, description, index,
            // width and visible in that order, and page holds page-default then page-pre. No XML
            // declaration is added, so the root is the document's first child.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement settings = xmlDoc.CreateElement("user-settings");
            XmlElement id = xmlDoc.CreateElement("gid");
            id.InnerText = gridEntity.GID;
            settings.AppendChild(id);

            XmlElement userId = xmlDoc.CreateElement("userid");
            userId.InnerText = gridEntity.UserID;
            settings.AppendChild(userId);
            XmlElement time = xmlDoc.CreateElement("create-time");
            time.InnerText = gridEntity.CreateTime.ToString();
            settings.AppendChild(time);
            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement col = xmlDoc.CreateElement("column");
                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = column.Name;
                col.AppendChild(name);
                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = column.Description;
                col.AppendChild(description);
                XmlElement index = xmlDoc.CreateElement("index");
                index.InnerText = column.Index.ToString();
                col.AppendChild(index);
                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = column.Width.ToString();
                col.AppendChild(width);
                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = column.VisibleState.ToString();
                col.AppendChild(visible);
                columns.AppendChild(col);
            }
            settings.AppendChild(columns);
            XmlElement group = xmlDoc.CreateElement("group-by");
            group.InnerText = gridEntity.GroupBy;
            settings.AppendChild(group);
            XmlElement page = xmlDoc.CreateElement("page");
            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            settings.AppendChild(page);
            xmlDoc.AppendChild(settings);
            return xmlDoc;
        }
        #endregion

        #region 将Grid设置转换成gridSettingEntity格式数据
        /// <summary>
        /// 将Grid设置转换成gridSettingEntity格式数据
        /// </summary>
        /// <param name="strXml">Grid设置转换字符串</param>
        /// <returns>Grid设置转换成实体数据格式</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver cleared, LoadXml does not resolve external resources referenced by
            // the stored text.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // Every value is read by child position, not by element name, following the order
                // SaveUserSetting writes. ChildNodes[0] must be the root, so a leading declaration
                // or comment would shift every index. For example, ChildNodes[0].ChildNodes[3] is
                // columns and ChildNodes[5].ChildNodes[1] is page-pre.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                for (int i = 0, count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < count; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility are parsed as int, so a blank or non-numeric
                    // value throws, and the error is rethrown to SaveColumnSetting.
                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumns.Add(columnEntity);
                }
                gridEntity.Columns = gridColumns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion

        #endregion
    }
}

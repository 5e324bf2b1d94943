/*
 * Serves the page for rows of the code_loadport table. Every load first requires a session user
 * ID, then saves any grid column layout posted through two hidden fields; the delete button
 * removes rows by PORTID. A posted layout arrives as JSON and is either merged into the user's
 * stored GridEntity or used to build a new one. It is then stored as an XML string for this user
 * and setting type through UserSettingDA. SaveUserSetting writes that XML and GetSettingXml reads
 * it back by child position only, so their element order must match.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;

namespace CalbeRo.ParameterSet
{
    public partial class CodeLoadportSet : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the hidden-field value that was last passed to SaveColumnSetting; each branch of
        /// Page_Load overwrites it.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// Filled from the session at the start of Page_Load; the settings lookup, update and
        /// insert all key on it.
        /// </summary>
        public string strUserID;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// The setting-type key for this page. It is passed as text to the lookup and parsed with
        /// int.Parse for new records, so it must stay an integer string. It keeps this page's
        /// layouts apart from those of pages that use other keys.
        /// </summary>
        private string strType = "36";

        //记录删除日志
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user ID in the session, Server.Transfer moves the request to the error
            // page and ends this page's processing, so no layout save or delete runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {

            }

            #region 列设置按钮
            // Both hidden fields are checked on every load, postback or not, and each is cleared
            // after its save, so a layout is stored once and not resent by the next submit.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            #endregion

            #region 保存列设置
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            #endregion
        }

        #region 删除按钮
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // Deletes every row whose PORTID equals hid_id, with single quotes doubled so the
                // value stays inside the SQL literal. An empty hid_id does nothing. On failure, a
                // script shows an alert and sends the browser back; on success, the handler
                // returns and the page renders normally.
                string strSQL = "delete from code_loadport where PORTID='" + hid_id.Value.Trim().Replace("'", "''") + "'";
                bool bl = T_ALL_DA.GetExecuteSqlCommand(strSQL);
                if (bl == false)
                {
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
                else
                {
                    return;
                }
            }
        }
        #endregion

        #region SaveColumnSetting 保存列设置
        #region SaveColumnSetting 保存列设置
        /// <summary>
        /// 保存Grid列设置
        /// </summary>
        /// <param name="tempColumnVal">列设置各项的对象参数</param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //设置参数部分
            //从json列设置原对象中获取新的信息
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> listJsonColumnEntity = new List<JsonColumnEntity>();
            //按照用户编号和列类型获取设置信息
            UserSettingDA userSettingDA = new UserSettingDA();
            // A returned entity with a null GID means no layout has been saved yet for this user
            // and type. The entity itself is read without a null check.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);


            //判断是否有该项
            if (userSettingEntity.GID != null)
            {
                //业务部分
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntityRe = null;
                List<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                // Parses the stored XML into a GridEntity. Bad or reordered XML throws here and
                // aborts the save.
                gridEntityRe = GetSettingXml(userSettingEntity.Xml);
                // The posted page size overrides the stored one on every update.
                gridEntityRe.PagePreCount = jsonColumnGroupEntity.ShowCount;
                //重新添加已经修改的列
                foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity itemdata in gridEntityRe.Columns)
                    {
                        // Matching is by description text (col3), and the first match wins because
                        // of the break. Posted columns with no match are dropped, and stored
                        // columns that were not posted keep their old values.
                        if (itemdata.Description.Equals(item.col3))
                        {
                            itemdata.Description = item.col3;
                            itemdata.Width = item.col5;
                            itemdata.Index = item.col4;
                            // A col6 of -1 keeps the stored visibility. For example, a stored 1
                            // with col6 = -1 stays 1, while col6 = 0 turns it to 0.
                            if (item.col6 != -1)
                            {
                                itemdata.VisibleState = item.col6;
                            }
                            break;
                        }
                    }

                }

                // The whole XML string is rebuilt from the merged grid and replaces the stored
                // one. The update's return code is not shown on the page.
                userSettingEntity.Xml = SaveUserSetting(gridEntityRe).OuterXml;

                //插入SQL中
                int intReCode = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                #region 记录不存在时的逻辑
                // The insert happens only when the JSON produced an object; a null result leaves
                // the database untouched.
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    // This GID also becomes the grid's GID below, so the record and its XML share
                    // one identifier.
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "CodeLoadportSetGridSetting";
                    userSettingEntity.Description = "起运港口Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = int.Parse(strType);
                    //功能Url网页地址
                    string strNetUrl = Request.Url.ToString();
                    // Splits the request URL at its last slash. For "a/b/CodeLoadportSet.aspx",
                    // Url is "a/b" and Page is "CodeLoadportSet.aspx"; a query string, if present,
                    // stays in Page.
                    string strWebUrl = strNetUrl.Substring(0, strNetUrl.LastIndexOf("/"));
                    string strWebPage = strNetUrl.Substring(strNetUrl.LastIndexOf("/") + 1, strNetUrl.Length - strNetUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strWebUrl;
                    userSettingEntity.Page = strWebPage;
                    userSettingEntity.CreateUser = strUserID;

                    /////数据库中无此设置参数时重新生成
                    GridEntity gridEntityTemp = new GridEntity();
                    gridEntityTemp.GID = userSettingEntity.GID;
                    gridEntityTemp.UserID = strUserID;
                    gridEntityTemp.GroupBy = "";
                    // A new layout gets a default page size of 15 next to the user's requested
                    // size from ShowCount.
                    gridEntityTemp.DefaultPrePageCount = 15;
                    gridEntityTemp.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity theColumn = new GridColumnEntity();
                        // With explicit visibility (col6 not -1), the column's Name comes from
                        // col2. Otherwise the switch maps the description to a Name and the column
                        // starts with VisibleState 0. A description not listed in the switch
                        // leaves Name unassigned.
                        if (item.col6 != -1)
                        {
                            theColumn.Name = item.col2;
                            theColumn.VisibleState = item.col6;
                        }
                        else
                        {
                            switch (item.col3.Trim())
                            {
                                case "英文名称":
                                    theColumn.Name = "PORT";
                                    break;
                                case "中文名称":
                                    theColumn.Name = "CNAME";
                                    break;
                                case "EDI编码":
                                    theColumn.Name = "EDICODE";
                                    break;
                                default:
                                    break;
                            }
                            theColumn.VisibleState = 0;
                        }
                        // Description, index and width are always taken from the post. Later
                        // updates find columns by this same Description text.
                        theColumn.Description = item.col3;
                        theColumn.Index = item.col4;
                        theColumn.Width = item.col5;

                        gridColumnEntities.Add(theColumn);

                    }
                    gridEntityTemp.Columns = gridColumnEntities;

                    userSettingEntity.Xml = SaveUserSetting(gridEntityTemp).OuterXml;
                    //插入SQL中
                    int intReCode = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert's return code is shown in dvSaveState; the update path sets
                    // nothing there.
                    dvSaveState.InnerHtml = intReCode.ToString();
                }
                #endregion
            }
        }
        #endregion
        #endregion

        #region GetPostEntity 获取json格式的Grid列设置信息
        /// <summary>
        /// Casts the parser's result to JsonColumnGroupEntity. A parse failure or a result of
        /// another type throws out through SaveColumnSetting and Page_Load, while a null result is
        /// returned as null.
        /// </summary>
        private CalbeRo.Models.JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity JsonColumnGroup = new JsonColumnGroupEntity();
            try
            {
                JsonColumnGroup = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return JsonColumnGroup;

        }
        #endregion

        #region SaveUserSetting 保存格式到下来
        /// <summary>
        /// Writes, in fixed order: gid, userid, create-time, columns (name, description, index,
        /// width, visible per column), group-by, and page with page-default and page-pre. The root
        /// is appended without an XML declaration, so it is the document's first child, which
        /// GetSettingXml expects.
        /// </summary>
        XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement userSettings = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);

            XmlElement userId = doc.CreateElement("userid");
            userId.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userId);

            XmlElement createTime = doc.CreateElement("create-time");
            // The timestamp is written in the current culture's format, and GetSettingXml parses
            // it with DateTime.Parse, so the two must run under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);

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
            userSettings.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");

            //默认一页记录数
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            //用户指定一页记录数
            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            userSettings.AppendChild(page);
            doc.AppendChild(userSettings);

            return doc;
        }
        #endregion

        #region GetSettingXml 从XML数据中获取信息
        /// <summary>
        /// Reads each value by index, never by element name: root children 0–5 are gid, userid,
        /// create-time, columns, group-by and page, and each column's children 0–4 are name,
        /// description, index, width and visible. Any reordering in SaveUserSetting breaks this.
        /// Errors propagate to the caller.
        /// </summary>
        CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the loader from fetching any external DTD or entity that the
            // stored XML refers to.
            doc.XmlResolver = null;
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
            try
            {
                doc.LoadXml(strXml);

                //主信息
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //列信息
                IList<CalbeRo.Models.GridColumnEntity> gridColEntities = new List<CalbeRo.Models.GridColumnEntity>();
                int columnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    CalbeRo.Models.GridColumnEntity gridColumnEntity = new CalbeRo.Models.GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // These numeric fields and both page sizes must hold integer text; an empty or
                    // non-numeric value throws FormatException.
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    //添加
                    gridColEntities.Add(gridColumnEntity);
                }

                gridEntity.Columns = gridColEntities;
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

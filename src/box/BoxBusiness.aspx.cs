/*
 * Stores a per-user column layout for the container business grid and deletes records on request.
 * Page_Load reads the user ID from the session and sends the user to an error page when there is
 * none. It then passes a JSON string from either hidden field to SaveColumnSetting and clears that
 * field. SaveColumnSetting parses the JSON with GetPostEntity and then looks up the stored
 * setting. If a setting exists, it merges the posted values into the grid read back by
 * GetSettingXml; otherwise it builds a new column list. Both paths serialize the grid with
 * SaveUserSetting before writing it back. btDel_Click deletes the record named in hid_id through
 * BoxDA.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using WebSqlHelper;
using CalbeRo.Models;
using System.Xml;

namespace CalbeRo.box
{
    public partial class BoxBusiness : System.Web.UI.Page
    {
        /// <summary>
        /// Data-access object created with each page instance; only btDel_Click uses it.
        /// </summary>
        BoxDA boxDA = new BoxDA();
        /// <summary>
        /// Holds the JSON text most recently taken from a hidden field, just before it is handed to
        /// SaveColumnSetting.
        /// </summary>
        private string strColumnVal;//列设置
        /// <summary>
        /// Setting type used to look up the stored layout. The insert path writes the integer 1
        /// into Type directly, so the two values must stay the same for a saved row to be found
        /// again.
        /// </summary>
        private string strType = "1";

        /// <summary>
        /// Filled in Page_Load, which runs before any click handler, so btDel_Click and
        /// SaveColumnSetting can rely on it.
        /// </summary>
        public string strUserID = "";
        public enum SqlName : int { NAME, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            { strUserID = Session["USERID"].ToString().Trim(); }
            else
            {
                // Transfer hands the request to the error page. The return keeps the rest of
                // Page_Load from running if execution comes back here.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            //设置Grid
            if (hid_setting.Value.Trim() != "")
            {
                // The posted JSON is saved right away, during load, so the stored layout is
                // updated before any control event runs.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // Clearing the field stops the same JSON from being saved again on the next
                // postback, because a hidden input sends its value back each time.
                hid_setting.Value = "";
            }

            //显示隐藏Grid的Columns
            if (hid_header.Value.Trim() != "")
            {
                // The header field goes through the same save routine as the settings field. If
                // both were posted, both are saved, in this order.
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }

        }
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // A non-empty return is treated as a message for the user. An empty return means
                // nothing is shown.
                string strReturn = boxDA.GetBoxBusinessDel(hid_id.Value.Trim(), strUserID.Trim());
                if (strReturn != "")
                {
                    // The alert is written straight into the response, and history.back() then
                    // returns the browser to the previous page.
                    Response.Write("<script>alert('" + strReturn + "');history.back();</script>");
                    return;
                }
            }
        }
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Parsing comes first, so malformed JSON throws before any setting is read or written.
            JsonColumnGroupEntity jsonColumn = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> JsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            // The returned entity is dereferenced directly. Whether its GID is null decides
            // between the update path and the insert path.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                // The stored XML is rebuilt into a GridEntity so posted values can be laid over
                // it. Columns that are absent from the post keep their stored values.
                gridEntity = GetSettingXml(userSettingEntity.Xml);

                gridEntity.PagePreCount = jsonColumn.ShowCount;

                // Posted columns are matched to stored ones by description (col3). A posted column
                // with no stored match is ignored on this path, and break stops at the first
                // match. Example: the stored columns are A and B, and the post has col3 B, col4 2,
                // col5 80; B gets index 2 and width 80, and A is unchanged.
                foreach (JsonColumnEntity jsonEntity in jsonColumn.JsonColumnEntities)
                {
                    foreach (GridColumnEntity grudEnt in gridEntity.Columns)
                    {
                        if (grudEnt.Description.Equals(jsonEntity.col3))
                        {

                            grudEnt.Description = jsonEntity.col3;
                            grudEnt.Width = jsonEntity.col5;
                            grudEnt.Index = jsonEntity.col4;
                            // A col6 of -1 keeps the stored visibility; any other value replaces
                            // it.
                            if (jsonEntity.col6 != -1)
                                grudEnt.VisibleState = jsonEntity.col6;
                            break;

                        }

                    }
                }

                // The whole merged grid is serialized again and replaces the stored XML.
                // Create-time and group-by carry over from what GetSettingXml read.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                int i = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // The insert path runs only when parsing produced an entity.
                if (jsonColumn != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    // The same new GUID is copied into the grid entity below, so the gid inside
                    // the XML matches the setting row.
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "BoxGridSetting";
                    userSettingEntity.Description = "集装箱管理Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;

                    string strUrl = Request.Url.ToString();
                    // The request URL is split at its last slash. For a URL ending
                    // ".../box/BoxBusiness.aspx", Url gets everything up to "/box" and Page gets
                    // "BoxBusiness.aspx". A query string would stay attached to Page.
                    string strPath = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    // The length argument equals the number of characters after the slash, so this
                    // takes the rest of the string.
                    string strPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);

                    userSettingEntity.Url = strPath;
                    userSettingEntity.Page = strPage;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the post.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumn.ShowCount;

                    IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonEntity in jsonColumn.JsonColumnEntities)
                    {
                        GridColumnEntity grudEnt = new GridColumnEntity();
                        //1未设置默认列
                        if (jsonEntity.col6 != -1)
                        {
                            grudEnt.Name = jsonEntity.col2;
                            grudEnt.VisibleState = jsonEntity.col6;
                        }
                        else
                        {
                            //2初始化默认列
                            switch (jsonEntity.col3.Trim())
                            {
                                case "编码":
                                    grudEnt.Name = "CODENAME";
                                    break;
                                case "公司简称":
                                    grudEnt.Name = "NAME";
                                    break;
                                case "公司全称":
                                    grudEnt.Name = "FULLNAME";
                                    break;
                                case "联系电话":
                                    grudEnt.Name = "OFFICEPHONE";
                                    break;
                                case "传真":
                                    grudEnt.Name = "FAX";
                                    break;
                            }

                            grudEnt.VisibleState = 0;
                        }
                        // Description, index and width are copied from the post on both branches.
                        grudEnt.Description = jsonEntity.col3;
                        grudEnt.Index = jsonEntity.col4;
                        grudEnt.Width = jsonEntity.col5;
                        gridColumnEntities.Add(grudEnt);
                    }
                    gridEntity.Columns = gridColumnEntities;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int i = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is written into the page as plain text.
                    dvSaveState.InnerHtml = i.ToString();
                }
            }
        }

        /// <summary>
        /// 解析传入的Json
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity post = new JsonColumnGroupEntity();
            try
            {
                // The cast throws if the deserialized object is not a JsonColumnGroupEntity, and
                // the exception reaches SaveColumnSetting.
                post = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return post;
        }
        /// <summary>
        /// 新增数据
        /// </summary>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // GetSettingXml reads this document by position, not by element name. The root's child
            // order must stay gid, userid, create-time, columns, group-by, page. Each column's
            // children must stay name, description, index, width, visible.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement node = xmlDoc.CreateElement("user-settings");

            XmlElement gidNode = xmlDoc.CreateElement("gid");
            gidNode.InnerText = gridEntity.GID;

            node.AppendChild(gidNode);

            XmlElement useridNode = xmlDoc.CreateElement("userid");
            useridNode.InnerText = gridEntity.UserID;

            node.AppendChild(useridNode);

            XmlElement createNode = xmlDoc.CreateElement("create-time");
            // The time is written with the current culture's format. GetSettingXml reads it back
            // with DateTime.Parse under the same culture rules.
            createNode.InnerText = gridEntity.CreateTime.ToString();

            node.AppendChild(createNode);

            XmlElement columnsNode = xmlDoc.CreateElement("columns");

            XmlElement columnNode;
            XmlElement nameNode;
            XmlElement descriptionNode;
            XmlElement indexNode;
            XmlElement widthNode;
            XmlElement visibleNode;

            // Each column becomes one column element, in list order. Stored order is therefore
            // list order, not the Index value.
            foreach (GridColumnEntity grudCol in gridEntity.Columns)
            {
                columnNode = xmlDoc.CreateElement("column");

                nameNode = xmlDoc.CreateElement("name");
                nameNode.InnerText = grudCol.Name;
                columnNode.AppendChild(nameNode);

                descriptionNode = xmlDoc.CreateElement("description");
                descriptionNode.InnerText = grudCol.Description;
                columnNode.AppendChild(descriptionNode);

                indexNode = xmlDoc.CreateElement("index");
                indexNode.InnerText = grudCol.Index.ToString();
                columnNode.AppendChild(indexNode);

                widthNode = xmlDoc.CreateElement("width");
                widthNode.InnerText = grudCol.Width.ToString();
                columnNode.AppendChild(widthNode);

                visibleNode = xmlDoc.CreateElement("visible");
                visibleNode.InnerText = grudCol.VisibleState.ToString();
                columnNode.AppendChild(visibleNode);

                columnsNode.AppendChild(columnNode);
            }

            node.AppendChild(columnsNode);

            XmlElement groupByNode = xmlDoc.CreateElement("group-by");
            groupByNode.InnerText = gridEntity.GroupBy;
            node.AppendChild(groupByNode);

            XmlElement pageNode = xmlDoc.CreateElement("page");

            XmlElement pageDefaultNode = xmlDoc.CreateElement("page-default");
            // Inside page, the default size must come before the current size, because
            // GetSettingXml reads them as its first and second child.
            pageDefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pageDefaultNode);

            XmlElement pagePreNode = xmlDoc.CreateElement("page-pre");
            pagePreNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pagePreNode);

            node.AppendChild(pageNode);

            // The root is attached last, after all of its children have been built.
            xmlDoc.AppendChild(node);
            return xmlDoc;
        }
        /// <summary>
        /// 取得个人设置Xml
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                // ChildNodes[0] is taken to be the root element. A declaration or any other node
                // before the root would shift every index below.
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                // ChildNodes[3] must be the columns element. Its child count decides how many
                // column entries are read.
                int count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Int32.Parse throws on empty or non-numeric text. Any parse failure ends the
                    // save for this request.
                    columnEntity.Index = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Column entries with only four children are accepted; VisibleState is then
                    // left unassigned.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                        columnEntity.VisibleState = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(columnEntity);
                }

                gridEntity.Columns = columns;

                // Group-by is read from position 4, and the page element from position 5, holding
                // the default size and then the current size.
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
    }
}

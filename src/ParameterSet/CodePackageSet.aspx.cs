/*
 * Saves each user's column layout for a grid of package codes, and deletes rows from code_package
 * by GID. Page_Load needs a session user, then looks at two hidden fields: each one that holds a
 * JSON payload is passed to SaveColumnSetting and then cleared. SaveColumnSetting either merges
 * the posted widths, indexes and visibility into the user's stored XML (read back by
 * GetSettingXml) or builds a new column list. Both branches write XML through SaveUserSetting.
 * GetSettingXml reads elements by position, so the element order SaveUserSetting writes must not
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Xml;

using CalbeRo.Models;
using CalbeRo.EntityDA;
using JsonHelper;

namespace CalbeRo.ParameterSet
{
    public partial class CodePackageSet : System.Web.UI.Page
    {
        #region --全局变量

        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        public string strUserID;
        /// <summary>
        /// Lookup key for the user's stored setting. It is also passed to int.Parse when a new
        /// record is created, so it must stay a numeric string.
        /// </summary>
        string strType = "38";
        string strColumnVal;

        public enum SqlName : int
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4,
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            #region --初始的权限区域
            // Postback event handlers such as btDel_Click run after Page_Load, so strUserID is
            // always set before they use it.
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

            if (!IsPostBack)
            {

            }
            // Both hidden fields can arrive in one request. Each is saved in turn, hid_setting
            // first, so the second save finds the record the first one may have created and takes
            // the update branch.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // The hidden input posts its value back on every submit. Clearing it stops the
                // same layout from being saved again on the next unrelated postback.
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // Single quotes in the GID are doubled so the value stays inside the SQL string
                // literal.
                bool b = T_ALL_DA.GetExecuteSqlCommand("delete from code_package where GID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                // Success writes nothing to the page. Failure writes an alert script that also
                // navigates the browser back one step.
                if (b)
                {
                }
                else
                {
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
            }
        }
        #region --保存列表列表设置
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Parse errors from GetPostEntity are rethrown, so a malformed payload ends the
            // request before any database work.
            JsonColumnGroupEntity columnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> gridColumns = new List<JsonColumnEntity>();
            UserSettingDA userSettingDa = new UserSettingDA();
            UserSettingEntity uEntity = userSettingDa.GetUserSettingByUserIDType(strUserID, strType);
            // The branch relies on the returned entity having a null GID when the user has no
            // saved setting for this type.
            if (uEntity.GID != null)
            {
                //save
                uEntity.ModifiedUser = strUserID;
                GridEntity entity = null;
                IList<GridColumnEntity> aList = new List<GridColumnEntity>();
                // The stored XML supplies GID, UserID, CreateTime, GroupBy and the existing
                // columns. Only the page count and the matched columns are overwritten below.
                entity = GetSettingXml(uEntity.Xml);
                entity.PagePreCount = columnGroupEntity.ShowCount;
                // Each posted column is matched to a stored column by description (col3), and the
                // first match wins. For example, posted {col3:"X", col4:2, col5:120, col6:-1}
                // gives stored column X Index 2 and Width 120 and keeps its visibility. Posted
                // columns with no match are ignored, and stored columns that were not posted keep
                // their values.
                foreach (JsonColumnEntity value in columnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumn in entity.Columns)
                    {
                        if (gridColumn.Description.Equals(value.col3))
                        {
                            gridColumn.Description = value.col3;
                            gridColumn.Width = value.col5;
                            gridColumn.Index = value.col4;
                            // A col6 of -1 means "leave visibility unchanged".
                            if (value.col6 != -1)
                                gridColumn.VisibleState = value.col6;
                            break;
                        }
                    }
                }
                // Serializing back through SaveUserSetting keeps the positional layout that
                // GetSettingXml expects on the next load.
                uEntity.Xml = SaveUserSetting(entity).OuterXml;
                int intUpdate = userSettingDa.UpdateUserSetting(uEntity);
            }
            else
            {                
                // A record is inserted only when the payload parsed to an entity.
                if (columnGroupEntity != null)
                {
                    uEntity = new UserSettingEntity();
                    uEntity.GID = Guid.NewGuid().ToString();
                    uEntity.Name = "CodePackageSetGridSetting";
                    uEntity.Description = "包装类型Grid设置";
                    uEntity.UserID = strUserID;
                    uEntity.Type = int.Parse(strType);                    
                    string currentURL = Request.Url.ToString();
                    string serverURL = currentURL.Substring(0, currentURL.LastIndexOf("/"));
                    string pageName = currentURL.Substring(currentURL.LastIndexOf("/") + 1, currentURL.Length - currentURL.LastIndexOf("/") - 1);
                    uEntity.Url = serverURL;
                    uEntity.Page = pageName;
                    uEntity.CreateUser = strUserID;

                    GridEntity entity = new GridEntity();
                    entity.GID = uEntity.GID;
                    entity.UserID = strUserID;
                    entity.GroupBy = "";
                    // New layouts always start with a default page size of 15, while the current
                    // size comes from the posted ShowCount.
                    entity.DefaultPrePageCount = 15;
                    entity.PagePreCount = columnGroupEntity.ShowCount;
                    IList<GridColumnEntity> aList = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity value in columnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumn = new GridColumnEntity();

                        // A col6 other than -1 supplies both the column name (col2) and its
                        // visibility.
                        if (value.col6 != -1)
                        {
                            gridColumn.Name = value.col2;
                            gridColumn.VisibleState = value.col6;
                        }
                        else
                        {
                            // Without a visibility flag, the name comes from one of three fixed
                            // descriptions. Any other description leaves Name unset, and
                            // visibility is forced to 0.
                            switch (value.col3.Trim())
                            {
                                case "英文名称":
                                    gridColumn.Name = "PKGS";
                                    break;
                                case "中文名称":
                                    gridColumn.Name = "CEXPLAIN";
                                    break;
                                case "EDI编码":
                                    gridColumn.Name = "EDICODE";
                                    break;
                                default:
                                    break;
                            }
                            gridColumn.VisibleState = 0;
                        }
                        // Description, index and width are copied for every column, whichever
                        // branch set the name.
                        gridColumn.Description = value.col3;
                        gridColumn.Index = value.col4;
                        gridColumn.Width = value.col5;
                        aList.Add(gridColumn);
                    }

                    entity.Columns = aList;

                    uEntity.Xml = SaveUserSetting(entity).OuterXml;
                    int intInsert = userSettingDa.InsertUserSetting(uEntity);
                    // The insert result is written into dvSaveState so the client page can read
                    // it.
                    dvSaveState.InnerHtml = intInsert.ToString();
                }
            }
        }
        #endregion

        #region --列表设置转换方法
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // ToObject returns object. If the JSON maps to a different type, the cast throws
                // InvalidCastException, which the catch rethrows.
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
                return jsonColumnGroupEntity;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes user-settings with the children gid, userid, create-time, columns, group-by and
        /// page (page-default, page-pre), in that order. GetSettingXml reads them back by child
        /// index, so reordering or inserting elements breaks loading.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xd = new XmlDocument();
            XmlElement root = xd.CreateElement("user-settings");
            XmlElement gidEntity = xd.CreateElement("gid");
            gidEntity.InnerText = gridEntity.GID;
            root.AppendChild(gidEntity);

            XmlElement userID = xd.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            root.AppendChild(userID);

            XmlElement createTime = xd.CreateElement("create-time");
            // The time is written with the current culture's ToString, and GetSettingXml reads it
            // with DateTime.Parse, so both must run under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = xd.CreateElement("columns");
            // Each column is written with five children in the fixed order name, description,
            // index, width, visible, which matches the indexes 0–4 used when reading.
            foreach (GridColumnEntity map in gridEntity.Columns)
            {
                XmlElement column = xd.CreateElement("column");

                XmlElement ColumnName = xd.CreateElement("name"); ;
                ColumnName.InnerText = map.Name;
                column.AppendChild(ColumnName);

                XmlElement ColumnDescription = xd.CreateElement("description"); ;
                ColumnDescription.InnerText = map.Description;
                column.AppendChild(ColumnDescription);

                XmlElement ColumnIndex = xd.CreateElement("index"); ;
                ColumnIndex.InnerText = map.Index.ToString();
                column.AppendChild(ColumnIndex);

                XmlElement Width = xd.CreateElement("width"); ;
                Width.InnerText = map.Width.ToString();
                column.AppendChild(Width);

                XmlElement Visible = xd.CreateElement("visible"); ;
                Visible.InnerText = map.VisibleState.ToString();
                column.AppendChild(Visible);
                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupByColumn = xd.CreateElement("group-by");
            groupByColumn.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupByColumn);

            XmlElement p = xd.CreateElement("page"); ;
            XmlElement defaultPageCount = xd.CreateElement("page-default");
            defaultPageCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            p.AppendChild(defaultPageCount);
            XmlElement currentPageCount = xd.CreateElement("page-pre");
            currentPageCount.InnerText = gridEntity.PagePreCount.ToString();
            p.AppendChild(currentPageCount);
            root.AppendChild(p);

            xd.AppendChild(root);
            return xd;
        }
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver means external DTDs and entities in the stored XML are not
            // fetched.
            doc.XmlResolver = null;
            GridEntity entity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] is the root only because SaveUserSetting writes no XML declaration
                // or comment before it.
                entity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                entity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                entity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> GridColumns = new List<GridColumnEntity>();

                int c = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < c; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visible are read with int.Parse, so a non-numeric value
                    // throws FormatException, which is rethrown below.
                    gridColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    GridColumns.Add(gridColumn);
                }
                entity.Columns = GridColumns;

                entity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                // The page element holds page-default at position 0 and page-pre at position 1.
                entity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                entity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }        
        #endregion
    }
}

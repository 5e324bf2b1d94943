/*
 * Saves each signed-in user's grid column layout for this page as XML in a user-setting record.
 * Every request needs a USERID in session, or it is transferred to an error page. When the hidden
 * field hid_setting or hid_header posts back a JSON payload, Page_Load hands it to
 * SaveColumnSetting and then empties the field. SaveColumnSetting deserializes the payload and
 * looks up the user's setting of type 19. If one exists, it merges the posted widths, indexes and
 * visibility into the stored columns. If not, it builds a new grid definition. In both cases it
 * writes the result back as XML, and SaveUserSetting and GetSettingXml must agree on the fixed
 * element order.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Collections.Generic;

using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueSelect : System.Web.UI.Page
    {
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Holds the last non-empty hidden-field value read in Page_Load; it only carries that
        /// value into SaveColumnSetting.
        /// </summary>
        private string strColumnVal;

        /// <summary>
        /// Set from the session at the start of each request and used as owner, creator and
        /// modifier of saved settings.
        /// </summary>
        public string strUserID;

        /// <summary>
        /// Key for the setting lookup; the insert path stores the number 19, which must match this
        /// so the new row is found on later saves.
        /// </summary>
        private string strType = "19";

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
            // Without a session user nothing can be saved; the return keeps the rest of the method
            // from running with strUserID unset.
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

            // Both fields are checked on every load, so one postback that fills both triggers two
            // saves, the header one second. Clearing each field stops the re-rendered page from
            // posting the same payload again.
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

        private void SaveColumnSetting(string tempColumnVal)
        {

            // A payload that fails to deserialize throws out of GetPostEntity, and nothing is
            // saved.
            JsonColumnGroupEntity objPostEntity = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();

            UserSettingDA UserSettingDA = new UserSettingDA();
            // The code reads GID without a null check, so it relies on an entity coming back even
            // when no row exists; a null GID means the user has no saved layout yet.
            UserSettingEntity userSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                // Rebuilds the column list from the stored XML; malformed XML throws from
                // GetSettingXml.
                gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                // The posted page size replaces the stored one; DefaultPrePageCount keeps its
                // stored value.
                gridEntity.PagePreCount = objPostEntity.ShowCount;
                foreach (JsonColumnEntity jce in objPostEntity.JsonColumnEntities)
                {
                    // Posted columns are matched to stored ones by description (col3). Posted
                    // columns with no match are ignored, and stored columns that were not posted
                    // keep their old values.
                    foreach (GridColumnEntity gce in gridEntity.Columns)
                    {
                        if (gce.Description.Equals(jce.col3))
                        {
                            gce.Description = jce.col3; //显示名称更新
                            gce.Width = jce.col5; //宽度更新
                            gce.Index = jce.col4; //索引更新
                            if (jce.col6 != -1) // -1 表示为标题的列
                            {
                                gce.VisibleState = jce.col6; //是否显示列更新          
                            }


                            // Only the first stored column with that description is updated.
                            break;
                        }
                    }
                }

                // The merged grid is written over the record's XML; the update's return value is
                // not used.
                userSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                int i = UserSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // Builds a fresh layout with one stored column per posted column, in posted order.
                if (objPostEntity != null)
                {


                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "SeaExportInfoBlissueSelectGridSetting";
                    userSettingEntity.Description = "提单签发申请Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 19;

                    // Splits the request URL at its last slash. For example, "a/b/Page.aspx?x=1"
                    // gives Url "a/b" and Page "Page.aspx?x=1", so any query string stays in Page.
                    string strUrl = Request.Url.ToString();
                    string strPageName = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);

                    userSettingEntity.Url = strPageName;
                    userSettingEntity.Page = strPage;

                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();

                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts default to 15 rows per page, while the active page size comes
                    // from the payload.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = objPostEntity.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity jce in objPostEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // A column with col6 other than -1 takes its name from col2 and its
                        // visibility from col6. A title column (-1) is named by its trimmed header
                        // text through the switch and stored with VisibleState 0. Header text not
                        // listed there leaves Name unset.
                        if (jce.col6 != -1)
                        {
                            gridColumnEntity.Name = jce.col2;
                            gridColumnEntity.VisibleState = jce.col6;
                        }
                        else
                        {
                            switch (jce.col3.Trim())
                            {
                                case "放单方式":
                                    gridColumnEntity.Name = "BLSTATUS";
                                    break;

                                case "主提单号":
                                    gridColumnEntity.Name = "MBLNO";
                                    break;

                                case "船名":
                                    gridColumnEntity.Name = "VESSEL";
                                    break;

                                case "航次":
                                    gridColumnEntity.Name = "VOYNO";
                                    break;

                                case "开船日期":
                                    gridColumnEntity.Name = "ETD";
                                    break;

                                case "放单人":
                                    gridColumnEntity.Name = "OPNAME";
                                    break;

                                case "放单日期":
                                    gridColumnEntity.Name = "OPTIME";
                                    break;

                                case "签单方式":
                                    gridColumnEntity.Name = "ISSUETYPE";
                                    break;

                                case "撤销":
                                    gridColumnEntity.Name = "DElFLAG";
                                    break;

                                case "快递公司":
                                    gridColumnEntity.Name = "EXPRESSCORP";
                                    break;
                                case "快递号":
                                    gridColumnEntity.Name = "EXPRESSNO";
                                    break;

                            }
                            gridColumnEntity.VisibleState = 0;
                        }

                        // Description, index and width are copied from the payload for every
                        // column, title or not.
                        gridColumnEntity.Description = jce.col3;
                        gridColumnEntity.Index = jce.col4;
                        gridColumnEntity.Width = jce.col5;

                        columns.Add(gridColumnEntity);

                    }

                    gridEntity.Columns = columns;

                    userSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;

                    // The insert's returned count is written into dvSaveState so the response
                    // carries the save result.
                    int i = UserSettingDA.InsertUserSetting(userSettingEntity);

                    dvSaveState.InnerHtml = i.ToString();
                }
            }
        }

        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // Replaced by the deserialized object; the cast throws InvalidCastException if the
            // JSON does not produce a JsonColumnGroupEntity.
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();

            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception Err)
            {
                throw Err;
            }
            return jsonColumnGroupEntity;
        }

        //创建xml
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds root user-settings with children in the order gid, userid, create-time,
            // columns, group-by and page. Each column holds name, description, index, width and
            // visible in that order. GetSettingXml reads purely by these positions, so reordering
            // or inserting elements here breaks reading.
            XmlDocument xmldoc = new XmlDocument();
            XmlElement root = xmldoc.CreateElement("user-settings");

            XmlElement gid = xmldoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userID = xmldoc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            root.AppendChild(userID);

            XmlElement createTime = xmldoc.CreateElement("create-time");
            // Written with the current culture's default format, which DateTime.Parse in
            // GetSettingXml reads back under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = xmldoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumn in gridEntity.Columns)
            {
                XmlElement column = xmldoc.CreateElement("column");

                XmlElement cName = xmldoc.CreateElement("name");
                cName.InnerText = gridColumn.Name;
                column.AppendChild(cName);

                XmlElement cDesc = xmldoc.CreateElement("description");
                cDesc.InnerText = gridColumn.Description;
                column.AppendChild(cDesc);

                XmlElement cIndex = xmldoc.CreateElement("index");
                cIndex.InnerText = gridColumn.Index.ToString();
                column.AppendChild(cIndex);

                XmlElement cWidth = xmldoc.CreateElement("width");
                cWidth.InnerText = gridColumn.Width.ToString();
                column.AppendChild(cWidth);

                XmlElement cVisible = xmldoc.CreateElement("visible");
                cVisible.InnerText = gridColumn.VisibleState.ToString();
                column.AppendChild(cVisible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupby = xmldoc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            XmlElement page = xmldoc.CreateElement("page");

            XmlElement defaultPreCount = xmldoc.CreateElement("page-default");
            defaultPreCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultPreCount);
            XmlElement pagePreCount = xmldoc.CreateElement("page-pre");
            pagePreCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePreCount);

            root.AppendChild(page);
            // No XML declaration is added, so the root is the document's first child, as
            // GetSettingXml's ChildNodes[0] expects.
            xmldoc.AppendChild(root);
            return xmldoc;
        }

        //读取xml
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // stored text.
            doc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Every value below is read by child position, so whitespace-only nodes must not
                // sit between elements. A missing node throws NullReferenceException, and a
                // non-numeric or non-date value throws FormatException. Each of these reaches the
                // caller.
                doc.LoadXml(strXml);

                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                // Counts the children of the fourth root child, the columns element, producing one
                // GridColumnEntity for each.
                int count = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    columns.Add(gridColumn);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The sixth root child is the page element: its first child is the default page
                // size and its second the active one.
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception Err)
            {
                throw Err;
            }

            return gridEntity;
        }
    }
}

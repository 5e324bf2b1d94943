/*
 * Code-behind for the storage-area list page: it requires a logged-in user, saves the user's grid
 * column layout posted from the browser, and deletes storage-area rows that are not in use.
 * Page_Load sets strUserID from the session, and SaveColumnSetting then uses it for every settings
 * lookup and write, so that order matters. Posted JSON is parsed by GetPostEntity; an existing
 * setting's XML is read into a GridEntity by GetSettingXml, merged, and written back through
 * SaveUserSetting. GetSettingXml reads nodes by position, so it must stay in step with the element
 * order SaveUserSetting writes. btDel_Click deletes by GID unless the area's name appears in
 * wms_in or wms_out_detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

using CalbeRo.Models;
using CalbeRo;

using System.Xml;
using JsonHelper;
using System.Collections;

namespace CalbeRo.ParameterSet
{
    public class CodeWmsStorageAreaSetList : System.Web.UI.Page
    {
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        /// <summary>
        /// Used for single-value lookups through GetStrSQL and for the delete command in
        /// btDel_Click.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// strType is the settings type used to find this page's saved layout; the insert path
        /// writes the number 21, which matches it.
        /// </summary>
        private string strColumnVal, strType = "21";

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox tbAREANAME;
        protected HtmlGenericControl mygrid_container_log;
        /// <summary>
        /// hid_setting and hid_header both carry column-layout JSON from the client; hid_id carries
        /// the GID of the row to delete.
        /// </summary>
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlInputHidden hid_id;
        protected Button btDel;
        protected HtmlGenericControl dvSaveState;
      
        /// <summary>
        /// Filled only in Page_Load; SaveColumnSetting relies on it as the owner of the saved
        /// layout.
        /// </summary>
        public string strUserID; 
        public enum SqlName
        {
            NAME, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME
        }
   
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user the request goes to the error page, and the return keeps
                // the settings code from running with a null strUserID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            } 
            // Each hidden field is cleared after saving so the same JSON is not posted and saved
            // again on the next postback.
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

        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // Single quotes in the posted GID are doubled so the value stays inside the SQL
                // string literal.
                string strs=T_ALL_DA.GetStrSQL("AREANAME", "select [AREANAME] from wms_storage_area where GID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                // When no row matches, the name is empty, the usage checks are skipped, and the
                // delete below runs against a GID that matches nothing.
                if (strs.Trim() != "")
                {
                    string areaName = strs.Trim().Replace("'", "''");
                    // Any inbound record using this area name blocks the delete with a startup
                    // alert and an early return.
                    strs = T_ALL_DA.GetStrSQL("AREANAME", "select AREANAME from wms_in where AREANAME='" + areaName + "'");
                    if (strs.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('库位名称已经启用，因此不允许删除！');</script>");   
                        return;
                    }
                    // Outbound detail rows are checked the same way; both checks register under
                    // the key "key5", so at most one alert script is emitted per request.
                    strs = T_ALL_DA.GetStrSQL("AREANAME", "select AREANAME from wms_out_detail where AREANAME='" + areaName + "'");
                    if (strs.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('库位名称已经启用，因此不允许删除！');</script>");   
                        return;
                    }
                }
                // GetExecuteSqlCommand reports success as a Boolean; on false the page writes a
                // script that alerts and sends the browser back.
                Boolean tempResult = T_ALL_DA.GetExecuteSqlCommand("delete from wms_storage_area where GID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                if (!tempResult)
                {
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
            }
        } 

        #region 保存grid列显示状况、顺序

        /// <summary>
        /// Either merges the posted layout into the user's stored setting or creates a new setting
        /// when none exists for this user and type.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jcGroupEntity = GetPostEntity(tempColumnVal);
           
            UserSettingDA userDA = new UserSettingDA();
            UserSettingEntity entity = userDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity;
            List<GridColumnEntity> gridColumns;
            // A non-null GID means the lookup found a stored record, so its XML is updated rather
            // than a new row inserted.
            if (entity.GID != null)
            {
                entity.ModifiedUser = strUserID;
                gridEntity = null;
                gridColumns = new List<GridColumnEntity>();

                gridEntity = GetSettingXml(entity.Xml);
                // The page size always comes from the post, while the default page size stays as
                // stored.
                gridEntity.PagePreCount = jcGroupEntity.ShowCount;

                // Posted columns are matched to stored ones by header text (col3); posted columns
                // with no match are ignored and stored columns that are not posted keep their
                // values. Example: col3 matching a stored header, col4 2, col5 120, col6 -1 sets
                // Index 2 and Width 120 and leaves visibility unchanged.
                foreach (JsonColumnEntity item in jcGroupEntity.JsonColumnEntities)
                {
                    foreach (var g in gridEntity.Columns)
                    {
                        if (g.Description.Equals(item.col3))
                        {
                            g.Description = item.col3;
                            g.Width = item.col5;
                            g.Index = item.col4;
                            if (item.col6 != -1)
                            {
                                g.VisibleState = item.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged GridEntity is serialized again, so the stored XML always has the
                // layout SaveUserSetting writes.
                entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int isS = userDA.UpdateUserSetting(entity);
            }
            else
            {
                // A new setting is created only when the posted JSON produced an object.
                if (jcGroupEntity != null)
                {
                    entity = new UserSettingEntity();
                    entity.GID = System.Guid.NewGuid().ToString();
                    entity.Name = "CodeFeeSetListGridSetting";
                    entity.Description = "库位代码Grid设置";
                    entity.UserID = strUserID;

                    entity.Type = 21;
                    string url = Request.Url.ToString();
                    string path = url.Substring(0, url.LastIndexOf("/"));
                    string filename = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    entity.Url = path;
                    entity.Page = filename;
                    entity.CreateUser = strUserID;

                    gridEntity = new GridEntity();
                    gridEntity.GID = entity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New settings always start with a default page size of 15.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jcGroupEntity.ShowCount;

                    gridColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in jcGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumn = new GridColumnEntity();
                        // When col6 carries a visibility value, the name comes from col2;
                        // otherwise the name is looked up from the header text in col3 and the
                        // column starts with VisibleState 0.
                        if (item.col6 != -1)
                        {
                            gridColumn.Name = item.col2;
                            gridColumn.VisibleState = item.col6;
                        }
                        else
                        {
                            // A header text not listed here leaves Name unassigned, and the column
                            // is still added.
                            switch (item.col3.Trim())
                            {
                                case "库位代码":
                                    gridColumn.Name = "FEECODE";
                                    break;
                                case "库位名称":
                                    gridColumn.Name = "NAME";
                                    break;
                                case "默认币别":
                                    gridColumn.Name = "DEFAULTCURR";
                                    break;
                                case "是否海运":
                                    gridColumn.Name = "ISSEA";
                                    break;
                                case "是否空运":
                                    gridColumn.Name = "ISAIR";
                                    break;
                                case "默认计费标准":
                                    gridColumn.Name = "DEFAULTUNIT";
                                    break;
                                case "默认收费客户类型":
                                    gridColumn.Name = "DEFAULTDEBIT";
                                    break;
                                case "默认付费客户类型":
                                    gridColumn.Name = "DEFAULTCREDIT";
                                    break;
                                case "创建人":
                                    gridColumn.Name = "CREATEUSER";
                                    break;
                                case "创建时间":
                                    gridColumn.Name = "CREATETIME";
                                    break;
                            }
                            gridColumn.VisibleState = 0;
                        }
                        gridColumn.Description = item.col3;
                        gridColumn.Index = item.col4;
                        gridColumn.Width = item.col5;
                        gridColumns.Add(gridColumn);
                    }
                    gridEntity.Columns = gridColumns;

                    entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int isS = userDA.InsertUserSetting(entity);
                    // The insert result is written into dvSaveState so the client can read it.
                    dvSaveState.InnerHtml = isS.ToString();
                }
            }

        }

        /// <summary>
        /// Deserializes the posted JSON with JSON.Instance; any parse exception is rethrown and so
        /// propagates out of Page_Load.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
           
            JsonColumnGroupEntity mjc = new JsonColumnGroupEntity();
            try
            {
                mjc = JSON.Instance.ToObject<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }
            return mjc;
        }

        /// <summary>
        /// Builds the user-settings document in a fixed child order: gid, userid, create-time,
        /// columns, group-by, page. GetSettingXml reads these by position, so reordering or
        /// inserting elements here breaks reading.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlElement = xmlDoc.CreateElement("user-settings");

            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            xmlElement.AppendChild(gidElement);

            XmlElement userElement = xmlDoc.CreateElement("userid");
            userElement.InnerText = gridEntity.UserID;
            xmlElement.AppendChild(userElement);

            XmlElement timeElement = xmlDoc.CreateElement("create-time");
            // Written with ToString and read back with DateTime.Parse, both of which use the
            // current culture.
            timeElement.InnerText = gridEntity.CreateTime.ToString();
            xmlElement.AppendChild(timeElement);

            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            foreach (var c in gridEntity.Columns)
            {
                // Each column gets exactly five children (name, description, index, width,
                // visible), matching the positions 0 to 4 that GetSettingXml reads.
                XmlElement colElement = xmlDoc.CreateElement("column");

                XmlElement nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = c.Name;
                colElement.AppendChild(nameElement);

                XmlElement descElement = xmlDoc.CreateElement("description");
                descElement.InnerText = c.Description;
                colElement.AppendChild(descElement);

                XmlElement indexElement = xmlDoc.CreateElement("index");
                indexElement.InnerText = c.Index.ToString();
                colElement.AppendChild(indexElement);

                XmlElement widthElement = xmlDoc.CreateElement("width");
                widthElement.InnerText = c.Width.ToString();
                colElement.AppendChild(widthElement);

                XmlElement visibleElement = xmlDoc.CreateElement("visible");
                visibleElement.InnerText = c.VisibleState.ToString();
                colElement.AppendChild(visibleElement);

                columnsElement.AppendChild(colElement);
            }
            xmlElement.AppendChild(columnsElement);

            XmlElement groupElement = xmlDoc.CreateElement("group-by");
            groupElement.InnerText = gridEntity.GroupBy;
            xmlElement.AppendChild(groupElement);

            // page-default comes first and page-pre second, as positions 0 and 1 under the page
            // node.
            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefault);
            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePre);
            xmlElement.AppendChild(pageElement);

            xmlDoc.AppendChild(xmlElement);
            return xmlDoc;
        }

        /// <summary>
        /// Rebuilds a GridEntity from XML made by SaveUserSetting by walking child nodes by index;
        /// a missing node or a non-numeric number raises an exception, which is rethrown.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument docXml = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // XML.
            docXml.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();

            try
            {
                docXml.LoadXml(strXml);
                gridEntity.GID = docXml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = docXml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(docXml.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();

                // Child 3 of the root is the columns node; each of its children is one column.
                int count = docXml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = docXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = docXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(docXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(docXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(docXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumns.Add(gridColumn);
                }
                gridEntity.Columns = gridColumns;

                // Children 4 and 5 of the root are group-by and page, with page holding the
                // default and current page sizes in that order.
                gridEntity.GroupBy = docXml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(docXml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(docXml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (System.Exception e)
            {
                throw e;
            }
            return gridEntity;
        }
        #endregion
    }
}

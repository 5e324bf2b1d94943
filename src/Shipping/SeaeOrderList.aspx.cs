/*
 * Serves a sea-export order list page. Each request requires a session user, loads that user's
 * visible and operate ranges into hidden fields, and disables the add, edit and delete images when
 * the operate range is "4". A column layout posted as JSON in hid_setting or hid_header is either
 * merged into the user's stored grid setting or used to create one, and that setting is kept as
 * XML through UserSettingDA. SaveUserSetting and GetSettingXml must agree on element order,
 * because reading is purely positional. btDel_Click deletes the order named in hid_id unless its
 * ORSTATUS is "0" or "1", and it reports problems through script alerts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public class SeaeOrderList : PageBase
    {
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlORSTATUS;
        protected TextBox tbETD;
        protected TextBox tbETD2;
        protected HtmlSelect ddlCUSTOMERNAME;
        protected HtmlSelect ddlVESSEL;
        protected HtmlSelect ddlVOYNO;
        protected HtmlImage imgAdd;
        protected HtmlImage imgEdit;
        protected HtmlImage imgDel;
        protected HtmlImage imgFresh;
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlInputHidden hid_id;
        protected Button btDel;
        protected HtmlGenericControl dvSaveState;
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        protected HtmlInputHidden hdRange;
        protected HtmlInputHidden hd_ddlORSTATUS;
        protected HtmlInputHidden hd_comboCUSTOMERNAME;
        protected HtmlInputHidden hd_comboVESSEL;
        protected HtmlInputHidden hd_comboVOYNO;

        /// <summary>
        /// Data-access helpers are created with each page instance, which ASP.NET builds anew for
        /// every request, so nothing is shared between requests.
        /// </summary>
        CrmSeaeorderDA CrmSeaeorderDA = new CrmSeaeorderDA();
        RangeDA RangeDA = new RangeDA();
        public string strUserID;//用户ID
        /// <summary>
        /// Type key passed with the user ID to GetUserSettingByUserIDType to find this user's saved
        /// grid layout.
        /// </summary>
        string strType = "13";
        /// <summary>
        /// Holds the most recent non-empty JSON column payload taken from a hidden field in
        /// Page_Load.
        /// </summary>
        string strColumnVal;
        protected void Page_Load(object sender, EventArgs e)
        {

            // Every range lookup and saved setting is keyed by the user ID, so without a session
            // user the request is transferred to the error page and nothing below runs.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //可见范围
            this.hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaeOrderList");
            //操作范围
            this.hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaeOrderList");

            //可见性
            this.hdRange.Value = "";

            //可见性
            this.hdRange.Value = "";

            // Ranges are reloaded on every request, postbacks included. An operate range of
            // exactly "4" after trimming disables the add, edit and delete images, and any other
            // value leaves them enabled.
            if (this.hdRangeO.Value.Trim().Equals("4"))
            {
                //无权限
                imgAdd.Disabled = true;
                imgEdit.Disabled = true;
                imgDel.Disabled = true;
            }

            if (!this.IsPostBack)
            {
                strUserID = strUserID.Trim();
            }

            // Both hidden inputs carry the same JSON shape and go through the same save, with the
            // header one saved second. Each is cleared afterwards so that it renders back empty
            // and a later postback does not save the same layout again.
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
            // Gives the status filter a default of "9" on first render and whenever the client
            // posts it empty; a non-empty posted value is kept.
            if (hd_ddlORSTATUS.Value.Trim() == "")
            {
                hd_ddlORSTATUS.Value = "9";
            }
        }

        /// <summary>
        /// Merges a posted column layout into the user's stored grid setting, or creates the
        /// setting if none exists. A non-null GID on the looked-up setting marks an existing row,
        /// which is updated in place; otherwise a new GUID-keyed row is inserted. Only the insert
        /// path reports its result into dvSaveState.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity postEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> _JsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity m_UserSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity;
            IList<GridColumnEntity> GridColumnEntityList;
            if (m_UserSetting.GID != null)
            {
                m_UserSetting.ModifiedUser = strUserID;
                gridEntity = null;
                GridColumnEntityList = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(m_UserSetting.Xml);
                gridEntity.PagePreCount = postEntity.ShowCount;
                // Each posted column is matched to a stored column by exact description (col3),
                // and the first match gets width col5, index col4 and, unless col6 is -1,
                // visibility col6. Posted columns with no match are dropped, and stored columns
                // that were not posted keep their values.
                foreach (JsonColumnEntity pModel in postEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridModel in gridEntity.Columns)
                    {
                        if (gridModel.Description.Equals(pModel.col3))
                        {
                            gridModel.Description = pModel.col3;
                            gridModel.Width = pModel.col5;
                            gridModel.Index = pModel.col4;
                            if (pModel.col6 != -1)
                            {
                                gridModel.VisibleState = pModel.col6;
                            }
                            break;
                        }
                    }
                }
                // Re-serialises the whole merged grid, including the posted page size, and
                // overwrites the stored XML; the update result is not shown to the page.
                m_UserSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int resVal = userSettingDA.UpdateUserSetting(m_UserSetting);
            }
            else
            {
                // A null payload skips creation, so with no stored setting nothing is saved.
                if (postEntity != null)
                {
                    /**首先插入个人设置表**/
                    m_UserSetting = new UserSettingEntity();
                    m_UserSetting.GID = Guid.NewGuid().ToString();
                    m_UserSetting.Name = "SeaeOrderlistGridSetting";
                    m_UserSetting.Description = "销售订舱Grid设置";
                    m_UserSetting.UserID = strUserID;
                    m_UserSetting.Type = 1;//列表Grid设置
                    // Splits the request URL at its last slash, taking everything after it as the
                    // page name: for a/b/SeaeOrderList.aspx, Url becomes a/b and Page becomes
                    // SeaeOrderList.aspx.
                    string url = Request.Url.ToString();
                    string pageUrl = url.Substring(0, url.LastIndexOf("/"));
                    string pageName = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    m_UserSetting.Url = pageUrl;
                    m_UserSetting.Page = pageName;
                    m_UserSetting.CreateUser = strUserID;
                    gridEntity = new GridEntity();
                    gridEntity.GID = m_UserSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New grids start with a default page size of 15 and use the posted ShowCount
                    // as the current page size.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = postEntity.ShowCount;
                    GridColumnEntityList = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity pModel in postEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridModel = new GridColumnEntity();
                        // A col6 other than -1 means the client sent the column name (col2) and
                        // its visibility directly. With -1, the name is derived from the display
                        // description through the switch below and the column starts with
                        // visibility 0. A description not listed in the switch leaves Name unset.
                        if (pModel.col6 != -1)
                        {
                            gridModel.Name = pModel.col2;
                            gridModel.VisibleState = pModel.col6;
                        }
                        else
                        {
                            switch (pModel.col3.Trim())
                            {
                                case "订舱状态":
                                    gridModel.Name = "ORSTATUS";
                                    break;
                                case "委托单位":
                                    gridModel.Name = "CUSTOMERNAME";
                                    break;
                                case "揽货人":
                                    gridModel.Name = "SALE";
                                    break;
                                case "操作":
                                    gridModel.Name = "OP";
                                    break;
                                case "单证":
                                    gridModel.Name = "DOC";
                                    break;
                                case "开船日期":
                                    gridModel.Name = "ETD";
                                    break;
                                case "集装箱":
                                    gridModel.Name = "CNTRTOTAL";
                                    break;
                                case "船公司":
                                    gridModel.Name = "CARRIER";
                                    break;
                                case "订舱代理":
                                    gridModel.Name = "FORWARDER";
                                    break;
                                case "录入人":
                                    gridModel.Name = "INPUTBY";
                                    break;
                                case "录入日期":
                                    gridModel.Name = "BSDATE";
                                    break;
                            }
                            gridModel.VisibleState = 0;
                        }
                        // Description, index and width are copied the same way in both cases, so
                        // each stored column keeps the position the client gave it in col4.
                        gridModel.Description = pModel.col3;
                        gridModel.Index = pModel.col4;
                        gridModel.Width = pModel.col5;
                        GridColumnEntityList.Add(gridModel);
                    }
                    gridEntity.Columns = GridColumnEntityList;
                    // The value returned by InsertUserSetting is written as text into dvSaveState.
                    m_UserSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int resVal = userSettingDA.InsertUserSetting(m_UserSetting);
                    this.dvSaveState.InnerHtml = resVal.ToString();
                }
            }
        }
        /// <summary>
        /// Deserialises the posted JSON with JsonHelper and casts the result to
        /// JsonColumnGroupEntity. If the returned object is of another type, the cast throws
        /// InvalidCastException; that error and any parse error propagate, so a malformed
        /// hidden-field value fails the request.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity groupEntity = new JsonColumnGroupEntity();
            try
            {
                groupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return groupEntity;
        }
        /// <summary>
        /// Builds the setting XML in a fixed order: a user-settings root holding gid, userid,
        /// create-time, columns, group-by and then page. Each column holds name, description,
        /// index, width and visible, and page holds page-default and page-pre. GetSettingXml reads
        /// these children by position, so inserting or reordering elements here breaks the reading
        /// of existing rows.
        /// </summary>
        private System.Xml.XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            //create root
            System.Xml.XmlElement root = doc.CreateElement("user-settings");

            //gid
            System.Xml.XmlElement createTime = doc.CreateElement("gid");
            createTime.InnerText = gridEntity.GID;
            root.AppendChild(createTime);

            //userid
            System.Xml.XmlElement settings = doc.CreateElement("userid");
            settings.InnerText = gridEntity.UserID;
            root.AppendChild(settings);

            //create-time
            System.Xml.XmlElement createDateTime = doc.CreateElement("create-time");
            // Written in DateTime.ToString's current-culture format, which GetSettingXml parses
            // back with DateTime.Parse.
            createDateTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createDateTime);

            //columns
            System.Xml.XmlElement Settings = doc.CreateElement("columns");
            // Columns are written in list order, not sorted by their Index values.
            foreach (GridColumnEntity p in gridEntity.Columns)
            {
                System.Xml.XmlElement gridSetting = doc.CreateElement("column");

                //name
                System.Xml.XmlElement name = doc.CreateElement("name");
                name.InnerText = p.Name;
                gridSetting.AppendChild(name);

                //description
                System.Xml.XmlElement description = doc.CreateElement("description");
                description.InnerText = p.Description;
                gridSetting.AppendChild(description);

                //index
                System.Xml.XmlElement index = doc.CreateElement("index");
                index.InnerText = p.Index.ToString();
                gridSetting.AppendChild(index);

                //width
                System.Xml.XmlElement with = doc.CreateElement("width");
                with.InnerText = p.Width.ToString();
                gridSetting.AppendChild(with);

                //visible
                System.Xml.XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = p.VisibleState.ToString();
                gridSetting.AppendChild(visible);

                Settings.AppendChild(gridSetting);
            }
            root.AppendChild(Settings);

            //group-by
            System.Xml.XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            //page
            System.Xml.XmlElement page = doc.CreateElement("page");
            System.Xml.XmlElement pmDefaultPre = doc.CreateElement("page-default");
            pmDefaultPre.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pmDefaultPre);
            System.Xml.XmlElement pmPre = doc.CreateElement("page-pre");
            pmPre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pmPre);
            root.AppendChild(page);

            doc.AppendChild(root);
            return doc;
        }
        /// <summary>
        /// Rebuilds a GridEntity from stored XML by child position alone. Root children 0 to 5 must
        /// be gid, userid, create-time, columns, group-by and page, and each column's children 0 to
        /// 3 must be name, description, index and width. A missing node or a non-numeric index,
        /// width or page size throws, and the exception reaches the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] must be the root element, so stored XML that begins with a
                // declaration or a comment would shift every index that follows.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                // For example, a stored grid with 11 column elements gives varNodesCount 11 and
                // eleven GridColumnEntity objects in stored order.
                int varNodesCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < varNodesCount; i++)
                {
                    GridColumnEntity entity = new GridColumnEntity();
                    entity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    entity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    entity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    entity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columns.Add(entity);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Both page sizes come from the page element's two children, page-default first
                // and then page-pre.
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// Deletes the order whose ID the client placed in hid_id, and does nothing when that ID is
        /// empty. The record is fetched first, and deletion is refused when its ORSTATUS is "0" or
        /// "1". A null dataset or an empty first table is reported as a deletion error. Each
        /// refusal writes an alert script that sends the browser back and returns before anything
        /// is deleted.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (this.hid_id.Value.Trim() != "")
            {
                DataSet ds = CrmSeaeorderDA.GetFieldAll(hid_id.Value.Trim());
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row of the first table is checked, with the status
                        // trimmed and compared as text.
                        if (ds.Tables[0].Rows[0]["ORSTATUS"].ToString().Trim().Equals("0")
                            || ds.Tables[0].Rows[0]["ORSTATUS"].ToString().Trim().Equals("1")
                            )
                        {
                            Response.Write("<script>alert('审核已提交或已通过，不允许删除！');history.back();</script>");
                            return;
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('删除出错！');history.back();</script>");
                        return;
                    }
                }
                else
                {
                    Response.Write("<script>alert('删除出错！');history.back();</script>");
                    return;
                }

                // An empty string from GetCrmSeaeorderDel counts as success, and nothing is
                // written. Any other text becomes the alert message, JavaScript-encoded so that
                // quotes or line breaks in it cannot end the script string early.
                string resultstr = CrmSeaeorderDA.GetCrmSeaeorderDel(hid_id.Value.Trim(), strUserID.Trim());
                if (resultstr == "")
                {
                }
                else
                {
                    Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(resultstr) + "');history.back();</script>");
                }
            }
        }
    }
}

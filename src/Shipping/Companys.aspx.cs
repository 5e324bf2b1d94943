/*
 * Saves each user's column layout for the company grid and deletes companies on request. Page_Load
 * requires a session user, then reads the two hidden fields that client script fills with JSON.
 * Each non-empty value goes to SaveColumnSetting. That method either merges the posted widths,
 * order and visibility into the user's stored XML layout, or builds a new layout and inserts it.
 * SaveUserSetting writes that XML and GetSettingXml reads it back by node position, so the two
 * must keep the same element order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper; 
using System.Xml;

namespace CalbeRo.Shipping
{
    public partial class Companys : System.Web.UI.Page
    {
        /// <summary>
        /// One data-access instance per page object, used by btDel_Click to delete companies.
        /// </summary>
        private CompanyDA CompanyDA = new CompanyDA();
        private string strColumnVal; 
        /// <summary>
        /// Set in Page_Load before any event handler runs, so btDel_Click and SaveColumnSetting can
        /// rely on it being non-null.
        /// </summary>
        public string strUserID;

        /// <summary>
        /// Type key passed to GetUserSettingByUserIDType to find this user's saved grid layout.
        /// </summary>
        private string strType = "12";
        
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
            // A missing session user ends the request on the error page; nothing below runs.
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


            // The two hidden fields are handled in turn, hid_setting first. If both are filled in
            // one postback, the layout is saved twice and the hid_header value is applied last.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // Clearing the field stops the same JSON from being saved again on the next
                // postback.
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
                // An empty string from GetCompanyDel means the delete went through and the page
                // simply returns. Any other text is shown to the user in an alert, and the browser
                // then goes back one page.
                string temp = CompanyDA.GetCompanyDel(hid_id.Value.Trim(), strUserID.Trim());
                if (temp == "")
                {
                    return;
                }
                Response.Write("<script>alert('" + temp + "');history.back();</script>");
            }
        }

        /// <summary>
        /// 保存Company列设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Posted JSON is parsed first; a parse failure surfaces as an exception from
            // GetPostEntity.
            JsonColumnGroupEntity tempColumnGroupEntity = new JsonColumnGroupEntity();
            tempColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> tempJsonColumns = new List<JsonColumnEntity>();

            UserSettingDA ColumnDA = new UserSettingDA();
            UserSettingEntity tempEntity = ColumnDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity tempGrid;
            IList<GridColumnEntity> tempColumn;
            // A non-null GID means a layout is already stored for this user and type, so it is
            // merged. Otherwise a new layout is built and inserted.
            if (tempEntity.GID != null)
            {
                tempEntity.ModifiedUser = strUserID;
                tempGrid = null;
                tempColumn = new List<GridColumnEntity>();

                //转为实体类
                tempGrid = GetSettingXml(tempEntity.Xml);
                tempGrid.PagePreCount = tempColumnGroupEntity.ShowCount;//当前显示个数

                // Posted columns are matched to stored columns by caption (col3), and a posted
                // caption with no stored match is ignored. On a match, col5 sets the width and
                // col4 the index.
                foreach (var item in tempColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (var item1 in tempGrid.Columns)
                    {
                        if (item1.Description.Equals(item.col3))
                        {
                            item1.Description = item.col3;
                            item1.Width = item.col5;
                            item1.Index = item.col4;

                            // A col6 of -1 keeps the stored visibility; any other value replaces
                            // it.
                            if (item.col6 != -1)
                            {
                                item1.VisibleState = item.col6;
                            }

                            break;
                        }
                    }
                }
                // The merged grid is written back as XML text on the same setting record.
                tempEntity.Xml = SaveUserSetting(tempGrid).OuterXml;
                int temp = ColumnDA.UpdateUserSetting(tempEntity);
            }
            else
            { 
                // Nothing is inserted when the posted JSON produced no entity.
                if (tempColumnGroupEntity != null)
                {
                    tempEntity = new UserSettingEntity();
                    tempEntity.GID = System.Guid.NewGuid().ToString();
                    tempEntity.Name = "CompanysGridSetting";
                    tempEntity.Description = "企业管理Grid设置";
                    tempEntity.UserID = strUserID;
                    // The new record is stored with Type 1.
                    tempEntity.Type = 1;

                    string tempUrl = Request.Url.ToString();
                    string tempUrl1 = tempUrl.Substring(0, tempUrl.LastIndexOf("/"));
                    string tempUrl2 = tempUrl.Substring(tempUrl.LastIndexOf("/") + 1, tempUrl.Length - tempUrl.LastIndexOf("/") - 1);
                    tempEntity.Url = tempUrl1;
                    tempEntity.Page = tempUrl2;
                    tempEntity.CreateUser = strUserID;

                    tempGrid = new GridEntity();
                    tempGrid.GID = tempEntity.GID;
                    tempGrid.UserID = strUserID;
                    tempGrid.GroupBy = "";
                    tempGrid.DefaultPrePageCount = 15;
                    tempGrid.PagePreCount = tempColumnGroupEntity.ShowCount;//设置显示个数

                    tempColumn = new List<GridColumnEntity>();
                    foreach (var item in tempColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity tempName = new GridColumnEntity();
                        // With a visibility value (col6 not -1), col2 is taken as the column name
                        // directly.
                        if (item.col6 != -1)//为显示状态列设置
                        {
                            tempName.Name = item.col2;
                            tempName.VisibleState = item.col6;
                        }
                        else
                        {
                            // Without a visibility value, the Chinese caption is mapped to a data
                            // column name and the column starts at VisibleState 0. A caption not
                            // listed here leaves Name unset.
                            switch (item.col3.Trim())
                            {
                                case "编码":
                                    tempName.Name = "CODENAME";
                                    break;
                                case "公司简称":
                                    tempName.Name = "NAME";
                                    break;
                                case "公司全称":
                                    tempName.Name = "FULLNAME";
                                    break;
                                case "联系电话":
                                    tempName.Name = "OFFICEPHONE";
                                    break;
                                case "传真":
                                    tempName.Name = "FAX";
                                    break;
                            }
                            tempName.VisibleState = 0;
                        }
                        tempName.Description = item.col3;
                        tempName.Index = item.col4;
                        tempName.Width = item.col5;
                        tempColumn.Add(tempName);
                    }

                    tempGrid.Columns = tempColumn;
                    tempEntity.Xml = SaveUserSetting(tempGrid).OuterXml;

                    int temp = ColumnDA.InsertUserSetting(tempEntity);

                    // The insert result is shown in the page so client script can read whether the
                    // save succeeded.
                    dvSaveState.InnerHtml = temp.ToString();
                }    
            }
        }

        #region 保存grid个性设置
        /// <summary>
        /// Converts the posted JSON into a JsonColumnGroupEntity; exceptions from parsing or the
        /// cast are rethrown to the caller.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity tempEntity = new JsonColumnGroupEntity();
            try
            {
                tempEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tempEntity;
        }

        /// <summary>
        /// Builds the layout XML with root children in this fixed order: gid, userid, create-time,
        /// columns, group-by and page. Each column holds name, description, index, width and
        /// visible. GetSettingXml reads these nodes by position, so reordering or inserting
        /// elements here would misread stored layouts.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("user-settings");

            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = xmlDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);


            XmlElement createTime = xmlDoc.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            //设置Columns   所有的Columns节点
            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement gridColumn = xmlDoc.CreateElement("column");

                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = item.Name;
                gridColumn.AppendChild(name);

                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = item.Description;
                gridColumn.AppendChild(description);

                XmlElement index = xmlDoc.CreateElement("index");
                index.InnerText = item.Index.ToString();
                gridColumn.AppendChild(index);

                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = item.Width.ToString();
                gridColumn.AppendChild(width);

                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                gridColumn.AppendChild(visible);

                columns.AppendChild(gridColumn);
            }
            root.AppendChild(columns);

            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = xmlDoc.CreateElement("page");

            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePrecount = xmlDoc.CreateElement("page-pre");
            pagePrecount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePrecount);

            root.AppendChild(page);

            xmlDoc.AppendChild(root);

            return xmlDoc;
        }

        /// <summary>
        /// Reads the XML made by SaveUserSetting by child position rather than by element name.
        /// ChildNodes[0] must be the root. Any missing node, or a number or date that won't parse,
        /// throws, and the exception is passed on to SaveColumnSetting.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity tempEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                //GID
                tempEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                //UserID
                tempEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                //create-time
                tempEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                //columns

                IList<GridColumnEntity> tempColumns = new List<GridColumnEntity>();
                // Each child of the fourth root node (columns) becomes one GridColumnEntity, read
                // in document order.
                int tempColumn = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < tempColumn; i++)
                {
                    GridColumnEntity tempEntity2 = new GridColumnEntity();
                    tempEntity2.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempEntity2.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempEntity2.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempEntity2.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempEntity2.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    tempColumns.Add(tempEntity2);
                }
                tempEntity.Columns = tempColumns;

                //group-by
                tempEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //page
                tempEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // The page node holds page-default then page-pre, read here as DefaultPrePageCount
                // and PagePreCount.
                tempEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return tempEntity;
        }
        #endregion 
    }
}

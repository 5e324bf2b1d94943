/*
 * Serves a user's saved grid layout as XML. Page_Load reads a handle from the query string and,
 * depending on it, stores a posted setting, a user ID or a setting ID in fields.
 * GetUserGridSetting uses the handle and those fields to load a stored record and parses its XML
 * by element position into a GridEntity. It then passes that entity to SaveUserSetting, which
 * builds the XML again, so both methods share one fixed element order.
 */
namespace CalbeRo.UserSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.SessionState;
    using System.Xml;

    using CalbeRo.EntityDA;
    using CalbeRo.Models;

    public class PageSettings : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// 用户设置ID
        /// </summary>
        private string strGID = null;
        /// <summary>
        /// 用户ID
        /// </summary>
        private string strUserID = null;
        /// <summary>
        /// 处理类型
        /// </summary>
        private string strHandle = null;
        /// <summary>
        /// 提交的设置
        /// </summary>
        private string strPostSetting = null;

        /// <summary>
        /// The handle is trimmed and lower-cased before matching, so "Save" or " UID " also match.
        /// Each branch calls ToString on its form or query item, so that item must be present.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString();
            }
            if (this.strHandle != null)
            {
                //保存
                if (this.strHandle.Trim().ToLower().Equals("save"))
                {
                    this.strPostSetting = Request.Form["hid_setting"].ToString();
                }
                //取得用户列表设置
                if (this.strHandle.Trim().ToLower().Equals("uid"))
                {
                    this.strUserID = Request.QueryString["uid"].ToString();
                }
                //取得用户设置ID
                if (this.strHandle.Trim().ToLower().Equals("gid"))
                {
                    this.strGID = Request.QueryString["gid"].ToString();
                }
            }
            // This check ignores the handle: a request with neither a gid nor a uid query item
            // gets "-2" written to the response, even when the handle is save.
            if (Request.QueryString["gid"] == null && Request.QueryString["uid"] == null)
            {
                Response.Write("-2");
            }
        }

        /// <summary>
        /// 保存用户列表个性设置，返回XML设置数据
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // GetUserGridSetting reads children by index, so this order is its contract: gid at 0,
            // userid at 1, create-time at 2, columns at 3, group-by at 4 and page at 5.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement rootXmlElement = xmlDoc.CreateElement("user-settings");
            //设置ID
            XmlElement gidXmlElement = xmlDoc.CreateElement("gid");
            gidXmlElement.InnerText = gridEntity.GID;
            rootXmlElement.AppendChild(gidXmlElement);
            //用户ID
            XmlElement userIDXmlElement = xmlDoc.CreateElement("userid");
            userIDXmlElement.InnerText = gridEntity.UserID;
            rootXmlElement.AppendChild(userIDXmlElement);
            //设置时间
            XmlElement createTimeXmlElement = xmlDoc.CreateElement("create-time");
            // CreateTime is written in the current culture's default format and read back with
            // DateTime.Parse, so the round trip needs a compatible culture at both steps.
            createTimeXmlElement.InnerText = gridEntity.CreateTime.ToString();
            rootXmlElement.AppendChild(createTimeXmlElement);
            //列表坐标
            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            // Columns are written as a flat run of name, description and index elements with no
            // wrapper per column. Two columns give six children, which the reader regroups in
            // threes.
            foreach(GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement gridColumnElementName = xmlDoc.CreateElement("name");
                gridColumnElementName.InnerText = gridColumnEntity.Name;
                columnsElement.AppendChild(gridColumnElementName);
                XmlElement gridColumnElementDescription = xmlDoc.CreateElement("description");
                gridColumnElementDescription.InnerText = gridColumnEntity.Description;
                columnsElement.AppendChild(gridColumnElementDescription);
                XmlElement gridColumnElementIndex = xmlDoc.CreateElement("index");
                gridColumnElementIndex.InnerText = gridColumnEntity.Index.ToString();
                columnsElement.AppendChild(gridColumnElementIndex);
            }
            rootXmlElement.AppendChild(columnsElement);
            //分组
            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            rootXmlElement.AppendChild(groupByElement);
            //当前页选择数
            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement pageDefaultElement = xmlDoc.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            XmlElement pagePreElement = xmlDoc.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pagePreElement);
            rootXmlElement.AppendChild(pageElement);
            xmlDoc.AppendChild(rootXmlElement);
            
            return xmlDoc;
        }

        /// <summary>
        /// 取得用户列表个性设置
        /// </summary>
        /// <returns></returns>
        private string GetUserGridSetting()
        {
            string result = "";
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = new UserSettingEntity();
            GridEntity gridEntity = new GridEntity();
            // Only the exact trimmed handles uid and gid select a lookup, with no lower-casing
            // here. Any other handle keeps the empty entity created above.
            if (this.strHandle.Trim().Equals("uid"))
            {
                userSettingEntity = userSettingDA.GetUserSettingByUserID(this.strUserID);
            }
            else if (this.strHandle.Trim().Equals("gid"))
            {
                userSettingEntity = userSettingDA.GetUserSettingByGID(this.strGID);
            }
            // When no record is found or its Xml is blank, parsing is skipped and the default
            // GridEntity is still serialized and returned.
            if (userSettingEntity != null)
            {
                if (!userSettingEntity.Xml.Trim().Equals(""))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    try
                    {
                        // Malformed XML, a missing child position or a non-numeric number is
                        // caught and rethrown, so the caller gets the exception instead of a
                        // result.
                        xmlDoc.LoadXml(userSettingEntity.Xml.Trim());
                        //GID
                        gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText;
                        //用户ID
                        gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText;
                        //设置时间
                        gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText);
                        //列坐标集合
                        IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                        // i steps by three while a full triple remains. With 7 children the loop
                        // runs for i = 0 and i = 3, building two columns, and the seventh child is
                        // ignored.
                        for (int iColumn = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, i = 0; i + 2 < iColumn; i += 3)
                        {
                            GridColumnEntity gridColumnEntity = new GridColumnEntity();
                            //列GID
                            gridColumnEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[0].ToString();
                            //列名
                            gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].InnerText;
                            //列描述
                            gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i + 1].InnerText;
                            //列坐标
                            gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i + 2].InnerText);
                            gridColumnList.Add(gridColumnEntity);
                        }
                        gridEntity.Columns = gridColumnList;
                        //每页可显示的记录数
                        gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText);
                        gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            result = SaveUserSetting(gridEntity).OuterXml;
            return result;
        }
    }
}

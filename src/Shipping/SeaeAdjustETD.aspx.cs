/*
 * Saves a user's grid column layout into a per-user setting record stored as XML; the browser
 * posts the layout as JSON in one of two hidden fields. Page_Load requires a session user, then
 * passes each non-empty hidden field to SaveColumnSetting and clears it. SaveColumnSetting
 * deserializes the JSON through GetPostEntity. If a record exists, it merges the JSON into the
 * columns that GetSettingXml parsed from the stored XML and updates the record; otherwise it
 * builds a new layout and inserts it. SaveUserSetting writes the XML that GetSettingXml reads back
 * by child position, so the element order in those two methods must match.
 */
namespace CalbeRo.Shipping {
    #region using

    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Script.Serialization;
    using CalbeRo.Models;
    using CalbeRo.EntityDA;
    using System.Xml;

    #endregion

    public partial class SeaeAdjustETD : System.Web.UI.Page 
    {
        /// <summary>
        /// Holds the JSON currently being saved; Page_Load sets it from whichever hidden field is
        /// processed last.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// Set from the session in Page_Load before any save; SaveColumnSetting uses it as the
        /// record owner, creator and modifier.
        /// </summary>
        public string strUserID;

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender">标识</param>
        /// <param name="e">事件</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user no setting is read or saved, because the method returns
                // before the hidden fields are handled.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }


            // The two hidden fields are handled independently, so one postback can save twice.
            // Clearing each field after saving stops the same JSON from being saved again on the
            // next postback, since hidden inputs keep their values.
            if (this.hid_setting.Value.Trim() != "")
            {
                this.strColumnVal = this.hid_setting.Value.Trim();
                this.SaveColumnSetting(this.strColumnVal);
                this.hid_setting.Value = "";
            }
            if (this.hid_header.Value.Trim() != "")
            {
                this.strColumnVal = this.hid_header.Value.Trim();
                this.SaveColumnSetting(this.strColumnVal);
                this.hid_header.Value = "";
            }

            this.hdSelect.Value = "0";
        }

        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jsonGroupEntity = this.GetPostEntity(tempColumnVal);//JSON 反序列化
            IList<JsonColumnEntity> columnEntityList = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            // The branch below expects a non-null entity back; a GID of null marks a user who has
            // no stored setting yet.
            UserSettingEntity  userSettingEntity = userSettingDA.GetUserSettingByUserID(this.strUserID);


            if (userSettingEntity.GID != null)
            {
                //Update
                userSettingEntity.ModifiedUser = this.strUserID;//设置修改人
                GridEntity gridEntity = null;
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                // The stored XML is parsed into a GridEntity, and its CreateTime, GroupBy and
                // default page count carry over unchanged into the rewritten XML.
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = jsonGroupEntity.ShowCount;

                //循环单行客户的值
                foreach (JsonColumnEntity jsonColumnEntity in jsonGroupEntity.JsonColumnEntities)
                {
                    //循环客户端的值
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Description is the match key, so only stored columns whose Description
                        // equals col3 are updated. JSON columns with no match are ignored, and
                        // break stops at the first match when descriptions repeat.
                        if (gridColumnEntity.Description.Equals(jsonColumnEntity.col3))
                        {
                            //中文描述
                            gridColumnEntity.Description = jsonColumnEntity.col3;
                            //宽度
                            gridColumnEntity.Width = jsonColumnEntity.col5;
                            //Index
                            gridColumnEntity.Index = jsonColumnEntity.col4;
                            //Visibel
                            if (jsonColumnEntity.col6 != -1)
                            {
                                // A col6 of -1 keeps the stored visibility. For example, a stored
                                // 1 with col6 -1 stays 1, and with col6 0 it becomes 0.
                                gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                            }

                            break;
                        }

                    }
                }
                //save to database 
                userSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                int k = userSettingDA.UpdateUserSetting(userSettingEntity);

            }
            else
            {
                #region "insert

                // A record is inserted only when the JSON deserialized to a non-null object.
                if (jsonGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "LogGridSetting";
                    userSettingEntity.Description = "系统日志Grid设置";
                    userSettingEntity.UserID = this.strUserID;
                    userSettingEntity.Type = 1;//all type;
                    string strfullpath = 
                        Request.Url.ToString();
                    // The URL is split at its last slash. For a URL ending in
                    // /Shipping/SeaeAdjustETD.aspx, Url gets everything before that slash, and
                    // Page gets "SeaeAdjustETD.aspx" plus any query string.
                    string strpath = strfullpath.Substring(0, strfullpath.LastIndexOf("/"));
                    // The length is the total length minus the slash position minus 1, which is
                    // exactly the text after the slash.
                    string strfilename = strfullpath.Substring(strfullpath.LastIndexOf("/")
                        + 1, strfullpath.Length - strfullpath.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strpath;
                    userSettingEntity.Page = strfilename;
                    userSettingEntity.CreateUser = this.strUserID;

                    //Xml
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = this.strUserID;
                    gridEntity.GroupBy = "";
                    // The default page count is fixed at 15, while the current page count comes
                    // from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonGroupEntity.ShowCount;
                    IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();




                    foreach (JsonColumnEntity jsonColumnEntity in jsonGroupEntity.JsonColumnEntities)
                    {                       
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();

                        //不可编辑状态
                        if (jsonColumnEntity.col6 != -1)
                        {
                            // When col6 is not -1, the column name comes straight from col2 and
                            // the visibility from col6.
                            gridColumnEntity.Name = jsonColumnEntity.col2;
                            gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                        }
                        else
                        {
                            //按照页面顺序输入Type类型

                            string stringName = jsonColumnEntity.col3.Trim();
                            // The trimmed Chinese description picks the column name from SqlName.
                            // For example, "日志类型" gives "LOGTYPE". A description outside the five
                            // cases leaves Name unset.
                            switch (stringName)
                            {
                                case ("日志名称"):
                                    gridColumnEntity.Name = SqlName.NAME.ToString();
                                    break;
                                case ("日志类型"):
                                    gridColumnEntity.Name = SqlName.LOGTYPE.ToString();
                                    break;
                                case ("日志记录时间"):
                                    gridColumnEntity.Name = SqlName.LOGTIME.ToString();
                                    break;                                
                                case ("日志内容"):
                                    gridColumnEntity.Name = SqlName.LOGCONTENT.ToString();
                                    break;
                                case ("操作人"):
                                    gridColumnEntity.Name = SqlName.USERNAME.ToString();
                                    break;
                            }

                            // Columns named through the switch are always stored with visibility
                            // 0.
                            gridColumnEntity.VisibleState = 0;
                        }
                        // Description keeps the untrimmed col3, even though the switch compared
                        // the trimmed text.
                        gridColumnEntity.Description = jsonColumnEntity.col3;
                        gridColumnEntity.Index = jsonColumnEntity.col4;
                        gridColumnEntity.Width = jsonColumnEntity.col5;
                        gridColumnEntityList.Add(gridColumnEntity);
                    }

                    // Columns keep the JSON order; their display position is carried separately in
                    // Index from col4.
                    gridEntity.Columns = gridColumnEntityList;

                    //save to database 
                    userSettingEntity.Xml = this.SaveUserSetting(gridEntity).OuterXml;
                    int k = userSettingDA.InsertUserSetting(userSettingEntity);

                    // The count returned by the insert is written into dvSaveState for the page to
                    // show.
                    this.dvSaveState.InnerHtml = k.ToString();

                }
                #endregion
            }

        }

        /// <summary>
        /// 序列化字符
        /// </summary>
        /// <param name="tempValue">json字符</param>
        /// <returns>序列化字符</returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            //json strValue 反序列化对象 
            JsonColumnGroupEntity colGroupEntity = new JsonColumnGroupEntity();

            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // JavaScriptSerializer matches JSON keys to the entity's public property names,
                // and any deserialization error is passed on to the caller.
                colGroupEntity = serializer.Deserialize<JsonColumnGroupEntity>(tempValue);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return colGroupEntity;
        }

        /// <summary>
        /// 将gridEntity对象保存为Xml
        /// </summary>
        /// <param name="gridEntity">gridEntity对象</param>
        /// <returns>gridEntity对象</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Elements are appended in the order gid, userid, create-time, columns, group-by,
            // page, and each column holds name, description, index, width, visible. GetSettingXml
            // reads them by these positions.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement userSettingElement = xmlDocument.CreateElement("user-settings");

            XmlElement gidElement = xmlDocument.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingElement.AppendChild(gidElement);

            XmlElement useridElement = xmlDocument.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            userSettingElement.AppendChild(useridElement);

            XmlElement createTimeElement = xmlDocument.CreateElement("create-time");
            // The time is written with the current culture's format, and GetSettingXml reads it
            // back with DateTime.Parse, which uses the same culture.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingElement.AppendChild(createTimeElement);

            XmlElement columnsElement = xmlDocument.CreateElement("columns");
            // Columns must be non-null, or the loop throws.
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDocument.CreateElement("column");

                XmlElement nameElement = xmlDocument.CreateElement("name");
                nameElement.InnerText = gridColumnEntity.Name;
                columnElement.AppendChild(nameElement);

                XmlElement descriptionElement = xmlDocument.CreateElement("description");
                descriptionElement.InnerText = gridColumnEntity.Description;
                columnElement.AppendChild(descriptionElement);

                XmlElement indexElement = xmlDocument.CreateElement("index");
                indexElement.InnerText = gridColumnEntity.Index.ToString();
                columnElement.AppendChild(indexElement);

                XmlElement widthElement = xmlDocument.CreateElement("width");
                widthElement.InnerText = gridColumnEntity.Width.ToString();
                columnElement.AppendChild(widthElement);

                XmlElement visibleElement = xmlDocument.CreateElement("visible");
                visibleElement.InnerText = gridColumnEntity.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);

                columnsElement.AppendChild(columnElement);
            }
            userSettingElement.AppendChild(columnsElement);

            XmlElement groupByElement = xmlDocument.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingElement.AppendChild(groupByElement);

            XmlElement pageElement = xmlDocument.CreateElement("page");

            XmlElement pageDefaultElement = xmlDocument.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);

            XmlElement pagePreElement = xmlDocument.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);

            userSettingElement.AppendChild(pageElement);

            // No XML declaration is added, so the root element is the document's first child,
            // which GetSettingXml relies on through ChildNodes[0].
            xmlDocument.AppendChild(userSettingElement);

            return xmlDocument;
        }

        /// <summary>
        /// Rebuilds a GridEntity from XML written by SaveUserSetting, reading each value by its
        /// child position instead of by element name. A missing node, or a number or date that
        /// fails to parse, throws and is passed on to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                doc.LoadXml(strXml);

                // Root child positions: 0 gid, 1 userid, 2 create-time, 3 columns, 4 group-by, 5
                // page.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = System.DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                int length = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < length; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();

                    //Name
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();

                    //Description
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    //Index
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());

                    //Width
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());

                    //Visible
                    gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;

                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Under page, child 0 is page-default and child 1 is page-pre.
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
        /// Only the member names are used, through ToString, as stored column names. The numeric
        /// values are not read here.
        /// </summary>
        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4,
        }
    }
}

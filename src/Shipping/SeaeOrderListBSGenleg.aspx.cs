/*
 * Saves a user's grid column layout, which the browser posts back as JSON in one of two hidden
 * fields. Page_Load first requires a user ID in the session and then passes each non-empty hidden
 * value to SaveColumnSetting. SaveColumnSetting turns the JSON into a column group through
 * GetPostEntity and loads the user's stored setting. If that setting exists, it reads the stored
 * XML back with GetSettingXml, merges the posted widths, indexes and visibility into it, and
 * updates the row. Otherwise it builds a new setting and inserts it. SaveUserSetting writes the
 * XML and GetSettingXml reads it by child position, so both must keep the same element order.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;
using System.Xml;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HPSF;

namespace CalbeRo.Shipping
{
    public partial class SeaeOrderListBSGenleg : Page 
    {
        /// <summary>
        /// The member names are the same column names that the add branch of SaveColumnSetting
        /// assigns from the log column captions.
        /// </summary>
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Holds the hidden-field value currently being saved; the two blocks in Page_Load reuse it
        /// one after the other.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// Set in Page_Load before any save; SaveColumnSetting uses it to find the user's setting
        /// and as the creating or modifying user.
        /// </summary>
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every request, postbacks included, needs a session user; without one no setting is
            // read or written.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                 // Server.Transfer hands the request to the error page and ends this response, so
                 // the code below does not run for it.
                 Server.Transfer("~/Error/FriendError.aspx");
                    return;
            }            
            // Hidden inputs send their value back on each postback, so the field is cleared after
            // saving to keep the same layout from being saved again. If both fields are filled,
            // the layout is saved twice, the settings field first.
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


        /// <summary>
        /// 保存列格式
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The JSON must map to a JsonColumnGroupEntity carrying ShowCount and a list of
            // columns with col2 to col6; parse errors reach the caller.
            JsonColumnGroupEntity tempEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> tempCols = new List<JsonColumnEntity>();

            UserSettingDA settingDA = new UserSettingDA();
            // A non-null GID means the user already has a stored setting row and takes the update
            // branch below.
            UserSettingEntity settingEntity = settingDA.GetUserSettingByUserID(strUserID);
            GridEntity gridEntity = null;
            List<GridColumnEntity> gridcolumns = new List<GridColumnEntity>();
            //update
            if (settingEntity.GID != null)
            {
                // Update path: the stored XML is parsed back into a GridEntity, so columns missing
                // from the post keep their stored values.
                settingEntity.ModifiedUser = strUserID;
                gridEntity = GetSettingXml(settingEntity.Xml);
                gridEntity.PagePreCount = tempEntity.ShowCount;

                foreach (JsonColumnEntity tempJsonCol in tempEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity tempNewCol in gridEntity.Columns)
                    {
 
                        // The caption (col3) is the match key. Posted columns whose caption is not
                        // stored are dropped, and with duplicate captions only the first stored
                        // column changes. Example: {col3:"日志类型", col4:2, col5:120, col6:-1} sets
                        // Index 2 and Width 120 and keeps the stored visibility.
                        if (tempNewCol.Description.Equals(tempJsonCol.col3))
                        {
                            tempNewCol.Description = tempJsonCol.col3;
                            tempNewCol.Width = tempJsonCol.col5;
                            tempNewCol.Index = tempJsonCol.col4;
                            // In this branch a col6 of -1 means "leave visibility unchanged".
                            if (tempJsonCol.col6 != -1)
                            {
                                tempNewCol.VisibleState = tempJsonCol.col6;
                            }
                            break;
                        }
                    }
                }

                // The whole XML document is rebuilt from the merged grid and replaces the stored
                // text.
                settingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = settingDA.UpdateUserSetting(settingEntity);
            }
            //add
            else
            {
                // A new row is created only when the posted JSON gave an entity.
                if (tempEntity != null)
                {
                    settingEntity = new UserSettingEntity();
                    settingEntity.GID = Guid.NewGuid().ToString();
                    settingEntity.Name = "LogGridSetting";
                    settingEntity.Description = "系统日志Grid设置";
                    settingEntity.UserID = strUserID;
                    settingEntity.Type = 1;
                    // The request URL is split at its last slash: "a/b/c.aspx" gives Url "a/b" and
                    // Page "c.aspx".
                    string str = Request.Url.ToString();
                    string strFolder = str.Substring(0, str.LastIndexOf("/"));
                    string strPage = str.Substring(str.LastIndexOf("/") + 1, str.Length - str.LastIndexOf("/") - 1);
                    settingEntity.Url = strFolder;
                    settingEntity.Page = strPage;
                    settingEntity.CreateUser = strUserID;

                    gridEntity = new GridEntity();
                    gridEntity.GID = settingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New grids start with a default of 15 rows per page; the current page size
                    // comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = tempEntity.ShowCount;
                    gridcolumns = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity tempJsonCol in tempEntity.JsonColumnEntities)
                    {
                        GridColumnEntity tempNewCol = new GridColumnEntity();

                        // When col6 is not -1, the column name comes from col2 and visibility from
                        // col6. When it is -1, the name is mapped from the caption and the column
                        // is stored with visibility 0. A caption outside the five cases leaves
                        // Name unset.
                        if (tempJsonCol.col6 != -1)
                        {
                            tempNewCol.Name = tempJsonCol.col2;
                            tempNewCol.VisibleState = tempJsonCol.col6;
                        }
                        else
                        {
                            switch (tempJsonCol.col3.Trim())
                            {
                                case "日志名称":
                                    tempNewCol.Name = "NAME";
                                    break;
                                case "日志类型":
                                    tempNewCol.Name = "LOGTYPE";
                                    break;
                                case "日志记录时间":
                                    tempNewCol.Name = "LOGTIME";
                                    break;
                                case "日志内容":
                                    tempNewCol.Name = "LOGCONTENT";
                                    break;
                                case "操作人":
                                    tempNewCol.Name = "USERNAME";
                                    break;
                            }
                            tempNewCol.VisibleState = 0;
                        }
                        // Caption, position and width are copied for every column, whichever way
                        // its name was set.
                        tempNewCol.Description = tempJsonCol.col3;
                        tempNewCol.Index = tempJsonCol.col4;
                        tempNewCol.Width = tempJsonCol.col5;
                        gridcolumns.Add(tempNewCol);
                    }
                    gridEntity.Columns = gridcolumns;
                    settingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int result = settingDA.InsertUserSetting(settingEntity);
                    // The insert result goes into dvSaveState so the page can show or read it; the
                    // update branch writes nothing there.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }

        }

        /// <summary>
        /// 列格式赋值
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // The new instance is replaced by the cast result. A deserialised object of another
            // type makes the cast throw, and every error propagates to SaveColumnSetting.
            JsonColumnGroupEntity tempEntity = new JsonColumnGroupEntity();

            try
            {
                tempEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception err)
            {
                throw err;
            }
            return tempEntity;
        }

        /// <summary>
        /// 保存Xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Root children are written in this order: gid, userid, create-time, columns,
            // group-by, page. GetSettingXml reads them by these positions, so reordering breaks
            // loading.
            XmlDocument xml = new XmlDocument();

            XmlElement root = xml.CreateElement("user-settings");

            XmlElement gid = xml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = xml.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);

            XmlElement CreateTime = xml.CreateElement("create-time");
            // Written with the current culture's DateTime.ToString and read back with
            // DateTime.Parse, so both sides depend on the same culture.
            CreateTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(CreateTime);

            XmlElement columns = xml.CreateElement("columns");
            // Each column gets five children in a fixed order, name, description, index, width,
            // visible, which GetSettingXml reads as positions 0 to 4.
            foreach (GridColumnEntity tempModel in gridEntity.Columns)
            {
                XmlElement column = xml.CreateElement("column");

                XmlElement name = xml.CreateElement("name");
                name.InnerText = tempModel.Name;
                column.AppendChild(name);

                XmlElement description = xml.CreateElement("description");
                description.InnerText = tempModel.Description;
                column.AppendChild(description);

                XmlElement index = xml.CreateElement("index");
                index.InnerText = tempModel.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xml.CreateElement("width");
                width.InnerText = tempModel.Width.ToString();
                column.AppendChild(width);

                XmlElement visiable = xml.CreateElement("visible");
                visiable.InnerText = tempModel.VisibleState.ToString();
                column.AppendChild(visiable);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupBy = xml.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = xml.CreateElement("page");
            // The page element holds page-default first and page-pre second, matching the reader's
            // two indexes.
            XmlElement pageDefault = xml.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xml.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            root.AppendChild(page);

            // The root is the document's only and first node; no XML declaration is added.
            xml.AppendChild(root);
            return xml;
        }

        /// <summary>
        /// SetXml
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // With a null XmlResolver, loading resolves no external entities or DTDs.
            XmlDocument tempXml = new XmlDocument();
            tempXml.XmlResolver = null;
            GridEntity tempGrid = new GridEntity();

            try
            {
                tempXml.LoadXml(strXml);

                // Reads strictly by position: the root must be the document's first node and its
                // children must follow SaveUserSetting's order.
                tempGrid.GID = tempXml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                tempGrid.UserID = tempXml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                tempGrid.CreateTime = DateTime.Parse(tempXml.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                // The column count comes from the columns element. Each index, width and visible
                // value goes through int.Parse, which throws on non-numeric text, and the error
                // reaches the caller.
                int countCol = tempXml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                for (int i = 0; i < countCol; i++)
                {
                    GridColumnEntity tempColumn = new GridColumnEntity();
                    tempColumn.Name = tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempColumn.Description = tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempColumn.Index = int.Parse(tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempColumn.Width = int.Parse(tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempColumn.VisibleState = int.Parse(tempXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(tempColumn);
                }

                tempGrid.Columns = list;
                // group-by is child 4 and the page element is child 5, read as default count then
                // current count.
                tempGrid.GroupBy = tempXml.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                tempGrid.DefaultPrePageCount = int.Parse(tempXml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                tempGrid.PagePreCount = int.Parse(tempXml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception err)
            {
                throw err;
            }           

            return tempGrid;
        }
    }
}

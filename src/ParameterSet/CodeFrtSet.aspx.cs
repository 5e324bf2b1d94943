/*
 * Saves a signed-in user's grid layout for the code_frt list and deletes code_frt rows by FEID.
 * Page_Load takes the user from Session and passes any JSON in hid_setting or hid_header to
 * SaveColumnSetting, clearing each field afterwards. SaveColumnSetting deserialises the post
 * through GetPostEntity and loads the user's setting of type strType. It either merges the posted
 * columns into the grid read back by GetSettingXml or builds a new one, then stores the XML
 * produced by SaveUserSetting. Both XML methods depend on the same fixed element order.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Xml;
using System.Web.Script.Serialization;

namespace CalbeRo.ParameterSet
{
    public class CodeFrtSet : System.Web.UI.Page
    {
        /// <summary>
        /// 类型索引
        /// </summary>
        public enum SqlName
        {
            /// <summary>
            /// 名称
            /// </summary>
            NAME,
            /// <summary>
            /// 类型
            /// </summary>
            LOGTYPE,
            /// <summary>
            /// 时间
            /// </summary>
            LOGTIME,
            /// <summary>
            /// 日志内容
            /// </summary>
            LOGCONTENT,
            /// <summary>
            /// 用户名
            /// </summary>
            USERNAME,

        }

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox tbFRTCNAME;
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        /// <summary>
        /// Holds the FEID of the code_frt row btDel_Click deletes.
        /// </summary>
        protected HtmlInputHidden hid_id;
        protected Button btDel;
        /// <summary>
        /// Shows the row count from inserting a new setting; updates leave it as it was.
        /// </summary>
        protected HtmlGenericControl dvSaveState;

        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        /// <summary>
        /// Runs the raw delete statement built in btDel_Click and reports success as a Boolean.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// 数据类型
        /// </summary>
        string strType = "37";
        string strColumnVal;

        /// <summary>
        /// Taken from Session on each request; used as owner, creator and modifier of the saved
        /// setting.
        /// </summary>
        public string strUserID;//操作用户ID

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without USERID goes to the error page before any setting is saved.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;//跳转到登录页面。
            }
            if (!IsPostBack)
            {
            }

            //设置列和宽度
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // Emptying the field keeps the same layout from being stored again on the next
                // postback.
                hid_setting.Value = "";
            }

            //表头列排序
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // If both fields are filled, the header save runs second and so overrides matching
                // captions from the first; the first call may create the record and the second
                // update it.
                hid_header.Value = "";
            }
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            // An empty hid_id leaves the table untouched.
            if (hid_id.Value.Trim() != "")
            {
                // No reference check is made before deleting; quotes in the id are doubled so it
                // fits inside the SQL literal.
                Boolean a = T_ALL_DA.GetExecuteSqlCommand("delete from code_frt where FEID='" + hid_id.Value.Trim().Replace("'", "''") + "'");

                if (a)
                {
                    return;
                }

                // Reached only when the delete reports failure: the browser shows an alert and
                // goes back one page.
                Response.Write("<script>alert('删除失败！');history.back();</script>");

            }
        }

        /// <summary>
        /// 保存列设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Type 37 keys this page's record, so its layout is kept apart from settings of other
            // types for the same user. With a stored record the post is merged; without one a new
            // record is created.
            int flag = 0;
            // col3 carries the caption used for matching, col4 the position, col5 the width, col6
            // the visibility (-1 for none given) and col2 the column name.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDAO = new UserSettingDA();

            UserSettingEntity userSettingEntity = userSettingDAO.GetUserSettingByUserIDType(this.strUserID, strType);
            // A missing record comes back as an entity with a null GID.
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = this.strUserID;//设置当前用户为修改者
                GridEntity gridEntityNew = null;//获取配置文件中的列信息
                IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                gridEntityNew = GetSettingXml(userSettingEntity.Xml);

                // The posted row count is applied whether or not any column matches.
                gridEntityNew.PagePreCount = jsonColumnGroupEntity.ShowCount;//更新显示行数

                foreach (JsonColumnEntity jsonColumnEntity in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntityNew.Columns)
                    {
                        // Matching is by caption only: unmatched posted columns are dropped, and
                        // stored columns that were not posted keep their values.
                        if (gridColumnEntity.Description.Equals(jsonColumnEntity.col3))
                        {
                            gridColumnEntity.Description = jsonColumnEntity.col3;
                            gridColumnEntity.Width = jsonColumnEntity.col5;
                            gridColumnEntity.Index = jsonColumnEntity.col4;
                            // -1 keeps the stored visibility, so resizing or reordering alone
                            // cannot change what is shown.
                            if (jsonColumnEntity.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                            }

                            // Only the first stored column with this caption is updated.
                            break;
                        }
                    }
                }

                // The whole stored XML is replaced with the re-serialised grid.
                userSettingEntity.Xml = SaveUserSetting(gridEntityNew).OuterXml;

                flag = userSettingDAO.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // A null post with no stored record writes nothing.
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "CodeFrtSetGridSetting";
                    userSettingEntity.Description = "付费方式Grid设置";
                    userSettingEntity.UserID = this.strUserID;
                    userSettingEntity.Type = int.Parse(strType);

                    //分解URL
                    string requestUrl = Request.Url.ToString();
                    string urlPath = requestUrl.Substring(0, requestUrl.LastIndexOf("/"));
                    // Split at the last slash of the full URL, e.g. a/b/CodeFrtSet.aspx gives Url
                    // a/b and Page CodeFrtSet.aspx; any query string stays in Page.
                    string pageName = requestUrl.Substring(requestUrl.LastIndexOf("/") + 1, requestUrl.Length - requestUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = urlPath;
                    userSettingEntity.Page = pageName;
                    userSettingEntity.CreateUser = this.strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = this.strUserID;
                    gridEntity.GroupBy = "";//groupby
                    // New grids start with 15 default rows per page and no grouping; the current
                    // count comes from the post.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity jsonColumnEntity in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();

                        // A given visibility takes the name from col2; -1 derives the name from
                        // the caption and sets VisibleState 0.
                        if (jsonColumnEntity.col6 != -1)
                        {
                            gridColumnEntity.Name = jsonColumnEntity.col2;
                            gridColumnEntity.VisibleState = jsonColumnEntity.col6;


                        }
                        else
                        {
                            // Only three captions are known here, e.g. 中文名称 gives FRTCNAME; any
                            // other caption leaves Name as newly constructed.
                            switch (jsonColumnEntity.col3.Trim())
                            {
                                case "英文名称":
                                    gridColumnEntity.Name = "FRT";
                                    break;

                                case "中文名称":
                                    gridColumnEntity.Name = "FRTCNAME";
                                    break;

                                case "EDI编码":
                                    gridColumnEntity.Name = "EDICODE";
                                    break;

                                default:
                                    break;
                            }

                            gridColumnEntity.VisibleState = 0;
                        }

                        // Caption, position and width are copied in both branches.
                        gridColumnEntity.Description = jsonColumnEntity.col3;
                        gridColumnEntity.Index = jsonColumnEntity.col4;
                        gridColumnEntity.Width = jsonColumnEntity.col5;

                        gridColumnEntities.Add(gridColumnEntity);
                    }

                    gridEntity.Columns = gridColumnEntities;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                    flag = userSettingDAO.InsertUserSetting(userSettingEntity);

                    // Only the insert path writes its result to the page.
                    dvSaveState.InnerHtml = flag.ToString();
                }
            }
        }

        #region 设置数据
        /// <summary>
        /// 将Json字符串序列化实体化
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // Parse failures from JavaScriptSerializer are rethrown to Page_Load unhandled.
            JsonColumnGroupEntity templist = new JsonColumnGroupEntity();
            try
            {
                templist = new JavaScriptSerializer().Deserialize<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }
            return templist;
        }

        /// <summary>
        /// 将页面配置信息转化为xml文档
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Root children are written as gid, userid, create-time, columns, group-by, page with
            // no XML declaration; GetSettingXml reads them by position, so this order is fixed.
            XmlDocument doc = new XmlDocument();
            XmlElement rootNode = doc.CreateElement("user-settings");

            //guid
            XmlElement elementGid = doc.CreateElement("gid");
            elementGid.InnerText = gridEntity.GID;
            rootNode.AppendChild(elementGid);

            //userid
            XmlElement elementUserId = doc.CreateElement("userid");
            elementUserId.InnerText = gridEntity.UserID;
            rootNode.AppendChild(elementUserId);

            //createtime
            XmlElement elementCreateTime = doc.CreateElement("create-time");
            elementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            rootNode.AppendChild(elementCreateTime);


            //columns
            XmlElement elementColumns = doc.CreateElement("columns");
            // Column children go name, description, index, width, visible, matching positions 0 to
            // 4 on reading.
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                //column
                XmlElement elementColumn = doc.CreateElement("column");

                //name
                XmlElement elementName = doc.CreateElement("name");
                elementName.InnerText = entity.Name;
                elementColumn.AppendChild(elementName);

                //description
                XmlElement elementDescription = doc.CreateElement("description");
                elementDescription.InnerText = entity.Description;
                elementColumn.AppendChild(elementDescription);

                //index
                XmlElement elementIndex = doc.CreateElement("index");
                elementIndex.InnerText = entity.Index.ToString();
                elementColumn.AppendChild(elementIndex);

                //width
                XmlElement elementWidth = doc.CreateElement("width");
                elementWidth.InnerText = entity.Width.ToString();
                elementColumn.AppendChild(elementWidth);

                //visible
                XmlElement elementVisible = doc.CreateElement("visible");
                elementVisible.InnerText = entity.VisibleState.ToString();
                elementColumn.AppendChild(elementVisible);

                //添加到columns下面
                elementColumns.AppendChild(elementColumn);
            }
            //添加到rootnode下面
            rootNode.AppendChild(elementColumns);

            //group by
            XmlElement elementGroupBy = doc.CreateElement("group-by");
            elementGroupBy.InnerText = gridEntity.GroupBy;
            rootNode.AppendChild(elementGroupBy);

            //page
            XmlElement elementPage = doc.CreateElement("page");
            // page-default precedes page-pre; reading takes them as the first and second child of
            // page.
            XmlElement elementPageDefault = doc.CreateElement("page-default");
            elementPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            elementPage.AppendChild(elementPageDefault);
            XmlElement elementPagePre = doc.CreateElement("page-pre");
            elementPagePre.InnerText = gridEntity.PagePreCount.ToString();
            elementPage.AppendChild(elementPagePre);

            //添加page节点到根节点下面
            rootNode.AppendChild(elementPage);

            doc.AppendChild(rootNode);
            return doc;
        }

        /// <summary>
        /// 获取配置信息自XML文档
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads by child position: ChildNodes[0] is the root, and its children 0 to 5 are gid,
            // userid, create-time, columns, group-by and page.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                //基本列处理
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // An unparseable create-time throws.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //显示列处理
                IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                int columnsCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;//列的总数
                for (int j = 0; j < columnsCount; j++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // A column with only four children is accepted and keeps the VisibleState a
                    // new entity has, so stored layouts without a visible element still load.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    }

                    gridColumnEntities.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntities;

                //group by
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //分页信息
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                // Any failure is rethrown and stops SaveColumnSetting before it writes.
                throw e;
            }
            return gridEntity;
        }
        #endregion







    }


}

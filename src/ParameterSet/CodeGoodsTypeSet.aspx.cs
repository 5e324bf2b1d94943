/*
 * Backs the goods type list page. On the server it only stores each user's grid column layout and
 * deletes a type. Page_Load sends any JSON posted in hid_setting or hid_header to
 * SaveColumnSetting. That method parses the JSON with GetPostEntity and reads the user's stored
 * setting of type "0". It then either merges the JSON into the XML read back by GetSettingXml or
 * builds a new grid, and it writes the result through SaveUserSetting. GetSettingXml reads nodes
 * by position, so it relies on the exact element order that SaveUserSetting writes. btDel_Click1
 * deletes the row of code_GoodsType whose GID is in hid_id.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Xml;
using JsonHelper;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsTypeSet : System.Web.UI.Page
    {
        #region 常用及私有对象
         
        /// <summary>
        /// Scratch holder for whichever hidden field is being processed; Page_Load fills it just
        /// before each SaveColumnSetting call.
        /// </summary>
        private string strColumnVal;            //列设置控件传过来的值
        /// <summary>
        /// Serves as the setting type for the lookup and, through int.Parse, as the Type of a new
        /// record, so it must stay numeric text.
        /// </summary>
        private string strType = "0";           //列设置的类型-品名类型订单列表
        public string strUserID;                //登录用户名

        EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
      
        #endregion
 
        #region 页面初始化加载
        protected void Page_Load(object sender, EventArgs e)
        {         
            // Without a USERID in session the request goes to the error page.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                // Ends Page_Load if control comes back after the transfer.
                return;
            }

            if (!IsPostBack)
            {
                
            }

            #region  列设置

            // Once saved, the hidden field is emptied, so the rendered page does not send the same
            // JSON back and save it again on the next postback.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();

                SaveColumnSetting(strColumnVal);

                hid_setting.Value = "";
            }
            #endregion
            #region 隐藏域变了，列排序
            // hid_header is handled separately, after hid_setting. If both are set in one
            // postback, both saves run in that order.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();

                SaveColumnSetting(strColumnVal);

                hid_header.Value = "";
            }
            #endregion
        }
        #endregion

        #region 保存列设置的字段信息
        /// <summary>
        /// 保存列设置的字段信息
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Any parse failure comes straight back to Page_Load.
            JsonColumnGroupEntity tempJsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> tempJsonColumnEntity = new List<JsonColumnEntity>();
            EntityDA.UserSettingDA tempUserSettingDA = new EntityDA.UserSettingDA();

            //从数据库中读出个人习惯设置
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID,strType);

            //如果有该URL地址的个人Grid设置，则修改
            if (tempUserSettingEntity.GID != null)
            {
                // The existing record's GID, user and URL are kept. Only the modifying user and
                // the XML change.
                tempUserSettingEntity.ModifiedUser = strUserID;
                GridEntity tempGridEntity = null;
                IList<GridColumnEntity> tempGridColumnEntity = new List<GridColumnEntity>();

                // Rebuilds the stored columns from XML, then takes the page size the client sent.
                tempGridEntity = GetSettingXml(tempUserSettingEntity.Xml);
                tempGridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;

                // Columns are matched on the caption (col3), and only the first stored match is
                // updated. JSON columns without a match are ignored, and stored columns left out
                // of the JSON keep their values. For example, {col3:"名称", col4:2, col5:120,
                // col6:-1} sets that column's index to 2 and width to 120 and leaves its
                // visibility as stored.
                foreach (var jsonColumntEntity in tempJsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (var entityColumnListNew in tempGridEntity.Columns)
                    {
                        //如果找到相同字段
                        if (entityColumnListNew.Description.Equals(jsonColumntEntity.col3))
                        {
                            entityColumnListNew.Description = jsonColumntEntity.col3;
                            entityColumnListNew.Width = jsonColumntEntity.col5;
                            entityColumnListNew.Index = jsonColumntEntity.col4;
                            // A col6 of -1 means no visibility was sent, so the stored state is
                            // kept.
                            if (jsonColumntEntity.col6 != -1)
                            {
                                entityColumnListNew.VisibleState = jsonColumntEntity.col6;
                            }
                            break;
                        }
                    }
                }

                // Saves the whole grid again as XML, not only the columns that changed.
                tempUserSettingEntity.Xml = SaveUserSetting(tempGridEntity).OuterXml;

                int saveResult = tempUserSettingDA.UpdateUserSetting(tempUserSettingEntity);
            }
            //如果原来没有，则新建
            else
            {
                //插入新建的Grid设置
                if (tempJsonColumnGroupEntity != null)
                {
                    // New settings are built only when the JSON parsed to an object; otherwise
                    // nothing is stored.
                    tempUserSettingEntity = new UserSettingEntity();
                    tempUserSettingEntity.GID = System.Guid.NewGuid().ToString();
                    tempUserSettingEntity.Name = "CodeGoodsTypeSetGridSetting";
                    tempUserSettingEntity.Description = "品名类型Grid设置";
                    tempUserSettingEntity.UserID = strUserID;
                    tempUserSettingEntity.Type = int.Parse(strType);
                    String url = Request.Url.ToString();
                    // Splits the request URL at its last slash. Url gets everything before it and
                    // Page gets everything after it, including any query string.
                    String realurl = url.Substring(0, url.LastIndexOf("/"));
                    String page = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    tempUserSettingEntity.Url = realurl;
                    tempUserSettingEntity.Page = page;
                    tempUserSettingEntity.CreateUser = strUserID;

                    GridEntity tempGridEntity = new GridEntity();
                    tempGridEntity.GID = tempUserSettingEntity.GID;
                    tempGridEntity.UserID = strUserID;
                    tempGridEntity.GroupBy = "";
                    // A new grid gets 15 as its default page size, while the active page size
                    // comes from the client.
                    tempGridEntity.DefaultPrePageCount = 15;
                    tempGridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;
                    IList<GridColumnEntity> tempGridColumnEntity = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity ColumnEntity in tempJsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity newGridColumEntity = new GridColumnEntity();

                        // With a col6 the column name comes from col2. Without one, the name is
                        // mapped from one of three known captions, and visibility is set to 0. Any
                        // other caption leaves Name unset.
                        if (ColumnEntity.col6 != -1)
                        {
                            newGridColumEntity.Name = ColumnEntity.col2;
                            newGridColumEntity.VisibleState = ColumnEntity.col6;
                        }
                        else
                        {
                            switch (ColumnEntity.col3.Trim())
                            {
                                case "代码": newGridColumEntity.Name = "GoodsTypeCode"; break;
                                case "名称": newGridColumEntity.Name = "GoodsTYpeName"; break;
                                case "描述": newGridColumEntity.Name = "Description"; break;
                                default: break;
                            }
                            newGridColumEntity.VisibleState = 0;
                        }

                        newGridColumEntity.Description = ColumnEntity.col3;
                        newGridColumEntity.Index = ColumnEntity.col4;
                        newGridColumEntity.Width = ColumnEntity.col5;

                        tempGridColumnEntity.Add(newGridColumEntity);
                    }

                    tempGridEntity.Columns = tempGridColumnEntity;

                    tempUserSettingEntity.Xml = SaveUserSetting(tempGridEntity).OuterXml;

                    int saveResult = tempUserSettingDA.InsertUserSetting(tempUserSettingEntity);
                    // Only the insert path shows its result in dvSaveState; the update path shows
                    // nothing.
                    dvSaveState.InnerHtml = saveResult.ToString();
                }
            }
        }

        /// <summary>
        /// 将字符串转换成JsonColumnGroupEntity对象
        /// </summary>
        /// <param name="tempValue">字符串值</param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity tempJsonEntity = new JsonColumnGroupEntity();

            try
            {
                // The cast throws InvalidCastException if the JSON does not become a
                // JsonColumnGroupEntity. That error, like any parse error, is rethrown to the
                // caller.
                tempJsonEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return tempJsonEntity;
        }

        /// <summary>
        /// 生成XML文件
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();

            // Root element order is gid, userid, create-time, columns, group-by, page.
            // GetSettingXml reads children 0 to 5 in that order, so reordering or inserting
            // elements here breaks reading.
            XmlElement userSetting = doc.CreateElement("user-settings");

            XmlElement node_gid = doc.CreateElement("gid");
            node_gid.InnerText = gridEntity.GID;
            userSetting.AppendChild(node_gid);

            XmlElement node_userid = doc.CreateElement("userid");
            node_userid.InnerText = gridEntity.UserID;
            userSetting.AppendChild(node_userid);

            XmlElement node_createTime = doc.CreateElement("create-time");
            // Written with the current culture's format; GetSettingXml reads it back with
            // DateTime.Parse.
            node_createTime.InnerText = gridEntity.CreateTime.ToString();
            userSetting.AppendChild(node_createTime);

            XmlElement columns = doc.CreateElement("columns");

            foreach (var singleColumn in gridEntity.Columns)
            {
                // Each column writes name, description, index, width and visible in this order,
                // and GetSettingXml reads them by the same positions.
                XmlElement column = doc.CreateElement("column");

                XmlElement node_name = doc.CreateElement("name");
                node_name.InnerText = singleColumn.Name;
                column.AppendChild(node_name);

                XmlElement node_description = doc.CreateElement("description");
                node_description.InnerText = singleColumn.Description;
                column.AppendChild(node_description);

                XmlElement node_index = doc.CreateElement("index");
                node_index.InnerText = singleColumn.Index.ToString();
                column.AppendChild(node_index);

                XmlElement node_width = doc.CreateElement("width");
                node_width.InnerText = singleColumn.Width.ToString();
                column.AppendChild(node_width);


                XmlElement node_visibleState = doc.CreateElement("visible");
                node_visibleState.InnerText = singleColumn.VisibleState.ToString();
                column.AppendChild(node_visibleState);

                columns.AppendChild(column);
            }

            userSetting.AppendChild(columns);


            XmlElement node_GroupBy = doc.CreateElement("group-by");
            node_GroupBy.InnerText = gridEntity.GroupBy;
            userSetting.AppendChild(node_GroupBy);

            // The page element holds page-default and then page-pre, which GetSettingXml reads as
            // children 0 and 1.
            XmlElement page = doc.CreateElement("page");

            XmlElement node_PageDefault = doc.CreateElement("page-default");
            node_PageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(node_PageDefault);

            XmlElement node_PagePre = doc.CreateElement("page-pre");
            node_PagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(node_PagePre);

            userSetting.AppendChild(page);

            doc.AppendChild(userSetting);

            return doc;
        }

        /// <summary>
        /// 将XML文件转换为GridEntity对象格式
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity tempGridEntity = new GridEntity();
            try
            {
                // Malformed XML, a missing node or non-numeric text throws here or below, and the
                // catch rethrows it to SaveColumnSetting.
                doc.LoadXml(strXml);

                // ChildNodes[0] is the user-settings root, and its children are read by index: 0
                // gid, 1 userid, 2 create-time.
                tempGridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                tempGridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                tempGridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> tempGridColumnEntity = new List<GridColumnEntity>();

                // Child 3 is the columns element; each of its children is one column.
                for (int i = 0, cols = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < cols; i++)
                {
                    GridColumnEntity singleGridColumn = new GridColumnEntity();
                    // Inside each column the order is name, description, index, width, visible.
                    // All five are read back here.
                    singleGridColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    singleGridColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    singleGridColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    singleGridColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    singleGridColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    tempGridColumnEntity.Add(singleGridColumn);
                }

                tempGridEntity.Columns = tempGridColumnEntity;
                // Child 4 is group-by and child 5 is the page element.
                tempGridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                tempGridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                tempGridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tempGridEntity;
        }
        #endregion

        #region 删除品名类型
        /// <summary>
        /// 日志表的行信息显示
        /// </summary>
        public enum SqlName
        {
            /// <summary>
            /// 员工姓名
            /// </summary>
            NAME,
            /// <summary>
            /// 操作类型
            /// </summary>
            LOGTYPE,
            /// <summary>
            /// 操作时间
            /// </summary>
            LOGTIME,
            /// <summary>
            /// 操作内容
            /// </summary>
            LOGCONTENT,
            /// <summary>
            /// 部门名称
            /// </summary>
            USERNAME
        }
        /// <summary>
        /// Does nothing when hid_id is empty. Only a failed delete writes output: an alert, then a
        /// step back in the browser history.
        /// </summary>
        protected void btDel_Click1(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                bool rs = T_ALL_DA.GetExecuteSqlCommand("delete from code_GoodsType where GID='" + SqlEscape(hid_id.Value.Trim()) + "'");
                if (!rs)
                {
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // A null value becomes "", and each single quote is doubled before the value goes into
            // a quoted SQL literal.
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion 删除品名类型
    }
}

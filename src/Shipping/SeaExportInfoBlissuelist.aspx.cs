/*
 * Serves the sea-export bill issuance request list page. On every load it checks the session user,
 * copies that user's view and operate levels for the list module into hidden fields, and disables
 * the add, edit and delete images at operate level 4. Column layouts posted by the client grid as
 * JSON in hidden fields are merged into the user's stored setting row, or used to create one.
 * SaveUserSetting writes that setting as XML and GetSettingXml reads it back by position, so the
 * two must keep the same element order. The delete button passes the selected id to T_ALL_DA and
 * answers with an alert script.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using Newtonsoft.Json;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissuelist : System.Web.UI.Page
    {


        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Setting type key used to look up this user's grid layout; the insert branch stores the
        /// matching integer 4 in Type, so the two must change together.
        /// </summary>
        private string strType = "4";
        /// <summary>
        /// Holds the JSON last taken from hid_setting or hid_header in Page_Load before it is
        /// passed to SaveColumnSetting.
        /// </summary>
        private string strColumnVal;


        /// <summary>
        /// Set from the session in Page_Load before any handler runs; every data call and setting
        /// row on this page is keyed by it.
        /// </summary>
        public string strUserID;




        protected void Page_Load(object sender, EventArgs e)
        {
            #region 验证页面过期
            // Without a session user nothing below can be keyed, so the request goes to the error
            // page; Server.Transfer ends the current response, and the return makes that exit
            // explicit.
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

            #region 权限设定
            // Both levels come from the same module key and go into hidden fields that the page's
            // client script can read.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaExportInfoBlissuelist");  //获取权限，是否显示操作按钮
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaExportInfoBlissuelist");  //获取权限，操作级别
            hdRange.Value = "";
            hdRange.Value = "";
            // Operate level 4 disables the three toolbar images on the server; any other level
            // leaves them as the markup declares.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                imgAdd.Disabled = true;
                imgEdit.Disabled = true;
                imgDel.Disabled = true;
            }
            #endregion

            if (!IsPostBack)
            {
            }

            #region 获取Form值
            // The grid posts its column layout here; the field is cleared after saving so the same
            // JSON is not saved again on the next postback.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();

                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            // This check runs after hid_setting in the same request, so when both are posted, the
            // values from hid_header are the last ones written for any column the two share.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();

                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }

            #endregion
        }
        /// <summary>
        /// 删除申请货代确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            // With no selected id the handler writes nothing and the page renders normally.
            if (hid_id.Value.Trim() != "")
            {
                // The data layer returns an empty string on success and a message otherwise;
                // either way the reply is an alert script that steps the browser back one page
                // instead of re-rendering this one.
                string strMsg = T_ALL_DA.GetOpBlissuelistDel(hid_id.Value.Trim(), strUserID.Trim());
                if (strMsg == "")
                {
                    Response.Write("<script>alert('删除成功！');history.back();</script>");
                    return;
                }
                else
                {
                    Response.Write("<script>alert('" + strMsg + "');history.back();</script>");
                    return;
                }
            }
        }
        #region 其它方法
        /// <summary>
        /// 保存列表设定
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The posted JSON is parsed first, so a malformed string throws out of GetPostEntity
            // before any database call.
            JsonColumnGroupEntity jsonColumnEntity = GetPostEntity(tempColumnVal);   //原始表头
            List<JsonColumnEntity> JsonColumnEntities = new List<JsonColumnEntity>();//修改后表头

            UserSettingDA userSettingDA = new UserSettingDA();
            // A returned entity with a null GID means this user has no stored layout of type
            // strType yet, which selects the insert branch below.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();

                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = jsonColumnEntity.ShowCount;

                // Each posted column is matched to a stored one by its description text col3. A
                // posted column with no match is ignored, and stored columns that were not posted
                // keep their values. Example: a posted column whose col3 equals a stored
                // description, with col5 120 and col4 2, sets that column's Width to 120 and Index
                // to 2.
                foreach (JsonColumnEntity columnEntity in jsonColumnEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity model in gridEntity.Columns)
                    {
                        if (model.Description.Equals(columnEntity.col3))
                        {
                            model.Description = columnEntity.col3;
                            model.Width = columnEntity.col5;
                            model.Index = columnEntity.col4;
                            //解决更新的时候找不到列而被设置为-1的问题
                            if (columnEntity.col6 != -1)
                            {
                                //针对冻结列的修改
                                if (columnEntity.col6 != -1)
                                {
                                    // A col6 of -1 leaves the stored visible state unchanged; any
                                    // other value replaces it.
                                    model.VisibleState = columnEntity.col6;
                                }
                            }
                            // Stops at the first stored column with that description, so any later
                            // column with the same description is never updated.
                            break;
                        }
                    }
                }
                // The whole setting is rewritten from the merged entity, so SaveUserSetting fixes
                // the stored element order every time.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                int a = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                if (jsonColumnEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "SeaExportInfoBlissuelistGridSetting";
                    userSettingEntity.Description = "提单签发申请Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 4;
                    // The request URL is split at its last slash. Example: for a URL ending in
                    // /Shipping/SeaExportInfoBlissuelist.aspx?a=1, everything up to /Shipping is
                    // stored as Url and SeaExportInfoBlissuelist.aspx?a=1 as Page, so any query
                    // string stays in Page.
                    string strpath = Request.Url.ToString();
                    int intFistpos = strpath.LastIndexOf("/");
                    string Urlpath = strpath.Substring(0, intFistpos);
                    string PageFileName = strpath.Substring(intFistpos + 1, strpath.Length - intFistpos - 1);
                    userSettingEntity.Url = Urlpath;
                    userSettingEntity.Page = PageFileName;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnEntity.ShowCount;
                    IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity columnEntity in jsonColumnEntity.JsonColumnEntities)
                    {
                        GridColumnEntity column = new GridColumnEntity();
                        // A col6 other than -1 means the client sent the field name in col2
                        // together with a visible state, and both are taken as they are.
                        if (columnEntity.col6 != -1)
                        {
                            column.Name = columnEntity.col2;
                            column.VisibleState = columnEntity.col6;
                        }
                        else
                        {
                            // Otherwise the field name is chosen from the Chinese header text. A
                            // header not listed here leaves Name unset, and the column is stored
                            // with visible state 0.
                            switch (columnEntity.col3.Trim())
                            {
                                case "申请编号":
                                    column.Name = "BSNO";
                                    break;
                                case "船名航次":
                                    column.Name = "VESSEL_VOYNO";
                                    break;
                                case "申请人":
                                    column.Name = "OPNAME";
                                    break;
                                case "申请时间":
                                    column.Name = "OPTIME";
                                    break;
                            }
                            column.VisibleState = 0;
                        }
                        column.Description = columnEntity.col3;
                        column.Index = columnEntity.col4;
                        column.Width = columnEntity.col5;
                        gridColumns.Add(column);
                    }
                    gridEntity.Columns = gridColumns;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int a = userSettingDA.InsertUserSetting(userSettingEntity);
                    dvSaveState.InnerHtml = a.ToString();
                }
            }
        }
        /// <summary>
        /// 将从页面中传递过来的grid json格式的设置转换为实体
        /// </summary>
        /// <param name="tempValue">json格式的字符串</param>
        /// <returns>表格实体</returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // ToObject's result is cast to the group entity, so JSON of another shape fails here
            // with an invalid cast that propagates to the caller.
            JsonColumnGroupEntity postEntity = new JsonColumnGroupEntity();
            JsonHelper.JSON jsonHelper = JsonHelper.JSON.Instance;
            try
            {
                //json格式
                postEntity = (JsonColumnGroupEntity)jsonHelper.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return postEntity;
        }
        /// <summary>
        /// 保存用户设置到xml
        /// </summary>
        /// <param name="gridEntity">需要保存的设置</param>
        /// <returns>xmldocument实体</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds a single user-settings root whose children come in the fixed order gid,
            // userid, create-time, columns, group-by, page. GetSettingXml reads them back by
            // position, so adding, removing or reordering an element here breaks loading of every
            // stored setting.
            XmlDocument document = new XmlDocument();

            XmlElement userSettingElement = document.CreateElement("user-settings");

            XmlElement gidElement = document.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingElement.AppendChild(gidElement);

            XmlElement userIDElement = document.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            userSettingElement.AppendChild(userIDElement);

            XmlElement createTimeElement = document.CreateElement("create-time");
            // Written in the current culture's date format and parsed back with DateTime.Parse, so
            // the round trip depends on the same culture being in effect when the setting is read.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingElement.AppendChild(createTimeElement);

            XmlElement columnsElement = document.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                // Each column element holds name, description, index, width and visible in that
                // order, which are read back as child positions 0 to 4.
                XmlElement columnElement = document.CreateElement("column");

                XmlElement nameElement = document.CreateElement("name");
                nameElement.InnerText = columnEntity.Name;
                columnElement.AppendChild(nameElement);

                XmlElement descrptionElement = document.CreateElement("description");
                descrptionElement.InnerText = columnEntity.Description;
                columnElement.AppendChild(descrptionElement);

                XmlElement indexElement = document.CreateElement("index");
                indexElement.InnerText = columnEntity.Index.ToString();
                columnElement.AppendChild(indexElement);

                XmlElement widthElement = document.CreateElement("width");
                widthElement.InnerText = columnEntity.Width.ToString();
                columnElement.AppendChild(widthElement);

                XmlElement visibleElement = document.CreateElement("visible");
                visibleElement.InnerText = columnEntity.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);

                columnsElement.AppendChild(columnElement);
            }
            userSettingElement.AppendChild(columnsElement);

            XmlElement groupByElement = document.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingElement.AppendChild(groupByElement);

            XmlElement pageElement = document.CreateElement("page");
            XmlElement pageDefaultElement = document.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);

            XmlElement pagePreElement = document.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);

            userSettingElement.AppendChild(pageElement);

            // No XML declaration is added, so the root is the document's first child, which
            // GetSettingXml relies on.
            document.AppendChild(userSettingElement);
            return document;
        }
        /// <summary>
        /// 获取设置的xml
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument document = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Stored XML that is malformed, is missing a node, or holds a non-numeric index,
                // width, visible or page value throws here or below, and the exception leaves
                // SaveColumnSetting unhandled.
                document.LoadXml(strXml);

                // ChildNodes[0] is the user-settings root; positions 0 to 5 under it are gid,
                // userid, create-time, columns, group-by and page, as SaveUserSetting writes them.
                gridEntity.GID = document.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = document.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(document.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                XmlNodeList childColumns = document.ChildNodes[0].ChildNodes[3].ChildNodes;
                for (int i = 0, j = childColumns.Count; i < j; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    // Column children are read by position: 0 name, 1 description, 2 index, 3
                    // width, 4 visible.
                    column.Name = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = document.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // page holds page-default at position 0 and page-pre at position 1.
                gridEntity.DefaultPrePageCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;

        }

        /// <summary>
        /// sql语句表别名
        /// </summary>
        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        }
        #endregion
    }
}

/*
 * Handles a client-list page: each request checks that a user is logged in, loads that user's
 * visible and operate ranges into hidden fields, and saves grid column settings that the browser
 * posts back. Settings arrive as JSON in either of two hidden fields and are merged into the
 * user's stored grid setting, or a new setting row is created if none exists. The stored setting
 * is an XML string written by SaveUserSetting and read back by GetSettingXml purely by child
 * position, so the two methods must keep the same element order. The row is found by user ID plus
 * the fixed type key in strType.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Xml;
using CalbeRo.Models;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
    public partial class CRMClientList : System.Web.UI.Page
    {
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Type key passed with the user ID to find this page's stored grid setting; changing it
        /// makes rows saved under the old key unreachable.
        /// </summary>
        private string strType = "46";
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID session value ends the request here, so every later step can assume
            // strUserID is set.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Server.Transfer hands the request to the error page; the return stops the rest
                // of Page_Load from running if control comes back.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The remaining session values are optional and the fields stay null when a key is
            // absent.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // Both ranges are fetched on every request, postbacks included, for the module key
            // "modCRMClientList", so the hidden fields always reflect the current ranges.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientList");
            hdRange.Value = "";
            hdRange.Value = "";

            // An operate range of exactly "4" disables the add, edit and delete images; any other
            // value leaves them enabled.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                imgAdd.Disabled = true;
                imgEdit.Disabled = true;
                imgDel.Disabled = true;
            }

            // The id query value is handed to the page through a hidden field, and an empty string
            // is stored when it is absent, so the field is never left holding an earlier value.
            if (Request.QueryString["id"] != null)
            {
                hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                hid_associatedno.Value = "";
            }
            if (!IsPostBack)
            {
            }
            // Column settings posted by the client are saved, then the field is cleared so the
            // rendered page does not post the same value again on the next postback.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            // The header field takes the same save path; if both fields are set, the first save
            // runs first, so a newly inserted row is found and updated by the second.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }
        /// <summary>
        /// 用户设置列保存
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The posted JSON becomes a group of columns plus a row count; a parse failure is
            // rethrown and ends the request.
            JsonColumnGroupEntity groupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntitys = new List<JsonColumnEntity>();
            CalbeRo.EntityDA.UserSettingDA userSettingDA = new CalbeRo.EntityDA.UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A non-null GID means a stored row was found for this user and type; otherwise a new
            // row is built.
            if (userSettingEntity.GID != null)//已有设置
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                // The posted ShowCount replaces the stored rows-per-page value.
                gridEntity.PagePreCount = groupEntity.ShowCount;
                // Each posted column is matched to a stored column by its caption; stored columns
                // with no posted match keep their values, and posted columns with no stored match
                // are ignored.
                foreach (JsonColumnEntity jsonColumnEntity in groupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // The break stops at the first stored column with the same caption, so
                        // duplicate captions only update the earliest one. Example: posted col3
                        // "Name", col4 2, col5 120 sets that column's Index to 2 and Width to 120.
                        if (gridColumnEntity.Description.Equals(jsonColumnEntity.col3))
                        {
                            gridColumnEntity.Description = jsonColumnEntity.col3;
                            gridColumnEntity.Width = jsonColumnEntity.col5;
                            gridColumnEntity.Index = jsonColumnEntity.col4;
                            // A col6 of -1 means no visibility was sent, so the stored
                            // VisibleState is kept.
                            if (jsonColumnEntity.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is serialized back to XML and written over the existing row.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int UpRes = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // A new row is created only when the posted JSON produced an object.
                if (groupEntity != null)
                {

                    userSettingEntity = new UserSettingEntity();
                    // A fresh GUID identifies both the setting row and the grid inside its XML.
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "WmsListGridSetting";
                    userSettingEntity.Description = "入库Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    string strUrl = Request.Url.ToString();
                    // The request URL is split at its last slash. Example: for a URL ending in
                    // /CRM/CRMClientList.aspx?id=5, Url keeps everything before that slash and
                    // Page becomes CRMClientList.aspx?id=5, query string included.
                    string strTempUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strTempPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strTempUrl;
                    userSettingEntity.Page = strTempPage;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New settings start with a default of 15 rows per page, while the active
                    // count comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = groupEntity.ShowCount;

                    List<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonColumnEntity in groupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // When a visibility is posted, the column's field name comes from col2;
                        // otherwise the name is chosen from the caption below and the column is
                        // stored with VisibleState 0.
                        if (jsonColumnEntity.col6 != -1)
                        {
                            gridColumnEntity.Name = jsonColumnEntity.col2;
                            gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                        }
                        else
                        {
                            // Only these fixed captions map to field names; any other caption
                            // falls to default and leaves Name unset.
                            switch (jsonColumnEntity.col3.Trim())
                            {
                                case "入库单号":
                                    gridColumnEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    gridColumnEntity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    gridColumnEntity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    gridColumnEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    gridColumnEntity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    gridColumnEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    gridColumnEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    gridColumnEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    gridColumnEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    gridColumnEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    gridColumnEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    gridColumnEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    gridColumnEntity.Name = "DODATE";
                                    break;
                                default:
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        // Caption, order and width are copied from the post whatever branch set
                        // the name.
                        gridColumnEntity.Description = jsonColumnEntity.col3;
                        gridColumnEntity.Index = jsonColumnEntity.col4;
                        gridColumnEntity.Width = jsonColumnEntity.col5;
                        gridColumnEntityList.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = gridColumnEntityList;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int UpRes = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The value returned by the insert is written into the page so the client can
                    // read the save result.
                    dvSaveState.InnerHtml = UpRes.ToString();
                }
            }
        }

        #region 参数处理
        /// <summary>
        /// 获取POST过来的用户Table设置值
        /// </summary>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGrouEntity = new JsonColumnGroupEntity();
            try
            {
                // Deserialization replaces the empty instance created above, so the method returns
                // whatever the JSON helper produces.
                jsonColumnGrouEntity = JsonHelper.JSON.Instance.ToObject<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return jsonColumnGrouEntity;
        }
        #endregion

        #region  列设置
        /// <summary>
        /// 用户设置列
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The XML shape is user-settings holding gid, userid, create-time, columns (one column
            // per grid column with name, description, index, width, visible), group-by, then page
            // with page-default and page-pre; GetSettingXml depends on this exact order.
            XmlDocument doc = new XmlDocument();
            XmlElement em_root = doc.CreateElement("user-settings");
            XmlElement em_gid = doc.CreateElement("gid");
            em_gid.InnerText = gridEntity.GID; em_root.AppendChild(em_gid);
            XmlElement em_userId = doc.CreateElement("userid");
            em_userId.InnerText = gridEntity.UserID; em_root.AppendChild(em_userId);
            XmlElement em_createTime = doc.CreateElement("create-time");
            em_createTime.InnerText = gridEntity.CreateTime.ToString(); em_root.AppendChild(em_createTime);

            XmlElement em_columns = doc.CreateElement("columns");
            // Columns are written in list order, not sorted by Index; the Index value is stored in
            // each column's own element.
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                #region 节点
                XmlElement em_column = doc.CreateElement("column");
                XmlElement em_name = doc.CreateElement("name");
                em_name.InnerText = gridColumnEntity.Name;
                em_column.AppendChild(em_name);
                XmlElement em_description = doc.CreateElement("description");
                em_description.InnerText = gridColumnEntity.Description;
                em_column.AppendChild(em_description);
                XmlElement em_index = doc.CreateElement("index");
                em_index.InnerText = gridColumnEntity.Index.ToString();
                em_column.AppendChild(em_index);
                XmlElement em_width = doc.CreateElement("width");
                em_width.InnerText = gridColumnEntity.Width.ToString();
                em_column.AppendChild(em_width);
                XmlElement em_visible = doc.CreateElement("visible");
                em_visible.InnerText = gridColumnEntity.VisibleState.ToString();
                em_column.AppendChild(em_visible);
                #endregion
                em_columns.AppendChild(em_column);
            }
            em_root.AppendChild(em_columns);

            XmlElement em_groupBy = doc.CreateElement("group-by");
            em_groupBy.InnerText = gridEntity.GroupBy; em_root.AppendChild(em_groupBy);

            XmlElement em_page = doc.CreateElement("page");
            XmlElement em_pageDefault = doc.CreateElement("page-default");
            em_pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            em_page.AppendChild(em_pageDefault);
            XmlElement em_pagePre = doc.CreateElement("page-pre");
            em_pagePre.InnerText = gridEntity.PagePreCount.ToString();
            em_page.AppendChild(em_pagePre);
            em_root.AppendChild(em_page);
            // The root is the document's only child, which is why GetSettingXml can take
            // ChildNodes[0] as the root.
            doc.AppendChild(em_root);
            return doc;
        }

        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument settingDoc = new XmlDocument();
            // With no resolver set, external references in the stored XML are not fetched while
            // loading.
            settingDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                settingDoc.LoadXml(strXml);
                // Root children are read by position: 0 gid, 1 userid, 2 create-time, 3 columns, 4
                // group-by, 5 page. Missing or reordered elements cause an index or parse
                // exception, which is rethrown.
                gridEntity.GID = settingDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = settingDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(settingDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                // Each child of the columns element becomes one GridColumnEntity, in stored order.
                int columnsCount = settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnsCount; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    // Each column node is read as name, description, index, width, visible.
                    columnEntity.Name = settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility must be integer text; a non-numeric value makes
                    // int.Parse throw and stops the load.
                    columnEntity.Index = int.Parse(settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntityList.Add(columnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = settingDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds the default count first and the rows-per-page count
                // second, as written by SaveUserSetting.
                gridEntity.DefaultPrePageCount = int.Parse(settingDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(settingDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion


        #region 参数
        // 表格 列字段名称 
        public enum SqlName
        {
            /// <summary>
            /// Explicit values 0 through 4 fix each member's integer, so reordering the
            /// declarations would not change them.
            /// </summary>
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4,
        }
        /// <summary>
        /// 表格 列字段
        /// </summary>
        private string strColumnVal;


        /// <summary>
        /// 用户ID
        /// </summary>
        public string strUserID;
        /// <summary>
        /// 企业ID
        /// </summary>
        public string strCompanyID;
        /// <summary>
        /// 显示名
        /// </summary>
        public string strShowName;

        /// <summary>
        /// 部门名称
        /// </summary>
        public string strDeptName;
        #endregion
    }
}

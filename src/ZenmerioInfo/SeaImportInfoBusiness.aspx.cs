/*
 * Drives a grid page tied to a bill id. Page_Load checks the session user and keeps the id from
 * the query string in hid_BSNO on the first request. It saves any column layout the client posted
 * through hid_setting or hid_header, then disables the add, edit and delete images when the
 * operate-range rule fails. Layouts are stored per user and type 3 through UserSettingDA as an XML
 * string: SaveUserSetting writes that XML and GetSettingXml reads it back by position, so both
 * must keep the same element order. btDel_Click asks T_ALL_DA whether a record may be deleted and
 * shows any refusal in the browser.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections;
using System.Xml;
using CalbeRo.Log;
using CalbeRo;

namespace CalbeRo.ZenmerioInfo
{
    public class SeaImportInfoBusiness : System.Web.UI.Page
    {
        /// <summary>
        /// Data access used only by btDel_Click.
        /// </summary>
        private EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Holds the JSON last taken from a hidden field before it is saved.
        /// </summary>
        private string strColumnVal; // Grid列设置
        /// <summary>
        /// User-setting type used to look up this page's layout. The insert path stores Type 3
        /// directly, so the two values must stay equal.
        /// </summary>
        private string strType = "3";
        public string strUserID;

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected HtmlImage imgAdd;
        protected HtmlImage imgEdit;
        protected HtmlImage imgDel;
        protected HtmlImage imgFresh;
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlInputHidden hid_BSNO;
        protected HtmlInputHidden hid_id;
        protected HtmlInputHidden hid_LETTERNAME;
        protected Button btDel;
        protected HtmlGenericControl dvSaveState;
        /// <summary>
        /// hdRangeV and hdRangeO are written on every request, postbacks included, so the page
        /// always receives the current ranges.
        /// </summary>
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;

        protected void Page_Load(object sender, EventArgs e)
        {
            //* 页面链接状态确认
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The bill id is copied only on the first request. Postbacks keep the value posted
            // back in hid_BSNO, and the range checks below rely on it.
            if (!IsPostBack)
            {
                // 取得ID
                if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                {
                    hid_BSNO.Value = Request.QueryString["id"].ToString().Trim();
                }
                else
                {
                    hid_BSNO.Value = "";
                }
            }

            // 判断是否是用户Gird设置保存
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }

            // 判断是否是用户Gird设置保存
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }

            // The rule matches the receipt list. Nothing happens when the visible and operate
            // ranges are equal. Otherwise 0 changes nothing, 1 to 3 disable the images when the
            // company, department or person lookup for hid_BSNO returns empty, and 4, which
            // hdenabled=false also forces, disables them outright.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaImportList");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaImportList");
            if (Request.QueryString["hdenabled"] != null)
            {
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdRangeO.Value = "4";
                }
            }
            string sRet = "";
            if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
            {
                if (hdRangeO.Value.Trim().Equals("0"))
                {
                }
                else if (hdRangeO.Value.Trim().Equals("1"))
                {
                    sRet = RangeDA.GetSeaImportListCompany(strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (sRet == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("2"))
                {
                    sRet = RangeDA.GetSeaImportListDEPT(strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (sRet == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("3"))
                {
                    sRet = RangeDA.GetSeaImportListPerson(strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (sRet == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("4"))
                {
                    imgAdd.Disabled = true;
                    imgEdit.Disabled = true;
                    imgDel.Disabled = true;
                }

            }

        }
        /// <summary>
        /// 删除点击确认状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            // Runs only when a row id has been placed in hid_id.
            if (hid_id.Value.Trim() != "")
            {
                // An empty reply from GetTopLetterDel ends the handler without output. Any other
                // text is shown in a browser alert, followed by a step back in history.
                string sRet = T_ALL_DA.GetTopLetterDel(hid_id.Value.Trim(), hid_LETTERNAME.Value.Trim(), strUserID.Trim());
                if (sRet == "")
                {
                    return;
                }
                else
                {
                    Response.Write("<script>alert('" + sRet + "');history.back();</script>");
                }
            }
        }
        /// <summary>
        /// 保存用户列表设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //得到Post的grid参数
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            // The returned entity is used without a null check, so the lookup must return an
            // object. A null GID means no layout is stored yet and leads to the insert path.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> Columns = new List<GridColumnEntity>();

                // Update path: the stored XML is parsed and the posted page size replaces
                // PagePreCount. Each posted column is matched to a stored one by description and
                // takes the posted width and index; it takes the posted visibility only when col6
                // is not -1. Posted columns with no matching description are ignored, and stored
                // columns that were not posted keep their values.
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;

                foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity row in gridEntity.Columns)
                    {
                        if (row.Description.Equals(item.col3))
                        {
                            row.Description = item.col3;
                            row.Width = item.col5;
                            row.Index = item.col4;
                            if (!item.col6.Equals(-1))
                            {
                                row.VisibleState = item.col6;
                            }
                            break;
                        }
                    }
                }

                // The whole rebuilt XML replaces the stored string.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int iResult = userSettingDA.UpdateUserSetting(userSettingEntity);

            }
            else
            {
                if (jsonColumnGroupEntity != null)
                {
                    // New layout: a fresh GID names both the setting and the grid. The request
                    // address is split at its last slash, so for an address ending in
                    // /ZenmerioInfo/SeaImportInfoBusiness.aspx?id=7, Page becomes
                    // SeaImportInfoBusiness.aspx?id=7 with the query string included, and Url is
                    // everything before that slash.
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "SeaImportInfoBusinessGridSetting";
                    userSettingEntity.Description = "业务函电Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 3;
                    string strFullUrl = Request.Url.ToString();
                    string strPath = strFullUrl.Substring(0, strFullUrl.LastIndexOf("/"));
                    string strFileName = strFullUrl.Substring(strFullUrl.LastIndexOf("/") + 1, strFullUrl.Length - strFullUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strPath;
                    userSettingEntity.Page = strFileName;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current size comes from the
                    // posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity row = new GridColumnEntity();
                        // A column whose col6 is not -1 takes its name from col2 and its posted
                        // visibility. When col6 is -1, the name is chosen from the column's
                        // description among four known titles; any other title leaves Name unset,
                        // and visibility is set to 0.
                        if (!item.col6.Equals(-1))
                        {
                            row.Name = item.col2;
                            row.VisibleState = item.col6;
                        }
                        else
                        {
                            switch (item.col3.Trim())
                            {
                                case "函电名称":
                                    row.Name = "LETTERNAME";
                                    break;
                                case "签发人":
                                    row.Name = "INPUTBY";
                                    break;
                                case "签发时间":
                                    row.Name = "INPUTTIME";
                                    break;
                                case "最后更新时间":
                                    row.Name = "UpdateTime";
                                    break;
                                default:
                                    break;
                            }
                            row.VisibleState = 0;
                        }
                        row.Description = item.col3;
                        row.Index = item.col4;
                        row.Width = item.col5;
                        Columns.Add(row);
                    }
                    gridEntity.Columns = Columns;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int iResult = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is written into dvSaveState so the page can show it.
                    dvSaveState.InnerHtml = iResult.ToString();
                }
            }
        }
        /// <summary>
        /// 得到Post过来的值
        /// </summary>
        /// <param name="tempValue">Post的参数值</param>
        /// <returns>Grid请求参数</returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // Any deserialization or cast error is rethrown to the caller. Neither
                // SaveColumnSetting nor Page_Load catches it, so a malformed layout ends the
                // request with an exception.
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// 保存用户Grid设置信息
        /// </summary>
        /// <param name="gridEntity">Grid实体</param>
        /// <returns>保存的Xml</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The root user-settings gets its children in a fixed order: gid, userid, create-time,
            // columns, group-by and page. GetSettingXml reads them by these positions, so
            // inserting or reordering elements breaks loading. No XML declaration is added, which
            // keeps the root at ChildNodes[0].
            XmlDocument settingXmlDocument = new XmlDocument();
            XmlElement root = settingXmlDocument.CreateElement("user-settings"); //'创建根结点

            //创建子元素gid
            XmlElement gid = settingXmlDocument.CreateElement("gid"); //'创建子结点
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid); //'加入到root

            //创建子元素userid
            XmlElement userid = settingXmlDocument.CreateElement("userid"); //'创建子结点
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid); //加入到root

            //创建子元素create-time
            XmlElement createtime = settingXmlDocument.CreateElement("create-time"); //'创建子结点
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime); //加入到root

            //创建子元素columns
            XmlElement columns = settingXmlDocument.CreateElement("columns"); //'创建子结点
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                // Each column holds name, description, index, width and visible, in this order.
                XmlElement column1 = settingXmlDocument.CreateElement("column"); //'创建子结点
                XmlElement name = settingXmlDocument.CreateElement("name"); //'创建子结点
                name.InnerText = column.Name;
                column1.AppendChild(name); //'加入到column1

                //创建子元素description
                XmlElement description = settingXmlDocument.CreateElement("description"); //'创建子结点
                description.InnerText = column.Description;
                column1.AppendChild(description); //'加入到column1

                //创建子元素index
                XmlElement index = settingXmlDocument.CreateElement("index"); //'创建子结点
                index.InnerText = column.Index.ToString();
                column1.AppendChild(index); //加入到column1

                //创建子元素width
                XmlElement width = settingXmlDocument.CreateElement("width"); //'创建子结点
                width.InnerText = column.Width.ToString();
                column1.AppendChild(width); //加入到column1

                //创建子元素visible
                XmlElement visible = settingXmlDocument.CreateElement("visible"); //'创建子结点
                visible.InnerText = column.VisibleState.ToString();
                column1.AppendChild(visible); //'加入到column1

                columns.AppendChild(column1); //'加入到columns
            }
            root.AppendChild(columns); //'加入到root

            //创建子元素group-by
            XmlElement groupby = settingXmlDocument.CreateElement("group-by"); //'创建子结点
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            //创建子元素page
            XmlElement page = settingXmlDocument.CreateElement("page"); //'创建子结点
            XmlElement pagedefault = settingXmlDocument.CreateElement("page-default"); //'创建子结点
            pagedefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pagedefault); //'加入到page

            // page holds page-default first and page-pre second, the order GetSettingXml expects.
            XmlElement pagepre = settingXmlDocument.CreateElement("page-pre"); //'创建子结点
            pagepre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagepre); //'加入到page
            root.AppendChild(page);

            settingXmlDocument.AppendChild(root); //'把root加入到文档中

            return settingXmlDocument;
        }

        /// <summary>
        /// 根据数据库中设置取得用户的Grid设置
        /// </summary>
        /// <param name="strXml">设置xml</param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity GridEntity = new GridEntity();
            try
            {
                // Reads by position: ChildNodes[0] is the root, and its children 0 to 5 are gid,
                // userid, create-time, columns, group-by and page. For each column only name,
                // description, index and width are read; the visible element is not read back.
                // create-time must parse as a DateTime and the numbers as integers, or the
                // exception is rethrown.
                xmlDoc.LoadXml(strXml);
                GridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                GridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                GridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                for (int i = 0, j = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < j; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                GridEntity.Columns = gridColumnEntityList;
                GridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                GridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                GridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return GridEntity;
        }

        /// <summary>
        /// 数据库中存放的名称
        /// </summary>
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
    }
}

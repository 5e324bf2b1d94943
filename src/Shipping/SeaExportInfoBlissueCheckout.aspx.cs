/*
 * Handles a page that checks out bills for issuing. For each selected bill number, it records a
 * checkout together with the values of hdEXPRESSCORP and hdEXPRESSNO, then reports numbers that
 * were already issued or not yet signed for. It also stores the user's grid column layout:
 * Page_Load passes JSON from hid_setting or hid_header to SaveColumnSetting, which merges into or
 * creates an XML layout keyed by the session user and type 8. SaveUserSetting writes that XML in a
 * fixed element order, and GetSettingXml reads it back by position, accepting columns that lack
 * the visible element.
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

using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml.XPath;


namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueCheckout : System.Web.UI.Page
    {
        #region 【变量】...
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        string strColumnVal = "";
        public string strUserID = "";
        /// <summary>
        /// Lookup key for this page's stored layout. The insert path writes the matching numeric
        /// Type 8, and a mismatch would leave a saved layout unfindable.
        /// </summary>
        private String strType = "8";

        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        #endregion 【变量】...
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            // hid_userid is refreshed on every request, including postbacks. btAdd_Click runs
            // after Page_Load and reads the user id from this field, so it sends the session's id
            // rather than whatever was posted.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hid_userid.Value = strUserID;
            }
            else
            {
                // Without a session user, control moves to the error page, and the return stops
                // the rest of Page_Load.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
            }
            // Each hidden field is emptied after its save, so the value renders back blank and the
            // next postback does not store it again.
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

        #region
        /// <summary>
        /// Checks out each selected bill number in order, with one data-access call per number. A
        /// return of "1" or "2" stops at once with an error alert and history.back, so later
        /// numbers are not sent. An empty return counts as success and produces no message. A
        /// return starting "3+" or "4+" carries a bill number after the prefix, which is collected
        /// for a single alert after the loop.
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            string BSNOsign = ""; //返回被签发过的提单
            string BSNOsign2 = ""; //返回没发签发的提单
            // Empty entries are dropped, so ",A,,B" yields A and B. An empty or all-comma value
            // yields none, which leads to the select-first alert.
            string[] BSNOs = hid_id.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (BSNOs.Length > 0)
            {

                for (int i = 0; i < BSNOs.Length; i++)
                {

                    string strreturnValue = T_ALL_DA.GetOpBlissueCheckoutInsert(hid_userid.Value, BSNOs[i].Trim(), hdEXPRESSCORP.Value.Trim(), hdEXPRESSNO.Value.Trim()); //插入签出信息

                    if ("1".Equals(strreturnValue))
                    {
                        Response.Write("<script>alert('提单签发管理表op_blissue插入(删除回复)操作出错！');history.back();</script>");
                        return;
                    }

                    if ("2".Equals(strreturnValue))
                    {
                        Response.Write("<script>alert('提单签发管理表op_blissue插入操作出错！');history.back();</script>");
                        return;
                    }

                    // Trace: a return of "4+B1" reaches this branch, has prefix "4+", and appends
                    // "B1," to BSNOsign. Any other non-empty code produces no message.
                    if ("".Equals(strreturnValue) == false && "1".Equals(strreturnValue) == false && "2".Equals(strreturnValue) == false)
                    {
                        string temp = strreturnValue.Substring(0, 2);
                        if (temp == "3+")   //3+"+bsno+"+"表示此提单没有签收故不能签发 被回复
                        {
                            BSNOsign2 = BSNOsign2 + strreturnValue.Substring(2, strreturnValue.Length - 2) + ",";
                        }
                        if (temp == "4+")   //返回被签发过的提单
                        {
                            BSNOsign = BSNOsign + strreturnValue.Substring(2, strreturnValue.Length - 2) + ",";
                        }
                    }

                }
                // Only one alert is written. Already-issued bills take precedence, so not-signed
                // bills go unreported when both lists are filled. The trailing comma is removed
                // first, so "B1,B2," is shown as "B1,B2".
                if (BSNOsign != "")      //返回被签发过的提单
                {

                    BSNOsign = BSNOsign.Substring(0, BSNOsign.Length - 1).Trim();
                    Response.Write("<script>alert('提单“" + BSNOsign + "”已经签发，不再重复签发！');history.back();</script>");
                }
                else if (BSNOsign2 != "")  //没有发签收
                {
                    BSNOsign2 = BSNOsign2.Substring(0, BSNOsign2.Length - 1).Trim();
                    Response.Write("<script>alert('提单“" + BSNOsign2 + "”没有签收，因此不能签发！');history.back();</script>");
                }

                else
                {
                }
            }
            else
            {
                Response.Write("<script>alert('请先选中要签发的数据！');history.back();</script>");
            }

        }
        #endregion

        //保存Column配置
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Merges the posted column JSON into the stored layout for this user and type 8. When
            // the fetched entity has a null GID, a new layout is inserted instead.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // Update path: posted columns are matched to stored ones by caption (col3), and
            // unmatched captions are skipped, so the stored column set stays the same.
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntityOrg = null;
                IList<GridColumnEntity> columnOrgs = new List<GridColumnEntity>();
                gridEntityOrg = GetSettingXml(userSettingEntity.Xml);
                // Only the current page size changes here; the default page size and grouping are
                // kept.
                gridEntityOrg.PagePreCount = jsonColumnGroupEntity.ShowCount;
                foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                {

                    {//添加显示的列

                        foreach (GridColumnEntity columnOrg in gridEntityOrg.Columns)
                        {
                            if (columnOrg.Description.Equals(item.col3))
                            {
                                columnOrg.Description = item.col3;
                                columnOrg.Width = item.col5;
                                columnOrg.Index = item.col4;
                                // A col6 of -1 keeps the stored visibility; any other value
                                // overwrites it.
                                if (item.col6 != -1)
                                {
                                    columnOrg.VisibleState = item.col6;
                                }
                                // Only the first stored column with a matching caption is updated.
                                break;
                            }
                        }

                    }
                }
                //替换原来的列


                userSettingEntity.Xml = SaveUserSetting(gridEntityOrg).OuterXml;

                // The full XML is rewritten, and the update's returned count is not shown on the
                // page.
                int iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                return;
            }
            else
            {
                // A layout is created only when the JSON produced a non-null object.
                if (jsonColumnGroupEntity != null)
                {
                    #region 插入
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "SeaExportInfoBlissueCheckoutGridSetting";
                    userSettingEntity.Description = "提单签出Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 8;//海运出口

                    // Splits the request URL at its last '/': a/b/Page.aspx stores a/b as Url and
                    // Page.aspx as Page.
                    string strUrl = Request.Url.ToString();
                    string UrlPart1 = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string UrlPart2 = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    userSettingEntity.Url = UrlPart1;
                    userSettingEntity.Page = UrlPart2;
                    userSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with a default page size of 15 and no grouping, while
                    // the posted ShowCount becomes the current page size.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        // With col6 present (not -1), col2 gives the field name and col6 the
                        // visibility. Otherwise the name comes from the caption map below and
                        // visibility starts at 0.
                        if (item.col6 != -1)
                        {
                            columnEntity.Name = item.col2;
                            columnEntity.VisibleState = item.col6;
                        }
                        else
                        {
                            // Caption-to-field map for this grid. A caption missing from the list
                            // leaves Name unassigned here.
                            switch (item.col3.Trim())
                            {
                                case "主提单号": columnEntity.Name = "MBLNO"; break;
                                case "船名": columnEntity.Name = "VESSEL"; break;
                                case "航次": columnEntity.Name = "VOYNO"; break;
                                case "ETD": columnEntity.Name = "ETD"; break;
                                case "客户名称": columnEntity.Name = "CUSTOMERNAME"; break;
                                case "结算方式": columnEntity.Name = "STLNAME"; break;
                                case "目的港": columnEntity.Name = "PORTDISCHARGE"; break;
                                case "船公司": columnEntity.Name = "CARRIER"; break;
                                case "签单方式": columnEntity.Name = "ISSUETYPE"; break;

                            }
                            columnEntity.VisibleState = 0;
                        }
                        // The caption is stored unchanged because the update path matches on it
                        // later.
                        columnEntity.Description = item.col3;

                        columnEntity.Index = item.col4;
                        columnEntity.Width = item.col5;
                        columns.Add(columnEntity);
                    }
                    gridEntity.Columns = columns;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int iResult = userSettingDA.InsertUserSetting(userSettingEntity);
                    // Writes the insert's return value into the page so the result of the save can
                    // be seen.
                    dvSaveState.InnerHtml = iResult.ToString();
                    #endregion 
                    return;
                }
            }
        }
        /// <summary>
        /// Deserializes and casts the posted JSON. Parse or cast failures propagate out of
        /// Page_Load.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroup = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroup = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroup;
        }

        /// <summary>
        /// 保存表头列相互之间的顺序，并返回
        /// </summary>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order is fixed as gid, userid, create-time, columns, group-by, page because
            // GetSettingXml reads by position. No XML declaration is added, so the root stays at
            // ChildNodes[0].
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement xmlElement = xmlDocument.CreateElement("user-settings");
            XmlElement xmlElementGid = xmlDocument.CreateElement("gid");
            xmlElementGid.InnerText = gridEntity.GID;
            xmlElement.AppendChild(xmlElementGid);

            XmlElement xmlElementUserID = xmlDocument.CreateElement("userid");
            xmlElementUserID.InnerText = gridEntity.UserID;
            xmlElement.AppendChild(xmlElementUserID);

            XmlElement xmlElementCreateTime = xmlDocument.CreateElement("create-time");
            // Written in the current culture's default format and read with DateTime.Parse, so the
            // culture settings must match between save and load.
            xmlElementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlElement.AppendChild(xmlElementCreateTime);

            XmlElement xmlElementColumns = xmlDocument.CreateElement("columns");
            // Each column gets name, description, index, width and visible in that order.
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement xmlElementColumn = xmlDocument.CreateElement("column");
                XmlElement xmlElementName = xmlDocument.CreateElement("name");
                xmlElementName.InnerText = item.Name;
                xmlElementColumn.AppendChild(xmlElementName);

                XmlElement xmlElementDesc = xmlDocument.CreateElement("description");
                xmlElementDesc.InnerText = item.Description;
                xmlElementColumn.AppendChild(xmlElementDesc);

                XmlElement xmlElementIndex = xmlDocument.CreateElement("index");
                xmlElementIndex.InnerText = item.Index.ToString();
                xmlElementColumn.AppendChild(xmlElementIndex);

                XmlElement xmlElementWidth = xmlDocument.CreateElement("width");
                xmlElementWidth.InnerText = item.Width.ToString();
                xmlElementColumn.AppendChild(xmlElementWidth);

                XmlElement xmlElementVisible = xmlDocument.CreateElement("visible");
                xmlElementVisible.InnerText = item.VisibleState.ToString();
                xmlElementColumn.AppendChild(xmlElementVisible);

                xmlElementColumns.AppendChild(xmlElementColumn);
            }
            xmlElement.AppendChild(xmlElementColumns);

            XmlElement xmlElementGroupBy = xmlDocument.CreateElement("group-by");
            xmlElementGroupBy.InnerText = gridEntity.GroupBy;
            xmlElement.AppendChild(xmlElementGroupBy);

            XmlElement xmlElementPage = xmlDocument.CreateElement("page");
            XmlElement xmlElementPageDefault = xmlDocument.CreateElement("page-default");
            xmlElementPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlElementPage.AppendChild(xmlElementPageDefault);

            XmlElement xmlElementPagePre = xmlDocument.CreateElement("page-pre");
            xmlElementPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlElementPage.AppendChild(xmlElementPagePre);

            xmlElement.AppendChild(xmlElementPage);
            xmlDocument.AppendChild(xmlElement);
            return xmlDocument;
        }

        /// <summary>
        /// Reads the layout back by child position rather than by element name. A missing required
        /// node or non-numeric text throws, and the surrounding save fails.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEntities = new List<GridColumnEntity>();
                //column节点
                int iColumnNodeCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumnNodeCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    //column节点的子节点
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    gridColumnEntity.Index = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Visibility is optional here: a column with only four children keeps whatever
                    // VisibleState a new GridColumnEntity has, so layouts stored without the
                    // visible element still load.
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columnEntities.Add(gridColumnEntity);
                }
                gridEntity.Columns = columnEntities;
                // group-by and page are read as root children 4 and 5, matching the order
                // SaveUserSetting writes.
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

    }
}

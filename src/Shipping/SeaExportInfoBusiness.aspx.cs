/*
 * Drives a grid page tied to one business id. Each request needs a session user, then saves any
 * posted grid layout, then sets the button permissions, and a postback from btDel deletes the
 * selected letters. Layout saving takes JSON from the hidden fields through GetPostEntity into a
 * JsonColumnGroupEntity, then merges it into, or builds, a GridEntity. SaveUserSetting turns that
 * GridEntity into XML before UserSettingDA updates or inserts it, and GetSettingXml reads it back
 * by element position, so the two methods share one fixed layout. Permission results are left in
 * hdRangeV, hdRangeO and the Disabled flags of the three images, and btDel_Click relies on those
 * flags because Page_Load runs first.
 */
using System;
using System.Web;
using System.Xml;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.Models;
using JsonHelper;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBusiness : System.Web.UI.Page
    {
        #region 实例化对象
        /// <summary>
        /// Created with each page instance and used by the permission lookups and by the delete
        /// handler.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// 列的类型
        /// </summary>
        public enum SqlName
        {
            NAME,//对应列名
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        #endregion

  
        #region 成员
        private string strColumnVal;
        public string strUserID;
        /// <summary>
        /// The lookup uses this string while a newly inserted setting stores Type = 3. Both must
        /// name the same number, or a saved layout is never found again and a new record is
        /// inserted on every save.
        /// </summary>
        private string strType = "3";//订舱通知单对应YY_USERSETTING表里的类型
        #endregion

        #region 公共方法
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every request, postback or not, needs a USERID in the session. Without one the
            // request goes to the error page, Server.Transfer ends the response, and nothing below
            // runs.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            //首次Load
            if (!IsPostBack)
            {
                // hid_BSNO is set only on the first load; on postbacks its posted value is kept,
                // so the business id used by the permission lookups survives round trips.
                if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                {
                    hid_BSNO.Value = Request.QueryString["id"].ToString().Trim();//传值
                }
                else
                {
                    hid_BSNO.Value = "topseaeusername129481962859531250";//测试用
                }
            }
            #region 表格设置

            // Grid layout changes arrive as JSON in hid_setting or hid_header. Each non-empty one
            // is saved and then cleared, so the same layout is not saved again when the form next
            // posts back.
            if (this.hid_setting.Value.Trim() != "")
            {
                this.strColumnVal = this.hid_setting.Value.Trim();
                //保存表格设置
                this.SaveColumnSetting(this.strColumnVal);
                this.hid_setting.Value = "";
            }
            if (this.hid_header.Value.Trim() != "")
            {
                this.strColumnVal = this.hid_header.Value.Trim();
                //保存表格设置
                this.SaveColumnSetting(this.strColumnVal);
                this.hid_header.Value = "";
            }

            #endregion

            #region 权限设置

            // The visible and operate ranges for the order management module go into hidden fields
            // so the client sees them too; both are strings compared after Trim.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modOrderManagement");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(this.strUserID.Trim(), "modOrderManagement");

            //通过hd控件禁用
            if (Request.QueryString["hdenabled"] != null)
            {
                // Forcing the operate range to 4 disables the buttons below unless the visible
                // range is also 4, since equal ranges skip every control change.
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdRangeO.Value = "4";
                }
            }
            string strGids = "";
            //只有当 查看和操作权限不对等时 才对控件控制
            if (!hdRangeV.Value.Trim().Equals(hdRangeO.Value.Trim()))
            {
                if (hdRangeO.Value.Trim().Equals("0"))
                {
                    //do nothing
                }
                else if (hdRangeO.Value.Trim().Equals("1"))
                {
                    strGids = RangeDA.GetOrderManagementCompany(this.strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (strGids == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("2"))
                {
                    strGids = RangeDA.GetOrderManagementDEPT(this.strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (strGids == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("3"))
                {
                    strGids = RangeDA.GetOrderManagementPerson(this.strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (strGids == "")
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
            #endregion

        }

        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            // Page_Load runs before this click handler, so imgDel.Disabled already holds this
            // request's permission result, and the handler then does nothing even though the post
            // arrived.
            if (imgDel.Disabled)
            {
                return;
            }
            string strResult = "";
            // Nothing happens when no ids were posted; hid_LETTERNAME travels with the ids to the
            // delete call.
            if (hid_id.Value.Trim() != "")
            {
                //删除函电
                strResult = T_ALL_DA.GetTopLetterDel(hid_id.Value.Trim(), hid_LETTERNAME.Value.Trim(), strUserID.Trim());
                // Any returned text is shown in an alert before the browser goes back one page; an
                // empty result writes nothing.
                if (strResult != "")
                {
                    Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                }
                else
                {
                    return;
                }
            }
        }
        #endregion

        #region 私有方法
     
        /// <summary>
        /// Turns posted JSON into a stored grid setting for this user and type. If a setting
        /// already exists, its XML is parsed and each posted column is matched to a stored column
        /// by Description (col3). A match takes width col5, index col4 and, unless col6 is -1,
        /// visibility col6, while posted columns with no match are dropped. Otherwise a new setting
        /// with a fresh GID is built from the posted columns and inserted, and the insert's return
        /// value is shown in dvSaveState.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity postEntity = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> entities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity uEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            int rtn;
            if (uEntity.GID != null)
            {
                uEntity.ModifiedUser = this.strUserID;
                GridEntity temp = null;
                IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                temp = GetSettingXml(uEntity.Xml);
                // The page size follows the post, while DefaultPrePageCount keeps the stored
                // value.
                temp.PagePreCount = postEntity.ShowCount;
                foreach (JsonColumnEntity item in postEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity column in temp.Columns)
                    {
                        if (column.Description.Equals(item.col3))
                        {
                            column.Description = item.col3;
                            column.Width = item.col5;
                            column.Index = item.col4;
                            // A col6 of -1 keeps the stored visibility.
                            if (item.col6 != -1)
                                column.VisibleState = item.col6;
                            break;
                        }
                    }
                }
                // The merged grid is serialized by SaveUserSetting in the layout GetSettingXml
                // reads, so later posts can merge into it again.
                uEntity.Xml = this.SaveUserSetting(temp).OuterXml;
                rtn = userSettingDA.UpdateUserSetting(uEntity);
            }
            else
            {
                if (postEntity!=null)
                {
                    uEntity = new UserSettingEntity();
                    uEntity.GID = Guid.NewGuid().ToString();
                    uEntity.Name = "SeaExportInfoBusinessGridSetting";
                    uEntity.Description = "业务函电Grid设置";
                    uEntity.UserID = strUserID;
                    uEntity.Type = 3;
                    // For a request URL ending in /Shipping/SeaExportInfoBusiness.aspx?id=A1, Url
                    // gets everything before the last slash and Page gets
                    // SeaExportInfoBusiness.aspx?id=A1, query string included.
                    string tempUrl = Request.Url.ToString();
                    string condition = tempUrl.Substring(0, tempUrl.LastIndexOf("/"));
                    string pageName = tempUrl.Substring(tempUrl.LastIndexOf("/") + 1, tempUrl.Length - tempUrl.LastIndexOf("/") - 1);
                    uEntity.Url = condition;
                    uEntity.Page = pageName;
                    uEntity.CreateUser = strUserID;
                    //保存
                    GridEntity temp = new GridEntity();
                    temp.GID = uEntity.GID;
                    temp.UserID = strUserID;
                    temp.GroupBy = "";
                    // New settings start with a default page size of 15 and no grouping.
                    temp.DefaultPrePageCount = 15;
                    temp.PagePreCount = postEntity.ShowCount;
                    IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in postEntity.JsonColumnEntities)
                    {
                        GridColumnEntity column = new GridColumnEntity();
                        // A col6 other than -1 supplies both the name (col2) and the visibility.
                        // With -1, the name comes from the caption in col3 and the column is
                        // stored with visibility 0; a caption outside the four listed leaves Name
                        // unset.
                        if (item.col6 != -1)
                        {
                            column.Name = item.col2;
                            column.VisibleState = item.col6;
                        }
                        else
                        {
                            switch (item.col3.Trim())
                            {
                                case "函电名称":
                                    column.Name = "LETTERNAME";
                                    break;
                                case "签发人":
                                    column.Name = "INPUTBY";
                                    break;
                                case "签发时间":
                                    column.Name = "INPUTTIME";
                                    break;
                                case "最后更新时间":
                                    column.Name = "UpdateTime";
                                    break;
                                default:
                                    break;
                            }
                            column.VisibleState = 0;
                        }
                        column.Description = item.col3;
                        column.Index = item.col4;
                        column.Width = item.col5;
                        Columns.Add(column);
                    }
                    temp.Columns = Columns;
                    uEntity.Xml = this.SaveUserSetting(temp).OuterXml;
                    rtn = userSettingDA.InsertUserSetting(uEntity);
                    dvSaveState.InnerHtml = rtn.ToString();
                }
            }
        }
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // Deserializes with JSON.Instance.ToObject and casts the result. A parse failure, or a
            // result of another type, throws and leaves Page_Load, so nothing is saved for that
            // post.
            JsonColumnGroupEntity temp = new JsonColumnGroupEntity();
            try
            {
                temp = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }
            return temp;
        }

        /// <summary>
        /// 保存用户表格设置
        /// </summary>
        /// <param name="gridEntity"></param>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Builds the user-settings XML with a fixed child order: gid, userid, create-time,
            // columns, group-by, page. GetSettingXml reads these by position, so any change to
            // this order must be made there too. No XML declaration is added, which keeps the root
            // at ChildNodes[0] when the string is loaded again.
            XmlDocument xmlDocument = new XmlDocument();

            XmlElement xmlRoot = xmlDocument.CreateElement("user-settings");

            //gid
            XmlElement xmlGid = xmlDocument.CreateElement("gid");
            xmlGid.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(xmlGid);
            //userid
            XmlElement xmlUserID = xmlDocument.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(xmlUserID);
            //createtime
            XmlElement xmlCreateTime = xmlDocument.CreateElement("create-time");
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(xmlCreateTime);

            //columns
            XmlElement xmlColumns = xmlDocument.CreateElement("columns");
            // Each column writes five children in the order name, description, index, width,
            // visible, which GetSettingXml reads back as positions 0 to 4.
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement xmlColumn = xmlDocument.CreateElement("column");
                XmlElement xmlName = xmlDocument.CreateElement("name");
                xmlName.InnerText = column.Name;
                xmlColumn.AppendChild(xmlName);
                XmlElement xmlDescription = xmlDocument.CreateElement("description");
                xmlDescription.InnerText = column.Description;
                xmlColumn.AppendChild(xmlDescription);
                XmlElement xmlIndex = xmlDocument.CreateElement("index");
                xmlIndex.InnerText = column.Index.ToString();
                xmlColumn.AppendChild(xmlIndex);
                XmlElement xmlWidth = xmlDocument.CreateElement("width");
                xmlWidth.InnerText = column.Width.ToString();
                xmlColumn.AppendChild(xmlWidth);
                XmlElement xmlVisible = xmlDocument.CreateElement("visible");
                xmlVisible.InnerText = column.VisibleState.ToString();
                xmlColumn.AppendChild(xmlVisible);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlRoot.AppendChild(xmlColumns);

            XmlElement xmlGroupBy = xmlDocument.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(xmlGroupBy);
            // page holds page-default and then page-pre, read back as ChildNodes[5].ChildNodes[0]
            // and ChildNodes[5].ChildNodes[1].
            XmlElement xmlPage = xmlDocument.CreateElement("page");
            XmlElement xmlDefaultPrePageCount = xmlDocument.CreateElement("page-default");
            xmlDefaultPrePageCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlDefaultPrePageCount);
            XmlElement xmlPrePageCount = xmlDocument.CreateElement("page-pre");
            xmlPrePageCount.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPrePageCount);
            xmlRoot.AppendChild(xmlPage);


            xmlDocument.AppendChild(xmlRoot);

            return xmlDocument;
        }
        /// <summary>
        /// 获取表格设置xml
        /// </summary>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout written by SaveUserSetting purely by position: the root is
            // ChildNodes[0], with gid at 0, userid at 1, create-time at 2, columns at 3, group-by
            // at 4 and page at 5. Any extra node in the stored XML shifts these positions and
            // yields wrong values or an exception.
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // create-time is written with DateTime.ToString and parsed with DateTime.Parse,
                // both under the current culture, so saving and loading must run under compatible
                // cultures.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int iCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visible must be integers; Int32.Parse throws otherwise, and
                    // the exception reaches SaveColumnSetting's caller.
                    column.Index = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }
            return gridEntity;
        }
        #endregion
    }
}

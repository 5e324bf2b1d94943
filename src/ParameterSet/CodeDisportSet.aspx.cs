/*
 * Serves a port-list page where a signed-in user can delete a port record and save their own grid
 * column layout. Page_Load requires a USERID in session. It then passes JSON from two hidden
 * fields to SaveColumnSetting and clears each field after use. SaveColumnSetting parses that JSON
 * with GetPostEntity. It then either merges the posted columns into the user's stored XML setting,
 * read back by GetSettingXml, or builds a new setting. Both paths serialise through
 * SaveUserSetting and write through UserSettingDA. Stored settings are looked up by user ID
 * together with strType.
 */
using CalbeRo.EntityDA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.IO.Compression;
using CalbeRo.Models;
using JsonHelper;

namespace CalbeRo.ParameterSet
{
    public partial class CodeDisportSet : System.Web.UI.Page
    {
        public enum SqlName { NAME, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME };
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private string strColumnVal;
        /// <summary>
        /// Setting type used to look up the user's stored grid setting; it is passed to int.Parse
        /// when a new setting is created, so it must stay a numeric string.
        /// </summary>
        private string strType = "23";
        /// <summary>
        /// Filled in Page_Load before any save runs, and used as the owner, creator and modifier of
        /// every stored setting.
        /// </summary>
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 权限
            if (null != Session["USERID"])
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                // Without a user ID no per-user setting can be keyed, so the request is handed to
                // the error page, and the return makes sure nothing below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #endregion

            // Both hidden fields carry the same JSON shape and go through the same save; if both
            // are posted, the header value is saved second.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // Clearing the field stops the same layout from being saved again on the next
                // postback of this page.
                hid_setting.Value = "";
            }

            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }



        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // Single quotes in the posted ID are doubled so the value stays inside the SQL
                // literal; success writes nothing, and failure writes a script that alerts and
                // goes back.
                if (T_ALL_DA.GetExecuteSqlCommand(@"delete from code_disport where PORTID='" + hid_id.Value.Trim().Replace("'", "''") + "'")) { }
                else
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
            }
        }

        /// <summary>
        /// 保存及读取页面表头宽度列的显示状态(保存)
        /// </summary>
        /// <param name="tempColumnVal">表头取得的json字符串</param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //根据javascript传过来的json字符串生成对象
            JsonColumnGroupEntity temp = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> Temp2 = new List<JsonColumnEntity>();

            //新建对象
            UserSettingDA userSettingDA = new UserSettingDA();

            #region 修改或新增用户设置
            // A GID of null on the returned entity marks that this user has no setting of this
            // type yet, which selects the insert branch below.
            UserSettingEntity entity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (entity.GID != null)
            {
                entity.ModifiedUser = strUserID;
                GridEntity ag = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                ag = GetSettingXml(entity.Xml);
                // The page size posted by the client replaces the stored one; the default page
                // count keeps its stored value.
                ag.PagePreCount = temp.ShowCount;
                // Posted columns are matched to stored columns by header text: posted entries with
                // no stored match are dropped, and stored columns that were not posted keep their
                // old width, index and visibility.
                foreach (JsonColumnEntity jce in temp.JsonColumnEntities)
                {
                    foreach (GridColumnEntity tmp in ag.Columns)
                    {
                        if (tmp.Description.Equals(jce.col3))
                        {
                            tmp.Description = jce.col3;
                            tmp.Width = jce.col5;
                            tmp.Index = jce.col4;
                            // A col6 of -1 means the client sent no visibility, so the stored
                            // visibility is kept.
                            if (jce.col6 != -1)
                            {
                                tmp.VisibleState = jce.col6;
                            }
                            // Only the first stored column with matching header text is updated.
                            break;
                        }
                    }
                }
                // The XML is rebuilt from the merged entity, so GID, user and create time carry
                // over from the stored copy.
                entity.Xml = SaveUserSetting(ag).OuterXml;

                int ret = userSettingDA.UpdateUserSetting(entity);
            }
            else
            {
                if (temp != null)
                {
                    entity = new UserSettingEntity();
                    entity.GID = Guid.NewGuid().ToString();
                    entity.Name = "CodeDisportSetGridSetting";
                    entity.Description = "港口Grid设置";
                    entity.UserID = strUserID;
                    entity.Type = int.Parse(strType);
                    string url = Request.Url.ToString();
                    string tempUrl = url.Substring(0, url.LastIndexOf(@"/"));
                    string tempPageName = url.Substring(url.LastIndexOf(@"/") + 1, url.Length - url.LastIndexOf(@"/") - 1);
                    entity.Url = tempUrl;
                    entity.Page = tempPageName;
                    entity.CreateUser = strUserID;

                    GridEntity ag = new GridEntity();
                    ag.GID = entity.GID;
                    ag.UserID = strUserID;
                    ag.GroupBy = "";
                    // A new setting starts with a default page count of 15, while the current page
                    // count comes from the posted value.
                    ag.DefaultPrePageCount = 15;
                    ag.PagePreCount = temp.ShowCount;

                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity jce in temp.JsonColumnEntities)
                    {
                        GridColumnEntity gce = new GridColumnEntity();

                        // With a posted visibility, the column name comes from col2; without one,
                        // the name is derived from the header text and the column starts with
                        // visibility 0.
                        if (jce.col6 != -1)
                        {
                            gce.Name = jce.col2;
                            gce.VisibleState = jce.col6;
                        }
                        else
                        {
                            // Header text that matches none of these cases leaves the column name
                            // unset.
                            switch (jce.col3.Trim())
                            {
                                case "英文名称":
                                    gce.Name = "PORT";
                                    break;
                                case "中文名称":
                                    gce.Name = "CNAME";
                                    break;
                                case "国家":
                                    gce.Name = "COUNTRY";
                                    break;
                                case "洲":
                                    gce.Name = "CHAU";
                                    break;
                                case "港口类型":
                                    gce.Name = "PORTTYPE";
                                    break;
                                case "航线":
                                    gce.Name = "LANEGID";
                                    break;
                                case "EDI编码":
                                    gce.Name = "EDICODE";
                                    break;
                            }
                            gce.VisibleState = 0;
                        }

                        gce.Description = jce.col3;
                        gce.Index = jce.col4;
                        gce.Width = jce.col5;

                        columns.Add(gce);
                    }
                    ag.Columns = columns;

                    entity.Xml = SaveUserSetting(ag).OuterXml;

                    int ret = userSettingDA.InsertUserSetting(entity);
                    // Only the insert path reports its result, by writing the returned value into
                    // the dvSaveState element.
                    dvSaveState.InnerHtml = ret.ToString();
                }
            }
            #endregion
        }


        /// <summary>
        /// 从json字符串转换为对象供程序使用
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            JsonColumnGroupEntity result = new JsonColumnGroupEntity();
            try
            {
                // The parsed object is cast to the group type, so JSON of another shape fails here
                // with a cast error, which is passed on to the caller.
                result = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }







        /// <summary>
        /// 修改或新增数据,保存数据
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // GetSettingXml reads this document by child position, so the element order (gid,
            // userid, create-time, columns, group-by, page) and the order inside each column must
            // stay in step with it.
            XmlDocument doc = new XmlDocument();
            XmlElement userSettings = doc.CreateElement("user-settings");
            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);
            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userid);
            XmlElement createTime = doc.CreateElement("create-time");
            // The time is written with the current culture's default format and read back with
            // DateTime.Parse, so both ends rely on the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);
            XmlElement columns = doc.CreateElement("columns");

            foreach (GridColumnEntity _gridColumn in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");
                XmlElement name = doc.CreateElement("name");
                name.InnerText = _gridColumn.Name;
                column.AppendChild(name);
                XmlElement description = doc.CreateElement("description");
                description.InnerText = _gridColumn.Description;
                column.AppendChild(description);
                XmlElement index = doc.CreateElement("index");
                index.InnerText = _gridColumn.Index.ToString();
                column.AppendChild(index);
                XmlElement width = doc.CreateElement("width");
                width.InnerText = _gridColumn.Width.ToString();
                column.AppendChild(width);
                // Visibility is the fifth child of a column; the reader treats it as optional.
                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = _gridColumn.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            userSettings.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);
            // The page element holds page-default first and page-pre second, and the reader takes
            // them by those positions.
            XmlElement page = doc.CreateElement("page");
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            userSettings.AppendChild(page);
            doc.AppendChild(userSettings);
            return doc;
        }







        /// <summary>
        /// 从Xml字符串转成对象程序使用
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(String strXml)
        {
            // Parsing is purely positional: element names are never checked, so a reordered or
            // extra element shifts every later read.
            XmlDocument doc = new XmlDocument();

            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] must be the root element; SaveUserSetting writes no declaration or
                // comment ahead of it.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> _gridColumns = new List<GridColumnEntity>();
                for (int i = 0, j = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < j; i++)
                {
                    GridColumnEntity gridColumns = new GridColumnEntity();
                    gridColumns.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumns.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumns.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumns.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A stored column with only four children keeps the default VisibleState of a
                    // new GridColumnEntity.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                        gridColumns.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    _gridColumns.Add(gridColumns);
                }
                gridEntity.Columns = _gridColumns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Children 0 and 1 of the page element are the default and the current page
                // counts, in the order SaveUserSetting writes them.
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Parse or index errors are thrown on to SaveColumnSetting, so a stored setting
                // that cannot be read stops the save.
                throw ex;
            }
            return gridEntity;
        }




    }
}

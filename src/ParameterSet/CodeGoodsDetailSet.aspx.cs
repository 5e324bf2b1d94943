/*
 * Handles a goods-detail grid page for a logged-in user. It deletes selected rows from
 * code_goods_detail and stores the user's column layout for the grid. Each request first requires
 * a session user. Page_Load then passes any JSON posted in hid_setting or hid_header to
 * SaveColumnSetting and clears each field afterwards. SaveColumnSetting parses the JSON with
 * GetPostEntity and, keyed by user ID and the type "50", either merges it into the stored layout
 * read back by GetSettingXml or builds a fresh one; both paths serialise through SaveUserSetting,
 * whose element order GetSettingXml depends on.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Collections.Generic;
using JsonHelper;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsDetailSet : System.Web.UI.Page
    {

        /// <summary>
        /// Holds the raw JSON text of whichever hidden field is being saved; it is overwritten for
        /// each field handled in a request.
        /// </summary>
        private string strColumnVal;
        public string strUserID;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Setting type that, together with the user ID, keys this page's saved layout; a new
        /// record also gets it parsed as its int Type, so it must stay numeric.
        /// </summary>
        private string strType = "50";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request goes to the error page and nothing else runs, so
            // every handler below can rely on strUserID being set.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (!IsPostBack)
            {
            }

            //保存设置
            if (hid_setting.Value.Trim() != "")
            {
                // Both hidden fields carry the same JSON shape and go through the same save; a
                // request that fills both saves twice, the column setting first and the header
                // change second.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // The field is emptied after saving so the same value is not posted back and saved
                // again on the next postback.
                hid_setting.Value = "";
            }

            //保存标题修改
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }


        /// <summary>
        /// 删除品名明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                string strID = hid_id.Value.Trim();
                // Turns the comma-separated IDs into a quoted SQL list: single quotes are doubled,
                // each comma becomes ',' and the whole is wrapped in quotes, so a1,b2 becomes
                // 'a1','b2'.
                strID = strID.Replace("'", "''");
                strID = strID.Replace(",", "','");
                strID = "'" + strID + "'";
                // Every row whose GID is in the list is removed in one statement; on success
                // nothing is written back, on failure the browser gets an alert and steps back one
                // page in history.
                bool ispass = T_ALL_DA.GetExecuteSqlCommand("delete from code_goods_detail where GID in (" + strID.Trim() + ")");
                if (ispass == true)
                {
                }
                else
                {
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
            }
        }


        /// <summary>
        /// 保存个性化设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // In the posted JSON, ShowCount is the rows per page, and each JsonColumnEntity
            // carries col2 as column name, col3 as header text, col4 as index, col5 as width and
            // col6 as visibility, where -1 is treated specially below.
            JsonColumnGroupEntity pageEntity = GetPostEntity(tempColumnVal);////获取提交过来的对象
            List<JsonColumnEntity> jsonColumns = new List<JsonColumnEntity>();
            UserSettingDA logDA = new UserSettingDA();
            UserSettingEntity userSetting = logDA.GetUserSettingByUserIDType(strUserID, strType);
            // A stored setting with a GID is merged in place; otherwise a new record is built from
            // the posted columns alone.
            if (userSetting.GID != null)
            {
                userSetting.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> listGrid = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSetting.Xml);
                gridEntity.PagePreCount = pageEntity.ShowCount;

                foreach (JsonColumnEntity jsonColumnEntity in pageEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // A posted column matches a stored one by name or by current header text,
                        // so a renamed header still finds its column through the name; only the
                        // first match is updated and posted columns matching nothing are ignored.
                        if (gridColumnEntity.Name.Equals(jsonColumnEntity.col2) || gridColumnEntity.Description.Equals(jsonColumnEntity.col3))
                        {
                            gridColumnEntity.Description = jsonColumnEntity.col3;
                            gridColumnEntity.Width = jsonColumnEntity.col5;
                            gridColumnEntity.Index = jsonColumnEntity.col4;
                            // -1 keeps the stored visibility, so a header rename can change text,
                            // width and index without touching whether the column shows.
                            if (jsonColumnEntity.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged layout is serialised again and written back over the existing record,
                // keeping its GID.
                userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int iReturn = logDA.UpdateUserSetting(userSetting);
            }
            else
            {
                //用户设置为空时用默认设置
                if (pageEntity != null)
                {
                    //用户设置基本信息
                    userSetting = new UserSettingEntity();
                   
                    // Name, description, user and type identify the new record; since Type is
                    // strType as a number, later lookups by user ID and "50" find it.
                    userSetting.GID = Guid.NewGuid().ToString();
                    userSetting.Name = "CodeGoodsSetGridSetting";
                    userSetting.Description = "品名Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = int.Parse(strType);
                    string strUrl = this.Request.Url.ToString();
                    string strParentPath = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strFileName = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    userSetting.Url = strParentPath;
                    userSetting.Page = strFileName;
                    userSetting.CreateUser = strUserID;

                    //用户设置详细信息
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with 15 as the default page size, while the current page
                    // size comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = pageEntity.ShowCount;
                    List<GridColumnEntity> gridColumnlist = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonColumnEntity in pageEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // With a visibility given, the posted name is used as is; with -1 the name
                        // is taken from the fixed header text and VisibleState is 0, and header
                        // text other than the three listed leaves Name unassigned.
                        if (jsonColumnEntity.col6 != -1)
                        {
                            gridColumnEntity.Name = jsonColumnEntity.col2;
                            gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                        }
                        else
                        {
                            switch (jsonColumnEntity.col3.Trim())
                            {
                                case "品名编码":
                                    gridColumnEntity.Name = "GOODCODE";
                                    break;
                                case "品名名称":
                                    gridColumnEntity.Name = "GOODNAME";
                                    break;
                                case "品名描述":
                                    gridColumnEntity.Name = "DESCRIP";
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        gridColumnEntity.Description = jsonColumnEntity.col3;
                        gridColumnEntity.Index = jsonColumnEntity.col4;
                        gridColumnEntity.Width = jsonColumnEntity.col5;
                        gridColumnlist.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = gridColumnlist;
                    userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int ireturn = logDA.InsertUserSetting(userSetting);
                    // The insert's return value is rendered into dvSaveState on the page.
                    dvSaveState.InnerHtml = ireturn.ToString();
               }
            }
        }

        /// <summary>
        /// 取得提交节点实体
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity page = new JsonColumnGroupEntity();
            try
            {
                // ToObject returns object and the cast requires the JSON to describe a
                // JsonColumnGroupEntity; a parse or cast failure is rethrown, so a malformed
                // hidden field ends the request with an exception.
                page = (JsonColumnGroupEntity)(JSON.Instance.ToObject(tempValue));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return page;
        }

        /// <summary>
        /// 保存用户设置
        /// </summary>
        /// <param name="gridEntity">Grid实体</param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Writes a user-settings root whose children come in the fixed order gid, userid,
            // create-time, columns, group-by, page; GetSettingXml reads them by position, so
            // adding, removing or reordering elements breaks loading. No XML declaration is added,
            // which keeps the root at ChildNodes[0].
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement xmlUserSetting = xmlDoc.CreateElement("user-settings");

            //表GID
            XmlElement xmlEleGridGid = xmlDoc.CreateElement("gid");
            xmlEleGridGid.InnerText = gridEntity.GID;
            xmlUserSetting.AppendChild(xmlEleGridGid);

            //用户ID
            XmlElement xmlEleGridUserID = xmlDoc.CreateElement("userid");
            xmlEleGridUserID.InnerText = gridEntity.UserID;
            xmlUserSetting.AppendChild(xmlEleGridUserID);

            //创建时间
            XmlElement xmlEleCreateTime = xmlDoc.CreateElement("create-time");
            // A new layout never sets CreateTime, so whatever GridEntity holds by default is
            // written; it is read back with DateTime.Parse, which needs text the current culture
            // can parse.
            xmlEleCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlUserSetting.AppendChild(xmlEleCreateTime);

            //表头
            XmlElement xmlEleHeader = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement xmlEleHeaderColDetail = xmlDoc.CreateElement("column");

                XmlElement xmlEleHeaderColName = xmlDoc.CreateElement("name");
                xmlEleHeaderColName.InnerText = gridColumnEntity.Name;
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColName);

                XmlElement xmlEleHeaderColDescription = xmlDoc.CreateElement("description");
                xmlEleHeaderColDescription.InnerText = gridColumnEntity.Description;
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColDescription);

                XmlElement xmlEleHeaderColIndex = xmlDoc.CreateElement("index");
                xmlEleHeaderColIndex.InnerText = gridColumnEntity.Index.ToString();
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColIndex);

                XmlElement xmlEleHeaderColWidth = xmlDoc.CreateElement("width");
                xmlEleHeaderColWidth.InnerText = gridColumnEntity.Width.ToString();
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColWidth);

                XmlElement xmlEleHeaderColVisible = xmlDoc.CreateElement("visible");
                xmlEleHeaderColVisible.InnerText = gridColumnEntity.VisibleState.ToString();
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColVisible);

                xmlEleHeader.AppendChild(xmlEleHeaderColDetail);
            }
            xmlUserSetting.AppendChild(xmlEleHeader);

            //GroupBy
            XmlElement xmlEleGroupBy = xmlDoc.CreateElement("group-by");
            xmlEleGroupBy.InnerText = gridEntity.GroupBy;
            xmlUserSetting.AppendChild(xmlEleGroupBy);

            //表格显示的行数
            XmlElement xmlElePage = xmlDoc.CreateElement("page");
            XmlElement xmlElePageDefault = xmlDoc.CreateElement("page-default");
            xmlElePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlElePage.AppendChild(xmlElePageDefault);
            XmlElement xmlElePagePre = xmlDoc.CreateElement("page-pre");
            xmlElePagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlElePage.AppendChild(xmlElePagePre);
            xmlUserSetting.AppendChild(xmlElePage);

            xmlDoc.AppendChild(xmlUserSetting);
            return xmlDoc;
        }

        /// <summary>
        /// 获得设置记录
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout purely by child position, with no element names checked: root
            // children 0 to 5 are gid, userid, create-time, columns, group-by and page, and each
            // column's children 0 to 4 are name, description, index, width and visible.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                //Grid信息
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //列信息
                int iCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Int32.Parse throws on empty or non-numeric text and a missing child throws
                    // an index error; either is rethrown, so one unreadable stored record stops
                    // every later save for this user.
                    gridColumnEntity.Index = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnList;

                //GroupBy
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //分页
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        public enum SqlName : int
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4,
        }
    }
}

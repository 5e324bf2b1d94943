/*
 * Code-behind for a list page of crm_proxy_mail records: it requires a session user, deletes or
 * publishes and unpublishes the records whose GIDs the browser posts in hidden fields, and exports
 * a query result as a tab-separated download. It also keeps a per-user grid column layout. On
 * load, a JSON string posted in hid_setting or hid_header is parsed, merged into an existing grid
 * setting or used to build a new one, then written as XML and saved through UserSettingDA.
 * SaveUserSetting and GetSettingXml rely on the same element order, so stored XML only reads back
 * while both keep it. Page_Load sets strUserID before any button handler runs, and every handler
 * depends on it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;

namespace CalbeRo.PriceCarrier
{
    public partial class CrmProxyMailList : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the session on every request in Page_Load, and passed to each data call as the
        /// acting user.
        /// </summary>
        public string strUserID;//用户标识
        CrmProxyMailDA CrmProxyMailDA = new CrmProxyMailDA();
        /// <summary>
        /// Created with the page but not read by any method here.
        /// </summary>
        RangeDA RangeDA = new RangeDA();//范围处理类
        /// <summary>
        /// Holds whichever hidden-field JSON is being saved in this request; hid_header overwrites
        /// it if both fields were posted.
        /// </summary>
        string strColumnVal = "";
        /// <summary>
        /// Setting type key passed to GetUserSettingByUserIDType to find this page's stored grid
        /// layout.
        /// </summary>
        string strType = "47";

        //SQL名称
        public enum SqlName
        {
            /// <summary>名称</summary>
            NAME,
            /// <summary>类型</summary>
            LOGTYPE,
            /// <summary>时间</summary>
            LOGTIME,
            /// <summary>内容</summary>
            LOGCONTENT,
            /// <summary>用户名</summary>
            USERNAME
        }

        /// <summary>
        /// Runs before the button click handlers, so the user ID and any column-setting save are
        /// done before a delete, publish or export.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //登入判断
            if (Session["USERID"] != null)
            {
                // Every later call uses this trimmed value, so it is the only place the session
                // user is read.
                strUserID = Session["USERID"].ToString().Trim();
            }

            //超时，整站则跳转至错误页
            else
            {
                // Server.Transfer ends the current request, so no handler runs without a user ID;
                // the return is a second guard.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            //判断是否为首次加入
            if (!IsPostBack)
            {
                strUserID = strUserID.Trim();
            }
            // Both hidden fields are checked on every request, postback or not, so a layout sent
            // together with a button click is saved first.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // The field is cleared so the value is not posted again, and saved again, on the
                // next postback.
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }
        //删除
        protected void btDel_Click(object sender, EventArgs e)
        {
            string strGID = "";
            if (hid_id.Value.Trim() != "")
            {
                // hid_id holds a comma-separated GID list; empty entries from "a,,b" or a trailing
                // comma are dropped.
                string[] strIdList = hid_id.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < strIdList.Length; j++)
                {
                    // Builds a chain such as " or GID='a' or GID='b'", doubling any single quote
                    // inside an id, and hands it to the data layer with the user ID.
                    strGID = strGID + " or GID='" + strIdList[j].ToString().Trim().Replace("'", "''") + "'";
                }

                strGID = CrmProxyMailDA.GetCrmProxyMailDel(strGID.Trim(), strUserID.Trim());
                // A non-empty return is treated as a message for the user and is shown in a
                // startup alert.
                if (strGID != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('" + strGID + "');</script>");
                    return;
                }
            }
        }
        //发布
        protected void btSubmit_Click(object sender, EventArgs e)
        {
            string strGID = "";
            // The split is not guarded by an emptiness check, so with no ids the chain below stays
            // empty.
            string[] strIdList = hdISISSUEGID.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < strIdList.Length; j++)
            {
                strGID = strGID + " or GID='" + strIdList[j].ToString().Trim().Replace("'", "''") + "'";
            }
            int i = 0;
            // isISISSUEGID "0" unpublishes: ISISSUE becomes '0' and ENDTIME is stamped. Any other
            // value publishes: ISISSUE becomes '1' and BEGINTIME is stamped.
            if (isISISSUEGID.Value.Trim().Equals("0"))
            {
                // "where 1=0" is always false, so only the appended "or GID=..." terms select
                // rows. With no ids, the statement matches nothing.
                i = CrmProxyMailDA.UpdateInfoCNTRTOTAL("update crm_proxy_mail set ISISSUE='0',ENDTIME=getdate() where 1=0 " + strGID, strUserID.Trim());
            }
            else
                i = CrmProxyMailDA.UpdateInfoCNTRTOTAL("update crm_proxy_mail set ISISSUE='1',BEGINTIME=getdate() where 1=0 " + strGID, strUserID.Trim());
            // Any return value other than exactly 1 is reported as an error.
            if (i != 1)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('操作出错！');</script>");
                return;
            }
        }

        /// <summary>
        /// Returns a new id made of a fixed "EBPQ" prefix followed by a GUID's 32 hex digits with
        /// the hyphens removed, 36 characters in all.
        /// </summary>
        protected string getBSNO()
        {
            string uuid = Guid.NewGuid().ToString();
            uuid = uuid.Replace("-", "");
            uuid = "EBPQ" + uuid;

            return uuid;
        }

        #region EXCEL HANDLE

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }
        /// <summary>
        /// 表单导出EXCEL文档
        /// </summary>
        protected void setExcelReport()
        {
            // The first line written is the header text from hdNAMES, and each data row follows as
            // its own line.
            StringWriter sw = new StringWriter();
            string rStr = "";
            sw.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA tall = new T_ALL_DA();
            // The SQL text comes from the hdSQL hidden field and is run as posted. When the result
            // is null, nothing is written and the page renders normally.
            DataSet data = tall.GetAllSQL(hdSQL.Value.Trim());
            if (data != null)
            {
                foreach (DataTable dt in data.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        rStr = "";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {

                            // A tab is added before a value only once the row holds something
                            // other than whitespace. Because Trim also strips tabs, leading empty
                            // cells are handled by the branch below instead.
                            if (rStr.Trim() != "")
                            {
                                rStr = rStr + "\t";
                            }
                            // For an empty cell, a tab is added only while the row is still blank,
                            // because the separator step above adds none then. For example, cells
                            // ["", "a"] give "\ta", cells ["a", "", "b"] give "a\t\tb", and cells
                            // ["a", ""] give "a\t".
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                rStr = rStr == null ? "" : rStr;
                                if (rStr.Trim() == "")
                                {
                                    rStr = rStr + "\t";
                                }
                            }
                            else
                            {
                                // Non-empty values are trimmed before they are appended.
                                rStr = rStr + dr[i].ToString().Trim();
                            }

                        }
                        sw.WriteLine(rStr);
                    }
                }

                sw.Close();
                // The text is sent as a download named report.xls, with the spreadsheet MIME type,
                // so it opens in a spreadsheet program.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                //在此设定编码
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(sw);
                // Response.End stops the page, so the grid page itself is not rendered after the
                // file.
                Response.End();
            }
        }
        #endregion
        /// <summary> 保存列设置
        /// 
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Any JSON parse error propagates from here, so a malformed hidden value fails the
            // whole request.
            JsonColumnGroupEntity ColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            int result;
            // A GID on the returned entity means a layout is already stored for this user and
            // type. Otherwise a new record is built from the posted columns alone.
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> columns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = ColumnGroupEntity.ShowCount;
                foreach (JsonColumnEntity jsonColumnSubEntity in ColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Posted columns are matched to stored ones by description text against
                        // col3, and only the first match is updated. Posted columns with no match
                        // are ignored, and stored columns that were not posted keep their values.
                        if (gridColumnEntity.Description.Equals(jsonColumnSubEntity.col3))
                        {
                            gridColumnEntity.Description = jsonColumnSubEntity.col3;
                            gridColumnEntity.Width = jsonColumnSubEntity.col5;
                            gridColumnEntity.Index = jsonColumnSubEntity.col4;
                            // A col6 of -1 leaves the stored visibility unchanged.
                            if (jsonColumnSubEntity.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = jsonColumnSubEntity.col6;
                            }
                            break;
                        }
                    }

                }
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                result = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                if (ColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "CrmProxyMailListGridSetting";
                    userSettingEntity.Description = "代理邮件Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    // For example, ".../PriceCarrier/CrmProxyMailList.aspx" splits at the last
                    // slash into Url ".../PriceCarrier" and Page "CrmProxyMailList.aspx"; any
                    // query string stays in the page part.
                    string url = Request.Url.ToString();
                    //获得URL路径
                    string urlPath = url.Substring(0, url.LastIndexOf("/"));
                    //获得页名称
                    string pageName = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    userSettingEntity.Url = urlPath;
                    userSettingEntity.Page = pageName;
                    userSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = ColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> columns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonColumnSubEntity in ColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();

                        // When col6 is given, col2 supplies the column name. When col6 is -1, the
                        // name is looked up from the header text and the column starts with
                        // VisibleState 0.
                        if (jsonColumnSubEntity.col6 != -1)
                        {
                            gridColumnEntity.Name = jsonColumnSubEntity.col2;
                            gridColumnEntity.VisibleState = jsonColumnSubEntity.col6;
                        }
                        else
                        {
                            switch (jsonColumnSubEntity.col3.Trim())
                            {
                                case "发布":
                                    gridColumnEntity.Name = "ISISSUE";
                                    break;
                                case "标题":
                                    gridColumnEntity.Name = "TITLE";
                                    break;
                                case "创建人":
                                    gridColumnEntity.Name = "CREATEUSER";
                                    break;
                                case "创建时间":
                                    gridColumnEntity.Name = "CREATETIME";
                                    break;
                                // Header text not listed above leaves Name unset.
                                default:
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        gridColumnEntity.Description = jsonColumnSubEntity.col3;
                        gridColumnEntity.Index = jsonColumnSubEntity.col4;
                        gridColumnEntity.Width = jsonColumnSubEntity.col5;
                        columns.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = columns;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    result = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is written into the page so the browser can read the save
                    // outcome.
                    dvSaveState.InnerHtml = result.ToString();

                }
            }
         }

        /// <summary>
        /// 获取前台表单对象
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity postConditionEntity = new JsonColumnGroupEntity();
            try
            {
                // The JSON helper returns an object that must be a JsonColumnGroupEntity; any
                // other shape throws when cast.
                postConditionEntity = (JsonColumnGroupEntity)(JsonHelper.JSON.Instance.ToObject(tempValue));
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return postConditionEntity;
        }
        /// <summary>
        /// 保存设置文档
        /// </summary>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {

            // Elements are written in a fixed order because GetSettingXml reads them by position:
            // gid, userid, create-time, columns, group-by, page. Each column is written as name,
            // description, index, width, visible, and page as page-default then page-pre.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userID = doc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            root.AppendChild(userID);

            XmlElement createTime = doc.CreateElement("create-time");
            // CreateTime is written with the default DateTime format so that DateTime.Parse in
            // GetSettingXml can read it back.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement column = doc.CreateElement("columns");
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement column1 = doc.CreateElement("column");
                XmlElement name = doc.CreateElement("name");
                name.InnerText = entity.Name;
                column1.AppendChild(name);

                XmlElement description = doc.CreateElement("description");
                description.InnerText = entity.Description;
                column1.AppendChild(description);

                XmlElement index = doc.CreateElement("index");
                index.InnerText = entity.Index.ToString();
                column1.AppendChild(index);

                XmlElement width = doc.CreateElement("width");
                width.InnerText = entity.Width.ToString();
                column1.AppendChild(width);

                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = entity.VisibleState.ToString();
                column1.AppendChild(visible);

                column.AppendChild(column1);
            }
            root.AppendChild(column);

            XmlElement groupby = doc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            XmlElement page = doc.CreateElement("page");
            XmlElement pagedefault = doc.CreateElement("page-default");
            pagedefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pagedefault);
            XmlElement pagepre = doc.CreateElement("page-pre");
            pagepre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagepre);

            root.AppendChild(page);

            doc.AppendChild(root);

            return doc;
        }
        /// <summary>
        /// 读取XML解析成对象
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Nodes are read by index rather than by name, so a missing or reordered element
            // either throws or fills the wrong property. The catch rethrows, so the caller sees
            // the failure.
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] is the root, because SaveUserSetting writes no declaration before
                // it.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int count = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional: a column with only four children keeps the
                    // entity's default VisibleState.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(gridColumnEntity);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return gridEntity;
        }
    }
}

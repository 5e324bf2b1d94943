/*
 * Code-behind for the announcement list page. It requires USERID in the session and handles
 * buttons that delete announcements, switch them between published and draft, and export a report
 * to Excel from a SQL string kept in the session under SysAnnounceListExcelSQL. On every load it
 * also saves grid column settings posted through two hidden fields. Settings are stored per user
 * and per strType as XML: SaveColumnSetting reads the posted JSON, loads any stored XML through
 * GetSettingXml, merges the two and writes the result back through SaveUserSetting, or builds a
 * new setting when none exists yet.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Web.UI.WebControls.Expressions;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Collections.Generic;
using JsonHelper;
using System.Security.Cryptography;
using System.Text;
using System.Data.OleDb;
using System.IO;



namespace CalbeRo.Message
{
    /// <summary>
    /// 公告管理
    /// </summary>
    public partial class SysAnnounceList : System.Web.UI.Page
    {

        /// <summary>
        /// 操作员GID
        /// </summary>
        public string strUserID;
        /// <summary>
        /// 列设置
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// 共用数据层实体
        /// </summary>
        private CalbeRo.EntityDA.SysAnnounceDA SysAnnounceDA = new CalbeRo.EntityDA.SysAnnounceDA();
        /// <summary>
        /// 共用数据层实体
        /// </summary>
        private CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        /// <summary>
        /// 列设置类型
        /// </summary>
        private string strType = "29";
        /// <summary>
        /// Session类型
        /// </summary>
        public enum SqlName
        {
            NAME, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a user in the session the request goes to the error page. The return
                // keeps the rest of Page_Load from running with a null strUserID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (!IsPostBack)
            {
                strUserID = strUserID.Trim();
            }

            #region Grid列设置
            // This runs on first loads and on postbacks alike. Both hidden fields feed the same
            // save, and each is emptied afterwards so the same setting is not rendered back and
            // saved again on the next postback.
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
            #endregion
        }
        /// <summary>
        /// 删除
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            string strGid = "";
            if (hid_id.Value.Trim() != "")
            {
                // Comma-separated ids become an OR chain with single quotes doubled. For example,
                // "a,b" gives " or GID='a' or GID='b'". Empty entries are dropped, and an empty
                // field means nothing is called.
                string[] strID = hid_id.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strID.Length; i++)
                {
                    strGid = strGid + " or GID='" + strID[i].ToString().Trim().Replace("'", "''") + "'";
                }
                // A non-empty return value is shown to the user as an alert.
                strGid = SysAnnounceDA.GetSysAnnounceDel(strGid.Trim(), strUserID.Trim());
                if (strGid != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('" + strGid + "');</script>");
                }
                else
                {
                }
            }
        }
         /// <summary>
        /// 具体操作
        /// </summary>
        protected void btSubmit_Click(object sender, EventArgs e)
        {
            string strGid = "";
            string strGid2 = "";
            // Two OR chains are built from the same ids: one on GID for sys_announce and one on
            // ANNOUNCEGID for sys_announce_set.
            string[] strISISSUEGID = hdISISSUEGID.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strISISSUEGID.Length; i++)
            {
                strGid = strGid + " or GID='" + strISISSUEGID[i].ToString().Trim().Replace("'", "''") + "'";
                strGid2 = strGid2 + " or ANNOUNCEGID='" + strISISSUEGID[i].ToString().Trim().Replace("'", "''") + "'";
            }
            int iCount = 0;
            // The "1=0" prefix gives the OR chain a valid start. With ids "x", the condition
            // becomes "where 1=0 or GID='x'", and with no ids it matches no rows. A flag of "0"
            // turns announcements back into drafts and resets BEGINTIME; any other flag value
            // publishes them.
            if (isISISSUEGID.Value.Trim().Equals("0"))
            {
                //已发布变成草稿
                iCount = SysAnnounceDA.UpdateInfoCNTRTOTAL("update sys_announce set ISISSUE='0',BEGINTIME=getdate() where 1=0 " + strGid, strUserID.Trim());

                // The rows in sys_announce_set are deleted only when at least one announcement was
                // counted as changed.
                if (iCount > 0)
                {//更新通知适用范围表
                    T_ALL_DA T_ALL_DA = new T_ALL_DA();
                    string strSQLA = "delete from sys_announce_set where 1=0 " + strGid2;
                    bool bColumn = T_ALL_DA.GetExecuteSqlCommand(strSQLA);
                }
            }
            else
            {
                //发布
                iCount = SysAnnounceDA.UpdateInfoCNTRTOTAL("update sys_announce set ISISSUE='1' where 1=0 " + strGid, strUserID.Trim());
            }
            // Only a count of exactly 1 shows the success alert. A count of 0, or one above 1 when
            // several ids were sent, shows the error alert.
            if (iCount == 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('操作成功！');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('操作出错！');</script>");
            }
        }

        /// <summary>
        /// 报表导出
        /// </summary>
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }

        /// <summary>
        /// 导出方法1
        /// </summary>
        protected void setExcelReport2()
        {
            // Both hdSQL and the session SQL must be non-empty, but only the session SQL is run.
            // hdSQL is used for nothing else here.
            if (hdSQL.Value.Trim() != "" && Convert.ToString(Session["SysAnnounceListExcelSQL"]) != "")
            {
                T_ALL_DA T_ALL_DA = new T_ALL_DA();
                DataSet dsTemp = T_ALL_DA.GetAllSQL(Convert.ToString(Session["SysAnnounceListExcelSQL"]));
                if (dsTemp != null)
                {
                    ExcelDA ExcelDA = new ExcelDA();
                    // Only the first table of the result is exported, with hdNAMES as the header
                    // text, and it is sent to the browser as report.xls.
                    System.IO.MemoryStream objStreamTemp = ExcelDA.RenderToExcel(dsTemp.Tables[0], hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(objStreamTemp, this.Context, "report.xls");
                }
            }
        }

        /// <summary>
        /// 导出方法2
        /// </summary>
        protected void setExcelReport()
        {
            // Builds a tab-separated text report: hdNAMES is the first line, then one line per row
            // from every table, sent as application/ms-excel in GB2312.
            StringWriter sw = new StringWriter();
            string strValTemp = "";
            sw.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet dsTemp = T_ALL_DA.GetAllSQL(Convert.ToString(Session["SysAnnounceListExcelSQL"]));
            if (dsTemp != null)
            {
                foreach (DataTable dt in dsTemp.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strValTemp = "";
                        //写入每行数据
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // The separator check trims the line, and Trim also removes tabs, so a
                            // tab is added only after real content. A leading empty cell adds its
                            // own tab in the branch below. For example, cells "a","","c" give
                            // "a\t\tc", and "","b" give "\tb".
                            if (strValTemp.Trim() != "")
                            {
                                strValTemp += "\t";
                            }
                            // DBNull cells turn into an empty string through ToString, so they
                            // take this empty-cell branch.
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                strValTemp = strValTemp == null ? "" : strValTemp;
                                if (strValTemp.Trim() == "")
                                {
                                    strValTemp += "\t";
                                }
                            }
                            else
                            {
                                strValTemp += dr[i].ToString().Trim();
                            }
                        }
                        sw.WriteLine(strValTemp);
                    }
                }
                sw.Close();

                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                // Closing a StringWriter leaves its text in place, and Response.Write calls
                // ToString on it, so the whole report is written.
                Response.Write(sw);
                Response.End();
            }
        }

        #region 取得自动编号
        /// <summary>
        /// 获取指定类型的自动编号
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // Result is "EBPQ" followed by the 32 hex digits of a new GUID with its hyphens
            // removed, 36 characters in all. No counter or store is read.
            string strID = System.Guid.NewGuid().ToString();
            strID = strID.Replace("-", "");
            strID = "EBPQ" + strID;
            return strID;
        }
        #endregion

        /// <summary>
        /// 保存自定义列设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // An invalid JSON string throws out of GetPostEntity, so Page_Load fails before any
            // setting is loaded or written.
            JsonColumnGroupEntity jsonColumnGroup = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonEntityArray = new List<JsonColumnEntity>();
            UserSettingDA settingDA = new UserSettingDA();
            UserSettingEntity settingEntity = settingDA.GetUserSettingByUserIDType(strUserID, strType);

            // The setting returned by the lookup is used without a null check. A null GID means
            // the user has no stored setting of this type yet.
            if (settingEntity.GID != null)
            {
                settingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(settingEntity.Xml);
                gridEntity.PagePreCount = jsonColumnGroup.ShowCount;
                // Posted entries are matched to stored columns by exact description (col3). A
                // match takes index col4 and width col5, and takes visibility col6 unless col6 is
                // -1. Posted entries with no match are dropped, and stored columns that were not
                // posted keep their values.
                foreach (JsonColumnEntity jsonEntity in jsonColumnGroup.JsonColumnEntities)
                {
                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(jsonEntity.col3))
                        {
                            column.Description = jsonEntity.col3;
                            column.Width = jsonEntity.col5;
                            column.Index = jsonEntity.col4;
                            if (jsonEntity.col6 != -1)
                            {
                                column.VisibleState = jsonEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is turned back into XML and replaces the stored XML as a whole.
                settingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int isSuccess = settingDA.UpdateUserSetting(settingEntity);
            }
            else
            {
                if (jsonColumnGroup != null)
                {
                    settingEntity = new UserSettingEntity();
                    settingEntity.GID = System.Guid.NewGuid().ToString();
                    settingEntity.Name = "SysAnnounceListGridSetting";
                    settingEntity.Description = "运价管理Grid设置";
                    settingEntity.UserID = strUserID;
                    settingEntity.Type = 1;
                    string strUrl = this.Request.Url.ToString();
                    string url = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string page = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    settingEntity.Url = url;
                    settingEntity.Page = page;
                    settingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = settingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroup.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                    GridColumnEntity columnTemp;
                    foreach (JsonColumnEntity jsonEntity in jsonColumnGroup.JsonColumnEntities)
                    {
                        columnTemp = new GridColumnEntity();
                        // When col6 is not -1, the posted name col2 and visibility are used.
                        // Otherwise the header text is mapped to a fixed column name with
                        // visibility 0, and a header not in the list leaves Name unset.
                        if (jsonEntity.col6 != -1)
                        {
                            columnTemp.Name = jsonEntity.col2;
                            columnTemp.VisibleState = jsonEntity.col6;
                        }
                        else
                        {
                            switch (jsonEntity.col3.Trim())
                            {
                                case "发布": columnTemp.Name = "ISISSUE"; break;
                                case "公告类型": columnTemp.Name = "TYPE"; break;
                                case "标题": columnTemp.Name = "DESCRIPTION"; break;
                                case "起始时间": columnTemp.Name = "BEGINTIME"; break;
                                case "结束时间": columnTemp.Name = "ENDTIME"; break;
                                case "创建人": columnTemp.Name = "CREATEUSER"; break;
                                case "创建时间": columnTemp.Name = "CREATETIME"; break;
                            }
                            columnTemp.VisibleState = 0;
                        }


                        columnTemp.Description = jsonEntity.col3;
                        columnTemp.Index = jsonEntity.col4;
                        columnTemp.Width = jsonEntity.col5;
                        columns.Add(columnTemp);
                    }
                    gridEntity.Columns = columns;
                    settingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int isSuccess = settingDA.InsertUserSetting(settingEntity);
                    // The return value of the insert is written into dvSaveState for the page to
                    // show.
                    dvSaveState.InnerHtml = isSuccess.ToString();
                }
            }
        }

        /// <summary>
        /// 列设置实体类
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroup = new JsonColumnGroupEntity();
            try
            {
                // ToObject returns an object that is cast here. Both a failed parse and a failed
                // cast reach the catch and are thrown again to the caller.
                jsonColumnGroup = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroup;
        }

        /// <summary>
        /// 将用户设置保存到Xml文档中
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            //创建Xml文档
            XmlDocument doc = new XmlDocument();
            //创建根节点 
            XmlElement settingNode = doc.CreateElement("user-settings");

            // The order of the children under the root (gid, userid, create-time, columns,
            // group-by, page) must stay the same. GetSettingXml reads them by position, not by
            // name.
            XmlElement gidNode = doc.CreateElement("gid");
            gidNode.InnerText = gridEntity.GID;
            settingNode.AppendChild(gidNode);

            XmlElement useridNode = doc.CreateElement("userid");
            useridNode.InnerText = gridEntity.UserID;
            settingNode.AppendChild(useridNode);

            XmlElement createtimeNode = doc.CreateElement("create-time");
            // When a setting is first created, the GridEntity's CreateTime is never set, so
            // whatever default value it has is written here.
            createtimeNode.InnerText = gridEntity.CreateTime.ToString();
            settingNode.AppendChild(createtimeNode);

            XmlElement columnsNode = doc.CreateElement("columns");
            XmlElement columnNode;
            XmlElement nameNode;
            XmlElement descriptionNode;
            XmlElement indexNode;
            XmlElement widthNode;
            XmlElement visibleNode;
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                columnNode = doc.CreateElement("column");
                nameNode = doc.CreateElement("name");
                nameNode.InnerText = column.Name;
                columnNode.AppendChild(nameNode);
                descriptionNode = doc.CreateElement("description");
                descriptionNode.InnerText = column.Description;
                columnNode.AppendChild(descriptionNode);
                indexNode = doc.CreateElement("index");
                indexNode.InnerText = column.Index.ToString();
                columnNode.AppendChild(indexNode);
                widthNode = doc.CreateElement("width");
                widthNode.InnerText = column.Width.ToString();
                columnNode.AppendChild(widthNode);
                visibleNode = doc.CreateElement("visible");
                visibleNode.InnerText = column.VisibleState.ToString();
                columnNode.AppendChild(visibleNode);
                columnsNode.AppendChild(columnNode);
            }
            settingNode.AppendChild(columnsNode);

            XmlElement groupbyNode = doc.CreateElement("group-by");
            groupbyNode.InnerText = gridEntity.GroupBy;
            settingNode.AppendChild(groupbyNode);

            XmlElement pageNode = doc.CreateElement("page");
            XmlElement pageDefaultNode = doc.CreateElement("page-default");
            pageDefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pageDefaultNode);
            XmlElement pagePreNode = doc.CreateElement("page-pre");
            pagePreNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pagePreNode);
            settingNode.AppendChild(pageNode);

            // No XML declaration is added, so the root is the document's first child, which is
            // what GetSettingXml depends on.
            doc.AppendChild(settingNode);
            return doc;
        }

        /// <summary>
        /// 载入例设置
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] must be the user-settings root, so stored XML with a declaration
                // or comment before the root would be read from the wrong node. Every field is
                // read by index, and a missing node or a non-numeric index, width or page count
                // throws.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                // Each column is read from its first four children in order: name, description,
                // index and width.
                int colCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < colCount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    list.Add(column);
                }
                gridEntity.Columns = list;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
    }
}

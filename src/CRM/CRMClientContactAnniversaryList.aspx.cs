/*
 * Handles the code-behind for a list page. It checks the session user, puts the user's visible and
 * operate ranges and the query-string client id into hidden fields, and saves per-user grid column
 * layouts. A layout arrives as JSON in hid_setting or hid_header on any request. Page_Load passes
 * each non-empty value to SaveColumnSetting and then clears the field. SaveColumnSetting parses
 * the JSON with GetPostEntity, then either merges it into the stored XML (read by GetSettingXml)
 * or builds a new grid. In both cases it stores XML written by SaveUserSetting, whose element
 * order GetSettingXml depends on.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.XPath;
using CalbeRo.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using System.Security.Cryptography;
using WebSqlHelper;

namespace CalbeRo.CRM
{
    public partial class CRMClientContactAnniversaryList : System.Web.UI.Page
    {
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }


        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Holds the JSON layout most recently taken from a hidden field; Page_Load overwrites it
        /// before each save.
        /// </summary>
        private string strColumnVal;

        //用户信息
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Setting type key that SaveColumnSetting passes with the user id to look up the stored
        /// grid layout.
        /// </summary>
        private string strType = "46";

        /// <summary>
        /// Runs on every request, postbacks included. If USERID is missing from the session, it
        /// transfers to the error page and returns, so the code after that check can rely on
        /// strUserID being set. SHOWNAME, COMPANYID and DEPTNAME are optional; when absent, their
        /// fields stay null.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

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
            // Both ranges are looked up for the module key "modCRMClientList" and written into
            // hidden fields so the rendered page carries them. They are recomputed on every
            // request rather than kept across postbacks.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientList");
            hdRange.Value = "";

            hdRange.Value = "";
            if (hdRangeO.Value.Trim().Equals("4"))
            {
            }           
            // A non-empty id in the query string is kept in ViewState and mirrored into
            // hd_clientgid; an absent or empty id clears hd_clientgid.
            if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString() != "")
            {
                this.ViewState["GID"] = Request.QueryString["id"].ToString();
                hd_clientgid.Value = this.ViewState["GID"].ToString().Trim(); 

            }
            else
            {
                hd_clientgid.Value = "";
            }
            if (!IsPostBack)
            {               
            }
            // Both hidden fields go through the same save path. If both are filled on one request,
            // the header value is saved second, and its matched columns overwrite the first save.
            // Clearing each field after saving stops the same value from being posted back and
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
        }

        #region Save Column Setting

        /// <summary>
        /// Merges a posted layout into the user's stored grid setting, or creates a new setting. On
        /// the update path, only stored columns whose Description equals a posted col3 change: col5
        /// sets width, col4 sets index, and col6 sets visibility unless it is -1. Posted columns
        /// without a match are dropped. Example: a stored column "品名" with width 80, plus a posted
        /// entry with col3 "品名", col5 120 and col6 -1, ends with width 120 and keeps its old
        /// visibility.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jsonGroup = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumn = new List<JsonColumnEntity>();

            UserSettingDA usDA = new UserSettingDA();

            // The lookup is keyed on the user id and strType; the branch below treats a non-null
            // GID on the returned entity as an existing stored row.
            UserSettingEntity userSetting = usDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity;
            List<GridColumnEntity> columns;

            if (userSetting.GID != null)
            {
                userSetting.ModifiedUser = strUserID;
                gridEntity = null;
                columns = new List<GridColumnEntity>();

                gridEntity = GetSettingXml(userSetting.Xml);
                gridEntity.PagePreCount = jsonGroup.ShowCount;
                foreach (JsonColumnEntity jsonColumns in jsonGroup.JsonColumnEntities)
                {
                    // The break stops at the first stored column with that Description. If the
                    // stored XML has duplicate descriptions, only the first is ever updated; if
                    // several posted entries match one stored column, the last one wins.
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(jsonColumns.col3))
                        {
                            columnEntity.Description = jsonColumns.col3;
                            columnEntity.Width = jsonColumns.col5;
                            columnEntity.Index = jsonColumns.col4;
                            if (jsonColumns.col6 != -1)
                            {
                                columnEntity.VisibleState = jsonColumns.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is reserialized whole and replaces the stored XML. Unlike the
                // insert path, the update result is not written to the page.
                userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int iResult = usDA.UpdateUserSetting(userSetting);
            }
            else
            {
                // A new setting is built only when the JSON parsed into a group. It gets a fresh
                // GUID that is used both as the row's GID and as the grid's gid element.
                if (jsonGroup != null)
                {
                    userSetting = new UserSettingEntity();
                    userSetting.GID = Guid.NewGuid().ToString();

                    userSetting.Name = "WmsListGridSetting";
                    userSetting.Description = "入库Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = 1;
                    // The request URL is split at its last slash. For a URL ending in
                    // /CRM/List.aspx, Url gets everything before that slash and Page gets
                    // "List.aspx".
                    string strURL = Request.Url.ToString();
                    string rulUrl = strURL.Substring(0, strURL.LastIndexOf("/"));
                    string retUrl = strURL.Substring(strURL.LastIndexOf("/") + 1, strURL.Length - strURL.LastIndexOf("/") - 1);
                    userSetting.Url = rulUrl;
                    userSetting.Page = retUrl;
                    userSetting.CreateUser = strUserID;

                    gridEntity = new GridEntity();

                    gridEntity.GID = userSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new grid starts with a default page size of 15, while the current page
                    // size comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonGroup.ShowCount;
                    columns = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity jsonColumns in jsonGroup.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        // When col6 is not -1, the field name comes from col2 and the posted
                        // visibility is kept. When col6 is -1, the name is looked up from the
                        // trimmed col3 label in the switch below and VisibleState is set to 0. A
                        // label missing from the switch leaves Name unset.
                        if (jsonColumns.col6 != -1)
                        {
                            columnEntity.Name = jsonColumns.col2;
                            columnEntity.VisibleState = jsonColumns.col6;
                        }
                        else
                        {
                            // The match is exact on the trimmed label; for example, "入库单号" maps to
                            // BSNO.
                            switch (jsonColumns.col3.Trim())
                            {
                                case "入库单号":
                                    columnEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    columnEntity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    columnEntity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    columnEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    columnEntity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    columnEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    columnEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    columnEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    columnEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    columnEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    columnEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    columnEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    columnEntity.Name = "DODATE";
                                    break;
                            }
                            columnEntity.VisibleState = 0;
                        }
                        columnEntity.Description = jsonColumns.col3;
                        columnEntity.Index = jsonColumns.col4;
                        columnEntity.Width = jsonColumns.col5;
                        columns.Add(columnEntity);
                    }
                    gridEntity.Columns = columns;

                    userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int iResult = usDA.InsertUserSetting(userSetting);
                    // The insert result is written into dvSaveState so it appears in the rendered
                    // page.
                    dvSaveState.InnerHtml = iResult.ToString();
                }
            }
        }

        /// <summary>
        /// Deserializes the posted JSON with JsonHelper and casts the result to
        /// JsonColumnGroupEntity. A parse error, or a result of another type, throws. The exception
        /// is rethrown to Page_Load, so nothing is saved for that request.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {            
            JsonColumnGroupEntity jsonGroup = new JsonColumnGroupEntity();
            try
            {
                jsonGroup = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
         
            return jsonGroup;
        }

        /// <summary>
        /// Writes the grid under a user-settings root whose children must stay in this order: gid,
        /// userid, create-time, columns, group-by, page. Each column holds name, description,
        /// index, width and visible; page holds page-default and then page-pre. GetSettingXml reads
        /// by child position, so adding, removing or reordering an element here breaks reading rows
        /// already stored. No XML declaration is added, which keeps the root at ChildNodes[0].
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement userSettingEle = xmlDoc.CreateElement("user-settings");
            XmlElement gidEle = xmlDoc.CreateElement("gid");
            gidEle.InnerText = gridEntity.GID;
            userSettingEle.AppendChild(gidEle);
            XmlElement useridEle = xmlDoc.CreateElement("userid");
            useridEle.InnerText = gridEntity.UserID;
            userSettingEle.AppendChild(useridEle);
            XmlElement createTimeEle = xmlDoc.CreateElement("create-time");
            // CreateTime is written with the current culture's ToString and read back with
            // DateTime.Parse, so both sides depend on the same culture formatting.
            createTimeEle.InnerText = gridEntity.CreateTime.ToString();
            userSettingEle.AppendChild(createTimeEle);

            XmlElement columnsEle = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnEle = xmlDoc.CreateElement("column");
                XmlElement nameEle = xmlDoc.CreateElement("name");
                nameEle.InnerText = columnEntity.Name;
                columnEle.AppendChild(nameEle);
                XmlElement descriptionEle = xmlDoc.CreateElement("description");
                descriptionEle.InnerText = columnEntity.Description;
                columnEle.AppendChild(descriptionEle);
                XmlElement indexEle = xmlDoc.CreateElement("index");
                indexEle.InnerText = columnEntity.Index.ToString();
                columnEle.AppendChild(indexEle);
                XmlElement widthEle = xmlDoc.CreateElement("width");
                widthEle.InnerText = columnEntity.Width.ToString();
                columnEle.AppendChild(widthEle);

                XmlElement visiEle = xmlDoc.CreateElement("visible");
                visiEle.InnerText = columnEntity.VisibleState.ToString();
                columnEle.AppendChild(visiEle);

                columnsEle.AppendChild(columnEle);
            }
            userSettingEle.AppendChild(columnsEle);

            XmlElement groupByEle = xmlDoc.CreateElement("group-by");
            groupByEle.InnerText = gridEntity.GroupBy;
            userSettingEle.AppendChild(groupByEle);

            XmlElement pageCountEle = xmlDoc.CreateElement("page");
            XmlElement pageDefCountEle = xmlDoc.CreateElement("page-default");
            pageDefCountEle.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageCountEle.AppendChild(pageDefCountEle);
            XmlElement pagePreCountEle = xmlDoc.CreateElement("page-pre");
            pagePreCountEle.InnerText = gridEntity.PagePreCount.ToString();

            pageCountEle.AppendChild(pagePreCountEle);
            userSettingEle.AppendChild(pageCountEle);
            xmlDoc.AppendChild(userSettingEle);

            return xmlDoc;
        }

        /// <summary>
        /// Rebuilds a GridEntity from stored XML by child position rather than element name: under
        /// the root, child 3 is columns, 4 is group-by and 5 is page. A missing element, a
        /// non-numeric index, width, visible or page value, or an unparseable create-time throws.
        /// The exception is rethrown, so a damaged stored row stops the whole save.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                for (int i = 0; i < xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion

    }
}

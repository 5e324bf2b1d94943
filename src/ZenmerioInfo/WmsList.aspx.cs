/*
 * Code-behind for a list page that checks the session user, hands query-string and
 * permission-range values to the client through hidden fields, stores the user's grid layout
 * posted back from the client, and exports query results to Excel. On each load, JSON posted in
 * hid_setting or hid_header is deserialized by GetPostEntity and either merged into the stored
 * GridEntity or built into a new one. SaveUserSetting serializes it to XML, and UserSettingDA then
 * updates or inserts the record. GetSettingXml reads that XML back purely by element position, so
 * it depends on the exact element order SaveUserSetting writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data;

namespace CalbeRo.ZenmerioInfo
{
    public partial class WmsList : System.Web.UI.Page
    {
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Type key sent with the user id when the stored grid setting is looked up in
        /// SaveColumnSetting.
        /// </summary>
        string strType = "46";

        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        };

        /// <summary>
        /// Holds the JSON from whichever hidden field is being saved during this load.
        /// </summary>
        private string strColumnVal;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a session user nothing below can run, because strUserID is needed for the
            // range lookups and the setting record.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
                strShowName = Session["SHOWNAME"].ToString();
            if (Session["COMPANYID"] != null)
                strCompanyID = Session["COMPANYID"].ToString();
            if (Session["DEPTNAME"] != null)
                strDeptName = Session["DEPTNAME"].ToString();

            // The id parameter is copied into a hidden field for client script; when it is absent
            // the field is set to an empty string.
            if (Request.QueryString["id"] != null)
            {
                hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                hid_associatedno.Value = "";
            }

            RangeDA clsRangeDA = new RangeDA();
            // Visible and operate ranges for module key modWmsList are written into hidden fields
            // for the client, never checked on the server here.
            hdRangeV.Value = clsRangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsList");
            hdRangeO.Value = clsRangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsList");


            // Both hidden fields are checked, so one postback can save twice, each as a full
            // read-modify-write of the same record. Each field is cleared after saving so the next
            // postback does not store the same layout again.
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
        /// <summary>
        /// 保存用户设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Read-modify-write of the per-user setting: when a record exists, the posted values
            // are merged into its XML; otherwise a full column list is built from the posted JSON
            // and inserted.
            JsonColumnGroupEntity tempEnity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> resultList = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity resultEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A record counts as existing only when the data layer returns an entity with a
            // non-null GID.
            if (resultEntity.GID != null)
            {
                resultEntity.ModifiedUser = strUserID;
                GridEntity getGridEntity = null;//从XML取出的实体
                List<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                getGridEntity = GetSettingXml(resultEntity.Xml);
                // The row count per page comes from ShowCount in the posted JSON.
                getGridEntity.PagePreCount = tempEnity.ShowCount;
                foreach (JsonColumnEntity item in tempEnity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridEntity in getGridEntity.Columns)
                    {
                        // Posted columns are matched to stored ones by caption (col3 against
                        // Description); a posted caption with no stored match is ignored, and
                        // stored columns that were not posted keep their old values.
                        if (gridEntity.Description.Equals(item.col3))
                        {
                            gridEntity.Description = item.col3;
                            gridEntity.Width = item.col5;
                            gridEntity.Index = item.col4;
                            // A col6 of -1 means no visibility choice was sent, so the stored
                            // VisibleState is kept.
                            if (item.col6!=-1)
                            {
                                gridEntity.VisibleState = item.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged entity is re-serialized in full and replaces the stored XML.
                resultEntity.Xml = SaveUserSetting(getGridEntity).OuterXml;
                int result = userSettingDA.UpdateUserSetting(resultEntity);
            }
            else
            {
                if (tempEnity != null)
                {
                    resultEntity = new UserSettingEntity();
                    resultEntity.GID = Guid.NewGuid().ToString();
                    resultEntity.Name = "WmsListGridSetting";
                    resultEntity.Description = "入库Grid设置";
                    resultEntity.UserID = strUserID;
                    resultEntity.Type = 1;
                    string url = Request.Url.ToString();
                    // The URL is split at its last slash: for a request ending in
                    // .../ZenmerioInfo/WmsList.aspx?id=5, Url keeps everything before that slash
                    // and page becomes WmsList.aspx?id=5.
                    string Url = url.Substring(0, url.LastIndexOf('/'));
                    string page = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
                    resultEntity.Url = Url;
                    resultEntity.Page = page;
                    resultEntity.CreateUser = strUserID;


                    GridEntity getGridEntity = new GridEntity();
                    //本次循环为了搜集表格设置信息
                    getGridEntity.GID = resultEntity.GID;
                    getGridEntity.UserID = strUserID;
                    getGridEntity.GroupBy = "";
                    // New settings start with a default of 15 rows per page, while the active
                    // count is the posted ShowCount.
                    getGridEntity.DefaultPrePageCount = 15;
                    getGridEntity.PagePreCount = tempEnity.ShowCount;
                    List<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                    foreach (var item in tempEnity.JsonColumnEntities)
                    {
                        GridColumnEntity gridEntity = new GridColumnEntity();
                        // A posted col6 other than -1 marks a column whose visibility the user can
                        // choose; its field name is taken directly from col2.
                        if (item.col6 != -1)//如果可选隐藏
                        {
                            gridEntity.Name = item.col2;
                            gridEntity.VisibleState = item.col6;
                        }
                        else//标准隐藏
                        {
                            // Other columns get their field name by mapping the caption to a fixed
                            // column name. A caption not listed here leaves Name unset, but the
                            // column is still added.
                            switch (item.col3.Trim())
                            {

                                case "入库单号":
                                    gridEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    gridEntity.Name = "CLIENTNAME";
                                    break;

                                case "合同号":
                                    gridEntity.Name = "CONTRACTNO";
                                    break;
                               
                                case "提单号":
                                    gridEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    gridEntity.Name = "CNTRNO";
                                    break;
                              
                                case "品名":
                                    gridEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    gridEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    gridEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    gridEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    gridEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    gridEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    gridEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    gridEntity.Name = "DODATE";
                                    break;
                            }
                            gridEntity.VisibleState = 0;//标准列都是能选择隐藏的
                        }
                        gridEntity.Description = item.col3;
                        gridEntity.Index = item.col4;
                        gridEntity.Width = item.col5;
                        gridColumnList.Add(gridEntity);
                    }
                    getGridEntity.Columns = gridColumnList;
                    resultEntity.Xml = SaveUserSetting(getGridEntity).OuterXml;
                    int result = userSettingDA.InsertUserSetting(resultEntity);
                    // The insert result is written into dvSaveState so the page can show whether
                    // saving succeeded.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }
        }
        /// <summary>
        /// 返回JsonColumnGroupEntity
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // The returned entity is whatever JsonHelper produces for the posted text; parse
            // failures propagate to the caller instead of yielding the empty default.
            JsonColumnGroupEntity jsonColumnEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnEntity;
        }
        /// <summary>
        /// 用户保存设置
        /// </summary>
        /// <param name="gridEntity">待转换的实体</param>
        /// <returns>XMLDocument</returns>
        private System.Xml.XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Writes, in this order: gid, userid, create-time, columns (each holding name,
            // description, index, width, visible), group-by, then page (page-default, page-pre).
            // GetSettingXml reads these by index, so reordering or inserting elements breaks
            // loading.
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

            System.Xml.XmlElement userSettings = xmlDoc.CreateElement("user-settings");

            System.Xml.XmlElement guIdE = xmlDoc.CreateElement("gid");
            guIdE.InnerText = gridEntity.GID;
            userSettings.AppendChild(guIdE);

            System.Xml.XmlElement userNameE = xmlDoc.CreateElement("userid");
            userNameE.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userNameE);

            System.Xml.XmlElement createTimeE = xmlDoc.CreateElement("create-time");
            // The time is written with the current culture's ToString format and parsed back with
            // DateTime.Parse in GetSettingXml.
            createTimeE.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTimeE);

            System.Xml.XmlElement columnsE = xmlDoc.CreateElement("columns");

            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                System.Xml.XmlElement columnE = xmlDoc.CreateElement("column");
                System.Xml.XmlElement nameE = xmlDoc.CreateElement("name");
                nameE.InnerText = item.Name;
                columnE.AppendChild(nameE);

                System.Xml.XmlElement descriptionE = xmlDoc.CreateElement("description");
                descriptionE.InnerText = item.Description;
                columnE.AppendChild(descriptionE);

                System.Xml.XmlElement indexE = xmlDoc.CreateElement("index");
                indexE.InnerText = item.Index.ToString();
                columnE.AppendChild(indexE);

                System.Xml.XmlElement widthE = xmlDoc.CreateElement("width");
                widthE.InnerText = item.Width.ToString();
                columnE.AppendChild(widthE);

                System.Xml.XmlElement visibleStateE = xmlDoc.CreateElement("visible");
                visibleStateE.InnerText = item.VisibleState.ToString();
                columnE.AppendChild(visibleStateE);

                columnsE.AppendChild(columnE);
            }

            userSettings.AppendChild(columnsE);

            System.Xml.XmlElement groupByE = xmlDoc.CreateElement("group-by");
            groupByE.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupByE);

            System.Xml.XmlElement pageE = xmlDoc.CreateElement("page");

            System.Xml.XmlElement defaultPageRowE = xmlDoc.CreateElement("page-default");
            defaultPageRowE.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageE.AppendChild(defaultPageRowE);

            System.Xml.XmlElement prePageCountE = xmlDoc.CreateElement("page-pre");
            prePageCountE.InnerText = gridEntity.PagePreCount.ToString();
            pageE.AppendChild(prePageCountE);

            userSettings.AppendChild(pageE);

            xmlDoc.AppendChild(userSettings);

            return xmlDoc;
        }

        /// <summary>
        /// 取用户设置
        /// </summary>
        /// <param name="strXml">XML字符</param>
        /// <returns>GridEntity</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml fetches no external DTDs or entities referenced by the
            // stored text.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // Children of the root are taken by position: 0 gid, 1 userid, 2 create-time, 3
                // columns, 4 group-by, 5 page.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumnEntity = new List<GridColumnEntity>();
                // i caches the number of column elements and j walks them; each column's children
                // are likewise read positionally as name, description, index, width.
                for (int i = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity newGridColumnEntity = new GridColumnEntity();
                    newGridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    newGridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    newGridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    newGridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional, so a column with only four children keeps
                    // the default VisibleState of a new GridColumnEntity.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                        newGridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    gridColumnEntity.Add(newGridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntity;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element's first child is the default row count and its second is the
                // active count, matching the order SaveUserSetting appends them.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        /// <summary>
        /// 导出EXCEL
        /// </summary>
        protected void ibExcel_Click(object sender, ImageClickEventArgs e)
        {
            // Export only happens when client script has put a query into hid_SQLExcel; otherwise
            // the click does nothing.
            if (hid_SQLExcel.Value.Trim() != "")
            {
                // Tab-separated captions passed as the header row together with the first result
                // table; their number and order are meant to line up with the columns the query
                // returns.
                String colHeaders = "是否入账\t货权转移\t提单号\t备案清单号\t入库单号\t客户名称\t仓库名称\t应收客户\t应付客户\t品名\t牌号\t入库件数\t剩余件数\t入库量\t库存量\t计费单位\t应收账款\t应付账款\t操作人\t入库时间\t开始计费日期\t市场货值\t银行货值\t批次号";
                T_ALL_DA clsT_all_daDa = new T_ALL_DA();

                DataSet ds = clsT_all_daDa.GetAllSQL(hid_SQLExcel.Value.Trim());

                if (ds != null)
                {
                    ExcelDA clsExcel = new ExcelDA();
                    // The rendered workbook is streamed back to the browser as report.xls in place
                    // of the normal page response.
                    System.IO.MemoryStream stream = ExcelDA.RenderToExcel(ds.Tables[0], colHeaders.ToString().Trim());
                    ExcelDA.RenderToBrowser(stream, Context, "report.xls");
                }
            }
        }
    }
}

/*
 * Backs a page that lists price-query log entries: every load requires a session user, copies
 * session values into fields, and saves grid layout changes posted as JSON in hidden fields, while
 * the Excel button exports the result of a posted query as tab-separated text. Grid layout is
 * stored per user and page type (strType) as XML. SaveColumnSetting parses the JSON with
 * GetPostEntity, then either merges it into the stored layout read by GetSettingXml or builds a
 * fresh layout. It serializes the result back with SaveUserSetting. SaveUserSetting and
 * GetSettingXml must agree on element order, because reading is by position.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryLogList : System.Web.UI.Page
    {
        private CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        private RangeDA RangeDA = new RangeDA();
        private string strColumnVal;
        /// <summary>
        /// Page type key that, together with the user ID, selects this page's saved grid layout row
        /// in GetUserSettingByUserIDType.
        /// </summary>
        private string strType = "28"; //页面类型赋值
        /// <summary>
        /// These four stay null when the matching session key is absent; only USERID is required
        /// for the page to proceed.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without a session user is sent to the error page, and none of the steps
            // below run for it.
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
                // Copied into a hidden field so the value is rendered with the page and posted
                // back.
                hdCompanyid.Value = strCompanyID.Trim();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            if (!IsPostBack)
            {
                strUserID = strUserID.Trim();
            }
            //保存列到数据库

            if (hid_setting.Value.Trim() != "")
            {
                // A non-empty hid_setting holds the JSON layout sent by the client; it is saved
                // and then cleared so the same JSON is not saved again on the next postback.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                // hid_header is handled the same way and may arrive in the same request; it is
                // applied after hid_setting, so its values win for any column both touch.
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }


        }
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME,
        }
        protected string getBSNO()
        {
            // Example: the default Guid text is 36 characters with four hyphens, so stripping them
            // leaves 32 hex digits and the result is EBPQ followed by those, 36 characters in all.
            string strGuid = System.Guid.NewGuid().ToString();
            //去掉“-”
            strGuid = strGuid.Replace("-", "");
            strGuid = "EBPQ" + strGuid;
            return strGuid;
        }

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }

        /// <summary>
        /// 输出EXCEL报表
        /// </summary>
        protected void setExcelReport()
        {
            System.IO.StringWriter strWriter = new System.IO.StringWriter();
            string strText = "";

            // The first line is the header text taken as-is from hdNAMES; data rows follow, one
            // line per row, across every table in the DataSet.
            strWriter.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA dt = new T_ALL_DA();

            // Runs the query text held in the hidden field hdSQL; when this yields null nothing is
            // written and the page renders as usual.
            DataSet dSet = dt.GetAllSQL(hdSQL.Value.Trim());
            if (dSet != null)
            {
                foreach (DataTable dtable in dSet.Tables)
                {
                    foreach (System.Data.DataRow rowItem in dtable.Rows)
                    {
                        strText = "";
                        for (int i = 0; i < dtable.Columns.Count; i++)
                        {
                            // The separator test uses Trim, which also strips tabs, so a line that
                            // so far holds only tabs from leading empty cells gets no extra
                            // separator.
                            if (strText.Trim() != "")
                            {
                                strText = strText + "\t";
                            }

                            // An empty cell (DBNull also prints as empty) adds a tab only while
                            // the line is still blank, and that tab stands in for the separator
                            // the next cell will skip. Example: cells A, empty, B give A\t\tB;
                            // cells empty, X give \tX; cells A, empty give A\t.
                            if (rowItem[i].ToString() == null || rowItem[i].ToString() == "")
                            {
                                strText = strText + "";
                                if (strText.Trim() == "")
                                {
                                    strText = strText + "\t";
                                }
                            }
                            else
                            {
                                // Non-empty values are trimmed, so surrounding spaces in the data
                                // are not exported.
                                strText = strText + rowItem[i].ToString().Trim();
                            }
                        }

                        strWriter.WriteLine(strText);
                    }
                }

                strWriter.Close();

                // The body is tab-separated GB2312 text sent with an .xls name and an Excel
                // content type, so the browser downloads it as a spreadsheet; Response.End stops
                // the rest of the page from rendering.
                Response.AddHeader("Content-Disposition", "attachment; filename=" + "report" + ".xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(strWriter);
                Response.End();
            }
        }
        #region 保存列顺序，宽度设置

        /// <summary>
        /// 保存列顺序，宽度设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Posted layout keys: ShowCount is rows per page, and each column carries col2 field
            // name, col3 header text, col4 index, col5 width and col6 visibility, where -1 in col6
            // means no visibility was given.
            JsonColumnGroupEntity obj = GetPostEntity(tempColumnVal);
            IList<JsonColumnEntity> tempList = new List<JsonColumnEntity>();
            UserSettingDA settingDA = new UserSettingDA();
            // A row is looked up by user and strType; a null GID means this user has no saved
            // layout for this page yet.
            UserSettingEntity entity = settingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (entity.GID != null)  //如果存在该用户的配置
            {
                entity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> tempColumns = new List<GridColumnEntity>();
                // Existing path: load the stored XML layout, then overwrite its page size and the
                // columns that match.
                gridEntity = GetSettingXml(entity.Xml);
                //更新全部条数
                gridEntity.PagePreCount = obj.ShowCount;
                foreach (JsonColumnEntity model in obj.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridModel in gridEntity.Columns)
                    {
                        // Columns are matched by header text (stored Description against col3). A
                        // posted column with no match is ignored, and stored columns that were not
                        // posted keep their values.
                        if (gridModel.Description.Equals(model.col3))
                        {
                            gridModel.Description = model.col3;
                            gridModel.Width = model.col5;
                            gridModel.Index = model.col4;
                            // A col6 of -1 keeps the stored visibility, so only width and index
                            // change.
                            if (model.col6 != -1)
                            {
                                gridModel.VisibleState = model.col6;
                            }
                            break;
                        }
                    }
                }

                // The whole layout is rewritten rather than patched, so every stored column passes
                // through SaveUserSetting again.
                entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = settingDA.UpdateUserSetting(entity);
            }
            else
            {
                // New path: builds a layout from the posted columns alone; when nothing was
                // parsed, no row is created.
                if (obj != null)
                {
                    entity = new UserSettingEntity();
                    entity.GID = System.Guid.NewGuid().ToString();
                    entity.Name = "EBPricequeryLogListGridSetting";
                    entity.Description = "客户运价查询日志Grid设置";
                    entity.UserID = strUserID;
                    entity.Type = 1;
                    // The request URL is split at its last slash. Example:
                    // a/b/EBPricequeryLogList.aspx gives Url a/b and Page
                    // EBPricequeryLogList.aspx.
                    string strUrl = Request.Url.ToString();
                    string strworkUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strworkPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1,
                        (strUrl.Length - (strUrl.LastIndexOf("/") + 1)));
                    entity.Url = strworkUrl;
                    entity.Page = strworkPage;
                    entity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = entity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current size comes from the
                    // posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = obj.ShowCount;
                    IList<GridColumnEntity> tempColumn = new List<GridColumnEntity>();
                    GridColumnEntity model;
                    foreach (JsonColumnEntity jsonModel in obj.JsonColumnEntities)
                    {
                        model = new GridColumnEntity();
                        // When visibility is given, the field name comes from col2; otherwise the
                        // name is derived from the header text and the column starts with
                        // VisibleState 0.
                        if (jsonModel.col6 != -1)
                        {
                            model.Name = jsonModel.col2;
                            model.VisibleState = jsonModel.col6;

                        }
                        else  //如果不存在
                        {
                            // Known header texts map to data field names, e.g. 查询时间 becomes
                            // LOGTIME; an unknown header leaves Name at the new entity's default.
                            switch (jsonModel.col3.Trim())
                            {
                                case "起运港":
                                    model.Name = "PODLOAD";
                                    break;
                                case "卸货港":
                                    model.Name = "PORTDISCHARGE";
                                    break;
                                case "目的地":
                                    model.Name = "DESTINATION";
                                    break;
                                case "船公司":
                                    model.Name = "CARRIE";
                                    break;
                                case "航线别":
                                    model.Name = "LANE";
                                    break;
                                case "客户":
                                    model.Name = "CREATEUSER";
                                    break;
                                case "揽货人":
                                    model.Name = "SALE";
                                    break;
                                case "查询时间":
                                    model.Name = "LOGTIME";
                                    break;
                                case "分公司":
                                    model.Name = "CORPID";
                                    break;
                            }
                            model.VisibleState = 0;
                        }



                        // Header text, position and width come from the post in both cases.
                        model.Description = jsonModel.col3;
                        model.Index = jsonModel.col4;
                        model.Width = jsonModel.col5;
                        tempColumn.Add(model);
                    }

                    gridEntity.Columns = tempColumn;
                    entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int result = settingDA.InsertUserSetting(entity);
                    // The insert's integer result is shown as text in dvSaveState.
                    dvSaveState.InnerHtml = result.ToString();

                }
            }
        }
        #endregion

        #region 拆分SETTING和COLUMN
        /// <summary>
        /// 拆分SETTING和COLUMN
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity gridSetting = new JsonColumnGroupEntity();
            try
            {
                // The parsed object is cast to JsonColumnGroupEntity; a parse error or a wrong
                // shape raises an exception that reaches Page_Load through SaveColumnSetting.
                gridSetting = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridSetting;
        }

        #endregion
        #region 保存网格列设置
        /// <summary>
        /// 保存网格列设置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order here is the contract that GetSettingXml reads by position: gid,
            // userid, create-time, columns, group-by, page. Each column holds name, description,
            // index, width and visible, and page holds page-default then page-pre. Any reordering
            // here needs the same change there.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("user-settings");
            //栏目ID
            XmlElement nodeGid = xmlDoc.CreateElement("gid");
            nodeGid.InnerText = gridEntity.GID;
            root.AppendChild(nodeGid);
            //用户ID
            XmlElement nodeUserId = xmlDoc.CreateElement("userid");
            nodeUserId.InnerText = gridEntity.UserID;
            root.AppendChild(nodeUserId);
            //创建时间
            XmlElement nodeCreateTime = xmlDoc.CreateElement("create-time");
            // CreateTime is written with default DateTime formatting and read back with
            // DateTime.Parse, so both sides rely on the same culture.
            nodeCreateTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(nodeCreateTime);
            //列项目
            XmlElement nodeColumns = xmlDoc.CreateElement("columns");

            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement nodeColumn = xmlDoc.CreateElement("column");

                XmlElement nodeColumnName = xmlDoc.CreateElement("name");
                nodeColumnName.InnerText = item.Name;
                nodeColumn.AppendChild(nodeColumnName);

                XmlElement nodeColumnDes = xmlDoc.CreateElement("description");
                nodeColumnDes.InnerText = item.Description;
                nodeColumn.AppendChild(nodeColumnDes);

                XmlElement nodeColumnIndex = xmlDoc.CreateElement("index");
                nodeColumnIndex.InnerText = item.Index.ToString();
                nodeColumn.AppendChild(nodeColumnIndex);

                XmlElement nodeColumnWidth = xmlDoc.CreateElement("width");
                nodeColumnWidth.InnerText = item.Width.ToString();
                nodeColumn.AppendChild(nodeColumnWidth);

                XmlElement nodeColumnVisible = xmlDoc.CreateElement("visible");
                nodeColumnVisible.InnerText = item.VisibleState.ToString();
                nodeColumn.AppendChild(nodeColumnVisible);

                nodeColumns.AppendChild(nodeColumn);
            }
            root.AppendChild(nodeColumns);
            //分组
            XmlElement nodeGroupBy = xmlDoc.CreateElement("group-by");
            nodeGroupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(nodeGroupBy);
            //页数
            XmlElement nodePage = xmlDoc.CreateElement("page");

            XmlElement nodeDefaultPrePage = xmlDoc.CreateElement("page-default");
            nodeDefaultPrePage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            nodePage.AppendChild(nodeDefaultPrePage);

            XmlElement nodePagePrePage = xmlDoc.CreateElement("page-pre");
            nodePagePrePage.InnerText = gridEntity.PagePreCount.ToString();
            nodePage.AppendChild(nodePagePrePage);

            root.AppendChild(nodePage);

            // No XML declaration is added, so the root element is the document's first child node.
            xmlDoc.AppendChild(root);

            return xmlDoc;
        }



        #endregion
        #region 加载网格列设置
        /// <summary>
        /// 加载网格列设置
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                // Every value is read by child position, not by name; ChildNodes[0] is the root,
                // which holds for XML produced by SaveUserSetting.
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnItems = new List<GridColumnEntity>();
                // Each child of the columns node becomes one column, with its fields read in the
                // order name, description, index, width, visible.
                int iColLen = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColLen; i++)
                {
                    GridColumnEntity item = new GridColumnEntity();
                    item.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    item.Description =
                        xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility must be integers; int.Parse throws otherwise.
                    item.Index =
                        int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    item.Width =
                        int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    item.VisibleState =
                        int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columnItems.Add(item);
                }
                gridEntity.Columns = columnItems;
                // Group-by is the fifth child and the page node the sixth, with the default size
                // before the current size.
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount =
                    int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());


            }
            catch (Exception ex)
            {
                // A missing node or a bad number propagates as an exception, so a damaged stored
                // layout stops the save.
                throw ex;
            }

            return gridEntity;

        }

        #endregion
    }
}

/*
 * Serves a grid page of FCL carrier price records. It checks the session user, then handles
 * postbacks that delete one record, lock or unlock a batch, log a search, export rows as a
 * tab-separated download, and save the user's grid column layout. The browser writes its requests
 * into hidden fields. Page_Load runs before the button handlers, so strUserID is set and any
 * pending column layout is stored by the time they run. Column layouts arrive as JSON, are merged
 * into an existing GridEntity or build a new one, and are stored as XML written by
 * SaveUserSetting, which GetSettingXml reads back by element position.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using System.Collections.Generic;
using CalbeRo.Models;
using System.IO;
using JsonHelper;
using System.Text;
using System.Xml;

namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryList : System.Web.UI.Page
    {
        /// <summary>
        /// Shared data-access instance used by btSubmit_Click; btDel_Click creates its own.
        /// </summary>
        CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();

        /// <summary>
        /// Filled from Session on every request by Page_Load. strUserID is always set when a
        /// handler runs, because a missing USERID transfers the request away; the other three stay
        /// null when their session key is absent.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
         

        /// <summary>
        /// Setting type key passed with the user ID to GetUserSettingByUserIDType to find this
        /// user's stored grid layout for this page.
        /// </summary>
        private string strType = "27";
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Holds the JSON most recently taken from hid_setting or hid_header before it is saved.
        /// </summary>
        private string strColumnVal;
        public enum SqlName { NAME, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME };

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without USERID in the session goes to the error page, and the return keeps
            // the rest of the load from running.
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

            // Copies the announceinterval app setting to a hidden field for the browser. Values
            // under 1000 are raised to 2000, so 500 becomes 2000 while 1500 stays as it is. A
            // non-numeric setting makes int.Parse throw.
            hdtimeCount.Value = ConfigurationManager.AppSettings["announceinterval"].ToString();
            if (hdtimeCount.Value != null)
            {
                int c = int.Parse(hdtimeCount.Value);
                if (c < 1000)
                {
                    hdtimeCount.Value = "2000";
                }
            }

            if (!IsPostBack)
            { 
                strUserID = strUserID.Trim(); 
            }

            // The browser can post a column layout in either hidden field. Each one is saved and
            // then cleared, so the same layout is not saved again when the field comes back on the
            // next postback.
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
        /// Deletes the single record whose GID is in hid_id, unless that record is locked. The
        /// record is loaded first so that its lock flag can be checked.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                CrmPriceCarrierEntity item = new CrmPriceCarrierEntity();
                CrmPriceCarrierDA info = new CrmPriceCarrierDA();
                item = info.GetID(hid_id.Value.Trim());
                // GetID returns an entity with a null GID when nothing matches, which leads to the
                // error alert in the else branch.
                if (item.GID != null)
                {
                    // LOCKFLAG is compared with bool.TrueString, so only the text "True" counts as
                    // locked; any other value lets the delete go ahead.
                    string isLock = item.LOCKFLAG.ToString().Trim();
                    if (isLock.Trim().Equals(bool.TrueString))
                    {
                        Response.Write("<script>alert('业务已锁定，不允许删除！');history.back();</script>");
                        return;
                    }
                    else
                    {
                        // The GID is quoted with its single quotes doubled and passed as an " or
                        // GID=..." fragment, the same form btSubmit_Click builds for many IDs. A
                        // non-empty result is shown to the user in an alert.
                        string result = info.GetCrmPriceCarrierDel(" or GID='" + hid_id.Value.Trim().Replace("'", "''") + "'", strUserID.Trim());

                        if (result != "")
                        {
                            Response.Write("<script>alert('" + result + "');history.back();</script>");
                        }
                    }
                }
                else
                {
                    Response.Write("<script>alert('删除出错！');history.back();</script>");
                }
            }
        }

        /// <summary>
        /// Locks or unlocks every record whose GID appears in the comma-separated hdLOCKFLAGGID.
        /// When isLOCKFLAGGID is "0", LOCKFLAG is cleared; any other value sets it to '1'.
        /// </summary>
        protected void btSubmit_Click(object sender, EventArgs e)
        {
            string tempStr = "";

            string idArry = hdLOCKFLAGGID.Value.Trim();
            string[] strArry;
            // Empty entries are dropped, so "a,,b," yields the two IDs a and b.
            strArry = idArry.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strArry.Length; i++)
            {
                // Each ID adds an OR clause, so IDs a and b give (1=0 or GID='a' or GID='b'). The
                // leading 1=0 keeps the condition valid when no IDs are posted, and in that case
                // it matches no rows.
                tempStr = tempStr + " or GID='" + strArry[i].ToString().Trim().Replace("'", "''") + "'";
            }
            int result = 0;
            if (isLOCKFLAGGID.Value.Trim().Equals("0"))
            {
                // The update is also limited to FCL rows that belong to the session company.
                result = CrmPriceCarrierDA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where (1=0 " + tempStr + ")" + "  and TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "'", strUserID.Trim());
            }
            else
            {
                result = CrmPriceCarrierDA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where (1=0 " + tempStr + ")" + "  and TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "'", strUserID.Trim());
            }

            // Only a return value of exactly 1 is reported as success; any other value shows the
            // error alert.
            if (result == 1)
            {
                Response.Write("<script>alert('操作成功！');</script>");
            }
            else
            {
                Response.Write("<script>alert('操作出错！');</script>");
            }
        }

        /// <summary>
        /// Builds a number from a new GUID with its hyphens removed and EBPQ in front: 4 prefix
        /// characters plus 32 hex digits, 36 characters in all.
        /// </summary>
        protected string getBSNO()
        {
            string strbsno = System.Guid.NewGuid().ToString();
            strbsno = strbsno.Replace("-", "");
            strbsno = "EBPQ" + strbsno;
            return strbsno;
        }


        /// <summary>
        /// Logs a search. The four filter values are quoted, with their single quotes doubled, and
        /// joined into one argument list, followed by an empty value and 'FCL'. For loading port A
        /// and carrier B, the list is 'A','','B','','','FCL'.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            string tempWhere = "'" + hd_comboPODLOAD.Value.Trim().Replace("'", "''") + "',";
            tempWhere += "'" + hd_comboPORTDISCHARGE.Value.Trim().Replace("'", "''") + "',";
            tempWhere += "'" + hd_comboCARRIER.Value.Trim().Replace("'", "''") + "',";
            tempWhere += "'" + hd_comboLANE.Value.Trim().Replace("'", "''") + "',";
            tempWhere += "'" + "',";
            tempWhere += "'FCL'";


            // Nothing is logged when all four filters are empty.
            if (hd_comboPODLOAD.Value.Trim() != "" || hd_comboPORTDISCHARGE.Value.Trim() != ""
                || hd_comboCARRIER.Value.Trim() != "" || hd_comboLANE.Value.Trim() != "")
            {
                T_ALL_DA info = new T_ALL_DA();
                info.GetEBPricequeryListLOG(tempWhere, strUserID, strCompanyID.Trim());
            }
        }

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }

        /// <summary>
        /// Builds the export as tab-separated lines. The first line holds the column names from
        /// hdNAMES, and then comes one line per row of every table returned for the query text in
        /// hdSQL. The result is sent as report.xls in GB2312.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter excel = new StringWriter();
            string excelstr = "";

            excel.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA info = new T_ALL_DA();
            DataSet cnt = info.GetAllSQL(hdSQL.Value.Trim());

            // When no DataSet comes back, nothing is written to the response and the page renders
            // as usual.
            if (cnt != null)
            {
                foreach (DataTable table in cnt.Tables)
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        excelstr = "";
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            // A separator tab is added only when the line so far has
                            // non-whitespace text, so the tabs a cell gets depend on the cells
                            // before it.
                            if (excelstr.Trim() != "")
                            {
                                excelstr += "\t";
                            }

                            // An empty cell adds a tab only while the line is still blank. Traced:
                            // cells ('', '', 'x') give \t, then \t\t, then \t\tx; cells ('x', '',
                            // 'y') give x, then x\t, then x\t\ty. Either way the columns stay
                            // aligned.
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                excelstr = excelstr == null ? "" : excelstr;
                                if (excelstr.Trim() == "")
                                {
                                    excelstr += "\t";
                                }
                            }
                            else
                            {
                                excelstr += dr[i].ToString().Trim();
                            }
                        }
                        excel.WriteLine(excelstr);
                    }
                }

                // Response.Write receives the writer, whose ToString gives the text built so far.
                // Response.End then stops the page, so no page markup follows the file.
                excel.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(excel);
                Response.End();
            }
        }

        /// <summary>
        /// Saves a posted column layout. When a stored setting exists (its GID is not null), the
        /// layout is merged into the stored grid XML; otherwise a new setting is created. The JSON
        /// is parsed first, so a malformed post throws before anything is stored.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity postEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> tempJsonColumnEntityOth = new List<JsonColumnEntity>();
            UserSettingDA uDA = new UserSettingDA();
            UserSettingEntity uSEntity = uDA.GetUserSettingByUserIDType(strUserID, strType);
            if (uSEntity.GID != null)
            {
                uSEntity.ModifiedUser = strUserID;
                GridEntity grid = null;

                IList<GridColumnEntity> ilistGridColumn = new List<GridColumnEntity>();
                grid = GetSettingXml(uSEntity.Xml);
                // On a merge, the page size always comes from the post.
                grid.PagePreCount = postEntity.ShowCount;
                foreach (JsonColumnEntity item in postEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity itemGrid in grid.Columns)
                    {
                        // Columns are matched by comparing the stored Description with col3. col5
                        // becomes the width and col4 the index, and col6 becomes the visibility
                        // unless it is -1, which keeps the stored value. Posted captions with no
                        // match are ignored, and the break means only the first of any duplicate
                        // captions is updated.
                        if (itemGrid.Description.Equals(item.col3))
                        {
                            itemGrid.Description = item.col3;
                            itemGrid.Width = item.col5;
                            itemGrid.Index = item.col4;
                            if (item.col6 != -1)
                            {
                                itemGrid.VisibleState = item.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is written back to XML in the layout that GetSettingXml expects.
                uSEntity.Xml = SaveUserSetting(grid).OuterXml;
                int iResult = uDA.UpdateUserSetting(uSEntity);
            }
            else
            {
                // With no stored setting, a new one is built from the post, and its GID is reused
                // as the grid GID.
                if (postEntity != null)
                {
                    uSEntity = new UserSettingEntity();
                    uSEntity.GID = Guid.NewGuid().ToString();
                    uSEntity.Name = "EBPricequeryListGridSetting";
                    uSEntity.Description = "客户运价查询Grid设置";
                    uSEntity.UserID = strUserID;
                    uSEntity.Type = 1;
                    string url = Request.Url.ToString();

                    // The request URL is split at its last slash. For a URL ending in
                    // /PriceCarrier/EBPricequeryList.aspx?x=1, Url is everything before that slash
                    // and Page is EBPricequeryList.aspx?x=1, query string included.
                    string tempUrl = url.Substring(0, url.LastIndexOf("/"));
                    string tempPage = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    uSEntity.Url = tempUrl;
                    uSEntity.Page = tempPage;

                    uSEntity.CreateUser = strUserID;
                    GridEntity grid = new GridEntity();
                    grid.GID = uSEntity.GID;
                    grid.UserID = strUserID;
                    grid.GroupBy = "";
                    // New grids start with no grouping and a default page count of 15, while the
                    // active page size comes from the post.
                    grid.DefaultPrePageCount = 15;
                    grid.PagePreCount = postEntity.ShowCount;

                    IList<GridColumnEntity> ilistGridColumn = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity item in postEntity.JsonColumnEntities)
                    {
                        GridColumnEntity itemGrid = new GridColumnEntity();
                        // A col6 other than -1 means the post supplies the field name in col2
                        // along with a visibility. With -1, the field name is looked up from the
                        // caption and the column starts with VisibleState 0.
                        if (item.col6 != -1)
                        {
                            itemGrid.Name = item.col2;
                            itemGrid.VisibleState = item.col6;
                        }
                        else
                        {
                            // Maps each known caption to its data field, for example 20GP to
                            // D_20GP; a caption not listed leaves Name unset.
                            switch (item.col3.Trim())
                            {
                                case "航线":
                                    itemGrid.Name = "LANE";
                                    break;
                                case "卸货港":
                                    itemGrid.Name = "PORTDISCHARGE";
                                    break;
                                case "目的地":
                                    itemGrid.Name = "DESTINATION";
                                    break;
                                case "船公司":
                                    itemGrid.Name = "CARRIE";
                                    break;
                                case "20GP":
                                    itemGrid.Name = "D_20GP";
                                    break;
                                case "40GP":
                                    itemGrid.Name = "D_40GP";
                                    break;
                                case "40HQ":
                                    itemGrid.Name = "D_40HQ";
                                    break;
                                case "45HQ":
                                    itemGrid.Name = "D_45HQ";
                                    break;
                                case "中转港":
                                    itemGrid.Name = "VIA";
                                    break;
                                case "开航日":
                                    itemGrid.Name = "ETD";
                                    break;
                                case "航程":
                                    itemGrid.Name = "TT";
                                    break;
                                case "挂靠港":
                                    itemGrid.Name = "POC";
                                    break;
                                case "服务":
                                    itemGrid.Name = "SVC";
                                    break;
                                case "超重费":
                                    itemGrid.Name = "OWS";
                                    break;
                                case "生效期":
                                    itemGrid.Name = "EFFECTIVEDATE";
                                    break;
                                case "有效期":
                                    itemGrid.Name = "VALIDDATE";
                                    break;
                                case "备注":
                                    itemGrid.Name = "REMARK";
                                    break;
                                case "品名":
                                    itemGrid.Name = "COMMODITY";
                                    break;

                            }
                            itemGrid.VisibleState = 0;
                        }
                        // Caption, index and width are copied on both branches.
                        itemGrid.Description = item.col3;
                        itemGrid.Index = item.col4;
                        itemGrid.Width = item.col5;
                        ilistGridColumn.Add(itemGrid);
                    }

                    grid.Columns = ilistGridColumn;
                    uSEntity.Xml = SaveUserSetting(grid).OuterXml;
                    int iResult = uDA.InsertUserSetting(uSEntity);

                    // The insert result is written into dvSaveState on the page.
                    dvSaveState.InnerHtml = iResult.ToString();
                }
            }
        }

        /// <summary>
        /// Parses the posted JSON with the JsonHelper serializer and casts the result to
        /// JsonColumnGroupEntity. Any parse or cast failure is rethrown to SaveColumnSetting, so a
        /// malformed layout fails the request.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception)
            {
                throw;
            }

            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// Serializes a grid as a user-settings element whose children come in a fixed order: gid,
        /// userid, create-time, columns, group-by, page. Each column holds name, description,
        /// index, width and visible, and page holds page-default and then page-pre. GetSettingXml
        /// reads these by position, so changing the order here breaks loading.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmldoc = new XmlDocument();

            XmlElement node = xmldoc.CreateElement("user-settings");

            XmlElement gid = xmldoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            node.AppendChild(gid);

            XmlElement uid = xmldoc.CreateElement("userid");
            uid.InnerText = gridEntity.UserID;
            node.AppendChild(uid);

            XmlElement createtime = xmldoc.CreateElement("create-time");
            // Written in the current culture's default format, which is the format DateTime.Parse
            // expects when GetSettingXml reads it back.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            node.AppendChild(createtime);

            XmlElement columns = xmldoc.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement column = xmldoc.CreateElement("column");

                XmlElement name = xmldoc.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);

                XmlElement description = xmldoc.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);

                XmlElement index = xmldoc.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xmldoc.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);

                XmlElement visiblestate = xmldoc.CreateElement("visible");
                visiblestate.InnerText = item.VisibleState.ToString();
                column.AppendChild(visiblestate);

                columns.AppendChild(column);
            }

            node.AppendChild(columns);

            XmlElement groupby = xmldoc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            node.AppendChild(groupby);

            XmlElement page = xmldoc.CreateElement("page");

            XmlElement defaultpage = xmldoc.CreateElement("page-default");
            defaultpage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultpage);

            XmlElement prepage = xmldoc.CreateElement("page-pre");
            prepage.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(prepage);

            node.AppendChild(page);

            xmldoc.AppendChild(node);

            return xmldoc;
        }

        /// <summary>
        /// Rebuilds a GridEntity from stored XML by child position, not by element name.
        /// ChildNodes[0] is the root element only because SaveUserSetting writes nothing before it.
        /// Missing or reordered elements cause an index error, and non-numeric numbers make
        /// int.Parse throw; every failure is rethrown.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmldoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmldoc.LoadXml(strXml);
                gridEntity.GID = xmldoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmldoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmldoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                System.Collections.Generic.IList<GridColumnEntity> columns = new System.Collections.Generic.List<GridColumnEntity>();
                // Each column's children are read in the order name, description, index, width,
                // visible, matching the order in which SaveUserSetting writes them.
                int tempICount = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < tempICount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }

                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmldoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Within the page element, the default count comes first and the per-page count
                // second.
                gridEntity.DefaultPrePageCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception)
            {

                throw;
            }
            return gridEntity;
        }
    }
}

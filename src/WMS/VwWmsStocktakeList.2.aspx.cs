/*
 * Backs a stock-take list page. Page_Load requires a session user, records the id query value, and
 * saves any column layout that the grid posts in hid_setting or hid_header as this user's grid
 * setting of type 51. SaveColumnSetting parses the posted JSON through GetPostEntity. It then
 * either merges the layout into the stored XML read by GetSettingXml or builds a new setting, and
 * in both cases it writes the XML back through SaveUserSetting. GetSettingXml reads nodes by
 * position, so it depends on the exact element order that SaveUserSetting writes. ibExcel_Click
 * turns the query text in hid_SQLExcel into an .xls download: one sheet for a single query, or one
 * sheet per customer when the text holds the "，。，" separator.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Xml;
using JsonHelper;
using CalbeRo.Models;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;

namespace CalbeRo.WMS
{
    public partial class VwWmsStocktakeList : System.Web.UI.Page
    {
        /// <summary>
        /// A single data-access instance for the page object; both export queries in ibExcel_Click
        /// run through it.
        /// </summary>
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        private string strColumnVal;
        /// <summary>
        /// The lookup key for this page's stored grid setting; new settings are written with the
        /// same number as Type.
        /// </summary>
        private string strType = "51";
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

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

            if (Request.QueryString["id"] != null)
            {
                this.hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                this.hid_associatedno.Value = "";
            }
            

            #region 设置列  意义不大就不注释了

           // Each hidden value is cleared after it is saved, so the field posts back empty next
           // time and the same layout is not saved again on a later postback.
           if (this.hid_setting.Value.Trim() != "")
            {
                strColumnVal = this.hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);

                this.hid_setting.Value = "";
            }
            if (this.hid_header.Value.Trim() != "")
            {
                strColumnVal = this.hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                this.hid_header.Value = "";
            }
            #endregion
            // Registered on every request, postbacks included, so the client, goods and storage
            // combos are set up again after each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCLIENTNAME();initComboGOODSNAME();initComboSTORAGENAME();</script>");
        }

        /// <summary>
        /// Applies one posted layout. If the user already has a setting, posted columns are matched
        /// to stored ones and only their width, index and visibility change. Otherwise a complete
        /// new setting is built from the posted columns. Either way the grid is serialized by
        /// SaveUserSetting.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            CalbeRo.Models.JsonColumnGroupEntity jsonEntity = GetPostEntity(tempColumnVal);
            IList<JsonColumnEntity> jsonColumnList = new List<JsonColumnEntity>();
            CalbeRo.EntityDA.UserSettingDA entitySet = new CalbeRo.EntityDA.UserSettingDA();
            CalbeRo.Models.UserSettingEntity entity = entitySet.GetUserSettingByUserIDType(this.strUserID, this.strType);
            // The code treats a null GID as meaning that no setting is stored yet for this user
            // and type.
            if (entity.GID != null)
            {
                entity.ModifiedUser = this.strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(entity.Xml);
                gridEntity.PagePreCount = jsonEntity.ShowCount;
                foreach (JsonColumnEntity item in jsonEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity col in gridEntity.Columns)
                    {
                        // Columns are matched by their display description, not by field name;
                        // posted columns with no match are skipped, and stored columns that were
                        // not posted keep their values.
                        if (col.Description.Equals(item.col3))
                        {
                            col.Description = item.col3;
                            col.Width = item.col5;
                            col.Index = item.col4;
                            // A col6 of -1 means the visibility was not sent, so the stored
                            // VisibleState is kept.
                            if (item.col6 != -1)
                            {
                                col.VisibleState = item.col6;//0表示不显示/1表示显示
                            }
                            break;
                        }
                    }
                }
                // The whole XML is rewritten, but gid, userid, create-time and group-by come from
                // the parsed stored copy, so they carry over unchanged.
                entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = entitySet.UpdateUserSetting(entity);
            }
            else
            {
                // A null posted entity saves nothing.
                if (jsonEntity != null)
                {
                    entity = new UserSettingEntity();
                    entity.GID = Guid.NewGuid().ToString();
                    entity.Name = "VwWmsStocktakeListGridSetting";
                    entity.Description = "库存盘点Grid设置";
                    entity.UserID = strUserID;
                    entity.Type = 51;
                    string strUrl = Request.Url.ToString();
                    string strUrlValue = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strPageValue = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    entity.Url = strUrlValue;
                    entity.Page = strPageValue;
                    entity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = entity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // The default page size is fixed at 15 rows, while the current page size comes
                    // from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonEntity.ShowCount;
                    IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                    GridColumnEntity gridColumnEntity;
                    foreach (JsonColumnEntity list in jsonEntity.JsonColumnEntities)
                    {
                        gridColumnEntity = new GridColumnEntity();
                        // When visibility is posted, col2 is taken as the field name; otherwise
                        // the known header texts are mapped to field names (for example 货主 to
                        // CLIENTNAME) and the column starts hidden, while an unknown header leaves
                        // Name unassigned.
                        if (list.col6 != -1)
                        {
                            gridColumnEntity.Name = list.col2;
                            gridColumnEntity.VisibleState = list.col6;
                        }
                        else
                        {
                            switch (list.col3.Trim())
                            {
                                case "货主": gridColumnEntity.Name = "CLIENTNAME"; break;
                                case "仓库": gridColumnEntity.Name = "STORAGENAME"; break;
                                case "品名": gridColumnEntity.Name = "GOODSNAME"; break;
                                case "入库数量": gridColumnEntity.Name = "hj_GOODSRKSL"; break;
                                case "出库数量": gridColumnEntity.Name = "hj_GOODSPFSL_OUT"; break;
                                case "库存数量": gridColumnEntity.Name = "hj_GOODSSTOCK"; break;
                                case "入库件数": gridColumnEntity.Name = "hj_GOODSPACK"; break;
                                case "出库件数": gridColumnEntity.Name = "hj_GOODSPACKPFSL"; break;
                                case "库存件数": gridColumnEntity.Name = "hj_GOODSPACKSTOCK"; break;
                            }
                            gridColumnEntity.VisibleState = 0;//0表示不显示/1表示显示
                        }
                        gridColumnEntity.Description = list.col3;
                        gridColumnEntity.Index = list.col4;
                        gridColumnEntity.Width = list.col5;
                        gridColumnList.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = gridColumnList;
                    entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int result = entitySet.InsertUserSetting(entity);
                    // Only the insert branch reports its result, writing the returned integer into
                    // dvSaveState; the update branch shows nothing.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }
        }

        /// <summary>
        /// Deserializes the posted JSON and casts the result to JsonColumnGroupEntity; any parse or
        /// cast failure is rethrown to the caller, so a bad layout fails the request instead of
        /// being ignored.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonEntity = new CalbeRo.Models.JsonColumnGroupEntity();
            try
            {
                jsonEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonEntity;
        }

        /// <summary>
        /// Writes the grid as a user-settings root holding gid, userid, create-time, columns,
        /// group-by and page (page-default, page-pre). Each column holds name, description, index,
        /// width and visible. GetSettingXml reads this exact order by position.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement rootElement = xmlDoc.CreateElement("user-settings");
            //GID
            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            rootElement.AppendChild(gidElement);
            //UserID
            XmlElement userIDElement = xmlDoc.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            rootElement.AppendChild(userIDElement);
            //CreateTime
            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // Written in the current culture's default date format and read back with
            // DateTime.Parse, so saving and loading rely on the same culture.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(createTimeElement);
            //Columns
            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            XmlElement colsElement, nameElement, descriptionElement, indexElement, widthElement, visibleElement;
            foreach (GridColumnEntity list in gridEntity.Columns)
            {
                colsElement = xmlDoc.CreateElement("column");
                //Name
                nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = list.Name;
                colsElement.AppendChild(nameElement);
                //Description
                descriptionElement = xmlDoc.CreateElement("description");
                descriptionElement.InnerText = list.Description;
                colsElement.AppendChild(descriptionElement);
                //Index
                indexElement = xmlDoc.CreateElement("index");
                indexElement.InnerText = list.Index.ToString();
                colsElement.AppendChild(indexElement);
                //Width
                widthElement = xmlDoc.CreateElement("width");
                widthElement.InnerText = list.Width.ToString();
                colsElement.AppendChild(widthElement);
                //VisibleState
                visibleElement = xmlDoc.CreateElement("visible");
                visibleElement.InnerText = list.VisibleState.ToString();
                colsElement.AppendChild(visibleElement);

                columnsElement.AppendChild(colsElement);
            }
            rootElement.AppendChild(columnsElement);
            //GroupBy
            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(groupByElement);
            //Page
            XmlElement pageElement = xmlDoc.CreateElement("page");
            //PageDefault
            XmlElement pageDefaultElement = xmlDoc.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            //PagePre
            XmlElement pagePreElement = xmlDoc.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);
            rootElement.AppendChild(pageElement);
            xmlDoc.AppendChild(rootElement);
            return xmlDoc;
        }

        /// <summary>
        /// Reads the XML purely by child position: node 0 is the root, its children 3, 4 and 5 are
        /// columns, group-by and page. This works only for XML without a declaration or leading
        /// comment, such as the OuterXml saved by SaveUserSetting. Any missing node or bad number
        /// throws, and the exception is passed on to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntty = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntty.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntty.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntty.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columnList = new List<GridColumnEntity>();
                int nLen = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < nLen; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column with only four children, which has no visible element, is still
                    // accepted, and its VisibleState keeps the entity's initial value.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columnList.Add(columnEntity);
                }
                gridEntty.Columns = columnList;
                gridEntty.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntty.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntty.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntty;
        }

        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
          
        }

        /// <summary>
        /// Sends an .xls file built from the query text that the page placed in hid_SQLExcel; when
        /// that field is empty, nothing is sent.
        /// </summary>
        protected void ibExcel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Twenty tab-separated heading texts, used as the first row in both export modes.
            string headerstr = "货主" + "\t" +
                               "仓库" + "\t" +
                               "入库日期" + "\t" +
                               "提单号" + "\t" +
                               "合同号" + "\t" +
                               "备案清单号" + "\t" +
                               "等级" + "\t" +
                               "品名" + "\t" +
                               "牌号" + "\t" +
                               "规格" + "\t" +
                               "【片数/件】" + "\t" +
                               "入库件数" + "\t" +
                               "实际入库件数" + "\t" +
                               "出库件数" + "\t" +
                               "库存件数" + "\t" +
                               "入库数量" + "\t" +
                               "实际入库量" + "\t" +
                               "出库数量" + "\t" +
                                "库存数量" + "\t" +
                               "计费单位";
            
            string sbSqlexcel = this.hid_SQLExcel.Value.Trim();
            if (sbSqlexcel != "")
            {
                // In multi-customer mode, part 0 lists the customers and parts 1 to 3 are query
                // fragments. For customer X and parts A, B, C, D, the query becomes "B and
                // CUSTOMERNAME='X'C and CUSTOMERNAME='X'D". Empty segments are dropped before
                // indexing, so at least four non-empty parts are needed.
                if (sbSqlexcel.IndexOf("，。，") > -1)//表示导出多个货主的Excel表
                {
                    string[] myarray = sbSqlexcel.Trim().Split(new string[] { "，。，" }, StringSplitOptions.RemoveEmptyEntries);

                    DataSet ds1 = T_ALL_DA.GetAllSQL(myarray[0].ToString().Trim());
                    if (ds1 != null)
                    {
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            CalbeRo.EntityDA.ExcelDA xlsDA = new CalbeRo.EntityDA.ExcelDA();
                            MemoryStream ms = new MemoryStream();
                            IWorkbook wb;
                            wb = new HSSFWorkbook();
                             for (int k = 0; k <ds1.Tables[0].Rows.Count; k++)
                            {
                                // The customer name goes into the query with its single quotes
                                // doubled, in the same way as EscapeSql on the client-approval
                                // page.
                                sbSqlexcel = myarray[1].ToString().Trim() + " and CUSTOMERNAME='" + ds1.Tables[0].Rows[k]["CUSTOMERNAME"].ToString().Trim().Replace("'", "''") + "'" + myarray[2].ToString().Trim() + " and CUSTOMERNAME='" + ds1.Tables[0].Rows[k]["CUSTOMERNAME"].ToString().Trim().Replace("'", "''") + "'" + myarray[3].ToString().Trim();
                                DataSet ds2 = T_ALL_DA.GetAllSQL(sbSqlexcel);
                                if (ds2 != null)
                                {
                                    if (ds2.Tables[0].Rows.Count > 0)
                                    {
                                        // The using block disposes the result table once its sheet
                                        // has been filled.
                                        using (DataTable newTable = ds2.Tables[0])
                                        {
                                        #region 导出数据到当前Sheet中
                                        string sheetName = ds1.Tables[0].Rows[k]["CUSTOMERNAME"].ToString().Trim();
                                        // Each customer with rows gets its own sheet named after
                                        // it; a customer whose query returns nothing gets no
                                        // sheet.
                                        ISheet ws = wb.CreateSheet(sheetName);//这样就创建了货主一个的sheet

                                        IRow row = ws.CreateRow(0);

                                        IFont fontHead = wb.CreateFont();
                                        fontHead.FontHeightInPoints = 12;
                                        fontHead.Boldweight = 700;

                                        IFont fontRow = wb.CreateFont();
                                        fontRow.FontHeightInPoints = 10;
                                        fontRow.Boldweight = 700;

                                        for (int i = 0; i < ds2.Tables[0].Columns.Count; i++)
                                        {
                                            // HSSF row heights are given in twentieths of a point,
                                            // so 500 makes the header row 25 points tall.
                                            row.Height = (short)(500);
                                            ICellStyle titleCellStyle = row.CreateCell(i).CellStyle;//添加表格样式
                                            titleCellStyle.SetFont(fontHead);
                                            titleCellStyle.FillBackgroundColor = NPOI.HSSF.Util.HSSFColor.Blue.Index;
                                            titleCellStyle.FillForegroundColor = NPOI.HSSF.Util.HSSFColor.White.Index;
                                            titleCellStyle.FillPattern = FillPattern.SolidForeground;
                                            titleCellStyle.VerticalAlignment = VerticalAlignment.Center;  //垂直居中
                                            titleCellStyle.Alignment = HorizontalAlignment.Center;  //水平居中

                                            //设置单元格四个边的样式
                                            titleCellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;  //下边框
                                            titleCellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;  //左边框
                                            titleCellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;  //右边框
                                            titleCellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;  //上边框

                                            //设置单元格四个边的颜色
                                            titleCellStyle.BottomBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;
                                            titleCellStyle.LeftBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;
                                            titleCellStyle.RightBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;
                                            titleCellStyle.TopBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;

                                        }

                                        // The twenty headings fill row 0 one per column, no matter
                                        // how many columns the query returns.
                                        string[] header = headerstr.Trim().Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);


                                        for (int j = 0; j < header.Length; j++)//创建表头行
                                        {
                                            row.CreateCell(j).SetCellValue(header[j].ToString().Trim());
                                        }

                                        for (int i = 1; i < ds2.Tables[0].Rows.Count; i++)//创建数据行
                                        {
                                            for (int z = 0; z < ds2.Tables[0].Columns.Count; z++)
                                            {
                                                row = ws.CreateRow(i);
                                                // Column widths are set in 1/256 of a character
                                                // width, so 30 * 256 gives columns about 30
                                                // characters wide.
                                                ws.SetColumnWidth(z, 30 * 256);//设置列宽
                                                ICellStyle titleCellStyle = row.CreateCell(z).CellStyle;//添加表格样式
                                                titleCellStyle.SetFont(fontRow);
                                                titleCellStyle.FillPattern = FillPattern.NoFill;
                                                titleCellStyle.VerticalAlignment = VerticalAlignment.Center;  //垂直居中
                                                titleCellStyle.Alignment = HorizontalAlignment.Left;  //左对齐

                                                //设置单元格四个边的样式
                                                titleCellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;  //下边框
                                                titleCellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;  //左边框
                                                titleCellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;  //右边框
                                                titleCellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;  //上边框

                                                //设置单元格四个边的颜色
                                                titleCellStyle.BottomBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;
                                                titleCellStyle.LeftBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;
                                                titleCellStyle.RightBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;
                                                titleCellStyle.TopBorderColor = NPOI.HSSF.Util.HSSFColor.Black.Index;


                                            }

                                        }

                                        // Data begins on row 1 under the headings. Each value goes
                                        // to the cell at its DataColumn ordinal as the text of
                                        // ToString, so numbers are stored as text and DBNull
                                        // becomes an empty cell.
                                        int rowIndex = 1;
                                        foreach (DataRow newRow in newTable.Rows)
                                        {

                                            row = ws.CreateRow(rowIndex);
                                            foreach (DataColumn column in newTable.Columns)
                                            {
                                                row.CreateCell(column.Ordinal).SetCellValue(newRow[column].ToString());
                                            }
                                            rowIndex++;
                                        }
                                        #endregion
                                        }
                                    }
                                }
                            }

                            // The workbook is written only after every customer has been
                            // processed; Position is reset to 0 so that RenderToBrowser reads the
                            // stream from its start.
                            wb.Write(ms);
                            ms.Flush();
                            ms.Position = 0;


                            CalbeRo.EntityDA.ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
                            
                        }
                    }

                }
                else
                {

                    // Single-query mode: RenderToExcel builds the workbook from the first result
                    // table with the tab-separated headings, and nothing is sent when the query
                    // returns no DataSet.
                    DataSet ds = T_ALL_DA.GetAllSQL(sbSqlexcel);
                    if (ds != null)
                    {
                        CalbeRo.EntityDA.ExcelDA xlsDA = new CalbeRo.EntityDA.ExcelDA();

                        MemoryStream ms = CalbeRo.EntityDA.ExcelDA.RenderToExcel(ds.Tables[0], headerstr.Trim());
                        CalbeRo.EntityDA.ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");




                    }
                }

            }
        }
    }
}

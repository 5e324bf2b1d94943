/*
 * Serves data for a stocktake grid page by answering one request per call, chosen by the "handle"
 * query value: the user's grid settings as JSON, a row count, one page of rows, column totals, a
 * column rename, or SQL text for an Excel export. Every query reads the VW_WMS_STOCKTAKE view and
 * appends the raw filter text taken from "sel", which Page_Load stores in ViewState["hid_sel"]
 * before any handler runs. Grid settings are XML stored per user and per type. GetSettingXml reads
 * that XML by position and GetUserSettingXml writes it in the same order, so a rename can be read,
 * changed and saved back. GetSqlDataIndex reorders query columns to follow those settings before
 * rows are turned into JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CalbeRo;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using Newtonsoft.Json;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

namespace CalbeRo.WMS
{
    /// <summary>
    /// 库存盘点列表数据源
    /// </summary>
    public class VwWmsStocktakeListGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Passed with the user ID to every settings lookup, so all handlers read and write the
        /// same settings record.
        /// </summary>
        private string strType = "51";
        private int iCurrentPage;               //当前页
        private int iShowPage;                  //每页显示行数
        private string strHandle;               //操作标记
        private string strOldHeader;            //原有名称
        private string strNewHeader;            //现有名称
        public string strgids = "";

        /// <summary>
        /// 页面初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requests without a logged-in user are moved to the error page and no handler runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            // int.Parse throws on non-numeric text, so cur_page and show_page must be plain
            // integers when present; when absent they stay 0.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // Reset on every request, so each handler sees only the filter sent with this call; an
            // empty value makes the count, sum and list queries return nothing.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["sel"] != null && Request.QueryString["sel"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                this.ViewState["hid_sel"] = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["sel"].ToString().Trim())));

            }

            /*********操作标记是否正常***********/
            string strErrInfo = "";
            // Each handle value below is tested on its own, and each writes its result straight
            // into the response body as plain text.
            if (strHandle != null)
            {
                //当前页错误
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strErrInfo = "-2";//当前页错误
                    }
                }

                // Writes the column layout JSON, or -3 when the user has no settings record.
                if (strHandle.Trim().ToLower().Equals("setting"))//获取用户配置
                {
                    Response.Write(GetUserSettingJson());//获取用户配置
                }
                if (strHandle.Trim().ToLower().Equals("page"))//获取列表页数
                {
                    Response.Write(GetPageInfo().ToString());//获取列表页数
                }
                if (strHandle.Trim().ToLower().Equals("list")) //加载出页面数据
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));//获取列表内容
                }
                if (strHandle.Trim().ToLower().Equals("rename")) //操作"重命名"
                {
                    // Both headers are needed; a missing one answers -1 and nothing is saved.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                        strOldHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                // Answers the six filtered totals as one text line joined by full-width commas.
                if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    Response.Write(getsum());
                }

                // These two handles return SQL text, not data; the caller runs it for the Excel
                // export.
                if (strHandle.Trim().ToLower().Equals("setexcel"))
                {
                    Response.Write(ReturnExcelSQL());
                }
                if (strHandle.Trim().ToLower().Equals("setexcel2"))
                {
                    Response.Write(ReturnExcelSQL2());
                }
            }
            else
            {
                strErrInfo = "-1";
            }
        }
        /// <summary>
        /// Builds a single-row SUM query over the filtered view and returns its six totals in a
        /// fixed order. With no filter the WHERE 1&gt;1 clause matches no rows, and SUM over no
        /// rows gives NULL, which reads back as empty text, so the answer is five separators with
        /// nothing between them.
        /// </summary>
        protected string getsum()
        {
            string aa = "";
            string msSql = "";
            if (this.ViewState["hid_sel"].ToString().Trim() == "")
            {
                msSql = "SELECT sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE WHERE 1>1";
            }
            else
            {
                msSql = "SELECT sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + "";
            }
            LogDA da = new LogDA();
            // Values are read by column name below, so the order set by GetSqlDataIndex does not
            // change the order of the output.
            DataTable dt = GetSqlDataIndex(da.GetExcuteSql(msSql).Tables[0]);

            aa = dt.Rows[0]["hj_GOODSRKSL"].ToString().Trim();
            aa = aa + "，" + dt.Rows[0]["hj_GOODSPFSL_OUT"].ToString().Trim();
            aa = aa + "，" + dt.Rows[0]["hj_GOODSSTOCK"].ToString().Trim();
            aa = aa + "，" + dt.Rows[0]["hj_GOODSPACK"].ToString().Trim();
            aa = aa + "，" + dt.Rows[0]["hj_GOODSPACKPFSL"].ToString().Trim();
            aa = aa + "，" + dt.Rows[0]["hj_GOODSPACKSTOCK"].ToString().Trim();

            return aa;
        }
        /// <summary>
        /// Renames the first column whose current description equals tempOldHeader, then saves the
        /// whole settings XML back. When no description matches, the unchanged settings are still
        /// saved. The result is whatever UpdateUserSetting returns, or -3 when the user has no
        /// settings record.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA da = new UserSettingDA();
            UserSettingEntity entity = da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = GetSettingXml(entity.Xml);
                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The entity's XML is fully rebuilt from the parsed grid, so anything
                    // GetSettingXml does not read is not written back.
                    entity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = da.UpdateUserSetting(entity);
                }
                else
                {
                    iResult = -3;//-3表示没有执行权限
                }
            }
            else
            {
                iResult = -3;//-3表示没有执行权限
            }
            return iResult;
        }
        /// <summary>
        /// Returns {"show":page size,"columns":[...]} with the columns ordered by their Index
        /// value, or the bare text -3 when there is no settings record.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA da = new UserSettingDA();
            UserSettingEntity entity = da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strContent = new StringBuilder();

            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = GetSettingXml(entity.Xml);
                    strContent.Append("{");
                    // PagePreCount is the page size taken from page-pre in the settings XML.
                    strContent.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strContent.Append("\"columns\":");
                    int i = 0;
                    StringBuilder strColumn = new StringBuilder();
                    // For each position i from 0 to Count-1, the first column whose Index equals i
                    // is emitted. Example: three columns with indexes 2, 0, 1 come out in order 0,
                    // 1, 2. An index outside that range, or a second column with the same index,
                    // is never emitted.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                StringBuilder strJson = new StringBuilder();
                                strJson.Append("{\"name\":\"" + column.Name + "\",");
                                // Only the description is escaped for JavaScript; name and the
                                // numbers are written as they are.
                                strJson.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(column.Description) + "\",");
                                strJson.Append("\"index\":" + column.Index.ToString() + ",");
                                strJson.Append("\"width\":" + column.Width.ToString() + ",");
                                strJson.Append("\"visible\":" + column.VisibleState.ToString());
                                strColumn.Append(strJson.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    // Every column entry ends with a comma, so the final one is cut before the
                    // array is wrapped in brackets.
                    string strAllColumns = strColumn.ToString().Trim();
                    if (strAllColumns.EndsWith(","))
                    {
                        strAllColumns = strAllColumns.Substring(0, strAllColumns.Length - 1);
                    }
                    strAllColumns = "[" + strAllColumns + "]";
                    strContent.Append(strAllColumns);
                    strContent.Append("}");
                }
                else
                {
                    strContent.Append("-3");//-3表示没有执行权限
                }
            }
            else
            {
                strContent.Append("-3");//-3表示没有执行权限
            }
            return strContent.ToString();
        }
        /// <summary>
        /// Reads the settings XML purely by child position under the first node: 0 GID, 1 userid, 2
        /// create-time, 3 columns, 4 group-by, 5 page holding the default and current page sizes.
        /// The first node must be the root element, so the stored text can carry no XML declaration
        /// or leading comment. The element order must match GetUserSettingXml.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs named in the stored XML are not
            // fetched.
            doc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // A missing element or a text that does not parse as a date or integer throws, and
                // the exception is passed on to the caller.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int columnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible value is read only when a column has a fifth child; otherwise
                    // VisibleState keeps the value the entity starts with.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        column.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                // group-by and page sit after columns, so their positions depend on columns being
                // exactly the fourth child.
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        /// <summary>
        /// Returns the total number of filtered rows; the client works out the page count from it.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA da = new LogDA();
            StringBuilder sbJson = new StringBuilder();

            string msSql = "";
            // Without a filter WHERE 1>1 matches nothing, so the count is 0.
            if (this.ViewState["hid_sel"].ToString().Trim() == "")
            {
                msSql = string.Format("SELECT COUNT(*) FROM VW_WMS_STOCKTAKE WHERE 1>1", "");
            }
            else
            {
                msSql = string.Format("SELECT COUNT(*) FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + "", "");
            } 
            // The string.Format calls above have no placeholders, so the SQL text is used as
            // built.
            int iTotal = da.GetPageTotal(msSql);
            return iTotal;
        }
        /// <summary>
        /// Returns one page of filtered rows as {rows:[{id:...,data:[...]},...]}. Rows are always
        /// ordered by customer, storage, date, BL number, goods name and model, so pages follow one
        /// another in a stable sequence.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA da = new LogDA();
            StringBuilder sbJson = new StringBuilder();

            string msSql = "";
            string msTopSql = "";
            string msNotInTopSql = "";

            // A page is fetched only when both page values are positive and a filter was sent; any
            // other case falls to the query below that returns no rows.
            if (tempShowPage > 0 && tempCurPage > 0 && this.ViewState["hid_sel"].ToString().Trim() != "")//每页显示记录条数和当前页要大于0，且有查询条件
            {
                if (tempCurPage == 1)
                {
                    // Page one needs no skipping: {0} becomes "top N" and takes the first N
                    // ordered rows.
                    msSql = string.Format("SELECT {0} NID,CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM VW_WMS_STOCKTAKE WHERE 1=1 "
                    + this.ViewState["hid_sel"].ToString().Trim()
                    + " ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL "
                    , "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip by NID. Example: 20 rows per page and page 3 give top 40
                    // rows to leave out and top 20 rows to take, so rows 41 to 60 are returned.
                    msNotInTopSql = "top " + (tempShowPage * (tempCurPage - 1));
                    msTopSql = "top " + tempShowPage;

                    // The filter text is appended after WHERE 1=1 and again after the NOT IN
                    // clause, so it has to begin with its own connective such as AND.
                    msSql = string.Format("SELECT NID,CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE"
                    + ",hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK"
                    + ",hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT"
                    + " FROM (SELECT {1} * FROM VW_WMS_STOCKTAKE WHERE NID NOT IN (SELECT {0} NID FROM VW_WMS_STOCKTAKE where 1=1 "
                    + this.ViewState["hid_sel"].ToString().Trim()
                    + " ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL) " + this.ViewState["hid_sel"].ToString().Trim()
                    + " ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL) AS A", msNotInTopSql, msTopSql);
                }
            }
            else
            {
                // WHERE 1>1 is never true, so this query yields the column layout with no rows and
                // the result is an empty rows array.
                msSql = " SELECT NID,CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK"
                + ",hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK"
                + ",hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT"
                + " FROM VW_WMS_STOCKTAKE WHERE 1>1 " + this.ViewState["hid_sel"].ToString().Trim() +
                " ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL";
            }
            // Columns are reordered and trimmed to the user's settings before the JSON is written;
            // column 0 stays NID in every case.
            DataTable dt = GetSqlDataIndex(da.GetExcuteSql(msSql).Tables[0]);

            sbJson.Append("{");
            sbJson.Append("rows:[");
            for (int row = 0; row < dt.Rows.Count; row++)
            {
                // NID is the row id, so it is left out of the data array.
                sbJson.Append("{id:\"" + dt.Rows[row][0].ToString() + "\",");
                sbJson.Append("data:[");

                // A fixed "0" leads every data array, ahead of the query columns.
                sbJson.Append("\"0\",");

                // JsonConvert.ToString quotes and escapes each value, and the last value is
                // written without a trailing comma.
                for (int col = 1; col < dt.Columns.Count; col++)
                {
                    if (col == dt.Columns.Count - 1)
                    {
                        sbJson.Append(JsonConvert.ToString(dt.Rows[row][col].ToString()));
                    }
                    else
                    {
                        sbJson.Append(JsonConvert.ToString(dt.Rows[row][col].ToString()) + ",");
                    }
                }
                if (row == dt.Rows.Count - 1)
                {
                    sbJson.Append("]}");
                }
                else
                {
                    sbJson.Append("]},");
                }
            }
            sbJson.Append("]");
            sbJson.Append("}");
            return sbJson.ToString();
        }

        #region   表格合并

        /// <summary>
        /// 组合json串
        /// </summary>
        /// <returns></returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {

            // Builds rows in which each row carries a userdata object mapping column names to
            // values and a data array of the same values, both taken from column 1 onward, with
            // column 0 as the id. Values are placed between quotes without escaping.
            LogDA da = new LogDA();
            StringBuilder sbJson = new StringBuilder();
            StringBuilder sbUserData = new StringBuilder();
            StringBuilder sbData = new StringBuilder();

            // The filter text is appended after WHERE 1=1 with no check for an empty filter.
            string msSql = string.Format("SELECT COUNT(*) FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + "", "");

            DataTable dt = da.GetExcuteSql(msSql).Tables[0];


            sbJson.Append("{");
            sbJson.Append("rows:[");
            for (int p = 0; p < dt.Rows.Count; p++)
            {
                sbJson.Append("{id:\"" + dt.Rows[p][0].ToString() + "\",");
                sbUserData.Append("userdata:{");
                sbData.Append("data:[");

                for (int q = 1; q < dt.Columns.Count; q++)
                {
                    if (q == dt.Columns.Count - 1)
                    {
                        sbUserData.Append("\"" + dt.Columns[q].ColumnName + "\":\"" + dt.Rows[p][q].ToString() + "\"");
                        sbData.Append("\"" + dt.Rows[p][q].ToString() + "\"");
                    }
                    else
                    {
                        sbUserData.Append("\"" + dt.Columns[q].ColumnName + "\":\"" + dt.Rows[p][q].ToString() + "\",");
                        sbData.Append("\"" + dt.Rows[p][q].ToString() + "\",");
                    }


                }
                sbUserData.Append("}");
                sbData.Append("]");
                sbJson.Append(sbUserData.ToString() + ",");
                sbJson.Append(sbData);
                if (p == dt.Rows.Count - 1)
                {
                    sbJson.Append("}");
                }
                else
                {
                    sbJson.Append("},");
                }
            }
            sbJson.Append("]");
            sbJson.Append("}");



            return sbJson.ToString();

        }
        #endregion

        #region 根据用户设置显示相关列
        /// <summary>
        /// 根据用户设置显示相关列
        /// </summary>
        /// <param name="tempTable">查询出的表</param>
        /// <returns>排序好列的表</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Rebuilds the query result with column 0 first, then only the query columns named in
            // the user's settings, in the order of their Index values. Query columns not named in
            // the settings are dropped, and settings names with no matching query column are
            // skipped. Without a settings record the table is returned unchanged.
            UserSettingDA settingDA = new UserSettingDA();
            UserSettingEntity settingEntity = settingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridSet = null;//用户表格设置
            StringBuilder strJson = new StringBuilder();
            DataTable dt = new DataTable();

            if (settingEntity != null)
            {
                if (settingEntity.GID != null)
                {
                    gridSet = GetSettingXml(settingEntity.Xml);
                    int i = 0;
                    StringBuilder strColumn = new StringBuilder();
                    // Column 0 and a new row for every source row are copied first, so later
                    // columns can be filled into existing rows by position k.
                    dt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow drNew = dt.NewRow();
                        drNew[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName];
                        dt.Rows.Add(drNew);
                    }

                    // Same ordering walk as GetUserSettingJson: position i takes the first
                    // settings column whose Index is i, so the grid's column order and the data
                    // order agree.
                    while (gridSet.Columns.Count > i)
                    {
                        foreach (GridColumnEntity column in gridSet.Columns)
                        {
                            if (column.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // Matching starts at column 1, so a settings entry naming the
                                    // first query column never adds it twice.
                                    if (tempTable.Columns[j].ColumnName.Equals(column.Name))
                                    {
                                        dt.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            dt.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName];
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    // With no settings the caller gets the source table itself, not a copy.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            // Example: query columns NID, A, B, C with settings B at index 0 and A at index 1 give
            // NID, B, A; C is dropped.
            return dt;

        }
        #endregion

        #region 生成XML串
        /// <summary>
        /// 生成XML字符串
        /// </summary>
        /// <param name="gridEntity">表格实体</param>
        /// <returns>XML文档</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the settings back in the element order GetSettingXml reads: GID, userid,
            // create-time, columns, group-by, page. Each column always gets all five children,
            // including visible. create-time uses the default DateTime text, which DateTime.Parse
            // reads back under the same culture.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");
            XmlElement elementGID = doc.CreateElement("GID");
            elementGID.InnerText = gridEntity.GID;
            root.AppendChild(elementGID);
            XmlElement elementUserID = doc.CreateElement("userid");
            elementUserID.InnerText = gridEntity.UserID;
            root.AppendChild(elementUserID);
            XmlElement elementCreateTime = doc.CreateElement("create-time");
            elementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(elementCreateTime);
            XmlElement elementColumns = doc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement elementColumnItem = doc.CreateElement("column");
                XmlElement elementName = doc.CreateElement("name");
                elementName.InnerText = column.Name;
                elementColumnItem.AppendChild(elementName);
                XmlElement elementDescription = doc.CreateElement("description");
                elementDescription.InnerText = column.Description;
                elementColumnItem.AppendChild(elementDescription);
                XmlElement elementIndex = doc.CreateElement("index");
                elementIndex.InnerText = column.Index.ToString();
                elementColumnItem.AppendChild(elementIndex);
                XmlElement elementWidth = doc.CreateElement("width");
                elementWidth.InnerText = column.Width.ToString();
                elementColumnItem.AppendChild(elementWidth);
                XmlElement elementVisible = doc.CreateElement("visible");
                elementVisible.InnerText = column.VisibleState.ToString();
                elementColumnItem.AppendChild(elementVisible);
                elementColumns.AppendChild(elementColumnItem);
            }
            root.AppendChild(elementColumns);
            XmlElement elementGroupBy = doc.CreateElement("group-by");
            elementGroupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(elementGroupBy);
            XmlElement elementPage = doc.CreateElement("page");
            XmlElement elementDefaultPre = doc.CreateElement("page-default");
            elementDefaultPre.InnerText = gridEntity.DefaultPrePageCount.ToString();
            elementPage.AppendChild(elementDefaultPre);
            XmlElement elementPagePre = doc.CreateElement("page-pre");
            elementPagePre.InnerText = gridEntity.PagePreCount.ToString();
            elementPage.AppendChild(elementPagePre);
            root.AppendChild(elementPage);
            // Only the root is appended, so the document has no XML declaration and the root is
            // its first child, as GetSettingXml needs.
            doc.AppendChild(root);
            return doc;

        }
        #endregion

        /// <summary>
        /// 返回Excel的SQL查询语句
        /// </summary>
        /// <returns></returns>
        private string ReturnExcelSQL()
        {
            // The detail rows are joined by UNION ALL to one total row labelled 总计. Its first ten
            // values fill the text columns, 0 fills GOODSSLICE, nine sums follow, and a blank
            // fills CHARGEUNIT, so both halves keep twenty columns in the same order. The ORDER BY
            // applies to the combined result.
            string msSql = "SELECT CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " union all SELECT  '总计','','','','','','','','','',0,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKACTUAL) as hj_GOODSPACKACTUAL,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK,sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSRKSLACTUAL) as hj_GOODSRKSLACTUAL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,'' FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL ";
            return msSql;
        }
        private string ReturnExcelSQL2()
        {
            // Returns four pieces joined by the literal marker "，。，": a grouped list of customer
            // names, the detail select, the UNION ALL total row, and the closing ORDER BY. The
            // caller splits on that marker, so the marker must not appear in the filter text. The
            // first piece puts "group by" directly after the filter with no space.
            string msSql = "SELECT CUSTOMERNAME FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + "group by CUSTOMERNAME ORDER BY CUSTOMERNAME ，。，" + "SELECT CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM VW_WMS_STOCKTAKE WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ，。， union all SELECT  '总计','','','','','','','','','',0,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKACTUAL) as hj_GOODSPACKACTUAL,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK,sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSRKSLACTUAL) as hj_GOODSRKSLACTUAL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,'' FROM VW_WMS_STOCKTAKE WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ，。， ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL ";
            return msSql.ToString();
        }
    }
}

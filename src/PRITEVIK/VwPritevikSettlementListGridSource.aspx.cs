/*
 * Serves requests from a settlement grid page. It reads the logged-in user from the session and a
 * filter fragment from the `sel` query parameter, then picks one action by the `handle` parameter
 * and writes plain text back through `Response`. Column settings are stored per user as XML.
 * `GetSettingXml` turns that XML into a `GridEntity`, and the entity is used to emit
 * column-settings JSON, to reorder query columns for the row JSON, and to rename a header.
 * `GetUserSettingXml` writes the entity back to XML in the same element order. Every query takes
 * its WHERE filter from `ViewState["hid_sel"]`, which `Page_Load` sets before any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.PRITEVIK
{
    //仓储结算列表信息接口
    public class VwPritevikSettlementListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the session at the start of `Page_Load`; each settings lookup keys on this
        /// value together with `strType`.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Stays 0 when `cur_page` is absent; `int.Parse` throws on a non-numeric value.
        /// </summary>
        private int iCurrentPage;   //当前页码
        /// <summary>
        /// Stays 0 when `show_page` is absent; like `cur_page`, it is parsed with `int.Parse`.
        /// </summary>
        private int iShowPage;  //显示页数
        private string strHandle;
        /// <summary>
        /// Passed with the user ID to `GetUserSettingByUserIDType` in all three settings lookups,
        /// so each lookup reads the same settings record.
        /// </summary>
        private string strType = "51";
        private string strOldHeader;
        private string strNewHeader;
        public string strgids = "";
        #region 页面加载事件处理方法
        protected void Page_Load(object sender, EventArgs e)
        {
            //从SESSION中取得登录用户信息，如果没有取得，则提示登录登录界面,防止没有登录直接访问主界面。
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user the request goes to the error page, and the `return`
                // keeps the handlers below from running without a user ID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                // Lowercased here, so `handle=LIST` and `handle=list` reach the same branch.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // This default makes every query built from the filter match nothing when `sel` is
            // missing or blank. For example, the page count then comes back as 0 and the list
            // comes back with no rows.
            ViewState["hid_sel"] = " and 1<0 ";
            if (Request.QueryString["sel"] != null && Request.QueryString["sel"].ToString().Trim() != "")
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                //查询条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                ViewState["hid_sel"] = SqlCondition.CheckedAnd(encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["sel"].ToString().Trim()))));
            }
            string tempMsg = "";
            if (strHandle != null)
            {
                #region 返回空字符串
                // For `list` this block only sets `tempMsg`; the row JSON is still written by the
                // `list` branch further down.
                if (strHandle.Equals("list"))
                {
                    //当用户点击翻页显示时提示当前没有更新数据。
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        tempMsg = "-2";
                    }
                }

                #endregion

                #region 获取当前用户配置信息
                //获取当前用户配置信息
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes either the settings JSON or the text `-3` when the user has no
                    // settings record.
                    Response.Write(GetUserSettingJson());
                }
                #endregion

                #region 获取分页信息
                // Several `if`s rather than `else if`, but the handle is a single lowercased
                // value, so at most one branch matches.
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the number of grouped rows as plain integer text.
                    Response.Write(GetPageInfo().ToString());
                }
                #endregion

                #region 获取结算列表的数据信息
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Show-page goes first and current-page second, matching the parameter order
                    // of `GetLogContent`.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                #endregion

                #region 改变列的名称 /modifyhead
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; if either is missing the response is `-1` and
                    // nothing is saved.
                    if (Request.QueryString["old_header"] != null
                        && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        // The header texts are unescaped the same way as `sel`, so they compare
                        // against the stored descriptions as plain characters.
                        strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes whatever `UpdateColumnHeader` returns: `-3` when no settings
                        // exist, otherwise the result of the database update.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                #endregion


                #region 获取导出用的查询语句
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    // The same grouped query as the list, but without the `newid()` column, so the
                    // export holds only the data columns.
                    string nongeString = "SELECT CUSTOMERNAME,GOODSNAME,isnull(sum(SL),0) as SL,isnull(ARRATE,0) as ARRATE,ROUND(sum(ARFEE),0) as ARFEE," +
                                         "isnull(APRATE,0) as APRATE,ROUND(sum(APFEE),0) as APFEE FROM Vw_Pritevik_Settlement WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() +
                                         " group by CUSTOMERNAME,GOODSNAME,ARRATE,APRATE ORDER BY CUSTOMERNAME,GOODSNAME,ARRATE,APRATE";
                    // The statement is also written back to the caller, so the client receives the
                    // same text it is going to export.
                    Session["PritevikSettlementListExcelSQL"] = nongeString;//导出Excel时只执行这里为本会话生成的语句
                    Response.Write(nongeString);
                }
                #endregion
            }
            else
            {
                // Reached only when `handle` is missing; the value stays local and is not written
                // to the response.
                tempMsg = "-1";
            }
        }
        #endregion

        #region 更改列的名称 /modifyhead需要处理两个表的信息 参数:原标题信息  新标题信息
        /// <summary>
        /// Loads the user's settings and renames the first column whose description equals the old
        /// header (case-sensitive). It then reserializes the whole entity and saves it. If no
        /// description matches, the unchanged XML is still written back.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int tempResult = 0;

            UserSettingDA tempDA = new UserSettingDA();
            // Returns null when the user has no settings of this type; that case and a null `GID`
            // both produce `-3`.
            UserSettingEntity tempEntity = tempDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity tempGridEntity = null;
            if (tempEntity != null)
            {
                if (tempEntity.GID != null)
                {
                    tempGridEntity = GetSettingXml(tempEntity.Xml);
                    // The `break` means only the first matching column is renamed, even if several
                    // share the old description.
                    foreach (GridColumnEntity tempCol in tempGridEntity.Columns)
                    {
                        if (tempCol.Description.Equals(tempOldHeader))
                        {
                            tempCol.Description = tempNewHeader;
                            break;
                        }
                    }
                    // `GetUserSettingXml` must keep the element order that `GetSettingXml`
                    // expects, or the next read of these settings would take the wrong nodes.
                    tempEntity.Xml = GetUserSettingXml(tempGridEntity).OuterXml;
                    tempResult = tempDA.UpdateUserSetting(tempEntity); //更新数据库
                }
                else
                {
                    tempResult = -3;
                }
            }
            else
            {
                tempResult = -3;
            }

            return tempResult;
        }
        #endregion

        #region 获取当前用户配置信息
        //获取当前用户配置信息
        private string GetUserSettingJson()
        {
            // Builds `{"show":N,"columns":[...]}` with `show` taken from `PagePreCount`. Columns
            // are emitted in ascending `Index`, from 0 up to the column count minus one.
            UserSettingDA tempDA = new UserSettingDA();
            UserSettingEntity tempEntity = tempDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity tempGridEntity = null;
            StringBuilder tempSb = new StringBuilder();

            if (tempEntity != null)
            {
                if (tempEntity.GID != null)
                {
                    tempGridEntity = GetSettingXml(tempEntity.Xml);
                    tempSb.Append("{");
                    tempSb.Append("\"show\":" + tempGridEntity.PagePreCount + ",");
                    tempSb.Append("\"columns\":");
                    int iIndex = 0;
                    StringBuilder tempSbDataJson1 = new StringBuilder();
                    // Ordering works by probing each index value in turn. With indexes 2, 0, 1 the
                    // output order is 0, 1, 2. With indexes 0, 0, 5, only the first index-0 column
                    // is emitted: index 5 is never probed and 1 and 2 find nothing.
                    while (tempGridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity tempGridCol in tempGridEntity.Columns)
                        {
                            if (tempGridCol.Index == iIndex)
                            {
                                StringBuilder tempSbDataJson3 = new StringBuilder();
                                tempSbDataJson3.Append("{\"name\":\"" + tempGridCol.Name + "\",");
                                // Only the description is escaped for JavaScript; the name is
                                // inserted as it is.
                                tempSbDataJson3.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(tempGridCol.Description) + "\",");
                                tempSbDataJson3.Append("\"index\":" + tempGridCol.Index.ToString() + ",");
                                tempSbDataJson3.Append("\"width\":" + tempGridCol.Width.ToString() + ",");
                                // `VisibleState` is an integer, so it goes out as a bare number,
                                // not a boolean.
                                tempSbDataJson3.Append("\"visible\":" + tempGridCol.VisibleState.ToString() + "");
                                tempSbDataJson1.Append(tempSbDataJson3.ToString() + "},");
                                break;
                            }
                        }
                        iIndex++;
                    }

                    // Each column object ends with a comma, so the last one is trimmed here; with
                    // no columns matched the result is `[]`.
                    string tempJson = tempSbDataJson1.ToString().Trim();
                    if (tempJson.EndsWith(","))
                    {
                        tempJson = tempJson.Substring(0, tempJson.Length - 1);
                    }
                    tempJson = "[" + tempJson + "]";
                    tempSb.Append(tempJson);
                    tempSb.Append("}");
                }
                else
                {
                    // A settings record without a GID is answered with the same `-3` as a missing
                    // record.
                    tempSb.Append("-3");
                }
            }
            else
            {
                tempSb.Append("-3");
            }

            return tempSb.ToString();
        }
        #endregion

        #region 操作Xml
        //操作Xml
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the settings XML by position, not by element name. Under the root, children 0
            // to 5 are GID, user ID, creation time, the columns list, group-by and the page block.
            // Each column holds name, description, index, width and an optional fifth visible
            // value.
            XmlDocument tempDocument = new XmlDocument();
            GridEntity tempGridEntity = new GridEntity();
            try
            {
                // `ChildNodes[0]` below is taken as the root element; documents written by
                // `GetUserSettingXml` have no XML declaration, so their first child is the root.
                tempDocument.LoadXml(strXml);
                //GID
                tempGridEntity.GID = tempDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                //UserID
                tempGridEntity.UserID = tempDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                //CreateTime
                tempGridEntity.CreateTime = DateTime.Parse(tempDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> tempGridColumns = new List<GridColumnEntity>();
                int tempIColumnsCount = tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int iIndex = 0; iIndex < tempIColumnsCount; iIndex += 1)
                {
                    GridColumnEntity tempGridCol = new GridColumnEntity();
                    tempGridCol.Name = tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iIndex].ChildNodes[0].InnerText.Trim();
                    tempGridCol.Description = tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iIndex].ChildNodes[1].InnerText.Trim();
                    tempGridCol.Index = int.Parse(tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iIndex].ChildNodes[2].InnerText.Trim());
                    tempGridCol.Width = int.Parse(tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iIndex].ChildNodes[3].InnerText.Trim());
                    // Older column entries with only four children keep whatever `VisibleState`
                    // the new `GridColumnEntity` starts with.
                    if (tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iIndex].ChildNodes.Count > 4)
                    {
                        tempGridCol.VisibleState = int.Parse(tempDocument.ChildNodes[0].ChildNodes[3].ChildNodes[iIndex].ChildNodes[4].InnerText.Trim());
                    }
                    //添加到表格集合中
                    tempGridColumns.Add(tempGridCol);
                }

                tempGridEntity.Columns = tempGridColumns;

                //GroupBy
                tempGridEntity.GroupBy = tempDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                //Page
                tempGridEntity.DefaultPrePageCount = int.Parse(tempDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                tempGridEntity.PagePreCount = int.Parse(tempDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse failure, or a missing node (a null child makes `InnerText` throw), is
                // passed to the caller. For `setting`, `list` and `rename` the request then fails
                // instead of answering `-3`.
                throw ex;
            }
            return tempGridEntity;
        }

        #endregion

        #region 获取分页信息
        /// <summary>
        /// Counts the groups rather than the raw view rows, by wrapping the same grouped query used
        /// for the list in `COUNT(*)`. For example, 40 view rows that fall into 7
        /// customer/goods/rate groups give 7.
        /// </summary>
        private int GetPageInfo()
        {
            string tempSql = string.Empty;
            StringBuilder tempSb = new StringBuilder();
            LogDA tempDA = new LogDA();
            // `string.Format` gets an empty argument array, so the query text is used as built.
            tempSql = string.Format(@"SELECT COUNT(*) as nums from (SELECT newid() as nid,CUSTOMERNAME,GOODSNAME,isnull(sum(SL),0) as SL,isnull(ARRATE,0) as ARRATE,ROUND(sum(ARFEE),0) as ARFEE," +
                                    "isnull(APRATE,0) as APRATE,ROUND(sum(APFEE),0) as APFEE FROM Vw_Pritevik_Settlement WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() +
                                    " group by CUSTOMERNAME,GOODSNAME,ARRATE,APRATE) as a",new object [] { });
            int TempPagePreCount = tempDA.GetPageTotal(tempSql);

            return TempPagePreCount;
        }
        #endregion

        #region 获取结算列表的数据信息
        /// <summary>
        /// The page numbers only choose between two queries. When both are positive, every matching
        /// group is returned, ordered by customer, goods and rates. Otherwise `1&lt;0` gives an
        /// empty table with the same columns. No paging is applied in the SQL.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            string tempSql = string.Empty;
            StringBuilder tempSb = new StringBuilder();
            LogDA tempDA = new LogDA();
            string nongeString = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                nongeString = "SELECT newid() as nid,CUSTOMERNAME,GOODSNAME,isnull(sum(SL),0) as SL,isnull(ARRATE,0) as ARRATE,ROUND(sum(ARFEE),0) as ARFEE," +
                              "isnull(APRATE,0) as APRATE,ROUND(sum(APFEE),0) as APFEE FROM Vw_Pritevik_Settlement WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() +
                              " group by CUSTOMERNAME,GOODSNAME,ARRATE,APRATE ORDER BY CUSTOMERNAME,GOODSNAME,ARRATE,APRATE ";
            }
            else
            {
                nongeString = " SELECT newid() as nid,CUSTOMERNAME,GOODSNAME,isnull(sum(SL),0) as SL,isnull(ARRATE,0) as ARRATE,ROUND(sum(ARFEE),0) as ARFEE," +
                              "isnull(APRATE,0) as APRATE,ROUND(sum(APFEE),0) as APFEE FROM Vw_Pritevik_Settlement WHERE 1<0 ";
            }
            // `GetSqlDataIndex` reorders the columns to the user's grid order, while keeping the
            // `nid` column first.
            DataTable tempTable = GetSqlDataIndex(tempDA.GetExcuteSql(nongeString).Tables[0]);

            tempSb.Append("{");
            // Keys such as `rows`, `id` and `data` are written without quotes, and cell values are
            // not escaped.
            tempSb.Append("rows:[");
            for (int iIndex = 0; iIndex < tempTable.Rows.Count; iIndex++)
            {
                // Column 0 is the `newid()` value, a new GUID for each row on each request, and it
                // serves only as the row id. The data cells start at column 1.
                tempSb.Append("{id:\"" + tempTable.Rows[iIndex][0].ToString() + "\",");
                tempSb.Append("data:[");
                for (int iColumn = 1; iColumn < tempTable.Columns.Count; iColumn++)
                {
                    // No comma after the last cell. For example, columns `nid`, `CUSTOMERNAME`,
                    // `SL` with one row give `{rows:[{id:"<guid>",data:["A","5"]}]}`.
                    if (iColumn == tempTable.Columns.Count - 1)
                    {
                        tempSb.Append("\"" + tempTable.Rows[iIndex][iColumn].ToString() + "\"");
                    }
                    else
                    {
                        tempSb.Append("\"" + tempTable.Rows[iIndex][iColumn].ToString() + "\",");
                    }
                }
                // The last row gets no trailing comma, so an empty table gives `{rows:[]}`.
                if (iIndex == tempTable.Rows.Count - 1)
                {
                    tempSb.Append("]}");
                }
                else
                {
                    tempSb.Append("]},");
                }
            }
            tempSb.Append("]");
            tempSb.Append("}");

            return tempSb.ToString();
        }
        #endregion

        #region 测试数据显示到界面上---取得程序化返回需要的JSON串
        /// <summary>
        /// Builds rows that carry both a `userdata` object of column-name/value pairs and a `data`
        /// array. The `COUNT(*)` query returns one unnamed column, so the column loop never runs. A
        /// count of 12 yields `{rows:[{id:"12",userdata:{},data:[]}]}`.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            string tempSql = string.Empty;
            StringBuilder tempSb = new StringBuilder();
            StringBuilder tempDataJson = new StringBuilder();
            StringBuilder tempSbFileds = new StringBuilder();
            LogDA tempDA = new LogDA();

            // Uses the same filter fragment as the other queries, without grouping, so this counts
            // raw view rows.
            tempSql = string.Format(@"SELECT COUNT(*) FROM Vw_Pritevik_Settlement WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim());
            DataTable tempTable = tempDA.GetExcuteSql(tempSql).Tables[0];

            tempSb.Append("{");
            tempSb.Append("rows:[");
            for (int iIndex = 0; iIndex < tempTable.Rows.Count; iIndex++)
            {
                tempSb.Append("{id:\"" + tempTable.Rows[iIndex][0].ToString() + "\",");
                // These two builders are created outside the row loop, so each row's text is
                // appended after that of the rows before it.
                tempSbFileds.Append("userdata:{");
                tempDataJson.Append("data:[");
                for (int iColumn = 1; iColumn < tempTable.Columns.Count; iColumn++)
                {
                    if (iColumn == tempTable.Columns.Count - 1)
                    {
                        tempSbFileds.Append("\"" + tempTable.Columns[iColumn].ColumnName + "\":\"" + tempTable.Rows[iIndex][iColumn].ToString() + "\"");
                        tempDataJson.Append("\"" + tempTable.Rows[iIndex][iColumn].ToString() + "\"");
                    }
                    else
                    {
                        tempSbFileds.Append("\"" + tempTable.Columns[iColumn].ColumnName + "\":\"" + tempTable.Rows[iIndex][iColumn].ToString() + "\",");
                        tempDataJson.Append("\"" + tempTable.Rows[iIndex][iColumn].ToString() + "\",");
                    }
                }
                tempSbFileds.Append("}");
                tempDataJson.Append("]");
                // `userdata` comes before `data` inside each row object, separated by a comma.
                tempSb.Append(tempSbFileds.ToString() + ",");
                tempSb.Append(tempDataJson);
                if (iIndex == tempTable.Rows.Count - 1)
                {
                    tempSb.Append("}");
                }
                else
                {
                    tempSb.Append("},");
                }
            }
            tempSb.Append("]");
            tempSb.Append("}");

            return tempSb.ToString();
        }
        #endregion

        #region  操作Xml
        /// <summary>
        /// Returns a new table that keeps the first column and then adds result columns in
        /// grid-index order, matching grid column `Name` to result column name. Result columns that
        /// no grid column names are left out. Grid columns with no matching result column are
        /// skipped. Without a usable settings record the input table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            //获取对应界面的Xml
            UserSettingDA tempDA = new UserSettingDA();
            UserSettingEntity tempEntity = tempDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity tempGridEntity = null;
            StringBuilder tempSb = new StringBuilder();
            // The rows are added first with only the id column, so the later column loops can fill
            // cells by row position `i`.
            DataTable tempIndexDt = new DataTable();
            if (tempEntity != null)
            {
                if (tempEntity.GID != null)
                {
                    tempGridEntity = GetSettingXml(tempEntity.Xml);

                    int iIndex = 0;
                    StringBuilder tempSbDataJson1 = new StringBuilder();
                    // The first column is copied before any reordering, so it stays at position 0,
                    // where `GetLogContent` reads the row id.
                    tempIndexDt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow newRow = tempIndexDt.NewRow();
                        // Values are copied as strings into a column of the original type, so
                        // `DataTable` converts them back on assignment.
                        newRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tempIndexDt.Rows.Add(newRow);
                    }

                    while (tempGridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity tempGridCol in tempGridEntity.Columns)
                        {
                            // As in `GetUserSettingJson`, only the first grid column with each
                            // index from 0 to count minus one is used.
                            if (tempGridCol.Index == iIndex)
                            {
                                // The search starts at 1, so the id column cannot be matched or
                                // added a second time.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(tempGridCol.Name))
                                    {
                                        tempIndexDt.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            tempIndexDt.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Once a grid column for this index has been handled, the outer
                                // `break` moves on to the next index.
                                break;
                            }
                        }
                        iIndex++;
                    }
                }
                else
                {
                    // A record without a GID means there is no column order to apply, so the query
                    // result is used as it is.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            // Holds the id column plus the matched columns, in grid order.
            return tempIndexDt;
        }

        /// <summary>
        /// Writes the entity in the element order that `GetSettingXml` reads. The visible value is
        /// always written, so settings saved through here always have five children per column.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument tempCs = new XmlDocument();
            //根目录
            XmlElement root = tempCs.CreateElement("user-settings");
            //GID
            XmlElement tempGID = tempCs.CreateElement("GID");
            tempGID.InnerText = gridEntity.GID;
            root.AppendChild(tempGID);
            //userid
            XmlElement tempUserid = tempCs.CreateElement("userid");
            tempUserid.InnerText = gridEntity.UserID;
            root.AppendChild(tempUserid);
            //create-time
            XmlElement tempCreatetime = tempCs.CreateElement("create-time");
            // Written with `DateTime.ToString()` in the current culture and read back with
            // `DateTime.Parse`.
            tempCreatetime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(tempCreatetime);
            XmlElement templumns = tempCs.CreateElement("columns");

            foreach (GridColumnEntity tempGridCol in gridEntity.Columns)
            {
                //column
                XmlElement tempGridColumne = tempCs.CreateElement("column");
                //name
                XmlElement tempGridColumne1 = tempCs.CreateElement("name");
                tempGridColumne1.InnerText = tempGridCol.Name;
                tempGridColumne.AppendChild(tempGridColumne1);
                //description
                XmlElement tempGridColumne2 = tempCs.CreateElement("description");
                tempGridColumne2.InnerText = tempGridCol.Description;
                tempGridColumne.AppendChild(tempGridColumne2);
                //index
                XmlElement tempGridColumne3 = tempCs.CreateElement("index");
                tempGridColumne3.InnerText = tempGridCol.Index.ToString();
                tempGridColumne.AppendChild(tempGridColumne3);
                //Width
                XmlElement tempGridColumne4 = tempCs.CreateElement("width");
                tempGridColumne4.InnerText = tempGridCol.Width.ToString();
                tempGridColumne.AppendChild(tempGridColumne4);
                //Visible
                XmlElement tempGridColumne5 = tempCs.CreateElement("visible");
                tempGridColumne5.InnerText = tempGridCol.VisibleState.ToString();
                tempGridColumne.AppendChild(tempGridColumne5);
                // Columns are written in list order, not in `Index` order; the index is stored
                // inside each entry.
                templumns.AppendChild(tempGridColumne);
            }
            //添加表格集合栏目
            root.AppendChild(templumns);

            // Group-by sits right after the columns list, which is position 4 in the parser.
            XmlElement tempGroupBy = tempCs.CreateElement("group-by");
            tempGroupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(tempGroupBy);

            // The default page size is written first and the user's page size second, matching the
            // order the parser reads.
            XmlElement tempPage = tempCs.CreateElement("page");
            XmlElement tempPageDefault = tempCs.CreateElement("page-default");
            tempPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            tempPage.AppendChild(tempPageDefault);

            XmlElement tempPagePre = tempCs.CreateElement("page-pre");
            tempPagePre.InnerText = gridEntity.PagePreCount.ToString();
            tempPage.AppendChild(tempPagePre);
            root.AppendChild(tempPage);

            //如果如何操作文档，相应的方法为CreateElement(元素)，CreateAttribute(属性)，CreateTextNode(本文内容)，但是它们都是建立了一个结点，如果需要将它插入文档中，需要调用xmlNode.AppendChild(x);
            //追加根节点
            tempCs.AppendChild(root);
            // The document has no XML declaration, so its first child is the root element the
            // parser expects.
            return tempCs;
        }
        #endregion
    }
}

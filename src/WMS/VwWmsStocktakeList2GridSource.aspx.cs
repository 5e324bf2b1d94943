/*
 * Answers AJAX requests for a stocktake grid. Page_Load reads the session user and the query
 * string, then dispatches on "handle" to write one plain payload: the user's grid layout as JSON,
 * a row count, one page of rows, summed totals, a rename result, or an export SQL string. Every
 * query reads VW_WMS_STOCKTAKE_2 and appends the "sel" fragment, which is kept in
 * ViewState["hid_sel"]. The per-user column layout is stored as XML: GetSettingXml parses it,
 * GetUserSettingXml writes it back, and GetSqlDataIndex reorders query columns by it. Page_Load
 * must set strUserID and hid_sel before any helper runs, because every helper reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.WMS
{
    /// <summary>
    /// A new instance serves each request. Page_Load fills the fields, and the helper methods read
    /// them later in the same request.
    /// </summary>
    public class VwWmsStocktakeList2GridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// This setting type is paired with strUserID in every GetUserSettingByUserIDType call, so
        /// all three lookups read the same saved layout.
        /// </summary>
        private string strType = "51";
        public string strgids = "";

        /// <summary>
        /// The page number counts from 1. If cur_page is missing it stays 0, and GetLogContent then
        /// takes its empty-result branch.
        /// </summary>
        private int iCurrentPage;// 当前记录页数
        /// <summary>
        /// This is the page size. It also stays 0 when show_page is missing, which likewise yields
        /// no rows in GetLogContent.
        /// </summary>
        private int iShowPage;// 每页显示记录数
        private string strHandle;// 操作类型
        private string strOldHeader;
        private string strNewHeader;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a session user the request goes to the error page, and none of the handles
            // below run.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The handle is lower-cased here and again in each check, so "List" and "list" match
            // the same branch. A missing handle leaves strHandle null.
            if (Request.QueryString["handle"] != null)
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page fails
            // the request before any handle is served.
            if (Request.QueryString["cur_page"] != null)
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());

            if (Request.QueryString["show_page"] != null)
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());


            // hid_sel is reset to empty on every request. An empty fragment makes most queries use
            // "1>1", so no sel means no rows and no totals.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["sel"] != null && Request.QueryString["sel"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding coding = new System.Text.UnicodeEncoding();
                this.ViewState["hid_sel"] = coding.GetString(coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["sel"].ToString().Trim())));
            }

            string strError = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strError = "-2";
                    }
                }

                // The checks are separate ifs rather than else-ifs. strHandle holds one value, so
                // at most one of them writes to the response.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(this.GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // GetPageInfo returns the total number of matching rows, not a page count. The
                    // client works out paging from this value and its own page size.
                    Response.Write(this.GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The page size is passed first and the current page second, which matches
                    // GetLogContent's parameter order.
                    Response.Write(this.GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding coding = new System.Text.UnicodeEncoding();

                        strOldHeader = coding.GetString(coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = coding.GetString(coding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // "-1" means either header parameter is missing. Otherwise the response is
                        // the integer returned by UpdateColumnHeader.
                        Response.Write("-1");
                    }
                }

                if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    Response.Write(this.getsum());
                }

                if (strHandle.Trim().ToLower().Equals("setexcel"))
                {
                    Response.Write(ReturnExcelSQL());
                }

            }
            else
            {
                strError = "-1";
            }

        }
        /// <summary>
        /// Returns six sums in a fixed order (RKSL, PFSL_OUT, STOCK, PACK, PACKPFSL, PACKSTOCK),
        /// joined by the full-width comma "，". With an empty filter, SUM over "1&gt;1" gives one
        /// row of NULLs, so the result is "，，，，，". With a saved layout, GetSqlDataIndex keeps only
        /// the first column plus the columns named in the layout. The named lookups below then need
        /// those sums to appear in the layout, or the DataRow indexer throws.
        /// </summary>
        protected string getsum()
        {
            string a = "";
            string strSql = "";
            if (this.ViewState["hid_sel"].ToString().Trim() == "")
            {
                // hj_GOODSRKSL is listed first on purpose: GetSqlDataIndex always keeps column 0
                // as the ID column, so this sum survives any layout.
                strSql = @"SELECT sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE_2 WHERE 1>1";
            }
            else
            {
                // The fragment is appended right after "1=1", so sel must begin with a connector
                // such as "AND" to form valid SQL. The same rule applies in every query below.
                strSql = @"SELECT sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim();
            }
            LogDA xx = new LogDA();
            DataTable dtbIndex = GetSqlDataIndex(xx.GetExcuteSql(strSql).Tables[0]);
            a = dtbIndex.Rows[0]["hj_GOODSRKSL"].ToString().Trim();
            a = a + "，" + dtbIndex.Rows[0]["hj_GOODSPFSL_OUT"].ToString().Trim();
            a = a + "，" + dtbIndex.Rows[0]["hj_GOODSSTOCK"].ToString().Trim();
            a = a + "，" + dtbIndex.Rows[0]["hj_GOODSPACK"].ToString().Trim();
            a = a + "，" + dtbIndex.Rows[0]["hj_GOODSPACKPFSL"].ToString().Trim();
            a = a + "，" + dtbIndex.Rows[0]["hj_GOODSPACKSTOCK"].ToString().Trim();

            return a;
        }

        /// <summary>
        /// 更新自定义网格列头
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int intResult = 0;

            UserSettingDA userSetting = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSetting.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    // GetSettingXml rethrows any parse failure, so a malformed stored layout makes
                    // the request fail instead of returning -3.
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The layout is fully rebuilt by GetUserSettingXml, so any XML nodes it does
                    // not write are lost on save. Every column now gets a visible node, even if it
                    // had none before.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    intResult = userSetting.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    intResult = -3;
                }
            }
            else
            {
                intResult = -3;
            }

            return intResult;
        }

        /// <summary>
        /// 获取自定义配置项
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA userSetting = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSetting.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            System.Text.StringBuilder strResult = new System.Text.StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    strResult.Append("{");
                    strResult.Append("\"show\":" + gridEntity.PagePreCount.ToString() + ",");
                    strResult.Append("\"columns\":");

                    int j = 0;
                    System.Text.StringBuilder strTemp = new System.Text.StringBuilder();
                    System.Text.StringBuilder strColumn;
                    // Ordering is done by asking, for each j from 0 to Count-1, for the first
                    // column whose Index is j. For example, indexes 2, 0, 5 give Count 3: j=0
                    // emits index 0, j=1 finds nothing, and j=2 emits index 2. Index 5 is never
                    // reached, so that column is left out. With duplicate indexes, only the first
                    // is emitted.
                    while (gridEntity.Columns.Count > j)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == j)
                            {
                                strColumn = new System.Text.StringBuilder();
                                // Only the description goes through JavaScriptStringEncode. The
                                // name is inserted as stored, and the number fields are written
                                // unquoted.
                                strColumn.Append("{\"name\":\"" + column.Name + "\",");
                                strColumn.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(column.Description) + "\",");
                                strColumn.Append("\"index\":" + column.Index.ToString() + ",");
                                strColumn.Append("\"width\":" + column.Width.ToString() + ",");
                                strColumn.Append("\"visible\":" + column.VisibleState.ToString());

                                strTemp.Append(strColumn.ToString() + "},");
                                break;
                            }
                        }

                        j++;
                    }

                    string strPattern = strTemp.ToString().Trim();
                    // Every column entry ends with "}," so the last comma is removed before the
                    // list is wrapped in brackets. An empty layout gives "[]".
                    if (strPattern.EndsWith(","))
                    {
                        strPattern = strPattern.Substring(0, strPattern.Length - 1);
                    }

                    strPattern = "[" + strPattern + "]";

                    strResult.Append(strPattern);
                    strResult.Append("}");
                }
                else
                {
                    strResult.Append("-3");
                }
            }
            else
            {
                strResult.Append("-3");
            }

            return strResult.ToString();
        }

        /// <summary>
        /// 根据XML获取自定义列配置
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xd = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                xd.LoadXml(strXml);
                gridEntity.GID = xd.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xd.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, as does the CreateTime.ToString() in
                // GetUserSettingXml, so the stored time round-trips under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xd.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumn = new List<GridColumnEntity>();
                int intIndex = xd.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < intIndex; i++)
                {
                    GridColumnEntity value = new GridColumnEntity();

                    value.Name = xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    value.Description = xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    value.Index = int.Parse(xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    value.Width = int.Parse(xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Older layouts may lack the visible node. Their VisibleState is then left at
                    // GridColumnEntity's initial value.
                    if (xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        value.VisibleState = int.Parse(xd.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    gridColumn.Add(value);
                }
                gridEntity.Columns = gridColumn;
                gridEntity.GroupBy = xd.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xd.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xd.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// 获取分页信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA log = new LogDA();
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            string strSql = "";

            if (this.ViewState["hid_sel"].ToString().Trim() == "")
            {
                strSql = string.Format(@"SELECT COUNT(*) FROM VW_WMS_STOCKTAKE_2 WHERE 1>1");
            }
            else
            {
                strSql = string.Format(@"SELECT COUNT(*) FROM VW_WMS_STOCKTAKE_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim());
            }

            int intTotalCount = log.GetPageTotal(strSql);
            return intTotalCount;
        }

        /// <summary>
        /// 获取盘点列表分页数据
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA log = new LogDA();
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            string strSql = "";
            string show = "";
            string strNID = "";
            if (tempShowPage > 0 && tempCurPage > 0 && this.ViewState["hid_sel"].ToString().Trim() != "")
            {
                // The first page needs only TOP n. For example, page size 20 gives "top 20".
                if (tempCurPage == 1)
                {
                    strSql = string.Format(@"SELECT {0} NID,REMARK,GOODSNAME,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM VW_WMS_STOCKTAKE_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY REMARK,GOODSNAME,GOODSSTANDARD ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN. For example, page size 20 and
                    // page 3 gives an inner "top 40" list of NIDs in sort order to exclude, and an
                    // outer "top 20" of the remaining filtered rows, which are rows 41–60. This
                    // relies on NID being unique in the view.
                    strNID = "top " + tempShowPage * (tempCurPage - 1);
                    show = "top " + tempShowPage;
                    strSql = string.Format(@"SELECT NID,REMARK,GOODSNAME,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM (SELECT {1} * FROM VW_WMS_STOCKTAKE_2 WHERE NID NOT IN (SELECT {0} NID FROM VW_WMS_STOCKTAKE_2 where 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY REMARK,GOODSNAME,GOODSSTANDARD)  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY REMARK,GOODSNAME,GOODSSTANDARD) AS A", strNID, show);
                }
            }
            else
            {
                strSql = " SELECT NID,REMARK,GOODSNAME,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM VW_WMS_STOCKTAKE_2 WHERE 1>1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY REMARK,GOODSNAME,GOODSSTANDARD";
            }

            // After reindexing, NID is still column 0, because GetSqlDataIndex always keeps the
            // first column first. Column 0 becomes the row id and is not repeated in data.
            DataTable dtbIndex = GetSqlDataIndex(log.GetExcuteSql(strSql).Tables[0]);

            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < dtbIndex.Rows.Count; i++)
            {
                // The id is inserted without escaping. The data values below go through
                // JsonConvert.ToString, which quotes and escapes each one.
                strBuilder.Append("{id:\"" + dtbIndex.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");

                for (int j = 1; j < dtbIndex.Columns.Count; j++)
                {
                    if (j == dtbIndex.Columns.Count - 1)
                    {
                        strBuilder.Append(JsonConvert.ToString(dtbIndex.Rows[i][j].ToString()));
                    }
                    else
                    {
                        strBuilder.Append(JsonConvert.ToString(dtbIndex.Rows[i][j].ToString()) + ",");
                    }
                }

                if (i == dtbIndex.Rows.Count - 1)
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }
            }

            strBuilder.Append("]");
            strBuilder.Append("}");

            return strBuilder.ToString();
        }

        /// <summary>
        /// 获取SeaExPKGSInfo业务列表
        /// </summary>
        /// <returns></returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA log = new LogDA();
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder strUserData = new System.Text.StringBuilder();
            System.Text.StringBuilder strData = new System.Text.StringBuilder();

            string strSql = string.Format(@"SELECT COUNT(*) FROM VW_WMS_STOCKTAKE_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim());

            DataTable dtbPage = log.GetExcuteSql(strSql).Tables[0];

            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < dtbPage.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dtbPage.Rows[i][0].ToString() + "\",");

                strUserData.Append("userdata:{");
                strData.Append("data:[");

                for (int j = 1; j < dtbPage.Columns.Count; j++)
                {
                    if (j == dtbPage.Columns.Count - 1)
                    {
                        strUserData.Append("\"" + dtbPage.Columns[j].ColumnName + "\":\"" + dtbPage.Rows[i][j].ToString() + "\"");
                        strData.Append("\"" + dtbPage.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUserData.Append("\"" + dtbPage.Columns[j].ColumnName + "\":\"" + dtbPage.Rows[i][j].ToString() + "\",");
                        strData.Append("\"" + dtbPage.Rows[i][j].ToString() + "\",");
                    }
                }

                strUserData.Append("}");
                strData.Append("]");

                strBuilder.Append(strUserData.ToString() + ",");
                strBuilder.Append(strData);

                if (i == dtbPage.Rows.Count - 1)
                {
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("},");
                }

            }

            strBuilder.Append("]");
            strBuilder.Append("}");

            return strBuilder.ToString();
        }

        /// <summary>
        /// 重建索引
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSetting = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSetting.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            System.Text.StringBuilder strResult = new System.Text.StringBuilder();

            DataTable dtbIndex = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    int i = 0;

                    System.Text.StringBuilder strColumn = new System.Text.StringBuilder();
                    /*
                     * 处理ID列 
                     */
                    dtbIndex.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // The rows are created first, holding only the ID value. The later column
                    // loops then write into dtbIndex.Rows[k], so row k always lines up with input
                    // row k.
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow newRow = dtbIndex.NewRow();
                        newRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName];

                        dtbIndex.Rows.Add(newRow);
                    }

                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(column.Name))
                                    {
                                        dtbIndex.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            dtbIndex.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName];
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
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return dtbIndex;
        }

        /// <summary>
        /// 构建用户配置XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xd = new XmlDocument();
            XmlElement settingsNode = xd.CreateElement("user-settings");

            XmlElement gid = xd.CreateElement("GID");
            gid.InnerText = gridEntity.GID;
            settingsNode.AppendChild(gid);

            XmlElement userId = xd.CreateElement("userid");
            userId.InnerText = gridEntity.UserID;
            settingsNode.AppendChild(userId);

            XmlElement createTime = xd.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            settingsNode.AppendChild(createTime);

            XmlElement columns = xd.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement columnNode = xd.CreateElement("column");

                XmlElement columnName = xd.CreateElement("name");
                columnName.InnerText = column.Name;
                columnNode.AppendChild(columnName);

                XmlElement columnDescription = xd.CreateElement("description");
                columnDescription.InnerText = column.Description;
                columnNode.AppendChild(columnDescription);

                XmlElement columnIndex = xd.CreateElement("index");
                columnIndex.InnerText = column.Index.ToString();
                columnNode.AppendChild(columnIndex);

                XmlElement columnWidth = xd.CreateElement("width");
                columnWidth.InnerText = column.Width.ToString();
                columnNode.AppendChild(columnWidth);

                XmlElement columnVisible = xd.CreateElement("visible");
                columnVisible.InnerText = column.VisibleState.ToString();
                columnNode.AppendChild(columnVisible);

                columns.AppendChild(columnNode);
            }
            settingsNode.AppendChild(columns);

            XmlElement groupby = xd.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            settingsNode.AppendChild(groupby);

            XmlElement page = xd.CreateElement("page");
            XmlElement pageDefault = xd.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xd.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            settingsNode.AppendChild(page);

            xd.AppendChild(settingsNode);

            return xd;
        }

        /// <summary>
        /// Returns SQL text, not data, presumably for an export run elsewhere. The detail rows are
        /// unioned with a single total row labelled "总计"; its literal columns ('' and 0) line up
        /// with the thirteen detail columns. Unlike the other queries, an empty filter is not
        /// replaced by "1&gt;1", so the statement then covers the whole view. The ORDER BY sorts
        /// the combined set, so the total row's position depends on how its REMARK value sorts.
        /// </summary>
        private string ReturnExcelSQL()
        {
            string strSql = "SELECT REMARK,GOODSNAME,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKACTUAL,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSRKSLACTUAL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT FROM VW_WMS_STOCKTAKE_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " union SELECT  '总计','','',0,sum(hj_GOODSPACK) as hj_GOODSPACK,sum(hj_GOODSPACKACTUAL) as hj_GOODSPACKACTUAL,sum(hj_GOODSPACKPFSL) as hj_GOODSPACKPFSL,sum(hj_GOODSPACKSTOCK) as hj_GOODSPACKSTOCK,sum(hj_GOODSRKSL) as hj_GOODSRKSL,sum(hj_GOODSRKSLACTUAL) as hj_GOODSRKSLACTUAL,sum(hj_GOODSPFSL_OUT) as hj_GOODSPFSL_OUT,sum(hj_GOODSSTOCK) as hj_GOODSSTOCK,'' FROM VW_WMS_STOCKTAKE_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY REMARK,GOODSNAME,GOODSSTANDARD ";
            return strSql;
        }

    }
}

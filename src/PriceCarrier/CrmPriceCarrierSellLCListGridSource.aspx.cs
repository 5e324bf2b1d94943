/*
 * Answers the AJAX calls behind a grid of LC-type carrier price records in crm_price_carrier. Each
 * call writes one plain string to the response, chosen by the handle query parameter. Page_Load
 * reads the user from session, then turns the user's range code and the carrier, lane and lockflag
 * parameters into SQL WHERE fragments that every later query appends. The list handle reorders
 * result columns by the user's stored grid setting before serialising them. That setting is kept
 * as positional XML, so GetSettingXml and GetUserSettingXml must agree on element order.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data.OleDb;
using NPOI.HSSF.Util;

namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierSellLCListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Both stay 0 when the cur_page or show_page parameter is absent, and GetLogContent treats
        /// 0 as "return no rows".
        /// </summary>
        private int iCurrentPage, iShowPage;
        /// <summary>
        /// strType "31" is the setting-type key passed to GetUserSettingByUserIDType by every
        /// reader and writer of the grid setting here.
        /// </summary>
        private string strHandle, strType = "31";//类型
        public string strUserID,
            strCompanyID, strShowName, strDeptName,strSel="";
        private string strOldHeader, strNewHeader;

        /// <summary>
        /// Holds a WHERE fragment that starts with " and " (or is empty), so it can be appended
        /// straight after TYPE='LC' in each query.
        /// </summary>
        private string strRange = string.Empty;

        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();     

        UnicodeEncoding unicode = new UnicodeEncoding();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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
            if (strUserID == null)
            {
                Response.Write("-1");
                return;
            }
            //权限范围
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCrmPriceCarrierSellList");
            // A range code of 0 leaves the filter empty, so every LC record is visible.
            if (strRange.Trim().Equals("0"))//全部
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))//某个公司的
            {
                // Codes 1 to 3 restrict GID to the list of ids returned by RangeDA for the user's
                // company, department or own records.
                strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))//某个部门的
            {
                strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))//自己个人的
            {
                strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // " and 1<0" can never be true, so codes 4 and unknown codes give empty results
                // while the queries still stay well-formed.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased here, so the later comparisons match "List" or "LIST" as well.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a non-numeric value, and Page_Load does not
                // catch it.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // ViewState is used only as scratch storage within this request. The filter is rebuilt
            // from an empty string on every load, so conditions from earlier requests do not build
            // up.
            ViewState["hid_sel"] = "";

            if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")//船公司
            {
                string strcarrier = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                // Doubling single quotes keeps the value inside the SQL string literal. For
                // example, O'Neil becomes carrier='O''Neil'.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and carrier='" + strcarrier.Replace("'", "''") + "'";              
            }
            if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")//航线
            {
                string strlane = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and lane='" + strlane.Replace("'", "''") + "'";
            }

            //只显示lockflag为1的记录
            ViewState["hid_sel"] = ViewState["hid_sel"] + " and lockflag='1'";
            
            // strSel is only tested for emptiness. Its content never enters a query, but when it
            // is empty the list handle returns no rows and the excel handle does nothing.
            if (Request.QueryString["strsel"] != null && Request.QueryString["strsel"].ToString().Trim() != "")
            {
                strSel = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["strsel"].ToString().Trim())));

               
            }
            string strResult = "";
            if (strHandle != null)
            {
                // This check only sets strResult. The list branch further down still runs and
                // handles bad page values itself.
                if (strHandle.Equals("list"))//查询并加载数据信息
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResult = "-2";//分页参数有误
                    }
                }
                // The handle values are distinct strings, so at most one of these independent if
                // blocks runs per request.
                if (strHandle.Trim().ToLower().Equals("setting"))//获得当前用户某个表的设置列信息
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))//获得分页页数
                {
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))//加载和查询日志列表
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))//重命名列标题
                {
                    // Both headers are needed. Without either one the response is -1 and nothing
                    // is saved.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                // This writes the SELECT statement text, not data. It uses the same filters as the
                // list query, but has no GID column and no paging, and is ordered by ETD
                // descending.
                if (strHandle.Trim().ToLower().Equals("excel") && strSel.Trim() != "")//导出Excel
                {
                    #region 导出Excel
                    string sqlText = @"SELECT ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LC' " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";

                    Response.Write(sqlText);
                    #endregion
                }
                
            }
            else
            {
                strResult = "-1";
            }
        }

        /// <summary>
        /// Renames the first column whose Description exactly matches tempOldHeader
        /// (case-sensitive) and saves the setting back. If no column matches, the unchanged XML is
        /// still saved. It returns UpdateUserSetting's result, or -3 when the user has no setting
        /// or the setting has no GID.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The setting is serialised again through GetUserSettingXml, so the element
                    // order GetSettingXml expects is kept.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }
            return iResult;
        }

        /// <summary>
        /// Returns the saved grid layout as JSON: "show" is PagePreCount and "columns" lists the
        /// columns in order of their Index. It returns -3 when no setting exists or the setting has
        /// no GID.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbJson = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    sbJson.Append("{");
                    sbJson.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sbJson.Append("\"columns\":");
                    int i = 0;
                    StringBuilder stbColumn = new StringBuilder();
                    // Walks i from 0 to Count-1 and emits the first column whose Index equals i. A
                    // column with an index outside that range is skipped, and for a duplicate
                    // index only the first match is emitted. For example, indices {2,0,1} come out
                    // in order 0,1,2.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity ce in gridEntity.Columns)
                        {
                            if (ce.Index == i)
                            {
                                StringBuilder stbJson = new StringBuilder();
                                stbJson.Append("{\"name\":\"" + ce.Name + "\",");
                                // Only the description is passed through JavaScriptStringEncode.
                                // The name is written as stored.
                                stbJson.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(ce.Description) + "\",");
                                stbJson.Append("\"index\":" + ce.Index.ToString() + ",");
                                stbJson.Append("\"width\":" + ce.Width.ToString() + ",");
                                stbJson.Append("\"visible\":" + ce.VisibleState.ToString());
                                stbColumn.Append(stbJson.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strJson = stbColumn.ToString().Trim();
                    // Every column is appended with a trailing comma, so the last comma is cut
                    // before the array is wrapped in brackets.
                    if (strJson.EndsWith(","))
                    {
                        strJson = strJson.Substring(0, strJson.Length - 1);
                    }
                    strJson = "[" + strJson + "]";
                    sbJson.Append(strJson);

                    sbJson.Append("}");
                }
                else
                {
                    sbJson.Append("-3");
                }
            }
            else
            {
                sbJson.Append("-3");
            }
            return sbJson.ToString();
        }

        /// <summary>
        /// Parses the stored setting XML by position, not by element name. Under the root, children
        /// 0–5 are read as gid, userid, create-time, columns, group-by and page (page-default,
        /// page-pre). A node missing at any position throws.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // A null XmlResolver stops LoadXml from fetching external DTDs or entities.
            xmlDocument.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                // This relies on the root element being the document's first node.
                // GetUserSettingXml writes nothing before the root.
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // CreateTime was written with DateTime.ToString() and is parsed back here under
                // the current culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int columnsCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnsCount; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The fifth child, visible, is optional. Columns with only four children keep
                    // VisibleState at its default.
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        columnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(columnEntity);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or format error goes up to the caller. Page_Load does not catch it, so
                // the request fails.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// Runs a COUNT(*) over the same range and carrier/lane/lockflag filters as the list query
        /// and returns whatever LogDA.GetPageTotal makes of it. Unlike GetLogContent, it does not
        /// add the empty-strsel condition.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbPage = new StringBuilder();          
            string strSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier where TYPE='LC' " + strRange + ViewState["hid_sel"].ToString().Trim() + "");

            int iResult = logDA.GetPageTotal(strSql);
            return iResult;
        }

        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // An empty strsel adds a condition that is never true, so the grid stays empty until
            // the client sends a strsel value.
            if (strSel.Trim()=="")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 1<0 ";
            }

            LogDA logDA = new LogDA();
            StringBuilder sbContent = new StringBuilder();
            string strSql = "", strPageTop = "", strPageNotTop = "";
            // Both the page size and the page number must be positive. Otherwise the else branch
            // runs a query that returns the column layout with no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 is just the first tempShowPage rows, ordered by ETD descending.
                    strSql = string.Format
                        (
                        @"SELECT {0} GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LC' " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC",
                        "top " + tempShowPage
                        );
                }
                else
                {
                    // For later pages, the inner query collects the GIDs of all earlier rows and
                    // the outer query takes the next tempShowPage rows that are not among them.
                    // For example, show 20 and page 3 give "top 40" excluded and "top 20" taken,
                    // which are rows 41–60.
                    strPageNotTop = "top " + (tempShowPage * (tempCurPage - 1));
                    strPageTop = "top " + tempShowPage;
                    strSql = string.Format(
                      "SELECT GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM (SELECT {1} * FROM crm_price_carrier WHERE GID NOT IN (SELECT {0} GID FROM crm_price_carrier where TYPE='LC' "+strRange+ ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='LC'"+strRange+ ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ",
                        strPageNotTop,
                        strPageTop
                       );

                }
            }
            else
            {
                strSql = "SELECT GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where 1<0";
            }
            // GetSqlDataIndex rearranges the columns to the user's saved order and keeps GID as
            // column 0, which becomes each row's id below.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            #region [LIst转换成Json] 

            // Keys such as rows, id and data are unquoted, so the output is a JavaScript object
            // literal rather than strict JSON.
            sbContent.Append("{");
            sbContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sbContent.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strValue = dt.Rows[i][j].ToString();
                    // Backslashes are escaped before quotes, so the backslash added in front of a
                    // quote is not doubled again. Line breaks become two spaces so each value
                    // stays on one line of the string literal.
                    strValue = strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    // The last column, and below the last row, are written without a trailing
                    // comma so the arrays close cleanly.
                    if (j == dt.Columns.Count - 1)
                    {
                        sbContent.Append("\"" + strValue + "\"");
                    }
                    else
                    {
                        sbContent.Append("\"" + strValue + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    sbContent.Append("]}");
                }
                else
                {
                    sbContent.Append("]},");
                }
            }
            sbContent.Append("]");
            sbContent.Append("}");
            #endregion
            return sbContent.ToString();
        }

        /// <summary>
        /// Builds rows that carry both a userdata object (column name to value) and a data array,
        /// but from the COUNT(*) query. That result has one row with one column, so the inner loop
        /// never runs. For example, a count of 12 gives {rows:[{id:"12",userdata:{},data:[]}]}.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            if (strSel.Trim() == "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 1<0 ";
            }

            LogDA logDA = new LogDA();
            StringBuilder sbGridXml = new StringBuilder();
            StringBuilder sbUserdata = new StringBuilder();
            StringBuilder sbData = new StringBuilder();
            string strSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier where TYPE='LC' " + strRange + ViewState["hid_sel"].ToString().Trim() + "");

            DataTable dt = logDA.GetExcuteSql(strSql).Tables[0];
            #region [LIst转换成Json] 

            sbGridXml.Append("{");
            sbGridXml.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbGridXml.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sbUserdata.Append("userdata:{");
                sbData.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sbUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        sbData.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        sbData.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                sbUserdata.Append("}");
                sbData.Append("]");
                sbGridXml.Append(sbUserdata.ToString() + ",");
                sbGridXml.Append(sbData);
                if (i == dt.Rows.Count - 1)
                {
                    sbGridXml.Append("}");
                }
                else
                {
                    sbGridXml.Append("},");
                }
            }
            sbGridXml.Append("]");
            sbGridXml.Append("}");
            #endregion

            return sbGridXml.ToString();
        }

        /// <summary>
        /// Builds a new table with GID first, followed by the query columns in the order of the
        /// user's saved column indices. Query columns that are not in the setting are dropped, and
        /// setting columns that are not in the query are skipped. With no setting, or a setting
        /// with no GID, the input table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbJson = new StringBuilder();
            DataTable dataTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder stbColumn = new StringBuilder();
                    // Column 0 (GID) is copied first, one new row per source row. The later
                    // columns then fill these rows by position k.
                    dataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        dataTable.Rows.Add(dataRow);
                    }
                    // Same index walk as GetUserSettingJson: for each i, the first setting column
                    // with Index i is matched by name against the query columns. If two setting
                    // columns name the same query column, the second Columns.Add throws
                    // DuplicateNameException.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity ce in gridEntity.Columns)
                        {
                            if (ce.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(ce.Name))
                                    {
                                        dataTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // An empty DateTime value is left as DBNull, because
                                            // assigning an empty string to a DateTime column would
                                            // fail conversion.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                // Values are copied as strings, and the DataTable
                                                // converts them back to the column's type.
                                                dataTable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
                                            }
                                        }
                                        // This break leaves the search over query columns. The
                                        // break below leaves the search over setting columns, so
                                        // each index adds at most one column.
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
            return dataTable;
        }

        /// <summary>
        /// Writes the setting as user-settings XML with its children in exactly the order
        /// GetSettingXml reads by position: gid, userid, create-time, columns, group-by, page. Each
        /// column always gets all five children, including visible.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement settingElement = xmlDocument.CreateElement("user-settings");
            XmlElement gidElement = xmlDocument.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            settingElement.AppendChild(gidElement);
            XmlElement userIDElement = xmlDocument.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            settingElement.AppendChild(userIDElement);
            XmlElement createTimeElement = xmlDocument.CreateElement("create-time");
            // CreateTime is stored in the current culture's default format, and GetSettingXml
            // parses it back with DateTime.Parse.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            settingElement.AppendChild(createTimeElement);
            XmlElement columnsElement = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDocument.CreateElement("column");
                XmlElement nameElement = xmlDocument.CreateElement("name");
                nameElement.InnerText = gridColumnEntity.Name;
                columnElement.AppendChild(nameElement);
                XmlElement desciptionElement = xmlDocument.CreateElement("description");
                desciptionElement.InnerText = gridColumnEntity.Description;
                columnElement.AppendChild(desciptionElement);
                XmlElement indexElemnet = xmlDocument.CreateElement("index");
                indexElemnet.InnerText = gridColumnEntity.Index.ToString();
                columnElement.AppendChild(indexElemnet);
                XmlElement widthElement = xmlDocument.CreateElement("width");
                widthElement.InnerText = gridColumnEntity.Width.ToString();
                columnElement.AppendChild(widthElement);
                XmlElement visibleElement = xmlDocument.CreateElement("visible");
                visibleElement.InnerText = gridColumnEntity.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);
                columnsElement.AppendChild(columnElement);
            }
            settingElement.AppendChild(columnsElement);
            XmlElement groupByElement = xmlDocument.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            settingElement.AppendChild(groupByElement);
            // Inside page, page-default must come before page-pre, because the reader takes them
            // as child 0 and child 1.
            XmlElement pageElement = xmlDocument.CreateElement("page");
            XmlElement pageDefaultElement = xmlDocument.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            XmlElement pagePreElement = xmlDocument.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);
            settingElement.AppendChild(pageElement);
            xmlDocument.AppendChild(settingElement);
            return xmlDocument;
        }
    }
}

/*
 * Serves a paged grid of price-query log rows as AJAX text. Page_Load reads the user from session,
 * builds a visibility clause (strRange) and a filter clause (ViewState["hid_sel"]), then branches
 * on the "handle" query value. "setting" returns the saved grid layout as JSON, "page" a row
 * count, "list" one page of rows, "rename" changes a column caption in the stored layout, and
 * "excel" writes the export query text. Both clauses must be filled before GetPageInfo or
 * GetLogContent run, because each splices them after "where 1=1". The layout is stored as XML that
 * GetSettingXml reads by child position and GetUserSettingXml writes in the same order, so the two
 * must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// Each request is stateless apart from session. Fields are filled in Page_Load and then read
    /// by the private helpers during the same request.
    /// </summary>
    public class EBPricequeryLogListGridSource : System.Web.UI.Page
    {

        /// <summary>
        /// Grid-type key passed with strUserID to GetUserSettingByUserIDType, so every layout read,
        /// reorder and rename here uses the same stored setting.
        /// </summary>
        private string strType = "28";//表格类型
        /// <summary>
        /// Page number from cur_page, starting at 1. It stays 0 when the parameter is absent, and
        /// GetLogContent then returns no rows.
        /// </summary>
        private int iCurrentPage;//数据从第几条开始
        /// <summary>
        /// Rows per page from show_page. Like iCurrentPage it must be above 0 for GetLogContent to
        /// page.
        /// </summary>
        private int iShowPage;//一次显示数据条数
        private string strHandle;//方法变量
        /// <summary>
        /// SQL fragment that starts with " and " so it can follow "where 1=1". An empty string
        /// means no restriction.
        /// </summary>
        private string strRange = string.Empty;
        /// <summary>
        /// Session values. Only strUserID is required; Page_Load stops early when it is null.
        /// </summary>
        public string strUserID, strCompanyID, strShowName, strDeptName;
        public string strSel = "";
        /// <summary>
        /// Supplies the visibility code and the GID lists that Page_Load turns into strRange.
        /// </summary>
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        private string strOldHeader, strNewHeader;

        /// <summary>
        /// GetBytes followed by GetString with this same UTF-16 encoding gives back the input text,
        /// so the real change to each parameter comes from Regex.Unescape.
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();// 实例化字节编码转换工具类 

        /// <summary>
        /// Order matters here: session, then visibility, then paging, then filters, then dispatch.
        /// Each branch writes its own response text.
        /// </summary>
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

            // A request with no USERID in session gets "-1" and runs no query.
            if (strUserID == null)
            {
                Response.Write("-1");
                return;
            }
                // Returns a code string. The branches below map it to a WHERE fragment.
                strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modEBPricequeryLogList");

                // Codes 1 to 3 wrap a RangeDA ID list as " and p.GID in(...)". Code 0 clears the
                // clause. Code 4 and any unknown code add " and 1<0", which no row can satisfy.
                // For example, "2" becomes " and p.GID in(" + the department list + ")".
                if (strRange.Trim().Equals("0"))
                {
                    strRange = "";
                }
                else if (strRange.Trim().Equals("1"))
                {
                    strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListCompany(strUserID.Trim()) + ")";
                }
                else if (strRange.Trim().Equals("2"))
                {
                    strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListDEPT(strUserID.Trim()) + ")";
                }
                else if (strRange.Trim().Equals("3"))
                {
                    strRange = " and p.GID in(" + RangeDA.GetEBPricequeryLogListPerson(strUserID.Trim()) + ")";
                }
                else if (strRange.Trim().Equals("4"))
                {
                    strRange = " and 1<0";
                }
                else 
                {
                    strRange = " and 1<0";
                }

                //handle
                if (Request.QueryString["handle"] != null)
                {
                    // Lowercased once here, so the later comparisons match any casing the client
                    // sends.
                    strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
                }
                //cur_page   当前页
                if (Request.QueryString["cur_page"] != null)
                {
                    // int.Parse throws a FormatException for non-numeric text. A missing parameter
                    // leaves the field at 0.
                    iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
                }
                //show_page  一页显示多少条记录
                if (Request.QueryString["show_page"] != null)
                {
                    iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
                }

                // Reset on every request, so filters never carry over. Each filter below appends
                // an " and ..." fragment to it.
                ViewState["hid_sel"] = "";

                if (Request.QueryString["customername"] != null && Request.QueryString["customername"].ToString().Trim() != "")
                {
                    string customername = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["customername"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and b.SHORTNAME='" + SqlQuote(customername) + "'";
                }

                if (Request.QueryString["carrie"] != null && Request.QueryString["carrie"].ToString().Trim() != "")
                {
                    string carrie = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["carrie"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and p.CARRIER='" + SqlQuote(carrie) + "'";
                }

                if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
                {
                    string podload = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and podload='" + SqlQuote(podload) + "'";
                }

                if (Request.QueryString["portdischarge"] != null && Request.QueryString["portdischarge"].ToString().Trim() != "")
                {
                    string portdischarge = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["portdischarge"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and portdischarge='" + SqlQuote(portdischarge) + "'";
                }

                if (Request.QueryString["destination"] != null && Request.QueryString["destination"].ToString().Trim() != "")
                {
                    string destination = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and DESTINATION='" + SqlQuote(destination) + "'";
                }

                if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
                {
                    string lane = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and lane='" + SqlQuote(lane) + "'";
                }

                if (Request.QueryString["logtime"] != null && Request.QueryString["logtime"].ToString().Trim() != "")
                {
                    string logtime = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["logtime"].ToString().Trim())));
                    // convert(char(10),LOGTIME,20) keeps only the yyyy-mm-dd part, so logtime and
                    // logtime2 compare as date text. Both bounds are inclusive.
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),LOGTIME,20)>='" + SqlQuote(logtime) + "'";
                }
                if (Request.QueryString["logtime2"] != null && Request.QueryString["logtime2"].ToString().Trim() != "")
                {
                    string logtime2 = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["logtime2"].ToString().Trim())));
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),LOGTIME,20)<='" + SqlQuote(logtime2) + "'";
                }
                
                // Always added last, so every count, list and export sees only rows whose TYPE is
                // FCL.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and TYPE='FCL'";

                // strSel acts as a gate. When it is empty, GetLogContent returns no rows and the
                // excel branch writes nothing.
                if (Request.QueryString["strsel"] != null && Request.QueryString["strsel"].ToString().Trim() != "")
                {
                    strSel = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["strsel"].ToString().Trim())));
                }

                string strEnd = "";
                // The handle values are distinct, so at most one branch writes a response. A null
                // handle writes nothing.
                if (strHandle != null)
                {
                    if (strHandle.Equals("list"))
                    {
                        //current page变量和show page变量只要有任何一个为-1，不出表格数据
                        if (iCurrentPage <= 0 && iShowPage < 0)
                        {
                            strEnd = "-2";
                        }
                    }
                    //获取表格的用户设置
                    if (strHandle.Trim().ToLower().Equals("setting"))
                    {
                        // Writes the layout JSON from GetUserSettingJson, or "-3" when the user
                        // has no saved layout.
                        Response.Write(GetUserSettingJson());
                    }
                    //分页时，计算页数
                    if (strHandle.Trim().ToLower().Equals("page"))
                    {
                        // Writes the integer that logDA.GetPageTotal returns for the COUNT(*)
                        // query built from the current filters.
                        Response.Write(GetPageInfo().ToString());
                    }
                    //表格数据
                    if (strHandle.Trim().ToLower().Equals("list"))
                    {
                        // Writes the {rows:[...]} text for the requested page.
                        Response.Write(GetLogContent(iShowPage, iCurrentPage));
                    }
                    //重命名列标题
                    if (strHandle.Trim().ToLower().Equals("rename"))
                    {
                        //不是"",则执行修改，而不是重命名
                        if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                        {
                            // Both header values are unescaped the same way as the filters but are
                            // not trimmed, so they must match the stored caption exactly.
                            UnicodeEncoding unicode = new UnicodeEncoding();// 实例化字节编码转换工具类 
                            strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                            strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                            // Writes the result of UpdateUserSetting, or -3 when no layout exists.
                            Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                        }
                        else
                        {
                            // "-1" when either header parameter is missing.
                            Response.Write("-1");
                        }
                    }

                        //excel导出事件
                    else if (strHandle.Trim().ToLower().Equals("excel"))
                    {
                        // The export query is written only when strSel is not empty.
                        if (strSel.Trim() != "")
                        {
                            string strSQL = "";

                            // Same FROM and WHERE as the list query but without GID and without
                            // paging. The query text itself is written to the response.
                            strSQL = "SELECT p.PODLOAD,p.PORTDISCHARGE,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER";
                            Response.Write(strSQL);
                            
                        }
                    }
                      
                }
                else
                {
                    strEnd = "-1";
                }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string SqlQuote(string value)
        {
            // Doubles every single quote. For example, a'b becomes a''b, which SQL Server reads
            // back as a'b inside a quoted literal.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 重命名列标题
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no layout. Otherwise it returns whatever
            // UpdateUserSetting reports.
            int intResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            // A setting is treated as existing only when both the entity and its GID are non-null.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose Description equals the old header is renamed.
                    // When none matches, the layout is still saved back unchanged.
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is re-serialized, so GetUserSettingXml decides the stored
                    // format from here on.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    intResult = userSettingDA.UpdateUserSetting(userSettingEntity);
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
        /// 获取表格的用户设置json
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Produces {"show":PagePreCount,"columns":[...]} or the plain text "-3". The client
            // must tell these two shapes apart.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    sb.Append("{");
                    // show carries PagePreCount, not DefaultPrePageCount.
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");
                    int intIndex = 0;
                    // Emits columns ordered by their Index, checking values 0 to Count-1 and
                    // taking the first column with each value. For example, indexes 2,0,1 come out
                    // as 0,1,2. A column with a duplicate, negative or too-large Index is left
                    // out.
                    while (gridEntity.Columns.Count > intIndex)
                    {
                        foreach (GridColumnEntity gridEntiy in gridEntity.Columns)
                        {
                            // visible is written as the raw integer VisibleState, not as a JSON
                            // boolean.
                            if (gridEntiy.Index == intIndex)
                            {
                                sb1.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridEntiy.Name) + "\",");
                                sb1.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridEntiy.Description) + "\",");
                                sb1.Append("\"index\":" + gridEntiy.Index.ToString() + ",");
                                sb1.Append("\"width\":" + gridEntiy.Width.ToString() + ",");
                                sb1.Append("\"visible\":" + gridEntiy.VisibleState.ToString() + "},");
                                break;
                            }
                        }
                        intIndex++;
                    }
                    // Every column entry ends with a comma, so the last one is cut off before
                    // wrapping the list in brackets.
                    string strJson = sb1.ToString().Trim();
                    if (strJson.EndsWith(","))
                    {
                        strJson = strJson.Substring(0, strJson.Length - 1);
                    }
                    strJson = "[" + strJson + "]";
                    sb.Append(strJson);
                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");
                }
            }
            else
            {
                sb.Append("-3");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 获取表格的配置信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout by position, not by element name. Root children are gid, userid,
            // create-time, columns, group-by and page (page-default, then page-pre). The root must
            // be the document's first node.
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Malformed XML or a non-numeric field throws. The catch block passes the
                // exception on to the caller.
                doc.LoadXml(strXml);
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                // Each column node holds name, description, index, width and an optional visible
                // value, in that order.
                int intCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Layouts with only four children per column keep VisibleState at its default.
                    // GetUserSettingXml always writes the fifth child, so a re-saved layout has
                    // it.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // page-default goes to DefaultPrePageCount and page-pre to PagePreCount.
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
        /// 分页时，计算页数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            // Uses the same join and clauses as the list query. Unlike GetLogContent, it does not
            // check strSel, so the count reflects the filters alone.
            string strSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim(), "");
            int intResult = logDA.GetPageTotal(strSql);
            return intResult;
        }

        /// <summary>
        /// 分页，不分页，之间切换时的数据
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Without strSel, an always-false clause is appended, so the query runs but returns an
            // empty table.
            if (strSel.Trim() == "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 1<0 ";
            }
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            string strSql = "";
            string strTop = "";
            string strNotIn = "";
            // Both values must be above 0. Otherwise a 1>2 query returns zero rows with the same
            // columns, which keeps the response shape the same.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // For page 1 a plain TOP n is enough.
                if (tempCurPage == 1)
                {
                    //选择出数据
                    strSql = string.Format("SELECT {0} p.GID,p.PODLOAD,p.PORTDISCHARGE,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER", "top " + tempShowPage);
                }
                else
                {
                    //选择前多少条数据
                    strNotIn = "top " + (tempShowPage * (tempCurPage - 1));
                    //选择出数据
                    strTop = "top " + tempShowPage;
                    // Later pages skip the first show*(cur-1) GIDs with a NOT IN subquery that
                    // uses the same filters and order, then take TOP show. For example, show=20
                    // and cur=3 give "top 40" in the subquery and "top 20" outside, which yields
                    // rows 41 to 60. The clauses attach directly after the NOT IN because each one
                    // starts with " and ".
                    strSql = string.Format("SELECT GID,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,LANE,SHORTNAME,SALE,LOGTIME,CORPID FROM (SELECT {1} p.GID,p.PODLOAD,p.PORTDISCHARGE,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID WHERE p.GID NOT IN (SELECT {0} p.GID FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER) " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY p.CREATEUSER) AS A ", strNotIn, strTop);
                }
            }
            else
            {
                // This query has no join to info_client, but because 1>2 is false it returns no
                // rows anyway.
                strSql = "SELECT p.GID,p.PODLOAD,p.PORTDISCHARGE,p.DESTINATION,p.CARRIER,p.LANE,SHORTNAME=isnull(b.SHORTNAME,'游客'),b.SALE,p.LOGTIME,CORPID=(select [name] from [company] where gid=p.CORPID) FROM crm_price_carrier_log p where 1>2 ";
            }
            // GetSqlDataIndex reorders and trims the columns to the saved layout before
            // serialization.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            // The output uses unquoted keys, in the form {rows:[{id:"...",data:["...",...]}]}. The
            // first column (GID) becomes id and the rest fill data in layout order.
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // JavaScriptStringEncode escapes quotes and control characters so each value stays
                // within its quoted string.
                sb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                sb.Append("data:[");
                // A comma goes after every value except the last. The same rule applies between
                // rows below.
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 海运出口信息详情 - 业务关联列表
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            // Applies the same strSel gate as GetLogContent before building its query.
            if (strSel.Trim() == "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 1<0 ";
            }
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            // A COUNT(*) query, so the table holds a single value.
            string strSql = string.Format("SELECT COUNT(*) FROM crm_price_carrier_log p Left join info_client b on p.CREATEUSER=b.GID where  1=1 " + strRange + ViewState["hid_sel"].ToString().Trim(), "");
            DataTable dt = logDA.GetExcuteSql(strSql).Tables[0];
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Per row, the first column becomes id, userdata maps each remaining column name
                // to its value, and data lists the same values in order.
                sb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                sb1.Append("userdata:{");
                sb2.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb1.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[j].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                        sb2.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb1.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Columns[j].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                        sb2.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                sb1.Append("}");
                sb2.Append("]");
                sb.Append(sb1.ToString() + ",");
                sb.Append(sb2);
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("}");
                }
                else
                {
                    sb.Append("},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 依据用户配置的显示列和显示序号生成对应的表数据header,并支持汉字编码,建议header name 依据数据库字段
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns the input table unchanged when the user has no layout. Otherwise it builds a
            // new table with GID first, followed by the layout's columns in Index order.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            DataTable dtNew = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    // Rows are created once with only the first column filled. Each added column
                    // then fills the same rows by position.
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int intIndex = 0;
                    StringBuilder sb1 = new StringBuilder();
                    //表头
                    dtNew.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    //表数据
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        // Values are copied as text, and the DataTable converts them back to the
                        // column's type.
                        DataRow drTemp = dtNew.NewRow();
                        drTemp[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        dtNew.Rows.Add(drTemp);
                    }
                    // For Index values 0 to Count-1, this takes the first layout column with that
                    // Index and copies the query column of the same name. A layout column with no
                    // matching query column is skipped. VisibleState is not checked, so hidden
                    // columns still come back.
                    while (gridEntity.Columns.Count > intIndex)
                    {
                        foreach (GridColumnEntity gridEntiy in gridEntity.Columns)
                        {
                            if (gridEntiy.Index == intIndex)
                            {
                                // Starts at 1 because column 0 is already copied as the row id.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gridEntiy.Name))
                                    {
                                        dtNew.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // An empty DateTime cell is left null, since assigning
                                            // "" to a DateTime column would fail to convert.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }                                            
                                            else
                                            {
                                                // Query columns that no layout entry names are never
                                                // copied and drop out of the response.
                                                dtNew.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        intIndex++;
                    }
                }
                else
                {
                    // No GID on the setting is handled like having no setting at all.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            return dtNew;
        }
        /// <summary>
        /// 获取表格用户设置的xml文档
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in exactly the order GetSettingXml reads them. Reordering
            // anything here breaks the next read.
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("user-settings");

            // CreateTime is written with ToString() and read back with DateTime.Parse, both using
            // the current culture.
            XmlElement elementGID = doc.CreateElement("gid");
            elementGID.InnerText = gridEntity.GID;
            element.AppendChild(elementGID);

            XmlElement elementUserID = doc.CreateElement("userid");
            elementUserID.InnerText = gridEntity.UserID;
            element.AppendChild(elementUserID);

            XmlElement elementCreateTime = doc.CreateElement("create-time");
            elementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            element.AppendChild(elementCreateTime);

            // Columns are written in list order, not Index order. Index is stored as its own child
            // element.
            XmlElement elementColumns = doc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement elementColumn = doc.CreateElement("column");

                XmlElement elementName = doc.CreateElement("name");
                elementName.InnerText = column.Name;
                elementColumn.AppendChild(elementName);

                XmlElement elementDescription = doc.CreateElement("description");
                elementDescription.InnerText = column.Description;
                elementColumn.AppendChild(elementDescription);

                XmlElement elementIndex = doc.CreateElement("index");
                elementIndex.InnerText = column.Index.ToString();
                elementColumn.AppendChild(elementIndex);

                XmlElement elementWidth = doc.CreateElement("width");
                elementWidth.InnerText = column.Width.ToString();
                elementColumn.AppendChild(elementWidth);

                //隐藏列  0-隐藏,1-显示
                XmlElement elementVisible = doc.CreateElement("visible");
                // Always written, so a layout saved through this method always has five children
                // per column.
                elementVisible.InnerText = column.VisibleState.ToString();
                elementColumn.AppendChild(elementVisible);

                elementColumns.AppendChild(elementColumn);
            }
            element.AppendChild(elementColumns);

            XmlElement elementGroupBy = doc.CreateElement("group-by");
            elementGroupBy.InnerText = gridEntity.GroupBy;
            element.AppendChild(elementGroupBy);

            // page-default comes before page-pre, matching positions 0 and 1 in GetSettingXml.
            XmlElement elementPage = doc.CreateElement("page");

            XmlElement elementPageDefault = doc.CreateElement("page-default");
            elementPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            elementPage.AppendChild(elementPageDefault);

            XmlElement elementPagePrevious = doc.CreateElement("page-pre");
            elementPagePrevious.InnerText = gridEntity.PagePreCount.ToString();
            elementPage.AppendChild(elementPagePrevious);

            element.AppendChild(elementPage);

            // The root is the document's only node, which meets GetSettingXml's rule that it be
            // the first one.
            doc.AppendChild(element);

            return doc;
        }

    }
}

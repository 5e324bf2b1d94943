/*
 * Serves data for a receivables summary grid as plain-text responses, with the branch chosen by
 * the "handle" query parameter: the user's column settings as JSON, a total row count, one page of
 * rows, a column rename, the export SQL text, or currency totals. Every request first needs a
 * session user id, then copies the filter fragment "hid_sel" from the query string into ViewState,
 * where every query builder reads it. Column settings are stored per user and type as XML.
 * GetSettingXml reads that XML by position and GetUserSettingXml writes it back in the same
 * element order, so the two must change together. Page rows come from SQL over VW_SUMCR, are
 * reordered to the user's column order by GetSqlDataIndex, and are serialized by hand.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data;
using System.Data.SqlClient;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// 应收汇总表格数据源
    /// </summary>
    public class CRReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from Session["USERID"] in Page_Load; together with strType it is the key for
        /// every settings lookup and update on this page.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Passed with strUserID to GetUserSettingByUserIDType in all three settings lookups, so it
        /// selects which stored settings record this grid reads and rewrites.
        /// </summary>
        string strType = "51";
        public string strgids = "";

        public CRReportGridSource()
        {
            
        }
        /// <summary>
        /// Page number starting at 1; it stays 0 when "cur_page" is absent, and GetLogContent then
        /// returns no rows.
        /// </summary>
        private int iCurrentPage = 0;
        /// <summary>
        /// Rows per page taken from "show_page"; 0 when absent, which also makes GetLogContent
        /// return no rows.
        /// </summary>
        private int iShowPage = 0;
        /// <summary>
        /// Lower-cased and trimmed in Page_Load, so the handle names compare case-insensitively.
        /// </summary>
        private string strHandle = null;              //用于处理用户设置				
        private string strOldHeader = null;
        private string strNewHeader = null;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a session user nothing below runs: the request is transferred to the error
            // page and the method returns.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            } else {
                Server.Transfer("~/Error/FriendError.aspx");//如果用户ID为空，页面转向FriendError.aspx。
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse has no guard here, so a non-numeric "cur_page" or "show_page" throws
                // FormatException out of Page_Load.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // Reset to an empty string first so the later ToString() calls never meet null. An
            // empty filter is the "no filter" signal: the count and list queries then use "1<0"
            // and return nothing, and getsum returns "".
            this.ViewState["hid_sel"] = ""; //查询条件
            if ((Request.QueryString["hid_sel"] != null) && (Request.QueryString["hid_sel"].ToString().Trim() != ""))
            {
                System.Text.UnicodeEncoding utf = new System.Text.UnicodeEncoding();
                this.ViewState["hid_sel"] = utf.GetString(utf.GetBytes(Regex.Unescape(Request.QueryString["hid_sel"].ToString().Trim())));
            }

            string str = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && this.iShowPage < 0)
                    {
                        str = "-2";
                    }
                }
                // The handles are tested with separate ifs rather than else-if; since strHandle
                // holds one value, at most one branch writes to the response.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                // Both "old_header" and "new_header" must be present; otherwise "-1" is written
                // and no settings are touched.
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding utf = new System.Text.UnicodeEncoding();
                        this.strOldHeader = utf.GetString(utf.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = utf.GetString(utf.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string strSQL = "";

                    // The text "and ACCDATE=" in the filter switches to per-date grouping. Rows
                    // are then also grouped by ACCDATE, and the key becomes nid+ACCDATE, so one
                    // customer on two dates gives two rows with distinct keys. Without it, ACCDATE
                    // is returned as '' and rows are grouped per customer and type only.
                    // GetPageInfo and GetLogContent apply the same test, so counts, pages and
                    // export agree.
                    if (this.ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1)
                    {
                        // The first SELECT lists the grouped rows. The UNION ALL part adds exactly
                        // one totals row, with a fixed label in bstype, empty customer and date,
                        // and sums over the same grouped subquery with NULLs counted as 0. The
                        // closing ORDER BY sorts the whole union.
                        strSQL = "select bstype,customername,ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS"
                           + " from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                           + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                           + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                           + " group by customername,bstype,ACCDATE,CORPID,nid) as a"
                           + " union all "
                           + " select '总计：' as bstype,'','',null,sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjRMBSS,0)) as hjRMBSS,sum(isnull(hjRMBWS,0)) as hjRMBWS,sum(isnull(hjUSD,0)) as hjUSD,"
                           + " sum(isnull(hjUSDSS,0)) as hjUSDSS,sum(isnull(hjUSDWS,0)) as hjUSDWS,sum(isnull(hj,0)) as hj,sum(isnull(hjSS,0)) as hjSS,sum(isnull(hjWS,0)) as hjWS "
                           + " from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                           + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                           + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                           + " group by customername,bstype,ACCDATE,CORPID,nid) as b ORDER BY bstype,customername,ACCDATE ";
                    }
                    else
                    {
                        // The same shape without the date: the date column is the literal '' in
                        // both halves, and the ordering is by bstype and customername only.
                        strSQL = "select bstype,customername,'' as ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS"
                            + " from (SELECT nid as nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                            + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                            + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                            + " group by customername,bstype,CORPID,nid) as a " 
                            + " union all "
                            + " select '总计：' as bstype,'','' as ACCDATE,null,sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjRMBSS,0)) as hjRMBSS,sum(isnull(hjRMBWS,0)) as hjRMBWS,sum(isnull(hjUSD,0)) as hjUSD,"
                            + " sum(isnull(hjUSDSS,0)) as hjUSDSS,sum(isnull(hjUSDWS,0)) as hjUSDWS,sum(isnull(hj,0)) as hj,sum(isnull(hjSS,0)) as hjSS,sum(isnull(hjWS,0)) as hjWS "
                            + " from " 
                            + " (SELECT nid as nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                            + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                            + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                            + " group by customername,bstype,CORPID,nid) as b ORDER BY bstype,customername ";
                    }
                    // Only the SQL text is written, not its results; whatever consumes the "excel"
                    // handle must run it.
                    Response.Write(strSQL);
                }
                if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    // Writes the three totals built by getsum, or an empty string when no filter
                    // is set.
                    Response.Write(getsum()); 
                }
            }
            else
            {
                str = "-1";
            }
        } 

        /// <summary>
        /// Returns the RMB, USD and combined sums over the filtered view, joined by full-width
        /// commas; for sums 100, 20 and 120 the text is "100，20，120". An aggregate with no GROUP BY
        /// always yields one row, so a filter that matches nothing gives DBNull values, whose
        /// ToString is "", and the result is "，，". With an empty filter no query runs and "" is
        /// returned.
        /// </summary>
        protected string getsum() {
             T_ALL_DA entityDA = new T_ALL_DA();
             string strsum = "";
             if (this.ViewState["hid_sel"].ToString().Trim() != "")
             {
                 string strsql = "SELECT sum(hjRMB) hjRMB,sum(hjUSD) hjUSD,sum(hj) hj FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim();
                 DataSet ds = entityDA.GetAllSQL(strsql);
                 // Guards against GetAllSQL returning no DataSet; the row count check then covers
                 // an empty first table.
                 if (ds != null)
                 {
                     if (ds.Tables[0].Rows.Count > 0)
                     {
                         strsum = strsum + ds.Tables[0].Rows[0]["hjRMB"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["hjUSD"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["hj"].ToString().Trim();
                     }
                 }
             }           
             return strsum;
        } 

        /// <summary>
        /// 更新 字段头 
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns whatever UpdateUserSetting returns, or -3 when the user has no settings
            // record or the record has no GID. Only the first column whose Description exactly
            // equals the old header is renamed; the comparison is case-sensitive against the
            // trimmed stored text. If no column matches, the settings are still written back
            // unchanged.
            int iResult = 0;
            UserSettingDA entityDA = new UserSettingDA();
            UserSettingEntity entity = entityDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity gridEntity = null;
            if (entity != null)
            {
                if (entity.GID != null)
                {
                    // GetSettingXml throws on malformed or reshaped XML, and the exception passes
                    // through to Page_Load.
                    gridEntity = this.GetSettingXml(entity.Xml);
                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Re-serializing through GetUserSettingXml keeps the element order that
                    // GetSettingXml depends on; all other fields are written back as they were
                    // read.
                    entity.Xml = this.GetUserSettingXml(gridEntity).OuterXml;
                    iResult = entityDA.UpdateUserSetting(entity);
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
        /// 获取用户设置的json
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]}, where each column object carries name,
            // description, index, width and visible, or writes the bare text "-3" when there is no
            // settings record or GID.
            UserSettingDA entityDA = new UserSettingDA();
            UserSettingEntity entity = entityDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity gridEntity = null;
            StringBuilder jsonResult = new StringBuilder();
            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = this.GetSettingXml(entity.Xml);
                    jsonResult.Append("{");
                    jsonResult.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    jsonResult.Append("\"columns\":");
                    int i = 0;
                    StringBuilder columnInfo = new StringBuilder();
                    // The outer counter walks 0 to Count-1, and for each value the inner loop
                    // emits the first column whose Index equals it, so the output is sorted by
                    // Index. For stored indexes 2, 0, 1 the order becomes 0, 1, 2. A column whose
                    // Index is out of that range, or repeats an earlier one, is not emitted.
                    for (; gridEntity.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                StringBuilder columnTemp = new StringBuilder();
                                // Name and Description go into the JSON text as stored, with no
                                // escaping applied.
                                columnTemp.Append("{\"name\":\"" + column.Name + "\",");
                                columnTemp.Append("\"description\":\"" + column.Description + "\",");
                                columnTemp.Append("\"index\":" + column.Index.ToString() + ",");
                                columnTemp.Append("\"width\":" + column.Width.ToString() + ",");
                                columnTemp.Append("\"visible\":" + column.VisibleState.ToString());
                                columnInfo.Append(columnTemp.ToString() + "},");
                                break;
                            }
                        }
                    }
                    string strColumns = columnInfo.ToString().Trim();
                    // Every column object ends with a comma, so the last one is trimmed. With no
                    // columns emitted the list becomes "[]".
                    if (strColumns.EndsWith(","))
                    {
                        strColumns = strColumns.Substring(0, strColumns.Length - 1);
                    }
                    strColumns = "[" + strColumns + "]";
                    jsonResult.Append(strColumns);
                    jsonResult.Append("}");
                }
                else
                {
                    jsonResult.Append("-3");
                }
            }
            else
            {
                jsonResult.Append("-3");
            }

            return jsonResult.ToString();
        }

        /// <summary>
        /// Reads the settings XML purely by child position, never by element name. The root's
        /// children are, in order: GID, userid, create-time, columns, group-by and page. Each
        /// column holds name, description, index, width and visible, and page holds page-default
        /// then page-pre. The document's first node must be the root element, which holds for what
        /// GetUserSettingXml writes because it emits no XML declaration.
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
                // DateTime.Parse uses the current culture, as does the CreateTime.ToString() that
                // GetUserSettingXml writes, so reading back a value relies on the same culture at
                // both ends.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                for (int i = 0, j = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < j; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(columnEntity);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse, format or missing-node error is rethrown to the caller; no partial
                // GridEntity is returned.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 获得总数
        /// </summary>
        private int GetPageInfo()
        {
            // Counts the grouped rows using the same grouping and the same ACCDATE test as
            // GetLogContent, so the total matches what paging can reach. With an empty filter the
            // "1<0" query makes the count 0. Page_Load writes the number as text.
            LogDA entityDA = new LogDA();
            StringBuilder jsonResult = new StringBuilder();
            string strSQL = "";
            if (this.ViewState["hid_sel"].ToString().Trim() != "")
            {
                if (this.ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1)
                {
                    strSQL = "select COUNT(*) from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                        + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                        + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                        + " group by customername,bstype,ACCDATE,CORPID,nid) as a";
                }
                else
                {
                    strSQL = "select COUNT(*) from (SELECT nid as nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                        + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                        + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                        + " group by customername,bstype,CORPID,nid) as a ";
                }
            }
            else
            {
                strSQL = "select COUNT(*) from VW_SUMCR where 1<0";
            }
            int intTotal = entityDA.GetPageTotal(strSQL);
            return intTotal;
        }
        /// <summary>
        /// 根据 当前页和显示数 组成json数据
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Page 1 takes TOP n ordered by nid. A later page takes TOP n of the rows whose nid is
            // not among the first n*(p-1) by nid. For n=20 and p=3 the values are "top 40" for the
            // exclusion and "top 20" for the page, which yields rows 41 to 60. This relies on the
            // grouped key being unique: nid per customer row, or nid+ACCDATE in date mode.
            LogDA entityDA = new LogDA();
            StringBuilder jsonResult = new StringBuilder();
            string strSQL = "";
            string strTop = "";
            string strTopNotIn = "";
            // A page size or page number of 0 or less, or an empty filter, falls through to the
            // "1<0" query, and the output becomes {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0 && this.ViewState["hid_sel"].ToString().Trim() != "")
            {
                if (tempCurPage == 1)
                {
                    if (this.ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1)
                    {
                        // The format's only placeholder, {0}, receives "top n", limiting the first
                        // page to n rows.
                        strSQL = string.Format("select {0} nid,bstype,customername,ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS"
                           + " from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                           + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                           + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                           + " group by customername,bstype,ACCDATE,CORPID,nid) as a "
                           + " ORDER BY nid ", "top " + tempShowPage);
                    }
                    else
                    {
                        strSQL = string.Format("select {0} nid,bstype,customername,'' as ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS"
                            + " from (SELECT nid as nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                            + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                            + " FROM VW_SUMCR WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim()
                            + " group by customername,bstype,CORPID,nid) as a ORDER BY nid ", "top " + tempShowPage);
                    }
                    
                }
                else
                {
                    // For p>1 the exclusion count is n*(p-1), for example 20*(3-1)=40 rows
                    // skipped.
                    strTopNotIn = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    if (this.ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1)
                    {
                        // Placeholders: {1} limits the outer page to n rows, and {0} sizes the NOT
                        // IN subquery of rows already shown. Both subqueries repeat the same
                        // grouping so their nid values line up.
                        strSQL = "select nid,bstype,customername,ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS"
                        + " from "
                        + " (select {1} * from "
                        + " (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                        + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                        + " FROM VW_SUMCR WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim()
                        + " group by customername,bstype,ACCDATE,CORPID,nid) as b "
                        + " WHERE NID NOT IN (select {0}"
                        + " NID from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                        + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                        + " FROM VW_SUMCR WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim()
                        + " group by customername,bstype,ACCDATE,CORPID,nid) as c "
                        + " ORDER BY nid ) "
                        + " ORDER BY nid ) as a";
                        // The filter text is part of the format string itself, so any braces in it
                        // would also be read as placeholders by string.Format.
                        strSQL = string.Format(strSQL, strTopNotIn, strTop);
                    }
                    else
                    {
                        // This branch has the same NOT IN paging over per-customer groups, with
                        // ACCDATE returned as ''.
                        strSQL = "select nid,bstype,customername,'' as ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS"
                        + " from "
                        + " (select {1} * from "
                        + " (SELECT nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                        + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                        + " FROM VW_SUMCR WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim()
                        + " group by customername,bstype,CORPID,nid) as b "
                        + " WHERE NID NOT IN (select {0}"
                        + " NID from (SELECT nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS,sum(hjUSD) as hjUSD,"
                        + " sum(hjUSDSS) as hjUSDSS,sum(hjUSDWS) as hjUSDWS,sum(hj) as hj,sum(hjSS) as hjSS,sum(hjWS) as hjWS "
                        + " FROM VW_SUMCR WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim()
                        + " group by customername,bstype,CORPID,nid) as c "
                        + " ORDER BY nid ) "
                        + " ORDER BY nid ) as a";
                        strSQL = string.Format(strSQL, strTopNotIn, strTop);
                    }
                    
                }
            }
            else
            {
                strSQL = " SELECT nid,bstype,customername,ACCDATE,getdate() as rqdatehjRMB,hjRMB,hjRMBSS,hjRMBWS,hjUSD,hjUSDSS,hjUSDWS,hj,hjSS,hjWS "
                    + " FROM VW_SUMCR WHERE 1<0 ";
            }
            // The first table of the result is rearranged into the user's column order before
            // serialization; column 0 (nid) always stays first.
            DataTable resultDataTable = GetSqlDataIndex(entityDA.GetExcuteSql(strSQL).Tables[0]);
            // The output is {rows:[{id:"...",data:["...",...]},...]}: column 0 becomes the id and
            // the remaining columns, in order, fill data. Keys are unquoted, so the text is a
            // JavaScript object literal rather than strict JSON. Values are written with ToString,
            // unescaped.
            jsonResult.Append("{");
            jsonResult.Append("rows:");
            jsonResult.Append("[");
            for (int i = 0; i < resultDataTable.Rows.Count; i++)
            {
                jsonResult.Append("{id:\"" + resultDataTable.Rows[i][0].ToString() + "\",");
                jsonResult.Append("data:[");
                for (int j = 1; j < resultDataTable.Columns.Count; j++)
                {
                    // The last value of a row gets no trailing comma; every other value is
                    // followed by one.
                    if (j == resultDataTable.Columns.Count - 1)
                    {
                        jsonResult.Append("\"" + resultDataTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        jsonResult.Append("\"" + resultDataTable.Rows[i][j].ToString() + "\",");
                    }
                }
                // Likewise, only the last row object closes without a comma, and zero rows give an
                // empty array.
                if (i == resultDataTable.Rows.Count - 1)
                {
                    jsonResult.Append("]}");
                }
                else
                {
                    jsonResult.Append("]},");
                }
            }
            jsonResult.Append("]");
            jsonResult.Append("}");
            return jsonResult.ToString();
        }

        /// <summary>
        /// 根据用户列的顺序 重新生成 数据行的列顺序 ，没有查询到的列，默认为 空值
        /// </summary>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns the query table unchanged when the user has no settings record or GID.
            // Otherwise it builds a new table: column 0 is copied first, then, for each setting
            // Index in ascending order, the query column whose name equals that setting's Name.
            // Setting columns with no matching query column are left out, and query columns not
            // named in the settings are dropped. For Index 0 = customername and 1 = hjRMB, the
            // result is nid, customername, hjRMB.
            UserSettingDA entityDA = new UserSettingDA();
            UserSettingEntity entity = entityDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity gridEntity = null;
            DataTable resultDataTable = new DataTable();
            if (entity != null)
            {
                if (entity.GID != null)
                {
                    gridEntity = this.GetSettingXml(entity.Xml);
                    int i = 0;
                    StringBuilder columnInfo = new StringBuilder();

                    // Rows are created here with only the key filled; columns added later appear
                    // on these existing rows as DBNull until the copy loop below fills them.
                    resultDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int x = 0; x < tempTable.Rows.Count; x++)
                    {
                        DataRow MyNewRow = resultDataTable.NewRow();
                        // Values are copied as strings via ToString even though each new column
                        // keeps the source DataType.
                        MyNewRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[x][tempTable.Columns[0].ColumnName].ToString();
                        resultDataTable.Rows.Add(MyNewRow);
                    }
                    for (; gridEntity.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                // The search starts at 1 so the key column, already copied, is
                                // never matched against a setting name.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(column.Name))
                                    {
                                        resultDataTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int x = 0; x < tempTable.Rows.Count; x++)
                                        {
                                            resultDataTable.Rows[x][tempTable.Columns[j].ColumnName] = tempTable.Rows[x][tempTable.Columns[j].ColumnName].ToString();
                                        }

                                        break;
                                    }
                                }
                                // Once the setting with this Index is handled, the inner break
                                // moves on to the next index, so a duplicate Index is used only
                                // once.
                                break;
                            }
                        }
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
            return resultDataTable;
        }

        /// <summary>
        /// Writes the settings back in exactly the child order GetSettingXml reads by position:
        /// GID, userid, create-time, columns, group-by, page. The root "user-settings" is appended
        /// last and is the document's only top-level node, so it becomes ChildNodes[0] on the next
        /// parse.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlRoot = xmlDoc.CreateElement("user-settings");
            XmlElement xmlGID = xmlDoc.CreateElement("GID");
            xmlGID.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(xmlGID);
            XmlElement xmlUserID = xmlDoc.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(xmlUserID);
            XmlElement xmlCreateTime = xmlDoc.CreateElement("create-time");
            // Written in the current culture's default DateTime format, which DateTime.Parse in
            // GetSettingXml must be able to read back.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(xmlCreateTime);
            XmlElement xmlColumns = xmlDoc.CreateElement("columns");
            // The columns are written in list order, not sorted by Index; the order is carried by
            // each column's "index" element.
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                // Within each column the order name, description, index, width, visible matches
                // the ChildNodes[0..4] reads in GetSettingXml.
                XmlElement xmlColumn = xmlDoc.CreateElement("column");
                XmlElement xmlColumnName = xmlDoc.CreateElement("name");
                xmlColumnName.InnerText = column.Name;
                xmlColumn.AppendChild(xmlColumnName);
                XmlElement xmlColumnDescription = xmlDoc.CreateElement("description");
                xmlColumnDescription.InnerText = column.Description;
                xmlColumn.AppendChild(xmlColumnDescription);
                XmlElement xmlColumnIndex = xmlDoc.CreateElement("index");
                xmlColumnIndex.InnerText = column.Index.ToString();
                xmlColumn.AppendChild(xmlColumnIndex);
                XmlElement xmlColumnWidth = xmlDoc.CreateElement("width");
                xmlColumnWidth.InnerText = column.Width.ToString();
                xmlColumn.AppendChild(xmlColumnWidth);
                XmlElement xmlColumnVisibleState = xmlDoc.CreateElement("visible");
                xmlColumnVisibleState.InnerText = column.VisibleState.ToString();
                xmlColumn.AppendChild(xmlColumnVisibleState);


                xmlColumns.AppendChild(xmlColumn);
            }
            xmlRoot.AppendChild(xmlColumns);
            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(xmlGroupBy);
            // page-default must come before page-pre, because GetSettingXml reads them as page
            // children 0 and 1.
            XmlElement xmlPageConfig = xmlDoc.CreateElement("page");
            XmlElement xmlDefaultPageCount = xmlDoc.CreateElement("page-default");
            xmlDefaultPageCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPageConfig.AppendChild(xmlDefaultPageCount);
            XmlElement xmlPagePreCount = xmlDoc.CreateElement("page-pre");
            xmlPagePreCount.InnerText = gridEntity.PagePreCount.ToString();
            xmlPageConfig.AppendChild(xmlPagePreCount);
            xmlRoot.AppendChild(xmlPageConfig);
            xmlDoc.AppendChild(xmlRoot);

            return xmlDoc;
        }
    }
}

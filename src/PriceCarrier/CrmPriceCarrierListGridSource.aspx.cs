/*
 * Serves AJAX requests for a paged grid of FCL carrier price rows. Page_Load reads the user from
 * session and turns the user's visible-range code into a SQL fragment in strRange. It then builds
 * a filter fragment in ViewState["hid_sel"] from query-string fields and dispatches on the
 * "handle" parameter: "setting" returns the saved grid layout as JSON, "page" returns the matching
 * row count, "list" returns one page of rows ordered by the saved layout, "rename" changes a
 * column caption in the layout, and "excel" writes the export query text. Every query appends both
 * fragments after TYPE='FCL', so both must be set before any handler runs. The layout is stored as
 * XML that GetSettingXml reads by child position and GetUserSettingXml writes in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Xml;
using CalbeRo.Models;

namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// User-setting type key passed to every GetUserSettingByUserIDType call, so layout reads,
        /// reordering and caption updates all use the same record.
        /// </summary>
        private string strType = "25";
        /// <summary>
        /// Ends up either empty or a fragment starting with " and ", appended directly after
        /// TYPE='FCL' in the count, list and export queries.
        /// </summary>
        private string strRange = string.Empty;
        /// <summary>
        /// One-based page number from cur_page; it stays 0 when the parameter is absent, and
        /// GetLogContent then returns no rows.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; a value of 0 or less also makes GetLogContent return an
        /// empty row set.
        /// </summary>
        private int iShowPage;
        private string strHandle;
        private EntityDA.RangeDA RangeDA = new EntityDA.RangeDA();
        /// <summary>
        /// Used for a GetBytes/GetString round trip over the same UTF-16 encoding, which returns
        /// the text it was given, so the decoding that matters is Regex.Unescape.
        /// </summary>
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
        /// <summary>
        /// Stays null when the session has no USERID, and Page_Load then answers "-1" before
        /// touching the database.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Caption to look for and its replacement; both are only set for the "rename" handle.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is read on its own, so a missing key leaves only its field null.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }

            // Without a user no range or setting can be looked up, so the client gets "-1" and
            // nothing else is written.
            if (this.strUserID == null)
            {
                Response.Write("-1");
                return;
            }
            // The range code for this module selects the row restriction below; for code "1" with
            // a company list X the fragment becomes " and GID in(X)".
            this.strRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modCrmPriceCarrierList");
            if (this.strRange.Trim().Equals("0"))
            {
                // Code "0" means no row restriction, so only TYPE and the query-string filters
                // apply.
                this.strRange = "";
            }
            else if (this.strRange.Trim().Equals("1"))
            {
                this.strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListCompany(this.strUserID.Trim()) + ")";
            }
            else if (this.strRange.Trim().Equals("2"))
            {
                this.strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListDEPT(this.strUserID.Trim()) + ")";
            }
            else if (this.strRange.Trim().Equals("3"))
            {
                this.strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListPerson(this.strUserID.Trim()) + ")";
            }
            else if (this.strRange.Trim().Equals("4"))
            {
                // " and 1<0" is always false, so for code "4" every query returns no rows and the
                // count is 0.
                this.strRange = " and 1<0";
            }
            else
            {
                // Any unrecognised code gets the same always-false condition as code "4".
                this.strRange = " and 1<0";
            }

            //获取查询字符串参数
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased once here, so the comparisons below match any casing of the
                // parameter.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Must be an integer; int.Parse throws on any other text and the request fails.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // Reset on every request; ViewState serves here only as storage for the filter
            // fragment that GetPageInfo, GetLogContent and the export query all read.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["carrier"] != null
                && Request.QueryString["carrier"].ToString().Trim() != ""
                )
            {
                string carrier = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                // Quotes are doubled to keep the value inside the SQL literal, so O'Neil becomes
                // 'O''Neil'. Trim on the accumulated text removes its leading space, so two
                // filters give "and carrier='x' and podload='y'", and the query text before it
                // must end in a space or ")".
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and carrier='" + carrier.Replace("'", "''") + "'";
            }
            if (Request.QueryString["podload"] != null
                && Request.QueryString["podload"].ToString().Trim() != ""
                )
            {
                string podload = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and podload='" + podload.Replace("'", "''") + "'";
            }
            if (Request.QueryString["portdischarge"] != null
                && Request.QueryString["portdischarge"].ToString().Trim() != ""
                )
            {
                string portdischarge = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["portdischarge"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and portdischarge='" + portdischarge.Replace("'", "''") + "'";
            }
            if (Request.QueryString["destination"] != null
                && Request.QueryString["destination"].ToString().Trim() != ""
                )
            {
                string destination = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and DESTINATION='" + destination.Replace("'", "''") + "'";
            }
            if (Request.QueryString["lane"] != null
                && Request.QueryString["lane"].ToString().Trim() != ""
                )
            {
                string lane = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and lane='" + lane.Replace("'", "''") + "'";
            }
            if (Request.QueryString["lockflag"] != null
                && Request.QueryString["lockflag"].ToString().Trim() != ""
                )
            {
                string lockflag = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lockflag"].ToString().Trim())));
                // The value "9" adds no condition, so rows in any lock state are returned.
                if(!lockflag.Trim().Equals("9"))
                    ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and lockflag='" + lockflag.Replace("'", "''") + "'";
            }
           
            string strRenderHtml = "";


            //根据handle值进行判断并进行相应处理
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strRenderHtml = "-2";
                    }
                }
               
                // The handle is a single value, so at most one of these independent if blocks
                // matches.
                if (strHandle.Trim().ToLower().Equals("setting"))  //用户配置
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))  //分页信息
                {
                    // GetPageInfo returns the total number of matching rows, not a page count.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))  //数据列表
                {
                    // Arguments go as page size first, then page number, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    //修改表头标题名
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        // Captions are decoded the same way as the filter values, so an escaped
                        // caption matches the stored plain text.
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes UpdateColumnHeader's numeric result: the update's return value,
                        // or -3 when there is no setting record.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // Both old_header and new_header are required; if either is missing the
                        // answer is "-1".
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string strSql = "";
                    // Uses the same columns and filters as the list query but without GID or TOP,
                    // so it covers every matching row, and the company name comes out under CORPID
                    // instead of CORPID1.
                    strSql = "SELECT LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,PODLOAD,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,VIA,ETD,TT,LANE,[20GP0] as D_20GP0,[20RS0] as D_20RS0,[40GP0] as D_40GP0,[40HQ0] as D_40HQ0,[40RH0] as D_40RH0,[40NOR0] as D_40NOR0,[45HQ0] as D_45HQ0,[20GP1] as D_20GP1,[20RS1] as D_20RS1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[40RH1] as D_40RH1,[40NOR1] as D_40NOR1,[45HQ1] as D_45HQ1,OWS,convert(char(10),EFFECTIVEDATE,20) as EFFECTIVEDATE,convert(char(10),VALIDDATE,20) as VALIDDATE,COMMODITY,REMARK,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='FCL' "+this.strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";
                    // The response is the SQL text itself, not the rows it selects.
                    Response.Write(strSql);
                }
            }
            else
            {
                strRenderHtml = "-1";
            }
        }


        #region 方法定义
        /// <summary>
        /// 修改表头标题名
        /// </summary>
        /// <param name="tempOldHeader">原标题头</param>
        /// <param name="tempNewHeader">新标题头</param>
        /// <returns>操作是否成功</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Starts at 0 and is replaced by the update's result or by -3.
            int intResult = 0;
            EntityDA.UserSettingDA userSettingDA = new EntityDA.UserSettingDA();
            Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID,this.strType);
            Models.GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    // Parsing goes through GetSettingXml, so a malformed stored layout throws here
                    // instead of returning a code.
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (Models.GridColumnEntity gridColumn in gridEntity.Columns)
                    {
                        // The match is exact and case-sensitive, and only the first column with
                        // that caption is renamed. If none matches, the unchanged layout is still
                        // serialized and saved.
                        if (gridColumn.Description.Equals(tempOldHeader))
                        {
                            gridColumn.Description = tempNewHeader;
                            //循环退出，数据已修改
                            break;
                        }
                    }

                    // Written back through GetUserSettingXml, which emits children in the order
                    // GetSettingXml reads them by position, so the next read sees the new caption.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;//转换
                    intResult = userSettingDA.UpdateUserSetting(userSettingEntity);//更新
                }
                else
                {
                    // A record without a GID is treated like a missing record and reported as -3.
                    intResult = -3;//操作异常
                }
            }
            else
            {
                intResult = -3;
            }
            return intResult;
        }
        /// <summary>
        /// 取得用户设置信息json字符串
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Produces {"show":PagePreCount,"columns":[...]}, with the columns listed in Index
            // order. It returns the bare text "-3" when the user has no usable setting record.
            EntityDA.UserSettingDA userSettingDA = new EntityDA.UserSettingDA();
            Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    sb.Append("{");

                    // The page size sent to the client is PagePreCount, not DefaultPrePageCount.
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    sb.Append("\"columns\":");
                    int iCount = 0;
                    StringBuilder sbColumns = new StringBuilder();
                    // Looks for Index 0, then 1, and so on up to Columns.Count-1, and emits the
                    // first column with each Index. For three columns with indices 0, 2 and 5, the
                    // output holds only 0 and 2: no column has Index 1, and 5 is never reached.
                    while (gridEntity.Columns.Count > iCount)
                    {
                        foreach (Models.GridColumnEntity gridColumn in gridEntity.Columns)
                        {
                            if (gridColumn.Index == iCount)
                            {
                                StringBuilder sbTemp = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes, backslashes and control
                                // characters, so names and captions stay valid inside the JSON
                                // string literals.
                                sbTemp.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColumn.Name) + "\",");
                                sbTemp.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumn.Description) + "\",");
                                sbTemp.Append("\"index\":" + gridColumn.Index + ",");
                                // Width and visible are written unquoted because they are
                                // integers.
                                sbTemp.Append("\"width\":" + gridColumn.Width + ",");
                                sbTemp.Append("\"visible\":" + gridColumn.VisibleState);
                                sbColumns.Append(sbTemp.ToString() + "},"); break;
                            }
                        }
                        iCount += 1;
                    }
                    string strColumn = sbColumns.ToString().Trim();
                    // Removes the trailing comma that every column entry adds; with no matching
                    // columns the list becomes "[]".
                    if (strColumn.EndsWith(","))
                    {
                        strColumn = strColumn.Substring(0, strColumn.Length - 1);
                    }
                    strColumn = "[" + strColumn + "]";
                    sb.Append(strColumn);
                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");//操作异常
                }
            }
            else
            {
                sb.Append("-3");
            }

            return sb.ToString();
        }
        /// <summary>
        /// 取得格式化数据
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private Models.GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while the stored XML
            // loads.
            xmlDoc.XmlResolver = null;
            Models.GridEntity gridEntity = new Models.GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);
                // Values are read by position, not by element name. Under the root, children 0 to
                // 5 are gid, userid, create-time, columns, group-by and page, the layout
                // GetUserSettingXml writes.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches GetUserSettingXml writing
                // CreateTime.ToString() under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<Models.GridColumnEntity> lstGridColumn = new List<Models.GridColumnEntity>();
                int count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    Models.GridColumnEntity gridColumnEntity = new Models.GridColumnEntity();
                    // Inside each column the children are name, description, index and width, in
                    // that order; index and width must parse as integers or the whole parse
                    // throws.
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The fifth child, visible, is optional, so a four-child column leaves
                    // VisibleState as the entity had it.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    lstGridColumn.Add(gridColumnEntity);
                }

                gridEntity.Columns = lstGridColumn;

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Under page, child 0 is page-default and child 1 is page-pre.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Parse failures are rethrown, not handled, so every caller fails along with the
                // parse.
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// 获取分页信息
        /// </summary>
        /// <returns>分页信息</returns>
        private int GetPageInfo()
        {           
            EntityDA.LogDA LogDA = new EntityDA.LogDA();
            StringBuilder sb = new StringBuilder();//定义一个字符串类，用来存储拼接的字符串
           
            // Counts with the same TYPE, range and filter conditions as GetLogContent, so the
            // total matches the rows the pages cover.
            string strSql = String.Format("SELECT COUNT(*) FROM crm_price_carrier where TYPE='FCL' " + this.strRange + ViewState["hid_sel"].ToString().Trim());
            int iResult = LogDA.GetPageTotal(strSql);
           
            return iResult;//返回总行数
        }

        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            EntityDA.LogDA LogDA = new EntityDA.LogDA();
            StringBuilder sb = new StringBuilder();//定义一个字符串类，用来存储拼接的字符串 
            string strSql = "";
            string strSql1 = "";
            string strSql2 = "";
            // Both values must be positive; otherwise the else branch runs a query that returns no
            // rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)//=1的时候、直接显示 
                {
                    // For page 1, {0} becomes "top n", so the first n rows in ETD DESC order are
                    // returned directly.
                    strSql = String.Format(@"SELECT {0} GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,PODLOAD,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,VIA,ETD,TT,LANE,[20GP0] as D_20GP0,[20RS0] as D_20RS0,[40GP0] as D_40GP0,[40HQ0] as D_40HQ0,[40RH0] as D_40RH0,[40NOR0] as D_40NOR0,[45HQ0] as D_45HQ0,[20GP1] as D_20GP1,[20RS1] as D_20RS1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[40RH1] as D_40RH1,[40NOR1] as D_40NOR1,[45HQ1] as D_45HQ1,OWS,convert(char(10),EFFECTIVEDATE,20) as EFFECTIVEDATE,convert(char(10),VALIDDATE,20) as VALIDDATE,COMMODITY,REMARK,CORPID1=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='FCL' " + this.strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC", "top " + tempShowPage);
                }
                else
                {
                    // Number of rows on earlier pages to skip. For 20 rows per page on page 3 this
                    // is "top 40" and strSql2 is "top 20", so rows 41 to 60 are returned.
                    strSql1 = "top " + (tempShowPage * (tempCurPage - 1));
                    strSql2 = "top " + tempShowPage;
                    // The inner SELECT drops the GIDs of the first n*(p-1) filtered rows, then
                    // takes the next n in ETD DESC order. The outer SELECT picks the list columns
                    // from that derived table, including the company name computed inside it.
                    strSql = String.Format(@"SELECT GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,PODLOAD,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,VIA,ETD,TT,LANE,[20GP0] as D_20GP0,[20RS0] as D_20RS0,[40GP0] as D_40GP0,[40HQ0] as D_40HQ0,[40RH0] as D_40RH0,[40NOR0] as D_40NOR0,[45HQ0] as D_45HQ0,[20GP1] as D_20GP1,[20RS1] as D_20RS1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[40RH1] as D_40RH1,[40NOR1] as D_40NOR1,[45HQ1] as D_45HQ1,OWS,convert(char(10),EFFECTIVEDATE,20) as EFFECTIVEDATE,convert(char(10),VALIDDATE,20) as VALIDDATE,COMMODITY,REMARK,CORPID1 FROM (SELECT {1} *,CORPID1=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier WHERE GID NOT IN (SELECT {0} GID FROM crm_price_carrier where TYPE='FCL' " + this.strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='FCL' " + this.strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ", strSql1,strSql2);

                }
            }
            else
            {
                // "where 1<0" gives the same columns with no rows, so the response is {rows:[]}.
                strSql = @"SELECT GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),CARRIER,PODLOAD,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,VIA,ETD,TT,LANE,[20GP0] as D_20GP0,[20RS0] as D_20RS0,[40GP0] as D_40GP0,[40HQ0] as D_40HQ0,[40RH0] as D_40RH0,[40NOR0] as D_40NOR0,[45HQ0] as D_45HQ0,[20GP1] as D_20GP1,[20RS1] as D_20RS1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[40RH1] as D_40RH1,[40NOR1] as D_40NOR1,[45HQ1] as D_45HQ1,OWS,convert(char(10),EFFECTIVEDATE,20) as EFFECTIVEDATE,convert(char(10),VALIDDATE,20) as VALIDDATE,COMMODITY,REMARK,CORPID1=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where 1<0 ";

            }


            // Columns are reordered and trimmed to the user's saved layout, and column 0, GID,
            // always stays first.
            DataTable DT = GetSqlDataIndex(LogDA.GetExcuteSql(strSql).Tables[0]);
           
            // The keys rows, id and data are unquoted, so the output is a JavaScript object
            // literal rather than strict JSON.
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                // The row id is the GID text from column 0, written without escaping.
                sb.Append("{id:\"" + DT.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                // A constant "0" cell comes first, so result column k lands in data cell k of the
                // row.
                sb.Append("\"0\",");
                //循环取值
                for (int j = 1; j < DT.Columns.Count; j++)
                {
                    //替换掉回车换行
                    string strValue = DT.Rows[i][j].ToString();
                    // "\r\n" is replaced before "\n"; in the other order "\r\n" would leave a
                    // stray "\r" in front of the spaces.
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    // Escaping runs after the newline replacement, so quotes and backslashes in
                    // the data do not break the string literals.
                    strValue = HttpUtility.JavaScriptStringEncode(strValue);

                    // Only the last value of a row omits the trailing comma.
                    if (j == DT.Columns.Count - 1)
                    {
                        sb.Append("\"" + strValue + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + strValue + "\",");
                    }
                }

                // Only the last row object omits the separating comma.
                if (i == DT.Rows.Count - 1)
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
        /// json拼接_业务出口管理列表数据源
        /// /// </summary>
        /// <returns>指定日志列表信息字符串</returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            EntityDA.LogDA LogDA = new EntityDA.LogDA();
            StringBuilder sb = new StringBuilder();
            StringBuilder userdata = new StringBuilder();
            StringBuilder data = new StringBuilder();

            //临时变量
            string strSql = String.Format("SELECT COUNT(*) FROM crm_price_carrier where TYPE='FCL' " + this.strRange + ViewState["hid_sel"].ToString().Trim());
            DataTable DT = LogDA.GetExcuteSql(strSql).Tables[0];

            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                sb.Append("{id:\"" + DT.Rows[i][0].ToString() + "\",");
                userdata.Append("userdata:{");
                data.Append("data:[");
                //循环取值
                for (int j = 1; j < DT.Columns.Count; j++)
                {
                    if (j == DT.Columns.Count - 1)
                    {
                        userdata.Append("\"" + DT.Columns[j].ColumnName + "\":\"" + DT.Rows[i][j].ToString() + "\"");
                        data.Append("\"" + DT.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userdata.Append("\"" + DT.Columns[j].ColumnName + "\":\"" + DT.Rows[i][j].ToString() + "\",");
                        data.Append("\"" + DT.Rows[i][j].ToString() + "\",");
                    }
                }
                userdata.Append("}");
                data.Append("]");
                sb.Append(userdata.ToString() + ",");
                sb.Append(data);

                if (i == DT.Rows.Count - 1)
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
        /// dhtmlxGrid数据索引重排
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Reorders the query result to the saved layout. GID stays first, then come the
            // columns whose Name appears in the layout, in Index order. Result columns not named
            // in the layout are dropped, and layout names missing from the result are skipped.
            EntityDA.UserSettingDA userSettingDA = new EntityDA.UserSettingDA();
            Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity gridEntity = null;
            //临时变量
            StringBuilder sb = new StringBuilder();
            DataTable tableResult = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int iCount = 0;
                    StringBuilder sbColumns = new StringBuilder();
                    // The key column is copied first and one row is created for each source row,
                    // so the later column copies can fill cells by row position j.
                    tableResult.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow dr = tableResult.NewRow();
                        // The key is stored as text, and the column's DataType converts it back.
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();//去主键
                        tableResult.Rows.Add(dr);
                    }

                    while (gridEntity.Columns.Count > iCount)
                    {
                        foreach (Models.GridColumnEntity gridColumn in gridEntity.Columns)
                        {
                            // As in GetUserSettingJson, indices are tried from 0 upward, and only
                            // the first layout column carrying each index is used.
                            if (gridColumn.Index == iCount)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)//去主键
                                {
                                    // Matches the layout Name against result column names exactly,
                                    // starting after the key column.
                                    if (tempTable.Columns[i].ColumnName.Equals(gridColumn.Name))
                                    {
                                        tableResult.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            //判断时间是否为空
                                            if (
                                                tempTable.Columns[i].DataType.ToString().Trim().Equals("System.DateTime")
                                                && tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                //不作任何处理
                                            }
                                            else
                                            {
                                                // Values are copied as text, and the DataTable
                                                // converts them to the column's DataType.
                                                tableResult.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                            }
                                            
                                        }
                                        // Stops after the first result column with this name, so
                                        // each layout entry adds at most one column.
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        iCount += 1;
                    }
                }
                else
                {
                    // Without a usable setting record, the query result is returned with its
                    // original column order.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return tableResult;
        }

        /// <summary>
        /// 获取用户XML数据信息
        /// </summary>        
        /// <returns>XML数据字符串</returns>
        private XmlDocument GetUserSettingXml(Models.GridEntity gridEntity)
        {
            // Writes gid, userid, create-time, columns, group-by and page in the fixed order
            // GetSettingXml reads by position. Adding or reordering elements here requires the
            // same change there.
            XmlDocument xmlDoc = new XmlDocument();

            // <user-settings>标记
            XmlElement xmlElement_UserSettings = xmlDoc.CreateElement("user-settings");

            // <gid>标记            
            XmlElement xmlElement_GID = xmlDoc.CreateElement("gid");
            xmlElement_GID.InnerText = gridEntity.GID;
            xmlElement_UserSettings.AppendChild(xmlElement_GID);

            // <userid>标记            
            XmlElement xmlElement_UserID = xmlDoc.CreateElement("userid");
            xmlElement_UserID.InnerText = gridEntity.UserID;
            xmlElement_UserSettings.AppendChild(xmlElement_UserID);

            // <create-time>标记            
            XmlElement xmlElement_CreateTime = xmlDoc.CreateElement("create-time");
            // Written with the current culture's format, which GetSettingXml's DateTime.Parse
            // reads back.
            xmlElement_CreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlElement_UserSettings.AppendChild(xmlElement_CreateTime);

            //<columns>标记            
            XmlElement xmlElement_Columns = xmlDoc.CreateElement("columns");
            foreach (Models.GridColumnEntity ge in gridEntity.Columns)
            {
                XmlElement xmlElement_Column = xmlDoc.CreateElement("column");

                XmlElement xmlElement_ColumnName = xmlDoc.CreateElement("name");
                xmlElement_ColumnName.InnerText = ge.Name;
                xmlElement_Column.AppendChild(xmlElement_ColumnName);

                XmlElement xmlElement_ColumnDescription = xmlDoc.CreateElement("description");
                xmlElement_ColumnDescription.InnerText = ge.Description;
                xmlElement_Column.AppendChild(xmlElement_ColumnDescription);

                XmlElement xmlElement_ColumnIndex = xmlDoc.CreateElement("index");
                xmlElement_ColumnIndex.InnerText = ge.Index.ToString();
                xmlElement_Column.AppendChild(xmlElement_ColumnIndex);

                XmlElement xmlElement_ColumnWidth = xmlDoc.CreateElement("width");
                xmlElement_ColumnWidth.InnerText = ge.Width.ToString();
                xmlElement_Column.AppendChild(xmlElement_ColumnWidth);

                // Every column is written with a visible element, so a record saved here always
                // has five children per column.
                XmlElement xmlElement_VisibleState = xmlDoc.CreateElement("visible");
                xmlElement_VisibleState.InnerText = ge.VisibleState.ToString();
                xmlElement_Column.AppendChild(xmlElement_VisibleState);

                xmlElement_Columns.AppendChild(xmlElement_Column);
            }
            xmlElement_UserSettings.AppendChild(xmlElement_Columns);

            //<group-by>标记            
            XmlElement xmlElement_GroupBy = xmlDoc.CreateElement("group-by");
            xmlElement_GroupBy.InnerText = gridEntity.GroupBy;
            xmlElement_UserSettings.AppendChild(xmlElement_GroupBy);

            //<page>标记            
            XmlElement xmlElement_Page = xmlDoc.CreateElement("page");

            XmlElement xmlElement_PageDefault = xmlDoc.CreateElement("page-default");
            // Both page values are written back unchanged; only the column data is changed by a
            // rename.
            xmlElement_PageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlElement_Page.AppendChild(xmlElement_PageDefault);

            XmlElement xmlElement_PagePre = xmlDoc.CreateElement("page-pre");
            xmlElement_PagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlElement_Page.AppendChild(xmlElement_PagePre);

            xmlElement_UserSettings.AppendChild(xmlElement_Page);


            // <user-settings>标记
            xmlDoc.AppendChild(xmlElement_UserSettings);

            return xmlDoc;
        }
        #endregion
    }
}

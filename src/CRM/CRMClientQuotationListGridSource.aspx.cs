/*
 * Answers the client quotation grid's background requests and writes each answer straight to the
 * response as XML, JSON-like text or a bare number. Page_Load reads the session and query string
 * first. It builds two SQL fragments that every list query appends after "WHERE 1=1": the search
 * filter in ViewState["hid_sel"] and the visibility filter in strRange. It then dispatches on the
 * "handle" parameter. Column order and headers come from a per-user grid setting stored as XML:
 * GetSettingXml parses it, GetUserSettingXml writes it back, and GetSqlDataIndex reorders query
 * columns to match it. Detail-row requests (type > 0) go through GetCells and the small cell
 * builders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data.OleDb;
using System.Runtime.InteropServices; 
using System.Text.RegularExpressions;

namespace CalbeRo.CRM
{
    /// <summary>
    /// Every field is filled by Page_Load from the session and query string, so each handler method
    /// depends on Page_Load having run first in the same request; nothing carries over between
    /// requests except the session.
    /// </summary>
    public class CRMClientQuotationListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the "handle" query value that selects the operation in Page_Load. It starts empty
        /// and only ever receives a trimmed string.
        /// </summary>
        string strHandle = "";
        /// <summary>
        /// Passed as the type key to GetUserSettingByUserIDType, so it decides which stored grid
        /// setting is read, reordered against and renamed by this page.
        /// </summary>
        string strType = "46";//46--CRM交换列表 1--员工
        /// <summary>
        /// Parsed from the "type" query value. A positive value makes Page_Load also call GetCells,
        /// where 1 selects the first fee-detail query and any other positive value selects the
        /// second one.
        /// </summary>
        private int iType;

        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Parent quotation key from "linkgid". GetCells uses it to find existing detail rows; when
        /// it is empty, the detail queries return no rows.
        /// </summary>
        private string strlinkgid = "";//报价GID
        /// <summary>
        /// Detail row key from "feegid", handed unchanged to the detail delete in Getdelete.
        /// </summary>
        private string strfeegid = "";//费用明细GID

        /// <summary>
        /// One-based page number from "cur_page". It keeps its default of 0 when absent, which
        /// sends GetLogContent to its no-rows query.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from "show_page". Together with iCurrentPage it drives the TOP arithmetic
        /// in GetLogContent.
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// Set only by the "rename" handle, after unescaping, and passed to UpdateColumnHeader.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;

        /// <summary>
        /// Comma-separated quotation GIDs from "gids". getisdel rewrites this value in place into a
        /// quoted SQL IN list.
        /// </summary>
        public string strgids = "";

        public string strCLIENTGID = "";

        /// <summary>
        /// Client short name from "clientname". getcontactname matches it exactly against
        /// crm_info_client.SHORTNAME.
        /// </summary>
        public string strclientname = "";

        /// <summary>
        /// Visibility SQL fragment built from the user's visible-range code. List and count queries
        /// append it after their other conditions.
        /// </summary>
        public  string strRange = string.Empty; 

        public string strSearch = "";

        /// <summary>
        /// Supplies both the visible-range code and the GID lists that strRange is built from.
        /// </summary>
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA(); 

        #region 页面初始化
        /// <summary>
        /// The steps run in a fixed order: session values, then query values, then the hid_sel and
        /// strRange fragments, then dispatch. The dispatch must come last because GetPageInfo and
        /// GetLogContent read both fragments.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session key leaves its field null. strUserID is trimmed for the range
            // lookup further down, so this page needs a session that carries USERID.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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

            // A handle value consisting only of spaces trims to "" and falls through every branch
            // of the dispatch without writing anything.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim();
            }
            if (Request.QueryString["linkgid"] != null)
            {
                strlinkgid = Request.QueryString["linkgid"].ToString().Trim();
            }
            if (Request.QueryString["type"] != null)
            {
                // int.Parse throws FormatException on a non-numeric "type", so the whole request
                // fails rather than defaulting.
                iType = int.Parse(Request.QueryString["type"].ToString().Trim());
            }
            if (Request.QueryString["feegid"] != null)
            {
                strfeegid = Request.QueryString["feegid"].ToString();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Same int.Parse rule as "type": a non-numeric cur_page or show_page aborts the
                // request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }

            if (Request.QueryString["clientname"] != null && Request.QueryString["clientname"].ToString().Trim() != "")
            {
                strclientname = Request.QueryString["clientname"].ToString().Trim();
            }

            // Reset on every request so earlier conditions never pile up. Each condition added
            // below starts with " and ", which lets it follow "WHERE 1=1" directly.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
            {
                strCLIENTGID = Request.QueryString["clientgid"].ToString().Trim();
                // Single quotes are doubled so the value stays inside its SQL string literal; for
                // example O'Neil is written as 'O''Neil'.
                ViewState["hid_sel"] = " and CLIENTGID='" + strCLIENTGID.Replace("'", "''") + "'";
            }

            // Used with Regex.Unescape to turn escape sequences sent by the browser into
            // characters. The GetBytes/GetString round trip through UTF-16 returns the same text.
            System.Text.UnicodeEncoding encoder = new System.Text.UnicodeEncoding(); 
            
            if (Request.QueryString["tbname"] != null && Request.QueryString["tbname"].ToString().Trim() != "")
            {
                // This local hides the public strSearch field, so the field is never set by this
                // branch.
                string strSearch = Request.QueryString["tbname"].ToString().Trim();
                string requestvalue = encoder.GetString(encoder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(strSearch)));
                requestvalue = requestvalue.Replace("'", "''");
                // Searches both fields with a substring match; the value abc produces " and
                // (SHORTNAME like '%abc%' or DESCRIPTION like '%abc%')".
                ViewState["hid_sel"] += " and (SHORTNAME like '%" + requestvalue + "%' or DESCRIPTION like '%" + requestvalue + "%')";                
            }

            if (Request.QueryString["sale"] != null && Request.QueryString["sale"].ToString().Trim() != "")
            {
                // Unlike tbname, the sale filter is an exact equality match, not a LIKE.
                string strSale = Request.QueryString["sale"].ToString().Trim();
                string requestvalue = encoder.GetString(encoder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(strSale)));
                requestvalue = requestvalue.Replace("'", "''");
                ViewState["hid_sel"] += " and sale='" + requestvalue + "'";
            }

            if (Request.QueryString["tbtime"] != null && Request.QueryString["tbtime"].ToString().Trim() != "")
            {
                string strSearch = Request.QueryString["tbtime"].ToString().Trim();
                string requestvalue = encoder.GetString(encoder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(strSearch)));
                requestvalue = requestvalue.Replace("'", "''");
                // Style 20 formats QUOTATIONDATE as yyyy-mm-dd hh:mi:ss, and char(10) keeps only
                // yyyy-mm-dd. The comparison is therefore a string comparison that only orders
                // correctly when tbtime is sent in that same zero-padded form.
                ViewState["hid_sel"] += " and convert(char(10),QUOTATIONDATE,20)>='" + requestvalue + "'";
            }

            if (Request.QueryString["tbtime1"] != null && Request.QueryString["tbtime1"].ToString().Trim() != "")
            {
                string strSearch = Request.QueryString["tbtime1"].ToString().Trim();
                string requestvalue = encoder.GetString(encoder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(strSearch)));
                requestvalue = requestvalue.Replace("'", "''");
                // The upper bound is inclusive for the whole day because both sides are cut to the
                // date part before comparing.
                ViewState["hid_sel"] += " and convert(char(10),QUOTATIONDATE,20)<='" + requestvalue + "'";
            }

            // Reads the user's visible-range code for this list. The branches below map each known
            // code onto an SQL fragment that replaces the code itself.
            strRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modCRMClientQuotationList");

            // Code "0" removes any restriction, so every quotation that matches hid_sel is
            // visible.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // Code "1" limits rows to the GID list that RangeDA builds for the user. That list
                // is pasted into IN(...) as-is, so it must already be a valid quoted list.
                strRange = " and GID in(" + RangeDA.GetCRMClientQuotationListCompany(this.strUserID.Trim()) + ")";//公司
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and GID in(" + RangeDA.GetCRMClientQuotationListPerson(this.strUserID.Trim()) + ")";//个人
            }
            else if (strRange.Trim().Equals("4"))
            {
                // "1<0" is always false, so code "4" shows no rows at all.
                strRange = " and 1<0";//私有
            }
            else
            {
                // Any unrecognised code gets the same always-false condition as code "4".
                strRange = " and 1<0";//默认私有
            }

            string strFlag = "";

            if (strHandle != null)
            {
                // For type > 0 with any non-empty handle, the GetCells output is written first.
                // The checks below still run, so a handle such as "add" that matches none of them
                // produces only this XML.
                if (iType > 0 && !strHandle.Equals(""))
                {
                    string strXmlCotent = "";
                    strXmlCotent = GetCells(iType, strHandle);
                    Response.ContentType = "text/xml";
                    // Ampersands coming from the data are escaped so the written text stays
                    // parseable XML.
                    strXmlCotent = strXmlCotent.Replace("&", "&amp;");
                    Response.Write(strXmlCotent);
                }
                // getctn returns the container list as JSON-like text built by the parameterless
                // GetUnitCells.
                if (strHandle.Equals("getctn"))
                {
                    Response.Write(GetUnitCells());
                }
                else if (strHandle.Equals("delete"))
                {
                    // Writes the count returned by the detail delete, so the client can tell a
                    // deleted row from none.
                    Response.Write(Getdelete());
                }
                else
                {
                    if (strHandle.Equals("list"))
                    {
                        if (iCurrentPage <= 0 && iShowPage < 0)
                        {
                            strFlag = "-2";
                        }
                    }
                    // The handle tests compare lower-cased values, so "Setting" and "SETTING" are
                    // handled the same as "setting".
                    if (strHandle.Trim().ToLower().Equals("setting"))
                    {
                        Response.Write(GetUserSettingJson());
                    }
                    if (strHandle.Trim().ToLower().Equals("page"))
                    {
                        // Writes the total number of matching rows, so the client can work out the
                        // page count.
                        Response.Write(GetPageInfo().ToString());
                    }
                    if (strHandle.Trim().ToLower().Equals("list"))
                    {
                        // Writes one page of rows, filtered by the same fragments that GetPageInfo
                        // counts.
                        Response.Write(GetLogContent(this.iShowPage, this.iCurrentPage));
                    }
                    if (strHandle.Trim().ToLower().Equals("rename"))
                    {
                        // Both headers are required; if either is missing the response is "-1" and
                        // nothing is updated.
                        if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                        {
                            strOldHeader = encoder.GetString(encoder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                            strNewHeader = encoder.GetString(encoder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                            Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                        }
                        else
                        {
                            Response.Write("-1");
                        }

                    }
                    // From here on the handles are mutually exclusive. getshortname and
                    // getcontactname write their own response and set its content type.
                    if (strHandle.Trim().ToLower().Equals("isdel"))
                    {
                        Response.Write(getisdel());
                    }
                    else if (strHandle.Trim().ToLower().Equals("getshortname"))
                    {
                        getshortname();
                    }
                    else if (strHandle.Trim().ToLower().Equals("feeusd"))
                    {
                        Response.Write(GetFeeNameUSD());
                    }
                    else if (strHandle.Trim().ToLower().Equals("feermb"))
                    {
                        Response.Write(GetFeeNameRMB());
                    }
                    else if (strHandle.Trim().ToLower().Equals("getcontactname"))
                    {
                        getcontactname();
                    }
                    else
                    {

                    }

                }
            }
            else
            {
                strFlag = "-1";
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }
        #endregion

        #region  获取联系人
        /// <summary>
        /// Lists the contact names of one client as XML option elements for a dropdown. The client
        /// is found by an exact SHORTNAME match.
        /// </summary>
        protected void getcontactname()
        {
            CalbeRo.EntityDA.T_ALL_DA allda = new CalbeRo.EntityDA.T_ALL_DA();
            StringBuilder strXml = new StringBuilder();

            strXml.Append("<?xml version=\"1.0\" ?>");
            strXml.AppendFormat("<complete{0}>", "");
            // The inner select is used with "=", so it must return at most one GID. If several
            // clients share the short name, SQL Server raises an error; if none match, no contacts
            // are returned.
            string sql = "select SHOWNAME from [info_client_contact] where LINKID=(select gid from crm_info_client where SHORTNAME='" + strclientname.Replace("'", "''") + "') order by SHOWNAME";

            DataSet ds = allda.GetAllSQL(sql);
            // A null DataSet skips the loop, and only the trailing blank option is sent.
            if (ds != null)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // Blank names are skipped, so every option has visible text.
                    if (dr["SHOWNAME"].ToString().Trim() != "")
                    {

                        strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["SHOWNAME"].ToString().Trim(), dr["SHOWNAME"].ToString().Trim());
                    }
                }

            }

            // A blank option is always appended last, so the list has at least one entry even when
            // no contacts are found.
            strXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");

            strXml.Append("</complete>");

            // Only ampersands are escaped; a "<" in a name would still make LoadXml fail.
            string outxml = strXml.ToString().Replace("&", "&amp;"); ;
            XmlDocument xmldoc = new XmlDocument();
            // A load failure is swallowed. The document then stays empty, OuterXml is an empty
            // string, and the client receives an empty text/xml body.
            try
            {
                xmldoc.LoadXml(outxml);
            }
            catch (Exception)
            {
            }

            Response.ContentType = "text/xml";
            Response.Write(xmldoc.OuterXml.ToString());

            return;
        }

        #endregion

        /// <summary>
        /// 获取费用代码
        /// </summary>
        public string GetFeeNameUSD()
        {

            // Emits {feecode:[{id:"GID","code":"FullName","name":"Name"},...]} with the id key
            // left unquoted. The client must therefore accept this loose JSON-like form. Values
            // are inserted without escaping.
            FeeCodeDA dl = new FeeCodeDA();
            DataTable dt = new DataTable();
            // ISNULL on each part keeps FullName from becoming NULL when only FEECODE or only Name
            // is missing; the parts are joined by four spaces.
            string strSQL = " SELECT GID,ISNULL(FEECODE,'')+'    '+ISNULL(Name,'') AS FullName,Name FROM code_fee where ISSEA=1 and DEFAULTCURR='RMB' ORDER BY FEECODE ASC ";
            dt = dl.GetExcuteSql(strSQL).Tables[0];
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("{");
            strXmlContent.Append("feecode:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                // Only the first element is written without a leading comma, so an empty table
                // gives {feecode:[]} and never a stray comma.
                if (i == 0)
                {
                    strXmlContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    strXmlContent.Append(",{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                strXmlContent.Append("\"code\":\"" + dt.Rows[i][1].ToString() + "\",");
                strXmlContent.Append("\"name\":\"" + dt.Rows[i][2].ToString() + "\"}");

            }

            strXmlContent.Append("]");
            strXmlContent.Append("}");

            return strXmlContent.ToString();
        }

        /// <summary>
        /// 获取费用名称
        /// </summary>
        public string GetFeeNameRMB()
        {

            // Runs the same query and writes the same output shape as GetFeeNameUSD. The feermb
            // handle is answered from this method.
            FeeCodeDA dl = new FeeCodeDA();
            DataTable dt = new DataTable();
            string strSQL = " SELECT GID,ISNULL(FEECODE,'')+'    '+ISNULL(Name,'') AS FullName,Name FROM code_fee where ISSEA=1 and DEFAULTCURR='RMB' ORDER BY FEECODE ASC ";
            dt = dl.GetExcuteSql(strSQL).Tables[0];
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("{");
            strXmlContent.Append("feecode:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                if (i == 0)
                {
                    strXmlContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    strXmlContent.Append(",{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                strXmlContent.Append("\"code\":\"" + dt.Rows[i][1].ToString() + "\",");
                strXmlContent.Append("\"name\":\"" + dt.Rows[i][2].ToString() + "\"}");

            }

            strXmlContent.Append("]");
            strXmlContent.Append("}");

            return strXmlContent.ToString();
        }

        #region 页面简短信息
        /// <summary>
        /// Lists all clients as XML option elements for a dropdown. Each option's value is CODENAME
        /// and its text is "CODENAME | SHORTNAME", ordered by SHORTNAME.
        /// </summary>
        protected void getshortname()
        {

            StringBuilder strXml = new StringBuilder();

            strXml.Append("<?xml version=\"1.0\" ?>");
            strXml.AppendFormat("<complete{0}>", "");
            string sql = "select CODENAME,SHORTNAME from [crm_info_client] order by SHORTNAME";
            CalbeRo.EntityDA.T_ALL_DA allda = new CalbeRo.EntityDA.T_ALL_DA();
            DataSet ds = allda.GetAllSQL(sql);
            if (ds != null)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // A row is kept if either name is non-empty, so an option can have an empty
                    // value while its text still shows the short name.
                    if (dr["CODENAME"].ToString().Trim() != "" || dr["SHORTNAME"].ToString().Trim() != "")
                    {
                        string descthis = dr["CODENAME"].ToString().Trim() + " | " + dr["SHORTNAME"].ToString().Trim();

                        strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["CODENAME"].ToString().Trim(), descthis);
                    }
                }
            }

            strXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            strXml.Append("</complete>");

            // The same ampersand escaping and swallowed LoadXml failure as in getcontactname apply
            // here.
            string outxml = strXml.ToString().Replace("&", "&amp;"); ;
            XmlDocument xmldoc = new XmlDocument();
            try
            {
                xmldoc.LoadXml(outxml);
            }
            catch (Exception)
            {
            }

            Response.ContentType = "text/xml";
            Response.Write(xmldoc.OuterXml.ToString());
            return;
        }

        #endregion

        #region  删除报价
        /// <summary>
        /// Deletes the quotations listed in strgids through CRMClientQuotationDA.Deletes. It
        /// returns "" on success or when no GIDs were given, and a failure message when no rows
        /// were deleted.
        /// </summary>
        protected string getisdel()
        {
            CalbeRo.EntityDA.T_ALL_DA allda = new CalbeRo.EntityDA.T_ALL_DA();
            if (strgids.Trim() != "")
            {

                // Quotes are doubled before the list is split. For example, a,b becomes 'a','b'; a
                // single GID x becomes 'x'.
                strgids = strgids.Replace("'", "''");
                strgids = strgids.Replace(",", "','");
                strgids = "'" + strgids + "'";

                CalbeRo.EntityDA.CRMClientQuotationDA dpda = new CalbeRo.EntityDA.CRMClientQuotationDA();
                int result = dpda.Deletes(strgids.Trim());
                if (result > 0)
                {
                }
                else
                {
                    return "删除失败！";
                }
            }
            return "";
        }
        #endregion

        #region 更新列头名称
        /// <summary>
        /// 更新列头名称
        /// </summary>
        /// <param name="tempOldHeader">原列头</param>
        /// <param name="tempNewHeader">新列头</param>
        /// <returns></returns>
        int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iFlag = 0;
            UserSettingDA usDA = new UserSettingDA();
            UserSettingEntity usModel = usDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridModel = null;
            if (usModel != null)
            {
                if (usModel.GID != null)
                {
                    gridModel = GetSettingXml(usModel.Xml);
                    foreach (GridColumnEntity gridColModel in gridModel.Columns)
                    {
                        if (gridColModel.Description.Equals(tempOldHeader))
                        {
                            gridColModel.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The setting is rebuilt through GetUserSettingXml, so the stored XML keeps
                    // the positional layout that GetSettingXml expects to read.
                    usModel.Xml = GetUserSettingXml(gridModel).OuterXml;
                    iFlag = usDA.UpdateUserSetting(usModel);
                }
                else
                {
                    iFlag = -3;
                }
            }
            else
            {
                iFlag = -3;
            }
            return iFlag;
        }
        #endregion

        #region 获取用户显示项设置
        /// <summary>
        /// 获取用户显示项设置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA usDA = new UserSettingDA();
            UserSettingEntity usModel = usDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridModel = null;
            StringBuilder sbJosn = new StringBuilder();
            if (usModel != null)
            {
                if (usModel.GID != null)
                {
                    gridModel = GetSettingXml(usModel.Xml);
                    sbJosn.Append("{");
                    sbJosn.Append("\"show\":" + gridModel.PagePreCount + ",");
                    sbJosn.Append("\"columns\":");
                    int j = 0;
                    StringBuilder sbColumnt = new StringBuilder();
                    // For each j from 0 to Count-1, the first column with Index j is emitted.
                    // Columns whose Index repeats or lies outside that range are left out. For
                    // example, with three columns indexed 0, 2 and 3, only the columns for 0 and 2
                    // are written.
                    while (gridModel.Columns.Count > j)
                    {
                        foreach (GridColumnEntity gridColumnModel in gridModel.Columns)
                        {

                            if (gridColumnModel.Index == j)
                            {
                                StringBuilder sbTemp = new StringBuilder();

                                sbTemp.Append("{\"name\":\"" + gridColumnModel.Name + "\",");
                                sbTemp.Append("\"description\":\"" + gridColumnModel.Description + "\",");
                                sbTemp.Append("\"index\":" + gridColumnModel.Index.ToString() + ",");
                                sbTemp.Append("\"width\":" + gridColumnModel.Width.ToString() + ",");
                                // VisibleState is written as a bare number, while name and
                                // description are written as quoted strings without escaping.
                                sbTemp.Append("\"visible\":" + gridColumnModel.VisibleState.ToString());
                                sbColumnt.Append(sbTemp.ToString() + "},");
                                break;
                            }
                        }
                        j++;
                    }
                    string strColumnt = sbColumnt.ToString().Trim();
                    // Removes the comma left after the last column; with no columns the array
                    // becomes "[]".
                    if (strColumnt.EndsWith(","))
                    {
                        strColumnt = strColumnt.Substring(0, strColumnt.Length - 1);
                    }
                    strColumnt = "[" + strColumnt + "]";
                    sbJosn.Append(strColumnt);
                    sbJosn.Append("}");
                }
                else
                {
                    sbJosn.Append("-3");
                }
            }
            else
            {
                sbJosn.Append("-3");
            }
            return sbJosn.ToString();
        }
        #endregion

        #region 将XML转化为GridEntity
        /// <summary>
        /// 将XML转化为GridEntity
        /// </summary>
        /// <param name="strXml">XML</param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridModel = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // ChildNodes[0] has to be the root element. An XML declaration or a comment placed
                // before it would shift every index, and that is why GetUserSettingXml writes the
                // root as the document's first node.
                gridModel.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridModel.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture. The value therefore has to be in a form
                // that this culture reads, such as the text that GetUserSettingXml writes with
                // ToString.
                gridModel.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> iListColumns = new List<GridColumnEntity>();
                int iColumnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumnCount; i++)
                {
                    GridColumnEntity columnModel = new GridColumnEntity();
                    columnModel.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnModel.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnModel.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnModel.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnModel.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    iListColumns.Add(columnModel);
                }

                gridModel.Columns = iListColumns;
                gridModel.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridModel.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridModel.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception expt)
            {
                throw expt;
            }
            return gridModel;
        }
        #endregion

        #region 获取页面信息
        /// <summary>
        /// Counts matching quotations with the same strRange and hid_sel fragments that
        /// GetLogContent uses, so the page count matches the rows it returns.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA myLogDA = new LogDA();
            StringBuilder strXmlContent = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM crm_quotation WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + "");

            int iTotalRow = myLogDA.GetPageTotal(strSql);
            return iTotalRow;
        }
        #endregion

        #region 编辑报价
        /// <summary>
        /// Returns one page as {rows:[{id:"GID",data:["0",...]},...]}, newest QUOTATIONDATE first.
        /// Pages are built with TOP and a NOT IN exclusion, and both parts repeat the same filters.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA myLogDA = new LogDA();
            StringBuilder strXmlContent = new StringBuilder();

            string strSql = "";
            string strShow = "";
            string strTemp = "";

            // Both values must be positive. Otherwise the query below uses "1>1" and returns an
            // empty rows array.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} GID,SHORTNAME,CONTACTNAME,SALE,convert(char(10),QUOTATIONDATE,20) QUOTATIONDATE,PORTLOAD,PORTDISCHARGE,LANE,CARRIER,convert(char(10),ETD,20) ETD,ENTREPORT,TT,GOODSNAME,REMARK " +
                                            "FROM crm_quotation WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY QUOTATIONDATE DESC", "top " + tempShowPage + "");

                }
                else
                {
                    // Skips the earlier pages. With 20 rows per page on page 3, the inner TOP 40
                    // GIDs are excluded, and the outer TOP 20 then gives rows 41 to 60.
                    strTemp = "top " + (tempShowPage * (tempCurPage - 1));
                    strShow = "top " + tempShowPage;
                    strSql = string.Format("SELECT GID,SHORTNAME,CONTACTNAME,SALE,convert(char(10),QUOTATIONDATE,20) QUOTATIONDATE,PORTLOAD,PORTDISCHARGE,LANE,CARRIER,convert(char(10),ETD,20) ETD,ENTREPORT,TT,GOODSNAME,REMARK " +
                                            "FROM (SELECT {1} * FROM crm_quotation WHERE GID NOT IN (SELECT {0} GID FROM crm_quotation where 1=1  " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY QUOTATIONDATE desc) " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY QUOTATIONDATE desc) AS A", strTemp, strShow);

                }
            }
            else
            {
                strSql = " SELECT GID,SHORTNAME,CONTACTNAME,SALE,convert(char(10),QUOTATIONDATE,20) QUOTATIONDATE,PORTLOAD,PORTDISCHARGE,LANE,CARRIER,convert(char(10),ETD,20) ETD,ENTREPORT,TT,GOODSNAME,REMARK "
                        + "FROM crm_quotation WHERE 1>1 " + ViewState["hid_sel"].ToString().Trim()+strRange+" ORDER BY QUOTATIONDATE desc";
            }
            
            // The query's columns are reordered into the user's saved order. GID stays at position
            // 0, so the later positions depend on the setting, not on the select list.
            DataTable dtTemp = GetSqlDataIndex(myLogDA.GetExcuteSql(strSql).Tables[0]);
            strXmlContent.Append("{");
            strXmlContent.Append("rows:[");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                strXmlContent.Append("{id:\"" + JsonEscape(dtTemp.Rows[i][0].ToString()) + "\",");

                strXmlContent.Append("data:[");

                // Every row's data array starts with a constant "0" and then the row's columns
                // from position 1 onward.
                strXmlContent.Append("\"0\",");
                for (int j = 1; j < dtTemp.Columns.Count; j++)
                {
                    // Positions 6 and 9 of the reordered table, whatever columns the setting puts
                    // there, have CRLF pairs replaced by two spaces before escaping.
                    if (j == 6 || j == 9)//PORTLOAD,LANE
                    {//去掉换行符
                        string strData = dtTemp.Rows[i][j].ToString().Trim().Replace("\r\n", "  ");
                        strXmlContent.Append("\"" + JsonEscape(strData) + "\",");
                    }
                    else if (j == dtTemp.Columns.Count - 1)
                    {
                        strXmlContent.Append("\"" + JsonEscape(dtTemp.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strXmlContent.Append("\"" + JsonEscape(dtTemp.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == dtTemp.Rows.Count - 1)
                {
                    strXmlContent.Append("]}");
                }
                else
                {
                    strXmlContent.Append("]},");
                }
            }

            strXmlContent.Append("]");
            strXmlContent.Append("}");

            return strXmlContent.ToString();
        }

        private static string JsonEscape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n")
                    .Replace("<", "\\u003c").Replace(">", "\\u003e");
        }
        #endregion

        #region 获取日志sql结果重排序列
        /// <summary>
        /// 获取日志列表数据
        /// </summary>
        /// <returns></returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA myLogDA = new LogDA();
            StringBuilder strXmlContent = new StringBuilder();
            StringBuilder strUserdata = new StringBuilder();
            StringBuilder strData = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM crm_quotation WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + "");
            DataTable dtTemp = myLogDA.GetExcuteSql(strSql).Tables[0];
            strXmlContent.Append("{");
            strXmlContent.Append("rows:[");

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                strXmlContent.Append("{id:\"" + dtTemp.Rows[i][0].ToString() + "\",");
                strUserdata.Append("userdata:{");

                strData.Append("data:[");
                for (int j = 1; j < dtTemp.Columns.Count; j++)
                {
                    if (j == dtTemp.Columns.Count - 1)
                    {
                        strUserdata.Append("\"" + dtTemp.Columns[j].ColumnName + "\":\"" + dtTemp.Rows[i][j].ToString() + "\"");
                        strData.Append("\"" + dtTemp.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUserdata.Append("\"" + dtTemp.Columns[j].ColumnName + "\":\"" + dtTemp.Rows[i][j].ToString() + "\",");
                        strData.Append("\"" + dtTemp.Rows[i][j].ToString() + "\",");
                    }
                }
                strUserdata.Append("}");
                strData.Append("]");
                strXmlContent.Append(strUserdata.ToString() + ",");
                strXmlContent.Append(strData);
                if (i == dtTemp.Rows.Count - 1)
                {
                    strXmlContent.Append("}");
                }
                else
                {
                    strXmlContent.Append("},");
                }
            }

            strXmlContent.Append("]");
            strXmlContent.Append("}");
            return strXmlContent.ToString();
        }
        #endregion

        #region 根据最新设计得出字段顺序
        /// <summary>
        /// 根据最新设计得出字段顺序
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA usDA = new UserSettingDA();
            UserSettingEntity usModel = usDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridModel = null;
            StringBuilder sbTemp = new StringBuilder();
            DataTable dtTemp = new DataTable();
            if (usModel != null)
            {
                if (usModel.GID != null)
                {
                    gridModel = GetSettingXml(usModel.Xml);
                    int j = 0;
                    StringBuilder sbColumnt = new StringBuilder();

                    // Only the first column is copied before the ordered loop. Because the inner
                    // search below starts at k = 1, a setting entry that names this first column
                    // never adds it a second time.
                    dtTemp.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int m = 0; m < tempTable.Rows.Count; m++)
                    {
                        DataRow drTemp = dtTemp.NewRow();
                        drTemp[tempTable.Columns[0].ColumnName] = tempTable.Rows[m][tempTable.Columns[0].ColumnName].ToString();
                        dtTemp.Rows.Add(drTemp);
                    }
                    // Same ordering rule as GetUserSettingJson: for each j, the first setting
                    // column with Index j wins. The named columns must be distinct, because
                    // DataTable.Columns.Add throws on a repeated name.
                    while (gridModel.Columns.Count > j)
                    {
                        foreach (GridColumnEntity gridColumnModel in gridModel.Columns)
                        {
                            if (gridColumnModel.Index == j)
                            {
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(gridColumnModel.Name))
                                    {
                                        dtTemp.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int m = 0; m < tempTable.Rows.Count; m++)
                                        {
                                            // Values are copied through ToString into columns of
                                            // the source type, so the DataTable converts them back
                                            // to that type on assignment.
                                            dtTemp.Rows[m][tempTable.Columns[k].ColumnName] = tempTable.Rows[m][tempTable.Columns[k].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        j++;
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

            return dtTemp;
        }
        #endregion

        #region 将GridEntity转化为XML
        /// <summary>
        /// 将GridEntity转化为XML
        /// </summary>
        /// <param name="gridEntity">GridEntity</param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement eleRoot = xmlDoc.CreateElement("user-settings");
            XmlElement eleGID = xmlDoc.CreateElement("GID");
            eleGID.InnerText = gridEntity.GID;
            eleRoot.AppendChild(eleGID);

            XmlElement eleUserID = xmlDoc.CreateElement("userid");
            eleUserID.InnerText = gridEntity.UserID;
            eleRoot.AppendChild(eleUserID);

            XmlElement eleCreateTime = xmlDoc.CreateElement("create-time");
            // ToString uses the current culture; GetSettingXml reads the value back with
            // DateTime.Parse in the same way.
            eleCreateTime.InnerText = gridEntity.CreateTime.ToString();
            eleRoot.AppendChild(eleCreateTime);

            XmlElement eleColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnModel in gridEntity.Columns)
            {
                #region 各项构成
                XmlElement eleNode = xmlDoc.CreateElement("column");

                XmlElement eleName = xmlDoc.CreateElement("name");
                eleName.InnerText = gridColumnModel.Name;
                eleNode.AppendChild(eleName);

                XmlElement eleDescription = xmlDoc.CreateElement("description");
                eleDescription.InnerText = gridColumnModel.Description;
                eleNode.AppendChild(eleDescription);

                XmlElement eleIndex = xmlDoc.CreateElement("index");
                eleIndex.InnerText = gridColumnModel.Index.ToString();
                eleNode.AppendChild(eleIndex);

                XmlElement eleWidth = xmlDoc.CreateElement("width");
                eleWidth.InnerText = gridColumnModel.Width.ToString();
                eleNode.AppendChild(eleWidth);

                XmlElement eleVisible = xmlDoc.CreateElement("visible");
                eleVisible.InnerText = gridColumnModel.VisibleState.ToString();
                eleNode.AppendChild(eleVisible);

                eleColumns.AppendChild(eleNode);
                #endregion
            }
            eleRoot.AppendChild(eleColumns);


            XmlElement eleGroupBy = xmlDoc.CreateElement("group-by");
            eleGroupBy.InnerText = gridEntity.GroupBy;
            eleRoot.AppendChild(eleGroupBy);

            XmlElement eleNodePage = xmlDoc.CreateElement("page");
            XmlElement elePageDefault = xmlDoc.CreateElement("page-default");
            elePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            eleNodePage.AppendChild(elePageDefault);
            XmlElement elePagePre = xmlDoc.CreateElement("page-pre");
            elePagePre.InnerText = gridEntity.PagePreCount.ToString();
            eleNodePage.AppendChild(elePagePre);
            eleRoot.AppendChild(eleNodePage);

            // The root is appended as the document's only node and no declaration is added, so on
            // the next read ChildNodes[0] is this root.
            xmlDoc.AppendChild(eleRoot);
            return xmlDoc;
        }
        #endregion

        #region 删除报价
        /// <summary>
        /// 删除报价
        /// </summary>
        /// <returns></returns>
        private int Getdelete()
        {
            int iFlag = 0;
            CRMClientQuotationDetailDA myQuoteDetailDA = new CRMClientQuotationDetailDA();
            iFlag = myQuoteDetailDA.Delete(strfeegid);

            return iFlag;
        }
        #endregion

        #region 设置单元格内容
        /// <summary>
        /// 设置单元格内容
        /// </summary>
        /// <returns></returns>
        private string GetCells(int Type, string strHandle)
        {
            CRMClientQuotationDetailEntity myBusinessModel = new CRMClientQuotationDetailEntity();
            CRMClientQuotationDetailDA myBusinessDA = new CRMClientQuotationDetailDA();

            // The model starts non-null. With an empty linkgid it stays non-null, which leads to
            // the empty-result query branch rather than to "add" or "-3".
            CRMClientQuotationDetailEntity glableopModel = new CRMClientQuotationDetailEntity();//判断单据是否被引用过一次
            if (!strlinkgid.Equals(""))
            {
                glableopModel = myBusinessDA.GetModelLINKGID(strlinkgid);
            }

            if (glableopModel != null&&!strHandle.Equals("exist"))
            {
                DataTable dt = new DataTable();
                string strSql = "";
                // Type 1 reads detail rows of one fixed FEETYPE together with CARRIER. Other types
                // read a different FEETYPE and select an empty literal in place of CARRIER, so
                // both queries return six columns.
                if (iType == 1)//报价
                {
                    if (!strlinkgid.Equals(""))
                    {
                        strSql = "SELECT GID,FEENAME,CARRIER,UNIT,UNITPRICE,REMARK FROM crm_quotation_detail WHERE LINKGID='" + strlinkgid.Replace("'", "''") + "' and FEETYPE='海运费及附加费'";
                    }
                    else
                    {
                        strSql = "SELECT GID,FEENAME,CARRIER,UNIT,UNITPRICE,REMARK FROM crm_quotation_detail WHERE 1< 0";
                    }

                }                
                else//预算
                {
                    if (!strlinkgid.Equals(""))
                    {
                        strSql = "SELECT GID,FEENAME,'',UNIT,UNITPRICE,REMARK FROM crm_quotation_detail WHERE LINKGID='" + strlinkgid.Replace("'", "''") + "' and FEETYPE='人民币费用'";
                    }
                    else
                    {
                        strSql = "SELECT GID,FEENAME,'',UNIT,UNITPRICE,REMARK FROM crm_quotation_detail WHERE 1< 0";
                    }

                }
                dt = myBusinessDA.GetExcuteSql(strSql).Tables[0];
                StringBuilder sbXML = new StringBuilder();
                sbXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbXML.Append("<rows>");
                for (int i = dt.Rows.Count, j = 0; j < i; j++)
                {
                    int p = dt.Columns.Count;
                    sbXML.Append("<row id=\"" + dt.Rows[j]["GID"].ToString() + "\">");
                    // Each row starts with a constant 0 cell, followed by the cells built from
                    // columns 1 to 5.
                    sbXML.Append("<cell>0</cell>");

                    #region 生成具体单元格
                    for (int n = 1; n < p; n++)
                    {
                        // Column positions map to cells as follows: 1 fee name, 2 carrier (only
                        // for type 1, so other types get one fewer cell), 3 unit, 4 unit price, 5
                        // remark. Price and remark are inserted as plain cell text.
                        switch (n)
                        {
                            case 1:
                                sbXML.Append(GetFeeCodeCells(dt.Rows[j][n].ToString().Trim()));
                                break;
                            case 2:
                                if (iType == 1)
                                {
                                    sbXML.Append(GetCRMClientCells(dt.Rows[j][n].ToString().Trim()));
                                }
                                break;
                            case 3:
                                sbXML.Append(GetUnitCells(dt.Rows[j][n].ToString().Trim()));
                                break;
                            case 4:
                                sbXML.Append("<cell>" + dt.Rows[j][n].ToString() + "</cell>");
                                break;
                            case 5:
                                sbXML.Append("<cell>" + dt.Rows[j][n].ToString() + "</cell>");
                                break;
                        }

                    }
                    #endregion

                    sbXML.Append("</row>");
                }
                sbXML.Append("</rows>");
                return sbXML.ToString();
            }
            else if (glableopModel != null && strHandle.Equals("exist"))
            {
                return "1";
            }
            else if (glableopModel == null && strHandle.Equals("add"))
            {
                // A new row gets a freshly generated GUID as its id. Its cells are an empty fee
                // code, an empty carrier for type 1, an empty unit, a 0.00 price and an empty
                // remark.
                StringBuilder sbXML = new StringBuilder();
                sbXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbXML.Append("<rows>");
                sbXML.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                sbXML.Append(GetFeeCodeCells(""));
                if (iType == 1)
                {
                    sbXML.Append(GetCRMClientCells(""));
                }
                sbXML.Append(GetUnitCells(""));
                sbXML.Append("<cell>0.00</cell>");
                sbXML.Append("<cell></cell>");
                sbXML.Append("</row>");
                sbXML.Append("</rows>");
                return sbXML.ToString();

            }
            else
            {
                return "-3";
            }
        }

        #region 设置客户单元格
        /// <summary>
        /// 设置客户单元格
        /// </summary>
        public string GetCRMClientCells(string strClientValue)
        {

            CRMClientDA dl = new CRMClientDA();
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
            strXmlContent.Append("</cell>");
            return strXmlContent.ToString();
        }
        #endregion

        #region 设置币制单元格
        /// <summary>
        /// 设置币制单元格
        /// </summary>
        public string GetCurrencyCells(string strCurrencyValue)
        {

            CurrencyDA dl = new CurrencyDA();
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("<cell xmlcontent=\"1\">" + strCurrencyValue);
            strXmlContent.Append("</cell>");
            return strXmlContent.ToString();
        }
        #endregion

        #region 设置费用代码单元格
        /// <summary>
        /// 设置费用代码单元格
        /// </summary>
        public string GetFeeCodeCells(string strFeeCodeValue)
        {

            FeeCodeDA dl = new FeeCodeDA();
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("<cell xmlcontent=\"1\">" + strFeeCodeValue);
            strXmlContent.Append("</cell>");
            return strXmlContent.ToString();
        }
        #endregion

        #region 设置单位单元格
        /// <summary>
        /// 设置单位单元格
        /// </summary>
        public string GetUnitCells(string strUnitValue)
        {
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("<cell xmlcontent=\"1\">" + strUnitValue);
            strXmlContent.Append("</cell>");
            return strXmlContent.ToString();
        }
        #endregion

        #region 设置单位Json
        /// <summary>
        /// 设置单位Json
        /// </summary>
        /// <returns></returns>
        private string GetUnitCells()
        {
            IList<CodeCtnSetEntity> iLugCodeCtnSet = new List<CodeCtnSetEntity>();
            CodeCtnSetDA CtnlbDA = new CodeCtnSetDA();
            iLugCodeCtnSet = CtnlbDA.GetAllCodeCtnSet();

            StringBuilder sbJosn = new StringBuilder();
            StringBuilder sbTem1 = new StringBuilder();
            sbJosn.Append("{");
            sbJosn.Append("ctns:[");
            if (iLugCodeCtnSet.Count > 0)
            {
                foreach (CodeCtnSetEntity CtnlbModel in iLugCodeCtnSet)
                {
                    sbTem1.Append("{name:\"" + CtnlbModel.CTN + "\",");
                    // num is written unquoted, so CTNSIZE must render as a number for the client
                    // to read it.
                    sbTem1.Append("num:" + CtnlbModel.CTNSIZE);
                    sbTem1.Append("},");
                }
                if (sbTem1.ToString().EndsWith(","))
                {
                    // Removes the comma after the last entry; for example, two entries end as
                    // ...,{name:"B",num:40}].
                    sbJosn.Append(sbTem1.ToString().Trim().Substring(0, sbTem1.ToString().Trim().Length - 1));
                }
                else
                {
                    sbJosn.Append(sbTem1.ToString());
                }
            }
            else
            {
                sbTem1.Append("{name:\"" + "" + "\",");
                sbTem1.Append("num:" + 0);
                sbTem1.Append("}");
            }
            sbJosn.Append("]");
            sbJosn.Append("}");
            return sbJosn.ToString();
        }
        #endregion

        #region 设置客户区域Json
        /// <summary>
        /// 设置客户区域Json
        /// </summary>
        /// <returns></returns>
        public string GetCRMClientCells()
        {
            CurrencyDA dl = new CurrencyDA();
            DataTable dt;
            string strSQL = "SELECT GID,CODENAME,SHORTNAME FROM info_client where ISCARRIER=1 ORDER BY CODENAME ASC";
            dt = dl.GetExcuteSql(strSQL).Tables[0];
            StringBuilder strXmlContent = new StringBuilder();
            strXmlContent.Append("{");
            strXmlContent.Append("customer:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == 0)
                {
                    // The leading blank entry gives the client list an empty choice ahead of the
                    // real carriers.
                    strXmlContent.Append("{id:\"\",");
                    strXmlContent.Append("\"code\":\"\",");
                    strXmlContent.Append("\"name\":\"\"},");

                    strXmlContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                }
                else
                {
                    strXmlContent.Append(",{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                strXmlContent.Append("\"code\":\"" + dt.Rows[i][1].ToString() + "\",");
                strXmlContent.Append("\"name\":\"" + dt.Rows[i][2].ToString() + "\"}");

            }
            strXmlContent.Append("]");
            strXmlContent.Append("}");
            return strXmlContent.ToString();
        }
        #endregion
        #endregion

    }
}

/*
 * Serves the AJAX requests behind the client-visit grid. Page_Load handles every request: it
 * requires a session user, builds row-visibility SQL fragments from RangeDA, turns query-string
 * filters into a SQL condition kept in ViewState["hid_sel"], and then dispatches on the
 * lower-cased "handle" parameter. The grid reads its column setup as JSON from the per-user grid
 * settings, asks GetPageInfo for a count, then fetches one page of rows through GetLogContent, and
 * GetSqlDataIndex reorders those rows' columns to match the same settings. Settings are stored as
 * XML that GetSettingXml parses by element position and GetUserSettingXml writes in that same
 * order, so renaming a header means parsing, editing and rewriting the XML. Other handles return
 * XML option lists for the client and contact pickers, check whether selected incoming records are
 * referenced by visits, and delete selected visits within the user's visible range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data;

namespace CalbeRo.CRM
{
    public partial class CRMClientVisitListGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Setting type passed with the user ID to every UserSettingDA lookup and update, so this
        /// grid reads and writes its own settings record.
        /// </summary>
        private string strType = "46";
        public string strgids = "";
        public string strCLIENTGID = "";
        public string strclientname = "";
        /// <summary>
        /// Requested page number from cur_page; it stays 0 when absent, and then GetLogContent
        /// returns no rows.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; like the page number, it must be above 0 for GetLogContent
        /// to return rows.
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// Trimmed, lower-cased handle parameter that chooses the response; when it is null nothing
        /// is written.
        /// </summary>
        private string strHandle;

        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// SQL fragment appended to visit queries to limit rows to the user's visible range, built
        /// in Page_Load from the modCRMClientVisitList range code.
        /// </summary>
        public string strRange = string.Empty;
        /// <summary>
        /// The matching fragment for client-list queries, built from the modCRMClientList range
        /// code and used by getshortname.
        /// </summary>
        public string strRange2 = string.Empty;
        public string strSearch = "";

        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Old and new header text for the rename handle, taken from the query string after
        /// unescaping.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
         
            // Every handle needs the session user; without one, the request is transferred to the
            // error page and nothing else in this method runs.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
                strShowName = Session["SHOWNAME"].ToString();
            if (Session["COMPANYID"] != null)
                strCompanyID = Session["COMPANYID"].ToString();
            if (Session["DEPTNAME"] != null)
                strDeptName = Session["DEPTNAME"].ToString();

            // Range code "0" adds no restriction. Codes "1" and "3" restrict GID to the lists
            // RangeDA returns for the user. Code "4", or any unlisted code, adds an always-false
            // condition so no rows match.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
                strRange = " and GID in(" + RangeDA.GetCRMClientVisitListCompany(strUserID.Trim()) + ")";
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
                strRange = " and GID in(" + RangeDA.GetCRMClientVisitListPerson(strUserID.Trim()) + ")";
            else if (strRange.Trim().Equals("4"))
                strRange = " and 1<0";
            else
                strRange = " and 1<0";

            // The client-list range uses the same code mapping, but its GID lists come from the
            // client-list RangeDA methods.
            strRange2 = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            if (strRange2.Trim().Equals("0"))
            {
                strRange2 = "";
            }
            else if (strRange2.Trim().Equals("1"))
                strRange2 = " and GID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
            else if (strRange2.Trim().Equals("2"))
            {
            }
            else if (strRange2.Trim().Equals("3"))
                strRange2 = " and GID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
            else if (strRange2.Trim().Equals("4"))
                strRange2 = " and 1<0";
            else
                strRange2 = " and 1<0";

            //------------------------处理异步请求---------------------

            if (Request.QueryString["handle"] != null)
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page makes
            // the whole request fail.
            if (Request.QueryString["cur_page"] != null)
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            if (Request.QueryString["show_page"] != null)
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());

            //**参数gids
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                // Comma-separated GIDs of the selected rows, used by the isedit and isdel handles.
                strgids = Request.QueryString["gids"].ToString().Trim();
            }

            if (Request.QueryString["clientname"] != null && Request.QueryString["clientname"].ToString().Trim() != "")
            {
                strclientname = Request.QueryString["clientname"].ToString().Trim();
            }

            // Reset on every request; each non-empty filter parameter below then appends one AND
            // clause, so the condition reflects only this request's query string.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
            {
                strCLIENTGID = Request.QueryString["clientgid"].ToString().Trim();
                // Single quotes are doubled in every value placed inside a SQL string literal,
                // here and in the filters below.
                ViewState["hid_sel"] = " and CLIENTGID='" + strCLIENTGID.Replace("'", "''") + "'";
            }


            UnicodeEncoding conversion = new UnicodeEncoding();
            if (Request.QueryString["ddlVISITWAY"] != null && Request.QueryString["ddlVISITWAY"].ToString().Trim() != "")
            {
                string strTmp = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["ddlVISITWAY"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and VISITWAY='" + strTmp.Replace("'", "''") + "'";           
            }

            if (Request.QueryString["tbname"] != null && Request.QueryString["tbname"].ToString().Trim() != "")
            {
                string strTmp = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["tbname"].ToString().Trim()))).Replace("'", "''");
                // Matches the text anywhere in either SHORTNAME or DESCRIPTION; for tbname=abc the
                // clause is and (SHORTNAME like '%abc%' or DESCRIPTION like '%abc%').
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (SHORTNAME like '%" + strTmp + "%' or DESCRIPTION like '%" + strTmp + "%')";
            }

            if (Request.QueryString["sale"] != null && Request.QueryString["sale"].ToString().Trim() != "")
            {
                string strTmp = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["sale"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and sale='" + strTmp.Replace("'", "''") + "'";           
            }

            if (Request.QueryString["tbtime"] != null && Request.QueryString["tbtime"].ToString().Trim() != "")
            {
                string strTmp = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["tbtime"].ToString().Trim())));
                // Style 20 formats VISITDATE as yyyy-mm-dd hh:mi:ss, and char(10) keeps only the
                // yyyy-mm-dd part. The bound therefore compares date text and includes the whole
                // start day.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),VISITDATE,20)>='" + strTmp.Replace("'", "''") + "'";
            }

            if (Request.QueryString["tbtime1"] != null && Request.QueryString["tbtime1"].ToString().Trim() != "")
            {
                string strTmp = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["tbtime1"].ToString().Trim())));
                // Upper bound on the same date text; because the time part is cut off, visits at
                // any time on the end day are included.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),VISITDATE,20)<='" + strTmp.Replace("'", "''") + "'";
            }

            //-------------------------------end------------------------
            string retStr = "";
            // The first handles are tested with separate ifs and the last four with an else-if
            // chain; since the handle holds a single value, at most one branch writes output.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)                    
                        retStr = "-2";
                }                
                // Writes the column-setup JSON, or -3 when the user has no settings record.
                if (strHandle.Trim().ToLower().Equals("setting"))//显示列头
                    Response.Write(GetUserSettingJson());

                if (strHandle.Trim().ToLower().Equals("page"))//获取总页数
                    Response.Write(GetPageInfo().ToString());

                if (strHandle.Trim().ToLower().Equals("list"))
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));

                // Both header parameters are required; without them "-1" is written instead of
                // UpdateColumnHeader's result.
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        strOldHeader = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = conversion.GetString(conversion.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                        Response.Write("-1");
                }

                // Writes an empty string on success or when no gids were sent, and the failure
                // message otherwise.
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("isedit"))
                {
                    Response.Write(getisEdit());
                }
                else if (strHandle.Trim().ToLower().Equals("getshortname"))//SHORTNAME
                {
                    getshortname();
                }
                else if (strHandle.Trim().ToLower().Equals("getcontactname"))
                {
                    getcontactname();
                }
                else
                {
                }
            }
            else
            {
                retStr = "-1";
            }

        }

        //**获取联系人
        protected void getcontactname()
        {
            // Answers getcontactname with an XML <complete> list of <option> elements, one for
            // each contact linked to the client whose SHORTNAME equals the clientname parameter.
            EntityDA.T_ALL_DA AllDA = new EntityDA.T_ALL_DA();

            StringBuilder retStr = new StringBuilder();
            retStr.Append("<?xml version=\"1.0\" ?>");
            retStr.AppendFormat("<complete{0}>", "");
            // The subquery resolves the client's gid from its SHORTNAME; SQL Server rejects =
            // against a subquery returning more than one row, so the contacts come back only when
            // that SHORTNAME is unique.
            string strSql = "select SHOWNAME from [info_client_contact] where LINKID=(select gid from crm_info_client where SHORTNAME='" + strclientname.Replace("'", "''") + "') order by SHOWNAME";
            DataSet ds = AllDA.GetAllSQL(strSql);
            if (ds != null)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Blank names are skipped, and the same trimmed name serves as both the option
                    // value and its text.
                    if (dr["SHOWNAME"].ToString().Trim() != "")
                    {
                        retStr.AppendFormat("<option value=\"{0}\">{1}</option>",
                                               dr["SHOWNAME"].ToString().Trim(),
                                               dr["SHOWNAME"].ToString().Trim());

                    }
                }
            }
            // An empty option is always appended last, even when the query returned nothing.
            retStr.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            retStr.Append("</complete>");
            // Only & is escaped. A value containing < or a quote makes LoadXml throw; the empty
            // catch swallows that, and the empty document's OuterXml is written instead.
            string xmlString = retStr.ToString().Replace("&", "&amp;");
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(xmlString);
            }
            catch (System.Exception)
            {
            }
            Response.ContentType = "text/xml";
            Response.Write(xmlDoc.OuterXml.ToString());
        }


        //**获取买方编号
        protected void getshortname()
        {
            // Answers getshortname with the same <complete> option-list XML, listing the clients
            // visible under strRange2 ordered by SHORTNAME.
            StringBuilder retStr = new StringBuilder();
            retStr.Append("<?xml version=\"1.0\" ?>");
            retStr.AppendFormat("<complete{0}>", "");
            string strSql = "select CODENAME,SHORTNAME from [crm_info_client] where 1=1 " + strRange2 + " order by SHORTNAME";
            EntityDA.T_ALL_DA AllDA = new EntityDA.T_ALL_DA();
            DataSet ds = AllDA.GetAllSQL(strSql);
            if (ds != null)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A row is kept when either field is non-blank. The option value is CODENAME
                    // and the text joins both fields; for example, CODENAME A01 with SHORTNAME X
                    // gives value A01 and text A01 | X.
                    if (dr["CODENAME"].ToString().Trim() != "" || dr["SHORTNAME"].ToString().Trim() != "")
                    {
                        string iname = dr["CODENAME"].ToString().Trim() + " | " + dr["SHORTNAME"].ToString().Trim();
                        retStr.AppendFormat("<option value=\"{0}\">{1}</option>",
                                               dr["CODENAME"].ToString().Trim(),
                                                iname);

                    }
                }
            }
            retStr.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            retStr.Append("</complete>");
            string xmlString = retStr.ToString().Replace("&", "&amp;");
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(xmlString);
            }
            catch (System.Exception)
            {
            }
            Response.ContentType = "text/xml";
            Response.Write(xmlDoc.OuterXml.ToString());
        }

      
        /// <summary>
        /// //**获取是否可以修改勾选框
        /// </summary>
        /// <returns></returns>
        private string getisEdit()
        {
            // Returns "true" when no visit points at any selected incoming record through INBSNO,
            // and "false" as soon as one does. Returns an empty string when no row matched or the
            // dataset is null.
            string retstr = "";
            // Turns a,b into a','b so that, inside the quotes of the IN clause, it becomes
            // in('a','b').
            string strid = strgids.Replace("'", "''").Replace(",", "','");
            CalbeRo.EntityDA.WmsDA WmsDA = new CalbeRo.EntityDA.WmsDA();
            // hj counts the crm_info_client_visit rows whose INBSNO equals each
            // crm_info_client_visit_in row's gid.
            string strSql = "select *,hj=(select count(gid) as hj FROM crm_info_client_visit where INBSNO=crm_info_client_visit_in.gid) FROM crm_info_client_visit_in where gid in('" + strid + "') ";
            DataSet ds = WmsDA.GetRateListByCondition(strSql);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (ds.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            retstr = "true";
                        }
                        else
                        {
                            retstr = "false";
                            break;
                        }
                    }
                }
            }

            return retstr.Trim();
        }


        /// <summary>
        /// //**删除勾选项
        /// </summary>
        /// <returns></returns>
        protected string getisdel()
        {     
            // Deletes only those selected visits that also satisfy strRange. Returns the failure
            // message when none qualify or Deletes reports no rows, and an empty string otherwise.
            EntityDA.T_ALL_DA AllDA = new EntityDA.T_ALL_DA();
      
            if ((!strgids.Trim().Equals("")))
            {
                // For example, gids a,b becomes 'a','b'. The field itself is overwritten, so this
                // quoting must happen only once per request.
                strgids = strgids.Replace("'", "''").Replace(",", "','");
                strgids = "'" + strgids + "'";
                // Re-reading the GIDs through strRange drops any selected row outside the user's
                // visible range before anything is deleted.
                DataSet dsRange = AllDA.GetAllSQL("select GID from crm_info_client_visit where GID in(" + strgids + ")" + strRange);
                if (dsRange == null || dsRange.Tables.Count == 0 || dsRange.Tables[0].Rows.Count == 0)
                    return "删除失败！";
                List<string> lstGids = new List<string>();
                foreach (DataRow drRange in dsRange.Tables[0].Rows)
                    lstGids.Add("'" + drRange["GID"].ToString().Replace("'", "''") + "'");
                // The list passed to Deletes is rebuilt from the rows actually found, quoted and
                // comma-joined the same way.
                strgids = string.Join(",", lstGids.ToArray());
                EntityDA.CRMClientVisitDA CRMClientVisitDA = new EntityDA.CRMClientVisitDA();
                // Success requires Deletes to report a count above 0.
                int ret = CRMClientVisitDA.Deletes(strgids.Trim());
                if (ret > 0)
                {   
                }
                else
                {
                    return "删除失败！";
                }
            }


            return "";         
        }



        /// <summary>
        /// 修改列头名称
        /// </summary>
        /// <param name="tempOldHeader">原列头名称</param>
        /// <param name="tempNewHeader">新列头名称</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Renames the first column whose Description exactly equals the old header, then saves
            // the settings. Returns UpdateUserSetting's result, or -3 when the user has no
            // settings record for strType.
            int retNum = 0;
            UserSettingDA t_UserSettingDA = new UserSettingDA();

            UserSettingEntity t_UserSettingEntity = t_UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity t_GridEntity = null;
            if (t_UserSettingEntity != null)
            {
                if (t_UserSettingEntity.GID != null)
                {
                    t_GridEntity = GetSettingXml(t_UserSettingEntity.Xml);

                    // Only the first match is renamed; when nothing matches, the unchanged XML is
                    // still written back.
                    foreach (GridColumnEntity t_GridColumnEntity in t_GridEntity.Columns)
                    {
                        if (t_GridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            t_GridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Rewriting through GetUserSettingXml keeps the element order that
                    // GetSettingXml depends on.
                    t_UserSettingEntity.Xml = GetUserSettingXml(t_GridEntity).OuterXml;
                    retNum = t_UserSettingDA.UpdateUserSetting(t_UserSettingEntity);
                }
                else
                {
                    retNum = -3;
                }
            }
            else
            {
                retNum = -3;
            }
            return retNum;
        }

        /// <summary>
        /// 获取JSON表格设置对象
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":N,"columns":[...]} from the user's grid settings, where show is
            // PagePreCount; returns -3 when there is no settings record.
            UserSettingDA t_UserSettingDA = new UserSettingDA();

            UserSettingEntity t_UserSettingEntity = t_UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity t_GridEntity = null;
            StringBuilder retStr = new StringBuilder();
            if (t_UserSettingEntity != null)
            {
                if (t_UserSettingEntity.GID != null)
                {
                    t_GridEntity = GetSettingXml(t_UserSettingEntity.Xml);
                    retStr.Append("{");
                    retStr.Append("\"show\":" + t_GridEntity.PagePreCount + ",");
                    retStr.Append("\"columns\":");
                    int index = 0;
                    StringBuilder tempSb = new StringBuilder();
                    // Emits columns in ascending Index order: for each position from 0 to Count-1,
                    // the first column with that Index is written. A position with no matching
                    // column writes nothing, and a column whose Index is Count or higher is never
                    // written; for example, Indexes 0,2,1 come out in the order 0,1,2.
                    while (index < t_GridEntity.Columns.Count)//按列排序
                    {
                        foreach (GridColumnEntity t_GridColumnEntity in t_GridEntity.Columns)
                        {
                            if (t_GridColumnEntity.Index == index)
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append("{\"name\":\"" + t_GridColumnEntity.Name + "\",");
                                sb.Append("\"description\":\"" + t_GridColumnEntity.Description + "\",");
                                sb.Append("\"index\":" + t_GridColumnEntity.Index.ToString() + ",");
                                sb.Append("\"width\":" + t_GridColumnEntity.Width.ToString() + ",");
                                sb.Append("\"visible\":" + t_GridColumnEntity.VisibleState.ToString());
                                tempSb.Append(sb.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }
                    // Drops the comma after the last column object before wrapping the list in
                    // brackets; with no columns the result is [].
                    string tempStr = tempSb.ToString().Trim();
                    if (tempStr.EndsWith(","))
                        tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    tempStr = "[" + tempStr + "]";
                    retStr.Append(tempStr);
                    retStr.Append("}");
                }
                else
                {
                    retStr.Append("-3");
                }
            }
            else
            {
                retStr.Append("-3");
            }
            return retStr.ToString();
        }

        /// <summary>
        /// 获取设置XML对象
        /// </summary>
        /// <param name="strXml">Xml字符串</param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Parses settings XML purely by child position. The root's children are GID, user ID,
            // create time, columns, group-by and page (page-default, then page-pre), and each
            // column holds name, description, index, width and visible in that order. Renaming or
            // reordering any element shifts every read.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity t_GridEntity = new GridEntity();
            try
            {
                // ChildNodes[0] must be the root element, so the text must not begin with an XML
                // declaration or a comment; GetUserSettingXml writes neither.
                xmlDoc.LoadXml(strXml);
                t_GridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                t_GridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with DateTime.Parse under the current culture, matching the
                // DateTime.ToString text that GetUserSettingXml writes.
                t_GridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> t_GridColumnEntityList = new List<GridColumnEntity>();
                int tempCol = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int y = 0; y < tempCol; y++)
                {
                    GridColumnEntity t_GridColumnEntity = new GridColumnEntity();
                    t_GridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[y].ChildNodes[0].InnerText.Trim();
                    t_GridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[y].ChildNodes[1].InnerText.Trim();
                    // A missing element or a non-numeric value throws, and the catch passes the
                    // exception on to the caller.
                    t_GridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[y].ChildNodes[2].InnerText.Trim());
                    t_GridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[y].ChildNodes[3].InnerText.Trim());
                    t_GridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[y].ChildNodes[4].InnerText.Trim());
                    t_GridColumnEntityList.Add(t_GridColumnEntity);
                }
                t_GridEntity.Columns = t_GridColumnEntityList;
                t_GridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                t_GridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                t_GridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception err)
            {
                throw err;
            }
            return t_GridEntity;
        }

        /// <summary>
        /// 获取总页数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Sends a COUNT(*) of visits, under the same range and filter conditions as the list
            // query, to LogDA.GetPageTotal and returns its value unchanged.
            LogDA logDa = new LogDA();
            StringBuilder retStr = new StringBuilder();

            string strSqlProc = string.Format("SELECT COUNT(*) FROM crm_info_client_visit WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim());
            int iTemp = logDa.GetPageTotal(strSqlProc);

            return iTemp;
        }

        /// <summary>
        /// 获取勾选项内容
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns one page of visits, newest VISITDATE first, as grid JSON of the form
            // {rows:[{id:"GID",data:[...]}]}, with the data columns in the user's column order.
            LogDA logDa = new LogDA();
            StringBuilder retStr = new StringBuilder();
            string strSqlProc = "";
            string strTop = "";
            string strTop2 = "";
            // Paging needs both values above 0; otherwise the WHERE 1>1 query below returns the
            // same columns with no rows, giving {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                    strSqlProc = string.Format(@"SELECT {0} GID,SHORTNAME,CONTACTNAME,SALE,VISITWAY,convert(char(10),VISITDATE,20) VISITDATE,VISITCONTENT,NEXTACTION,convert(char(10),NEXTDATE,20) NEXTDATE,NEXTCONTENT FROM crm_info_client_visit WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE DESC", "top " + tempShowPage);
                else
                {
                    // Later pages skip earlier rows with NOT IN. For show_page 20 and cur_page 3,
                    // strTop2 is top 40, so the 40 newest matching GIDs are excluded and the next
                    // top 20 are returned.
                    strTop2 = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    // The filter and range are applied both inside the NOT IN subquery and outside
                    // it, so both sides rank the same set of rows.
                    strSqlProc = string.Format(@"SELECT GID,SHORTNAME,CONTACTNAME,SALE,VISITWAY,convert(char(10),VISITDATE,20) VISITDATE,VISITCONTENT,NEXTACTION,convert(char(10),NEXTDATE,20) NEXTDATE,NEXTCONTENT FROM (SELECT {1} * FROM crm_info_client_visit WHERE GID NOT IN (SELECT {0} GID FROM crm_info_client_visit where 1=1  " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE desc) " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE desc) AS A", strTop2, strTop);
                }
            }
            else
                strSqlProc = " SELECT GID,SHORTNAME,CONTACTNAME,SALE,VISITWAY,convert(char(10),VISITDATE,20) VISITDATE,VISITCONTENT,NEXTACTION,convert(char(10),NEXTDATE,20) NEXTDATE,NEXTCONTENT FROM crm_info_client_visit WHERE 1>1 " + ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY VISITDATE desc";


            // GetSqlDataIndex reorders and trims the columns to the user's settings, keeping GID
            // first so it becomes the row id.
            DataTable dt = GetSqlDataIndex(logDa.GetExcuteSql(strSqlProc).Tables[0]);
            retStr.Append("{");
            retStr.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                retStr.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                retStr.Append("data:[");
                // Every data array starts with a literal "0" before the row's own columns.
                retStr.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // Positions 6 and 9 have backslashes and quotes escaped and CRLF replaced by
                    // two spaces. In the query's own column order these are VISITCONTENT and
                    // NEXTCONTENT; after reordering they are whatever columns the settings place
                    // there.
                    if (j == 6 || j == 9)
                    {
                        string str = dt.Rows[i][j].ToString().Trim().Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r\n", "  ");
                        retStr.Append("\"" + str + "\",");
                    }                    
                    else if (j == dt.Columns.Count - 1)
                        retStr.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    else
                        retStr.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                }
                // Row objects are separated by commas, with none after the last.
                if (i == dt.Rows.Count - 1)
                    retStr.Append("]}");
                else
                    retStr.Append("]},");
            }
            retStr.Append("]");
            retStr.Append("}");

            return retStr.ToString();
        }

        /// <summary>
        /// 获取用户相关数据
        /// </summary>
        /// <returns></returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDa = new LogDA();
            StringBuilder retStr = new StringBuilder();
            StringBuilder strHead = new StringBuilder();
            StringBuilder strBody = new StringBuilder();
            string strSqlProc = string.Format(@"SELECT COUNT(*) FROM crm_info_client_visit WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim());
            DataTable dt = logDa.GetExcuteSql(strSqlProc).Tables[0];
            retStr.Append("{");
            retStr.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                retStr.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strHead.Append("userdata:{");
                strBody.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strHead.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        strBody.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strHead.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        strBody.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                strHead.Append("}");
                strBody.Append("]");
                retStr.Append(strHead.ToString() + ",");
                retStr.Append(strBody);
                if (i == dt.Rows.Count - 1)
                    retStr.Append("}");
                else
                    retStr.Append("},");
            }
            retStr.Append("]");
            retStr.Append("}");

            return retStr.ToString();
        }

        /// <summary>
        /// 获取SqlUser索引后表格
        /// </summary>
        /// <param name="tempTable">原始Table</param>
        /// <returns>索引后Table</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns a new table holding the first (GID) column, followed by the query columns
            // named in the user's settings in ascending Index order. Without a settings record,
            // the input table is returned unchanged.
            UserSettingDA t_UserSettingDA = new UserSettingDA();
            UserSettingEntity t_UserSettingEntity = t_UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity t_GridEntity = null;
            StringBuilder retStr = new StringBuilder();
            DataTable tempdt = new DataTable();
            if (t_UserSettingEntity != null)
            {
                if (t_UserSettingEntity.GID != null)
                {
                    t_GridEntity = GetSettingXml(t_UserSettingEntity.Xml);
                    int index = 0;
                    StringBuilder tempSb = new StringBuilder();
                    // Column 0 is copied first, with one new row per input row, so the later
                    // columns can be filled by row position.
                    tempdt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow newDr = tempdt.NewRow();
                        newDr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tempdt.Rows.Add(newDr);
                    }
                    // Uses the same ordering walk as GetUserSettingJson. A settings column whose
                    // Name matches no query column adds nothing, and query columns not named in
                    // the settings are dropped; for example, SALE at Index 0 and SHORTNAME at
                    // Index 1 give GID, SALE, SHORTNAME.
                    while (index < t_GridEntity.Columns.Count)//按列排序
                    {
                        foreach (GridColumnEntity t_GridColumnEntity in t_GridEntity.Columns)
                        {
                            if (t_GridColumnEntity.Index == index)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(t_GridColumnEntity.Name))
                                    {
                                        tempdt.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            tempdt.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }                                        
                                        break;
                                    }
                                }
                                // Stops at the first settings column with this Index, so when an
                                // Index is duplicated only the first such column is placed.
                                break;
                            }

                        }
                        index++;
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
            return tempdt;
        }

        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the settings as <user-settings>, with children in exactly the order
            // GetSettingXml reads by position. No XML declaration is added, so ChildNodes[0] of
            // the reparsed text is the root.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlRoot = xmlDoc.CreateElement("user-settings");

            XmlElement GID = xmlDoc.CreateElement("GID");
            GID.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(GID);

            XmlElement USERID = xmlDoc.CreateElement("userid");
            USERID.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(USERID);

            XmlElement CREATETIME = xmlDoc.CreateElement("create-time");
            CREATETIME.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(CREATETIME);

            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity t_GridColumnEntity in gridEntity.Columns)
            {
                XmlElement column = xmlDoc.CreateElement("column");

                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = t_GridColumnEntity.Name;
                column.AppendChild(name);

                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = t_GridColumnEntity.Description;
                column.AppendChild(description);

                XmlElement index = xmlDoc.CreateElement("index");
                index.InnerText = t_GridColumnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = t_GridColumnEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = t_GridColumnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            xmlRoot.AppendChild(columns);
            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(groupBy);

            // page-default is written before page-pre because GetSettingXml reads them as the page
            // element's first and second children.
            XmlElement page = xmlDoc.CreateElement("page");
            XmlElement PageDefault = xmlDoc.CreateElement("page-default");
            PageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(PageDefault);

            XmlElement PagePre = xmlDoc.CreateElement("page-pre");
            PagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(PagePre);

            xmlRoot.AppendChild(page);
            xmlDoc.AppendChild(xmlRoot);
            return xmlDoc;
        }
    }
}

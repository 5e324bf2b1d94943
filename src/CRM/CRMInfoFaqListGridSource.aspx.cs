/*
 * Serves the data for a grid of FAQ questions. The response depends on the query-string "handle"
 * and is written straight into the response body. Page_Load reads the session user and the query
 * parameters. It builds two SQL filter fragments: ViewState["hid_sel"] from the search parameters
 * and strRange from the user's visibility level. It then runs the matching handler. The "setting",
 * "page" and "list" handlers all read the user's stored grid XML (parsed by GetSettingXml), so the
 * column order, page size and data columns agree. "rename" edits that XML and saves it back
 * through GetUserSettingXml. The other handlers act on the comma-separated ids in strgids. Both
 * filter fragments must be set before any handler runs, because every query concatenates them.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace CalbeRo.CRM
{
    public class CRMInfoFaqListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Session user id; it keys the visibility lookup and every user-setting read and write.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type passed with the user id to GetUserSettingByUserIDType. The readers and the
        /// rename writer all use this same value, so they all work on the same grid record.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Comma-separated ids with single quotes doubled. The handlers turn each comma into "','"
        /// to build an IN list, so "a,b" becomes 'a','b' once it is wrapped in outer quotes.
        /// </summary>
        public string strgids = "";
        public string strCLIENTGID = "";
        /// <summary>
        /// Holds the level code from GetVISIBLERANGE first, then an SQL fragment starting with "
        /// and ", or an empty string.
        /// </summary>
        public string strRange = string.Empty;//权限范围条件
        public string strSearch = "";//搜索条件
        private RangeDA RangeDA = new RangeDA();//权限控制类
        /// <summary>
        /// Stays 0 when cur_page is absent; a non-numeric value makes int.Parse throw.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page; stays 0 when show_page is absent.
        /// </summary>
        private int iShowPage;
        private string strHandle;
        public string strCompanyID, strShowName, strDeptName;
        private string strOldHeader;
        private string strNewHeader;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // With no user id in the session the request goes to the error page, and none of
                // the handlers below run.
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
            //获得操作代码
            if (Request.QueryString["handle"] != null)
            {
                // The value is lowercased here, so every later comparison ignores case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            //获得当前页码
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            //获得每页记录数
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            //获得操作对象
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                // Quotes are doubled so the ids can sit inside single-quoted SQL literals.
                strgids = Request.QueryString["gids"].ToString().Trim().Replace("'", "''");
            }
            // Reset on every request, so the filter holds only conditions taken from the current
            // query string.
            this.ViewState["hid_sel"] = "";
            //获得操作对象
            if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
            {
                strCLIENTGID = Request.QueryString["clientgid"].ToString().Trim();
                // For example, clientgid=abc appends " and CLIENTGID='abc'".
                this.ViewState["hid_sel"] = " and CLIENTGID='" + strCLIENTGID.Replace("'", "''") + "'";
            }
            //获得classid
            int iIsType;
            // TryParse means a non-numeric istype is simply ignored. A number is inserted
            // unquoted, so istype=0 appends " and istype=0".
            if (Request.QueryString["istype"] != null && Request.QueryString["istype"].ToString().Trim() != "" && int.TryParse(Request.QueryString["istype"].ToString().Trim(), out iIsType))
            {
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and istype=" + iIsType.ToString();
            }

            //获得搜索参数
            if (Request.QueryString["tbPROBLEMTITLE"] != null && Request.QueryString["tbPROBLEMTITLE"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                string myString = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbPROBLEMTITLE"].ToString().Trim())));
                // For example, a title of "net" appends " and (PROBLEMTITLE like '%net%')".
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and (PROBLEMTITLE like '%" + myString.Replace("'", "''") + "%')";
            }


            // Maps the visibility level code to a filter. 0 means no restriction. 1 and 3 limit
            // GID to lists returned for the company or the person. 4, and any code not listed,
            // adds " and 1<0", which matches no row.
            strRange = this.RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMInfoFaqList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                //公司权限
                strRange = " and GID in(" + this.RangeDA.GetCRMInfoFaqListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                //部门权限
            }
            else if (strRange.Trim().Equals("3"))
            {
                //个人权限
                strRange = " and GID in(" + this.RangeDA.GetCRMInfoFaqListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                //无权限
                strRange = " and 1<0";
            }
            else 
            {
                strRange = " and 1<0";
            }

            string strResult = "";
            //相应操作
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResult = "-2";
                    }
                }

                //获得用户设置（表格头）
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the column JSON, or "-3" when the user has no stored setting.
                    Response.Write(GetUserSettingJson());
                }
                //获得记录条数
                if (strHandle.Trim().ToLower().Equals("page"))
                {



                    // Writes the total matching record count as plain text.
                    Response.Write(GetPageInfo().ToString());
                }
                //获得列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Page size and page number come straight from the query string. A value of
                    // zero or less yields an empty list.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //更改列名称
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; otherwise "-1" is written.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes the result of UpdateUserSetting, or -3 when there is no setting.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                // This chain is separate from the if statements above. Since handle holds a single
                // value, at most one handler in the whole method writes output.
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("setok"))
                {
                    Response.Write(setok());
                }
                else if (strHandle.Trim().ToLower().Equals("copyto"))
                {
                    Response.Write(copyto());
                }
                else if (strHandle.Trim().ToLower().Equals("getfaqreplyman"))
                {
                    getfaqreplyman();
                }
                else
                {
                }

            }
            else
            {
                strResult = "-1";
            }
        }
        /// <summary>
        /// Writes an XML list of option elements. It lists users of the session company who are
        /// enabled, not deleted, and named as auditor on a step of any workflow whose TYPE is the
        /// message type for CRMInfoFaqInfo. Each option's value is CODENAME and its text is
        /// "CODENAME | SHOWNAME".
        /// </summary>
        protected void getfaqreplyman()
        {
            MessageDA messageDA = new MessageDA();
            System.Text.StringBuilder json = new System.Text.StringBuilder();
            json.Append("<?xml version=\"1.0\" ?>");
            // Formatting with an empty argument gives a plain "<complete>" opening tag.
            json.AppendFormat("<complete{0}>", "");
            string strSQL = "select CODENAME,SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + strCompanyID + "') and GID in (select AUDITOR from workflow_step where WORKFLOWID in (select GID from workflow where [TYPE]=" + messageDA.GetMessageType(MessageType.CRMInfoFaqInfo) + ")) and ISDISABLE=0 and ISDELETED=0";
            T_ALL_DA da = new T_ALL_DA();
            DataSet ds = da.GetAllSQL(strSQL);
            if (ds != null)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A user is skipped only when both CODENAME and SHOWNAME are blank; a row with
                    // just one of them still produces an option.
                    if (dr["CODENAME"].ToString().Trim() != "" || dr["SHOWNAME"].ToString().Trim() != "")
                    {
                        string strTemp = dr["CODENAME"].ToString().Trim() + " | " + dr["SHOWNAME"].ToString().Trim();
                        json.AppendFormat("<option value=\"{0}\">{1}</option>"
                            , dr["CODENAME"].ToString().Trim()
                            , strTemp);
                    }
                }
            }
            // An empty option is always appended last, so the list offers a blank choice even when
            // the query returns no users.
            json.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            //字符串
            json.Append("</complete>");

            // Bare ampersands are escaped so LoadXml accepts names that contain them.
            string jsonString = json.ToString().Replace("&", "&amp;");
            XmlDocument doc = new XmlDocument();
            try
            {
                // If parsing still fails, the exception is swallowed. The document stays empty and
                // the response body is an empty string.
                doc.LoadXml(jsonString);
            }
            catch (Exception)
            { 
            
            }
            Response.ContentType = "text/xml";
            Response.Write(doc.OuterXml.ToString());
        }
        private string copyto()
        {
            // Looks up PROBLEMTITLE for the given ids through GetStrSQL and writes the trimmed
            // result back to the client.
            string rs = "";
            string ids = strgids.Replace(",", "','");
            T_ALL_DA da = new T_ALL_DA();
            string sql = "select PROBLEMTITLE from crm_info_faq where GID in('" + ids + "')";
            rs = da.GetStrSQL("PROBLEMTITLE", sql);
            return rs.Trim();
        }
        private string setok()
        {
            // Sets ISTYPE to 1 on the listed questions and on every reply row whose PROBLEMGID
            // points to one of them. In the list query, ISTYPE 0 gets the first status label and
            // any other value gets the second.
            string ids = strgids.Replace(",", "','");
            T_ALL_DA da = new T_ALL_DA();
            string sql = "update crm_info_faq set ISTYPE=1 where GID in('" + ids + "') or PROBLEMGID in('" + ids + "')";
            // The result of GetExecuteSqlCommand is written back as text.
            return da.GetExecuteSqlCommand(sql).ToString().Trim();
        }
        //删除检查
        protected string getisdel()
        {
            // Deletes the listed questions through CRMInfoFAQDA.Deletes, despite its name. It
            // returns an empty string on success or when no ids were sent, and the failure message
            // otherwise. It rewrites the strgids field in place, so "a,b" becomes "'a','b'".
            if (strgids.Trim() != "")
            {
                strgids = strgids.Replace(",", "','");
                strgids = "'" + strgids + "'";
                CRMInfoFAQDA lofDA = new CRMInfoFAQDA();
                if (lofDA.Deletes(strgids.Trim()))
                {
                }
                else return "删除失败！";
            }
            return "";
        }
        /// <summary>
        /// 更改列名称
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns>
        /// int -3：当前用户没有表格设置
        /// </returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Renames one column of the user's stored grid and saves the setting. It returns
            // UpdateUserSetting's result, or -3 when there is no stored record or the record has
            // no GID.
            int strResult = 0;
            //提取用户设置
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingInfo = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingInfo != null)
            {
                if (userSettingInfo.GID != null)
                {
                    //获得当前用户的表格设置
                    GridEntity gridInfo = GetSettingXml(userSettingInfo.Xml);
                    foreach (GridColumnEntity gce in gridInfo.Columns)
                    {
                        // Only the first column whose description matches is renamed. If none
                        // matches, the setting is still rewritten and saved unchanged.
                        if (gce.Description.Equals(tempOldHeader))
                        {
                            gce.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Reserialising through GetUserSettingXml always writes a visible element, so
                    // a column stored without one is saved with its default value spelled out.
                    userSettingInfo.Xml = GetUserSettingXml(gridInfo).OuterXml;
                    //更新当前用户的表格设置
                    strResult = userSettingDA.UpdateUserSetting(userSettingInfo);
                }
                else
                {
                    strResult = -3;
                }
            }
            else
            {
                strResult = -3;
            }
            return strResult;
        }
        /// <summary>
        /// 获得表格设置
        /// </summary>
        /// <returns>表格设置</returns>
        private string GetUserSettingJson()
        {
            //获得用户设置信息
            UserSettingDA userSettingDA = new UserSettingDA();
            // Builds {"show":n,"columns":[...]} from the stored setting. "show" is PagePreCount,
            // and each column entry carries its name, description, index, width and visibility.
            UserSettingEntity userSettingInfo = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridInfo = null;
            System.Text.StringBuilder json = new System.Text.StringBuilder();
            if (userSettingInfo != null)
            {
                if (userSettingInfo.GID != null)
                {
                    gridInfo = GetSettingXml(userSettingInfo.Xml);
                    json.Append("{");
                    //读取当前用户在此页面的显示分页
                    json.Append("\"show\":" + gridInfo.PagePreCount + ",");
                    //遍历当前用户在此页面的所有列信息
                    //排序显示
                    json.Append("\"columns\":");
                    int i = 0;
                    //建立临时StringBuilder存储格式化后的XML
                    System.Text.StringBuilder tempJson = new System.Text.StringBuilder();
                    //临时
                    StringBuilder tempJson1;
                    // Walks positions 0 to Count-1 and, for each, emits the first column whose
                    // Index equals that position. Columns stored with Index 2, 0, 1 therefore come
                    // out in order 0, 1, 2. A duplicate index emits only its first column, and an
                    // index outside that range is never emitted.
                    for (; gridInfo.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity gce in gridInfo.Columns)
                        {
                            if (gce.Index == i)
                            {
                                tempJson1 = new StringBuilder();
                                tempJson1.Append("{\"name\":\"" + gce.Name + "\",");
                                tempJson1.Append("\"description\":\"" + gce.Description + "\",");
                                tempJson1.Append("\"index\":" + gce.Index.ToString() + ",");
                                tempJson1.Append("\"width\":" + gce.Width.ToString() + ",");
                                //可见状态是Boolean类型 转换为String; 默认 true:显示 false：隐藏
                                tempJson1.Append("\"visible\":" + gce.VisibleState.ToString());
                                tempJson.Append(tempJson1.ToString() + "},");
                                break;
                            }
                        }
                    }
                    string tempResult = tempJson.ToString().Trim();
                    // Drops the trailing comma from the last entry; no columns gives "[]".
                    if (tempResult.EndsWith(","))
                    {
                        tempResult = tempResult.Substring(0, tempResult.Length - 1);
                    }
                    tempResult = "[" + tempResult + "]";
                    json.Append(tempResult);
                    json.Append("}");
                }
                else
                {
                    json.Append("-3");
                }
            }
            else
            {
                json.Append("-3");
            }
            return json.ToString();
        }

        /// <summary>
        /// 解析表格设置
        /// </summary>
        /// <param name="strXml">表格设置XML</param>
        /// <returns>表格设置</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the setting XML by position, not by element name. Under the root the order is
            // GID, userid, create-time, columns, group-by, page (page-default, page-pre). Each
            // column holds name, description, index, width and an optional visible. This is the
            // exact layout GetUserSettingXml writes, so the two must change together, and the root
            // must be the document's first child (no XML declaration). Any parse error reaches the
            // caller.
            XmlDocument doc = new XmlDocument();
            GridEntity userSettingInfo = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                userSettingInfo.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                userSettingInfo.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the plain ToString in
                // GetUserSettingXml, so the value reads back only under the same culture.
                userSettingInfo.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                int intColumnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intColumnCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // When the visible element is missing, VisibleState keeps its default from
                    // GridColumnEntity.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    gridColumnList.Add(gridColumnEntity);
                }
                userSettingInfo.Columns = gridColumnList;
                userSettingInfo.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                userSettingInfo.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                userSettingInfo.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            { throw e; }
            return userSettingInfo;
        }

        /// <summary>
        /// 获得记录条数
        /// </summary>
        /// <returns>
        /// int key：记录条数
        /// </returns>
        private int GetPageInfo()
        {
            // Counts top-level questions (ISPROBLEM=1 and PROBLEMGID='#') under the same range and
            // search filters the list uses, so the count matches the pages the list returns.
            LogDA logDA = new LogDA();
            System.Text.StringBuilder strSQL = new System.Text.StringBuilder();
            strSQL.Append("SELECT COUNT(*) ");
            strSQL.Append("FROM crm_info_faq where ISPROBLEM=1 and PROBLEMGID='#' " + strRange + this.ViewState["hid_sel"].ToString().Trim());
            int intAccount = logDA.GetPageTotal(strSQL.ToString().Trim());
            return intAccount;
        }

        /// <summary>
        /// 获得列表
        /// </summary>
        /// <param name="tempShowPage">显示条数</param>
        /// <param name="tempCurPage">当前页数</param>
        /// <returns>
        /// json：列表
        /// </returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns one page of questions as rows of values. The columns are GID, a status label
            // from ISTYPE, type, title, creator name, create time, and the creator name and time
            // of the newest reply (the child row whose PROBLEMGID equals the question's GID). Rows
            // are ordered by ISTYPE, then newest first.
            LogDA logDA = new LogDA();
            System.Text.StringBuilder json = new System.Text.StringBuilder();
            string strSQL = "";
            string strTop = "";
            string strNotIn = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs no skipping, so the query just takes TOP page-size rows.
                if (tempCurPage == 1)
                {
                    strSQL = string.Format(@"SELECT {0} GID,(case ISTYPE when 0 then '待解决' else '已解决' end) as ISTYPE,PROBLEMTYPE,PROBLEMTITLE,(select SHOWNAME from [user] where gid=crm_info_faq.CREATEUSER) as CREATEUSER,CREATETIME,(select top 1 (select SHOWNAME from [user] where gid=a.CREATEUSER) as CREATEUSER from crm_info_faq a where PROBLEMGID=crm_info_faq.GID order by CREATETIME desc) as CREATEUSER1,(select top 1 CREATETIME from crm_info_faq a where PROBLEMGID=crm_info_faq.GID order by CREATETIME desc) as CREATETIME1  FROM crm_info_faq WHERE ISPROBLEM=1 and PROBLEMGID='#' " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY ISTYPE,CREATETIME DESC", "top " + tempShowPage);
                }
                else
                {
                    // Paging by exclusion. With 20 rows per page on page 3, the subquery picks the
                    // first 40 GIDs in list order, and the outer query takes the next 20 that are
                    // not among them, giving rows 41 to 60.
                    strNotIn = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    strSQL = string.Format(@"SELECT GID,(case ISTYPE when 0 then '待解决' else '已解决' end) as ISTYPE,PROBLEMTYPE,PROBLEMTITLE,(select SHOWNAME from [user] where gid=crm_info_faq.CREATEUSER) as CREATEUSER,CREATETIME,(select top 1 (select SHOWNAME from [user] where gid=a.CREATEUSER) as CREATEUSER from crm_info_faq a where PROBLEMGID=crm_info_faq.GID order by CREATETIME desc) as CREATEUSER1,(select top 1 CREATETIME from crm_info_faq a where PROBLEMGID=crm_info_faq.GID order by CREATETIME desc) as CREATETIME1 FROM (SELECT {1} * FROM crm_info_faq WHERE GID NOT IN (SELECT {0} GID FROM crm_info_faq where ISPROBLEM=1 and PROBLEMGID='#' " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY ISTYPE,CREATETIME desc) and ISPROBLEM=1 and PROBLEMGID='#' " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY ISTYPE,CREATETIME desc) AS A", strNotIn, strTop);
                }
            }
            else
            {
                // With an invalid page size or number, the "1>1" condition returns no rows but
                // keeps the same columns, so the output is an empty rows list.
                strSQL = " SELECT GID,(case ISTYPE when 0 then '待解决' else '已解决' end) as ISTYPE,PROBLEMTYPE,PROBLEMTITLE,(select SHOWNAME from [user] where gid=crm_info_faq.CREATEUSER) as CREATEUSER,CREATETIME,(select top 1 (select SHOWNAME from [user] where gid=a.CREATEUSER) as CREATEUSER from crm_info_faq a where PROBLEMGID=crm_info_faq.GID order by CREATETIME desc) as CREATEUSER1,(select top 1 CREATETIME from crm_info_faq a where PROBLEMGID=crm_info_faq.GID order by CREATETIME desc) as CREATETIME1 FROM crm_info_faq WHERE 1>1 and ISPROBLEM=1 and PROBLEMGID='#' " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " ORDER BY ISTYPE,CREATETIME desc";
            }
            //按照表格设置格式化为对应列
            DataTable sqlTable = GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);
            // The keys rows, id and data are written unquoted, so the client must accept that
            // object-literal form.
            json.Append("{");
            //创建records KEY
            json.Append("rows:[");

            for (int i = 0; i < sqlTable.Rows.Count; i++)
            {
                //创建row_n KEY

                json.Append("{id:\"" + sqlTable.Rows[i][0].ToString() + "\",");

                json.Append("data:[");

                // The first data cell is always "0", a placeholder for the fixed first grid
                // column. The columns from index 1 follow in setting order. For example, a row
                // with GID g, title T and creator C gives {id:"g",data:["0","T","C"]}.
                json.Append("\"0\",");
                for (int j = 1; j < sqlTable.Columns.Count; j++)
                {
                    //创建name value 节点
                    //如果是最后一个则不添加逗号
                    if (j == sqlTable.Columns.Count - 1)
                    {
                        json.Append("\"" + JsonEscape(sqlTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        json.Append("\"" + JsonEscape(sqlTable.Rows[i][j].ToString()) + "\",");
                    }
                }

                json.Append("]");
                //如果不是最后一行则追加一个逗号
                if (i == sqlTable.Rows.Count - 1)
                {
                    json.Append("}");
                }
                else
                {
                    json.Append("},");
                }
            }
            json.Append("]");
            json.Append("}");
            return json.ToString();
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes
        /// are not doubled again. For example, a"b\c becomes a\"b\\c.
        /// </summary>
        private static string JsonEscape(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// 获得记录条数
        /// </summary>
        /// <returns>
        /// json字符串
        /// </returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            // Runs the same count query as GetPageInfo and wraps its single value in the row
            // format. Because the result has only one column, the inner loop never runs. A count
            // of 7 gives {rows:[{id:"7",userdata:{},data:[]}]}.
            LogDA logDA = new LogDA();
            System.Text.StringBuilder json = new System.Text.StringBuilder();
            System.Text.StringBuilder tempJson = new System.Text.StringBuilder();
            System.Text.StringBuilder tempValue = new System.Text.StringBuilder();
            string strSQL = string.Format("SELECT COUNT(*) FROM crm_info_faq WHERE ISPROBLEM=1 and PROBLEMGID='#' " + strRange + this.ViewState["hid_sel"].ToString().Trim(), "");
            //获得类型列表 保存为DataTable
            DataTable orgDT = logDA.GetExcuteSql(strSQL).Tables[0];
            json.Append("{");
            //创建records KEY
            json.Append("rows:[");

            for (int i = 0; i < orgDT.Rows.Count; i++)
            {
                //创建row_n KEY
                json.Append("{id:\"" + orgDT.Rows[i][0].ToString() + "\",");
                //创建userdate KEY
                tempJson.Append("userdata:{");

                tempValue.Append("data:[");

                for (int j = 1; j < orgDT.Columns.Count; j++)
                {
                    //创建name value 节点
                    //如果是最后一个则不添加逗号
                    if (j == orgDT.Columns.Count - 1)
                    {
                        tempJson.Append("\"" + orgDT.Columns[j].ColumnName + "\":\"" + orgDT.Rows[i][j].ToString() + "\"");
                        tempValue.Append("\"" + orgDT.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        tempJson.Append("\"" + orgDT.Columns[j].ColumnName + "\":\"" + orgDT.Rows[i][j].ToString() + "\",");
                        tempValue.Append("\"" + orgDT.Rows[i][j].ToString() + "\",");
                    }
                }
                tempJson.Append("}");

                tempValue.Append("]");
                //添加json 片段
                json.Append(tempJson.ToString() + ",");
                //创建data节点
                json.Append(tempValue);
                //如果不是最后一行则追加一个逗号
                if (i == orgDT.Rows.Count - 1)
                {
                    json.Append("}");
                }
                else
                {
                    json.Append("},");
                }
            }
            json.Append("]");
            json.Append("}");

            return json.ToString();
        }

        /// <summary>
        /// 计算隐藏 或者 显示  列对应列表数据中的Index
        /// </summary>
        /// <param name="tempTable">
        /// 在数据库中根据表格设置读出表格数据
        /// </param>
        /// <returns>
        /// 在数据库中根据表格设置读出表格数据对应的列列表
        /// </returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        { 
            //提取用户设置
            UserSettingDA userSettingDA = new UserSettingDA();
            // Builds a new table that keeps the query's first column and then the query columns
            // named in the user's setting, in setting Index order. Setting entries with no
            // matching query column are dropped, and query columns missing from the setting are
            // left out. Visibility is not checked, so hidden columns are still included. Without a
            // stored setting, the query table is returned unchanged.
            UserSettingEntity userSettingInfo = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridInfo = null;
            System.Text.StringBuilder sbJson = new System.Text.StringBuilder();
            DataTable resultTable = new DataTable();
            if (userSettingInfo != null)
            {
                if (userSettingInfo.GID != null)
                {
                    gridInfo = GetSettingXml(userSettingInfo.Xml);
                    int i = 0;
                    System.Text.StringBuilder tempJson = new System.Text.StringBuilder();
                    // The first column is always copied, because the grid shows it in a fixed
                    // position and uses it as the row id.
                    resultTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int a = 0; a < tempTable.Rows.Count; a++)
                    {
                        DataRow dr = resultTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[a][tempTable.Columns[0].ColumnName].ToString();
                        resultTable.Rows.Add(dr);
                    }
                    // The same position-by-position scan as in GetUserSettingJson, so the data
                    // columns line up with the column headers sent to the client. For example, a
                    // query with GID, ISTYPE, PROBLEMTITLE and a setting with PROBLEMTITLE at
                    // index 0 and ISTYPE at index 1 gives GID, PROBLEMTITLE, ISTYPE.
                    for (; gridInfo.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity gce in gridInfo.Columns)
                        {
                            if (gce.Index == i)
                            {
                                //因为需求规定第一列是固定显示且为checkbox 所以因该加判断
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gce.Name))
                                    {
                                        resultTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int a = 0; a < tempTable.Rows.Count; a++)
                                        {
                                            // Values are copied as strings, so a database null
                                            // becomes an empty string.
                                            resultTable.Rows[a][tempTable.Columns[j].ColumnName] = tempTable.Rows[a][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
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
            return resultTable;
        }
        /// <summary>
        /// 获得格式了的设置列XML
        /// </summary>
        /// <param name="gridEntity">保存用户设置</param>
        /// <returns>XML：表格设置列XML</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the setting in the exact element order that GetSettingXml reads by position.
            // Reordering, adding or removing elements here breaks parsing unless GetSettingXml
            // changes with it. The root element is appended without a declaration, so it stays the
            // document's first child.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement GID = doc.CreateElement("GID");
            GID.InnerText = gridEntity.GID;
            root.AppendChild(GID);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);

            XmlElement createTime = doc.CreateElement("create-time");
            // Written with the current culture's default format, which is what DateTime.Parse in
            // GetSettingXml expects.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity gce in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");

                XmlElement name = doc.CreateElement("name");
                name.InnerText = gce.Name;
                column.AppendChild(name);

                XmlElement description = doc.CreateElement("description");
                description.InnerText = gce.Description;
                column.AppendChild(description);

                XmlElement index = doc.CreateElement("index");
                index.InnerText = gce.Index.ToString();
                column.AppendChild(index);

                XmlElement width = doc.CreateElement("width");
                width.InnerText = gce.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = gce.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            root.AppendChild(page);

            // The root is attached last, after all its children are built.
            doc.AppendChild(root);
            return doc;
        }
    }
}

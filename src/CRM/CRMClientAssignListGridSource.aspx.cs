/*
 * Serves the AJAX data requests behind a client-assignment grid. Each request is routed by its
 * "handle" query parameter to one action, and the result is written straight into the response as
 * plain text, JSON-like text or XML. Page_Load first requires a logged-in user in session. It then
 * turns the user's visible-range code into an SQL fragment (strRange), and the "sale" and "tbname"
 * filters into a second fragment kept in ViewState["hid_sel"]; the count and list queries append
 * both. Grid layout comes from a per-user settings XML that GetSettingXml parses and
 * GetUserSettingXml writes back, shared by the settings, list and rename actions; the other
 * actions work on the comma-separated client GIDs passed in "gids".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
    public partial class CRMClientAssignListGridSource : System.Web.UI.Page
    {
        #region 全局变量
        /// <summary>
        /// Trimmed session USERID; the key for both the visible-range lookup and the saved grid
        /// settings.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Settings type passed with strUserID to GetUserSettingByUserIDType, so every settings
        /// read and write in this page uses the same saved layout record.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Page number, counted from 1. It stays 0 when the query has no cur_page, which makes
        /// GetLogContent take its empty-result branch.
        /// </summary>
        private int iCurrentPage = 0;
        /// <summary>
        /// Rows per page from show_page; like iCurrentPage it must be above 0 for GetLogContent to
        /// return any rows.
        /// </summary>
        private int iShowPage = 0;
        /// <summary>
        /// Already trimmed and lower-cased when read, so the handler names below match
        /// case-insensitively.
        /// </summary>
        private string strHandle; //处理类型
        /// <summary>
        /// Raw comma-separated client GIDs. getisdel rewrites this field in place into a quoted SQL
        /// list, so anything reading it after that call sees the quoted form.
        /// </summary>
        public string strgids = "";
        /// <summary>
        /// Decoded sale name; used both as a LIKE filter on the list and as the sale written by
        /// SetAssign.
        /// </summary>
        public string strsale = "";
        /// <summary>
        /// Either empty (no restriction) or an SQL fragment starting with " and ", appended after a
        /// WHERE condition.
        /// </summary>
        public string strRange = string.Empty;  //数据范围
        public string strSearch = ""; //查询条件
        public string strCompanyID;   //登陆公司
        public string strShowName;    //登陆人姓名
        public string strDeptName;    //登陆人部门
        private string strOldHeader = ""; //旧列头
        private string strNewHeader = ""; //新列头       
        #endregion
        
        /// <summary>
        /// Supplies the visible-range code and the GID lists that Page_Load turns into strRange.
        /// </summary>
        private RangeDA RangeDA = new RangeDA(); //设定数据范围的类
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 登陆验证
            // Without a USERID the request is transferred to the error page and returns, so no
            // handler runs and nothing else is written.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The next three session values are optional; a missing one leaves the field null, and
            // a null strCompanyID concatenates into the SQL below as an empty company id.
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
            #endregion
            #region 获取权限范围
            // Maps the range code to a WHERE fragment: "0" gives no restriction, "1" limits to the
            // GIDs from GetCRMClientListCompany, "3" to those from GetCRMClientListPerson. Those
            // results are pasted inside IN(...), so they must already be an SQL value list.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(),"modCRMClientList");
            if (strRange.Trim().Equals("0"))
	        {
                strRange = "";
	        }
            else if (strRange.Trim().Equals("1"))
	        {
                strRange = " and GID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
	        }
            else if (strRange.Trim().Equals("2"))
	        {
                
	        }
            else if (strRange.Trim().Equals("3"))
	        {
                strRange = " and GID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
	        }
            else if (strRange.Trim().Equals("4"))
	        {
                
		        // "1<0" is never true, so for code "4" every count is 0 and every list is empty.
		        strRange =" and 1<0";
	        }
            else
	        {
                
                // Any unrecognised code gets the same always-false condition as "4".
                strRange = " and 1<0";
	        }
            #endregion

            #region 获取查询条件及当前参数
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse has no guard here; a non-numeric cur_page or show_page throws a
                // FormatException out of Page_Load.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // An empty or whitespace-only gids leaves strgids as "", which every GID-based action
            // treats as "nothing selected" and answers with an empty string.
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim()!="")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }

            // Reset on every request, so the filter fragment is built only from this request's
            // query string and never carries over.
            ViewState["hid_sel"] = "";

            if (Request.QueryString["sale"] != null && Request.QueryString["sale"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new UnicodeEncoding();
                strsale =converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["sale"].ToString().Trim())));
                // Doubling single quotes keeps the name inside the SQL string literal; the
                // surrounding % signs make it a contains match.
                ViewState["hid_sel"] += " and (sale like '%" + strsale.Replace("'", "''") + "%')"; //成员销售代表
            }

            if (Request.QueryString["tbname"] != null && Request.QueryString["tbname"].ToString().Trim() != "") //查询输入的内容-客户代号或名称
            {
                System.Text.UnicodeEncoding converter = new UnicodeEncoding();
                string tbname = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbname"].ToString().Trim())));
                tbname = tbname.Replace("'", "''");
                // One search box matches either the short name or the description column.
                ViewState["hid_sel"] += " and (SHORTNAME like '%" + tbname + "%' or DESCRIPTION like '%" + tbname + "%')";
            }
                        
            #endregion

            #region 根据参数判断执行类型并执行

            string strList = "";    //列名
           
            // A request without "handle" writes nothing. The handler names are all different, so
            // at most one branch writes to the response even though the checks are split into
            // separate if statements.
            if (strHandle != null)
            {
                if (strHandle.Equals("list")) //初始加载列表 ,记录数
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strList = "-2";
                    }
                }

                if (strHandle.Trim().ToLower().Equals("setting")) //获取设置
                {
                    // Writes the saved column layout as JSON, or "-3" when the user has no usable
                    // setting.
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page")) //获取记录数
                {
                    // Writes the total row count for the current range and filters, which the grid
                    // uses together with the "list" pages.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list")) //获取数据
                {
                    // Page size comes first, page number second, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; they are unescaped the same way as the search
                    // filters before matching against saved descriptions.
                    if(Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding EnCode = new UnicodeEncoding();
                        strOldHeader = EnCode.GetString(EnCode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = EnCode.GetString(EnCode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // "-1" tells the caller a header parameter was missing; no setting is read
                        // or changed.
                        Response.Write("-1"); //抬头更新-列名或新列头为空
                    }
                }

                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("setassign"))
                {
                    Response.Write(SetAssign());
                }
                else if (strHandle.Trim().ToLower().Equals("issaleman"))
                {
                    // getissaleman writes its own XML response and sets the content type, so its
                    // result is not passed to Response.Write here.
                    getissaleman();
                }
                else if (strHandle.Trim().ToLower().Equals("isjhcu"))
                {
                    Response.Write(setisjhcu());
                }
                else if (strHandle.Trim().ToLower().Equals("isjhcuupdate"))
                {
                    Response.Write(setisjhcuupdate());
                }

            }
            else
            {
                strList = "-1"; //没有进入的类型
            }
            #endregion
        }
        #region 客户转正
        /// <summary>
        /// 客户转正
        /// </summary>
        /// <returns></returns>
        protected string setisjhcuupdate()
        {
            // Stays empty when no GIDs were given, which the caller receives as an empty response.
            string strYesOrNo = "";
            EntityDA.CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
            if (strgids.Trim() != "")
            {
                // Builds an SQL value list from the raw GIDs, e.g. "G1,G2" becomes "G1','G2" and
                // then "'G1','G2'" on the next line; quotes inside a GID are doubled first.
                string tempstrgids = strgids.Replace("'", "''").Replace(",", "','");
                tempstrgids = "'" + tempstrgids + "'";
                string[] strarrID = strgids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // The whole list is updated in one call, with the logged-in user's display name
                // passed alongside.
                int intupdateisjhcu = CRMInfoClientDA.SetIsJHCUupdate(tempstrgids.Trim(), strShowName);
                // Any result below 1 counts as failure. The number reported is the count of GIDs
                // sent, not the number of rows the call changed.
                if (intupdateisjhcu < 1)
                {
                    strYesOrNo = strYesOrNo + "有" + strarrID.Length + "个客户转正失败！";
                }
                else
                {
                    strYesOrNo = strYesOrNo + "有" + strarrID.Length + "个客户转正成功！";
                }
            }
            return strYesOrNo;
        }
        /// <summary>
        /// 申请客户转正
        /// </summary>
        /// <returns></returns>
        protected string setisjhcu()
        {
            // Collects one or two messages: the outcome of the update and, when some clients
            // already exist in the other database, an overwrite question.
            string strYesOrNo = "";
            EntityDA.CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
            EntityDA.T_ALL_DA T_ALL_DA = new T_ALL_DA();
            if (strgids.Trim() != "")
            {
                string tempstrgids = strgids.Replace("'", "''").Replace(",", "','");
                tempstrgids = "'" + tempstrgids + "'";
                // Precondition: every selected client must have ISJHCU equal to 1. Any selected
                // row with another value makes the count non-zero and the method refuses before
                // changing anything.
                string strsql = "select count(*) as num from [crm_info_client] where GID in (" + tempstrgids.Trim() + ") and ISJHCU<>1";
                string strnum = T_ALL_DA.GetStrSQL("num", strsql);
                if (strnum.Trim() == "0")
                {
                    string tempIDNO = "";
                    string tempotherIDNO="";
                    String[] strarrID =strgids.Trim().Split(new String[] { "," },StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < strarrID.Length; i++)
                    {
                        // The app setting crmCsDataName names another database. Its t_crm_client
                        // table is searched for a row whose [客户简称] equals this client's SHORTNAME.
                        string strpoolDataName = System.Configuration.ConfigurationSettings.AppSettings["crmCsDataName"].ToString();
                        strsql="select count(*) as num from ["+strpoolDataName+"].[dbo].[t_crm_client] where [客户简称]=(select top 1 SHORTNAME from [crm_info_client] where GID='"+strarrID[i].ToString().Trim().Replace("'", "''")+"' and ISJHCU=1)";
                        strnum = CRMInfoClientDA.GetStrSQL("num", strsql);
                        // No match puts the GID into a quoted list to be updated now. A match puts
                        // it into an unquoted list that is only reported back to the caller.
                        if (strnum.Trim()=="0")
                        {
                            tempIDNO = tempIDNO + ",'" + strarrID[i].ToString().Trim().Replace("'", "''") + "'";
                        }
                        else
                        {
                            tempotherIDNO=tempotherIDNO + "," + strarrID[i].ToString().Trim();
                        }
                    }
                    if (tempIDNO.Trim() != "")
                    {
                        // Both lists are built with a leading comma; Substring(1) drops it, e.g.
                        // ",'G1','G2'" becomes "'G1','G2'".
                        tempIDNO = tempIDNO.Trim().Substring(1);
                        string tempTempIDNO = tempIDNO.Trim();
                        string[] strarrTempID =
                            tempTempIDNO.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        // Only the clients with no match in the other database are updated here;
                        // the matched ones are left unchanged.
                        int intIsJHCU = CRMInfoClientDA.SetIsJHCU(tempIDNO.Trim(), strShowName);
                        if (intIsJHCU < 1)
                        {
                            strYesOrNo = strYesOrNo + "有" + strarrTempID.Length + "个客户转正失败！";
                        }
                        else
                        {
                            strYesOrNo = strYesOrNo + "有" + strarrTempID.Length + "个客户转正成功！";
                        }
                    }
                    if(tempotherIDNO.Trim()!="")
                    {
                        tempotherIDNO = tempotherIDNO.Substring(1);
                        string tempTempotherIDNO = tempotherIDNO.Trim();
                        string[] strarrTempID =
                            tempTempotherIDNO.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries); 
                        // The message ends with the bare GID list, e.g. "G3,G4", so the caller can
                        // tell which clients already have data in the other database.
                        strYesOrNo = strYesOrNo +"有"+ strarrTempID.Length + "个客户已有信息，是否覆盖原信息？"+tempotherIDNO;
                    }
                }
                else
                {
                    return "有已转正或未申请转正的客户，不允许转正！";
                }
               
            }
            return strYesOrNo;
        }
        #endregion
        #region 删除多条记录
        /// <summary>
        /// 删除多条记录
        /// </summary>
        protected string getisdel()
        {
            // Returns "" both when nothing was selected and when the delete succeeded; any other
            // text is an error message.
            EntityDA.T_ALL_DA T_ALL_DA = new T_ALL_DA();
            if (strgids.Trim() != "")
            {
                // Overwrites the strgids field with the quoted list, e.g. "G1,G2" becomes
                // "'G1','G2'" after the next line.
                strgids = strgids.Replace("'", "''").Replace(",", "','");
                strgids = "'" + strgids + "'"; //拼接删除的项
                // Counts selected clients whose SALE equals the display name of an enabled,
                // non-deleted user of the login company whose issaleman attribute is 'true'. Any
                // such client blocks the whole delete.
                string strsql = "select count(*) as num from crm_info_client where gid in(" + strgids.Trim() + ") and SALE in (select SHOWNAME from [user] where (GID in(select USERID from user_company where COMPANYID='" + strCompanyID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute where [NAME]='issaleman') and value='true')) and ISDISABLE=0 and ISDELETED=0))";
                string strnum = T_ALL_DA.GetStrSQL("num", strsql);
                if (strnum.Trim()=="0")
                {
                    EntityDA.CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
                    //判断选中的是否有销售，如果有不允许删除
                    bool isSuccess = CRMInfoClientDA.DeleteList(strgids.Trim());
                    // Success falls through to the final return "", so the caller sees an empty
                    // response.
                    if (isSuccess)
                    {

                    }
                    else
                    {
                        return "删除失败！";
                         
                    }
                }
                else
                {
                    return "有已经分配销售的客户，不允许删除！";
                }
                
                
            }
            return "";         
        }
        #endregion
        #region 个人分配给客户
        /// <summary>
        /// 分配客户  设置 - 获取有用姓名列表组件记录
        /// </summary>
        /// <returns></returns>
        protected void getissaleman()
        {
            // Builds an XML list of <option> elements inside a <complete> root for a selection
            // control; the empty format argument on the next line but one just yields
            // "<complete>".
            StringBuilder sb_xml = new StringBuilder();
            sb_xml.Append("<?xml version=\"1.0\" ?>");
            sb_xml.AppendFormat("<complete{0}>", "");
            // Offers the company's enabled sales users, plus anyone whose display name is already
            // the sale on some client, so existing assignees stay selectable.
            string strsql = "select CODENAME,SHOWNAME from [user] where (GID in(select USERID from user_company where COMPANYID='" + strCompanyID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute where [NAME]='issaleman') and value='true')) and ISDISABLE=0 and ISDELETED=0) or SHOWNAME in (select sale from crm_info_client)";
            EntityDA.T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet da = T_ALL_DA.GetAllSQL(strsql);
            string tempCODENAME = "";
            if (da != null)
            {
                foreach (DataRow dr in da.Tables[0].Rows)
                {
                    // A row is skipped only when both CODENAME and SHOWNAME are blank.
                    if (dr["CODENAME"].ToString().Trim() != ""||dr["SHOWNAME"].ToString().Trim()!="")
                    {
                        // The label reads "CODENAME | SHOWNAME" while the option value is CODENAME
                        // alone.
                        tempCODENAME = dr["CODENAME"].ToString().Trim() + " | " + dr["SHOWNAME"].ToString().Trim();
                        sb_xml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["CODENAME"].ToString().Trim(), tempCODENAME);
                    }
                }
            }
            // A trailing empty option is always added, so the list is never empty and the user can
            // pick no one.
            sb_xml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb_xml.Append("</complete>");
            // Every ampersand is turned into &amp; after the whole string is built, so names
            // containing "&" parse.
            string tempxml = sb_xml.ToString().Replace("&", "&amp;");
            System.Xml.XmlDocument xml_doc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch any external resource the text refers
            // to.
            xml_doc.XmlResolver = null;
            try
            {
                // A parse failure is swallowed; the response below is written from xml_doc either
                // way.
                xml_doc.LoadXml(tempxml);
            }
            catch (Exception)
            {
            }
            Response.ContentType = "text/xml";
            Response.Write(xml_doc.OuterXml.ToString());
        }
        /// <summary>
        /// 点击添加按钮，写入数据
        /// </summary>
        protected string SetAssign()
        {            
            // Collects one failure message per client; an empty result means every assignment call
            // returned empty text.
            string strYesOrNo = "";
            if (strgids.Trim() != "")
            {
                string[] strarr = strgids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for(int i=0;i<strarr.Length;i++)
                {
                    // Each GID gets its own CRMInfoClientDA call with strsale as the new sale and
                    // the logged-in display name as the operator. A non-empty return from the call
                    // names the client that failed.
                    EntityDA.CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
                    string strTemp = CRMInfoClientDA.SetAssign(strarr[i].ToString().Trim(), strsale,strShowName);
                    if (strTemp.Trim() != "")
                    {
                        strYesOrNo = strYesOrNo + "客户“" + strTemp + "”分配失败！";
                    }
                }
            }
            return strYesOrNo;        
        }
        #endregion
        #region 更新列抬头
        /// <summary>
        /// 更新列抬头
        /// </summary>
        /// <param name="tempOldHeader">旧列头</param>
        /// <param name="tempNewHeader">新列头</param>
        /// <returns>1-成功  -1-新旧列头不能为空 -2-抬头保持出错 -3-内部错误</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns the result of UpdateUserSetting, or -3 when the user has no saved setting or
            // the setting has no GID.
            int iCheck = 0;

            UserSettingDA UserSettingDA = new UserSettingDA();
            
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID,strType);
            GridEntity GridEntity = null;
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    // The stored XML is parsed into a GridEntity, edited, and serialised again
                    // with GetUserSettingXml, so those two methods must agree on element order.
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    foreach (GridColumnEntity gridColumnEntity in GridEntity.Columns)
                    {
                        // Only the first column whose description equals the old header exactly is
                        // renamed. With no match the setting is still saved, unchanged.
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    UserSettingEntity.Xml = GetUserSettingXml(GridEntity).OuterXml;
                    iCheck = UserSettingDA.UpdateUserSetting(UserSettingEntity);
                }
                else
                {
                    iCheck = -3;
                }
            }
            else
            {
                iCheck = -3;
            }

            return iCheck;
        }
        #endregion
        /// <summary>
        /// 设置-液面显示个数-列表-获取Json
        /// </summary>
        /// <returns>Json数据</returns>
        private string GetUserSettingJson()
        {
            // Produces "-3" in the same cases UpdateColumnHeader does: no setting, or a setting
            // without a GID.
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder sb_json = new StringBuilder();
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    sb_json.Append("{");
                    // "show" is the saved rows-per-page value (PagePreCount), not the default page
                    // size.
                    sb_json.Append("\"show\":" + GridEntity.PagePreCount + ",");
                    sb_json.Append("\"columns\":");
                    int iSeqIndex = 0; //定义排序属性
                    StringBuilder sb_columns = new StringBuilder();
                    // Emits columns ordered by their Index. iSeqIndex runs from 0 to Count-1, and
                    // for each value the first column with that Index is taken. A column whose
                    // Index is not below the column count is never emitted: with three columns,
                    // one with Index 8 is skipped.
                    while (GridEntity.Columns.Count > iSeqIndex)
                    {
                        foreach (GridColumnEntity gridColumnEntity in GridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == iSeqIndex)
                            {
                                StringBuilder sbxml = new StringBuilder();
                                sbxml.Append("{\"name\":\"" + gridColumnEntity.Name + "\",");
                                sbxml.Append("\"description\":\"" + gridColumnEntity.Description + "\",");
                                sbxml.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                sbxml.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                sbxml.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());
                                sb_columns.Append(sbxml.ToString() + "},");
                                break;
                            }
                        }
                        iSeqIndex++;
                    }
                    // Every column is written with a trailing comma; the last one is removed
                    // before wrapping the list in brackets.
                    string filterColumns = sb_columns.ToString().Trim();
                    if (filterColumns.EndsWith(","))
                    {
                        filterColumns = filterColumns.Substring(0, filterColumns.Length - 1);
                    }
                    filterColumns = "[" + filterColumns + "]";
                    sb_json.Append(filterColumns);
                    sb_json.Append("}");
                    //Json示例：{"show":20,"columns":[{"name":"EnquiryID","description":"报价号","index":0,"width":200,"visible":1},{"name":"InAdviceNo","description":"索引编号","index":1,"width":200,"visible":1},{"name":"ContractNo","description":"合同号","index":8,"width":200,"visible":0}]}
                }
                else
                {
                    sb_json.Append("-3");
                }
            }
            else
            {
                sb_json.Append("-3");
            }

            return sb_json.ToString();
        }
        /// <summary>
        /// 设置-列表设置-获取自定义列相关的属性
        /// </summary>
        /// <param name="strXml">xml字符串</param>
        /// <returns>自定义列实体</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // A null resolver keeps LoadXml from fetching anything the stored text refers to.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                // Parsing is purely positional; element names are never checked. The root's
                // children must be, in order: GID, userid, create-time, columns, group-by, and
                // page. GetUserSettingXml writes no XML declaration, so ChildNodes[0] is that
                // root.
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Reads the time back with the current culture, matching the culture-dependent
                // ToString used when GetUserSettingXml wrote it.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                int count = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();

                    // Each column's children are read by position as name, description, index,
                    // width, visible; a missing child or a non-numeric value throws.
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();

                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    gridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());

                    gridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());

                    gridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gridColumns.Add(gridColumnEntity);
                }

                gridEntity.Columns = gridColumns;

                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                // The page element holds page-default first and page-pre second.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());

                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse error is rethrown to the caller, so a malformed stored setting fails
                // the whole request.
                throw ex;
            }

            return gridEntity;
        }
        #region 根据查询条件返回总记录数
        /// <summary>
        /// 根据查询条件返回总记录数
        /// </summary>
        /// <returns>当前登录人在特定条件下的总记录数</returns>
        private int GetPageInfo()
        {
            LogDA LogDA = new LogDA();
            StringBuilder sb_Sql = new StringBuilder();
            
            // Uses the same range and filter fragments as GetLogContent, so the total matches the
            // rows that the pages list.
            string strsql = string.Format("SELECT COUNT(*) FROM crm_info_client WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + "");
            int EnquiryForEXPAndFCRecordCount = LogDA.GetPageTotal(strsql);

            return EnquiryForEXPAndFCRecordCount;
        }
        #endregion

        #region 客户列表-获取客户信息列表
        /// <summary>
        /// 客户列表-获取客户信息列表
        /// </summary>
        /// <returns>历史-操作记录列表Json</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA LogDA = new LogDA();
            StringBuilder sb_json = new StringBuilder();
            string mTopSql = "";
            string mNotInTopSql = "";
            string strForJson = "";
            // Both page size and page number must be above 0; otherwise the query below returns no
            // rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 is just the first tempShowPage rows by OPTIME, newest first. The CASE
                    // expressions turn ISJHCU 0, 1 and any other value into three status labels,
                    // blank out placeholder phone and fax values, and show STLNAME '0' as RMB and
                    // anything else as USD.
                    strForJson = string.Format("SELECT {0} GID,(case ISJHCU when 0 then '未转正' when 1 then '申请转正' else '已转正' end) as ISJHCU,CODENAME,SHORTNAME,DESCRIPTION,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME FROM crm_info_client WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME DESC", "top " + tempShowPage);
                }
                else
                {

                    // Later pages skip rows with NOT IN. For example, size 20 and page 3 give an
                    // inner TOP 40 list of GIDs to exclude and an outer TOP 20, i.e. rows 41 to 60
                    // in OPTIME order.
                    mNotInTopSql = "top " + (tempShowPage * (tempCurPage - 1));
                    mTopSql = "top " + tempShowPage;
                    // strRange and the filter each begin with " and", so after "GID NOT IN (...)"
                    // they extend the same WHERE clause. The filter therefore applies both to the
                    // excluded rows and to the returned rows.
                    strForJson = string.Format("SELECT GID,(case ISJHCU when 0 then '未转正' when 1 then '申请转正' else '已转正' end) as ISJHCU,CODENAME,SHORTNAME,DESCRIPTION,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME FROM (SELECT {1} * FROM crm_info_client WHERE GID NOT IN (SELECT {0} GID FROM crm_info_client where 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME desc) " + strRange +ViewState["hid_sel"].ToString().Trim()+ " ORDER BY OPTIME desc) AS A", mNotInTopSql, mTopSql);
                }
                
            }
            else
            {
                // "1>1" is always false, so this returns the column layout with no rows and the
                // output is "{rows:[]}".
                strForJson = " SELECT GID,(case ISJHCU when 0 then '未转正' when 1 then '申请转正' else '已转正' end) as ISJHCU,CODENAME,SHORTNAME,DESCRIPTION,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME FROM crm_info_client WHERE 1>1 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY OPTIME desc";
            }
            // Columns are reordered and trimmed to the user's saved layout before output; the GID
            // stays first.
            DataTable dt = GetSqlDataIndex(LogDA.GetExcuteSql(strForJson).Tables[0]);
            sb_json.Append("{");
            sb_json.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row becomes {id:"GID",data:["0",...]}. The leading "0" fills the grid's
                // first cell before the real columns. The keys rows, id and data are unquoted, so
                // the consumer must accept that object form.
                sb_json.Append("{id:\"" + EscapeJsonValue(dt.Rows[i][0].ToString()) + "\",");
                sb_json.Append("data:[");
                sb_json.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb_json.Append("\"" + EscapeJsonValue(dt.Rows[i][j].ToString()) + "\"");
                        
                    }
                    else
                    {
                        sb_json.Append("\"" + EscapeJsonValue(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Rows are separated by commas, with none after the last row.
                if (i == dt.Rows.Count - 1)
                {
                    sb_json.Append("]}");
                }
                else
                {
                    sb_json.Append("]},");
                }
            }
            sb_json.Append("]");
            sb_json.Append("}");
            return sb_json.ToString();
        }
        #endregion

        private static string EscapeJsonValue(string value)
        {
            // Only backslash and double quote are escaped. Backslashes are handled first so the
            // ones added for quotes are not doubled again: a"b\ becomes a\"b\\.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        #region 出口业务备案表列表密码框获取数据
        /// <summary>
        /// 出口业务备案表列表密码框获取数据
        /// </summary>
        /// <returns></returns>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA LogDA = new LogDA();
            // Builds rows from the count query with the same range and filter. For each row, id is
            // column 0 and every other column is written twice: as name/value pairs in userdata
            // and as a plain data array.
            string strSql = string.Format("SELECT COUNT(*) FROM crm_info_client WHERE 1=1 " + strRange + ViewState["hid_sel"].ToString().Trim());
            DataTable dt = LogDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder sb_json = new StringBuilder();
            StringBuilder sb_json_user = new StringBuilder();
            StringBuilder sb_json_data = new StringBuilder();
            sb_json.Append("{");
            sb_json.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb_json.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb_json_user.Append("userdata:{");
                sb_json_data.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb_json_user.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        sb_json_data.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb_json_user.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        sb_json_data.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                sb_json_user.Append("}");
                sb_json_data.Append("]");
                sb_json.Append(sb_json_user.ToString() + ",");
                sb_json.Append(sb_json_data);
                if (i == dt.Rows.Count - 1)
                {
                    sb_json.Append("}");
                }
                else
                {
                    sb_json.Append("},");
                }
            }
            sb_json.Append("]");
            sb_json.Append("}");
            return sb_json.ToString();
        }
        #endregion
 
        #region 获取新的报价有序号列表
        /// <summary>
        ///获取新的报价有序号列表
        /// </summary>
        /// <returns></returns>
        private System.Data.DataTable GetSqlDataIndex(System.Data.DataTable tempTable)
        {
            // Returns the query result unchanged when the user has no saved setting or the setting
            // has no GID.
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity GridEntity = null;
            StringBuilder sb_json = new StringBuilder();
            DataTable dtTempTable = new DataTable();
            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);
                    int iSeqIndex = 0; //定义排序属性
                    StringBuilder sb_columns = new StringBuilder();
                    // Column 0 (GID) is always copied first, one new row per source row, so the
                    // later columns can be filled by row position.
                    dtTempTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow dr = dtTempTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        dtTempTable.Rows.Add(dr);
                    }
                    // Walks Index values 0 to Count-1 and appends the result column whose name
                    // matches the setting column with that Index. For example, CODENAME at 0 and
                    // SALE at 1 give GID, CODENAME, SALE. Result columns not named in the settings
                    // are dropped.
                    while (GridEntity.Columns.Count > iSeqIndex)
                    {
                        foreach (GridColumnEntity gridColumnEntity in GridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == iSeqIndex)
                            {
                                // The search starts at 1, so the GID column copied above is never
                                // added a second time.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        dtTempTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // Values are stored as strings into a column with the
                                            // source DataType, so the DataTable converts them back
                                            // to that type.
                                            dtTempTable.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        iSeqIndex++;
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
            return dtTempTable;
        }
        #endregion
        #region 生成列表自定义设置Xml
        /// <summary>
        /// 生成列表自定义设置Xml
        /// </summary>
        /// <param name="gridEntity">列表设置实体</param>
        /// <returns>列表设置Xml文档</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in exactly the order GetSettingXml reads them by position;
            // reordering or inserting elements here would break that parser.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement userSettings = xmlDocument.CreateElement("user-settings");
            XmlElement GID = xmlDocument.CreateElement("GID");
            GID.InnerText = gridEntity.GID;
            userSettings.AppendChild(GID);
            XmlElement userID = xmlDocument.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userID);
            XmlElement createTime = xmlDocument.CreateElement("create-time");
            // CreateTime is written with the current culture, and GetSettingXml parses it back
            // with DateTime.Parse.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);
            XmlElement columns = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement column = xmlDocument.CreateElement("column");

                XmlElement columnName = xmlDocument.CreateElement("name");
                columnName.InnerText = gridColumnEntity.Name;
                column.AppendChild(columnName);

                XmlElement columnDescription = xmlDocument.CreateElement("description");
                columnDescription.InnerText = gridColumnEntity.Description;
                column.AppendChild(columnDescription);

                XmlElement columnIndex = xmlDocument.CreateElement("index");
                columnIndex.InnerText = gridColumnEntity.Index.ToString();
                column.AppendChild(columnIndex);

                XmlElement columnWidth = xmlDocument.CreateElement("width");
                columnWidth.InnerText = gridColumnEntity.Width.ToString();
                column.AppendChild(columnWidth);

                XmlElement columnVisible = xmlDocument.CreateElement("visible");
                columnVisible.InnerText = gridColumnEntity.VisibleState.ToString();
                column.AppendChild(columnVisible);

                columns.AppendChild(column);
            }
            userSettings.AppendChild(columns);

            XmlElement groupBy = xmlDocument.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = xmlDocument.CreateElement("page");

            // page-default must come before page-pre, because GetSettingXml reads them as the
            // first and second children of page.
            XmlElement pageDefault = xmlDocument.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xmlDocument.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            userSettings.AppendChild(page);

            xmlDocument.AppendChild(userSettings);

            return xmlDocument;
        }
        #endregion
        
    }
}

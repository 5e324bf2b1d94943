/*
 * Serves AJAX requests for a grid of confirmed FCL rows from crm_price_carrier, choosing the
 * action from the handle query parameter. Page_Load reads the session user and turns the user's
 * visible-range code into a WHERE fragment. It then builds a filter string in ViewState["hid_sel"]
 * from the query parameters and runs the setting, page, list, rename or excel branch, each writing
 * plain text to the response. The user's grid layout is stored as XML in a user-setting record
 * keyed by user and strType. GetSettingXml parses that XML, GetUserSettingXml writes it back, and
 * the list branch uses it to reorder and trim result columns. strRange and hid_sel must both be
 * set before any query is built, because every SQL string here appends them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.Xml;

using CalbeRo;
using CalbeRo.EntityDA;

namespace CalbeRo.PriceCarrier
{
    public class CrmPriceCarrierSellListGridSource : System.Web.UI.Page
    {
        #region 页面变量声明
        /// <summary>
        /// One-based page number from cur_page; it stays 0 when the parameter is absent, which
        /// sends GetLogContent to its empty-result query.
        /// </summary>
        private int iCurrentPage;       //页码数
        /// <summary>
        /// Rows per page from show_page; like the page number, it stays 0 when absent.
        /// </summary>
        private int iShowPage;          //显示条数
        /// <summary>
        /// Trimmed, lower-cased handle parameter; when it is null, no action branch runs and
        /// nothing is written.
        /// </summary>
        private string strHandle;       //处理类型

        /// <summary>
        /// Trimmed session USERID; when it is null, the request is refused with "-1" before any
        /// query runs.
        /// </summary>
        public string strUserID;        //帐户ID
        /// <summary>
        /// Set only in the rename branch, from the decoded old_header parameter.
        /// </summary>
        private string strOldHeader;    //旧列名称
        private string strNewHeader;    //新列名称

        public string strCompanyID;     //部门ID
        public string strShowName;      //登录名称
        public string strDeptName;      //显示名称
        #endregion 页面变量声明

        #region 页面类型声明
        /// <summary>
        /// Setting type passed with strUserID to GetUserSettingByUserIDType, so every settings read
        /// and write on this page goes to the same record.
        /// </summary>
        private string strType = "26";   //视窗类型
        #endregion 页面类型声明

        #region 变量声明
        /// <summary>
        /// Decoded strsel parameter. Only its emptiness is used: empty text blocks the excel branch
        /// and makes the list query return no rows. Its text never enters the SQL.
        /// </summary>
        public string strSel = "";       //查询条件
        #endregion 变量声明

        #region 实例化对象
        /// <summary>
        /// After Page_Load this is either empty or a fragment starting with " and ", appended after
        /// the fixed WHERE clause of every query.
        /// </summary>
        private string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        UnicodeEncoding unicode = new UnicodeEncoding();
        #endregion 实例化对象

        #region Page_Load
        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is read only when present; only USERID is required for the
            // request to proceed.
            if (Session["USERID"] != null)
            { strUserID = Session["USERID"].ToString().Trim(); }
            if (Session["SHOWNAME"] != null)
            { strShowName = Session["SHOWNAME"].ToString(); }
            if (Session["COMPANYID"] != null)
            { strCompanyID = Session["COMPANYID"].ToString(); }
            if (Session["DEPTNAME"] != null)
            { strDeptName = Session["DEPTNAME"].ToString(); }

            // The "-1" response and early return keep every later step from running with a null
            // user ID.
            if (strUserID == null)
            {
                Response.Write("-1");
                return;
            }
            //公共权限
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCrmPriceCarrierSellList");
            // Maps the visibility code to a filter. "0" adds no restriction. "1", "2" and "3"
            // restrict GID to the list returned by the matching RangeDA method; for example, "2"
            // gives " and GID in(<list>)". "4" and any other value give " and 1<0", which matches
            // no rows.
            if (strRange.Trim().Equals("0"))
            { strRange = ""; }
            else if (strRange.Trim().Equals("1"))
            { strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListCompany(strUserID.Trim()) + ")"; }
            else if (strRange.Trim().Equals("2"))
            { strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListDEPT(strUserID.Trim()) + ")"; }
            else if (strRange.Trim().Equals("3"))
            { strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListPerson(strUserID.Trim()) + ")"; }
            else if (strRange.Trim().Equals("4"))
            { strRange = " and 1<0"; }
            else { strRange = " and 1<0"; }

            //初始化参数
            if (Request.QueryString["handle"] != null)
            { strHandle = Request.QueryString["handle"].ToString().Trim().ToLower(); }
            // int.Parse throws on a non-numeric value; an absent parameter leaves the field at 0.
            if (Request.QueryString["cur_page"] != null)
            { iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim()); }
            if (Request.QueryString["show_page"] != null)
            { iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim()); }
          
            // Rebuilt on every request. Each non-empty filter adds " and column='value'" with
            // single quotes doubled; for example, carrier A'B becomes " and carrier='A''B'".
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")
            {
                // The carrier value is unescaped, trimmed before decoding, and matched exactly,
                // not with LIKE.
                string unicodeStr = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and carrier='" + unicodeStr.Replace("'", "''") + "'";
            }
            // The podload filter follows the same decode, quote-doubling and exact-match rule as
            // carrier.
            if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
            {
                string unicodeStr = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and podload='" + unicodeStr.Replace("'", "''") + "'";
            }
            // The portdischarge filter follows the same pattern.
            if (Request.QueryString["portdischarge"] != null && Request.QueryString["portdischarge"].ToString().Trim() != "")
            {
                string unicodeStr = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["portdischarge"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and portdischarge='" + unicodeStr.Replace("'", "''") + "'";
            }
            // The destination filter follows the same pattern and compares against the DESTINATION
            // column.
            if (Request.QueryString["destination"] != null && Request.QueryString["destination"].ToString().Trim() != "")
            {
                string unicodeStr = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and DESTINATION='" + unicodeStr.Replace("'", "''") + "'";
            }
            // The lane filter follows the same pattern.
            if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
            {
                string unicodeStr = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lane='" + unicodeStr.Replace("'", "''") + "'";
            }

            // Always appended last, so hid_sel is never empty after this point. It repeats the
            // LOCKFLAG=1 condition that every query string already carries.
            this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lockflag='1'";//只显示已确认

            // Decoded the same way as the filters, but kept out of hid_sel and used only as a
            // non-empty switch.
            if (Request.QueryString["strsel"] != null && Request.QueryString["strsel"].ToString().Trim() != "")
            { strSel = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["strsel"].ToString().Trim()))); }
            string strResult = "";          //返回结果

            #region 处理ajax请求
            // The branches are separate ifs rather than else-ifs. Because the handle values are
            // distinct, at most one of them writes to the response.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)     //未知错误
                    { strResult = "-2"; }
                }

                //用户配置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes either the column-configuration JSON or "-3" when the user has no
                    // stored setting.
                    Response.Write(GetUserSettingJson());
                }
                //页码基础
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the integer that GetPageInfo returns as plain text.
                    Response.Write(GetPageInfo().ToString());
                }
                //列表数据
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments go rows-per-page first, then page number, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //列重命名
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present, otherwise the response is "-1". The headers
                    // are unescaped but not trimmed, while stored descriptions are trimmed by
                    // GetSettingXml, so the old header must match exactly.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding enc = new UnicodeEncoding();
                        strOldHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes the integer result: -3 when no setting exists, otherwise the
                        // value from UpdateUserSetting.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                //导出Excel
                if (strHandle.Trim().ToLower().Equals("excel") && strSel.Trim() != "")
                {
                    string strSQL = "";

                    // Same columns, filters and ETD-descending order as the list query, but
                    // without GID and without TOP, so it covers every matching row. The statement
                    // text itself becomes the response.
                    strSQL = "SELECT ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,[20GP1] as D_20GP1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[45HQ1] as D_45HQ1,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,COMMODITY,REMARK,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where LOCKFLAG=1 and TYPE='FCL' " +strRange+ this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";

                    Response.Write(strSQL);
                }
            }
            else
            {
                // With no handle, nothing is written, so the response body is empty.
                strResult = "-1";
            }
            #endregion 处理ajax请求
        }
        #endregion Page_Load

        #region 更新列名称
        /// <summary>
        /// 更新列名称
        /// </summary>
        /// <param name="tempOldHeader">旧列名称</param>
        /// <param name="tempNewHeader">新列名称</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Stays 0 until a result is known; -3 means no usable setting record was found.
            int iResult = 0;                    //修改列名结果

            //初始化参数
            UserSettingDA UserSettingDA = new UserSettingDA();
            // Looks up the single setting record for this user and strType; a null record or a
            // null GID both end with -3.
            Models.UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity GridEntity = null;

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    // GetSettingXml rethrows on malformed XML, so a bad stored layout raises an
                    // exception out of the page instead of returning a code.
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);

                    // Only the first column whose Description equals the old header is renamed. If
                    // none match, the layout is still re-serialized and saved unchanged.
                    foreach (Models.GridColumnEntity Columns in GridEntity.Columns)
                    {
                        if (Columns.Description.Equals(tempOldHeader))
                        {
                            Columns.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Re-serializing always writes a visible element for each column, so a stored
                    // column that had only four children gains a fifth on save.
                    UserSettingEntity.Xml = GetUserSettingXml(GridEntity).OuterXml;
                    iResult = UserSettingDA.UpdateUserSetting(UserSettingEntity);
                }
                else
                { iResult = -3; }
            }
            else
            { iResult = -3; }

            return iResult;
        }
        #endregion 更新列名称

        #region 获取用户DataGrid配置	
        /// <summary>
        /// 获取用户配置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Returns "-3" when the user has no stored setting. Otherwise it returns
            // {"show":PagePreCount,"columns":[...]}, built as text.
            UserSettingDA UserSettingDA = new UserSettingDA();
            Models.UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity GridEntity = null;
            StringBuilder strBuilder = new StringBuilder();

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);

                    strBuilder.Append("{");
                    // "show" carries the stored PagePreCount, not DefaultPrePageCount.
                    strBuilder.Append("\"show\":" + GridEntity.PagePreCount + ",");
                    strBuilder.Append("\"columns\":");

                    //表格列配置
                    int j = 0;
                    StringBuilder tempGridColumnEntity1 = new StringBuilder();
                    // For each j from 0 to Count-1, the inner loop emits the first column whose
                    // Index equals j, which sorts output by Index. For example, Index values A=2,
                    // B=0, C=1 emit B, C, A. A column with an Index outside that range never
                    // appears, and of two columns sharing an Index only the first is output.
                    for (; GridEntity.Columns.Count > j; j++)
                    {
                        foreach (Models.GridColumnEntity Columns in GridEntity.Columns)
                        {
                            if (Columns.Index == j)
                            {
                                //表格列配置
                                StringBuilder tempGridColumnEntity = new StringBuilder();
                                tempGridColumnEntity.Append("{\"name\":\"" + Columns.Name + "\",");
                                // Only the description passes through JavaScriptStringEncode;
                                // name, index, width and visible are inserted as they are.
                                tempGridColumnEntity.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(Columns.Description) + "\",");
                                tempGridColumnEntity.Append("\"index\":" + Columns.Index + ",");
                                tempGridColumnEntity.Append("\"width\":" + Columns.Width + ",");
                                // VisibleState is written as a bare number, so the client receives
                                // its integer value, not true or false.
                                tempGridColumnEntity.Append("\"visible\":" + Columns.VisibleState + "");

                                tempGridColumnEntity1.Append(tempGridColumnEntity.ToString() + "},");

                                break;
                            }
                        }
                    }
                    string strColumnEntity = tempGridColumnEntity1.ToString().Trim();
                    // Removes the comma left after the last column object; when no column matched,
                    // the result is "[]".
                    if (strColumnEntity.EndsWith(","))
                    {
                        strColumnEntity = strColumnEntity.Substring(0, strColumnEntity.Length - 1);
                    }

                    strColumnEntity = "[" + strColumnEntity + "]";

                    //表格列
                    strBuilder.Append(strColumnEntity);

                    strBuilder.Append("}");
                }
                else
                { strBuilder.Append("-3"); }
            }
            else
            { strBuilder.Append("-3"); }

            return strBuilder.ToString();
        }
        #endregion 获取用户DataGrid配置	
        #region XML操作
        /// <summary>
        /// GetSettingXml
        /// </summary>
        /// <param name="strXml">XML</param>
        /// <returns></returns>
        private Models.GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout by position, not by element name. The root's children must be gid,
            // userid, create-time, columns, group-by and page (page-default, page-pre), the order
            // GetUserSettingXml writes. ChildNodes[0] must be the root element, so a leading XML
            // declaration would shift every index.
            XmlDocument xmlDoc = new XmlDocument();
            Models.GridEntity gridEntity = new Models.GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, and GetUserSettingXml writes CreateTime
                // with ToString in the current culture. The value round-trips only while both run
                // under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<Models.GridColumnEntity> IListGridColumnEntity = new List<Models.GridColumnEntity>();
                int iColumnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumnCount; i++)
                {
                    Models.GridColumnEntity GridColumnEntity = new Models.GridColumnEntity();
                    GridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    GridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index and width must be integer text, otherwise int.Parse throws and the
                    // error reaches the caller through the catch below.
                    GridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    GridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional as a fifth child; when it is missing,
                    // VisibleState keeps whatever value a new GridColumnEntity starts with.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        GridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    IListGridColumnEntity.Add(GridColumnEntity);
                }
                gridEntity.Columns = IListGridColumnEntity;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Every parse or missing-node error is passed on to the caller, so no partly
                // filled GridEntity is ever returned.
                throw ex;
            }
            return gridEntity;
        }
        #endregion XML操作
        #region 获取页码信息
        /// <summary>
        /// 获取页码信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Returns whatever LogDA.GetPageTotal yields for the count statement below; the value
            // is written out by the page branch.
            LogDA LogDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            // Uses the same fixed conditions, strRange and hid_sel as the list query. Unlike
            // GetLogContent, it adds no condition when strsel is empty.
            string strCountSQL = string.Format("SELECT COUNT(*) FROM crm_price_carrier where LOCKFLAG=1 and TYPE='FCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim()); 

            int PageTotal = LogDA.GetPageTotal(strCountSQL);
            return PageTotal;
        }
        #endregion 获取页码信息
        #region 获取列表内容
        /// <summary>
        /// 获取运价列表内容
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // An empty strsel appends contradictory conditions, so the list query returns no rows
            // while the column layout still applies.
            if (strSel.Trim() == "") //当查询条件为空， 只显示不存在的条件
            {
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 and 1>2 ";
            }

            LogDA LogDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            //初始化参数
            string strSQL = "";
            string strTopAtom = "";
            string strNotInAtom = "";
            // Both values must be positive; otherwise the 1<0 query returns an empty table with
            // the same columns, giving {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // The first page needs no skipping: TOP n over the filtered rows in ETD-descending
                // order.
                if (tempCurPage == 1)
                {
                    strSQL = string.Format("SELECT {0} GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,[20GP1] as D_20GP1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[45HQ1] as D_45HQ1,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,COMMODITY,REMARK,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where LOCKFLAG=1 and TYPE='FCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC",
                        "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN over the same ordering. For
                    // example, show 20 and page 3 exclude the GIDs of the top 40, then take the
                    // top 20, which are rows 41 to 60.
                    strNotInAtom = "top " + (tempShowPage * (tempCurPage - 1));      //NOT IN
                    strTopAtom = "top " + tempShowPage;      //TOP
                    // GID is selected first because the JSON uses column 0 as the row id and
                    // GetSqlDataIndex keeps it first.
                    strSQL = string.Format("SELECT GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,[20GP1] as D_20GP1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[45HQ1] as D_45HQ1,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,COMMODITY,REMARK,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM " +
                        "(SELECT {1} * FROM crm_price_carrier WHERE LOCKFLAG=1 and TYPE='FCL' and GID NOT IN (SELECT {0} GID FROM crm_price_carrier where LOCKFLAG=1 and TYPE='FCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='FCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ",
                        strNotInAtom, strTopAtom);
                }
            }
            else
            {
                strSQL = "SELECT GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,[20GP1] as D_20GP1,[40GP1] as D_40GP1,[40HQ1] as D_40HQ1,[45HQ1] as D_45HQ1,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,COMMODITY,REMARK,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where 1<0";
            }

            // Reorders and trims the result columns to the user's stored layout; the table is
            // returned unchanged when no setting exists.
            DataTable dtContentSchema = GetSqlDataIndex(LogDA.GetExcuteSql(strSQL).Tables[0]);

            #region Json输出
            // Output shape is {rows:[{id:"GID",data:["v1",...]}]}. The keys rows, id and data are
            // unquoted, so the text is a JavaScript object literal rather than strict JSON.
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dtContentSchema.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dtContentSchema.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");

                // Starts at 1 because column 0 is already emitted as the id.
                for (int j = 1; j < dtContentSchema.Columns.Count; j++)
                {
                    string strTempData = dtContentSchema.Rows[i][j].ToString();
                    // Backslashes are escaped before quotes so the backslashes added for quotes
                    // are not doubled again; for example, a\"b becomes a\\\"b. Line breaks become
                    // two spaces so each value stays on one line.
                    strTempData = strTempData.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    strTempData = strTempData.Replace("\r\n", "  ");
                    strTempData = strTempData.Replace("\n", "  ");
                    if (j == dtContentSchema.Columns.Count - 1)
                    { strBuilder.Append("\"" + strTempData + "\""); }
                    else
                    { strBuilder.Append("\"" + strTempData + "\","); }
                }

                // The last row gets no trailing comma, keeping the array well formed; with zero
                // rows the loop never runs and the result is {rows:[]}.
                if (i == dtContentSchema.Rows.Count - 1)
                    { strBuilder.Append("]}"); }
                else
                    { strBuilder.Append("]},"); }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            #endregion Json输出

            return strBuilder.ToString();
        }

        /// <summary>
        /// 获取带userdata的列表数据
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            if (strSel.Trim() == "") //当查询条件为空， 只显示不存在的条件
            {
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
            }

            LogDA LogDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder strBuilderUserData = new StringBuilder();
            StringBuilder strUserDataColumn = new StringBuilder();

            string strCountSQL = string.Format("SELECT COUNT(*) FROM crm_price_carrier where LOCKFLAG=1 and TYPE='FCL' "+ strRange + this.ViewState["hid_sel"].ToString().Trim());

            DataTable dtContentSchema = LogDA.GetExcuteSql(strCountSQL).Tables[0];

            #region Json输出
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dtContentSchema.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dtContentSchema.Rows[i][0].ToString() + "\",");
                strUserDataColumn.Append("userdata:{");
                strBuilderUserData.Append("data:[");

                for (int j = 1; j < dtContentSchema.Columns.Count; j++)
                {
                    if (j == dtContentSchema.Columns.Count - 1)
                    {
                        strUserDataColumn.Append("\"" + dtContentSchema.Columns[j].ColumnName + "\":\"" + dtContentSchema.Rows[i][j].ToString() + "\"");
                        strBuilderUserData.Append("\"" + dtContentSchema.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUserDataColumn.Append("\"" + dtContentSchema.Columns[j].ColumnName + "\":\"" + dtContentSchema.Rows[i][j].ToString() + "\",");
                        strBuilderUserData.Append("\"" + dtContentSchema.Rows[i][j].ToString() + "\",");
                    }
                }
                strUserDataColumn.Append("}");
                strBuilderUserData.Append("]");
                strBuilder.Append(strUserDataColumn.ToString()+",");
                strBuilder.Append(strBuilderUserData);

                if (i == dtContentSchema.Rows.Count - 1)
                { strBuilder.Append("}"); }
                else
                { strBuilder.Append("},"); }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            #endregion Json输出

            return strBuilder.ToString();
        }
        #endregion 获取列表内容
        #region Datatable按列配置排列
        /// <summary>
        /// Datatable按用户列配置排列
        /// </summary>
        /// <param name="tempTable">Datatable</param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            //初始化参数
            UserSettingDA UserSettingDA = new UserSettingDA();
            // Without a setting record, or with a null GID, the input table is returned as is,
            // with all columns in SQL order.
            Models.UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity GridEntity = null;
            StringBuilder strXmlBuilder = new StringBuilder();
            DataTable tempTableReturn = new DataTable();

            if (UserSettingEntity != null)
            {
                if (UserSettingEntity.GID != null)
                {
                    GridEntity = GetSettingXml(UserSettingEntity.Xml);

                    int j = 0;
                    StringBuilder tempGridColumnEntity1 = new StringBuilder();

                    // GID is copied first and a row is created for every source row. Later columns
                    // are then filled by row position k, so row order matches the query result.
                    tempTableReturn.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow drRows = tempTableReturn.NewRow();
                        drRows[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tempTableReturn.Rows.Add(drRows);
                    }
                    // Uses the same Index-ordered scan as GetUserSettingJson. A configured column
                    // is kept only when its Name equals a result column name (case-sensitive),
                    // such as the alias D_20GP1. Result columns absent from the layout are
                    // dropped, and VisibleState is not consulted, so hidden columns are still
                    // returned.
                    for (; GridEntity.Columns.Count > j; j++)
                    {
                        foreach (Models.GridColumnEntity Columns in GridEntity.Columns)
                        {
                            if (Columns.Index == j)
                            {
                                // Starts at 1 so GID is never added a second time.
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(Columns.Name))
                                    {
                                        // The column keeps its source DataType, while values are
                                        // assigned as strings, which DataRow converts back to that
                                        // type.
                                        tempTableReturn.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // Empty DateTime cells are skipped and stay DBNull,
                                            // because assigning an empty string to a DateTime
                                            // column would fail.
                                            if (tempTable.Columns[i].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[k][tempTable.Columns[i].ColumnName].ToString().Trim().Equals(""))
                                            { }
                                            else
                                            { tempTableReturn.Rows[k][tempTable.Columns[i].ColumnName] = tempTable.Rows[k][tempTable.Columns[i].ColumnName].ToString(); }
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

            // Holds only GID plus the configured columns that matched, in the user's Index order.
            return tempTableReturn;
        }
        #endregion Datatable按列配置排列
        #region 创建UserSetting XML设置
        /// <summary>
        /// 创建UserSetting XML设置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(Models.GridEntity gridEntity)
        {
            // Builds exactly the positional layout that GetSettingXml reads back; adding or
            // reordering elements here requires the same change there.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement XmlElementMain = xmlDoc.CreateElement("user-settings");

            XmlElement XmlElementGID = xmlDoc.CreateElement("gid");
            XmlElementGID.InnerText = gridEntity.GID;
            XmlElementMain.AppendChild(XmlElementGID);

            XmlElement XmlElementUserID = xmlDoc.CreateElement("userid");
            XmlElementUserID.InnerText = gridEntity.UserID;
            XmlElementMain.AppendChild(XmlElementUserID);

            XmlElement XmlElementCreateTime = xmlDoc.CreateElement("create-time");
            XmlElementCreateTime.InnerText = gridEntity.CreateTime.ToString();
            XmlElementMain.AppendChild(XmlElementCreateTime);

            XmlElement XmlElementColumns = xmlDoc.CreateElement("columns");
            foreach (Models.GridColumnEntity Columns in gridEntity.Columns)
            {
                XmlElement XmlElementColumnChild = xmlDoc.CreateElement("column");

                XmlElement XmlElementColumnName = xmlDoc.CreateElement("name");
                XmlElementColumnName.InnerText = Columns.Name;
                XmlElementColumnChild.AppendChild(XmlElementColumnName);

                XmlElement XmlElementColumnDescription = xmlDoc.CreateElement("description");
                XmlElementColumnDescription.InnerText = Columns.Description;
                XmlElementColumnChild.AppendChild(XmlElementColumnDescription);

                XmlElement XmlElementColumnIndex = xmlDoc.CreateElement("index");
                XmlElementColumnIndex.InnerText = Columns.Index.ToString();
                XmlElementColumnChild.AppendChild(XmlElementColumnIndex);

                XmlElement XmlElementColumnWidth = xmlDoc.CreateElement("width");
                XmlElementColumnWidth.InnerText = Columns.Width.ToString();
                XmlElementColumnChild.AppendChild(XmlElementColumnWidth);

                XmlElement XmlElementColumnVisibleState = xmlDoc.CreateElement("visible");
                // Visible is always written, so any layout saved through this method has five
                // children per column.
                XmlElementColumnVisibleState.InnerText = Columns.VisibleState.ToString();
                XmlElementColumnChild.AppendChild(XmlElementColumnVisibleState);

                XmlElementColumns.AppendChild(XmlElementColumnChild);
            }
            XmlElementMain.AppendChild(XmlElementColumns);

            XmlElement XmlElementGroupBy = xmlDoc.CreateElement("group-by");
            XmlElementGroupBy.InnerText = gridEntity.GroupBy;
            XmlElementMain.AppendChild(XmlElementGroupBy);

            XmlElement XmlElementPage = xmlDoc.CreateElement("page");

            XmlElement XmlElementPageDefault = xmlDoc.CreateElement("page-default");
            XmlElementPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            XmlElementPage.AppendChild(XmlElementPageDefault);

            XmlElement XmlElementPagePre = xmlDoc.CreateElement("page-pre");
            XmlElementPagePre.InnerText = gridEntity.PagePreCount.ToString();
            XmlElementPage.AppendChild(XmlElementPagePre);

            XmlElementMain.AppendChild(XmlElementPage);

            // No XML declaration is added, so the root element stays ChildNodes[0] when the text
            // is parsed again.
            xmlDoc.AppendChild(XmlElementMain);

            return xmlDoc;
        }
        #endregion 创建UserSetting XML设置
    }
}

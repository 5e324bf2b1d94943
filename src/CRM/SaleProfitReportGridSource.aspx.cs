/*
 * Serves AJAX requests for a sales profit grid built on the v_op_bscard view, in the database
 * named by the crmCsDataName setting, and picks the response by the handle query value. Page_Load
 * first requires a USERID session value. It then builds one WHERE-clause suffix in
 * ViewState["hid_sel"] from the query filters, a fixed ship-date window, a nonzero-amount test and
 * the user's visibility range. The list, page, excel and getsum handlers all append that suffix,
 * and each returns an empty result when the hidsel query value is blank or absent. Per-user grid
 * settings, stored as XML under setting type strType, are parsed by GetSettingXml, written back
 * through GetUserSettingXml and applied by GetSqlDataIndex to reorder and prune result columns
 * before rows and sums are serialised. The load handler instead returns dropdown options as XML,
 * filtered only by the visibility range.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Xml;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.CRM
{
    public class SaleProfitReportGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Setting-type key passed with the user ID to every GetUserSettingByUserIDType call, so
        /// the settings read, renamed and applied all belong to the same grid record.
        /// </summary>
        private string strType = "17";

        private int iCurrentPage;                   // 用户请求的当前页
        private int iShowPage;                      // 用户请求的显示页
        private int iType;
        private string strField;
        private string strHandle;
        private string hidsel = "";
        /// <summary>
        /// Used only for a GetBytes/GetString round trip through UTF-16 after Regex.Unescape on the
        /// text filters.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// Holds the visibility code returned by RangeDA until Page_Load replaces it with a SQL
        /// fragment; BuildXML uses that fragment on its own, without the other filters.
        /// </summary>
        public string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Read when the page object is constructed; a missing key makes AppSettings return null,
        /// and ToString then throws before Page_Load runs. The value is placed inside square
        /// brackets as the database part of every query.
        /// </summary>
        private string strCrmCsDataName = ConfigurationSettings.AppSettings["crmCsDataName"].ToString();
        /// <summary>
        /// Runs the whole request: identify the user, build the filter suffix, apply the visibility
        /// range, then write exactly one handler's output. A handle value matches at most one
        /// branch, and an unknown or absent handle writes nothing.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //****************************Session判断****************************//
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a user ID no range or settings lookup can run, so the request moves to
                // the error page and stops here.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // These three session values are optional and stay null when absent; they only feed
            // the RangeDA lookups for range codes 1–3.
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
            //****************************Session判断****************************//
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased here, and the handlers compare it in lowercase again, so "LIST" and
                // "list" behave the same.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // An absent value leaves the field at 0. A non-numeric value makes int.Parse throw
                // a FormatException, which aborts the request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["field"] != null)
            {
                strField = Request.QueryString["field"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["type"] != null)
            {
                // Only the value 2 switches BuildXML to its two-column mode; an absent type leaves
                // 0 and gives the single-column mode.
                iType = int.Parse(Request.QueryString["type"].ToString().Trim().ToLower());
            }


            // Starts empty on each request, so the suffix holds only the filters sent with this
            // request.
            this.ViewState["hid_sel"] = "";
            /*搜索条件拼写开始*/
            if (Request.QueryString["tbNO"] != null && Request.QueryString["tbNO"] != "")
            {
                // Substring match on any of the three number columns. SqlText doubles single
                // quotes, so input AB'1 becomes like '%AB''1%'.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (业务编号 like '%" + SqlText(Request.QueryString["tbNO"].ToString().Trim()) + "%' or 主提单号 like '%" + SqlText(Request.QueryString["tbNO"].ToString().Trim()) + "%' or 分提单号 like '%" + SqlText(Request.QueryString["tbNO"].ToString().Trim()) + "%')";
            }

            if (Request.QueryString["ddlCUSTOMERNAME"] != null && Request.QueryString["ddlCUSTOMERNAME"] != "")
            {
                String strCustomerName = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlCUSTOMERNAME"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 委托单位='" + SqlText(strCustomerName.Trim()) + "'";            
            }
            
            if (Request.QueryString["ddlSALE"] != null && Request.QueryString["ddlSALE"] != "")
            {
                String strSaleName = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlSALE"].ToString().Trim())));
                // Looks up the user's codename by display name, so the filter matches rows where
                // 揽货人 holds either the display name or the code.
                string strSaleCode = T_ALL_DA.GetStrSQL("codename", "select top 1 codename from [user] where showname='" + SqlText(strSaleName.Trim()) + "'");
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and (揽货人='" + SqlText(strSaleName.Trim()) + "' or 揽货人='" + SqlText(strSaleCode.Trim()) + "')";
            
            }
            if (Request.QueryString["ddlVESSEL"] != null && Request.QueryString["ddlVESSEL"] != "")
            {
                String strVesselName = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlVESSEL"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 船名='" + SqlText(strVesselName.Trim()) + "'";            
            }
            if (Request.QueryString["ddlVOYNO"] != null && Request.QueryString["ddlVOYNO"] != "")
            {
                String strVoyNo = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlVOYNO"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 航次='" + SqlText(strVoyNo.Trim()) + "'";
            }
            // Both sides are compared as yyyy-MM-dd text, whose string order equals date order;
            // tbETD must use the same format to compare correctly.
            if (Request.QueryString["tbETD"] != null && Request.QueryString["tbETD"] != "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),开船日期,20)>='" + SqlText(Request.QueryString["tbETD"].ToString().Trim()) + "'";
            }
            if (Request.QueryString["tbETD2"] != null && Request.QueryString["tbETD2"] != "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),开船日期,20)<='" + SqlText(Request.QueryString["tbETD2"].ToString().Trim()) + "'";
            }
            if (Request.QueryString["subcompany"] != null && Request.QueryString["subcompany"] != "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 分部名称 ='" + SqlText(unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["subcompany"].ToString().Trim())))) + "'";
            }

            if (Request.QueryString["goodname"] != null && Request.QueryString["goodname"] != "")
            {
                String strGoodName = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and 商品名称='" + SqlText(strGoodName.Trim()) + "'";
            }


            if (Request.QueryString["ddlBSTYPE"] != null && Request.QueryString["ddlBSTYPE"] != "")
            {
                 // The value "all" adds no condition, so every 业务类型 passes.
                 strBSTYPE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlBSTYPE"].ToString().Trim())));

                 if (strBSTYPE.Trim() != "all")
                 {
                     ViewState["hid_sel"] = ViewState["hid_sel"] + " and 业务类型='" + SqlText(strBSTYPE) + "'";
                 }
            }

            // Uses the database server's date rather than the web server's clock, so the window
            // follows the server that holds the data.
            DateTime dateToday = DateTime.Parse(T_ALL_DA.GetStrSQL("sdate", "select convert(char(10),getdate(),20) as sdate"));
            int nToday = dateToday.Day;
            // Moves back to day 1 of the current month: on day 17, AddDays(1 - 17) goes back 16
            // days.
            DateTime dateSTART = dateToday.AddDays(1 - dateToday.Day);
            DateTime dateSTART_LastMonth = dateSTART.AddMonths(-1);
            // One month after day 1, minus one day, gives the last day of the current month,
            // whatever its length.
            DateTime dateEND = dateSTART.AddMonths(1).AddDays(-1);
            // From day 4 onward, the window covers the current month only. On days 1–3 it starts
            // at day 1 of the previous month, so the last month's shipments stay visible. The
            // window is ANDed with any tbETD/tbETD2 range, so only their overlap is returned.
            if (nToday >= 4)
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),开船日期,20)>='" + dateSTART.ToString("yyyy-MM-dd") + "' and convert(char(10),开船日期,20)<='" + dateEND.ToString("yyyy-MM-dd") + "'";
            }
            else
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),开船日期,20)>='" + dateSTART_LastMonth.ToString("yyyy-MM-dd") + "' and convert(char(10),开船日期,20)<='" + dateEND.ToString("yyyy-MM-dd") + "'";
            }

            // Keeps rows where at least one of the nine amount columns is nonzero; isnull makes
            // NULL count as 0, so rows with all amounts NULL or zero are dropped.
            ViewState["hid_sel"] = ViewState["hid_sel"] + " and (isnull(应收RMB,0)<>0 or isnull(应收USD,0)<>0 or isnull(应付RMB,0)<>0 or isnull(应付USD,0)<>0 or isnull(合计应收,0)<>0 or isnull(合计应付,0)<>0 or isnull(利润RMB,0)<>0 or isnull(利润USD,0)<>0 or isnull(毛利润,0)<>0)";  


            /*搜索条件拼写结束*/
            if (Request.QueryString["hidsel"] != null && Request.QueryString["hidsel"] != "")
            {
                // Only its emptiness is tested later; its text never enters any SQL. A blank
                // hidsel turns list, page, excel and getsum into empty results.
                hidsel = Request.QueryString["hidsel"].ToString().Trim();
            }

            if (Request.QueryString["cntr"] != null)
            {
                strCntr = Request.QueryString["cntr"].ToString();
            }

            // Returns a code: 0 means no restriction, 1–3 restrict 揽货人 to a company, department or
            // person list, and 4 or any other value matches nothing.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSaleProfitReport");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The RangeDA method returns the contents of the IN list; it is inserted without
                // further quoting here.
                strRange = " and 揽货人 in(" + RangeDA.GetSaleProfitReportCompany(strCompanyID, strShowName) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and 揽货人 in(" + RangeDA.GetSaleProfitReportDEPT(strCompanyID, strDeptName, strShowName) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and 揽货人 in(" + RangeDA.GetSaleProfitReportPerson(strCompanyID, strShowName) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // The condition 1<0 is never true, so code 4 and any unknown code return no rows
                // instead of failing.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            // Appended after all other filters, so every handler that uses hid_sel also enforces
            // the visibility range.
            ViewState["hid_sel"] = ViewState["hid_sel"] + strRange;

            #region 解析查询命令
            string strResult = "";
            if (strHandle != null && this.strHandle.Equals("list"))
            {
                if (iCurrentPage <= 0 && iShowPage < 0)
                {
                    strResult = "-2";
                }
            }
            // Writes the user's grid settings as JSON, or -3 when none exist.
            if (this.strHandle != null && strHandle.Trim().ToLower().Equals("setting"))
            {
                Response.Write(GetUserSettingJson());
            }

            if (this.strHandle != null && strHandle.Trim().ToLower().Equals("page"))
            {
                Response.Write(GetPageInfo().ToString());
            }

            if (this.strHandle != null && strHandle.Trim().ToLower().Equals("list"))
            {
                // The page size goes first and the page number second, matching GetLogContent's
                // parameter order.
                Response.Write(GetLogContent(iShowPage, iCurrentPage));
            }

            if (this.strHandle != null && strHandle.Trim().ToLower().Equals("rename"))
            {
                if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                {
                    // Both headers are decoded the same way as the text filters, so the old header
                    // must equal the stored description exactly after decoding; -1 is written when
                    // either value is missing.
                    strOldHeader = ((Request.QueryString["old_header"]));
                    strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(strOldHeader)));
                    strNewHeader = ((Request.QueryString["new_header"]));
                    strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(strNewHeader)));
                    Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                }
                else
                {
                    Response.Write("-1");
                }

            }

            if (this.strHandle != null && strHandle.Trim().ToLower().Equals("excel"))
            {

                string strExcelSQL = "";
                if (hidsel.Trim() != "")
                {
                    // Detail rows use isnull on the numeric columns so the export shows 0 instead
                    // of blanks; 业务日期 is the ship date as yyyy-MM-dd text.
                    strExcelSQL = " SELECT 业务类型,委托单位,业务编号,主提单号,分提单号,业务来源,商品名称,船公司,船名,航次,航线,convert(char(10),开船日期,20) as 业务日期,操作部门,操作员,揽货人,isnull(净重,0) as 净重,isnull(重量,0) as 重量,isnull(箱TEU,0) as 箱TEU,集装箱,isnull(应收RMB,0) as 应收RMB,isnull(应收USD,0) as 应收USD,isnull(应付RMB,0) as 应付RMB,isnull(应付USD,0) as 应付USD,isnull(合计应收,0) as 合计应收,isnull(合计应付,0) as 合计应付,isnull(利润RMB,0) as 利润RMB,isnull(利润USD,0) as 利润USD,isnull(毛利润,0) as 毛利润,isnull(利润率,0) as 利润率  FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard]  WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim();
                    // Adds one total row whose 业务类型 is '总计：' and whose date is null. 利润率 is
                    // sum(毛利润)/sum(合计应收)*100, rounded to two decimals with a % sign; for example,
                    // 250 over 1000 gives 25.00%. It is 0 when either sum is zero, which avoids
                    // dividing by zero.
                    strExcelSQL = strExcelSQL + " union all  SELECT '总计：' as 业务类型,'','','','','','','','','','',null,'','','',sum(isnull(净重,0)) as 净重,sum(isnull(重量,0)) as 重量,sum(isnull(箱TEU,0)) as 箱TEU,'',sum(isnull(应收RMB,0)) as 应收RMB,sum(isnull(应收USD,0)) as 应收USD,sum(isnull(应付RMB,0)) as 应付RMB,sum(isnull(应付USD,0)) as 应付USD,sum(isnull(合计应收,0)) as 合计应收,sum(isnull(合计应付,0)) as 合计应付,sum(isnull(利润RMB,0)) as 利润RMB,sum(isnull(利润USD,0)) as 利润USD,sum(isnull(毛利润,0)) as 毛利润,convert(varchar(20),convert(decimal(18,2),(case when ((isnull(sum(毛利润),0)=0) or (isnull(sum(合计应收),0)=0)) then 0 else (isnull(sum(毛利润),0)/isnull(sum(合计应收),0)*100) end)))+'%' as 利润率  FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard]  WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim();
                    // This ORDER BY applies to the whole union and sorts by the 业务日期 alias. The
                    // total row's null date and its distinct 业务类型 decide where it lands among the
                    // detail rows.
                    strExcelSQL = strExcelSQL + " order by 业务类型,委托单位,业务日期 DESC ";
                }
                // When hidsel is blank the statement is an empty string, and that empty value is
                // what gets stored and written.
                Session["SaleProfitReportExcelSQL"] = strExcelSQL;//导出Excel时只执行这里为本会话生成的语句
                Response.Write(strExcelSQL);
                

            }
            else if (this.strHandle != null && strHandle.Trim().ToLower().Equals("getsum"))
            {
                // Writes ten totals separated by full-width commas, or an empty string when hidsel
                // is blank.
                Response.Write(getsum());
            }
            else if (this.strHandle != null && strHandle.Trim().ToLower().Equals("load"))
            {
                // Sets the content type after building the document but before writing, so the
                // client receives the option list as XML.
                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
            #endregion
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private string SqlText(string value)
        {
            // Doubles every single quote, so O'Neil becomes O''Neil inside a quoted SQL literal;
            // null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 将字段名包在方括号中
        /// </summary>
        private string SqlName(string value)
        {
            // Wraps a column name in brackets and doubles any closing bracket, so a]b becomes
            // [a]]b]; null becomes [].
            return "[" + (value ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Builds option elements under a complete root from the column or columns named in
        /// strField. Values are escaped with SecurityElement.Escape so that characters such as &lt;
        /// and &amp; stay valid XML.
        /// </summary>
        public string BuildXML()
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<?xml version=\"1.0\" ?>");
            strXML.AppendFormat("<complete{0}>", string.Empty);
            string strValue = "";
            string[] strSPART;
            if (iType == 2)
            {
                // strField must hold two column names separated by a full-width comma "，"; with
                // fewer than two parts, the strSPART[1] access throws IndexOutOfRangeException.
                strSPART = strField.Trim().Split(new string[] { "，" }, System.StringSplitOptions.RemoveEmptyEntries);
                // Has no GROUP BY, so repeated pairs produce repeated options. Rows come sorted by
                // the second column, which supplies the display text.
                DataSet custData = T_ALL_DA.GetAllSQL("SELECT " + SqlName(strSPART[0].ToString().Trim()) + "," + SqlName(strSPART[1].ToString().Trim()) + " FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1=1 " + strRange + " order by " + SqlName(strSPART[1].ToString().Trim()));
                if (custData != null)
                {
                    foreach (DataRow dr in custData.Tables[0].Rows)
                    {
                        // Rows whose second column is blank are skipped. Each remaining row gets
                        // value = first column and text = "first | second", for example "A01 |
                        // Alpha".
                        if (dr[strSPART[1].ToString().Trim()].ToString().Trim() != "")
                        {
                            strValue = dr[strSPART[0].ToString().Trim()].ToString().Trim() + " | " + dr[strSPART[1].ToString().Trim()].ToString().Trim();
                            strXML.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(dr[strSPART[0].ToString().Trim()].ToString().Trim()), System.Security.SecurityElement.Escape(strValue));

                        }
                    }
                }
            }
            else
            {
                // GROUP BY on the single column gives one option per distinct value, sorted by
                // that value.
                DataSet custData = T_ALL_DA.GetAllSQL("SELECT " + SqlName(strField) + " FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1=1 " + strRange + " group by " + SqlName(strField) + " order by " + SqlName(strField));
                if (custData != null)
                {
                    foreach (DataRow dr in custData.Tables[0].Rows)
                    {
                        if (dr[strField].ToString().Trim() != "")
                        {
                            strXML.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(dr[strField].ToString().Trim()), System.Security.SecurityElement.Escape(dr[strField].ToString().Trim()));

                        }
                    }
                }
            }

            // An empty option is always appended last, so even an empty query result yields one
            // option.
            strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            strXML.Append("</complete>");
            return strXML.ToString();

        }


        public string strShowName;
        public string strDeptName;
        public string strCompanyID;
        private string strOldHeader;
        private string strNewHeader;
        public string strBSTYPE;
        public string strFEETYPE;
        public string strCntr;
        /// <summary>
        /// Parses BuildXML's output. A parse failure is caught, and the caller then gets a document
        /// with no nodes, whose OuterXml is empty.
        /// </summary>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strload = BuildXML();
            try
            {
                doc.LoadXml(strload);
            }
            catch (Exception)
            {
            }
            return doc;
        }
        /// <summary>
        /// Runs one aggregate row over the hid_sel suffix, with the same 利润率 formula as the excel
        /// total row, and joins ten values with full-width commas.
        /// </summary>
        protected string getsum()
        {
            String strResult = "";
            if (hidsel.Trim() != "")
            {
                string strsql = "SELECT sum(isnull(应收RMB,0)) as 应收RMB,sum(isnull(应收USD,0)) as 应收USD,sum(isnull(应付RMB,0)) as 应付RMB,sum(isnull(应付USD,0)) as 应付USD,sum(isnull(合计应收,0)) as 合计应收,sum(isnull(合计应付,0)) as 合计应付,sum(isnull(利润RMB,0)) as 利润RMB,sum(isnull(利润USD,0)) as 利润USD,sum(isnull(毛利润,0)) as 毛利润,convert(varchar(20),convert(decimal(18,2),(case when ((isnull(sum(毛利润),0)=0) or (isnull(sum(合计应收),0)=0)) then 0 else (isnull(sum(毛利润),0)/isnull(sum(合计应收),0)*100) end)))+'%' as 利润率 FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1=1 "
                    + ViewState["hid_sel"].ToString().Trim();
                LogDA LD = new EntityDA.LogDA();
                // The row passes through GetSqlDataIndex. When the user has settings, every column
                // read below except the first (应收RMB) must appear by name in those settings, or it
                // will be missing from the reshaped table.
                DataTable dt = GetSqlDataIndex(LD.GetExcuteSql(strsql).Tables[0]);
                // The output order is 应收RMB, 应付RMB, 合计应收, 利润RMB, 毛利润, 应收USD, 应付USD, 合计应付, 利润USD,
                // 利润率; the client must read the values in that order.
                strResult = dt.Rows[0]["应收RMB"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["应付RMB"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["合计应收"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["利润RMB"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["毛利润"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["应收USD"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["应付USD"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["合计应付"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["利润USD"].ToString().Trim();
                strResult = strResult + "，" + dt.Rows[0]["利润率"].ToString().Trim();
            }
            return strResult;
        }


        #region 更新列头信息
        /// <summary>
        /// 更新列头信息
        /// </summary>
        /// <param name="tempOldHeader">原始列头</param>
        /// <param name="tempNewHeader">新的列头</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no setting record or its GID is null; otherwise it
            // returns UpdateUserSetting's result.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = new UserSettingEntity();
            userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntiey = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntiey = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity gridColumnEntiey in gridEntiey.Columns)
                    {
                        // Only the first column whose description equals the old header exactly is
                        // renamed. If none matches, the unchanged settings are still saved.
                        if (gridColumnEntiey.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntiey.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serialises back through GetUserSettingXml so the element order stays what
                    // GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntiey).OuterXml;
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
        /// 取得用户的Grid设定
        /// </summary>
        /// <returns>用户设定JSON</returns>
        private string GetUserSettingJson()
        {
            // Produces {"show":PagePreCount,"columns":[...]}, with each column carrying name,
            // description, index, width and a numeric visible flag.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = new UserSettingEntity();
            userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntiey = null;
            StringBuilder strResult = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntiey = GetSettingXml(userSettingEntity.Xml);
                    strResult.Append("{");
                    strResult.Append("\"show\":" + gridEntiey.PagePreCount + ",");
                    strResult.Append("\"columns\":");
                    int i = 0;
                    StringBuilder s2 = new StringBuilder();
                    // Emits columns in Index order from 0 to Count-1, taking the first column with
                    // each index. Indices outside that range are never emitted: with three columns
                    // indexed 0, 2 and 5, only 0 and 2 appear.
                    while (gridEntiey.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntiey in gridEntiey.Columns)
                        {
                            if (gridColumnEntiey.Index == i)
                            {
                                StringBuilder sB = new StringBuilder();
                                sB.Append("{\"name\":\"" + gridColumnEntiey.Name + "\",");
                                sB.Append("\"description\":\"" + (gridColumnEntiey.Description) + "\",");
                                sB.Append("\"index\":" + gridColumnEntiey.Index + ",");
                                sB.Append("\"width\":" + gridColumnEntiey.Width + ",");
                                sB.Append("\"visible\":" + gridColumnEntiey.VisibleState);
                                s2.Append(sB.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }

                    string s = s2.ToString().Trim();
                    // Every entry ends with a comma, so the final one is trimmed before the array
                    // brackets are added; with no entries the result is [].
                    if (s.EndsWith(","))
                    {
                        s = s.Substring(0, s.Length - 1);
                    }
                    s = "[" + s + "]";
                    strResult.Append(s);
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
        /// Reads the settings XML by child position, not by element name. The root's children must
        /// be, in order: gid, userid, create-time, columns (each column holding name, description,
        /// index, width, visible), group-by, and page (page-default, then page-pre).
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] must be the root element, so the stored XML must not begin with a
                // declaration or comment node.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, matching the culture-dependent ToString used
                // when GetUserSettingXml writes it.
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                int iTotleChildNodeCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < iTotleChildNodeCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visible must be integers; any other text makes int.Parse
                    // throw.
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                // Any parse or format error goes on to the caller, so a malformed setting fails
                // the setting, rename, list or getsum request.
                throw ex;
            }
            return gridEntity;
        }
        #endregion

        #region 取得查询信息的总页数
        /// <summary>
        /// Counts the rows matching hid_sel and returns whatever LogDA.GetPageTotal gives for that
        /// count query.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA LD = new LogDA();
            StringBuilder strResult = new StringBuilder();
            string strSql = "SELECT COUNT(*) FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim();
            // A blank hidsel swaps in 1<0, so the count covers no rows.
            if (hidsel.Trim() == "")
            {
                strSql = "SELECT COUNT(*) FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1<0 ";
            }
            int iTotlePageCount = 0;
            if (strSql.Trim() != "")
            {
                iTotlePageCount = LD.GetPageTotal(strSql);
            }
            return iTotlePageCount;
        }
        #endregion
        #region 获取操作日志
        /// <summary>
        /// 获取操作日志
        /// </summary>
        /// <returns>操作日志</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns one page of rows as a JavaScript object literal,
            // {rows:[{id:"…",data:["0",…]}]}, with unquoted keys.
            LogDA LD = new LogDA();
            StringBuilder strResult = new StringBuilder();
            string strSQL = "";
            string strBeforeSql = "";
            string strLastWhereSID = "";
            if (hidsel.Trim() == "")
            {
                strSQL = "SELECT 编号,业务类型,委托单位,业务编号,主提单号,分提单号,业务来源,商品名称,船公司,船名,航次,航线,convert(char(10),开船日期,20) as 业务日期,操作部门,操作员,揽货人,净重,重量,箱TEU,集装箱,应收RMB,应收USD,应付RMB,应付USD,合计应收,合计应付,利润RMB,利润USD,毛利润,利润率 FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1<0 ";
            }
            else
            {

                // Paging needs both a positive page size and a positive page number; otherwise the
                // 1<0 query below returns no rows.
                if (tempShowPage > 0 && tempCurPage > 0)
                {
                    if (tempCurPage == 1)
                    {
                        strSQL = string.Format(" SELECT {0} 编号,业务类型,委托单位,业务编号,主提单号,分提单号,业务来源,商品名称,船公司,船名,航次,航线,convert(char(10),开船日期,20) as 业务日期,操作部门,操作员,揽货人,净重,重量,箱TEU,集装箱,应收RMB,应收USD,应付RMB,应付USD,合计应收,合计应付,利润RMB,利润USD,毛利润,利润率 FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard]  WHERE 1=1 "
                                             + ViewState["hid_sel"].ToString().Trim() + " order by 业务类型,委托单位,开船日期 DESC ", "top " + tempShowPage);
                    }
                    else
                    {
                        // Skips the first size*(page-1) rows by excluding their 编号, then takes the
                        // next size rows in the same order. With size 20 and page 3, the first 40
                        // are excluded and rows 41–60 are returned.
                        strBeforeSql = "top " + (tempShowPage * (tempCurPage - 1));
                        strLastWhereSID = "top " + tempShowPage;
                        strSQL = string.Format(" SELECT {1} 编号,业务类型,委托单位,业务编号,主提单号,分提单号,业务来源,商品名称,船公司,船名,航次,航线,convert(char(10),开船日期,20) as 业务日期,操作部门,操作员,揽货人,净重,重量,箱TEU,集装箱,应收RMB,应收USD,应付RMB,应付USD,合计应收,合计应付,利润RMB,利润USD,毛利润,利润率 FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard]  WHERE 1=1 "
                            + ViewState["hid_sel"].ToString().Trim() + " AND 编号 NOT IN (SELECT {0} 编号 FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1=1 "
                                              + ViewState["hid_sel"].ToString().Trim() + " order by 业务类型,委托单位,开船日期 DESC ) order by 业务类型,委托单位,开船日期 DESC ", strBeforeSql, strLastWhereSID);
                    }

                }
                else
                {
                    strSQL = "SELECT 编号,业务类型,委托单位,业务编号,主提单号,分提单号,业务来源,商品名称,船公司,船名,航次,航线,convert(char(10),开船日期,20) as 业务日期,操作部门,操作员,揽货人,净重,重量,箱TEU,集装箱,应收RMB,应收USD,应付RMB,应付USD,合计应收,合计应付,利润RMB,利润USD,毛利润,利润率 FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] WHERE 1<0 ";
                }
            }
            // GetSqlDataIndex keeps 编号 first and reorders the remaining columns to the user's grid
            // order, so the data array follows that order.
            DataTable dt = GetSqlDataIndex(LD.GetExcuteSql(strSQL).Tables[0]);
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The first column becomes the row id. A literal "0" leads each data array, ahead
                // of the remaining columns, as the grid's first cell.
                strResult.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                strResult.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        // JavaScriptStringEncode escapes quotes, backslashes and control
                        // characters so the values cannot break the literal.
                        strResult.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // The comma goes after every row except the last; an empty result gives {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");

            return strResult.ToString();
        }
        #endregion

        #region 出口海运进度表的数据源页面
        /// <summary>
        /// 出口海运进度表的数据源页面
        /// </summary>
        /// <returns>出口海运进度表</returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            // Runs a COUNT(*) query, which returns one row with one column, so the inner loop adds
            // nothing and the output is {rows:[{id:"<count>",userdata:{},data:[]}]}.
            LogDA LD = new LogDA();
            StringBuilder strContent = new StringBuilder();
            StringBuilder strUserdata = new StringBuilder();
            StringBuilder strData = new StringBuilder();
            string strSql = "SELECT COUNT(*) FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] where 1=1 " + ViewState["strSel"].ToString().Trim();
            if (hidsel.Trim() == "")
            {
                strSql = "SELECT COUNT(*) FROM [" + strCrmCsDataName + "].[dbo].[v_op_bscard] where 1<0";
            }
            DataTable dt = LD.GetExcuteSql(strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strUserdata.Append("userdata:{");
                strData.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        strData.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        strData.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }

                }
                strUserdata.Append("}");
                strData.Append("]");

                strContent.Append(strUserdata.ToString() + ",");
                strContent.Append(strData);
                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("}");
                }
                else
                {
                    strContent.Append("},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");

            return strContent.ToString();
        }
        #endregion

        #region 按照用户的信息设定取数
        /// <summary>
        /// Rebuilds the table in the user's saved column order: the source's first column always
        /// comes first, then each settings column by ascending Index whose Name exactly matches a
        /// source column. Source columns not named in the settings are dropped, and settings names
        /// missing from the source are skipped.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = new UserSettingEntity();
            userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntiey = null;
            StringBuilder strResult = new StringBuilder();
            DataTable newTable = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntiey = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder s2 = new StringBuilder();
                    // Copies the key column first, one new row per source row, so later columns
                    // can fill the same rows by position k.
                    newTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow dr = newTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        newTable.Rows.Add(dr);
                    }
                    // With source columns 编号, 业务类型, 委托单位 and settings giving 委托单位 index 0 and 业务类型
                    // index 1, the result is 编号, 委托单位, 业务类型.
                    while (gridEntiey.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntiey in gridEntiey.Columns)
                        {
                            if (gridColumnEntiey.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntiey.Name))
                                    {
                                        newTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // An empty DateTime value is skipped and left as
                                            // DBNull, because assigning an empty string to a
                                            // DateTime column would fail conversion.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                // Values are copied as strings and converted back to
                                                // the column's type on assignment.
                                                newTable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
                                            }                                     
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
                    // Without a setting record or GID, the query result passes through unchanged,
                    // with all columns in SQL order.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return newTable;
        }
        #endregion

        #region Grid用户设定XML
        /// <summary>
        /// Grid用户设定XML
        /// </summary>
        /// <param name="gridEntity">GRid用户设定实体</param>
        /// <returns>用户设定XML</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in the exact positional order GetSettingXml expects; inserting or
            // reordering elements here would shift every positional read there.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("user-settings");

            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            root.AppendChild(gidElement);

            XmlElement userIdElement = xmlDoc.CreateElement("userid");
            userIdElement.InnerText = gridEntity.UserID;
            root.AppendChild(userIdElement);

            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // Uses the current culture's default format, which DateTime.Parse in GetSettingXml
            // reads back under the same culture.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTimeElement);


            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDoc.CreateElement("column");

                XmlElement nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = gridColumnEntity.Name;
                columnElement.AppendChild(nameElement);

                XmlElement descriptionElement = xmlDoc.CreateElement("description");
                descriptionElement.InnerText = gridColumnEntity.Description;
                columnElement.AppendChild(descriptionElement);

                XmlElement columnIndexElement = xmlDoc.CreateElement("index");
                columnIndexElement.InnerText = gridColumnEntity.Index.ToString();
                columnElement.AppendChild(columnIndexElement);

                XmlElement columnWidthElement = xmlDoc.CreateElement("width");
                columnWidthElement.InnerText = gridColumnEntity.Width.ToString();
                columnElement.AppendChild(columnWidthElement);

                XmlElement columnVisibleStateElement = xmlDoc.CreateElement("visible");
                columnVisibleStateElement.InnerText = gridColumnEntity.VisibleState.ToString();
                columnElement.AppendChild(columnVisibleStateElement);


                columnsElement.AppendChild(columnElement);
            }
            root.AppendChild(columnsElement);

            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupByElement);

            XmlElement pagingElement = xmlDoc.CreateElement("page");
            XmlElement defaultPrePageElement = xmlDoc.CreateElement("page-default");
            defaultPrePageElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pagingElement.AppendChild(defaultPrePageElement);
            XmlElement prePageElement = xmlDoc.CreateElement("page-pre");
            prePageElement.InnerText = gridEntity.PagePreCount.ToString();
            pagingElement.AppendChild(prePageElement);
            root.AppendChild(pagingElement);

            // The root is the only child and no declaration is added, so on reload the root is
            // ChildNodes[0], as GetSettingXml requires.
            xmlDoc.AppendChild(root);


            return xmlDoc;
        }
        #endregion



    }
}

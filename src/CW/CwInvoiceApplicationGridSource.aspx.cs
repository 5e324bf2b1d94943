/*
 * Serves the AJAX requests of a grid of fee invoices waiting to be turned into vouchers. Page_Load
 * reads the logged-in user's session values and the query string into fields, then dispatches on
 * "handle". It writes back either one page of rows as a JSON-style object, the total row count for
 * the pager, or a string of blocking messages for voucher generation. The list and the count build
 * the same filters from the search text and the user's visible range, so the grid's page count
 * matches the rows it can fetch. The list rows pass through getBillStatusNameTable, which turns
 * INVOICETYPE codes into display names before they are serialized.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Text;

using System.Data;
using System.Data.SqlClient;

using CalbeRo.EntityDA;
using CalbeRo.Authority;

namespace CalbeRo.CW
{
    public partial class CwInvoiceApplicationGridSource : System.Web.UI.Page
    {
        #region 变量一
        /// <summary>
        /// Lower-cased and trimmed request verb; stays null when "handle" is absent, and then
        /// Page_Load writes nothing.
        /// </summary>
        private string strHandle = null;                  //操作方式

        /// <summary>
        /// Raw search criteria such as {"cus":"abc","cbisv":"true"}, parsed separately by both the
        /// list and the count methods.
        /// </summary>
        private string strSearch;                  //操作参数,客户端传过来的参数 

        //登陆人信息
        private string strUserID = null;
        /// <summary>
        /// 1-based page number and page size; when either stays 0, GetMakeOutList returns every
        /// matching row unpaged.
        /// </summary>
        private int iCurrentPage = 0;
        private int iShowPage = 0;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;

        /// <summary>
        /// Comma-separated invoice GIDs to check in GetIsVouchers; it must be supplied for that
        /// handle, because Trim on null throws.
        /// </summary>
        public string strGids;
        #endregion

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is read only if present; missing ones stay null and are passed as
            // null into the visible-range SQL builder.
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

            #region 处理查询参数
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding code = new System.Text.UnicodeEncoding();
                strSearch = code.GetString(code.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on non-numeric input, so a malformed cur_page
                // or show_page ends the request with an error instead of falling back to 0.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }

            if (Request.QueryString["gids"] != null)
            {
                strGids = Request.QueryString["gids"].ToString();
            }
            #endregion

            #region 输出客户端需要的数据
            // An unknown handle value matches no branch and the response body stays empty.
            if (strHandle != null)
            {
                if (strHandle == "makeoutlist")             //查询开票列表
                {
                    Response.Write(GetMakeOutList());
                }
                else if (strHandle == "makeoutlistpage")    //查询开票列表记录总条数
                {
                    Response.Write(GetMakeOutListPage());
                }
                else if (strHandle.Trim().ToLower().Equals("isvouchers"))      //查询是否能转凭证
                {
                    Response.Write(GetIsVouchers().ToString());
                }
            }
            #endregion
        }

        /// <summary>
        /// 查询是否能转凭证
        /// </summary> 
        private string GetIsVouchers()
        {
            T_ALL_DA tall = new T_ALL_DA();
            string strWhere = "";
            string strgid = "";
            string strErr = "";
            // Builds a quoted IN list by doubling single quotes and turning every comma into a
            // quote-comma-quote boundary, e.g. "a1,b2" becomes "'a1','b2'".
            string str_In = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";

            // First check: any selected invoice that already has a VOUCHERNO blocks generating
            // vouchers again.
            strWhere = "select top 1 gid from ch_fee_invoice where gid in(" + str_In + ") and (VOUCHERNO is not null and VOUCHERNO<>'')";
            strgid = tall.GetStrSQL("gid", strWhere);
            if (strgid.Trim() != "")
            {
                strErr += "有已生成的凭证，不能重复生成！";
            }
            strWhere = "SELECT top 1 * from cw_design";
            // The first row of cw_design holds the account-set settings; a null result is treated
            // as "not configured", and the remaining checks are skipped.
            DataSet custom_dataSet = tall.GetAllSQL(strWhere);
            if (custom_dataSet == null)
            {
                strErr += "请先设置系统帐套信息！";
            }
            else
            {
                // One message slot each for currency, employee and customer problems, so every
                // kind is reported at most once and they are appended in the order customer,
                // employee, currency.
                string strcur = "";
                string stremp = "";
                string strcus = "";

                // Checks that every customer (matched by SHORTNAME against the invoice
                // CUSTOMERNAME) has a receivable finance code; this check runs whenever the
                // account set exists.
                strWhere = "select top 1 GID from info_client where SHORTNAME in (select CUSTOMERNAME from ch_fee_invoice where gid in(" + str_In + ")) and (FARCODE is null or FARCODE='')";
                strgid = tall.GetStrSQL("GID", strWhere);
                if (strgid.Trim() != "")
                {
                    strcus = "有客户财务编码为空的数据，请先维护！";
                }

                // Looks up the account item named in the account set's AR column; its flags decide
                // which of the extra code checks run.
                strWhere = "SELECT top 1 * from cw_accitems where ACCID='" + custom_dataSet.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
                DataSet custom_dataSet1 = tall.GetAllSQL(strWhere);
                if (custom_dataSet1 != null)
                {
                    // The flag is compared with the text "True", which is how a boolean column
                    // value prints through ToString.
                    if (custom_dataSet1.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        // The payable-code check runs only when the receivable-code check found
                        // nothing, so at most one customer message is produced.
                        if (strcus.Trim() == "")
                        {
                            strWhere = "select top 1 GID from info_client where SHORTNAME in (select CUSTOMERNAME from ch_fee_invoice where gid in(" + str_In + ")) and (FAPCODE is null or FAPCODE='')";
                            strgid = tall.GetStrSQL("GID", strWhere);
                            if (strgid.Trim() != "")
                            {
                                strcus = "有财务应付帐款代码为空的数据，请先维护！";
                            }
                        }
                    }

                    if (custom_dataSet1.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        // Follows the invoice's SALE display name to non-deleted users and then to
                        // their base info in the current company, and reports any of them that
                        // lacks a finance-software code.
                        strWhere = "select top 1 GID from user_baseinfo where USERID in (select gid from [user] where ISDELETED=0 and SHOWNAME in (select SALE from ch_fee_invoice where gid in(" + str_In + "))) and COMPANYNAME=(select [NAME] from [company] where GID='" + strCompanyID + "') and (FINANCESOFTCODE is null or FINANCESOFTCODE='')";
                        strgid = tall.GetStrSQL("GID", strWhere);
                        if (strgid.Trim() != "")
                        {
                            stremp = "有人员财务软件代码为空的数据，请先维护！";
                        }
                    }

                    if (custom_dataSet1.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        // For the foreign-currency flag, every currency used by the selected
                        // invoices must carry a finance-software code.
                        strWhere = "select top 1 GID from code_currency where CODENAME in (select CURRENCY from ch_fee_invoice where gid in(" + str_In + ")) and (FINANCESOFTCODE is null or FINANCESOFTCODE='')";
                        strgid = tall.GetStrSQL("GID", strWhere);
                        if (strgid.Trim() != "")
                        {
                            strcur = "有外币财务软件代码为空的数据，请先维护！";
                        }
                    }
                }

                strErr = strErr + strcus + stremp + strcur;
            }
            // An empty string means all checks passed and the invoices can become vouchers;
            // otherwise the messages are concatenated with no separator.
            return strErr;
        }

        /// <summary>
        /// 查询本部门下费用发票列表记录总条数
        /// </summary>
        /// <returns></returns>
        private int GetMakeOutListPage()
        {
            InvoiceDA invoiceda = new InvoiceDA();
            // Counts non-deleted invoices; conditions are appended in the order visible range,
            // search filters, then the default voucher/status filter.
            string strSql = "SELECT COUNT(*) FROM ch_fee_invoice as A WHERE (ISDELETE=0 or ISDELETE is null) ";

            string strWhere = "";
            string strname = "";

            // Without any operate right on the invoice module the count gets " and 1=0", so it
            // returns 0 and the grid shows nothing.
            UserAuthorityManage aum = new UserAuthorityManage(strUserID, "modInvoiceManagement");

            if (aum.OperateType != AuthorityType.NULL)
            {
                strname = aum.GetVisibleRangeSql(aum.VisibleType, ModuleType.INVOICEMAKEOUT, strShowName, strCompanyID, strDeptName, strUserID);
                strSql += strname;
            }
            else
            {
                strSql += " and 1=0";
            }

            // Default filter: only invoices without a voucher number and with billstatus 1; the
            // search flag cbisv=true clears it.
            string strwhe = " and (VOUCHERNO is null or VOUCHERNO='') and billstatus=1";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strSearchText = strSearch;
                    // Braces and brackets are stripped and the text is split on commas and colons,
                    // e.g. {"cus":"abc"} becomes the key cus with the value abc after the quotes
                    // are removed.
                    strSearchText = strSearchText.Replace("{", "");
                    strSearchText = strSearchText.Replace("}", "");
                    strSearchText = strSearchText.Replace("[", "");
                    strSearchText = strSearchText.Replace("]", "");

                    String[] Str_search_list = strSearchText.Split(',');
                    for (int i = 0; i < Str_search_list.Length; i++)
                    {
                        String[] Str_search = Str_search_list[i].Split(':');

                        // Entries with a blank value are ignored, so an empty date box adds no
                        // condition.
                        if (!Str_search[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (Str_search[0].Replace("\"", ""))
                            {
                                //开票时间
                                case "btime":
                                    // Compares the first 10 characters of the yyyy-mm-dd rendering
                                    // (style 120) of APPLYTIME, so both bounds are inclusive whole
                                    // days.
                                    strWhere += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strWhere += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "no":
                                    // One search term matches either the bill number or the
                                    // invoice number as a substring.
                                    strWhere += string.Format(" AND (BILLNO LIKE '%{0}%' OR INVOICENO LIKE '%{0}%') ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cbisv":
                                    string strisv = Str_search[1].Replace("\"", "");

                                    // Only the exact text "true" widens the result to
                                    // already-vouchered invoices and other bill statuses.
                                    if (strisv.Trim() == "true")
                                    {
                                        strwhe = "";
                                    }

                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // These column names are unqualified, while GetMakeOutList prefixes them with
                    // "A."; the two methods must apply the same conditions, or the count and the
                    // rows disagree.
                    strSql += strWhere;
                }
            }

            strSql += strwhe;
            // The scalar COUNT(*) sits in the first cell of the first table.
            int total = int.Parse(invoiceda.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return total;
        }

        /// <summary>
        /// 获取未转凭证费用发票费用列表
        /// billstatus 0开票申请 1未提交 2已提交 3已开出
        /// </summary>
        /// <returns></returns>
        private string GetMakeOutList()
        {
            #region 数据查询
            InvoiceDA invoiceda = new InvoiceDA();
            DataTable dt = null;
            string strTop = "";
            string strTop1 = "";
            string strname = "";
            string strwhe_del = " and (ISDELETE=0 or ISDELETE is null)";

            // Same default filter and cbisv override as in GetMakeOutListPage; keep the two in
            // step.
            string strwhe = " and (VOUCHERNO is null or VOUCHERNO='') and billstatus=1";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strSearchText = strSearch;
                    strSearchText = strSearchText.Replace("{", "");
                    strSearchText = strSearchText.Replace("}", "");
                    strSearchText = strSearchText.Replace("[", "");
                    strSearchText = strSearchText.Replace("]", "");

                    String[] Str_search_list = strSearchText.Split(',');
                    for (int i = 0; i < Str_search_list.Length; i++)
                    {
                        String[] Str_search = Str_search_list[i].Split(':');

                        if (!Str_search[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (Str_search[0].Replace("\"", ""))
                            {
                                //开票时间
                                case "btime":
                                    strwhe_del += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strwhe_del += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cus":
                                    strwhe_del += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "no":
                                    strwhe_del += string.Format(" AND (A.BILLNO LIKE '%{0}%' OR A.INVOICENO LIKE '%{0}%') ", Str_search[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cbisv":
                                    string strisv = Str_search[1].Replace("\"", "");

                                    if (strisv.Trim() == "true")
                                    {
                                        strwhe = "";
                                    }

                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // Deletion, search and default filters are merged into one suffix that is reused in
            // the outer query and in the paging subquery.
            strwhe_del += strwhe;

            UserAuthorityManage aum = new UserAuthorityManage(strUserID, "modInvoiceManagement");
            if (aum.OperateType != AuthorityType.NULL)
            {
                strname = aum.GetVisibleRangeSql(aum.VisibleType, ModuleType.INVOICEMAKEOUT, strShowName, strCompanyID, strDeptName, strUserID);
            }
            else
            {
                strname = " and 1=0";
            }

            #region 基本数据查询
            string strnewsql = "";

            // Paging requires both values to be positive; otherwise the full ordered list is
            // returned.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strnewsql = string.Format(" SELECT {0} A.GID,A.VOUCHERNO,A.INVOICETYPE,CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,A.BILLNO,A.INVOICENO,A.CUSTOMERNAME,A.INVOICECUSTNAME,A.AMOUNT,A.CURRENCY,B.SHOWNAME,A.APPLYTIME,C.SHOWNAME,A.OPERATETIME " +
                         " FROM ch_fee_invoice as A LEFT JOIN [user] as B ON A.APPLICANT = B.GID LEFT JOIN [user] as C ON A.OPERATOR = C.GID " +
                         " WHERE 1>0 " + strname + strwhe_del + " ORDER BY BILLNO DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Later pages skip the GIDs of all earlier pages: with show_page=20 and
                    // cur_page=3 the query takes top 20 rows whose GID is not in the top 40 by
                    // BILLNO DESC.
                    strTop1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTop = "top " + iShowPage.ToString();
                    strnewsql = string.Format(" SELECT {0} A.GID,A.VOUCHERNO,A.INVOICETYPE,CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,A.BILLNO,A.INVOICENO,A.CUSTOMERNAME,A.INVOICECUSTNAME,A.AMOUNT,A.CURRENCY,B.SHOWNAME,A.APPLYTIME,C.SHOWNAME,A.OPERATETIME " +
                        " FROM ch_fee_invoice as A LEFT JOIN [user] as B ON A.APPLICANT = B.GID LEFT JOIN [user] as C ON A.OPERATOR = C.GID " +
                        " WHERE A.GID NOT IN " +
                          " (SELECT {1} GID FROM ch_fee_invoice as A WHERE 1>0 " + strname + strwhe_del + " ORDER BY BILLNO DESC ) " + strname + strwhe_del + " ORDER BY BILLNO DESC ", strTop, strTop1);
                }
            }
            else
            {
                strnewsql = " SELECT A.GID,A.VOUCHERNO,A.INVOICETYPE,CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,A.BILLNO,A.INVOICENO,A.CUSTOMERNAME,A.INVOICECUSTNAME,A.AMOUNT,A.CURRENCY,B.SHOWNAME,A.APPLYTIME,C.SHOWNAME,A.OPERATETIME " +
                      " FROM ch_fee_invoice as A LEFT JOIN [user] as B ON A.APPLICANT = B.GID LEFT JOIN [user] as C ON A.OPERATOR = C.GID " +
                      " WHERE 1>0 " + strname + strwhe_del + " ORDER BY BILLNO DESC ";
            }
            #endregion

            // Converts INVOICETYPE codes into names before serialization; column order stays as
            // selected.
            dt = getBillStatusNameTable(invoiceda.GetExcuteSql(strnewsql).Tables[0]);

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id, and the data array starts with a fixed "0"
                // followed by columns 1 to the end, so it holds as many cells as the table has
                // columns.
                sb.Append("{id:\"" + JsonEscape(dt.Rows[i][0].ToString()) + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // A comma is written only between elements; the last cell and the last row
                    // have none, and an empty result yields {rows:[]}.
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + JsonEscape(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + JsonEscape(dt.Rows[i][j].ToString()) + "\",");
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
            #endregion

            return sb.ToString();
        }

        /// <summary>
        /// Backslashes are escaped first, so the backslashes added for quotes and control
        /// characters are not doubled again; e.g. a"b becomes a\"b.
        /// </summary>
        private static string JsonEscape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        /// <summary>
        /// 费用状态处理
        /// </summary>
        /// <param name="tempTable">未处理的数据表</param>
        /// <returns></returns>
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {
            // Copies the table column by column into a new one, where BILLSTATUS and INVOICETYPE
            // become string columns holding names instead of codes.
            DataTable dtSource = tempTable;//数据源表
            DataTable dtReTable = new DataTable();

            // The schema is built only while handling the first row, so an empty source returns a
            // table with no columns.
            int iNum = 0;//是否处理标志

            //流程状态
            //InvoiceInfo_Operate_Type: {'1':'申请发票'}, {'2','自由发票'},


            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                //添加表结构
                if (iNum == 0)
                {
                    for (int m = 0; m < dtSource.Columns.Count; m++)
                    {
                        if (dtSource.Columns[m].ColumnName.Equals("BILLSTATUS"))
                        {
                            DataColumn datcol = new DataColumn();
                            datcol.ColumnName = dtSource.Columns[m].ColumnName;
                            datcol.DataType = System.Type.GetType("System.String");
                            dtReTable.Columns.Add(datcol);

                        }
                        else if (dtSource.Columns[m].ColumnName.Equals("INVOICETYPE"))
                        {
                            DataColumn datcol = new DataColumn();
                            datcol.ColumnName = dtSource.Columns[m].ColumnName;
                            datcol.DataType = System.Type.GetType("System.String");
                            dtReTable.Columns.Add(datcol);
                        }
                        else
                        {
                            DataColumn datcol = new DataColumn();
                            datcol.ColumnName = dtSource.Columns[m].ColumnName;
                            datcol.DataType = dtSource.Columns[m].DataType;
                            dtReTable.Columns.Add(datcol);
                        }

                    }

                    iNum = 1;
                }

                DataRow datarow = dtReTable.NewRow();
                for (int l = 0; l < dtSource.Columns.Count; l++)
                {
                    if (dtSource.Columns[l].ColumnName.Equals("BILLSTATUS"))
                    {
                        // Codes 1–3 map to names; any other number yields an empty string, and
                        // int.Parse throws if the cell does not hold an integer.
                        int iType = int.Parse(dtSource.Rows[i][l].ToString());
                        string strTypeName = "";
                        switch (iType)
                        {
                            case 1:
                                strTypeName = "未提交";
                                break;
                            case 2:
                                strTypeName = "已提交";
                                break;
                            case 3:
                                strTypeName = "已开出";
                                break;
                            default:
                                break;
                        }
                        datarow[dtSource.Columns[l].ColumnName] = strTypeName;
                    }
                    else if (dtSource.Columns[l].ColumnName.Equals("INVOICETYPE"))
                    {
                        // INVOICETYPE 1 and 2 get their names; any other number becomes an empty
                        // string.
                        int iType = int.Parse(dtSource.Rows[i][l].ToString());
                        string strTypeName = "";
                        switch (iType)
                        {
                            case 1:
                                strTypeName = "申请发票";
                                break;
                            case 2:
                                strTypeName = "自由发票";
                                break;
                            default:
                                break;
                        }
                        datarow[dtSource.Columns[l].ColumnName] = strTypeName;
                    }
                    else
                    {
                        // Every other column is copied through unchanged.
                        datarow[dtSource.Columns[l].ColumnName] = dtSource.Rows[i][l];
                    }
                }
                dtReTable.Rows.Add(datarow);
            }

            return dtReTable;
        }
    }
}

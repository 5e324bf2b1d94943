/*
 * Code-behind for a page that answers grid requests for the fee rows of one business number
 * instead of rendering HTML. Page_Load collects the session identity and the handle, bsno,
 * feetype, cur_page and show_page query values. The getfee handle writes one page of rows as a
 * script object literal, and getfeepage writes the row count used for paging. Fee types 1 and 2
 * each select a permission module, and UserAuthorityManage supplies a visibility SQL fragment that
 * both queries append to their WHERE clause. Before the rows are serialized,
 * getBillStatusNameTable turns status codes into display labels.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using CalbeRo.Models;
using CalbeRo.Authority;
using CalbeRo.EntityDA;

namespace CalbeRo.BaseInfo
{
    public partial class OpZenmerioBaseInfoGridSource : System.Web.UI.Page
    {
        private string strHandle = null;
        private int iFeeType = 0;
        private string strBSNO = null;

        /// <summary>
        /// These session identity values are passed to GetVisibleRangeSql; any that are missing
        /// stay null.
        /// </summary>
        private string strShowName = null;
        private string strDeptName = null;
        private string strUserID = null;
        private string strCompanyID = null;
        private int iCurrentPage = 0;
        private int iShowPage = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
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
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["feetype"] != null)
            {
                // Int32.Parse throws on a non-numeric feetype, and the same holds for cur_page and
                // show_page below; an absent value means 0.
                iFeeType = Int32.Parse(Request.QueryString["feetype"].ToString());
            }
            else
            {
                iFeeType = 0;
            }

            #region 列表控件上获取分页控件传递的数据
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            #endregion

            if (strHandle != null)
            {

                #region 获取费用列表数据
                // Both handles need bsno. Without it, or with any other handle, nothing is written
                // and the response body is empty.
                if (strHandle == "getfee" && strBSNO != null)
                {
                    Response.Write(GetFeeDataSource(iFeeType, strBSNO));
                }

                if (strHandle == "getfeepage" && strBSNO != null)
                {
                    // Response.Write of an int writes its decimal text, so the client receives a
                    // bare number such as 57.
                    Response.Write(GetFeeListPage(strBSNO, iFeeType));
                }
                #endregion
            }
        }

        /// <summary>
        /// Counts the fee rows of one business number that the user may see. The query is built
        /// from the fields iFeeType and strBSNO, which hold the same values Page_Load passes in.
        /// For a fee type other than 1 or 2 no filter is appended, so the count covers every row of
        /// ch_fee. The result is read from the first cell of the first table.
        /// </summary>
        private int GetFeeListPage(string tempBSNO, int tempType)
        {
            FeeDA feeDa = new FeeDA();
            string sql = "SELECT COUNT(*) FROM ch_fee as A WHERE 1 > 0 ";
            int iPage = 0;
            string strVisibleSql = "";
            UserAuthorityManage am = null;
            if (iFeeType == 1)
            {
                am = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                // The visibility fragment is added only when the user has some operation right on
                // the module. With AuthorityType.NULL it stays empty and no extra restriction
                // applies.
                if (am.OperateType != AuthorityType.NULL)
                {
                    strVisibleSql = am.GetVisibleRangeSql(am.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                }

                // Single quotes in bsno are doubled so the value stays inside the quoted SQL
                // literal; for example, O'B becomes 'O''B'.
                sql = sql + " AND A.FEETYPE = 1 AND A.BSNO = '" + strBSNO.Replace("'", "''") + "' " + strVisibleSql;
            }
            else if (iFeeType == 2)
            {
                am = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                if (am.OperateType != AuthorityType.NULL)
                {
                    strVisibleSql = am.GetVisibleRangeSql(am.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                }
                sql = sql + " AND A.FEETYPE = 2 AND A.BSNO = '" + strBSNO.Replace("'", "''") + "' " + strVisibleSql;
            }

            DataSet ds = feeDa.GetExcuteSql(sql);
            iPage = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
            return iPage;
        }


        /// <summary>
        /// Builds one page of fee rows and serializes them. Paging applies only when cur_page and
        /// show_page are both positive. Otherwise the query ends in WHERE 1&lt;0, which returns the
        /// column layout with no rows and yields {rows:[]}.
        /// </summary>
        private string GetFeeDataSource(int tempFeeType, string tempBSNO)
        {
            FeeDA feeDa = new FeeDA();
            DataTable dt = null;
            string type1 = "";
            string type2 = "";
            string sql = "";
            string strVisibleSql = "";
            // Quotes are doubled once here, before the value is spliced into both the outer query
            // and the NOT IN subquery.
            tempBSNO = tempBSNO.Replace("'", "''");
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                // Page 1 needs no skipping: {0} becomes top N, for example top 20 when
                // show_page=20.
                if (iCurrentPage == 1)
                {
                    #region
                    if (iFeeType == 1)
                    {
                        UserAuthorityManage am = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (am.OperateType != AuthorityType.NULL)
                        {
                            strVisibleSql = am.GetVisibleRangeSql(am.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        sql = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID  WHERE A.FEETYPE = 1 AND A.BSNO = '" + tempBSNO + "' " + strVisibleSql + " ORDER BY ENTERDATE,GID DESC";
                        type1 = "top " + iShowPage.ToString() + "";
                        sql = string.Format(sql, type1);
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage am = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (am.OperateType != AuthorityType.NULL)
                        {
                            strVisibleSql = am.GetVisibleRangeSql(am.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        // Pay fees (type 2) are ordered newest first by ENTERDATE, while
                        // receivable fees above are ordered by ENTERDATE, then GID DESC.
                        sql = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID  WHERE A.FEETYPE = 2 AND A.BSNO = '" + tempBSNO + "' " + strVisibleSql + " ORDER BY A.ENTERDATE DESC ";
                        type1 = "top " + iShowPage.ToString() + "";
                        sql = string.Format(sql, type1);
                    }
                    #endregion
                }
                else
                {
                    #region
                    // Later pages skip rows by exclusion. With show_page=20 and cur_page=3, type1
                    // is top 40 and type2 is top 20. The subquery lists the first 40 GIDs, and the
                    // outer query takes the next 20 that are not among them.
                    type1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    type2 = "top " + iShowPage.ToString();

                    if (iFeeType == 1)
                    {
                        UserAuthorityManage am = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (am.OperateType != AuthorityType.NULL)
                        {
                            strVisibleSql = am.GetVisibleRangeSql(am.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        // {0} receives type2 (the page size) and {1} receives type1 (the rows to
                        // skip). The subquery repeats the visibility fragment and the ordering so
                        // that both sides rank rows alike.
                        sql = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID  WHERE A.FEETYPE = 1 AND A.BSNO = '" + tempBSNO + "' " + strVisibleSql + " AND A.GID NOT IN ( SELECT {1} GID FROM ch_fee WHERE FEETYPE = 1 AND BSNO = '" + tempBSNO + "' " + strVisibleSql + "  ORDER BY ENTERDATE,GID DESC)  ORDER BY A.ENTERDATE,A.GID DESC ";
                        sql = string.Format(sql, type2, type1);
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage am = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (am.OperateType != AuthorityType.NULL)
                        {
                            strVisibleSql = am.GetVisibleRangeSql(am.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        sql = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID  WHERE A.FEETYPE = 2 AND A.BSNO = '" + tempBSNO + "' " + strVisibleSql + " AND A.GID NOT IN ( SELECT {1} GID FROM ch_fee WHERE FEETYPE = 2 AND BSNO = '" + tempBSNO + "' " + strVisibleSql + "  ORDER BY ENTERDATE DESC,GID)  ORDER BY A.ENTERDATE DESC,A.GID ";
                        sql = string.Format(sql, type2, type1);
                    }
                    #endregion
                }
            }
            else
            {
                sql = "SELECT A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID  WHERE 1<0";
            }

            // Status codes are replaced by labels before serialization; the first table of
            // GetExcuteSql's result holds the rows.
            dt = getBillStatusNameTable(feeDa.GetExcuteSql(sql).Tables[0]);

            StringBuilder jsonBuilder = new StringBuilder();

            // The output is a JavaScript object literal with unquoted keys rows, id and data,
            // shaped like {rows:[{id:"g1",data:["0",...]}]}.
            jsonBuilder.Append("{");
            jsonBuilder.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                // Column 0, the GID, becomes the row id and is left out of data. The data array
                // opens with a constant "0", followed by columns 1 through the last.
                jsonBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                jsonBuilder.Append("data:[");
                jsonBuilder.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string s = dt.Rows[i][j].ToString();
                    // CRLF is replaced before lone LF; in the other order a stray CR would remain.
                    // Either way, a multi-line remark ends up on one grid line.
                    s = s.Replace("\r\n", "  ");
                    s = s.Replace("\n", "  ");
                    s = HttpUtility.JavaScriptStringEncode(s);
                    // The comma is left off after the last value, and the row closer below does
                    // the same after the last row, so no trailing commas appear.
                    if (j == dt.Columns.Count - 1)
                    {
                        jsonBuilder.Append("\"" + s + "\"");
                    }
                    else
                    {
                        jsonBuilder.Append("\"" + s + "\",");
                    }
                }

                if (i == dt.Rows.Count - 1)
                {
                    jsonBuilder.Append("]}");
                }
                else
                {
                    jsonBuilder.Append("]},");
                }
            }
            jsonBuilder.Append("]");
            jsonBuilder.Append("}");
            return jsonBuilder.ToString();
        }

        //得到审核状态，费用类型显示字符
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {
            // Copies the rows into a new table whose FEETYPE and FEESTATUS columns are strings, so
            // numeric codes can be replaced by labels. The schema is built when the first row is
            // reached, guarded by count, so an input with no rows returns a table with no columns
            // at all.
            DataTable table = tempTable;
            DataTable table1 = new DataTable();
            int count = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (count == 0)
                {
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (table.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = table.Columns[j].ColumnName;
                            dc.DataType = Type.GetType("System.String");
                            table1.Columns.Add(dc);
                        }
                        else if (table.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = table.Columns[j].ColumnName;
                            dc.DataType = Type.GetType("System.String");
                            table1.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = table.Columns[j].ColumnName;
                            dc.DataType = table.Columns[j].DataType;
                            table1.Columns.Add(dc);
                        }
                    }
                    count = 1;
                }
                DataRow newRow = table1.NewRow();
                for (int k = 0; k < table.Columns.Count; k++)
                {
                    if (table.Columns[k].ColumnName.Equals("FEETYPE"))
                    {
                        // Int32.Parse needs a numeric code; a null cell, whose text is empty,
                        // throws.
                        int status = Int32.Parse(table.Rows[i][k].ToString());
                        string strshipstatus = "";
                        switch (status)
                        {
                            case 1:
                                strshipstatus = "收";
                                break;
                            case 2:
                                strshipstatus = "付";
                                break;
                        }
                        newRow[table.Columns[k].ColumnName] = strshipstatus;
                    }
                    if (table.Columns[k].ColumnName.Equals("FEESTATUS"))
                    {
                        // Codes 0 through 10 map to fixed labels; any other code gives an empty
                        // string.
                        int status = Int32.Parse(table.Rows[i][k].ToString());
                        string strstatus = "";
                        switch (status)
                        {
                            case 0:
                                strstatus = "审核通过";
                                break;
                            case 1:
                                strstatus = "录入状态";
                                break;
                            case 2:
                                strstatus = "提交审核";
                                break;
                            case 3:
                                strstatus = "申请修改";
                                break;
                            case 4:
                                strstatus = "申请删除";
                                break;
                            case 5:
                                strstatus = "取消申请";
                                break;
                            case 6:
                                strstatus = "驳回提交";
                                break;
                            case 7:
                                strstatus = "驳回申请";
                                break;
                            case 8:
                                strstatus = "部分结算";
                                break;
                            case 9:
                                strstatus = "结算完毕";
                                break;
                            case 10:
                                strstatus = "申请通过";
                                break;
                        }
                        newRow[table.Columns[k].ColumnName] = strstatus;
                    }
                    else
                    {
                        // Columns other than FEESTATUS are copied as they are, into the column
                        // type set when the schema was built.
                        newRow[table.Columns[k].ColumnName] = table.Rows[i][k];
                    }
                }
                table1.Rows.Add(newRow);

            }
            return table1;
        }
    }
}

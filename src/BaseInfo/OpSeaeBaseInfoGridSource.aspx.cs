/*
 * Serves the fee rows of one business number to a client grid as plain text. Page_Load copies the
 * signed-in user's session values and the query string into fields. The handle value then picks
 * one of two outputs: GetFeeListPage writes the count of matching ch_fee rows, and
 * GetFeeDataSource writes one page of rows as a rows/data literal. Both queries filter by fee type
 * and bill number, and both append a visibility fragment from UserAuthorityManage for the
 * receive-fee or pay-fee module. GetFeeDataSource passes its result through
 * getBillStatusNameTable, which turns status codes into labels before encoding. The helpers read
 * the fields rather than their arguments, so Page_Load must fill those fields first.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.Authority;


namespace CalbeRo.BaseInfo
{
    public partial class OpSeaeBaseInfoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the query-string handle, trimmed and lower-cased, so "GetFee" and " getfee " both
        /// select the same output.
        /// </summary>
        private string strHandle;          //操作句柄
        /// <summary>
        /// Holds the fee type: 1 selects receive fees and the modRecvFeeManagement rights, 2
        /// selects pay fees and modPayFeeManagement, and 0 is used when the parameter is absent.
        /// </summary>
        private int iFeeType;              //1:收 2：付
        /// <summary>
        /// Holds the bill number with every single quote doubled, because it is placed between
        /// quotes inside the SQL text built below.
        /// </summary>
        private string strBSNO;            //业务单号
        private string strShowName;        //登录用户拥有的部门
        private string strDeptName;        //登录人的上级部门
        private string strUserID;          //登录人ID
        private string strCompanyID;       //所属公司
        /// <summary>
        /// Holds the 1-based page number, or 0 when absent; a 0 leaves the data query empty.
        /// </summary>
        private int iCurrentPage;          //当前页数
        /// <summary>
        /// Holds the rows per page, or 0 when absent; it must be positive together with
        /// iCurrentPage for any rows to be selected.
        /// </summary>
        private int iShowPage;             //一次显示数量
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is optional; a missing one stays null and is passed as null into
            // GetVisibleRangeSql.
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
                // Doubling quotes keeps a value such as O'Neil inside the quoted SQL literal as
                // O''Neil.
                strBSNO = Request.QueryString["bsno"].ToString().Replace("'", "''");
            }
            if (Request.QueryString["feetype"] != null)
            {
                // int.Parse throws FormatException on non-numeric text, so a malformed feetype
                // fails the request instead of falling back to 0.
                iFeeType = int.Parse(Request.QueryString["feetype"].ToString());
            }
            else
            {
                iFeeType = 0;
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Same parse rule as feetype: blank or non-numeric cur_page throws, and only a
                // missing parameter gives 0.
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
            // With no handle, or with an unknown handle, nothing is written and the response body
            // stays empty; both known handles also require bsno.
            if (strHandle != null)
            {
                if (strHandle == "getfee")
                {
                    if (strBSNO != null)
                    {
                        // Writes the grid literal for the requested page.
                        Response.Write(GetFeeDataSource(iFeeType, strBSNO));
                    }
                }
                if (strHandle == "getfeepage")
                {
                    if (strBSNO != null)
                    {
                        // Writes only the total row count as decimal text, which the client can
                        // use to work out the number of pages.
                        Response.Write(GetFeeListPage(strBSNO, iFeeType).ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Builds the count from the iFeeType and strBSNO fields; the visibility fragment is added
        /// only when the user holds some operate right on the module, otherwise no range
        /// restriction is appended.
        /// </summary>
        private int GetFeeListPage(string tempBSNO, int tempType)
        {

            FeeDA feeDA = new FeeDA();
            // "1 > 0" is always true, so every later clause can begin with AND.
            string strSql = "SELECT COUNT(*) FROM ch_fee as A WHERE 1 > 0 ";
            string strVisType = "";
            if (iFeeType == 1)
            {
                UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvFeeManagement");
                if (!(userAuthorityManage.OperateType == AuthorityType.NULL))
                {
                    strVisType = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                }
                strSql = strSql + " AND A.FEETYPE = 1 AND A.BSNO = '" + strBSNO + "' " + strVisType;
            }
            else if (iFeeType == 2)
            {
                UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modPayFeeManagement");
                if (!(userAuthorityManage.OperateType == AuthorityType.NULL))
                {
                    strVisType = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                }
                strSql = strSql + " AND A.FEETYPE = 2 AND A.BSNO = '" + strBSNO + "' " + strVisType;
            }
            // The count comes back as the single cell of the first row of the first table and is
            // parsed to int.
            int iTotalRecord = int.Parse(feeDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iTotalRecord;
        }

        /// <summary>
        /// Builds a TOP-based page query over ch_fee joined to [user] for the entering operator's
        /// display name. It runs the query, converts the status codes, and serialises the rows into
        /// {rows:[{id:"GID",data:["0",...]}]}.
        /// </summary>
        private string GetFeeDataSource(int tempFeeType, string tempBSNO)
        {
            FeeDA feeDa = new FeeDA();
            DataTable dt;
            string strUp = "";
            string strTempTopNum = "";
            string strTempNotIN = "";
            string strVisType = "";
            // Both paging values must be positive; otherwise strUp stays empty and that empty text
            // is what gets executed.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                // The first page needs no skip, so the newest iShowPage rows by ENTERDATE are
                // taken directly.
                if (iCurrentPage == 1)
                {
                    if (iFeeType == 1)
                    {
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvFeeManagement");
                        if (!(userAuthorityManage.OperateType == AuthorityType.NULL))
                        {
                            strVisType = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        // The column order matters: GID must come first, because it becomes the
                        // row id, and every later column is emitted in this order into data.
                        strUp = @" SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE " +
                                      " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                                      " WHERE A.FEETYPE = 1 AND A.BSNO = '" + strBSNO + "' " + strVisType +
                                      " ORDER BY A.ENTERDATE DESC ";
                        // With show_page=20 the placeholder becomes "top 20", giving " SELECT top
                        // 20 A.GID,...".
                        strUp = String.Format(strUp, "top " + iShowPage.ToString());
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modPayFeeManagement");
                        if (!(userAuthorityManage.OperateType == AuthorityType.NULL))
                        {
                            strVisType = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        strUp = @" SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE " +
                                      " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                                      " WHERE A.FEETYPE = 2 AND A.BSNO = '" + strBSNO + "' " + strVisType +
                                      " ORDER BY A.ENTERDATE DESC ";
                        strUp = String.Format(strUp, "top " + iShowPage.ToString());
                    }
                }
                else
                {
                    // Later pages skip the rows of earlier pages. With cur_page=3 and
                    // show_page=20, the NOT IN subquery takes the top 40 GIDs and the outer query
                    // takes the next 20, which are rows 41 to 60 in ENTERDATE descending order.
                    strTempNotIN = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTempTopNum = "top " + iShowPage.ToString();
                    if (iFeeType == 1)
                    {
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvFeeManagement");
                        if (!(userAuthorityManage.OperateType == AuthorityType.NULL))
                        {
                            strVisType = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        // The visibility fragment is repeated inside the subquery, so the skipped
                        // rows are counted from the same visible set as the rows returned.
                        strUp = @" SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  " +
                                    " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                                    " WHERE A.FEETYPE = 1 AND A.BSNO = '" + strBSNO + "' " + strVisType +
                                    " AND A.GID NOT IN ( SELECT {1} GID FROM ch_fee WHERE FEETYPE = 1 AND BSNO = '" + strBSNO + "' " + strVisType + "  ORDER BY ENTERDATE DESC)  ORDER BY A.ENTERDATE DESC ";
                        // {0} receives the page size and {1} the skip count; because String.Format
                        // is used, the SQL text must contain no other braces.
                        strUp = String.Format(strUp, strTempTopNum, strTempNotIN);
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modPayFeeManagement");
                        if (!(userAuthorityManage.OperateType == AuthorityType.NULL))
                        {
                            strVisType = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        strUp = @" SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE  " +
                                    " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                                    " WHERE A.FEETYPE = 2 AND A.BSNO = '" + strBSNO + "' " + strVisType +
                                    " AND A.GID NOT IN ( SELECT {1} GID FROM ch_fee WHERE FEETYPE = 2 AND BSNO = '" + strBSNO + "' " + strVisType + "  ORDER BY ENTERDATE DESC)  ORDER BY A.ENTERDATE DESC ";
                        strUp = String.Format(strUp, strTempTopNum, strTempNotIN);
                    }
                }
            }
            else
            {
                strUp = "";
            }
            // Status codes are swapped for labels before encoding, so the grid receives display
            // text rather than numbers.
            dt = getBillStatusNameTable((feeDa.GetExcuteSql(strUp).Tables[0]));
            StringBuilder strJson = new StringBuilder();
            //   {rows:[{id:"1", data:["item1", "item2"]}, {id:"2", data:["item1", "item2"]} ] }
            strJson.Append("{");
            strJson.Append("rows:[");
            for (int d = 0; d < dt.Rows.Count; d++)
            {
                // Column 0 (GID) becomes the row id and is not repeated in data.
                strJson.Append("{id:\"" + dt.Rows[d][0].ToString() + "\",");        //ID

                strJson.Append("data:[");
                // A leading "0" fills the grid's checkbox column, so data holds one more entry
                // than the columns after GID.
                strJson.Append("\"0\",");//box_value  
                // Starting at 1 skips the GID column already used as the id.
                for (int f = 1; f < dt.Columns.Count; f++)
                {
                    string strValue = dt.Rows[d][f].ToString();
                    // HtmlEncode turns double quotes, <, > and & into entities, so a value cannot
                    // end the quoted string early; backslashes are then doubled so they survive as
                    // literal characters.
                    strValue = HttpUtility.HtmlEncode(strValue).Replace("\\", "\\\\");
                    // CRLF is replaced before a lone LF, so each line break becomes exactly two
                    // spaces and not four.
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    // The comma goes after every value except the last, giving ["0","a","b"]
                    // rather than a trailing comma.
                    if (f == dt.Columns.Count - 1)
                    {
                        strJson.Append("\"" + strValue + "\"");      //最后一个值不加逗号
                    }
                    else
                    {
                        strJson.Append("\"" + strValue + "\",");
                    }
                }

                //最后一个不加分割, 倒数第二个加分隔符       这是用追加记录或字符串的常用方法
                if (d == dt.Rows.Count - 1)
                    strJson.Append("]}");
                else
                    strJson.Append("]},");
            }
            // When no rows are found, the output is {rows:[]}.
            strJson.Append("]");
            strJson.Append("}");
            return strJson.ToString();
        }

        /// <summary>
        /// 根据表中的数值转换成相应的数值
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {
            // The output schema is built from the source columns when the first row is seen. An
            // empty source therefore returns a table with no columns and no rows.
            DataTable dtSource = tempTable;
            DataTable dtD = new DataTable();
            int iTable = 0;
            for (int i = 0; i < dtSource.Rows.Count; i++)//数据不固定，根据实际数据列
            {
                if (iTable == 0)
                {
                    for (int j = 0; j < dtSource.Columns.Count; j++)
                    {
                        // FEETYPE and FEESTATUS are retyped to string so they can hold text
                        // labels; every other column keeps its source type.
                        if (dtSource.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dcTemp = new DataColumn();
                            dcTemp.ColumnName = dtSource.Columns[j].ColumnName;
                            dcTemp.DataType = Type.GetType("System.String");
                            dtD.Columns.Add(dcTemp);
                        }
                        else if (dtSource.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn dcTemp = new DataColumn();
                            dcTemp.ColumnName = dtSource.Columns[j].ColumnName;
                            dcTemp.DataType = Type.GetType("System.String");
                            dtD.Columns.Add(dcTemp);
                        }
                        else
                        {
                            DataColumn dcTemp = new DataColumn();
                            dcTemp.ColumnName = dtSource.Columns[j].ColumnName;
                            dcTemp.DataType = dtSource.Columns[j].DataType;
                            dtD.Columns.Add(dcTemp);
                        }
                    }
                    // The flag makes sure the schema is built only once, however many rows follow.
                    iTable = 1;
                }
                DataRow drD = dtD.NewRow();
                int iType;
                string strType;
                for (int j = 0; j < dtSource.Columns.Count; j++)
                {
                    if (dtSource.Columns[j].ColumnName.Equals("FEETYPE"))//费用类型
                    {
                        // int.Parse reads the cell text, so a NULL cell (empty text) throws
                        // FormatException.
                        iType = int.Parse(dtSource.Rows[i][j].ToString());
                        strType = "";
                        switch (iType)
                        {
                            case 1:
                                strType = "收";
                                break;
                            case 2:
                                strType = "付";
                                break;
                        }
                        drD[dtSource.Columns[j].ColumnName] = strType;
                    }
                    // FEESTATUS codes 0 to 10 are mapped to status labels, for example 9 to 结算完毕
                    // and 1 to 录入状态. Any other code becomes an empty string.
                    if (dtSource.Columns[j].ColumnName.Equals("FEESTATUS"))//业务状态
                    {
                        iType = int.Parse(dtSource.Rows[i][j].ToString());
                        strType = "";
                        switch (iType)
                        {
                            case 0:
                                strType = "审核通过";
                                break;
                            case 1:
                                strType = "录入状态";
                                break;
                            case 2:
                                strType = "提交审核";
                                break;
                            case 3:
                                strType = "申请修改";
                                break;
                            case 4:
                                strType = "申请删除";
                                break;
                            case 5:
                                strType = "取消申请";
                                break;
                            case 6:
                                strType = "驳回提交";
                                break;
                            case 7:
                                strType = "驳回申请";
                                break;
                            case 8:
                                strType = "部分结算";
                                break;
                            case 9:
                                strType = "结算完毕";
                                break;
                            case 10:
                                strType = "申请通过";
                                break;
                        }
                        drD[dtSource.Columns[j].ColumnName] = strType;
                    }
                    else
                    {
                        // Non-status columns are copied unchanged, by name, into the new row.
                        drD[dtSource.Columns[j].ColumnName] = dtSource.Rows[i][j];
                    }
                }
                // Every source row produces exactly one output row, in the same order as the
                // query's ENTERDATE sort.
                dtD.Rows.Add(drD);
            }
            return dtD;
        }

    }
}

/*
 * Serves an XML fee grid for one business number. Page_Load copies the user's identity from
 * session, and type, read, showcount and bsno from the query string, into fields. GetCells then
 * looks up the fee record and answers with grid rows, a status code or one blank row. For an
 * existing record it builds a SQL query filtered by fee type, business number and the user's
 * visible range, runs it, and passes the table through getStatusNameTable to turn numeric
 * FEESTATUS into text. Position-specific helpers add option lists or an editable marker, and cell
 * text is escaped by XmlText. GetCells reads the fields directly, so Page_Load must set them
 * first.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CalbeRo.Authority;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ZenmerioFee
{
    public partial class ZenmerioFeeGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Fee type from the query string. A value of 1 selects receivable fees (FEETYPE = 1), any
        /// other positive value selects payable fees (FEETYPE = 2), and 0 when type is missing
        /// makes Page_Load answer -2.
        /// </summary>
        int iType = 0;
        int iShowCount = 0;
        /// <summary>
        /// Business number used for both the record lookup and the SQL filter; it stays null when
        /// bsno is absent.
        /// </summary>
        string strBSNO;
        /// <summary>
        /// Each session value stays null when its key is missing and is passed as-is to the
        /// visible-range SQL builder.
        /// </summary>
        string strUserID;
        string strCompanyID;
        string strShowName;
        string strDeptName;
        //读取类型：add或modify
        string strReadXmlType = "";

        /// <summary>
        /// Every response is sent as text/xml, even the plain numeric codes. A non-numeric type or
        /// showcount makes int.Parse throw before any output is written.
        /// </summary>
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

            //获取类型
            if (Request.QueryString["type"] != null)
            {
                iType = int.Parse(Request.QueryString["type"].ToString().Trim());
            }

            //提交时类型(add or modify)
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            //提交时,显示数量
            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            //提交时,业务号
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }

            // Both a positive type and a non-empty read mode are required. Otherwise the client
            // gets -2, for example with type=0 or no read parameter.
            if (iType > 0 && !strReadXmlType.Equals(""))
            {
                string strXmlStr = "";

                strXmlStr = GetCells(iShowCount, iType, strReadXmlType);

                Response.ContentType = "text/xml";

                Response.Write(strXmlStr);
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        private string GetCells(int iShowCount, int Type, string strReadXmlType)
        {
            #region[aspx.cs]
            FeeEntity FeeEntity = new FeeEntity();
            FeeDA FeeDA = new FeeDA();

            FeeEntity ee = new FeeEntity();
            ee = FeeDA.GetFeeByBSNOAndType(strBSNO, Type);

            // The reply depends on whether a fee exists for this business number and type, and on
            // the read mode. An existing record with any mode other than exist gives the grid XML,
            // and an existing record with exist gives 1. No record with add gives one blank row,
            // and every other case, such as modify or exist with no record, gives -3.
            if (ee != null && !strReadXmlType.Equals("exist"))
            {
                DataTable tempDT = new DataTable();
                string strSql = "";
                // Doubling single quotes keeps the business number inside its SQL literal, so O'B
                // becomes O''B; a null number becomes an empty string.
                string strSafeBSNO = (strBSNO ?? "").Replace("'", "''");

                // The placeholders are: {0} before the column list (empty here), {1} the fee type
                // filter, {2} the business number plus visible range, {3} the ORDER BY and {4}
                // extra trailing columns. WHERE 1> 0 lets every filter begin with AND. The column
                // order fixes the positions the XML switch below relies on.
                strSql = @" SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY{4}  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID WHERE 1> 0 {1} {2} {3}";
                string SqlList = "";
                if (iType == 1)
                {
                    string visibleSql = "";
                    // The module key picks the user's receivable-fee permission. When its visible
                    // type is NULL no range clause is added, and rows are limited only by fee type
                    // and business number.
                    UserAuthorityManage uman = new UserAuthorityManage(strUserID, "modRecvFeeManagement");
                    if (uman.VisibleType != AuthorityType.NULL)
                    {
                        visibleSql = uman.GetVisibleRangeSql(uman.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }

                    if (iShowCount > 0)
                    {
                        
                        // Receivable rows add settlement, invoice flag and invoice number with
                        // null defaults, then the entering user's name, entry date and a constant
                        // TID of 0, ordered oldest entry first.
                        SqlList = string.Format(strSql, "", " AND A.FEETYPE = 1 ", "AND A.BSNO = '" + strSafeBSNO + "' " + visibleSql, " ORDER BY A.ENTERDATE ASC ",
                            ",ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                    else
                    {
                        SqlList = string.Format(strSql, "", " AND A.FEETYPE = 1 ", "AND A.BSNO = '" + strSafeBSNO + "' " + visibleSql , " ORDER BY A.ENTERDATE ASC ",
                            ",ISNULL(SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                }
                else
                {
                    string visibleSql = "";
                    // Payable rows use the payable permission key and module, and return order
                    // amount and cheque number where receivable rows return the invoice columns.
                    UserAuthorityManage uman = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                    if (uman.VisibleType != AuthorityType.NULL)
                    {
                        visibleSql = uman.GetVisibleRangeSql(uman.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }

                    if (iShowCount > 0)
                    {
                        SqlList = string.Format(strSql, "", " AND A.FEETYPE = 2 ", "AND A.BSNO = '" + strSafeBSNO + "' " + visibleSql, " ORDER BY A.ENTERDATE ASC ",
                            ",ISNULL(A.SETTLEMENT,0),ISNULL(A.ORDERAMOUNT,0),ISNULL(A.CHEQUENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                    else
                    {
                        SqlList = string.Format(strSql, "", " AND A.FEETYPE = 2 ", "AND A.BSNO = '" + strSafeBSNO + "' " + visibleSql, " ORDER BY A.ENTERDATE ASC ",
                            ",ISNULL(A.SETTLEMENT,0),ISNULL(A.ORDERAMOUNT,0),ISNULL(A.CHEQUENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                }

                // Runs the query and replaces the numeric FEESTATUS column with its text before
                // rendering.
                tempDT = getStatusNameTable(FeeDA.GetExcuteSql(SqlList).Tables[0]);

                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");

                int iRows = 0; int iCell = 0; int iColLength = 0;

                iRows = tempDT.Rows.Count;
                iColLength = tempDT.Columns.Count;
                
                // Column 0 is the GID. It becomes the row id, and a constant 0 is written as the
                // first cell in its place, so the copied cells start at index 1.
                for (iRows = 0; iRows < tempDT.Rows.Count; iRows++)
                {
                    sb.Append("<row id=\"" + XmlText(tempDT.Rows[iRows]["GID"].ToString()) + "\">");

                    sb.Append("<cell>0</cell>");
                    iColLength = tempDT.Columns.Count;
                    for (iCell = 1; iCell < iColLength; iCell++)
                    {
                        // Indexes follow the SELECT order: 2 fee name, 3 customer, 4 unit, 9
                        // currency, 10 exchange rate, 11 freight term and 13 advance-pay flag. All
                        // other columns go to default, including the status text at 1 and the
                        // extra columns from 14 on.
                        switch (iCell)
                        {
                            case 2:
                                {
                                    sb.Append(GetFeeCodeCells(tempDT.Rows[iRows][iCell].ToString().Trim()));
                                    break;
                                }
                            case 3:
                                {
                                    sb.Append(GetCRMClientCells(tempDT.Rows[iRows][iCell].ToString().Trim()));
                                    break;
                                }
                            case 4:
                                {
                                    sb.Append(GetUnitCells(tempDT.Rows[iRows][iCell].ToString().Trim()));
                                    break;
                                }
                            case 9:
                                {
                                    sb.Append(GetCurrencyCells(tempDT.Rows[iRows][iCell].ToString().Trim()));
                                    break;
                                }
                            case 10:
                                {
                                    sb.Append("<cell>" + XmlText(tempDT.Rows[iRows][iCell].ToString()) + "</cell>");
                                    break;
                                }
                            case 11:
                                {
                                    sb.Append(GetFRTCells(tempDT.Rows[iRows][iCell].ToString()));
                                    break;
                                }
                            case 13:
                                {
                                    // The bit column prints as True or False, so lower-casing and
                                    // comparing to true yields 1 or 0; a null value prints empty
                                    // and becomes 0.
                                    string Temp_Str = tempDT.Rows[iRows][iCell].ToString().Trim().ToLower();
                                    if (Temp_Str.Equals("true"))
                                    {
                                        sb.Append("<cell>1</cell>");
                                    }
                                    else
                                    {
                                        sb.Append("<cell>0</cell>");
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Line breaks become two spaces so a multi-line remark stays
                                    // on one grid line. CRLF is replaced before LF so that a\r\nb
                                    // becomes a  b with no stray carriage return left.
                                    string strTempValues = tempDT.Rows[iRows][iCell].ToString();
                                    strTempValues = strTempValues.Replace("\r\n", "  ");
                                    strTempValues = strTempValues.Replace("\n", "  ");
                                    sb.Append("<cell>" + XmlText(strTempValues) + "</cell>");
                                    break;
                                }
                        }
                    }

                    sb.Append("</row>");
                }

                sb.Append("</rows>");
                return sb.ToString();
            }
            else if (ee != null && strReadXmlType.Equals("exist"))
            {
                // 1 tells the client a fee already exists without sending any rows.
                return "1";
            }
            else if (ee == null && strReadXmlType.Equals("add"))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                // A fresh GUID is the row id because the blank row has no stored record.
                sb.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                // The blank row holds: the entry status text, empty fee code, customer and unit,
                // zeros for the numeric columns, currency RMB, exchange rate 0, freight term PP,
                // an empty remark and 0 for advance pay.
                sb.Append("<cell>录入状态</cell>");
                sb.Append(GetFeeCodeCells(""));
                sb.Append(GetCRMClientCells(""));
                sb.Append(GetUnitCells(""));
                sb.Append("<cell>0</cell>");
                sb.Append("<cell>0</cell>");
                sb.Append("<cell>0</cell>");
                sb.Append("<cell>0</cell>");
                sb.Append(GetCurrencyCells("RMB"));
                sb.Append("<cell>0</cell>");
                sb.Append(GetFRTCells("PP"));
                sb.Append("<cell></cell>");
                sb.Append("<cell>0</cell>");
                sb.Append("</row>");
                sb.Append("</rows>");

                return sb.ToString();
            }
            //未知操作
            else
            {
                return "-3";
            }
            #endregion
        }

        /// <summary>
        /// 得到 Crm客户 grid单元格。
        /// </summary>
        /// <param name="strClientValue">Crm客户id</param>
        /// <returns>Crm客户单元格。</returns>
        public string GetCRMClientCells(string strClientValue)
        {
            // 初始化实体；
            CRMClientDA clientDA = new CRMClientDA();

            StringBuilder sb = new StringBuilder();

            // Every helper sets xmlcontent=1 on its cell, and only this customer cell also sets
            // editable=1.
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + XmlText(strClientValue));

            sb.Append("</cell>");

            return sb.ToString();
        }

        /// <summary>
        /// 得到币值grid单元格。
        /// </summary>
        /// <param name="strCurrencyValue">币值id</param>
        /// <returns>币值单元格。</returns>
        public string GetCurrencyCells(string strCurrencyValue)
        {
            // 初始化实体；
            CurrencyDA currencyDA = new CurrencyDA();

            StringBuilder sb = new StringBuilder();

            // The currency value is written as escaped cell text with no option list.
            sb.Append("<cell xmlcontent=\"1\">" + XmlText(strCurrencyValue));

            sb.Append("</cell>");

            return sb.ToString();
        }

        /// <summary>
        /// 得到杂费类型grid单元格。
        /// </summary>
        /// <param name="strFeeCodeValue">杂费类型id</param>
        /// <returns>杂费类型单元格。</returns>
        public string GetFeeCodeCells(string strFeeCodeValue)
        {
            // 初始化实体；
            FeeCodeDA feeCodeDA = new FeeCodeDA();

            StringBuilder sb = new StringBuilder();

            // The fee code value is written as escaped cell text with no option list.
            sb.Append("<cell xmlcontent=\"1\">" + XmlText(strFeeCodeValue));

            sb.Append("</cell>");

            return sb.ToString();
        }

        /// <summary>
        /// 得到单位grid单元格。
        /// </summary>
        /// <param name="strUnitValue">单位</param>
        /// <returns>单位单元格。</returns>
        public string GetUnitCells(string strUnitValue)
        {
            StringBuilder sb = new StringBuilder();

            // The current value is the cell text, followed by a fixed list of seven unit choices
            // as option elements; nothing checks that the value is one of them.
            sb.Append("<cell xmlcontent=\"1\">" + XmlText(strUnitValue));
            sb.Append("<option value=\"单票\">单票</option>");
            sb.Append("<option value=\"重量\">重量</option>");
            sb.Append("<option value=\"尺码\">尺码</option>");
            sb.Append("<option value=\"TEU\">TEU</option>");
            sb.Append("<option value=\"箱型\">箱型</option>");
            sb.Append("<option value=\"CBM\">CBM</option>");
            sb.Append("<option value=\"BILL\">BILL</option>");
            sb.Append("</cell>");

            return sb.ToString();
        }

        /// <summary>
        /// 得到PP或CC grid单元格。
        /// </summary>
        /// <param name="strFRTValue">PP或CC</param>
        /// <returns>PP或CC单元格。</returns>
        public string GetFRTCells(string strFRTValue)
        {
            StringBuilder sb = new StringBuilder();

            // Only PP and CC are offered as choices; the blank add row starts with PP.
            sb.Append("<cell xmlcontent=\"1\">" + XmlText(strFRTValue));
            sb.Append("<option value=\"PP\">PP</option>");
            sb.Append("<option value=\"CC\">CC</option>");
            sb.Append("</cell>");

            return sb.ToString();
        }

        private static string XmlText(string strValue)
        {
            // SecurityElement.Escape turns <, >, &, double and single quotes into entities, so A&B
            // becomes A&amp;B; null becomes an empty string.
            return System.Security.SecurityElement.Escape(strValue ?? "");
        }
        /// <summary>
        /// 因为 数据库 Feestatus 里面 是数字（0~10）的数据格式。
        /// 方法 传入 的 数据表 格式应传入 数据库 里的 数据格式。
        /// 传出 数据转入格式 Feestatus 里面 是文件的数据格式。
        /// </summary>
        /// <param name="tempTable">数据库 Feestatus 里面 是数字（0~10）的数据格式。</param>
        /// <returns>Feestatus 里面 是文件的数据格式。</returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable queryDataTable = tempTable;
            DataTable SearchTable = new DataTable();
            int colunmNumber = 0;
            // Columns are copied only while handling the first row, with FEESTATUS retyped to
            // string so it can hold text. With zero rows the returned table has no columns at all.
            for (int i = 0; i < queryDataTable.Rows.Count; i++)
            {
                if (colunmNumber == 0)
                {
                    for (int c = 0; c < queryDataTable.Columns.Count; c++)
                    {
                        if (queryDataTable.Columns[c].ColumnName.Equals("FEESTATUS"))
                        {
                            System.Data.DataColumn DataCol = new System.Data.DataColumn();

                            DataCol.ColumnName = queryDataTable.Columns[c].ColumnName;
                            DataCol.DataType = System.Type.GetType("System.String");

                            SearchTable.Columns.Add(DataCol);
                        }
                        else
                        {
                            System.Data.DataColumn DataCol = new System.Data.DataColumn();

                            DataCol.ColumnName = queryDataTable.Columns[c].ColumnName;
                            DataCol.DataType = queryDataTable.Columns[c].DataType;

                            SearchTable.Columns.Add(DataCol);
                        }
                    }
                    colunmNumber = 1;
                }

                DataRow dr = SearchTable.NewRow();
                for (int j = 0; j < queryDataTable.Columns.Count; j++)
                {
                    if (queryDataTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                    {
                        // A null status prints empty and makes int.Parse throw. A number outside 0
                        // to 10 matches no case and leaves the text empty.
                        int FEESTATUS = int.Parse(queryDataTable.Rows[i][j].ToString());
                        string StatusText = "";

                        switch (FEESTATUS)
                        {
                            case 0:
                                {
                                    StatusText = "审核通过";
                                    break;
                                }
                            case 1:
                                {
                                    StatusText = "录入状态";
                                    break;
                                }
                            case 2:
                                {
                                    StatusText = "提交审核";
                                    break;
                                }
                            case 3:
                                {
                                    StatusText = "申请修改";
                                    break;
                                }
                            case 4:
                                {
                                    StatusText = "申请删除";
                                    break;
                                }
                            case 5:
                                {
                                    StatusText = "取消申请";
                                    break;
                                }
                            case 6:
                                {
                                    StatusText = "驳回提交";
                                    break;
                                }
                            case 7:
                                {
                                    StatusText = "驳回申请";
                                    break;
                                }
                            case 8:
                                {
                                    StatusText = "部分结算";
                                    break;
                                }
                            case 9:
                                {
                                    StatusText = "结算完毕";
                                    break;
                                }
                            case 10:
                                {
                                    StatusText = "申请通过";
                                    break;
                                }
                        }

                        // For example, a stored 1 becomes the same entry-status text that the
                        // blank add row uses.
                        dr[queryDataTable.Columns[j].ColumnName] = StatusText;
                    }
                    else
                    {
                        // Other values are copied unchanged under the same column names, so
                        // positions match the query result.
                        dr[queryDataTable.Columns[j].ColumnName] = queryDataTable.Rows[i][j];
                    }
                }

                SearchTable.Rows.Add(dr);
            }

            return SearchTable;
        }
    }
}

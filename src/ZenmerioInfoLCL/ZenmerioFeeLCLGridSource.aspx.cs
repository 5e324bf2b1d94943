/*
 * Serves the fee grid for one bsno and fee type as XML: receivable fees for type 1 and payable
 * fees for any other positive type. Page_Load collects session identity and query values, requires
 * a positive type and a non-empty read value, and then hands over to GetCells. GetCells checks
 * whether a fee exists for the bsno and type. It then reports existence, lists the fees limited by
 * the user's visibility range, emits a blank template row for add, or returns -3.
 * getStatusNameTable swaps the numeric FEESTATUS for its label before rendering, and the Get…Cells
 * helpers wrap values into grid cells, some with dropdown options.
 */
using System;
using System.Data;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfoLCL
{
    public class ZenmerioFeeLCLGridSource :System.Web.UI.Page
    {
        /// <summary>
        /// From the type query value: 1 selects receivable fees and other positive values payable
        /// fees. Zero, a negative value or a missing value makes Page_Load answer -2.
        /// </summary>
        private int iType;
        private int iShowCount;
        private string strBSNO;
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strReadXmlType = "";

        protected void Page_Load(object sender, System.EventArgs e)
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
            if (Request.QueryString["type"] != null)
            {
                // int.Parse throws on a non-numeric type, failing the request before any output.
                iType = int.Parse(Request.QueryString["type"].ToString().Trim());
            }
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (iType > 0 && strReadXmlType.Equals("") == false)
            {
                string strCells = "";
                strCells = GetCells(iShowCount, iType, strReadXmlType);
                Response.ContentType = "text/xml";
                Response.Write(strCells);
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// Type and strReadXmlType come in as parameters, while strBSNO and the session fields are
        /// read from the page's fields.
        /// </summary>
        private string GetCells(int iShowCount, int Type, string strReadXmlType)
        {
            FeeEntity FPModel = new FeeEntity();
            FeeDA Fpda = new FeeDA();
            FeeEntity FModel = new FeeEntity();
            // Only whether FModel is null steers the branches below.
            FModel = Fpda.GetFeeByBSNOAndType(strBSNO, Type);
            if (FModel != null && strReadXmlType.Equals("exist") == false)
            {
                DataTable dtValue = new DataTable();

                string strSQL = "";
                // {0} is text right after SELECT, {1} the fee-type filter, {2} the bsno condition
                // plus the visibility range, {3} the ORDER BY, and {4} extra columns after
                // ISADVANCEDPAY, so {4} must start with a comma. With {1} set to AND A.FEETYPE =
                // 1, the clause reads WHERE 1> 0 AND A.FEETYPE = 1 AND A.BSNO = '…'.
                strSQL = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY{4}  FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID WHERE 1> 0 {1} {2} {3}";

                string sql = "";
                // A null bsno becomes an empty string and single quotes are doubled, e.g. O'1
                // becomes O''1, before the value is placed inside quotes.
                string safeBSNO = (strBSNO ?? "").Replace("'", "''");

                if (Type == 1)//应收
                {
                    string range = "";
                    // Visibility is checked against the receivable-fee module. When VisibleType is
                    // NULL no range is added, and only bsno and fee type limit the rows.
                    Authority.UserAuthorityManage authReceivable = new Authority.UserAuthorityManage(strUserID, "modRecvFeeManagement");

                    if (authReceivable.VisibleType != Authority.AuthorityType.NULL)
                    {

                        range = authReceivable.GetVisibleRangeSql(authReceivable.VisibleType, Authority.ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);

                    }
                    // Both arms build the same text, except that the else arm leaves SETTLEMENT
                    // unqualified. The extra columns are SETTLEMENT, INVOICE and INVOICENUM
                    // wrapped in ISNULL, the entering user's SHOWNAME, ENTERDATE, and a constant
                    // '0' as TID.
                    if (iShowCount > 0)
                    {
                        sql = string.Format(strSQL, "", " AND A.FEETYPE = 1 ", "AND A.BSNO = '" + safeBSNO + "' " + range, " ORDER BY A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                    else
                    {
                        sql = string.Format(strSQL, "", " AND A.FEETYPE = 1 ", "AND A.BSNO = '" + safeBSNO + "' " + range, " ORDER BY A.ENTERDATE ASC ", ",ISNULL(SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                }
                else
                {
                    string range = "";
                    // Any positive type other than 1 lands here. The pay-fee module is checked and
                    // FEETYPE 2 rows are read, with ORDERAMOUNT and CHEQUENUM in place of INVOICE
                    // and INVOICENUM.
                    Authority.UserAuthorityManage authReceivable = new Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");

                    if (authReceivable.VisibleType != Authority.AuthorityType.NULL)
                    {

                        range = authReceivable.GetVisibleRangeSql(authReceivable.VisibleType, Authority.ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);

                    }

                    if (iShowCount > 0)
                    {
                        sql = string.Format(strSQL, "", " AND A.FEETYPE = 2 ", "AND A.BSNO = '" + safeBSNO + "' " + range, " ORDER BY A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.ORDERAMOUNT,0),ISNULL(A.CHEQUENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }
                    else
                    {
                        sql = string.Format(strSQL, "", " AND A.FEETYPE = 2 ", "AND A.BSNO = '" + safeBSNO + "' " + range, " ORDER BY A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.ORDERAMOUNT,0),ISNULL(A.CHEQUENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID ");
                    }


                }

                // FEESTATUS is turned into its label during the copy, so column 1 already holds
                // text when rendered.
                dtValue = getStatusNameTable(Fpda.GetExcuteSql(sql).Tables[0]);

                StringBuilder sbXmlHead = new StringBuilder();
                sbXmlHead.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbXmlHead.Append("<rows>");

                var row = dtValue.Rows.Count; //行数-用于返回grid行信息
                for (int i = 0; i < row; i++)
                {
                    var cel = dtValue.Columns.Count; //列数-用于返回grid列信息
                    //加入行属性
                    sbXmlHead.Append("<row id=\"" + XmlText(dtValue.Rows[i]["GID"].ToString()) + "\">");
                    sbXmlHead.Append("<cell>0</cell>");
                    // Column index picks the cell kind. 1 status, 2 fee name, 3 customer, 4 unit,
                    // 5–8 unit price, quantity, commission rate and amount, 9 currency, 10
                    // exchange rate, 11 FEEFRT, 12 remark, 13 ISADVANCEDPAY. From 14 on come the
                    // extra columns, written by default as plain text.
                    for (int j = 1; j < cel; j++)
                    {
                        switch (j)
                        {
                            case 2:
                                sbXmlHead.Append(GetFeeCodeCells(XmlText(dtValue.Rows[i][j].ToString().Trim())));
                                break;
                            case 3:
                                sbXmlHead.Append(GetCRMClientCells(XmlText(dtValue.Rows[i][j].ToString().Trim())));
                                break;
                            case 4:
                                sbXmlHead.Append(GetUnitCells(XmlText(dtValue.Rows[i][j].ToString().Trim())));
                                break;
                            case 9:
                                sbXmlHead.Append(GetCurrencyCells(XmlText(dtValue.Rows[i][j].ToString().Trim())));
                                break;
                            case 10:
                                sbXmlHead.Append("<cell>" + XmlText(dtValue.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 11:
                                sbXmlHead.Append(GetFRTCells(XmlText(dtValue.Rows[i][j].ToString())));
                                break;
                            case 13:
                                // A bit value reads as True or False, so lower-casing and
                                // comparing with true gives 1 or 0; NULL reads as an empty string
                                // and gives 0.
                                string str = dtValue.Rows[i][j].ToString().Trim().ToLower();
                                if (str.Equals("true"))
                                    sbXmlHead.Append("<cell>1</cell>");
                                else
                                    sbXmlHead.Append("<cell>0</cell>");
                                break;
                            default:
                                sbXmlHead.Append("<cell>" + XmlText(dtValue.Rows[i][j].ToString()) + "</cell>");
                                break;

                        }
                    }
                    sbXmlHead.Append("</row>");

                }
                sbXmlHead.Append("</rows>");
                return sbXmlHead.ToString();


            }
            else if (FModel != null && strReadXmlType.Equals("exist") == true)
            {
                // exist answers 1 only when a fee is found; a missing fee with exist falls through
                // to -3.
                return "1";
            }
            else if (FModel == null && strReadXmlType.Equals("add") == true)
            {
                // Blank row for a new fee, with a fresh Guid id, in listed-row order. Status 录入状态
                // (the label for status 1), empty fee name, customer and unit, and four zeros for
                // price, quantity, rate and amount. Then RMB, exchange rate 0, FEEFRT PP, an empty
                // remark and 0 for advanced pay. It stops before the extra columns that listed
                // rows carry.
                StringBuilder sbXmlHead = new StringBuilder();
                sbXmlHead.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbXmlHead.Append("<rows>");
                sbXmlHead.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                sbXmlHead.Append("<cell>录入状态</cell>");

                sbXmlHead.Append(GetFeeCodeCells(""));
                sbXmlHead.Append(GetCRMClientCells(""));
                sbXmlHead.Append(GetUnitCells(""));

                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append(GetCurrencyCells("RMB"));
                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append(GetFRTCells("PP"));
                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append("</row>");
                sbXmlHead.Append("</rows>");
                return sbXmlHead.ToString();
            }

            else
            {
                return "-3";
            }
        }

        /// <summary>
        /// SecurityElement.Escape replaces &amp; &lt; &gt; " and ' with XML entities, e.g. A&amp;B
        /// becomes A&amp;amp;B; the cell helpers below add no escaping of their own.
        /// </summary>
        private static string XmlText(string value)
        {
            return System.Security.SecurityElement.Escape(value);
        }

        /// <summary>
        /// Editable cell holding the client text, with no options.
        /// </summary>
        public string GetCRMClientCells(string strClientValue)
        {
            CRMClientDA Cda = new CRMClientDA();
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
            sb.Append("</cell>");
            return sb.ToString();
        }

        /// <summary>
        /// Currency and fee-code cells carry xmlcontent but not editable, unlike the client cell.
        /// </summary>
        public string GetCurrencyCells(string strCurrencyValue)
        {
            CurrencyDA Cda = new CurrencyDA();
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\">" + strCurrencyValue);
            sb.Append("</cell>");
            return sb.ToString();
        }

        public string GetFeeCodeCells(string strFeeCodeValue)
        {

            FeeCodeDA Cda = new FeeCodeDA();
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\">" + strFeeCodeValue);
            sb.Append("</cell>");
            return sb.ToString();

        }

        /// <summary>
        /// Unit dropdown: the current value comes first, then fixed options whose value equals
        /// their label.
        /// </summary>
        public string GetUnitCells(string strUnitValue)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\">" + strUnitValue);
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
        /// FEEFRT dropdown with the options PP and CC; the template row defaults to PP.
        /// </summary>
        public string GetFRTCells(string strFRTValue)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\">" + strFRTValue);
            sb.Append("<option value=\"PP\">PP</option>");
            sb.Append("<option value=\"CC\">CC</option>");
            sb.Append("</cell>");
            return sb.ToString();
        }

        /// <summary>
        /// Copies the query result but retypes FEESTATUS to string. Columns are defined when the
        /// first row arrives, so no rows gives a column-less table and the caller writes an empty
        /// rows element.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tmpTable = tempTable;
            DataTable nTable = new DataTable();
            int num = 0;
            for (int i = 0; i < tmpTable.Rows.Count; i++)
            {
                if (num == 0)
                {
                    for (int j = 0; j < tmpTable.Columns.Count; j++)
                    {
                        if (tmpTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn newDc = new DataColumn();
                            newDc.ColumnName = tmpTable.Columns[j].ColumnName;
                            newDc.DataType = System.Type.GetType("System.String");
                            nTable.Columns.Add(newDc);
                        }
                        else
                        {
                            DataColumn newDc = new DataColumn();
                            newDc.ColumnName = tmpTable.Columns[j].ColumnName;
                            newDc.DataType = tmpTable.Columns[j].DataType;
                            nTable.Columns.Add(newDc);
                        }
                    }
                    num = 1;
                }


                DataRow newDr = nTable.NewRow();
                for (int k = 0; k < tmpTable.Columns.Count; k++)
                {
                    if (tmpTable.Columns[k].ColumnName.Equals("FEESTATUS"))
                    {
                        // int.Parse needs a numeric status; a NULL status reads as an empty string
                        // and throws. Codes outside 0–10 leave the label empty: 2 gives 提交审核,
                        // while 11 gives an empty cell.
                        int tempFeeStatus = int.Parse(tmpTable.Rows[i][k].ToString());
                        string status = "";
                        switch (tempFeeStatus)
                        {
                            case 0:
                                status = "审核通过";
                                break;
                            case 1:
                                status = "录入状态";
                                break;
                            case 2:
                                status = "提交审核";
                                break;
                            case 3:
                                status = "申请修改";
                                break;
                            case 4:
                                status = "申请删除";
                                break;
                            case 5:
                                status = "取消申请";
                                break;
                            case 6:
                                status = "驳回提交";
                                break;
                            case 7:
                                status = "驳回申请";
                                break;
                            case 8:
                                status = "部分结算";
                                break;
                            case 9:
                                status = "结算完毕";
                                break;
                            case 10:
                                status = "申请通过";
                                break;
                        }
                        newDr[tmpTable.Columns[k].ColumnName] = status;
                    }
                    else
                    {
                        newDr[tmpTable.Columns[k].ColumnName] = tmpTable.Rows[i][k];
                    }
                }
                nTable.Rows.Add(newDr);
            }
            return nTable;

        }

    }
}

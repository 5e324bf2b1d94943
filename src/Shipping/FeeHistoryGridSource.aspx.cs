/*
 * Serves grid data as text for one fee record, or for the fees of one business number, chosen by
 * the handle query parameter. Page_Load copies session and query values into fields, then calls
 * the builder whose handle matches and whose required key is present, and writes its result to the
 * response. Each builder runs one SQL query through FeeDA.GetExcuteSql and reads the first
 * returned table. Some builders first pass that table through getStatusNameTable, which swaps
 * numeric code columns for text labels. Every builder writes rows as
 * {rows:[{id:"…",data:["…",…]},…]}, taking the first column as id and the rest, in SELECT order,
 * as data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class FeeHistoryGridSource : System.Web.UI.Page
    {
        #region 变量定义

        /// <summary>
        /// Copied from the session key USERID when that key is present; otherwise it stays null.
        /// </summary>
        private string strUserID = null;

        /// <summary>
        /// Trimmed and lower-cased, so a handle such as " FeeList " still matches "feelist"; it
        /// stays null when no handle is given.
        /// </summary>
        private string strHandle = null;

        /// <summary>
        /// Defaults to an empty string, not null, when the oplb parameter is absent.
        /// </summary>
        private string stroplb = "";

        /// <summary>
        /// Fee type code sent to the ch_fee query; zero means missing or not an integer, and blocks
        /// the feelist handle.
        /// </summary>
        private int iFeeType = 0;

        /// <summary>
        /// Business number that GetFeeList uses to filter ch_fee rows.
        /// </summary>
        private string strBSNO = null;

        /// <summary>
        /// Fee GID, trimmed, that the settlement, invoice and modification queries use to filter
        /// their rows.
        /// </summary>
        private string strFeeID = null;
                
        #endregion

        /// <summary>
        /// Every field is filled before any builder runs, because the builders read the fields
        /// rather than taking parameters.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString();

            if (Request.QueryString["handle"] != null)
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            if (Request.QueryString["oplb"] != null)
                stroplb = Request.QueryString["oplb"].ToString();

            if (Request.QueryString["bsno"] != null)
                strBSNO = Request.QueryString["bsno"].ToString();

            if (Request.QueryString["feeid"] != null)
                strFeeID = Request.QueryString["feeid"].ToString().Trim();

            if (Request.QueryString["feetype"] != null)
            {
                // Any parse failure, such as feetype=abc, leaves iFeeType at 0, so the feelist
                // branch below is skipped.
                try { iFeeType = int.Parse(Request.QueryString["feetype"].ToString()); }
                catch { iFeeType = 0; }
            }

            // The checks are separate ifs, but each tests a different handle value, so at most one
            // builder writes per request. If no handle matches or a required key is missing,
            // nothing is written here.
            if (strHandle != null)
            {
                // The fee list needs both a business number and a nonzero fee type; the other
                // handles need only a fee ID.
                if (strHandle == "feelist" && strBSNO != null && iFeeType != 0)
                {
                    Response.Write(GetFeeList());
                }

                if (strHandle == "settlelist" && strFeeID != null)
                {
                    Response.Write(GetFeeSettlementList());
                }

                if (strHandle == "invoicemake" && strFeeID != null)
                {
                    Response.Write(GetInvoiceMakeOutList());
                }

                if (strHandle == "invoicapp" && strFeeID != null)
                {
                    Response.Write(GetInvoiceApplicationList());
                }

                if(strHandle == "modifylist" && strFeeID != null)
                {
                    Response.Write(GetFeeModifyList());
                }
                
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null value becomes an empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #region 修改历史

        /// <summary>
        /// Lists the change requests recorded for one fee. Applicant and auditor IDs are turned
        /// into display names by joining the user table.
        /// </summary>
        private string GetFeeModifyList()
        {
            FeeDA clsDA = new FeeDA();

            // LEFT JOINs keep a request even when its auditor is unset or unknown; the name then
            // comes back as an empty cell.
            string strSql = @" SELECT A.GID,APPLYTYPE,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,AMOUNT,CURRENCY,EXCHANGERATE,
                            REASON,B.SHOWNAME as APPLYUSER,APPLYTIME,C.SHOWNAME as AUDITUSER,AUDITTIME
                            FROM ch_fee_modify as A 
                            LEFT JOIN [user] as B ON A.APPLYUSER = B.GID
                            LEFT JOIN [user] as C ON A.AUDITUSER = C.GID
                            WHERE A.FEEID = '" + SqlEscape(strFeeID) + "'";

            // APPLYTYPE, the second column, is turned into a text label here, so the client
            // receives a label instead of a code.
            DataTable dtTables = getStatusNameTable(clsDA.GetExcuteSql(strSql).Tables[0]);

            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            // With no rows the loops add nothing, and the result is {rows:[]}.
            strJson.Append("rows:[");
            for (int i = 0; i < dtTables.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id and is left out of the data array. Each value
                // is escaped for a JavaScript string, so quotes or line breaks in a name or reason
                // cannot break the output.
                strJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][0].ToString()) + "\",");
                strJson.Append("data:[");
                // Starting at 1 skips the id column; a comma goes after every value except the
                // last column's.
                for (int j = 1; j < dtTables.Columns.Count; j++)
                {
                    if (j == dtTables.Columns.Count - 1)
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\"");
                    else
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\",");
                }
                // The last row closes without a trailing comma. Two rows give
                // {rows:[{id:"a",data:[…]},{id:"b",data:[…]}]}.
                if (i == dtTables.Rows.Count - 1)
                    strJson.Append("]}");
                else
                    strJson.Append("]},");
            }

            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }

        #endregion

        #region 发票开具

        /// <summary>
        /// Lists the invoices issued against the billing records of one fee. The rows are not
        /// passed through getStatusNameTable, because no code column is selected.
        /// </summary>
        private string GetInvoiceMakeOutList()
        {
            FeeDA clsDA = new FeeDA();

            // INNER JOINs drop any invoice whose bill number has no ch_fee_do row, or whose
            // operator has no user row.
            string strSql = @" SELECT A.GID,B.FEENAME,A.CUSTOMERNAME,A.CURRENCY,B.DOAMOUNT,B.AMOUNT,B.BILLNO,A.INVOICENO,A.INVOICEMAKETIME,C.SHOWNAME as OPERATOR 
                                FROM ch_fee_invoice as A 
                                INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO 
                                INNER JOIN [user] as C ON A.OPERATOR = C.GID 
                                WHERE B.FEEID = '" + SqlEscape(strFeeID) + "'";

            // Values are written as they come back; for example INVOICEMAKETIME appears as its
            // default ToString text.
            DataTable dtTables = clsDA.GetExcuteSql(strSql).Tables[0];

            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("rows:[");
            for (int i = 0; i < dtTables.Rows.Count; i++)
            {
                strJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][0].ToString()) + "\",");
                strJson.Append("data:[");
                for (int j = 1; j < dtTables.Columns.Count; j++)
                {
                    if (j == dtTables.Columns.Count - 1)
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\"");
                    else
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\",");
                }
                if (i == dtTables.Rows.Count - 1)
                    strJson.Append("]}");
                else
                    strJson.Append("]},");
            }

            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }

        #endregion

        #region 发票申请

        /// <summary>
        /// Lists the invoice applications for one fee, shaped like the issued-invoice list. Its
        /// last two columns are the application time and the applicant's display name.
        /// </summary>
        private string GetInvoiceApplicationList()
        {
            FeeDA clsDA = new FeeDA();

            // The applicant must exist in the user table, or the INNER JOIN drops the row.
            string strSql = @" SELECT A.GID,B.FEENAME,A.CUSTOMERNAME,A.CURRENCY,B.DOAMOUNT,B.AMOUNT,B.BILLNO,A.INVOICENO,A.APPLYTIME,C.SHOWNAME as APPLICANT 
                                FROM ch_fee_invoiceapplication as A 
                                INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO 
                                INNER JOIN [user] as C ON A.APPLICANT = C.GID 
                                WHERE B.FEEID = '" + SqlEscape(strFeeID) + "'";
            // No code conversion is done here, so each column reaches the client as the raw
            // value's text.
            DataTable dtTables = clsDA.GetExcuteSql(strSql).Tables[0];

            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("rows:[");
            for (int i = 0; i < dtTables.Rows.Count; i++)
            {
                strJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][0].ToString()) + "\",");
                strJson.Append("data:[");
                for (int j = 1; j < dtTables.Columns.Count; j++)
                {
                    if (j == dtTables.Columns.Count - 1)
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\"");
                    else
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\",");
                }
                if (i == dtTables.Rows.Count - 1)
                    strJson.Append("]}");
                else
                    strJson.Append("]},");
            }

            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }

        #endregion

        #region 费用明细

        /// <summary>
        /// Lists the fee lines of one business number for one fee type. FEETYPE and FEESTATUS
        /// become labels, and the other eight data columns keep their values.
        /// </summary>
        private string GetFeeList()
        {
            FeeDA clsDA = new FeeDA();

            System.Data.DataTable tempTable = null;

            #region SQL

            // The fee type is formatted as a bare number, with no quotes, because it is an int
            // already parsed in Page_Load.
            string strSql = string.Format("SELECT GID,FEETYPE,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,AMOUNT,CURRENCY,EXCHANGERATE FROM ch_fee WHERE BSNO = '{0}' AND FEETYPE = {1}", SqlEscape(strBSNO), iFeeType);

            #endregion

            // The converted table keeps the SELECT's column order, so data[0] is the FEETYPE label
            // and data[1] is the FEESTATUS label.
            tempTable = getStatusNameTable(clsDA.GetExcuteSql(strSql).Tables[0]);
            
            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                // GID becomes the id the client uses to find the fee, for example when it later
                // asks for that fee's settlement or change history.
                strJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[i][0].ToString()) + "\",");
                strJson.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[i][j].ToString()) + "\"");
                    else
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[i][j].ToString()) + "\",");
                }
                if (i == tempTable.Rows.Count - 1)
                    strJson.Append("]}");
                else
                    strJson.Append("]},");
            }

            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }

        #endregion

        #region 结账清单

        /// <summary>
        /// Lists the settlements made against the billing records of one fee. Each row's id is the
        /// ch_fee_do GID, not the settlement record's GID.
        /// </summary>
        public string GetFeeSettlementList()
        {
            FeeDA clsDA = new FeeDA();

            // A billing record settled more than once shows up once per settlement row.
            string strSql = @" SELECT B.GID,B.FEENAME,A.CUSTOMERNAME,B.CURRENCY,B.DOAMOUNT,B.AMOUNT,A.BILLNO,A.SETTLETIME,A.SETTLETYPE,C.SHOWNAME as SETTLEUSER 
                                FROM ch_fee_settlement as A 
                                INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO 
                                INNER JOIN [user] as C ON A.SETTLEUSER = C.GID
                                WHERE B.FEEID = '" + SqlEscape(strFeeID) + "'";
          
            // SETTLETYPE, the ninth column, is replaced by a payment-method label; any other code
            // becomes the default label.
            DataTable dtTables = getStatusNameTable(clsDA.GetExcuteSql(strSql).Tables[0]);
            
            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("rows:[");
            for (int i = 0; i < dtTables.Rows.Count; i++)
            {
                strJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][0].ToString()) + "\",");
                strJson.Append("data:[");
                for (int j = 1; j < dtTables.Columns.Count; j++)
                {
                    if (j == dtTables.Columns.Count - 1)
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\"");
                    else
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(dtTables.Rows[i][j].ToString()) + "\",");
                }
                if (i == dtTables.Rows.Count - 1)
                    strJson.Append("]}");
                else
                    strJson.Append("]},");
            }

            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }

        #endregion

        #region 状态码转换
        /// <summary>
        /// 状态码转换
        /// </summary>
        /// <param name="tempTable">需要转换的表</param>
        private System.Data.DataTable getStatusNameTable(System.Data.DataTable tempTable)
        {
            // Builds a copy of the input table in which the columns FEETYPE, FEESTATUS, SETTLETYPE
            // and APPLYTYPE are string columns holding labels. All other columns keep their type
            // and value, and column order does not change.
            System.Data.DataTable oldTable = tempTable;
            System.Data.DataTable newTable = new System.Data.DataTable();
            // Set to 1 once the schema is built, so the columns are added only while copying the
            // first row.
            int num = 0;
            for (int x = 0; x < oldTable.Rows.Count; x++)
            {
                // 建立新增数据表的结构
                System.Data.DataRow tempRow = null;
                // The schema is built inside the row loop, so an empty input gives a table with no
                // columns and no rows. The builders then write {rows:[]}.
                if (num == 0)
                {
                    for (int y = 0; y < oldTable.Columns.Count; y++)
                    {
                        System.Data.DataColumn tempColumn = null;
                        // Only the column type changes here; the value is converted in the copy
                        // loop below.
                        if (oldTable.Columns[y].ColumnName.Equals("FEETYPE"))
                        {
                            tempColumn = new System.Data.DataColumn();
                            tempColumn.ColumnName = oldTable.Columns[y].ColumnName;
                            tempColumn.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(tempColumn);
                        }
                        else if (oldTable.Columns[y].ColumnName.Equals("FEESTATUS"))
                        {
                            tempColumn = new System.Data.DataColumn();
                            tempColumn.ColumnName = oldTable.Columns[y].ColumnName;
                            tempColumn.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(tempColumn);
                        }
                        else if (oldTable.Columns[y].ColumnName.Equals("SETTLETYPE"))
                        {
                            tempColumn = new System.Data.DataColumn();
                            tempColumn.ColumnName = oldTable.Columns[y].ColumnName;
                            tempColumn.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(tempColumn);
                        }
                        else if (oldTable.Columns[y].ColumnName.Equals("APPLYTYPE"))
                        {
                            tempColumn = new System.Data.DataColumn();
                            tempColumn.ColumnName = oldTable.Columns[y].ColumnName;
                            tempColumn.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(tempColumn);
                        }
                        else
                        {
                            // Every other column keeps the source DataType, so the copied values
                            // need no conversion.
                            tempColumn = new System.Data.DataColumn();
                            tempColumn.ColumnName = oldTable.Columns[y].ColumnName;
                            tempColumn.DataType = oldTable.Columns[y].DataType;
                            newTable.Columns.Add(tempColumn);
                        }
                    }
                    num = 1;
                }

                // 拽贝数据表的原始数据
                tempRow = newTable.NewRow();
                // Cells are written by column name, which works because the new table has the same
                // names as the source.
                for (int z = 0; z < oldTable.Columns.Count; z++)
                {
                    if (oldTable.Columns[z].ColumnName.Equals("FEETYPE"))
                    {
                        // The cell text must be an integer: int.Parse throws on anything else,
                        // including an empty cell, and the whole request then fails. A code not
                        // listed in the switch gives an empty label.
                        int codeint = int.Parse(oldTable.Rows[x][z].ToString());
                        string codename = "";
                        switch (codeint)
                        {
                            case 1:
                                codename = "收";
                                break;
                            case 2:
                                codename = "付";
                                break;

                        }
                        tempRow[oldTable.Columns[z].ColumnName] = codename;
                    }
                    else if (oldTable.Columns[z].ColumnName.Equals("APPLYTYPE"))
                    {
                        int codeint = int.Parse(oldTable.Rows[x][z].ToString());
                        string codename = "";
                        // Codes 1 to 3 have labels; any other code becomes an empty string.
                        switch (codeint)
                        {
                            case 1:
                                codename = "申请旧值";
                                break;
                            case 2:
                                codename = "申请新值";
                                break;
                            case 3:
                                codename = "申请删除";
                                break;
                        }
                        tempRow[oldTable.Columns[z].ColumnName] = codename;
                    }
                    else if (oldTable.Columns[z].ColumnName.Equals("FEESTATUS"))
                    {
                        int codeint = int.Parse(oldTable.Rows[x][z].ToString());
                        string codename = "";
                        // FEESTATUS uses codes 0 to 9, and 0 has a label of its own; a code such
                        // as 10 gives an empty string.
                        switch (codeint)
                        {
                            case 0:
                                codename = "审核通过";
                                break;
                            case 1:
                                codename = "录入状态";
                                break;
                            case 2:
                                codename = "提交审核";
                                break;
                            case 3:
                                codename = "申请修改";
                                break;
                            case 4:
                                codename = "申请删除";
                                break;
                            case 5:
                                codename = "取消申请";
                                break;
                            case 6:
                                codename = "驳回提交";
                                break;
                            case 7:
                                codename = "驳回申请";
                                break;
                            case 8:
                                codename = "部分结算";
                                break;
                            case 9:
                                codename = "结算完毕";
                                break;

                        }
                        tempRow[oldTable.Columns[z].ColumnName] = codename;
                    }
                    else if (oldTable.Columns[z].ColumnName.Equals("SETTLETYPE"))
                    {
                        int codeint = int.Parse(oldTable.Rows[x][z].ToString());
                        // Unlike the other code columns, SETTLETYPE starts from a fixed default
                        // label, so a code outside 1 to 5, such as 0 or 6, still shows text.
                        string codename = "其他";;
                        switch (codeint)
                        {
                            case 1:
                                codename = "现金";
                                break;
                            case 2:
                                codename = "支票";
                                break;
                            case 3:
                                codename = "电汇";
                                break;
                            case 4:
                                codename = "转账";
                                break;
                            case 5:
                                codename = "承兑汇票";
                                break;
                        }
                        tempRow[oldTable.Columns[z].ColumnName] = codename;
                    }
                    else
                    {
                        // The value is copied as it is, DBNull included, into a column of the same
                        // type.
                        tempRow[oldTable.Columns[z].ColumnName] = oldTable.Rows[x][z];
                    }
                }
                // Rows are added in source order, so the JSON rows keep the order the query
                // returned.
                newTable.Rows.Add(tempRow);
            }
            // The input table is left unchanged; callers use only the returned copy.
            return newTable;
        } 
        #endregion
    }
}

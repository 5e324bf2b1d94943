/*
 * Serves a grid data source for fee rows over HTTP: the query string chooses between an XML grid
 * of one fee's rows and a check of whether a fee id exists. The "apply" path reads rows either
 * from ch_fee (apply state 0) or from ch_fee_modify (filtered by apply type and check state). It
 * then turns numeric status codes into labels through the two name-table helpers and writes each
 * row as XML cells. Some columns become drop-down cells built by the Get...Cells helpers.
 * Page_Load must set the private fields from the query string before GetCells or IsExistFee run,
 * because it passes those fields in.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Text.RegularExpressions;
using System.Security;

namespace CalbeRo.Shipping
{
    public partial class FeeModifySource : System.Web.UI.Page
    {
        /// <summary>
        /// Action selector from the "handle" parameter; it is trimmed and lowercased, so "Apply" or
        /// " APPLY " still reach the apply branch, and an absent parameter leaves it empty, which
        /// falls to the "-2" reply.
        /// </summary>
        private string strHandle = "";

        //状态 stroplb  0 编辑 1 新增
        private string stroplb = "";

        /// <summary>
        /// Fee id from the "id" parameter, trimmed and lowercased before it reaches either action;
        /// it stays empty when the parameter is missing.
        /// </summary>
        private string strFeeID = "";

        /// <summary>
        /// Apply type from "applytype"; only 1 and 2 pick a ch_fee_modify query in GetCells, and 2
        /// adds the REASON column.
        /// </summary>
        private int iApplyType = 0;

        /// <summary>
        /// Apply state from "applystate"; the default 0 sends GetCells to the ch_fee table instead
        /// of the modification table.
        /// </summary>
        private int iApplyState = 0;

        /// <summary>
        /// Check state from "checkstate": 1 selects status 1 rows, 2 selects status 2 or 3, 3
        /// selects all rows of the apply type.
        /// </summary>
        private int iCheckState = 0;
        /// <summary>
        /// Reads every parameter first and only then dispatches, so GetCells and IsExistFee always
        /// see the final field values; a non-numeric applytype, applystate or checkstate makes
        /// int.Parse throw before any output is written.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["oplb"] != null)
            {
                this.stroplb = Request.QueryString["oplb"].ToString();
            }

            if (Request.QueryString["id"] != null)
            {
                this.strFeeID = Request.QueryString["id"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["applytype"] != null)
            {
                this.iApplyType = int.Parse(Request.QueryString["applytype"].ToString().Trim());
            }

            if (Request.QueryString["applystate"] != null)
            {
                this.iApplyState = int.Parse(Request.QueryString["applystate"].ToString().Trim());
            }

            if (Request.QueryString["checkstate"] != null)
            {
                this.iCheckState = int.Parse(Request.QueryString["checkstate"].ToString().Trim());
            }

            if (strHandle.Equals("apply"))
            {
                string strFeeStr = "";

                strFeeStr = GetCells(strFeeID, iApplyType, iApplyState, iCheckState);

                // Set before the body is written so the grid client receives the rows as XML; the
                // "exist" branch below does not set it and writes plain digits.
                Response.ContentType = "text/xml";
                // Runs on the finished document, so every ampersand that does not already start an
                // entity is escaped, including those in option text from the lookup tables. Row ids
                // and plain cell values are escaped when the rows are built.
                strFeeStr = Regex.Replace(strFeeStr, "&(?!(amp|lt|gt|quot|apos);)", "&amp;");

                // Worked case: an option text "A&B" reaches the client as "A&amp;B", while an
                // existing "&amp;" or "&lt;" is left as it is by the negative lookahead.
                Response.Write(strFeeStr);
            }
            else if (strHandle.Equals("exist"))
            {
                // Writes "1" when the fee record is found with a GID, otherwise "-4".
                Response.Write(IsExistFee(strFeeID));
            }
            else
            {
                // Any handle other than "apply" or "exist" gets the code "-2" and no further work
                // is done.
                Response.ContentType = "text/xml";
                Response.Write("-2");
                return;
            }
        }

        /// <summary>
        /// 获取网格数据
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempApplyType"></param>
        /// <param name="tempApplyState"></param>
        /// <param name="tempCheckState"></param>
        private string GetCells(string tempFeeID, int tempApplyType, int tempApplyState, int tempCheckState)
        {
            // Both the ch_fee and the ch_fee_modify queries run through this data-access object's
            // GetExcuteSql; the FeeModifyDA instance is created but the queries here do not go
            // through it.
            FeeDA tempDA = new FeeDA();

            FeeModifyDA tempModifyDA = new FeeModifyDA();

            DataTable tempFeeDataTable = null;

            // Doubles each single quote so the id stays inside the quoted SQL literal it is
            // concatenated into; a null id becomes an empty string rather than throwing.
            string strSafeFeeID = (tempFeeID ?? "").Replace("'", "''");

            // State 0 reads the live fee itself by its GID; any other state reads modification
            // requests whose FEEID points at that fee.
            if (tempApplyState == 0)
            {
                tempFeeDataTable = new DataTable();

                // The column order in this SELECT matters: GetCells picks cell builders by column
                // position, so GID must be 0, the status 1, FEENAME 2, CUSTOMERNAME 3, UNIT 4,
                // CURRENCY 9, EXCHANGERATE 10, FEEFRT 11 and ISADVANCEDPAY 13.
                String queryfeeSql = @" SELECT {0} GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,  EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 {1} {2}";

                string queryExtFeeSql = "";

                // Fills {0} with nothing, {1} with the GID filter and {2} with the ordering, so
                // rows come out oldest ENTERDATE first; "1> 0" lets the filter start with AND.
                queryExtFeeSql = String.Format(queryfeeSql, "", " AND GID = '" + strSafeFeeID + "'", " ORDER BY ENTERDATE ASC ");

                // The FEESTATUS codes are replaced by label text before the rows are rendered.
                tempFeeDataTable = this.getStatusNameTable(tempDA.GetExcuteSql(queryExtFeeSql).Tables[0]);
            }
            else
            {
                string queryExtFeeSql = "";

                // Both apply types select the same first fourteen columns in the same positions as
                // the ch_fee query, with FRT in place of FEEFRT, so the position-based switch
                // below works for either table.
                if (tempApplyType == 1)
                {
                    //未处理
                    if (tempCheckState == 1)
                    {
                        queryExtFeeSql = String.Format("SELECT GID,APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE,FRT,REMARK,ISADVANCEDPAY FROM ch_fee_modify WHERE FEEID = '{0}' AND APPLYTYPE = {1} AND APPLYSTATUS = {2} ",
                            strSafeFeeID, tempApplyType, 1);
                    }
                    //已处理
                    else if (tempCheckState == 2)
                    {
                        queryExtFeeSql = String.Format("SELECT GID,APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE,FRT,REMARK,ISADVANCEDPAY  FROM ch_fee_modify WHERE FEEID = '{0}' AND APPLYTYPE = {1} AND ( APPLYSTATUS = 2 OR APPLYSTATUS = 3) ",
                       strSafeFeeID, tempApplyType);
                    }
                    //所有
                    else if (tempCheckState == 3)
                    {
                        queryExtFeeSql = String.Format("SELECT GID,APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE,FRT,REMARK,ISADVANCEDPAY  FROM ch_fee_modify WHERE FEEID = '{0}' AND APPLYTYPE = {1} ",
                            strSafeFeeID, tempApplyType);
                    }
                }
                else if (tempApplyType == 2)
                {
                    //未处理
                    if (tempCheckState == 1)
                    {
                        // Type 2 adds REASON as column 14; it has no case in the switch, so it is
                        // written as a plain escaped cell.
                        queryExtFeeSql = String.Format("SELECT GID,APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE,FRT,REMARK,ISADVANCEDPAY,REASON   FROM ch_fee_modify WHERE FEEID = '{0}' AND APPLYTYPE = {1} AND APPLYSTATUS = {2} ",
                            strSafeFeeID, tempApplyType, 1);
                    }
                    //已处理
                    else if (tempCheckState == 2)
                    {
                        queryExtFeeSql = String.Format("SELECT GID,APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE,FRT,REMARK,ISADVANCEDPAY,REASON   FROM ch_fee_modify WHERE FEEID = '{0}' AND APPLYTYPE = {1} AND ( APPLYSTATUS = 2 OR APPLYSTATUS = 3) ",
                       strSafeFeeID, tempApplyType);
                    }
                    //所有
                    else if (tempCheckState == 3)
                    {
                        queryExtFeeSql = String.Format("SELECT GID,APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE,FRT,REMARK,ISADVANCEDPAY,REASON   FROM ch_fee_modify WHERE FEEID = '{0}' AND APPLYTYPE = {1} ",
                            strSafeFeeID, tempApplyType);
                    }
                }

                tempFeeDataTable = new DataTable();

                // APPLYSTATUS codes become labels here, just as FEESTATUS does in the other
                // branch.
                tempFeeDataTable = this.getApplyStatusNameTable(tempDA.GetExcuteSql(queryExtFeeSql).Tables[0]);
            }

            StringBuilder strbField = new StringBuilder();

            strbField.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            strbField.Append("<rows>");

            // With no rows, the output is just an empty rows element; the name-table helpers also
            // return a column-less table in that case, which is never indexed.
            int feeCount = tempFeeDataTable.Rows.Count;

            for (int i = 0; i < feeCount; i++)
            {
                // The GID is used as the row id attribute and not as a cell, which is why the cell
                // loop below starts at column 1.
                int cellCount = tempFeeDataTable.Columns.Count;

                // The GID text is escaped before it is written into the id attribute.
                strbField.Append("<row id=\"" + SecurityElement.Escape(tempFeeDataTable.Rows[i]["GID"].ToString()) + "\">");

                // Column 1 (the status label) and the numeric columns 5 to 8 and 12 fall to the
                // default case and become escaped plain cells.
                for (int j = 1; j < cellCount; j++)
                {
                    switch (j)
                    {
                        case 2: //费用编号
                            // Column 2 holds the fee name, rendered as a combo cell whose option
                            // values come from the NAME column of the fee code list.
                            strbField.Append(this.GetFeeCodeCells(tempFeeDataTable.Rows[i][j].ToString().Trim()));
                            break;
                        case 3: //客户
                            // Column 3 is the customer; its combo cell is the only one marked
                            // editable.
                            strbField.Append(this.GetCRMClientCells(tempFeeDataTable.Rows[i][j].ToString().Trim()));
                            break;
                        case 4: //单位类型
                            strbField.Append(this.GetUnitCells(tempFeeDataTable.Rows[i][j].ToString().Trim()));
                            break;
                        case 9: //币种
                            strbField.Append(this.GetCurrencyCells(tempFeeDataTable.Rows[i][j].ToString().Trim()));
                            break;
                        case 10://附带汇率
                            // The exchange rate is written without SecurityElement.Escape; any
                            // ampersand in it is still handled by the regex pass in Page_Load.
                            strbField.Append("<cell>" + tempFeeDataTable.Rows[i][j].ToString() + "</cell>");
                            break;
                        case 11://FRT
                            // Not trimmed, unlike the other combo columns, so the stored FRT text
                            // is passed through as is.
                            strbField.Append(this.GetFRTCells(tempFeeDataTable.Rows[i][j].ToString()));
                            break;
                        case 13://代收代付
                            // A bit column converts to "True" or "False"; lowercasing makes the
                            // check case-insensitive, and a null value gives an empty string and
                            // therefore "0".
                            string strAdvancePay = tempFeeDataTable.Rows[i][j].ToString().Trim().ToLower();

                            if (strAdvancePay.Equals("true"))
                            {
                                strbField.Append("<cell>1</cell>");
                            }
                            else
                            {
                                strbField.Append("<cell>0</cell>");
                            }
                            break;
                        default:
                            // Escapes &, <, >, quotes and apostrophes so free text such as REMARK
                            // or REASON cannot break the XML.
                            strbField.Append("<cell>" + SecurityElement.Escape(tempFeeDataTable.Rows[i][j].ToString()) + "</cell>");
                            break;
                    }
                }
                strbField.Append("</row>");
            }
            strbField.Append("</rows>");

            return strbField.ToString();
        }

        /// <summary>
        /// 增加验证该费用ID是否存在
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <returns></returns>
        private string IsExistFee(string tempFeeID)
        {
            // Starts at 0, but both outcomes overwrite it, so only "1" or "-4" are ever returned.
            int checkValue = 0;

            FeeEntity tempFee = new FeeEntity();

            FeeDA tempDA = new FeeDA();

            // The id arrives already trimmed and lowercased by Page_Load.
            tempFee = tempDA.GetFeeByID(tempFeeID);

            // A returned entity with a null GID is treated the same as no entity: both give -4.
            if (tempFee != null)
            {
                if (tempFee.GID != null)
                {
                    checkValue = 1;
                }
                else
                {
                    checkValue = -4;
                }
            }
            else
            {
                checkValue = -4;
            }

            return checkValue.ToString();
        }
        /// <summary>
        /// 获取客户下拉列表
        /// </summary>
        /// <param name="strClientValue"></param>
        /// <returns></returns>
        public string GetCRMClientCells(string strClientValue)
        {
            CRMClientDA tempDA = new CRMClientDA();

            // The whole client list is loaded on each call, and GetCells calls this once per grid
            // row.
            DataTable tempDataTable = tempDA.GetCRMClientList().Tables[0];

            StringBuilder strbField = new StringBuilder();

            // editable="1" lets the user type a value that is not in the list; the other combo
            // cells omit it.
            strbField.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);

            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                if (!tempDataTable.Rows[i]["SHORTNAME"].ToString().Trim().Equals(""))
                {
                    strbField.Append("<option value=\"" + tempDataTable.Rows[i]["SHORTNAME"].ToString() + "\">" + tempDataTable.Rows[i]["CODENAME"].ToString().ToUpper() + "   " + tempDataTable.Rows[i]["SHORTNAME"].ToString() + "</option>");
                }
            }

            strbField.Append("</cell>");

            return strbField.ToString();
        }

        /// <summary>
        /// 获取币种下拉列表
        /// </summary>
        /// <param name="strCurrencyValue"></param>
        /// <returns></returns>
        public string GetCurrencyCells(string strCurrencyValue)
        {
            CurrencyDA tempDA = new CurrencyDA();

            DataTable tempDataTable = tempDA.GetCurrencyList().Tables[0];

            StringBuilder strbField = new StringBuilder();

            strbField.Append("<cell xmlcontent=\"1\">" + strCurrencyValue);

            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                if (!tempDataTable.Rows[i]["DESCRIPTION"].ToString().Trim().Equals(""))
                {
                    strbField.Append("<option value=\"" + tempDataTable.Rows[i]["CODENAME"].ToString() + "\">" + tempDataTable.Rows[i]["CODENAME"].ToString() + "</option>");
                }
            }

            strbField.Append("</cell>");

            return strbField.ToString();
        }
        /// <summary>
        /// 获取费用编号下拉列表
        /// </summary>
        /// <param name="strFeeCodeValue"></param>
        /// <returns></returns>
        public string GetFeeCodeCells(string strFeeCodeValue)
        {
            FeeCodeDA tempDA = new FeeCodeDA();

            DataTable tempDataTable = tempDA.GetFeeCodeList().Tables[0];

            StringBuilder strbField = new StringBuilder();

            strbField.Append("<cell xmlcontent=\"1\">" + strFeeCodeValue);

            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                if (!tempDataTable.Rows[i]["NAME"].ToString().Trim().Equals(""))
                {
                    strbField.Append("<option value=\"" + tempDataTable.Rows[i]["NAME"].ToString() + "\">" + tempDataTable.Rows[i]["FULLNAME"].ToString() + "</option>");
                }
            }

            strbField.Append("</cell>");

            return strbField.ToString();
        }
        /// <summary>
        /// 获取费用项目单位类型下拉列表
        /// </summary>
        /// <param name="strUnitValue"></param>
        /// <returns></returns>
        public string GetUnitCells(string strUnitValue)
        {
            StringBuilder strbField = new StringBuilder();

            strbField.Append("<cell xmlcontent=\"1\">" + strUnitValue);

            strbField.Append("<option value=\"单票\">单票</option>");
            strbField.Append("<option value=\"重量\">重量</option>");
            strbField.Append("<option value=\"尺码\">尺码</option>");
            strbField.Append("<option value=\"TEU\">TEU</option>");
            strbField.Append("<option value=\"箱型\">箱型</option>");
            strbField.Append("<option value=\"CBM\">CBM</option>");
            strbField.Append("<option value=\"BILL\">BILL</option>");

            strbField.Append("</cell>");

            return strbField.ToString();
        }
        /// <summary>
        /// 获取费用项目FRT下拉列表
        /// </summary>
        /// <param name="strFRTValue"></param>
        /// <returns></returns>
        public string GetFRTCells(string strFRTValue)
        {
            StringBuilder strbField = new StringBuilder();

            strbField.Append("<cell xmlcontent=\"1\">" + strFRTValue);

            strbField.Append("<option value=\"PP\">PP</option>");
            strbField.Append("<option value=\"CC\">CC</option>");

            strbField.Append("</cell>");

            return strbField.ToString();
        }

        /// <summary>
        /// 获取状态名称列表
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable rereshDataTable = tempTable;

            DataTable tempDataTable = new DataTable();

            // Flag so the column schema is built only once, on the first row; with zero input rows
            // the result has no columns at all.
            int isFirst = 0;

            for (int i = 0; i < rereshDataTable.Rows.Count; i++)
            {
                if (isFirst == 0)
                {
                    for (int j = 0; j < rereshDataTable.Columns.Count; j++)
                    {
                        if (rereshDataTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn tempColumn = new DataColumn();

                            tempColumn.ColumnName = rereshDataTable.Columns[j].ColumnName;

                            // The retyped column is needed because label text could not be stored
                            // in the original numeric column.
                            tempColumn.DataType = System.Type.GetType("System.String");

                            tempDataTable.Columns.Add(tempColumn);
                        }
                        else
                        {
                            DataColumn tempColumn = new DataColumn();

                            tempColumn.ColumnName = rereshDataTable.Columns[j].ColumnName;

                            tempColumn.DataType = rereshDataTable.Columns[j].DataType;

                            tempDataTable.Columns.Add(tempColumn);
                        }
                    }

                    isFirst = 1;
                }

                DataRow tempRow = tempDataTable.NewRow();

                for (int j = 0; j < rereshDataTable.Columns.Count; j++)
                {
                    if (rereshDataTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                    {
                        // The status must be numeric text; a null value converts to an empty
                        // string and int.Parse throws.
                        int iStatus = int.Parse(rereshDataTable.Rows[i][j].ToString());

                        string strStatus = "";

                        // Example: a FEESTATUS of 3 becomes the case 3 label; a code outside 0 to
                        // 10 matches no case and is stored as an empty string.
                        switch (iStatus)
                        {
                            case 0:
                                strStatus = "审核通过";
                                break;
                            case 1:
                                strStatus = "录入状态";
                                break;
                            case 2:
                                strStatus = "提交审核";
                                break;
                            case 3:
                                strStatus = "申请修改";
                                break;
                            case 4:
                                strStatus = "申请删除";
                                break;
                            case 5:
                                strStatus = "取消申请";
                                break;
                            case 6:
                                strStatus = "驳回提交";
                                break;
                            case 7:
                                strStatus = "驳回申请";
                                break;
                            case 8:
                                strStatus = "部分结算";
                                break;
                            case 9:
                                strStatus = "结算完毕";
                                break;
                            case 10:
                                strStatus = "申请通过";
                                break;
                        }

                        tempRow[rereshDataTable.Columns[j].ColumnName] = strStatus;
                    }
                    else
                    {
                        // Every other column is copied by name, keeping its value and type
                        // unchanged.
                        tempRow[rereshDataTable.Columns[j].ColumnName] = rereshDataTable.Rows[i][j];
                    }
                }

                tempDataTable.Rows.Add(tempRow);
            }

            return tempDataTable;
        }
        /// <summary>
        /// 获取申请状态名称列表
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getApplyStatusNameTable(DataTable tempTable)
        {
            DataTable rereshDataTable = tempTable;

            DataTable tempDataTable = new DataTable();

            int isFirst = 0;

            for (int i = 0; i < rereshDataTable.Rows.Count; i++)
            {
                if (isFirst == 0)
                {
                    for (int j = 0; j < rereshDataTable.Columns.Count; j++)
                    {
                        if (rereshDataTable.Columns[j].ColumnName.Equals("APPLYSTATUS"))
                        {
                            DataColumn tempColumn = new DataColumn();

                            tempColumn.ColumnName = rereshDataTable.Columns[j].ColumnName;

                            tempColumn.DataType = System.Type.GetType("System.String");

                            tempDataTable.Columns.Add(tempColumn);
                        }
                        else
                        {
                            DataColumn tempColumn = new DataColumn();

                            tempColumn.ColumnName = rereshDataTable.Columns[j].ColumnName;

                            tempColumn.DataType = rereshDataTable.Columns[j].DataType;

                            tempDataTable.Columns.Add(tempColumn);
                        }
                    }

                    isFirst = 1;
                }

                DataRow tempRow = tempDataTable.NewRow();

                for (int j = 0; j < rereshDataTable.Columns.Count; j++)
                {
                    if (rereshDataTable.Columns[j].ColumnName.Equals("APPLYSTATUS"))
                    {
                        // Example: APPLYSTATUS 2 becomes the case 2 label; only codes 1 to 3 have
                        // labels, any other code becomes an empty string, and a null value makes
                        // int.Parse throw.
                        int iStatus = int.Parse(rereshDataTable.Rows[i][j].ToString());

                        string strStatus = "";

                        switch (iStatus)
                        {
                            case 1:
                                strStatus = "提交申请";
                                break;
                            case 2:
                                strStatus = "批准申请";
                                break;
                            case 3:
                                strStatus = "驳回申请";
                                break;
                        }

                        tempRow[rereshDataTable.Columns[j].ColumnName] = strStatus;
                    }
                    else
                    {
                        tempRow[rereshDataTable.Columns[j].ColumnName] = rereshDataTable.Rows[i][j];
                    }
                }

                tempDataTable.Rows.Add(tempRow);
            }

            return tempDataTable;
        }
    }
}

/*
 * Answers grid requests for fee-rate rows in the wms_rate table, with the query-string value
 * "read" choosing the action. Page_Load copies session values and query-string parameters into
 * page fields. For "delete" or "recover" it calls DoExcute and writes a plain result code or field
 * list. For any other action it calls GetCells, which returns a rows/row/cell XML document, or "1"
 * for "exist". GetCells reads the strReadXmlType, strParentGID and strRange fields rather than its
 * parameters, so Page_Load must fill them first; GetFEETYPE and GetFEEUNIT build editable option
 * cells, and getStatusNameTable copies query results into a new table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Text;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfo
{
    public class WmsRateGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Writes exactly one response per request: "-2" when "read" is absent or empty, -99 when a
        /// delete or recover has no gid, DoExcute's result for delete or recover, and otherwise
        /// GetCells' output as text/xml.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws a FormatException on a non-numeric or empty showcount, so the
                // request ends before anything is written.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["id"] != null)
            {
                strParentGID = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["associatedno"] != null)
            {
                strassociatedno = Request.QueryString["associatedno"].ToString();
            }
            if (Request.QueryString["gids"] != null)
            {
                strGIDS = Request.QueryString["gids"].ToString();
            }
            if (Request.QueryString["goodspack"] != null)
            {
                strgoodspack = Request.QueryString["goodspack"].ToString();
            }
            if (Request.QueryString["goodsrksl"] != null)
            {
                strgoodsrksl = Request.QueryString["goodsrksl"].ToString();
            }
            if (Request.QueryString["goodname"] != null)
            {
                System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
                strgoodname = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
            }
            if (Request.QueryString["cntrno"] != null)
            {
                System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
                strcntrno = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["cntrno"].ToString().Trim())));
            }
            // strReadXmlType starts as "", so a request without "read" reaches the else branch and
            // gets "-2" rather than a null reference.
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strWmsRateGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    // strHandle is read from the same "read" key that was just checked, so in
                    // practice only a missing gid leads to the -99 code.
                    if (strWmsRateGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string result = DoExcute(strWmsRateGid, strHandle);
                        Response.Write(result);
                    }
                }
                else
                {
                    string rowsString = "";
                    rowsString = GetCells(iShowCount, strReadXmlType);
                    // The content type is text/xml even when GetCells returns the bare string "1"
                    // for "exist".
                    Response.ContentType = "text/xml";
                    Response.Write(rowsString);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// Runs the delete or recover action for a gid string. Delete returns "1" on success, "-3"
        /// when DeleteList reports failure, and "0" for a blank gid. Recover returns the row's
        /// fields joined by commas, or "-3" when the gid is blank or no entity is found. Any other
        /// handle returns "".
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string resultString = "";
            WmsRateDA da = new WmsRateDA();
            if (tempHandle == "delete")
            {
                int result = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    // Doubles single quotes first and then quotes each comma-separated id, so
                    // "a,b" becomes "'a','b'" and "o'k" becomes "'o''k'" before it is passed to
                    // DeleteList.
                    tempGid = "'" + tempGid.Replace("'", "''").Replace(",", "','") + "'";
                    bool isSuccess = da.DeleteList(tempGid.Trim());
                    if (isSuccess)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = -3;
                    }
                }
                resultString = result.ToString();
            }
            else if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    WmsRateEntity entity = new WmsRateEntity();
                    // The entity created on the line above is replaced by GetModel's result, so
                    // the null check below tests only what GetModel returned.
                    entity = da.GetModel(tempGid);
                    if (entity != null)
                    {
                        System.Text.StringBuilder returnStr = new System.Text.StringBuilder();
                        returnStr.Append(entity.GID + ",");
                        // A fixed "0" fills the second slot, matching the constant "0" that
                        // GetCells writes as the first cell of every XML row.
                        returnStr.Append("0,");
                        returnStr.Append(entity.FEEGRADE + ",");
                        returnStr.Append(entity.FEETYPE + ",");
                        returnStr.Append(entity.FEESCALE + ",");
                        returnStr.Append(entity.FEEUNIT + ",");
                        returnStr.Append(entity.FEEPRICE + ",");
                        returnStr.Append(entity.ADDPRICE + ",");
                        returnStr.Append(entity.CAPPRICE + ",");
                        returnStr.Append(entity.ENDBILLINGDATE + ",");
                        returnStr.Append(entity.REMARK + ",");
                        returnStr.Append(entity.CREATEUSER + ",");
                        returnStr.Append(entity.CREATETIME + ",");
                        returnStr.Append(entity.BSNO);
                        resultString = returnStr.ToString();
                    }
                    else
                    {
                        resultString = "-3";
                    }
                }
                else
                {
                    resultString = "-3";
                }
            }
            return resultString;
        }




        /// <summary>
        /// The branch is chosen from the field strReadXmlType, not from readXmlType, and iShowCount
        /// does not affect the output. "exist" yields "1", "add" yields one blank row with
        /// defaults, and anything else yields the stored rates for strParentGID.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            WmsRateDA da = new WmsRateDA();
            if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            if (strReadXmlType.Equals("add"))
            {
                StringBuilder strRowAttr = new StringBuilder();
                #region 后台默认值
                strRowAttr.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strRowAttr.Append("<rows>");
                // A new GUID is used as the row id because an unsaved row has no database GID yet.
                strRowAttr.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                strRowAttr.Append("<cell>0</cell>");
                strRowAttr.Append("<cell>1</cell>");

                // GetFEETYPE always returns markup that is not empty, so the default value "收"
                // goes out as an editable cell with its option list.
                string isApprove = GetFEETYPE("收");
                if (isApprove.Trim() == "")
                {
                    strRowAttr.Append("<cell>收</cell>");
                }
                else
                {
                    strRowAttr.Append(isApprove);
                }
                strRowAttr.Append("<cell></cell>");
                // As with the fee type, the default unit "吨天" goes out through GetFEEUNIT as an
                // editable cell with its four options.
                string isClose = GetFEEUNIT("吨天");
                if (isClose.Trim() == "")
                {
                    strRowAttr.Append("<cell>吨天</cell>");
                }
                else
                {
                    strRowAttr.Append(isClose);
                }
                // The three "0.00" cells sit in the FEEPRICE, ADDPRICE and CAPPRICE positions,
                // keeping the new row's column order the same as the query rows.
                strRowAttr.Append("<cell>0.00</cell>");
                strRowAttr.Append("<cell>0.00</cell>");
                strRowAttr.Append("<cell>0.00</cell>");
                strRowAttr.Append("<cell></cell>");
                strRowAttr.Append("<cell></cell>");
                strRowAttr.Append("<cell></cell>");
                strRowAttr.Append("<cell></cell>");
                strRowAttr.Append("<cell></cell>");
                strRowAttr.Append("</row>");
                strRowAttr.Append("</rows>");
                #endregion
                return strRowAttr.ToString();
            }

            if (!strReadXmlType.Equals("exist"))
            {

                DataTable tempTable = new DataTable();
                string sql = "";
                // With no parent id, the condition 1<0 matches no row but still returns the column
                // layout, so the output is an empty <rows></rows> document.
                if (strParentGID == null || strParentGID.ToString().Trim() == "")
                {
                    // SQL Server style 20 formats the date as yyyy-mm-dd hh:mi:ss, and char(10)
                    // keeps only the yyyy-mm-dd part.
                    sql = " SELECT GID,FEEGRADE,FEETYPE,FEESCALE,FEEUNIT,FEEPRICE,ADDPRICE,CAPPRICE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,REMARK,MODIFIEDUSER,MODIFIEDTIME,BSNO FROM wms_rate WHERE 1<0";
                }
                else
                {
                    // BSNO is compared with the parent id after its single quotes are doubled.
                    // strRange is added unchanged and is empty unless set elsewhere. Rows are
                    // sorted by FEETYPE, FEEGRADE and CREATEUSER.
                    sql = " SELECT GID,FEEGRADE,FEETYPE,FEESCALE,FEEUNIT,FEEPRICE,ADDPRICE,CAPPRICE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,REMARK,MODIFIEDUSER,MODIFIEDTIME,BSNO FROM wms_rate WHERE 1=1 and BSNO='" + strParentGID.ToString().Trim().Replace("'", "''") + "'" + strRange + " ORDER BY FEETYPE,FEEGRADE,CREATEUSER";
                }
                // Only the first result set is used, and it is copied column by column before rows
                // are written.
                tempTable = getStatusNameTable(da.GetExcuteSql(sql).Tables[0]);
                StringBuilder strRowAttr = new StringBuilder();
                #region 查询
                strRowAttr.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strRowAttr.Append("<rows>");
                int totalRecods = tempTable.Rows.Count;
                for (int rows = 0; rows < totalRecods; rows++)
                {
                    int totalColumns = tempTable.Columns.Count;
                    // Column 0 (GID) becomes the row id instead of a cell, and a constant "0" cell
                    // takes its place at the front of the row.
                    strRowAttr.Append("<row id=\"" + tempTable.Rows[rows]["GID"].ToString() + "\">");
                    strRowAttr.Append("<cell>0</cell>");
                    // The select has 13 columns, so indexes 1 to 12 map in order to FEEGRADE
                    // through BSNO. Every column after GID therefore becomes exactly one cell.
                    for (int columns = 1; columns < totalColumns; columns++)
                    {
                        switch (columns)
                        {
                            case 1:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 2:
                                // The value is escaped before GetFEETYPE inserts it unescaped, so
                                // the XML stays well formed. For example, "A&B" is written as
                                // "A&amp;B".
                                string isApprove = GetFEETYPE(System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString().Trim()));
                                if (isApprove != "")
                                {
                                    strRowAttr.Append(isApprove);
                                }
                                else
                                {
                                    strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                }
                                break;
                            case 3:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 4:
                                // The unit goes through the same escaping before GetFEEUNIT wraps
                                // it with its four option elements.
                                string isClose = GetFEEUNIT(System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString().Trim()));
                                if (isClose != "")
                                {
                                    strRowAttr.Append(isClose);
                                }
                                else
                                {
                                    strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                }
                                break;
                            case 5:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 6:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 7:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 8:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 9:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 10:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 11:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                            case 12:
                                strRowAttr.Append("<cell>" + System.Security.SecurityElement.Escape(tempTable.Rows[rows][columns].ToString()) + "</cell>");
                                break;
                        }
                    }
                    strRowAttr.Append("</row>");
                }
                strRowAttr.Append("</rows>");
                #endregion
                return strRowAttr.ToString();
            }
            else
            {
                return "-3";
            }
        }


        /// <summary>
        /// Returns a cell marked xmlcontent="1" and editable="1" whose text is the given value,
        /// followed by options 1 and 2. The value is inserted as given, so callers escape it
        /// beforehand.
        /// </summary>
        public string GetFEETYPE(string strFEETYPE)
        {
            StringBuilder strSELECT = new StringBuilder();
            strSELECT.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strFEETYPE);
            strSELECT.Append("<option value=\"1\">收</option>");
            strSELECT.Append("<option value=\"2\">付</option>");
            strSELECT.Append("</cell>");
            return strSELECT.ToString();
        }

        /// <summary>
        /// Builds the same kind of editable cell as GetFEETYPE, with four unit options whose values
        /// equal their labels. The unit text is inserted without escaping.
        /// </summary>
        public string GetFEEUNIT(string strFEEUNIT)
        {
            StringBuilder strSELECT = new StringBuilder();
            strSELECT.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strFEEUNIT);
            strSELECT.Append("<option value=\"吨天\">吨天</option>");
            strSELECT.Append("<option value=\"吨月\">吨月</option>");
            strSELECT.Append("<option value=\"方天\">方天</option>");
            strSELECT.Append("<option value=\"方月\">方月</option>");
            strSELECT.Append("</cell>");
            return strSELECT.ToString();
        }
        /// <summary>
        /// Copies the columns (name and type) when it reaches the first row, then copies every row
        /// value by column name. An empty input returns a table with no columns and no rows, which
        /// GetCells renders as an empty rows element.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable oldTable = tempTable;
            DataTable resultTable = new DataTable();
            int count = 0;
            for (int i = 0; i < oldTable.Rows.Count; i++)
            {
                if (count == 0)
                {
                    for (int k = 0; k < oldTable.Columns.Count; k++)
                    {
                        DataColumn column = new DataColumn();
                        column.ColumnName = oldTable.Columns[k].ColumnName;
                        column.DataType = oldTable.Columns[k].DataType;
                        resultTable.Columns.Add(column);
                    }
                    count = 1;
                }
                DataRow row = resultTable.NewRow();
                for (int j = 0; j < oldTable.Columns.Count; j++)
                {
                    row[oldTable.Columns[j].ColumnName] = oldTable.Rows[i][j];
                }
                resultTable.Rows.Add(row);
            }
            return resultTable;
        }
        /// <summary>
        /// Starts empty so the string comparisons in Page_Load and GetCells never see null.
        /// </summary>
        private string strReadXmlType = "";
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Returned when a delete or recover request has no gid.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;
        private string strWmsRateGid;
        private string strHandle;
        public string strUserID;  //用来接收当前登陆用户的ID
        public string strParentGID;  //用来接收传递过来的GID
        public string strassociatedno;  //用来接收传递过来的入库通知书编号
        public string strGIDS;  //用来接收实际库存GID集合
        public string strgoodspack;  //用来接收传递过来的实际库存包装
        public string strgoodname;  //用来接收传递过来的品名规格
        public string strgoodsrksl;  //用来接收传递过来的实际入库件数
        public string strcntrno;  //用来接收传递过来的集装箱号
        public string strCompanyID; //用来接收当前登陆用的公司
        public string strShowName; //用来接收当前登陆用的姓名
        public string strDeptName; //用来接收当前登陆用的部门
        /// <summary>
        /// Added straight after the BSNO condition in the GetCells query, so any text set here must
        /// begin with its own " AND ..." clause.
        /// </summary>
        private string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();


    }
}

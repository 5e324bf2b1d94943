/*
 * Serves the sys_bank bank-account grid as an AJAX endpoint that answers query-string requests
 * with plain text or XML. Page_Load needs a USERID in session, reads the read and showcount
 * parameters, and turns an optional codename into a BANKNAME filter kept in strRange. A read of
 * recover returns one record as comma-separated values through DoExcute. A read of exist or add is
 * answered by GetCells with a constant or an empty new row, and any other non-empty value returns
 * every matching row as grid XML. Status codes are written instead of data: -2 when read is
 * absent, -99 when gid is missing, and -3 when a record is not found.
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


namespace CalbeRo.ParameterSet
{
    public class ATSysBankSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Sent as the reply when a delete or recover request lacks its gid.
        /// </summary>
        private System.Int32 iResult = -99;
        private string strReadXmlType = "";
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        int iShowCount;
        string strSysBankGid;
        string strHandle;

        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            // showcount is parsed with int.Parse, so a non-numeric value throws FormatException;
            // GetCells does not use it to limit the rows returned.
            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            // strRange is rebuilt on every request and appended after WHERE 1=1, so each filter
            // must begin with " and ".
            strRange = "";
            //输入过滤查询条件
            if (Request.QueryString["codename"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                string strcodename = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["codename"].ToString())));
                strRange += " and (BANKNAME like '%" + strcodename.Replace("'", "''") + "%')";
            }

            if (!strReadXmlType.Equals(""))
            {
                // delete and recover both go through DoExcute, but only recover builds a result
                // there, so delete writes an empty response.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strSysBankGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];

                    if (strSysBankGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strSysBankGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else
                {
                    string strXml = "";

                    // Any other read value, including unknown ones, falls to GetCells, and the
                    // reply is labelled text/xml even when GetCells returns a plain code such as
                    // 1.
                    string strXmlResult = GetCells(iShowCount, strReadXmlType);

                    Response.ContentType = "text/xml";

                    Response.Write(strXmlResult);
                }
            }
            else
            {
                // -2 signals that the read parameter was absent or blank.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// 读取记录
        /// </summary>
        /// <param name="tempGid">记录标识</param>
        /// <param name="tempHandle">操作类型</param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strDoExcute = "";
            AccountDA accountDA = new AccountDA();

            // The company name is looked up by LINKID among non-deleted companies; if none
            // matches, the subquery yields NULL and the NAME field comes back empty.
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    string strSql = "SELECT GID,[NAME]=(select [NAME] from [company] where GID=sys_bank.LINKID and ISDELETED=0),BANKNAME,ACCOUNT,CURRENCY,FINANCESOFTCODE FROM sys_bank WHERE gid='" + tempGid.Trim().Replace("'", "''") + "'";
                    System.Data.DataSet ds = accountDA.GetExcuteSql(strSql);
                    if (ds != null)
                    {                        
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            System.Text.StringBuilder strXmlSB = new System.Text.StringBuilder();
                            // Fields are joined with commas in the order GID, NAME, BANKNAME,
                            // ACCOUNT, CURRENCY, FINANCESOFTCODE, e.g.
                            // g1,CompanyA,BankB,123,USD,F01.
                            strXmlSB.Append(ds.Tables[0].Rows[0]["GID"].ToString().Trim() + ",");//主键gid
                            strXmlSB.Append(ds.Tables[0].Rows[0]["NAME"].ToString().Trim() + ",");
                            strXmlSB.Append(ds.Tables[0].Rows[0]["BANKNAME"].ToString().Trim() + ",");
                            strXmlSB.Append(ds.Tables[0].Rows[0]["ACCOUNT"].ToString().Trim() + ",");
                            strXmlSB.Append(ds.Tables[0].Rows[0]["CURRENCY"].ToString().Trim() + ",");
                            strXmlSB.Append(ds.Tables[0].Rows[0]["FINANCESOFTCODE"].ToString().Trim());
                            strDoExcute = strXmlSB.ToString();
                        }
                        else
                        {
                            // -3 covers every not-found case: no row, a null DataSet, or a blank
                            // gid.
                            strDoExcute = "-3";
                        }
                    }
                    else
                    {
                        strDoExcute = "-3";
                    }
                }
                else
                {
                    strDoExcute = "-3";
                }
            }

            return strDoExcute;
        }


        private string GetCells(int iShowCount, string readXmlType)
        {
            AccountDA AccountDA = new AccountDA();

            // Branches on the strReadXmlType field set in Page_Load; the readXmlType and
            // iShowCount parameters are not read.
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                System.Data.DataTable dtC = new System.Data.DataTable();
                string strSql = "";
                strSql = " SELECT GID,[NAME]=(select [NAME] from [company] where GID=sys_bank.LINKID and ISDELETED=0),BANKNAME,ACCOUNT,CURRENCY,FINANCESOFTCODE FROM sys_bank WHERE 1=1 " + strRange + " ORDER BY [NAME],BANKNAME";
                dtC = AccountDA.GetExcuteSql(strSql).Tables[0];

                // The copy made by getStatusNameTable keeps the column order, and the cell loop
                // below depends on that order.
                dtC = getStatusNameTable(dtC);

                System.Text.StringBuilder strXmlSB = new System.Text.StringBuilder();
                strXmlSB.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXmlSB.Append("<rows>");
                // Column 0 (GID) becomes the row id, and columns 1 to 5 each become one escaped
                // cell, so a row has five cells: NAME, BANKNAME, ACCOUNT, CURRENCY and
                // FINANCESOFTCODE. SecurityElement.Escape replaces <, >, &, quotes and apostrophes
                // with entities, so database text cannot break the XML.
                for (int iDCount = dtC.Rows.Count, i = 0; i < iDCount; i++)
                {
                    int iColumnCount = dtC.Columns.Count;
                    strXmlSB.Append("<row id=\"" + System.Security.SecurityElement.Escape(dtC.Rows[i]["GID"].ToString()) + "\">");

                    for (int j = 1; j < iColumnCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 2:
                                strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 3:
                                strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 4:
                                strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 5:
                                strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                break;
                        }
                    }
                    strXmlSB.Append("</row>");
                }
                strXmlSB.Append("</rows>");
                return strXmlSB.ToString();
            }
            else if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (strReadXmlType.Equals("add"))
            {
                System.Text.StringBuilder strXmlSB = new System.Text.StringBuilder();
                strXmlSB.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXmlSB.Append("<rows>");
                // A new row gets a fresh Guid as its id and five empty cells, matching the cell
                // count of the data rows.
                strXmlSB.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                strXmlSB.Append("<cell></cell>");
                strXmlSB.Append("<cell></cell>");
                strXmlSB.Append("<cell></cell>");
                strXmlSB.Append("<cell></cell>");
                strXmlSB.Append("<cell></cell>");
                strXmlSB.Append("</row>");
                strXmlSB.Append("</rows>");
                return strXmlSB.ToString();
            }
            else
            {
                return "-3";
            }
        }


        /// <summary>
        /// 取得StatusName列
        /// </summary>
        /// <param name="tempTable">表</param>
        /// <returns></returns>
        private System.Data.DataTable getStatusNameTable(System.Data.DataTable tempTable)
        {
            // Copies the table column by column and row by row into a new DataTable with the same
            // column names and types. Columns are created while handling the first row, so an
            // input with no rows yields a table with no columns, and GetCells then emits an empty
            // rows element.
            System.Data.DataTable tblReturn = tempTable;
            System.Data.DataTable tblValueChange = new System.Data.DataTable();

            int icountRow = 0;
            for (int i = 0; i < tblReturn.Rows.Count; i++)
            {
                if (icountRow == 0)
                {
                    for (int j = 0; j < tblReturn.Columns.Count; j++)
                    {
                        System.Data.DataColumn dc = new System.Data.DataColumn();
                        dc.ColumnName = tblReturn.Columns[j].ColumnName;
                        dc.DataType = tblReturn.Columns[j].DataType;
                        tblValueChange.Columns.Add(dc);
                    }
                    icountRow = 1;
                }
                System.Data.DataRow tblRow = tblValueChange.NewRow();
                for (int j = 0; j < tblReturn.Columns.Count; j++)
                {
                    tblRow[tblReturn.Columns[j].ColumnName] = tblReturn.Rows[i][j];
                }
                tblValueChange.Rows.Add(tblRow);
            }
            return tblValueChange;
        }

    }
}

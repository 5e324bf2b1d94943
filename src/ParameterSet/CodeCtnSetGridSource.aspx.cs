/*
 * Serves the code_ctn container-code grid as an AJAX endpoint driven by the read query parameter.
 * Page_Load requires a USERID in session and sends delete and recover to DoExcute. It answers
 * addrq and addname with the current database date and the user's display name as plain text, and
 * passes every other value to GetCells for grid XML. GetCells builds one row per container,
 * rendering the first two data columns as editable combo cells through GetCTNTYPE and
 * GetCTNKINDCODE, the latter listing code_ctn_kind rows. Before the XML is written, any bare
 * ampersand is turned into &amp;, because the combo option text is added unescaped.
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
using CalbeRo.Models;

using CalbeRo.EntityDA;


namespace CalbeRo.ParameterSet
{
    public class CodeCtnSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Written as the reply when delete or recover is requested without a gid.
        /// </summary>
        private System.Int32 iResult = -99;
        private string strReadXmlType = "";
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// This page never assigns a filter, so the grid query always returns all code_ctn rows.
        /// </summary>
        private string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        int iShowCount;
        string strCodeCtnSetGid;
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
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws FormatException on a non-numeric showcount.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strCodeCtnSetGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];

                    if (strCodeCtnSetGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strCodeCtnSetGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else if (strReadXmlType.Equals("addrq"))
                {
                    // GetStrSQL returns the rq value as text; the part before the first space is
                    // kept and dashes become slashes, so text in the form yyyy-MM-dd HH:mm:ss
                    // becomes yyyy/MM/dd. Text without a space makes IndexOf return -1, and
                    // Substring then throws ArgumentOutOfRangeException; empty text is written as
                    // is.
                    string strSql = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                    if (strSql.Trim() != "")
                    {
                        int iRQ = strSql.IndexOf(" ");
                        strSql = strSql.Substring(0, iRQ);
                        strSql = strSql.Replace("-", "/");
                    }

                    Response.Write(strSql);
                }
                else if (strReadXmlType.Equals("addname"))
                {
                    // The user's GID comes from the session, with single quotes doubled before it
                    // is placed in the literal.
                    string strSql = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + strUserID.Trim().Replace("'", "''") + "'");
                    Response.Write(strSql);
                }
                else
                {
                    string strXml = "";

                    string strXmlResult = GetCells(iShowCount, strReadXmlType);

                    Response.ContentType = "text/xml";
                    // The lookahead leaves existing entities alone: in "A&B &amp; C" only the
                    // first ampersand is replaced, giving "A&amp;B &amp; C". This covers the
                    // option values and names from code_ctn_kind, which GetCTNKINDCODE appends
                    // without escaping.
                    strXmlResult = System.Text.RegularExpressions.Regex.Replace(strXmlResult, "&(?!(amp|lt|gt|quot|apos);)", "&amp;");

                    Response.Write(strXmlResult);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // -2 means the read parameter was missing or blank.
                Response.Write("-2");
            }
        }

        /// <summary>
        /// 删除或读取记录
        /// </summary>
        /// <param name="tempGid">记录标识</param>
        /// <param name="tempHandle">操作类型</param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strDoExcute = "";
            CodeCtnSetDA CodeCtnSetDA = new CodeCtnSetDA();

            // delete looks the record up first and deletes by the CTNID it finds, returning the
            // data layer's result; a missing record or a null CTNID gives -3, and a blank gid
            // leaves 0.
            if (tempHandle == "delete")
            {
                int iResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    CodeCtnSetEntity CodeCtnSetEntity = new CodeCtnSetEntity();
                    CodeCtnSetEntity = CodeCtnSetDA.GetCodeCtnSetByID(tempGid);
                    if (CodeCtnSetEntity != null && CodeCtnSetEntity.CTNID != null)
                    {
                        iResult = CodeCtnSetDA.DeleteCodeCtnSetByGid(CodeCtnSetEntity.CTNID);
                    }
                    else
                    {
                        iResult = -3;
                    }
                }
                strDoExcute = iResult.ToString();
            }

            // recover returns eight fields joined by commas in the order CTNID, CTNSIZE, CTNTYPE,
            // CTN, EDICODE, CTNWEIGHT, EEXPLAIN, CEXPLAIN. It checks only for a null entity, so
            // null fields print as empty text, and a blank gid or no record gives -3. Handles
            // other than delete and recover return an empty string.
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    CodeCtnSetEntity CodeCtnSetEntity = new CodeCtnSetEntity();
                    CodeCtnSetEntity = CodeCtnSetDA.GetCodeCtnSetByID(tempGid);
                    if (CodeCtnSetEntity != null)
                    {
                        System.Text.StringBuilder strXmlSB = new System.Text.StringBuilder();
                        strXmlSB.Append(CodeCtnSetEntity.CTNID + ",");
                        strXmlSB.Append(CodeCtnSetEntity.CTNSIZE + ",");
                        strXmlSB.Append(CodeCtnSetEntity.CTNTYPE + ",");
                        strXmlSB.Append(CodeCtnSetEntity.CTN + ",");
                        strXmlSB.Append(CodeCtnSetEntity.EDICODE + ",");
                        strXmlSB.Append(CodeCtnSetEntity.CTNWEIGHT + ",");
                        strXmlSB.Append(CodeCtnSetEntity.EEXPLAIN + ",");
                        strXmlSB.Append(CodeCtnSetEntity.CEXPLAIN );
                        strDoExcute = strXmlSB.ToString();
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

        /// <summary>
        /// 取得Xml
        /// </summary>
        /// <param name="iShowCount">显示个数</param>
        /// <param name="readXmlType">标识</param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            CodeCtnSetEntity CodeCtnSetEntity = new CodeCtnSetEntity();
            CodeCtnSetDA CodeCtnSetDA = new CodeCtnSetDA();

            // Only the strReadXmlType field is tested; the parameters are not read.
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                System.Data.DataTable dtC = new System.Data.DataTable();
                string strSql = "";

                strSql = " SELECT CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn WHERE 1=1 " + strRange + " ORDER BY CTNTYPE";

                dtC = CodeCtnSetDA.GetExcuteSql(strSql).Tables[0];

                // The copy keeps column order, which the switch below relies on: 1 is CTNSIZE, 2
                // is CTNTYPE, and 3 to 7 are CTN, EDICODE, CTNWEIGHT, EEXPLAIN and CEXPLAIN.
                dtC = getStatusNameTable(dtC);

                System.Text.StringBuilder strXmlSB = new System.Text.StringBuilder();
                strXmlSB.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXmlSB.Append("<rows>");
                for (int iDCount = dtC.Rows.Count, i = 0; i < iDCount; i++)
                {
                    int iColumnCount = dtC.Columns.Count;
                    // CTNID, column 0, is used as the row id and gets no cell of its own.
                    strXmlSB.Append("<row id=\"" + System.Security.SecurityElement.Escape(dtC.Rows[i]["CTNID"].ToString()) + "\">");

                    for (int j = 1; j < iColumnCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                // CTNSIZE is shown as the size combo cell with its escaped current
                                // value as the cell text; the helper's output replaces the plain
                                // cell whenever it is non-empty.
                                string ctn = GetCTNTYPE(System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString().Trim()));
                                if (ctn != "")
                                {
                                    strXmlSB.Append(ctn);
                                }
                                else
                                {
                                    strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                }
                                break;
                            case 2:
                                // CTNTYPE is shown with the kind list from code_ctn_kind; when
                                // that query's DataSet is null, GetCTNKINDCODE returns empty and a
                                // plain escaped cell is written instead.
                                string ctnkindcode = GetCTNKINDCODE(System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString().Trim()));
                                if (ctnkindcode != "")
                                {
                                    strXmlSB.Append(ctnkindcode);
                                }
                                else
                                {
                                    strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                }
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
                            case 6:
                                strXmlSB.Append("<cell>" + System.Security.SecurityElement.Escape(dtC.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 7:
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
                // A new row has a fresh Guid id, the two combo cells with no current value and
                // five empty cells, giving the same seven cells as a data row.
                System.Text.StringBuilder strXmlSB = new System.Text.StringBuilder();
                strXmlSB.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXmlSB.Append("<rows>");
                strXmlSB.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                string ctn = GetCTNTYPE("");
                if (ctn.Trim() == "")
                {
                    strXmlSB.Append("<cell></cell>");
                }
                else
                {
                    strXmlSB.Append(ctn);
                }
                ctn = GetCTNKINDCODE("");
                if (ctn.Trim() == "")
                {
                    strXmlSB.Append("<cell></cell>");
                }
                else
                {
                    strXmlSB.Append(ctn);
                }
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
        /// 柜型
        /// </summary>
        /// <param name="strCTNTYPE"></param>
        /// <returns></returns>
        public string GetCTNTYPE(string strCTNTYPE)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The current value is inserted as given, ahead of the fixed options 20, 40 and 45;
            // callers pass it already escaped.
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCTNTYPE);
            sb.Append("<option value=\"20\">" + "20" + "</option>");
            sb.Append("<option value=\"40\">" + "40" + "</option>");
            sb.Append("<option value=\"45\">" + "45" + "</option>");
            sb.Append("</cell>");
            return sb.ToString();
        }
        /// <summary>
        /// 柜类
        /// </summary>
        /// <param name="strCTNKINDCODE"></param>
        /// <returns></returns>
        public string GetCTNKINDCODE(string strCTNKINDCODE)
        {
            // The kind query runs on every call, so GetCells issues it once per data row plus once
            // for an add row.
            System.Data.DataSet ds = T_ALL_DA.GetAllSQL("select * from code_ctn_kind order by CTNKINDCODE");
            if (ds != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCTNKINDCODE);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Rows with a blank CTNKINDCODE get no option; every other row shows code |
                    // name, so code 01 with name Dry gives an option with value 01 and text "01 |
                    // Dry".
                    if (!ds.Tables[0].Rows[i]["CTNKINDCODE"].ToString().Trim().Equals(""))
                    {
                        sb.Append("<option value=\"" + ds.Tables[0].Rows[i]["CTNKINDCODE"].ToString() + "\">" + ds.Tables[0].Rows[i]["CTNKINDCODE"].ToString() + " | " + ds.Tables[0].Rows[i]["CTNKINDNAME"].ToString() + "</option>");
                    }
                }
                sb.Append("</cell>");
                return sb.ToString();
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// 取得StatusName列
        /// </summary>
        /// <param name="tempTable">表</param>
        /// <returns></returns>
        private System.Data.DataTable getStatusNameTable(System.Data.DataTable tempTable)
        {
            // Builds a new DataTable with the source's column names and types, filled row by row.
            // Columns are added only while copying the first row, so an empty input gives a table
            // with no columns, and GetCells then writes an empty rows element.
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

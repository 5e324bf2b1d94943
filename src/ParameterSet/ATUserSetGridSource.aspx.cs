/*
 * Serves the user finance-code grid to client script, selected by the read query parameter,
 * instead of rendering a page. A listing value returns an XML <rows> document of active users,
 * filtered by the optional codename text. The value "add" returns one blank row with a fresh id,
 * "exist" returns 1, and "recover" returns one user's values as a comma-separated line. Failures
 * come back as plain codes: -2 when read is missing, -99 when gid is missing, and -3 when a lookup
 * finds nothing. A session user is required before any of this runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;

namespace CalbeRo.ParameterSet
{
    public class ATUserSetGridSource : System.Web.UI.Page
    {
        private string strReadXmlType = "";
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// This code is written when a delete or recover request has no gid.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;
        /// <summary>
        /// This is the SQL filter fragment appended to the listing query, and it stays empty unless
        /// codename is given.
        /// </summary>
        private string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        private string strUserGid;
        private string strHandle;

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
                // Int32.Parse throws FormatException for a non-numeric showcount; when the
                // parameter is absent the field stays 0.
                iShowCount = Int32.Parse(Request.QueryString["showcount"].ToString());
            }
            strRange = "";
            if (Request.QueryString["codename"] != null)
            {
                UnicodeEncoding uni = new UnicodeEncoding();
                string strCodename = uni.GetString(uni.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["codename"].ToString())));
                strCodename = strCodename.Replace("'", "''");
                // The filter matches users whose code or display name contains the text, so li
                // gives " and (CODENAME like '%li%' or SHOWNAME like '%li%')".
                strRange = strRange + " and (CODENAME like '%" + strCodename + "%' or SHOWNAME like '%" + strCodename + "%')";
            }
            if (!strReadXmlType.Equals(""))
            {
                // Both delete and recover go through DoExcute, but the check below answers -99
                // instead when no gid is given.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strUserGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strUserGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strUserGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else
                {
                    //显示工作表
                    string userXML = "";
                    // Any other read value goes to GetCells, and its reply is served as XML.
                    userXML = GetCells(iShowCount, this.strReadXmlType);
                    Response.ContentType = "text/xml";
                    Response.Write(userXML);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // A missing or empty read value gets -2.
                Response.Write("-2");
            }
        }

        /// <summary>
        /// Only the recover handle produces output. It looks up one user_baseinfo row by GID among
        /// users not marked deleted and returns GID, code, display name and finance code joined by
        /// commas, such as g1,U01,Name1,F01. A blank gid, a null DataSet or no matching row gives
        /// -3, and any other handle returns an empty string.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string result = "";
            UserDA userda = new UserDA();
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    // Quotes in gid are doubled so the value stays a single SQL literal.
                    string strSQL = "SELECT B.GID,A.CODENAME,A.SHOWNAME,B.FINANCESOFTCODE FROM [user] AS A INNER JOIN user_baseinfo as B ON A.GID = B.USERID AND A.ISDELETED=0 and B.gid='" + tempGid.Trim().Replace("'", "''") + "'";
                    DataSet ds = userda.GetSQL(strSQL);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append(ds.Tables[0].Rows[0]["GID"].ToString().Trim() + ",");
                            // DataRow lookup by name falls back to a case-insensitive match, so
                            // "CodeName" reads the CODENAME column.
                            sb.Append(ds.Tables[0].Rows[0]["CodeName"].ToString().Trim() + ",");
                            sb.Append(ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim() + ",");
                            sb.Append(ds.Tables[0].Rows[0]["FINANCESOFTCODE"].ToString().Trim());
                            result = sb.ToString();
                        }
                        else
                        {
                            result = "-3";
                        }
                    }
                    else
                    {
                        result = "-3";
                    }
                }
                else
                {
                    result = "-3";
                }
            }
            return result;
        }

        /// <summary>
        /// Branches on the field strReadXmlType, which holds the same value Page_Load passes in as
        /// readXmlType.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            Models.UserEntity temp = new Models.UserEntity();
            UserDA userda = new UserDA();
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                #region 显示工作表
                DataTable dtGrid = new DataTable();
                // Lists active users with strRange applied, sorted by display name.
                string strSQL = "SELECT B.GID,A.CODENAME,A.SHOWNAME,B.FINANCESOFTCODE FROM [user] AS A INNER JOIN user_baseinfo as B ON A.GID = B.USERID AND A.ISDELETED=0" + strRange + " order by A.SHOWNAME";
                dtGrid = getStatusNameTable(userda.GetExcuteSql(strSQL).Tables[0]);
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");

                int iRowCount = dtGrid.Rows.Count;
                for (int iRow = 0; iRow < iRowCount; iRow++)
                {
                    int iColumnCount = dtGrid.Columns.Count;
                    // SecurityElement.Escape replaces <, >, &, quotes and apostrophes so stored
                    // values cannot break the XML.
                    sb.Append("<row id=\"" + System.Security.SecurityElement.Escape(dtGrid.Rows[iRow]["GID"].ToString()) + "\">");
                    // Column 0 (GID) already became the row id, so the loop starts at column 1. It
                    // emits code, name and finance code in query order, such as <row
                    // id="g1"><cell>U01</cell><cell>Name1</cell><cell>F01</cell></row>.
                    for (int iColumn = 1; iColumn < iColumnCount; iColumn++)
                    {
                        switch (iColumn)
                        {
                            case 1: //工号
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dtGrid.Rows[iRow][iColumn].ToString()) + "</cell>");
                                break;
                            case 2: //名称
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dtGrid.Rows[iRow][iColumn].ToString()) + "</cell>");
                                break;
                            case 3: //财务软件代码
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dtGrid.Rows[iRow][iColumn].ToString()) + "</cell>");
                                break;

                        }
                    }
                    sb.Append("</row>");
                }
                sb.Append("</rows>");
                return sb.ToString();
                #endregion
            }
            else if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (strReadXmlType.Equals("add"))
            {
                // The blank row has a new GUID as its id and three empty cells, matching the three
                // data columns of the listing.
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                sb.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("</row>");
                sb.Append("</rows>");
                return sb.ToString();
            }
            else
            {
                return "-3";
            }
        }

        /// <summary>
        /// Copies the table row by row into a new DataTable with the same column names and types.
        /// Columns are created only when the first row is seen, so an empty input yields a table
        /// with no columns, and GetCells then returns just &lt;rows&gt;&lt;/rows&gt;.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable dtGrid = tempTable;
            DataTable dtFlow = new DataTable();
            int i = 0;
            for (int iRow = 0; iRow < dtGrid.Rows.Count; iRow++)
            {
                if (i == 0)
                {
                    for (int iColumn = 0; iColumn < dtGrid.Columns.Count; iColumn++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = dtGrid.Columns[iColumn].ColumnName;
                        dc.DataType = dtGrid.Columns[iColumn].DataType;
                        dtFlow.Columns.Add(dc);
                    }
                    i = 1;
                }
                DataRow drFlow = dtFlow.NewRow();
                for (int iColumn = 0; iColumn < dtGrid.Columns.Count; iColumn++)
                {
                    drFlow[dtGrid.Columns[iColumn].ColumnName] = dtGrid.Rows[iRow][iColumn];
                }
                dtFlow.Rows.Add(drFlow);
            }
            return dtFlow;
        }
    }
}

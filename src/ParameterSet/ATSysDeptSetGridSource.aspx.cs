/*
 * Answers department-grid requests made through the query string, with the read parameter choosing
 * the reply. Depending on read, it returns all matching sys_dept rows as grid XML, a blank new row
 * with a fresh GUID, a fixed "1" for exist, or, for recover, one row as comma-separated text.
 * Page_Load checks the session, builds an optional DEPTNAME filter into strRange, then dispatches
 * to DoExcute or GetCells, both of which read fields it set. Errors come back as bare numbers: -99
 * for a missing gid, -2 for a missing read, -3 for bad recover input.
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
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    public partial class ATSysDeptSetGridSource : System.Web.UI.Page
    {
        #region
        private string strReadXmlType = "";
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Written back unchanged when a delete or recover request arrives without gid.
        /// </summary>
        private const int iResult = -99;
        /// <summary>
        /// Each fragment added here starts with " and", so it can be appended straight after "WHERE
        /// 1=1" in GetCells.
        /// </summary>
        private string strRange = string.Empty;
        private int iShowCount = 0;
        private RangeDA RangeDA = new RangeDA();
        #endregion

        #region
        private string strSysDeptGid;
        private string strHandle;
        public string strUserID;
        #endregion

        #region sub
        
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx"); return;
            }
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            #region 动态条件的拼接

            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws FormatException on a non-numeric showcount, which fails the
                // whole request.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            strRange = "";

            if (Request.QueryString["codename"] != null)
            {
                System.Text.UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
                string strTemp = unicodeEncoding.GetString(unicodeEncoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["codename"].ToString())));
                strRange = strRange + " and (DEPTNAME like '%" + strTemp.Replace("'", "''") + "%')";
            }
            #endregion

            if (!strReadXmlType.Equals(""))
            {
                // Both handles are passed to DoExcute, which builds text only for recover; for
                // delete it returns an empty string.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strSysDeptGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strSysDeptGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {

                        string strResult = DoExcute(strSysDeptGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else
                {
                    string strXml = "";
                    strXml = GetCells(iShowCount, strReadXmlType);
                    // Row ids and cell values are XML-escaped as GetCells builds the XML.
                    Response.ContentType = "text/xml";
                    Response.Write(strXml);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // Without a read parameter the reply is the bare code -2.
                Response.Write("-2");
            }
        }
        #region
        /// <summary>
        /// Looks up one department by GID and returns GID, company name, DEPTNAME and
        /// FINANCESOFTCODE joined by commas, e.g. "g1,CoA,Sales,6601". It returns "-3" when the GID
        /// is blank or matches no row.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strResult = "";
            SysDeptDA SysDeptDA = new SysDeptDA();
            if (tempHandle == "recover")
            {//恢复数据操作
                if (!tempGid.Trim().Equals(""))
                {
                    // The company name comes from a subquery that skips deleted companies, so a
                    // department linked to a deleted company comes back with an empty name.
                    string sql = "SELECT GID,[NAME]=(select [NAME] from [company] where GID=sys_dept.LINKID and ISDELETED=0),DEPTNAME,FINANCESOFTCODE FROM sys_dept WHERE gid='" + tempGid.Trim().Replace("'", "''") + "'";
                    DataSet dsComp = SysDeptDA.GetExcuteSql(sql);
                    if (dsComp != null)
                    {
                        if (dsComp.Tables[0].Rows.Count > 0)

                        {
                            StringBuilder strXml = new StringBuilder();
                            strXml.Append(dsComp.Tables[0].Rows[0]["GID"].ToString().Trim() + ",");
                            strXml.Append(dsComp.Tables[0].Rows[0]["NAME"].ToString().Trim() + ",");
                            strXml.Append(dsComp.Tables[0].Rows[0]["DEPTNAME"].ToString().Trim() + ",");
                            strXml.Append(dsComp.Tables[0].Rows[0]["FINANCESOFTCODE"].ToString().Trim());
                            strResult = strXml.ToString();
                        }
                        else
                        {
                            strResult = "-3";//请求参数错误
                        }
                    }
                    else
                    {
                        strResult = "-3";//请求参数错误
                    }
                }
                else
                {
                    strResult = "-3";//请求参数错误
                }
            }
            return strResult;
        }
        #endregion

        #region
        /// <summary>
        /// Branches on the strReadXmlType field, which Page_Load set to the same value passed as
        /// readXmlType. Any value other than exist or add returns the full list.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            SysDeptEntity aSysDeptEntity = new SysDeptEntity();
            SysDeptDA aSysDeptDA = new SysDeptDA();
            DataTable dt;
            string sqlw, strXml;
            StringBuilder strRow;
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                dt = new DataTable();
                // Rows are filtered by strRange and sorted by company name, then department name.
                sqlw = " SELECT GID,[NAME]=(select [NAME] from [company] where GID=sys_dept.LINKID and ISDELETED=0),DEPTNAME,FINANCESOFTCODE FROM sys_dept WHERE 1=1 " + strRange + " ORDER BY [NAME],DEPTNAME";
                dt = getStatusNameTable(aSysDeptDA.GetExcuteSql(sqlw).Tables[0]);

                strXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                strRow = new StringBuilder("");
                strRow.Append(strXml);
                strRow.Append("<rows>");

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int iColumnCount = dt.Columns.Count;
                    strRow.Append("<row id=\"" + System.Security.SecurityElement.Escape(dt.Rows[i]["GID"].ToString()) + "\">");
                    // Column 0 (GID) already serves as the row id, so cells start at j = 1 and the
                    // switch emits only columns 1 to 3. Any further column would be skipped.
                    for (int j = 1; j < iColumnCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                strRow.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 2:
                                strRow.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 3:
                                strRow.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;

                        }
                    }
                    strRow.Append("</row>");
                }
                strRow.Append("</rows>");

                return strRow.ToString();
            }
            else if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (strReadXmlType.Equals("add"))
            {
                strXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                strRow = new StringBuilder("");
                strRow.Append(strXml);
                strRow.Append("<rows>");
                // The blank row gets a fresh GUID as its id, and its three empty cells match the
                // three cells emitted by the list branch.
                strRow.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                strRow.Append("<cell></cell>");
                strRow.Append("<cell></cell>");
                strRow.Append("<cell></cell>");
                strRow.Append("</row>");
                strRow.Append("</rows>");

                return strRow.ToString();
            }
            else
            {
                return "-3";//请求参数错误
            }
        }
        #endregion
        #region
        /// <summary>
        /// 解析ResultTable
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies rows into a new table with the same column names and types. Columns are
            // created only when the first row is read, so an empty input yields a table with no
            // columns, and GetCells then emits just the empty rows element.
            DataTable dtTemp = tempTable;
            DataTable getTable = new DataTable();
            int setColumns = 0;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                //设置头
                if (setColumns == 0)
                {
                    for (int j = 0; j < dtTemp.Columns.Count; j++)
                    {
                        DataColumn dcl = new DataColumn();
                        dcl.ColumnName = dtTemp.Columns[j].ColumnName;
                        dcl.DataType = dtTemp.Columns[j].DataType;
                        getTable.Columns.Add(dcl);
                    }
                    setColumns = 1;
                }
                //添加
                DataRow drw = getTable.NewRow();
                for (int k = 0; k < dtTemp.Columns.Count; k++)
                {
                    // Values are copied by column name, so each copied row keeps the same cells in
                    // the same order.
                    drw[dtTemp.Columns[k].ColumnName] = dtTemp.Rows[i][k];
                }
                getTable.Rows.Add(drw);
            }
            return getTable;
        }
        #endregion
        #endregion
    }
}

/*
 * Serves a client-list grid over HTTP. Page_Load requires a logged-in session and reads the query
 * string, then either handles a delete or lookup for one client record or writes the client list
 * as grid XML. The codename parameter becomes a LIKE filter held in strRange, which GetCells
 * appends to its SELECT on info_client. The rows pass through getStatusNameTable, a
 * column-by-column copy, and are written as row elements with the GID as id and five cells each.
 * Every response is a bare string, either XML or a numeric status, so the calling page must tell
 * them apart.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;


namespace CalbeRo.ParameterSet
{
    public partial class ATClientSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Status written when a delete or recover request arrives without a gid parameter.
        /// </summary>
        private const int iResult = -99;
        /// <summary>
        /// Request mode taken from the read parameter. Empty yields -2, delete and recover go to
        /// DoExcute, exist and add get fixed answers, and any other value returns the full list.
        /// </summary>
        string strReadXmlType = "";
        private int iShowCount;
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        string strRange = string.Empty;
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        private string strCRMClientGid;
        private string strHandle;

        public string strUserID;//用户Id

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session, the request is moved to the error page before any query
            // parameter is read.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();//用户Id
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //是否只读
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            //每页显示行数
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws on a non-numeric showcount, so the parameter must be digits
                // when present; when it is absent, iShowCount stays 0.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            //船公司信息范围
            strRange = "";
            if (Request.QueryString["codename"] != null)
            {
                System.Text.UnicodeEncoding ASCII = new System.Text.UnicodeEncoding();
                string str = ASCII.GetString(ASCII.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["codename"].ToString())));
                // Doubling single quotes keeps the term inside the SQL string literal, so a'b
                // becomes a''b; % and _ in the term still act as LIKE wildcards.
                str = str.Replace("'", "''");
                // The term is matched as a substring of CODENAME, SHORTNAME or DESCRIPTION, so a
                // hit in any one column keeps the row.
                strRange = strRange + " and (CODENAME like '%" + str + "%' or SHORTNAME like '%" + str + "%' or DESCRIPTION like '%" + str + "%')";
            }

            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    this.strCRMClientGid = Request.QueryString["gid"];
                    this.strHandle = Request.QueryString["read"];
                    // strHandle copies the read value already known to be delete or recover, so
                    // only a missing gid leads to -99.
                    if (this.strCRMClientGid == null || this.strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string Result = this.DoExcute(this.strCRMClientGid, this.strHandle);
                        Response.Write(Result);
                    }
                }
                else
                {
                    string str = "";
                    str = this.GetCells(iShowCount, strReadXmlType);
                    // Set after GetCells returns, so the content type is text/xml even when the
                    // body is the plain "1" answer for exist.
                    Response.ContentType = "text/xml";

                    Response.Write(str);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }

        }
        /// <summary>
        /// 删除和恢复
        /// </summary>
        /// <param name="tempGid">ALLINFO GID</param>
        /// <param name="tempHandle">delete/recover/deleteDetail</param>
        /// <returns>0/1/2/-1/3</returns>       
        private string DoExcute(string tempGid, string tempHandle)

        {
            // Stays empty for any handle other than delete or recover, so such a call writes an
            // empty response.
            string Result = "";
            CalbeRo.EntityDA.CRMClientDA tempCrmClientDa = new CalbeRo.EntityDA.CRMClientDA();
            //删除
            if (tempHandle == "delete")
            {
                // Starts at 0, so a whitespace-only gid skips the lookup and the delete branch
                // returns "0".
                int iDeleteResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CRMClientEntity tempCrmClientEntity = new CalbeRo.Models.CRMClientEntity();
                    tempCrmClientEntity = tempCrmClientDa.GetCrmClientInfoByGID(tempGid);
                    // A record without a GID counts as not found and reports -3, the same as a
                    // missing record; otherwise the return value of DeleteCRMClientByGid is passed
                    // through as the status.
                    if (tempCrmClientEntity != null && tempCrmClientEntity.GID != null)
                    {
                        iDeleteResult = tempCrmClientDa.DeleteCRMClientByGid(tempCrmClientEntity.GID);
                    }
                    else
                    {
                        iDeleteResult = -3;

                    }
                }
                Result = iDeleteResult.ToString();
            }
            //恢复
            if (tempHandle == "recover")
            {

                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CRMClientEntity tempCrmClientEntity = new CalbeRo.Models.CRMClientEntity();
                    tempCrmClientEntity = tempCrmClientDa.GetCrmClientInfoByGID(tempGid);
                    // Recover checks only that the record is non-null, not its GID. It returns the
                    // record's fields joined by commas, for example "g1,C01,ABC,Desc,F1,F2", and
                    // only reads data.
                    if (tempCrmClientEntity != null)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(tempCrmClientEntity.GID + ",");
                        sb.Append(tempCrmClientEntity.CodeName + ",");
                        sb.Append(tempCrmClientEntity.ShortName + ",");
                        sb.Append(tempCrmClientEntity.Description + ",");
                        sb.Append(tempCrmClientEntity.FARCODE + ",");
                        sb.Append(tempCrmClientEntity.FAPCODE);
                        Result = sb.ToString();
                    }
                    else
                    {
                        Result = "-3";
                    }
                }
                else
                {
                    Result = "-3";
                }

            }
            return Result;
        }

        /// <summary>
        /// 价目行
        /// </summary>
        /// <param name="iShowCount">显示行数</param>
        /// <param name="readXmlType">读取的类型</param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            CRMClientEntity tempCRMClientEntity = new CRMClientEntity();
            CRMClientDA tempCRMClientDA = new CRMClientDA();
            DataTable QuotationTable;

            // Branches on the page field strReadXmlType, so any value other than exist or add
            // produces the full list.
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                QuotationTable = new DataTable();
                string SQLString;

                // REPLACE turns & into &amp; in the three text columns so a value like A&B stays
                // valid inside the XML; FARCODE and FAPCODE are passed as stored, and rows come
                // ordered by SHORTNAME.
                SQLString = @" SELECT GID,"
                            + "REPLACE ( CODENAME , '&' , '&amp;' ) CODENAME,"
                            + "REPLACE ( SHORTNAME , '&' , '&amp;' ) SHORTNAME,"
                            + "REPLACE ( [DESCRIPTION] , '&' , '&amp;' ) [DESCRIPTION],"
                            + "FARCODE,FAPCODE FROM info_client WHERE 1=1 " + strRange + " ORDER BY SHORTNAME";

                QuotationTable = getStatusNameTable(tempCRMClientDA.GetExcuteSql(SQLString).Tables[0]);

                StringBuilder xmlSb = new StringBuilder();
                xmlSb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                xmlSb.Append("<rows>");


                int iRowsNumber = QuotationTable.Rows.Count;
                for (int i = 0; i < iRowsNumber; i++)
                {
                    int iColumns = QuotationTable.Columns.Count;
                    // Column 0 (GID) becomes the row id, and columns 1 to 5 become cells in SELECT
                    // order: CODENAME, SHORTNAME, DESCRIPTION, FARCODE, FAPCODE. A sixth column
                    // would fall through the switch and be dropped.
                    xmlSb.Append("<row id=\"" + QuotationTable.Rows[i]["GID"].ToString() + "\">");
                    for (int j = 1; j < iColumns; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                xmlSb.Append("<cell>" + QuotationTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 2:
                                xmlSb.Append("<cell>" + QuotationTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 3:
                                xmlSb.Append("<cell>" + QuotationTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 4:
                                xmlSb.Append("<cell>" + QuotationTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 5:
                                xmlSb.Append("<cell>" + QuotationTable.Rows[i][j].ToString() + "</cell>");
                                break;
                           
                        }

                    }
                    xmlSb.Append("</row>");
                }
                // With no matching rows, the result is just the declaration followed by an empty
                // rows element.
                xmlSb.Append("</rows>");

                return xmlSb.ToString();
            }
            else if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }

            else if (strReadXmlType.Equals("add"))
            {
                StringBuilder xmlSb = new StringBuilder();
                xmlSb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                xmlSb.Append("<rows>");
                // A fresh GUID gives the blank row a practically unique id, and the five empty
                // cells line up with the five columns of the list.
                xmlSb.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                xmlSb.Append("<cell></cell>");
                xmlSb.Append("<cell></cell>");
                xmlSb.Append("<cell></cell>");
                xmlSb.Append("<cell></cell>");
                xmlSb.Append("<cell></cell>");
                xmlSb.Append("</row>");
                xmlSb.Append("</rows>");

                return xmlSb.ToString();
            }
            else
            {

                return "-3";
            }

        }

        //产生列名
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable UpTable = tempTable;
            DataTable LowTable = new DataTable();
            int IndexInt = 0;
            for (int i = 0; i < UpTable.Rows.Count; i++)
            {
                // Columns are created only on the first pass, tracked by IndexInt, so an empty
                // source yields a table with no columns as well as no rows.
                if (IndexInt == 0)
                {
                    for (int c = 0; c < UpTable.Columns.Count; c++)
                    {
                        System.Data.DataColumn myDataColumn = new System.Data.DataColumn();
                        myDataColumn.ColumnName = UpTable.Columns[c].ColumnName;
                        myDataColumn.DataType = UpTable.Columns[c].DataType;
                        LowTable.Columns.Add(myDataColumn);

                    }
                    IndexInt = 1;
                }

                System.Data.DataRow objRow = LowTable.NewRow();
                for (int j = 0; j < UpTable.Columns.Count; j++)
                {
                    // Each value is assigned by column name into the new row, so the copy keeps
                    // the source's column order, types and values.
                    objRow[UpTable.Columns[j].ColumnName] = UpTable.Rows[i][j];
                }
                LowTable.Rows.Add(objRow);
            }
            return LowTable;
        }

    }
}

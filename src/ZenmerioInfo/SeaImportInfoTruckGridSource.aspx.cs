/*
 * Answers a data grid's requests for the truck records of one BSNO with XML rows or short status
 * codes, not with a rendered page. Page_Load requires a USERID in session, then reads read,
 * showcount, BSNO and GID from the query and dispatches on read. "delete" and "recover" go to
 * DoExcute, any other non-empty value goes to GetCells, and a missing value gives "-2". GetCells
 * queries op_zenmerio_truck, copies the result through getStatusNameTable, and writes one row per
 * record. Each row's first cell is a selectable list built by GetCodeCtn from the company's truck
 * client codes. The codes returned are -99 for missing parameters and -3 when a record is not
 * found or the request does not apply.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace CalbeRo.ZenmerioInfo
{
    public partial class SeaImportInfoTruckGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Defaults to empty rather than null, so the Equals checks in Page_Load and GetCells work
        /// when read is absent.
        /// </summary>
        private string strReadXmlType = "";
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Written back when a delete or recover request lacks GID.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;
        private string strBSNO;
        private string strGID;
        string strOpZenmerioTruckGid;
        string strHandle;

        public string strUserID;
        /// <summary>
        /// Used by GetCodeCtn to select the client list. It stays null when the session has no
        /// COMPANYID.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a USERID the request goes to the error page, and nothing below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            { strShowName = Session["SHOWNAME"].ToString(); }

            if (Session["COMPANYID"] != null)
            { strCompanyID = Session["COMPANYID"].ToString(); }

            if (Session["DEPTNAME"] != null)
            { strDeptName = Session["DEPTNAME"].ToString(); }

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }
            if (Request.QueryString["GID"] != null)
            {
                strGID = Request.QueryString["GID"].ToString();
            }
            if (!strReadXmlType.Equals(""))
            {
                //删除，恢复
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strOpZenmerioTruckGid = Request.QueryString["GID"];
                    strHandle = Request.QueryString["read"];

                    if (strOpZenmerioTruckGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        String rtnMsg = DoExcute(strOpZenmerioTruckGid, strHandle);
                        Response.Write(rtnMsg);
                    }
                }
                else
                {
                    string strCells = "";

                    strCells = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    // Every "&" in the finished text is escaped here, including those inside cell
                    // values and option labels, because a bare ampersand would make the XML
                    // malformed.
                    strCells = strCells.Replace("&", "&amp;");
                    Response.Write(strCells);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // "-2" answers a request that has no read parameter.
                Response.Write("-2");
            }
        }

        /// <summary>
        /// For "delete", the text of the data layer's return value is returned. It is "0" when GID
        /// is blank and "-3" when the lookup yields an entity whose GID is null. For "recover", the
        /// result is GID, TRUCKER, TRUCKNO and TRUCKDATE, each followed by a comma, such as
        /// "G1,T1,N1,&lt;date&gt;,", or "-3" when not found or blank. Any other handle returns an
        /// empty string.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string rtn = "";
            OpZenmerioTruckDA _OpZenmerioTruckDA = new OpZenmerioTruckDA();
            if (tempHandle == "delete")
            {//删除
                int iReturn = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    OpZenmerioTruckEntity _OpZenmerioTruckEntity = new OpZenmerioTruckEntity();
                    _OpZenmerioTruckEntity = _OpZenmerioTruckDA.GetOpZenmerioTruckByID(tempGid);
                    if (_OpZenmerioTruckEntity.GID != null)
                    {
                        iReturn = _OpZenmerioTruckDA.DeleteOpZenmerioTruckByGid(_OpZenmerioTruckEntity.GID);
                    }
                    else
                    {
                        iReturn = -3;
                    }
                }
                rtn = iReturn.ToString();
            }
            if (tempHandle == "recover")
            {//恢复
                if (!tempGid.Trim().Equals(""))
                {
                    OpZenmerioTruckEntity _OpZenmerioTruckEntity = new OpZenmerioTruckEntity();
                    _OpZenmerioTruckEntity = _OpZenmerioTruckDA.GetOpZenmerioTruckByID(tempGid);
                    if (_OpZenmerioTruckEntity != null)
                    {
                        StringBuilder strTemp = new StringBuilder();
                        strTemp.Append(_OpZenmerioTruckEntity.GID + ",");
                        strTemp.Append(_OpZenmerioTruckEntity.TRUCKER + ",");
                        strTemp.Append(_OpZenmerioTruckEntity.TRUCKNO + ",");
                        strTemp.Append(_OpZenmerioTruckEntity.TRUCKDATE + ",");
                      
                        rtn = strTemp.ToString();
                    }
                    else
                    {
                        rtn = "-3";
                    }
                }
                else
                {
                    rtn = "-3";
                }
            }
            return rtn;
        }

        /// <summary>
        /// Picks one of four answers: XML rows when a record exists for BSNO and read is not
        /// "exist", and "1" when a record exists and read is "exist". When no record exists and
        /// read is "add", it returns one blank row with a new GUID id and today's date. Everything
        /// else gets "-3". Both checks read the field strReadXmlType, which holds the same value as
        /// readXmlType.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            OpZenmerioTruckEntity _OpZenmerioTruckEntity = new OpZenmerioTruckEntity();
            OpZenmerioTruckDA _OpZenmerioTruckDA = new OpZenmerioTruckDA();

            OpZenmerioTruckEntity _OpZenmerioTruckRecord = new OpZenmerioTruckEntity();
            _OpZenmerioTruckRecord = _OpZenmerioTruckDA.GetOpZenmerioTruckByLINKIDAndType(strBSNO);

            if (_OpZenmerioTruckRecord != null && !strReadXmlType.Equals("exist"))
            {
                DataTable tempDataTableLeft = new DataTable();
                // Single quotes in BSNO are doubled to keep it one SQL string literal. Rows are
                // ordered by GID so the grid order is stable.
                string strSql = " SELECT GID,TRUCKER,TRUCKNO,TRUCKDATE FROM op_zenmerio_truck WHERE BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' ORDER BY GID";
                tempDataTableLeft = getStatusNameTable(_OpZenmerioTruckDA.GetExcuteSql(strSql).Tables[0]);

                StringBuilder strMenuRes = new StringBuilder();
                strMenuRes.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strMenuRes.Append("<rows>");

                int rowsCount = tempDataTableLeft.Rows.Count;

                for (int j = 0; j < rowsCount; j++)
                {
                    int cellsCount = tempDataTableLeft.Columns.Count;
                    strMenuRes.Append("<row id=\"" + tempDataTableLeft.Rows[j]["GID"].ToString() + "\">");
                    // Column 0 (GID) becomes the row id rather than a cell, so the cells start at
                    // index 1.
                    for (int i = 1; i < cellsCount; i++)
                    {
                        switch (i)
                        {
                            case 1:
                                // TRUCKER is rendered as a selectable list cell. GetCodeCtn
                                // queries the client list again for every row.
                                strMenuRes.Append(GetCodeCtn(tempDataTableLeft.Rows[j][i].ToString()));
                                break;
                            case 2:
                                strMenuRes.Append("<cell>" + tempDataTableLeft.Rows[j][i].ToString() + "</cell>");
                                break;
                            case 3:
                                string strDate = tempDataTableLeft.Rows[j][i].ToString();
                                if (strDate.Trim() != "")
                                {
                                    // Keeps only the text before the first space and turns dashes
                                    // into slashes. For example, "yyyy-MM-dd HH:mm:ss" becomes
                                    // "yyyy/MM/dd".
                                    int j3 = strDate.IndexOf(" ");
                                    strDate = strDate.Substring(0, j3);
                                    strDate = strDate.Replace("-", "/");
                                }
                                strMenuRes.Append("<cell>" + strDate + "</cell>");
                                break;
                        }
                    }
                    strMenuRes.Append("</row>");
                }
                strMenuRes.Append("</rows>");
                return strMenuRes.ToString();
            }
            else if (_OpZenmerioTruckRecord != null && strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (_OpZenmerioTruckRecord == null && strReadXmlType.Equals("add"))
            {
                StringBuilder strMenuRes = new StringBuilder();
                strMenuRes.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strMenuRes.Append("<rows>");
                strMenuRes.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                strMenuRes.Append(GetCodeCtn(""));
                strMenuRes.Append("<cell></cell>");
                // Today's date comes from the database server's getdate(), not from the web server
                // clock, and is trimmed the same way as stored dates.
                string strDate = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                if (strDate.Trim() != "")
                {
                    int j3 = strDate.IndexOf(" ");
                    strDate = strDate.Substring(0, j3);
                    strDate = strDate.Replace("-", "/");
                }
                strMenuRes.Append("<cell>" + strDate + "</cell>");
                strMenuRes.Append("</row>");
                strMenuRes.Append("</rows>");
                return strMenuRes.ToString();
            }
            else
            {
                return "-3";
            }
        }

        /// <summary>
        /// Copies the rows into a new table with the same column names and types, matching values
        /// by position. Columns are created only when the first row is handled, so an empty input
        /// gives a table with no columns and no rows.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tempDT = tempTable;
            DataTable newDT = new DataTable();
            int flag = 0;
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                if (flag == 0)
                {
                    for (int j = 0; j < tempDT.Columns.Count; j++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = tempDT.Columns[j].ColumnName;
                        dc.DataType = tempDT.Columns[j].DataType;
                        newDT.Columns.Add(dc);
                    }
                    flag = 1;
                }
                DataRow newDR = newDT.NewRow();
                for (int l = 0; l < tempDT.Columns.Count; l++)
                {
                    newDR[tempDT.Columns[l].ColumnName] = tempDT.Rows[i][l];
                }
                newDT.Rows.Add(newDR);
            }
            return newDT;

        }

        /// <summary>
        /// Returns a cell with xmlcontent="1" holding the current value, followed by one option for
        /// each client row whose CODENAME and SHORTNAME are both non-blank. For example, CODENAME
        /// "T01" with SHORTNAME "Fast" gives an option with value T01 and label "T01 | Fast". Rows
        /// missing either field are skipped.
        /// </summary>
        public string GetCodeCtn(string strCodeCtn)
        {
            StringBuilder strTemp = new StringBuilder();

            DataSet ds = T_ALL_DA.GetWebCrmClient("ISTRUCK", strCompanyID);

            strTemp.Append("<cell xmlcontent=\"1\">" + strCodeCtn);

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {

                if (!ds.Tables[0].Rows[i]["CODENAME"].ToString().Trim().Equals("") && !ds.Tables[0].Rows[i]["SHORTNAME"].ToString().Trim().Equals(""))
                {
                    string des = ds.Tables[0].Rows[i]["CODENAME"].ToString().Trim() + " | " + ds.Tables[0].Rows[i]["SHORTNAME"].ToString().Trim();

                    strTemp.AppendFormat("<option value=\"{0}\">{1}</option>", ds.Tables[0].Rows[i]["CODENAME"].ToString().Trim(), des);
                }
            }

            strTemp.Append("</cell>");

            return strTemp.ToString();
        }
    }
}

/*
 * Serves the issue-log grid of one booking as a small HTTP endpoint. Page_Load checks the session
 * user, reads the query string, turns the user's visibility level into an extra SQL filter held in
 * strRange, and then dispatches on the read parameter. delete and recover go through DoExcute,
 * which checks the record against strRange with IsInRange; addrq and addname return the server
 * time or the user's display name; every other value goes to GetCells, which writes grid XML whose
 * status cells come from GetCodeBsstatus. strRange must be built before any of these run, because
 * every record query appends it.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;

namespace CalbeRo.Shipping
{
    public class SeaExportInfoBlissueSurGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Value of the read parameter. Empty means the request names no action, and the page
        /// answers -2.
        /// </summary>
        private string strReadXmlType = "";
        /// <summary>
        /// Written to the response when a delete or recover request has no gid.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;
        /// <summary>
        /// Booking number from the BSNO parameter; GetCells lists and creates log rows for it.
        /// Stays null when the parameter is absent.
        /// </summary>
        private string strBSNO;
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        /// <summary>
        /// WHERE-clause fragment for the user's visibility scope. Page_Load sets it, and IsInRange
        /// and GetCells append it to their op_blissue queries.
        /// </summary>
        private string strRange = string.Empty;
        private CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        private string strOpBlissueGid;
        private string strHandle;
        /// <summary>
        /// Trimmed GID of the logged-in user, used for the range lookup and the display-name
        /// queries.
        /// </summary>
        public string strUserID;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without USERID in the session the request is handed to the error page and returns,
            // so nothing below runs.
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

            // int.Parse throws on a non-numeric showcount, so a bad value fails the whole request.
            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }

            //流程范围
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            // GetVISIBLERANGE returns a level code for the order-management module. 0 adds no
            // filter. 1, 2 and 3 restrict BSNO to the list returned for the user's company,
            // department or own orders; for example, level 2 with a returned list L gives " and
            // BSNO in(L)". Level 4 and any unknown value add " and 1<0", which matches no row, so
            // such users see and change nothing.
            if (strRange.Trim().Equals("0"))//公共范围
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))//公司范围
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))//部门范围
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))//自己范围
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))//没有经过处理
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            // Dispatch on read. delete and recover act on one record; addrq and addname return
            // single values used when a row is added; every other value, add and exist included,
            // is answered by GetCells.
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strOpBlissueGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];

                    // Both gid and read are required. With gid missing, the response is iResult.
                    if (strOpBlissueGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strOpBlissueGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else if (strReadXmlType.Equals("addrq"))//添加获取时间
                {
                    // Takes the time from the database server, not the web server, and formats it
                    // as yyyy-MM-dd HH:mm:ss.
                    string strResult = DateTime.Parse(T_ALL_DA.GetStrSQL("sdate", "select getdate() as sdate")).ToString("yyyy-MM-dd HH:mm:ss");
                    Response.Write(strResult);
                }
                else if (strReadXmlType.Equals("addname"))//添加获取处理人
                {
                    // Looks up SHOWNAME in [user] for the session user's GID and writes it as
                    // plain text.
                    string strResult = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + strUserID.Trim() + "'");
                    Response.Write(strResult);
                }
                else
                {
                    string strPar = "";
                    strPar = GetCells(iShowCount, strReadXmlType);

                    Response.ContentType = "text/xml";
                    // Every & in the finished XML becomes &amp;, and the replacement runs after
                    // the whole document is built.
                    strPar = strPar.Replace("&", "&amp;");
                    Response.Write(strPar);
                }
            }
            else
            {
                // No read parameter: the response is -2.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// Runs delete or recover for one op_blissue record identified by gid and returns the text
        /// the client receives. For delete this is the affected row count, 0 when gid is blank, or
        /// -3 when the record is outside strRange. For recover it is the record's fields joined by
        /// commas, or -3. Any other handle returns an empty string.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strResult = "";
            CalbeRo.EntityDA.OpBlissueDA OpBlissueDA = new CalbeRo.EntityDA.OpBlissueDA();
            if (tempHandle == "delete")
            {
                int iRows = 0;
                if (!tempGid.Trim().Equals(""))
                {

                    CalbeRo.Models.OpBlissueEntity OpBlissueEntity = new CalbeRo.Models.OpBlissueEntity();
                    // GetOpBlissueID maps the gid to an entity whose ID is the key used for both
                    // the range check and the delete.
                    OpBlissueEntity = OpBlissueDA.GetOpBlissueID(tempGid);

                    // The delete runs only when IsInRange finds the record under the current
                    // strRange. Under level 4 or an unknown level the filter matches nothing, so
                    // the answer is -3.
                    if (OpBlissueEntity.ID != null && IsInRange(OpBlissueEntity.ID.ToString()))
                    {
                        iRows = OpBlissueDA.DeleteById(OpBlissueEntity.ID);
                    }
                    else
                    {
                        iRows = -3;
                    }
                }
                strResult = iRows.ToString();
            }

            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.OpBlissueEntity OpBlissueEntity = new CalbeRo.Models.OpBlissueEntity();
                    OpBlissueEntity = OpBlissueDA.GetOpBlissueID(tempGid);
                    // Recovery returns data only for a record found within range; anything else
                    // gives -3.
                    if (OpBlissueEntity != null && IsInRange(Convert.ToString(OpBlissueEntity.ID)))
                    {
                        // Fields follow the grid's column order: ID, BLSTATUS, OPTIME, OPNAME,
                        // DElFLAG, ISADD, REMARK, joined by commas.
                        System.Text.StringBuilder strResultStr = new System.Text.StringBuilder();
                        strResultStr.Append(OpBlissueEntity.ID + ",");
                        strResultStr.Append(OpBlissueEntity.BLSTATUS + ",");
                        strResultStr.Append(OpBlissueEntity.OPTIME + ",");
                        strResultStr.Append(OpBlissueEntity.OPNAME + ",");
                        strResultStr.Append(OpBlissueEntity.DElFLAG + ",");
                        strResultStr.Append(OpBlissueEntity.ISADD + ",");
                        strResultStr.Append(OpBlissueEntity.REMARK);
                        strResult = strResultStr.ToString();
                    }
                    else
                    {
                        strResult = "-3";
                    }
                }
                else
                {
                    strResult = "-3";
                }
            }
            return strResult;
        }

        /// <summary>
        /// Counts op_blissue rows with this ID that also satisfy strRange and returns true when
        /// there is at least one. The ID is passed as a parameter and the range as text, so
        /// Page_Load must have set strRange first. Example: with strRange " and 1&lt;0" the count
        /// is always 0 and the result false.
        /// </summary>
        private bool IsInRange(string strId)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "select count(*) from op_blissue where ID=@ID" + strRange, new SqlParameter("@ID", strId))) > 0;
        }

        /// <summary>
        /// Builds the answer for a grid read on strBSNO. If records exist and read is not exist,
        /// the answer is the record list as XML rows. If records exist and read is exist, it is 1.
        /// If no record exists and read is add, it is a one-row template. Every other case returns
        /// -3. The branch tests the field strReadXmlType, which Page_Load passes in as readXmlType,
        /// so both hold the same value.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            CalbeRo.Models.OpBlissueEntity OpBlissueEntity = new CalbeRo.Models.OpBlissueEntity();
            CalbeRo.EntityDA.OpBlissueDA OpBlissueDA = new CalbeRo.EntityDA.OpBlissueDA();
            System.Collections.Generic.IList<CalbeRo.Models.OpBlissueEntity> OpBlissueEntities = new System.Collections.Generic.List<CalbeRo.Models.OpBlissueEntity>();
            CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

            // The entity count picks the branch, but the XML comes from the separate SQL query
            // below, which also applies strRange. Records outside the range are therefore left out
            // even when the count is non-zero.
            OpBlissueEntities = OpBlissueDA.GetOpBlissueByBSNO(strBSNO);

            if (OpBlissueEntities.Count > 0 && !strReadXmlType.Equals("exist"))
            {
                System.Data.DataTable dtTemp = new System.Data.DataTable();

                // DElFLAG and ISADD text 'True' and 'False' becomes 是 and 否, and any other value
                // becomes NULL because the CASE has no ELSE. Rows come newest first by OPTIME.
                // Single quotes in strBSNO are doubled before it is placed in the literal.
                string str_sql = @"SELECT id,BLSTATUS,OPTIME,OPNAME,DElFLAG=(case DElFLAG when 'True' then '是' when 'False' then '否' end),ISADD=(case ISADD when 'True' then '是' when 'False' then '否' end),REMARK FROM op_blissue where BSNO='" + strBSNO.Trim().Replace("'", "''")    + "' " + strRange +" ORDER BY OPTIME DESC";

                System.Data.DataSet dsTemp = T_ALL_DA.GetAllSQL(str_sql);
                int iCount = 0;
                if (dsTemp != null)
                {
                    if (dsTemp.Tables[0].Rows.Count > 0)
                    {
                        // iCount stays 0 when the query returns nothing, which yields an empty
                        // rows element.
                        dtTemp = getStatusNameTable(dsTemp.Tables[0]);
                        iCount = dtTemp.Rows.Count;
                    }
                }

                System.Text.StringBuilder strCells = new System.Text.StringBuilder();
                strCells.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strCells.Append("<rows>");

                // Each row's ID becomes the id attribute of the row element. Columns 1 to 6 become
                // cells, so the ID column is not repeated as a cell.
                for (int iRow = 0; iRow < iCount; iRow++)
                {
                    int iColumns = dtTemp.Columns.Count;
                    strCells.Append("<row id=\"" + dtTemp.Rows[iRow]["ID"].ToString() + "\">");
                    for (int iColumn = 1; iColumn < iColumns; iColumn++)
                    {
                        switch (iColumn) //BLSTATUS
                        {
                            case 1:     //BLSTATUS
                                // The status cell is an editable drop-down that holds the current
                                // value followed by the list of choices.
                                string strtemp = GetCodeBsstatus(dtTemp.Rows[iRow][iColumn].ToString().Trim());
                                if (strtemp != "")
                                {
                                    strCells.Append(strtemp);
                                }
                                else
                                {
                                    strCells.Append("<cell>" + dtTemp.Rows[iRow][iColumn].ToString() + "</cell>");
                                }

                                break;
                            case 2://OPTIME,
                                strCells.Append("<cell>" + dtTemp.Rows[iRow][iColumn].ToString() + "</cell>");
                                break;
                            case 3://OPNAME,
                                strCells.Append("<cell>" + dtTemp.Rows[iRow][iColumn].ToString() + "</cell>");
                                break;
                            case 4://DElFLAG
                                strCells.Append("<cell>" + dtTemp.Rows[iRow][iColumn].ToString() + "</cell>");
                                break;
                            case 5://ISADD
                                strCells.Append("<cell>" + dtTemp.Rows[iRow][iColumn].ToString() + "</cell>");
                                break;
                            case 6://REMARK
                                strCells.Append("<cell>" + dtTemp.Rows[iRow][iColumn].ToString() + "</cell>");
                                break;
                        }
                    }

                    strCells.Append("</row>");

                }
                strCells.Append("</rows>");

                return strCells.ToString();
            }
            else if (OpBlissueEntities.Count > 0 && strReadXmlType.Equals("exist"))
            {
                // exist only tells the client that records are present.
                return "1";
            }
            else if (OpBlissueEntities.Count == 0 && strReadXmlType.Equals("add"))
            {
                System.Text.StringBuilder strCells = new System.Text.StringBuilder();
                strCells.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strCells.Append("<rows>");
                // The template row has no database record yet, so it gets a fresh GUID as its id.
                // Its cells follow the grid order: status choices with an empty current value,
                // server time, the user's display name, 否 for the delete flag, 是 for the
                // supplement flag, and an empty remark.
                strCells.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                string strT1 = GetCodeBsstatus("");
                if (strT1.Trim() == "")
                {
                    strCells.Append("<cell></cell>");
                }
                else
                {
                    strCells.Append(strT1);
                }
                string strrq = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                strrq = DateTime.Parse(strrq).ToString("yyyy-MM-dd HH:mm:ss");
                strCells.Append("<cell>" + strrq + "</cell>");
                string strShowName = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + strUserID.Trim() + "'");
                strCells.Append("<cell>" + strShowName + "</cell>");//审核人
                strCells.Append("<cell>否</cell>");//取消标志
                strCells.Append("<cell>是</cell>");//补
                strCells.Append("<cell></cell>");//备注
                strCells.Append("</row>");
                strCells.Append("</rows>");

                return strCells.ToString();
            }
            else
            {
                // Reached when there are no records and read is not add, including exist with no
                // records.
                return "-3";
            }
        }

        /// <summary>
        /// Returns one XML cell for the BLSTATUS column: xmlcontent and editable attributes, the
        /// given current value as text, then one option for each distinct BLSTATUS in op_blissue
        /// except the eight excluded ones, sorted. The query runs on every call, so it runs once
        /// per grid row. Example: current value X with stored statuses A and B gives a cell with
        /// text X and options A and B.
        /// </summary>
        public string GetCodeBsstatus(string strClientValue)
        {
            System.Text.StringBuilder strMess = new System.Text.StringBuilder();
            strMess.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);


            string strSql = @"SELECT BLSTATUS FROM op_blissue where 
            BLSTATUS<>'批准电放' and BLSTATUS<>'申请电放' and BLSTATUS<>'申请提单'
            and BLSTATUS<>'提单电放' and BLSTATUS<>'提单签收' and BLSTATUS<>'提单签出'
            and BLSTATUS<>'放单申请' and BLSTATUS<>'批准放单'
             group by BLSTATUS
             ORDER BY BLSTATUS";
            System.Data.DataSet ds = T_ALL_DA.GetAllSQL(strSql);

            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Blank statuses are skipped so no empty option appears in the list.
                    if (!ds.Tables[0].Rows[i]["BLSTATUS"].ToString().Trim().Equals(""))
                    {
                        strMess.Append("<option value=\"" + ds.Tables[0].Rows[i]["BLSTATUS"].ToString() + "\">" + ds.Tables[0].Rows[i]["BLSTATUS"].ToString() + "</option>");
                    }
                }

            }
            strMess.Append("</cell>");
            return strMess.ToString();

        }
        /// <summary>
        /// Returns a new table with the same column names and types and a copy of every row. The
        /// columns are created when the first row is copied, so an input with no rows gives a table
        /// with no columns; GetCells calls this only when rows exist.
        /// </summary>
        private System.Data.DataTable getStatusNameTable(System.Data.DataTable tempTable)
        {
            System.Data.DataTable dt = tempTable;
            System.Data.DataTable dtReturn = new System.Data.DataTable();
            int intRow = 0;
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                if (intRow == 0)//插入列头
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        System.Data.DataColumn dcTemp = new System.Data.DataColumn();
                        dcTemp.ColumnName = dt.Columns[j].ColumnName;
                        dcTemp.DataType = dt.Columns[j].DataType;
                        dtReturn.Columns.Add(dcTemp);
                    }
                    intRow = 1;
                }

                System.Data.DataRow drTemp = dtReturn.NewRow();

                for (int l = 0; l < dt.Columns.Count; l++)
                {
                    drTemp[dt.Columns[l].ColumnName] = dt.Rows[k][l];
                }
                dtReturn.Rows.Add(drTemp);

            }

            return dtReturn;
        }
    }
}

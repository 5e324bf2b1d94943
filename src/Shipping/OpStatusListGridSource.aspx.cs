/*
 * Answers AJAX calls for an editable grid of operation-status rows that belong to one BSNO, and
 * picks its reply from the "read" query value. Page_Load sends requests with no session user to an
 * error page. It then takes one of four paths: it deletes or fetches one row through DoExcute, it
 * returns today's date or the user's display name, or it builds grid XML through GetCells.
 * GetCells loads the rows for the BSNO and copies them with getStatusNameTable. It renders each
 * status cell through GetCodeBsstatus as an editable option list of the status values already used
 * on similar BSNOs. Every reply is a bare string, and negative numbers such as -99, -3 and -2 mark
 * bad parameters or missing data.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public class OpStatusListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// 用来定义错误信息的
        /// </summary>
        private const int iResult = -99;

        /// <summary>
        /// Runs single-value and whole-query SQL for the date and user-name branches, for the blank
        /// new row in GetCells and for GetCodeBsstatus.
        /// </summary>
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        private int iShowCount;
        private string strReadXmlType = "";


        /// <summary>
        /// Appended verbatim after the BSNO condition in the grid query; it stays empty here, so
        /// the query filters on BSNO alone.
        /// </summary>
        private string strRange = string.Empty;
        private CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        /// <summary>
        /// Read by GetCells and by GetCodeBsstatus, which calls Trim on it, so grid requests must
        /// carry BSNO.
        /// </summary>
        private string strBSNO;
        private string strOpStatusListGid;
        private string strHandle;

        /// <summary>
        /// Filled from the session in Page_Load; only strUserID is read again, for the display-name
        /// lookups.
        /// </summary>
        public string strUserID;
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
                // Without a logged-in user nothing else runs; the reply comes from the error page.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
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
                // Parsed with int.Parse, so a non-numeric showcount throws; GetCells receives the
                // value but builds its output without it.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }

            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strOpStatusListGid = Request.QueryString["gid"];
                    // Taken from the raw query value rather than the trimmed one, and DoExcute
                    // compares it exactly, so a padded value like " delete" passes the check above
                    // but then returns an empty string.
                    strHandle = Request.QueryString["read"];
                    if (strOpStatusListGid == null || strHandle == null)
                    {
                        //参数错乱
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strOpStatusListGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else if (strReadXmlType.Equals("addrq"))
                {
                    // The server clock is read through SQL so the date matches the database; the
                    // text must contain a space, because everything from the first space on is cut
                    // off and dashes become slashes.
                    string strrq = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                    if (strrq.Trim() != "")
                    {
                        int indexnum = strrq.IndexOf(" ");
                        strrq = strrq.Substring(0, indexnum);
                        strrq = strrq.Replace("-", "/");
                    }
                    Response.Write(strrq);
                }
                else if (strReadXmlType.Equals("addname"))
                {
                    // Single quotes in the user id are doubled so the id stays inside the SQL
                    // literal.
                    string strname = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + strUserID.Trim().Replace("'", "''") + "'");
                    Response.Write(strname);
                }
                else
                {
                    string strResult = "";
                    // GetCells returns grid XML, "1" for an "exist" check or "-3"; all three are
                    // sent as text/xml.
                    strResult = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    // Escapes only ampersands that do not already start one of these five
                    // entities, so "A&B" becomes "A&amp;B" while "&lt;" is left as it is.
                    strResult = System.Text.RegularExpressions.Regex.Replace(strResult, "&(?!(amp|lt|gt|quot|#39);)", "&amp;");
                    Response.Write(strResult);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // "-2" means no read type was given.
                Response.Write("-2");
            }
        }

        /// <summary>
        /// 执行具体操作
        /// </summary>
        /// <param name="tempGid"></param>
        /// <param name="tempHandle"></param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string iResult = "";

            OpStatusListDA _OpStatusListDA = new OpStatusListDA();

            if (tempHandle == "delete")
            {
                int rowid = 0;

                if (!tempGid.Trim().Equals(""))
                {

                    OpStatusListEntity _OpStatusListEntity = new OpStatusListEntity();

                    // The delete path checks ST_ID, while the recover path below checks the entity
                    // reference.
                    _OpStatusListEntity = _OpStatusListDA.GetOpStatusListByID(tempGid);

                    if (_OpStatusListEntity.ST_ID != null)
                    {
                        // The row is deleted by its ST_ID, not by the gid text the client sent.
                        rowid = _OpStatusListDA.DeleteOpStatusListByGid(_OpStatusListEntity.ST_ID);
                    }
                    else
                    {
                        rowid = -3;
                    }
                }

                // A blank gid skips the lookup and leaves rowid at 0, so the client gets "0".
                iResult = rowid.ToString();
            }

            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    OpStatusListEntity _OpStatusListEntity = new OpStatusListEntity();

                    _OpStatusListEntity = _OpStatusListDA.GetOpStatusListByID(tempGid);

                    if (_OpStatusListEntity != null)
                    {
                        StringBuilder builder = new StringBuilder();

                        // Six fields in a fixed order: ST_ID, BSNO, STATUS, COMPTIME, COMPOP,
                        // REMARK. REMARK comes last, so any commas inside it end up at the tail of
                        // the string.
                        builder.Append(_OpStatusListEntity.ST_ID + ",");
                        builder.Append(_OpStatusListEntity.BSNO + ",");
                        builder.Append(_OpStatusListEntity.STATUS + ",");
                        builder.Append(_OpStatusListEntity.COMPTIME + ",");
                        builder.Append(_OpStatusListEntity.COMPOP + ",");
                        builder.Append(_OpStatusListEntity.REMARK);

                        iResult = builder.ToString();
                    }
                    else
                    {
                        iResult = "-3";
                    }
                }
                else
                {
                    iResult = "-3";
                }
            }

            return iResult;
        }

        /// <summary>
        /// 取得表格
        /// </summary>
        /// <param name="iShowCount"></param>
        /// <param name="readXmlType"></param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            OpStatusListEntity _OpStatusListEntity = new OpStatusListEntity();

            OpStatusListDA _OpStatusListDA = new OpStatusListDA();

            OpStatusListEntity _OpStatusListEntitys = new OpStatusListEntity();

            #region

            _OpStatusListEntitys = _OpStatusListDA.GetOpStatusListByBSNOAndType(strBSNO);
            if (_OpStatusListEntitys != null && !strReadXmlType.Equals("exist"))
            {
                DataTable cusTable = new DataTable();
                string strSql = "";

                // The column order ST_ID, STATUS, COMPTIME, COMPOP, REMARK is what the switch
                // below relies on: index 0 becomes the row id and indexes 1 to 4 become the cells.
                strSql = " SELECT ST_ID,STATUS,COMPTIME,COMPOP,REMARK FROM op_status WHERE BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' " + strRange + " ORDER BY BSNO,INPUTTIME";

                cusTable = getStatusNameTable(_OpStatusListDA.GetExcuteSql(strSql).Tables[0]);

                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                builder.Append("<rows>");

                int j = cusTable.Rows.Count;

                for (int i = 0; i < j; i++)
                {
                    int intColumns = cusTable.Columns.Count;
                    builder.Append("<row id=\"" + cusTable.Rows[i]["ST_ID"].ToString() + "\">");
                    // Starts at 1 because ST_ID has already been used as the row id attribute.
                    for (int k = 1; k < intColumns; k++)
                    {
                        switch (k)
                        {
                            case 1:
                                // The status becomes an editable cell holding the current value
                                // plus the options; a plain cell is used only when no option list
                                // could be built.
                                string bsstatusStr = GetCodeBsstatus(cusTable.Rows[i][k].ToString().Trim());
                                if (bsstatusStr != "")
                                {
                                    builder.Append(bsstatusStr);
                                }
                                else 
                                {
                                    builder.Append("<cell>" + cusTable.Rows[i][k].ToString() + "</cell>");
                                }
                                break;
                            case 2:
                                // Keeps only the date part of COMPTIME, cutting at the first space
                                // and turning dashes into slashes, the same way as the addrq
                                // reply.
                                string tempString2 = cusTable.Rows[i][k].ToString();
                                if (tempString2.Trim() != "")
                                {
                                    int tempLength = tempString2.IndexOf(" ");
                                    tempString2 = tempString2.Substring(0, tempLength);
                                    tempString2 = tempString2.Replace("-", "/");
                                }
                                builder.Append("<cell>" + HttpUtility.HtmlEncode(tempString2) + "</cell>");
                                break;
                            case 3:
                                builder.Append("<cell>" + HttpUtility.HtmlEncode(cusTable.Rows[i][k].ToString()) + "</cell>");
                                break;
                            case 4:
                                builder.Append("<cell>" + HttpUtility.HtmlEncode(cusTable.Rows[i][k].ToString()) + "</cell>");
                                break;

                        }

                    }
                    builder.Append("</row>");
                }
                builder.Append("</rows>");
                return builder.ToString();
            }
            else if (_OpStatusListEntitys != null && strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (_OpStatusListEntitys == null && strReadXmlType.Equals("add"))
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                builder.Append("<rows>");

                // No stored row exists yet, so a fresh GUID serves as the client-side row id.
                builder.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                string bsstatusStr = GetCodeBsstatus("");
                if (bsstatusStr.Trim() == "")
                {
                    builder.Append("<cell></cell>");
                }
                else
                {
                    builder.Append(bsstatusStr);
                }
                // Fills the same four cells as an existing row: status options, today's date, the
                // user's display name and an empty remark.
                string strrq = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                if (strrq.Trim() != "")
                {
                    int indexnum = strrq.IndexOf(" ");
                    strrq = strrq.Substring(0, indexnum);
                    strrq = strrq.Replace("-", "/");
                }
                builder.Append("<cell>" + strrq + "</cell>");

                string strname = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + strUserID.Trim().Replace("'", "''") + "'");
                builder.Append("<cell>" + strname + "</cell>");

                builder.Append("<cell></cell>");
                builder.Append("</row>");

                builder.Append("</rows>");

                return builder.ToString();
            }
            else
            {
                return "-3";
            }
            #endregion
        }



        /// <summary>
        /// Picks a business-type marker from the BSNO and lists every distinct status used on BSNOs
        /// that contain it. "topseailcl" is tested inside the "topseai" branch because it contains
        /// that text, so a BSNO holding "topseailcl" gets the longer marker. With no marker, the
        /// LIKE pattern is just "%%" and matches every non-null BSNO.
        /// </summary>
        public string GetCodeBsstatus(string strClientValue)
        {
            string bstype = "";
            if (strBSNO.Trim().IndexOf("topseae") > -1)
            {
                bstype = "topseae";
            }
            else if (strBSNO.Trim().IndexOf("topseai") > -1)
            {
                bstype = "topseai";
                if (strBSNO.Trim().IndexOf("topseailcl") > -1)
                {
                    bstype = "topseailcl";
                }
            }
            else if (strBSNO.Trim().IndexOf("topother") > -1)
            {
                bstype = "topother";
            }
            string sql = " SELECT STATUS as BSTYPE FROM op_status WHERE BSNO like '%" + bstype + "%' group by STATUS";

            System.Data.DataSet cmdoption = T_ALL_DA.GetAllSQL(sql);
            if (cmdoption != null)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                // The cell's text is the current value, followed by one option element per
                // non-blank status.
                builder.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
                for (int i = 0; i < cmdoption.Tables[0].Rows.Count; i++)
                {
                    if (!cmdoption.Tables[0].Rows[i]["BSTYPE"].ToString().Trim().Equals(""))
                    {
                        builder.Append("<option value=\"" + cmdoption.Tables[0].Rows[i]["BSTYPE"].ToString() + "\">" + cmdoption.Tables[0].Rows[i]["BSTYPE"].ToString() + "</option>");
                    }
                }
                builder.Append("</cell>");

                return builder.ToString();
            }
            else
            {
                // An empty string tells callers to fall back to a plain cell.
                return "";
            }

        }

        /// <summary>
        /// Copies every row into a new table with the same column names and types; the columns are
        /// created on the first row, so an empty input yields a table with no columns at all.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable Table = tempTable;
            DataTable newTable = new DataTable();
            int iResultTable = 0;
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                if (iResultTable == 0)
                {
                    for (int j = 0; j < Table.Columns.Count; j++)
                    {
                        DataColumn dr = new DataColumn();

                        dr.ColumnName = Table.Columns[j].ColumnName;
                        dr.DataType = Table.Columns[j].DataType;
                        newTable.Columns.Add(dr);
                    }
                    iResultTable = 1;
                }

                DataRow drrow = newTable.NewRow();
                for (int j = 0; j < Table.Columns.Count; j++)
                {
                    drrow[Table.Columns[j].ColumnName] = Table.Rows[i][j];
                }
                newTable.Rows.Add(drrow);

            }
            return newTable;
        }

    }
}

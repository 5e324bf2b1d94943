/*
 * Serves a department grid as XML and handles delete and recover requests for departments, all
 * driven by query-string parameters. Page_Load reads "read", "showcount" and "LINKID" into fields,
 * then sends "delete" and "recover" to DoExcute and every other non-empty value to GetCells.
 * GetCells reads the shared strLINKID and strReadXmlType fields rather than only its arguments, so
 * Page_Load must fill them first. Results go to the response as XML or as bare status codes such
 * as "-99", "-2", "-3" and "1".
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.Shipping
{
    public partial class CompanysSysDeptGridSource : System.Web.UI.Page
    {

        /// <summary>
        /// Status written when a delete or recover request lacks "gid".
        /// </summary>
        const int iResult = -99;

        private int iShowCount;
        private string strReadXmlType = "";
        private string strLINKID;

        private string strSysDeptGid;
        private string strHandle;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["LINKID"] != null)
            {
                strLINKID = Request.QueryString["LINKID"].ToString();
            }

            string strReturnCells = "";

            // An empty or absent "read" falls through to the "-2" reply, with an XML content type
            // but no XML body.
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strSysDeptGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strSysDeptGid == null || strHandle == null)
                    {
                        // Only a missing "gid" reaches this branch, because strHandle equals the
                        // non-null "read" value.
                        Response.Write(iResult);
                    }
                    else
                    {
                        // The reply is written without setting the content type to XML, since
                        // DoExcute returns either a number or comma-joined text.
                        string strReturnResult = DoExcute(strSysDeptGid, strHandle);
                        Response.Write(strReturnResult);
                    }
                }
                else
                {
                    // Any "read" value other than delete or recover, including "exist" and "add",
                    // is answered by GetCells.
                    strReturnCells = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    Response.Write(strReturnCells);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }
        /// <summary>
        /// 执行删除或者恢复操作
        /// </summary>
        /// <param name="tempGid">GID</param>
        /// <param name="tempHandle">操作类别</param>
        /// <returns>执行结果</returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // The result stays empty only if tempHandle is neither "delete" nor "recover", which
            // Page_Load never passes.
            string strReturn = "";
            SysDeptDA SysDeptDA = new SysDeptDA();
            int iExeResult;
            SysDeptEntity SysDeptentity;
            if (tempHandle == "delete")
            {
                iExeResult = 0;
                // A blank or whitespace-only gid skips the lookup and returns "0".
                if (!tempGid.Trim().Equals(""))
                {
                    SysDeptentity = new SysDeptEntity();
                    SysDeptentity = SysDeptDA.GetSysDeptByID(tempGid);
            if (SysDeptentity.GID != null)
                    {
                        // The numeric result of DeleteSysDeptByGid is returned to the caller
                        // unchanged, as text.
                        iExeResult = SysDeptDA.DeleteSysDeptByGid(SysDeptentity.GID);

                    }
                    else
                    {
                        iExeResult = -3;
                    }
                }
                strReturn = iExeResult.ToString();
            }
            if (tempHandle == "recover")
            {

                if (!tempGid.Trim().Equals(""))
                {
                    SysDeptentity = new SysDeptEntity();
                    SysDeptentity = SysDeptDA.GetSysDeptByID(tempGid);
                    // Any fields that are null are appended as empty text, so the reply always has
                    // seven comma-separated parts.
                    if (SysDeptentity != null)
                    {
                        StringBuilder Sb = new StringBuilder();
                        // For example, GID "g1", DEPTNO "01", DEPTNAME "Ops" and empty other
                        // fields give "g1,01,Ops,,,,".
                        Sb.Append(SysDeptentity.GID + ",");
                        Sb.Append(SysDeptentity.DEPTNO + ",");
                        Sb.Append(SysDeptentity.DEPTNAME + ",");
                        Sb.Append(SysDeptentity.MANAGE1 + ",");
                        Sb.Append(SysDeptentity.MANAGE2 + ",");
                        Sb.Append(SysDeptentity.FINANCESOFTCODE + ",");
                        Sb.Append(SysDeptentity.REMARK);
                        strReturn = Sb.ToString();
                    }
                    else
                    {
                        strReturn = "-3";
                    }
                }
                else
                {
                    strReturn = "-3";
                }
            }
            return strReturn;
        }
        /// <summary>
        /// 部门管理
        /// 部门XML数据
        /// </summary>
        /// <param name="iShowCount">显示条数</param>
        /// <param name="readXmlType">读取类别</param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            SysDeptEntity SysDeptEntity = new SysDeptEntity();
            SysDeptDA SysDeptDA = new SysDeptDA();
            SysDeptEntity entity = new SysDeptEntity();
            // The lookup by LINKID only decides which branch runs, and the grid rows come from the
            // SQL query below.
            entity = SysDeptDA.GetSysDeptByLINKIDAndType(strLINKID);
            // Branches use the field strReadXmlType, which Page_Load also passes in as
            // readXmlType.
            if (entity != null&&!strReadXmlType.Equals("exist"))
            {
                DataTable dtReturn = new DataTable();
                // Single quotes in LINKID are doubled, so "O'N" becomes 'O''N', and a null LINKID
                // becomes ''. Rows are sorted by DEPTNO.
                string strSql = " SELECT GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,FINANCESOFTCODE,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME  FROM sys_dept WHERE LINKID = '" + (strLINKID ?? "").Replace("'", "''") + "' ORDER BY DEPTNO ASC";
                dtReturn = getStatusNameTable(SysDeptDA.GetExcuteSql(strSql).Tables[0]);
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strBuilder.Append("<rows>");

                // If the query returns no rows, getStatusNameTable yields an empty table and the
                // reply is just the declaration with an empty rows element.
                int Counts = dtReturn.Rows.Count;
                for (int i = 0; i < Counts; i++)
                {
                    int Cols = dtReturn.Columns.Count;                    
                    // GID, at column 0, becomes the row id attribute instead of a cell.
                    // SecurityElement.Escape encodes XML special characters in all output values.
                    strBuilder.Append("<row id=\"" + SecurityElement.Escape(dtReturn.Rows[i]["GID"].ToString()) + "\">");
                        // The loop starts at column 1, but only columns 2–7 (DEPTNO, DEPTNAME,
                        // MANAGE1, MANAGE2, FINANCESOFTCODE, REMARK) produce cells. LINKID and the
                        // audit columns from 8 onward are skipped, giving six cells per row.
                        for (int j = 1; j < Cols; j++)
                        {
                            switch (j)
                            {
                                case 2:
                                    strBuilder.Append("<cell>" + SecurityElement.Escape(dtReturn.Rows[i][j].ToString()) + "</cell>");
                                    break;
                                case 3:
                                    strBuilder.Append("<cell>" + SecurityElement.Escape(dtReturn.Rows[i][j].ToString()) + "</cell>");
                                    break;
                                case 4:
                                    strBuilder.Append("<cell>" + SecurityElement.Escape(dtReturn.Rows[i][j].ToString()) + "</cell>");

                                    break;
                                case 5:
                                    strBuilder.Append("<cell>" + SecurityElement.Escape(dtReturn.Rows[i][j].ToString()) + "</cell>");
                                    break;
                                case 6:
                                    strBuilder.Append("<cell>" + SecurityElement.Escape(dtReturn.Rows[i][j].ToString()) + "</cell>");
                                    break;
                                case 7:
                                    strBuilder.Append("<cell>" + SecurityElement.Escape(dtReturn.Rows[i][j].ToString()) + "</cell>");
                                    break;
                            }
                        }

                    strBuilder.Append("</row>");
                }

                strBuilder.Append("</rows>");
                return strBuilder.ToString();
            }
            else if (entity != null && strReadXmlType.Equals("exist"))
            {
                // For "exist", "1" means a department with this LINKID was found.
                return "1";
            }
            else if (entity == null && strReadXmlType.Equals("add"))
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strBuilder.Append("<rows>");
                // A new random GUID serves as the row id for the blank row being added.
                strBuilder.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                // Six empty cells, matching the six data cells of the normal grid rows.
                strBuilder.Append("<cell></cell>");
                strBuilder.Append("<cell></cell>");
                strBuilder.Append("<cell></cell>");
                strBuilder.Append("<cell></cell>");
                strBuilder.Append("<cell></cell>");
                strBuilder.Append("<cell></cell>");
                strBuilder.Append("</row>");
                strBuilder.Append("</rows>");
                return strBuilder.ToString();
            }   
            else
            {
                // "-3" covers every case with no matching entity other than "add", and also a
                // non-null entity when neither branch above matched.
                return "-3";
            }
        }
        /// <summary>
        /// 复制查询结果表
        /// </summary>
        /// <param name="tempTable">查询结果表</param>
        /// <returns>返回table格式</returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable srcTable = tempTable;
            DataTable returnTable = new DataTable();

            // t marks whether the column schema has already been copied. Copying happens only when
            // the first row arrives, so an empty source gives a table with no columns.
            int t = 0;
            for (int i = 0; i < srcTable.Rows.Count; i++)
            {
                if (t == 0)
                {
                    for (int j = 0; j < srcTable.Columns.Count; j++)
                    {
                        DataColumn titleColumn = new DataColumn();
                        titleColumn.ColumnName = srcTable.Columns[j].ColumnName;
                        titleColumn.DataType = srcTable.Columns[j].DataType;
                        returnTable.Columns.Add(titleColumn);
                    }
                    t = 1;
                }
                DataRow row = returnTable.NewRow();
                for (int a = 0; a < srcTable.Columns.Count; a++)
                {
                    // Values are copied by position from the source and stored by column name, so
                    // column order and types match the source.
                    row[srcTable.Columns[a].ColumnName] = srcTable.Rows[i][a];
                }
                returnTable.Rows.Add(row);
            }
            return returnTable;
        }
    }
}

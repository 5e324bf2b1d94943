/*
 * Serves a grid's requests for the HS cargo lines of one sea export booking, chosen by the BSNO
 * query value. Page_Load requires a session user and turns the user's visibility level into a SQL
 * filter fragment kept in strRange. It then dispatches on the "read" parameter: delete and recover
 * go to DoExcute, and every other value goes to GetCells, which returns grid XML. IsInRange and
 * GetCells both append strRange, so reads, deletes and recovers are limited to records the user
 * may see. getStatusNameTable XML-escapes string values, and GetCARGOID and GetKINDPKGS build the
 * editable drop-down cells. Bare codes such as -99, -3, -2 and 1 report outcomes that are not grid
 * XML.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Security;
using System.Text.RegularExpressions;

using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data;

namespace CalbeRo.Shipping
{
    public class SeaExportInfoHSGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Value of the "read" query parameter; when it stays empty, Page_Load does no work and
        /// answers "-2".
        /// </summary>
        private string strReadXmlType = "";

        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Written back when delete or recover arrives without a gid.
        /// </summary>
        private const int iResult = -99;
        /// <summary>
        /// Parsed with int.Parse, so a non-numeric showcount throws before any response is written.
        /// </summary>
        private int iShowCount = 0;
        /// <summary>
        /// Booking number from the query string; it stays null when absent, and GetCells then
        /// queries with an empty BSNO.
        /// </summary>
        private string strBSNO;
        /// <summary>
        /// Starts as a visibility code, then Page_Load replaces it with a SQL fragment (empty, or
        /// beginning with " and ") that is appended to WHERE clauses.
        /// </summary>
        private string strRange = string.Empty;//权限
        private RangeDA RangeDA = new RangeDA();

        private string strOpSeaeHSGid;
        private string strHandle;

        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page, and the return
            // keeps the rest of the method from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }


            #region 解析参数

            //XML类型 add为页面打开时增加人工空白 refreash为删除后显示的
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws on a missing number or a non-numeric value, so showcount must
                // be an integer when it is present.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }
            //权限 1为公司
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            // Maps the visibility code to a filter: 0 removes it, 1 to 3 limit BSNO to the list
            // RangeDA returns for company, department or person, and 4 or any unknown code adds
            // "1<0", which no row satisfies.
            if (strRange.Trim().Equals("0"))
            {
                //全系统
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                //部分权限 根据部门查询
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {//人员
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {//委托人
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            #endregion

            // An empty read value falls through to the "-2" answer.
            if (strReadXmlType != "")
            {
                // Delete and recover answer in plain text; every other read value (add, exist and
                // so on) is handled as a grid load.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    //获取参数
                    strOpSeaeHSGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strOpSeaeHSGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        String json = DoExcute(strOpSeaeHSGid, strHandle);//执行操作
                        Response.Write(json);
                    }
                }
                else
                {
                    String json = "";
                    // GetCells can return XML or a bare code such as "1" or "-3"; the content type
                    // is text/xml in both cases.
                    json = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    // Escapes every ampersand that does not already begin one of the five
                    // predefined XML entities. For example "A&B" becomes "A&amp;B" while "&lt;" is
                    // left alone, so text escaped by getStatusNameTable is not escaped twice.
                    json = Regex.Replace(json, "&(?!(?:amp|lt|gt|quot|apos);)", "&amp;");
                    Response.Write(json);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// delete & recover OpSeaeHS
        /// </summary>
        /// <param name="tempGid">this OpSeaeHS GID</param>
        /// <param name="tempHandle">delete removes the record, recover returns its data</param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // Stays empty if tempHandle is neither delete nor recover.
            string strjson = "";//返回json
            OpSeaeHSDA OpSeaeHSDA = new OpSeaeHSDA();
            if (tempHandle == "delete")
            {
                int iReturn = 0;
                // An empty gid belongs to a grid row that was never saved; iReturn stays 0, so "0"
                // is returned without touching the database.
                if (!tempGid.Trim().Equals(""))//存在点击增行的问题 忽略
                {
                    OpSeaeHSEntity entity1 = new OpSeaeHSEntity();
                    entity1 = OpSeaeHSDA.GetOpSeaeHSByID(tempGid);
                    // Deletes only when the record exists and passes the visibility filter; the
                    // result is whatever DeleteOpSeaeHSByGid returns, and otherwise it is -3.
                    if (entity1 != null && entity1.GID != null && IsInRange(entity1.GID))
                    {
                        iReturn = OpSeaeHSDA.DeleteOpSeaeHSByGid(entity1.GID);
                    }
                    else
                    {
                        iReturn = -3;
                    }
                }
                strjson = iReturn.ToString();
            }
            if (tempHandle == "recover")//删除 动态保存数据 用于返回数据 恢复
            {
                OpSeaeHSEntity entity = new OpSeaeHSEntity();
                if (!tempGid.Trim().Equals(""))//存在点击增行的问题
                {
                    entity = OpSeaeHSDA.GetOpSeaeHSByID(tempGid);
                    // An unknown gid or one outside the user's range both yield "-3".
                    if (entity != null && IsInRange(tempGid))
                    {                        
                        // Builds one comma-separated line with GID first and the other fields
                        // after it in grid column order; the client reads the values by position,
                        // so the order must stay in step with the grid.
                        StringBuilder strXml = new StringBuilder();

                        strXml.Append(entity.GID + ",");
                        strXml.Append(entity.CNTRNO + ",");
                        strXml.Append(entity.CARGOCODE + ",");
                        strXml.Append(entity.CARGOID + ",");
                        strXml.Append(entity.PKGS1 + ",");
                        strXml.Append(entity.KINDPKGS1 + ",");
                        strXml.Append(entity.NOPKGS1 + ",");
                        strXml.Append(entity.CARGOGROSSWT1 + ",");
                        strXml.Append(entity.CARGOMEASUREMENT1 + ",");
                        strXml.Append(entity.PKGS2 + ",");
                        strXml.Append(entity.KINDPKGS2 + ",");
                        strXml.Append(entity.NOPKGS2 + ",");
                        strXml.Append(entity.CARGOGROSSWT2 + ",");
                        strXml.Append(entity.CARGOMEASUREMENT2 + ",");
                        strXml.Append(entity.KGS + ",");
                        strXml.Append(entity.CBM + ",");
                        strXml.Append(entity.CONSIGNMENTNO + ",");
                        strXml.Append(entity.COUNTRYCODE + ",");
                        strXml.Append(entity.REMARK);

                        strjson = strXml.ToString();//恢复全部数据
                    }
                    else
                    {
                        strjson = "-3";
                    }
                }
                else
                {
                    strjson = "-3";//未点击增行
                }
            }
            return strjson;
        }

        /// <summary>
        /// 创建网格
        /// </summary>
        /// <param name="iShowCount">显示数量</param>
        /// <param name="readXmlType">XML类型 add是添加时的 exist是已存在的</param>
        /// <returns>XML字符串</returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            OpSeaeHSEntity aEntity = new OpSeaeHSEntity();
            OpSeaeHSDA OpSeaeHSDA = new OpSeaeHSDA();
            OpSeaeHSEntity MBdll = new OpSeaeHSEntity();

            // MBdll is used only to test whether the booking has any HS record; none of its fields
            // are read.
            MBdll = OpSeaeHSDA.GetOpSeaeHSByBSNOAndType(strBSNO);

            // Four outcomes: records exist and type is not "exist" gives full XML, records exist
            // and type is "exist" gives "1", no records and type "add" gives one blank row, and
            // anything else gives "-3".
            if (MBdll != null && !strReadXmlType.Equals("exist"))//已存在且类型不是刷新的 进行下步分析
            {
                //存在数据 遍历生成
                DataTable dt = new DataTable();//数据只容器
                // Doubling single quotes keeps the booking number inside its SQL string literal; a
                // null BSNO becomes empty.
                string strSafeBSNO = strBSNO == null ? "" : strBSNO.Replace("'", "''");
                // The CASE expressions turn stored zeros into NULL so the grid shows empty cells
                // instead of 0 or 0.000. The select order fixes the column indexes used below,
                // with GID at index 0.
                string strSQL = " SELECT GID,CNTRNO,CARGOCODE,CARGOID,(case PKGS1 when 0 then null else PKGS1 end) as PKGS1,KINDPKGS1,NOPKGS1,(case CARGOGROSSWT1 when 0.000 then null else CARGOGROSSWT1 end) as CARGOGROSSWT1,(case CARGOMEASUREMENT1 when 0.000 then null else CARGOMEASUREMENT1 end) as CARGOMEASUREMENT1,(case PKGS2 when 0 then null else PKGS2 end) as PKGS2,KINDPKGS2,NOPKGS2,(case CARGOGROSSWT2 when 0.000 then null else CARGOGROSSWT2 end) as CARGOGROSSWT2,(case CARGOMEASUREMENT2 when 0.000 then null else CARGOMEASUREMENT2 end) as CARGOMEASUREMENT2,(case KGS when 0.000 then null else KGS end) as KGS,(case CBM when 0.000 then null else CBM end) as CBM,CONSIGNMENTNO,COUNTRYCODE,REMARK FROM op_seae_hs WHERE BSNO = '" + strSafeBSNO + "' "+ strRange + " ORDER BY BSNO ASC";
                // The result is passed through getStatusNameTable so string values are XML-escaped
                // before they become cell text.
                dt = getStatusNameTable(OpSeaeHSDA.GetExcuteSql(strSQL).Tables[0]);

                StringBuilder strXml = new StringBuilder();
                strXml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");//头
                strXml.Append("<rows>");

                //循环拼接行 行ID为GID
                for (int i = 0, iCountArr = dt.Rows.Count; i < iCountArr; i++)
                {
                    string s = "";
                    int j = dt.Columns.Count;
                    strXml.Append("<row id=\"" + dt.Rows[i]["GID"].ToString() + "\">");
                    // Column 0 (GID) has already been written as the row id, so the loop starts at
                    // 1.
                    for (int n = 1; n < j; n++)//注意起始是第1为 第0列GID放在行的ID位置
                    {
                        // Indexes 3 (CARGOID), 5 (KINDPKGS1) and 10 (KINDPKGS2) become drop-down
                        // cells that carry the current value; the rest are plain cells. An index
                        // with no case label writes nothing, so the cells per row follow the case
                        // labels, not the column count.
                        switch (n)
                        {
                            case 1:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 2:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 3:
                                s = GetCARGOID(dt.Rows[i][n].ToString().Trim());
                                if (s != "")
                                {
                                    strXml.Append(s);
                                }
                                else
                                {
                                    strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                }
                                break;
                            case 4:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 5:
                                // Falls back to a plain cell when GetKINDPKGS returns empty
                                // because the package code set was null.
                                s = GetKINDPKGS(dt.Rows[i][n].ToString().Trim());
                                if (s != "")
                                {
                                    strXml.Append(s);
                                }
                                else
                                {
                                    strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                }
                                break;
                            case 6:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 7:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 8:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 9:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 10:
                                s = GetKINDPKGS(dt.Rows[i][n].ToString().Trim());
                                if (s != "")
                                {
                                    strXml.Append(s);
                                }
                                else
                                {
                                    strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                }
                                break;
                            case 11:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 12:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 13:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 14:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 15:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 16:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                            case 17:
                                strXml.Append("<cell>" + dt.Rows[i][n].ToString() + "</cell>");
                                break;
                        }
                    }
                    strXml.Append("</row>");
                }
                strXml.Append("</rows>");//尾
                return strXml.ToString();
            }
            else if (MBdll != null && strReadXmlType.Equals("exist"))//存在但类型是刷新的
            {
                // Tells the client that rows already exist, without sending them.
                return "1";
            }
            else if (MBdll == null && strReadXmlType.Equals("add"))//不存在且类型是增行
            {
                StringBuilder strXml = new StringBuilder();
                strXml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");//头
                strXml.Append("<rows>");



                // No record exists yet, so a fresh GUID serves as the row id.
                strXml.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");//行ID为新GUID

                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");

                string s = GetCARGOID("");
                if (s.Trim() == "")
                {
                    strXml.Append("<cell></cell>");
                }
                else
                {
                    strXml.Append(s);
                }
                strXml.Append("<cell></cell>");
                s = GetKINDPKGS("");
                if (s.Trim() == "")
                {
                    strXml.Append("<cell></cell>");
                }
                else
                {
                    strXml.Append(s);
                }

                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                // Reuses s from the first package-kind cell, so the second package-kind column
                // gets the same drop-down. The blank row has 17 cells, with drop-downs at the
                // third, fifth and tenth, matching the positions in the data branch.
                if (s.Trim() == "")
                {
                    strXml.Append("<cell></cell>");
                }
                else
                {
                    strXml.Append(s);
                }

                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("<cell></cell>");
                strXml.Append("</row>");

                strXml.Append("</rows>");//尾

                return strXml.ToString();
            }
            else
            {
                // Reached when there are no records and the type is not "add".
                return "-3";
            }
        }

        /// <summary>
        /// Builds an editable drop-down cell: the current value comes first as text, followed by
        /// the fixed options S, R, D and O. The value is inserted as given, so callers pass text
        /// that is already escaped, as GetCells does.
        /// </summary>
        public string GetCARGOID(string strCARGOID)
        {
            StringBuilder strXml = new StringBuilder();
            strXml.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCARGOID);
            strXml.Append("<option value=\"S\">S</option>");//区分大小写
            strXml.Append("<option value=\"R\">R</option>");
            strXml.Append("<option value=\"D\">D</option>");
            strXml.Append("<option value=\"O\">O</option>");
            strXml.Append("</cell>");
            return strXml.ToString();
        }



        /// <summary>
        /// Reads the package code table on every call, so a grid load queries it twice per row.
        /// Blank PKGS codes are skipped, and a null DataSet yields an empty string, which callers
        /// replace with a plain cell.
        /// </summary>
        public string GetKINDPKGS(string strKINDPKGS)
        {
            DataSet ds = T_ALL_DA.GetTCodePackage();
            if (ds != null)
            {
                StringBuilder strXml = new StringBuilder();
                strXml.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strKINDPKGS);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    if (!ds.Tables[0].Rows[i]["PKGS"].ToString().Trim().Equals(""))
                    {
                        strXml.Append("<option value=\"" + ds.Tables[0].Rows[i]["PKGS"].ToString() + "\">" + ds.Tables[0].Rows[i]["PKGS"].ToString() + "</option>");//区分大小写
                    }
                }
                strXml.Append("</cell>");

                return strXml.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Runs the visibility filter against a single GID and is true only when a row comes back,
        /// so a missing record and one out of range both count as not in range. Doubling quotes
        /// keeps the gid inside its literal.
        /// </summary>
        private bool IsInRange(string tempGid)
        {
            OpSeaeHSDA rangeDA = new OpSeaeHSDA();
            string strSQL = " SELECT GID FROM op_seae_hs WHERE GID = '" + tempGid.Replace("'", "''") + "' " + strRange;
            DataSet ds = rangeDA.GetExcuteSql(strSQL);
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }

        /// <summary>
        /// Copies the table row by row, replacing each string value with its XML-escaped form (for
        /// example "&lt;" becomes "&amp;lt;") so it can be written as cell text. Columns are
        /// created only when the first row is copied, so empty input gives a table with no columns
        /// and no rows.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable dt = tempTable;
            DataTable dtNew = new DataTable();
            int iCount = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //第一次加载时创建列
                if (iCount == 0)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        DataColumn dcl = new DataColumn();
                        dcl.ColumnName = dt.Columns[j].ColumnName;
                        dcl.DataType = dt.Columns[j].DataType;
                        dtNew.Columns.Add(dcl);
                    }
                    iCount = 1;
                }

                DataRow dr = dtNew.NewRow();
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    // Values that are not strings, such as numbers or DBNull, are copied
                    // unchanged.
                    dr[dt.Columns[j].ColumnName] = dt.Rows[i][j] is string ? (object)SecurityElement.Escape((string)dt.Rows[i][j]) : dt.Rows[i][j];
                }
                dtNew.Rows.Add(dr);
            }

            return dtNew;
        }
        
    }
}

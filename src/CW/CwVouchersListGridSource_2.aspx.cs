/*
 * Serves the voucher detail grid: each request picks one operation from the "read" query value,
 * runs it against cw_vouitems or related tables, and writes the result straight to the response as
 * plain text or XML. Page_Load first copies the session user and the query values into fields,
 * then dispatches. The helper methods read those fields rather than taking parameters, so
 * Page_Load must fill them before any helper runs. Grid loads and new blank rows come back as XML
 * with rows/row/cell elements. Delete, recover, renumber and lookup requests return short strings
 * or numeric codes.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;

namespace CalbeRo.CW
{
    public class CwVouchersListGridSource_2 : System.Web.UI.Page
    {
        #region 页面变量定义
        //分页设置起始
        private const int iResult = -99;
        /// <summary>
        /// Taken from the showcount query value and handed to GetCells.
        /// </summary>
        private int iShowCount = 0;
        /// <summary>
        /// The value of "read", which selects the operation in Page_Load; empty means no operation,
        /// and the reply is "-2".
        /// </summary>
        private string strReadXmlType = "";
        //分页设置结束
        private string strCwVouitemsGid;
        private string strHandle;

        //页面操作员 
        public string strUserID;

        /// <summary>
        /// The voucher's ORDNO. It scopes the grid query, the renumbering in SetItemno and the next
        /// line number in GetITEMNO.
        /// </summary>
        private string strORDNO;

        private string strGID;
        private string strGids;
        private string strAccid;
        private string strCustomername;
        private string strFarapType;

        /// <summary>
        /// Shared by the isedit, accid and customername lookups; SetItemno and GetFARAPCODE create
        /// their own instances instead.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        /// <summary>
        /// Appended after the WHERE clause of several queries; as initialised it adds no condition.
        /// </summary>
        private string strRange = string.Empty;
        RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        #endregion


        #region 页面加载绑定
        protected void Page_Load(object sender, EventArgs e)
        {
            // 当前操作员
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            //获取显示记录数
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws on a showcount that is not a whole number, so such a request
                // fails before any dispatch.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            //获取关键字
            if (Request.QueryString["ordno"] != null)
            {
                strORDNO = Request.QueryString["ordno"].ToString().Trim();
            }

            //获取关键字
            if (Request.QueryString["gid"] != null)
            {
                strGID = Request.QueryString["gid"].ToString().Trim();
            }

            if (Request.QueryString["gids"] != null)
            {
                strGids = Request.QueryString["gids"].ToString().Trim();
            }

            if (Request.QueryString["accid"] != null)
            {
                strAccid = Request.QueryString["accid"].ToString().Trim();
            }

            if (Request.QueryString["customername"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                // Round-trips the text through UTF-16, which returns the same string; any unpaired
                // surrogate comes back replaced.
                strCustomername = encoding.GetString(encoding.GetBytes(Request.QueryString["customername"].ToString().Trim()));
            }

            if (Request.QueryString["faraptype"] != null)
            {
                //用于区分往来单位编码是 FAPCODE 还是 FAPCODE2
                strFarapType = Request.QueryString["faraptype"].ToString().Trim();
            }
            //是否是读取XML
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    // Reads gid again, untrimmed, so delete and recover get the raw query value
                    // rather than strGID.
                    strCwVouitemsGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    // strHandle cannot be null here, because it holds the same non-empty "read"
                    // value that chose this branch; only a missing gid gives -99.
                    if (strCwVouitemsGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        Response.Write(DoExcute(strCwVouitemsGid, strHandle));
                    }
                }
                else if (strReadXmlType.Trim().Equals("delete2"))
                {
                    // Depends on the gids query value being present, because GetDel calls Trim on
                    // strGids.
                    Response.Write(GetDel());
                }
                else if (strReadXmlType.Equals("additemno"))
                {
                    //获取行号
                    Response.Write(GetITEMNO());
                }
                else if (strReadXmlType.Equals("isedit"))
                {
                    //是否允许修改
                    string strAD = T_ALL_DA.GetStrSQL("ISSYS", "SELECT ISSYS FROM cw_vouitems WHERE GID='" + SqlValue(strGID.Trim()) + "'" + strRange);
                    // The lookups in this branch and the next two need their query values (gid,
                    // accid, customername); if one is absent its field is null and Trim throws.
                    Response.Write(strAD);
                }
                else if (strReadXmlType.Equals("accid"))
                {
                    //科目名称
                    string strAD = T_ALL_DA.GetStrSQL("ACCNAME", "SELECT ACCNAME FROM cw_accitems WHERE accid='" + SqlValue(strAccid.Trim()) + "'" + strRange);
                    Response.Write(strAD);
                }
                else if (strReadXmlType.Equals("customername"))
                {
                    //往来单位的编码
                    string strAD = T_ALL_DA.GetStrSQL("FAPCODE", "SELECT FAPCODE FROM info_client WHERE SHORTNAME='" + SqlValue(strCustomername.Trim()) + "'" + strRange);
                    Response.Write(strAD);
                }
                else if (strReadXmlType.Equals("setitemno"))
                {
                    //调整行号
                    Response.Write(SetItemno());
                }
                else if (strReadXmlType.Equals("getfarapcode"))
                {
                    //往来单位的编码
                    Response.Write(GetFarapCode());
                }
                else
                {
                    // Catches every other read value, including "exist", "add" and any read meant
                    // to load the grid; GetCells tells them apart.
                    string result = "";
                    result = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";

                    //处理在XML里的特殊符号
                    result = result.Replace("&", "&amp;");

                    // The replace ran over the finished XML, so only ampersands taken from cell
                    // data were changed; the XML markup itself holds none.
                    Response.Write(result);
                }
            }
            else
            {
                // Reached only when read is absent or empty; the caller gets the code -2.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }


        }
        #endregion

        #region 私有方法
        //Gets往来单位编码
        /// <summary>
        /// Gets往来单位编码
        /// </summary>
        /// <returns></returns>
        private string GetFarapCode()
        {
            // strFarapType is spliced in as a column name and cannot be quoted, so only ASCII
            // letters, digits and underscores are accepted; anything else, or a missing value,
            // returns an empty string.
            if (strFarapType == null || !Regex.IsMatch(strFarapType, "^[A-Za-z0-9_]+$"))
            {
                return "";
            }
            CalbeRo.EntityDA.T_ALL_DA B = new EntityDA.T_ALL_DA();
            // TOP 1 gives a single value even when several clients share the SHORTNAME. The
            // customername query value must be present, or the Trim call throws.
            string result = B.GetStrSQL(strFarapType, "SELECT top 1 " + strFarapType + " FROM info_client WHERE SHORTNAME='" + SqlValue(strCustomername.Trim()) + "'");

            return result.Trim();
        }

        /// <summary>
        /// SQL字符串值中的单引号转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        //直接
        protected string GetDel()
        {

            int intResult = 0;
            string retString = "";

            // Requires the gids query value; with blank gids nothing is deleted and intResult
            // stays 0.
            if (strGids.Trim() != "")
            {
                CalbeRo.EntityDA.CwVouitemsDA entityDA = new CalbeRo.EntityDA.CwVouitemsDA();
                // Turns a comma list into a quoted list, e.g. a,b becomes 'a','b', after doubling
                // any single quotes inside the ids.
                strGids = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";
                intResult = entityDA.DeleteAll(strGids);
            }

            // An empty string means success, or that nothing was asked; only a negative count from
            // DeleteAll produces the error text.
            if (intResult < 0)
            {
                retString = "操作出错！";
            }

            return retString;
        }
        /// <summary>
        /// 删除或恢复明细
        /// </summary>
        /// <param name="tempGid"></param>
        /// <param name="tempHandle"></param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string retString = "";
            CalbeRo.EntityDA.CwVouitemsDA entityDA = new CalbeRo.EntityDA.CwVouitemsDA();

            // Deletes only after GetModel finds the row: a GID on the loaded entity gives Delete's
            // result, a missing one gives -3, and a blank gid leaves 0.
            if (tempHandle == "delete")
            {
                int intResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CwVouitemsEntity entity = new CwVouitemsEntity();
                    entity = entityDA.GetModel(tempGid);
                    // A null GID on the loaded entity is taken to mean no such row.
                    if (entity.GID != null)
                    {
                        intResult = entityDA.Delete(entity.GID);
                    }
                    else
                    {
                        intResult = -3;
                    }
                }
                // The caller always gets a number as text: Delete's result, -3, or 0.
                retString = intResult.ToString();
            }

            //删除的恢复
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CwVouitemsEntity entity = new CwVouitemsEntity();
                    entity = entityDA.GetModel(tempGid);
                    if (entity != null)
                    {
                        // Fields are joined by commas in the same order as the grid query's
                        // columns, GID first and BLNO last, with no quoting, e.g.
                        // "g1,2,text,1001,...".
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append(entity.GID + ",");
                        strSql.Append(entity.ITEMNO + ",");
                        strSql.Append(entity.EXPLAN + ",");

                        strSql.Append(entity.ACCID + ",");
                        strSql.Append(entity.ACCNAME + ",");
                        strSql.Append(entity.AMTDR + ",");
                        strSql.Append(entity.AMTCR + ",");

                        strSql.Append(entity.FCYDR + ",");
                        strSql.Append(entity.FCYCR + ",");
                        strSql.Append(entity.FCYEXRATE + ",");

                        strSql.Append(entity.CUSTOMERNAME + ",");
                        strSql.Append(entity.CORPID + ",");
                        strSql.Append(entity.SALE + ",");
                        strSql.Append(entity.BLNO);

                        retString = strSql.ToString();
                    }
                    else
                    {
                        retString = "-3";
                    }
                }
                else
                {
                    retString = "-3";
                }

            }

            return retString;
        }
        #endregion
        /// <summary>
        /// Renumbers the voucher's lines as 0, 1, 2, … in their current ITEMNO order; e.g. ITEMNO
        /// 2, 5, 9 become 0, 1, 2.
        /// </summary>
        private string SetItemno()
        {
            bool blResult = false;
            //修改 SELECT ITEMNO FROM cw_VOUITEMS WHERE(ORDNO = '" + strORDNO + "') 的值。
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // The ORDER BY fixes the order that the loop index turns into the new ITEMNO.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from cw_vouitems WHERE (ORDNO = '" + SqlValue(strORDNO) + "') order by ITEMNO");
            if (ds != null)
            {
                for (int intI = 0; intI < ds.Tables[0].Rows.Count; intI++)
                {
                    // Each row is matched by ORDNO and gid, so one UPDATE touches exactly that
                    // line; blResult keeps only the last update's outcome.
                    blResult = T_ALL_DA.GetExecuteSqlCommand("update cw_vouitems set ITEMNO=" + intI + " WHERE (ORDNO = '" + SqlValue(strORDNO) + "') and gid='" + ds.Tables[0].Rows[intI]["gid"].ToString().Trim() + "'");
                }
            }

            // "False" when the voucher has no lines or no DataSet came back, otherwise the last
            // UPDATE's result.
            return blResult.ToString().Trim();
        }
        private string GetITEMNO()
        {
            #region 
            CalbeRo.EntityDA.CwVouitemsDA T_ALL_DA = new CalbeRo.EntityDA.CwVouitemsDA();
            // Next line number is the largest ITEMNO plus one, so an empty voucher gives 1 and
            // lines renumbered 0–2 give 3.
            string strITEMNO = T_ALL_DA.GetStrSQL("hh", "select isnull(max(ITEMNO),0)+1 as hh from Cw_Vouitems where ORDNO='" + SqlValue(strORDNO) + "'");
            return strITEMNO;
            #endregion
        }
        /// <summary>
        /// 获取数据记录集，然后转换为XML
        /// </summary>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            #region 页面数据展示
            // Branches on the field strReadXmlType; Page_Load passes the same value as
            // readXmlType.
            CalbeRo.Models.CwVouitemsEntity _model = new CwVouitemsEntity();
            CalbeRo.EntityDA.CwVouitemsDA _entityDA = new CalbeRo.EntityDA.CwVouitemsDA();

            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                DataTable dt = new DataTable();
                // The column order matters: the cell loop below emits columns by index, and
                // DoExcute's recover string uses the same order.
                string strSQL = " SELECT GID,ITEMNO,EXPLAN,ACCID,ACCNAME,AMTDR,AMTCR,FCYDR,FCYCR,FCYEXRATE,CUSTOMERNAME,CORPID,SALE,BLNO FROM cw_vouitems WHERE 1=1 and ORDNO='" + SqlValue(this.strORDNO.ToString().Trim()) + "'" + strRange + " ORDER BY ITEMNO";

                // The result goes through getStatusNameTable, which returns a table with no
                // columns when the query finds no rows; the loop then writes an empty rows
                // element.
                dt = getStatusNameTable(_entityDA.GetExcuteSql(strSQL).Tables[0]);

                StringBuilder strXML = new StringBuilder();
                strXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

                strXML.Append("<rows>");

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int ColCount = dt.Columns.Count;

                    // GID serves as the row id and is not repeated as a cell; every row starts
                    // with a fixed 0 cell.
                    strXML.Append("<row id=\"" + dt.Rows[i]["GID"].ToString() + "\">");
                    strXML.Append("<cell>0</cell>");

                    // Columns 1 to 13 (ITEMNO to BLNO) each add one cell with the value's ToString
                    // text; a DBNull becomes an empty cell. An index past 13 would match no case
                    // and add nothing.
                    for (int j = 1; j < ColCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 2:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 3:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 4:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 5:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 6:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 7:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 8:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 9:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 10:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 11:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 12:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 13:
                                strXML.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                        }

                    }
                    strXML.Append("</row>");
                }

                strXML.Append("</rows>");

                // Returns, e.g., <rows><row id="g1"><cell>0</cell><cell>1</cell>…</row></rows>
                // after the declaration.
                return strXML.ToString();



            }
            else if (strReadXmlType.Equals("exist"))
            {
                //判断记录重复
                return "1";
            }
            else if (strReadXmlType.Equals("add"))
            {
                StringBuilder strXML = new StringBuilder();
                strXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

                strXML.Append("<rows>");
                // A blank line gets a fresh GUID as its row id. Nothing is stored here, and the
                // line number comes from GetITEMNO, so it requires ordno.
                strXML.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                strXML.Append("<cell>0</cell>");
                strXML.Append("<cell>" + GetITEMNO() + "</cell>");
                strXML.Append("<cell></cell>");
                strXML.Append("<cell></cell>");
                strXML.Append("<cell></cell>");
                // These five zeros fill the AMTDR, AMTCR, FCYDR, FCYCR and FCYEXRATE positions;
                // the other cells stay empty.
                strXML.Append("<cell>0</cell>");
                strXML.Append("<cell>0</cell>");
                strXML.Append("<cell>0</cell>");
                strXML.Append("<cell>0</cell>");
                strXML.Append("<cell>0</cell>");
                strXML.Append("<cell></cell>");
                strXML.Append("<cell></cell>");
                strXML.Append("<cell></cell>");
                strXML.Append("<cell></cell>");
                strXML.Append("</row>");
                strXML.Append("</rows>");
                return strXML.ToString();

            }
            else
            {
                return "-3";
            }
            #endregion
        }
        //科目ID
        public string GetACCID(string strACCID)
        {
            T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            // Reads every account ordered by ACCID to build the option list.
            DataSet TBSOURCE = T_ALL_DA.GetAllSQL("select * from cw_accitems order by ACCID");
            StringBuilder strXMLCELL = new StringBuilder();
            // The cell text is the current value, followed by one option per account, e.g.
            // 1001<option value="1001">1001 | name</option>.
            strXMLCELL.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strACCID);
            //输出当前表的所有行数据
            if (TBSOURCE != null)
            {
                //输出当前表的所有行数据
                for (int intI = 0; intI < TBSOURCE.Tables[0].Rows.Count; intI++)
                {
                    // Accounts with a blank ACCID get no option.
                    if (!(TBSOURCE.Tables[0].Rows[intI]["ACCID"].ToString().Trim().Equals("")))
                    {
                        strXMLCELL.Append("<option value=\"" + TBSOURCE.Tables[0].Rows[intI]["ACCID"].ToString() + "\">" + TBSOURCE.Tables[0].Rows[intI]["ACCID"].ToString() + " | " + TBSOURCE.Tables[0].Rows[intI]["ACCNAME"].ToString() + "</option>");
                    }
                }
            }
            strXMLCELL.Append("</cell>");
            return strXMLCELL.ToString();
        }
        //客户名称
        public string GetCRMClientCells(string strClientValue)
        {
            CalbeRo.EntityDA.CRMClientDA entityDA = new CalbeRo.EntityDA.CRMClientDA();
            // Takes the first table of GetCRMClientList's result.
            DataTable clientTable = entityDA.GetCRMClientList().Tables[0];

            StringBuilder strXMLCELL = new StringBuilder();
            strXMLCELL.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
            for (int intI = 0; intI < clientTable.Rows.Count; intI++)
            {
                // The filter tests SHORTNAME, but the option's value is CODENAME, and its label is
                // CODENAME in upper case followed by SHORTNAME.
                if (!(clientTable.Rows[intI]["SHORTNAME"].ToString().Trim().Equals("")))
                {
                    strXMLCELL.Append("<option value=\"" + clientTable.Rows[intI]["CODENAME"].ToString() + "\">" + clientTable.Rows[intI]["CODENAME"].ToString().ToUpper() + " | " + clientTable.Rows[intI]["SHORTNAME"].ToString() + "</option>");
                }
            }
            strXMLCELL.Append("</cell>");
            return strXMLCELL.ToString();

        }
        //业务员名称
        public string GetSALE(string strClientValue)
        {

            StringBuilder strXMLCELL = new StringBuilder();
            strXMLCELL.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
            CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            // Salesman rows come from GetOP for the current session user; a null DataSet leaves
            // just the current value in the cell.
            DataSet ds = T_ALL_DA.GetOP(this.strUserID, "isSaleMan");
            //输出当前表的所有行数据
            if (ds != null)
            {
                //输出当前表的所有行数据
                for (int intI = 0; intI < ds.Tables[0].Rows.Count; intI++)
                {
                    if (!(ds.Tables[0].Rows[intI]["CODENAME"].ToString().Trim().Equals("")))
                    {
                        strXMLCELL.Append("<option value=\"" + ds.Tables[0].Rows[intI]["CODENAME"].ToString() + "\">" + ds.Tables[0].Rows[intI]["CODENAME"].ToString().ToUpper() + " | " + ds.Tables[0].Rows[intI]["SHOWNAME"].ToString() + "</option>");
                    }
                }
            }
            strXMLCELL.Append("</cell>");
            return strXMLCELL.ToString();
        }
        /// <summary>
        /// 复制DataTable的列和数据
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies the rows into a new table whose columns keep the source's names and types.
            // The columns are created when the first row is copied, so an empty input gives a
            // table with neither columns nor rows.
            DataTable newTable = tempTable;
            DataTable resultTable = new DataTable();

            int okTable = 0;

            for (int i = 0; i < newTable.Rows.Count; i++)
            {
                // okTable makes the column copy run once, on the first row only.
                if (okTable == 0)
                {
                    for (int j = 0; j < newTable.Columns.Count; j++)
                    {
                        DataColumn newDc = new DataColumn();
                        newDc.ColumnName = newTable.Columns[j].ColumnName;
                        newDc.DataType = newTable.Columns[j].DataType;
                        resultTable.Columns.Add(newDc);
                    }
                    okTable = 1;
                }

                DataRow newRow = resultTable.NewRow();
                for (int j = 0; j < newTable.Columns.Count; j++)
                {
                    // Values are copied by column index and assigned by name, which works because
                    // both tables have the same columns in the same order.
                    newRow[newTable.Columns[j].ColumnName] = newTable.Rows[i][j];
                }
                resultTable.Rows.Add(newRow);
            }
            return resultTable;
        }




    }
}

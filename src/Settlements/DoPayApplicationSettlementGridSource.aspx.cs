/*
 * Serves grid data to a client page, chosen by the "read" query parameter. Page_Load first copies
 * session identity values and query filters into fields, and both builders read those fields, so
 * they only work after Page_Load has filled them. "init" builds an XML rows document of open
 * advance-payment records for one customer and fee type. "exist" answers "1" without querying.
 * "getshow" returns a JavaScript-style rows object of detail lines for one bill number. A request
 * with no read type gets "-2".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Text;
using System.Text.RegularExpressions;
using JsonHelper;

namespace CalbeRo.Settlements
{
    public class DoPayApplicationSettlementGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Empty means no request type was given, which sends Page_Load to the "-2" branch.
        /// GetCells tests this field, not its own argument.
        /// </summary>
        private string strReadXmlType = "";
        private EntityDA.T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string customername;
        /// <summary>
        /// Stays 0 when the query has no feetype, and both builders then filter on FEETYPE=0.
        /// </summary>
        public int feetype = 0;
        public string handle;
        public string settlementid;
        public string billno;


        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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
                //得到读取类型
                strReadXmlType = Request.QueryString["read"].ToString().Trim();

            }
            if (Request.QueryString["feetype"] != null)
            {
                // int.Parse throws FormatException on a non-numeric value, which ends the request
                // before anything is written.
                feetype = int.Parse(Request.QueryString["feetype"].ToString());
            }
            if (Request.QueryString["customername"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                customername = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["customername"].ToString())));
            }
            if (Request.QueryString["handle"] != null)
            {
                handle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["settlementid"] != null)
            {
                settlementid = Request.QueryString["settlementid"].ToString();
            }
            if (Request.QueryString["billno"] != null)
            {
                billno = Request.QueryString["billno"].ToString();
            }

            if (!strReadXmlType.Equals(""))
            {
                // "exist" also goes through GetCells, which returns "1" at once, so the reply is
                // "1" sent with an XML content type.
                if (strReadXmlType.Equals("init") || strReadXmlType.Equals("exist"))
                {
                    string strXml = "";

                    strXml = GetCells(strReadXmlType);

                    Response.ContentType = "text/xml";
                    // Ampersands in field values such as "A&B" become "&amp;" so the document
                    // parses as XML. The builder adds no entities of its own, so this replacement
                    // touches only data.
                    strXml = strXml.Replace("&", "&amp;");
                    Response.Write(strXml);
                }
                else if (strReadXmlType.Equals("getshow"))
                {
                    // This JSON-style text is written without setting a content type.
                    Response.Write(this.GetSHOW());
                }


            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }

        }

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil inside a quoted SQL literal. Null
        /// is returned as null, and concatenation then renders it as an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private string GetSHOW()
        {

            EntityDA.T_ALL_DA pro = new T_ALL_DA();
            // Returns the bill's detail rows for the session company, skipping rows whose ISDELETE
            // is set to anything but 0. SETTLEUSER is replaced by the SHOWNAME of the first user
            // whose gid matches it.
            string strSql = @" SELECT SETTLEBILLNO,CUSTOMERNAME,CURRENCY,DOAMOUNT,SETTLEUSER=(select top 1 SHOWNAME from [user] where gid=ch_fee_advance_payment_detail.SETTLEUSER),SETTLETIME FROM ch_fee_advance_payment_detail  WHERE billno = '" + EscapeSql(billno)
                + "' and FEETYPE=" + feetype + " and (ISDELETE=0 or ISDELETE is null) and COMPANYID='" + EscapeSql(strCompanyID) + "'" ;

            DataTable dtable = new DataTable();

            dtable = pro.GetExcuteSql(strSql).Tables[0];
            StringBuilder strResult = new StringBuilder();
            // The output has the shape {rows:[{id:"...",data:["...",...]}]} with unquoted keys.
            // The id is the first column, SETTLEBILLNO, which also appears again as the first data
            // value.
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + dtable.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                for (int j = 0; j < dtable.Columns.Count; j++)
                {
                    if (j == dtable.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dtable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dtable.Rows[i][j].ToString() + "\",");
                    }
                }
                // A comma goes only between rows, so the last row closes with "]}". Zero rows give
                // {rows:[]}.
                if (i == dtable.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");

            return strResult.ToString();
        }

        private string GetCells(string readXmlType)
        {
            var baseDa = new EntityDA.WmsRateDA();
            EntityDA.WmsRateDA showTask = new EntityDA.WmsRateDA();
            if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }

            #region XML输出
            if (!strReadXmlType.Equals("exist"))
            {
                //得到要显示数据
                DataTable dtable = new DataTable();

                string strSql = "";
                // With no customer name, WHERE 1<0 returns no rows but keeps the column layout, so
                // the client gets an empty <rows></rows>.
                if (customername == null || customername.ToString().Trim() == "")
                {
                    strSql = @"SELECT GID,CUSTOMERNAME,BILLNO,CREATETIME,CURRENCY,EXCHANGERATE,AMOUNT,(AMOUNT-DOAMOUNT) as DOAMOUNT2,0 as DOAMOUNT 
FROM ch_fee_advance_payment WHERE 1<0";
                }

                else
                {
                    // For "add", only records not yet fully applied (AMOUNT<>DOAMOUNT) are listed.
                    // DOAMOUNT2 is what remains, and DOAMOUNT is reset to 0 for new entry. For
                    // example, AMOUNT 1000 with DOAMOUNT 300 gives DOAMOUNT2 700 and DOAMOUNT 0.
                    if (handle == "add")
                    {
                        strSql = @"SELECT GID,CUSTOMERNAME,BILLNO,CREATETIME,CURRENCY,EXCHANGERATE,AMOUNT,(AMOUNT-DOAMOUNT) as DOAMOUNT2,0 as DOAMOUNT 
FROM ch_fee_advance_payment WHERE 1=1 and (ISDELETE=0 or ISDELETE is null) and AMOUNT<>DOAMOUNT and customername='"
                                   + EscapeSql(customername.ToString().Trim()) + "' and FEETYPE=" + feetype + " ORDER BY CUSTOMERNAME,BILLNO,CREATETIME,CURRENCY";

                    }

                    else
                    {
                        // When editing, the amount this settlement already applied is added back
                        // to the remainder, so it can be changed again. For example, AMOUNT 1000
                        // with DOAMOUNT 300, of which 100 came from this settlement, gives
                        // DOAMOUNT2 800 and DOAMOUNT 100. Rows left with DOAMOUNT2 0 are dropped.
                        // Each scalar subquery must find at most one detail row per record and
                        // settlement, or SQL Server raises an error.
                        strSql = @"select a.GID,a.CUSTOMERNAME,a.BILLNO,a.CREATETIME,a.CURRENCY,a.EXCHANGERATE,a.AMOUNT,a.DOAMOUNT2,a.DOAMOUNT 
 from (SELECT GID,CUSTOMERNAME,BILLNO,CREATETIME,CURRENCY,EXCHANGERATE,AMOUNT,(AMOUNT-DOAMOUNT
            +
            isnull((select isnull(DOAMOUNT,0) from ch_fee_advance_payment_detail where 1=1 and (ISDELETE=0 or ISDELETE is null) and  LINKGID=ch_fee_advance_payment.GID and SETTLELINKGID='" + EscapeSql(settlementid) + @"'),0)
            ) as DOAMOUNT2,
            isnull((select isnull(DOAMOUNT,0) from ch_fee_advance_payment_detail where (ISDELETE=0 or ISDELETE is null) and LINKGID=ch_fee_advance_payment.GID and SETTLELINKGID='" + EscapeSql(settlementid) + @"'),0) as DOAMOUNT 
            FROM ch_fee_advance_payment WHERE 1=1 and (ISDELETE=0 or ISDELETE is null) and customername='"
                                   + EscapeSql(customername.ToString().Trim()) + "' and FEETYPE=" + feetype + " and LINKGID<>'" + EscapeSql(settlementid) + "') as a where a.DOAMOUNT2<>0 ORDER BY a.CUSTOMERNAME,a.BILLNO,a.CREATETIME,a.CURRENCY";
                    }
                }


                // Rebuilds the result into a fresh table with the same columns and values. An
                // empty result gives a table with no columns.
                dtable = getStatusNameTable(showTask.GetExcuteSql(strSql).Tables[0]);

                StringBuilder strResult = new StringBuilder();
                strResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strResult.Append("<rows>");
                int rowsCount = dtable.Rows.Count;
                for (int i = 0; i < rowsCount; i++)
                {
                    int colCount = dtable.Columns.Count;
                    // The row id is GID, and a constant first cell "0" stands in that column's
                    // place. Only indexes 1 to 7 have cases, so the ninth query column, DOAMOUNT,
                    // is not written, and each row has eight cells.
                    strResult.Append("<row id=\"" + dtable.Rows[i]["GID"].ToString() + "\">");
                    strResult.Append("<cell>0</cell>");
                    for (int j = 1; j < colCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                // Values go in unescaped here; Page_Load escapes ampersands
                                // afterwards.
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 2:
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 3:
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 4:
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 5:
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 6:
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 7:
                                strResult.Append("<cell>" + dtable.Rows[i][j].ToString() + "</cell>");
                                break;

                        }

                    }
                    strResult.Append("</row>");
                }

                strResult.Append("</rows>");
                return strResult.ToString();
            }
            #endregion
            else
            {
                return "-3";
            }

        }
        /// <summary>
        /// Copies schema and rows into a new DataTable. Columns are created while handling the
        /// first row, so an input with no rows returns a table with no columns at all.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tempTable1 = tempTable;
            DataTable dt = new DataTable();
            int InitCount = 0;
            for (int i = 0; i < tempTable1.Rows.Count; i++)
            {
                if (InitCount == 0)
                {
                    for (int j = 0; j < tempTable1.Columns.Count; j++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = tempTable1.Columns[j].ColumnName;
                        dc.DataType = tempTable1.Columns[j].DataType;
                        dt.Columns.Add(dc);
                    }
                    InitCount = 1;
                }
                DataRow dr = dt.NewRow();


                for (int j = 0; j < tempTable1.Columns.Count; j++)
                {

                    dr[tempTable1.Columns[j].ColumnName] = tempTable1.Rows[i][j];

                }


                dt.Rows.Add(dr);
            }
            return dt;
        }

    }
}

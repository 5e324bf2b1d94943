/*
 * Answers a client request for how many units of a fee unit a business record holds, and writes
 * the answer as a short object-literal string. Page_Load reads the company from session, and
 * handle, oplb, bsno, unittype, type and ctn from the query string, into fields. It then picks one
 * of three builders: export operation, order, or import operation. Each builder maps the unit type
 * to a SQL query and a display name, runs the query through FeeCodeDA, and turns the first row
 * into a value and name pair. SqlText and SqlName prepare every value and table name placed in
 * those queries.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Data;
using JsonHelper;
using System.Text;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 费用单位的可用数量信息
    /// </summary>
    public partial class FeeUnitService : System.Web.UI.Page
    {
        /// <summary>
        /// Request state read once in Page_Load and shared by the three quantity builders;
        /// strCompanyID is used only by the export weight lookup.
        /// </summary>
        string strHandle = string.Empty;
        string strUserID = string.Empty;
        string strBSNO = string.Empty;
        string strCompanyID = string.Empty;
        string stroplb = string.Empty;
        int iUnitType = 0;
        int iType = 0; //0:代理流程,1:操作流程
        string strCtn = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            // A missing unittype or type becomes -1, which the dispatch below rejects; a
            // non-numeric value makes int.Parse throw.
            if (Request.QueryString["unittype"] != null)
            {
                iUnitType = int.Parse(Request.QueryString["unittype"].ToString());
            }
            else
            {
                iUnitType = -1;
            }
            if (Request.QueryString["type"] != null)
            {
                iType = int.Parse(Request.QueryString["type"].ToString());
            }
            else
            {
                iType = -1;
            }
            if (Request.QueryString["ctn"] != null)
            {
                strCtn = Request.QueryString["ctn"].ToString();
            }

            // Only the handles quantity and quantityseai write anything; any other handle, a
            // negative unittype, or a type of 0 or below leaves the response empty.
            if (strHandle != null)
            {
                //判断数据不为空时
                if (strHandle == "quantity" && iUnitType >= 0 && iType > 0)
                {
                    //判断是哪个流程
                    if (iType == 1)
                    {
                        // type 1 takes the export operation tables; any other positive type, such
                        // as 2, takes the order tables.
                        Response.Write(GetUnitOpSeaeQuantity());
                    }
                    else
                    {
                        Response.Write(GetUnitCrmOrder0uantity());
                    }
                }
                else if (strHandle == "quantityseai" && iUnitType >= 0 && iType > 0) //当是进口操作时
                {
                    // The import path does not look at type beyond requiring it to be positive.
                    Response.Write(GetUnitOpZenmerioQuantity());
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles single quotes so the value stays inside its quoted SQL literal, e.g. O'K
            // becomes O''K; null becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 只保留表名中的字母、数字、下划线和点
        /// </summary>
        private static string SqlName(string value)
        {
            // Drops every character that is not a letter, digit, underscore or dot, e.g.
            // "dbo.op_Seae x;" becomes "dbo.op_Seaex"; null gives an empty name.
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder name = new StringBuilder();
            foreach (char c in value)
            {
                if (char.IsLetterOrDigit(c) || c == '_' || c == '.')
                {
                    name.Append(c);
                }
            }
            return name.ToString();
        }

        /// <summary>
        /// 获取出口操作的重量尺码数量
        /// </summary>
        private string GetUnitOpSeaeQuantity()
        {
            // Unit types 1 and 11 skip the database and always report 1. Types 7, 8 and 10 build
            // no query and report 0. Unlisted types such as 0, 6 or 12 fall to the container case
            // keyed by ctn.
            FeeCodeDA fdf = new FeeCodeDA();
            DataTable dt;
            string strSql = string.Empty;
            string strName = "";
            int iFlag = 0;

            //判断费用的单位
            switch (iUnitType)
            {
                case 1: //单票
                    iFlag = 1;
                    strName = "单票";
                    break;
                case 2: //重量
                    if (stroplb == "op_Seae")
                    {
                        // The table name is taken from oplb; when oplb is neither op_Seae nor
                        // op_Zenmerio, no query is built and the weight reports 0.
                        strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "KGS", SqlText(strBSNO), SqlName(stroplb));
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        T_ALL_DA fda = new T_ALL_DA();
                        // The company's weight setting decides the column: when its KGS default
                        // reads 净重, NETWEIGHT is used, otherwise KGS.
                        string kgs = fda.GetStrSQL("KGS", "SELECT KGS FROM dbo.subcomp_seae_def WHERE CORPID='" + SqlText(strCompanyID) + "'");
                        if (kgs.Trim() == "净重")
                        {
                            strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "NETWEIGHT", SqlText(strBSNO), SqlName(stroplb));
                        }
                        else
                        {
                            strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "KGS", SqlText(strBSNO), SqlName(stroplb));
                        }
                    }
                    strName = "重量";
                    break;
                case 3:  //尺码
                    strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "CBM", SqlText(strBSNO), SqlName(stroplb));
                    strName = "尺码";
                    break;
                case 4: //计费吨
                    strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "CBM", SqlText(strBSNO), SqlName(stroplb));
                    strName = "计费吨";
                    break;
                case 5: //TEU
                    strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "TEU", SqlText(strBSNO), SqlName(stroplb));
                    strName = "TEU";
                    break;
                case 7: //总价
                    strName = "总价";
                    break;
                case 8://计价重量
                    strName = "计价重量";
                    break;
                case 9: //箱型
                    strName = "箱型";
                    // Sums CTNNUM per container type and keeps the alphabetically first CTNALL;
                    // rows 20GP with 2 and 40HQ with 1 return value 2 and name 20GP.
                    strSql = string.Format(@"SELECT TOP 1 {0} FROM op_ctn WHERE BSNO = '{1}' GROUP BY CTNALL ORDER BY CTNALL ASC ", "SUM(CTNNUM),CTNALL", SqlText(strBSNO));
                    break;
                case 10: //CBM
                    strName = "CBM";
                    break;
                case 11://BILL
                    iFlag = 1;
                    strName = "BILL";
                    break;
                default://柜型
                    strName = strCtn;
                    // ISNULL turns a ctn with no matching containers into 0 rather than NULL.
                    strSql = string.Format(@"SELECT {0} FROM op_ctn WHERE BSNO = '{1}' AND CTNALL = '{2}'", "ISNULL(SUM(CTNNUM),0)", SqlText(strBSNO), SqlText(strCtn));
                    break;
            }

            // The display name is escaped here once; the container-type name read from the
            // database is escaped separately where it is written.
            strName = HttpUtility.JavaScriptStringEncode(strName);
            StringBuilder filter = new StringBuilder();
            // The result uses unquoted keys, e.g. {quantity:[{value:1,name:"BILL"}]}, so it is an
            // object literal rather than strict JSON.
            filter.Append("{");
            filter.Append("quantity:[");
            if (iFlag == 1)
            {
                filter.Append("{value:1,");
                filter.Append("name:" + "\"" + strName + "\"");
                filter.Append("}");
            }
            else
            {
                // This is also reached when strSql is empty; an empty query gives an empty table,
                // so the value is 0 without a database call.
                dt = strSql.Trim() != "" ? fdf.GetExcuteSql(strSql).Tables[0] : new DataTable();
                // The first column is inserted unquoted as the value; a DBNull prints as empty and
                // so falls to value 0.
                if (dt.Rows.Count > 0 && !dt.Rows[0][0].ToString().Trim().Equals(""))
                {
                    // 箱型 is the only case with a two-column result, and its second column replaces
                    // the display name.
                    if (strName == "箱型")
                    {
                        filter.Append("{value:" + dt.Rows[0][0].ToString() + ",");
                        filter.Append("name:" + "\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[0][1].ToString()) + "\"");
                        filter.Append("}");
                    }
                    else
                    {
                        filter.Append("{value:" + dt.Rows[0][0].ToString() + ",");
                        filter.Append("name:" + "\"" + strName + "\"");
                        filter.Append("}");
                    }
                }
                else
                {
                    filter.Append("{value:0,");
                    filter.Append("name:" + "\"" + strName + "\"");
                    filter.Append("}");
                }
            }
            filter.Append("]");
            filter.Append("}");
            return filter.ToString();
        }

        /// <summary>
        /// 获取委托的重量尺码数量
        /// </summary>
        private string GetUnitCrmOrder0uantity()
        {
            // Same output shape as the export builder, but sizes and containers come from
            // crm_seaeorder and crm_seaeorderctn, keyed by ORDNO for containers; weight still
            // reads the table named by oplb.
            FeeCodeDA fdf = new FeeCodeDA();
            DataTable dt;
            string strSql = string.Empty;
            string strName = ""; //返回的参数名称
            int iFlag = 0; //返回的条件

            //判断费用的单位
            switch (iUnitType)
            {
                case 1: //单票
                    iFlag = 1;
                    strName = "单票";
                    break;
                case 2: //重量
                    if (stroplb == "op_Seae")
                    {
                        strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "KGS", SqlText(strBSNO), SqlName(stroplb));
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "NETWEIGHT", SqlText(strBSNO), SqlName(stroplb));
                    }
                    strName = "重量";
                    break;
                case 3:  //尺码
                    strSql = string.Format(@"SELECT {0} FROM crm_seaeorder WHERE BSNO = '{1}'", "CBM", SqlText(strBSNO));
                    strName = "尺码";
                    break;
                case 4: //计费吨
                    strSql = string.Format(@"SELECT {0} FROM crm_seaeorder WHERE BSNO = '{1}'", "CBM", SqlText(strBSNO));
                    strName = "计费吨";
                    break;
                case 5: //TEU
                    strName = "TEU";
                    // Takes the first two characters of CTNALL as a size and counts sizes above 20
                    // twice: 3 of 40HQ and 1 of 20GP give 7. When no rows match, SUM gives NULL
                    // and the value falls to 0.
                    strSql = string.Format(@"SELECT  SUM(CASE WHEN CAST(SUBSTRING(CTNALL,0,3) as INT) > 20 THEN CTNNUM * 2 ELSE CTNNUM END) as TOTAL FROM crm_seaeorderctn WHERE ORDNO = '{0}' ", SqlText(strBSNO));
                    break;
                case 7: //总价
                    strName = "总价";
                    break;
                case 8://计价重量
                    strName = "计价重量";
                    break;
                case 9: //箱型
                    strName = "箱型";
                    // Without grouping, this takes the CTNNUM of a single row for the
                    // alphabetically first CTNALL, not a sum.
                    strSql = string.Format(@"SELECT TOP 1 {0} FROM crm_seaeorderctn WHERE ORDNO = '{1}' ORDER BY CTNALL ASC ", "CTNNUM,CTNALL", SqlText(strBSNO));
                    break;
                case 10: //CBM
                    strName = "CBM";
                    break;
                case 11://BILL
                    iFlag = 1;
                    strName = "BILL";
                    break;
                default://柜型
                    strName = strCtn;
                    // Returns the matching row's CTNNUM without summing; if several rows match,
                    // only the first is used.
                    strSql = string.Format(@"SELECT {0} FROM crm_seaeorderctn WHERE ORDNO = '{1}' AND CTNALL = '{2}'", "CTNNUM", SqlText(strBSNO), SqlText(strCtn));
                    break;
            }

            strName = HttpUtility.JavaScriptStringEncode(strName);
            StringBuilder filter = new StringBuilder();
            filter.Append("{");
            filter.Append("quantity:[");
            if (iFlag == 1)
            {
                filter.Append("{value:1,");
                filter.Append("name:" + "\"" + strName + "\"");
                filter.Append("}");
            }
            else
            {
                if (strSql.Trim() != "")
                {
                    dt = fdf.GetExcuteSql(strSql).Tables[0];
                    // An empty result or a blank first column gives 0 here.
                    if (dt.Rows.Count > 0 && !dt.Rows[0][0].ToString().Trim().Equals(""))
                    {
                        if (strName == "箱型")
                        {
                            filter.Append("{value:" + dt.Rows[0][0].ToString() + ",");
                            filter.Append("name:" + "\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[0][1].ToString()) + "\"");
                            filter.Append("}");
                        }
                        else
                        {
                            filter.Append("{value:" + dt.Rows[0][0].ToString() + ",");
                            filter.Append("name:" + "\"" + strName + "\"");
                            filter.Append("}");
                        }
                    }
                    else
                    {
                        filter.Append("{value:0,");
                        filter.Append("name:" + "\"" + strName + "\"");
                        filter.Append("}");
                    }
                }
                else
                {
                    filter.Append("{value:0,");
                    filter.Append("name:" + "\"" + strName + "\"");
                    filter.Append("}");
                }
            }
            filter.Append("]");
            filter.Append("}");
            return filter.ToString();
        }

        /// <summary>
        /// 获取进口操作的重量尺码数量
        /// </summary>
        private string GetUnitOpZenmerioQuantity()
        {
            // Differs from the export builder in reading CBM and TEU from op_zenmerio, and in
            // choosing the weight column by oplb alone, without the company setting.
            FeeCodeDA fdf = new FeeCodeDA();
            DataTable dt;
            string strSql = string.Empty;
            string strName = ""; //返回的参数名称
            int iFlag = 0; //返回的条件

            //判断费用的单位
            switch (iUnitType)
            {
                case 1: //单票
                    iFlag = 1;
                    strName = "单票";
                    break;
                case 2: //重量
                    if (stroplb == "op_Seae")
                    {
                        strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "KGS", SqlText(strBSNO), SqlName(stroplb));
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        strSql = string.Format(@"SELECT {0} FROM {2} WHERE BSNO = '{1}'", "NETWEIGHT", SqlText(strBSNO), SqlName(stroplb));
                    }
                    strName = "重量";
                    break;
                case 3:  //尺码
                    strSql = string.Format(@"SELECT {0} FROM op_zenmerio WHERE BSNO = '{1}'", "CBM", SqlText(strBSNO));
                    strName = "尺码";
                    break;
                case 4: //计费吨
                    strSql = string.Format(@"SELECT {0} FROM op_zenmerio WHERE BSNO = '{1}'", "CBM", SqlText(strBSNO));
                    strName = "计费吨";
                    break;
                case 5: //TEU
                    strSql = string.Format(@"SELECT {0} FROM op_zenmerio WHERE BSNO = '{1}'", "TEU", SqlText(strBSNO));
                    strName = "TEU";
                    break;
                case 7: //总价
                    strName = "总价";
                    break;
                case 8://计价重量
                    strName = "计价重量";
                    break;
                case 9: //箱型
                    strName = "箱型";
                    strSql = string.Format(@"SELECT TOP 1 {0} FROM op_ctn WHERE BSNO = '{1}' GROUP BY CTNALL ORDER BY CTNALL ASC ", "SUM(CTNNUM),CTNALL", SqlText(strBSNO));
                    break;
                case 10: //CBM
                    strName = "CBM";
                    break;
                case 11://BILL
                    iFlag = 1;
                    strName = "BILL";
                    break;
                default://柜型
                    strName = strCtn;
                    strSql = string.Format(@"SELECT {0} FROM op_ctn WHERE BSNO = '{1}' AND CTNALL = '{2}'", "ISNULL(SUM(CTNNUM),0)", SqlText(strBSNO), SqlText(strCtn));
                    break;
            }

            strName = HttpUtility.JavaScriptStringEncode(strName);
            StringBuilder filter = new StringBuilder();
            filter.Append("{");
            filter.Append("quantity:[");
            if (iFlag == 1)
            {
                filter.Append("{value:1,");
                filter.Append("name:" + "\"" + strName + "\"");
                filter.Append("}");
            }
            else
            {
                dt = strSql.Trim() != "" ? fdf.GetExcuteSql(strSql).Tables[0] : new DataTable();
                // A missing row, an empty query or a blank first column all give value 0.
                if (dt.Rows.Count > 0 && !dt.Rows[0][0].ToString().Trim().Equals(""))
                {
                    if (strName == "箱型")
                    {
                        filter.Append("{value:" + dt.Rows[0][0].ToString() + ",");
                        filter.Append("name:" + "\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[0][1].ToString()) + "\"");
                        filter.Append("}");
                    }
                    else
                    {
                        filter.Append("{value:" + dt.Rows[0][0].ToString() + ",");
                        filter.Append("name:" + "\"" + strName + "\"");
                        filter.Append("}");
                    }
                }
                else
                {
                    filter.Append("{value:0,");
                    filter.Append("name:" + "\"" + strName + "\"");
                    filter.Append("}");
                }
            }
            filter.Append("]");
            filter.Append("}");
            return filter.ToString();
        }
    }
}

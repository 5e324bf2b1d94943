/*
 * Answers exchange rate grid requests as plain text. Page_Load copies session identity and the
 * handle, cur_page, show_page and exchangeid query parameters into fields, then runs one handle,
 * writes its result and returns. ratelist builds an object literal of the company's non-deleted
 * rates, either all of them or one page. ratelistpage returns the row count under the same company
 * restriction. deleterate removes one rate by GID and returns a numeric status. The list and the
 * count each parse the search filter with their own copy of the same code, so both copies must
 * change together or counts and pages disagree.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class ExchangeRateListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed and lower-cased, so RateList and ratelist match the same branch. When null,
        /// Page_Load writes nothing.
        /// </summary>
        private string strHandle; //操作类型
        private string strCondition;  //查询条件
        private string strUserID;  //用户ID
        /// <summary>
        /// Company GID from session. Every query restricts rows to it, and a missing value
        /// concatenates as an empty string, giving COMPANYID = ''.
        /// </summary>
        private string strCompanyID; //公司ID
        private string strShowName;  //用户名
        private string strDeptName; //部门名
        /// <summary>
        /// 1-based page number, 0 when cur_page is absent. Paging runs only when this and iShowPage
        /// are both positive.
        /// </summary>
        private int iCurrentPage;  //当前页数
        /// <summary>
        /// Rows per page, taken only from show_page, with 0 when absent. No fixed size of 50 is
        /// applied in this code.
        /// </summary>
        private int iShowPage;   //50条数据一页
        /// <summary>
        /// Filter text in a bracketed "key":"value" form. GetRateList and GetRateListPageCount
        /// parse it, and null or blank means no filter.
        /// </summary>
        private string strSearch;  //查询条件
        /// <summary>
        /// GID of the rate to delete, required by the deleterate handle.
        /// </summary>
        private string strExchangeRateID;   //汇率GID

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is copied only when present. Missing ones stay null and become
            // empty text wherever they are concatenated.
            if (Session["USERID"] != null) { strUserID = Session["USERID"].ToString(); }
            if (Session["SHOWNAME"] != null) { strShowName = Session["SHOWNAME"].ToString(); }
            if (Session["COMPANYID"] != null) { strCompanyID = Session["COMPANYID"].ToString(); }
            if (Session["DEPTNAME"] != null) { strDeptName = Session["DEPTNAME"].ToString(); }

            if (Request.QueryString["handle"] != null) { this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower(); }
            if (Request.QueryString["condition"] != null) { strCondition = Request.QueryString["condition"].ToString(); }
            // int.Parse throws FormatException on non-numeric cur_page or show_page, so the
            // request fails before any handle runs.
            if (Request.QueryString["cur_page"] != null) { this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim()); } else { iCurrentPage = 0; }
            if (Request.QueryString["show_page"] != null) { this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim()); } else { this.iShowPage = 0; }
            if (Request.QueryString["exchangeid"] != null) { this.strExchangeRateID = Request.QueryString["exchangeid"].ToString(); }

            if (this.strHandle != null)
            {
                // Each branch writes once and returns, so the body holds exactly one result. An
                // unknown handle, or deleterate without exchangeid, produces an empty response.
                if (this.strHandle.Equals("ratelist")) { Response.Write(this.GetRateList()); return; }
                if (this.strHandle.Equals("ratelistpage")) { Response.Write(this.GetRateListPageCount()); return; }
                if (this.strHandle.Equals("deleterate") && strExchangeRateID != null) { Response.Write(this.DeleteExchangeRateByID(strExchangeRateID)); return; }
            }
        }

        /// <summary>
        /// 根据ID删除汇率
        /// </summary>
        /// <param name="tempExchangeRateID">汇率ID</param>
        /// <returns></returns>
        private int DeleteExchangeRateByID(string tempExchangeRateID)
        {
            int intCunt = 0;
            CalbeRo.EntityDA.ExchangeRateDA tmpExchage = new EntityDA.ExchangeRateDA();
            CalbeRo.Models.ExchangeRateEntity enExchage = new ExchangeRateEntity();
            // The rate is looked up first, so a missing record returns -2 without any delete being
            // attempted.
            enExchage = tmpExchage.GetExchangeRateByID(tempExchangeRateID);
            if (enExchage != null)
            {
                if (enExchage.GID != null)
                {
                    // Any status other than -2 comes straight from DeleteExchangeRate, which also
                    // receives the session user.
                    intCunt = tmpExchage.DeleteExchangeRate(tempExchangeRateID, this.strUserID);
                }
                else
                {
                    // A record found without a GID gets the same -2 as a record that does not
                    // exist.
                    intCunt = -2;
                }
            }
            else
            {
                intCunt = -2;
            }
            return intCunt;
        }

        /// <summary>
        /// 获取汇率列表
        /// </summary>
        /// <returns></returns>
        private string GetRateList()
        {
            CalbeRo.EntityDA.ExchangeRateDA tmpExchangeRateDA = new EntityDA.ExchangeRateDA();
            DataTable tmpData;

            /***生成条件***/
            string strWhere = "";
            // Filters are added only for non-blank text. Every clause starts with AND so it can
            // follow the always-true 1 > 0 predicate.
            if (this.strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempStr = strSearch;
                    tempStr = tempStr.Replace("{", "");
                    tempStr = tempStr.Replace("}", "");
                    tempStr = tempStr.Replace("[", "");
                    tempStr = tempStr.Replace("]", "");
                    // Braces and brackets are removed and pairs are split on commas, so a value
                    // that contains a comma is cut into separate pairs.
                    string[] tempStrData = tempStr.Split(',');
                    for (int i = 0; i < tempStrData.Length; i++)
                    {
                        // A pair with no colon throws IndexOutOfRangeException at index 1. A value
                        // with its own colon keeps only the part before it.
                        string[] tempStrColums = tempStrData[i].Split(':');
                        if (!tempStrColums[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Keys are compared with quotes removed, and unknown keys are ignored.
                            // Example: ["cus":"abc","no":""] adds A.CUSTOMERNAME LIKE '%abc%' and
                            // skips no because its value is empty.
                            switch (tempStrColums[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strWhere += String.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", tempStrColums[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strWhere += String.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", tempStrColums[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += String.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", tempStrColums[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strWhere += String.Format(" AND A.BILLNO LIKE '%{0}%'", tempStrColums[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSQLQuery = "";
            // Both numbers must be positive to page. Otherwise the else branch returns every
            // matching rate.
            if (this.iCurrentPage > 0 && this.iShowPage > 0)
            {
                if (this.iCurrentPage == 1)
                {
                    // {0} becomes "top n", so page 1 is simply the newest n rates by CREATETIME.
                    strSQLQuery = String.Format(" SELECT {0} A.GID,B.CODENAME,B.DESCRIPTION,A.VALUE,A.TYPE,CONVERT(varchar(11),A.STARTTIME,120) AS STARTTIME,CONVERT(varchar(11),A.ENDTIME,120) AS ENDTIME,D.NAME AS COMPANYNAME,C.SHOWNAME,A.CREATETIME " +
                                                   " FROM currency_exchange AS A INNER JOIN code_currency AS B ON A.CURRENCYID = B.GID " +
                                                   " LEFT JOIN [user] AS C ON A.CREATEUSER = C.GID LEFT JOIN [company] as D ON A.COMPANYID = D.GID " +
                                                   " WHERE 1 > 0 " + strWhere + " AND ISNULL(A.ISDELETE,0) <> 1 AND A.COMPANYID = '" + this.strCompanyID + "' " +
                                                   " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {

                    // Skip count versus page size: with show_page 50 and cur_page 3, strIddList is
                    // top 100 and strIdlist is top 50.
                    string strIddList = "top " + (this.iShowPage * (this.iCurrentPage - 1)).ToString();
                    string strIdlist = "top " + this.iShowPage.ToString();
                    // {0} is the page size and {1} the skip count. The inner query gathers the
                    // newest GIDs to skip, and the outer query takes the next page after excluding
                    // them. Both use the same filter and ordering, and if they differed pages
                    // would overlap or drop rows. strWhere follows the NOT IN predicate directly.
                    strSQLQuery = String.Format(" SELECT {0} A.GID,B.CODENAME,B.DESCRIPTION,A.VALUE,A.TYPE,CONVERT(varchar(11),A.STARTTIME,120) AS STARTTIME,CONVERT(varchar(11),A.ENDTIME,120) AS ENDTIME,D.NAME AS COMPANYNAME,C.SHOWNAME,A.CREATETIME " +
                                                " FROM currency_exchange AS A INNER JOIN code_currency AS B ON A.CURRENCYID = B.GID " +
                                                " LEFT JOIN [user] AS C ON A.CREATEUSER = C.GID LEFT JOIN [company] as D ON A.COMPANYID = D.GID " +
                                                " WHERE A.GID NOT IN " +
                                                " (SELECT {1} GID FROM currency_exchange WHERE 1 > 0 " + strWhere + " AND ISNULL(ISDELETE,0) <> 1 AND COMPANYID = '" + this.strCompanyID + "' " +
                                                " ORDER BY CREATETIME DESC ) " +
                                                 strWhere + " AND ISNULL(A.ISDELETE,0) <> 1 AND A.COMPANYID = '" + this.strCompanyID + "' ORDER BY A.CREATETIME DESC ", strIdlist, strIddList);
                }

            }
            else
            {
                // Unpaged form of the same SELECT, filter and ordering.
                strSQLQuery = " SELECT A.GID,B.CODENAME,B.DESCRIPTION,A.VALUE,A.TYPE,CONVERT(varchar(11),A.STARTTIME,120) AS STARTTIME,CONVERT(varchar(11),A.ENDTIME,120) AS ENDTIME,D.NAME AS COMPANYNAME,C.SHOWNAME,A.CREATETIME " +
                              " FROM currency_exchange AS A INNER JOIN code_currency AS B ON A.CURRENCYID = B.GID " +
                              " LEFT JOIN [user] AS C ON A.CREATEUSER = C.GID LEFT JOIN [company] as D ON A.COMPANYID = D.GID " +
                              " WHERE 1 > 0 " + strWhere + " AND ISNULL(A.ISDELETE,0) <> 1 AND A.COMPANYID = '" + this.strCompanyID + "' " +
                              " ORDER BY A.CREATETIME DESC ";
            }

            // The SELECT column order defines the output. Column 0 (GID) becomes each row's id,
            // and columns 1 onward become its data cells.
            tmpData = tmpExchangeRateDA.GetExcuteSql(strSQLQuery).Tables[0];
            StringBuilder tempStrList = new StringBuilder();
            // The result is a JavaScript object literal with unquoted keys, not strict JSON, for
            // example {rows:[{id:"g",data:["0","code",...]}]}. An empty result gives {rows:[]}.
            tempStrList.Append("{");
            tempStrList.Append("rows:[");
            for (int i = 0; i < tmpData.Rows.Count; i++)
            {
                tempStrList.Append("{id:\"" + tmpData.Rows[i][0].ToString() + "\",");
                tempStrList.Append("data:[");
                // A constant "0" fills the first grid cell, so data holds one more entry than
                // there are columns after GID.
                tempStrList.Append("\"0\",");
                for (int j = 1; j < tmpData.Columns.Count; j++)
                {
                    // The comma is left off after the last cell by comparing j with the final
                    // column index.
                    if (j == (tmpData.Columns.Count - 1))
                    {
                        tempStrList.Append("\"" + tmpData.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        tempStrList.Append("\"" + tmpData.Rows[i][j].ToString() + "\",");
                    }
                }
                // Row objects use the same rule: comma-separated, with no comma after the last
                // row.
                if (i == (tmpData.Rows.Count - 1))
                {
                    tempStrList.Append("]}");
                }
                else
                {
                    tempStrList.Append("]},");
                }
            }
            tempStrList.Append("]");
            tempStrList.Append("}");
            return tempStrList.ToString();
        }

        /// <summary>
        /// 获取汇率分页
        /// </summary>
        /// <returns></returns>
        private string GetRateListPageCount()
        {
            CalbeRo.EntityDA.ExchangeRateDA tmpExchangeRateDA = new EntityDA.ExchangeRateDA();
            // Same company and deletion rule as the list, where a null ISDELETE counts as not
            // deleted.
            string strSQL = "SELECT COUNT(*) FROM currency_exchange as A WHERE ISNULL(ISDELETE,0) <> 1 AND A.COMPANYID = '" + this.strCompanyID + "' ";
            string strwhere = ""; //定义查询条件变量
            // Parses the filter like GetRateList, but with unprefixed column names because only
            // currency_exchange is queried here.
            if (this.strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempStr = strSearch;
                    tempStr = tempStr.Replace("{", "");
                    tempStr = tempStr.Replace("}", "");
                    tempStr = tempStr.Replace("[", "");
                    tempStr = tempStr.Replace("]", "");
                    string[] tempStrData = tempStr.Split(',');
                    for (int i = 0; i < tempStrData.Length; i++)
                    {
                        string[] tempStrColums = tempStrData[i].Split(':');
                        if (!tempStrColums[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempStrColums[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strwhere += String.Format(" AND convert(char(10),SETTLETIME,120) >= '{0}' ", tempStrColums[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strwhere += String.Format(" AND convert(char(10),SETTLETIME,120) <= '{0}' ", tempStrColums[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strwhere += String.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", tempStrColums[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strwhere += String.Format(" AND BILLNO LIKE '%{0}%'", tempStrColums[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                    // The clauses begin with AND, so they extend the base WHERE without further
                    // joining.
                    strSQL += strwhere;
                }
            }

            // COUNT(*) always yields one row, so Rows[0][0] exists. It is written back as decimal
            // text.
            int intRowCount = int.Parse(tmpExchangeRateDA.GetExcuteSql(strSQL).Tables[0].Rows[0][0].ToString());
            return intRowCount.ToString();
        }
    }
}

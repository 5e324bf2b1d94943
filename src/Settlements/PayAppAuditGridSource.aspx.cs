/*
 * Serves grid data for auditing payment applications as JSON-like text written straight to the
 * response. Page_Load collects query values and the session user into fields, then picks a builder
 * by the lower-cased handle: payapptotal returns the amounts of one application, ordersearch lists
 * business orders, and feelist lists the fees of one business number. Both list builders parse a
 * flattened key:value search string the same way and turn it into extra SQL conditions, with
 * quotes doubled by SqlText. They also keep only bills whose workflow auditor is the session user.
 * Their rows come out as an id plus a data array that starts with a "0" cell.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;

namespace CalbeRo.Settlements
{
    public class PayAppAuditGridSource : System.Web.UI.Page
    {
        //处理句柄
        private string strHandle;
        //付款申请审核明细GID
        private string strPayAppGid;
        //搜索条件（json格式：含开船日期和关务公司）
        private string strSearchCondition;
        //登录用户ID
        private string strUserID;
        //账单中搜索条件：（json格式：含客户名称，费用代码,发票号）
        private string strFeeSearch;
        //业务编号
        private string strBSNO;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                // The handle is trimmed and lower-cased, so PayAppTotal and payapptotal choose the
                // same branch.
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            }
            if (Request.QueryString["payappid"] != null)
            {
                this.strPayAppGid = Request.QueryString["payappid"].ToString().Trim();
            }
            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                this.strSearchCondition = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }
            if (Session["USERID"] != null)
            {
                // With no user in session strUserID stays null, SqlText passes the null on, and
                // string.Format writes it as nothing, so the auditor test compares against an
                // empty string.
                this.strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["fsearch"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                this.strFeeSearch = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["fsearch"].ToString())));
            }
            if (Request.QueryString["bsno"] != null)
            {
                this.strBSNO = Request.QueryString["bsno"].ToString();
            }

            // No handle, an unknown handle, or a handle without its required parameter writes
            // nothing. The feelist branch requires fsearch but passes bsno, which may be null and
            // then matches A.BSNO against an empty string.
            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("payapptotal") && this.strPayAppGid != null)
                {
                    Response.Write(GetPayAppTotal());
                }
                else if (this.strHandle.Equals("ordersearch") && this.strSearchCondition != null)
                {
                    Response.Write(GetSeaeOrderBySearch(this.strSearchCondition));
                }
                else if (this.strHandle.Equals("feelist") && this.strFeeSearch != null)
                {
                    Response.Write(GetFeeList(this.strBSNO));
                }
            }
        }

        /// <summary>
        /// SQL字符串值转义（单引号）
        /// </summary>
        private static string SqlText(string tempValue)
        {
            // Doubles each single quote so a value stays inside its quoted SQL literal: a'b
            // becomes a''b. Null stays null.
            return tempValue == null ? null : tempValue.Replace("'", "''");
        }

        /// <summary>
        /// 获取付款申请的总数和已结算数
        /// </summary>
        private string GetPayAppTotal()
        {
            FeePaySettleApplicationDA feeDA = new FeePaySettleApplicationDA();
            // The SETTLERMB and SETTLEUSD output columns hold what is left after settlement, with
            // a missing settled amount counted as 0: AMOUNTRMB 1000 with SETTLERMB 300 gives 700,
            // and with SETTLERMB null gives 1000.
            string tempSQL = string.Format("SELECT GID,AMOUNTRMB,AMOUNTUSD,AMOUNTRMB-isnull(SETTLERMB,0) as SETTLERMB,AMOUNTUSD-isnull(SETTLEUSD,0) as SETTLEUSD FROM ch_fee_payapplication WHERE GID = '{0}'", SqlText(this.strPayAppGid));
            DataTable tempAppInfoTable = feeDA.GetDataSetBySql(tempSQL).Tables[0];
            //取出JSON
            StringBuilder jsonString = new StringBuilder();
            jsonString.Append("{");
            jsonString.Append("total:[");
            // Each row becomes one object, preceded by a comma except the first. The keys total
            // and id are written without quotes, so the text is a JavaScript object literal rather
            // than strict JSON, and rmbsettle and usdsettle carry the remaining amounts.
            for (int i = 0; i < tempAppInfoTable.Rows.Count; i++)
            {
                if (i == 0)
                {
                    jsonString.Append("{id:\"" + tempAppInfoTable.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    jsonString.Append(",{id:\"" + tempAppInfoTable.Rows[i][0].ToString() + "\",");
                }
                jsonString.Append("\"rmb\":\"" + tempAppInfoTable.Rows[i][1].ToString() + "\",");
                jsonString.Append("\"usd\":\"" + tempAppInfoTable.Rows[i][2].ToString() + "\",");
                jsonString.Append("\"rmbsettle\":\"" + tempAppInfoTable.Rows[i][3].ToString() + "\",");
                jsonString.Append("\"usdsettle\":\"" + tempAppInfoTable.Rows[i][4].ToString() + "\"}");
            }

            jsonString.Append("]");
            jsonString.Append("}");
            return jsonString.ToString();
        }

        /// <summary>
        /// 根据条件搜索业务工作单
        /// </summary>
        /// <param name="tempSearch">json格式的搜索条件</param>
        /// <returns></returns>
        public string GetSeaeOrderBySearch(string tempSearch)
        {
            string tempBillNo = ""; //提单号
            string tempGroupid = ""; //分组ID
            string tempUserID = "";//查法人用Userid
            // The search text is flattened by dropping all braces and brackets, split on commas
            // into items, and each item split on colons: [{"bno":"AB1","ves":"","bty":"1"}] yields
            // bno=AB1, an empty ves and bty=1. Every item must contain a colon, and a value
            // holding a comma or colon is cut there.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string tempS = tempSearch;
            string[] tempSS = tempS.Split(',');
            string tempSearchWhere = "";
            int IntBusType = 0;
            for (int i = 0; i < tempSS.Length; i++)
            {
                string[] tempSSS = tempSS[i].Split(':');
                // Items with an empty value are skipped, so ves in that example adds no condition.
                if (tempSSS[1].Replace("\"", "").Trim().Equals(""))
                {
                    continue;
                }
                // Keys are matched after their quotes are removed; keys not listed here are
                // ignored.
                switch (tempSSS[0].Replace("\"", ""))
                {
                    case "bno": //委托编号、提单号、报关单号
                        // One search text matches any of the five reference columns as a
                        // substring.
                        tempSearchWhere = tempSearchWhere + string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", SqlText(tempSSS[1].Replace("\"", "")));
                        break;
                    case "bt"://开船日期从
                        tempSearchWhere = tempSearchWhere + string.Format(" AND ETD >= '{0}' ", SqlText(tempSSS[1].Replace("\"", "")));
                        break;
                    case "et"://开船日期至
                        tempSearchWhere = tempSearchWhere + string.Format(" AND ETD <= '{0}' ", SqlText(tempSSS[1].Replace("\"", "")));
                        break;
                    case "ves"://船名
                        tempSearchWhere = tempSearchWhere + string.Format(" AND VESSEL LIKE '%{0}%' ", SqlText(tempSSS[1].Replace("\"", "")));
                        break;
                    case "voy"://航次
                        tempSearchWhere = tempSearchWhere + string.Format(" AND VOYNO LIKE '%{0}%' ", SqlText(tempSSS[1].Replace("\"", "")));
                        break;
                    case "id"://分组ID
                        tempGroupid = tempSSS[1].Replace("\"", "");
                        break;
                    case "billno"://提单号
                        tempBillNo = tempSSS[1].Replace("\"", "");
                        break;
                    case "user"://用户
                        tempUserID = tempSSS[1].Replace("\"", "");
                        break;
                    case "bty":
                        // bty must be an integer; a value such as x makes int.Parse throw.
                        IntBusType = int.Parse(tempSSS[1].Replace("\"", ""));
                        break;
                }

            }
            FeeSettlementDA feeDA = new FeeSettlementDA();

            //业务类型
            string yshow = "";
            // 0 and any value without a case, such as 10, add no business-type filter; the other
            // values restrict OPLBNAME to one fixed type name.
            switch (IntBusType)
            {
                case 0:
                    yshow = "";
                    break;
                case 1://海运出口
                    yshow = " and OPLBNAME='海运出口' ";
                    break;
                case 2://海运进口
                    yshow = " and OPLBNAME='海运进口' ";
                    break;
                case 3://空运出口
                    yshow = " and OPLBNAME='空运出口' ";
                    break;
                case 4://空运进口
                    yshow = " and OPLBNAME='空运进口' ";
                    break;
                case 5://陆运托运
                    yshow = " and OPLBNAME='陆运托运' ";
                    break;
                case 6://仓储费
                    yshow = " and OPLBNAME='仓储费' ";
                    break;
                case 7://仓储入库
                    yshow = " and OPLBNAME='仓储入库' ";
                    break;
                case 8://仓储出库
                    yshow = " and OPLBNAME='仓储出库' ";
                    break;
                case 9://陆运派车
                    yshow = " and OPLBNAME='陆运派车' ";
                    break;
                case 11://报关
                    yshow = " and OPLBNAME='报关业务' ";
                    break;
                case 12://大宗散货
                    yshow = " and OPLBNAME='大宗散货' ";
                    break;
            }

            // The always-true 1 > 0 lets every added filter begin with AND. An order is kept when
            // its BSNO has a fee with FEESTATUS 8 or 0 that links through ch_fee_do to the given
            // bill number, and through workflow_do to the session user as auditor. tempSearchWhere
            // is joined into the format string before formatting, so braces in it would be read as
            // placeholders; stripping them from the search text earlier keeps them out.
            string tempStr = string.Format(" SELECT BSNO,OPLBNAME, CUSTOMERNAME,MBLNO,HBLNO,CUSTOMNO FROM VW_Settlement WHERE 1 > 0 AND  BSNO IN (SELECT A.BSNO FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID INNER JOIN workflow_do as C ON B.BILLNO = C.BILLNO  WHERE (A.FEESTATUS = 8 OR A.FEESTATUS = 0) AND B.BILLNO = '{0}' AND C.AUDITOR = '{1}') {2}" + tempSearchWhere, SqlText(tempBillNo), SqlText(this.strUserID), yshow);

            DataTable tempDT = feeDA.GetExcuteSql(tempStr).Tables[0];
            //取出JSON
            StringBuilder jsonString = new StringBuilder();
            jsonString.Append("{");
            jsonString.Append("rows:[");
            // Each row is written as
            // {id:"BSNO",data:["0",OPLBNAME,CUSTOMERNAME,MBLNO,HBLNO,CUSTOMNO]}: column 0 becomes
            // the id and is left out of data, and every data value is escaped for a JavaScript
            // string.
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                jsonString.Append("{id:\"" + tempDT.Rows[i][0].ToString() + "\","); //业务编号
                jsonString.Append("data:[");
                jsonString.Append("\"0\",");
                for (int j = 1; j < tempDT.Columns.Count; j++)
                {
                    if (j == tempDT.Columns.Count - 1)
                    {
                        jsonString.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        jsonString.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\",");
                    }
                }

                // Commas go between rows but not after the last, so three rows end ]}, ]}, and ]}
                // before the closing bracket.
                if (i == tempDT.Rows.Count - 1)
                {
                    jsonString.Append("]}");
                }
                else
                {
                    jsonString.Append("]},");
                }
            }

            jsonString.Append("]");
            jsonString.Append("}");
            return jsonString.ToString();
        }

        /// <summary>
        /// 根据条件获取费用明细（账单）
        /// </summary>
        /// <returns></returns>
        public string GetFeeList(string tempBSNO)
        {
            FeeSettlementDA feeDA = new FeeSettlementDA();
            DataTable tempDT;
            string tempSearchWhere = "";
            string tempBillNo = "";//提单号
            string tempUserID = "";//查法人用Userid
            #region tempSearchWhere
            // The filters come from the strFeeSearch field, not from a parameter; a null or blank
            // value leaves only the bill, business number and auditor conditions.
            if (this.strFeeSearch != null)
            {
                if (!this.strFeeSearch.Trim().Equals(""))
                {
                    //处理JSON格式的搜索字符串
                    string tempSearch = this.strFeeSearch;
                    tempSearch = tempSearch.Replace("{", "");
                    tempSearch = tempSearch.Replace("}", "");
                    tempSearch = tempSearch.Replace("[", "");
                    tempSearch = tempSearch.Replace("]", "");
                    string tempS = tempSearch;
                    string[] tempSS = tempS.Split(',');
                    for (int i = 0; i < tempSS.Length; i++)
                    {
                        string[] tempSSS = tempSS[i].Split(':');
                        if (tempSSS[1].Replace("\"", "").Trim().Equals(""))
                        {
                            continue;
                        }
                        switch (tempSSS[0].Replace("\"", ""))
                        {
                            case "cus": //客户
                                tempSearchWhere = tempSearchWhere + string.Format(" AND B.CUSTOMERNAME LIKE '%{0}%' ", SqlText(tempSSS[1].Replace("\"", "")));
                                break;
                            case "fnm":
                                if (!tempSSS[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    // -1 marks a value that did not parse as an integer:
                                    // fnm=freight fails to parse and adds a FEENAME substring
                                    // filter, while fnm=5 parses and adds no filter.
                                    int tempType = -1;
                                    try
                                    {
                                        tempType = int.Parse(tempSSS[1].Replace("\"", "").Trim());
                                    }
                                    catch
                                    {

                                    }
                                    if (tempType == -1)
                                    {
                                        tempSearchWhere = tempSearchWhere + string.Format(" AND A.FEENAME LIKE '%{0}%' ", SqlText(tempSSS[1].Replace("\"", "")));
                                    }
                                }
                                break;
                            case "fty":
                                // fty must be an integer; only values above 0 filter, and the
                                // number is written into the SQL without quotes.
                                int tempIntType = int.Parse(tempSSS[1].Replace("\"", "").Trim());
                                if (tempIntType > 0)
                                {
                                    tempSearchWhere = tempSearchWhere + string.Format(" AND A.FEETYPE = {0}", tempIntType);
                                }
                                break;
                            case "cur":
                                // cur 1 limits rows to RMB and 2 to USD; any other integer adds no
                                // currency filter.
                                int tempCur = int.Parse(tempSSS[1].Replace("\"", "").Trim());
                                if (tempCur == 1)
                                {
                                    tempSearchWhere = tempSearchWhere + string.Format(" AND B.CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (tempCur == 2)
                                {
                                    tempSearchWhere = tempSearchWhere + string.Format(" AND B.CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;
                            case "billno":
                                tempBillNo = tempSSS[1].Replace("\"", "").Trim();
                                break;
                            case "user"://用户
                                tempUserID = tempSSS[1].Replace("\"", "").Trim();
                                break;
                            default:
                                break;
                        }

                    }
                }
            }
            #endregion

            // Lists category 4 fees on the given bill and business number where a workflow row
            // names the session user as auditor. The last column is the open amount AMOUNT -
            // DOAMOUNT, for example 500 - 200 = 300. As in the order search, tempSearchWhere
            // becomes part of the format string. The result passes through getStatusNameTable, so
            // FEETYPE arrives as text.
            tempDT = getStatusNameTable(feeDA.GetExcuteSql(string.Format(" SELECT A.GID,A.FEETYPE,B.CUSTOMERNAME,A.FEENAME,B.CURRENCY,B.AMOUNT,B.DOAMOUNT,B.AMOUNT - B.DOAMOUNT " +
                " FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID " +
                " WHERE BILLNO = '{0}' AND A.BSNO = '{1}' AND CATEGORY = 4 " +
                " AND EXISTS (SELECT 1 FROM workflow_do as C WHERE C.BILLNO = B.BILLNO AND C.AUDITOR = '{2}') " + tempSearchWhere, SqlText(tempBillNo), SqlText(tempBSNO), SqlText(this.strUserID))).Tables[0]);

            //取出JSON
            StringBuilder jsonString = new StringBuilder();
            jsonString.Append("{");
            jsonString.Append("rows:[");
            // Rows use the same id and data shape as the order search: the fee GID is the id, and
            // data holds "0", fee type text, customer, fee name, currency, amount, done amount and
            // open amount.
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                jsonString.Append("{id:\"" + tempDT.Rows[i][0].ToString() + "\","); //费用GID
                jsonString.Append("data:[");
                jsonString.Append("\"0\",");
                for (int j = 1; j < tempDT.Columns.Count; j++)
                {
                    if (j == tempDT.Columns.Count - 1)
                    {
                        jsonString.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        jsonString.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\",");
                    }
                }

                if (i == tempDT.Rows.Count - 1)
                {
                    jsonString.Append("]}");
                }
                else
                {
                    jsonString.Append("]},");
                }
            }

            jsonString.Append("]");
            jsonString.Append("}");
            return jsonString.ToString();
        }

        /// <summary>
        /// 根据费用性质（收/付）获取费用类型显示
        /// </summary>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Builds a copy of the table in which FEETYPE is a string column: 1 becomes 收, 2
            // becomes 付, and any other integer becomes an empty string. Other columns are copied
            // with their types and values.
            DataTable tempDT1 = tempTable;
            DataTable tempDT = new DataTable();
            bool Isa = true;
            for (int i = 0; i < tempDT1.Rows.Count; i++)
            {
                // The columns are created while handling the first row, so an input with no rows
                // returns a table with no columns.
                if (Isa == true)
                {
                    for (int j = 0; j < tempDT1.Columns.Count; j++)
                    {
                        if (tempDT1.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = tempDT1.Columns[j].ColumnName;
                            tempColumn.DataType = Type.GetType("System.String");
                            tempDT.Columns.Add(tempColumn);
                        }
                        else
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = tempDT1.Columns[j].ColumnName;
                            tempColumn.DataType = tempDT1.Columns[j].DataType;
                            tempDT.Columns.Add(tempColumn);
                        }
                    }
                    Isa = false;
                }
                DataRow tempNewRow = tempDT.NewRow();
                for (int k = 0; k < tempDT1.Columns.Count; k++)
                {
                    if (tempDT1.Columns[k].ColumnName.Equals("FEETYPE"))
                    {
                        // FEETYPE must hold integer text; a null value gives an empty string and
                        // int.Parse throws.
                        int tempFeeType = int.Parse(tempDT1.Rows[i][k].ToString());
                        string tempFayShow = "";
                        switch (tempFeeType)
                        {
                            case 1:
                                tempFayShow = "收";
                                break;
                            case 2:
                                tempFayShow = "付";
                                break;
                        }
                        tempNewRow[tempDT1.Columns[k].ColumnName] = tempFayShow;
                    }
                    else
                    {
                        tempNewRow[tempDT1.Columns[k].ColumnName] = tempDT1.Rows[i][k];
                    }
                }
                tempDT.Rows.Add(tempNewRow);
            }
            return tempDT;
        }
    }
}

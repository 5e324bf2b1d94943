/*
 * Serves the AJAX requests of the CBM-billed outbound edit screen. Page_Load copies session values
 * and query-string parameters into fields, then picks one handler from the "handle" value and
 * writes that handler's result straight to the response. Handlers build grid row text from wms_in
 * or wms_out_detail, build an XML list of goods codes, lock or unlock outbound records through
 * WmsOutDA, count locked records, or delete an outbound record in one transaction that first
 * returns its quantities to stock. Every handler reads its inputs from the fields Page_Load fills,
 * so those fields must be set before any handler runs.
 */
using System;
using System.Text;
using System.Data;
using CalbeRo.EntityDA;
using System.Collections;
using CalbeRo.Models;
using System.Collections.Generic;
using WebSqlHelper;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml;

namespace CalbeRo.ZenmerioFee
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// 仓储服务中，按CBM计费的入账明细
    /// </summary>
    public class WmsOutEditCBMGridSource : System.Web.UI.Page
    {
        #region Page_Load
        private const int iResult = -99;
        /// <summary>
        /// Parameter name for the gid used by SQL_DELETE_FEE_BY_GID.
        /// </summary>
        private const string PARM_FEE_GID = "@gid";
        /// <summary>
        /// Parameter name for the business number used by SQL_UPDATE_FEE_PROFIT_PRECENT.
        /// </summary>
        private const string PARM_FEEPROFIT_BSNO = "@bsno";
        private const string SQL_UPDATE_FEE_PROFIT_PRECENT = " UPDATE fee_gain SET PROFITRATE = A.PROFITRATE FROM ( SELECT BSNO,(CAST(CAST(CASE WHEN CRTTL=0 THEN 0 ELSE (ROUND(TTLPROFIT/CRTTL,4))*100 END as decimal(18,2)) as varchar(20))+'%') as PROFITRATE FROM fee_gain WHERE BSNO = @bsno )as A WHERE fee_gain.BSNO = A.BSNO";
        private const string SQL_DELETE_FEE_BY_GID = "DELETE FROM ch_fee WHERE GID = @gid";

        /// <summary>
        /// Filled by decimal.Parse from the "outnums" query value, so a value that is not numeric
        /// throws before any handler runs.
        /// </summary>
        private decimal outnums = 0;
        /// <summary>
        /// Filled by int.Parse from "feedays", so it has the same throw-on-bad-input rule as
        /// outnums.
        /// </summary>
        private int feedays = 0;
        private string strtb = "";
        private string linkgid = "";
        /// <summary>
        /// Comma-separated gids or business numbers from the "gids" query value, trimmed. It stays
        /// empty when the value is absent or blank. The lock, unlock and count handlers turn it
        /// into a quoted SQL IN list.
        /// </summary>
        public string strgids = "";
        /// <summary>
        /// 调整费率gid
        /// </summary>
        private string strRateGid;
        private string strHandle;
        private string strUserID;
        /// <summary>
        /// 客户信息
        /// </summary>
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Page number for getfpk2 paging, starting at 1. An absent value gives 0, which switches
        /// paging off.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Page size for getfpk2. An absent value gives 0, which also switches paging off.
        /// </summary>
        private int iShowPage;
        private string strSearch;
        private string strbsno;
        private string strwmsoutgid;
        private string strcustomer;
        private string strcustid;
        private string stropseaibsno;
        private string strwmsoutbsno;
        /// <summary>
        /// Running total text read by SumJs. A blank value counts as 0.
        /// </summary>
        private string strsum;
        /// <summary>
        /// Amount that SumJs adds to or subtracts from the running total. It must parse as a
        /// decimal.
        /// </summary>
        private string strnum;
        /// <summary>
        /// Either "check" (add) or "uncheck" (subtract) for SumJs. Any other value leaves the total
        /// unchanged.
        /// </summary>
        private string strmode;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is read only when present. A missing USERID leaves strUserID
            // null, and that null is what setislock2 and setnotlock2 receive.
            if (Session["USERID"] != null) { strUserID = Session["USERID"].ToString(); }
            if (Session["SHOWNAME"] != null) { strShowName = Session["SHOWNAME"].ToString(); }
            if (Session["COMPANYID"] != null) { strCompanyID = Session["COMPANYID"].ToString(); }
            if (Session["DEPTNAME"] != null) { strDeptName = Session["DEPTNAME"].ToString(); }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }

            if (Request.QueryString["bsno"] != null)
            {
                strbsno = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["tb"] != null)
            {
                strtb = Request.QueryString["tb"].ToString();
            }
            if (Request.QueryString["linkgid"] != null)
            {
                linkgid = Request.QueryString["linkgid"].ToString();
            }
            if (Request.QueryString["outnums"] != null)
            {
                // decimal.Parse is not wrapped in a try, so non-numeric input ends the request
                // with an exception.
                outnums = decimal.Parse(Request.QueryString["outnums"].ToString());
            }
            if (Request.QueryString["feedays"] != null)
            {
                feedays = int.Parse(Request.QueryString["feedays"].ToString());
            }
            if (Request.QueryString["wmsoutgid"] != null)
            {
                strwmsoutgid = Request.QueryString["wmsoutgid"].ToString();
            }
            if (Request.QueryString["wmsoutbsno"] != null)
            {
                strwmsoutbsno = Request.QueryString["wmsoutbsno"].ToString();
            }
            if (Request.QueryString["opseaibsno"] != null)
            {
                stropseaibsno = Request.QueryString["opseaibsno"].ToString();
            }
            if (Request.QueryString["custid"] != null)
            {
                strcustid = Request.QueryString["custid"].ToString();
            }
            if (Request.QueryString["gid"] != null)
            {
                strRateGid = Request.QueryString["gid"].ToString();
            }

            if (Request.QueryString["cus"] != null)
            {
                UnicodeEncoding converter = new UnicodeEncoding();
                strcustomer = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["cus"].ToString())));
            }
            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding converter = new UnicodeEncoding();
                strSearch = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // The value is trimmed before int.Parse, so padded numbers are accepted, but
                // non-numeric text throws.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            if (Request.QueryString["sum"] != null)
            {
                strsum = Request.QueryString["sum"].ToString();
            }
            if (Request.QueryString["num"] != null)
            {
                strnum = Request.QueryString["num"].ToString();
            }
            if (Request.QueryString["mode"] != null)
            {
                strmode = Request.QueryString["mode"].ToString();
            }
            // A blank "gids" value is ignored, so strgids keeps its empty default.
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }


            // Only the handle values listed below produce output here. A missing or unknown handle
            // writes nothing from this method.
            if (strHandle != null)
            {
                if (strHandle == "goodslist")
                {
                    XmlDocument xmldoc = GetDoc();
                    // Only this branch sets an XML content type. The other handlers write plain
                    // strings under the page's default content type.
                    Response.ContentType = "text/xml";
                    Response.Write(xmldoc.OuterXml.ToString());
                }
                else if (strHandle == "wmsinlist")
                {
                    Response.Write(GetWmsInList());
                }
                else if (strHandle == "wmsinlistedit")
                {
                    Response.Write(GetWmsInListEdit());
                }
                else if (strHandle == "deletewmsout")
                {
                    // Writes 1 after a committed delete. A failure is rethrown from
                    // DeleteWmsOutByGid, so it surfaces as an exception instead of a number.
                    Response.Write(DeleteWmsOutByGid(strwmsoutgid));
                }
                else if (strHandle == "islock")
                {
                    Response.Write(setislock());
                }
                else if (strHandle == "notlock")
                {
                    Response.Write(setnotlock());
                }
                else if (strHandle == "getislock")
                {
                    Response.Write(getislock());
                }
                else if (strHandle == "getiswmsin")
                {
                    Response.Write(getiswmsin());
                }
                else if (strHandle == "getCustomno")
                {
                    // This branch requires an "id" query value; it calls ToString on it without a
                    // null check.
                    string gid = Request.QueryString["id"].ToString();
                    Response.Write(getCustomno(gid));
                }
            }
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a single-quoted SQL literal;
            // for example, O'Neil becomes O''Neil. Null becomes an empty string, so callers never
            // pass null into their string building.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 根据gid获取客户编号
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string getCustomno(string id)
        {
            // Finds the wms_in row with this gid, follows its ASSOCIATEDNO to the wms header, and
            // returns that header's CUSTOMNO as text through GetStrSQL. A null id throws at Trim.
            string strSql = "select top 1 CUSTOMNO from wms where gid=(select top 1 ASSOCIATEDNO from wms_in where gid='" + SqlValue(id.Trim()) + "')";
            T_ALL_DA sddal = new T_ALL_DA();
            string strnums = sddal.GetStrSQL("CUSTOMNO", strSql);
            return strnums;
        }

        private string getiswmsin()
        {
            // Turns the gid list into a quoted IN list; for example, A1,B2 becomes 'A1','B2'. An
            // empty strgids becomes '', which matches only empty values.
            string gids = "'" + SqlValue(strgids).Replace(",", "','") + "'";
            T_ALL_DA sddal = new T_ALL_DA();
            // Counts outbound records, matched by gid or bsno, that are transfers (ISCHANGE = 1)
            // and whose new wms header (ingidnew) is locked. ASSOCIATEDNO values starting with
            // topseailcl are excluded. The count is returned as text.
            string strSql = "select count(gid) nums from (SELECT o.GID,o.REMARK,o.bsno FROM wms AS i INNER JOIN wms_out AS o ON i.ASSOCIATEDNO = o.ASSOCIATEDNO AND o.ingidnew = i.gid AND o.ISCHANGE = 1 and o.ASSOCIATEDNO not like 'topseailcl%' and i.ISLOCK=1) as a where gid in (" + gids + ") or bsno in (" + gids + ") ";
            string strnums = sddal.GetStrSQL("nums", strSql);
            return strnums;
        }

        private string getislock()
        {
            string gids = "'" + SqlValue(strgids).Replace(",", "','") + "'";
            T_ALL_DA sddal = new T_ALL_DA();
            // Counts the selected wms_out rows, matched by gid or bsno, that are already locked.
            // The count is returned as text.
            string strnums = sddal.GetStrSQL("nums", "select count(gid) nums from wms_out where ISLOCK=1 and (gid in (" + gids + ") or bsno in (" + gids + "))");
            return strnums;
        }

        private string setnotlock()
        {
            // Uses the same quoted-list building as getislock; each selected value can match
            // either a bsno or a WMSOUTBSNO in ch_fee.
            string gids = "'" + SqlValue(strgids).Replace(",", "','") + "'";
            T_ALL_DA sddal = new T_ALL_DA();
            // First guard: counts linked fees that are invoiced, audited, have a nonzero
            // ORDERINVOICE, carry a DEBITNO, or have a FEESTATUS other than 0 or 1. Any such fee
            // blocks unlocking.
            string strnums = sddal.GetStrSQL("nums", "select count(gid) nums from ch_fee where (bsno in (" + gids + ") or WMSOUTBSNO in (" + gids + ")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))");
            if (strnums.Trim() == "0")
            {
                // Second guard, reached only when the first count is "0": counts ch_fee_do rows
                // that reference any fee of the selected records. A nonzero count also blocks
                // unlocking.
                strnums = sddal.GetStrSQL("nums", "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where (bsno in (" + gids + ") or WMSOUTBSNO in (" + gids + ")))");
                if (strnums.Trim() == "0")
                {
                    WmsOutDA sdda = new WmsOutDA();
                    // setnotlock2 runs only when both counts are exactly "0". A negative result
                    // gives the generic retry message, and any other result falls through to the
                    // empty success string.
                    int iresult = sdda.setnotlock2(strgids, strUserID);

                    if (iresult < 0)
                    {
                        return "操作有误，请重新操作！";
                    }
                }
                else
                {
                    return "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
                }
            }
            else
            {
                return "有“未申请开票、未开发票、未对帐”的入账数据，不允许取消入账，请重新操作！";
            }

            return "";
        }
        /// <summary>
        /// 设置入账
        /// </summary>
        /// <returns></returns>
        private string setislock()
        {
            // Locks the selected records for the current user. A negative result from setislock2
            // gives the retry message; otherwise an empty string signals success.
            WmsOutDA sddal = new WmsOutDA();
            int iresult = sddal.setislock2(strgids, strUserID);
            if (iresult < 0)
            {
                return "操作有误，请重新操作！";
            }
            else
                return "";
        }
        #region 统计
        /// <summary>
        /// 计算合计
        /// </summary>
        /// <returns></returns>
        private string getfpk2()
        {
            WmsRateDA sddal = new WmsRateDA();
            DataTable dt;

            StringBuilder strwhere = new StringBuilder();
            string strorder = "";

            // strSearch is a flattened object such as {"cus":"abc","goods":"x"}. Braces and
            // brackets are stripped, the text is split on commas and then on colons, and quotes
            // are removed from keys and values. Values therefore must not contain commas or
            // colons, and an entry without a colon throws at row[1].
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string temparam = strSearch;

                    temparam = temparam.Replace("{", "");
                    temparam = temparam.Replace("}", "");
                    temparam = temparam.Replace("[", "");
                    temparam = temparam.Replace("]", "");

                    string[] rows = temparam.Split(',');

                    for (int i = 0; i < rows.Length; i++)
                    {
                        string[] row = rows[i].Split(':');
                        // Keys whose value is blank add no condition. Unknown keys are ignored by
                        // the switch.
                        if (!row[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (row[0].Replace("\"", ""))
                            {
                                case "bt":

                                    // bt and et bound DODATE inclusively and are compared as
                                    // quoted literals.
                                    strwhere.Append(string.Format(" AND a.DODATE >= '{0}' ", SqlValue(row[1].Replace("\"", ""))));
                                    break;
                                case "et":

                                    strwhere.Append(string.Format(" AND a.DODATE <= '{0}' ", SqlValue(row[1].Replace("\"", ""))));
                                    break;
                                case "cus":
                                    strwhere.Append(string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SqlValue(row[1].Replace("\"", ""))));
                                    break;
                                case "bsno":
                                    // Matches either an ASSOCIATEDNO that is the bsno of an
                                    // op_zenmerio or op_seae record whose mblno contains the text,
                                    // or a wms_out bsno that itself contains the text.
                                    strwhere.Append(
                                        string.Format(
                                            " AND (a.ASSOCIATEDNO in ((select bsno from op_zenmerio where mblno like '%{0}%') union"
                                            + " all (select bsno from op_seae where mblno like '%{0}%')) or a.bsno like '%{0}%')",
                                            SqlValue(row[1].Replace("\"", ""))));
                                    break;
                                case "goods":
                                    strwhere.Append(string.Format(" AND a.GOODSNAME like '%{0}%' ", SqlValue(row[1].Replace("\"", ""))));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // This branch runs only when there is no search at all. A null strbsno still
                // passes this test, and SqlValue turns it into like '%%', which matches every
                // non-null ASSOCIATEDNO.
                if (strbsno != "")
                {
                    strwhere.Append(string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlValue(strbsno)));
                }

            }

            string strtop = "";
            string strbottom = "";
            string strquery = "";

            // Paging needs both the page number and the page size above 0. The rows are ordered by
            // GOODSNAME descending.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strquery = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT {0} * from wms_out a where 1=1 {1} {2} ORDER BY a.GOODSNAME DESC) as z ", "top " + iShowPage.ToString(), strorder, strwhere.ToString()
                                                                );
                }
                else
                {
                    // For later pages, the first size*(page-1) gids are excluded and the next
                    // page's rows are summed. For example, size 20 and page 3 skip the top 40 rows
                    // and total the next 20.
                    strtop = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strbottom = "top " + iShowPage.ToString();

                    strquery = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT {0} * from wms_out a WHERE 1=1 and a.GID NOT IN (SELECT {1} a.GID from wms_out a  WHERE 1=1 {2} {3} ORDER BY a.GOODSNAME DESC ) {2} {3} ORDER BY a.GOODSNAME DESC) as z ", strbottom,
                                        strtop, strorder, strwhere.ToString()
                                        );
                }
            }
            else
            {
                // Without valid paging, the inner query uses 1<0, so no row matches and every
                // isnull(sum) gives 0. The result is then "0,0,0,0,0,0".
                strquery = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT {0} * from wms_out a where 1<0 {1} {2} ORDER BY a.GOODSNAME DESC) as z ", "top " + iShowPage.ToString(), strorder, strwhere.ToString()
                    );
            }

            dt = sddal.GetExcuteSql(strquery).Tables[0];
            // Returns the six sums joined by commas in the order GOODSOUTFEE, GOODSOUTFEEAP,
            // ARFEE, APFEE, GOODSPACKPFSL, GOODSPFSL.
            string strreturn = dt.Rows[0][0].ToString().Trim() + "," + dt.Rows[0][1].ToString().Trim() + "," + dt.Rows[0][2].ToString().Trim() + "," + dt.Rows[0][3].ToString().Trim() + "," + dt.Rows[0][4].ToString().Trim() + "," + dt.Rows[0][5].ToString().Trim();

            return strreturn;
        }
        /// <summary>
        /// 统计计算
        /// </summary>
        /// <returns></returns>
        private string SumJs()
        {
            decimal sumpfsl = 0;
            decimal pfsl = 0;
            // A blank running total counts as 0.
            if (strsum.Trim().Equals("") || strsum.Equals(null))
            {
                sumpfsl = 0;
            }
            else
            {
                sumpfsl = decimal.Parse(strsum);
            }

            pfsl = decimal.Parse(strnum);

            if (strmode == "check")
            {
                // For check, the amount is added. For uncheck, it is subtracted but never below 0:
                // a total of 8 and an amount of 5 give 3, while a total of 5 and an amount of 8
                // give 0.
                sumpfsl += pfsl;
            }
            else if (strmode == "uncheck")
            {
                if (sumpfsl > pfsl)
                {
                    sumpfsl -= pfsl;
                }
                else
                {
                    sumpfsl = 0;
                }
            }
            // Wraps the result as {"totals":[{"sum":X}]}, with the decimal written by ToString
            // under the current culture.
            StringBuilder sbxml = new StringBuilder();
            sbxml.Append("{");
            sbxml.Append("\"totals\":");
            sbxml.Append("[");
            sbxml.Append("{");
            sbxml.Append("\"sum\":" + sumpfsl.ToString());
            sbxml.Append("}");
            sbxml.Append("]");
            sbxml.Append("}");
            return sbxml.ToString();
        }
        #endregion

        #region 下拉菜单

        public string BuildXML()
        {
            // This local strbsno hides the field of the same name and is never empty, so the goods
            // rows are always added. Because addType is 0, the complete element gets no add
            // attribute.
            string strbsno = "0";
            int addType = 0;


            StringBuilder sbxml = new StringBuilder();
            /**
            * 'complete'返回数据格式
            * <complete add="true or false">
            *    <option value="③value">①name</option>
            * </complete>
            * ① 选项显示的文字
            * ② 是否是第一层括号,操作类型,true为第一层括号，一般用xmlReader.Add(complete) 为第二层括号,一般用xmlReader.Add(Option)
            * ③ 取得值
            */
            sbxml.Append("<?xml version=\"1.0\" ?>");
            sbxml.AppendFormat("<complete{0}>", (addType == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strbsno))
            {
                string strvalue;
                T_ALL_DA sddal = new T_ALL_DA();
                DataSet ds = sddal.GetTCodeGoods();
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Goods rows whose code and name are both blank are skipped. Each option
                        // uses the code as its value and "CODE | NAME" as its text.
                        if (dr["GOODCODE"].ToString().Trim() != "" || dr["GOODNAME"].ToString().Trim() != "")
                        {
                            strvalue = dr["GOODCODE"].ToString().Trim() + " | " + dr["GOODNAME"].ToString().Trim();
                            sbxml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["GOODCODE"].ToString().Trim(), strvalue);
                        }
                    }
                }
            }
            // An empty option is appended after all the goods rows.
            sbxml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sbxml.Append("</complete>");
            // Every & in the finished string becomes &amp; so that LoadXml accepts names
            // containing ampersands. The markup itself contains none, so only data is affected.
            return sbxml.ToString().Replace("&", "&amp;");
        }


        /**
        * 为XML添加内容
        * 返回:成功,失败
        **/
        public XmlDocument GetDoc()
        {
            XmlDocument xmldoc = new XmlDocument();
            string strXML = BuildXML();
            // If LoadXml fails, the exception is discarded and an empty XmlDocument is returned,
            // whose OuterXml is an empty string.
            try
            {
                xmldoc.LoadXml(strXML);
            }
            catch (Exception)
            {
            }
            return xmldoc;
        }

        #endregion

        /// <summary>
        /// Lists the not-deleted, locked wms_in rows that have stock left and are charged by CBM,
        /// as candidate lines for a new outbound. The outbound quantity and fee columns start at 0.
        /// </summary>
        private string GetWmsInList()
        {
            WmsInDA sddal = new WmsInDA();
            DataTable dt;

            StringBuilder sb = new StringBuilder();

            string strsql = "";
            string strwhere = "";
            string temp_str;

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // The search text is parsed the same way as in getfpk2: strip the brackets,
                    // split on commas and colons, and drop the quotes.
                    string temparam = strSearch;

                    temparam = temparam.Replace("{", "");
                    temparam = temparam.Replace("}", "");
                    temparam = temparam.Replace("[", "");
                    temparam = temparam.Replace("]", "");

                    string[] rows = temparam.Split(',');

                    for (int i = 0; i < rows.Length; i++)
                    {
                        string[] row = rows[i].Split(':');
                        if (!row[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (row[0].Replace("\"", ""))
                            {
                                case "opseaibsno":
                                    // opseaibsno matches wms_in rows whose wms header has that
                                    // ASSOCIATEDNO.
                                    strwhere += string.Format(" AND ASSOCIATEDNO in (select gid from wms where ASSOCIATEDNO = '{0}') ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "cus":

                                    strwhere += string.Format(" AND CLIENTNAME like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "blno":

                                    strwhere += string.Format(" AND BLNO like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "goodsmodel":

                                    strwhere += string.Format(" AND goodsmodel like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "GOODSSTANDARD":

                                    strwhere += string.Format(" AND GOODSSTANDARD like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "wmsno":

                                    strwhere += string.Format(" AND BSNO like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;

                                case "store":

                                    strwhere += string.Format(" AND STORAGENAME like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no search and no bsno, 0>1 returns no rows. A search string that is present
                // but blank adds no filter, so every CBM row is listed.
                if (strbsno != null && !strbsno.Equals(""))
                {
                    strwhere += string.Format(" AND ASSOCIATEDNO in (select gid from wms where ASSOCIATEDNO = '{0}') ", SqlValue(strbsno));
                }
                else
                {
                    strwhere += " and 0>1";
                }
            }
            // The CBM charge unit is always required, whichever branch ran above.
            strwhere += " and CHARGEUNIT='CBM'";

            temp_str = "";

            // GOODSKGS is GOODSSTOCK/GOODSPACKSTOCK to 4 decimals; the GOODSPACKSTOCK<>0 condition
            // keeps the divisor nonzero, so 12.5/5 gives 2.5000. newid() gives each row a fresh
            // detail gid. The _EDIT columns equal the current stock.
            strsql = string.Format(" SELECT GID,CLIENTNAME,BLNO,BSNO,convert(char(10),DODATE,120) DODATE,STARTBILLINGDATE=(select convert(char(10),STARTBILLINGDATE,120) as STARTBILLINGDATE from wms where gid=wms_in.ASSOCIATEDNO),GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSPACKSTOCK,GOODSSTOCK,0 as GOODSPACKPFSL,0 as GOODSPFSL,0 as ARFEE,0 as APFEE,' ' as TRUCKNO,' ' as REMARK,STORAGENAME,ASSOCIATEDNO=(select ASSOCIATEDNO from wms where gid=wms_in.ASSOCIATEDNO),convert(numeric(18,4),(GOODSSTOCK/GOODSPACKSTOCK)) as GOODSKGS,CLIENTNAMEOLD,gid,newid() as wmsoutdetailgid ,STARTBILLINGDATEAP=(select convert(char(10),STARTBILLINGDATEAP,120) as STARTBILLINGDATEAP from wms where gid=wms_in.ASSOCIATEDNO),GOODSPACKSTOCK as GOODSPACKSTOCK_EDIT,GOODSSTOCK as GOODSSTOCK_EDIT FROM wms_in where isnull(ISDELETE,0)=0 and isnull(ISLOCK,0)=1 and GOODSPACKSTOCK<>0 and GOODSSTOCK>0 {0} {1}  ORDER BY BLNO,GOODSNAME,GOODSGRADE,GOODSSTANDARD,DODATE ", temp_str, strwhere);
            dt = sddal.GetExcuteSql(strsql).Tables[0];

            sb.Append("{");
            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row is written as {id:"GID",data:["0",...]}. A constant "0" comes first,
                // then columns 1 onward in query order. The keys are not quoted.
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");
                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    temp_str = dt.Rows[i][j].ToString();
                    // Line breaks in a value are replaced with two spaces so each row stays on one
                    // line.
                    temp_str = temp_str.Replace("\r\n", "  ");
                    temp_str = temp_str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + temp_str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + temp_str + "\",");
                    }
                }
                // The last row gets no trailing comma. An empty table produces {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 加载入账明细，用于入账修改
        /// </summary>
        /// <returns></returns>
        private string GetWmsInListEdit()
        {
            // Loads the existing wms_out_detail lines of the outbound record strwmsoutbsno. Stock,
            // size and date columns come from each line's source wms_in row through INBSNO. Its
            // column order matches GetWmsInList, with inbsno where that method returns gid.
            WmsInDA sddal = new WmsInDA();
            DataTable dt;

            StringBuilder sb = new StringBuilder();

            string strsql = "";
            string strwhere = "";
            string temp_str;

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string temparam = strSearch;

                    temparam = temparam.Replace("{", "");
                    temparam = temparam.Replace("}", "");
                    temparam = temparam.Replace("[", "");
                    temparam = temparam.Replace("]", "");

                    string[] rows = temparam.Split(',');

                    for (int i = 0; i < rows.Length; i++)
                    {
                        string[] row = rows[i].Split(':');
                        if (!row[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (row[0].Replace("\"", ""))
                            {
                                case "opseaibsno":
                                    // Here opseaibsno is compared directly with the detail's own
                                    // ASSOCIATEDNO, not through the wms header.
                                    strwhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "cus":

                                    strwhere += string.Format(" AND CUSTOMERNAME like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "blno":

                                    // blno filters by the MBLNO that VW_Settlement gives for the
                                    // detail's ASSOCIATEDNO. wmsno filters by the BSNO of the
                                    // source wms_in row.
                                    strwhere += string.Format(" AND ASSOCIATEDNO in (select bsno from VW_Settlement where MBLNO like '%{0}%')", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "goodsmodel":

                                    strwhere += string.Format(" AND goodsmodel like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "GOODSSTANDARD":

                                    strwhere += string.Format(" AND GOODSSTANDARD like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                                case "wmsno":

                                    strwhere += string.Format(" AND INBSNO in (select GID from wms_in where BSNO like '%{0}%') ", SqlValue(row[1].Replace("\"", "")));
                                    break;

                                case "store":

                                    strwhere += string.Format(" AND STORAGENAME like '%{0}%' ", SqlValue(row[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // There is no no-rows fallback here, because the outbsno condition in the query
                // already limits the result to one outbound record.
                if (strbsno != null && !strbsno.Equals(""))
                {
                    strwhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", SqlValue(strbsno));
                }
            }
            strwhere += " and CHARGEUNIT='CBM'";

            temp_str = "";

            // Each _EDIT column adds this line's outbound quantity back onto the current stock,
            // giving the amount available while editing; for example, stock 10 plus 4 already
            // shipped gives 14. isnull turns a null GOODSKGS ratio into 0.
            strsql = string.Format(" SELECT GID,CUSTOMERNAME,(select top 1 mblno from VW_Settlement where bsno=wms_out_detail.ASSOCIATEDNO) as BLNO,(select top 1 BSNO from wms_in where GID=wms_out_detail.INBSNO) as WMSNO,convert(char(10),(select top 1 DODATE from wms_in where gid=wms_out_detail.inbsno),120) as DODATE,STARTBILLINGDATE=(select convert(char(10),STARTBILLINGDATE,120) as STARTBILLINGDATE from wms where gid=(select top 1 ASSOCIATEDNO from wms_in where gid=wms_out_detail.inbsno)),GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,(select top 1 GOODSTHICKNESS from wms_in where gid=wms_out_detail.inbsno) as GOODSTHICKNESS,(select top 1 GOODSWIDTH from wms_in where gid=wms_out_detail.inbsno) as GOODSWIDTH,(select top 1 GOODSLENGTH from wms_in where gid=wms_out_detail.inbsno) as GOODSLENGTH,GOODSSLICE,(select top 1 GOODSPACKSTOCK from wms_in where gid=wms_out_detail.inbsno) as GOODSPACKSTOCK,(select top 1 GOODSSTOCK from wms_in where gid=wms_out_detail.inbsno) as GOODSSTOCK,GOODSPACKPFSL,GOODSPFSL,ARFEE,APFEE,TRUCKNO,REMARK,STORAGENAME,ASSOCIATEDNO,convert(numeric(18,4),isnull((GOODSPFSL/GOODSPACKPFSL),0)) as GOODSKGS,CLIENTNAMEOLD,inbsno,gid as wmsoutdetailgid ,STARTBILLINGDATEAP=(select convert(char(10),STARTBILLINGDATEAP,120) as STARTBILLINGDATEAP from wms where gid=(select top 1 ASSOCIATEDNO from wms_in where gid=wms_out_detail.inbsno)),(select top 1 GOODSPACKSTOCK from wms_in where gid=wms_out_detail.inbsno)+GOODSPACKPFSL as GOODSPACKSTOCK_EDIT,(select top 1 GOODSSTOCK from wms_in where gid=wms_out_detail.inbsno)+GOODSPFSL as GOODSSTOCK_EDIT FROM wms_out_detail where 1=1 {0} {1} and outbsno='{2}' ORDER BY BLNO,GOODSNAME,GOODSGRADE,GOODSSTANDARD,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,DODATE ", temp_str, strwhere, SqlValue(strwmsoutbsno));
            dt = sddal.GetExcuteSql(strsql).Tables[0];

            sb.Append("{");
            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Same row format as GetWmsInList: the detail gid becomes the id, then "0" and the
                // remaining columns follow.
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");
                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    temp_str = dt.Rows[i][j].ToString();
                    temp_str = temp_str.Replace("\r\n", "  ");
                    temp_str = temp_str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + temp_str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + temp_str + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 删除后的更改
        /// 根据gid,连动删除wms表及wms_in的剩余件数
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        public int DeleteWmsOutByGid(string tempGid)
        {
            int iReturn = 0;
            string strSql = "";
            WmsOutEntity sdet = new WmsOutEntity();
            WmsOutDA sdda = new WmsOutDA();

            IList<FeeEntity> filist = new List<FeeEntity>();
            FeeDA fidda = new FeeDA();

            WmsInEntity winet = new WmsInEntity();
            WmsOutDetailDA wodda = new WmsOutDetailDA();
            DataSet DSwho = new DataSet();
            DataTable wodt = new DataTable();

            using (SqlTransaction pTran = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Loads the outbound record by gid. Its BSNO keys every statement that
                    // follows.
                    sdet = sdda.GetModel(tempGid, "");

                    // The detail lines are read into memory before any change, so the restoring
                    // loop still has them after the details are deleted.
                    DSwho = wodda.GetList(string.Format(" OUTBSNO='{0}' ", SqlValue(sdet.BSNO)));
                    wodt = DSwho.Tables[0];
                    foreach (DataRow dr in wodt.Rows)
                    {
                        decimal GOODSPFSLS = 0;
                        decimal GOODSPACKPFSLS = 0;
                        string INBSNO = "";
                        // GOODSPFSL must parse as a decimal. A blank GOODSPACKPFSL is treated as
                        // 0.
                        GOODSPFSLS = decimal.Parse(dr["GOODSPFSL"].ToString());
                        GOODSPACKPFSLS = decimal.Parse((dr["GOODSPACKPFSL"].ToString().Trim().Equals("") ? "0" : dr["GOODSPACKPFSL"].ToString()));
                        INBSNO = dr["INBSNO"].ToString();
                        //更新在库的剩体积
                        strSql = string.Format("update wms_in set GOODSSTOCK=GOODSSTOCK+{0},GOODSPACKSTOCK=GOODSPACKSTOCK+{1} where ISDELETE=0 and ISLOCK=1 and gid='{2}' ", GOODSPFSLS, GOODSPACKPFSLS, SqlValue(INBSNO));
                        WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);
                        //更新总单件数
                        strSql = string.Format("update wms set GOODSSTOCK=GOODSSTOCK+{0},GOODSPACKSTOCK=GOODSPACKSTOCK+{1} where ISDELETE=0 and ISLOCK=1 and gid=(select top 1 ASSOCIATEDNO from wms_in where gid='{2}') ", GOODSPFSLS, GOODSPACKPFSLS, SqlValue(INBSNO));
                        WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);
                        strSql = "";
                    }

                    //删除出库明细
                    strSql = string.Format("delete wms_out_detail where OUTBSNO='{0}' ", SqlValue(sdet.BSNO));
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);
                    strSql = "";

                    // For transfer outbounds (ISCHANGE = 1), the header created under ingidnew is
                    // removed with its rates and wms_in rows. These three deletes read ingidnew
                    // from wms_out, so wms_out has to be deleted last.
                    strSql = string.Format("delete wms_rate where BSNO in (select ingidnew from wms_out where BSNO='{0}' and ISCHANGE = 1)", SqlValue(sdet.BSNO));
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);
                    strSql = "";

                    strSql = string.Format("delete wms_in where ASSOCIATEDNO in (select ingidnew from wms_out where BSNO='{0}' and ISCHANGE = 1) ", SqlValue(sdet.BSNO)); //新的在库关联总代
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);
                    strSql = "";

                    strSql = string.Format("delete wms where gid in (select ingidnew from wms_out where BSNO='{0}' and ISCHANGE = 1) ", SqlValue(sdet.BSNO));
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);
                    strSql = "";
                    strSql = string.Format("delete wms_out where BSNO='{0}' ", SqlValue(sdet.BSNO));
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(pTran, CommandType.Text, strSql);

                    // All statements run on pTran, so the restores and deletes commit together.
                    // The method returns 1 only after the commit.
                    pTran.Commit();
                    iReturn = 1;
                }
                catch (Exception ex)
                {
                    // Any failure rolls back every statement and rethrows, so the caller gets the
                    // exception instead of a return code.
                    iReturn = -1;
                    pTran.Rollback();

                    iReturn = -2;
                    throw ex;
                }
                finally
                {
                    // The connection is closed after either the commit or the rollback.
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }
            return iReturn;
        }
    }
}

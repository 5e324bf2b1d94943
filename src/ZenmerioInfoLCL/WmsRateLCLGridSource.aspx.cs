/*
 * Answers a warehouse storage-fee page's requests. Page_Load reads the session user and company
 * and a set of query-string values into fields, then picks one handler by the "handle" value and
 * writes that handler's result straight to the response. Most handlers build SQL text from those
 * fields, run it through data-access helpers, and return one of these: grid rows in a rows/data
 * text shape, a count, a comma list of totals, or a short message. The fee handlers walk tiered
 * wms_rate rows to price stored goods by the days held. GetWmsFeeQuery stores its per-record
 * results in a per-user scratch table before paging them back. Handlers read only the fields that
 * Page_Load fills, so it must run first in the same request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using CalbeRo.EntityDA;
using WebSqlHelper;
using CalbeRo.Models;
using System.Data;
using System.Text;
using System.Xml;
using System.Data.SqlClient;

namespace CalbeRo.ZenmerioInfoLCL
{
    /// <summary>
    /// Each request is answered inside Page_Load through Response.Write. Per-request state lives in
    /// the instance fields below, which are filled from Session and the query string before any
    /// handler runs.
    /// </summary>
    public class WmsRateLCLGridSource : System.Web.UI.Page
    {
        public WmsRateLCLGridSource()
        { }

        /// <summary>
        /// Holds the "gid" query value. The delete handlers use it as the row key for wms_rate or
        /// wms_feeCode records.
        /// </summary>
        string strRateGid;
        string strHandle;
        string strUserID;
        string strCompanyID;
        string strShowName;
        string strDeptName;
        /// <summary>
        /// Filled from cur_page and show_page and both default to 0. Unless both are above zero,
        /// each paged handler uses its own fallback query: some return every matching row, others
        /// return none.
        /// </summary>
        int iCurrentPage;
        int iShowPage;
        /// <summary>
        /// Carries a brace-wrapped list of "key":"value" pairs after escape sequences are
        /// unescaped. Whether it is null decides whether a handler filters by those pairs or by
        /// strbsno alone.
        /// </summary>
        string strSearch;
        string strCacheName;
        string strbsno;
        string strwmsoutgid;
        string strcustomer;
        string strcustid;
        string stropseaibsno;
        string strwmsoutbsno;
        string strsum;
        string strnum;
        string strmode;
        /// <summary>
        /// Used only by getWmsFeeAndFeeDays. Both stay 0 when the query leaves them out, and either
        /// one at 0 makes every tier charge zero, so the fee comes back as 0.
        /// </summary>
        decimal outnums = 0;
        int feedays=0;
        /// <summary>
        /// strtb and linkgid default to empty strings. The attachment queries then look for rows
        /// whose TABLENAME and LINKGID are empty.
        /// </summary>
        string strtb = "";
        string linkgid = "";
        /// <summary>
        /// A comma-separated list of wms_out GIDs or BSNOs. Only a non-blank, trimmed value
        /// replaces the empty default. The lock handlers turn it into a quoted SQL IN list.
        /// </summary>
        public string strgids = "";

        /// <summary>
        /// Shared data-access instance. GetWmsFeeQuery reaches getDigit through it, while the other
        /// handlers create their own data-access objects on each call.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        //--------------------------------
        //--------页面加载使用的常量--------
        //--------------------------------
        const int iResult = -99;

        //--------------------------
        //-------页面传递参数-------
        //--------------------------
        private const String PARM_FEE_GID = "@gid";
        private const String PARM_FEEPROFIT_BSNO = "@bsno";

        //------------------------
        //-------SQL语句参数-------
        //------------------------
        //计算利润百分比
        private const String SQL_UPDATE_FEE_PROFIT_PRECENT = " UPDATE fee_gain SET PROFITRATE = A.PROFITRATE FROM ( SELECT BSNO,(CAST(CAST(CASE WHEN CRTTL = 0 THEN 0 ELSE (ROUND(TTLPROFIT/CRTTL,4))*100 END as decimal(18,2)) as varchar(20))+'%') as PROFITRATE FROM fee_gain WHERE BSNO = @bsno )as A WHERE fee_gain.BSNO = A.BSNO";
        //按费用条目GID删除含有该费用的费用记录从费用列表中
        private const String SQL_DELETE_FEE_BY_GID = "DELETE FROM ch_fee WHERE GID = @gid";

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal without ending
        /// it; for example, it's becomes it''s. Null comes back as null, and string.Format later
        /// renders it as nothing. Percent signs and underscores are left alone, so inside LIKE
        /// patterns they still act as wildcards.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Every input is read before dispatch because the handlers take few or no arguments and
        /// read the fields instead. Session values stay null when absent, and null joins into the
        /// SQL strings as empty text.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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
               // decimal.Parse and int.Parse throw on non-numeric text. A malformed outnums,
               // feedays, cur_page or show_page therefore fails the whole request before any
               // handler runs.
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

            //--------------------------
            //------获取请求费用GID-----
            //--------------------------
            if (Request.QueryString["gid"] != null)
            {
                strRateGid = Request.QueryString["gid"].ToString();
            }
            if (Request.QueryString["cus"] != null)
            {
                UnicodeEncoding ue = new UnicodeEncoding();
                strcustomer = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["cus"].ToString())));
            }
            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding ue = new UnicodeEncoding();
                strSearch = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            //取 时的当前页数
            if (Request.QueryString["cur_page"] != null)
            {
                // Trim lets padded numbers parse. An absent cur_page becomes 0, which the paged
                // handlers treat as "no paging".
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            //取 时的当前显示多少行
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

            // A blank gids value is ignored, so strgids keeps its empty default instead of holding
            // whitespace.
            if (Request.QueryString["gids"] != null)
            {
                if (Request.QueryString["gids"].ToString().Trim() != "")
                {
                    strgids = Request.QueryString["gids"].ToString().Trim();
                }
            }

            // Dispatches on the handle value, matched case-sensitively; an unknown or missing
            // handle writes nothing. Response.Write renders bool and int results through ToString,
            // so the delete handlers answer True or False and the count handlers answer digits.
            if (strHandle != null)
            {
                if (strHandle == "getratelist")
                {
                    // getratelist, getratebycus and getratebysearch write nothing at all when
                    // their key input is empty. The caller then gets an empty body rather than an
                    // empty row list.
                    if (strcustid != null && strcustid != "")
                    {
                        Response.Write(GetRateListJsonByCusID(strcustid));
                    }
                }
                else if (strHandle == "goodslist")
                {
                    // goodslist is the only XML answer. If BuildXML produced text that does not
                    // parse, GetDoc returns an empty document and OuterXml is an empty string.
                    XmlDocument xml = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xml.OuterXml.ToString());
                }
                else if (strHandle == "getratebycus")
                {
                    if (strcustomer != null && strcustomer != "")
                    {
                        Response.Write(GetRateList("cus"));
                    }
                }
                else if (strHandle == "getratebysearch")
                {
                    if (strSearch != null && strSearch != "")
                    {
                        Response.Write(GetRateList("search"));
                    }
                }
                else if (strHandle == "deleterate")
                {
                    // A non-empty search takes precedence, and DeleteWmsRateDtj deletes by bsno.
                    // Only when no search is sent is a single wms_rate row deleted by gid.
                    if (strSearch != null && strSearch != "")
                    {
                        Response.Write(DeleteWmsRateDtj());
                    }
                    else if (strRateGid != null && strRateGid != "")
                    {
                        Response.Write(DeleteWmsRate(strRateGid));
                    }
                }
                else if (strHandle == "getrate")
                {
                    Response.Write(GetRateBySearch(strbsno));
                }
                else if (strHandle == "wmsoutlist")
                {
                    Response.Write(GetWmsOutListBySearch());
                }
                else if (strHandle == "wmsoutlistpage")
                {
                    Response.Write(GetWmsOutLispagetBySearch());
                }
                else if (strHandle == "wmsinlist")
                {
                    Response.Write(GetWmsInList());
                }
                else if (strHandle == "wmsoutdetaillist")
                {
                    Response.Write(Getwmsoutdetaillist());
                }
                else if (strHandle == "wmsfeecodelist")
                {
                    Response.Write(GetWmsFeeCodeList());
                }
                else if (strHandle == "deleteWmsFeeCode")
                {
                    Response.Write(DeleteWmsFeeCode(strRateGid));
                }
                else if (strHandle == "deletewmsout")
                {
                    // Unlike the other delete handlers, deletewmsout is keyed by the wmsoutgid
                    // value, not gid.
                    Response.Write(DeleteWmsOutByGid(strwmsoutgid));
                }
                else if (strHandle == "WmsFeeQuery")
                {
                    Response.Write(GetWmsFeeQuery());
                }
                else if (strHandle == "getWmsFeeAndFeeDays")
                {
                    Response.Write(getWmsFeeAndFeeDays(strbsno, outnums, feedays));
                }
                else if (strHandle == "wmsoutexcel")
                {
                    // These two handlers answer with SQL text, not data: the caller receives the
                    // query string itself.
                    Response.Write(GetwmsoutexcelSql());
                }
                else if (strHandle == "wmsoutlistexcel")
                {
                    Response.Write(GetwmsoutlistexcelSql());
                }
                else if (strHandle == "opseaifujian")
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                else if (strHandle == "page")
                {
                    // Returns the attachment count for the same tb and linkgid that opseaifujian
                    // pages through, so the caller can turn the count into a page total.
                    Response.Write(GetPageInfo());
                }
                else if (strHandle == "getfpk")
                {
                    Response.Write(getfpk());
                }
                else if (strHandle == "getfpk2")
                {
                    Response.Write(getfpk2());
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
            }

        }
        /// <summary>
        /// Counts, among the selected GIDs or BSNOs, the wms_out rows that meet all of these:
        /// ISCHANGE = 1, an associated number starting with topseailcl, and out quantities equal to
        /// the stock-in quantity and pack count of an inbound wms row with the same associated
        /// number. For example, gids g1,g2 becomes 'g1','g2' and fills both IN lists. The answer is
        /// the count as text from GetStrSQL.
        /// </summary>
        private string getiswmsin()
        {
            // Escapes first, then swaps each comma for ',' so every id becomes its own quoted
            // literal inside the outer quotes.
            string wherenoin = "'" + SqlEscape(strgids).Replace(",", "','") + "'";
            T_ALL_DA daa = new T_ALL_DA();
            string sqllsiswmsin = "select count(gid) nums from (SELECT o.GID,o.REMARK,o.bsno FROM wms AS i INNER JOIN wms_out AS o ON i.ASSOCIATEDNO = o.ASSOCIATEDNO AND o.GOODSPFSL = i.GOODSRKSL AND o.GOODSPACKPFSL = i.GOODSPACK AND o.ISCHANGE = 1 and o.ASSOCIATEDNO like 'topseailcl%') as a where gid in (" + wherenoin + ") or bsno in (" + wherenoin + ") ";
            return daa.GetStrSQL("nums", sqllsiswmsin);
        }
        /// <summary>
        /// Counts locked (ISLOCK = 1) wms_out rows among the selected GIDs or BSNOs. The caller
        /// gets the count as text, so "0" means none of the selection is locked.
        /// </summary>
        private string getislock()
        {
            string wherein = "'" + SqlEscape(strgids).Replace(",","','") + "'";
            T_ALL_DA da = new T_ALL_DA();
            string lssql = "select count(gid) nums from wms_out where ISLOCK=1 and (gid in ("+wherein+") or bsno in (" + wherein + "))";
            string lr= da.GetStrSQL("nums",lssql);
            return lr;
        }
        /// <summary>
        /// Unlocking must pass two checks before setnotlock2 runs. First, no ch_fee row for these
        /// numbers may have any of: invoiced, audited, a non-zero ORDERINVOICE, a DEBITNO, or a
        /// FEESTATUS other than 0 or 1. Second, no ch_fee_do row may refer to any of their fees. An
        /// empty string means success, and each refusal returns its own message text.
        /// </summary>
        private string setnotlock()
        {
            string wherein = "'" + SqlEscape(strgids).Replace(",", "','") + "'";
            T_ALL_DA da = new T_ALL_DA();
            // ch_fee rows match through either their bsno or their WMSOUTBSNO, so an id in strgids
            // is checked against both columns.
            string sqlnumlock = "select count(gid) nums from ch_fee where (bsno in (" + wherein + ") or WMSOUTBSNO in (" + wherein + ")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))";
            string lrlock = da.GetStrSQL("nums", sqlnumlock);
            if (lrlock.Trim() == "0")
            {
                string sqlnumfeedo = "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where (bsno in (" + wherein + ") or WMSOUTBSNO in (" + wherein + ")))";
                string lrfeedo = da.GetStrSQL("nums", sqlnumfeedo);
                if (lrfeedo.Trim() == "0")
                {
                    CalbeRo.EntityDA.WmsOutDA da2 = new CalbeRo.EntityDA.WmsOutDA();
                    int setnotlocknum = da2.setnotlock2(strgids, strUserID);
                    // A negative result from setnotlock2 is the only failure this checks. Zero or
                    // positive results fall through to the empty success answer.
                    if (setnotlocknum < 0)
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
        /// Locking is refused while any selected wms_out row has a null or empty CUSTOMERNAME;
        /// otherwise setislock2 runs with the raw list and the current user. Returns empty text on
        /// success and a message otherwise.
        /// </summary>
        private string setislock()
        {
            // No outer quotes are added here because the SQL literal supplies them around the
            // joined list. This check matches rows by gid only, not by bsno.
            string wherein = SqlEscape(strgids).Replace(",", "','");
            T_ALL_DA da = new T_ALL_DA();
            string sqlchkcust = "select isnull(count(*),0) as lsnum from wms_out where (CUSTOMERNAME is null or CUSTOMERNAME='') and gid in ('" + wherein + "')";
            // A count of "0" means every selected row has a customer name, which is the only case
            // that goes on to lock.
            string lrcust = da.GetStrSQL("lsnum", sqlchkcust);
            if (lrcust.Trim() != "0")
            {
                return "应收客户有为空数据，不允许操作!";
            }
            else
            {
                CalbeRo.EntityDA.WmsOutDA da2 = new CalbeRo.EntityDA.WmsOutDA();
                int setlocknum = da2.setislock2(strgids, strUserID);
                if (setlocknum < 0)
                {
                    return "操作有误，请重新操作！";
                }
            }
            return "";
        }
        /// <summary>
        /// Sums six columns over exactly the wms_out rows that one grid page shows, using the same
        /// filter and GOODSNAME DESC order as the list. The answer is GOODSOUTFEE, GOODSOUTFEEAP,
        /// ARFEE, APFEE, GOODSPACKPFSL and GOODSPFSL joined by commas. isnull makes an empty page
        /// answer 0 for each sum.
        /// </summary>
        private string getfpk2()
        {
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();
            //查询约束
            string conWhere = "";
            string SQL = "";
            string strselmany = "";
            //条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    for (int i = 0; i < attr.Length; i++)
                    {
                        string[] strPro = attr[i].Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                case "bt":
                                    conWhere += string.Format(" AND a.DODATE >= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "et":
                                    conWhere += string.Format(" AND a.DODATE <= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    conWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "bsno":
                                    // Matches a record whose ASSOCIATEDNO is the bsno of an
                                    // op_zenmerio or op_seae row with a matching mblno, or whose
                                    // own bsno contains the text.
                                    conWhere += string.Format(" AND (a.ASSOCIATEDNO in ((select bsno from op_zenmerio where mblno like '%{0}%') union all (select bsno from op_seae where mblno like '%{0}%')) or a.bsno like '%{0}%')", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "goods":
                                    conWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Runs only when no search was sent. A missing bsno is null rather than empty, so
                // the clause is still added; null formats as nothing, leaving LIKE '%%', which
                // matches every non-null ASSOCIATEDNO.
                if (strbsno != "")
                {
                    conWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlEscape(strbsno));
                }

            }

            strselmany = "";
            //分页
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                // Page 1 takes TOP n directly. Later pages skip the first n*(p-1) GIDs in the same
                // order and take the next n. For example, page 3 with 20 rows skips TOP 40 and
                // takes TOP 20, which are rows 41 to 60.
                if (iCurrentPage == 1)
                {
                    SQL = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT {0} * from wms_out a where 1=1 {1} {2} ORDER BY a.GOODSNAME DESC) as z ", "top " + iShowPage.ToString(), strselmany, conWhere);
                }
                else
                {
                    string con1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    string con2 = "top " + iShowPage.ToString();
                    SQL = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT {0} * from wms_out a WHERE 1=1 and a.GID NOT IN (SELECT {1} a.GID from wms_out a  WHERE 1=1 {2} {3} ORDER BY a.GOODSNAME DESC ) {2} {3} ORDER BY a.GOODSNAME DESC) as z ", con2, con1, strselmany, conWhere);
                }
            }
            else
            {
                // Without positive paging, the 1<0 predicate selects no rows, so all six sums come
                // back as 0 rather than as totals over everything.
                SQL = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT {0} * from wms_out a where 1<0 {1} {2} ORDER BY a.GOODSNAME DESC) as z ", "top " + iShowPage.ToString(), strselmany, conWhere);
            }

            dt = da.GetExcuteSql(SQL).Tables[0];

            // Because of the isnull wrappers, the aggregate always returns one row with six
            // values, so reading row 0 needs no emptiness check.
            string lrstr = dt.Rows[0][0].ToString().Trim() + "," + dt.Rows[0][1].ToString().Trim() + "," + dt.Rows[0][2].ToString().Trim() + "," + dt.Rows[0][3].ToString().Trim() + "," + dt.Rows[0][4].ToString().Trim() + "," + dt.Rows[0][5].ToString().Trim();
            return lrstr;
        }
        /// <summary>
        /// Gives the same six totals as getfpk2, but over every wms_out row that matches the
        /// filter, with no paging, so the result is a grand total.
        /// </summary>
        private string getfpk()
        {
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            DataTable dt;
            //查询约束
            string conWhere = "";
            string SQL = "";
            //条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    for (int i = 0; i < attr.Length; i++)
                    {
                        string[] strPro = attr[i].Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                case "bt":
                                    conWhere += string.Format(" AND a.DODATE >= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "et":
                                    conWhere += string.Format(" AND a.DODATE <= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    conWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "bsno":
                                    conWhere += string.Format(" AND (a.ASSOCIATEDNO in ((select bsno from op_zenmerio where mblno like '%{0}%') union all (select bsno from op_seae where mblno like '%{0}%')) or a.bsno like '%{0}%')", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "goods":
                                    conWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (strbsno != "")
                {
                    conWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlEscape(strbsno));
                }

            }
            string strselmany = "";
            SQL = string.Format("select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL from (SELECT * from wms_out a where 1=1 {0} {1}) as z ", strselmany, conWhere);
            dt = da.GetExcuteSql(SQL).Tables[0];
            string lrstr = dt.Rows[0][0].ToString().Trim() + "," + dt.Rows[0][1].ToString().Trim() + "," + dt.Rows[0][2].ToString().Trim() + "," + dt.Rows[0][3].ToString().Trim() + "," + dt.Rows[0][4].ToString().Trim() + "," + dt.Rows[0][5].ToString().Trim();
            return lrstr;
        }
        /// <summary>
        /// Pages the op_sailingdateurl attachment rows linked to strtb and linkgid, ordered by
        /// AFFIXNAME, and returns them in the grid row shape. The URL column joins AFFIXNAME and
        /// AFFIXURL with ^, so one cell carries both.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
		{
			CalbeRo.EntityDA.LogDA da = new LogDA();
			DataTable dt;
			StringBuilder sb = new StringBuilder();
            string SQL = "";
			string con2 = "";
			string con1 = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    SQL = string.Format("SELECT {0} GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM op_sailingdateurl where TABLENAME='{1}' and LINKGID='{2}' ORDER BY AFFIXNAME", "top " + tempShowPage, SqlEscape(strtb), SqlEscape(linkgid));
                }
                else
                {
                    con1 = "top " + (tempShowPage * (tempCurPage - 1));
                    con2 = "top " + tempShowPage;
                    // Uses the same TOP ... NOT IN pattern as the other paged queries. con1 is the
                    // skip count and con2 the page size, which is why {0} feeds the inner query
                    // and {1} the outer one.
                    SQL = string.Format("SELECT GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM (SELECT {1} GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM op_sailingdateurl WHERE  TABLENAME='{2}' and LINKGID='{3}'  and GID NOT IN (SELECT {0} GID FROM op_sailingdateurl where TABLENAME='{2}' and LINKGID='{3}' ORDER BY AFFIXNAME )  ORDER BY AFFIXNAME) AS A ", con1, con2, SqlEscape(strtb), SqlEscape(linkgid));
                }
            }
            else
            {
				// With no positive paging, every matching attachment is returned, in no set order.
				SQL = string.Format("SELECT GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM op_sailingdateurl where   TABLENAME='{0}' and LINKGID='{1}' ",SqlEscape(strtb),SqlEscape(linkgid));
			}
            dt = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL).Tables[0];

            // Output shape used by all grid handlers: {rows:[{id:"first column",data:["0","column
            // 1",...]},...]}. Keys are unquoted and values are wrapped in double quotes unchanged.
            // The first column becomes only the id, and a constant "0" opens each data list.
            // Commas are placed by testing for the last column and the last row, so zero rows give
            // {rows:[]}.
            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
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
        /// Counts the same attachments that GetLogContent reads. The number from GetPageTotal is
        /// what Response.Write prints.
        /// </summary>
        private int GetPageInfo()
        {
			CalbeRo.EntityDA.LogDA da = new LogDA();           
            StringBuilder sb = new StringBuilder();
			string sql = string.Format("SELECT COUNT(*) FROM op_sailingdateurl where TABLENAME='{0}' and LINKGID='{1}' ",SqlEscape(strtb),SqlEscape(linkgid));
			int total = da.GetPageTotal(sql);
            
			return total;
        }
        /// <summary>
        /// Builds, but does not run, the export query for one out-bill's detail lines joined to
        /// wms_in by INBSNO. The days column counts both the in date and the out date, so goods in
        /// and out on the same day give 1.
        /// </summary>
        private string GetwmsoutexcelSql()
        {
            string SQL = "";


            SQL = string.Format(" SELECT b.BLNO,a.INBSNO,a.OUTBSNO,a.CUSTOMERNAME,a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,convert(char(10),b.DODATE,20) INDATE,convert(char(10),a.DODATE,20) OUTDATE,  b.GOODSRKSL,b.GOODSSTOCK,b.GOODSPACKSTOCK,a.GOODSPACKPFSL,a.GOODSPFSL,a.GOODSOUTFEE, datediff(day,b.DODATE,a.DODATE)+1 days,a.feedays,a.TRUCKNO, CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER), a.CREATETIME, a.REMARK  FROM wms_out_detail a left outer join wms_in b on a.INBSNO=b.BSNO  left outer join (select * from wms_rate where isnull(FEEGRADE,0)=1 and isnull(FEEPRICE,0)=0 ) as c on c.BSNO=a.ASSOCIATEDNO  and c.customername=a.customername  where b.ISDELETE=0 and a.ASSOCIATEDNO='{0}' and a.OUTBSNO='{1}'  ORDER BY a.bsno ", SqlEscape(stropseaibsno), SqlEscape(strwmsoutbsno));

            return SQL;
        }
        /// <summary>
        /// Builds the export query for the out-bill list, using the same search keys as getfpk. It
        /// joins through wms_out_detail to wms_in and keeps only rows whose inbound record has
        /// ISDELETE = 0. The caller receives the SQL text.
        /// </summary>
        private string GetwmsoutlistexcelSql()
        {
            
            string conWhere = "";
            string SQL = "";
            //条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    for (int i = 0; i < attr.Length; i++)
                    {
                        string[] strPro = attr[i].Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                case "bt":
                                    conWhere += string.Format(" AND a.DODATE >= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "et":
                                    conWhere += string.Format(" AND a.DODATE <= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    conWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "bsno":
                                    conWhere += string.Format(" AND (a.ASSOCIATEDNO in ((select bsno from op_zenmerio where mblno like '%{0}%') union all (select bsno from op_seae where mblno like '%{0}%')) or a.bsno like '%{0}%')", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "goods":
                                    conWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (strbsno != "")
                {
                    conWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlEscape(strbsno));
                }

            }


            SQL = string.Format(" SELECT a.BSNO,a.CUSTOMERNAME,convert(char(10),a.DODATE,20),a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,a.GOODSPFSL,a.GOODSOUTFEE,a.GOODSPACKPFSL,a.TRUCKNO,a.REMARK,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120)  from wms_out a left outer join wms_out_detail b on a.BSNO=b.OUTBSNO left outer join wms_in c on b.INBSNO=c.BSNO    where c.ISDELETE=0 {0} ORDER BY a.GOODSNAME DESC ", conWhere);
            return SQL;
        }

        /// <summary>
        ///--------------------
        /// 计算 以估方式计算的费用
        /// </summary>
        /// <param name="bsno">单号</param>
        /// <param name="outnums">出库数量</param>
        /// <param name="feedays">计费天数</param>
        /// <returns></returns>
        private string getWmsFeeAndFeeDays(string bsno, decimal outnums, int feedays)
        {
            int jsfeedays = 0;
            string cond = "";
            decimal decRes = 0;
            int FEESCALE = 0;
            int nofeedays = 0;
            int FEEGRADE = 0;
            decimal FEEPRICE = 0;
            decimal jsval = 0;
            decimal outfeesum = 0;

            // Reads the tiers of one rate sheet ordered by FEEGRADE. Grade 1 covers days 1 to its
            // FEESCALE, and each later grade covers the days after the previous FEESCALE up to its
            // own, at FEEPRICE per unit per day.
            cond = string.Format("SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='{0}' order by BSNO,FEEGRADE ", SqlEscape(bsno));
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, cond.ToString());
            DataTable dt = new DataTable();
            if (ds != null)
            {
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    FEESCALE = 0;
                    nofeedays = 0;
                    FEEGRADE = 0;
                    FEEPRICE = 0;
                    jsval = 0;
                    outfeesum = 0;
                    // Worked example with tiers (grade, scale, price) = (1,5,0), (2,10,2),
                    // (3,20,3), outnums 10 and feedays 12. Tier 1 charges 10*0*5 = 0 and, being
                    // free, sets jsfeedays to 12-5 = 7. Tier 2 charges 10*2*(10-5) = 100. Tier 3
                    // has 12 <= 20, so it charges 10*3*(12-10) = 60 and stops, for a total of 160.
                    // nofeedays carries the previous tier's last day so that each tier bills only
                    // its own span.
                    foreach (DataRow row in dt.Rows)
                    {
                        // A null column has an empty ToString, which makes these parses throw, so
                        // every tier row needs all three values.
                        FEEGRADE = int.Parse(row["FEEGRADE"].ToString());
                        FEESCALE = int.Parse(row["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(row["FEEPRICE"].ToString());
                        if (FEEGRADE.Equals(1))
                        {
                            if (feedays > FEESCALE)
                            {
                                jsval = outnums * FEEPRICE * FEESCALE;
                                outfeesum += jsval;
                                nofeedays = FEESCALE;
                                // jsfeedays reports the days past a free first tier. It stays 0
                                // when the first tier has a price, and becomes 0 when the free
                                // tier covers all the days.
                                if (FEEPRICE == 0)
                                {
                                    jsfeedays = feedays - FEESCALE;
                                }
                            }
                            else
                            {
                                jsval = outnums * FEEPRICE * (feedays - nofeedays);
                                outfeesum += jsval;
                                nofeedays = FEESCALE;
                                if (FEEPRICE == 0)
                                {
                                    jsfeedays = 0;
                                }
                                break;
                            }
                        }
                        else if (FEEGRADE > 1)
                        {
                            if (feedays > FEESCALE)
                            {
                                jsval = outnums * FEEPRICE * (FEESCALE - nofeedays);
                                outfeesum += jsval;
                                nofeedays = FEESCALE;
                            }
                            else
                            {
                                jsval = outnums * FEEPRICE * (feedays - nofeedays);
                                outfeesum += jsval;
                                nofeedays = FEESCALE;
                                break;
                            }
                        }
                    }
                    // Days beyond the last tier's FEESCALE are billed at that tier's price. With
                    // the tiers above and feedays 25, tier 3 charges 10*3*(20-10) = 300 inside the
                    // loop, and this step adds 10*3*(25-20) = 150, for a total of 550. When the
                    // loop stopped early, feedays is at most FEESCALE, so this step adds nothing.
                    if (feedays > FEESCALE)
                    {
                        jsval = outnums * FEEPRICE * (feedays - FEESCALE);
                        outfeesum += jsval;
                    }
                    decRes += outfeesum;
                }
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("{");

            sb.Append("wmsfee:[");

            // The answer holds one entry with bsno, jsdays and totaloutfee, each written as quoted
            // text. With no rate rows, both numbers are 0.
            sb.Append("{bsno:\"" + bsno + "\",");
            sb.Append("\"jsdays\":\"" + jsfeedays.ToString() + "\",");
            sb.Append("\"totaloutfee\":\"" + decRes.ToString() + "\"");

                sb.Append("}");

            sb.Append("]");

            sb.Append("}");

            return sb.ToString();
        }
        /// <summary>
        /// Builds a storage-fee report as of an out date. It takes every in-stock, undeleted wms
        /// record stored on or before that date and prices its remaining stock over the days held,
        /// using the record's own tiers. The results are stored in wms_wmsrate_test under the
        /// current user and company, and those stored rows are then paged back in grid form. Each
        /// call replaces the caller's earlier rows, and rows are kept apart per CREATEUSER and
        /// CORPID2.
        /// </summary>
        private string GetWmsFeeQuery()
        {
            CalbeRo.EntityDA.WmsFeeCodeDA da = new CalbeRo.EntityDA.WmsFeeCodeDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();

            string conWhere = "";
            string SQL = "";
            string post="";
            //查询约束
            string conWhere2 = "";
            //条件
            bool isout = false;
            // Search keys: cus, blno and customno become substring filters on the derived rows,
            // and outdate sets post, the as-of date. bool.Parse throws if isout is anything other
            // than true or false.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    foreach (string strAttr in attr)
                    {
                        string[] strPro = strAttr.Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                case "cus":
                                    conWhere += string.Format(" and CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "blno":
                                    conWhere += string.Format(" AND BLNO like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "customno":
                                    conWhere += string.Format(" AND CUSTOMNO like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "outdate":
                                    post = SqlEscape(strPro[1].Replace("\"", ""));
                                    break;
                                case "isout":
                                    isout = bool.Parse(strPro[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no search at all, 1<0 empties the filter, and the fee step below is skipped
                // because it also needs a search.
                conWhere += " and 1<0 ";
            }
            //计算仓储费用
            if (strSearch != null)
            {
                // The clearing delete, the per-record rate lookups and the inserts all share one
                // transaction. Commit makes them visible together, and any exception rolls them
                // back together before it is rethrown.
                using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                {
                    try
                    {
                        int reslsdel = 0;
                        int lscode = 0;
                        string tmpsql = "";
                        decimal decRes=0;
                        int FEESCALE=0;
                        int nofeedays = 0;
                        int FEEGRADE=0;
                        decimal FEEPRICE =0;
                        decimal jsval = 0;
                        decimal outfeesum = 0;
                        decimal GOODSSTOCK = 0;
                        int WMSDAYS = 0;

                        //入库时库存数据并记录
                        tmpsql = string.Format("select GID,CUSTOMERNAME,BLNO,GOODSSTOCK,WMSDAYS from (SELECT *, ISNULL((SELECT CUSTOMNO FROM wms_out WHERE (BSNO=(SELECT TOP (1) OUTBSNO FROM wms_out_detail WHERE (INBSNO = wms.GID)))), '') AS CUSTOMNO,(DATEDIFF(day, convert(char(10),WMSDATE,120), '{2}') + 1) as WMSDAYS FROM wms where isnull(ISDELETE,0)=0 and isnull(GOODSSTOCK,0)>0 and convert(char(10),WMSDATE,120)<=convert(char(10),'{2}',120) {0} ) as a where 1=1 {1} ORDER BY CUSTOMERNAME,BLNO ", conWhere2, conWhere, post);

                        DataSet wmsds = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, tmpsql, null);
                        if (wmsds != null)
                        {

                            // Clears this user's and company's earlier results before refilling
                            // them.
                            tmpsql = "delete from wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "'";
                            reslsdel = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, tmpsql, null);
                            if (reslsdel < 0)
                            {
                                trans.Rollback();
                                lscode = -3;
                            }

                            foreach (DataRow rs in wmsds.Tables[0].Rows)
                            {
                                // Each inbound record is priced on its current GOODSSTOCK with the
                                // same tier walk as getWmsFeeAndFeeDays, without tracking free
                                // days. A record with WMSDAYS of 0 or less keeps a fee of 0 but is
                                // still inserted.
                                GOODSSTOCK = decimal.Parse(rs["GOODSSTOCK"].ToString().Trim());
                                WMSDAYS = int.Parse(rs["WMSDAYS"].ToString().Trim());
                                outfeesum = 0;
                                if (WMSDAYS > 0)
                                {
                                    // Tiers come from wms_rate rows whose BSNO equals the inbound
                                    // GID and whose CUSTOMERNAME contains the record's customer
                                    // name.
                                    tmpsql = "SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='"+SqlEscape(rs["GID"].ToString().Trim())+"' and CUSTOMERNAME like '%"+ SqlEscape(rs["CUSTOMERNAME"].ToString().Trim()) +"%' order by BSNO,FEEGRADE ";
                                    DataSet wmsrateds = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, tmpsql, null);
                                    DataTable wmsratedt = new DataTable();
                                    if (wmsrateds != null)
                                    {
                                        wmsratedt = wmsrateds.Tables[0];
                                        if (wmsratedt.Rows.Count > 0)
                                        {
                                            FEESCALE = 0;
                                            nofeedays = 0;
                                            FEEGRADE = 0;
                                            FEEPRICE = 0;
                                            jsval = 0;
                                            outfeesum = 0;

                                            foreach (DataRow row in wmsratedt.Rows)
                                            {
                                                FEEGRADE = int.Parse(row["FEEGRADE"].ToString());
                                                FEESCALE = int.Parse(row["FEESCALE"].ToString());
                                                FEEPRICE = decimal.Parse(row["FEEPRICE"].ToString());
                                                if (FEEGRADE.Equals(1))
                                                {
                                                    if (WMSDAYS > FEESCALE)
                                                    {
                                                        jsval = GOODSSTOCK * FEEPRICE * FEESCALE;
                                                        outfeesum += jsval;
                                                        nofeedays = FEESCALE;
                                                    }
                                                    else
                                                    {
                                                        jsval = GOODSSTOCK * FEEPRICE * (WMSDAYS - nofeedays);
                                                        outfeesum += jsval;
                                                        nofeedays = FEESCALE;
                                                        break;
                                                    }
                                                }
                                                else if (FEEGRADE > 1)
                                                {
                                                    if (WMSDAYS > FEESCALE)
                                                    {
                                                        jsval = GOODSSTOCK * FEEPRICE * (FEESCALE - nofeedays);
                                                        outfeesum += jsval;
                                                        nofeedays = FEESCALE;
                                                    }
                                                    else
                                                    {
                                                        jsval = GOODSSTOCK * FEEPRICE * (WMSDAYS - nofeedays);
                                                        outfeesum += jsval;
                                                        nofeedays = FEESCALE;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (WMSDAYS > FEESCALE)
                                            {
                                                jsval = GOODSSTOCK * FEEPRICE * (WMSDAYS - FEESCALE);
                                                outfeesum += jsval;
                                            }

                                            decRes += outfeesum;
                                            // The per-record fee passes through getDigit with 2
                                            // before it is formatted into the insert as
                                            // GOODSOUTFEE.
                                            outfeesum = T_ALL_DA.getDigit(outfeesum, 2);
                                        }
                                    }
                                }

                                // The insert re-reads the same wms row by GID with the same
                                // filters and copies its fields. It adds OUTDATE, WMSDAYS, the
                                // first out-detail's FEEDAYS (or 0), the computed fee, ISWMSOUT 0
                                // and the owner columns.
                                tmpsql = string.Format("insert into wms_wmsrate_test(WMSNO,INDATE,OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSPACKSTOCK,GOODSRKSL,GOODSSTOCK,ARFEE,APFEE,MODIFIEDUSER,MODIFIEDTIME,ISLOCK,CORPID,CUSTOMNO,WMSDAYS,FEEDAYS,GOODSOUTFEE,ISWMSOUT,CREATEUSER,CREATETIME,CORPID2)  select WMSNO,convert(char(10),WMSDATE,120) INDATE,'{2}' OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,isnull(GOODSPACK,0) as GOODSPACK,isnull(GOODSPACKSTOCK,0) as GOODSPACKSTOCK,isnull(GOODSRKSL,0) as GOODSRKSL,isnull(GOODSSTOCK,0) as GOODSSTOCK,isnull(ARFEE,0) as ARFEE,isnull(APFEE,0) as APFEE,(SELECT SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) AS MODIFIEDUSER,MODIFIEDTIME,ISLOCK,CORPID,ISNULL((SELECT CUSTOMNO FROM wms_out WHERE (BSNO=(SELECT TOP (1) OUTBSNO FROM wms_out_detail WHERE (INBSNO = wms.GID)))), '') AS CUSTOMNO,(DATEDIFF(day, convert(char(10),WMSDATE,120), '{2}') + 1) as WMSDAYS,ISNULL((SELECT TOP (1) FEEDAYS FROM wms_out_detail WHERE (INBSNO = wms.GID)), '0') AS FEEDAYS,{3} as GOODSOUTFEE,0 ISWMSOUT,'{4}' as CREATEUSER,getdate() as CREATETIME,'{5}' as CORPID2 from wms where isnull(ISDELETE,0)=0 and isnull(GOODSSTOCK,0)>0 and convert(char(10),WMSDATE,120)<=convert(char(10),'{2}',120) and GID='" + SqlEscape(rs["GID"].ToString().Trim()) + "' {0} {1} ", conWhere2, conWhere, post, outfeesum, SqlEscape(strUserID), SqlEscape(strCompanyID));

                                reslsdel = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, tmpsql, null);

                                // Each record must produce exactly one inserted row.
                                if (reslsdel != 1)
                                {
                                    trans.Rollback();
                                    lscode = -4;
                                }

                            }
                        }
                        lscode = 1;
                        trans.Commit();

                    }
                    catch (Exception e)
                    {
                        trans.Rollback();
                        throw e;
                    }

                    finally
                    {
                        SqlHelper.CloseConnection();
                    }
                }
            }

            // Paging reads only the caller's scratch rows, ordered by customer and BL number.
            // Without positive paging, the 1<0 query returns the grid's column layout with no
            // rows.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {

                    SQL = string.Format(" SELECT {0} GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTOCK,GOODSPACKSTOCK,WMSDAYS,FEEDAYS,GOODSOUTFEE,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,ISWMSOUT  FROM wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,BLNO ", "top " + iShowPage.ToString());


                }
                else
                {
                    string con1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    string con2 = "top " + iShowPage.ToString();

                    SQL = string.Format(" SELECT {0} GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTOCK,GOODSPACKSTOCK,WMSDAYS,FEEDAYS,GOODSOUTFEE,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,0 ISWMSOUT  FROM wms_wmsrate_test WHERE BSNO NOT IN  (SELECT {1} BSNO FROM wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,BLNO ) and CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,iswmsout,BLNO ", con2, con1);
                }
            }
            else
            {
                SQL = "SELECT GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTOCK,GOODSPACKSTOCK,WMSDAYS,FEEDAYS,GOODSOUTFEE,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,0 ISWMSOUT FROM wms_wmsrate_test where 1<0 ";
            }

            dt = da.GetRateListByCondition(SQL).Tables[0];

            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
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
        /// Returns the days past a free first tier, decided by the first grade-1 row. If feedays
        /// exceeds that row's FEESCALE and its price is 0, the result is feedays minus FEESCALE;
        /// otherwise it is 0. For example, scale 5, price 0 and feedays 12 give 7, while a priced
        /// first tier or feedays 4 gives 0. Rows of other grades are skipped.
        /// </summary>
        private int GetWmsFeeDays(string bsno, int feedays)
        {
            string cond = "";
            int FEESCALE = 0;
            int nofeedays = 0;
            int FEEGRADE = 0;
            decimal FEEPRICE = 0;

            cond = string.Format("SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='{0}' order by BSNO,FEEGRADE ", SqlEscape(bsno));
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, cond.ToString());
            DataTable dt = new DataTable();
            if (ds != null)
            {
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    FEESCALE = 0;
                    nofeedays = 0;
                    FEEGRADE = 0;
                    FEEPRICE = 0;
                    foreach (DataRow row in dt.Rows)
                    {
                        FEEGRADE = int.Parse(row["FEEGRADE"].ToString());
                        FEESCALE = int.Parse(row["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(row["FEEPRICE"].ToString());
                        if (FEEGRADE.Equals(1))
                        {
                            if (feedays > FEESCALE)
                            {
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = feedays - FEESCALE;
                                }
                                break;
                            }
                            else
                            {
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = 0;
                                }
                                break;
                            }
                        }
                    }
                }
            }

            return nofeedays;
        }
        /// <summary>
        /// Uses the same tier pricing as getWmsFeeAndFeeDays and returns the fee as a number.
        /// nofeedays is written only when the grade-1 tier is free, set to feedays minus its scale
        /// or to 0; otherwise it keeps the caller's value. usedfeedays carries the previous tier's
        /// last day.
        /// </summary>
        private decimal GetWmsFee(string bsno, decimal outnums, int feedays, ref int nofeedays)
        {

            string cond = "";
            decimal decRes = 0;
            int FEESCALE = 0;
            int usedfeedays = 0;
            int FEEGRADE = 0;
            decimal FEEPRICE = 0;
            decimal jsval = 0;
            decimal outfeesum = 0;

            cond = string.Format("SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='{0}' order by BSNO,FEEGRADE ", SqlEscape(bsno));
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, cond.ToString());
            DataTable dt = new DataTable();
            if (ds != null)
            {
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    FEESCALE = 0;
                    usedfeedays = 0;
                    FEEGRADE = 0;
                    FEEPRICE = 0;
                    jsval = 0;
                    outfeesum = 0;
                    foreach (DataRow row in dt.Rows)
                    {
                        FEEGRADE = int.Parse(row["FEEGRADE"].ToString());
                        FEESCALE = int.Parse(row["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(row["FEEPRICE"].ToString());
                        if (FEEGRADE.Equals(1))
                        {
                            if (feedays > FEESCALE)
                            {
                                jsval = outnums * FEEPRICE * FEESCALE;
                                outfeesum += jsval;
                                usedfeedays = FEESCALE;
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = feedays - FEESCALE;
                                }
                            }
                            else
                            {
                                jsval = outnums * FEEPRICE * (feedays - usedfeedays);
                                outfeesum += jsval;
                                usedfeedays = FEESCALE;
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = 0;
                                }
                                break;
                            }
                        }
                        else if (FEEGRADE > 1)
                        {
                            if (feedays > FEESCALE)
                            {
                                jsval = outnums * FEEPRICE * (FEESCALE - usedfeedays);
                                outfeesum += jsval;
                                usedfeedays = FEESCALE;
                            }
                            else
                            {
                                jsval = outnums * FEEPRICE * (feedays - usedfeedays);
                                outfeesum += jsval;
                                usedfeedays = FEESCALE;
                                break;
                            }
                        }
                    }
                    // Days past the final tier are billed at the final tier's price. With no rate
                    // rows at all, the method returns 0.
                    if (feedays > FEESCALE)
                    {
                        jsval = outnums * FEEPRICE * (feedays - FEESCALE);
                        outfeesum += jsval;
                    }
                    decRes += outfeesum;
                }
            }

            return decRes;
        }
        /// <summary>
        /// Lists the wms_feeCode rows of one bsno, ordered by FEETYPE then FEENAME, in the grid row
        /// shape. The empty second format argument adds no extra filter.
        /// </summary>
        private string GetWmsFeeCodeList()
        {
            CalbeRo.EntityDA.WmsFeeCodeDA da = new CalbeRo.EntityDA.WmsFeeCodeDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();
            string conWhere = "";
            conWhere = string.Format(" SELECT  GID,UNITPRICE,REMARK,CREATEUSER,CREATETIME  FROM wms_feeCode where BSNO='{0}' {1}  ORDER BY  FEETYPE,FEENAME ", SqlEscape(strbsno), "");
            dt = da.GetRateListByCondition(conWhere).Tables[0];

            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // Line breaks become two spaces so that a multi-line value stays inside one
                    // quoted cell. \r\n is replaced before a lone \n so each break yields exactly
                    // two spaces rather than a stray \r.
                    string str = dt.Rows[i][j].ToString();
                    str = str.Replace("\r\n", "  ");
                    str = str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + str + "\",");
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
        /// Lists one out-bill's detail lines for an associated number. Each line is joined to its
        /// inbound wms record and to the wms_out header, which supplies TRUCKNAME. Only lines whose
        /// inbound record is locked and not deleted appear. days counts both ends, so in and out on
        /// the same day gives 1.
        /// </summary>
        private string Getwmsoutdetaillist()
        {
            CalbeRo.EntityDA.WmsInDA da = new CalbeRo.EntityDA.WmsInDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();
            string conWhere = "";
            string SQL = "";
            //条件
            conWhere = string.Format(" SELECT a.GID,b.BLNO,b.WMSNO,a.OUTBSNO,a.CLIENTNAMEOLD,c.TRUCKNAME,a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,convert(char(10),b.WMSDATE,20) INDATE,convert(char(10),a.DODATE,20) OUTDATE,  b.GOODSRKSL,b.GOODSSTOCK,b.GOODSPACKSTOCK,a.GOODSPACKPFSL,a.GOODSPFSL,a.ARFEE,a.APFEE,a.GOODSOUTFEE,a.GOODSOUTFEEAP,days=(datediff(day,b.WMSDATE,a.DODATE)+1),a.feedays,a.TRUCKNO, CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER), a.CREATETIME, a.REMARK  FROM wms_out_detail a left outer join wms b on a.INBSNO=b.GID left outer join wms_out as c on a.OUTBSNO=c.BSNO where b.ISLOCK=1 and b.ISDELETE=0 and a.ASSOCIATEDNO='{0}' and a.OUTBSNO='{1}' {2}   ORDER BY a.bsno ", SqlEscape(stropseaibsno), SqlEscape(strwmsoutbsno), SQL);
            dt = da.GetExcuteSql(conWhere).Tables[0];

            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string str = dt.Rows[i][j].ToString();
                    str = str.Replace("\r\n", "  ");
                    str = str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + str + "\",");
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
        /// Keeps a running total of checked fees. sum is the total so far and num the fee just
        /// toggled: mode check adds num, and uncheck subtracts it without going below 0. For
        /// example, sum 10 and num 3 with check give 13, and sum 2 and num 3 with uncheck give 0.
        /// The answer is {"totals":[{"sum":13}]}. Any other mode returns sum unchanged.
        /// </summary>
        private string SumJs()
        {
            decimal lsnum = 0;//链接传过来的总数
            decimal lschknum = 0;//当前选中费用
            // A blank sum counts as 0. Trim runs first, so the sum value must be present, and num
            // must parse as a decimal.
            if (strsum.Trim().Equals("") || strsum.Equals(null))
            {
                lsnum=0;
            }
            else
            {
                lsnum = decimal.Parse(strsum);
            }
            lschknum = decimal.Parse(strnum);
            if (strmode=="check")//选中时
            {
                lsnum = lsnum + lschknum;
            }
            else if (strmode == "uncheck")
            {
                if (lsnum > lschknum)
                {
                    lsnum = lsnum - lschknum;
                }
                else
                {
                    lsnum = 0;
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("{");

            sb.Append("\"totals\":");

            sb.Append("[");

            sb.Append("{");

            sb.Append("\"sum\":" + lsnum.ToString());

            sb.Append("}");

            sb.Append("]");

            sb.Append("}");

            return sb.ToString();
        }
        /// <summary>
        /// 根据客户获取运价列表
        /// </summary>
        /// <param name="strcustid">客户id</param>
        /// <returns></returns>
        public string GetRateListJsonByCusID(string strcustid)
        {
            string SQL = "";
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            // Lists rate contracts from VW_WmsRateList whose customer name equals the SHORTNAME of
            // the given info_client GID. newid() gives every row a fresh id on each call, so ids
            // do not identify a contract across requests.
            SQL = string.Format(" SELECT  (newid()) GID,CUSTOMERNAME, CONTRACTNO, STARTTIME, ENDTIME, GOODSNAME FROM VW_WmsRateList  where CUSTOMERNAME in (select SHORTNAME from info_client where gid='{0}') order by CUSTOMERNAME,CONTRACTNO", SqlEscape(strcustid));
            DataTable dt = da.GetExcuteSql(SQL).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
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
        /// Builds the goods dropdown as a complete element with one option per GOODCODE/GOODNAME
        /// pair, labelled "code | name", and a blank option last. select is the constant "0" and
        /// add is 0, so the goods branch always runs and the add attribute is never written. Rows
        /// where both fields are blank are skipped.
        /// </summary>
        public string BuildXML()
        {
            string select = "0";
            int add = 0;
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<?xml version=\"1.0\" ?>");
            strXML.AppendFormat("<complete{0}>", add == 0 ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(select))
            {
                string lssel = "";
                T_ALL_DA da = new T_ALL_DA();
                DataSet lsds = da.GetTCodeGoods();
                if (lsds!=null)
                {
                    foreach (DataRow row in lsds.Tables[0].Rows)
                    {
                        if (row["GOODCODE"].ToString().Trim() != "" || row["GOODNAME"].ToString().Trim() != "")
                        {
                            lssel = row["GOODCODE"].ToString().Trim() + " | " + row["GOODNAME"].ToString().Trim();
                            strXML.AppendFormat("<option value=\"{0}\">{1}</option>", row["GOODCODE"].ToString().Trim(), lssel);
                        }
                    }
                }
            }

            strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            strXML.Append("</complete>");

            // Every & is turned into &amp; after the text is built, so names containing & parse.
            // Text that already reads &amp; becomes &amp;amp;, and other markup characters are
            // left as they are.
            return strXML.ToString().Replace("&", "&amp;");
        }
        /// <summary>
        /// Parses BuildXML's text. A parse error is swallowed and the empty document is returned,
        /// so the caller then writes an empty body with a text/xml type.
        /// </summary>
        public XmlDocument GetDoc()
        {
            var doc = new XmlDocument();
            var s = BuildXML();
            try
            {
                doc.LoadXml(s);
            }
            catch (Exception)
            {

            }

            return doc;
        }
        /// <summary>
        /// Pages the tiers of one rate sheet selected by strbsno. The customer comes from cus or,
        /// failing that, from the CUSTOMERNAME of the record that SeaImportInfoDA.GetID finds for
        /// strbsno. With neither, LIKE '%%' keeps every customer's tiers for that bsno. Rows are
        /// ordered by FEEGRADE, the order in which the tiers are priced.
        /// </summary>
        private string GetRateBySearch(string strSearch)
        {
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();

            string SQL = "";
            string conWhere = "";
            string con2 = "";
            string con1 = "";

            CalbeRo.Models.TopZenmerioEntity entity = new TopZenmerioEntity();
            CalbeRo.EntityDA.SeaImportInfoDA Sitem = new CalbeRo.EntityDA.SeaImportInfoDA();
            entity = Sitem.GetID(strbsno);
            string cusvalue = "";
            if (!string.IsNullOrEmpty(strcustomer))
            {
                cusvalue = strcustomer;
            }
            else
            {
                if (entity != null)
                {
                    cusvalue = entity.CUSTOMERNAME;
                }
            }
            conWhere += string.Format(" and BSNO='{0}' and CUSTOMERNAME like '%{1}%' ", SqlEscape(strbsno), SqlEscape(cusvalue));
            string atr = "";

            // Uses the same page-1 TOP and later-page NOT IN skip as the other paged lists, keyed
            // by GID in FEEGRADE order.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    //table数据
                    SQL = string.Format(" SELECT {0} GID,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME,BSNO  FROM wms_rate where 1>0 {1} {2} ORDER BY FEEGRADE ", "top " + iShowPage.ToString(), atr, conWhere);
                }
                else
                {
                    con1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    con2 = "top " + iShowPage.ToString();
                    SQL = string.Format(" SELECT {0} GID,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME,BSNO  FROM wms_rate WHERE GID NOT IN  (SELECT {1} GID FROM wms_rate  WHERE 1>0 {2} {3} ORDER BY FEEGRADE ) {2} {3}  ORDER BY FEEGRADE ", con2, con1, atr, conWhere);
                }
            }
            else
            {
                SQL = string.Format(" SELECT GID,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME,BSNO FROM wms_rate where 1>0 {0} {1}  ORDER BY FEEGRADE ", atr, conWhere);
            }

            dt = da.GetExcuteSql(SQL).Tables[0];

            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string str = dt.Rows[i][j].ToString();
                    str = str.Replace("\r\n", "  ");
                    str = str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + str + "\",");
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
        /// mode picks between a filtered, paged search and a plain lookup by exact customer name.
        /// Any other mode returns an empty string.
        /// </summary>
        private string GetRateList(string mode)
        {
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();

            string SQL = "";
            string conWhere = "";
            string con2 = "";
            string con1 = "";
            string atr = "";

            switch (mode)
            {
                case "search":
                    #region search
                    if (strSearch != null)
                    {
                        if (!strSearch.Trim().Equals(""))
                        {
                            if (strCacheName != null)
                            {
                                if (Session[strCacheName] != null)
                                {
                                    Session.Remove(strCacheName);//删除缓存
                                }
                            }
                            string s = strSearch;
                            s = s.Replace("{", "");
                            s = s.Replace("}", "");
                            s = s.Replace("[", "");
                            s = s.Replace("]", "");
                            string[] attr = s.Split(new char[] { ',' });
                            foreach (string strAttr in attr)
                            {
                                string[] strPro = strAttr.Split(new char[] { ':' });
                                if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strPro[0].Replace("\"", ""))
                                    {
                                        // Search keys for rate sheets: bt and et bound STARTTIME
                                        // and ENDTIME, cusid and no match CLIENTGID and CONTRACTNO
                                        // exactly, and goods matches part of GOODSNAME.
                                        case "bt":
                                            conWhere += string.Format(" AND STARTTIME >= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                            break;
                                        case "et":
                                            conWhere += string.Format(" AND ENDTIME <= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                            break;
                                        case "cusid":
                                            conWhere += string.Format(" AND CLIENTGID = '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                            break;
                                        case "no":
                                            conWhere += string.Format(" AND CONTRACTNO = '{0}'", SqlEscape(strPro[1].Replace("\"", "")));
                                            break;
                                        case "goods":
                                            conWhere += string.Format(" AND GOODSNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    atr = "";
                    //分页
                    if (iCurrentPage > 0 && iShowPage > 0)
                    {
                        if (iCurrentPage == 1)
                        {
                            //table数据
                            SQL = string.Format(" SELECT {0} GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME  FROM wms_rate where 1>0 {1} {2} ORDER BY GOODSNAME DESC ", "top " + iShowPage.ToString(), atr, conWhere);
                        }
                        else
                        {
                            con1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                            con2 = "top " + iShowPage.ToString();
                            SQL = string.Format(" SELECT {0} GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME  FROM wms_rate WHERE GID NOT IN  (SELECT {1} GID FROM wms_rate  WHERE 1>0 {2} {3} ORDER BY GOODSNAME DESC ) {2} {3}  ORDER BY GOODSNAME DESC ", con2, con1, atr, conWhere);
                        }
                    }
                    else
                    {
                        SQL = string.Format(" SELECT GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME FROM wms_rate where 1>0 {0} {1}  ORDER BY GOODSNAME DESC ", atr, conWhere);
                    }

                    dt = da.GetExcuteSql(SQL).Tables[0];

                    sb.Append("{");

                    sb.Append("rows:[");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                        sb.Append("data:[");

                        sb.Append("\"0\",");

                        for (int j = 1; j < dt.Columns.Count; j++)
                        {
                            string str = dt.Rows[i][j].ToString();
                            str = str.Replace("\r\n", "  ");
                            str = str.Replace("\n", "  ");
                            if (j == dt.Columns.Count - 1)
                            {
                                sb.Append("\"" + str + "\"");
                            }
                            else
                            {
                                sb.Append("\"" + str + "\",");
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
                    break;
                    #endregion
                case "cus":
                    #region cus
                    // The cus mode ignores paging and returns every wms_rate row with exactly that
                    // CUSTOMERNAME, in no set order.
                    SQL = string.Format(" SELECT GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME FROM  wms_rate where CUSTOMERNAME='{0}'", SqlEscape(strcustomer));
                    dt = da.GetExcuteSql(SQL).Tables[0];

                    sb.Append("{");

                    sb.Append("rows:[");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                        sb.Append("data:[");

                        sb.Append("\"0\",");

                        for (int j = 1; j < dt.Columns.Count; j++)
                        {
                            string str = dt.Rows[i][j].ToString();
                            str = str.Replace("\r\n", "  ");
                            str = str.Replace("\n", "  ");
                            if (j == dt.Columns.Count - 1)
                            {
                                sb.Append("\"" + str + "\"");
                            }
                            else
                            {
                                sb.Append("\"" + str + "\",");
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
                    break;
                    #endregion
            }

            return sb.ToString();
        }
        /// <summary>
        /// Deletes one wms_feeCode record by gid through WmsFeeCodeDA. The bool result reaches the
        /// caller as True or False.
        /// </summary>
        private bool DeleteWmsFeeCode(string strRateGid)
        {
            bool isDelete = false;
            CalbeRo.EntityDA.WmsFeeCodeDA da = new CalbeRo.EntityDA.WmsFeeCodeDA();
            isDelete = da.Delete(strRateGid);
            return isDelete;
        }
        private bool DeleteWmsRate(string strRateGid)
        {
            bool isDelete = false;
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            isDelete = da.Delete(strRateGid);
            return isDelete;
        }
        /// <summary>
        /// The delete is keyed by strbsno through WmsRateDA.DeleteDTj. strSearch must be non-null,
        /// which the deleterate dispatch ensures, and every pair in it must contain a colon or the
        /// split throws.
        /// </summary>
        private bool DeleteWmsRateDtj()
        {
            bool isDelete = false;
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            string cusid = "";
            string no = "";
            string goods = "";
            string eser;
            string[] attr;
            eser = strSearch;
            eser = eser.Replace("{", "");
            eser = eser.Replace("}", "");
            eser = eser.Replace("[", "");
            eser = eser.Replace("]", "");
            attr = eser.Split(new char[] { ',' });
            for (int i = 0; i < attr.Length; i++)
            {
                string[] strPro = attr[i].Split(new char[] { ':' });
                if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strPro[0].Replace("\"", ""))
                    {
                        case "cusid":
                            cusid = strPro[1].Replace("\"", "");
                            break;
                        case "no":
                            no = strPro[1].Replace("\"", "");
                            break;
                        case "goods":
                            goods = strPro[1].Replace("\"", "");
                            break;
                    }
                }
            }
            isDelete = da.DeleteDTj(strbsno);
            return isDelete;
        }
        /// <summary>
        /// Lists wms_out records in grid form, using the same keys as getfpk, except that bsno here
        /// matches only ASSOCIATEDNO. ISLOCK and ISCHANGE become display text, and blno is the
        /// first op_zenmerio mblno for the associated number. Rows are sorted by GOODSNAME
        /// descending, the order getfpk2 uses to total a page.
        /// </summary>
        private string GetWmsOutListBySearch()
        {
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();

            string SQL = "";
            string conWhere = "";
            string con2 = "";
            string con1 = "";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    for (int i = 0; i < attr.Length; i++)
                    {
                        string[] strPro = attr[i].Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                case "bt":
                                    conWhere += string.Format(" AND a.DODATE >= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "et":
                                    conWhere += string.Format(" AND a.DODATE <= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    conWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "bsno":
                                    conWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "goods":
                                    conWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (strbsno != "")
                {
                    conWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlEscape(strbsno));
                }

            }

            string atr = "";
            //分页
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    //table数据
                    SQL = string.Format(" SELECT {0} a.GID,(case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE, blno=(select top 1 mblno from op_zenmerio where bsno=a.ASSOCIATEDNO),a.BSNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,a.TRUCKNAME,convert(char(10),a.DODATE,20) as DODATE,convert(char(10),a.OLDCUSTFEEDATE,20) as OLDCUSTFEEDATE,a.GOODSNAME,a.GOODSMODEL,a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.ASSOCIATEDNO,a.TRUCKNO  from wms_out a   where 1=1 {1} {2} ORDER BY a.GOODSNAME DESC ", "top " + iShowPage.ToString(), atr, conWhere);
                }
                else
                {
                    con1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    con2 = "top " + iShowPage.ToString();
                    SQL = string.Format("  SELECT {0} a.GID,(case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE, blno=(select top 1 mblno from op_zenmerio where bsno=a.ASSOCIATEDNO),a.BSNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,a.TRUCKNAME,convert(char(10),a.DODATE,20) as DODATE,convert(char(10),a.OLDCUSTFEEDATE,20) as OLDCUSTFEEDATE,a.GOODSNAME,a.GOODSMODEL,a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.ASSOCIATEDNO,a.TRUCKNO  from wms_out a  WHERE 1=1 and a.GID NOT IN (SELECT {1} a.GID from wms_out a  WHERE 1=1 {2} {3} ORDER BY a.GOODSNAME DESC ) {2} {3}  ORDER BY a.GOODSNAME DESC ", con2, con1, atr, conWhere);
                }
            }
            else
            {
                SQL = string.Format(" SELECT {0} a.GID,(case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE, blno=(select top 1 mblno from op_zenmerio where bsno=a.ASSOCIATEDNO),a.BSNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,a.TRUCKNAME,convert(char(10),a.DODATE,20) as DODATE,convert(char(10),a.OLDCUSTFEEDATE,20) as OLDCUSTFEEDATE,a.GOODSNAME,a.GOODSMODEL,a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.ASSOCIATEDNO,a.TRUCKNO  from wms_out a  where 1=1 {1} ORDER BY a.GOODSNAME DESC ", atr, conWhere);
            }

            dt = da.GetExcuteSql(SQL).Tables[0];

            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string str = dt.Rows[i][j].ToString();
                    str = str.Replace("\r\n", "  ");
                    str = str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + str + "\",");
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
        /// Counts wms_out rows for the list's pager. Its bsno key also matches master BL numbers
        /// through op_zenmerio and op_seae. Without a search, a null or empty bsno adds no filter.
        /// The count is written as digits.
        /// </summary>
        private int GetWmsOutLispagetBySearch()
        {
            int count = 0;
            CalbeRo.EntityDA.WmsRateDA da = new CalbeRo.EntityDA.WmsRateDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();

            string conWhere = "";
            string SQL = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    for (int i = 0; i < attr.Length; i++)
                    {
                        string[] strPro = attr[i].Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                case "bt":
                                    conWhere += string.Format(" AND a.DODATE >= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "et":
                                    conWhere += string.Format(" AND a.DODATE <= '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    conWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "bsno":
                                    conWhere += string.Format(" AND (a.ASSOCIATEDNO in ((select bsno from op_zenmerio where mblno like '%{0}%') union all (select bsno from op_seae where mblno like '%{0}%')) or a.bsno like '%{0}%')", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "goods":
                                    conWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (strbsno != "" && strbsno!=null)
                {
                    conWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SqlEscape(strbsno));
                }

            }

            string atr = "";
            SQL = string.Format(" SELECT COUNT(*)   from wms_out a  where 1=1 {0} {1} ", atr, conWhere);

            dt = da.GetExcuteSql(SQL).Tables[0];
            if (dt != null)
            {
                count = int.Parse(dt.Rows[0][0].ToString());
            }

            return count;
        }
        /// <summary>
        /// Lists inbound wms records that are locked, not deleted and still hold stock. Zero and
        /// blank placeholder columns give the grid empty out-quantity, fee, truck and remark cells.
        /// GOODSKGS is GOODSSTOCK divided by GOODSPACKSTOCK to four places, so 1000 over 40 gives
        /// 25.0000, and GOODSPACKSTOCK &lt;&gt; 0 keeps that division from failing.
        /// </summary>
        private string GetWmsInList()
        {
            CalbeRo.EntityDA.WmsInDA da = new CalbeRo.EntityDA.WmsInDA();
            DataTable dt;
            StringBuilder sb = new StringBuilder();

            string conWhere = "";
            string SQL = "";
            //条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");
                    string[] attr = s.Split(new char[] { ',' });
                    for (int i = 0; i < attr.Length; i++)
                    {
                        string[] strPro = attr[i].Split(new char[] { ':' });
                        if (!strPro[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strPro[0].Replace("\"", ""))
                            {
                                // opseaibsno matches ASSOCIATEDNO exactly; the other keys match by
                                // substring.
                                case "opseaibsno":
                                    conWhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    conWhere += string.Format(" AND CUSTOMERNAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "blno":
                                    conWhere += string.Format(" AND BLNO like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                                case "store":
                                    conWhere += string.Format(" AND STORAGENAME like '%{0}%' ", SqlEscape(strPro[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (strbsno != null && !strbsno.Equals(""))
                {
                        conWhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", SqlEscape(strbsno));
                }
                else
                {
                    // With neither a search nor a bsno, 0>1 returns no rows instead of every
                    // inbound record.
                    conWhere += " and 0>1";
                }
            }
            string atr = "";
            SQL = string.Format(" SELECT GID,CUSTOMERNAME,BLNO,convert(char(10),WMSDATE,120) WMSDATE,GOODSNAME,GOODSMODEL,GOODSPACKSTOCK,GOODSSTOCK,0 as GOODSPACKPFSL,0 as GOODSPFSL,0 as ARFEE,0 as APFEE,' ' as TRUCKNO,' ' as REMARK,STORAGENAME,ASSOCIATEDNO,convert(numeric(18,4),(GOODSSTOCK/GOODSPACKSTOCK)) as GOODSKGS,CLIENTNAMEOLD  FROM wms where isnull(ISDELETE,0)=0 and isnull(ISLOCK,0)=1 and GOODSPACKSTOCK<>0 and GOODSSTOCK>0 {0} {1}  ORDER BY BLNO,GOODSNAME,WMSDATE ", atr, conWhere);


            dt = da.GetExcuteSql(SQL).Tables[0];

            sb.Append("{");

            sb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");

                sb.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string str = dt.Rows[i][j].ToString();
                    str = str.Replace("\r\n", "  ");
                    str = str.Replace("\n", "  ");
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + str + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + str + "\",");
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

        #region 删除仓库出库表出库记录
        /// <summary>
        /// 删除仓库出库表出库记录
        /// </summary>
        /// <param name="tempGid">出库记录GID</param>
        /// <returns></returns>
        public int DeleteWmsOutByGid(string tempGid)
        {
            // Deletes one out-bill and returns its goods to stock in a single transaction. Each
            // detail line adds its GOODSPFSL and GOODSPACKPFSL back to the locked, undeleted
            // inbound wms row named by INBSNO; then the detail lines and the wms_out header are
            // removed. Returns 1 on success. On any error the transaction rolls back and the
            // exception is rethrown, so the caller sees an error rather than a flag.
            int flag = 0;
            string strSql = "";

            WmsOutEntity model = new WmsOutEntity();
            WmsOutDA da = new WmsOutDA();

            IList<FeeEntity> FeeList = new List<FeeEntity>();
            FeeDA Feeda = new FeeDA();
            WmsInEntity WmsModel = new WmsInEntity();

            WmsOutDetailDA wmsoutdetailda = new WmsOutDetailDA();
            DataSet dsoutdetail = new DataSet();
            DataTable dtoutdetail = new DataTable();

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The header is found by GID, but the detail lookup and both deletes key on
                    // its BSNO.
                    model = da.GetModel(tempGid,"");//出库表
					//明细表
                    dsoutdetail = wmsoutdetailda.GetList(string.Format(" OUTBSNO='{0}' ",model.BSNO));
                    dtoutdetail = dsoutdetail.Tables[0];
                    foreach (DataRow row in dtoutdetail.Rows)
                    {
                        decimal lspfsl=0;
                        decimal lspackpfsl=0;
                        string lsinbsno="";
                        lspfsl=decimal.Parse(row["GOODSPFSL"].ToString());
                        // A blank GOODSPACKPFSL counts as 0, but GOODSPFSL must parse, so a blank
                        // there aborts and rolls back everything. For example, a line with
                        // GOODSPFSL 12 and a blank pack count adds 12 and 0 to its inbound row.
                        lspackpfsl=decimal.Parse(row["GOODSPACKPFSL"].ToString().Equals("")?"0":row["GOODSPACKPFSL"].ToString());
                        lsinbsno=row["INBSNO"].ToString();
                        //更新仓库表在库数（按托盘）
                        strSql = string.Format("update wms set GOODSSTOCK=GOODSSTOCK+{0},GOODSPACKSTOCK=GOODSPACKSTOCK+{1} where ISDELETE=0 and ISLOCK=1 and gid='{2}' ", lspfsl,lspackpfsl,lsinbsno);

						// Stock is restored before the details are deleted because the detail rows
						// hold the quantities each inbound row gave up.
						SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql,null);
                        strSql = "";
                    }

					//删除出库记录
					strSql = string.Format("delete wms_out_detail where OUTBSNO='{0}' ", model.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql, null);
                    strSql = "";

                    strSql = string.Format("delete wms_out where BSNO='{0}' ", model.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql, null);

                    flag = 1;
                    tran.Commit();
                }
                catch (Exception e)
                {
                    flag = -1;
                    tran.Rollback();
                    flag = -2;
                    throw e;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return flag;
        }
        #endregion

	}
}

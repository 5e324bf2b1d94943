/*
 * Serves warehouse rate, inbound, outbound and storage-fee requests for client-side grids.
 * Page_Load copies session identity and query-string values into fields and turns the user's
 * visible and operation ranges into the SQL fragments strRange and strRange2. It then picks one
 * handler by the handle value and writes that handler's result to the response. Most handlers
 * build SQL text from those fields and run it through data-access classes or SqlHelper. They
 * return grid JSON shaped as {rows:[{id:"...",data:["0",...]}]}, an XML option list, a count, a
 * status message, or SQL text kept for export. The tiered storage-fee walk over wms_rate rows
 * appears in getWmsFeeAndFeeDays, GetWmsFee and GetWmsFeeDays, and inside GetWmsFeeQuery, which
 * also rebuilds a per-user result table within a transaction.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using WebSqlHelper;
using System.Data.SqlClient;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsRateGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Quantity from the outnums query value, parsed with decimal.Parse. A missing value keeps
        /// 0 and a malformed one throws before any handler runs. In Page_Load it is passed only to
        /// getWmsFeeAndFeeDays, where it multiplies every tier charge.
        /// </summary>
        private decimal outnums = 0;
        /// <summary>
        /// Stay length in days from feedays, parsed with int.Parse. getWmsFeeAndFeeDays compares it
        /// against each tier's FEESCALE bound, and 0 yields a zero fee.
        /// </summary>
        private int feedays = 0;
        /// <summary>
        /// Table name from tb, with single quotes doubled. Together with linkgid it selects
        /// attachment rows in op_sailingdateurl for GetLogContent and GetPageInfo.
        /// </summary>
        private string strtb = "";
        private string linkgid = "";
        /// <summary>
        /// Comma-separated ids or numbers from gids, trimmed and quote-doubled. The lock handlers
        /// turn "A1,B2" into 'A1','B2' for IN lists, and GetSetExcel limits its export to these
        /// GIDs. It stays empty when gids is missing or blank.
        /// </summary>
        public string strgids = "";
        /// <summary>
        /// Bill number from mblnonew, trimmed and quote-doubled. getoutcustomer and getinspectionno
        /// look up op_zenmerio by it.
        /// </summary>
        public string strmblnonew = "";
        /// <summary>
        /// Text from client after Regex.Unescape. Unlike the other free-text values, its single
        /// quotes are not doubled, and it goes only to T_ALL_DA.SetAddClient.
        /// </summary>
        public string strClient = "";
        /// <summary>
        /// SQL fragment appended to wms_out queries to apply the user's visible range. Page_Load
        /// sets it to empty, to a GID IN list, or to a clause that matches nothing.
        /// </summary>
        public string strRange = "";
        /// <summary>
        /// The same kind of fragment, built from the operation range for the wms list. Only
        /// GetWmsInList appends it.
        /// </summary>
        public string strRange2 = "";
        /// <summary>
        /// Shared data-access instance. The field carries its type's name, so T_ALL_DA.SetAddClient
        /// and T_ALL_DA.getDigit below resolve to the field or to the type, as C# allows for a
        /// member named after its type.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Class constant -99. DeleteWmsOutByGid declares a local with the same name that hides it
        /// inside that method.
        /// </summary>
        private const int iResult = -99;
        private const string PARM_FEE_GID = "@gid";
        private const string PARM_FEEPROFIT_BSNO = "@bsno"; 
        private const string SQL_UPDATE_FEE_PROFIT_PRECENT = " UPDATE fee_gain SET PROFITRATE = A.PROFITRATE FROM ( SELECT BSNO,(CAST(CAST(CASE WHEN CRTTL = 0 THEN 0 ELSE (ROUND(TTLPROFIT/CRTTL,4))*100 END as decimal(18,2)) as varchar(20))+'%') as PROFITRATE FROM fee_gain WHERE BSNO = @bsno )as A WHERE fee_gain.BSNO = A.BSNO";
        private const string SQL_DELETE_FEE_BY_GID = @"DELETE FROM ch_fee WHERE GID = @gid";

        #region  param and prop
        /// <summary>
        /// 费用GID
        /// </summary>
        private string strRateGid;

        /// <summary>
        /// 执行动作
        /// </summary>
        private string strHandle;

        /// <summary>
        /// 用户名
        /// </summary>
        private string strUserID;

        /// <summary>
        /// 公司ID
        /// </summary>
        private string strCompanyID;

        /// <summary>
        /// Display name from SHOWNAME. The department and person operation ranges are looked up by
        /// this name rather than by the user id.
        /// </summary>
        private string strShowName;

        /// <summary>
        /// Department name from the session, passed to both department range lookups.
        /// </summary>
        private string strDeptName;


        /// <summary>
        /// 当前页
        /// </summary>
        private int iCurrentPage;

        /// <summary>
        /// 显示当前页
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// 查询地址栏
        /// </summary>
        private string strSearch;

        /// <summary>
        /// Session key that GetRateList and GetWmsOutListBySearch remove before a new search when
        /// it is set. Page_Load does not assign it.
        /// </summary>
        private string strCacheName;

        /// <summary>
        /// Business number from bsno, quote-doubled. Depending on the handler it is a wms_rate
        /// BSNO, the ASSOCIATEDNO fallback filter when no search is sent, or the key for
        /// wms_feeCode and DeleteDTj. It stays null when bsno is missing.
        /// </summary>
        private string strbsno;
        /// <summary>
        /// GID of the outbound record to delete, taken as sent. DeleteWmsOutByGid binds it as a
        /// parameter in its existence check.
        /// </summary>
        private string strwmsoutgid;
        /// <summary>
        /// Customer name from cus after Regex.Unescape and quote doubling. GetRateList matches it
        /// exactly and GetRateBySearch matches it with LIKE.
        /// </summary>
        private string strcustomer;
        /// <summary>
        /// Client GID from custid; the getratelist branch runs only when it is non-empty.
        /// </summary>
        private string strcustid;
        /// <summary>
        /// Import job number from opseaibsno. It is the ASSOCIATEDNO in the detail queries and the
        /// bsno or PARENTID in the mblno option list.
        /// </summary>
        private string stropseaibsno;
        /// <summary>
        /// Outbound number from wmsoutbsno, matched against OUTBSNO in the detail list, the detail
        /// export and the edit list.
        /// </summary>
        private string strwmsoutbsno;
        /// <summary>
        /// Running total, amount and check or uncheck mode; only SumJs reads these three, parsing
        /// them there.
        /// </summary>
        private string strsum;
        private string strnum;
        private string strmode;
        #endregion

        #region  page load

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //登录用户
            if (Session["USERID"] != null)
            {
                // Session values are copied as strings; a missing key leaves its field null, and
                // later code dereferences some of these fields.
                strUserID = Session["USERID"].ToString();
            }

            //登录用户姓名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            //登录用户的公司ID     
            if (Session["COMPANYID"] != null)
            {
                // Company id feeds the company range lookups and the CORPID2 column used to
                // separate fee-estimate rows per company.
                strCompanyID = Session["COMPANYID"].ToString();
            }


            //登录用户的部门     
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            //获取页面须执行的动作
            if (Request.QueryString["handle"] != null)
            {
                // handle chooses exactly one branch in the if/else chain at the end of Page_Load;
                // with no handle the page writes nothing from code.
                strHandle = Request.QueryString["handle"].ToString();
            }


            if (Request.QueryString["bsno"] != null)
            {
                // Doubling single quotes lets the value sit inside '...' literals in the
                // concatenated SQL below, so O'Neil becomes O''Neil.
                this.strbsno = Request.QueryString["bsno"].ToString().Replace("'", "''");
            }

            if (Request.QueryString["tb"] != null)
            {
                strtb = Request.QueryString["tb"].ToString().Replace("'", "''");
            }

            if (Request.QueryString["linkgid"] != null)
            {
                linkgid = Request.QueryString["linkgid"].ToString().Replace("'", "''");
            }


            if (Request.QueryString["outnums"] != null)
            {
                this.outnums = decimal.Parse(Request.QueryString["outnums"].ToString());
            }

            if (Request.QueryString["feedays"] != null)
            {
                // int.Parse accepts only whole numbers, so text such as 3.5 throws here before any
                // handler runs.
                this.feedays = int.Parse(Request.QueryString["feedays"].ToString());
            }


            if (Request.QueryString["wmsoutgid"] != null)
            {
                // Not quote-doubled: DeleteWmsOutByGid binds this value as @GID for its first
                // query.
                this.strwmsoutgid = Request.QueryString["wmsoutgid"].ToString();
            }

            if (Request.QueryString["wmsoutbsno"] != null)
            {
                // Quote-doubled because the detail and edit queries splice it into OUTBSNO
                // literals.
                this.strwmsoutbsno = Request.QueryString["wmsoutbsno"].ToString().Replace("'", "''");
            }



            if (Request.QueryString["opseaibsno"] != null)
            {
                this.stropseaibsno = Request.QueryString["opseaibsno"].ToString().Replace("'", "''");
            }

            if (Request.QueryString["custid"] != null)
            {
                strcustid = Request.QueryString["custid"].ToString().Replace("'", "''");
            }

            if (Request.QueryString["gid"] != null)
            {
                // Used as the GID for the wms_rate and wms_feeCode delete handlers, and not
                // quote-doubled.
                strRateGid = Request.QueryString["gid"].ToString();
            }

            if (Request.QueryString["cus"] != null)
            {
                System.Text.UnicodeEncoding converter;
                converter = new System.Text.UnicodeEncoding();
                strcustomer = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["cus"].ToString()))).Replace("'", "''");
            }

            if (Request.QueryString["search"] != null)
            {
                //将转换后的字符串解密   
                System.Text.UnicodeEncoding converter;
                converter = new System.Text.UnicodeEncoding();
                // search carries the grid filter as a flat JSON-like object such as
                // {"cus":"ABC","goods":"tea"}. It is unescaped and quote-doubled once here, so the
                // search parsers below splice its values straight into quoted literals.
                strSearch = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString()))).Replace("'", "''");
            }


            if (Request.QueryString["client"] != null)
            {
                //将转换后的字符串解密   
                System.Text.UnicodeEncoding converter;
                converter = new System.Text.UnicodeEncoding();
                // client is unescaped but keeps its single quotes as sent.
                strClient = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["client"].ToString())));
            }


            if (Request.QueryString["cur_page"] != null)
            {
                // cur_page and show_page drive the TOP/NOT IN paging below. When either is 0, the
                // default when absent, each list handler takes its unpaged branch, and int.Parse
                // throws on non-numeric text.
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
                // sum, num and mode are kept as raw text; only SumJs parses them.
                this.strsum = Request.QueryString["sum"].ToString();
            }

            if (Request.QueryString["num"] != null)
            {
                this.strnum = Request.QueryString["num"].ToString();
            }

            if (Request.QueryString["mode"] != null)
            {
                this.strmode = Request.QueryString["mode"].ToString();
            }

            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                // A blank gids is treated like a missing one and leaves strgids as the empty
                // string.
                this.strgids = Request.QueryString["gids"].ToString().Trim().Replace("'", "''");
            }

            if (Request.QueryString["mblnonew"] != null && Request.QueryString["mblnonew"].ToString().Trim() != "")
            {
                this.strmblnonew = Request.QueryString["mblnonew"].ToString().Trim().Replace("'", "''");
            }

            #region 权限设置
            // The user's range codes are turned into SQL fragments here, before any handler runs,
            // because the handlers append them to their WHERE clauses.
            RangeDA rdadr = new RangeDA();
            //仓储列表
            this.strRange = rdadr.GetVISIBLERANGE(strUserID.Trim(), "modWmsOutList");
            if (strRange.Trim().Equals("0"))
            {
                // Range 0 gives an empty fragment, which adds nothing to the WHERE clauses it is
                // appended to.
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                // The lookup result is placed as returned inside GID in(...), so it must be text
                // that SQL Server accepts inside an IN list.
                strRange = " and GID in(" + rdadr.GetWmsOutListCompany(strCompanyID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                // The visible department range is resolved with the user id, while the operation
                // department range below uses the display name.
                strRange = " and GID in(" + rdadr.GetWmsOutListDEPT(strDeptName, strCompanyID,strUserID) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and GID in(" + rdadr.GetWmsOutListPerson(strUserID, strCompanyID) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                // Code 4 and unrecognised codes give the same always-false clause, so such a user
                // sees no outbound rows.
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            //操作列表
            this.strRange2 = rdadr.GetOPERATERANGE(strUserID.Trim(), "modWmsList");
            if (strRange2.Trim().Equals("0"))
            {
                strRange2 = "";
            }
            else if (strRange2.Trim().Equals("1"))
            {
                strRange2 = " and GID in(" + rdadr.GetWmsListCompany(strCompanyID.Trim()) + ")";
            }
            else if (strRange2.Trim().Equals("2"))
            {
                strRange2 = " and GID in(" + rdadr.GetWmsListDEPT(strDeptName, strCompanyID,strShowName) + ")";
            }
            else if (strRange2.Trim().Equals("3"))
            {
                // The person operation range is looked up by display name and company, not by user
                // id.
                strRange2 = " and GID in(" + rdadr.GetWmsListPerson(strShowName,strCompanyID) + ")";
            }
            else if (strRange2.Trim().Equals("4"))
            {
                strRange2 = " and 1<0";
            }
            else
            {
                // As with strRange, an unknown code blocks every row of the queries that append
                // strRange2.
                strRange2 = " and 1<0";
            }
            #endregion

            if (strHandle != null)
            {
                // getratelist requires a non-empty custid. Otherwise no later test matches the
                // same handle, so nothing is written.
                if (strHandle == "getratelist" && strcustid != null && strcustid != "")
                {
                    Response.Write(GetRateListJsonByCusID(strcustid));
                }
                else if (strHandle == "goodslist")
                {
                    // Handlers returning an XmlDocument set the text/xml content type. The others
                    // write strings, integers or booleans through Response.Write, which renders a
                    // boolean as True or False.
                    XmlDocument xmldoc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xmldoc.OuterXml.ToString());
                }
                else if (strHandle == "mblnonew")
                {
                    XmlDocument xmldoc = GetMblnoNew();
                    Response.ContentType = "text/xml";
                    Response.Write(xmldoc.OuterXml.ToString());
                }
                else if (strHandle == "getratebycus" && strcustomer != null && strcustomer != "")
                {
                    // getratebycus requires a non-empty cus and lists every rate row for that
                    // exact customer name.
                    Response.Write(GetRateList("cus"));
                }
                else if (strHandle == "getratebysearch" && strSearch != null && strSearch != "")
                {
                    // getratebysearch requires a non-empty search and lists rate rows filtered by
                    // contract fields.
                    Response.Write(GetRateList("search"));
                }
                else if (strHandle == "deleterate" && strSearch != null && strSearch != "")
                {
                    // deleterate with a non-empty search deletes by bsno through DeleteWmsRateDtj.
                    // Only when search is empty or absent does the gid test on the next branch get
                    // its turn.
                    Response.Write(DeleteWmsRateDtj());
                }
                else if (strHandle == "deleterate" && strRateGid != null && strRateGid != "")
                {
                    // This single-row delete by gid is reached only for deleterate without a
                    // usable search.
                    Response.Write(DeleteWmsRate(strRateGid));
                }
                else if (strHandle == "getrate")
                {
                    // getrate lists the rate tiers of one bsno for one customer name.
                    Response.Write(GetRateBySearch(strbsno));
                }
                else if (strHandle == "wmsoutlist")
                {
                    // wmsoutlist returns one page of outbound rows, or the unpaged branch when
                    // paging values are missing.
                    Response.Write(GetWmsOutListBySearch());
                }
                else if (strHandle == "wmsoutlistpage")
                {
                    // Returns the row count for the same search and range as wmsoutlist, written
                    // as plain text for the pager.
                    Response.Write(GetWmsOutLispagetBySearch());
                }
                else if (strHandle == "wmsinlist")
                {
                    // wmsinlist lists inbound stock that can still be issued on an outbound.
                    Response.Write(GetWmsInList());
                }
                else if (strHandle == "wmsinlistedit")
                {
                    // wmsinlistedit lists the detail rows of an existing outbound in the same
                    // layout as wmsinlist.
                    Response.Write(GetWmsInListEdit());
                }
                else if (strHandle == "wmsoutdetaillist")
                {
                    // wmsoutdetaillist returns the detail rows of one outbound with inbound and
                    // truck data.
                    Response.Write(Getwmsoutdetaillist());
                }
                else if (strHandle == "wmsfeecodelist")
                {
                    Response.Write(GetWmsFeeCodeList());
                }
                else if (strHandle == "deleteWmsFeeCode")
                {
                    // deleteWmsFeeCode passes strRateGid as read, null when gid is absent, and
                    // writes back the boolean result.
                    Response.Write(DeleteWmsFeeCode(strRateGid));
                }
                else if (strHandle == "deletewmsout")
                {
                    // deletewmsout restores stock and removes the outbound; 0 means not found or
                    // outside the user's range.
                    Response.Write(DeleteWmsOutByGid(strwmsoutgid));
                }
                else if (strHandle == "WmsFeeQuery")
                {
                    // WmsFeeQuery rebuilds the user's fee estimates when a search is sent and
                    // returns a page of them.
                    Response.Write(GetWmsFeeQuery());
                }
                else if (strHandle == "getWmsFeeAndFeeDays")
                {
                    // Computes the tiered storage fee for strbsno from outnums and feedays. A
                    // missing value defaults to 0, which yields a zero fee.
                    Response.Write(getWmsFeeAndFeeDays(strbsno, this.outnums, this.feedays));
                }
                else if (strHandle == "wmsoutexcel")
                {
                    // wmsoutexcel returns detail SQL text rather than data.
                    Response.Write(GetwmsoutexcelSql());
                }
                else if (strHandle == "wmsoutlistexcel")
                {
                    // The stored statement embeds strRange, so the text kept in the session
                    // already carries this user's visible-range filter.
                    Session["WmsOutListExcelSQL"] = GetwmsoutlistexcelSql();//导出Excel时只执行这里为本会话生成的语句
                    Response.Write(Session["WmsOutListExcelSQL"]);
                }
                else if (strHandle == "setexcel")
                {
                    // setexcel returns the outbound export SELECT text, limited to gids when
                    // given, without running it.
                    Response.Write(GetSetExcel());
                }
                else if (strHandle == "opseaifujian")
                {
                    // opseaifujian returns attachment rows for tb and linkgid, paged when both
                    // paging values are positive.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                else if (strHandle == "page")
                {
                    // page returns the attachment count that goes with opseaifujian.
                    Response.Write(GetPageInfo());
                }
                else if (strHandle == "getfpk")
                {
                    // getfpk returns six comma-joined totals over the filtered outbound rows.
                    Response.Write(getfpk());
                }
                else if (strHandle == "islock")
                {
                    // islock locks the listed outbounds and returns a status message.
                    Response.Write(setislock());
                }
                else if (strHandle == "notlock")
                {
                    // notlock unlocks them only when no fee row blocks it; an empty response means
                    // success.
                    Response.Write(setnotlock());
                }
                else if (strHandle == "getislock")
                {
                    // getislock and getiswmsin return counts as text for the client to test before
                    // acting.
                    Response.Write(getislock());
                }
                else if (strHandle == "getiswmsin")
                {
                    Response.Write(getiswmsin());
                }
                else if (strHandle == "getCustomno")
                {
                    // id must be present; a missing id makes ToString() throw here.
                    string id = Request.QueryString["id"].ToString();
                    Response.Write(getCustomno(id));
                }
                else if (strHandle == "getBztchno")
                {
                    string id = Request.QueryString["id"].ToString();
                    Response.Write(getBztchno(id));
                }
                else if (strHandle == "getoutcustomer")
                {
                    // getoutcustomer and getinspectionno both look up op_zenmerio by the mblnonew
                    // value.
                    Response.Write(getoutcustomer());
                }
                else if (strHandle == "getinspectionno")
                {
                    Response.Write(getinspectionno());
                }
                else if (strHandle == "setaddclient")
                {
                    Response.Write(SetAddClient());
                }

            }
        }
        #endregion
        private string SetAddClient()
        {
            // Passes the unescaped client text with the user's id, display name and company to
            // T_ALL_DA.SetAddClient and returns its string unchanged.
            string strNCopy = T_ALL_DA.SetAddClient(strClient, strUserID, strShowName, strCompanyID);
            return strNCopy;
        }

        /// <summary>
        /// Returns APPROVENO of an op_zenmerio row whose mblno equals strmblnonew. TOP 1 without
        /// ORDER BY means any one of several matching rows may be the one returned.
        /// </summary>
        private string getinspectionno()
        {
            string strsql = "select top 1 APPROVENO from op_zenmerio where mblno='" + strmblnonew.Trim() + "'";
            T_ALL_DA da = new T_ALL_DA();
            string prono = da.GetStrSQL("APPROVENO", strsql);
            return prono;
        }

        /// <summary>
        /// Returns CUSTOMERNAME the same way, from an op_zenmerio row whose mblno equals
        /// strmblnonew.
        /// </summary>
        private string getoutcustomer()
        {
            string strsql = "select top 1 CUSTOMERNAME from op_zenmerio where mblno='" + strmblnonew.Trim() + "'";
            T_ALL_DA da = new T_ALL_DA();
            string customername = da.GetStrSQL("CUSTOMERNAME", strsql);
            return customername;
        }
        /// <summary>
        /// Reads CUSTOMNO of the wms row with this gid. The id is trimmed and quote-doubled here
        /// because Page_Load passes the query value raw.
        /// </summary>
        private string getCustomno(string id)
        {
            string strsql = "select top 1 CUSTOMNO from wms where gid='" + id.Trim().Replace("'", "''") + "'";
            T_ALL_DA da = new T_ALL_DA();
            string customno = da.GetStrSQL("CUSTOMNO", strsql);
            return customno;
        }

        /// <summary>
        /// Reads BZTCHNO of the wms row with this gid, with the same trimming and quote doubling as
        /// getCustomno.
        /// </summary>
        private string getBztchno(string id)
        {
            string strsql = "select top 1 BZTCHNO from wms where gid='" + id.Trim().Replace("'", "''") + "'";
            T_ALL_DA da = new T_ALL_DA();
            string bztchno = da.GetStrSQL("BZTCHNO", strsql);
            return bztchno;
        }

        /// <summary>
        /// Counts outbound rows among the given gids or bsnos that are ownership transfers
        /// (ISCHANGE=1, ASSOCIATEDNO not like the prefix in the query) whose new inbound wms row
        /// (ingidnew, same ASSOCIATEDNO) is locked. The count comes back as text, "0" when there
        /// are none.
        /// </summary>
        private string getiswmsin()
        {
            T_ALL_DA da = new T_ALL_DA();
            // Builds a quoted IN list from strgids, so "A1,B2" becomes 'A1','B2'. An empty strgids
            // becomes '' and matches only rows with an empty gid or bsno.
            string bsno2 = "'" + this.strgids.Replace(",", "','") + "'";
            string strsql = "select count(gid) nums from (SELECT o.GID,o.REMARK,o.bsno FROM wms AS i INNER JOIN wms_out AS o ON i.ASSOCIATEDNO = o.ASSOCIATEDNO AND o.ingidnew = i.gid AND o.ISCHANGE = 1 and o.ASSOCIATEDNO not like 'topseailcl%' and i.ISLOCK=1) as a where gid in (" + bsno2 + ") or bsno in (" + bsno2 + ") ";
            string nums = da.GetStrSQL("nums", strsql);
            return nums;
        }

        /// <summary>
        /// Counts locked wms_out rows whose gid or bsno is in the list and returns the count as
        /// text.
        /// </summary>
        private string getislock()
        {
            T_ALL_DA da = new T_ALL_DA();
            string bsno2 = "'" + this.strgids.Replace(",", "','") + "'";
            string nums = da.GetStrSQL("nums", "select count(gid) nums from wms_out where ISLOCK=1 and (gid in (" + bsno2 + ") or bsno in (" + bsno2 + "))");
            return nums;
        }

        /// <summary>
        /// Unlocks outbound records only when no fee row blocks it. The first check covers ch_fee
        /// rows for these numbers that are invoiced, audited, carry an order-invoice amount or
        /// debit number, or have a FEESTATUS other than 0 or 1. The second check covers any
        /// ch_fee_do rows linked to those fees. An empty string means success; otherwise a message
        /// is returned.
        /// </summary>
        private string setnotlock()
        {
            T_ALL_DA da = new T_ALL_DA();
            string bsno2 = "'" + this.strgids.Replace(",", "','") + "'";
            // ch_fee rows are matched by bsno or WMSOUTBSNO, so both outbound numbers and business
            // numbers in the list are caught. A single flagged fee is enough to refuse.
            string isinv = da.GetStrSQL("nums", "select count(gid) nums from ch_fee where  (bsno in (" + bsno2 + ") or WMSOUTBSNO in (" + bsno2 + ")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))");
            // The count is compared as trimmed text with "0", so any other text from GetStrSQL
            // counts as blocked.
            if (isinv.Trim() == "0")
            {
                // Second gate: ch_fee_do rows whose feeid points at any fee of these numbers,
                // flagged or not.
                isinv = da.GetStrSQL("nums", "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where  (bsno in (" + bsno2 + ") or WMSOUTBSNO in (" + bsno2 + ")))");
                if (isinv.Trim() == "0")
                {
                    WmsOutDA wmsda = new WmsOutDA();

                    // setnotlock2 receives the raw comma list and the user id. A negative result
                    // becomes the failure message, and zero or more falls through to the empty
                    // success string.
                    int ndos = wmsda.setnotlock2(this.strgids, strUserID);
                    if (ndos < 0)
                    {
                        return "操作有误，请重新操作！";
                    }
                }
                else
                {
                    // The two refusal texts differ slightly, but the client treats any non-empty
                    // reply as a refusal.
                    return "有“已申请开票、已开发票或已对帐”的入账数据，不允许取消入账，请重新操作！";
                }
            }
            else
            {
                return "有“已申请开票、已开发票、已对帐”的入账数据，不允许取消入账，请重新操作！";
            }
            return "";
        }

        /// <summary>
        /// Locks the listed outbound records through setislock2 without any fee pre-check. A
        /// negative return gives the failure text and anything else the success text.
        /// </summary>
        private string setislock()
        {
            WmsOutDA wmsda = new WmsOutDA();

            int ndos = wmsda.setislock2(this.strgids, strUserID);
            if (ndos < 0)
            {
                return "操作有误，请重新操作！";
            }
            else
            {
                return "操作成功!（注意：已做仓储对账的出库数据，仓储费不入账）";
            }
        }

        /// <summary>
        /// Sums fee and quantity columns over wms_out rows that pass the search filter and
        /// strRange. It returns them comma-joined in the order GOODSOUTFEE, GOODSOUTFEEAP, ARFEE,
        /// APFEE, GOODSPACKPFSL, GOODSPFSL.
        /// </summary>
        private string getfpk()
        {
            WmsRateDA adDal = new WmsRateDA();
            DataTable dt;
            string strWhere = "";
            string strsql = "";
            string strwhere2 = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // The search is parsed by stripping braces and brackets and splitting on
                    // commas, then colons, so {"cus":"ABC","goods":""} gives the pairs cus/ABC and
                    // goods/empty. A value holding a comma or colon is cut at that character, and
                    // a segment without a colon throws at SliceStr[1].
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        // A pair with an empty value adds no condition, and keys missing from the
                        // switch are ignored.
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "bt":
                                    // bt and et bound DODATE inclusively; each value is spliced as
                                    // text and converted by SQL Server.
                                    strWhere += string.Format(" AND a.DODATE >= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "et":
                                    strWhere += string.Format(" AND a.DODATE <= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "clientnameold":
                                    // clientnameold is an exact match, unlike the LIKE matches on
                                    // customer and storage names.
                                    strWhere += String.Format(" AND a.CLIENTNAMEOLD='{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "storagename":
                                    strWhere += string.Format(" AND a.STORAGENAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "ischange":
                                    string strIsChange = SliceStr[1].Replace("\"", "");
                                    int iIsChange;
                                    // ischange is added only when it parses as an integer, so a
                                    // non-numeric value is dropped instead of failing.
                                    if (int.TryParse(strIsChange.Trim(), out iIsChange))
                                    {
                                        strWhere += string.Format(" AND a.ISCHANGE={0} ", iIsChange);
                                    }
                                    break;
                                case "bsno":
                                    // bsno searches widely, all as substring matches. It finds
                                    // outbounds whose details come from a wms or wms_in row with a
                                    // matching BLNO, and outbounds whose own bsno, CUSTOMNO or
                                    // MBLNONEW matches.
                                    strWhere += string.Format(" AND (a.bsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%')) or (a.bsno like '%{0}%') or a.bsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%') ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "associatedno":
                                    strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goods":
                                    strWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goodsstandard":
                                    // goodsstandard selects outbounds that have at least one
                                    // detail row with a matching goods standard.
                                    strWhere += string.Format(" AND a.BSNO in (select outbsno from wms_out_detail where goodsstandard like '%{0}%')", SliceStr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // Without a search, strbsno narrows by ASSOCIATEDNO. A null strbsno also passes
                // this test and formats as empty, giving LIKE '%%'.
                if (strbsno != "")
                { strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", strbsno); }
            }
            // The visible-range fragment is appended last, so it applies on top of every search
            // condition.
            strWhere += strRange;
            
            strwhere2 = "";
            // strwhere2 is empty, so {0} adds nothing. An aggregate without GROUP BY returns one
            // row even when nothing matches, and isnull turns each empty sum into 0, so Rows[0]
            // below exists.
            strsql = string.Format(@"select isnull(sum(GOODSOUTFEE),0) as GOODSOUTFEE,isnull(sum(GOODSOUTFEEAP),0) as GOODSOUTFEEAP,isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL
from (SELECT *
		  from wms_out a
		  where 1=1 {0} {1}) as z ", strwhere2, strWhere);
            dt = adDal.GetExcuteSql(strsql).Tables[0];
            // Values appear in SELECT order as each one's ToString gives them; sums 120.5, 0, 300,
            // 80, 4 and 12 become "120.5,0,300,80,4,12".
            string BackandCount = dt.Rows[0][0].ToString().Trim() + "," + dt.Rows[0][1].ToString().Trim() + "," + dt.Rows[0][2].ToString().Trim() + "," + dt.Rows[0][3].ToString().Trim() + "," + dt.Rows[0][4].ToString().Trim() + "," + dt.Rows[0][5].ToString().Trim();

            return BackandCount;
        }

        /// <summary>
        /// 获取附件'
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Lists attachment rows for strtb and linkgid from op_sailingdateurl as grid JSON. The
            // URL column joins name and path with ^, e.g. a.pdf^/files/a.pdf.
            LogDA logInfo = new LogDA();
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();

            string strSql = "";
            string tempSql = "";
            string tempColumn = "";
            // Paging applies only when both values are positive. Page 1 takes TOP size ordered by
            // AFFIXNAME. Page n skips the first size*(n-1) GIDs in that order with NOT IN and
            // takes the next TOP size, so size 20, page 3 skips 40 rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM op_sailingdateurl where TABLENAME='{1}' and LINKGID='{2}' ORDER BY AFFIXNAME", "top " + tempShowPage, strtb, linkgid);
                }
                else
                {
                    tempColumn = "top " + (tempShowPage * (tempCurPage - 1));
                    tempSql = "top " + tempShowPage;
                    // The inner NOT IN query repeats the table and link filters and the AFFIXNAME
                    // order, so it excludes exactly the rows of the earlier pages.
                    strSql = string.Format("SELECT GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM (SELECT {1} GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM op_sailingdateurl WHERE  TABLENAME='{2}' and LINKGID='{3}'  and GID NOT IN (SELECT {0} GID FROM op_sailingdateurl where TABLENAME='{2}' and LINKGID='{3}' ORDER BY AFFIXNAME )  ORDER BY AFFIXNAME) AS A "
                        , tempColumn, tempSql, strtb,linkgid);
                }
            }
            else
            {
                // Without paging every matching row is returned, and with no ORDER BY the row
                // order is left to SQL Server.
                strSql = string.Format("SELECT GID,AFFIXNAME+'^'+AFFIXURL URL,AFFIXNAME,AFFIXURL,LINKGID,AFFIXSIZE,TABLENAME FROM op_sailingdateurl where   TABLENAME='{0}' and LINKGID='{1}' ",strtb,linkgid);
            }

            DataTable dt = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            // Each row becomes {id:"<GID>",data:["0",<remaining columns>]}. The first column
            // serves only as the id, and a fixed "0" fills the first data cell.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                {
                    strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                    strContent.Append("data:[");
                    strContent.Append("\"0\",");
                }
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }

                // The last row closes with ]} and no trailing comma, and an empty table yields
                // {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");

            return strContent.ToString();
        }

        private int GetPageInfo()
        {
            LogDA logInfo = new LogDA();
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();

            // Counts the same attachment rows that GetLogContent pages over, filtered by the same
            // table and link values.
            string strSql = string.Format("SELECT COUNT(*) FROM op_sailingdateurl where TABLENAME='{0}' and LINKGID='{1}' ",strtb, linkgid);
            int rowCount = logInfo.GetPageTotal(strSql);

            return rowCount;
        }

        private string GetwmsoutexcelSql()
        {
            string strSQL = "";
            // Returns, without running it, a SELECT over the detail rows of one outbound joined to
            // wms_in for inbound data and to [user] for the creator's name. days counts both ends:
            // in on the 1st and out on the 3rd gives datediff 2 plus 1, so 3.
            strSQL = string.Format(" SELECT b.BLNO,a.INBSNO,a.OUTBSNO,a.CUSTOMERNAME,a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,convert(char(10),b.DODATE,20) INDATE,convert(char(10),a.DODATE,20) OUTDATE,  b.GOODSRKSL,b.GOODSSTOCK,b.GOODSPACKSTOCK,a.GOODSPACKPFSL,a.GOODSPFSL,a.GOODSOUTFEE, datediff(day,b.DODATE,a.DODATE)+1 days,a.FEEDAYS,a.TRUCKNO, CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER), a.CREATETIME, a.REMARK  FROM wms_out_detail a left outer join wms_in b on a.INBSNO=b.BSNO  left outer join (select * from wms_rate where isnull(FEEGRADE,0)=1 and isnull(FEEPRICE,0)=0 ) as c on c.BSNO=a.ASSOCIATEDNO  and c.customername=a.customername  where b.ISDELETE=0 and a.ASSOCIATEDNO='{0}' and a.OUTBSNO='{1}'  ORDER BY a.bsno ", this.stropseaibsno, strwmsoutbsno);
            return strSQL;
        }

        /// <summary>
        /// Builds the outbound-list export SQL from a smaller set of search keys (bt, et, cus,
        /// bsno, goods) plus strRange and returns the text, which Page_Load stores in the session.
        /// </summary>
        private string GetwmsoutlistexcelSql()
        {
            string strWhere = "";
            string strSQL = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "bt":
                                    strWhere += string.Format(" AND a.DODATE >= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "et":
                                    strWhere += string.Format(" AND a.DODATE <= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "bsno":
                                    strWhere += string.Format(@" AND (a.bsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%')) or (a.bsno like '%{0}%') or a.bsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%') ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goods":
                                    strWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // As in getfpk, the ASSOCIATEDNO fallback applies only when no search was sent.
                if (strbsno != "")
                { strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", strbsno); }
            }
            strWhere += strRange;
            // Outbounds are joined to their detail and wms_in rows, so an outbound with several
            // detail rows appears once per detail.
            strSQL = string.Format(" SELECT a.BSNO,a.CUSTOMERNAME,convert(char(10),a.DODATE,20),a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,a.GOODSPFSL,a.GOODSOUTFEE,a.GOODSPACKPFSL,a.TRUCKNO,a.REMARK,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120)  from wms_out a left outer join wms_out_detail b on a.BSNO=b.OUTBSNO left outer join wms_in c on b.INBSNO=c.BSNO    where c.ISDELETE=0 {0} ORDER BY a.GOODSNAME DESC ", strWhere);
            return strSQL.ToString();
        }

        /// <summary>
        /// 修改是否导出excel
        /// </summary>
        /// <returns></returns>
        protected string GetSetExcel()
        {
            // Returns the export SQL for the outbound list, with the search keys and range filter
            // of GetWmsOutListBySearch, no paging, and a further limit to strgids when given.
            WmsRateDA adDal = new WmsRateDA();
            StringBuilder strContent = new StringBuilder();
            string strWhere = "";
            string strSQL = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "bt":
                                    strWhere += string.Format(" AND a.DODATE >= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "et":
                                    strWhere += string.Format(" AND a.DODATE <= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "clientnameold":
                                    strWhere += String.Format(" AND a.CLIENTNAMEOLD='{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "storagename":
                                    strWhere += string.Format(" AND a.STORAGENAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "ischange":
                                    string strIsChange = SliceStr[1].Replace("\"", "");
                                    int iIsChange;
                                    if (int.TryParse(strIsChange.Trim(), out iIsChange))
                                    {
                                        strWhere += string.Format(" AND a.ISCHANGE={0} ", iIsChange);
                                    }
                                    break;
                                case "bsno":
                                    // The export's bsno search also matches BZTCHNO, like the list
                                    // query, but without the wmsstatus condition the list adds to
                                    // its BLNO lookups.
                                    strWhere += string.Format(" AND (a.bsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%')) or (a.bsno like '%{0}%') or a.bsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%' or a.BZTCHNO like '%{0}%') ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "associatedno":
                                    strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goods":
                                    strWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goodsstandard":
                                    strWhere += string.Format(" AND a.BSNO in (select outbsno from wms_out_detail where goodsstandard like '%{0}%')", SliceStr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                if (strbsno != "")
                { strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", strbsno); }
            }
            strWhere += strRange;
            // strgids restricts the export to selected rows: "G1,G2" becomes AND a.GID in
            // ('G1','G2'). strgids starts as the empty string, so the test cannot meet null.
            if (strgids.Trim() != "")
            {
                string strMblnos = strgids.Replace(",", "','");
                strWhere = strWhere + @" AND a.GID in ('" + strMblnos + @"')";
            }
            // Lock and transfer labels are computed in SQL. BLNO and the in-date come from wms_in
            // when CHARGEUNIT is CBM and from wms otherwise, the in-date through the outbound's
            // first detail by GID. isDLSF is set when ARCLIENTWMSOUT is non-empty and differs from
            // CUSTOMERNAME.
            strSQL = string.Format(" SELECT (case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno=(case a.CHARGEUNIT when 'CBM' then (select top 1 BLNO from wms_in where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) else (select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) end),a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSNAME,a.GOODSMODEL,a.CUSTOMNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,WMSDATE=(case a.CHARGEUNIT when 'CBM' then (select convert(char(10),DODATE,20) as DODATE from wms_in where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) else (select convert(char(10),WMSDATE,20) as WMSDATE from wms where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) end),convert(char(10),a.DODATE,20) as DODATE,STARTBILLINGDATE=(select top 1 convert(char(10),STARTBILLINGDATE,20) as STARTBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),ENDBILLINGDATE=(select top 1 convert(char(10),ENDBILLINGDATE,20) as ENDBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),a.TRUCKNO,a.MBLNONEW,a.BSNO,a.ARCLIENT,a.TRUCKNAME,a.CHARGEUNIT,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.BZTCHNO,isDLSF=(case when isnull(a.ARCLIENTWMSOUT,'')<>'' and isnull(a.ARCLIENTWMSOUT,'')<>a.CUSTOMERNAME then '是' else '' end)  from wms_out a   where 1=1 {0} ORDER BY a.BSNO desc,a.CREATETIME desc", strWhere);
            return strSQL.ToString();
        }


        /// <summary>
        /// Walks the wms_rate tiers of bsno in FEEGRADE order to price a stay of feedays days for
        /// outnums units. Grade 1 covers days 1 to its FEESCALE, each higher grade covers from the
        /// previous scale up to its own, and days past the last scale are charged at the last row's
        /// price. It returns
        /// {wmsfee:[{bsno:"...","jsdays":"&lt;days&gt;","totaloutfee":"&lt;amount&gt;"}]}, where
        /// jsdays counts the days beyond a free grade 1.
        /// </summary>
        private string getWmsFeeAndFeeDays(string bsno, decimal outnums, int feedays)
        {
            int nofeedays = 0;
            string strSQL = "";
            decimal feeMoney = 0;
            int feedaysa = 0;
            int feedaysb = 0;
            int wmsfeegrade = 0;
            decimal FEEPRICE = 0;
            decimal mFEEPRICE2 = 0;
            decimal FEEPRICE2 = 0;

            // BSNO is fixed, so the order is by FEEGRADE. The walk relies on that ascending order,
            // because each tier starts at the previous row's FEESCALE.
            strSQL = string.Format("SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='{0}' order by BSNO,FEEGRADE ", bsno);
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSQL.ToString());
            // dt stays an empty table when the DataSet is null, giving a fee of 0 and jsdays of 0.
            DataTable dt = new DataTable();
            if (ds != null)
            {
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    feedaysb = 0;
                    feedaysa = 0;
                    wmsfeegrade = 0;
                    FEEPRICE = 0;
                    FEEPRICE2 = 0;
                    mFEEPRICE2 = 0;

                    foreach (DataRow dr in dt.Rows)
                    {
                        // int.Parse and decimal.Parse throw on NULL columns, which ToString turns
                        // into empty text, so each rate row needs a grade, scale and price.
                        wmsfeegrade = int.Parse(dr["FEEGRADE"].ToString());
                        feedaysa = int.Parse(dr["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(dr["FEEPRICE"].ToString());
                        if (wmsfeegrade.Equals(1))
                        {
                            // Grade 1 with the stay beyond its scale charges the whole first band
                            // and records the scale as the next band's start. With 2 units, price
                            // 0 and scale 10, this adds 0 and sets feedaysb to 10.
                            if (feedays > feedaysa)
                            {
                                FEEPRICE2 = outnums * FEEPRICE * feedaysa;
                                mFEEPRICE2 += FEEPRICE2;
                                feedaysb = feedaysa;
                                // A zero price makes grade 1 a free band, so nofeedays becomes the
                                // days after it: 40 - 10 = 30 for a 40-day stay.
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = feedays - feedaysa;
                                }
                            }
                            else
                            {
                                // The stay ends inside this band, so it is charged for feedays
                                // minus the previous bound and the walk stops. A 7-day stay in a
                                // scale-10 band at 1.5 for 2 units gives 2*1.5*7 = 21.
                                FEEPRICE2 = outnums * FEEPRICE * (feedays - feedaysb);
                                mFEEPRICE2 += FEEPRICE2;
                                feedaysb = feedaysa;
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = 0;
                                }
                                break;
                            }
                        }
                        else if (wmsfeegrade > 1)
                        {
                            // Higher grades charge their own band width when the stay passes them:
                            // scale 30 after 10 at 1.5 for 2 units gives 2*1.5*20 = 60. Rows with
                            // grade 0 or below match no branch but still update the scale and
                            // price used by the tail.
                            if (feedays > feedaysa)
                            {
                                FEEPRICE2 = outnums * FEEPRICE * (feedaysa - feedaysb);
                                mFEEPRICE2 += FEEPRICE2;
                                feedaysb = feedaysa;
                            }
                            else
                            {
                                // The stay ends inside a higher band: charge from the previous
                                // bound to feedays and stop, e.g. 25 days after a 10-day bound at
                                // 1.5 for 2 units gives 45.
                                FEEPRICE2 = outnums * FEEPRICE * (feedays - feedaysb);
                                mFEEPRICE2 += FEEPRICE2;
                                feedaysb = feedaysa;
                                break;

                            }
                        }
                    }



                    // Tail charge: if the rows run out before the stay ends, the days past the
                    // last scale are charged at the last row's price. After a break, feedays is
                    // not above feedaysa, so nothing is added. With tiers (1,10,0) and (2,30,1.5),
                    // 2 units and 40 days, the total is 0 + 60 + 30 = 90 and jsdays is 30.
                    if (feedays > feedaysa)
                    {
                        FEEPRICE2 = outnums * FEEPRICE * (feedays - feedaysa);
                        mFEEPRICE2 += FEEPRICE2;
                    }
                    feeMoney += mFEEPRICE2;
                }
            }
            

                StringBuilder strContent = new StringBuilder();
                strContent.Append("{");
                strContent.Append("wmsfee:[");

                // The bsno key is unquoted while jsdays and totaloutfee are quoted, and bsno is
                // inserted as given.
                strContent.Append("{bsno:\"" + bsno + "\",");
                strContent.Append("\"jsdays\":\"" + nofeedays.ToString() + "\",");
                strContent.Append("\"totaloutfee\":\"" + feeMoney.ToString() + "\"");
                strContent.Append("}");

                strContent.Append("]");
                strContent.Append("}");
                return strContent.ToString();

        }

        /// <summary>
        /// Estimates storage fees for inbound stock as of an out date and returns them as grid
        /// JSON. With a search present, it deletes this user's and company's earlier rows from
        /// wms_wmsrate_test inside a transaction. It then prices every qualifying wms row with the
        /// tier walk, inserts one result row each and commits. The grid is read back from
        /// wms_wmsrate_test for the same user and company, so without a search the previous results
        /// are listed unchanged.
        /// </summary>
        private string GetWmsFeeQuery()
        {
            //处理查询条件
            WmsFeeCodeDA logInfo = new WmsFeeCodeDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();

            string strWhere = "";
            string strTop = "";
            string strTop2 = "";
            string strSql = "";
            string strWhere2 = "";
            string strOutDate = "";
            bool strIsOut = false;
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        // Same comma-and-colon parsing as the outbound handlers, so a segment
                        // without a colon throws before the transaction starts.
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "cus":
                                    // cus, blno and customno become filters on the wms rows.
                                    // outdate is the as-of date, and isout must read true or false
                                    // because bool.Parse throws on other text.
                                    strWhere += string.Format(" and CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "blno":
                                    strWhere += string.Format(" AND BLNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "customno":
                                    strWhere += string.Format(" AND CUSTOMNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "outdate":
                                    strOutDate = SliceStr[1].Replace("\"", "");
                                    break;
                                case "isout":
                                    strIsOut = bool.Parse(SliceStr[1].Replace("\"", ""));
                                    break;

                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // Without a search, strWhere gets an always-false clause, but the rebuild below is
                // skipped entirely in that case.
                strWhere += " and 1<0 ";
            }

            if (this.strSearch != null)
            {
                // The whole rebuild runs under one SqlTransaction; every delete, select and insert
                // below is passed tran.
                using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                {
                    int od = 0;
                    int ord = 0;
                    string SqlUpdate = "";
                    try
                    {
                        #region 仓储明细表数据
                        // Selects wms rows that are not deleted, hold stock above 0 and came in on
                        // or before outdate. WMSDAYS counts days from the in-date to outdate
                        // inclusive, so in on the 1st with outdate the 10th gives 10. strWhere2 is
                        // empty, and the search filters act on the outer query.
                        SqlUpdate = string.Format("select GID,CUSTOMERNAME,BLNO,GOODSSTOCK,WMSDAYS from (SELECT *,(DATEDIFF(day, convert(char(10),WMSDATE,120), '{2}') + 1) as WMSDAYS FROM wms where isnull(ISDELETE,0)=0 and isnull(GOODSSTOCK,0)>0 and convert(char(10),WMSDATE,120)<=convert(char(10),'{2}',120) {0} ) as a where 1=1 {1} ORDER BY CUSTOMERNAME,BLNO ", strWhere2, strWhere, strOutDate);
                        DataSet dsWms = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, SqlUpdate);
                        // If the DataSet is null, nothing is deleted or inserted and the
                        // transaction still commits.
                        if (dsWms != null)
                        {
                            // Earlier results for this user and company are removed first, so the
                            // table holds only this run's rows for them.
                            SqlUpdate = "delete from wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "'";
                            od = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SqlUpdate);
                            if (od < 0)
                            {
                                tran.Rollback();
                                ord = -3;
                            }

                            foreach (DataRow dr0 in dsWms.Tables[0].Rows)
                            {
                                // The fee variables are declared inside the loop, so each wms row
                                // starts from zero.
                                decimal wmsJExc = 0;
                                int feedaysb1 = 0;
                                int feedaysa1 = 0;
                                int wmsfeegrade1 = 0;
                                decimal FEEPRICE1 = 0;
                                decimal feeMoney = 0;
                                decimal feesum = 0;
                                int jsdays = 0;
                                // This local holds the row's stock and hides the field of the same
                                // name; decimal.Parse throws on non-numeric text.
                                decimal outnums = decimal.Parse(dr0["GOODSSTOCK"].ToString().Trim());

                                int dd = int.Parse(dr0["WMSDAYS"].ToString().Trim());
                                // Rows that passed the date filter have a day count of at least 1.
                                // Otherwise fee and days stay 0 and the row is still inserted.
                                if (dd > 0)
                                {
                                    // Rates are looked up by BSNO equal to the wms row's GID and a
                                    // CUSTOMERNAME containing the row's customer, inside the same
                                    // transaction.
                                    SqlUpdate = "SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='" + dr0["GID"].ToString().Trim() + "' and CUSTOMERNAME like '%" + dr0["CUSTOMERNAME"].ToString().Trim() + "%' order by BSNO,FEEGRADE ";
                                    DataSet ds = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, SqlUpdate);
                                    DataTable dtrt = new DataTable();
                                    if (ds != null)
                                    {
                                        dtrt = ds.Tables[0];
                                        // With no rate rows, feesum and jsdays stay 0 and the
                                        // insert below records a zero fee.
                                        if (dtrt.Rows.Count > 0)
                                        {

                                            feedaysb1 = 0;
                                            feedaysa1 = 0;
                                            wmsfeegrade1 = 0;
                                            FEEPRICE1 = 0;
                                            feeMoney = 0;
                                            feesum = 0;

                                            foreach (DataRow dr in dtrt.Rows)
                                            {
                                                wmsfeegrade1 = int.Parse(dr["FEEGRADE"].ToString());
                                                feedaysa1 = int.Parse(dr["FEESCALE"].ToString());
                                                FEEPRICE1 = decimal.Parse(dr["FEEPRICE"].ToString());
                                                // Same tier walk as getWmsFeeAndFeeDays, with dd as
                                                // the stay length. Here jsdays counts only days in
                                                // bands with a positive price: a free grade 1 adds
                                                // nothing, and each paid band adds the days it
                                                // covers.
                                                if (wmsfeegrade1.Equals(1))
                                                {
                                                    if (dd > feedaysa1)
                                                    {
                                                        feeMoney = outnums * FEEPRICE1 * feedaysa1;
                                                        feesum += feeMoney;
                                                        // With a paid grade 1 and the stay beyond it, jsdays
                                                        // starts at the whole band width, and later paid
                                                        // bands add to it.
                                                        if (FEEPRICE1 > 0)
                                                            jsdays = feedaysa1;
                                                        feedaysb1 = feedaysa1;
                                                    }
                                                    else
                                                    {
                                                        feeMoney = outnums * FEEPRICE1 * (dd - feedaysb1);
                                                        feesum += feeMoney;
                                                        if (FEEPRICE1 > 0)
                                                            jsdays = (dd - feedaysb1);
                                                        feedaysb1 = feedaysa1;
                                                        break;
                                                    }
                                                }
                                                else if (wmsfeegrade1 > 1)
                                                {
                                                    if (dd > feedaysa1)
                                                    {
                                                        // A passed higher band adds its width, scale minus
                                                        // the previous bound, to both the fee and the
                                                        // charged days.
                                                        feeMoney = outnums * FEEPRICE1 * (feedaysa1 - feedaysb1);
                                                        feesum += feeMoney;
                                                        if (FEEPRICE1 > 0)
                                                            jsdays += (feedaysa1 - feedaysb1);
                                                        feedaysb1 = feedaysa1;
                                                    }
                                                    else
                                                    {
                                                        // The band where the stay ends adds only the days up
                                                        // to dd, then the walk stops.
                                                        feeMoney = outnums * FEEPRICE1 * (dd - feedaysb1);
                                                        feesum += feeMoney;
                                                        if (FEEPRICE1 > 0)
                                                            jsdays += (dd - feedaysb1);
                                                        feedaysb1 = feedaysa1;
                                                        break;

                                                    }
                                                }
                                            }

                                            // Tail charge at the last row's price. With tiers
                                            // (1,10,0) and (2,30,1.5), stock 2 and dd 40, the
                                            // bands give 0 and 60 and the tail gives 2*1.5*10 =
                                            // 30, so feesum is 90 and jsdays is 20 + 10 = 30.
                                            if (dd > feedaysa1)
                                            {
                                                feeMoney = outnums * FEEPRICE1 * (dd - feedaysa1);
                                                feesum += feeMoney;
                                                if (FEEPRICE1 > 0)
                                                    jsdays += (dd - feedaysa1);
                                            }
                                            wmsJExc += feesum;
                                            // The fee written to GOODSOUTFEE is first passed
                                            // through T_ALL_DA.getDigit with 2.
                                            feesum = T_ALL_DA.getDigit(feesum, 2);
                                        }
                                    }
                                }


                                // Copies the same wms row into wms_wmsrate_test with outdate, the
                                // fee as GOODSOUTFEE, jsdays as FEEDAYS, ISWMSOUT 0, and the user
                                // and company as CREATEUSER and CORPID2. CUSTOMNO comes from the
                                // outbound reached through the row's first detail. The stock, date
                                // and search filters are repeated alongside the GID condition.
                                SqlUpdate = string.Format("insert into wms_wmsrate_test(WMSNO,INDATE,OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSPACKSTOCK,GOODSRKSL,GOODSSTOCK,ARFEE,APFEE,MODIFIEDUSER,MODIFIEDTIME,ISLOCK,CORPID,CUSTOMNO,WMSDAYS,FEEDAYS,GOODSOUTFEE,ISWMSOUT,CREATEUSER,CREATETIME,CORPID2) " +
                                            " select WMSNO,convert(char(10),WMSDATE,120) INDATE,'{2}' OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,isnull(GOODSPACK,0) as GOODSPACK,isnull(GOODSPACKSTOCK,0) as GOODSPACKSTOCK,isnull(GOODSRKSL,0) as GOODSRKSL,isnull(GOODSSTOCK,0) as GOODSSTOCK,isnull(ARFEE,0) as ARFEE,isnull(APFEE,0) as APFEE,(SELECT SHOWNAME FROM [user] WHERE GID = wms.MODIFIEDUSER) AS MODIFIEDUSER,MODIFIEDTIME,ISLOCK,CORPID,ISNULL((SELECT CUSTOMNO FROM wms_out WHERE (BSNO=(SELECT TOP (1) OUTBSNO FROM wms_out_detail WHERE (INBSNO = wms.GID)))), '') AS CUSTOMNO,(DATEDIFF(day, convert(char(10),WMSDATE,120), '{2}') + 1) as WMSDAYS,'{4}' AS FEEDAYS,{3} as GOODSOUTFEE,0 ISWMSOUT,'" + strUserID + @"' as CREATEUSER,getdate() as CREATETIME,'" + strCompanyID + @"' as CORPID2 from wms where isnull(ISDELETE,0)=0 and isnull(GOODSSTOCK,0)>0 and convert(char(10),WMSDATE,120)<=convert(char(10),'{2}',120) and GID='" + dr0["GID"].ToString().Trim() + "' {0} {1} ", strWhere2, strWhere, strOutDate, feesum, jsdays);

                                od = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SqlUpdate);

                                if (od != 1)
                                {
                                    tran.Rollback();
                                    ord = -4;
                                }

                            }
                        }
                        #endregion
                        ord = 1;
                        tran.Commit();
                    }
                    catch (System.Exception err)
                    {
                        // Any exception rolls the rebuild back and is rethrown, so the request
                        // fails instead of listing partial results; finally closes the SqlHelper
                        // connection.
                        ord = -10;
                        tran.Rollback();
                        ord = -11;
                        throw err;
                    }
                    finally { SqlHelper.CloseConnection(); }
                }
            }

            // Paging over the rebuilt table. Without both paging values the query below returns no
            // rows, so the client must send cur_page and show_page to see results.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Page 1 returns the first size rows in CUSTOMERNAME, BLNO order, limited to
                    // this user's and company's rows.
                    strSql = string.Format(@" SELECT {0} GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTOCK,GOODSPACKSTOCK,WMSDAYS,FEEDAYS,GOODSOUTFEE,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,ISWMSOUT  FROM wms_wmsrate_test where CREATEUSER='" + strUserID + @"' and CORPID2='" + strCompanyID + @"' ORDER BY CUSTOMERNAME,BLNO ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Later pages exclude the first size*(page-1) rows of that order through a NOT
                    // IN subquery, so size 50 on page 2 skips 50.
                    strTop2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTop = "top " + iShowPage.ToString();
                    strSql = string.Format(@" SELECT {0} GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTOCK,GOODSPACKSTOCK,WMSDAYS,FEEDAYS,GOODSOUTFEE,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,0 ISWMSOUT  FROM wms_wmsrate_test WHERE BSNO NOT IN  (SELECT {1} BSNO FROM wms_wmsrate_test where CREATEUSER='" + strUserID + @"' and CORPID2='" + strCompanyID + @"' ORDER BY CUSTOMERNAME,BLNO ) and CREATEUSER='" + strUserID + @"' and CORPID2='" + strCompanyID + @"' ORDER BY CUSTOMERNAME,iswmsout,BLNO ", strTop, strTop2);

                }
            }
            else
            {
                // The always-false query still returns the column layout, which produces
                // {rows:[]}.
                strSql = "SELECT GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSSTOCK,GOODSPACKSTOCK,WMSDAYS,FEEDAYS,GOODSOUTFEE,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,0 ISWMSOUT FROM wms_wmsrate_test where 1<0 ";
            }
            // The output uses the same row format as the other grids: the first column as id, then
            // "0" and the remaining columns.
            dt = logInfo.GetRateListByCondition(strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }

                }

                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// Returns the days beyond a zero-price grade-1 band for a stay of feedays: with scale 10
        /// and price 0, a 40-day stay gives 30 and a 7-day stay gives 0. Only the first grade-1 row
        /// is read. A paid grade 1, or no grade-1 row at all, returns 0.
        /// </summary>
        private int GetWmsFeeDays(string bsno, int feedays)
        {
            string strSQL = "";

            int feedaysa = 0;
            int wmsfeegrade = 0;
            decimal FEEPRICE = 0;
            int nofeedays = 0;
            strSQL = string.Format("SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='{0}' order by BSNO,FEEGRADE ", bsno);
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSQL.ToString());
            DataTable dt = new DataTable();
            if (ds != null)
            {
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    feedaysa = 0;
                    wmsfeegrade = 0;
                    FEEPRICE = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        wmsfeegrade = int.Parse(dr["FEEGRADE"].ToString());
                        feedaysa = int.Parse(dr["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(dr["FEEPRICE"].ToString());
                        // Rows of other grades are passed over; the first grade-1 row decides the
                        // result and breaks the loop either way.
                        if (wmsfeegrade.Equals(1))
                        {
                            if (feedays > feedaysa)
                            {
                                if (FEEPRICE == 0)
                                {
                                    nofeedays = feedays - feedaysa;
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
        /// Computes the same tiered fee as getWmsFeeAndFeeDays and returns it as a decimal, writing
        /// the days past a free grade 1 into the caller's nofeedays. nofeedays is left untouched
        /// when grade 1 has a price or when there are no rate rows, so the caller's own value
        /// survives.
        /// </summary>
        private decimal GetWmsFee(string bsno, decimal outnums, int feedays, ref int nofeedays)
        {
            string strSQL = "";
            decimal feeMoney = new decimal(0);
            int feedaysa = 0;
            int feedaysb = 0;
            int wmsfeegrade = 0;
            decimal FEEPRICE = 0;
            decimal FEEPRICE2 = 0;
            strSQL = string.Format("SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='{0}' order by BSNO,FEEGRADE ", bsno);
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSQL.ToString());
            DataTable dt = new DataTable();
            if (ds != null)
            {
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    feedaysb = 0;
                    feedaysa = 0;
                    wmsfeegrade = 0;
                    FEEPRICE = 0;
                    FEEPRICE2 = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        wmsfeegrade = int.Parse(dr["FEEGRADE"].ToString());
                        feedaysa = int.Parse(dr["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(dr["FEEPRICE"].ToString());
                        if (wmsfeegrade.Equals(1))
                        {
                            if (feedays > feedaysa)
                            {
                                FEEPRICE2 = outnums * FEEPRICE * feedaysa;
                                feeMoney += FEEPRICE2;

                                feedaysb = feedaysa;

                                if (FEEPRICE == 0)
                                {
                                    // Same free-band rule as getWmsFeeAndFeeDays: with scale 10 at
                                    // price 0 and 40 days, nofeedays becomes 30.
                                    nofeedays = feedays - feedaysa;
                                }
                            }
                            else
                            {
                                FEEPRICE2 = outnums * FEEPRICE * (feedays - feedaysb);
                                feeMoney += FEEPRICE2;

                                feedaysb = feedaysa;

                                if (FEEPRICE == 0)
                                {
                                    nofeedays = 0;
                                }
                                break;
                            }
                        }
                        else if (wmsfeegrade > 1)
                        {
                            if (feedays > feedaysa)
                            {
                                FEEPRICE2 = outnums * FEEPRICE * (feedaysa - feedaysb);
                                feeMoney += FEEPRICE2;

                                feedaysb = feedaysa;
                            }
                            else
                            {
                                FEEPRICE2 = outnums * FEEPRICE * (feedays - feedaysb);
                                feeMoney += FEEPRICE2;

                                feedaysb = feedaysa;
                                break;

                            }
                        }
                    }



                    // The tail is charged only when the rows ran out before the stay ended, at the
                    // last row's price, as in getWmsFeeAndFeeDays.
                    if (feedays > feedaysa)
                    {
                        FEEPRICE2 = outnums * FEEPRICE * (feedays - feedaysa);
                        feeMoney += FEEPRICE2;
                    }
                }
            }

            return feeMoney;
        }

        private string GetWmsFeeCodeList()
        {
            // Lists wms_feeCode rows for strbsno, ordered by FEETYPE and FEENAME, as grid JSON;
            // strWhere is empty, so only the BSNO condition filters.
            WmsFeeCodeDA logInfo = new WmsFeeCodeDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSQL = "";
            string strWhere = "";
            strSQL = string.Format(" SELECT  GID,UNITPRICE,REMARK,CREATEUSER,CREATETIME  FROM wms_feeCode where BSNO='{0}' {1}  ORDER BY  FEETYPE,FEENAME ", strbsno, strWhere);

            dt = logInfo.GetRateListByCondition(strSQL).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strTemp = dt.Rows[i][j].ToString();
                    // \r\n is replaced before \n, so a Windows line break becomes one double space
                    // with no stray \r. Each cell then stays on one line of the response.
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + strTemp + "\",");
                    }

                }



                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// 获取出库车次列表
        /// </summary>
        /// <returns></returns>
        private string Getwmsoutdetaillist()
        {
            // Returns the detail rows of one outbound, keyed by stropseaibsno and strwmsoutbsno,
            // with inbound data from wms and truck data from wms_out. The tests on b in the WHERE
            // clause keep only details whose wms row exists, is locked and is not deleted.
            WmsInDA logInfo = new WmsInDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSQL = "";
            string strWhere = "";

            // days is inclusive: an in-date and out-date one day apart give 2. STARTBILLINGDATE
            // and ENDBILLINGDATE are formatted as yyyy-mm-dd text.
            strSQL = string.Format(" SELECT a.GID,b.BLNO,b.WMSNO,a.OUTBSNO,a.CLIENTNAMEOLD,c.ARCLIENT,c.TRUCKNAME," +
            " a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,convert(char(10),b.WMSDATE,20) INDATE,convert(char(10),a.DODATE,20) OUTDATE," +
            " days=(datediff(day,b.WMSDATE,a.DODATE)+1),convert(char(10),a.STARTBILLINGDATE,20) STARTBILLINGDATE,convert(char(10),a.ENDBILLINGDATE,20) ENDBILLINGDATE,a.FEEDAYS,b.GOODSRKSL,b.GOODSSTOCK," +
            " b.GOODSPACKSTOCK,a.GOODSPACKPFSL,a.GOODSPFSL,a.ARFEE,a.APFEE,a.GOODSOUTFEE,a.GOODSOUTFEEAP,a.TRUCKNO," +
            " CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER), a.CREATETIME, a.REMARK  " +
            " FROM wms_out_detail a left outer join wms b on a.INBSNO=b.GID left outer join wms_out as c on a.OUTBSNO=c.BSNO " +
            " where b.ISLOCK=1 and b.ISDELETE=0 and a.ASSOCIATEDNO='{0}' and a.OUTBSNO='{1}' {2} "+
            " ORDER BY a.bsno ", this.stropseaibsno, strwmsoutbsno, strWhere);

            dt = logInfo.GetExcuteSql(strSQL).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strTemp = dt.Rows[i][j].ToString();
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + strTemp + "\",");
                    }

                }



                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// 计算合计
        /// </summary>
        /// <returns></returns>
        private string SumJs()
        {
            // Adjusts a client-side running total. check adds num to sum, and uncheck subtracts it
            // but floors at 0 (sum 5, num 8 gives 0; sum 10, num 3 gives 7). Any other mode leaves
            // sum as it is, and the result is returned as {"totals":[{"sum":7}]}.
            decimal sumnum = 0;
            decimal tempnum = 0;
            // strsum is trimmed before any null test, so the sum value must be present; an empty
            // value counts as 0.
            if (this.strsum.Trim().Equals("") || this.strsum.Equals(null))
            {
                sumnum = 0;
            }
            else
            {
                sumnum = decimal.Parse(strsum);
            }
            // num must be present and numeric, because decimal.Parse throws otherwise.
            tempnum = decimal.Parse(strnum);
            if (strmode == "check")
            {
                sumnum = sumnum + tempnum;
            }
            else if (strmode == "uncheck")
            {
                if (sumnum > tempnum)
                {
                    sumnum = sumnum - tempnum;
                }
                else
                {
                    sumnum = 0;
                }
            }

            #region  strContent = strContent.Append("{");
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();
            strContent = strContent.Append("{");
            strContent = strContent.Append("\"totals\":");
            strContent = strContent.Append("[");
            strContent = strContent.Append("{");
            // The sum is written without quotes, so the client receives it as a JSON number.
            strContent = strContent.Append("\"sum\":" + sumnum.ToString());
            strContent = strContent.Append("}");
            strContent = strContent.Append("]");
            strContent = strContent.Append("}");
            #endregion


            return strContent.ToString();
        }

        /// <summary>
        /// Lists rate contracts from VW_WmsRateList for customers whose name equals the SHORTNAME
        /// of the info_client row strcustid. newid() supplies the row id, so ids change on every
        /// call and cannot address a contract later.
        /// </summary>
        public string GetRateListJsonByCusID(string strcustid)
        {
            string strSQL = "";

            WmsRateDA wmsratedhjls = new WmsRateDA();


            // strcustid was quote-doubled in Page_Load before it is spliced into the gid literal.
            strSQL = string.Format(" SELECT  (newid()) GID,CUSTOMERNAME, CONTRACTNO, STARTTIME, ENDTIME, GOODSNAME FROM VW_WmsRateList  where CUSTOMERNAME in (select SHORTNAME from info_client where gid='{0}') order by CUSTOMERNAME,CONTRACTNO", strcustid);

            DataTable dt = wmsratedhjls.GetExcuteSql(strSQL).Tables[0];


            System.Text.StringBuilder strContent = new System.Text.StringBuilder();
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// 生成XML
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            // Builds a goods option list: each row with a code or name becomes <option
            // value="code">code | name</option>, followed by one empty option. pid and add are
            // fixed, so the add attribute is never written and the list branch always runs.
            string pid = "0";
            int add = 0;

            T_ALL_DA da= new T_ALL_DA();
            DataSet ds = da.GetTCodeGoods();

            StringBuilder builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" ?>");
            builder.AppendFormat("<complete{0}>",
                add == 0 ? string.Empty : " add=\"true\"");
            if (!string.IsNullOrEmpty(pid))
            {
                string temp = "";

                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A row is kept when either the code or the name is non-blank, so a row
                        // with only a name gets an empty option value.
                        if (dr["GOODCODE"].ToString().Trim() != "" || dr["GOODNAME"].ToString().Trim() != "")
                        {
                            temp = dr["GOODCODE"].ToString().Trim() + " | " + dr["GOODNAME"].ToString().Trim();
                            builder.AppendFormat("<option value=\"{0}\">{1}</option>", dr["GOODCODE"].ToString().Trim(), temp);
                        }
                    }
                }
            }
            // The empty option is appended in every case, so with no goods rows the list holds
            // just one blank entry.
            builder.AppendFormat("<option value=\"{0}\">{1}</option>",
                    "", "");
            builder.Append("</complete>");
            // Every & in the assembled text becomes &amp;, so ampersands in goods names do not
            // break parsing. Other markup characters such as < are left as they are.
            return builder.ToString().Replace("&", "&amp;");
        }
        /// <summary>
        /// 获取XML输出流并返回
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            // Parses the built text. A parse error is swallowed and the empty XmlDocument is
            // returned, so the client gets an empty text/xml body.
            XmlDocument xmlDoc = new XmlDocument();
            string strContent = string.Empty;
            strContent = BuildXML();

            try
            {
                xmlDoc.LoadXml(strContent);
            }
            catch (Exception)
            { }




            return xmlDoc;
        }


        /// <summary>
        /// 获取XML输出流并返回
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetMblnoNew()
        {
            // Same parse-or-empty handling as GetDoc, applied to the bill-number options.
            XmlDocument xmlDoc = new XmlDocument();
            string strContent = string.Empty;
            strContent = BuildXMLMblnoNew();

            try
            {
                xmlDoc.LoadXml(strContent);
            }
            catch (Exception)
            { }




            return xmlDoc;
        }

        /// <summary>
        /// 生成XML
        /// </summary>
        /// <returns></returns>
        public string BuildXMLMblnoNew()
        {
            // Lists the mblno values of op_zenmerio rows whose bsno or PARENTID equals the import
            // number, ordered PARENTID desc then LEVELS desc. Blank numbers are skipped and an
            // empty option ends the list. With no opseaibsno only the empty option is produced.
            string pid = "0";
            int add = 0;

            StringBuilder builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" ?>");
            builder.AppendFormat("<complete{0}>",
                add == 0 ? string.Empty : " add=\"true\"");
            if (!string.IsNullOrEmpty(pid))
            {
                if (stropseaibsno != null)
                {

                    // stropseaibsno was quote-doubled in Page_Load; child rows are found through
                    // PARENTID.
                    string strsql = "select mblno from op_zenmerio where bsno='" + this.stropseaibsno + "' or PARENTID='" + this.stropseaibsno + "' order by PARENTID desc,LEVELS desc";
                    T_ALL_DA da = new T_ALL_DA();
                    DataSet ds = da.GetAllSQL(strsql);

                    if (ds != null)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            if (dr["mblno"].ToString().Trim() != "")
                            {
                                builder.AppendFormat("<option value=\"{0}\">{1}</option>", dr["mblno"].ToString().Trim(), dr["mblno"].ToString().Trim());
                            }
                        }
                    }
                }
            }
            builder.AppendFormat("<option value=\"{0}\">{1}</option>",
                    "", "");
            builder.Append("</complete>");
            return builder.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 获取费用列表
        /// </summary>
        /// <returns></returns>
        private string GetRateBySearch(string strSearch)
        {
            // Lists the wms_rate tiers of strbsno, ordered by FEEGRADE, for one customer name. The
            // name comes from cus when given, otherwise from the TopZenmerioEntity that
            // SeaImportInfoDA.GetID returns for the bsno.
            WmsRateDA logInfo = new WmsRateDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSql = "";
            string strWhere = "";
            string strTop = "";
            string strTop2 = "";

            TopZenmerioEntity topseaiModel = new TopZenmerioEntity();
            SeaImportInfoDA topseai = new SeaImportInfoDA();
            topseaiModel = topseai.GetID(this.strbsno);

            string strCustomerName = "";
            // strcustomer is dereferenced here, so the cus value must be in the query string, even
            // if empty.
            if (!this.strcustomer.Equals(""))
            {
                strCustomerName = this.strcustomer;
            }
            else
            {
                // If the job is not found and cus is empty, the name stays empty and LIKE '%%'
                // keeps every customer's tiers of this bsno.
                if (topseaiModel != null)
                {
                    strCustomerName = topseaiModel.CUSTOMERNAME;
                }
                else
                {
                }
            }
            // strWhere begins with and, so it follows the constant-true 1>0. intBizType is empty
            // and fills its slot with nothing.
            strWhere += string.Format(" and BSNO='{0}' and CUSTOMERNAME like '%{1}%' ", this.strbsno, strCustomerName);

            string intBizType = "";


            // Paging uses the TOP/NOT IN pattern on FEEGRADE order: page 2 of size 10 excludes the
            // GIDs of the first 10 rows and takes the next 10.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strSql = string.Format(" SELECT {0} GID,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME,BSNO  FROM wms_rate where 1>0 {1} {2} ORDER BY FEEGRADE "
                       , "top " + iShowPage.ToString(), intBizType, strWhere);
                }
                else
                {
                    strTop2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTop = "top " + iShowPage.ToString();
                    // The inner query repeats the filters and order of the outer one, so the
                    // excluded set is exactly the earlier pages.
                    strSql = string.Format(" SELECT {0} GID,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME,BSNO  FROM wms_rate WHERE GID NOT IN  (SELECT {1} GID FROM wms_rate  WHERE 1>0 {2} {3} ORDER BY FEEGRADE ) {2} {3}  ORDER BY FEEGRADE "
                        , strTop, strTop2, intBizType, strWhere);
                }
            }
            else
            {
                strSql = string.Format(" SELECT GID,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME,BSNO FROM wms_rate where 1>0 {0} {1}  ORDER BY FEEGRADE "
                   , intBizType, strWhere);
            }

            dt = logInfo.GetExcuteSql(strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strTemp = dt.Rows[i][j].ToString();
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + strTemp + "\",");
                    }
                }

                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// 获取费用列表
        /// </summary>
        /// <returns></returns>
        private string GetRateList(string mode)
        {
            // Lists wms_rate rows as grid JSON in one of two ways. cus matches CUSTOMERNAME
            // exactly and returns every row, unpaged and unordered. search filters by contract
            // period, client GID, contract number and goods, and pages by GOODSNAME desc. Any
            // other mode returns an empty string.
            WmsRateDA logInfo = new WmsRateDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSql = "";
            string strWhere = "";
            string strTop = "";
            string strTop2 = "";
            if (mode == "cus")
            {
                strSql = string.Format(" SELECT GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME FROM  wms_rate where CUSTOMERNAME='{0}'"
                , strcustomer);
                dt = logInfo.GetExcuteSql(strSql).Tables[0];
                strContent.Append("{");
                strContent.Append("rows:[");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                    strContent.Append("data:[");
                    strContent.Append("\"0\",");

                    for (int j = 1; j < dt.Columns.Count; j++)
                    {
                        string strTemp = dt.Rows[i][j].ToString();
                        strTemp = strTemp.Replace("\r\n", "  ");
                        strTemp = strTemp.Replace("\n", "  ");
                        if (j == (dt.Columns.Count - 1))
                        {
                            strContent.Append("\"" + strTemp + "\"");
                        }
                        else
                        {
                            strContent.Append("\"" + strTemp + "\",");
                        }
                    }

                    if (i == dt.Rows.Count - 1)
                    {
                        strContent.Append("]}");
                    }
                    else
                    {
                        strContent.Append("]},");
                    }
                }
                strContent.Append("]");
                strContent.Append("}");
            }
            else if (mode == "search")
            {
                if (strSearch != null)
                {
                    if (!strSearch.Trim().Equals(""))
                    {
                        if (strCacheName != null)
                        {
                            if (Session[strCacheName] != null)
                            {
                                Session.Remove(strCacheName);
                            }
                        }

                        string strConn = strSearch;

                        strConn = strConn.Replace("{", "");
                        strConn = strConn.Replace("}", "");
                        strConn = strConn.Replace("[", "");
                        strConn = strConn.Replace("]", "");
                        string[] strConns = strConn.Split(',');
                        for (int i = 0; i < strConns.Length; i++)
                        {
                            string[] SliceStr = strConns[i].Split(':');
                            if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                            {
                                switch (SliceStr[0].Replace("\"", ""))
                                {
                                    case "bt":
                                        // bt and et bound the contract: STARTTIME on or after bt
                                        // and ENDTIME on or before et, so only contracts lying
                                        // wholly inside the range match.
                                        strWhere += string.Format(" AND STARTTIME >= '{0}' ", SliceStr[1].Replace("\"", ""));
                                        break;
                                    case "et":
                                        strWhere += string.Format(" AND ENDTIME <= '{0}' ", SliceStr[1].Replace("\"", ""));
                                        break;
                                    case "cusid":
                                        // cusid and no are exact matches on CLIENTGID and
                                        // CONTRACTNO; goods is a substring match.
                                        strWhere += string.Format(" AND CLIENTGID = '{0}' ", SliceStr[1].Replace("\"", ""));
                                        break;
                                    case "no":
                                        strWhere += string.Format(" AND CONTRACTNO = '{0}'", SliceStr[1].Replace("\"", ""));
                                        break;
                                    case "goods":
                                        strWhere += string.Format(" AND GOODSNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                        break;
                                }
                            }
                            else
                            {
                            }
                        }
                    }
                }


                string intBizType = "";

                // Without both paging values every matching row is returned in GOODSNAME desc
                // order.
                if (iCurrentPage > 0 && iShowPage > 0)
                {
                    if (iCurrentPage == 1)
                    {
                        strSql = string.Format(" SELECT {0} GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME  FROM wms_rate where 1>0 {1} {2} ORDER BY GOODSNAME DESC "
                           , "top " + iShowPage.ToString(), intBizType, strWhere);
                    }
                    else
                    {
                        strTop2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                        strTop = "top " + iShowPage.ToString();
                        // Page n excludes the GIDs of the first size*(n-1) rows in GOODSNAME desc
                        // order and takes the next size rows.
                        strSql = string.Format(" SELECT {0} GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME  FROM wms_rate WHERE GID NOT IN  (SELECT {1} GID FROM wms_rate  WHERE 1>0 {2} {3} ORDER BY GOODSNAME DESC ) {2} {3}  ORDER BY GOODSNAME DESC "
                            , strTop, strTop2, intBizType, strWhere);
                    }
                }
                else
                {
                    strSql = string.Format(" SELECT GID,GOODSNAME,FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT,REMARK,CREATEUSER,MODIFIEDTIME FROM wms_rate where 1>0 {0} {1}  ORDER BY GOODSNAME DESC "
                       , intBizType, strWhere);
                }

                dt = logInfo.GetExcuteSql(strSql).Tables[0];
                strContent.Append("{");
                strContent.Append("rows:[");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                    strContent.Append("data:[");
                    strContent.Append("\"0\",");

                    for (int j = 1; j < dt.Columns.Count; j++)
                    {
                        string strTemp = dt.Rows[i][j].ToString();
                        strTemp = strTemp.Replace("\r\n", "  ");
                        strTemp = strTemp.Replace("\n", "  ");
                        if (j == (dt.Columns.Count - 1))
                        {
                            strContent.Append("\"" + strTemp + "\"");
                        }
                        else
                        {
                            strContent.Append("\"" + strTemp + "\",");
                        }
                    }

                    if (i == dt.Rows.Count - 1)
                    {
                        strContent.Append("]}");
                    }
                    else
                    {
                        strContent.Append("]},");
                    }
                }
                strContent.Append("]");
                strContent.Append("}");
            }
            


           
            return strContent.ToString();
        }

        /// <summary>
        /// 删除费用
        /// </summary>
        /// <returns></returns>
        private bool DeleteWmsFeeCode(string strRateGid)
        {
            // Deletes one wms_feeCode row by GID through WmsFeeCodeDA and returns its boolean,
            // which Response.Write renders as True or False.
            bool truefalse = false;
            WmsFeeCodeDA logInfo = new WmsFeeCodeDA();
            truefalse = logInfo.Delete(strRateGid);
            return truefalse;
        }

        /// <summary>
        /// 删除费用
        /// </summary>
        /// <returns></returns>
        private bool DeleteWmsRate(string strRateGid)
        {
            // Deletes one wms_rate row by GID through WmsRateDA and returns its boolean unchanged.
            bool truefalse = false;
            WmsRateDA logInfo = new WmsRateDA();
            truefalse = logInfo.Delete(strRateGid);
            return truefalse;
        }

        /// <summary>
        /// 删除费用
        /// </summary>
        /// <returns></returns>
        private bool DeleteWmsRateDtj()
        {
            bool truefalse = false;
            WmsRateDA logInfo = new WmsRateDA();
            //处理查询条件
            string strCustomerName = "";
            string strContractNo = "";
            string strGoodsName = "";
            // This local copy hides the field. Page_Load calls this method only with a non-empty
            // search, and a segment without a colon throws here before anything is deleted.
            string strSearch = this.strSearch;
            strSearch = strSearch.Replace("{", "");
            strSearch = strSearch.Replace("}", "");
            strSearch = strSearch.Replace("[", "");
            strSearch = strSearch.Replace("]", "");
            string[] strConns = strSearch.Split(',');
            for (int i = 0; i < strConns.Length; i++)
            {
                string[] SliceStr = strConns[i].Split(':');
                if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (SliceStr[0].Replace("\"", ""))
                    {
                        case "cusid":
                            strCustomerName = SliceStr[1].Replace("\"", "");
                            break;
                        case "no":
                            strContractNo = SliceStr[1].Replace("\"", "");
                            break;
                        case "goods":
                            strGoodsName = SliceStr[1].Replace("\"", "");
                            break;
                    }
                }
                else
                {
                }
            }
            // DeleteDTj receives this.strbsno, and its boolean result is written back as True or
            // False.
            truefalse = logInfo.DeleteDTj(this.strbsno);
            return truefalse;
        }

        /// <summary>
        /// 根据条件查找出库列表
        /// </summary>
        /// <returns></returns>
        private string GetWmsOutListBySearch()
        {
            // Main outbound list: filters wms_out by the search keys and strRange and returns one
            // grid row per outbound with lock and transfer labels, bill number, dates and fees.
            WmsRateDA logInfo = new WmsRateDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSql = "";
            string strWhere = "";
            string strTop = "";
            string strTop2 = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    if (strCacheName != null)
                    {
                        if (Session[strCacheName] != null)
                        {
                            Session.Remove(strCacheName);
                        }
                    }

                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "bt":
                                    strWhere += string.Format(" AND a.DODATE >= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "et":
                                    strWhere += string.Format(" AND a.DODATE <= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "clientnameold":
                                    // clientnameold is an exact match; storagename and cus use
                                    // substring matches.
                                    strWhere += string.Format(" AND a.CLIENTNAMEOLD='{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "storagename":
                                    strWhere += string.Format(" AND a.STORAGENAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "ischange":
                                    string strIsChange = SliceStr[1].Replace("\"", "");
                                    int iIsChange;
                                    if (int.TryParse(strIsChange.Trim(), out iIsChange))
                                    {
                                        strWhere += string.Format(" AND a.ISCHANGE={0} ", iIsChange);
                                    }
                                    break;
                                case "bsno":
                                    // Here the BLNO lookups through wms and wms_in also require
                                    // wmsstatus to equal the code in the query, and BZTCHNO is
                                    // searched too. GetWmsOutLispagetBySearch counts without these
                                    // two conditions.
                                    strWhere += string.Format(@" AND (a.bsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%' and wmsstatus='c9400')) or (a.bsno like '%{0}%') or a.bsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%' and wmsstatus='c9400')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%' or a.BZTCHNO like '%{0}%') ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "associatedno":
                                    strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goods":
                                    strWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goodsstandard":
                                    strWhere += string.Format(" AND a.BSNO in (select outbsno from wms_out_detail where goodsstandard like '%{0}%')", SliceStr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                if (strbsno != "")
                { strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", strbsno); }
            }
            // strRange joins strWhere, so both the inner NOT IN query and the outer query of later
            // pages apply the same visible range.
            strWhere += strRange;

            string strTemp = "";


            // Page n excludes the GIDs of the first size*(n-1) outbounds in BSNO desc, CREATETIME
            // desc order, so size 30 on page 3 skips 60.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Column order fixes the grid layout: a.GID becomes the row id and every later
                    // column a cell, so adding or moving a column shifts what the client shows.
                    // strTemp is empty here, so {1} adds nothing.
                    strSql = string.Format(@" SELECT {0} a.GID,(case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno=(case a.CHARGEUNIT when 'CBM' then (select top 1 BLNO from wms_in where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) else (select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) end),a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSNAME,a.GOODSMODEL,a.CUSTOMNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,WMSDATE=(case a.CHARGEUNIT when 'CBM' then (select convert(char(10),DODATE,20) as DODATE from wms_in where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) else (select convert(char(10),WMSDATE,20) as WMSDATE from wms where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) end),convert(char(10),a.DODATE,20) as DODATE,STARTBILLINGDATE=(select top 1 convert(char(10),STARTBILLINGDATE,20) as STARTBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),ENDBILLINGDATE=(select top 1 convert(char(10),ENDBILLINGDATE,20) as ENDBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),a.TRUCKNO,a.MBLNONEW,a.BSNO,a.ARCLIENT,a.TRUCKNAME,a.CHARGEUNIT,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.ASSOCIATEDNO,a.BZTCHNO,isDLSF=(case when isnull(a.ARCLIENTWMSOUT,'')<>'' and isnull(a.ARCLIENTWMSOUT,'')<>a.CUSTOMERNAME then '是' else '' end)  from wms_out a   where 1=1 {1} {2} ORDER BY a.BSNO desc,a.CREATETIME desc "
                       , "top " + iShowPage.ToString(), strTemp, strWhere);
                }
                else
                {
                    strTop2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTop = "top " + iShowPage.ToString();
                    strSql = string.Format(@"SELECT {0} a.GID,(case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno=(case a.CHARGEUNIT when 'CBM' then (select top 1 BLNO from wms_in where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) else (select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) end),a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSNAME,a.GOODSMODEL,a.CUSTOMNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,WMSDATE=(case a.CHARGEUNIT when 'CBM' then (select convert(char(10),DODATE,20) as DODATE from wms_in where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) else (select convert(char(10),WMSDATE,20) as WMSDATE from wms where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) end),convert(char(10),a.DODATE,20) as DODATE,STARTBILLINGDATE=(select top 1 convert(char(10),STARTBILLINGDATE,20) as STARTBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),ENDBILLINGDATE=(select top 1 convert(char(10),ENDBILLINGDATE,20) as ENDBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),a.TRUCKNO,a.MBLNONEW,a.BSNO,a.ARCLIENT,a.TRUCKNAME,a.CHARGEUNIT,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.ASSOCIATEDNO,a.BZTCHNO,isDLSF=(case when isnull(a.ARCLIENTWMSOUT,'')<>'' and isnull(a.ARCLIENTWMSOUT,'')<>a.CUSTOMERNAME then '是' else '' end)  from wms_out a  WHERE 1=1 and a.GID NOT IN (SELECT {1} a.GID from wms_out a  WHERE 1=1 {2} {3} ORDER BY a.BSNO desc,a.CREATETIME desc) {2} {3}  ORDER BY a.BSNO desc,a.CREATETIME desc"
                        , strTop, strTop2, strTemp, strWhere);
                }
            }
            else
            {
                strSql = @" SELECT a.GID,(case a.ISLOCK when 1 then '是' else '否' end) as ISLOCK,(case a.ISCHANGE when 1 then '货权转移' else '' end) as ISCHANGE,blno=(case a.CHARGEUNIT when 'CBM' then (select top 1 BLNO from wms_in where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) else (select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno=a.bsno)) end),a.GOODSPFSL,a.GOODSPACKPFSL,a.GOODSNAME,a.GOODSMODEL,a.CUSTOMNO,a.CUSTOMERNAME,a.CLIENTNAMEOLD,WMSDATE=(case a.CHARGEUNIT when 'CBM' then (select convert(char(10),DODATE,20) as DODATE from wms_in where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) else (select convert(char(10),WMSDATE,20) as WMSDATE from wms where gid=(select top 1 INBSNO from wms_out_detail where OUTBSNO=a.BSNO order by GID)) end),convert(char(10),a.DODATE,20) as DODATE,STARTBILLINGDATE=(select top 1 convert(char(10),STARTBILLINGDATE,20) as STARTBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),ENDBILLINGDATE=(select top 1 convert(char(10),ENDBILLINGDATE,20) as ENDBILLINGDATE from wms_out_detail where OUTBSNO=a.BSNO order by GID),a.TRUCKNO,a.MBLNONEW,a.BSNO,a.ARCLIENT,a.TRUCKNAME,a.CHARGEUNIT,a.GOODSOUTFEE,CREATEUSER=(select SHOWNAME from [user] where gid=a.CREATEUSER),convert(char(19),a.CREATETIME,120),a.ASSOCIATEDNO,a.BZTCHNO,'' as isDLSF  from wms_out a 1<0";
            }
            // The selected statement runs through WmsRateDA.GetExcuteSql, and Tables[0] holds the
            // grid rows.
            dt = logInfo.GetExcuteSql(strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // strTemp now holds each cell's text, with line breaks turned into two spaces.
                    strTemp = dt.Rows[i][j].ToString();
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + strTemp + "\",");
                    }
                }

                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// 根据条件查找出库列表
        /// </summary>
        /// <returns></returns>
        private int GetWmsOutLispagetBySearch()
        {
            // Counts wms_out rows under the same search keys and strRange for the pager; the int
            // is written as text.
            int rowCount = 0;
            WmsRateDA logInfo = new WmsRateDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSql = "";
            string strWhere = "";
            string strTop = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "bt":
                                    strWhere += string.Format(" AND a.DODATE >= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "et":
                                    strWhere += string.Format(" AND a.DODATE <= '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "clientnameold":
                                    strWhere += string.Format(" AND a.CLIENTNAMEOLD='{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "storagename":
                                    strWhere += string.Format(" AND a.STORAGENAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "ischange":
                                    string strIsChange = SliceStr[1].Replace("\"", "");
                                    int iIsChange;
                                    if (int.TryParse(strIsChange.Trim(), out iIsChange))
                                    {
                                        strWhere += string.Format(" AND a.ISCHANGE={0} ", iIsChange);
                                    }
                                    break;
                                case "bsno":
                                    strWhere += string.Format(@" AND (a.bsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%')) or (a.bsno like '%{0}%') or a.bsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%') ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "associatedno":
                                    strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goods":
                                    strWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goodsstandard":
                                    strWhere += string.Format(" AND a.BSNO in (select outbsno from wms_out_detail where goodsstandard like '%{0}%')", SliceStr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // Only a non-empty, non-null strbsno adds the ASSOCIATEDNO filter on this path.
                if (strbsno != "" && strbsno != null)
                { strWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", strbsno); }
            }
            strWhere += strRange;

            strTop = "";


            // strTop is empty. COUNT(*) returns one row even when nothing matches, so Rows[0]
            // below exists.
            strSql = string.Format(@" SELECT COUNT(*)   from wms_out a  where 1=1 {0} {1} ", strTop, strWhere);
            dt = logInfo.GetExcuteSql(strSql).Tables[0];

            if (dt != null)
            {
                rowCount = int.Parse(dt.Rows[0][0].ToString());
            }




            return rowCount;
        }

        /// <summary>
        /// 根据提单号查找到到仓入库列表
        /// </summary>
        /// <returns></returns>
        private string GetWmsInList()
        {
            // Lists inbound wms stock that can be issued: locked, not deleted, with non-zero
            // package stock, positive stock and CHARGEUNIT other than CBM, within strRange2. Each
            // row carries zeros for the quantities and fees still to be entered, a fresh newid()
            // as wmsoutdetailgid, and copies of current stock in the _EDIT columns.
            WmsInDA logInfo = new WmsInDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSql = "";
            string strWhere = "";
            string strTop = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "opseaibsno":
                                    // opseaibsno is an exact match on ASSOCIATEDNO, while
                                    // customer, bill number, model and storage use substring
                                    // matches.
                                    strWhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "blno":
                                    strWhere += string.Format(" AND BLNO like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goodsmodel":
                                    strWhere += string.Format(" AND goodsmodel like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "store":
                                    strWhere += string.Format(" AND STORAGENAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "customno2":
                                    // customno2 and bztchno2 are the search keys for the customno
                                    // and bztchno columns.
                                    strWhere += string.Format(" AND customno like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "bztchno2":
                                    strWhere += string.Format(" AND bztchno like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;

                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // With no search, bsno selects by ASSOCIATEDNO, and an empty bsno adds and 0>1 so
                // no stock is listed. strbsno must not be null on this path, because Equals is
                // called on it.
                if (!strbsno.Equals(null) && !strbsno.Equals(""))
                {
                    strWhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", strbsno);
                }
                else
                {
                    strWhere += " and 0>1";
                }
            }
            // CBM-charged stock is left out of this list; the outbound list resolves CBM rows
            // through wms_in instead.
            strWhere += " and CHARGEUNIT<>'CBM'";
            // The operation range, not the visible range, limits which wms rows may be listed for
            // issuing.
            strWhere += strRange2;

            strTop = "";

            // GOODSKGS is stock divided by package stock to four places, so 1000 over 40 gives
            // 25.0000. MARKETVALUE is MARKETVALUE times GOODSSTOCK, rounded to two places.
            strSql = string.Format(@" SELECT GID,CUSTOMERNAME,BLNO,convert(char(10),WMSDATE,120) WMSDATE,convert(char(10),STARTBILLINGDATE,120) STARTBILLINGDATE,GOODSNAME,GOODSMODEL,convert(numeric(18,2),round((MARKETVALUE*GOODSSTOCK),2)) as MARKETVALUE,AREANAME,GOODSPACKSTOCK,GOODSSTOCK,0 as GOODSPACKPFSL,0 as GOODSPFSL,0 as ARFEE,0 as APFEE,' ' as TRUCKNO,' ' as REMARK,STORAGENAME,ASSOCIATEDNO,convert(numeric(18,4),(GOODSSTOCK/GOODSPACKSTOCK)) as GOODSKGS,CLIENTNAMEOLD,gid,newid() as wmsoutdetailgid,convert(char(10),STARTBILLINGDATEAP,120) STARTBILLINGDATEAP, CHARGEUNIT, GOODSPACKSTOCK as GOODSPACKSTOCK_EDIT, GOODSSTOCK as GOODSSTOCK_EDIT,MARKETVALUE as MARKETVALUE2  FROM wms where isnull(ISDELETE,0)=0 and isnull(ISLOCK,0)=1 and GOODSPACKSTOCK<>0 and GOODSSTOCK>0 {0} {1}  ORDER BY BLNO,GOODSNAME,WMSDATE ", strTop, strWhere);


            dt = logInfo.GetExcuteSql(strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strTemp = dt.Rows[i][j].ToString();
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + strTemp + "\",");
                    }

                }



                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }

        /// <summary>
        /// 编辑 仓储 /根据提单号查找到到仓入库列表
        /// </summary>
        /// <returns></returns>
        private string GetWmsInListEdit()
        {
            // Lists the detail rows of one existing outbound, strwmsoutbsno, in the same column
            // positions as GetWmsInList. Stock and value columns come from the linked wms row
            // through inbsno. The _EDIT columns add back the quantity already issued: stock 50
            // with 20 issued gives 70.
            WmsInDA logInfo = new WmsInDA();
            DataTable dt;
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();


            string strSql = "";
            string strWhere = "";
            string strTop = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strConn = strSearch;

                    strConn = strConn.Replace("{", "");
                    strConn = strConn.Replace("}", "");
                    strConn = strConn.Replace("[", "");
                    strConn = strConn.Replace("]", "");
                    string[] strConns = strConn.Split(',');
                    for (int i = 0; i < strConns.Length; i++)
                    {
                        string[] SliceStr = strConns[i].Split(':');
                        if (!SliceStr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (SliceStr[0].Replace("\"", ""))
                            {
                                case "opseaibsno":
                                    strWhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strWhere += string.Format(" AND CUSTOMERNAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "blno":
                                    // blno is matched through the MBLNO of VW_Settlement for the
                                    // job number, not through the wms row's own BLNO.
                                    strWhere += string.Format(" AND ASSOCIATEDNO in (select bsno from VW_Settlement where MBLNO like '%{0}%')", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "goodsmodel":
                                    strWhere += string.Format(" AND goodsmodel like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "store":
                                    strWhere += string.Format(" AND STORAGENAME like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                                case "customno2":
                                    strWhere += string.Format(" AND customno like '%{0}%' ", SliceStr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                // With no search, an empty bsno adds no filter; the outbsno condition alone bounds
                // the rows, and strRange2 is not applied.
                if (!strbsno.Equals(null) && !strbsno.Equals(""))
                {
                    strWhere += string.Format(" AND ASSOCIATEDNO = '{0}' ", strbsno);
                }
            }

            strWhere += " and CHARGEUNIT<>'CBM'";

            strTop = "";

            // GOODSKGS here is issued quantity over issued packages, with isnull giving 0 when the
            // division yields NULL.
            strSql = string.Format(@" SELECT GID,CUSTOMERNAME,(select top 1 mblno from VW_Settlement where bsno=wms_out_detail.ASSOCIATEDNO) as BLNO,convert(char(10),(select top 1 WMSDATE from wms where gid=wms_out_detail.inbsno),120) as WMSDATE,convert(char(10),STARTBILLINGDATE,120) as STARTBILLINGDATE,GOODSNAME,GOODSMODEL,(select top 1 convert(numeric(18,2),round((MARKETVALUE*GOODSSTOCK),2)) as MARKETVALUE from wms where gid=wms_out_detail.inbsno) as MARKETVALUE,AREANAME,(select top 1 GOODSPACKSTOCK from wms where gid=wms_out_detail.inbsno) as GOODSPACKSTOCK,(select top 1 GOODSSTOCK from wms where gid=wms_out_detail.inbsno) as GOODSSTOCK,GOODSPACKPFSL,GOODSPFSL,ARFEE,APFEE,TRUCKNO,REMARK,STORAGENAME,ASSOCIATEDNO,convert(numeric(18,4),isnull((GOODSPFSL/GOODSPACKPFSL),0)) as GOODSKGS,CLIENTNAMEOLD,inbsno,gid as wmsoutdetailgid,convert(char(10),STARTBILLINGDATEAP,120) STARTBILLINGDATEAP, CHARGEUNIT ,(select top 1 GOODSPACKSTOCK from wms where gid=wms_out_detail.inbsno)+GOODSPACKPFSL as GOODSPACKSTOCK_EDIT,(select top 1 GOODSSTOCK from wms where gid=wms_out_detail.inbsno)+GOODSPFSL as GOODSSTOCK_EDIT,(select top 1 MARKETVALUE from wms where gid=wms_out_detail.inbsno) as MARKETVALUE2  FROM wms_out_detail where 1=1 {0} {1} and outbsno='{2}' ORDER BY BLNO,GOODSNAME,WMSDATE ", strTop, strWhere, this.strwmsoutbsno);

            dt = logInfo.GetExcuteSql(strSql).Tables[0];
            strContent.Append("{");
            strContent.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strContent.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strContent.Append("data:[");
                strContent.Append("\"0\",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strTemp = dt.Rows[i][j].ToString();
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == (dt.Columns.Count - 1))
                    {
                        strContent.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        strContent.Append("\"" + strTemp + "\",");
                    }

                }



                if (i == dt.Rows.Count - 1)
                {
                    strContent.Append("]}");
                }
                else
                {
                    strContent.Append("]},");
                }
            }
            strContent.Append("]");
            strContent.Append("}");
            return strContent.ToString();
        }
        #region 删除方法
        /// <summary>
        /// Deletes one outbound record and undoes its stock effects. It returns 0 when the GID is
        /// unknown or outside strRange, and 1 after commit; a failure rolls back and rethrows.
        /// </summary>
        public int DeleteWmsOutByGid(string tempGid)
        {
            // This local hides the -99 class constant; 0 is the not-found result.
            int iResult = 0;
            string tempsql = "";

            WmsOutEntity wmsOutModel = new WmsOutEntity();
            WmsOutDA wmsOutDA = new WmsOutDA();
            IList<FeeEntity> feeList = new List<FeeEntity>();
            FeeDA feeDA = new FeeDA();
            WmsInEntity wmsInEntity = new WmsInEntity();
            WmsOutDetailDA wmsOutDetailDA = new WmsOutDetailDA();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // The existence check binds the GID as a parameter and adds strRange, so only
            // outbounds within the user's visible range can be deleted. A null GID is sent as an
            // empty string.
            object objCount = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "select count(gid) nums from wms_out where GID=@GID" + strRange, new SqlParameter("@GID", tempGid ?? ""));
            if (objCount == null || Convert.ToInt32(objCount) == 0)
            {
                // Returning before the transaction means an unknown or out-of-range GID changes
                // nothing.
                return iResult;
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // GetModel reads the outbound by GID, and its BSNO then keys every statement
                    // below.
                    wmsOutModel = wmsOutDA.GetModel(tempGid, "");
                    ds = wmsOutDetailDA.GetList("" + string.Format(" OUTBSNO='{0}' ", wmsOutModel.BSNO) + "");
                    dt = ds.Tables[0];
                    foreach (DataRow dr in dt.Rows)
                    {
                        decimal iQty = 0;
                        decimal iPackQty = 0;
                        string strBSNO = "";
                        // Each detail returns its issued quantity to the source wms row: GOODSPFSL
                        // 5 and GOODSPACKPFSL 2 raise GOODSSTOCK by 5 and GOODSPACKSTOCK by 2. The
                        // update matches only locked, non-deleted wms rows.
                        iQty = decimal.Parse(dr["GOODSPFSL"].ToString());
                        iPackQty = decimal.Parse(dr["GOODSPACKPFSL"].ToString().Equals(null) ? "0" : dr["GOODSPACKPFSL"].ToString());
                        strBSNO = dr["INBSNO"].ToString();
                        tempsql = string.Format("update wms set GOODSSTOCK=GOODSSTOCK+{0},GOODSPACKSTOCK=GOODSPACKSTOCK+{1} where ISDELETE=0 and ISLOCK=1 and gid='{2}' ", iQty, iPackQty, strBSNO);
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempsql);
                        tempsql = "";
                    }
                    // Rate details that reference detail GIDs are removed before the details
                    // themselves, because this subquery finds them through wms_out_detail.
                    tempsql = string.Format("delete wms_rate_detail where ASSOCIATEDNO in(select GID from wms_out_detail where OUTBSNO='{0}') ", wmsOutModel.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempsql);
                    tempsql = string.Format("delete wms_out_detail where OUTBSNO='{0}' ", wmsOutModel.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempsql);
                    // An ownership transfer created a new inbound row (ingidnew). Its rates and
                    // that wms row are removed here, and both statements read wms_out, so they
                    // must run before the wms_out row is deleted.
                    tempsql = string.Format("delete wms_rate where BSNO in (select ingidnew from wms_out where BSNO='{0}' and ISCHANGE = 1)", wmsOutModel.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempsql);
                    tempsql = string.Format("delete wms where gid in (select ingidnew from wms_out where BSNO='{0}' and ISCHANGE = 1) ", wmsOutModel.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempsql);
                    // The outbound row goes last, after every statement that reaches it through a
                    // subquery.
                    tempsql = string.Format("delete wms_out where BSNO='{0}' ", wmsOutModel.BSNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempsql);
                    // The SqlHelper statements above all run on tran, so the stock returns and
                    // deletes commit together.
                    iResult = 1;
                    tran.Commit();
                }
                catch (System.Exception ex1)
                {
                    // Rollback undoes the stock returns and deletes made so far, and the exception
                    // then propagates to the page.
                    iResult = -1;
                    tran.Rollback();
                    iResult = -2;
                    throw ex1;
                }
                finally
                {
                    // The SqlHelper connection is closed whether the delete committed or failed.
                    SqlHelper.CloseConnection();
                }
            }



            return iResult;
        }
        #endregion
    }
}

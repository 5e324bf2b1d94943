/*
 * Builds accounting vouchers from the fee records of business orders and passes each one to
 * CwVouchersDA for storage. Page_Load takes the user and company from session, cleans the handle
 * and gids query values, and on first load fills the voucher date and the default rate.
 * btnEnter_Click reads the cw_design settings row and splits gids into quoted ids. For each id it
 * loads the order row from the table named by handle and calls getSC. getSC groups that order's
 * fees into lines, adds balancing lines chosen by ISTCOIIED and AMCODE, numbers the voucher with
 * getVOUNO and hands it on, returning an int that btnEnter_Click reads as failed when negative.
 */
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using WebSqlHelper;
using Newtonsoft.Json;
using System.Collections.Generic;

using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;

using System.Web.UI.WebControls.Expressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.CW
{
    /// <summary>
    /// Request state lives in the public str fields below. Page_Load sets them on every request,
    /// and btnEnter_Click and getSC read them. A new page instance serves each postback, so only
    /// control values and session carry over between requests.
    /// </summary>
    public class CwVouchersAdding : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label Label2;
        protected HtmlSelect ddlPREPARED;
        protected Label Label1;
        /// <summary>
        /// Voucher date text. getSC replaces slashes with dashes and splits the text on the first
        /// and last dash, so it must hold a four-character year first, then the month, then the
        /// day.
        /// </summary>
        protected TextBox tbVOUDATE;
        protected Label Label3;
        /// <summary>
        /// Manual rate used when cbISRATE is unchecked. It is parsed with the invariant culture, so
        /// a dot is the decimal separator and a comma does not parse.
        /// </summary>
        protected TextBox tbRATE;
        /// <summary>
        /// When checked, each fee's own EXCHANGERATE converts the fee amounts. When unchecked, the
        /// single rate typed in tbRATE replaces it for every foreign line.
        /// </summary>
        protected CheckBox cbISRATE;
        protected Button btnEnter;
        /// <summary>
        /// Receives the session user id on every load that has a session user.
        /// </summary>
        protected HtmlInputHidden hdUserID;
        /// <summary>
        /// Holds the preparer name for the client-side combo. It starts as the session show name on
        /// first load, and its posted value becomes the voucher header's PREPARED field.
        /// </summary>
        protected HtmlInputHidden hd_comboPREPARED;

        /// <summary>
        /// Session user id. It is stored as MODIFIEDUSER on every voucher line and also passed to
        /// setInsertAll.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Session company id. It is quoted into the default-rate, department and employee lookups,
        /// and stays empty when the session has none.
        /// </summary>
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";
        /// <summary>
        /// Lower-cased handle from the query string, kept only when it is letters, digits and
        /// underscores. It is used as a table name in the order and fee queries, and getSC only
        /// builds lines when it is op_seae or op_zenmerio.
        /// </summary>
        public string strHandle = "";
        /// <summary>
        /// Comma-separated order ids from the query string, trimmed and lower-cased. They are
        /// matched against bsno, and btnEnter_Click does nothing when the value is empty.
        /// </summary>
        public string strGIDS = "";

        /// <summary>
        /// One data-access helper shared by every query of this page instance; the field has the
        /// same name as its type, which C# allows.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Runs on every request, postbacks included, so the fields above are filled again before
        /// any click handler reads them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page, and nothing
            // below runs for that request.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // Show name, company and department are optional; an absent key leaves the field as an
            // empty string.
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
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
                // The handle is put into SQL as a table name, so after ToLower anything other than
                // lower-case letters, digits and underscores empties it. getSC builds nothing for
                // an empty handle because it matches neither of the two accepted values.
                if (!Regex.IsMatch(strHandle, "^[a-z0-9_]+$"))
                {
                    strHandle = "";
                }
            }
            if (Request.QueryString["gids"] != null)
            {
                // Ids are only trimmed and lowered here. btnEnter_Click doubles single quotes
                // before wrapping each id in quotes for SQL.
                strGIDS = Request.QueryString["gids"].ToString().Trim().ToLower();
            }
            // Defaults are filled only on first load so that a postback keeps the date, rate and
            // preparer the user entered.
            if (!IsPostBack)
            {
                hd_comboPREPARED.Value = strShowName.Trim();
                // Takes the database server's current date as yyyy-mm-dd text (style 20 cut to 10
                // characters). That text already has the dash layout getSC splits on.
                tbVOUDATE.Text = T_ALL_DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
                // The default manual rate is the VALUE of a single undeleted currency_exchange row
                // of type common for the session company.
                tbRATE.Text = T_ALL_DA.GetStrSQL("VALUE", "select top 1 VALUE from currency_exchange where COMPANYID='" + strCompanyID + "' and ISDELETE=0 and [type]='common'");
            }
            // Registered on every request, postbacks included, so the client script that builds
            // the preparer combo runs after each render.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initcomboPREPARED();</script>");
        }

        /// <summary>
        /// Returns a new voucher key: VOU followed by a fresh GUID's 32 hex digits with the hyphens
        /// removed, 35 characters in all. getSC uses one key as ORDNO for the header and all its
        /// lines.
        /// </summary>
        protected string getBSNO()
        {
            string strReturn = Guid.NewGuid().ToString();
            strReturn = strReturn.Replace("-", "");
            strReturn = "VOU" + strReturn;
            return strReturn;
        }

        /// <summary>
        /// Creates one voucher per id in strGIDS and reports success or failure once, after every
        /// id is done. Ids are handled one after another, and nothing here undoes vouchers already
        /// passed on for earlier ids when a later id fails.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            string strSQL = "";
            string strPAGL = "";
            DataSet ds;
            // icount holds the latest getSC result, and icounts joins every result behind a comma;
            // for example, three ids might give ,12,-1,9.
            int icount = 0;
            string icounts = "";
            // A manual rate is required only when the per-fee rate option is off. Text that is
            // present but not numeric passes this check, and getSC then returns -1 for that id.
            if (!cbISRATE.Checked && tbRATE.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('如果不“按照系统录入汇率”计算，则“凭证美元汇率”不允许为空！');</script>");
                return;
            }
            // With no ids the click does nothing and shows no message.
            if (strGIDS.Trim() != "")
            {
                // The first cw_design row supplies every account id and switch used below. It is
                // read once and shared by all ids.
                strSQL = "SELECT top 1 * from cw_design";
                DataSet ds1 = T_ALL_DA.GetAllSQL(strSQL);
                // A null settings result stops the whole run with a prompt before any voucher is
                // built.
                if (ds1 == null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('请先设置帐套信息！');</script>");
                    return;
                }
                // Example: gids a1,b'2 becomes 'a1','b''2' after quote doubling, comma replacement
                // and wrapping. Splitting on commas then yields 'a1' and 'b''2', each already
                // quoted for an IN list.
                string sGids = strGIDS.Trim().Replace("'", "''").Replace(",", "','");
                sGids = "'" + sGids.Trim() + "'";
                string[] aGids;
                aGids = sGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (aGids.Length > 0)
                {
                    for (int i = 0; i < aGids.Length; i++)
                    {
                        // strPAGL restarts for each id so that each voucher's explanation
                        // describes only its own order.
                        strPAGL = "";
                        // Loads the order row from the handle table together with four looked-up
                        // codes. FAPCODE and FARCODE come from the client with that CUSTOMERNAME,
                        // DEPTID from the department named SALEDEPT within the company, and EMPLID
                        // from the undeleted user whose show name is SALE, limited to the
                        // company's name. Each scalar subquery yields NULL when nothing matches.
                        strSQL = "select *";
                        strSQL += ", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME="+strHandle+".CUSTOMERNAME)" ;
                        strSQL += ", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=" + strHandle + ".CUSTOMERNAME)";
                        strSQL += ", DEPTID=(select top 1 FINANCESOFTCODE from sys_dept where DEPTNAME=" + strHandle + ".SALEDEPT and LINKID='" + strCompanyID + "')";
                        strSQL += ", EMPLID=(select top 1 FINANCESOFTCODE from user_baseinfo where USERID in (select gid from [user] where ISDELETED=0 and SHOWNAME=" + strHandle + ".SALE) and COMPANYNAME=(select [NAME] from [company] where GID='" + strCompanyID + "'))";
                        strSQL += " from " + strHandle + " where bsno in(" + aGids[i].ToString().Trim() + ")";
                        ds = T_ALL_DA.GetAllSQL(strSQL);
                        if (ds != null)
                        {
                            // The explanation joins the switched-on fields of the first order row
                            // in a fixed order, each preceded by a space. For example, with only
                            // ISCLIENTNAME and ISCUSTNO set, a row with customer ACME and CUSTNO
                            // C001 gives " ACME C001". A switch counts only when its text is
                            // exactly True.
                            if (ds1.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            {
                                strPAGL = strPAGL + " " + ds.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();
                            }
                            if (ds1.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            {
                                strPAGL = strPAGL + " " + ds.Tables[0].Rows[0]["CUSTNO"].ToString().Trim();
                            }
                            if (ds1.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                strPAGL = strPAGL + " " + ds.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                            }
                            if (ds1.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
                            {
                                strPAGL = strPAGL + " " + ds.Tables[0].Rows[0]["VESSEL"].ToString().Trim();
                            }
                            if (ds1.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                            {
                                strPAGL = strPAGL + " " + ds.Tables[0].Rows[0]["VOYNO"].ToString().Trim();
                            }
                            // Only the first order row for the id is used. It supplies the
                            // department, employee, sale and MBLNO values, and the empty vessel
                            // argument means getSC filters fees by bsno alone.
                            icount = getSC(ds1, aGids[i].ToString().Trim(), "", strPAGL, ds.Tables[0].Rows[0]["DEPTID"].ToString().Trim(), ds.Tables[0].Rows[0]["EMPLID"].ToString().Trim(), ds.Tables[0].Rows[0]["SALE"].ToString().Trim(), ds.Tables[0].Rows[0]["MBLNO"].ToString().Trim());
                        }
                        // Appended for every id, so icounts has one entry per id in gids order.
                        icounts = icounts + "," + icount;
                    }
                }

                // icounts always begins with a comma, so a minus sign from any negative result
                // sits at index 1 or later. IndexOf greater than 0 therefore means at least one id
                // failed.
                if (icounts.IndexOf("-") > 0)
                {
                    // On failure the script is written straight into the response and sends the
                    // browser back one page.
                    Response.Write("<script>alert('部分凭证生成出错！');history.back();</script>");
                    return;
                }
                else
                {
                    // On success the opener window is reloaded and this window is closed;
                    // history.back runs only if the window stays open.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('生成凭证成功！');window.opener.location.reload();window.close();history.back();</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// Builds one voucher for the single quoted id sGids and hands it over. ds is the cw_design
        /// settings row, not the order row, and strVESSEL is extra SQL appended after the id
        /// filter. The last five arguments are copied into every line. Returns -1 when the manual
        /// rate does not parse, and 0 when the handle is neither op_seae nor op_zenmerio or the fee
        /// query result is null. Otherwise it returns whatever setInsertAll returns.
        /// </summary>
        protected int getSC(DataSet ds, string sGids, string strVESSEL, String strEXPLAN, String strDEPTID, String strEMPLID, String strSALE, string strBLNO)
        {
            string strSQL, strAmount1, strAmount2, strPALC;
            // The Rmb pair sums RMB amounts and the 2 pair sums foreign amounts in their own
            // currency. RateDR and RateCR keep the rate of the last foreign debit and credit row.
            // AmountDR and AmountCR are the header totals, which the balancing lines add to.
            decimal AmountDR1 = 0, AmountCR1 = 0, AmountDR2 = 0, AmountCR2 = 0, AmountRmbDR = 0, AmountRmbCR = 0, RateDR = 0, RateCR = 0, AmountDR = 0, AmountCR = 0;
            int counter = 0;
            // After the fee loop these become the net RMB and net foreign balances, each computed
            // as debit minus credit.
            decimal wbhj0 = 0, wbhj1 = 0;
            // Fetches the cw_accitems entry for each account id named in the settings row. A null
            // result makes the matching lines use an empty name, all four flags false and a fixed
            // default side.
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
            DataSet dsAR = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
            DataSet dsAP = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "'";
            DataSet dsARFC = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["APFC"].ToString().Trim() + "'";
            DataSet dsAPFC = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() + "'";
            DataSet dsMBINCOME = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() + "'";
            DataSet dsMBSPENDING = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["TMFCI"].ToString().Trim() + "'";
            DataSet dsTMFCI = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["TMSFC"].ToString().Trim() + "'";
            DataSet dsTMSFC = T_ALL_DA.GetAllSQL(strSQL);
            // strJK lists extra column names, each with a leading comma. They are added to the
            // select, GROUP BY and ORDER BY of the fee query, so the voucher gets separate lines
            // per distinct value of each switched-on field; for example, ISCUSTNO and ISMBLNO both
            // True give ,CUSTNO,MBLNO.
            string strJK = "";
            if (ds.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
            {
                strJK += ",CUSTNO";
            }
            if (ds.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
            {
                strJK += ",MBLNO";
            }
            if (ds.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
            {
                strJK += ",VESSEL";
            }
            if (ds.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
            {
                strJK += ",VOYNO";
            }
            // Only these two handles produce a voucher; any other handle falls through and getSC
            // returns 0.
            if (strHandle.Trim() == "op_seae" || strHandle.Trim() == "op_zenmerio")
            {
                // One ORDNO ties the header to all of its lines.
                string strORDNO = getBSNO();
                CwVouchersDA inSC = new CwVouchersDA();
                IList<CwVouitemsEntity> items = new List<CwVouitemsEntity>();
                // Both branches group the order's VW_ch_fee_op rows by fee type, customer, rate,
                // currency and ISADVANCEDPAY, plus the strJK columns. je is the summed amount in
                // the fee currency and hj the converted total; this branch converts with each
                // fee's own EXCHANGERATE.
                if (cbISRATE.Checked)
                {
                    // FEETYPE 1 becomes the first label text and every other value the second. The
                    // loop below tests for exactly these two texts, and ORDER BY FEETYPE desc
                    // sorts by the label text, not by the number.
                    strSQL = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' ELSE '应付账款' END) as FEETYPE";
                    strSQL += ", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=VW_ch_fee_op.CUSTOMERNAME)";
                    strSQL += ", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=VW_ch_fee_op.CUSTOMERNAME)";
                    strSQL += ",CUSTOMERNAME,EXCHANGERATE,CURRENCY,ISADVANCEDPAY,SUM(AMOUNT) AS je,SUM(AMOUNT*EXCHANGERATE) AS hj " + strJK;
                    strSQL += " From VW_ch_fee_op WHERE 1=1 and bsno in (select BSNO from " + strHandle + " where bsno in(" + sGids.Trim() + ") " + strVESSEL + ")";
                    strSQL += " GROUP BY FEETYPE,CUSTOMERNAME,EXCHANGERATE,CURRENCY,ISADVANCEDPAY" + strJK;
                    strSQL += " ORDER BY FEETYPE desc,CURRENCY,CUSTOMERNAME" + strJK;
                }
                else
                {
                    // The manual rate is parsed with the invariant culture and written into SQL
                    // the same way, so the query always uses a dot as the decimal point. Text that
                    // does not parse returns -1 before anything is built.
                    decimal dRate;
                    if (!decimal.TryParse(tbRATE.Text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRate))
                    {
                        return -1;
                    }
                    strSQL = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' ELSE '应付账款' END) as FEETYPE";
                    strSQL += ", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=VW_ch_fee_op.CUSTOMERNAME)";
                    strSQL += ", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=VW_ch_fee_op.CUSTOMERNAME)";
                    // Here hj is amount times the manual rate for every row, RMB rows included.
                    // RMB lines book je, so only foreign lines use this conversion.
                    strSQL += ",CUSTOMERNAME,EXCHANGERATE,CURRENCY,ISADVANCEDPAY,SUM(AMOUNT) AS je,SUM(AMOUNT*" + dRate.ToString(System.Globalization.CultureInfo.InvariantCulture) + ") AS hj " + strJK;
                    strSQL += " From VW_ch_fee_op WHERE 1=1 and bsno in (select BSNO from " + strHandle + " where bsno in(" + sGids.Trim() + ") " + strVESSEL + ")";
                    strSQL += " GROUP BY FEETYPE,CUSTOMERNAME,EXCHANGERATE,CURRENCY,ISADVANCEDPAY" + strJK;
                    strSQL += " ORDER BY FEETYPE desc,CURRENCY,CUSTOMERNAME" + strJK;
                }

                // A null result skips all line building and the header, and getSC returns 0.
                DataSet dsA = T_ALL_DA.GetAllSQL(strSQL);
                if (dsA != null)
                {
                    // Each grouped row becomes one line whose ITEMNO is its 0-based row index.
                    // counter ends at the last index, so the balancing lines continue the
                    // numbering from there.
                    for (int i = 0; i < dsA.Tables[0].Rows.Count; i++)
                    {
                        counter = i;
                        CwVouitemsEntity item = new CwVouitemsEntity();
                        item.ORDNO = strORDNO.Trim();
                        item.ITEMNO = counter;
                        item.PACCID = "";
                        item.PROPERTY = 0;
                        item.GRADE = 0;
                        // Rows with the first label (FEETYPE 1) become debit lines.
                        if (dsA.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应收账款")
                        {
                            AmountDR1 = AmountDR1 + decimal.Parse(dsA.Tables[0].Rows[i]["hj"].ToString().Trim());
                            // RMB rows book je to the AR account with no foreign amount. Every
                            // other currency books to ARFC with hj as the amount and je as FCYDR,
                            // and FCYNO is set to USD whatever the row's currency.
                            if (dsA.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                            {
                                item.ACCID = ds.Tables[0].Rows[0]["AR"].ToString().Trim();
                                item.AMTDR = decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());
                                item.AMTCR = decimal.Parse("0");
                                item.ISFCY = false;
                                item.FCYNO = "RMB";
                                item.FCYDR = decimal.Parse("0");
                                item.FCYCR = decimal.Parse("0");
                                AmountRmbDR = AmountRmbDR + decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());
                                // Without an account entry the line gets an empty name, no flags
                                // and side D. Otherwise the flags come from the entry through
                                // bool.Parse, which throws unless the text is True or False, and
                                // DC becomes D only for the one value compared below, C for
                                // anything else.
                                if (dsAR == null)
                                {
                                    item.ACCNAME = "";
                                    item.ISDEPTACC = false;
                                    item.ISEMPLACC = false;
                                    item.ISCORPACC = false;
                                    item.ISITEMACC = false;
                                    item.DC = "D";
                                }
                                else
                                {
                                    item.ACCNAME = dsAR.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item.ISDEPTACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item.ISEMPLACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item.ISCORPACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item.ISITEMACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item.DC = "D";
                                    }
                                    else
                                    {
                                        item.DC = "C";
                                    }
                                }

                            }
                            else if (dsA.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() != "RMB")
                            {
                                item.ACCID = ds.Tables[0].Rows[0]["ARFC"].ToString().Trim();
                                // The line amount is the converted hj, while FCYDR keeps the
                                // unconverted je. AmountDR2 sums je, so the foreign debit total
                                // stays in the fee currency.
                                item.AMTDR = decimal.Parse(dsA.Tables[0].Rows[i]["hj"].ToString().Trim());
                                item.AMTCR = decimal.Parse("0");
                                item.ISFCY = true;
                                item.FCYNO = "USD";
                                item.FCYDR = decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());
                                item.FCYCR = decimal.Parse("0");
                                AmountDR2 = AmountDR2 + decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());

                                // Same fallback as the RMB branch, reading the ARFC entry instead.
                                if (dsARFC == null)
                                {
                                    item.ACCNAME = "";
                                    item.ISDEPTACC = false;
                                    item.ISEMPLACC = false;
                                    item.ISCORPACC = false;
                                    item.ISITEMACC = false;
                                    item.DC = "D";
                                }
                                else
                                {
                                    item.ACCNAME = dsARFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item.ISDEPTACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item.ISEMPLACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item.ISCORPACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item.ISITEMACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item.DC = "D";
                                    }
                                    else
                                    {
                                        item.DC = "C";
                                    }
                                }
                                // RateDR is overwritten by every foreign debit row, so after the
                                // loop it holds the last such row's rate, or the manual rate when
                                // cbISRATE is off. For example, rows at 7.1 and then 7.2 leave
                                // 7.2.
                                RateDR = cbISRATE.Checked ? decimal.Parse(dsA.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim()) : decimal.Parse(tbRATE.Text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        else if (dsA.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应付账款")
                        {
                            // Second-label rows mirror the branch above on the credit side. RMB
                            // rows credit AP with je and add it to AmountRmbCR. Other currencies
                            // credit APFC with hj, keep je as FCYCR and add it to AmountCR2. The
                            // default side without an account entry is C.
                            AmountCR1 = AmountCR1 + decimal.Parse(dsA.Tables[0].Rows[i]["hj"].ToString().Trim());
                            if (dsA.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                            {
                                item.ACCID = ds.Tables[0].Rows[0]["AP"].ToString().Trim();
                                item.AMTDR = decimal.Parse("0");
                                item.AMTCR = decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());
                                item.ISFCY = false;
                                item.FCYNO = "RMB";
                                item.FCYDR = decimal.Parse("0");
                                item.FCYCR = decimal.Parse("0");
                                AmountRmbCR = AmountRmbCR + decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());
                                // Account entry fallback for AP; the default side is C because
                                // these are credit lines.
                                if (dsAP == null)
                                {
                                    item.ACCNAME = "";
                                    item.ISDEPTACC = false;
                                    item.ISEMPLACC = false;
                                    item.ISCORPACC = false;
                                    item.ISITEMACC = false;
                                    item.DC = "C";
                                }
                                else
                                {
                                    item.ACCNAME = dsAP.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item.ISDEPTACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item.ISEMPLACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item.ISCORPACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item.ISITEMACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item.DC = "D";
                                    }
                                    else
                                    {
                                        item.DC = "C";
                                    }
                                }
                            }
                            else if (dsA.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() != "RMB")
                            {
                                item.ACCID = ds.Tables[0].Rows[0]["APFC"].ToString().Trim();
                                item.AMTDR = decimal.Parse("0");
                                item.AMTCR = decimal.Parse(dsA.Tables[0].Rows[i]["hj"].ToString().Trim());
                                item.ISFCY = true;
                                item.FCYNO = "USD";
                                item.FCYDR = decimal.Parse("0");
                                item.FCYCR = decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());
                                AmountCR2 = AmountCR2 + decimal.Parse(dsA.Tables[0].Rows[i]["je"].ToString().Trim());

                                // Account entry fallback for APFC, again defaulting to side C.
                                if (dsAPFC == null)
                                {
                                    item.ACCNAME = "";
                                    item.ISDEPTACC = false;
                                    item.ISEMPLACC = false;
                                    item.ISCORPACC = false;
                                    item.ISITEMACC = false;
                                    item.DC = "C";
                                }
                                else
                                {
                                    item.ACCNAME = dsAPFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item.ISDEPTACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item.ISEMPLACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item.ISCORPACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item.ISITEMACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item.DC = "D";
                                    }
                                    else
                                    {
                                        item.DC = "C";
                                    }
                                }
                                // RateCR likewise ends with the last foreign credit row's rate. It
                                // stays 0 when the order has no foreign credit rows, and the net
                                // layouts below then fall back to RateDR.
                                RateCR = cbISRATE.Checked ? decimal.Parse(dsA.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim()) : decimal.Parse(tbRATE.Text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        // CORPID takes the client's FARCODE on first-label rows and FAPCODE on
                        // second-label rows, both looked up by customer short name in the fee
                        // query.
                        item.CORPID = dsA.Tables[0].Rows[i][dsA.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应收账款" ? "FARCODE" : "FAPCODE"].ToString().Trim();
                        item.CUSTOMERNAME = dsA.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        // FCYEXRATE is always the grouped row's own EXCHANGERATE, whichever rate
                        // converted hj, and RMB lines get it as well.
                        item.FCYEXRATE = decimal.Parse(dsA.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                        item.QTYUNIT = "";
                        item.QTYDR = decimal.Parse("0");
                        item.QTYCR = decimal.Parse("0");
                        item.EXPLAN = strEXPLAN;
                        item.DEPTID = strDEPTID;
                        item.EMPLID = strEMPLID;
                        item.SALE = strSALE;
                        item.PITEMID = 0;
                        item.ITEMID = "0";
                        item.FIELD1 = "";
                        item.FIELD2 = "";
                        item.FIELD3 = "";
                        item.FIELD4 = "";
                        item.FIELD5 = "";
                        item.FIELD6 = "";
                        item.FIELD7 = "";
                        item.FIELD8 = "";
                        item.FIELD9 = "";
                        item.FIELD10 = "";
                        // ISSYS is the inverse of the ISVBM setting, here and on every balancing
                        // line.
                        if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            item.ISSYS = false;
                        }
                        else
                        {
                            item.ISSYS = true;
                        }
                        item.FSETTLCODE = "";
                        item.FSETTLENO = "";
                        item.MODIFIEDUSER = strUserID;
                        // BLNO is the order's MBLNO. When that is empty and ISMBLNO is on, the
                        // grouped row's own mblno column, which exists because strJK added it,
                        // fills in.
                        item.BLNO = strBLNO;
                        if (strBLNO.Trim() == "")
                        {
                            if (ds.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                item.BLNO = dsA.Tables[0].Rows[i]["mblno"].ToString().Trim();
                            }
                        }
                        items.Add(item);
                    }
                    // Example: RMB debits of 1000 and credits of 600 give wbhj0 = 400, and foreign
                    // debits of 100 and credits of 30 give wbhj1 = 70.
                    wbhj0 = AmountRmbDR - AmountRmbCR;
                    wbhj1 = AmountDR2 - AmountCR2;
                    // Header totals before any balancing line: the RMB sum plus the foreign sum
                    // times that side's last rate. With the figures above and both rates at 7,
                    // this gives 1000 + 100 × 7 = 1700 debit and 600 + 30 × 7 = 810 credit.
                    AmountDR = AmountRmbDR + AmountDR2 * RateDR;
                    AmountCR = AmountRmbCR + AmountCR2 * RateCR;
                    // ISTCOIIED and AMCODE choose one of four balancing layouts. With ISTCOIIED
                    // on, AMCODE 1 writes gross counterpart lines and AMCODE 2 writes net lines,
                    // each split into RMB and foreign. With it off, AMCODE 1 writes one gross RMB
                    // line per side and AMCODE 2 one net RMB line. Any other AMCODE adds no
                    // balancing line.
                    if (ds.Tables[0].Rows[0]["ISTCOIIED"].ToString().Trim() == "True")
                    {
                        // Gross split layout: receivables are credited to MBINCOME and payables
                        // debited to MBSPENDING, as one RMB and one foreign line each, and each
                        // line is added only when its amount is non-zero. With the example
                        // figures, MBINCOME credits 1000 and 700 and MBSPENDING debits 600 and
                        // 210, so both totals end at 2510.
                        if (ds.Tables[0].Rows[0]["AMCODE"].ToString().Trim() == "1")
                        {
                            // Each counterpart is booked at the amount it offsets, and the same
                            // amount goes into the opposite header total so the totals stay equal
                            // to the sum of the lines.
                            strAmount1 = AmountRmbDR.ToString().Trim();
                            if (decimal.Parse(strAmount1) != 0)
                            {
                                counter = counter + 1;
                                CwVouitemsEntity item1 = new CwVouitemsEntity();
                                item1.ORDNO = strORDNO.Trim();
                                item1.ITEMNO = counter;
                                item1.PACCID = "";
                                item1.PROPERTY = 0;
                                item1.GRADE = 0;
                                item1.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                item1.AMTDR = decimal.Parse("0");
                                item1.AMTCR = decimal.Parse(strAmount1);
                                AmountCR = AmountCR + decimal.Parse(strAmount1);
                                item1.ISFCY = false;
                                item1.FCYNO = "RMB";
                                item1.FCYDR = decimal.Parse("0");
                                item1.FCYCR = decimal.Parse("0");
                                // Same account fallback as the fee lines, with default side C for
                                // this income line.
                                if (dsMBINCOME == null)
                                {
                                    item1.ACCNAME = "";
                                    item1.ISDEPTACC = false;
                                    item1.ISEMPLACC = false;
                                    item1.ISCORPACC = false;
                                    item1.ISITEMACC = false;
                                    item1.DC = "C";
                                }
                                else
                                {
                                    item1.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item1.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item1.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item1.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item1.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item1.DC = "D";
                                    }
                                    else
                                    {
                                        item1.DC = "C";
                                    }
                                }
                                item1.CORPID = "";
                                item1.CUSTOMERNAME = "";
                                // RMB counterpart lines carry a rate of 1.
                                item1.FCYEXRATE = decimal.Parse("1");
                                item1.QTYUNIT = "";
                                item1.QTYDR = decimal.Parse("0");
                                item1.QTYCR = decimal.Parse("0");
                                item1.EXPLAN = strEXPLAN;
                                item1.DEPTID = strDEPTID;
                                item1.EMPLID = strEMPLID;
                                item1.SALE = strSALE;
                                item1.PITEMID = 0;
                                item1.ITEMID = "0";
                                item1.FIELD1 = "";
                                item1.FIELD2 = "";
                                item1.FIELD3 = "";
                                item1.FIELD4 = "";
                                item1.FIELD5 = "";
                                item1.FIELD6 = "";
                                item1.FIELD7 = "";
                                item1.FIELD8 = "";
                                item1.FIELD9 = "";
                                item1.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item1.ISSYS = false;
                                }
                                else
                                {
                                    item1.ISSYS = true;
                                }
                                item1.FSETTLCODE = "";
                                item1.FSETTLENO = "";
                                item1.MODIFIEDUSER = strUserID;
                                item1.BLNO = strBLNO;
                                items.Add(item1);

                            }
                            // The foreign income counterpart takes AmountDR2 × RateDR as its
                            // amount, AmountDR2 as FCYCR and RateDR as its rate.
                            strAmount1 = (AmountDR2 * RateDR).ToString().Trim();
                            if (decimal.Parse(strAmount1) != 0)
                            {
                                counter = counter + 1;
                                CwVouitemsEntity item1 = new CwVouitemsEntity();
                                item1.ORDNO = strORDNO.Trim();
                                item1.ITEMNO = counter;
                                item1.PACCID = "";
                                item1.PROPERTY = 0;
                                item1.GRADE = 0;
                                item1.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                item1.AMTDR = decimal.Parse("0");
                                item1.AMTCR = AmountDR2 * RateDR;
                                AmountCR = AmountCR + (AmountDR2 * RateDR);
                                item1.ISFCY = true;
                                item1.FCYNO = "USD";
                                item1.FCYDR = decimal.Parse("0");
                                item1.FCYCR = AmountDR2;
                                item1.FCYEXRATE = RateDR;
                                if (dsMBINCOME == null)
                                {
                                    item1.ACCNAME = "";
                                    item1.ISDEPTACC = false;
                                    item1.ISEMPLACC = false;
                                    item1.ISCORPACC = false;
                                    item1.ISITEMACC = false;
                                    item1.DC = "C";
                                }
                                else
                                {
                                    item1.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item1.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item1.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item1.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item1.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item1.DC = "D";
                                    }
                                    else
                                    {
                                        item1.DC = "C";
                                    }
                                }
                                item1.CORPID = "";
                                item1.CUSTOMERNAME = "";
                                item1.QTYUNIT = "";
                                item1.QTYDR = decimal.Parse("0");
                                item1.QTYCR = decimal.Parse("0");
                                item1.EXPLAN = strEXPLAN;
                                item1.DEPTID = strDEPTID;
                                item1.EMPLID = strEMPLID;
                                item1.SALE = strSALE;
                                item1.PITEMID = 0;
                                item1.ITEMID = "0";
                                item1.FIELD1 = "";
                                item1.FIELD2 = "";
                                item1.FIELD3 = "";
                                item1.FIELD4 = "";
                                item1.FIELD5 = "";
                                item1.FIELD6 = "";
                                item1.FIELD7 = "";
                                item1.FIELD8 = "";
                                item1.FIELD9 = "";
                                item1.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item1.ISSYS = false;
                                }
                                else
                                {
                                    item1.ISSYS = true;
                                }
                                item1.FSETTLCODE = "";
                                item1.FSETTLENO = "";
                                item1.MODIFIEDUSER = strUserID;
                                item1.BLNO = strBLNO;
                                items.Add(item1);

                            }
                            // The payable counterparts debit MBSPENDING and add to AmountDR,
                            // mirroring the income lines on the other side.
                            strAmount2 = AmountRmbCR.ToString().Trim();
                            if (decimal.Parse(strAmount2) != 0)
                            {
                                counter = counter + 1;
                                CwVouitemsEntity item2 = new CwVouitemsEntity();
                                item2.ORDNO = strORDNO.Trim();
                                item2.ITEMNO = counter;
                                item2.PACCID = "";
                                item2.PROPERTY = 0;
                                item2.GRADE = 0;
                                item2.ACCID = ds.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim();
                                item2.AMTDR = AmountRmbCR;
                                AmountDR = AmountDR + AmountRmbCR;
                                item2.AMTCR = decimal.Parse("0");
                                item2.ISFCY = false;
                                item2.FCYNO = "RMB";
                                item2.FCYDR = decimal.Parse("0");
                                item2.FCYCR = decimal.Parse("0");
                                // Default side D for this spending line when the account entry is
                                // absent.
                                if (dsMBSPENDING == null)
                                {
                                    item2.ACCNAME = "";
                                    item2.ISDEPTACC = false;
                                    item2.ISEMPLACC = false;
                                    item2.ISCORPACC = false;
                                    item2.ISITEMACC = false;
                                    item2.DC = "D";
                                }
                                else
                                {
                                    item2.ACCNAME = dsMBSPENDING.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item2.ISDEPTACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item2.ISEMPLACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item2.ISCORPACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item2.ISITEMACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBSPENDING.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item2.DC = "D";
                                    }
                                    else
                                    {
                                        item2.DC = "C";
                                    }
                                }
                                item2.CORPID = "";
                                item2.CUSTOMERNAME = "";
                                item2.FCYEXRATE = decimal.Parse("1");
                                item2.QTYUNIT = "";
                                item2.QTYDR = decimal.Parse("0");
                                item2.QTYCR = decimal.Parse("0");
                                item2.EXPLAN = strEXPLAN;
                                item2.DEPTID = strDEPTID;
                                item2.EMPLID = strEMPLID;
                                item2.SALE = strSALE;
                                item2.PITEMID = 0;
                                item2.ITEMID = "0";
                                item2.FIELD1 = "";
                                item2.FIELD2 = "";
                                item2.FIELD3 = "";
                                item2.FIELD4 = "";
                                item2.FIELD5 = "";
                                item2.FIELD6 = "";
                                item2.FIELD7 = "";
                                item2.FIELD8 = "";
                                item2.FIELD9 = "";
                                item2.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item2.ISSYS = false;
                                }
                                else
                                {
                                    item2.ISSYS = true;
                                }
                                item2.FSETTLCODE = "";
                                item2.FSETTLENO = "";
                                item2.MODIFIEDUSER = strUserID;
                                item2.BLNO = strBLNO;
                                items.Add(item2);

                            }
                            // The foreign spending counterpart takes AmountCR2 × RateCR as its
                            // amount, AmountCR2 as FCYDR and RateCR as its rate. It is skipped
                            // when that product is zero, including when no foreign credit row
                            // exists.
                            strAmount2 = (AmountCR2 * RateCR).ToString().Trim();
                            if (decimal.Parse(strAmount2) != 0)
                            {
                                counter = counter + 1;
                                CwVouitemsEntity item2 = new CwVouitemsEntity();
                                item2.ORDNO = strORDNO.Trim();
                                item2.ITEMNO = counter;
                                item2.PACCID = "";
                                item2.PROPERTY = 0;
                                item2.GRADE = 0;
                                item2.ACCID = ds.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim();
                                item2.AMTDR = AmountCR2 * RateCR;
                                AmountDR = AmountDR + (AmountCR2 * RateCR);
                                item2.AMTCR = decimal.Parse("0");
                                item2.ISFCY = true;
                                item2.FCYNO = "USD";
                                item2.FCYDR = AmountCR2;
                                item2.FCYCR = decimal.Parse("0");
                                item2.FCYEXRATE = RateCR;
                                if (dsMBSPENDING == null)
                                {
                                    item2.ACCNAME = "";
                                    item2.ISDEPTACC = false;
                                    item2.ISEMPLACC = false;
                                    item2.ISCORPACC = false;
                                    item2.ISITEMACC = false;
                                    item2.DC = "D";
                                }
                                else
                                {
                                    item2.ACCNAME = dsMBSPENDING.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item2.ISDEPTACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item2.ISEMPLACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item2.ISCORPACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item2.ISITEMACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBSPENDING.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item2.DC = "D";
                                    }
                                    else
                                    {
                                        item2.DC = "C";
                                    }
                                }
                                item2.CORPID = "";
                                item2.CUSTOMERNAME = "";
                                item2.QTYUNIT = "";
                                item2.QTYDR = decimal.Parse("0");
                                item2.QTYCR = decimal.Parse("0");
                                item2.EXPLAN = strEXPLAN;
                                item2.DEPTID = strDEPTID;
                                item2.EMPLID = strEMPLID;
                                item2.SALE = strSALE;
                                item2.PITEMID = 0;
                                item2.ITEMID = "0";
                                item2.FIELD1 = "";
                                item2.FIELD2 = "";
                                item2.FIELD3 = "";
                                item2.FIELD4 = "";
                                item2.FIELD5 = "";
                                item2.FIELD6 = "";
                                item2.FIELD7 = "";
                                item2.FIELD8 = "";
                                item2.FIELD9 = "";
                                item2.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item2.ISSYS = false;
                                }
                                else
                                {
                                    item2.ISSYS = true;
                                }
                                item2.FSETTLCODE = "";
                                item2.FSETTLENO = "";
                                item2.MODIFIEDUSER = strUserID;
                                item2.BLNO = strBLNO;
                                items.Add(item2);

                            }
                        }
                        else if (ds.Tables[0].Rows[0]["AMCODE"].ToString().Trim() == "2")
                        {
                            // Net split layout: one MBINCOME credit of wbhj0 in RMB and one TMFCI
                            // credit of wbhj1 in foreign currency. A negative net becomes a
                            // negative credit, not a debit line. In the example, 400 raises
                            // AmountCR from 810 to 1210.
                            if (decimal.Parse(wbhj0.ToString().Trim()) != 0)
                            {
                                CwVouitemsEntity item1 = new CwVouitemsEntity();
                                item1.ORDNO = strORDNO.Trim();
                                // Here counter is raised before ITEMNO is set, which yields the
                                // same numbering as the gross lines.
                                counter = counter + 1;
                                item1.ITEMNO = counter;
                                item1.PACCID = "";
                                item1.PROPERTY = 0;
                                item1.GRADE = 0;
                                item1.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                item1.AMTDR = decimal.Parse("0");
                                item1.AMTCR = decimal.Parse(wbhj0.ToString().Trim());
                                AmountCR = AmountCR + decimal.Parse(wbhj0.ToString().Trim());
                                item1.ISFCY = false;
                                item1.FCYNO = "RMB";
                                item1.FCYDR = decimal.Parse("0");
                                item1.FCYCR = decimal.Parse("0");
                                if (dsMBINCOME == null)
                                {
                                    item1.ACCNAME = "";
                                    item1.ISDEPTACC = false;
                                    item1.ISEMPLACC = false;
                                    item1.ISCORPACC = false;
                                    item1.ISITEMACC = false;
                                    item1.DC = "C";
                                }
                                else
                                {
                                    item1.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item1.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item1.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item1.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item1.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item1.DC = "D";
                                    }
                                    else
                                    {
                                        item1.DC = "C";
                                    }
                                }
                                item1.CORPID = "";
                                item1.CUSTOMERNAME = "";
                                item1.FCYEXRATE = decimal.Parse("1");
                                item1.QTYUNIT = "";
                                item1.QTYDR = decimal.Parse("0");
                                item1.QTYCR = decimal.Parse("0");
                                item1.EXPLAN = strEXPLAN;
                                item1.DEPTID = strDEPTID;
                                item1.EMPLID = strEMPLID;
                                item1.SALE = strSALE;
                                item1.PITEMID = 0;
                                item1.ITEMID = "0";
                                item1.FIELD1 = "";
                                item1.FIELD2 = "";
                                item1.FIELD3 = "";
                                item1.FIELD4 = "";
                                item1.FIELD5 = "";
                                item1.FIELD6 = "";
                                item1.FIELD7 = "";
                                item1.FIELD8 = "";
                                item1.FIELD9 = "";
                                item1.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item1.ISSYS = false;
                                }
                                else
                                {
                                    item1.ISSYS = true;
                                }
                                item1.FSETTLCODE = "";
                                item1.FSETTLENO = "";
                                item1.MODIFIEDUSER = strUserID;
                                item1.BLNO = strBLNO;
                                items.Add(item1);

                            }
                            if (decimal.Parse(wbhj1.ToString().Trim()) != 0)
                            {
                                CwVouitemsEntity item2 = new CwVouitemsEntity();
                                item2.ORDNO = strORDNO.Trim();
                                counter = counter + 1;
                                item2.ITEMNO = counter;
                                item2.PACCID = "";
                                item2.PROPERTY = 0;
                                item2.GRADE = 0;
                                item2.ACCID = ds.Tables[0].Rows[0]["TMFCI"].ToString().Trim();
                                item2.AMTDR = decimal.Parse("0");
                                // The foreign net is converted with RateCR, or with RateDR when
                                // RateCR is 0. In the example, 70 × 7 = 490, which brings AmountCR
                                // to 1700 to match AmountDR, with FCYCR 70 and FCYEXRATE 7.
                                item2.AMTCR = decimal.Parse(wbhj1.ToString().Trim()) * (RateCR == 0 ? RateDR : RateCR);
                                AmountCR = AmountCR + decimal.Parse(wbhj1.ToString().Trim()) * (RateCR == 0 ? RateDR : RateCR);
                                item2.ISFCY = true;
                                item2.FCYNO = "USD";
                                item2.FCYDR = decimal.Parse("0");
                                item2.FCYCR = decimal.Parse(wbhj1.ToString().Trim());
                                // Fallback for the TMFCI entry, defaulting to side C.
                                if (dsTMFCI == null)
                                {
                                    item2.ACCNAME = "";
                                    item2.ISDEPTACC = false;
                                    item2.ISEMPLACC = false;
                                    item2.ISCORPACC = false;
                                    item2.ISITEMACC = false;
                                    item2.DC = "C";
                                }
                                else
                                {
                                    item2.ACCNAME = dsTMFCI.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item2.ISDEPTACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item2.ISEMPLACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item2.ISCORPACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item2.ISITEMACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsTMFCI.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item2.DC = "D";
                                    }
                                    else
                                    {
                                        item2.DC = "C";
                                    }
                                }
                                item2.CORPID = "";
                                item2.CUSTOMERNAME = "";
                                item2.FCYEXRATE = RateCR == 0 ? RateDR : RateCR;
                                item2.QTYUNIT = "";
                                item2.QTYDR = decimal.Parse("0");
                                item2.QTYCR = decimal.Parse("0");
                                item2.EXPLAN = strEXPLAN;
                                item2.DEPTID = strDEPTID;
                                item2.EMPLID = strEMPLID;
                                item2.SALE = strSALE;
                                item2.PITEMID = 0;
                                item2.ITEMID = "0";
                                item2.FIELD1 = "";
                                item2.FIELD2 = "";
                                item2.FIELD3 = "";
                                item2.FIELD4 = "";
                                item2.FIELD5 = "";
                                item2.FIELD6 = "";
                                item2.FIELD7 = "";
                                item2.FIELD8 = "";
                                item2.FIELD9 = "";
                                item2.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item2.ISSYS = false;
                                }
                                else
                                {
                                    item2.ISSYS = true;
                                }
                                item2.FSETTLCODE = "";
                                item2.FSETTLENO = "";
                                item2.MODIFIEDUSER = strUserID;
                                item2.BLNO = strBLNO;
                                items.Add(item2);

                            }
                        }
                    }
                    else
                    {
                        // Without ISTCOIIED, AMCODE 1 folds each side into one RMB line. MBINCOME
                        // is credited with RMB plus converted foreign receivables, and MBSPENDING
                        // is debited with RMB plus converted foreign payables. With the example
                        // figures these are 1700 and 810, and both totals end at 2510.
                        if (ds.Tables[0].Rows[0]["AMCODE"].ToString().Trim() == "1")
                        {
                            strAmount1 = (AmountRmbDR + AmountDR2 * RateDR).ToString().Trim();
                            if (decimal.Parse(strAmount1) != 0)
                            {
                                counter = counter + 1;
                                CwVouitemsEntity item1 = new CwVouitemsEntity();
                                item1.ORDNO = strORDNO.Trim();
                                item1.ITEMNO = counter;
                                item1.PACCID = "";
                                item1.PROPERTY = 0;
                                item1.GRADE = 0;
                                item1.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                item1.AMTDR = decimal.Parse("0");
                                item1.AMTCR = decimal.Parse(strAmount1);
                                AmountCR = AmountCR + decimal.Parse(strAmount1);
                                item1.ISFCY = false;
                                item1.FCYNO = "RMB";
                                item1.FCYDR = decimal.Parse("0");
                                item1.FCYCR = decimal.Parse("0");
                                if (dsMBINCOME == null)
                                {
                                    item1.ACCNAME = "";
                                    item1.ISDEPTACC = false;
                                    item1.ISEMPLACC = false;
                                    item1.ISCORPACC = false;
                                    item1.ISITEMACC = false;
                                    item1.DC = "C";
                                }
                                else
                                {
                                    item1.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item1.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item1.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item1.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item1.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item1.DC = "D";
                                    }
                                    else
                                    {
                                        item1.DC = "C";
                                    }
                                }
                                item1.CORPID = "";
                                item1.CUSTOMERNAME = "";
                                item1.FCYEXRATE = decimal.Parse("1");
                                item1.QTYUNIT = "";
                                item1.QTYDR = decimal.Parse("0");
                                item1.QTYCR = decimal.Parse("0");
                                item1.EXPLAN = strEXPLAN;
                                item1.DEPTID = strDEPTID;
                                item1.EMPLID = strEMPLID;
                                item1.SALE = strSALE;
                                item1.PITEMID = 0;
                                item1.ITEMID = "0";
                                item1.FIELD1 = "";
                                item1.FIELD2 = "";
                                item1.FIELD3 = "";
                                item1.FIELD4 = "";
                                item1.FIELD5 = "";
                                item1.FIELD6 = "";
                                item1.FIELD7 = "";
                                item1.FIELD8 = "";
                                item1.FIELD9 = "";
                                item1.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item1.ISSYS = false;
                                }
                                else
                                {
                                    item1.ISSYS = true;
                                }
                                item1.FSETTLCODE = "";
                                item1.FSETTLENO = "";
                                item1.MODIFIEDUSER = strUserID;
                                item1.BLNO = strBLNO;
                                items.Add(item1);

                            }
                            // The payable side is combined the same way and stored as an RMB line
                            // with rate 1, even though it includes converted foreign amounts.
                            strAmount2 = (AmountRmbCR + AmountCR2 * RateCR).ToString().Trim();
                            if (decimal.Parse(strAmount2) != 0)
                            {
                                counter = counter + 1;
                                CwVouitemsEntity item2 = new CwVouitemsEntity();
                                item2.ORDNO = strORDNO.Trim();
                                item2.ITEMNO = counter;
                                item2.PACCID = "";
                                item2.PROPERTY = 0;
                                item2.GRADE = 0;
                                item2.ACCID = ds.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim();
                                item2.AMTDR = AmountRmbCR + (AmountCR2 * RateCR);
                                AmountDR = AmountDR + AmountRmbCR + (AmountCR2 * RateCR);
                                item2.AMTCR = decimal.Parse("0");
                                item2.ISFCY = false;
                                item2.FCYNO = "RMB";
                                item2.FCYDR = decimal.Parse("0");
                                item2.FCYCR = decimal.Parse("0");
                                if (dsMBSPENDING == null)
                                {
                                    item2.ACCNAME = "";
                                    item2.ISDEPTACC = false;
                                    item2.ISEMPLACC = false;
                                    item2.ISCORPACC = false;
                                    item2.ISITEMACC = false;
                                    item2.DC = "D";
                                }
                                else
                                {
                                    item2.ACCNAME = dsMBSPENDING.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item2.ISDEPTACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item2.ISEMPLACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item2.ISCORPACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item2.ISITEMACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBSPENDING.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item2.DC = "D";
                                    }
                                    else
                                    {
                                        item2.DC = "C";
                                    }
                                }
                                item2.CORPID = "";
                                item2.CUSTOMERNAME = "";
                                item2.FCYEXRATE = decimal.Parse("1");
                                item2.QTYUNIT = "";
                                item2.QTYDR = decimal.Parse("0");
                                item2.QTYCR = decimal.Parse("0");
                                item2.EXPLAN = strEXPLAN;
                                item2.DEPTID = strDEPTID;
                                item2.EMPLID = strEMPLID;
                                item2.SALE = strSALE;
                                item2.PITEMID = 0;
                                item2.ITEMID = "0";
                                item2.FIELD1 = "";
                                item2.FIELD2 = "";
                                item2.FIELD3 = "";
                                item2.FIELD4 = "";
                                item2.FIELD5 = "";
                                item2.FIELD6 = "";
                                item2.FIELD7 = "";
                                item2.FIELD8 = "";
                                item2.FIELD9 = "";
                                item2.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item2.ISSYS = false;
                                }
                                else
                                {
                                    item2.ISSYS = true;
                                }
                                item2.FSETTLCODE = "";
                                item2.FSETTLENO = "";
                                item2.MODIFIEDUSER = strUserID;
                                item2.BLNO = strBLNO;
                                items.Add(item2);

                            }
                        }
                        else if (ds.Tables[0].Rows[0]["AMCODE"].ToString().Trim() == "2")
                        {
                            // dclhj merges both nets into RMB. In the example, 400 + 70 × 7 = 890
                            // is credited to MBINCOME as a single line, taking AmountCR from 810
                            // to 1700.
                            decimal dclhj = decimal.Parse(wbhj0.ToString().Trim()) + decimal.Parse(wbhj1.ToString().Trim()) * (RateCR == 0 ? RateDR : RateCR);
                            // The line is added when either net is non-zero. Nets that cancel
                            // after conversion therefore still produce a line of zero.
                            if (decimal.Parse(wbhj0.ToString().Trim()) != 0 || decimal.Parse(wbhj1.ToString().Trim()) != 0)
                            {
                                CwVouitemsEntity item1 = new CwVouitemsEntity();
                                item1.ORDNO = strORDNO.Trim();
                                counter = counter + 1;
                                item1.ITEMNO = counter;
                                item1.PACCID = "";
                                item1.PROPERTY = 0;
                                item1.GRADE = 0;
                                item1.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                item1.AMTDR = decimal.Parse("0");
                                item1.AMTCR = decimal.Parse(dclhj.ToString().Trim());
                                AmountCR = AmountCR + decimal.Parse(dclhj.ToString().Trim());
                                item1.ISFCY = false;
                                item1.FCYNO = "RMB";
                                item1.FCYDR = decimal.Parse("0");
                                item1.FCYCR = decimal.Parse("0");
                                if (dsMBINCOME == null)
                                {
                                    item1.ACCNAME = "";
                                    item1.ISDEPTACC = false;
                                    item1.ISEMPLACC = false;
                                    item1.ISCORPACC = false;
                                    item1.ISITEMACC = false;
                                    item1.DC = "C";
                                }
                                else
                                {
                                    item1.ACCNAME = dsMBINCOME.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    item1.ISDEPTACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    item1.ISEMPLACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    item1.ISCORPACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    item1.ISITEMACC = bool.Parse(dsMBINCOME.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsMBINCOME.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        item1.DC = "D";
                                    }
                                    else
                                    {
                                        item1.DC = "C";
                                    }
                                }
                                item1.CORPID = "";
                                item1.CUSTOMERNAME = "";
                                item1.FCYEXRATE = decimal.Parse("1");
                                item1.QTYUNIT = "";
                                item1.QTYDR = decimal.Parse("0");
                                item1.QTYCR = decimal.Parse("0");
                                item1.EXPLAN = strEXPLAN;
                                item1.DEPTID = strDEPTID;
                                item1.EMPLID = strEMPLID;
                                item1.SALE = strSALE;
                                item1.PITEMID = 0;
                                item1.ITEMID = "0";
                                item1.FIELD1 = "";
                                item1.FIELD2 = "";
                                item1.FIELD3 = "";
                                item1.FIELD4 = "";
                                item1.FIELD5 = "";
                                item1.FIELD6 = "";
                                item1.FIELD7 = "";
                                item1.FIELD8 = "";
                                item1.FIELD9 = "";
                                item1.FIELD10 = "";
                                if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                                {
                                    item1.ISSYS = false;
                                }
                                else
                                {
                                    item1.ISSYS = true;
                                }
                                item1.FSETTLCODE = "";
                                item1.FSETTLENO = "";
                                item1.MODIFIEDUSER = strUserID;
                                item1.BLNO = strBLNO;
                                items.Add(item1);

                            }
                        }
                    }
                    // The date text is normalised to dashes and parsed with DateTime.Parse under
                    // the current culture; text that does not parse throws out of getSC before
                    // anything is handed over.
                    string strRQ = tbVOUDATE.Text.Trim().Replace("/", "-");
                    CwVouchersEntity acc = new CwVouchersEntity();
                    acc.ORDNO = strORDNO.Trim();
                    acc.VOUDATE = DateTime.Parse(strRQ.Trim());
                    // ACCYEAR is the first four characters and ACCMONTH is the text between the
                    // first and last dash, unpadded. For text shaped yyyy-m-dd, i1 is 5 and i2 is
                    // 6, so the month is one character.
                    acc.ACCYEAR = strRQ.Trim().Substring(0, 4);
                    int i1 = strRQ.Trim().IndexOf("-") + 1;
                    int i2 = strRQ.Trim().LastIndexOf("-");
                    acc.ACCMONTH = strRQ.Trim().Substring(i1, i2 - i1);
                    // getVOUNO gives the next four-digit number for that year and unpadded month
                    // text, and VOUNO stores it alone.
                    string strVouno = getVOUNO(strRQ.Trim().Substring(0, 4), strRQ.Trim().Substring(i1, i2 - i1));
                    acc.VOUNO = strVouno;
                    // VOUALLNO joins the year, the month padded to two digits, and VOUNO. For
                    // month 3 and number 0042 it reads the year followed by 030042.
                    if (i2 - i1 == 1)
                    {
                        strVouno = strRQ.Trim().Substring(0, 4) + "0" + strRQ.Trim().Substring(i1, i2 - i1) + strVouno;
                    }
                    else
                    {
                        strVouno = strRQ.Trim().Substring(0, 4) + strRQ.Trim().Substring(i1, i2 - i1) + strVouno;
                    }
                    acc.VOUALLNO = strVouno;
                    // The voucher kind and attachment count come from the TVW and AFFIXNO
                    // settings; int.Parse throws if AFFIXNO is not an integer.
                    acc.VKNO = ds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                    acc.ATTACHS = int.Parse(ds.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim());
                    // Header totals already include every balancing line added above.
                    acc.AMTDR = AmountDR;
                    acc.AMTCR = AmountCR;
                    acc.FCY = "";
                    acc.QTY = "";
                    acc.VOUPROP = "";
                    // PREPARED is the posted preparer value, which the user may have changed from
                    // the session show name.
                    acc.PREPARED = hd_comboPREPARED.Value.Trim();
                    acc.CHECKED = "";
                    acc.ENTERED = "";
                    acc.ERRMSG = "";
                    acc.ISDELETE = false;
                    acc.DELETEUSER = "";
                    // strPALC repeats the bsno filter used by the fee query, plus any strVESSEL
                    // condition. It is passed to setInsertAll together with the handle, full
                    // voucher number and user.
                    strPALC = " and bsno in(" + sGids + ") " + strVESSEL;
                    // The call's return value replaces the line counter and becomes getSC's
                    // result, and btnEnter_Click treats a negative value as a failed id.
                    counter = inSC.setInsertAll(acc, items, strHandle, strVouno, strPALC, strUserID, 1);
                }
            }
            return counter;
        }


        /// <summary>
        /// Returns the next voucher number for a year and month, at least four digits long: the
        /// largest existing VOUNO, compared as a number, plus one. For example, 0041 gives 0042, no
        /// voucher yet gives 0001, and 9999 gives 10000.
        /// </summary>
        protected string getVOUNO(string strY, string strM)
        {
            string iReturn = "";
            string strRQ;
            // VOUNO is cast to decimal for ordering, so 0100 sorts above 0099 whatever the stored
            // text looks like.
            strRQ = "select top 1 VOUNO from cw_vouchers where ACCYEAR='" + strY.Replace("'", "''") + "' and ACCMONTH='" + strM.Replace("'", "''") + "' order by convert(decimal(10),VOUNO) desc";
            strRQ = T_ALL_DA.GetStrSQL("VOUNO", strRQ);
            // An empty result means no voucher exists for the period yet, so numbering starts at
            // 0001.
            if (strRQ.Trim() == "")
            {
                strRQ = "0001";
            }
            else
            {
                // int.Parse throws if the stored VOUNO is not an integer string.
                iReturn = (int.Parse(strRQ) + 1).ToString().Trim();
                strRQ = iReturn;
                // The bound uses the unpadded length, which does not change inside the loop, so
                // exactly 4 minus that many zeros are added. For example, 42 gets two zeros, and a
                // five-digit number gets none.
                for (int i = 0; i < 4 - iReturn.Length; i++)
                {
                    strRQ = "0" + strRQ;
                }
            }
            return strRQ;
        }
    }
}

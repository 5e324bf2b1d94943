/*
 * Generates accounting vouchers from records picked in another window. The query string names a
 * source table and a comma-separated gid list, and each gid becomes one voucher. Page_Load checks
 * the session, reads those query values into fields and, on first load only, fills the voucher
 * date and exchange rate. btnEnter_Click reads the ledger settings row from cw_design, builds an
 * explanation text per record and calls getSC. getSC looks up the eight configured accounts,
 * groups the record's fee lines, builds debit and credit line entities, numbers the voucher
 * through getVOUNO and passes everything to CwVouchersDA.setInsertAll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.CW
{
    public partial class CwVouchersAddingInvoice : System.Web.UI.Page
    {
        #region 參數
        /// <summary>
        /// Source table name taken from the handle query value. It is lower-cased and cleared to
        /// empty unless it matches ^[a-z0-9_]+$, because it is concatenated into SQL as a table
        /// name and column prefix. getSC only builds vouchers when it equals ch_fee_invoice.
        /// </summary>
        public string strHandle = "";
        /// <summary>
        /// Raw comma-separated gid list from the query string, trimmed and lower-cased.
        /// btnEnter_Click quotes and splits it, producing one voucher per entry.
        /// </summary>
        public string strGIDS = "";
        /// <summary>
        /// Session values copied on every request. strUserID is stamped as MODIFIEDUSER on every
        /// voucher line, strCompanyID filters the rate and finance-code lookups, and strShowName
        /// seeds the preparer field.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// One data-access helper serves every query in the request. GetStrSQL is called with a
        /// column name and a query and its string result is used directly. GetAllSQL returns a
        /// DataSet, and this page treats a null DataSet as no result.
        /// </summary>
        private EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
        #endregion
        #region PAGELOAD
        /// <summary>
        /// Runs on every request, postbacks included, so strHandle and strGIDS are re-read from the
        /// query string before btnEnter_Click fires. Only the first load fills the date and rate
        /// boxes, so values the user edited survive a postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判斷是否登陸
            if (Session["USERID"] != null)
            {
                this.strUserID = this.Session["USERID"].ToString().Trim();
                this.hdUserID.Value = this.strUserID.Trim();
            }
            else
            {
                // Without a USERID in session the request is handed to the error page and none of
                // the setup below runs.
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // SHOWNAME, COMPANYID and DEPTNAME are optional at this point. However, the first-load
            // branch calls Trim on strShowName, so a session without SHOWNAME fails there.
            if (this.Session["SHOWNAME"] != null)
            {
                this.strShowName = this.Session["SHOWNAME"].ToString();
            }
            if (this.Session["COMPANYID"] != null)
            {
                this.strCompanyID = this.Session["COMPANYID"].ToString();
            }
            if (this.Session["DEPTNAME"] != null)
            {
                this.strDeptName = this.Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();//table名
                // Anything other than lowercase letters, digits and underscore empties the handle.
                // btnEnter_Click then skips voucher generation entirely, without showing any
                // alert.
                if (!System.Text.RegularExpressions.Regex.IsMatch(strHandle, "^[a-z0-9_]+$"))
                {
                    strHandle = "";
                }
            }
            if (Request.QueryString["gids"] != null)
            {
                // Only trimmed and lower-cased here; quote doubling and splitting into single gids
                // happen in btnEnter_Click.
                strGIDS = Request.QueryString["gids"].ToString().Trim().ToLower();//gid
            }
            if (!IsPostBack)
            {
                // The hidden field holds the default preparer name. getSC later reads it back from
                // the posted form and stores it as the voucher's PREPARED value.
                this.hd_comboPREPARED.Value = this.strShowName.Trim();
                // Today's date comes from the database server. Convert style 20 cut to char(10)
                // gives the dash-separated yyyy-mm-dd form that getSC splits into year and month.
                this.tbVOUDATE.Text = T_ALL_DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
                // Pre-fills the manual rate with the company's first non-deleted common entry from
                // currency_exchange. This value only matters when cbISRATE is left unchecked.
                this.tbRATE.Text = T_ALL_DA.GetStrSQL("VALUE", "select top 1 VALUE from currency_exchange where COMPANYID='" + this.strCompanyID + "' and ISDELETE=0 and [type]='common'");
            }
            // Registered on every request so the client-side initcomboPREPARED function runs after
            // the first load and after each postback.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initcomboPREPARED();</script>");
        }
        #endregion
        #region 辅助方法
        /// <summary>
        /// 唯一編號設置
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            //獲取Guid
            string strReturn = System.Guid.NewGuid().ToString();
            // A Guid's text has four dashes; removing them leaves 32 hex digits. Adding the VOU
            // prefix makes a 35-character ORDNO, shared by the voucher header and all of its
            // lines.
            strReturn = strReturn.Replace("-", "");
            strReturn = "VOU" + strReturn;
            return strReturn;
        }

        #endregion
        #region 按鈕
        /// <summary>
        /// Validates the rate input, loads the ledger settings, generates one voucher per selected
        /// gid, then reports the combined outcome. When strGIDS or strHandle is empty, nothing
        /// happens after the rate check.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            string strSQL = "";
            int intSC = 0;
            // dd collects each voucher's result as a comma followed by the number. A negative
            // result therefore places a minus sign right after a comma, which the check after the
            // loop looks for.
            string dd = "";
            // Checked cbISRATE means rates come from each record's own EXCHANGERATE. Unchecked
            // means tbRATE must supply the rate, so an empty box stops here with an alert and
            // generates nothing.
            if (this.cbISRATE.Checked == false && this.tbRATE.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('如果不“按照系统录入汇率”计算，则“凭证美元汇率”不允许为空！');</script>");
            }
            else
            {
                if (strGIDS.Trim() != "" && strHandle.Trim() != "")
                {
                    //取出帳套選項
                    strSQL = "SELECT top 1 * from cw_design where AR<>'' and ARFC<>'' and MBINCOME<>'' and TMFCI<>'' and AMAR<>'' and AMARFC<>'' and AABWI<>'' and AMFCI<>''";
                    // Only a cw_design row with all eight account codes filled qualifies, and only
                    // the first such row is used. Its flag columns and account codes drive both
                    // this loop and getSC, which receives the whole DataSet.
                    System.Data.DataSet dsCW_DESIGN = T_ALL_DA.GetAllSQL(strSQL);
                    if (dsCW_DESIGN == null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('请先设置帐套信息！');</script>");
                    }
                    else
                    {
                        // Example: strGIDS a1,b2 becomes 'a1','b2' after doubling single quotes,
                        // replacing commas and wrapping. Splitting on commas then yields 'a1' and
                        // 'b2', each already quoted for use inside gid in(...). Doubling quotes
                        // first keeps a gid that contains a quote as one literal.
                        string gids = strGIDS.Trim().Replace("'", "''").Replace(",", "','");
                        gids = "'" + gids.Trim() + "'";
                        string[] gidStr = gids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (gidStr.Length > 0)
                        {
                            for (int i = 0; i < gidStr.Length; i++)
                            {
                                // sBLNO is reset for each gid. Despite its name, it becomes the
                                // line explanation passed as getSC's strEXPLAN argument, not the
                                // bill number.
                                string sBLNO = "";
                                strSQL = "select *";
                                // Correlated subqueries use the table name as a prefix to reach
                                // the source row. FAPCODE and FARCODE come from info_client by
                                // customer short name. DEPTID is the finance code of the
                                // department of the user whose USERID equals APPLICANT. EMPLID is
                                // the finance code of the user whose SHOWNAME equals APPLICANT in
                                // the company with GID strCompanyID.
                                strSQL = strSQL + ", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=" + strHandle + ".CUSTOMERNAME)";
                                strSQL = strSQL + ", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=" + strHandle + ".CUSTOMERNAME)";
                                strSQL = strSQL + ", DEPTID=(select top 1 FINANCESOFTCODE from sys_dept where DEPTNAME=(select DEPTNAME from user_baseinfo where USERID=" + strHandle + ".APPLICANT) and LINKID='" + this.strCompanyID + "')";
                                strSQL = strSQL + ", EMPLID=(select top 1 FINANCESOFTCODE from user_baseinfo where USERID in (select gid from [user] where ISDELETED=0 and SHOWNAME=" + strHandle + ".APPLICANT) and COMPANYNAME=(select [NAME] from [company] where GID='" + this.strCompanyID + "'))";
                                // Each query filters on one quoted gid, and only the first
                                // returned row is read below.
                                strSQL = strSQL + " from " + strHandle + " where gid in(" + gidStr[i].ToString().Trim() + ")";
                                System.Data.DataSet ds = T_ALL_DA.GetAllSQL(strSQL);
                                // When no DataSet comes back, getSC is not called. intSC then
                                // keeps the value from the previous gid (0 for the first one), and
                                // that value is still appended to dd.
                                if (ds != null)
                                {
                                    // Flag columns are compared as text, so only the exact string
                                    // True counts. Example: with ISCLIENTNAME and ISCUSTNO True
                                    // and the rest not, sBLNO becomes a space, the customer name,
                                    // a space and the invoice number.
                                    if (dsCW_DESIGN.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                    {
                                        sBLNO = sBLNO + " " + ds.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();
                                    }
                                    if (dsCW_DESIGN.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                    {
                                        sBLNO = sBLNO + " " + ds.Tables[0].Rows[0]["INVOICENO"].ToString().Trim();
                                    }
                                    if (dsCW_DESIGN.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                    {
                                        sBLNO = sBLNO + " " + ds.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                                    }
                                    if (dsCW_DESIGN.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True" || dsCW_DESIGN.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
                                    {
                                    }
                                    // Arguments map by position: the quoted gid becomes sGids,
                                    // strVESSEL and strAPPLICANT are empty, sBLNO becomes
                                    // strEXPLAN, and the row's MBLNO becomes strBLNO. The return
                                    // value is the voucher outcome, and a negative value means
                                    // failure.
                                    intSC = getSC(dsCW_DESIGN, gidStr[i].ToString().Trim(), "", sBLNO, ds.Tables[0].Rows[0]["DEPTID"].ToString().Trim(), ds.Tables[0].Rows[0]["EMPLID"].ToString().Trim(), "", ds.Tables[0].Rows[0]["MBLNO"].ToString().Trim());
                                }
                                dd = dd + "," + intSC;
                            }
                        }
                        // dd always starts with a comma, so a minus sign can never sit at index 0,
                        // and an index above zero catches any negative result. Example: ',1,-1'
                        // finds the minus at position 3, so the partial-failure alert shows and
                        // the browser goes back.
                        if (dd.IndexOf("-") > 0)
                        {
                            Response.Write("<script>alert('部分凭证生成出错！');history.back();</script>");
                        }
                        else
                        {
                            // On full success the alert is shown, the opener window reloads and
                            // this popup closes.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('生成凭证成功！');window.opener.location.reload();window.close();history.back();</script>");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 生成凭证
        /// </summary>
        protected int getSC(System.Data.DataSet ds, string sGids, string strVESSEL, string strEXPLAN, string strDEPTID, string strEMPLID, string strAPPLICANT, string strBLNO)
        {
            // Builds and saves one voucher for the quoted gid in sGids and returns what
            // setInsertAll returns. It returns -1 when the table is not ch_fee_invoice, when the
            // manual rate will not parse, or when the grouping query yields no DataSet. Debit
            // lines come first, then the credit lines, and the header carries both totals.
            string strSQL = "";
            decimal DB = 0;
            int intSC = 0;
            // CR_RMB sums RMB amounts, CR_US sums foreign amounts in their own currency, and
            // CR_USHB sums those amounts converted. DR_RMB and DR_US stay zero throughout this
            // method, so the credit total CRHB starts at 0.
            decimal CR_RMB = 0;
            decimal CR_US = 0;
            decimal DR_RMB = 0;
            decimal DR_US = 0;
            decimal CR_USHB = 0;
            // J carries the line number from the debit loop into the credit lines, so ITEMNO runs
            // 0, 1, 2 and so on without gaps across the whole voucher.
            int J = 0;
            decimal EXCHANGERATE = 0;
            // Each of the eight settings codes is looked up in cw_accitems for its ACCNAME, DC
            // side and the ISDEPTACC, ISEMPLACC, ISCORPACC and ISITEMACC flags. Mapping used
            // below: dsTMP2 AR and dsTMP3 AMAR for RMB debits, dsTMP5 ARFC and dsTMP6 AMARFC for
            // foreign debits, dsTMP1 MBINCOME and dsTMP7 AABWI for RMB credits, dsTMP4 TMFCI and
            // dsTMP8 AMFCI for foreign credits.
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP2 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP5 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP1 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["TMFCI"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP4 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AMAR"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP3 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AMARFC"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP6 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AABWI"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP7 = T_ALL_DA.GetAllSQL(strSQL);
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + ds.Tables[0].Rows[0]["AMFCI"].ToString().Trim() + "'";
            System.Data.DataSet dsTMP8 = T_ALL_DA.GetAllSQL(strSQL);
            // strOPLCODE is a comma-led column list appended alike to the SELECT, GROUP BY and
            // ORDER BY, so each added column splits the grouping further. Example: with ISCUSTNO
            // and ISMBLNO True it reads ,INVOICENO,MBLNO,OPLBNAME_HD. OPLBNAME_HD is always added
            // because every line below reads it.
            string strOPLCODE = "";
            if (ds.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
            {
                strOPLCODE = strOPLCODE + ",INVOICENO";
            }
            if (ds.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
            {
                strOPLCODE = strOPLCODE + ",MBLNO";
            }
            if (ds.Tables[0].Rows[0]["ISVESSEL"].ToString().Trim() == "True")
            {
            }
            if (ds.Tables[0].Rows[0]["ISVOYNO"].ToString().Trim() == "True")
            {
            }
            strOPLCODE = strOPLCODE + ",OPLBNAME_HD";
            // Only ch_fee_invoice records produce a voucher; any other table falls through to -1
            // after the account lookups.
            if (strHandle.Trim() == "ch_fee_invoice")
            {
                // A single ORDNO per call ties the header and every line of this voucher together.
                string strGuid = getBSNO();
                EntityDA.CwVouchersDA CwVouchersDa = new EntityDA.CwVouchersDA();
                IList<Models.CwVouitemsEntity> CwVouitemsList = new List<Models.CwVouitemsEntity>();//凭证列表
                // With cbISRATE checked, each fee keeps its own EXCHANGERATE and hj sums AMOUNT
                // times that rate. Rows group by customer codes, rate, currency and the optional
                // columns, and are ordered by currency then customer.
                if (this.cbISRATE.Checked == true)
                {
                    strSQL = "SELECT FAPCODE,FARCODE,CUSTOMERNAME,EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(AMOUNT*EXCHANGERATE) AS hj " + strOPLCODE + " From VW_ch_fee_invoice WHERE 1=1 and gid in (" + sGids.Trim() + ") " + strVESSEL;
                    strSQL = strSQL + " GROUP BY FAPCODE,FARCODE,CUSTOMERNAME,EXCHANGERATE,CURRENCY,INVOICECUSTNAME" + strOPLCODE;
                    strSQL = strSQL + " ORDER BY CURRENCY,CUSTOMERNAME" + strOPLCODE;
                }
                else
                {
                    decimal dRate = 0;
                    // The typed rate is parsed and printed with the invariant culture, so the SQL
                    // literal always uses a dot. Example: 6.5 gives 6.5 as EXCHANGERATE and
                    // SUM(AMOUNT*6.5) AS hj. Text that does not parse returns -1 before any
                    // voucher work starts.
                    if (!decimal.TryParse(tbRATE.Text.Trim(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dRate))
                    {
                        return -1;
                    }
                    string strRate = dRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    strSQL = "SELECT FAPCODE,FARCODE,CUSTOMERNAME," + strRate + " as EXCHANGERATE,CURRENCY,SUM(AMOUNT) AS je,SUM(AMOUNT*" + strRate + ") AS hj " + strOPLCODE + " From VW_ch_fee_invoice WHERE 1=1 and gid in (" + sGids.Trim() + ") " + strVESSEL;
                    strSQL = strSQL + " GROUP BY FAPCODE,FARCODE,CUSTOMERNAME,EXCHANGERATE,CURRENCY,INVOICECUSTNAME" + strOPLCODE;
                    strSQL = strSQL + " ORDER BY CURRENCY,CUSTOMERNAME" + strOPLCODE;
                }
                System.Data.DataSet dsTMP = T_ALL_DA.GetAllSQL(strSQL);
                // A null DataSet here makes getSC return -1 without saving anything.
                if (dsTMP != null)
                {
                    // First pass: one debit line per grouped row, always with AMTCR zero.
                    for (int j = 0; j < dsTMP.Tables[0].Rows.Count; j++)
                    {
                        J = j;
                        Models.CwVouitemsEntity cwVouitems = new Models.CwVouitemsEntity();
                        cwVouitems.ORDNO = strGuid.Trim();
                        cwVouitems.ITEMNO = J;
                        cwVouitems.PACCID = "";
                        cwVouitems.PROPERTY = 0;
                        cwVouitems.GRADE = 0;
                        DB = DB + decimal.Parse(dsTMP.Tables[0].Rows[j]["hj"].ToString().Trim());
                        // RMB rows put the plain sum je into AMTDR, carry no foreign amount, and
                        // add je to CR_RMB. Rows with an empty OPLBNAME_HD post to the AR account;
                        // all others post to AMAR.
                        if (dsTMP.Tables[0].Rows[j]["CURRENCY"].ToString().Trim() == "RMB")
                        {
                            cwVouitems.AMTDR = decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                            cwVouitems.AMTCR = 0;
                            cwVouitems.ISFCY = false;
                            cwVouitems.FCYNO = "RMB";
                            cwVouitems.FCYDR = 0;
                            cwVouitems.FCYCR = 0;
                            CR_RMB = CR_RMB + decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                            if (dsTMP.Tables[0].Rows[j]["OPLBNAME_HD"].ToString().Trim() == "")
                            {
                                cwVouitems.ACCID = ds.Tables[0].Rows[0]["AR"].ToString().Trim();
                                // When the account lookup returned nothing, the line keeps the
                                // code but gets a blank name, all four flags false and side D.
                                // Otherwise the flags must parse from True or False text, and DC
                                // is D when the stored side is 借 and C for anything else.
                                if (dsTMP2 == null)
                                {
                                    cwVouitems.ACCNAME = "";
                                    cwVouitems.ISDEPTACC = false;
                                    cwVouitems.ISEMPLACC = false;
                                    cwVouitems.ISCORPACC = false;
                                    cwVouitems.ISITEMACC = false;
                                    cwVouitems.DC = "D";
                                }
                                else
                                {
                                    cwVouitems.ACCNAME = dsTMP2.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    cwVouitems.ISDEPTACC = bool.Parse(dsTMP2.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    cwVouitems.ISEMPLACC = bool.Parse(dsTMP2.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    cwVouitems.ISCORPACC = bool.Parse(dsTMP2.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    cwVouitems.ISITEMACC = bool.Parse(dsTMP2.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsTMP2.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        cwVouitems.DC = "D";
                                    }
                                    else
                                    {
                                        cwVouitems.DC = "C";
                                    }
                                }
                            }
                            else
                            {
                                cwVouitems.ACCID = ds.Tables[0].Rows[0]["AMAR"].ToString().Trim();
                                if (dsTMP3 == null)
                                {
                                    cwVouitems.ACCNAME = "";
                                    cwVouitems.ISDEPTACC = false;
                                    cwVouitems.ISEMPLACC = false;
                                    cwVouitems.ISCORPACC = false;
                                    cwVouitems.ISITEMACC = false;
                                    cwVouitems.DC = "D";
                                }
                                else
                                {
                                    cwVouitems.ACCNAME = dsTMP3.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    cwVouitems.ISDEPTACC = bool.Parse(dsTMP3.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    cwVouitems.ISEMPLACC = bool.Parse(dsTMP3.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    cwVouitems.ISCORPACC = bool.Parse(dsTMP3.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    cwVouitems.ISITEMACC = bool.Parse(dsTMP3.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsTMP3.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        cwVouitems.DC = "D";
                                    }
                                    else
                                    {
                                        cwVouitems.DC = "C";
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (dsTMP.Tables[0].Rows[j]["CURRENCY"].ToString().Trim() != "RMB")
                            {
                                // Foreign rows put the converted sum hj into AMTDR and the
                                // original je into FCYDR, with FCYNO set to USD for every non-RMB
                                // currency. Example: je 200 at rate 6.5 gives hj 1300, so AMTDR is
                                // 1300, FCYDR 200, CR_US grows by 200 and CR_USHB by 1300.
                                cwVouitems.AMTDR = decimal.Parse(dsTMP.Tables[0].Rows[j]["hj"].ToString().Trim());
                                cwVouitems.AMTCR = 0;
                                cwVouitems.ISFCY = true;
                                cwVouitems.FCYNO = "USD";
                                cwVouitems.FCYDR = decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                                cwVouitems.FCYCR = 0;
                                CR_US = CR_US + decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                                CR_USHB = CR_USHB + decimal.Parse(dsTMP.Tables[0].Rows[j]["hj"].ToString().Trim());
                                if (dsTMP.Tables[0].Rows[j]["OPLBNAME_HD"].ToString().Trim() == "")
                                {
                                    // An empty OPLBNAME_HD posts the foreign debit to ARFC; any
                                    // other value posts it to AMARFC.
                                    cwVouitems.ACCID = ds.Tables[0].Rows[0]["ARFC"].ToString().Trim();
                                    if (dsTMP5 == null)
                                    {
                                        cwVouitems.ACCNAME = "";
                                        cwVouitems.ISDEPTACC = false;
                                        cwVouitems.ISEMPLACC = false;
                                        cwVouitems.ISCORPACC = false;
                                        cwVouitems.ISITEMACC = false;
                                        cwVouitems.DC = "D";
                                    }
                                    else
                                    {
                                        cwVouitems.ACCNAME = dsTMP5.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        cwVouitems.ISDEPTACC = bool.Parse(dsTMP5.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                        cwVouitems.ISEMPLACC = bool.Parse(dsTMP5.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                        cwVouitems.ISCORPACC = bool.Parse(dsTMP5.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                        cwVouitems.ISITEMACC = bool.Parse(dsTMP5.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                        if (dsTMP5.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                        {
                                            cwVouitems.DC = "D";
                                        }
                                        else
                                        {
                                            cwVouitems.DC = "C";
                                        }
                                    }
                                }
                                else
                                {
                                    cwVouitems.ACCID = ds.Tables[0].Rows[0]["AMARFC"].ToString().Trim();
                                    if (dsTMP6 == null)
                                    {
                                        cwVouitems.ACCNAME = "";
                                        cwVouitems.ISDEPTACC = false;
                                        cwVouitems.ISEMPLACC = false;
                                        cwVouitems.ISCORPACC = false;
                                        cwVouitems.ISITEMACC = false;
                                        cwVouitems.DC = "D";
                                    }
                                    else
                                    {
                                        cwVouitems.ACCNAME = dsTMP6.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        cwVouitems.ISDEPTACC = bool.Parse(dsTMP6.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                        cwVouitems.ISEMPLACC = bool.Parse(dsTMP6.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                        cwVouitems.ISCORPACC = bool.Parse(dsTMP6.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                        cwVouitems.ISITEMACC = bool.Parse(dsTMP6.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                        if (dsTMP6.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                        {
                                            cwVouitems.DC = "D";
                                        }
                                        else
                                        {
                                            cwVouitems.DC = "C";
                                        }
                                    }
                                }
                            }
                        }
                        // Customer code and name are stored only on debit lines. EXCHANGERATE is
                        // overwritten on each row, so after the loop it holds the last row's rate.
                        cwVouitems.CORPID = dsTMP.Tables[0].Rows[j]["FARCODE"].ToString().Trim();
                        cwVouitems.CUSTOMERNAME = dsTMP.Tables[0].Rows[j]["CUSTOMERNAME"].ToString().Trim();
                        cwVouitems.FCYEXRATE = decimal.Parse(dsTMP.Tables[0].Rows[j]["EXCHANGERATE"].ToString().Trim());
                        EXCHANGERATE = decimal.Parse(dsTMP.Tables[0].Rows[j]["EXCHANGERATE"].ToString().Trim());
                        cwVouitems.QTYUNIT = "";
                        cwVouitems.QTYDR = 0;
                        cwVouitems.QTYCR = 0;
                        cwVouitems.EXPLAN = strEXPLAN;
                        cwVouitems.DEPTID = strDEPTID;
                        cwVouitems.EMPLID = strEMPLID;
                        cwVouitems.SALE = strAPPLICANT;
                        cwVouitems.PITEMID = 0;
                        cwVouitems.ITEMID = "0";
                        cwVouitems.FIELD1 = "";
                        cwVouitems.FIELD2 = "";
                        cwVouitems.FIELD3 = "";
                        cwVouitems.FIELD4 = "";
                        cwVouitems.FIELD5 = "";
                        cwVouitems.FIELD6 = "";
                        cwVouitems.FIELD7 = "";
                        cwVouitems.FIELD8 = "";
                        cwVouitems.FIELD9 = "";
                        cwVouitems.FIELD10 = "";
                        // ISVBM True marks the line ISSYS false; any other text, including an
                        // empty value, marks it true.
                        if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwVouitems.ISSYS = false;
                        }
                        else
                        {
                            cwVouitems.ISSYS = true;
                        }
                        cwVouitems.FSETTLCODE = "";
                        cwVouitems.FSETTLENO = "";
                        cwVouitems.MODIFIEDUSER = strUserID;
                        // strBLNO is the source record's MBLNO. When it is empty and ISMBLNO is
                        // True, the grouped row's mblno is used instead, a column that exists only
                        // because ISMBLNO also added MBLNO to strOPLCODE.
                        cwVouitems.BLNO = strBLNO;
                        if (strBLNO.Trim() == "")
                        {
                            if (ds.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                cwVouitems.BLNO = dsTMP.Tables[0].Rows[j]["mblno"].ToString().Trim();
                            }
                        }
                        CwVouitemsList.Add(cwVouitems);
                    }
                    // DBHB is the voucher's debit total in local currency. Example: an RMB row of
                    // 100 plus the foreign row above gives 100 + 1300 = 1400. CRHB begins from the
                    // zero DR terms and is raised by each credit line below.
                    decimal DBHB = CR_RMB + CR_USHB;
                    decimal CRHB = DR_RMB + (DR_US * EXCHANGERATE);
                    // ISTCOIIED True gives every grouped row its own mirroring credit line. Any
                    // other value produces a single combined credit line for the whole amount.
                    if (ds.Tables[0].Rows[0]["ISTCOIIED"].ToString().Trim() == "True")
                    {
                        // Second pass over the same rows. Credit lines keep each row's currency
                        // and rate, and J continues from the last debit. Example: with two rows,
                        // debits are numbered 0 and 1 and credits 2 and 3.
                        for (int j = 0; j < dsTMP.Tables[0].Rows.Count; j++)
                        {
                            J = J + 1;
                            Models.CwVouitemsEntity cwVouitems = new Models.CwVouitemsEntity();
                            cwVouitems.ORDNO = strGuid.Trim();
                            cwVouitems.ITEMNO = J;
                            cwVouitems.PACCID = "";
                            cwVouitems.PROPERTY = 0;
                            cwVouitems.GRADE = 0;
                            if (dsTMP.Tables[0].Rows[j]["CURRENCY"].ToString().Trim() == "RMB")
                            {
                                cwVouitems.AMTDR = 0;
                                // RMB credits carry je and add it to CRHB. Rows with an empty
                                // OPLBNAME_HD go to MBINCOME, others to AABWI. Credit lines are
                                // always side C, whatever the account's own DC value says.
                                cwVouitems.AMTCR = decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                                CRHB = CRHB + decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                                cwVouitems.ISFCY = false;
                                cwVouitems.FCYNO = "RMB";
                                cwVouitems.FCYDR = 0;
                                cwVouitems.FCYCR = 0;
                                if (dsTMP.Tables[0].Rows[j]["OPLBNAME_HD"].ToString().Trim() == "")
                                {
                                    cwVouitems.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                                    if (dsTMP1 == null)
                                    {
                                        cwVouitems.ACCNAME = "";
                                        cwVouitems.ISDEPTACC = false;
                                        cwVouitems.ISEMPLACC = false;
                                        cwVouitems.ISCORPACC = false;
                                        cwVouitems.ISITEMACC = false;
                                        cwVouitems.DC = "C";
                                    }
                                    else
                                    {
                                        cwVouitems.ACCNAME = dsTMP1.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        cwVouitems.ISDEPTACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                        cwVouitems.ISEMPLACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                        cwVouitems.ISCORPACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                        cwVouitems.ISITEMACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                        cwVouitems.DC = "C";
                                    }
                                }
                                else
                                {
                                    cwVouitems.ACCID = ds.Tables[0].Rows[0]["AABWI"].ToString().Trim();
                                    if (dsTMP7 == null)
                                    {
                                        cwVouitems.ACCNAME = "";
                                        cwVouitems.ISDEPTACC = false;
                                        cwVouitems.ISEMPLACC = false;
                                        cwVouitems.ISCORPACC = false;
                                        cwVouitems.ISITEMACC = false;
                                        cwVouitems.DC = "C";
                                    }
                                    else
                                    {
                                        cwVouitems.ACCNAME = dsTMP7.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        cwVouitems.ISDEPTACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                        cwVouitems.ISEMPLACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                        cwVouitems.ISCORPACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                        cwVouitems.ISITEMACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                        cwVouitems.DC = "C";
                                    }
                                }
                            }
                            else
                            {
                                if (dsTMP.Tables[0].Rows[j]["CURRENCY"].ToString().Trim() != "RMB")
                                {
                                    cwVouitems.AMTDR = 0;
                                    // Foreign credits mirror the debit line, putting hj in AMTCR
                                    // and je in FCYCR, and add hj to CRHB. An empty OPLBNAME_HD
                                    // selects TMFCI; any other value selects AMFCI.
                                    cwVouitems.AMTCR = decimal.Parse(dsTMP.Tables[0].Rows[j]["hj"].ToString().Trim());
                                    CRHB = CRHB + decimal.Parse(dsTMP.Tables[0].Rows[j]["hj"].ToString().Trim());
                                    cwVouitems.ISFCY = true;
                                    cwVouitems.FCYNO = "USD";
                                    cwVouitems.FCYDR = 0;
                                    cwVouitems.FCYCR = decimal.Parse(dsTMP.Tables[0].Rows[j]["je"].ToString().Trim());
                                    if (dsTMP.Tables[0].Rows[j]["OPLBNAME_HD"].ToString().Trim() == "")
                                    {
                                        cwVouitems.ACCID = ds.Tables[0].Rows[0]["TMFCI"].ToString().Trim();
                                        if (dsTMP4 == null)
                                        {
                                            cwVouitems.ACCNAME = "";
                                            cwVouitems.ISDEPTACC = false;
                                            cwVouitems.ISEMPLACC = false;
                                            cwVouitems.ISCORPACC = false;
                                            cwVouitems.ISITEMACC = false;
                                            cwVouitems.DC = "C";
                                        }
                                        else
                                        {
                                            cwVouitems.ACCNAME = dsTMP4.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                            cwVouitems.ISDEPTACC = bool.Parse(dsTMP4.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                            cwVouitems.ISEMPLACC = bool.Parse(dsTMP4.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                            cwVouitems.ISCORPACC = bool.Parse(dsTMP4.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                            cwVouitems.ISITEMACC = bool.Parse(dsTMP4.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                            cwVouitems.DC = "C";
                                        }
                                    }
                                    else
                                    {
                                        cwVouitems.ACCID = ds.Tables[0].Rows[0]["AMFCI"].ToString().Trim();
                                        if (dsTMP8 == null)
                                        {
                                            cwVouitems.ACCNAME = "";
                                            cwVouitems.ISDEPTACC = false;
                                            cwVouitems.ISEMPLACC = false;
                                            cwVouitems.ISCORPACC = false;
                                            cwVouitems.ISITEMACC = false;
                                            cwVouitems.DC = "C";
                                        }
                                        else
                                        {
                                            cwVouitems.ACCNAME = dsTMP8.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                            cwVouitems.ISDEPTACC = bool.Parse(dsTMP8.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                            cwVouitems.ISEMPLACC = bool.Parse(dsTMP8.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                            cwVouitems.ISCORPACC = bool.Parse(dsTMP8.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                            cwVouitems.ISITEMACC = bool.Parse(dsTMP8.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                            cwVouitems.DC = "C";
                                        }
                                    }
                                }
                            }
                            // Credit lines carry no customer code or name, unlike the debit lines
                            // built in the first pass.
                            cwVouitems.CORPID = "";
                            cwVouitems.CUSTOMERNAME = "";
                            cwVouitems.FCYEXRATE = decimal.Parse(dsTMP.Tables[0].Rows[j]["EXCHANGERATE"].ToString().Trim());
                            EXCHANGERATE = decimal.Parse(dsTMP.Tables[0].Rows[j]["EXCHANGERATE"].ToString().Trim());
                            cwVouitems.QTYUNIT = "";
                            cwVouitems.QTYDR = 0;
                            cwVouitems.QTYCR = 0;
                            cwVouitems.EXPLAN = strEXPLAN;
                            cwVouitems.DEPTID = strDEPTID;
                            cwVouitems.EMPLID = strEMPLID;
                            cwVouitems.SALE = strAPPLICANT;
                            cwVouitems.PITEMID = 0;
                            cwVouitems.ITEMID = "0";
                            cwVouitems.FIELD1 = "";
                            cwVouitems.FIELD2 = "";
                            cwVouitems.FIELD3 = "";
                            cwVouitems.FIELD4 = "";
                            cwVouitems.FIELD5 = "";
                            cwVouitems.FIELD6 = "";
                            cwVouitems.FIELD7 = "";
                            cwVouitems.FIELD8 = "";
                            cwVouitems.FIELD9 = "";
                            cwVouitems.FIELD10 = "";
                            if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                            {
                                cwVouitems.ISSYS = false;
                            }
                            else
                            {
                                cwVouitems.ISSYS = true;
                            }
                            cwVouitems.FSETTLCODE = "";
                            cwVouitems.FSETTLENO = "";
                            cwVouitems.MODIFIEDUSER = strUserID;
                            cwVouitems.BLNO = strBLNO;
                            if (strBLNO.Trim() == "")
                            {
                                if (ds.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                                {
                                    cwVouitems.BLNO = dsTMP.Tables[0].Rows[j]["mblno"].ToString().Trim();
                                }
                            }
                            CwVouitemsList.Add(cwVouitems);
                        }
                    }
                    else
                    {
                        // Combined credit: one RMB line at rate 1 for CR_RMB + CR_USHB, numbered
                        // right after the last debit. Example: totals of 100 and 1300 give a
                        // single AMTCR of 1400, so CRHB also reaches 1400 and matches DBHB.
                        J = J + 1;
                        Models.CwVouitemsEntity cwVouitems = new Models.CwVouitemsEntity();
                        cwVouitems.ORDNO = strGuid.Trim();
                        cwVouitems.ITEMNO = J;
                        cwVouitems.PACCID = "";
                        cwVouitems.PROPERTY = 0;
                        cwVouitems.GRADE = 0;
                        cwVouitems.AMTDR = 0;
                        cwVouitems.AMTCR = CR_RMB + CR_USHB;
                        CRHB = CRHB + CR_RMB + CR_USHB;
                        cwVouitems.ISFCY = false;
                        cwVouitems.FCYNO = "RMB";
                        cwVouitems.FCYDR = 0;
                        cwVouitems.FCYCR = 0;
                        // The account choice follows only the first grouped row, so this branch
                        // needs at least one row. An empty OPLBNAME_HD there selects MBINCOME; any
                        // other value selects AABWI.
                        if (dsTMP.Tables[0].Rows[0]["OPLBNAME_HD"].ToString().Trim() == "")
                        {
                            cwVouitems.ACCID = ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                            if (dsTMP1 == null)
                            {
                                cwVouitems.ACCNAME = "";
                                cwVouitems.ISDEPTACC = false;
                                cwVouitems.ISEMPLACC = false;
                                cwVouitems.ISCORPACC = false;
                                cwVouitems.ISITEMACC = false;
                                cwVouitems.DC = "C";
                            }
                            else
                            {
                                cwVouitems.ACCNAME = dsTMP1.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                cwVouitems.ISDEPTACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                cwVouitems.ISEMPLACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                cwVouitems.ISCORPACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                cwVouitems.ISITEMACC = bool.Parse(dsTMP1.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                cwVouitems.DC = "C";
                            }
                        }
                        else
                        {
                            cwVouitems.ACCID = ds.Tables[0].Rows[0]["AABWI"].ToString().Trim();
                            if (dsTMP7 == null)
                            {
                                cwVouitems.ACCNAME = "";
                                cwVouitems.ISDEPTACC = false;
                                cwVouitems.ISEMPLACC = false;
                                cwVouitems.ISCORPACC = false;
                                cwVouitems.ISITEMACC = false;
                                cwVouitems.DC = "C";
                            }
                            else
                            {
                                cwVouitems.ACCNAME = dsTMP7.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                cwVouitems.ISDEPTACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                cwVouitems.ISEMPLACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                cwVouitems.ISCORPACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                cwVouitems.ISITEMACC = bool.Parse(dsTMP7.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                cwVouitems.DC = "C";
                            }
                        }
                        cwVouitems.CORPID = "";
                        cwVouitems.CUSTOMERNAME = "";
                        cwVouitems.FCYEXRATE = 1;
                        cwVouitems.QTYUNIT = "";
                        cwVouitems.QTYDR = 0;
                        cwVouitems.QTYCR = 0;
                        cwVouitems.EXPLAN = strEXPLAN;
                        cwVouitems.DEPTID = strDEPTID;
                        cwVouitems.EMPLID = strEMPLID;
                        cwVouitems.SALE = strAPPLICANT;
                        cwVouitems.PITEMID = 0;
                        cwVouitems.ITEMID = "0";
                        cwVouitems.FIELD1 = "";
                        cwVouitems.FIELD2 = "";
                        cwVouitems.FIELD3 = "";
                        cwVouitems.FIELD4 = "";
                        cwVouitems.FIELD5 = "";
                        cwVouitems.FIELD6 = "";
                        cwVouitems.FIELD7 = "";
                        cwVouitems.FIELD8 = "";
                        cwVouitems.FIELD9 = "";
                        cwVouitems.FIELD10 = "";
                        if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwVouitems.ISSYS = false;
                        }
                        else
                        {
                            cwVouitems.ISSYS = true;
                        }
                        cwVouitems.FSETTLCODE = "";
                        cwVouitems.FSETTLENO = "";
                        cwVouitems.MODIFIEDUSER = strUserID;
                        // Unlike the per-row lines, the combined credit takes strBLNO as it is,
                        // with no fallback to a row's mblno.
                        cwVouitems.BLNO = strBLNO;
                        CwVouitemsList.Add(cwVouitems);
                    }
                    // Slashes become dashes so either separator is accepted. The text between the
                    // first and the last dash is taken as the month.
                    string xdate = this.tbVOUDATE.Text.Trim().Replace("/", "-");
                    Models.CwVouchersEntity voucher = new Models.CwVouchersEntity();
                    voucher.ORDNO = strGuid.Trim();
                    voucher.VOUDATE = DateTime.Parse(xdate.Trim());
                    // The year is the first four characters, and the month is kept exactly as
                    // typed. Example: for text shaped yyyy-m-dd, iB is 5 and iE is 6, so ACCMONTH
                    // is one digit. getVOUNO matches ACCMONTH text exactly, so one-digit and
                    // two-digit forms of a month are counted separately.
                    voucher.ACCYEAR = xdate.Trim().Substring(0, 4);
                    int iB = xdate.Trim().IndexOf("-") + 1;
                    int iE = xdate.Trim().LastIndexOf("-");
                    voucher.ACCMONTH = xdate.Trim().Substring(iB, iE - iB);
                    // getVOUNO returns the next four-digit serial for that year and month text.
                    // VOUNO stores the bare serial, while VOUALLNO gets the longer form built
                    // below.
                    string strVOUNO = getVOUNO(xdate.Trim().Substring(0, 4), xdate.Trim().Substring(iB, iE - iB));
                    voucher.VOUNO = strVOUNO;
                    // VOUALLNO pads a one-character month to two. Example: the year, month 3 and
                    // serial 0042 give the year followed by 030042.
                    if ((iE - iB) == 1)
                    {
                        strVOUNO = xdate.Trim().Substring(0, 4) + "0" + xdate.Trim().Substring(iB, iE - iB) + strVOUNO;
                    }
                    else
                    {
                        strVOUNO = xdate.Trim().Substring(0, 4) + xdate.Trim().Substring(iB, iE - iB) + strVOUNO;
                    }
                    voucher.VOUALLNO = strVOUNO;
                    // Voucher type and attachment count come from the settings row. AFFIXNO must
                    // parse as an integer or the call fails here.
                    voucher.VKNO = ds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                    voucher.ATTACHS = int.Parse(ds.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim());
                    voucher.AMTDR = DBHB;
                    voucher.AMTCR = CRHB;
                    voucher.FCY = "";
                    voucher.QTY = "";
                    voucher.VOUPROP = "";
                    // PREPARED is read back from the posted hidden field filled on first load.
                    voucher.PREPARED = this.hd_comboPREPARED.Value.Trim();
                    voucher.CHECKED = "";
                    voucher.ENTERED = "";
                    voucher.ERRMSG = "";
                    voucher.ISDELETE = false;
                    voucher.DELETEUSER = "";
                    // CDTJ repeats the gid filter used to select the rows. setInsertAll also
                    // receives the table name, the full voucher number and the user, and its
                    // return value becomes getSC's result, which btnEnter_Click treats as failure
                    // when negative.
                    string CDTJ = " and gid in(" + sGids + ") " + strVESSEL;
                    intSC = CwVouchersDa.setInsertAll(voucher, CwVouitemsList, strHandle == null ? "" : strHandle, strVOUNO, CDTJ, strUserID, 3);
                }
                else
                {
                    intSC = -1;
                }
            }
            else
            {
                // Reached for any handle other than ch_fee_invoice.
                intSC = -1;
            }
            return intSC;
        }
        #endregion
        #region 流水號
        /// <summary>
        /// 流水号
        /// </summary>
        /// <param name="strY"></param>
        /// <param name="strM"></param>
        /// <returns></returns>
        protected string getVOUNO(string strY, string strM)
        {
            // Finds the highest VOUNO for the year and month, compared as a number, and returns it
            // plus one, left-padded with zeros to four digits. Example: 0041 gives 0042, no
            // voucher yet gives 0001, and 9999 gives 10000 with no padding.
            string strSQL = "", strReturn = "";
            // ACCYEAR and ACCMONTH are matched as text, exactly as getSC cut them from the date
            // box.
            strSQL = "select top 1 VOUNO from cw_vouchers where ACCYEAR='" + strY + "' and ACCMONTH='" + strM + "' order by convert(decimal(10),VOUNO) desc";//凭单编号
            strSQL = T_ALL_DA.GetStrSQL("VOUNO", strSQL);
            // An empty answer means no voucher exists yet for that year and month text.
            if (strSQL.Trim() == "")
            {
                strSQL = "0001";
            }
            else
            {
                strReturn = (int.Parse(strSQL) + 1).ToString().Trim();
                strSQL = strReturn;
                // strReturn never changes inside the loop, so exactly 4 minus its length zeros are
                // prepended. Example: 42 has length 2 and becomes 0042.
                for (int i = 0; i < 4 - strReturn.Length; i++)
                {
                    strSQL = "0" + strSQL;
                }
            }
            return strSQL;

        }
        #endregion
    }
}

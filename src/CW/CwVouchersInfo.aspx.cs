/*
 * Edits one line of an accounting voucher in a web form. Page_Load checks the session, reads the
 * mode, order number and line id from the query string, fills or clears the inputs, and switches
 * them between editable and read-only. A save runs through getEnter, which settles a unique item
 * number within the order. It then calls getAdd to insert a new line under a fresh GID, or getEdit
 * to update the line whose GID sits in ViewState. Both save paths apply the same amount,
 * exchange-rate and account rules, then write the order's debit and credit totals onto the voucher
 * header. Hidden fields carry the mode, order number, GID and enabled state across postbacks, and
 * startup scripts tell the parent page which line to reload.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Models;
using CalbeRo.Attributes;
using CalbeRo.EntityDA;


namespace CalbeRo.CW
{
    public partial class CwVouchersInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the text of the most recent query built in getAdd or getEdit; each lookup
        /// overwrites it before running.
        /// </summary>
        public string sSQL = string.Empty;
        /// <summary>
        /// Today's date from the database server, set by Page_Load on every request; the char(10)
        /// cut of style 20 keeps only the yyyy-mm-dd part.
        /// </summary>
        public string strRQ;
        public string strdate;
        /// <summary>
        /// Session user id, written to MODIFIEDUSER by getAdd and getEdit; Page_Load leaves the
        /// page before any save when it is missing.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Copied from the session and mirrored into hdCOMPANYID; stays null when the session lacks
        /// it.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string gvid = string.Empty;

        /// <summary>
        /// Runs on every request, postbacks included, and before any button handler, so a save
        /// triggered through hdEnter finishes before ibAdd_Click, ibFullAdd_Click or ibDel_Click
        /// runs.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {    
            // A missing USERID ends the request at the error page, because everything below
            // depends on strUserID.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                // Mirrored into a hidden input so the id is also rendered into the page.
                this.hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // Display name and department are optional; when absent these fields stay null.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                this.hdCOMPANYID.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Only the exact text false puts the page into read-only mode; any other value, or no
            // value, leaves it editable. hdEnabled then carries that choice into later postbacks.
            if (Request.QueryString["hdenabled"] != null)
            {
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    this.hdEnabled.Value = Request.QueryString["hdenabled"].ToString();
                    getEnabled();
                }
                else
                {
                    this.hdEnabled.Value = "true";
                    getEnabledTrue();
                }
            }
            else
            {
                this.hdEnabled.Value = "true";
                getEnabledTrue();
            }
            // hdORDNO is refreshed from the query string on each request; every lookup, item
            // number and total below is scoped to this order.
            if (Request.QueryString["ordno"] != null)
            {
                this.hdORDNO.Value = Request.QueryString["ordno"].ToString();
            }

            T_ALL_DA t_all_Da = new T_ALL_DA();
            this.strRQ = t_all_Da.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");

            // The mode and line id are read from the query string only on the first request; later
            // postbacks rely on hdHandle and ViewState GID, which the buttons change.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // Trimmed so the switch and the Equals checks in getEnter match exactly; an
                    // unknown mode falls through the switch and leaves the cleared form.
                    this.hdHandle.Value = Request.QueryString["handle"].ToString().Trim();
                    if (Request.QueryString["id"] != null)
                    {
                        // The addfull and edit cases both read this ViewState entry, so those
                        // modes need the id query value to be present.
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        this.hdGid.Value = ViewState["GID"].ToString().Trim();
                    }
                    // Clears the inputs to their defaults first, so a record that is not found
                    // leaves a blank form with zero amounts and rate 1.
                    getNull();
                    CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
                    CwVouitemsEntity cwVouitemsEntity = new CwVouitemsEntity();
                    switch (this.hdHandle.Value)
                    {
                        // Blank form with no saved line yet, so delete is turned off.
                        case "add":
                            getNull();
                            this.ibDel.Enabled = false;
                            break;
                        // Copies an existing line's values as a template. Only the inputs are
                        // filled; ViewState GID still names the source line, but the save runs
                        // getAdd, which replaces it with a fresh GID, so the source row is not
                        // overwritten.
                        case "addfull":
                            cwVouitemsEntity = cwVouitemsDA.GetModel(ViewState["GID"].ToString().Trim());
                            // A null GID on the returned entity skips the copy and leaves the
                            // cleared inputs.
                            if (cwVouitemsEntity.GID != null)
                            {
                                this.tbITEMNO.Text = cwVouitemsEntity.ITEMNO.ToString().Trim();
                                this.tbEXPLAN.Text = cwVouitemsEntity.EXPLAN.ToString().Trim();
                                this.hd_comboACCID.Value = cwVouitemsEntity.ACCID.ToString().Trim();
                                this.tbACCNAME.Text = cwVouitemsEntity.ACCNAME.ToString().Trim();
                                this.hd_comboCUSTOMERNAME.Value = cwVouitemsEntity.CUSTOMERNAME.ToString().Trim();
                                this.tbCORPID.Text = cwVouitemsEntity.CORPID.ToString().Trim();
                                this.tbAMTDR.Text = cwVouitemsEntity.AMTDR.ToString().Trim();
                                this.tbAMTCR.Text = cwVouitemsEntity.AMTCR.ToString().Trim();
                                this.tbFCYDR.Text = cwVouitemsEntity.FCYDR.ToString().Trim();
                                this.tbFCYCR.Text = cwVouitemsEntity.FCYCR.ToString().Trim();
                                this.tbFCYEXRATE.Text = cwVouitemsEntity.FCYEXRATE.ToString().Trim();
                                this.tbBLNO.Text = cwVouitemsEntity.BLNO.ToString().Trim();
                                this.hd_comboSALE.Value = cwVouitemsEntity.SALE.ToString().Trim();
                                // Delete stays off because the form shows a copy, not a saved line
                                // of its own.
                                this.ibDel.Enabled = false;
                            }
                            break;
                        // Loads the line to be changed; its GID stays in ViewState so getEdit
                        // updates this same row.
                        case "edit":
                            cwVouitemsEntity = cwVouitemsDA.GetModel(ViewState["GID"].ToString().Trim());
                            if (cwVouitemsEntity.GID != null)
                            {
                                this.tbITEMNO.Text = cwVouitemsEntity.ITEMNO.ToString().Trim();
                                this.tbEXPLAN.Text = cwVouitemsEntity.EXPLAN.ToString().Trim();
                                this.hd_comboACCID.Value = cwVouitemsEntity.ACCID.ToString().Trim();
                                this.tbACCNAME.Text = cwVouitemsEntity.ACCNAME.ToString().Trim();
                                this.hd_comboCUSTOMERNAME.Value = cwVouitemsEntity.CUSTOMERNAME.ToString().Trim();
                                this.tbCORPID.Text = cwVouitemsEntity.CORPID.ToString().Trim();
                                this.tbAMTDR.Text = cwVouitemsEntity.AMTDR.ToString().Trim();
                                this.tbAMTCR.Text = cwVouitemsEntity.AMTCR.ToString().Trim();
                                this.tbFCYDR.Text = cwVouitemsEntity.FCYDR.ToString().Trim();
                                this.tbFCYCR.Text = cwVouitemsEntity.FCYCR.ToString().Trim();
                                this.tbFCYEXRATE.Text = cwVouitemsEntity.FCYEXRATE.ToString().Trim();
                                this.tbBLNO.Text = cwVouitemsEntity.BLNO.ToString().Trim();
                                this.hd_comboSALE.Value = cwVouitemsEntity.SALE.ToString().Trim();
                            }
                            // The buttons are switched on only in editable mode.
                            if (this.hdEnabled.Value == "true")
                            {
                                this.ibDel.Enabled = true;
                                this.ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            break;
                    }


                }

                RangeDA _DA = new RangeDA();
                // Re-applies the full enabled or read-only set after the switch, so these button
                // states replace those set in the switch; in editable mode this also turns delete
                // back on.
                if (this.hdEnabled.Value == "true")
                {
                    getEnabledTrue();
                }
                else
                {
                    getEnabled();
                }
            }
            // A postback carrying hdEnter 0 performs the save here; getEnter sets the field to 1,
            // so later postbacks skip the save until the field is set to 0 again.
            if (this.hdEnter.Value == "0")
            {
                getEnter("");
            }
            // Registered on every request, first load and postback alike, so the three combo
            // widgets are rebuilt after each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboSALE();initComboCUSTOMERNAME();initComboACCID();</script>");


        }
        /// <summary>
        /// Resets every input to the values a new line starts with: empty text, amounts of 0, which
        /// the save rules read as empty, and an exchange rate of 1.
        /// </summary>
        protected void getNull()
        {
            tbITEMNO.Text = "";
            tbEXPLAN.Text = "";
            hd_comboACCID.Value = "";
            tbACCNAME.Text = "";
            hd_comboCUSTOMERNAME.Value = "";
            tbCORPID.Text = "";
            tbAMTDR.Text = "0";
            tbAMTCR.Text = "0";
            tbFCYDR.Text = "0";
            tbFCYCR.Text = "0";
            tbFCYEXRATE.Text = "1";
            hd_comboSALE.Value = "";
            tbBLNO.Text = "";


        }
        /// <summary>
        /// Read-only mode: turns off the save, refresh and delete controls and the text inputs, and
        /// records false in hdEnabled so later requests stay read-only. The HtmlImage controls use
        /// Disabled rather than Enabled, and the combo hidden fields are not touched.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            ibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            this.hdEnabled.Value = "false";
            tbITEMNO.Enabled = false;
            tbEXPLAN.Enabled = false;
            tbACCNAME.Enabled = false;
            tbCORPID.Enabled = false;
            tbAMTDR.Enabled = false;
            tbAMTCR.Enabled = false;
            tbFCYDR.Enabled = false;
            tbFCYCR.Enabled = false;
            tbFCYEXRATE.Enabled = false;
            tbBLNO.Enabled = false;
        }
        /// <summary>
        /// Mirror of getEnabled that turns every control back on and records true; it enables
        /// delete too, even when no line has been saved yet.
        /// </summary>
        protected void getEnabledTrue()
        {
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;
            ibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            this.hdEnabled.Value = "true";
            tbITEMNO.Enabled = true;
            tbEXPLAN.Enabled = true;
            tbACCNAME.Enabled = true;
            tbCORPID.Enabled = true;
            tbAMTDR.Enabled = true;
            tbAMTCR.Enabled = true;
            tbFCYDR.Enabled = true;
            tbFCYCR.Enabled = true;
            tbFCYEXRATE.Enabled = true;
            tbBLNO.Enabled = true;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL string literal, and
        /// maps null to an empty string; O'Neil becomes O''Neil. Every query in this class that
        /// embeds a value goes through it.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private string GetITEMNO()
        {
            CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
            string itemNo = cwVouitemsDA.GetStrSQL("hh", "select isnull(max(ITEMNO),0)+1 as hh from Cw_Vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.ToString().Trim()) + "'");
            return itemNo;
        }
        //获取GID流水号
        protected string getGID()
        {
            // Guid text has 36 characters, four of them hyphens; dropping the hyphens and adding
            // the prefix gives VOUS followed by 32 hex digits.
            string gid = System.Guid.NewGuid().ToString();
            gid = gid.Replace("-", "");
            gid = "VOUS" + gid;
            return gid;
        }

        /// <summary>
        /// Builds a new voucher line from the inputs, inserts it under a fresh GID, then refreshes
        /// the order's header totals. Returns false only when the insert count is not positive; a
        /// bad number in an input makes a Parse call throw instead.
        /// </summary>
        protected bool getAdd()//添加
        {
            T_ALL_DA t_All_Da = new T_ALL_DA();
            // The first cw_design row names the special accounts, and it must exist because each
            // lookup below reads Rows[0]. Each ACCID found there is then fetched from cw_accitems.
            sSQL = "SELECT top 1 * from cw_design";
            DataSet ds = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["AR"].ToString().Trim()) + "'";
            DataSet dsAR = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["AP"].ToString().Trim()) + "'";
            DataSet dsAP = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["ARFC"].ToString().Trim()) + "'";
            DataSet dsARFC = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["APFC"].ToString().Trim()) + "'";
            DataSet dsAPFC = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim()) + "'";
            DataSet dsAPM = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["APTMSFC"].ToString().Trim()) + "'";
            DataSet dsAPt = t_All_Da.GetAllSQL(sSQL);

            CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
            CwVouitemsEntity cwVouitemsEntity = new CwVouitemsEntity();

            // A new GID on every call; storing it in ViewState and hdGid makes it the line that
            // later edits, the reload script and delete refer to.
            ViewState["GID"] = getGID();
            hdGid.Value = ViewState["GID"].ToString().Trim();
            cwVouitemsEntity.GID = hdGid.Value.Trim();

            // Blank, 0 and 0.00 all count as zero. A nonzero amount is rounded to two places by
            // formatting with F2 and parsing back, so 12.3456 becomes 12.35, and the opposite side
            // is zeroed. The credit check runs second, so when both are filled the credit wins:
            // debit 100 and credit 50 store debit 0 and credit 50.
            if (this.tbAMTDR.Text.Trim() == "" || this.tbAMTDR.Text.Trim() == "0" || this.tbAMTDR.Text.Trim() == "0.00")
            {
                cwVouitemsEntity.AMTDR = 0;
            }
            else
            {
                cwVouitemsEntity.AMTDR = decimal.Parse(decimal.Parse(this.tbAMTDR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.AMTCR = 0;
            }
            if (this.tbAMTCR.Text.Trim() == "" || this.tbAMTCR.Text.Trim() == "0" || this.tbAMTCR.Text.Trim() == "0.00")
            {
                cwVouitemsEntity.AMTCR = 0;
            }
            else
            {
                cwVouitemsEntity.AMTCR = decimal.Parse(decimal.Parse(this.tbAMTCR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.AMTDR = 0;
            }

            // A nonzero foreign debit with a usable rate replaces the local debit with foreign
            // amount times rate, rounded to two places, and writes it back to the textboxes; 100
            // at 6.8 gives 680.00. The rate is unusable when blank or one of the listed zero
            // spellings.
            if (this.tbFCYDR.Text.Trim() != "0" && this.tbFCYDR.Text.Trim() != "" && this.tbFCYDR.Text.Trim() != "0.00"
                && (this.tbFCYEXRATE.Text.Trim() != "" && this.tbFCYEXRATE.Text.Trim() != "0" && this.tbFCYEXRATE.Text.Trim() != "0.00" && this.tbFCYEXRATE.Text.Trim() != "0.000" && this.tbFCYEXRATE.Text.Trim() != "0.0000"))
            {
                this.tbAMTDR.Text = (decimal.Parse(this.tbFCYDR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2");
                cwVouitemsEntity.AMTDR = decimal.Parse((decimal.Parse(this.tbFCYDR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2"));
                this.tbAMTCR.Text = "0";
                cwVouitemsEntity.AMTCR = 0;
            }
            // Same rule for the foreign credit; because it runs second, it wins when both foreign
            // fields are filled and zeroes the debit set just above.
            if (this.tbFCYCR.Text.Trim() != "0" && this.tbFCYCR.Text.Trim() != "" && this.tbFCYCR.Text.Trim() != "0.00"
                && (this.tbFCYEXRATE.Text.Trim() != "" && this.tbFCYEXRATE.Text.Trim() != "0" && this.tbFCYEXRATE.Text.Trim() != "0.00" && this.tbFCYEXRATE.Text.Trim() != "0.000" && this.tbFCYEXRATE.Text.Trim() != "0.0000"))
            {
                this.tbAMTCR.Text = (decimal.Parse(this.tbFCYCR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2");
                cwVouitemsEntity.AMTCR = decimal.Parse((decimal.Parse(this.tbFCYCR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2"));
                this.tbAMTDR.Text = "0";
                cwVouitemsEntity.AMTDR = 0;
            }

            // Zero-like rates are stored and shown as 1. Other rates are rounded to four places
            // through the #.#### format, so 6.83456 becomes 6.8346. The amounts above used the
            // rate as typed, before this rounding.
            if (this.tbFCYEXRATE.Text.Trim() == "" || this.tbFCYEXRATE.Text.Trim() == "0" || this.tbFCYEXRATE.Text.Trim() == "0.00" || this.tbFCYEXRATE.Text.Trim() == "0.000" || this.tbFCYEXRATE.Text.Trim() == "0.0000")
            {
                cwVouitemsEntity.FCYEXRATE = 1;
                this.tbFCYEXRATE.Text = "1";
            }
            else
            {
                cwVouitemsEntity.FCYEXRATE = decimal.Parse(decimal.Parse(this.tbFCYEXRATE.Text.Trim()).ToString("#.####"));
            }
            // Zero-like foreign amounts are normalized to the text 0, which the currency test
            // below relies on; as with local amounts, a nonzero foreign credit clears the foreign
            // debit.
            if (this.tbFCYDR.Text.Trim() == "" || this.tbFCYDR.Text.Trim() == "0" || this.tbFCYDR.Text.Trim() == "0.00")
            {
                this.tbFCYDR.Text = "0";
                cwVouitemsEntity.FCYDR = 0;
            }
            else
            {
                cwVouitemsEntity.FCYDR = decimal.Parse(decimal.Parse(this.tbFCYDR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.FCYCR = 0;
            }
            if (this.tbFCYCR.Text.Trim() == "" || this.tbFCYCR.Text.Trim() == "0" || this.tbFCYCR.Text.Trim() == "0.00")
            {
                this.tbFCYCR.Text = "0";
                cwVouitemsEntity.FCYCR = 0;
            }
            else
            {
                cwVouitemsEntity.FCYCR = decimal.Parse(decimal.Parse(this.tbFCYCR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.FCYDR = 0;
            }
            // The line counts as foreign-currency when either foreign textbox holds a nonzero
            // value after normalization; the FCYNO literal chosen here selects which account row
            // supplies the flags below.
            if (this.tbFCYCR.Text.Trim() != "0" && this.tbFCYCR.Text.Trim() != "" && this.tbFCYCR.Text.Trim() != "0.00" || this.tbFCYDR.Text.Trim() != "0" && this.tbFCYDR.Text.Trim() != "" && this.tbFCYDR.Text.Trim() != "0.00")
            {
                cwVouitemsEntity.ISFCY = true;
                cwVouitemsEntity.FCYNO = "USD";
            }
            else
            {
                cwVouitemsEntity.ISFCY = false;
                cwVouitemsEntity.FCYNO = "RMB";
            }
            // Lines on the receivable account named in cw_design take their department, employee,
            // corporate and item flags and their DC side from that account's cw_accitems row,
            // using the foreign-currency row when FCYNO is USD. Without a row the flags are false,
            // and DC defaults to D for the local account and C for the foreign one.
            if (ds.Tables[0].Rows[0]["AR"].ToString().Trim() == this.hd_comboACCID.Value.Trim())
            {
                if (cwVouitemsEntity.FCYNO.ToString().Trim() == "RMB")
                {
                    if (dsAR == null)
                    {
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "D";
                    }
                    else
                    {
                        // Boolean.Parse accepts only True or False text, case-insensitive and
                        // trimmed, so these columns must hold booleans.
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        // DC is D only when the account's DC text equals this literal exactly; any
                        // other text gives C.
                        if (dsAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
                else if (cwVouitemsEntity.FCYNO.ToString().Trim() == "USD")
                {
                    // Foreign receivables read the ARFC account row with the same parsing as the
                    // local case.
                    if (dsARFC == null)
                    {
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "C";
                    }
                    else
                    {
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
                // For the receivable account the counterparty always comes from the inputs,
                // whether or not the account row was found.
                cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();

            }
            else if (ds.Tables[0].Rows[0]["AP"].ToString().Trim() == this.hd_comboACCID.Value.Trim())
            {
                // For the payable account, a missing account row also clears the counterparty.
                // Otherwise the counterparty comes from the inputs, and the flags come from the
                // local or foreign account row, as for receivables.
                if (cwVouitemsEntity.FCYNO.ToString().Trim() == "RMB")
                {
                    if (dsAP == null)
                    {
                        cwVouitemsEntity.CORPID = "";
                        cwVouitemsEntity.CUSTOMERNAME = "";
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "C";
                    }
                    else
                    {
                        cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                        cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
                else if (cwVouitemsEntity.FCYNO.ToString().Trim() == "USD")
                {
                    if (dsAPFC == null)
                    {
                        cwVouitemsEntity.CORPID = "";
                        cwVouitemsEntity.CUSTOMERNAME = "";
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "C";
                    }
                    else
                    {
                        cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                        cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
            }
            else
            {
                // Any other account keeps the counterparty from the inputs, with all flags false
                // and DC fixed at C.
                cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();
                cwVouitemsEntity.ISDEPTACC = false;
                cwVouitemsEntity.ISEMPLACC = false;
                cwVouitemsEntity.ISCORPACC = false;
                cwVouitemsEntity.ISITEMACC = false;
                cwVouitemsEntity.DC = "C";
            }
            // The order number comes from the hidden field, so the line always lands in the order
            // the page was opened for.
            cwVouitemsEntity.ORDNO = this.hdORDNO.Value.Trim();
            // int.Parse throws on blank or non-numeric text; getEnter fills a blank item number
            // before calling, so only typed text can fail here.
            cwVouitemsEntity.ITEMNO = int.Parse(this.tbITEMNO.Text.Trim());
            cwVouitemsEntity.EXPLAN = this.tbEXPLAN.Text.Trim();
            cwVouitemsEntity.ACCID = this.hd_comboACCID.Value.Trim();
            cwVouitemsEntity.ACCNAME = this.tbACCNAME.Text.Trim();

            cwVouitemsEntity.SALE = this.hd_comboSALE.Value.Trim();

            cwVouitemsEntity.BLNO = this.tbBLNO.Text.Trim();
            // Set to true on insert; getEdit does not set ISSYS.
            cwVouitemsEntity.ISSYS = true;

            // Fields with no input on this form are written with empty or zero values on every
            // save.
            cwVouitemsEntity.MODIFIEDUSER = strUserID;
            cwVouitemsEntity.QTYUNIT = "";
            cwVouitemsEntity.QTYDR = 0;
            cwVouitemsEntity.QTYCR = 0;
            cwVouitemsEntity.DEPTID = "";
            cwVouitemsEntity.EMPLID = "";
            cwVouitemsEntity.PITEMID = 0;
            cwVouitemsEntity.ITEMID = "0";
            cwVouitemsEntity.FIELD10 = "";
            cwVouitemsEntity.FIELD9 = "";
            cwVouitemsEntity.FIELD8 = "";
            cwVouitemsEntity.FIELD7 = "";
            cwVouitemsEntity.FIELD6 = "";
            cwVouitemsEntity.FIELD5 = "";
            cwVouitemsEntity.FIELD4 = "";
            cwVouitemsEntity.FIELD3 = "";
            cwVouitemsEntity.FIELD2 = "";
            cwVouitemsEntity.FIELD1 = "";
            cwVouitemsEntity.FSETTLCODE = "";
            cwVouitemsEntity.FSETTLENO = "";
            cwVouitemsEntity.PACCID = "";
            cwVouitemsEntity.PROPERTY = 0;
            cwVouitemsEntity.GRADE = 0;

            // AddAll's count decides the result; only a positive count goes on to update the
            // header.
            int result = cwVouitemsDA.AddAll(cwVouitemsEntity);
            if (result > 0)
            {
                CwVouchersDA cwVouchersDA = new CwVouchersDA();
                CwVouchersEntity cwVouchersEntity = new CwVouchersEntity();
                cwVouchersEntity.ORDNO = this.hdORDNO.Value.Trim();

                // Totals are summed over all lines of the order, the new one included, then
                // rounded to two places, and blank or zero-like sums store 0. Debit lines of
                // 100.00 and 250.50 give a header debit of 350.50.
                string AMTDR = t_All_Da.GetStrSQL("AMTDR", "select sum(AMTDR) as AMTDR from cw_vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.Trim()) + "'");
                string AMTCR = t_All_Da.GetStrSQL("AMTCR", "select sum(AMTCR) as AMTCR from cw_vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.Trim()) + "'");
                if (AMTDR.Trim() != "0" && AMTDR.Trim() != "" && AMTDR.Trim() != "0.00")
                {
                    cwVouchersEntity.AMTDR = decimal.Parse(decimal.Parse(AMTDR.Trim()).ToString("F2"));
                }
                else
                {
                    cwVouchersEntity.AMTDR = 0;
                }
                if (AMTCR.Trim() != "0" && AMTCR.Trim() != "" && AMTCR.Trim() != "0.00")
                {
                    cwVouchersEntity.AMTCR = decimal.Parse(decimal.Parse(AMTCR.Trim()).ToString("F2"));
                }
                else
                {
                    cwVouchersEntity.AMTCR = 0;
                }
                // The returned true reflects the line insert; the header update's count does not
                // change it.
                result = cwVouchersDA.UpdateAMT(cwVouchersEntity);
                return true;
            }
            else
            {
                return false;
            }


        }
        /// <summary>
        /// Applies the same lookups and rules as getAdd, but reuses the GID in ViewState and
        /// updates that row instead of inserting. It does not set ISSYS, and it returns false when
        /// Update reports no rows changed.
        /// </summary>
        protected bool getEdit()//修改
        {
            T_ALL_DA t_All_Da = new T_ALL_DA();
            sSQL = "SELECT top 1 * from cw_design";
            DataSet ds = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["AR"].ToString().Trim()) + "'";
            DataSet dsAR = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["AP"].ToString().Trim()) + "'";
            DataSet dsAP = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["ARFC"].ToString().Trim()) + "'";
            DataSet dsARFC = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["APFC"].ToString().Trim()) + "'";
            DataSet dsAPFC = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim()) + "'";
            DataSet dsAPM = t_All_Da.GetAllSQL(sSQL);
            sSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlEscape(ds.Tables[0].Rows[0]["APTMSFC"].ToString().Trim()) + "'";
            DataSet dsAPt = t_All_Da.GetAllSQL(sSQL);

            CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
            CwVouitemsEntity cwVouitemsEntity = new CwVouitemsEntity();

            // ViewState GID comes from the id query value or from an earlier getAdd on this page,
            // so it names the row to overwrite.
            this.hdGid.Value = ViewState["GID"].ToString().Trim();
            cwVouitemsEntity.GID = this.hdGid.Value.Trim();

            if (this.tbAMTDR.Text.Trim() == "" || this.tbAMTDR.Text.Trim() == "0" || this.tbAMTDR.Text.Trim() == "0.00")
            {
                cwVouitemsEntity.AMTDR = 0;
            }
            else
            {
                cwVouitemsEntity.AMTDR = decimal.Parse(decimal.Parse(this.tbAMTDR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.AMTCR = 0;
            }
            if (this.tbAMTCR.Text.Trim() == "" || this.tbAMTCR.Text.Trim() == "0" || this.tbAMTCR.Text.Trim() == "0.00")
            {
                cwVouitemsEntity.AMTCR = 0;
            }
            else
            {
                cwVouitemsEntity.AMTCR = decimal.Parse(decimal.Parse(this.tbAMTCR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.AMTDR = 0;
            }

            // Foreign amounts override local ones in the same order as in getAdd, with the credit
            // applied last.
            if (this.tbFCYDR.Text.Trim() != "0" && this.tbFCYDR.Text.Trim() != "" && this.tbFCYDR.Text.Trim() != "0.00"
                && (this.tbFCYEXRATE.Text.Trim() != "" && this.tbFCYEXRATE.Text.Trim() != "0" && this.tbFCYEXRATE.Text.Trim() != "0.00" && this.tbFCYEXRATE.Text.Trim() != "0.000" && this.tbFCYEXRATE.Text.Trim() != "0.0000"))
            {
                this.tbAMTDR.Text = (decimal.Parse(this.tbFCYDR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2");
                cwVouitemsEntity.AMTDR = decimal.Parse((decimal.Parse(this.tbFCYDR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2"));
                this.tbAMTCR.Text = "0";
                cwVouitemsEntity.AMTCR = 0;
            }
            if (this.tbFCYCR.Text.Trim() != "0" && this.tbFCYCR.Text.Trim() != "" && this.tbFCYCR.Text.Trim() != "0.00"
                && (this.tbFCYEXRATE.Text.Trim() != "" && this.tbFCYEXRATE.Text.Trim() != "0" && this.tbFCYEXRATE.Text.Trim() != "0.00" && this.tbFCYEXRATE.Text.Trim() != "0.000" && this.tbFCYEXRATE.Text.Trim() != "0.0000"))
            {
                this.tbAMTCR.Text = (decimal.Parse(this.tbFCYCR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2");
                cwVouitemsEntity.AMTCR = decimal.Parse((decimal.Parse(this.tbFCYCR.Text.Trim()) * decimal.Parse(this.tbFCYEXRATE.Text.Trim())).ToString("F2"));
                this.tbAMTDR.Text = "0";
                cwVouitemsEntity.AMTDR = 0;
            }

            // Rate defaulting and four-place rounding work as in getAdd.
            if (this.tbFCYEXRATE.Text.Trim() == "" || this.tbFCYEXRATE.Text.Trim() == "0" || this.tbFCYEXRATE.Text.Trim() == "0.00" || this.tbFCYEXRATE.Text.Trim() == "0.000" || this.tbFCYEXRATE.Text.Trim() == "0.0000")
            {
                cwVouitemsEntity.FCYEXRATE = 1;
                this.tbFCYEXRATE.Text = "1";
            }
            else
            {
                cwVouitemsEntity.FCYEXRATE = decimal.Parse(decimal.Parse(this.tbFCYEXRATE.Text.Trim()).ToString("#.####"));
            }
            if (this.tbFCYDR.Text.Trim() == "" || this.tbFCYDR.Text.Trim() == "0" || this.tbFCYDR.Text.Trim() == "0.00")
            {
                this.tbFCYDR.Text = "0";
                cwVouitemsEntity.FCYDR = 0;
            }
            else
            {
                cwVouitemsEntity.FCYDR = decimal.Parse(decimal.Parse(this.tbFCYDR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.FCYCR = 0;
            }
            if (this.tbFCYCR.Text.Trim() == "" || this.tbFCYCR.Text.Trim() == "0" || this.tbFCYCR.Text.Trim() == "0.00")
            {
                this.tbFCYCR.Text = "0";
                cwVouitemsEntity.FCYCR = 0;
            }
            else
            {
                cwVouitemsEntity.FCYCR = decimal.Parse(decimal.Parse(this.tbFCYCR.Text.Trim()).ToString("F2"));
                cwVouitemsEntity.FCYDR = 0;
            }
            if (this.tbFCYCR.Text.Trim() != "0" && this.tbFCYCR.Text.Trim() != "" && this.tbFCYCR.Text.Trim() != "0.00" || this.tbFCYDR.Text.Trim() != "0" && this.tbFCYDR.Text.Trim() != "" && this.tbFCYDR.Text.Trim() != "0.00")
            {
                cwVouitemsEntity.ISFCY = true;
                cwVouitemsEntity.FCYNO = "USD";
            }
            else
            {
                cwVouitemsEntity.ISFCY = false;
                cwVouitemsEntity.FCYNO = "RMB";
            }
            // The account choice follows getAdd: receivable, payable or any other account, each
            // with the same defaults.
            if (ds.Tables[0].Rows[0]["AR"].ToString().Trim() == this.hd_comboACCID.Value.Trim())
            {
                if (cwVouitemsEntity.FCYNO.ToString().Trim() == "RMB")
                {
                    if (dsAR == null)
                    {
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "D";
                    }
                    else
                    {
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
                else if (cwVouitemsEntity.FCYNO.ToString().Trim() == "USD")
                {
                    if (dsARFC == null)
                    {
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "C";
                    }
                    else
                    {
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
                cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();

            }
            else if (ds.Tables[0].Rows[0]["AP"].ToString().Trim() == this.hd_comboACCID.Value.Trim())
            {
                if (cwVouitemsEntity.FCYNO.ToString().Trim() == "RMB")
                {
                    if (dsAP == null)
                    {
                        cwVouitemsEntity.CORPID = "";
                        cwVouitemsEntity.CUSTOMERNAME = "";
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "C";
                    }
                    else
                    {
                        cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                        cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
                else if (cwVouitemsEntity.FCYNO.ToString().Trim() == "USD")
                {
                    if (dsAPFC == null)
                    {
                        cwVouitemsEntity.CORPID = "";
                        cwVouitemsEntity.CUSTOMERNAME = "";
                        cwVouitemsEntity.ISDEPTACC = false;
                        cwVouitemsEntity.ISEMPLACC = false;
                        cwVouitemsEntity.ISCORPACC = false;
                        cwVouitemsEntity.ISITEMACC = false;
                        cwVouitemsEntity.DC = "C";
                    }
                    else
                    {
                        cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                        cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();
                        cwVouitemsEntity.ISCORPACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                        cwVouitemsEntity.ISDEPTACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                        cwVouitemsEntity.ISEMPLACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                        cwVouitemsEntity.ISITEMACC = Boolean.Parse(dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        if (dsAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            cwVouitemsEntity.DC = "C";
                        }

                    }
                }
            }
            else
            {
                cwVouitemsEntity.CORPID = this.tbCORPID.Text.Trim();
                cwVouitemsEntity.CUSTOMERNAME = this.hd_comboCUSTOMERNAME.Value.Trim();
                cwVouitemsEntity.ISDEPTACC = false;
                cwVouitemsEntity.ISEMPLACC = false;
                cwVouitemsEntity.ISCORPACC = false;
                cwVouitemsEntity.ISITEMACC = false;
                cwVouitemsEntity.DC = "C";
            }
            cwVouitemsEntity.ORDNO = this.hdORDNO.Value.Trim();
            // The item number may have been replaced by getEnter when it clashed with another line
            // of the order.
            cwVouitemsEntity.ITEMNO = int.Parse(this.tbITEMNO.Text.Trim());
            cwVouitemsEntity.EXPLAN = this.tbEXPLAN.Text.Trim();
            cwVouitemsEntity.ACCID = this.hd_comboACCID.Value.Trim();
            cwVouitemsEntity.ACCNAME = this.tbACCNAME.Text.Trim();

            cwVouitemsEntity.SALE = this.hd_comboSALE.Value.Trim();

            cwVouitemsEntity.BLNO = this.tbBLNO.Text.Trim();

            cwVouitemsEntity.MODIFIEDUSER = strUserID;
            cwVouitemsEntity.QTYUNIT = "";
            cwVouitemsEntity.QTYDR = 0;
            cwVouitemsEntity.QTYCR = 0;
            cwVouitemsEntity.DEPTID = "";
            cwVouitemsEntity.EMPLID = "";
            cwVouitemsEntity.PITEMID = 0;
            cwVouitemsEntity.ITEMID = "0";
            cwVouitemsEntity.FIELD10 = "";
            cwVouitemsEntity.FIELD9 = "";
            cwVouitemsEntity.FIELD8 = "";
            cwVouitemsEntity.FIELD7 = "";
            cwVouitemsEntity.FIELD6 = "";
            cwVouitemsEntity.FIELD5 = "";
            cwVouitemsEntity.FIELD4 = "";
            cwVouitemsEntity.FIELD3 = "";
            cwVouitemsEntity.FIELD2 = "";
            cwVouitemsEntity.FIELD1 = "";
            cwVouitemsEntity.FSETTLCODE = "";
            cwVouitemsEntity.FSETTLENO = "";
            cwVouitemsEntity.PACCID = "";
            cwVouitemsEntity.PROPERTY = 0;
            cwVouitemsEntity.GRADE = 0;


            // The update count decides the result; a positive count refreshes the header totals
            // exactly as after an insert.
            int result = cwVouitemsDA.Update(cwVouitemsEntity);
            if (result > 0)
            {
                CwVouchersDA cwVouchersDA = new CwVouchersDA();
                CwVouchersEntity cwVouchersEntity = new CwVouchersEntity();
                cwVouchersEntity.ORDNO = this.hdORDNO.Value.Trim();

                // Sums run after the update, so the edited amounts are already counted.
                string AMTDR = t_All_Da.GetStrSQL("AMTDR", "select sum(AMTDR) as AMTDR from cw_vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.Trim()) + "'");
                string AMTCR = t_All_Da.GetStrSQL("AMTCR", "select sum(AMTCR) as AMTCR from cw_vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.Trim()) + "'");
                if (AMTDR.Trim() != "0" && AMTDR.Trim() != "" && AMTDR.Trim() != "0.00")
                {
                    cwVouchersEntity.AMTDR = decimal.Parse(decimal.Parse(AMTDR.Trim()).ToString("F2"));
                }
                else
                {
                    cwVouchersEntity.AMTDR = 0;
                }
                if (AMTCR.Trim() != "0" && AMTCR.Trim() != "" && AMTCR.Trim() != "0.00")
                {
                    cwVouchersEntity.AMTCR = decimal.Parse(decimal.Parse(AMTCR.Trim()).ToString("F2"));
                }
                else
                {
                    cwVouchersEntity.AMTCR = 0;
                }
                result = cwVouchersDA.UpdateAMT(cwVouchersEntity);
                return true;
            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// Central save: picks the action from hdHandle, makes sure the item number is set and
        /// unique in the order, runs getAdd or getEdit, then tells the parent page or shows an
        /// error. A strF of adds marks a save started by the add buttons and sends adds to the
        /// parent instead of the mode. An hdHandle other than add, addfull or edit saves nothing
        /// and shows the error.
        /// </summary>
        protected void getEnter(string strF)   //ENTER处理方法
        {
            bool handleResult = false;
            string returnVal = "";
            if (this.hdHandle.Value.Equals("add"))   //添加
            {
                AttributeManage agf = new AttributeManage();
                // A blank item number gets the next free one.
                if (this.tbITEMNO.Text.Trim() == "")
                {
                    this.tbITEMNO.Text = GetITEMNO();
                }
                T_ALL_DA t_all_da = new T_ALL_DA();
                returnVal = t_all_da.GetStrSQL("GID", "select GID from Cw_Vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.ToString().Trim()) + "' and ITEMNO='" + SqlEscape(this.tbITEMNO.Text.Trim()) + "'");
                if (returnVal.Trim() != "")
                {
                    this.tbITEMNO.Text = GetITEMNO();
                }
                handleResult = getAdd();
            }
            else if (this.hdHandle.Value.Equals("addfull"))   //添加
            {
                AttributeManage agf = new AttributeManage();
                if (this.tbITEMNO.Text.Trim() == "")
                {
                    this.tbITEMNO.Text = GetITEMNO();
                }
                T_ALL_DA t_all_da = new T_ALL_DA();
                returnVal = t_all_da.GetStrSQL("GID", "select GID from Cw_Vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.ToString().Trim()) + "' and ITEMNO='" + SqlEscape(this.tbITEMNO.Text.Trim()) + "'");
                if (returnVal.Trim() != "")
                {
                    this.tbITEMNO.Text = GetITEMNO();
                }
                // addfull saves exactly like add: a new line under a new GID, holding the copied
                // values as edited.
                handleResult = getAdd();
            }
            else if (this.hdHandle.Value.Equals("edit"))  //修改
            {
                AttributeManage agf = new AttributeManage();
                if (this.tbITEMNO.Text.Trim() == "")
                {
                    this.tbITEMNO.Text = GetITEMNO();
                }
                T_ALL_DA t_all_da = new T_ALL_DA();
                // Edit excludes its own GID, so keeping the line's current number is not a clash.
                returnVal = t_all_da.GetStrSQL("GID", "select GID from Cw_Vouitems where ORDNO='" + SqlEscape(this.hdORDNO.Value.ToString().Trim()) + "' and ITEMNO='" + SqlEscape(this.tbITEMNO.Text.Trim()) + "' and GID<>'" + SqlEscape(ViewState["GID"].ToString().Trim()) + "'");
                if (returnVal.Trim() != "")
                {
                    this.tbITEMNO.Text = GetITEMNO();
                }
                handleResult = getEdit();

            }
            // Set whether or not the save worked, so the hdEnter trigger in Page_Load does not
            // save again on the next postback.
            this.hdEnter.Value = "1";
            if (handleResult)
            {

                // After a save a line exists, so delete and both add buttons are enabled.
                this.ibDel.Enabled = true;
                this.ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // adds comes from the two add buttons; any other caller sends the current mode.
                if (strF == "adds")
                {
                    returnVal = ViewState["GID"].ToString().Trim() + "','" + this.hdHandle.Value.Trim();
                    // JavaScriptStringEncode escapes quotes and backslashes so the values stay
                    // inside the single-quoted script arguments.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','adds');</script>");
                }
                else
                {
                    returnVal = ViewState["GID"].ToString().Trim() + "','" + this.hdHandle.Value.Trim();
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(this.hdHandle.Value.Trim()) + "');</script>");
                }
            }
            else
            {
                // Reached when the insert or update count is not positive, or when the mode is
                // unknown.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('出错，请重新填写！');</script>");
            }
        }

        /// <summary>
        /// Saves the current line, then switches to addfull so the inputs stay as a template for
        /// the next line; the item number is cleared so the next save picks a fresh one. getEnter
        /// must run before hdHandle changes, because it reads the current mode.
        /// </summary>
        protected void ibFullAdd_Click(object sender, System.EventArgs e)
        {
            getEnter("adds");
            this.hdHandle.Value = "addfull";
            this.tbITEMNO.Text = "";
            this.ibDel.Enabled = false;
        }
        /// <summary>
        /// Saves the current line, then starts a blank new one in add mode; delete stays off until
        /// the next save.
        /// </summary>
        protected void ibAdd_Click(object sender, System.EventArgs e)
        {
            getEnter("adds");
            this.hdHandle.Value = "add";
            getNull();
            this.ibDel.Enabled = false;

        }
        /// <summary>
        /// Deletes the line whose GID is in ViewState, passing the GID already wrapped in single
        /// quotes. A negative count shows an error; otherwise the parent reloads on any remaining
        /// line of the order, or, when none is left, the form becomes a blank add.
        /// </summary>
        protected void ibDel_Click(object sender, System.EventArgs e)
        {
            CwVouitemsDA CwVouitemsDA = new CwVouitemsDA();
            int result = CwVouitemsDA.DeleteAll("'" + SqlEscape(ViewState["GID"].ToString().Trim()) + "'");
            if (result < 0)
            {
                // history.back leaves the page after the alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>alert('操作出错！');history.back();</script>");
            }
            else
            {
                T_ALL_DA t_All_Da = new T_ALL_DA();
                // top 1 picks any other line of the same order; excluding the deleted GID means it
                // is never chosen.
                string mVal = t_All_Da.GetStrSQL("gid", "select top 1 gid from [Cw_Vouitems] where ORDNO='" + SqlEscape(this.hdORDNO.Value.ToString().Trim()) + "' and GID<>'" + SqlEscape(ViewState["GID"].ToString().Trim()) + "'");
                if (mVal.Trim() != "")
                {
                    // del tells the parent that the reload follows a deletion; mVal is the line to
                    // show next.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(mVal) + "','del');</script>");
                }
                else
                {
                    // With no lines left, the page stays and is reset for a new first line;
                    // ViewState GID still names the deleted row, but getAdd replaces it on the
                    // next save.
                    this.hdHandle.Value = "add";
                    getNull();
                    this.ibDel.Enabled = false;
                }
            }

        }
        /// <summary>
        /// True only when the text parses as an Int32 under the current culture: 42 and -7 pass,
        /// while 1.5, empty text, null and values beyond the Int32 range fail, because int.Parse
        /// throws and the catch returns false.
        /// </summary>
        public bool IsNumeric(string s)
        {
            int result = 0;
            bool success = true;
            try
            {
                result = int.Parse(s);
            }
            catch
            {
                result = 0;
                success = false;
            }
            return success;

        }
    }
}

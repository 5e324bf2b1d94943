/*
 * Records a payment settlement against one pay application bill, or merges several cached pay
 * applications into a single settlement. Page_Load reads the user and company from Session and the
 * bill number, type and merge cache name from the query string, then seeds hidden fields on first
 * load. While h_enter is not "1" it prefills h_settleinfo with a settles JSON built from the
 * application; once the client sets h_enter to "1" it calls RecordSettleFee, which parses that
 * JSON and the form fields into entities plus a list of SQL statements and hands them to one
 * data-access call. With type 2 and a merge cache name, MergePayApplicationInfo totals the cached
 * applications into h_total, and a submit runs PostPayApplicationSettle instead.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CalbeRo.Settlements
{
    public class DoPayApplicationSettlement : System.Web.UI.Page
    {

        /// <summary>
        /// Trimmed "billno" query value; stays null when the parameter is absent, which skips the
        /// prefill in Page_Load.
        /// </summary>
        private string strBillNO;
        private string strUserID;
        private string strShowName;
        private string strCompanyID;
        private string strDeptName;
        /// <summary>
        /// Parsed from the "type" query value, defaulting to 0; only the value 2 turns on the merge
        /// path in Page_Load.
        /// </summary>
        private int   iSettleType;
        /// <summary>
        /// Session key under which a DataTable of pay application GIDs (first column) is kept for
        /// the merge path.
        /// </summary>
        private string strMergeCacheName;
        /// <summary>
        /// Working copy of recvContainer_2 while RecordSettleFee reads advance-payment usage rows;
        /// cleared again once they are turned into SQL.
        /// </summary>
        private string recvJSON_2;

        protected HtmlForm form1;
        protected HtmlGenericControl dvBillNO;
        protected HtmlInputText txt_billNO;
        protected HtmlGenericControl dvCustomerName;
        protected HtmlInputText txt_customerName;
        protected HtmlGenericControl dvBillStatus;
        protected HtmlInputText txt_billStatus;
        protected HtmlGenericControl dvSettleType;
        protected HtmlSelect sel_settlemode;
        protected HtmlGenericControl dvVoucherNO;
        protected HtmlInputText txt_voucherNO;
        protected HtmlGenericControl dvChequeNo;
        protected HtmlInputText txt_chequeno;
        protected HtmlGenericControl dvSettleUser;
        protected HtmlInputText txt_settleUser;
        protected HtmlGenericControl dvSettleTime;
        protected HtmlInputText txt_settleTime;
        protected HtmlGenericControl Div1;
        protected HtmlInputText txt_chequenousd;
        protected HtmlGenericControl mygrid_container_paydo;
        protected HtmlGenericControl YFDiv;
        protected HtmlGenericControl Div11;
        protected HtmlGenericControl Div14;
        protected HtmlGenericControl Div12;
        protected HtmlGenericControl Div13;
        protected HtmlGenericControl Div15;
        protected HtmlGenericControl Div22;
        protected HtmlGenericControl Div23;
        protected HtmlGenericControl Div24;
        protected HtmlGenericControl Div25;
        protected HtmlInputButton btAccess;
        protected HtmlGenericControl Div2;
        protected HtmlSelect ddl_bb1;
        protected HtmlGenericControl Div3;
        protected HtmlSelect ddl_bb2;
        protected HtmlGenericControl Div4;
        protected HtmlSelect ddl_bb3;
        protected HtmlGenericControl Div5;
        protected HtmlSelect ddl_bb4;
        protected HtmlGenericControl Div6;
        protected HtmlSelect ddl_bb5;
        protected HtmlGenericControl Div7;
        protected HtmlInputText txt_hl1;
        protected HtmlGenericControl Div8;
        protected HtmlInputText txt_hl2;
        protected HtmlGenericControl Div9;
        protected HtmlInputText txt_hl3;
        protected HtmlGenericControl Div10;
        protected HtmlInputText txt_hl4;
        protected HtmlGenericControl Div16;
        protected HtmlInputText txt_hl5;
        protected HtmlGenericControl Div17;
        protected HtmlInputText txt_je1;
        protected HtmlGenericControl Div18;
        protected HtmlInputText txt_je2;
        protected HtmlGenericControl Div19;
        protected HtmlInputText txt_je3;
        protected HtmlGenericControl Div20;
        protected HtmlInputText txt_je4;
        protected HtmlGenericControl Div21;
        protected HtmlInputText txt_je5;
        protected HtmlGenericControl mygrid_recv_2;
        protected HtmlTextArea txt_remark;
        protected HtmlInputButton btn_enter;
        protected HtmlInputButton btn_print;
        protected HtmlInputButton btn_cancel;
        protected HtmlInputHidden h_billno;
        protected HtmlInputHidden h_feecache;
        protected HtmlInputHidden h_settlecurrency;
        /// <summary>
        /// Holds the {"settles":[...]} text built in Page_Load and parsed back by RecordSettleFee,
        /// so both sides depend on its exact layout.
        /// </summary>
        protected HtmlInputHidden h_settleinfo;
        /// <summary>
        /// Submit flag shared with client script: "1" means the user pressed enter, and it is set
        /// to "2" after a merge post or "0" after a single settlement so a later load does not run
        /// the settlement again.
        /// </summary>
        protected HtmlInputHidden h_enter;
        protected HtmlInputHidden h_currency;
        protected HtmlInputHidden h_rmbamount;
        protected HtmlInputHidden h_usdamount;
        protected HtmlInputHidden h_bankinfo;
        /// <summary>
        /// Receives the {"totals":[{"totalrmb":..,"totalusd":..}]} JSON from
        /// MergePayApplicationInfo.
        /// </summary>
        protected HtmlInputHidden h_total;
        protected HtmlInputHidden h_usdaccount;
        protected HtmlInputHidden h_rmbaccount;
        protected HtmlInputHidden h_ctl;
        protected HtmlInputHidden h_cur;
        /// <summary>
        /// Company flag read on first load; RecordSettleFee writes advance-payment SQL only when it
        /// holds the text "True".
        /// </summary>
        protected HtmlInputHidden h_ISADVANCE;
        protected HtmlInputHidden h_je1;
        protected HtmlInputHidden h_je5;
        /// <summary>
        /// Currency for the advance line, seeded to "RMB" on first load and read into
        /// ADVANCE_CURRENCY.
        /// </summary>
        protected HtmlInputHidden h_bb5;
        /// <summary>
        /// "1" tells RecordSettleFee to apply the advance-payment usage rows in recvContainer_2;
        /// seeded to "0".
        /// </summary>
        protected HtmlInputHidden h_isAccess;
        /// <summary>
        /// Client-filled JSON of advance-payment rows to draw on, parsed in RecordSettleFee.
        /// </summary>
        protected HtmlInputHidden recvContainer_2;
        protected HtmlInputHidden h_feetype;

        /// <summary>
        /// Runs on every request; the order matters because the prefill, the single-bill submit and
        /// the merge path all read fields set at the top of this method.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Each Session value is copied only when present, so a missing entry leaves the field
            // null; strCompanyID is concatenated into SQL later, and strUserID.Trim() in
            // RecordSettleFee would throw on null.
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

            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString().Trim();
            }
            if (Request.QueryString["type"] != null)
            {
                // int.Parse throws FormatException if "type" is present but not an integer, so the
                // request fails before any settlement work.
                iSettleType = int.Parse(Request.QueryString["type"].ToString());
            }
            else
            {
                iSettleType = 0;
            }
            if (Request.QueryString["mergecachename"] != null)
            {
                strMergeCacheName = Request.QueryString["mergecachename"].ToString().Trim();
            }

            // Defaults are set only on the first GET, so values the client changed in hidden
            // fields survive postbacks.
            if (!IsPostBack)
            {
                EntityDA.T_ALL_DA md_db = new global::CalbeRo.EntityDA.T_ALL_DA();

                // The settle time defaults to the database server's getdate() result, not the web
                // server clock, and only when the box is empty.
                if (this.txt_settleTime.Value.Trim() == "")
                {
                    string RQS = md_db.GetStrSQL("rq", "select getdate() as rq");
                    this.txt_settleTime.Value = RQS;
                }

                // Stored as text; RecordSettleFee compares it to the literal "True".
                h_ISADVANCE.Value = md_db.GetStrSQL("ISADVANCE", "select ISADVANCE from subcomp_seae_def where CORPID='" + strCompanyID + "'");

                h_isAccess.Value = "0";
                h_feetype.Value = "2";
                h_bb5.Value = "RMB";
            }

            // Any h_enter other than "1" (empty, "0" or "2") means this request only loads data;
            // "1" means settle.
            if (h_enter.Value.Trim() != "1")
            {
                // 01. 检查是否需要从出账单转入付费结算申请
                if (strBillNO != null)
                {                    
                    if (strBillNO.Equals("") == false)
                    {
                        // The JSON is built only when h_settleinfo is empty, so a postback keeps
                        // whatever the client edited in it.
                        if (h_settleinfo.Value.ToString().Trim().Equals(""))
                        {
                            Models.FeePayApplicationEntity fpa = new global::CalbeRo.Models.FeePayApplicationEntity();
                            EntityDA.FeePaySettleApplicationDA fpsda = new global::CalbeRo.EntityDA.FeePaySettleApplicationDA();
                            // GetFeePayApplicationByBillNO returns an entity whose GID is null
                            // when nothing matched, which the next check uses to skip the prefill.
                            fpa = fpsda.GetFeePayApplicationByBillNO(strBillNO, strCompanyID);

                            if (fpa.GID != null)
                            {
                                h_rmbamount.Value = fpa.AmountRMB.ToString();
                                h_usdamount.Value = fpa.AmountUSD.ToString();

                                // Remaining amounts are the applied totals less what is already
                                // settled; for example AmountRMB 1000 and SettleRMB 400 give 600,
                                // which becomes both "amount" and "ctl" below while "applyamount"
                                // stays 1000.
                                decimal rmb = fpa.AmountRMB - fpa.SettleRMB;
                                decimal usd = fpa.AmountUSD - fpa.SettleUSD;

                                // 02、处理账户信-----start
                                StringBuilder p_Sb = new StringBuilder();
                                p_Sb.Append("{\"settles\":[");
                                // ck1 records whether an RMB entry was written so a following USD
                                // entry starts with a comma and the array stays valid.
                                bool ck1 = false;
                                // One entry is written for the application's currency; if CURRENCY
                                // is neither "RMB" nor "USD", the settles array is left empty.
                                if (fpa.CURRENCY == "RMB")
                                {
                                    // Each entry gets a fresh GUID "id"; RecordSettleFee reads
                                    // past it, and "account" and "bank" start empty for the client
                                    // to fill.
                                    p_Sb.Append("{\"id\":\"" + System.Guid.NewGuid().ToString() + "\",");
                                    p_Sb.Append("\"cur\":\"RMB\",");
                                    p_Sb.Append("\"applyamount\":\"" + fpa.AmountRMB.ToString() + "\",");
                                    p_Sb.Append("\"amount\":\"" + rmb.ToString() + "\",");
                                    p_Sb.Append("\"ctl\":\"" + rmb.ToString() + "\",");
                                    p_Sb.Append("\"uctl\":\"0\",");
                                    p_Sb.Append("\"cur2\":\"RMB\",");
                                    p_Sb.Append("\"rate2\":\"" + fpa.Rate.ToString() + "\",");
                                    p_Sb.Append("\"amount2\":\"" + rmb.ToString() + "\",");
                                    p_Sb.Append("\"account\":\"\",");
                                    p_Sb.Append("\"bank\":\"\"}");
                                    ck1 = true;
                                    // h_cur and h_ctl expose the chosen currency and remaining
                                    // amount to client script.
                                    h_cur.Value = "RMB";
                                    h_ctl.Value = rmb.ToString();
                                }
                                if (fpa.CURRENCY == "USD")
                                {
                                    if (ck1)
                                    {
                                        p_Sb.Append(",{\"id\":\"" + System.Guid.NewGuid().ToString() + "\",");
                                        p_Sb.Append("\"cur\":\"USD\",");
                                        p_Sb.Append("\"applyamount\":\"" + fpa.AmountUSD.ToString() + "\",");
                                        p_Sb.Append("\"amount\":\"" + usd.ToString() + "\",");
                                        p_Sb.Append("\"ctl\":\"" + usd.ToString() + "\",");
                                        p_Sb.Append("\"uctl\":\"0\",");
                                        p_Sb.Append("\"cur2\":\"USD\",");
                                        p_Sb.Append("\"rate2\":\"" + fpa.Rate.ToString() + "\",");
                                        p_Sb.Append("\"amount2\":\"" + usd.ToString() + "\",");
                                        p_Sb.Append("\"account\":\"\",");
                                        p_Sb.Append("\"bank\":\"\"}");
                                    }
                                    else
                                    {
                                        p_Sb.Append("{\"id\":\"" + System.Guid.NewGuid().ToString() + "\",");
                                        p_Sb.Append("\"cur\":\"USD\",");
                                        p_Sb.Append("\"applyamount\":\"" + fpa.AmountUSD.ToString() + "\",");
                                        p_Sb.Append("\"amount\":\"" + usd.ToString() + "\",");
                                        p_Sb.Append("\"ctl\":\"" + usd.ToString() + "\",");
                                        p_Sb.Append("\"uctl\":\"0\",");
                                        p_Sb.Append("\"cur2\":\"USD\",");
                                        p_Sb.Append("\"rate2\":\"" + fpa.Rate.ToString() + "\",");
                                        p_Sb.Append("\"amount2\":\"" + usd.ToString() + "\",");
                                        p_Sb.Append("\"account\":\"\",");
                                        p_Sb.Append("\"bank\":\"\"}");
                                    }
                                    h_cur.Value = "USD";
                                    h_ctl.Value = usd.ToString();
                                }

                                p_Sb.Append("]}");
                                
                                // RecordSettleFee parses this by splitting on "},{", "," and ":",
                                // so the values written here must not contain commas, colons or
                                // brackets.
                                h_settleinfo.Value = p_Sb.ToString();

                                // The customer name is shown read-only; RecordSettleFee later
                                // copies it from this box into the settlement.
                                txt_customerName.Value = fpa.CustomerName.Trim();
                                txt_customerName.Disabled = true;

                                txt_remark.Value = fpa.Remark;
                                // 02、处理账户信-----end
                            }
                        }
                    }
                }
            }
            else
            {
                // Submit path for a single bill: the settlement is built from the form and
                // h_settleinfo posted with this request.
                RecordSettleFee();
            }

            // 02. 检查是否需要合并既有付款申请单生成新出账单
            if (strMergeCacheName != null && iSettleType == 2)
            {
                // Totals are rebuilt on every load in merge mode so h_total stays current across
                // postbacks.
                MergePayApplicationInfo();
            }

            // 03. 如果提交则要处理出账结算的相关操作
            if (h_enter.Value.Trim() == "1" && strMergeCacheName != null && iSettleType == 2)
            {
                // 05. 合并付款申请单生成新单
                PostPayApplicationSettle();                
            }
        }

        /// <summary>
        /// Sums the applied RMB and USD amounts of every application GID in the Session DataTable
        /// and writes them to h_total; the customer name comes from the first row.
        /// </summary>
        private void MergePayApplicationInfo()
        {
            StringBuilder totalsb = new StringBuilder();

            EntityDA.FeePaySettleApplicationDA sda = new global::CalbeRo.EntityDA.FeePaySettleApplicationDA();
            DataTable dt = new System.Data.DataTable();
            if (Session[strMergeCacheName] != null)
            {
                // Without the cache entry, dt stays an empty table, the loop does nothing and both
                // totals are written as 0.
                dt = (DataTable)Session[strMergeCacheName];
            }

            totalsb.Append("{");
            totalsb.Append("\"totals\":");
            totalsb.Append("[");
            totalsb.Append("{");

            decimal totalrmb = 0;
            decimal totalusd = 0;

            for (int n = 0; n < dt.Rows.Count; n++)
            {
                Models.FeePayApplicationEntity fpa = new global::CalbeRo.Models.FeePayApplicationEntity();
                // Column 0 of each cached row is taken as the application GID; rows that do not
                // resolve (null entity or null GID) add nothing.
                fpa = sda.GetFeePayApplicationByGID(dt.Rows[n][0].ToString());

                if (fpa != null)
                {
                    if (fpa.GID != null)
                    {
                        if (fpa.AmountUSD != 0)
                        {
                            totalusd = totalusd + fpa.AmountUSD;
                        }
                        if (fpa.AmountRMB != 0)
                        {
                            totalrmb = totalrmb + fpa.AmountRMB;
                        }
                        // Only row 0 sets the customer name, so if that row does not resolve the
                        // box keeps its previous value.
                        if (n == 0)
                        {
                            txt_customerName.Value = fpa.CustomerName;
                        }
                    }
                }
            }

            // Totals are written as bare numbers, not quoted strings, e.g.
            // {"totals":[{"totalrmb":1500,"totalusd":20}]}.
            totalsb.Append("\"totalrmb\":" + totalrmb.ToString() + ",");
            totalsb.Append("\"totalusd\":" + totalusd.ToString());
            totalsb.Append("}");
            totalsb.Append("]");
            totalsb.Append("}");

            h_total.Value = totalsb.ToString();
        }

        /// <summary>
        /// Builds one settlement entity from all cached applications and submits it with the
        /// application list through MergePayApplicationSettle, reporting the result with a client
        /// alert.
        /// </summary>
        private void PostPayApplicationSettle()
        {
            EntityDA.FeePaySettleDA sda = new global::CalbeRo.EntityDA.FeePaySettleDA();
            EntityDA.FeePaySettleApplicationDA asda = new global::CalbeRo.EntityDA.FeePaySettleApplicationDA();
            DataTable dt = new System.Data.DataTable();
            if (Session[strMergeCacheName] != null)
            {
                dt = (DataTable)Session[strMergeCacheName];
            }
            IList<Models.FeePayApplicationEntity> appls_list = new List<Models.FeePayApplicationEntity>();
            Models.FeeSettlementEntity payso_entity = new global::CalbeRo.Models.FeeSettlementEntity();
            // The new settlement gets a fresh GID on every call, so each submit creates a separate
            // record.
            payso_entity.GID = System.Guid.NewGuid().ToString();
            decimal totalrmb = 0;
            decimal totalusd = 0;

            for (int n = 0; n < dt.Rows.Count; n++)
            {
                Models.FeePayApplicationEntity applsetyle_entity = new global::CalbeRo.Models.FeePayApplicationEntity();
                // Application GIDs come from column 0 of the cached DataTable, as in
                // MergePayApplicationInfo.
                applsetyle_entity = asda.GetFeePayApplicationByGID(dt.Rows[n][0].ToString());

                if (applsetyle_entity != null)
                {
                    // Only entities with a GID join appls_list, while the amounts below are added
                    // for any non-null entity.
                    if (applsetyle_entity.GID != null)
                    {
                        appls_list.Add(applsetyle_entity);
                    }
                    if (applsetyle_entity.AmountUSD != 0) //存在美元
                    {
                        totalusd = totalusd + applsetyle_entity.AmountUSD;
                    }
                    if (applsetyle_entity.AmountRMB != 0) //存在人民币
                    {
                        totalrmb = totalrmb + applsetyle_entity.AmountRMB;
                    }
                }
            }

            payso_entity.AmountRMB = totalrmb;
            payso_entity.AmountUSD = totalusd;            
            payso_entity.AccountRMB = this.h_rmbaccount.Value.Trim();
            payso_entity.AccountUSD = this.h_usdaccount.Value.Trim();
            // Any nonzero USD total makes the whole settlement USD; for example RMB 500 and USD 20
            // give currency "USD" and ACCOUNTS_MONEY 20, while RMB 500 and USD 0 give "RMB" and
            // 500.
            payso_entity.ACCOUNTS_CURRENCY = payso_entity.AmountUSD == 0 ? "RMB" : "USD";
            payso_entity.ACCOUNTS_RATE  = payso_entity.Rate;
            payso_entity.ACCOUNTS_MONEY = payso_entity.AmountUSD == 0 ? payso_entity.AmountRMB : payso_entity.AmountUSD;
            payso_entity.PREPAY_CURRENCY = payso_entity.AmountUSD == 0 ? "RMB" : "USD";
            payso_entity.PREPAY_RATE = payso_entity.Rate;
            // Prepay, financial and advance money start at 0 on the merged settlement; only the
            // accounts and AHSR lines carry the total.
            payso_entity.PREPAY_MONEY = 0;
            payso_entity.AHSR_CURRENCY = payso_entity.AmountUSD == 0 ? "RMB" : "USD";
            payso_entity.AHSR_RATE = payso_entity.Rate;
            payso_entity.AHSR_MONEY = payso_entity.AmountUSD == 0 ? payso_entity.AmountRMB : payso_entity.AmountUSD;
            payso_entity.FINANCIAL_CURRENCY = payso_entity.AmountUSD == 0 ? "RMB" : "USD";
            payso_entity.FINANCIAL_RATE = payso_entity.Rate;
            payso_entity.FINANCIAL_MONEY = 0;
            payso_entity.ADVANCE_CURRENCY = payso_entity.AmountUSD == 0 ? "RMB" : "USD";
            payso_entity.ADVANCE_RATE = payso_entity.Rate;
            payso_entity.ADVANCE_MONEY = 0;
            payso_entity.BillType = 1;
            payso_entity.BillStatus = 1;
            payso_entity.SettleMode = 1;
            payso_entity.ChequeNo = this.txt_chequeno.Value.Trim();
            payso_entity.ChequeNoUsd = this.txt_chequenousd.Value.Trim();
            payso_entity.SettleUser = strUserID;
            payso_entity.CustomerName = this.txt_customerName.Value;            
            // int.Parse throws if the settle-mode dropdown posts a non-numeric value, which stops
            // the submit before the data-access call.
            payso_entity.SettleType = int.Parse(this.sel_settlemode.Value);
            payso_entity.Remark = this.txt_remark.Value.Trim();
            payso_entity.CompanyID = strCompanyID;
            payso_entity.FinancialVoucher = "";
            payso_entity.VoucherNO = this.txt_voucherNO.Value.Trim();

            // A return of 1 is treated as success; any other value takes the failure alert.
            int vb = sda.MergePayApplicationSettle(appls_list, payso_entity, strCompanyID, strUserID);
            if (vb == 1)
            {
                btn_enter.Disabled = true;
                // Setting h_enter to "2" keeps a later load of this page from taking the submit
                // branch again.
                h_enter.Value = "2";

                // On success the script calls the page's refresh() and reloads the opener window
                // so its list shows the new state.
                Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('付费结算提交成功');refresh();window.parent.opener.location.href = window.parent.opener.location.href;</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('付费结算提交失败');refresh()</script>");
            }
        }

        /// <summary>
        /// 付款申请结算方式
        /// 1、检查费用结算单据单据的结算方式处理，然后生成结算事务...
        /// </summary>
        private void RecordSettleFee()
        {
            // Turns the posted settles JSON and form lines into a FeeSettlementEntity, updates the
            // application's settled amounts and status, and collects raw SQL in al (fee-do
            // allocation, exchange gain/loss rows, advance payments and their usage), then passes
            // everything to SettleFeePayApplication in one call; ik stays 0 unless that call
            // returns 1.
            string settleinfo = "";
            int ik = 0;

            settleinfo = h_settleinfo.Value;
            // The settlement number is generated before any validation, so it is computed even
            // when no fee-do rows exist and nothing is saved.
            string sln = CreateSettleCode();
            //当前付费结算单Model
            Models.FeeSettlementEntity feeso_entity = new global::CalbeRo.Models.FeeSettlementEntity();
            // ma is the settlement GID and is also passed to cwvouchersadd in the success script.
            string ma = System.Guid.NewGuid().ToString();
            feeso_entity.GID = ma;

            string Cur = "";            // 收款币种
            decimal ApplyAmount = 0;    // 付款申请金额
            decimal amount = 0;         // 申请金额,未转汇率
            decimal Ctl = 0;            // 剩余金额
            decimal uCtl = 0;           // 使用金额，未解除
            string Cur2 = "";           // 结算币种
            decimal amount2 = 0;        // 结算金额
            string Account = "";        // 指定账户
            decimal originamount = 0;   // 结算金额
            string bank = "";           // 指定银行

            // 解析费用结算的情况
            if (settleinfo != "")
            {
                // Takes the text between the first "[" and the first "]", so a bracket inside a
                // value would cut the settles array short.
                string regelmes = settleinfo.Substring(settleinfo.IndexOf("[") + 1, (settleinfo.IndexOf("]") - settleinfo.IndexOf("[") - 1));
                // Entries are split on "},{", which matches the layout written in Page_Load
                // without spaces between objects.
                string[] regelmessplit = regelmes.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (regelmessplit.Length > 0)
                {
                    for (int m = 0; m < regelmessplit.Length; m++)
                    {
                        regelmessplit[m] = regelmessplit[m].ToString().Replace("{", "");
                        regelmessplit[m] = regelmessplit[m].ToString().Replace("}", "");
                        // Fields are split on plain commas and each field on ":", so only the text
                        // before a second colon reaches res[1].
                        string[] sds = regelmessplit[m].Split(new char[] { ',' });
                        if (sds.Length > 0)
                        {
                            string mycur = "";
                            // The values below are plain locals, not per entry, so with several
                            // entries the last one's cur, applyamount, ctl and cur2 win.
                            for (int n = 0; n < sds.Length; n++)
                            {
                                string[] res = sds[n].Split(new char[] { ':' });
                                switch (res[0].Replace("\"", ""))
                                {
                                    case "id":
                                        break;
                                    case "cur":
                                        mycur = res[1].ToString().Replace("\"", "").Trim();
                                        Cur = mycur;
                                        break;
                                    case "applyamount":
                                        ApplyAmount = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "amount":
                                        amount = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "ctl":
                                        Ctl = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "uctl":
                                        uCtl = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "cur2":
                                        Cur2 = res[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "rate2":
                                        // rate2 becomes the settlement rate, later used for the
                                        // exchange gain/loss calculation.
                                        feeso_entity.Rate = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "amount2":
                                        // amount2 is routed by Cur2, so "cur2" must come before
                                        // "amount2" in the entry, as it does in the JSON built by
                                        // Page_Load.
                                        if (Cur2.Equals("RMB"))
                                        {
                                            feeso_entity.AmountRMB = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        }
                                        if (Cur2.Equals("USD"))
                                        {
                                            feeso_entity.AmountUSD = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        }
                                        originamount = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "account":
                                        // The account is filed under the receiving currency (cur),
                                        // not the settlement currency (cur2).
                                        if (mycur.Equals("RMB"))
                                        {
                                            feeso_entity.AccountRMB = res[1].ToString().Replace("\"", "").Trim();
                                        }
                                        if (mycur.Equals("USD"))
                                        {
                                            feeso_entity.AccountUSD = res[1].ToString().Replace("\"", "").Trim();
                                        }
                                        Account = res[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "bank":
                                        bank = res[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // Accounts not supplied by the JSON are stored as empty strings rather than null.
            if (feeso_entity.AccountUSD == null)
            {
                feeso_entity.AccountUSD = "";
            }
            if (feeso_entity.AccountRMB == null)
            {
                feeso_entity.AccountRMB = "";
            }

            // The five breakdown lines (accounts, prepay, AHSR, financial, advance) each take a
            // currency, rate and amount; a blank box becomes 0, and a non-numeric one makes
            // decimal.Parse throw before anything is saved.
            feeso_entity.ACCOUNTS_CURRENCY = this.ddl_bb1.Value.Trim();
            feeso_entity.ACCOUNTS_RATE = this.txt_hl1.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_hl1.Value.Trim());
            feeso_entity.ACCOUNTS_MONEY = this.txt_je1.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_je1.Value.Trim());
            feeso_entity.PREPAY_CURRENCY = this.ddl_bb2.Value.Trim();
            feeso_entity.PREPAY_RATE = this.txt_hl2.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_hl2.Value.Trim());
            feeso_entity.PREPAY_MONEY = this.txt_je2.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_je2.Value.Trim());
            feeso_entity.AHSR_CURRENCY = this.ddl_bb3.Value.Trim();
            feeso_entity.AHSR_RATE = this.txt_hl3.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_hl3.Value.Trim());
            feeso_entity.AHSR_MONEY = this.txt_je3.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_je3.Value.Trim());
            feeso_entity.FINANCIAL_CURRENCY = this.ddl_bb4.Value.Trim();
            feeso_entity.FINANCIAL_RATE = this.txt_hl4.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_hl4.Value.Trim());
            feeso_entity.FINANCIAL_MONEY = this.txt_je4.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_je4.Value.Trim());
            // The advance currency comes from the hidden h_bb5 rather than a dropdown, so it stays
            // "RMB" unless client script changes it.
            feeso_entity.ADVANCE_CURRENCY = this.h_bb5.Value.Trim();
            feeso_entity.ADVANCE_RATE = this.txt_hl5.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_hl5.Value.Trim());
            feeso_entity.ADVANCE_MONEY = this.txt_je5.Value.Trim() == "" ? 0 : decimal.Parse(this.txt_je5.Value.Trim());

            // 提交付款申请单
            EntityDA.FeeDoDA fda = new global::CalbeRo.EntityDA.FeeDoDA();
            EntityDA.FeeDA fd_db = new global::CalbeRo.EntityDA.FeeDA();
            IList<Models.FeeEntity> applsetyle_fee = new List<Models.FeeEntity>();
            IList<Models.FeeDoEntity> app_list = new List<Models.FeeDoEntity>();    //Do 实体类
            IList<Models.FeeDoEntity> reapp_list = new List<Models.FeeDoEntity>();  //Do 实体类
            // Fee-do rows for this bill drive the allocation; when the list is empty nothing is
            // saved, ik stays 0 and the failure alert is shown.
            reapp_list = fda.GetFeeDoByBillNO_DelCRDR(strBillNO);
            // 存在数据
            if (reapp_list.Count > 0)
            {
                Models.FeePayApplicationEntity settleAppls_Entity = new global::CalbeRo.Models.FeePayApplicationEntity();
                EntityDA.FeePaySettleApplicationDA setyle_Appls = new global::CalbeRo.EntityDA.FeePaySettleApplicationDA();
                settleAppls_Entity = setyle_Appls.GetFeePayApplicationByBillNO(strBillNO, strCompanyID);
                // The status before this settlement is kept to choose SettleMode further down,
                // since BillStatus is overwritten below.
                int settle_oldstatus = settleAppls_Entity.BillStatus;

                // A null GID means no application matched the bill, which also leaves ik at 0.
                if (settleAppls_Entity.GID != null)
                {
                    settleAppls_Entity.SettleRate = settleAppls_Entity.Rate;       // 结算汇率....
                    settleAppls_Entity.SettleUser = strUserID;
                    // A blank box, or text containing "0001" (the year DateTime.MinValue prints
                    // as), leaves SettleTime unchanged instead of being parsed.
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        settleAppls_Entity.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }

                    // 结算事务
                    ArrayList al = new ArrayList();
                    // 抧除
                    if (ApplyAmount - Ctl != 0)
                    {
                        decimal Csum = 0;
                        // Every branch ends in break, so only the first fee-do row is allocated,
                        // and its DOAMOUNT is rewritten through SQL added to al.
                        foreach (Models.FeeDoEntity fyks in reapp_list)
                        {
                            Models.FeeDoEntity giend = fyks;
                            // 红冲单额是匹配的
                            if (giend.Amount == giend.DoAmount)
                            {
                                // Row fully applied: with Amount 1000, DoAmount 1000 and Ctl 600,
                                // Csum is 1000 and doam is 1000 - (1000 - 600) = 600, so the row's
                                // DOAMOUNT becomes 600; with Ctl 1000 the row is kept unchanged.
                                Csum = Csum + giend.DoAmount;
                                if (Ctl - Csum == 0)
                                {
                                    app_list.Add(giend);
                                    break;
                                }
                                else
                                {
                                    decimal doam = giend.Amount - (Csum - Ctl);
                                    String sqsl = "update [ch_fee_do] set [DOAMOUNT]=" + doam + " where GID='" + giend.GID.ToString().Trim() + "'";
                                    al.Add(sqsl);
                                    giend.DoAmount = giend.Amount - (Csum - Ctl);
                                    app_list.Add(giend);
                                    break;
                                }
                            }
                            else
                            {
                                // Row partly applied: with Amount 1000, DoAmount 400 and Ctl 600,
                                // Csum equals Ctl, so DOAMOUNT is set to 1000 and the in-memory
                                // DoAmount to 600.
                                Csum = Csum + (giend.Amount - giend.DoAmount);
                                if (Ctl - Csum == 0)
                                {
                                    decimal doam = giend.Amount;
                                    String sqsl = "update [ch_fee_do] set [DOAMOUNT]=" + doam + " where GID='" + giend.GID.ToString().Trim() + "'";
                                    al.Add(sqsl);
                                    giend.DoAmount = Ctl;
                                    app_list.Add(giend);
                                    break;
                                }
                                else
                                {
                                    // 结算金额分摊
                                    decimal doam = giend.DoAmount + Ctl;
                                    if (giend.DoAmount + Ctl == giend.Amount)
                                    {
                                        doam = giend.Amount;
                                    }
                                    String sqsl = "update [ch_fee_do] set [DOAMOUNT]=" + doam + " where GID='" + giend.GID.ToString().Trim() + "'";
                                    al.Add(sqsl);
                                    giend.DoAmount = Ctl;
                                    app_list.Add(giend);
                                    break;
                                }
                            }
                        }
                        // Ctl is added to the settled total of the receiving currency; for example
                        // AmountRMB 1000, SettleRMB 400 and Ctl 600 give 1000, status 4, while Ctl
                        // 300 gives 700, status 5. Any currency other than "RMB" goes to the USD
                        // totals.
                        if (Cur.Trim() == "RMB")
                        {
                            settleAppls_Entity.SettleRMB = settleAppls_Entity.SettleRMB + Ctl;
                            if (settleAppls_Entity.SettleRMB == settleAppls_Entity.AmountRMB)
                            {
                                settleAppls_Entity.BillStatus = 4;
                            }
                            else
                            {
                                settleAppls_Entity.BillStatus = 5;
                            }
                        }
                        else
                        {
                            settleAppls_Entity.SettleUSD = settleAppls_Entity.SettleUSD + Ctl;
                            if (settleAppls_Entity.SettleUSD == settleAppls_Entity.AmountUSD)
                            {
                                settleAppls_Entity.BillStatus = 4;
                            }
                            else
                            {
                                settleAppls_Entity.BillStatus = 5;
                            }
                        }
                    }
                    else
                    {
                        // Full settlement: all rows are used as they are and both settled totals
                        // are set to the applied totals.
                        app_list = reapp_list;
                        settleAppls_Entity.SettleRMB = settleAppls_Entity.AmountRMB;
                        settleAppls_Entity.SettleUSD = settleAppls_Entity.AmountUSD;
                        settleAppls_Entity.BillStatus = 4;
                    }

                    EntityDA.T_ALL_DA tm = new CalbeRo.EntityDA.T_ALL_DA();
                    // Exchange gain/loss rows are added only when the company's ISCGOL flag reads
                    // "True".
                    string ISCGOL = tm.GetStrSQL("ISCGOL", "select ISCGOL from subcomp_seae_def where CORPID='" + strCompanyID + "'");

                    if (ISCGOL.Trim() == "True")
                    {
                        foreach (Models.FeeDoEntity fds in app_list)
                        {
                            Models.FeeDoEntity min = fds;

                            Models.FeeEntity fee_db = new global::CalbeRo.Models.FeeEntity();
                            // The fee behind each allocated fee-do row supplies its currency and
                            // original rate.
                            fee_db = fd_db.GetFeeByID(min.FeeID.ToString().Trim());

                            decimal HLSY = 0;
                            string FeeCurrency = fee_db.Currency.ToString().Trim();             //费用币种
                            decimal FeeRate = fee_db.ExchangeRate;                              //费用汇率
                            decimal DoRate = min.ExchangeRate;                                  //抧除汇率

                            // Only fees whose currency differs from the settlement currency are
                            // considered; RMB fees give 0, so only USD fees can produce a row.
                            if (FeeCurrency.Trim() != Cur2.Trim())
                            {
                                if (FeeCurrency.Trim() == "RMB")
                                {
                                    HLSY = 0;
                                }
                                else if (FeeCurrency.Trim() == "USD")
                                {
                                    // The difference is valued at the settlement rate less the
                                    // fee-do rate and rounded to two places through "F2"; for
                                    // example DoAmount 100, settlement rate 7.1 and fee-do rate
                                    // 6.9 give 710 - 690 = 20.00.
                                    HLSY = decimal.Parse(((min.DoAmount * feeso_entity.Rate) - (min.DoAmount * DoRate)).ToString("F2"));
                                }

                                if (HLSY != 0)
                                {
                                    // The fetched fee object is reused as the new gain/loss fee:
                                    // it gets a new GID and an RMB amount of HLSY with rate 1, and
                                    // is collected in applsetyle_fee.
                                    fee_db.GID = System.Guid.NewGuid().ToString();
                                    fee_db.FeeName = "汇率损益";
                                    fee_db.UnitPrice = HLSY;
                                    fee_db.Quantity = 1;
                                    fee_db.Amount = HLSY;
                                    fee_db.Settlement = HLSY;
                                    fee_db.Currency = "RMB";
                                    fee_db.ExchangeRate = 1;
                                    fee_db.Remark = "汇率损益";
                                    fee_db.FeeType = 2;     //应付
                                    fee_db.EnterOperator = strUserID;
                                    fee_db.FeeStatus = 9;   //结算状态
                                    fee_db.WMSOUTBSNO = "";
                                    applsetyle_fee.Add(fee_db);

                                    // The fee-do row for the new fee copies the shipment columns
                                    // from the source fee-do row, but takes the new settlement
                                    // number as BILLNO, the new fee's GID as FEEID, and HLSY as
                                    // amount, settled amount and original amount.
                                    String mbdn = "INSERT INTO [ch_fee_do]([GID],[BILLNO],[BSNO],[MBLNO],[HBLNO],[CUSTOMERNAME],[BSTYPE],[FEEID],[FEENAME],[CURRENCY],[AMOUNT],[DOAMOUNT],[FEETYPE],[CATEGORY],[BILLSTATUS],[REMARK],[ISDELETED],[CREATETIME],[EXCHANGERATE],[ORIGCURRENCY],[DELETEUSER],[DELETETIME],[ORIGAMOUNT],[INVOICESETTLENO],[COMPANYID]) " +
                                                  " select '" + System.Guid.NewGuid().ToString() + "' as [GID],'" + sln + "' as [BILLNO],[BSNO],[MBLNO],[HBLNO],'" + SqlText(fee_db.CustomerName.ToString()) + "' as [CUSTOMERNAME],[BSTYPE],'" + fee_db.GID + "' as [FEEID],'" + fee_db.FeeName + "' as [FEENAME],'" + fee_db.Currency + "' as [CURRENCY]," + fee_db.Amount + " as [AMOUNT]," + fee_db.Amount + " as [DOAMOUNT],'" + fee_db.FeeType + "' as [FEETYPE],[CATEGORY],[BILLSTATUS],[REMARK],[ISDELETED],[CREATETIME],'" + fee_db.ExchangeRate + "' as [EXCHANGERATE],'" + fee_db.Currency + "' as [ORIGCURRENCY],[DELETEUSER],[DELETETIME]," + fee_db.Amount + " as [ORIGAMOUNT],[INVOICESETTLENO],[COMPANYID] from ch_fee_do where GID='" + min.GID.ToString().Trim() + "'";
                                    al.Add(mbdn);
                                }
                            }
                        }
                    }

                    feeso_entity.BillNO = sln;
                    feeso_entity.BillType = 2;
                    feeso_entity.VoucherNO = this.txt_voucherNO.Value.Trim();
                    feeso_entity.SettleUser = strUserID;
                    feeso_entity.BillStatus = 1;
                    // An application that was new (0) or partly settled (5) before this run gives
                    // SettleMode 1; any other earlier status gives 2.
                    if (settle_oldstatus == 0 || settle_oldstatus == 5)
                    {
                        feeso_entity.SettleMode = 1;
                    }
                    else
                    {
                        feeso_entity.SettleMode = 2;
                    }
                    feeso_entity.FinancialVoucher = "";
                    feeso_entity.BillType = 2;
                    feeso_entity.CustomerName = this.txt_customerName.Value.Trim();
                    feeso_entity.SettleType = int.Parse(this.sel_settlemode.Value);
                    feeso_entity.Remark = this.txt_remark.Value.Trim();
                    feeso_entity.CompanyID = strCompanyID.Trim();
                    feeso_entity.AuditUser = strUserID.Trim();
                    feeso_entity.ChequeNo = this.txt_chequeno.Value.Trim();
                    feeso_entity.ChequeNoUsd = this.txt_chequenousd.Value.Trim();
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        feeso_entity.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }

                    // Advance-payment handling runs only when the company flag read on first load
                    // is "True".
                    if (h_ISADVANCE.Value.Trim() == "True")
                    {
                        // 预付款
                        if (feeso_entity.PREPAY_MONEY != 0)
                        {
                            // TS is the rate stored with the advance payment; a zero or negative
                            // prepay rate falls back to 1.
                            decimal TS = 1;
                            if (feeso_entity.PREPAY_RATE != 0)
                            {
                                TS = feeso_entity.PREPAY_RATE;
                                if (TS <= 0)
                                {
                                    TS = 1;
                                }
                            }
                            else
                            {
                                TS = 1;
                            }
                            // The advance-payment record reuses the settlement GID as both GID and
                            // LINKGID and starts with DOAMOUNT 0, ISFINISH 0 and FEETYPE 2.
                            String ysvc = "INSERT INTO [ch_fee_advance_payment](GID,LINKGID,BILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,AMOUNT,CREATEUSER,CREATETIME,DOAMOUNT,SETTLEUSER,REMARK,ISDELETE,DELETEUSER,ISFINISH,COMPANYID,VOUCHERNO,EXCHANGERATE) " +
                                                           " values ('" + feeso_entity.GID.ToString() + "','" + feeso_entity.GID.ToString() + "','" + feeso_entity.BillNO.ToString() + "',2,'" + SqlText(feeso_entity.CustomerName.ToString()) + "','" + SqlText(feeso_entity.PREPAY_CURRENCY.ToString()) + "','" + feeso_entity.PREPAY_MONEY.ToString() + "','" + strUserID.Trim() + "',getdate(),0,'','',0,'',0,'" + strCompanyID.Trim() + "','','" + TS + "')";
                            al.Add(ysvc);
                        }
                        // Usage of existing advance payments is recorded only when the client set
                        // h_isAccess to "1".
                        if (this.h_isAccess.Value.Trim() == "1")
                        {
                            // 预付款利用记录
                            recvJSON_2 = "";
                            recvJSON_2 = recvContainer_2.Value.Trim();
                            if (!recvJSON_2.Trim().Equals(""))
                            {
                                // As with the settles JSON, only the text between the first "["
                                // and the first "]" is read.
                                String regexamj = recvJSON_2.Substring(recvJSON_2.IndexOf("[") + 1, (recvJSON_2.IndexOf("]") - recvJSON_2.IndexOf("[") - 1));
                                string[] regexamsplit = regexamj.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                                if (regexamsplit.Length > 0)
                                {
                                    for (int m = 0; m < regexamsplit.Length; m++)
                                    {
                                        String rsid = "";
                                        String bsname = "";
                                        String amname = "";
                                        String currency = "";
                                        String createtime = "";
                                        decimal dw_amount = 0;
                                        decimal dw_amount2 = 0;
                                        decimal dw_amount3 = 0;
                                        String isfinish = "";

                                        regexamsplit[m] = regexamsplit[m].ToString().Replace("{", "");
                                        regexamsplit[m] = regexamsplit[m].ToString().Replace("}", "");
                                        // The regex splits only on commas followed by an even
                                        // number of quotes, so commas inside quoted values, such
                                        // as a customer name, stay in their field.
                                        string[] sds = Regex.Split(regexamsplit[m], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                                        if (sds.Length > 0)
                                        {
                                            for (int n = 0; n < sds.Length; n++)
                                            {
                                                string[] res = sds[n].Split(new char[] { ':' });
                                                switch (res[0].Replace("\"", ""))
                                                {
                                                    case "GID":
                                                        rsid = res[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "CUSTOMERNAME":
                                                       UnicodeEncoding ucode = new UnicodeEncoding();
                                                       amname = ucode.GetString(ucode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(res[1].ToString().Replace("\"", "").Trim())));
                                                        break;
                                                    case "BILLNO":
                                                        bsname = res[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "CREATETIME":
                                                        createtime = res[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "CURRENCY":
                                                        currency = res[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "AMOUNT":
                                                        dw_amount = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                                        break;
                                                    case "DOAMOUNT2":
                                                        dw_amount2 = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                                        break;
                                                    case "DOAMOUNT":
                                                        dw_amount3 = decimal.Parse(res[1].ToString().Replace("\"", "").Trim());
                                                        break;
                                                    case "ISFINISH":
                                                        isfinish = res[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                }
                                            }
                                        }

                                        // A row is applied only when it has a GID and a nonzero
                                        // DOAMOUNT; other rows are skipped.
                                        if (dw_amount3 != 0 && rsid.Trim() != "")
                                        {
                                            // ISFINISH is written into SQL without quotes, so
                                            // anything other than digits is replaced with 0.
                                            if (!Regex.IsMatch(isfinish, "^[0-9]+$"))
                                            {
                                                isfinish = "0";
                                            }
                                            // The used amount is added to the existing DOAMOUNT,
                                            // and only rows not marked deleted are changed.
                                            String frepays = " update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT+" + dw_amount3 + ",ISFINISH=" + isfinish + " where GID='" + SqlText(rsid) + "'" +
                                                             " and (ISDELETE=0 or ISDELETE is null)";
                                            al.Add(frepays);
                                            // The detail row links the advance payment (LINKGID,
                                            // BILLNO) to this settlement (SETTLELINKGID,
                                            // SETTLEBILLNO) with the amount used.
                                            String yszoe = "INSERT INTO [ch_fee_advance_payment_detail](GID,LINKGID,BILLNO,SETTLELINKGID,SETTLEBILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,DOAMOUNT,SETTLEUSER,SETTLETIME,REMARK,ISDELETE,DELETEUSER,COMPANYID,VOUCHERNO) " +
                                                           " values ('" + System.Guid.NewGuid().ToString() + "','" + SqlText(rsid) + "','" + SqlText(bsname) + "','" + feeso_entity.GID.ToString() + "','" + feeso_entity.BillNO.ToString() + "',2,'" + SqlText(amname) + "','" + SqlText(currency) + "'," + dw_amount3 + ",'" + strUserID.Trim() + "',getdate(),'',0,'','" + strCompanyID.Trim() + "','')";
                                            al.Add(yszoe);
                                        }
                                    }
                                }

                                // The container is cleared once the rows are turned into SQL, so a
                                // repeated post does not apply the same usage twice.
                                recvJSON_2 = "";
                                recvContainer_2.Value = "";
                            }
                        }
                    }

                    // Entities, the allocated fee-do rows, the new gain/loss fees and all
                    // collected SQL go to one call; only a return of 1 locks the form.
                    ik = setyle_Appls.SettleFeePayApplication(feeso_entity, settleAppls_Entity, app_list, strCompanyID, strUserID, applsetyle_fee, al);
                    if (ik == 1)
                    {
                        btn_enter.Disabled = true;
                        txt_voucherNO.Disabled = true;
                        sel_settlemode.Disabled = true;
                        txt_remark.Disabled = true;
                    }
                }
            }

            // 03. 在客户端显示 - txt_billNO.Value,出账的账单号
            if (ik == 1)
            {
                // On success the generated settlement number is shown and the header fields are
                // locked.
                txt_billNO.Value = sln;
                txt_customerName.Disabled = true;
                sel_settlemode.Disabled = true;
                txt_voucherNO.Disabled = true;

                // 04. 重计回出账单的情况
                EntityDA.FeeSettlementDA sda = new CalbeRo.EntityDA.FeeSettlementDA();
                // The settlement is read back by number so the stored settle time and user are
                // shown, not the posted values.
                feeso_entity = sda.GetFeeSettlementByBillNO(sln);

                txt_billStatus.Value = "锁定";
                // "yyyy-MM-dd HH:mm:ss" keeps a format DateTime.Parse accepts if the box is posted
                // again.
                txt_settleTime.Value = feeso_entity.SettleTime.ToString("yyyy-MM-dd HH:mm:ss");

                EntityDA.UserDA ed_db = new global::CalbeRo.EntityDA.UserDA();
                Models.UserEntity dkm = ed_db.GetUserSignByID(feeso_entity.SettleUser);
                txt_settleUser.Value = dkm.ShowName;

                // Resetting h_enter to "0" keeps the next load from settling again.
                h_enter.Value = "0";

                EntityDA.T_ALL_DA md_db = new CalbeRo.EntityDA.T_ALL_DA();
                // Voucher creation is offered only when both cw_design flags, ISSETTLEMENTS and
                // ISSETTLEMENTSOPEN, read "True"; then the script also calls cwvouchersadd with
                // the settlement GID before closing.
                string wokeffs = md_db.GetStrSQL("ISSETTLEMENTS", "SELECT TOP 1 ISSETTLEMENTS FROM cw_design");

                if (wokeffs.Trim() == "True")
                {
                    string jedit = md_db.GetStrSQL("ISSETTLEMENTSOPEN", "SELECT TOP 1 ISSETTLEMENTSOPEN FROM cw_design");
                    if (jedit.Trim() == "True")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('付费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;cwvouchersadd('"+ma+"');window.close();</script>");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('付费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('付费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                }
            }
            else
            {
                // Covers every path where ik stayed 0: no fee-do rows, no matching application, or
                // a failed save.
                Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('付费结算失败');</script>");
            }
        }

        /// <summary>
        /// Doubles single quotes so text can sit inside a SQL string literal, e.g. it's becomes
        /// it''s; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 账单合并号-产生器
        /// </summary>
        /// <returns></returns>
        private string CreateSettleCode()
        {
            // Builds the next settlement number as BANKSHEAD + "CR" + year + two-digit month + a
            // four-digit sequence. It takes the highest existing number with that prefix from both
            // ch_fee_payapplication and ch_fee_settlement, strips the leading zeros of its
            // sequence, adds 1 and zero-pads the result. For example a last sequence of 0041
            // becomes 41, then 42, then 0042, and with no existing number the result ends in 0001.
            int bm = 4;
            string value = "";
            EntityDA.T_ALL_DA ysm = new CalbeRo.EntityDA.T_ALL_DA();
            string ITem = ysm.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");

            string cs1 = ITem + "CR";

            EntityDA.FeeDoDA change_da = new EntityDA.FeeDoDA();
            DateTime serR2 = new DateTime();
            // The date part comes from getServerDateTime, not the web server clock.
            serR2 = change_da.getServerDateTime();
            string yccz = serR2.Year.ToString();
            // The month is zero-padded to two digits so the prefix has a fixed length and sorts
            // correctly as text.
            string refe = serR2.Month.ToString().Length < 2 ? ("0" + serR2.Month.ToString()) : serR2.Month.ToString();
            string cs2 = yccz + refe;
            string cs3 = cs1 + cs2;
            // The UNION of both tables keeps applications and settlements from getting the same
            // number; ORDER BY BILLNO DESC relies on the fixed-width, zero-padded sequence sorting
            // as text.
            string si = " SELECT TOP 1 BILLNO FROM  " +
                                        " (" +
                                        " SELECT BILLNO FROM ch_fee_payapplication WHERE BILLNO LIKE '" + cs1 + cs2 + "%'" +
                                        " UNION " +
                                        " SELECT BILLNO FROM ch_fee_settlement WHERE BILLNO LIKE '" + cs1 + cs2 + "%'" +
                                        " ) as A ORDER BY BILLNO DESC";
            DataTable y1 = change_da.GetExcuteSql(si).Tables[0];
            ArrayList kgh = new ArrayList();

            // kgh holds four digit slots that start as 0.
            for (int nh = 0; nh < bm; nh++)
            {
                kgh.Add(0);
            }

            string szc = "";
            if (y1.Rows.Count > 0) //有数据
            {
                string strpvalue = y1.Rows[0][0].ToString();
                // The sequence is stripped of its prefix only when the prefix is found, and its
                // leading zeros are removed only when it is exactly four characters long.
                if (strpvalue.IndexOf(cs3) >= 0)
                {
                    strpvalue = strpvalue.Substring(cs3.Length, strpvalue.Length - (cs3.Length));
                    if (strpvalue.Length == bm)
                    {
                        for (int nh = 0; nh < strpvalue.Length; nh++)
                        {
                            if (strpvalue[nh].ToString().IndexOf("0") == 0) // 第一个是0
                            {
                                strpvalue = strpvalue.Remove(nh, 1);
                                // After a removal, nh is set to -1 so the loop checks the new
                                // first character again.
                                nh = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                int my_number = int.Parse(strpvalue);
                my_number = my_number + 1;
                string champ = my_number.ToString();

                int jg = kgh.Count - 1;
                // The incremented digits are written right to left into the slots, leaving the
                // leading slots at 0; a sequence past 9999 has five digits, which drives jg below
                // zero and throws.
                for (int kgg = champ.Length - 1; kgg >= 0; kgg--)
                {
                    kgh[jg] = champ[kgg];
                    jg--;
                }
            }
            else
            {
                // With no earlier number, the last slot goes from 0 to 1, giving 0001.
                int kkf = int.Parse(kgh[kgh.Count - 1].ToString());
                kgh[kgh.Count - 1] = (kkf + 1).ToString();
            }

            for (int nh = 0; nh < kgh.Count; nh++)
            {
                szc = szc + kgh[nh].ToString();
            }

            value = cs1 + cs2 + szc;

            return value;
        }

        public string UnicodeToGB(string text)
        {
            MatchCollection mc = Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder buffer = new StringBuilder();
                foreach (Match m in mc)
                {
                    string s = m.Value;
                    if (s.IndexOf("\\") >= 0)
                    {
                        string new_str = s.Substring(2);
                        byte[] bytes = new byte[2];
                        bytes[1] = Convert.ToByte(Convert.ToInt32(new_str.Substring(0, 2), 16));
                        bytes[0] = Convert.ToByte(Convert.ToInt32(new_str.Substring(2), 16));
                        buffer.Append(Encoding.Unicode.GetString(bytes));
                    }
                    else
                    {
                        buffer.Append(s);
                    }

                }
                return buffer.ToString();
            }
            // Text with no matches is returned unchanged.
            return text;
        }
    }
}

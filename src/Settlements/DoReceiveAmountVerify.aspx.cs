/*
 * Records a receipt verification by writing the chosen fees, the settlement amounts per currency
 * and the received amounts together through FeeDoDA.DoVerifyRecvAmountByRecvSettle. On the first
 * request, Page_Load takes the fee list from the session entry named by the obj query value and
 * removes that entry. It keeps that text in a hidden field, along with the currency and the two
 * exchange rates, so later postbacks still have them. When a postback arrives with the hidden
 * h_enter field set to 1, RecordSettleFee parses the three hidden-field lists, builds the entities
 * and saves them. Each save gets a new DR settlement number from CreateSettleCode and a new CV
 * verification number from CreateVerifyInvoiceCode.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
namespace CalbeRo.Settlements
{
    public partial class DoReceiveAmountVerify : System.Web.UI.Page
    {
        /// <summary>
        /// Settlement number from CreateSettleCode. It is set inside RecordSettleFee and stamped on
        /// every fee and on the settlement.
        /// </summary>
        private string strBillNO;
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Fee list text in a bracketed, JSON-like form. It is read from session on the first load
        /// and from h_feecache on the save postback.
        /// </summary>
        private string strFeeCache;
        private string strCacheName;
        private string strSettleCurrency;
        /// <summary>
        /// Rates come from the rex and uex query values. Page fields do not survive postbacks, so
        /// the hidden h_usdtormb and h_rmbtousd fields carry them to RecordSettleFee.
        /// </summary>
        private decimal usdToRmb;
        private decimal rmbToUsd;
        private string strVerifyCacheName;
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
            if (Request.QueryString["verifycachename"] != null)
            {
                strVerifyCacheName = Request.QueryString["verifycachename"].ToString().Trim();
                this.h_verifycache.Value = strVerifyCacheName;
            }
            if (!Page.IsPostBack)
            {
                // The settlement time comes from the database server's clock, not the web
                // server's, through a select of getdate().
                if (txt_settleTime.Value.Trim() == "")
                {
                    T_ALL_DA TAD = new T_ALL_DA();
                    string rq = TAD.GetStrSQL("rq", "select getdate() as rq");
                    txt_settleTime.Value = rq;
                }
            }
            // Any request where h_enter is not 1, including the first GET, only loads the
            // query-string data. A postback with h_enter set to 1 performs the save instead and
            // skips that loading.
            if (!h_enter.Value.Trim().Equals("1"))
            {
                if (Request.QueryString["obj"] != null)
                {
                    strCacheName = Request.QueryString["obj"].ToString();
                    if (strCacheName != null)
                    {
                        if (Session[strCacheName] != null)
                        {
                            strFeeCache = Session[strCacheName].ToString();
                            // The session entry is used once: it is removed after reading and the
                            // text lives on in h_feecache. A reload of the page with the same obj
                            // value therefore finds nothing in session.
                            Session.Remove(strCacheName);
                        }
                    }
                    // h_feecache is what RecordSettleFee reads on the later save postback.
                    h_feecache.Value = strFeeCache;
                    InitDoSettlement();
                }
                if (Request.QueryString["currency"] != null)
                {
                    strSettleCurrency = Request.QueryString["currency"].ToString();
                    h_settlecurrency.Value = strSettleCurrency;
                }
                if (Request.QueryString["uex"] != null)
                {
                    // decimal.Parse throws FormatException when uex is not a number, which stops
                    // the page load; rex below behaves the same way.
                    rmbToUsd = decimal.Parse(Request.QueryString["uex"].ToString());
                    h_rmbtousd.Value = rmbToUsd.ToString();
                }
                if (Request.QueryString["rex"] != null)
                {
                    usdToRmb = decimal.Parse(Request.QueryString["rex"].ToString());
                    h_usdtormb.Value = usdToRmb.ToString();
                }
            }
            else
            {
                RecordSettleFee();
            }
        }
        /// <summary>
        /// Prefills the settlement form with the user's display name, the server time when the
        /// field is still empty, and the locked status label.
        /// </summary>
        private void InitDoSettlement()
        {
            txt_settleUser.Value = strShowName;
            if (txt_settleTime.Value.Trim() == "")
            {
                T_ALL_DA TAD = new T_ALL_DA();
                string rq = TAD.GetStrSQL("rq", "select getdate() as rq");
                txt_settleTime.Value = rq;
            }
            txt_billStatus.Value = "锁定";
        }
        /// <summary>
        /// Returns 1 when the save succeeds. It returns 0 when the fee cache has no bracketed list,
        /// when no fees are parsed, or when the data layer reports anything other than 1. Page_Load
        /// ignores the result; success shows up as the bill number in the form and a disabled enter
        /// button.
        /// </summary>
        private int RecordSettleFee()
        {
            int ret = 0;
            int type = 0;
            string feeData = "";
            string settledata = "";
            string cname = "";
            string paydata = "";
            string recvam = "";
            string strOldBillNO = "";
            settledata = this.h_settleinfo.Value;
            strFeeCache = this.h_feecache.Value;
            recvam = this.h_recvamount.Value;
            // The verification number is created on every call, even when no fee list follows and
            // nothing is saved.
            strOldBillNO = CreateVerifyInvoiceCode();
            // Both brackets are required, with ] after [; the text between the first [ and the
            // first ] is the fee list.
            if (strFeeCache.IndexOf("[") >= 0 && strFeeCache.IndexOf("]") > 0)
            {
                strBillNO = CreateSettleCode();
                feeData = strFeeCache.Substring(strFeeCache.IndexOf("[") + 1, strFeeCache.IndexOf("]") - strFeeCache.IndexOf("[") - 1);
                IList<FeeDoEntity> feelist = new List<FeeDoEntity>();
                // The JSON-like text is parsed by hand: records are split on },{, each record on
                // commas, and each pair on colons, with quotes stripped. Values therefore must not
                // contain commas, colons, braces or ]. For example,
                // [{"id":"a1","type":"1","stl":"100"}] gives one fee with FeeID a1, FeeType 1 and
                // Amount 100.
                string[] fees = feeData.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (fees.Length > 0)
                {
                    for (int i = 0; i < fees.Length; i++)
                    {
                        fees[i] = fees[i].ToString().Replace("{", "");
                        fees[i] = fees[i].ToString().Replace("}", "");
                        string[] single = fees[i].Split(',');
                        if (single.Length > 0)
                        {
                            FeeDoEntity feeEnity = new FeeDoEntity();
                            for (int j = 0; j < single.Length; j++)
                            {
                                // f[1] is read directly, so every pair must contain a colon. A
                                // value holding a colon keeps only the part before its first
                                // colon.
                                string[] f = single[j].Split(':');
                                switch (f[0].Replace("\"", ""))
                                {
                                    case "id":
                                        {
                                            feeEnity.FeeID = f[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        }
                                    case "type":
                                        {
                                            feeEnity.FeeType = int.Parse(f[1].ToString().Replace("\"", "").Trim());
                                            // type keeps the FeeType of the last fee parsed and
                                            // later becomes the settlement's BillType.
                                            type = feeEnity.FeeType;
                                            break;
                                        }
                                    case "cur":
                                        {
                                            feeEnity.Currency = f[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        }
                                    case "stl":
                                        {
                                            feeEnity.Amount = decimal.Parse(f[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        }
                                    case "cstl":
                                        {
                                            feeEnity.DoAmount = decimal.Parse(f[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        }
                                    case "ustl":
                                        {
                                            break;
                                        }
                                    case "cus":
                                        {
                                            // The first customer name found names the settlement
                                            // and fills the customer box; later fees keep their
                                            // own names on the fee entity only.
                                            if (cname.Equals(""))
                                            {
                                                cname = UnicodeToGB(f[1].ToString().Replace("\"", "").Trim());
                                                txt_customerName.Value = cname;
                                            }
                                            feeEnity.CustomerName = UnicodeToGB(f[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        }
                                    case "fname":
                                        {
                                            feeEnity.FeeName = UnicodeToGB(f[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        }
                                    case "bsno":
                                        {
                                            feeEnity.BSNO = f[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        }
                                    case "orig":
                                        {
                                            // orig, oname and ocstl are optional: an empty value
                                            // leaves the property at its default instead of
                                            // failing to parse.
                                            if (!f[1].ToString().Replace("\"", "").Trim().Equals(""))
                                            {
                                                feeEnity.Orig = int.Parse(f[1].ToString().Replace("\"", "").Trim());
                                            }
                                            break;
                                        }
                                    case "oname":
                                        {
                                            if (!f[1].ToString().Replace("\"", "").Trim().Equals(""))
                                            {
                                                feeEnity.OriginalFeeName = UnicodeToGB(f[1].ToString().Replace("\"", "").Trim());
                                            }
                                            break;
                                        }
                                    case "ocstl":
                                        {
                                            if (!f[1].ToString().Replace("\"", "").Trim().Equals(""))
                                            {
                                                feeEnity.OriginalFeeCSTL = decimal.Parse(f[1].ToString().Replace("\"", "").Trim());
                                            }
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                            // Fields not supplied in the fee text are fixed: blank MBLNO and
                            // HBLNO, the new settlement number, a fresh GID, and constant
                            // category, business type and status codes.
                            feeEnity.MBLNO = "";
                            feeEnity.HBLNO = "";
                            feeEnity.BillNO = strBillNO;
                            feeEnity.GID = Guid.NewGuid().ToString();
                            feeEnity.Category = 2;
                            feeEnity.BSType = 1;
                            feeEnity.BillStatus = 1;
                            feeEnity.Remark = "";
                            feelist.Add(feeEnity);
                        }
                    }
                }
                // Nothing is saved unless at least one fee was parsed.
                if (feelist.Count > 0)
                {
                    IList<FeeSettlementEntity> settlelist = new List<FeeSettlementEntity>();
                    // One settlement entity collects all currency records of h_settleinfo; the
                    // list passed to the data layer holds only this entity.
                    FeeSettlementEntity settleEntity = new FeeSettlementEntity();
                    settleEntity.GID = Guid.NewGuid().ToString();
                    if (settledata != "")
                    {
                        // Unlike the fee cache, this text has no bracket check, so it must contain
                        // [ and ] whenever it is not empty.
                        feeData = settledata.Substring(settledata.IndexOf("[") + 1, settledata.IndexOf("]") - settledata.IndexOf("[") - 1);
                        string[] settledatalist = feeData.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                        if (settledatalist.Length > 0)
                        {
                            for (int i = 0; i < settledatalist.Length; i++)
                            {
                                settledatalist[i] = settledatalist[i].ToString().Replace("{", "");
                                settledatalist[i] = settledatalist[i].ToString().Replace("}", "");
                                string[] single = settledatalist[i].Split(',');
                                if (single.Length > 0)
                                {
                                    // cur resets for each record and must come before amount and
                                    // account in that record, because those values are filed under
                                    // RMB or USD by the cur already read. Records in any other
                                    // currency are dropped.
                                    string cur = "";
                                    for (int j = 0; j < single.Length; j++)
                                    {
                                        string[] f = single[j].Split(':');
                                        switch (f[0].Replace("\"", ""))
                                        {
                                            case "id":
                                                {
                                                    break;
                                                }
                                            case "cur":
                                                {
                                                    cur = f[1].ToString().Replace("\"", "").Trim();
                                                    break;
                                                }
                                            case "amount":
                                                {
                                                    if (cur.Equals("RMB"))
                                                    {
                                                        settleEntity.AmountRMB = decimal.Parse(f[1].ToString().Replace("\"", "").Trim());
                                                    }
                                                    else if (cur.Equals("USD"))
                                                    {
                                                        settleEntity.AmountUSD = decimal.Parse(f[1].ToString().Replace("\"", "").Trim());
                                                    }
                                                    break;
                                                }
                                            case "account":
                                                {
                                                    if (cur.Equals("RMB"))
                                                    {
                                                        settleEntity.AccountRMB = f[1].ToString().Replace("\"", "").Trim();
                                                    }
                                                    else if (cur.Equals("USD"))
                                                    {
                                                        settleEntity.AccountUSD = f[1].ToString().Replace("\"", "").Trim();
                                                    }
                                                    break;
                                                }
                                            case "bank":
                                                {
                                                    break;
                                                }
                                            default:
                                                {
                                                    break;
                                                }
                                        }
                                    }
                                }
                                // Rate is reassigned for every record, so the last record decides
                                // it. With two or more records it is 1. With one record, an RMB
                                // amount above zero takes the USD-to-RMB rate from h_usdtormb;
                                // otherwise it takes the RMB-to-USD rate from h_rmbtousd.
                                if (settledatalist.Length > 1)
                                {
                                    settleEntity.Rate = 1;
                                }
                                else
                                {
                                    if (settleEntity.AmountRMB > 0)
                                    {
                                        settleEntity.Rate = decimal.Parse(this.h_usdtormb.Value);
                                    }
                                    else
                                    {
                                        settleEntity.Rate = decimal.Parse(this.h_rmbtousd.Value);
                                    }
                                }
                            }
                        }
                    }
                    IList<VerificationEntity> verilist = new List<VerificationEntity>();
                    IList<ReceiveAmountEntity> recvlist = new List<ReceiveAmountEntity>();
                    // Each received-amount record yields a ReceiveAmountEntity and a
                    // VerificationEntity. The verification points to the receipt through the same
                    // id and carries the CV number, not the DR settlement number.
                    if (recvam != "")
                    {
                        feeData = recvam.Substring(recvam.IndexOf("[") + 1, recvam.IndexOf("]") - recvam.IndexOf("[") - 1);
                        string[] recvlistdata = feeData.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                        if (recvlistdata.Length > 0)
                        {
                            for (int i = 0; i < recvlistdata.Length; i++)
                            {
                                ReceiveAmountEntity obj = new ReceiveAmountEntity();
                                VerificationEntity ve = new VerificationEntity();
                                recvlistdata[i] = recvlistdata[i].ToString().Replace("{", "");
                                recvlistdata[i] = recvlistdata[i].ToString().Replace("}", "");
                                string[] single = recvlistdata[i].Split(',');
                                if (single.Length > 0)
                                {
                                    for (int j = 0; j < single.Length; j++)
                                    {
                                        string[] f = single[j].Split(':');
                                        switch (f[0].Replace("\"", ""))
                                        {
                                            case "id":
                                                {
                                                    obj.GID = f[1].ToString().Replace("\"", "").Trim();
                                                    ve.RecvAmountGID = f[1].ToString().Replace("\"", "").Trim();
                                                    break;
                                                }
                                            case "cur":
                                                {
                                                    obj.Currency = f[1].ToString().Replace("\"", "").Trim();
                                                    break;
                                                }
                                            case "cstl":
                                                {
                                                    obj.DoAmount = decimal.Parse(f[1].ToString().Replace("\"", "").Trim());
                                                    break;
                                                }
                                            case "ustl":
                                                {
                                                    break;
                                                }
                                            default:
                                                {
                                                    break;
                                                }
                                        }
                                    }
                                }
                                obj.SettleUser = strUserID;
                                recvlist.Add(obj);
                                ve.GID = Guid.NewGuid().ToString();
                                ve.SettleUser = strUserID;
                                ve.BillNO = strOldBillNO;
                                verilist.Add(ve);
                            }
                        }
                    }
                    // Unset accounts become empty strings, so the data layer receives no null
                    // account values.
                    if (settleEntity.AccountUSD == null)
                    {
                        settleEntity.AccountUSD = "";
                    }
                    if (settleEntity.AccountRMB == null)
                    {
                        settleEntity.AccountRMB = "";
                    }
                    // All currency and money pairs follow one rule: USD when the USD amount is
                    // nonzero, otherwise RMB. With AmountRMB 500 and AmountUSD 0, the accounts and
                    // AHSR money are 500 in RMB. With AmountUSD 80 they are 80 in USD, even if an
                    // RMB amount exists. Prepay, financial and advance money are always 0.
                    settleEntity.ACCOUNTS_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                    settleEntity.ACCOUNTS_RATE = settleEntity.Rate;
                    settleEntity.ACCOUNTS_MONEY = settleEntity.AmountUSD == 0 ? settleEntity.AmountRMB : settleEntity.AmountUSD;
                    settleEntity.PREPAY_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                    settleEntity.PREPAY_RATE = settleEntity.Rate;
                    settleEntity.PREPAY_MONEY = 0;
                    settleEntity.AHSR_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                    settleEntity.AHSR_RATE = settleEntity.Rate;
                    settleEntity.AHSR_MONEY = settleEntity.AmountUSD == 0 ? settleEntity.AmountRMB : settleEntity.AmountUSD;
                    settleEntity.FINANCIAL_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                    settleEntity.FINANCIAL_RATE = settleEntity.Rate;
                    settleEntity.FINANCIAL_MONEY = 0;
                    settleEntity.ADVANCE_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                    settleEntity.ADVANCE_RATE = settleEntity.Rate;
                    settleEntity.ADVANCE_MONEY = 0;
                    settleEntity.BillNO = strBillNO;
                    settleEntity.BillType = type;
                    settleEntity.VoucherNO = txt_voucherNO.Value.Trim();
                    settleEntity.SettleUser = strUserID;
                    // An empty time, or one containing 0001 (the year of an unset DateTime in text
                    // form), leaves SettleTime unassigned. Any other text must parse as a date, or
                    // DateTime.Parse throws.
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        settleEntity.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }
                    settleEntity.BillStatus = 1;
                    settleEntity.SettleMode = 2;
                    settleEntity.FinancialVoucher = "";
                    settleEntity.CustomerName = cname;
                    // The settle mode list's selected value must be an integer.
                    settleEntity.SettleType = int.Parse(sel_settlemode.Value);
                    settleEntity.Remark = txt_remark.Value.Trim();
                    settleEntity.ChequeNo = "";
                    settleEntity.ChequeNoUsd = "";
                    settleEntity.CompanyID = strCompanyID;
                    settlelist.Add(settleEntity);
                    FeeDoDA feedo = new FeeDoDA();
                    // All four lists go to the data layer in one call; only a result of 1 is
                    // treated as success.
                    ret = feedo.DoVerifyRecvAmountByRecvSettle(feelist, settlelist, recvlist, verilist);
                    if (ret == 1)
                    {
                        // On success the new number is shown, the enter button is disabled and
                        // h_enter is cleared. The next postback therefore takes the loading path
                        // instead of saving again.
                        this.txt_billNO.Value = settlelist[0].BillNO;
                        this.h_billno.Value = settlelist[0].BillNO;
                        this.btn_enter.Disabled = true;
                        this.h_enter.Value = "";
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds the next settlement number from the company's BANKSHEAD, DR, the database
        /// server's year and two-digit month, and a four-digit counter. The counter continues from
        /// the highest number with that prefix in ch_fee_do; ordering by text gives the right
        /// result because the counter has a fixed width.
        /// </summary>
        private string CreateSettleCode()
        {
            int FuelDemoCount = 4;
            string BillNO = "";
            T_ALL_DA tt = new T_ALL_DA();
            string BankShead = tt.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string initString = BankShead + "DR";
            FeeDoDA fee = new FeeDoDA();
            System.DateTime CurrentServerDateTime = fee.getServerDateTime();
            string getyear = CurrentServerDateTime.Year.ToString();
            // Single-digit months get a leading zero, so month 5 becomes 05 and the year-month key
            // stays six characters.
            string getmonth = CurrentServerDateTime.Month.ToString().Length < 2 ? ("0" + CurrentServerDateTime.Month.ToString()) : (CurrentServerDateTime.Month.ToString());
            string ddd = getyear + getmonth;
            string BillToNo = initString + ddd;
            string sql = "SELECT TOP 1 BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + (initString + ddd).Replace("'", "''") + "%' ORDER BY BILLNO DESC";
            System.Data.DataTable dt = fee.GetExcuteSql(sql).Tables[0];
            ArrayList tmp = new ArrayList();
            for (int i = 0; i < FuelDemoCount; i++)
            {
                tmp.Add(0);
            }
            string AddString = "";
            // The counter is the text after the prefix. If it has four characters, its leading
            // zeros are stripped, restarting the scan after each removal. For example, 0012
            // becomes 12, which is then incremented to 13.
            if (dt.Rows.Count > 0)
            {
                string GetTheLastBillNo = dt.Rows[0][0].ToString();
                if (GetTheLastBillNo.IndexOf(BillToNo) >= 0)
                {
                    GetTheLastBillNo = GetTheLastBillNo.Substring(BillToNo.Length, GetTheLastBillNo.Length - BillToNo.Length);
                    if (GetTheLastBillNo.Length == FuelDemoCount)
                    {
                        for (int i = 0; i < GetTheLastBillNo.Length; i++)
                        {
                            if (GetTheLastBillNo[i].ToString().IndexOf("0") == 0)
                            {
                                GetTheLastBillNo = GetTheLastBillNo.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                int newbillno = int.Parse(GetTheLastBillNo);
                newbillno = newbillno + 1;
                string ss = newbillno.ToString();
                int pos = tmp.Count - 1;
                // Digits are written into the four slots from the right, so 13 fills the last two
                // slots and the untouched slots keep their 0, giving 0013. Only four slots exist,
                // so the counter is bounded to four digits.
                for (int i = ss.Length - 1; i >= 0; i--)
                {
                    tmp[pos] = ss[i];
                    pos--;
                }
            }
            else//如果没有记录
            {
                // With no number yet for this month, the last slot becomes 1, giving 0001.
                int amount = int.Parse(tmp[tmp.Count - 1].ToString());
                tmp[tmp.Count - 1] = (amount + 1).ToString();
            }
            for (int i = 0; i < tmp.Count; i++)
            {
                AddString += tmp[i].ToString();
            }
            BillNO = initString + ddd + AddString;
            return BillNO;
        }

        /// <summary>
        /// Uses the same scheme as CreateSettleCode with CV in place of DR. Verification numbers
        /// therefore count separately from settlement numbers, even though both are looked up in
        /// ch_fee_do.
        /// </summary>
        private string CreateVerifyInvoiceCode()
        {
            int FuelDemoCount = 4;
            string BillNO = "";
            T_ALL_DA tt = new T_ALL_DA();
            string BankShead = tt.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string initString = BankShead + "CV";
            FeeDoDA fee = new FeeDoDA();
            System.DateTime CurrentServerDateTime = fee.getServerDateTime();
            string getyear = CurrentServerDateTime.Year.ToString();
            string getmonth = CurrentServerDateTime.Month.ToString().Length < 2 ? ("0" + CurrentServerDateTime.Month.ToString()) : (CurrentServerDateTime.Month.ToString());
            string ddd = getyear + getmonth;
            string BillToNo = initString + ddd;
            string sql = "SELECT TOP 1 BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + (initString + ddd).Replace("'", "''") + "%' ORDER BY BILLNO DESC";
            System.Data.DataTable dt = fee.GetExcuteSql(sql).Tables[0];
            ArrayList tmp = new ArrayList();
            for (int i = 0; i < FuelDemoCount; i++)
            {
                tmp.Add(0);
            }
            string AddString = "";
            if (dt.Rows.Count > 0)
            {
                string GetTheLastBillNo = dt.Rows[0][0].ToString();
                if (GetTheLastBillNo.IndexOf(BillToNo) >= 0)
                {
                    GetTheLastBillNo = GetTheLastBillNo.Substring(BillToNo.Length, GetTheLastBillNo.Length - BillToNo.Length);
                    if (GetTheLastBillNo.Length == FuelDemoCount)
                    {
                        for (int i = 0; i < GetTheLastBillNo.Length; i++)
                        {
                            if (GetTheLastBillNo[i].ToString().IndexOf("0") == 0)
                            {
                                GetTheLastBillNo = GetTheLastBillNo.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                int newbillno = int.Parse(GetTheLastBillNo);
                newbillno = newbillno + 1;
                string ss = newbillno.ToString();
                int pos = tmp.Count - 1;
                for (int i = ss.Length - 1; i >= 0; i--)
                {
                    tmp[pos] = ss[i];
                    pos--;
                }
            }
            else//如果没有记录
            {
                int amount = int.Parse(tmp[tmp.Count - 1].ToString());
                tmp[tmp.Count - 1] = (amount + 1).ToString();
            }
            for (int i = 0; i < tmp.Count; i++)
            {
                AddString += tmp[i].ToString();
            }
            BillNO = initString + ddd + AddString;
            return BillNO;
        }
        public string UnicodeToGB(string text)
        {
            MatchCollection mc = Regex.Matches(text, @"(\\u([\w]{4}))|([^\\]+)|(\\)");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Match ma in mc)
                {
                    string v = ma.Value;
                    if (ma.Groups[1].Success)
                    {
                        string word = v.Substring(2);
                        byte[] codes = new byte[2];
                        int code = Convert.ToInt32(word.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(word.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code;
                        sb.Append(Encoding.Unicode.GetString(codes));
                    }
                    else
                    {
                        sb.Append(v);
                    }
                }
                return sb.ToString();
            }
            else
            {
                // Reached only for empty input, since the pattern matches any non-empty text.
                return text;
            }
        }
    }
}

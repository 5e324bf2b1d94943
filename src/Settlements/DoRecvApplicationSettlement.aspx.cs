/*
 * Settles receivable advance applications, either one bill (query type 0) or several merged ones
 * (type 2). On the first request the page seeds defaults. For a single bill it writes the bill's
 * outstanding amount into a hand-built JSON string in h_settleinfo, which the client can edit.
 * When the page posts back with h_enter set to 1, RecordSettleFee parses that string and the
 * ledger fields, allocates the amount against the bill's fee-pool rows, and builds exchange
 * gain/loss and advance-payment SQL. It then hands everything to FeeRecvSettleDA in one call.
 * CreateSettleCode supplies the new settlement number, and every outcome is reported through a
 * startup alert script. State between requests lives only in hidden fields and session, because
 * the page object is rebuilt on each request.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

using System.Text;
using System.Text.RegularExpressions;

using CalbeRo.EntityDA;
using CalbeRo.Models;
namespace CalbeRo.Settlements
{
    public partial class DoRecvApplicationSettlement : System.Web.UI.Page
    {
        #region 成员变量
        /// <summary>
        /// Application bill number from the billno query string, trimmed. When it is empty, the
        /// prefill step in Page_Load is skipped.
        /// </summary>
        private string strBillNO = "";//提单号
        /// <summary>
        /// Read from session on every request. It is recorded as settle user, audit user and create
        /// user on every row this page writes.
        /// </summary>
        private string strUserID = "";//操作员
        private string strShowName = "";
        /// <summary>
        /// Company code from session. Every lookup and insert is scoped by it, and a missing
        /// session value leaves it empty.
        /// </summary>
        private string strCompanyID = "";//公司代码
        private string strDeptName = "";//操作部门
        /// <summary>
        /// Parsed with Int32.Parse, so a non-numeric type value throws before any page work. Only
        /// the value 2 triggers the merged totals.
        /// </summary>
        private int iSettleType = 0;//结算类型 0 单笔结算 2多笔合并
        /// <summary>
        /// Session key under which the merged bill list is stored: a DataTable whose first column
        /// holds application ids.
        /// </summary>
        private string strMergeCacheName = "";//多笔合并名字
        /// <summary>
        /// Cleared before and after use in RecordSettleFee, so an earlier advance payload never
        /// carries into a new one.
        /// </summary>
        private string recvJSON_2 = "";//垫付预付json数据
        #endregion


        /// <summary>
        /// Runs on every request. Identity and query values are read first because both the prefill
        /// path and the submit path depend on them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session key leaves its field empty rather than failing. Later queries then
            // run with an empty user or company value.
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
            // Query values are read again on each postback. The URL must therefore keep billno,
            // type and mergecachename for the submit to act on the same bill.
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString().Trim();
            }
            if (Request.QueryString["type"] != null)
            {
                // Absent type means single settlement (0). Any present value must be an integer
                // text.
                iSettleType = Int32.Parse(Request.QueryString["type"].ToString());
            }
            else
            {
                iSettleType = 0;
            }
            if (Request.QueryString["mergecachename"] != null)
            {
                strMergeCacheName = Request.QueryString["mergecachename"].ToString().Trim();
            }
            // Defaults are set on the first request only. On postback the hidden fields keep
            // whatever the client sent back.
            if (!IsPostBack)
            {
                T_ALL_DA bllT = new T_ALL_DA();

                // The settle time defaults to the database server clock, so the displayed time
                // follows the server rather than the browser.
                if (txt_settleTime.Value.Trim() == "")
                {
                    //结算时间
                    string rq = bllT.GetStrSQL("rq", "select getdate() as rq");
                    txt_settleTime.Value = rq;
                }
                // The company's ISADVANCE flag is kept in a hidden field. RecordSettleFee later
                // compares it to the text True to decide whether advance and prepayment SQL is
                // built.
                h_ISADVANCE.Value = bllT.GetStrSQL("ISADVANCE", "select ISADVANCE from subcomp_seae_def where CORPID='" + strCompanyID + "'");
                // h_isAccess starts at 0, so the advance-payment container is ignored unless the
                // client switches it to 1. h_bb5 fixes the advance ledger currency that
                // RecordSettleFee reads back.
                h_isAccess.Value = "0";
                h_feetype.Value = "1";
                h_bb5.Value = "RMB";


            }
            #region 提交前端数据
            // h_enter works as a submit flag: any value other than 1 means display and prefill,
            // while 1 runs the settlement. After success RecordSettleFee resets it to 0, so a
            // later postback does not settle twice.
            if (!h_enter.Value.Trim().Equals("1"))
            {

                #region 初始化待结算数据
                if (strBillNO != null)
                {
                    if (!strBillNO.Equals(""))
                    {
                        // Prefill happens only while h_settleinfo is empty, so rows the client has
                        // edited survive later postbacks.
                        if (h_settleinfo.Value.ToString().Trim().Equals(""))
                        {
                            //填充从合并垫付提单列表中传过来的数据
                            ChFeeRecvApplicationEntity modelT = new ChFeeRecvApplicationEntity();
                            ChFeeRecvApplicationDA chfee = new ChFeeRecvApplicationDA();
                            // Looked up by bill and company. A missing bill shows up as a null
                            // GID, and then nothing is prefilled.
                            modelT = chfee.GetModel(strBillNO, strCompanyID);
                            if (modelT.GID != null)
                            {
                                h_rmbamount.Value = modelT.AMOUNTRMB.ToString().Trim();
                                h_usdamount.Value = modelT.AMOUNTUSD.ToString().Trim();
                                // Outstanding amount is the applied amount minus what is already
                                // settled. For example, AMOUNTRMB 1000 and SETTLERMB 400 give 600,
                                // which becomes amount, ctl and amount2, while applyamount stays
                                // 1000. RecordSettleFee later compares applyamount with ctl to
                                // tell a full settlement from a partial one.
                                decimal amountrmb = modelT.AMOUNTRMB - modelT.SETTLERMB;
                                decimal amountusd = modelT.AMOUNTUSD - modelT.SETTLEUSD;
                                StringBuilder str = new StringBuilder();
                                // The row list is written as text in exactly the shape
                                // RecordSettleFee splits on. That means one object per currency,
                                // keys in a fixed order, every value quoted and no spaces after
                                // commas.
                                str.Append("{\"settles\":[");

                                // Records whether an RMB row was written, so that a following USD
                                // row starts with the separating comma.
                                bool isfirst = false;
                                if (modelT.CURRENCY == "RMB")
                                {
                                    str.Append("{\"id\":\"" + Guid.NewGuid().ToString().Trim() + "\",");
                                    str.Append("\"cur\":\"RMB\",");
                                    str.Append("\"applyamount\":\"" + modelT.AMOUNTRMB.ToString().Trim() + "\",");
                                    str.Append("\"amount\":\"" + amountrmb.ToString().Trim() + "\",");
                                    str.Append("\"ctl\":\"" + amountrmb.ToString().Trim() + "\",");
                                    str.Append("\"uctl\":\"0\",");
                                    str.Append("\"cur2\":\"RMB\",");
                                    str.Append("\"rate2\":\"" + modelT.RATE.ToString().Trim() + "\",");
                                    str.Append("\"amount2\":\"" + amountrmb.ToString().Trim() + "\",");
                                    str.Append("\"account\":\"\",");
                                    str.Append("\"bank\":\"\"}");
                                    isfirst = true;

                                    // h_cur and h_ctl mirror the chosen currency and its
                                    // outstanding amount for the client. When both blocks run, the
                                    // USD values overwrite the RMB ones.
                                    h_cur.Value = "RMB";
                                    h_ctl.Value = amountrmb.ToString();
                                }
                                if (modelT.CURRENCY == "USD")
                                {
                                    if (isfirst)
                                    {
                                        str.Append(",{\"id\":\"" + Guid.NewGuid().ToString().Trim() + "\",");
                                        str.Append("\"cur\":\"USD\",");
                                        str.Append("\"applyamount\":\"" + modelT.AMOUNTUSD.ToString().Trim() + "\",");
                                        str.Append("\"amount\":\"" + amountusd.ToString().Trim() + "\",");
                                        str.Append("\"ctl\":\"" + amountusd.ToString().Trim() + "\",");
                                        str.Append("\"uctl\":\"0\",");
                                        str.Append("\"cur2\":\"USD\",");
                                        str.Append("\"rate2\":\"" + modelT.RATE.ToString().Trim() + "\",");
                                        str.Append("\"amount2\":\"" + amountusd.ToString().Trim() + "\",");
                                        str.Append("\"account\":\"\",");
                                        str.Append("\"bank\":\"\"}");
                                    }
                                    else
                                    {
                                        str.Append("{\"id\":\"" + Guid.NewGuid().ToString().Trim() + "\",");
                                        str.Append("\"cur\":\"USD\",");
                                        str.Append("\"applyamount\":\"" + modelT.AMOUNTUSD.ToString().Trim() + "\",");
                                        str.Append("\"amount\":\"" + amountusd.ToString().Trim() + "\",");
                                        str.Append("\"ctl\":\"" + amountusd.ToString().Trim() + "\",");
                                        str.Append("\"uctl\":\"0\",");
                                        str.Append("\"cur2\":\"USD\",");
                                        str.Append("\"rate2\":\"" + modelT.RATE.ToString().Trim() + "\",");
                                        str.Append("\"amount2\":\"" + amountusd.ToString().Trim() + "\",");
                                        str.Append("\"account\":\"\",");
                                        str.Append("\"bank\":\"\"}");
                                    }
                                    h_cur.Value = "USD";
                                    h_ctl.Value = amountusd.ToString().Trim();
                                }
                                str.Append("]}");
                                h_settleinfo.Value = str.ToString().Trim();
                                // The customer comes from the application, and the field is
                                // disabled for editing. RecordSettleFee copies this field's value
                                // into the settlement.
                                txt_customerName.Value = modelT.CUSTOMERNAME.ToString().Trim();
                                txt_customerName.Disabled = true;

                                txt_remark.Value = modelT.REMARK.ToString().Trim();


                            }
                        }
                    }

                }
                #endregion

            }
            else
            {
                #region 收费单结算
                // Submit path: the prefill is skipped, so the posted h_settleinfo is parsed
                // exactly as the client left it.
                RecordSettleFee();
                #endregion
            }
            #endregion
            #region
            // Runs after either path for merged settlements (type 2). It rebuilds the totals from
            // the session list on every request.
            if (strMergeCacheName != null && iSettleType == 2)
            {
                //读取多个垫付单相关信息
                this.MergeRecvApplicationInfo();
            }
            #endregion
        }

        #region 多个垫付提单信息
        /// <summary>
        /// 获取多个垫付申请的信息
        /// </summary>
        /// <returns></returns>
        private void MergeRecvApplicationInfo()
        {
            // Builds h_total in the form {"totals":[{"totalrmb":x,"totalusd":y}]} with unquoted
            // numbers. The totals are sums of the applied amounts of every application in the
            // session list.
            StringBuilder strInfo = new StringBuilder();
            ChFeeRecvApplicationDA chfeeRecvBLL = new ChFeeRecvApplicationDA();

            DataTable dtbeforConfirm = new DataTable();
            // Without the session entry the table stays empty. Both totals then come out as 0 and
            // the customer field is left unchanged.
            if (Session[strMergeCacheName] != null)
            {
                dtbeforConfirm = (DataTable)Session[strMergeCacheName];

            }
            strInfo.Append("{");
            strInfo.Append("\"totals\":");
            strInfo.Append("[");
            strInfo.Append("{");

            //人民币
            decimal amountrmb = 0;
            //美元
            decimal amountusd = 0;

            for (int i = 0; i < dtbeforConfirm.Rows.Count; i++)
            {
                // The first column of each session row holds the application id passed to
                // GetModel. A row whose application is missing (null model or null GID) adds
                // nothing.
                ChFeeRecvApplicationEntity modelConfirm = chfeeRecvBLL.GetModel(dtbeforConfirm.Rows[i][0].ToString());

                if (modelConfirm != null)
                {
                    if (modelConfirm.GID != null)
                    {
                        // Totals are plain sums across the list. For example, bills of 100 and 250
                        // RMB give totalrmb 350, and totalusd stays 0 if no bill has a USD amount.
                        if (modelConfirm.AMOUNTUSD != 0)
                        {
                            amountusd += modelConfirm.AMOUNTUSD;
                        }
                        if (modelConfirm.AMOUNTRMB != 0)
                        {
                            amountrmb += modelConfirm.AMOUNTRMB;
                        }

                        // The customer name is taken from the first row only, and only when that
                        // row's application was found.
                        if (i == 0)
                        {
                            txt_customerName.Value = modelConfirm.CUSTOMERNAME.ToString().Trim();
                        }
                    }
                }
            }
            strInfo.Append("\"totalrmb\":" + amountrmb.ToString() + ",");
            strInfo.Append("\"totalusd\":" + amountusd.ToString());
            strInfo.Append("}");
            strInfo.Append("]");
            strInfo.Append("}");

            h_total.Value = strInfo.ToString();
        }
        #endregion
        #region 垫付申请预付合并结算
        /// <summary>
        /// 垫付申请预付合并结算
        /// </summary>
        private void PostRecvApplicationSettle()
        {
            //传过来提单列表
            DataTable dtbeforConfirm = new DataTable();
            // Uses the same session list as MergeRecvApplicationInfo, where each row's first
            // column is an application id.
            if (Session[strMergeCacheName] != null)
            {
                dtbeforConfirm = (DataTable)Session[strMergeCacheName];
            }

            ChFeeRecvApplicationDA chfeeRecvBLL = new ChFeeRecvApplicationDA();
            IList<ChFeeRecvApplicationEntity> chfeerecvlist = new List<ChFeeRecvApplicationEntity>();
            FeeSettlementEntity model = new FeeSettlementEntity();
            //人民币
            decimal amountrmb = 0;
            //美元
            decimal amountusd = 0;
            // Each found application with a GID is collected for the data layer, while the RMB and
            // USD totals accumulate over the whole list.
            for (int i = 0; i < dtbeforConfirm.Rows.Count; i++)
            {
                ChFeeRecvApplicationEntity modelConfirm = chfeeRecvBLL.GetModel(dtbeforConfirm.Rows[i][0].ToString());
                if (modelConfirm != null)
                {
                    if (modelConfirm.GID != null)
                    {
                        chfeerecvlist.Add(modelConfirm);
                    }
                    if (modelConfirm.AMOUNTUSD != 0)
                    {
                        amountusd += modelConfirm.AMOUNTUSD;
                    }
                    if (modelConfirm.AMOUNTRMB != 0)
                    {
                        amountrmb += modelConfirm.AMOUNTRMB;
                    }
                }
            }


            model.GID = Guid.NewGuid().ToString();
            //人民币
            model.AmountRMB = amountrmb;
            //美元
            model.AmountUSD = amountusd;
            model.AccountRMB = h_rmbaccount.Value.Trim();
            model.AccountUSD = h_usdaccount.Value.Trim();
            #region 公司账
            // Each ledger currency is USD whenever any USD amount exists, otherwise RMB. The
            // company and receivable ledgers carry that currency's total, while the prepay,
            // financial and advance ledgers are 0. For example, totals of 300 RMB and 50 USD give
            // currency USD with money 50.
            model.ACCOUNTS_CURRENCY = model.AmountUSD == 0 ? "RMB" : "USD";
            model.ACCOUNTS_RATE = model.Rate;
            model.ACCOUNTS_MONEY = model.AmountUSD == 0 ? model.AmountRMB : model.AmountUSD;
            #endregion
            #region 预付账
            model.PREPAY_CURRENCY = model.AmountUSD == 0 ? "RMB" : "USD";
            model.PREPAY_RATE = model.Rate;
            model.PREPAY_MONEY = 0;
            #endregion
            #region 应收账
            model.AHSR_CURRENCY = model.AmountUSD == 0 ? "RMB" : "USD";
            model.AHSR_RATE = model.Rate;
            model.AHSR_MONEY = model.AmountUSD == 0 ? model.AmountRMB : model.AmountUSD;

            #endregion
            #region 财务账
            model.FINANCIAL_CURRENCY = model.AmountUSD == 0 ? "RMB" : "USD";
            model.FINANCIAL_RATE = model.Rate;
            model.FINANCIAL_MONEY = 0;
            #endregion
            #region 垫付账
            model.ADVANCE_CURRENCY = model.AmountUSD == 0 ? "RMB" : "USD";
            model.ADVANCE_RATE = model.Rate;
            model.ADVANCE_MONEY = 0;
            #endregion
            // Bill type, bill status and settle mode 1 are the same values RecordSettleFee uses
            // for a first settlement.
            model.BillType = 1;
            model.BillStatus = 1;


            model.SettleMode = 1;



            // Cheque numbers, customer, remark and voucher number come straight from the posted
            // form fields.
            model.ChequeNo = txt_chequeno.Value.Trim();
            model.ChequeNoUsd = txt_chequenousd.Value.Trim();
            model.SettleUser = strUserID;
            model.CustomerName = txt_customerName.Value;
            //结算方式
            model.SettleType = Int32.Parse(sel_settlemode.Value);
            //备注
            model.Remark = txt_remark.Value.Trim();
            //公司
            model.CompanyID = strCompanyID;
            //财务凭证
            model.FinancialVoucher = "";
            //原始凭证
            model.VoucherNO = txt_voucherNO.Value.Trim();


            #region 业务处理
            // All applications and the merged settlement go to the data layer in one call, which
            // returns 1 on success and -1 on failure.
            FeeRecvSettleDA bll = new FeeRecvSettleDA();
            //---------收费结算
            //结算 1成功；-1失败
            int iSuccess = bll.MergeRecvApplicationSettle(chfeerecvlist, model, strCompanyID, strUserID);
            if (iSuccess == 1)
            {
                btn_enter.Disabled = true;
                // h_enter 2 marks the merged settlement as done. Page_Load treats any value other
                // than 1 as display only, so later postbacks do not submit again.
                h_enter.Value = "2"; //合并结算以后 2
                // On success the opener of the parent window is reloaded, so its list reflects the
                // settled bills.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('收费结算提交成功');refresh();window.parent.opener.location.href = window.parent.opener.location.href;</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('收费结算提交失败');refresh()</script>");
            }
            //结束
            #endregion

        }
        #endregion
        #region 收费结算一
        /// <summary>
        /// 收费结算一
        /// </summary>
        //1 直接结算2 垫付3 预付
        private void RecordSettleFee()
        {
            #region 传入数据
            // h_settleinfo carries the settle rows built in Page_Load, possibly edited by the
            // client.
            string strJSON_1 = "";
            int iSuccess = 0;
            strJSON_1 = h_settleinfo.Value;
            //结算单号

            string strBillNO_1 = CreateSettleCode();//结算实体 

            FeeSettlementEntity model = new FeeSettlementEntity();
            // gid is kept in its own variable because model is replaced by the reloaded settlement
            // after success. The voucher script still needs this original id.
            string gid = Guid.NewGuid().ToString();
            model.GID = gid;

            //结算币种
            string receivableCurrency = "";
            //结算总计
            decimal settlerecv = 0.0M;
            //本次结算
            decimal settleAmount = 0.0M;
            //本次控制
            decimal settlectl = 0.0M;
            //上次控制
            decimal presettlectl = 0.0M;
            //币种1
            string currency = "";
            //币种2
            string currency2 = "";
            //汇率1
            decimal exrate = 0.0M;
            //汇率2
            decimal exrate2 = 0.0M;
            //银行1
            string bank = "";
            //银行2
            string bank2 = "";
            // Parses the settle JSON by hand. The text between the first [ and the first ] is
            // split into objects on },{ and braces are stripped. Pairs are then split on commas,
            // and key from value on colons. Values must therefore contain no commas, colons or
            // brackets, which holds for the numbers and codes Page_Load writes.
            if (strJSON_1 != "")
            {
                string strJson = strJSON_1.Substring(strJSON_1.IndexOf("[") + 1, strJSON_1.IndexOf("]") - strJSON_1.IndexOf("[") - 1);
                string[] Jsoninfo = strJson.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (Jsoninfo.Length > 0)
                {
                    for (int i = 0; i < Jsoninfo.Length; i++)
                    {
                        Jsoninfo[i] = Jsoninfo[i].ToString().Replace("{", "");
                        Jsoninfo[i] = Jsoninfo[i].ToString().Replace("}", "");
                        string[] json_settlinfo = Jsoninfo[i].Split(',');
                        if (json_settlinfo.Length > 0)
                        {
                            //币种
                            currency = "";
                            // With several rows, the scalar variables keep the last row's values.
                            // AmountRMB and AmountUSD are set per row according to cur2.
                            for (int j = 0; j < json_settlinfo.Length; j++)
                            {
                                string[] json_settlinfo_info = json_settlinfo[j].Split(':');
                                // Keys are compared after quotes are removed. The id key and
                                // unknown keys are skipped.
                                switch (json_settlinfo_info[0].Replace("\"", ""))
                                {
                                    case "id":
                                        continue;
                                    case "cur":
                                        currency = json_settlinfo_info[1].ToString().Replace("\"", "").Trim();
                                        // receivableCurrency later decides whether the settled
                                        // control amount is added to SETTLERMB or SETTLEUSD.
                                        receivableCurrency = currency;
                                        break;
                                    case "applyamount":
                                        settlerecv = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "amount":
                                        settleAmount = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "ctl":
                                        // ctl is the amount settled now. Compared with
                                        // applyamount, it selects the full or the partial branch
                                        // below.
                                        settlectl = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "uctl":
                                        presettlectl = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "cur2":
                                        currency2 = json_settlinfo_info[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "rate2":
                                        // rate2 becomes both the settlement rate and exrate.
                                        // exrate is the rate that gain/loss is measured with
                                        // against each pool row's own rate.
                                        model.Rate = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        exrate = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "amount2":
                                        // amount2 goes to AmountRMB or AmountUSD depending on
                                        // cur2, so cur2 must come before amount2 in the row, as
                                        // Page_Load writes it.
                                        if (currency2.Equals("RMB"))
                                        {
                                            model.AmountRMB = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        }
                                        if (currency2.Equals("USD"))
                                        {
                                            model.AmountUSD = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        }
                                        exrate2 = decimal.Parse(json_settlinfo_info[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "account":
                                        // The account is assigned by the first currency, cur,
                                        // which must appear earlier in the row.
                                        if (currency.Equals("RMB"))
                                        {
                                            model.AccountRMB = json_settlinfo_info[1].ToString().Replace("\"", "").Trim();
                                        }
                                        if (currency.Equals("USD"))
                                        {
                                            model.AccountUSD = json_settlinfo_info[1].ToString().Replace("\"", "").Trim();
                                        }
                                        bank = json_settlinfo_info[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "bank":
                                        bank2 = json_settlinfo_info[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    default:
                                        continue;

                                }
                            }
                        }
                    }
                }
            }
            // Accounts absent from the JSON default to empty strings instead of null.
            if (model.AccountUSD == null)
            {
                model.AccountUSD = "";
            }
            if (model.AccountRMB == null)
            {
                model.AccountRMB = "";
            }

            #region 公司账
            // The five ledgers come from form fields. A blank rate or amount becomes 0, but any
            // other text must parse as decimal or the whole submit throws. The advance ledger
            // currency comes from h_bb5, which is set to RMB on the first load.
            model.ACCOUNTS_CURRENCY = ddl_bb1.Value.Trim();
            model.ACCOUNTS_RATE = txt_hl1.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl1.Value.Trim());
            model.ACCOUNTS_MONEY = txt_je1.Value.Trim() == "" ? 0 : decimal.Parse(txt_je1.Value.Trim());

            #endregion
            #region 预付账
            model.PREPAY_CURRENCY = ddl_bb2.Value.Trim();
            model.PREPAY_RATE = txt_hl2.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl2.Value.Trim());
            model.PREPAY_MONEY = txt_je2.Value.Trim() == "" ? 0 : decimal.Parse(txt_je2.Value.Trim());
            #endregion
            #region 应收账
            model.AHSR_CURRENCY = ddl_bb3.Value.Trim();
            model.AHSR_RATE = txt_hl3.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl3.Value.Trim());
            model.AHSR_MONEY = txt_je3.Value.Trim() == "" ? 0 : decimal.Parse(txt_je3.Value.Trim());
            #endregion
            #region 财务账
            model.FINANCIAL_CURRENCY = ddl_bb4.Value.Trim();
            model.FINANCIAL_RATE = txt_hl4.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl4.Value.Trim());
            model.FINANCIAL_MONEY = txt_je4.Value.Trim() == "" ? 0 : decimal.Parse(txt_je4.Value.Trim());
            #endregion
            #region 垫付账
            model.ADVANCE_CURRENCY = h_bb5.Value.Trim();
            model.ADVANCE_RATE = txt_hl5.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl5.Value.Trim());
            model.ADVANCE_MONEY = txt_je5.Value.Trim() == "" ? 0 : decimal.Parse(txt_je5.Value.Trim());
            #endregion


            FeeDoDA feeDoDA = new FeeDoDA();
            FeeDA feeDA=new FeeDA();
            //合汇率损益
            IList<FeeEntity> afterfeelist = new List<FeeEntity>();
            //全额明细费用
            IList<FeeDoEntity> dofeelist1 = new List<FeeDoEntity>();
            //全额明细费用
            IList<FeeDoEntity> dofeelist = new List<FeeDoEntity>();
            // Loads the fee-pool rows for the application bill. With no rows nothing is settled,
            // iSuccess stays 0 and the failure alert is shown.
            dofeelist = feeDoDA.GetFeeDoByBillNO_DelCRDR(strBillNO);
            if (dofeelist.Count > 0)
            {
                //重新绑定费用是否已经全结
                ChFeeRecvApplicationEntity modelRecv = new ChFeeRecvApplicationEntity();
                ChFeeRecvApplicationDA chFeeRec = new ChFeeRecvApplicationDA();
                modelRecv = chFeeRec.GetModel(strBillNO, strCompanyID);
                // The status before this settlement is kept so SettleMode can be chosen later,
                // since the branches below overwrite BILLSTATUS.
                int beforeSettle = modelRecv.BILLSTATUS;
                if (modelRecv.GID != null)
                {
                    // The application takes its own rate as its settle rate and the current user
                    // as settler.
                    modelRecv.SETTLERATE = modelRecv.RATE;
                    modelRecv.SETTLEUSER = this.strUserID;
                    // The time is parsed only when it is present and does not contain 0001.
                    // Otherwise the application's SETTLETIME keeps its loaded value.
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        modelRecv.SETTLETIME = DateTime.Parse(txt_settleTime.Value.Trim());
                    }
                    //sql信息
                    ArrayList stringinfo = new ArrayList();
                    // A nonzero applyamount minus ctl means a partial settlement, or a settlement
                    // that follows an earlier partial one. Page_Load sets ctl to applied minus
                    // already settled, so applied 1000 with 400 settled gives ctl 600 and takes
                    // this branch. A first full settlement has ctl 1000 and goes to the else
                    // branch.
                    if ((settlerecv - settlectl) != 0)
                    {
                        //结算可控金额
                        decimal precontrol1 = 0.0M;

                        // Every branch ends with break, so only the first fee-pool row is adjusted
                        // and passed on in dofeelist1.
                        foreach (FeeDoEntity modelFeeDo in dofeelist)
                        {

                            //如果当前费用在费用池中没有被其他单据占用
                            if (modelFeeDo.Amount == modelFeeDo.DoAmount)
                            {
                                precontrol1 = precontrol1 + modelFeeDo.DoAmount;
                                if ((settlectl - precontrol1) == 0)
                                {
                                    dofeelist1.Add(modelFeeDo);
                                    break;
                                }
                                decimal modDoAmountDo = modelFeeDo.Amount - (precontrol1 - settlectl);
                                string strsqlDo = "update [ch_fee_do] set [DOAMOUNT]=" + modDoAmountDo + " where GID='" + modelFeeDo.GID.ToString().Trim() + "'";
                                stringinfo.Add(strsqlDo);
                                modelFeeDo.DoAmount = modelFeeDo.Amount - (precontrol1 - settlectl);
                                dofeelist1.Add(modelFeeDo);
                                break;
                            }
                            else
                            {
                                // Row already partly used, so precontrol1 takes the remainder
                                // Amount - DoAmount. For example, Amount 100, DoAmount 40 and ctl
                                // 60: the remainder 60 equals ctl, so DOAMOUNT is written as 100
                                // and the in-memory DoAmount becomes 60, the amount settled now.
                                precontrol1 = precontrol1 + (modelFeeDo.Amount - modelFeeDo.DoAmount);
                                if ((settlectl - precontrol1) == 0)
                                {
                                    decimal modDoAmountDo = modelFeeDo.Amount;
                                    string strsqlDo = "update [ch_fee_do] set [DOAMOUNT]=" + modDoAmountDo + " where GID='" + modelFeeDo.GID.ToString().Trim() + "'";
                                    stringinfo.Add(strsqlDo);
                                    modelFeeDo.DoAmount = settlectl;
                                    dofeelist1.Add(modelFeeDo);
                                    break;
                                }
                                // Otherwise ctl is added to the stored DoAmount. For example,
                                // Amount 100, DoAmount 40 and ctl 30 write 70, while the in-memory
                                // row carries 30.
                                decimal modDoAmountDo1 = modelFeeDo.DoAmount + settlectl;
                                if ((modelFeeDo.DoAmount + settlectl) == modelFeeDo.Amount)
                                {
                                    modDoAmountDo1 = modelFeeDo.Amount;
                                }
                                string strsqlDo1 = "update [ch_fee_do] set [DOAMOUNT]=" + modDoAmountDo1 + " where GID='" + modelFeeDo.GID.ToString().Trim() + "'";
                                stringinfo.Add(strsqlDo1);
                                modelFeeDo.DoAmount = settlectl;
                                dofeelist1.Add(modelFeeDo);
                                break;
                            }
                        }
                        //人民币
                        if (receivableCurrency.Trim() == "RMB")
                        {
                            modelRecv.SETTLERMB = modelRecv.SETTLERMB + settlectl;
                            if (modelRecv.SETTLERMB == modelRecv.AMOUNTRMB)
                            {
                                modelRecv.BILLSTATUS = 4;
                            }
                            else
                            {
                                modelRecv.BILLSTATUS = 5;
                            }
                        }
                        else
                        {
                            modelRecv.SETTLEUSD = modelRecv.SETTLEUSD + settlectl;
                            if (modelRecv.SETTLEUSD == modelRecv.AMOUNTUSD)
                            {
                                modelRecv.BILLSTATUS = 4;
                            }
                            else
                            {
                                modelRecv.BILLSTATUS = 5;
                            }
                        }
                    }
                    else
                    {

                        // Full settlement: all pool rows go through and both currencies are marked
                        // fully settled. Status 4 is set regardless of receivableCurrency.
                        dofeelist1 = dofeelist;
                        //人民币已结算
                        modelRecv.SETTLERMB = modelRecv.AMOUNTRMB;
                        //美元已结算
                        modelRecv.SETTLEUSD = modelRecv.AMOUNTUSD;
                        //已全额结算
                        modelRecv.BILLSTATUS = 4;
                    }
                    //计算汇率损益
                    T_ALL_DA bllT = new T_ALL_DA();
                    // Gain/loss rows are created only when the company's ISCGOL flag reads True.
                    string isCgol = bllT.GetStrSQL("ISCGOL", "select ISCGOL from subcomp_seae_def where CORPID='" + strCompanyID + "'");
                    if (isCgol.Trim() == "True")
                    {
                        foreach (FeeDoEntity modelFeeDo in dofeelist1)
                        {
                            #region 计算汇率损益

                            //原来费用实体
                            FeeEntity modelFee = new FeeEntity();
                            // The original fee is reloaded for each pool row. The object is then
                            // reused as the template for the gain/loss fee.
                            modelFee = feeDA.GetFeeByID(modelFeeDo.FeeID.ToString().Trim());
                            //损益
                            decimal ch_amount = 0;

                            string feeCurrency1 = modelFee.Currency.ToString().Trim();
                            decimal feeExRate = modelFee.ExchangeRate;

                            decimal feeDoExRate = modelFeeDo.ExchangeRate;
                            //1判断币种单一
                            if (feeCurrency1.Trim() != currency2.Trim())
                            {
                                if (feeCurrency1.Trim() == "RMB")
                                {
                                    ch_amount = 0;
                                }
                                else if (feeCurrency1.Trim() == "USD")
                                {
                                    ch_amount = decimal.Parse(((modelFeeDo.DoAmount * exrate) - (modelFeeDo.DoAmount * feeDoExRate)).ToString("F2"));

                                }
                                if (ch_amount != 0)
                                {
                                    //人民币汇率损益插入费用池
                                    modelFee.GID = Guid.NewGuid().ToString();
                                    modelFee.FeeName = "汇率损益";
                                    modelFee.UnitPrice = ch_amount;
                                    modelFee.Quantity = 1;
                                    modelFee.Amount = ch_amount;
                                    modelFee.Settlement = ch_amount;
                                    modelFee.Currency = "RMB";
                                    modelFee.ExchangeRate = 1;
                                    modelFee.Remark = "汇率损益";
                                    modelFee.FeeType = 2;
                                    modelFee.EnterOperator = strUserID;
                                    modelFee.FeeStatus = 9;
                                    modelFee.WMSOUTBSNO = "";
                                    afterfeelist.Add(modelFee);
                                    // The new pool row copies the source pool row's business
                                    // columns. It overrides the id, settlement number, customer,
                                    // fee, currency, rate and amounts, and doubles quotes in the
                                    // customer name.
                                    string insertIntoDoFeePoolInfo =
                                   "INSERT INTO [ch_fee_do]([GID],[BILLNO],[BSNO],[MBLNO],[HBLNO],[CUSTOMERNAME],[BSTYPE],[FEEID],[FEENAME],[CURRENCY],[AMOUNT],[DOAMOUNT],[FEETYPE],[CATEGORY],[BILLSTATUS],[REMARK],[ISDELETED],[CREATETIME],[EXCHANGERATE],[ORIGCURRENCY],[DELETEUSER],[DELETETIME],[ORIGAMOUNT],[INVOICESETTLENO],[COMPANYID]) " +
                                   " select '"
                                   + Guid.NewGuid().ToString() + "' as [GID],'"
                                   + strBillNO_1 + "' as [BILLNO],[BSNO],[MBLNO],[HBLNO],'"
                                   + modelFee.CustomerName.ToString().Replace("'", "''") + "' as [CUSTOMERNAME],[BSTYPE],'"
                                   + modelFee.GID + "' as [FEEID],'"
                                   + modelFee.FeeName + "' as [FEENAME],'"
                                   + modelFee.Currency + "' as [CURRENCY],"
                                   + modelFee.Amount + " as [AMOUNT]," + modelFee.Amount + " as [DOAMOUNT],'"
                                   + modelFee.FeeType + "' as [FEETYPE],[CATEGORY],[BILLSTATUS],[REMARK],[ISDELETED],[CREATETIME],'"
                                   + modelFee.ExchangeRate + "' as [EXCHANGERATE],'" +
                                   modelFee.Currency + "' as [ORIGCURRENCY],[DELETEUSER],[DELETETIME]," +
                                   modelFee.Amount + " as [ORIGAMOUNT],[INVOICESETTLENO],[COMPANYID] from ch_fee_do where GID='" + modelFeeDo.GID.ToString().Trim() + "'";
                                    stringinfo.Add(insertIntoDoFeePoolInfo);
                                }

                                #endregion
                            }

                        }
                    }

                    //更新结算单
                    model.BillNO = strBillNO_1;
                    model.BillType = 1;
                    model.VoucherNO = txt_voucherNO.Value.Trim();
                    model.SettleUser = strUserID;
                    model.BillStatus = 1;
                    // SettleMode is 1 when the application was unsettled (0) or partly settled (5)
                    // before this settlement. Any other earlier status gives 2.
                    if (beforeSettle == 0 || beforeSettle == 5)
                    {
                        model.SettleMode = 1;
                    }
                    else
                    {
                        model.SettleMode = 2;
                    }
                    model.FinancialVoucher = "";
                    model.BillType = 1;
                    model.CustomerName = txt_customerName.Value.Trim();
                    model.SettleType = Int32.Parse(sel_settlemode.Value);
                    model.Remark = txt_remark.Value.Trim();
                    model.CompanyID = strCompanyID.Trim();
                    // The settling user is also recorded as auditor.
                    model.AuditUser = strUserID.Trim();
                    model.ChequeNo = txt_chequeno.Value.Trim();
                    model.ChequeNoUsd = txt_chequenousd.Value.Trim();
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        // Same guard as for the application's SETTLETIME, so the two times are set
                        // from the same posted value.
                        model.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }
                    #region 预付账处理
                    //判断是否开启垫付功能
                    //1 垫付

                    if (h_ISADVANCE.Value.Trim() == "True")
                    {

                        //预付账处理

                        if (model.PREPAY_MONEY != 0)
                        {
                            // The prepayment row is built only when the company flag is True and
                            // PREPAY_MONEY is nonzero. A nonpositive rate falls back to 1. The row
                            // uses the settlement GID as both its own GID and its LINKGID, so one
                            // settlement yields at most one prepayment row.
                            decimal exrate1 = 1;
                            if (model.PREPAY_RATE.ToString().Trim() != "")
                            {
                                exrate1 = model.PREPAY_RATE;
                                if (exrate1 <= 0)
                                {
                                    exrate1 = 1;
                                }
                            }
                            else
                            {
                                exrate1 = 1;
                            }

                            string advance1 = "INSERT INTO [ch_fee_advance_payment](GID,LINKGID,BILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,AMOUNT,CREATEUSER,CREATETIME,DOAMOUNT,SETTLEUSER,REMARK,ISDELETE,DELETEUSER,ISFINISH,COMPANYID,VOUCHERNO,EXCHANGERATE) " +
                                " values ('" + model.GID.ToString() + "','" + model.GID.ToString() + "','" + model.BillNO.ToString() + "',1,'" + model.CustomerName.ToString().Replace("'", "''") + "','" + model.PREPAY_CURRENCY.ToString().Replace("'", "''") + "','" + model.PREPAY_MONEY.ToString() + "','" + strUserID.Trim() + "',getdate(),0,'','" + "',0,'',0,'" + strCompanyID.Trim() + "','','" + exrate1 + "')";
                            stringinfo.Add(advance1);


                        }
                        #region 最终的垫付预付处理

                        // The advance container is applied only when h_isAccess is 1, and
                        // Page_Load starts it at 0.
                        if (h_isAccess.Value.Trim() == "1")
                        {
                            recvJSON_2 = "";
                            recvJSON_2 = recvContainer_2.Value.Trim();
                            //收费结算JSON
                            if (!recvJSON_2.Trim().Equals(""))
                            {
                                //截取等缓存数据
                                string strJson = recvJSON_2.Substring(recvJSON_2.IndexOf("[") + 1, recvJSON_2.IndexOf("]") - recvJSON_2.IndexOf("[") - 1);
                                // Uses the same bracket and },{ splitting as the settle rows;
                                // braces are then stripped from each object.
                                string[] Jsoninfo = strJson.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                                if (Jsoninfo.Length > 0)
                                {
                                    for (int i = 0; i < Jsoninfo.Length; i++)
                                    {
                                        string gidInfo = "";
                                        string customerName = "";
                                        string billNO = "";
                                        string strCreateTime = "";
                                        string currency1 = "";
                                        decimal amountInfo = 0;
                                        decimal doamount1 = 0;
                                        decimal doamount = 0;
                                        string isFinish = "";
                                        Jsoninfo[i] = Jsoninfo[i].ToString().Replace("{", "");
                                        Jsoninfo[i] = Jsoninfo[i].ToString().Replace("}", "");
                                        // Pairs are split only on commas outside quotes. The
                                        // lookahead splits where an even number of quotes follows,
                                        // so a quoted value such as A, B stays whole. Key and
                                        // value are then split on colons, and only the first part
                                        // after the key is kept.
                                        string[] detailsInfo = Regex.Split(Jsoninfo[i], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                                        if (detailsInfo.Length > 0)
                                        {

                                            for (int j = 0; j < detailsInfo.Length; j++)
                                            {
                                                string[] detailsInfo_1 = detailsInfo[j].Split(':');
                                                switch (detailsInfo_1[0].Replace("\"", ""))
                                                {
                                                    case "GID":
                                                        gidInfo = detailsInfo_1[1].ToString().Replace("\"", "").Trim();

                                                        break;
                                                    case "CUSTOMERNAME":

                                                        System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
                                                        customerName = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(detailsInfo_1[1].ToString().Replace("\"", "").Trim())));


                                                        break;
                                                    case "BILLNO":
                                                        billNO = detailsInfo_1[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "CREATETIME":
                                                        strCreateTime = detailsInfo_1[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "CURRENCY":
                                                        currency1 = detailsInfo_1[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    case "AMOUNT":
                                                        amountInfo = decimal.Parse(detailsInfo_1[1].ToString().Replace("\"", "").Trim());
                                                        break;
                                                    case "DOAMOUNT2":
                                                        doamount1 = decimal.Parse(detailsInfo_1[1].ToString().Replace("\"", "").Trim());
                                                        break;
                                                    case "DOAMOUNT":
                                                        doamount = decimal.Parse(detailsInfo_1[1].ToString().Replace("\"", "").Trim());
                                                        break;
                                                    case "ISFINISH":
                                                        isFinish = detailsInfo_1[1].ToString().Replace("\"", "").Trim();
                                                        break;
                                                    default:
                                                        continue;

                                                }
                                            }
                                        }
                                        //数据录入
                                        if (doamount != 0 && gidInfo.Trim() != "")
                                        {
                                            // Only rows with a nonzero DOAMOUNT and a GID are
                                            // applied. ISFINISH must be an integer text; anything
                                            // else, including empty, becomes 0.
                                            int finishFlag;
                                            if (!int.TryParse(isFinish, out finishFlag))
                                            {
                                                finishFlag = 0;
                                            }
                                            //修改垫付预付表和垫付预付明细表.
                                            string UpdateSql =
                                            "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT+"
                                            + doamount + ",ISFINISH=" + finishFlag + " where GID='"
                                            + gidInfo.Replace("'", "''") + "' and (ISDELETE=0 or ISDELETE is null)";
                                            // The advance balance increases by the amount used
                                            // here, but only on rows not marked deleted. Doubling
                                            // quotes keeps the GID inside the SQL literal.
                                            stringinfo.Add(UpdateSql);
                                            //垫付明细表
                                            string AddAccess =
                                         "INSERT INTO [ch_fee_advance_payment_detail](GID,LINKGID,BILLNO,SETTLELINKGID,SETTLEBILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,DOAMOUNT,SETTLEUSER,SETTLETIME,REMARK,ISDELETE,DELETEUSER,COMPANYID,VOUCHERNO) " +
                                            " values ('" + Guid.NewGuid().ToString() + "','" + gidInfo.Replace("'", "''") + "','" + billNO.Replace("'", "''") + "','" + model.GID.ToString() + "','" + model.BillNO.ToString() + "',1,'" + customerName.Replace("'", "''") + "','" + currency1.Replace("'", "''") + "'," + doamount + ",'" + strUserID.Trim() + "',getdate(),'',0,'','" + strCompanyID.Trim() + "','')";
                                            // Each use gets a detail row that links the advance
                                            // (LINKGID) to this settlement's GID and number
                                            // (SETTLELINKGID, SETTLEBILLNO).
                                            stringinfo.Add(AddAccess);
                                        }

                                    }

                                }
                                // Clearing both the variable and the container keeps the same
                                // advance amounts from being applied again on a later postback.
                                recvJSON_2 = "";
                                recvContainer_2.Value = "";

                            }
                        }

                        #endregion
                    }

                    #endregion


                    FeeRecvSettleDA bllFee = new FeeRecvSettleDA();
                    // One data-layer call receives the settlement, the updated application, the
                    // pool rows settled now, the gain/loss fees and the extra SQL. A return of 1
                    // means success.
                    iSuccess = bllFee.SettleFeeRecvApplication(model, modelRecv, dofeelist1, strCompanyID, strUserID, afterfeelist, stringinfo);

                    if (iSuccess == 1)
                    {
                        // Inputs are locked after success so the settled values cannot be edited
                        // and resent.
                        btn_enter.Disabled = true;
                        txt_voucherNO.Disabled = true;
                        sel_settlemode.Disabled = true;
                        txt_remark.Disabled = true;
                    }
                }

            }

            //结算成功
            if (iSuccess == 1)
            {
                #region 保存结算后单据状态
                // Success path: the settlement is reloaded by its new number to show the stored
                // time and settler. h_enter returns to 0 so a refresh does not settle again.
                txt_billNO.Value = strBillNO_1;
                txt_customerName.Disabled = true;
                sel_settlemode.Disabled = true;
                txt_voucherNO.Disabled = true;
                FeeSettlementDA bllSettlement = new FeeSettlementDA();
                model = bllSettlement.GetFeeSettlementByBillNO(strBillNO_1);
                txt_billStatus.Value = "锁定";
                txt_settleTime.Value = model.SettleTime.ToString("yyyy-MM-dd HH:mm:ss");
                UserDA _bll = new UserDA();
                // The settler's display name is looked up from the user id stored on the reloaded
                // settlement.
                UserEntity _model = _bll.GetUserSignByID(model.SettleUser);
                txt_settleUser.Value = _model.ShowName;
                h_enter.Value = "0";
                #endregion
                #region 打开财务凭证
                T_ALL_DA bllT = new T_ALL_DA();
                // Uses two cw_design flags. When both ISSETTLEMENTS and ISSETTLEMENTSOPEN read
                // True, the script also opens the financial voucher for gid. Otherwise it only
                // alerts, reloads the parent's opener and closes.
                string isset = bllT.GetStrSQL("ISSETTLEMENTS", "SELECT TOP 1 ISSETTLEMENTS FROM cw_design");

                if (isset.Trim() == "True")
                {
                    string wm_define_edit = bllT.GetStrSQL("ISSETTLEMENTSOPEN", "SELECT TOP 1 ISSETTLEMENTSOPEN FROM cw_design");
                    if (wm_define_edit.Trim() == "True")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('收费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;cwvouchersadd('" + gid + "');window.close();</script>");

                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('收费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                    }

                }
                else
                {

                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('收费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                }



                #endregion

            }
            else
            {
                // Failure covers a data-layer result other than 1 as well as the cases where no
                // pool rows or no application were found.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('收费结算失败');window.close();</script>");
            }
            #endregion
        }
        #endregion
        #region 自动生成结算单号

        /// <summary>
        /// 自动生成结算单号
        /// </summary>
        /// <returns></returns>
        private string CreateSettleCode()
        {
            // The suffix is fixed at four digits. The full number is the company prefix, then DR,
            // then year, then a two-digit month, then the suffix.
            int iAutoNum = 4;//自动编号位数
            string strBillNO = "";//结算单号
            T_ALL_DA bllT = new T_ALL_DA();
            // The prefix is the company's BANKSHEAD value.
            string banksHead = bllT.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
            string bankheader = banksHead + "DR";
            
            FeeDoDA da = new FeeDoDA();
            //构造单号前半段
            string strbankDate = bankheader;
            // Year and month come from the server clock, so numbering restarts every month. A
            // month such as 3 is padded to 03.
            DateTime date = da.getServerDateTime();
            string year = date.Year.ToString();
            string month = date.Month.ToString().Length < 2 ? ("0" + date.Month.ToString()) : date.Month.ToString();
            string num = year + month;
            string headString = strbankDate + num;
            // Finds the highest existing number with this head across both pay applications and
            // settlements, so the two kinds share one sequence. Because the suffix has a fixed
            // width, descending text order matches numeric order within one head.
            string SettlementBillNo =
            " SELECT TOP 1 BILLNO FROM  (SELECT BILLNO FROM ch_fee_payapplication WHERE BILLNO LIKE '" + strbankDate + num + "%' UNION " +
                                              " SELECT BILLNO FROM ch_fee_settlement WHERE BILLNO LIKE '" + strbankDate + num + "%') as A ORDER BY BILLNO DESC";

            DataTable dtBillNo = da.GetExcuteSql(SettlementBillNo).Tables[0];
            ArrayList arr = new ArrayList();
            // arr holds the four suffix digits, all starting at 0.
            for (int m = 0; m < iAutoNum; m++)
            {
                arr.Add(0);
            }


            string endString = "";
            if (dtBillNo.Rows.Count > 0)
            {
                string lastNodeno = dtBillNo.Rows[0][0].ToString();

                // Head and suffix are separated. Leading zeros of a four-character suffix are
                // removed one at a time, and j = -1 restarts the scan at index 0 after each
                // removal. For example, 0041 becomes 41.
                if (lastNodeno.IndexOf(headString) >= 0)
                {
                    lastNodeno = lastNodeno.Substring(headString.Length, lastNodeno.Length - headString.Length);

                    if (lastNodeno.Length == iAutoNum)
                    {
                        for (int j = 0; j < lastNodeno.Length; j++)
                        {
                            if (lastNodeno[j].ToString().IndexOf("0") == 0)
                            {
                                lastNodeno = lastNodeno.Remove(j, 1);
                                j = -1;
                            }
                            else
                            {
                                break;
                            }

                        }
                    }
                }

                // The incremented value is right-aligned into arr. For example, 41 + 1 = 42 fills
                // arr as 0,0,4,2, giving suffix 0042.
                int lastnum = int.Parse(lastNodeno);
                lastnum = lastnum + 1;
                string str = lastnum.ToString();
                int count = arr.Count - 1;
                for (int j = str.Length - 1; j >= 0; j--)
                {
                    arr[count] = str[j];
                    count--;
                }
            }
            else
            {
                // No number exists yet for this head, so the last digit becomes 1 and the suffix
                // is 0001.
                int num1 = int.Parse(arr[arr.Count - 1].ToString());
                arr[arr.Count - 1] = (num1 + 1).ToString();
            }


            for (int j = 0; j < arr.Count; j++)
            {
                endString = endString + arr[j].ToString();
            }

            //单号=前部分+后部分
            strBillNO = headString + endString;
            return strBillNO;
        }
        #endregion
        #region unicode 中文解码
        public string UnicodeToGB(string text)
        {
            //匹配unicode字符的正则表达式
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            //如果匹配到了unicode字符
            if (mc != null && mc.Count > 0)
            {
                //要返回的最终的字符串
                StringBuilder res = new StringBuilder();

                foreach (Match m in mc)
                {
                    string word = m.Value;

                    if (word.IndexOf(@"\") >= 0)
                    {
                        //把\u去掉
                        string tempWord = word.Substring(2);
                        //把十六进制的高低位换过来
                        byte[] buffer = new byte[2];
                        int gh = Convert.ToInt32(tempWord.Substring(0, 2), 16);
                        int gl = Convert.ToInt32(tempWord.Substring(2), 16);
                        buffer[0] = (byte)gl;
                        buffer[1] = (byte)gh;
                        res.Append(Encoding.Unicode.GetString(buffer));
                    }
                    else
                    {
                        res.Append(word);
                    }

                }
                return res.ToString();
            }
            else
            {
                // When nothing matches at all, the input is returned unchanged.
                return text;

            }
        }
        #endregion

    }
}

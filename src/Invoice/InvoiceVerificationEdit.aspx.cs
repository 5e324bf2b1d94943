using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Invoice
{
    public class InvoiceVerificationEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Server controls bound by name to elements in the page markup; the hidden inputs carry
        /// values the browser posts back, such as h_post, the totals, the cache key and the settle
        /// mode.
        /// </summary>
        protected HtmlGenericControl btn_settle;
        protected HtmlInputCheckBox ck_usd;
        protected HtmlInputCheckBox ck_rmb;
        protected HtmlInputText txt_rmbtotal;
        protected HtmlInputText txt_usdtotal;
        protected HtmlSelect sel_settlemode;
        protected HtmlSelect sel_rmbbank;
        protected HtmlSelect sel_usdbank;
        protected HtmlInputText txt_customer;
        protected HtmlInputText txt_rate;
        protected HtmlInputText txt_settleTime;
        protected HtmlTextArea txt_remark;
        protected HtmlGenericControl mygrid_container_feelist;
        protected HtmlForm form1;
        protected HtmlInputHidden h_invoiceid;
        protected HtmlInputHidden h_feelist;
        protected HtmlInputHidden h_post;
        protected HtmlInputHidden h_bankcache;
        protected HtmlInputHidden h_rmbtotal;
        protected HtmlInputHidden h_usdtotal;
        protected HtmlInputHidden h_cacheid;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_remark;
        protected HtmlInputHidden h_settlemode;
        /// <summary>
        /// Per-request values copied from the query string and session in Page_Load; they start
        /// null on every request and stay null when their source is missing.
        /// </summary>
        string strHandle;
        string strInvoiceID;
        string strUserID;
        string strCompanyID;
        string strDeptName;
        string strShowName;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            // GetBankInfoList runs on every request that carries an id, postbacks included, so
            // h_bankcache is rebuilt each time.
            if (Request.QueryString["id"] != null)
            {
                strInvoiceID = Request.QueryString["id"].ToString();
                h_invoiceid.Value = strInvoiceID;

                //初始化数据
                GetBankInfoList();
                
            }
            // Session values are read before the save check below, because SaveRecvVerification
            // and CreateSettleCode use strUserID and strCompanyID.
            if(Session["USERID"]!=null)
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
            // Only on the first request: an empty settle time is filled from the database's
            // getdate(), so the default follows the database clock rather than the web host's; a
            // value already present is kept.
            if (!IsPostBack)
            {
                if (txt_settleTime.Value.Trim() == "")
                {
                    T_ALL_DA tall = new T_ALL_DA();
                    string date=tall.GetStrSQL("rq","select getdate() as rq");
                    txt_settleTime.Value = date;
                }
            }
            // A postback with h_post equal to "1" triggers the save; any other value does nothing.
            // After a successful save the field is cleared, so a later postback does not settle
            // again.
            if (h_post.Value.Trim() != "")
            {
                if (h_post.Value.Trim().Equals("1"))//确认
                {
                    SaveRecvVerification();
                }
            }
        }

        

        /// <summary>
        /// 获取银行列表
        /// </summary>
        public void GetBankInfoList()
        {
            // Columns are read by position 0 to 4 below, so the SELECT order GID, CODENAME,
            // CURRENCY, BANKNAME, ACCOUNT must stay in step with them.
            FeeSettlementDA fs = new FeeSettlementDA();
            string strBankSql = "SELECT GID,CODENAME,CURRENCY,BANKNAME,ACCOUNT FROM sys_bank";
            DataTable dtBank = fs.GetExcuteSql(strBankSql).Tables[0];

            StringBuilder sb1 = new StringBuilder();
            sb1.Append("{");
            sb1.Append("banks:[");
            // Builds {banks:[{id:"g1","code":...},{id:"g2",...}]}; the first row has no leading
            // comma and each later row starts with one, so two rows give exactly one separator.
            // With no rows the result is {banks:[]}.
            for (int i = 0; i < dtBank.Rows.Count; i++)
            {
                if (i == 0)
                {
                    sb1.Append("{id:\"" + dtBank.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    sb1.Append(",{id:\"" + dtBank.Rows[i][0].ToString() + "\",");
                }
                sb1.Append("\"code\":\"" + dtBank.Rows[i][1].ToString() + "\",");
                sb1.Append("\"cur\":\"" + dtBank.Rows[i][2].ToString() + "\",");
                sb1.Append("\"bank\":\"" + dtBank.Rows[i][3].ToString() + "\",");
                sb1.Append("\"acc\":\"" + dtBank.Rows[i][4].ToString() + "\"}");
            }
            sb1.Append("]");
            sb1.Append("}");

            h_bankcache.Value = sb1.ToString();
        }

        /// <summary>
        /// 保存收费核销
        /// </summary>
        private int SaveRecvVerification()
        {
            // feetype is overwritten by each row, so the last row's type becomes the settlement's
            // BillType.
            int feetype = 0;
            int result = 0;
            string billno_origial = "";
            string strBillNo = "";
            // The number is drawn before the session check, so it is computed even when nothing is
            // saved; all fee rows and the settlement share it.
            strBillNo=CreateSettleCode();//生成结算单号
            IList<FeeDoEntity> fdlist = new List<FeeDoEntity>();
            DataTable dtfb = new DataTable();
            string key = h_cacheid.Value.Trim();
            // The key names a session entry holding the fee DataTable; without that entry, or with
            // no rows, nothing is saved and 0 is returned.
            if (Session[key] != null)
            {
                //获取账单
                InvoiceDA invoiceda = new InvoiceDA();
                InvoiceEntity invoice = invoiceda.GetInvoiceByGID(strInvoiceID);
                if (invoice != null)
                {
                    // billno_origial stays empty when the invoice is not found; it is stored on
                    // every fee row as InvoiceSettleNO.
                    if(invoice.GID!=null)
                    {
                        billno_origial = invoice.BillNO;
                    }
                }

                dtfb = (DataTable)Session[key];
                for (int i = 0; i < dtfb.Rows.Count; i++)
                {
                    FeeDoEntity fd = new FeeDoEntity();

                    fd.FeeID = dtfb.Rows[i]["GID"].ToString();
                    // Rows whose trimmed FEETYPE equals "收" become type 1; every other value,
                    // including empty, becomes 2.
                    fd.FeeType = dtfb.Rows[i]["FEETYPE"].ToString().Trim().Equals("收") ? 1 : 2;
                    feetype = fd.FeeType;
                    fd.Currency = dtfb.Rows[i]["CURRENCY"].ToString();
                    // SETTLEMENT feeds Amount, DoAmount and OriginalFeeCSTL alike; a null or
                    // non-numeric cell makes decimal.Parse throw and stops the whole save.
                    fd.Amount = decimal.Parse(dtfb.Rows[i]["SETTLEMENT"].ToString());
                    fd.DoAmount = decimal.Parse(dtfb.Rows[i]["SETTLEMENT"].ToString());
                    fd.CustomerName = dtfb.Rows[i]["CUSTOMERNAME"].ToString();
                    fd.FeeName = dtfb.Rows[i]["FEENAME"].ToString();
                    fd.BSNO = dtfb.Rows[i]["BSNO"].ToString();
                    fd.Orig = 1;
                    fd.OriginalFeeName = dtfb.Rows[i]["FEENAME"].ToString();
                    fd.OriginalFeeCSTL = decimal.Parse(dtfb.Rows[i]["SETTLEMENT"].ToString());
                    fd.MBLNO = "";
                    fd.HBLNO = "";
                    fd.BillNO = strBillNo;//传入账单号
                    // Each fee record gets a fresh GID, while FeeID keeps the link to the source
                    // fee row.
                    fd.GID = Guid.NewGuid().ToString();
                    fd.Category = 2;
                    fd.BSType = 1;
                    fd.BillStatus = 1;
                    fd.Remark = h_remark.Value.Trim();
                    fd.InvoiceSettleNO = billno_origial;
                    
                    fdlist.Add(fd);
                }
                if (fdlist.Count > 0)
                {
                    //保存生成结算
                    IList<FeeSettlementEntity> fslist = new List<FeeSettlementEntity>();

                    FeeSettlementEntity fs = new FeeSettlementEntity();
                    fs.GID = System.Guid.NewGuid().ToString();
                    // RMB checked wins over USD; with neither box checked both accounts and totals
                    // are taken. Example: both unchecked, RMB total 100 and USD total 50 give
                    // AmountRMB 100 and AmountUSD 50.
                    if (ck_rmb.Checked)
                    {
                        fs.AccountRMB = sel_rmbbank.Value.Trim();
                        fs.AmountRMB = decimal.Parse(h_rmbtotal.Value.Trim());
                        fs.AccountUSD = "";
                        fs.AmountUSD = 0;
                    }
                    else if (ck_usd.Checked)
                    {
                        fs.AccountUSD = sel_usdbank.Value.Trim();
                        fs.AmountUSD = decimal.Parse(h_usdtotal.Value.Trim());
                        fs.AccountRMB = "";
                        fs.AmountRMB = 0;
                    }
                    else
                    {
                        fs.AccountRMB = sel_rmbbank.Value.Trim();
                        fs.AmountRMB = decimal.Parse(h_rmbtotal.Value.Trim());
                        fs.AccountUSD = sel_usdbank.Value.Trim();
                        fs.AmountUSD = decimal.Parse(h_usdtotal.Value.Trim());
                    }

                    // Currency follows AmountUSD: any non-zero USD amount makes every currency
                    // field "USD" and the money fields take the USD amount. With the example
                    // above, ACCOUNTS_MONEY and AHSR_MONEY become 50, and the RMB 100 appears only
                    // in AmountRMB.
                    fs.ACCOUNTS_CURRENCY = fs.AmountUSD == 0 ? "RMB" : "USD";
                    fs.ACCOUNTS_RATE = fs.Rate;
                    fs.ACCOUNTS_MONEY = fs.AmountUSD == 0 ? fs.AmountRMB : fs.AmountUSD;

                    fs.PREPAY_CURRENCY = fs.AmountUSD == 0 ? "RMB" : "USD";
                    fs.PREPAY_RATE = fs.Rate;
                    // Prepay, financial and advance money are always zero here; only the accounts
                    // and AHSR fields carry the amount.
                    fs.PREPAY_MONEY = 0;

                    fs.AHSR_CURRENCY = fs.AmountUSD == 0 ? "RMB" : "USD";
                    fs.AHSR_RATE = fs.Rate;
                    fs.AHSR_MONEY = fs.AmountUSD == 0 ? fs.AmountRMB : fs.AmountUSD;

                    fs.FINANCIAL_CURRENCY = fs.AmountUSD == 0 ? "RMB" : "USD";
                    fs.FINANCIAL_RATE = fs.Rate;
                    fs.FINANCIAL_MONEY = 0;

                    fs.ADVANCE_CURRENCY = fs.AmountUSD == 0 ? "RMB" : "USD";
                    fs.ADVANCE_RATE = fs.Rate;
                    fs.ADVANCE_MONEY = 0;



                    fs.BillNO = strBillNo;//传入账单号
                    fs.BillType = feetype;
                    fs.VoucherNO = "";
                    fs.SettleUser = strUserID;
                    fs.BillStatus = 1;
                    // SettleMode is fixed at 3, while SettleType comes from the posted
                    // h_settlemode, which int.Parse requires to be a whole number.
                    fs.SettleMode = 3;//预入
                    fs.FinancialVoucher = "";
                    fs.CustomerName = h_customer.Value.Trim();
                    fs.SettleType = int.Parse(h_settlemode.Value);
                    fs.Remark = h_remark.Value.Trim();
                    fs.CompanyID = strCompanyID;
                    // An empty time, or one containing "0001" as DateTime.MinValue's year does,
                    // leaves SettleTime unset here.
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        fs.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }
                    fslist.Add(fs);
                    FeeDoDA fdda = new FeeDoDA();

                    // SettleInvoice receives the fee list, the single settlement, the invoice id
                    // and the invoice number; only a return of 1 is treated as success.
                    result = fdda.SettleInvoice(fdlist, fslist, strInvoiceID,invoice.InvoiceNO);
                    if (result == 1)
                    {
                        // Disabling the button and clearing h_feelist and h_post keep a repeat
                        // postback from settling twice; the script then reloads the parent
                        // window's opener and closes this window.
                        btn_settle.Disabled = true;
                        h_feelist.Value = "";
                        h_post.Value = "";
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('操作成功');window.parent.opener.location.href=window.parent.opener.location.href;window.close();</script>");
                        
                    }
                }
            }
            return result;
        }

        //流水号生成
        private string CreateSettleCode()
        {
            // The bill number is the session company's BANKSHEAD, then "DR", then the year and
            // two-digit month, then a four-digit serial that restarts each month.
            int length = 4; //生成长度为4位的流水号
            string code = "";
            T_ALL_DA ta = new T_ALL_DA();
            string str_companycode = ta.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string tablecode = str_companycode + "DR";
            

            FeeDoDA ds = new FeeDoDA();
            DateTime dt = ds.getServerDateTime();
            string sYear = dt.Year.ToString();
            // The month is zero-padded, so month 3 gives "03" and every prefix has the same
            // length.
            string sMonth = dt.Month.ToString().Length < 2 ? "0" + dt.Month.ToString() : dt.Month.ToString();
            string ym = sYear + sMonth;
            string sql_code = tablecode + ym;
            // Fetches the highest existing BILLNO with this prefix; descending string order
            // matches numeric order because the serial is fixed-width.
            string sql1 = "SELECT TOP 1 BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + (tablecode + ym).Replace("'", "''") + "%' ORDER BY BILLNO DESC";
            DataTable dtSelect = ds.GetExcuteSql(sql1).Tables[0];

            // alCode holds four digit slots, all integer 0 at first.
            ArrayList alCode = new ArrayList();
            for (int i = 0; i < length; ++i)
            {
                alCode.Add(0);
            }
            string incode = "";
            if (dtSelect.Rows.Count > 0)
            {
                string code1 = dtSelect.Rows[0][0].ToString();
                if (code1.IndexOf(sql_code) >= 0)
                {
                    //获取当前4位流水号
                    code1 = code1.Substring(sql_code.Length, code1.Length - sql_code.Length);
                    // Leading zeros are stripped one at a time: after a removal i is set to -1, so
                    // the loop restarts at index 0. Example: "0012" becomes "012", then "12", and
                    // the loop stops at '1'.
                    if (code1.Length == length)
                    {
                        for (int i = 0; i < code1.Length; i++)
                        {
                            //去掉0
                            //00ab 必须前面去掉2个0才行
                            if (code1[i].ToString().IndexOf("0") == 0)
                            {
                                code1 = code1.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // The next serial is written right-aligned into the slots: 12 becomes 13, stored
                // as '1' and '3' in the last two slots, giving "0013". The loop assumes the new
                // value fits in four digits.
                int icode = int.Parse(code1);
                icode++;
                string scode = icode.ToString();
                int p = alCode.Count - 1;
                for (int j = scode.Length - 1; j >= 0; j--)
                {
                    alCode[p] = scode[j];
                    p--;
                }
            }
            else
            {
                // No bill exists yet this month, so the last slot becomes "1", giving serial
                // "0001".
                int k = int.Parse(alCode[alCode.Count - 1].ToString());
                alCode[alCode.Count - 1] = (k + 1).ToString();
            }
            for (int i = 0; i < alCode.Count; ++i)
            {
                incode += alCode[i].ToString();
            }
            // Example: company head H and a given month yield H + "DR" + yyyyMM + "0013".
            code = tablecode + ym + incode;
            return code;
        }

        /// <summary>
        /// 将Unicode编码转换为汉字字符串
        /// </summary>
        public string UnicodeToGB(string text)
        {
            MatchCollection mc = Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sbText = new StringBuilder();
                foreach (Match mt in mc)
                {
                    string v = mt.Value;
                    // Tokens without a backslash are plain text and are copied unchanged.
                    if (v.IndexOf(@"\") < 0)
                    {
                        sbText.Append(v);
                        continue;
                    }
                    string word = v.Substring(2);
                    byte[] codes = new byte[2];
                    int code = Convert.ToInt32(word.Substring(0, 2), 16);
                    int code2 = Convert.ToInt32(word.Substring(2), 16);
                    codes[0] = (byte)code2;
                    codes[1] = (byte)code;
                    sbText.Append(Encoding.Unicode.GetString(codes));
                }
                return sbText.ToString();
            }
            else
            {
                // With no matches at all, the input comes back unchanged.
                return text;
            }
        }
    }
}

/*
 * Posts a receipt verification for one invoice. When a postback arrives with h_post set to 1, the
 * receivable amounts in h_recvamount and the fee rows cached in Session become fee records, one
 * settlement record, receivable updates and verification records. All of these are handed together
 * to FeeDoDA.SettleInvoiceForRecvAmount. Page_Load reads the query string and session on every
 * request, fills h_bankcache with the bank list whenever an id is given, and defaults the settle
 * time to the database clock on the first render. Each save draws two bill numbers: a DR settle
 * code for the fee and settlement records, and a CV code for the verification records. Each number
 * is a company bank head plus year-month plus a four-digit counter.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data;

namespace CalbeRo.Invoice
{
    public partial class InvoiceRecvAmountVerify : System.Web.UI.Page
    {
        private string strHandle;
        private string strInvoiceID;
        private string strUserID;
        /// <summary>
        /// Must be set before a save, since both code builders call Trim on it and it becomes the
        /// settlement's CompanyID.
        /// </summary>
        private string strCompanyID;
        private string strDeptName;
        private string strShowName;
        private string strVerifyCacheName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if(Request.QueryString["id"]!=null)
            {
                strInvoiceID = Request.QueryString["id"].ToString();
                h_invoiceid.Value = strInvoiceID;             
                // Runs before the Session values below are read; the bank list uses none of them.
                GetBankInfoList();
            }
          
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
                h_verifycache.Value = strVerifyCacheName;
            }
            
           
            if (!IsPostBack)
            {
                // Only on the first render, and only when the box is empty; the text is whatever
                // GetStrSQL returns for the rq column of getdate() on the database server.
                if (txt_settleTime.Value.Trim() == "")
                {
                    T_ALL_DA t_dal = new T_ALL_DA();

                    string date = t_dal.GetStrSQL("rq", "select getdate() as rq");

                    txt_settleTime.Value = date;
                }
            }

          

            // The client sets h_post to 1 to ask for a save; the integer result of the save is not
            // used here.
            if (h_post.Value.Trim() != "")
            {
                if (h_post.Value.Trim().Equals("1"))
                {
                    SaveRecvVerification();
                }
            }
           
        }

        // 获取对应币种的银行信息
        public void GetBankInfoList()
        {
            FeeSettlementDA fsdal = new FeeSettlementDA();

            DataTable dt;

            // Every row of sys_bank is written as a JavaScript object literal into h_bankcache,
            // e.g. {banks:[{id:"g1","code":"c","cur":"RMB","bank":"b","acc":"a"}]}; an empty table
            // gives {banks:[]}. The SELECT column order matches the indexes 0 to 4 used below.
            string strSQL = "SELECT GID,CODENAME,CURRENCY,BANKNAME,ACCOUNT FROM sys_bank";
            dt = fsdal.GetExcuteSql(strSQL).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("banks:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The first object has no leading comma, so the array stays comma-separated.
                if (i == 0)
                {
                    sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    sb.Append(",{id:\"" + dt.Rows[i][0].ToString() + "\",");
                }
                sb.Append("\"code\":\"" + dt.Rows[i][1].ToString() + "\",");              
                sb.Append("\"cur\":\"" + dt.Rows[i][2].ToString() + "\",");
                sb.Append("\"bank\":\"" + dt.Rows[i][3].ToString() + "\",");
                sb.Append("\"acc\":\"" + dt.Rows[i][4].ToString() + "\"}");
            }

            sb.Append("]");
            sb.Append("}");

            h_bankcache.Value = sb.ToString();
        }        


        // 保存发票核销
        private int SaveRecvVerification()
        {
            int result = 0;   // 0 失败  1 成功

            string instruction = "";
            string settlecode = "";
            string verifyinvoicecode = "";

            string recvStr = "";

            recvStr = h_recvamount.Value;

            // Both codes are drawn up front: the DR code goes on every fee record and on the
            // settlement, the CV code on every verification record.
            settlecode = CreateSettleCode();

            verifyinvoicecode = CreateVerifyInvoiceCode();

            IList<FeeDoEntity> dolist = new List<FeeDoEntity>();

            IList<VerificationEntity> vflist = new List<VerificationEntity>();

            IList<ReceiveAmountEntity> ralist = new List<ReceiveAmountEntity>();   

            
            // 解析应收金额分析
            if (recvStr != "")
            {
                // The receivable text is parsed by hand. Only the part between the first [ and the
                // first ] is kept; it is split into objects on },{ and then into key:value pairs
                // on , and :. For [{"id":"r1","cur":"USD","cstl":"50.5"}] this gives GID and
                // RecvAmountGID r1, Currency USD and DoAmount 50.5, so values may contain none of
                // , : [ ] { }.
                string json = recvStr.Substring(recvStr.IndexOf("[") + 1, recvStr.IndexOf("]") - recvStr.IndexOf("[") - 1);

                string[] arrjson = json.Split(new string[]{"},{"}, StringSplitOptions.RemoveEmptyEntries);

                if (arrjson.Length > 0)
                {
                    for (int j = 0; j < arrjson.Length; j++)
                    {
                        ReceiveAmountEntity ram = new ReceiveAmountEntity();

                        VerificationEntity vf = new VerificationEntity();

                        arrjson[j] = arrjson[j].ToString().Replace("{", "");
                        arrjson[j] = arrjson[j].ToString().Replace("}", "");

                        string[] arrjson1 = arrjson[j].Split(',');
                        if (arrjson1.Length > 0)
                        {
                            for (int n = 0; n < arrjson1.Length; n++)
                            {
                                string[] arrjson2 = arrjson1[n].Split(':');

                                // Quotes are stripped from the key; ustl is accepted but ignored,
                                // and unknown keys are skipped.
                                switch (arrjson2[0].Replace("\"", ""))
                                {
                                    case "id":
                                        ram.GID = arrjson2[1].ToString().Replace("\"", "").Trim();
                                        vf.RecvAmountGID = arrjson2[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "cur":
                                        ram.Currency = arrjson2[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "cstl":
                                        // A cstl value that is not a decimal makes decimal.Parse
                                        // throw, and the save stops before anything is written.
                                        ram.DoAmount = decimal.Parse(arrjson2[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "ustl":
                                        break;
                                }
                            }
                        }

                        ram.SettleUser = strUserID;

                        // Each verification record gets its own GID and links to its receivable
                        // through RecvAmountGID.
                        vf.GID = Guid.NewGuid().ToString();
                        vf.SettleUser = strUserID;
                        vf.BillNO = verifyinvoicecode;

                        ralist.Add(ram);        // 应收数据
                        vflist.Add(vf);         // 核销数据
                    }
                }
            }


            //解析费用存储
            DataTable feedt = new DataTable();
            // h_cacheid names the Session entry holding the fee DataTable; with no such entry
            // nothing is saved and 0 is returned.
            string sessionname = h_cacheid.Value.Trim();

            if (Session[sessionname] != null)
            {
                
                // 获取当前发票编号          
                InvoiceDA invdal = new InvoiceDA();
                // The invoice's BillNO is stamped on every fee record as InvoiceSettleNO; it stays
                // empty if the invoice has no GID.
                InvoiceEntity invoice = invdal.GetInvoiceByGID(strInvoiceID);

                if (invoice != null)
                {
                    if (invoice.GID != null)
                    {
                        instruction = invoice.BillNO;
                    }
                }
                
                feedt = (DataTable)Session[sessionname];
                // Each cached row needs the GID, FEETYPE, CURRENCY, SETTLEMENT, CUSTOMERNAME,
                // FEENAME and BSNO columns. SETTLEMENT fills Amount, DoAmount and OriginalFeeCSTL
                // alike, so the whole settlement amount is treated as done.
                for (int i = 0; i < feedt.Rows.Count; i++)
                {

                    FeeDoEntity feed = new FeeDoEntity();

                    feed.FeeID = feedt.Rows[i]["GID"].ToString();

                    // A fee type of 收 maps to 1 and any other text to 2.
                    feed.FeeType = feedt.Rows[i]["FEETYPE"].ToString().Trim().Equals("收") ? 1 : 2;
                    feed.Currency = feedt.Rows[i]["CURRENCY"].ToString();
                    feed.Amount = decimal.Parse(feedt.Rows[i]["SETTLEMENT"].ToString());
                    feed.DoAmount = decimal.Parse(feedt.Rows[i]["SETTLEMENT"].ToString());
                    feed.CustomerName = feedt.Rows[i]["CUSTOMERNAME"].ToString();
                    feed.FeeName = feedt.Rows[i]["FEENAME"].ToString();
                    feed.BSNO = feedt.Rows[i]["BSNO"].ToString();
                    feed.Orig = 1;
                    feed.OriginalFeeName = feedt.Rows[i]["FEENAME"].ToString();
                    feed.OriginalFeeCSTL = decimal.Parse(feedt.Rows[i]["SETTLEMENT"].ToString());
                    feed.MBLNO = "";
                    feed.HBLNO = "";
                    feed.BillNO = settlecode;
                    feed.GID = System.Guid.NewGuid().ToString();
                    feed.Category = 2;
                    feed.BSType = 1;
                    feed.BillStatus = 1;
                    feed.Remark = "";
                    feed.InvoiceSettleNO = instruction;
                    dolist.Add(feed);
                }

                // 解析财务账单
                if (dolist.Count > 0)
                {
                    IList<FeeSettlementEntity> fslist = new List<FeeSettlementEntity>();

                    FeeSettlementEntity feesettle = new FeeSettlementEntity();

                    feesettle.GID = Guid.NewGuid().ToString();


                    // With RMB checked, only the RMB bank and total are taken; with USD checked
                    // and RMB not, only the USD ones; with neither checked, both are taken. The
                    // totals come from hidden fields and must parse as decimals.
                    if (ck_rmb.Checked)
                    {
                        feesettle.AccountRMB = sel_rmbbank.Value.Trim();
                        feesettle.AmountRMB = decimal.Parse(h_rmbtotal.Value.Trim());
                        feesettle.AccountUSD = "";
                        feesettle.AmountUSD = 0;
                    }
                    else if (ck_usd.Checked)
                    {
                        feesettle.AccountUSD = sel_usdbank.Value.Trim();
                        feesettle.AmountUSD = decimal.Parse(h_usdtotal.Value.Trim());
                        feesettle.AccountRMB = "";
                        feesettle.AmountRMB = 0;
                    }
                    else
                    {
                        feesettle.AccountRMB = sel_rmbbank.Value.Trim();
                        feesettle.AmountRMB = decimal.Parse(h_rmbtotal.Value.Trim());
                        feesettle.AccountUSD = sel_usdbank.Value.Trim();
                        feesettle.AmountUSD = decimal.Parse(h_usdtotal.Value.Trim());
                    }

                    // The USD amount decides every currency field: zero means RMB, otherwise USD.
                    // With both checked, RMB 800 and USD 100, the record is in USD and
                    // ACCOUNTS_MONEY and AHSR_MONEY are 100. The rate fields copy feesettle.Rate,
                    // which this method never assigns.
                    feesettle.ACCOUNTS_CURRENCY = feesettle.AmountUSD == 0 ? "RMB" : "USD";
                    feesettle.ACCOUNTS_RATE = feesettle.Rate;
                    feesettle.ACCOUNTS_MONEY = feesettle.AmountUSD == 0 ? feesettle.AmountRMB : feesettle.AmountUSD;
                    feesettle.PREPAY_CURRENCY = feesettle.AmountUSD == 0 ? "RMB" : "USD";
                    feesettle.PREPAY_RATE = feesettle.Rate;
                    feesettle.PREPAY_MONEY = 0;
                    feesettle.AHSR_CURRENCY = feesettle.AmountUSD == 0 ? "RMB" : "USD";
                    feesettle.AHSR_RATE = feesettle.Rate;
                    feesettle.AHSR_MONEY = feesettle.AmountUSD == 0 ? feesettle.AmountRMB : feesettle.AmountUSD;
                    feesettle.FINANCIAL_CURRENCY = feesettle.AmountUSD == 0 ? "RMB" : "USD";
                    feesettle.FINANCIAL_RATE = feesettle.Rate;
                    feesettle.FINANCIAL_MONEY = 0;
                    feesettle.ADVANCE_CURRENCY = feesettle.AmountUSD == 0 ? "RMB" : "USD";
                    feesettle.ADVANCE_RATE = feesettle.Rate;
                    feesettle.ADVANCE_MONEY = 0;

                    feesettle.BillNO = settlecode;
                    feesettle.BillType = 2;
                    feesettle.VoucherNO = "";
                    feesettle.SettleUser = strUserID;
                    // The time is parsed only when the box is non-empty and its text holds no
                    // 0001; otherwise SettleTime keeps the entity's default.
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        feesettle.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }
                    feesettle.BillStatus = 1;
                    feesettle.SettleMode = 2;
                    feesettle.FinancialVoucher = "";
                    feesettle.CustomerName = h_customer.Value.Trim();
                    feesettle.SettleType = 1;
                    feesettle.Remark = "";
                    feesettle.CompanyID = strCompanyID;

                    fslist.Add(feesettle);

                    FeeDoDA dda = new FeeDoDA();
                    // Fee records, the settlement, the receivables and the verifications go to the
                    // data layer in one call, which returns 1 on success.
                    result = dda.SettleInvoiceForRecvAmount(dolist, fslist,strInvoiceID,invoice.InvoiceNO,ralist,vflist);

                    if (result == 1)
                    {
                        // Clearing h_post and h_feelist after success keeps the next postback from
                        // running the save again.
                        btn_settle.Disabled = true;
                        h_feelist.Value = "";
                        h_post.Value = "";
                    }
                }
            }
            return result;
        }

        // 生成当前发票核销的单号
        private string CreateSettleCode()
        {
            // Returns bank head + DR + yyyyMM + a four-digit counter one past the highest BILLNO
            // in ch_fee_do with the same prefix; with no match the counter starts at 0001. The
            // head is the BANKSHEAD of the company in strCompanyID, with single quotes in the id
            // doubled.
            int numlen = 4;
            string code = "";

            //生成单号：格式：银行抬头 + DR + 年月 + 四位流水号
            T_ALL_DA tdal = new T_ALL_DA();
            string bankhead = tdal.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");


            string strHead = bankhead + "DR";        

            FeeDoDA dDA = new FeeDoDA();
            DateTime serverTime = dDA.getServerDateTime();

            string strYear = serverTime.Year.ToString();
            // Pads the month to two digits, e.g. 3 becomes 03.
            string strMonth = serverTime.Month.ToString().Length < 2 ? "0" + serverTime.Month.ToString() : serverTime.Month.ToString();
            string strDate = strYear + strMonth;

            string strBillNOPre = strHead + strDate;

            // Descending text order finds the largest counter, because every counter under one
            // prefix has four digits.
            string strSQL = "SELECT TOP 1 BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + strHead + strDate + "%' ORDER BY BILLNO DESC";
            DataTable dt = dDA.GetExcuteSql(strSQL).Tables[0];

            ArrayList strCode = new ArrayList();

            // strCode holds the four digit slots, each starting as the integer 0.
            for (int i = 0; i < numlen; i++)
            {
                strCode.Add(0);
            }

            string strBillNO = "";

            if (dt.Rows.Count > 0)  //有结果，已经存在DR + date + ...
            {
                string strLastCode = dt.Rows[0][0].ToString();

                // Only the text after the prefix is the counter. Leading zeros are stripped one at
                // a time, and the scan restarts at index 0 after each removal (i = -1 becomes 0
                // after the increment), so 0042 becomes 42.
                if (strLastCode.IndexOf(strBillNOPre) >= 0)
                {
                    strLastCode = strLastCode.Substring(strBillNOPre.Length, strLastCode.Length - strBillNOPre.Length);

                    if (strLastCode.Length == numlen)
                    {
                        for (int i = 0; i < strLastCode.Length; i++)
                        {
                            if (strLastCode[i].ToString().IndexOf('0') == 0)
                            {
                                strLastCode = strLastCode.Remove(i, 1);

                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }

                    }
                }

                //执行数值相加
                int tempsum = Int32.Parse(strLastCode);
                // 42 + 1 = 43 is written into the slots from the right, leaving [0,0,'4','3'],
                // which joins to 0043.
                tempsum = tempsum + 1;

                string strTemp = tempsum.ToString();               

                int w = strCode.Count - 1;
                for (int i = strTemp.Length - 1; i >= 0; i--)
                {
                    strCode[w] = strTemp[i];
                    w--;
                }
            }
            else  //no result DR + date + 
            {
                // With no earlier code, the last slot goes from 0 to 1, giving 0001.
                int temp = Int32.Parse(strCode[strCode.Count - 1].ToString());
                strCode[strCode.Count - 1] = (temp + 1).ToString();
            }


            for (int i = 0; i < strCode.Count; i++)
            {
                strBillNO = strBillNO + strCode[i].ToString();
            }

            code = strHead + strDate + strBillNO;

            return code;

        }

        // 发票核销号:CV
        private string CreateVerifyInvoiceCode()
        {
            // Same scheme as CreateSettleCode with CV in place of DR, also numbered against BILLNO
            // values in ch_fee_do; a latest CV code ending 0009 yields one ending 0010.
            int numlen = 4;
            string code = "";

            //生成单号：格式：银行抬头 + CV + 年月 + 四位流水号
            T_ALL_DA tdal = new T_ALL_DA();
            string bankhead = tdal.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");


            string strHead = bankhead + "CV";

            FeeDoDA dDA = new FeeDoDA();
            DateTime serverTime = dDA.getServerDateTime();

            string strYear = serverTime.Year.ToString();
            string strMonth = serverTime.Month.ToString().Length < 2 ? "0" + serverTime.Month.ToString() : serverTime.Month.ToString();
            string strDate = strYear + strMonth;

            string strBillNOPre = strHead + strDate;

            string strSQL = "SELECT TOP 1 BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + strHead + strDate + "%' ORDER BY BILLNO DESC";
            DataTable dt = dDA.GetExcuteSql(strSQL).Tables[0];

            ArrayList strCode = new ArrayList();

            for (int i = 0; i < numlen; i++)
            {
                strCode.Add(0);
            }

            string strBillNO = "";

            if (dt.Rows.Count > 0)  //有结果，已经存在CV + date + ...
            {
                string strLastCode = dt.Rows[0][0].ToString();

                if (strLastCode.IndexOf(strBillNOPre) >= 0)
                {
                    strLastCode = strLastCode.Substring(strBillNOPre.Length, strLastCode.Length - strBillNOPre.Length);

                    if (strLastCode.Length == numlen)
                    {
                        for (int i = 0; i < strLastCode.Length; i++)
                        {
                            if (strLastCode[i].ToString().IndexOf('0') == 0)
                            {
                                strLastCode = strLastCode.Remove(i, 1);

                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }

                    }
                }

                //执行数值相加
                int tempsum = Int32.Parse(strLastCode);
                tempsum = tempsum + 1;

                string strTemp = tempsum.ToString();

                int w = strCode.Count - 1;
                for (int i = strTemp.Length - 1; i >= 0; i--)
                {
                    strCode[w] = strTemp[i];
                    w--;
                }
            }
            else  //no result CV + date + 
            {
                int temp = Int32.Parse(strCode[strCode.Count - 1].ToString());
                strCode[strCode.Count - 1] = (temp + 1).ToString();
            }


            for (int i = 0; i < strCode.Count; i++)
            {
                strBillNO = strBillNO + strCode[i].ToString();
            }

            code = strHead + strDate + strBillNO;

            return code;
        }
          

        public string UnicodeToGB(string text)
        {
            System.Text.RegularExpressions.MatchCollection rs = System.Text.RegularExpressions.Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (rs != null && rs.Count > 0)
            {
                System.Text.StringBuilder rsBuilder = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match r in rs)
                {
                    string s = r.Value;
                    if (s.IndexOf(@"\") >= 0)
                    {
                        s = s.Substring(2);   //去除\\U  
                        byte[] b = new byte[2];
                        int nb1 = Convert.ToInt32(s.Substring(0, 2), 16);
                        int nb2 = Convert.ToInt32(s.Substring(2), 16);
                        b[0] = (byte)nb2;    //低位字节在前   
                        b[1] = (byte)nb1;
                        rsBuilder.Append(Encoding.Unicode.GetString(b));
                    }
                    else
                    {
                        rsBuilder.Append(s);
                    }
                }
                return rsBuilder.ToString();
            }
            else
            {
                return text;
            }
        }
    }
}

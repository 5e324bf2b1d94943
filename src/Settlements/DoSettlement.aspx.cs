using System;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace CalbeRo.Settlements
{
    public partial class DoSettlement : PageBase
    {
        private string strBillNO = "";//账单流水号
        
        private string strUserID = "";
        private string strCompanyID = "";
        private string strShowName = "";
        private string strDeptName = "";


        /// <summary>
        /// Fee list text in the form [{...},{...}], read once from Session and then carried in
        /// h_feecache; strCacheName is the Session key it came from.
        /// </summary>
        private string strFeeCache = "";
        private string strCacheName = "";

        private string strSettleCurrency = "";//本次结算的币种 USD/RMB


        private decimal usdToRmb = 0;//USD换RMB汇率
        private decimal rmbToUsd = 0;//RMB换USD汇率


        /// <summary>
        /// Session values are read on every request, so RecordSettleFee sees the current user and
        /// company; any that are missing stay empty strings.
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

            // Only on a first load is an empty settle time filled, so a time the user typed is not
            // overwritten on postback; getdate() runs on the database server, so the default
            // follows that server's clock.
            if (!IsPostBack)
            {
                if (txt_settleTime.Value.Trim() == "")
                {
                    //加载结算日期:当前日期
                    T_ALL_DA _da = new T_ALL_DA();

                    string rq = _da.GetStrSQL("rq", "select getdate() as rq");

                    txt_settleTime.Value = rq;
                }
            }

            // Only the value "1" in h_enter leads to RecordSettleFee; anything else, including the
            // empty value it is reset to after a successful write, takes the setup path below.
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

                            // The Session entry is removed after reading, so it serves a single
                            // page open; later requests rely on the copy in h_feecache.
                            Session.Remove(strCacheName);
                        }
                    }

                    // h_feecache is assigned even when the Session entry was missing, in which
                    // case it becomes empty and RecordSettleFee finds no brackets to parse.
                    h_feecache.Value = strFeeCache;

                    //初始化页面
                    InitDoSettlement();
                }

                if (Request.QueryString["currency"] != null)
                {
                    strSettleCurrency = Request.QueryString["currency"].ToString();

                    h_settlecurrency.Value = strSettleCurrency;
                }


                if (Request.QueryString["uex"] != null)
                {
                    // uex fills rmbToUsd and rex fills usdToRmb; each is rounded to two places
                    // before being kept as text in a hidden field (6.8249 becomes 6.82), and a
                    // non-numeric value makes double.Parse throw.
                    rmbToUsd = decimal.Parse(Round(double.Parse(Request.QueryString["uex"].ToString()), 2, "").ToString());

                    h_rmbtousd.Value = rmbToUsd.ToString();
                }

                if (Request.QueryString["rex"] != null)
                {
                    usdToRmb = decimal.Parse(Round(double.Parse(Request.QueryString["rex"].ToString()), 2, "").ToString());

                    h_usdtormb.Value = usdToRmb.ToString();
                }
            }
            else
            {
                //记录账单
                RecordSettleFee();
            }
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        private void InitDoSettlement()
        {
            txt_settleUser.Value = strShowName;

            // This check also covers postbacks that take the setup path, where the first-load fill
            // in Page_Load is skipped.
            if (txt_settleTime.Value.Trim() == "")
            {
                //加载结算日期:当前日期
                T_ALL_DA _da = new T_ALL_DA();

                string rq = _da.GetStrSQL("rq", "select getdate() as rq");

                txt_settleTime.Value = rq;
            }

            //账单状态:锁定
            txt_billStatus.Value = "锁定";
        }

        /// <summary>
        /// Both branches round half away from zero, so an exact midpoint moves outward: 1.125 gives
        /// 1.13 and -1.125 gives -1.13, where the default banker's rounding would give 1.12.
        /// Callers turn the double result into text and parse it back as decimal.
        /// </summary>
        private double Round(double value, int decimals, String money)
        {
            if (value < 0)
            {
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
            else
            {
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// 记录账单
        /// </summary>
        private int RecordSettleFee()
        {
            int iFeeType = 0;  //  账单类型 0 出账单  1 收账单  2 付账单  3 所有账单

            int iResult = 0;

            //记录账单
            string strSettledFee = "";

            string strBranchFee = "";

            string settlementInfo = "";

            string strCustomer = "";

            string guids = "";

            settlementInfo = h_settleinfo.Value;
            strFeeCache = h_feecache.Value;

            // Nothing is parsed, numbered or stored unless the cache holds both brackets; only the
            // text between the first "[" and the first "]" is used.
            if (strFeeCache.IndexOf("[") >= 0 && strFeeCache.IndexOf("]") > 0)
            {
                strBillNO = CreateSettleCode();

                strSettledFee = strFeeCache.Substring(strFeeCache.IndexOf("[") + 1, strFeeCache.IndexOf("]") - strFeeCache.IndexOf("[") - 1);

                IList<FeeDoEntity> feeList = new List<FeeDoEntity>();

                // Objects are split on the exact text "},{" and their braces removed; each
                // object's fields are then split on "," and each field on ":", with quotes
                // stripped. Only keyValueArray[1] is read as the value, so a value holding a comma
                // or colon is cut at that character. For example, [{"id":"7","stl":"12.5"}] yields
                // one fee with FeeID 7 and Amount 12.50.
                string[] settledlArray = strSettledFee.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

                if (settledlArray.Length > 0)
                {
                    int k = 0;
                    string amountString = "", doAmountString = "";
                    for (k = 0; k < settledlArray.Length; k++)
                    {
                        settledlArray[k] = settledlArray[k].ToString().Replace("{", "");
                        settledlArray[k] = settledlArray[k].ToString().Replace("}", "");

                        string[] valuesArray = settledlArray[k].Split(',');

                        if (valuesArray.Length > 0)
                        {
                            FeeDoEntity entity = new FeeDoEntity();

                            for (int i = 0; i < valuesArray.Length; i++)
                            {
                                string[] keyValueArray = valuesArray[i].Split(':');

                                switch (keyValueArray[0].Replace("\"", ""))
                                {
                                    case "id":
                                        entity.FeeID = keyValueArray[1].ToString().Replace("\"", "").Trim();
                                        break;

                                    case "type":
                                        entity.FeeType = int.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim());
                                        // iFeeType keeps the type of the last fee that carries
                                        // one, and later becomes the bill's BillType.
                                        iFeeType = entity.FeeType;
                                        break;

                                    case "cur":
                                        entity.Currency = keyValueArray[1].ToString().Replace("\"", "").Trim();
                                        break;

                                    case "stl":
                                        // Amount and DoAmount are both rounded to two places; the
                                        // ustl key is matched but changes nothing.
                                        amountString = Round(double.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim()), 2, "").ToString();
                                        entity.Amount = decimal.Parse(amountString);
                                        break;

                                    case "cstl":
                                        doAmountString = Round(double.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim()), 2, "").ToString();
                                        entity.DoAmount = decimal.Parse(doAmountString);
                                        break;

                                    case "ustl":
                                        break;

                                    case "cus":
                                        // The first customer name seen becomes the bill's customer
                                        // and is shown in txt_customerName; every fee still keeps
                                        // its own decoded name.
                                        if (strCustomer.Equals(""))
                                        {
                                            strCustomer = UnicodeToGB(keyValueArray[1].ToString().Replace("\"", "").Trim());
                                            txt_customerName.Value = strCustomer;
                                        }
                                        entity.CustomerName = UnicodeToGB(keyValueArray[1].ToString().Replace("\"", "").Trim());
                                        break;

                                    case "fname":
                                        entity.FeeName = UnicodeToGB(keyValueArray[1].ToString().Replace("\"", "").Trim());
                                        break;

                                    case "bsno":
                                        entity.BSNO = keyValueArray[1].ToString().Replace("\"", "").Trim();
                                        break;

                                    case "orig":
                                        // orig, oname and ocstl are optional: an empty value
                                        // leaves the entity's default in place.
                                        if (!keyValueArray[1].ToString().Replace("\"", "").Trim().Equals(""))
                                        {
                                            entity.Orig = int.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim());
                                        }
                                        break;

                                    case "oname":
                                        if (!keyValueArray[1].ToString().Replace("\"", "").Trim().Equals(""))
                                        {
                                            entity.OriginalFeeName = UnicodeToGB(keyValueArray[1].ToString().Replace("\"", "").Trim());
                                        }
                                        break;

                                    case "ocstl":
                                        if (!keyValueArray[1].ToString().Replace("\"", "").Trim().Equals(""))
                                        {
                                            entity.OriginalFeeCSTL = decimal.Parse(Round(double.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim()), 2, "").ToString());
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }

                            T_ALL_DA t_all_da = new T_ALL_DA();

                            // Single quotes are doubled before the bsno goes into the SQL text;
                            // every fee object must carry a bsno key, since BSNO is dereferenced
                            // here.
                            string safeBsno = entity.BSNO.ToString().Trim().Replace("'", "''");

                            // MBLNO and HBLNO come from VW_Settlement for that bsno, fetched by
                            // two separate queries.
                            entity.MBLNO = t_all_da.GetStrSQL("MBLNO", "select MBLNO from (select bsno,mblno from VW_Settlement) as a where bsno='" + safeBsno + "'");
                            entity.HBLNO = t_all_da.GetStrSQL("HBLNO", "select HBLNO from (select bsno,HBLNO from VW_Settlement) as a where bsno='" + safeBsno + "'");

                            // All fees share the new bill number and each gets its own GID;
                            // Category, BSType and BillStatus are fixed for every row written
                            // here.
                            entity.BillNO = strBillNO;
                            entity.GID = Guid.NewGuid().ToString();
                            entity.Category = 2;
                            entity.BSType = 1;
                            entity.BillStatus = 1;
                            entity.Remark = "";
                            feeList.Add(entity);
                        }
                    }
                }

                // A settlement record is built only if at least one fee object was parsed;
                // otherwise nothing is written and iResult stays 0.
                if (feeList.Count > 0)
                {
                    //生成账单记录
                    IList<FeeSettlementEntity> settleList = new List<FeeSettlementEntity>();

                    FeeSettlementEntity settleEntity = new FeeSettlementEntity();
                    settleEntity.GID = Guid.NewGuid().ToString();

                    // guids collects settlement GIDs, each behind a comma, and the leading comma
                    // is stripped before use at the end; here it holds exactly one GID.
                    guids = guids + "," + settleEntity.GID.ToString().Trim();

                    // settlementInfo uses the same bracketed object format, with one object per
                    // payment line read for the keys cur, amount and account.
                    if (settlementInfo != "")
                    {
                        strBranchFee = settlementInfo.Substring(settlementInfo.IndexOf("[") + 1, settlementInfo.IndexOf("]") - settlementInfo.IndexOf("[") - 1);

                        string[] branchArray = strBranchFee.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

                        if (branchArray.Length > 0)
                        {
                            int k = 0;

                            string cur = "";

                            for (k = 0; k < branchArray.Length; k++)
                            {
                                branchArray[k] = branchArray[k].ToString().Replace("{", "");
                                branchArray[k] = branchArray[k].ToString().Replace("}", "");

                                string[] valuesArray = branchArray[k].Split(',');

                                if (valuesArray.Length > 0)
                                {
                                    // cur is reset for each object and consulted when amount or
                                    // account arrives, so within an object cur must come first. An
                                    // object whose currency is neither RMB nor USD sets nothing,
                                    // and a second object in the same currency overwrites the
                                    // first.
                                    cur = "";

                                    for (int i = 0; i < valuesArray.Length; i++)
                                    {
                                        string[] keyValueArray = valuesArray[i].Split(':');

                                        switch (keyValueArray[0].Replace("\"", ""))
                                        {
                                            case "id":
                                                break;

                                            case "cur":
                                                cur = keyValueArray[1].ToString().Replace("\"", "").Trim();
                                                break;

                                            case "amount":
                                                if (cur.Equals("RMB"))
                                                {
                                                    settleEntity.AmountRMB = decimal.Parse(Round(double.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim()), 2, "").ToString());
                                                }
                                                else
                                                {
                                                    if (cur.Equals("USD"))
                                                    {
                                                        settleEntity.AmountUSD = decimal.Parse(Round(double.Parse(keyValueArray[1].ToString().Replace("\"", "").Trim()), 2, "").ToString());
                                                    }
                                                }
                                                break;

                                            case "account":
                                                if (cur.Equals("RMB"))
                                                {
                                                    settleEntity.AccountRMB = keyValueArray[1].ToString().Replace("\"", "").Trim();
                                                }
                                                else
                                                {
                                                    if (cur.Equals("USD"))
                                                    {
                                                        settleEntity.AccountUSD = keyValueArray[1].ToString().Replace("\"", "").Trim();
                                                    }
                                                }
                                                break;

                                            case "bank":
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                }

                                // The rate depends only on the number of objects. With two or more
                                // it is 1. With exactly one, it is h_usdtormb when an RMB amount
                                // was set, else h_rmbtousd: a single {cur:USD, amount:100} leaves
                                // AmountRMB at 0 and takes h_rmbtousd. The chosen hidden field
                                // must hold a number for decimal.Parse.
                                if (branchArray.Length > 1)
                                {
                                    settleEntity.Rate = 1;
                                }
                                else
                                {
                                    if (settleEntity.AmountRMB > 0)
                                    {
                                        settleEntity.Rate = decimal.Parse(h_usdtormb.Value);
                                    }
                                    else
                                    {
                                        settleEntity.Rate = decimal.Parse(h_rmbtousd.Value);
                                    }
                                }
                            }
                        }
                    }

                    // Accounts default to empty strings, so a currency with no payment line is
                    // stored as "" rather than null.
                    if(settleEntity.AccountUSD==null)
                    {
                        settleEntity.AccountUSD = "";
                    }
                    if (settleEntity.AccountRMB == null)
                    {
                        settleEntity.AccountRMB = "";
                    }

                    // The currency is USD whenever any USD amount exists. With RMB 500 and USD 80,
                    // the accounts and AHSR blocks get USD and 80; with only RMB 500 they get RMB
                    // and 500. Prepay, financial and advance take the same currency and rate but
                    // zero money.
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
                    settleEntity.BillType = iFeeType;

                    settleEntity.VoucherNO = txt_voucherNO.Value.Trim();
                    settleEntity.SettleUser = strUserID;

                    // A blank settle time, or one containing "0001" as the text of
                    // DateTime.MinValue does, leaves SettleTime at its default; any other text
                    // must parse as a date.
                    if (txt_settleTime.Value.Trim() != "" && txt_settleTime.Value.Trim().IndexOf("0001") < 0)
                    {
                        settleEntity.SettleTime = DateTime.Parse(txt_settleTime.Value.Trim());
                    }
                    settleEntity.BillStatus = 1;

                    //结算方式
                    settleEntity.SettleMode = 2;
                    settleEntity.FinancialVoucher = "";

                    settleEntity.CustomerName = strCustomer;

                    // sel_settlemode must post an integer, since int.Parse is applied to it.
                    settleEntity.SettleType = int.Parse(sel_settlemode.Value);
                    settleEntity.Remark = txt_remark.Value.Trim();

                    settleEntity.ChequeNo = "";

                    settleEntity.ChequeNoUsd = "";

                    settleEntity.CompanyID = strCompanyID;

                    settleList.Add(settleEntity);

                    FeeDoDA fda = new FeeDoDA();

                    // Fee rows and the settlement row are stored in one call. Only a result of 1
                    // shows the bill number and disables the enter button, and clearing h_enter
                    // sends later loads down the setup path instead of writing again.
                    iResult = fda.InsertFeeDo(feeList, settleList);

                    if (iResult == 1)
                    {
                        txt_billNO.Value = settleList[0].BillNO;
                        h_billno.Value = settleList[0].BillNO;

                        btn_enter.Disabled = true;
                        h_enter.Value = "";
                    }
                }
            }
            // This runs whenever a settlement record was built, whatever InsertFeeDo returned. The
            // first row of cw_design picks the client script: when both ISSETTLEMENTS and
            // ISSETTLEMENTSOPEN read as the text "True", the page calls refresh() and
            // cwvouchersadd with the GIDs, otherwise refresh() only.
            if (guids.Trim().Length > 0)
            {
                guids = guids.Trim().Substring(1);
                //检查是否需要开启现金管理
                T_ALL_DA ALLDA = new T_ALL_DA();
                string strDesignIsSettlements = ALLDA.GetStrSQL("ISSETTLEMENTS", "SELECT TOP 1 ISSETTLEMENTS FROM cw_design");
                if (strDesignIsSettlements.Trim() == "True")
                {
                    string strIsSettlementsOpen = ALLDA.GetStrSQL("ISSETTLEMENTSOPEN", "SELECT TOP 1 ISSETTLEMENTSOPEN FROM cw_design");
                    if (strIsSettlementsOpen.Trim() == "True")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>refresh();cwvouchersadd('" + guids + "');</script>");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>refresh();</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>refresh();</script>");
                }

            }
            // 0 when no fee was parsed, otherwise whatever InsertFeeDo returned; Page_Load does
            // not use it.
            return iResult;
        }

        /// <summary>
        /// 生成账单号
        /// </summary>
        /// <returns></returns>
        private string CreateSettleCode()
        {
            int codeLen = 4; //流水号位数

            // This local hides the field of the same name; RecordSettleFee assigns the returned
            // value to the field.
            string strBillNO = "";

            T_ALL_DA _tda = new T_ALL_DA();

            string strBankshead = _tda.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");

            // Bill numbers are BANKSHEAD + "DR" + the server's year and two-digit month + a
            // four-digit sequence, so a month's first bill ends in 0001.
            string kjnd = strBankshead + "DR";

            FeeDoDA _fda = new FeeDoDA();

            DateTime serverTime = _fda.getServerDateTime();
            string iyear = serverTime.Year.ToString();

            string mymdn = serverTime.Month.ToString().Length < 2 ? "0" + serverTime.Month.ToString() : serverTime.Month.ToString();
             
            string ymdn = iyear + mymdn;

            string mdestr = kjnd + ymdn;

            // The highest existing number with this month's prefix seeds the sequence; since the
            // four digits are fixed-width, string order matches numeric order.
            string strLastBillNo = "SELECT TOP 1 BILLNO FROM ch_fee_do WHERE BILLNO LIKE '" + kjnd + ymdn + "%' ORDER BY BILLNO DESC"; 

            DataTable dtLast = _fda.GetExcuteSql(strLastBillNo).Tables[0];

            ArrayList al = new ArrayList();

            // al holds the four digits, starting as int zeros and later filled with chars or
            // strings; ToString renders each as a single digit.
            for (int i = 0; i < codeLen; i++)
            {
                al.Add(0);
            }

            string bstr = "";

            if (dtLast.Rows.Count > 0)
            {
                string lastBillNo = dtLast.Rows[0][0].ToString();

                if (lastBillNo.IndexOf(mdestr) >= 0)
                {
                    lastBillNo = lastBillNo.Substring(mdestr.Length, lastBillNo.Length - mdestr.Length);
                    if (lastBillNo.Length == codeLen)
                    {
                        // Leading zeros are removed one at a time, and i = -1 restarts the scan at
                        // index 0 after each removal, so "0042" becomes "42".
                        for (int i = 0; i < lastBillNo.Length; i++)
                        {
                            if (lastBillNo[i].ToString().IndexOf("0") == 0)
                            {
                                lastBillNo = lastBillNo.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // The number is incremented and written right-aligned into al: 42 becomes 43 and
                // al reads 0,0,4,3, giving "0043". When the month has no bill yet, the else branch
                // raises only the last digit and gives "0001".
                int lastNo = int.Parse(lastBillNo);
                lastNo += 1;
                string no = lastNo.ToString();
                int j = al.Count - 1;
                for (int i = no.Length - 1; i >= 0; i--)
                {
                    al[j] = no[i];
                    j--;
                }
            }
            else
            {
                int tail = int.Parse(al[al.Count - 1].ToString());
                al[al.Count - 1] = (tail + 1).ToString();
            }

            for (int i = 0; i < al.Count; i++)
            {
                bstr += al[i].ToString();
            }

            strBillNO = kjnd + ymdn + bstr;

            return strBillNO;
        }

         ///<summary>
        /// Unicode转GB2312
        ///</summary>
        public  string UnicodeToGB(string text)
        {
            // The pattern matches runs of word characters, a backslash-u escape with four word
            // characters, or any single character other than a backslash. A backslash that starts
            // no escape matches nothing and is dropped from the result.
            MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))|([^\\\\])");
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder sbld = new System.Text.StringBuilder();
                foreach (Match mt in mc)
                {
                    string v = mt.Value;
                    if (v.IndexOf("\\") >= 0)
                    {
                        // 主要处理\u0000型 
                        string str = v.Substring(2);
                        byte[] bytes = new byte[2];
                        int i = System.Convert.ToInt32(str.Substring(0, 2), 16);
                        int j = System.Convert.ToInt32(str.Substring(2), 16);
                        bytes[0] = (byte)j;
                        bytes[1] = (byte)i;
                        sbld.Append(System.Text.Encoding.Unicode.GetString(bytes));
                    }
                    else
                    {
                        sbld.Append(v);
                    }
                }
                return sbld.ToString();
            }
            else
            {
                // When the pattern finds no match at all, the input is returned as it came.
                return text;
            }
        }
    }
}

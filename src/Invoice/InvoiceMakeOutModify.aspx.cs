/*
 * Issues invoices from an ASP.NET page in one of three modes chosen by the handle query parameter:
 * fees imported from a session cache, an existing invoice application, or a free-form fee table
 * kept in session. Page_Load copies query string and session values into fields and hidden inputs
 * and fills the form on first load. On a postback whose h_enter value matches the mode, it calls
 * one MakeOut method. Each MakeOut method builds FeeDoEntity rows, turns them into the invoice's
 * FeeItem XML with CreateFeeDoXml, fills an InvoiceEntity from the posted hidden inputs and passes
 * both to InvoiceDA, reporting the outcome through a registered startup script while
 * ViewState["enter"] stops a second submit from the same page instance.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections;
using System.Web.UI;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using JsonHelper;


namespace CalbeRo.Invoice
{
    public partial class InvoiceMakeOutModify : System.Web.UI.Page
    {
        /// <summary>
        /// Lower-cased, trimmed handle parameter. Page_Load compares it with "directmake", "import"
        /// and "makeout" to choose both the first-load fill and the submit branch on postback.
        /// </summary>
        string strHandle;                                   //页面来源参数        
        string strInvoiceAppGID;                        //发票申请传入ID   
        string strUserID;                                       //更新人
        string strCacheName;                                //缓存名称
        /// <summary>
        /// Filled from the rex query parameter. It is the fee exchange rate for USD fees, and the
        /// invoice Rate when a USD total is settled in currency 1.
        /// </summary>
        decimal usdToRmb;                                   //USD转RMB汇率
        /// <summary>
        /// Filled from the uex query parameter. It mirrors usdToRmb: it is applied to RMB fees and
        /// to an RMB total settled in currency 2.
        /// </summary>
        decimal rmbToUsd;                                   //RMB转USD汇率
        /// <summary>
        /// Holds the raw currency query value, so MakeOutImportFeeInvoice tests it against "1" and
        /// "2" rather than against currency codes.
        /// </summary>
        string strSettleCurrency;                 //结算币种
        string strRename;                                   //重命名
        int isShowDetail;                                   //是否详细                   
        string strOldBillNO;                                //开票前状态单号
        /// <summary>
        /// These six flags come from cno, vel, mbl, etd, pol and pod. ResovlePostSessionTable
        /// copies a shipment field into its textbox only when the matching flag is exactly 1.
        /// </summary>
        int isCustNo;                                       //下载委托时 客户订舱号标记
        int isVessel;                                       //下载委托时 船名航次标记
        int isMblno;                                        //下载委托时 主单号标记
        int isEtd;                                          //下载委托时 船期标记
        int isPol;                                          //下载委托时 起运港标记
        int isPod;                                          //下载委托时 目的港
        string strShowName;                                 //操作人
        string strCompanyID;                                //所属公司
        string strDeptName;                                 //部门

        /// <summary>
        /// Fields are rebuilt from session and query string on every request, postbacks included,
        /// so the MakeOut methods called later in this method can read them. The hidden inputs echo
        /// the same values back to the page.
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

            if (Request.QueryString["handle"] != null)
            {
                // The handle is lower-cased and trimmed before it is stored, so the string
                // comparisons further down do not depend on the case of the incoming URL.
                strHandle = Request.QueryString["handle"].ToString().ToLower().Trim();

                this.h_handle.Value = strHandle;
            }

            if (Request.QueryString["id"] != null)
            {
                strInvoiceAppGID = Request.QueryString["id"].ToString();

                this.h_invoiceappid.Value = strInvoiceAppGID;
            }

            if (Request.QueryString["currency"] != null)
            {
                // int.Parse throws on a non-numeric currency value. A value of 1 sets
                // h_settlecurrency to RMB and 2 sets it to USD; any other number leaves whatever
                // value the hidden field already posted.
                strSettleCurrency = Request.QueryString["currency"].ToString();
                int intCurrency;
                intCurrency = int.Parse(strSettleCurrency);
                this.h_currency.Value = intCurrency.ToString();

                switch (intCurrency)
                {
                    case 1:
                        h_settlecurrency.Value = "RMB";
                        break;
                    case 2:
                        h_settlecurrency.Value = "USD";
                        break;
                    default:

                        break;
                }

                h_settlecurrency.Value = h_settlecurrency.Value;
            }

            if (Request.QueryString["uex"] != null)
            {
                // uex and rex are read with decimal.Parse, so a missing parameter leaves the rate
                // at 0 and a malformed one throws before the page renders.
                rmbToUsd = decimal.Parse(Request.QueryString["uex"].ToString());
                this.h_rmbtousd.Value = rmbToUsd.ToString();
            }

            if (Request.QueryString["rex"] != null)
            {
                usdToRmb = decimal.Parse(Request.QueryString["rex"].ToString());
                this.h_usdtormb.Value = usdToRmb.ToString();
            }

            if (Request.QueryString["cno"] != null)
            {
                // Like the flags after it, cno is parsed with int.Parse and echoed to a hidden
                // field for the client. On the server only the value 1 has an effect.
                isCustNo = int.Parse(Request.QueryString["cno"].ToString());
                h_iscustno.Value = isCustNo.ToString().Trim();
            }

            if (Request.QueryString["vel"] != null)
            {
                isVessel = int.Parse(Request.QueryString["vel"].ToString());
                h_isvessel.Value = isVessel.ToString();
            }

            if (Request.QueryString["mbl"] != null)
            {
                isMblno = int.Parse(Request.QueryString["mbl"].ToString());
                h_ismblno.Value = isMblno.ToString();
            }

            if (Request.QueryString["etd"] != null)
            {
                isEtd = int.Parse(Request.QueryString["etd"].ToString());
                h_isetd.Value = isEtd.ToString();
            }

            if (Request.QueryString["pol"] != null)
            {
                isPol = int.Parse(Request.QueryString["pol"].ToString());
                h_ispol.Value = isPol.ToString();
            }

            if (Request.QueryString["pod"] != null)
            {
                isPod = int.Parse(Request.QueryString["pod"].ToString());
                h_ispod.Value = isPod.ToString();
            }

            if (Request.QueryString["rn"] != null)
            {
                strRename = UnicodeToGB(Request.QueryString["rn"].ToString());

                h_rename.Value = strRename.Trim();
            }

            if (Request.QueryString["detail"] != null)
            {
                isShowDetail = int.Parse(Request.QueryString["detail"].ToString());
                h_isdetail.Value = isShowDetail.ToString();
            }
            if (Request.QueryString["postsession"] != null)
            {
                // postsession names the Session key that holds the cached fee data used by the
                // import and free-form paths.
                strCacheName = Request.QueryString["postsession"].ToString();
                h_cachename.Value = strCacheName;
            }

            if (!this.IsPostBack)
            {               
                // Filling the form happens only on first load, when ViewState["enter"] is still
                // empty. In every mode the invoice number comes from the current invoice book and
                // the issue date from the server clock.
                if (strHandle == "directmake" && this.ViewState["enter"] == null)
                {
                    InitBookItems();                                //初始化发票号信息
                    InitMakeOutTime();                              //初始化开票时间
                    this.txt_type.Value = "自由开票";
                }
                else if (strHandle == "import" && this.ViewState["enter"] == null)
                {
                    
                    InitBookItems();                                //初始化发票号信息
                    InitMakeOutTime();                              //初始化开票时间                
                    // Needs the session DataSet named by postsession to exist; the display flags
                    // parsed above decide which shipment fields are filled.
                    ResovlePostSessionTable(strCacheName);          //获取缓存，初始化显示客户信息
                    this.txt_type.Value = "自由开票";
                }
                else if (strHandle == "makeout" && this.ViewState["enter"] == null)
                {
                    InitBookItems();                                //初始化发票号信息
                    InitMakeOutTime();                              //初始化开票时间           
                    this.txt_type.Value = "申请发票";
                    //初始化发票申请显示
                    if (strInvoiceAppGID != null)
                    {                        
                        // Without an id query parameter the application fields stay blank, and the
                        // form shows only the book number, the date and the type text.
                        InitInvoiceApplicationInfo(strInvoiceAppGID);
                    }

                }
            }
            //分客户开票
            if (this.h_enter.Value.Trim() == "1" && this.ViewState["enter"] == null && strHandle == "import" && strCacheName != null)
            {
                // Each submit branch needs h_enter to be 1, 2 or 3 and the handle to match that
                // mode. Once any attempt has set ViewState["enter"], none of the branches runs
                // again on this page instance.
                MakeOutImportFeeInvoice(strCacheName);
            }
            //根据发票申请开票
            else if (this.h_enter.Value.Trim() == "2" && this.ViewState["enter"] == null && strHandle == "makeout" && strInvoiceAppGID != null)
            {
                // Mode 2 needs the id parameter. The application is read again from the database
                // here rather than taken from the form fields.
                MakeOutInvoiceApplication(strInvoiceAppGID);
            }
            //自由开票开票
            else if (this.h_enter.Value.Trim() == "3" && this.ViewState["enter"] == null && strHandle == "directmake" && this.h_cachename.Value.Trim() != "")
            {
                // Mode 3 takes the cache name from the hidden field, which Page_Load filled from
                // postsession on this or an earlier request.
                MakeOutDirectInvoice(this.h_cachename.Value.Trim());               
            }

            
            // Registered on every request, including after a submit, so the customer combo is set
            // up again each time the page renders.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCustomer();</script>");
        }

        #region 初始化发票申请信息
        /// <summary>
        /// Copies an invoice application into the form. A null GID on the returned entity means no
        /// application was found, and then the form is left untouched.
        /// </summary>
        private void InitInvoiceApplicationInfo(string tempInvoiceAppGID)
        {
            InvoiceApplicationDA inviceApplicationDA = new InvoiceApplicationDA();
            InvoiceApplicationEntity entityInvoiceApp = new InvoiceApplicationEntity();

            entityInvoiceApp = inviceApplicationDA.GetInvoiceApplicationByGID(strInvoiceAppGID);

            if (entityInvoiceApp.GID != null)
            {
                strOldBillNO = entityInvoiceApp.BillNO;//开票前状态单号
                this.h_billno.Value = entityInvoiceApp.BillNO;
                this.h_settlecurrency.Value = entityInvoiceApp.Currency;

                if (!entityInvoiceApp.Currency.Trim().Equals(""))
                {
                    // h_currency becomes 1 only for RMB, compared without regard to case; any
                    // other non-blank code gives 2. A blank code keeps the value set from the
                    // query string.
                    this.h_currency.Value = entityInvoiceApp.Currency.Trim().ToUpper().Equals("RMB") ? "1" : "2";
                }

                this.txt_type.Value = "申请发票";
                this.txt_mblno.Value = (entityInvoiceApp.MBLNO) == null ? "" : entityInvoiceApp.MBLNO;
                // An ETD equal to DateTime.MinValue, or one whose text contains 1900, is treated
                // as no date and shown blank.
                this.txt_etd.Value = entityInvoiceApp.ETD == DateTime.MinValue || entityInvoiceApp.ETD.ToString().Trim().IndexOf("1900") > -1 ? "" : entityInvoiceApp.ETD.ToString("yyyy-MM-dd hh:mm:ss");
                this.txt_pod.Value = entityInvoiceApp.POD == null ? "" : entityInvoiceApp.POD;
                this.txt_pol.Value = entityInvoiceApp.POL == null ? "" : entityInvoiceApp.POL;
                this.txt_custno.Value = entityInvoiceApp.BSNO == null ? "" : entityInvoiceApp.BSNO;
                this.txt_mblno.Value = entityInvoiceApp.MBLNO == null ? "" : entityInvoiceApp.MBLNO;
                this.txt_vesselvoyage.Value = entityInvoiceApp.VesselVoyage == null ? "" : entityInvoiceApp.VesselVoyage;

                this.h_customer.Value = entityInvoiceApp.InvoiceCustomer == null ? "" : entityInvoiceApp.InvoiceCustomer.Trim();
                this.h_customername.Value = entityInvoiceApp.CustomerName == null ? "" : entityInvoiceApp.CustomerName.Trim();
                txt_amountcapital.Value = entityInvoiceApp.AmountCapital;
                h_capitial.Value = entityInvoiceApp.AmountCapital;

                // txt_total is written as the currency code, a space and the amount, e.g. "USD
                // 1250.50". Every MakeOut method splits it on a space and parses element 1, so
                // this format must be kept.
                this.txt_total.Value = entityInvoiceApp.Currency.Trim().ToUpper() + " " + entityInvoiceApp.ApplyAmount.ToString();
                this.txt_remark.Value = entityInvoiceApp.Remark;
            }
        }
        #endregion





        #region 导入费用开票
        /// <summary>
        /// Expects Session[tempPostSessionName] to hold a DataSet with three tables: 0 holds the
        /// selected shipments (BSNO, MBLNO, HBLNO), 1 the fee details and 2 a one-row total with
        /// TOTALRMB and TOTALUSD. A missing entry leaves postds null, and the table reads that
        /// follow throw.
        /// </summary>
        private void MakeOutImportFeeInvoice(string tempPostSessionName)
        {
            DataTable dt = null;            //当前状态表
            DataTable detaildt = null;      //费用明细表
            DataTable dtTotal = null;       //费用总计表
            DataSet postds = null;

            if (Session[tempPostSessionName] != null)
            {
                postds = (DataSet)Session[tempPostSessionName];
            }

            dt = postds.Tables[0];
            detaildt = postds.Tables[1];
            dtTotal = postds.Tables[2];

            string strInvoiceGID = Guid.NewGuid().ToString();		//发票GID
            string strCustomerName = "";                            //客户名称

            InvoiceDA InvoiceDA = new InvoiceDA();
            InvoiceEntity entityInvoice = new InvoiceEntity();

            //首先判断发票是否重复开了
            if (this.ViewState["enter"] == null && this.ViewState["InvoiceAppID"] == null)
            {
                // Nothing is built or inserted when either ViewState["enter"] or
                // ViewState["InvoiceAppID"] is set.
                decimal decTotalRMB = decimal.Parse(dtTotal.Rows[0]["TOTALRMB"].ToString());
                decimal decTotalUSD = decimal.Parse(dtTotal.Rows[0]["TOTALUSD"].ToString());

                decimal decTotal = 0;

                // Currency 1 converts the USD total into RMB and adds the RMB total. Rate records
                // usdToRmb only when there is some USD to convert, and 1 otherwise. Example: 100
                // USD at 6.85 plus 500 RMB gives 685.00 + 500 = 1185.00. Currency 2 mirrors this
                // with rmbToUsd; any other value leaves decTotal at 0 and Rate unset.
                if (strSettleCurrency == "1")
                {
                    decTotal = StatisticSettleAmount(decTotalUSD, usdToRmb) + decTotalRMB;
                    entityInvoice.Rate = decTotalUSD != 0 ? usdToRmb : 1;
                }
                else if (strSettleCurrency == "2")
                {
                    decTotal = StatisticSettleAmount(decTotalRMB, rmbToUsd) + decTotalUSD;
                    entityInvoice.Rate = decTotalRMB != 0 ? rmbToUsd : 1;
                }


                IList<FeeDoEntity> listFeeDo = new List<FeeDoEntity>();

                //组建FEEDOENTITY列表
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Every shipment row is matched against every detail row by trimmed BSNO, so
                    // one fee is produced per matching pair. A shipment listed twice in table 0
                    // would duplicate its fees.
                    for (int j = 0; j < detaildt.Rows.Count; j++)
                    {
                        // The invoice customer name is taken from the first detail row before the
                        // BSNO test, so it is set even when that row belongs to no selected
                        // shipment.
                        if (j == 0)
                        {
                            strCustomerName = detaildt.Rows[j]["CUSTOMERNAME"].ToString();
                        }

                        if (dt.Rows[i]["BSNO"].ToString().Trim() != detaildt.Rows[j]["BSNO"].ToString().Trim())
                        { 
                            continue;
                        }

                        FeeDoEntity entityFeeDo = new FeeDoEntity();

                        entityFeeDo.FeeID = detaildt.Rows[j]["GID"].ToString();
                        entityFeeDo.FeeType = int.Parse(detaildt.Rows[j]["FEETYPE"].ToString());
                        entityFeeDo.Currency = detaildt.Rows[j]["CURRENCY"].ToString();
                        entityFeeDo.Amount = decimal.Parse(detaildt.Rows[j]["AMOUNT"].ToString());
                        // CTL is stored as both DoAmount and OriginalFeeCSTL, and UCTL as the
                        // unsettled amount. Each is read with decimal.Parse, so a blank cell
                        // throws.
                        entityFeeDo.DoAmount = decimal.Parse(detaildt.Rows[j]["CTL"].ToString());
                        entityFeeDo.UnsettleAmount = decimal.Parse(detaildt.Rows[j]["UCTL"].ToString());
                        entityFeeDo.CustomerName = detaildt.Rows[j]["CUSTOMERNAME"].ToString();
                        entityFeeDo.FeeName = detaildt.Rows[j]["FEENAME"].ToString();
                        entityFeeDo.OriginalFeeName = detaildt.Rows[j]["FEENAME"].ToString();
                        entityFeeDo.OriginalFeeCSTL = decimal.Parse(detaildt.Rows[j]["CTL"].ToString());
                        entityFeeDo.BSNO = dt.Rows[i]["BSNO"].ToString();
                        entityFeeDo.MBLNO = dt.Rows[i]["MBLNO"].ToString();
                        entityFeeDo.HBLNO = dt.Rows[i]["HBLNO"].ToString();
                        entityFeeDo.BillNO = "";
                        entityFeeDo.GID = Guid.NewGuid().ToString();
                        entityFeeDo.Category = 7;
                        entityFeeDo.BSType = 1;
                        entityFeeDo.BillStatus = 2;
                        entityFeeDo.Remark = "";
                        entityFeeDo.Orig = 1;
                        entityFeeDo.OrigCurrency = detaildt.Rows[j]["CURRENCY"].ToString();

                        // The rate stored on a fee follows the fee's own currency: USD fees carry
                        // usdToRmb, RMB fees carry rmbToUsd, and any other code gets 1.
                        if (entityFeeDo.Currency == "USD")
                        {
                            entityFeeDo.ExchangeRate = usdToRmb;
                        }
                        else if (entityFeeDo.Currency == "RMB")
                        {
                            entityFeeDo.ExchangeRate = rmbToUsd;
                        }
                        else
                        { 
                            entityFeeDo.ExchangeRate = 1;
                        }


                        entityFeeDo.CompanyID = strCompanyID;

                        listFeeDo.Add(entityFeeDo);
                    }
                }

                //组装重命名的一条费项
                if (this.h_rename.Value.Trim() != "")
                {
                    // When a rename is given, one extra fee is appended that carries the whole
                    // settled total under the new name. It is marked Orig 3, and its currency is
                    // RMB when strSettleCurrency is "1" and USD for anything else.
                    FeeDoEntity entityFeeDo = new FeeDoEntity();

                    entityFeeDo.FeeID = System.Guid.NewGuid().ToString();
                    entityFeeDo.FeeType = 1;
                    entityFeeDo.Currency = strSettleCurrency == "1" ? "RMB" : "USD";

                    string[] strTotal = this.txt_total.Value.Trim().Split(' ');

                    // The amount is the second token of txt_total; e.g. "RMB 1185.00" gives
                    // 1185.00 for Amount, DoAmount and OriginalFeeCSTL alike.
                    entityFeeDo.Amount = decimal.Parse(strTotal[1]);
                    entityFeeDo.DoAmount = decimal.Parse(strTotal[1]);
                    entityFeeDo.UnsettleAmount = 0;
                    // The customer is taken from the last fee built above, so at least one detail
                    // row must have matched a shipment, or this indexing throws.
                    entityFeeDo.CustomerName = listFeeDo[listFeeDo.Count-1].CustomerName;
                    entityFeeDo.FeeName = strRename;
                    entityFeeDo.OriginalFeeName = strRename;
                    entityFeeDo.OriginalFeeCSTL = decimal.Parse(strTotal[1]);
                    entityFeeDo.BSNO = "";
                    entityFeeDo.MBLNO = this.h_mblno.Value.Trim();
                    entityFeeDo.HBLNO = "";
                    entityFeeDo.BillNO = "";
                    entityFeeDo.GID = System.Guid.NewGuid().ToString();
                    entityFeeDo.Category = 7;
                    entityFeeDo.BSType = 1;
                    entityFeeDo.BillStatus = 2;
                    entityFeeDo.Remark = "";
                    entityFeeDo.Orig = 3;
                    entityFeeDo.OrigCurrency = strSettleCurrency == "1" ? "RMB" : "USD";

                    if (entityFeeDo.Currency == "USD")
                    {
                        entityFeeDo.ExchangeRate = usdToRmb;
                    }
                    else if (entityFeeDo.Currency == "RMB")
                    {
                        entityFeeDo.ExchangeRate = rmbToUsd;
                    }
                    else
                    {
                        entityFeeDo.ExchangeRate = 1;
                    }

                    entityFeeDo.CompanyID = strCompanyID;


                    listFeeDo.Add(entityFeeDo);
                }

                entityInvoice.GID = strInvoiceGID;
                entityInvoice.InvoiceNO = this.h_invoiceno.Value.Trim();
                entityInvoice.BillNO = "";
                entityInvoice.CustomerName = strCustomerName;
                entityInvoice.InvoiceCustName = this.h_customer.Value.Trim();
                entityInvoice.Bank = this.h_bank.Value.Trim();
                entityInvoice.Account = this.h_account.Value.Trim();
                entityInvoice.BSNO = this.h_custno.Value.Trim();
                entityInvoice.VesselVoyage = "";
                // A blank h_etd stores DateTime.MinValue; any other text must parse as a date, or
                // DateTime.Parse throws.
                entityInvoice.ETD = this.h_etd.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.h_etd.Value.Trim());
                entityInvoice.POL = this.h_pol.Value.Trim();
                entityInvoice.POD = this.h_pod.Value.Trim();
                entityInvoice.MBLNO = this.h_mblno.Value.Trim();
                // Only six fields of each fee are kept in FeeItem (see CreateFeeDoXml); the full
                // entities are passed separately to InsertImportInvoice.
                entityInvoice.FeeItem = CreateFeeDoXml(listFeeDo).OuterXml;
                entityInvoice.AmountList = "";

                string[] strTotal1 = this.txt_total.Value.Trim().Split(' ');

                entityInvoice.Amount = decimal.Parse(strTotal1[1]);
                entityInvoice.AmountCapital = this.h_capitial.Value.Trim();
                entityInvoice.Currency = this.h_settlecurrency.Value.Trim();
                entityInvoice.Remark = this.txt_remark.Value.Trim();
                entityInvoice.Applicant = strUserID;
                entityInvoice.ApplyTime = DateTime.Parse(this.txt_makeouttime.Value.Trim());
                entityInvoice.InvoiceType = 2;
                entityInvoice.IsDelete = false;
                entityInvoice.IsNeedFee = false;
                entityInvoice.IsNeedPrint = false;
                entityInvoice.Operator = strUserID;
                CompanyDA entityComDA = new CompanyDA();
                // LicenseCode and TaxCode come from the user's company record and fall back to
                // empty strings when null.
                CompanyEntity entityCom = entityComDA.GetCompanyByID(strCompanyID);
                entityInvoice.LicenseCode = (entityCom.LICENSECODE != null) ? entityCom.LICENSECODE : "";
                entityInvoice.TaxCode = (entityCom.TAXCODE != null) ? entityCom.TAXCODE : "";
                // The invoice exchange rate is read from h_exusdtormb when the settle currency is
                // USD and from h_exrmbtousd otherwise, and a blank field counts as 1. A blank
                // h_printamount counts as 0 in the same way.
                entityInvoice.ExchangeRate = this.h_settlecurrency.Value.Trim().Equals("USD") ? decimal.Parse(this.h_exusdtormb.Value.Trim().Equals("") ? "1" : this.h_exusdtormb.Value.Trim()) : decimal.Parse(this.h_exrmbtousd.Value.Trim().Equals("") ? "1" : this.h_exrmbtousd.Value.Trim());
                entityInvoice.PrintAmount = decimal.Parse(this.h_printamount.Value.Trim().Equals("") ? "0" : this.h_printamount.Value.Trim());
                entityInvoice.PrintCaptial = h_printcapital.Value.Trim();
                entityInvoice.PrintTitle = h_rename.Value.Trim();
                entityInvoice.CompanyID = strCompanyID;
                


                // A result of 1 means inserted. -3 is reported as a duplicate invoice number and
                // -4 as a number already issued, deleted or locked in the invoice book; anything
                // else is a general failure. Every outcome sets ViewState["enter"], so a later
                // postback will not insert again, while SaveState and InvoiceID are kept only on
                // success.
                int intResult = InvoiceDA.InsertImportInvoice(entityInvoice, listFeeDo);
                if (intResult == 1)
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState["SaveState"] = "1";

                    this.ViewState["InvoiceID"] = entityInvoice.GID;

                    // On success the opener window is reloaded at its own URL and this window
                    // closes.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('发票开出成功');refresh();window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                }
                else if (intResult == -3)
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState.Remove("SaveState");

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('因发票号重复，开出失败！');refresh();</script>");
                }
                else if (intResult == -4)
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState.Remove("SaveState");

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('此发票在发票册中已开出或删除或锁定，开出失败！');refresh();</script>");
                }
                else
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState.Remove("SaveState");

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('发票开出失败');refresh();</script>");
                }
            }
        }

        #endregion
        #region 根据发票申请开出发票
        /// <summary>
        /// Turns a stored application into an invoice. The fee XML, customer name, applicant and
        /// apply time come from the application record, and the other header fields come from the
        /// posted hidden inputs. The application's GID and BillNO are passed on to
        /// InsertInvoiceByApplication. If no application is found (null GID), the method does
        /// nothing and shows no message.
        /// </summary>
        private void MakeOutInvoiceApplication(string tempInvoiceAppGID)
        {
            InvoiceDA InvoiceDA = new InvoiceDA();
            InvoiceApplicationDA InvoiceAppDA = new InvoiceApplicationDA();
            InvoiceApplicationEntity entityInvoiceApp = new InvoiceApplicationEntity();

            entityInvoiceApp = InvoiceAppDA.GetInvoiceApplicationByGID(tempInvoiceAppGID);

            if (entityInvoiceApp.GID != null)
            {
                InvoiceEntity entityInvoice = new InvoiceEntity();

                entityInvoice.GID = Guid.NewGuid().ToString();
                entityInvoice.InvoiceNO = this.h_invoiceno.Value.Trim();
                entityInvoice.BillNO = "";
                entityInvoice.CustomerName = entityInvoiceApp.CustomerName;
                entityInvoice.InvoiceCustName = this.h_customer.Value.Trim();
                entityInvoice.Bank = this.h_bank.Value.Trim();
                entityInvoice.Account = this.h_account.Value.Trim();
                entityInvoice.BSNO = this.h_custno.Value.Trim();
                entityInvoice.VesselVoyage = "";
                entityInvoice.ETD = this.h_etd.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.h_etd.Value.Trim());
                entityInvoice.POL = this.h_pol.Value.Trim();
                entityInvoice.POD = this.h_pod.Value.Trim();
                entityInvoice.MBLNO = this.h_mblno.Value.Trim();
                entityInvoice.FeeItem = entityInvoiceApp.FeeItem;
                entityInvoice.AmountList = "";
                string[] strTotal1 = this.txt_total.Value.Trim().Split(' ');
                // The amount still comes from txt_total, which InitInvoiceApplicationInfo filled
                // with the application's currency and ApplyAmount on first load.
                entityInvoice.Amount = decimal.Parse(strTotal1[1]);
                entityInvoice.AmountCapital = this.h_capitial.Value.Trim();
                entityInvoice.Currency = this.h_settlecurrency.Value.Trim();
                entityInvoice.Remark = this.txt_remark.Value.Trim();
                entityInvoice.Applicant = entityInvoiceApp.Applicant;
                entityInvoice.ApplyTime = entityInvoiceApp.ApplyTime;
                entityInvoice.InvoiceType = 1;
                entityInvoice.IsDelete = false;
                entityInvoice.IsNeedFee = false;
                entityInvoice.IsNeedPrint = false;
                entityInvoice.Operator = strUserID;
                CompanyDA entityComDA = new CompanyDA();
                CompanyEntity entityCom = entityComDA.GetCompanyByID(strCompanyID);
                entityInvoice.LicenseCode = (entityCom.LICENSECODE != null) ? entityCom.LICENSECODE : "";
                entityInvoice.TaxCode = (entityCom.TAXCODE != null) ? entityCom.TAXCODE : "";
                entityInvoice.ExchangeRate = this.h_settlecurrency.Value.Trim().Equals("USD") ? decimal.Parse(this.h_exusdtormb.Value.Trim().Equals("") ? "1" : this.h_exusdtormb.Value.Trim()) : decimal.Parse(this.h_exrmbtousd.Value.Trim().Equals("") ? "1" : this.h_exrmbtousd.Value.Trim());
                entityInvoice.PrintAmount = decimal.Parse(this.h_printamount.Value.Trim().Equals("") ? "0" : this.h_printamount.Value.Trim());
                entityInvoice.PrintCaptial = h_printcapital.Value.Trim();
                entityInvoice.PrintTitle = h_rename.Value.Trim();
                entityInvoice.CompanyID = strCompanyID;


                // Return codes and ViewState handling are the same as in MakeOutImportFeeInvoice.
                int i = InvoiceDA.InsertInvoiceByApplication(entityInvoice, tempInvoiceAppGID, entityInvoiceApp.BillNO);

                if (i == 1)
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState["SaveState"] = "1";

                    this.ViewState["InvoiceID"] = entityInvoice.GID;

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('发票开出成功');refresh();window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
                }
                else if (i == -3)
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState.Remove("SaveState");

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('因发票号重复，开出失败！');refresh();</script>");
                }
                else if (i == -4)
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState.Remove("SaveState");

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('此发票在发票册中已开出或删除或锁定，开出失败！');refresh();</script>");
                }
                else
                {
                    this.ViewState["enter"] = "1";
                    this.ViewState.Remove("SaveState");

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('发票开出失败');refresh();</script>");
                }
            }
        }
        #endregion
        #region 根据自由开票开出发票
        /// <summary>
        /// Here the session entry is a single DataTable with GID, CURRENCY, CTL and FEENAME
        /// columns, not the three-table DataSet of the import path. With no entry the method
        /// returns without any message.
        /// </summary>
        private void MakeOutDirectInvoice(string tempCacheName)
        {
            
                if (Session[tempCacheName] != null)
                {
                    InvoiceDA InvoiceDA = new InvoiceDA();

                    DataTable dt = (DataTable)Session[tempCacheName];
                    IList<FeeDoEntity> listFeeDo = new List<FeeDoEntity>();

                    // Every cached row becomes one fee of type 1 and Orig 2, whose CTL is used for
                    // Amount, DoAmount and OriginalFeeCSTL. Currency and fee name are trimmed and
                    // upper-cased, and the customer is the one chosen on the form.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FeeDoEntity entityFeeDo = new FeeDoEntity();

                        entityFeeDo.FeeID = dt.Rows[i]["GID"].ToString();
                        entityFeeDo.FeeType = 1;
                        entityFeeDo.Currency = dt.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                        entityFeeDo.Amount = decimal.Parse(dt.Rows[i]["CTL"].ToString());
                        entityFeeDo.DoAmount = decimal.Parse(dt.Rows[i]["CTL"].ToString());
                        entityFeeDo.CustomerName = h_customer.Value.Trim();
                        entityFeeDo.FeeName = dt.Rows[i]["FEENAME"].ToString().Trim().ToUpper();
                        entityFeeDo.BSNO = "";
                        entityFeeDo.Orig = 2;//自由开票 origin = 2
                        entityFeeDo.ExchangeRate = 1;
                        entityFeeDo.MBLNO = "";
                        entityFeeDo.HBLNO = "";
                        entityFeeDo.BillNO = "";
                        entityFeeDo.GID = Guid.NewGuid().ToString();
                        entityFeeDo.Category = 7;
                        entityFeeDo.BSType = 1;
                        entityFeeDo.BillStatus = 2;
                        entityFeeDo.Remark = "";
                        entityFeeDo.UnsettleAmount = 0;
                        entityFeeDo.ExchangeRate = 0;
                        entityFeeDo.OrigCurrency = "";
                        entityFeeDo.OriginalFeeCSTL = decimal.Parse(dt.Rows[i]["CTL"].ToString());
                        entityFeeDo.CompanyID = strCompanyID;

                        listFeeDo.Add(entityFeeDo);
                    }

                    InvoiceEntity entityInvoice = new InvoiceEntity();
                    entityInvoice.GID = Guid.NewGuid().ToString();
                    entityInvoice.InvoiceNO = this.h_invoiceno.Value.Trim();
                    entityInvoice.BillNO = "";
                    // Both customer names come from h_customer, and LicenseCode and TaxCode are
                    // left empty here, unlike in the other two session paths.
                    entityInvoice.CustomerName = h_customer.Value.Trim();
                    entityInvoice.InvoiceCustName = h_customer.Value.Trim();
                    entityInvoice.Bank = this.h_bank.Value.Trim();
                    entityInvoice.Account = this.h_account.Value.Trim();
                    entityInvoice.BSNO = this.h_custno.Value.Trim();
                    entityInvoice.VesselVoyage = "";
                    entityInvoice.ETD = this.h_etd.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.h_etd.Value.Trim());
                    entityInvoice.POL = this.h_pol.Value.Trim();
                    entityInvoice.POD = this.h_pod.Value.Trim();
                    entityInvoice.MBLNO = this.h_mblno.Value.Trim();
                    entityInvoice.FeeItem = CreateFeeDoXml(listFeeDo).OuterXml;
                    entityInvoice.AmountList = "";
                    string[] strTotal1 = this.txt_total.Value.Trim().Split(' ');
                    entityInvoice.Amount = decimal.Parse(strTotal1[1]);
                    entityInvoice.AmountCapital = this.h_capitial.Value.Trim();
                    entityInvoice.Currency = this.h_settlecurrency.Value.Trim();
                    entityInvoice.Remark = this.txt_remark.Value.Trim();
                    entityInvoice.Applicant = strUserID;
                    entityInvoice.ApplyTime = DateTime.Parse(this.txt_makeouttime.Value.Trim());
                    entityInvoice.InvoiceType = 2;
                    entityInvoice.IsDelete = false;
                    entityInvoice.IsNeedFee = false;
                    entityInvoice.IsNeedPrint = false;
                    entityInvoice.Operator = strUserID;
                    entityInvoice.LicenseCode = "";
                    entityInvoice.TaxCode = "";
                    entityInvoice.ExchangeRate = this.h_settlecurrency.Value.Trim().Equals("USD") ? decimal.Parse(this.h_exusdtormb.Value.Trim().Equals("") ? "1" : this.h_exusdtormb.Value.Trim()) : decimal.Parse(this.h_exrmbtousd.Value.Trim().Equals("") ? "1" : this.h_exrmbtousd.Value.Trim());
                    entityInvoice.PrintAmount = decimal.Parse(this.h_printamount.Value.Trim().Equals("") ? "0" : this.h_printamount.Value.Trim());
                    entityInvoice.PrintCaptial = h_printcapital.Value.Trim();
                    entityInvoice.PrintTitle = h_rename.Value.Trim();
                    entityInvoice.CompanyID = strCompanyID;

                    int intResult = InvoiceDA.InsertInvoiceDirect(entityInvoice, listFeeDo);
                    if (intResult == 1)
                    {
                        this.ViewState["enter"] = "1";
                        this.ViewState["SaveState"] = "1";

                        this.ViewState["InvoiceID"] = entityInvoice.GID;

                        // Success closes the window without reloading the opener. Failures are
                        // handled as in the import path.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('发票开出成功');refresh();window.close();</script>");
                    }
                    else if (intResult == -3)
                    {
                        this.ViewState["enter"] = "1";
                        this.ViewState.Remove("SaveState");

                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('因发票号重复，开出失败！');refresh();</script>");
                    }
                    else if (intResult == -4)
                    {
                        this.ViewState["enter"] = "1";
                        this.ViewState.Remove("SaveState");

                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('此发票在发票册中已开出或删除或锁定，开出失败！');refresh();</script>");
                    }
                    else
                    {
                        this.ViewState["enter"] = "1";
                        this.ViewState.Remove("SaveState");

                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('发票开出失败');refresh();</script>");
                    }
                
                }
            
        }
        #endregion
        #region 初始化发票号等信息
        /// <summary>
        /// Puts the current invoice book number for the user's company into h_invoiceno. A null
        /// result or a null GID leaves the field as it was.
        /// </summary>
        private void InitBookItems()
        {
            InvoiceBookItemEntity entityItem = new InvoiceBookItemEntity();
            InvoiceBookDA bookDA = new InvoiceBookDA();
            

            entityItem = bookDA.GetCurrentBookItem(strCompanyID);
            if (entityItem != null)
            {
                if (entityItem.GID != null)
                {
                    this.h_invoiceno.Value = entityItem.InvoiceNum;
                   
                }

            }
        }
        #endregion
        #region 初始化开票时间
        /// <summary>
        /// Uses the database server's clock, formatted as yyyy-MM-dd. DateTime.MinValue signals
        /// that no time came back and leaves the field unchanged. The MakeOut paths later parse
        /// this text as ApplyTime, so it must stay a parseable date.
        /// </summary>
        private void InitMakeOutTime()
        {
            InvoiceApplicationDA inviceApplicationDA = new InvoiceApplicationDA();
            DateTime dtTimeNow = inviceApplicationDA.GetServerTime();

            if (dtTimeNow != DateTime.MinValue)
            {
                this.txt_makeouttime.Value = dtTimeNow.ToString("yyyy-MM-dd");
            }
        }
        #endregion
        #region 直接开票
        /// <summary>
        /// Issues an invoice from the JSON-like fee list in h_feecache under a fresh bill number
        /// from CreateBillNO. Unlike the three session paths it shows nothing to the user: on
        /// success it only disables the input controls and stores the new invoice GID in
        /// h_invoiceid.
        /// </summary>
        private void DirectMakeOutInvoice()
        {
            if (!this.h_feecache.Value.Trim().Equals(""))
            {
                string strJson = this.h_feecache.Value.Trim();
                string strJsonValue = "";

                InvoiceDA InvoiceDA = new InvoiceDA();
                InvoiceApplicationDA InvoiceApplicationDA = new InvoiceApplicationDA();
                IList<FeeDoEntity> listFeeDo = new List<FeeDoEntity>();


                string strBillNO = CreateBillNO();

                // The list is parsed by hand, not with a JSON library. The text between the first
                // [ and the first ] is split on "},{", braces are stripped, pairs are split on
                // commas and each pair on colons. Example: [{"id":"a1","cur":"USD"},{"id":"b2"}]
                // gives two fees with FeeID a1 and b2. A comma, colon, brace or ] inside a value
                // breaks the split.
                if (strJson.IndexOf("[") >= 0 && strJson.IndexOf("]") > 0)
                {
                    strJsonValue = strJson.Substring(strJson.IndexOf("[") + 1, strJson.IndexOf("]") - strJson.IndexOf("[") - 1);
                    string[] strAryTemp = strJsonValue.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);


                    if (strAryTemp.Length > 0)
                    {
                        for (int i = 0; i < strAryTemp.Length; i++)
                        {                           

                            strAryTemp[i] = strAryTemp[i].ToString().Replace("{", "");
                            strAryTemp[i] = strAryTemp[i].ToString().Replace("}", "");

                            string[] strAryTempValue = (strAryTemp[i]).Split(',');

                            if (strAryTempValue.Length > 0)
                            {
                                FeeDoEntity entityFeeDo = new FeeDoEntity();

                                for (int j = 0; j < strAryTempValue.Length; j++)
                                {                                    
                                    string[] strAryValue = strAryTempValue[j].Split(':');

                                    switch (strAryValue[0].Replace("\"", ""))
                                    {
                                        case "id":

                                            entityFeeDo.FeeID = (strAryValue[1].ToString()).Replace("\"", "").Trim();
                                            break;
                                        case "type":

                                            entityFeeDo.FeeType = (strAryValue[1].ToString()).Replace("\"", "").Trim() == "" ? 3 : int.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;        
                                        case "cur":

                                            entityFeeDo.Currency = (strAryValue[1].ToString()).Replace("\"", "").Trim();
                                            break;
                                        case "stl":

                                            entityFeeDo.Amount = decimal.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;          
                                        case "cstl":

                                            entityFeeDo.DoAmount = decimal.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "ustl":

                                            break;
                                        case "cus":

                                            entityFeeDo.CustomerName = UnicodeToGB((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "fname":

                                            entityFeeDo.FeeName =  UnicodeToGB((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "bsno":

                                            entityFeeDo.BSNO = (strAryValue[1].ToString()).Replace("\"", "").Trim();
                                            break;
                                        case "orig":

                                            entityFeeDo.Orig = int.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                    }
                                }

                                if (strSettleCurrency != entityFeeDo.Currency)
                                {
                                    if (strSettleCurrency == "RMB")
                                    {
                                        entityFeeDo.ExchangeRate = usdToRmb;
                                    }
                                    else if (strSettleCurrency == "USD")
                                    {
                                        entityFeeDo.ExchangeRate = rmbToUsd;
                                    }
                                }

                                entityFeeDo.MBLNO = "";
                                entityFeeDo.HBLNO = "";
                                // All fees share the bill number generated once above, which is
                                // also the number stored on the invoice.
                                entityFeeDo.BillNO = strBillNO;
                                entityFeeDo.GID = Guid.NewGuid().ToString();
                                entityFeeDo.Category = 7;
                                entityFeeDo.BSType = 1;
                                entityFeeDo.BillStatus = 2;
                                entityFeeDo.Remark = "";
                                entityFeeDo.UnsettleAmount = 0;
                                entityFeeDo.ExchangeRate = 0;
                                entityFeeDo.OrigCurrency = "";

                                listFeeDo.Add(entityFeeDo);
                            }
                        }
                    }


                    InvoiceEntity entityInvoice = new InvoiceEntity();

                    //首先判断发票是否存在
                    entityInvoice = InvoiceDA.GetInvoiceByBillNO(strBillNO);
                    // The invoice is built only when no invoice already has this bill number; a
                    // null GID on the lookup result means none was found.
                    if (entityInvoice.GID == null)
                    {
                        //this.h_saved.Value 0表示之前没有保存,1:表示保存
                        entityInvoice.GID = Guid.NewGuid().ToString();
                        entityInvoice.InvoiceNO = this.h_invoiceno.Value.Trim();
                        entityInvoice.BillNO = strBillNO;
                        entityInvoice.CustomerName = h_customer.Value.Trim();
                        entityInvoice.InvoiceCustName = h_customer.Value.Trim();
                        entityInvoice.Bank = this.h_bank.Value.Trim();
                        entityInvoice.Account = this.h_account.Value.Trim();
                        entityInvoice.BSNO = this.h_custno.Value.Trim();
                        entityInvoice.VesselVoyage = "";
                        entityInvoice.ETD = this.h_etd.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.h_etd.Value.Trim());
                        entityInvoice.POL = this.h_pol.Value.Trim();
                        entityInvoice.POD = this.h_pod.Value.Trim();
                        entityInvoice.MBLNO = this.h_mblno.Value.Trim();
                        entityInvoice.FeeItem = CreateFeeDoXml(listFeeDo).OuterXml;
                        entityInvoice.AmountList = "";
                        string[] strTotal = this.txt_total.Value.Trim().Split(' ');
                        entityInvoice.Amount = decimal.Parse(strTotal[1]);
                        entityInvoice.AmountCapital = this.h_capitial.Value.Trim();
                        entityInvoice.Currency = this.h_settlecurrency.Value.Trim();
                        entityInvoice.Remark = this.txt_remark.Value.Trim();
                        entityInvoice.Applicant = strUserID;
                        entityInvoice.ApplyTime = DateTime.Parse(this.txt_makeouttime.Value.Trim());
                        entityInvoice.InvoiceType = 1;
                        entityInvoice.IsDelete = false;
                        entityInvoice.IsNeedFee = false;
                        entityInvoice.IsNeedPrint = false;
                        entityInvoice.Operator = strUserID;
                        entityInvoice.LicenseCode = "";
                        entityInvoice.TaxCode = "";
                        entityInvoice.ExchangeRate = this.h_settlecurrency.Value.Trim().Equals("USD") ? decimal.Parse(this.h_exusdtormb.Value.Trim().Equals("") ? "1" : this.h_exusdtormb.Value.Trim()) : decimal.Parse(this.h_exrmbtousd.Value.Trim().Equals("") ? "1" : this.h_exrmbtousd.Value.Trim());
                        entityInvoice.PrintAmount = decimal.Parse(this.h_printamount.Value.Trim().Equals("") ? "0" : this.h_printamount.Value.Trim());
                        entityInvoice.PrintCaptial = h_printcapital.Value.Trim();
                        entityInvoice.PrintTitle = h_rename.Value.Trim();

                        int j = InvoiceDA.InsertInvoiceDirect(entityInvoice, listFeeDo);

                        if (j == 1)
                        {

                            //屏蔽输入框
                            this.sel_invoiceno.Disabled = true;
                            this.txt_vesselvoyage.Disabled = true;
                            this.txt_mblno.Disabled = true;
                            this.txt_etd.Disabled = true;
                            this.txt_pod.Disabled = true;
                            this.txt_pol.Disabled = true;
                            this.sel_account.Disabled = true;
                            this.sel_bank.Disabled = true;
                            this.sel_customer.Disabled = true;

                            // The controls are locked only when the insert returns 1; any other
                            // result leaves the form editable and shows no message.
                            this.btn_makeout.Disabled = true;
                            this.h_invoiceid.Value = entityInvoice.GID;
                        }
                    }
                }
            }
        }
        #endregion
        #region 导入费用开票
        /// <summary>
        /// Uses the same hand parsing of h_feecache as DirectMakeOutInvoice, plus an origcur key
        /// that is upper-cased. Only fees with Orig 1 are kept, and they are inserted through
        /// InsertImportInvoice under a new bill number.
        /// </summary>
        private void MakeOutImportInvoice()
        {

            
            if (!this.h_feecache.Value.Trim().Equals(""))
            { 
                string strJson = this.h_feecache.Value.Trim();
                string strJsonValue = "";

                string strBillNO = CreateBillNO();
                IList<FeeDoEntity> listFeeDo = new List<FeeDoEntity>();
                IList<FeeEntity> listFee = new List<FeeEntity>();

                FeeDA feeDA1 = new FeeDA();

                if (strJson.IndexOf("[") >= 0 && strJson.IndexOf("]") > 0)
                {
                    strJsonValue = strJson.Substring(strJson.IndexOf("[") + 1, strJson.IndexOf("]") - strJson.IndexOf("[") - 1);
                    string[] strAryTemp = strJsonValue.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);


                    if (strAryTemp.Length > 0)
                    {
                        for (int i = 0; i < strAryTemp.Length; i++)
                        {
                            strAryTemp[i] = strAryTemp[i].ToString().Replace("{", "");
                            strAryTemp[i] = strAryTemp[i].ToString().Replace("}", "");
                            
                            string[] strAryTempValue = (strAryTemp[i]).Split(',');

                            if (strAryTempValue.Length > 0)
                            {
                                FeeDoEntity entityFeeDo = new FeeDoEntity();

                                for (int j = 0; j < strAryTempValue.Length; j++)
                                {
                                    string[] strAryValue = strAryTempValue[j].Split(':');
                                    switch (strAryValue[0].Replace("\"", ""))
                                    {
                                        case "id":
                                            entityFeeDo.FeeID = (strAryValue[1].ToString()).Replace("\"", "").Trim();
                                            break;
                                        case "type":
                                            entityFeeDo.FeeType = (strAryValue[1].ToString()).Replace("\"", "").Trim() == "" ? 3 : int.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "cur":
                                            entityFeeDo.Currency = (strAryValue[1].ToString()).Replace("\"", "").Trim();
                                            break;
                                        case "stl":
                                            entityFeeDo.Amount = decimal.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "cstl":
                                            entityFeeDo.DoAmount = decimal.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "ustl":
                                            break;
                                        case "cus":
                                            entityFeeDo.CustomerName = UnicodeToGB((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "fname":
                                            entityFeeDo.FeeName = UnicodeToGB((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "bsno":
                                            entityFeeDo.BSNO = (strAryValue[1].ToString()).Replace("\"", "").Trim();
                                            break;
                                        case "orig":
                                            entityFeeDo.Orig = int.Parse((strAryValue[1].ToString()).Replace("\"", "").Trim());
                                            break;
                                        case "origcur":
                                            entityFeeDo.OrigCurrency = (strAryValue[1].ToString()).Replace("\"", "").Trim().ToUpper();
                                            break;
                                    }
                                }

                                if (strSettleCurrency != entityFeeDo.Currency)
                                {
                                    if (strSettleCurrency == "RMB")
                                    {
                                        entityFeeDo.ExchangeRate = usdToRmb;
                                    }
                                    else if (strSettleCurrency == "USD")
                                    {
                                        entityFeeDo.ExchangeRate = rmbToUsd;
                                    }
                                }

                                entityFeeDo.MBLNO = "";
                                entityFeeDo.HBLNO = "";
                                entityFeeDo.BillNO = strBillNO;
                                entityFeeDo.GID = Guid.NewGuid().ToString();
                                entityFeeDo.Category = 7;
                                entityFeeDo.BSType = 1;
                                entityFeeDo.BillStatus = 2;
                                entityFeeDo.Remark = "";

                                //只保留生产费用
                                if (entityFeeDo.Orig == 1)//生产费用
                                {
                                    listFeeDo.Add(entityFeeDo);
                                }

                            }
                        }                       
                    }

                }

                InvoiceDA InvoiceDA = new InvoiceDA();
                InvoiceEntity entityInvoice = new InvoiceEntity();

                //首先判断发票是否存在
                entityInvoice = InvoiceDA.GetInvoiceByBillNO(strBillNO);
                if (entityInvoice.GID == null)
                {
                    //this.h_saved.Value 0表示之前没有保存,1:表示保存
                    entityInvoice.GID = Guid.NewGuid().ToString();
                    entityInvoice.InvoiceNO = this.h_invoiceno.Value.Trim();
                    entityInvoice.BillNO = strBillNO;
                    // The invoice customer comes from the first kept fee, so at least one Orig 1
                    // entry is needed or this indexing throws.
                    entityInvoice.CustomerName = listFeeDo[0].CustomerName;
                    entityInvoice.InvoiceCustName = this.h_customer.Value.Trim();
                    entityInvoice.Bank = this.h_bank.Value.Trim();
                    entityInvoice.Account = this.h_account.Value.Trim();
                    entityInvoice.BSNO = this.h_custno.Value.Trim();
                    entityInvoice.VesselVoyage = "";
                    entityInvoice.ETD = this.h_etd.Value.Trim().Equals("") ? DateTime.MinValue : DateTime.Parse(this.h_etd.Value.Trim());
                    entityInvoice.POL = this.h_pol.Value.Trim();
                    entityInvoice.POD = this.h_pod.Value.Trim();
                    entityInvoice.MBLNO = this.h_mblno.Value.Trim();
                    entityInvoice.FeeItem = CreateFeeDoXml(listFeeDo).OuterXml;
                    entityInvoice.AmountList = "";
                    string[] strTotal = this.txt_total.Value.Trim().Split(' ');
                    entityInvoice.Amount = decimal.Parse(strTotal[1]);
                    entityInvoice.AmountCapital = this.h_capitial.Value.Trim();
                    entityInvoice.Currency = this.h_settlecurrency.Value.Trim();
                    entityInvoice.Remark = this.txt_remark.Value.Trim();
                    entityInvoice.Applicant = strUserID;
                    entityInvoice.ApplyTime = DateTime.Parse(this.txt_makeouttime.Value.Trim());
                    entityInvoice.InvoiceType = 2;
                    entityInvoice.IsDelete = false;
                    entityInvoice.IsNeedFee = false;
                    entityInvoice.IsNeedPrint = false;
                    entityInvoice.Operator = strUserID;
                    CompanyDA entityComDA = new CompanyDA();

                    //获取公司配置信息
                    CompanyEntity entityCom = entityComDA.GetCompanyByID(strCompanyID);
                    entityInvoice.LicenseCode = (entityCom.LICENSECODE != null) ? entityCom.LICENSECODE : "";
                    entityInvoice.TaxCode = (entityCom.TAXCODE != null) ? entityCom.TAXCODE : "";

                    entityInvoice.ExchangeRate = this.h_settlecurrency.Value.Trim().Equals("USD") ? decimal.Parse(this.h_exusdtormb.Value.Trim().Equals("") ? "1" : this.h_exusdtormb.Value.Trim()) : decimal.Parse(this.h_exrmbtousd.Value.Trim().Equals("") ? "1" : this.h_exrmbtousd.Value.Trim());
                    entityInvoice.PrintAmount = decimal.Parse(this.h_printamount.Value.Trim().Equals("") ? "0" : this.h_printamount.Value.Trim());
                    entityInvoice.PrintCaptial = h_printcapital.Value.Trim();
                    entityInvoice.PrintTitle = h_rename.Value.Trim();

                    int j = 0;
                    j = InvoiceDA.InsertImportInvoice(entityInvoice, listFeeDo);

                    // On success the page records the save in h_saved, disables btn_makeout,
                    // enables btn_createinvoice and puts the new GID and bill number into hidden
                    // fields. A failed insert changes nothing on the page.
                    if (j == 1)
                    {
                        h_saved.Value = "1";
                        this.btn_makeout.Disabled = true;
                        this.h_invoiceid.Value = entityInvoice.GID;
                        this.btn_createinvoice.Disabled = false;

                        this.h_billno.Value = entityInvoice.BillNO;
                    }

                }
            }
        }
        #endregion
        #region 创建发票单号
        /// <summary>
        /// Builds the next bill number as company head + "IV" + four-digit year + two-digit month +
        /// four-digit sequence. The head is the BANKSHEAD column of the user's company. The
        /// sequence continues from the highest matching BillNO across both ch_fee_invoice and
        /// ch_fee_invoiceapplication, so invoices and applications share one numbering per prefix
        /// and month.
        /// </summary>
        private string CreateBillNO()
        {
            int intTotalCode = 4;
            string strCode = "";

            T_ALL_DA dbDA = new T_ALL_DA();
            // The company GID has its single quotes doubled before it is concatenated into the
            // query.
            string strBankAccount = dbDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string strCodeHead = strBankAccount + "IV";
            FeeDoDA feeDoDA = new FeeDoDA();

            DateTime dtTime = feeDoDA.getServerDateTime();

            // strMonth receives the year and strYear the month, padded to two digits; e.g. month 3
            // becomes "03", so the date part is the year followed by "03".
            string strMonth = dtTime.Year.ToString();
            string strYear = dtTime.Month.ToString().Length < 2 ? "0" + dtTime.Month.ToString() : dtTime.Month.ToString();
            string strYearMonth = strMonth + strYear;
            string strCodeHeadAndYearMonth = strCodeHead + strYearMonth;

            // Sorting the bill numbers as text in descending order picks the largest sequence,
            // because the prefix is fixed and the sequence is zero-padded to four digits. Quotes
            // in the prefix are doubled before it goes into the LIKE pattern.
            string strSqlMax = " SELECT TOP 1 BILLNO FROM  (SELECT BILLNO FROM ch_fee_invoice WHERE BILLNO LIKE '" + (strCodeHead + strYearMonth).Replace("'", "''") + "%'" +
" UNION " +
" SELECT BILLNO FROM ch_fee_invoiceapplication WHERE BILLNO LIKE '" + (strCodeHead + strYearMonth).Replace("'", "''") + "%') as A ORDER BY BILLNO DESC";

            DataTable dt = feeDoDA.GetExcuteSql(strSqlMax).Tables[0];
            ArrayList aryTemp = new ArrayList();

            //初始化数组
            for (int i = 0; i < intTotalCode; i++)
            {
                // aryTemp starts as four zeros, one slot per sequence digit, and the loops below
                // fill it from the right.
                aryTemp.Add(0);
            }

            string strCodeTemp = "";

            //判断是否存在
            if (dt.Rows.Count > 0)
            {
                string strMaxCode = dt.Rows[0][0].ToString();

                //判断时间戳是否相同
                if (strMaxCode.IndexOf(strCodeHeadAndYearMonth) >= 0)
                {
                    // The prefix is cut off. If exactly four digits remain, leading zeros are
                    // removed one at a time, restarting the scan after each removal, so "0041"
                    // becomes "41".
                    strMaxCode = strMaxCode.Substring(strCodeHeadAndYearMonth.Length, strMaxCode.Length - strCodeHeadAndYearMonth.Length);

                    if (strMaxCode.Length == intTotalCode)
                    {
                        for (int i = 0; i < strMaxCode.Length; i++)
                        {
                            if (strMaxCode[i].ToString().IndexOf("0") == 0)
                            {
                                strMaxCode = strMaxCode.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // The sequence is incremented and its digits are written into the right-hand
                // slots, leaving zeros on the left: 41 + 1 = 42 gives 0, 0, '4', '2', which joins
                // to "0042".
                int intMax = int.Parse(strMaxCode);
                intMax = intMax + 1;
                string strMaxCodeAdd = intMax.ToString();

                int intCountMaxCodeAdd = aryTemp.Count - 1;

                for (int i = strMaxCodeAdd.Length - 1; i >= 0; i--)
                {
                    aryTemp[intCountMaxCodeAdd] = strMaxCodeAdd[i];
                    intCountMaxCodeAdd = intCountMaxCodeAdd - 1;
                }

            }
            else
            {
                // With no earlier bill number for this prefix and month, the last slot becomes 1,
                // giving the sequence "0001".
                int intTempMax20 = int.Parse(aryTemp[aryTemp.Count - 1].ToString());
                aryTemp[aryTemp.Count - 1] = (intTempMax20 + 1).ToString();
            }

            for (int i = 0; i < aryTemp.Count; i++)
            {
                strCodeTemp += aryTemp[i].ToString();
            }

            // Prefix and date part are joined again here, so the result has the same shape the
            // LIKE query searches for on the next call.
            strCode = strCodeHead + strYearMonth + strCodeTemp;

            return strCode;
        }
        #endregion
        #region 转化为GB码12
        /// <summary>
        /// 转化为GB码
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding ue = new UnicodeEncoding();
            text = ue.GetString(ue.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }
        public string UnicodeToGB_Old(string text)
        {
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");

            if (mc != null && mc.Count > 0)
            {
                //// Get a StringBuilder to build up the resulting string.
                StringBuilder sb = new StringBuilder();

                foreach (Match ma in mc)
                {
                    //// Get the Value of the Match.
                    string hexString = ma.Value;

                    //// Check if we have matched a Unicode character and not a standard character.
                    if (hexString.IndexOf(@"\") >= 0)
                    {
                        //// Remove the Slash (\) and U characters.
                        string strInUnicode = hexString.Substring(2);

                        //// Convert the Hex string to bytes. Notice we are using 16 as an argument, to specify we are parsing a hexidecimal number.
                        byte[] codes = new byte[2];
                        int code1 = Convert.ToInt32(strInUnicode.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(strInUnicode.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code1;
                        sb.Append(System.Text.Encoding.Unicode.GetString(codes));
                    }
                    else
                    {
                        sb.Append(hexString);
                    }
                }

                //// Return the final string.
                return sb.ToString();
            }
            else
            {
                return text;
            }
        }
        #endregion
        #region 根据费用XML获取对应的费用DOENTITY列表121
        /// <summary>
        /// Reads the fees/it/do layout written by CreateFeeDoXml purely by position. Child 0 of the
        /// document must be the fees element, so no XML declaration may come first. The children 0
        /// to 5 of each do element are read as id, name, amount, category, type and orig. Currency
        /// and the other fields keep their defaults, and any load or parse error is rethrown.
        /// </summary>
        private IList<FeeDoEntity> GetFeeDoXml(string strXml)
        {
            XmlDocument xmldoc = new XmlDocument();
            List<FeeDoEntity> listFeeDo = new List<FeeDoEntity>();


            try
            {
                xmldoc.LoadXml(strXml);

                for (int i = 0; i < xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes.Count; i++)
                {
                    FeeDoEntity entityFeeDo = new FeeDoEntity();
                    entityFeeDo.FeeID = xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    entityFeeDo.FeeName = xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    entityFeeDo.DoAmount = decimal.Parse(xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    entityFeeDo.Category = int.Parse(xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    entityFeeDo.FeeType = int.Parse(xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    entityFeeDo.Orig = int.Parse(xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[5].InnerText.Trim());

                    listFeeDo.Add(entityFeeDo);

                }
            }
            catch (Exception xmlExceot)
            {
                throw xmlExceot;
            }

            return listFeeDo;
        }
        #endregion
        #region 组建费用XMLDOC22
        /// <summary>
        /// Builds &lt;fees&gt;&lt;it&gt; with one &lt;do&gt; per fee, each holding six children in
        /// fixed order: g FeeID, n FeeName, p DoAmount, c Category, t FeeType, o Orig. This order
        /// must match the positional reads in GetFeeDoXml. An empty list gives a document with an
        /// empty it element, and amounts are written with decimal.ToString under the current
        /// culture.
        /// </summary>
        private XmlDocument CreateFeeDoXml(IList<FeeDoEntity> tempFeeDoEntities)
        {
            XmlDocument doc = new XmlDocument();

            //1.创建父元素
            XmlElement elfees = doc.CreateElement("fees");

            //2.创建it元素
            XmlElement elit = doc.CreateElement("it");

            //3.循环创建费用
            foreach (FeeDoEntity entityFeeDo in tempFeeDoEntities)
            {
                XmlElement elfeedo = doc.CreateElement("do");
                XmlElement elfeedo_id = doc.CreateElement("g");
                elfeedo_id.InnerText = entityFeeDo.FeeID;
                elfeedo.AppendChild(elfeedo_id);
                XmlElement elfeedo_name = doc.CreateElement("n");
                elfeedo_name.InnerText = entityFeeDo.FeeName;
                elfeedo.AppendChild(elfeedo_name);
                XmlElement elfeedo_amount = doc.CreateElement("p");
                elfeedo_amount.InnerText = entityFeeDo.DoAmount.ToString();
                elfeedo.AppendChild(elfeedo_amount);
                XmlElement elfeedo_category = doc.CreateElement("c");
                elfeedo_category.InnerText = entityFeeDo.Category.ToString();
                elfeedo.AppendChild(elfeedo_category);
                XmlElement elfeedo_type = doc.CreateElement("t");
                elfeedo_type.InnerText = entityFeeDo.FeeType.ToString();
                elfeedo.AppendChild(elfeedo_type);
                XmlElement elfeedo_orig = doc.CreateElement("o");
                elfeedo_orig.InnerText = entityFeeDo.Orig.ToString();
                elfeedo.AppendChild(elfeedo_orig);
                elit.AppendChild(elfeedo);
            }

            //4.fee中添加元素it            
            elfees.AppendChild(elit);

            // The root is attached last and the document gets no XML declaration, which keeps fees
            // at ChildNodes[0] for the positional reader.
            doc.AppendChild(elfees);

            return doc;
        }
        #endregion
        #region 分析缓存表得到CUSTNO,VESSE,VOYNO,ETD,MBLNO等用于页面显示121
        /// <summary>
        /// Fills the shipment textboxes for import mode from the first shipment in the cached
        /// DataSet only, and the hidden customer name from the first fee-detail row. It needs the
        /// session entry with three tables, at least one row in tables 0 and 1, and a VW_Settlement
        /// row for that BSNO; otherwise it throws.
        /// </summary>
        private void ResovlePostSessionTable(string tempPostSessionName)
        {
            DataTable dt = null;
            DataTable dtDetails = null;
            DataTable dtTotal = null;

            DataSet postds = null;

            if (Session[tempPostSessionName] != null)
            {
                postds = (DataSet)Session[tempPostSessionName];
            }

            dt = postds.Tables[0];
            dtDetails = postds.Tables[1];
            dtTotal = postds.Tables[2];


            // The loop bound of 1 limits the lookup to row 0, even when several shipments were
            // selected.
            for (int i = 0; i < 1; i++)
            {
                string strBSNO = dt.Rows[i]["BSNO"].ToString();

                InvoiceDA ins = new InvoiceDA();
                DataTable dtTempInfo = new DataTable();


                // Vessel and voyage are joined with a space in SQL, and a NULL ETD becomes an
                // empty value. The BSNO has its quotes doubled before it is concatenated.
                string strSql = "SELECT BSNO,VESSEL+' '+VOYNO as VESSELVOYAGE,MBLNO,CASE WHEN ETD IS NULL THEN '' ELSE ETD END AS ETD,PORTLOAD,PORTDISCHARGE,CUSTNO FROM VW_Settlement WHERE BSNO = '" + strBSNO.Replace("'", "''") + "'";
                dtTempInfo = ins.GetExcuteSql(strSql).Tables[0];

                if (isCustNo == 1) this.txt_custno.Value = dtTempInfo.Rows[0]["CUSTNO"].ToString();
                if (isVessel == 1) this.txt_vesselvoyage.Value = dtTempInfo.Rows[0]["VESSELVOYAGE"].ToString();
                if (isMblno == 1) this.txt_mblno.Value = dtTempInfo.Rows[0]["MBLNO"].ToString();
                // An ETD whose text equals the 1900-1-1 default is shown as blank.
                if (isEtd == 1) this.txt_etd.Value = dtTempInfo.Rows[0]["ETD"].ToString() == "1900-1-1 0:00:00" ? "" : dtTempInfo.Rows[0]["ETD"].ToString();
                if (isPol == 1) this.txt_pol.Value = dtTempInfo.Rows[0]["PORTLOAD"].ToString();
                if (isPod == 1) this.txt_pod.Value = dtTempInfo.Rows[0]["PORTDISCHARGE"].ToString();
            }

            this.h_customername.Value = dtDetails.Rows[0]["CUSTOMERNAME"].ToString();
        }
        #endregion
        #region 计算结算汇总金额(RMB,USD)
        /// <summary>
        /// Converts an amount by a rate and rounds it half up to two decimals through C1Round,
        /// passing through double and back via strings. Example: 150.25 × 6.8537 = 1029.768425,
        /// which rounds to 1029.77.
        /// </summary>
        private decimal StatisticSettleAmount(decimal tempOrigAmount, decimal tempRate)
        {
            decimal decSum = 0;
            decSum = decimal.Parse(C1Round(double.Parse((tempOrigAmount * tempRate).ToString()), 2).ToString());

            return decSum;
        }
        #endregion
        #region 四舍五入计算函数
        /// <summary>
        /// Rounds by scaling, adding 0.5 and flooring: 12.345 at digit 2 becomes 1234.5 + 0.5 =
        /// 1235, which is floored and divided back to 12.35. Ties move toward positive infinity, so
        /// -0.125 gives -12.5 + 0.5 = -12, i.e. -0.12.
        /// </summary>
        public double C1Round(double value, Int32 digit)
        {
            double temp = Math.Pow(10.0, (double)digit); // 10的digit次方，用来进行按位取舍

            double res = value * temp;
            res += 0.5; // 加0.5后向下取整，实现四舍五入
            return Math.Floor(res) / temp;
        }
        #endregion

    }

}

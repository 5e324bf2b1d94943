/*
 * Lets a signed-in user create or edit a cheque record, and locks the form once the cheque is
 * deleted or printed. On the first request, Page_Load reads the mode, record id and optional
 * settlement bill number from the query string into ViewState. It then either prepares a new
 * record, with a fresh GID and defaults that may be prefilled from a fee settlement, or loads the
 * stored cheque into the form. Later postbacks carry a submit request in hdEnter, and Page_Load
 * passes it to getEnter, which checks the amount and sends it to getAdd or getEdit according to
 * the mode in ViewState. A successful add switches the mode to edit, so later submits update the
 * same GID instead of inserting it again.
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
using CalbeRo;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalbeRo.Shipping
{
    public partial class ChCheckInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Current mode, "add" or "edit". Page fields are rebuilt on every request, so the lasting
        /// copy lives in ViewState["strHandleType"], and this field is reloaded from there where it
        /// is needed.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty,strUserID;
        /// <summary>
        /// Used for single-value lookups through GetStrSQL, which is given the column name to read
        /// and the query text.
        /// </summary>
        private T_ALL_DA  T_ALL_DA = new T_ALL_DA();
        private ChFeeChequeDA ChFeeChequeDA = new ChFeeChequeDA();
        /// <summary>
        /// A new, empty entity on each request. The edit branch replaces it with the loaded record,
        /// and getAdd and getEdit fill it from the form before saving.
        /// </summary>
        private ChFeeChequeEntity ChFeeChequeEntity = new ChFeeChequeEntity();

        /// <summary>
        /// Read from session in Page_Load. strCompanyID supplies the bill-number prefix in
        /// CreateBillNO.
        /// </summary>
        string strCompanyID, strDeptName, strShowName;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID ends the request at the error page. Every save stamps strUserID, so
            // nothing below runs without it.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            { Server.Transfer("~/Error/FriendError.aspx"); return; }
            // These session values are optional; when one is absent its field stays null.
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
            // Copied into a hidden field so that it travels to the browser with the page.
            hdUserID.Value = strUserID;
            // ViewState holds GID only after the first request, so this runs on postbacks only. A
            // non-empty hdEnter signals a submit, and the submit is handled here, before the
            // first-request setup below.
            if (ViewState["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            
            // First request only: the mode, id and settlement number come from the query string
            // and are kept in ViewState for later postbacks.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString().Trim();
                    strHandleType = ViewState["strHandleType"].ToString().Trim();
                } 
                else
                { ViewState["strHandleType"] = "add"; strHandleType = "add"; }

                // In add mode, any id given here is overwritten below by a newly generated GID.
                if (Request.QueryString["id"] != null)
                {
                    ViewState["GID"] = Request.QueryString["id"].ToString();
                    hdGid.Value = Request.QueryString["id"].ToString();
                }
                else
                { }

                // Optional link to a fee settlement. In add mode it prefills the customer and
                // amount, and getAdd saves it as PAYSETTLEBILLNO.
                if (Request.QueryString["paysettlebillno"] != null)
                {
                    ViewState["PAYSETTLEBILLNO"] = Request.QueryString["paysettlebillno"].ToString();
                }
                else
                { }

                switch (strHandleType)
                {
                    case "add":
                        // A new record can be submitted but cannot be printed or deleted until it
                        // has been saved.
                        ibEnter.Disabled = false;
                        ibPrint.Disabled = true;
                        imgDel.Disabled = true;
                        // The key is generated up front so that the same GID survives the
                        // postbacks and is the one getAdd inserts.
                        ViewState["GID"] = getBSNO();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                        ddlCHEQUETYPE.Text = "转帐支票";
                        // The default date comes from the database server's getdate, formatted
                        // yyyy-MM-dd, which is the shape getAdd and getEdit later split on dashes.
                        tbCHEQUEMAKETIME.Text = DateTime.Parse(T_ALL_DA.GetStrSQL("sdate", "select getdate() as sdate")).ToString("yyyy-MM-dd");
                        tbCHEQUEAMOUNT.Text = "0.00";
                        tbCHEQUEAMOUNTUPPER.Text = "元整";
                        hd_comboCURRENCY.Value = "RMB";
                        if (ViewState["PAYSETTLEBILLNO"] != null)
                        {
                            FeeSettlementEntity feeSettlementEntity = new FeeSettlementDA().GetFeeSettlementByBillNO(ViewState["PAYSETTLEBILLNO"].ToString().Trim());
                            if (feeSettlementEntity.BillNO != null)
                            {
                                hd_comboCUSTOMERNAME.Value = feeSettlementEntity.CustomerName.ToString().Trim();
                                // RMB is chosen when it is positive. USD is used only when RMB is
                                // zero or less; for example, RMB 0 and USD 150 gives currency USD
                                // and amount 150.
                                if (decimal.Parse(feeSettlementEntity.AmountRMB.ToString().Trim()) > 0)
                                {
                                    hd_comboCURRENCY.Value = "RMB";
                                    // F2 keeps two decimals, so an amount of 1200 is shown as
                                    // 1200.00.
                                    tbCHEQUEAMOUNT.Text = feeSettlementEntity.AmountRMB.ToString("F2").Trim();
                                }
                                else if (decimal.Parse(feeSettlementEntity.AmountUSD.ToString().Trim()) > 0)
                                {
                                    hd_comboCURRENCY.Value = "USD";
                                    tbCHEQUEAMOUNT.Text = feeSettlementEntity.AmountUSD.ToString().Trim();
                                }
                                else
                                {
                                    // Neither amount is positive, so the form is locked, an alert
                                    // is written and the browser is sent back. The return also
                                    // skips the combo start-up script at the end of Page_Load.
                                    ibEnter.Disabled = true;
                                    ibPrint.Disabled = true;
                                    imgDel.Disabled = true;
                                    getEnabled();
                                    ddlCUSTOMERNAME.Disabled = true;
                                    ddlCURRENCY.Disabled = true;
                                    ddlPAYBANK.Disabled = true;
                                    Response.Write("<script>alert('开票金额数据出错，无法开出支票！');history.back();</script>");
                                    return;
                                }

                            }

                        }
                        break;
                    case "edit":
                        // Loads the stored cheque by GID. A null GID on the result means no record
                        // was found, and the form is left unfilled.
                        ChFeeChequeEntity = ChFeeChequeDA.GetID(ViewState["GID"].ToString().Trim());
                        if (ChFeeChequeEntity.GID != null)
                        {
                            tbCHEQUENO.Text = ChFeeChequeEntity.CHEQUENO.ToString().Trim();
                            
                            hd_comboCUSTOMERNAME.Value = ChFeeChequeEntity.CUSTOMERNAME.ToString().Trim();
                            tbCHEQUECUSTNAME.Text = ChFeeChequeEntity.CHEQUECUSTNAME.ToString().Trim();
                            // Year 0001, the DateTime default, is treated as no date and shown as
                            // an empty box.
                            if (ChFeeChequeEntity.CHEQUEMAKETIME.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbCHEQUEMAKETIME.Text = "";
                            }
                            else
                            {
                                tbCHEQUEMAKETIME.Text = ChFeeChequeEntity.CHEQUEMAKETIME.ToString("yyyy-MM-dd").Trim();
                            }
                            tbMAKETIMEUPPER.Value = ChFeeChequeEntity.MAKETIMEUPPER.ToString().Trim();
                            tbPURPOSE.Text = ChFeeChequeEntity.PURPOSE.ToString().Trim();
                            tbPASSWORD.Text = ChFeeChequeEntity.PASSWORD.ToString().Trim();
                            hd_comboCURRENCY.Value = ChFeeChequeEntity.CHEQUECURRENCY.ToString().Trim();
                            ddlCHEQUETYPE.Text = ChFeeChequeEntity.CHEQUETYPE.ToString().Trim();
                            tbCHEQUEAMOUNT.Text = ChFeeChequeEntity.CHEQUEAMOUNT.ToString().Trim();
                            tbCHEQUEAMOUNTUPPER.Text = ChFeeChequeEntity.CHEQUEAMOUNTUPPER.ToString().Trim();
                            tbUNIT.Text = ChFeeChequeEntity.UNIT.ToString().Trim();
                            // A deleted cheque becomes read-only. The deleting operator's GID is
                            // looked up in the user table to show a display name, and submit,
                            // print and delete are all disabled.
                            if (ChFeeChequeEntity.ISDELETE.ToString().Trim() == "True")
                            {
                                cbISDELETE.Checked = true;
                                lbDELETEOPERATOR.Text = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + ChFeeChequeEntity.DELETEOPERATOR.ToString().Trim().Replace("'", "''") + "'");
                                lbDELETECAUSE.Text = ChFeeChequeEntity.DELETECAUSE.ToString().Trim();
                                ibEnter.Disabled = true;
                                ibPrint.Disabled = true;
                                imgDel.Disabled = true;
                                getEnabled();
                            }
                            // A printed cheque cannot be submitted or printed again, and its
                            // inputs are locked; the delete button keeps whatever state was set
                            // before.
                            if (ChFeeChequeEntity.ISPRINT.ToString().Trim() == "True")
                            {
                                ibPrint.Disabled = true;
                                ibEnter.Disabled = true;
                                cbISPRINT.Checked = true;
                                getEnabled();
                            }
                            hd_comboPAYBANK.Value = ChFeeChequeEntity.PAYBANK.ToString().Trim();
                            tbPAYBANKACCOUNT.Text = ChFeeChequeEntity.PAYBANKACCOUNT.ToString().Trim();
                            tbPAYEEBANK.Text = ChFeeChequeEntity.PAYEEBANK.ToString().Trim();
                            tbPAYEEBANKACCOUNT.Text = ChFeeChequeEntity.PAYEEBANKACCOUNT.ToString().Trim();
                            tbPAYEEADR.Text = ChFeeChequeEntity.PAYEEADR.ToString().Trim();
                            if (ChFeeChequeEntity.ISAUDIT.ToString().Trim() == "True")
                            {
                                
                            }
                        }

                        break;
                }



                
            }
            // Runs on every request that reaches this point, postbacks included, so the three
            // client-side combo boxes are initialised after each render.
            Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>initComboCUSTOMERNAME();initComboCURRENCY();initComboPAYBANK();</script>");
        }





        protected string getBSNO()
        {
            // Builds a key of "che" followed by the GUID with its dashes removed: 3 + 32 hex
            // characters, 35 characters in all.
            string BSNO = System.Guid.NewGuid().ToString(); 
            BSNO = BSNO.Replace("-", "");
            BSNO = "che" + BSNO;
            return BSNO;
        }

        /// <summary>
        /// 设置文本框能否输入
        /// </summary>
        /// <returns></returns>
        protected void getEnabled()
        {
            // Sets the hidden isEnabled flag to "1" and disables every entry control. It is called
            // for deleted or printed cheques and for a settlement that has no positive amount.
            isEnabled.Value = "1";
            cbISPRINT.Enabled = false;
            cbISDELETE.Enabled = false;
            lbDELETECAUSE.Enabled = false;
            lbDELETEOPERATOR.Enabled = false;
            ddlCHEQUETYPE.Enabled = false;
            tbCHEQUEMAKETIME.Enabled = false;
            tbCHEQUEAMOUNT.Enabled = false;
            tbCHEQUENO.Enabled = false;
            // This one is an HTML control, so it is locked through Disabled rather than Enabled.
            tbMAKETIMEUPPER.Disabled = true;
            tbCHEQUECUSTNAME.Enabled = false;
            tbPAYBANKACCOUNT.Enabled = false;
            tbCHEQUEAMOUNTUPPER.Enabled = false;
            tbUNIT.Enabled = false;
            tbqw.Enabled = false;
            tbbw.Enabled = false;
            tbsw.Enabled = false;
            tbw.Enabled = false;
            tbq.Enabled = false;
            tbb.Enabled = false;
            tbs.Enabled = false;
            tby.Enabled = false;
            tbj.Enabled = false;
            tbf.Enabled = false;
            tbPURPOSE.Enabled = false;
            tbPASSWORD.Enabled = false;
            tbPAYEEBANK.Enabled = false;
            tbPAYEEBANKACCOUNT.Enabled = false;
            tbPAYEEADR.Enabled = false;
        }
        /// <summary>
        /// 提交事件
        /// </summary>
        protected void getEnter()
        {
            // Only amounts above zero go on to be saved. "0.00" or a negative value raises an
            // alert and saves nothing.
            if (decimal.Parse(tbCHEQUEAMOUNT.Text.Trim()) <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('开票金额必须大于0！');</script>");
            }
            else
            {
                bool res = false;
                // The mode is read back from ViewState because the field was reset for this
                // request.
                strHandleType = ViewState["strHandleType"].ToString();
                if (strHandleType.Equals("add"))
                {
                    res = getAdd();
                }
                else if (strHandleType.Equals("edit"))
                {
                    res = getEdit();
                }
                // After a successful save, print and delete become available and the mode becomes
                // edit, so a second submit updates the same GID instead of inserting it again.
                if (res)
                {
                    ibEnter.Disabled = false;
                    ibPrint.Disabled = false;
                    imgDel.Disabled = false;
                    ViewState["strHandleType"] = "edit";
                    strHandleType = ViewState["strHandleType"].ToString();
                    Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('成功提交！');</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "key4", "<script>alert('出错，请重新填写！');</script>");
                }
            }
           
        }

        private string CreateBillNO()
        {
            // The fixed width of the sequence gives bill numbers the shape BANKSHEAD + "CH" + year
            // + two-digit month + four digits.
            int iLength = 4; //数字序号DigitID长度
            string BillNO = "";

            string BANKSHEAD = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string sHead = BANKSHEAD + "CH";
            FeeDoDA FeeDoDA = new FeeDoDA();
            DateTime dtServer = FeeDoDA.getServerDateTime();
            string strYear = dtServer.Year.ToString();
            // The month is padded to two digits, so month 3 becomes "03".
            string strMonth = dtServer.Month.ToString().Length < 2 ? "0" + dtServer.Month.ToString() : dtServer.Month.ToString();
            string YYYYMM = strYear + strMonth;
            string sTmp = sHead + YYYYMM;
            // Fetches the highest existing bill number with this prefix and month. The descending
            // text sort gives the numeric maximum because the sequence part is zero-padded to a
            // fixed width.
            string sBillTop = " SELECT TOP 1 BILLNO FROM  (SELECT BILLNO FROM ch_fee_cheque WHERE BILLNO LIKE '" + sHead.Replace("'", "''") + YYYYMM + "%') as A ORDER BY BILLNO DESC";
            DataTable dtBillTop = FeeDoDA.GetExcuteSql(sBillTop).Tables[0];
            ArrayList alString = new ArrayList();  //序号生成数组（从右向左）
            //初始化数字长度
            for (int i = 0; i < iLength; i++)
            {
                alString.Add(0);
            }
            string strID = "";
            #region 获取最大提单号并生成新的提单号
            if (dtBillTop.Rows.Count > 0)
            {
                string strBillTop = dtBillTop.Rows[0][0].ToString();
                // Keeps only the tail after prefix, year and month. When that tail is four
                // characters, its leading zeros are stripped one at a time, and setting i to -1
                // restarts the scan at index 0 after each removal, e.g. "0042" → "042" → "42".
                if (strBillTop.IndexOf(sTmp) >= 0)
                {
                    strBillTop = strBillTop.Substring(sTmp.Length, strBillTop.Length - sTmp.Length);
                    if (strBillTop.Length == iLength)
                    {
                        for (int i = 0; i < strBillTop.Length; i++)
                        {
                            if (strBillTop[i].ToString().IndexOf("0") == 0)
                            {
                                strBillTop = strBillTop.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // The next number is written into the four slots from the right. For example, 42
                // becomes 43, the slots read 0,0,4,3, and the sequence is "0043".
                int id = int.Parse(strBillTop);
                id++;
                string newNO = id.ToString();
                int iArray = alString.Count - 1;
                for (int i = newNO.Length - 1; i >= 0; i--)
                {
                    alString[iArray] = newNO[i];
                    iArray--;
                }
            }
            else
            {
                // No bill exists yet for this prefix and month, so only the last slot is set to 1,
                // giving "0001".
                int iLast = int.Parse(alString[alString.Count - 1].ToString());
                alString[alString.Count - 1] = (iLast + 1).ToString();
            }
            #endregion
            for (int i = 0; i < alString.Count; i++)
            {
                strID = strID + alString[i].ToString();
            }
            // The parts are joined, for example BANKSHEAD + "CH" + year + "03" + "0043".
            BillNO = sHead + YYYYMM + strID;
            return BillNO;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <returns></returns>
        protected bool getAdd()
        {
            // Reuses the GID made in Page_Load, so the saved record matches hdGid.
            ChFeeChequeEntity.GID = ViewState["GID"].ToString().Trim();
            string CORPID = T_ALL_DA.GetCORPID(strUserID);
            // The next cheque number is the lowest CHEQUENUM among items that are not deleted,
            // locked or made out, in books that are not deleted or locked and that belong to the
            // user's CORPID in the chosen currency. The number is also shown in the form.
            tbCHEQUENO.Text = T_ALL_DA.GetStrSQL("CHEQUENUM", "select top 1 CHEQUENUM from ch_fee_chequeitems where ISDELETE='False' and ISLOCK=0 and ISMAKEOUT='False' and BOOKID in("
                +"select GID from ch_fee_chequebooks where ISDELETE='False' and ISLOCK='False' and COMPANYID='" + CORPID + "' and CURRENCY='" + hd_comboCURRENCY.Value.ToString().Trim().Replace("'", "''") + "') order by CHEQUENUM");
            ChFeeChequeEntity.CHEQUENO = tbCHEQUENO.Text.Trim();
            // The bill number is generated only at save time, so it reflects the bills that exist
            // at that moment.
            ChFeeChequeEntity.BILLNO = CreateBillNO();
            ChFeeChequeEntity.PAYSETTLEBILLNO = "";
            if (ViewState["PAYSETTLEBILLNO"] != null)
            {
                ChFeeChequeEntity.PAYSETTLEBILLNO = ViewState["PAYSETTLEBILLNO"].ToString().Trim();
            }
            ChFeeChequeEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.ToString().Trim();
            ChFeeChequeEntity.CHEQUECUSTNAME = tbCHEQUECUSTNAME.Text.Trim();
            ChFeeChequeEntity.YEAR = "";
            ChFeeChequeEntity.MONTH = "";
            ChFeeChequeEntity.DAY = "";
            ChFeeChequeEntity.YEARUPPER = "";
            ChFeeChequeEntity.MONTHUPPER = "";
            ChFeeChequeEntity.DAYUPPER = "";
            ChFeeChequeEntity.MAKETIMEUPPER = "";
            // For a date in yyyy-MM-dd form, YEAR is the first four characters, MONTH is the text
            // between the first and last dash, and DAY is what follows the last dash. Without a
            // date, all of these stay empty.
            if (tbCHEQUEMAKETIME.Text.Trim() != "")
            {
                string tmp = tbCHEQUEMAKETIME.Text.Trim();
                ChFeeChequeEntity.CHEQUEMAKETIME = DateTime.Parse(tmp);
                int i = tmp.IndexOf("-");
                int j = tmp.LastIndexOf("-");
                ChFeeChequeEntity.YEAR = tmp.Substring(0, 4);
                ChFeeChequeEntity.MONTH = tmp.Substring(i + 1, j - i - 1);
                ChFeeChequeEntity.DAY = tmp.Substring(j + 1);
                // The written-out date comes from a hidden field. YEARUPPER is the text before 年,
                // MONTHUPPER the text between 年 and the last 月, and DAYUPPER the rest after 月
                // without its final character.
                tmp = hd_tbMAKETIMEUPPER.Value.Trim();
                ChFeeChequeEntity.MAKETIMEUPPER = tmp;
                i = tmp.IndexOf("年");
                j = tmp.LastIndexOf("月");
                ChFeeChequeEntity.YEARUPPER = tmp.Substring(0, i);
                ChFeeChequeEntity.MONTHUPPER = tmp.Substring(i + 1, j - i - 1);
                ChFeeChequeEntity.DAYUPPER = tmp.Substring(j + 1, tmp.Length - j - 2);
            }
           
            ChFeeChequeEntity.PURPOSE = tbPURPOSE.Text.Trim();
            ChFeeChequeEntity.PASSWORD = tbPASSWORD.Text.Trim();
            ChFeeChequeEntity.CHEQUECURRENCY = hd_comboCURRENCY.Value.ToString().Trim();
            ChFeeChequeEntity.CHEQUETYPE = int.Parse(ddlCHEQUETYPE.Text.Trim());
            ChFeeChequeEntity.CHEQUEAMOUNT = decimal.Parse(tbCHEQUEAMOUNT.Text.Trim());
            // The amount in words and each digit place come from the hd_ hidden fields, not from
            // the visible text boxes. The three highest places are always saved empty.
            ChFeeChequeEntity.CHEQUEAMOUNTUPPER = hd_tbCHEQUEAMOUNTUPPER.Value.ToString().Trim();
            ChFeeChequeEntity.BAIYI = "";
            ChFeeChequeEntity.SHIYI = "";
            ChFeeChequeEntity.YI = "";
            ChFeeChequeEntity.QIANWAN = hd_tbqw.Value.ToString().Trim();
            ChFeeChequeEntity.BAIWAN = hd_tbbw.Value.ToString().Trim();
            ChFeeChequeEntity.SHIWAN = hd_tbsw.Value.ToString().Trim();
            ChFeeChequeEntity.WAN = hd_tbw.Value.ToString().Trim();
            ChFeeChequeEntity.QIAN = hd_tbq.Value.ToString().Trim();
            ChFeeChequeEntity.BAI = hd_tbb.Value.ToString().Trim();
            ChFeeChequeEntity.SHI = hd_tbs.Value.ToString().Trim();
            ChFeeChequeEntity.YUAN = hd_tby.Value.ToString().Trim();
            ChFeeChequeEntity.JIAO = hd_tbj.Value.ToString().Trim();
            ChFeeChequeEntity.FEN = hd_tbf.Value.ToString().Trim();
            ChFeeChequeEntity.UNIT = hd_tbUNIT.Value.ToString().Trim();
            // A new cheque always starts as not deleted, not printed and not audited, and its
            // creator is also recorded as the last modifier.
            ChFeeChequeEntity.ISDELETE = false;
            ChFeeChequeEntity.DELETEOPERATOR = lbDELETEOPERATOR.Text;
            ChFeeChequeEntity.DELETECAUSE = lbDELETECAUSE.Text;
            ChFeeChequeEntity.ISPRINT = false;
            ChFeeChequeEntity.PAYBANK = hd_comboPAYBANK.Value.ToString().Trim();
            ChFeeChequeEntity.PAYBANKACCOUNT = tbPAYBANKACCOUNT.Text.Trim();
            ChFeeChequeEntity.PAYEEBANK = tbPAYEEBANK.Text.Trim();
            ChFeeChequeEntity.PAYEEBANKACCOUNT = tbPAYEEBANKACCOUNT.Text.Trim();
            ChFeeChequeEntity.PAYEEADR = tbPAYEEADR.Text.Trim();
            ChFeeChequeEntity.ISAUDIT = false;
            ChFeeChequeEntity.AUDITOPERATOR = "";
            ChFeeChequeEntity.CREATEUSER = strUserID;
            ChFeeChequeEntity.MODIFIEDUSER = strUserID;
            // A positive row count from InserInfo counts as success. The switch to edit mode here
            // is repeated by getEnter.
            int result = ChFeeChequeDA.InserInfo(ChFeeChequeEntity);
            if (result > 0)
            {
                ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        protected bool getEdit()
        {
            // Updates the record keyed by the page's GID. Only the fields set below are assigned,
            // so the cheque number, bill number, settlement link and status flags are not filled
            // here.
            ChFeeChequeEntity.GID = ViewState["GID"].ToString().Trim();
            
            ChFeeChequeEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.ToString().Trim();
            ChFeeChequeEntity.CHEQUECUSTNAME = tbCHEQUECUSTNAME.Text.Trim();
            ChFeeChequeEntity.YEAR = "";
            ChFeeChequeEntity.MONTH = "";
            ChFeeChequeEntity.DAY = "";
            ChFeeChequeEntity.YEARUPPER = "";
            ChFeeChequeEntity.MONTHUPPER = "";
            ChFeeChequeEntity.DAYUPPER = "";
            ChFeeChequeEntity.MAKETIMEUPPER = "";
            if (tbCHEQUEMAKETIME.Text.Trim() != "")
            {
                // Splits the date the same way getAdd does. Convert.ToDateTime parses the text
                // like DateTime.Parse, using the current culture.
                string tmp = tbCHEQUEMAKETIME.Text.Trim();
                ChFeeChequeEntity.CHEQUEMAKETIME = Convert.ToDateTime(tmp);
                int i = tmp.IndexOf("-");
                int j = tmp.LastIndexOf("-");
                ChFeeChequeEntity.YEAR = tmp.Substring(0, 4);
                ChFeeChequeEntity.MONTH = tmp.Substring(i + 1, j - i - 1);
                ChFeeChequeEntity.DAY = tmp.Substring(j + 1);
                tmp = hd_tbMAKETIMEUPPER.Value.Trim();
                ChFeeChequeEntity.MAKETIMEUPPER = tmp;
                i = tmp.IndexOf("年");
                j = tmp.LastIndexOf("月");
                ChFeeChequeEntity.YEARUPPER = tmp.Substring(0, i);
                ChFeeChequeEntity.MONTHUPPER = tmp.Substring(i + 1, j - i - 1);
                ChFeeChequeEntity.DAYUPPER = tmp.Substring(j + 1, tmp.Length - j - 2);
            }

            ChFeeChequeEntity.PURPOSE = tbPURPOSE.Text.Trim();
            ChFeeChequeEntity.PASSWORD = tbPASSWORD.Text.Trim();
            ChFeeChequeEntity.CHEQUECURRENCY = hd_comboCURRENCY.Value.ToString().Trim();
            ChFeeChequeEntity.CHEQUETYPE = int.Parse(ddlCHEQUETYPE.Text.Trim());
            ChFeeChequeEntity.CHEQUEAMOUNT = decimal.Parse(tbCHEQUEAMOUNT.Text.Trim());
            ChFeeChequeEntity.CHEQUEAMOUNTUPPER = hd_tbCHEQUEAMOUNTUPPER.Value.ToString().Trim();
            ChFeeChequeEntity.BAIYI = "";
            ChFeeChequeEntity.SHIYI = "";
            ChFeeChequeEntity.YI = "";
            ChFeeChequeEntity.QIANWAN = hd_tbqw.Value.ToString().Trim();
            ChFeeChequeEntity.BAIWAN = hd_tbbw.Value.ToString().Trim();
            ChFeeChequeEntity.SHIWAN = hd_tbsw.Value.ToString().Trim();
            ChFeeChequeEntity.WAN = hd_tbw.Value.ToString().Trim();
            ChFeeChequeEntity.QIAN = hd_tbq.Value.ToString().Trim();
            ChFeeChequeEntity.BAI = hd_tbb.Value.ToString().Trim();
            ChFeeChequeEntity.SHI = hd_tbs.Value.ToString().Trim();
            ChFeeChequeEntity.YUAN = hd_tby.Value.ToString().Trim();
            ChFeeChequeEntity.JIAO = hd_tbj.Value.ToString().Trim();
            ChFeeChequeEntity.FEN = hd_tbf.Value.ToString().Trim();
            ChFeeChequeEntity.UNIT = hd_tbUNIT.Value.ToString().Trim();
            ChFeeChequeEntity.PAYBANK = hd_comboPAYBANK.Value.ToString().Trim();
            ChFeeChequeEntity.PAYBANKACCOUNT = tbPAYBANKACCOUNT.Text.Trim();
            ChFeeChequeEntity.PAYEEBANK = tbPAYEEBANK.Text.Trim();
            ChFeeChequeEntity.PAYEEBANKACCOUNT = tbPAYEEBANKACCOUNT.Text.Trim();
            ChFeeChequeEntity.PAYEEADR = tbPAYEEADR.Text.Trim();

            // Only the modifier is stamped; the creator is left as stored.
            ChFeeChequeEntity.MODIFIEDUSER = strUserID;
            // Success means UpdateInfo reported at least one affected row.
            int result = ChFeeChequeDA.UpdateInfo(ChFeeChequeEntity);
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public bool IsNumeric(string s)
        {
            // Returns true only when int.Parse accepts the text. For example, "12" gives true,
            // while "1.5", "abc" or null give false; the parsed value is discarded.
            int num = 0;
            bool res = true;
            try
            {
                num = int.Parse(s);
            }
            catch
            {
                num = 0;
                res = false;
            }
            return res;
        }
    }

}

/*
 * Shows a pay application and settles it on request. When the query has an id, the page loads the
 * application, maps its numeric status to a label and fills the form fields. The billno, mod and
 * session user values go into hidden fields. When the posted h_settle value is 1, the page loads
 * the fee links for the bill number and marks the matching application settled. It builds a new
 * settlement record from the application's amounts and sends them all to SettleFeePayApplication
 * in one call. The settle branch runs last because it reads the company id, the user id, h_billno
 * and the refilled form fields.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Settlements
{
    public partial class CommonPayApplicationSettlement : System.Web.UI.Page
    {
        /// <summary>
        /// These hold session values (user, display name, company, department) and query values.
        /// Each stays null when its source key is absent.
        /// </summary>
        private string strAppID, strBillNO, strUserID, strModuleName, strCompanyID, strShowName, strDeptName;
        private int iSettleStatus = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session key is read on its own, so a missing key leaves only that field null
            // and the page still loads.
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

            if (Request.QueryString["id"] != null)
            {
                strAppID = Request.QueryString["id"].ToString();
                this.h_id.Value = strAppID;

                FeePaySettleApplicationDA faDA = new FeePaySettleApplicationDA();
                FeePayApplicationEntity fEntity = new FeePayApplicationEntity();
                // The code treats a null GID on the returned entity as no application found.
                fEntity = faDA.GetFeePayApplicationByGID(strAppID);

                if (fEntity.GID != null)
                {
                    int iStatus = fEntity.BillStatus;
                    string strStatus = "";

                    // Codes 1 to 6 each have their own label. Any other value, such as 0 or 7,
                    // shows the default label.
                    switch (iStatus)
                    {
                        case 1:
                            strStatus = "未提交";
                            break;
                        case 2:
                            strStatus = "已提交";
                            break;
                        case 3:
                            strStatus = "审批中";
                            break;
                        case 4:
                            strStatus = "已结算";
                            break;
                        case 5:
                            strStatus = "部分结算";
                            break;
                        case 6:
                            strStatus = "审核驳回";
                            break;
                        default:
                            strStatus = "已审批";
                            break;
                    }

                    this.txt_billStatus.Value = strStatus;
                    // Uses the default DateTime format. The settle branch later parses this same
                    // text back.
                    this.txt_applyTime.Value = fEntity.ApplyTime.ToString();

                    UserDA uda = new UserDA();
                    UserEntity uEntity = new UserEntity();
                    // The applicant field holds a user id, which is resolved here to that user's
                    // display name.
                    uEntity = uda.GetUserSignByID(fEntity.Applicant);

                    this.txt_applicant.Value = uEntity.ShowName;
                    this.txt_customerName.Value = fEntity.CustomerName;
                    this.txt_chequePayable.Value = fEntity.ChequePayable;
                    this.sel_settlemode.Value = fEntity.SettleType.ToString();
                    // An unset payable date comes back as DateTime.MinValue and is shown as an
                    // empty field rather than as a year-0001 date.
                    this.txt_payableDate.Value = fEntity.PayableTime == System.DateTime.MinValue ? "" : fEntity.PayableTime.ToString("yyyy-MM-dd");
                    this.txt_remark.Value = fEntity.Remark;
                }
            }

            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
                // h_billno is the copy that the settle branch reads.
                this.txt_billNO.Value = strBillNO;
                this.h_billno.Value = strBillNO;
            }

            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString();
                this.h_mod.Value = strModuleName;
            }

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                this.h_user.Value = strUserID;
            }

            // Runs whenever the posted h_settle is non-empty. int.Parse throws FormatException if
            // the text is not an integer.
            if (!this.h_settle.Value.Trim().Equals(""))
            {
                int iresult = 0;
                iSettleStatus = int.Parse(this.h_settle.Value.Trim());
                if (iSettleStatus == 1) //结算
                {
                    string strBillNO = this.h_billno.Value.Trim();

                    EntityDA.FeeDoDA fdda = new FeeDoDA();
                    IList<FeeDoEntity> dolist = new List<FeeDoEntity>();
                    // These are the fee link rows for the bill. With none, nothing is settled,
                    // iresult stays 0 and the button stays enabled.
                    dolist = fdda.GetFeeDoByBillNO(strBillNO);

                    //单据及费用明细
                    if (dolist.Count > 0)
                    {
                        FeePayApplicationEntity fpEntity = new FeePayApplicationEntity();

                        FeePaySettleApplicationDA fffDA = new FeePaySettleApplicationDA();
                        fpEntity = fffDA.GetFeePayApplicationByBillNO(strBillNO, strCompanyID); //对应的付款申请单

                        FeeSettlementEntity feeSettleEntity = new FeeSettlementEntity();

                        // 加载付款单对象
                        if (fpEntity.GID != null)
                        {
                            // The full applied amount is settled at once: the settle amounts copy
                            // the applied RMB, USD and rate.
                            fpEntity.SettleRMB = fpEntity.AmountRMB;
                            fpEntity.SettleUSD = fpEntity.AmountUSD;
                            fpEntity.SettleRate = fpEntity.Rate;
                            fpEntity.SettleUser = strUserID;

                            // Empty text and text containing 0001 are skipped, so a MinValue
                            // ApplyTime is never saved as the settle time. Because the id block
                            // ran first, this field holds the stored ApplyTime text whenever the
                            // query has an id.
                            if (this.txt_applyTime.Value.Trim() != "" && this.txt_applyTime.Value.Trim().IndexOf("0001") < 0)
                            {
                                fpEntity.SettleTime = DateTime.Parse(this.txt_applyTime.Value.Trim());
                            }
                            // Status 4 is the settled label in the status switch above.
                            fpEntity.BillStatus = 4;

                            //创建结算对象

                            feeSettleEntity.GID = System.Guid.NewGuid().ToString();
                            feeSettleEntity.BillNO = strBillNO;
                            feeSettleEntity.SettleMode = 2;
                            // When the query has an id, the id block has already refilled this
                            // field from the stored application.
                            feeSettleEntity.CustomerName = this.txt_customerName.Value.Trim();
                            feeSettleEntity.AmountRMB = fpEntity.AmountRMB;
                            feeSettleEntity.Rate = fpEntity.Rate;
                            feeSettleEntity.AmountUSD = fpEntity.AmountUSD;
                            feeSettleEntity.BillType = 2; //结算单的类型：1：应收 2：应付
                            feeSettleEntity.SettleUser = strUserID;
                            feeSettleEntity.BillStatus = 1; //单据状态
                            feeSettleEntity.CompanyID = strCompanyID;
                            feeSettleEntity.AuditUser = strUserID; //审核人

                            // The currency is USD whenever AmountUSD is non-zero, otherwise RMB.
                            // Example: RMB 500 with USD 0 gives RMB, and accounts and AHSR money
                            // of 500. RMB 500 with USD 80 gives USD and 80. Prepay, financial and
                            // advance money are always 0, and every rate is the application's
                            // rate.
                            feeSettleEntity.ACCOUNTS_CURRENCY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? "RMB" : "USD";
                            feeSettleEntity.ACCOUNTS_RATE = feeSettleEntity.Rate;
                            feeSettleEntity.ACCOUNTS_MONEY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? feeSettleEntity.AmountRMB : feeSettleEntity.AmountUSD;

                            feeSettleEntity.PREPAY_CURRENCY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? "RMB" : "USD";
                            feeSettleEntity.PREPAY_RATE = feeSettleEntity.Rate;
                            feeSettleEntity.PREPAY_MONEY = Convert.ToDecimal(0.0);

                            feeSettleEntity.AHSR_CURRENCY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? "RMB" : "USD";
                            feeSettleEntity.AHSR_RATE = feeSettleEntity.Rate;
                            feeSettleEntity.AHSR_MONEY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? feeSettleEntity.AmountRMB : feeSettleEntity.AmountUSD;

                            feeSettleEntity.FINANCIAL_CURRENCY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? "RMB" : "USD";
                            feeSettleEntity.FINANCIAL_RATE = feeSettleEntity.Rate;
                            feeSettleEntity.FINANCIAL_MONEY = Convert.ToDecimal(0.0);

                            feeSettleEntity.ADVANCE_CURRENCY = (feeSettleEntity.AmountUSD == Convert.ToDecimal(0.0)) ? "RMB" : "USD";
                            feeSettleEntity.ADVANCE_RATE = feeSettleEntity.Rate;
                            feeSettleEntity.ADVANCE_MONEY = Convert.ToDecimal(0.0);


                        }

                        // 加载下单费用
                        EntityDA.FeeDA fda = new FeeDA();
                        IList<FeeEntity> orderFeelist = new List<FeeEntity>();
                        FeeEntity fEntity = new FeeEntity();

                        // Each link's fee is fetched by its id, one lookup per link.
                        foreach (FeeDoEntity p in dolist)
                        {
                            fEntity = new FeeEntity();
                            fEntity = fda.GetFeeByID(p.FeeID);
                            orderFeelist.Add(fEntity);
                        }

                        FeePaySettleApplicationDA ffdda = new FeePaySettleApplicationDA();

                        // The settlement record, the updated application and the fee links go over
                        // in one call together with the company and user. A positive result counts
                        // as success.
                        iresult = ffdda.SettleFeePayApplication(feeSettleEntity, fpEntity, dolist, strCompanyID, strUserID, null, null);
                    }

                    if (iresult > 0)
                    {
                        // Disabling the button and resetting h_settle to 0 means a later postback
                        // of this form does not settle again.
                        this.btn_settle.Disabled = true;
                        this.h_settle.Value = "0";
                    }
                }
            }

        }

    }
}

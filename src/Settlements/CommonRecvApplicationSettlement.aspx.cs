/*
 * Loads a fee receivable application into a settlement form and settles it on postback. Page_Load
 * first reads user, company and display values from session. When an id is in the query string, it
 * fills the form controls from that application. It copies the bill number and module from the
 * query string into visible and hidden fields. When the client sets the h_settle hidden field to
 * 1, it loads the bill's fee records and the application by bill number and company, builds a
 * settlement record, and settles them through FeeRecvSettleDA.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Collections; 
using System.Data.SqlClient; 
using System.Collections.Generic; 
using System.Web; 
using JsonHelper; 
using System.Data.OleDb;
namespace CalbeRo.Settlements
{
    public partial class CommonRecvApplicationSettlement : System.Web.UI.Page
    {
        /// <summary>
        /// Application id taken from the "id" query parameter.
        /// </summary>
        private String strAppID;
        private String strBillNO;

        /// <summary>
        /// Set from session USERID; it is recorded as settle user and audit user on the settlement.
        /// </summary>
        private String strUserID;

        private String strModuleName;
        /// <summary>
        /// Session company id; it limits the application lookup by bill number and is passed to the
        /// settle call.
        /// </summary>
        private String strCompanyID;
        private String strShowName;
        private String strDeptName;
        /// <summary>
        /// Parsed from h_settle on every load; only the value 1 starts a settlement.
        /// </summary>
        private int iSettleStatus = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if(Session["USERID"] != null)
            {
                  this.strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            } 
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                strAppID = Request.QueryString["id"].ToString();
                // Keeps the application id in a hidden field so it is posted back with the form.
                h_id.Value = strAppID;
                ChFeeRecvApplicationDA appDA = new ChFeeRecvApplicationDA();
                ChFeeRecvApplicationEntity model = new ChFeeRecvApplicationEntity();
                model = appDA.GetModel(strAppID);
                // Fills the controls only when the returned model has a GID.
                if (model.GID != null)
                {
                    int billStatus = model.BILLSTATUS;
                    String strStatus = "";
                    // Maps the numeric bill status to display text: 1 to 6 have their own labels,
                    // and any other value, such as 0 or 7, shows the default "已审批".
                    switch (billStatus)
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
                    txt_billStatus.Value = strStatus;
                    txt_applyTime.Value = model.APPLYTIME.ToString();
                    UserDA userDA = new UserDA();
                    // Resolves the applicant's user id to a display name through UserDA.
                    UserEntity userModel = userDA.GetUserSignByID(model.APPLICANT);
                    txt_applicant.Value = userModel.ShowName;
                    txt_customerName.Value = model.CUSTOMERNAME;
                    txt_chequePayable.Value = model.INVOICETITLE;
                    sel_settlemode.Value = model.SETTLETYPE.ToString();
                    // An unset receive time (DateTime.MinValue) shows as empty; otherwise only the
                    // date part is shown, as yyyy-MM-dd.
                    txt_payableDate.Value = model.RECVTIME == DateTime.MinValue ? "" : model.RECVTIME.ToString("yyyy-MM-dd");
                }

            }
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
                txt_billNO.Value = strBillNO;
                h_billno.Value = strBillNO;
            }
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString(); //模块
                h_mod.Value = strModuleName;
            }

            // Repeats the session user read so that the id also reaches the h_user hidden field.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                h_user.Value = strUserID;
            }


            // An empty h_settle skips settlement. A non-numeric value makes Int32.Parse throw a
            // FormatException.
            if (!h_settle.Value.Trim().Equals(""))
            {

                int iResult = 0;
                iSettleStatus = Int32.Parse(h_settle.Value.Trim());
                if (iSettleStatus == 1)
                { 
                    //执行结算操作
                    String strBillNO = h_billno.Value.Trim();
                    // The bill number comes from h_billno, which was refreshed from the "billno"
                    // query parameter earlier in this request.
                    FeeDoDA doDA = new FeeDoDA();
                    IList<FeeDoEntity> fees = new List<FeeDoEntity>();
                    fees = doDA.GetFeeDoByBillNO(strBillNO);
                    // With no fee records, iResult stays 0, so the button stays enabled and
                    // h_settle keeps its value.
                    if (fees.Count > 0)
                    {
                        ChFeeRecvApplicationEntity appModel = new ChFeeRecvApplicationEntity();
                        ChFeeRecvApplicationDA appDA = new ChFeeRecvApplicationDA();
                        // Looks the application up by bill number and company, not by the id used
                        // to fill the form.
                        appModel = appDA.GetModel(strBillNO, strCompanyID);
                        FeeSettlementEntity settleEntity = new FeeSettlementEntity();
                        // The settlement fields are filled only for a found application. The same
                        // GID check below skips the settle call otherwise.
                        if (appModel.GID != null)
                        {
                            // Settles the full amounts at the application's own rate.
                            appModel.SETTLERMB = appModel.AMOUNTRMB;
                            appModel.SETTLEUSD = appModel.AMOUNTUSD;
                            appModel.SETTLERATE = appModel.RATE;
                            appModel.SETTLEUSER = strUserID;
                            // Takes the settle time from the apply-time box, which was filled from
                            // model.APPLYTIME in this request. The time is skipped when the box is
                            // empty or contains "0001", the year DateTime.MinValue prints as.
                            if (txt_applyTime.Value.Trim() != "" && txt_applyTime.Value.Trim().IndexOf("0001") < 0)
                            {
                                appModel.SETTLETIME = DateTime.Parse(txt_applyTime.Value.Trim());
                            }
                            // Status 4 is the code that the status switch above labels "已结算".
                            appModel.BILLSTATUS = 4;
                            settleEntity.GID = Guid.NewGuid().ToString();
                            settleEntity.BillNO = strBillNO;
                            settleEntity.SettleMode = 2;
                            settleEntity.CustomerName = txt_customerName.Value.Trim();
                            settleEntity.AmountRMB = appModel.AMOUNTRMB;
                            settleEntity.Rate = appModel.RATE;
                            settleEntity.AmountUSD = appModel.AMOUNTUSD;
                            settleEntity.BillType = 2;
                            settleEntity.SettleUser = strUserID;
                            settleEntity.BillStatus = 1;
                            settleEntity.CompanyID = strCompanyID;
                            settleEntity.AuditUser = strUserID;
                            // Each currency bucket uses USD when AmountUSD is nonzero and RMB
                            // otherwise. For example, AmountUSD 0 and AmountRMB 500 give "RMB"
                            // with ACCOUNTS_MONEY 500. AmountUSD 80 gives "USD" with 80.
                            settleEntity.ACCOUNTS_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                            settleEntity.ACCOUNTS_RATE = settleEntity.Rate;
                            settleEntity.ACCOUNTS_MONEY = settleEntity.AmountUSD == 0 ? settleEntity.AmountRMB : settleEntity.AmountUSD;
                            settleEntity.PREPAY_CURRENCY = settleEntity.AmountUSD == 0 ? "RMB" : "USD";
                            settleEntity.PREPAY_RATE = settleEntity.Rate;
                            // Prepay, financial and advance money are always 0 here. Only the
                            // accounts and AHSR buckets carry the full amount.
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
                        }
                        FeeDA feeDA = new FeeDA();
                        IList<FeeEntity> entityfees = new List<FeeEntity>();
                        foreach (FeeDoEntity doEntity in fees)
                        {
                            FeeEntity model = new FeeEntity();
                            model = feeDA.GetFeeByID(doEntity.FeeID);
                            entityfees.Add(model);
                        }
                        FeeRecvSettleDA recvSettleDA = new FeeRecvSettleDA();
                        if (appModel.GID != null)
                        {
                            // Passes the FeeDo records of the bill, not the FeeEntity list built
                            // above, together with company and user. The last two arguments are
                            // null.
                            iResult = recvSettleDA.SettleFeeRecvApplication(settleEntity, appModel, fees, strCompanyID, strUserID, null, null);
                        }
                    }
                    // After a positive result, the button is disabled and h_settle is set to "0".
                    // A later postback then parses 0 and does not settle again.
                    if (iResult > 0)
                    {
                        btn_settle.Disabled = true;
                        h_settle.Value = "0";
                    }
                }
            }
        }
    }

}

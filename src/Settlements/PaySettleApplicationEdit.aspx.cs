/*
 * Fills a view of a payment settlement from the query string. Page_Load copies id, runsettleid and
 * checktype into hidden fields, and checktype then selects which record is loaded into the form.
 * Checktype 1 loads a run fee settlement through GetRunSettleApplicationInfo; any other or missing
 * checktype loads a payment application through GetPaySettlementApplicationInfo. Both loaders
 * write the same controls, so the form has the same layout whichever source is used.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Settlements
{
    public partial class PaySettleApplicationEdit : System.Web.UI.Page
    {

        private string strPaySettlementAppID;
        private string strRunSettleID;
        private string strCheckType;
        protected void Page_Load(object sender, EventArgs e)
        {

            // This runs on every request, including postbacks, so the hidden fields are set again
            // from the query string each time. A missing key leaves its hidden field unchanged.
            if (Request.QueryString["id"] != null)
            {
                strPaySettlementAppID = Request.QueryString["id"].ToString();
                h_paysettleappid.Value = strPaySettlementAppID;
            }
            if (Request.QueryString["runsettleid"] != null)
            {
                strRunSettleID = Request.QueryString["runsettleid"].ToString();
                h_runsettleid.Value = strRunSettleID;
            }

            if (Request.QueryString["checktype"] != null)
            {
                strCheckType = Request.QueryString["checktype"].ToString().Trim();
                h_checktype.Value = strCheckType; 
            }

            // checktype is trimmed before the comparison, so " 1 " also selects the run
            // settlement. When the id for the chosen branch is absent, nothing is loaded and the
            // controls keep their markup values.
            if (strCheckType == "1") 
            {
                if (strRunSettleID != null)
                {
                    GetRunSettleApplicationInfo(strRunSettleID);

                }
            }
            else
            {
                if (strPaySettlementAppID != null)
                {

                    GetPaySettlementApplicationInfo(strPaySettlementAppID);
                }
           
            }

        
        }

        private void GetRunSettleApplicationInfo(string tempRunSettleID)
        {
            RunFeeSettlementEntity runsettle = new RunFeeSettlementEntity();
            RunFeeSettlementDA runsettleda = new RunFeeSettlementDA();
            runsettle = runsettleda.GetRunFeeSettlementByGID(tempRunSettleID);
            // A null GID is treated as not found, and then no control is changed.
            if (runsettle.GID != null)
            {
                // The run settlement path fills no bill number, so both the visible box and the
                // hidden bill number are cleared.
                txt_billno.Value = "";
                h_billno.Value = "";

                h_customer.Value = runsettle.CustomerName;
                h_settletype.Value = runsettle.SettleType.ToString();

                txt_chequepayable.Value = runsettle.ChequeNo;

                UserEntity user = new UserEntity();
                UserDA userDA = new UserDA();
                // The name shown is the creator's ShowName. When no user matches, txt_applyuser
                // keeps its previous value.
                user = userDA.GetUserSignByID(runsettle.CreateUser);
                if (user.Gid != null)
                {
                    txt_applyuser.Value = user.ShowName;
                }
                txt_applytime.Value = runsettle.CreateTime.ToString();
                txt_remark.Value = runsettle.Remark;
                txt_rmb.Value = runsettle.AmountRMB.ToString();
                txt_usd.Value = runsettle.AmountUSD.ToString();


                // DateTime.MinValue marks an unset payable time and is shown as an empty box
                // instead of the minimum date.
                txt_payabletime.Value = runsettle.PayableTime == DateTime.MinValue ? "" : runsettle.PayableTime.ToString();

                // A null cheque number remark is shown as an empty string.
                txtCHEQUENUMREMARK.Text = runsettle.CHEQUENUMREMARK == null ? "" : runsettle.CHEQUENUMREMARK.ToString();
            }
        }

        private void GetPaySettlementApplicationInfo(string tempPaySettlementAppID)
        {
            FeePayApplicationEntity feepayapplyinfo = new FeePayApplicationEntity();
            FeePaySettleApplicationDA feepayapplyda = new FeePaySettleApplicationDA();
            feepayapplyinfo = feepayapplyda.GetFeePayApplicationByGID(tempPaySettlementAppID);
            if (feepayapplyinfo.GID != null)
            {
                // Unlike the run settlement path, the bill number fills both the visible box and
                // the hidden field.
                txt_billno.Value = feepayapplyinfo.BillNO;
                h_billno.Value = feepayapplyinfo.BillNO;

                h_customer.Value = feepayapplyinfo.CustomerName;
                h_settletype.Value = feepayapplyinfo.SettleType.ToString();

                txt_chequepayable.Value = feepayapplyinfo.ChequePayable;

                UserEntity user = new UserEntity();
                UserDA userDA = new UserDA();
                // Here the Applicant field, rather than a creator, supplies the user whose
                // ShowName is shown.
                user = userDA.GetUserSignByID(feepayapplyinfo.Applicant);
                if (user.Gid != null)
                {
                    txt_applyuser.Value = user.ShowName;
                }
                txt_applytime.Value = feepayapplyinfo.ApplyTime.ToString();
                txt_remark.Value = feepayapplyinfo.Remark;
                txt_rmb.Value = feepayapplyinfo.AmountRMB.ToString();
                txt_usd.Value = feepayapplyinfo.AmountUSD.ToString();


                txt_payabletime.Value = feepayapplyinfo.PayableTime == DateTime.MinValue ? "" : feepayapplyinfo.PayableTime.ToString();

                txtCHEQUENUMREMARK.Text = feepayapplyinfo.CHEQUENUMREMARK == null ? "" : feepayapplyinfo.CHEQUENUMREMARK.ToString();
            }
        }

    }
}

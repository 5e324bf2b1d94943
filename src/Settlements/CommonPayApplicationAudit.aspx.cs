/*
 * Drives the audit page for a payment application bill. On each load it reads the company,
 * department and user from the session, and the bill id, bill number, module and operation type
 * from the query string, copying several of them into hidden fields for the page's script. When a
 * bill number is given, it loads that application and fills the remark, settle-customer and
 * cheque-number remark fields. If the posted hidden audit field holds 1, AcceptFeePayApply picks a
 * workflow by operation type and advances the current user's unfinished step on the bill.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.WorkFlow;

namespace CalbeRo.Settlements
{
    public partial class CommonPayApplicationAudit : System.Web.UI.Page
    {

        string strAppID; string strBillNO;
        string strUserID;
        string strModuleName;
        string strCompanyID;
        string strDeptName;
        /// <summary>
        /// Defaults to empty so the comparisons and ToLower calls in AcceptFeePayApply never run on
        /// null when the oplb query value is absent.
        /// </summary>
        string stroplb = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Session["COMPANYID"] != null)
            {
                strCompanyID = this.Session["COMPANYID"].ToString();
            }
            if (this.Session["DEPTNAME"] != null)
            {
                strDeptName = this.Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = this.Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                strAppID = Request.QueryString["id"].ToString();
                this.h_id.Value = strAppID;
            }
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
                this.h_billno.Value = strBillNO;
            }
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = this.Request.QueryString["mod"].ToString();
                this.h_mod.Value = strModuleName;
            }
            if (this.Session["USERID"] != null)
            {
                strUserID = this.Session["USERID"].ToString();
                this.h_user.Value = strUserID;
            }

            // Runs only when a billno query value was given; the lookup is scoped to the session
            // company, which stays null if COMPANYID is missing from the session.
            if (strBillNO != null)
            {
                FeePayApplicationEntity info = new FeePayApplicationEntity();
                FeePaySettleApplicationDA FeePaySettleApplicationDA = new FeePaySettleApplicationDA();
                info = FeePaySettleApplicationDA.GetFeePayApplicationByBillNO(strBillNO, strCompanyID);
                if (info != null)
                {
                    // Fields are copied only when the loaded entity has a GID, so an entity
                    // returned without one leaves the form fields unchanged.
                    if (info.GID != null)
                    {
                        this.txt_remark.Value = info.Remark;
                        this.h_settlecustomer.Value = info.CustomerName;
                        // A null cheque-number remark becomes an empty string so the input never
                        // receives null.
                        this.txt_CHEQUENUMREMARK.Value = info.CHEQUENUMREMARK == null ? "" : info.CHEQUENUMREMARK.ToString();
                    }
                }
            }
            // The page posts h_audit back to select an action, and only 1 triggers acceptance;
            // int.Parse throws if the trimmed value is not an integer.
            if (h_audit.Value.Trim() != "")
            {
                iAuditStatus = int.Parse(h_audit.Value.Trim());
            }
            if (iAuditStatus == 1)
            {
                AcceptFeePayApply();
            }
        }
        /// <summary>
        /// Starts at 0 on every request, so acceptance happens only on a request whose posted
        /// h_audit is 1.
        /// </summary>
        private Int32 iAuditStatus = 0;
        private void AcceptFeePayApply()
        {
            CalbeRo.WorkFlow.WorkFlowHelper workFlowHelper = new CalbeRo.WorkFlow.WorkFlowHelper();
            CalbeRo.Models.WorkFlowEntity workFlow = new CalbeRo.Models.WorkFlowEntity();
            // Maps the operation type to a workflow: op_Seae and op_Zenmerio match
            // case-sensitively, the others case-insensitively; an unmatched value keeps the new,
            // unfilled WorkFlowEntity created above, which still passes the null check below.
            if (stroplb == "op_Seae")
            {
                workFlow = workFlowHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Zenmerio")
            {
                workFlow = workFlowHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead") {
                workFlow = workFlowHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
            } else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out") {
                workFlow = workFlowHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
            }
            else if (stroplb.ToLower() == "op_apply") {
                workFlow = workFlowHelper.FindWorkFlow(CalbeRo.WorkFlow.WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
            }

            // Stays 0 unless a step is performed; only a result of 1 from DoWorkFlowStep counts as
            // completion here.
            Int32 state = 0;
            if (workFlow != null)
            {
                System.Collections.Generic.IList<CalbeRo.Models.WorkFlowDoEntity> workFlowdos = new System.Collections.Generic.List<CalbeRo.Models.WorkFlowDoEntity>();
                CalbeRo.EntityDA.WorkFlowDoDA WorkFlowDoDA = new CalbeRo.EntityDA.WorkFlowDoDA();
                workFlowdos = WorkFlowDoDA.GetAllWorkFlowDoByBillNO(workFlow.GID, strBillNO);
                if (workFlowdos.Count > 0)
                {
                    // Takes the first unfinished step assigned to the session user and stops after
                    // performing it, so at most one step advances per request; e.g. with steps for
                    // user A (finished) and user B (open), a request from B advances only B's
                    // step.
                    foreach (CalbeRo.Models.WorkFlowDoEntity worflowdo in workFlowdos)
                    {
                        if (worflowdo.Auditor == strUserID)
                        {
                            if (worflowdo.IsFinish == false)
                            {
                                state = workFlowHelper.DoWorkFlowStep(worflowdo, workFlow);
                                break;
                            }
                        }
                    }
                }
            }
            // On completion the accept button is disabled and an alert script is written into the
            // response.
            if (state == 1)
            {
                this.btn_accept.Disabled = true;
                Response.Write("<script>javascript:alert('审批完成')</script>");
            }
        }
        private void RejectFeePayApply()
        {

        }
    }


}

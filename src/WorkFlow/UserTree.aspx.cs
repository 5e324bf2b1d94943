/*
 * Fills an auditor picker for one workflow step. Each load reads the step id from the query
 * string, stores it in a hidden field and looks up the step. If the step is found with a GID, the
 * workflow id goes into a second hidden field. A non-blank auditor is then added as the only
 * option, labeled with the user's display name and valued by their GID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.WorkFlow
{
    public partial class UserTree : System.Web.UI.Page
    {
        private string strStepID;
        private string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["stepid"] != null)
            {
                strStepID = Request.QueryString["stepid"].ToString();
            }
            // Without a stepid query value, both hidden fields and the select keep whatever the
            // markup gives them.
            if (strStepID != null)
            {
                h_step.Value = strStepID;
                GetAuditor(strStepID);
            }
        }

        private void GetAuditor(string tempWorkFlowStepID)
        {
            WorkFlowStepDA stepDal = new WorkFlowStepDA();
            
            WorkFlowStepEntity workFlowStepEntity = stepDal.GetSimpleWorkFlowStepByID(tempWorkFlowStepID);
            if (workFlowStepEntity != null)
            {
                
                if (workFlowStepEntity.GID != null)
                {
                    h_workflow.Value = workFlowStepEntity.WorkFlowID;

                    if (workFlowStepEntity.Auditor.Trim() != "")
                    {
                        UserEntity user = (new UserDA()).GetUserSignByID(workFlowStepEntity.Auditor);
                        sel_auditor.Items.Add(new ListItem(user.ShowName, user.Gid));
                    }
                }
            }
        }

    }
}

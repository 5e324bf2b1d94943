/*
 * Adds or edits a workflow record; the lowercased handle query value ("add" or "edit") picks the
 * mode and flowid picks the record. Page_Load copies session and query values into fields on every
 * request. On the first load, InitWorkFlowInfo fills the type list and the form, either with the
 * current user and company or with the stored workflow. btn_enter_Click rejects a duplicate name
 * or description, then a second workflow of the same type in the company, and only then inserts or
 * updates. Results show as browser alerts, and a save also reloads the window that opened this
 * page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.WorkFlow
{
    public partial class Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load rebuilds this request state on every request, including postbacks, so
        /// btn_enter_Click sees the same values the first load used.
        /// </summary>
        String strUserID;
        String strShowName;
        String strHandle;
        String strWorkFlowID;
        string strCompanyID;
        string strDeptName;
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
                // Lowercased so "Add" or "EDIT" still match the exact comparisons below; a missing
                // handle leaves this null and the form is never filled.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["flowid"] != null)
            {
                strWorkFlowID = Request.QueryString["flowid"].ToString();
                // Copied to a hidden field, which btn_enter_Click reads back and passes to its
                // duplicate checks.
                h_workflowid.Value = strWorkFlowID;
            }
            // Filling only on the first load keeps what the user typed from being overwritten on
            // postback.
            if (strHandle != null && !IsPostBack)
            {
                InitWorkFlowInfo();
            }
        }

        private void InitWorkFlowInfo()
        {
            CompanyDA temp = new CompanyDA();
            IList<WorkFlowTypeEntity> tempWorkFlowTypes=new List<WorkFlowTypeEntity>();
            tempWorkFlowTypes = new WorkFlowTypeDA().GetAllWorkFlowType();
            // An empty type list leaves the select's existing items untouched.
            if(tempWorkFlowTypes.Count>0)
            {
                sel_workflowtype.Items.Clear();
                foreach(WorkFlowTypeEntity item in tempWorkFlowTypes)
                {
                    sel_workflowtype.Items.Add(new ListItem(item.Description, item.TypeNo.ToString()));
                }
            }
            // A new workflow shows the current user's name and company; the company id goes to
            // h_compid, which the save reads back.
            if (strHandle == "add")
            {
                txt_wfcreateuser.Value = strShowName;
                CompanyEntity tempCompany = temp.GetCompanyByID(strCompanyID);
                if (tempCompany != null)
                {
                    if (tempCompany.GID != null)
                    {
                        txt_company.Value = tempCompany.NAME;
                        h_compid.Value = tempCompany.GID;
                    }
                }
            }
            if (strHandle == "edit" && strWorkFlowID != null)
            {
                WorkFlowEntity tempWorkFlow = new WorkFlowEntity();
                WorkFlowDA temptemp = new WorkFlowDA();
                tempWorkFlow = temptemp.GetSingleWorkFlow(strWorkFlowID);
                // The form is only filled when the stored workflow has a GID; the creator's
                // display name comes from a separate user lookup by CreateUser.
                if (tempWorkFlow.GID != null)
                {
                    UserDA tempUserDA = new UserDA();
                    UserEntity tempUser = new UserEntity();
                    tempUser = tempUserDA.GetUserSignByID(tempWorkFlow.CreateUser);
                    txt_wfname.Value = tempWorkFlow.Name;
                    txt_wfdescription.Value = tempWorkFlow.Description;
                    txt_wfcreatetime.Value = tempWorkFlow.CreateTime.ToString();
                    txt_wfcreateuser.Value = tempUser.ShowName;
                    // Setting Value selects the option whose value is this type number, matching
                    // the TypeNo strings added above.
                    sel_workflowtype.Value = tempWorkFlow.Type.ToString();
                    CompanyEntity tempCompany = temp.GetCompanyByID(tempWorkFlow.CompanyID);
                    if (tempCompany != null)
                    {
                        if (tempCompany.GID != null)
                        {
                            txt_company.Value = tempCompany.NAME;
                            h_compid.Value = tempCompany.GID;
                        }
                    }

                }


            }
        }
        protected void btn_enter_Click(object sender, EventArgs e)
        {

            int insertResult = 0;
            String tempCompanyID = h_compid.Value.Trim();
            String tempWFName = Request.Form["txt_wfname"].ToString().Trim();
            String tempWFDescription = Request.Form["txt_wfdescription"].ToString().Trim();
            // The posted value is the selected option's TypeNo string, so int.Parse gives back
            // that number.
            int tempWorkFlowType = int.Parse(Request.Form["sel_workflowtype"].ToString());
            string tempWorkFlowID = "";
            tempWorkFlowID = h_workflowid.Value.Trim();
            WorkFlowDA addDA = new WorkFlowDA();
            // Name is checked before description, and each failure stops the save with a single
            // alert; both checks also receive the id from the hidden field.
            if (addDA.IsExistSameValueWorkFlow(WorkFlowCheckValueType.NAME, tempWFName, tempWorkFlowID))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('系统名称已存在,请重新填写');</script>");
            }
            else if (addDA.IsExistSameValueWorkFlow(WorkFlowCheckValueType.DESCRIPTION, tempWFDescription, tempWorkFlowID))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('显示名称已存在,请重新填写');</script>");
            }
            else
            {
                if (strHandle == "add")
                {
                    // Add mode passes 1 and an empty id to the company-and-type check; any
                    // positive count blocks the insert.
                    if (addDA.ExistSameWorkFlowInCompanyAndType(tempCompanyID,tempWorkFlowType,1,"") > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('已经存在相同类型的工作流,不能重复添加');</script>");
                    }
                    else { 
                    WorkFlowEntity tempWorkFlow = new WorkFlowEntity();
                    // A fresh GUID string becomes the key; Sort and State start at 0 and ModuleID
                    // is empty.
                    tempWorkFlow.GID = Guid.NewGuid().ToString();
                    tempWorkFlow.Name = tempWFName;
                    tempWorkFlow.Description = tempWFDescription;
                    tempWorkFlow.CompanyID = tempCompanyID;
                    tempWorkFlow.Sort = Convert.ToInt32(0);
                    tempWorkFlow.State = Convert.ToInt32(0);
                    tempWorkFlow.CreateUser = strUserID;
                    tempWorkFlow.Type = tempWorkFlowType;
                    tempWorkFlow.ModuleID = "";
                    insertResult = addDA.InsertWorkFlow(tempWorkFlow);
                    if (insertResult == 1)
                    {
                        txt_wfcreateuser.Value = strShowName;
                        // Disabling the button after a successful insert keeps another click on
                        // this page from adding a second record.
                        btn_enter.Enabled = false;
                        // Assigning the opener's href to itself reloads the window that opened
                        // this page so it shows the change.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('保存失败');</script>");
                    }}
                }
                else if (strHandle == "edit" && strWorkFlowID != null)
                {
                    // Edit mode passes 2 and the current id to the same check.
                    if (addDA.ExistSameWorkFlowInCompanyAndType(tempCompanyID, tempWorkFlowType, 2, tempWorkFlowID) > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('已经存在相同类型的工作流,不能重复添加');</script>");
                    }
                    else {
                    WorkFlowEntity tempWorkFlow = new WorkFlowEntity();
                    // The stored record is reloaded so fields the form does not carry, such as
                    // CreateUser and CreateTime, stay as loaded; Sort, State and ModuleID are
                    // still reset.
                    tempWorkFlow = addDA.GetSingleWorkFlow(strWorkFlowID);
                    tempWorkFlow.Name = tempWFName;
                    tempWorkFlow.Description = tempWFDescription;
                    tempWorkFlow.CompanyID = tempCompanyID;
                    tempWorkFlow.Sort = Convert.ToInt32(0);
                    tempWorkFlow.State = Convert.ToInt32(0);
                    tempWorkFlow.ModifiedUser = strUserID;
                    tempWorkFlow.Type = tempWorkFlowType;
                    tempWorkFlow.ModuleID = "";
                    insertResult = addDA.UpdateWorkFlow(tempWorkFlow);
                    if (insertResult == 1)
                    {
                        // Refilling from the saved record shows the stored values;
                        // InitWorkFlowInfo also rebuilds the type list.
                        InitWorkFlowInfo();
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('保存失败');</script>");
                    }
                     }
                }
            }
        }
    }
}

/*
 * Reads the session user and the handle, id and description query values into fields, and copies
 * the id into the hidden h_moduleid input. On the "edit" handle with an id present, it loads that
 * module through ModuleDA. The module is added to the sel_module dropdown only when its ParentID
 * is blank after trimming, shown by its description with its Gid as the value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo;

namespace CalbeRo.Modules
{
    public partial class ModuleManagement : System.Web.UI.Page
    {

        private String strHandle;
        private String strModuleGID;
        private String strUserID;
        private String strModuleDescription;
        /// <summary>
        /// Each field stays null when its query key is absent, and the edit branch below depends on
        /// both strHandle and strModuleGID being non-null.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                strModuleGID = Request.QueryString["id"].ToString();
                this.h_moduleid.Value = strModuleGID;
            }
            if (Request.QueryString["description"] != null)
            {
                strModuleDescription = Request.QueryString["description"].ToString();
            }
            

            if (strHandle != null)
            {
                if (strHandle == "edit" && strModuleGID != null)
                {
                    EntityDA.ModuleDA moduleDA = new EntityDA.ModuleDA();
                    Models.ModuleEntity moduleEntity = new Models.ModuleEntity();
                    moduleEntity = moduleDA.GetModuleByID(strModuleGID);
                    // Trim is called on ParentID, so the loaded module must carry a non-null
                    // ParentID. A module that has a parent adds nothing to the list.
                    if (moduleEntity.ParentID.Trim().Equals(""))
                    {
                        this.sel_module.Items.Add(new System.Web.UI.WebControls.ListItem(moduleEntity.ModuleDescription,moduleEntity.Gid));
                    }
                    
                }
            }
        }
    }
}

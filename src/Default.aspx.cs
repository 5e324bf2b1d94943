/*
 * Builds the signed-in user's navigation menu as an HTML nested list and writes it into a literal;
 * the page also shows the user's name and company from the session. Each top-level module becomes
 * a list item holding an inner list of its sub-modules, matched by ParentID against the parent's
 * Gid. All text goes through HTML encoding. A module with a URL becomes a link aimed at the "main"
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo
{
    /// <summary>
    /// 主页面: the signed-in user's menu, built from the modules that the user's actions reach
    /// (sys_module through user_action and action); each entry opens the module's page.
    /// </summary>
    public partial class _Default : PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // USERID must be in the session; without it ToString throws before anything renders.
            string strUserID = Session["USERID"].ToString();
            lbShowName.Text = HttpUtility.HtmlEncode(Convert.ToString(Session["SHOWNAME"]));
            lbCompanyName.Text = HttpUtility.HtmlEncode(Convert.ToString(Session["COMPANYNAME"]));

            ModuleDA moduleDA = new ModuleDA();
            List<ModuleEntity> parentModules = moduleDA.GetUserParentModule(strUserID);
            List<ModuleEntity> subModules = moduleDA.GetUserAllSubModules(strUserID);

            StringBuilder menu = new StringBuilder("<ul id=\"menu\">");
            // Every parent gets an inner list, even an empty one. Sub-modules whose ParentID
            // matches no parent do not appear.
            foreach (ModuleEntity parent in parentModules)
            {
                menu.Append("<li>").Append(ModuleLink(parent)).Append("<ul>");
                foreach (ModuleEntity sub in subModules)
                {
                    if (sub.ParentID == parent.Gid)
                    {
                        menu.Append("<li>").Append(ModuleLink(sub)).Append("</li>");
                    }
                }
                menu.Append("</ul></li>");
            }
            litMenu.Text = menu.Append("</ul>").ToString();
        }

        private string ModuleLink(ModuleEntity module)
        {
            // Uses the description, or the name only when the description is null; an empty
            // description gives empty link text.
            string name = HttpUtility.HtmlEncode(module.ModuleDescription ?? module.ModuleName);
            if (string.IsNullOrEmpty(module.ModuleUrl))
            {
                return name;
            }
            // ResolveUrl turns an app-relative "~/" path into a site path before it is
            // attribute-encoded.
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(module.ModuleUrl)) + "\" target=\"main\">" + name + "</a>";
        }
    }
}

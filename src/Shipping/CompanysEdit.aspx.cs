/*
 * Renders a complete HTML page for editing one company and writes it straight to the response.
 * Page_Load reads handle and id. DoGet then loads the sea-export modules, keeps only the one whose
 * Gid equals a fixed value, and calls GetTreeView, which fills the leftNav field with one menu
 * item per module and returns one script per module. Each script assigns a JavaScript array of
 * tree nodes, built by GetSubJs recursing through all submodules and serialising each node with
 * ConvertToJS. The page ends with a CreateTab call that opens the company info page in add or edit
 * mode.
 */
namespace CalbeRo.Shipping
{
    using CalbeRo.EntityDA;
    using CalbeRo.Filter;
    using CalbeRo.Models;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using System.Web.UI;

    public class CompanysEdit : Page
    {
        /// <summary>
        /// Holds the menu list items; GetTreeView writes them and DoGet reads them, so GetTreeView
        /// must run first within the request.
        /// </summary>
        private StringBuilder leftNav = new StringBuilder();
        private StringBuilder leftTree = new StringBuilder();
        private string strGID;
        private string strHandleType;
        private StringBuilder tmpLeftTree = new StringBuilder();

        /// <summary>
        /// Keeps only modules whose Gid equals the fixed string, in their original order. No match
        /// gives an empty list and so an empty menu.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            List<ModuleEntity> list = new List<ModuleEntity>();
            foreach (ModuleEntity entity in moduleEntites)
            {
                if (entity.Gid == "0791bbcc-8079-49de-8175-6063b9826ac1")
                {
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// Serialises one node as quoted-key JSON text. ChildNodes is always the string "null", a
        /// marker that GetSubJs later replaces with the child array.
        /// </summary>
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            // The id always gets a root prefix, so a Gid abcd becomes rootabcd.
            builder.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            builder.Append(",");
            builder.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            builder.Append(",");
            builder.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            builder.Append(",");
            builder.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck ? 1 : 0));
            builder.Append(",");
            builder.Append("\"complete\":1");
            builder.Append(",");
            builder.Append("\"isexpand\":" + (tempJSTreeEntity.IsExpand ? 1 : 0));
            builder.Append(",");
            // CheckState is written as a bare number, so it appears unquoted.
            builder.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            builder.Append(",");
            builder.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0));
            builder.Append(",");
            string setClasses = tempJSTreeEntity.SetClasses;
            if ((setClasses != null) && !setClasses.Equals(""))
            {
                // Classes keep only the text before the first dot, so save.gif gives save. A
                // result of one character or less, such as a from a.gif, leaves out the classes
                // key.
                int index = setClasses.IndexOf('.');
                setClasses = (index >= 0) ? setClasses.Substring(0, index) : setClasses;
                if (setClasses.Length > 1)
                {
                    builder.Append("\"classes\":\"" + setClasses + "\"");
                    builder.Append(",");
                }
            }
            builder.Append("\"ChildNodes\":\"null\"");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Builds one node for a module: hyphens are removed from its Gid, and the node is expanded
        /// and uncheckable. Its value is the click script the tree runs, and the result ends in a
        /// comma that callers trim.
        /// </summary>
        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            StringBuilder builder = new StringBuilder();
            JSTreeNodeEntity tempJsonNodeEntity = new JSTreeNodeEntity();
            tempJsonNodeEntity.Gid = tempEntity.Gid.Replace("-", "");
            tempJsonNodeEntity.Text = tempEntity.ModuleDescription;
            tempJsonNodeEntity.SetShowCheck = false;
            tempJsonNodeEntity.CheckState = 0;
            tempJsonNodeEntity.IsExpand = true;
            tempJsonNodeEntity.SetClasses = tempEntity.ModuleIcon;
            // ModuleUrl must be non-null, since Trim is called on it.
            string moduleUrl = tempEntity.ModuleUrl.Trim();
            // A ModuleUrl of # marks a node with no page, which gets a no-op script instead.
            if (!moduleUrl.Equals("#"))
            {
                moduleUrl = "../" + moduleUrl;
                // The URL is made relative with ../ and carries handle=edit plus the encoded
                // company id, so every page opened from the tree edits the same company. The
                // description goes inside a single-quoted JavaScript argument.
                tempJsonNodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "?handle=edit&id=" + EncodeQueryValue(this.strGID) + "');";
            }
            else
            {
                tempJsonNodeEntity.Value = "javascript:void(0);";
            }
            if (hasChild)
            {
                tempJsonNodeEntity.SetChildNode = 0;
                tempJsonNodeEntity.SetHasChild = true;
            }
            else
            {
                tempJsonNodeEntity.SetChildNode = 0;
                tempJsonNodeEntity.SetHasChild = false;
            }
            return (this.ConvertToJS(tempJsonNodeEntity) + ",");
        }

        /// <summary>
        /// Recursively builds the comma-joined node text for every entity whose ParentID equals
        /// parentGid. With an empty tempJSON it returns the children alone. Otherwise it returns
        /// tempJSON, the parent's own node, with its "null" marker replaced by [children]. Parent
        /// links must not form a cycle, or the recursion does not stop.
        /// </summary>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            foreach (ModuleEntity entity in tempEntities)
            {
                // Only the argument is trimmed here, whereas IsParent trims ParentID, so the two
                // can disagree when a ParentID has surrounding spaces.
                if (parentGid.Trim().Equals(entity.ParentID))
                {
                    string nodeJs;
                    bool hasChild = this.IsParent(tempEntities, entity.Gid);
                    nodeJs = this.GetNodeJs(entity, hasChild);
                    string subJs = "";
                    if (hasChild)
                    {
                        // The child's own node text is passed as tempJSON, so the call returns
                        // that node with its children nested inside, comma-terminated like a leaf.
                        subJs = this.GetSubJs(entity.Gid, tempEntities, nodeJs);
                        builder2.Append(subJs);
                    }
                    // If the recursion found no matching children, which can happen after the trim
                    // mismatch above, the node is emitted as a plain leaf so it is not lost.
                    if (subJs.Trim().Equals(""))
                    {
                        builder2.Append(nodeJs);
                    }
                }
            }
            // The trailing comma of the last piece is removed before nesting. For example, pieces
            // "A," and "B," become "A,B", and parent text P with ChildNodes "null" becomes P with
            // ChildNodes [A,B]. With no children an empty string is returned, even when tempJSON
            // is set.
            if (builder2.Length > 1)
            {
                string childJs = builder2.ToString();
                childJs = childJs.Substring(0, childJs.Length - 1);
                if (!tempJSON.Equals(""))
                {
                    tempJSON = tempJSON.Replace("\"null\"", "[" + childJs + "]");
                    builder.Append(tempJSON);
                    return builder.ToString();
                }
                builder.Append(childJs);
            }
            return builder.ToString();
        }

        /// <summary>
        /// For each module, appends a menu item to leftNav and collects the tree script from
        /// LeftTreeNodeData; only the concatenated scripts are returned.
        /// </summary>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            StringBuilder builder4 = new StringBuilder();
            foreach (ModuleEntity entity in tempEntities)
            {
                // Each item's id is nav plus the raw Gid, and clicking it calls selectmainMenu.
                this.leftNav.Append("<li id=\"nav" + entity.Gid + "\"");
                this.leftNav.Append(" title=\"" + entity.ModuleDescription + "\"");
                this.leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                this.leftNav.Append("<img src=\"../../images/icons/" + entity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                this.leftNav.Append(entity.ModuleDescription);
                this.leftNav.Append("</li>");
                builder2 = new StringBuilder();
                builder2.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + entity.Gid + "\">");
                builder2.Append("</div>");
                // Scripts are concatenated in module order, one script block per module.
                builder3.Append(this.LeftTreeNodeData(entity));
                builder.Append(builder2.ToString());
            }
            return builder3.ToString();
        }

        /// <summary>
        /// Returns true when any entity's trimmed ParentID equals strGID. It scans the whole list
        /// even after a match, and the comparison is case-sensitive.
        /// </summary>
        public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            bool flag = false;
            foreach (ModuleEntity entity in tempEntities)
            {
                if (entity.ParentID.Trim().Equals(strGID))
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns a script block that assigns a top-level JavaScript array, named root plus the
        /// module Gid without hyphens, holding the module's tree nodes.
        /// </summary>
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            ModuleDA moduleDA = new ModuleDA();
            List<ModuleEntity> tempEntities = moduleDA.GetSubModule(tempEntity.Gid);
            // Children are taken from all submodules, so GetSubJs can follow descendants at every
            // depth rather than only one level.
            List<ModuleEntity> allSubModules = moduleDA.GetAllSubModules();
            builder.Append("<script type=\"text/javascript\">");
            string tempRootGid = "root" + tempEntity.Gid.Replace("-", "");
            JSTreeNodeEntity rootNode = new JSTreeNodeEntity();
            rootNode.Gid = tempRootGid;
            rootNode.Value = tempEntity.Gid;
            rootNode.Text = tempEntity.ModuleDescription;
            rootNode.SetShowCheck = false;
            rootNode.CheckState = 0;
            rootNode.IsExpand = true;
            rootNode.SetChildNode = -1;
            rootNode.SetHasChild = true;
            StringBuilder nodesBuilder = new StringBuilder();
            StringBuilder builder4 = new StringBuilder();
            string tempJSON = this.GetSubJs(tempEntity.Gid, allSubModules, "");
            // A result of one character or less means there are no children. The module itself
            // then becomes the only node, and its URL opens without handle or id.
            if (tempJSON.Length > 1)
            {
                nodesBuilder.Append(tempJSON);
            }
            else
            {
                JSTreeNodeEntity leafNode = new JSTreeNodeEntity();
                leafNode.Gid = tempEntity.Gid.Replace("-", "");
                leafNode.Text = tempEntity.ModuleDescription;
                leafNode.SetShowCheck = false;
                leafNode.CheckState = 0;
                leafNode.IsExpand = false;
                leafNode.SetChildNode = 0;
                leafNode.SetClasses = tempEntity.ModuleIcon;
                string moduleUrl = tempEntity.ModuleUrl.Trim();
                if (!moduleUrl.Equals("#"))
                {
                    moduleUrl = "../" + moduleUrl;
                    leafNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "');";
                    leafNode.SetHasChild = true;
                }
                else
                {
                    leafNode.Value = "javascript:void(0);";
                    leafNode.SetHasChild = true;
                }
                nodesBuilder.Append(this.ConvertToJS(leafNode) + ",");
            }
            string nodesJson = nodesBuilder.ToString();
            // Removes the trailing comma left by the leaf fallback. GetSubJs output already has
            // none, and the else branch keeps the text as it is.
            if ((nodesJson.Length > 1) && nodesJson.EndsWith(","))
            {
                nodesJson = nodesJson.Substring(0, nodesJson.Length - 1);
            }
            else
            {
                nodesJson = nodesJson.Substring(0, nodesJson.Length);
            }
            // For example, a module Gid ab-cd with children X and Y emits rootabcd=[X,Y]; inside
            // the script tag.
            builder.Append(tempRootGid + "=[" + nodesJson + "];");
            builder.Append("</script>");
            return builder.ToString();
        }

        /// <summary>
        /// Builds the whole page in one StringBuilder and then replaces any buffered output with
        /// it. Without a handle the request is ended before anything is written.
        /// </summary>
        public void DoGet()
        {
            ModuleDA moduleDA = new ModuleDA();
            // Sea-export modules are fetched and then narrowed by ActionFilter to the single fixed
            // module.
            List<ModuleEntity> moduleEntites = this.ActionFilter(moduleDA.GetModuleByType(ModuleDA.ModuleType.SEAEXPORT));
            StringBuilder builder = new StringBuilder();
            // LeftTreeCssFilter reads the request to supply the browser name and version compared
            // below.
            LeftTreeCssFilter filter = new LeftTreeCssFilter(base.Page.Request);
            string version = filter.Version.Trim();
            string browserName = filter.BrowserName.ToLower().Trim();
            builder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            builder.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            // Only a browser reported as IE version 6.0 gets the default style folder; every other
            // browser, including non-IE ones, gets the IE8 folder.
            if (version.Equals("6.0") && browserName.Equals("ie"))
            {
                builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else
            {
                builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            builder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            builder.Append("<style type=\"text/css\">");
            builder.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            builder.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            builder.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            builder.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");
            builder.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            builder.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            builder.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            builder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            builder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
            builder.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");
            builder.Append("</head><body style=\"background-color:#ecf2ff\">");
            builder.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            builder.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            builder.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            builder.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
            builder.Append("<div class=\"btn-content\"><div class=\"btn-blank\"></div><div class=\"xbtn-img\" onclick=\"addPayRow()\">");
            builder.Append("<div class=\"btnimg\"><img src=\"../../images/icons/save.gif\" width=\"16px\" height=\"16px\" title=\"添加应收费用\"/></div></div></div>");
            builder.Append("</td>");
            builder.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            builder.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            builder.Append("<tr><td height=\"37\" valign=\"middle\">");
            builder.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            builder.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            builder.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            builder.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            builder.Append("</td></tr>");
            builder.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            builder.Append("</td></tr></table></td></tr>");
            builder.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
            builder.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            builder.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            builder.Append("</ul></li></ul>");
            builder.Append("<div id=\"tree\"></div><ul id=\"nav\">");
            // GetTreeView is called here, before leftNav is read on the next line, because it is
            // what fills leftNav.
            string treeScripts = this.GetTreeView(moduleEntites);
            builder.Append(this.leftNav.ToString());
            builder.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");
            builder.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");
            // The tree scripts are placed after the layout table, so the root arrays are defined
            // after the nav markup exists.
            builder.Append(treeScripts);
            if (this.strHandleType != null)
            {
                // Only handle edit with a non-empty id opens the info tab in edit mode; any other
                // handle value opens it with handle=add.
                if (this.strHandleType.Equals("edit") && !string.IsNullOrEmpty(this.strGID))
                {
                    builder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/CompanysInfo.aspx?handle=" + EncodeQueryValue(this.strHandleType) + "&id=" + EncodeQueryValue(this.strGID) + "');</script></body></html>");
                }
                else
                {
                    builder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/CompanysInfo.aspx?handle=add');</script></body></html>");
                }
            }
            else
            {
                // Response.End stops the request, so with no handle the built markup is never
                // written.
                base.Response.End();
            }
            // Clear discards anything already buffered, so the response holds only the built
            // markup.
            base.Response.Clear();
            base.Response.Write(builder.ToString());
        }

        /// <summary>
        /// HttpUtility.UrlEncode leaves apostrophes as they are, and these values go inside
        /// single-quoted CreateTab arguments, so apostrophes are also turned into %27. Null stays
        /// null and concatenates as nothing.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            return HttpUtility.UrlEncode(value).Replace("'", "%27");
        }

        /// <summary>
        /// Reads handle, trimmed and lower-cased, and id, then always calls DoGet to render the
        /// page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            HttpRequest request = base.Page.Request;
            new LeftTreeCssFilter(request);
            if (base.Request.QueryString["handle"] != null)
            {
                this.strHandleType = base.Request.QueryString["handle"].Trim().ToString().ToLower();
                // id is read only when handle is present, and DoGet uses it only in that case.
                if (base.Request.QueryString["id"] != null)
                {
                    this.strGID = base.Request.QueryString["id"].ToString().Trim();
                }
            }
            this.DoGet();
        }
    }
}

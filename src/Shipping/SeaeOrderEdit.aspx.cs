/*
 * Renders a complete HTML shell page for editing a sea-export order and writes it straight to the
 * response. Page_Load reads the handle, id and isAudit query values into fields, then calls DoGet,
 * which builds the whole page in one StringBuilder. The sea-export module list is narrowed by
 * ActionFilter, and GetTreeView turns each remaining module into a left-nav item, collected in the
 * leftNav field, plus a script block that declares a JavaScript array of tree nodes. GetSubJs
 * builds those arrays by recursing over all submodules by ParentID, using GetNodeJs and
 * ConvertToJS for each node's object text. The page ends with a script that opens a first tab on
 * SeaeOrderInfo.aspx in edit or add mode.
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

    public class SeaeOrderEdit : Page
    {
        /// <summary>
        /// Filled by GetTreeView with one li per module, so DoGet must call GetTreeView before
        /// appending this builder or the nav list comes out empty.
        /// </summary>
        private StringBuilder leftNav = new StringBuilder();
        private StringBuilder leftTree = new StringBuilder();
        /// <summary>
        /// Trimmed id query value; stays null when the handle or id parameter is absent.
        /// </summary>
        private string strGID;
        /// <summary>
        /// Trimmed, lower-cased handle query value, so "Edit" and "edit" match alike; null means no
        /// handle was sent, and DoGet then ends the response.
        /// </summary>
        private string strHandleType;
        /// <summary>
        /// Trimmed isAudit query value, passed encoded into every tab URL the page builds.
        /// </summary>
        private string strISAudit;
        private StringBuilder tmpLeftTree = new StringBuilder();

        /// <summary>
        /// Returns a new list with only the modules whose Gid exactly equals the fixed GUID
        /// literal, in input order and with duplicates kept; an empty input or no match gives an
        /// empty list, and the input list is left unchanged.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            List<ModuleEntity> list = new List<ModuleEntity>();
            foreach (ModuleEntity entity in moduleEntites)
            {
                if (entity.Gid == "0791bbcc-8079-49de-8175-6063b9826ac2")
                {
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// Builds one tree node as object-literal text with keys in a fixed order, prefixing the id
        /// with "root"; for example Gid "ab12" with SetHasChild true gives
        /// {"id":"rootab12",...,"hasChildren":1,"ChildNodes":"null"}.
        /// </summary>
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            builder.Append(",");
            builder.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            builder.Append(",");
            builder.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            builder.Append(",");
            builder.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck ? 1 : 0));
            builder.Append(",");
            // complete and isexpand are written as 1 whatever the entity's IsExpand property
            // holds.
            builder.Append("\"complete\":1");
            builder.Append(",");
            builder.Append("\"isexpand\":1");
            builder.Append(",");
            builder.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            builder.Append(",");
            builder.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0));
            builder.Append(",");
            // The icon name is cut at its first dot, so "folder.gif" becomes the class "folder"; a
            // result of one character or less, such as "a.gif" giving "a" or ".png" giving "",
            // leaves out the classes key entirely.
            string setClasses = tempJSTreeEntity.SetClasses;
            if (((setClasses != null) && !setClasses.Equals("")))
            {
                int index = setClasses.IndexOf('.');
                if (index >= 0)
                {
                    setClasses = setClasses.Substring(0, index);
                }
                if (setClasses.Length > 1)
                {
                    builder.Append("\"classes\":\"" + setClasses + "\"");
                    builder.Append(",");
                }
            }
            // The quoted "null" is a placeholder: GetSubJs finds this exact quoted text and
            // replaces it with a bracketed array of child nodes.
            builder.Append("\"ChildNodes\":\"null\"");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Assembles the full page: head with stylesheets and scripts, a layout table holding the
        /// nav list, the per-module tree scripts, and a closing script that opens the first tab.
        /// </summary>
        public void DoGet()
        {
            ModuleDA moduleDa = new ModuleDA();
            List<ModuleEntity> list = this.ActionFilter(moduleDa.GetModuleByType(ModuleDA.ModuleType.SEAEXPORT));
            StringBuilder builder = new StringBuilder();
            LeftTreeCssFilter filter = new LeftTreeCssFilter(this.Page.Request);
            // The version and browser name pick the stylesheet folder: IE reporting version "6.0"
            // gets the default styles, every other combination gets the IE8 styles.
            string version = filter.Version.Trim();
            string strBrowserType = filter.BrowserName.ToLower().Trim();
            builder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            builder.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            if (version.Equals("6.0") && strBrowserType.Equals("ie"))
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
            // noConflict gives the $ name back to other scripts, so jQuery is reached through $j
            // from this point on.
            builder.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            builder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            builder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
            builder.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");
            builder.Append("</head><body style=\"background-color:#ecf2ff\">");
            builder.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            builder.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            builder.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            builder.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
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
            // Called before leftNav is read on the next line, because GetTreeView fills leftNav as
            // a side effect while returning the tree scripts.
            string str = this.GetTreeView(list);
            builder.Append(this.leftNav.ToString());
            builder.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");
            builder.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");
            builder.Append(str);
            // With no handle the response is ended here; "edit" with a non-empty id opens the edit
            // tab for that id, and any other handle, including "edit" without an id, opens the add
            // tab.
            if (this.strHandleType != null)
            {
                if ((this.strHandleType.Equals("edit") && (this.strGID != null) && !this.strGID.Equals("")))
                {
                    builder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaeOrderInfo.aspx?handle=" + EncodeQueryValue(this.strHandleType) + "&isAudit=" + EncodeQueryValue(this.strISAudit) + "&id=" + EncodeQueryValue(this.strGID) + "');</script></body></html>");
                }
                else
                {
                    builder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaeOrderInfo.aspx?handle=add&isAudit=" + EncodeQueryValue(this.strISAudit) + "');</script></body></html>");
                }
            }
            else
            {
                base.Response.End();
            }
            // Clear discards anything already buffered so that only the built page is sent.
            base.Response.Clear();
            base.Response.Write(builder.ToString());
        }

        /// <summary>
        /// Builds one child node with dashes stripped from its Gid; a "#" URL gives a no-op link,
        /// otherwise "../" is prefixed and the page's own isAudit and id are appended, e.g.
        /// "shipping/Fee.aspx" becomes
        /// "CreateTab('Fees','H','../shipping/Fee.aspx?handle=edit&amp;isAudit=1&amp;id=...');".
        /// </summary>
        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            StringBuilder builder = new StringBuilder();
            JSTreeNodeEntity tempJSTreeEntity = new JSTreeNodeEntity();
            tempJSTreeEntity.Gid = tempEntity.Gid.Replace("-", "");
            tempJSTreeEntity.Text = tempEntity.ModuleDescription;
            tempJSTreeEntity.SetShowCheck = false;
            tempJSTreeEntity.CheckState = 0;
            tempJSTreeEntity.IsExpand = false;
            tempJSTreeEntity.SetClasses = tempEntity.ModuleIcon;
            string moduleUrl = tempEntity.ModuleUrl.Trim();
            if (!moduleUrl.Equals("#"))
            {
                moduleUrl = "../" + moduleUrl;
                tempJSTreeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "?handle=edit&isAudit=" + EncodeQueryValue(this.strISAudit) + "&id=" + EncodeQueryValue(this.strGID) + "');";
            }
            else
            {
                tempJSTreeEntity.Value = "javascript:void(0);";
            }
            // Both branches set SetChildNode to 0; only SetHasChild differs.
            if (hasChild)
            {
                tempJSTreeEntity.SetChildNode = 0;
                tempJSTreeEntity.SetHasChild = true;
            }
            else
            {
                tempJSTreeEntity.SetChildNode = 0;
                tempJSTreeEntity.SetHasChild = false;
            }
            // The trailing comma lets callers join siblings by plain appending; GetSubJs and
            // LeftTreeNodeData strip the last one.
            return (this.ConvertToJS(tempJSTreeEntity) + ",");
        }

        /// <summary>
        /// Depth-first: each entity whose ParentID equals the trimmed parentGid becomes a node, and
        /// a node with children recurses with its own node text as tempJSON so that the child array
        /// is spliced into it.
        /// </summary>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            foreach (ModuleEntity entity in tempEntities)
            {
                if (parentGid.Trim().Equals(entity.ParentID))
                {
                    bool hasChild = this.IsParent(tempEntities, entity.Gid);
                    string nodeJs = this.GetNodeJs(entity, hasChild);
                    string str = "";
                    if (hasChild)
                    {
                        // The recursive result keeps the trailing comma of nodeJs, so a parent
                        // with children lines up with its plain siblings.
                        str = this.GetSubJs(entity.Gid, tempEntities, nodeJs);
                        builder2.Append(str);
                    }
                    // When the recursion produced nothing, the bare node text is used instead.
                    if (str.Trim().Equals(""))
                    {
                        builder2.Append(nodeJs);
                    }
                }
            }
            // A result of fewer than two characters counts as no children and returns an empty
            // string.
            if (builder2.Length > 1)
            {
                string str3 = builder2.ToString();
                // Removes the last node's trailing comma before wrapping; e.g. "{A},{B}," becomes
                // "{A},{B}".
                str3 = str3.Substring(0, str3.Length - 1);
                if (!tempJSON.Equals(""))
                {
                    // Swaps the parent's "null" placeholder for the bracketed children; a
                    // top-level call passes "" and gets the comma-separated sibling list
                    // unwrapped.
                    tempJSON = tempJSON.Replace("\"null\"", "[" + str3 + "]");
                    builder.Append(tempJSON);
                }
                else
                {
                    builder.Append(str3);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Adds one nav li per module to leftNav and returns the concatenated script blocks from
        /// LeftTreeNodeData for those modules.
        /// </summary>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            StringBuilder builder4 = new StringBuilder();
            foreach (ModuleEntity entity in tempEntities)
            {
                this.leftNav.Append("<li id=\"nav" + entity.Gid + "\"");
                this.leftNav.Append(" title=\"" + entity.ModuleDescription + "\"");
                this.leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                this.leftNav.Append("<img src=\"../../images/icons/" + entity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                this.leftNav.Append(entity.ModuleDescription);
                this.leftNav.Append("</li>");
                builder2 = new StringBuilder();
                builder2.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + entity.Gid + "\">");
                builder2.Append("</div>");
                builder3.Append(this.LeftTreeNodeData(entity));
                builder.Append(builder2.ToString());
            }
            return builder3.ToString();
        }

        /// <summary>
        /// Percent-encodes a query value and also turns apostrophes into %27, so the value cannot
        /// close the single-quoted JavaScript string the URL sits in.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            if (value == null)
            {
                // Concatenating a null adds no text, so a missing isAudit produces
                // "isAudit=&id=...".
                return null;
            }
            return Uri.EscapeDataString(value).Replace("'", "%27");
        }

        /// <summary>
        /// Scans the whole list and returns true if any entity's trimmed ParentID equals strGID; an
        /// empty list gives false.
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
        /// Returns a script block that assigns the module's node array to a variable named "root"
        /// plus its dash-free Gid, e.g. Gid "0a-1b" gives root0a1b=[...];.
        /// </summary>
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            ModuleDA moduleDa = new ModuleDA();
            List<ModuleEntity> subModule = moduleDa.GetSubModule(tempEntity.Gid);
            // All submodules are loaded so that GetSubJs can walk every depth by ParentID, not
            // just the direct children.
            List<ModuleEntity> allSubModules = moduleDa.GetAllSubModules();
            builder.Append("<script type=\"text/javascript\">");
            string str = "root" + tempEntity.Gid.Replace("-", "");
            JSTreeNodeEntity tempJSTreeEntity = new JSTreeNodeEntity();
            tempJSTreeEntity.Gid = str;
            tempJSTreeEntity.Value = tempEntity.Gid;
            tempJSTreeEntity.Text = tempEntity.ModuleDescription;
            tempJSTreeEntity.SetShowCheck = false;
            tempJSTreeEntity.CheckState = 0;
            tempJSTreeEntity.IsExpand = true;
            tempJSTreeEntity.SetChildNode = -1;
            tempJSTreeEntity.SetHasChild = true;
            StringBuilder builder3 = new StringBuilder();
            StringBuilder builder4 = new StringBuilder();
            string subJs = this.GetSubJs(tempEntity.Gid, allSubModules, "");
            // With no real children found, the module itself becomes the single node, and its tab
            // URL carries no query string, unlike the nodes from GetNodeJs.
            if (subJs.Length > 1)
            {
                builder3.Append(subJs);
            }
            else
            {
                JSTreeNodeEntity entity3 = new JSTreeNodeEntity();
                entity3.Gid = tempEntity.Gid.Replace("-", "");
                entity3.Text = tempEntity.ModuleDescription;
                entity3.SetShowCheck = false;
                entity3.CheckState = 0;
                entity3.IsExpand = false;
                entity3.SetChildNode = 0;
                entity3.SetClasses = tempEntity.ModuleIcon;
                string moduleUrl = tempEntity.ModuleUrl.Trim();
                if (!moduleUrl.Equals("#"))
                {
                    moduleUrl = "../" + moduleUrl;
                    entity3.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "');";
                    entity3.SetHasChild = true;
                }
                else
                {
                    entity3.Value = "javascript:void(0);";
                    entity3.SetHasChild = true;
                }
                builder3.Append(this.ConvertToJS(entity3) + ",");
            }
            string str4 = builder3.ToString();
            // Drops the final node's trailing comma; otherwise the text is left as it is.
            if (((str4.Length > 1) && str4.EndsWith(",")))
            {
                str4 = str4.Substring(0, str4.Length - 1);
            }
            else
            {
                str4 = str4.Substring(0, str4.Length);
            }
            builder.Append(str + "=[" + str4 + "];");
            builder.Append("</script>");
            return builder.ToString();
        }

        /// <summary>
        /// Query values are read only when handle is present; id and isAudit are ignored without
        /// it, and DoGet runs either way.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            HttpRequest request = this.Page.Request;
            LeftTreeCssFilter filter = new LeftTreeCssFilter(request);
            if (base.Request.QueryString["handle"] != null)
            {
                this.strHandleType = base.Request.QueryString["handle"].Trim().ToString().ToLower();
                if (base.Request.QueryString["id"] != null)
                {
                    this.strGID = base.Request.QueryString["id"].ToString().Trim();
                }
                if (base.Request.QueryString["isAudit"] != null)
                {
                    this.strISAudit = base.Request.QueryString["isAudit"].ToString().Trim();
                }
            }
            this.DoGet();
        }
    }
}

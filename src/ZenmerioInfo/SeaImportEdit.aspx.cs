/*
 * Builds a complete editing shell page as one HTML string and writes it to the response after
 * clearing whatever was buffered. Page_Load copies the handle, id and isenabled query values into
 * fields, then DoGet runs. DoGet loads and filters the modules and calls GetTreeView, which fills
 * leftNav with menu items and returns one script per module. DoGet then adds a CreateTab call that
 * opens SeaImportInfo.aspx for the requested action. The tree scripts come from LeftTreeNodeData,
 * which uses GetSubJs, GetNodeJs, IsParent and ConvertToJS to turn the sub-module list into nested
 * node arrays. Both the opening tab and every linked tree node carry the page's own id, and each
 * looks up that id's bsstatus.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.Filter;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfo
{
    public class SeaImportEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the left menu list items. GetTreeView appends to it and DoGet reads it right after
        /// that call, so the call must come first. Because it is an instance field, a second
        /// GetTreeView call on the same page would append every item again.
        /// </summary>
        StringBuilder leftNav = new StringBuilder();
        StringBuilder leftTree = new StringBuilder();
        StringBuilder tmpLeftTree = new StringBuilder();
        /// <summary>
        /// The lowercased handle value; it stays null when the query has no handle, and then DoGet
        /// ends the response without output.
        /// </summary>
        private string strHandleType;
        /// <summary>
        /// The raw id from the query; it is used both for the opening tab and for every tree node's
        /// edit link, and stays null when absent.
        /// </summary>
        private string strGID;
        /// <summary>
        /// Only the exact text True lets DoGet skip its bsstatus lookup.
        /// </summary>
        private string strEnabled;

        protected void Page_Load(object sender, EventArgs e)
        {
            HttpRequest rq = this.Page.Request;
            LeftTreeCssFilter filter = new LeftTreeCssFilter(rq);
            // id and isenabled are read only when handle is present; without handle both stay
            // null.
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased so that DoGet's comparisons match edit, Edit and EDIT alike.
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();
                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
                if (Request.QueryString["isenabled"] != null)
                {
                    strEnabled = Request.QueryString["isenabled"].ToString().Trim();
                }
            }
            // DoGet runs on every request, postbacks included.
            DoGet();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Keeps only the modules whose Gid equals one fixed value, in their original order. If
        /// none match, the list is empty and the page gets neither menu items nor tree scripts.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            List<ModuleEntity> targetEntities = new List<ModuleEntity>();
            foreach (ModuleEntity moduleEntity in moduleEntites)
            {
                if (moduleEntity.Gid == "0791bbcc-8079-49de-8175-6063b9826ac8")
                {
                    targetEntities.Add(moduleEntity);
                }
            }
            return targetEntities;
        }

        /// <summary>
        /// 得到管理员菜单
        /// </summary>
        public void DoGet()
        {
            ModuleDA objDal = new ModuleDA();
            List<ModuleEntity> entsSource = ActionFilter(objDal.GetModuleByType(ModuleDA.ModuleType.SEAIMPORT));
            StringBuilder outHTML = new StringBuilder();

            LeftTreeCssFilter filter = new LeftTreeCssFilter(this.Page.Request);
            string tempVersion = filter.Version.Trim();
            string tempBrowser = filter.BrowserName.ToLower().Trim();

            outHTML.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            outHTML.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            // Only a browser reported as ie with version exactly 6.0 gets the default style
            // folder; every other browser gets the IE8 folder.
            if (tempVersion.Equals("6.0") && tempBrowser.Equals("ie"))
            {
                outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else
            {
                outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }

            outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            outHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            outHTML.Append("<style type=\"text/css\">");
            outHTML.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            outHTML.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            outHTML.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            outHTML.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");

            outHTML.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            outHTML.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            // jQuery.noConflict gives $ back to any library that held it before and keeps jQuery
            // reachable as $j, so later scripts must use $j or jQuery.
            outHTML.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            outHTML.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            outHTML.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
            outHTML.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");
            outHTML.Append("</head><body style=\"background-color:#ecf2ff\">");
            outHTML.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            // This header row is hidden with display:none, so the exit link and the tab strip
            // inside it exist in the markup but are not shown.
            outHTML.Append("<tr style=\"height:0px; visibility:hidden;display:none;\"><td height=\"60\" colspan=\"3\" valign=\"top\">");
            outHTML.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            outHTML.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
            outHTML.Append("</td>");
            outHTML.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            outHTML.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            outHTML.Append("<tr><td height=\"37\" valign=\"middle\">");

            outHTML.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            outHTML.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");

            outHTML.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");

            outHTML.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");

            outHTML.Append("</td></tr>");
            outHTML.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            outHTML.Append("</td></tr></table></td></tr>");
            outHTML.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
            outHTML.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            outHTML.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            outHTML.Append("</ul></li></ul>");

            outHTML.Append("<div id=\"tree\"></div><ul id=\"nav\">");
            // GetTreeView must run before leftNav is read on the next line, because it is what
            // appends the menu items. Its return value, the tree scripts, goes after the layout
            // table.
            string strTreeViewCode = GetTreeView(entsSource);//树
            outHTML.Append(leftNav.ToString());
            outHTML.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");
            outHTML.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");
            outHTML.Append(strTreeViewCode);

            // Without a handle the response is ended here. Response.End stops the request by
            // throwing ThreadAbortException, so the Clear and Write below never run.
            if (strHandleType != null)
            {
                // edit, addfull and addhblno each need a non-empty id. Any other handle, or one of
                // these without an id, falls to the last branch and opens the tab as handle=add
                // with no id.
                if (strHandleType.Equals("edit") && !string.IsNullOrEmpty(strGID))
                {
                    T_ALL_DA objDa = new T_ALL_DA();
                    // A missing isenabled value, or any value other than True, causes bsstatus for
                    // this id to be read from op_zenmerio.
                    if (strEnabled != "True")
                    {
                        strEnabled = objDa.GetStrSQL("bsstatus", "select bsstatus from op_zenmerio where bsno='" + SqlQuote(strGID) + "'");
                    }
                    // Only a trimmed status of True adds hdenabled=false to the tab URL; any other
                    // status opens the same page without it.
                    if (strEnabled.Trim() == "True")
                    {
                        // The id is percent-encoded and any apostrophe becomes %27, because the
                        // URL sits inside a single-quoted JavaScript string.
                        outHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfo/SeaImportInfo.aspx?handle=" + strHandleType + "&id=" + Uri.EscapeDataString(strGID).Replace("'", "%27") + "&hdenabled=false&opstatus=op_zenmerio');</script></body></html>");
                    }
                    else
                    {
                        outHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfo/SeaImportInfo.aspx?handle=" + strHandleType + "&id=" + Uri.EscapeDataString(strGID).Replace("'", "%27") + "&opstatus=op_zenmerio');</script></body></html>");
                    }
                }
                else if (strHandleType.Equals("addfull") && !string.IsNullOrEmpty(strGID))
                {
                    outHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfo/SeaImportInfo.aspx?handle=" + strHandleType + "&id=" + Uri.EscapeDataString(strGID).Replace("'", "%27") + "&opstatus=op_zenmerio');</script></body></html>");
                }
                else if (strHandleType.Equals("addhblno") && !string.IsNullOrEmpty(strGID))
                {
                    outHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfo/SeaImportInfo.aspx?handle=" + strHandleType + "&id=" + Uri.EscapeDataString(strGID).Replace("'", "%27") + "&opstatus=op_zenmerio');</script></body></html>");
                }
                else
                {
                    outHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfo/SeaImportInfo.aspx?handle=add&opstatus=op_zenmerio');</script></body></html>");
                }
            }
            else
            {
                Response.End();
            }

            // Clear drops anything already buffered, so the output starts with the doctype built
            // above.
            Response.Clear();
            Response.Write(outHTML.ToString());
        }

        /// <summary>
        /// 得到树型页面
        /// </summary>
        /// <param name="tempEntities">菜单实体</param>
        /// <returns>返回树型页面HTML脚本</returns>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder treeAndTurboHTML = new StringBuilder();
            StringBuilder divData = new StringBuilder();
            StringBuilder TreeNodeJS = new StringBuilder();
            StringBuilder DynamicCSS = new StringBuilder();

            // For each module, one clickable list item goes into leftNav and one script from
            // LeftTreeNodeData goes into the returned text; the order of modules is kept.
            foreach (ModuleEntity moduleEntity in tempEntities)
            {
                    leftNav.Append("<li id=\"nav" + moduleEntity.Gid + "\"");
                    leftNav.Append(" title=\"" + moduleEntity.ModuleDescription + "\"");
                    leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                    // ModuleIcon is used as a file name under images/icons, and ModuleDescription
                    // supplies both the tooltip and the visible text.
                    leftNav.Append("<img src=\"../../images/icons/" + moduleEntity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                    leftNav.Append(moduleEntity.ModuleDescription);
                    leftNav.Append("</li>");
                    //Id为nav+moduleEntity.Gid的Id在选择树型菜单开关上使用到了请注意检查
                    divData = new StringBuilder();
                    divData.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + moduleEntity.Gid + "\">");
                    divData.Append("</div>");
                    TreeNodeJS.Append(LeftTreeNodeData(moduleEntity));
                    treeAndTurboHTML.Append(divData.ToString());
            }
            return TreeNodeJS.ToString();
        }

        /// <summary>
        /// 把实体转化为树控件可识别的JSON串
        /// </summary>
        /// <param name="tempJSTreeEntity"></param>
        /// <returns>JSON串</returns>
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            StringBuilder retVal = new StringBuilder();
            retVal.Append("{");
            // The id is always the entity's Gid with root in front, so a node whose hyphen-free
            // Gid is abcd gets the id rootabcd.
            retVal.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            retVal.Append(",");
            retVal.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            retVal.Append(",");
            retVal.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            retVal.Append(",");
            // Booleans are written as 1 or 0. complete and isexpand are always 1, so every node is
            // sent already loaded and expanded.
            retVal.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck ? 1 : 0).ToString());
            retVal.Append(",");
            retVal.Append("\"complete\":1");
            retVal.Append(",");
            retVal.Append("\"isexpand\":1");
            retVal.Append(",");
            retVal.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            retVal.Append(",");
            retVal.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0).ToString());
            retVal.Append(",");
            // Only the part before the first dot is used as the class, and only if it is longer
            // than one character. For example, folder.gif gives folder, a.png gives a and is
            // dropped, and .png gives an empty name and is dropped.
            string cssName = tempJSTreeEntity.SetClasses;
            if (cssName != null && !cssName.Equals(""))
            {
                int cutIndex = cssName.IndexOf('.');
                if (cutIndex >= 0)
                {
                    cssName = cssName.Substring(0, cutIndex);
                }

                if (cssName.Length > 1)
                {
                    retVal.Append("\"classes\":\"" + cssName + "\"");
                    retVal.Append(",");
                }
            }
            // ChildNodes is always the quoted text null. GetSubJs searches for this exact text and
            // swaps in the child array, so the spelling must match its Replace call; leaf nodes
            // keep the placeholder.
            retVal.Append("\"ChildNodes\":\"null\"");
            retVal.Append("}");
            return retVal.ToString();
        }

        /// <summary>
        /// 是否是父节点
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <param name="strGID"></param>
        /// <returns></returns>
        public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            // Returns whether any entity names strGID as its parent, scanning the whole list even
            // after a match. The parameter hides the field of the same name. Trim is called on
            // every ParentID, so each one must be non-null, and the comparison is case-sensitive.
            bool retVal = false;
            foreach (ModuleEntity moduleEntity in tempEntities)
            {
                if (moduleEntity.ParentID.Trim().Equals(strGID))
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 转化左边的树结构
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <returns></returns>
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            StringBuilder outTreeJSVar = new StringBuilder();
            StringBuilder innerTreeJSVar = new StringBuilder();

            ModuleDA moduleDA = new ModuleDA();
            List<ModuleEntity> tempEntities = moduleDA.GetSubModule(tempEntity.Gid);
            // The full sub-module list is loaded once per top-level module and passed down the
            // recursion, and GetSubJs filters it by parent itself.
            List<ModuleEntity> allEntities = moduleDA.GetAllSubModules();

            outTreeJSVar.Append("<script type=\"text/javascript\">");
            // Hyphens are removed because this name becomes a global JavaScript variable, and a
            // hyphen cannot appear in an identifier. For a Gid of ab-cd, the script assigns
            // rootabcd=[...].
            string parentGid = "root" + tempEntity.Gid.Replace("-", "");
            JSTreeNodeEntity rootNodeEntity = new JSTreeNodeEntity();
            rootNodeEntity.Gid = parentGid;
            rootNodeEntity.Value = tempEntity.Gid;
            rootNodeEntity.Text = tempEntity.ModuleDescription;
            rootNodeEntity.SetShowCheck = false;
            rootNodeEntity.CheckState = 0;
            rootNodeEntity.IsExpand = true;
            rootNodeEntity.SetChildNode = -1;
            rootNodeEntity.SetHasChild = true;

            StringBuilder allJsNode = new StringBuilder();
            StringBuilder tempJS = new StringBuilder();
            // Passing an empty tempJSON marks this as the top call, so GetSubJs returns the child
            // objects joined by commas rather than splicing them into a parent node.
            string tempJSON = GetSubJs(tempEntity.Gid, allEntities, "");
            // A result of one character or less means the module has no sub-modules, so the module
            // itself is shown as a single node.
            if (tempJSON.Length > 1)
            {
                allJsNode.Append(tempJSON);
            }
            else
            {
                JSTreeNodeEntity tempNodeEntity = new JSTreeNodeEntity();
                tempNodeEntity.Gid = tempEntity.Gid.Replace("-", "");
                tempNodeEntity.Text = tempEntity.ModuleDescription;
                tempNodeEntity.SetShowCheck = false;
                tempNodeEntity.CheckState = 0;
                tempNodeEntity.IsExpand = true;
                tempNodeEntity.SetChildNode = 0;
                tempNodeEntity.SetClasses = tempEntity.ModuleIcon;
                string moduleUrl = tempEntity.ModuleUrl.Trim();
                // A URL of # marks a module with no page. Any other URL opens a tab one folder up,
                // e.g. Foo/Bar.aspx becomes ../Foo/Bar.aspx.
                if (!moduleUrl.Equals("#"))
                {
                    moduleUrl = "../" + moduleUrl;
                    tempNodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "');";
                    tempNodeEntity.SetHasChild = true;
                }
                else
                {
                    tempNodeEntity.Value = "javascript:void(0);";
                    tempNodeEntity.SetHasChild = true;
                }

                allJsNode.Append(ConvertToJS(tempNodeEntity) + ",");
            }

            string lastNode = allJsNode.ToString();
            // GetSubJs already drops its trailing comma, but the single-node fallback adds one, so
            // the last comma is removed here before the text is wrapped in brackets.
            if ((lastNode.Length > 1) && (lastNode.EndsWith(",")))
            {
                lastNode = lastNode.Substring(0, lastNode.Length - 1);
            }
            else
            {
                lastNode = lastNode.Substring(0, lastNode.Length);
            }

            outTreeJSVar.Append(parentGid + "=[" + lastNode + "];");

            outTreeJSVar.Append("</script>");
            return outTreeJSVar.ToString();
        }

        /// <summary>
        /// 递归得到子节点
        /// </summary>
        /// <param name="parentGid">父节点Gid</param>
        /// <param name="tempEntities">树节点集</param>
        /// <param name="tempJSON">子节点JSON串</param>
        /// <returns></returns>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            StringBuilder rootJS = new StringBuilder();
            StringBuilder tempJS = new StringBuilder();
            // This works recursively. Take parent P with a leaf child A and a child B that has
            // child C. A adds {A…"ChildNodes":"null"}, to the buffer. B triggers a call for B that
            // returns {B…"ChildNodes":[{C…}]}, and that is added as well. The final comma is then
            // cut, giving {A…},{B…[{C…}]}. The ParentID links must not form a cycle, since every
            // child that has children starts another call.
            foreach (ModuleEntity moduleEntity in tempEntities)
            {
                // Only parentGid is trimmed here, while IsParent trims ParentID. A ParentID with
                // stray spaces therefore counts as a child in IsParent but is not matched here,
                // and the deeper call then returns empty.
                if (parentGid.Trim().Equals(moduleEntity.ParentID))
                {
                    //如果有子节点
                    bool hasChild = IsParent(tempEntities, moduleEntity.Gid);
                    string currentNodeJS = GetNodeJs(moduleEntity, hasChild);
                    string subNodeJS = "";
                    if (hasChild)
                    {
                        // The node's own text is passed as tempJSON, so the deeper call returns
                        // this node with its children spliced in and its trailing comma kept.
                        subNodeJS = GetSubJs(moduleEntity.Gid, tempEntities, currentNodeJS);
                        tempJS.Append(subNodeJS);
                    }
                    // If the deeper call found nothing, the node is added on its own; otherwise
                    // the spliced version above already contains it.
                    if (subNodeJS.Trim().Equals(""))
                    {
                        tempJS.Append(currentNodeJS);
                    }
                }
            }
            // Every piece ends with a comma, so the last character is dropped. The length check
            // keeps an empty buffer from being cut, and an empty result is returned when no child
            // matched.
            if (tempJS.Length > 1)
            {
                string jsBuff = tempJS.ToString();
                jsBuff = jsBuff.Substring(0, jsBuff.Length - 1);

                if (!tempJSON.Equals(""))
                {
                    // The replacement acts only on the parent node's own text, turning
                    // "ChildNodes":"null" into "ChildNodes":[...].
                    tempJSON = tempJSON.Replace("\"null\"", "[" + jsBuff + "]");
                    rootJS.Append(tempJSON);
                }
                else
                {
                    rootJS.Append(jsBuff);
                }
            }
            return rootJS.ToString();
        }

        /// <summary>
        /// 返回当前菜单节点代码
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <param name="hasChild"></param>
        /// <returns></returns>
        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            StringBuilder treeNodeJS = new StringBuilder();
            JSTreeNodeEntity currentNode = new JSTreeNodeEntity();
            // Hyphens are removed from the Gid here, and ConvertToJS then adds the root prefix.
            currentNode.Gid = tempEntity.Gid.Replace("-", "");
            currentNode.Text = tempEntity.ModuleDescription;
            currentNode.SetShowCheck = false;
            currentNode.CheckState = 0;
            currentNode.IsExpand = true;
            currentNode.SetClasses = tempEntity.ModuleIcon;
            string moduleUrl = tempEntity.ModuleUrl.Trim();
            // Each node that has a page runs the bsstatus query for the page's own id, not for the
            // module. All such nodes therefore get the same id and the same hdenabled choice. A
            // null id gives an empty bsno in the query and an empty id in the link.
            if (!moduleUrl.Equals("#"))
            {
                moduleUrl = "../" + moduleUrl;
                T_ALL_DA ta = new T_ALL_DA();
                string bsstatus = ta.GetStrSQL("bsstatus", "select bsstatus from op_zenmerio where bsno='" + SqlQuote(strGID) + "'");
                if (bsstatus.Trim() == "True")
                {
                    currentNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "?handle=edit&opstatus=op_zenmerio&id=" + Uri.EscapeDataString(strGID ?? "").Replace("'", "%27") + "&hdenabled=false');";
                }
                else
                {
                    currentNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + moduleUrl + "?handle=edit&opstatus=op_zenmerio&id=" + Uri.EscapeDataString(strGID ?? "").Replace("'", "%27") + "');";
                }
            }
            else
            {
                currentNode.Value = "javascript:void(0);";
            }
            // SetChildNode is 0 either way; only SetHasChild follows hasChild, and ConvertToJS
            // writes it as hasChildren.
            if (hasChild)
            {
                currentNode.SetChildNode = 0;
                currentNode.SetHasChild = true;
            }
            else
            {
                currentNode.SetChildNode = 0;
                currentNode.SetHasChild = false;
            }
            // The trailing comma lets GetSubJs join nodes simply by appending them; it strips the
            // final comma itself.
            return ConvertToJS(currentNode) + ",";
        }

    }
}

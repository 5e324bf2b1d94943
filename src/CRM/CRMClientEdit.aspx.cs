/*
 * Builds and writes by hand a complete HTML page: a header with a sign-out link, a left navigation
 * list, and one script block per module that assigns a JavaScript array of tree nodes, ending with
 * a call that opens the first tab. Page_Load stores the handle, id and isenabled query values in
 * fields, then DoGet loads modules, keeps one fixed module and assembles the markup. GetTreeView
 * fills the leftNav field as a side effect while returning the tree scripts, so it must run before
 * leftNav is read. LeftTreeNodeData, GetSubJs, GetNodeJs and ConvertToJS turn the module hierarchy
 * into nested object literals whose links reuse the page's id and isenabled values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using CalbeRo.Filter;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.CRM
{
    public partial class CRMClientEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Collects the li items of the left menu; GetTreeView appends to it and DoGet copies it
        /// into the page, so it holds content only after GetTreeView has run.
        /// </summary>
        StringBuilder leftNav = new StringBuilder();

        /// <summary>
        /// 存放树根目录节点
        /// </summary>
        StringBuilder leftTree = new StringBuilder();
        StringBuilder tmpLeftTree = new StringBuilder();
        /// <summary>
        /// Lower-cased value of the handle query parameter, or null when that parameter is absent;
        /// DoGet ends the response when it is null.
        /// </summary>
        string strHandleType;
        /// <summary>
        /// Trimmed id query value, read only when handle is present; it is embedded in the overview
        /// tab URL and in every child node link built by GetNodeJs.
        /// </summary>
        string strGID;
        /// <summary>
        /// Raw isenabled query value, passed on URL-encoded alongside the id.
        /// </summary>
        string hdEnabled;

        #region 初始化页面
        /// <summary>
        /// Query values are read only inside the handle check, so a request carrying id but no
        /// handle leaves all three fields null before DoGet runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            HttpRequest currentRequest = this.Page.Request; 
            LeftTreeCssFilter clientRequest = new LeftTreeCssFilter(currentRequest);
            if (Request.QueryString["handle"] != null)
            {
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();
                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
                
                //是否有效 0无效 1有效
                if (Request.QueryString["isenabled"] != null)
                {
                    hdEnabled = Request.QueryString["isenabled"].ToString();
                }
            }
            DoGet();

        }
         #endregion

        #region 只访问相应re的菜单
        /// <summary>
        /// Returns a new list holding only the modules whose Gid equals the fixed identifier; if
        /// none match, the result is empty and no menu items or tree scripts are produced.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            List<ModuleEntity> moduleList = new List<ModuleEntity>();
            foreach (ModuleEntity moduleEntity in moduleEntites)
            {
                // Exact, case-sensitive string comparison, so a differently cased or braced form
                // of the same identifier does not match.
                if (moduleEntity.Gid == "e6fc61b1-13c1-4995-921b-7bad0aa0133c")
                {
                    moduleList.Add(moduleEntity);
                }
            }
            return moduleList;
        }
        #endregion

        #region 创建菜单
        /// <summary>
        /// Assembles the whole page into one StringBuilder and writes it in a single Response.Write
        /// after clearing the buffer.
        /// </summary>
        public void DoGet()
        {
            ModuleDA moduleManager = new ModuleDA();
            List<ModuleEntity> moduleEntity = ActionFilter(moduleManager.GetModuleByType(ModuleDA.ModuleType.SEAEXPORT));
             
            StringBuilder finishedHTML = new StringBuilder();
            LeftTreeCssFilter clientRequest = new LeftTreeCssFilter(Page.Request);
            string tmpBrowser = clientRequest.Version.Trim();
            string browserName = clientRequest.BrowserName.ToLower().Trim();

            finishedHTML.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            finishedHTML.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            
            // Only IE reporting version exactly "6.0" gets the default style folder; every other
            // browser, IE or not, gets the IE8 folder.
            if (tmpBrowser.Equals("6.0") && browserName.Equals("ie"))
            {
                finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                 
                finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else
            {
                finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                
                finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            finishedHTML.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            finishedHTML.Append("<style type=\"text/css\">");
            finishedHTML.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            finishedHTML.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            finishedHTML.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            finishedHTML.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");
            finishedHTML.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            finishedHTML.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            finishedHTML.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            finishedHTML.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            finishedHTML.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
             
            finishedHTML.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");
           
            finishedHTML.Append("</head><body style=\"background-color:#ecf2ff\">");
            finishedHTML.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            finishedHTML.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            finishedHTML.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
             
             
            finishedHTML.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
             
            finishedHTML.Append("</td>");
            finishedHTML.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            finishedHTML.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            finishedHTML.Append("<tr><td height=\"37\" valign=\"middle\">");
            finishedHTML.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            finishedHTML.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            finishedHTML.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            finishedHTML.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            finishedHTML.Append("</td></tr>");
            finishedHTML.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            finishedHTML.Append("</td></tr></table></td></tr>");
            finishedHTML.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
             
            finishedHTML.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            finishedHTML.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li></ul></li></ul>");

            finishedHTML.Append("<div id=\"tree\"></div><ul id=\"nav\">");
            // Must stay before the next line: GetTreeView is what fills leftNav, so reversing the
            // order would emit an empty menu.
            string treeViewNodeList=GetTreeView(moduleEntity);
            finishedHTML.Append(leftNav.ToString());
            finishedHTML.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");
            finishedHTML.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");
            // The per-module script blocks come after the layout table, so each root variable is
            // defined once the page body above it exists.
            finishedHTML.Append(treeViewNodeList);
            // When handle is missing the page is ended without output; Response.End stops the
            // request, so the Clear and Write below are not reached.
            if (strHandleType != null)
            {
                // Because strHandleType was lower-cased, "Edit" or "EDIT" also count as edit; edit
                // without an id, or any other handle value, falls through to the add page.
                if (strHandleType.Equals("edit") && !string.IsNullOrEmpty(strGID))
                {
                    // The id and isenabled values go through EncodeQueryValue because they land
                    // inside a single-quoted JavaScript string argument of CreateTab.
                    finishedHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','CRM/CRMClientOverview.aspx?handle=" + strHandleType + "&id=" + EncodeQueryValue(strGID) + "&isenabled=" + EncodeQueryValue(hdEnabled) + "');</script></body></html>");
                }
                else
                {
                    finishedHTML.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','CRM/CRMClientInfo.aspx?handle=add');</script></body></html>");
                }
            }
            else
            {
                Response.End();
            }
            
            // Clearing first discards anything already buffered, so the response body is only the
            // hand-built page.
            Response.Clear();
            Response.Write(finishedHTML.ToString());
        }
        #endregion

        #region 生成树根目录Javascript集合
        /// <summary>
        /// For each module, appends one menu item to leftNav and one script block from
        /// LeftTreeNodeData; the returned string is the concatenation of those script blocks in
        /// list order.
        /// </summary>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder divTagList = new StringBuilder();
            StringBuilder divTag = new StringBuilder();
            StringBuilder treeViewNodeList = new StringBuilder();

            StringBuilder treeViewNode = new StringBuilder();
            foreach (ModuleEntity topmodule in tempEntities)
            {
                // The li id is "nav" plus the Gid with its dashes kept, unlike the tree variables,
                // which strip them.
                leftNav.Append("<li id=\"nav" + topmodule.Gid + "\"");
                leftNav.Append(" title=\"" + topmodule.ModuleDescription + "\"");
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                leftNav.Append("<img src=\"../../images/icons/" + topmodule.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(topmodule.ModuleDescription);
                leftNav.Append("</li>");
                divTag = new StringBuilder();
                divTag.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + topmodule.Gid + "\">");
                divTag.Append("</div>");
                treeViewNodeList.Append(LeftTreeNodeData(topmodule));
                divTagList.Append(divTag.ToString());
            }

            return treeViewNodeList.ToString();
        }
        #endregion

        #region 转换为Json
        /// <summary>
        /// Serialises one node into an object literal; complete and isexpand are always 1 whatever
        /// IsExpand holds, and ChildNodes is written as the quoted text "null" so GetSubJs can
        /// later swap it for a child array.
        /// </summary>
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            StringBuilder tmpJsNode = new StringBuilder();
            tmpJsNode.Append("{");
            // The id is "root" plus whatever Gid the caller set; callers pass the Gid with dashes
            // removed.
            tmpJsNode.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck ? 1 : 0).ToString());
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"complete\":1");
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"isexpand\":1");
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            tmpJsNode.Append(",");
            tmpJsNode.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0).ToString());
            tmpJsNode.Append(",");
            // The icon name is cut at its first dot and kept only if more than one character
            // remains, e.g. "folder.gif" gives "folder", while "a.gif" or ".gif" add no classes
            // entry.
            string tmpStr = tempJSTreeEntity.SetClasses;
            if (tmpStr != null && !tmpStr.Equals(""))
            {
                int pointIndex = tmpStr.IndexOf('.');
                if (pointIndex >= 0)
                {
                    tmpStr = tmpStr.Substring(0, pointIndex);
                }
                if (tmpStr.Length > 1)
                {
                    tmpJsNode.Append("\"classes\":\"" + tmpStr + "\"");
                    tmpJsNode.Append(",");
                }
            }
            tmpJsNode.Append("\"ChildNodes\":\"null\"");
            tmpJsNode.Append("}");
            return tmpJsNode.ToString();
        }
        #endregion

        #region 递归生成JavaScript
        /// <summary>
        /// 是否有儿子节点
        /// </summary>
        /// <returns></returns>
        public bool IsParent(List<ModuleEntity> tempEntities,String strGID)
        {
            bool tmpParent = false;
            foreach(ModuleEntity entity in tempEntities)
            {
                if(entity.ParentID.Trim().Equals(strGID))
                {
                    tmpParent=true;
                }
            }
            return tmpParent;
        }

        /// <summary>
        /// Returns one script element assigning a global variable named "root" plus the dashless
        /// Gid to an array of child nodes, or, when the module has no descendants, to an array
        /// holding a single node for the module itself.
        /// </summary>
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            StringBuilder tmpLeftTreeNodeJavascript = new StringBuilder();
            StringBuilder jsNodeList = new StringBuilder();
            ModuleDA managerDA = new ModuleDA();
            List<ModuleEntity> moduleList = managerDA.GetSubModule(tempEntity.Gid);
            // The full module list is loaded so GetSubJs can walk the hierarchy in memory instead
            // of querying per level.
            List<ModuleEntity> tmpAllModuleList = managerDA.GetAllSubModules();
            tmpLeftTreeNodeJavascript.Append("<script type=\"text/javascript\">");
            //根Javascript节点
            string jsRootNode = "root" + tempEntity.Gid.Replace("-","");

            JSTreeNodeEntity jsNodeEntity = new JSTreeNodeEntity();
            jsNodeEntity.Gid = jsRootNode;

            jsNodeEntity.Value = tempEntity.Gid;

            jsNodeEntity.Text = tempEntity.ModuleDescription;
            jsNodeEntity.SetShowCheck = false;
            jsNodeEntity.CheckState = 0;
            jsNodeEntity.IsExpand = true;
            jsNodeEntity.SetChildNode = -1;
            jsNodeEntity.SetHasChild = true;//设置为有Node
            StringBuilder tmpChild = new StringBuilder();
            StringBuilder allDivChild = new StringBuilder();
            // Called with an empty tempJSON, GetSubJs returns the top-level children joined by
            // commas with the final comma already removed.
            string tmpSubAllJs = GetSubJs(tempEntity.Gid, tmpAllModuleList, "");
            // A length above one means at least one child node was produced; otherwise the
            // fallback below builds a node for the module itself.
            if (tmpSubAllJs.Length > 1)
            {
                tmpChild.Append(tmpSubAllJs);
            }
            else
            {
                JSTreeNodeEntity jsStaticRootNodeEntity = new JSTreeNodeEntity();
                jsStaticRootNodeEntity.Gid = tempEntity.Gid.Replace("-", "");
                jsStaticRootNodeEntity.Text = tempEntity.ModuleDescription;
                jsStaticRootNodeEntity.SetShowCheck = false;
                jsStaticRootNodeEntity.CheckState = 0;
                jsStaticRootNodeEntity.IsExpand = false;
                jsStaticRootNodeEntity.SetChildNode = 0;
                jsStaticRootNodeEntity.SetClasses = tempEntity.ModuleIcon;

                // Unlike GetNodeJs, this link carries no handle, id or isenabled parameters; a URL
                // of "#" yields an inert javascript:void(0) value instead.
                string tmpModuleUrl = tempEntity.ModuleUrl.Trim();
                if (!tmpModuleUrl.Equals("#"))
                {
                    tmpModuleUrl = "../" + tmpModuleUrl;
                    jsStaticRootNodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + tmpModuleUrl + "');";
                    jsStaticRootNodeEntity.SetHasChild = true;//设置为有Node

                }
                else
                {
                    jsStaticRootNodeEntity.Value = "javascript:void(0);";
                    jsStaticRootNodeEntity.SetHasChild = true;//设置为有Node
                }
                // The comma added here is the one removed by the trim that follows.
                tmpChild.Append(ConvertToJS(jsStaticRootNodeEntity) + ",");
            }
            string tmpChildValue = tmpChild.ToString();
            // Removes a single trailing comma so the array literal has no empty last element; the
            // else branch leaves the string unchanged.
            if (tmpChildValue.Length > 1 && tmpChildValue.EndsWith(","))
            {
                tmpChildValue = tmpChildValue.Substring(0, tmpChildValue.Length - 1);
            }
            else
            {
                tmpChildValue = tmpChildValue.Substring(0, tmpChildValue.Length);
            }
            tmpLeftTreeNodeJavascript.Append(jsRootNode + "=[" + tmpChildValue + "];");
            tmpLeftTreeNodeJavascript.Append("</script>");
            return tmpLeftTreeNodeJavascript.ToString();
        }

        /// <summary>
        /// Builds the nodes for all direct children of parentGid, recursing into any child that has
        /// its own children, and relies on the parent links forming a tree, since a cycle would
        /// keep recursing.
        /// </summary>
        public string GetSubJs(string parentGid,List<ModuleEntity> tempEntities,String tempJSON)
        {
            StringBuilder tmpJS = new StringBuilder();
            StringBuilder tmpCollectJS = new StringBuilder();
            foreach(ModuleEntity entity in tempEntities)
            {
                // The parent id is trimmed here but the entity's ParentID is not, whereas IsParent
                // trims the entity side.
                if(parentGid.Trim().Equals(entity.ParentID))
                {
                    bool hasChild = IsParent(tempEntities, entity.Gid);
                    String tmpCurrentJs = GetNodeJs(entity, hasChild);
                    String tmpSubJs = "";
                    if (hasChild)
                    {
                        // The child's own node text is passed down as tempJSON, so the recursive
                        // call returns that node with its "null" placeholder replaced by its
                        // children.
                        tmpSubJs = GetSubJs(entity.Gid, tempEntities, tmpCurrentJs);
                        tmpCollectJS.Append(tmpSubJs);
                    }
                    // If the recursion produced nothing, the child is still emitted as a plain
                    // node so it is not lost.
                    if(tmpSubJs.Trim().Equals(""))
                    {
                        tmpCollectJS.Append(tmpCurrentJs);
                    }

                } 
            }
            
           
            // Each node ends with a comma, so the last character is dropped. Example: children A
            // and B give "{A},{B}," which becomes "{A},{B}", and a parent node ending in
            // "ChildNodes":"null"}, becomes "ChildNodes":[{A},{B}]}, still ending with its comma
            // for the level above.
            if (tmpCollectJS.Length > 1)
            {
                string tmp = tmpCollectJS.ToString();
                tmp = tmp.Substring(0, tmp.Length - 1);
                if(!tempJSON.Equals(""))
                {
                    // Only the parent's own text is searched, so quoted nulls already inside the
                    // child strings are left as built.
                    tempJSON = tempJSON.Replace("\"null\"", "[" + tmp + "]");
                    tmpJS.Append(tempJSON);
                }
                else {
                    tmpJS.Append(tmp);
                }
                

            } 
            return tmpJS.ToString();
        }


        /// <summary>
        /// Builds one node for a module, with its link carrying handle=edit plus the page's id and
        /// isenabled; the trailing comma returned is what GetSubJs strips and counts on.
        /// </summary>
        public String GetNodeJs(ModuleEntity tempEntity,bool hasChild)
        {
            StringBuilder tmpChild = new StringBuilder();
            JSTreeNodeEntity jsEntity = new JSTreeNodeEntity();
            
            jsEntity.Gid = tempEntity.Gid.Replace("-","");
            jsEntity.Text = tempEntity.ModuleDescription;
            jsEntity.SetShowCheck = false;
            jsEntity.CheckState = 0;
            jsEntity.IsExpand = false;
            jsEntity.SetClasses = tempEntity.ModuleIcon;
            string tmpModuleUrl = tempEntity.ModuleUrl.Trim();
            if (!tmpModuleUrl.Equals("#"))
            {
                tmpModuleUrl = "../" + tmpModuleUrl;
                // The module description becomes the tab title, and the URL gets the "../" prefix
                // before the edit parameters are appended.
                jsEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + tmpModuleUrl + "?handle=edit&id=" + EncodeQueryValue(strGID) + "&isenabled=" + EncodeQueryValue(hdEnabled) + "');";
            }
            else
            {
                jsEntity.Value = "javascript:void(0);";
            }
            // Both branches set SetChildNode to 0; only SetHasChild follows hasChild, and it
            // controls the hasChildren flag written by ConvertToJS.
            if (hasChild)
            {
                jsEntity.SetChildNode = 0;
                jsEntity.SetHasChild = true;
            }
            else
            {
                jsEntity.SetChildNode = 0;
                jsEntity.SetHasChild = false;
            }
            return ConvertToJS(jsEntity)+",";
        }

        /// <summary>
        /// Null or empty input is returned unchanged, so a missing value concatenates as nothing.
        /// Otherwise the value is URL-encoded, e.g. "a b" becomes "a+b", and any remaining
        /// apostrophe is replaced with %27 so it cannot close the single-quoted JavaScript string
        /// it is placed in.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return HttpUtility.UrlEncode(value).Replace("'", "%27");
        }
        #endregion
    }
}

/*
 * Builds a user management frame page as one HTML string and writes it out: a header with a
 * sign-out link, a left menu of user modules, and, for each module, a script that assigns its
 * nested submodule tree to a JavaScript array. Page_Load stores the handle and id query values in
 * fields before DoGet runs, because GetNodeJs reads them while links are built. DoGet keeps one
 * module by a fixed Gid and calls GetTreeView, which fills leftNav and returns the scripts from
 * LeftTreeNodeData. That method has GetSubJs walk parent links recursively, and GetNodeJs and
 * ConvertToJS serialize each node.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Filter;

namespace CalbeRo.Users
{
    public class edit : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the left menu list items; only GetTreeView appends to it, so it is empty until
        /// DoGet has called GetTreeView.
        /// </summary>
        private System.Text.StringBuilder leftNav = new System.Text.StringBuilder();
        private System.Text.StringBuilder leftTree = new System.Text.StringBuilder();
        private System.Text.StringBuilder tmpLeftTree = new System.Text.StringBuilder();
        /// <summary>
        /// Lower-cased, trimmed handle query value, or null when it is absent; DoGet reads it to
        /// pick the start tab, and GetNodeJs reads it to decide whether module links carry the
        /// user.
        /// </summary>
        private string strHandleType;
        /// <summary>
        /// Trimmed id query value; it is set only when a handle is also present, and otherwise
        /// stays null even if an id was sent.
        /// </summary>
        private string strGID;

        protected void Page_Load(object sender, EventArgs e)
        {
            System.Web.HttpRequest phttp = this.Page.Request;
            LeftTreeCssFilter tagCssFilter = new LeftTreeCssFilter(phttp);

            // The id is only read inside this branch, so a request with an id but no handle leaves
            // both fields null and DoGet ends the response.
            if (Request.QueryString["handle"] != null)
            {
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();

                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
            }

            // Runs after the fields are set because the tree links built inside DoGet depend on
            // them.
            DoGet();
        }

        /// <summary>
        /// URL-encodes a value that is placed in a query string inside a single-quoted JavaScript
        /// argument; any apostrophe the encoder leaves is turned into %27 so it does not end that
        /// argument. Spaces become '+', as HttpUtility.UrlEncode does.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            return HttpUtility.UrlEncode(value).Replace("'", "%27");
        }

        /// <summary>
        /// Returns a new list holding only the modules whose Gid equals the fixed string below; the
        /// match is exact and case-sensitive, and an input with no match yields an empty list and
        /// so an empty menu.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            List<ModuleEntity> temp = new List<ModuleEntity>();

            foreach (ModuleEntity moduleEntity in moduleEntites)
            {
                if (moduleEntity.Gid == "B6D1B705-3A51-4CBD-AD6B-CE19277ADF38")
                {
                    temp.Add(moduleEntity);
                }
            }
            return temp;
        }

        /// <summary>
        /// Writes the whole page itself: it assembles the markup in a local builder, clears any
        /// buffered response output and writes the string.
        /// </summary>
        public void DoGet()
        {
            ModuleDA moduleDA = new ModuleDA();
            List<ModuleEntity> moduleEntites = ActionFilter(moduleDA.GetModuleByType(ModuleDA.ModuleType.USER));

            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            CalbeRo.Filter.LeftTreeCssFilter tmpfilter = new CalbeRo.Filter.LeftTreeCssFilter(this.Page.Request);
            string strVersion = tmpfilter.Version.Trim();                       //当前Brower版本
            string strBrower = tmpfilter.BrowserName.ToLower().Trim();          //当前浏览器

            stringBuilder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            stringBuilder.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            // Only a browser whose name is ie in any case and whose version is exactly 6.0 gets
            // the default style folder; every other browser gets the IE8 folder.
            if (strVersion.Equals("6.0") && strBrower.Equals("ie"))
            {
                stringBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                stringBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
            }
            else
            {
                stringBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                stringBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
            }
            stringBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            stringBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            stringBuilder.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            stringBuilder.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            stringBuilder.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            stringBuilder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            stringBuilder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script></head><body style=\"background-color:#ecf2ff\">");
            stringBuilder.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\"");
            //Add Tab标签
            stringBuilder.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            stringBuilder.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            stringBuilder.Append("<tr><td width=\"180\" align=\"center\" ></td>");
            stringBuilder.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            stringBuilder.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            stringBuilder.Append("<tr><td height=\"37\" valign=\"middle\">");
            stringBuilder.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            stringBuilder.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            stringBuilder.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            stringBuilder.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            stringBuilder.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table></td></tr></table></td></tr>");
            //Add 系统标签
            stringBuilder.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");

            stringBuilder.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            stringBuilder.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            stringBuilder.Append("</ul></li></ul>");
            stringBuilder.Append("<div id=\"tree\"></div><ul id=\"nav\">");

            // Must run before leftNav is appended below, because GetTreeView fills leftNav as a
            // side effect; its return value holds the per-module tree scripts, which are emitted
            // after the layout table.
            string treeView = GetTreeView(moduleEntites);

            stringBuilder.Append(leftNav.ToString());
            stringBuilder.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");
            stringBuilder.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\">");
            stringBuilder.Append("<div id=\"dvContent\"></div></td></tr></table>" + treeView + "");

            if (strHandleType != null)
            {
                // Edit mode needs both the handle edit and a non-empty id; any other handle value,
                // including edit without an id, opens the add form instead.
                if (strHandleType.Equals("edit") && !string.IsNullOrEmpty(strGID))
                {
                    // The id is encoded because it sits inside the single-quoted tab URL argument.
                    stringBuilder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','users/userinfo.aspx?handle=" + strHandleType + "&id=" + EncodeQueryValue(strGID) + "');</script></script></body></html>");
                }
                else
                {
                    stringBuilder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','users/userinfo.aspx?handle=add');</script></script></body></html>");
                }
            }
            else
            {
                // Response.End stops request processing here, so when there is no handle value the
                // built markup is never written.
                Response.End();
            }
            // Clear drops anything already buffered, so the response holds only this page's
            // markup.
            Response.Clear();
            Response.Write(stringBuilder.ToString());
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <returns></returns>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder tmpstringBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder leftTopTreeBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder leftJsBuilder = new System.Text.StringBuilder();

            // For each module in list order, adds one menu item to leftNav and appends that
            // module's tree script to the result; an empty list returns an empty string and leaves
            // leftNav empty.
            foreach (ModuleEntity tmpModuleEntity in tempEntities)
            {
                //取得左侧菜单的模块
                leftNav.Append("<li id=\"nav" + tmpModuleEntity.Gid + "\"");
                leftNav.Append(" title=\"" + tmpModuleEntity.ModuleDescription + "\"");
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                leftNav.Append("<img src=\"../../images/icons/" + tmpModuleEntity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(tmpModuleEntity.ModuleDescription);
                leftNav.Append("</li>");

                tmpstringBuilder = new System.Text.StringBuilder();
                tmpstringBuilder.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + tmpModuleEntity.Gid + "\">");
                tmpstringBuilder.Append("</div>");
                //**********************构建每一个模块的Node
                leftJsBuilder.Append(LeftTreeNodeData(tmpModuleEntity));

                stringBuilder.Append(tmpstringBuilder.ToString());
            }
            // Only the collected scripts are returned; the menu markup reaches the page through
            // leftNav.
            return leftJsBuilder.ToString();
        }

        #region
        /// <summary>
        /// Serializes a node as a JSON-style object literal with an id of root plus the node Gid,
        /// numeric 0 or 1 flags and a ChildNodes value of the quoted string "null". GetSubJs later
        /// replaces that quoted placeholder with the child array, so changing its spelling breaks
        /// the nesting.
        /// </summary>
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            stringBuilder.Append("{");

            stringBuilder.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            stringBuilder.Append(",");

            stringBuilder.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            stringBuilder.Append(",");

            stringBuilder.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            stringBuilder.Append(",");

            stringBuilder.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck ? 1 : 0).ToString());
            stringBuilder.Append(",");

            stringBuilder.Append("\"complete\":1");
            stringBuilder.Append(",");

            stringBuilder.Append("\"isexpand\":" + (tempJSTreeEntity.IsExpand ? 1 : 0).ToString());
            stringBuilder.Append(",");

            stringBuilder.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            stringBuilder.Append(",");

            stringBuilder.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0).ToString());
            stringBuilder.Append(",");

            string strClasses = tempJSTreeEntity.SetClasses;
            int tmpIndex;

            // The classes value comes from the module icon: the text before the first dot is kept,
            // so user.png gives user; the key is left out when the input is null or empty or the
            // remaining name has at most one character, so a.png adds nothing.
            if (strClasses != null && !strClasses.Equals(""))
            {
                tmpIndex = strClasses.IndexOf('.');
                if (tmpIndex > -1)
                {
                    strClasses = strClasses.Substring(0, tmpIndex);
                }

                if (strClasses.Length > 1)
                {
                    stringBuilder.Append("\"classes\":\"" + strClasses + "\"");
                    stringBuilder.Append(",");
                }
            }

            stringBuilder.Append("\"ChildNodes\":\"null\"");

            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// 是否父节点
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <param name="strGID"></param>
        /// <returns></returns>
        public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            // Returns true when any entity's trimmed ParentID equals strGID exactly; it scans the
            // whole list without stopping at the first match, and a null ParentID throws.
            bool isParent = false;
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                if (tempEntity.ParentID.Trim().Equals(strGID))
                {
                    isParent = true;
                }
            }
            return isParent;
        }

        /// <summary>
        /// LeftTree
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <returns></returns>
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            //**********************构建方法体*********************
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder leftJsBuilder = new System.Text.StringBuilder();

            ModuleDA moduleDA = new ModuleDA();
            List<ModuleEntity> treeModuleEntites = moduleDA.GetSubModule(tempEntity.Gid);

            // GetSubJs walks this full submodule list, so every module's tree is built from the
            // same flat list matched by parent links.
            List<ModuleEntity> allModuleEntities = moduleDA.GetAllSubModules();

            stringBuilder.Append("<script type=\"text/javascript\">");
            // Dashes are removed so the name works as a JavaScript identifier; it becomes a global
            // variable, for example Gid AB-12 gives rootAB12=[...];.
            string tmpGid = "root" + tempEntity.Gid.Replace("-", "");

            JSTreeNodeEntity tmpNode = new JSTreeNodeEntity();
            tmpNode.Gid = tmpGid;
            tmpNode.Value = tempEntity.Gid;
            tmpNode.Text = tempEntity.ModuleDescription;
            tmpNode.SetShowCheck = false;
            tmpNode.CheckState = 0;
            tmpNode.IsExpand = true;
            tmpNode.SetChildNode = -1;
            tmpNode.SetHasChild = true;

            //**************************获取子模块集合json**************
            System.Text.StringBuilder subModuleStringBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder nullStringBuilder = new System.Text.StringBuilder();
            // An empty tempJSON makes GetSubJs return the children as a bare comma-separated list,
            // or an empty string when the module has no submodules.
            string strResult = GetSubJs(tempEntity.Gid, allModuleEntities, "");
            // With no submodules, the module itself becomes the only node, so its tree still has
            // one clickable entry.
            if (strResult.Length > 1)
            {
                subModuleStringBuilder.Append(strResult);
            }
            else
            {
                JSTreeNodeEntity tmpSubNode = new JSTreeNodeEntity();
                tmpSubNode.Gid = tempEntity.Gid.Replace("-", "");
                tmpSubNode.Text = tempEntity.ModuleDescription;
                tmpSubNode.SetShowCheck = false;
                tmpSubNode.CheckState = 0;
                tmpSubNode.IsExpand = false;
                tmpSubNode.SetChildNode = 0;
                tmpSubNode.SetClasses = tempEntity.ModuleIcon;
                // A URL of # gives a no-op link; otherwise the link opens a tab one folder up,
                // without the handle and id that GetNodeJs adds in edit mode.
                string strUrl = tempEntity.ModuleUrl.Trim();
                if (!strUrl.Equals("#"))
                {
                    strUrl = "../" + strUrl + "";
                    tmpSubNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + strUrl + "');";
                    tmpSubNode.SetHasChild = true;
                }
                else
                {
                    tmpSubNode.Value = "javascript:void(0);";
                    tmpSubNode.SetHasChild = true;
                }

                subModuleStringBuilder.Append(ConvertToJS(tmpSubNode) + ",");
            }
            //***************删除多余的
            string tmpSubJs = subModuleStringBuilder.ToString();

            // Only the fallback branch leaves a trailing comma, since GetSubJs already drops its
            // last one; the else branch leaves the text unchanged. For example {...}, becomes
            // {...}, giving rootX=[{...}];.
            if (tmpSubJs.Length > 1 && tmpSubJs.EndsWith(","))
            {
                tmpSubJs = tmpSubJs.Substring(0, tmpSubJs.Length - 1);
            }
            else
            {
                tmpSubJs = tmpSubJs.Substring(0, tmpSubJs.Length);
            }
            stringBuilder.Append(tmpGid + "=[" + tmpSubJs + "];");

            stringBuilder.Append("</script>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// LeftTree
        /// </summary>
        /// <param name="parentGid"></param>
        /// <param name="tempEntities"></param>
        /// <param name="tempJSON"></param>
        /// <returns></returns>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            // Recursively builds the comma-separated node list for the children of parentGid,
            // matching each child by comparing the trimmed parentGid with its untrimmed ParentID.
            // A child that is itself a parent is passed down as tempJSON, and the recursive call
            // returns that node with its "null" ChildNodes replaced by its children array. Parent
            // links must form a tree; a cycle recurses without end.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            System.Text.StringBuilder nodestringBuilder = new System.Text.StringBuilder();

            bool blIsParent;

            foreach (ModuleEntity tmpEntity in tempEntities)
            {
                if (parentGid.Trim().Equals(tmpEntity.ParentID))
                {
                    blIsParent = IsParent(tempEntities, tmpEntity.Gid);

                    string tmpNode = GetNodeJs(tmpEntity, blIsParent);
                    string strTmpJSON = "";

                    // For a parent, the recursive result already contains this node together with
                    // its children, so the plain node is appended only when that result is empty.
                    if (blIsParent)
                    {
                        strTmpJSON = GetSubJs(tmpEntity.Gid, tempEntities, tmpNode);
                        nodestringBuilder.Append(strTmpJSON);
                    }
                    //根据具体的节点来制定是否要添加
                    if (strTmpJSON.Trim().Equals(""))
                    {
                        nodestringBuilder.Append(tmpNode);
                    }
                }
            }

            // Every appended node ends with a comma, so the last character is dropped. For
            // example, a parent P with leaf children A and B gives {A},{B}, trimmed to {A},{B},
            // which replaces P's "null" to yield P's object with ChildNodes [{A},{B}], and P's own
            // trailing comma is kept for its caller.
            if (nodestringBuilder.Length > 1)
            {
                string tmpTreeJS = nodestringBuilder.ToString();
                tmpTreeJS = tmpTreeJS.Substring(0, tmpTreeJS.Length - 1);

                if (!tempJSON.Equals(""))
                {
                    tempJSON = tempJSON.Replace("\"null\"", "[" + tmpTreeJS + "]");
                    stringBuilder.Append(tempJSON);
                }
                else
                {
                    stringBuilder.Append(tmpTreeJS);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// LeftTree
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <param name="hasChild"></param>
        /// <returns></returns>
        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            // Describes one module as an expanded node with no checkbox that opens its URL in a
            // tab, and serializes it followed by a comma so GetSubJs can concatenate siblings.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            JSTreeNodeEntity tmpSubNode = new JSTreeNodeEntity();
            tmpSubNode.Gid = tempEntity.Gid.Replace("-", "");
            tmpSubNode.Text = tempEntity.ModuleDescription;
            tmpSubNode.SetShowCheck = false;
            tmpSubNode.CheckState = 0;
            tmpSubNode.IsExpand = true;

            tmpSubNode.SetClasses = tempEntity.ModuleIcon;

            //==============修改LoaderFrameWork
            string strUrl = tempEntity.ModuleUrl.Trim();
            if (!strUrl.Equals("#"))
            {
                // In edit mode the user's handle and id are passed on to each module page so it
                // opens the same user; strHandleType may still be null here because the tree is
                // built before DoGet checks it.
                if ("edit".Equals(strHandleType) && !string.IsNullOrEmpty(strGID))
                {
                    // For example, ModuleUrl users/role.aspx with handle edit and id 7 gives
                    // ../users/role.aspx?handle=edit&id=7.
                    strUrl = "../" + strUrl + "?handle=" + strHandleType + "&id=" + EncodeQueryValue(strGID);
                }
                else
                {
                    strUrl = "../" + strUrl;
                }
                tmpSubNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + strUrl + "');";
            }
            else
            {
                tmpSubNode.Value = "javascript:void(0);";
            }

            // Only SetHasChild differs between the branches; SetChildNode is 0 either way.
            if (hasChild)
            {
                tmpSubNode.SetChildNode = 0;
                tmpSubNode.SetHasChild = true;
            }
            else
            {
                tmpSubNode.SetChildNode = 0;
                tmpSubNode.SetHasChild = false;
            }

            return ConvertToJS(tmpSubNode) + ",";
        }
    }
}

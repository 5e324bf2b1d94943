/*
 * Builds a whole HTML page by hand and writes it in place of the normal page output. The page has
 * a header, a left navigation list, a tree, and a content area. Page_Load reads the handle and id
 * query values into fields, then DoGet loads the sea-export modules and keeps one fixed module.
 * GetTreeView fills the leftNav field with list items and returns one script per module;
 * LeftTreeNodeData, GetSubJs (recursive), GetNodeJs and ConvertToJS build that script, which
 * assigns a JSON-like node array to a variable named "root" plus the dashless Gid. A closing
 * script opens the record page in a tab, and a request with no handle ends with no page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Filter;
using System.Text;
namespace CalbeRo.Shipping
{
    public class ExchangesUnitEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Null when the request has no handle parameter; DoGet treats that as the signal to end
        /// the response.
        /// </summary>
        private string strHandleType;
        /// <summary>
        /// Stays "" unless both handle and id are given; GetNodeJs puts it in every child tab URL.
        /// </summary>
        private string strGID = "";
        /// <summary>
        /// Filled by GetTreeView and read by DoGet afterwards. It is an instance field, so each
        /// call to GetTreeView adds more items.
        /// </summary>
        StringBuilder leftNav = new StringBuilder();
        StringBuilder leftTree = new StringBuilder();
        StringBuilder tmpLeftTree = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            LeftTreeCssFilter vificationUser = new LeftTreeCssFilter(Page.Request);
            if (Request.QueryString["handle"] != null)
            {
                // Lower-cased so that "Edit" or "EDIT" match the "edit" test in DoGet.
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();
                // The id is read only inside the handle check, so an id given without a handle is
                // ignored.
                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
            }
            this.DoGet();

        }

        #region 初始化菜单操作
        /*
         * 过滤菜单
         * */
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            // Keeps the input order and returns an empty list when nothing matches; the navigation
            // list and tree scripts then come out empty.
            List<ModuleEntity> tempModuleEntites = new List<ModuleEntity>();
            foreach (ModuleEntity enti in moduleEntites)
            {
                // Only the module with this fixed Gid is kept; the comparison is exact and
                // case-sensitive.
                if (enti.Gid == "0791bbcc-8079-49de-8175-6063b9826ac0")
                {
                    tempModuleEntites.Add(enti);
                }
            }
            return tempModuleEntites;
        }
        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public void DoGet()
        {
            ModuleDA moduleDA = new ModuleDA();
            // The module list is then narrowed by ActionFilter, so only its single match reaches
            // the navigation.
            List<ModuleEntity> moduleEntitys = moduleDA.GetModuleByType(CalbeRo.EntityDA.ModuleDA.ModuleType.SEAEXPORT);
            moduleEntitys = ActionFilter(moduleEntitys);
            StringBuilder strResult = new StringBuilder();
            LeftTreeCssFilter vificationUser = new LeftTreeCssFilter(this.Page.Request);
            string strVersion = vificationUser.Version.Trim();
            string strBrowserType = vificationUser.BrowserName.ToLower().Trim();
            strResult.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            strResult.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            // Only an exact trimmed version of "6.0" with browser name "ie" gets the default style
            // folder; every other browser or version gets the IE8 folder.
            if (strVersion.Equals("6.0") && strBrowserType.Equals("ie"))
            {
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else
            {
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            strResult.Append("<style type=\"text/css\">");
            strResult.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            strResult.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            strResult.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            strResult.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");
            strResult.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            strResult.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            // jQuery.noConflict gives $ back to other scripts, so page scripts reach jQuery
            // through $j instead.
            strResult.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            strResult.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            strResult.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
            strResult.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");
            strResult.Append("</head><body style=\"background-color:#ecf2ff\">");
            strResult.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            strResult.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            strResult.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            strResult.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
            strResult.Append("</td>");
            strResult.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            strResult.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");

            //上侧功能条 开始
            strResult.Append("<tr><td height=\"37\" valign=\"middle\">");
            strResult.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            strResult.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            strResult.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            strResult.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            strResult.Append("</td></tr>");
            //上侧功能条 结束
            //标签工具条 开始
            strResult.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            strResult.Append("</td></tr></table></td></tr>");
            //标签工具条 结束
            strResult.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
            //功能按扭从这里加载 开始
            strResult.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            strResult.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            strResult.Append("</ul></li></ul>");//功能按扭从这里加载 结束

            //左侧菜单和树形构成左侧导航栏 开始
            strResult.Append("<div id=\"tree\"></div><ul id=\"nav\">");
            // Must run before the next line, because it fills leftNav as a side effect while
            // returning the tree scripts.
            String nodeScript = GetTreeView(moduleEntitys);
            strResult.Append(leftNav.ToString());
            strResult.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");//左侧菜单和树形构成左侧导航栏 结束
            #region 右侧iframe
            strResult.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");
            #endregion
            // The per-module scripts go after the layout table and before the CreateTab script
            // that closes the page.
            strResult.Append(nodeScript);
            if (strHandleType != null)
            {
                // This branch needs strHandleType to be "edit", so the URL it writes always
                // carries handle=edit. Any other handle value, or "edit" with an empty id, falls
                // through to the add page.
                if (strHandleType.Equals("edit") && !strGID.Equals(""))
                {
                    strResult.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/ExchangesUnitInfo.aspx?handle=" + strHandleType + "&id=" + UrlParam(strGID) + "');</script></body></html>");
                }
                else
                {
                    strResult.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/ExchangesUnitInfo.aspx?handle=add');</script></body></html>");
                }
            }
            else
            {
                // Response.End stops the request here, so the Clear and Write below run only when
                // a handle was given.
                Response.End();
            }
            // Clear drops any output already buffered, so the client gets only the markup built in
            // strResult.
            Response.Clear();
            Response.Write(strResult.ToString());
        }

        /// <summary>
        /// 根据一级模块生成树形结构，并写出javascript方法
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <returns></returns>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder tempAllTreeStr = new StringBuilder();
            StringBuilder tempTreeStr = new StringBuilder();
            StringBuilder tempAllNodeStr = new StringBuilder();
            StringBuilder tempNodeStr = new StringBuilder();
            foreach (ModuleEntity tempEntity in tempEntities)
            {

                // Each item's id is "nav" plus the Gid with dashes kept. The tree script variables
                // use the dashless form instead.
                leftNav.Append("<li id=\"nav" + tempEntity.Gid + "\"");
                leftNav.Append(" title=\"" + tempEntity.ModuleDescription + "\"");
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                leftNav.Append("<img src=\"../../images/icons/" + tempEntity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(tempEntity.ModuleDescription);
                leftNav.Append("</li>");
                tempTreeStr = new StringBuilder();
                tempTreeStr.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + tempEntity.Gid + "\">");
                tempTreeStr.Append("</div>");

                // LeftTreeNodeData queries the module store again for each top module, so the
                // database is hit once per entry in the list.
                tempAllNodeStr.Append(LeftTreeNodeData(tempEntity));//生成onLoad事件
                tempAllTreeStr.Append(tempTreeStr.ToString());
            }
            return tempAllNodeStr.ToString();
        }

        /// <summary>
        /// 将JSTreeNodeEntity对象转化为JS，供树形使用
        /// </summary>
        /// <param name="tempJSTreeEntity">JSTreeNodeEntity对象</param>
        /// <returns></returns>
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            // Writes one node as a JSON-like object. Field values are inserted as they are, with
            // quotes added around them.
            StringBuilder jsonStr = new StringBuilder();
            jsonStr.Append("{");
            // The id is always "root" plus the Gid given. GetNodeJs passes the Gid without dashes,
            // so "ab-12" becomes "rootab12".
            jsonStr.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            jsonStr.Append(",");
            jsonStr.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            jsonStr.Append(",");
            jsonStr.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            jsonStr.Append(",");
            jsonStr.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck == true ? 1 : 0));
            jsonStr.Append(",");
            // complete and isexpand are fixed at 1 whatever the entity holds.
            jsonStr.Append("\"complete\":1");
            jsonStr.Append(",");
            jsonStr.Append("\"isexpand\":1" );
            jsonStr.Append(",");

            // CheckState is written as a bare number, not a quoted string.
            jsonStr.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            jsonStr.Append(",");
            jsonStr.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild == true ? 1 : 0));
            jsonStr.Append(",");
            String tmpClasses = tempJSTreeEntity.SetClasses;
            if (tmpClasses != null && !tmpClasses.Equals(""))
            {
                // Keeps the text before the first dot of the icon name as the CSS class, e.g.
                // "folder.png" gives "folder". A name with no dot is used whole.
                int _n = tmpClasses.IndexOf('.');
                if (_n >= 0)
                {
                    tmpClasses = tmpClasses.Substring(0, _n);
                }

                // A class name of one character or none is dropped. For example, ".png" gives ""
                // and "a.gif" gives "a", and neither is written.
                if (tmpClasses.Length > 1)
                {
                    jsonStr.Append("\"classes\":\"" + tmpClasses + "\"");
                    jsonStr.Append(",");
                }
            }


            // The quoted "null" is a placeholder. GetSubJs replaces it with the child array when
            // the node has children.
            jsonStr.Append("\"ChildNodes\":\"null\"");
            jsonStr.Append("}");

            return jsonStr.ToString();
        }

        /// <summary>
        /// 公查是否有子节点
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <param name="strGID"></param>
        /// <returns></returns>
        public bool IsParent(List<ModuleEntity> tempEntities, String strGID)
        {
            bool isParent = false;
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                // strGID here is the parameter, which hides the page field of the same name.
                // ParentID is trimmed before the exact comparison, and the loop checks every
                // entity even after a match.
                if (tempEntity.ParentID.Trim().Equals(strGID))
                {
                    isParent = true;
                }
            }
            return isParent;
        }

        /// <summary>
        /// 获取左侧树形导航数据
        /// </summary>
        /// <returns></returns>
        public String LeftTreeNodeData(ModuleEntity tempEntity)
        {
            StringBuilder leftList = new StringBuilder();
            StringBuilder childString = new StringBuilder();
            ModuleDA moduleDA = new ModuleDA();
            List<ModuleEntity> tempEntities = moduleDA.GetSubModule(tempEntity.Gid);
            // Every sub-module is loaded here, and GetSubJs walks this full list to find
            // descendants of the given module.
            List<ModuleEntity> allModuleEntities = moduleDA.GetAllSubModules();

            leftList.Append("<script type=\"text/javascript\">");
            // Used as the name of the global JS variable that holds this module's nodes. For
            // example, Gid "ab-12" gives variable "rootab12".
            String tempParentID = "root" + tempEntity.Gid.Replace("-", "");
            JSTreeNodeEntity tempJSTreeNodeEntity = new JSTreeNodeEntity();
            tempJSTreeNodeEntity.Gid = tempParentID;
            tempJSTreeNodeEntity.Value = tempEntity.Gid;
            tempJSTreeNodeEntity.Text = tempEntity.ModuleDescription;
            tempJSTreeNodeEntity.SetShowCheck = false;
            tempJSTreeNodeEntity.CheckState = 0;
            tempJSTreeNodeEntity.IsExpand = true;
            tempJSTreeNodeEntity.SetChildNode = -1;
            tempJSTreeNodeEntity.SetHasChild = true;
            StringBuilder tempQS = new StringBuilder();
            StringBuilder tempJS = new StringBuilder();
            // An empty template means the top call returns the child nodes joined by commas, with
            // no trailing comma.
            String tempChild = GetSubJs(tempEntity.Gid, allModuleEntities, "");
            // When the module has no children, the else branch puts the module itself in as a
            // single node so the tree is not empty.
            if (tempChild.Length > 1)
            {
                tempQS.Append(tempChild);
            }
            else
            {
                JSTreeNodeEntity tmpJSTreeNodeEntity = new JSTreeNodeEntity();
                tmpJSTreeNodeEntity.Gid = tempEntity.Gid.Replace("-", "");
                tmpJSTreeNodeEntity.Text = tempEntity.ModuleDescription;
                tmpJSTreeNodeEntity.SetShowCheck = false;
                tmpJSTreeNodeEntity.CheckState = 0;
                tmpJSTreeNodeEntity.IsExpand = false;
                tmpJSTreeNodeEntity.SetChildNode = 0;
                tmpJSTreeNodeEntity.SetClasses = tempEntity.ModuleIcon;

                String _sUrl = tempEntity.ModuleUrl.Trim();
                // A ModuleUrl of "#" means no page. Otherwise the node's value is a CreateTab call
                // for "../" plus the URL, with no handle or id added.
                if (!_sUrl.Equals("#"))
                {
                        _sUrl = "../" + _sUrl;
                        tmpJSTreeNodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + _sUrl + "');";
                      tmpJSTreeNodeEntity.SetHasChild = true;
                }
                else
                {
                    tmpJSTreeNodeEntity.Value = "javascript:void(0);";
                    tmpJSTreeNodeEntity.SetHasChild = true;
                }
                // A comma is added here to match what GetNodeJs returns. The check below then
                // removes it.
                tempQS.Append(ConvertToJS(tmpJSTreeNodeEntity) + ",");
            }

            String tempQSs = tempQS.ToString();
            // Only the single-node path leaves a trailing comma; GetSubJs output already has it
            // stripped. Example: "{A}," becomes "{A}", giving "rootab12=[{A}];".
            if (tempQSs.Length > 1 && tempQSs.EndsWith(","))
            {
                tempQSs = tempQSs.Substring(0, tempQSs.Length - 1);
            }
            else
            {
                tempQSs = tempQSs.Substring(0, tempQSs.Length);
            }
            leftList.Append(tempParentID + "=[" + tempQSs + "];");
            leftList.Append("</script>");
            return leftList.ToString();
        }

        /// <summary>
        /// 获取二级及下级的javascript
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <returns></returns>
        public String GetSubJs(String parentGid, List<ModuleEntity> tempEntities, String tempJSON)
        {
            StringBuilder sbChildPageUrl = new StringBuilder();
            StringBuilder sbUrl = new StringBuilder();
            bool tempIsParent;
            String tempJS;
            String tempJSs;
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                // parentGid is trimmed here but ParentID is not, while IsParent trims ParentID. A
                // ParentID with extra spaces counts as a parent there but matches no child here.
                if (parentGid.Trim().Equals(tempEntity.ParentID))
                {
                    // IsParent scans the whole list again for each matching child, so each level
                    // costs about the square of the list size.
                    tempIsParent = IsParent(tempEntities, tempEntity.Gid);
                    tempJS = GetNodeJs(tempEntity, tempIsParent);
                    tempJSs = "";
                    if (tempIsParent)
                    {
                        // The child's own node text is passed down as the template. The call
                        // returns that node with its placeholder replaced by its children, still
                        // ending in a comma.
                        tempJSs = GetSubJs(tempEntity.Gid, tempEntities, tempJS);
                        sbUrl.Append(tempJSs);
                    }
                    // If the recursion found no children (see the trimming note above), the child
                    // is still written with its "null" placeholder so it is not lost.
                    if (tempJSs.Trim().Equals(""))
                    {
                        sbUrl.Append(tempJS);
                    }
                }
            }
            // Each piece is at least "{...},", so a length over 1 means at least one child was
            // found. Otherwise "" is returned.
            if (sbUrl.Length > 1)
            {
                String _nS = sbUrl.ToString();
                // Removes the trailing comma left by the last child. For example, "{A},{B},"
                // becomes "{A},{B}".
                _nS = _nS.Substring(0, _nS.Length - 1);
                if (!tempJSON.Equals(""))
                {
                   
                    // In nested calls, the template's quoted "null" becomes the child array, e.g.
                    // ..."ChildNodes":[{A},{B}]}, so the parent's value nests its children.
                    tempJSON = tempJSON.Replace("\"null\"", "[" + _nS + "]");
                    sbChildPageUrl.Append(tempJSON);
                }
                else
                {
                    sbChildPageUrl.Append(_nS);
                }
            }
            return sbChildPageUrl.ToString();
        }

        /// <summary>
        /// 生成Node JS
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <param name="hasChild"></param>
        /// <returns></returns>
        public String GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            StringBuilder sbUrl = new StringBuilder();
            JSTreeNodeEntity tmpJSTreeNodeEntity = new JSTreeNodeEntity();
            tmpJSTreeNodeEntity.Gid = tempEntity.Gid.Replace("-", "");
            tmpJSTreeNodeEntity.Text = tempEntity.ModuleDescription;
            tmpJSTreeNodeEntity.SetShowCheck = false;
            tmpJSTreeNodeEntity.CheckState = 0;
            tmpJSTreeNodeEntity.IsExpand = false;
            tmpJSTreeNodeEntity.SetClasses = tempEntity.ModuleIcon;

            String _sUrl = tempEntity.ModuleUrl.Trim();
            if (!_sUrl.Equals("#"))
            {
                _sUrl = "../" + _sUrl;
                // Every child page opens in edit mode for the page's own id. The "?" is appended
                // directly, so ModuleUrl is expected to have no query string of its own.
                tmpJSTreeNodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + _sUrl + "?handle=edit&id=" + UrlParam(strGID) + "');";
            }
            else
            {
                tmpJSTreeNodeEntity.Value = "javascript:void(0);";
            }

            if (hasChild)
            {
                // SetChildNode is 0 in both branches; only SetHasChild depends on hasChild.
                tmpJSTreeNodeEntity.SetChildNode = 0;
                tmpJSTreeNodeEntity.SetHasChild = true;
            }
            else
            {
                tmpJSTreeNodeEntity.SetChildNode = 0;
                tmpJSTreeNodeEntity.SetHasChild = false;
            }

            // The trailing comma lets GetSubJs join sibling nodes by plain appending and then
            // strip only the last comma.
            return ConvertToJS(tmpJSTreeNodeEntity) + ",";
        }

        private static string UrlParam(string value)
        {
            // The value sits inside a single-quoted JS string in CreateTab. An apostrophe left by
            // UrlEncode is turned into %27, so "a'b" becomes "a%27b" and cannot close that string;
            // spaces become "+".
            return HttpUtility.UrlEncode(value).Replace("'", "%27");
        }
        #endregion
    }
}

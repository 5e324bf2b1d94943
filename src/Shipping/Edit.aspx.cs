/*
 * Builds the whole HTML page for the sea-export edit screen as one string and writes it straight
 * to the response, in place of any markup the page itself would render. Page_Load reads the handle
 * and id query values into fields. DoGet then loads the module list, keeps one fixed module, and
 * calls GetTreeView, which fills the shared leftNav buffer with navigation items and returns
 * script blocks that assign each module's tree as a JavaScript array. The tree JSON is built
 * recursively: GetSubJs walks parent links, and GetNodeJs and ConvertToJS emit each node with a
 * "null" child placeholder that is later replaced by the children's array. A closing script opens
 * the first tab with a URL chosen from the handle and from the record's bsstatus.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
using CalbeRo.Filter;

namespace CalbeRo.Shipping
{
    public partial class Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Filled with one list item per module by GetTreeView and read by DoGet, so it holds text
        /// only after GetTreeView has run; it belongs to the page instance, so a second GetTreeView
        /// call would append duplicate items.
        /// </summary>
        private StringBuilder leftNav = new StringBuilder();
        private StringBuilder leftTree = new StringBuilder();
        private StringBuilder tmpLeftTree = new StringBuilder();

        /// <summary>
        /// Lowercased, trimmed value of the handle query parameter; stays null when the parameter
        /// is absent, which sends DoGet down the branch that adds no opening tab.
        /// </summary>
        private string strHandleType;
        /// <summary>
        /// Trimmed id query value, read only when handle is present; GetNodeJs also reads it and
        /// treats null as an empty string.
        /// </summary>
        private string strGID;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //浏览器检测
            HttpRequest currentRequest = Page.Request;
            LeftTreeCssFilter currentBrowser = new LeftTreeCssFilter(currentRequest);

            //判断操作类型
            if (Request.QueryString["handle"] != null)
            {
                // ToLower lets "Edit" or "EDIT" match the lowercase comparisons in DoGet.
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();
                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
            }

            // Runs on every request, postbacks included, and replaces the whole response each
            // time.
            DoGet();
        }


        /// <summary>
        /// Percent-encodes a value for a query string that sits inside a single-quoted JavaScript
        /// string; null becomes an empty string, and apostrophes are forced to %27 so they cannot
        /// close that literal. For example "a b'c" becomes "a+b%27c".
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            return HttpUtility.UrlEncode(value ?? "").Replace("'", "%27");
        }

        /// <summary>
        /// Keeps only the entries whose Gid equals one fixed identifier, in input order; the result
        /// is empty when none match and can hold more than one entry if the source repeats that
        /// Gid.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            //获得该模块用户有权限操作的模块实体（包括自身）
            List<ModuleEntity> tempReturnEntities = new List<ModuleEntity>();
            foreach(ModuleEntity tempEntity in moduleEntites)
            {
                if (tempEntity.Gid == "0791bbcc-8079-49de-8175-6063b9826ac7")
                {
                    tempReturnEntities.Add(tempEntity);
                }
            }
            
            return tempReturnEntities;
        }
        
        public void DoGet()
        {
            ModuleDA tempModuleDA = new ModuleDA();
            // Only the module kept by ActionFilter gets a navigation item and a tree below.
            List<ModuleEntity> tempEntities = ActionFilter(tempModuleDA.GetModuleByType(ModuleDA.ModuleType.SEAEXPORT));           
            StringBuilder sbHtml = new StringBuilder();

            //检测浏览器版本
            LeftTreeCssFilter currentBrowser = new LeftTreeCssFilter(this.Page.Request);
            string strVersion = currentBrowser.Version.Trim();
            string strBrowserName = currentBrowser.BrowserName.ToLower().Trim();

            //直接输出Html,并把Head，以及整个布局都弄到html里面去
            sbHtml.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sbHtml.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            // Exact text match: only a browser reported as "ie" with version "6.0" gets the
            // stylesheets from the default folder; every other browser, including other IE
            // versions, gets the IE8 folder.
            if (strVersion.Equals("6.0") && (strBrowserName.Equals("ie")))
            {
                sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else
            {
                sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            sbHtml.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            sbHtml.Append("<style type=\"text/css\">");
            sbHtml.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            sbHtml.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            sbHtml.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            sbHtml.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");
            sbHtml.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            sbHtml.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            sbHtml.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            sbHtml.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            sbHtml.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
            sbHtml.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");

            sbHtml.Append("</head><body style=\"background-color:#ecf2ff\">");

            //table
            sbHtml.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            //hide
            sbHtml.Append("<tr style=\"height:0px; visibility:hidden;display:none;\"><td height=\"60\" colspan=\"3\" valign=\"top\">");
            sbHtml.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            //title
            sbHtml.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
            sbHtml.Append("</td>");
            sbHtml.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            sbHtml.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            sbHtml.Append("<tr><td height=\"37\" valign=\"middle\">");
            sbHtml.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            sbHtml.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            sbHtml.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            sbHtml.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            sbHtml.Append("</td></tr>");
            sbHtml.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            sbHtml.Append("</td></tr></table></td></tr>");
            //show
            sbHtml.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
            sbHtml.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            sbHtml.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            sbHtml.Append("</ul></li></ul>");
            //下左菜单
            sbHtml.Append("<div id=\"tree\"></div><ul id=\"nav\">");

            //递归显示左侧菜单（替换原有方式)
            string Data = GetTreeView(tempEntities);
            // GetTreeView on the line above has just filled leftNav as a side effect; reading it
            // before that call would give an empty menu.
            sbHtml.Append(leftNav.ToString());

            sbHtml.Append("</ul></td>");
            //竖里
            sbHtml.Append("<td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");
            sbHtml.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\">");
            sbHtml.Append("<div id=\"dvContent\"></div></td></tr></table>");

            // Data holds one script block per module that defines its tree array; it goes after
            // the layout table and before the tab script at the end of the body.
            sbHtml.Append(Data);
            //新建和不是复制的时候有表头加载

            if (strHandleType != null)
            {
                // An edit with an id checks the record's status so the opened tab can pass
                // hdenabled=false; any other handle value, or edit or addfull without an id, falls
                // through to opening a blank add form.
                if (strHandleType.Equals("edit") && (!string.IsNullOrEmpty(strGID)))
                {

                    T_ALL_DA SoaDA = new T_ALL_DA();

                    // The id goes into a SQL string literal with each apostrophe doubled; the
                    // result is compared as text, so only a value whose trimmed text is exactly
                    // "True" selects the hdenabled=false URL.
                    string strWhere = SoaDA.GetStrSQL("bsstatus", "select bsstatus from op_seae where bsno='" + strGID.Replace("'", "''") + "'");
                    if (strWhere.Trim() == "True")
                    {
                        sbHtml.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=" + EncodeQueryValue(strHandleType) + "&id=" + EncodeQueryValue(strGID) + "&hdenabled=false&opstatus=op_seae');</script></body></html>");
                    }
                    else
                    {
                        sbHtml.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=" + EncodeQueryValue(strHandleType) + "&id=" + EncodeQueryValue(strGID) + "&opstatus=op_seae');</script></body></html>");
                    }


                }
                else if (strHandleType.Equals("addfull") && (!string.IsNullOrEmpty(strGID)))
                {
                    sbHtml.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=" + EncodeQueryValue(strHandleType) + "&id=" + EncodeQueryValue(strGID) + "&opstatus=op_seae');</script></body></html>");
                }
                else
                {
                    // Any other handle value ignores the id and opens the form with handle=add.
                    sbHtml.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=add&opstatus=op_seae');</script></body></html>");
                }
            }
            else
            {
                // With no handle at all, the request is marked complete, yet the lines below still
                // clear the response and write the page, with no CreateTab script.
                HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
            // Clear discards any output buffered so far, so the browser receives only the
            // hand-built document.
            Response.Clear();
            Response.Write(sbHtml.ToString());
        }


        /// <summary>
        /// Returns the concatenated script blocks from LeftTreeNodeData, one per module in list
        /// order, while appending each module's navigation item to the leftNav field.
        /// </summary>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            //返回树和导航
            StringBuilder returnHtml = new StringBuilder();

            //保存树
            StringBuilder treeHtml = new StringBuilder();

            //保存JSON
            StringBuilder allJS = new StringBuilder();

            StringBuilder JS = new StringBuilder();

            //循环，选出所有的根节点模块
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                //左侧导航
                leftNav.Append("<li id=\"nav" + tempEntity.Gid + "\"");
                // The title and the visible text both use ModuleDescription; the li id is "nav"
                // plus the Gid with its hyphens kept.
                leftNav.Append(" title=\"" + tempEntity.ModuleDescription + "\"");
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                leftNav.Append("<img src=\"../../images/icons/" + tempEntity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(tempEntity.ModuleDescription);
                leftNav.Append("</li>");

                //左侧树
                JS = new StringBuilder();
                JS.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + tempEntity.Gid + "\">");
                JS.Append("</div>");

                // Each call fetches sub-module data from ModuleDA anew, two queries per module.
                allJS.Append(LeftTreeNodeData(tempEntity));

                treeHtml.Append(JS.ToString());
            }

            returnHtml.Append(allJS.ToString());

            return returnHtml.ToString();
        }

        //转换成JSON
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            // Serialises a node by string concatenation rather than a JSON library: showcheck and
            // hasChildren become 1 or 0, and complete and isexpand are always 1 whatever IsExpand
            // holds.
            StringBuilder JSON = new StringBuilder();

            JSON.Append("{");
            // Callers pass Gids with hyphens removed, so a node id has the same "root" plus Gid
            // form as the variable name LeftTreeNodeData declares.
            JSON.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            JSON.Append(",");
            JSON.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            JSON.Append(",");
            JSON.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            JSON.Append(",");
            JSON.Append("\"showcheck\":" + ((tempJSTreeEntity.SetShowCheck) ? 1 : 0).ToString());
            JSON.Append(",");
            JSON.Append("\"complete\":1");
            JSON.Append(",");
            JSON.Append("\"isexpand\":1");
            JSON.Append(",");
            JSON.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            JSON.Append(",");
            JSON.Append("\"hasChildren\":" + ((tempJSTreeEntity.SetHasChild) ? 1 : 0).ToString());
            JSON.Append(",");

            //加了这个只会影响根目录图标(按.分成每个从高往低的)
            string iconString = tempJSTreeEntity.SetClasses;
            // Only the text before the first dot is used, and it is emitted only if longer than
            // one character: "folder.png" gives classes "folder", "a.gif" gives "a" and is
            // dropped, and a value without a dot is used whole.
            if (iconString != null && (!iconString.Equals("")))
            {
                int index = iconString.IndexOf('.');
                if (index >= 0)
                {
                    iconString = iconString.Substring(0, index);
                }
                if (iconString.Length > 1)
                {
                    JSON.Append("\"classes\":\"" + iconString + "\"");
                    JSON.Append(",");
                }
            }


            // The quoted "null" is a placeholder: GetSubJs replaces it with the children's array,
            // so a node without children keeps the string "null" here.
            JSON.Append("\"ChildNodes\":\"null\"");
            JSON.Append("}");

            return JSON.ToString();
        }

        //判断是否为父
        public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            // True when any entry's trimmed ParentID equals strGID; the loop scans the whole list
            // without stopping at the first match, and an entry with a null ParentID makes Trim
            // throw. The parameter strGID hides the field of the same name.
            bool hasChild = false;
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                //如果父等于当前的
                if (tempEntity.ParentID.Trim().Equals(strGID))
                {
                    hasChild = true;
                }
            }
            return hasChild;
        }

        //输出每个{模块}并定义JS变量
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            // Produces one script element that assigns a global JavaScript variable named "root"
            // plus the module Gid without hyphens, holding the array of the module's top-level
            // tree nodes; a Gid "ab-cd" yields "rootabcd=[...];".
            StringBuilder finalHtml = new StringBuilder();

            StringBuilder returnHtml = new StringBuilder();

            //获取所有子模块
            ModuleDA paraModuleDA = new ModuleDA();
            List<ModuleEntity> tempEntities = paraModuleDA.GetSubModule(tempEntity.Gid);
            // GetSubJs walks this whole sub-module list, finding each level's children by
            // ParentID.
            List<ModuleEntity> allEntities = paraModuleDA.GetAllSubModules();

            finalHtml.Append("<script type=\"text/javascript\">");

            //Jsonname，以及Id 
            string JsonName = "root" + tempEntity.Gid.Replace("-", "");
            JSTreeNodeEntity tempJSEntity = new JSTreeNodeEntity();
            tempJSEntity.Gid = JsonName;
            tempJSEntity.Value = tempEntity.Gid;
            tempJSEntity.Text = tempEntity.ModuleDescription;
            tempJSEntity.SetShowCheck = false;
            tempJSEntity.CheckState = 0;
            tempJSEntity.IsExpand = true;
            tempJSEntity.SetChildNode = -1;
            tempJSEntity.SetHasChild = true;

            //分别获得根节点和子节点JSON
            StringBuilder titleJS = new StringBuilder();

            StringBuilder subJS = new StringBuilder();
            //替换原有递归
            string returnString = GetSubJs(tempEntity.Gid, allEntities, "");

            // An empty result means no sub-module names this module as parent, so the tree falls
            // back to a single node for the module itself, linking to its own URL unless that URL
            // is "#".
            if (returnString.Length > 1)
            {
                titleJS.Append(returnString);
            }
            else
            {
                //为了链接，只有根模块才有title
                JSTreeNodeEntity tempTitleEntity = new JSTreeNodeEntity();
                tempTitleEntity.Gid = tempEntity.Gid.Replace("-", "");
                tempTitleEntity.Text = tempEntity.ModuleDescription;
                tempTitleEntity.SetShowCheck = false;
                tempTitleEntity.CheckState = 0;
                tempTitleEntity.IsExpand = true;
                tempTitleEntity.SetChildNode = 0;
                tempTitleEntity.SetClasses = tempEntity.ModuleIcon;
                string titleUrl = tempEntity.ModuleUrl.Trim();
                if (!titleUrl.Equals("#"))
                {
                    // Stored URLs are relative and get "../" prepended; the tab call carries the
                    // description and URL inside single-quoted JavaScript strings.
                    titleUrl = "../" + titleUrl;
                    tempTitleEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + titleUrl + "');";
                    tempTitleEntity.SetHasChild = true;
                }
                else
                {
                    tempTitleEntity.Value = "javascript:void(0);";
                    tempTitleEntity.SetHasChild = true;
                }
                titleJS.Append(ConvertToJS(tempTitleEntity) + ",");
            }
            string titleJS1 = titleJS.ToString();
            // Only the fallback path leaves a trailing comma, since GetSubJs already strips its
            // own; removing it keeps the array literal free of a trailing comma.
            if (titleJS1.Length > 1 && titleJS1.EndsWith(","))
            {
                titleJS1 = titleJS1.Substring(0, titleJS1.Length - 1);
            }
            else
            {
                titleJS1 = titleJS1.Substring(0, titleJS1.Length);
            }

            //输出JS变量
            finalHtml.Append(JsonName + "=[" + titleJS1 + "];");

            finalHtml.Append("</script>");

            returnHtml.Append(finalHtml.ToString());

            return returnHtml.ToString();
        }

        //递归获得所有子节点JSON（新Sql方法）
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            // Returns the JSON of every child of parentGid, comma-separated without a trailing
            // comma; when tempJSON (the parent's node with its trailing comma) is given, that list
            // is put into the parent's "null" placeholder and the parent node is returned instead,
            // comma kept. Trace: R has children A and C, and A has child B. The call for R
            // recurses for A with A's node text, which returns A's node holding "ChildNodes":[B]
            // plus a comma; C adds its own node and comma; stripping the last comma gives
            // "A-with-B,C".
            StringBuilder returnSB = new StringBuilder();

            StringBuilder subJSON = new StringBuilder();

            foreach (ModuleEntity tempEntity in tempEntities)
            {
                // Children keep the order of the list returned by GetAllSubModules.
                if (parentGid.Trim().Equals(tempEntity.ParentID))
                {
                    //获得当前子JSON
                    bool hasChild = IsParent(tempEntities, tempEntity.Gid);

                    string tempJson = GetNodeJs(tempEntity, hasChild);

                    string subString = "";

                    if (hasChild)
                    {
                        //如果还有子并且为只选显示菜单时
                        subString = GetSubJs(tempEntity.Gid, tempEntities, tempJson);
                        subJSON.Append(subString);
                    }

                    // If the recursion produced nothing, the child is still added as a plain node
                    // with its "null" placeholder.
                    if (subString.Trim().Equals(""))
                    {
                        subJSON.Append(tempJson);
                    }
                }
            }

            if (subJSON.Length > 1)
            {
                string returnJs = subJSON.ToString();
                // Drops the trailing comma left by the last appended node.
                returnJs = returnJs.Substring(0, returnJs.Length - 1);

                if (!tempJSON.Equals(""))
                {
                    // ConvertToJS writes the placeholder once per node, so this fills the parent's
                    // ChildNodes value.
                    tempJSON = tempJSON.Replace("\"null\"", "[" + returnJs + "]");
                    returnSB.Append(tempJSON);
                }
                else
                {
                    returnSB.Append(returnJs);
                }
            }

            return returnSB.ToString();
        }

        //只输出当前节点的JSON（新Sql）
        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            // Builds one tree node for a sub-module, always followed by a comma that GetSubJs
            // relies on when it joins siblings and trims the end.
            StringBuilder returnSB = new StringBuilder();

            JSTreeNodeEntity tempJSTreeNode = new JSTreeNodeEntity();
            //因为值不连字符所以删去连字符替换数据库原本得到的
            tempJSTreeNode.Gid = tempEntity.Gid.Replace("-", "");
            tempJSTreeNode.Text = tempEntity.ModuleDescription; ;
            tempJSTreeNode.SetShowCheck = false;
            tempJSTreeNode.CheckState = 0;
            tempJSTreeNode.IsExpand = true;
            tempJSTreeNode.SetClasses = tempEntity.ModuleIcon;
            string navUrl = tempEntity.ModuleUrl.Trim();
            // For a linked node, the record's bsstatus is read for the page's strGID, one query
            // per linked node, and the tab URL passes handle=edit with that id; a trimmed "True"
            // status adds hdenabled=false, just as DoGet does for its first tab.
            if (!navUrl.Equals("#"))
            {
                //添加相对路径
                navUrl = "../" + navUrl;
                T_ALL_DA soaDA = new T_ALL_DA();
                string strWhere = soaDA.GetStrSQL("bsstatus", "select bsstatus from op_seae where bsno='" + (strGID ?? "").Replace("'", "''") + "'");
                if (strWhere.Trim() == "True")
                {
                    tempJSTreeNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + navUrl + "?handle=edit&id=" + EncodeQueryValue(strGID) + "&opstatus=op_seae&hdenabled=false');";
                }
                else
                {
                    tempJSTreeNode.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + navUrl + "?handle=edit&opstatus=op_seae&id=" + EncodeQueryValue(strGID) + "');";
                }
            }
            else
            {
                // "#" marks a node that opens nothing when clicked.
                tempJSTreeNode.Value = "javascript:void(0);";
            }

            // SetChildNode is 0 in both branches; only SetHasChild follows hasChild, and
            // ConvertToJS writes it as hasChildren 1 or 0.
            if (hasChild)
            {
                tempJSTreeNode.SetChildNode = 0;
                tempJSTreeNode.SetHasChild = true;
            }
            else
            {
                tempJSTreeNode.SetChildNode = 0;
                tempJSTreeNode.SetHasChild = false;
            }

            returnSB.Append(ConvertToJS(tempJSTreeNode) + ",");

            return returnSB.ToString();
        }
    }
}

/*
 * Builds a complete HTML page as one string and writes it straight to the response, in place of
 * the normal page output. Page_Load reads handle, id and isenabled from the query string into
 * fields, and DoGet then loads the SEAIMPORT modules and keeps only the one whose Gid matches a
 * fixed value. DoGet emits stylesheet links chosen by browser, a left navigation list, one script
 * block of tree data per module, and a closing script that opens the first tab. The tree data is
 * built recursively: LeftTreeNodeData loads every sub-module once, and GetSubJs walks children by
 * ParentID using IsParent and GetNodeJs. ConvertToJS renders each node as an object literal, and a
 * node's "null" ChildNodes placeholder is later swapped for an array of its children. GetTreeView
 * fills the leftNav field as a side effect, so it must run before DoGet reads that field.
 */
using System;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.Filter;


namespace CalbeRo.BrinolorInfo
{
    public partial class BrinolorEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Gets one li element per module from GetTreeView, and DoGet appends its text inside the
        /// nav list. Every call to GetTreeView adds to it again, so a second call would duplicate
        /// the items.
        /// </summary>
        private StringBuilder leftNav = new StringBuilder();
        private StringBuilder leftTree = new StringBuilder();
        private StringBuilder tmpLeftTree = new StringBuilder();       
        private string strHandleType; //页面要执行功能
        /// <summary>
        /// The record id from the query string. It stays null when there is no id or no handle, and
        /// GetNodeJs also reads it to build edit links and the bsstatus lookup.
        /// </summary>
        private string strGID;
        /// <summary>
        /// The raw isenabled value. Only the exact text "True" skips the database status lookup in
        /// DoGet.
        /// </summary>
        private string strEnabled;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            HttpRequest Rhttp = this.Page.Request;
            LeftTreeCssFilter leftTreeFilter = new LeftTreeCssFilter(Rhttp);
            // The id and isenabled values are read only when handle is present. Otherwise all
            // three fields stay null, and DoGet ends the response without writing the page.
            if (Request.QueryString["handle"] != null)
            {
                // The value is lower-cased, so "Edit" and "EDIT" match the "edit" and "addfull"
                // checks in DoGet.
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();
                if (Request.QueryString["id"] != null) //GID
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
                if (Request.QueryString["isenabled"] != null) //Enabled
                {
                    strEnabled = Request.QueryString["isenabled"].ToString().Trim();
                }
            }

            // Runs on every request, and its Response.Clear replaces whatever the page markup
            // would have produced.
            DoGet();
        }

        /// <summary>
        /// Returns a new list that keeps, in order, every entry whose Gid equals the fixed value.
        /// The comparison is exact and case-sensitive, duplicates are all kept, and an empty input
        /// gives an empty list.
        /// </summary>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            List<ModuleEntity> listModuleEnties = new List<ModuleEntity>();
            for (int i = 0; i < moduleEntites.Count; i++)
            {
                if (moduleEntites[i].Gid == "75F43880-26D5-48CC-BCD1-3FCF76A6754D")
                { listModuleEnties.Add(moduleEntites[i]); }
            }
            return listModuleEnties;
        }

        public void DoGet()
        {
            ModuleDA _moduleDA = new ModuleDA();
            // Narrowing the list here means the nav list and the tree scripts cover at most the
            // modules with that one Gid.
            List<ModuleEntity> tempEntities = ActionFilter(_moduleDA.GetModuleByType(ModuleDA.ModuleType.SEAIMPORT));

            StringBuilder strEndHTM = new StringBuilder();
            LeftTreeCssFilter leftTreeFilter = new LeftTreeCssFilter(this.Page.Request);
            // Only version "6.0" together with browser name "ie" selects the default stylesheet
            // folder. For example, "8.0" with "ie", or any other browser, falls through to the IE8
            // folder.
            string browserVersion = leftTreeFilter.Version.Trim();   //浏览器的版本
            string browserName = leftTreeFilter.BrowserName.ToLower().Trim();   //浏览器类型  IE  other

            strEndHTM.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            strEndHTM.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");

            //根据不同浏览器引入不同路径下的Css文件（针对IE6 和 IE8进行区分处理，其余浏览器均使用IE8的Css样式）
            if (browserVersion.Equals("6.0") && browserName.Equals("ie"))
            {
               
                strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else
            {

                strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");

            }

            strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            strEndHTM.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            strEndHTM.Append("<style type=\"text/css\">");

            strEndHTM.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            strEndHTM.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            strEndHTM.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            strEndHTM.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");

            strEndHTM.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            strEndHTM.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            // Scripts loaded after this line reach jQuery as $j, because noConflict hands the
            // global $ back to whatever held it before jQuery loaded.
            strEndHTM.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            strEndHTM.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            strEndHTM.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script>");
            strEndHTM.Append("<script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");
            strEndHTM.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");

            strEndHTM.Append("</head>");
            strEndHTM.Append("<body style=\"background-color:#ecf2ff\">");
            strEndHTM.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            // The header row is hidden through both visibility and display, so the exit link
            // inside it is not shown.
            strEndHTM.Append("<tr style=\"height:0px; visibility:hidden;display:none;\"><td height=\"60\" colspan=\"3\" valign=\"top\">");

            strEndHTM.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            strEndHTM.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");

            strEndHTM.Append("</td>");
            strEndHTM.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            strEndHTM.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            strEndHTM.Append("<tr><td height=\"37\" valign=\"middle\">");
            strEndHTM.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            strEndHTM.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");

            strEndHTM.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");

            strEndHTM.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div>");

            strEndHTM.Append("</td></tr></table></td></tr>");
            strEndHTM.Append("</td></tr>");

            //menu start
            strEndHTM.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            strEndHTM.Append("</td></tr></table></td></tr>");
            strEndHTM.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");

            strEndHTM.Append("<tr><td width=\"180px\" valign=\"top\">");
            //悬浮框
            strEndHTM.Append("<ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            strEndHTM.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            strEndHTM.Append("</ul></li></ul>");
          
            strEndHTM.Append("<div id=\"tree\"></div><ul id=\"nav\">");

            // This call must come before leftNav is read on the next line, because it is what
            // fills leftNav. Its return value, the tree-data script blocks, is appended only after
            // the layout table closes.
            string strListTree = GetTreeView(tempEntities);
            strEndHTM.Append(leftNav.ToString());

            strEndHTM.Append("</ul></td>");
            strEndHTM.Append("<td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td><td valign=\"top\" align=\"left\" id=\"tdContent\">");
            strEndHTM.Append("<div id=\"dvContent\"></div></td></tr></table>");

            strEndHTM.Append(strListTree);

            // When no handle was given, Response.End stops the request here, so no page is
            // written.
            if (strHandleType != null)
            {
                // For "edit" with a non-empty id, the tab URL gains hdenabled=false when the
                // record's status is "True".
                if (strHandleType.Equals("edit") && !strGID.Equals(""))
                {
                    T_ALL_DA _T_ALL_DA = new T_ALL_DA();
                    // The database is queried only when isenabled is not exactly "True". It reads
                    // bsstatus from op_brinolor for the bsno equal to the id, with single quotes
                    // doubled so the id forms one SQL string literal.
                    if (strEnabled != "True") strEnabled = _T_ALL_DA.GetStrSQL("bsstatus", "select bsstatus from op_brinolor where bsno='" + strGID.Replace("'", "''") + "'");
                    // Example: isenabled=True skips the query, takes this branch, and the tab URL
                    // ends with &hdenabled=false. A status of "False" takes the else branch and
                    // leaves that parameter off.
                    if (strEnabled.Trim() == "True")
                    { strEndHTM.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','BrinolorInfo/Opsean.aspx?handle=" + strHandleType + "&id=" + HttpUtility.UrlEncode(strGID) + "&hdenabled=false');</script></body></html>"); }
                    else
                    { strEndHTM.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','BrinolorInfo/Opsean.aspx?handle=" + strHandleType + "&id=" + HttpUtility.UrlEncode(strGID) + "');</script></body></html>"); }
                }
                else if (strHandleType.Equals("addfull") && !strGID.Equals(""))
                { strEndHTM.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','BrinolorInfo/Opsean.aspx?handle=" + strHandleType + "&id=" + HttpUtility.UrlEncode(strGID) + "');</script></body></html>"); }
                else
                { strEndHTM.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','BrinolorInfo/Opsean.aspx?handle=add');</script></body></html>"); }
            }
            else
            { Response.End(); }


            // Discards any output already buffered for this request, so the response body is only
            // the built string.
            Response.Clear();
            Response.Write(strEndHTM.ToString());
        }
        /// <summary>
        /// For each module, adds a nav item to leftNav with id "nav"+Gid, title and text from
        /// ModuleDescription, and icon from ModuleIcon. It returns only the concatenated tree-data
        /// scripts, one per module, built by LeftTreeNodeData.
        /// </summary>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder tempHTM = new StringBuilder();
            StringBuilder strEndHTM = new StringBuilder();
            StringBuilder jsONTree = new StringBuilder();
            StringBuilder jsListTree = new StringBuilder();

            foreach (ModuleEntity tempEntity in tempEntities)
            {
                leftNav.Append("<li id=\"nav" + tempEntity.Gid + "\"");
                leftNav.Append(" title=\"" + tempEntity.ModuleDescription + "\"");
                // Clicking the item calls the client function selectmainMenu with the li element
                // itself.
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");

                leftNav.Append("<img src=\"../../images/icons/" + tempEntity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(tempEntity.ModuleDescription);
                leftNav.Append("</li>");

                tempHTM = new StringBuilder();
                tempHTM.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + tempEntity.Gid + "\">");
                tempHTM.Append("</div>");
                // Each module costs two database loads inside LeftTreeNodeData.
                jsListTree.Append(LeftTreeNodeData(tempEntity));

                leftTree.Append(tempHTM.ToString());
            }

            return jsListTree.ToString();
        }

        //Stitch up the parent class Tree array  generic tree node  树的节点生成
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            StringBuilder tempHTM = new StringBuilder();

            // Builds one node as an object literal, and values are inserted as they are. For
            // example, Gid "AB12" gives the id "rootAB12". showcheck and hasChildren are written
            // as 1 or 0, while complete and isexpand are always 1, whatever IsExpand holds.
            tempHTM.Append("{");
            tempHTM.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            tempHTM.Append(",");
            tempHTM.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            tempHTM.Append(",");
            tempHTM.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            tempHTM.Append(",");
            tempHTM.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck ? 1 : 0));
            tempHTM.Append(",");
            tempHTM.Append("\"complete\":1");
            tempHTM.Append(",");
            tempHTM.Append("\"isexpand\":1");
            tempHTM.Append(",");
            tempHTM.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            tempHTM.Append(",");
            tempHTM.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0));
            tempHTM.Append(",");

            string strClasses = tempJSTreeEntity.SetClasses;

            int iStart;

            // The classes value is the text before the first dot of SetClasses. For example,
            // "folder.gif" gives "folder", but "a.png" gives "a", which is too short, so no
            // classes entry is written.
            if ((strClasses != null) && (!strClasses.Equals("")))
            {
                iStart = strClasses.IndexOf('.');
                strClasses = strClasses.Substring(0, iStart);

                if (strClasses.Length > 1)
                {
                    tempHTM.Append("\"classes\":\"" + strClasses + "\"");
                    tempHTM.Append(",");
                }
            }

            // Always written as the quoted text "null". GetSubJs replaces that text in a parent
            // node with an array of its child nodes.
            tempHTM.Append("\"ChildNodes\":\"null\"");
            tempHTM.Append("}");

            return tempHTM.ToString();
        }
        /// <summary>
        /// Judge whether there is child node in the present node (判断当前节点是否存在子节点)
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <param name="strGID"></param>
        /// <returns></returns>
        public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            // Scans the whole list without stopping early and returns true if any entry's trimmed
            // ParentID equals strGID exactly. An empty list gives false.
            bool ret = false;

            foreach (ModuleEntity tempEntity in tempEntities)
            {
                if (tempEntity.ParentID.Trim().Equals(strGID))
                {
                    ret = true;
                }
            }

            return ret;
        }
        //Make up Left Tree Node Data 生成一颗树
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            // Returns one script block that declares a global variable holding an array of node
            // objects for this module's tree.
            StringBuilder strEndHTM = new StringBuilder();
            StringBuilder tempHTM = new StringBuilder();
            ModuleDA _moduleDA = new ModuleDA();

            List<ModuleEntity> tempEntities = _moduleDA.GetSubModule(tempEntity.Gid);

            // All sub-modules are loaded once per module and passed to GetSubJs, which filters
            // them by ParentID in memory.
            List<ModuleEntity> tempSubEntities = _moduleDA.GetAllSubModules();

            strEndHTM.Append("<script type=\"text/javascript\">");

            // Dashes are removed so the name is a valid script identifier. For example, Gid
            // "AB-CD" gives the variable name rootABCD.
            string strGIDRoot = "root" + tempEntity.Gid.Replace("-", "");

            JSTreeNodeEntity tempJSTreeEntity = new JSTreeNodeEntity();
            tempJSTreeEntity.Gid = strGIDRoot;
            tempJSTreeEntity.Value = tempEntity.Gid;
            tempJSTreeEntity.Text = tempEntity.ModuleDescription;
            tempJSTreeEntity.SetShowCheck = false;
            tempJSTreeEntity.CheckState = 0;
            tempJSTreeEntity.IsExpand = true;
            tempJSTreeEntity.SetChildNode = -1;
            tempJSTreeEntity.SetHasChild = true;


            #region Loop forming Tree JS Obj  （循环拼接成树JS对象）

            StringBuilder tempNodeHTM = new StringBuilder();
            StringBuilder tempChildNodeHTM = new StringBuilder();

            // An empty tempJSON makes GetSubJs return the top-level children as a plain
            // comma-separated list, not wrapped in a parent node.
            string tempNewJSON = GetSubJs(tempEntity.Gid, tempSubEntities, "");

            // A length above 1 means at least one child node was rendered. With no children, the
            // module itself becomes the single node of its tree.
            if (tempNewJSON.Length > 1)
            {
                tempNodeHTM.Append(tempNewJSON);
            }
            else
            {
                JSTreeNodeEntity tempNodeJSTreeEntity = new JSTreeNodeEntity();
                tempNodeJSTreeEntity.Gid = tempEntity.Gid.Replace("-", "");
                tempNodeJSTreeEntity.Text = tempEntity.ModuleDescription;
                tempNodeJSTreeEntity.SetShowCheck = false;
                tempNodeJSTreeEntity.CheckState = 0;
                tempNodeJSTreeEntity.IsExpand = true;
                tempNodeJSTreeEntity.SetChildNode = 0;
                tempNodeJSTreeEntity.SetClasses = tempEntity.ModuleIcon;
                // A URL of "#" makes the node inert. Any other URL becomes a CreateTab call with
                // "../" prepended, so "Sea/List.aspx" becomes "../Sea/List.aspx".
                String tmpModuleUrl = tempEntity.ModuleUrl.Trim();
                if (!tmpModuleUrl.Equals("#"))
                {
                    tmpModuleUrl = "../" + tmpModuleUrl;
                    tempNodeJSTreeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + tmpModuleUrl + "');";
                    tempNodeJSTreeEntity.SetHasChild = true;
                }
                else
                {
                    tempNodeJSTreeEntity.Value = "javascript:void(0);";
                    tempNodeJSTreeEntity.SetHasChild = true;
                }

                tempNodeHTM.Append(ConvertToJS(tempNodeJSTreeEntity) + ",");
            }

            string strNodeHTM = tempNodeHTM.ToString();

            
            // Removes the trailing comma that the fallback node carries; GetSubJs output already
            // has its comma removed.
            if (strNodeHTM.Length > 1 && strNodeHTM.EndsWith(",")) {
                strNodeHTM = strNodeHTM.Substring(0, strNodeHTM.Length - 1);
            }
            else
            {
                strNodeHTM = strNodeHTM.Substring(0, strNodeHTM.Length);
            }
           

            #endregion


            // Produces text such as rootABCD=[{...},{...}]; which the client side reads by that
            // variable name.
            strEndHTM.Append(strGIDRoot + "=[" + strNodeHTM + "];");
            strEndHTM.Append("</script>");

            return strEndHTM.ToString();
        }

        /// <summary>
        /// 获取指定父类ID的子model集合，生成每棵树节点
        /// </summary>
        /// <param name="parentGid"></param>
        /// <param name="tempEntities"></param>
        /// <param name="tempJSON"></param>
        /// <returns></returns>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            // Recursively renders the entities whose ParentID equals parentGid, in list order.
            // Example: A has children B and C, and B has child D. Then D is rendered, the trailing
            // comma is cut, and the result replaces B's "null" placeholder to give B with
            // ChildNodes [D]. C has no children and is appended plain. The top-level call returns
            // "B,C" with no trailing comma.
            StringBuilder rtnHtml = new StringBuilder();
            StringBuilder nodeHtml = new StringBuilder();

            #region Loop
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                if (parentGid.Trim().Equals(tempEntity.ParentID))
                {
                    bool hasChild = IsParent(tempEntities, tempEntity.Gid);
                    String tmpNodeJs = GetNodeJs(tempEntity, hasChild);//获取指定model的节点JS信息
                    string tempChildNodeJs = "";
                    // A node with children is emitted only in its expanded form, with the node
                    // text passed down as tempJSON. The plain node is used only when the recursion
                    // returns nothing.
                    if (hasChild)
                    {
                        tempChildNodeJs = GetSubJs(tempEntity.Gid, tempEntities, tmpNodeJs);
                        nodeHtml.Append(tempChildNodeJs);
                    }
                    
                    if (tempChildNodeJs.Trim().Equals(""))
                    {
                        nodeHtml.Append(tmpNodeJs);
                    }
                }
            }

            // Every node from GetNodeJs ends with a comma, so the last one is cut here.
            if (nodeHtml.Length > 1)
            {
                String tmpNodeHTM = nodeHtml.ToString();
                tmpNodeHTM = tmpNodeHTM.Substring(0, tmpNodeHTM.Length - 1);

                if (!tempJSON.Equals(""))
                {
                    // Only the parent node's own placeholder text is replaced. The parent keeps
                    // its trailing comma, so the caller's cut at the end still works.
                    tempJSON = tempJSON.Replace("\"null\"", "[" + tmpNodeHTM + "]");
                    rtnHtml.Append(tempJSON);
                }
                else
                {
                    rtnHtml.Append(tmpNodeHTM);
                }
            }
            #endregion

            return rtnHtml.ToString();
        }

        

        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            StringBuilder strEndHTM = new StringBuilder();
            JSTreeNodeEntity tempNodeJSTreeEntity = new JSTreeNodeEntity();
            // Builds the node for one entity and appends a comma, so that sibling nodes can be
            // concatenated directly.
            tempNodeJSTreeEntity.Gid = tempEntity.Gid.Replace("-", "");
            tempNodeJSTreeEntity.Text = tempEntity.ModuleDescription;
            tempNodeJSTreeEntity.SetShowCheck = false;
            tempNodeJSTreeEntity.CheckState = 0;
            tempNodeJSTreeEntity.IsExpand = true;
            tempNodeJSTreeEntity.SetClasses = tempEntity.ModuleIcon;
            String tmpModuleUrl = tempEntity.ModuleUrl.Trim();

            if (!tmpModuleUrl.Equals("#"))
            {

                tmpModuleUrl = "../" + tmpModuleUrl;

                //新版 海运管理 selectmainMenu菜单栏更新明细数据同步，展示统一刷新数据
                T_ALL_DA _T_ALL_DA = new T_ALL_DA();
                // Runs one status query per node that has a URL. When no id was given, bsno is
                // compared with an empty string.
                string strSQL = _T_ALL_DA.GetStrSQL("bsstatus", "select bsstatus from op_brinolor where bsno='" + (strGID ?? "").Replace("'", "''") + "'");
                if (strSQL.Trim() == "True")
                {
                    tempNodeJSTreeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + tmpModuleUrl + "?handle=edit&id=" + HttpUtility.UrlEncode(strGID) + "&hdenabled=false');";
                }
                else
                {
                    tempNodeJSTreeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + tmpModuleUrl + "?handle=edit&id=" + HttpUtility.UrlEncode(strGID) + "');";
                }

            }
            else
            {
                tempNodeJSTreeEntity.Value = "javascript:void(0);";
            }

            // SetChildNode is 0 in both branches; only SetHasChild follows whether the entity has
            // children.
            if (hasChild)
            {
                tempNodeJSTreeEntity.SetChildNode = 0;
                tempNodeJSTreeEntity.SetHasChild = true;
            }
            else
            {
                tempNodeJSTreeEntity.SetChildNode = 0;
                tempNodeJSTreeEntity.SetHasChild = false;
            }

            return ConvertToJS(tempNodeJSTreeEntity) + ",";
        }

    }
}

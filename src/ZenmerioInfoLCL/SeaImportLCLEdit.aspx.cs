/*
 * Builds and writes a complete HTML shell page for editing one sea import LCL record, selected by
 * the "handle", "id" and "isenabled" query values. DoGet loads the module list, filters it with
 * ActionFilter and calls GetTreeView. GetTreeView fills the shared leftNav builder and returns one
 * script per module that assigns a tree literal to a root variable. LeftTreeNodeData builds that
 * literal through the recursive GetSubJs, GetNodeJs and ConvertToJS. The page ends with a
 * CreateTab call that opens the record's info page, and node links carry the record id plus
 * "hdenabled=false" when the record's bsstatus reads "True".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CalbeRo.Filter;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;

namespace CalbeRo.ZenmerioInfoLCL
{
    public class SeaImportLCLEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the left menu &lt;li&gt; items; GetTreeView fills it and DoGet reads it, so the
        /// tree must be built before leftNav is appended.
        /// </summary>
        StringBuilder leftNav = new StringBuilder();
        StringBuilder leftTree = new StringBuilder();
        StringBuilder tmpLeftTree = new StringBuilder();


        //判断编辑类型或新增
        private string strHandleType;
        //传递提单编号的参数
        private string strGID;
        /// <summary>
        /// Starts as the "isenabled" query value; DoGet replaces it with the record's bsstatus
        /// whenever it is not exactly "True".
        /// </summary>
        private string strEnabled;
        protected void Page_Load(object sender, EventArgs e)
        {
           
            
            HttpRequest request = this.Page.Request;
            LeftTreeCssFilter leftTreeCss = new LeftTreeCssFilter(request);
            // "id" and "isenabled" are read only when "handle" is present; without "handle",
            // strHandleType stays null and DoGet ends the response.
            if (Request.QueryString["handle"] != null)
            {
                // Lower-casing lets "Edit" or "ADDFULL" match the lower-case comparisons in DoGet.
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
            
            
            DoGet();

        }
        private static string EncodeQueryValue(string value)
        {
            // Null becomes an empty string, and any apostrophe left by the encoder becomes %27.
            // The result sits inside single-quoted JavaScript strings in CreateTab calls, so an
            // apostrophe would end the string. For example, "a'b c" becomes "a%27b+c".
            return HttpUtility.UrlEncode(value ?? "").Replace("'", "%27");
        }
        /// <summary>
        /// 过滤重复菜单
        /// </summary>
        /// <param name="moduleEntites"></param>
        /// <returns></returns>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            // Keeps only the entries whose Gid equals the fixed GID string, in their original
            // order; the list can come back empty.
            List<ModuleEntity> moduleEntitiesFilter = new List<ModuleEntity>();
            foreach (ModuleEntity moduleEntity in moduleEntites)
            {
                if (moduleEntity.Gid == "0C311F46-8A88-42BA-B6F9-59057252902C")
                {
                    moduleEntitiesFilter.Add(moduleEntity);
                }
            }
            return moduleEntitiesFilter;
        }
        /// <summary>
        /// 获取页面内容
        /// </summary>
        public void DoGet()
        {
            ModuleDA ModuleDA = new ModuleDA();

            // Module data for the SEAILCLMPORT type, narrowed by ActionFilter before anything else
            // is rendered.
            List<ModuleEntity> moduleEntites = ActionFilter(ModuleDA.GetModuleByType(ModuleDA.ModuleType.SEAILCLMPORT));  //获取模块菜单数据集
            StringBuilder strResult = new StringBuilder();//用来存储HTML
            LeftTreeCssFilter leftTreeCssFilter = new LeftTreeCssFilter(this.Page.Request);

            string strVersion = leftTreeCssFilter.Version.Trim();
            string strBowser = leftTreeCssFilter.BrowserName.ToLower().Trim();

            strResult.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            strResult.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            // Only a browser reported as "ie" with version "6.0" gets the default stylesheet
            // folder; every other browser and version gets the IE8 folder.
            if (strVersion.Equals("6.0") && strBowser.Equals("ie"))
            {
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }
            else//IE8
            {
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
            }

            strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            strResult.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");

            #region 自定义CSS
            strResult.Append("<style type=\"text/css\">");
            strResult.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            strResult.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            strResult.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            strResult.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");
            #endregion

            strResult.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");

            strResult.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            strResult.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            strResult.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            strResult.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script>");

            strResult.Append("<script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");

            #region Sheet插件
            //List
            strResult.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");

            #endregion

            strResult.Append("</head><body style=\"background-color:#ecf2ff\">");
            strResult.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            strResult.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            strResult.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            //第一行第一列 OP-SEA
            strResult.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");
            strResult.Append("</td>");
            //第一行把二列右边
            strResult.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            strResult.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            strResult.Append("<tr><td height=\"37\" valign=\"middle\">");
            strResult.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            strResult.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            strResult.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            strResult.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            strResult.Append("</td></tr>");
            //第二行
            strResult.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");
            strResult.Append("</td></tr></table></td></tr>");
            //功能树
            strResult.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
            strResult.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");
            strResult.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");
            strResult.Append("</ul></li></ul>");
            //树菜单

            strResult.Append("<div id=\"tree\"></div><ul id=\"nav\">");
            //生成LeftNav
            string strTreeView = GetTreeView(moduleEntites);
            // leftNav already holds the menu items here because GetTreeView ran just before this
            // line.
            strResult.Append(leftNav.ToString());

            strResult.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");

            //创建Table页
            strResult.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");

            // The tree scripts follow the layout table so the root variables they assign exist
            // before CreateTab runs at the end of the page.
            strResult.Append(strTreeView);

            // A null handle ends the response here, so the Clear and Write below run only when a
            // handle was given.
            if (strHandleType != null)
            {
                if (strHandleType.Equals("edit") && !strGID.Equals(""))
                {
					
					T_ALL_DA _DA = new T_ALL_DA();
					// Unless the caller passed "True", the record's bsstatus is read from
					// op_zenmerio by bsno. Only the string "True" adds "hdenabled=false" to the
					// tab URL. Apostrophes in the id are doubled inside the SQL literal.
					if (strEnabled!="True")
					{
						 //日志根据GID返回状态0表示不可以修改1表示可以修改
						strEnabled = _DA.GetStrSQL("bsstatus", "select bsstatus from op_zenmerio where bsno='" + strGID.Replace("'", "''") + "'");
					}
                    if (strEnabled.Trim() == "True")
                    {
						strResult.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=" + strHandleType + "&id=" + EncodeQueryValue(strGID) + "&hdenabled=false');</script></body></html>");
					}
					else
					{
						strResult.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=" + strHandleType + "&id=" + EncodeQueryValue(strGID) + "');</script></body></html>");
					}


                }
                else if (strHandleType.Equals("addfull") && !strGID.Equals(""))
                {
                    //编辑
                    strResult.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=" + strHandleType + "&id=" + EncodeQueryValue(strGID) + "');</script></body></html>");
                }
                else//strHandleType == "add" 
                {
                    //新增
					strResult.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=add');</script></body></html>");
                }
            }
            else
            {
                Response.End();
            }
            // Clears anything already buffered, so the response holds only the HTML built here.
            Response.Clear();
            Response.Write(strResult.ToString());

        }



        /// <summary>
        /// GetTreeView获取左侧导航（树）
        /// </summary>
        /// <returns></returns>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            // Each module adds one <li> to leftNav, with id "nav" plus its Gid, its description as
            // title and text, and its icon. The method returns only the concatenated tree scripts
            // from LeftTreeNodeData.
            StringBuilder treeDivs = new StringBuilder();
            StringBuilder treeDiv = new StringBuilder();
            StringBuilder treeScripts = new StringBuilder();
            StringBuilder navBuilder = new StringBuilder();
            foreach (ModuleEntity moduleEntity in tempEntities)
            {
                leftNav.Append("<li id=\"nav" + moduleEntity.Gid + "\"");
                leftNav.Append(" title=\"" + moduleEntity.ModuleDescription + "\"");
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                leftNav.Append("<img src=\"../../images/icons/" + moduleEntity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(moduleEntity.ModuleDescription);
                leftNav.Append("</li>");

                treeDiv = new StringBuilder();
                treeDiv.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + moduleEntity.Gid + "\">");
                treeDiv.Append("</div>");
                treeScripts.Append(LeftTreeNodeData(moduleEntity));
                treeDivs.Append(treeDiv.ToString());
            }
            return treeScripts.ToString();
        }
        public string ConvertToJS(JSTreeNodeEntity tempJSTreeEntity)
        {
            // Text and Value go between double quotes without escaping. showcheck and hasChildren
            // become 1 or 0, and complete and isexpand are always 1. ChildNodes holds the literal
            // string "null", a placeholder that GetSubJs later replaces with the child array.
            StringBuilder javascript = new StringBuilder();
            javascript.Append("{");
            javascript.Append("\"id\":\"root" + tempJSTreeEntity.Gid + "\"");
            javascript.Append(",");
            javascript.Append("\"text\":\"" + tempJSTreeEntity.Text + "\"");
            javascript.Append(",");
            javascript.Append("\"value\":\"" + tempJSTreeEntity.Value + "\"");
            javascript.Append(",");
            javascript.Append("\"showcheck\":" + (tempJSTreeEntity.SetShowCheck == true ? 1 : 0));
            javascript.Append(",");
            javascript.Append("\"complete\":1");
            javascript.Append(",");
            javascript.Append("\"isexpand\":1");
            javascript.Append(",");
            javascript.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            javascript.Append(",");
            javascript.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild == true ? 1 : 0));
            javascript.Append(",");
            string strDos = tempJSTreeEntity.SetClasses;
            if (strDos != null && !strDos.Equals(""))
            {
                // classes is the icon name up to its first '.', kept only when longer than one
                // character. For example, "folder.png" gives "folder", while "a.gif" gives "a" and
                // is left out.
                int istart = strDos.IndexOf('.');
                strDos = strDos.Substring(0, istart);
                if (strDos.Length > 1)
                {
                    javascript.Append("\"classes\":\"" + strDos + "\"");
                    javascript.Append(",");
                }
            }
            javascript.Append("\"ChildNodes\":\"null\"");
            javascript.Append("}");
            return javascript.ToString();
        }
        /// <summary>
        /// 判断是否父菜单
        /// </summary>
        /// <param name="tempEntities"></param>
        /// <param name="strGID"></param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            // Returns true when any entity's trimmed ParentID equals the given gid; it scans the
            // whole list without stopping early.
            bool _hasChild = false;
            foreach (ModuleEntity moduleEntity in tempEntities)
            {
                if (moduleEntity.ParentID.Trim().Equals(strGID))
                {
                    _hasChild = true;
                }
            }
            return _hasChild;
        }
        /// <summary>
        /// 获得子菜单
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <returns>JS脚本</returns>
        public string LeftTreeNodeData(ModuleEntity tempEntity)
        {
            StringBuilder script = new StringBuilder();
            StringBuilder unusedBuilder = new StringBuilder();
            ModuleDA moduleDA = new ModuleDA();

            List<ModuleEntity> moduleEntities = moduleDA.GetSubModule(tempEntity.Gid);  //获得最早的子菜单
            // Every submodule is loaded at once, and GetSubJs walks this list recursively to find
            // each level's children.
            List<ModuleEntity> moduleEntitiesAll = moduleDA.GetAllSubModules();         //获得所有子菜单

            script.Append("<script type=\"text/javascript\">");
            // The dashes are removed to form the JavaScript variable name; for example, Gid "A-B"
            // gives "rootAB".
            string _rootGid = "root" + tempEntity.Gid.Replace("-", "");

            JSTreeNodeEntity jsTreeEntity = new JSTreeNodeEntity();
            jsTreeEntity.Gid = _rootGid;
            jsTreeEntity.Value = tempEntity.Gid;
            jsTreeEntity.Text = tempEntity.ModuleDescription;
            jsTreeEntity.SetShowCheck = false;
            jsTreeEntity.CheckState = 0;
            jsTreeEntity.IsExpand = true;
            jsTreeEntity.SetChildNode = -1;
            jsTreeEntity.SetHasChild = true;

            StringBuilder mainNode = new StringBuilder();
            StringBuilder javascript = new StringBuilder(); ;
            // Returns the module's child nodes comma-separated with no trailing comma, or "" when
            // the module has no children.
            string strResult = GetSubJs(tempEntity.Gid, moduleEntitiesAll, "");
            if (strResult.Length > 1)
            {
                mainNode.Append(strResult);
            }
            else
            {
                // Without children, the module itself becomes the only node. Its Value is a
                // CreateTab call on "../" plus its URL, or a void link when the URL is "#".
                JSTreeNodeEntity nodeEntity = new JSTreeNodeEntity();
                nodeEntity.Gid = tempEntity.Gid.Replace("-", "");
                nodeEntity.Text = tempEntity.ModuleDescription;
                nodeEntity.SetShowCheck = false;
                nodeEntity.CheckState = 0;
                nodeEntity.IsExpand = true;
                nodeEntity.SetChildNode = 0;
                nodeEntity.SetClasses = tempEntity.ModuleIcon;
                string strURL = tempEntity.ModuleUrl.Trim();
                if (!strURL.Equals("#"))
                {
                    strURL = "../" + strURL;
                    nodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + strURL + "');";
                    nodeEntity.SetHasChild = true;
                }
                else
                {

                    nodeEntity.Value = "javascript:void(0);";
                    nodeEntity.SetHasChild = true;
                }
                mainNode.Append(ConvertToJS(nodeEntity) + ",");
            }





            string strMainNodeJS = mainNode.ToString();
            // The single-node case ends with a comma, which is cut here, while GetSubJs output
            // already has none. For example, "{...}," becomes "{...}".
            if (strMainNodeJS.Length > 1 && strMainNodeJS.EndsWith(","))
            {
                strMainNodeJS = strMainNodeJS.Substring(0, strMainNodeJS.Length - 1);
            }
            else
            {
                strMainNodeJS = strMainNodeJS.Substring(0, strMainNodeJS.Length);
            }
            // Emits a global assignment such as "rootAB=[...];" that the tree script reads.
            script.Append(_rootGid + "=[" + strMainNodeJS + "];");
            script.Append("</script>");
            return script.ToString();
        }
        /// <summary>
        /// 获得子菜单操作
        /// </summary>
        /// <param name="parentGid"></param>
        /// <param name="tempEntities">所有子模块</param>
        /// <param name="tempJSON">JSON</param>
        /// <returns></returns>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            // Each direct child is rendered by GetNodeJs, and its text ends with a comma. A child
            // that has children of its own is passed back into this method as tempJSON. There its
            // "null" placeholder becomes "[children]", and the node keeps its trailing comma.
            // After the loop the last comma is cut. For example, with a leaf A and a node B that
            // has child C, the result is "{A},{B...[{C}]}".
            StringBuilder result = new StringBuilder();
            StringBuilder subNodes = new StringBuilder();
            foreach (ModuleEntity moduleEntity in tempEntities)
            {
                if (parentGid.Trim().Equals(moduleEntity.ParentID))
                {

                    //当前菜单
                    bool _hasChild = IsParent(tempEntities, moduleEntity.Gid);
                    string strNode = GetNodeJs(moduleEntity, _hasChild);

                    string strSubNodeGid = "";
                    if (_hasChild)
                    {
                        //获得子菜单
                        strSubNodeGid = GetSubJs(moduleEntity.Gid, tempEntities, strNode);
                        subNodes.Append(strSubNodeGid);
                    }
                    // If the recursive call found no matching children, the plain node text is
                    // used so the child is not lost.
                    if (strSubNodeGid.Trim().Equals(""))
                    {
                        subNodes.Append(strNode);
                    }
                }
            }
            // Only a non-empty set of children gives output; otherwise the caller receives "".
            if (subNodes.Length > 1)
            {
                string sbtemp = subNodes.ToString();
                sbtemp = sbtemp.Substring(0, sbtemp.Length - 1);
                if (!tempJSON.Equals(""))
                {
                    tempJSON = tempJSON.Replace("\"null\"", "[" + sbtemp + "]");
                    result.Append(tempJSON);
                }
                else
                {
                    result.Append(sbtemp);
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// 获取菜单节点
        /// </summary>
        /// <param name="tempEntity"></param>
        /// <param name="hasChild"></param>
        /// <returns></returns>
        public string GetNodeJs(ModuleEntity tempEntity, bool hasChild)
        {
            StringBuilder nodeBuilder = new StringBuilder();
            JSTreeNodeEntity nodeEntity = new JSTreeNodeEntity();
            nodeEntity.Gid = tempEntity.Gid.Replace("-", "");
            nodeEntity.Text = tempEntity.ModuleDescription;
            nodeEntity.SetShowCheck = false;
            nodeEntity.CheckState = 0;
            nodeEntity.IsExpand = true;
            nodeEntity.SetClasses = tempEntity.ModuleIcon;
            // A URL of "#" gives a void link; any other URL opens "../" plus the URL in edit mode
            // with the record id.
            string strURL = tempEntity.ModuleUrl.Trim();
            if (!strURL.Equals("#"))
            {
                strURL = "../" + strURL;
				T_ALL_DA _DA = new T_ALL_DA();
				string strResult ;
				 //日志根据GID返回状态0表示不可以修改1表示可以修改
				strResult = _DA.GetStrSQL("bsstatus", "select bsstatus from op_zenmerio where bsno='" + (strGID ?? "").Replace("'", "''") + "'");
					
				if (strResult.Trim() == "True")
				{
					nodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + strURL + "?handle=edit&id=" + EncodeQueryValue(strGID) + "&hdenabled=false');";
				}
				else
				{
					nodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + strURL + "?handle=edit&id=" + EncodeQueryValue(strGID) + "');";

				}
            }
            else
            {
                nodeEntity.Value = "javascript:void(0);";
            }
            // SetChildNode is 0 in both branches; only SetHasChild, which ConvertToJS writes as
            // hasChildren, differs.
            if (hasChild)
            {
                nodeEntity.SetChildNode = 0;
                nodeEntity.SetHasChild = true;
            }
            else
            {
                nodeEntity.SetChildNode = 0;
                nodeEntity.SetHasChild = false;
            }
            return ConvertToJS(nodeEntity) + ",";
        }
    }
}

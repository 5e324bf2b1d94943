/*
 * Builds a whole HTML page as a string and writes it to the response: a left navigation list and a
 * tree of sea-export modules, plus a script that calls CreateTab for SeaExportInfo.aspx. Page_Load
 * reads the handle and id query values into fields, then calls DoGet. DoGet chooses stylesheets by
 * browser and loads the sea-export modules, keeping one. It calls GetTreeView, which fills the
 * leftNav field and returns one script block per module. LeftTreeNodeData assembles each block
 * from GetSubJs, which recurses through GetNodeJs and ConvertToJS to nest child nodes into their
 * parent's text. When no handle is given, the response is ended before anything is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Filter;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public partial class SeaeOrderListBSGenlegEdit : Page
    {
        /// <summary>
        /// GetTreeView fills leftNav and DoGet reads it afterwards, so GetTreeView must run before
        /// leftNav is appended.
        /// </summary>
        private StringBuilder leftNav = new StringBuilder();
        private StringBuilder leftTree = new StringBuilder();
        private StringBuilder tmpLeftTree = new StringBuilder();

        /// <summary>
        /// strHandleType is trimmed and lower-cased; strGID is set only when a handle is also
        /// present. Both stay null otherwise, and GetNodeJs puts strGID into every node's link.
        /// </summary>
        private string strHandleType;
        private string strGID;

        protected void Page_Load(object sender, EventArgs e)
        {
            HttpRequest tempRequest = this.Page.Request;
            LeftTreeCssFilter tempFilter = new LeftTreeCssFilter(tempRequest);

            // The id is read only inside this block, so an id without a handle is ignored.
            if (Request.QueryString["handle"] != null)
            {
                strHandleType = Request.QueryString["handle"].Trim().ToString().ToLower();
                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString().Trim();
                }
            }
            // DoGet runs on every request, postbacks included.
            DoGet(); 
        }

        /// <summary>
        /// 列表权限控制
        /// </summary>
        /// <param name="moduleEntites"></param>
        /// <returns></returns>
        private List<ModuleEntity> ActionFilter(List<ModuleEntity> moduleEntites)
        {
            // Keeps only the module whose Gid equals this fixed identifier, in list order; if none
            // match, the navigation list and trees come out empty.
            List<ModuleEntity> entities = new List<ModuleEntity>();
            foreach (ModuleEntity module in moduleEntites)
            {
               if (module.Gid == "0791bbcc-8079-49de-8175-6063b9826ac7")
               {
                   entities.Add(module);
               }
            }

            return entities;
        }

        public void DoGet()
        {
            ModuleDA tempDA = new ModuleDA();
            List<ModuleEntity> tempEntities = ActionFilter(tempDA.GetModuleByType(ModuleDA.ModuleType.SEAEXPORT));
            StringBuilder tempBuilder = new StringBuilder();
            LeftTreeCssFilter tempFilter = new LeftTreeCssFilter(this.Page.Request);
            string strVersion = tempFilter.Version.Trim();
            string strBrowse = tempFilter.BrowserName.ToLower().Trim();

            tempBuilder.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            tempBuilder.Append("<html><head><title>Manager</title><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
                // Only a browser reporting exactly "ie" version "6.0" gets the default style
                // folder; all others get the IE8 folder. Fee.css is linked in both cases.
                if (strVersion.Equals("6.0") && (strBrowse.Equals("ie")))
                {
                    tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/globle.css\"/>");//IE6
                    tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/default/icons.css\"/>");
                    tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
                }
                else
                {
                    tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/globle.css\"/>");
                    tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/default/styles/IE8/icons.css\"/>");
                    tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../theme/button/default/Fee.css\"/>");
                }                 

            tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../treeview/thickbox.css\" />");
            tempBuilder.Append("<link type=\"text/css\" rel=\"stylesheet\" href=\"../../styles/jquery.tree.css\"/>");
            tempBuilder.Append("<style type=\"text/css\">");
            tempBuilder.Append("#list { width:500px; margin:0px; padding:0px; font-size:14px;vertical-align:middle;}");
            tempBuilder.Append("#list li { list-style:none; display:block; width:290px; background-color:#D9E8FB; padding:5px; margin:1px; height:20px;}");
            tempBuilder.Append(".btn{width:95px;BORDER-RIGHT: #2C59AA 1px solid;PADDING-RIGHT: 2px; BORDER-TOP: #2C59AA 1px solid;PADDING-LEFT: 2px; FONT-SIZE: 12px; FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            tempBuilder.Append("BORDER-LEFT: #2C59AA 1px solid; CURSOR: hand; COLOR: black; PADDING-TOP: 2px; BORDER-BOTTOM: #2C59AA 1px solid}</style>");

            tempBuilder.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.js\"></script>");
            tempBuilder.Append("<script type=\"text/javascript\" src=\"../../js/jquery/js/jquery.tree.js\"></script>");
            // noConflict leaves jQuery under $j and releases $, so scripts loaded afterwards can
            // use $ for themselves.
            tempBuilder.Append("<script type=\"text/javascript\">var $j = jQuery.noConflict();</script>");
            tempBuilder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/util.js\"></script>");
            tempBuilder.Append("<script type=\"text/javascript\" src=\"../../theme/default/editjs/loaderframework.js\"></script><script type=\"text/javascript\" src=\"../../js/showdialog.js\"></script>");

            tempBuilder.Append("<script src=\"../js/dhtmlxcommon.js\" type=\"text/javascript\"></script>");

            tempBuilder.Append("</head><body style=\"background-color:#ecf2ff\">");
            tempBuilder.Append("<table width=\"100%\" height=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >");
            //Top
            tempBuilder.Append("<tr><td height=\"60\" colspan=\"3\" valign=\"top\">");
            tempBuilder.Append("<table width=\"100%\" height=\"70\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            tempBuilder.Append("<tr><td width=\"180\" colspan=\"2\" valign=\"top\">");

            tempBuilder.Append("</td>");
            tempBuilder.Append("<td align=\"right\" valign=\"top\" height=\"100%\">");
            //Top Menu
            tempBuilder.Append("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            tempBuilder.Append("<tr><td height=\"37\" valign=\"middle\">");
            tempBuilder.Append("<table width=\"100%\" border=\"0\" height=\"37\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            tempBuilder.Append("<td align=\"right\" valign=\"bottom\">&nbsp;");
            //右上功能
            tempBuilder.Append("<div class=\"HTitle\" style=\"position:absolute;right:0px;top:18px;width:100px;\">");
            tempBuilder.Append("<a href=\"../SignOn/Close.aspx\">[退出]</a>&nbsp;&nbsp;&nbsp;&nbsp;</div></td></tr></table></td></tr>");
            tempBuilder.Append("</td></tr>");

            //Tab
            tempBuilder.Append("<tr><td align=\"left\" height=\"23\"><div id=\"dvTab\"><ul id=\"tags\"></ul></div></td></tr></table>");

            tempBuilder.Append("</td></tr></table></td></tr>");
            //Main
            tempBuilder.Append("<tr><td class=\"space\" colspan=\"3\" valign=\"top\"></td></tr>");
            // Left column: a fixed button list followed by the tree holder and the nav list that
            // leftNav fills.
            tempBuilder.Append("<tr><td width=\"180px\" valign=\"top\"><ul id=\"toolsBig\" style=\"display:\" class=\"bigbtn\">");//LeftNav

            tempBuilder.Append("<li id=\"btnRec\"><a id = \"ExchangeLab\" href=\"javascript:void(0);\" title=\"\"><b></b></a></li>");

            tempBuilder.Append("</ul></li></ul>");            

            tempBuilder.Append("<div id=\"tree\"></div><ul id=\"nav\">");

            // Must come before the next line, because this call fills leftNav. The returned
            // scripts are appended only after the layout table closes.
            string script= GetTreeView(tempEntities);
            tempBuilder.Append(leftNav.ToString());
            tempBuilder.Append("</ul></td><td width=\"4px\" valign=\"top\" bgcolor=\"#D7EDF4\"></td>");//Middle
            tempBuilder.Append("<td valign=\"top\" align=\"left\" id=\"tdContent\"><div id=\"dvContent\"></div></td></tr></table>");
            tempBuilder.Append(script);
            // Handles "edit" and "addfull" with a non-empty id pass both values URL-encoded to the
            // tab. Any other handle, or a missing id, falls back to handle=add. Example:
            // ?handle=EDIT&id=g1 gives handle "edit" and
            // SeaExportInfo.aspx?handle=edit&id=g1&hdenabled=false&opstatus=op_seae.
            if (strHandleType != null)
            {
                if (strHandleType.Equals("edit") && !string.IsNullOrEmpty(strGID))
                {
                    tempBuilder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=" + HttpUtility.UrlEncode(strHandleType) + "&id=" + HttpUtility.UrlEncode(strGID) + "&hdenabled=false&opstatus=op_seae');</script></body></html>");
                }
                else if (strHandleType.Equals("addfull") && !string.IsNullOrEmpty(strGID))
                {
                    tempBuilder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=" + HttpUtility.UrlEncode(strHandleType) + "&id=" + HttpUtility.UrlEncode(strGID) + "&hdenabled=false&opstatus=op_seae');</script></body></html>");
                }
                else
                {
                    tempBuilder.Append("<script type=\"text/javascript\">CreateTab(\"  首页  \",'H','shipping/SeaExportInfo.aspx?handle=add&hdenabled=false&opstatus=op_seae');</script></body></html>");
                }
            }
            else
            {
                // Response.End stops the request here, so the built page is never written when no
                // handle was given.
                Response.End();
            }
            // Drops any output buffered so far, so the response holds only the page built above.
            Response.Clear();
            Response.Write(tempBuilder.ToString());
        }

        /// <summary>
        /// Adds one clickable list item per module to leftNav and returns the concatenated script
        /// blocks from LeftTreeNodeData; the div markup built in the loop is not part of the return
        /// value.
        /// </summary>
        public string GetTreeView(List<ModuleEntity> tempEntities)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder treeNodes = new StringBuilder();
            StringBuilder jsTreeDiv = new StringBuilder();
            StringBuilder jsTreeBuilder = new StringBuilder();

            foreach (ModuleEntity entity in tempEntities)
            {
                leftNav.Append("<li id=\"nav" + entity.Gid + "\"");
                leftNav.Append(" title=\"" + entity.ModuleDescription + "\"");
                leftNav.Append(" onclick=\"selectmainMenu(this);\">");
                leftNav.Append("<img src=\"../../images/icons/" + entity.ModuleIcon + "\" align=\"absmiddle\" />&nbsp;");
                leftNav.Append(entity.ModuleDescription);
                leftNav.Append("</li>");

                jsTreeDiv = new StringBuilder();
                jsTreeDiv.Append("<div class=\"TreeMenu\" style=\"width:178px;height:300px;background:#FFFFEE;overflow-y:auto;overflow-x:auto\" id=\"tree" + entity.Gid + "\">");
                jsTreeDiv.Append("</div>");

                jsTreeBuilder.Append(LeftTreeNodeData(entity));

                builder.Append(jsTreeDiv.ToString());
            }
            return jsTreeBuilder.ToString();
        }

        /// <summary>
        /// Writes one node as object text: the id is "root" plus Gid, the booleans become 1 or 0,
        /// and complete and isexpand are always 1. IsExpand and SetChildNode are not written.
        /// Example: Gid "ab", Text "T", no checkbox, children gives
        /// {"id":"rootab","text":"T",...,"showcheck":0,...,"hasChildren":1,...}.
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
            builder.Append("\"showcheck\":"+(tempJSTreeEntity.SetShowCheck?1:0));
            builder.Append(",");
            builder.Append("\"complete\":1");
            builder.Append(",");
            builder.Append("\"isexpand\":1");
            builder.Append(",");
            builder.Append("\"checkstate\":" + tempJSTreeEntity.CheckState);
            builder.Append(",");
            builder.Append("\"hasChildren\":" + (tempJSTreeEntity.SetHasChild ? 1 : 0));
            builder.Append(",");
            string class_temp = tempJSTreeEntity.SetClasses;
            // The class is the icon file name up to its first dot, e.g. "folder.gif" gives
            // "folder". A name with no dot is used whole. A
            // class of one character or less is left out.
            if (class_temp != null && !class_temp.Equals(""))
            {
                int position = class_temp.IndexOf('.');
                if (position >= 0)
                {
                    class_temp = class_temp.Substring(0, position);
                }
                if (class_temp.Length > 1)
                {
                    builder.Append("\"classes\":\"" + class_temp + "\"");
                    builder.Append(",");
                }
            }
            // GetSubJs searches for this exact quoted "null" text and replaces it with the
            // children array.
            builder.Append("\"ChildNodes\":\"null\"");
            builder.Append("}");
            return builder.ToString();
        }

       /// <summary>
       /// Returns true if any module's trimmed ParentID equals strGID. The loop does not stop at
       /// the first match; on an empty list it returns false.
       /// </summary>
       public bool IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            bool isState = false;
            foreach (ModuleEntity tempEntity in tempEntities)
            {
                if (tempEntity.ParentID.Trim().Equals(strGID))
                {
                    isState = true;
                }
            }
            return isState;
        }

       /// <summary>
       /// Returns one script block that assigns a global variable named "root" plus the module Gid
       /// without dashes, e.g. "ab-cd" gives rootabcd=[...];. The array holds the module's nested
       /// descendants taken from all submodules.
       /// </summary>
       public string LeftTreeNodeData(ModuleEntity tempEntity)
       {
           StringBuilder builder = new StringBuilder();
           StringBuilder jsTreeBuilder = new StringBuilder();

           ModuleDA tempDA = new ModuleDA();
           List<ModuleEntity> tempEntities = tempDA.GetSubModule(tempEntity.Gid);
           List<ModuleEntity> tempAllEntities = tempDA.GetAllSubModules();

           builder.Append("<script type=\"text/javascript\">");
           //Node Data Value
           string strRootCID="root"+tempEntity.Gid.Replace("-","");
           JSTreeNodeEntity tempJSTreeEntity = new JSTreeNodeEntity();
           tempJSTreeEntity.Gid = strRootCID;
           tempJSTreeEntity.Value =tempEntity.Gid;
           tempJSTreeEntity.Text = tempEntity.ModuleDescription;
           tempJSTreeEntity.SetShowCheck = false;
           tempJSTreeEntity.CheckState = 0;
           tempJSTreeEntity.IsExpand = true;
           tempJSTreeEntity.SetChildNode = -1;
           tempJSTreeEntity.SetHasChild = true;


           StringBuilder nodeJs = new StringBuilder();
           StringBuilder leafNodeJs = new StringBuilder();
           string strSubJS = GetSubJs(tempEntity.Gid, tempAllEntities, "");
           // GetSubJs returns an empty string when the module has no children. In that case the
           // array instead holds one node for the module itself.
           if (strSubJS.Length > 1)
           {
               nodeJs.Append(strSubJS);
           }
           else
           {
               JSTreeNodeEntity nodeEntity = new JSTreeNodeEntity();
               nodeEntity.Gid = tempEntity.Gid.Replace("-", "");
               nodeEntity.Text = tempEntity.ModuleDescription;
               nodeEntity.SetShowCheck = false;
               nodeEntity.CheckState = 0;
               nodeEntity.IsExpand = true;
               nodeEntity.SetChildNode = 0;
               nodeEntity.SetClasses = tempEntity.ModuleIcon;
               string strURL = tempEntity.ModuleUrl.Trim();
               // A URL of "#" means the node has no page and gets a no-op value. Otherwise the URL
               // is prefixed with "../" and wrapped in a CreateTab call without handle or id,
               // unlike GetNodeJs.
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
               // The trailing comma keeps the same form as GetNodeJs output and is removed just
               // below before the array is closed.
               nodeJs.Append(ConvertToJS(nodeEntity) + ",");
           }
           string temp = nodeJs.ToString();
           if (temp.Length > 1 && temp.EndsWith(","))
           {
               temp = temp.Substring(0, temp.Length - 1);
           }
           else
           {
               temp = temp.Substring(0, temp.Length);
           }
           builder.Append(strRootCID + "=[" + temp +"];");
           builder.Append("</script>");
           return builder.ToString();
       }

       /// <summary>
       /// Collects the children of parentGid in list order and recurses into any that have
       /// children. tempJSON is the parent's own node text. When it is given, the joined children
       /// replace its "null" placeholder, so the result is the parent with a nested array. The top
       /// call passes "" and gets only the child list. Example: parent P with leaf A and B, where B
       /// has child C, yields {A},{B…"ChildNodes":[{C}]}.
       /// </summary>
       public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities,string tempJSON)
       {
           StringBuilder builder = new StringBuilder();
           StringBuilder tempBuilder = new StringBuilder();
           foreach (ModuleEntity tempEntity in tempEntities)
           {
               if (parentGid.Trim().Equals(tempEntity.ParentID))
               {
                   bool hasChild = IsParent(tempEntities, tempEntity.Gid);
                   string strJS = GetNodeJs(tempEntity, hasChild);
                   string strSubJS="";
                   if (hasChild)
                   {                     
                       strSubJS = GetSubJs(tempEntity.Gid, tempEntities, strJS);
                       tempBuilder.Append(strSubJS);
                   }
                   // A node flagged as having children whose recursion produced nothing is added
                   // as is, keeping the "null" placeholder and hasChildren 1.
                   if (strSubJS.Trim().Equals(""))
                   {
                       tempBuilder.Append(strJS);
                   }                   
               }
           }
           // Each item ends with a comma, so the last character is cut off; an empty builder gives
           // an empty result.
           if (tempBuilder.Length > 1)
           {
               string temp =tempBuilder.ToString();
               temp = temp.Substring(0, temp.Length -1);
               if (!tempJSON.Equals(""))
               {            
                   tempJSON = tempJSON.Replace("\"null\"", "["+temp+"]");
                   builder.Append(tempJSON);
               }
               else
               {                                 
                   builder.Append(temp);
               }
           }
           return builder.ToString(); 
       }

       /// <summary>
       /// Builds one node with a trailing comma, which GetSubJs relies on for joining. SetChildNode
       /// is 0 in both cases, and only SetHasChild follows hasChild.
       /// </summary>
       public string GetNodeJs(ModuleEntity tempEntity,bool hasChild)
       {
           StringBuilder builder = new StringBuilder();
           JSTreeNodeEntity nodeEntity = new JSTreeNodeEntity();
           nodeEntity.Gid = tempEntity.Gid.Replace("-", "");
           nodeEntity.Text = tempEntity.ModuleDescription;
           nodeEntity.SetShowCheck = false;
           nodeEntity.CheckState = 0;
           nodeEntity.IsExpand = true;
           nodeEntity.SetClasses = tempEntity.ModuleIcon;
           string strURL=tempEntity.ModuleUrl.Trim();
           if (!strURL.Equals("#"))
           {
               strURL = "../" + strURL;
               // Every linked node gets handle=edit and the page's id, whatever handle the page
               // itself received. Example: URL "shipping/X.aspx" with id "g1" gives
               // CreateTab('desc','H','../shipping/X.aspx?handle=edit&id=g1&hdenabled=false');.
               nodeEntity.Value = "CreateTab('" + tempEntity.ModuleDescription + "','H','" + strURL + "?handle=edit&id="+HttpUtility.UrlEncode(strGID)+"&hdenabled=false');";
           }
           else
           {
               nodeEntity.Value ="javascript:void(0);";
           }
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
           return ConvertToJS(nodeEntity)+",";
       }

    }
}

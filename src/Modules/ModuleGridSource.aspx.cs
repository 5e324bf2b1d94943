/*
 * Answers requests from the module-maintenance screen. Page_Load copies the session user and
 * query-string values into fields, then the handle value picks an operation, whose result is
 * written straight to the response. Results are integers (status codes or a count) or hand-built
 * JSON-like text for search lists, grid rows or tree nodes. The list and count methods share one
 * search-string parsing and read the paging and search fields, so those must be filled before
 * dispatch. Tree output is built recursively by GetSubJs, GetJSON and IsParent over a flat module
 * list linked by ParentID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text.RegularExpressions;

namespace CalbeRo.Modules
{
    public class ModuleGridSource : System.Web.UI.Page
    {
        private string strHandle;
        private int iCurrentPage;
        private int iShowPage;
        private string strSearch;
        private string strModuleID;
        private string strSelectedUserID;
        private string strSelectedModuleID;
        private string strSearchShowName;
        private string strSearchDeptName;
        private string strSearchModuleName;
        /// <summary>
        /// Session user id, passed as the acting user when AddUserModule inserts a permission;
        /// stays null when the session has no USERID.
        /// </summary>
        private string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                // Lowercased and trimmed so that the handle comparisons below match regardless of
                // case or surrounding spaces.
                strHandle = Request.QueryString["handle"].ToString().ToLower().Trim();
            }

            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearch = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["id"] != null)
            {
                strModuleID = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // A missing value becomes 0, which GetModulesList treats as no paging; a
                // non-numeric value makes int.Parse throw.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }

            if (Request.QueryString["seluser"] != null)
            {
                strSelectedUserID = Request.QueryString["seluser"].ToString();
            }

            if (Request.QueryString["searchuser"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearchShowName = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["searchuser"].ToString())));
            }

            if (Request.QueryString["searchdept"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearchDeptName = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["searchdept"].ToString())));
            }

            if (Request.QueryString["searchmod"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearchModuleName = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["searchmod"].ToString())));
            }

            if (Request.QueryString["selmod"] != null)
            {
                strSelectedModuleID = Request.QueryString["selmod"].ToString();
            }

            // The checks are separate ifs, but each handle string equals only one literal, so at
            // most one operation writes output.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    Response.Write(GetModulesList());
                }
                if (strHandle.Equals("modtree"))
                {
                    Response.Write(GetModuleTree());
                }
                if (strHandle.Equals("listpage"))
                {
                    Response.Write(GetModulesListPage().ToString());
                }
                // Handles whose required ids are missing are skipped, which leaves the response
                // empty.
                if (strHandle.Equals("delete") && strModuleID!=null)
                {
                    Response.Write(DeleteModule(strModuleID));
                }
                if (strHandle.Equals("modusertree") && strSelectedUserID!=null)
                {
                    Response.Write(GetUserModuleTree(strSelectedUserID));
                }
                if (strHandle.Equals("checkuser") && strSearchShowName != null)
                {
                    Response.Write(SearchUserByName(strSearchShowName));
                }
                if (strHandle.Equals("checkdept") && strSearchDeptName != null)
                {
                    Response.Write(SearchDeptByName(strSearchDeptName));
                }
                if (strHandle.Equals("checkmod") && strSearchModuleName != null)
                {
                    Response.Write(SearchModuleByName(strSearchModuleName));
                }
                if (strHandle.Equals("addmod") && strSelectedUserID!=null && strSelectedModuleID!=null)
                {
                    Response.Write(AddUserModule(strSelectedUserID, strSelectedModuleID));
                }
                if (strHandle.Equals("removemod") && strSelectedUserID != null && strSelectedModuleID != null)
                {
                    Response.Write(RemoveUserModule(strSelectedUserID, strSelectedModuleID));
                }

                if (strHandle.Equals("validusermod") && strModuleID != null)
                {
                    Response.Write(ValidateExistUserActionModule(strModuleID));
                }
            }
        }

        //验证在功能模块维护删除时，如果满足条件是否允许该模块可以被删除
        private int ValidateExistUserActionModule(string tempModuleID)
        {
            // Returns 1 when GetExistUserActionModule reports a positive count and -1 otherwise,
            // zero included, so the caller never receives 0.
            int iResult = 0;
            UserActionDA userActionDA = new UserActionDA();
            int vResult = userActionDA.GetExistUserActionModule(tempModuleID);
            if (vResult > 0)
            {
                iResult = 1;
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }


        //移出用户指定的模块权限
        private int RemoveUserModule(string tempSelectedUserID, string tempSelectedModuleID)
        {
            // Deletes only when the user already holds the module, returning whatever
            // DeleteUserAction returns; otherwise it returns -2 without touching data.
            int iResult = 0;
            UserActionDA userActionDA = new UserActionDA();
            if (userActionDA.IsExistUserModule(tempSelectedUserID, tempSelectedModuleID) == true)
            {
                iResult = userActionDA.DeleteUserAction(tempSelectedUserID, tempSelectedModuleID);
            }
            else
            {
                iResult = -2;
            }
            return iResult;
        }


        //为用户增加指定的模块权限
        private int AddUserModule(string tempSelectedUserID, string tempSelectedModuleID)
        {
            // Inserts only when the user/module pair is absent, so a repeated request returns -2
            // instead of adding a duplicate row; strUserID is recorded as the acting user.
            int iResult = 0;
            UserActionDA userActionDA = new UserActionDA();
            if (userActionDA.IsExistUserModule(tempSelectedUserID, tempSelectedModuleID) == false)
            {
                iResult = userActionDA.InsertUserAction(tempSelectedUserID, tempSelectedModuleID, strUserID);
            }
            else
            {
                iResult = -2;
            }
            return iResult;
        }


        //通过模块描述查询模块
        private string SearchModuleByName(string tempModuleName)
        {
            // Builds {"mods":[...]} by concatenation. Two matches give
            // {"mods":[{"gid":"..","modname":".."},{...}]}, and no match gives {"mods":[]}.
            StringBuilder sb = new StringBuilder();

            ModuleDA moduleInfo = new ModuleDA();
            IList<ModuleEntity> moduleEntity = new List<ModuleEntity>();
            moduleEntity = moduleInfo.GetModuleByDescriptionLike(tempModuleName);
            sb.Append("{");
            sb.Append("\"mods\":");
            sb.Append("[");
            if (moduleEntity.Count > 0)
            {
                for (int i = 0; i < moduleEntity.Count; i++)
                {
                    // The last element differs only in omitting the trailing comma, which keeps
                    // the array well-formed.
                    if (i == moduleEntity.Count - 1)
                    {
                        sb.Append("{");
                        sb.Append("\"gid\":\"" + moduleEntity[i].Gid + "\",");
                        sb.Append("\"modname\":\"" + moduleEntity[i].ModuleName + "\"");
                        sb.Append("}");
                    }
                    else
                    {
                        sb.Append("{");
                        sb.Append("\"gid\":\"" + moduleEntity[i].Gid + "\",");
                        sb.Append("\"modname\":\"" + moduleEntity[i].ModuleName + "\"");
                        sb.Append("},");
                    }
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        //通过部门名称查询部门信息
        private string SearchDeptByName(string tempDeptName)
        {
            // Same shape as SearchModuleByName, under the key depts with gid and deptname fields.
            StringBuilder sb = new StringBuilder();

            SysDeptDA deptDA = new SysDeptDA();
            IList<SysDeptEntity> deptEntity = new List<SysDeptEntity>();
            deptEntity = deptDA.GetDeptsByDeptName(tempDeptName);

            sb.Append("{");
            sb.Append("\"depts\":");
            sb.Append("[");
            if (deptEntity.Count > 0)
            {
                for (int i = 0; i < deptEntity.Count; i++)
                {
                    if (i == deptEntity.Count - 1)
                    {
                        sb.Append("{");
                        sb.Append("\"gid\":\"" + deptEntity[i].GID + "\",");
                        sb.Append("\"deptname\":\"" + deptEntity[i].DEPTNAME + "\"");
                        sb.Append("}");
                    }
                    else
                    {
                        sb.Append("{");
                        sb.Append("\"gid\":\"" + deptEntity[i].GID + "\",");
                        sb.Append("\"deptname\":\"" + deptEntity[i].DEPTNAME + "\"");
                        sb.Append("},");
                    }
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        //通过显示名查询用户信息
        private string SearchUserByName(string tempShowName)
        {
            // Same shape again, under the key users with gid and showname fields.
            StringBuilder sb = new StringBuilder();

            UserDA userinfo = new UserDA();
            IList<UserEntity> userEntity = new List<UserEntity>();
            userEntity = userinfo.GetUserByShowNameLike(tempShowName);

            sb.Append("{");
            sb.Append("\"users\":");
            sb.Append("[");
            if (userEntity.Count > 0)
            {
                for (int i = 0; i < userEntity.Count; i++)
                {
                    if (i == userEntity.Count - 1)
                    {
                        sb.Append("{");
                        sb.Append("\"gid\":\"" + userEntity[i].Gid + "\",");
                        sb.Append("\"showname\":\"" + userEntity[i].ShowName + "\"");
                        sb.Append("}");
                    }
                    else
                    {
                        sb.Append("{");
                        sb.Append("\"gid\":\"" + userEntity[i].Gid + "\",");
                        sb.Append("\"showname\":\"" + userEntity[i].ShowName + "\"");
                        sb.Append("},");
                    }
                }
            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }


        //删除模块
        private int DeleteModule(string tempModuleGID)
        {
            int iResult = 0;
            IList<ModuleEntity> module = new List<ModuleEntity>();
            ModuleDA moduleInfo = new ModuleDA();
            // 删除模块之前查询是否存在子模块
            module = moduleInfo.GetSubModule(tempModuleGID);
            // A module with any child yields -2 and is left in place; only a leaf is passed to
            // DeleteModule, whose result is returned as-is.
            if (module.Count > 0)
            {
                iResult = -2;
            }
            else
            {
                iResult = moduleInfo.DeleteModule(tempModuleGID);
            }
            return iResult;
        }


        //获取模块维护界面功能模块信息列表所有记录
        private int GetModulesListPage()
        {

            ModuleDA moduleDA = new ModuleDA();
            // Returns the total count of matching modules, which the caller uses for paging. The
            // 1>0 condition lets every filter be appended uniformly as an AND clause.
            string strSql = "SELECT COUNT(*) FROM sys_module WHERE 1>0 ";

            string strWhere = "";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // The search text is treated as a flat object such as {"name":"x","url":"y"}.
                    // Brackets are stripped, pairs are split on commas, and each pair is split on
                    // colons, using the second part as the value. A pair with no colon makes
                    // subArray[1] throw.
                    string jsonInfo = strSearch;
                    jsonInfo = jsonInfo.Replace("{", "");
                    jsonInfo = jsonInfo.Replace("}", "");
                    jsonInfo = jsonInfo.Replace("[", "");
                    jsonInfo = jsonInfo.Replace("]", "");
                    string[] strArray = jsonInfo.Split(',');
                    string[] subArray;
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string strTemp = strArray[i];
                        subArray = strTemp.Split(':');
                        // Empty values are skipped, and unknown keys reach the default branch, so
                        // neither adds a condition.
                        if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (subArray[0].Replace("\"", ""))
                            {
                                //模块名称
                                case "name":
                                    if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        // Single quotes are doubled to keep the value inside the
                                        // SQL literal; for example, O'Neil becomes NAME LIKE
                                        // '%O''Neil%'.
                                        strWhere += string.Format(" AND (NAME LIKE  '%{0}%' OR DESCRIPTION LIKE '%{0}%') ", subArray[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                //模块链接
                                case "url":
                                    if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strWhere += string.Format(" AND MODULEURL LIKE  '%{0}%' ", subArray[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                case "parent":
                                    if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        // Matches modules whose parent's name or description
                                        // contains the text, through a subquery on the same table.
                                        strWhere += string.Format(" AND PARENTID IN (SELECT GID FROM sys_module WHERE NAME LIKE  '%{0}%' OR DESCRIPTION LIKE '%{0}%') ", subArray[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    strSql += strWhere;
                }
            }
            // Reads the single COUNT(*) cell of the first result table and parses it back to an
            // int.
            int pageCount = int.Parse(moduleDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return pageCount;
        }


        //获取模块维护界面功能模块信息列表
        private string GetModulesList()
        {
            ModuleDA moduleDA = new ModuleDA();
            DataTable moduleInfo;

            string strWhere = "";

            string first = "";
            string last = "";
            // Uses the same parsing as GetModulesListPage; the resulting strWhere is applied to
            // both the outer query and the paging subquery below.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string jsonInfo = strSearch;
                    jsonInfo = jsonInfo.Replace("{", "");
                    jsonInfo = jsonInfo.Replace("}", "");
                    jsonInfo = jsonInfo.Replace("[", "");
                    jsonInfo = jsonInfo.Replace("]", "");
                    string[] strArray = jsonInfo.Split(',');
                    string[] subArray;
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string strTemp = strArray[i];
                        subArray = strTemp.Split(':');
                        if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (subArray[0].Replace("\"", ""))
                            {
                                //模块名称
                                case "name":
                                    if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strWhere += string.Format(" AND (NAME LIKE  '%{0}%' OR DESCRIPTION LIKE '%{0}%') ", subArray[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                //模块链接
                                case "url":
                                    if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strWhere += string.Format(" AND MODULEURL LIKE  '%{0}%' ", subArray[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                case "parent":
                                    if (!subArray[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strWhere += string.Format(" AND PARENTID IN (SELECT GID FROM sys_module WHERE NAME LIKE  '%{0}%' OR DESCRIPTION LIKE '%{0}%') ", subArray[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
               
            }

            string strSql = "";
            // Paging applies only when both page number and page size are positive; otherwise
            // every matching row is returned.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strSql = string.Format(@" SELECT {0} A.GID, A.NAME, A.DESCRIPTION, A.MODULEURL,A.MODULEICON, A.STATE, A.SORT, '查看',B.SHOWNAME, A.CREATETIME,A.TYPE  FROM sys_module as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID WHERE 1>0 " + strWhere + " ORDER BY A.NAME ASC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Pages are cut with TOP plus NOT IN: the first size*(page-1) GIDs by name are
                    // excluded and TOP size of the rest are taken. For example, page 3 with size
                    // 20 excludes the first 40 and returns rows 41 to 60.
                    first = "top " + (iShowPage * (iCurrentPage - 1));
                    last = "top " + iShowPage;
                    // The subquery and outer query share the same filter and name ordering, so the
                    // excluded set lines up with the earlier pages.
                    strSql = string.Format(@" SELECT {0} A.GID, A.NAME, A.DESCRIPTION, A.MODULEURL,A.MODULEICON, A.STATE, A.SORT, '查看',B.SHOWNAME, A.CREATETIME,A.TYPE  FROM sys_module as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID WHERE 1>0 AND A.GID NOT IN " + " (SELECT {1} GID FROM sys_module WHERE 1>0 " + strWhere + " ORDER BY NAME ASC ) " + strWhere + " ORDER BY A.NAME ASC ", last, first);
                }
            }
            else
            {
                strSql = @" SELECT A.GID, A.NAME, A.DESCRIPTION, A.MODULEURL,A.MODULEICON, A.STATE, A.SORT, '查看',B.SHOWNAME, A.CREATETIME,A.TYPE  FROM sys_module as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID WHERE 1>0 " + strWhere + " ORDER BY A.NAME ASC ";
            }

            moduleInfo = moduleDA.GetExcuteSql(strSql).Tables[0];

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < moduleInfo.Rows.Count; i++)
            {
                // Each row becomes {id:"GID",data:["0",...]}. The GID is the id, a literal "0"
                // fills the first data slot, and the columns from NAME to TYPE follow as strings.
                // Keys are unquoted, so this is JavaScript object text rather than strict JSON.
                sb.Append("{id:\"" + moduleInfo.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < moduleInfo.Columns.Count; j++)
                {
                    if (j == moduleInfo.Columns.Count - 1)
                    {
                        sb.Append("\"" + moduleInfo.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + moduleInfo.Rows[i][j].ToString() + "\",");
                    }

                }
                // Commas go between rows but not after the last one, so an empty table gives
                // {rows:[]}.
                if (i == moduleInfo.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }


        //获取模块树结构
        private string GetModuleTree()
        {
            ModuleDA moduleDA = new ModuleDA();
            IList<ModuleEntity> iTotal = new List<ModuleEntity>();
            iTotal = moduleDA.GetAll();
            IList<ModuleEntity> iParent = new List<ModuleEntity>();
            iParent = moduleDA.GetParentModule();

            List<ModuleEntity> subModule = moduleDA.GetAllSubModules();
            StringBuilder all = new StringBuilder();
            StringBuilder parent = new StringBuilder();
            StringBuilder total = new StringBuilder();

            // The root node has id 0; an item array is added only when top-level modules exist.
            parent.Append("{id:0");
            if (iParent.Count > 0)
            {
                parent.Append(",item:[");

                foreach (ModuleEntity newItem in iParent)
                {
                    total.Append("{id:\"" + newItem.Gid + "\",");
                    total.Append("text:\"" + newItem.ModuleDescription + "\"");
                    string temp = "";
                    // Descendants come from the flat sub-module list. An empty string means the
                    // top-level module has no children, so it is closed without an item array.
                    temp = GetSubJs(newItem.Gid, subModule, "");
                    if (!temp.Trim().Equals(""))
                    {
                        total.Append(",item:[");
                        total.Append(temp);
                        total.Append("]},");
                    }
                    else
                    {
                        total.Append("},");
                    }

                }
                string srtMenu = total.ToString();
                // Every top-level entry ends with a comma, so the last one is trimmed; the
                // iParent.Count check guarantees there is one to trim.
                srtMenu = srtMenu.Substring(0, srtMenu.Length - 1);
                parent.Append(srtMenu);
                parent.Append("]");
            }
            parent.Append("}");

            return parent.ToString();
        }


        //获取模块树结构
        private string GetUserModuleTree(string tempSelectedUserID)
        {
            // Builds the same tree as GetModuleTree, but the top-level and sub-module lists are
            // restricted to the given user through the GetUser queries.
            ModuleDA moduleDA = new ModuleDA();
            IList<ModuleEntity> iTotal = new List<ModuleEntity>();
            iTotal = moduleDA.GetUserAll(tempSelectedUserID);
            IList<ModuleEntity> iParent = new List<ModuleEntity>();
            iParent = moduleDA.GetUserParentModule(tempSelectedUserID);

            List<ModuleEntity> subModule = moduleDA.GetUserAllSubModules(tempSelectedUserID);
            StringBuilder all = new StringBuilder();
            StringBuilder parent = new StringBuilder();
            StringBuilder total = new StringBuilder();

            parent.Append("{id:0");
            if (iParent.Count > 0)
            {
                parent.Append(",item:[");

                foreach (ModuleEntity newItem in iParent)
                {
                    total.Append("{id:\"" + newItem.Gid + "\",");
                    total.Append("text:\"" + newItem.ModuleDescription + "\"");
                    string temp = "";
                    temp = GetSubJs(newItem.Gid, subModule, "");
                    if (!temp.Trim().Equals(""))
                    {
                        total.Append(",item:[");
                        total.Append(temp);
                        total.Append("]},");
                    }
                    else
                    {
                        total.Append("},");
                    }

                }
                string srtMenu = total.ToString();
                srtMenu = srtMenu.Substring(0, srtMenu.Length - 1);
                parent.Append(srtMenu);
                parent.Append("]");
            }
            parent.Append("}");

            return parent.ToString();
        }


        /// <summary>
        /// Returns the comma-joined child nodes of parentGid from the flat list, recursing into
        /// children that have children of their own. tempJSON is a parent template from GetJSON
        /// with a {0} slot. At the top call it is empty and the bare list is returned; in recursive
        /// calls the children are put into the slot, so a whole subtree comes back as one node.
        /// Each level rescans the full list.
        /// </summary>
        public string GetSubJs(string parentGid, List<ModuleEntity> tempEntities, string tempJSON)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbString = new StringBuilder();
            foreach (ModuleEntity newItem in tempEntities)
            {
                if (parentGid.Trim().Equals(newItem.ParentID))
                {
                    bool isP = IsParent(tempEntities, newItem.Gid);
                    string tempJson = GetJSON(newItem, isP);
                    string tp = "";
                    // For a parent, the recursive call returns the filled-in node. If that call
                    // yields an empty string, the unfilled template is appended instead.
                    if (isP == true)
                    {
                        tp = GetSubJs(newItem.Gid, tempEntities, tempJson);
                        sbString.Append(tp);
                    }
                    if (tp.Trim().Equals(""))
                    {
                        sbString.Append(tempJson);
                    }
                }
            }
            // Every node text ends with a comma, so the last character is dropped; for example,
            // {id:"a",text:"A"}, becomes {id:"a",text:"A"}.
            if (sbString.Length > 1)
            {
                string temp = sbString.ToString();
                temp = temp.Substring(0, temp.Length - 1);
                if (!tempJSON.Equals(""))
                {
                    // The literal {0} written by GetJSON is replaced with plain Replace, because
                    // the text is full of braces that string.Format would reject.
                    tempJSON = tempJSON.Replace("{0}", temp);
                    sb.Append(tempJSON);
                }
                else
                {
                    sb.Append(temp);
                }
            }
            return sb.ToString();
        }


        private string GetJSON(ModuleEntity tempModuleEntity, bool tempIsParent)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{id:\"" + tempModuleEntity.Gid + "\",");
            sb.Append("text:\"" + tempModuleEntity.ModuleDescription + "\"");
            if (tempIsParent == true)
            {
                // A parent is left open with an item:[{0}] slot that GetSubJs later fills. Both
                // forms end with a comma for the caller to strip.
                sb.Append(",item:[{0}]},");
            }
            else
            {
                sb.Append("},");
            }
            return sb.ToString();
        }


        public Boolean IsParent(List<ModuleEntity> tempEntities, string strGID)
        {
            Boolean isP = false;
            foreach (ModuleEntity newItem in tempEntities)
            {
                // The result is true when at least one module names strGID as its parent after
                // trimming ParentID; the loop keeps scanning after a match, but only the flag
                // matters.
                if (newItem.ParentID.Trim().Equals(strGID))
                {
                    isP = true;
                }
            }
            return isP;
        }
    }
}

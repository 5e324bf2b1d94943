/*
 * Answers the AJAX calls of a stocktake grid. Page_Load reads the session user and the query
 * string, then picks one action by "handle" and writes a plain-text reply: JSON settings, a row
 * count, a page of rows, a rename result, or the SQL used for the Excel export. Every query runs
 * against VW_WMS_STOCKTAKE_ZX with the filter kept in ViewState["hid_sel"], which Page_Load builds
 * before any action runs. Column layout comes from the user's saved XML settings, found by
 * strUserID and strType. GetSettingXml turns that XML into a GridEntity, GetUserSettingXml writes
 * it back, and GetSqlDataIndex uses it to pick and order the columns of a page of rows.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
namespace CalbeRo.PRITEVIK
{
    /// <summary>
    /// Handles no markup of its own; each request gets exactly one text reply, chosen by the
    /// "handle" query value.
    /// </summary>
    public class VwWmsStocktakeListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed session USERID; set in Page_Load and used to look up this user's grid settings.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Settings type key, passed with the user id, that picks which saved grid layout belongs
        /// to this page.
        /// </summary>
        private string strType = "51";
        /// <summary>
        /// Page number from "cur_page", 1-based; it stays 0 when the parameter is absent.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from "show_page"; it stays 0 when absent, which makes the list action
        /// return no rows.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Action name, trimmed and lowercased, so the later string comparisons ignore case in the
        /// request.
        /// </summary>
        private string strHandle;
        public string strgids ="";
        /// <summary>
        /// Column caption to find, taken from "old_header" after unescaping.
        /// </summary>
        private string strOldHeader;
        /// <summary>
        /// Caption that replaces it, taken from "new_header" after unescaping.
        /// </summary>
        private string strNewHeader;
        /// <summary>
        /// The session check runs first, so every action below may rely on strUserID being set.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断Session
            if (Session["USERID"] != null)
            {
                // Without a session user the request is handed to the error page and no action
                // runs.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }    
            if (Request.QueryString["handle"]!=null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"]!=null)
            {
                // int.Parse throws on a non-numeric value, so a malformed page number fails the
                // request instead of falling back to 0.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"]!=null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            //条件字段
            ViewState["hid_sel"] = " and (GOODSPACKSTOCK<>0 or GOODSSTOCK<>0) ";       
            if (Request.QueryString["sel"] != null  && Request.QueryString["sel"].ToString().Trim() != "")
            {
                //还原入参（与页面采用相同编码）；and 之后的条件经 SqlCondition 检查，整体作为一项
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                ViewState["hid_sel"] += SqlCondition.CheckedAnd(converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["sel"].ToString().Trim()))));
            }
            //错误代码
            string strErrorCode = "";
            // With no handle at all, nothing is written to the response.
            if (strHandle!=null)
            {
                // Each action below is a separate if rather than else-if, but the names differ, so
                // at most one of them matches.
                if (strHandle.Equals("list"))
	            {
	                if (iCurrentPage<=0 && iShowPage<0)
                    {
                        //参数错误
                        strErrorCode="-2";
                    }
	            }
                //设置页面，标题，用户自定义设置信息
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes either the settings JSON or -3 when this user has no saved layout.
                    Response.Write(GetUserSettingJson());
                }
                //获取总页数
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the number GetPageInfo gets from the count query under the current
                    // filter.
                    Response.Write(GetPageInfo().ToString());
                }
                //获取LOG内容列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Writes the rows of the requested page as JSON.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //修改列标题
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both captions are required; if either is missing the reply is -1 and nothing
                    // is changed.
                    if (Request.QueryString["old_header"]!=null && Request.QueryString["new_header"]!=null)
                    {
                        //获取入参
                        //还原入参（与页面采用相同编码）
                        System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                        // Old and new captions are unescaped the same way as "sel", so non-ASCII
                        // captions match what is stored.
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        //更新设置
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    { 
                        //参数错误
                        Response.Write("-1");
                    }
                }
                //导出EXCEL
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string strTitle = "";
                    // Same columns, filter and order as the list, minus NID and without paging, so
                    // the export covers every filtered row.
                    strTitle = "SELECT CLIENTNAME,GOODSNAME,GOODSMODEL,GOODSRKSL,hj_GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,hj_GOODSPACKPFSL,GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE_ZX WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CLIENTNAME,GOODSNAME,GOODSMODEL ";               
                    // Kept in the session so the export step runs the statement built here for
                    // this user; the same text is also returned to the caller.
                    Session["PritevikStocktakeListExcelSQL"] = strTitle;//导出Excel时只执行这里为本会话生成的语句
                    Response.Write(strTitle);
                }
            }
            else
            {
                //参数错误
                strErrorCode="-1";
            }
        }
        //更新用户设置，列标题命名
        private int UpdateColumnHeader(string tempOldHeader,string tempNewHeader)
        {
            // Stays 0 only until one of the branches below sets it: either the update's return
            // value or -3.
            int intResultCount = 0;
            //更新用户设置信息
            CalbeRo.EntityDA.UserSettingDA dalUserSetting = new CalbeRo.EntityDA.UserSettingDA();
            // Settings are found by user id plus type, so each user has their own layout for this
            // grid.
            CalbeRo.Models.UserSettingEntity mdlUserSetting = dalUserSetting.GetUserSettingByUserIDType(strUserID,strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            if (mdlUserSetting != null)
            {
                // A record with no GID counts as missing and also gives -3.
                if (mdlUserSetting.GID!=null)
                {
                    //转换XML
                    gridEntity = GetSettingXml(mdlUserSetting.Xml);
                    //更新设置
                    foreach (CalbeRo.Models.GridColumnEntity item in gridEntity.Columns)
                    {
                        // Only the first column whose caption matches exactly (case-sensitive) is
                        // renamed. If none matches, the unchanged layout is still written back.
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole layout is serialized again, so any other edits made to gridEntity
                    // would be saved as well.
                    mdlUserSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    intResultCount = dalUserSetting.UpdateUserSetting(mdlUserSetting);
                }
                else
                {
                    //未找到有效设置信息
                    intResultCount = -3;
                }
            }
            else
            {
                //未找到有效设置信息
                intResultCount = -3;
            }
            return intResultCount;
        }
        //获取用户设置
        private string GetUserSettingJson()
        {
            //获取用户设置信息
            CalbeRo.EntityDA.UserSettingDA dalUserSetting = new CalbeRo.EntityDA.UserSettingDA();
            // Looks up the same record UpdateColumnHeader and GetSqlDataIndex use, so all three
            // see one layout.
            CalbeRo.Models.UserSettingEntity mdlUserSetting = dalUserSetting.GetUserSettingByUserIDType(strUserID,strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            StringBuilder tempStringBuilderContent = new StringBuilder();
            if (mdlUserSetting != null)
            {
                if (mdlUserSetting.GID!=null)
                {
                    //转换XML
                    gridEntity = GetSettingXml(mdlUserSetting.Xml);

                    tempStringBuilderContent.Append("{");
                    // "show" is the user's rows-per-page (PagePreCount), not the default page
                    // size.
                    tempStringBuilderContent.Append("\"show\":" + gridEntity.PagePreCount+",");
                    tempStringBuilderContent.Append("\"columns\":");
                    int intFor = 0;
                    StringBuilder strColumns = new StringBuilder();
                    // Emits the columns in Index order, not in the order stored in the XML. For
                    // each value 0 to Count-1, the first column with that Index is written. Stored
                    // indexes 2,0,1 come out as 0,1,2. An index with no column is skipped, and a
                    // second column sharing an index is never written.
                    while (gridEntity.Columns.Count > intFor)
                    {
                        foreach (var itemColumn in gridEntity.Columns)
                        {
                            if (itemColumn.Index == intFor)
                            {
                                StringBuilder temp = new StringBuilder();
                                //列名
                                temp.Append("{\"name\":\"" + itemColumn.Name + "\",");
                                //列描述
                                temp.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(itemColumn.Description) + "\",");
                                //序号
                                temp.Append("\"index\":" + itemColumn.Index.ToString() + ",");
                                //宽度
                                temp.Append("\"width\":" + itemColumn.Width.ToString() + ",");
                                //显示状态
                                temp.Append("\"visible\":" + itemColumn.VisibleState.ToString());
                                // Every entry ends with a comma; the last one is cut off below.
                                strColumns.Append(temp.ToString() + "},");
                                break;
                            }
                        }
                        intFor += 1;
                    }
                    string strColumnsMX = strColumns.ToString().Trim();
                    // With no columns, strColumns is empty, no comma is found, and the result is
                    // an empty array.
                    if (strColumnsMX.EndsWith(","))
                    {
                        strColumnsMX = strColumnsMX.Substring(0,strColumnsMX.Length-1);
                    }
                    strColumnsMX = "[" + strColumnsMX + "]";
                    tempStringBuilderContent.Append(strColumnsMX);
                    tempStringBuilderContent.Append("}");
                }
                else
                {
                    //未找到有效设置信息
                    tempStringBuilderContent.Append("-3");
                }
            }
            else
            {
                //未找到有效设置信息
                tempStringBuilderContent.Append("-3");
            }
            return tempStringBuilderContent.ToString();
        }
        //获取用户设置XML
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            // Reads the XML by position, not by element name, in the same order GetUserSettingXml
            // writes it. Because ChildNodes[0] must be the root, a declaration or comment before
            // it would shift every index.
            XmlDocument xmlUserSetting = new XmlDocument();
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
            try
            {
                // LoadXml throws on malformed text; the catch below throws it again, so callers
                // get the exception instead of an empty entity.
                xmlUserSetting.LoadXml(strXml);
                //加载数据
                gridEntity.GID = xmlUserSetting.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlUserSetting.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching CreateTime.ToString() in
                // GetUserSettingXml, so a round trip works only under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlUserSetting.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<CalbeRo.Models.GridColumnEntity> lstGridColumnEntity = new List<CalbeRo.Models.GridColumnEntity>();
                //列集合
                int intMColumns = xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intMColumns; i++)
                {
                    CalbeRo.Models.GridColumnEntity columnEntity = new CalbeRo.Models.GridColumnEntity();
                    //name
                    columnEntity.Name = xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    //description
                    columnEntity.Description = xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    //index
                    columnEntity.Index = int.Parse(xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    //width
                    columnEntity.Width = int.Parse(xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Layouts saved without a visible element leave VisibleState at the entity's
                    // own default.
                    if (xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        columnEntity.VisibleState = int.Parse(xmlUserSetting.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    lstGridColumnEntity.Add(columnEntity);
                }
                gridEntity.Columns = lstGridColumnEntity;
                // group-by is kept and written back, but nothing in this page uses it for queries.
                gridEntity.GroupBy = xmlUserSetting.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // page holds page-default at position 0 and page-pre at position 1.
                gridEntity.DefaultPrePageCount = int.Parse(xmlUserSetting.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlUserSetting.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        //获取页面信息
        private int GetPageInfo()
        {
            // Passes the COUNT(*) statement to GetPageTotal and returns its result unchanged to
            // the "page" action.
            CalbeRo.EntityDA.LogDA dalLog = new CalbeRo.EntityDA.LogDA();
            //返回JSON
            StringBuilder tempStringBuilderContent = new StringBuilder();
            // Uses the same ViewState filter as the list, so the count and the pages describe the
            // same rows.
            string strGetLogExcuteSql = string.Format("SELECT COUNT(*) FROM VW_WMS_STOCKTAKE_ZX WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim());
            int intTotalPageInfo = dalLog.GetPageTotal(strGetLogExcuteSql);
            return intTotalPageInfo;
        }
        //获取LOG内容
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            CalbeRo.EntityDA.LogDA dalLog = new CalbeRo.EntityDA.LogDA();
            //返回JSON
            StringBuilder tempStringBuilderContent = new StringBuilder();
            //查询语句字段
            string strPageSelectColumns = "";
            //本次查询显示条数
            string strNotInRightTable = "";
            //获取的信息
            string strGetLogExcuteSql = "";

            //获取指定页面数据集合
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 simply takes the first tempShowPage rows in CLIENTNAME, GOODSNAME,
                // GOODSMODEL order.
                if (tempCurPage == 1)
                {
                    strGetLogExcuteSql = string.Format("SELECT {0} NID,CLIENTNAME,GOODSNAME,GOODSMODEL,GOODSRKSL,hj_GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,hj_GOODSPACKPFSL,GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE_ZX WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CLIENTNAME,GOODSNAME,GOODSMODEL ",
                        "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip rows with NOT IN. The inner query takes the first
                    // tempShowPage*(tempCurPage-1) NIDs in sort order, and the outer one takes the
                    // next tempShowPage rows that are not among them. With 20 per page and page 3,
                    // the first 40 NIDs are skipped and rows 41 to 60 come back. This needs NID to
                    // be unique, and the filter is applied on both levels.
                    strGetLogExcuteSql = string.Format("SELECT NID,CLIENTNAME,GOODSNAME,GOODSMODEL,GOODSRKSL,hj_GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,hj_GOODSPACKPFSL,GOODSPACKSTOCK FROM (SELECT {1} * FROM VW_WMS_STOCKTAKE_ZX WHERE NID NOT IN (SELECT {0} NID FROM VW_WMS_STOCKTAKE_ZX where 1=1  " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CLIENTNAME,GOODSNAME,GOODSMODEL)  " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CLIENTNAME,GOODSNAME,GOODSMODEL) AS A", "top " + tempShowPage * (tempCurPage - 1), "top " + tempShowPage);
                }
            }
            else
            {
                // A page size or page number of 0 or less runs a query that can match nothing, so
                // the reply is {rows:[]} with no error.
                strGetLogExcuteSql = " SELECT NID,CLIENTNAME,GOODSNAME,GOODSMODEL,GOODSRKSL,hj_GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,hj_GOODSPACKPFSL,GOODSPACKSTOCK FROM VW_WMS_STOCKTAKE_ZX WHERE 1<0 ";
            }
            //列表返回的DataTable           
            DataTable tempTable = GetSqlDataIndex(dalLog.GetExcuteSql(strGetLogExcuteSql).Tables[0]);
            // Reply shape: {rows:[{id:"NID",data:["v1","v2",...]},...]}, with values in the user's
            // column order.
            tempStringBuilderContent.Append("{");
            tempStringBuilderContent.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                tempStringBuilderContent.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                tempStringBuilderContent.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    // The last cell gets no trailing comma; a table with only the NID column gives
                    // an empty data array.
                    if (j == tempTable.Columns.Count - 1)
                    {
                        tempStringBuilderContent.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        tempStringBuilderContent.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");
                    }
                }
                // Likewise, only the last row object closes without a comma.
                if (i == tempTable.Rows.Count - 1)
                {
                    tempStringBuilderContent.Append("]}");
                }
                else
                {
                    tempStringBuilderContent.Append("]},");
                }
            }
            tempStringBuilderContent.Append("]");
            tempStringBuilderContent.Append("}");
            return tempStringBuilderContent.ToString();
        }
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            CalbeRo.EntityDA.LogDA dalLog = new CalbeRo.EntityDA.LogDA();

            //返回JSON
            StringBuilder tempStringBuilderContent = new StringBuilder();
            StringBuilder tempUserdata = new StringBuilder();
            StringBuilder tempStringBuilderData = new StringBuilder();
            //获取的信息
            string strGetLogExcuteSql = string.Format("SELECT COUNT(*) FROM VW_WMS_STOCKTAKE_ZX WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim());       
            //列表返回的DataTable           
            DataTable tempTable = dalLog.GetExcuteSql(strGetLogExcuteSql).Tables[0];
            tempStringBuilderContent.Append("{");
            tempStringBuilderContent.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                tempStringBuilderContent.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                tempUserdata.Append("userdata:{");
                tempStringBuilderData.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                    {
                        tempUserdata.Append("\"" + tempTable.Columns[j].ColumnName + "\":\"" + tempTable.Rows[i][j].ToString() + "\"");
                        tempStringBuilderData.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");//完整显示
                    }
                    else
                    {
                        tempUserdata.Append("\"" + tempTable.Columns[j].ColumnName + "\":\"" + tempTable.Rows[i][j].ToString() + "\",");
                        tempStringBuilderData.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");//完整显示           
                    }
                }
                tempUserdata.Append("}");
                tempStringBuilderData.Append("]");
                tempStringBuilderContent.Append(tempUserdata.ToString() + ",");
                tempStringBuilderContent.Append(tempStringBuilderData);
                if (i == tempTable.Rows.Count - 1)
                {
                    tempStringBuilderContent.Append("}");
                }
                else
                {
                    tempStringBuilderContent.Append("},");
                }
            }
            tempStringBuilderContent.Append("]");
            tempStringBuilderContent.Append("}");
            return tempStringBuilderContent.ToString();
        }
        //根据XML整理数据
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            //获取用户设置信息
            CalbeRo.EntityDA.UserSettingDA dalUserSetting = new CalbeRo.EntityDA.UserSettingDA();
            // With no saved layout, the query's own columns are returned unchanged, NID first.
            CalbeRo.Models.UserSettingEntity mdlUserSetting = dalUserSetting.GetUserSettingByUserIDType(strUserID,strType);
            CalbeRo.Models.GridEntity gridEntity = null;
            StringBuilder tempStringBuilderContent = new StringBuilder();
            DataTable dtbUserSetting = new DataTable();
            if (mdlUserSetting != null)
            {
                if (mdlUserSetting.GID!=null)
                {
                    //转换XML
                    gridEntity = GetSettingXml(mdlUserSetting.Xml);

                    int intFor = 0;
                    StringBuilder strColumns = new StringBuilder();
                    // The key column (NID) is always copied first, so rows keep their ids whatever
                    // the layout.
                    dtbUserSetting.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // Creates one row per source row now, so the column loop below can fill cells
                    // by row position j.
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow drUserSetting = dtbUserSetting.NewRow();
                        drUserSetting[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        dtbUserSetting.Rows.Add(drUserSetting);
                    }
                    
                    //根据用户设置，显示列并排序
                    while (gridEntity.Columns.Count > intFor)
                    {
                        foreach (var itemColumn in gridEntity.Columns)
                        {
                            if (itemColumn.Index == intFor)
                            {
                                // Starts at 1 so the key column cannot be added a second time.
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(itemColumn.Name))
                                    {
                                        //同类型相加
                                        dtbUserSetting.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // Values are copied as strings into a column of the
                                            // source type, so the DataTable converts them back on
                                            // assignment.
                                            dtbUserSetting.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first column carrying this index is used, matching how
                                // GetUserSettingJson orders the columns.
                                break;
                            }
                        }
                        intFor += 1;
                    }
                }
                else
                {
                    //未找到有效设置信息
                    return tempTable;
                }
            }
            else
            {
                //未找到有效设置信息
                return tempTable;
            }
            return dtbUserSetting;
        }
        //组织用户设置XML
        private XmlDocument GetUserSettingXml(CalbeRo.Models.GridEntity gridEntity)
        {
            XmlDocument xmlUserSetting = new XmlDocument();
            // Element order here must match the positions GetSettingXml reads, or reading back
            // would fill the wrong fields.
            XmlElement UserSettingsRoot = xmlUserSetting.CreateElement("user-settings");
            //GID
            XmlElement GIDRoot = xmlUserSetting.CreateElement("GID");
            GIDRoot.InnerText = gridEntity.GID;
            UserSettingsRoot.AppendChild(GIDRoot);
            //userid
            XmlElement UserIDRoot = xmlUserSetting.CreateElement("userid");
            UserIDRoot.InnerText = gridEntity.UserID;
            UserSettingsRoot.AppendChild(UserIDRoot);
            //create-time
            XmlElement CreateTimeRoot = xmlUserSetting.CreateElement("create-time");
            // Written with the current culture's default format, which DateTime.Parse in
            // GetSettingXml expects on reload.
            CreateTimeRoot.InnerText = gridEntity.CreateTime.ToString();
            UserSettingsRoot.AppendChild(CreateTimeRoot);
            //columns
            XmlElement ColumnsRoot = xmlUserSetting.CreateElement("columns");
            foreach (var itemGridColumn in gridEntity.Columns)
            {
                XmlElement columns = xmlUserSetting.CreateElement("column");
                //name
                XmlElement name = xmlUserSetting.CreateElement("name");
                name.InnerText = itemGridColumn.Name;
                columns.AppendChild(name);
                //description
                XmlElement description = xmlUserSetting.CreateElement("description");
                description.InnerText = itemGridColumn.Description;
                columns.AppendChild(description);
                //index
                XmlElement index = xmlUserSetting.CreateElement("index");
                index.InnerText = itemGridColumn.Index.ToString();
                columns.AppendChild(index);
                //width
                XmlElement width = xmlUserSetting.CreateElement("width");
                width.InnerText = itemGridColumn.Width.ToString();
                columns.AppendChild(width);
                //visible
                XmlElement visible = xmlUserSetting.CreateElement("visible");
                visible.InnerText = itemGridColumn.VisibleState.ToString();
                columns.AppendChild(visible);
                ColumnsRoot.AppendChild(columns);
            }
            UserSettingsRoot.AppendChild(ColumnsRoot);
            //group-by
            XmlElement GroupByRoot = xmlUserSetting.CreateElement("group-by");
            GroupByRoot.InnerText = gridEntity.GroupBy;
            UserSettingsRoot.AppendChild(GroupByRoot);
            //page
            XmlElement PageRoot = xmlUserSetting.CreateElement("page");
            // page-default first and page-pre second, as GetSettingXml reads them from
            // ChildNodes[0] and ChildNodes[1].
            XmlElement PageDefaultRoot = xmlUserSetting.CreateElement("page-default");
            PageDefaultRoot.InnerText = gridEntity.DefaultPrePageCount.ToString();
            PageRoot.AppendChild(PageDefaultRoot);
            XmlElement PagePreRoot = xmlUserSetting.CreateElement("page-pre");
            PagePreRoot.InnerText = gridEntity.PagePreCount.ToString();
            PageRoot.AppendChild(PagePreRoot);
            UserSettingsRoot.AppendChild(PageRoot);
            //加入根目录
            xmlUserSetting.AppendChild(UserSettingsRoot);
            return xmlUserSetting;
        }
    }
}

/*
 * Serves background requests for a paged grid of code_source_detail rows and for the current
 * user's grid settings. Page_Load requires a session user ID, reads the query string into fields,
 * and dispatches on the handle value. "setting" returns the column layout as JSON, "page" returns
 * a row count, "list" returns one page of rows, and "rename" changes a column description.
 * Settings are stored as XML in one record per user ID and strType. GetSettingXml reads that XML
 * by position into a GridEntity, and GetUserSettingXml writes it back in the same element order.
 * The helper methods read the fields that Page_Load fills, so those fields must be set before any
 * helper runs.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using System.Text;
using CalbeRo.Models;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// Each request either produces one text answer for the chosen handle or, without a session
    /// user, is transferred to the error page. The value -3 means the user has no stored settings
    /// and -1 means required parameters are missing.
    /// </summary>
    public class CodeSourceSetGridSource_2 : System.Web.UI.Page
    {
        #region 成员变量
        /// <summary>
        /// Page number starting at 1, taken from cur_page; it stays 0 when the parameter is absent.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; it stays 0 when absent, and GetLogContent then returns no
        /// rows.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Trimmed, lower-cased action name; it is null when the handle parameter is absent, and
        /// then no branch runs.
        /// </summary>
        private string strHandle;
        private string strOldHeader;//列表头-原
        private string strNewHeader;//列表头-新
        public string strUserID;//用户ID
        /// <summary>
        /// Fixed for every request to this page; together with strUserID it selects the settings
        /// record that is read and rewritten.
        /// </summary>
        private string strType = "45";//类型
        /// <summary>
        /// Filter text appended after "where 1=1" in every query. When it is empty, the count and
        /// list queries are swapped for ones that match no rows.
        /// </summary>
        private string hid_strSel = "";//查询参数
        #endregion

        #region 页面加载
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断用户是否登录
            if (Session["USERID"] != null)
            {
                // This trimmed ID is the key used, together with strType, for every settings
                // lookup made during this request.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a logged-in user no handler runs; the request is handed to the error
                // page instead.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a value that is not numeric, and nothing here catches it, so
                // such a request fails before any handler runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["hid_strSel"] != null)
            {
                hid_strSel = Request.QueryString["hid_strSel"].ToString().Trim();
                //查询条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                hid_strSel = SqlCondition.CheckedAnd(hid_strSel);
            }

            //返回结果标识
            string strResult = "";

            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResult = "-2";
                    }
                } 

                //获取日志用户设置信息
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes either the JSON layout object or the bare text -3 when the user has
                    // no settings.
                    Response.Write(GetUserSettingJson());
                //获取分页信息
                }
                else if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The count is written as plain integer text, for example 57.
                    Response.Write(GetPageInfo().ToString());
                //获取日志信息
                }
                else if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments are page size first, then page number. For example, show_page=20
                    // and cur_page=3 return rows 41 to 60.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                //列表头重命名
                }
                else if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both header texts are needed to locate and replace a description; if either
                    // is missing, -1 is written.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();

                        strOldHeader = converter.GetString(
                                            converter.GetBytes(
                                                System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())
                                            )
                                        );
                        strNewHeader = converter.GetString(
                                            converter.GetBytes(
                                                System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())
                                            )
                                        );

                        // Writes the affected row count from the update, or -3 when no settings
                        // exist.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                // Without a handle none of the branches above runs and no result is written.
                strResult = "-1";
            }  
        }
        #endregion
        #region 设置信息XML修改
        /// <summary>
        /// 设置信息XML修改
        /// </summary>
        /// <param name="tempOldHeader">旧列表头</param>
        /// <param name="tempNewHeader">新列表头</param>
        /// <returns>返回SQL执行影响行数</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // The result stays -3 unless a settings record with a non-null GID exists; otherwise
            // it is whatever UpdateUserSetting returns.
            int iResult = 0;
            UserSettingDA uad = new UserSettingDA();

            UserSettingEntity emodel = uad.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gsModel = null;


            //判断是否为用户首次设置
            if (emodel != null)
            {
                if (emodel.GID != null)
                {
                    //获取用户设置实体类
                    gsModel = GetSettingXml(emodel.Xml);

                    // Only the first column whose description matches exactly, with case
                    // sensitivity, is renamed. If none matches, the settings are still rewritten
                    // and saved unchanged.
                    foreach (GridColumnEntity gModel in gsModel.Columns)
                    {
                        if (gModel.Description.Equals(tempOldHeader))
                        {
                            gModel.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The whole settings object is serialized again, so every other field read by
                    // GetSettingXml is saved back as it was parsed.
                    emodel.Xml = GetUserSettingXml(gsModel).OuterXml;
                    iResult = uad.UpdateUserSetting(emodel);
                }
                else
                {
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }

            return iResult;
        }
        #endregion

        #region 获取用户设置
        /// <summary>
        /// 获取用户设置
        /// </summary>
        /// <returns>返回Json格式字符串</returns>
        private string GetUserSettingJson()
        {
            // Produces an object such as
            // {"show":20,"columns":[{"name":"SOURCENAME","description":"...","index":0,"width":100,"visible":1}]},
            // or the bare text -3.
            UserSettingDA uad = new UserSettingDA();

            UserSettingEntity emodel = uad.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gsModel = null;
            StringBuilder Strtemp = new StringBuilder();

            //判断是否为用户首次设置
            if (emodel != null)
            {
                if (emodel.GID != null)
                {
                    //获取用户设置实体类
                    gsModel = GetSettingXml(emodel.Xml);

                    //Json拼装
                    Strtemp.Append("{");
                    // "show" carries the current rows-per-page count, not the default one.
                    Strtemp.Append("\"show\":" + gsModel.PagePreCount + ",");

                    //列表头
                    Strtemp.Append("\"columns\":");
                    int iorder = 0;
                    StringBuilder sbvalue = new StringBuilder();
                    // The outer loop walks display positions 0 to Count-1, and the inner loop
                    // finds the column whose Index equals that position. Columns with Index values
                    // 2, 0, 1 are therefore emitted in the order 0, 1, 2. For a duplicated Index
                    // only the first match is used, and a position that no column holds emits
                    // nothing.
                    for (; gsModel.Columns.Count > iorder; iorder++)
                    {
                        foreach (GridColumnEntity gModel in gsModel.Columns)
                        {
                            if (gModel.Index == iorder)
                            {
                                StringBuilder sbtemp = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes and backslashes so the
                                // name and description remain valid JSON string content.
                                sbtemp.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gModel.Name) + "\",");
                                sbtemp.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gModel.Description) + "\",");
                                sbtemp.Append("\"index\":" + gModel.Index.ToString() + ",");
                                sbtemp.Append("\"width\":" + gModel.Width.ToString() + ",");
                                // The visible state is emitted as a bare integer and is not
                                // quoted.
                                sbtemp.Append("\"visible\":" + gModel.VisibleState.ToString());
                                sbvalue.Append(sbtemp.ToString() + "},");
                                break;
                            }
                        }
                        
                    }
                    string strvalue = sbvalue.ToString().Trim();
                    // Drops the comma after the last column object; with no columns the array
                    // becomes [].
                    if (strvalue.EndsWith(","))
                    {
                        strvalue = strvalue.Substring(0, strvalue.Length - 1);
                    }
                    strvalue = "[" + strvalue + "]";
                    Strtemp.Append(strvalue);
                    Strtemp.Append("}");
                }
                else
                {
                    //生成默认配置信息
                    Strtemp.Append("-3");
                }
            }
            else
            {
                //生成默认配置信息
                Strtemp.Append("-3");
            }
            
            return Strtemp.ToString();

        }

        /// <summary>
        /// 获取设置XML表格
        /// </summary>
        /// <param name="strXml">设置信息XML格式</param>
        /// <returns>返回Xml表格</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the root's children by position, not by name: gid, userid, create-time,
            // columns, group-by, then page holding page-default and page-pre. The root must be the
            // document's first child, which holds for the XML that GetUserSettingXml writes
            // because it adds no declaration.
            XmlDocument xmldoc = new XmlDocument();
            GridEntity gsModel = new GridEntity();
            try
            {
                xmldoc.LoadXml(strXml);

                //读取Gid
                gsModel.GID = xmldoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();

                //读取用户
                gsModel.UserID = xmldoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();

                //读取创建时间
                gsModel.CreateTime = DateTime.Parse(xmldoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //读取列头设置
                IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                int iColumnCount = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumnCount; i++)
                {
                    GridColumnEntity geModel = new GridColumnEntity();
                    // Each column element must hold name, description, index, width and visible in
                    // that order; the numeric ones are parsed with int.Parse.
                    geModel.Name = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    geModel.Description = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    geModel.Index = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    geModel.Width = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    geModel.VisibleState = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    Columns.Add(geModel);
                }
                gsModel.Columns = Columns;

                //读取分组方式
                gsModel.GroupBy = xmldoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //读取默认页面显示条数
                gsModel.DefaultPrePageCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());

                //读取当前页面显示条数
                gsModel.PagePreCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gsModel;
        }
        #endregion

        #region 获取列表分页信息
        /// <summary>
        /// 获取列表分页信息
        /// </summary>
        /// <returns>返回列表分页信息</returns>
        private int GetPageInfo()
        {
            LogDA lad = new LogDA();
            StringBuilder stringbuild = new StringBuilder();
            string strSQL = "";

            // The filter must begin with "and" so that it extends "where 1=1"; for example, " and
            // SOURCEID=5" counts only that source's details.
            strSQL = string.Format(@"SELECT COUNT(*) FROM code_source_detail where 1=1 "+hid_strSel.ToString().Trim()+"", "");
            int iReturn = 0;
            // With an empty filter the condition 1<0 matches nothing, so the count is 0 rather
            // than the table total.
            if (strSQL.Trim() == "" || hid_strSel.ToString().Trim() == "")
            {
                strSQL = string.Format(@"SELECT COUNT(*) FROM code_source_detail where 1<0 ", "");
            }
            // Page_Load writes this value as the whole response for the "page" handle.
            iReturn = lad.GetPageTotal(strSQL);
            return iReturn;
        }
        #endregion

        #region 获取日志数在页面上显示
        /// <summary>
        /// 获取日志数在页面上显示
        /// </summary>
        /// <param name="tempShowPage">显示日志条数</param>
        /// <param name="tempCurPage">当前日志页数</param>
        /// <returns>返回日志表格</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA lad = new LogDA();
            StringBuilder stringbuild = new StringBuilder();
            string strSQL = "";
            string strShowPage = "";
            string strMinPage = "";

            //语句拼装
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // The first page needs no skipping, so TOP n over the filtered, ordered rows is
                // enough.
                if (tempCurPage == 1)
                {
                    strSQL = string.Format(@"SELECT {0} SOURCEDETAILID,SOURCENAME=(select SOURCENAME from code_source where SOURCEID=code_source_detail.SOURCEID),SOURCEDETAIL FROM code_source_detail where 1=1 "+hid_strSel.ToString().Trim()+" ORDER BY SOURCEDETAIL",
                        "top " + tempShowPage);
                }
                else
                {
                    // Later pages use NOT IN to skip the first size×(page−1) IDs in SOURCEDETAIL
                    // order, then take TOP size of the remainder. With size 20 and page 3, the
                    // first 40 IDs are skipped and the next 20 rows are returned.
                    strMinPage = "top " + (tempShowPage * (tempCurPage - 1));
                    strShowPage = "top " + tempShowPage;
                    strSQL = string.Format(@"SELECT SOURCEDETAILID,SOURCENAME=(select SOURCENAME from code_source where SOURCEID=A.SOURCEID),SOURCEDETAIL FROM (SELECT {1} * FROM code_source_detail WHERE SOURCEDETAILID NOT IN (SELECT {0} SOURCEDETAILID FROM code_source_detail where 1=1 "+hid_strSel.ToString().Trim()+" ORDER BY SOURCEDETAIL) "+hid_strSel.ToString().Trim()+" ORDER BY SOURCEDETAIL) AS A  where 1=1 "+hid_strSel.ToString().Trim()+"",
                        strMinPage, strShowPage);
                }
            }
            else
            {
                // A page size or page number of 0 or less gives a query that returns the same
                // columns but no rows.
                strSQL = "SELECT SOURCEDETAILID,SOURCENAME=(select SOURCENAME from code_source where SOURCEID=code_source_detail.SOURCEID),SOURCEDETAIL FROM code_source_detail where 1>2";
            }

            // An empty filter also forces the empty result, just as in GetPageInfo.
            if (strSQL.Trim() == "" || hid_strSel.ToString().Trim() == "")
            {
                strSQL = "SELECT SOURCEDETAILID,SOURCENAME=(select SOURCENAME from code_source where SOURCEID=code_source_detail.SOURCEID),SOURCEDETAIL FROM code_source_detail where 1>2";
            }

            // GetSqlDataIndex reorders and filters the columns to match the user's settings, with
            // SOURCEDETAILID kept first.
            DataTable dt = GetSqlDataIndex(lad.GetExcuteSql(strSQL).Tables[0]);

            //Json格式数据拼装
            stringbuild.Append("{");
            stringbuild.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 becomes the row id, and the data array starts with a literal "0" before
                // the remaining columns. For example: {id:"7",data:["0","name","detail"]}. The
                // keys rows, id and data are written without quotes.
                stringbuild.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                stringbuild.Append("data:[");
                stringbuild.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        stringbuild.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        stringbuild.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // Commas go between rows but not after the last one; an empty table yields
                // {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    stringbuild.Append("]}");
                }
                else
                {
                    stringbuild.Append("]},");
                }
            }
            stringbuild.Append("]");
            stringbuild.Append("}");
            return stringbuild.ToString();
        }

        /// <summary>
        /// 获取表格数据源
        /// </summary>
        /// <returns>返回Json格式数据</returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            // Each row gets an id from column 0, a userdata object keyed by column name, and a
            // data array of values, in that order.
            LogDA lad = new LogDA();
            StringBuilder stringbuild = new StringBuilder();//构建数据json
            StringBuilder rowbuild = new StringBuilder();//构建每行json，主要是userdata
            StringBuilder databuild = new StringBuilder();//构建每行data json,主要是显示数据
            string strSQL = "";


            // The query is a COUNT(*), so the table has one row and one column. The inner loop
            // then does not run, and the result is {rows:[{id:"N",userdata:{},data:[]}]}, where N
            // is the count.
            strSQL = string.Format(@"SELECT COUNT(*) FROM code_source_detail where 1=1 "+hid_strSel.ToString().Trim()+"", "");
            if (strSQL.Trim() == "" || hid_strSel.ToString().Trim() == "")
            {
                strSQL = string.Format(@"SELECT COUNT(*) FROM code_source_detail where 1<0", "");
            }

            DataTable dt = lad.GetExcuteSql(strSQL).Tables[0];
            //Json格式数据拼装
            stringbuild.Append("{");
            stringbuild.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                stringbuild.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                rowbuild.Append("userdata:{");
                databuild.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        rowbuild.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        databuild.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        rowbuild.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        databuild.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                rowbuild.Append("}");
                databuild.Append("]");

                // The userdata object is written before the data array inside each row object.
                stringbuild.Append(rowbuild.ToString()+",");
                stringbuild.Append(databuild);

                //判断是否最后一条
                if (i == dt.Rows.Count - 1)
                {
                    stringbuild.Append("}");
                }
                else
                {
                    stringbuild.Append("},");
                }
            }
            stringbuild.Append("]");
            stringbuild.Append("}");
            return stringbuild.ToString();
        }
        #endregion

        #region 获取排序编号
        /// <summary>
        /// 添加表格数据排序编号
        /// </summary>
        /// <param name="tempTable">原表格</param>
        /// <returns>添加排序编号表格</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Reads the same settings record as GetUserSettingJson, so grid data and layout follow
            // the same column order.
            UserSettingDA uad = new UserSettingDA();

            UserSettingEntity emodel = uad.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gsModel = null;
            StringBuilder Strtemp = new StringBuilder();
            DataTable dtnew = new DataTable();
            //判断是否为用户首次设置
            if (emodel != null)
            {
                // Without settings, or with a null GID, the query result is returned unchanged.
                if (emodel.GID != null)
                {
                    //获取用户设置实体类
                    gsModel = GetSettingXml(emodel.Xml);
                    int iorder = 0;
                    StringBuilder sbvalue = new StringBuilder();

                    //添加列名
                    dtnew.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow drnew = dtnew.NewRow();
                        drnew[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        dtnew.Rows.Add(drnew);
                    }
                    // Uses the same position-ordered walk as GetUserSettingJson. For each
                    // position, the source column whose name equals the setting's Name is
                    // appended. Query columns with no setting are dropped, and settings naming
                    // absent columns add nothing. With SOURCEDETAIL at index 0 and SOURCENAME at
                    // index 1, the result is SOURCEDETAILID, SOURCEDETAIL, SOURCENAME.
                    for (; gsModel.Columns.Count > iorder; iorder++)
                    {
                        foreach (GridColumnEntity gModel in gsModel.Columns)
                        {
                            if (gModel.Index == iorder)
                            {
                                // The search starts at 1, so a setting that names the id column
                                // never adds it a second time.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gModel.Name))
                                    {
                                        dtnew.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            dtnew.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        // Stops at the first column with a matching name, so each
                                        // setting contributes at most one column.
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }                    
                }
                else
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            // The visible state is not consulted here, so hidden columns are still part of the
            // returned table.
            return dtnew;
        }
        #endregion

        #region 设置创建Xml
        /// <summary>
        /// 获取UserSettingXml表格
        /// </summary>
        /// <returns>返回Xml表格</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in exactly the order GetSettingXml reads them by position;
            // reordering or inserting elements would shift every later read.
            XmlDocument xmldoc = new XmlDocument();

            XmlElement root = xmldoc.CreateElement("user-settings");
            
            //设置Gid
            XmlElement gid = xmldoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            //设置userid
            XmlElement userid = xmldoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);

            //设置创建时间
            XmlElement createtime = xmldoc.CreateElement("create-time");
            // Written with the current culture, which DateTime.Parse in GetSettingXml expects when
            // reading it back.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);

            //设置列头信息
            XmlElement columns = xmldoc.CreateElement("columns");
            // Columns are written in list order, not Index order; the display order is kept only
            // through each index element.
            foreach (GridColumnEntity column in gridEntity.Columns)
            {                
                XmlElement child = xmldoc.CreateElement("column");

                XmlElement name = xmldoc.CreateElement("name");
                name.InnerText = column.Name;
                child.AppendChild(name);

                XmlElement description = xmldoc.CreateElement("description");
                description.InnerText = column.Description;
                child.AppendChild(description);


                XmlElement index = xmldoc.CreateElement("index");
                index.InnerText = column.Index.ToString();
                child.AppendChild(index);


                XmlElement width = xmldoc.CreateElement("width");
                width.InnerText = column.Width.ToString();
                child.AppendChild(width);

                XmlElement visible = xmldoc.CreateElement("visible");
                visible.InnerText = column.VisibleState.ToString();
                child.AppendChild(visible);

                columns.AppendChild(child);
            }
            root.AppendChild(columns);

            //设置分组信息
            XmlElement groupby = xmldoc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            //设置分页信息
            XmlElement page = xmldoc.CreateElement("page");

            // page-default must come before page-pre, because GetSettingXml reads them as the
            // first and second child of page.
            XmlElement pagedefault = xmldoc.CreateElement("page-default");
            pagedefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pagedefault);

            XmlElement pagepre = xmldoc.CreateElement("page-pre");
            pagepre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagepre);

            root.AppendChild(page);

            // The root is appended last and no declaration is added, so it is the document's first
            // child when the XML is parsed again.
            xmldoc.AppendChild(root);

            return xmldoc;
        }
        #endregion
    }
}

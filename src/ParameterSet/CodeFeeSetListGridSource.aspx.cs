/*
 * Serves the code-fee grid's data in answer to query-string requests. Page_Load reads the session
 * user, the paging values and the FEECODE/FEENAME filters, then dispatches on the handle value to
 * one of four answers. The filters are kept as an SQL fragment in ViewState["hid_sel"], which
 * GetPageInfo and GetLogContent append after "WHERE 1=1". Grid layout comes from a per-user XML
 * setting fetched with strUserID and strType. GetSettingXml turns that XML into a GridEntity and
 * GetUserSettingXml writes it back in the same element order. GetSqlDataIndex and
 * GetUserSettingJson both order columns by each column's Index, and every answer is written
 * straight to the response as text.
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
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel.Design.Serialization;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// Each load handles one request and has no postback logic; the state it needs lives in the
    /// fields below and in ViewState for the length of that request.
    /// </summary>
    public class CodeFeeSetListGridSource : System.Web.UI.Page
    {        
        #region ：可配置Grid表头的参数设置
        /// <summary>
        /// Set from Session["USERID"] in Page_Load; every user-setting lookup keys on it together
        /// with strType.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Passed with strUserID to GetUserSettingByUserIDType, so the reads and the rename write
        /// all touch the same stored setting.
        /// </summary>
        string strType = "21";
        /// <summary>
        /// Used to round-trip unescaped query values through UTF-16 bytes, which gives back a
        /// well-formed string unchanged.
        /// </summary>
        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();        
        #endregion

        /// <summary>
        /// Both stay 0 when cur_page or show_page is absent, which sends GetLogContent to its
        /// empty-result branch.
        /// </summary>
        int iCurrentPage;
        int iShowPage;        
        /// <summary>
        /// Trimmed and lower-cased on read, so handle=LIST and handle=list select the same branch.
        /// </summary>
        string strHandle;
        string strOldHeader;
        string strNewHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 当前用户
            // Without a session user the request is handed to the error page; Server.Transfer ends
            // the current response, so nothing below runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                //否则跳转页面
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #endregion

            #region 获取参数值
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            #region 前台情况
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page
                // fails the whole request rather than falling back to 0.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            #endregion
            #endregion

            #region 查询条件
            // Reset on every request so filters never pile up; each clause added below begins with
            // " and" so the fragment can follow "WHERE 1=1" as is.
            this.ViewState["hid_sel"] = "";

            if (Request.QueryString["FEECODE"] != null && !Request.QueryString["FEECODE"].ToString().Trim().Equals(""))
            {
                string tempStr = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["FEECODE"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and FEECODE like '%" + tempStr.Replace("'", "''") + "%'";
            }

            if (Request.QueryString["FEENAME"] != null && !Request.QueryString["FEENAME"].ToString().Trim().Equals(""))
            {
                // Same treatment as FEECODE, matched against the [NAME] column; when both filters
                // are present they combine with AND.
                string tempStr = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["FEENAME"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and [NAME] like '%" + tempStr.Replace("'", "''") + "%'";
            }
            #endregion

            #region 有效性检查
            string strReturn = "";//返回结果
            if (strHandle != null)
            {
                #region 页面情况
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strReturn = "-2";
                    }
                    #endregion
                }

                #region 处理方式
                // The branches are separate ifs, but strHandle holds one value, so at most one of
                // them writes to the response; an unknown handle writes nothing.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the bare number from GetPageInfo, with no JSON around it.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments go as page size, then page number, matching GetLogContent's
                    // parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present; if either is missing the answer is "-1" and
                    // the stored setting is not touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        // The headers are not trimmed here, while GetSettingXml trims stored
                        // descriptions, so old_header must carry no surrounding spaces to match.
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes UpdateColumnHeader's integer result: the value from
                        // UpdateUserSetting, or -3 when no usable setting exists.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                #endregion
            }
            else
            {
                strReturn = "-1";
            }
            #endregion
        }

        /// <summary>
        /// 保存用户配置xml
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns>result为1保存用户配置成功.</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Every path overwrites this. It becomes -3 when the user has no setting or the
            // setting has no GID, and otherwise takes whatever UpdateUserSetting returns.
            int iReturn = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    // Parses the stored XML; a malformed document throws out of GetSettingXml and
                    // up through Page_Load.
                    gridEntity = GetSettingXml(userSetting.Xml);
                    //重命名对应字段的表头值
                    for (int k = 0; k < gridEntity.Columns.Count; k++)
                    {
                        // Only the first column whose description exactly equals the old header is
                        // renamed. If none matches, the loop ends and the unchanged layout is
                        // still saved.
                        if (gridEntity.Columns[k].Description.Equals(tempOldHeader))
                        {
                            (gridEntity.Columns[k] as GridColumnEntity).Description = tempNewHeader;
                            break;
                        }
                    }

                    // Rebuilds the whole XML from the entity, so the save writes every column
                    // back, including a visible element for columns whose stored XML had none.
                    userSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iReturn = userSettingDA.UpdateUserSetting(userSetting);
                }
                else
                {
                    iReturn = -3;
                }
            }
            else
            {
                iReturn = -3;
            }
            return iReturn;
        }

        /// <summary>
        /// 获取用户配置的Json;
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":n,"columns":[...]} by hand from the stored layout, or the bare text
            // -3 when the user has no usable setting.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            System.Text.StringBuilder jsonStr = new System.Text.StringBuilder();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    jsonStr.Append("{");
                    // show carries PagePreCount, which is the page-pre value from the setting XML.
                    jsonStr.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    jsonStr.Append("\"columns\":");

                    int k = 0;
                    System.Text.StringBuilder strTemp = new System.Text.StringBuilder();
                    // For each position k from 0 to count-1, the inner scan emits the first column
                    // whose Index equals k, so columns come out sorted by Index. For example,
                    // indexes 2,0,1 are emitted in the order 0,1,2. A column with Index 5 among
                    // three columns, or a second column sharing an index, is never emitted.
                    while (gridEntity.Columns.Count > k)
                    {
                        foreach (GridColumnEntity cEntity in gridEntity.Columns)
                        {
                            if (cEntity.Index == k)
                            {
                                System.Text.StringBuilder strTemp1 = new System.Text.StringBuilder();

                                // Name and description go through JavaScriptStringEncode so quotes
                                // and backslashes cannot break the JSON string; the numbers are
                                // written raw.
                                strTemp1.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(cEntity.Name) + "\",");
                                strTemp1.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(cEntity.Description) + "\",");
                                strTemp1.Append("\"index\":" + cEntity.Index + ",");
                                strTemp1.Append("\"width\":" + cEntity.Width + ",");
                                // visible is the integer VisibleState, not a JSON boolean.
                                strTemp1.Append("\"visible\":" + cEntity.VisibleState);
                                strTemp.Append(strTemp1 + "},");
                                break;
                            }
                        }

                        k++;
                    }

                    //去掉最后的“，”一个char
                    string strTemp2 = strTemp.ToString().Trim();
                    // Every column entry ends with a comma, so one trailing comma is removed
                    // before the brackets are added; with no emitted columns the result is an
                    // empty array.
                    if (strTemp2.EndsWith(","))
                    {
                        strTemp2 = strTemp2.Substring(0, strTemp2.Length - 1);
                    }

                    //增加[]符号
                    strTemp2 = "[" + strTemp2 + "]";

                    jsonStr.Append(strTemp2);
                    jsonStr.Append("}");
                }
                else
                {
                    jsonStr.Append("-3");
                }
            }
            else
            {
                jsonStr.Append("-3");
            }
            return jsonStr.ToString();
        }

        /// <summary>
        /// 获取用户配置xml;
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the XML purely by position, mirroring the order GetUserSettingXml writes.
            // Under the root, child 0 is gid, 1 userid, 2 create-time, 3 columns, 4 group-by and 5
            // page. Element names are never checked, so reordering the elements in either method
            // breaks the other.
            XmlDocument userSetting = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                userSetting.LoadXml(strXml);
                // ChildNodes[0] is taken as the root element. This holds for documents written by
                // GetUserSettingXml, because it adds no XML declaration before the root.
                gridEntity.GID = userSetting.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = userSetting.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // create-time was written with DateTime.ToString under the current culture, and
                // DateTime.Parse reads it back under the same culture.
                gridEntity.CreateTime = DateTime.Parse(userSetting.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridListEntity = new List<GridColumnEntity>();
                // Each column element holds name, description, index and width in that order, plus
                // an optional fifth visible element.
                for (int k = 0, iTotal = userSetting.ChildNodes[0].ChildNodes[3].ChildNodes.Count; k < iTotal; k++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = userSetting.ChildNodes[0].ChildNodes[3].ChildNodes[k].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = userSetting.ChildNodes[0].ChildNodes[3].ChildNodes[k].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(userSetting.ChildNodes[0].ChildNodes[3].ChildNodes[k].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(userSetting.ChildNodes[0].ChildNodes[3].ChildNodes[k].ChildNodes[3].InnerText.Trim());
                    // Column entries without a visible element keep the VisibleState that a new
                    // GridColumnEntity starts with.
                    if (userSetting.ChildNodes[0].ChildNodes[3].ChildNodes[k].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(userSetting.ChildNodes[0].ChildNodes[3].ChildNodes[k].ChildNodes[4].InnerText.Trim());
                    }
                    gridListEntity.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridListEntity;

                gridEntity.GroupBy = userSetting.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element's first child is page-default and its second is page-pre.
                gridEntity.DefaultPrePageCount = int.Parse(userSetting.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(userSetting.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse failure, whether a missing node, a bad number or a bad date, goes to
                // the caller, so no partly filled entity is ever returned.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 获取用户的要查询的记录总页数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();

            System.Text.StringBuilder logStr = new System.Text.StringBuilder();
            // Counts over the same join and filter that GetLogContent pages through, so the total
            // and the pages are drawn from the same set of rows.
            string strSql = string.Format("SELECT COUNT(*) FROM code_fee AS A INNER JOIN [USER] AS B ON A.CREATEUSER=B.GID WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim());

            //获取总页数
            int iTotal = logDA.GetPageTotal(strSql);

            // The number sent to the client is whatever GetPageTotal derives from this count
            // query.
            return iTotal;
        }

        /// <summary>
        /// 获取分页后的Json记录
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();

            System.Text.StringBuilder logStr = new System.Text.StringBuilder();
            string strSql = "";
            string strTop = "";
            string strIdleTop = "";

            // A page is fetched only when both the size and the page number are positive;
            // otherwise the else branch runs a query whose WHERE 1<0 matches nothing.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // The first page needs no skipping: it takes TOP n of the filtered rows, ordered
                // by CREATETIME descending, then GID.
                if (tempCurPage == 1)
                {
                    // The CASE expressions turn the bit flags into '1'/'0' and the numeric
                    // DEFAULTUNIT, DEFAULTDEBIT and DEFAULTCREDIT codes into display labels.
                    // ISNULL gives an empty string for codes outside the listed ones, and
                    // B.SHOWNAME stands in for the creator's id.
                    strSql = string.Format(@"SELECT {0}  A.GID, A.FEECODE, A.NAME, A.DEFAULTCURR, ISSEA=(case A.ISSEA when 'True' then '1' when 'False' then '0' end), ISAIR=(case A.ISAIR when 'True' then '1' when 'False' then '0' end), ISTRUCKING=(case A.ISTRUCKING when 'True' then '1' when 'False' then '0' end), ISTRUCKINGFIXED=(case A.ISTRUCKINGFIXED when 'True' then '1' when 'False' then '0' end), ISWMS=(case A.ISWMS when 'True' then '1' when 'False' then '0' end), DEFAULTUNIT=ISNULL((case A.DEFAULTUNIT when 1 then '单票' when 2 then '重量' when 3 then '尺码' when 4 then '计费吨' when 5 then 'TEU' when 6 then '净重' when 7 then '总价' when 8 then '计价重量' when 9 then '箱型' when 10 then 'CBM' when 11 then 'BILL' end),''), DEFAULTDEBIT=ISNULL((case A.DEFAULTDEBIT when 1 then '船公司' when 2 then '订舱代理' when 3 then '场站' when 4 then '车队' when 5 then '委托单位' when 6 then '报关行' when 7 then '代理' when 8 then '航空公司' when 9 then '发货人' when 10 then '收货人' when 11 then '通知人' end),''), DEFAULTCREDIT=ISNULL((case A.DEFAULTCREDIT when 1 then '船公司' when 2 then '订舱代理' when 3 then '场站' when 4 then '车队' when 5 then '委托单位' when 6 then '报关行' when 7 then '代理' when 8 then '航空公司' when 9 then '发货人' when 10 then '收货人' when 11 then '通知人' when 12 then '船代' when 13 then '码头' end),''), B.SHOWNAME as CREATEUSER, A.CREATETIME,A.FEEGROUP FROM code_fee as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID  WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY A.CREATETIME DESC,A.GID ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip the first size*(page-1) rows with a NOT IN subquery over
                    // the same filter and order, then take TOP size. For example, show_page 20 and
                    // cur_page 3 skip the TOP 40 GIDs and return rows 41 to 60. The shared ORDER
                    // BY, with GID as tie-breaker, keeps the skipped rows and the returned rows
                    // from overlapping.
                    strIdleTop = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;

                    //实际返回记录语句
                    strSql = string.Format(@"SELECT {0} A.GID, A.FEECODE, A.NAME, A.DEFAULTCURR, ISSEA=(case A.ISSEA when 'True' then '1' when 'False' then '0' end), ISAIR=(case A.ISAIR when 'True' then '1' when 'False' then '0' end), ISTRUCKING=(case A.ISTRUCKING when 'True' then '1' when 'False' then '0' end), ISTRUCKINGFIXED=(case A.ISTRUCKINGFIXED when 'True' then '1' when 'False' then '0' end), ISWMS=(case A.ISWMS when 'True' then '1' when 'False' then '0' end), DEFAULTUNIT=ISNULL((case A.DEFAULTUNIT when 1 then '单票' when 2 then '重量' when 3 then '尺码' when 4 then '计费吨' when 5 then 'TEU' when 6 then '净重' when 7 then '总价' when 8 then '计价重量' when 9 then '箱型' when 10 then 'CBM' when 11 then 'BILL' end),''), DEFAULTDEBIT=ISNULL((case A.DEFAULTDEBIT when 1 then '船公司' when 2 then '订舱代理' when 3 then '场站' when 4 then '车队' when 5 then '委托单位' when 6 then '报关行' when 7 then '代理' when 8 then '航空公司' when 9 then '发货人' when 10 then '收货人' when 11 then '通知人' end),''), DEFAULTCREDIT=ISNULL((case A.DEFAULTCREDIT when 1 then '船公司' when 2 then '订舱代理' when 3 then '场站' when 4 then '车队' when 5 then '委托单位' when 6 then '报关行' when 7 then '代理' when 8 then '航空公司' when 9 then '发货人' when 10 then '收货人' when 11 then '通知人' when 12 then '船代' when 13 then '码头' end),''), B.SHOWNAME as CREATEUSER, A.CREATETIME,A.FEEGROUP FROM code_fee as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID WHERE A.GID NOT IN (SELECT {1} A.GID FROM code_fee AS A INNER JOIN [USER] AS B ON A.CREATEUSER=B.GID  WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY CREATETIME DESC,A.GID ) " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY A.CREATETIME DESC,A.GID ", strTop, strIdleTop);
                }
            }
            else
            {
                // Returns the joined columns with no rows, so the output below is {rows:[]}.
                strSql = " SELECT * FROM code_fee as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID WHERE 1<0 ";
            }

            //获取返回结果
            DataTable dtLog = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            // The keys rows, id and data are unquoted, so the text is a JavaScript object literal
            // rather than strict JSON.
            logStr.Append("{");
            logStr.Append("rows:[");
            for (int k = 0; k < dtLog.Rows.Count; k++)
            {
                logStr.Append("{id:\"" + dtLog.Rows[k][0].ToString() + "\",");
                logStr.Append("data:[");
                for (int j = 1; j < dtLog.Columns.Count; j++)
                {
                    if (j == dtLog.Columns.Count - 1)
                    {
                        // Backslashes are doubled before quotes are escaped, so the backslash
                        // added for a quote is not doubled again. For example, the value a"b\ is
                        // written as a\"b\\.
                        logStr.Append("\"" + dtLog.Rows[k][j].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
                    }
                    else
                    {
                        logStr.Append("\"" + dtLog.Rows[k][j].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",");
                    }
                }

                // Separators are placed by index checks, so no trailing comma follows the last
                // value or the last row.
                if (k == dtLog.Rows.Count - 1)
                {
                    logStr.Append("]}");
                }
                else
                {
                    logStr.Append("]},");
                }
            }
            logStr.Append("]");
            logStr.Append("}");
            return logStr.ToString();
        }

        /// <summary>
        /// SeaExportInfo列表查询获取
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            System.Text.StringBuilder logStr = new System.Text.StringBuilder();
            System.Text.StringBuilder userData = new System.Text.StringBuilder();
            System.Text.StringBuilder cellData = new System.Text.StringBuilder();
            // Runs a bare COUNT(*) over code_fee with the current filter, so the table has one row
            // and one column.
            string strSql = string.Format("SELECT COUNT(*) FROM code_fee WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim());
            DataTable dtLog = logDA.GetExcuteSql(strSql).Tables[0];

            logStr.Append("{");
            logStr.Append("rows:[");
            // Each row gets an id from column 0, a userdata object pairing column names with
            // values, and a data array of the same values. With the single count column the inner
            // loop never runs, giving {rows:[{id:"N",userdata:{},data:[]}]}.
            for (int k = 0; k < dtLog.Rows.Count; k++)
            {
                logStr.Append("{id:\"" + dtLog.Rows[k][0].ToString() + "\",");
                userData.Append("userdata:{");
                cellData.Append("data:[");

                for (int j = 1; j < dtLog.Columns.Count; j++)
                {
                    if (j == dtLog.Columns.Count - 1)
                    {
                        userData.Append("\"" + dtLog.Columns[j].ColumnName + "\":\"" + dtLog.Rows[k][j].ToString() + "\"");
                        cellData.Append("\"" + dtLog.Rows[k][j].ToString() + "\"");
                    }
                    else
                    {
                        userData.Append("\"" + dtLog.Columns[j].ColumnName + "\":\"" + dtLog.Rows[k][j].ToString() + "\",");
                        cellData.Append("\"" + dtLog.Rows[k][j].ToString() + "\",");
                    }
                }
                userData.Append("}");
                cellData.Append("]");
                logStr.Append(userData.ToString() + ",");
                logStr.Append(cellData);

                if (k == dtLog.Rows.Count - 1)
                {
                    logStr.Append("}");
                }
                else
                {
                    logStr.Append("},");
                }
            }
            logStr.Append("]");
            logStr.Append("}");
            return logStr.ToString();
        }


        /// <summary>
        /// 获取与参数配置表头相等的参数序列
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            System.Text.StringBuilder jsonStr = new System.Text.StringBuilder();
            DataTable returnTable = new DataTable();

            // Without a stored setting, or with one lacking a GID, the query result is returned as
            // is, in SELECT order.
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);

                    int k = 0;
                    System.Text.StringBuilder strTemp = new System.Text.StringBuilder();


                    //创建表头
                    returnTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // Copies column 0 first so every row exists before the other columns are
                    // filled in by row number m.
                    for (int m = 0; m < tempTable.Rows.Count; m++)
                    {
                        DataRow newRow = returnTable.NewRow();
                        newRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[m][tempTable.Columns[0].ColumnName].ToString();
                        returnTable.Rows.Add(newRow);
                    }

                    //对序列进行排序
                    while (gridEntity.Columns.Count > k)
                    {
                        foreach (GridColumnEntity cEntity in gridEntity.Columns)
                        {
                            if (cEntity.Index == k)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(cEntity.Name))
                                    {
                                        returnTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        //添加内容
                                        for (int m = 0; m < tempTable.Rows.Count; m++)
                                        {
                                            returnTable.Rows[m][tempTable.Columns[j].ColumnName] = tempTable.Rows[m][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }

                                // Stops at the first layout column with this index, so a duplicate
                                // index never adds a second column.
                                break;
                            }
                        }
                        k++;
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
            return returnTable;
        }

        /// <summary>
        /// 获取用户配置的Xml形式；
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the element order that GetSettingXml reads by position: gid, userid,
            // create-time, columns, group-by, then page with page-default before page-pre. No XML
            // declaration is added, which keeps the root as the first child node.
            XmlDocument userSetting = new XmlDocument();
            XmlElement userSettings = userSetting.CreateElement("user-settings");

            XmlElement gid = userSetting.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);

            XmlElement userID = userSetting.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userID);

            XmlElement createTime = userSetting.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);

            XmlElement columns = userSetting.CreateElement("columns");
            // Columns are written in list order, not Index order; the index element carries each
            // column's display position.
            foreach (GridColumnEntity gridCellEntity in gridEntity.Columns)
            {
                XmlElement column = userSetting.CreateElement("column");

                XmlElement name = userSetting.CreateElement("name");
                name.InnerText = gridCellEntity.Name;
                column.AppendChild(name);

                XmlElement description = userSetting.CreateElement("description");
                description.InnerText = gridCellEntity.Description;
                column.AppendChild(description);

                XmlElement index = userSetting.CreateElement("index");
                index.InnerText = gridCellEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = userSetting.CreateElement("width");
                width.InnerText = gridCellEntity.Width.ToString();
                column.AppendChild(width);

                // visible is always written, so a document saved here has five children per
                // column.
                XmlElement visible = userSetting.CreateElement("visible");
                visible.InnerText = gridCellEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            userSettings.AppendChild(columns);

            XmlElement groupBy = userSetting.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = userSetting.CreateElement("page");
            XmlElement dPageCount = userSetting.CreateElement("page-default");
            dPageCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(dPageCount);

            XmlElement pPageCount = userSetting.CreateElement("page-pre");
            pPageCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pPageCount);

            userSettings.AppendChild(page);

            // Appending the root last gives a document whose only child is user-settings.
            userSetting.AppendChild(userSettings);

            return userSetting;
        }
    }
}

/*
 * Serves a voyage grid's AJAX requests: Page_Load checks the session user, reads query parameters
 * into fields, then dispatches on "handle" and writes one text or JSON-like response. Column
 * settings are kept per user and type as XML; GetSettingXml parses that XML into a GridEntity and
 * GetUserSettingXml writes it back, so renaming a column passes through both. Listing builds a
 * paged SELECT over code_voyno from the filter in hid_strSel, and GetSqlDataIndex then reorders
 * the result's columns by the user's saved column indexes before rows are written. Saving splits a
 * delimited list and runs one UPDATE per entry. The helpers read fields that Page_Load sets
 * (strUserID, hid_strSel, page values), so those must be filled before any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Data;

using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Xml;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.ParameterSet
{
    public partial class CodeVesselSetGridSource_2 : System.Web.UI.Page
    {
        /// <summary>
        /// Page number starting at 1, from cur_page; it stays 0 when the parameter is absent, and
        /// GetLogContent then returns an empty row list.
        /// </summary>
        private int iCurrentPage;       //视口页码
        /// <summary>
        /// Rows per page, from show_page; 0 or less also leads GetLogContent to its empty query.
        /// </summary>
        private int iShowPage;          //每页显示的数据记录数
        private string strHandle;       //处理标识
        /// <summary>
        /// Type key passed with the user ID on every settings lookup and update in this page.
        /// </summary>
        private string strType = "40"; //取列配置时的数据表标识
        private string strOldHeader;    //需要修改的列
        private string strNewHeader;    //修改后的列
        public string strUserID;        //用户ID

        /// <summary>
        /// Filter text appended after "where 1=1" in the count and list queries; while it is empty
        /// those queries switch to conditions that match no row.
        /// </summary>
        private string hid_strSel = "";//查询条件字符串拼接参数

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //用户操作权限验证
            if (Session["USERID"] != null)
            {
                // Every settings lookup below is keyed on this user ID together with strType.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                //未经授权的人员要转到错误页面
                Server.Transfer("~/Error/FriendError.aspx");
                // Stops Page_Load here so that no handler runs without a user ID.
                return;
            }

            //获取该页面处理标识
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased, so the comparisons below ignore case; when handle is absent this
                // stays null and the else branch at the end runs instead.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            //当前页码
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page, so a bad value fails the request
                // before any handler runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            //每页显示的数据记录数
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            //接收
            if (Request.QueryString["hid_strSel"] != null)
            {
                // After the SqlCondition check the result is appended unchanged to the WHERE
                // clauses built by GetPageInfo and GetLogContent.
                hid_strSel = Request.QueryString["hid_strSel"].ToString().Trim();
                //查询条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                hid_strSel = SqlCondition.CheckedAnd(hid_strSel);
            }




            string reStr = "";
            // The handlers below are separate if blocks, but handle holds a single word, so at
            // most one of them matches and writes output.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        reStr = "-2";
                    }
                }






                /********************【begin】********************/

                //公共处理
                //获取用户列配置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {

                    // Writes the settings JSON, or "-3" when the user has no settings record or
                    // the record has no GID.
                    Response.Write(this.GetUserSettingJson());
                }

                //获取分页信息
                if (strHandle.Trim().ToLower().Equals("page"))
                {

                    // Writes the count of rows matching the filter, which is 0 when the filter is
                    // empty.
                    Response.Write(this.GetPageInfo().ToString());
                }

                //获取日志内容
                if (strHandle.Trim().ToLower().Equals("list"))
                {

                    // The arguments go in GetLogContent's order: rows per page first, then the
                    // page number.
                    Response.Write(this.GetLogContent(iShowPage, iCurrentPage));
                }

                //列重命名
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; if either is missing the response is "-1".
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));


                        // Writes the integer from UpdateColumnHeader: the value returned by
                        // UpdateUserSetting, or -3 when there are no settings.
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                /********************【end】********************/

                string json = "";


                //保存
                if (strHandle.Trim().ToLower().Equals("save"))
                {


                    // When save is missing or empty, json stays "", which is the same text getSave
                    // returns when every row updated.
                    if (Request.QueryString["save"] != null && Request.QueryString["save"] != "")
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        // The save list is unescaped the same way as the headers before it is
                        // parsed.
                        string strSave = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["save"].ToString())));
                        json = getSave(strSave);
                    }
                    Response.Write(json);
                }


            }
            else
            {
                reStr = "-1";
            }
        }

        #region 保存

        /// <summary>
        /// Expects entries joined by ";", each holding "VSID,BLNO,BLORDERNO,ISSUETYPE,REMARK",
        /// where "-1" in any of the last three stores an empty string. For example, "V1,B1,-1,T,R"
        /// sets BLORDERNO='' , ISSUETYPE='T' and REMARK='R' on the row with VSID V1 and BLNO B1.
        /// Returns "" when every entry updated at least one row; otherwise it returns the failed
        /// BLNOs followed by an error message.
        /// </summary>
        private string getSave(string strSave)
        {
            string strError = "";
            string strVSID = "";
            string strBLNO = "";
            string strBLORDERNO = "";
            string strISSUETYPE = "";
            string strREMARK = "";
            int resInt = 0;
            OpBlissueDA opBlissuda = new OpBlissueDA();
            // RemoveEmptyEntries drops blank entries, such as a trailing ";".
            string[] saveStr = strSave.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < saveStr.Length; i++)
            {
                // Values are reset for each entry so that an omitted optional field cannot carry
                // over from the entry before.
                strVSID = ""; strBLNO = ""; strBLORDERNO = ""; strISSUETYPE = ""; strREMARK = "";
                // Empty fields are also removed here, which shifts later fields left; this is why
                // the client sends "-1" in place of a blank. An entry with fewer than five fields
                // throws IndexOutOfRangeException.
                string[] opstr = saveStr[i].ToString().Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                strVSID = opstr[0].ToString().Trim();
                strBLNO = opstr[1].ToString().Trim();
                if (!opstr[2].ToString().Trim().Equals("-1"))
                {
                    strBLORDERNO = opstr[2].ToString().Trim();
                }
                if (!opstr[3].ToString().Trim().Equals("-1"))
                {
                    strISSUETYPE = opstr[3].ToString().Trim();
                }
                if (!opstr[4].ToString().Trim().Equals("-1"))
                {
                    strREMARK = opstr[4].ToString().Trim();
                }

                // Single quotes are doubled so each value stays inside its SQL string literal.
                // Only rows whose BLSTATUS equals the fixed status text are updated, so a matching
                // row in any other status counts as a failure.
                resInt = opBlissuda.UpdateDElFLAG("update code_voyno set BLORDERNO='" + strBLORDERNO.Trim().Replace("'", "''")
                    + "',ISSUETYPE='" + strISSUETYPE.Trim().Replace("'", "''")
                    + "',REMARK='" + strREMARK.Trim().Replace("'", "''")
                    + "' where VSID='" + strVSID.Replace("'", "''")
                    + "' and BLNO='" + strBLNO.Replace("'", "''")
                    + "' and BLSTATUS='申请提单'");

                // A result below 1 means no row matched VSID, BLNO and the status, and the BLNO is
                // recorded as failed.
                if (resInt < 1)
                {
                    // Each failed BLNO is quoted and followed by the separator "、".
                    strError += "'" + strBLNO.Trim() + "'、";
                }
            }

            if (strError != "")
            {
                // Removes the final separator before adding the message, so failures B1 and B2
                // give "'B1'、'B2'" followed by the message.
                strError = strError.Substring(0, strError.Length - 1) + "操作出错！";
            }

            return strError;
        }
        #endregion








        #region 修改列名
        /// <summary>
        /// 修改列名
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Stays 0 only if UpdateUserSetting returns 0; it becomes -3 when there is no settings
            // record or the record has no GID.
            int resInt = 0;

            UserSettingDA userSettingDa = new UserSettingDA();

            Models.UserSettingEntity userSettingEntity = userSettingDa.GetUserSettingByUserIDType(strUserID, strType);

            Models.GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    // GetSettingXml rethrows any parse error, so a malformed stored XML makes this
                    // method throw instead of returning a code.
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    //修改列的名称
                    foreach (Models.GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Matches on Description, not Name, and renames only the first match; if
                        // nothing matches, the unchanged settings are still written back.
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;

                            break;
                        }
                    }

                    // Serialized with GetUserSettingXml, which writes elements in the positions
                    // GetSettingXml reads, so the saved record can be parsed again.
                    userSettingEntity.Xml = this.GetUserSettingXml(gridEntity).OuterXml;

                    resInt = userSettingDa.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    resInt = -3;
                }
            }
            else
            {
                resInt = -3;
            }

            return resInt;
        }
        #endregion

        #region 获取用户列配置json值
        /// <summary>
        /// 获取用户列配置json值
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Produces text such as
            // {"show":20,"columns":[{"name":"N","description":"D","index":0,"width":80,"visible":1}]},
            // or "-3" when there are no usable settings.
            UserSettingDA userSettingDa = new UserSettingDA();

            Models.UserSettingEntity userSettingEntity = userSettingDa.GetUserSettingByUserIDType(strUserID,strType);

            Models.GridEntity gridEntity = null;

            StringBuilder jsonStr = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    jsonStr.Append("{");
                    //分页数量
                    jsonStr.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    jsonStr.Append("\"columns\":");

                    // Outputs columns sorted by Index: for each i from 0 to Count-1 it writes the
                    // first column whose Index equals i. With indexes 2,0,1 the output order is
                    // 0,1,2; a column whose index is a duplicate or lies outside 0..Count-1 is
                    // left out.
                    int i = 0;
                    StringBuilder temptableStr = new StringBuilder();
                    //构建列json值
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (Models.GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                StringBuilder strTemp = new StringBuilder();

                                // JavaScriptStringEncode escapes quotes and backslashes so that
                                // names and descriptions stay inside their JSON strings.
                                strTemp.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Name) + "\",");
                                strTemp.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                strTemp.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                strTemp.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                // VisibleState is written as a bare integer with no closing brace;
                                // the brace is added with the trailing comma below.
                                strTemp.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());

                                temptableStr.Append(strTemp.ToString() + "},");

                                break;
                            }
                        }

                        i++;
                    }

                    string tempStr = temptableStr.ToString().Trim();
                    // Removes the comma after the last column; when no column was written the
                    // array becomes "[]".
                    if (tempStr.EndsWith(","))
                    {
                        tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    }

                    tempStr = "[" + tempStr + "]";

                    jsonStr.Append(tempStr);

                    jsonStr.Append("}");
                }
                else
                {
                    // "-3" is the same no-settings marker returned by UpdateColumnHeader.
                    jsonStr.Append("-3");
                }
            }
            else
            {
                jsonStr.Append("-3");
            }

            return jsonStr.ToString();
        }
        #endregion

        #region 分析列配置
        /// <summary>
        /// 分析列配置
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private Models.GridEntity GetSettingXml(string strXml)
        {
            // Reads nodes by position, not by name, so the XML must follow GetUserSettingXml's
            // layout: gid, userid, create-time, columns (each with name, description, index,
            // width, visible), group-by, then page (page-default, page-pre).
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With a null resolver, external resources such as DTDs are not fetched while the XML
            // loads.
            xmlDoc.XmlResolver = null;

            Models.GridEntity gridEntity = new Models.GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, and GetUserSettingXml writes CreateTime
                // with the current culture too, so the round trip relies on both running under the
                // same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<Models.GridColumnEntity> gridColumnEntityList = new List<Models.GridColumnEntity>();

                int columnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    Models.GridColumnEntity gridColumnEntity = new Models.GridColumnEntity();

                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // A non-numeric index, width or visible value throws here.
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gridColumnEntityList.Add(gridColumnEntity);
                }

                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception oe)
            {
                // Any load or parse error reaches the caller, so a partly filled GridEntity is
                // never returned.
                throw oe;
            }

            return gridEntity;
        }
        #endregion

        #region 获取分页信息
        /// <summary>
        /// 获取分页信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Returns the number of rows matching hid_strSel, read with GetPageTotal.
            LogDA logDA = new LogDA();
            StringBuilder strTemp = new StringBuilder();

            string strSql = "";
            //构建SQL语句，先得到总数
            strSql = string.Format("SELECT COUNT(*) FROM code_voyno where 1=1 "
                + hid_strSel.ToString().Trim() + "");

            int pageInfo = 0;

            //获取分页数据列表
            if (strSql.Trim() == "" || hid_strSel.ToString().Trim() == "")
            {
                strSql = string.Format("SELECT COUNT(*) FROM code_voyno where 1<0 ");
            }
            pageInfo = logDA.GetPageTotal(strSql);

            return pageInfo;
        }
        #endregion

        #region 获取日志内容
        /// <summary>
        /// 获取日志内容
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns {rows:[{id:"VOID",data:["0",...]},...]} for one page. The VSID column holds
            // the vessel name looked up from code_vessel, and the column order follows the user's
            // settings through GetSqlDataIndex.
            LogDA logDA = new LogDA();
            StringBuilder strTemp = new StringBuilder();
            //构建SQL语句，先得到总数
            string strSql = "";
            string strRowTop = "";
            string strNotInTop = "";
            // Both values must be positive; otherwise the "1>2" query below returns no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // For page 1 this takes TOP n rows ordered by VOYNO; with 20 rows per page
                    // that is "top 20".
                    strSql = string.Format(@"SELECT {0} VOID,VSID=(select VESSEL from code_vessel where VSID=code_voyno.VSID),VOYNO,PORTLOAD,ENTREPORT,PORTDISCHARGE,ETD,CLOSINGDATE,ETA,YARDID " +
                        @"FROM code_voyno where 1=1 "
                        + hid_strSel.ToString().Trim() +
                        @" ORDER BY VOYNO",
                     "top " + tempShowPage + "");
                }
                else
                {
                    // For later pages the first show*(cur-1) VOIDs in VOYNO order are excluded,
                    // and the next show rows are taken; with 20 rows per page and page 3 that is
                    // "top 40" excluded and "top 20" taken. The filter is repeated at each query
                    // level, so its columns must exist in code_voyno.
                    strNotInTop = "top " + tempShowPage * (tempCurPage - 1) + "";
                    strRowTop = "top " + tempShowPage + "";
                    strSql = string.Format(@"SELECT VOID,VSID=(select VESSEL from code_vessel where VSID=A.VSID),VOYNO,PORTLOAD,ENTREPORT,PORTDISCHARGE,ETD,CLOSINGDATE,ETA,YARDID " +
                        @"FROM (SELECT {1} * FROM code_voyno WHERE VOID NOT IN " +
                        @"(SELECT {0} VOID FROM code_voyno where 1=1 "
                        + hid_strSel.ToString().Trim() +
                        @" ORDER BY VOYNO) "
                        + hid_strSel.ToString().Trim() +
                        @" ORDER BY VOYNO) AS A  where 1=1 "
                        + hid_strSel.ToString().Trim() + "",
                      strNotInTop, strRowTop);
                }
            }
            else
            {
                strSql = "SELECT VOID,VSID=(select VESSEL from code_vessel where VSID=code_voyno.VSID),VOYNO,PORTLOAD,ENTREPORT,PORTDISCHARGE,ETD,CLOSINGDATE,ETA,YARDID FROM code_voyno where 1>2";
            }
            //获取相关数据
            if (strSql.Trim() == "" || hid_strSel.ToString().Trim() == "")
            {
                strSql = "SELECT VOID,VSID=(select VESSEL from code_vessel where VSID=code_voyno.VSID),VOYNO,PORTLOAD,ENTREPORT,PORTDISCHARGE,ETD,CLOSINGDATE,ETA,YARDID FROM code_voyno where 1>2";
            }


            // Columns are reordered by the user's settings; the first column (VOID) stays first
            // because GetSqlDataIndex always copies it first.
            DataTable logTable = this.GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            strTemp.Append("{");
            // Keys here are written without quotes, unlike the output of GetUserSettingJson.
            strTemp.Append("rows:[");
            for (int i = 0; i < logTable.Rows.Count; i++)
            {
                // The row id is column 0, which is VOID when the result comes from the queries
                // above.
                strTemp.Append("{id:\"" + logTable.Rows[i][0].ToString() + "\",");

                strTemp.Append("data:[");
                // Each data array starts with a literal "0", followed by the values from column 1
                // onward in the reordered column order.
                strTemp.Append("\"0\",");
                for (int k = 1; k < logTable.Columns.Count; k++)
                {
                    if (k == logTable.Columns.Count - 1)
                    {
                        strTemp.Append("\"" + logTable.Rows[i][k].ToString() + "\"");
                    }
                    else
                    {
                        strTemp.Append("\"" + logTable.Rows[i][k].ToString() + "\",");
                    }
                }

                // No comma follows the last row; with zero rows the output is {rows:[]}.
                if (i == logTable.Rows.Count - 1)
                {
                    strTemp.Append("]}");
                }
                else
                {
                    strTemp.Append("]},");
                }
            }

            strTemp.Append("]");

            strTemp.Append("}");

            return strTemp.ToString();
        }
        #endregion

        #region 获取船期信息
        /// <summary>
        /// 获取船期信息
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            // Runs the same filtered COUNT query as GetPageInfo and formats each result row as an
            // id, a userdata object mapping column names to values, and a data array.
            LogDA logDA = new LogDA();
            StringBuilder strTemp = new StringBuilder();
            StringBuilder userdata = new StringBuilder();
            StringBuilder EndStr = new StringBuilder();

            //构建SQL语句，先得到总数
            string strSql = "";

            strSql = string.Format("SELECT COUNT(*) FROM code_voyno where 1=1 "
                + hid_strSel.ToString().Trim() + "");

            // An empty filter switches to a count that matches nothing, as in GetPageInfo.
            if (strSql.Trim() == "" || hid_strSel.ToString().Trim() == "")
            {
                strSql = string.Format("SELECT COUNT(*) FROM code_voyno where 1<0");
            }


            DataTable logTable = logDA.GetExcuteSql(strSql).Tables[0];

            strTemp.Append("{");
            strTemp.Append("rows:[");

            for (int i = 0; i < logTable.Rows.Count; i++)
            {
                // The id comes from column 0 of the result; the loop below starts at column 1.
                strTemp.Append("{id:\"" + logTable.Rows[i][0].ToString() + "\",");

                userdata.Append("userdata:{");
                EndStr.Append("data:[");
                for (int j = 1; j < logTable.Columns.Count; j++)
                {
                    if (j == logTable.Columns.Count - 1)
                    {
                        userdata.Append("\"" + logTable.Columns[j].ColumnName + "\":" + "\"" + logTable.Rows[i][j].ToString() + "\"");
                        EndStr.Append("\"" + logTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userdata.Append("\"" + logTable.Columns[j].ColumnName + "\":" + "\"" + logTable.Rows[i][j].ToString() + "\",");
                        EndStr.Append("\"" + logTable.Rows[i][j].ToString() + "\",");
                    }
                }
                userdata.Append("}");
                EndStr.Append("]");

                strTemp.Append(userdata.ToString() + ",");
                strTemp.Append(EndStr);

                if (i == logTable.Rows.Count - 1)
                {
                    strTemp.Append("}");
                }
                else
                {
                    strTemp.Append("},");
                }
            }

            strTemp.Append("]");
            strTemp.Append("}");

            return strTemp.ToString();
        }
        #endregion

        #region 构建DataTable，通过dataTable重新构建DataTable根据gridEntity的列顺序来生成
        /// <summary>
        /// 构建DataTable，通过dataTable重新构建DataTable根据gridEntity的列顺序来生成
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Without a settings record or GID, the input table is returned unchanged. Otherwise
            // the first column is copied, then each settings column in Index order whose Name
            // matches a result column. For example, result VOID,VSID,VOYNO with settings VOYNO=0
            // and VSID=1 gives VOID,VOYNO,VSID. Result columns that are not in the settings are
            // dropped.
            UserSettingDA userSettingDA = new UserSettingDA();
            Models.UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity gridEntity = null;

            StringBuilder jsonStr = new StringBuilder();

            DataTable sqlTable = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    int i = 0;
                    StringBuilder temptableStr = new StringBuilder();
                    
                    //第1列
                    sqlTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // All rows are created here so that the column loop below can fill
                    // sqlTable.Rows[m] at the same row positions as tempTable.
                    for (int m = 0; m < tempTable.Rows.Count; m++)
                    {
                        DataRow drow = sqlTable.NewRow();
                        // The value is assigned as a string and stored in the copied column's data
                        // type.
                        drow[tempTable.Columns[0].ColumnName] = tempTable.Rows[m][tempTable.Columns[0].ColumnName].ToString();
                        sqlTable.Rows.Add(drow);
                    }
                    //按列配置顺序添加列
                    while (gridEntity.Columns.Count > i)
                    {
                        // As in GetUserSettingJson, only the first column with each index from 0
                        // to Count-1 is used.
                        foreach (Models.GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // Name matching with Equals is case-sensitive; a settings
                                    // column with no matching result column is skipped.
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        sqlTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int m = 0; m < tempTable.Rows.Count; m++)
                                        {
                                            sqlTable.Rows[m][tempTable.Columns[j].ColumnName] = tempTable.Rows[m][tempTable.Columns[j].ColumnName];
                                        }

                                        break;
                                    }
                                }

                                break;
                            }
                        }

                        i++;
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

            return sqlTable;
        }
        #endregion

        #region 构建列配置
        /// <summary>
        /// 构建列配置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(Models.GridEntity gridEntity)
        {
            // The element order here must match the child positions GetSettingXml reads.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement userSettingsElement = xmlDoc.CreateElement("user-settings");

            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingsElement.AppendChild(gidElement);

            XmlElement useridElement = xmlDoc.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            userSettingsElement.AppendChild(useridElement);

            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // Written in the current culture, matching the DateTime.Parse in GetSettingXml.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingsElement.AppendChild(createTimeElement);

            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            XmlElement columnElement;
            XmlElement nameElement;
            XmlElement descriptionElement;
            XmlElement indexElement;
            XmlElement widthElement;
            XmlElement visibleElement;
            // Columns are written in list order, not sorted by Index; each keeps its index in its
            // own element.
            foreach (Models.GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                columnElement = xmlDoc.CreateElement("column");

                nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = gridColumnEntity.Name;
                columnElement.AppendChild(nameElement);
                descriptionElement = xmlDoc.CreateElement("description");
                descriptionElement.InnerText = gridColumnEntity.Description;
                columnElement.AppendChild(descriptionElement);
                indexElement = xmlDoc.CreateElement("index");
                indexElement.InnerText = gridColumnEntity.Index.ToString();
                columnElement.AppendChild(indexElement);
                widthElement = xmlDoc.CreateElement("width");
                widthElement.InnerText = gridColumnEntity.Width.ToString();
                columnElement.AppendChild(widthElement);
                visibleElement = xmlDoc.CreateElement("visible");
                visibleElement.InnerText = gridColumnEntity.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);

                columnsElement.AppendChild(columnElement);
            }
            userSettingsElement.AppendChild(columnsElement);

            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingsElement.AppendChild(groupByElement);

            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement pageDefaultElement = xmlDoc.CreateElement("page-default");
            // page-default comes before page-pre, which GetSettingXml reads as the first and
            // second children of page.
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            XmlElement pagePreElement = xmlDoc.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);
            userSettingsElement.AppendChild(pageElement);

            xmlDoc.AppendChild(userSettingsElement);

            return xmlDoc;
        }
        #endregion
    }
}

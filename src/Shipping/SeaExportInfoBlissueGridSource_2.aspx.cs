/*
 * Answers the client grid's AJAX calls for bill-of-lading issue rows of one BSINKNO, chosen by the
 * handle query parameter. It can return the user's stored column settings as JSON, a count or a
 * page of rows, and it can rename a column header or save edits for several bills at once. Column
 * settings are stored per user and grid type as XML, which GetSettingXml parses by element
 * position and GetUserSettingXml writes in the same order, so the two must change together. Row
 * data is reordered by GetSqlDataIndex to follow those settings before it is written out. A
 * session USERID is required before any handle runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;
namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueGridSource_2 : System.Web.UI.Page
    {
        /// <summary>
        /// These are the page size and page number for the list handle. Both stay 0 when absent,
        /// and int.Parse throws on a value that is not a whole number.
        /// </summary>
        private int iCurrentPage = 0;
        private int iShowPage = 0;
        /// <summary>
        /// Holds the lowercased handle value. It stays null when no handle was sent, and then
        /// nothing is written.
        /// </summary>
        private string strHandle = null;
        /// <summary>
        /// Every settings lookup and save passes this value together with strUserID, so the header,
        /// rename and row-ordering handlers all act on the same stored record.
        /// </summary>
        private string strType = "6";//点击类型区别grid，1：CSS；2：AFB；3：BCH；4：CSA；5:CSX;6:航运审核编辑
        private string strOldHeader = null;
        private string strNewHeader = null;

        //航运提单号
        private string strBSINKNO = null;

        //用户ID
        public string strUserID;

        /// <summary>
        /// Reads the session and query parameters into the fields, then runs at most one handle.
        /// Each branch writes its answer and returns, and an unknown handle writes nothing. Handles
        /// are compared after trimming and lowercasing, so "List" and " list" both reach the list
        /// branch.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 判断用户是否登录
            if (Session["USERID"] != null)
            {
                // strUserID must be set before any handle runs, since every settings lookup keys
                // on it.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a logged-in user the request goes to the error page and no handle is
                // processed.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }


            if (Request.QueryString["cur_page"] != null)
            {
                // cur_page is 1-based: GetLogContent treats 1 as the first page and rejects 0 or
                // less.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // Every query is limited to this BSINKNO. When it is missing or blank, the page handle
            // returns 0 and the list handle returns an empty string, even with valid paging.
            if (Request.QueryString["BSINKNO"] != null)
            {
                strBSINKNO = Request.QueryString["BSINKNO"].ToString().Trim();
            }

            string strRet = "";

            if (strHandle != null)
            {
                //异常捕获.
                if(strHandle.Equals("list"))
                {
                    if(iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strRet = "-2";
                    }
                }

                //获取用户设置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the settings JSON, or "-3" when the user has no stored setting for
                    // this grid type.
                    Response.Write(GetUserSettingJson());
                    return;
                }

                //总数
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                    return;
                }


                //获取Grid Data
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Zero or missing paging values reach GetLogContent's always-false query, so
                    // the client gets an empty rows list rather than an error.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                    return;
                }

                //重命名表头
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        //解决ajax通过get提交方式向数据库插入中文数据无效问题.
                        UnicodeEncoding uni = new UnicodeEncoding();
                        strOldHeader = uni.GetString(uni.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = uni.GetString(uni.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the UpdateColumnHeader result: -3 when the user has no stored
                        // setting, otherwise whatever UpdateUserSetting returns.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // "-1" tells the client that one of the two header parameters was missing.
                        Response.Write("-1");
                    }
                    return;
                }

                string strRetn = "";
                //保存数据
                if (strHandle.Trim().ToLower().Equals("save"))
                {
                    // A missing or empty save parameter writes an empty string, which is the same
                    // answer a fully successful save gives.
                    if (Request.QueryString["save"] != null && Request.QueryString["save"] != "")
                    {
                        UnicodeEncoding uni = new UnicodeEncoding();
                        // Unescaped like the rename headers, so the text fields can carry
                        // non-ASCII characters.
                        string strSave = uni.GetString(uni.GetBytes(Regex.Unescape(Request.QueryString["save"].ToString())));
                        strRetn = getSave(strSave);

                    }
                    Response.Write(strRetn);
                    return;
                }

            }
            else//提供有效的handle参数.
            {
                strRet = "-1";
            }

        }

        /// <summary>
        /// 转义SQL字符串中的单引号.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal; for
            // example, it's becomes it''s. A null value becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }


        /// <summary>
        /// Applies each semicolon-separated record of the form BSNO,BLNO,orderno,issuetype,remark
        /// as one UPDATE on op_blissue. It returns "" when every record succeeded, otherwise the
        /// failed bill numbers followed by a message. Empty entries are removed before indexing, so
        /// an empty field would shift later fields left; the client therefore sends -1 for an empty
        /// value. For example, "S1,B1,-1,T2,-1" stores orderno "", issuetype "T2" and remark "".
        /// Fields cannot contain commas or semicolons. A record with fewer than five fields throws
        /// IndexOutOfRangeException, and records before it have already been updated.
        /// </summary>
        private string getSave(string strSave)
        {
            string strNG = "";
            string strBsno = "";
            string strBlno = "";
            string orderno = "";
            string issueType = "";
            string remark = "";

            OpBlissueDA opBlissueDA = new OpBlissueDA();
            string [] strS = strSave.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strS.Length; i++)
            {
                // Reset for each record because the three optional fields are only assigned when
                // they are not -1. Without the reset, a -1 would keep the previous record's value.
                strBsno="";
                strBlno="";
                orderno = "";
                issueType="";
                remark="";


                string strs = strS[i].ToString().Trim();
                string[] strsplit = strs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                strBsno = strsplit[0].ToString().Trim();
                strBlno = strsplit[1].ToString().Trim();
                if (!strsplit[2].ToString().Trim().Equals("-1"))
                {
                    orderno = strsplit[2].ToString().Trim();
                }
                if (!strsplit[3].ToString().Trim().Equals("-1"))
                {
                    issueType = strsplit[3].ToString().Trim();
                }
                if (!strsplit[4].ToString().Trim().Equals("-1"))
                {
                    remark = strsplit[4].ToString().Trim();
                }

               // Only rows with this BSNO and BLNO that are still in BLSTATUS '申请提单' are changed.
               // A return below 1 counts as a failure for this bill number.
               int ret= opBlissueDA.UpdateDElFLAG("update op_blissue set BLORDERNO='" + SqlQuote(orderno.Trim()) + "',ISSUETYPE='" + SqlQuote(issueType.Trim()) + "',REMARK='" + SqlQuote(remark.Trim()) + "' where BSNO='" + SqlQuote(strBsno) + "' and BLNO='" + SqlQuote(strBlno) + "' and BLSTATUS='申请提单'");
               if (ret < 1)
               {
                   // Failed bill numbers accumulate as quoted text, each followed by '、'.
                   strNG += "'" + strBlno.Trim() + "'、";
               }

            }

            if (strNG != "")
            {
                // Drops the trailing '、' and appends the error text. For failures B1 and B2,
                // "'B1'、'B2'、" becomes "'B1'、'B2'操作出错！".
                strNG=strNG.Substring(0, strNG.Length - 1)+"操作出错！";
            }
            return strNG;
        }


        #region 更新表头
        /// <summary>
        /// 更新表头.
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iRet = 0;

            //获取用户设置.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            //用户数据已经设置.
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    foreach (GridColumnEntity column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }

                    // Rebuilding through GetUserSettingXml keeps the element order that
                    // GetSettingXml reads by position, and it also keeps the column order of the
                    // list.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    iRet = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iRet = -3;
                }
            }
            else
            {
                iRet = -3;
            }

            return iRet;
        }
        #endregion


        #region 表头数据
        /// <summary>
        /// 获取表头数据.
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            //获取用户设置.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            StringBuilder strBuilder = new StringBuilder();

            //用户数据已经设置.
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    //开始json
                    strBuilder.Append("{");

                    //每页显示数
                    strBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    //表头
                    strBuilder.Append("\"columns\":");

                    //按索引排序表头.
                    int i = 0;
                    StringBuilder strTemp = new StringBuilder();
                    StringBuilder strTemp1;
                    // For each position i from 0 to Count-1, this scans for the column whose Index
                    // is i, so stored indexes 2,0,1 come out in the order 0,1,2. A column whose
                    // Index is negative or at least Count is left out. When two columns share an
                    // Index, only the first is used.
                    for (; gridEntity.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                strTemp1 = new StringBuilder();
                                strTemp1.Append("{\"name\":\"" + column.Name + "\",");
                                strTemp1.Append("\"description\":\"" + column.Description + "\",");
                                strTemp1.Append("\"index\":" + column.Index.ToString() + ",");
                                strTemp1.Append("\"width\":" + column.Width.ToString() + ",");
                                strTemp1.Append("\"visible\":" + column.VisibleState.ToString());
                                strTemp.Append(strTemp1.ToString() + "},");
                                break;
                            }
                        }
                    }

                    // Removes the comma after the last column. If no columns were emitted, the
                    // result is [].
                    string tempColumns = strTemp.ToString().Trim();
                    if (tempColumns.EndsWith(","))
                    {
                        tempColumns = tempColumns.Substring(0, tempColumns.Length - 1);
                    }
                    tempColumns = "[" + tempColumns + "]";
                    strBuilder.Append(tempColumns);

                    //结束json
                    strBuilder.Append("}");
                }
                else//空设置，返回默认得数据
                {
                    strBuilder.Append("-3");
                }
            }
            else//空设置，返回默认得数据
            {
                strBuilder.Append("-3");
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// 解析UserSetting的xml.
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            xDocument.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xDocument.LoadXml(strXml);
                gridEntity.GID = xDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();//gid
                gridEntity.UserID = xDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();//userid
                // Parsed with the current culture, matching the CreateTime.ToString() call in
                // GetUserSettingXml. A culture change between saving and loading can make this
                // throw.
                gridEntity.CreateTime = DateTime.Parse(xDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());//create-time

                IList<GridColumnEntity> listGridColumnEntity = new List<GridColumnEntity>();
                // i holds the number of column elements, fixed before the loop, and j walks them
                // in stored order.
                for (int i = xDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity tempGridColumnEntity = new GridColumnEntity();
                    tempGridColumnEntity.Name = xDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    tempGridColumnEntity.Description = xDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    tempGridColumnEntity.Index = int.Parse(xDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    tempGridColumnEntity.Width = int.Parse(xDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    tempGridColumnEntity.VisibleState = int.Parse(xDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    listGridColumnEntity.Add(tempGridColumnEntity);
                }
                gridEntity.Columns = listGridColumnEntity;

                gridEntity.GroupBy = xDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();//group-by

                gridEntity.DefaultPrePageCount = int.Parse(xDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());//page-default
                gridEntity.PagePreCount = int.Parse(xDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());//page-pre
            }
            catch (Exception err)
            {
                throw err;
            }
            return gridEntity;
        }
        #endregion


        #region 取Grid数据内容
        /// <summary>
        /// 总页数.
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA objLogDA = new LogDA();
            StringBuilder strBuilderJson = new StringBuilder();

            string strSQL = "";
            if (strBSINKNO != null && strBSINKNO.ToString().Trim()!="")
            {
                // The quoted value is concatenated into the format string itself, so its braces
                // are doubled to keep string.Format from reading them as placeholders. A BSINKNO
                // of A{1} therefore stays A{1} in the SQL.
                strSQL = string.Format("SELECT COUNT(*) FROM op_blissue where 1=1 and BSINKNO='" + SqlQuote(strBSINKNO.ToString().Trim()).Replace("{", "{{").Replace("}", "}}") + "' and DElFLAG=0");
            }

            int iTotalPage = 0;
            if (strSQL.Trim() != "")
            {
                iTotalPage = objLogDA.GetPageTotal(strSQL);
            }
            return iTotalPage;
        }


        /// <summary>
        /// Returns one page of rows as a JavaScript object literal {rows:[{id:"…",data:["0",…]}]}
        /// for the client grid. Paging uses TOP with a NOT IN exclusion on BSNO, newest OPTIME
        /// first. With valid paging but no BSINKNO it returns "". If tempShowPage or tempCurPage is
        /// 0 or less, it runs a query that matches nothing and returns {rows:[]}.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA objLogDA = new LogDA();
            StringBuilder strBuilderJson = new StringBuilder();

            string strSQL = "";
            string strTop = "";
            string strNotIn = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)//首页.
                {
                    if (strBSINKNO != null && strBSINKNO.ToString().Trim() != "")
                    {
                        // Page 1 just takes the newest tempShowPage rows, with the {0} slot filled
                        // as "top N", for example "top 20". It selects six named columns.
                        strSQL = string.Format("SELECT {0} BSNO,BLNO,BLORDERNO,ISSUETYPE,REMARK,OPTIME FROM op_blissue where 1=1 and BSINKNO='" + SqlQuote(strBSINKNO.ToString().Trim()).Replace("{", "{{").Replace("}", "}}") + "' and DElFLAG=0 and BLSTATUS='申请提单' ORDER BY OPTIME DESC", "top "+tempShowPage);
                    }
                }
                else
                {
                    // For page 3 at 20 rows per page, the inner query picks the newest 40 BSNO
                    // values to skip and the outer query takes the top 20 of the rest. That gives
                    // rows 41 to 60 when BSNO values are distinct.
                    strNotIn = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    if (strBSINKNO != null && strBSINKNO.ToString().Trim() != "")
                    {
                        string strBsinknoSql = SqlQuote(strBSINKNO.ToString().Trim()).Replace("{", "{{").Replace("}", "}}");
                        // {0} is the skip count and {1} the page size. Later pages select every
                        // op_blissue column, and the outer SELECT repeats the filters around the
                        // derived table A. GetSqlDataIndex then keeps only the columns named in
                        // the user's setting, if one exists.
                        strSQL = string.Format("SELECT * FROM (SELECT {1} * FROM op_blissue WHERE BSNO NOT IN (SELECT {0} BSNO FROM op_blissue where 1=1 and BSINKNO='" + strBsinknoSql + "' and DElFLAG=0 and BLSTATUS='申请提单' ORDER BY OPTIME DESC ) and BSINKNO='" + strBsinknoSql + "' and DElFLAG=0 and BLSTATUS='申请提单' ORDER BY OPTIME DESC) AS A  where 1=1 and BSINKNO='" + strBsinknoSql + "' and DElFLAG=0 and BLSTATUS='申请提单'", strNotIn, strTop);
                    }
                }
            }
            else//非法访问.
            {
                // 1>2 is never true, so this returns the six named columns with no rows.
                strSQL = "SELECT BSNO,BLNO,BLORDERNO,ISSUETYPE,REMARK,OPTIME FROM op_blissue where 1>2";
            }

            if (strSQL.Trim() != "")
            {
                // Columns are reordered and filtered by the stored setting before writing. Column
                // 0 stays first and becomes the row id.
                DataTable dtSource = GetSqlDataIndex(objLogDA.GetExcuteSql(strSQL).Tables[0]);
                strBuilderJson.Append("{");
                strBuilderJson.Append("rows:[");
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    // Keys are unquoted, so the output is a JavaScript object literal rather than
                    // strict JSON. Values go through JavaScriptStringEncode so that quotes and
                    // backslashes do not end the string early.
                    strBuilderJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtSource.Rows[i][0].ToString()) + "\",");
                    strBuilderJson.Append("data:[");
                    // data[0] is always "0" and data[j] holds column j, so grid cell positions
                    // line up with DataTable column positions after the id column.
                    strBuilderJson.Append("\"0\",");
                    for (int j = 1; j < dtSource.Columns.Count; j++)
                    {
                        string strGridValue = dtSource.Rows[i][j].ToString();
                        // CRLF is replaced before LF, so one line break becomes two spaces, not
                        // four.
                        strGridValue = strGridValue.Replace("\r\n", "  ");
                        strGridValue = strGridValue.Replace("\n", "  ");
                        strGridValue = HttpUtility.JavaScriptStringEncode(strGridValue);
                        if (j == dtSource.Columns.Count - 1)
                        {
                            strBuilderJson.Append("\"" + strGridValue + "\"");
                        }
                        else
                        {
                            strBuilderJson.Append("\"" + strGridValue + "\",");
                        }
                    }

                    // Only the last row omits the trailing comma, which keeps the array well
                    // formed.
                    if (i == dtSource.Rows.Count - 1)
                    {
                        strBuilderJson.Append("]}");
                    }
                    else
                    {
                        strBuilderJson.Append("]},");
                    }
                }
                strBuilderJson.Append("]");
                strBuilderJson.Append("}");      
                return strBuilderJson.ToString();
            }
            else
            {
               
                return "";

            }

        }


        /// <summary>
        /// 取数据.
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA objLogDA = new LogDA();
            StringBuilder strBuilderJson = new StringBuilder();
            StringBuilder strRowsTemp = new StringBuilder();
            StringBuilder strRows = new StringBuilder();

            string strSql = "";
            if (strBSINKNO != null && strBSINKNO.ToString().Trim()!="")
            {
                strSql = string.Format("SELECT COUNT(*) FROM op_blissue where 1=1 and BSINKNO='" + SqlQuote(strBSINKNO.ToString().Trim()).Replace("{", "{{").Replace("}", "}}") + "' and DElFLAG=0 and BLSTATUS='申请提单'");
            }

            if (strSql.Trim() != "")
            {
                DataTable dt = objLogDA.GetExcuteSql(strSql).Tables[0];
                //开始Json
                strBuilderJson.Append("{");
                //开始数据部分
                strBuilderJson.Append("rows:[");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strBuilderJson.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                    strRowsTemp.Append("userdata:{");
                    strRows.Append("data:[");
                    for (int j = 1; j < dt.Columns.Count; j++)
                    {
                        if (j == dt.Columns.Count - 1)
                        {
                            strRowsTemp.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                            strRows.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            strRowsTemp.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                            strRows.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                        }
                    }
                    strRowsTemp.Append("}");
                    strRows.Append("]");

                    strBuilderJson.Append(strRowsTemp.ToString() + ",");
                    strBuilderJson.Append(strRows);

                    if (i == dt.Rows.Count - 1)
                    {
                        strBuilderJson.Append("}");
                    }
                    else
                    {
                        strBuilderJson.Append("},");
                    }
                }
                strBuilderJson.Append("]");
                //结束数据部分
                //结束json
                strBuilderJson.Append("}");
                return strBuilderJson.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 通过获取到的表头数据排序数据的列.
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            //获取用户设置.
            UserSettingDA userSettingDA = new UserSettingDA();

            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            StringBuilder tempBuilder = new StringBuilder();

            DataTable dtTarget = new DataTable();

            //用户数据已经设置.
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    //按索引排序表头.
                    int i = 0;
                    StringBuilder strTemp = new StringBuilder();
                    // Rows are created first, holding only column 0, so that each later column can
                    // be filled by row position r.
                    dtTarget.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int r = 0; r < tempTable.Rows.Count; r++)
                    {
                        DataRow drNew = dtTarget.NewRow();
                        drNew[tempTable.Columns[0].ColumnName] = tempTable.Rows[r][tempTable.Columns[0].ColumnName].ToString();
                        dtTarget.Rows.Add(drNew);
                    }

                    //添加数据到新DataTable
                    for (i = 0; gridEntity.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity column in gridEntity.Columns)
                        {
                            if (column.Index == i)
                            {
                                //添加列
                                for (int n = 1; n < tempTable.Columns.Count; n++)
                                {
                                    if (tempTable.Columns[n].ColumnName.Equals(column.Name))
                                    {
                                        dtTarget.Columns.Add(tempTable.Columns[n].ColumnName, tempTable.Columns[n].DataType);

                                        //添加行数据
                                        for (int r = 0; r < tempTable.Rows.Count; r++)
                                        {
                                            // Each value is copied through ToString() into the row
                                            // at the same position.
                                            dtTarget.Rows[r][tempTable.Columns[n].ColumnName] = tempTable.Rows[r][tempTable.Columns[n].ColumnName].ToString();
                                        }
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

            return dtTarget;

        }

        /// <summary>
        /// 序列化用户设置为Xml.
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xDocument = new XmlDocument();
            XmlElement xeRoot = xDocument.CreateElement("user-settings");

            XmlElement xeRootGID = xDocument.CreateElement("gid");
            xeRootGID.InnerText = gridEntity.GID;
            xeRoot.AppendChild(xeRootGID);

            XmlElement xeRootUserID = xDocument.CreateElement("userid");
            xeRootUserID.InnerText = gridEntity.UserID;
            xeRoot.AppendChild(xeRootUserID);

            XmlElement xeRootTime = xDocument.CreateElement("create-time");
            // Uses the current culture's default format, which GetSettingXml reads back with
            // DateTime.Parse.
            xeRootTime.InnerText = gridEntity.CreateTime.ToString();
            xeRoot.AppendChild(xeRootTime);

            XmlElement xeColumns = xDocument.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement xeColumn = xDocument.CreateElement("column");

                XmlElement xeColumnName = xDocument.CreateElement("name");
                xeColumnName.InnerText = column.Name;
                xeColumn.AppendChild(xeColumnName);

                XmlElement xeColumnDescription = xDocument.CreateElement("description");
                xeColumnDescription.InnerText = column.Description;
                xeColumn.AppendChild(xeColumnDescription);

                XmlElement xeColumnIndex = xDocument.CreateElement("index");
                xeColumnIndex.InnerText = column.Index.ToString();
                xeColumn.AppendChild(xeColumnIndex);

                XmlElement xeColumnWidth = xDocument.CreateElement("width");
                xeColumnWidth.InnerText = column.Width.ToString();
                xeColumn.AppendChild(xeColumnWidth);

                XmlElement xeColumnVisible = xDocument.CreateElement("visible");
                xeColumnVisible.InnerText = column.VisibleState.ToString();
                xeColumn.AppendChild(xeColumnVisible);

                xeColumns.AppendChild(xeColumn);
            }
            xeRoot.AppendChild(xeColumns);

            XmlElement xeGroupBy = xDocument.CreateElement("group-by");
            xeGroupBy.InnerText = gridEntity.GroupBy;
            xeRoot.AppendChild(xeGroupBy);

            // page-default must come before page-pre, because GetSettingXml reads them as children
            // 0 and 1.
            XmlElement xePage = xDocument.CreateElement("page");
            XmlElement xePageDefault = xDocument.CreateElement("page-default");
            xePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xePage.AppendChild(xePageDefault);
            XmlElement xePagePre = xDocument.CreateElement("page-pre");
            xePagePre.InnerText = gridEntity.PagePreCount.ToString();
            xePage.AppendChild(xePagePre);
            xeRoot.AppendChild(xePage);

            xDocument.AppendChild(xeRoot);

            return xDocument;
        }
        #endregion

    }
}

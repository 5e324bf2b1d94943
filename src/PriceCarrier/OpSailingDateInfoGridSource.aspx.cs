/*
 * Serves grid data and grid settings for sailing-date attachment rows in op_sailingdateurl whose
 * TABLENAME is op_sailingdate, optionally limited to one linkgid. Page_Load reads the session and
 * query values, stores the linkgid filter fragment in ViewState["hid_sel"], then dispatches on the
 * lower-cased handle. "setting" returns the user's column layout as JSON, "page" returns the row
 * count, "list" returns one page of rows, "rename" changes a column caption, and "delete" removes
 * attachment files and their rows. The layout is XML stored in a user-setting record found by user
 * id and strType. GetSettingXml parses that XML into a GridEntity, GetUserSettingXml writes it
 * back, and GetSqlDataIndex uses it to choose and order the list columns. The filter fragment must
 * be set before the count or list queries are built, because both append it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Xml;
using System.Web.Services;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateInfoGridSource : System.Web.UI.Page
    {
        #region 全局参数
        RangeDA RangeDA = new RangeDA();
        private int iCurrentPage = 0;
        private int iShowPage = 0;
        private string strHandle = null;
        /// <summary>
        /// Setting type passed with the user id to every user-setting lookup, so the layout reads
        /// and the rename write all use the same record.
        /// </summary>
        string strType = "42";
        public string strUserID = "";
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";
        private string strOldHeader;
        private string strNewHeader;
        private string strRange = string.Empty;
        UnicodeEncoding unicode = new UnicodeEncoding();
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            //取得用户编号
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                // The handle is lower-cased here, so every later handle comparison ignores case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, which ends the request before dispatch.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            };

            // Reset on every request so the filter holds only the current linkgid; it is appended
            // straight after the TABLENAME condition, so it must begin with " and".
            this.ViewState["hid_sel"] = "";

            if (Request.QueryString["linkgid"] != null && Request.QueryString["linkgid"].ToString().Trim() != "")
            {
                // Quotes are doubled so the value stays one literal, e.g. a'b becomes 'a''b'.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and LINKGID='" + Request.QueryString["linkgid"].ToString().Trim().Replace("'", "''") + "'";
            }

            string strReg = "";
            if (strHandle != null)
            {
                //获取SQL条件值
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strReg = "-2";
                    }

                }


                // The handle checks are separate if statements, but strHandle holds a single
                // value, so at most one of them writes.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    
                    Response.Write(this.GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the count as plain integer text.
                    Response.Write(this.GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Page size is the first argument and page number the second, matching the
                    // order of the GetLogContent parameters.
                    Response.Write(this.GetLogContent(iShowPage ,iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
               
                        UnicodeEncoding code = new UnicodeEncoding();
                        strOldHeader = code.GetString(code.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = code.GetString(code.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        
                        
                        
                        // Writes -3 when no saved setting exists, otherwise whatever
                        // UpdateUserSetting returns.
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // Both old_header and new_header are required; if either is missing, "-1"
                        // is written.
                        Response.Write("-1");
                    }
                }

                if (strHandle.Trim().ToLower().Equals("delete"))
                {
                    if (Request.QueryString["gids"] != null)
                    {
                        string gids = Request.QueryString["gids"].ToString();
                        // The response is an empty string on success and an error message on
                        // failure.
                        Response.Write(setDel(gids));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                strReg = "-1";
            }
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="sGids"></param>
        /// <returns></returns>
        private string setDel(string sGids)
        {
            string sResult = "";
            string sSQL = ""; string Del = "";
            // Empty parts are dropped, so " a,,b " gives ["a","b"]; each part is trimmed again
            // below.
            string[] iDel = sGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < iDel.Length; i++)
            {
                // Builds " or GID='a' or GID='b'"; with the "(1<0" prefix this becomes "(1<0 or
                // GID='a' or GID='b')". When no ids are given, "(1<0)" matches nothing, and
                // neither the select nor the delete touches any row.
                Del = Del + " or GID='" + iDel[i].ToString().Trim().Replace("'", "''") + "'";
            }

            bool bResult = false;
            T_ALL_DA mT_ALL_DA = new T_ALL_DA();
            // The rows are read before they are deleted, because AFFIXNAME is the only source of
            // the file names; after the delete they cannot be found.
            sSQL = " select * from op_sailingdateurl where (1<0 " + Del + ") and TABLENAME='op_sailingdate'";
            DataSet dsDetail = new DataSet();
            
            dsDetail = mT_ALL_DA.GetAllSQL(sSQL);
            if (dsDetail != null)
            {
                string sName = "";
                for (int a = 0; a < dsDetail.Tables[0].Rows.Count; a++)
                {
                    sName = dsDetail.Tables[0].Rows[a]["AFFIXNAME"].ToString().Trim();
                    // A trailing separator is added so the prefix test below compares whole
                    // directory names; a sibling folder such as FTPFiles2 does not match.
                    string filePath = Path.GetFullPath(Server.MapPath("FTPFiles/"));
                    if (!filePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        filePath = filePath + Path.DirectorySeparatorChar;
                    }
                    // GetFullPath resolves any ".." in AFFIXNAME, and the file is deleted only
                    // when the resolved path stays inside FTPFiles. File.Delete does not throw
                    // when the file is already missing.
                    string path = Path.GetFullPath(filePath + sName);
                    if (path.StartsWith(filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(path);
                    }
                }

            }
            
            
         
            // The rows are deleted even if some files were skipped by the path check.
            sSQL = " delete from op_sailingdateurl where (1<0 " + Del + ") and TABLENAME='op_sailingdate'";

            bResult = mT_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (!bResult)
            {
                sResult = "操作出错！";
            }

            return sResult ;
        }




        /// <summary>
        /// 更新表格列名称
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA mUserSetting = new UserSettingDA();
            UserSettingEntity userSettingEntity = mUserSetting.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                // A setting with a null GID counts as no saved layout, the same as a missing
                // record.
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    // Only the first column whose Description exactly matches, compared
                    // case-sensitively, is renamed. If none matches, the setting is still saved
                    // unchanged.
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The whole entity is serialized again, so the saved XML always has the layout
                    // GetUserSettingXml writes, including the visible element for every column.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    iResult = mUserSetting.UpdateUserSetting(userSettingEntity);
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
        
        /// <summary>
        /// 读取用户配置信息
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {


            UserSettingDA mUserSetting = new UserSettingDA();
            UserSettingEntity userSettingEntity = mUserSetting.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder strJson = new StringBuilder();


            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    strJson.Append("{");
                    // "show" carries the saved per-page count, PagePreCount.
                    strJson.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    strJson.Append("\"columns\":");
                    int j = 0;
                    StringBuilder temp = new StringBuilder();

                    // Position j runs from 0 to Count-1, and the inner loop takes the first column
                    // whose Index equals j. This orders columns by Index: indexes {2,0,1} come out
                    // as 0,1,2. A column with an index outside that range, or a second column with
                    // the same index, is left out.
                    for (; gridEntity.Columns.Count > j; j++)
                    {

                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == j)
                            {
                                StringBuilder sresult = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes and backslashes, so names
                                // and captions cannot break the JSON string.
                                sresult.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                sresult.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                sresult.Append("\"index\":" + item.Index.ToString() + ",");
                                sresult.Append("\"width\":" + item.Width.ToString() + ",");
                                // Visibility is written as the stored integer, not as a JSON
                                // boolean.
                                sresult.Append("\"visible\":" + item.VisibleState.ToString());

                                temp.Append(sresult.ToString() + "},");
                                break;
                            }
                        }


                    }


                    string strtemp = temp.ToString().Trim();
                    // Removes the comma after the last column; with no columns the result is "[]".
                    if (strtemp.EndsWith(","))
                    {
                        strtemp = strtemp.Substring(0, strtemp.Length - 1);
                    }

                    strtemp = "[" + strtemp.ToString() + "]";


                    strJson.Append(strtemp);
                    strJson.Append("}");


                }
                else
                {
                    // The client receives plain "-3" instead of JSON when no layout is saved.
                    strJson.Append("-3");
                }

            }
            else
            {
                strJson.Append("-3");
            }


            return strJson.ToString();

        }


        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                // Every read below is positional. ChildNodes[0] must be the root element, which
                // holds in the order gid, userid, create-time, columns, group-by, page. This
                // matches what GetUserSettingXml writes, with no XML declaration in front.
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEntities = new List<GridColumnEntity>();

                for (int i = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();


                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // A column element with only four children keeps the default VisibleState.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                    {
                        columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    }

                    columnEntities.Add(columnEntity);

                }

                gridEntity.Columns = columnEntities;

              

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first and page-pre second.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // A parse failure, such as a missing element or a non-numeric index, reaches the
                // caller as an exception and ends the request.
                throw ex;
            }

            return gridEntity;


 
        }

        //获取总记录数
        private int GetPageInfo()
        {
            LogDA mLogDA = new LogDA();
            StringBuilder strHtml = new StringBuilder();
            //获取总页数
            string strSQL1 = string.Format("SELECT COUNT(*) FROM op_sailingdateurl where 1=1 and TABLENAME='op_sailingdate' "+this.ViewState["hid_sel"].ToString().Trim());
            int pageTotal = mLogDA.GetPageTotal(strSQL1);
            return pageTotal;
        }

        private string GetLogContent(int tempShowPage,int tempCurPage)
        {
            LogDA mLogDA = new LogDA();
            StringBuilder strHtml = new StringBuilder();
            //获取分页记录数

            string strSQL = "";
            string strTOP = "";
            string strNOT = "";

            // Both the page size and the page number must be positive; otherwise the query below
            // returns an empty page.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 is simply the first N rows by AFFIXNAME, e.g. "top 20" for a page
                    // size of 20.
                    strSQL = string.Format(@"SELECT {0} GID,AFFIXNAME FROM op_sailingdateurl where 1=1 and TABLENAME='op_sailingdate' "+this.ViewState["hid_sel"].ToString().Trim()+@" ORDER BY AFFIXNAME", "top " + tempShowPage);
                }
                else //获取的记录内容
                {
                    // Later pages skip earlier rows with NOT IN. With a size of 20 and page 3, the
                    // 40 GIDs first by AFFIXNAME are excluded and the next 20 are taken. The
                    // filter is repeated in both the inner and the outer query.
                    strNOT = "top " + (tempShowPage * (tempCurPage - 1));
                    strTOP = "top " + tempShowPage;
                    strSQL = string.Format(@"SELECT GID,AFFIXNAME FROM (SELECT {1} * FROM op_sailingdateurl WHERE 1=1 and TABLENAME='op_sailingdate' and GID NOT IN (SELECT {0} GID FROM op_sailingdateurl where  1=1 and TABLENAME='op_sailingdate' "+this.ViewState["hid_sel"].ToString().Trim()+" ORDER BY AFFIXNAME ) "+this.ViewState["hid_sel"].ToString().Trim()+" ORDER BY AFFIXNAME) AS A ", strNOT, strTOP);
                }
            }
            else
            {
                // The condition is never true, so the table has the GID and AFFIXNAME columns but
                // no rows, and the output is {rows:[]}.
                strSQL = "SELECT GID,AFFIXNAME FROM op_sailingdateurl where 1<0 and TABLENAME='op_sailingdate'";
            
            }

            DataTable mDataTable = mLogDA.GetExcuteSql(strSQL).Tables[0];

            // Reorders or drops columns to match the user's saved layout before the JSON is built.
            DataTable tempDataTable = this.GetSqlDataIndex(mDataTable);

            #region 拼接JSON数据
            strHtml.Append("{");
            // The keys rows, id and data are unquoted, so the text is a JavaScript object literal
            // rather than strict JSON.
            strHtml.Append("rows:[");

            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                // Column 0, the GID, becomes the row id; the data array starts with a fixed "0"
                // followed by the remaining columns in order.
                strHtml.Append("{id:\"" + tempDataTable.Rows[i][0].ToString() + "\",");
                strHtml.Append("data:[");
                strHtml.Append("\"0\",");
                for (int j = 1; j < tempDataTable.Columns.Count; j++)
                {
                    if (j == tempDataTable.Columns.Count-1)
                    {
                        strHtml.Append("\"" + tempDataTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strHtml.Append("\"" + tempDataTable.Rows[i][j].ToString() + "\",");
                    }
                    
                }

                // Rows are separated by commas, with none after the last row.
                if (i == tempDataTable.Rows.Count - 1)
                {
                    strHtml.Append("]}");
                }
                else
                {
                    strHtml.Append("]},");
                }
            }

            strHtml.Append("]");
            strHtml.Append("}");
            #endregion

            return strHtml.ToString();
        }

        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA mLogDA = new LogDA();
            StringBuilder strHtml = new StringBuilder();
            StringBuilder strUser = new StringBuilder();
            StringBuilder strData = new StringBuilder();


            //获取总页数
            string strSQL1 = string.Format(@"SELECT COUNT(*) FROM op_sailingdateurl where 1=1 and TABLENAME='op_sailingdate' "+this.ViewState["hid_sel"].ToString().Trim());


            // COUNT(*) returns one row with one column, so the column loop below runs no times and
            // the result is {rows:[{id:"N",userdata:{},data:[]}]}, where N is the count.
            DataTable mDataTable = mLogDA.GetExcuteSql(strSQL1).Tables[0];


            #region 拼接JSON数据
            strHtml.Append("{");
            strHtml.Append("rows:[");

            for (int i = 0; i < mDataTable.Rows.Count; i++)
            {
                strHtml.Append("{id:\"" + mDataTable.Rows[i][0].ToString() + "\",");


                // Builds userdata as a column-name-to-value map in parallel with the plain data
                // array, using the same column range.
                strUser.Append("userdata:{");
                strData.Append("data:[");
                for (int j = 1; j < mDataTable.Columns.Count; j++)
                {
                    if (j == mDataTable.Columns.Count - 1)
                    {
                        strUser.Append("\"" + mDataTable.Columns[j].ColumnName + "\":\"" + mDataTable.Rows[i][j].ToString() + "\"");
                        strData.Append("\"" + mDataTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUser.Append("\"" + mDataTable.Columns[j].ColumnName + "\":\"" + mDataTable.Rows[i][j].ToString() + "\",");
                        strData.Append("\"" + mDataTable.Rows[i][j].ToString() + "\",");
                    }
                }


                strUser.Append("}");
                strData.Append("]");

                strHtml.Append(strUser.ToString() + ",");

                strHtml.Append(strData);

                if (i == mDataTable.Rows.Count - 1)
                {
                    strHtml.Append("}");
                }
                else
                {
                    strHtml.Append("},");
                }
            }

            strHtml.Append("]");
            strHtml.Append("}");
            #endregion

            return strHtml.ToString();
        }

        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA mUserSetting = new UserSettingDA();
            UserSettingEntity userSettingEntity = mUserSetting.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder strJson = new StringBuilder();
            DataTable dt = new DataTable();


            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int j = 0;
                    StringBuilder temp = new StringBuilder();
                    

                    // The first column, the GID, is always kept first so the row id stays at
                    // position 0; values are copied as strings and converted back to the column
                    // type on assignment.
                    dt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);


                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        dt.Rows.Add(dr);
                    }


                    // Layout columns are visited in Index order, as in GetUserSettingJson. Each
                    // one is matched by Name against the query columns after the first. Layout
                    // columns with no match are skipped, and query columns missing from the layout
                    // are dropped. For a query of GID and AFFIXNAME, a layout without AFFIXNAME
                    // leaves only GID, so each row carries just the "0" cell.
                    for (; gridEntity.Columns.Count > j; j++)
                    {

                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == j)
                            {
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(item.Name))
                                    {
                                        dt.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);

                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            
                                            //日期列为空值时不赋值
                                            if (tempTable.Columns[k].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[i][tempTable.Columns[k].ColumnName].ToString().Trim().Equals(""))
                                            {
                              
                                            }
                                            else
                                            {
                                                dt.Rows[i][tempTable.Columns[k].ColumnName] = tempTable.Rows[i][tempTable.Columns[k].ColumnName].ToString();
                                            }
                                
                                            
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
                    // With no usable saved layout, the query table is returned as it is, with
                    // every column in query order.
                    return tempTable;
                }

            }
            else
            {
                return tempTable;
            }


            return dt;
        }
        
        /// <summary>
        /// 获取要保存的配置
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument strGridEntity = new XmlDocument();

            // The element order here must match the positional reads in GetSettingXml; adding or
            // reordering elements would shift every index that GetSettingXml reads.
            XmlElement strRoot = strGridEntity.CreateElement("user-settings");

            XmlElement strGID = strGridEntity.CreateElement("gid");
            strGID.InnerText = gridEntity.GID;
            strRoot.AppendChild(strGID);

            XmlElement strUserID = strGridEntity.CreateElement("userid");
            strUserID.InnerText = gridEntity.UserID;
            strRoot.AppendChild(strUserID);

            XmlElement strCreateTime = strGridEntity.CreateElement("create-time");
            // The value is written with DateTime.ToString and read back by DateTime.Parse in
            // GetSettingXml.
            strCreateTime.InnerText = gridEntity.CreateTime.ToString();
            strRoot.AppendChild(strCreateTime);


            XmlElement strColumns = strGridEntity.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement strColumn = strGridEntity.CreateElement("column");

                XmlElement strName = strGridEntity.CreateElement("name");
                strName.InnerText = item.Name;
                strColumn.AppendChild(strName);

                XmlElement strDescription = strGridEntity.CreateElement("description");
                strDescription.InnerText = item.Description;
                strColumn.AppendChild(strDescription);

                XmlElement strIndex = strGridEntity.CreateElement("index");
                strIndex.InnerText = item.Index.ToString();
                strColumn.AppendChild(strIndex);

                XmlElement strWidth = strGridEntity.CreateElement("width");
                strWidth.InnerText = item.Width.ToString();
                strColumn.AppendChild(strWidth);

                // Visible is always written, so a saved layout always has five children per
                // column.
                XmlElement strVisible = strGridEntity.CreateElement("visible");
                strVisible.InnerText = item.VisibleState.ToString();
                strColumn.AppendChild(strVisible);

                strColumns.AppendChild(strColumn);

            }
            strRoot.AppendChild(strColumns);


            XmlElement strGroupBy = strGridEntity.CreateElement("group-by");
            strGroupBy.InnerText = gridEntity.GroupBy;
            strRoot.AppendChild(strGroupBy);

            XmlElement strPage = strGridEntity.CreateElement("page");
            XmlElement strPageDefault = strGridEntity.CreateElement("page-default");
            strPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            strPage.AppendChild(strPageDefault);
            XmlElement strPagePre = strGridEntity.CreateElement("page-pre");
            strPagePre.InnerText = gridEntity.PagePreCount.ToString();
            strPage.AppendChild(strPagePre);

            strRoot.AppendChild(strPage);


            // No XML declaration is added, so the root is ChildNodes[0] when GetSettingXml reads
            // the stored OuterXml back.
            strGridEntity.AppendChild(strRoot);


            return strGridEntity;
        }



    }
}

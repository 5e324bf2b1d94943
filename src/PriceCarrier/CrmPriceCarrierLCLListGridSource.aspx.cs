/*
 * Returns text for a client-side grid of LCL rows from crm_price_carrier, one output per GET
 * request as chosen by the handle query value. The outputs are: setting (the saved column layout),
 * page (a count), list (one page of rows), rename (changes a saved column caption) and excel (the
 * export query text). Page_Load first builds two WHERE fragments that every query appends after
 * TYPE='LCL': strRange, from the user's visibility range, and ViewState "hid_sel", from the filter
 * query values. Saved grid settings are stored as XML. GetUserSettingXml writes it, and
 * GetSettingXml reads it back by child position, so the two must keep the same element order.
 * GetSqlDataIndex uses those settings to put the fetched columns in the user's chosen order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;

using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierLCLListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// This type key, together with the user ID, selects the saved settings row in every
        /// GetUserSettingByUserIDType call.
        /// </summary>
        string strType = "31";
        /// <summary>
        /// Becomes a WHERE fragment that starts with " and ". An empty value means no range
        /// restriction.
        /// </summary>
        string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Used to pass unescaped filter values through UTF-16 bytes and back.
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// Page numbers from cur_page start at 1. Both values default to 0, and then GetLogContent
        /// returns no rows.
        /// </summary>
        private int iCurrentPage=0;// 当前页
        private int iShowPage=0;// 显示行数
        private string strHandle;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// These captions are filled only for the rename handle.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();

            }
            else
            {

                Server.Transfer("~/Error/FriendError.aspx");
                return;

            }

            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }            
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }

            //0:所有人
            //1:同公司  2.同部门  3.自己+权限内其他人员  4.仅自己

            strRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modCrmPriceCarrierList");
            // Range codes become fragments. Code 0 gives an empty fragment. Codes 1, 2 and 3 give
            // "GID in(...)", with the text returned by RangeDA placed directly inside the
            // parentheses. Code 4 and any unknown code give " and 1<0", which is always false, so
            // no rows are listed or counted.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else
            {
                if (strRange.Trim().Equals("1"))
                {
                    strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListCompany(this.strUserID.Trim()) + ")";
                }
                else
                {
                    if (strRange.Trim().Equals("2"))
                    {
                        strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListDEPT(this.strUserID.Trim()) + ")";
                    }
                    else
                    {
                        if (strRange.Trim().Equals("3"))
                        {
                            strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListPerson(this.strUserID.Trim()) + ")";
                        }
                        else
                        {
                            if (strRange.Trim().Equals("4"))
                            {
                                strRange = " and 1<0";
                            }
                            else
                            {
                                strRange = " and 1<0";
                            }
                        }
                    }
                }
            }           

            if (Request.QueryString["handle"] != null)
            {
                // The handle is trimmed and lowercased here, so the comparisons below do not
                // depend on case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a missing number or on non-numeric text in cur_page or
                // show_page.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter fragment is rebuilt from the query string on every request, so only the
            // current request's filters apply.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim()!="")
            {
                string car = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and carrier='" + car.Replace("'", "''") + "'";
            }
            if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
            {
                string podload = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and podload='" + podload.Replace("'", "''") + "'";
            }
            if (Request.QueryString["destination"] != null && Request.QueryString["destination"].ToString().Trim() != "")
            {
                string destination = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and destination='" + destination.Replace("'", "''") + "'";
            }            
            if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
            {
                string lane = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lane='" + lane.Replace("'", "''") + "'";
            }
            //锁定
            if (Request.QueryString["lockflag"] != null && Request.QueryString["lockflag"].ToString().Trim() != "")
            {
                string lockflag = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lockflag"].ToString().Trim())));
                // The lockflag value "9" adds no condition, so rows of every lock state are
                // listed. Any other value is matched exactly.
                if (!lockflag.Trim().Equals("9"))
                {
                    this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lockflag='" + lockflag.Replace("'", "''") + "'";
                }
            }

            string sTmp = "";
            if (strHandle != null)
            {
                switch (strHandle)
                {
                    case "list":
                        if (iCurrentPage <= 0 && iShowPage < 0)
                        {
                            sTmp = "-2";
                        }
                        break;
                    default:
                        break;
                }
            }


            if (strHandle != null)
            {
                // The handles are tested with separate ifs, but each value is a different string,
                // so at most one output is written per request.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    //加载用户设置
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    //加载页数
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    //加载用户信息列表
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both captions are required. Without them the response is "-1". With them it
                    // is the integer returned by UpdateColumnHeader.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null )
                    {
                        UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("excel")) {
                    string strSql = "";

                    // Uses the same range, filters and ETD DESC order as the list, but without
                    // GID. The LOCKFLAG and ISISSUE values 'True' and 'False' are mapped to yes or
                    // no text, and CORPID is replaced by the company name. The SQL text itself is
                    // written to the response.
                    strSql = "SELECT LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),"
                            + "ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),"
                            + "LANE,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,"
                            + "CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) "
                            + "FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";

                    Response.Write(strSql);
                }
            }
            else
            {
                sTmp = "-1";
            }
        }
        /// <summary>
        /// Renames the first saved column whose Description equals the old caption, rebuilds the
        /// whole settings XML and saves it. It returns UpdateUserSetting's result, or -3 when there
        /// is no settings row or its GID is null. If no caption matches, the unchanged settings are
        /// still saved.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int intReturn = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            Models.UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID,strType);
            GridEntity gridEntity = null;
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                    {
                        if (gridColumn.Description.Equals(tempOldHeader))
                        {
                            gridColumn.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The XML is rebuilt from the entity, not edited in place, so the element
                    // order always follows GetUserSettingXml.
                    userSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    intReturn = userSettingDA.UpdateUserSetting(userSetting);
                }
                else
                {
                    intReturn = -3;
                }
            }
            else
            {
                intReturn = -3;
            }
            return intReturn;
        }


        /// <summary>
        /// Builds {"show":PagePreCount,"columns":[...]}, with each column giving its name,
        /// description, index, width and visible state. The result is "-3" when no settings exist.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            Models.UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID,strType);

            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);

                    //xml转换为json串格式

                    sb.Append("{");
                    sb.Append("\"show\":" + gridEntity.PagePreCount.ToString() + ",");
                    sb.Append("\"columns\":");
                    int i = 0;

                    StringBuilder sbJ = new StringBuilder();

                    // Outputs columns in order of Index from 0 to Count-1, taking the first column
                    // that has each index. Example: Indexes 2, 0, 1 give the order 0, 1, 2. An
                    // index with no column is skipped, and a column with Index >= Count is never
                    // output.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gc in gridEntity.Columns)
                        {
                            if (gc.Index == i)
                            {
                                StringBuilder sbC = new StringBuilder();
                                sbC.Append("{\"name\":\"" + gc.Name + "\",");
                                sbC.Append("\"description\":\"" + gc.Description + "\",");
                                sbC.Append("\"index\":" + gc.Index.ToString() + ",");
                                sbC.Append("\"width\":" + gc.Width.ToString() + ",");
                                sbC.Append("\"visible\":" + gc.VisibleState.ToString() + "");
                                sbJ.Append(sbC.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strJ = sbJ.ToString().Trim();
                    // Removes the trailing comma left by the last column. If no column matched,
                    // the array is "[]".
                    if (strJ.EndsWith(","))
                    {
                        strJ = strJ.Substring(0, strJ.Length - 1);
                    }
                    strJ = "[" + strJ + "]";
                    sb.Append(strJ);

                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");//加载用户设置失败
                }
            }
            else
            {
                sb.Append("-3");//加载用户设置失败
            }
            return sb.ToString();
        }
        /// <summary>
        /// Reads by child position, not by element name. The root's children are: 0 gid, 1 userid,
        /// 2 create-time, 3 columns, 4 group-by, and 5 page, which holds page-default and page-pre.
        /// Each column holds name, description, index, width and an optional visible.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // ChildNodes[0] is taken as the root. This holds while the stored text begins with
                // the root element, as GetUserSettingXml writes it with no declaration.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();//Guid
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();//Userid
                // DateTime.Parse uses the current culture, the same culture that the ToString in
                // GetUserSettingXml uses.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());//Create-time
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                int i = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int j = 0; j < i; j++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // visible is read only when a fifth child exists. Otherwise VisibleState keeps
                    // the default value of GridColumnEntity.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                    {
                        gridColumn.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    }
                    list.Add(gridColumn);
                }
                gridEntity.Columns = list;

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or index error goes back to the caller, so a malformed settings XML
                // fails the whole request.
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 返回日志页数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Builds a COUNT(*) over the same range and filter fragments as the list query and
            // returns whatever LogDA.GetPageTotal gives for it.
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();

            string strSQL = string.Format(@"SELECT COUNT(*) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim());
            int intPageTotal = logDA.GetPageTotal(strSQL);

            return intPageTotal;
        }


        /// <summary>
        /// 获取日志文件内容
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Returns one page of rows as a JavaScript object literal with unquoted keys:
            // {rows:[{id:"GID",data:[...]}, ...]}.
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();

            string strSQL = "";
            string skipTop = "";
            string pageTop = "";
            // Page 1 uses TOP n ordered by ETD DESC. A later page p leaves out the first n*(p-1)
            // GIDs in that order with NOT IN, then takes TOP n of the rest. Example: n=20 and p=3
            // skip 40 rows and return rows 41 to 60.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSQL = string.Format(@"SELECT {0} GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC", "top " + tempShowPage);
                }
                else
                {
                    //进行分页用
                    skipTop = "top " + (tempShowPage * (tempCurPage - 1)) + "";
                    pageTop = "top " + tempShowPage + "";

                    // {0} becomes the skip TOP and {1} becomes the page TOP. The same range and
                    // filters appear in both the inner and the outer query, so both count the same
                    // rows.
                    strSQL = string.Format(@"SELECT GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM (SELECT {1} * FROM crm_price_carrier WHERE GID NOT IN (SELECT {0} GID FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='LCL'" + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ", skipTop, pageTop);
                }
            }
            else
            {
                // If the page size or the page number is 0 or less, this always-false query
                // returns the usual columns with no rows, so the output is {rows:[]}.
                strSQL = @"SELECT GID,LOCKFLAG=(case LOCKFLAG when 'True' then '是' when 'False' then '否' end),ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where 1<0";
            }

            DataTable dataTableTemp = logDA.GetExcuteSql(strSQL).Tables[0];

            //按设置中字段排列顺序调整列
            DataTable dataTable = GetSqlDataIndex(dataTableTemp);


            sb.Append("{");
            sb.Append("rows:[");
            for (int tempRow = 0; tempRow < dataTable.Rows.Count; tempRow++)
            {
                // The row id is column 0, the GID, because GetSqlDataIndex keeps GID first. The
                // first data cell is written as the literal "0", not as the GID.
                sb.Append("{id:\"" + dataTable.Rows[tempRow][0].ToString() + "\",");
                sb.Append("data:[");
                for (int tempCol = 0; tempCol < dataTable.Columns.Count; tempCol++)
                {
                    string strTemp = dataTable.Rows[tempRow][tempCol].ToString();
                    // Backslashes are escaped before quotes so that the added escapes are not
                    // doubled. Example: a"b\ becomes a\"b\\. CRLF is replaced before LF, otherwise
                    // a stray \r would remain.
                    strTemp = strTemp.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    //由于存在换行将造成数据混乱，必须去掉换行
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");

                    if (tempCol==0)
                    {
                        sb.Append("\"0\",");
                    }
                    else
                    {
                        if (tempCol == dataTable.Columns.Count - 1)
                        {
                            sb.Append("\"" + strTemp + "\"");
                        }
                        else
                        {
                            sb.Append("\"" + strTemp + "\",");
                        }
                    }


                    
                }

                if (tempRow == dataTable.Rows.Count - 1)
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


        /// <summary>
        /// //获取数据列表
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            // Runs the same filtered COUNT(*) as GetPageInfo, so the table has one row with one
            // column. Each row's column 0 becomes id, and columns 1 onward appear twice: once as
            // name-value pairs in userdata and once as a positional data array.
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            StringBuilder sbName = new StringBuilder();
            StringBuilder sbValue = new StringBuilder();

            string strSQL = string.Format(@"SELECT COUNT(*) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim());
            DataTable dataTable = logDA.GetExcuteSql(strSQL).Tables[0];

            sb.Append("{");
            sb.Append("rows:[");
            for (int tempRow = 0; tempRow < dataTable.Rows.Count; tempRow++)
            {
                sb.Append("{id:\"" + dataTable.Rows[tempRow][0].ToString() + "\",");

                sbName.Append("userdata:{");
                sbValue.Append("data:[");
                for (int tempCol = 1; tempCol < dataTable.Columns.Count; tempCol++)
                {
                    if (tempCol == dataTable.Columns.Count - 1)
                    {
                        sbName.Append("\"" + dataTable.Columns[tempCol].ColumnName + "\":\"" + dataTable.Rows[tempRow][tempCol].ToString() + "\"");
                        sbValue.Append("\"" + dataTable.Rows[tempRow][tempCol].ToString() + "\"");
                    }
                    else
                    {
                        sbName.Append("\"" + dataTable.Columns[tempCol].ColumnName + "\":\"" + dataTable.Rows[tempRow][tempCol].ToString() + "\",");
                        sbValue.Append("\"" + dataTable.Rows[tempRow][tempCol].ToString() + "\",");
                    }
                }
                sbName.Append("}");
                sbValue.Append("]");

                sb.Append(sbName.ToString() + ",");
                sb.Append(sbValue);

                if (tempRow == dataTable.Rows.Count - 1)
                {
                    sb.Append("}");
                }
                else
                {
                    sb.Append("},");
                }
            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }


        /// <summary>
        /// //按列显示次序的索引进行DataTable中列的顺序的调整
        /// </summary>
        /// <param name="tempTable">传入的dataTable</param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Without saved settings the input table is returned unchanged. Otherwise a new table
            // is built with column 0 first. Each setting column, taken in Index order, is then
            // matched by Name against input columns 1 onward. Columns that appear on only one side
            // are dropped. Example: CARRIER at index 0 and LANE at index 1 give GID, CARRIER,
            // LANE.
            UserSettingDA userSettingDA = new UserSettingDA();
            Models.UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            DataTable dataTable = new DataTable();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);

                    int i = 0;
                    StringBuilder sbJ = new StringBuilder();

                    dataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int tempRow = 0; tempRow < tempTable.Rows.Count; tempRow++)
                    {
                        DataRow newDataRow = dataTable.NewRow();
                        // Every value is copied as a string. The new column keeps the original
                        // type, and the DataTable converts the string back to that type on
                        // assignment.
                        newDataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[tempRow][tempTable.Columns[0].ColumnName].ToString();
                        dataTable.Rows.Add(newDataRow);
                    }

                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gc in gridEntity.Columns)
                        {
                            if (gc.Index == i)
                            {
                                for (int tempSerachCol = 1; tempSerachCol < tempTable.Columns.Count; tempSerachCol++)
                                {
                                    if (tempTable.Columns[tempSerachCol].ColumnName.Equals(gc.Name))
                                    {
                                        dataTable.Columns.Add(tempTable.Columns[tempSerachCol].ColumnName, tempTable.Columns[tempSerachCol].DataType);
                                        for (int tempRow = 0; tempRow < tempTable.Rows.Count; tempRow++)
                                        {
                                            // Empty DateTime values are skipped and stay DBNull,
                                            // because an empty string would not convert to a
                                            // DateTime column.
                                            if (tempTable.Columns[tempSerachCol].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[tempRow][tempTable.Columns[tempSerachCol].ColumnName].ToString().Trim().Equals(""))
                                            {

                                            }
                                            else
                                            {
                                                dataTable.Rows[tempRow][tempTable.Columns[tempSerachCol].ColumnName] = tempTable.Rows[tempRow][tempTable.Columns[tempSerachCol].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                // Only the first setting column with index i is used, matching the
                                // order used by GetUserSettingJson.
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

            return dataTable;
        }


        /// <summary>
        /// 获取用户设置Xml文件内容
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the user-settings root with its children in exactly the order GetSettingXml
            // reads them by position. visible is always written, so a reloaded column always has
            // five children. No XML declaration is added, so ChildNodes[0] is the root when the
            // text is loaded again.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlRoot = xmlDoc.CreateElement("user-settings");
            XmlElement xmlGuid = xmlDoc.CreateElement("gid");
            xmlGuid.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(xmlGuid);
            XmlElement xmlUserID = xmlDoc.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(xmlUserID);
            XmlElement xmlCreateTime = xmlDoc.CreateElement("create-time");
            // ToString uses the current culture, which the DateTime.Parse in GetSettingXml
            // expects.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(xmlCreateTime);

            XmlElement xmlColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumn in gridEntity.Columns)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("column");
                #region 元素
                XmlElement xmlName = xmlDoc.CreateElement("name");
                xmlName.InnerText = gridColumn.Name;
                xmlColumn.AppendChild(xmlName);
                XmlElement xmlDescription = xmlDoc.CreateElement("description");
                xmlDescription.InnerText = gridColumn.Description;
                xmlColumn.AppendChild(xmlDescription);
                XmlElement xmlIndex = xmlDoc.CreateElement("index");
                xmlIndex.InnerText = gridColumn.Index.ToString();
                xmlColumn.AppendChild(xmlIndex);
                XmlElement xmlWidth = xmlDoc.CreateElement("width");
                xmlWidth.InnerText = gridColumn.Width.ToString();
                xmlColumn.AppendChild(xmlWidth);
                XmlElement xmlVisible = xmlDoc.CreateElement("visible");
                xmlVisible.InnerText = gridColumn.VisibleState.ToString();
                xmlColumn.AppendChild(xmlVisible);
                #endregion 元素
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlRoot.AppendChild(xmlColumns);
            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(xmlGroupBy);
            XmlElement xmlPage = xmlDoc.CreateElement("page");
            XmlElement xmlPageDefault = xmlDoc.CreateElement("page-default");
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlPageDefault);
            XmlElement xmlPagePre = xmlDoc.CreateElement("page-pre");
            xmlPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPagePre);
            xmlRoot.AppendChild(xmlPage);
            xmlDoc.AppendChild(xmlRoot);

            return xmlDoc;
        }
    }
}

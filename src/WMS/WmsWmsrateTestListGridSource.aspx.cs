/*
 * Answers a grid page's AJAX requests, choosing the action from the "handle" query value. It can
 * return the user's saved grid layout as JSON, rename a column header, count rows, rebuild and
 * page a per-user storage-fee working table, or return SQL text for Excel export. The "list"
 * action first reads filters from the "search" query value. It then deletes the caller's earlier
 * rows from wms_wmsrate_test and wms_rate_detail, recomputes receivable and payable storage fees
 * for every in-stock record inside one transaction, and finally selects one page of the
 * regenerated rows. Grid layouts are stored as XML per user and setting type; GetSettingXml reads
 * that XML by position and GetUserSettingXml writes it back in the same element order. The session
 * user and company scope every query, so both must be in session before any handle runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text.RegularExpressions;
using WebSqlHelper;

namespace CalbeRo.WMS
{
    public partial class WmsWmsrateTestListGridSource : System.Web.UI.Page
    {

        /// <summary>
        /// Page number taken from cur_page; it stays 0 when absent, and GetLogContent then selects
        /// with a false condition and returns no rows.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page taken from show_page; it is used with iCurrentPage to build the TOP and
        /// NOT IN paging in GetLogContent.
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// Trimmed, lower-cased action name from the "handle" query value; when it is null, nothing
        /// is written to the response.
        /// </summary>
        private String strHandle;
        /// <summary>
        /// Old and new header texts for the "rename" action, decoded from their query values before
        /// UpdateColumnHeader runs.
        /// </summary>
        private String strOldHeader;
        private String strNewHeader;

        /// <summary>
        /// Session user id; it filters wms_wmsrate_test by CREATEUSER and selects the saved grid
        /// setting, so every query is specific to one user.
        /// </summary>
        private String strUserID;
        /// <summary>
        /// Session company id; it is written to and filtered on the CORPID2 column together with
        /// the user id.
        /// </summary>
        private String strCompanyID;
        /// <summary>
        /// Session display name, passed to getWmsRate for each fee calculation.
        /// </summary>
        private String strShowName;
        private String strDeptName;
        /// <summary>
        /// Setting type key passed to every GetUserSettingByUserIDType call, so all three
        /// grid-setting methods read the same saved layout.
        /// </summary>
        String strType = "51";

        /// <summary>
        /// Data-access helper whose getDigit call is used only to round the CBM storage fee total.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();


        public String strgids="";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is copied only when present; a missing key leaves the field null,
            // and a null string concatenates as empty text, so the SQL then compares against ''.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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
                // Normalising here makes every handle comparison below case-insensitive, so "LIST"
                // and "list" take the same path.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page or show_page, which aborts the
                // request before any handle runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // hid_sel is reset on every request and holds the decoded search text that
            // GetLogContent parses later in the same request.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["search"] != null && Request.QueryString["search"].ToString().Trim() != "")
            {
                UnicodeEncoding unicode = new UnicodeEncoding();
                this.ViewState["hid_sel"] = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }
     
           

            String strResult = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResult = "-2";
                    }
                }

                // The handle checks are separate if statements rather than an else chain, but the
                // values are distinct, so at most one of them writes a response.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the caller's row count as plain text; the count reflects the rows
                    // produced by the most recent "list" request.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                    {
                        // The show-page value goes first to match GetLogContent's parameter order;
                        // this call both regenerates the working table and returns the requested
                        // page.
                        Response.Write(GetLogContent(iShowPage, iCurrentPage));
                    }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both header values are required; if either is missing, "-1" is written, and
                    // otherwise UpdateColumnHeader's integer result is written.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }

                }

                if (strHandle.Trim().ToLower().Equals("setexcel"))
                {
                    // The three export handles return SQL text rather than data: the summary rows,
                    // then receivable (FEETYPE 1) and payable (FEETYPE 2) rate details.
                    Response.Write(GetExcelSQL());
                }
                if (strHandle.Trim().ToLower().Equals("setexcel2"))
                {
                    Response.Write(GetExcelSQL2());
                }
                if (strHandle.Trim().ToLower().Equals("setexcel3"))
                {
                    Response.Write(GetExcelSQL3());
                }
            }
            else
            {
                strResult = "-1";
            }



            
        }

        //修改表头
        private int UpdateColumnHeader(String tempOldHeader, String tempNewHeader)
        {
            // Returns UpdateColumnHeader's result from the data layer, or -3 when the user has no
            // saved setting or the setting has no GID.
            int intResult = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            //修改表头
            if (userSettingEntity != null)
            {
                //存在表格设置
                if (userSettingEntity.GID != null)
                {
                    // GetSettingXml rethrows any parse failure, so malformed saved XML ends the
                    // request with an exception instead of a result code.
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        // Only the first column whose description matches exactly (case-sensitive)
                        // is renamed; if nothing matches, the setting is still saved,
                        // re-serialised but otherwise unchanged.
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The edited entity is serialised by GetUserSettingXml, whose element order is
                    // the one GetSettingXml reads back by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    intResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    intResult = -3;
                }
            }
            else
            {
                intResult = -3;
            }

            return intResult;

        }

        //获取用户设置
        private String GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]} from the saved layout, or returns the
            // text "-3" when there is no setting or no GID.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            StringBuilder strSettingString = new StringBuilder();
            //存在用户个性化表格设置
            if (userSettingEntity != null)
            {
                //存在表格设置
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    strSettingString.Append("{");
                    strSettingString.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    strSettingString.Append("\"columns\":");

                    int intCount = 0;
                    StringBuilder sb = new StringBuilder();
                    // Columns are emitted in Index order: for each intCount from 0 to Count-1, the
                    // first column with that Index is written. For example, indexes 2,0,1 come out
                    // as 0,1,2, while indexes 0,2,5 over three columns emit only 0 and 2, because
                    // the loop stops before reaching 5.
                    while (gridEntity.Columns.Count > intCount)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == intCount)
                            {
                                StringBuilder strSetting = new StringBuilder();
                                strSetting.Append("{\"name\":\"" + gridColumnEntity.Name + "\",");
                                // Only the description is JavaScript-escaped; name, index, width
                                // and visible are written as they are.
                                strSetting.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                strSetting.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                strSetting.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                strSetting.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());
                                sb.Append(strSetting.ToString() + "},");
                                break;
                            }


                        }

                        intCount++;
                    }

                    String searchString = sb.ToString().Trim();
                    // Removes the trailing comma left by the loop; when no column matched, the
                    // array becomes "[]".
                    if (searchString.EndsWith(","))
                    {
                        searchString = searchString.Substring(0, searchString.Length - 1);
                    }

                    searchString = "[" + searchString + "]";

                    strSettingString.Append(searchString);
                    strSettingString.Append("}");
                }
                else
                {
                    strSettingString.Append("-3");
                }


            }
            else//系统默认表格设置
            {

                strSettingString.Append("-3");

            }



            return strSettingString.ToString();
        }

        //获取 xml
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the XML strictly by child position, not by element name: under the root,
            // positions 0–5 are GID, userid, create-time, columns, group-by and page. This
            // requires the root element to be the document's first child node.
            XmlDocument xmldom = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmldom.LoadXml(strXml);
                gridEntity.GID = xmldom.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmldom.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, and GetUserSettingXml writes this value
                // with DateTime.ToString(), so reading it back depends on both running under the
                // same culture.
                gridEntity.CreateTime = DateTime.Parse(xmldom.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //载入所有列
                IList<GridColumnEntity> columnEntList = new List<GridColumnEntity>();
                // Each column node is read by position as name, description, index and width; any
                // later child of a column is not read.
                int intCount = xmldom.ChildNodes[0].ChildNodes[3].ChildNodes.Count, intIndex = 0;
                while (intCount > intIndex)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmldom.ChildNodes[0].ChildNodes[3].ChildNodes[intIndex].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmldom.ChildNodes[0].ChildNodes[3].ChildNodes[intIndex].ChildNodes[1].InnerText.Trim();
                    // Int32.Parse throws on a non-numeric index or width; the catch below passes
                    // that exception on to the caller.
                    columnEntity.Index = Int32.Parse(xmldom.ChildNodes[0].ChildNodes[3].ChildNodes[intIndex].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = Int32.Parse(xmldom.ChildNodes[0].ChildNodes[3].ChildNodes[intIndex].ChildNodes[3].InnerText.Trim());
                    columnEntList.Add(columnEntity);
                    intIndex = intIndex + 1;
                }

                gridEntity.Columns = columnEntList;
                gridEntity.GroupBy = xmldom.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xmldom.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmldom.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {

                // Any parse or indexing failure is passed to the caller, so callers never receive
                // a half-filled entity.
                throw ex;
            }



            return gridEntity;
        }




        //获取分页基础信息
        private int GetPageInfo()
        {
            // Counts the rows in the working table that belong to the current user and company,
            // using LogDA's GetPageTotal.
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();

            String strSqlText = " SELECT COUNT(*) FROM wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "'";

           
           
            int intTotal = logDA.GetPageTotal(strSqlText);




            return intTotal;
        }

        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // First rebuilds the caller's working rows inside one transaction, then selects one
            // page of them and writes the page as a rows/id/data object for the grid.
            CalbeRo.EntityDA.WmsFeeCodeDA wmsFeeCodeDA = new CalbeRo.EntityDA.WmsFeeCodeDA();

            DataTable dtLog = null;

            // 页面显示内容
            StringBuilder sb = new StringBuilder();

            String customSearch = "";

            String feeSearch = "";
            String _sql = "";

            Boolean blOut = false;

            // Holds the decoded search text set in Page_Load, for example
            // {"cus":"ABC","isout":"true"}.
            String selectSearch = this.ViewState["hid_sel"].ToString().Trim();


            if (this.ViewState["hid_sel"].ToString().Trim() != null)
            {
                // An empty search leaves every filter blank and _sql empty; the rebuild below
                // still runs.
                if (!this.ViewState["hid_sel"].ToString().Trim().Equals(""))
                {
                    string temp_json = selectSearch;
                    // Removing braces and brackets and then splitting on commas and colons reduces
                    // the search JSON to name/value pairs; a value that itself contains a comma or
                    // colon is cut at that character.
                    temp_json = temp_json.Replace("{", "");
                    temp_json = temp_json.Replace("}", "");
                    temp_json = temp_json.Replace("[", "");
                    temp_json = temp_json.Replace("]", "");

                    foreach (String param in temp_json.Split(','))
                    {
                        String[] paramArray = param.Split(':');
                        // A pair whose value is empty after removing quotes is ignored, so blank
                        // form fields add no condition.
                        if (paramArray.Length > 1 && !paramArray[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (paramArray[0].Replace("\"", ""))
                            {
                                // cus filters on an exact customer name, while blno and customno
                                // use contains matches; single quotes in the values are doubled
                                // before they go into the SQL.
                                case "cus":
                                    customSearch += " and w.CUSTOMERNAME = '" +
                                       paramArray[1].Replace("\"", "").Replace("'", "''") + "' ";
                                    break;
                                case "blno":
                                    customSearch += " AND w.BLNO like '%" +
                                       paramArray[1].Replace("\"", "").Replace("'", "''") + "%' ";
                                    break;
                                case "customno":
                                    customSearch += " AND w.CUSTOMNO like '%" +
                                       paramArray[1].Replace("\"", "").Replace("'", "''") + "%' ";
                                    break;
                                case "outdate":
                                    // The outdate value becomes the billing end date used in every
                                    // DATEDIFF, date comparison and OUTDATE column below; when
                                    // absent, it stays empty.
                                    _sql = paramArray[1].Replace("\"", "").Replace("'", "''");
                                    break;
                                case "isout":
                                    // bool.Parse accepts only true or false (case-insensitive) and
                                    // throws on anything else.
                                    blOut = bool.Parse(paramArray[1].Replace("\"", ""));
                                    break;


                            }
                        }
                    }
                }
            }
            else
            {
                customSearch += " and 1<0 ";
            }

            if (this.ViewState["hid_sel"].ToString().Trim() != null)
            {
                // One local transaction covers the deletes, the reads, every getWmsRate call and
                // every insert, so the working table is rebuilt as a single unit.
                using (var _scope = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                {
                    int reintId = 0;
                    try
                    {
                        int result = 0;

                        String strsql = "";
                        //清空数据
                        strsql = "delete from wms_rate_detail where ASSOCIATEDNO in (select GID from wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "')";
                        result = SqlHelper.ExecuteNonQuery(_scope, CommandType.Text, strsql);
                        if (result < 0)
                        {
                            _scope.Rollback();
                            reintId = -3;
                        }
                        strsql = "delete from wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "'";
                        result = SqlHelper.ExecuteNonQuery(_scope, CommandType.Text, strsql);
                        if (result < 0)
                        {
                            _scope.Rollback();
                            reintId = -3;
                        }
                        // Selects non-CBM wms records that are in stock and entered on or before
                        // the end date. WMSDAYS counts days inclusively: entered on day 1 with an
                        // end date of day 10 gives 9+1 = 10. A null start billing date falls back
                        // to WMSDATE.
                        strsql = "select GID,CUSTOMERNAME,STORAGENAME,BLNO,GOODSSTOCK,WMSDAYS,WMSDATE,isnull(STARTBILLINGDATE,WMSDATE) as STARTBILLINGDATE,isnull(STARTBILLINGDATEAP,WMSDATE) as STARTBILLINGDATEAP, ENDBILLINGDATE  from " +
                            "(SELECT *,(DATEDIFF(day, convert(char(10),WMSDATE,120), '" + _sql + "') + 1) as WMSDAYS, '2013-12-07' ENDBILLINGDATE FROM wms as w where isnull(ISDELETE,0)=0 and isnull(GOODSSTOCK,0)>0 and convert(char(10),WMSDATE,120)<=convert(char(10),'" + _sql + "',120) and CHARGEUNIT<>'CBM' " + feeSearch + " " + customSearch + " ) as a " +
                            "where 1=1 " +
                            "ORDER BY CUSTOMERNAME,BLNO ";
                        DataSet dswms = SqlHelper.ExecuteQueryDataset(_scope, CommandType.Text, strsql);

                        Decimal feeAR = 0;
                        Decimal feeAR2 = 0;
                        Decimal storageAR = 0;
                        Decimal storageAP = 0;
                        int intallday = 0;
                        int intallday2 = 0;
                        Decimal Goodsstock = 0;

                        CalbeRo.EntityDA.WmsOutDetailDA wmsrateDA = new CalbeRo.EntityDA.WmsOutDetailDA();
                        String msg = "";
                        String[] info;
                        if (dswms != null)
                        {
                            // Each record is priced twice: receivable using fee type 1 and the
                            // customer name, then payable using fee type 2 and the storage name.
                            foreach (DataRow drws in dswms.Tables[0].Rows)
                            {
                                feeAR = 0;
                                feeAR2 = 0;
                                storageAR = 0;
                                intallday = 0;
                                intallday2 = 0;
                                storageAP = 0;

                                Goodsstock = Decimal.Parse(drws["GOODSSTOCK"].ToString().Trim());

                                // getWmsRate returns text that is split on a full-width comma: the
                                // first part is the fee amount and the second is the charged days,
                                // so "120.50，30" gives 120.50 and 30. Fewer than two parts throws
                                // and rolls back the transaction.
                                msg = wmsrateDA.getWmsRate(_scope, drws["STARTBILLINGDATE"].ToString().Trim(), _sql.Trim(), drws["GID"].ToString().Trim(), drws["CUSTOMERNAME"].ToString().Trim(), Goodsstock, drws["GID"].ToString().Trim(), 1, strUserID, strShowName, "现有库存计算应收仓储费", true, false);
                                info = msg.Trim().Split(new String[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                                storageAR = Decimal.Parse(info[0].ToString());
                                feeAR += storageAR;
                                intallday += Int32.Parse(info[1].ToString());


                                msg = wmsrateDA.getWmsRate(_scope, drws["STARTBILLINGDATEAP"].ToString().Trim(), _sql.Trim(), drws["GID"].ToString().Trim(), drws["STORAGENAME"].ToString().Trim(), Goodsstock, drws["GID"].ToString().Trim(), 2, strUserID, strShowName, "现有库存计算应付仓储费", true, false);
                                info = msg.Trim().Split(new String[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                                storageAP = Decimal.Parse(info[0].ToString());
                                feeAR2 += storageAR;
                                intallday2 += Int32.Parse(info[1].ToString());


                                // Copies the same wms row, keeping its GID, together with the
                                // computed days and fees and the caller's user and company. The
                                // repeated filters plus the GID match should insert exactly one
                                // row, which the check below compares against.
                                strsql = "insert into wms_wmsrate_test(GID,WMSNO,INDATE,OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME," +
                                    "GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSPACKSTOCK,GOODSRKSL,GOODSSTOCK,ARFEE,APFEE,MODIFIEDUSER,MODIFIEDTIME,ISLOCK,CORPID,CUSTOMNO,WMSDAYS," +
                                    "FEEDAYS,GOODSOUTFEE,FEEDAYSAP,GOODSOUTFEEAP,ISWMSOUT,CREATEUSER,CREATETIME,CORPID2,STARTBILLINGDATE,STARTBILLINGDATEAP) " +
                                " select GID,WMSNO,convert(char(10),WMSDATE,120) INDATE,'" + _sql + "' OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME," +
                                "GOODSMODEL,CHARGEUNIT,isnull(GOODSPACK,0) as GOODSPACK,isnull(GOODSPACKSTOCK,0) as GOODSPACKSTOCK,isnull(GOODSRKSL,0) as GOODSRKSL,isnull(GOODSSTOCK,0) as GOODSSTOCK,isnull(ARFEE,0) as ARFEE,isnull(APFEE,0) as APFEE," +
                                "(SELECT top 1 SHOWNAME FROM [user] WHERE GID = w.MODIFIEDUSER) AS MODIFIEDUSER,getdate() as MODIFIEDTIME,ISLOCK,CORPID,CUSTOMNO,(DATEDIFF(day, convert(char(10),WMSDATE,120), '" + _sql + "') + 1) as WMSDAYS,"+intallday+" AS FEEDAYS," + storageAR + " as GOODSOUTFEE," +
                                intallday2 +
                                " AS FEEDAYSAP," + storageAP + " as GOODSOUTFEEAP,0 ISWMSOUT" +
                                ",'" + strUserID + "' as CREATEUSER,getdate() as CREATETIME,'" + strCompanyID + "' as CORPID2,'" + drws["STARTBILLINGDATE"].ToString().Trim() + "'STARTBILLINGDATE,'" + drws["STARTBILLINGDATEAP"].ToString().Trim() + "'STARTBILLINGDATEAP from wms as w where isnull(ISDELETE,0)=0 and isnull(GOODSSTOCK,0)>0 and convert(char(10),WMSDATE,120)<=convert(char(10),'" + _sql + "',120) and GID='" + drws["GID"].ToString().Trim() + "' and w.CHARGEUNIT<>'CBM' " + feeSearch + " " + customSearch + " " ;

                                result = SqlHelper.ExecuteNonQuery(_scope, CommandType.Text, strsql);
                                if (result != 1)
                                {

                                    _scope.Rollback();
                                    reintId = -4;
                                }





                            }
                        }

                        //体积单位的
                        strsql = "select GID,WMSGID,CUSTOMERNAME,BLNO,GOODSSTOCK,WMSDAYS  from " +
                            "(SELECT i.GID,i.ASSOCIATEDNO as WMSGID,w.CUSTOMERNAME,w.BLNO,i.GOODSSTOCK,(DATEDIFF(day, convert(char(10),w.WMSDATE,120), '" + _sql + "') + 1) as WMSDAYS FROM wms_in as i LEFT OUTER JOIN wms as w on i.ASSOCIATEDNO=w.gid " +
                            "where isnull(w.ISDELETE,0)=0 and isnull(i.GOODSSTOCK,0)>0 and convert(char(10),w.WMSDATE,120)<=convert(char(10),'" + _sql + "',120) and w.CHARGEUNIT='CBM' " + feeSearch + " " + customSearch + " ) as a " +
                            "where 1=1 " +
                            "ORDER BY CUSTOMERNAME,BLNO ";
                        // CBM-priced goods are handled per wms_in line: the tiered rate table is
                        // applied here instead of calling getWmsRate, and WMSGID carries the
                        // parent wms GID used to look up the rates.
                        dswms = SqlHelper.ExecuteQueryDataset(_scope, CommandType.Text, strsql);

                        if (dswms != null)
                        {
                            foreach (DataRow drws in dswms.Tables[0].Rows)
                            {
                                feeAR = 0;
                                storageAR = 0;


                                int intIndex = 0;
                                int intOldStartDay = 0;
                                int intNewStartDay = 0;
                                Decimal intNewStartDay2 = 0;
                                int intDays = 0;
                                feeAR = 0;
                                storageAR = 0;

                                Goodsstock = Decimal.Parse(drws["GOODSSTOCK"].ToString().Trim());
                                // A record with zero or negative WMSDAYS skips pricing and is
                                // inserted with a zero fee and zero fee days.
                                intallday = Int32.Parse(drws["WMSDAYS"].ToString().Trim());
                                if (intallday > 0)
                                {
                                    // Loads the rate tiers for the parent wms record whose
                                    // customer name contains this row's name, ordered by FEEGRADE
                                    // so the tiers are walked in ascending order.
                                    strsql = "SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO='" + drws["WMSGID"].ToString().Trim() + "'" +
                                        " and CUSTOMERNAME like '%" + drws["CUSTOMERNAME"].ToString().Trim().Replace("'", "''") + "%' order by BSNO,FEEGRADE ";
                                    DataSet dswms1 = SqlHelper.ExecuteQueryDataset(_scope, CommandType.Text, strsql);
                                    DataTable dtrate = new DataTable();

                                    if (dswms1 != null)
                                    {
                                        dtrate = dswms1.Tables[0];
                                        if (dtrate.Rows.Count > 0)
                                        {
                                            intIndex = 0;
                                            intOldStartDay = 0;
                                            intNewStartDay = 0;
                                            intNewStartDay2 = 0;
                                            intDays = 0;
                                            feeAR = 0;
                                            storageAR = 0;

                                            // FEESCALE is the last day covered by a tier. With
                                            // stock 2, grade 1 (scale 10, price 1), grade 2 (scale
                                            // 30, price 2) and 25 days: grade 1 charges 2×1×10 =
                                            // 20; grade 2 charges 2×2×(25−10) = 60 and stops,
                                            // giving 80 for 25 days.
                                            foreach (DataRow dr in dtrate.Rows)
                                            {
                                                intIndex = Int32.Parse(dr["FEEGRADE"].ToString());
                                                intNewStartDay = Int32.Parse(dr["FEESCALE"].ToString());
                                                intNewStartDay2 = Decimal.Parse(dr["FEEPRICE"].ToString());
                                                if (intIndex.Equals(1))
                                                {
                                                    if (intallday > intNewStartDay)
                                                    {
                                                        feeAR = Goodsstock * intNewStartDay2 * intNewStartDay;
                                                        storageAR = storageAR + feeAR;
                                                        // Days are counted only for tiers with a positive
                                                        // price, so a free tier adds neither fee nor days to
                                                        // FEEDAYS.
                                                        if (intNewStartDay2 > 0)
                                                        {
                                                            intDays = intNewStartDay;
                                                        }
                                                        intOldStartDay = intNewStartDay;
                                                    }
                                                    else
                                                    {
                                                        // On grade 1, intOldStartDay is still 0 here, so all
                                                        // the stored days are charged at the first tier's
                                                        // price.
                                                        feeAR = Goodsstock * intNewStartDay2 * (intallday - intOldStartDay);
                                                        storageAR = storageAR + feeAR;
                                                        if (intNewStartDay2 > 0)
                                                        {
                                                            intDays = intallday - intOldStartDay;
                                                        }
                                                        intOldStartDay = intNewStartDay;
                                                        break;
                                                    }
                                                }
                                                else if (intIndex > 1)
                                                {

                                                    if (intallday > intNewStartDay)
                                                    {
                                                        // A middle tier charges only the days between the
                                                        // previous tier's scale and its own, then moves the
                                                        // lower bound up for the next tier.
                                                        feeAR = Goodsstock * intNewStartDay2 * (intNewStartDay - intOldStartDay);
                                                        storageAR = storageAR + feeAR;
                                                        if (intNewStartDay2 > 0)
                                                        {
                                                            intDays = intDays + (intNewStartDay - intOldStartDay);
                                                        }
                                                        intOldStartDay = intNewStartDay;
                                                    }
                                                    else
                                                    {
                                                        feeAR = Goodsstock * intNewStartDay2 * (intallday - intOldStartDay);
                                                        storageAR = storageAR + feeAR;
                                                        if (intNewStartDay2 > 0)
                                                        {
                                                            intDays = intDays + (intallday - intOldStartDay);
                                                        }
                                                        intOldStartDay = intNewStartDay;
                                                        break;
                                                    }
                                                }
                                            }
                                            //超出最大区间

                                            if (intallday > intNewStartDay)
                                            {
                                                // When the days run past the last tier, the extra
                                                // days are charged at the last tier's price. With
                                                // the tiers above and 40 days: 20 + 2×2×20 = 80,
                                                // plus 2×2×(40−30) = 40, for 140 in total over 40
                                                // days. After an early break, the days never exceed
                                                // that tier's scale, so nothing is added.
                                                feeAR = Goodsstock * intNewStartDay2 * (intallday - intNewStartDay);
                                                storageAR = storageAR + feeAR;
                                                if (intNewStartDay2 > 0)
                                                {
                                                    intDays = intDays + (intallday - intNewStartDay);
                                                }

                                            }


                                            // The tiered total is passed through getDigit with 2
                                            // before it is written as GOODSOUTFEE.
                                            storageAR = T_ALL_DA.getDigit(storageAR, 2);
                                        }
                                    }

                                }

                                // Inserts the wms_in line joined to its wms header with the tiered
                                // fee and days; FEEDAYS is written as a quoted literal, and the
                                // payable columns are not set on this path.
                                strsql = "insert into wms_wmsrate_test(WMSNO,INDATE,OUTDATE,ASSOCIATEDNO,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME," +
                                    "GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSPACKSTOCK,GOODSRKSL,GOODSSTOCK,ARFEE,APFEE,MODIFIEDUSER,MODIFIEDTIME,ISLOCK,CORPID,CUSTOMNO,WMSDAYS," +
                                    "FEEDAYS,GOODSOUTFEE,ISWMSOUT,CREATEUSER,CREATETIME,CORPID2,GOODSSLICE,GOODSGRADE,GOODSSTANDARD) " +
                                " select WMSNO,convert(char(10),w.WMSDATE,120) INDATE,'" + _sql + "' OUTDATE,w.ASSOCIATEDNO,w.BLNO,w.CUSTOMERNAME,w.STORAGENAME,i.GOODSNAME," +
                                "i.GOODSMODEL,w.CHARGEUNIT,isnull(i.GOODSPACK,0) as GOODSPACK,isnull(i.GOODSPACKSTOCK,0) as GOODSPACKSTOCK,isnull(i.GOODSRKSL,0) as GOODSRKSL,isnull(i.GOODSSTOCK,0) as GOODSSTOCK,isnull(i.ARFEE,0) as ARFEE,isnull(i.APFEE,0) as APFEE,(SELECT top 1 SHOWNAME FROM [user] WHERE GID = w.MODIFIEDUSER) AS MODIFIEDUSER,getdate() as MODIFIEDTIME," +
                                "w.ISLOCK,w.CORPID,w.CUSTOMNO,(DATEDIFF(day, convert(char(10),w.WMSDATE,120), '" + _sql + "') + 1) as WMSDAYS,'" + intDays + "' AS FEEDAYS," + storageAR + " as GOODSOUTFEE,0 ISWMSOUT" +
                                ",'" + strUserID + "' as CREATEUSER,getdate() as CREATETIME,'" + strCompanyID + "' as CORPID2,i.GOODSSLICE,i.GOODSGRADE,i.GOODSSTANDARD " +
                                "from wms_in as i LEFT OUTER JOIN wms as w on i.ASSOCIATEDNO=w.gid where isnull(w.ISDELETE,0)=0 and isnull(i.GOODSSTOCK,0)>0 and convert(char(10),w.WMSDATE,120)<=convert(char(10),'" + _sql + "',120) and i.GID='" + drws["GID"].ToString().Trim() + "' and w.CHARGEUNIT='CBM' " + feeSearch + " " + customSearch + " " ;

                                result = SqlHelper.ExecuteNonQuery(_scope, CommandType.Text, strsql);
                                if (result != 1)
                                {

                                    _scope.Rollback();
                                    reintId = -4;
                                }




                            }
                        }


                        reintId = 1;
                        // Reached only when no exception was thrown; it commits the deletes and
                        // all inserts together.
                        _scope.Commit();
                    }
                    catch (Exception ex)
                    {

                        reintId = -10;
                        // Any failure rolls back the whole rebuild and rethrows, so the request
                        // fails instead of returning a partial page.
                        _scope.Rollback();
                        reintId = -11;
                        throw ex;
                    }
                    finally
                    {
                        // Runs after both commit and rollback, so the connection is closed on
                        // every path.
                        SqlHelper.CloseConnection();
                    }
                }
            }


            // 查询是否显示页
            string strSql;

            // Paging needs both values above zero. Page 1 uses TOP n. Page k excludes the first
            // n×(k−1) GIDs in the same CUSTOMERNAME,BLNO order: show 20 on page 3 skips the top 40
            // and returns the next 20.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strSql = String.Format(" SELECT {0} GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),STARTBILLINGDATE,120) STARTBILLINGDATE,convert(char(10),STARTBILLINGDATEAP,120) STARTBILLINGDATEAP,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,GOODSPACKSTOCK,GOODSSTOCK,CHARGEUNIT,WMSDAYS,FEEDAYS,GOODSOUTFEE,FEEDAYSAP,GOODSOUTFEEAP,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,ISWMSOUT " +
                        " FROM wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,BLNO ", "top " + iShowPage.ToString());



                }
                else
                {
                    String strID = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    String strVal = "top " + (iShowPage).ToString();
                    strSql = String.Format(" SELECT {0} GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),STARTBILLINGDATE,120) STARTBILLINGDATE,convert(char(10),STARTBILLINGDATEAP,120) STARTBILLINGDATEAP,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,GOODSPACKSTOCK,GOODSSTOCK,CHARGEUNIT,WMSDAYS,FEEDAYS,GOODSOUTFEE,FEEDAYSAP,GOODSOUTFEEAP,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,ISWMSOUT " +
                        " FROM wms_wmsrate_test WHERE GID NOT IN " +
                        " (SELECT {1} GID FROM wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,BLNO ) and CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,BLNO ", strVal, strID);


                }
                
            }
            else
            {
                // The always-false condition keeps the column list but returns no rows, so the
                // client gets an empty rows array.
                strSql = "SELECT GID,CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),STARTBILLINGDATE,120) STARTBILLINGDATE,convert(char(10),STARTBILLINGDATEAP,120) STARTBILLINGDATEAP,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,GOODSPACKSTOCK,GOODSSTOCK,CHARGEUNIT,WMSDAYS,FEEDAYS,GOODSOUTFEE,FEEDAYSAP,GOODSOUTFEEAP,MODIFIEDUSER,MODIFIEDTIME,ASSOCIATEDNO,0 as ISWMSOUT FROM wms_wmsrate_test " +
                    " where 1<0 ";
            }

            dtLog = wmsFeeCodeDA.GetRateListByCondition(strSql).Tables[0];

            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dtLog.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id; a constant "0" cell comes before the
                // remaining columns, so the client's column positions are shifted by one.
                sb.Append("{id:\"" + System.Web.HttpUtility.JavaScriptStringEncode(dtLog.Rows[i][0].ToString()) + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < dtLog.Columns.Count; j++)
                {
                    if (j == dtLog.Columns.Count - 1)
                    {
                        sb.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dtLog.Rows[i][j].ToString()) + "\"");

                    }
                    else
                    {
                        sb.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(dtLog.Rows[i][j].ToString()) + "\",");

                    }
                }
                // Only the last row omits the trailing comma. Keys are unquoted, so the output is
                // a JavaScript object literal rather than strict JSON.
                if (i == dtLog.Rows.Count - 1)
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
        /// Builds a rows object from a count query over VW_WMS_STOCKTAKE, with the hid_sel text
        /// appended after WHERE 1=1; that text must therefore be SQL condition fragments that begin
        /// with AND.
        /// </summary>
        private String GetSeaExPKGSInfoBusinessListGridSource()
        {
            // 日志dao
            LogDA logDAO = new LogDA();

            // 页面显示内容
            StringBuilder sb = new StringBuilder();

            StringBuilder strSETTING = new StringBuilder();
            StringBuilder strUSERDATA = new StringBuilder();

            // 查询是否显示页
            string strSql = String.Format("SELECT COUNT(*) FROM VW_WMS_STOCKTAKE WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim());

            DataTable dtLog = logDAO.GetExcuteSql(strSql).Tables[0];

            sb.Append("{");
            sb.Append("rows:[");

            for (int i = 0; i < dtLog.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dtLog.Rows[i][0].ToString() + "\",");
                // Each row gets a userdata object keyed by column name and a data array of the
                // same values, starting at column 1; column 0 is the row id.
                strSETTING.Append("userdata:{");
                strUSERDATA.Append("data:[");


                for (int j = 1; j < dtLog.Columns.Count; j++)
                {

                    if (j == dtLog.Columns.Count - 1)
                    {
                        strSETTING.Append("\"" + dtLog.Columns[j].ColumnName + "\":\"" + dtLog.Rows[i][j].ToString() + "\"");

                        strUSERDATA.Append("\"" + dtLog.Rows[i][j].ToString() + "\"");

                    }
                    else
                    {
                        strSETTING.Append("\"" + dtLog.Columns[j].ColumnName + "\":\"" + dtLog.Rows[i][j].ToString() + "\",");

                        strUSERDATA.Append("\"" + dtLog.Rows[i][j].ToString() + "\",");
                    }




                }

                strSETTING.Append("}");
                strUSERDATA.Append("]");
                sb.Append(strSETTING.ToString() + ",");
                sb.Append(strUSERDATA.ToString());

                if (i == dtLog.Rows.Count - 1)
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


        //重排 datatable 排序
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {

            // Reorders a table's columns by the saved grid Index: the key column comes first, then
            // each setting column whose Name matches, in Index order. The input is returned
            // unchanged when no setting exists.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID,strType);

            GridEntity gridEntity = null;

            StringBuilder strSettingString = new StringBuilder();
            DataTable dtable = new DataTable();
            //存在用户个性化表格设置
            if (userSettingEntity != null)
            {
                //存在表格设置
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int intCount = 0;

                    StringBuilder sb = new StringBuilder();
                    // The key column and one row per source row are created first, so each later
                    // column can be filled by row position.
                    dtable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    int PKindex = 0;
                    while (tempTable.Rows.Count > PKindex)
                    {
                        DataRow drRow = dtable.NewRow();
                        drRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[PKindex][tempTable.Columns[0].ColumnName].ToString();
                        dtable.Rows.Add(drRow);
                        PKindex++;
                    }

                    while (gridEntity.Columns.Count > intCount)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            // The first setting column with the current Index is looked up by name
                            // among the source columns after the key; a source column not named in
                            // the setting is left out of the result.
                            if (gridColumnEntity.Index == intCount)
                            {

                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        dtable.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        PKindex = 0;
                                        while (tempTable.Rows.Count > PKindex)
                                        {
                                            // Values are copied as strings into a column of the
                                            // source type, so the DataTable converts them back on
                                            // assignment.
                                            dtable.Rows[PKindex][tempTable.Columns[i].ColumnName] = tempTable.Rows[PKindex][tempTable.Columns[i].ColumnName].ToString();
                                            PKindex++;
                                        }

                                        break;
                                    }
                                }
                                break;

                            }


                        }

                        intCount++;
                    }



                }
                else
                {
                    return tempTable;
                }


            }
            else//系统默认表格设置
            {

                return tempTable;

            }


            return dtable;

        }




        //获取 xml
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in the exact order GetSettingXml reads by position: GID, userid,
            // create-time, columns, group-by, page. Changing this order breaks reading.
            XmlDocument myXmlDocument = new XmlDocument();

            XmlElement userSetting = myXmlDocument.CreateElement("user-settings");

            XmlElement userID = myXmlDocument.CreateElement("GID");
            userID.InnerText = gridEntity.GID;
            userSetting.AppendChild(userID);
            XmlElement userid = myXmlDocument.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            userSetting.AppendChild(userid);
            XmlElement createTime = myXmlDocument.CreateElement("create-time");
            // Written with the current culture's default date format, which GetSettingXml parses
            // back with DateTime.Parse.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSetting.AppendChild(createTime);

            XmlElement columns = myXmlDocument.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement column = myXmlDocument.CreateElement("column");

                XmlElement name = myXmlDocument.CreateElement("name");
                name.InnerText = gridColumnEntity.Name;
                column.AppendChild(name);

                XmlElement description = myXmlDocument.CreateElement("description");
                description.InnerText = gridColumnEntity.Description;
                column.AppendChild(description);

                XmlElement index = myXmlDocument.CreateElement("index");
                index.InnerText = gridColumnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = myXmlDocument.CreateElement("width");
                width.InnerText = gridColumnEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = myXmlDocument.CreateElement("visible");
                // Each column also gets a visible element after width, as a fifth child.
                visible.InnerText = gridColumnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);

            }
            userSetting.AppendChild(columns);


            XmlElement groupBy = myXmlDocument.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSetting.AppendChild(groupBy);

            XmlElement page = myXmlDocument.CreateElement("page");
            XmlElement pageDefault = myXmlDocument.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = myXmlDocument.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            userSetting.AppendChild(page);


            // The root is appended with no XML declaration before it, so it is the first child
            // node that GetSettingXml indexes.
            myXmlDocument.AppendChild(userSetting);

            return myXmlDocument;
        }


        private String GetExcelSQL()
        {

            // Returns the export query text, not data. It selects the listing columns without GID,
            // ASSOCIATEDNO and ISWMSOUT, for the same user and company and in the same order as
            // the grid.
            String strsql = " SELECT CUSTOMERNAME,BLNO,CUSTOMNO,WMSNO,convert(char(10),INDATE,120) INDATE,convert(char(10),STARTBILLINGDATE,120) STARTBILLINGDATE,convert(char(10),STARTBILLINGDATEAP,120) STARTBILLINGDATEAP,convert(char(10),OUTDATE,120) OUTDATE,STORAGENAME,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,GOODSPACKSTOCK,GOODSSTOCK,CHARGEUNIT,WMSDAYS,FEEDAYS,GOODSOUTFEE,FEEDAYSAP,GOODSOUTFEEAP,MODIFIEDUSER,MODIFIEDTIME FROM wms_wmsrate_test where CREATEUSER='" + strUserID + "' and CORPID2='" + strCompanyID + "' ORDER BY CUSTOMERNAME,BLNO ";




            return strsql;
        }
        private String GetExcelSQL2()
        {


            // Joins each working row to its receivable rate details; because R.FEETYPE is filtered
            // in WHERE, rows without a detail record drop out, as with an inner join.
            String strsql = " SELECT W.CUSTOMERNAME,W.BLNO,W.CUSTOMNO,W.WMSNO,W.STORAGENAME,W.GOODSGRADE,W.GOODSNAME,W.GOODSMODEL,W.GOODSSTANDARD,W.GOODSSLICE,R.FEEGRADE,(case R.FEETYPE when 1 then '收' else '付' end) as FEETYPE,convert(char(10),R.STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),R.ENDBILLINGDATE,20) AS ENDBILLINGDATE,R.FEESCALE,R.FEEUNIT,R.FEEPRICE,R.GOODSPFSL,R.OUTFEE,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=R.MODIFIEDUSER),R.MODIFIEDTIME FROM wms_wmsrate_test as W LEFT OUTER JOIN wms_rate_detail AS R on R.ASSOCIATEDNO=W.GID where W.CREATEUSER='" + strUserID + "' and W.CORPID2='" + strCompanyID + "' and R.FEETYPE=1  ORDER BY W.CUSTOMERNAME,W.BLNO,R.ASSOCIATEDNO,R.FEETYPE,R.FEEGRADE,R.MODIFIEDTIME";




            return strsql;
        }


        private String GetExcelSQL3()
        {

            // Same join as the receivable export but for FEETYPE 2, so the CASE expression always
            // yields its else branch here.
            String strsql = " SELECT W.CUSTOMERNAME,W.BLNO,W.CUSTOMNO,W.WMSNO,W.STORAGENAME,W.GOODSGRADE,W.GOODSNAME,W.GOODSMODEL,W.GOODSSTANDARD,W.GOODSSLICE,R.FEEGRADE,(case R.FEETYPE when 1 then '收' else '付' end) as FEETYPE,convert(char(10),R.STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),R.ENDBILLINGDATE,20) AS ENDBILLINGDATE,R.FEESCALE,R.FEEUNIT,R.FEEPRICE,R.GOODSPFSL,R.OUTFEE,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=R.MODIFIEDUSER),R.MODIFIEDTIME FROM wms_wmsrate_test as W LEFT OUTER JOIN wms_rate_detail AS R on R.ASSOCIATEDNO=W.GID where W.CREATEUSER='" + strUserID + "' and W.CORPID2='" + strCompanyID + "' and R.FEETYPE=2  ORDER BY W.CUSTOMERNAME,W.BLNO,R.ASSOCIATEDNO,R.FEETYPE,R.FEEGRADE,R.MODIFIEDTIME";




            return strsql;
        }




    }
}

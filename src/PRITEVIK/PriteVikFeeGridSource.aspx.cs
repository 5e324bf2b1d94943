/*
 * Serves AJAX requests from a fee grid for monthly warehouse fees, choosing an action by the
 * "read" query value and writing plain text, JSON-like text or grid XML straight to the response.
 * Page_Load first copies session values (user, company) and query values (year and month pairs, id
 * lists, client and area names) into fields, then dispatches. The helper methods read those fields
 * rather than taking parameters, so they only work after Page_Load has filled them. Grid XML is
 * built row by row, and the client, warehouse, area and unit columns become editable drop-down
 * cells with option lists. Locking, unlocking and deleting go through WmsFeeDA; the counts and the
 * monthly copy are raw SQL run through T_ALL_DA.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.PRITEVIK
{
    public class PriteVikFeeGridSource : System.Web.UI.Page
    {

        private string strReadXmlType = "";
        /// <summary>
        /// Written back when a delete or recover request arrives without a "gid" query value.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private String strPriteVikInfoGid;

        /// <summary>
        /// Holds the same text as the "read" query value, so DoExcute branches on the same word the
        /// dispatcher matched.
        /// </summary>
        private String strHandle;   //用于判断执行何种操作
        private string strRange = string.Empty;
        public string strUserID;
        public string stryear;  //年
        public string strmonth; //月
        public string stryear1;  //年
        /// <summary>
        /// The pair above selects the month that setCopy copies from; the pair below selects the
        /// month it copies into.
        /// </summary>
        public string strmonth1; //月

        public string stryear2;  //年
        public string strmonth2; //月
        /// <summary>
        /// Comma-separated fee GIDs taken from the "gids" query value; the lock, unlock, lock-count
        /// and out-detail checks all read it and split it on commas.
        /// </summary>
        public string strGIDS;

        public string strgoodspack; //存储单位
        public string strclientname; //查询的客户简称
        public string strareaname;  //库位

        public string strgoodsrksl;  //占用面积
        private RangeDA RangeDA = new RangeDA();

        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Fills the fields in a fixed order: session values first, then query values, and only
        /// then the dispatch, because the handlers read the fields and do not take them as
        /// arguments.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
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
            else
            {
                // When the session has no company, this fixed ID is used so that the client and
                // warehouse option lists, which are queried by strCompanyID, can still be loaded.
                strCompanyID = "Comcab2d43f60454327af30a131fc1d3abd";
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }


            if (Request.QueryString["read"] != null)    //这里的Type指的是XML读取操作类型
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws a FormatException for a non-numeric "showcount"; when the value
                // is absent, iShowCount stays 0.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            if (Request.QueryString["year"] != null)
            {
                stryear = Request.QueryString["year"].ToString();
            }
            if (Request.QueryString["month"] != null)
            {
                strmonth = Request.QueryString["month"].ToString();
            }

            if (Request.QueryString["year1"] != null)
            {
                stryear1 = Request.QueryString["year1"].ToString();
            }
            if (Request.QueryString["month1"] != null)
            {
                strmonth1 = Request.QueryString["month1"].ToString();
            }

            if (Request.QueryString["year2"] != null)
            {
                stryear2 = Request.QueryString["year2"].ToString();
            }
            if (Request.QueryString["month2"] != null)
            {
                strmonth2 = Request.QueryString["month2"].ToString();
            }


            if (Request.QueryString["gids"] != null)
            {
                strGIDS = Request.QueryString["gids"].ToString();
            }

            if (Request.QueryString["clientname"] != null)
            {
                System.Text.UnicodeEncoding unicode = new UnicodeEncoding();
                strclientname = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["clientname"].ToString().Trim())));
            }
            if (Request.QueryString["areaname"] != null)
            {
                System.Text.UnicodeEncoding unicode = new UnicodeEncoding();
                strareaname = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["areaname"].ToString().Trim())));
            }
            // An empty or missing "read" value skips all actions and falls through to the "-2"
            // reply.
            if (!strReadXmlType.Equals(""))   //取该事件编号，如果是Read的话就直接读取信息
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strPriteVikInfoGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];


                    // strHandle was copied from "read", which is already known to be set here, so
                    // in practice only a missing "gid" leads to the -99 reply.
                    if (strPriteVikInfoGid == null || strHandle == null)
                    {

                        Response.Write(iResult);  //网页读取错误
                    }
                    else
                    {
                        string strReturns = DoExcute(strPriteVikInfoGid, strHandle);
                        Response.Write(strReturns);
                    }
                }
                else if (strReadXmlType.Equals("areaname"))
                {
                    Response.Write(DoAreaname(strareaname));

                }
                else if (strReadXmlType.Equals("isout"))
                {
                    Response.Write(Doisout(strGIDS));

                }

                else if (strReadXmlType.Equals("getacreage"))
                {
                    Response.Write(getacreage(strareaname));

                }

                else if (strReadXmlType.Trim().ToLower().Equals("islock"))
                {
                    Response.Write(setislock());
                }
                else if (strReadXmlType == "notlock")
                {
                    Response.Write(setnotlock());
                }
                else if (strReadXmlType == "getislock")
                {
                    Response.Write(getislock());

                }
                else if (strReadXmlType == "setcopy")
                {
                    Response.Write(setCopy());

                }
                else
                {
                    string strReturns = "";
                    // Any "read" value not matched above, such as "exist", "add" or a plain grid
                    // load, is handed to GetCells, which returns the grid XML.
                    strReturns = GetCells(iShowCount, strReadXmlType);

                    Response.ContentType = "text/xml";
                    // Turns every ampersand that came from the data into &amp; so the XML can be
                    // parsed; an entity already written as &amp; would become &amp;amp;.
                    strReturns = strReturns.Replace("&", "&amp;");
                    Response.Write(strReturns);
                }

            }
            else
            {
                Response.ContentType = "text/xml";
                // Sent when the request names no action at all.
                Response.Write("-2"); //page do not exsit
            }
        }

        /// <summary>
        /// 复制费用数据
        /// </summary>
        /// <returns></returns>
        private string setCopy()
        {
            // Inserts a new row with a fresh GID for every wms_fee row of year1/month1, stamped
            // year2/month2, unlocked, with an empty lock user and the current user and time as
            // creator and modifier. Years and months go through SqlNumber, so only their digits
            // reach the SQL. The target month is not checked first, so running the copy twice
            // inserts the rows twice.
            string strSql = "insert into wms_fee ([GID],[FEEYEAR],[FEEMONTH],[CLIENTNAME],[STORAGENAME],[AREANAME],[UNITPRICE],[ACREAGE],[ARFEE],[APFEE],[REMARK],[ISLOCK],[LOCKTIME],[LOCKUSER],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[UNIT]) select newid() as [GID],"
                            + SqlNumber(stryear2) + " as [FEEYEAR]," + SqlNumber(strmonth2) + " as [FEEMONTH]"
            + ",[CLIENTNAME],[STORAGENAME],[AREANAME],[UNITPRICE],[ACREAGE],[ARFEE],[APFEE],[REMARK],0 as [ISLOCK],getdate() as [LOCKTIME],'' as [LOCKUSER],'" + SqlText(strUserID) + "' as [CREATEUSER],getdate() as [CREATETIME],'" + SqlText(strUserID) + "' as [MODIFIEDUSER],getdate() as [MODIFIEDTIME],[UNIT] from wms_fee where [FEEYEAR]=" + SqlNumber(stryear1) + " and [FEEMONTH]=" + SqlNumber(strmonth1);

            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            bool i = T_ALL_DA.GetExecuteSqlCommand(strSql);


            // Returns "True" or "False" from the bool result of the command.
            return i.ToString().Trim();
        }


        /// <summary>
        /// Counts how many of the GIDs in strGIDS are already locked (ISLOCK=1) and returns the
        /// count as text, e.g. "0" when none are.
        /// </summary>
        private string getislock()
        {
            // SqlText doubles any quote marks first, then each comma becomes "','", so "a,b" turns
            // into the IN list 'a','b'.
            string strguids = "'" + SqlText(strGIDS).Replace(",", "','") + "'";
            T_ALL_DA T_ALL_DA = new T_ALL_DA();

            string countnums =
                T_ALL_DA.GetStrSQL("nums",
                                   "select count(gid) nums from wms_fee where ISLOCK=1 and gid in (" + strguids + ")");
            return countnums;
        }

        /// <summary>
        /// Unlocking is allowed only when two checks both return "0". The first counts ch_fee rows
        /// linked to these GIDs through BSNO or WMSOUTBSNO that are invoiced, audited, have an
        /// order invoice amount or debit number, or have a FEESTATUS other than 0 or 1. The second
        /// counts ch_fee_do rows that point at any ch_fee linked to these GIDs. An empty return
        /// string means success; any other text is a message for the user.
        /// </summary>
        private string setnotlock()
        {
            string retstr = "";
            string strguids = "'" + SqlText(strGIDS).Replace(",", "','") + "'";
            int sres;
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string countnums =
                T_ALL_DA.GetStrSQL("nums",
                                   "select count(gid) nums from ch_fee where (bsno in (" + strguids + ") or WMSOUTBSNO in (" + strguids + ")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))");

            // GetStrSQL returns text, so the count is compared as the string "0".
            if (countnums.Trim() == "0")
            {
                string countnums1 =
                    T_ALL_DA.GetStrSQL("nums",
                                       "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where (bsno in (" + strguids + ") or WMSOUTBSNO in (" + strguids + ")))");
                if (countnums1.Trim() == "0")
                {
                    //取消锁定操作
                    WmsFeeDA del = new WmsFeeDA();
                    sres = del.setnotlock(strGIDS, strUserID);

                    // A negative result from WmsFeeDA.setnotlock is reported as a failed
                    // operation; zero or a positive result leaves the empty success string.
                    if (sres < 0)
                    {
                        retstr = "操作有误，请重新操作！";
                    }
                }
                else
                {
                    retstr = "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
                }
            }
            else
            {
                retstr = "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
            }
            return retstr;

        }

        /// <summary>
        /// Locks every GID in strGIDS under the current user without checking first; it returns an
        /// empty string on success and an error message when WmsFeeDA.setislock returns a negative
        /// value.
        /// </summary>
        private string setislock()
        {

            string retstr = "";

            //锁定操作
            WmsFeeDA del = new WmsFeeDA();
            int sres;

            sres = del.setislock(strGIDS, strUserID);

            if (sres < 0)
            {
                retstr = "操作有误，请重新操作！";
            }
            return retstr;


        }

        private string getacreage(string sareaname)
        {

            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // isnull turns a missing acreage into 0, so an area with no recorded acreage returns
            // "0".
            string strSQL = "select isnull(ACREAGE,0) as ACREAGE from wms_storage_area where AREANAME='" + SqlText(sareaname.Trim()) +
                            "'";
            string ACREAGE = T_ALL_DA.GetStrSQL("ACREAGE", strSQL);

            return ACREAGE;
        }

        /// <summary>
        /// 查询出库信息
        /// </summary>
        /// <param name="sGIDS"></param>
        /// <returns></returns>
        private string Doisout(string sGIDS)
        {


            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // Counts wms_out_detail rows whose INBSNO is one of the given GIDs; the quoting works
            // the same way as in getislock.
            string strSQL = "select count(*) num from wms_out_detail where INBSNO in ('" + SqlText(sGIDS.Trim()).Replace(",", "','") + "')";
            string num = T_ALL_DA.GetStrSQL("num", strSQL);

            return num;
        }

        /// <summary>
        /// For "delete", returns "1" when a row was removed, "-3" when the record has no GID or the
        /// delete affected no rows, and "0" when the gid is blank. For "recover", returns the
        /// record's fields as one comma-separated line in grid column order, or "-3".
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strreturn = "";
            if (tempHandle == "delete")
            {
                int i = 0;

                if (!tempGid.Trim().Equals(""))
                {
                    WmsFeeDA WmsFeeDA = new WmsFeeDA();
                    WmsFeeEntity WmsFeeEntity = new WmsFeeEntity();
                    WmsFeeEntity = WmsFeeDA.GetModel(tempGid);

                    if (WmsFeeEntity.GID != null)
                    {
                        i = WmsFeeDA.Delete(WmsFeeEntity.GID.ToString().Trim());
                        // Any positive count of deleted rows is reduced to 1, so the caller only
                        // has to test for "1".
                        if (i > 0)
                        {
                            i = 1;
                        }
                        else
                        {
                            i = -3;
                        }
                    }
                    else
                        i = -3;

                }
                strreturn = i.ToString();
            }
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    WmsFeeDA WmsFeeDA = new WmsFeeDA();
                    WmsFeeEntity WmsFeeEntity = new WmsFeeEntity();
                    WmsFeeEntity = WmsFeeDA.GetModel(tempGid);
                    if (WmsFeeEntity != null)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(WmsFeeEntity.GID + ",");
                        // Stands in the place of the grid's checkbox column, which is always sent
                        // unchecked.
                        sb.Append("0,");
                        sb.Append(WmsFeeEntity.CLIENTNAME + ",");
                        sb.Append(WmsFeeEntity.STORAGENAME + ",");
                        sb.Append(WmsFeeEntity.AREANAME + ",");
                        sb.Append(WmsFeeEntity.UNITPRICE.ToString().Trim() + ",");
                        sb.Append(WmsFeeEntity.ACREAGE.ToString().Trim() + ",");
                        sb.Append(WmsFeeEntity.ARFEE.ToString().Trim() + ",");
                        sb.Append(WmsFeeEntity.UNIT + ",");
                        sb.Append(WmsFeeEntity.REMARK + ",");
                        // The lock flag is shown as 是 or 否, matching how GetCells writes the last
                        // column.
                        if (WmsFeeEntity.ISLOCK == true)
                        {
                            sb.Append("是");
                        }
                        else
                        {
                            sb.Append("否");
                        }


                        strreturn = sb.ToString();
                    }
                    else
                    {
                        strreturn = "-3";
                    }
                }
                else
                {
                    strreturn = "-3";
                }
            }

            return strreturn;
        }

        /// <summary>
        /// Reads the strReadXmlType field, not the readXmlType parameter, and ignores iShowCount.
        /// Every row has ten cells in this fixed order: checkbox, client, warehouse, area, unit
        /// price, acreage, AR fee, unit, remark, lock flag. The "add" template and the rows loaded
        /// from the database must keep this same order.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            WmsFeeDA WmsFeeDA = new WmsFeeDA();
            WmsFeeDA dDA = new WmsFeeDA();
            if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }

            else if (strReadXmlType.Equals("add"))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                // A new GUID is used as the row id of the blank row so that the grid has a unique
                // key until the row is saved.
                sb.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                sb.Append("<cell>0</cell>");
                // An empty string back from the option builders means the lookup returned no data
                // set; a plain empty cell keeps the column count at ten.
                string strClientName = GetCRMClientCells("");
                if (strClientName.Trim() == "")
                {
                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(strClientName);
                }
                string STORAGENAME = GetSTORAGENAMECells("");
                if (STORAGENAME.Trim() == "")
                {
                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(STORAGENAME);
                }
                string svalue = GetAREANAME("", "");
                if (svalue.Trim() == "")
                {
                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(svalue);
                }
                sb.Append("<cell>0.00</cell>");


                sb.Append("<cell>0.00</cell>");


                sb.Append("<cell>0.00</cell>");
                string UNIT = GetUNIT("");
                if (UNIT.Trim() == "")
                {
                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(UNIT);
                }
                sb.Append("<cell></cell>");
                sb.Append("<cell>否</cell>");

                sb.Append("</row>");
                sb.Append("</rows>");
                return sb.ToString();
            }

            else if (!strReadXmlType.Equals("exist"))
            {
                DataTable GidTable = new DataTable();
                // The column order of this SELECT drives the switch below, which works by
                // position: GID is 0, CLIENTNAME is 1 and so on up to ISLOCK at 9. Adding or
                // moving a column shifts every case.
                string strfilter = " SELECT GID,CLIENTNAME,STORAGENAME,AREANAME,UNITPRICE,ACREAGE,ARFEE,UNIT,REMARK,ISLOCK FROM wms_fee WHERE 1=1 and FEEYEAR='" + SqlText(stryear.Trim()) + "' and FEEMONTH='" + SqlText(strmonth.Trim()) + "' ORDER BY MODIFIEDTIME desc";
          

                // The copy is rebuilt from the first table of the data set; if there are no rows,
                // the copy also has no columns, and the loop below writes an empty rows element.
                GidTable = getStatusNameTable(dDA.GetExcuteSql(strfilter).Tables[0]);

                StringBuilder sbXml = new StringBuilder();
                sbXml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbXml.Append("<rows>");

                int rowNums = GidTable.Rows.Count;
                int columNums;
                for (int i = 0; i < rowNums; i++)
                {
                    columNums = GidTable.Columns.Count;

                    // Column 0 (GID) becomes the row id and is not written as a cell; the first
                    // cell is the checkbox, which is always 0.
                    sbXml.Append("<row id=\"" + GidTable.Rows[i]["GID"].ToString() + "\">");
                    sbXml.Append("<cell>0</cell>"); //Check Do't use
                    for (int j = 1; j < columNums; j++)
                    {
                        string svalue = "";

                        switch (j)
                        {
                            case 1:
                                // 客户名称
                                string strClientName = GetCRMClientCells(GidTable.Rows[i][j].ToString().Trim());
                                if (strClientName != "")
                                {
                                    sbXml.Append(strClientName);
                                }
                                else
                                {
                                    sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 2:
                                svalue = GidTable.Rows[i][j].ToString().Trim();
                                string STORAGENAME = GetSTORAGENAMECells(GidTable.Rows[i][j].ToString().Trim());
                                if (STORAGENAME != "")
                                {
                                    sbXml.Append(STORAGENAME);
                                }
                                else
                                {
                                    sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 3:
                                string AREANAME = GetAREANAME(GidTable.Rows[i][j].ToString().Trim(),svalue);
                                if (AREANAME != "")
                                {
                                    sbXml.Append(AREANAME);
                                }
                                else
                                {
                                    sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 4:
                                sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 5:

                                sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 6:
                                sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 7:
                                string UNIT = GetUNIT(GidTable.Rows[i][j].ToString().Trim());
                                if (UNIT != "")
                                {
                                    sbXml.Append(UNIT);
                                }
                                else
                                {
                                    sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 8:
                                sbXml.Append("<cell>" + GidTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 9:
                                // A bit column turns into "True" or "False" through ToString, so a
                                // null lock flag reads as "" and is shown as 否.
                                if (GidTable.Rows[i][j].ToString().Trim() == "True")
                                {
                                    sbXml.Append("<cell>是</cell>");
                                }
                                else
                                {
                                    sbXml.Append("<cell>否</cell>");
                                }
                                break;
                        }
                    }
                    sbXml.Append("</row>");
                }
                sbXml.Append("</rows>");
                return sbXml.ToString();
            }
            return "-3";
        }

        /// <summary>
        /// 单位
        /// </summary>
        /// <param name="strUNIT"></param>
        /// <returns></returns>
        public string GetUNIT(string strUNIT)
        {
            // Builds an editable drop-down cell whose text is the current unit value, with options
            // for weight, area and a blank choice.
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strUNIT);
            sb.Append("<option value=\"重量\">重量</option>");
            sb.Append("<option value=\"面积\">面积</option>");
            sb.Append("<option value=\"\"></option>");
            sb.Append("</cell>");
            return sb.ToString();
        }
        /// <summary>
        /// 库位
        /// </summary>
        /// <param name="strAREANAME"></param>
        /// <param name="strClientValue"></param>
        /// <returns></returns>
        public string GetAREANAME(string strAREANAME, string strClientValue)
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string strSTORAGENAME = "";
            if(strClientValue.Trim()!="")
            {
                strSTORAGENAME = " and STORAGENAME='" + strSTORAGENAME + "'";
            }

            StringBuilder sb = new StringBuilder();
            // Returns an editable cell holding the current area name and a single blank option;
            // the real area list is fetched separately through the "areaname" action.
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strAREANAME);
            sb.Append("<option value=\"\"></option>");
            sb.Append("</cell>");
            return sb.ToString();
        }


        /// <summary>
        /// 查询单元格值，供库位自动显示
        /// </summary>
        /// <param name="strClientValue"></param>
        /// <returns></returns>
        private string DoAreaname(string strClientValue)
        {

            // Returns a JavaScript-style object with unquoted keys, listing the enabled areas,
            // sorted by name and numbered from 1. Example: areas A1 and B2 give
            // {area:[{name:"A1",num:1},{name:"B2",num:2}]}. When no area matches, the result is
            // {area:[]}.
            StringBuilder sbreturn = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            sbreturn.Append("{");
            sbreturn.Append("area:[");


            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string strSTORAGENAME = "";
            // A blank warehouse name adds no filter, so every enabled area is listed.
            if (strClientValue.Trim() != "")
            {
                strSTORAGENAME = " and STORAGENAME='" + SqlText(strClientValue) + "'";
            }
            string strSQL = "select * from wms_storage_area where 1=1 " + strSTORAGENAME + " and ISENABLE=1 order by AREANAME";
            DataSet ds = T_ALL_DA.GetAllSQL(strSQL);

            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    sb.Append("{name:\"" + ds.Tables[0].Rows[i]["AREANAME"].ToString() + "\",");
                    sb.Append("num:" + (i + 1) + "");
                    sb.Append("},");
                }
                // Removes the comma left after the last object so the list parses as a valid
                // array.
                if (sb.ToString().EndsWith(","))
                {
                    sbreturn.Append(sb.ToString().Trim().Substring(0, sb.ToString().Trim().Length - 1));
                }
                else
                {
                    sbreturn.Append(sb.ToString());
                }
            }
            else
            {
                sb.Append("{name:\"\",");
                sb.Append("num:0");
                sb.Append("}");
            }
            sbreturn.Append("]");
            sbreturn.Append("}");

            return sbreturn.ToString();
        }

        /// <summary>
        /// Builds the client drop-down cell from the data set returned by GetWebCrmClient for the
        /// ISCONTROLLER flag and the page's company ID. Each option reads "CODENAME | SHORTNAME"
        /// with the code in upper case, and rows with a blank short name are skipped. An empty
        /// string is returned when there is no data set, and callers then write a plain cell.
        /// </summary>
        public string GetCRMClientCells(string strClientValue)
        {
            T_ALL_DA TALLDA = new T_ALL_DA();
            DataSet i = TALLDA.GetWebCrmClient("ISCONTROLLER", this.strCompanyID);
            if (i != null)
            {
                DataTable dt = i.Tables[0];
                if (dt != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        if (!dt.Rows[j]["SHORTNAME"].ToString().Trim().Equals(""))
                        {
                            string stext = dt.Rows[j]["CODENAME"].ToString().ToUpper() + " | " + dt.Rows[j]["SHORTNAME"].ToString();
                            sb.Append("<option value=\"" + stext + "\">" + stext + "</option>");
                        }
                    }
                    sb.Append("</cell>");
                    return sb.ToString();
                }
   

        }
            return "";

        }

        /// <summary>
        /// Works the same way as GetCRMClientCells but passes the ISWAREHOUSE flag, giving the
        /// warehouse options in the same "CODE | SHORTNAME" format.
        /// </summary>
        public string GetSTORAGENAMECells(string strSTORAGENAME)
        {
            T_ALL_DA TALLDA = new T_ALL_DA();
            DataSet i = TALLDA.GetWebCrmClient("ISWAREHOUSE", this.strCompanyID);
            if (i != null)
            {
                DataTable dt = i.Tables[0];
                if (dt != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strSTORAGENAME);
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        if (!dt.Rows[j]["SHORTNAME"].ToString().Trim().Equals(""))
                        {
                            string stext = dt.Rows[j]["CODENAME"].ToString().ToUpper() + " | " + dt.Rows[j]["SHORTNAME"].ToString();
                            sb.Append("<option value=\"" + stext + "\">" + stext + "</option>");
                        }
                    }
                    sb.Append("</cell>");
                    return sb.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Copies the table into a new one with the same column names and types, adding the columns
        /// only while handling the first row. Values are copied by column name, so the copy keeps
        /// the source column order that GetCells relies on.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable dtReturn = tempTable;
            DataTable dtreturn = new DataTable();
            int flage = 0;
            for (int n = 0; n < dtReturn.Rows.Count; n++)
            {
                if (flage == 0)
                {
                    for (int i = 0; i < dtReturn.Columns.Count; i++)
                    {
                        DataColumn tempdcadd = new DataColumn();
                        tempdcadd.ColumnName = dtReturn.Columns[i].ColumnName;
                        tempdcadd.DataType = dtReturn.Columns[i].DataType;

                        dtreturn.Columns.Add(tempdcadd);
                    }
                    flage = 1;
                }
                DataRow tempRow = dtreturn.NewRow();
                for (int j = 0; j < dtReturn.Columns.Count; j++)
                {
                    tempRow[dtReturn.Columns[j].ColumnName] = dtReturn.Rows[n][j];
                }
                dtreturn.Rows.Add(tempRow);
            }

            return dtreturn;
        }

        /// <summary>
        /// SQL文本转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles single quotes so that text can sit inside a quoted SQL literal; null passes
            // through as null.
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// SQL数字，只保留数字字符
        /// </summary>
        private static string SqlNumber(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Keeps only digit characters, e.g. "a1b2" becomes "12" and "-3" becomes "3", so a
            // sign or decimal point is dropped.
            return new string(value.Where(ch => char.IsDigit(ch)).ToArray());
        }
    }
}

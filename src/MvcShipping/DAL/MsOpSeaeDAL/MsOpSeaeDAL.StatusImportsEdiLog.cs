/*
 * Pulls customs and cargo status from remote web pages and writes imported container, manifest and
 * send-log data to the database for shipments keyed by BSNO. GetManifestSTATUSList posts a login
 * form, carries the returned cookie into a bill query, and scrapes the result table's cells into
 * one status object. GetEFSTATUS fetches a tracking page by prefix and serial and wraps its body
 * in a fixed HTML head. ImportCtnData, ImportMNData and InsertEdiLog each open their own
 * connection and transaction, so a failure inside one call rolls back every insert that call made.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using System.Web.UI;
using System.Text;
using HcUtility.Comm;
using System.Linq.Expressions;
using System.Web;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Returns the first data row scraped from the query result, or a new empty
        /// MsOpSeaeCustomStatus when no row qualifies or anything throws before a row is collected.
        /// Only mblno is placed in the query form.
        /// </summary>
        public static MsOpSeaeCustomStatus GetManifestSTATUSList(string mblno, string bsno)
        {
            // Every qualifying row is collected here, but only the first one is returned at the
            // end.
            List<MsOpSeaeCustomStatus> listMsOpSeaeCustomStatus = new List<MsOpSeaeCustomStatus>();
            try {
                 DotNet4.Utilities.HttpHelper http1 = new DotNet4.Utilities.HttpHelper();
                //1.登录
                 DotNet4.Utilities.HttpItem item1 = new DotNet4.Utilities.HttpItem() {
                     URL = "http://cdp.qdcdc.com/CDP/Login.aspx",
                     Referer = "http://cdp.qdcdc.com/CDP/Login.aspx",
                     Encoding = null,
                     Host = "56.qdcdc.com",
                     UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                     Accept = "text/html, application/xhtml+xml, */*",
                     ContentType = "application/x-www-form-urlencoded",
                     Postdata = "__VIEWSTATE=%2FwEPDwULLTE2NDY3NDYxOTEPFgIeCWF1dGhMZXZlbAIBZGQFDBMiaM5jeSqYOP96II7WoW0oyc%2BSfvVv%2FGIrZ%2FP5bg%3D%3D&__EVENTVALIDATION=%2FwEWAgLO2Kj0DALLr40TnsCiM32qLiMK44G5moITtUwkOOjKlsY5RQB7pzBatDk%3D&user_name=YOUR_USER_NAME&password=YOUR_PASSWORD&hdSuccess=true",
                     Method = "POST"
                };
                 DotNet4.Utilities.HttpResult result1 = http1.GetHtml(item1);
                 // The cookie from the login response is the only thing carried from the first
                 // request to the second. The query is sent with it so the server treats it as
                 // part of the logged-in session.
                 string cookie1 = result1.Cookie;
                 DotNet4.Utilities.HttpHelper http2 = new DotNet4.Utilities.HttpHelper();
                 //2、查询订单
                 DotNet4.Utilities.HttpItem item2 = new DotNet4.Utilities.HttpItem()
                 {
                     URL = "http://cdp.qdcdc.com/CDP/MftQuery/BillExportQuery.aspx",
                     Referer = "http://cdp.qdcdc.com/CDP/MftQuery/BillExportQuery.aspx",
                     Encoding = null,
                     Host = "cdp.qdcdc.com",
                     Cookie = cookie1,
                     UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                     Accept = "text/html, application/xhtml+xml, */*",
                     ContentType = "application/x-www-form-urlencoded",
                     Postdata = "__VIEWSTATE=%2FwEPDwUKLTExMzU1MTk4OGRktjQbcTwrtROJIB0DnKW%2FD24wHlo1MdO2yN13vwaX7GI%3D&__EVENTVALIDATION=%2FwEWGAK%2FttbiCQKj%2B6LoDwLooeTACQLu%2F%2Fi7CwLa9PCNDgLp7r6qDgLblJqhCgLV3JGHCALkwOjWBQLD2Y%2F%2FAwKYnc6YDwLJ7LFVAuDmrTwCvf3v3AcCluH%2BPgKs37SpCwKqgp2pDQLZ1tnQDQLol%2BuuCQLT4ZKcAQKklPGiDwLB043aDwLAkeEVAoba9d8KBTCeVFBSa01eOoxl%2FjKz%2Fc7CpJUHsEtTic89nJEP3hM%3D&txtIMO=&txtTransportName=&txtVoyageNo=&txtBillNo=" + mblno + "&LinkButtonQuery=%E6%9F%A5%E8%AF%A2&hdSelectRow=&hdData=&hdCols=%E5%BA%8F%E5%8F%B7%2C%E5%87%BA%E5%8F%A3%E6%8F%90%E5%8D%95%E5%8F%B7%2C%E8%BF%90%E8%BE%93%E5%B7%A5%E5%85%B7%E4%BF%A1%E6%81%AF%2C%E6%80%BB%E5%8D%95%2F%E5%88%86%E5%8D%95%2C%E9%A2%84%E9%85%8D%E8%88%B1%E5%8D%95%2C%E5%87%BA%E5%8F%A3%E8%BF%90%E6%8A%B5%E6%8A%A5%E5%91%8A%2C%E8%90%BD%E8%B4%A7%E6%94%B9%E9%85%8D%E7%8A%B6%E6%80%81%2C%E5%87%BA%E5%8F%A3%E8%A3%85%E8%BD%BD%2C%E5%87%BA%E5%8F%A3%E7%90%86%E8%B4%A7%2C%E5%87%BA%E5%8F%A3%E6%8A%A5%E5%85%B3%E7%8A%B6%E6%80%81%2C%E6%8F%90%E5%8D%95%E6%94%BE%E8%A1%8C%2C%E8%BD%AC%E5%8F%91%E7%8A%B6%E6%80%81&hdChildHide=&hdColsHide=&hdColSpan=%E6%8F%90%E5%8D%95%E5%8F%B7&hdMutiQuery=&hdReturnResult=&hdLoadMarkText=&hdArrivalMarkText=&hdEmptyResult=&hdTalMarkText=&hdBillRelStatus=",
                     Method = "POST"
                 };
                 // The bill number is inserted into the form data unencoded, after the fixed
                 // view-state fields, as the value of the bill-number box.
                 DotNet4.Utilities.HttpResult result2 = http2.GetHtml(item2); 
                 // GetDataHtmlList is given the data table's id attribute as the start marker and
                 // "</table>" as the end marker. Everything below parses the string it returns.
                 string resultValue = GetDataHtmlList(result2.Html, "id=\"tbData\"", "</table>");
                    // Removing the first "</tr>" joins the leading content to the next row. The
                    // first chunk the loop cuts off therefore spans both, and it is one of the two
                    // skipped rows.
                    resultValue = resultValue.Remove(resultValue.IndexOf("</tr>"), 5);
                    // Drops everything up to and including the first ">", which is the remainder
                    // of the tag the extracted text begins with.
                    resultValue = resultValue.Remove(0, resultValue.IndexOf(">") + 1);
                    
                    if (resultValue != string.Empty) {
                        int iRow = 1;
                        // Each pass cuts off the text up to and including the next "</tr>" as one
                        // row. The loop ends when no closing row tag is left, so any trailing text
                        // after the last row is ignored.
                        while (resultValue.IndexOf("</tr>") >= 0) {
                            int iEndPos = resultValue.IndexOf("</tr>");
                       
                            string strTemp = resultValue.Substring(0, iEndPos + 5);

                            resultValue = resultValue.Substring(iEndPos + 5, resultValue.Length - iEndPos - 5);
                            // The row is reduced to the text between "<tr" and "</tr>". All spaces
                            // are then removed, which is why later comparisons use tag text such
                            // as "<bstyle=".
                            strTemp = strTemp.Remove(0, strTemp.IndexOf("<tr") + 3);
                            strTemp = strTemp.Remove(strTemp.IndexOf("</tr>"), 5);
                            strTemp = strTemp.Replace(" ", "");
                            strTemp = strTemp.Replace("/r/n ", "");
                            int iCol = 1;
                           bool isSave = false;
                            // The first two chunks are header material and are skipped, as is any
                            // row whose space-free text is 40 characters or fewer. With the
                            // 40-character limit, short filler rows never reach the cell parser.
                            if (iRow != 1 && iRow != 2 && strTemp.Length > 40)  {
                                    MsOpSeaeCustomStatus oc = new MsOpSeaeCustomStatus();
                                // Cells are numbered from 1 in document order. Each pass takes the
                                // text up to the next "</td>", strips the closing tag and the
                                // opening td tag, and removes CR/LF pairs and spaces.
                                while (strTemp.IndexOf("<td") >= 0) {
                                    int iEndPosTemp = strTemp.IndexOf("</td>");

                                    string strColTemp = strTemp.Substring(0, iEndPosTemp + 5);
                                    strTemp = strTemp.Substring(iEndPosTemp + 5, strTemp.Length - iEndPosTemp - 5);
                                    strColTemp = strColTemp.Remove(strColTemp.IndexOf("</td>"), 5);
                                    strColTemp = strColTemp.Remove(0, strColTemp.IndexOf(">") + 1);
                                    strColTemp = strColTemp.Replace("\r\n", "");
                                    strColTemp = strColTemp.Replace(" ", "");
                                    if (iCol == 1) {
                                        // The first cell wraps its text in one more tag, so a
                                        // second cut through the next ">" leaves only the inner
                                        // text. That text decides whether the row is kept.
                                        strColTemp = strColTemp.Remove(0, strColTemp.IndexOf(">") + 1);
                                        // A totals label or the red "no data" marker in cell 1
                                        // marks the row as not a data row. Anything else sets
                                        // isSave, so a row missing cell 1 entirely is never saved.
                                        if (strColTemp == "合计："|| strColTemp == "<bstyle=\"color:Red\">暂无相关数据</b>")
                                            isSave = false;
                                        else
                                            isSave = true;
                                     }
                                     // Cells 11 to 20 alternate between a raw text field and a
                                     // flag set by a substring test. Cell 18 is read but not
                                     // stored.
                                     if (iCol == 11)
                                     { 
                                         oc.PREPAREDSTR = strColTemp;
                                     }
                                     if (iCol == 12)
                                     {
                                         if (strColTemp.IndexOf("接受申报") >= 0)
                                             oc.ISPREPARED = true;
                                     }
                                     if (iCol == 13)
                                     {
                                         oc.ARRIVALSTR = strColTemp; 
                                     }
                                     if (iCol == 14)
                                     {
                                         if (strColTemp.IndexOf("运抵正常") >= 0)
                                             oc.ISARRIVAL = true;
                                     }
                                     if (iCol == 15)
                                     {
                                         // When the release phrase appears, the flag is set and
                                         // the text field keeps the rest of the cell. For example,
                                         // a cell holding the phrase followed by "X" stores "X".
                                         if (strColTemp.IndexOf("单证放行") >= 0)
                                         { 
                                             oc.ISCUSTOMCLEAR = true;
                                             oc.CUSTOMCLEARSTR = strColTemp.Replace("单证放行", "");
                                        }
                                     }
                                     if (iCol == 16)
                                     {
                                         oc.BILLCLEARSTR = strColTemp;
                                     } 
                                     if (iCol == 17)
                                     {
                                         if (strColTemp.IndexOf("已放行") >= 0)
                                             oc.ISBILLCLEAR = true;
                                     }
                                     if (iCol == 19)
                                     {
                                         oc.LOADCLEARSTR = strColTemp; 
                                     } 
                                     if (iCol == 20)
                                     {
                                         if (strColTemp.IndexOf("同意装载") >= 0)
                                             oc.ISLOADCLEAR = true;
                                     } 
                                     iCol++;
                                }
                                // The object is filled even for rejected rows but is added only
                                // when cell 1 passed the check.
                                if (isSave)
                                    listMsOpSeaeCustomStatus.Add(oc);
                            }
                            iRow++;

                        }
                    }
            }
            catch (Exception e)
            {

            }
            // A caught exception leaves the list as it was. Rows saved before the failure are
            // still used, and the first of them is returned.
            if (listMsOpSeaeCustomStatus.Count > 0)
                return listMsOpSeaeCustomStatus[0];
            else
                return new MsOpSeaeCustomStatus();
        }





        /// <summary>
        /// Always returns a DBResult. Data holds the page HTML on success, and Success is false
        /// with a fixed message when any step throws.
        /// </summary>
        public static HcUtility.Comm.DBResult GetEFSTATUS(string mblnohead,string mblother)
        {

            HcUtility.Comm.DBResult ddr = new HcUtility.Comm.DBResult();
            // Success starts as true and is cleared only in the catch block.
            ddr.Success = true;
            try
            {
                DotNet4.Utilities.HttpHelper http1 = new DotNet4.Utilities.HttpHelper();
                // The prefix and serial go straight into the query string of a GET request, with
                // no encoding applied here.
                DotNet4.Utilities.HttpItem item1 = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.cargotrack.example/home/Review?MawbPrefix=" + mblnohead + "&MawbSerial=" + mblother,
                    Encoding = null,
                    Host = "www.cargotrack.example",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get"
                };
                DotNet4.Utilities.HttpResult result1 = http1.GetHtml(item1);
                string resultValue = result1.Html;
                // Everything before the body div is cut off. If the marker is missing, IndexOf
                // returns -1 and Remove throws, which takes the catch path.
                resultValue = resultValue.Remove(0, resultValue.IndexOf("<div id=\"body\""));
                // A fixed head that loads scripts and stylesheets from the remote site is put in
                // front of the cut body. This lets the fragment render as a standalone page with
                // the site's styling.
                resultValue = @"

<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"">
<head>
        <title>主单货物状态及跟踪</title>


    <script src=""http://www.cargotrack.example/Scripts/jquery-1.9.1.min.js"" type=""text/javascript""></script>
    <script src=""http://www.cargotrack.example/Scripts/jquery-ui1.9.1.min.js"" type=""text/javascript""></script>
    <script src=""http://www.cargotrack.example/Scripts/jquery.higo_plugins_ad.js"" type=""text/javascript""></script>

    <script src=""http://www.cargotrack.example/Scripts/bootstrap.min.js"" type=""text/javascript""></script>


    <link href=""http://www.cargotrack.example/Content/bootstrap/css/bootstrap.min.css"" rel=""stylesheet"" type=""text/css"" /><link href=""http://www.cargotrack.example/Content/themes/base/jquery.ui.all.css"" rel=""stylesheet"" type=""text/css"" /><link href=""http://www.cargotrack.example/Content/ContainerStatusCollect.css"" rel=""stylesheet"" type=""text/css"" />

    <script src=""http://www.cargotrack.example/Scripts/wb.js"" type=""text/javascript""></script>


<title>

</title></head>
<body>" + resultValue;
                // The HTML is returned as data for the caller to display; nothing is written to
                // the database.
                ddr.Data = resultValue;


            }
            catch
            {
                ddr.Success = false;
                 ddr.Message= "提取数据过程中发生错误,请联系系统管理员！";
            }
            return ddr;
        }




        #region 导入箱数据 
        /// <summary>
        /// Inserts one op_ctn row per DataTable row for shipment bsno, all inside one transaction.
        /// It returns true only after the commit succeeds; otherwise it returns false with the
        /// exception message in msg. headList comes back as a new, empty list.
        /// </summary>
        public static bool ImportCtnData(string bsno, HttpRequestBase request, DataTable table, out string msg, out List<MsOpSeaeDetail> headList)
        {
            bool success = false;
            msg = "";
            headList = new List<MsOpSeaeDetail>();
            // The null check runs before any connection is opened, so a null table throws to the
            // caller instead of producing a false result.
            if (table == null)
                throw new ArgumentNullException("table");
            List<string> ListColName = new List<string>();



            // Starts at 1 so the first spreadsheet row gets code "01".
            int icount = 1;
            Database dbcargo = DatabaseFactory.CreateDatabase();
            using (DbConnection cnncargo = dbcargo.CreateConnection())
            {
                cnncargo.Open();
                DbTransaction tran = cnncargo.BeginTransaction();
                try
                {
                    // Each column is read by its header name, so a table missing any of the seven
                    // headers throws on the first row and nothing is inserted. Null database
                    // values convert to empty strings.
                    foreach (DataRow row in table.Rows)
                    {
                        string cntrno = System.Convert.ToString(row["箱号"]);
                        string sealno1 = System.Convert.ToString(row["铅封号"]);
                        string ctn = System.Convert.ToString(row["尺寸类型"]);
                        string pkg= System.Convert.ToString(row["件数"]);
                        string kgs= System.Convert.ToString(row["重量"]);
                        string kingspks= System.Convert.ToString(row["包装单位"]);
                        string cbm= System.Convert.ToString(row["尺码"]);

                        // The size-type code is read by position: the first two characters are the
                        // size and the rest is the type, e.g. "40HC" gives size 40 and type "HC".
                        // A non-empty value shorter than two characters or starting with non-digits
                        // throws, which rolls back the whole import.
                        if (ctn.Trim() == "") { icount++; continue; }
                        int size=int.Parse(ctn.ToString().Trim().Substring(0, 2));
                        string ctntype=ctn.ToString().Trim().Substring(2);
                        // TEU is 2 when the first digit of the size-type code is 4 and 1
                        // otherwise. For example, "40HC" and "45GP" give 2, and "20GP" gives 1.
                        int teu=1;
                        int ctntype1=int.Parse(ctn.ToString().Trim().Substring(0,1));
                        if (ctntype1 ==4) {
                            teu*=2;
                        }
                        string strcode="";
                        // The counter is padded to two digits: 3 becomes "03" and 12 stays "12".
                        // From 100 upward the code has three digits.
                        if(icount.ToString().Length==1)
                             strcode="0"+icount.ToString();
                        else
                             strcode=icount.ToString();
                        // Rows with an empty size-type still advance the counter, so code numbers
                        // follow the spreadsheet row position. An empty value is skipped before
                        // the parsing above is reached.
                        if (ctn!="") {
                        
                     
                     // Each container is stored as a single unit, with CTNNUM fixed at 1. The full
                     // size-type code is kept in CTNALL next to the split size and type, and the
                     // unused columns get empty or zero values.
                     string strSql = "insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME,WEIGHTYPE,WEIGHKGS,WEIGHATTN,WEIGHTEL,WEIGHSIGN) values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,1,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,'',@KINDPKGS,0,'','',0,'','','')";

                    DbCommand command = dbcargo.GetSqlStringCommand(strSql);
                    // Each inserted container gets a fresh GUID as its key, so importing the same
                    // sheet twice adds duplicate rows.
                    dbcargo.AddInParameter(command, "@CTN_ID", DbType.String, System.Guid.NewGuid().ToString());
                    dbcargo.AddInParameter(command, "@BSNO", DbType.String, bsno);
                    dbcargo.AddInParameter(command, "@CTNCODE", DbType.String, strcode);
                    dbcargo.AddInParameter(command, "@SIZE", DbType.String, size.ToString());
                    dbcargo.AddInParameter(command, "@CTN", DbType.String, ctntype);
                    dbcargo.AddInParameter(command, "@TEU", DbType.Int32, teu);
                    dbcargo.AddInParameter(command, "@CTNALL", DbType.String, ctn);
                    dbcargo.AddInParameter(command, "@CNTRNO", DbType.String, cntrno);
                    dbcargo.AddInParameter(command, "@SEALNO", DbType.String, sealno1);
                    dbcargo.AddInParameter(command, "@PKGS", DbType.String, pkg);
                    dbcargo.AddInParameter(command, "@KGS", DbType.String, kgs);
                    dbcargo.AddInParameter(command, "@CBM", DbType.String, cbm);
                    dbcargo.AddInParameter(command, "@KINDPKGS", DbType.String, kingspks);
                    // Every insert runs on the shared transaction, so none is visible until the
                    // commit after the loop.
                    dbcargo.ExecuteNonQuery(command, tran);
                        }
                   
                        icount++;
                    }
                    tran.Commit();
                    success = true;
                }
                catch (Exception ex)
                {
                    // Any failure, including a parse error on a malformed size-type, undoes every
                    // row inserted so far in this call.
                    tran.Rollback();
                    success = false;
                    msg = ex.Message;
                }
            }

            return success;
        }
        #endregion  

        #region 导入子单数据 
        /// <summary>
        /// Inserts one op_manifest row per DataTable row that has a house bill number, all in one
        /// transaction. It follows the same success, msg and headList rules as the container
        /// import.
        /// </summary>
        public static bool ImportMNData(string bsno, HttpRequestBase request, DataTable table, out string msg, out List<MsOpSeaeDetail> headList)
        {
            bool success = false;
            msg = "";
            headList = new List<MsOpSeaeDetail>();
            if (table == null)
                throw new ArgumentNullException("table");
            // Loads the shipment record to get a default description. Single quotes in bsno are
            // doubled so the value stays inside the literal in the filter string.
            MsOpSeae sea = GetData("BSNO='" + (bsno ?? "").Replace("'", "''") + "'");
            List<string> ListColName = new List<string>();
            Database dbcargo = DatabaseFactory.CreateDatabase();
            using (DbConnection cnncargo = dbcargo.CreateConnection())
            {
                cnncargo.Open();
                DbTransaction tran = cnncargo.BeginTransaction();
                try
                {
                    // Columns are read by header name, so a missing header throws and the whole
                    // import rolls back.
                    foreach (DataRow row in table.Rows)
                    {
                        string mbl = System.Convert.ToString(row["分单号"]);
                        string cntrno = System.Convert.ToString(row["箱号"]);
                        string sealno1 = System.Convert.ToString(row["铅封号"]);
                        string pkg = System.Convert.ToString(row["件"]);
                        string kgs = System.Convert.ToString(row["重"]);
                        string kingspks = System.Convert.ToString(row["包装"]);
                        string cbm = System.Convert.ToString(row["尺"]);
                        string description = System.Convert.ToString(row["品名"]);
                        // A blank goods description is filled from the shipment's own description.
                        if (description == "")
                            description = sea.DESCRIPTION; 
                        // Rows with an empty house bill number are skipped silently and do not
                        // count as errors.
                        if (mbl != "")
                        {


                            
                            // Each manifest row gets a new GUID, so importing the same data again
                            // adds duplicates instead of updating rows.
                            string strSql = "insert into op_manifest (GID,BSNO,MBLNO,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,REMARK,DESCRIPTION) values (@GID,@BSNO,@MBLNO,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@KINDPKGS,'',@DESCRIPTION)";

                            DbCommand command = dbcargo.GetSqlStringCommand(strSql);
                            dbcargo.AddInParameter(command, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                            dbcargo.AddInParameter(command, "@BSNO", DbType.String, bsno);
                            dbcargo.AddInParameter(command, "@MBLNO", DbType.String, mbl);
                            dbcargo.AddInParameter(command, "@CNTRNO", DbType.String, cntrno);
                            dbcargo.AddInParameter(command, "@SEALNO", DbType.String, sealno1);
                            dbcargo.AddInParameter(command, "@PKGS", DbType.String, pkg);
                            dbcargo.AddInParameter(command, "@KGS", DbType.String, kgs);
                            dbcargo.AddInParameter(command, "@CBM", DbType.String, cbm);
                            dbcargo.AddInParameter(command, "@KINDPKGS", DbType.String, kingspks);
                            dbcargo.AddInParameter(command, "@DESCRIPTION", DbType.String, description);
                            dbcargo.ExecuteNonQuery(command, tran);
                        }

                    
                    }
                    // The commit happens only after every row has been inserted.
                    tran.Commit();
                    success = true;
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    success = false;
                    msg = ex.Message;
                }
            }

            return success;
        }
        #endregion 

           #region 增加外部接口日志
           /// <summary>
           /// Writes one op_edi_log row and one op_status row for each listed shipment found in
           /// OP_SEAE, both in one transaction. On failure it returns Success false after the
           /// rollback; on success it returns Success true with the final save message.
           /// </summary>
           public static DBResult InsertEdiLog(string BSNOS,string EDITYPE,string FILETYPE,string CARRIER,string EDISERVICE,string EDIFILE,string EDIFILEPATH,string OPNAME)
           {
               DBResult result = new DBResult();
               Database dbcargo = DatabaseFactory.CreateDatabase();
               using (DbConnection cnncargo = dbcargo.CreateConnection())
               {
                   cnncargo.Open();
                   DbTransaction tran = cnncargo.BeginTransaction();
                   try
                   {
                       // BSNOS is expected as values joined by "','". For example, "A','B','C"
                       // splits into A, B and C. A null or empty input gives one empty value.
                       string[] bsnoList = (BSNOS ?? "").Split(new string[] { "','" }, StringSplitOptions.None);
                       string bsnoParams = "";
                       // Builds one placeholder per value, such as "@BSNO0,@BSNO1,@BSNO2", so each
                       // shipment number is bound as a parameter instead of being placed in the
                       // SQL text.
                       for (int k = 0; k < bsnoList.Length; k++)
                           bsnoParams += (k == 0 ? "" : ",") + "@BSNO" + k;
                       // Both inserts select from OP_SEAE, so only numbers that exist there get
                       // rows. Unknown numbers produce no rows and raise no error.
                       string strSql = @"insert op_edi_log (MFNO,BSNO,EDITYPE,FILETYPE,CARRIER,EDISERVICE,SENDER,SENDDATE,EDIFILE,EDIFILEPATH) 
                                   Select NEWID(),BSNO,@EDITYPE,@FILETYPE,@CARRIER,@EDISERVICE,@SENDER,@SENDDATE,@EDIFILE,@EDIFILEPATH FROM OP_SEAE WHERE BSNO IN (" + bsnoParams + ") ";
                       DbCommand command = dbcargo.GetSqlStringCommand(strSql);
                       command.Parameters.Clear();
                       dbcargo.AddInParameter(command, "@EDITYPE", DbType.String, EDITYPE);
                       dbcargo.AddInParameter(command, "@FILETYPE", DbType.String, FILETYPE);
                       dbcargo.AddInParameter(command, "@CARRIER", DbType.String, CARRIER);
                       dbcargo.AddInParameter(command, "@EDISERVICE", DbType.String, EDISERVICE);
                       dbcargo.AddInParameter(command, "@SENDER", DbType.String, OPNAME);
                       dbcargo.AddInParameter(command, "@SENDDATE", DbType.DateTime, DateTime.Now); 
                       dbcargo.AddInParameter(command, "@EDIFILE", DbType.String, EDIFILE);
                       dbcargo.AddInParameter(command, "@EDIFILEPATH", DbType.String, EDIFILEPATH);
                       // The parameter names match the placeholders built above one for one, in
                       // the same order.
                       for (int k = 0; k < bsnoList.Length; k++)
                           dbcargo.AddInParameter(command, "@BSNO" + k, DbType.String, bsnoList[k]);
                       dbcargo.ExecuteNonQuery(command, tran);


                       // The status row is marked complete, with STTYPE fixed to '1'. Its time
                       // values come from separate DateTime.Now reads, so they can differ
                       // slightly.
                       string strSql1 = @"insert op_status (ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,COMPOP,INPUTTIME,STTYPE) 
                                   Select NEWID(),BSNO,@STATUS,@ISCOMP,@COMPTIME,@COMPOP,@INPUTTIME,'1' FROM OP_SEAE WHERE BSNO IN (" + bsnoParams + ") ";
                       DbCommand command1 = dbcargo.GetSqlStringCommand(strSql1);
                       // File types E, B and V are mapped to display words; any other code is used
                       // as given. For example, "V" produces the status "已发VGM".
                       string FILETYPE2 = FILETYPE;
                       if (FILETYPE == "E")
                           FILETYPE2 = "确认";
                       if (FILETYPE == "B")
                           FILETYPE2 = "订舱";
                       if (FILETYPE == "V")
                           FILETYPE2 = "VGM";

                       command.Parameters.Clear();
                       dbcargo.AddInParameter(command1, "@STATUS", DbType.String, "已发" + FILETYPE2);
                       dbcargo.AddInParameter(command1, "@ISCOMP", DbType.Boolean,true);
                       dbcargo.AddInParameter(command1, "@COMPTIME", DbType.DateTime, DateTime.Now);
                       dbcargo.AddInParameter(command1, "@COMPOP", DbType.String, OPNAME); 
                       dbcargo.AddInParameter(command1, "@INPUTTIME", DbType.DateTime, DateTime.Now);
                       for (int k = 0; k < bsnoList.Length; k++)
                           dbcargo.AddInParameter(command1, "@BSNO" + k, DbType.String, bsnoList[k]);

                       // The status insert runs on the same transaction as the log insert, so
                       // either both sets of rows are committed or neither is.
                       dbcargo.ExecuteNonQuery(command1, tran);

                       result = new DBResult();
                       result.Success = true;
                       result.Message = "成功";

                       tran.Commit();
                   }
                   catch (Exception err)
                   {
                       // On rollback, the method returns here with a fixed retry message; the
                       // exception text is not passed on.
                       tran.Rollback();
                       result.Success = false;
                       result.Message = "保存出现错误，请重试或联系系统管理员";
                       return result;
                   }
               }
               // This is reached only after a successful commit, and it replaces the message set
               // inside the try block.
               result.Success = true;
              result.Message = "保存成功";
                return result;
           }
         #endregion 

    }

}

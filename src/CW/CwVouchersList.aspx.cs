/*
 * Serves the voucher list page: it requires a logged-in user, saves per-user column layouts for
 * two grids, and exports the selected vouchers for an accounting package. On every load the user
 * id, display name, company and department come from session; a missing user id sends the request
 * to the error page. Hidden fields posted by the client carry grid layouts as JSON. Each non-empty
 * one is saved as an XML user-setting record through SaveColumnSetting (header grid) or
 * SaveColumnSetting2 (items grid), then cleared. The add button reads the first cw_design row and
 * uses its FSOFTCODE to pick a dbf, comma-text or Excel export of the order numbers in hdGid, then
 * streams the file as a download. The XML writers and readers depend on fixed element positions,
 * so they must change together.
 */
namespace CalbeRo.CW
{
    #region 引入命名空间
    using System;
    using System.Data;
    using System.Collections;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Collections.Generic;
    using CalbeRo.Models;
    using JsonHelper;
    using System.Xml;
    using System.IO;
    using CalbeRo.EntityDA;

    #endregion
    public partial class CwVouchersList : System.Web.UI.Page
    {
        #region 类变量定义
        /// <summary>
        /// Data-access object created once for each page instance, since ASP.NET builds a new page
        /// object for every request.
        /// </summary>
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Holds the same five members in the same order as SqlName2, so the underlying values line
        /// up: NAME is 0 and USERNAME is 4 in both.
        /// </summary>
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }


        public enum SqlName2
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        /// <summary>
        /// Set from Session["USERID"] in Page_Load before any save runs. The settings lookups, the
        /// ModifiedUser/CreateUser stamps and the stored XML all take the user from here.
        /// </summary>
        public string strUserID = "";/**通行证ID**/
        
        /// <summary>
        /// Scratch holder for the JSON taken from whichever hidden field is being saved. It is
        /// overwritten before each of the four save calls in Page_Load.
        /// </summary>
        private string strColumnVal;/**网格用户设置参数**/
        /// <summary>
        /// Lookup key passed to GetUserSettingByUserIDType for the voucher header grid. strType2 is
        /// the matching key for the items grid. The records inserted here are stamped with Type 1,
        /// not with these keys.
        /// </summary>
        private string strType = "48";/**网格类型用户配置**/
        private string strType2 = "49";/**网格类型用户配置**/

        /// <summary>
        /// Filled from session only when the value is present; otherwise it stays null.
        /// setExcelReport4 and setExcelReportNC embed it in the company FULLNAME lookup.
        /// </summary>
        public string strCompanyID;/**公司账套**/
        public string strShowName;/**用户显示名**/
        public string strDeptName;/**部门名称**/
        #endregion

        #region 初始化加载数据

        /// <summary>
        /// 初始化加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断用户是否登陆
            if (Session["USERID"] != null)
            {
                // Copied into the hdUserID hidden field so the client page also has the user id.
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                // With no session user, the request goes to the error page. The return keeps the
                // rest of Page_Load from running if control comes back here.
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The optional session values below are read on their own; a missing one leaves its
            // field null and does not stop the page.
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
            if (!IsPostBack)
            {
            }
            // The four hidden fields are checked on every load, so one postback can save both
            // grids. Each field is emptied after its save so the rendered page posts it back blank
            // and the same layout is not saved again.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            // hid_header feeds the same save as hid_setting. When both are filled, this one is
            // applied second, so its width, index and visibility win for any column both payloads
            // name.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            // The items-grid fields go through SaveColumnSetting2, which looks up and stores its
            // record under strType2.
            if (hid_setting2.Value.Trim() != "")
            {
                strColumnVal = hid_setting2.Value.Trim();
                SaveColumnSetting2(strColumnVal);
                hid_setting2.Value = "";
            }
            if (hid_header2.Value.Trim() != "")
            {
                strColumnVal = hid_header2.Value.Trim();
                SaveColumnSetting2(strColumnVal);
                hid_header2.Value = "";
            }
        }
        #endregion

        #region 图片按钮事件

        /// <summary>
        /// 添加按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibAdd_Click(object sender, ImageClickEventArgs e)
        {
            // Starts the export of the selected vouchers. The order numbers come from hdGid inside
            // each export method, not from this handler.
            string strSQL = "";
            T_ALL_DA TALLDA = new T_ALL_DA();
            // Only the first cw_design row is read. Its FSOFTCODE picks the export format, and the
            // same DataSet is handed on to the methods that need its other columns.
            strSQL = "SELECT top 1 * from cw_design";
            DataSet dsCwDesign = TALLDA.GetAllSQL(strSQL);
            // A null DataSet is taken to mean the account-set settings are missing, so the user
            // gets an alert and nothing is exported.
            if (dsCwDesign == null)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('请先设置帐套信息！');</script>");
            }
            else
            {
                // Code 1, 2 or 3 exports through a dbf template, 4 writes comma-separated text,
                // and 7 writes an Excel sheet. Codes 5 and 6 return without output, and any other
                // value falls through all branches and does nothing.
                if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "1")
                {
                    setExcelReport1();
                }
                else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "2")
                {
                    setExcelReport2();
                }
                else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "3")
                {
                    setExcelReport3();
                }
                else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "4")
                {
                    // This format reads AFFIXNO and ISVBM from the design row, so the row is
                    // passed in rather than queried again.
                    setExcelReport4(dsCwDesign);
                }
                else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "5")
                {
                    return;
                }
                else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "6")
                {
                    return;
                }
                else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "7")
                {
                    setExcelReportNC(dsCwDesign);
                }
            }


        }
        /// <summary>
        /// 导出金蝶迷你dbf
        /// </summary>
        protected void setExcelReport1()
        {
            // Builds one dbf export. setExcelReport2 and setExcelReport3 follow the same steps but
            // use a different template file and CwVouitemsDA method.
            T_ALL_DA TALLDA = new T_ALL_DA();

            // hdGid holds comma-separated order numbers. Doubling single quotes and turning each
            // comma into ',' produces the inside of a SQL IN list. For example, A1,B'2 becomes
            // A1','B''2, which reads as ('A1','B''2') once it is wrapped in brackets and quotes.
            string where = hdGid.Value.Trim();
            where = where.Trim().Replace("'", "''").Replace(",", "','");

            // The dbf folder is resolved under the application root by Server.MapPath. The
            // kismn.dbf template must already be there, or the user gets the missing-file alert.
            string dbfPath = "dbf";
            string fullsd = Server.MapPath(dbfPath);
            string fileName = "kismn.dbf";

            string tableName = "kismn";


            if (File.Exists(fullsd + "//" + fileName))
            {
                CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
                // The data-access call gets the IN-list text, the folder and the table name. Only
                // a return above zero counts as success. The file sent afterwards is the same
                // kismn.dbf in that folder, so whatever the call left in it is what downloads.
                int ReportSucc = cwVouitemsDA.setExcelReport1(where, fullsd, tableName);
                if (ReportSucc > 0)
                {
                    // The browser sees vouitems.dbf whatever the template is called. The name is
                    // URL-encoded as UTF-8 for the Content-Disposition header.
                    string rfilename = "vouitems.dbf";
                    string fullpath = fullsd + "//" + fileName;
                    //以字符流的形式下载文件
                    FileStream fs = new FileStream(fullpath, FileMode.Open);
                    // The whole file is buffered in memory and read with a single Read call. The
                    // (int) cast is needed because the array length must be an int.
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    Response.ContentType = "application/octet-stream";
                    //通知浏览器下载文件而不是打开
                    Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(rfilename, System.Text.Encoding.UTF8));
                    // The raw bytes go out as application/octet-stream with an attachment
                    // disposition, so the browser saves the file instead of showing it.
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops page processing after the file is written, so no page
                    // markup is appended to the binary download.
                    Response.End();
                }
                else
                {
                    // Every alert in this page uses the script key key1, and ClientScript
                    // registers one script for each type and key, so at most one alert is shown
                    // per request.
                    ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('导出凭证出错！');</script>");
                }

            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('金蝶迷你凭证文件缺失，请联系管理员！');</script>");
            }
        }
        /// <summary>
        /// 导出金蝶标准dbf
        /// </summary>
        protected void setExcelReport2()
        {
            // Same flow as setExcelReport1, but with the kisbz.dbf template, the kisbz table name
            // and CwVouitemsDA.setExcelReport2.
            T_ALL_DA TALLDA = new T_ALL_DA();


            // The IN-list text is built the same way as in setExcelReport1: quotes are doubled and
            // commas become ','.
            string where = hdGid.Value.Trim();
            where = where.Trim().Replace("'", "''").Replace(",", "','");

            string dbfPath = "dbf";
            string fullsd = Server.MapPath(dbfPath);
            string fileName = "kisbz.dbf";

            string tableName = "kisbz";
            if (File.Exists(fullsd + "//" + fileName))
            {
                CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
                // A result above zero counts as success. The kisbz.dbf file in the dbf folder is
                // then sent under the name vouitems.dbf.
                int ReportSucc = cwVouitemsDA.setExcelReport2(where, fullsd, tableName);
                if (ReportSucc > 0)
                {
                    string rfilename = "vouitems.dbf";
                    string fullpath = fullsd + "//" + fileName;
                    //以字符流的形式下载文件
                    FileStream fs = new FileStream(fullpath, FileMode.Open);
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    Response.ContentType = "application/octet-stream";
                    //通知浏览器下载文件而不是打开
                    Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(rfilename, System.Text.Encoding.UTF8));
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('导出凭证出错！');</script>");
                }

            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('金蝶标准凭证文件缺失，请联系管理员！');</script>");
            }

        }
        /// <summary>
        /// 导出金蝶K3dbf
        /// </summary>
        protected void setExcelReport3()
        {
            // Same flow as setExcelReport1, but with the kisk3.dbf template, the kisk3 table name
            // and CwVouitemsDA.setExcelReport3.
            T_ALL_DA TALLDA = new T_ALL_DA();


            string where = hdGid.Value.Trim();
            where = where.Trim().Replace("'", "''").Replace(",", "','");

            string dbfPath = "dbf";
            string fullsd = Server.MapPath(dbfPath);
            string fileName = "kisk3.dbf";

            string tableName = "kisk3";
            if (File.Exists(fullsd + "//" + fileName))
            {
                CwVouitemsDA cwVouitemsDA = new CwVouitemsDA();
                // A result above zero counts as success. The kisk3.dbf file is then streamed as
                // vouitems.dbf and Response.End ends the request.
                int ReportSucc = cwVouitemsDA.setExcelReport3(where, fullsd, tableName);
                if (ReportSucc > 0)
                {
                    string rfilename = "vouitems.dbf";
                    string fullpath = fullsd + "//" + fileName;
                    //以字符流的形式下载文件
                    FileStream fs = new FileStream(fullpath, FileMode.Open);
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    Response.ContentType = "application/octet-stream";
                    //通知浏览器下载文件而不是打开
                    Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(rfilename, System.Text.Encoding.UTF8));
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('导出凭证出错！');</script>");
                }

            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('金蝶K3凭证文件缺失，请联系管理员！');</script>");
            }
        }
        /// <summary>
        /// 导出用友文本
        /// </summary>
        /// <param name="dsCwDesign"></param>
        protected void setExcelReport4(DataSet dsCwDesign)
        {
            // Collects the text file in memory: one fixed header line, then one comma-separated
            // line for each voucher item.
            StringWriter sw = new StringWriter();
            T_ALL_DA TALLDA = new T_ALL_DA();
            String strSQL = "";
            String stREXT = "";

            string where = hdGid.Value.Trim();
            where = where.Trim().Replace("'", "''").Replace(",", "','");

            // Joins each voucher to its items on ORDNO. Style 120 converts VOUDATE to a
            // 10-character yyyy-mm-dd string, so the date text written below has no time part.
            strSQL = "SELECT c.VOUNO, c.VKNO, CONVERT(varchar(10), c.VOUDATE, 120) AS VOUDATE, c.ACCYEAR, c.ACCMONTH, c.ATTACHS, c.FCY, c.QTY, ";
            strSQL += " c.VOUPROP, c.PREPARED, c.CHECKED, c.ENTERED, c.ERRMSG, c.ISDELETE, c.DELETEUSER, c.DELETETIME, c.VOUALLNO, c.ISEXPORT,";
            strSQL += " i.GID, i.ORDNO, i.ITEMNO, i.ACCID, i.PACCID, i.ACCNAME, i.PROPERTY, i.GRADE, i.DC, i.AMTDR, i.AMTCR, i.ISFCY, i.FCYNO, ";
            strSQL += " i.FCYEXRATE, i.FCYDR, i.FCYCR, i.QTYUNIT, i.QTYDR, i.QTYCR, i.EXPLAN, i.ISDEPTACC, i.ISEMPLACC, i.ISCORPACC, i.ISITEMACC,";
            strSQL += " i.DEPTID, i.EMPLID, i.CORPID, i.PITEMID, i.ITEMID, i.FIELD10, i.FIELD9, i.FIELD8, i.FIELD7, i.FIELD6, i.FIELD5, i.FIELD4,";
            strSQL += " i.FIELD3, i.FIELD2, i.FIELD1, i.ISSYS, i.FSETTLCODE, i.FSETTLENO, i.MODIFIEDUSER, i.MODIFIEDTIME, i.CUSTOMERNAME, i.SALE, i.BLNO ";
            // Sorting by VOUALLNO and then ITEMNO keeps each voucher's lines together and in item
            // order in the output file.
            strSQL = strSQL + " FROM cw_vouchers AS c INNER JOIN cw_vouitems AS i ON c.ORDNO = i.ORDNO where i.ORDNO in ('" + where.Trim() + "') order by c.VOUALLNO,i.ITEMNO";
            DataSet ds = TALLDA.GetAllSQL(strSQL);
            string SqlWhere = "";
            // When the query returns null, nothing is written, ISEXPORT is not updated and no
            // download is sent.
            if (ds != null)
            {
                string mycompanyname = TALLDA.GetStrSQL("FULLNAME", "select top 1 FULLNAME from company where gid='" + strCompanyID + "'");
                // The fixed header line is written once, before any item line.
                stREXT = "填制凭证,V800";
                sw.WriteLine(stREXT.Trim());
                foreach (DataTable tableds in ds.Tables)
                {
                    foreach (DataRow rowds in tableds.Rows)
                    {
                        // Text fields are wrapped in double quotes unless they are empty; an empty
                        // one leaves nothing between its commas. For example, VOUNO 12 is written
                        // as "12", and an empty VKNO gives two commas in a row.
                        stREXT = rowds["VOUDATE"].ToString().Trim() == "" ? "" : "\"" + rowds["VOUDATE"].ToString().Trim() + "\"";
                        stREXT = stREXT + "," + (rowds["VKNO"].ToString().Trim() == "" ? "" : "\"" + rowds["VKNO"].ToString().Trim() + "\"");
                        stREXT = stREXT + "," + (rowds["VOUNO"].ToString().Trim() == "" ? "" : "\"" + rowds["VOUNO"].ToString().Trim() + "\"");
                        // AFFIXNO comes from the design row, so every line carries the same value;
                        // an empty setting is written as 0.
                        stREXT = stREXT + "," + (dsCwDesign.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim() == "" ? "0" : dsCwDesign.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim());
                        stREXT = stREXT + "," + (rowds["EXPLAN"].ToString().Trim() == "" ? "" : "\"" + rowds["EXPLAN"].ToString().Trim() + "\"");
                        stREXT = stREXT + "," + (rowds["ACCID"].ToString().Trim() == "" ? "" : "\"" + rowds["ACCID"].ToString().Trim() + "\"");
                        // Debit and credit amounts are written without quotes, exactly as their
                        // text comes from the DataRow.
                        stREXT = stREXT + "," + rowds["AMTDR"].ToString().Trim();
                        stREXT = stREXT + "," + rowds["AMTCR"].ToString().Trim();
                        // A fixed 0.00 fills this position on every line.
                        stREXT = stREXT + ",0.00";
                        // The check compares text with "0.00". For example, FCYDR 0.00 and FCYCR
                        // 150.00 writes 150.00. When both foreign amounts read 0.00, the local
                        // amount is used instead: AMTDR 0.00 and AMTCR 800.00 writes 800.00.
                        if (rowds["FCYDR"].ToString().Trim() != "0.00" || rowds["FCYCR"].ToString().Trim() != "0.00")
                        {
                            stREXT = stREXT + "," + (rowds["FCYDR"].ToString().Trim() == "0.00" ? rowds["FCYCR"].ToString().Trim() : rowds["FCYDR"].ToString().Trim());
                        }
                        else
                        {
                            stREXT = stREXT + "," + (rowds["AMTDR"].ToString().Trim() == "0.00" ? rowds["AMTCR"].ToString().Trim() : rowds["AMTDR"].ToString().Trim());
                        }
                        // The exchange rate is parsed as a decimal and written with two decimals,
                        // so 6.8312 becomes 6.83. The text must parse as a number, or
                        // Decimal.Parse throws and no file is sent.
                        stREXT = stREXT + "," + Decimal.Parse(rowds["FCYEXRATE"].ToString().Trim()).ToString("F2");
                        stREXT = stREXT + "," + (rowds["PREPARED"].ToString().Trim() == "" ? "" : "\"" + rowds["PREPARED"].ToString().Trim() + "\"");
                        stREXT = stREXT + "," + (rowds["FSETTLCODE"].ToString().Trim() == "" ? "" : "\"" + rowds["FSETTLCODE"].ToString().Trim() + "\"");
                        SqlWhere = "";
                        // Quotes in the account id are doubled before it goes into the cw_design
                        // query.
                        string accid = rowds["ACCID"].ToString().Trim().Replace("'", "''");
                        // Looks for a cw_design row that names this account in AR, ARFC, AP or
                        // APFC, and takes its gid column as text.
                        SqlWhere = TALLDA.GetStrSQL("gid", "select gid from cw_design where AR='" + accid + "' or ARFC='" + accid + "' or AP='" + accid + "' or APFC='" + accid + "'");
                        // When no cw_design row names the account and the account is not 100206,
                        // the two positions stay empty. Otherwise they get the quoted BLNO and
                        // VOUDATE.
                        if (SqlWhere.Trim() == "" && rowds["ACCID"].ToString().Trim() != "100206")
                        {
                            stREXT = stREXT + ",";
                            stREXT = stREXT + ",";
                        }
                        else
                        {
                            stREXT = stREXT + "," + (rowds["BLNO"].ToString().Trim() == "" ? "" : "\"" + rowds["BLNO"].ToString().Trim() + "\"");
                            stREXT = stREXT + "," + (rowds["VOUDATE"].ToString().Trim() == "" ? "" : "\"" + rowds["VOUDATE"].ToString().Trim() + "\"");
                        }
                        // Department, employee and corp ids and FIELD3 follow, each quoted when
                        // present.
                        stREXT = stREXT + "," + (rowds["DEPTID"].ToString().Trim() == "" ? "" : "\"" + rowds["DEPTID"].ToString().Trim() + "\"");
                        stREXT = stREXT + "," + (rowds["EMPLID"].ToString().Trim() == "" ? "" : "\"" + rowds["EMPLID"].ToString().Trim() + "\"");
                        stREXT = stREXT + "," + (rowds["CORPID"].ToString().Trim() == "" ? "" : "\"" + rowds["CORPID"].ToString().Trim() + "\"");
                        stREXT = stREXT + "," + (rowds["FIELD3"].ToString().Trim() == "" ? "" : "\"" + rowds["FIELD3"].ToString().Trim() + "\"");
                        // From here most positions are fixed literals or blanks. The importer
                        // reads fields by position, so adding or removing a single comma shifts
                        // every later field.
                        stREXT = stREXT + ",";
                        stREXT = stREXT + "," + (rowds["ITEMID"].ToString().Trim() == "" ? "" : "\"" + rowds["ITEMID"].ToString().Trim() + "\"");
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0.00";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        // A bit column from a DataRow prints as True or False, so a true ISVBM
                        // writes 0 and anything else writes 1.
                        stREXT = stREXT + "," + (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim().Equals("True") ? "0" : "1");
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",1";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0.00";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        // The customer name is the last field taken from the row; everything after
                        // it is fixed.
                        stREXT = stREXT + "," + (rowds["CUSTOMERNAME"].ToString().Trim() == "" ? "" : "\"" + rowds["CUSTOMERNAME"].ToString().Trim() + "\"");
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",";
                        stREXT = stREXT + ",0";
                        stREXT = stREXT + ",0.00";
                        // One WriteLine for each item row, so the file has one line per voucher
                        // item after the header.
                        sw.WriteLine(stREXT);
                    }
                }
                // The selected vouchers are marked ISEXPORT=1 before the download is sent, whether
                // or not the client keeps the file. The bool result is not checked.
                string SQLStr = " update cw_vouchers set ISEXPORT=1 where ORDNO in('" + where.Trim() + "')";
                bool GetExecuteSqlCommand = TALLDA.GetExecuteSqlCommand(SQLStr);
                // Closing the StringWriter keeps its text. Response.Write(object) writes the
                // writer's ToString().
                sw.Close();

                Response.AddHeader("Content-Disposition", "attachment; filename=report.txt");
                Response.ContentType = "application/txt";
                // The text is sent in GB2312 encoding, which the Chinese characters in the header
                // and data need.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出字符流的字符编码
                Response.Write(sw);
                // Response.End ends the request so no page markup follows the text file.
                Response.End();
            }
        }
        /// <summary>
        /// 导出用友NC文本
        /// </summary>
        /// <param name="dsCwDesign"></param>
        protected void setExcelReportNC(DataSet dsCwDesign)
        {
            // Builds the Excel export. The query's column order is the sheet's column order,
            // matched to the header text built below.
            StringWriter sw = new StringWriter();
            T_ALL_DA TALLDA = new T_ALL_DA();
            String strSQL = "";
            String stREXT = "";

            string where = hdGid.Value.Trim();
            where = where.Trim().Replace("'", "''").Replace(",", "','");

            // ROW_NUMBER over ACCID numbers the rows in the same order as the final ORDER BY. The
            // quoted literals fill fixed values, and aliases such as _20 or _26 hold blank
            // placeholder columns so later fields keep their positions.
            strSQL = "SELECT ROW_NUMBER() OVER (ORDER BY i.ACCID) AS RowNumber,'0010100011801-0001','01' pzlb,c.VOUNO,'0' fdjs,  c.PREPARED, ";
            strSQL += " CONVERT(varchar(10), c.VOUDATE, 120) AS VOUDATE, i.EXPLAN,i.ACCID,'人民币' bz,  ";
            strSQL += " i.FCYDR,i.AMTDR,'' jtbbj,'' qjbbj,'01120' ywdybm,'' dj,'' jfsl,'' dfsl,  ";
            strSQL += " i.FCYCR,i.AMTCR,'' _20,'' _21,i.BLNO,'' _23,'' _24, CONVERT(varchar(10), c.VOUDATE, 120) AS BSDATE,  ";
            strSQL += " '' _26,'' _27,'' _28,'' _29,'' _30,'' _31,'' _32,'' _33,'' _34,'' _35,'' _36,  ";
            strSQL += " '1' _37,'' _38,'' _39,  ";
            strSQL += " i.FIELD1, i.FIELD2, i.FIELD3, i.FIELD4, i.FIELD5, i.FIELD6, i.FIELD7, i.FIELD8, i.FIELD9 ";
            // The same IN-list filter as the text export is used. Rows are sorted by account
            // rather than by voucher, so lines from different vouchers mix within an account.
            strSQL = strSQL + "     FROM cw_vouchers AS c INNER JOIN cw_vouitems AS i ON c.ORDNO = i.ORDNO where i.ORDNO in ('" + where.Trim() + "') ";
            strSQL += " order by i.ACCID ";
            DataSet ds = TALLDA.GetAllSQL(strSQL);
            // With a null DataSet there is no ISEXPORT update and no download.
            if (ds != null)
            {
                string mycompanyname = TALLDA.GetStrSQL("FULLNAME", "select top 1 FULLNAME from company where gid='" + strCompanyID + "'");
                // The header string is a quoted, comma-joined list of field keys, followed by
                // tab-separated captions. Its column count lines up with the SELECT list above.
                stREXT = "\"null_$head,main_m_pk_accountingbook,main_m_pk_vouchertype,main_m_num,main_m_attachment,main_pk_prepared,main_m_prepareddate," +
                    "m_explanation,m_accsubjcode,m_pk_currtype,m_debitamount,m_localdebitamount,m_groupdebitamount,m_globaldebitamount,unitname,m_price,m_debitquantity,m_creditquantity,m_creditamount,m_localcreditamount,m_groupcreditamount,m_globalcreditamount," +
                    "m_checkno,m_checkdate,verifyno,verifydate,m_bankaccount,billtype,m_checkstyle,vat_pk_vatcountry,vat_pk_receivecountry,vat_businesscode,vat_pk_clientvatcode,vat_pk_suppliervatcode,vat_pk_taxcode,vat_direction,vat_moneyamount,m_excrate2,excrate3,excrate4," +
                    "ass_1,ass_2,ass_3,ass_4,ass_5,ass_6,ass_7,ass_8,ass_9\"" +
                    "\t核算账簿\t凭证类别编码\t凭证号\t附单据数\t制单人编码\t制单日期" +
                    "\t摘要\t科目编码\t币种\t原币借方金额\t本币借方金额\t集团本币借方金额\t全局本币借方金额\t业务单元编码\t单价\t借方数量\t贷方数量\t原币贷方金额\t本币贷方金额\t集团本币贷方金额\t全局本币贷方金额" +
                    "\t结算号\t结算日期\t核销号\t业务日期\t银行账户\t票据类型\t结算方式\t报税国家\t收货国\t交易代码\t客户VAT注册码\t供应商VAT注册码\t税码\tVAT方向\t计税金额\t组织本币汇率\t集团本币汇率\t全局本币汇率" +
                    "\t辅助核算1\t辅助核算2\t辅助核算3\t辅助核算4\t辅助核算5\t辅助核算6\t辅助核算7\t辅助核算8\t辅助核算9";
                stREXT = stREXT.Replace("\t", "\t");

                // The vouchers are marked ISEXPORT=1 before the sheet is rendered, as in the text
                // export.
                string SQLStr = " update cw_vouchers set ISEXPORT=1 where ORDNO in('" + where.Trim() + "')";
                bool GetExecuteSqlCommand = TALLDA.GetExecuteSqlCommand(SQLStr);


                ExcelDA excel = new ExcelDA();
                // Only the first table of the result is rendered. RenderToBrowser then sends the
                // stream to this request's response as report.xls.
                MemoryStream excelStream = ExcelDA.RenderToExcel(ds.Tables[0], stREXT, 1);
                ExcelDA.RenderToBrowser(excelStream, this.Context, "report.xls");


            }
        }
        #endregion

        #region 保存GRID列位置宽度等设置
        /// <summary>
        /// 保存GRID列位置宽度等设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The posted JSON is parsed first; a parse or cast failure propagates out of
            // Page_Load.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            // A record with a non-null GID means the user already has a layout for strType, so it
            // is updated. Otherwise a new record is inserted. The code relies on the lookup
            // returning an entity, with GID left null when no record exists.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                List<GridColumnEntity> columnEntitys = new List<GridColumnEntity>();
                // The stored XML is parsed back into a GridEntity. Only the page size and the
                // columns named in the payload change; GID, UserID, CreateTime and GroupBy keep
                // their stored values.
                gridEntity = GetSettingXml(userSettingEntity.Xml);//获取Xml解析
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                // Payload columns are matched to stored ones by caption (col3 against
                // Description), and the first match wins. Stored columns missing from the payload
                // are left alone, and payload columns with no match are dropped, so an update
                // never adds columns.
                foreach (JsonColumnEntity jcEntity in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity entity in gridEntity.Columns)
                    {
                        if (entity.Description.Equals(jcEntity.col3))
                        {
                            entity.Description = jcEntity.col3;
                            entity.Width = jcEntity.col5;
                            entity.Index = jcEntity.col4;
                            // A col6 of -1 keeps the stored visibility. Any other value replaces
                            // it; for example, col6 of 0 with stored 1 stores 0.
                            if (jcEntity.col6 != -1)
                            {
                                entity.VisibleState = jcEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The XML is rebuilt from the merged entity, and the whole record is written back
                // with ModifiedUser set to the current user.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;//修改用户配置
                int id = userSettingDA.UpdateUserSetting(userSettingEntity);//修改用户配置
            }
            else
            {
                // Only inserts when the JSON produced an object. The update branch above has no
                // such check.
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();//xml用户配置
                    userSettingEntity.GID = Guid.NewGuid().ToString();//用户配置ID
                    // The name and description are fixed for the header grid, and Type is set to
                    // 1.
                    userSettingEntity.Name = "CwVouchersListGridSetting";
                    userSettingEntity.Description = "凭证主表Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;//凭证主表类型ID
                    // The request URL is split at its last slash into folder and page. For
                    // example, a/CW/CwVouchersList.aspx gives Url a/CW and Page
                    // CwVouchersList.aspx.
                    string url = Request.Url.ToString();//获取URL对象
                    string strPath = url.Substring(0, url.LastIndexOf("/"));
                    string strQueryString = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);//Action
                    userSettingEntity.Url = strPath;
                    userSettingEntity.Page = strQueryString;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();//网格测试实体类
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with a default page size of 15, while the current page
                    // size comes from the payload's ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> columnEntitys = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity entity in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity entity2 = new GridColumnEntity();//网格测试列实体类
                        // When col6 is not -1, the name comes from col2 and visibility from col6.
                        // When it is -1, the name comes from the fixed caption map below and
                        // visibility is 0.
                        if (entity.col6 != -1)
                        {
                            entity2.Name = entity.col2;
                            entity2.VisibleState = entity.col6;
                        }
                        else
                        {
                            // Maps the header-grid captions to their field names. A caption not
                            // listed leaves Name unset on the column.
                            switch (entity.col3.Trim())
                            {
                                case "凭证号":
                                    entity2.Name = "VOUALLNO";
                                    break;
                                case "凭证日期":
                                    entity2.Name = "VOUDATE";
                                    break;
                                case "年":
                                    entity2.Name = "ACCYEAR";
                                    break;
                                case "月":
                                    entity2.Name = "ACCMONTH";
                                    break;
                                case "序号":
                                    entity2.Name = "VOUNO";
                                    break;
                                case "制单人":
                                    entity2.Name = "PREPARED";
                                    break;
                                case "凭证字":
                                    entity2.Name = "VKNO";
                                    break;
                                case "本位币借方":
                                    entity2.Name = "AMTDR";
                                    break;
                                case "本位币贷方":
                                    entity2.Name = "AMTCR";
                                    break;
                                case "外币借方":
                                    entity2.Name = "FCYDR";
                                    break;
                                case "外币贷方":
                                    entity2.Name = "FCYCR";
                                    break;
                                case "折合本位币借方":
                                    entity2.Name = "AMTFCYDR";
                                    break;
                                case "折合本位币贷方":
                                    entity2.Name = "AMTFCYCR";
                                    break;
                            }
                            entity2.VisibleState = 0;
                        }
                        // Caption, position and width are taken from the payload in both cases.
                        entity2.Description = entity.col3;
                        entity2.Index = entity.col4;
                        entity2.Width = entity.col5;
                        columnEntitys.Add(entity2);
                    }

                    // CreateTime is not assigned on this new entity, so the XML stores whatever
                    // default GridEntity gives it.
                    gridEntity.Columns = columnEntitys;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int i = userSettingDA.InsertUserSetting(userSettingEntity);//以XML文件存储网格数据
                    // The insert result is written into dvSaveState so the client page can read
                    // it.
                    dvSaveState.InnerHtml = i.ToString();//ret值输出
                }
            }
        }
        /// <summary>
        /// 获取回传值
        /// </summary>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // JsonHelper's ToObject returns an object, and the cast to JsonColumnGroupEntity
            // throws if the JSON maps to another type. The instance created first is only returned
            // when ToObject does not throw.
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                // The exception is rethrown, so callers see parse failures unchanged.
                throw ex;
            }
            return jsonColumnGroupEntity;
        }
        /// <summary>
        /// 生成特定XML格式的网格列状态标记(排序、宽度、位置)
        /// </summary>
        /// <param name="gridEntity">网格设置实体类</param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Writes the elements in a fixed order that GetSettingXml reads back by position: gid,
            // userid, create-time, columns, group-by, page. Each column holds name, description,
            // index, width and visible, and page holds page-default and page-pre. Reordering,
            // inserting or removing an element breaks the reader.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);

            XmlElement createTime = doc.CreateElement("create-time");
            // CreateTime is written with the default DateTime.ToString format and read back with
            // DateTime.Parse, so the round trip depends on both running under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement element = doc.CreateElement("column");

                XmlElement columnName = doc.CreateElement("name");
                columnName.InnerText = entity.Name;
                element.AppendChild(columnName);

                XmlElement columnDesc = doc.CreateElement("description");
                columnDesc.InnerText = entity.Description;
                element.AppendChild(columnDesc);

                XmlElement columnIndex = doc.CreateElement("index");
                columnIndex.InnerText = entity.Index.ToString();
                element.AppendChild(columnIndex);

                XmlElement columnWidth = doc.CreateElement("width");
                columnWidth.InnerText = entity.Width.ToString();
                element.AppendChild(columnWidth);

                XmlElement columnVisibleState = doc.CreateElement("visible");
                // Visibility is stored as the integer VisibleState; col6 values other than -1 are
                // saved as they are.
                columnVisibleState.InnerText = entity.VisibleState.ToString();
                element.AppendChild(columnVisibleState);

                columns.AppendChild(element);
            }
            root.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");

            XmlElement pageDefaultCount = doc.CreateElement("page-default");
            pageDefaultCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefaultCount);

            XmlElement pagePerCount = doc.CreateElement("page-pre");
            pagePerCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePerCount);

            root.AppendChild(page);

            // No XML declaration is added, so the root element stays the document's first child,
            // which is what GetSettingXml expects.
            doc.AppendChild(root);
            return doc;
        }
        /// <summary>
        /// 根据XML形式的特定字符串反向转化为实体类
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout by child position, not by element name, so it only accepts the
            // layout SaveUserSetting writes. A missing node or non-numeric text throws, and the
            // catch rethrows it.
            XmlDocument doc = new XmlDocument();
            GridEntity entity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] is the user-settings root only because the stored XML has no
                // declaration or leading comment.
                entity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                entity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                entity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gcEntitys = new List<GridColumnEntity>();
                // One GridColumnEntity is built for each column element, in document order.
                int totalColumn = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < totalColumn; i++)
                {
                    GridColumnEntity gcEntity = new GridColumnEntity();
                    gcEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gcEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gcEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gcEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gcEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gcEntitys.Add(gcEntity);
                }
                entity.Columns = gcEntitys;
                entity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first and page-pre second, as
                // SaveUserSetting writes them.
                entity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                entity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }
        #endregion

        #region 保存vouitems网格数据
        /// <summary>
        /// 保存vouitems网格数据
        /// </summary>
        private void SaveColumnSetting2(string tempColumnVal)
        {
            // Same flow as SaveColumnSetting, but for the items grid: it uses strType2,
            // GetSettingXml2 and SaveUserSetting2.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity2(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            // A non-null GID means an items-grid record exists for this user and it is updated;
            // otherwise a new one is inserted.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType2);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null;
                List<GridColumnEntity> columnEntitys = new List<GridColumnEntity>();
                gridEntity = GetSettingXml2(userSettingEntity.Xml);//获取Xml解析
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                // As in the header grid, columns are matched by caption and the first match wins.
                // Unmatched payload columns are dropped, and a col6 of -1 keeps the stored
                // visibility.
                foreach (JsonColumnEntity jcEntity in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity entity in gridEntity.Columns)
                    {
                        if (entity.Description.Equals(jcEntity.col3))
                        {
                            entity.Description = jcEntity.col3;
                            entity.Width = jcEntity.col5;
                            entity.Index = jcEntity.col4;
                            if (jcEntity.col6 != -1)
                            {
                                entity.VisibleState = jcEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The rebuilt XML replaces the stored XML, and the record is updated with
                // ModifiedUser set.
                userSettingEntity.Xml = SaveUserSetting2(gridEntity).OuterXml;//修改用户配置
                int id = userSettingDA.UpdateUserSetting(userSettingEntity);//修改用户配置
            }
            else
            {
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();//xml用户配置
                    userSettingEntity.GID = Guid.NewGuid().ToString();//用户配置ID
                    // The name and description mark this record as the items-grid layout, and Type
                    // is again set to 1.
                    userSettingEntity.Name = "CwVouchersListGridSetting_2";
                    userSettingEntity.Description = "凭证明细表_2Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    // The URL is split at the last slash the same way as in SaveColumnSetting.
                    string url = Request.Url.ToString();//获取URL对象
                    string strPath = url.Substring(0, url.LastIndexOf("/"));
                    string strQueryString = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);//Action
                    userSettingEntity.Url = strPath;
                    userSettingEntity.Page = strQueryString;
                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();//网格测试实体类
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> columnEntitys = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity entity in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity entity2 = new GridColumnEntity();//网格测试列实体类

                        // When col6 is not -1, the name comes from col2 and visibility from col6.
                        // When it is -1, the name comes from the items-grid caption map and
                        // visibility is 0.
                        if (entity.col6 != -1)
                        {
                            entity2.Name = entity.col2;
                            entity2.VisibleState = entity.col6;
                        }
                        else
                        {
                            // Maps the items-grid captions to field names. A caption not listed
                            // leaves Name unset.
                            switch (entity.col3.Trim())
                            {
                                case "行号":
                                    entity2.Name = "ITEMNO";
                                    break;
                                case "摘要":
                                    entity2.Name = "EXPLAN";
                                    break;
                                case "科目代码":
                                    entity2.Name = "ACCID";
                                    break;
                                case "科目名称":
                                    entity2.Name = "ACCNAME";
                                    break;
                                case "本位币借方":
                                    entity2.Name = "AMTDR";
                                    break;
                                case "本位币贷方":
                                    entity2.Name = "AMTCR";
                                    break;
                                case "外币借方":
                                    entity2.Name = "FCYDR";
                                    break;
                                case "外币贷方":
                                    entity2.Name = "FCYCR";
                                    break;
                                case "汇率":
                                    entity2.Name = "FCYEXRATE";
                                    break;
                                case "客户财务编码":
                                    entity2.Name = "CORPID";
                                    break;
                                case "客户名称":
                                    entity2.Name = "CUSTOMERNAME";
                                    break;
                                case "揽货人":
                                    entity2.Name = "SALE";
                                    break;
                                case "提单号":
                                    entity2.Name = "MBLNO";
                                    break;
                            }
                            entity2.VisibleState = 0;
                        }
                        entity2.Description = entity.col3;
                        entity2.Index = entity.col4;
                        entity2.Width = entity.col5;
                        columnEntitys.Add(entity2);
                    }

                    // CreateTime is left at the GridEntity default, as in the header-grid insert.
                    gridEntity.Columns = columnEntitys;
                    userSettingEntity.Xml = SaveUserSetting2(gridEntity).OuterXml;
                    int i = userSettingDA.InsertUserSetting(userSettingEntity);//以XML文件存储网格数据
                    // The insert result is shown in dvSaveState, the same element the header-grid
                    // save writes to.
                    dvSaveState.InnerHtml = i.ToString();//ret值输出
                }
            }
        }
        /// <summary>
        /// 获取回传值
        /// </summary>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity2(string tempValue)
        {
            // Same parse as GetPostEntity: the ToObject result is cast and any exception goes up
            // to the caller.
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroupEntity;
        }
        /// <summary>
        /// 生成特定XML格式的网格列状态标记(排序、宽度、位置)
        /// </summary>
        /// <param name="gridEntity">网格设置实体类</param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting2(GridEntity gridEntity)
        {
            // Writes the same element order as SaveUserSetting, so either parser can read either
            // grid's record. Changing one writer means changing its matching reader.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);

            XmlElement createTime = doc.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement element = doc.CreateElement("column");

                XmlElement columnName = doc.CreateElement("name");
                columnName.InnerText = entity.Name;
                element.AppendChild(columnName);

                XmlElement columnDesc = doc.CreateElement("description");
                columnDesc.InnerText = entity.Description;
                element.AppendChild(columnDesc);

                XmlElement columnIndex = doc.CreateElement("index");
                columnIndex.InnerText = entity.Index.ToString();
                element.AppendChild(columnIndex);

                XmlElement columnWidth = doc.CreateElement("width");
                columnWidth.InnerText = entity.Width.ToString();
                element.AppendChild(columnWidth);

                XmlElement columnVisibleState = doc.CreateElement("visible");
                columnVisibleState.InnerText = entity.VisibleState.ToString();
                element.AppendChild(columnVisibleState);

                columns.AppendChild(element);
            }
            root.AppendChild(columns);

            XmlElement groupBy = doc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = doc.CreateElement("page");

            XmlElement pageDefaultCount = doc.CreateElement("page-default");
            pageDefaultCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefaultCount);

            XmlElement pagePerCount = doc.CreateElement("page-pre");
            pagePerCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePerCount);

            root.AppendChild(page);

            doc.AppendChild(root);
            return doc;
        }
        /// <summary>
        /// 根据XML形式的特定字符串反向转化为实体类
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml2(string strXml)
        {
            // Positional reader for the SaveUserSetting2 layout. Any missing node or non-numeric
            // value throws, and the catch rethrows it.
            XmlDocument doc = new XmlDocument();
            GridEntity entity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                entity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                entity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                entity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gcEntitys = new List<GridColumnEntity>();
                // Column count comes from the children of the fourth root child, the columns
                // element.
                int totalColumn = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < totalColumn; i++)
                {
                    GridColumnEntity gcEntity = new GridColumnEntity();
                    gcEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gcEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gcEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gcEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gcEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gcEntitys.Add(gcEntity);
                }
                entity.Columns = gcEntitys;
                entity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Default and current page sizes are read from the page element's first and second
                // children.
                entity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                entity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }
        #endregion
    }
}

/*
 * Exports bank records and vouchers for download. One path runs a bank journal or bank statement
 * query and streams the first result table as an Excel file. The other reads the first cw_design
 * row, builds a shared " and …" SQL filter from the caller's condition and selected ORDNO values,
 * and uses the FSOFTCODE setting to pick an export format. Codes 1–3 overwrite a dBASE template
 * under the mapped "dbf" folder through SQL Server's OpenDataSource and then send that file back.
 * Code 4 writes positional comma-separated text and code 7 renders a spreadsheet. Most paths also
 * set ISEXPORT=1 on the matching cw_vouchers rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.DataAccess;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.DAL;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CalbeRo.Reports
{
    public partial class RptExport : System.Web.UI.Page
    {
        /// <summary>
        /// 银行日记账或对账单
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strCondition2"></param>
        /// <param name="formname"></param>
        protected void ExcelRptCtBankJSCheckingIndex(string strCondition, string strCondition2, string formname)
        {
            T_ALL_DA objAll = new T_ALL_DA();

            // Every query below is limited to this STARTGID, and any caller condition is added
            // with " and " after it.
            string strCtSTARTGID = BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder strSQL = new StringBuilder();

            // The second argument chooses the source table by exact text match: the journal title
            // reads ct_bank_journal, and anything else reads ct_bank_statement.
            if (strCondition2 == "银行日记账")
            {
                // The check is case-sensitive. A condition that mentions RMB gets single-currency
                // columns; any other condition also gets base-currency debit, credit and balance
                // columns (QTYDR, QTYCR, QTYBLC).
                if (strCondition.IndexOf("RMB") > -1)
                {
                    // The outer select only renames inner columns to display headers. The inner
                    // query opened by the next Append and closed by ") as ls" supplies them.
                    strSQL.Append("select VOUDATE as 凭证日期,ITEMNO as 当日序号,ACCDATE as 会计期间,EXPLAN as 摘要,VKNO as 凭证字,VOUNO as 凭证号,FENTRYID as 分录号,SETTLETYPENAME as 结算方式,BILLNO as 结算号,DR as 借方,CR as 贷方,DC as 方向,BLC as 余额,ENTERED as 经手人,CREATEUSERNAME as 制单人 from (");
                }
                else
                {
                    strSQL.Append("select VOUDATE as 凭证日期,ITEMNO as 当日序号,ACCDATE as 会计期间,EXPLAN as 摘要,VKNO as 凭证字,VOUNO as 凭证号,FENTRYID as 分录号,SETTLETYPENAME as 结算方式,BILLNO as 结算号,DR as 借方原币,QTYDR as 借方本位币,CR as 贷方原币,QTYCR as 贷方本位币,DC as 方向,BLC as 余额原币,QTYBLC as 余额本位币,ENTERED as 经手人,CREATEUSERNAME as 制单人 from (");
                }

                // Lookups resolve user, account and settlement names from their codes. ISCHECKING
                // is '' for an empty CHECKINGGID, '*' for one starting with auto, and '**'
                // otherwise. QTYBLC is BLC*FCYEXRATE rounded to two places, so a balance of 100 at
                // rate 6.5 gives 650.00.
                strSQL.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),QTYBLC=CAST((BLC*FCYEXRATE) as decimal(18,2)) from ct_bank_journal WITH(NOLOCK) where STARTGID='" + strCtSTARTGID + "'");
            }
            else
            {
                // Unlike the journal query, SETTLETYPENAME here has no isnull, so a missing
                // settlement code comes out as NULL rather than ''.
                strSQL.Append("select VOUDATE as 凭证日期,ITEMNO as 当日序号,ACCDATE as 会计期间,EXPLAN as 摘要,SETTLETYPENAME as 结算方式,BILLNO as 结算号,DR as 银行借方,CR as 银行贷方,DC as 方向,BLC as 余额,ENTERED as 经手人,CREATEUSERNAME as 制单人 from (");
                strSQL.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='" + strCtSTARTGID + "'");
            }

            // A null or empty condition adds nothing, which leaves only the STARTGID filter. Any
            // other text is spliced into the SQL as written.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSQL.Append(" and " + strCondition);
            }

            // The alias closes the derived table so the outer select and the order by can use the
            // computed columns.
            strSQL.Append(") as ls");

            // ITEMNO is cast to a number so that items sort 1, 2, 10 rather than 1, 10, 2 as text
            // would.
            strSQL.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");

            // If the query yields no DataSet, no response is written, and the page renders as
            // usual without a download.
            DataSet ds = objAll.GetAllSQL(strSQL.ToString());

            if (ds != null)
            {
                ExcelDA objExcelDA = new ExcelDA();
                // Only the first table is rendered, with an empty header text. The result is sent
                // as report.xls.
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], "");
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 导出凭证：主表和明细表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strGIDs"></param>
        /// <param name="formname"></param>
        protected void ExcelMsCwVouchersIndex(string strCondition, string strGIDs, string formname)
        {
            string strExp = "";
            T_ALL_DA objdao = new T_ALL_DA();
            //首先取出设置的财务系统
            strExp = "SELECT top 1 * from cw_design";
            // Only the first cw_design row is read. Its FSOFTCODE picks the export format, and the
            // setExcelReport4 and setExcelReportNC paths also read its AFFIXNO and ISVBM values.
            DataSet dsCwDesign = objdao.GetAllSQL(strExp);
            if (dsCwDesign == null)
            {
                // RegisterStartupScript ignores a second registration with the same type and key,
                // so all alerts in this file that share "key1" show only the first one registered
                // on a request.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('请先设置帐套信息！');</script>");
                return;
            }

            if (strGIDs.Trim() != "")
            {
                // Apostrophes are doubled first, and then each comma becomes a quote-comma-quote.
                // For example, a'b,c becomes 'a''b','c', ready for an IN list. Swapping the two
                // Replace calls would also double the quotes that the comma step adds.
                strGIDs = "'" + strGIDs.Trim().Replace("'", "''").Replace(",", "','") + "'";
            }
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Every export query ends in "where 1=1", so the condition has to start with " and
                // " to append cleanly.
                strCondition = " and " + strCondition;
            }
            if (strGIDs.Trim() != "")
            {
                // The selected voucher numbers narrow the filter further. This same string is
                // later reused in the ISEXPORT updates.
                strCondition = strCondition + " and ORDNO in (" + strGIDs + ")";
            }

            // 金蝶迷你
            if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "1")
            {
                // The one-argument overload handles the template file and the response, while the
                // three-argument overload does the SQL work against the dBASE file.
                setExcelReport1(strCondition);
            }
            // 金蝶标准
            else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "2")
            {
                setExcelReport2(strCondition);
            }
            // 金蝶K/3
            else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "3")
            {
                setExcelReport3(strCondition);
            }
            // 用友
            else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "4")
            {
                setExcelReport4(strCondition, dsCwDesign);
            }
            // 速达
            else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "5")
            {
            }
            // 网中网
            else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "6")
            {
            }
            // 用友NC
            else if (dsCwDesign.Tables[0].Rows[0]["FSOFTCODE"].ToString().Trim() == "7")
            {
                setExcelReportNC(strCondition,dsCwDesign);
            }
        }

        /// <summary>
        /// 适用于金蝶迷你软件
        /// </summary>
        /// <param name="strCondition"></param>
        protected void setExcelReport1(string strCondition) 
        {
            T_ALL_DA objdao = new T_ALL_DA();

            // Server.MapPath turns the relative "dbf" folder into a physical path. That folder
            // serves both as the OpenDataSource Data Source and as the place the file is read back
            // from.
            string sPath = "dbf";
            string pPath = Server.MapPath(sPath);

            //文件名
            string sName = "kismn.dbf";
            //表名
            string sTableName = "kismn";
            //判断文件是否存在
            if (System.IO.File.Exists(pPath + "//" + sName))
            {
                CwVouitemsDA objDA = new CwVouitemsDA();

                // The table name matches the file name without .dbf, because the dBASE provider
                // treats each file in the folder as a table. A return value above zero means the
                // delete and the insert both reported success.
                int iFsoft = setExcelReport1(strCondition, pPath, sTableName);

                if (iFsoft > 0)
                {
                    //输出文件
                    string sOutputFileName = "vouitems.dbf";  //导出后文件名
                    string sFileName = pPath + "//" + sName; //导出模板对应的路径及文件名
                    // The same template file that the SQL just filled is read back whole, so each
                    // export overwrites the previous contents of that file in place.
                    FileStream fs = new FileStream(sFileName, FileMode.Open);
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    Response.ContentType = "application/octet-stream";
                    //通知浏览器下载文件而不是打开
                    Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(sOutputFileName, Encoding.UTF8));
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops the request here, so nothing after this point in the page
                    // runs for a successful export.
                    Response.End();
                }
                else
                {
                    // Reached when the overload returns -1. Exceptions are rethrown by the
                    // overload, so they never reach this branch.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('导出凭证出错！');</script>");
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('金蝶迷你凭证文件缺失，请联系管理员！');</script>");
            }
        }

        /// <summary>
        /// 适用于金蝶标准软件 
        /// </summary>
        /// <param name="strCondition"></param>
        protected void setExcelReport2(string strCondition) 
        {
            T_ALL_DA objdao = new T_ALL_DA();

            string sPath = "dbf";
            string pPath = Server.MapPath(sPath);

            //文件名
            string sName = "kisbz.dbf";

            //表名
            string sTableName = "kisbz";

            //判断文件是否存在
            if (System.IO.File.Exists(pPath + "//" + sName))
            {
                CwVouitemsDA objDA = new CwVouitemsDA();

                // The flow is the same as the code-1 wrapper, but uses the kisbz template and
                // table. The matching overload differs only in filling FTRANSID from BLNO.
                int iFsoft = setExcelReport2(strCondition, pPath, sTableName);

                if (iFsoft > 0)
                {
                    //输出文件
                    string sOutputFileName = "vouitems.dbf";  //导出后文件名
                    string sFileName = pPath + "//" + sName; //导出模板对应的路径及文件名
                    FileStream fs = new FileStream(sFileName, FileMode.Open);
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    Response.ContentType = "application/octet-stream";
                    //通知浏览器下载文件而不是打开
                    Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(sOutputFileName, Encoding.UTF8));
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End ends the request after the file is sent, so nothing later in
                    // the page pipeline runs.
                    Response.End();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('导出凭证出错！');</script>");
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('金蝶标准凭证文件缺失，请联系管理员！');</script>");
            }
        }

        /// <summary>
        /// 适用于金蝶K3软件
        /// </summary>
        /// <param name="strCondition"></param>
        protected void setExcelReport3(string strCondition) 
        {
            T_ALL_DA objdao = new T_ALL_DA();

            string sPath = "dbf";
            string pPath = Server.MapPath(sPath);

            //文件名
            string sName = "kisk3.dbf";
            //表名
            string sTableName = "kisk3";
            //判断文件是否存在
            if (System.IO.File.Exists(pPath + "//" + sName))
            {
                CwVouitemsDA objDA = new CwVouitemsDA();

                // The flow is the same as the code-1 wrapper, with the kisk3 template. Its
                // overload does not update ISEXPORT, so vouchers exported this way keep their
                // previous export flag.
                int iFsoft = setExcelReport3(strCondition, pPath, sTableName);

                if (iFsoft > 0)
                {
                    //输出文件
                    string sOutputFileName = "vouitems.dbf";  //导出后文件名
                    string sFileName = pPath + "//" + sName; //导出模板对应的路径及文件名
                    FileStream fs = new FileStream(sFileName, FileMode.Open);
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    Response.ContentType = "application/octet-stream";
                    //通知浏览器下载文件而不是打开
                    Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(sOutputFileName, Encoding.UTF8));
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // The download finishes the request, and control does not return to the
                    // dispatcher.
                    Response.End();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('导出凭证出错！');</script>");
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('金蝶K3凭证文件缺失，请联系管理员！');</script>");
            }
        }

        /// <summary>
        /// 适用于用友软件
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="dsCwDesign"></param>
        protected void setExcelReport4(string strCondition, DataSet dsCwDesign) 
        {
            //导出Txt文件
            StringWriter swSql = new StringWriter();

            T_ALL_DA objdao = new T_ALL_DA();

            string strSQL = "";
            // Rows come from VW_cw_vouchers_vouitems and are ordered by VOUALLNO and then ITEMNO,
            // so each voucher's entries are written together in entry order.
            strSQL = "SELECT VOUNO, VKNO, CONVERT(varchar(10), VOUDATE, 120) AS VOUDATE, ACCYEAR, ACCMONTH, ATTACHS, FCY, QTY, " +
                    "VOUPROP, PREPARED, CHECKED, ENTERED, ERRMSG, ISDELETE, DELETEUSER, DELETETIME, VOUALLNO, ISEXPORT, GID, ORDNO, ITEMNO," +
                    "ACCID, PACCID, ACCNAME, PROPERTY, GRADE, DC, AMTDR, AMTCR, ISFCY, FCYNO, FCYEXRATE, FCYDR, FCYCR, QTYUNIT, QTYDR," +
                   "QTYCR, EXPLAN, ISDEPTACC, ISEMPLACC, ISCORPACC, ISITEMACC, DEPTID, EMPLID, CORPID, PITEMID, ITEMID, FIELD10, FIELD9," +
                    "FIELD8, FIELD7, FIELD6, FIELD5, FIELD4, FIELD3, FIELD2, FIELD1, ISSYS, FSETTLCODE, FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,CUSTOMERNAME,SALE,BLNO FROM VW_cw_vouchers_vouitems where 1=1" + strCondition + " order by VOUALLNO,ITEMNO";

            DataSet ds = objdao.GetAllSQL(strSQL);
            if (ds != null)
            {
                // The company name is looked up by this.strCompanyID, which comes from another
                // part of the class.
                string strCompName = objdao.GetStrSQL("FULLNAME", "select top 1 FULLNAME from company where gid='" + this.strCompanyID + "'");

                // This fixed line is written once before any entry rows, as the first line of the
                // text file.
                string strTemp = "填制凭证,V800";
                swSql.WriteLine(strTemp.Trim());

                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row becomes one line whose meaning depends on column position. Text
                        // values are wrapped in double quotes only when they are not empty, and
                        // empty values leave just the separating comma. Adding or removing any
                        // field shifts every later column.
                        strTemp = dr["VOUDATE"].ToString().Trim() == "" ? "" : "\"" + dr["VOUDATE"].ToString().Trim() + "\"";
                        strTemp += "," + (dr["VKNO"].ToString().Trim() == "" ? "" : "\"" + dr["VKNO"].ToString().Trim() + "\"");
                        strTemp += "," + (dr["VOUNO"].ToString().Trim() == "" ? "" : "\"" + dr["VOUNO"].ToString().Trim() + "\"");
                        // The attachment count comes from the design row's AFFIXNO, not from the
                        // voucher's own ATTACHS. It is the same on every line and defaults to 0
                        // when that setting is blank.
                        strTemp += "," + (dsCwDesign.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim() == "" ? "0" : dsCwDesign.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim());  //附件数
                        strTemp += "," + (dr["EXPLAN"].ToString().Trim() == "" ? "" : "\"" + dr["EXPLAN"].ToString().Trim() + "\""); //摘要
                        strTemp += "," + (dr["ACCID"].ToString().Trim() == "" ? "" : "\"" + dr["ACCID"].ToString().Trim() + "\""); //科目编码
                        strTemp += "," + dr["AMTDR"].ToString().Trim();  //本位币借方
                        strTemp += "," + dr["AMTCR"].ToString().Trim();  //本位币贷方
                        strTemp += ",0.00";
                        // Zero is detected by comparing text with "0.00". A value that prints
                        // differently, such as "0", counts as non-zero. For example, FCYDR 0.00
                        // and FCYCR 120.00 write 120.00. When both foreign sides print as 0.00,
                        // the base-currency side is used the same way.
                        if (dr["FCYDR"].ToString().Trim() != "0.00" || dr["FCYCR"].ToString().Trim() != "0.00")
                        {
                            strTemp += "," + (dr["FCYDR"].ToString().Trim() == "0.00" ? dr["FCYCR"].ToString().Trim() : dr["FCYDR"].ToString().Trim()); //原币金额
                        }
                        else
                        {
                            strTemp += "," + (dr["AMTDR"].ToString().Trim() == "0.00" ? dr["AMTCR"].ToString().Trim() : dr["AMTDR"].ToString().Trim()); //原币金额
                        }
                        // The rate is rounded to two places, so 6.8254 is written as 6.83. A NULL
                        // or empty rate turns into "" and makes decimal.Parse throw, which aborts
                        // the whole export.
                        strTemp += "," + decimal.Parse(dr["FCYEXRATE"].ToString().Trim()).ToString("F2"); //汇率
                        strTemp += "," + (dr["PREPARED"].ToString().Trim() == "" ? "" : "\"" + dr["PREPARED"].ToString().Trim() + "\"");  //制单
                        strTemp += "," + (dr["FSETTLCODE"].ToString().Trim() == "" ? "" : "\"" + dr["FSETTLCODE"].ToString().Trim() + "\"");  //结算号

                        string strIDTemp = "";
                        // Any cw_design row whose AR, ARFC, AP or APFC equals this account code
                        // marks the account as a receivable or payable account. The query returns
                        // that row's gid, or an empty string when nothing matches.
                        strIDTemp = objdao.GetStrSQL("gid", "select gid from cw_design where AR='" + dr["ACCID"].ToString().Trim() + "' or ARFC='" + dr["ACCID"].ToString().Trim() +
                            "' or AP='" + dr["ACCID"].ToString().Trim() + "' or APFC='" + dr["ACCID"].ToString().Trim() + "'");

                        //应收/应付款对应的科目才导出票据行
                        if (strIDTemp.Trim() == "" && dr["ACCID"].ToString().Trim() != "100206")
                        {
                            strTemp += ",";
                            strTemp += ",";
                        }
                        else
                        {
                            strTemp += "," + (dr["BLNO"].ToString().Trim() == "" ? "" : "\"" + dr["BLNO"].ToString().Trim() + "\"");  //票据号
                            strTemp += "," + (dr["VOUDATE"].ToString().Trim() == "" ? "" : "\"" + dr["VOUDATE"].ToString().Trim() + "\"");  //票据日期
                        }

                        strTemp += "," + (dr["DEPTID"].ToString().Trim() == "" ? "" : "\"" + dr["DEPTID"].ToString().Trim() + "\"");  //部门编码
                        strTemp += "," + (dr["EMPLID"].ToString().Trim() == "" ? "" : "\"" + dr["EMPLID"].ToString().Trim() + "\"");  //人员编码
                        strTemp += "," + (dr["CORPID"].ToString().Trim() == "" ? "" : "\"" + dr["CORPID"].ToString().Trim() + "\"");  //客商编码
                        strTemp += "," + (dr["FIELD3"].ToString().Trim() == "" ? "" : "\"" + dr["FIELD3"].ToString().Trim() + "\"");
                        // The empty and constant fields from here on fill fixed positions in the
                        // line layout. Each Append accounts for exactly one column.
                        strTemp += ",";
                        strTemp += "," + (dr["ITEMID"].ToString().Trim() == "" ? "" : "\"" + dr["ITEMID"].ToString().Trim() + "\"");  //项目编码
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",0";
                        strTemp += ",";
                        strTemp += ",0.00";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        // This is the only value in the trailing block that depends on settings:
                        // ISVBM "True" writes 0 and any other value writes 1.
                        strTemp += "," + (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim().Equals("True") ? "0" : "1");
                        strTemp += ",1";
                        strTemp += ",1";
                        strTemp += ",1";
                        strTemp += ",1";
                        strTemp += ",";
                        strTemp += ",1";
                        strTemp += ",1";
                        strTemp += ",1";
                        strTemp += ",0";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",0";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",0.00";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        // The customer name sits at a fixed position among the constants. Moving
                        // it would misalign it with the importer's column layout.
                        strTemp += "," + (dr["CUSTOMERNAME"].ToString().Trim() == "" ? "" : "\"" + dr["CUSTOMERNAME"].ToString().Trim() + "\"");  //客户
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",0";
                        strTemp += ",0";
                        strTemp += ",0";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",0";
                        strTemp += ",0";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",";
                        strTemp += ",0";
                        strTemp += ",0.00";
                        swSql.WriteLine(strTemp);
                    }
                }

                //导出后修改为已导出状态
                string strSQLM = " update cw_vouchers set ISEXPORT=1 where 1=1" + strCondition;
                bool result = objdao.GetExecuteSqlCommand(strSQLM);

                // Closing a StringWriter keeps its buffer, so Response.Write still prints the full
                // text through the writer's ToString.
                swSql.Close();
                //导出Txt文件
                Response.AddHeader("Content-Disposition", "attachment; filename=report.txt");
                Response.ContentType = "application/txt";
                // Using GB2312 instead of the default encoding writes the Chinese summaries and
                // names in that code page.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(swSql);
                Response.End();
            }
        }

        /// <summary>
        /// 适用于用友NC软件
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="dsCwDesign"></param>
        protected void setExcelReportNC(string strCondition, DataSet dsCwDesign) 
        {
            //导出Txt文件
            StringWriter swSql = new StringWriter();

            T_ALL_DA objdao = new T_ALL_DA();

            string strSQL = "";
            // Literal columns with placeholder aliases take fixed positions in the sheet.
            // ROW_NUMBER follows the same ACCID order as the final order by, so row numbers run 1,
            // 2, 3 down the output.
            strSQL = "SELECT ROW_NUMBER() OVER (ORDER BY i.ACCID) AS RowNumber,'0010100011801-0001','01' pzlb,c.VOUNO,'0' fdjs,  c.PREPARED, " +
                     " CONVERT(varchar(10), c.VOUDATE, 120) AS VOUDATE, i.EXPLAN,i.ACCID,'人民币' bz,  " + 
                     " i.FCYDR,i.AMTDR,'' jtbbj,'' qjbbj,'01120' ywdybm,'' dj,'' jfsl,'' dfsl,  " +
                     " i.FCYCR,i.AMTCR,'' _20,'' _21,i.BLNO,'' _23,'' _24, CONVERT(varchar(10), c.VOUDATE, 120) AS BSDATE,  " +
                     " '' _26,'' _27,'' _28,'' _29,'' _30,'' _31,'' _32,'' _33,'' _34,'' _35,'' _36,  " +
                     " '1' _37,'' _38,'' _39,"+
                     " i.FIELD1, i.FIELD2, i.FIELD3, i.FIELD4, i.FIELD5, i.FIELD6, i.FIELD7, i.FIELD8, i.FIELD9";

            // Both joined tables have an ORDNO column, so every occurrence of the text ORDNO in
            // the condition is prefixed with i. to keep it unambiguous in the join.
            strSQL += " FROM cw_vouchers AS c INNER JOIN cw_vouitems AS i ON c.ORDNO = i.ORDNO where 1=1" + strCondition.Replace("ORDNO","i.ORDNO");
            strSQL += " order by i.ACCID ";

            DataSet ds = objdao.GetAllSQL(strSQL);
            if (ds != null)
            {
                string strCompName = objdao.GetStrSQL("FULLNAME", "select top 1 FULLNAME from company where gid='" + this.strCompanyID + "'");

                // The header has a quoted, comma-separated list of field codes followed by
                // tab-separated Chinese titles. It is passed to the renderer along with the result
                // table.
                string strTemp = "\"null_$head,main_m_pk_accountingbook,main_m_pk_vouchertype,main_m_num,main_m_attachment,main_pk_prepared,main_m_prepareddate,m_explanation,m_accsubjcode,m_pk_currtype,m_debitamount,m_localdebitamount,m_groupdebitamount,m_globaldebitamount,unitname,m_price,m_debitquantity,m_creditquantity,m_creditamount,m_localcreditamount,m_groupcreditamount,m_globalcreditamount,m_checkno,m_checkdate,verifyno,verifydate,m_bankaccount,billtype,m_checkstyle,vat_pk_vatcountry,vat_pk_receivecountry,vat_businesscode,vat_pk_clientvatcode,vat_pk_suppliervatcode,vat_pk_taxcode,vat_direction,vat_moneyamount,m_excrate2,excrate3,excrate4,ass_1,ass_2,ass_3,ass_4,ass_5,ass_6,ass_7,ass_8,ass_9\"" +
                    "\t核算账簿\t凭证类别编码\t凭证号\t附单据数\t制单人编码\t制单日期\t摘要\t科目编码\t币种\t原币借方金额\t本币借方金额\t集团本币借方金额\t全局本币借方金额\t业务单元编码\t单价\t借方数量\t贷方数量\t原币贷方金额\t本币贷方金额\t集团本币贷方金额\t全局本币贷方金额\t结算号\t结算日期\t核销号\t业务日期\t银行账户\t票据类型\t结算方式\t报税国家\t收货国\t交易代码\t客户VAT注册码\t供应商VAT注册码\t税码\tVAT方向\t计税金额\t组织本币汇率\t集团本币汇率\t全局本币汇率\t辅助核算1\t辅助核算2\t辅助核算3\t辅助核算4\t辅助核算5\t辅助核算6\t辅助核算7\t辅助核算8\t辅助核算9";
                strTemp = strTemp.Replace("\t", "\t");

                //导出后修改为已导出状态
                string strSQLM = " update cw_vouchers set ISEXPORT=1 where 1=1" + strCondition;
                bool result = objdao.GetExecuteSqlCommand(strSQLM);

                ExcelDA objExcelDA = new ExcelDA();
                // Only the first table is rendered, with the header text and the extra argument 1.
                // The file is sent as report.xls, the same name the bank export uses.
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], strTemp, 1);
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }

        /// <summary>
        /// 金蝶迷你
        /// 导出格式是dbf格式
        /// </summary>
        public int setExcelReport1(string strCondition,string sPath,string sName)
        {
            // The result is 0 before any step runs, 1 after a successful insert, and -1 when the
            // delete or the insert reports failure.
            int iFsoft = 0;

            try
            {
                //先清除表中的所有记录
                string strSQL = "delete from OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + sPath + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + sName;

                bool result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                if (result)
                {
                    // Values are matched to the column list by position. FFCYAMT is AMTDR+AMTCR
                    // for RMB rows and FCYDR+FCYCR for other rows, so an RMB entry of 500 debit
                    // and 0 credit gives 500. The FCLSNAME, FOBJID and FOBJNAME groups 1 and 2
                    // both get CORPACC, CorpID and CUSTOMERNAME.
                    strSQL = "insert into OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + sPath + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + sName + "( FDATE,FPERIOD,FGROUP,FNUM,FENTRYID,FEXP,FACCTID,FCLSNAME1,FOBJID1,FOBJNAME1,FCLSNAME2,FOBJID2,FOBJNAME2,FCLSNAME3,FOBJID3,FOBJNAME3,FCLSNAME4,FOBJID4,FOBJNAME4,FTRANSID,FCYID,FEXCHRATE,FDC,FFCYAMT,FQTY,FPRICE,FDEBIT,FCREDIT,FSETTLCODE,FSETTLENO,FPREPARE,FPAY,FCASH,FPOSTER,FCHECKER,FATTCHMENT,FPOSTED,FMODULE,FDELETED,FSERIALNO,FTRANSDATE,FCASHFLOW,FUNITNAME,FREFERENCE) select  VouDate,AccMonth,VKNO,VOUNO,ITEMNO,ExPlan,ACCID,CORPACC,CorpID,CUSTOMERNAME,CORPACC,CorpID,CUSTOMERNAME,null,null,null,null,null,null,'',FCYNO,FCYEXRATE,DC,(case FCYNO when 'RMB' then AMTDR+AMTCR else FCYDR+FCYCR end) as FFCYAMT,null,0,AMTDR,AMTCR,FSETTLCODE,FSETTLENO,PREPARED,null,null,null,null,ATTACHS,'False',null,'False',VOUNO,null,null,null,null  from VW_cw_vouchers_vouitems where 1=1" + strCondition + " order by ORDNO,ITEMNO";
                    result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                    if (result)
                    {
                        // Success is recorded before the ISEXPORT update runs. That update's
                        // outcome is not checked, so iFsoft stays 1 either way.
                        iFsoft = 1;

                        //导出后修改为已导出状态
                        strSQL = " update cw_vouchers set ISEXPORT=1 where 1=1" + strCondition;
                        result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                    }
                    else
                    {
                        iFsoft = -1;
                    }
                }
                else
                {
                    iFsoft = -1;
                }
            }
            catch (Exception ex)
            {
                // Setting -1 has no effect for the caller, because the exception is rethrown and
                // the method never returns a value on this path.
                iFsoft = -1;
                throw ex;
            }
            finally
            {
                // This runs on every exit, including the rethrow, so the helper's connection is
                // closed even when a statement throws.
                SqlHelper.CloseConnection();
            }

            return iFsoft;
        }

        /// <summary>
        /// 适用于金蝶标准软件 
        /// </summary>
        /// <param name="strCondition"></param>
        public int setExcelReport2(string strCondition, string sPath, string sName) 
        {
            int iFsoft = 0;

            try
            {
                //先清除表中的所有记录
                string strSQL = "delete from OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + sPath + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + sName;

                bool result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                if (result)
                {
                    // This is the same as the code-1 insert except that FTRANSID takes BLNO
                    // instead of an empty string.
                    strSQL = "insert into OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + sPath + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + sName + "( FDATE,FPERIOD,FGROUP,FNUM,FENTRYID,FEXP,FACCTID,FCLSNAME1,FOBJID1,FOBJNAME1,FCLSNAME2,FOBJID2,FOBJNAME2,FCLSNAME3,FOBJID3,FOBJNAME3,FCLSNAME4,FOBJID4,FOBJNAME4,FTRANSID,FCYID,FEXCHRATE,FDC,FFCYAMT,FQTY,FPRICE,FDEBIT,FCREDIT,FSETTLCODE,FSETTLENO,FPREPARE,FPAY,FCASH,FPOSTER,FCHECKER,FATTCHMENT,FPOSTED,FMODULE,FDELETED,FSERIALNO,FTRANSDATE,FCASHFLOW,FUNITNAME,FREFERENCE) select  VouDate,AccMonth,VKNO,VOUNO,ITEMNO,ExPlan,ACCID,CORPACC,CorpID,CUSTOMERNAME,CORPACC,CorpID,CUSTOMERNAME,null,null,null,null,null,null,BLNO,FCYNO,FCYEXRATE,DC,(case FCYNO when 'RMB' then AMTDR+AMTCR else FCYDR+FCYCR end) as FFCYAMT,null,0,AMTDR,AMTCR,FSETTLCODE,FSETTLENO,PREPARED,null,null,null,null,ATTACHS,'False',null,'False',VOUNO,null,null,null,null  from VW_cw_vouchers_vouitems where 1=1" + strCondition + " order by ORDNO,ITEMNO";
                    result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                    if (result)
                    {
                        iFsoft = 1;

                        //导出后修改为已导出状态
                        strSQL = " update cw_vouchers set ISEXPORT=1 where 1=1" + strCondition;
                        // The exported vouchers are marked using the same filter as the insert.
                        // The result is assigned but does not change the return value.
                        result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                    }
                    else
                    {
                        iFsoft = -1;
                    }
                }
                else
                {
                    iFsoft = -1;
                }
            }
            catch (Exception ex)
            {
                iFsoft = -1;
                // The caller sees the exception, not -1, because it is rethrown after iFsoft is
                // set.
                throw ex;
            }
            finally
            {
                SqlHelper.CloseConnection();
            }

            return iFsoft;
        }

        /// <summary>
        /// 适用于金蝶K3软件
        /// </summary>
        /// <param name="strCondition"></param>
        public int setExcelReport3(string strCondition, string sPath, string sName) 
        {
            int iFsoft = 0;

            try
            {
                //先清除表中的所有记录
                string strSQL = "delete from OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + sPath + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + sName;

                bool result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                if (result)
                {
                    // This layout has fifteen FCLSNAME, FOBJID and FOBJNAME groups and puts
                    // FTRANSDATE second, also filled from VouDate. FFCYAMT is always AMTDR+AMTCR,
                    // whatever the currency. Values still pair with columns by position, so both
                    // lists must stay the same length.
                    strSQL = "insert into OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + sPath + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + sName + "( FDATE,FTRANSDATE,FPERIOD,FGROUP,FNUM,FENTRYID,FEXP,FACCTID,FCLSNAME1,FOBJID1,FOBJNAME1,FCLSNAME2,FOBJID2,FOBJNAME2,FCLSNAME3,FOBJID3,FOBJNAME3,FCLSNAME4,FOBJID4,FOBJNAME4,FCLSNAME5,FOBJID5,FOBJNAME5,FCLSNAME6,FOBJID6,FOBJNAME6,FCLSNAME7,FOBJID7,FOBJNAME7,FCLSNAME8,FOBJID8,FOBJNAME8,FOBJNAME9,FOBJID9,FCLSNAME9,FCLSNAME10,FOBJID10,FOBJNAME10,FCLSNAME11,FOBJID11,FOBJNAME11,FCLSNAME12,FOBJID12,FOBJNAME12,FCLSNAME13,FOBJID13,FOBJNAME13,FCLSNAME14,FOBJID14,FOBJNAME14,FCLSNAME15,FOBJID15,FOBJNAME15,FTRANSID,FCYID,FEXCHRATE,FDC,FFCYAMT,FQTY,FPRICE,FDEBIT,FCREDIT,FSETTLCODE,FSETTLENO,FPREPARE,FPAY,FCASH,FPOSTER,FCHECKER,FATTCHMENT,FPOSTED,FMODULE,FDELETED,FSERIALNO,FUNITNAME,FREFERENCE,FCASHFLOW) select  VouDate,VouDate,AccMonth,VKNO,VOUNO,ITEMNO,ExPlan,ACCID,CORPACC,CorpID,CorpID,null,CorpID,CorpID,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,BLNO,FCYNO,FCYEXRATE,DC,AMTDR+AMTCR,null,0,AMTDR,AMTCR,FSETTLCODE,FSETTLENO,PREPARED,null,null,null,null,ATTACHS,'False',null,'False',VOUNO,null,null,null  from VW_cw_vouchers_vouitems where 1=1" + strCondition + " order by ORDNO,ITEMNO";
                    result = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                    if (result)
                    {
                        // No ISEXPORT update follows a successful insert, unlike the other two
                        // overloads.
                        iFsoft = 1;
                    }
                    else
                    {
                        iFsoft = -1;
                    }
                }
                else
                {
                    iFsoft = -1;
                }
            }
            catch (Exception ex)
            {
                iFsoft = -1;
                throw ex;
            }
            finally
            {
                // The connection is closed on every exit path, including a rethrown exception.
                SqlHelper.CloseConnection();
            }

            return iFsoft;
        }
    }
}

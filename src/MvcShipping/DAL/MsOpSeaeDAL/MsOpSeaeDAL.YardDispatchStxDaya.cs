/*
 * Fetches container details for a shipment from outside yard systems and turns them into
 * MsOpSeaeDetail rows, alongside data-access helpers for bills, user visibility filters and
 * shipper lookups. GetYARDCTNList resolves a yard name to a yard code through the yard settings,
 * and GetYARDDataList routes that code to a per-yard fetcher. Each fetcher puts either the yard
 * page's HTML (when isweb is true) or a scraped container list into DBResult.Data. The scrapers
 * share GetDataHtmlList to cut out the table and SumBodyList to fold repeated container numbers
 * into one row, while AddBodyList merges a second list into a first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility.Comm;

using System.Xml.Serialization;
using CalbeRo.MvcShipping.DAL.YARDCTNXML;
using System.IO;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Creates custom bills for every entry of billList inside one database transaction, so
        /// either all of them are written or none are.
        /// </summary>
        public static DBResult CreateCustomListBill(MvcShipping.Models.MsOpSeae.MsOpSeae bs, List<MvcShipping.Models.MsOpSeaeBill.MsOpSeaeBill> billList, string type, string userid, string usercode, string companyid)
        {
            DBResult dr = new DBResult();
            // Company settings are read once, before the connection opens, and handed to each
            // CreateCustombilldb call.
            MvcShipping.Models.CompanyDef.CompanyDef cds = GetCompanyDef(companyid);
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                // The same db and trans are passed to every CreateCustombilldb call, which keeps
                // all inserts in this one transaction.
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (var d in billList)
                    {

                        CreateCustombilldb(bs, d, db, trans, type, cds, usercode, companyid);
                    }

                    dr = new DBResult();
                    dr.Success = true;
                    dr.Message = "生成成功";
                    // Commit happens only after every bill has been created; an empty billList
                    // still commits and reports success.
                    trans.Commit();

                }
                catch (Exception)
                {

                    // Any exception from any bill rolls back the whole batch, so bills written
                    // earlier in the loop are undone too, and the caller gets only a generic
                    // failure message.
                    trans.Rollback();
                    dr.Success = false;
                    dr.Message = "生成错误，请重试或联系系统管理员";
                    return dr;
                }
            }
            return dr;
        }

        /// <summary>
        /// Builds a SQL WHERE fragment, written against alias B, that limits order rows by the
        /// user's VISIBLERANGE for the order-management module. Range 4 or a missing authority row
        /// yields "1=2", which matches nothing. Range 3 keeps rows where the user's name is OP,
        /// SALE, CUSTSERVICE or DOC. Range 2 widens that to the whole department when tb is
        /// "index", and otherwise filters by company. Range 1 filters by company. Any other value
        /// returns an empty string.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string s = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(" VISIBLERANGE,OPERATERANGE ");
            sb.Append("  from VW_User_Authority ");
            sb.Append("  where [NAME]='modOrderManagement' and USERID=@userid and ISDELETE=0");
            // These defaults of "4" apply when the user has no authority row, which denies all
            // rows.
            string visiablerange = "4";
            string operaterange = "4";
            Database db2 = DatabaseFactory.CreateDatabase();
            DbCommand cmdAuthority = db2.GetSqlStringCommand(sb.ToString());
            db2.AddInParameter(cmdAuthority, "@userid", DbType.String, userid ?? "");
            IDataReader dr2 = db2.ExecuteReader(cmdAuthority);
            try
            {
                // Only the first authority row is read; the break ignores any further rows.
                while (dr2.Read())
                {
                    visiablerange = Convert.ToString(dr2["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr2["OPERATERANGE"]);
                    break;
                }
                dr2.Close();
            }
            finally
            {
                if (dr2 != null) dr2.Dispose();
            }
            if (visiablerange == "4")
            {
                s = "1=2";

            }
            else
            {
                // Names go through EscapeSqlLiteral because they are embedded as quoted literals
                // in the fragment.
                if (visiablerange == "3")
                {
                    s = " (B.OP='" + EscapeSqlLiteral(username) + "' OR B.SALE='" + EscapeSqlLiteral(username) + "' OR B.CUSTSERVICE='" + EscapeSqlLiteral(username) + "' OR B.DOC='" + EscapeSqlLiteral(username) + "')";
                }
                else if (visiablerange == "2")
                {
                    // For the index page, visibility covers every user who is both linked to this
                    // company and in the department returned by RangeDA.GetDEPTNAME.
                    if (tb == "index")
                    {
                        CalbeRo.EntityDA.RangeDA dal = new CalbeRo.EntityDA.RangeDA();
                        string dept = dal.GetDEPTNAME(userid);
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@companyid) and GID in (select userid from user_baseinfo where DEPTNAME=@deptname)");
                        Database db = DatabaseFactory.CreateDatabase();
                        DbCommand cmdDept = db.GetSqlStringCommand(strSql.ToString());
                        db.AddInParameter(cmdDept, "@companyid", DbType.String, companyid ?? "");
                        db.AddInParameter(cmdDept, "@deptname", DbType.String, dept ?? "");
                        using (IDataReader srdTmp = db.ExecuteReader(cmdDept))
                        {
                            s = "";
                            while (srdTmp.Read())
                            {
                                string showname = EscapeSqlLiteral(Convert.ToString(srdTmp["SHOWNAME"]));
                                // The first name opens the parenthesis and later names append OR
                                // groups; users A and B give " (B.OP='A' OR ... OR B.DOC='A' or
                                // B.OP='B' OR ... OR B.DOC='B')".
                                if (s == "")
                                    s = " (B.OP='" + showname + "' OR B.SALE='" + showname + "' OR B.CUSTSERVICE='" + showname + "' OR B.DOC='" + showname + "'";
                                else
                                    s += " or B.OP='" + showname + "' OR B.SALE='" + showname + "' OR B.CUSTSERVICE='" + showname + "' OR B.DOC='" + showname + "'";
                            }
                            // With no users found, the fragment falls back to "1=2"; otherwise the
                            // parenthesis opened above is closed here.
                            s = s == "" ? "1=2" : s + ")";
                            srdTmp.Close();
                        }
                    }
                    else
                    {
                        // Outside the index page, range 2 filters by company only, the same as
                        // range 1. B.Corpid is uppercased before the comparison, so companyid must
                        // already be upper case to match.
                        s = " UPPER(B.Corpid)='" + EscapeSqlLiteral(companyid) + "'";
                    }
                }
                else if (visiablerange == "1")
                {
                    s = " UPPER(B.Corpid)='" + EscapeSqlLiteral(companyid) + "'";

                }
            }
            return s;
        }

        /// <summary>
        /// Returns shippers from v_info_shipper. A non-empty strCondition is appended verbatim
        /// after WHERE, so it must be a complete SQL condition; null or empty returns every
        /// shipper.
        /// </summary>
        public static List<OpSeaeShipper> GetShipperList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("shipperID,codename,SHORTNAME,shipperdetail,shippertype");
            strSql.Append(",LOADADDRESS,DELIVERADDRESS,ISPUBLIC,CodeAndName ");
            strSql.Append(" from v_info_shipper  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetShipperRefData(strSql);
        }

        /// <summary>
        /// Runs the built query and maps each row to an OpSeaeShipper; string columns go through
        /// Convert.ToString, which turns DBNull into an empty string.
        /// </summary>
        private static List<OpSeaeShipper> SetShipperRefData(StringBuilder strSql)
        {
            List<OpSeaeShipper> shipperList = new List<OpSeaeShipper>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    OpSeaeShipper shipper = new OpSeaeShipper();
                    shipper.SHIPPERID = Convert.ToString(reader["shipperID"]);
                    shipper.CODENAME = Convert.ToString(reader["codename"]);
                    shipper.SHORTNAME = Convert.ToString(reader["SHORTNAME"]);
                    shipper.CodeAndName = Convert.ToString(reader["CodeAndName"]);
                    shipper.SHIPPERDETAIL = Convert.ToString(reader["shipperdetail"]);
                    // shippertype is narrowed to Int16 and ISPUBLIC to bool; Convert throws on
                    // DBNull for these, which aborts the whole read.
                    shipper.SHIPPERTYPE = Convert.ToInt16(reader["shippertype"]);
                    shipper.LOADADDRESS = Convert.ToString(reader["LOADADDRESS"]);
                    shipper.DELIVERADDRESS = Convert.ToString(reader["DELIVERADDRESS"]);
                    shipper.ISPUBLIC = Convert.ToBoolean(reader["ISPUBLIC"]);
                    shipperList.Add(shipper);
                }
                reader.Close();
            }
            return shipperList;
        }

        /// <summary>
        /// Resolves a yard name to its configured yard code and fetches container data through
        /// GetYARDDataList.
        /// </summary>
        public static HcUtility.Comm.DBResult GetYARDCTNList(string bsno, string mblno, string yard, string companyid, bool isweb = false)
        {
            DBResult dr = new DBResult();
            dr.Success = true;
            // The yard name is escaped and placed in a condition string for
            // MsCodeYardDataSetDAL.GetData.
            CalbeRo.MvcShipping.Models.YardDataSet.CodeYardDataSet dicsmodel = MsCodeYardDataSet.MsCodeYardDataSetDAL.GetData("YARD='" + EscapeSqlLiteral(yard) + "'", companyid);           
            // Without yard settings, or with an empty YARDCODE, no request is made and the result
            // reports failure.
            if (dicsmodel == null || dicsmodel.YARDCODE == "")
            {
                dr.Message = "不能提取数据,未设置此场站提取数据的相关的参数！";
                dr.Success = false;

            }
            else
            {
                dr = GetYARDDataList(bsno, mblno, dicsmodel.YARDCODE, isweb);
            }
            return dr;
        }

        /// <summary>
        /// Routes a yard code to its fetcher by exact, case-sensitive match; the fetchers take
        /// mblno before bsno. A code with no branch returns Success = true and the Data of a fresh
        /// DBResult, and makes no request.
        /// </summary>
        public static HcUtility.Comm.DBResult GetYARDDataList(string bsno, string mblno, string yardid, bool isweb = false)
        {
            DBResult dr = new DBResult();
            dr.Success = true;
            if (yardid == "STXKEYUN")
            {
                dr = GetSTXKEYUNCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "DAYA")
            {
                dr = GetDAYAWEBCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "JIEFENG")
            {
                dr = GetJIEFENGWEBCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "LUHAI")
            {
                dr = GetLUHAIWEBCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "ZHONGCHUANG")
            {
                dr = GetZHONGCHUANGWEBCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "YZH")
            {
                // YZH, YIHANG and LUYI all share GetYIHANGCTNList.
                dr = GetYIHANGCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "CHANGRONG")
            {
                dr = GetCHANGRONGCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "GLR")
            {
                dr = GetGLRCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "SSCZ")
            {
                dr = GetSSCZCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "WYCZ")
            {
                dr = GetWAIYUNTNList(mblno, bsno, isweb);
            }
            else if (yardid == "GLCZ")
            {
                dr = GetGLCZCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "MJCZ")
            {
                dr = GetMJCZCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "MGCZ")
            {
                dr = GetMGCZCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "MGDG")
            {
                dr = GetMGDGCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "XDF")
            {
                dr = GetXDFCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "SZX")
            {
                dr = GetSZXCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "QQCTU")
            {
                dr = GetQQCTUCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "ZHENGHUA")
            {
                dr = GetZHENGHUACTNList(mblno, bsno, isweb);
            }
            else if (yardid == "YIHANG")
            {
                dr = GetYIHANGCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "JINHENG")
            {
                dr = GetJINHENGCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "HANGJIN")
            {
                dr = GetHANJINCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "YANTAIYARD")
            {
                dr = GetYANTAIYARDList(mblno, bsno, isweb);
            }
            else if (yardid == "GANGWAN")
            {
               
                dr = GetGANGWANCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "XINBADA")
            {

                dr = GetXINBADACTNList(mblno, bsno, isweb);
            }
            else if (yardid == "QQCT")
            {

                dr = GetQQCTCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "RUNHAI")
            {
                dr = GetRUNHAICTNList(mblno, bsno, isweb);
            }
            else if (yardid == "LUYI")
            {
                dr = GetYIHANGCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "HTZX")
            {
                // HTZX reuses the MGCZ fetcher.
                dr = GetMGCZCTNList(mblno, bsno, isweb);
            }
            else if (yardid == "KEYUN")
            {
                dr = GetKEYUNCTNList(mblno, bsno, isweb);
            }
            return dr;
        }

        /// <summary>
        /// Returns the text between the first startstr and the next endstr after it. For html
        /// "aXbYc", start "X" and end "Y", the start is found at 1 and the text after it is "bYc".
        /// "Y" is then at 1, so "b" is returned.
        /// </summary>
        public static string GetDataHtmlList(string html, string startstr, string endstr)
        {
            string data = html;
            int oldl = data.Length;
            int contenstart = data.IndexOf(startstr);
            // A missing start marker yields an empty string, which the scrapers treat as "no
            // table".
            if (contenstart == -1) return "";
            data = data.Substring(contenstart + startstr.Length, oldl - contenstart - startstr.Length);
            int containlast = data.IndexOf(endstr);
            // If endstr is missing, or sits right after startstr (index 0), the whole remainder
            // after startstr is returned instead of an empty string.
            if (containlast != -1 && containlast != 0)
                data = data.Substring(0, containlast);
            return data;
        }
        /// <summary>
        /// Folds rows that share a CNTRNO into one row each, in order of first appearance. BSNO,
        /// CTNALL, TAREWEIGHT, KINDPKGS and SEALNO come from the container's first row, PKGS, KGS
        /// and CBM are summed over all its rows, and CTNNUM is set to 1. Other fields are not
        /// carried over. Rows (C1, 10 pkgs, 100 kg), (C2, 3 pkgs) and (C1, 5 pkgs, 50 kg) give C1
        /// with 15 pkgs and 150 kg, then C2 with 3 pkgs. An empty input gives an empty list.
        /// </summary>
        public static List<MsOpSeaeDetail> SumBodyList(List<MsOpSeaeDetail> bodylist)
        {
            List<MsOpSeaeDetail> templatebody = new List<MsOpSeaeDetail>();

            foreach (var d in bodylist)
            {
                bool isn = true;
                int pkgs = 0;
                decimal kgs = 0;
                decimal cbm = 0;

                foreach (var e in templatebody)
                {
                    // A container already in the output was summed when its first row was handled,
                    // so this row is skipped.
                    if (e.CNTRNO == d.CNTRNO) isn = false;
                }
                if (isn)
                {
                    MsOpSeaeDetail bodymodel = new MsOpSeaeDetail();
                    bodymodel.BSNO = d.BSNO;
                    bodymodel.CTNNUM = 1;
                    bodymodel.CNTRNO = d.CNTRNO;
                    bodymodel.CTNALL = d.CTNALL;
                    bodymodel.TAREWEIGHT = d.TAREWEIGHT;
                    bodymodel.KINDPKGS = d.KINDPKGS;
                    bodymodel.SEALNO = d.SEALNO;
                    // Sums over the whole input, including rows before d, so the work grows with
                    // the square of the row count.
                    foreach (var t in bodylist)
                    {
                        if (t.CNTRNO == d.CNTRNO)
                        {
                            pkgs += t.PKGS;
                            kgs += t.KGS;
                            cbm += t.CBM;
                        }
                    }
                    bodymodel.PKGS = pkgs;
                    bodymodel.KGS = kgs;
                    bodymodel.CBM = cbm;
                    templatebody.Add(bodymodel);
                }
            }
            return templatebody;
        }


        /// <summary>
        /// Merges bodylist2 into bodylist by CNTRNO and returns that same list instance, so the
        /// caller's bodylist changes in place. For a matching container, each listed field is
        /// copied only where the existing value is exactly "", so null fields are left alone.
        /// Numbers such as PKGS are never merged. Containers not yet present are appended as the
        /// same objects taken from bodylist2.
        /// </summary>
        public static List<MsOpSeaeDetail> AddBodyList(List<MsOpSeaeDetail> bodylist, List<MsOpSeaeDetail> bodylist2)
        {
            List<MsOpSeaeDetail> allbodylist = bodylist;
            foreach (var d in bodylist2)
            {
                bool isin = false;
                for (int i = 0; i < allbodylist.Count; i++)
                {
                    if (d.CNTRNO == allbodylist[i].CNTRNO)
                    {
                        // If bodylist itself holds duplicates, every row with this CNTRNO is
                        // filled, not just the first.
                        if (allbodylist[i].SEALNO == "") allbodylist[i].SEALNO = d.SEALNO;
                        if (allbodylist[i].EXITDOOR == "") allbodylist[i].EXITDOOR = d.EXITDOOR;
                        if (allbodylist[i].ENTERDOOR == "") allbodylist[i].ENTERDOOR = d.ENTERDOOR;
                        if (allbodylist[i].CTNSTATUS == "") allbodylist[i].CTNSTATUS = d.CTNSTATUS;
                        if (allbodylist[i].TRUCKNO == "") allbodylist[i].TRUCKNO = d.TRUCKNO;
                        if (allbodylist[i].TRUCKTYPE == "") allbodylist[i].TRUCKTYPE = d.TRUCKTYPE;
                        if (allbodylist[i].ONBORD == "") allbodylist[i].ONBORD = d.ONBORD;
                        if (allbodylist[i].ETD == "") allbodylist[i].ETD = d.ETD;
                        isin = true;
                    }
                }
                if (!isin)
                {
                    // Appended rows become part of allbodylist, so a later duplicate CNTRNO in
                    // bodylist2 matches them and fills their empty fields.
                    allbodylist.Add(d);
                }
            }
            return allbodylist;
        }

        /// <summary>
        /// 获取铁星科运目的场站柜子数据
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult GetSTXKEYUNCTNList(string mblno, string bsno, bool isweb = false)
        {
            // Queries the yard's site by bill number with two GETs: the first only collects a
            // cookie, and the second sends the query with that cookie and a Referer. With isweb,
            // the page HTML is returned as Data. Otherwise the container table is scraped into
            // MsOpSeaeDetail rows with BSNO set to bsno. Any exception returns Success = false
            // with no Data.
            DBResult dr = new DBResult();
            dr.Success = true;
            List<MsOpSeaeDetail> outlist = new List<MsOpSeaeDetail>();
            List<MsOpSeaeDetail> outlistall = new List<MsOpSeaeDetail>();
            try
            {
                string url = "http://www.stx-keyun.com/query/search_bl_no.asp";
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = url,
                    Encoding = null,
                    Host = "www.stx-keyun.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "text/html",
                    Method = "get",
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                // The cookie from this first response is carried into the second request.
                string cooki = result.Cookie;
                string URL2 = "http://www.stx-keyun.com/query/search_bl_no.asp?BL_NO1=" + mblno + "&submit1=%B2%E9%D1%AF HTTP/1.1";
                string Referer = "http://www.stx-keyun.com/query/search_bl_no.asp";

                string method2 = "GET";
                string ContentTypeByto = "application/x-www-form-urlencoded";

                item = new DotNet4.Utilities.HttpItem()
                {
                    URL = URL2,
                    Referer = Referer,
                    Encoding = null,
                    Cookie = cooki,
                    Host = "www.stx-keyun.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = ContentTypeByto,
                    Method = method2,

                };
                result = http.GetHtml(item);
                if (isweb)
                {
                    string resultshow = result.Html;
                    // The relative stylesheet path is made absolute so the returned page still
                    // finds its CSS when shown from this application.
                    resultshow = resultshow.Replace("../css/sheet.css", "http://www.stx-keyun.com/css/sheet.css");
                    dr.Data = resultshow;
                    return dr;
                }
                // The container table is the text after the packing-information heading, up to the
                // first closing table tag.
                string tablestr = GetDataHtmlList(result.Html, "装箱信息</font><br>", "</table>");

                if (tablestr != "")
                {
                    // l counts rows; row 1 is the header and is skipped.
                    int l = 1;
                    while (tablestr.IndexOf("</tr>") >= 0)
                    {
                        int ii = tablestr.IndexOf("</tr>");
                        // Each pass cuts off the text through the next "</tr>", then strips
                        // everything through "<tr>" and the closing tag, leaving only the cells.
                        string tablebodystr = tablestr.Substring(0, ii + 5);
                        tablestr = tablestr.Substring(ii + 5, tablestr.Length - ii - 5);
                        tablebodystr = tablebodystr.Remove(0, tablebodystr.IndexOf("<tr>") + 4);
                        tablebodystr = tablebodystr.Remove(tablebodystr.IndexOf("</tr>"), 5);
                        int j = 1;
                        if (l != 1)
                        {
                            MsOpSeaeDetail bodymodel = new MsOpSeaeDetail();
                            bodymodel.BSNO = bsno;
                            bodymodel.CTNNUM = 1;
                            // Cells are consumed while an upper-case "<TD" remains. Each pass cuts
                            // at the next lower-case "</td>" and drops the opening tag through its
                            // first ">", so "<TD class=a>ABC</td>" gives "ABC".
                            while (tablebodystr.IndexOf("<TD") >= 0)
                            {
                                int iss = tablebodystr.IndexOf("</td>");
                                string tablebodystr2 = tablebodystr.Substring(0, iss + 5);
                                tablebodystr = tablebodystr.Substring(iss + 5, tablebodystr.Length - iss - 5);
                                tablebodystr2 = tablebodystr2.Remove(tablebodystr2.IndexOf("</td>"), 5);
                                tablebodystr2 = tablebodystr2.Remove(0, tablebodystr2.IndexOf(">") + 1);
                                // Column positions, counted from 1: 2 container number, 3
                                // size/type, 4 seal, 6 packages, 8 weight, 10 volume, 11 tare
                                // weight; other columns are ignored.
                                if (j == 2)
                                {
                                    bodymodel.CNTRNO = tablebodystr2;
                                }
                                if (j == 3)
                                {
                                    bodymodel.CTNALL = tablebodystr2;
                                }
                                if (j == 4)
                                {
                                    bodymodel.SEALNO = tablebodystr2;
                                }
                                if (j == 6)
                                {
                                    // Unparseable package and weight cells become 0, while volume
                                    // and tare weight keep their previous values.
                                    try
                                    {
                                        bodymodel.PKGS = Convert.ToInt32(tablebodystr2);
                                    }
                                    catch
                                    {
                                        bodymodel.PKGS = 0;
                                    }
                                }
                                if (j == 8)
                                {
                                    try
                                    {
                                        bodymodel.KGS = Convert.ToDecimal(tablebodystr2);
                                    }
                                    catch
                                    {
                                        bodymodel.KGS = 0;
                                    }
                                }
                                if (j == 10)
                                {
                                    try
                                    {
                                        bodymodel.CBM = Convert.ToDecimal(tablebodystr2);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (j == 11)
                                {
                                    try
                                    {
                                        bodymodel.TAREWEIGHT = Convert.ToDecimal(tablebodystr2);
                                    }
                                    catch
                                    {
                                    }
                                }
                                j++;
                            }
                            outlist.Add(bodymodel);
                        }
                        l++;
                    }
                }
            }
            catch
            {
                dr.Success = false;
                dr.Message = "提取数据过程中发生错误,请联系系统管理员！";
                return dr;
            }
            // These rows are not passed through SumBodyList, so a container listed on several rows
            // stays as several rows.
            dr.Data = outlist.ToList();
            return dr;
        }

        /// <summary>
        /// 获取大亚目的场站数据
        /// </summary>
        /// <param name="mblno"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult GetDAYACTNList(string mblno, string bsno, string username, string password, bool isweb = false)
        {
            // Calls the yard web service method GetBackFCtnInfoXml with the credentials, the bill
            // number, an empty string and "1". The returned XML is deserialized as DAYA, and each
            // ds entry becomes one row. After a failure, the rows built before the error are still
            // returned, with Success = false.
            DBResult dr = new DBResult();
            dr.Success = true;
            List<MsOpSeaeDetail> outlist = new List<MsOpSeaeDetail>();
            try
            {
                string url = "http://www.yydy.com/GacoWebService/DyxtService.asmx";
                // ret.ToString() is parsed next, so a null result throws and lands in the catch.
                var ret = InvokeWebService.WebServiceHelper.InvokeWebService(url, "GetBackFCtnInfoXml", new object[] { username, password, mblno, "", "1" });
                StringReader str = new StringReader(ret.ToString());
                XmlSerializer serializer = new XmlSerializer(typeof(DAYA));
                DAYA inst = (DAYA)serializer.Deserialize(str);
                if (inst != null)
                {
                    foreach (var d in inst.ds)
                    {
                        MsOpSeaeDetail bodymodel = new MsOpSeaeDetail();
                        bodymodel.CNTRNO = d.CTNNO;
                        bodymodel.SEALNO = d.SEALNO;
                        // Size and type are concatenated, so "20" and "GP" give "20GP".
                        bodymodel.CTNALL = d.CTNSZ + d.CTNTP;
                        try
                        {
                            // Empty values are skipped and unparseable ones are swallowed, leaving
                            // the field at its default. Packages go through Int16, so counts above
                            // 32767 are dropped.
                            if (d.PKGS != "")
                                bodymodel.PKGS = Convert.ToInt16(d.PKGS);
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (d.ALKWGT != "")
                                bodymodel.KGS = Convert.ToDecimal(d.ALKWGT);
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (d.ALCUBAGE != "")
                                bodymodel.CBM = Convert.ToDecimal(d.ALCUBAGE);
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (d.ECTNWT != "")
                                bodymodel.TAREWEIGHT = Convert.ToDecimal(d.ECTNWT);
                        }
                        catch
                        {
                        }
                        outlist.Add(bodymodel);
                    }
                }
            }
            catch
            {
                dr.Success = false;
                dr.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            // Data is set even after a failure, unlike the other fetchers.
            dr.Data = outlist.ToList();
            return dr;
        }

        /// <summary>
        /// Fetches the yard page for the bill number through MsGetYYDYDAL.GetHtmlData. Unless isweb
        /// asks for the raw HTML, containers are scraped from one of two table layouts. Rows from
        /// either layout are then merged per container with SumBodyList.
        /// </summary>
        public static DBResult GetDAYAWEBCTNList(string mblno, string bsno, bool isweb = false)
        {
            DBResult dr = new DBResult();
            dr.Success = true;
            List<MsOpSeaeDetail> outlist = new List<MsOpSeaeDetail>();
            try
            {
                string scripturl = CalbeRo.MvcShipping.DAL.GetYYDY.MsGetYYDYDAL.GetHtmlData("www.yydy.com", "tdh=" + mblno, mblno);
                if (isweb)
                {
                    // Rewrites the relative stylesheet path to an absolute one so the returned
                    // HTML renders outside the yard's site.
                    scripturl = scripturl.Replace("../CSS/GridViewStyle.css", "http://www.yydy.com/dyxt/CSS/GridViewStyle.css");
                    dr.Data = scripturl;
                    return dr;
                }
                // The first layout is the grid whose marker text is "GridView8"; when that marker
                // is absent, the fallback layout below is tried.
                string tablestr = GetDataHtmlList(scripturl, "GridView8", "</table>");

                if (tablestr != "")
                {
                    int l = 1;
                    while (tablestr.IndexOf("</tr>") >= 0)
                    {
                        int ii = tablestr.IndexOf("</tr>");
                        string tablebodystr = tablestr.Substring(0, ii + 5);
                        tablestr = tablestr.Substring(ii + 5, tablestr.Length - ii - 5);
                        // Strips through "<tr" rather than "<tr>" because these rows carry
                        // attributes; the leftover attribute text comes before the first "<td" and
                        // is ignored.
                        tablebodystr = tablebodystr.Remove(0, tablebodystr.IndexOf("<tr") + 3);
                        tablebodystr = tablebodystr.Remove(tablebodystr.IndexOf("</tr>"), 5);
                        int j = 1;
                        // isin decides whether the row is kept; it becomes true only when column 2
                        // holds a real container number.
                        bool isin = false;
                        if (l != 1)
                        {
                            MsOpSeaeDetail bodymodel = new MsOpSeaeDetail();
                            bodymodel.BSNO = bsno;
                            bodymodel.CTNNUM = 1;
                            while (tablebodystr.IndexOf("<td") >= 0)
                            {
                                int iss = tablebodystr.IndexOf("</td>");
                                string tablebodystr2 = tablebodystr.Substring(0, iss + 5);
                                tablebodystr = tablebodystr.Substring(iss + 5, tablebodystr.Length - iss - 5);
                                tablebodystr2 = tablebodystr2.Remove(tablebodystr2.IndexOf("</td>"), 5);
                                tablebodystr2 = tablebodystr2.Remove(0, tablebodystr2.IndexOf(">") + 1);
                                // All line breaks, spaces and tabs are removed from each cell,
                                // which is why the placeholder below is compared as "<bstyle="
                                // with no space.
                                tablebodystr2 = tablebodystr2.Replace("\r\n", "");
                                tablebodystr2 = tablebodystr2.Replace(" ", "");
                                tablebodystr2 = tablebodystr2.Replace("\t", "");
                                if (j == 2)
                                {
                                    // Column 2 wraps the number in a link; the anchor tags are
                                    // removed so only the text remains.
                                    tablebodystr2 = tablebodystr2.Remove(0, tablebodystr2.IndexOf(">") + 1);
                                    tablebodystr2 = tablebodystr2.Remove(tablebodystr2.IndexOf("</a>"), 4);
                                    // An empty cell or the red no-data notice marks a row without
                                    // a container, and that row is dropped.
                                    if (tablebodystr2 == "" || tablebodystr2 == "<bstyle=\"color:Red\">暂无相关数据</b>")
                                        isin = false;
                                    else
                                        isin = true;
                                    bodymodel.CNTRNO = tablebodystr2;
                                }
                                // In this layout: 4 size/type, 6 tare weight, 7 seal, 8 package
                                // kind, 9 packages, 10 weight, 11 volume.
                                if (j == 4)
                                {
                                    bodymodel.CTNALL = tablebodystr2;
                                }
                                if (j == 6)
                                {
                                    try
                                    {
                                        bodymodel.TAREWEIGHT = Convert.ToDecimal(tablebodystr2);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (j == 7)
                                {
                                    bodymodel.SEALNO = tablebodystr2;
                                }
                                if (j == 8)
                                {
                                    bodymodel.KINDPKGS = tablebodystr2;
                                }
                                if (j == 9)
                                {
                                    try
                                    {
                                        // Packages arrive with a ".000" suffix, so "120.000"
                                        // becomes "120"; a value without that suffix makes Remove
                                        // throw and PKGS falls to 0.
                                        tablebodystr2 = tablebodystr2.Remove(tablebodystr2.IndexOf(".000"), 4);
                                        bodymodel.PKGS = Convert.ToInt32(tablebodystr2);
                                    }
                                    catch
                                    {
                                        bodymodel.PKGS = 0;
                                    }
                                }
                                if (j == 10)
                                {
                                    try
                                    {
                                        bodymodel.KGS = Convert.ToDecimal(tablebodystr2);
                                    }
                                    catch
                                    {
                                        bodymodel.KGS = 0;
                                    }
                                }
                                if (j == 11)
                                {
                                    try
                                    {
                                        bodymodel.CBM = Convert.ToDecimal(tablebodystr2);
                                    }
                                    catch
                                    {
                                        bodymodel.CBM = 0;
                                    }
                                }
                                j++;
                            }
                            if (isin)
                                outlist.Add(bodymodel);
                        }
                        l++;
                    }
                }
                else//有的港区就选一般的格式就可以 总体来说总体信息不需要修改，就箱信息需要修改
                {
                    // The fallback takes the body of the part-bill table up to the whole-bill
                    // total label.
                    tablestr = GetDataHtmlList(scripturl, "#partBillTable tbody", "整票合计");
                    if (tablestr != "")
                    {
                        int l = 1;
                        while (tablestr.IndexOf("</tr>") >= 0)
                        {
                            int ii = tablestr.IndexOf("</tr>");
                            string tablebodystr = tablestr.Substring(0, ii + 5);
                            tablestr = tablestr.Substring(ii + 5, tablestr.Length - ii - 5);
                            tablebodystr = tablebodystr.Remove(0, tablebodystr.IndexOf("<tr") + 3);
                            tablebodystr = tablebodystr.Remove(tablebodystr.IndexOf("</tr>"), 5);
                            int j = 1;
                            // Rows that contain the this-bill total label are skipped. No header
                            // row is skipped in this layout, since l is counted but not used.
                            if (tablebodystr.ToString().IndexOf("此票总计") < 0)
                            {
                                MsOpSeaeDetail bodymodel = new MsOpSeaeDetail();
                                bodymodel.BSNO = bsno;
                                bodymodel.CTNNUM = 1;
                                while (tablebodystr.IndexOf("<td") >= 0)
                                {
                                    int iss = tablebodystr.IndexOf("</td>");
                                    string tablebodystr2 = tablebodystr.Substring(0, iss + 5);
                                    tablebodystr = tablebodystr.Substring(iss + 5, tablebodystr.Length - iss - 5);
                                    tablebodystr2 = tablebodystr2.Remove(tablebodystr2.IndexOf("</td>"), 5);
                                    tablebodystr2 = tablebodystr2.Remove(0, tablebodystr2.IndexOf(">") + 1);
                                    tablebodystr2 = tablebodystr2.Replace("\r\n", "");
                                    tablebodystr2 = tablebodystr2.Replace(" ", "");
                                    tablebodystr2 = tablebodystr2.Replace("\t", "");
                                    // Fallback columns: 2 container number (text after its first
                                    // tag), 3 seal, 4 size/type, 5 packages, 7 weight, 8 volume;
                                    // unparseable numbers become 0.
                                    if (j == 2)
                                    {
                                        tablebodystr2 = tablebodystr2.Remove(0, tablebodystr2.IndexOf(">") + 1);
                                        bodymodel.CNTRNO = tablebodystr2;
                                    }
                                    if (j == 3)
                                    {
                                        bodymodel.SEALNO = tablebodystr2;
                                    }
                                    if (j == 4)
                                    {
                                        bodymodel.CTNALL = tablebodystr2;
                                    }
                                    if (j == 5)
                                    {
                                        try
                                        {
                                            bodymodel.PKGS = Convert.ToInt32(tablebodystr2);
                                        }
                                        catch
                                        {
                                            bodymodel.PKGS = 0;
                                        }
                                    }
                                    else if (j == 7)
                                    {
                                        try
                                        {
                                            bodymodel.KGS = Convert.ToDecimal(tablebodystr2);
                                        }
                                        catch
                                        {
                                            bodymodel.KGS = 0;
                                        }
                                    }
                                    else if (j == 8)
                                    {
                                        try
                                        {
                                            bodymodel.CBM = Convert.ToDecimal(tablebodystr2);
                                        }
                                        catch
                                        {
                                            bodymodel.CBM = 0;
                                        }
                                    }
                                    j++;
                                }
                                outlist.Add(bodymodel);
                            }
                            l++;
                        }
                    }
                }
                // Rows from either layout are folded here, so split rows for one container yield
                // one row with summed packages, weight and volume.
                outlist = SumBodyList(outlist);
            }
            catch
            {
                dr.Success = false;
                dr.Message = "提取数据过程中发生错误,请联系系统管理员！";
                return dr;
            }
            // On success, Data holds the merged list; on failure, the method has already returned
            // without setting Data.
            dr.Data = outlist.ToList();
            return dr;
        }
    }
}

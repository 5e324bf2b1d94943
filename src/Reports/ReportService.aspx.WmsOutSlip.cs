/*
 * Prepares an outbound warehouse slip for printing by saving, per user, eight SQL queries that
 * pull the slip header, its detail lines, fee lines, related records, client and storage parties,
 * the user and the company. The method first settles the company from the user, then loads the
 * user's existing "WMSOUTREPORT" query record. It either rewrites that record's queries or inserts
 * a new record holding the same queries, and hands the company, record and user ids to
 * GetJosonResult. It reads and overwrites the page fields strUserID and strCompanyID, which other
 * members of the partial class share.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// 出库单打印
        /// </summary>
        /// <param name="tempBSNO">出库单的BSNO</param>
        /// <returns></returns>
        private string PrintWmsOut(string tempUserID, string tempBSNO)
        {
            string retJsonString = "";
            // Single quotes are doubled so the value stays inside the quoted SQL literal, e.g. A'B
            // becomes A''B. A null BSNO stays null, and string.Format then writes it as an empty
            // string, giving BSNO=''.
            string safeBSNO = tempBSNO == null ? null : tempBSNO.Replace("'", "''");
            // Built from the page field strUserID, not from the tempUserID parameter; the company
            // lookup below is the only place that uses the parameter.
            string safeUserID = strUserID == null ? null : strUserID.Replace("'", "''");
            CompanyEntity companyE = new CompanyEntity();
            CompanyDA companyD = new CompanyDA();
            companyE = companyD.GetCompanyByUserID(tempUserID);
            // strCompanyID is replaced only when a company was found; otherwise it keeps whatever
            // value the page field already held.
            if (companyE.GID != null)
            { 
                strCompanyID = companyE.GID;
            }
            // Escaped after the company lookup so that the query text reflects the final
            // strCompanyID.
            string escapedCompanyID = strCompanyID == null ? null : strCompanyID.Replace("'", "''");
            ReportDBSourceDA reportDA = new ReportDBSourceDA();
            ReportDBSourceEntity reportE = new ReportDBSourceEntity();
            // A non-null GID on the returned entity means a stored record already exists for this
            // user and type, which selects the update path below; otherwise a new record is
            // inserted.
            reportE = reportDA.GetReportDBSourceByUserIDAndType(strUserID, "WMSOUTREPORT");
            //sql 里面的参数根据现实的情况未必为bsno或者户id
            int passnum;
            if (reportE.GID != null)
            {
                // Slip header query: dates are cut to char(10) with style 120, leaving only the
                // yyyy-mm-dd part. Each '×' in TRUCKNO becomes CR LF so that truck numbers print
                // on separate lines. blno takes the first BLNO of any inbound record that feeds
                // this slip.
                reportE.SqlString_1 = string.Format("SELECT GID,ASSOCIATEDNO,BSNO,CLIENTGID,CLIENTCODE,CUSTOMERNAME,convert(char(10),DODATE,120) as DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,  GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,GOODSPFSL,GOODSOUTFEE, replace(TRUCKNO,'×',char(13)+char(10)) TRUCKNO , REMARK,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,GOODSPACKPFSL,ARFEE,APFEE,INSPECTIONNO,CUSTOMNO,CORPID,CLIENTNAMEOLD,convert(char(10),OLDCUSTFEEDATE,120) as OLDCUSTFEEDATE,convert(char(10),VALIDDATE,120) as VALIDDATE,TOTALNO,REMARK2,CLIENTBSNO,blno=(select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno=wms_out.bsno)) FROM wms_out WHERE BSNO='{0}' ", safeBSNO);
                // Detail lines joined to their inbound records. Because the WHERE clause tests b
                // columns, only lines whose inbound record is undeleted and locked are returned.
                // days counts both ends: in on day 1, out on day 3 gives 2+1 = 3.
                reportE.SqlString_2 = string.Format(" SELECT a.GID,b.BLNO,a.INBSNO,a.OUTBSNO,a.CUSTOMERNAME,a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,b.WMSDATE INDATE,convert(char(10),a.DODATE,120) as OUTDATE,  b.GOODSRKSL,b.GOODSSTOCK,b.GOODSPACKSTOCK,a.GOODSPACKPFSL,a.GOODSPFSL,a.GOODSOUTFEE, datediff(day,b.WMSDATE,a.DODATE)+1 days,a.feedays,a.TRUCKNO, a.CREATEUSER, a.CREATETIME, a.REMARK, a.ARFEE, a.APFEE, a.ISLOCK, a.LOCKTIME, a.LOCKUSER, a.CORPID, a.CLIENTNAMEOLD,convert(char(10),a.OLDCUSTFEEDATE,120) as OLDCUSTFEEDATE,convert(char(10),a.STARTBILLINGDATE,120) as STARTBILLINGDATE,convert(char(10),a.ENDBILLINGDATE,120) as ENDBILLINGDATE  FROM wms_out_detail a left outer join wms b on a.INBSNO=b.GID where b.ISDELETE=0 and b.ISLOCK=1 and a.OUTBSNO='{0}'   ORDER BY a.bsno ", safeBSNO);
                // Fee lines for every detail line of the slip, with MODIFIEDUSER swapped for that
                // user's display name and rows ordered so that each detail line's fees group
                // together.
                reportE.SqlString_3 = string.Format("SELECT GID,FEEGRADE,FEETYPE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,FEESCALE,FEEUNIT,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER),MODIFIEDTIME,ASSOCIATEDNO FROM wms_rate_detail WHERE ASSOCIATEDNO in (SELECT GID FROM wms_out_detail where OUTBSNO='{0}') ORDER BY ASSOCIATEDNO,FEETYPE,FEEGRADE,CREATETIME ", safeBSNO);
                // Rows whose bsno matches the ASSOCIATEDNO of the slip.
                reportE.SqlString_4 = string.Format("select * from op_zenmerio where bsno in (select top 1 ASSOCIATEDNO FROM wms_out WHERE BSNO='{0}')", safeBSNO);
                // The client party: info_client rows whose SHORTNAME equals the slip's
                // CUSTOMERNAME. The next query does the same with STORAGENAME to get the storage
                // party.
                reportE.SqlString_5 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT CUSTOMERNAME FROM wms_out WHERE CUSTOMERNAME=info_client.SHORTNAME and  BSNO='{0}')", safeBSNO);
                reportE.SqlString_6 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT STORAGENAME FROM wms_out WHERE STORAGENAME=info_client.SHORTNAME and  BSNO='{0}')", safeBSNO);
                // User profile row for the current user, joining [user] to user_baseinfo. The
                // escaped id is appended directly, and a null id becomes an empty literal.
                reportE.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + safeUserID + "'";
                reportE.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + escapedCompanyID + "'";
                // Only a return value of exactly 1 counts as success. Any other value returns
                // empty ids, so the caller receives no report to open.
                passnum = reportDA.UpdateReportSql(reportE);
                if (passnum == 1)
                {
                    retJsonString = this.GetJosonResult(strCompanyID, reportE.GID, strUserID);
                }
                else
                {
                    retJsonString = this.GetJosonResult("", "", "");
                }
            }
            else
            {
                // A fresh GUID keys the new record, and that key is the report id handed to
                // GetJosonResult on success.
                reportE.GID = Guid.NewGuid().ToString();
                // Descriptive fields are set to empty strings rather than left null. Type is
                // stored as "" here, not "WMSOUTREPORT".
                reportE.ReportID = "";
                reportE.Name = "";
                reportE.Description = "";
                reportE.CreateUser = strUserID;
                reportE.Type = "";
                reportE.UserID = strUserID;
                // The same eight queries as in the update branch, so a first print and every later
                // print store identical query text for a given slip.
                reportE.SqlString_1 = string.Format("SELECT GID,ASSOCIATEDNO,BSNO,CLIENTGID,CLIENTCODE,CUSTOMERNAME,convert(char(10),DODATE,120) as DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,  GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,GOODSPFSL,GOODSOUTFEE, replace(TRUCKNO,'×',char(13)+char(10)) TRUCKNO , REMARK,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,GOODSPACKPFSL,ARFEE,APFEE,INSPECTIONNO,CUSTOMNO,CORPID,CLIENTNAMEOLD,convert(char(10),OLDCUSTFEEDATE,120) as OLDCUSTFEEDATE,convert(char(10),VALIDDATE,120) as VALIDDATE,TOTALNO,REMARK2,CLIENTBSNO,blno=(select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno=wms_out.bsno)) FROM wms_out WHERE BSNO='{0}' ", safeBSNO);
                reportE.SqlString_2 = string.Format(" SELECT a.GID,b.BLNO,a.INBSNO,a.OUTBSNO,a.CUSTOMERNAME,a.STORAGENAME,a.GOODSNAME,a.GOODSMODEL,b.WMSDATE INDATE,convert(char(10),a.DODATE,120) as OUTDATE,  b.GOODSRKSL,b.GOODSSTOCK,b.GOODSPACKSTOCK,a.GOODSPACKPFSL,a.GOODSPFSL,a.GOODSOUTFEE, datediff(day,b.WMSDATE,a.DODATE)+1 days,a.feedays,a.TRUCKNO, a.CREATEUSER, a.CREATETIME, a.REMARK, a.ARFEE, a.APFEE, a.ISLOCK, a.LOCKTIME, a.LOCKUSER, a.CORPID, a.CLIENTNAMEOLD,convert(char(10),a.OLDCUSTFEEDATE,120) as OLDCUSTFEEDATE,convert(char(10),a.STARTBILLINGDATE,120) as STARTBILLINGDATE,convert(char(10),a.ENDBILLINGDATE,120) as ENDBILLINGDATE  FROM wms_out_detail a left outer join wms b on a.INBSNO=b.GID where b.ISDELETE=0 and b.ISLOCK=1 and a.OUTBSNO='{0}'   ORDER BY a.bsno ", safeBSNO);
                reportE.SqlString_3 = string.Format("SELECT GID,FEEGRADE,FEETYPE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,FEESCALE,FEEUNIT,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER),MODIFIEDTIME,ASSOCIATEDNO FROM wms_rate_detail WHERE ASSOCIATEDNO in (SELECT GID FROM wms_out_detail where OUTBSNO='{0}') ORDER BY ASSOCIATEDNO,FEETYPE,FEEGRADE,CREATETIME ", safeBSNO);
                reportE.SqlString_4 = string.Format("select * from op_zenmerio where bsno in (select top 1 ASSOCIATEDNO FROM wms_out WHERE BSNO='{0}')", safeBSNO);
                reportE.SqlString_5 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT CUSTOMERNAME FROM wms_out WHERE CUSTOMERNAME=info_client.SHORTNAME and  BSNO='{0}')", safeBSNO);
                reportE.SqlString_6 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT STORAGENAME FROM wms_out WHERE STORAGENAME=info_client.SHORTNAME and  BSNO='{0}')", safeBSNO);
                reportE.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + safeUserID + "'";
                reportE.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + escapedCompanyID + "'";
                // Insert result is checked like the update above: 1 means the record was written.
                passnum = reportDA.InsertReportDBSource(reportE);
                if (passnum == 1)
                {
                    retJsonString = this.GetJosonResult(strCompanyID, reportE.GID, strUserID);
                }
                else
                {
                    retJsonString = this.GetJosonResult("", "", "");
                }
            }
            // Holds the result from GetJosonResult on both paths; on failure it is that method's
            // output for three empty strings.
            return retJsonString;
        }
    }
}

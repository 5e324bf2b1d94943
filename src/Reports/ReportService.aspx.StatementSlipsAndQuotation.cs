/*
 * Prepares four printable reports: a supplier statement, a warehouse inbound slip, a warehouse
 * outbound slip and a sea-freight quotation. Each method looks up a saved report-source row for
 * the current user under its own type string. It fills that row's eight SQL slots with queries
 * built from the page fields strUserID, strCompanyID and strGIDS or strBSNO. It then updates the
 * row if one was found or inserts a new one, and returns what GetJosonResult builds from the
 * company ID, the row GID and the user ID. In every method the found and not-found branches hold
 * identical queries, so a change to one query must be made in both branches.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Newtonsoft.Json;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// Prepares a single value for splicing between single quotes in the SQL text below by
        /// doubling every single quote inside it.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Example: O'Brien becomes O''Brien, which SQL Server reads back as O'Brien inside a
            // quoted literal. A null input is returned as null, and C# concatenation or
            // string.Format then inserts nothing between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        #region ------------  供应商对账单  服务接口  ---------

        //供应商对账单
        private string PrintPayFeeAuditReport2()
        {
            // Builds the body of an IN list from the comma-separated ids in strGIDS. After
            // trimming the ends and doubling quotes, each comma becomes quote-comma-quote, so "
            // g1,g2 " becomes g1','g2 and the format below yields IN ('g1','g2'). Spaces next to
            // inner commas are not trimmed and stay part of the id.
            string strWhere = strGIDS.Trim().Replace("'", "''").Replace(",", "','");
            // Stays empty only until one of the two branches assigns it, and every path through
            // the method assigns it.
            string result = "";

            //临时动改信息 Start

            ReportDBSourceDA ReportDBoperat = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBuerinfo = new ReportDBSourceEntity();
            // The lookup key is the user ID plus the string "PayFeeAuditReport2". Everything after
            // this branches on whether the returned entity carries a GID.
            ReportDBuerinfo = ReportDBoperat.GetReportDBSourceByUserIDAndType(strUserID, "PayFeeAuditReport2");
            // A non-null GID is taken to mean a stored row exists, so its SQL is overwritten and
            // saved with UpdateReportSql. Otherwise a new row is filled and saved with
            // InsertReportDBSource.
            if (ReportDBuerinfo.GID != null)
            {    //已经存在
                // Slot 1 is the statement detail: view rows whose GID_A is in the selected id
                // list, sorted by customer name, then MBLNO, then fee name.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT * FROM VW_PrintPayFeeAuditReport2 WHERE GID_A in ('{0}') order by CUSTOMERNAME,MBLNO,FEENAME ", strWhere);
                // Slot 2 reuses the same GID_A filter as a subquery. It returns every ch_fee_do
                // row whose billno occurs among the selected view rows, with duplicates in the
                // inner list removed by DISTINCT.
                ReportDBuerinfo.SqlString_2 = "select * from ch_fee_do where billno in("+string.Format("SELECT distinct billno FROM VW_PrintPayFeeAuditReport2 WHERE GID_A in ('{0}') ", strWhere)+")";
                // Slots 3 to 6 are set to empty strings explicitly, so that on the update path
                // none of the values read back from the stored row remain in them.
                ReportDBuerinfo.SqlString_3 = "";
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                // Slot 7 is the operator's profile: [user] joined to user_baseinfo on GID =
                // USERID, with Chinese column aliases. Creator and modifier GIDs are turned into
                // SHOWNAME through TOP (1) subqueries. Office, home, fax and emergency phone
                // values equal to '86-0-0', '86--' or '86' are returned as empty strings.
                ReportDBuerinfo.SqlString_7 = "SELECT u.GID as 惟一编号,u.USERNAME as 英文名,u.PASSWORD as 登录密码,u.CODENAME as 用户代码名,u.SHOWNAME as 显示用户名,u.ENROLLTIME as 注册时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.CREATEUSER) as 操作人,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,u.MODIFIEDTIME as 更改操作时间,u.ISDELETED as 账户删除状态标志,u.ISDISABLE as 账户禁用状态标志,b.COMPANYNAME as 公司简称,b.DEPTNAME as 部门名称,b.QQ as QQ,b.MSN as MSN,(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,b.MOBILE as 手机号码,(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,b.EMAIL1 as 主电子邮件地址,b.EMAIL2 as 次电子邮件地址,b.HOMEADDRESS as 家庭地址,b.REMARK as 备注信息,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.CREATEUSER) as 创建人,b.CREATETIME as 创建时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,b.MODIFIEDTIME as 最后一次操作时间,b.EMERGUSER as 紧急联系人,(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,b.EMERGEMAIL as 紧急联系人邮箱,b.POSTCODE as 邮政编码,b.SIGNATURE as 签名图片,b.FINANCESOFTCODE as 财务软件代码,b.IMAGEURL as 头像url,b.SIGNATUREURL as 签名Url FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + EscapeSqlValue(strUserID) + "'";
                // Slot 8 is the company row for strCompanyID, with Chinese aliases. The same three
                // literal values are blanked in the office phone and fax columns.
                ReportDBuerinfo.SqlString_8 = " SELECT GID as 惟一编号,CODENAME as 公司代码名,NAME as 公司简称,FULLNAME as 公司全称,ENNAME as 公司英文名称,ADDRESS as 公司联络地址,ENADDRESS as 公司英文地址,POSTCODE as 邮政编码,(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,EMAIL as 电子邮箱,WEBSITEURL as 公司网址,LICENSECODE as 工商登记号,TAXCODE as 税务登记号,LOGO as 徽标,BillRises as 发票抬头,ChequePayable as 支票抬头,PRTHEADXML1 as 打印抬头1,PRTHEADXML2 as 打印抬头2,PRTHEADXML3 as 打印抬头3,PRTHEADXML4 as 打印抬头4,PRTHEADXML5 as 打印抬头5,CREATEUSER as 创建人gid,CREATETIME as 创建时间,MODIFIEDUSER as 更新人gid,MODIFIEDTIME as 更新时间,ISDELETED as 是否删除,ISDISABLE as 是否被禁用,PARENTID as 父公司GID,BANKSHEAD as 票号头字符 FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // Only a return value of exactly 1 is treated as success. Zero, or any count above
                // 1, falls through to the empty-argument branch.
                int ires = ReportDBoperat.UpdateReportSql(ReportDBuerinfo);
                if (ires == 1)
                {
                    // On success the new or updated row's GID is passed on together with the
                    // company and user IDs, so the result refers to the SQL just stored.
                    result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    // On failure the method still returns a normal result, built from three empty
                    // strings, rather than throwing or returning null.
                    result = GetJosonResult("", "", "");  //如果出错，直接显示
                }
            }
            else
            {
                //不存在临时信息
                ReportDBuerinfo.GID = System.Guid.NewGuid().ToString();
                // A new row gets a fresh GUID and blank report ID, name, description and type. The
                // current user is recorded both as creator and as owner.
                ReportDBuerinfo.ReportID = "";
                ReportDBuerinfo.Name = "";
                ReportDBuerinfo.Description = "";
                ReportDBuerinfo.CreateUser = strUserID;
                ReportDBuerinfo.Type = "";
                ReportDBuerinfo.UserID = strUserID;   //操作者的ID

                // Same detail query as in the update branch. The strWhere list built at the top is
                // used unchanged.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT * FROM VW_PrintPayFeeAuditReport2 WHERE GID_A in ('{0}') order by CUSTOMERNAME,MBLNO,FEENAME ", strWhere);
                ReportDBuerinfo.SqlString_2 = "select * from ch_fee_do where billno in("+string.Format("SELECT distinct billno FROM VW_PrintPayFeeAuditReport2 WHERE GID_A in ('{0}') ", strWhere)+")";
                ReportDBuerinfo.SqlString_3 = "";
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                ReportDBuerinfo.SqlString_7 = "SELECT u.GID as 惟一编号,u.USERNAME as 英文名,u.PASSWORD as 登录密码,u.CODENAME as 用户代码名,u.SHOWNAME as 显示用户名,u.ENROLLTIME as 注册时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.CREATEUSER) as 操作人,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,u.MODIFIEDTIME as 更改操作时间,u.ISDELETED as 账户删除状态标志,u.ISDISABLE as 账户禁用状态标志,b.COMPANYNAME as 公司简称,b.DEPTNAME as 部门名称,b.QQ as QQ,b.MSN as MSN,(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,b.MOBILE as 手机号码,(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,b.EMAIL1 as 主电子邮件地址,b.EMAIL2 as 次电子邮件地址,b.HOMEADDRESS as 家庭地址,b.REMARK as 备注信息,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.CREATEUSER) as 创建人,b.CREATETIME as 创建时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,b.MODIFIEDTIME as 最后一次操作时间,b.EMERGUSER as 紧急联系人,(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,b.EMERGEMAIL as 紧急联系人邮箱,b.POSTCODE as 邮政编码,b.SIGNATURE as 签名图片,b.FINANCESOFTCODE as 财务软件代码,b.IMAGEURL as 头像url,b.SIGNATUREURL as 签名Url FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + EscapeSqlValue(strUserID) + "'";
                ReportDBuerinfo.SqlString_8 = " SELECT GID as 惟一编号,CODENAME as 公司代码名,NAME as 公司简称,FULLNAME as 公司全称,ENNAME as 公司英文名称,ADDRESS as 公司联络地址,ENADDRESS as 公司英文地址,POSTCODE as 邮政编码,(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,EMAIL as 电子邮箱,WEBSITEURL as 公司网址,LICENSECODE as 工商登记号,TAXCODE as 税务登记号,LOGO as 徽标,BillRises as 发票抬头,ChequePayable as 支票抬头,PRTHEADXML1 as 打印抬头1,PRTHEADXML2 as 打印抬头2,PRTHEADXML3 as 打印抬头3,PRTHEADXML4 as 打印抬头4,PRTHEADXML5 as 打印抬头5,CREATEUSER as 创建人gid,CREATETIME as 创建时间,MODIFIEDUSER as 更新人gid,MODIFIEDTIME as 更新时间,ISDELETED as 是否删除,ISDISABLE as 是否被禁用,PARENTID as 父公司GID,BANKSHEAD as 票号头字符 FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // Insert success follows the same rule as the update: exactly one affected row.
                int ires = ReportDBoperat.InsertReportDBSource(ReportDBuerinfo);
                if (ires == 1)
                {
                    result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    result = GetJosonResult("", "", "");  //如果出错，直接显示
                }

            }

            // The result holds whichever GetJosonResult output the chosen branch produced.
            return result;
            //临时动改信息 end 

        }


        #endregion

        #region --------------- 仓库入库单 服务接口 -----------------
        /// <summary>
        /// Builds the inbound slip report. Only slot 1 depends on the document, through strBSNO,
        /// while slots 7 and 8 describe the user and company.
        /// </summary>
        private string PrintWmszxinInfoReport()
        {
            string Result = "";

            //临时动改信息 Start

            ReportDBSourceDA ReportDBoperat = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBuerinfo = new ReportDBSourceEntity();
            // The key type here is "WmszxinInfoReport", so this report's stored row is separate
            // from the other reports' rows for the same user.
            ReportDBuerinfo = ReportDBoperat.GetReportDBSourceByUserIDAndType(strUserID, "WmszxinInfoReport");
            if (ReportDBuerinfo.GID != null)
            {    //已经存在
                // Selects every inbound view row whose ASSOCIATEDNO equals strBSNO, oldest
                // CREATETIME first. It adds the client's full name from info_client (matched on
                // SHORTNAME) and the two rates from code_goods (matched on GOODNAME). Each added
                // column uses TOP 1 with no ORDER BY, so with several matches any one of them may
                // be returned, and with none the column is NULL.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT *,FULLNAME=(select top 1 [DESCRIPTION] from info_client where SHORTNAME=VW_WMS_IN.CUSTOMERNAME),ARRATE=(select top 1 [ARRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME),APRATE=(select top 1 [APRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME) FROM VW_WMS_IN WHERE ASSOCIATEDNO='{0}' order by CREATETIME", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_2 = "";
                ReportDBuerinfo.SqlString_3 = "";
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                // Unlike the statement report, this profile query keeps the raw column names with
                // no aliases and no phone blanking, and it filters on user_baseinfo.USERID.
                ReportDBuerinfo.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlValue(strUserID) + "'";
                // Returns every column of the company row as stored, with no aliases.
                ReportDBuerinfo.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // Update result handling matches the statement report: exactly 1 means success.
                int ires = ReportDBoperat.UpdateReportSql(ReportDBuerinfo);
                if (ires == 1)
                {
                    Result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    Result = GetJosonResult("", "", "");  //如果出错，直接显示
                }
            }
            else
            {
                //不存在临时信息
                ReportDBuerinfo.GID = System.Guid.NewGuid().ToString();
                // New-row defaults are the same as in the other reports: fresh GUID, blank
                // descriptive fields, current user as creator and owner.
                ReportDBuerinfo.ReportID = "";
                ReportDBuerinfo.Name = "";
                ReportDBuerinfo.Description = "";
                ReportDBuerinfo.CreateUser = strUserID;
                ReportDBuerinfo.Type = "";
                ReportDBuerinfo.UserID = strUserID;   //操作者的ID

                // Must stay identical to the update-branch query so both paths store the same SQL.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT *,FULLNAME=(select top 1 [DESCRIPTION] from info_client where SHORTNAME=VW_WMS_IN.CUSTOMERNAME),ARRATE=(select top 1 [ARRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME),APRATE=(select top 1 [APRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME) FROM VW_WMS_IN WHERE ASSOCIATEDNO='{0}' order by CREATETIME", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_2 = "";
                ReportDBuerinfo.SqlString_3 = "";
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                ReportDBuerinfo.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlValue(strUserID) + "'";
                ReportDBuerinfo.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // A failed insert yields the empty-argument result and leaves no row stored.
                int ires = ReportDBoperat.InsertReportDBSource(ReportDBuerinfo);
                if (ires == 1)
                {
                    Result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    Result = GetJosonResult("", "", "");  //如果出错，直接显示
                }

            }

            // The string returned here comes from one GetJosonResult call in one of the four
            // outcomes.
            return Result;
            //临时动改信息 end

        }

        #endregion

        #region ----------------  仓库出库单 服务接口 -------------------
        /// <summary>
        /// Builds the outbound slip report. Unlike the inbound slip, strBSNO is matched against the
        /// view's gid column, not against ASSOCIATEDNO.
        /// </summary>
        private string PrintWmszxoutInfoReport()
        {
            string Result = "";

            //临时动改信息 Start

            ReportDBSourceDA ReportDBoperat = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBuerinfo = new ReportDBSourceEntity();
            // The key type here is "WmszxoutInfoReport".
            ReportDBuerinfo = ReportDBoperat.GetReportDBSourceByUserIDAndType(strUserID, "WmszxoutInfoReport");
            if (ReportDBuerinfo.GID != null)
            {    //已经存在
                // Rates are taken from the outbound columns AROUTRATE and APOUTRATE, matched on
                // GOODSNAME_OUT, and rows are sorted by CREATETIME_OUT. The TOP 1 lookups behave
                // as in the inbound query: any one match, or NULL if none.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT *,FULLNAME=(select top 1 [DESCRIPTION] from info_client where SHORTNAME=VW_WMS_OUT_DETAIL.CUSTOMERNAME),AROUTRATE=(select top 1 [AROUTRATE] from code_goods where GOODNAME=VW_WMS_OUT_DETAIL.GOODSNAME_OUT),APOUTRATE=(select top 1 [APOUTRATE] from code_goods where GOODNAME=VW_WMS_OUT_DETAIL.GOODSNAME_OUT) FROM VW_WMS_OUT_DETAIL WHERE gid='{0}' order by CREATETIME_OUT", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_2 = "";
                ReportDBuerinfo.SqlString_3 = "";
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                ReportDBuerinfo.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlValue(strUserID) + "'";
                ReportDBuerinfo.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // Only an affected-row count of exactly 1 counts as success here as well.
                int ires = ReportDBoperat.UpdateReportSql(ReportDBuerinfo);
                if (ires == 1)
                {
                    Result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    Result = GetJosonResult("", "", "");  //如果出错，直接显示
                }
            }
            else
            {
                //不存在临时信息
                ReportDBuerinfo.GID = System.Guid.NewGuid().ToString();
                ReportDBuerinfo.ReportID = "";
                ReportDBuerinfo.Name = "";
                ReportDBuerinfo.Description = "";
                ReportDBuerinfo.CreateUser = strUserID;
                ReportDBuerinfo.Type = "";
                ReportDBuerinfo.UserID = strUserID;   //操作者的ID

                // Copy of the update-branch outbound query. A change to the filter column must be
                // made in both places.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT *,FULLNAME=(select top 1 [DESCRIPTION] from info_client where SHORTNAME=VW_WMS_OUT_DETAIL.CUSTOMERNAME),AROUTRATE=(select top 1 [AROUTRATE] from code_goods where GOODNAME=VW_WMS_OUT_DETAIL.GOODSNAME_OUT),APOUTRATE=(select top 1 [APOUTRATE] from code_goods where GOODNAME=VW_WMS_OUT_DETAIL.GOODSNAME_OUT) FROM VW_WMS_OUT_DETAIL WHERE gid='{0}' order by CREATETIME_OUT", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_2 = "";
                ReportDBuerinfo.SqlString_3 = "";
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                ReportDBuerinfo.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlValue(strUserID) + "'";
                ReportDBuerinfo.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // Inserting follows the same success rule as the other reports.
                int ires = ReportDBoperat.InsertReportDBSource(ReportDBuerinfo);
                if (ires == 1)
                {
                    Result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    Result = GetJosonResult("", "", "");  //如果出错，直接显示
                }

            }

            // Returns the result from whichever of the four outcomes ran.
            return Result;
            //临时动改信息 end

        }

        #endregion

        #region ---------------- 市场 海运报价单 服务接口 -----------------

        /// <summary>
        /// Builds the quotation report: a header query and two fee-detail queries, all keyed by the
        /// quotation GID in strBSNO.
        /// </summary>
        private string PrintQuotationReport()
        {
            string Result = "";

            //临时动改信息 Start

            ReportDBSourceDA ReportDBoperat = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBuerinfo = new ReportDBSourceEntity();
            // The key type here is "QuotationReport".
            ReportDBuerinfo = ReportDBoperat.GetReportDBSourceByUserIDAndType(strUserID, "QuotationReport");
            if (ReportDBuerinfo.GID != null)
            {    //已经存在
                // Slot 1 returns at most one quotation header row.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT top 1 * from crm_quotation where gid='{0}'", EscapeSqlValue(strBSNO));
                // Slot 2 returns detail lines linked to the quotation whose FEETYPE is exactly
                // '海运费及附加费' (ocean freight and surcharges), sorted by fee name.
                ReportDBuerinfo.SqlString_2 = string.Format("SELECT * from crm_quotation_detail where LINKGID='{0}' and FEETYPE='海运费及附加费' order by FEENAME", EscapeSqlValue(strBSNO));
                // Slot 3 returns the lines whose FEETYPE is exactly '人民币费用' (RMB fees). Detail
                // lines with any other FEETYPE appear in neither slot.
                ReportDBuerinfo.SqlString_3 = string.Format("SELECT * from crm_quotation_detail where LINKGID='{0}' and FEETYPE='人民币费用' order by FEENAME", EscapeSqlValue(strBSNO));
                // Only slots 4 to 6 are cleared here, because slots 2 and 3 carry the fee lists.
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                ReportDBuerinfo.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlValue(strUserID) + "'";
                ReportDBuerinfo.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // The same rule applies as in the other reports: exactly one updated row counts as
                // success.
                int ires = ReportDBoperat.UpdateReportSql(ReportDBuerinfo);
                if (ires == 1)
                {
                    Result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    Result = GetJosonResult("", "", "");  //如果出错，直接显示
                }
            }
            else
            {
                //不存在临时信息
                ReportDBuerinfo.GID = System.Guid.NewGuid().ToString();
                ReportDBuerinfo.ReportID = "";
                ReportDBuerinfo.Name = "";
                ReportDBuerinfo.Description = "";
                ReportDBuerinfo.CreateUser = strUserID;
                ReportDBuerinfo.Type = "";
                ReportDBuerinfo.UserID = strUserID;   //操作者的ID

                // Header and fee queries must match the update branch above exactly.
                ReportDBuerinfo.SqlString_1 = string.Format("SELECT top 1 * from crm_quotation where gid='{0}'", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_2 = string.Format("SELECT * from crm_quotation_detail where LINKGID='{0}' and FEETYPE='海运费及附加费' order by FEENAME", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_3 = string.Format("SELECT * from crm_quotation_detail where LINKGID='{0}' and FEETYPE='人民币费用' order by FEENAME", EscapeSqlValue(strBSNO));
                ReportDBuerinfo.SqlString_4 = "";
                ReportDBuerinfo.SqlString_5 = "";
                ReportDBuerinfo.SqlString_6 = "";
                ReportDBuerinfo.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlValue(strUserID) + "'";
                ReportDBuerinfo.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlValue(strCompanyID) + "'";

                // Insert success is judged by the same exactly-one rule.
                int ires = ReportDBoperat.InsertReportDBSource(ReportDBuerinfo);
                if (ires == 1)
                {
                    Result = GetJosonResult(strCompanyID, ReportDBuerinfo.GID, strUserID);
                }
                else
                {
                    Result = GetJosonResult("", "", "");  //如果出错，直接显示
                }

            }

            // The caller gets a result string in both success and failure cases; an empty-argument
            // result marks a failed save.
            return Result;
            //临时动改信息 end

        }

        #endregion
    }
}

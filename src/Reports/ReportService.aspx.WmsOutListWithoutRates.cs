/*
 * Builds the stored SQL source for an outbound warehouse list report and returns a result string
 * for it. PrintWmsOutList2 turns a loose key:value search string into SQL AND clauses and adds a
 * row-visibility clause for the current user. It then adds an optional clause for selected detail
 * IDs. The finished WHERE text feeds three of the eight SQL strings saved on a per-user
 * ReportDBSource record, updating the user's existing record of type WMSOUTLISTREPORT2 or
 * inserting a new one. QuoteSqlText doubles single quotes for values placed inside quoted SQL
 * literals.
 */
using CalbeRo.Models;
using Newtonsoft.Json;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SqlClient;
using NPOI.SS.Util;
using CalbeRo.EntityDA;
// 命名空间: CalbeRo.Reports
namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// Returns GetJosonResult's string for the saved record when the update or insert affects
        /// exactly one row, and GetJosonResult("", "", "") otherwise. The filter is built in a
        /// fixed order: search keys or the associated-number fallback, then visible range, then
        /// selected IDs. Every clause starts with " AND " or " and ", so each one appends after the
        /// "WHERE 1=1" in the report queries. The method reads and rewrites page fields such as
        /// strCompanyID and strBSNO, so calling it changes page state.
        /// </summary>
        private string PrintWmsOutList2(string tempUserID, string strSearch)
        {
            // Accumulates every clause; it stays empty when no filter applies, and "WHERE 1=1"
            // alone then selects every row the view returns.
            string strSqlWhere = "";
            // Only a null search string takes the strassociatedno fallback below. A non-null but
            // blank string adds no search clauses at all.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Brackets and braces are removed from the whole string, including from
                    // values. A value such as "A[1]" is therefore matched as "A1".
                    string s = strSearch;
                    s = s.Replace("{", "");
                    s = s.Replace("}", "");
                    s = s.Replace("[", "");
                    s = s.Replace("]", "");

                    // Each comma-separated entry is read as key:value. A following piece without a
                    // colon is joined back to its entry, so a comma inside a value is kept. A value
                    // that itself holds a colon is cut at that character, so a date filter should be
                    // a plain date such as 2020-01-01.
                    string[] sArray = s.Split(',');
                    // Worked example: "cus":"Red, Blue","bt":"2020-01-01" splits into three
                    // pieces. The middle piece, " Blue"", has no colon, so it is joined back and
                    // the first entry becomes "cus":"Red, Blue".
                    for (int i = 0; i < sArray.Length; i++)
                    {
                        string entry = sArray[i];
                        // The inner loop advances i itself, so the outer loop resumes at the first
                        // piece that holds a colon.
                        while (i + 1 < sArray.Length && sArray[i + 1].IndexOf(':') < 0)
                        {
                            entry += "," + sArray[++i];
                        }
                        // Only sNext[0] and sNext[1] are used. Any further colon-separated parts
                        // are dropped.
                        string[] sNext = entry.Split(':');
                        string name;
                        // Entries with no colon or with a blank value after removing quotes are
                        // skipped. Unknown keys fall through the switch and are ignored as well.
                        if (sNext.Length > 1 && !sNext[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Keys match case-sensitively after removing double quotes only. A
                            // space left after a comma, as in ", "cus"", leaves " cus", which
                            // matches no case.
                            switch (sNext[0].Replace("\"", ""))
                            {
                                case "bt":
                                    // Every string value has its double quotes removed and its
                                    // single quotes doubled, so an embedded apostrophe stays
                                    // inside the SQL literal. The value is not trimmed apart from
                                    // the emptiness check.
                                    name = string.Format(" AND a.DODATE >= '{0}' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "et":
                                    // bt and et compare DODATE as text literals, so each bound is
                                    // inclusive and is read in whatever date format the database
                                    // accepts.
                                    name = string.Format(" AND a.DODATE <= '{0}' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "cus":
                                    // "cus", "storagename", "associatedno", "goods" and
                                    // "goodsstandard" are substring matches with % on both sides.
                                    // "clientnameold" is the only exact-equality filter.
                                    name = string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "clientnameold":
                                    name = string.Format(" AND a.CLIENTNAMEOLD='{0}' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "storagename":
                                    name = string.Format(" AND a.STORAGENAME like '%{0}%' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "ischange":
                                    // Only a whole integer yields a clause. A value such as "yes"
                                    // or "1.5" fails TryParse and is dropped without error, and no
                                    // quoting is needed because the parsed int is formatted.
                                    string ischange = sNext[1].Replace("\"", "");
                                    int ischangeValue;
                                    if (ischange.Trim() != "" && int.TryParse(ischange.Trim(), out ischangeValue))
                                    {
                                        name = string.Format(" AND a.ISCHANGE={0} ", ischangeValue);
                                        strSqlWhere += name;
                                    }
                                    break;
                                case "bsno":
                                    // One search text is tried against several places at once: the
                                    // outbound number, CUSTOMNO, MBLNONEW, BZTCHNO, and the bill
                                    // number of the inbound records linked through wms_out_detail
                                    // in both the wms and wms_in tables. A row matches if any of
                                    // these match.
                                    name = string.Format(" AND (a.outbsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%')) or (a.outbsno like '%{0}%') or a.outbsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%' or a.BZTCHNO like '%{0}%') ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "associatedno":
                                    name = string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "goods":
                                    name = string.Format(" AND a.GOODSNAME like '%{0}%' ", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;
                                    break;
                                case "goodsstandard":
                                    // Matches an outbound order when at least one of its
                                    // wms_out_detail lines has a matching goodsstandard.
                                    name = string.Format(" AND a.outbsno in (select outbsno from wms_out_detail where goodsstandard like '%{0}%')", sNext[1].Replace("\"", "").Replace("'", "''"));
                                    strSqlWhere += name;                                    
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Fallback used only when strSearch is null. A null strassociatedno also passes
                // this check, and Format then renders it as empty, giving the pattern '%%'.
                if (strassociatedno != "")
                {
                    strSqlWhere += string.Format(" AND ASSOCIATEDNO like '%{0}%' ", strassociatedno == null ? null : strassociatedno.Replace("'", "''"));
                }
            }            
            // Adds the clause that limits rows to what the current user may see for the
            // modWmsOutList module, based on the code GetVISIBLERANGE returns.
            EntityDA.RangeDA ra = new RangeDA();
            string isModuleVisibleRange = ra.GetVISIBLERANGE(strUserID.Trim(), "modWmsOutList");
            // Code 0 adds no restriction. Codes 1, 2 and 3 restrict OUTGID to the list returned
            // for the company, the department or the person. The returned text is pasted straight
            // into IN ( ), so it must already be a valid SQL list.
            if (isModuleVisibleRange.Trim().Equals("0"))
            {
                isModuleVisibleRange = "";
            }
            else if (isModuleVisibleRange.Trim().Equals("1"))
            {
                isModuleVisibleRange = " and OUTGID in(" + ra.GetWmsOutListCompany(strCompanyID.Trim()) + ")";
            }
            else if (isModuleVisibleRange.Trim().Equals("2"))
            {
                isModuleVisibleRange = " and OUTGID in(" + ra.GetWmsOutListDEPT(strDeptName, strCompanyID, strUserID) + ")";
            }
            else if (isModuleVisibleRange.Trim().Equals("3"))
            {
                isModuleVisibleRange = " and OUTGID in(" + ra.GetWmsOutListPerson(strUserID, strCompanyID) + ")";
            }
            else if (isModuleVisibleRange.Trim().Equals("4"))
            {
                // Code 4 and any unrecognized code add a condition that is always false, so the
                // report has no rows.
                isModuleVisibleRange = " and 1<0";
            }
            else
            {
                isModuleVisibleRange = " and 1<0";
            }
            // Runs on both search paths, so the range limit applies whatever filters were given.
            strSqlWhere += isModuleVisibleRange;



            //处理部分明细            
            if (strBSNO != "" && strBSNO != null)
            {
                // The field itself is rewritten into a quoted list. For example, A,B becomes
                // 'A','B', and the clause becomes OUTGID in ('A','B').
                strBSNO = "'" + strBSNO.Replace("'", "''").Replace(",", "','") + "'";
                strSqlWhere += string.Format(" AND OUTGID in ({0}) ", strBSNO);
            }


            string Result_Info = "";

            //处理公司信息继承的报表
            CompanyEntity companyMod = new CompanyEntity();
            // This lookup runs after the range clause was built, so that clause uses strCompanyID
            // as it stood on entry. The new value affects only SqlString_8 and the result string.
            CompanyDA companyDA = new CompanyDA();
            companyMod = companyDA.GetCompanyByUserID(tempUserID);
            // When no company is found for tempUserID, strCompanyID keeps its earlier value.
            if (companyMod.GID != null)
            {
                strCompanyID = companyMod.GID;
            }

            //处理已经存在临时报表的情况
            ReportDBSourceDA ReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceEntity = new ReportDBSourceEntity();
            // Each user keeps one record per report type, looked up by strUserID. A found record
            // is overwritten in place rather than duplicated.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "WMSOUTLISTREPORT2");

            // A non-null GID means a record exists and is updated. Otherwise a new one is
            // inserted. Both branches must assign the same SQL strings, so an edit to one copy
            // needs the same edit in the other.
            if (ReportDBSourceEntity.GID != null)
            {             
                // Main dataset. It lists outbound detail rows from VW_WmsOutList_Print with
                // Chinese column captions, filtered by strSqlWhere and sorted by outbound number,
                // inbound number, then outbound date. The captions are the names a print template
                // binds to.
                ReportDBSourceEntity.SqlString_1 = string.Format("SELECT BLNO as 提单号,convert(char(10),WMSDATE,20) as 入库日期, WMSNO as 入库单号, OUTBSNO as 出库单号, BSNO as 出库单明细号, CUSTOMERNAME as 货主,ARCLIENTWMSOUT as 仓储费应收客户名称, convert(char(10),DODATE,20) as 出库日期, STORAGENAME as 仓库,STORAGENAME_FULL as 仓库全称, AREANAME as 库位名称, GOODSNAME as 货物名称, GOODSTYPE as 货物类型, GOODSMODEL as 型号, GOODSSTANDARD as 规格, GOODSPACK as 包装, GOODSPFSL as 出库量, GOODSOUTFEE as 应收仓储费, TRUCKNO as 车号, REMARK as 出库明细备注, CREATEUSER as 出库创建人, CREATETIME as 出库创建时间, GOODSPACKPFSL as 出库件数, (case when ISLOCK=1 then '是' else '否' end) as 是否锁定, LOCKUSER as 锁定操作人, LOCKTIME as 锁定时间, GOODSOUTFEEAP as 应付仓储费, ARFEE as 应收账款, APFEE as 应付账款, INSPECTIONNO as 审批单号, CUSTOMNO as 备案清单号, CLIENTNAMEOLD as 货权转移的客户名称, OLDCUSTFEEDATE as 上家承担仓储期限,STARTBILLINGDATE as 应收开始计费日期,ENDBILLINGDATE	as 应收结束计费日期, wmsdays as 应收仓储天数, FEEDAYS as 应收计费天数, FREESTORAGEPERIOD as 应收免仓储期, DESCRIPTION as 仓储费应收客户全称, EnFullName as 仓储费应收客户英文全称, NAME as 仓储费应收客户英文简称, ADDR as 仓储费应收客户地址, EMAIL as 仓储费应收客户邮箱, WEB as 仓储费应收客户网址, TEL AS 仓储费应收客户电话, FAX AS 仓储费应收客户传真, CHIEF as 仓储费应收客户负责人, TOTALNO as 件数大写, REMARK2_OUT AS [出库备注2/发货须知第一条], VALIDDATE as 有效期, REMARK AS [出库备注1], GOODSGRADE as 品名的等级, GOODSSLICE as [片数/件], MBLNONEW as [货权转移的分单的提单号], CONTRACTNO as 合同号 , CORPID, GID AS OUTGID, GID, ASSOCIATEDNO,BZTCHNO as 批次号 FROM VW_WmsOutList_Print as a WHERE 1=1 {0} order by OUTBSNO,WMSNO,DODATE", strSqlWhere);
                // Slots 2 to 4 are cleared, so old queries left from an earlier save are replaced
                // with empty text.
                ReportDBSourceEntity.SqlString_2 = "";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";

                // Client records whose short name equals a customer name among the filtered rows,
                // excluding stopped clients. The repeated CASE expressions blank the listed
                // placeholder phone and fax values.
                ReportDBSourceEntity.SqlString_5 = string.Format("SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN  '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM info_client where SHORTNAME in (select a.CUSTOMERNAME from VW_WmsOutList_Print as a WHERE 1=1 {0}) and ISSTOP=0 ", strSqlWhere);
                // Same column set as SqlString_5, but matched on the storage names of the filtered
                // rows instead of the customer names.
                ReportDBSourceEntity.SqlString_6 = string.Format("SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM  info_client where SHORTNAME in (select a.STORAGENAME from VW_WmsOutList_Print as a WHERE 1=1 {0}) and ISSTOP=0 ", strSqlWhere);

                // Profile of the current user joined with user_baseinfo. The password column is
                // always returned as an empty string.
                ReportDBSourceEntity.SqlString_7 = "SELECT u.GID as 惟一编号,u.USERNAME as 英文名,'' as 登录密码,u.CODENAME as 用户代码名,u.SHOWNAME as 显示用户名,u.ENROLLTIME as 注册时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.CREATEUSER) as 操作人,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,u.MODIFIEDTIME as 更改操作时间,u.ISDELETED as 账户删除状态标志,u.ISDISABLE as 账户禁用状态标志,b.COMPANYNAME as 公司简称,b.DEPTNAME as 部门名称,b.QQ as QQ,b.MSN as MSN,(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,b.MOBILE as 手机号码,(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,b.EMAIL1 as 主电子邮件地址,b.EMAIL2 as 次电子邮件地址,b.HOMEADDRESS as 家庭地址,b.REMARK as 备注信息,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.CREATEUSER) as 创建人,b.CREATETIME as 创建时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,b.MODIFIEDTIME as 最后一次操作时间,b.EMERGUSER as 紧急联系人,(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,b.EMERGEMAIL as 紧急联系人邮箱,b.POSTCODE as 邮政编码,b.SIGNATURE as 签名图片,b.FINANCESOFTCODE as 财务软件代码,b.IMAGEURL as 头像url,b.SIGNATUREURL as 签名Url FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + QuoteSqlText(strUserID) + "'";

                // Company header data for strCompanyID, which may have been replaced by the
                // tempUserID lookup above.
                ReportDBSourceEntity.SqlString_8 = " SELECT GID as 惟一编号,CODENAME as 公司代码名,NAME as 公司简称,FULLNAME as 公司全称,ENNAME as 公司英文名称,ADDRESS as 公司联络地址,ENADDRESS as 公司英文地址,POSTCODE as 邮政编码,(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,EMAIL as 电子邮箱,WEBSITEURL as 公司网址,LICENSECODE as 工商登记号,TAXCODE as 税务登记号,LOGO as 徽标,BillRises as 发票抬头,ChequePayable as 支票抬头,PRTHEADXML1 as 打印抬头1,PRTHEADXML2 as 打印抬头2,PRTHEADXML3 as 打印抬头3,PRTHEADXML4 as 打印抬头4,PRTHEADXML5 as 打印抬头5,CREATEUSER as 创建人gid,CREATETIME as 创建时间,MODIFIEDUSER as 更新人gid,MODIFIEDTIME as 更新时间,ISDELETED as 是否删除,ISDISABLE as 是否被禁用,PARENTID as 父公司GID,BANKSHEAD as 票号头字符 FROM [company] WHERE GID = '" + QuoteSqlText(strCompanyID) + "'";
                int intResult = ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                // Only exactly one affected row counts as success. Zero rows, or any other count,
                // gives the empty result.
                if (intResult == 1)
                {
                    // Passes the record GID so the caller can load the stored SQL for printing.
                    Result_Info = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);

                }
                else
                {
                    Result_Info = GetJosonResult("", "", "");
                }
            }
            else
            {
                //新建临时报表 此处具体生成报表字符串根据不同的打印模板进行变化

                ReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                // ReportID, Name and Description are left empty. The record is found again later
                // by UserID and Type, so both must match the values used in the lookup above.
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                ReportDBSourceEntity.CreateUser = strUserID;
                // Must equal the type string passed to GetReportDBSourceByUserIDAndType, or the
                // next call would insert a new record instead of updating this one.
                ReportDBSourceEntity.Type = "WMSOUTLISTREPORT2";
                ReportDBSourceEntity.UserID = strUserID;
                // Identical to the update branch's SqlString_1, and slots 2 to 8 below repeat the
                // update branch as well.
                ReportDBSourceEntity.SqlString_1 = string.Format("SELECT BLNO as 提单号,convert(char(10),WMSDATE,20) as 入库日期, WMSNO as 入库单号, OUTBSNO as 出库单号, BSNO as 出库单明细号, CUSTOMERNAME as 货主,ARCLIENTWMSOUT as 仓储费应收客户名称, convert(char(10),DODATE,20) as 出库日期, STORAGENAME as 仓库,STORAGENAME_FULL as 仓库全称, AREANAME as 库位名称, GOODSNAME as 货物名称, GOODSTYPE as 货物类型, GOODSMODEL as 型号, GOODSSTANDARD as 规格, GOODSPACK as 包装, GOODSPFSL as 出库量, GOODSOUTFEE as 应收仓储费, TRUCKNO as 车号, REMARK as 出库明细备注, CREATEUSER as 出库创建人, CREATETIME as 出库创建时间, GOODSPACKPFSL as 出库件数, (case when ISLOCK=1 then '是' else '否' end) as 是否锁定, LOCKUSER as 锁定操作人, LOCKTIME as 锁定时间, GOODSOUTFEEAP as 应付仓储费, ARFEE as 应收账款, APFEE as 应付账款, INSPECTIONNO as 审批单号, CUSTOMNO as 备案清单号, CLIENTNAMEOLD as 货权转移的客户名称, OLDCUSTFEEDATE as 上家承担仓储期限,STARTBILLINGDATE as 应收开始计费日期,ENDBILLINGDATE	as 应收结束计费日期, wmsdays as 应收仓储天数, FEEDAYS as 应收计费天数, FREESTORAGEPERIOD as 应收免仓储期, DESCRIPTION as 仓储费应收客户全称, EnFullName as 仓储费应收客户英文全称, NAME as 仓储费应收客户英文简称, ADDR as 仓储费应收客户地址, EMAIL as 仓储费应收客户邮箱, WEB as 仓储费应收客户网址, TEL AS 仓储费应收客户电话, FAX AS 仓储费应收客户传真, CHIEF as 仓储费应收客户负责人, TOTALNO as 件数大写, REMARK2_OUT AS [出库备注2/发货须知第一条], VALIDDATE as 有效期, REMARK AS [出库备注1], GOODSGRADE as 品名的等级, GOODSSLICE as [片数/件], MBLNONEW as [货权转移的分单的提单号], CONTRACTNO as 合同号 , CORPID, GID AS OUTGID, GID, ASSOCIATEDNO,BZTCHNO as 批次号 FROM VW_WmsOutList_Print as a WHERE 1=1 {0} order by OUTBSNO,WMSNO,DODATE", strSqlWhere);
                ReportDBSourceEntity.SqlString_2 = "";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = string.Format("SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM info_client where SHORTNAME in (select a.CUSTOMERNAME from VW_WmsOutList_Print as a WHERE 1=1 {0}) and ISSTOP=0 ", strSqlWhere);
                ReportDBSourceEntity.SqlString_6 = string.Format("SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM  info_client where SHORTNAME in (select a.STORAGENAME from VW_WmsOutList_Print as a WHERE 1=1 {0}) and ISSTOP=0 ", strSqlWhere);

                ReportDBSourceEntity.SqlString_7 = "SELECT u.GID as 惟一编号,u.USERNAME as 英文名,'' as 登录密码,u.CODENAME as 用户代码名,u.SHOWNAME as 显示用户名,u.ENROLLTIME as 注册时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.CREATEUSER) as 操作人,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,u.MODIFIEDTIME as 更改操作时间,u.ISDELETED as 账户删除状态标志,u.ISDISABLE as 账户禁用状态标志,b.COMPANYNAME as 公司简称,b.DEPTNAME as 部门名称,b.QQ as QQ,b.MSN as MSN,(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,b.MOBILE as 手机号码,(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,b.EMAIL1 as 主电子邮件地址,b.EMAIL2 as 次电子邮件地址,b.HOMEADDRESS as 家庭地址,b.REMARK as 备注信息,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.CREATEUSER) as 创建人,b.CREATETIME as 创建时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,b.MODIFIEDTIME as 最后一次操作时间,b.EMERGUSER as 紧急联系人,(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,b.EMERGEMAIL as 紧急联系人邮箱,b.POSTCODE as 邮政编码,b.SIGNATURE as 签名图片,b.FINANCESOFTCODE as 财务软件代码,b.IMAGEURL as 头像url,b.SIGNATUREURL as 签名Url FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + QuoteSqlText(strUserID) + "'";


                ReportDBSourceEntity.SqlString_8 = " SELECT GID as 惟一编号,CODENAME as 公司代码名,NAME as 公司简称,FULLNAME as 公司全称,ENNAME as 公司英文名称,ADDRESS as 公司联络地址,ENADDRESS as 公司英文地址,POSTCODE as 邮政编码,(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,EMAIL as 电子邮箱,WEBSITEURL as 公司网址,LICENSECODE as 工商登记号,TAXCODE as 税务登记号,LOGO as 徽标,BillRises as 发票抬头,ChequePayable as 支票抬头,PRTHEADXML1 as 打印抬头1,PRTHEADXML2 as 打印抬头2,PRTHEADXML3 as 打印抬头3,PRTHEADXML4 as 打印抬头4,PRTHEADXML5 as 打印抬头5,CREATEUSER as 创建人gid,CREATETIME as 创建时间,MODIFIEDUSER as 更新人gid,MODIFIEDTIME as 更新时间,ISDELETED as 是否删除,ISDISABLE as 是否被禁用,PARENTID as 父公司GID,BANKSHEAD as 票号头字符 FROM [company] WHERE GID = '" + QuoteSqlText(strCompanyID) + "'";


                // Exactly one inserted row is success. Any other value returns the empty result,
                // even though the GID was already generated.
                int intResult = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                if (intResult == 1)
                {
                    Result_Info = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    Result_Info = GetJosonResult("", "", "");
                }

            }



            // Empty result arguments mark a failed save. Callers get a string either way, never an
            // exception from this step.
            return Result_Info;
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each single quote, so
        /// a'b becomes a''b.
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            // A null value returns null, which string concatenation renders as empty, so the
            // literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

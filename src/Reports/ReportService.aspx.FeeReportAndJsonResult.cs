/*
 * Stores the SQL queries behind a user's fee report and answers with a small JSON object naming
 * the stored source. PrintFeeReport resolves the company from the given user ID into the shared
 * strCompanyID field. It then looks up the FEEREPORT source keyed by the shared strUserID field,
 * which must already be set. An existing source gets its eight query slots overwritten; otherwise
 * a new source with a fresh GUID is inserted with the same queries. GetJosonResult returns the
 * IDs, or empty strings when the save does not return 1.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Reports
{
    //报表中心WebService类
    public partial class ReportService : System.Web.UI.Page
    {        
        private string stroplb = "";
        private string strassociatedno = "";

        #region 打印费用报表

        /// <summary>
        /// Takes the user ID used to find the company and a WHERE fragment, and always returns a
        /// JSON string from GetJosonResult, because every branch assigns strJsonResult before the
        /// return.
        /// </summary>
        private string PrintFeeReport(string tempUserID, string strSearch)
        {
            string strJsonResult = "";

            //获取用户信息
            CompanyEntity UserEntity = new CompanyEntity();
            CompanyDA UserDA = new CompanyDA();
            // The company is found from the tempUserID parameter, while the report source below is
            // keyed by the strUserID field, so both must refer to the same user for the saved
            // record and the returned IDs to agree.
            UserEntity = UserDA.GetCompanyByUserID(tempUserID);
           
            // When no company GID comes back, strCompanyID is left unchanged and keeps whatever
            // value this page instance already held, and that value then feeds SqlString_8 and the
            // JSON.
            if (UserEntity.GID != null)
            {
                strCompanyID = UserEntity.GID;
            }

            ReportDBSourceDA ReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceEntity = new ReportDBSourceEntity();
            // The code expects at most one FEEREPORT record per user; whether its GID is set
            // decides between updating that record and inserting a new one.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "FEEREPORT");
            if (ReportDBSourceEntity.GID != null)
            {
                // strSearch is appended right after WHERE 1=1, so it must be empty or start with a
                // connective such as AND; for example " AND FEESTATUS='x'" gives WHERE 1=1 AND
                // FEESTATUS='x' followed by the ORDER BY on MBLNO, CUSTOMERNAME and ENTERDATE.
                ReportDBSourceEntity.SqlString_1=@"SELECT GID as 费用GID,OPLBNAME as 业务类型,CUSTOMERNAME as 委托单位,MBLNO as 主提单号,CONTRACTNO as 合同号,ETD as 业务日期,GOODSNAME as 品名,NUMBERPLATE as 牌号,NETWEIGHT as 净重,KGS as 毛重,FEETYPE as 费用类型,FEESTATUS as 费用状态,FEENAME as 费用名称,SETTLEMENTNAME as 结算单位,UNIT as 单位,QUANTITY as 数量,UNITPRICE as 单价,AMOUNTRMB as 金额RMB,AMOUNTUSD as 金额USD,CURRENCY as 币别,EXCHANGERATE as 汇率,TOTALRMB as 本位币,SETTLEMENT as 结算金额,INVOICE as 开票金额,INVOICENUM as 发票号码,REMARK as 费用备注,ENTEROPERATOR as 录入人,ENTERDATE as 录入时间 FROM VW_FEE WHERE 1=1 " + strSearch + " order by MBLNO,CUSTOMERNAME,ENTERDATE";
                // Slots 2 to 4 are written as empty strings, so after the update the stored record
                // holds no query in them.
                ReportDBSourceEntity.SqlString_2 = "";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                // Selects active clients (ISSTOP=0) whose SHORTNAME matches a CUSTOMERNAME among
                // the same filtered fee rows, because string.Format puts strSearch at {0} inside
                // the subquery. The CASE expressions turn the exact TEL and FAX values '86-0-0',
                // '86--' and '86' into empty strings and pass any other value through.
                ReportDBSourceEntity.SqlString_5 = string.Format(@"SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM info_client where SHORTNAME in (select CUSTOMERNAME from VW_FEE where 1=1 {0}) and ISSTOP=0 ",strSearch);
                // Same as SqlString_5 except that the subquery matches SETTLEMENTNAME, so it lists
                // the active clients named as settlement units of the filtered fees rather than
                // those named as customers.
                ReportDBSourceEntity.SqlString_6 = string.Format(@"SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM info_client where SHORTNAME in (select SETTLEMENTNAME from VW_FEE where 1=1 {0}) and ISSTOP=0 ",strSearch);
                // Single quotes in strUserID are doubled before it goes inside the quoted literal,
                // and null becomes an empty string; for example ab'c ends up as 'ab''c'. The INNER
                // JOIN returns no row when the user has no user_baseinfo record.
                ReportDBSourceEntity.SqlString_7 = "SELECT u.GID as 惟一编号,u.USERNAME as 英文名,u.PASSWORD as 登录密码,u.CODENAME as 用户代码名,u.SHOWNAME as 显示用户名,u.ENROLLTIME as 注册时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.CREATEUSER) as 操作人,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,u.MODIFIEDTIME as 更改操作时间,u.ISDELETED as 账户删除状态标志,u.ISDISABLE as 账户禁用状态标志,b.COMPANYNAME as 公司简称,b.DEPTNAME as 部门名称,b.QQ as QQ,b.MSN as MSN,(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,b.MOBILE as 手机号码,(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,b.EMAIL1 as 主电子邮件地址,b.EMAIL2 as 次电子邮件地址,b.HOMEADDRESS as 家庭地址,b.REMARK as 备注信息,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.CREATEUSER) as 创建人,b.CREATETIME as 创建时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,b.MODIFIEDTIME as 最后一次操作时间,b.EMERGUSER as 紧急联系人,(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,b.EMERGEMAIL as 紧急联系人邮箱,b.POSTCODE as 邮政编码,b.SIGNATURE as 签名图片,b.FINANCESOFTCODE as 财务软件代码,b.IMAGEURL as 头像url,b.SIGNATUREURL as 签名Url FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + (strUserID ?? "").Replace("'", "''") + "'";
                // Reads the company row whose GID equals strCompanyID, with quotes doubled and
                // null mapped as in SqlString_7, and the same phone blanking applied to
                // OFFICEPHONE and FAX.
                ReportDBSourceEntity.SqlString_8 = " SELECT GID as 惟一编号,CODENAME as 公司代码名,NAME as 公司简称,FULLNAME as 公司全称,ENNAME as 公司英文名称,ADDRESS as 公司联络地址,ENADDRESS as 公司英文地址,POSTCODE as 邮政编码,(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,EMAIL as 电子邮箱,WEBSITEURL as 公司网址,LICENSECODE as 工商登记号,TAXCODE as 税务登记号,LOGO as 徽标,BillRises as 发票抬头,ChequePayable as 支票抬头,PRTHEADXML1 as 打印抬头1,PRTHEADXML2 as 打印抬头2,PRTHEADXML3 as 打印抬头3,PRTHEADXML4 as 打印抬头4,PRTHEADXML5 as 打印抬头5,CREATEUSER as 创建人gid,CREATETIME as 创建时间,MODIFIEDUSER as 更新人gid,MODIFIEDTIME as 更新时间,ISDELETED as 是否删除,ISDISABLE as 是否被禁用,PARENTID as 父公司GID,BANKSHEAD as 票号头字符 FROM [company] WHERE GID = '"+(strCompanyID ?? "").Replace("'", "''")+"'";

                // Only the query slots were changed; the entity's GID, type, owner and other
                // properties stay as the lookup returned them.
                int result=ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                // Only a return value of exactly 1 counts as success; 0, a negative number or
                // anything above 1 falls to the else branch.
                if (result == 1) //成功
                {
                    // On success the JSON carries strCompanyID, the existing record's GID and
                    // strUserID, so the caller learns the ID under which the queries are stored.
                    strJsonResult = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // Failure is reported only by all three values being empty strings, not by an
                    // exception, so a caller has to check for an empty sourceid.
                    strJsonResult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A fresh GUID string becomes the new record's key, and the same string is the
                // sourceid returned on success.
                ReportDBSourceEntity.GID = System.Guid.NewGuid().ToString();
                // ReportID, Name and Description start empty. Type must stay FEEREPORT and UserID
                // must be strUserID so that the next call finds this record and updates it instead
                // of inserting another.
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                ReportDBSourceEntity.Type = "FEEREPORT";
                ReportDBSourceEntity.CreateUser = strUserID;
                ReportDBSourceEntity.UserID = strUserID;
                // The eight slots below repeat the update branch's queries, so any change to a
                // query has to be made in both branches to keep new and existing records alike.
                ReportDBSourceEntity.SqlString_1 = "SELECT GID as 费用GID,OPLBNAME as 业务类型,CUSTOMERNAME as 委托单位,MBLNO as 主提单号,CONTRACTNO as 合同号,ETD as 业务日期,GOODSNAME as 品名,NUMBERPLATE as 牌号,NETWEIGHT as 净重,KGS as 毛重,FEETYPE as 费用类型,FEESTATUS as 费用状态,FEENAME as 费用名称,SETTLEMENTNAME as 结算单位,UNIT as 单位,QUANTITY as 数量,UNITPRICE as 单价,AMOUNTRMB as 金额RMB,AMOUNTUSD as 金额USD,CURRENCY as 币别,EXCHANGERATE as 汇率,TOTALRMB as 本位币,SETTLEMENT as 结算金额,INVOICE as 开票金额,INVOICENUM as 发票号码,REMARK as 费用备注,ENTEROPERATOR as 录入人,ENTERDATE as 录入时间 FROM VW_FEE WHERE 1=1 " + strSearch + " order by MBLNO,CUSTOMERNAME,ENTERDATE";
                ReportDBSourceEntity.SqlString_2 = "";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = string.Format(@"SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM info_client where SHORTNAME in (select CUSTOMERNAME from VW_FEE where 1=1 {0}) and ISSTOP=0 ",strSearch);
                ReportDBSourceEntity.SqlString_6 = string.Format(@"SELECT GID as 惟一值,CODENAME as 客户代码,SHORTNAME as 客户简称,DESCRIPTION as 客户中文名称或描述信息,NAME as 客户英文简称,EnFullName as 客户英文全称,STATUS as 客户状态,ADDR as 通讯地址,EMAIL as 电子邮箱,WEB as 网页,(CASE TEL WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE TEL END) as 电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) as 传真,CHIEF as 负责人,SALE as 所属揽货人,OP as 所属操作,DOC as 所属单证,ISCARRIER as 是否船公司,ISBOOKING as 是否订舱公司,ISYARD as 是否场站,ISTRUCK as 是否车队,ISCONTROLLER as 是否委托单位,ISCUSTOM as 是否报关行,ISAGENT as 是否国外代理,ISAGENTCN as 是否国内代理,ISEXPRESS as 是否快递公司,ISAIRLINES as 是否航空公司,ISSHIPPER as 是否发货人,ISCONSIGNEE as 是否收货人,ISNOTIFYPARTY as 是否通知人,ISWAREHOUSE as 是否仓库,ISINSURE as 是保险公司,ISLEASING as 是租箱公司,ISTRADINGAGENCY as 是否贸易代理,ISOTHER as 其他_,OTHERS as 其他说明,COUNTRY as 国家,PROVINCE as 省或州,CITY as 城市,CORPID as 所属分公司代码,BLCONTENT as 详细信息,ISSTOP as 是否停用该客户信息,BillRises1 as 发票抬头1,BillRises2 as 发票抬头2,RMBBillRises as 人民币支票抬头,RMBBank as 人民币开户银行,RMBAccount as 人民币账号,RMBOnlineNO as 人民币联机行号,USDBillRises as 美元支票抬头,USDBank as 美元开户银行,USDAccount as 美元账号,USDOnlineNO as 美元联机行号,CustomAttributes1 as 自定义属性1,CustomAttributes2 as 自定义属性2,USDMaxAmountCredit as 美元信用最大金额,RMBMaxAmountCredit as 人民币信用最大金额,MaxAmountCredit as 信用最大金额,STLNAME as 结算方式,OPNAME as 处理人,OPTIME as 处理时间,REMARK as 备注,USDExchangeRate as 美金汇率,STLDATE as 月结时间,STLFIRSTHALFDATE as 上半月结时间,STLMIDDLEDATE as 下半月结时间,STLDATEPJ as 票结时间,LEVEL as 运价级别,LOGINNAME as 客户代码名,LOGINPASSWORD as 登录密码,QQ as QQ,MSN as MSN,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = MODIFIEDUSER) as 最后一次更新操作人,MODIFIEDTIME as 最后一次更新操作时间,FARCODE as 财务应收帐款代码,FAPCODE as 财务应付帐款代码 FROM  info_client where SHORTNAME in (select SETTLEMENTNAME from VW_FEE where 1=1 {0}) and ISSTOP=0 ", strSearch);
                ReportDBSourceEntity.SqlString_7 = "SELECT u.GID as 惟一编号,u.USERNAME as 英文名,u.PASSWORD as 登录密码,u.CODENAME as 用户代码名,u.SHOWNAME as 显示用户名,u.ENROLLTIME as 注册时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.CREATEUSER) as 操作人,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,u.MODIFIEDTIME as 更改操作时间,u.ISDELETED as 账户删除状态标志,u.ISDISABLE as 账户禁用状态标志,b.COMPANYNAME as 公司简称,b.DEPTNAME as 部门名称,b.QQ as QQ,b.MSN as MSN,(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,b.MOBILE as 手机号码,(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,b.EMAIL1 as 主电子邮件地址,b.EMAIL2 as 次电子邮件地址,b.HOMEADDRESS as 家庭地址,b.REMARK as 备注信息,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.CREATEUSER) as 创建人,b.CREATETIME as 创建时间,(SELECT TOP (1) SHOWNAME FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,b.MODIFIEDTIME as 最后一次操作时间,b.EMERGUSER as 紧急联系人,(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,b.EMERGEMAIL as 紧急联系人邮箱,b.POSTCODE as 邮政编码,b.SIGNATURE as 签名图片,b.FINANCESOFTCODE as 财务软件代码,b.IMAGEURL as 头像url,b.SIGNATUREURL as 签名Url FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + (strUserID ?? "").Replace("'", "''") + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT GID as 惟一编号,CODENAME as 公司代码名,NAME as 公司简称,FULLNAME as 公司全称,ENNAME as 公司英文名称,ADDRESS as 公司联络地址,ENADDRESS as 公司英文地址,POSTCODE as 邮政编码,(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,EMAIL as 电子邮箱,WEBSITEURL as 公司网址,LICENSECODE as 工商登记号,TAXCODE as 税务登记号,LOGO as 徽标,BillRises as 发票抬头,ChequePayable as 支票抬头,PRTHEADXML1 as 打印抬头1,PRTHEADXML2 as 打印抬头2,PRTHEADXML3 as 打印抬头3,PRTHEADXML4 as 打印抬头4,PRTHEADXML5 as 打印抬头5,CREATEUSER as 创建人gid,CREATETIME as 创建时间,MODIFIEDUSER as 更新人gid,MODIFIEDTIME as 更新时间,ISDELETED as 是否删除,ISDISABLE as 是否被禁用,PARENTID as 父公司GID,BANKSHEAD as 票号头字符 FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";

                int result = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                // The insert path uses the same rule as the update: a result of exactly 1 yields
                // the filled JSON and any other value yields the empty one.
                if (result == 1) //成功
                {
                    strJsonResult = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // The new GUID is dropped here and the empty JSON returned, the same as for a
                    // failed update.
                    strJsonResult = GetJosonResult("", "", "");
                }
            }               

            return strJsonResult;
        }

        #endregion

        #region 获取JSON服务端数据

        /// <summary>
        /// Builds the response by concatenation in the fixed shape of one object holding a reports
        /// array; for example the arguments A, B and C give
        /// {"reports":[{"compid":"A","sourceid":"B","userid":"C"}]}.
        /// </summary>
        private string GetJosonResult(string tempCompanyID, string tempSourceID, string tempUserID)
        {
            StringBuilder jsonResult = new StringBuilder();
            jsonResult.Append(("{"));
            jsonResult.Append("\"reports\":");
            jsonResult.Append("[");
            jsonResult.Append("{");
            // Values are inserted verbatim without JSON escaping, so they are expected to hold no
            // double quote or backslash; a null argument becomes an empty string through C# string
            // concatenation.
            jsonResult.Append("\"compid\":\"" + tempCompanyID + "\",");
            jsonResult.Append("\"sourceid\":\"" + tempSourceID + "\",");
            // The last property has no trailing comma, which keeps the object valid JSON.
            jsonResult.Append("\"userid\":\"" + tempUserID + "\"");

            // The object, the array and then the outer object are closed in reverse order of
            // opening, so the array always holds exactly one report entry.
            jsonResult.Append("}");
            jsonResult.Append("]");
            jsonResult.Append(("}"));

            return jsonResult.ToString();
        }              

        #endregion
    }
}

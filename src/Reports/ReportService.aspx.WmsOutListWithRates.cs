/*
 * Builds the SQL for the outbound-stock list report for one user and stores it as that user's
 * report data source. It returns whatever GetJosonResult produces for the saved record. A search
 * string of quoted key/value pairs becomes an AND-joined filter. A visible-range clause and an
 * optional list of outbound GIDs are added to it, and the same filter text goes into three
 * queries: the outbound rows, their rate detail rows, and the joined rate view. Two more queries
 * fetch the current user's and company's profile rows. The record found by user and type
 * WMSOUTLISTREPORT is updated or a new one is inserted, and the affected-row count decides whether
 * the result carries the saved IDs or empty strings.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// Returns a JSON string. tempUserID is used only to look up the company. The visible
        /// range, the report record and the user query all go by strUserID. strSearch decides the
        /// filter source: null falls back to strassociatedno, while a blank string adds no search
        /// filter at all. The method reads the fields strUserID, strDeptName and strassociatedno,
        /// and both reads and rewrites strCompanyID and strBSNO.
        /// </summary>
        private string PrintWmsOutList(string tempUserID, string strSearch)
        {
            // Collects filter fragments, each starting with AND, so they can follow the fixed
            // WHERE 1=1 in every query. An empty value means no extra filtering beyond what the
            // range step adds.
            string sWhere = "";
            // Null and blank are handled differently. Null takes the else branch and may filter by
            // strassociatedno. Blank or whitespace-only input passes this test but fails the next
            // one, so neither path adds a search clause.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    //{"bt":"null","et":"2013-03-19","cus":"","storagename":"","ischange":"ture","ondate":"1"}
                    string aa = strSearch;
                    // Removing braces and brackets flattens the JSON-like text to comma-separated
                    // pairs. For example {"bt":"2013-03-01","cus":"ABC"} becomes
                    // "bt":"2013-03-01","cus":"ABC", with the double quotes still in place for the
                    // later Replace calls.
                    aa = aa.Replace("{", "");
                    aa = aa.Replace("}", "");
                    aa = aa.Replace("[", "");
                    aa = aa.Replace("]", "");
                    // Doubles every single quote, which is how SQL Server writes a quote inside a
                    // string literal. This runs before the split, so every value used below
                    // already carries the doubled form; O'Neil arrives as O''Neil.
                    aa = aa.Replace("'", "''");
                    // The split is on commas only, so a value that contains a comma is cut into
                    // separate pieces. A piece without a colon then fails the length check below
                    // and adds nothing.
                    string[] strArray = aa.Split(',');

                    for (int i = 0; i < strArray.Length; i++)
                    {
                        // Only strtemp[1] is used, so a value that contains a colon keeps just the
                        // text before it. For example "et":"2013-03-19 10:30" yields 2013-03-19 10
                        // once the quotes are removed.
                        string[] strtemp = strArray[i].Split(':');
                        // Skips pairs that have no colon or a blank value, so "cus":"" or "bt":""
                        // adds no clause. The double quotes are stripped from the key and from
                        // each value at the point of use, not once up front.
                        if (strtemp.Length > 1 && !strtemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Keys must match exactly after quote removal, and unknown keys fall
                            // through to default and are ignored. Trace: "bt":"2013-03-01" gives
                            // key bt and value 2013-03-01, and sWhere gains AND a.DODATE >=
                            // '2013-03-01'.
                            switch (strtemp[0].Replace("\"", ""))
                            {
                                // bt and et bound DODATE inclusively at both ends. The value is
                                // inserted as literal text, so the database does the date
                                // conversion.
                                case "bt": sWhere += string.Format(" AND a.DODATE >= '{0}' ", strtemp[1].Replace("\"", "")); break;
                                case "et": sWhere += string.Format(" AND a.DODATE <= '{0}' ", strtemp[1].Replace("\"", "")); break;
                                // The text filters wrap the value in %, so it matches anywhere in
                                // the column: cus ABC matches any CUSTOMERNAME containing ABC.
                                // clientnameold, on the next line, requires an exact match
                                // instead.
                                case "cus": sWhere += string.Format(" AND a.CUSTOMERNAME like '%{0}%' ", strtemp[1].Replace("\"", "")); break;
                                case "clientnameold": sWhere += string.Format(" AND a.CLIENTNAMEOLD='{0}' ", strtemp[1].Replace("\"", "")); break;
                                case "storagename": sWhere += string.Format(" AND a.STORAGENAME like '%{0}%' ", strtemp[1].Replace("\"", "")); break;
                                // ischange goes into the SQL without quotes, so it is cut down to
                                // letters, digits and hyphens, and every double hyphen is removed.
                                // "1" gives AND a.ISCHANGE=1, and 1--2 becomes 12. If nothing is
                                // left after trimming, no clause is added.
                                case "ischange": string ischange = new string(strtemp[1].Replace("\"", "").Where(ch => char.IsLetterOrDigit(ch) || ch == '-').ToArray()).Replace("--", ""); if (ischange.Trim() != "")
                                    {
                                        sWhere += string.Format(" AND a.ISCHANGE={0} ", ischange);
                                    };
                                    break;
                                // bsno matches one search text against several numbers at once. A
                                // row matches if an inbound record in wms or wms_in has a matching
                                // blno for one of its out details, or if the text matches the out
                                // number, CUSTOMNO, MBLNONEW or BZTCHNO. All of these are ORed
                                // inside one set of parentheses, so the group still joins the
                                // other filters by AND. The same {0} value is used in every place.
                                case "bsno": sWhere += string.Format(" AND (a.outbsno in (select outbsno from wms_out_detail where inbsno in (select gid from wms where blno like '%{0}%')) or (a.outbsno like '%{0}%') or a.outbsno in (select outbsno from wms_out_detail where inbsno in(select gid from wms_in where blno like '%{0}%')) or CUSTOMNO like '%{0}%' or a.MBLNONEW like '%{0}%' or a.BZTCHNO like '%{0}%') "
                                            , strtemp[1].Replace("\"", "")); break;//出库单列表根据提单号查
                                // associatedno and goods are substring filters on the header row,
                                // built the same way as cus.
                                case "associatedno": sWhere += string.Format(" AND a.ASSOCIATEDNO like '%{0}%' ", strtemp[1].Replace("\"", "")); break;
                                case "goods": sWhere += string.Format(" AND a.GOODSNAME like '%{0}%' ", strtemp[1].Replace("\"", "")); break;
                                // goodsstandard filters headers by their detail lines. An outbsno
                                // qualifies when any wms_out_detail row with that outbsno has a
                                // matching goodsstandard.
                                case "goodsstandard": sWhere += string.Format(" AND a.outbsno in (select outbsno from wms_out_detail where goodsstandard like '%{0}%')", strtemp[1].Replace("\"", "")); break;
                                default: break;
                            }

                        }
                    }
                }
            }
            else
            {
                // Used only when strSearch is null. If strassociatedno is also null, the test
                // still passes and the ?? turns the clause into ASSOCIATEDNO like '%%', which
                // keeps every row whose ASSOCIATEDNO is not null. The column is not qualified with
                // a. like the clauses above.
                if (strassociatedno != "")
                {
                    sWhere += string.Format(" AND ASSOCIATEDNO like '%{0}%' ", (strassociatedno ?? "").Replace("'", "''"));
                }

            }
            // 可见范围与公司部门
            RangeDA _RangeDA = new RangeDA();
            // The visible-range code comes back as text and is compared after trimming. 0 means no
            // restriction. 1, 2 and 3 limit GID to the list from the company, department or person
            // lookup. 4 and any other value, including an empty string, give a clause that matches
            // nothing.
            string strrange = _RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsOutList");
            if (strrange.Trim().Equals("0"))
            {
                strrange = "";
            }
            else if (strrange.Trim().Equals("1"))
            {
                // The lookup result goes inside IN(...) exactly as returned, so it has to be valid
                // SQL list text. It uses strCompanyID as it stands at this point, before the
                // company lookup further down may replace it.
                strrange = " and GID in(" + _RangeDA.GetWmsOutListCompany(strCompanyID.Trim()) + ")";
            }
            else if (strrange.Trim().Equals("2"))
            {
                // The department variant takes the department name, company and user together. The
                // person variant below takes user and company.
                strrange = " and GID in(" + _RangeDA.GetWmsOutListDEPT(strDeptName, strCompanyID, strUserID) + ")";
            }
            else if (strrange.Trim().Equals("3"))
            {
                strrange = " and GID in(" + _RangeDA.GetWmsOutListPerson(strUserID, strCompanyID) + ")";
            }
            else if (strrange.Trim().Equals("4"))
            {
                // 1<0 is always false, so every query built from sWhere returns no rows. The
                // report record is still saved and a result is still returned.
                strrange = " and 1<0";
            }
            else//不给查看
            {
                strrange = " and 1<0";
            }
            // Added after the search filters, so the range restriction applies on top of any
            // search and reaches all three filtered queries.
            sWhere += strrange;

            // strBSNO holds a comma-separated list of outbound GIDs. A,B becomes 'A','B' and adds
            // AND OUTGID in ('A','B'). The field is overwritten with the quoted form, so later
            // reads see the quotes.
            if (strBSNO != "" && strBSNO != null)
            {
                strBSNO = "'" + strBSNO.Replace("'", "''").Replace(",", "','") + "'";
                sWhere += string.Format(" AND OUTGID in ({0}) ", strBSNO);
            }

            string json_table = "";
            CompanyEntity _CompanyEntity = new CompanyEntity();
            CompanyDA _CompanyDA = new CompanyDA();
            // Finds the company from tempUserID. When the result has a GID, it replaces
            // strCompanyID. From here on, SqlString_8 and the result use this value, while the
            // range clause above was built from the earlier one.
            _CompanyEntity = _CompanyDA.GetCompanyByUserID(tempUserID);
            if (_CompanyEntity.GID != null)
            {
                strCompanyID = _CompanyEntity.GID;
            }

            ReportDBSourceDA _ReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity _ReportDBSourceEntity = new ReportDBSourceEntity();
            // An existing record is identified by user and report type. A non-null GID means its
            // SQL slots are rewritten and updated; otherwise a new record is filled in and
            // inserted.
            _ReportDBSourceEntity = _ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "WMSOUTLISTREPORT");

            // Both branches build the same query text. Any change to a query must be made in both
            // places, or updated and newly inserted records will differ.
            if (_ReportDBSourceEntity.GID != null)
            {
                // Main outbound list: one row per out-detail row from the print view, with every
                // column aliased to a Chinese caption for the report. Rows are filtered by sWhere
                // and ordered by out number, inbound number, then out date. The tab before one as
                // is ordinary whitespace to SQL.
                _ReportDBSourceEntity.SqlString_1 = string.Format("SELECT blno as 提单号,"
                        + "WMSDATE as 入库日期,"
                        + "WMSNO as 入库单号,"
                        + "OUTBSNO as 出库单号,"
                        + "OUTGID as 出库GID,"
                        + "GID as 出库明细GID,"
                        + "ASSOCIATEDNO as 业务GID,"
                        + "BSNO as 出库明细单号,"
                        + "CUSTOMERNAME as 货主,"
                        + "DODATE as 出库日期,"
                        + "STORAGENAME as 仓库,"
                        + "STORAGENAME_FULL as 仓库全称,"
                        + "AREANAME as 库位,"
                        + "GOODSNAME as 货物名称,"
                        + "GOODSTYPE as 货物类型,"
                        + "GOODSMODEL as 货物型号,"
                        + "GOODSSTANDARD as 货物规格,"
                        + "GOODSTHICKNESS as 厚度,"
                        + "GOODSWIDTH as 宽度,"
                        + "GOODSLENGTH as 长度,"
                        + "GOODSPACK as 入库件数,"
                        + "GOODSPFSL as 出库量,"
                        + "GOODSOUTFEE as 应收仓储费,"
                        + "TRUCKNO as 车号,"
                        + "REMARK as 出库明细备注,"
                        + "CREATEUSER as 出库明细创建人,"
                        + "CREATETIME as 出库明细创建时间,"
                        + "GOODSPACKPFSL as 出库件数,"
                        + "ISLOCK as 明细是否锁定,"
                        + "LOCKUSER as 明细锁定人,"
                        + "LOCKTIME as 明细锁定时间,"
                        + "GOODSOUTFEEAP as 应付仓储费,"
                        + "ARFEE as 出库费应收,"
                        + "APFEE as 出库费应付,"
                        + "INSPECTIONNO as 审批单号,"
                        + "CUSTOMNO as 备案清单号,"
                        + "CORPID as 分公司,"
                        + "CLIENTNAMEOLD as 原客户名称,"
                        + "OLDCUSTFEEDATE as 上家承担仓储期限,"
                        + "STARTBILLINGDATE as 应收开始计费日期,"
                        + "ENDBILLINGDATE\tas 应收结束计费日期,"
                        + "wmsdays as 仓储天数,"
                        + "FEEDAYS as 计费天数,"
                        + "FREESTORAGEPERIOD as 应收免仓储期,"
                        + "DESCRIPTION as 货主全称,"
                        + "EnFullName as 货主英文全称,"
                        + "NAME as 货主英文简称,"
                        + "ADDR as 货主地址,"
                        + "EMAIL as 货主邮箱,"
                        + "WEB as 货主WEB,"
                        + "TEL as 货主电话,"
                        + "FAX as 货主传真,"
                        + "CHIEF as 货主负责人,"
                        + "TOTALNO as 出库件数大写,"
                        + "REMARK2_OUT as 出库备注2,"
                        + "VALIDDATE as 出库有效期,"
                        + "REMARK_OUT as 出库备注1,"
                        + "GOODSGRADE as 品名的等级,"
                        + "GOODSSLICE as [片数/件],"
                        + "MBLNONEW as 货权转移的分单的提单号,"
                        + "CONTRACTNO as 合同号,"
                        + "BZTCHNO as 批次号 "
                        + "FROM VW_WmsOutList_Print as a WHERE 1=1 {0} order by OUTBSNO,WMSNO,DODATE", sWhere);

                // Rate detail rows for the out-detail rows that the same filter selects. sWhere
                // sits in the innermost query, where the view has alias a, so its a.-qualified
                // columns resolve there. Style 20 gives yyyy-mm-dd hh:mi:ss and char(10) keeps
                // only the date, so 2013-03-19 14:05:00 shows as 2013-03-19. Rows are grouped by
                // ASSOCIATEDNO, then fee type, grade and creation time.
                _ReportDBSourceEntity.SqlString_2 = string.Format("SELECT "
                + "GID as 惟一编号,"
                + "FEEGRADE as 计费等级,"
                + "FEETYPE as 费用类别,"
              + "convert(char(10),STARTBILLINGDATE,20) AS 开始计费日期,"
                + "convert(char(10),ENDBILLINGDATE,20) AS 结束计费日期,"
                + "FEESCALE as 计费区间,"
                + "FEEUNIT as 计费单位,"
                + "FEEPRICE as 计费单价,"
                + "GOODSPFSL as 出库量,"
                + "OUTFEE as 仓储费,"
                + "REMARK as 备注,"
                + "(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER) as 最后一次操作人,"
                + "MODIFIEDTIME as 最后一次操作时间,"
                + "ASSOCIATEDNO as 关联号 "
                + "FROM wms_rate_detail "
                + "WHERE ASSOCIATEDNO in "
                + "(SELECT GID FROM wms_out_detail where GID in "
                + "(SELECT a.GID FROM VW_WmsOutList_Print as a WHERE 1=1 {0})) "
                + "ORDER BY ASSOCIATEDNO,FEETYPE,FEEGRADE,CREATETIME ", sWhere);

                // The rate view flattened with the outbound columns, one row per rate line, using
                // the same filter. feegrade is the last sort key, so each out detail's rate lines
                // come out in grade order.
                _ReportDBSourceEntity.SqlString_3 = string.Format("SELECT"
                                + " GID as 仓储费率明细GID"
                               + ", FEETYPE as 费用类别"
                               + ", FEEGRADE as 计费等级"
                               + ", STARTBILLINGDATE as 开始计费日期"
                               + ", ENDBILLINGDATE as 结束计费日期"
                               + ", FEESCALE as 计费区间"
                               + ", FEEUNIT as 计费单位"
                               + ", FEEPRICE as 计费单价"
                               + ", GOODSPFSL as 仓储费率出库量"
                               + ", OUTFEE as 仓储费率仓储费"
                               + ", blno as 提单号"
                               + ", WMSDATE as 入库日期"
                               + ", WMSNO as 入库单号"
                               + ", OUTBSNO as 出库单号"
                               + ", OUTGID as 出库GID"
                               + ", GID as 出库明细GID"
                               + ", ASSOCIATEDNO as 业务GID"
                               + ", BSNO as 出库明细单号"
                               + ", CUSTOMERNAME as 货主"
                               + ", DODATE as 出库日期"
                               + ", STORAGENAME as 仓库"
                               + ", STORAGENAME_FULL as 仓库全称"
                               + ", AREANAME as 库位"
                               + ", GOODSNAME as 货物名称"
                               + ", GOODSTYPE as 货物类型"
                               + ", GOODSMODEL as 货物型号"
                               + ", GOODSSTANDARD as 货物规格"
                               + ", GOODSPACK as 入库件数"
                               + ", GOODSPFSL as 出库量"
                               + ", GOODSOUTFEE as 应收仓储费"
                               + ", TRUCKNO as 车号"
                               + ", REMARK as 出库明细备注"
                               + ", GOODSPACKPFSL as 出库件数"
                               + ", GOODSOUTFEEAP as 应付仓储费"
                               + ", ARFEE as 出库费应收"
                               + ", APFEE as 出库费应付"
                               + ", INSPECTIONNO as 审批单号"
                               + ", CUSTOMNO as 备案清单号"
                               + ", CORPID as 分公司"
                               + ", CLIENTNAMEOLD as 原客户名称"
                               + ", OLDCUSTFEEDATE as 上家承担仓储期限"
                               + ", wmsdays as 仓储天数"
                               + ", FEEDAYS as 计费天数"
                               + ", FREESTORAGEPERIOD as 应收免仓储期"
                               + ", DESCRIPTION as 货主全称"
                               + ", EnFullName as 货主英文全称"
                               + ", NAME as 货主英文简称"
                               + ", ADDR as 货主地址"
                               + ", EMAIL as 货主邮箱"
                               + ", WEB as 货主WEB"
                               + ", TEL as 货主电话"
                               + ", FAX as 货主传真"
                               + ", CHIEF as 货主负责人"
                               + ", TOTALNO as 出库件数大写"
                               + ", REMARK2_OUT as 出库备注2"
                               + ", VALIDDATE as 出库有效期"
                               + ", REMARK_OUT as 出库备注1"
                               + ", GOODSGRADE as 品名的等级"
                               + ", GOODSSLICE as [片数/件]"
                               + ", MBLNONEW as 货权转移的分单的提单号"
                               + ", CONTRACTNO as 合同号"
                               + ", CREATEUSER as 出库创建人,"
                               + "CREATETIME as 出库创建时间, "
                               + "ISLOCK as 是否锁定, "
                               + "LOCKUSER as 锁定人, "
                               + "LOCKTIME as 锁定时间"
                               + " FROM VW_WmsOutList_Rate_Print as a "
                               + "WHERE 1=1 {0}"
                               + " order by OUTBSNO,WMSNO,DODATE,feegrade", sWhere);//check 导出增加feegrade
                // Slots 4 to 6 are set to empty strings, so an updated record keeps no queries
                // from an earlier save.
                _ReportDBSourceEntity.SqlString_4 = "";
                _ReportDBSourceEntity.SqlString_5 = "";
                _ReportDBSourceEntity.SqlString_6 = "";
                // Profile of the current user joined with user_baseinfo. The password column is a
                // constant empty string. The CASE expressions turn the stored values 86-0-0, 86--
                // and 86 into empty text, so those phone and fax fields print blank. The user id
                // has its quotes doubled before it goes into the literal.
                _ReportDBSourceEntity.SqlString_7 = "SELECT "
                                + "u.GID as 惟一编号,"
                                + "u.USERNAME as 英文名,"
                                + "'' as 登录密码,"
                                + "u.CODENAME as 用户代码名,"
                                + "u.SHOWNAME as 显示用户名,"
                                + "u.ENROLLTIME as 注册时间,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = u.CREATEUSER) as 操作人,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,"
                                + "u.MODIFIEDTIME as 更改操作时间,"
                                + "u.ISDELETED as 账户删除状态标志,"
                                + "u.ISDISABLE as 账户禁用状态标志,"
                                + "b.COMPANYNAME as 公司简称,"
                                + "b.DEPTNAME as 部门名称,"
                                + "b.QQ as QQ,"
                                + "b.MSN as MSN,"
                                + "(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,"
                                + "(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,"
                                + "b.MOBILE as 手机号码,"
                                + "(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,"
                                + "b.EMAIL1 as 主电子邮件地址,"
                                + "b.EMAIL2 as 次电子邮件地址,"
                                + "b.HOMEADDRESS as 家庭地址,"
                                + "b.REMARK as 备注信息,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = b.CREATEUSER) as 创建人,"
                                + "b.CREATETIME as 创建时间,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,"
                                + "b.MODIFIEDTIME as 最后一次操作时间,"
                                + "b.EMERGUSER as 紧急联系人,"
                                + "(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,"
                                + "b.EMERGEMAIL as 紧急联系人邮箱,"
                                + "b.POSTCODE as 邮政编码,"
                                + "b.SIGNATURE as 签名图片,"
                                + "b.FINANCESOFTCODE as 财务软件代码,"
                                + "b.IMAGEURL as 头像url,"
                                + "b.SIGNATUREURL as 签名Url "
                                + "FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + strUserID.Replace("'", "''") + "'";
                // Company profile row for strCompanyID, after the reassignment above. It applies
                // the same 86 placeholder blanking to phone and fax, and a null id is written as
                // an empty literal.
                _ReportDBSourceEntity.SqlString_8 = " SELECT GID as 惟一编号,"
                                    + "CODENAME as 公司代码名,"
                                    + "NAME as 公司简称,"
                                    + "FULLNAME as 公司全称,"
                                    + "ENNAME as 公司英文名称,"
                                    + "ADDRESS as 公司联络地址,"
                                    + "ENADDRESS as 公司英文地址,"
                                    + "POSTCODE as 邮政编码,"
                                    + "(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,"
                                    + "(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,"
                                    + "EMAIL as 电子邮箱,"
                                    + "WEBSITEURL as 公司网址,"
                                    + "LICENSECODE as 工商登记号,"
                                    + "TAXCODE as 税务登记号,"
                                    + "LOGO as 徽标,"
                                    + "BillRises as 发票抬头,"
                                    + "ChequePayable as 支票抬头,"
                                    + "PRTHEADXML1 as 打印抬头1,"
                                    + "PRTHEADXML2 as 打印抬头2,"
                                    + "PRTHEADXML3 as 打印抬头3,"
                                    + "PRTHEADXML4 as 打印抬头4,"
                                    + "PRTHEADXML5 as 打印抬头5,"
                                    + "CREATEUSER as 创建人gid,"
                                    + "CREATETIME as 创建时间,"
                                    + "MODIFIEDUSER as 更新人gid,"
                                    + "MODIFIEDTIME as 更新时间,"
                                    + "ISDELETED as 是否删除,"
                                    + "ISDISABLE as 是否被禁用,"
                                    + "PARENTID as 父公司GID,"
                                    + "BANKSHEAD as 票号头字符"
                                    + " FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";

                //更新记录
                int m = _ReportDBSourceDA.UpdateReportSql(_ReportDBSourceEntity);
                // Only a count of exactly 1 counts as success. Any other count produces the result
                // from three empty strings instead of the company, record and user IDs.
                if (m == 1)
                {
                    json_table = GetJosonResult(strCompanyID, _ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    json_table = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A new GUID becomes the record key. On success the same id is passed to
                // GetJosonResult, so the caller can refer to the record just inserted.
                _ReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                _ReportDBSourceEntity.ReportID = "";
                _ReportDBSourceEntity.Name = "";
                _ReportDBSourceEntity.Description = "";
                _ReportDBSourceEntity.CreateUser = strUserID;
                // Type and UserID must match what the lookup above searches for. Otherwise the
                // next call would not find this record and would insert another one.
                _ReportDBSourceEntity.Type = "WMSOUTLISTREPORT";
                _ReportDBSourceEntity.UserID = strUserID;

                // Same outbound list query as the update branch, with the same sWhere and
                // ordering.
                _ReportDBSourceEntity.SqlString_1 = string.Format("SELECT blno as 提单号,"
                        + "WMSDATE as 入库日期,"
                        + "WMSNO as 入库单号,"
                        + "OUTBSNO as 出库单号,"
                        + "OUTGID as 出库GID,"
                        + "GID as 出库明细GID,"
                        + "ASSOCIATEDNO as 业务GID,"
                        + "BSNO as 出库明细单号,"
                        + "CUSTOMERNAME as 货主,"
                        + "DODATE as 出库日期,"
                        + "STORAGENAME as 仓库,"
                        + "STORAGENAME_FULL as 仓库全称,"
                        + "AREANAME as 库位,"
                        + "GOODSNAME as 货物名称,"
                        + "GOODSTYPE as 货物类型,"
                        + "GOODSMODEL as 货物型号,"
                        + "GOODSSTANDARD as 货物规格,"
                        + "GOODSTHICKNESS as 厚度,"
                        + "GOODSWIDTH as 宽度,"
                        + "GOODSLENGTH as 长度,"
                        + "GOODSPACK as 入库件数,"
                        + "GOODSPFSL as 出库量,"
                        + "GOODSOUTFEE as 应收仓储费,"
                        + "TRUCKNO as 车号,"
                        + "REMARK as 出库明细备注,"
                        + "CREATEUSER as 出库明细创建人,"
                        + "CREATETIME as 出库明细创建时间,"
                        + "GOODSPACKPFSL as 出库件数,"
                        + "ISLOCK as 明细是否锁定,"
                        + "LOCKUSER as 明细锁定人,"
                        + "LOCKTIME as 明细锁定时间,"
                        + "GOODSOUTFEEAP as 应付仓储费,"
                        + "ARFEE as 出库费应收,"
                        + "APFEE as 出库费应付,"
                        + "INSPECTIONNO as 审批单号,"
                        + "CUSTOMNO as 备案清单号,"
                        + "CORPID as 分公司,"
                        + "CLIENTNAMEOLD as 原客户名称,"
                        + "OLDCUSTFEEDATE as 上家承担仓储期限,"
                        + "STARTBILLINGDATE as 应收开始计费日期,"
                        + "ENDBILLINGDATE\tas 应收结束计费日期,"
                        + "wmsdays as 仓储天数,"
                        + "FEEDAYS as 计费天数,"
                        + "FREESTORAGEPERIOD as 应收免仓储期,"
                        + "DESCRIPTION as 货主全称,"
                        + "EnFullName as 货主英文全称,"
                        + "NAME as 货主英文简称,"
                        + "ADDR as 货主地址,"
                        + "EMAIL as 货主邮箱,"
                        + "WEB as 货主WEB,"
                        + "TEL as 货主电话,"
                        + "FAX as 货主传真,"
                        + "CHIEF as 货主负责人,"
                        + "TOTALNO as 出库件数大写,"
                        + "REMARK2_OUT as 出库备注2,"
                        + "VALIDDATE as 出库有效期,"
                        + "REMARK_OUT as 出库备注1,"
                        + "GOODSGRADE as 品名的等级,"
                        + "GOODSSLICE as [片数/件],"
                        + "MBLNONEW as 货权转移的分单的提单号,"
                        + "CONTRACTNO as 合同号,"
                        + "BZTCHNO as 批次号 "
                        + "FROM VW_WmsOutList_Print as a WHERE 1=1 {0} order by OUTBSNO,WMSNO,DODATE", sWhere);

                // Same rate detail query as the update branch, restricted through the view by the
                // same filter.
                _ReportDBSourceEntity.SqlString_2 = string.Format("SELECT "
                + "GID as 惟一编号,"
                + "FEEGRADE as 计费等级,"
                + "FEETYPE as 费用类别,"
              + "convert(char(10),STARTBILLINGDATE,20) AS 开始计费日期,"
                + "convert(char(10),ENDBILLINGDATE,20) AS 结束计费日期,"
                + "FEESCALE as 计费区间,"
                + "FEEUNIT as 计费单位,"
                + "FEEPRICE as 计费单价,"
                + "GOODSPFSL as 出库量,"
                + "OUTFEE as 仓储费,"
                + "REMARK as 备注,"
                + "(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER) as 最后一次操作人,"
                + "MODIFIEDTIME as 最后一次操作时间,"
                + "ASSOCIATEDNO as 关联号 "
                + "FROM wms_rate_detail "
                + "WHERE ASSOCIATEDNO in "
                + "(SELECT GID FROM wms_out_detail where GID in "
                + "(SELECT a.GID FROM VW_WmsOutList_Print as a WHERE 1=1 {0})) "
                + "ORDER BY ASSOCIATEDNO,FEETYPE,FEEGRADE,CREATETIME ", sWhere);

                // Same joined rate query as the update branch, sorted with feegrade last.
                _ReportDBSourceEntity.SqlString_3 = string.Format("SELECT"
                                + " GID as 仓储费率明细GID"
                               + ", FEETYPE as 费用类别"
                               + ", FEEGRADE as 计费等级"
                               + ", STARTBILLINGDATE as 开始计费日期"
                               + ", ENDBILLINGDATE as 结束计费日期"
                               + ", FEESCALE as 计费区间"
                               + ", FEEUNIT as 计费单位"
                               + ", FEEPRICE as 计费单价"
                               + ", GOODSPFSL as 仓储费率出库量"
                               + ", OUTFEE as 仓储费率仓储费"
                               + ", blno as 提单号"
                               + ", WMSDATE as 入库日期"
                               + ", WMSNO as 入库单号"
                               + ", OUTBSNO as 出库单号"
                               + ", OUTGID as 出库GID"
                               + ", GID as 出库明细GID"
                               + ", ASSOCIATEDNO as 业务GID"
                               + ", BSNO as 出库明细单号"
                               + ", CUSTOMERNAME as 货主"
                               + ", DODATE as 出库日期"
                               + ", STORAGENAME as 仓库"
                               + ", STORAGENAME_FULL as 仓库全称"
                               + ", AREANAME as 库位"
                               + ", GOODSNAME as 货物名称"
                               + ", GOODSTYPE as 货物类型"
                               + ", GOODSMODEL as 货物型号"
                               + ", GOODSSTANDARD as 货物规格"
                               + ", GOODSPACK as 入库件数"
                               + ", GOODSPFSL as 出库量"
                               + ", GOODSOUTFEE as 应收仓储费"
                               + ", TRUCKNO as 车号"
                               + ", REMARK as 出库明细备注"
                               + ", GOODSPACKPFSL as 出库件数"
                               + ", GOODSOUTFEEAP as 应付仓储费"
                               + ", ARFEE as 出库费应收"
                               + ", APFEE as 出库费应付"
                               + ", INSPECTIONNO as 审批单号"
                               + ", CUSTOMNO as 备案清单号"
                               + ", CORPID as 分公司"
                               + ", CLIENTNAMEOLD as 原客户名称"
                               + ", OLDCUSTFEEDATE as 上家承担仓储期限"
                               + ", wmsdays as 仓储天数"
                               + ", FEEDAYS as 计费天数"
                               + ", FREESTORAGEPERIOD as 应收免仓储期"
                               + ", DESCRIPTION as 货主全称"
                               + ", EnFullName as 货主英文全称"
                               + ", NAME as 货主英文简称"
                               + ", ADDR as 货主地址"
                               + ", EMAIL as 货主邮箱"
                               + ", WEB as 货主WEB"
                               + ", TEL as 货主电话"
                               + ", FAX as 货主传真"
                               + ", CHIEF as 货主负责人"
                               + ", TOTALNO as 出库件数大写"
                               + ", REMARK2_OUT as 出库备注2"
                               + ", VALIDDATE as 出库有效期"
                               + ", REMARK_OUT as 出库备注1"
                               + ", GOODSGRADE as 品名的等级"
                               + ", GOODSSLICE as [片数/件]"
                               + ", MBLNONEW as 货权转移的分单的提单号"
                               + ", CONTRACTNO as 合同号"
                               + ", CREATEUSER as 出库创建人,"
                               + "CREATETIME as 出库创建时间, "
                               + "ISLOCK as 是否锁定, "
                               + "LOCKUSER as 锁定人, "
                               + "LOCKTIME as 锁定时间"
                               + " FROM VW_WmsOutList_Rate_Print as a "
                               + "WHERE 1=1 {0}"
                               + " order by OUTBSNO,WMSNO,DODATE,feegrade", sWhere);//check 导出增加feegrade
                // Unused slots start out empty on a new record.
                _ReportDBSourceEntity.SqlString_4 = "";
                _ReportDBSourceEntity.SqlString_5 = "";
                _ReportDBSourceEntity.SqlString_6 = "";
                // Same user profile query as the update branch, keyed on strUserID.
                _ReportDBSourceEntity.SqlString_7 = "SELECT "
                                + "u.GID as 惟一编号,"
                                + "u.USERNAME as 英文名,"
                                + "'' as 登录密码,"
                                + "u.CODENAME as 用户代码名,"
                                + "u.SHOWNAME as 显示用户名,"
                                + "u.ENROLLTIME as 注册时间,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = u.CREATEUSER) as 操作人,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = u.MODIFIEDUSER) as 更改操作人,"
                                + "u.MODIFIEDTIME as 更改操作时间,"
                                + "u.ISDELETED as 账户删除状态标志,"
                                + "u.ISDISABLE as 账户禁用状态标志,"
                                + "b.COMPANYNAME as 公司简称,"
                                + "b.DEPTNAME as 部门名称,"
                                + "b.QQ as QQ,"
                                + "b.MSN as MSN,"
                                + "(CASE b.OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.OFFICEPHONE END) as 办公电话号码,"
                                + "(CASE b.HOMEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.HOMEPHONE END) as 家庭电话号码,"
                                + "b.MOBILE as 手机号码,"
                                + "(CASE b.FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.FAX END) as 传真号码,"
                                + "b.EMAIL1 as 主电子邮件地址,"
                                + "b.EMAIL2 as 次电子邮件地址,"
                                + "b.HOMEADDRESS as 家庭地址,"
                                + "b.REMARK as 备注信息,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = b.CREATEUSER) as 创建人,"
                                + "b.CREATETIME as 创建时间,"
                                + "(SELECT TOP (1) SHOWNAME"
                                + " FROM [user] WHERE GID = b.MODIFIEDUSER) as 最后一次操作人,"
                                + "b.MODIFIEDTIME as 最后一次操作时间,"
                                + "b.EMERGUSER as 紧急联系人,"
                                + "(CASE b.EMERGPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE b.EMERGPHONE END) as 紧急联系人联系电话,"
                                + "b.EMERGEMAIL as 紧急联系人邮箱,"
                                + "b.POSTCODE as 邮政编码,"
                                + "b.SIGNATURE as 签名图片,"
                                + "b.FINANCESOFTCODE as 财务软件代码,"
                                + "b.IMAGEURL as 头像url,"
                                + "b.SIGNATUREURL as 签名Url "
                                + "FROM [user] as u INNER JOIN user_baseinfo as b ON u.GID = b.USERID where u.GID='" + strUserID.Replace("'", "''") + "'";
                // Same company profile query as the update branch, keyed on the possibly
                // reassigned strCompanyID.
                _ReportDBSourceEntity.SqlString_8 = " SELECT GID as 惟一编号,"
                                    + "CODENAME as 公司代码名,"
                                    + "NAME as 公司简称,"
                                    + "FULLNAME as 公司全称,"
                                    + "ENNAME as 公司英文名称,"
                                    + "ADDRESS as 公司联络地址,"
                                    + "ENADDRESS as 公司英文地址,"
                                    + "POSTCODE as 邮政编码,"
                                    + "(CASE OFFICEPHONE WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE OFFICEPHONE END) AS 公司办公电话,"
                                    + "(CASE FAX WHEN '86-0-0' THEN '' when '86--' then '' when '86' then '' ELSE FAX END) AS 传真号码,"
                                    + "EMAIL as 电子邮箱,"
                                    + "WEBSITEURL as 公司网址,"
                                    + "LICENSECODE as 工商登记号,"
                                    + "TAXCODE as 税务登记号,"
                                    + "LOGO as 徽标,"
                                    + "BillRises as 发票抬头,"
                                    + "ChequePayable as 支票抬头,"
                                    + "PRTHEADXML1 as 打印抬头1,"
                                    + "PRTHEADXML2 as 打印抬头2,"
                                    + "PRTHEADXML3 as 打印抬头3,"
                                    + "PRTHEADXML4 as 打印抬头4,"
                                    + "PRTHEADXML5 as 打印抬头5,"
                                    + "CREATEUSER as 创建人gid,"
                                    + "CREATETIME as 创建时间,"
                                    + "MODIFIEDUSER as 更新人gid,"
                                    + "MODIFIEDTIME as 更新时间,"
                                    + "ISDELETED as 是否删除,"
                                    + "ISDISABLE as 是否被禁用,"
                                    + "PARENTID as 父公司GID,"
                                    + "BANKSHEAD as 票号头字符"
                                    + " FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";
                //增 报表记录
                int m = _ReportDBSourceDA.InsertReportDBSource(_ReportDBSourceEntity); if (m == 1)
                {
                    // Insert success is also judged by a count of exactly 1. Otherwise the
                    // empty-string result is returned as in the update branch.
                    json_table = GetJosonResult(strCompanyID, _ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    json_table = GetJosonResult("", "", "");
                }
            }

            // Both branches always assign json_table, so the empty initial value is never what is
            // returned.
            return json_table;
        }
    }
}

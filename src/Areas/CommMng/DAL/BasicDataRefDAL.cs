/*
 * Reads reference data for lookups and drop-down lists, plus a few shared values such as the
 * current accounting period, the enabled account set and full account names. Most list methods
 * build SQL text, append the caller's condition after where through Where, and pass the text to
 * FillList. FillList runs it and copies each column into the same-named property of a new model
 * object via ConvertTo. Methods that take single values bind them as parameters instead. The
 * period helpers build on each other: the account-item queries call GetACCDATE, and GetCtACCDATE
 * first calls GetCtSTARTGID. Every call opens its own database through DatabaseFactory, and no
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.MsCtExplan;
using CalbeRo.MvcShipping.Models.MsInfoClient;

namespace CalbeRo.Areas.CommMng.DAL
{
    /// <summary>
    /// 基础资料参照：下拉框、参照列表与公共取数（会计期间、启用账套、科目全称、可视范围）。
    /// 条件参数是调用方拼好的 SQL 条件，原样接在 where 之后。
    /// </summary>
    public class BasicDataRefDAL
    {
        #region 公共取数

        /// <summary>
        /// 财务当前会计期间（yyyy-MM）：最后结转月的下一月，未结转时为启用账套的启用年月
        /// </summary>
        public static string GetACCDATE()
        {
            // Takes the latest ACCDATE, appends '-01' to make a date, adds one month, formats it
            // with style 23 (yyyy-mm-dd) and keeps the first seven characters, so a last
            // carry-over in December yields January of the next year. The DESC ordering is on the
            // stored text, which sorts correctly only while ACCDATE keeps the yyyy-MM form. With
            // no carry-over rows the first subquery is null and isnull falls back to the start
            // month of the newest non-deleted set; with neither, GetScalarString turns the null
            // into an empty string.
            string strSql = "SELECT isnull((SELECT top 1 SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) from cw_carry_over ORDER by ACCDATE DESC),"
                + "(select top 1 STARTMONTH from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc)) as ACCDATE";
            return GetScalarString(strSql);
        }

        /// <summary>
        /// 财务启用账套的GID
        /// </summary>
        public static string GetCwSTARTGID()
        {
            // A null ISDELETE counts as not deleted. When several sets qualify, the one with the
            // greatest STARTMONTH wins, matching the fallback used by GetACCDATE.
            return GetScalarString("select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc");
        }

        /// <summary>
        /// 财务启用账套的启用年月
        /// </summary>
        public static string GetCwSTARTMONTH()
        {
            return GetScalarString("select top 1 STARTMONTH from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc");
        }

        /// <summary>
        /// 出纳启用账套的GID
        /// </summary>
        public static string GetCtSTARTGID()
        {
            // Unlike the finance lookup, a cashier set must also have ISENABLE=1 to be picked.
            return GetScalarString("select top 1 GID from ct_design_startusing where ISENABLE=1 and (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc");
        }

        /// <summary>
        /// 出纳当前帐期（yyyy-MM）：启用账套最后结转月的下一月，未结转时为启用年月
        /// </summary>
        public static string GetCtACCDATE()
        {
            // The set GID is fetched first in its own query and then bound as @STARTGID, so the
            // carry-over lookup and the start-month fallback both refer to that same set.
            string startgid = GetCtSTARTGID();
            Database db = DatabaseFactory.CreateDatabase();
            // Only rows with ISCARRY=1 count as carried over. The month arithmetic and the
            // fallback to STARTMONTH work as in GetACCDATE.
            DbCommand cmd = db.GetSqlStringCommand("SELECT isnull((SELECT top 1 SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) from ct_carry_over where STARTGID=@STARTGID and ISCARRY=1 ORDER by ACCDATE DESC),"
                + "(select top 1 STARTMONTH from ct_design_startusing where GID=@STARTGID)) as ACCDATE");
            db.AddInParameter(cmd, "@STARTGID", DbType.String, startgid);
            object o = db.ExecuteScalar(cmd);
            return (o == null || o == DBNull.Value) ? "" : Convert.ToString(o);
        }

        /// <summary>
        /// 科目全称：由上级科目逐级拼成“上级_本级”
        /// </summary>
        public static string setCAGA(string sPACCGID, string sACCNAME)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Walks up the parent chain with one query per level, prefixing each parent's name and
            // an underscore: a leaf named Cash whose parent is Assets, itself without a parent,
            // yields Assets_Cash. The loop ends when the parent GID is empty (Convert.ToString
            // turns a DBNull PACCGID into an empty string), when the GID has no row, or when a row
            // names itself as its parent.
            while (!string.IsNullOrEmpty(sPACCGID))
            {
                DbCommand cmd = db.GetSqlStringCommand("select PACCGID,ACCNAME from cw_accitems_gl where GID=@GID");
                db.AddInParameter(cmd, "@GID", DbType.String, sPACCGID);
                string parentName = null;
                string nextGid = "";
                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    if (dr.Read())
                    {
                        parentName = Convert.ToString(dr["ACCNAME"]);
                        nextGid = Convert.ToString(dr["PACCGID"]);
                    }
                    dr.Close();
                }
                // A missing row leaves parentName null, so the name built so far is returned
                // without a dangling prefix.
                if (parentName == null) break;
                sACCNAME = parentName + "_" + sACCNAME;
                if (nextGid == sPACCGID) break;
                sPACCGID = nextGid;
            }
            return sACCNAME;
        }

        /// <summary>
        /// 用户在模块上的可视与操作范围
        /// </summary>
        public static List<AuthorityRangemb> GetAR(string modName, string userId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand("select GID,VISIBLERANGE,OPERATERANGE from VW_User_Authority where USERID=@USERID and [NAME]=@NAME and ISDELETE=0");
            // Null arguments are bound as empty strings rather than DBNull. The result holds one
            // entry per matching authority row and is an empty list, never null, when there is
            // none.
            db.AddInParameter(cmd, "@USERID", DbType.String, userId ?? "");
            db.AddInParameter(cmd, "@NAME", DbType.String, modName ?? "");
            List<AuthorityRangemb> list = new List<AuthorityRangemb>();
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    AuthorityRangemb m = new AuthorityRangemb();
                    m.GID = Convert.ToString(dr["GID"]);
                    m.VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    m.OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    list.Add(m);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 满足条件的记录数
        /// </summary>
        public static int GetExist(string tablename, string condition)
        {
            // Table name and condition are inserted as raw SQL text, so both must already be valid
            // SQL fragments built by the caller. A null result maps to 0.
            string strSql = "select count(*) from " + tablename;
            if (!string.IsNullOrEmpty(condition)) strSql += " where " + condition;
            Database db = DatabaseFactory.CreateDatabase();
            object o = db.ExecuteScalar(CommandType.Text, strSql);
            return (o == null || o == DBNull.Value) ? 0 : Convert.ToInt32(o);
        }

        /// <summary>
        /// 执行一条更新语句，返回影响行数
        /// </summary>
        public static int ExecSql(string strSql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteNonQuery(CommandType.Text, strSql);
        }

        /// <summary>
        /// 通用查询：语句须返回 GID 与 GVALUE 两列
        /// </summary>
        public static List<GeneralModel> GeneralSelect(string strSql)
        {
            // Columns are matched to GeneralModel properties by name, ignoring case. Extra columns
            // are dropped, and a missing one leaves that property at its default.
            return FillList<GeneralModel>(strSql);
        }

        #endregion

        #region 参照列表

        public static List<FeeTypeRefModel> GetFeeTypeRefList(string condition)
        {
            // The column aliases let FillList match them to FeeTypeRefModel property names;
            // renaming an alias silently leaves that property unset.
            return FillList<FeeTypeRefModel>(Where("select FeeCode=GID,Name=[NAME],CodeAndName=([CODE]+'-'+[NAME]) from code_fee", condition) + " order by [CODE]");
        }

        public static List<FeeTypeRefModel> GetFeeGroupRefList(string condition)
        {
            // The blank-group filter is joined to the caller's condition with and only when a
            // condition exists, so an empty condition gives just the FEEGROUP test. The caller's
            // text is not parenthesized, so an or inside it binds looser than this and. Distinct
            // collapses the fee rows to one entry per group name.
            return FillList<FeeTypeRefModel>(Where("select distinct FeeCode=FEEGROUP,Name=FEEGROUP,CodeAndName=FEEGROUP from code_fee", condition + (string.IsNullOrEmpty(condition) ? "" : " and ") + "isnull(FEEGROUP,'')<>''"));
        }

        public static List<UserRefModel> GetUserRefList(string condition, string dbname = "")
        {
            // Each top 1 subquery has no order by, so it takes any one matching row when a user
            // belongs to several companies or has several info rows. The department GID is found
            // by matching the department name, not an id.
            string strSql = Where("select u.GID,UserCode=u.CODENAME,UserName=u.SHOWNAME,CodeAndName=(u.CODENAME+'-'+u.SHOWNAME)"
                + ",CORPID=(select top 1 COMPANYID from user_company where USERID=u.GID)"
                + ",DEPTGID=(select top 1 d.GID from sys_dept d inner join user_baseinfo b on b.DEPTNAME=d.DEPTNAME where b.USERID=u.GID)"
                + ",DEPTNAME=(select top 1 DEPTNAME from user_baseinfo where USERID=u.GID)"
                + " from [user] u", condition) + " order by u.CODENAME";
            // A non-empty dbname selects that named connection instead of the default one.
            return FillList<UserRefModel>(strSql, dbname);
        }

        public static List<UserLinkRefModel> GetUserLinkRefList(string companyId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // The left join keeps users with no base-info row. Their Tel, Fax and Email come back
            // as DBNull, and FillList leaves those properties at their defaults.
            DbCommand cmd = db.GetSqlStringCommand("select u.GID,UserCode=u.CODENAME,UserName=u.SHOWNAME,CodeAndName=(u.CODENAME+'-'+u.SHOWNAME)"
                + ",Tel=b.OFFICEPHONE,Fax=b.FAX,Email=b.EMAIL1 from [user] u left join user_baseinfo b on b.USERID=u.GID"
                + " where u.GID in (select USERID from user_company where COMPANYID=@COMPANYID) order by u.CODENAME");
            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyId ?? "");
            return FillList<UserLinkRefModel>(db, cmd);
        }

        public static List<PluRefModel> GetPluRefList(string condition)
        {
            // Unit and Price are constant columns (empty text and 0), so every item in this list
            // carries those values.
            return FillList<PluRefModel>(Where("select PluCode=GOODCODE,PluName=GOODNAME,CodeAndName=(GOODCODE+'-'+GOODNAME),Unit='',Spec=DESCRIP,Price=0 from code_goods", condition));
        }

        public static List<CustomRefModel> GetCustomRefList(string condition)
        {
            return FillList<CustomRefModel>(Where("select GId=GID,CustCode=CODENAME,CustName=SHORTNAME,CodeAndName=(CODENAME+'-'+SHORTNAME),BillRises1=DESCRIPTION,"
                + "ISCARRIER,ISBOOKING,ISYARD,ISTRUCK,ISCONTROLLER,ISCUSTOM,ISAGENT,ISAGENTCN,ISEXPRESS,ISAIRLINES,ISSHIPPER,ISCONSIGNEE,ISNOTIFYPARTY,ISWAREHOUSE,"
                + "DESCRIPTION,KFCodename=CODENAME,SALE=SALEID from info_client", condition) + " order by CODENAME");
        }

        public static List<CustomYardRefModel> GetCustomYardRefList(string condition)
        {
            return FillList<CustomYardRefModel>(Where("select GId=GID,CustCode=CODENAME,CustName=SHORTNAME,CodeAndName=(CODENAME+'-'+SHORTNAME),ADDR=ADDR from info_client", condition) + " order by CODENAME");
        }

        public static List<CustomInvRefModel> GetCustomInvRefList(string condition)
        {
            // Bank name and account are looked up separately per currency, taking any one bank row
            // for RMB and any one for USD. A client without such a row gets DBNull, and the
            // property keeps its default.
            return FillList<CustomInvRefModel>(Where("select GId=GID,CustCode=CODENAME,CustName=SHORTNAME,CodeAndName=(CODENAME+'-'+SHORTNAME),BillRises1=DESCRIPTION,"
                + "RMBBillRises=DESCRIPTION,RMBBank=(select top 1 BANKNAME from info_client_bank where LINKID=info_client.GID and CURRENCY='RMB'),"
                + "RMBAccount=(select top 1 ACCOUNT from info_client_bank where LINKID=info_client.GID and CURRENCY='RMB'),"
                + "USDBillRises=ENFULLNAME,USDBank=(select top 1 BANKNAME from info_client_bank where LINKID=info_client.GID and CURRENCY='USD'),"
                + "USDAccount=(select top 1 ACCOUNT from info_client_bank where LINKID=info_client.GID and CURRENCY='USD'),"
                + "TaxNo=BILLRISES,Addr=ADDR,Tel=TEL,KFCodename=CODENAME from info_client", condition) + " order by CODENAME");
        }

        public static List<CustomContactRefModel> GetCustomContactRefList(string condition)
        {
            return FillList<CustomContactRefModel>(Where("select GID,LINKID,SHOWNAME,TEL,MOBILE,EMAIL,FAX,JOB from info_client_contact", condition) + " order by SHOWNAME");
        }

        public static List<InfoClientContactModel> GetInfoClientContactList(string condition)
        {
            return FillList<InfoClientContactModel>(Where("select GID,LINKID,SHOWNAME,TEL,MOBILE,EMAIL,FAX,JOB from info_client_contact", condition) + " order by SHOWNAME");
        }

        public static List<MsClientAccount> GetMsClientAccount(string condition)
        {
            // select * makes every column of the bank table eligible for mapping, so any property
            // of MsClientAccount whose name matches a column is filled.
            return FillList<MsClientAccount>(Where("select *,CUSTNAME=(select top 1 SHORTNAME from info_client where GID=info_client_bank.LINKID) from info_client_bank", condition));
        }

        public static List<SourceModel> GetSourceList(string condition)
        {
            return FillList<SourceModel>(Where("select SourceID=GID,SourceName=SOURCENAME,CorpID=CORPID from code_source", condition));
        }

        public static List<SourceDetailModel> GetSourceDetailList(string condition)
        {
            return FillList<SourceDetailModel>(Where("select SourceDetailID=GID,SourceID=SOURCEID,SourceDetail=SOURCEDETAIL from code_source_detail", condition));
        }

        public static List<DeptModel> GetDeptList(string condition)
        {
            return FillList<DeptModel>(Where("select GID,Deptno=DEPTNO,DeptName=DEPTNAME,Manage1=MANAGE1 from sys_dept", condition) + " order by DEPTNO");
        }

        public static List<VoyRefModel> GetVoyRefList(string condition)
        {
            return FillList<VoyRefModel>(Where("select VoyCode=VOYNO,VoyName=VOYNO,CodeAndName=VOYNO from code_voyno", condition));
        }

        public static List<CtnRefModel> GetCtnRefList(string condition)
        {
            return FillList<CtnRefModel>(Where("select CtnCode=CTNID,CtnName=CTN,CodeAndName=(CTNID+'-'+CTN) from code_ctn", condition) + " order by CTNID");
        }

        public static List<CtnRefModel> GetCtnDispList(string condition)
        {
            return FillList<CtnRefModel>(Where("select CtnCode=c.CTNID,CtnName=c.CTN,CodeAndName=(c.CTNID+'-'+c.CTN) from code_ctn c", condition) + " order by c.CTNID");
        }

        public static CtnDispModel GetCtnDisp()
        {
            List<CtnDispModel> list = FillList<CtnDispModel>("SELECT top 1 ID,CNT1,CNT2,CNT3,CNT4,CNT5,CNT6,CNT7,CNT8,CNT9,CNT10,CORPID FROM code_ctn_disp");
            // top 1 without order by returns any one row when several exist. An empty table yields
            // a new empty model, so callers never receive null.
            return list.Count > 0 ? list[0] : new CtnDispModel();
        }

        public static List<CountryModel> GetCountryRefList(string condition)
        {
            return FillList<CountryModel>(Where("select countryid=COUNTRYID,country=COUNTRY,country_idandname=(COUNTRYID+'-'+COUNTRY) from code_country", condition) + " order by COUNTRYID");
        }

        public static List<CargoModel> GetCargoRefList(string condition)
        {
            return FillList<CargoModel>(Where("select id=GID,code=GOODCODE,name=GOODNAME,codeandname=(GOODCODE+'-'+GOODNAME),tariff=DESCRIP,tax=ARRATE,tax_zz=APRATE from code_goods", condition));
        }

        public static List<CargoModel> GetCargoTax(string condition)
        {
            // Returns exactly the GetCargoRefList result; the tax and tax_zz values come from the
            // ARRATE and APRATE columns of that same query.
            return GetCargoRefList(condition);
        }

        public static List<CargociqModel> GetCargociqRefList(string condition)
        {
            return FillList<CargociqModel>(Where("select id=GID,cargoinfoid=LINKGID,ciqcode=GOODCODE,ciqname=GOODNAME,codeandname=(GOODCODE+'-'+GOODNAME) from code_goods_detail", condition));
        }

        public static List<companyModel> GetcompanyList(string condition)
        {
            return FillList<companyModel>(Where("select gid=GID,code=CODENAME,name=[NAME],isdisable=ISDISABLE from company", condition));
        }

        public static List<RemindModel> GetRemindList(string condition)
        {
            // Each row carries SQL text in RemindSql; this method only returns that text and does
            // not run it.
            return FillList<RemindModel>(Where("select RemindName=REMINDNAME,RemindSql=REMINDSQL from sys_remind", condition));
        }

        public static List<currModel> GetcurrRefList(string condition)
        {
            return FillList<currModel>(Where("select gid=GID,codename=CODENAME,defaultrate=DEFAULTRATE from code_currency", condition) + " order by CODENAME");
        }

        public static List<TraderModel> GetTrader(string condition)
        {
            // Concatenating a NULL string yields NULL in SQL Server by default, so isnull keeps
            // codeEnName as the code plus a dash when ENFULLNAME is missing.
            return FillList<TraderModel>(Where("select gid=GID,name=SHORTNAME,code=CODENAME,codename=(CODENAME+'-'+SHORTNAME),description=DESCRIPTION,EnFullName=ENFULLNAME,"
                + "codeEnName=(CODENAME+'-'+isnull(ENFULLNAME,'')),ADDR,ISSTOP from info_client", condition) + " order by CODENAME");
        }

        public static List<TraderModel> GetPCTrader(string condition)
        {
            return FillList<TraderModel>(Where("select gid=GID,name=SHORTNAME,code=CODENAME,codename=(CODENAME+'-'+SHORTNAME),description=DESCRIPTION,EnFullName=ENFULLNAME,"
                + "codeEnName=(CODENAME+'-'+isnull(ENFULLNAME,'')),ADDR,ISSTOP from vMsTruckClient", condition) + " order by CODENAME");
        }

        public static List<BankModel> GetBank(string condition)
        {
            return FillList<BankModel>(Where("select gid=GID,bankname=BANKNAME,FINANCESOFTCODE,codename=CODENAME from sys_bank", condition));
        }

        public static List<AccitemsModel> GetAccitems(string condition)
        {
            return FillList<AccitemsModel>(Where("select GID,ACCID,ACCNAME,ACCIDNAME=(ACCID+'-'+ACCNAME),DC,REMARKS,DETAILED,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC from cw_accitems", condition) + " order by ACCID");
        }

        public static List<AccitemsModel> GetMngAccitems(string condition)
        {
            return FillList<AccitemsModel>(Where("select GID,ACCID,ACCNAME,ACCIDNAME=(ACCID+'-'+ACCNAME),DC,REMARKS,DETAILED,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC from cw_accitems_gl", condition) + " order by ACCID");
        }

        /// <summary>
        /// 部门尚未使用的支票号
        /// </summary>
        public static List<CHEQUENUMmb> GetUnusedCHEQUENUM(string DEPTID, string BXGID)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // A cheque number is offered when it is unused for the department and not yet taken by
            // another reimbursement record. Excluding only rows whose GID differs from @BXGID
            // keeps the number held by the record being edited available. isnull inside the
            // subquery matters because a NOT IN list containing NULL makes the predicate unknown
            // for every row, which would return nothing.
            DbCommand cmd = db.GetSqlStringCommand("select CHEQUENUM from ch_cheque where DEPTID=@DEPTID and isnull(ISUSED,0)=0"
                + " and CHEQUENUM not in (select isnull(CHEQUENUM,'') from OA_Baoxiao where GID<>@BXGID) order by CHEQUENUM");
            db.AddInParameter(cmd, "@DEPTID", DbType.String, DEPTID ?? "");
            db.AddInParameter(cmd, "@BXGID", DbType.String, BXGID ?? "");
            return FillList<CHEQUENUMmb>(db, cmd);
        }

        public static List<WorkFlowmb> GetTYPENO(string condition)
        {
            return FillList<WorkFlowmb>(Where("select GID,NAME,TYPENO from workflow", condition));
        }

        /// <summary>
        /// 流程的步骤：按用户所属公司取生效的工作流
        /// </summary>
        public static List<WorkFlowStepmb> GetWorkFlowStep(string WorkFlowName, string UserId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // The workflow is the first non-deleted one with that name owned by any company the
            // user belongs to. When none exists the subquery yields NULL, WORKFLOWID=NULL matches
            // nothing, and the list is empty. Steps come back in STEPNO order.
            DbCommand cmd = db.GetSqlStringCommand("select GID,NAME,STEPNO,GROUPID,NEEDALLPASS,ISMUST,ISLAST from workflow_step where WORKFLOWID=("
                + "select top 1 GID from workflow where [NAME]=@NAME and ISDELETE=0 and COMPANYID in (select COMPANYID from user_company where USERID=@USERID)) order by STEPNO");
            db.AddInParameter(cmd, "@NAME", DbType.String, WorkFlowName ?? "");
            db.AddInParameter(cmd, "@USERID", DbType.String, UserId ?? "");
            return FillList<WorkFlowStepmb>(db, cmd);
        }

        public static List<CrmKeyCodeModel> GetCrmKeyCodeList(string condition)
        {
            return FillList<CrmKeyCodeModel>(Where("select GID,KEYTYPE,KEYVALUE from crm_keycode", condition));
        }

        public static List<CodeGoodsModel> GetCodeGoodsList(string condition)
        {
            return FillList<CodeGoodsModel>(Where("select GID,GOODCODE,GOODNAME,DESCRIP,ARRATE,APRATE,AROUTRATE,APOUTRATE,ISSTOP,CodeAndName=(GOODCODE+'-'+GOODNAME),GoodsTypeGID,"
                + "GoodsTypeName=(select top 1 GoodsTypeName from code_goodsType where GID=code_goods.GoodsTypeGID) from code_goods", condition) + " order by GOODCODE");
        }

        public static List<TSysEnumValueDataModel> GetTSysEnumValueList(string condition)
        {
            return FillList<TSysEnumValueDataModel>(Where("select LangID,EnumTypeID,EnumValueID,EnumValueName,IsDefault,DispIndex,VerNo from tSysEnumValue", condition) + " order by DispIndex");
        }

        public static List<CodeDisportModel> GetCodeDisportList()
        {
            return FillList<CodeDisportModel>("select PORTID,PORT,CNAME,COUNTRY,CHAU,EXPLAIN,PORTTYPE,COUNTRYID,LANEGID,EDICODE,CodeAndName=(PORTID+'-'+PORT) from code_disport order by PORT");
        }

        public static List<CodeDisportModel> GetCodeDisportbyEDICODE(string edicode)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand("select PORTID,PORT,CNAME,COUNTRY,CHAU,EXPLAIN,PORTTYPE,COUNTRYID,LANEGID,EDICODE,CodeAndName=(PORTID+'-'+PORT) from code_disport where EDICODE=@EDICODE");
            db.AddInParameter(cmd, "@EDICODE", DbType.String, edicode ?? "");
            return FillList<CodeDisportModel>(db, cmd);
        }

        public static List<CodeLoadportModel> GetCodeLoadportList()
        {
            return FillList<CodeLoadportModel>("select PORTID,PORT,CNAME,EDICODE,CodeAndName=(PORTID+'-'+PORT) from code_loadport order by PORT");
        }

        public static List<CodeLoadportModel> GetLoadportbyEDI(string edicode)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand("select PORTID,PORT,CNAME,EDICODE,CodeAndName=(PORTID+'-'+PORT) from code_loadport where EDICODE=@EDICODE");
            db.AddInParameter(cmd, "@EDICODE", DbType.String, edicode ?? "");
            return FillList<CodeLoadportModel>(db, cmd);
        }

        public static List<CodeGoodsTypeModel> GetCodeGoodsTypeList()
        {
            return FillList<CodeGoodsTypeModel>("select GID,GoodsTypeCode,GoodsTypeName,Description,CodeAndName=(GoodsTypeCode+'-'+GoodsTypeName) from code_goodsType order by GoodsTypeCode");
        }

        public static List<CodeCtnModel> GetCodeCtnList()
        {
            return FillList<CodeCtnModel>("SELECT CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn order by CTNID");
        }

        public static List<LaneModel> GetCodeLaneList()
        {
            return FillList<LaneModel>("SELECT GID,LANEID,LANE,LANEEN,EDICODE FROM code_lanes order by LANE");
        }

        public static List<CodeFrtModel> GetCodeFrtList()
        {
            return FillList<CodeFrtModel>("SELECT FEID,FRT,FRTCNAME,EDICODE FROM code_frt order by FRT");
        }

        public static List<CodeBLTYPEModel> GetCodeBLTYPEList()
        {
            return FillList<CodeBLTYPEModel>("SELECT GID,BLTYPE FROM code_bltype order by BLTYPE");
        }

        public static List<CodeSERVICEModel> GetCodeSERVICEList()
        {
            return FillList<CodeSERVICEModel>("SELECT GID,SERVICE FROM code_service order by SERVICE");
        }

        public static List<CodeTemplateModel> GetCodeTemplateList()
        {
            return FillList<CodeTemplateModel>("select TEMPLATEID,TEMPLATE from code_Template order by TEMPLATEID");
        }

        public static List<VesselModel> GetVesselList(string condition)
        {
            // isnull on CNAME keeps CodeAndName from becoming NULL when CNAME is missing, since
            // concatenation with NULL yields NULL.
            return FillList<VesselModel>(Where("select VSID,VESSEL,CNAME,CodeAndName=(VESSEL+'-'+isnull(CNAME,'')),EDICODE from code_vessel", condition) + " order by VESSEL");
        }

        public static List<CodePackageModel> GetCodePackageList()
        {
            return FillList<CodePackageModel>("select PKGS,CEXPLAIN,EDICODE,GID from code_package order by PKGS");
        }

        public static List<CodeCurrencyModel> GetCodeCurrencyList(string condition)
        {
            return FillList<CodeCurrencyModel>(Where("SELECT GID,CODENAME,NAME,DESCRIPTION,DEFAULTRATE,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM code_currency", condition) + " order by CODENAME");
        }

        public static List<CwItemModel> GetCwItemList(string condition)
        {
            return FillList<CwItemModel>(Where("select *,CodeAndName=(ITEMCODE+'-'+ITEMNAME),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_item.MODIFIEDUSER) from cw_item", condition) + " order by ITEMCODE");
        }

        public static List<CwAccitemsCurrencyModel> GetCwAccitemsCurrencyList(string condition)
        {
            return FillList<CwAccitemsCurrencyModel>(Where("select GID,LINKGID,CURRENCY,CORPID,CREATEUSER,CREATETIME from cw_accitems_currency", condition));
        }

        public static List<OPLBModel> GetOPLBList(string condition)
        {
            return FillList<OPLBModel>(Where("select distinct OPLB,OPLBNAME from v_op_bill", condition) + " order by OPLB");
        }

        /// <summary>
        /// 启用账套的明细科目 (the chart of the books' year)
        /// </summary>
        public static List<CwAccitemsGlModel> GetCwAccitemsGl(string condition)
        {
            // Only rows with DETAILED=1 for the year of the current accounting period are
            // returned. The year is the first four characters of GetACCDATE's yyyy-MM, so a period
            // in year Y selects rows with [YEAR]=Y. The caller's condition is joined with and,
            // which is why it is appended here rather than through Where.
            string strSql = "select *,ACCIDNAME=(ACCID+'-'+ACCNAME) from cw_accitems_gl where DETAILED=1 and [YEAR]=SUBSTRING(@ACCDATE,1,4)";
            if (!string.IsNullOrEmpty(condition)) strSql += " and " + condition;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql + " order by ACCID");
            db.AddInParameter(cmd, "@ACCDATE", DbType.String, GetACCDATE());
            return FillList<CwAccitemsGlModel>(db, cmd);
        }

        /// <summary>
        /// 启用账套的全部科目
        /// </summary>
        public static List<CwAccitemsGlModel> GetCwAccitemsGlAll(string condition)
        {
            // Uses the same year filter as GetCwAccitemsGl but drops the DETAILED=1 restriction,
            // so rows of any DETAILED value are included.
            string strSql = "select *,ACCIDNAME=(ACCID+'-'+ACCNAME) from cw_accitems_gl where [YEAR]=SUBSTRING(@ACCDATE,1,4)";
            if (!string.IsNullOrEmpty(condition)) strSql += " and " + condition;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql + " order by ACCID");
            db.AddInParameter(cmd, "@ACCDATE", DbType.String, GetACCDATE());
            return FillList<CwAccitemsGlModel>(db, cmd);
        }

        public static List<CwAccitemsGlModel> GetCwAccitems(string condition)
        {
            // There is no year filter here: rows from every year are returned, so the caller's
            // condition must narrow them if only one year is wanted.
            return FillList<CwAccitemsGlModel>(Where("select *,ACCIDNAME=(ACCID+'-'+ACCNAME) from cw_accitems_gl", condition) + " order by ACCID");
        }

        public static List<MsCtExplanDetail> GetEXPLAN(string condition)
        {
            return FillList<MsCtExplanDetail>(Where("select * from ct_explan_detail", condition));
        }

        #endregion

        #region 取数

        private static string Where(string strSql, string condition)
        {
            // A null or empty condition returns the statement unchanged. Otherwise the condition
            // is appended after where exactly as given, so list methods add order by after calling
            // this.
            return string.IsNullOrEmpty(condition) ? strSql : strSql + " where " + condition;
        }

        private static string GetScalarString(string strSql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            object o = db.ExecuteScalar(CommandType.Text, strSql);
            // Both null (no row) and DBNull (a row whose value is NULL) come back as an empty
            // string.
            return (o == null || o == DBNull.Value) ? "" : Convert.ToString(o);
        }

        private static List<T> FillList<T>(string strSql, string dbname = "") where T : new()
        {
            // An empty dbname uses the default connection configured for DatabaseFactory;
            // otherwise the named one is used.
            Database db = string.IsNullOrEmpty(dbname) ? DatabaseFactory.CreateDatabase() : DatabaseFactory.CreateDatabase(dbname);
            return FillList<T>(db, db.GetSqlStringCommand(strSql));
        }

        /// <summary>
        /// 按列名（不分大小写）给同名的可写属性赋值
        /// </summary>
        private static List<T> FillList<T>(Database db, DbCommand cmd) where T : new()
        {
            List<T> list = new List<T>();
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // The column-to-property map is built once per result set from the reader's column
                // names, so the reflection cost is paid once rather than per row. Lookups ignore
                // case, and only public, writable, non-indexed instance properties are kept.
                // Unmatched columns stay null in the array and are skipped.
                PropertyInfo[] fields = new PropertyInfo[dr.FieldCount];
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    PropertyInfo p = typeof(T).GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) fields[i] = p;
                }
                while (dr.Read())
                {
                    // T needs a parameterless constructor. Each row starts from a fresh object, so
                    // a skipped column leaves that property at whatever the constructor set.
                    T item = new T();
                    for (int i = 0; i < fields.Length; i++)
                    {
                        // DBNull values are skipped rather than converted. When two columns map to
                        // the same property, such as a select * column and an alias of the same
                        // name, the later column wins because columns are written in order.
                        if (fields[i] == null || dr.IsDBNull(i)) continue;
                        fields[i].SetValue(item, ConvertTo(dr.GetValue(i), fields[i].PropertyType), null);
                    }
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }

        private static object ConvertTo(object value, Type type)
        {
            // Nullable target types are unwrapped, so a decimal? property converts as decimal.
            // DBNull never reaches here because FillList skips it.
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string))
            {
                // Dates copied into string properties use a fixed yyyy-MM-dd HH:mm:ss text,
                // independent of the server culture.
                if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
                return Convert.ToString(value);
            }
            if (t == typeof(bool))
            {
                // After trimming, only "1" or "true" in any case give true. A bit column read as
                // True becomes "True" and maps to true, and an int 1 maps to true; "0", "Y" or any
                // other text maps to false.
                string s = Convert.ToString(value).Trim();
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (t == typeof(DateTime)) return Convert.ToDateTime(value);
            // All other types go through Convert.ChangeType, which throws on values it cannot
            // convert, such as non-numeric text into a decimal property. That exception ends the
            // whole FillList call.
            return Convert.ChangeType(value, t);
        }

        #endregion
    }
}

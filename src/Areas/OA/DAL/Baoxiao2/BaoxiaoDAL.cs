/*
 * Reads reimbursement claims (报销), their fee lines, payment rows and reference numbers from SQL
 * Server through the Enterprise Library default Database, and writes status changes back. Each
 * public query builds a SQL string, appends a caller-supplied filter fragment, and passes it to a
 * private Set* mapper. The mapper opens a reader and copies each row into a model, converting each
 * column to a string or a decimal. Audit first checks every claim's current status against the
 * requested transition. It then updates the claims and their fee lines in one transaction, runs
 * the workflow calls only after the commit, and finally calls SetGZ to restamp fee statuses from
 * the payment types. No state is kept between calls: every method creates its own Database, and
 * the write paths share SetFee, SqlText and GetFeeListCommand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;

using Microsoft.Practices.EnterpriseLibrary.Data;

using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.OA.Models.Baoxiao;
using CalbeRo.Areas.OA.Models.Comm;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.OA.DAL.Baoxiao2
{
    /// <summary>
    /// Static data-access class with no fields. Every method gets a fresh Database from
    /// DatabaseFactory, so calls are independent of each other.
    /// </summary>
    public class BaoxiaoDAL
    {
        #region 报销查询
        /// <summary>
        /// 报销列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Baoxiao2mb> GetDataList(string strCondition)
        {
            // Builds the claim list over vw_Baoxiao, one row per claim, with display text and
            // payment and loan flags computed in SQL.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select BXGID,bx.BSNO,COMPANY,DEPTNAME,CREATEUSER,BXNO,");
            // A CREATEDATE of 1900-1-1 is returned as an empty string. Other dates use CONVERT
            // style 23, giving yyyy-mm-dd text without a time.
            strSql.Append(" case CREATEDATE when '1900-1-1' then '' else CONVERT(varchar, CREATEDATE, 23 ) end CREATEDATE ");
            strSql.Append(" ,bx.ISDELETE,bx.DELETEUSER,bx.DELETETIME,BXSTATUS,REMARK,AMOUNT ");
            // Status text comes from tSysEnumValue with LangId 0. When no enum row matches, the
            // subquery yields null, which Convert.ToString in the mapper turns into an empty
            // string.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=bx.bxstatus) as bxstatus_Ref ");
            // ISVOU equal to 1 maps to '是'; any other value, including null, maps to '否'.
            strSql.Append(" ,CHEQUENO,CHEQUEAMOUNT,BX.ISVOU,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
            strSql.Append(" ,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
            // ISPAYED is '是' only when the sum of the claim's OA_Baoxiao_Pay amounts equals the
            // claim amount, with nulls counted as 0. Example: amount 500 paid as 300+200 gives
            // '是', paid 300 gives '否'. A null amount with no payments compares 0 with 0 and also
            // gives '是'.
            strSql.Append(" ,(case (select isnull(sum(obp.amount),0) from OA_Baoxiao_Pay obp where obp.BXGID=bx.BXGID)  ");
            strSql.Append(" when isnull(bx.amount,0) then '是' else '否' end) ISPAYED  ");
            strSql.Append(" ,BX.RMBAMOUNT,BX.USDAMOUNT,BX.OTHERAMOUNT");
            // auditor is the display name of whoever made the latest workflow_do entry for this
            // claim, ordered by AUDITTIME descending. It is null when the claim has no audit rows.
            strSql.Append(" ,(select showname from vw_user where userid=(select top 1 auditor from workflow_do where billno=bx.BXGID order by AUDITTIME DESC )) auditor");
            // audittime is taken from the same latest workflow_do row and passed through
            // dbo.trimtime.
            strSql.Append(" ,(select top 1 dbo.trimtime(AUDITTIME) from workflow_do where billno=bx.BXGID order by AUDITTIME DESC ) audittime");
            // isjk is '借款' when any ch_Fee line of the claim carries a non-empty JKGID, otherwise
            // '直接报销'.
            strSql.Append(" ,(case when EXISTS (select * from ch_Fee where BX.BXGID=BXGID and ISNULL(JKGID,'')<>'') then '借款' else '直接报销' end) isjk ");
            strSql.Append(" FROM vw_Baoxiao BX ");
            // Soft-deleted claims are excluded; rows with isdelete 0 or null are kept.
            strSql.Append(" where (bx.isdelete=0 or bx.isdelete is null) ");
            
            // strCondition is appended verbatim after "and", so it must be a complete SQL
            // predicate that may use the BX/bx alias. Null or empty returns every non-deleted
            // claim.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition); 
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 取得对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static Baoxiao2mb GetData(string condition)
        {
            // Never returns null. When nothing matches, the caller gets a newly constructed model,
            // and only the first row is used when several match.
            List<Baoxiao2mb> datalist = GetDataList(condition);
            if (datalist.Count > 0)
                return datalist[0];
            else
                return new Baoxiao2mb();
        }
        /// <summary>
        /// List<Baoxiao2mb>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Baoxiao2mb> SetData(StringBuilder strSql)
        {
            List<Baoxiao2mb> datalist = new List<Baoxiao2mb>();
            Database db = DatabaseFactory.CreateDatabase();
            // Columns are read by name, so every name used below must exist as a column or alias
            // in the query text passed in. The reader is disposed by the using block.
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                // Each row becomes one model. Every field goes through Convert.ToString, so
                // database nulls become empty strings and numbers become their text form.
                while (dr.Read())
                {
                    Baoxiao2mb mb = new Baoxiao2mb();
                    mb.BXGID = Convert.ToString(dr["BXGID"]);
                    mb.BSNO = Convert.ToString(dr["BSNO"]);
                    mb.COMPANY = Convert.ToString(dr["COMPANY"]);
                    mb.DEPTNAME = Convert.ToString(dr["DEPTNAME"]);
                    mb.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    mb.CREATEDATE = Convert.ToString(dr["CREATEDATE"]);
                    mb.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    mb.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    mb.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    mb.BXSTATUS = Convert.ToString(dr["BXSTATUS"]);
                    mb.BXSTATUS_REF = Convert.ToString(dr["BXSTATUS_REF"]);
                    mb.REMARK = Convert.ToString(dr["REMARK"]);
                    mb.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    mb.CHEQUENO = Convert.ToString(dr["CHEQUENO"]);
                    mb.CHEQUEAMOUNT = Convert.ToString(dr["CHEQUEAMOUNT"]);
                    mb.ISVOU_REF = Convert.ToString(dr["ISVOU_REF"]);
                    mb.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    mb.BXNO = Convert.ToString(dr["BXNO"]);
                    mb.ISPAYED = Convert.ToString(dr["ISPAYED"]);
                    mb.RMBAMOUNT = Convert.ToString(dr["RMBAMOUNT"]);
                    mb.USDAMOUNT = Convert.ToString(dr["USDAMOUNT"]);
                    mb.OTHERAMOUNT = Convert.ToString(dr["OTHERAMOUNT"]);
                    mb.AUDITOR = Convert.ToString(dr["AUDITOR"]);
                    mb.AUDITTIME = Convert.ToString(dr["AUDITTIME"]);
                    mb.ISJK = Convert.ToString(dr["ISJK"]);

                    datalist.Add(mb);
                }
                // The reader is closed explicitly before the using block disposes it.
                dr.Close();
                #endregion
            }
            return datalist;
        }
        /// <summary>
        /// 报销子单列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<BaoXiao2Bodymb> GetBaoXiao2Body(string condition)
        {
            // Lists ch_fee lines, each with fee type and status text and details of the loan
            // (oa_jiekuan) it is linked to through JKGID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,JKGID,BXGID ");
            strSql.Append(" ,FEETYPE,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=FeeType) FEETYPE_REF ");
            strSql.Append(" ,FEESTATUS,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=FeeStatus) FEESTATUS_REF ");
            strSql.Append(" ,SALESNO,FEENAME,CURRENCY,AMOUNT,MODIFIEDUSER,MODIFIEDTIME,Remark,Settlement,INVOICENUM ");
            // JKNAME is the display name of the loan's entering operator. It is null for lines
            // without a linked loan.
            strSql.Append(" ,(select showname from vw_user where userid=(select enteroperator from oa_jiekuan where GID=c.JKGID)) JKNAME");
            strSql.Append(" ,(select dbo.trimdate(enterdate) from oa_jiekuan where GID=c.JKGID) JKDATE");
            // JKTYPE_REF shows the line's own REASON when it is non-empty; otherwise it falls back
            // to the enum text of the linked loan's JKTYPE (enum type 36).
            strSql.Append(" ,case isnull(c.REASON,'') when '' then (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=36 and EnumValueID=(select JKTYPE from oa_jiekuan where GID=c.JKGID)) else c.REASON end JKTYPE_REF");
            strSql.Append(" from ch_fee c  ");
            // Unlike GetDataList, the condition here follows "where" and not "and", so it must not
            // start with a connective.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            return SetJieKuan2Body(strSql);
        }
        /// <summary>
        /// List<BaoXiao2Bodymb>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BaoXiao2Bodymb> SetJieKuan2Body(StringBuilder strSql)
        {
            List<BaoXiao2Bodymb> datalist = new List<BaoXiao2Bodymb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                while (dr.Read())
                {
                    BaoXiao2Bodymb mb = new BaoXiao2Bodymb();
                    mb.GID = Convert.ToString(dr["GID"]);
                    mb.JKGID = Convert.ToString(dr["JKGID"]);
                    mb.BXGID = Convert.ToString(dr["BXGID"]);
                    mb.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    mb.FEETYPE_REF = Convert.ToString(dr["FEETYPE_REF"]);
                    mb.FEESTATUS = Convert.ToString(dr["FEESTATUS"]);
                    mb.FEESTATUS_REF = Convert.ToString(dr["FEESTATUS_REF"]);
                    mb.SALESNO = Convert.ToString(dr["SALESNO"]);
                    mb.FEENAME = Convert.ToString(dr["FEENAME"]);
                    mb.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    // AMOUNT and SETTLEMENT go through Convert.ToDecimal, which throws on DBNull.
                    // A single null in either column aborts the whole list.
                    mb.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    mb.MODIFIEDUSER = Convert.ToString(dr["MODIFIEDUSER"]);
                    mb.MODIFIEDTIME = Convert.ToString(dr["MODIFIEDTIME"]);
                    mb.Remark = Convert.ToString(dr["Remark"]);
                    mb.JKNAME = Convert.ToString(dr["JKNAME"]);
                    mb.JKDATE = Convert.ToString(dr["JKDATE"]);
                    mb.JKTYPE_REF = Convert.ToString(dr["JKTYPE_REF"]);
                    mb.SETTLEMENT = Convert.ToDecimal(dr["SETTLEMENT"]);
                    mb.INVOICENUM = Convert.ToString(dr["INVOICENUM"]);
                    datalist.Add(mb);
                }
                dr.Close();
                #endregion
            }
            return datalist;
        }
        /// <summary>
        /// 报销审核列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<BaoxiaoAuditmb> GetAuditDataList(string strCondition,string workflowname, string corpid, string userid)
        {
            // Builds the audit list. It declares T-SQL variables first, so that @userid can be
            // passed to dbo.GetUsingStep inside the select.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" declare @workflowname varchar(50),@corpid varchar(50),@userid varchar(50)");
            // Values are embedded as quoted literals after SqlText doubles their quotes. For
            // example, O'Neil becomes 'O''Neil'.
            strSql.Append(" set @workflowname ='" + SqlText(workflowname) + "'");
            strSql.Append(" set @corpid ='" + SqlText(corpid) + "'");
            strSql.Append(" set @userid ='" + SqlText(userid) + "'");
            strSql.Append(" select BXGID,bx.BSNO,COMPANY,DEPTNAME,CREATEUSER,BXNO,");
            // Style 120 returns date and time (yyyy-mm-dd hh:mi:ss), unlike the date-only style 23
            // in GetDataList.
            strSql.Append(" case CREATEDATE when '1900-1-1' then '' else CONVERT(varchar, CREATEDATE, 120 ) end CREATEDATE ");
            strSql.Append(" ,bx.ISDELETE,bx.DELETEUSER,bx.DELETETIME,BXSTATUS,REMARK,AMOUNT ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=bx.bxstatus) as bxstatus_Ref ");
            strSql.Append(" ,CHEQUENO,CHEQUEAMOUNT,BX.ISVOU,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
            strSql.Append(" ,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
            strSql.Append(" ,(case (select isnull(sum(obp.amount),0) from OA_Baoxiao_Pay obp where obp.BXGID=bx.BXGID)  ");
            strSql.Append(" when isnull(bx.amount,0) then '是' else '否' end) ISPAYED  ");
            // usingStep is computed per row from the joined workflow_using row and the current
            // user. It is null when the left join finds no workflow row for the claim.
            strSql.Append(" ,dbo.[GetUsingStep](wu.workflowid,wu.currentid,@userid,wu.stepno) usingStep,wu.workflowid ");
            // This query reads the OA_Baoxiao table rather than vw_Baoxiao. Because of the left
            // join, claims without a workflow still appear, and a claim with several
            // workflow_using rows appears once per row.
            strSql.Append(" FROM OA_Baoxiao BX    left join workflow_using wu on wu.bsno=bx.bxgid ");
            strSql.Append(" where (bx.isdelete=0 or bx.isdelete is null) ");            
            // As in GetDataList, the condition is appended after "and" and must be a full
            // predicate.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetAuditData(strSql);
        }
        /// <summary>
        /// 取得对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static Baoxiaomb GetAuditData(string condition)
        {
            // Runs the vw_Baoxiao list query, not the audit query, and returns the first
            // Baoxiao2mb as a Baoxiaomb. This compiles only because Baoxiao2mb is assignable to
            // Baoxiaomb. The result is never null.
            List<Baoxiao2mb> datalist = GetDataList(condition);
            if (datalist.Count > 0)
                return datalist[0];
            else
                return new Baoxiaomb();
        }
        /// <summary>
        /// List<BaoxiaoAuditmb>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BaoxiaoAuditmb> SetAuditData(StringBuilder strSql)
        {
            // Maps the audit query's columns, a subset of the list columns plus USINGSTEP and
            // WORKFLOWID.
            List<BaoxiaoAuditmb> datalist = new List<BaoxiaoAuditmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                while (dr.Read())
                {
                    BaoxiaoAuditmb mb = new BaoxiaoAuditmb();
                    mb.BXGID = Convert.ToString(dr["BXGID"]);
                    mb.BSNO = Convert.ToString(dr["BSNO"]);
                    mb.COMPANY = Convert.ToString(dr["COMPANY"]);
                    mb.DEPTNAME = Convert.ToString(dr["DEPTNAME"]);
                    mb.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    mb.CREATEDATE = Convert.ToString(dr["CREATEDATE"]);
                    mb.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    mb.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    mb.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    mb.BXSTATUS = Convert.ToString(dr["BXSTATUS"]);
                    mb.BXSTATUS_REF = Convert.ToString(dr["BXSTATUS_REF"]);
                    mb.REMARK = Convert.ToString(dr["REMARK"]);
                    mb.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    mb.CHEQUENO = Convert.ToString(dr["CHEQUENO"]);
                    mb.CHEQUEAMOUNT = Convert.ToString(dr["CHEQUEAMOUNT"]);
                    mb.ISVOU_REF = Convert.ToString(dr["ISVOU_REF"]);
                    mb.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    mb.BXNO = Convert.ToString(dr["BXNO"]);
                    mb.ISPAYED = Convert.ToString(dr["ISPAYED"]);
                    mb.USINGSTEP = Convert.ToString(dr["USINGSTEP"]);
                    mb.WORKFLOWID = Convert.ToString(dr["WORKFLOWID"]);
                    datalist.Add(mb);
                }
                dr.Close();
                #endregion
            }
            return datalist;
        }
        /// <summary>
        /// 客户参考
        /// </summary>
        /// <returns></returns>
        public static List<BSNOmb> GetBSNO(string COMPANYID)
        {
            // Lists business numbers from V_op_bs entered by users of the given company. OPLB is
            // returned as an empty constant so the shared mapper finds the column.
            StringBuilder Sql = new StringBuilder();

            Sql.Append(" select bsno,CUSTNO,mblno,HBLNO,'' OPLB from V_op_bs ");
            // The match compares inputby with user display names. Any V_op_bs row whose inputby
            // text equals the display name of a user linked to the company is included.
            Sql.Append(" where inputby in (select showname from [user] where gid in(select userid from user_company where companyid='" + SqlText(COMPANYID) + "' )) ");
            return SetDataBSNO(Sql);
        }
        /// <summary>
        /// 新建报销参考
        /// </summary>
        /// <returns></returns>
        public static List<BSNOmb> GetAllBSNO(string condition)
        {
            StringBuilder Sql = new StringBuilder();
            // "where 1=1" lets condition start with " and ...". The condition is concatenated raw,
            // and a null condition concatenates as nothing, returning all rows.
            Sql.Append(" select bsno,CUSTNO,mblno,OPLB,HBLNO from V_op_bs where 1=1 " + condition + " ");
            return SetDataBSNO(Sql);
        }
        /// <summary>
        /// TRUCK客户参考
        /// </summary>
        /// <returns></returns>
        public static List<BSNOmb> GetTruckMBLNO(string condition)
        {
            StringBuilder Sql = new StringBuilder();
            // distinct over mblno and HBLNO, with constant empty BSNO, CUSTNO and OPLB, yields one
            // row per MBL/HBL pair.
            Sql.Append(" select distinct mblno,HBLNO,'' BSNO,'' CUSTNO,'' OPLB from V_OP_BS ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is appended with no keyword in front, so the caller must supply
                // the "where" itself.
                Sql.Append(condition);
            }
            return SetDataBSNO(Sql);
        }
        /// <summary>
        /// TRUCK客户参考
        /// </summary>
        /// <returns></returns>
        public static List<BSNOmb> GetTruckBSNO(string condition)
        {
            StringBuilder Sql = new StringBuilder();
            Sql.Append(" select bsno, CUSTNO ,mblno,OPLB,HBLNO from V_OP_BS ");
            if (!string.IsNullOrEmpty(condition))
            {
                // As in GetTruckMBLNO, the caller's condition must begin with "where".
                Sql.Append(condition);
            }
            return SetDataBSNO(Sql);
        }
        /// <summary>
        /// List<BSNOmb>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BSNOmb> SetDataBSNO(StringBuilder strSql)
        {
            // Shared mapper for all four reference queries. Each of them must produce columns
            // named BSNO, CUSTNO, MBLNO, HBLNO and OPLB.
            List<BSNOmb> datalist = new List<BSNOmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                while (dr.Read())
                {
                    BSNOmb mb = new BSNOmb();
                    mb.BSNO = Convert.ToString(dr["BSNO"]);
                    mb.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    mb.MBLNO = Convert.ToString(dr["MBLNO"]);
                    mb.HBLNO = Convert.ToString(dr["HBLNO"]);
                    mb.OPLB = Convert.ToString(dr["OPLB"]);
                    datalist.Add(mb);
                }
                dr.Close();
                #endregion
            }
            return datalist;
        }
        /// <summary>
        /// 报销应付明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsChFee> GetFeeList(string strCondition)
        {
            // Lists fee lines with enum texts, reference names and the MBLNO and CUSTNO of the
            // joined V_op_bs row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ");
            strSql.Append(" c.GId,c.BsNo,vs.MBLNO , c.FeeStatus,vs.CUSTNO, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=c.FeeStatus) as FeeStatus_Ref ");
            strSql.Append(" ,FeeType, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=c.FeeType) as FeeType_Ref ");
            // FeeName_Ref repeats the fee name only when vMsTruckFeeType contains it, and is null
            // otherwise. CustomerName_Ref does the same against vMsTruckClient, using top 1.
            strSql.Append(" ,FeeName,(select NAME from vMsTruckFeeType where NAME=c.FeeName) as FeeName_Ref ");
            strSql.Append(" ,FeeDescription,CustomerType,c.CustomerName, ");
            strSql.Append(" (select top 1 CustName from vMsTruckClient v where v.CustName=c.CustomerName) as CustomerName_Ref ");
            strSql.Append(" ,Unit,UnitPrice,Quantity,Amount,Currency,ExChangerate,Reason ");
            strSql.Append(" ,Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate ");
            strSql.Append(" ,Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen ");
            strSql.Append(" ,IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum ");
            strSql.Append(" ,ChequeNum,WmsOutBsNo,c.BXGID,C.TAX,C.TAXRATE,C.NOTAXAMOUNT,C.reason,C.CHEQUENUM,C.ISOPEN, ");
            strSql.Append(" case c.isopen when 1 then '是' else '否' end ISOPEN_REF ");
            strSql.Append(" from ch_fee c left join v_op_bs vs on vs.bsno=c.bsno ");
            
            // strCondition.Trim() throws on null, so callers must pass a string. Empty or
            // whitespace means no filter.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFeeData(strSql);
        }
        /// <summary>
        /// 报销应付金额明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsChFeeAmount> GetAmountList(string strCondition)
        {
            // Same selection as GetFeeList, but it joins vw_settlement instead of v_op_bs for
            // MBLNO and CUSTNO and adds a FeeNameAmount column.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ");
            strSql.Append(" c.GId,c.BsNo,vs.MBLNO , c.FeeStatus,vs.CUSTNO, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=c.FeeStatus) as FeeStatus_Ref ");
            strSql.Append(" ,FeeType, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=c.FeeType) as FeeType_Ref ");
            strSql.Append(" ,FeeName,(select NAME from vMsTruckFeeType where NAME=c.FeeName) as FeeName_Ref ");
            strSql.Append(" ,FeeDescription,CustomerType,c.CustomerName, ");
            strSql.Append(" (select top 1 CustName from vMsTruckClient v where v.CustName=c.CustomerName) as CustomerName_Ref ");
            strSql.Append(" ,Unit,UnitPrice,Quantity,Amount,Currency,ExChangerate,Reason ");
            strSql.Append(" ,c.Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate ");
            strSql.Append(" ,Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen ");
            strSql.Append(" ,IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum ");
            strSql.Append(" ,ChequeNum,WmsOutBsNo,c.BXGID,C.TAX,C.TAXRATE,C.NOTAXAMOUNT,C.reason,C.CHEQUENUM,C.ISOPEN, ");
            // FeeNameAmount joins name and amount with an underscore, e.g. fee Freight with amount
            // 120.50 gives Freight_120.50. Under SQL Server's default null handling, a null in
            // either part makes the whole value null, which maps to an empty string.
            strSql.Append(" case c.isopen when 1 then '是' else '否' end ISOPEN_REF,c.feeName+'_'+convert(varchar(50),c.Amount) as FeeNameAmount ");
            strSql.Append(" from ch_fee c left join vw_settlement vs on vs.bsno=c.bsno ");
            
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            return SetAmountData(strSql);
        }
        /// <summary>
        /// List<MsChFee>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsChFee> SetFeeData(StringBuilder strSql)
        {
            // FeeStatus, FeeType, UnitPrice, Quantity, Amount, ExChangerate, Commissionrate,
            // Settlement, OrderAmount, OrderInvoice and AuditStatus must be non-null, because
            // Convert.ToDecimal throws on DBNull.
            List<MsChFee> datalist = new List<MsChFee>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                while (dr.Read())
                {
                    MsChFee mb = new MsChFee();
                    mb.GId = Convert.ToString(dr["GId"]);
                    mb.BsNo = Convert.ToString(dr["BsNo"]);
                    mb.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    mb.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    mb.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    mb.FeeType = Convert.ToDecimal(dr["FeeType"]);
                    mb.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    mb.FeeName = Convert.ToString(dr["FeeName"]);
                    mb.FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]);
                    mb.FeeDescription = Convert.ToString(dr["FeeDescription"]);
                    mb.CustomerType = Convert.ToString(dr["CustomerType"]);
                    mb.CustomerName = Convert.ToString(dr["CustomerName"]);
                    mb.CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]);
                    mb.Unit = Convert.ToString(dr["Unit"]);
                    mb.UnitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    mb.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    mb.Amount = Convert.ToDecimal(dr["Amount"]);
                    mb.TAX = Convert.ToString(dr["TAX"]);
                    mb.TAXRATE = Convert.ToString(dr["TAXRATE"]);
                    mb.NOTAXAMOUNT = Convert.ToString(dr["NOTAXAMOUNT"]);
                    mb.Currency = Convert.ToString(dr["Currency"]);
                    mb.ExChangerate = Convert.ToDecimal(dr["ExChangerate"]);
                    mb.Reason = Convert.ToString(dr["Reason"]);
                    mb.Remark = Convert.ToString(dr["Remark"]);
                    mb.Commissionrate = Convert.ToDecimal(dr["Commissionrate"]);
                    mb.Settlement = Convert.ToDecimal(dr["Settlement"]);
                    // Invoice and the three dates are read only when they are not DBNull.
                    // Otherwise the model keeps whatever default its type gives it.
                    if (dr["Invoice"] != DBNull.Value)
                        mb.Invoice = Convert.ToDecimal(dr["Invoice"]);
                    mb.OrderAmount = Convert.ToDecimal(dr["OrderAmount"]);
                    mb.OrderInvoice = Convert.ToDecimal(dr["OrderInvoice"]);
                    if (dr["SubmitDate"] != DBNull.Value)
                        mb.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    mb.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value)
                        mb.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    mb.EnteroPerator = Convert.ToString(dr["EnteroPerator"]);
                    if (dr["EnterDate"] != DBNull.Value)
                        mb.EnterDate = Convert.ToDateTime(dr["EnterDate"]);
                    mb.DebitNo = Convert.ToString(dr["DebitNo"]);
                    mb.IsDebit = Convert.ToString(dr["IsDebit"]);
                    mb.IsOpen = Convert.ToString(dr["IsOpen"]);
                    mb.IsAdvancedpay = Convert.ToString(dr["IsAdvancedpay"]);
                    mb.Sort = Convert.ToString(dr["Sort"]);
                    mb.IsInvoice = Convert.ToString(dr["IsInvoice"]);
                    mb.FeeFrt = Convert.ToString(dr["FeeFrt"]);
                    mb.IsCrmOrderFee = Convert.ToString(dr["IsCrmOrderFee"]);
                    mb.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);
                    mb.InvoiceNum = Convert.ToString(dr["InvoiceNum"]);
                    mb.ChequeNum = Convert.ToString(dr["ChequeNum"]);
                    mb.WmsOutBsNo = Convert.ToString(dr["WmsOutBsNo"]);
                    mb.BXGID = Convert.ToString(dr["BXGID"]);
                    // MBLNO comes from the left-joined view and becomes an empty string when no
                    // view row matches.
                    mb.MBLNO = Convert.ToString(dr["MBLNO"]);
                    mb.Reason = Convert.ToString(dr["Reason"]);
                    mb.CHEQUENUM = Convert.ToString(dr["CHEQUENUM"]);
                    mb.IsOpen = Convert.ToString(dr["IsOpen"]);
                    mb.IsOpen_REF = Convert.ToString(dr["IsOpen_REF"]);
                    datalist.Add(mb);
                }
                dr.Close();
                #endregion
            }
            return datalist;
        }
        /// <summary>
        /// List<MsChFeeAmount>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsChFeeAmount> SetAmountData(StringBuilder strSql)
        {
            // Mirrors SetFeeData field for field and adds FeeNameAmount, so a column added to one
            // fee query needs the same change here.
            List<MsChFeeAmount> datalist = new List<MsChFeeAmount>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                while (dr.Read())
                {
                    MsChFeeAmount mb = new MsChFeeAmount();
                    mb.GId = Convert.ToString(dr["GId"]);
                    mb.BsNo = Convert.ToString(dr["BsNo"]);
                    mb.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    mb.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    mb.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    mb.FeeType = Convert.ToDecimal(dr["FeeType"]);
                    mb.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    mb.FeeName = Convert.ToString(dr["FeeName"]);
                    mb.FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]);
                    mb.FeeDescription = Convert.ToString(dr["FeeDescription"]);
                    mb.CustomerType = Convert.ToString(dr["CustomerType"]);
                    mb.CustomerName = Convert.ToString(dr["CustomerName"]);
                    mb.CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]);
                    mb.Unit = Convert.ToString(dr["Unit"]);
                    mb.UnitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    mb.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    mb.Amount = Convert.ToDecimal(dr["Amount"]);
                    mb.TAX = Convert.ToString(dr["TAX"]);
                    mb.TAXRATE = Convert.ToString(dr["TAXRATE"]);
                    mb.NOTAXAMOUNT = Convert.ToString(dr["NOTAXAMOUNT"]);
                    mb.Currency = Convert.ToString(dr["Currency"]);
                    mb.ExChangerate = Convert.ToDecimal(dr["ExChangerate"]);
                    mb.Reason = Convert.ToString(dr["Reason"]);
                    mb.Remark = Convert.ToString(dr["Remark"]);
                    mb.Commissionrate = Convert.ToDecimal(dr["Commissionrate"]);
                    mb.Settlement = Convert.ToDecimal(dr["Settlement"]);
                    if (dr["Invoice"] != DBNull.Value)
                        mb.Invoice = Convert.ToDecimal(dr["Invoice"]);
                    mb.OrderAmount = Convert.ToDecimal(dr["OrderAmount"]);
                    mb.OrderInvoice = Convert.ToDecimal(dr["OrderInvoice"]);
                    if (dr["SubmitDate"] != DBNull.Value)
                        mb.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    mb.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value)
                        mb.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    mb.EnteroPerator = Convert.ToString(dr["EnteroPerator"]);
                    if (dr["EnterDate"] != DBNull.Value)
                        mb.EnterDate = Convert.ToDateTime(dr["EnterDate"]);
                    mb.DebitNo = Convert.ToString(dr["DebitNo"]);
                    mb.IsDebit = Convert.ToString(dr["IsDebit"]);
                    mb.IsOpen = Convert.ToString(dr["IsOpen"]);
                    mb.IsAdvancedpay = Convert.ToString(dr["IsAdvancedpay"]);
                    mb.Sort = Convert.ToString(dr["Sort"]);
                    mb.IsInvoice = Convert.ToString(dr["IsInvoice"]);
                    mb.FeeFrt = Convert.ToString(dr["FeeFrt"]);
                    mb.IsCrmOrderFee = Convert.ToString(dr["IsCrmOrderFee"]);
                    mb.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);
                    mb.InvoiceNum = Convert.ToString(dr["InvoiceNum"]);
                    mb.ChequeNum = Convert.ToString(dr["ChequeNum"]);
                    mb.WmsOutBsNo = Convert.ToString(dr["WmsOutBsNo"]);
                    mb.BXGID = Convert.ToString(dr["BXGID"]);
                    mb.MBLNO = Convert.ToString(dr["MBLNO"]);
                    mb.Reason = Convert.ToString(dr["Reason"]);
                    mb.CHEQUENUM = Convert.ToString(dr["CHEQUENUM"]);
                    mb.IsOpen = Convert.ToString(dr["IsOpen"]);
                    mb.IsOpen_REF = Convert.ToString(dr["IsOpen_REF"]);

                    // Only the amount query supplies this column, which is why the two fee mappers
                    // are separate.
                    mb.FeeNameAmount = Convert.ToString(dr["FeeNameAmount"]);

                    datalist.Add(mb);
                }
                dr.Close();
                #endregion
            }
            return datalist;
        }
        /// <summary>
        /// 报销付款方式列表
        /// </summary>
        /// <param name="BXGID"></param>
        /// <returns></returns>
        public static List<BXPaymb> GetPayList(string BXGID)
        {
            // SELECT * plus a settlement-type text. The mapper requires OA_Baoxiao_Pay to have
            // GID, BXGID, SETTLEMENTTYPE, TICKETNO, AMOUNT, REMARK and FINANCIALCODE columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT *, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=26 and EnumValueID=obp.settlementtype) as settlementtype_Ref ");
            strSql.Append(" from OA_Baoxiao_Pay obp ");
            // Trim throws on a null BXGID. An empty or blank BXGID adds no filter and returns
            // payment rows of every claim.
            if (BXGID.Trim() != string.Empty)
            {
                strSql.Append(" where BXGID='" + SqlText(BXGID) + "'");
            }
            return SetPayData(strSql);
        }
        /// <summary>
        /// List<BXPaymb>
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BXPaymb> SetPayData(StringBuilder strSql)
        {
            List<BXPaymb> datalist = new List<BXPaymb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                #region datalist
                while (dr.Read())
                {
                    BXPaymb mb = new BXPaymb();
                    mb.GID = Convert.ToString(dr["GID"]);
                    mb.BXGID = Convert.ToString(dr["BXGID"]);
                    mb.SETTLEMENTTYPE = Convert.ToString(dr["SETTLEMENTTYPE"]);
                    mb.SETTLEMENTTYPE_REF = Convert.ToString(dr["SETTLEMENTTYPE_REF"]);
                    mb.TICKETNO = Convert.ToString(dr["TICKETNO"]);
                    mb.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    mb.REMARK = Convert.ToString(dr["REMARK"]);
                    mb.FINANCIALCODE= Convert.ToString(dr["FINANCIALCODE"]);
                    datalist.Add(mb);
                }
                dr.Close();
                #endregion
            }
            return datalist;
        }
        #endregion

        /// <summary>
        /// 按付款方式生成更新应付状态的语句：付款方式是记账的设置为可核销，否则设置为不可核销
        /// </summary>
        /// <param name="BaoxiaoList"></param>
        /// <returns></returns>
        public static int SetGZ(List<Baoxiaomb> BaoxiaoList)
        {
            // Returns the sum of what SetFee reports for each claim's batch.
            int result = 0;

            
            string sql = "";
            foreach (Baoxiaomb model in BaoxiaoList)
            {
                string BXGID = model.BXGID;
                // Fee lines whose CHEQUENUM matches a TICKETNO of a settlement-type-4 payment get
                // feestatus 0, and those matching any other type get 9. Example: ticket T1 type 4
                // and T2 type 1 give line T1 status 0 and line T2 status 9, while a line with T3
                // is untouched.
                sql = " update ch_fee set feestatus=0 where ";
                sql += " CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE=4 and bxgid='" + SqlText(BXGID) + "') ";
                sql += " and bxgid='" + SqlText(BXGID) + "' ";
     
                // This statement runs after the first, so a ticket number used under both kinds of
                // payment ends with feestatus 9.
                sql += " update ch_fee set feestatus=9 where ";
                sql += " CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE<>4 and bxgid='" + SqlText(BXGID) + "') ";
                sql += " and bxgid='" + SqlText(BXGID) + "' ";
                // Each claim is a separate round trip with no transaction around the loop. Claims
                // already processed stay updated if a later one fails.
                result += SetFee(new StringBuilder(sql));
            }
            return result;
        }

        #region 报销 审核 撤回  驳回
        /// <summary>
        /// 报销 审核 撤回  驳回
        /// </summary>
        /// <param name="newStatus"></param>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <param name="Reason"></param>
        /// <param name="BaoxiaoList"></param>
        /// <returns></returns>
        internal static DBResult Audit(int newStatus, string WorkFlowName, string USERID, string Reason, List<Baoxiaomb> BaoxiaoList)
        {
            // Works in two phases. Every claim is checked before anything is written, then all
            // claims are updated in one transaction.
            DBResult dbresult = new DBResult();

            // Reset for each claim. After the loop it holds the value for the last claim, which is
            // what the later remap of newStatus reads.
            bool isback = false;
            // Holds one flag per claim in list order. The update loop indexes it by position, so
            // BaoxiaoList must keep the same order between the two loops.
            List<bool> backList = new List<bool>();
            foreach (Baoxiaomb baoxiao in BaoxiaoList)
            {
                isback = false;
                //判断审核流程中的下一步是不是最后一步
                if (WorkFlowDAL.GetWorkFlowFinal_BSNO(WorkFlowName, baoxiao.BXGID, USERID))
                    isback = true;
                // A true flag later makes approval set the claim to 0 and the fee lines to 9.
                // Otherwise the claim stays at 2.
                backList.Add(isback);

                //判断是否可以提交，或者审核
                int BXStatus = int.Parse(baoxiao.BXSTATUS);
                bool canSubmit = true;
                string bxgid = baoxiao.BXGID;
                // Indexing [0] throws if the claim has no workflow under WorkFlowName. The
                // looked-up ID is written into the caller's model as a side effect.
                baoxiao.WORKFLOWID = WorkFlowDAL.GetBSNOWorkFlowID(WorkFlowName, bxgid)[0].GID;
                
                if (newStatus == 2)//提交审核，只有录入状态和驳回提交状态才能提交审核
                {
                    canSubmit = (BXStatus == 1 || BXStatus == 6);
                }
                else if (newStatus == 0)//审核通过，只有提交状态的才能通过
                {
                    canSubmit = (BXStatus == 2);
                }
                else if (newStatus == 6)//审核驳回，审核通过和提交审核的才能驳回
                {
                    canSubmit = (BXStatus == 0 || BXStatus == 2);
                }
                else if (newStatus == 8 || newStatus == 9)//复审核、会计审核，只有审核通过的才能操作
                {
                    canSubmit = (BXStatus == 0);
                }
                else if (WorkFlowDAL.GetWorkFlowDo(baoxiao.WORKFLOWID, baoxiao.BXGID) != 0)
                {
                    // Any status not listed above, including withdraw (1), is blocked once
                    // GetWorkFlowDo reports a non-zero value for the claim.
                    canSubmit = false;
                }
                if (!canSubmit)
                {
                    // The first failing claim ends the call before any database write. For
                    // statuses outside the message chain, Message keeps whatever DBResult sets by
                    // default.
                    dbresult.Success = false;
                    if (newStatus == 2)
                        dbresult.Message = "只有在'录入状态'和'驳回提交'状态下才能提交审核操作";
                    else if (newStatus == 0)
                    {
                        dbresult.Message = "只有在‘提交审核’状态下才能进行‘审核通过’操作";
                    }
                    else if (newStatus == 6)
                    {
                        dbresult.Message = "只有在‘审核通过’或‘提交审核’状态下才能进行此操作";
                    }
                    else if (newStatus == 8 || newStatus == 9)
                    {
                        dbresult.Message = "只有在‘审核通过’状态下才能进行此操作";
                    }
                    else if (newStatus == 1)
                        dbresult.Message = "只有未经审核的单据才能撤回";
                    return dbresult;
                }
            }

            Database db = DatabaseFactory.CreateDatabase();

            // Base statement run for every status. Status-specific statements are appended, and
            // the same SQL text is then executed once per claim with that claim's parameters.
            string ssql = " update OA_Baoxiao set BXStatus=@BXStatus where BXGID=@BXGID ";
            // The workflow calls are deferred until after the commit. They run outside the
            // transaction, so their failure cannot undo the committed status changes.
            Action workflowCalls = null;


            if (newStatus == 0)
            {
                // Approval inserts one ch_fee_do row per fee line of the claim, with doamount and
                // origamount equal to amount and exchange rate 1.
                ssql += " insert into ch_fee_do (gid,billno,bsno,mblno,customername,bstype,feeid,feename,currency,  ";
                ssql += " amount,doamount,feetype,category,billstatus,createtime,exchangerate,origamount,companyid  ";
                ssql += " )select newid(),BXGID,bsno,'',customername,2,gid,feename,currency,  ";
                ssql += " amount,amount as doamount,2,8,1,getdate(),1,amount,  ";
                // The companyid subquery must return at most one row per entering user. Otherwise
                // SQL Server raises an error and the whole transaction is rolled back.
                ssql += " (select companyid from user_company uc where uc.userid=f.enteroperator)  ";
                ssql += " from ch_fee f where bxgid=@BXGID ";
                // At a final step (ISBACK 1) lines become status 9, with orderamount and
                // settlement set to amount; otherwise they become status 2 with only orderamount
                // set. Example: amount 300 at the final step gives orderamount 300, settlement 300
                // and status 9.
                ssql += " if @ISBACK=1 update ch_fee set feestatus=9,orderamount=amount,settlement=amount where BXGID=@BXGID  ";
                ssql += " else update ch_fee set feestatus=2,orderamount=amount where BXGID=@BXGID  ";
                workflowCalls = delegate
                {
                    foreach (Baoxiaomb baoxiao in BaoxiaoList)
                    {
                        WorkFlowDAL.InsertWorkFlowDo(WorkFlowName, baoxiao.BXGID, USERID);
                    }
                };
            }
            else if (newStatus == 6)
            {
                // Rejection removes the ch_fee_do rows created at approval and zeroes orderamount
                // and settlement, returning the lines to status 6.
                ssql += " delete from ch_fee_do where feeid in(select gid from ch_fee where bxgid=@BXGID )  ";
                ssql += " update ch_fee set feestatus=6,orderamount=0,settlement=0 where BXGID=@BXGID  ";
                workflowCalls = delegate
                {
                    foreach (Baoxiaomb baoxiao in BaoxiaoList)
                    {
                        WorkFlowDAL.DeleteWorkFlowDo(WorkFlowName, baoxiao.BXGID, USERID, Reason);
                    }
                };
            }
            else if (newStatus == 2)//提交审核
            {
                workflowCalls = delegate
                {
                    foreach (Baoxiaomb baoxiao in BaoxiaoList)
                    {
                        WorkFlowDAL.WorkFlowStart(WorkFlowName, baoxiao.BXGID, USERID);
                    }
                };
                // Submission marks every line of the claim as status 2, with orderamount copied
                // from amount.
                ssql += " update ch_fee set feestatus=2,orderamount=amount where BXGID=@BXGID  ";
            }
            else if (newStatus == 1)//撤回
            {
                // Withdrawal changes only the claim's own status in the database. Its fee lines
                // are left as they are, and the claim's workflow_using entry is deleted
                // afterwards.
                workflowCalls = delegate
                {
                    foreach (Baoxiaomb baoxiao in BaoxiaoList)
                    {
                        WorkFlowDAL.DeleteWorkFlowUsing(WorkFlowName, baoxiao.BXGID, USERID);
                    }
                };
            }
            else
            {
                // Any other status, such as 8 or 9, is copied directly into every fee line's
                // feestatus.
                ssql += " update ch_fee set feestatus=@BXStatus where BXGID=@BXGID  ";
            }
            // auditStatus keeps the requested status for the per-claim parameters. newStatus is
            // then remapped for the status-text lookup and the SetGZ check.
            int auditStatus = newStatus;
            // Example: approving a list whose last claim is not at its final step sets newStatus
            // to 2, so the returned text is that of status 2.
            if (newStatus == 0 && !isback)
            {
                newStatus = 2;
            }

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                try
                {
                    // The lookup runs through db on its own connection, outside the transaction. A
                    // missing enum row yields an empty string.
                    DbCommand commandlevelsql = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID");
                    db.AddInParameter(commandlevelsql, "@EnumValueID", DbType.Int32, newStatus);
                    string newEnumValueName = Convert.ToString(db.ExecuteScalar(commandlevelsql));

                    // The transaction belongs to conn. ExecuteNonQuery(command, transir) runs
                    // every claim's statements on that connection.
                    DbTransaction transir = conn.BeginTransaction();
                    try
                    {
                        int billIndex = 0;
                        foreach (Baoxiaomb baoxiao in BaoxiaoList)
                        {
                            // A new command per claim, because the parameter values differ from
                            // claim to claim.
                            DbCommand command = db.GetSqlStringCommand(ssql);
                            // Example: approving two claims with backList [true, false] writes
                            // status 0 to the first and 2 to the second.
                            db.AddInParameter(command, "@BXStatus", DbType.Int32, (auditStatus == 0 && !backList[billIndex]) ? 2 : auditStatus);
                            db.AddInParameter(command, "@ISBACK", DbType.Int32, backList[billIndex] ? 1 : 0);
                            db.AddInParameter(command, "@BXGID", DbType.String, baoxiao.BXGID);
                            db.ExecuteNonQuery(command, transir);//审核
                            billIndex++;
                        }
                        // The commit comes only after every claim's statements succeed. One
                        // failure rolls back all claims in the list.
                        transir.Commit();

                        dbresult.Success = true;
                        dbresult.Message = "提交成功";
                        dbresult.Data = newEnumValueName;
                    }
                    catch (Exception ex)
                    {
                        // The exception is not rethrown, so the caller sees only DBResult. Its
                        // message is shown only for MsChFeeDealException; anything else gets
                        // generic text.
                        transir.Rollback();
                        dbresult.Success = false;
                        if (ex is MsChFeeDealException)
                            dbresult.Message = ex.Message;
                        else
                            dbresult.Message = "执行提交发生未知错误，请重试";
                    }
                }
                finally
                {
                    // The outer try has no catch. An exception from the status-text lookup skips
                    // the transaction, propagates to the caller, and the connection is still
                    // closed here.
                    conn.Close();
                }
            }
            // The workflow calls run only after a successful commit.
            if (dbresult.Success && workflowCalls != null)
            {
                workflowCalls();
            }
            //审核或驳回时根据付款方式刷新报销金额
            if (newStatus == 0 || dbresult.Success)
            {
                // Runs for every claim after a successful commit, whatever the status. It also
                // runs after a failed commit when newStatus is still 0, which happens when the
                // last claim was at its final step.
                BaoxiaoDAL.SetGZ(BaoxiaoList);
            }
            return dbresult;
        }
        #endregion

        #region 报销删除
        /// <summary>
        /// 报销删除
        /// </summary>
        /// <returns></returns>
        public static int DELBXChFee(string BXGID)
        {
            // Deletes every fee line of the claim, whatever its status or loan link, and returns
            // the number of rows deleted.
            StringBuilder Sql = new StringBuilder();
            Sql.Append(" delete from ch_fee where bxgid =( '" + SqlText(BXGID) + "')");
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(CommandType.Text, Sql.ToString());
            return result;
        }
        #endregion

        #region  报销撤销费用
        /// <summary>
        /// 插入报销撤销
        /// </summary>
        /// <param name="feeUnUnionList"></param>
        /// <returns></returns>
        public static int FeeUnUnion(List<MsChFeeAmount> feeUnUnionList)
        {
            // Detaches each fee line from its claim by setting bxgid to null. Each line is one
            // statement with no transaction, so earlier lines stay detached if a later one fails.
            StringBuilder Sql = new StringBuilder();
            int result = 0;
            foreach (MsChFeeAmount mb in feeUnUnionList)
            {
                string GId = mb.GId;
                Sql = new StringBuilder();
                Sql.Append(" update ch_fee set bxgid = null where gid='" + SqlText(GId) + "' ");
                // Sums the affected-row counts over all lines.
                result = result + SetFee(Sql);
            }
            return result;
        }
        #endregion

        #region 报销增加费用
        #region 报销增加费用
        /// <summary>
        /// 插入报销增加
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public static int SetFee(StringBuilder strSql)
        {
            // Executes whatever SQL text it is given and returns ExecuteNonQuery's count. SetGZ
            // and FeeUnUnion build their statements through it.
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());

            return result;
        }
        #endregion
        #endregion

        #region 借款单增加费用
        /// <summary>
        /// 借款单增加费用
        /// </summary>
        /// <param name="BXGID"></param>
        /// <param name="FeeList"></param>
        /// <returns></returns>
        public static int AddJKFee(string BXGID, string FeeList)
        {
            // FeeList is a comma-separated list of fee GIDs, optionally quoted. Example: "'a','b'"
            // becomes gid in(@FEEGID0,@FEEGID1) with BXGID bound as a parameter.
            int result = 0;
            StringBuilder Sql = new StringBuilder();
            // An empty FeeList returns 0 without touching the database. A null FeeList passes this
            // check, and Split then throws inside GetFeeListCommand.
            if (FeeList != "")
            {
                Sql.Append(" Update ch_fee set bxgid=@BXGID where gid in( {0}) ");
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand command = GetFeeListCommand(db, Sql.ToString(), FeeList);
                db.AddInParameter(command, "@BXGID", DbType.String, BXGID);
                result = db.ExecuteNonQuery(command);
            }
            return result;
        }
        #endregion

        #region 报销撤销费用
        /// <summary>
        /// 报销撤销费用
        /// </summary>
        /// <param name="FeeList"></param>
        /// <returns></returns>
        public static int DelJKFee(string FeeList)
        {
            // Returns 0 for an empty FeeList. Otherwise both statements run as one command, and
            // the count comes from ExecuteNonQuery.
            int result = 0;
            StringBuilder Sql = new StringBuilder();
            if (FeeList != "")
            {
                // Listed lines with no loan link and status 1 or 6 are deleted outright.
                Sql.Append(" delete from ch_fee where gid in( {0}) and isnull(jkgid,'')='' and feestatus in(1,6) ");
                // Listed lines that remain (loan-linked or in other statuses) are detached with an
                // empty-string bxgid, status 0 and settlement 0. string.Format fills both {0} with
                // the same parameter names.
                Sql.Append(" Update ch_fee set bxgid='',feestatus=0,settlement=0 where gid in( {0}) ");
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand command = GetFeeListCommand(db, Sql.ToString(), FeeList);
                result = db.ExecuteNonQuery(command);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value can sit inside a SQL string literal, e.g. O'Brien
            // becomes O''Brien. Null stays null, which C# concatenation renders as nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 按费用GID列表（逗号分隔，可带单引号）生成参数化命令，{0}处放入参数名列表
        /// </summary>
        private static DbCommand GetFeeListCommand(Database db, string sqlFormat, string FeeList)
        {
            // Each item is trimmed of spaces and single quotes, so " 'abc' " becomes abc. Empty
            // items are dropped, so "a,,b" yields a and b.
            List<string> gids = new List<string>();
            foreach (string item in FeeList.Split(','))
            {
                string gid = item.Trim().Trim('\'').Trim();
                if (gid != "")
                    gids.Add(gid);
            }
            // If no GID survives, the list becomes "in( )", which SQL Server rejects, so FeeList
            // must hold at least one GID.
            List<string> names = new List<string>();
            for (int i = 0; i < gids.Count; i++)
            {
                // Parameter names are numbered in list order: @FEEGID0, @FEEGID1, and so on.
                names.Add("@FEEGID" + i);
            }
            // string.Format puts the name list at every {0}. sqlFormat must contain no other
            // braces, or Format throws FormatException.
            DbCommand command = db.GetSqlStringCommand(string.Format(sqlFormat, string.Join(",", names.ToArray())));
            for (int i = 0; i < gids.Count; i++)
            {
                // Each GID is bound as a DbType.String parameter, in the same order as its name.
                db.AddInParameter(command, names[i], DbType.String, gids[i]);
            }
            return command;
        }
    }
}

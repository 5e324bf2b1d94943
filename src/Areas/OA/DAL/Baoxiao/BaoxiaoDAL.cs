/*
 * Reads OA_Baoxiao records, the ch_fee rows bound to them through BXGID and their OA_Baoxiao_Pay
 * payments, and moves those records through their status values. Each public Get method builds SQL
 * text, appends a filter where it takes one, and hands the text to a private Set method that opens
 * a reader and copies each row column by column into a model, so every SELECT alias must keep
 * matching the name the reader asks for. Audit first checks every record's current status against
 * the requested one, then calls WorkFlowDAL, then runs one SQL batch per record inside a single
 * transaction, and last calls SetGZ, which recalculates fee statuses from the payment rows through
 * SetFee. No state is kept between calls; each method creates its own Database from
 * DatabaseFactory.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using CalbeRo.Areas.OA.Models.Baoxiao;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.Areas.OA.Models.Comm;
using HcUtility.Comm;

namespace CalbeRo.Areas.OA.DAL.Baoxiao
{
    /// <summary>
    /// Stateless static data access; every member opens its own Database instance, so calls can be
    /// made in any order except where Audit sequences them.
    /// </summary>
    public class BaoxiaoDAL
    {
        /// <summary>
        /// 获取报销
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns> 

        #region 获取报销数据列表
        public static List<Baoxiaomb> GetDataList(string strCondition)
        {
            // strCondition is appended after "and", so it must be a complete SQL predicate written
            // against the BX/bx alias; null or empty returns every undeleted record.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select BXGID,bx.BSNO,COMPANY,DEPTNAME,CREATEUSER,BXNO,");
            // A CREATEDATE of 1900-01-01 is returned as an empty string; any other date is
            // formatted by CONVERT style 23 as yyyy-mm-dd only.
            strSql.Append(" case CREATEDATE when '1900-1-1' then '' else CONVERT(varchar, CREATEDATE, 23 ) end CREATEDATE ");
            strSql.Append(" ,bx.ISDELETE,bx.DELETEUSER,bx.DELETETIME,BXSTATUS,REMARK,AMOUNT ");
            // The status name comes from tSysEnumValue for LangId 0 and enum type 99024; a status
            // with no entry yields NULL, which SetData turns into an empty string.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=bx.bxstatus) as bxstatus_Ref ");
            // ISVOU 1 becomes '是'; 0, any other value and NULL all become '否'.
            strSql.Append(" ,CHEQUENO,CHEQUEAMOUNT,BX.ISVOU,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
            strSql.Append(" ,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
            // ISPAYED compares the total of this record's payments, 0 when it has none, with its
            // own amount, NULL read as 0. Example: amount 500 and payments 200 and 300 sum to 500,
            // giving '是'; a single 200 payment gives '否'; no amount and no payments compare 0 to 0
            // and give '是'.
            strSql.Append(" ,(case (select isnull(sum(obp.amount),0) from OA_Baoxiao_Pay obp where obp.BXGID=bx.BXGID)  ");
            strSql.Append(" when isnull(bx.amount,0) then '是' else '否' end) ISPAYED  ");
            strSql.Append(" FROM OA_Baoxiao BX ");
            // Rows whose ISDELETE is 0 or NULL are kept, so soft-deleted records never appear in
            // these lists.
            strSql.Append(" where (bx.isdelete=0 or bx.isdelete is null) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Returns the first matching row, or a new empty Baoxiaomb when nothing matches, so it
        /// never returns null and callers must inspect fields such as BXGID to detect a miss.
        /// </summary>
        public static Baoxiaomb GetData(string condition)
        {
            List<Baoxiaomb> list = GetDataList(condition);
            if (list.Count > 0) { return list[0]; } else { return new Baoxiaomb(); }
        }
        /// <summary>
        /// Every column is read with Convert.ToString, so a NULL column becomes an empty string
        /// rather than throwing; the columns named here must all be present in the query text.
        /// </summary>
        private static List<Baoxiaomb> SetData(StringBuilder strSql)
        {
            List<Baoxiaomb> list = new List<Baoxiaomb>();
            // CreateDatabase with no name returns the default database from the Enterprise Library
            // configuration.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Baoxiaomb model = new Baoxiaomb();
                    model.BXGID = Convert.ToString(dr["BXGID"]);
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    model.COMPANY = Convert.ToString(dr["COMPANY"]);
                    model.DEPTNAME = Convert.ToString(dr["DEPTNAME"]);
                    model.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    model.CREATEDATE = Convert.ToString(dr["CREATEDATE"]);
                    model.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    model.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    model.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    model.BXSTATUS = Convert.ToString(dr["BXSTATUS"]);
                    // BXSTATUS_REF differs only in case from the alias bxstatus_Ref in the query,
                    // so this lookup depends on the reader matching column names without regard to
                    // case.
                    model.BXSTATUS_REF = Convert.ToString(dr["BXSTATUS_REF"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    model.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    model.CHEQUENO = Convert.ToString(dr["CHEQUENO"]);
                    model.CHEQUEAMOUNT = Convert.ToString(dr["CHEQUEAMOUNT"]);
                    model.ISVOU_REF = Convert.ToString(dr["ISVOU_REF"]);
                    model.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    model.BXNO = Convert.ToString(dr["BXNO"]);
                    model.ISPAYED = Convert.ToString(dr["ISPAYED"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 获取报销审核


        /// <summary>
        /// Returns the same columns as GetDataList plus the workflow step for the given user; the
        /// three values reach SQL as parameters copied into T-SQL variables, while strCondition is
        /// still placed into the text after "and".
        /// </summary>
        public static List<BaoxiaoAuditmb> GetAuditDataList(string strCondition, string workflowname, string corpid, string userid)
        {
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" declare @workflowname varchar(50),@corpid varchar(50),@userid varchar(50)");
                strSql.Append(" set @workflowname =@pWorkflowName");
                strSql.Append(" set @corpid =@pCorpId");
                strSql.Append(" set @userid =@pUserId");
                strSql.Append(" select BXGID,bx.BSNO,COMPANY,DEPTNAME,CREATEUSER,BXNO,");
                // Style 120 keeps the time as yyyy-mm-dd hh:mi:ss, unlike the date-only style 23
                // in GetDataList.
                strSql.Append(" case CREATEDATE when '1900-1-1' then '' else CONVERT(varchar, CREATEDATE, 120 ) end CREATEDATE ");
                strSql.Append(" ,bx.ISDELETE,bx.DELETEUSER,bx.DELETETIME,BXSTATUS,REMARK,AMOUNT ");
                strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=bx.bxstatus) as bxstatus_Ref ");
                strSql.Append(" ,CHEQUENO,CHEQUEAMOUNT,BX.ISVOU,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
                strSql.Append(" ,(case BX.ISVOU when 1 then '是' else '否' end) ISVOU_REF,BX.VOUCHERNO ");
                strSql.Append(" ,(case (select isnull(sum(obp.amount),0) from OA_Baoxiao_Pay obp where obp.BXGID=bx.BXGID)  ");
                strSql.Append(" when isnull(bx.amount,0) then '是' else '否' end) ISPAYED  ");
                // dbo.GetUsingStep receives the workflow id, current id, the @userid variable and
                // the step number; its result is read back as USINGSTEP.
                strSql.Append(" ,dbo.[GetUsingStep](wu.workflowid,wu.currentid,@userid,wu.stepno) usingStep,wu.workflowid ");
                // The left join keeps records that have no workflow_using row, with NULL workflow
                // columns; a record with several workflow_using rows appears once per row.
                strSql.Append(" FROM OA_Baoxiao BX    left join workflow_using wu on wu.bsno=bx.bxgid ");
                strSql.Append(" where (bx.isdelete=0 or bx.isdelete is null) ");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
            // Null arguments are replaced with empty strings before they are bound as parameters.
            return SetAuditData(strSql, workflowname ?? string.Empty, corpid ?? string.Empty, userid ?? string.Empty);
        }
        /// <summary>
        /// This goes through GetDataList rather than the audit query, so the Baoxiaomb it returns
        /// carries no workflow columns; it returns the first match or a new empty model.
        /// </summary>
        public static Baoxiaomb GetAuditData(string condition)
        {
            List<Baoxiaomb> list = GetDataList(condition);
            if (list.Count > 0) { return list[0]; } else { return new Baoxiaomb(); }
        }
        /// <summary>
        /// Only the three parameter values are bound here; the filter is already part of the
        /// command text built by GetAuditDataList.
        /// </summary>
        private static List<BaoxiaoAuditmb> SetAuditData(StringBuilder strSql, string workflowname, string corpid, string userid)
        {
            List<BaoxiaoAuditmb> list = new List<BaoxiaoAuditmb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (DbCommand cmd = db.GetSqlStringCommand(strSql.ToString()))
            {
                db.AddInParameter(cmd, "@pWorkflowName", DbType.String, workflowname);
                db.AddInParameter(cmd, "@pCorpId", DbType.String, corpid);
                db.AddInParameter(cmd, "@pUserId", DbType.String, userid);
                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        BaoxiaoAuditmb model = new BaoxiaoAuditmb();
                        model.BXGID = Convert.ToString(dr["BXGID"]);
                        model.BSNO = Convert.ToString(dr["BSNO"]);
                        model.COMPANY = Convert.ToString(dr["COMPANY"]);
                        model.DEPTNAME = Convert.ToString(dr["DEPTNAME"]);
                        model.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                        model.CREATEDATE = Convert.ToString(dr["CREATEDATE"]);
                        model.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                        model.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                        model.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                        model.BXSTATUS = Convert.ToString(dr["BXSTATUS"]);
                        model.BXSTATUS_REF = Convert.ToString(dr["BXSTATUS_REF"]);
                        model.REMARK = Convert.ToString(dr["REMARK"]);
                        model.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                        model.CHEQUENO = Convert.ToString(dr["CHEQUENO"]);
                        model.CHEQUEAMOUNT = Convert.ToString(dr["CHEQUEAMOUNT"]);
                        model.ISVOU_REF = Convert.ToString(dr["ISVOU_REF"]);
                        model.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                        model.BXNO = Convert.ToString(dr["BXNO"]);
                        model.ISPAYED = Convert.ToString(dr["ISPAYED"]);
                        // USINGSTEP and WORKFLOWID read as empty strings for records whose left
                        // join found no workflow_using row.
                        model.USINGSTEP = Convert.ToString(dr["USINGSTEP"]);
                        model.WORKFLOWID = Convert.ToString(dr["WORKFLOWID"]);
                        list.Add(model);
                    }
                    dr.Close();
                }
            }
            return list;
        }
        #endregion

        #region 获取BSNO信息 
        /// <summary>
        /// Lists V_op_bs rows whose inputby equals the showname of any user linked to the given
        /// company in user_company; OPLB is returned as an empty literal so the shared reader in
        /// SetDataBSNO finds every column it reads.
        /// </summary>
        public static List<BSNOmb> GetBSNO(string COMPANYID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select bsno,CUSTNO,mblno,HBLNO,'' OPLB from V_op_bs ");
            strSql.Append(" where inputby in (select showname from [user] where gid in(select userid from user_company where companyid=@COMPANYID )) ");
            // Null becomes an empty string; passing a non-null value is what makes SetDataBSNO
            // bind @COMPANYID.
            return SetDataBSNO(strSql, COMPANYID ?? string.Empty);
        }
        /// <summary>
        /// The condition follows "where 1=1", so it must begin with its own "and"; an empty
        /// condition returns every row of V_op_bs.
        /// </summary>
        public static List<BSNOmb> GetAllBSNO(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select bsno,CUSTNO,mblno,OPLB,HBLNO from V_op_bs where 1=1 " + condition + " ");
            return SetDataBSNO(strSql);
        }
        /// <summary>
        /// Returns distinct mblno/HBLNO pairs, with BSNO, CUSTNO and OPLB as empty literals so that
        /// SetDataBSNO can map the rows.
        /// </summary>
        public static List<BSNOmb> GetTruckMBLNO(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select distinct mblno,HBLNO,'' BSNO,'' CUSTNO,'' OPLB from V_OP_BS ");
            if (!string.IsNullOrEmpty(condition))
            {
                // Appended directly after the view name, so a non-empty condition must supply its
                // own "where" keyword.
                strSql.Append(condition);
            }
            return SetDataBSNO(strSql);
        }
        public static List<BSNOmb> GetTruckBSNO(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            // Same shape as GetTruckMBLNO without distinct; the condition must likewise carry its
            // own "where".
            strSql.Append(" select bsno, CUSTNO ,mblno,OPLB,HBLNO from V_OP_BS ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(condition);
            }
            return SetDataBSNO(strSql);
        }
        private static List<BSNOmb> SetDataBSNO(StringBuilder strSql, string companyId = null)
        {
            List<BSNOmb> list = new List<BSNOmb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            using (DbCommand cmd = db.GetSqlStringCommand(strSql.ToString()))
            {
                if (companyId != null)
                {
                    db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyId);
                }
                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        BSNOmb model = new BSNOmb();
                        model.BSNO = Convert.ToString(dr["BSNO"]);
                        model.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                        model.MBLNO = Convert.ToString(dr["MBLNO"]);
                        model.HBLNO = Convert.ToString(dr["HBLNO"]);
                        model.OPLB = Convert.ToString(dr["OPLB"]);
                        list.Add(model);
                    }
                    dr.Close();
                }
            }
            return list;
        }

        #endregion

        #region 获取费用数据 

        /// <summary>
        /// strCondition is trimmed before the test, so callers must pass a non-null string; an
        /// empty or whitespace-only value adds no where clause and returns every ch_fee row.
        /// </summary>
        public static List<MsChFee> GetFeeList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ");
            // MBLNO and CUSTNO come from the left-joined v_op_bs, so fees without a matching
            // business row read them as empty strings.
            strSql.Append(" c.GId,c.BsNo,vs.MBLNO , c.FeeStatus,vs.CUSTNO, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=c.FeeStatus) as FeeStatus_Ref ");
            // FeeStatus uses enum type 99024, the same one as the record status, and FeeType uses
            // 99020, both with LangId 0.
            strSql.Append(" ,FeeType, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=c.FeeType) as FeeType_Ref ");
            // FeeName_Ref is the fee name itself when vMsTruckFeeType contains it and NULL
            // otherwise; CustomerName_Ref likewise takes the first matching client name or NULL.
            strSql.Append(" ,FeeName,(select NAME from vMsTruckFeeType where NAME=c.FeeName) as FeeName_Ref ");
            strSql.Append(" ,FeeDescription,CustomerType,c.CustomerName, ");
            strSql.Append(" (select top 1 CustName from vMsTruckClient v where v.CustName=c.CustomerName) as CustomerName_Ref ");
            strSql.Append(" ,Unit,UnitPrice,Quantity,Amount,Currency,ExChangerate,Reason ");
            strSql.Append(" ,Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate ");
            strSql.Append(" ,Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen ");
            strSql.Append(" ,IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum ");
            strSql.Append(" ,ChequeNum,WmsOutBsNo,c.BXGID,C.TAX,C.TAXRATE,C.NOTAXAMOUNT,C.reason,C.CHEQUENUM,C.ISOPEN, ");
            // ISOPEN 1 becomes '是'; any other value, including NULL, becomes '否'.
            strSql.Append(" case c.isopen when 1 then '是' else '否' end ISOPEN_REF ");
            strSql.Append(" from ch_fee c left join v_op_bs vs on vs.bsno=c.bsno ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFeeData(strSql);
        }

        /// <summary>
        /// Same columns as GetFeeList plus FeeNameAmount, but joined to vw_settlement instead of
        /// v_op_bs, and Remark is qualified with c because of that join; strCondition must also be
        /// non-null here.
        /// </summary>
        public static List<MsChFeeAmount> GetAmountList(string strCondition)
        {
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
            // FeeNameAmount joins the fee name and the amount as text with an underscore: a fee
            // named Toll with amount 120.50 gives Toll_120.50, and a NULL name or amount makes the
            // whole value NULL, which reads back as an empty string.
            strSql.Append(" case c.isopen when 1 then '是' else '否' end ISOPEN_REF,c.feeName+'_'+convert(varchar(50),c.Amount) as FeeNameAmount ");
            // vw_settlement must expose bsno, MBLNO and CUSTNO for this query and SetAmountData to
            // work.
            strSql.Append(" from ch_fee c left join vw_settlement vs on vs.bsno=c.bsno ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetAmountData(strSql);
        }

        /// <summary>
        /// String columns go through Convert.ToString, but the numeric ones go through
        /// Convert.ToDecimal, which throws on DBNull, so FeeStatus, FeeType, UnitPrice, Quantity,
        /// Amount, ExChangerate, Commissionrate, Settlement, OrderAmount, OrderInvoice and
        /// AuditStatus must all be non-NULL.
        /// </summary>
        private static List<MsChFee> SetFeeData(StringBuilder strSql)
        {
            List<MsChFee> list = new List<MsChFee>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsChFee model = new MsChFee();
                    model.GId = Convert.ToString(dr["GId"]);
                    model.BsNo = Convert.ToString(dr["BsNo"]);
                    model.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    model.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    model.FeeType = Convert.ToDecimal(dr["FeeType"]);
                    model.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    model.FeeName = Convert.ToString(dr["FeeName"]);
                    model.FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]);
                    model.FeeDescription = Convert.ToString(dr["FeeDescription"]);
                    model.CustomerType = Convert.ToString(dr["CustomerType"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.UnitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    model.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    model.Amount = Convert.ToDecimal(dr["Amount"]);
                    model.TAX = Convert.ToString(dr["TAX"]);
                    model.TAXRATE = Convert.ToString(dr["TAXRATE"]);
                    model.NOTAXAMOUNT = Convert.ToString(dr["NOTAXAMOUNT"]);
                    model.Currency = Convert.ToString(dr["Currency"]);
                    model.ExChangerate = Convert.ToDecimal(dr["ExChangerate"]);
                    model.Reason = Convert.ToString(dr["Reason"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.Commissionrate = Convert.ToDecimal(dr["Commissionrate"]);
                    model.Settlement = Convert.ToDecimal(dr["Settlement"]);
                    // Invoice and the three dates are the only nullable fields tested; when NULL
                    // they keep whatever default the model gives them.
                    if (dr["Invoice"] != DBNull.Value) model.Invoice = Convert.ToDecimal(dr["Invoice"]);
                    model.OrderAmount = Convert.ToDecimal(dr["OrderAmount"]);
                    model.OrderInvoice = Convert.ToDecimal(dr["OrderInvoice"]);
                    if (dr["SubmitDate"] != DBNull.Value) model.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    model.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value) model.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    model.EnteroPerator = Convert.ToString(dr["EnteroPerator"]);
                    if (dr["EnterDate"] != DBNull.Value) model.EnterDate = Convert.ToDateTime(dr["EnterDate"]);
                    model.DebitNo = Convert.ToString(dr["DebitNo"]);
                    model.IsDebit = Convert.ToString(dr["IsDebit"]);
                    model.IsOpen = Convert.ToString(dr["IsOpen"]);
                    model.IsAdvancedpay = Convert.ToString(dr["IsAdvancedpay"]);
                    model.Sort = Convert.ToString(dr["Sort"]);
                    model.IsInvoice = Convert.ToString(dr["IsInvoice"]);
                    model.FeeFrt = Convert.ToString(dr["FeeFrt"]);
                    model.IsCrmOrderFee = Convert.ToString(dr["IsCrmOrderFee"]);
                    model.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);
                    model.InvoiceNum = Convert.ToString(dr["InvoiceNum"]);
                    model.ChequeNum = Convert.ToString(dr["ChequeNum"]);
                    model.WmsOutBsNo = Convert.ToString(dr["WmsOutBsNo"]);
                    model.BXGID = Convert.ToString(dr["BXGID"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.Reason = Convert.ToString(dr["Reason"]);
                    model.CHEQUENUM = Convert.ToString(dr["CHEQUENUM"]);
                    model.IsOpen = Convert.ToString(dr["IsOpen"]);
                    // The query aliases this column ISOPEN_REF, so the lookup relies on names
                    // being matched without regard to case.
                    model.IsOpen_REF = Convert.ToString(dr["IsOpen_REF"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Maps rows the same way SetFeeData does, with the same non-NULL requirements, and adds
        /// FeeNameAmount.
        /// </summary>
        private static List<MsChFeeAmount> SetAmountData(StringBuilder strSql)
        {
            List<MsChFeeAmount> list = new List<MsChFeeAmount>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsChFeeAmount model = new MsChFeeAmount();
                    model.GId = Convert.ToString(dr["GId"]);
                    model.BsNo = Convert.ToString(dr["BsNo"]);
                    model.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    model.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    model.FeeType = Convert.ToDecimal(dr["FeeType"]);
                    model.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    model.FeeName = Convert.ToString(dr["FeeName"]);
                    model.FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]);
                    model.FeeDescription = Convert.ToString(dr["FeeDescription"]);
                    model.CustomerType = Convert.ToString(dr["CustomerType"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.UnitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    model.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    model.Amount = Convert.ToDecimal(dr["Amount"]);
                    model.TAX = Convert.ToString(dr["TAX"]);
                    model.TAXRATE = Convert.ToString(dr["TAXRATE"]);
                    model.NOTAXAMOUNT = Convert.ToString(dr["NOTAXAMOUNT"]);
                    model.Currency = Convert.ToString(dr["Currency"]);
                    model.ExChangerate = Convert.ToDecimal(dr["ExChangerate"]);
                    model.Reason = Convert.ToString(dr["Reason"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.Commissionrate = Convert.ToDecimal(dr["Commissionrate"]);
                    model.Settlement = Convert.ToDecimal(dr["Settlement"]);
                    if (dr["Invoice"] != DBNull.Value) model.Invoice = Convert.ToDecimal(dr["Invoice"]);
                    model.OrderAmount = Convert.ToDecimal(dr["OrderAmount"]);
                    model.OrderInvoice = Convert.ToDecimal(dr["OrderInvoice"]);
                    if (dr["SubmitDate"] != DBNull.Value) model.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    model.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value) model.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    model.EnteroPerator = Convert.ToString(dr["EnteroPerator"]);
                    if (dr["EnterDate"] != DBNull.Value) model.EnterDate = Convert.ToDateTime(dr["EnterDate"]);
                    model.DebitNo = Convert.ToString(dr["DebitNo"]);
                    model.IsDebit = Convert.ToString(dr["IsDebit"]);
                    model.IsOpen = Convert.ToString(dr["IsOpen"]);
                    model.IsAdvancedpay = Convert.ToString(dr["IsAdvancedpay"]);
                    model.Sort = Convert.ToString(dr["Sort"]);
                    model.IsInvoice = Convert.ToString(dr["IsInvoice"]);
                    model.FeeFrt = Convert.ToString(dr["FeeFrt"]);
                    model.IsCrmOrderFee = Convert.ToString(dr["IsCrmOrderFee"]);
                    model.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);
                    model.InvoiceNum = Convert.ToString(dr["InvoiceNum"]);
                    model.ChequeNum = Convert.ToString(dr["ChequeNum"]);
                    model.WmsOutBsNo = Convert.ToString(dr["WmsOutBsNo"]);
                    model.BXGID = Convert.ToString(dr["BXGID"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.Reason = Convert.ToString(dr["Reason"]);
                    model.CHEQUENUM = Convert.ToString(dr["CHEQUENUM"]);
                    model.IsOpen = Convert.ToString(dr["IsOpen"]);
                    model.IsOpen_REF = Convert.ToString(dr["IsOpen_REF"]);
                    model.FeeNameAmount = Convert.ToString(dr["FeeNameAmount"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 获取支付数据 
        /// <summary>
        /// BXGID is trimmed, so it must be non-null; when it is blank no where clause is added and
        /// payments for every record are returned.
        /// </summary>
        public static List<BXPaymb> GetPayList(string BXGID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT *, ");
            // settlementtype_Ref names the settlement type from enum type 26 with LangId 0; an
            // unmatched value gives an empty string.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=26 and EnumValueID=obp.settlementtype) as settlementtype_Ref ");
            strSql.Append(" from OA_Baoxiao_Pay obp ");
            if (BXGID.Trim() != string.Empty)
            {
                strSql.Append(" where BXGID=@BXGID");
            }
            // The untrimmed BXGID is passed on and always bound, even when the text has no where
            // clause that uses it.
            return SetPayData(strSql, BXGID);
        }
        /// <summary>
        /// The query is SELECT *, so OA_Baoxiao_Pay must keep the columns GID, BXGID,
        /// SETTLEMENTTYPE, TICKETNO, AMOUNT, REMARK and FINANCIALCODE for these lookups to succeed.
        /// </summary>
        private static List<BXPaymb> SetPayData(StringBuilder strSql, string BXGID)
        {
            List<BXPaymb> list = new List<BXPaymb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (DbCommand cmd = db.GetSqlStringCommand(strSql.ToString()))
            {
                db.AddInParameter(cmd, "@BXGID", DbType.String, BXGID);
                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        BXPaymb model = new BXPaymb();
                        model.GID = Convert.ToString(dr["GID"]);
                        model.BXGID = Convert.ToString(dr["BXGID"]);
                        model.SETTLEMENTTYPE = Convert.ToString(dr["SETTLEMENTTYPE"]);
                        model.SETTLEMENTTYPE_REF = Convert.ToString(dr["SETTLEMENTTYPE_REF"]);
                        model.TICKETNO = Convert.ToString(dr["TICKETNO"]);
                        model.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                        model.REMARK = Convert.ToString(dr["REMARK"]);
                        model.FINANCIALCODE = Convert.ToString(dr["FINANCIALCODE"]);
                        list.Add(model);
                    }
                    dr.Close();
                }
            }
            return list;
        }
        #endregion

        /// <summary>
        /// 报销提交审核
        /// </summary>
        /// <param name="newStatus"></param>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <param name="Reason"></param>
        /// <param name="BaoxiaoList"></param>
        /// <returns></returns>
        internal static DBResult Audit(int newStatus, string WorkFlowName, string USERID, string Reason, List<Baoxiaomb> BaoxiaoList)
        {
            // Success and Message are set only on the paths below; a status with no matching
            // message leaves Message at its default.
            DBResult result = new DBResult();
            // isFinal is reset for each record, so after the loop it holds only the last record's
            // value, which later decides the status name that is looked up and whether SetGZ runs.
            bool isFinal = false;
            // finalList keeps one flag per record in list order; the transaction loop reads it
            // back by index, so both loops must walk the same list in the same order.
            List<bool> finalList = new List<bool>();
            foreach (Baoxiaomb model in BaoxiaoList)
            {
                #region 判断是否可操作
                isFinal = false;
                // The flag is whatever WorkFlowDAL.GetWorkFlowFinal_BSNO reports for this workflow
                // name, record and user; it decides between the final and non-final branches of
                // approval.
                if (CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.GetWorkFlowFinal_BSNO(WorkFlowName, model.BXGID, USERID)) isFinal = true;
                finalList.Add(isFinal);

                // BXSTATUS must parse as an integer; an empty string, which is how a NULL status
                // reads back, throws a FormatException before anything is written.
                int BXStatus = int.Parse(model.BXSTATUS);
                bool isDowith = true;
                string BSNO = model.BXGID;
                {
                    // The first workflow entry returned for the record is taken, so every record
                    // in the list must have one before it can pass this point.
                    model.WORKFLOWID = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.GetBSNOWorkFlowID(WorkFlowName, BSNO)[0].GID;
                    // Allowed moves: to 2 from 1 or 6; to 0 from 2; to 6 from 0 or 2; to 8 or 9
                    // from 0; any other target, such as 1, only while GetWorkFlowDo returns 0.
                    // Example: a record at 6 may move to 2, while a record at 0 asking for 2 is
                    // refused.
                    if (newStatus == 2)
                        isDowith = BXStatus == 1 || BXStatus == 6;
                    else if (newStatus == 0)
                        isDowith = BXStatus == 2;
                    else if (newStatus == 6)
                        isDowith = BXStatus == 0 || BXStatus == 2;
                    else if (newStatus == 8 || newStatus == 9)
                        isDowith = BXStatus == 0;
                    else if (CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.GetWorkFlowDo(model.WORKFLOWID, model.BXGID) != 0)
                        isDowith = false;
                }
                // The first record that fails returns at once; every SQL write in this method
                // comes after the loop, so none of its statements has run for any record yet.
                if (!isDowith)
                {
                    result.Success = false;
                    if (newStatus == 2)
                        result.Message = "只有在'录入状态'和'驳回提交'状态下才能提交审核操作";
                    else if (newStatus == 0)
                    {
                        result.Message = "只有在‘提交审核’状态下才能进行‘审核通过’操作";
                    }
                    else if (newStatus == 6)
                    {
                        result.Message = "只有在‘审核通过’或‘提交审核’状态下才能进行此操作";
                    }
                    else if (newStatus == 8 || newStatus == 9)
                    {
                        result.Message = "只有在‘审核通过’状态下才能进行此操作";
                    }
                    else if (newStatus == 1)
                    {
                        result.Message = "只有未经审核的单据才能撤回";
                    }
                    return result;
                }
                #endregion
            }
            // The base statement sets the record's own status; each branch below appends further
            // statements to the same batch, and every other target status, 8 and 9 included,
            // appends an update that copies @BXStatus into the fees' feestatus.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            string strSql = " update OA_Baoxiao set BXStatus=@BXStatus where BXGID=@BXGID ";
            if (newStatus == 0)
            {
                // Approval copies every ch_fee row bound to the record into ch_fee_do, with the
                // fee gid as feeid and amount in amount, doamount and origamount; companyid comes
                // from the fee's enteroperator in user_company, and if that user has more than one
                // company row the subquery fails and the transaction rolls back.
                strSql += " insert into ch_fee_do (gid,billno,bsno,mblno,customername,bstype,feeid,feename,currency,  ";
                strSql += " amount,doamount,feetype,category,billstatus,createtime,exchangerate,origamount,companyid  ";
                strSql += " )select newid(),BXGID,bsno,'',customername,2,gid,feename,currency,  ";
                strSql += " amount,amount as doamount,2,8,1,getdate(),1,amount,  ";
                strSql += " (select companyid from user_company uc where uc.userid=f.enteroperator)  ";
                strSql += " from ch_fee f where bxgid=@BXGID ";
                // A final approval sets the fees to status 9 and fills orderamount and settlement
                // from amount; a non-final one sets status 2 and fills only orderamount.
                strSql += " if @IsFinal=1 update ch_fee set feestatus=9,orderamount=amount,settlement=amount where BXGID=@BXGID  ";
                strSql += " else update ch_fee set feestatus=2,orderamount=amount where BXGID=@BXGID  ";
                // These workflow calls run before the transaction below is opened and are not part
                // of it, so a later rollback does not undo them.
                foreach (Baoxiaomb model in BaoxiaoList)
                {
                    CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.InsertWorkFlowDo(WorkFlowName, model.BXGID, USERID);
                }
            }
            else if (newStatus == 6)
            {
                // Moving to 6 deletes the ch_fee_do rows made at approval for these fees, sets
                // them to status 6 and zeroes orderamount and settlement; the workflow entry is
                // deleted with the given Reason.
                strSql += " delete from ch_fee_do where feeid in(select gid from ch_fee where bxgid=@BXGID )  ";
                strSql += " update ch_fee set feestatus=6,orderamount=0,settlement=0 where BXGID=@BXGID  ";
                foreach (Baoxiaomb model in BaoxiaoList)
                {
                    CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.DeleteWorkFlowDo(WorkFlowName, model.BXGID, USERID, Reason);
                }
            }
            else if (newStatus == 2)
            {
                // Each record's workflow is started before the batch runs, and its fees move to
                // status 2 with orderamount set from amount.
                foreach (Baoxiaomb model in BaoxiaoList)
                {
                    CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowStart(WorkFlowName, model.BXGID, USERID);
                }
                strSql += " update ch_fee set feestatus=2,orderamount=amount where BXGID=@BXGID  ";
            }
            else if (newStatus == 1)
            {
                // Moving to 1 only deletes the workflow_using entry; the batch updates OA_Baoxiao
                // alone and leaves the fees untouched.
                foreach (Baoxiaomb model in BaoxiaoList)
                {
                    CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.DeleteWorkFlowUsing(WorkFlowName, model.BXGID, USERID);
                }
            }
            else
                strSql += " update ch_fee set feestatus=@BXStatus where BXGID=@BXGID  ";
            // requestedStatus keeps the caller's value, because newStatus may be changed just
            // below and is then used only for the status name and the SetGZ check.
            int requestedStatus = newStatus;
            int idx = 0;
            // An approval whose last record is not final reports status 2; this depends only on
            // the last record's flag, while each record's own flag still decides what is written.
            if (newStatus == 0 && !isFinal)
            {
                newStatus = 2;
            }
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // afterStatus is the enum 99024 name of newStatus and is returned in result.Data;
                // an unmatched status gives an empty string.
                using (DbCommand cmd0 = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID"))
                {
                    db.AddInParameter(cmd0, "@EnumValueID", DbType.Int32, newStatus);
                    string afterStatus = Convert.ToString(db.ExecuteScalar(cmd0));
                    // One transaction spans the batches of every record, so the records are
                    // written either all together or not at all.
                    DbTransaction trans = conn.BeginTransaction();
                    try
                    {
                        foreach (Baoxiaomb model in BaoxiaoList)
                        {
                            using (DbCommand cmd = db.GetSqlStringCommand(strSql))
                            {
                                // idx walks finalList in step with BaoxiaoList, pairing each
                                // record with the flag computed for it.
                                bool recFinal = finalList[idx++];
                                // An approval of a non-final record stores 2, and every other case
                                // stores the requested value. Example: requestedStatus 0 with
                                // recFinal false binds 2; with recFinal true it binds 0.
                                db.AddInParameter(cmd, "@BXStatus", DbType.Int32, (requestedStatus == 0 && !recFinal) ? 2 : requestedStatus);
                                // @IsFinal is bound for every batch, including texts that only the
                                // approval branch references.
                                db.AddInParameter(cmd, "@IsFinal", DbType.Boolean, recFinal);
                                db.AddInParameter(cmd, "@BXGID", DbType.String, model.BXGID);
                                db.ExecuteNonQuery(cmd, trans);
                            }
                        }
                        // Commit happens only after every record's batch has run without throwing.
                        trans.Commit();
                        result.Success = true;
                        result.Message = "提交成功";
                        result.Data = afterStatus;
                    }
                    catch (Exception ex)
                    {
                        // Any failure rolls back all records; an MsChFeeDealException passes its
                        // own message to the caller, any other exception gets a generic message,
                        // and nothing is rethrown.
                        trans.Rollback();
                        result.Success = false;
                        if (ex is MsChFeeDealException) result.Message = ex.Message;
                        else result.Message = "执行提交发生未知错误，请重试";
                    }
                }
            }

            // SetGZ runs after a successful commit, or whenever newStatus is still 0, meaning an
            // approval whose last record was final, even if the transaction failed.
            if (newStatus == 0 || result.Success)
            {
                SetGZ(BaoxiaoList);
            }
            return result;
        }

        /// <summary>
        /// For each record, fees whose CHEQUENUM matches a TICKETNO among its payments are reset:
        /// payments with SETTLEMENTTYPE 4 set feestatus 0, any other type sets 9, and fees matching
        /// no payment keep their status. Returns the summed counts reported by SetFee.
        /// </summary>
        public static int SetGZ(List<Baoxiaomb> BaoxiaoList)
        {
            int dNum = 0;
            string BXGID = "";

            foreach (Baoxiaomb model in BaoxiaoList)
            {
                // The id is placed inside quoted literals, so each single quote is doubled (O'B
                // becomes O''B) and a null id is treated as an empty string.
                BXGID = (model.BXGID ?? "").Replace("'", "''");
                #region 修改报销费用状态
                string strSql1 = " update ch_fee set feestatus=0 where ";
                strSql1 = strSql1 + " CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE=4 and bxgid='" + BXGID + "') ";
                strSql1 = strSql1 + " and bxgid='" + BXGID + "' ";
                strSql1 += " update ch_fee set feestatus=9 where ";
                strSql1 = strSql1 + " CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE<>4 and bxgid='" + BXGID + "') ";
                strSql1 = strSql1 + " and bxgid='" + BXGID + "' ";
                // Each record's two updates run as one batch through SetFee, with no parameters
                // and outside any transaction.
                dNum += SetFee(new StringBuilder(strSql1));
                #endregion
            }

            return dNum;
        }

        /// <summary>
        /// Deletes every ch_fee row bound to the given record and returns the affected-row count; a
        /// null id is bound as an empty string.
        /// </summary>
        public static int DELBXChFee(string BXGID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" delete from ch_fee where bxgid =( @BXGID)");
            int dNum = 0;
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            using (DbCommand cmd = db.GetSqlStringCommand(strSql.ToString()))
            {
                db.AddInParameter(cmd, "@BXGID", DbType.String, BXGID ?? string.Empty);
                dNum = db.ExecuteNonQuery(cmd);
            }


            return dNum;
        }
        /// <summary>
        /// 报销费用-解绑
        /// </summary>
        /// <param name="feeUnUnionList"></param>
        /// <returns></returns>
        public static int FeeUnUnion(List<MsChFeeAmount> feeUnUnionList)
        {
            // Clears bxgid on each listed fee by its GId, one statement per fee with no shared
            // transaction, so a failure part way leaves the fees already processed detached; a GId
            // listed twice is updated and counted twice.
            int dNum = 0;

            foreach (MsChFeeAmount model in feeUnUnionList)
            {
                string GId = model.GId;
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
                using (DbCommand cmd = db.GetSqlStringCommand(" update ch_fee set bxgid = null where gid=@GId "))
                {
                    db.AddInParameter(cmd, "@GId", DbType.String, GId ?? string.Empty);
                    dNum += db.ExecuteNonQuery(cmd);
                }
            }


            return dNum;
        }

        /// <summary>
        /// Runs the given text exactly as built, with no parameters and no transaction, against the
        /// default database and returns ExecuteNonQuery's affected-row count.
        /// </summary>
        public static int SetFee(StringBuilder strSql)
        {
            int dNum = 0;
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            dNum = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());


            return dNum;
        }
    }
}

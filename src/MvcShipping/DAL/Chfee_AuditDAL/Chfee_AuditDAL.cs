/*
 * Lists the fee lines (ch_fee) of a bsno together with bill and profit rows, and moves fees
 * between FEESTATUS values by pairing a WorkFlowDAL step with parameterised updates. Each write
 * method maps optype to a workflow code, opens one connection and transaction, and walks
 * comma-separated GIDs or MsChFee models. Most of them roll back and return at the first failed
 * step. Modify and delete applications are stored in ch_fee_modify, where APPLYSTATUS moves from 1
 * to 2, 3 or 7. Visibility filters are read from VW_User_Authority through GetRangDAStr and
 * GetListRangDAStr and are added to queries as SQL predicates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.MvcShipping.Models.MsChFee;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.DAL.MsInfoClient;
using CalbeRo.MvcShipping.Models.MsInfoClient;
using CalbeRo.Areas.Account.Models.MsOpBill;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.Models.MsSysParamSet;

namespace CalbeRo.MvcShipping.DAL.Chfee_AuditDAL
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no in-memory state. Each method gets
    /// its own Database from DatabaseFactory.CreateDatabase. Methods coordinate only through the
    /// FEESTATUS and APPLYSTATUS values they read and write in the database.
    /// </summary>
    public class Chfee_AuditDAL
    {
        /// <summary>
        /// Returns the fee lines of one bsno as MsChFee models, built as one SQL string and mapped
        /// by SetData. A non-zero type filters FeeType (0 means both) and also picks the visibility
        /// module in GetRangDAStr. isAll picks the row set and how IsAudit is filled: "1" keeps
        /// only fees the user can act on now, "2" keeps audited fees the user has already handled,
        /// and anything else keeps every fee and joins any unfinished workflow. PiliangAudit calls
        /// this with isAll empty, once with type 1 and once with type 2.
        /// </summary>
        public static List<MsChFee> GetDataList(string bsno, int type, string optype, string isAll, string condition, string userid, string username, string companyid)
        {
            // The visibility predicate is worked out before the SQL is built and is appended last.
            // With no matching authority row it falls back to fees whose ENTEROPERATOR is userid.
            String rangstr = Chfee_AuditDAL.GetRangDAStr(type, optype, userid, username, companyid);
            // These defaults apply when optype matches none of the branches below. opstrCode
            // carries the modification workflow codes that ShenModify starts, and opstrCode2
            // carries the submit workflow codes that SubmitAudit starts; isAll "1" accepts a step
            // under either one.
            string opstrCode = "FeeModifyAudit";
            string opstrCode2 = "FeeRecvPayAudit";
            // The comparisons here use lower-case optype values, while SubmitAudit, CancelAudit,
            // ShenModify, ShenDelete and CancelShen test capitalised forms such as "op_Seae".
            // Because == is case-sensitive, each caller must pass the casing that the called
            // method expects.
            if (optype == "op_seae")
            {
                opstrCode = "FeeModifyAudit";
                opstrCode2 = "FeeRecvPayAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
                opstrCode2 = "FeeZenmerioRecvPayAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeModify";
                opstrCode2 = "AireFeeAudit";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeModify";
                opstrCode2 = "AiriFeeAudit";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeModify";
                opstrCode2 = "ApplyFeeAudit";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeModify";
                opstrCode2 = "BulkFeeAudit";
            }
            // "tValreRelPcHead" shares the op_other codes in every method of this class, so both
            // values resolve to the same workflows.
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
                opstrCode2 = "FeeOpOpOtherRecvPayAudit";
            }

            // Each branch tests its own literal, so for any given optype only the railway
            // assignments apply and the two variables stay a matching pair.
            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
                opstrCode2 = "RailwayFeeAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
                opstrCode2 = "RailwayFeeAudit";
            }

            // The column list must include every name that SetData reads, including the aliases
            // FeeStatus_Ref, OpName, Auditoperatorref and IsAudit. If one is dropped, the reader's
            // indexer throws during mapping.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,ch_fee.BsNo,FeeStatus,");
            // Correlated lookups turn the FeeStatus and FeeType codes into names from
            // tSysEnumValue for LangId 0. A code with no enum row yields NULL, which SetData reads
            // as an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("FeeDescription,CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,Quantity,TaxRate,TaxUnitPrice,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,ch_fee.Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen");
            // OpName and Auditoperatorref turn user GIDs into [user] display names. SetData stores
            // Auditoperatorref into Auditoperator, so the model holds the name, not the GID.
            strSql.Append(",(select ShowName from [user] where GID=ch_fee.EnteroPerator) as OpName");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            strSql.Append(",ChequeNum,WmsOutBsNo,LineNum");
            strSql.Append(",(select showname from [user] where gid=ch_fee.Auditoperator) Auditoperatorref ");

            if (isAll == "1")
            {
                // Mode "1": IsAudit is whatever dbo.GetUsingStep returns for this user at the
                // workflow's current step.
                strSql.Append(",dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + SqlText(userid) + "',wu.stepno) as IsAudit ");
                // This is written as a left join, but the WHERE clause below tests wu columns. A
                // fee with no workflow_using row therefore compares NULL and drops out.
                strSql.Append(" from ch_fee left join workflow_using wu on wu.bsno=ch_fee.GID ");
                strSql.Append(" where ch_fee.bsno='" + SqlText(bsno) + "' ");
                // When type is 0 nothing is appended, so both fee types come back in one list.
                if (type != 0) strSql.Append(" and ch_fee.FeeType=" + type);
                // A fee is kept only when GetUsingStep is positive for the user and the workflow
                // is this fee's under either the submit code or the modify code. Plain submissions
                // and modify/delete applications therefore both appear.
                strSql.Append(" and dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + SqlText(userid) + "',wu.stepno)>0 and (wu.WORKFLOWID=dbo.[GetBSNOWorkFlowID]('" + opstrCode2 + "',ch_fee.GID) or wu.WORKFLOWID=dbo.[GetBSNOWorkFlowID]('" + opstrCode + "',ch_fee.GID)) ");
            }
            else if (isAll == "2")
            {
                // Mode "2": IsAudit is the constant 0, so PiliangAudit would skip these rows. The
                // filter keeps FeeStatus 0 fees whose GID appears as a billno in workflow_do with
                // this user as auditor.
                strSql.Append(",0 as IsAudit ");
                strSql.Append(" from ch_fee  ");
                strSql.Append(" where ch_fee.bsno='" + SqlText(bsno) + "' ");
                if (type != 0) strSql.Append(" and ch_fee.FeeType=" + type);
                strSql.Append(" and ch_fee.FeeStatus=0 AND ch_fee.GID IN (select distinct billno from workflow_do where auditor='" + SqlText(userid) + "' ) ");
            }
            else
            {
                // Default mode: IsAudit is worked out the same way, but the join only admits
                // workflows with FINISHED=0. Fees with no open workflow are still returned, with a
                // NULL IsAudit.
                strSql.Append(",dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + SqlText(userid) + "',wu.stepno) as IsAudit ");
                strSql.Append(" from ch_fee left join workflow_using wu on wu.bsno=ch_fee.GID and wu.FINISHED=0 ");
                strSql.Append(" where ch_fee.bsno='" + SqlText(bsno) + "' ");
                if (type != 0) strSql.Append(" and ch_fee.FeeType=" + type);
            }
            // condition is a predicate built by the caller and appended after " and ". It must be
            // a complete boolean expression over ch_fee, and over wu as well in every mode except
            // "2".
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            if (!string.IsNullOrEmpty(rangstr))
            {
                strSql.Append(" and " + rangstr);
            }
            // Rows are ordered by sort first and then by LineNum, so lines are grouped by their
            // Sort value and keep their line order within a group.
            strSql.Append(" order by sort,LineNum  ");

            // The whole builder is passed on; SetData runs it as plain text with no parameters.
            return SetData(strSql);
        }

        /// <summary>
        /// Maps each row of GetDataList's query into an MsChFee. Columns that may be NULL are
        /// checked against DBNull and otherwise keep the model's default. The rest are converted
        /// directly: Convert.ToString turns DBNull into an empty string, but Convert.ToDecimal,
        /// ToInt16 and ToDateTime throw on it. The reader is read to the end before the list is
        /// returned.
        /// </summary>
        private static List<MsChFee> SetData(StringBuilder strSql)
        {
            List<MsChFee> records = new List<MsChFee>();

            // Called with no name, CreateDatabase uses the default Enterprise Library connection,
            // so every method here uses that same database.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsChFee m = new MsChFee();
                    m.GId = Convert.ToString(idr["GId"]);
                    m.BsNo = Convert.ToString(idr["BsNo"]);
                    // FeeStatus is read as Int16. The status codes used in this class (0 to 9)
                    // fit, and a NULL status throws.
                    m.FeeStatus = Convert.ToInt16(idr["FeeStatus"]);
                    m.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    m.FeeType = Convert.ToDecimal(idr["FeeType"]);
                    m.FeeName = Convert.ToString(idr["FeeName"]);
                    m.FeeDescription = Convert.ToString(idr["FeeDescription"]);
                    m.CustomerType = Convert.ToString(idr["CustomerType"]);
                    m.CustomerName = Convert.ToString(idr["CustomerName"]);
                    m.Unit = Convert.ToString(idr["Unit"]);
                    // UnitPrice, Quantity, TaxRate, TaxUnitPrice and NoTaxAmount are guarded
                    // against NULL. Amount, just below, is not, so one fee with a NULL Amount
                    // aborts the whole read.
                    if (idr["UnitPrice"] != DBNull.Value)
                        m.UnitPrice = Convert.ToDecimal(idr["UnitPrice"]);
                    if (idr["Quantity"] != DBNull.Value)
                        m.Quantity = Convert.ToDecimal(idr["Quantity"]);
                    if (idr["TaxRate"] != DBNull.Value)
                        m.TaxRate = Convert.ToDecimal(idr["TaxRate"]);
                    if (idr["TaxUnitPrice"] != DBNull.Value)
                        m.TaxUnitPrice = Convert.ToDecimal(idr["TaxUnitPrice"]);
                    if (idr["NoTaxAmount"] != DBNull.Value)
                        m.NoTaxAmount = Convert.ToDecimal(idr["NoTaxAmount"]);
                    m.Amount = Convert.ToDecimal(idr["Amount"]);
                    if (idr["AccTaxRate"] != DBNull.Value)
                        m.AccTaxRate = Convert.ToDecimal(idr["AccTaxRate"]);
                    m.Currency = Convert.ToString(idr["Currency"]);
                    if (idr["ExChangerate"] != DBNull.Value)
                        m.ExChangerate = Convert.ToDecimal(idr["ExChangerate"]);
                    m.Reason = Convert.ToString(idr["Reason"]);
                    m.Remark = Convert.ToString(idr["Remark"]);
                    // Commissionrate, Settlement, OrderAmount, OrderInvoice, AuditStatus and
                    // LineNum are not guarded either, so they must be non-NULL in every returned
                    // row.
                    m.Commissionrate = Convert.ToDecimal(idr["Commissionrate"]);
                    m.Settlement = Convert.ToDecimal(idr["Settlement"]);
                    if (idr["Invoice"] != DBNull.Value)
                        m.Invoice = Convert.ToDecimal(idr["Invoice"]);
                    m.OrderAmount = Convert.ToDecimal(idr["OrderAmount"]);
                    m.OrderInvoice = Convert.ToDecimal(idr["OrderInvoice"]);
                    if (idr["SubmitDate"] != DBNull.Value)
                        m.SubmitDate = Convert.ToDateTime(idr["SubmitDate"]);
                    // Reads the Auditoperatorref alias rather than the Auditoperator column, so
                    // the model holds the auditor's display name.
                    m.Auditoperator = Convert.ToString(idr["Auditoperatorref"]);
                    if (idr["AuditDate"] != DBNull.Value)
                        m.AuditDate = Convert.ToDateTime(idr["AuditDate"]);
                    m.EnteroPerator = Convert.ToString(idr["EnteroPerator"]);
                    m.OpName = Convert.ToString(idr["OpName"]);
                    if (idr["EnterDate"] != DBNull.Value)
                        m.EnterDate = Convert.ToDateTime(idr["EnterDate"]);
                    m.DebitNo = Convert.ToString(idr["DebitNo"]);
                    m.IsDebit = Convert.ToString(idr["IsDebit"]);
                    m.IsOpen = Convert.ToString(idr["IsOpen"]);
                    m.IsAdvancedpay = Convert.ToString(idr["IsAdvancedpay"]);
                    m.Sort = Convert.ToString(idr["Sort"]);
                    m.IsInvoice = Convert.ToString(idr["IsInvoice"]);
                    m.FeeFrt = Convert.ToString(idr["FeeFrt"]);
                    m.IsCrmOrderFee = Convert.ToString(idr["IsCrmOrderFee"]);
                    m.AuditStatus = Convert.ToDecimal(idr["AuditStatus"]);
                    m.InvoiceNum = Convert.ToString(idr["InvoiceNum"]);
                    m.ChequeNum = Convert.ToString(idr["ChequeNum"]);
                    m.WmsOutBsNo = Convert.ToString(idr["WmsOutBsNo"]);
                    m.LineNum = Convert.ToDecimal(idr["LineNum"]);
                    // IsAudit stays unset when the default mode found no open workflow.
                    // PiliangAudit treats that the same as any value other than "0".
                    if (idr["IsAudit"] != DBNull.Value)
                        m.IsAudit = Convert.ToString(idr["IsAudit"]);
                    records.Add(m);
                }
                idr.Close();
            }
            return records;
        }


        /// <summary>
        /// Loads the pending new-value rows of a modify application for one fee (APPLYSTATUS 1,
        /// APPLYTYPE 2, as ShenModify writes them). The rows are shaped like ch_fee rows so that
        /// SetModifyData can reuse the MsChFee mapping. Columns that ch_fee_modify does not have
        /// are filled with constants: zeros, empty strings or NULL.
        /// </summary>
        public static List<MsChFee> GetModifyData(string FeeID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // FeeStatus is the constant 0 and FeeStatus_Ref is empty, so these rows do not carry
            // the fee's real status.
            strSql.Append("GId,BsNo,0 as FeeStatus,");
            strSql.Append(" '' as FeeStatus_Ref");
            // ch_fee_modify keeps the fee type in TYPE and the freight value in FRT. The aliases
            // map them onto the FeeType and FeeFrt names that SetModifyData reads.
            strSql.Append(",TYPE as FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee_modify.TYPE) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append(" '' as FeeDescription,'' as CustomerType,CustomerName,");
            strSql.Append("Unit,UnitPrice,TaxUnitPrice,Quantity,TaxRate,NoTaxAmount,Amount,AccTaxRate,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,0 Settlement,0 Invoice,0 OrderAmount,0 OrderInvoice,null SubmitDate");
            strSql.Append(",'' Auditoperator,null AuditDate,'' EnteroPerator,null EnterDate,'' DebitNo,'' IsDebit,'' IsOpen");
            strSql.Append(",'' as OpName");
            strSql.Append(",'' IsAdvancedpay,0 Sort,'' IsInvoice,Frt FeeFrt,'' IsCrmOrderFee,0 AuditStatus,'' InvoiceNum");
            // IsAudit is NULL, so SetModifyData leaves it unset.
            strSql.Append(",'' ChequeNum,'' WmsOutBsNo,0 LineNum,null IsAudit");
            strSql.Append(" from ch_fee_modify  ");
            // APPLYSTATUS 1 marks an application that has not been decided. AuditShen sets it to
            // 2, AuditBackShen to 3 and CancelShen to 7, after which this query no longer returns
            // it.
            strSql.Append(" where APPLYSTATUS=1 AND APPLYTYPE=2 AND FEEID='" + SqlText(FeeID) + "'");

            return SetModifyData(strSql);
        }

        /// <summary>
        /// Lists business bills from v_op_bill with lock text, receivable and payable fee-status
        /// summaries, and the latest STTYPE '2' op_status entry. The visibility predicate from
        /// GetListRangDAStr is joined to strCondition with AND, or used alone when strCondition is
        /// empty. sort goes through DatasetSort.Getsortstring, and when that gives nothing the list
        /// is ordered by ETD and then MBLNO.
        /// </summary>
        public static List<MsOpBill> GetBillDataList(string strCondition, string userid, string username, string companyid, string sort = null, bool all = false)
        {
            StringBuilder strSql = new StringBuilder();
            // "index" selects the department branch of GetListRangDAStr when VISIBLERANGE is "2";
            // any other tb value would give a company filter there.
            string rangstr = GetListRangDAStr("index", userid, username, companyid);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Example: strCondition "ETD>'x'" with rangstr "1=2" gives "ETD>'x' and 1=2",
                    // which returns no rows. That is the result for a user with no 'modFeeAudit'
                    // authority row.
                    strCondition = strCondition + " and " + rangstr;
                }
                else
                {
                    strCondition = rangstr;
                }
            }
            strSql.Append("SELECT ");
            strSql.Append(" BSNO,OPLB,OPLBNAME,BSSTATUS,FEESTATUS,ACCDATE,MBLNO,HBLNO,CUSTNO,CUSTOMNO,BSTYPE,OPTYPE,ORDERNO");
            strSql.Append(",CUSTOMERNAME");
            strSql.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            strSql.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            strSql.Append(",DOC,SALE,ENTERP,BSSOURCE,BSSOURCEDETAIL,CUSTOMSNUM,CNTRTOTAL");
            // Only status 1 maps to the first literal; 0, NULL and any other value map to the
            // second.
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF");
            // The two database functions return encoded status strings, which SetBillData decodes
            // into display text with getfeestatus.
            strSql.Append(",dbo.F_GetBillDrFeeStatus(v_op_bill.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(v_op_bill.BSNO) CRFEESTATUS");
            // The subquery takes the single newest STTYPE '2' op_status row, by COMPTIME and then
            // INPUTTIME. It joins that row's STATUS to COMPTIME in CONVERT style 20 (yyyy-mm-dd
            // hh:mi:ss). SubmitAuditNew and piliangSubmitAudit insert rows of this type. A NULL
            // COMPTIME makes the joined text NULL.
            strSql.Append(",(SELECT TOP 1 STATUS+' '+ CONVERT(varchar(100),COMPTIME, 20) FROM OP_STATUS WHERE BSNO=v_op_bill.BSNO AND STTYPE='2' ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            strSql.Append(" from v_op_bill ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The sort argument is not added directly; it goes through DatasetSort.Getsortstring,
            // and only a non-empty result is placed after "order by".
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by ETD,MBLNO");
            }

            return SetBillData(strSql);
        }

        /// <summary>
        /// Maps v_op_bill rows to MsOpBill and decodes the DR and CR status strings with
        /// getfeestatus. ETD and CUSTOMSNUM are checked for NULL. BSSTATUS and FEESTATUS go through
        /// Convert.ToBoolean, so a NULL in either throws.
        /// </summary>
        private static List<MsOpBill> SetBillData(StringBuilder strSql)
        {
            List<MsOpBill> records = new List<MsOpBill>();

            Database db = DatabaseFactory.CreateDatabase();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.CommandText = strSql.ToString();
            // CommandTimeout is measured in seconds, so 120000 lets the query run for about 33
            // hours before the provider stops it.
            cmd.CommandTimeout = 120000;
            // The SqlCommand is created with no connection; db.ExecuteReader attaches one from the
            // configured database before running it.
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                while (idr.Read())
                {
                    MsOpBill m = new MsOpBill();
                    m.BSNO = Convert.ToString(idr["BSNO"]);
                    if (idr["ETD"] != DBNull.Value)
                        m.ETD = Convert.ToString(idr["ETD"]);
                    m.ACCDATE = Convert.ToString(idr["ACCDATE"]);
                    m.OPLB = Convert.ToString(idr["OPLB"]);
                    m.OPLBNAME = Convert.ToString(idr["OPLBNAME"]);
                    m.BSTYPE = Convert.ToString(idr["BSTYPE"]);
                    m.OPTYPE = Convert.ToString(idr["OPTYPE"]);
                    m.MBLNO = Convert.ToString(idr["MBLNO"]);
                    m.HBLNO = Convert.ToString(idr["HBLNO"]);
                    m.CUSTNO = Convert.ToString(idr["CUSTNO"]);
                    m.CUSTOMNO = Convert.ToString(idr["CUSTOMNO"]);
                    m.ORDERNO = Convert.ToString(idr["ORDERNO"]);
                    m.CUSTOMERNAME = Convert.ToString(idr["CUSTOMERNAME"]);
                    m.VESSEL = Convert.ToString(idr["VESSEL"]);
                    m.VOYNO = Convert.ToString(idr["VOYNO"]);
                    m.PORTLOAD = Convert.ToString(idr["PORTLOAD"]);
                    m.PORTDISCHARGE = Convert.ToString(idr["PORTDISCHARGE"]);
                    m.INPUTBY = Convert.ToString(idr["INPUTBY"]);
                    m.OP = Convert.ToString(idr["OP"]);
                    m.CUSTSERVICE = Convert.ToString(idr["CUSTSERVICE"]);
                    m.DOC = Convert.ToString(idr["DOC"]);
                    m.SALE = Convert.ToString(idr["SALE"]);
                    m.ENTERP = Convert.ToString(idr["ENTERP"]);
                    m.BSSOURCE = Convert.ToString(idr["BSSOURCE"]);
                    m.BSSOURCEDETAIL = Convert.ToString(idr["BSSOURCEDETAIL"]);
                    if (idr["CUSTOMSNUM"] != DBNull.Value)
                        m.CUSTOMSNUM = Convert.ToInt16(idr["CUSTOMSNUM"]);
                    // BSSTATUS and FEESTATUS become booleans here; their text forms, read next,
                    // come from the CASE columns of the query.
                    m.BSSTATUS = Convert.ToBoolean(idr["BSSTATUS"]);
                    m.FEESTATUS = Convert.ToBoolean(idr["FEESTATUS"]);
                    m.BSSTATUSREF = Convert.ToString(idr["BSSTATUSREF"]);
                    m.FEESTATUSREF = Convert.ToString(idr["FEESTATUSREF"]);
                    // Example: a DR status string "0:" becomes the fully-audited text, and "0:2:"
                    // becomes the partially-audited text.
                    m.DRFEESTATUS = getfeestatus(Convert.ToString(idr["DRFEESTATUS"]));
                    m.CRFEESTATUS = getfeestatus(Convert.ToString(idr["CRFEESTATUS"]));
                    m.CNTRTOTAL = Convert.ToString(idr["CNTRTOTAL"]);
                    m.OPSTATUS = Convert.ToString(idr["OPSTATUS"]);

                    records.Add(m);
                }
                idr.Close();
            }
            return records;
        }

        /// <summary>
        /// Turns an encoded status string into display text, using the codes listed in the comment
        /// below. It first tries exact matches of a single code followed by a colon, and gives an
        /// empty string its own text. Only then do substring tests for "9:", "0:" and "2:" run, in
        /// that order, to describe mixed sets. Anything else returns an empty string. A null
        /// argument fails every equality test and then throws at the first IndexOf. SetBillData
        /// passes Convert.ToString output, which is never null.
        /// </summary>
        public static string getfeestatus(string feestatusint)
        {
            string returnstr = "";
            //0 审核状态， 1 录入状态， 2 提交审核,8 ,部分结算,9 完成 "3" '申请修改 '4 申请删除,6,驳回提交 7 驳回申请
            if (feestatusint == "0:")
            {
                return "审核通过";
            }
            else if (feestatusint == "1:")
            {
                return "录入状态";
            }
            else if (feestatusint == "2:")
            {
                return "提交审核";
            }
            else if (feestatusint == "8:")
            {
                return "部分结算";
            }
            else if (feestatusint == "9:")
            {
                return "结算完毕";
            }
            else if (feestatusint == "")
            {
                return "未录入";
            }
            else if (feestatusint == "3:")
            {
                return "申请修改";
            }
            else if (feestatusint == "4:")
            {
                return "申请删除";
            }
            else if (feestatusint == "6:")
            {
                return "驳回提交";
            }
            else if (feestatusint == "7:")
            {
                return "驳回申请";
            }
            else if (feestatusint.IndexOf("9:") > -1)
            {
                return "部分结算";
            }
            else if (feestatusint.IndexOf("0:") > -1)
            {
                return "部分审核";
            }
            else if (feestatusint.IndexOf("2:") > -1)
            {
                return "部分提交";
            }

            // Reached for strings such as "5:" or "1:6:" that pass none of the tests, so the bill
            // list shows an empty status.
            return returnstr;

        }

        /// <summary>
        /// Reads fee_gain rows, which hold per-bill receivable, payable and profit totals, into
        /// MsChFeeGain. strCondition is placed after WHERE when it is not blank. It must not be
        /// null, because Trim is called on it first.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsChFee.MsChFeeGain> GetDataGainList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,RMBDR,");
            strSql.Append("RMBCR,USDDR,USDCR,");
            strSql.Append("OTDR,OTCR,DRTTL,CRTTL,RMBPROFIT,USDPROFIT,OTPROFIT,TTLPROFIT");
            strSql.Append(",CREATETIME,CREATEUSER");
            strSql.Append(" from fee_gain  ");

            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            return SetGainData(strSql);
        }

        /// <summary>
        /// Maps fee_gain rows, storing DRTTL and CRTTL into TTLDR and TTLCR. Every amount column is
        /// converted without a DBNull check, so all of them must be non-NULL; only CREATETIME may
        /// be NULL.
        /// </summary>
        private static List<MsChFeeGain> SetGainData(StringBuilder strSql)
        {
            List<MsChFeeGain> records = new List<MsChFeeGain>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsChFeeGain m = new MsChFeeGain();
                    m.GId = Convert.ToString(idr["GId"]);
                    m.BsNo = Convert.ToString(idr["BsNo"]);
                    m.RMBDR = Convert.ToDecimal(idr["RMBDR"]);
                    m.RMBCR = Convert.ToDecimal(idr["RMBCR"]);
                    m.USDDR = Convert.ToDecimal(idr["USDDR"]);
                    m.USDCR = Convert.ToDecimal(idr["USDCR"]);
                    m.OTDR = Convert.ToDecimal(idr["OTDR"]);
                    m.OTCR = Convert.ToDecimal(idr["OTCR"]);
                    m.TTLDR = Convert.ToDecimal(idr["DRTTL"]);
                    m.TTLCR = Convert.ToDecimal(idr["CRTTL"]);
                    m.RMBPROFIT = Convert.ToDecimal(idr["RMBPROFIT"]);
                    m.USDPROFIT = Convert.ToDecimal(idr["USDPROFIT"]);
                    m.OTPROFIT = Convert.ToDecimal(idr["OTPROFIT"]);
                    m.TTLPROFIT = Convert.ToDecimal(idr["TTLPROFIT"]);
                    m.CREATEUSER = Convert.ToString(idr["CREATEUSER"]);
                    if (idr["CREATETIME"] != DBNull.Value)
                        m.CREATETIME = Convert.ToDateTime(idr["CREATETIME"]);
                    records.Add(m);
                }
                idr.Close();
            }
            return records;
        }
        /// <summary>
        /// Submits comma-separated fee GIDs for audit. For each fee it starts the submit workflow
        /// for optype. If WorkFlowDAL reports the started step as the last one, the fee goes
        /// straight to status 0; otherwise it goes to 2. The first failed start rolls back the
        /// status updates made so far through the transaction and returns failure, and later GIDs
        /// are not touched.
        /// </summary>
        public static HcUtility.Comm.DBResult SubmitAudit(string optype, string USERID, string bill)//提交审核
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // optype is matched in capitalised form here ("op_Seae"), except op_other,
            // tValreRelPcHead and op_railway, which are lower-case. Any value that matches nothing
            // keeps this default code.
            string opstrCode = "FeeRecvPayAudit";
            if (optype == "op_Seae")
            {
                opstrCode = "FeeRecvPayAudit";
            }
            if (optype == "op_Zenmerio")
            {
                opstrCode = "FeeZenmerioRecvPayAudit";
            }
            if (optype == "op_Aire")
            {
                opstrCode = "AireFeeAudit";
            }
            if (optype == "op_Airi")
            {
                opstrCode = "AiriFeeAudit";
            }
            if (optype == "op_Apply")
            {
                opstrCode = "ApplyFeeAudit";
            }
            if (optype == "op_Bulk")
            {
                opstrCode = "BulkFeeAudit";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOpOtherRecvPayAudit";
            }
            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeAudit";
            }
            // An empty bill gives one empty GID, and a trailing comma adds another empty one; each
            // is still passed to WorkFlowStart.
            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Only the commands given this transaction take part in it; the WorkFlowDAL calls
                // are not passed a transaction.
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        Resultmb r = WorkFlowDAL.WorkFlowStart(opstrCode, fee_Id, USERID);
                        if (r.Success)
                        {
                            string sqlstring = "";
                            // islast tells whether any approver is left. If none is, the fee is
                            // treated as audited (0) at once; otherwise it waits as submitted (2)
                            // for Audit.
                            if (r.islast)
                            {
                                sqlstring = "update ch_fee set FEESTATUS=0 where GID=@GID";
                            }
                            else
                            {
                                sqlstring = "update ch_fee set FEESTATUS=2 where GID=@GID";
                            }
                            DbCommand deleteMbsCmd = db.GetSqlStringCommand(sqlstring);
                            deleteMbsCmd.Parameters.Clear();
                            db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                            db.ExecuteNonQuery(deleteMbsCmd, transaction);
                        }
                        else
                        {
                            // The rollback undoes the status updates already made for earlier fees
                            // in this call, and the using block then closes the connection.
                            transaction.Rollback();
                            result.Success = false;
                            result.Message = "提交审核错误!";
                            return result;
                        }
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "提交审核成功";
                    transaction.Commit();
                }
                catch
                {
                    // Any exception, including one from inside WorkFlowDAL, ends up here. The
                    // caller sees only the generic failure message and the exception's details are
                    // lost.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Submits a list of MsChFee models and can skip the workflow. When system parameter
        /// BLSTLAUTOAUDIT is "1" and the fee's customer, found by short name, has STLNAME equal to
        /// the settlement literal, the fee is set to 0 with no workflow. Otherwise each fee follows
        /// the same steps as in SubmitAudit. When isbl is true, one op_status row is written for
        /// the last fee's BsNo before the commit.
        /// </summary>
        public static HcUtility.Comm.DBResult SubmitAuditNew(string optype, string USERID, List<CalbeRo.MvcShipping.Models.MsChFee.MsChFee> billList, bool isbl = false)//提交审核
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // "1" is only a starting value: the loop replaces it with each fee's BsNo. With an
            // empty billList and isbl true, the status row is therefore written against "1".
            string bsno = "1";//此处随便赋值1
            // Set to true at the start so that the isbl branch sees success; every failure path
            // returns before reaching that branch.
            result.Success = true;
            string opstrCode = "FeeRecvPayAudit";
            if (optype == "op_Seae")
            {
                opstrCode = "FeeRecvPayAudit";
            }
            if (optype == "op_Zenmerio")
            {
                opstrCode = "FeeZenmerioRecvPayAudit";
            }
            if (optype == "op_Aire")
            {
                opstrCode = "AireFeeAudit";
            }
            if (optype == "op_Airi")
            {
                opstrCode = "AiriFeeAudit";
            }
            if (optype == "op_Apply")
            {
                opstrCode = "ApplyFeeAudit";
            }
            if (optype == "op_Bulk")
            {
                opstrCode = "BulkFeeAudit";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOpOtherRecvPayAudit";
            }
            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeAudit";
            }

            // The parameter is read once per call, outside the transaction, and reused for every
            // fee in the list.
            SysParamSet m = CalbeRo.MvcShipping.DAL.MsSysParamSet.MsSysParamSetDAL.GetData("PARAMNAME='BLSTLAUTOAUDIT'");
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {

                    foreach (MsChFee fee in billList)
                    {
                        bool isauto = false;
                        bsno = fee.BsNo;
                        if (m.PARAMVALUE == "1")
                        {
                            // CustomerName has its quotes doubled and is matched against
                            // SHORTNAME. One client query runs per fee while the parameter is on.
                            MsClient c = MsInfoClientDAL.GetData("SHORTNAME='" + SqlText(fee.CustomerName) + "'");
                            if (c.STLNAME == "票结")
                                isauto = true;
                        }
                        // The auto path never calls WorkFlowDAL and cannot report failure, so only
                        // the workflow path can abort the batch.
                        if (isauto)
                        {
                            string sqlstring = "update ch_fee set FEESTATUS=0 where GID=@GID";
                            DbCommand deleteMbsCmd = db.GetSqlStringCommand(sqlstring);
                            deleteMbsCmd.Parameters.Clear();
                            db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee.GId);
                            db.ExecuteNonQuery(deleteMbsCmd, transaction);
                        }
                        else
                        {
                            // This branch does the same per-fee work as SubmitAudit's loop, using
                            // the model's GId.
                            Resultmb r = WorkFlowDAL.WorkFlowStart(opstrCode, fee.GId, USERID);
                            if (r.Success)
                            {
                                string sqlstring = "";
                                if (r.islast)
                                {
                                    sqlstring = "update ch_fee set FEESTATUS=0 where GID=@GID";
                                }
                                else
                                {
                                    sqlstring = "update ch_fee set FEESTATUS=2 where GID=@GID";
                                }
                                DbCommand deleteMbsCmd = db.GetSqlStringCommand(sqlstring);
                                deleteMbsCmd.Parameters.Clear();
                                db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee.GId);
                                db.ExecuteNonQuery(deleteMbsCmd, transaction);
                            }
                            else
                            {
                                // The rollback undoes the status changes for fees already handled
                                // in this batch, including auto-audited ones, and no op_status row
                                // is written.
                                transaction.Rollback();
                                result.Success = false;
                                result.Message = "提交审核错误!";
                                return result;
                            }
                        }
                    }
                    // Adds a progress entry of STTYPE '2', which GetBillDataList then shows in its
                    // OPSTATUS column.
                    if (isbl)
                    {
                        if (result.Success)//添加业务操作记录
                        {
                            // COMPTIME and INPUTTIME get the same timestamp text taken on the
                            // application side, BSNO is passed as a parameter, and ISCOMP is fixed
                            // at 1.
                            DbCommand dc = db.GetSqlStringCommand("insert into op_status(ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,INPUTTIME,STTYPE) values(NEWID(),@BSNO,'费用提交',1,'" + DateTime.Now.ToString() + "','" + DateTime.Now.ToString() + "','2')");
                            db.AddInParameter(dc, "@BSNO", DbType.String, bsno ?? "");
                            db.ExecuteNonQuery(dc, transaction);
                        }
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "提交审核成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Submits in bulk every status-1 fee of the bills selected by the bsnos predicate. Fees
        /// with no customer, fee name or currency, or with a zero exchange rate, are skipped
        /// without notice and stay at 1; GetErrorFeeMbl reports such bills. Complete fees follow
        /// SubmitAuditNew's auto-audit rule or start the submit workflow, and on a last step the
        /// auditor and audit time are stamped as well. feetype 1 or 2 limits the run to that type.
        /// Any other value takes both types, each under its own visibility filter, and also writes
        /// op_status rows.
        /// </summary>
        public static HcUtility.Comm.DBResult piliangSubmitAudit(string optype, string bsnos, int feetype, string userid, string username, string companyid)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeRecvPayAudit";
            if (optype == "op_seae")
            {
                opstrCode = "FeeRecvPayAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioRecvPayAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeAudit";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeAudit";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeAudit";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeAudit";
            }

            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOpOtherRecvPayAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeAudit";
            }

            SysParamSet m = CalbeRo.MvcShipping.DAL.MsSysParamSet.MsSysParamSetDAL.GetData("PARAMNAME='BLSTLAUTOAUDIT'");
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    StringBuilder strSql = new StringBuilder();
                    // bsnos is added after " and " as a predicate and is used again against
                    // v_op_bill further down. It may therefore only use columns that both sources
                    // have, such as bsno.
                    strSql.Append("SELECT GId,CustomerName,FeeName,Currency,ExChangerate from ch_fee where FEESTATUS=1 and " + bsnos);

                    if (feetype == 1)
                    {
                        strSql.Append(" and FEETYPE=1 ");
                        string rangstr = GetRangDAStr(feetype, optype, userid, username, companyid);
                        if (!string.IsNullOrEmpty(rangstr))
                        {
                            strSql.Append(" and " + rangstr);
                        }
                    }
                    else if (feetype == 2)
                    {
                        strSql.Append(" and FEETYPE=2 ");
                        string rangstr = GetRangDAStr(feetype, optype, userid, username, companyid);
                        if (!string.IsNullOrEmpty(rangstr))
                        {
                            strSql.Append(" and " + rangstr);
                        }
                    }
                    else
                    {
                        // Receivable (1) and payable (2) fees use different authority modules, so
                        // each side gets its own range inside an OR, as ((FEETYPE=1 and r1) or
                        // (FEETYPE=2 and r2)).
                        string rangstr = GetRangDAStr(1, optype, userid, username, companyid);
                        string rangstr1 = GetRangDAStr(2, optype, userid, username, companyid);
                        strSql.Append(" and ((FEETYPE=1 ");
                        if (!string.IsNullOrEmpty(rangstr))
                        {
                            strSql.Append(" and " + rangstr);
                        }
                        strSql.Append(" ) or (FEETYPE=2 ");
                        if (!string.IsNullOrEmpty(rangstr1))
                        {
                            strSql.Append(" and " + rangstr1);
                        }
                        strSql.Append(" )) ");
                    }

                    // Each row is handled while this reader is still open. The updates run on the
                    // transaction's connection, not on the reader's.
                    using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
                    {
                        while (idr.Read())
                        {
                            string fee_Id = Convert.ToString(idr["GId"]);
                            string customer = Convert.ToString(idr["CustomerName"]);
                            string feename = Convert.ToString(idr["FeeName"]);
                            string currency = Convert.ToString(idr["Currency"]);
                            // A NULL rate becomes 0, so the check below counts it as missing.
                            decimal erate = 0;
                            if (idr["ExChangerate"] != DBNull.Value)
                                erate = Convert.ToDecimal(idr["ExChangerate"]);
                            else
                                erate = 0;
                            // Example: a fee with customer, name and currency set but a NULL
                            // ExChangerate gets erate 0 and is skipped. It stays at status 1 and
                            // the batch goes on.
                            if (customer == "" || feename == "" || currency == "" || erate == 0)
                            {
                                continue;
                            }
                            bool isauto = false;
                            if (m.PARAMVALUE == "1")
                            {
                                MsClient c = MsInfoClientDAL.GetData("SHORTNAME='" + SqlText(customer) + "'");
                                if (c.STLNAME == "票结")
                                    isauto = true;
                            }
                            if (isauto)
                            {
                                string sqlstring = "update ch_fee set FEESTATUS=0 where GID=@GID";
                                DbCommand deleteMbsCmd = db.GetSqlStringCommand(sqlstring);
                                deleteMbsCmd.Parameters.Clear();
                                db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                                db.ExecuteNonQuery(deleteMbsCmd, transaction);
                            }
                            else
                            {
                                Resultmb r = WorkFlowDAL.WorkFlowStart(opstrCode, fee_Id, userid);
                                if (r.Success)
                                {
                                    string sqlstring = "";
                                    bool setAuditor = false;
                                    if (r.islast)
                                    {
                                        // Only the last-step branch stamps the auditor, since no
                                        // later approver will. The date is written into the SQL as
                                        // yyyy-MM-dd HH:mm:ss text, while the auditor is passed as
                                        // a parameter.
                                        sqlstring = "update ch_fee set FEESTATUS=0,AUDITOPERATOR=@AUDITOPERATOR,AUDITDATE='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where GID=@GID";
                                        setAuditor = true;
                                    }
                                    else
                                    {
                                        sqlstring = "update ch_fee set FEESTATUS=2 where GID=@GID";
                                    }
                                    DbCommand deleteMbsCmd = db.GetSqlStringCommand(sqlstring);
                                    deleteMbsCmd.Parameters.Clear();
                                    // The parameter is added only when the chosen SQL contains
                                    // @AUDITOPERATOR, so the parameter list matches the statement
                                    // being run.
                                    if (setAuditor)
                                        db.AddInParameter(deleteMbsCmd, "@AUDITOPERATOR", DbType.String, userid ?? "");
                                    db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                                    db.ExecuteNonQuery(deleteMbsCmd, transaction);
                                }
                                else
                                {
                                    // The rollback undoes every status change in this batch so
                                    // far, including those for auto-audited fees, and the
                                    // op_status rows below are never written.
                                    transaction.Rollback();
                                    result.Success = false;
                                    result.Message = "提交审核错误!";
                                    return result;
                                }
                            }
                        }
                    }
                    // op_status rows are written only for a combined submission, one for each
                    // v_op_bill row matching bsnos, even if every fee of that bill was skipped.
                    if (feetype == 0)
                    {
                        //添加业务操作记录
                        DbCommand dc = db.GetSqlStringCommand("insert into op_status(ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,INPUTTIME,STTYPE) select NEWID(),bsno,'费用提交',1,getdate(),getdate(),'2'  from v_op_bill where " + bsnos);
                        db.ExecuteNonQuery(dc, transaction);
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "提交审核成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }



        /// <summary>
        /// Checks, before a bulk submission, which bills still have status-1 fees with an empty
        /// customer, fee name or currency, or a zero exchange rate. It uses the same feetype and
        /// visibility rules as piliangSubmitAudit. If any such bills exist it returns Success false
        /// with their MBLNOs in the message; otherwise it returns Success true. It changes no data.
        /// </summary>
        public static HcUtility.Comm.DBResult GetErrorFeeMbl(string optype, string bsnos, int feetype, string userid, string username, string companyid)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            string errmbl = "";
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // No command takes part in this transaction, so committing it changes nothing.
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    StringBuilder strSql = new StringBuilder();

                    // Here bsnos comes straight after the closing parenthesis with no connector,
                    // so it must start with its own " and ...". In piliangSubmitAudit the argument
                    // of the same name is preceded by " and ".
                    strSql.Append("SELECT MBLNO FROM V_OP_BILL WHERE BSNO IN (SELECT distinct BSNO from ch_fee where FEESTATUS=1 and (CustomerName='' or FeeName='' or ExChangerate=0 or Currency='')" + bsnos);

                    if (feetype == 1)
                    {
                        strSql.Append(" and FEETYPE=1 ");
                        string rangstr = GetRangDAStr(feetype, optype, userid, username, companyid);
                        if (!string.IsNullOrEmpty(rangstr))
                        {
                            strSql.Append(" and " + rangstr);
                        }
                    }
                    else if (feetype == 2)
                    {
                        strSql.Append(" and FEETYPE=2 ");
                        string rangstr = GetRangDAStr(feetype, optype, userid, username, companyid);
                        if (!string.IsNullOrEmpty(rangstr))
                        {
                            strSql.Append(" and " + rangstr);
                        }
                    }
                    else
                    {
                        string rangstr = GetRangDAStr(1, optype, userid, username, companyid);
                        string rangstr1 = GetRangDAStr(2, optype, userid, username, companyid);
                        strSql.Append(" and ((FEETYPE=1 ");
                        if (!string.IsNullOrEmpty(rangstr))
                        {
                            strSql.Append(" and " + rangstr);
                        }
                        strSql.Append(" ) or (FEETYPE=2 ");
                        if (!string.IsNullOrEmpty(rangstr1))
                        {
                            strSql.Append(" and " + rangstr1);
                        }
                        strSql.Append(" )) ");
                    }
                    // Closes the IN ( subquery opened above, after the feetype and range
                    // conditions.
                    strSql.Append(" ) ");

                    using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
                    {
                        while (idr.Read())
                        {
                            string mbl = Convert.ToString(idr["MBLNO"]);
                            // Each MBLNO is followed by a comma, so bills "A" and "B" give "A,B,"
                            // in the message. A bill with a NULL MBLNO adds just ",".
                            errmbl = errmbl + mbl + ",";
                        }
                    }
                    if (errmbl != "")
                    {
                        result = new HcUtility.Comm.DBResult();
                        result.Success = false;
                        result.Message = "提单号:" + errmbl + " 费用录入不完整,请先检查费用录入情况，在批量提交！";
                    }
                    else
                    {
                        result = new HcUtility.Comm.DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }

                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Withdraws submitted fees. For each comma-separated GID it resets the submit workflow
        /// and, if that succeeds, puts the fee back to status 1 with the auditor and audit date
        /// cleared. The first failed reset rolls back and returns. optype casing follows
        /// SubmitAudit.
        /// </summary>
        public static HcUtility.Comm.DBResult CancelAudit(string optype, string USERID, string bill)//取消提交审核
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeRecvPayAudit";
            if (optype == "op_Seae")
            {
                opstrCode = "FeeRecvPayAudit";
            }

            if (optype == "op_Zenmerio")
            {
                opstrCode = "FeeZenmerioRecvPayAudit";
            }

            if (optype == "op_Aire")
            {
                opstrCode = "AireFeeAudit";
            }

            if (optype == "op_Airi")
            {
                opstrCode = "AiriFeeAudit";
            }

            if (optype == "op_Apply")
            {
                opstrCode = "ApplyFeeAudit";
            }

            if (optype == "op_Bulk")
            {
                opstrCode = "BulkFeeAudit";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOpOtherRecvPayAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeAudit";
            }

            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        // The reset uses the same submit code that SubmitAudit started, so it
                        // targets that workflow.
                        Resultmb r = WorkFlowDAL.WorkFlowReset(opstrCode, fee_Id, USERID);
                        if (r.Success)
                        {
                            // Clearing AUDITOPERATOR and AUDITDATE removes the stamp left by a
                            // last-step submission or by Audit.
                            DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set FEESTATUS=1,AUDITOPERATOR='',AUDITDATE=null where GID=@GID");
                            deleteMbsCmd.Parameters.Clear();
                            db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                            db.ExecuteNonQuery(deleteMbsCmd, transaction);
                        }
                        else
                        {
                            transaction.Rollback();
                            result.Success = false;
                            result.Message = "撤销提交错误!";
                            return result;
                        }
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "撤销提交成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Approves fees as the given user. For each comma-separated GID it records the user's step
        /// with InsertWorkFlowDo and, if that succeeds, sets status 0 with the user and the current
        /// time as auditor and audit date. optype is matched in lower case. The first failure rolls
        /// back the status updates and returns. PiliangAudit calls this once per fee with a single
        /// GID.
        /// </summary>
        public static HcUtility.Comm.DBResult Audit(string optype, string USERID, string bill)//审核
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeRecvPayAudit";
            if (optype == "op_seae")
            {
                opstrCode = "FeeRecvPayAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioRecvPayAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeAudit";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeAudit";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeAudit";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeAudit";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOpOtherRecvPayAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeAudit";
            }

            // Split gives one GID per comma-separated part; with PiliangAudit's single GID the
            // loop runs once.
            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // The status updates take part in this transaction; InsertWorkFlowDo is not given
                // a transaction argument.
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        Resultmb r = WorkFlowDAL.InsertWorkFlowDo(opstrCode, fee_Id, USERID);
                        if (r.Success)
                        {
                            DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set FEESTATUS=0,AUDITOPERATOR=@AUDITOPERATOR,AUDITDATE=@AUDITDATE where GID=@GID");
                            deleteMbsCmd.Parameters.Clear();
                            db.AddInParameter(deleteMbsCmd, "@AUDITOPERATOR", DbType.String, USERID ?? "");
                            // The audit date is passed as a yyyy-MM-dd HH:mm:ss string parameter,
                            // and the database converts it.
                            db.AddInParameter(deleteMbsCmd, "@AUDITDATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                            db.ExecuteNonQuery(deleteMbsCmd, transaction);
                        }
                        else
                        {
                            // The rollback undoes the earlier status updates of this call, and the
                            // GIDs after this one are not processed.
                            transaction.Rollback();
                            result.Success = false;
                            result.Message = "审核错误!";
                            return result;
                        }
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch
                {
                    // Exceptions from WorkFlowDAL and from the update are handled the same way;
                    // the caller gets only the generic message.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Rejects submitted fees with a reason. For each fee the workflow step is deleted with
        /// DeleteWorkFlowDo. If that succeeds, the fee goes to status 6 with the reason, and a
        /// snapshot row with APPLYTYPE 6 and APPLYSTATUS 1 is added to ch_fee_modify. A failed fee
        /// does not stop the loop: it is counted, and the work done for the other fees is
        /// committed.
        /// </summary>
        public static HcUtility.Comm.DBResult AuditBack(string optype, string USERID, List<MsChFee> billList, string reasean)//批量驳回
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeRecvPayAudit";
            if (optype == "op_seae")
            {
                opstrCode = "FeeRecvPayAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioRecvPayAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeAudit";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeAudit";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeAudit";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeAudit";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOpOtherRecvPayAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeAudit";
            }
            // err counts the fees whose workflow deletion failed and is used in the summary
            // message.
            int err = 0;
            result.Success = true;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // The insert command is built once and reused. Clearing its parameters for
                    // each fee keeps the previous fee's values from being bound again.
                    DbCommand addMbsCmd = db.GetSqlStringCommand("insert into ch_fee_modify (GID,TYPE,APPLYTYPE,REASON,FEEID,BSNO,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,\r\n                                  AMOUNT,CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE,ISADVANCEDPAY,APPLYUSER,APPLYTIME,\r\n                                   APPLYSTATUS,REMARK,GROUPID,TAXRATE,NOTAXAMOUNT,ACCTAXRATE,TAXUNITPRICE) \r\n                                   values (@GID,@TYPE,@APPLYTYPE,@REASON,@FEEID,@BSNO,@FEENAME,@CUSTOMERNAME,@UNIT,@UNITPRICE,@QUANTITY,\r\n                                  @AMOUNT,@CURRENCY,@FRT,@COMMISSIONRATE,@EXCHANGERATE,@ISADVANCEDPAY,@APPLYUSER,@APPLYTIME,\r\n                                   @APPLYSTATUS,@REMARK,@GROUPID,@TAXRATE,@NOTAXAMOUNT,@ACCTAXRATE,@TAXUNITPRICE) ");


                    foreach (MsChFee fee in billList)
                    {
                        // The reason is not passed to DeleteWorkFlowDo; it is stored in
                        // ch_fee.REASON just below.
                        Resultmb r = WorkFlowDAL.DeleteWorkFlowDo(opstrCode, fee.GId, USERID, "");
                        if (r.Success)
                        {
                            // Status 6 marks the fee as rejected, and the snapshot row below
                            // records the fee's values at the time of rejection.
                            DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set FEESTATUS=6,REASON=@REASON where GID=@GID");
                            deleteMbsCmd.Parameters.Clear();
                            db.AddInParameter(deleteMbsCmd, "@REASON", DbType.String, reasean ?? "");
                            db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee.GId);
                            db.ExecuteNonQuery(deleteMbsCmd, transaction);


                            // The row's own GID is also used as its GROUPID, so each rejection
                            // snapshot is a group of one, unlike ShenModify's old/new pair.
                            string id = Guid.NewGuid().ToString();
                            addMbsCmd.Parameters.Clear();
                            db.AddInParameter(addMbsCmd, "@GID", DbType.String, id);
                            db.AddInParameter(addMbsCmd, "@TYPE", DbType.Int16, fee.FeeType);
                            db.AddInParameter(addMbsCmd, "@APPLYTYPE", DbType.Int16, 6);
                            // The rejection reason is written to ch_fee.REASON, while the
                            // snapshot's own REASON and REMARK stay empty.
                            db.AddInParameter(addMbsCmd, "@REASON", DbType.String, "");
                            db.AddInParameter(addMbsCmd, "@FEEID", DbType.String, fee.GId);
                            db.AddInParameter(addMbsCmd, "@BSNO", DbType.String, fee.BsNo);
                            db.AddInParameter(addMbsCmd, "@FEENAME", DbType.String, fee.FeeName);
                            db.AddInParameter(addMbsCmd, "@CUSTOMERNAME", DbType.String, fee.CustomerName);
                            db.AddInParameter(addMbsCmd, "@UNIT", DbType.String, fee.Unit);
                            db.AddInParameter(addMbsCmd, "@UNITPRICE", DbType.Decimal, fee.UnitPrice);
                            db.AddInParameter(addMbsCmd, "@QUANTITY", DbType.Decimal, fee.Quantity);
                            db.AddInParameter(addMbsCmd, "@AMOUNT", DbType.Decimal, fee.Amount);
                            db.AddInParameter(addMbsCmd, "@CURRENCY", DbType.String, fee.Currency);
                            db.AddInParameter(addMbsCmd, "@FRT", DbType.String, fee.FeeFrt);
                            db.AddInParameter(addMbsCmd, "@COMMISSIONRATE", DbType.Decimal, fee.Commissionrate);
                            db.AddInParameter(addMbsCmd, "@EXCHANGERATE", DbType.Decimal, fee.ExChangerate);
                            db.AddInParameter(addMbsCmd, "@ISADVANCEDPAY", DbType.String, fee.IsAdvancedpay);
                            db.AddInParameter(addMbsCmd, "@APPLYUSER", DbType.String, USERID);
                            db.AddInParameter(addMbsCmd, "@APPLYTIME", DbType.String, DateTime.Now.ToString());
                            db.AddInParameter(addMbsCmd, "@APPLYSTATUS", DbType.Int16, 1);
                            db.AddInParameter(addMbsCmd, "@REMARK", DbType.String, "");
                            db.AddInParameter(addMbsCmd, "@GROUPID", DbType.String, id);
                            db.AddInParameter(addMbsCmd, "@TAXRATE", DbType.Decimal, fee.TaxRate);
                            db.AddInParameter(addMbsCmd, "@NOTAXAMOUNT", DbType.Decimal, fee.NoTaxAmount);
                            db.AddInParameter(addMbsCmd, "@ACCTAXRATE", DbType.Decimal, fee.AccTaxRate);
                            db.AddInParameter(addMbsCmd, "@TAXUNITPRICE", DbType.Decimal, fee.TaxUnitPrice);
                            db.ExecuteNonQuery(addMbsCmd, transaction);
                        }
                        else
                        {
                            // Only the last failure's message is kept. With five fees where the
                            // second and fourth fail, err is 2 and the message holds the fourth
                            // fee's text.
                            err++;
                            result.Success = r.Success;
                            result.Message = r.Message;
                        }
                    }
                    // Both branches commit; Success being false here only means that some fee
                    // failed.
                    if (result.Success)
                    {
                        result = new HcUtility.Comm.DBResult();
                        result.Success = true;
                        result.Message = "驳回提交成功";
                        transaction.Commit();
                    }
                    else
                    {
                        // Success is set back to true, so callers see a successful result with the
                        // failure count placed in the message text.
                        result.Success = true;
                        result.Message = "驳回完成,其中" + err.ToString() + "票驳回错误,错误信息" + result.Message;
                        transaction.Commit();
                    }
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "驳回提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps ch_fee_modify rows shaped by GetModifyData into MsChFee. Unlike SetData, it
        /// converts UnitPrice, Quantity and ExChangerate without DBNull checks, so a pending
        /// application with any of these NULL makes the read throw. Auditoperator comes from the
        /// plain column, which GetModifyData fills with an empty constant.
        /// </summary>
        private static List<MsChFee> SetModifyData(StringBuilder strSql)
        {
            List<MsChFee> records = new List<MsChFee>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsChFee m = new MsChFee();
                    m.GId = Convert.ToString(idr["GId"]);
                    m.BsNo = Convert.ToString(idr["BsNo"]);
                    m.FeeStatus = Convert.ToInt16(idr["FeeStatus"]);
                    m.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    m.FeeType = Convert.ToDecimal(idr["FeeType"]);
                    m.FeeName = Convert.ToString(idr["FeeName"]);
                    m.FeeDescription = Convert.ToString(idr["FeeDescription"]);
                    m.CustomerType = Convert.ToString(idr["CustomerType"]);
                    m.CustomerName = Convert.ToString(idr["CustomerName"]);
                    m.Unit = Convert.ToString(idr["Unit"]);
                    m.UnitPrice = Convert.ToDecimal(idr["UnitPrice"]);
                    m.Quantity = Convert.ToDecimal(idr["Quantity"]);
                    if (idr["TaxRate"] != DBNull.Value)
                        m.TaxRate = Convert.ToDecimal(idr["TaxRate"]);
                    if (idr["NoTaxAmount"] != DBNull.Value)
                        m.NoTaxAmount = Convert.ToDecimal(idr["NoTaxAmount"]);
                    m.Amount = Convert.ToDecimal(idr["Amount"]);
                    if (idr["AccTaxRate"] != DBNull.Value)
                        m.AccTaxRate = Convert.ToDecimal(idr["AccTaxRate"]);
                    m.Currency = Convert.ToString(idr["Currency"]);
                    m.ExChangerate = Convert.ToDecimal(idr["ExChangerate"]);
                    m.Reason = Convert.ToString(idr["Reason"]);
                    m.Remark = Convert.ToString(idr["Remark"]);
                    m.Commissionrate = Convert.ToDecimal(idr["Commissionrate"]);
                    m.Settlement = Convert.ToDecimal(idr["Settlement"]);
                    if (idr["Invoice"] != DBNull.Value)
                        m.Invoice = Convert.ToDecimal(idr["Invoice"]);
                    m.OrderAmount = Convert.ToDecimal(idr["OrderAmount"]);
                    m.OrderInvoice = Convert.ToDecimal(idr["OrderInvoice"]);
                    if (idr["SubmitDate"] != DBNull.Value)
                        m.SubmitDate = Convert.ToDateTime(idr["SubmitDate"]);
                    m.Auditoperator = Convert.ToString(idr["Auditoperator"]);
                    if (idr["AuditDate"] != DBNull.Value)
                        m.AuditDate = Convert.ToDateTime(idr["AuditDate"]);
                    m.EnteroPerator = Convert.ToString(idr["EnteroPerator"]);
                    m.OpName = Convert.ToString(idr["OpName"]);
                    if (idr["EnterDate"] != DBNull.Value)
                        m.EnterDate = Convert.ToDateTime(idr["EnterDate"]);
                    m.DebitNo = Convert.ToString(idr["DebitNo"]);
                    m.IsDebit = Convert.ToString(idr["IsDebit"]);
                    m.IsOpen = Convert.ToString(idr["IsOpen"]);
                    m.IsAdvancedpay = Convert.ToString(idr["IsAdvancedpay"]);
                    m.Sort = Convert.ToString(idr["Sort"]);
                    m.IsInvoice = Convert.ToString(idr["IsInvoice"]);
                    m.FeeFrt = Convert.ToString(idr["FeeFrt"]);
                    m.IsCrmOrderFee = Convert.ToString(idr["IsCrmOrderFee"]);
                    m.AuditStatus = Convert.ToDecimal(idr["AuditStatus"]);
                    m.InvoiceNum = Convert.ToString(idr["InvoiceNum"]);
                    m.ChequeNum = Convert.ToString(idr["ChequeNum"]);
                    m.WmsOutBsNo = Convert.ToString(idr["WmsOutBsNo"]);
                    m.LineNum = Convert.ToDecimal(idr["LineNum"]);
                    if (idr["IsAudit"] != DBNull.Value)
                        m.IsAudit = Convert.ToString(idr["IsAudit"]);
                    records.Add(m);
                }
                idr.Close();
            }
            return records;
        }

        /// <summary>
        /// Files a modify application for one fee. In one transaction it writes two ch_fee_modify
        /// rows that share a GROUPID: APPLYTYPE 1 holds OldFee's current values, and APPLYTYPE 2
        /// holds NewFee's proposed values and reason. It then starts the modify workflow for
        /// NewFee.GId and, if that succeeds, puts the fee into status 3. AuditShen later copies the
        /// APPLYTYPE 2 row into ch_fee. OldFee and NewFee must describe the same fee, because the
        /// old row uses OldFee.GId while the workflow and status update use NewFee.GId.
        /// </summary>
        internal static HcUtility.Comm.DBResult ShenModify(MsChFee NewFee, MsChFee OldFee, string userid, string optype, string deptid)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // optype casing follows SubmitAudit (capitalised, except op_other, tValreRelPcHead and
            // op_railway), but the codes are the modify codes that AuditShen and GetDataList's
            // opstrCode also use.
            string opstrCode = "FeeModifyAudit";
            if (optype == "op_Seae")
            {
                opstrCode = "FeeModifyAudit";
            }
            if (optype == "op_Zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
            }
            if (optype == "op_Aire")
            {
                opstrCode = "AireFeeModify";
            }
            if (optype == "op_Airi")
            {
                opstrCode = "AiriFeeModify";
            }
            if (optype == "op_Apply")
            {
                opstrCode = "ApplyFeeModify";
            }
            if (optype == "op_Bulk")
            {
                opstrCode = "BulkFeeModify";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
            }
            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand addMbsCmd = db.GetSqlStringCommand("insert into ch_fee_modify (GID,TYPE,APPLYTYPE,REASON,FEEID,BSNO,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,\r\n                                  AMOUNT,CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE,ISADVANCEDPAY,APPLYUSER,APPLYTIME,\r\n                                   APPLYSTATUS,REMARK,GROUPID,TAXRATE,NOTAXAMOUNT,ACCTAXRATE,TAXUNITPRICE) \r\n                                   values (@GID,@TYPE,@APPLYTYPE,@REASON,@FEEID,@BSNO,@FEENAME,@CUSTOMERNAME,@UNIT,@UNITPRICE,@QUANTITY,\r\n                                  @AMOUNT,@CURRENCY,@FRT,@COMMISSIONRATE,@EXCHANGERATE,@ISADVANCEDPAY,@APPLYUSER,@APPLYTIME,\r\n                                   @APPLYSTATUS,@REMARK,@GROUPID,@TAXRATE,@NOTAXAMOUNT,@ACCTAXRATE,@TAXUNITPRICE) ");

                    // Prepared here but run only after the workflow has started, so a failed start
                    // leaves FEESTATUS as it was.
                    DbCommand updateCmd = db.GetSqlStringCommand("UPDATE CH_FEE SET FEESTATUS=3 WHERE GID=@GID ");

                    string id = Guid.NewGuid().ToString();
                    addMbsCmd.Parameters.Clear();
                    db.AddInParameter(addMbsCmd, "@GID", DbType.String, id);
                    db.AddInParameter(addMbsCmd, "@TYPE", DbType.Int16, OldFee.FeeType);
                    db.AddInParameter(addMbsCmd, "@APPLYTYPE", DbType.Int16, 1);
                    db.AddInParameter(addMbsCmd, "@REASON", DbType.String, "");
                    db.AddInParameter(addMbsCmd, "@FEEID", DbType.String, OldFee.GId);
                    db.AddInParameter(addMbsCmd, "@BSNO", DbType.String, OldFee.BsNo);
                    db.AddInParameter(addMbsCmd, "@FEENAME", DbType.String, OldFee.FeeName);
                    db.AddInParameter(addMbsCmd, "@CUSTOMERNAME", DbType.String, OldFee.CustomerName);
                    db.AddInParameter(addMbsCmd, "@UNIT", DbType.String, OldFee.Unit);
                    db.AddInParameter(addMbsCmd, "@UNITPRICE", DbType.Decimal, OldFee.UnitPrice);
                    db.AddInParameter(addMbsCmd, "@QUANTITY", DbType.Decimal, OldFee.Quantity);
                    db.AddInParameter(addMbsCmd, "@AMOUNT", DbType.Decimal, OldFee.Amount);
                    db.AddInParameter(addMbsCmd, "@CURRENCY", DbType.String, OldFee.Currency);
                    db.AddInParameter(addMbsCmd, "@FRT", DbType.String, OldFee.FeeFrt);
                    db.AddInParameter(addMbsCmd, "@COMMISSIONRATE", DbType.Decimal, OldFee.Commissionrate);
                    db.AddInParameter(addMbsCmd, "@EXCHANGERATE", DbType.Decimal, OldFee.ExChangerate);
                    db.AddInParameter(addMbsCmd, "@ISADVANCEDPAY", DbType.String, OldFee.IsAdvancedpay);
                    db.AddInParameter(addMbsCmd, "@APPLYUSER", DbType.String, userid);
                    db.AddInParameter(addMbsCmd, "@APPLYTIME", DbType.String, DateTime.Now.ToString());
                    db.AddInParameter(addMbsCmd, "@APPLYSTATUS", DbType.Int16, 1);
                    db.AddInParameter(addMbsCmd, "@REMARK", DbType.String, "");
                    db.AddInParameter(addMbsCmd, "@GROUPID", DbType.String, id);
                    db.AddInParameter(addMbsCmd, "@TAXRATE", DbType.Decimal, OldFee.TaxRate);
                    db.AddInParameter(addMbsCmd, "@NOTAXAMOUNT", DbType.Decimal, OldFee.NoTaxAmount);
                    db.AddInParameter(addMbsCmd, "@ACCTAXRATE", DbType.Decimal, OldFee.AccTaxRate);
                    db.AddInParameter(addMbsCmd, "@TAXUNITPRICE", DbType.Decimal, OldFee.TaxUnitPrice);
                    db.ExecuteNonQuery(addMbsCmd, transaction);

                    // The same command is reused for the second row with its parameters cleared
                    // and bound again. The row gets a new GID, but GROUPID repeats id, which links
                    // the old-value and new-value rows.
                    addMbsCmd.Parameters.Clear();
                    db.AddInParameter(addMbsCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                    db.AddInParameter(addMbsCmd, "@TYPE", DbType.Int16, NewFee.FeeType);
                    db.AddInParameter(addMbsCmd, "@APPLYTYPE", DbType.Int16, 2);
                    db.AddInParameter(addMbsCmd, "@REASON", DbType.String, NewFee.Reason);
                    db.AddInParameter(addMbsCmd, "@FEEID", DbType.String, NewFee.GId);
                    db.AddInParameter(addMbsCmd, "@BSNO", DbType.String, NewFee.BsNo);
                    db.AddInParameter(addMbsCmd, "@FEENAME", DbType.String, NewFee.FeeName);
                    db.AddInParameter(addMbsCmd, "@CUSTOMERNAME", DbType.String, NewFee.CustomerName);
                    db.AddInParameter(addMbsCmd, "@UNIT", DbType.String, NewFee.Unit);
                    db.AddInParameter(addMbsCmd, "@UNITPRICE", DbType.Decimal, NewFee.UnitPrice);
                    db.AddInParameter(addMbsCmd, "@QUANTITY", DbType.Decimal, NewFee.Quantity);
                    db.AddInParameter(addMbsCmd, "@AMOUNT", DbType.Decimal, NewFee.Amount);
                    db.AddInParameter(addMbsCmd, "@CURRENCY", DbType.String, NewFee.Currency);
                    db.AddInParameter(addMbsCmd, "@FRT", DbType.String, NewFee.FeeFrt);
                    db.AddInParameter(addMbsCmd, "@COMMISSIONRATE", DbType.Decimal, NewFee.Commissionrate);
                    db.AddInParameter(addMbsCmd, "@EXCHANGERATE", DbType.Decimal, NewFee.ExChangerate);
                    db.AddInParameter(addMbsCmd, "@ISADVANCEDPAY", DbType.String, NewFee.IsAdvancedpay);
                    db.AddInParameter(addMbsCmd, "@APPLYUSER", DbType.String, userid);
                    db.AddInParameter(addMbsCmd, "@APPLYTIME", DbType.String, DateTime.Now.ToString());
                    db.AddInParameter(addMbsCmd, "@APPLYSTATUS", DbType.Int16, 1);
                    db.AddInParameter(addMbsCmd, "@REMARK", DbType.String, "");
                    db.AddInParameter(addMbsCmd, "@GROUPID", DbType.String, id);
                    db.AddInParameter(addMbsCmd, "@TAXRATE", DbType.Decimal, NewFee.TaxRate);
                    db.AddInParameter(addMbsCmd, "@NOTAXAMOUNT", DbType.Decimal, NewFee.NoTaxAmount);
                    db.AddInParameter(addMbsCmd, "@ACCTAXRATE", DbType.Decimal, NewFee.AccTaxRate);
                    db.AddInParameter(addMbsCmd, "@TAXUNITPRICE", DbType.Decimal, NewFee.TaxUnitPrice);
                    db.ExecuteNonQuery(addMbsCmd, transaction);

                    // The workflow starts only after both rows have been inserted through the
                    // transaction, so a failed start rolls those inserts back.
                    Resultmb r = WorkFlowDAL.WorkFlowStart(opstrCode, NewFee.GId, userid);
                    if (r.Success)
                    {
                        updateCmd.Parameters.Clear();
                        db.AddInParameter(updateCmd, "@GID", DbType.String, NewFee.GId);
                        // Status 3 is the value that AuditShen and PiliangAudit test to choose the
                        // copy step.
                        db.ExecuteNonQuery(updateCmd, transaction);
                    }
                    else
                    {
                        transaction.Rollback();
                        result.Success = false;
                        result.Message = "申请修改出现错误，请重试或联系系统管理员";
                        return result;
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "申请修改成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "申请修改出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // On the commit path these set the same values again; every failure path has already
            // returned.
            result.Success = true;
            result.Message = "申请修改成功";
            return result;
        }

        /// <summary>
        /// Files a delete application for one fee. It writes one ch_fee_modify row with APPLYTYPE 3
        /// holding the fee's values and OldFee.Reason, then starts the modify workflow for the fee.
        /// If that succeeds, the fee goes to status 4, and AuditShen later deletes the ch_fee row
        /// when it approves status 4. If the workflow fails, the message includes WorkFlowDAL's own
        /// text.
        /// </summary>
        internal static HcUtility.Comm.DBResult ShenDelete(MsChFee OldFee, string userid, string optype, string deptid)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeModifyAudit";
            if (optype == "op_Seae")
            {
                opstrCode = "FeeModifyAudit";
            }
            if (optype == "op_Zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
            }
            if (optype == "op_Aire")
            {
                opstrCode = "AireFeeModify";
            }
            if (optype == "op_Airi")
            {
                opstrCode = "AiriFeeModify";
            }
            if (optype == "op_Apply")
            {
                opstrCode = "ApplyFeeModify";
            }
            if (optype == "op_Bulk")
            {
                opstrCode = "BulkFeeModify";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
            }
            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand addMbsCmd = db.GetSqlStringCommand("insert into ch_fee_modify (GID,TYPE,APPLYTYPE,REASON,FEEID,BSNO,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,\r\n                                  AMOUNT,CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE,ISADVANCEDPAY,APPLYUSER,APPLYTIME,\r\n                                   APPLYSTATUS,REMARK,GROUPID,TAXRATE,NOTAXAMOUNT,ACCTAXRATE,TAXUNITPRICE) \r\n                                   values (@GID,@TYPE,@APPLYTYPE,@REASON,@FEEID,@BSNO,@FEENAME,@CUSTOMERNAME,@UNIT,@UNITPRICE,@QUANTITY,\r\n                                  @AMOUNT,@CURRENCY,@FRT,@COMMISSIONRATE,@EXCHANGERATE,@ISADVANCEDPAY,@APPLYUSER,@APPLYTIME,\r\n                                   @APPLYSTATUS,@REMARK,@GROUPID,@TAXRATE,@NOTAXAMOUNT,@ACCTAXRATE,@TAXUNITPRICE) ");

                    // Prepared first and run only after the workflow has started successfully.
                    DbCommand updateCmd = db.GetSqlStringCommand("UPDATE CH_FEE SET FEESTATUS=4 WHERE GID=@GID ");

                    string id = Guid.NewGuid().ToString();
                    addMbsCmd.Parameters.Clear();
                    db.AddInParameter(addMbsCmd, "@GID", DbType.String, id);
                    db.AddInParameter(addMbsCmd, "@TYPE", DbType.Int16, OldFee.FeeType);
                    db.AddInParameter(addMbsCmd, "@APPLYTYPE", DbType.Int16, 3);
                    db.AddInParameter(addMbsCmd, "@REASON", DbType.String, OldFee.Reason);
                    db.AddInParameter(addMbsCmd, "@FEEID", DbType.String, OldFee.GId);
                    db.AddInParameter(addMbsCmd, "@BSNO", DbType.String, OldFee.BsNo);
                    db.AddInParameter(addMbsCmd, "@FEENAME", DbType.String, OldFee.FeeName);
                    db.AddInParameter(addMbsCmd, "@CUSTOMERNAME", DbType.String, OldFee.CustomerName);
                    db.AddInParameter(addMbsCmd, "@UNIT", DbType.String, OldFee.Unit);
                    db.AddInParameter(addMbsCmd, "@UNITPRICE", DbType.Decimal, OldFee.UnitPrice);
                    db.AddInParameter(addMbsCmd, "@QUANTITY", DbType.Decimal, OldFee.Quantity);
                    db.AddInParameter(addMbsCmd, "@AMOUNT", DbType.Decimal, OldFee.Amount);
                    db.AddInParameter(addMbsCmd, "@CURRENCY", DbType.String, OldFee.Currency);
                    db.AddInParameter(addMbsCmd, "@FRT", DbType.String, OldFee.FeeFrt);
                    db.AddInParameter(addMbsCmd, "@COMMISSIONRATE", DbType.Decimal, OldFee.Commissionrate);
                    db.AddInParameter(addMbsCmd, "@EXCHANGERATE", DbType.Decimal, OldFee.ExChangerate);
                    db.AddInParameter(addMbsCmd, "@ISADVANCEDPAY", DbType.String, OldFee.IsAdvancedpay);
                    db.AddInParameter(addMbsCmd, "@APPLYUSER", DbType.String, userid);
                    db.AddInParameter(addMbsCmd, "@APPLYTIME", DbType.String, DateTime.Now.ToString());
                    db.AddInParameter(addMbsCmd, "@APPLYSTATUS", DbType.Int16, 1);
                    db.AddInParameter(addMbsCmd, "@REMARK", DbType.String, "");
                    db.AddInParameter(addMbsCmd, "@GROUPID", DbType.String, id);
                    db.AddInParameter(addMbsCmd, "@TAXRATE", DbType.Decimal, OldFee.TaxRate);
                    db.AddInParameter(addMbsCmd, "@NOTAXAMOUNT", DbType.Decimal, OldFee.NoTaxAmount);
                    db.AddInParameter(addMbsCmd, "@ACCTAXRATE", DbType.Decimal, OldFee.AccTaxRate);
                    db.AddInParameter(addMbsCmd, "@TAXUNITPRICE", DbType.Decimal, OldFee.TaxUnitPrice);
                    db.ExecuteNonQuery(addMbsCmd, transaction);

                    Resultmb r = WorkFlowDAL.WorkFlowStart(opstrCode, OldFee.GId, userid);
                    if (r.Success)
                    {
                        updateCmd.Parameters.Clear();
                        db.AddInParameter(updateCmd, "@GID", DbType.String, OldFee.GId);
                        // Status 4 is the value that AuditShen and PiliangAudit test to choose
                        // deletion.
                        db.ExecuteNonQuery(updateCmd, transaction);
                    }
                    else
                    {
                        transaction.Rollback();
                        result.Success = false;
                        result.Message = "申请删除出现错误，" + r.Message;
                        return result;
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "申请删除成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "申请删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Sets the success values again on the commit path, the same as ShenModify does.
            result.Success = true;
            result.Message = "申请删除成功";
            return result;
        }

        /// <summary>
        /// Withdraws a pending modify or delete application. The modify workflow is reset first. If
        /// that succeeds, every APPLYSTATUS 1 row for the fee becomes 7 and the fee goes back to
        /// status 0, whatever its status was before the application. A failed reset rolls back and
        /// returns with WorkFlowDAL's message added.
        /// </summary>
        internal static HcUtility.Comm.DBResult CancelShen(string Feeid, string optype, string userid)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeModifyAudit";
            if (optype == "op_Seae")
            {
                opstrCode = "FeeModifyAudit";
            }
            if (optype == "op_Zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
            }
            if (optype == "op_Aire")
            {
                opstrCode = "AireFeeModify";
            }
            if (optype == "op_Airi")
            {
                opstrCode = "AiriFeeModify";
            }
            if (optype == "op_Apply")
            {
                opstrCode = "ApplyFeeModify";
            }
            if (optype == "op_Bulk")
            {
                opstrCode = "BulkFeeModify";
            }
            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
            }
            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // Rows are matched by FeeID, so both the old-value and new-value rows of a
                    // ShenModify pair are closed together.
                    DbCommand addMbsCmd = db.GetSqlStringCommand("update ch_fee_modify set applystatus=7 WHERE FeeID=@Feeid and applystatus=1 ");

                    DbCommand updateCmd = db.GetSqlStringCommand("UPDATE CH_FEE SET FEESTATUS=0 WHERE GID=@GID ");


                    Resultmb r = WorkFlowDAL.WorkFlowReset(opstrCode, Feeid, userid);
                    if (r.Success)
                    {
                        addMbsCmd.Parameters.Clear();
                        db.AddInParameter(addMbsCmd, "@Feeid", DbType.String, Feeid);
                        db.ExecuteNonQuery(addMbsCmd, transaction);

                        updateCmd.Parameters.Clear();
                        db.AddInParameter(updateCmd, "@GID", DbType.String, Feeid);
                        // The fee returns to 0, the same status an audited fee has.
                        db.ExecuteNonQuery(updateCmd, transaction);
                    }
                    else
                    {
                        transaction.Rollback();
                        result.Success = false;
                        result.Message = "申请取消出现错误，" + r.Message;
                        return result;
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "申请取消成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "申请取消出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "申请取消成功";
            return result;
        }

        /// <summary>
        /// Approves pending applications for comma-separated fee GIDs. For each fee,
        /// InsertWorkFlowDo records the approver's step. With Feestatus 3 the APPLYTYPE 2 values
        /// are copied into ch_fee and the status is set to 0; with 4 the ch_fee row is deleted;
        /// with any other value only the application rows change. All pending applications of the
        /// fee are then marked 2 with the approver and time. After the commit, p_op_gain runs for
        /// bsno outside the transaction.
        /// </summary>
        public static HcUtility.Comm.DBResult AuditShen(string optype, string USERID, string bill, int Feestatus, string bsno)//批准申请
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeModifyAudit";
            if (optype == "op_seae")
            {
                opstrCode = "FeeModifyAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeModify";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeModify";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeModify";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeModify";
            }

            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
            }

            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        // InsertWorkFlowDo records the step under the modify code that ShenModify
                        // or ShenDelete started.
                        Resultmb r = WorkFlowDAL.InsertWorkFlowDo(opstrCode, fee_Id, USERID);
                        if (r.Success)
                        {
                            // Feestatus is one value for every GID in bill, so modify and delete
                            // applications need separate calls. PiliangAudit passes one GID at a
                            // time along with that fee's status.
                            if (Feestatus == 3)
                            {
                                // This copy must run before the application is marked 2 below,
                                // because the join only accepts APPLYSTATUS 1 rows. Since it is a
                                // left join, a fee with no pending APPLYTYPE 2 row has its copied
                                // columns set to NULL.
                                DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set FEENAME=a.FEENAME,CUSTOMERNAME=a.CUSTOMERNAME,UNIT=a.UNIT,UNITPRICE=a.UNITPRICE,\r\n                                                   QUANTITY=a.QUANTITY,AMOUNT=a.AMOUNT,CURRENCY=a.CURRENCY,EXCHANGERATE=a.EXCHANGERATE,REASON=a.REASON,\r\n                                                   TAXRATE=a.TAXRATE,NOTAXAMOUNT=a.NOTAXAMOUNT,ACCTAXRATE=a.ACCTAXRATE,TAXUNITPRICE=a.TAXUNITPRICE,FEESTATUS=0\r\n                                                   from ch_fee left join ch_fee_modify a on (a.FEEID=ch_fee.GID and a.APPLYSTATUS=1 AND a.APPLYTYPE=2 ) where ch_fee.GID=@GID");
                                db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                                db.ExecuteNonQuery(deleteMbsCmd, transaction);
                            }
                            else if (Feestatus == 4)
                            {
                                // Deleting the fee leaves its ch_fee_modify rows in place; the
                                // update below still marks them approved by FEEID.
                                DbCommand deleteMbsCmd = db.GetSqlStringCommand("delete from  ch_fee where GID=@GID");
                                deleteMbsCmd.Parameters.Clear();
                                db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                                db.ExecuteNonQuery(deleteMbsCmd, transaction);
                            }

                            // Every pending row of the fee is marked, so both halves of a modify
                            // pair are closed at once.
                            DbCommand modifyCmd = db.GetSqlStringCommand("update ch_fee_modify set applystatus=2,audituser=@audituser,audittime=@audittime where FEEID=@GID and applystatus=1");
                            modifyCmd.Parameters.Clear();
                            db.AddInParameter(modifyCmd, "@GID", DbType.String, fee_Id);
                            db.AddInParameter(modifyCmd, "@audituser", DbType.String, USERID);
                            db.AddInParameter(modifyCmd, "@audittime", DbType.Date, DateTime.Now);
                            db.ExecuteNonQuery(modifyCmd, transaction);
                        }
                        else
                        {
                            transaction.Rollback();
                            result.Success = false;
                            result.Message = "批准申请错误!";
                            return result;
                        }
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "批准申请成功";
                    transaction.Commit();
                    // Runs after Commit on its own connection, so the approvals are already saved
                    // when the stored procedure runs.
                    p_op_gain(bsno, USERID);
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "批准申请错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Batch form of AuditShen that takes MsChFee models, so each fee's own FeeStatus chooses
        /// between copying the modify values (3), deleting the fee (4) or only closing its
        /// applications. The first failed workflow step rolls back and returns. Unlike AuditShen,
        /// it does not run p_op_gain afterwards.
        /// </summary>
        public static HcUtility.Comm.DBResult AuditShenNew(string optype, string USERID, List<MsChFee> billList)//批量批准申请
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeModifyAudit";
            if (optype == "op_seae")
            {
                opstrCode = "FeeModifyAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeModify";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeModify";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeModify";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeModify";
            }

            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (MsChFee mf in billList)
                    {
                        Resultmb r = WorkFlowDAL.InsertWorkFlowDo(opstrCode, mf.GId, USERID);
                        if (r.Success)
                        {
                            if (mf.FeeStatus == 3)
                            {
                                DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set FEENAME=a.FEENAME,CUSTOMERNAME=a.CUSTOMERNAME,UNIT=a.UNIT,UNITPRICE=a.UNITPRICE,\r\n                                                   QUANTITY=a.QUANTITY,AMOUNT=a.AMOUNT,CURRENCY=a.CURRENCY,EXCHANGERATE=a.EXCHANGERATE,REASON=a.REASON,\r\n                                                   TAXRATE=a.TAXRATE,NOTAXAMOUNT=a.NOTAXAMOUNT,ACCTAXRATE=a.ACCTAXRATE,TAXUNITPRICE=a.TAXUNITPRICE,FEESTATUS=0\r\n                                                   from ch_fee left join ch_fee_modify a on (a.FEEID=ch_fee.GID and a.APPLYSTATUS=1 AND a.APPLYTYPE=2 ) where ch_fee.GID=@GID");
                                db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, mf.GId);
                                db.ExecuteNonQuery(deleteMbsCmd, transaction);
                            }
                            else if (mf.FeeStatus == 4)
                            {
                                DbCommand deleteMbsCmd = db.GetSqlStringCommand("delete from  ch_fee where GID=@GID");
                                deleteMbsCmd.Parameters.Clear();
                                db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, mf.GId);
                                db.ExecuteNonQuery(deleteMbsCmd, transaction);
                            }

                            DbCommand modifyCmd = db.GetSqlStringCommand("update ch_fee_modify set applystatus=2,audituser=@audituser,audittime=@audittime where FEEID=@GID and applystatus=1");
                            modifyCmd.Parameters.Clear();
                            db.AddInParameter(modifyCmd, "@GID", DbType.String, mf.GId);
                            db.AddInParameter(modifyCmd, "@audituser", DbType.String, USERID);
                            db.AddInParameter(modifyCmd, "@audittime", DbType.Date, DateTime.Now);
                            db.ExecuteNonQuery(modifyCmd, transaction);
                        }
                        else
                        {
                            transaction.Rollback();
                            result.Success = false;
                            result.Message = "批准申请错误!";
                            return result;
                        }
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "批准申请成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "批准申请错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Rejects pending applications for comma-separated fee GIDs. For each fee whose workflow
        /// step is deleted, its pending ch_fee_modify rows become 3 with the rejecter and time, and
        /// the fee goes back to status 0 with the reason. A fee whose DeleteWorkFlowDo fails is
        /// left unchanged and the loop goes on, and the call still reports success.
        /// </summary>
        public static HcUtility.Comm.DBResult AuditBackShen(string optype, string USERID, string bill, string reasean)//驳回提交
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string opstrCode = "FeeModifyAudit";
            if (optype == "op_seae")
            {
                opstrCode = "FeeModifyAudit";
            }

            if (optype == "op_zenmerio")
            {
                opstrCode = "FeeZenmerioModifyAudit";
            }

            if (optype == "op_aire")
            {
                opstrCode = "AireFeeModify";
            }

            if (optype == "op_airi")
            {
                opstrCode = "AiriFeeModify";
            }

            if (optype == "op_apply")
            {
                opstrCode = "ApplyFeeModify";
            }

            if (optype == "op_bulk")
            {
                opstrCode = "BulkFeeModify";
            }

            if (optype == "op_other" || optype == "tValreRelPcHead")
            {
                opstrCode = "FeeOpOtherModifyAudit";
            }

            if (optype == "op_railway")
            {
                opstrCode = "RailwayFeeModify";
            }

            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        // Uses the modify code, the one ShenModify or ShenDelete started for this
                        // fee.
                        Resultmb r = WorkFlowDAL.DeleteWorkFlowDo(opstrCode, fee_Id, USERID, "");
                        if (r.Success)
                        {
                            DbCommand modifyCmd = db.GetSqlStringCommand("update ch_fee_modify set applystatus=3,audituser=@audituser,audittime=@audittime where FEEID=@GID and applystatus=1");
                            modifyCmd.Parameters.Clear();
                            db.AddInParameter(modifyCmd, "@GID", DbType.String, fee_Id);
                            db.AddInParameter(modifyCmd, "@audituser", DbType.String, USERID);
                            db.AddInParameter(modifyCmd, "@audittime", DbType.Date, DateTime.Now);
                            db.ExecuteNonQuery(modifyCmd, transaction);

                            // ch_fee keeps its values from before the application, because
                            // AuditShen's copy step never ran; only the status and reason change.
                            DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set FEESTATUS=0,REASON=@REASON where GID=@GID");
                            deleteMbsCmd.Parameters.Clear();
                            db.AddInParameter(deleteMbsCmd, "@REASON", DbType.String, reasean ?? "");
                            db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                            db.ExecuteNonQuery(deleteMbsCmd, transaction);
                        }
                    }

                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "驳回提交成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "驳回提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Sets ISINVOICE to 1 on every comma-separated fee GID in one transaction, with no
        /// workflow involved. Any error rolls all of them back.
        /// </summary>
        public static HcUtility.Comm.DBResult NoIvoice(string bill)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set ISINVOICE=1 where GID=@GID");
                        deleteMbsCmd.Parameters.Clear();
                        db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                        db.ExecuteNonQuery(deleteMbsCmd, transaction);
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "提交成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Undoes NoIvoice by setting ISINVOICE back to 0 for each GID; either all updates are kept
        /// or, on any error, none are.
        /// </summary>
        public static HcUtility.Comm.DBResult CancelNoIvoice(string bill)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string fee_Id in billList)
                    {
                        DbCommand deleteMbsCmd = db.GetSqlStringCommand("update ch_fee set ISINVOICE=0 where GID=@GID");
                        deleteMbsCmd.Parameters.Clear();
                        db.AddInParameter(deleteMbsCmd, "@GID", DbType.String, fee_Id);
                        db.ExecuteNonQuery(deleteMbsCmd, transaction);
                    }
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "提交成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }


        /// <summary>
        /// Approves, for one bsno, every fee the user can currently act on. It loads receivable
        /// (type 1) and then payable (type 2) fees through GetDataList's default mode. For each fee
        /// whose IsAudit is not "0", it calls Audit for status 2 or AuditShen for status 3 and 4;
        /// other statuses are skipped. The first failed call returns that call's result. Audit and
        /// AuditShen each commit on their own connection, and this method's transaction holds no
        /// command, so fees processed before a failure stay approved.
        /// </summary>
        public static HcUtility.Comm.DBResult PiliangAudit(string optype, string bsno, string USERID, string USERNAME, string COMPANYID)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // Both lists are read before anything is changed, so the statuses used below are those
            // at the time of the call.
            List<MsChFee> listfee = GetDataList(bsno, 1, optype, "", "", USERID, USERNAME, COMPANYID);//应收费用
            List<MsChFee> listfeeR = GetDataList(bsno, 2, optype, "", "", USERID, USERNAME, COMPANYID);//应付费用

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {


                    foreach (MsChFee m in listfee)
                    {
                        MsChFee m2 = m;
                        // A NULL IsAudit (no unfinished workflow) is also not "0" and passes.
                        // Example: a fee with a NULL IsAudit and FeeStatus 2 still reaches Audit,
                        // whose result then depends on InsertWorkFlowDo.
                        if (m2.IsAudit != "0")
                        {
                            if (m2.FeeStatus == 2)
                            {
                                // Audit opens its own connection and transaction and commits
                                // before returning, so this fee's approval does not depend on the
                                // outer transaction.
                                HcUtility.Comm.DBResult r = Audit(optype, USERID, m2.GId);
                                if (!r.Success)
                                {
                                    // This rollback undoes none of the Audit or AuditShen calls
                                    // already made.
                                    transaction.Rollback();
                                    return r;
                                }
                            }
                            else if (m2.FeeStatus == 3 || m2.FeeStatus == 4)
                            {
                                // bsno is passed along, so AuditShen runs p_op_gain for the bill
                                // after each approved application.
                                HcUtility.Comm.DBResult r = AuditShen(optype, USERID, m2.GId, m2.FeeStatus, bsno);
                                if (!r.Success)
                                {
                                    transaction.Rollback();
                                    return r;
                                }
                            }
                        }
                    }
                    // Payable fees are handled after all receivable ones, by the same rules.
                    foreach (MsChFee m in listfeeR)
                    {
                        MsChFee m2 = m;
                        if (m2.IsAudit != "0")
                        {
                            if (m2.FeeStatus == 2)
                            {
                                HcUtility.Comm.DBResult r = Audit(optype, USERID, m2.GId);
                                if (!r.Success)
                                {
                                    transaction.Rollback();
                                    return r;
                                }
                            }
                            else if (m2.FeeStatus == 3 || m2.FeeStatus == 4)
                            {
                                HcUtility.Comm.DBResult r = AuditShen(optype, USERID, m2.GId, m2.FeeStatus, bsno);
                                if (!r.Success)
                                {
                                    transaction.Rollback();
                                    return r;
                                }
                            }
                        }
                    }


                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        public static int p_op_gain(string bsno, string userId)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_op_gain");
            db.AddInParameter(cmd, "@con_no", DbType.String, bsno);
            db.AddInParameter(cmd, "@userid", DbType.String, userId);
            db.ExecuteNonQuery(cmd);
            return 0;
        }

        /// <summary>
        /// Returns SQL text for a subquery that yields an OPCODE column of the user ids covered by
        /// this user for module tb. Only the first VW_User_Authority row is read, and with no row
        /// both ranges stay "4". OPERATERANGE "4" or "3" overrides any VISIBLERANGE and limits the
        /// result to the user. Otherwise VISIBLERANGE "2" gives the users of the user's company and
        /// department, "1" the users of the company, and any other value every user.
        /// </summary>
        public static string GetRangDASQLStr(string tb, string userid)
        {
            string rangstr = "";
            StringBuilder strSql2 = new StringBuilder();
            strSql2.Append("SELECT ");
            strSql2.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql2.Append("  from VW_User_Authority ");
            strSql2.Append("  where [NAME]='" + SqlText(tb) + "' and USERID='" + SqlText(userid) + "' and ISDELETE=0");
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql2.ToString()))
            {
                while (idr.Read())
                {
                    visiblerange = Convert.ToString(idr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(idr["OPERATERANGE"]);
                    // break stops after the first row, so extra authority rows for the same name
                    // are ignored.
                    break;
                }
                idr.Close();
            }
            if (operaterange == "4")//仅本人
            {
                // Both self-only branches produce the same subquery, which selects only the user's
                // own GID.
                rangstr = "select GID AS OPCODE from [user] where GID='" + SqlText(userid) + "'";
            }
            else if (operaterange == "3")//本部门
            {
                rangstr = "select GID AS OPCODE from [user] where GID='" + SqlText(userid) + "'";
            }
            else if (visiblerange == "2")//本公司
            {
                // RangeDA looks up the user's company id and department name in separate calls;
                // both are quote-doubled before being placed in the SQL.
                RangeDA rda = new RangeDA();
                string CORPID = rda.GetCORPID(userid);
                string dept = rda.GetDEPTNAME(userid);
                rangstr = " select USERID AS OPCODE from user_company where COMPANYID='" + SqlText(CORPID) + "' and USERID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(dept) + "')";
            }
            else if (visiblerange == "1")//公司组织树
            {
                RangeDA rda = new RangeDA();
                string CORPID = rda.GetCORPID(userid);
                rangstr = " select USERID AS OPCODE from user_company where COMPANYID='" + SqlText(CORPID) + "'";
            }
            else
                rangstr = "select GID AS OPCODE from [user] ";

            // The final else branch, for any other VISIBLERANGE, returns every user in [user].
            return rangstr;
        }

        /// <summary>
        /// Resets FEESTATUS to 1 on the business table named by optype for bsno, but only when
        /// every ch_fee row of that bsno is in status 0, 8 or 9. While any fee is at another point
        /// in the cycle, it returns Success true with no message and changes nothing. Example: fee
        /// statuses 0, 9, 9 give a count of 0 and the update runs; statuses 0, 2 give a count of 1
        /// and it returns early.
        /// </summary>
        public static HcUtility.Comm.DBResult UpLock(string bsno, string optype)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();

            int counts = GetRdCount("BSNO='" + SqlText(bsno) + "' AND FEESTATUS NOT IN (0,8,9)");
            if (counts != 0)
            {
                result.Success = true;
                return result;
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // Here optype names a table; QuoteTableName wraps each dotted part in
                    // brackets, so "dbo.op_seae" becomes "[dbo].[op_seae]".
                    DbCommand upCmd = db.GetSqlStringCommand("update " + QuoteTableName(optype) + " SET FEESTATUS=1 where BSNO=@BSNO");
                    upCmd.Parameters.Clear();
                    db.AddInParameter(upCmd, "@BSNO", DbType.String, bsno);
                    // Every row of that table with this BSNO is updated inside the transaction.
                    db.ExecuteNonQuery(upCmd, transaction);
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "提交成功";
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the ch_fee rows matching strCondition, reading under NOLOCK. strCondition must
        /// not be null because it is trimmed, and a blank value means all rows. The count goes
        /// through Convert.ToInt16, so more than 32767 matches throws OverflowException.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(BSNO) AS CT from ch_fee (NOLOCK) ");

            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    // The aggregate query returns exactly one row, so this assignment runs once.
                    count = Convert.ToInt16(idr["CT"]);
                }
                idr.Close();
            }
            return count;
        }

        /// <summary>
        /// Counts a bill's fees in a given status through the supplied transaction, so rows written
        /// earlier in that same transaction are counted. bsNo and feeStatus are passed as
        /// parameters.
        /// </summary>
        private static int GetFeeStatusRecordCount(Database db, string bsNo, int feeStatus, DbTransaction transaction)
        {
            DbCommand dc = db.GetSqlStringCommand("select count(*) from ch_fee where BsNo=@BsNo and FeeStatus=@FeeStatus");
            db.AddInParameter(dc, "@BsNo", DbType.String, bsNo);
            db.AddInParameter(dc, "@FeeStatus", DbType.Int32, feeStatus);
            // ExecuteScalar returns the count as an object, which Convert.ToInt32 turns into an
            // int.
            int count = Convert.ToInt32(db.ExecuteScalar(dc, transaction));
            return count;
        }

        /// <summary>
        /// Builds the bill-list visibility predicate over v_op_bill columns from the user's
        /// 'modFeeAudit' authority row; tb only chooses between the two VISIBLERANGE "2" variants.
        /// With no authority row the result is "1=2", which matches nothing. "3" matches bills
        /// whose OP or SALE equals usercode. "2" with tb "index" matches bills whose OP or SALE is
        /// any user in the same company and department, and otherwise the company. "1" matches the
        /// company. Any other value gives an empty string, which GetBillDataList treats as no
        /// filter.
        /// </summary>
        public static string GetListRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string rangstr = "";
            StringBuilder strSql2 = new StringBuilder();
            strSql2.Append("SELECT ");
            strSql2.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql2.Append("  from VW_User_Authority ");
            strSql2.Append("  where [NAME]='modFeeAudit' and USERID='" + SqlText(userid) + "' and ISDELETE=0");
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql2.ToString()))
            {
                while (idr.Read())
                {
                    visiblerange = Convert.ToString(idr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(idr["OPERATERANGE"]);
                    break;
                }
                idr.Close();
            }
            if (visiblerange == "4")//仅本人
            {
                // "1=2" is never true, so a user with no such authority sees no bills.
                rangstr = "1=2";
            }
            else if (visiblerange == "3")//仅本人
            {
                rangstr = " (v_op_bill.OP='" + SqlText(usercode) + "' OR v_op_bill.SALE='" + SqlText(usercode) + "')";
            }
            else if (visiblerange == "2")//本公司
            {
                if (tb == "index")
                {
                    RangeDA rda = new RangeDA();
                    string dept = rda.GetDEPTNAME(userid);
                    StringBuilder strSql = new StringBuilder();
                    // Collects the display names of users in the given company and the user's
                    // department; OP and SALE are compared against SHOWNAME, not against user
                    // GIDs.
                    strSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(dept) + "')");
                    Database dbop = DatabaseFactory.CreateDatabase();
                    using (IDataReader idr = dbop.ExecuteReader(CommandType.Text, strSql.ToString()))
                    {
                        rangstr = "";
                        while (idr.Read())
                        {
                            // Example: names "X" and "Y" give " (v_op_bill.OP='X' OR
                            // v_op_bill.SALE='X' or v_op_bill.OP='Y' OR v_op_bill.SALE='Y')", with
                            // the closing parenthesis added after the loop.
                            if (rangstr == "")
                                rangstr = " (v_op_bill.OP='" + SqlText(Convert.ToString(idr["SHOWNAME"])) + "' OR v_op_bill.SALE='" + SqlText(Convert.ToString(idr["SHOWNAME"])) + "'";
                            else
                                rangstr = rangstr + " or v_op_bill.OP='" + SqlText(Convert.ToString(idr["SHOWNAME"])) + "' OR v_op_bill.SALE='" + SqlText(Convert.ToString(idr["SHOWNAME"])) + "'";
                        }
                        // When no users match, the result is "1=2" rather than an empty string, so
                        // an empty department hides every bill instead of removing the filter.
                        rangstr = rangstr == "" ? "1=2" : rangstr + ")";
                        idr.Close();
                    }
                }
                else
                {
                    rangstr = " UPPER(v_op_bill.Corpid)='" + SqlText(companyid) + "'";
                }
            }
            else if (visiblerange == "1")//仅本公司
            {
                rangstr = " UPPER(v_op_bill.Corpid)='" + SqlText(companyid) + "'";
            }

            return rangstr;
        }

        /// <summary>
        /// Builds a ch_fee visibility predicate on ENTEROPERATOR. type 1 (receivable) or 2
        /// (payable) together with optype picks the authority module name, and other combinations
        /// leave it empty. The first VW_User_Authority row for that name decides. "4", "3" and the
        /// no-row default limit the result to fees entered by userid. "2" limits it to entrants in
        /// companyid who are also in the user's department, "1" to entrants in companyid, and "0"
        /// returns " 1=1 ". Any other value returns an empty string, which every caller treats as
        /// no filter.
        /// </summary>
        public static string GetRangDAStr(int type, string optype, string userid, string username, string companyid)
        {
            string rangstr = "";
            string tb = "";
            // optype is matched in lower case here, so capitalised values such as "op_Seae" find
            // no module.
            if (type == 1)
            {
                if (optype == "op_seae")
                {
                    tb = "modRecvFeeManagement";
                }
                else if (optype == "op_apply")
                {
                    tb = "modApplyRecvFeeManagement";
                }
                else if (optype == "op_zenmerio")
                {
                    tb = "modZenmerioRecvFeeManagement";
                }
                else if (optype == "op_aire")
                {
                    tb = "modAireRecvFeeManagement";
                }
                else if (optype == "op_airi")
                {
                    tb = "modAiriRecvFeeManagement";
                }
                else if (optype == "op_other" || optype == "tValreRelPcHead")
                {
                    tb = "modOtherRecvFeeManagement";
                }
                else if (optype == "op_bulk")
                {
                    tb = "modBulkRecvFeeManagement";
                }
                else if (optype == "op_railway")
                {
                    tb = "modRailwayRecvFeeManagement";
                }
                else if (optype == "import_main")
                {
                    // "import_main" maps to the same module for both fee types.
                    tb = "modImportTrade";
                }
            }
            else if (type == 2)
            {
                if (optype == "op_seae")
                {
                    tb = "modPayFeeManagement";
                }
                else if (optype == "op_apply")
                {
                    tb = "modApplyPayFeeManagement";
                }
                else if (optype == "op_zenmerio")
                {
                    tb = "modZenmerioPayFeeManagement";
                }
                else if (optype == "op_aire")
                {
                    tb = "modAirePayFeeManagement";
                }
                else if (optype == "op_airi")
                {
                    tb = "modAiriPayFeeManagement";
                }
                else if (optype == "op_other" || optype == "tValreRelPcHead")
                {
                    tb = "modOtherPayFeeManagement";
                }
                else if (optype == "op_bulk")
                {
                    tb = "modBulkPayFeeManagement";
                }
                else if (optype == "op_railway")
                {
                    tb = "modRailwayPayFeeManagement";
                }
                else if (optype == "import_main")
                {
                    tb = "modImportTrade";
                }
            }

            StringBuilder strSql2 = new StringBuilder();
            strSql2.Append("SELECT ");
            strSql2.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql2.Append("  from VW_User_Authority ");
            strSql2.Append("  where [NAME]='" + SqlText(tb) + "' and USERID='" + SqlText(userid) + "' and ISDELETE=0");
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql2.ToString()))
            {
                while (idr.Read())
                {
                    visiblerange = Convert.ToString(idr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(idr["OPERATERANGE"]);
                    break;
                }
                idr.Close();
            }
            if (visiblerange == "4")//仅本人
            {
                rangstr = " ENTEROPERATOR='" + SqlText(userid) + "'";
            }
            else if (visiblerange == "3")//仅本人
            {
                rangstr = " ENTEROPERATOR='" + SqlText(userid) + "'";
            }
            else if (visiblerange == "2")//本公司
            {
                RangeDA rda = new RangeDA();
                string dept = rda.GetDEPTNAME(userid);
                // Both subqueries must hold, so a user in the same department but a different
                // company is left out.
                rangstr = " ENTEROPERATOR in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') and ENTEROPERATOR in (select userid from user_baseinfo where DEPTNAME='" + SqlText(dept) + "')";
            }
            else if (visiblerange == "1")//仅本公司
            {
                rangstr = " ENTEROPERATOR in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') ";
            }
            else if (visiblerange == "0")//全部
            {
                rangstr = " 1=1 ";
            }
            return rangstr;
        }

        /// <summary>
        /// Prepares a value for placing inside a single-quoted SQL literal by doubling every single
        /// quote; null becomes "". Example: a'b becomes a''b, which SQL reads back as a'b.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps each dot-separated part of a name in square brackets and doubles any "]" inside
        /// it, so "a]b" becomes "[a]]b]" and "dbo.t" becomes "[dbo].[t]". A null name throws at
        /// Split.
        /// </summary>
        private static string QuoteTableName(string name)
        {
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = "[" + parts[i].Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }
    }
}

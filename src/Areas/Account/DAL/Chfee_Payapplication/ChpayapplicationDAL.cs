/*
 * Reads and writes payment applications in ch_fee_payapplication and their fee lines in ch_fee_do,
 * using the Enterprise Library Database object to run SQL text and copying reader rows into model
 * lists. Each read method joins a caller's WHERE fragment with a visibility filter from
 * GetRangDAListStr or GetRangDAStr, then passes the StringBuilder to a private Set* mapper, which
 * fixes the column names that SELECT must return. Each write method opens one connection and one
 * transaction. It inserts or deletes ch_fee_do rows and moves CH_FEE.ORDERAMOUNT by the same
 * amount in that transaction, so adding a line and removing it undo each other. Submit and audit
 * methods call WorkFlowDAL first and then set BILLSTATUS based on its result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Text;
using HcUtility.Comm;
using System.Configuration.Provider;
using System.Web;

using CalbeRo.MvcShipping.Models.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.EntityDA;

using CalbeRo.Areas.Account.Models.Chfee_Payapplication;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;

using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;

namespace CalbeRo.Areas.Account.DAL.Chfee_Payapplication
{
    /// <summary>
    /// SRV_ACCOUNT：数据访问类:ChpayapplicationDAL。
    /// </summary>
    public class ChpayapplicationDAL
    {
        #region 查询 主单
        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<ChPayapplication> GetDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // The visibility filter limits rows by APPLICANT and is joined to the caller's
            // condition with "and". For example, a condition of CURR='RMB' with VRANGE "1" becomes
            // CURR='RMB' and APPLICANT in (company users). If GetRangDAListStr returns an empty
            // string, the caller's condition is used unchanged, and if both are empty no extra
            // filter is added.
            string strRange = GetRangDAListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRange;
                }
                else
                {
                    strCondition = strRange;
                }
            }
            // This SELECT must return every column that SetData reads, under the same names that
            // GetAuditDataList returns. That is why IsAudit is a constant here and BALBILLNO comes
            // from a database function. If a column is dropped from either query, the mapper
            // throws when it indexes the reader.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,CHEQUEPAYABLE,SETTLETYPE,PAYTYPE");
            strSql.Append(" ,PAYABLETIME,AMOUNTRMB,RATE,AMOUNTUSD,SETTLERMB,SETTLEUSD,SETTLERATE");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME ");
            strSql.Append(" ,REMARK,COMPANYID,ISAPP,PAYAPPID,CHEQUENUMREMARK,INVDATE,INVNO, ");
            // The display text for BILLSTATUS comes from tSysEnumValue with language 0. If no enum
            // row matches, the subquery yields NULL, and Convert.ToString turns that into an empty
            // string in SetData.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.AUDITUSER) as AUDITUSERREF");
            strSql.Append(",CUSTACCOUNTGID");
            // These are signed totals of this bill's ch_fee_do lines, where FEETYPE 1 counts as
            // negative. For example, a FEETYPE 2 line of 500 and a FEETYPE 1 line of 100, both
            // RMB, give RMBDOAMOUNT 400. Every currency other than RMB goes into the USD column. A
            // bill with no lines in a currency gets NULL, which SetData skips.
            strSql.Append(",(select SUM(CASE FEETYPE WHEN 1 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='RMB' AND BILLNO=cm.BILLNO) as RMBDOAMOUNT ");
            strSql.Append(",(select SUM(CASE FEETYPE WHEN 1 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY!='RMB' AND BILLNO=cm.BILLNO) as USDDOAMOUNT ");
            strSql.Append(",(select CODENAME+'_'+bankname from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTBANKNAME");
            strSql.Append(",(select ACCOUNT from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTACCOUNT");
            // Sums the amount not yet invoiced (amount minus invoice) of the fees behind this
            // bill's lines. Only fees whose ISINVOICE is not 1 are counted; a NULL ISINVOICE fails
            // the <> test and is left out too. ISNULL turns "no such fees" into 0, and SetData
            // treats 0 as fully invoiced.
            strSql.Append(",ISNULL((select sum(isnull(amount,0)-isnull(invoice,0)) as noinvoice from ch_fee where ISINVOICE<>1 and gid in (select feeid from ch_fee_do where BILLNO=cm.BILLNO)),0) as NOINVOICE");
            // IsAudit is a constant 0 here so that both list queries return the same column set.
            // In GetAuditDataList the same column is computed per user from the workflow.
            strSql.Append(",cm.BS_CUSTOMERNAME,0 IsAudit,PREAMOUNTRMB,PREAMOUNTUSD ");
            strSql.Append(",dbo.GetStlByPayNo(cm.BILLNO) as BALBILLNO ");
            // The "1=1" clause lets every clause added later start with " and " whether or not a
            // condition exists.
            strSql.Append(" FROM ch_fee_payapplication cm where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Whatever DatasetSort returns is appended as the ORDER BY text. An empty result falls
            // back to the newest APPLYTIME first.
            string sLsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                strSql.Append(" order by " + sLsortstring);
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// Reuses GetDataList with the same visibility filter and takes the first row. It never
        /// returns null: when nothing matches, it returns a new, unfilled ChPayapplication, so
        /// callers must check a field such as GID instead of testing for null.
        /// </summary>
        public static ChPayapplication GetData(string condition, string userid = "", string usercode = "", string orgcode = "")
        {
            List<ChPayapplication> dt = GetDataList(condition, userid, usercode, orgcode);
            if (dt.Count > 0)
                return dt[0];
            else
                return new ChPayapplication();
        }

        /// <summary>
        /// Differs from GetDataList in three ways: the settled amounts are the stored SETTLERMB and
        /// SETTLEUSD aliased to the DO column names, IsAudit is computed for this user, and the
        /// visibility filter is added per isaudit branch instead of up front. The left join to
        /// workflow_using on bsno = billno keeps bills that have no workflow row; their wu columns
        /// are NULL.
        /// </summary>
        public static List<ChPayapplication> GetAuditDataList(string strCondition, string userid, string isaudit, string usercode, string orgcode, string sort = null)
        {


            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT i.GID,i.BILLNO,i.BILLSTATUS,i.CUSTOMERNAME,i.CURR,i.CHEQUEPAYABLE,i.SETTLETYPE,i.PAYTYPE ");
            strSql.Append(" ,i.PAYABLETIME,i.AMOUNTRMB,i.RATE,i.AMOUNTUSD,i.SETTLERMB as RMBDOAMOUNT,i.SETTLEUSD as USDDOAMOUNT,i.SETTLERATE");
            strSql.Append(" ,i.APPLICANT,i.APPLYTIME,i.ENTERTIME,i.SETTLEUSER,i.SETTLETIME,i.AUDITUSER,i.AUDITTIME ");
            strSql.Append(" ,i.REMARK,i.COMPANYID,i.ISAPP,i.PAYAPPID,i.CHEQUENUMREMARK,INVDATE,INVNO, ");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=i.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=i.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select ShowName from [user] where GID=i.AUDITUSER) as AUDITUSERREF");
            strSql.Append(",i.CUSTACCOUNTGID");
            strSql.Append(",(select CODENAME+'_'+bankname from info_client_bank where gid=i.CUSTACCOUNTGID) CUSTBANKNAME");
            strSql.Append(",(select ACCOUNT from info_client_bank where gid=i.CUSTACCOUNTGID) CUSTACCOUNT");
            strSql.Append(",ISNULL((select sum(isnull(amount,0)-isnull(invoice,0)) as noinvoice from ch_fee where ISINVOICE<>1 and gid in (select feeid from ch_fee_do where BILLNO=i.BILLNO)),0) as NOINVOICE");
            // The user id goes into the SQL as a quoted literal after EscapeSql doubles any single
            // quotes. The same GetUsingStep expression is reused as the filter when isaudit is
            // "3".
            strSql.Append(",i.BS_CUSTOMERNAME,dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + EscapeSql(userid) + "',wu.stepno) as IsAudit ");
            strSql.Append(",i.PREAMOUNTRMB,i.PREAMOUNTUSD ");
            strSql.Append(",dbo.GetBalNoByPayNo(i.BILLNO) as BALBILLNO ");
            strSql.Append(" FROM ch_fee_payapplication i left join workflow_using wu on wu.bsno=i.billno where 1=1 ");


            // "3" filters only on the workflow step for this user and adds no visibility filter.
            // "2" and "1" filter on BILLSTATUS plus the visibility filter. An empty string adds
            // only the visibility filter. Any other value, including null, adds neither, so only
            // strCondition limits the rows.
            if (isaudit == "3")//已审核
                strSql.Append(" and dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + EscapeSql(userid) + "',wu.stepno)>0 ");
            else if (isaudit == "2")
            {
                string strRange = GetRangDAListStr("", userid, usercode, orgcode);
                // 0 is the BILLSTATUS that SubmitAudit and AuditList write when the workflow
                // reports its last step, so this branch lists bills that reached the end of the
                // workflow and lie inside the user's range.
                strSql.Append(" and i.BILLSTATUS=0 ");
                if (!string.IsNullOrEmpty(strRange))
                {
                    strSql.Append(" and " + strRange);
                }
            }
            else if (isaudit == "1")//已提交
            {
                string strRange = GetRangDAListStr("", userid, usercode, orgcode);
                // 2 is the status that SubmitAudit writes when the workflow still has steps to go.
                strSql.Append(" and i.BILLSTATUS=2 ");
                if (!string.IsNullOrEmpty(strRange))
                {
                    strSql.Append(" and " + strRange);
                }
            }
            else if (isaudit == "")
            {
                string strRange = GetRangDAListStr("", userid, usercode, orgcode);
                if (!string.IsNullOrEmpty(strRange))
                {
                    strSql.Append(" and " + strRange);
                }
            }
            // The caller's condition is appended after the status and range filters, so it can
            // only narrow them further.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sLsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                strSql.Append(" order by " + sLsortstring);
            }
            else
            {
                strSql.Append(" order by APPLYTIME desc ");
            }

            return SetData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<ChPayapplication> SetData(StringBuilder strSql)
        {
            // Shared mapper for GetDataList and GetAuditDataList. Numeric, date and flag columns
            // are checked for DBNull before conversion and otherwise keep the model's default.
            // String columns go through Convert.ToString, which turns DBNull into an empty string.
            // A new Database is created on each call, and the reader is disposed by the using
            // block.
            List<ChPayapplication> dataList = new List<ChPayapplication>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChPayapplication entity = new ChPayapplication();


                    entity.GID = Convert.ToString(dataReader["GID"]);
                    entity.BILLNO = Convert.ToString(dataReader["BILLNO"]);
                    if (dataReader["BILLSTATUS"] != DBNull.Value) entity.BILLSTATUS = Convert.ToInt32(dataReader["BILLSTATUS"]);
                    entity.BILLSTATUSREF = Convert.ToString(dataReader["BILLSTATUSREF"]);
                    entity.PAYTYPE = Convert.ToString(dataReader["PAYTYPE"]);

                    entity.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    if (dataReader["CURR"] != DBNull.Value) entity.CURR = Convert.ToString(dataReader["CURR"]);
                    entity.CHEQUEPAYABLE = Convert.ToString(dataReader["CHEQUEPAYABLE"]);
                    if (dataReader["SETTLETYPE"] != DBNull.Value) entity.SETTLETYPE = Convert.ToInt32(dataReader["SETTLETYPE"]);

                    // PAYABLETIME and INVDATE are stored on the model as "yyyy-MM-dd" strings with
                    // the time dropped. APPLYTIME, ENTERTIME, SETTLETIME and AUDITTIME stay
                    // DateTime.
                    if (dataReader["PAYABLETIME"] != DBNull.Value) entity.PAYABLETIME = Convert.ToDateTime(dataReader["PAYABLETIME"]).ToString("yyyy-MM-dd");
                    if (dataReader["AMOUNTRMB"] != DBNull.Value) entity.AMOUNTRMB = Convert.ToDecimal(dataReader["AMOUNTRMB"]);
                    if (dataReader["AMOUNTUSD"] != DBNull.Value) entity.AMOUNTUSD = Convert.ToDecimal(dataReader["AMOUNTUSD"]);
                    if (dataReader["RATE"] != DBNull.Value) entity.RATE = Convert.ToDecimal(dataReader["RATE"]);
                    // SETTLERMB and SETTLEUSD come from the RMBDOAMOUNT and USDDOAMOUNT aliases.
                    // In the plain list these are live signed sums over ch_fee_do; in the audit
                    // list they are the stored SETTLE columns. The model field has the same
                    // meaning either way only because both queries use these alias names.
                    if (dataReader["RMBDOAMOUNT"] != DBNull.Value) entity.SETTLERMB = Convert.ToDecimal(dataReader["RMBDOAMOUNT"]);
                    if (dataReader["USDDOAMOUNT"] != DBNull.Value) entity.SETTLEUSD = Convert.ToDecimal(dataReader["USDDOAMOUNT"]); ;
                    if (dataReader["SETTLERATE"] != DBNull.Value) entity.SETTLERATE = Convert.ToDecimal(dataReader["SETTLERATE"]);
                    entity.APPLICANT = Convert.ToString(dataReader["APPLICANT"]);
                    entity.APPLICANTNAME = Convert.ToString(dataReader["APPLICANTNAME"]);
                    if (dataReader["APPLYTIME"] != DBNull.Value) entity.APPLYTIME = Convert.ToDateTime(dataReader["APPLYTIME"]);
                    if (dataReader["ENTERTIME"] != DBNull.Value) entity.ENTERTIME = Convert.ToDateTime(dataReader["ENTERTIME"]);
                    if (dataReader["SETTLETIME"] != DBNull.Value) entity.SETTLETIME = Convert.ToDateTime(dataReader["SETTLETIME"]);
                    if (dataReader["AUDITTIME"] != DBNull.Value) entity.AUDITTIME = Convert.ToDateTime(dataReader["AUDITTIME"]);
                    entity.SETTLEUSER = Convert.ToString(dataReader["SETTLEUSER"]);
                    // AUDITUSER receives the auditor's display name from AUDITUSERREF, not the GID
                    // stored in the table, so code that writes the model back must not treat it as
                    // an id.
                    entity.AUDITUSER = Convert.ToString(dataReader["AUDITUSERREF"]);
                    entity.REMARK = Convert.ToString(dataReader["REMARK"]);
                    entity.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    if (dataReader["ISAPP"] != DBNull.Value) entity.ISAPP = Convert.ToBoolean(dataReader["ISAPP"]);
                    entity.PAYAPPID = Convert.ToString(dataReader["PAYAPPID"]);
                    entity.CHEQUENUMREMARK = Convert.ToString(dataReader["CHEQUENUMREMARK"]);

                    entity.INVNO = Convert.ToString(dataReader["INVNO"]);
                    if (dataReader["INVDATE"] != DBNull.Value) entity.INVDATE = Convert.ToDateTime(dataReader["INVDATE"]).ToString("yyyy-MM-dd");
                    entity.CUSTACCOUNTGID = Convert.ToString(dataReader["CUSTACCOUNTGID"]);
                    entity.CUSTBANKNAME = Convert.ToString(dataReader["CUSTBANKNAME"]);
                    entity.CUSTACCOUNT = Convert.ToString(dataReader["CUSTACCOUNT"]);
                    // ISINVOICE is set only when the uninvoiced remainder is exactly zero. For
                    // example, a linked fee of 500 with an invoice of 500 gives 0 and is flagged.
                    // Any other remainder leaves the model's default value untouched.
                    if (dataReader["NOINVOICE"] != DBNull.Value && Convert.ToDecimal(dataReader["NOINVOICE"]) == 0) entity.ISINVOICE = "是";
                    entity.BS_CUSTOMERNAME = Convert.ToString(dataReader["BS_CUSTOMERNAME"]);

                    // In the plain list this arrives as "0". In the audit list it is the text of
                    // whatever GetUsingStep returned for this user.
                    if (dataReader["IsAudit"] != DBNull.Value) entity.IsAudit = Convert.ToString(dataReader["IsAudit"]);
                    if (dataReader["PREAMOUNTRMB"] != DBNull.Value) entity.PREAMOUNTRMB = Convert.ToDecimal(dataReader["PREAMOUNTRMB"]);
                    if (dataReader["PREAMOUNTUSD"] != DBNull.Value) entity.PREAMOUNTUSD = Convert.ToDecimal(dataReader["PREAMOUNTUSD"]);

                    // The balance is prepaid minus applied amount, using the values mapped above.
                    // For example, PREAMOUNTRMB 1000 and AMOUNTRMB 800 give BALAMOUNTRMB 200. A
                    // NULL PREAMOUNT column leaves that field at its default before the
                    // subtraction.
                    entity.BALAMOUNTRMB = entity.PREAMOUNTRMB - entity.AMOUNTRMB;
                    entity.BALAMOUNTUSD = entity.PREAMOUNTUSD - entity.AMOUNTUSD;
                    entity.BALBILLNO = Convert.ToString(dataReader["BALBILLNO"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }
        #endregion

        #region 查询 明细
        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            // Lists the lines of a bill from ch_fee_do with the business data from v_op_bill. The
            // left join keeps lines whose BSNO has no business row; all b columns are then NULL.
            // INVOICENO takes TOP 1 with no ORDER BY, so when a fee is linked to several invoice
            // bills, any one of their numbers can appear.
            StringBuilder strSql = new StringBuilder();
            // ORIGSTLAMOUNT is wrapped in ISNULL because BodySetData converts it with no DBNull
            // check.
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.CUSTOMNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,(select top 1 INVNO from ch_fee_invoicehexiao where BILLNO IN (SELECT BILLNO FROM ch_fee_do_invoice WHERE FEEID=c.FEEID)) INVOICENO ");
            strSql.Append(",(select Remark from ch_fee where gid=c.feeid) Remark ");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The deleted-row filter and the WHERE keyword are added only together with a
                // caller condition. With an empty condition, the query has no WHERE at all.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string sLsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                // CREATETIME is added after the caller's sort so that rows with equal sort keys
                // keep the order in which the lines were created.
                strSql.Append(" order by " + sLsortstring + ",c.CREATETIME");
            }
            else
            {
                strSql.Append(" order by c.CREATETIME,b.ETD,b.MBLNO ");
            }

            return BodySetData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<Chfee_do_detail> GetBodyAuditList(string strCondition, string sort = null)
        {
            // Uses the same SELECT and mapper as GetBodyList and differs only in ordering. A
            // caller's sort is used alone, with no CREATETIME added after it, and the default
            // orders by CREATETIME only.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.CUSTOMNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,(select top 1 INVNO from ch_fee_invoicehexiao where BILLNO IN (SELECT BILLNO FROM ch_fee_do_invoice WHERE FEEID=c.FEEID)) INVOICENO ");
            strSql.Append(",(select Remark from ch_fee where gid=c.feeid) Remark ");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string sLsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                strSql.Append(" order by " + sLsortstring);
            }
            else
            {
                strSql.Append(" order by c.CREATETIME ");
            }
            return BodySetData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            // FEEDOID holds the ch_fee_do GID and FEEID holds the GID of the underlying ch_fee.
            // DelFeeDo depends on both, deleting by the first and reducing ORDERAMOUNT by the
            // second. AMOUNT, DOAMOUNT, ORIGAMOUNT, EXCHANGERATE, FEETYPE and BSSTATUS are
            // converted with no DBNull check, so the query must return them as non-null. This
            // includes BSSTATUS coming from the left-joined view.
            List<Chfee_do_detail> dataList = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {

                    Chfee_do_detail entity = new Chfee_do_detail();

                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    entity.FEEDOID = Convert.ToString(dataReader["GID"]);
                    entity.FEEID = Convert.ToString(dataReader["FEEID"]);
                    entity.FEENAME = Convert.ToString(dataReader["FEENAME"]);
                    entity.FEEOBJNAME = Convert.ToString(dataReader["FEEOBJNAME"]);
                    entity.FEETYPE = Convert.ToInt16(dataReader["FEETYPE"]);
                    entity.FEETYPEREF = Convert.ToString(dataReader["FEETYPEREF"]);
                    entity.CURRENCY = Convert.ToString(dataReader["CURRENCY"]);
                    entity.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    entity.DOAMOUNT = Convert.ToDecimal(dataReader["DOAMOUNT"]);
                    entity.ORIGCURRENCY = Convert.ToString(dataReader["ORIGCURRENCY"]);
                    entity.ORIGAMOUNT = Convert.ToDecimal(dataReader["ORIGAMOUNT"]);
                    entity.ORIGSTLAMOUNT = Convert.ToDecimal(dataReader["ORIGSTLAMOUNT"]);
                    entity.EXCHANGERATE = Convert.ToDecimal(dataReader["EXCHANGERATE"]);
                    if (dataReader["ETD"] != DBNull.Value) entity.ETD = Convert.ToString(dataReader["ETD"]);
                    entity.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    entity.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    entity.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    entity.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    entity.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    entity.CUSTOMNO = Convert.ToString(dataReader["CUSTOMNO"]);
                    entity.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    entity.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    entity.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    entity.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    entity.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    entity.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    entity.OP = Convert.ToString(dataReader["OP"]);
                    entity.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    entity.DOC = Convert.ToString(dataReader["DOC"]);
                    entity.SALE = Convert.ToString(dataReader["SALE"]);
                    entity.INVOICENO = Convert.ToString(dataReader["INVOICENO"]);
                    entity.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    entity.Remark = Convert.ToString(dataReader["Remark"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 获取数据小计
        /// </summary>
        public static List<Chfee_do_Sum> GetBodySumList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            // Subtotals of a bill's lines per FEETYPE and original currency. The amounts are
            // unsigned and not converted. For example, two FEETYPE 2 USD lines of 100 and 50 give
            // one row of 150, with the pay label from the CASE.
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do c");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }

            // Every non-aggregated SELECT column appears in the GROUP BY. The FEETYPEREF CASE is
            // derived from FEETYPE, so grouping on FEETYPE covers it.
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");

            return BodySumSetData(strSql);
        }

        /// <summary>
        /// 获取数据小计
        /// </summary>
        private static List<Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            // Also used by GetAddSum, so any query sent here must return FEETYPE, FEETYPEREF,
            // CURRENCY and AMOUNT under exactly these names.
            List<Chfee_do_Sum> dataList = new List<Chfee_do_Sum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    Chfee_do_Sum entity = new Chfee_do_Sum();

                    entity.FEETYPE = Convert.ToInt16(dataReader["FEETYPE"]);
                    entity.FEETYPEREF = Convert.ToString(dataReader["FEETYPEREF"]);
                    entity.CURRENCY = Convert.ToString(dataReader["CURRENCY"]);
                    entity.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }

        #endregion

        #region 添加费用单查询费用明细相关
        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<BillChfeeDetail> GetFeeDataList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            // Lists individual ch_fee rows that can be added to a payment application, limited by
            // GetRangDAStr. That filter compares the OP, INPUTBY, SALE and CUSTSERVICE columns
            // with the user's name, not APPLICANT with the user id.
            string strRange = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRange;
                }
                else
                {
                    strCondition = strRange;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME,b.CUSTOMNO");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(",f.GID AS CH_ID,f.FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // Open balance = amount - SETTLEMENT - ORDERAMOUNT + ORDERSETTLEMENT, with NULL parts
            // counted as 0. For example, 1000 - 200 - 300 + 100 = 600. ORDERAMOUNT is the column
            // that the add methods raise and the delete methods lower, so lines already placed on
            // a payment application reduce the balance shown here.
            strSql.Append(",f.feeName,f.customerName as FeeObjName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,isnull(f.invoice,0) as invoice");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");

            // Unlike GetFeeDetailList and GetAddBillList, this query adds no zero-balance or
            // FEESTATUS filter of its own; the caller's condition must supply any such limit.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            //添加排序
            string sLsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                strSql.Append(" order by " + sLsortstring);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }

            return SetFeeData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<BillChfeeDetail> SetFeeData(StringBuilder strSql)
        {
            // StlAmount starts equal to the open balance, so by default the whole balance is
            // applied. AddDetail later writes StlAmount as ORIGAMOUNT and as the ORDERAMOUNT
            // increment.
            List<BillChfeeDetail> dataList = new List<BillChfeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dataReader.Read())
                {
                    #region 列表数据

                    BillChfeeDetail entity = new BillChfeeDetail();
                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    if (dataReader["ETD"] != DBNull.Value) entity.ETD = Convert.ToString(dataReader["ETD"]);
                    entity.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    entity.OPLB = Convert.ToString(dataReader["OPLB"]);
                    entity.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    entity.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    entity.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    entity.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    entity.CUSTOMNO = Convert.ToString(dataReader["CUSTOMNO"]);
                    entity.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    entity.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    entity.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    entity.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    entity.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    entity.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    entity.OP = Convert.ToString(dataReader["OP"]);
                    entity.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    entity.DOC = Convert.ToString(dataReader["DOC"]);
                    entity.SALE = Convert.ToString(dataReader["SALE"]);
                    entity.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);

                    entity.CH_ID = Convert.ToString(dataReader["CH_ID"]);
                    entity.FeeType = Convert.ToInt16(dataReader["FeeType"]);
                    entity.FeeType_Ref = Convert.ToString(dataReader["FeeType_Ref"]);
                    entity.FeeName = Convert.ToString(dataReader["feeName"]);
                    entity.FeeObjName = Convert.ToString(dataReader["FeeObjName"]);
                    entity.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    if (dataReader["BalAmount"] != DBNull.Value) entity.BalAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    if (dataReader["BalAmount"] != DBNull.Value) entity.StlAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    entity.Currency = Convert.ToString(dataReader["Currency"]);
                    entity.ExChangerate = Convert.ToDecimal(dataReader["exChangerate"]);
                    // The SELECT wraps invoice in isnull, so this unchecked conversion always
                    // receives a number.
                    entity.Invoice = Convert.ToDecimal(dataReader["invoice"]);
                    #endregion
                    dataList.Add(entity);
                }
                dataReader.Close();
            }

            return dataList;
        }

        #endregion

        #region 添加费用单生成列表相关
        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<BillCustDetail> GetAddBillList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            // Returns one row per business and fee object (f.CUSTOMERNAME), with amount and
            // open-balance totals split by FEETYPE and currency. Fees are filtered by the
            // search-range rule, the caller's condition and the FEESTATUS set chosen by
            // PayAppFeeStatus.
            string strRange = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRange;
                }
                else
                {
                    strCondition = strRange;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            // Each column is a conditional SUM that pivots the fees of a group. For example, if a
            // group holds FEETYPE 1 RMB 100, FEETYPE 1 RMB 50 and FEETYPE 2 USD 30, then RMBDR is
            // 150, USDCR is 30 and all the others are 0. The outer isnull covers groups where no
            // fee fits a column.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The OT columns collect every currency other than USD and RMB, so EUR and JPY fees,
            // for example, are added together in one total without conversion.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            // These columns total amount minus invoice, the part of each fee not yet invoiced,
            // split by FEETYPE and by USD or RMB. Other currencies have no invoice column.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDINVDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDINVCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBINVDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBINVCR");
            strSql.Append(" FROM CH_FEE f ");
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // Fees with a zero open balance are removed before grouping, so a business whose fees
            // are all fully applied returns no row at all.
            strSql.Append(" where (f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append("  and " + strCondition);
            }
            // The parameter is read from MsSysParamSetDAL on each call. Only the exact value "2"
            // widens the accepted FEESTATUS set to include 2. Any other value, including an empty
            // one, keeps the narrower set.
            SysParamSet param = MsSysParamSetDAL.GetData("PARAMNAME='PayAppFeeStatus'");
            if (param.PARAMVALUE != "2")//0先审批再对账,1先对账再审核,2不限制
                strSql.Append(" and f.FEESTATUS IN (0,8,9) ");
            else
                strSql.Append(" and f.FEESTATUS IN (2,0,8,9) ");

            // The GROUP BY must list every non-aggregated column of the SELECT, so a column added
            // to one list has to be added to the other as well.
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME");
            //添加排序
            string sLsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                // The grid sorts on FEEOBJNAME, which is not a column of this query. The
                // replacement points the ORDER BY at the grouped F.CUSTOMERNAME, which is output
                // under the alias CUSTNAME.
                sLsortstring = sLsortstring.Replace("FEEOBJNAME", "F.CUSTOMERNAME");
                strSql.Append(" order by " + sLsortstring);
            }
            else
            {
                strSql.Append(" order by b.ETD,b.MBLNO,b.BsNo");
            }
            return SetAddBillData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            // Each Do amount is filled from the same balance column as its Bal amount, so the
            // suggested amount to apply starts at the full open balance in every currency and
            // direction. FEEOBJNAME comes from the CUSTNAME alias.
            List<BillCustDetail> dataList = new List<BillCustDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dataReader.Read())
                {
                    #region 列表数据

                    BillCustDetail entity = new BillCustDetail();
                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    if (dataReader["ETD"] != DBNull.Value) entity.ETD = Convert.ToString(dataReader["ETD"]);
                    entity.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    entity.OPLB = Convert.ToString(dataReader["OPLB"]);
                    entity.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    entity.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    entity.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    entity.ORDERNO = Convert.ToString(dataReader["ORDERNO"]);
                    entity.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    entity.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    entity.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    entity.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    entity.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    entity.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    entity.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    entity.OP = Convert.ToString(dataReader["OP"]);
                    entity.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    entity.DOC = Convert.ToString(dataReader["DOC"]);
                    entity.SALE = Convert.ToString(dataReader["SALE"]);
                    entity.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    entity.FEEOBJNAME = Convert.ToString(dataReader["CUSTNAME"]);
                    if (dataReader["RMBDR"] != DBNull.Value) entity.RMBDrAmount = Convert.ToDecimal(dataReader["RMBDR"]);
                    if (dataReader["BALRMBDR"] != DBNull.Value) entity.RMBDrBalAmount = Convert.ToDecimal(dataReader["BALRMBDR"]);
                    if (dataReader["BALRMBDR"] != DBNull.Value) entity.RMBDrDoAmount = Convert.ToDecimal(dataReader["BALRMBDR"]);
                    if (dataReader["RMBCR"] != DBNull.Value) entity.RMBCrAmount = Convert.ToDecimal(dataReader["RMBCR"]);
                    if (dataReader["BALRMBCR"] != DBNull.Value) entity.RMBCrBalAmount = Convert.ToDecimal(dataReader["BALRMBCR"]);
                    if (dataReader["BALRMBCR"] != DBNull.Value) entity.RMBCrDoAmount = Convert.ToDecimal(dataReader["BALRMBCR"]);
                    if (dataReader["USDDR"] != DBNull.Value) entity.USDDrAmount = Convert.ToDecimal(dataReader["USDDR"]);
                    if (dataReader["BALUSDDR"] != DBNull.Value) entity.USDDrBalAmount = Convert.ToDecimal(dataReader["BALUSDDR"]);
                    if (dataReader["BALUSDDR"] != DBNull.Value) entity.USDDrDoAmount = Convert.ToDecimal(dataReader["BALUSDDR"]);
                    if (dataReader["USDCR"] != DBNull.Value) entity.USDCrAmount = Convert.ToDecimal(dataReader["USDCR"]);
                    if (dataReader["BALUSDCR"] != DBNull.Value) entity.USDCrBalAmount = Convert.ToDecimal(dataReader["BALUSDCR"]);
                    if (dataReader["BALUSDCR"] != DBNull.Value) entity.USDCrDoAmount = Convert.ToDecimal(dataReader["BALUSDCR"]);
                    if (dataReader["OTDR"] != DBNull.Value) entity.OTDrAmount = Convert.ToDecimal(dataReader["OTDR"]);
                    if (dataReader["BALOTDR"] != DBNull.Value) entity.OTDrBalAmount = Convert.ToDecimal(dataReader["BALOTDR"]);
                    if (dataReader["BALOTDR"] != DBNull.Value) entity.OTDrDoAmount = Convert.ToDecimal(dataReader["BALOTDR"]);
                    if (dataReader["OTCR"] != DBNull.Value) entity.OTCrAmount = Convert.ToDecimal(dataReader["OTCR"]);
                    if (dataReader["BALOTCR"] != DBNull.Value) entity.OTCrBalAmount = Convert.ToDecimal(dataReader["BALOTCR"]);
                    if (dataReader["BALOTCR"] != DBNull.Value) entity.OTCrDoAmount = Convert.ToDecimal(dataReader["BALOTCR"]);
                    if (dataReader["BALRMBINVDR"] != DBNull.Value) entity.BALRMBINVDR = Convert.ToDecimal(dataReader["BALRMBINVDR"]);
                    if (dataReader["BALRMBINVCR"] != DBNull.Value) entity.BALRMBINVCR = Convert.ToDecimal(dataReader["BALRMBINVCR"]);
                    if (dataReader["BALUSDINVDR"] != DBNull.Value) entity.BALUSDINVDR = Convert.ToDecimal(dataReader["BALUSDINVDR"]);
                    if (dataReader["BALUSDINVCR"] != DBNull.Value) entity.BALUSDINVCR = Convert.ToDecimal(dataReader["BALUSDINVCR"]);
                    #endregion
                    dataList.Add(entity);
                }
                dataReader.Close();
            }

            return dataList;
        }
        #endregion

        #region 添加费用单查询带入费用明细相关
        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            // Lists the fees with a non-zero open balance that match the caller's condition, with
            // no visibility filter. AddBill calls it to pick the fees it will add. It runs on its
            // own connection, outside any transaction held by the caller.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.invoice,f.remark");
            strSql.Append(" from ch_fee f  where (f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Applies the same PayAppFeeStatus rule as GetAddBillList, so both the summary grid
            // and the detail fees that AddBill adds use one FEESTATUS set.
            SysParamSet param = MsSysParamSetDAL.GetData("PARAMNAME='PayAppFeeStatus'");
            if (param.PARAMVALUE != "2")//0先审批再对账,1先对账再审核,2不限制
                strSql.Append(" and f.FEESTATUS IN (0,8,9) ");
            else
                strSql.Append(" and f.FEESTATUS IN (2,0,8,9) ");

            return SetFeeDetailData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            // invoice is not wrapped in isnull in this SELECT, so it is checked for DBNull here.
            // StlAmount is set to the open balance, which is the amount AddBill applies for each
            // fee.
            List<ChFeeDetail> dataList = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChFeeDetail entity = new ChFeeDetail();

                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    entity.CH_ID = Convert.ToString(dataReader["CH_ID"]);
                    entity.FeeType = Convert.ToInt16(dataReader["FeeType"]);
                    entity.FeeType_Ref = Convert.ToString(dataReader["FeeType_Ref"]);
                    entity.FeeName = Convert.ToString(dataReader["feeName"]);
                    entity.CustomerName = Convert.ToString(dataReader["customerName"]);
                    entity.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    if (dataReader["BalAmount"] != DBNull.Value) entity.BalAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    if (dataReader["BalAmount"] != DBNull.Value) entity.StlAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    entity.Currency = Convert.ToString(dataReader["Currency"]);
                    entity.ExChangerate = Convert.ToDecimal(dataReader["exChangerate"]);
                    if (dataReader["invoice"] != DBNull.Value) entity.Invoice = Convert.ToDecimal(dataReader["invoice"]);
                    entity.Remark = Convert.ToString(dataReader["Remark"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }


        /// <summary>
        /// 获取数据小计
        /// </summary>
        public static List<Chfee_do_Sum> GetAddSum(string strCondition, string userid, string usercode, string orgcode)
        {
            // Totals the open balance per FEETYPE and currency over fees in the search range, and
            // reuses BodySumSetData for mapping. For example, two FEETYPE 2 RMB fees with balances
            // 600 and 400 give one row of 1000. This query adds neither the zero-balance nor the
            // FEESTATUS filter.
            string strRange = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRange;
                }
                else
                {
                    strCondition = strRange;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT f.FEETYPE,(CASE f.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,f.CURRENCY,Sum(f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0)) AMOUNT ");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            strSql.Append(" Group by f.FEETYPE,f.CURRENCY");

            return BodySumSetData(strSql);
        }
        /// <summary>
        /// 获取汇率
        /// </summary>
        /// <param name="billcust"></param>
        /// <param name="billcurr"></param>
        /// <param name="feesql"></param>
        /// <returns></returns>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust, string billcurr, string feesql, bool custgroup = false)
        {
            // Returns the distinct currency and rate pairs among the fees that are not in the bill
            // currency. If one currency appears with two different rates, two rows come back, and
            // GetExrate later keeps whichever matching entry comes last. With custgroup set, the
            // customer filter is left out and fees of every customer are considered.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            if (!custgroup)
                strSql.Append(" FROM ch_fee f where CURRENCY<>'" + EscapeSql(billcurr) + "' AND CUSTOMERNAME='" + EscapeSql(billcust) + "'");
            else
                strSql.Append(" FROM ch_fee f where CURRENCY<>'" + EscapeSql(billcurr) + "'");
            if (!string.IsNullOrEmpty(feesql))
            {
                strSql.Append(" and " + feesql);
            }
            return SetCurrExrateData(strSql);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            // EXRATE is set to 0 and the stored fee rate goes to DFEXRATE. AddBill reads EXRATE
            // through GetExrate, so a list taken straight from here converts with a rate of 0
            // unless EXRATE is filled in first.
            List<ChFeeExrate> dataList = new List<ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChFeeExrate entity = new ChFeeExrate();
                    entity.CURR = Convert.ToString(dataReader["CURRENCY"]);
                    entity.EXRATE = 0;
                    if (dataReader["EXCHANGERATE"] != DBNull.Value) entity.DFEXRATE = Convert.ToDecimal(dataReader["EXCHANGERATE"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }


        #endregion

        #region 生成应付明细
        /// <summary>
        /// 生成应付明细
        /// </summary>
        public static HcUtility.Comm.DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList, string curr, string companyid)
        {
            // Adds a line to bill billno for each selected fee, and raises that fee's ORDERAMOUNT
            // by the applied amount, all in one transaction. Any exception rolls back every line
            // inserted in the call and returns a failed result. A null list commits an empty
            // transaction and reports success.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    #region 生成应付明细
                    DbCommand cmdFeeDo = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    DbCommand cmdOrder = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");

                    if (bodyList != null)
                    {
                        foreach (BillChfeeDetail vole in bodyList)
                        {
                            // The same two command objects are reused for every row, so their
                            // parameters are cleared each time to avoid adding the same names
                            // again.
                            cmdFeeDo.Parameters.Clear();
                            db.AddInParameter(cmdFeeDo, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdFeeDo, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmdFeeDo, "@BSNO", DbType.String, vole.BSNO);
                            db.AddInParameter(cmdFeeDo, "@MBLNO", DbType.String, vole.MBLNO);
                            db.AddInParameter(cmdFeeDo, "@HBLNO", DbType.String, vole.HBLNO);
                            db.AddInParameter(cmdFeeDo, "@CUSTOMERNAME", DbType.String, vole.FeeObjName);

                            // Only the first seven characters of BSNO are compared with the
                            // literal, and BSTYPE records the result. A BSNO shorter than seven
                            // characters makes Substring throw, which rolls back the whole call.
                            string bsnochk = vole.BSNO.Substring(0, 7);
                            if (bsnochk == "topseae")
                                db.AddInParameter(cmdFeeDo, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmdFeeDo, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmdFeeDo, "@FEEID", DbType.String, vole.CH_ID);
                            db.AddInParameter(cmdFeeDo, "@FEENAME", DbType.String, vole.FeeName);
                            // With an empty curr, the line keeps the fee's own currency; otherwise
                            // it is labelled with curr. In both branches AMOUNT is the unconverted
                            // DoAmount from the selected row, and EXCHANGERATE is taken from the
                            // fee.
                            if (curr == "")
                            {
                                db.AddInParameter(cmdFeeDo, "@CURRENCY", DbType.String, vole.Currency);
                                db.AddInParameter(cmdFeeDo, "@AMOUNT", DbType.Decimal, vole.DoAmount);
                            }
                            else
                            {
                                db.AddInParameter(cmdFeeDo, "@CURRENCY", DbType.String, curr);
                                db.AddInParameter(cmdFeeDo, "@AMOUNT", DbType.Decimal, vole.DoAmount);
                            }
                            // Every new line starts with DOAMOUNT 0 and gets the same fixed
                            // CATEGORY, BILLSTATUS and ISDELETED values that all inserts in this
                            // class use.
                            db.AddInParameter(cmdFeeDo, "@DOAMOUNT", DbType.Decimal, 0);
                            db.AddInParameter(cmdFeeDo, "@FEETYPE", DbType.Int16, vole.FeeType);
                            db.AddInParameter(cmdFeeDo, "@CATEGORY", DbType.Int16, 4);
                            db.AddInParameter(cmdFeeDo, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmdFeeDo, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmdFeeDo, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmdFeeDo, "@EXCHANGERATE", DbType.Decimal, vole.ExChangerate);
                            db.AddInParameter(cmdFeeDo, "@ORIGCURRENCY", DbType.String, vole.Currency);
                            // ORIGAMOUNT and the ORDERAMOUNT increment below use the same
                            // StlAmount. DelFeeDo later subtracts ORIGAMOUNT, which returns the
                            // fee to its earlier balance. For example, StlAmount 300 on a fee with
                            // ORDERAMOUNT 200 makes it 500, and the fee's open balance falls by
                            // 300.
                            db.AddInParameter(cmdFeeDo, "@ORIGAMOUNT", DbType.Decimal, vole.StlAmount);
                            db.AddInParameter(cmdFeeDo, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmdFeeDo, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmdFeeDo, dbTrans);


                            cmdOrder.Parameters.Clear();
                            db.AddInParameter(cmdOrder, "@GID", DbType.String, vole.CH_ID);
                            db.AddInParameter(cmdOrder, "@ORDERAMOUNT", DbType.Decimal, vole.StlAmount);
                            db.ExecuteNonQuery(cmdOrder, dbTrans);
                        }
                    }
                    #endregion

                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    // The exception is discarded and the caller receives only the generic message.
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            ;
            // Message starts out null or empty, so the concatenation yields just the success text.
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 添加应付费用
        /// <summary>
        /// 添加应付费用
        /// </summary>
        public static HcUtility.Comm.DBResult AddBill(string billno, string billcust, string billcurr, string feesql, List<ChFeeExrate> exratelist, string companyid, bool custgroup = false)
        {
            // Unlike AddDetail, this method chooses the fees itself, from feesql, and converts
            // amounts into the bill currency with the rates in exratelist. Each fee gets a line
            // plus an ORDERAMOUNT increment, and all of them share one transaction that is rolled
            // back on any exception.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    // Without custgroup, only fees whose CUSTOMERNAME equals billcust are taken.
                    // The name is quoted as a literal after its single quotes are doubled.
                    if (!custgroup)
                        feesql = feesql + " AND CUSTOMERNAME='" + EscapeSql(billcust) + "'";

                    // GetFeeDetailList reads on its own connection before any insert. It returns
                    // only fees with a non-zero open balance in the allowed FEESTATUS set, and
                    // each fee's StlAmount is its full open balance.
                    List<ChFeeDetail> dt = GetFeeDetailList(feesql);

                    #region 生成应付明细
                    DbCommand cmdFeeDo = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    DbCommand cmdOrder = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");

                    if (dt != null)
                    {
                        foreach (ChFeeDetail vole in dt)
                        {
                            cmdFeeDo.Parameters.Clear();
                            db.AddInParameter(cmdFeeDo, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdFeeDo, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmdFeeDo, "@BSNO", DbType.String, vole.BSNO);
                            // Lines created here carry empty MBLNO and HBLNO, unlike AddDetail,
                            // which copies them from the selected rows.
                            db.AddInParameter(cmdFeeDo, "@MBLNO", DbType.String, "");
                            db.AddInParameter(cmdFeeDo, "@HBLNO", DbType.String, "");
                            db.AddInParameter(cmdFeeDo, "@CUSTOMERNAME", DbType.String, vole.CustomerName);

                            string bsnochk = vole.BSNO.Substring(0, 7);
                            if (bsnochk == "topseae")
                                db.AddInParameter(cmdFeeDo, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmdFeeDo, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmdFeeDo, "@FEEID", DbType.String, vole.CH_ID);
                            db.AddInParameter(cmdFeeDo, "@FEENAME", DbType.String, vole.FeeName);
                            // A null or empty billcurr leaves each line in its fee's currency;
                            // otherwise every line is labelled with billcurr, whatever the fee's
                            // own currency.
                            if (billcurr == null || billcurr == "")
                                db.AddInParameter(cmdFeeDo, "@CURRENCY", DbType.String, vole.Currency);
                            else
                                db.AddInParameter(cmdFeeDo, "@CURRENCY", DbType.String, billcurr);
                            // The amount is converted only when billcurr is set and differs from
                            // the fee currency. For example, with billcurr RMB, a USD fee with
                            // StlAmount 100 and a USD rate of 7 gives AMOUNT 700, EXCHANGERATE 7
                            // and ORIGAMOUNT 100. Same-currency fees, and all fees when billcurr
                            // is empty, keep the amount with rate 1.
                            if (billcurr == vole.Currency)
                            {
                                db.AddInParameter(cmdFeeDo, "@AMOUNT", DbType.Decimal, vole.StlAmount);
                                db.AddInParameter(cmdFeeDo, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(cmdFeeDo, "@EXCHANGERATE", DbType.Decimal, 1);
                            }
                            else
                            {
                                if (billcurr == null || billcurr == "")
                                {
                                    db.AddInParameter(cmdFeeDo, "@AMOUNT", DbType.Decimal, vole.StlAmount);
                                    db.AddInParameter(cmdFeeDo, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(cmdFeeDo, "@EXCHANGERATE", DbType.Decimal, 1);
                                }
                                else
                                {
                                    // If exratelist has no entry for the fee's currency, the rate
                                    // is 0. The line is then inserted with AMOUNT 0 while
                                    // ORIGAMOUNT and ORDERAMOUNT still carry the full original
                                    // amount.
                                    decimal exrate = GetExrate(vole.Currency, exratelist);
                                    db.AddInParameter(cmdFeeDo, "@AMOUNT", DbType.Decimal, vole.StlAmount * exrate);
                                    db.AddInParameter(cmdFeeDo, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(cmdFeeDo, "@EXCHANGERATE", DbType.Decimal, exrate);
                                }
                            }
                            db.AddInParameter(cmdFeeDo, "@FEETYPE", DbType.Int16, vole.FeeType);
                            db.AddInParameter(cmdFeeDo, "@ORIGCURRENCY", DbType.String, vole.Currency);
                            db.AddInParameter(cmdFeeDo, "@ORIGAMOUNT", DbType.Decimal, vole.StlAmount);
                            db.AddInParameter(cmdFeeDo, "@CATEGORY", DbType.Int16, 4);
                            db.AddInParameter(cmdFeeDo, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmdFeeDo, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmdFeeDo, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmdFeeDo, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmdFeeDo, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmdFeeDo, dbTrans);


                            cmdOrder.Parameters.Clear();
                            db.AddInParameter(cmdOrder, "@GID", DbType.String, vole.CH_ID);
                            // ORDERAMOUNT is raised by the original-currency StlAmount, not the
                            // converted AMOUNT, because ch_fee balances are kept in the fee's own
                            // currency.
                            db.AddInParameter(cmdOrder, "@ORDERAMOUNT", DbType.Decimal, vole.StlAmount);
                            db.ExecuteNonQuery(cmdOrder, dbTrans);
                        }
                    }
                    #endregion
                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            ;
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        /// <summary>
        /// 获取汇率
        /// </summary>
        /// <param name="curr"></param>
        /// <param name="exratelist"></param>
        /// <returns></returns>
        public static decimal GetExrate(string curr, List<ChFeeExrate> exratelist)
        {
            // Scans the whole list and returns the EXRATE of the last entry whose CURR matches,
            // with the comparison sensitive to case. For example, entries USD 7.1 and USD 7.2 give
            // 7.2. A null list or no match gives 0.
            decimal exrate = 0;
            if (exratelist != null)
            {
                foreach (ChFeeExrate vole in exratelist)
                {
                    if (vole.CURR == curr)
                    {
                        exrate = vole.EXRATE;
                    }
                }
            }
            return exrate;
        }

        #endregion

        #region 删除应付明细
        /// <summary>
        /// 删除应付明细
        /// </summary>
        public static HcUtility.Comm.DBResult DelFeeDo(List<Chfee_do_detail> boday)
        {
            // Reverses AddDetail and AddBill for each given line: it deletes the ch_fee_do row by
            // FEEDOID and subtracts the line's ORIGAMOUNT from ORDERAMOUNT on the fee FEEID. The
            // fields must be filled the way BodySetData fills them. All deletions share one
            // transaction, and an exception rolls back every one of them.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmdDo = db.GetSqlStringCommand("delete from ch_fee_do where GID=@FEEDOID");
                        //减去对应费用被冲销的金额
                        DbCommand cmdOrder = db.GetSqlStringCommand("update ch_fee set ORDERAMOUNT=ORDERAMOUNT-@ORIGAMOUNT where GID=@GID");

                        foreach (Chfee_do_detail v in boday)
                        {
                            cmdDo.Parameters.Clear();
                            db.AddInParameter(cmdDo, "@FEEDOID", DbType.String, v.FEEDOID);
                            db.ExecuteNonQuery(cmdDo, dbTrans);

                            cmdOrder.Parameters.Clear();
                            db.AddInParameter(cmdOrder, "@ORIGAMOUNT", DbType.Decimal, v.ORIGAMOUNT);
                            db.AddInParameter(cmdOrder, "@GID", DbType.String, v.FEEID);
                            db.ExecuteNonQuery(cmdOrder, dbTrans);
                        }
                    }

                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            ;
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        #endregion

        #region 更新订单已对账金额、已申请金额等字段 单一查询
        /// <summary>
        /// Runs the stored procedure p_update_payapplycation for this bill with no transaction,
        /// then recomputes BS_CUSTOMERNAME. The method returns 0 whenever it completes. An
        /// exception from the procedure propagates to the caller, while Set_BS_CUSTOMERNAME catches
        /// its own errors and its result is not checked.
        /// </summary>
        public static int p_update_Amount(string billno)
        {

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdOrder = db.GetStoredProcCommand("p_update_payapplycation");
            db.AddInParameter(cmdOrder, "@con_no", DbType.String, billno);
            db.ExecuteNonQuery(cmdOrder);
            HcUtility.Comm.DBResult result = Set_BS_CUSTOMERNAME(billno);
            return 0;
        }
        /// <summary>
        /// 更新客户
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult Set_BS_CUSTOMERNAME(string billno)
        {
            // Rewrites BS_CUSTOMERNAME from the database function F_chfeedo_Client for this bill.
            // The bill number is bound twice, once for the function argument and once for the
            // WHERE, with the same value.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BS_CUSTOMERNAME=(select dbo.F_chfeedo_Client(@BILLNO)) where billno=@BILLNO2 ");
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                    db.AddInParameter(cmd, "@BILLNO2", DbType.String, billno);
                    db.ExecuteNonQuery(cmd, dbTrans);

                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            ;
            result.Success = true;
            result.Message = "保存成功" + result.Message;

            return result;
        }

        #endregion

        #region 提交审核
        /// <summary>
        /// Starts the named workflow for one bill, then sets its status. If the workflow reports
        /// its last step, BILLSTATUS becomes 0 and the auditor and time are recorded; otherwise
        /// BILLSTATUS becomes 2. If the workflow call fails, the result reports failure and the
        /// transaction commits with nothing written.
        /// </summary>
        public static HcUtility.Comm.DBResult SubmitAudit(string WorkFlowName, string USERID, string bill)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {

                    // WorkFlowStart is not given dbTrans, so it is not part of the transaction
                    // that the rollback below undoes.
                    Resultmb resultmb = WorkFlowDAL.WorkFlowStart(WorkFlowName, bill, USERID);
                    if (resultmb.Success)
                    {
                        DbCommand cmd = db.GetSqlStringCommand(@"BILLNO=@BILLNO");
                        if (resultmb.islast)
                        {
                            // The user id and the current local time go into the text as literals,
                            // with the time formatted "yyyy-MM-dd HH:mm:ss"; only BILLNO is a
                            // parameter.
                            cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=0,AUDITUSER='" + EscapeSql(USERID) + "',AUDITTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where BILLNO=@BILLNO");
                        }
                        else
                        {
                            cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                        }
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, dbTrans);

                        result = new HcUtility.Comm.DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "提交审核错误!";
                    }
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员  " + e.Message;
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// 提交审核
        /// </summary>
        public static HcUtility.Comm.DBResult SubmitAuditList(string WorkFlowName, string USERID, string bills)
        {
            // Applies the SubmitAudit logic to each comma-separated bill inside one shared
            // transaction. Each bill overwrites result, so the returned result describes only the
            // last bill processed. An exception at any bill rolls back the status updates for
            // every bill and returns a generic message without the exception text.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();

            // Split keeps empty entries. For example, "P1,P2" gives two bills, and an empty string
            // gives one empty bill number, which then goes through the workflow call.
            string[] bill = bills.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    foreach (string v in bill)
                    {

                        Resultmb resultmb = WorkFlowDAL.WorkFlowStart(WorkFlowName, v, USERID);
                        if (resultmb.Success)
                        {
                            DbCommand cmd = db.GetSqlStringCommand(@"BILLNO=@BILLNO");
                            if (resultmb.islast)
                            {
                                cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=0,AUDITUSER='" + EscapeSql(USERID) + "',AUDITTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where BILLNO=@BILLNO");
                            }
                            else
                            {
                                cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                            }
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, v);
                            db.ExecuteNonQuery(cmd, dbTrans);

                            result = new HcUtility.Comm.DBResult();
                            result.Success = true;
                            result.Message = "提交审核成功";
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "提交审核错误!";
                        }
                    }
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;

        }


        /// <summary>
        /// Resets the workflow for one bill and, if that works, sets BILLSTATUS to 1. A failed
        /// reset returns the message that the bill has been partly audited, and the transaction
        /// still commits with nothing written.
        /// </summary>
        public static HcUtility.Comm.DBResult SubmitAuditBack(string WorkFlowName, string USERID, string bill)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    Resultmb resultmb = WorkFlowDAL.WorkFlowReset(WorkFlowName, bill, USERID);
                    if (resultmb.Success)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, dbTrans);

                        result = new HcUtility.Comm.DBResult();
                        result.Success = true;
                        result.Message = "撤销提交成功";
                    }
                    else
                    {
                        result = new HcUtility.Comm.DBResult();
                        result.Success = false;
                        result.Message = "已部分审核此业务,不允许撤回提交！";
                    }

                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// 撤销提交
        /// </summary>
        public static HcUtility.Comm.DBResult SubmitAuditBackList(string WorkFlowName, string USERID, string bills)
        {
            // Applies SubmitAuditBack to each comma-separated bill inside one transaction. As in
            // SubmitAuditList, the returned result reflects only the last bill, and an exception
            // undoes every status update made in the call.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();


            string[] bill = bills.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    foreach (string v in bill)
                    {
                        Resultmb resultmb = WorkFlowDAL.WorkFlowReset(WorkFlowName, v, USERID);
                        if (resultmb.Success)
                        {
                            DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, v);
                            db.ExecuteNonQuery(cmd, dbTrans);

                            result = new HcUtility.Comm.DBResult();
                            result.Success = true;
                            result.Message = "撤销提交成功";
                        }
                        else
                        {
                            result = new HcUtility.Comm.DBResult();
                            result.Success = false;
                            result.Message = "已部分审核此业务,不允许撤回提交！";
                        }
                    }
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        #endregion

        #region 更新确认状态
        /// <summary>
        /// Writes the same ISAPP value, type, to every comma-separated bill, sent as a string
        /// parameter. No bill is checked first. Because Split always returns at least one element,
        /// the loop runs at least once, so success is reported unless an exception occurs. The
        /// connection is disposed in the finally block instead of a using block.
        /// </summary>
        public static HcUtility.Comm.DBResult UpdateApp(string bills, string type)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            string[] bill = bills.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            DbConnection dbConnection = db.CreateConnection();
            try
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    foreach (string v in bill)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set ISAPP=@ISAPP where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@ISAPP", DbType.String, type);
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, v);
                        db.ExecuteNonQuery(cmd, dbTrans);

                        result = new HcUtility.Comm.DBResult();
                        result.Success = true;
                        result.Message = "提交成功";
                    }
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            finally
            {
                if (dbConnection != null) dbConnection.Dispose();
            }
            return result;
        }
        #endregion

        #region 审核 & 反审核
        /// <summary>
        /// 审核
        /// </summary>
        public static HcUtility.Comm.DBResult AuditList(List<ChPayapplication> boday, string USERID)
        {
            // Audits each bill in the list. A bill is skipped and named in the message when any of
            // its fees has a FEESTATUS outside 0, 8 and 9. Bills whose BILLSTATUS on the passed
            // object, not re-read from the database, is 2 or 6 are recorded in the FeeSettleAudit
            // workflow. The last step sets BILLSTATUS 0, and any earlier step records only the
            // auditor and time.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    string msg = "";
                    if (boday != null)
                    {
                        // Both commands are built once with the user and timestamp as literals, so
                        // every bill audited in this call gets the same AUDITTIME. Only BILLNO is
                        // rebound for each bill.
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=0,AUDITUSER='" + EscapeSql(USERID) + "',AUDITTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where BILLNO=@BILLNO");
                        DbCommand cmd1 = db.GetSqlStringCommand("update ch_fee_payapplication set AUDITUSER='" + EscapeSql(USERID) + "',AUDITTIME='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where BILLNO=@BILLNO");
                        foreach (ChPayapplication v in boday)
                        {
                            // The bill number is quoted into the subquery after EscapeSql.
                            // GetRdCount counts fees linked to this bill through ch_fee_do whose
                            // status is outside the allowed set, and any count above 0 blocks the
                            // audit.
                            int k = GetRdCount(" FEESTATUS NOT IN (0,8,9) AND GID IN (SELECT FEEID FROM CH_FEE_DO WHERE BILLNO='" + EscapeSql(v.BILLNO) + "')");
                            if (k == 0)
                            {
                                if (v.BILLSTATUS == 2 || v.BILLSTATUS == 6)
                                {
                                    Resultmb resultmb = WorkFlowDAL.InsertWorkFlowDo("FeeSettleAudit", v.BILLNO, USERID);
                                    if (resultmb.Success)
                                    {
                                        if (resultmb.islast)
                                        {
                                            cmd.Parameters.Clear();
                                            db.AddInParameter(cmd, "@BILLNO", DbType.String, v.BILLNO);
                                            db.ExecuteNonQuery(cmd, dbTrans);
                                        }
                                        else
                                        {
                                            cmd1.Parameters.Clear();
                                            db.AddInParameter(cmd1, "@BILLNO", DbType.String, v.BILLNO);
                                            db.ExecuteNonQuery(cmd1, dbTrans);
                                        }

                                    }
                                }
                            }
                            else
                            {
                                msg = msg + "单号：" + v.BILLNO + ",";
                            }
                        }
                    }
                    // Produces text such as "，但其中(单号：P1,单号：P2,)存在未审核费用明细..." after the success
                    // text. The result still reports success even when every bill was blocked or
                    // skipped.
                    if (msg != "") msg = "，但其中(" + msg + ")存在未审核费用明细,未审核通过,请先审核费用！";

                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "审核通过" + msg;
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "审核出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 反审核
        /// </summary>
        public static HcUtility.Comm.DBResult AuditBackList(List<ChPayapplication> boday, string USERID)
        {
            // Sends back bills whose passed BILLSTATUS is 2 or 0. If deleting the FeeSettleAudit
            // workflow entry succeeds, the bill is set to BILLSTATUS 6 and its auditor and audit
            // time are cleared. Bills with other statuses, or a failed workflow delete, are
            // skipped without a message, and the result always reports success unless an exception
            // occurs.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=6,AUDITUSER='',AUDITTIME=null where BILLNO=@BILLNO");
                        foreach (ChPayapplication v in boday)
                        {
                            if (v.BILLSTATUS == 2 || v.BILLSTATUS == 0)
                            {
                                Resultmb resultmb = WorkFlowDAL.DeleteWorkFlowDo("FeeSettleAudit", v.BILLNO, USERID, "");
                                if (resultmb.Success)
                                {
                                    cmd.Parameters.Clear();
                                    db.AddInParameter(cmd, "@BILLNO", DbType.String, v.BILLNO);
                                    db.ExecuteNonQuery(cmd, dbTrans);
                                }
                            }
                        }
                    }

                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "完成驳回";
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "驳回出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "完成驳回";
            return result;
        }

        #endregion

        #region 查询 对账发票主单
        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<ChBalapplication> GetBalList(string billno)
        {
            // Returns one row for each row of v_fee_do_invoicehexiao that belongs to this payment
            // bill. The header columns come from the left-joined ch_fee_balapplication, so a view
            // row with no matching BALBILLNO gives empty or default header fields. RMBSTLAMOUNT
            // and USDSTLAMOUNT come from the view.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [GID],cm.BILLNO,[BILLSTATUS],[CUSTOMERNAME],[AMOUNTRMB],[RATE],[AMOUNTUSD],[APPLICANT] ");
            strSql.Append(",[APPLYTIME],[ENTERTIME],[AUDITUSER],[AUDITTIME],[REMARK],[ISDELETE] ,[DELETEUSER]");
            strSql.Append(",[DELETETIME],[COMPANYID] ,[CURR],");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.AUDITUSER) as AUDITUSERREF");
            strSql.Append(",f.RMBSTLAMOUNT ");
            strSql.Append(",f.USDSTLAMOUNT ");
            strSql.Append(" FROM v_fee_do_invoicehexiao f left join ch_fee_balapplication cm on (cm.BILLNO=f.BALBILLNO) where f.BILLNO='" + EscapeSql(billno) + "'");

            return SetBalData(strSql);
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<ChBalapplication> SetBalData(StringBuilder strSql)
        {
            // Shared by GetBalList and GetBalAddList. STLAMOUNTRMB and STLAMOUNTUSD start equal to
            // the balances, so by default the whole balance is applied. AddBalDetail later uses
            // these two fields as the amounts to spread over fee lines. APPLYTIME is stored as a
            // "yyyy-MM-dd" string on this model.
            List<ChBalapplication> dataList = new List<ChBalapplication>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChBalapplication entity = new ChBalapplication();
                    entity.GID = Convert.ToString(dataReader["GID"]);
                    entity.BILLNO = Convert.ToString(dataReader["BILLNO"]);
                    if (dataReader["BILLSTATUS"] != DBNull.Value) entity.BILLSTATUS = Convert.ToInt32(dataReader["BILLSTATUS"]);
                    entity.BILLSTATUSREF = Convert.ToString(dataReader["BILLSTATUSREF"]);
                    entity.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    if (dataReader["AMOUNTRMB"] != DBNull.Value) entity.AMOUNTRMB = Convert.ToDecimal(dataReader["AMOUNTRMB"]);
                    if (dataReader["AMOUNTUSD"] != DBNull.Value) entity.AMOUNTUSD = Convert.ToDecimal(dataReader["AMOUNTUSD"]);
                    if (dataReader["RMBSTLAMOUNT"] != DBNull.Value) entity.BALAMOUNTRMB = Convert.ToDecimal(dataReader["RMBSTLAMOUNT"]);
                    if (dataReader["USDSTLAMOUNT"] != DBNull.Value) entity.BALAMOUNTUSD = Convert.ToDecimal(dataReader["USDSTLAMOUNT"]);
                    entity.STLAMOUNTRMB = entity.BALAMOUNTRMB;
                    entity.STLAMOUNTUSD = entity.BALAMOUNTUSD;
                    entity.APPLICANT = Convert.ToString(dataReader["APPLICANT"]);
                    entity.APPLICANTNAME = Convert.ToString(dataReader["APPLICANTNAME"]);
                    if (dataReader["APPLYTIME"] != DBNull.Value) entity.APPLYTIME = Convert.ToDateTime(dataReader["APPLYTIME"]).ToString("yyyy-MM-dd");
                    if (dataReader["ENTERTIME"] != DBNull.Value) entity.ENTERTIME = Convert.ToDateTime(dataReader["ENTERTIME"]);
                    entity.REMARK = Convert.ToString(dataReader["REMARK"]);
                    entity.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public static List<ChBalapplication> GetBalAddList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // Returns balance applications in the user's APPLICANT range that still have something
            // to settle. Signed per-currency totals from v_BalStlSum are computed for each header,
            // and headers where both the RMB and the non-RMB total are 0 are dropped.
            string strRange = GetRangDAListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRange;
                }
                else
                {
                    strCondition = strRange;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from (SELECT cm.GID,cm.BILLNO,cm.BILLSTATUS,cm.CUSTOMERNAME,cm.AMOUNTRMB,cm.RATE,cm.AMOUNTUSD,cm.APPLICANT ");
            strSql.Append(",cm.APPLYTIME,cm.ENTERTIME,cm.AUDITUSER,cm.AUDITTIME,cm.REMARK");
            strSql.Append(",cm.COMPANYID ,cm.CURR,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.AUDITUSER) as AUDITUSERREF");
            // FEETYPE 1 rows are negated. For example, balances of 300 with FEETYPE 2 and 100 with
            // FEETYPE 1, both RMB, give RMBSTLAMOUNT 200. Non-RMB currencies are all added
            // together in the USD columns.
            strSql.Append(",sum(CASE WHEN b.CURRENCY='RMB' THEN CASE WHEN b.FEETYPE=1 then -b.balamount else b.balamount end ELSE 0 END) as RMBSTLAMOUNT ");
            strSql.Append(",sum(CASE WHEN b.CURRENCY='RMB' THEN CASE WHEN b.FEETYPE=1 then -b.ORIGAMOUNT else b.ORIGAMOUNT end ELSE 0 END) as RMBORIGAMOUNT ");
            strSql.Append(",sum(CASE WHEN b.CURRENCY!='RMB' THEN CASE WHEN b.FEETYPE=1 then -b.balamount else b.balamount end ELSE 0 END) as USDSTLAMOUNT ");
            strSql.Append(",sum(CASE WHEN b.CURRENCY!='RMB' THEN CASE WHEN b.FEETYPE=1 then -b.ORIGAMOUNT else b.ORIGAMOUNT end ELSE 0 END) as USDORIGAMOUNT ");
            strSql.Append(" FROM ch_fee_balapplication cm left join v_BalStlSum b on (b.BALBILLNO=cm.BILLNO) where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The caller's condition filters inside the grouped subquery, while the sort is
            // applied to the outer query tt. The sort string must therefore use tt's column names
            // without the cm prefix, such as APPLYTIME.
            string sLsortstring = DatasetSort.Getsortstring(sort);
            strSql.Append(" GROUP BY cm.GID,cm.BILLNO,cm.BILLSTATUS,cm.CUSTOMERNAME,cm.AMOUNTRMB,cm.RATE,cm.AMOUNTUSD,cm.APPLICANT ");
            strSql.Append(",cm.APPLYTIME,cm.ENTERTIME,cm.AUDITUSER,cm.AUDITTIME,cm.REMARK");
            strSql.Append(",cm.COMPANYID ,cm.CURR ");
            // Because of the left join, a header with no v_BalStlSum rows gets NULL totals. NULL
            // != 0 is not true, so that header is filtered out as well.
            strSql.Append(" ) as tt where RMBSTLAMOUNT!=0 or USDSTLAMOUNT!=0 ");
            if (!string.IsNullOrEmpty(sLsortstring))
            {
                strSql.Append(" order by " + sLsortstring);
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }
            return SetBalData(strSql);
        }
        #endregion

        #region 查询 对账发票明细
        /// <summary>
        /// 获取费用数据
        /// </summary>
        public static List<ChFeeDetail> GetBalFeeDetailList(string strCondition)
        {
            // Lists the invoice-linked fee lines, ch_fee_do_invoice rows d joined to their ch_fee
            // rows f, whose fee has a non-zero open balance. Because the WHERE tests f columns, d
            // rows with no matching fee drop out even though the join is a left join.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,f.FeeType,d.GID FEEDOID,d.MBLNO,d.HBLNO");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,d.ORIGAMOUNT,f.currency,f.exChangerate,f.invoice");
            strSql.Append(" from ch_fee_do_invoice d left join ch_fee f on (f.GID=d.FEEID) where (f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            return SetBalFeeDetailData(strSql);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<ChFeeDetail> SetBalFeeDetailData(StringBuilder strSql)
        {
            // CH_ID receives the ch_fee_do_invoice GID and FEEID receives the ch_fee GID, which is
            // the reverse of SetFeeDetailData, where CH_ID is the fee GID. A NULL balance falls
            // back to Amount, and StlAmount always ends equal to BalAmount.
            List<ChFeeDetail> dataList = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {

                    ChFeeDetail entity = new ChFeeDetail();

                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    entity.CH_ID = Convert.ToString(dataReader["FEEDOID"]);
                    entity.FEEID = Convert.ToString(dataReader["CH_ID"]);
                    entity.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    entity.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    entity.FeeType = Convert.ToInt16(dataReader["FeeType"]);
                    entity.FeeType_Ref = Convert.ToString(dataReader["FeeType_Ref"]);
                    entity.FeeName = Convert.ToString(dataReader["feeName"]);
                    entity.CustomerName = Convert.ToString(dataReader["customerName"]);
                    entity.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    if (dataReader["ORIGAMOUNT"] != DBNull.Value) entity.StlAmount = Convert.ToDecimal(dataReader["ORIGAMOUNT"]);
                    if (dataReader["BalAmount"] != DBNull.Value)
                    {
                        entity.BalAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    }
                    else
                        entity.BalAmount = entity.Amount;
                    entity.StlAmount = entity.BalAmount;
                    entity.Currency = Convert.ToString(dataReader["Currency"]);
                    entity.ExChangerate = Convert.ToDecimal(dataReader["exChangerate"]);
                    if (dataReader["invoice"] != DBNull.Value) entity.Invoice = Convert.ToDecimal(dataReader["invoice"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 获取费用数据
        /// </summary>
        public static List<ChFeeDetail> GetBalFeeDetailList(string strCondition, Database db, DbTransaction tran)
        {
            // Same query with d.BILLNO added, run on the caller's Database and transaction. Reads
            // made from inside AddBalDetail therefore see rows that the transaction has already
            // written.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT d.BILLNO,");
            strSql.Append("f.BSNO,f.GID AS CH_ID,f.FeeType,d.GID FEEDOID,d.MBLNO,d.HBLNO");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,d.ORIGAMOUNT,f.currency,f.exChangerate,f.invoice");
            strSql.Append(" from ch_fee_do_invoice d left join ch_fee f on (f.GID=d.FEEID) where (f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            return SetBalFeeDetailData(strSql, db, tran);
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<ChFeeDetail> SetBalFeeDetailData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            List<ChFeeDetail> dataList = new List<ChFeeDetail>();
            using (IDataReader dataReader = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChFeeDetail entity = new ChFeeDetail();

                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    entity.CH_ID = Convert.ToString(dataReader["FEEDOID"]);
                    entity.FEEID = Convert.ToString(dataReader["CH_ID"]);
                    entity.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    entity.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    // BILLNO is the ch_fee_do_invoice bill, which AddBalDetail stores as PAYBILLNO
                    // in the link table.
                    entity.BILLNO = Convert.ToString(dataReader["BILLNO"]);
                    entity.FeeType = Convert.ToInt16(dataReader["FeeType"]);
                    entity.FeeType_Ref = Convert.ToString(dataReader["FeeType_Ref"]);
                    entity.FeeName = Convert.ToString(dataReader["feeName"]);
                    entity.CustomerName = Convert.ToString(dataReader["customerName"]);
                    entity.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    if (dataReader["ORIGAMOUNT"] != DBNull.Value) entity.StlAmount = Convert.ToDecimal(dataReader["ORIGAMOUNT"]);
                    if (dataReader["BalAmount"] != DBNull.Value)
                    {
                        entity.BalAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    }
                    else
                        entity.BalAmount = entity.Amount;
                    entity.StlAmount = entity.BalAmount;
                    entity.Currency = Convert.ToString(dataReader["Currency"]);
                    entity.ExChangerate = Convert.ToDecimal(dataReader["exChangerate"]);
                    if (dataReader["invoice"] != DBNull.Value) entity.Invoice = Convert.ToDecimal(dataReader["invoice"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }
        #endregion

        #region 生成应付明细
        /// <summary>
        /// 生成应付明细
        /// </summary>
        public static HcUtility.Comm.DBResult AddBalDetail(string billno, List<ChBalapplication> bodyList, string companyid)
        {
            // For each balance application, this method spreads its STLAMOUNTRMB and STLAMOUNTUSD
            // over the fee lines of all invoice bills under that BALBILLNO, in the order the query
            // returns them. Each amount allocated produces a ch_fee_do line, an ORDERAMOUNT
            // increment and a ch_fee_do_payapplication link row. The stored procedure then runs
            // for billno, and everything commits or rolls back together.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    #region 生成应付明细
                    DbCommand cmdFeeDo = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    DbCommand cmdOrder = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");

                    // Each link row ties the new payment line (FEEDOID) to the invoice line it
                    // came from (PAY_FEEDOID) and its bill (PAYBILLNO). DelBalApp uses these rows
                    // to find what to undo.
                    DbCommand cmdPayApply = db.GetSqlStringCommand(@"insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME,PAYDOAMOUNT) 
                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME,@PAYDOAMOUNT) ");

                    DbCommand cmd = db.GetStoredProcCommand("p_update_payapplycation");

                    if (bodyList != null)
                    {
                        foreach (ChBalapplication v in bodyList)
                        {
                            // The fee lines are read inside dbTrans so that they reflect
                            // ORDERAMOUNT increments made earlier in this same call.
                            List<ChFeeDetail> dt = GetBalFeeDetailList(" d.BILLNO in (select BILLNO FROM ch_fee_invoicehexiao WHERE BALBILLNO='" + EscapeSql(v.BILLNO) + "') ", db, dbTrans);
                            // Each balance application starts with its own RMB and non-RMB
                            // amounts; nothing left over carries into the next application.
                            decimal rmb = v.STLAMOUNTRMB;
                            decimal usd = v.STLAMOUNTUSD;

                            if (dt != null)
                            {
                                foreach (ChFeeDetail vole in dt)
                                {
                                    string feedoid = Guid.NewGuid().ToString();

                                    decimal amount = 0;


                                    // Once both amounts reach 0, the remaining lines are skipped
                                    // but still iterated. Lines with a zero balance never produce
                                    // a row.
                                    if (rmb != 0 || usd != 0)
                                    {
                                        if (vole.BalAmount != 0)
                                        {

                                            // RMB lines draw from the rmb amount, and every other
                                            // currency draws from the usd amount.
                                            if (vole.Currency == "RMB")
                                            {
                                                // Each line takes the smaller of its balance and
                                                // what remains. For example, rmb 100 with lines of
                                                // 60 and 70 gives 60, leaving 40, and then 40,
                                                // leaving 0.
                                                if (vole.BalAmount <= rmb)
                                                {
                                                    amount = vole.BalAmount;
                                                }
                                                else
                                                {
                                                    amount = rmb;
                                                }
                                                rmb = rmb - amount;
                                            }
                                            else
                                            {
                                                if (vole.BalAmount <= usd)
                                                {
                                                    amount = vole.BalAmount;
                                                }
                                                else
                                                {
                                                    amount = usd;
                                                }
                                                usd = usd - amount;
                                            }

                                            //费用明细
                                            cmdFeeDo.Parameters.Clear();
                                            db.AddInParameter(cmdFeeDo, "@GID", DbType.String, feedoid);
                                            db.AddInParameter(cmdFeeDo, "@BILLNO", DbType.String, billno);
                                            db.AddInParameter(cmdFeeDo, "@BSNO", DbType.String, vole.BSNO);
                                            db.AddInParameter(cmdFeeDo, "@MBLNO", DbType.String, "");
                                            db.AddInParameter(cmdFeeDo, "@HBLNO", DbType.String, "");
                                            db.AddInParameter(cmdFeeDo, "@CUSTOMERNAME", DbType.String, vole.CustomerName);
                                            // BSTYPE is always true here and EXCHANGERATE is 1,
                                            // since the line keeps the fee's own currency and
                                            // amount. AddDetail and AddBill instead derive BSTYPE
                                            // from the BSNO prefix.
                                            db.AddInParameter(cmdFeeDo, "@BSTYPE", DbType.Boolean, true);
                                            db.AddInParameter(cmdFeeDo, "@FEEID", DbType.String, vole.FEEID);
                                            db.AddInParameter(cmdFeeDo, "@FEENAME", DbType.String, vole.FeeName);
                                            db.AddInParameter(cmdFeeDo, "@CURRENCY", DbType.String, vole.Currency);
                                            db.AddInParameter(cmdFeeDo, "@AMOUNT", DbType.Decimal, amount);
                                            db.AddInParameter(cmdFeeDo, "@DOAMOUNT", DbType.Decimal, 0);
                                            db.AddInParameter(cmdFeeDo, "@FEETYPE", DbType.Int16, vole.FeeType);
                                            db.AddInParameter(cmdFeeDo, "@CATEGORY", DbType.Int16, 4);
                                            db.AddInParameter(cmdFeeDo, "@BILLSTATUS", DbType.Int16, 1);
                                            db.AddInParameter(cmdFeeDo, "@ISDELETED", DbType.Boolean, false);
                                            db.AddInParameter(cmdFeeDo, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                            db.AddInParameter(cmdFeeDo, "@EXCHANGERATE", DbType.Decimal, 1);
                                            db.AddInParameter(cmdFeeDo, "@ORIGCURRENCY", DbType.String, vole.Currency);
                                            db.AddInParameter(cmdFeeDo, "@ORIGAMOUNT", DbType.Decimal, amount);
                                            db.AddInParameter(cmdFeeDo, "@INVOICESETTLENO", DbType.String, "");
                                            db.AddInParameter(cmdFeeDo, "@COMPANYID", DbType.String, companyid);
                                            db.ExecuteNonQuery(cmdFeeDo, dbTrans);


                                            cmdOrder.Parameters.Clear();
                                            db.AddInParameter(cmdOrder, "@GID", DbType.String, vole.FEEID);
                                            db.AddInParameter(cmdOrder, "@ORDERAMOUNT", DbType.Decimal, amount);
                                            db.ExecuteNonQuery(cmdOrder, dbTrans);

                                            cmdPayApply.Parameters.Clear();
                                            db.AddInParameter(cmdPayApply, "@GID", DbType.String, Guid.NewGuid().ToString());
                                            db.AddInParameter(cmdPayApply, "@BILLNO", DbType.String, billno);
                                            // PAY_FEEDOID is given vole.CH_ID, which
                                            // SetBalFeeDetailData filled with the
                                            // ch_fee_do_invoice GID, not the fee GID.
                                            db.AddInParameter(cmdPayApply, "@PAYBILLNO", DbType.String, vole.BILLNO);
                                            db.AddInParameter(cmdPayApply, "@PAY_FEEDOID", DbType.String, vole.CH_ID);
                                            db.AddInParameter(cmdPayApply, "@FEEDOID", DbType.String, feedoid);
                                            db.AddInParameter(cmdPayApply, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                            db.AddInParameter(cmdPayApply, "@PAYDOAMOUNT", DbType.Decimal, amount);
                                            db.ExecuteNonQuery(cmdPayApply, dbTrans);
                                        }
                                    }
                                }
                            }

                        }
                    }
                    #endregion
                    // The procedure runs once per call, inside the transaction, after all the
                    // inserts, and it runs even when bodyList is null.
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@con_no", DbType.String, billno);
                    db.ExecuteNonQuery(cmd, dbTrans);
                    dbTrans.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            ;
        }
        #endregion

        #region 删除应付明细
        /// <summary>
        /// 删除应付明细
        /// </summary>
        public static HcUtility.Comm.DBResult DelBalApp(List<ChBalapplication> boday, string billno)
        {
            // Reverses AddBalDetail for each given balance application. It finds this payment
            // bill's link rows that point at that application's invoice bills, deletes each
            // created ch_fee_do line, lowers the fee's ORDERAMOUNT by the line's ORIGAMOUNT and
            // deletes the link row. The procedure then runs once, and everything is in one
            // transaction.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTrans = dbConnection.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmdDo = db.GetSqlStringCommand("delete from ch_fee_do where GID=@FEEDOID");
                        //减去对应费用被冲销的金额
                        DbCommand cmdOrder = db.GetSqlStringCommand("update ch_fee set ORDERAMOUNT=ORDERAMOUNT-@ORIGAMOUNT where GID=@GID");
                        // The link row is deleted by all three keys, so only the link for this
                        // payment bill, source invoice line and created line is removed.
                        DbCommand cmdPayApp = db.GetSqlStringCommand("delete from ch_fee_do_payapplication where BILLNO=@BILLNO AND PAY_FEEDOID=@PAYFEEDOID AND FEEDOID=@FEEDOID");
                        DbCommand cmd = db.GetStoredProcCommand("p_update_payapplycation");

                        foreach (ChBalapplication v in boday)
                        {
                            // Both bill numbers are quoted as literals after EscapeSql, and the
                            // read runs inside dbTrans, so it does not see link rows already
                            // deleted earlier in this loop.
                            List<Chfee_do_detail> dt = GetPayBodyList(" p.BILLNO='" + EscapeSql(billno) + "' and p.PAYBILLNO IN (SELECT BILLNO FROM ch_fee_invoicehexiao WHERE BALBILLNO='" + EscapeSql(v.BILLNO) + "')", db, dbTrans);

                            if (dt != null)
                            {
                                foreach (Chfee_do_detail z in dt)
                                {
                                    cmdDo.Parameters.Clear();
                                    db.AddInParameter(cmdDo, "@FEEDOID", DbType.String, z.FEEDOID);
                                    db.ExecuteNonQuery(cmdDo, dbTrans);

                                    cmdOrder.Parameters.Clear();
                                    // ORIGAMOUNT here is the same amount AddBalDetail inserted and
                                    // added to ORDERAMOUNT, so subtracting it returns the fee to
                                    // its earlier open balance.
                                    db.AddInParameter(cmdOrder, "@ORIGAMOUNT", DbType.Decimal, z.ORIGAMOUNT);
                                    db.AddInParameter(cmdOrder, "@GID", DbType.String, z.FEEID);
                                    db.ExecuteNonQuery(cmdOrder, dbTrans);

                                    cmdPayApp.Parameters.Clear();
                                    db.AddInParameter(cmdPayApp, "@BILLNO", DbType.String, billno);
                                    db.AddInParameter(cmdPayApp, "@PAYFEEDOID", DbType.String, z.PAYFEEDOID);
                                    db.AddInParameter(cmdPayApp, "@FEEDOID", DbType.String, z.FEEDOID);
                                    db.ExecuteNonQuery(cmdPayApp, dbTrans);
                                }
                            }
                        }

                        // The procedure runs only when boday is not null; a null list commits with
                        // no writes at all.
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@con_no", DbType.String, billno);
                        db.ExecuteNonQuery(cmd, dbTrans);
                    }

                    result = new HcUtility.Comm.DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            ;
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }

        /// <summary>
        /// Lists link rows from ch_fee_do_payapplication with the ch_fee_do line each one created.
        /// Under the left join, a link whose line no longer exists returns NULL line columns.
        /// PayBodySetData converts AMOUNT, DOAMOUNT, ORIGAMOUNT, EXCHANGERATE and FEETYPE with no
        /// DBNull check, so every linked line must exist.
        /// </summary>
        public static List<Chfee_do_detail> GetPayBodyList(string strCondition, Database db, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,p.PAY_FEEDOID,p.PAYDOAMOUNT PAYDOAMOUNT");
            strSql.Append(" FROM ch_fee_do_payapplication p left join ch_fee_do c ON (c.gid=p.FEEDOID) ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where 1=1 and " + strCondition);
            }
            return PayBodySetData(strSql, db, tran);
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        private static List<Chfee_do_detail> PayBodySetData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            // FEEDOID is the created ch_fee_do GID and PAYFEEDOID is the source invoice line.
            // DelBalApp passes both, together with the bill number, to delete exactly one link
            // row.
            List<Chfee_do_detail> dataList = new List<Chfee_do_detail>();
            using (IDataReader dataReader = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    Chfee_do_detail entity = new Chfee_do_detail();
                    entity.BSNO = Convert.ToString(dataReader["BSNO"]);
                    entity.FEEDOID = Convert.ToString(dataReader["GID"]);
                    entity.FEEID = Convert.ToString(dataReader["FEEID"]);
                    entity.FEENAME = Convert.ToString(dataReader["FEENAME"]);
                    entity.FEETYPE = Convert.ToInt16(dataReader["FEETYPE"]);
                    entity.FEETYPEREF = Convert.ToString(dataReader["FEETYPEREF"]);
                    entity.CURRENCY = Convert.ToString(dataReader["CURRENCY"]);
                    entity.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    entity.DOAMOUNT = Convert.ToDecimal(dataReader["DOAMOUNT"]);
                    entity.ORIGCURRENCY = Convert.ToString(dataReader["ORIGCURRENCY"]);
                    entity.ORIGAMOUNT = Convert.ToDecimal(dataReader["ORIGAMOUNT"]);
                    entity.EXCHANGERATE = Convert.ToDecimal(dataReader["EXCHANGERATE"]);
                    if (dataReader["PAYDOAMOUNT"] != DBNull.Value) entity.PAYDOAMOUNT = Convert.ToDecimal(dataReader["PAYDOAMOUNT"]);
                    entity.PAYFEEDOID = Convert.ToString(dataReader["PAY_FEEDOID"]);
                    dataList.Add(entity);
                }
                dataReader.Close();
            }
            return dataList;
        }
        #endregion

        #region 相关查询
        /// <summary>
        /// Counts ch_fee rows that match the condition. The NOLOCK hint lets the count include rows
        /// other transactions have not committed. strCondition must not be null, because Trim is
        /// called on it, and an empty or blank string counts every fee.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(GID) AS CT from ch_fee (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int ret = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    // COUNT returns exactly one row, so the loop assigns once. The value is
                    // converted through Int16, so counts must stay within its range.
                    ret = Convert.ToInt16(dataReader["CT"]);
                }
                dataReader.Close();
            }
            return ret;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so that the value can sit inside a quoted SQL literal. For
            // example, a'b becomes a''b. A null value stays null, and when it is concatenated into
            // the SQL it becomes an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取详情业务列表Range
        /// </summary>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            //TB=[用于视图更换查询字段别名],UserID=[用户GID索引],UserName=[用户姓名],conpanyid=[当前公司]
            //获取权限
            string strRange = "";
            // Looks up this user's visible and operate ranges for the list module from
            // VW_User_Authority and reads only the first row. With no row, VRANGE stays "4", the
            // narrowest range. ORANGE is read but never used to build the filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modPaySettleAppList' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            string VRANGE = "4";
            string ORANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    VRANGE = Convert.ToString(dataReader["VISIBLERANGE"]);
                    ORANGE = Convert.ToString(dataReader["OPERATERANGE"]);
                    break;
                }
                dataReader.Close();
            }
            // The returned filter uses the APPLICANT column. "4" and "3" both match the user id
            // alone, "2" matches applicants in both the company and the user's department, "1"
            // matches the company only, and "0" matches everything. Any other value returns an
            // empty string, and callers then add no visibility filter.
            if (VRANGE == "4")
            {
                //个人
                strRange = " (APPLICANT='" + EscapeSql(userid) + "')";
            }
            else if (VRANGE == "3")
            {
                //业务小组
                strRange = " (APPLICANT='" + EscapeSql(userid) + "')";
            }
            else if (VRANGE == "2")
            {
                //业务部门
                RangeDA rd = new RangeDA();
                // Only the department name that RangeDA.GetDEPTNAME returns is used, and it is
                // matched against user_baseinfo.DEPTNAME.
                string yy = rd.GetDEPTNAME(userid);
                strRange = " APPLICANT in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(yy) + "')";

            }
            else if (VRANGE == "1")
            {
                //公司
                strRange = " APPLICANT in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')";

            }
            else if (VRANGE == "0")
            {
                //全部
                strRange = " 1=1 ";

            }
            return strRange;
        }

        /// <summary>
        /// 获取统计Range
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            //TB=[用于视图更换查询字段别名],UserID=[用户GID索引],UserName=[用户姓名],conpanyid=[当前公司]
            //获取权限
            string strRange = "";
            // Same lookup as GetRangDAListStr for the search module. The filter it returns
            // compares the business staff columns OP, INPUTBY, SALE and CUSTSERVICE with display
            // names, so callers pass the user code as username. The query it is added to must
            // expose those four columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modPaySettleAppSearch' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            string VRANGE = "4";
            string ORANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    VRANGE = Convert.ToString(dataReader["VISIBLERANGE"]);
                    ORANGE = Convert.ToString(dataReader["OPERATERANGE"]);
                    break;
                }
                dataReader.Close();
            }
            // "4" and "3" match rows where any of the four staff columns equals username. "2"
            // matches display names of users in both the company and the department, "1" uses the
            // company only, "0" allows all rows, and any other value returns an empty string, so
            // no filter is added.
            if (VRANGE == "4")
            {
                //个人
                strRange = " (OP='" + EscapeSql(username) + "' OR INPUTBY='" + EscapeSql(username) + "' OR SALE='" + EscapeSql(username) + "' OR CUSTSERVICE='" + EscapeSql(username) + "')";
            }
            else if (VRANGE == "3")
            {
                //业务小组
                strRange = " (OP='" + EscapeSql(username) + "' OR INPUTBY='" + EscapeSql(username) + "' OR SALE='" + EscapeSql(username) + "' OR CUSTSERVICE='" + EscapeSql(username) + "')";
            }
            else if (VRANGE == "2")
            {
                //业务部门
                RangeDA rd = new RangeDA();
                string yy = rd.GetDEPTNAME(userid);
                // Each of the four staff columns is tested against the same subquery: the show
                // names of users who belong to companyid and whose department equals yy. A row is
                // visible when any one of the four columns matches.
                strRange = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(yy) + "'))" +
                       " OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(yy) + "'))" +
                       " OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(yy) + "'))" +
                       " OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(yy) + "')))";
            }
            else if (VRANGE == "1")
            {
                //公司
                strRange = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')))";
            }
            else if (VRANGE == "0")
            {
                //全部
                strRange = " 1=1 ";
            }
            return strRange;
        }
        #endregion
    }
}

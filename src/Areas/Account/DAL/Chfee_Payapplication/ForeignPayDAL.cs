/*
 * Reads and writes payment-application settlement bills in ch_fee_payapplication, their fee lines
 * in ch_fee_do, and the open ch_fee balances that can be added to a bill. Query methods join
 * caller condition fragments with an optional visibility range from GetRangDAListStr or
 * GetRangDAStr, then pass the SQL text to a private Set* reader that maps rows to models, so
 * select lists and mappers must name the same columns. AddDetail and AddBill insert fee lines and
 * raise CH_FEE.ORDERAMOUNT in one transaction, and DelFeeDo undoes both. Workflow methods call
 * WorkFlowDAL and then move BILLSTATUS. Nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_Payapplication;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.Account.DAL.Chfee_Payapplication
{
    /// <summary>
    /// Stateless static data access for settlement bills; every method creates its own Database, so
    /// calls can be made in any order, but writes in one method never share a transaction with
    /// another method.
    /// </summary>
    public class ForeignPayDAL
    {
        /// <summary>
        /// 获取结算还款单列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChPayapplication> GetDataList(string strCondition,string userid="",string usercode="",string orgcode="", string sort = null)
        {
            // The range is read for the module name in GetRangDAListStr and filters on APPLICANT,
            // so it only fits queries where an unqualified APPLICANT column resolves to the bill
            // table.
            string rangestr = GetRangDAListStr("", userid, usercode, orgcode);
            // An empty range string adds nothing, so strCondition alone decides the rows; when
            // both are present they are ANDed, so the caller's fragment must be a complete boolean
            // expression without a leading AND.
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
                }
            }
            // The select list below must contain every column SetData reads by name; dropping one
            // makes the reader indexer throw while mapping each row.
            StringBuilder strSql = new StringBuilder();            
            strSql.Append(" SELECT cm.GID,cm.BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,CHEQUEPAYABLE,SETTLETYPE ");
            strSql.Append(" ,PAYABLETIME,AMOUNTRMB,RATE,AMOUNTUSD,SETTLERMB,SETTLEUSD,SETTLERATE");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME ");
            strSql.Append(" ,REMARK,COMPANYID,ISAPP,PAYAPPID,CHEQUENUMREMARK,INVDATE,INVNO, ");
            // Status text comes from the system enum table with language 0, matched on BILLSTATUS;
            // a status with no enum entry yields NULL, which SetData turns into an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(",CUSTACCOUNTGID");
            // Bank display name is CODENAME and bankname joined by an underscore; if either part
            // is NULL the concatenation yields NULL and CUSTBANKNAME stays unset.
            strSql.Append(",(select CODENAME+'_'+bankname from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTBANKNAME");
            strSql.Append(",(select ACCOUNT from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTACCOUNT");
            strSql.Append(",PAYACCOUNTGID");
            strSql.Append(",(select NAME from company where gid=cm.COMPANYID) PAYCOMPANY ");
            // The three extra currency slots are returned with rates and amounts forced to 0 when
            // NULL, so SetData always sees a value for them and stores it as text.
            strSql.Append(",CURR1,CURR2,CURR3,isnull(Exchangerate1,0) Exchangerate1,isnull(Exchangerate2,0) Exchangerate2,isnull(Exchangerate3,0) Exchangerate3 ");
            strSql.Append(",isnull(AMOUNT1,0) AMOUNT1,isnull(AMOUNT2,0) AMOUNT2,isnull(AMOUNT3,0) AMOUNT3 ");
            strSql.Append(",ACCOUNT1,ACCOUNT2,ACCOUNT3,ContactGID,(select showname from info_client_contact where gid=ContactGID)ContactREF ");
            // Settlement number, user, date and lock status are each computed per row by a
            // database function given the bill number, so one list call runs these functions once
            // per returned row.
            strSql.Append(",dbo.f_paySettBillno(cm.BILLNO) SettBillNo,dbo.[F_PaySett_User](cm.BILLNO) SettUser ");
            strSql.Append(",dbo.[F_PaySett_Settdate](cm.BILLNO) SettDate,dbo.[F_PaySett_locked](cm.BILLNO) SettStatusRef ");
            strSql.Append(",cm.BS_CUSTOMERNAME,cm.PAYBANK ");
            strSql.Append(",cm.PORTDISCHARGE ");
            // ETA is the earliest arrival date among import_main rows whose contract number
            // matches any BSNO on this bill's fee lines; NULL dates become empty strings before
            // MIN, and a bill with no matches gives NULL.
            strSql.Append(",(select min(isnull(dbo.trimdate(arrivaldate),'')) from import_main where contractno in(select BSNO from ch_fee_do where billno=cm.billno)) ETA");
            strSql.Append(" FROM ch_fee_payapplication cm ");
            // Every matching row in ch_fee_ForeignpayDetail produces its own result row, so a bill
            // with several detail rows appears once per row in the returned list.
            strSql.Append(" left join ch_fee_ForeignpayDetail D on D.billno=cm.billno ");
            // The constant true predicate lets every optional filter be appended uniformly as "
            // and ...".
            strSql.Append(" where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // DatasetSort converts the caller's sort token into an ORDER BY body; when it gives
            // nothing, the newest application time comes first.
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by "+strsort);
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
                    
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Returns the first row of GetDataList under the same range rules, or a new empty
        /// ChPayapplication when nothing matches, so callers never get null and must check fields
        /// such as GID to detect a miss.
        /// </summary>
        public static ChPayapplication GetData(string condition,string userid = "", string usercode = "", string orgcode = "")
        {
            List<ChPayapplication> list = GetDataList(condition,userid,usercode,orgcode,null);
            if (list.Count > 0)
                return list[0];
            else
                return new ChPayapplication();
        }

        /// <summary>
        /// 设置业务类
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChPayapplication> SetData(StringBuilder strSql)
        {
            List<ChPayapplication> list = new List<ChPayapplication>();
            // The reader is disposed by the using block even when a conversion throws, which ends
            // the read and propagates the exception to the caller.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChPayapplication data = new ChPayapplication();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.BILLNO = Convert.ToString(dr["BILLNO"]);
                    // Columns guarded by a DBNull check keep the model's default when NULL;
                    // Convert.ToString on DBNull gives an empty string, so unguarded text columns
                    // become "" rather than null.
                    if (dr["BILLSTATUS"]!=DBNull.Value)
                        data.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    data.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["CURR"]!=DBNull.Value)
                        data.CURR = Convert.ToString(dr["CURR"]);
                    data.CHEQUEPAYABLE = Convert.ToString(dr["CHEQUEPAYABLE"]);
                    if (dr["SETTLETYPE"]!=DBNull.Value)
                        data.SETTLETYPE = Convert.ToInt32(dr["SETTLETYPE"]);
                    if (dr["PAYABLETIME"]!=DBNull.Value)
                        data.PAYABLETIME = Convert.ToDateTime(dr["PAYABLETIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    // AMOUNTRMB and AMOUNTUSD are converted without a NULL check, and
                    // Convert.ToDecimal throws InvalidCastException on DBNull, so both columns
                    // must be non-NULL for any row this query returns.
                    data.AMOUNTRMB = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    data.AMOUNTUSD = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    if (dr["RATE"]!=DBNull.Value)
                        data.RATE = Convert.ToDecimal(dr["RATE"]);
                    if (dr["SETTLERMB"]!=DBNull.Value)
                        data.SETTLERMB = Convert.ToDecimal(dr["SETTLERMB"]);
                    if (dr["SETTLEUSD"]!=DBNull.Value)
                        data.SETTLEUSD = Convert.ToDecimal(dr["SETTLEUSD"]);
                    if (dr["SETTLERATE"]!=DBNull.Value)
                        data.SETTLERATE = Convert.ToDecimal(dr["SETTLERATE"]);
                    data.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    data.APPLICANTNAME = Convert.ToString(dr["APPLICANTNAME"]);
                    if (dr["APPLYTIME"] != DBNull.Value)
                        data.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);
                    if (dr["ENTERTIME"] != DBNull.Value)
                        data.ENTERTIME = Convert.ToDateTime(dr["ENTERTIME"]);
                    if (dr["SETTLETIME"] != DBNull.Value)
                        data.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]);
                    if (dr["AUDITTIME"] != DBNull.Value)
                        data.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]);
                    data.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    data.AUDITUSER = Convert.ToString(dr["AUDITUSER"]);
                    data.REMARK = Convert.ToString(dr["REMARK"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    if (dr["ISAPP"] != DBNull.Value)
                        data.ISAPP = Convert.ToBoolean(dr["ISAPP"]);
                    data.PAYAPPID = Convert.ToString(dr["PAYAPPID"]);
                    data.CHEQUENUMREMARK = Convert.ToString(dr["CHEQUENUMREMARK"]);
                    data.INVNO = Convert.ToString(dr["INVNO"]);
                    if (dr["INVDATE"] != DBNull.Value)
                        data.INVDATE =Convert.ToDateTime(dr["INVDATE"]).ToString("yyyy-MM-dd");
                    if (dr["CUSTACCOUNTGID"] != DBNull.Value)
                        data.CUSTACCOUNTGID = Convert.ToString(dr["CUSTACCOUNTGID"]);
                    if (dr["CUSTBANKNAME"] != DBNull.Value)
                        data.CUSTBANKNAME = Convert.ToString(dr["CUSTBANKNAME"]);
                    if (dr["CUSTACCOUNT"] != DBNull.Value)
                        data.CUSTACCOUNT = Convert.ToString(dr["CUSTACCOUNT"]);
                    if (dr["PAYACCOUNTGID"] != DBNull.Value)
                        data.PAYACCOUNTGID = Convert.ToString(dr["PAYACCOUNTGID"]);
                    if (dr["PAYCOMPANY"] != DBNull.Value)
                        data.PAYCOMPANY = Convert.ToString(dr["PAYCOMPANY"]);
                    if (dr["PAYBANK"] != DBNull.Value)
                        data.PAYBANK = Convert.ToString(dr["PAYBANK"]);
                    if (dr["CURR1"] != DBNull.Value)
                        data.CURR1 = Convert.ToString(dr["CURR1"]);
                    if (dr["CURR2"] != DBNull.Value)
                        data.CURR2 = Convert.ToString(dr["CURR2"]);
                    if (dr["CURR3"] != DBNull.Value)
                        data.CURR3 = Convert.ToString(dr["CURR3"]);
                    // These rates and amounts were forced to 0 by ISNULL in the query, so the
                    // DBNull checks never skip and the model gets the decimal rendered as text,
                    // for example "0.000000" depending on column scale.
                    if (dr["Exchangerate1"] != DBNull.Value)
                        data.Exchangerate1 = Convert.ToString(dr["Exchangerate1"]);
                    if (dr["Exchangerate2"] != DBNull.Value)
                        data.Exchangerate2 = Convert.ToString(dr["Exchangerate2"]);
                    if (dr["Exchangerate3"] != DBNull.Value)
                        data.Exchangerate3 = Convert.ToString(dr["Exchangerate3"]);
                    if (dr["AMOUNT1"] != DBNull.Value)
                        data.AMOUNT1 = Convert.ToString(dr["AMOUNT1"]);
                    if (dr["AMOUNT2"] != DBNull.Value)
                        data.AMOUNT2 = Convert.ToString(dr["AMOUNT2"]);
                    if (dr["AMOUNT3"] != DBNull.Value)
                        data.AMOUNT3 = Convert.ToString(dr["AMOUNT3"]);
                    if (dr["ACCOUNT1"] != DBNull.Value)
                        data.ACCOUNT1 = Convert.ToString(dr["ACCOUNT1"]);
                    if (dr["ACCOUNT2"] != DBNull.Value)
                        data.ACCOUNT2 = Convert.ToString(dr["ACCOUNT2"]);
                    if (dr["ACCOUNT3"] != DBNull.Value)
                        data.ACCOUNT3 = Convert.ToString(dr["ACCOUNT3"]);
                    if (dr["ContactGID"] != DBNull.Value)
                        data.ContactGID = Convert.ToString(dr["ContactGID"]);
                    if (dr["ContactREF"] != DBNull.Value)
                        data.ContactREF = Convert.ToString(dr["ContactREF"]);
                    if (dr["SettBillNo"] != DBNull.Value)
                        data.SettBillNo = Convert.ToString(dr["SettBillNo"]);
                    if (dr["SettUser"] != DBNull.Value)
                        data.SettUser = Convert.ToString(dr["SettUser"]);
                    if (dr["SettDate"] != DBNull.Value)
                        data.SettDate = Convert.ToString(dr["SettDate"]);
                    if (dr["SettStatusRef"] != DBNull.Value)
                        data.SettStatusRef = Convert.ToString(dr["SettStatusRef"]);
                    if (dr["BS_CUSTOMERNAME"] != DBNull.Value)
                        data.BS_CUSTOMERNAME = Convert.ToString(dr["BS_CUSTOMERNAME"]);
                    data.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    data.ETA = Convert.ToString(dr["ETA"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 设置业务类
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChPayapplication> SetAuditData(StringBuilder strSql)
        {
            List<ChPayapplication> list = new List<ChPayapplication>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChPayapplication data = new ChPayapplication();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.BILLNO = Convert.ToString(dr["BILLNO"]);
                    if (dr["BILLSTATUS"] != DBNull.Value)
                        data.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    data.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["CURR"] != DBNull.Value)
                        data.CURR = Convert.ToString(dr["CURR"]);
                    data.CHEQUEPAYABLE = Convert.ToString(dr["CHEQUEPAYABLE"]);
                    if (dr["SETTLETYPE"] != DBNull.Value)
                        data.SETTLETYPE = Convert.ToInt32(dr["SETTLETYPE"]);
                    if (dr["PAYABLETIME"] != DBNull.Value)
                        data.PAYABLETIME = Convert.ToDateTime(dr["PAYABLETIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    // As in SetData, these two amounts must be non-NULL or the conversion throws
                    // and no list is returned.
                    data.AMOUNTRMB = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    data.AMOUNTUSD = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    if (dr["RATE"] != DBNull.Value)
                        data.RATE = Convert.ToDecimal(dr["RATE"]);
                    if (dr["SETTLERMB"] != DBNull.Value)
                        data.SETTLERMB = Convert.ToDecimal(dr["SETTLERMB"]);
                    if (dr["SETTLEUSD"] != DBNull.Value)
                        data.SETTLEUSD = Convert.ToDecimal(dr["SETTLEUSD"]);
                    if (dr["SETTLERATE"] != DBNull.Value)
                        data.SETTLERATE = Convert.ToDecimal(dr["SETTLERATE"]);
                    data.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    data.APPLICANTNAME = Convert.ToString(dr["APPLICANTNAME"]);
                    if (dr["APPLYTIME"] != DBNull.Value)
                        data.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);
                    if (dr["ENTERTIME"] != DBNull.Value)
                        data.ENTERTIME = Convert.ToDateTime(dr["ENTERTIME"]);
                    if (dr["SETTLETIME"] != DBNull.Value)
                        data.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]);
                    if (dr["AUDITTIME"] != DBNull.Value)
                        data.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]);
                    data.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    data.AUDITUSER = Convert.ToString(dr["AUDITUSER"]);
                    data.REMARK = Convert.ToString(dr["REMARK"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    if (dr["ISAPP"] != DBNull.Value)
                        data.ISAPP = Convert.ToBoolean(dr["ISAPP"]);
                    data.PAYAPPID = Convert.ToString(dr["PAYAPPID"]);
                    data.CHEQUENUMREMARK = Convert.ToString(dr["CHEQUENUMREMARK"]);
                    data.INVNO = Convert.ToString(dr["INVNO"]);
                    if (dr["INVDATE"] != DBNull.Value)
                        data.INVDATE = Convert.ToDateTime(dr["INVDATE"]).ToString("yyyy-MM-dd");
                    if (dr["PAYCOMPANY"] != DBNull.Value)
                        data.PAYCOMPANY = Convert.ToString(dr["PAYCOMPANY"]);
                    if (dr["PAYBANK"] != DBNull.Value)
                        data.PAYBANK = Convert.ToString(dr["PAYBANK"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }

        #region 结算单费用
        /// <summary>
        /// 设置业务类
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // FEETYPE 1 is shown with the first label and every other value, including NULL, with
            // the second.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.CUSTOMNO");
            strSql.Append(",b.CUSTOMERNAME");
            // ETD here is the sailing date from import_main for the fee line's business, not the
            // view's ETD column used by GetBodyAuditList.
            strSql.Append(",b.VESSEL,b.VOYNO,dbo.trimdate((select sailingdate from import_main where contractno=c.bsno)) ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE,b.ORDERNO");
            // The invoice number subquery must return at most one row per fee; if a fee is linked
            // to several invoice settlement records, SQL Server raises an error and the whole
            // query fails.
            strSql.Append(",b.DOC,b.SALE,(select INVNO from ch_fee_invoicehexiao where BILLNO IN (SELECT BILLNO FROM ch_fee_do_invoice WHERE FEEID=c.FEEID)) INVOICENO ");
            strSql.Append(" ,(select name from company where gid=b.CORPID) COMPANYNAME,OPDATE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            // The ISDELETED filter is attached only together with a caller condition, so an empty
            // strCondition returns every ch_fee_do row, deleted ones included.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by c.CREATETIME ");

            }
            return BodySetData(strSql);
        }

        /// <summary>
        /// 设置业务类
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetBodyAuditList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,isnull(b.BSSTATUS,'') BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.CUSTOMNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE,b.ORDERNO");
            strSql.Append(",b.DOC,b.SALE,(select INVNO from ch_fee_invoicehexiao where BILLNO IN (SELECT BILLNO FROM ch_fee_do_invoice WHERE FEEID=c.FEEID)) INVOICENO ");
            strSql.Append(" ,(select name from company where gid=COMPANYID) COMPANYNAME,OPDATE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by c.CREATETIME ");

            }
            return BodySetData(strSql);
        }

        /// <summary>
        /// Shared mapper for both fee-line queries; FEEDOID takes the ch_fee_do GID and FEEID the
        /// linked ch_fee GID, which DelFeeDo later needs to delete and re-total.
        /// </summary>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            List<Chfee_do_detail> cList = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_detail baseinfo = new Chfee_do_detail();
                    baseinfo.BSNO = Convert.ToString(dr["BSNO"]);
                    baseinfo.FEEDOID = Convert.ToString(dr["GID"]);
                    baseinfo.FEEID = Convert.ToString(dr["FEEID"]);
                    baseinfo.FEENAME = Convert.ToString(dr["FEENAME"]);
                    baseinfo.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    // FEETYPE, AMOUNT, DOAMOUNT, ORIGAMOUNT and EXCHANGERATE are converted without
                    // NULL checks, so NULL in any of them makes the conversion throw for that row;
                    // ORIGSTLAMOUNT is protected by ISNULL in the query.
                    baseinfo.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    baseinfo.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    baseinfo.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    baseinfo.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    baseinfo.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    baseinfo.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    baseinfo.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    baseinfo.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    baseinfo.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["ETD"] != DBNull.Value)
                        baseinfo.ETD = Convert.ToString(dr["ETD"]);
                    baseinfo.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    baseinfo.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    baseinfo.MBLNO = Convert.ToString(dr["MBLNO"]);
                    baseinfo.HBLNO = Convert.ToString(dr["HBLNO"]);
                    baseinfo.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    baseinfo.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    baseinfo.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    baseinfo.VESSEL = Convert.ToString(dr["VESSEL"]);
                    baseinfo.VOYNO = Convert.ToString(dr["VOYNO"]);
                    baseinfo.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    baseinfo.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    baseinfo.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    baseinfo.OP = Convert.ToString(dr["OP"]);
                    baseinfo.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    baseinfo.DOC = Convert.ToString(dr["DOC"]);
                    baseinfo.SALE = Convert.ToString(dr["SALE"]);
                    baseinfo.INVOICENO = Convert.ToString(dr["INVOICENO"]);
                    baseinfo.ORDERNO = Convert.ToString(dr["ORDERNO"]);
                    // Convert.ToString yields "" for DBNull, so a NULL status leaves BSSTATUS at
                    // its default instead of throwing in Convert.ToBoolean.
                    if (Convert.ToString(dr["BSSTATUS"]) != "")
                    {
                        baseinfo.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    }
                    baseinfo.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    baseinfo.OPDATE = Convert.ToString(dr["OPDATE"]);
                    cList.Add(baseinfo);
                }
                dr.Close();
            }
            return cList;
        }

        /// <summary>
        /// 设置业务类
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetBodySumList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do c");
            // As with the body list, without a caller condition the deleted-line filter is skipped
            // and the totals cover the whole table.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");
            return BodySumSetData(strSql);
        }

        /// <summary>
        /// Expects exactly FEETYPE, FEETYPEREF, CURRENCY and AMOUNT; a group whose SUM is NULL
        /// because all amounts are NULL would throw in Convert.ToDecimal.
        /// </summary>
        private static List<Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            List<Chfee_do_Sum> cList = new List<Chfee_do_Sum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_Sum baseinfo = new Chfee_do_Sum();
                    baseinfo.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    baseinfo.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    baseinfo.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    baseinfo.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    cList.Add(baseinfo);
                }
                dr.Close();
            }
            return cList;
        }
        #endregion

        #region 费用对账单增加
        /// <summary>
        /// 获取查询列表数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<BillChfeeDetail> GetFeeDataList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            string rangestr = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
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
            // Open balance is amount minus settlement minus order amount plus order settlement,
            // NULLs counted as 0; for example 1000 - 200 - 300 + 50 gives 550.
            strSql.Append(",f.feeName,f.customerName as FeeObjName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,isnull(f.invoice,0) as invoice");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }
            return SetFeeData(strSql);
        }
        /// <summary>
        /// Maps fee rows into BillChfeeDetail; BalAmount and StlAmount both start at the open
        /// balance, so the amount to settle defaults to the whole open part until a caller changes
        /// it.
        /// </summary>
        private static List<BillChfeeDetail> SetFeeData(StringBuilder strSql)
        {
            List<BillChfeeDetail> list = new List<BillChfeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillChfeeDetail data = new BillChfeeDetail();
                    data.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value)
                        data.ETD = Convert.ToString(dr["ETD"]);
                    data.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    data.OPLB = Convert.ToString(dr["OPLB"]);
                    data.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    data.MBLNO = Convert.ToString(dr["MBLNO"]);
                    data.HBLNO = Convert.ToString(dr["HBLNO"]);
                    data.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    data.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    data.VESSEL = Convert.ToString(dr["VESSEL"]);
                    data.VOYNO = Convert.ToString(dr["VOYNO"]);
                    data.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    data.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    data.OP = Convert.ToString(dr["OP"]);
                    data.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    data.DOC = Convert.ToString(dr["DOC"]);
                    data.SALE = Convert.ToString(dr["SALE"]);
                    // BSSTATUS comes through a left join without a NULL check, so a fee whose
                    // business is missing from the view makes Convert.ToBoolean throw on DBNull.
                    data.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    data.CH_ID = Convert.ToString(dr["CH_ID"]);
                    data.FeeType = Convert.ToInt16(dr["FeeType"]);
                    data.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    data.FeeName = Convert.ToString(dr["feeName"]);
                    data.FeeObjName = Convert.ToString(dr["FeeObjName"]);
                    data.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"]!=DBNull.Value)
                        data.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        data.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    data.Currency = Convert.ToString(dr["Currency"]);
                    data.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    data.Invoice = Convert.ToDecimal(dr["invoice"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Summarises open fees per business and fee customer into receivable and payable totals
        /// for RMB, USD and all other currencies, each with gross, open-balance and
        /// not-yet-invoiced figures.
        /// </summary>
        public static List<BillCustDetail> GetAddBillList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            string rangestr = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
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
            // Each column sums one fee type and currency bucket; for a type 1 USD fee of 500 with
            // settlement 100 and invoice 200, USDDR gains 500, BALUSDDR 400 and BALUSDINVDR 300.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The other-currency bucket takes every currency that is neither USD nor RMB,
            // including NULL currency, because the nested CASE falls through to the amount.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDINVDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDINVCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBINVDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-ISNULL(INVOICE,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBINVCR");
            // These per-row subqueries read the view again by BSNO; if the view holds more than
            // one row for a BSNO, the subquery errors and the query fails.
            strSql.Append(" ,(select name from company where gid=(select corpid from v_op_bill where bsno=b.bsno )) COMPANYNAME");
            strSql.Append(" ,(select corpid from v_op_bill where bsno=b.bsno ) COMPANYID");
            strSql.Append(" ,(select OPDATE from v_op_bill where bsno=b.bsno ) OPDATE");
            strSql.Append(" FROM CH_FEE f ");
            // The inner join drops fees whose business is not in the view, unlike the left joins
            // used by the other fee queries.
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Fees with zero open balance are excluded only when a condition is present; an
                // empty condition leaves them in the groups.
                strSql.Append(" where (f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0 and " + strCondition);
            }
            // The grouping must list every non-aggregated view column selected above, otherwise
            // SQL Server rejects the statement.
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME");
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }
            return SetAddBillData(strSql);
        }

        /// <summary>
        /// Maps each grouped row; the Do amounts are copied from the matching open balances so the
        /// amount to process starts as the full open balance of each bucket.
        /// </summary>
        private static List<BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            List<BillCustDetail> list = new List<BillCustDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillCustDetail data = new BillCustDetail();
                    data.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value)
                        data.ETD = Convert.ToString(dr["ETD"]);
                    data.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    data.OPLB = Convert.ToString(dr["OPLB"]);
                    data.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    data.MBLNO = Convert.ToString(dr["MBLNO"]);
                    data.HBLNO = Convert.ToString(dr["HBLNO"]);
                    data.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    data.ORDERNO = Convert.ToString(dr["ORDERNO"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    data.VESSEL = Convert.ToString(dr["VESSEL"]);
                    data.VOYNO = Convert.ToString(dr["VOYNO"]);
                    data.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    data.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    data.OP = Convert.ToString(dr["OP"]);
                    data.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    data.DOC = Convert.ToString(dr["DOC"]);
                    data.SALE = Convert.ToString(dr["SALE"]);
                    data.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    data.FEEOBJNAME = Convert.ToString(dr["CUSTNAME"]);
                    
                    if (dr["RMBDR"] != DBNull.Value)
                        data.RMBDrAmount = Convert.ToDecimal(dr["RMBDR"]);
                    if (dr["BALRMBDR"] != DBNull.Value)
                        data.RMBDrBalAmount = Convert.ToDecimal(dr["BALRMBDR"]);

                    //2015-09-21 DrDoAmount赋值
                    if (dr["BALRMBDR"] != DBNull.Value)
                        data.RMBDrDoAmount = Convert.ToDecimal(dr["BALRMBDR"]);

                    if (dr["RMBCR"] != DBNull.Value)
                        data.RMBCrAmount = Convert.ToDecimal(dr["RMBCR"]);
                    if (dr["BALRMBCR"] != DBNull.Value)
                        data.RMBCrBalAmount = Convert.ToDecimal(dr["BALRMBCR"]);

                    //2015-09-21 CrDoAmount赋值
                    if (dr["BALRMBCR"] != DBNull.Value)
                        data.RMBCrDoAmount = Convert.ToDecimal(dr["BALRMBCR"]);

                    if (dr["USDDR"] != DBNull.Value)
                        data.USDDrAmount = Convert.ToDecimal(dr["USDDR"]);
                    if (dr["BALUSDDR"] != DBNull.Value)
                        data.USDDrBalAmount = Convert.ToDecimal(dr["BALUSDDR"]);

                    //2015-09-21 DrDoAmount赋值
                    if (dr["BALUSDDR"] != DBNull.Value)
                        data.USDDrDoAmount = Convert.ToDecimal(dr["BALUSDDR"]);

                    if (dr["USDCR"] != DBNull.Value)
                        data.USDCrAmount = Convert.ToDecimal(dr["USDCR"]);
                    if (dr["BALUSDCR"] != DBNull.Value)
                        data.USDCrBalAmount = Convert.ToDecimal(dr["BALUSDCR"]);

                    //2015-09-21 CrDoAmount赋值
                    if (dr["BALUSDCR"] != DBNull.Value)
                        data.USDCrDoAmount = Convert.ToDecimal(dr["BALUSDCR"]);

                    if (dr["OTDR"] != DBNull.Value)
                        data.OTDrAmount = Convert.ToDecimal(dr["OTDR"]);
                    if (dr["BALOTDR"] != DBNull.Value)
                        data.OTDrBalAmount = Convert.ToDecimal(dr["BALOTDR"]);

                    //2015-09-21 DrDoAmount赋值
                    if (dr["BALOTDR"] != DBNull.Value)
                        data.OTDrDoAmount = Convert.ToDecimal(dr["BALOTDR"]);

                    if (dr["OTCR"] != DBNull.Value)
                        data.OTCrAmount = Convert.ToDecimal(dr["OTCR"]);
                    if (dr["BALOTCR"] != DBNull.Value)
                        data.OTCrBalAmount = Convert.ToDecimal(dr["BALOTCR"]);

                    //2015-09-21 CrDoAmount赋值
                    if (dr["BALOTCR"] != DBNull.Value)
                        data.OTCrDoAmount = Convert.ToDecimal(dr["BALOTCR"]);

                    if (dr["BALRMBINVDR"] != DBNull.Value)
                        data.BALRMBINVDR = Convert.ToDecimal(dr["BALRMBINVDR"]);
                    if (dr["BALRMBINVCR"] != DBNull.Value)
                        data.BALRMBINVCR = Convert.ToDecimal(dr["BALRMBINVCR"]);
                    if (dr["BALUSDINVDR"] != DBNull.Value)
                        data.BALUSDINVDR = Convert.ToDecimal(dr["BALUSDINVDR"]);
                    if (dr["BALUSDINVCR"] != DBNull.Value)
                        data.BALUSDINVCR = Convert.ToDecimal(dr["BALUSDINVCR"]);

                    data.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    data.OPDATE = Convert.ToString(dr["OPDATE"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Reads ch_fee rows without the business view, so the condition may only refer to ch_fee
        /// columns; AddBill calls it to collect the fees it turns into bill lines.
        /// </summary>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.invoice");
            strSql.Append(" from ch_fee f  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFeeDetailData(strSql);
        }

        /// <summary>
        /// Invoice is left at its default when NULL here, while Amount and exChangerate are
        /// converted without checks and must be non-NULL.
        /// </summary>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            List<ChFeeDetail> list = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChFeeDetail data = new ChFeeDetail();
                    data.BSNO = Convert.ToString(dr["BSNO"]);
                    data.CH_ID = Convert.ToString(dr["CH_ID"]);
                    data.FeeType = Convert.ToInt16(dr["FeeType"]);
                    data.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    data.FeeName = Convert.ToString(dr["feeName"]);
                    data.CustomerName = Convert.ToString(dr["customerName"]);
                    data.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        data.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    if (dr["BalAmount"] != DBNull.Value)
                        data.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    data.Currency = Convert.ToString(dr["Currency"]);
                    data.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    if (dr["invoice"] != DBNull.Value)
                        data.Invoice = Convert.ToDecimal(dr["invoice"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询条件汇总明细
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetAddSum(string strCondition, string userid, string usercode, string orgcode)
        {
            string rangestr = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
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
        /// 查询条件账单收付客户的其他币别汇率
        /// </summary>
        /// <param name="billcust"></param>
        /// <param name="billcurr"></param>
        /// <param name="feesql"></param>
        /// <returns></returns>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust,string billcurr,string feesql)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            // Customer and currency are placed in quoted literals after EscapeSql doubles their
            // single quotes; feesql is appended raw.
            strSql.Append(" FROM ch_fee f where CURRENCY<>'" + EscapeSql(billcurr) + "' AND CUSTOMERNAME='" + EscapeSql(billcust) + "'");
            if (!string.IsNullOrEmpty(feesql))
            {
                strSql.Append(" and " + feesql);
            }
            return SetCurrExrateData(strSql);
        }
        /// <summary>
        /// Each row starts with EXRATE 0 and the stored fee rate in DFEXRATE; GetExrate reads
        /// EXRATE, so AddBill converts with whatever EXRATE the caller has put into these objects.
        /// </summary>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            List<ChFeeExrate> list = new List<ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChFeeExrate data = new ChFeeExrate();
                    data.CURR = Convert.ToString(dr["CURRENCY"]);
                    data.EXRATE = 0;
                    if (dr["EXCHANGERATE"] != DBNull.Value)
                        data.DFEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }


        /// <summary>
        /// 扣款单明细新增-费用选择的业务数据
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="bodyList"></param>
        /// <param name="curr"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList,string curr,string companyid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The commands are built once and reused per fee; clearing Parameters before
                    // each row keeps earlier values from being sent with the next insert.
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    DbCommand cmdfee = db.GetSqlStringCommand(@"UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");

                    # region 应付费用明细
                    if (bodyList!=null)
                    {
                        string strSeaEAE;
                        foreach (BillChfeeDetail body in bodyList)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, body.BSNO);
                            db.AddInParameter(cmd, "@MBLNO", DbType.String, body.MBLNO);
                            db.AddInParameter(cmd, "@HBLNO", DbType.String, body.HBLNO);
                            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, body.FeeObjName);
                            // The first seven characters of BSNO decide BSTYPE by comparison with
                            // the literal "topseae"; a BSNO shorter than seven characters makes
                            // Substring throw, which rolls back every line of this call.
                            strSeaEAE = body.BSNO.Substring(0, 7);
                            if (strSeaEAE == "topseae")
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@FEEID", DbType.String, body.CH_ID);
                            db.AddInParameter(cmd, "@FEENAME", DbType.String, body.FeeName);
                            // Only the stored currency depends on curr; AMOUNT is DoAmount in both
                            // branches, while ORIGCURRENCY and ORIGAMOUNT keep the fee's own
                            // currency and StlAmount.
                            if (curr == "")
                            {
                                db.AddInParameter(cmd, "@CURRENCY", DbType.String, body.Currency);
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, body.DoAmount);
                            }
                            else
                            {
                                db.AddInParameter(cmd, "@CURRENCY", DbType.String, curr);
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, body.DoAmount);
                            }
                            db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                            db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, body.FeeType);
                            db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 4);
                            db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, System.DateTime.Now);
                            db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, body.ExChangerate);
                            db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, body.Currency);
                            db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, body.StlAmount);
                            db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmd, tran);
                            
                            cmdfee.Parameters.Clear();
                            // ORDERAMOUNT grows by StlAmount, the same figure stored as
                            // ORIGAMOUNT, which lets DelFeeDo rebuild it later by summing
                            // ORIGAMOUNT over lines.
                            db.AddInParameter(cmdfee, "@GID", DbType.String, body.CH_ID);
                            db.AddInParameter(cmdfee, "@ORDERAMOUNT", DbType.Decimal, body.StlAmount);
                            db.ExecuteNonQuery(cmdfee, tran);
                        }
                    }
                    # endregion
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure rolls back all inserts and updates of this call and reports a
                    // generic save error; the exception text is not returned.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // result.Message is still empty at this point, so the message is just the success
            // text.
            result.Message = "保存成功" + result.Message;
            return result;
        }

        
        

        /// <summary>
        /// 扣款单明细新增-费用选择的账单内容计算费用明细
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="billcust"></param>
        /// <param name="billcurr"></param>
        /// <param name="feesql"></param>
        /// <param name="exratelist"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult AddBill(string billno,string billcust,string billcurr,string feesql,List<ChFeeExrate> exratelist,string companyid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The customer filter is joined with AND, so feesql needs to hold at least one
                    // condition of its own.
                    feesql += " AND CUSTOMERNAME='" + EscapeSql(billcust) + "'";
                    // The fee rows are read through GetFeeDetailList on its own connection before
                    // any insert, outside tran, so they reflect committed data at that moment.
                    List<ChFeeDetail> chfeelist = GetFeeDetailList(feesql);
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    DbCommand cmdfee = db.GetSqlStringCommand(@"UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");

                    # region 应付费用明细
                    if (chfeelist != null)
                    {
                        string strSeaEAE;
                        foreach (ChFeeDetail body in chfeelist)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, body.BSNO);
                            db.AddInParameter(cmd, "@MBLNO", DbType.String, "");
                            db.AddInParameter(cmd, "@HBLNO", DbType.String, "");
                            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, body.CustomerName);
                            strSeaEAE = body.BSNO.Substring(0, 7);
                            if (strSeaEAE == "topseae")
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@FEEID", DbType.String, body.CH_ID);
                            db.AddInParameter(cmd, "@FEENAME", DbType.String, body.FeeName);
                            //2015-08-07 写成billcurr为空时的CURRENCY及AMOUNT
                            if (billcurr == null || billcurr == "")
                                db.AddInParameter(cmd, "@CURRENCY", DbType.String, body.Currency);
                            else
                                db.AddInParameter(cmd, "@CURRENCY", DbType.String, billcurr);

                            //2015-08-06 区分本币开票及外币开票的费用
                            if (billcurr == body.Currency)
                            {
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, body.StlAmount);
                                db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, 1);
                            }
                            else
                            {
                                if (billcurr == null || billcurr == "")
                                {
                                    db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, body.StlAmount);
                                    db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, 1);
                                }
                                else
                                {
                                    // A currency missing from exratelist gets rate 0, so its line
                                    // is stored with AMOUNT 0 while ORDERAMOUNT still grows by the
                                    // full StlAmount.
                                    decimal exrate = GetExrate(body.Currency, exratelist);
                                    db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, body.StlAmount * exrate);
                                    db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, exrate);
                                }
                            }
                            db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, body.FeeType);
                            db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, body.Currency);
                            db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, body.StlAmount);
                            db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 4);
                            db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, System.DateTime.Now);
                            db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmd, tran);

                            cmdfee.Parameters.Clear();
                            db.AddInParameter(cmdfee, "@GID", DbType.String, body.CH_ID);
                            db.AddInParameter(cmdfee, "@ORDERAMOUNT", DbType.Decimal, body.StlAmount);
                            db.ExecuteNonQuery(cmdfee, tran);
                        }
                    }
                    # endregion
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        /// <summary>
        /// Scans the whole list and keeps the last entry whose CURR equals curr exactly,
        /// case-sensitive; a null list or no match returns 0.
        /// </summary>
        public static decimal GetExrate(string curr,List<ChFeeExrate> exratelist)
        {
            decimal exrate = 0;
            if (exratelist != null)
            {
                foreach (ChFeeExrate bn in exratelist)
                {
                    if (bn.CURR==curr)
                    {
                        exrate = bn.EXRATE;
                    }
                }
            }
            return exrate;
        }
        #endregion

        #region  付款申请结算单-费用明细模块

        /// <summary>
        /// 删除结算单费用明细
        /// </summary>
        /// <param name="boday"></param>
        /// <returns></returns>
        public static DBResult DelFeeDo(List<Chfee_do_detail> boday)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmdDel = db.GetSqlStringCommand(@"delete from ch_fee_do where GID=@FEEDOID ");
                        // ORDERAMOUNT is rebuilt as the sum of ORIGAMOUNT over remaining lines of
                        // categories 4 and 8 for the fee, or 0 when none remain, rather than
                        // subtracted, so repeated or partial deletes still leave a consistent
                        // total.
                        DbCommand cmdInit = db.GetSqlStringCommand(@"update ch_fee set ORDERAMOUNT=isnull((select sum(ORIGAMOUNT) from ch_fee_do where feeid=ch_fee.gid and CATEGORY in(4,8) ),0) where GID=@GID");
                        foreach (Chfee_do_detail body in boday)
                        {
                            cmdDel.Parameters.Clear();
                            db.AddInParameter(cmdDel, "@FEEDOID", DbType.String, body.FEEDOID);
                            // The delete must run before the recalculation for the same fee,
                            // otherwise the removed line would still be counted in the new
                            // ORDERAMOUNT.
                            db.ExecuteNonQuery(cmdDel, tran);

                            cmdInit.Parameters.Clear();
                            db.AddInParameter(cmdInit, "@GID", DbType.String, body.FEEID);
                            db.ExecuteNonQuery(cmdInit, tran);

                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    result.Success = false;
                    // Unlike the other write methods, the error message includes the exception
                    // text.
                    result.Message = "保存出现错误("+e.Message+")，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        #endregion


        /// <summary>
        /// Runs the stored procedure p_update_payapplycation for the bill on its own connection,
        /// outside any transaction; the return value is always 0 and exceptions propagate.
        /// </summary>
        public static int p_update_Amount(string billno)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdInit = db.GetStoredProcCommand("p_update_payapplycation");
            db.AddInParameter(cmdInit, "@con_no", DbType.String, billno);
            db.ExecuteNonQuery(cmdInit);

            return 0;
        }

        #region 客户名称按账单收方带出
        /// <summary>
        /// 客户名称按账单收方带出
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult Set_BS_CUSTOMERNAME(string billno)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"update ch_fee_payapplication set BS_CUSTOMERNAME=(select dbo.F_chfeedo_Client(@BILLNO)),
                                 PORTDISCHARGE=(select dbo.F_chfeedo_PORTDISCHARGE(@BILLNO3)) where billno=@BILLNO2 ");
                   
                    // The statement uses three distinct parameter names, so the same bill number
                    // is added three times to satisfy each placeholder.
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                    db.AddInParameter(cmd, "@BILLNO2", DbType.String, billno);
                    db.AddInParameter(cmd, "@BILLNO3", DbType.String, billno);
                    db.ExecuteNonQuery(cmd, tran);
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 工作流
        /// <summary>
        /// Starts the named workflow for one bill and sets BILLSTATUS to 2 when more steps follow
        /// or to 0 when the start already completes the flow.
        /// </summary>
        public static DBResult SubmitAudit(string WorkFlowName, string USERID, string bill)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The workflow call is not given tran, so a rollback here undoes only the
                    // status update made through tran.
                    Resultmb r = WorkFlowDAL.WorkFlowStart(WorkFlowName, bill, USERID);

                    if (r.Success && !r.islast)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    else if (r.Success && r.islast)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    else
                    {
                        // A failed workflow start still reaches Commit, which commits nothing
                        // because no update ran, and returns a failed result.
                        result.Success = false;
                        result.Message = "提交审核错误!";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = ex.Message + "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as SubmitAudit for a comma-separated list of bill numbers in one transaction; an
        /// empty string gives one empty bill number.
        /// </summary>
        public static DBResult SubmitAuditList(string WorkFlowName, string USERID,string bills)
        {
            DBResult result = new DBResult();
            string[] billses = bills.Split(',');
            
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // Failures do not stop the loop, and result is overwritten for each bill, so
                    // the returned result describes only the last bill.
                    foreach (string bl in billses)
                    {
                        Resultmb r = WorkFlowDAL.WorkFlowStart(WorkFlowName, bl, USERID);

                        if (r.Success && !r.islast)
                        {
                            DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, bl);
                            db.ExecuteNonQuery(cmd, tran);
                            result = new DBResult();
                            result.Success = true;
                            result.Message = "提交审核成功";
                        }
                        else if (r.Success && r.islast)
                        {
                            DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, bl);
                            db.ExecuteNonQuery(cmd, tran);
                            result = new DBResult();
                            result.Success = true;
                            result.Message = "提交审核成功";
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "提交审核错误!";
                        }
                    }

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Withdraws a submitted bill by deleting its running workflow and, when that succeeds,
        /// sets BILLSTATUS back to 1.
        /// </summary>
        public static DBResult SubmitAuditBack(string WorkFlowName, string USERID, string bill)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    Resultmb r = WorkFlowDAL.DeleteWorkFlowUsing(WorkFlowName, bill, USERID);
                    if (r.Success)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "撤销提交成功";
                    }
                    else
                    {
                        // When the workflow removal fails, the status is left unchanged and the
                        // message reports that the bill is already partly audited.
                        result = new DBResult();
                        result.Success = false;
                        result.Message = "已部分审核此业务,不允许撤回提交！";
                    }

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Batch version of SubmitAuditBack over comma-separated bill numbers; the returned result
        /// reflects only the last bill processed.
        /// </summary>
        public static DBResult SubmitAuditBackList(string WorkFlowName, string USERID, string bills)
        {
            DBResult result = new DBResult();
            string[] billses = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string bl in billses)
                    {
                        Resultmb r = WorkFlowDAL.DeleteWorkFlowUsing(WorkFlowName, bl, USERID);
                        if (r.Success)
                        {
                            DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, bl);
                            db.ExecuteNonQuery(cmd, tran);
                            result = new DBResult();
                            result.Success = true;
                            result.Message = "撤销提交成功";
                        }
                        else
                        {
                            result = new DBResult();
                            result.Success = false;
                            result.Message = "已部分审核此业务,不允许撤回提交！";
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 批量审核
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult AuditList(List<ChPayapplication> boday, string USERID)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmdInit = db.GetSqlStringCommand(@"update ch_fee_payapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                        foreach (ChPayapplication body in boday)
                        {
                            // Only bills whose passed-in status is 2 or 6 are processed; the
                            // status is taken from the objects given, not re-read from the
                            // database.
                            if (body.BILLSTATUS == 2 || body.BILLSTATUS == 6)
                            {
                                Resultmb r = WorkFlowDAL.InsertWorkFlowDo("FeeSettleAudit", body.BILLNO, USERID);
                                if (r.Success)
                                {
                                    // A successful step that is not the last leaves BILLSTATUS
                                    // unchanged here, whereas Audit sets it to 3 in that case.
                                    if (r.islast)
                                    {
                                        cmdInit.Parameters.Clear();
                                        db.AddInParameter(cmdInit, "@BILLNO", DbType.String, body.BILLNO);
                                        db.ExecuteNonQuery(cmdInit, tran);
                                    }
                                }
                            }
                        }
                    }
                    // The result reports approval whenever no exception occurs, even if every
                    // workflow call failed or every bill was skipped.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核通过";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "审核出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "审核通过";
            return result;
        }

        /// <summary>
        /// 批量驳回
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult AuditBackList(List<ChPayapplication> boday, string USERID)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmdInit = db.GetSqlStringCommand(@"update ch_fee_payapplication set BILLSTATUS=6 where BILLNO=@BILLNO");
                        foreach (ChPayapplication body in boday)
                        {
                            if (body.BILLSTATUS == 2 || body.BILLSTATUS == 0)
                            {
                                // The last argument is passed as an empty string.
                                Resultmb r = WorkFlowDAL.DeleteWorkFlowDo("FeeSettleAudit", body.BILLNO, USERID,"");
                                if (r.Success)
                                {
                                    cmdInit.Parameters.Clear();
                                    db.AddInParameter(cmdInit, "@BILLNO", DbType.String, body.BILLNO);
                                    db.ExecuteNonQuery(cmdInit, tran);
                                }
                            }
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "完成驳回";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "驳回出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "完成驳回";
            return result;
        }

        /// <summary>
        /// 单票审核
        /// </summary>
        /// <param name="WorkFlowName"></param>
        /// <param name="USERID"></param>
        /// <param name="bill"></param>
        /// <returns></returns>
        public static DBResult Audit(string WorkFlowName, string USERID, string bill)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    Resultmb r = WorkFlowDAL.InsertWorkFlowDo(WorkFlowName, bill, USERID);

                    if (r.Success && !r.islast)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=3 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "审核通过成功";
                    }
                    else if (r.Success && r.islast)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_payapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "审核通过成功";
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "审核通过错误!";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = ex.Message + " 审核通过错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        #endregion
        #region  付款申请结算单
        /// <summary>
        /// 获取结算还款单审核列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="isaudit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChPayapplication> GetAuditDataList(string strCondition,string userid, string isaudit, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT i.GID,i.BILLNO,i.BILLSTATUS,i.CUSTOMERNAME,i.CURR,i.CHEQUEPAYABLE,i.SETTLETYPE ");
            strSql.Append(" ,i.PAYABLETIME,i.AMOUNTRMB,i.RATE,i.AMOUNTUSD,i.SETTLERMB,i.SETTLEUSD,i.SETTLERATE");
            strSql.Append(" ,i.APPLICANT,i.APPLYTIME,i.ENTERTIME,i.SETTLEUSER,i.SETTLETIME,i.AUDITUSER,i.AUDITTIME ");
            strSql.Append(" ,i.REMARK,i.COMPANYID,i.ISAPP,i.PAYAPPID,i.CHEQUENUMREMARK,INVDATE,INVNO, ");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=i.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=i.APPLICANT) as APPLICANTNAME");
            strSql.Append(",(select name from company where gid=i.COMPANYID) PAYCOMPANY, i.paybank ");
            strSql.Append(" FROM ch_fee_payapplication i ");
            strSql.Append(" left join ch_fee_ForeignpayDetail D on D.billno=i.billno ");
            // The left join to workflow_using gives one row per matching workflow row, so a bill
            // with several rows can repeat.
            strSql.Append(" left join workflow_using wu on wu.bsno=i.billno where 1=1 ");
            if (isaudit == "1")
                strSql.Append(" and dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'"+EscapeSql(userid)+"',wu.stepno)>0 ");
            else if (isaudit == "2")
                strSql.Append(" and i.BILLSTATUS=0 ");
            else if (isaudit == "")
            {
            }
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by APPLYTIME desc ");
            }
            return SetAuditData(strSql);
        }

        #endregion

        #region  付款申请结算单 数据范围
        /// <summary>
        /// 获取付款申请列表的数据范围条件
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            string result = "";
            string sqlUserid = EscapeSql(userid);
            companyid = EscapeSql(companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modPaySettleAppList' and USERID='" + sqlUserid + "' and ISDELETE=0");
            string v = "4";
            string o = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    // Only the first authority row is read; the break stops after it.
                    v = Convert.ToString(dr["VISIBLERANGE"]);
                    o = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // Ranges "4" and "3" limit to the user's own applications, "2" to applicants in the
            // given company and the user's department, "1" to the company, and "0" to all.
            if (v == "4")
            {
                result = " (APPLICANT='" + sqlUserid + "')";
            }
            else if (v == "3")
            {
                result = " (APPLICANT='" + sqlUserid + "')";
            }
            else if (v == "2")
            {
                RangeDA rg = new RangeDA();
                string deptname = EscapeSql(rg.GetDEPTNAME(userid));
                result = " APPLICANT in (select USERID from user_company where COMPANYID='" + companyid + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')";
            }
            else if (v == "1")
            {
                result = " APPLICANT in (select USERID from user_company where COMPANYID='" + companyid + "')";
            }
            else if (v == "0")
            {
                result = " 1=1 ";
            }
            // Any other range value returns an empty string, and the callers then add no range
            // condition.
            return result;
        }

        /// <summary>
        /// Builds the business-person filter for fee searches from the modPaySettleAppSearch
        /// authority row, matching OP, INPUTBY, SALE or CUSTSERVICE against user display names.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string result = "";
            string sqlUserid = EscapeSql(userid);
            username = EscapeSql(username);
            companyid = EscapeSql(companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modPaySettleAppSearch' and USERID='" + sqlUserid + "' and ISDELETE=0");
            string v = "4";
            string o = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    v = Convert.ToString(dr["VISIBLERANGE"]);
                    o = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // For "4" and "3", username is compared directly with the four person columns, so
            // callers must pass the value stored in those columns.
            if (v == "4")
            {
                result = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" +
                         username + "')";
            }
            else if (v == "3")
            {
                result = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" +
                         username + "')";
            }
            else if (v == "2")
            {
                RangeDA rg = new RangeDA();
                string deptname = EscapeSql(rg.GetDEPTNAME(userid));

                // For "2", each person column must be the display name of a user who is both in
                // the company and in the department found for userid.
                result = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')))";
            }
            else if (v == "1")
            {
                result = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')))";
            }
            else if (v == "0")
            {
                result = " 1=1 ";
            }
            return result;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside a quoted SQL literal, for example O'Neil
        /// becomes O''Neil; null stays null and concatenates as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 结算单还款明细
        /// <summary>
        /// 删除结算单还款明细
        /// </summary>
        /// <param name="BILLNO"></param>
        /// <returns></returns>
        public static int DeleteDetail(string BILLNO)
        {
            StringBuilder strSql = new StringBuilder();
            //删除原有数据
            strSql.Append(" delete from ch_fee_ForeignpayDetail where BILLNO=@BILLNO ");
            int rows = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@BILLNO", DbType.String, BILLNO);
            rows += db.ExecuteNonQuery(cmd);
            return rows;
        }
        #endregion
    }
}

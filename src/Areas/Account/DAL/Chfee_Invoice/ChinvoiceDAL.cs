/*
 * Reads and writes the invoice side of an accounting module. It covers invoice headers in
 * ch_fee_invoice, their goods lines in ch_fee_invoicedetail, the fee-to-invoice links in ch_fee_do
 * and the invoiced running totals on ch_fee. Query methods join caller-supplied SQL predicate
 * fragments, optionally narrowed by a visibility range from GetRangDAListStr or GetRangDAStr, and
 * pass the text to a private mapper that turns each reader row into a model object. Write methods
 * open one connection and one transaction, run prepared commands per item, then commit, or on any
 * exception roll back and return a DBResult with Success false and a generic message. AddDetail,
 * AddBill and AddAppDetail link fees to an invoice and build its goods lines. DelFeeDo and
 * DelAppList reverse those links by subtracting the same amounts, and CreateInvList exports
 * headers and lines to an XML file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;
using System.Data;
using CalbeRo.Areas.CommMng.Models;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_Invoiceapplication;
using CalbeRo.MvcShipping.Models.CodeGoodInv;
using CalbeRo.MvcShipping.DAL.MsCodeGoodInv;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.EntityDA;
using System.IO;

namespace CalbeRo.Areas.Account.DAL.Chfee_Invoice
{
    /// <summary>
    /// Every method is static and creates its own Database from DatabaseFactory, so calls share no
    /// fields and need no set-up order. What they share is table state: AddDetail and AddBill raise
    /// ch_fee.INVOICE by the amount they also store as ch_fee_do.ORIGAMOUNT, AddAppDetail raises it
    /// by the copied ORIGAMOUNT, and DelFeeDo and DelAppList lower it by that same column. The add
    /// and delete pairs therefore cancel only while ORIGAMOUNT is unchanged between them.
    /// </summary>
    public class ChinvoiceDAL
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil. Null passes through as null. All the string-built predicates
            // in this class route user ids, names and condition values through here before
            // embedding them.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 转义XML文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string XmlText(object value)
        {
            // Converts any value with Convert.ToString, which turns a null object into an empty
            // string. It then replaces the XML special characters <, >, &, " and ' with entities,
            // so names and remarks can be written as element text in CreateInvList without
            // breaking the markup. For example, A&B becomes A&amp;B.
            return System.Security.SecurityElement.Escape(Convert.ToString(value));
        }

        /// <summary>
        /// 查询发票主表列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ChInvoice> GetDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // Gets the visibility predicate for the invoice-management authority of this user. An
            // empty result means no range filter is applied at all.
            string strRang = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetRangDAListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                // The range is ANDed onto the caller's condition, or becomes the whole condition
                // when the caller gave none. strCondition is raw SQL over ch_fee_invoice columns
                // (alias cm) and is embedded exactly as given.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,INVOICENO,BILLNO,CUSTOMERNAME,ACTUALCUSTOMERNAME,INVOICECUSTNAME,INVOICEMAKETIME,BANK,ACCOUNT,BSNO,VESSELVOYAGE,ETD,POL,POD");
            strSql.Append(" ,FEEITEM,AMOUNT,INVAMOUNT,AMOUNTCAPITAL,OTCURRAMOUNT,CURRENCY,REMARK,APPLICANT,APPLYTIME,OPERATOR,LICENSECODE,TAXCODE,INVOICETYPE,BILLSTATUS");
            strSql.Append(" ,ISNEEDPRINT,ISNEEDFEE,OPERATETIME,MBLNO,EXCHANGERATE,PRINTCAPITAL,PRINTAMOUNT,PRINTTITLE,COMPANYID,VOUCHERNO ");
            strSql.Append(" ,CUSTRATENO,CUSTADDRTEL,CUSTBANK,INVOICECATEGORY,ISDELETE,DELETEOPERATOR,DELETETIME,RECVCURR ");
            // The lookup subqueries turn codes into display text from tSysEnumValue in language 0,
            // using enum type 97008 for INVOICECATEGORY and 97009 for INVOICETYPE. A missing enum
            // row yields NULL, which Convert.ToString in SetData maps to an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=cm.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97009 and EnumValueID=cm.INVOICETYPE) as INVOICETYPEREF");
            // BILLSTATUS 1 is labelled 已锁定 and every other value, including NULL, is labelled 未锁定.
            // Lock and UnLock below write exactly 1 and 0.
            strSql.Append(",(case cm.billstatus when 1 then '已锁定' else '未锁定' end) as BILLSTATUSREF");
            // Operator and delete-operator GIDs are resolved to [user].ShowName. NOSTL comes from
            // the scalar function dbo.GetFeeNoStlByInvNo applied to the header's BILLNO.
            strSql.Append(",(select ShowName from [user] where GID=cm.OPERATOR) as OPERATORNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.DELETEOPERATOR) as DELOPERATORNAME");
            strSql.Append(",dbo.GetFeeNoStlByInvNo(cm.BILLNO) as NOSTL,FEEAMOUNT,VOUNO");
            // where 1=1 lets the optional filter start with ' and ' without tracking whether it is
            // the first predicate.
            strSql.Append(" FROM ch_fee_invoice cm where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // DatasetSort.Getsortstring turns the grid sort argument into an ORDER BY list. When
            // it returns nothing, rows are ordered by currency and then by newest OPERATETIME
            // first.
            string sqlOrderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sqlOrderby))
            {
                strSql.Append(" order by " + sqlOrderby);
            }
            else
            {
                strSql.Append(" order by CURRENCY,OPERATETIME DESC");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Runs GetDataList with the same range rules and an empty sort, so the default order
        /// (CURRENCY, then OPERATETIME DESC) decides which match comes first. With no match it
        /// returns a newly constructed ChInvoice rather than null, so callers must test a field
        /// instead of checking for null.
        /// </summary>
        public static ChInvoice GetData(string condition, string userid = "", string usercode = "", string orgcode = "")
        {
            List<ChInvoice> list = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetDataList(condition, userid, usercode, orgcode, "");
            if (list.Count > 0) return list[0];
            return new ChInvoice();
        }

        /// <summary>
        /// 查询发票主表列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoice> SetData(StringBuilder strSql)
        {
            // Maps each row of the GetDataList query. Every column name read here must appear in
            // that SELECT list, or the reader indexer throws. Nullable numeric and date columns
            // are guarded with DBNull checks, while string columns rely on Convert.ToString
            // turning DBNull into an empty string.
            List<ChInvoice> list = new List<ChInvoice>();
            Database db = DatabaseFactory.CreateDatabase();
            // Each call opens its own reader on the default configured database. The using block
            // disposes the reader even if mapping a row throws.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChInvoice e = new ChInvoice();
                    e.GID = Convert.ToString(dr["GID"]);
                    e.BILLNO = Convert.ToString(dr["BILLNO"]);
                    e.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    e.ACTUALCUSTOMERNAME = Convert.ToString(dr["ACTUALCUSTOMERNAME"]);
                    if (dr["CURRENCY"] != DBNull.Value) e.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    e.INVOICENO = Convert.ToString(dr["INVOICENO"]);
                    e.INVOICECUSTNAME = Convert.ToString(dr["INVOICECUSTNAME"]);
                    e.INVOICECATEGORY = Convert.ToString(dr["INVOICECATEGORY"]);
                    e.INVOICECATEGORYREF = Convert.ToString(dr["INVOICECATEGORYREF"]);
                    if (dr["INVOICETYPE"] != DBNull.Value) e.INVOICETYPE = Convert.ToInt32(dr["INVOICETYPE"]);
                    e.INVOICETYPEREF = Convert.ToString(dr["INVOICETYPEREF"]);
                    if (dr["BILLSTATUS"] != DBNull.Value) e.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    e.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    e.BSNO = Convert.ToString(dr["BSNO"]);
                    e.MBLNO = Convert.ToString(dr["MBLNO"]);
                    e.VESSELVOYAGE = Convert.ToString(dr["VESSELVOYAGE"]);
                    e.ETD = Convert.ToString(dr["ETD"]);
                    e.POL = Convert.ToString(dr["POL"]);
                    e.POD = Convert.ToString(dr["POD"]);
                    if (dr["AMOUNT"] != DBNull.Value) e.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    if (dr["INVAMOUNT"] != DBNull.Value) e.INVAMOUNT = Convert.ToDecimal(dr["INVAMOUNT"]);
                    e.AMOUNTCAPITAL = Convert.ToString(dr["AMOUNTCAPITAL"]);
                    if (dr["OTCURRAMOUNT"] != DBNull.Value) e.OTCURRAMOUNT = Convert.ToDecimal(dr["OTCURRAMOUNT"]);
                    // A NULL exchange rate is set to 0 explicitly. CreateInvList tests
                    // EXCHANGERATE == 0 to choose the <Hsbz> value, so this default decides that
                    // flag for headers without a stored rate.
                    if (dr["EXCHANGERATE"] != DBNull.Value) e.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]); else e.EXCHANGERATE = 0;
                    e.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    if (dr["APPLYTIME"] != DBNull.Value) e.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);
                    // INVOICEMAKETIME is kept in the model as a yyyy-MM-dd string, so the time of
                    // day is dropped. A NULL leaves the property at whatever the model initialises
                    // it to.
                    if (dr["INVOICEMAKETIME"] != DBNull.Value) e.INVOICEMAKETIME = Convert.ToDateTime(dr["INVOICEMAKETIME"]).ToString("yyyy-MM-dd");
                    e.OPERATOR = Convert.ToString(dr["OPERATOR"]);
                    e.OPERATORNAME = Convert.ToString(dr["OPERATORNAME"]);
                    e.REMARK = Convert.ToString(dr["REMARK"]);
                    e.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    e.CUSTRATENO = Convert.ToString(dr["CUSTRATENO"]);
                    e.CUSTADDRTEL = Convert.ToString(dr["CUSTADDRTEL"]);
                    e.CUSTBANK = Convert.ToString(dr["CUSTBANK"]);
                    if (dr["ISNEEDPRINT"] != DBNull.Value) e.ISNEEDPRINT = Convert.ToString(dr["ISNEEDPRINT"]);
                    if (dr["ISNEEDFEE"] != DBNull.Value) e.ISNEEDFEE = Convert.ToString(dr["ISNEEDFEE"]);
                    if (dr["ISDELETE"] != DBNull.Value) e.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    e.DELETEOPERATOR = Convert.ToString(dr["DELETEOPERATOR"]);
                    e.DELOPERATORNAME = Convert.ToString(dr["DELOPERATORNAME"]);
                    if (dr["DELETETIME"] != DBNull.Value) e.DELETETIME = Convert.ToDateTime(dr["DELETETIME"]);
                    e.NOSTL = Convert.ToString(dr["NOSTL"]);
                    e.FEEAMOUNT = Convert.ToString(dr["FEEAMOUNT"]);
                    e.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    e.VOUNO = Convert.ToString(dr["VOUNO"]);
                    e.RECVCURR = Convert.ToString(dr["RECVCURR"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// 查询发票明细表列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ChInvoiceDetail> GetDetailList(string strCondition)
        {
            // Builds the detail query for ch_fee_invoicedetail. strCondition is a raw predicate
            // such as the PID='<invoice GID>' form passed by AddDetail, AddBill and CreateInvList,
            // and an empty condition returns every detail row. This overload runs on its own
            // connection outside any transaction.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,PID,SerialNo,GOODSNAME,SPEC,UNIT ");
            strSql.Append(",PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE");
            // GOODSNAME holds either a code_goods_inv GID, as AddDetail and AddBill store
            // mModel.GID, or plain text. The subquery resolves a GID to GOODNAME and yields NULL
            // for plain text.
            strSql.Append(",(Select GOODNAME from code_goods_inv where GID=ch_fee_invoicedetail.GOODSNAME) AS GOODSNAMEREF");
            strSql.Append(" FROM ch_fee_invoicedetail ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return DetailSetData(strSql);
        }

        /// <summary>
        /// Same query as the overload above, but executed on the caller's transaction. AddAppDetail
        /// needs this to read detail rows while its own uncommitted writes are open on that
        /// connection.
        /// </summary>
        public static List<ChInvoiceDetail> GetDetailList(string strCondition, Database db, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,PID,SerialNo,GOODSNAME,SPEC,UNIT ");
            strSql.Append(",PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE");
            strSql.Append(",(Select GOODNAME from code_goods_inv where GID=ch_fee_invoicedetail.GOODSNAME) AS GOODSNAMEREF");
            strSql.Append(" FROM ch_fee_invoicedetail ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return DetailSetData(strSql, db, tran);
        }

        /// <summary>
        /// Returns the first detail row matching the condition. There is no ORDER BY, so the first
        /// row is whatever the database returns first. When none match, it returns a freshly
        /// constructed ChInvoiceDetail instead of null.
        /// </summary>
        public static ChInvoiceDetail GetDetailData(string condition)
        {
            List<ChInvoiceDetail> list = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetDetailList(condition);
            if (list.Count > 0) return list[0];
            return new ChInvoiceDetail();
        }

        /// <summary>
        /// 查询发票明细表列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoiceDetail> DetailSetData(StringBuilder strSql)
        {
            // Maps detail rows. Unlike SetData, it converts the numeric columns without DBNull
            // checks, so SerialNo, PKGS, TAXPRICE, PRICE, AMOUNT, TAXRATE and TAX must be
            // non-null; Convert on DBNull throws and aborts the whole read.
            List<ChInvoiceDetail> list = new List<ChInvoiceDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChInvoiceDetail e = new ChInvoiceDetail();
                    e.GID = Convert.ToString(dr["GID"]);
                    e.PID = Convert.ToString(dr["PID"]);
                    // SerialNo is narrowed to Int16, so a stored value above 32767 makes
                    // Convert.ToInt16 throw an OverflowException. The write paths in this class
                    // store either 1 or the caller's SERIALNO.
                    e.SERIALNO = Convert.ToInt16(dr["SerialNo"]);
                    e.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    e.GOODSNAMEREF = Convert.ToString(dr["GOODSNAMEREF"]);
                    // When the subquery found no catalog entry, GOODSNAMEREF falls back to the raw
                    // GOODSNAME so plain-text goods names still display. For example, a stored
                    // 代理运杂费 with no matching GID shows as itself.
                    if (e.GOODSNAMEREF == "" || e.GOODSNAMEREF == null) e.GOODSNAMEREF = e.GOODSNAME;
                    e.SPEC = Convert.ToString(dr["SPEC"]);
                    e.UNIT = Convert.ToString(dr["UNIT"]);
                    e.PKGS = Convert.ToDecimal(dr["PKGS"]);
                    e.TAXPRICE = Convert.ToDecimal(dr["TAXPRICE"]);
                    e.PRICE = Convert.ToDecimal(dr["PRICE"]);
                    e.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    e.TAXRATE = Convert.ToDecimal(dr["TAXRATE"]);
                    e.TAX = Convert.ToDecimal(dr["TAX"]);
                    e.REMARK = Convert.ToString(dr["Remark"]);
                    e.GOODCODE = Convert.ToString(dr["GOODCODE"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询发票明细表列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoiceDetail> DetailSetData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            List<ChInvoiceDetail> list = new List<ChInvoiceDetail>();
            // Transactional twin of the mapper above. The reader is fully read and disposed before
            // the method returns, which the caller needs before issuing its next command on the
            // same transaction and connection.
            using (IDataReader dr = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChInvoiceDetail e = new ChInvoiceDetail();
                    e.GID = Convert.ToString(dr["GID"]);
                    e.PID = Convert.ToString(dr["PID"]);
                    e.SERIALNO = Convert.ToInt16(dr["SerialNo"]);
                    e.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    e.GOODSNAMEREF = Convert.ToString(dr["GOODSNAMEREF"]);
                    if (e.GOODSNAMEREF == "" || e.GOODSNAMEREF == null) e.GOODSNAMEREF = e.GOODSNAME;
                    e.SPEC = Convert.ToString(dr["SPEC"]);
                    e.UNIT = Convert.ToString(dr["UNIT"]);
                    e.PKGS = Convert.ToDecimal(dr["PKGS"]);
                    e.TAXPRICE = Convert.ToDecimal(dr["TAXPRICE"]);
                    e.PRICE = Convert.ToDecimal(dr["PRICE"]);
                    e.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    e.TAXRATE = Convert.ToDecimal(dr["TAXRATE"]);
                    e.TAX = Convert.ToDecimal(dr["TAX"]);
                    e.REMARK = Convert.ToString(dr["Remark"]);
                    e.GOODCODE = Convert.ToString(dr["GOODCODE"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询可用发票号码
        /// </summary>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Account.Models.Chfee_Invoice.ChInvoiceNo> GetInvoiceNo(string companyid)
        {
            // Lists invoice numbers still available to a company: items that are not deleted and
            // not made out, in books that are not deleted. Because the left join is filtered on
            // b.COMPANYID, items without a matching book drop out too. An item whose ISMAKEOUT is
            // NULL is also excluded, since only 0 passes. UpdateInvNoUse and UpdateInvNoCancelUse
            // flip ISMAKEOUT to take a number out of this list and return it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select i.INVOICENUM from ch_fee_invoiceitems i left join ch_fee_invoicebooks b on (i.BOOKID=b.GID)");
            strSql.Append(" where b.COMPANYID=@COMPANYID and (i.isdelete=0 or i.isdelete is null) and i.ismakeout=0 and (b.isdelete=0 or b.isdelete is null)");
            strSql.Append(" order by i.INVOICENUM ");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null company id is sent as an empty string, so the parameter always carries a
            // value.
            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid ?? "");
            List<CalbeRo.Areas.Account.Models.Chfee_Invoice.ChInvoiceNo> list = new List<CalbeRo.Areas.Account.Models.Chfee_Invoice.ChInvoiceNo>();
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.Account.Models.Chfee_Invoice.ChInvoiceNo e = new CalbeRo.Areas.Account.Models.Chfee_Invoice.ChInvoiceNo();
                    e.INVNO = Convert.ToString(dr["INVOICENUM"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询费用明细表列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = "")
        {
            StringBuilder strSql = new StringBuilder();
            // ORIGSTLAMOUNT is forced to 0 when NULL so that BodySetData can convert it without a
            // DBNull check.
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // FEETYPE 1 is labelled 收 and any other value 付; the same rule is repeated in every
            // summary query of this class.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do c");
            // The left join keeps links whose shipment is missing from v_op_bill; those rows carry
            // NULL shipment columns into BodySetData.
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The soft-delete filter on ISDELETED is only added together with a caller
                // condition. An empty condition therefore emits no WHERE and returns deleted links
                // as well. updateFeeTax calls this method with BILLNO='...' to find the fees of
                // one invoice.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string sqlOrderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sqlOrderby))
            {
                strSql.Append(" order by " + sqlOrderby);
            }
            else
            {
                // The default order is link creation time, then sailing date, then master bill
                // number.
                strSql.Append(" order by c.CREATETIME,b.ETD,b.MBLNO ");
            }
            return BodySetData(strSql);
        }

        /// <summary>
        /// 查询费用明细表列表(票汇总)
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetBsList(string strCondition)
        {
            // Produces one row per shipment instead of one per fee. The GROUP BY keeps only
            // v_op_bill columns, and the fee-specific columns are filled with empty strings or 0
            // so BodySetData can map the result unchanged. AMOUNT sums original amounts in RMB and
            // ORIGAMOUNT sums those in any other currency. For example, 500 RMB, 100 USD and 20
            // EUR on one shipment give AMOUNT 500 and ORIGAMOUNT 120.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT '' GID,'' BSNO,'' FEEID,'' FEENAME,'' CURRENCY,sum(ISNULL((case when c.ORIGCURRENCY='RMB' THEN ORIGAMOUNT ELSE 0 END),0)) AMOUNT,0 DOAMOUNT");
            strSql.Append(",'' ORIGCURRENCY,sum(ISNULL((case when c.ORIGCURRENCY!='RMB' THEN ORIGAMOUNT ELSE 0 END),0)) ORIGAMOUNT,0 ORIGSTLAMOUNT,0 EXCHANGERATE ");
            strSql.Append(",1 FEETYPE,'' FEEOBJNAME,'收' AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The filter precedes GROUP BY, so the condition is applied to individual fee
                // links before they are summed per shipment.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            strSql.Append(" GROUP BY b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            return BodySetData(strSql);
        }

        /// <summary>
        /// 查询费用明细表列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            // Shared mapper for GetBodyList and GetBsList, so both SELECT lists must provide every
            // column read here. The ch_fee_do GID goes to FEEDOID, and FEEID is the linked ch_fee
            // GID. DelFeeDo later uses FEEDOID to delete the link and FEEID to reduce the fee's
            // invoiced total.
            List<Chfee_do_detail> list = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_detail e = new Chfee_do_detail();
                    e.BSNO = Convert.ToString(dr["BSNO"]);
                    e.FEEDOID = Convert.ToString(dr["GID"]);
                    e.FEEID = Convert.ToString(dr["FEEID"]);
                    e.FEENAME = Convert.ToString(dr["FEENAME"]);
                    e.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    // FEETYPE, AMOUNT, DOAMOUNT, ORIGAMOUNT and EXCHANGERATE are converted without
                    // DBNull checks and must be non-null in ch_fee_do.
                    e.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    e.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    e.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    e.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    e.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    e.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    e.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    e.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    e.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["ETD"] != DBNull.Value) e.ETD = Convert.ToString(dr["ETD"]);
                    e.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    e.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    e.MBLNO = Convert.ToString(dr["MBLNO"]);
                    e.HBLNO = Convert.ToString(dr["HBLNO"]);
                    e.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    e.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    e.VESSEL = Convert.ToString(dr["VESSEL"]);
                    e.VOYNO = Convert.ToString(dr["VOYNO"]);
                    e.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    e.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    e.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    e.OP = Convert.ToString(dr["OP"]);
                    e.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    e.DOC = Convert.ToString(dr["DOC"]);
                    e.SALE = Convert.ToString(dr["SALE"]);
                    // BSSTATUS comes from the left-joined view and is converted without a DBNull
                    // check. A link whose shipment has no v_op_bill row therefore makes
                    // Convert.ToBoolean throw.
                    e.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询发票费用汇总
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetBodySumList(string strCondition)
        {
            // Totals ch_fee_do links per fee direction and original currency. For example,
            // receivable USD links of 100 and 50 plus a payable USD link of 30 give the rows (1,
            // USD, 150) and (2, USD, 30). As in GetBodyList, the ISDELETED filter is only present
            // when a condition is given.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do c");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");
            return BodySumSetData(strSql);
        }

        /// <summary>
        /// 查询发票费用汇总
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            // Maps FEETYPE, FEETYPEREF, CURRENCY and AMOUNT. It is shared by GetBodySumList and
            // GetAddSum, whose SELECT lists alias their columns to exactly these names. AMOUNT is
            // converted unguarded, so a group whose amounts are all NULL, which SUM returns as
            // NULL, would throw.
            List<Chfee_do_Sum> list = new List<Chfee_do_Sum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_Sum e = new Chfee_do_Sum();
                    e.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    e.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    e.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    e.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询费用明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<BillChfeeDetail> GetFeeDataList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            // Uses the invoice-import authority (GetRangDAStr). That range filters on the shipment
            // staff columns OP, INPUTBY, SALE and CUSTSERVICE by display name, not on an invoice
            // operator.
            string strRang = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(",f.GID AS CH_ID,f.FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // balamount is the open part of a fee: amount minus INVOICE minus ORDERINVOICE plus
            // ORDERINVSETTLEMENT, with each NULL counted as 0. For example, 1000, 300, 200 and 200
            // give 700. AddDetail and AddBill raise INVOICE and so shrink this balance.
            // AddAppDetail raises INVOICE and ORDERINVSETTLEMENT by the same amount, which leaves
            // it unchanged.
            strSql.Append(",f.feeName,f.customerName as FeeObjName,f.amount,f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.AccTaxRate");
            strSql.Append(" from ch_fee f  ");
            // The left join keeps fees without a shipment row; SetFeeData guards ETD and BSSTATUS
            // for that case.
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sqlOrderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sqlOrderby))
            {
                strSql.Append(" order by " + sqlOrderby);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }
            return SetFeeData(strSql);
        }

        /// <summary>
        /// 查询费用明细列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillChfeeDetail> SetFeeData(StringBuilder strSql)
        {
            // Maps fee rows for the selection grid. StlAmount is initialised to the open balance,
            // so a caller that leaves it unchanged hands the whole remaining amount to AddDetail.
            // FeeType and Amount are converted unguarded and must be non-null.
            List<BillChfeeDetail> list = new List<BillChfeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillChfeeDetail e = new BillChfeeDetail();
                    e.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value) e.ETD = Convert.ToString(dr["ETD"]);
                    e.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    e.OPLB = Convert.ToString(dr["OPLB"]);
                    e.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    e.MBLNO = Convert.ToString(dr["MBLNO"]);
                    e.HBLNO = Convert.ToString(dr["HBLNO"]);
                    e.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    e.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    e.VESSEL = Convert.ToString(dr["VESSEL"]);
                    e.VOYNO = Convert.ToString(dr["VOYNO"]);
                    e.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    e.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    e.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    e.OP = Convert.ToString(dr["OP"]);
                    e.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    e.DOC = Convert.ToString(dr["DOC"]);
                    e.SALE = Convert.ToString(dr["SALE"]);
                    if (dr["BSSTATUS"] != DBNull.Value) e.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    e.CH_ID = Convert.ToString(dr["CH_ID"]);
                    e.FeeType = Convert.ToInt16(dr["FeeType"]);
                    e.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    e.FeeName = Convert.ToString(dr["feeName"]);
                    e.FeeObjName = Convert.ToString(dr["FeeObjName"]);
                    e.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"] != DBNull.Value) e.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    if (dr["BalAmount"] != DBNull.Value) e.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    e.Currency = Convert.ToString(dr["Currency"]);
                    if (dr["exChangerate"] != DBNull.Value) e.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    if (dr["AccTaxRate"] != DBNull.Value) e.AccTaxRate = Convert.ToDecimal(dr["AccTaxRate"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询客户费用明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<BillCustDetail> GetAddBillList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            // Summarises unbilled fees per shipment and fee object, using the same
            // import-authority range as GetFeeDataList. Each currency bucket (RMB, USD, other)
            // gets four sums: receivable (FEETYPE 1) and payable (FEETYPE 2) totals, plus
            // receivable and payable open balances computed with the same formula as balamount
            // above.
            string strRang = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            strSql.Append(",f.CUSTOMERNAME AS CUSTNAME ");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The other bucket takes every currency that is neither USD nor RMB. For example,
            // receivables of EUR 10 and HKD 20 give OTDR 30.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR");
            strSql.Append(" FROM CH_FEE f ");
            // The inner join drops fees without a v_op_bill row, unlike the left joins used in the
            // other fee queries.
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // Only fees whose ISINVOICE differs from 1 are summed. A NULL ISINVOICE also fails <>
            // 1 under SQL comparison rules, so such fees are left out too.
            strSql.Append(" where f.ISINVOICE<>1  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" AND " + strCondition);
            }
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME");
            string sqlOrderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sqlOrderby))
            {
                strSql.Append(" order by " + sqlOrderby);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }
            return SetAddBillData(strSql);
        }

        /// <summary>
        /// 查询费用明细列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            // Turns the per-currency sums into model fields. The receivable balance fields are
            // netted against payables: RMBDrBalAmount = BALRMBDR - BALRMBCR, so an open receivable
            // of 1000 and an open payable of 300 give 700. The payable balance fields keep the raw
            // 300. Each DoAmount field starts equal to its matching balance field.
            List<BillCustDetail> list = new List<BillCustDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    BillCustDetail e = new BillCustDetail();
                    e.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["ETD"] != DBNull.Value) e.ETD = Convert.ToString(dr["ETD"]);
                    e.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    e.OPLB = Convert.ToString(dr["OPLB"]);
                    e.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    e.MBLNO = Convert.ToString(dr["MBLNO"]);
                    e.HBLNO = Convert.ToString(dr["HBLNO"]);
                    e.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    e.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    e.VESSEL = Convert.ToString(dr["VESSEL"]);
                    e.VOYNO = Convert.ToString(dr["VOYNO"]);
                    e.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    e.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    e.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    e.OP = Convert.ToString(dr["OP"]);
                    e.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    e.DOC = Convert.ToString(dr["DOC"]);
                    e.SALE = Convert.ToString(dr["SALE"]);
                    // BSSTATUS is read unguarded. The inner join guarantees that a shipment row
                    // exists, but the column itself must also be non-null.
                    e.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    e.FEEOBJNAME = Convert.ToString(dr["CUSTNAME"]);
                    if (dr["RMBDR"] != DBNull.Value) e.RMBDrAmount = Convert.ToDecimal(dr["RMBDR"]);
                    // The matching CR column is read without its own DBNull check. Every sum is
                    // wrapped in isnull(...,0), so none of these columns can be NULL and the
                    // guards always pass.
                    if (dr["BALRMBDR"] != DBNull.Value) e.RMBDrBalAmount = Convert.ToDecimal(dr["BALRMBDR"]) - Convert.ToDecimal(dr["BALRMBCR"]);
                    if (dr["BALRMBDR"] != DBNull.Value) e.RMBDrDoAmount = Convert.ToDecimal(dr["BALRMBDR"]) - Convert.ToDecimal(dr["BALRMBCR"]);
                    if (dr["RMBCR"] != DBNull.Value) e.RMBCrAmount = Convert.ToDecimal(dr["RMBCR"]);
                    if (dr["BALRMBCR"] != DBNull.Value) e.RMBCrBalAmount = Convert.ToDecimal(dr["BALRMBCR"]);
                    if (dr["BALRMBCR"] != DBNull.Value) e.RMBCrDoAmount = Convert.ToDecimal(dr["BALRMBCR"]);
                    if (dr["USDDR"] != DBNull.Value) e.USDDrAmount = Convert.ToDecimal(dr["USDDR"]);
                    if (dr["BALUSDDR"] != DBNull.Value) e.USDDrBalAmount = Convert.ToDecimal(dr["BALUSDDR"]) - Convert.ToDecimal(dr["BALUSDCR"]);
                    if (dr["BALUSDDR"] != DBNull.Value) e.USDDrDoAmount = Convert.ToDecimal(dr["BALUSDDR"]) - Convert.ToDecimal(dr["BALUSDCR"]);
                    if (dr["USDCR"] != DBNull.Value) e.USDCrAmount = Convert.ToDecimal(dr["USDCR"]);
                    if (dr["BALUSDCR"] != DBNull.Value) e.USDCrBalAmount = Convert.ToDecimal(dr["BALUSDCR"]);
                    if (dr["BALUSDCR"] != DBNull.Value) e.USDCrDoAmount = Convert.ToDecimal(dr["BALUSDCR"]);
                    if (dr["OTDR"] != DBNull.Value) e.OTDrAmount = Convert.ToDecimal(dr["OTDR"]);
                    if (dr["BALOTDR"] != DBNull.Value) e.OTDrBalAmount = Convert.ToDecimal(dr["BALOTDR"]) - Convert.ToDecimal(dr["BALOTCR"]);
                    if (dr["BALOTDR"] != DBNull.Value) e.OTDrDoAmount = Convert.ToDecimal(dr["BALOTDR"]) - Convert.ToDecimal(dr["BALOTCR"]);
                    if (dr["OTCR"] != DBNull.Value) e.OTCrAmount = Convert.ToDecimal(dr["OTCR"]);
                    if (dr["BALOTCR"] != DBNull.Value) e.OTCrBalAmount = Convert.ToDecimal(dr["BALOTCR"]);
                    if (dr["BALOTCR"] != DBNull.Value) e.OTCrDoAmount = Convert.ToDecimal(dr["BALOTCR"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询费用明细
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetAddSum(string strCondition, string userid, string usercode, string orgcode)
        {
            // Totals the open balance of the selected fees per direction and currency. For
            // example, receivable USD balances of 100 and 40 give one row (1, USD, 140). Unlike
            // GetAddBillList there is no ISINVOICE filter; whatever the condition and the range
            // select is summed.
            string strRang = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // The balance expression matches balamount in GetFeeDataList, so these totals agree
            // with the per-fee rows shown for the same condition.
            strSql.Append(" SELECT f.FEETYPE,(CASE f.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,f.CURRENCY,Sum(f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0)) AMOUNT ");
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
        /// 查询费用汇率
        /// </summary>
        /// <param name="billcust"></param>
        /// <param name="billcurr"></param>
        /// <param name="feesql"></param>
        /// <returns></returns>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust, string billcurr, string feesql, bool custgroup = false)
        {
            // Collects the distinct currency and rate pairs among fees whose currency differs from
            // the bill currency, for use with AddBill's conversion. Without custgroup, the fees
            // are also restricted to one customer name. feesql is appended raw after AND. A
            // currency stored with two different rates yields two rows.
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
        /// 查询费用汇率
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            // Maps each pair into a ChFeeExrate. EXRATE always starts at 0 and the stored rate
            // goes to DFEXRATE. GetExrate reads EXRATE, so a list passed from here straight to
            // AddBill converts at 0 unless EXRATE is filled in between.
            List<ChFeeExrate> list = new List<ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChFeeExrate e = new ChFeeExrate();
                    e.CURR = Convert.ToString(dr["CURRENCY"]);
                    e.EXRATE = 0;
                    if (dr["EXCHANGERATE"] != DBNull.Value) e.DFEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 查询费用明细
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            // Lists the fees not flagged ISINVOICE=1, together with their open balance. AddBill
            // passes its fee selection plus a customer filter here and invoices every returned
            // row. The condition is appended raw after AND.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.AccTaxRate");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" where f.ISINVOICE<>1  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" AND " + strCondition);
            }
            return SetFeeDetailData(strSql);
        }

        /// <summary>
        /// 查询费用明细
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            // As in SetFeeData, StlAmount starts equal to the open balance, and AddBill invoices
            // that amount in full. FeeType, Amount and ExChangerate are read unguarded and must be
            // non-null.
            List<ChFeeDetail> list = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChFeeDetail e = new ChFeeDetail();
                    e.BSNO = Convert.ToString(dr["BSNO"]);
                    e.CH_ID = Convert.ToString(dr["CH_ID"]);
                    e.FeeType = Convert.ToInt16(dr["FeeType"]);
                    e.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    e.FeeName = Convert.ToString(dr["feeName"]);
                    e.CustomerName = Convert.ToString(dr["customerName"]);
                    e.Amount = Convert.ToDecimal(dr["Amount"]);
                    if (dr["BalAmount"] != DBNull.Value) e.BalAmount = Convert.ToDecimal(dr["BalAmount"]);
                    if (dr["BalAmount"] != DBNull.Value) e.StlAmount = Convert.ToDecimal(dr["BalAmount"]);
                    e.Currency = Convert.ToString(dr["Currency"]);
                    e.ExChangerate = Convert.ToDecimal(dr["exChangerate"]);
                    if (dr["AccTaxRate"] != DBNull.Value) e.AccTaxRate = Convert.ToDecimal(dr["AccTaxRate"]);
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 保存发票明细表
        /// </summary>
        /// <param name="BsNo"></param>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult SaveInvDetail(string BsNo, List<ChInvoiceDetail> bodyList)
        {
            // Upserts the detail lines of one invoice inside a single transaction. A line is
            // inserted when its PID is "*" or its GID equals the empty string; otherwise it is
            // updated by GID. A null GID fails the empty-string test and goes to the update
            // branch. Inserted lines get a fresh Guid and take PID from BsNo rather than from the
            // line, so the "*" marker never reaches the table.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every command below runs on this transaction. The using block closes the
                // connection after either commit or rollback.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // Both commands are prepared once and reused for every line. Parameters.Clear
                    // is needed before each use because AddInParameter appends to the command's
                    // collection rather than replacing an existing value.
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (@GID,@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");

                    // The update leaves GID and PID untouched, so an existing line cannot be moved
                    // to another invoice through this method.
                    DbCommand cmdo = db.GetSqlStringCommand(@"update ch_fee_invoicedetail set SerialNo=@SerialNo,GOODSNAME=@GOODSNAME,SPEC=@SPEC,UNIT=@UNIT,PKGS=@PKGS,TAXPRICE=@TAXPRICE 
                               ,PRICE=@PRICE,AMOUNT=@AMOUNT,TAXRATE=@TAXRATE,Remark=@Remark,TAX=@TAX,GOODCODE=@GOODCODE where GID=@GID ");

                    if (bodyList != null)
                    {
                        foreach (ChInvoiceDetail e in bodyList)
                        {
                            if (e.PID == "*" || e.GID == "")
                            {
                                cmd.Parameters.Clear();
                                db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(cmd, "@PID", DbType.String, BsNo);
                                db.AddInParameter(cmd, "@SerialNo", DbType.Int32, e.SERIALNO);
                                db.AddInParameter(cmd, "@GOODSNAME", DbType.String, e.GOODSNAME);
                                db.AddInParameter(cmd, "@SPEC", DbType.String, e.SPEC);
                                db.AddInParameter(cmd, "@UNIT", DbType.String, e.UNIT);
                                db.AddInParameter(cmd, "@PKGS", DbType.Decimal, e.PKGS);
                                db.AddInParameter(cmd, "@TAXPRICE", DbType.Decimal, e.TAXPRICE);
                                db.AddInParameter(cmd, "@PRICE", DbType.Decimal, e.PRICE);
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, e.AMOUNT);
                                db.AddInParameter(cmd, "@TAXRATE", DbType.Decimal, e.TAXRATE);
                                db.AddInParameter(cmd, "@TAX", DbType.Decimal, e.TAX);
                                db.AddInParameter(cmd, "@Remark", DbType.String, e.REMARK);
                                db.AddInParameter(cmd, "@GOODCODE", DbType.String, e.GOODCODE);
                                db.ExecuteNonQuery(cmd, tran);
                            }
                            else
                            {
                                cmdo.Parameters.Clear();
                                db.AddInParameter(cmdo, "@GID", DbType.String, e.GID);
                                db.AddInParameter(cmdo, "@SerialNo", DbType.Int32, e.SERIALNO);
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, e.GOODSNAME);
                                db.AddInParameter(cmdo, "@SPEC", DbType.String, e.SPEC);
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, e.UNIT);
                                db.AddInParameter(cmdo, "@PKGS", DbType.Decimal, e.PKGS);
                                db.AddInParameter(cmdo, "@TAXPRICE", DbType.Decimal, e.TAXPRICE);
                                db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, e.PRICE);
                                db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, e.AMOUNT);
                                db.AddInParameter(cmdo, "@TAXRATE", DbType.Decimal, e.TAXRATE);
                                db.AddInParameter(cmdo, "@TAX", DbType.Decimal, e.TAX);
                                db.AddInParameter(cmdo, "@Remark", DbType.String, e.REMARK);
                                db.AddInParameter(cmdo, "@GOODCODE", DbType.String, e.GOODCODE);
                                db.ExecuteNonQuery(cmdo, tran);
                            }

                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure rolls back every line written so far and discards the exception
                    // details. The caller sees only Success false and the generic 保存出现错误 message.
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            // Message has not been assigned on the success path, so only its initial value is
            // appended after 保存成功.
            dbr.Message = "保存成功" + dbr.Message;
            return dbr;
        }

        /// <summary>
        /// 删除发票明细表
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult DelInvDetail(List<ChInvoiceDetail> bodyList)
        {
            // Deletes detail lines by GID in one transaction. A GID that matches nothing is
            // skipped without error, and a null list commits an empty transaction and reports
            // success.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("delete from ch_fee_invoicedetail where GID=@GID ");


                    if (bodyList != null)
                    {
                        foreach (ChInvoiceDetail e in bodyList)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, e.GID);
                            db.ExecuteNonQuery(cmd, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "删除成功" + dbr.Message;
            return dbr;
        }

        /// <summary>
        /// 生成发票明细表
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList, string curr, string companyid, bool isList, string GID, string invoiceno)
        {
            // Links the chosen fees to an invoice and updates its goods lines, all in one
            // transaction. For each fee it inserts a ch_fee_do link under billno, raises
            // ch_fee.INVOICE by StlAmount and stamps INVOICENUM with invoiceno. It then either
            // writes one goods line per fee (isList) or folds the signed total into a single goods
            // line of invoice GID. DoAmount is stored as the link AMOUNT in curr without any
            // conversion.
            DBResult dbr = new DBResult();
            // The default goods catalog entry (ISDEF='1') supplies the name, unit, spec and code
            // when the merged mode has to create a new line. It is read on its own connection
            // before the transaction starts.
            CodeGoodInv mModel = MsCodeGoodInvDAL.GetData(" ISDEF='1' ");
            Database db = DatabaseFactory.CreateDatabase();
            // invAmount accumulates the signed total of the processed fees, with payables
            // subtracted. invTaxrate ends up holding the AccTaxRate of the last fee in the list,
            // and that rate alone decides the tax split of the merged line.
            decimal invAmount = 0;
            decimal invTaxrate = 0;
            string cuttyp;
            decimal exrate;
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    // INVOICE is incremented from its current value, with NULL treated as 0.
                    // Repeated invoicing of one fee therefore accumulates, and DelFeeDo subtracts
                    // from the same column.
                    DbCommand cmds = db.GetSqlStringCommand(@"UPDATE CH_FEE SET INVOICE=ISNULL(INVOICE,0)+@INVOICE,INVOICENUM=@INVOICENUM WHERE GID=@GID ");

                    DbCommand cmdo = db.GetSqlStringCommand(@"insert into ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (@GID,@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");

                    DbCommand cmdoo = db.GetSqlStringCommand(@"update ch_fee_invoicedetail set TAXPRICE=@TAXPRICE 
                               ,PRICE=@PRICE,AMOUNT=@AMOUNT,TAX=@TAX where GID=@GID ");

                    if (bodyList != null)
                    {
                        foreach (BillChfeeDetail e in bodyList)
                        {
                            // Parameters.Clear before each fee is needed because the three
                            // commands are reused for every element of bodyList.
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, e.BSNO);
                            db.AddInParameter(cmd, "@MBLNO", DbType.String, e.MBLNO);
                            db.AddInParameter(cmd, "@HBLNO", DbType.String, e.HBLNO);
                            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, e.FeeObjName);
                            // The first seven characters of BSNO are compared with a fixed prefix
                            // to set BSTYPE. A BSNO shorter than seven characters makes Substring
                            // throw, which rolls back the whole call.
                            cuttyp = e.BSNO.Substring(0, 7);
                            if (cuttyp == "topseae")
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@FEEID", DbType.String, e.CH_ID);
                            db.AddInParameter(cmd, "@FEENAME", DbType.String, e.FeeName);
                            db.AddInParameter(cmd, "@CURRENCY", DbType.String, curr);
                            // AMOUNT is DoAmount rounded to two places, and Math.Round on decimal
                            // rounds half to even (0.125 becomes 0.12). ORIGAMOUNT keeps StlAmount
                            // in the fee's own currency; that is the value DelFeeDo later
                            // subtracts from ch_fee.INVOICE.
                            db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, Math.Round(e.DoAmount, 2));
                            db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                            db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, e.FeeType);
                            // Every link created here gets CATEGORY 7 and BILLSTATUS 1, and
                            // DOAMOUNT starts at 0. AddAppDetail's copies also receive CATEGORY 7.
                            db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 7);
                            db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            // CREATETIME is the server's local time. GetBodyList orders links by
                            // it by default.
                            db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, e.ExChangerate);
                            db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, e.Currency);
                            db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, e.StlAmount);
                            db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmd, tran);

                            cmds.Parameters.Clear();
                            db.AddInParameter(cmds, "@GID", DbType.String, e.CH_ID);
                            // INVOICE grows by StlAmount, not by DoAmount, so the fee's balance in
                            // its own currency shrinks by exactly the ORIGAMOUNT recorded on the
                            // link. For example, a 100 USD fee invoiced at DoAmount 710 raises
                            // INVOICE by 100.
                            db.AddInParameter(cmds, "@INVOICE", DbType.Decimal, e.StlAmount);
                            db.AddInParameter(cmds, "@INVOICENUM", DbType.String, invoiceno);
                            db.ExecuteNonQuery(cmds, tran);
                            // In list mode every fee becomes its own goods line under invoice GID,
                            // named after the fee, with unit 票 and quantity 1.
                            if (isList)
                            {
                                cmdo.Parameters.Clear();
                                db.AddInParameter(cmdo, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(cmdo, "@PID", DbType.String, GID);
                                // Every per-fee line gets SerialNo 1. CreateInvList numbers its
                                // exported lines itself and does not read SerialNo.
                                db.AddInParameter(cmdo, "@SerialNo", DbType.Int32, 1);
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, e.FeeName);
                                db.AddInParameter(cmdo, "@SPEC", DbType.String, "");
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, "票");
                                db.AddInParameter(cmdo, "@PKGS", DbType.Decimal, 1);
                                db.AddInParameter(cmdo, "@TAXRATE", DbType.Decimal, e.AccTaxRate);
                                db.AddInParameter(cmdo, "@TAXPRICE", DbType.Decimal, Math.Round(e.DoAmount, 2));
                                // Backs the tax out of a gross amount. With AccTaxRate 6 and
                                // DoAmount 106, the net is 106 / 1.06 = 100.00 and the tax is
                                // 100.00 × 0.06 = 6.00, while TAXPRICE keeps the gross 106. With
                                // rate 0, the gross, net and amount are equal and the tax is 0.
                                if (e.AccTaxRate == 0)
                                {
                                    db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, Math.Round(e.DoAmount, 2));
                                    db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, Math.Round(e.DoAmount, 2));
                                    db.AddInParameter(cmdo, "@TAX", DbType.Decimal, 0);
                                }
                                else
                                {
                                    exrate = Math.Round(e.DoAmount / (e.AccTaxRate / 100 + 1), 2);
                                    db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, exrate);
                                    db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, exrate);
                                    db.AddInParameter(cmdo, "@TAX", DbType.Decimal, Math.Round(exrate * (e.AccTaxRate / 100), 2));
                                }
                                db.AddInParameter(cmdo, "@Remark", DbType.String, "");
                                db.AddInParameter(cmdo, "@GOODCODE", DbType.String, "");
                                db.ExecuteNonQuery(cmdo, tran);
                            }
                            invTaxrate = e.AccTaxRate;
                            // FeeType 2 counts against the invoice total and any other type adds
                            // to it. For example, receivables of 500 and 300 plus a payable of 100
                            // give invAmount 700.
                            if (e.FeeType == 2)
                            {
                                invAmount = invAmount - e.DoAmount;
                            }
                            else
                            {
                                invAmount = invAmount + e.DoAmount;
                            }
                        }
                    }
                    // In merged mode, the existing goods lines of invoice GID are read through the
                    // non-transactional overload, on a separate connection. Only the first line
                    // returned is adjusted. If none exists, a single new line is created from the
                    // default catalog entry.
                    if (!isList)
                    {
                        List<ChInvoiceDetail> lsdetail = GetDetailList(" PID='" + EscapeSql(GID) + "'");
                        if (lsdetail.Count != 0)
                        {
                            ChInvoiceDetail mDetail = lsdetail[0];
                            cmdoo.Parameters.Clear();
                            db.AddInParameter(cmdoo, "@GID", DbType.String, mDetail.GID);
                            // Without tax, the signed total is added to the line amount and spread
                            // over PKGS. For example, existing AMOUNT 200, PKGS 2 and invAmount
                            // 100 give AMOUNT 300 and unit prices of 150.00. A PKGS of 0 makes the
                            // decimal division throw and the call roll back.
                            if (invTaxrate == 0)
                            {
                                db.AddInParameter(cmdoo, "@AMOUNT", DbType.Decimal, Math.Round(mDetail.AMOUNT + invAmount, 2));
                                db.AddInParameter(cmdoo, "@TAXPRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + invAmount) / mDetail.PKGS, 2));
                                db.AddInParameter(cmdoo, "@PRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + invAmount) / mDetail.PKGS, 2));
                                db.AddInParameter(cmdoo, "@TAXRATE", DbType.Decimal, 0);
                                db.AddInParameter(cmdoo, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                // With tax, the new total is treated as gross. invAmount 106 at 6
                                // percent adds a net 100.00 to an existing AMOUNT of 100, giving
                                // 200. With PKGS 1 this gives PRICE 200.00, TAXPRICE 212.00 and
                                // TAX 12.00. The summed AMOUNT is stored without rounding.
                                exrate = Math.Round(invAmount / (invTaxrate / 100 + 1), 2);
                                db.AddInParameter(cmdoo, "@AMOUNT", DbType.Decimal, mDetail.AMOUNT + exrate);
                                db.AddInParameter(cmdoo, "@TAXPRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + exrate) / mDetail.PKGS * (invTaxrate / 100 + 1), 2));
                                db.AddInParameter(cmdoo, "@PRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + exrate) / mDetail.PKGS, 2));
                                db.AddInParameter(cmdoo, "@TAX", DbType.Decimal, Math.Round((mDetail.AMOUNT + exrate) * (invTaxrate / 100), 2));
                            }
                            db.ExecuteNonQuery(cmdoo, tran);
                        }
                        else
                        {
                            cmdo.Parameters.Clear();
                            db.AddInParameter(cmdo, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdo, "@PID", DbType.String, GID);
                            db.AddInParameter(cmdo, "@SerialNo", DbType.Int32, 1);
                            // When the default catalog entry has an empty GOODNAME, the line uses
                            // the literal name 代理运杂费 and unit 票. Otherwise GOODSNAME stores the
                            // catalog GID, which the detail query resolves back to GOODNAME for
                            // display.
                            if (mModel.GOODNAME == "")
                            {
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, "代理运杂费");
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, "票");
                            }
                            else
                            {
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, mModel.GID);
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, mModel.UNIT);
                            }
                            db.AddInParameter(cmdo, "@SPEC", DbType.String, mModel.SPEC);
                            db.AddInParameter(cmdo, "@PKGS", DbType.Decimal, 1);
                            // The new merged line starts from the signed total alone, so a
                            // negative invAmount, where payables exceed receivables, produces
                            // negative prices and amount.
                            db.AddInParameter(cmdo, "@TAXPRICE", DbType.Decimal, Math.Round(invAmount, 2));
                            db.AddInParameter(cmdo, "@TAXRATE", DbType.Decimal, invTaxrate);
                            if (invTaxrate == 0)
                            {
                                db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, Math.Round(invAmount, 2));
                                db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, Math.Round(invAmount, 2));
                                db.AddInParameter(cmdo, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                exrate = Math.Round(invAmount / (invTaxrate / 100 + 1), 2);
                                db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, exrate);
                                db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, exrate);
                                db.AddInParameter(cmdo, "@TAX", DbType.Decimal, Math.Round(exrate * (invTaxrate / 100), 2));
                            }
                            db.AddInParameter(cmdo, "@Remark", DbType.String, "");
                            db.AddInParameter(cmdo, "@GOODCODE", DbType.String, mModel.GOODCODE);
                            db.ExecuteNonQuery(cmdo, tran);
                        }
                    }
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功" + dbr.Message;
            return dbr;
        }

        /// <summary>
        /// 生成发票明细表
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="feesql"></param>
        /// <returns></returns>
        public static DBResult AddBill(ChInvoice headData, string feesql, List<ChFeeExrate> exratelist, string companyid, bool isList, string GID, bool custgroup = false)
        {
            // Does the same linking and line-building as AddDetail, but the database selects the
            // fees instead of the caller passing them. feesql, plus a filter on the invoice
            // customer unless custgroup is set, goes to GetFeeDetailList, and every returned fee
            // is invoiced for its full open balance. Fees in a currency other than the invoice
            // currency are converted at the rate GetExrate finds in exratelist.
            DBResult dbr = new DBResult();
            CodeGoodInv mModel = MsCodeGoodInvDAL.GetData(" ISDEF='1' ");
            Database db = DatabaseFactory.CreateDatabase();
            decimal invAmount = 0;
            decimal invTaxrate = 0;
            decimal exrate;
            string cuttyp;
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The customer filter is joined to feesql with AND, so feesql must already
                    // hold a predicate whenever custgroup is false.
                    if (!custgroup) feesql = feesql + " AND CUSTOMERNAME='" + EscapeSql(headData.CUSTOMERNAME) + "'";
                    // This read runs on its own connection, outside the transaction opened above,
                    // so it sees only committed fee data.
                    List<ChFeeDetail> lsfee = GetFeeDetailList(feesql);
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    DbCommand cmds = db.GetSqlStringCommand(@"UPDATE CH_FEE SET INVOICE=ISNULL(INVOICE,0)+@INVOICE,INVOICENUM=@INVOICENUM WHERE GID=@GID ");

                    DbCommand cmdo = db.GetSqlStringCommand(@"insert into ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (@GID,@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");

                    DbCommand cmdoo = db.GetSqlStringCommand(@"update ch_fee_invoicedetail set TAXPRICE=@TAXPRICE 
                               ,PRICE=@PRICE,AMOUNT=@AMOUNT,TAX=@TAX where GID=@GID ");

                    if (lsfee != null)
                    {
                        foreach (ChFeeDetail e in lsfee)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@BILLNO", DbType.String, headData.BILLNO);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, e.BSNO);
                            // MBLNO and HBLNO are stored empty because ChFeeDetail carries no bill
                            // numbers.
                            db.AddInParameter(cmd, "@MBLNO", DbType.String, "");
                            db.AddInParameter(cmd, "@HBLNO", DbType.String, "");
                            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, e.CustomerName);
                            cuttyp = e.BSNO.Substring(0, 7);
                            if (cuttyp == "topseae")
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@FEEID", DbType.String, e.CH_ID);
                            db.AddInParameter(cmd, "@FEENAME", DbType.String, e.FeeName);
                            db.AddInParameter(cmd, "@CURRENCY", DbType.String, headData.CURRENCY);
                            // Same-currency fees are linked at rate 1, with their balance as
                            // AMOUNT. Other currencies use GetExrate: StlAmount 100 USD at 7.1
                            // gives AMOUNT 710.00. A currency missing from exratelist gets rate 0,
                            // so its AMOUNT and its share of invAmount become 0, while
                            // ch_fee.INVOICE still grows by the full StlAmount.
                            if (headData.CURRENCY == e.Currency)
                            {
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, e.StlAmount);
                                db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, 1);
                                if (e.FeeType == 2)
                                {
                                    invAmount = invAmount - e.StlAmount;
                                }
                                else
                                {
                                    invAmount = invAmount + e.StlAmount;
                                }
                            }
                            else
                            {
                                exrate = GetExrate(e.Currency, exratelist);
                                db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, Math.Round(e.StlAmount * exrate, 2));
                                db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, exrate);
                                if (e.FeeType == 2)
                                {
                                    invAmount = invAmount - Math.Round(e.StlAmount * exrate, 2);
                                }
                                else
                                {
                                    invAmount = invAmount + Math.Round(e.StlAmount * exrate, 2);
                                }
                            }
                            // ORIGCURRENCY and ORIGAMOUNT keep the fee's own currency and balance
                            // whichever branch ran above. DelFeeDo reverses the INVOICE increment
                            // from exactly these values.
                            db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, e.FeeType);
                            db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, e.Currency);
                            db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, e.StlAmount);
                            db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 7);
                            db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(cmd, tran);

                            cmds.Parameters.Clear();
                            db.AddInParameter(cmds, "@GID", DbType.String, e.CH_ID);
                            // INVOICE is raised by StlAmount in the fee's own currency, matching
                            // the ORIGAMOUNT stored on the link.
                            db.AddInParameter(cmds, "@INVOICE", DbType.Decimal, e.StlAmount);
                            db.AddInParameter(cmds, "@INVOICENUM", DbType.String, headData.INVOICENO);
                            db.ExecuteNonQuery(cmds, tran);
                            if (isList)
                            {
                                cmdo.Parameters.Clear();
                                db.AddInParameter(cmdo, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(cmdo, "@PID", DbType.String, GID);
                                db.AddInParameter(cmdo, "@SerialNo", DbType.Int32, 1);
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, e.FeeName);
                                db.AddInParameter(cmdo, "@SPEC", DbType.String, "");
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, "票");
                                db.AddInParameter(cmdo, "@PKGS", DbType.Decimal, 1);
                                db.AddInParameter(cmdo, "@TAXRATE", DbType.Decimal, e.AccTaxRate);
                                // Per-fee lines repeat the currency split. The gross is StlAmount,
                                // or StlAmount × rate rounded, and the net is gross / (1 +
                                // rate/100). For 100 USD at 7.1 and 6 percent, the gross is
                                // 710.00, the net 669.81 and the tax 40.19.
                                if (headData.CURRENCY == e.Currency)
                                {
                                    db.AddInParameter(cmdo, "@TAXPRICE", DbType.Decimal, e.StlAmount);
                                    if (e.AccTaxRate == 0)
                                    {
                                        db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, e.StlAmount);
                                        db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, e.StlAmount);
                                        db.AddInParameter(cmdo, "@TAX", DbType.Decimal, 0);
                                    }
                                    else
                                    {
                                        exrate = Math.Round(e.StlAmount / (e.AccTaxRate / 100 + 1), 2);
                                        db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, exrate);
                                        db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, exrate);
                                        db.AddInParameter(cmdo, "@TAX", DbType.Decimal, exrate * (e.AccTaxRate / 100));
                                    }
                                }
                                else
                                {
                                    exrate = GetExrate(e.Currency, exratelist);
                                    db.AddInParameter(cmdo, "@TAXPRICE", DbType.Decimal, Math.Round(e.StlAmount * exrate, 2));
                                    if (e.AccTaxRate == 0)
                                    {
                                        db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, Math.Round(e.StlAmount * exrate, 2));
                                        db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, Math.Round(e.StlAmount * exrate, 2));
                                        db.AddInParameter(cmdo, "@TAX", DbType.Decimal, 0);
                                    }
                                    else
                                    {
                                        exrate = Math.Round(e.StlAmount * exrate / (e.AccTaxRate / 100 + 1), 2);
                                        db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, exrate);
                                        db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, exrate);
                                        db.AddInParameter(cmdo, "@TAX", DbType.Decimal, Math.Round(exrate * (e.AccTaxRate / 100), 2));
                                    }
                                }
                                db.AddInParameter(cmdo, "@Remark", DbType.String, "");
                                db.AddInParameter(cmdo, "@GOODCODE", DbType.String, "");
                                db.ExecuteNonQuery(cmdo, tran);
                            }
                            // As in AddDetail, only the last fee's AccTaxRate is kept for the
                            // merged line.
                            invTaxrate = e.AccTaxRate;
                        }
                    }
                    // Merged mode works as in AddDetail, except that the taxed branch rounds the
                    // new AMOUNT to two places.
                    if (!isList)
                    {
                        List<ChInvoiceDetail> lsdetail = GetDetailList(" PID='" + EscapeSql(GID) + "'");
                        if (lsdetail.Count != 0)
                        {
                            ChInvoiceDetail mDetail = lsdetail[0];
                            cmdoo.Parameters.Clear();
                            db.AddInParameter(cmdoo, "@GID", DbType.String, mDetail.GID);
                            if (invTaxrate == 0)
                            {
                                db.AddInParameter(cmdoo, "@AMOUNT", DbType.Decimal, Math.Round(mDetail.AMOUNT + invAmount, 2));
                                db.AddInParameter(cmdoo, "@TAXPRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + invAmount) / mDetail.PKGS, 2));
                                db.AddInParameter(cmdoo, "@PRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + invAmount) / mDetail.PKGS, 2));
                                db.AddInParameter(cmdoo, "@TAXRATE", DbType.Decimal, 0);
                                db.AddInParameter(cmdoo, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                exrate = Math.Round(invAmount / (invTaxrate / 100 + 1), 2);
                                db.AddInParameter(cmdoo, "@AMOUNT", DbType.Decimal, Math.Round(mDetail.AMOUNT + exrate, 2));
                                db.AddInParameter(cmdoo, "@TAXPRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + exrate) / mDetail.PKGS * (invTaxrate / 100 + 1), 2));
                                db.AddInParameter(cmdoo, "@PRICE", DbType.Decimal, Math.Round((mDetail.AMOUNT + exrate) / mDetail.PKGS, 2));
                                db.AddInParameter(cmdoo, "@TAX", DbType.Decimal, Math.Round((mDetail.AMOUNT + exrate) * (invTaxrate / 100), 2));
                            }
                            db.ExecuteNonQuery(cmdoo, tran);
                        }
                        else
                        {
                            cmdo.Parameters.Clear();
                            db.AddInParameter(cmdo, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdo, "@PID", DbType.String, GID);
                            db.AddInParameter(cmdo, "@SerialNo", DbType.Int32, 1);
                            if (mModel.GOODNAME == "")
                            {
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, "代理运杂费");
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, "票");
                            }
                            else
                            {
                                db.AddInParameter(cmdo, "@GOODSNAME", DbType.String, mModel.GID);
                                db.AddInParameter(cmdo, "@UNIT", DbType.String, mModel.UNIT);
                            }
                            db.AddInParameter(cmdo, "@SPEC", DbType.String, mModel.SPEC);
                            db.AddInParameter(cmdo, "@PKGS", DbType.Decimal, 1);
                            db.AddInParameter(cmdo, "@TAXPRICE", DbType.Decimal, Math.Round(invAmount, 2));
                            db.AddInParameter(cmdo, "@TAXRATE", DbType.Decimal, invTaxrate);
                            if (invTaxrate == 0)
                            {
                                db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, Math.Round(invAmount, 2));
                                db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, Math.Round(invAmount, 2));
                                db.AddInParameter(cmdo, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                exrate = Math.Round(invAmount / (invTaxrate / 100 + 1), 2);
                                db.AddInParameter(cmdo, "@PRICE", DbType.Decimal, exrate);
                                db.AddInParameter(cmdo, "@AMOUNT", DbType.Decimal, exrate);
                                db.AddInParameter(cmdo, "@TAX", DbType.Decimal, Math.Round(exrate * (invTaxrate / 100), 2));
                            }
                            db.AddInParameter(cmdo, "@Remark", DbType.String, "");
                            db.AddInParameter(cmdo, "@GOODCODE", DbType.String, mModel.GOODCODE);
                            db.ExecuteNonQuery(cmdo, tran);
                        }
                    }
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        public static DBResult updateFeeTax(string billno, decimal taxrate)
        {
            // Sets ACCTAXRATE on every ch_fee row linked to bill billno, so later invoicing
            // through AddDetail or AddBill splits tax at the new rate. The links are read through
            // GetBodyList before the transaction starts. The parameter named @INVOICE carries the
            // tax rate.
            DBResult dbr = new DBResult();
            List<Chfee_do_detail> body = GetBodyList("BILLNO='" + EscapeSql(billno) + "'", "");
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmds = db.GetSqlStringCommand(@"UPDATE CH_FEE SET ACCTAXRATE=@INVOICE WHERE GID=@GID ");

                    if (body != null)
                    {
                        foreach (Chfee_do_detail e in body)
                        {
                            // A fee linked twice to the same bill is simply updated twice with the
                            // same rate.
                            cmds.Parameters.Clear();
                            db.AddInParameter(cmds, "@GID", DbType.String, e.FEEID);
                            db.AddInParameter(cmds, "@INVOICE", DbType.Decimal, taxrate);
                            db.ExecuteNonQuery(cmds, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功" + dbr.Message;
            return dbr;
        }

        /// <summary>
        /// 查询币种汇率
        /// </summary>
        /// <param name="curr"></param>
        /// <param name="exratelist"></param>
        /// <returns></returns>
        public static decimal GetExrate(string curr, List<ChFeeExrate> exratelist)
        {
            // Does a linear search for the currency. If the list holds the currency twice, the
            // last entry wins; a null list or a missing currency returns 0. The comparison is
            // ordinal and case-sensitive, so usd does not match USD. With [(USD, 7.1), (EUR, 7.8)]
            // and curr EUR, the result is 7.8.
            decimal exrate = 0;
            if (exratelist != null)
            {
                foreach (var item in exratelist)
                {
                    if (item.CURR == curr)
                    {
                        exrate = item.EXRATE;
                    }
                }
            }
            return exrate;
        }

        /// <summary>
        /// 删除发票费用明细表
        /// </summary>
        /// <param name="boday"></param>
        /// <returns></returns>
        public static DBResult DelFeeDo(List<Chfee_do_detail> boday)
        {
            // Undoes AddDetail or AddBill for the given links. Each ch_fee_do row is deleted by
            // FEEDOID, and the linked ch_fee row's INVOICE is lowered by the link's ORIGAMOUNT.
            // The values come from the caller's models, so ORIGAMOUNT must equal the stored
            // amount, as BodySetData reads it, for INVOICE to return to its earlier value.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmds = db.GetSqlStringCommand(@"delete from ch_fee_do where GID=@FEEDOID");

                        // INVOICENUM is cleared unconditionally on the fee, whatever other links
                        // it may still have.
                        DbCommand cmdf = db.GetSqlStringCommand(@"update ch_fee set INVOICE=ISNULL(INVOICE,0)-@ORIGAMOUNT,INVOICENUM='' where GID=@GID");

                        foreach (Chfee_do_detail e in boday)
                        {
                            cmds.Parameters.Clear();
                            db.AddInParameter(cmds, "@FEEDOID", DbType.String, e.FEEDOID);
                            db.ExecuteNonQuery(cmds, tran);

                            cmdf.Parameters.Clear();
                            db.AddInParameter(cmdf, "@ORIGAMOUNT", DbType.Decimal, e.ORIGAMOUNT);
                            db.AddInParameter(cmdf, "@GID", DbType.String, e.FEEID);
                            db.ExecuteNonQuery(cmdf, tran);
                        }
                    }
                    // A null list skips both commands, commits an empty transaction and reports
                    // success.
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }
        public static int p_update_Amount(string billno, string GID)
        {
            // Runs the stored procedure p_update_invoice with the bill number and invoice GID on
            // its own connection, outside any transaction. The return value is always 0 and does
            // not reflect what the procedure did; exceptions propagate to the caller.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_update_invoice");
            db.AddInParameter(cmd, "@con_no", DbType.String, billno);
            db.AddInParameter(cmd, "@con_gid", DbType.String, GID);
            db.ExecuteNonQuery(cmd);
            return 0;
        }

        /// <summary>
        /// 生成发票明细表
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult AddAppDetail(string billno, List<ChInvoiceapplication> bodyList, string invoiceno, string companyid, string GID)
        {
            // Folds invoice applications into invoice billno (header GID) in one transaction. For
            // each application it copies the application's ch_fee_do links under billno and raises
            // INVOICE and ORDERINVSETTLEMENT on each linked fee. It also accumulates the
            // application's goods lines into one line and marks the application BILLSTATUS 3 with
            // this invoice's bill and number. Finally the invoice's first goods line is replaced
            // by the accumulated one, and the application remarks are appended to the header.
            DBResult dbr = new DBResult();
            // The invoice's current first goods line is read before the transaction starts and
            // becomes the accumulator. If the invoice has none, a newly constructed
            // ChInvoiceDetail is used instead.
            ChInvoiceDetail mDetail = GetDetailData("PID='" + EscapeSql(GID) + "'");
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"update ch_fee_invoice set REMARK=REMARK+' '+@REMARK
                                     WHERE BILLNO=@BILLNO");
                    // INSERT ... SELECT copies every link of the application, row by row, under
                    // the new BILLNO with a new GID, CATEGORY 7 and the current time, keeping
                    // amounts and currencies unchanged.
                    DbCommand cmdo = db.GetSqlStringCommand(@"insert ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   SELECT NEWID(),@BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,7,BILLSTATUS,ISDELETED,GETDATE()
                                  ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID from ch_fee_do WHERE BILLNO=@AppBILLNO ");
                    // Runs a server-side cursor over the application's links. Each linked fee gets
                    // INVOICE and ORDERINVSETTLEMENT raised by the link's ORIGAMOUNT and
                    // INVOICENUM set. Because both columns rise by the same amount, the balamount
                    // used by the fee queries is unchanged. DelAppList runs the mirror cursor that
                    // subtracts.
                    DbCommand cmds = db.GetSqlStringCommand(@"declare @FEEID  varchar(100)
                                      declare @ORDERINVOICE numeric(19,4)
  
                                      declare CurBill cursor  for
	                                   select FEEID,ORIGAMOUNT ORDERINVOICE
	                                    from ch_fee_do where BILLNO=@AppBILLNO
                                       open  CurBill
                                         fetch next from CurBill into  @FEEID, @ORDERINVOICE
                                         while @@Fetch_Status=0
                                         begin  
                                             UPDATE CH_FEE SET INVOICE=ISNULL(INVOICE,0)+@ORDERINVOICE,ORDERINVSETTLEMENT=ISNULL(ORDERINVSETTLEMENT,0)+@ORDERINVOICE,INVOICENUM=@INVOICENUM WHERE GID=@FEEID  
                                            fetch next from CurBill into   @FEEID, @ORDERINVOICE 
                                         end;
 
                                       close  CurBill 
                                      dealLocate CurBill
                                      ");
                    // BILLSTATUS 3 together with INVBILLNO and INVOICENO is what DelAppList resets
                    // to 0 and empty strings.
                    DbCommand cmdu = db.GetSqlStringCommand(@"UPDATE ch_fee_invoiceapplication set BILLSTATUS=3,INVBILLNO=@INVBILLNO,INVOICENO=@INVOICENO where BILLNO=@BILLNO");
                    DbCommand cmdoo = db.GetSqlStringCommand(@"insert ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (NEWID(),@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");
                    string CURRENCY = "";
                    decimal RATE = 0;
                    string CUSTRATENO = "";
                    string CUSTADDRTEL = "";
                    string CUSTBANK = "";
                    string INVOICECATEGORY = "";
                    string ACTUALCUSTOMERNAME = "";
                    string INVOICECUSTNAME = "";
                    string REMARK = "";
                    if (bodyList != null)
                    {
                        // @BILLNO is added once before the loop and @REMARK only after it, because
                        // cmd runs once at the end with the remarks of all applications. Clearing
                        // cmd's parameters in between would drop @BILLNO.
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                        foreach (ChInvoiceapplication e in bodyList)
                        {
                            CURRENCY = e.CURRENCY;
                            RATE = e.RATE;
                            CUSTRATENO = e.CUSTRATENO;
                            CUSTADDRTEL = e.CUSTADDRTEL;
                            CUSTBANK = e.CUSTBANK;
                            INVOICECATEGORY = e.INVOICECATEGORY;
                            ACTUALCUSTOMERNAME = e.ACTUALCUSTOMERNAME;
                            INVOICECUSTNAME = e.INVOICECUSTNAME;
                            // REMARK collects every application remark, each preceded by a space.
                            // For example, remarks a and b give " a b", which the header update
                            // appends after another space.
                            REMARK = REMARK + ' ' + e.REMARK;

                            cmdo.Parameters.Clear();
                            db.AddInParameter(cmdo, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmdo, "@AppBILLNO", DbType.String, e.BILLNO);
                            // The link copy must run before the cursor command only for
                            // readability. Both read the application's links under e.BILLNO, which
                            // this loop never changes.
                            db.ExecuteNonQuery(cmdo, tran);

                            cmds.Parameters.Clear();
                            db.AddInParameter(cmds, "@AppBILLNO", DbType.String, e.BILLNO);
                            db.AddInParameter(cmds, "@INVOICENUM", DbType.String, invoiceno);
                            db.ExecuteNonQuery(cmds, tran);

                            // Reads through the transactional overload because this connection
                            // already holds uncommitted writes from the loop.
                            List<ChInvoiceDetail> lst = GetDetailList("PID='" + EscapeSql(e.GID) + "'", db, tran);
                            foreach (ChInvoiceDetail n in lst)
                            {
                                // An accumulator with AMOUNT 0 takes over the incoming line's
                                // goods, unit, quantity, prices, rate and tax. Every later line
                                // only adds its prices, amount and tax. For lines of 100 / 6 and
                                // 50 / 3, the result is AMOUNT 150 and TAX 9, with the first
                                // copied line's PKGS and TAXRATE kept.
                                if (mDetail.AMOUNT == 0)
                                {
                                    mDetail.GOODCODE = n.GOODCODE;
                                    mDetail.GOODSNAME = n.GOODSNAME;
                                    mDetail.GOODSNAMEREF = n.GOODSNAMEREF;
                                    mDetail.SPEC = n.SPEC;
                                    mDetail.UNIT = n.UNIT;
                                    mDetail.PKGS = n.PKGS;
                                    mDetail.TAXPRICE = n.TAXPRICE;
                                    mDetail.PRICE = n.PRICE;
                                    mDetail.TAXRATE = n.TAXRATE;
                                    mDetail.AMOUNT = n.AMOUNT;
                                    mDetail.TAX = n.TAX;
                                    mDetail.REMARK = n.REMARK;
                                }
                                else
                                {
                                    mDetail.TAXPRICE = mDetail.TAXPRICE + n.TAXPRICE;
                                    mDetail.PRICE = mDetail.PRICE + n.PRICE;
                                    mDetail.AMOUNT = mDetail.AMOUNT + n.AMOUNT;
                                    mDetail.TAX = mDetail.TAX + n.TAX;
                                }
                            }

                            // The application is marked per iteration, so a failure on a later
                            // application rolls back the status of earlier ones as well.
                            cmdu.Parameters.Clear();
                            db.AddInParameter(cmdu, "@INVBILLNO", DbType.String, billno);
                            db.AddInParameter(cmdu, "@INVOICENO", DbType.String, invoiceno);
                            db.AddInParameter(cmdu, "@BILLNO", DbType.String, e.BILLNO);
                            db.ExecuteNonQuery(cmdu, tran);
                        }
                        // The invoice's old goods line is deleted by GID; when no line existed,
                        // the parameter falls back to an empty string. The accumulated line is
                        // then inserted with a new id under PID GID.
                        DbCommand cmdx = db.GetSqlStringCommand("delete from ch_fee_invoicedetail where GID=@GID");
                        db.AddInParameter(cmdx, "@GID", DbType.String, mDetail.GID ?? "");
                        db.ExecuteNonQuery(cmdx, tran);
                        cmdoo.Parameters.Clear();
                        db.AddInParameter(cmdoo, "@PID", DbType.String, GID);
                        db.AddInParameter(cmdoo, "@SerialNo", DbType.Decimal, 1);
                        db.AddInParameter(cmdoo, "@GOODSNAME", DbType.String, mDetail.GOODSNAME);
                        db.AddInParameter(cmdoo, "@SPEC", DbType.String, mDetail.SPEC);
                        db.AddInParameter(cmdoo, "@UNIT", DbType.String, mDetail.UNIT);
                        db.AddInParameter(cmdoo, "@PKGS", DbType.Decimal, mDetail.PKGS);
                        db.AddInParameter(cmdoo, "@TAXPRICE", DbType.Decimal, mDetail.TAXPRICE);
                        db.AddInParameter(cmdoo, "@PRICE", DbType.Decimal, mDetail.PRICE);
                        db.AddInParameter(cmdoo, "@AMOUNT", DbType.Decimal, mDetail.AMOUNT);
                        db.AddInParameter(cmdoo, "@TAX", DbType.Decimal, mDetail.TAX);
                        db.AddInParameter(cmdoo, "@TAXRATE", DbType.Decimal, mDetail.TAXRATE);
                        db.AddInParameter(cmdoo, "@Remark", DbType.String, "");
                        db.AddInParameter(cmdoo, "@GOODCODE", DbType.String, mDetail.GOODCODE);
                        db.ExecuteNonQuery(cmdoo, tran);

                        // Added after the loop so that REMARK holds all application remarks. The
                        // header update is the last command in the transaction.
                        db.AddInParameter(cmd, "@REMARK", DbType.String, REMARK);
                        db.ExecuteNonQuery(cmd, tran);
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功" + dbr.Message;
            return dbr;
        }

        /// <summary>
        /// 删除发票费用
        /// </summary>
        /// <param name="boday"></param>
        /// <returns></returns>
        public static DBResult DelAppList(List<ChInvoiceapplication> boday, string billno)
        {
            // Reverses AddAppDetail for each application. It removes from invoice billno the links
            // whose fee also appears among the application's links, and subtracts the
            // application's link amounts from INVOICE and ORDERINVSETTLEMENT of those fees. It
            // then resets the application to BILLSTATUS 0 with empty invoice references.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        // The delete matches by FEEID rather than by link GID, because the copies
                        // made by AddAppDetail received new GIDs.
                        DbCommand cmds = db.GetSqlStringCommand(@"delete from ch_fee_do where BILLNO=@BILLNO AND FEEID IN (SELECT FEEID FROM CH_FEE_DO WHERE BILLNO=@AppBILLNO)");

                        DbCommand cmdf = db.GetSqlStringCommand(@"declare @FEEID  varchar(100)
                                      declare @ORDERINVOICE numeric(19,4)
  
                                      declare CurBill cursor  for
	                                   select FEEID,ORIGAMOUNT
	                                    from ch_fee_do where BILLNO=@AppBILLNO
                                       open  CurBill
                                         fetch next from CurBill into  @FEEID, @ORDERINVOICE
                                         while @@Fetch_Status=0
                                         begin  
                                             UPDATE CH_FEE SET INVOICE=ISNULL(INVOICE,0)-@ORDERINVOICE,ORDERINVSETTLEMENT=ISNULL(ORDERINVSETTLEMENT,0)-@ORDERINVOICE,INVOICENUM='' WHERE GID=@FEEID  
                                            fetch next from CurBill into   @FEEID, @ORDERINVOICE 
                                         end;
 
                                       close  CurBill 
                                      dealLocate CurBill
                                      ");
                        DbCommand cmdu = db.GetSqlStringCommand(@"UPDATE ch_fee_invoiceapplication set BILLSTATUS=0,INVBILLNO='',INVOICENO='' where BILLNO=@AppBILLNO");
                        foreach (ChInvoiceapplication e in boday)
                        {
                            cmds.Parameters.Clear();
                            db.AddInParameter(cmds, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(cmds, "@AppBILLNO", DbType.String, e.BILLNO);
                            db.ExecuteNonQuery(cmds, tran);

                            cmdf.Parameters.Clear();
                            db.AddInParameter(cmdf, "@AppBILLNO", DbType.String, e.BILLNO);
                            // The cursor reads the application's own links, which remain under the
                            // application's BILLNO after the delete above, so the subtracted
                            // amounts equal those AddAppDetail added.
                            db.ExecuteNonQuery(cmdf, tran);

                            cmdu.Parameters.Clear();
                            db.AddInParameter(cmdu, "@AppBILLNO", DbType.String, e.BILLNO);
                            db.ExecuteNonQuery(cmdu, tran);
                        }
                    }
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// 修改发票作废状态
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult UpdateInvNoDelete(string billno, string userid)
        {
            // Marks invoice number items as deleted, which removes them from GetInvoiceNo's list.
            // billno here is the invoice number matched against INVOICENUM. Every item with that
            // number is updated, whatever its book or company.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The command is new, so the Clear call does nothing. An unknown number
                    // updates no row and still reports success.
                    DbCommand cmdd = db.GetSqlStringCommand("UPDATE ch_fee_invoiceitems set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=@DELETETIME where INVOICENUM=@BILLNO");
                    cmdd.Parameters.Clear();
                    db.AddInParameter(cmdd, "@BILLNO", DbType.String, billno);
                    db.AddInParameter(cmdd, "@DELETEUSER", DbType.String, userid);
                    db.AddInParameter(cmdd, "@DELETETIME", DbType.String, System.DateTime.Now);
                    db.ExecuteNonQuery(cmdd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// 修改发票开出状态
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult UpdateInvNoUse(string billno, string userid)
        {
            // Marks the number as made out (ISMAKEOUT=1), recording user and time, which takes it
            // out of GetInvoiceNo's list. The parameters keep the DELETE names of the method above
            // but fill the MAKEOUT columns.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdd = db.GetSqlStringCommand("UPDATE ch_fee_invoiceitems set ISMAKEOUT=1,MAKEOUTUSER=@DELETEUSER,MAKEOUTTIME=@DELETETIME where INVOICENUM=@BILLNO");
                    cmdd.Parameters.Clear();
                    db.AddInParameter(cmdd, "@BILLNO", DbType.String, billno);
                    db.AddInParameter(cmdd, "@DELETEUSER", DbType.String, userid);
                    db.AddInParameter(cmdd, "@DELETETIME", DbType.String, System.DateTime.Now);
                    db.ExecuteNonQuery(cmdd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// 修改发票未开出状态
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult UpdateInvNoCancelUse(string billno)
        {
            // Returns a made-out number to the available pool by resetting ISMAKEOUT to 0 and
            // clearing the user and time. A number also marked ISDELETE stays out of
            // GetInvoiceNo's list.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdd = db.GetSqlStringCommand("UPDATE ch_fee_invoiceitems set ISMAKEOUT=0,MAKEOUTUSER='',MAKEOUTTIME=null where INVOICENUM=@BILLNO");
                    cmdd.Parameters.Clear();
                    db.AddInParameter(cmdd, "@BILLNO", DbType.String, billno);
                    db.ExecuteNonQuery(cmdd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// 设置已打印标记
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult UpdatePrint(string billno)
        {
            // Sets ISNEEDPRINT to 1 on the header identified by BILLNO. An unknown bill updates no
            // row and still reports success.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdd = db.GetSqlStringCommand("UPDATE ch_fee_invoice set ISNEEDPRINT=1 where BILLNO=@BILLNO");
                    cmdd.Parameters.Clear();
                    db.AddInParameter(cmdd, "@BILLNO", DbType.String, billno);
                    db.ExecuteNonQuery(cmdd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// 修改作废状态
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult UpdateDelete(string billno, string userid)
        {
            // Soft-deletes an invoice header by setting ISDELETE 1 with operator and time;
            // GetDataList shows these through DELOPERATORNAME and DELETETIME. Links, fee totals
            // and the invoice number item are not changed by this call.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdd = db.GetSqlStringCommand("UPDATE ch_fee_invoice set ISDELETE=1,DELETEOPERATOR=@DELETEOPERATOR,DELETETIME=@DELETETIME where BILLNO=@BILLNO");
                    cmdd.Parameters.Clear();
                    db.AddInParameter(cmdd, "@DELETEOPERATOR", DbType.String, userid);
                    db.AddInParameter(cmdd, "@DELETETIME", DbType.DateTime, System.DateTime.Now);
                    db.AddInParameter(cmdd, "@BILLNO", DbType.String, billno);
                    db.ExecuteNonQuery(cmdd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// 查询发票主表记录数
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static int GetRdCount(string strCondition)
        {
            // Counts invoice headers matching a raw condition. The condition must not be null,
            // because Trim is called on it, and a whitespace-only condition counts all rows.
            // NOLOCK reads without shared locks, so the count can include uncommitted rows. Unlike
            // GetDataList, no visibility range is applied.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(GID) AS CT from ch_fee_invoice (NOLOCK) ");
            if (strCondition.Trim() != String.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    // COUNT always returns exactly one row, so the loop assigns once. The result
                    // is 0 only when nothing matches.
                    count = Convert.ToInt32(dr["CT"]);
                }
                dr.Close();
            }
            return count;
        }

        /// <summary>
        /// 财务功能 锁定操作
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public static DBResult Lock(string bill)
        {
            // Sets BILLSTATUS 1, which GetDataList shows as 已锁定. The DBResult built inside the try
            // is returned as is, with message 锁定成功; an unknown bill also reports success.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("update ch_fee_invoice set BILLSTATUS=1 where BILLNO=@BILLNO");
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                    db.ExecuteNonQuery(cmd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "锁定成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "锁定错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            return dbr;
        }

        /// <summary>
        ///列表 多个锁定操作
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public static DBResult LockList(string bills)
        {
            DBResult dbr = new DBResult();
            // Splits on commas without trimming, so "A, B" tries to lock " B", and an empty input
            // yields a single empty bill number. All bills are locked in one transaction, so one
            // failure undoes all of them.
            string[] sArray = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string bill in sArray)
                    {
                        // A new command is prepared for every bill. Bills that match no header
                        // update nothing and still leave the result at 锁定成功.
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_invoice set BILLSTATUS=1 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        dbr = new DBResult();
                        dbr.Success = true;
                        dbr.Message = "锁定成功";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "锁定错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            return dbr;
        }

        /// <summary>
        /// 财务功能 撤销锁定操作
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public static DBResult UnLock(string bill)
        {
            // Sets BILLSTATUS back to 0, which GetDataList shows as 未锁定. Messages and failure
            // handling mirror Lock.
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("update ch_fee_invoice set BILLSTATUS=0 where BILLNO=@BILLNO");
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                    db.ExecuteNonQuery(cmd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "撤销锁定成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            return dbr;
        }

        /// <summary>
        ///列表 撤销多个锁定操作
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public static DBResult UnLockList(string bills)
        {
            // Uses the same untrimmed comma splitting and the same all-or-nothing transaction as
            // LockList, writing BILLSTATUS 0 instead.
            DBResult dbr = new DBResult();
            string[] sArray = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string bill in sArray)
                    {
                        DbCommand cmd = db.GetSqlStringCommand("update ch_fee_invoice set BILLSTATUS=0 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(cmd, tran);
                        dbr = new DBResult();
                        dbr.Success = true;
                        dbr.Message = "撤销锁定成功";
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            return dbr;
        }

        /// <summary>
        /// Reads the company's invoice-remark template (TEMPLATETYPE 发票备注). Success is set only
        /// when a row exists, and Data then holds the first template returned. Otherwise the
        /// DBResult is returned as constructed.
        /// </summary>
        public static DBResult GetRemarksTemplate(string companyid)
        {
            DBResult dbr = new DBResult();
            String Template = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" TEMPLATE ");
            strSql.Append("  from sys_template ");
            strSql.Append("  where TEMPLATETYPE='发票备注' and COMPANYID=@COMPANYID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    dbr.Success = true;
                    dbr.Data = Convert.ToString(dr["TEMPLATE"]);
                    break;
                }
                dr.Close();
            }
            return dbr;
        }

        /// <summary>
        /// Replaces the company's remark template by deleting all rows of that type and inserting
        /// one, inside one transaction, so at most one template per company remains after a
        /// successful save. The delete uses an empty string for a null company id, while the insert
        /// passes the value as given.
        /// </summary>
        public static DBResult SaveRemarksTemplate(string Template, string companyid)
        {
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdd = db.GetSqlStringCommand("delete from sys_template where TEMPLATETYPE='发票备注' and COMPANYID=@COMPANYID");
                    db.AddInParameter(cmdd, "@COMPANYID", DbType.String, companyid ?? "");
                    db.ExecuteNonQuery(cmdd, tran);
                    DbCommand cmd = db.GetSqlStringCommand(@"insert into sys_template (GID,TEMPLATE,TEMPLATETYPE,COMPANYID) 
                                   values (@GID,@TEMPLATE,@TEMPLATETYPE,@COMPANYID) ");
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                    db.AddInParameter(cmd, "@TEMPLATE", DbType.String, Template);
                    db.AddInParameter(cmd, "@TEMPLATETYPE", DbType.String, "发票备注");
                    db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                    db.ExecuteNonQuery(cmd, tran);
                    dbr = new DBResult();
                    dbr.Success = true;
                    dbr.Message = "成功";
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功";
            return dbr;
        }

        /// <summary>
        /// Builds remark text for an invoice by filling the company template once per fee link and
        /// joining the results, each followed by a newline, into dbr.Data. It fails early with
        /// 请先设置发票提取模板！ when no template row exists or the stored template is empty.
        /// </summary>
        public static DBResult GetRemarksData(List<Chfee_do_detail> bodyList, string companyid, string billno)
        {
            DBResult dbr = new DBResult();
            //提取的发票模板
            String Template = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" TEMPLATE ");
            strSql.Append("  from sys_template ");
            strSql.Append("  where TEMPLATETYPE='发票备注' and COMPANYID=@COMPANYID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    Template = Convert.ToString(dr["TEMPLATE"]);
                    break;
                }
                dr.Close();
            }
            if (Template == "")
            {
                dbr.Success = false;
                dbr.Message = "请先设置发票提取模板！";
                return dbr;
            }
            T_ALL_DA daPublic = new T_ALL_DA();
            // The rate shown for [折算汇率] comes from one non-RMB link of the bill, chosen by TOP 1
            // without ORDER BY, and is the same for every line. An all-RMB bill gets an empty
            // string. This read goes through T_ALL_DA on its own connection.
            DataSet dsm = daPublic.GetAllSQL("select top 1 EXCHANGERATE from ch_fee_do where ORIGCURRENCY<>'RMB' AND BILLNO='" + EscapeSql(billno) + "'");
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Chfee_do_detail e in bodyList)
                        {

                            // Each copy of the template has its bracketed placeholders replaced by
                            // the link's shipment fields and amounts. For example, "[主提单号] [外币金额]"
                            // with MBLNO M1 and ORIGAMOUNT 100 yields "M1 100". Decimals are
                            // printed with ToString in the current culture.
                            string temp = Template;
                            temp = temp.Replace("[委托编号]", e.CUSTNO);
                            temp = temp.Replace("[主提单号]", e.MBLNO);
                            temp = temp.Replace("[委托单位]", e.CUSTOMERNAME);
                            temp = temp.Replace("[开船日期]", e.ETD);
                            temp = temp.Replace("[揽货人]", e.SALE);
                            temp = temp.Replace("[船名]", e.VESSEL);
                            temp = temp.Replace("[航次]", e.VOYNO);
                            temp = temp.Replace("[装货港]", e.PORTLOAD);
                            temp = temp.Replace("[卸货港]", e.PORTDISCHARGE);
                            temp = temp.Replace("[外币金额]", e.ORIGAMOUNT.ToString());
                            temp = temp.Replace("[人民币金额]", e.AMOUNT.ToString());
                            temp = temp.Replace("[折算汇率]", dsm.Tables[0].Rows.Count > 0 ? dsm.Tables[0].Rows[0]["EXCHANGERATE"].ToString().Trim() : "");
                            dbr.Data = dbr.Data + temp + Environment.NewLine;
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbr.Success = false;
                    dbr.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "保存成功" + dbr.Message;
            return dbr;
        }

        /// <summary>
        /// 生成发票列表导出文件
        /// </summary>
        /// <param name="headList"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string CreateInvList(List<ChInvoice> headList, string path)
        {
            // Writes the given headers and their goods lines to one XML file under path and
            // returns its full name. headList must contain at least one header, whose INVOICENO
            // names the file, followed by a millisecond timestamp. Each header becomes an <Fp>
            // element and each of its detail lines an <Sph> element. Tax attributes are looked up
            // in the goods catalog by GOODCODE for every line.
            ChInvoice headdata = headList[0];
            path = path + "\\" + headList[0].INVOICENO.ToString() + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml";
            // An existing file of the same name is deleted first; FileMode.Create would also
            // truncate it.
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
            FileStream fs = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            sw.WriteLine(@"<?xml version=""1.0"" encoding=""GBK"" ?>");
            sw.WriteLine(@"<Kp>");
            sw.WriteLine(@"<Version>2.0</Version>");
            sw.WriteLine(@"<Fpxx>");
            // <Zsl> carries the number of headers exported in this file.
            sw.WriteLine (@"<Zsl>" + headList.Count + "</Zsl>");
            sw.WriteLine(@"<Fpsj>");
            foreach (ChInvoice e in headList)
            {
                sw.WriteLine(@"<Fp>");
                // Header text values go through XmlText, so quotes, ampersands and angle brackets
                // in names, bank details or remarks are written as entities.
                sw.WriteLine(@"<Djh>"+XmlText(e.BILLNO)+"</Djh>");
                sw.WriteLine(@"<Gfmc>"+XmlText(e.INVOICECUSTNAME)+"</Gfmc>");
                sw.WriteLine(@"<Gfsh>" + XmlText(e.CUSTRATENO)+"</Gfsh>");
                sw.WriteLine(@"<Gfyhzh>"+XmlText(e.CUSTBANK)+"</Gfyhzh>");
                sw.WriteLine(@"<Gfdzdh>"+XmlText(e.CUSTADDRTEL)+"</Gfdzdh>");
                sw.WriteLine(@"<Bz>"+XmlText(e.REMARK)+"</Bz>");
                sw.WriteLine(@"<Fhr></Fhr>");
                sw.WriteLine(@"<Skr>"+XmlText(e.OPERATORNAME)+"</Skr>");
                sw.WriteLine(@"<Fhr></Fhr>");
                sw.WriteLine(@"<Spbmbbh>30408020102</Spbmbbh>");
                // <Hsbz> is 0 when the header's EXCHANGERATE is 0, which SetData also uses for a
                // NULL rate, and 1 otherwise.
                if (e.EXCHANGERATE == 0)
                    sw.WriteLine(@"<Hsbz>0</Hsbz>"); 
                else
                    sw.WriteLine(@"<Hsbz>1</Hsbz>");
                sw.WriteLine(@"<Spxx>");
                // Each header's lines are read by its GID through the non-transactional detail
                // query. A header without lines still gets an empty <Spxx> element.
                List<ChInvoiceDetail> bodyList = CalbeRo.Areas.Account.DAL.Chfee_Invoice.ChinvoiceDAL.GetDetailList("PID='" + EscapeSql(e.GID) + "'");
                int i = 1;
                foreach (ChInvoiceDetail b in bodyList)
                {
                    sw.WriteLine(@"<Sph>");
                    // Lines are numbered from 1 within each header, independent of their stored
                    // SerialNo.
                    sw.WriteLine(@"<Xh>"+i.ToString()+"</Xh>");
                    sw.WriteLine(@"<Spmc>"+XmlText(b.GOODSNAME)+"</Spmc>");
                    sw.WriteLine(@"<Ggxh>"+XmlText(b.SPEC)+"</Ggxh>");
                    sw.WriteLine(@"<Jldw>"+XmlText(b.UNIT)+"</Jldw>");
                    sw.WriteLine(@"<Spbm>"+XmlText(b.GOODCODE)+"</Spbm>");
                    // The values for <Qyspbm>, <Syyhzcbz>, <Lslbz> and <Yhzcsm> come from the
                    // catalog entry whose GOODCODE matches the line.
                    CodeGoodInv mModel = MsCodeGoodInvDAL.GetData(" GOODCODE='" + EscapeSql(b.GOODCODE) + "' ");
                    sw.WriteLine(@"<Qyspbm>" + mModel.TAXCLASS + "</Qyspbm>");
                    sw.WriteLine(@"<Syyhzcbz>" + mModel.ISUSEPREF + "</Syyhzcbz>");
                    sw.WriteLine(@"<Lslbz>" + mModel.ZTAXTYPE + "</Lslbz>");
                    sw.WriteLine(@"<Yhzcsm>" + XmlText(mModel.DEFREMARK) + "</Yhzcsm>");
                    // Price and amount are rounded to 2 places, quantity to whole units, and the
                    // rate is written as a fraction. TAXRATE 6 becomes 0.06, and PKGS 2.4 becomes
                    // 2.
                    sw.WriteLine(@"<Dj>" + System.Math.Round(b.PRICE, 2).ToString() + "</Dj>");
                    sw.WriteLine(@"<Sl>"+System.Math.Round(b.PKGS,0).ToString()+"</Sl>");
                    sw.WriteLine(@"<Je>"+System.Math.Round(b.AMOUNT,2).ToString()+"</Je>");
                    sw.WriteLine(@"<Slv>" + System.Math.Round(b.TAXRATE/100,2).ToString()+"</Slv>");
                    sw.WriteLine(@"</Sph>");
                    i=i+1;
                }
                sw.WriteLine(@"</Spxx>");
                sw.WriteLine(@"</Fp>");
            }
            sw.WriteLine(@"</Fpsj>");
            sw.WriteLine(@"</Fpxx>");
            sw.WriteLine(@"</Kp>");
            // Closing the writer flushes its buffer and also closes the underlying FileStream.
            sw.Close();
            fs.Close();
            return path;
        }

        /// <summary>
        /// Builds the row-visibility predicate for invoice headers from the user's
        /// modInvoiceManagement authority; without an authority row the range stays at 4. Ranges 4
        /// and 3 limit rows to those whose OPERATOR is the user, 2 to operators in the same company
        /// and department, and 1 to operators in the company. Range 0 returns 1=1, and any other
        /// value returns an empty string, which callers treat as no filter.
        /// </summary>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            string strsql = "";
            companyid = EscapeSql(companyid);
            StringBuilder strbSql = new StringBuilder();
            strbSql.Append("SELECT ");
            strbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strbSql.Append("  from VW_User_Authority ");
            strbSql.Append("  where [NAME]='modInvoiceManagement' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strbSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // Only the first authority row is read. An empty or unexpected VISIBLERANGE falls
            // through every branch and leaves the predicate empty.
            if (VISIBLERANGE == "4")
            {
                strsql = " (OPERATOR='" + EscapeSql(userid) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                strsql = " (OPERATOR='" + EscapeSql(userid) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA range = new RangeDA();
                // The department name comes from RangeDA.GetDEPTNAME for the current user and is
                // quote-escaped before being embedded, as companyid was above.
                string Deptname = EscapeSql(range.GetDEPTNAME(userid));
                strsql = " OPERATOR in (select USERID from user_company where COMPANYID='" + companyid + "') and OPERATOR in (select userid from user_baseinfo where DEPTNAME='" + Deptname + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                strsql = " OPERATOR in (select USERID from user_company where COMPANYID='" + companyid + "')";
            }
            else if (VISIBLERANGE == "0")
            {
                strsql = " 1=1 ";
            }
            return strsql;
        }

        /// <summary>
        /// Applies the same range levels to the invoice-import authority, but matches the shipment
        /// staff columns by display name. For ranges 4 and 3, one of OP, INPUTBY, SALE or
        /// CUSTSERVICE must equal username. For ranges 1 and 2, one of them must be the showname of
        /// a company user, and for 2 also of a user in the same department.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string strsql = "";
            username = EscapeSql(username);
            companyid = EscapeSql(companyid);
            StringBuilder strbSql = new StringBuilder();
            strbSql.Append("SELECT ");
            strbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strbSql.Append("  from VW_User_Authority ");
            strbSql.Append("  where [NAME]='modInvoiceImport' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strbSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            if (VISIBLERANGE == "4")
            {
                // The column names are unqualified, so the query this predicate is added to must
                // expose exactly one source for each of OP, INPUTBY, SALE and CUSTSERVICE; the
                // callers here take them from v_op_bill.
                strsql = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                strsql = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA range = new RangeDA();
                string Deptname = EscapeSql(range.GetDEPTNAME(userid));
                // Each staff column is tested against the same set of shownames: users of the
                // company who are also in the user's department.
                strsql = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + Deptname + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + Deptname + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + Deptname + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + Deptname + "')))";
            }
            else if (VISIBLERANGE == "1")
            {
                strsql = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')))";
            }
            else if (VISIBLERANGE == "0")
            {
                strsql = " 1=1 ";
            }
            return strsql;
        }
    }
}

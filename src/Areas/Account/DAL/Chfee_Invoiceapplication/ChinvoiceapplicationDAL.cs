/*
 * Builds and runs the SQL behind invoice applications. It lists application heads, their invoice
 * lines and the fee rows tied to them, sums open fee balances, and writes the lines and fee links
 * when fees are added to an application. Each read method assembles a query string and hands it to
 * a private reader method that maps every row onto a model. Row visibility comes from
 * GetRangDAListStr or GetRangDAStr, which turn a user's visibility range into a SQL predicate.
 * Write methods share one pattern: open a connection, begin a transaction, reuse prepared commands
 * with cleared parameters per row, commit, and on any exception roll back and return a fixed error
 * message. AddDetail and AddBill insert ch_fee_do rows, raise CH_FEE.ORDERINVOICE and create or
 * grow ch_fee_invoicedetail lines; DelFeeDo reverses the first two, and the audit methods pair a
 * workflow call with a BILLSTATUS update.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using CalbeRo.Areas.Account.Models.Chfee_Invoiceapplication;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using System.Text;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.DAL.MsCodeGoodInv;
using CalbeRo.MvcShipping.Models.CodeGoodInv;

namespace CalbeRo.Areas.Account.DAL.Chfee_Invoiceapplication
{
    /// <summary>
    /// ChHeaderDAL 开发票申请数据库方法
    /// </summary>
    public class ChinvoiceapplicationDAL
    {
        /// <summary>
        /// 获取列表内容
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChInvoiceapplication> GetDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // The visibility predicate is built from the user's modInvoiceAppList range and always
            // filters on APPLICANT. It is ANDed after the caller's condition, so a caller cannot
            // widen what the user may see. For example, condition "BILLSTATUS=1" with range "
            // (APPLICANT='u1')" becomes "BILLSTATUS=1 and  (APPLICANT='u1')". If only the range is
            // present, it becomes the whole condition.
            string strSqlRange = GetRangDAListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strSqlRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlRange;
                }
                else
                {
                    strCondition = strSqlRange;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Every column and alias selected here is read by name in SetData. A column added or
            // renamed in this list must be added or renamed there too, or the reader throws on the
            // missing name.
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,ACTUALCUSTOMERNAME,CURRENCY,INVOICECUSTNAME,INVOICECATEGORY ");
            strSql.Append(" ,BSNO,MBLNO,VESSELVOYAGE,POL,POD,ETD,APPLYAMOUNT,INVAMOUNT,AMOUNTCAPITAL,OTCURRAMOUNT");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,OPERATOR,OPERATETIME,INVBILLNO ");
            strSql.Append(" ,REMARK,COMPANYID,ISAPPLY,CUSTRATENO,CUSTADDRTEL,CUSTBANK,RATE,INVOICENO,RECVCURR,FEEAMOUNT ");
            // The lookup subqueries return NULL when no enum value, user or invoice matches.
            // SetData reads them with Convert.ToString, so an unmatched lookup becomes an empty
            // string, not an error.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97010 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=cm.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            // The invoice number is found through INVBILLNO. As a scalar subquery, it must match
            // at most one ch_fee_invoice row per application, or SQL Server rejects the whole
            // query.
            strSql.Append(",(select INVOICENO from ch_fee_invoice where BILLNO=cm.INVBILLNO) as INVOICENOREF ");
            strSql.Append(",PAYCOMPANYID,(select name from company where gid=cm.PAYCOMPANYID) PAYCOMPANYREF");
            // The constant "where 1=1" lets the caller's condition be appended with a leading "
            // and " whether or not any other filter exists.
            strSql.Append(" FROM ch_fee_invoiceapplication cm where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // DatasetSort turns the grid's sort argument into an ORDER BY list. When it yields
            // nothing, the newest applications by APPLYTIME come first.
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }
            // The finished SQL text is executed once and mapped row by row by SetData.
            // GetAuditDataList reuses that mapper with the same column names.
            return SetData(strSql);
        }
        /// <summary>
        /// 获取一个对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ChInvoiceapplication GetData(string condition, string userid="", string usercode="", string orgcode="")
        {
            // The list is built with the same range filter as GetDataList, so a row the user may
            // not see is never returned. Only the first row in APPLYTIME DESC order (or the
            // caller's order) is used.
            List<ChInvoiceapplication> list = GetDataList(condition,userid,usercode,orgcode);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                // When nothing matches, a new empty object is returned instead of null. Callers
                // therefore detect "not found" by inspecting fields such as GID rather than by a
                // null check.
                return new ChInvoiceapplication();
            }
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoiceapplication> SetData(StringBuilder strSql)
        {
            List<ChInvoiceapplication> list = new List<ChInvoiceapplication>();
            // CreateDatabase with no name uses the default database from the Enterprise Library
            // configuration. The reader is disposed by the using block even if mapping throws part
            // way.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChInvoiceapplication dataItem = new ChInvoiceapplication();
                    dataItem.GID = Convert.ToString(reader["GID"]);
                    dataItem.BILLNO = Convert.ToString(reader["BILLNO"]);
                    // Numeric, date and boolean columns are read only when not DBNull, because
                    // Convert.To* on DBNull throws. Unguarded string columns rely on
                    // Convert.ToString turning DBNull into an empty string.
                    if (reader["BILLSTATUS"] != System.DBNull.Value)
                    {
                        dataItem.BILLSTATUS = Convert.ToInt32(reader["BILLSTATUS"]);
                    }
                    dataItem.BILLSTATUSREF = Convert.ToString(reader["BILLSTATUSREF"]);
                    dataItem.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    dataItem.ACTUALCUSTOMERNAME = Convert.ToString(reader["ACTUALCUSTOMERNAME"]);
                    // A NULL CURRENCY leaves the model's CURRENCY at whatever the
                    // ChInvoiceapplication constructor gives it, instead of an empty string.
                    if(reader["CURRENCY"]!=System.DBNull.Value)
                    dataItem.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    dataItem.INVOICENO = Convert.ToString(reader["INVOICENO"]);
                    dataItem.INVOICENOREF = Convert.ToString(reader["INVOICENOREF"]);
                    dataItem.INVOICECUSTNAME = Convert.ToString(reader["INVOICECUSTNAME"]);
                    dataItem.INVOICECATEGORY = Convert.ToString(reader["INVOICECATEGORY"]);
                    dataItem.INVOICECATEGORYREF = Convert.ToString(reader["INVOICECATEGORYREF"]);
                    dataItem.BSNO = Convert.ToString(reader["BSNO"]);
                    dataItem.MBLNO = Convert.ToString(reader["MBLNO"]);
                    dataItem.VESSELVOYAGE = Convert.ToString(reader["VESSELVOYAGE"]);
                    dataItem.ETD = Convert.ToString(reader["ETD"]);
                    dataItem.POL = Convert.ToString(reader["POL"]);
                    dataItem.POD = Convert.ToString(reader["POD"]);
                    if (reader["APPLYAMOUNT"] != System.DBNull.Value)
                    {
                        dataItem.APPLYAMOUNT = Convert.ToDecimal(reader["APPLYAMOUNT"]);
                    }
                    if (reader["INVAMOUNT"] != System.DBNull.Value)
                    {
                        dataItem.INVAMOUNT = Convert.ToDecimal(reader["INVAMOUNT"]);
                    }
                    dataItem.AMOUNTCAPITAL = Convert.ToString(reader["AMOUNTCAPITAL"]);
                    if (reader["OTCURRAMOUNT"] != System.DBNull.Value)
                    {
                        dataItem.OTCURRAMOUNT = Convert.ToDecimal(reader["OTCURRAMOUNT"]);
                    }
                    // RATE is set to 0 explicitly when NULL. A missing rate therefore reads the
                    // same as a zero rate to every caller.
                    if (reader["RATE"] != System.DBNull.Value)
                    {
                        dataItem.RATE = Convert.ToDecimal(reader["RATE"]);
                    }
                    else
                    {
                        dataItem.RATE = 0;
                    }
                    dataItem.APPLICANT = Convert.ToString(reader["APPLICANT"]);
                    dataItem.APPLICANTNAME = Convert.ToString(reader["APPLICANTNAME"]);
                    if (reader["APPLYTIME"] != System.DBNull.Value)
                    {
                        // APPLYTIME is stored as a yyyy-MM-dd string and the time of day is
                        // dropped. ENTERTIME and OPERATETIME keep their full DateTime values.
                        dataItem.APPLYTIME = Convert.ToDateTime(reader["APPLYTIME"]).ToString("yyyy-MM-dd");
                    }
                    if (reader["ENTERTIME"] != System.DBNull.Value)
                    {
                        dataItem.ENTERTIME = Convert.ToDateTime(reader["ENTERTIME"]);
                    }
                    dataItem.OPERATOR = Convert.ToString(reader["OPERATOR"]);
                    if (reader["OPERATETIME"] != System.DBNull.Value)
                    {
                        dataItem.OPERATETIME = Convert.ToDateTime(reader["OPERATETIME"]);
                    }
                    dataItem.REMARK = Convert.ToString(reader["REMARK"]);
                    dataItem.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    if (reader["ISAPPLY"] != System.DBNull.Value)
                    {
                        // ISAPPLY is converted with Convert.ToBoolean, which accepts a bit column.
                        // The model's default is kept when the column is NULL.
                        dataItem.ISAPPLY = Convert.ToBoolean(reader["ISAPPLY"]);
                    }
                    dataItem.CUSTRATENO = Convert.ToString(reader["CUSTRATENO"]);
                    dataItem.CUSTADDRTEL = Convert.ToString(reader["CUSTADDRTEL"]);
                    dataItem.CUSTBANK = Convert.ToString(reader["CUSTBANK"]);
                    dataItem.PAYCOMPANYID = Convert.ToString(reader["PAYCOMPANYID"]);
                    dataItem.PAYCOMPANYREF = Convert.ToString(reader["PAYCOMPANYREF"]);
                    dataItem.RECVCURR = Convert.ToString(reader["RECVCURR"]);
                    dataItem.FEEAMOUNT = Convert.ToString(reader["FEEAMOUNT"]);
                    list.Add(dataItem);
                }
                // Explicit Close before the end of the using block. Dispose would close the reader
                // anyway.
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取发票body的列表内容
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChInvoiceDetail> GetDetailList(string strCondition, string sort = null)
        {
            // There is no base filter here, so the caller's condition follows WHERE directly, not
            // AND. AddDetail and AddBill pass " PID='<head GID>'" to load the lines of one
            // application.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,PID,SerialNo,GOODSNAME,SPEC,UNIT ");
            strSql.Append(",PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE");
            // GOODSNAME holds either a code_goods_inv GID or a literal name. AddDetail and AddBill
            // write both kinds, and this subquery resolves the GID form to the catalogue name.
            strSql.Append(",(Select GOODNAME from code_goods_inv where GID=ch_fee_invoicedetail.GOODSNAME) AS GOODSNAMEREF");
            strSql.Append(" FROM ch_fee_invoicedetail ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // Lines come back in SerialNo order by default. AddDetail and AddBill take element
                // 0 of this list as the application's single summary line.
                strSql.Append(" order by SerialNo");
            }
            return DetailSetData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoiceDetail> DetailSetData(StringBuilder strSql)
        {
            List<ChInvoiceDetail> list = new List<ChInvoiceDetail>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChInvoiceDetail dataItem = new ChInvoiceDetail();
                    dataItem.GID = Convert.ToString(reader["GID"]);
                    dataItem.PID = Convert.ToString(reader["PID"]);
                    // SerialNo is narrowed to Int16. It and the decimal columns below are
                    // converted without DBNull checks, so a NULL in any of them makes the read
                    // throw.
                    dataItem.SERIALNO = Convert.ToInt16(reader["SerialNo"]);
                    dataItem.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    dataItem.GOODSNAMEREF = Convert.ToString(reader["GOODSNAMEREF"]);
                    // When the GOODSNAME subquery found no catalogue row, GOODSNAMEREF falls back
                    // to the raw GOODSNAME text. Free-text names like "代理运杂费" still display.
                    if (dataItem.GOODSNAMEREF == "" || dataItem.GOODSNAMEREF == null)
                        dataItem.GOODSNAMEREF = dataItem.GOODSNAME;
                    dataItem.SPEC = Convert.ToString(reader["SPEC"]);
                    dataItem.UNIT = Convert.ToString(reader["UNIT"]);
                    dataItem.PKGS = Convert.ToDecimal(reader["PKGS"]);
                    dataItem.TAXPRICE = Convert.ToDecimal(reader["TAXPRICE"]);
                    dataItem.PRICE = Convert.ToDecimal(reader["PRICE"]);
                    dataItem.AMOUNT = Convert.ToDecimal(reader["AMOUNT"]);
                    dataItem.TAXRATE = Convert.ToDecimal(reader["TAXRATE"]);
                    dataItem.TAX = Convert.ToDecimal(reader["TAX"]);
                    dataItem.REMARK = Convert.ToString(reader["Remark"]);
                    dataItem.GOODCODE = Convert.ToString(reader["GOODCODE"]);
                    list.Add(dataItem);
                }
                reader.Close();
                return list;
            }
        }

        /// <summary>
        /// 获取Feedo行
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // ORIGSTLAMOUNT is wrapped in ISNULL(...,0) so BodySetData can convert it without a
            // DBNull check. The other amount columns are read unguarded and must be non-NULL.
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // FEETYPE 1 is labelled 收 and every other value 付. The label is computed in SQL, not
            // looked up in tSysEnumValue like FeeType_Ref elsewhere.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do c");
            // The left join keeps fee rows with no matching v_op_bill business. Their business
            // columns come back NULL and are read as empty strings, except BSSTATUS and ETD, which
            // are guarded.
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The deleted-row filter is joined to the caller's condition. That condition may
                // refer to both aliases, c for ch_fee_do and b for v_op_bill.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // The default order groups fee rows by master bill number. Rows from the same
                // shipment appear together.
                strSql.Append(" order by b.MBLNO");
            }
            return BodySetData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            List<Chfee_do_detail> list = new List<Chfee_do_detail>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Chfee_do_detail dataItem = new Chfee_do_detail();
                    dataItem.BSNO = Convert.ToString(reader["BSNO"]);
                    // FEEDOID receives the ch_fee_do row's own GID, while FEEID is the CH_FEE row
                    // it came from. DelFeeDo deletes by the first and adjusts ORDERINVOICE by the
                    // second.
                    dataItem.FEEDOID = Convert.ToString(reader["GID"]);
                    dataItem.FEEID = Convert.ToString(reader["FEEID"]);
                    dataItem.FEENAME = Convert.ToString(reader["FEENAME"]);
                    dataItem.FEEOBJNAME = Convert.ToString(reader["FEEOBJNAME"]);
                    // FEETYPE is narrowed to Int16. AddDetail and AddBill compare it with 2 to
                    // decide whether an amount is subtracted.
                    dataItem.FEETYPE = Convert.ToInt16(reader["FEETYPE"]);
                    dataItem.FEETYPEREF = Convert.ToString(reader["FEETYPEREF"]);
                    dataItem.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    dataItem.AMOUNT = Convert.ToDecimal(reader["AMOUNT"]);
                    dataItem.DOAMOUNT = Convert.ToDecimal(reader["DOAMOUNT"]);
                    dataItem.ORIGCURRENCY = Convert.ToString(reader["ORIGCURRENCY"]);
                    dataItem.ORIGAMOUNT = Convert.ToDecimal(reader["ORIGAMOUNT"]);
                    // ORIGAMOUNT and ORIGSTLAMOUNT are kept in the fee's original currency.
                    // DelFeeDo subtracts ORIGAMOUNT back from CH_FEE.ORDERINVOICE.
                    dataItem.ORIGSTLAMOUNT = Convert.ToDecimal(reader["ORIGSTLAMOUNT"]);
                    dataItem.EXCHANGERATE = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    if (reader["ETD"] != System.DBNull.Value)
                        dataItem.ETD = Convert.ToString(reader["ETD"]);
                    dataItem.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    dataItem.OPLBNAME = Convert.ToString(reader["OPLBNAME"]);
                    dataItem.MBLNO = Convert.ToString(reader["MBLNO"]);
                    dataItem.HBLNO = Convert.ToString(reader["HBLNO"]);
                    dataItem.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    dataItem.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    dataItem.VESSEL = Convert.ToString(reader["VESSEL"]);
                    dataItem.VOYNO = Convert.ToString(reader["VOYNO"]);
                    dataItem.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    dataItem.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    dataItem.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    dataItem.OP = Convert.ToString(reader["OP"]);
                    dataItem.CUSTSERVICE = Convert.ToString(reader["CUSTSERVICE"]);
                    dataItem.DOC = Convert.ToString(reader["DOC"]);
                    dataItem.SALE = Convert.ToString(reader["SALE"]);
                    if (reader["BSSTATUS"] != System.DBNull.Value)
                    {
                        dataItem.BSSTATUS = Convert.ToBoolean(reader["BSSTATUS"]);
                    }
                    list.Add(dataItem);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取Feedo行
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetBodySumList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // ORIGAMOUNT is totalled per fee type and original currency. ORIGCURRENCY is aliased
            // CURRENCY so BodySumSetData can read this result and GetAddSum's with the same names.
            // For example, rows of USD 100 (type 1), USD 40 (type 1) and RMB 70 (type 2) give two
            // rows: 1/USD/140 and 2/RMB/70.
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do c");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            // Every non-aggregated selected column, FEETYPE and ORIGCURRENCY, must be in this
            // GROUP BY. The computed FEETYPEREF derives only from FEETYPE, so it is allowed.
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");
            return BodySumSetData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            List<Chfee_do_Sum> list = new List<Chfee_do_Sum>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Chfee_do_Sum dataItem = new Chfee_do_Sum();
                    // Reads the four columns both summary queries produce. SUM over non-NULL
                    // amounts yields a value for every group, so AMOUNT is converted unguarded.
                    dataItem.FEETYPE = Convert.ToInt16(reader["FEETYPE"]);
                    dataItem.FEETYPEREF = Convert.ToString(reader["FEETYPEREF"]);
                    dataItem.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    dataItem.AMOUNT = Convert.ToDecimal(reader["AMOUNT"]);
                    list.Add(dataItem);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 获取费用明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<BillChfeeDetail> GetFeeDataList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            // GetRangDAStr checks the modInvoiceAppSearch range and matches the business staff
            // columns OP, INPUTBY, SALE and CUSTSERVICE of v_op_bill. usercode is passed as the
            // username those columns are compared against.
            string strSqlRange = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strSqlRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlRange;
                }
                else
                {
                    strCondition = strSqlRange;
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
            // balamount is the amount still open for invoicing: amount minus INVOICE minus
            // ORDERINVOICE plus ORDERINVSETTLEMENT, with NULLs as 0. For example, 1000 - 300 - 200
            // + 50 = 550.
            strSql.Append(",f.feeName,f.customerName as FeeObjName,f.amount,f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.AccTaxRate");
            strSql.Append(" from ch_fee f  ");
            // Because this is a left join, a range predicate on OP, INPUTBY, SALE or CUSTSERVICE
            // drops fees without a matching business. Those columns are then NULL and compare
            // false.
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Unlike GetFeeDetailList there is no built-in fee-status filter. Which fees
                // qualify is decided entirely by the caller's condition and the range.
                strSql.Append(" where " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // The default order is by business number, so each shipment's fees are listed
                // together.
                strSql.Append(" order by b.BsNo");
            }
            return SetFeeData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillChfeeDetail> SetFeeData(StringBuilder strSql)
        {
            List<BillChfeeDetail> list = new List<BillChfeeDetail>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    BillChfeeDetail dataItem = new BillChfeeDetail();
                    dataItem.BSNO = Convert.ToString(reader["BSNO"]);
                    if (reader["ETD"] != System.DBNull.Value)
                        dataItem.ETD = Convert.ToString(reader["ETD"]);
                    dataItem.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    dataItem.OPLB = Convert.ToString(reader["OPLB"]);
                    dataItem.OPLBNAME = Convert.ToString(reader["OPLBNAME"]);
                    dataItem.MBLNO = Convert.ToString(reader["MBLNO"]);
                    dataItem.HBLNO = Convert.ToString(reader["HBLNO"]);
                    dataItem.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    dataItem.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    dataItem.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    dataItem.VESSEL = Convert.ToString(reader["VESSEL"]);
                    dataItem.VOYNO = Convert.ToString(reader["VOYNO"]);
                    dataItem.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    dataItem.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    dataItem.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    dataItem.OP = Convert.ToString(reader["OP"]);
                    dataItem.CUSTSERVICE = Convert.ToString(reader["CUSTSERVICE"]);
                    dataItem.DOC = Convert.ToString(reader["DOC"]);
                    dataItem.SALE = Convert.ToString(reader["SALE"]);
                    // BSSTATUS, FeeType, Amount and exChangerate are converted without DBNull
                    // checks. The joined business and fee row must supply them, or the read
                    // throws.
                    dataItem.BSSTATUS = Convert.ToBoolean(reader["BSSTATUS"]);
                    dataItem.CH_ID = Convert.ToString(reader["CH_ID"]);
                    dataItem.FeeType = Convert.ToInt16(reader["FeeType"]);
                    dataItem.FeeType_Ref = Convert.ToString(reader["FeeType_Ref"]);
                    dataItem.FeeName = Convert.ToString(reader["feeName"]);
                    dataItem.FeeObjName = Convert.ToString(reader["FeeObjName"]);
                    dataItem.Amount = Convert.ToDecimal(reader["Amount"]);
                    // BalAmount and StlAmount both start as the open balance. StlAmount is the
                    // part the user may lower before AddDetail, which records it as ORIGAMOUNT and
                    // adds it to ORDERINVOICE.
                    if (reader["BalAmount"] != System.DBNull.Value)
                        dataItem.BalAmount = Convert.ToDecimal(reader["BalAmount"]);
                    if (reader["BalAmount"] != System.DBNull.Value)
                        dataItem.StlAmount = Convert.ToDecimal(reader["BalAmount"]);
                    dataItem.Currency = Convert.ToString(reader["Currency"]);
                    dataItem.ExChangerate = Convert.ToDecimal(reader["exChangerate"]);
                    // AccTaxRate keeps the model's default when NULL. AddDetail treats a rate of
                    // exactly 0 as tax-free.
                    if (reader["AccTaxRate"] != System.DBNull.Value)
                        dataItem.AccTaxRate = Convert.ToDecimal(reader["AccTaxRate"]);
                    list.Add(dataItem);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取客户费用金额汇总列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<BillCustDetail> GetAddBillList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            // Produces one row per business and fee customer, with receivable and payable totals
            // pivoted by currency. The same modInvoiceAppSearch range applies as in
            // GetFeeDataList.
            string strSqlRange = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strSqlRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlRange;
                }
                else
                {
                    strCondition = strSqlRange;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");

            // Each pivot column sums only one fee type and one currency. For RMB: RMBDR is type-1
            // gross, RMBCR is type-2 gross, and BALRMBDR and BALRMBCR are the matching open
            // balances using the balamount formula. The outer ISNULL turns an empty group into 0.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");

            // The USD columns repeat the RMB pattern with CURRENCY 'USD'. A fee in any other
            // currency contributes 0 here.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");

            // The OT columns collect every currency that is neither USD nor RMB. For example, a
            // type-1 EUR fee of 200 adds 200 to OTDR, and a type-1 USD fee adds nothing.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR");
            strSql.Append(" FROM CH_FEE f ");
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // The fixed filter keeps fees whose ISINVOICE is not 1 and whose FEESTATUS is 0, 8 or
            // 9. It also keeps only fees with an open balance: a fee of 100 with INVOICE 60 and
            // ORDERINVOICE 40 is excluded, because 100 equals 60 + 40 - 0.
            strSql.Append(" where f.ISINVOICE<>1 and f.FEESTATUS IN (0,8,9) and (f.AMOUNT<>(ISNULL(f.INVOICE,0)+ISNULL(f.ORDERINVOICE,0)-ISNULL(f.ORDERINVSETTLEMENT,0))) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The GROUP BY must list every non-aggregated selected column, including
            // f.CUSTOMERNAME. A column added to the select above must be added here too, or SQL
            // Server rejects the query.
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME");
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                // The grid sorts by FEEOBJNAME, which is not a column of this query. It is
                // rewritten to F.CUSTOMERNAME, the grouped column behind the CUSTNAME alias.
                strOrder = strOrder.Replace("FEEOBJNAME", "F.CUSTOMERNAME");
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                strSql.Append(" order by b.BsNo");
            }
            return SetAddBillData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            List<BillCustDetail> list = new List<BillCustDetail>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    BillCustDetail dataItem = new BillCustDetail();
                    dataItem.BSNO = Convert.ToString(reader["BSNO"]);
                    if (reader["ETD"] != System.DBNull.Value)
                        dataItem.ETD = Convert.ToString(reader["ETD"]);
                    dataItem.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    dataItem.OPLB = Convert.ToString(reader["OPLB"]);
                    dataItem.OPLBNAME = Convert.ToString(reader["OPLBNAME"]);
                    dataItem.MBLNO = Convert.ToString(reader["MBLNO"]);
                    dataItem.HBLNO = Convert.ToString(reader["HBLNO"]);
                    dataItem.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    dataItem.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    dataItem.VESSEL = Convert.ToString(reader["VESSEL"]);
                    dataItem.VOYNO = Convert.ToString(reader["VOYNO"]);
                    dataItem.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    dataItem.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    dataItem.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    dataItem.OP = Convert.ToString(reader["OP"]);
                    dataItem.CUSTSERVICE = Convert.ToString(reader["CUSTSERVICE"]);
                    dataItem.DOC = Convert.ToString(reader["DOC"]);
                    dataItem.SALE = Convert.ToString(reader["SALE"]);
                    dataItem.BSSTATUS = Convert.ToBoolean(reader["BSSTATUS"]);
                    // The fee customer arrives as CUSTNAME and fills FEEOBJNAME, the property the
                    // sort mapping above refers to.
                    dataItem.FEEOBJNAME = Convert.ToString(reader["CUSTNAME"]);
                    if (reader["RMBDR"] != System.DBNull.Value)
                        dataItem.RMBDrAmount = Convert.ToDecimal(reader["RMBDR"]);
                    // The receivable open balance is shown net of the payable open balance. For
                    // example, BALRMBDR 800 and BALRMBCR 300 give 500. The DoAmount field starts
                    // at the same net value for the user to edit.
                    if (reader["BALRMBDR"] != System.DBNull.Value)
                        dataItem.RMBDrBalAmount = Convert.ToDecimal(reader["BALRMBDR"]) - Convert.ToDecimal(reader["BALRMBCR"]);
                    if (reader["BALRMBDR"] != System.DBNull.Value)
                        dataItem.RMBDrDoAmount = Convert.ToDecimal(reader["BALRMBDR"]) - Convert.ToDecimal(reader["BALRMBCR"]);

                    if (reader["RMBCR"] != System.DBNull.Value)
                        dataItem.RMBCrAmount = Convert.ToDecimal(reader["RMBCR"]);
                    // The payable side is kept gross: the CR balance and DoAmount equal BALRMBCR
                    // as summed, without netting against receivables.
                    if (reader["BALRMBCR"] != System.DBNull.Value)
                        dataItem.RMBCrBalAmount = Convert.ToDecimal(reader["BALRMBCR"]);
                    if (reader["BALRMBCR"] != System.DBNull.Value)
                        dataItem.RMBCrDoAmount = Convert.ToDecimal(reader["BALRMBCR"]);

                    // The USD fields follow the RMB pattern: the DR balance and DoAmount are
                    // BALUSDDR minus BALUSDCR, and the CR fields are gross.
                    if (reader["USDDR"] != System.DBNull.Value)
                        dataItem.USDDrAmount = Convert.ToDecimal(reader["USDDR"]);
                    if (reader["BALUSDDR"] != System.DBNull.Value)
                        dataItem.USDDrBalAmount = Convert.ToDecimal(reader["BALUSDDR"]) - Convert.ToDecimal(reader["BALUSDCR"]);
                    if (reader["BALUSDDR"] != System.DBNull.Value)
                        dataItem.USDDrDoAmount = Convert.ToDecimal(reader["BALUSDDR"]) - Convert.ToDecimal(reader["BALUSDCR"]);

                    if (reader["USDCR"] != System.DBNull.Value)
                        dataItem.USDCrAmount = Convert.ToDecimal(reader["USDCR"]);
                    if (reader["BALUSDCR"] != System.DBNull.Value)
                        dataItem.USDCrBalAmount = Convert.ToDecimal(reader["BALUSDCR"]);
                    if (reader["BALUSDCR"] != System.DBNull.Value)
                        dataItem.USDCrDoAmount = Convert.ToDecimal(reader["BALUSDCR"]);

                    // The other-currency fields follow the same pattern from the OT columns. They
                    // mix all currencies other than USD and RMB into one figure per side.
                    if (reader["OTDR"] != System.DBNull.Value)
                        dataItem.OTDrAmount = Convert.ToDecimal(reader["OTDR"]);
                    if (reader["BALOTDR"] != System.DBNull.Value)
                        dataItem.OTDrBalAmount = Convert.ToDecimal(reader["BALOTDR"]) - Convert.ToDecimal(reader["BALOTCR"]);
                    if (reader["BALOTDR"] != System.DBNull.Value)
                        dataItem.OTDrDoAmount = Convert.ToDecimal(reader["BALOTDR"]) - Convert.ToDecimal(reader["BALOTCR"]);

                    if (reader["OTCR"] != System.DBNull.Value)
                        dataItem.OTCrAmount = Convert.ToDecimal(reader["OTCR"]);
                    if (reader["BALOTCR"] != System.DBNull.Value)
                        dataItem.OTCrBalAmount = Convert.ToDecimal(reader["BALOTCR"]);
                    if (reader["BALOTCR"] != System.DBNull.Value)
                        dataItem.OTCrDoAmount = Convert.ToDecimal(reader["BALOTCR"]);
                    list.Add(dataItem);
                }
                reader.Close();
            }
            return list;
        }

        public static List<Chfee_do_Sum> GetAddSum(string strCondition, string userid, string usercode, string orgcode)
        {
            // Uses the same modInvoiceAppSearch range as GetAddBillList. It returns only per fee
            // type and currency totals of the open balance, for a summary beside the fee list.
            string strSqlRange = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strSqlRange))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strSqlRange;
                }
                else
                {
                    strCondition = strSqlRange;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Sums the same open-balance expression as balamount, so the totals match the
            // individual BalAmount values. For example, two RMB receivables with balances 550 and
            // 450 give one row 1/RMB/1000.
            strSql.Append(" SELECT f.FEETYPE,(CASE f.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,f.CURRENCY,Sum(f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0)) AMOUNT ");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Grouping by fee type and currency yields the FEETYPE, FEETYPEREF, CURRENCY and
            // AMOUNT columns that BodySumSetData reads.
            strSql.Append(" Group by f.FEETYPE,f.CURRENCY");
            return BodySumSetData(strSql);
        }

        /// <summary>
        /// 获取一个对象
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust,string billcurr,string feesql,bool custgroup = false)
        {
            // Lists the distinct currency and rate pairs among fees not in the invoice currency.
            // This shows which currencies need a conversion rate before AddBill.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            // With custgroup false, only the invoiced customer's fees are considered; with
            // custgroup true, every customer's are. Both values are escaped with SqlEscape before
            // being quoted.
            if (!custgroup)
                strSql.Append(" FROM ch_fee f where CURRENCY<>'" + SqlEscape(billcurr) + "' AND CUSTOMERNAME='" + SqlEscape(billcust) + "'");
            else
                strSql.Append(" FROM ch_fee f where CURRENCY<>'" + SqlEscape(billcurr) + "'");
            if (!string.IsNullOrEmpty(feesql))
            {
                // The extra fee predicate is appended after AND. It is the same feesql that
                // AddBill later passes to GetFeeDetailList.
                strSql.Append(" and " + feesql);
            }
            return SetCurrExrateData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            List<ChFeeExrate> list = new List<ChFeeExrate>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChFeeExrate dataItem = new ChFeeExrate();
                    dataItem.CURR = Convert.ToString(reader["CURRENCY"]);
                    // EXRATE starts at 0 and the fee's stored rate goes to DFEXRATE. GetExrate
                    // reads only EXRATE, so AddBill uses whatever EXRATE values the caller returns
                    // in exratelist.
                    dataItem.EXRATE = 0;
                    if (reader["EXCHANGERATE"] != System.DBNull.Value)
                        dataItem.DFEXRATE = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    list.Add(dataItem);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 获取费用明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition, string sort = null)
        {
            // Applies the same fixed open-fee filter as GetAddBillList but without a join or range
            // filter. AddBill calls it with a feesql that already names the selected fees.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // Only ch_fee columns are selected. BSNO comes from the fee row itself, which is why
            // AddBill has no bill numbers to copy.
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.INVOICE,0)-isnull(f.ORDERINVOICE,0)+isnull(f.ORDERINVSETTLEMENT,0) as balamount,f.currency,f.exChangerate,f.AccTaxRate");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" where f.ISINVOICE<>1 and f.FEESTATUS IN (0,8,9) and (f.AMOUNT<>(ISNULL(f.INVOICE,0)+ISNULL(f.ORDERINVOICE,0)-ISNULL(f.ORDERINVSETTLEMENT,0))) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" AND " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // The default order is by business number, so AddBill inserts ch_fee_do rows
                // grouped by business.
                strSql.Append(" order by f.BSNO");
            }
            return SetFeeDetailData(strSql);
        }

        /// <summary>
        /// 根据查询结果获取泛型列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            List<ChFeeDetail> list = new List<ChFeeDetail>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChFeeDetail dataItem = new ChFeeDetail();
                    // Maps the same fee fields as SetFeeData minus the business columns. StlAmount
                    // is again initialised to the open balance, the amount AddBill invoices in
                    // full.
                    dataItem.BSNO = Convert.ToString(reader["BSNO"]);

                    dataItem.CH_ID = Convert.ToString(reader["CH_ID"]);
                    dataItem.FeeType = Convert.ToInt16(reader["FeeType"]);
                    dataItem.FeeType_Ref = Convert.ToString(reader["FeeType_Ref"]);
                    dataItem.FeeName = Convert.ToString(reader["feeName"]);
                    dataItem.CustomerName = Convert.ToString(reader["customerName"]);
                    dataItem.Amount = Convert.ToDecimal(reader["Amount"]);
                    if (reader["BalAmount"] != System.DBNull.Value)
                        dataItem.BalAmount = Convert.ToDecimal(reader["BalAmount"]);
                    if (reader["BalAmount"] != System.DBNull.Value)
                        dataItem.StlAmount = Convert.ToDecimal(reader["BalAmount"]);
                    dataItem.Currency = Convert.ToString(reader["Currency"]);
                    // exChangerate is converted without a DBNull check and must be non-NULL.
                    dataItem.ExChangerate = Convert.ToDecimal(reader["exChangerate"]);
                    if (reader["AccTaxRate"] != System.DBNull.Value)
                        dataItem.AccTaxRate = Convert.ToDecimal(reader["AccTaxRate"]);
                    list.Add(dataItem);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 发票明细保存函数，如果是新增还需要insert，修改就update
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult SaveInvDetail(string BsNo, List<ChInvoiceDetail> bodyList)
        {
            // Every line is written in one transaction. If any insert or update throws, none of
            // the lines are saved, and the caller gets Success false with a retry message.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every row. Parameters.Clear
                    // before each use keeps a previous row's values from staying attached.
                    DbCommand cmdInsert = database.GetSqlStringCommand
                                      (@"insert into ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (@GID,@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");
                    DbCommand cmdUpdate = database.GetSqlStringCommand
                                           (@"update ch_fee_invoicedetail set SerialNo=@SerialNo,GOODSNAME=@GOODSNAME,SPEC=@SPEC,UNIT=@UNIT,PKGS=@PKGS,TAXPRICE=@TAXPRICE 
                               ,PRICE=@PRICE,AMOUNT=@AMOUNT,TAXRATE=@TAXRATE,Remark=@Remark,TAX=@TAX,GOODCODE=@GOODCODE where GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (ChInvoiceDetail item in bodyList)
                        {
                            // A line counts as new when its PID is the marker "*" or its GID is an
                            // empty string. New lines get a fresh GUID and are attached to BsNo as
                            // PID. Any other GID, including null, goes to the update branch.
                            if (item.PID == "*" || item.GID == "")
                            {
                                cmdInsert.Parameters.Clear();
                                database.AddInParameter(cmdInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(cmdInsert, "@PID", DbType.String, BsNo);
                                database.AddInParameter(cmdInsert, "@SerialNo", DbType.Int32, item.SERIALNO);
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, item.GOODSNAME);
                                database.AddInParameter(cmdInsert, "@SPEC", DbType.String, item.SPEC);
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, item.UNIT);
                                database.AddInParameter(cmdInsert, "@PKGS", DbType.Decimal, item.PKGS);
                                database.AddInParameter(cmdInsert, "@TAXPRICE", DbType.Decimal, item.TAXPRICE);
                                database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, item.PRICE);
                                database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, item.AMOUNT);
                                database.AddInParameter(cmdInsert, "@TAXRATE", DbType.Decimal, item.TAXRATE);
                                database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, item.TAX);
                                database.AddInParameter(cmdInsert, "@Remark", DbType.String, item.REMARK);
                                database.AddInParameter(cmdInsert, "@GOODCODE", DbType.String, item.GOODCODE);
                                database.ExecuteNonQuery(cmdInsert, trans);
                            }
                            else
                            {
                                cmdUpdate.Parameters.Clear();
                                // Updates match on GID only and never change PID. A line cannot be
                                // moved to another application through this method.
                                database.AddInParameter(cmdUpdate, "@GID", DbType.String, item.GID);
                                database.AddInParameter(cmdUpdate, "@SerialNo", DbType.Int32, item.SERIALNO);
                                database.AddInParameter(cmdUpdate, "@GOODSNAME", DbType.String, item.GOODSNAME);
                                database.AddInParameter(cmdUpdate, "@SPEC", DbType.String, item.SPEC);
                                database.AddInParameter(cmdUpdate, "@UNIT", DbType.String, item.UNIT);
                                database.AddInParameter(cmdUpdate, "@PKGS", DbType.Decimal, item.PKGS);
                                database.AddInParameter(cmdUpdate, "@TAXPRICE", DbType.Decimal, item.TAXPRICE);
                                database.AddInParameter(cmdUpdate, "@PRICE", DbType.Decimal, item.PRICE);
                                database.AddInParameter(cmdUpdate, "@AMOUNT", DbType.Decimal, item.AMOUNT);
                                database.AddInParameter(cmdUpdate, "@TAXRATE", DbType.Decimal, item.TAXRATE);
                                database.AddInParameter(cmdUpdate, "@TAX", DbType.Decimal, item.TAX);
                                database.AddInParameter(cmdUpdate, "@Remark", DbType.String, item.REMARK);
                                database.AddInParameter(cmdUpdate, "@GOODCODE", DbType.String, item.GOODCODE);
                                database.ExecuteNonQuery(cmdUpdate, trans);
                            }
                        }
                    }
                    // Commit happens only after every row succeeded. A null bodyList commits an
                    // empty transaction and still reports success.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // The exception is dropped after rollback. The caller sees only the fixed
                    // message, so the cause must be found by other means.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// 删除发票明细
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult DelInvDetail(List<ChInvoiceDetail> bodyList)
        {
            // Deletes the listed lines by GID in one transaction. A GID that matches no row
            // deletes nothing and raises no error.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmdDelMain = database.GetSqlStringCommand
                                   (@"delete from ch_fee_invoicedetail where GID=@GID ");
                    // A null list commits without any work and still returns Success true.
                    if (bodyList != null)
                    {
                        foreach (ChInvoiceDetail item in bodyList)
                        {
                            cmdDelMain.Parameters.Clear();
                            database.AddInParameter(cmdDelMain, "@GID", DbType.String, item.GID);
                            database.ExecuteNonQuery(cmdDelMain, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功" + result.Message;
            return result;
        }

        /// <summary>
        /// 添加Fee
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList,string curr,string companyid,bool isList,string GID)
        {
            // For every selected fee, inserts a ch_fee_do row under billno and raises that fee's
            // CH_FEE.ORDERINVOICE. It then either adds one invoice line per fee (isList) or folds
            // the net total into the application's single line under GID. All of this runs in one
            // transaction.
            DBResult result = new DBResult();
            ////获取参数管理的物料
            CodeGoodInv Good = MsCodeGoodInvDAL.GetData(" ISDEF='1' ");
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The ch_fee_do row links the application (BILLNO) to the source fee (FEEID).
                    // DelFeeDo later uses its GID and ORIGAMOUNT to undo both effects.
                    DbCommand cmd = database.GetSqlStringCommand
                                      (@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // Adding to ORDERINVOICE lowers the fee's open balance in every balance
                    // expression in this class. For example, with amount 1000 and ORDERINVOICE
                    // 200, adding 300 leaves a balance of 500.
                    DbCommand cmdUpdateFee = database.GetSqlStringCommand(@"UPDATE CH_FEE SET ORDERINVOICE=ISNULL(ORDERINVOICE,0)+@ORDERINVOICE WHERE GID=@GID ");

                    DbCommand cmdInsert = database.GetSqlStringCommand
                                      (@"insert into ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (@GID,@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");
                    // This update changes TAXPRICE, PRICE, AMOUNT and TAX of an existing line.
                    // Quantity, name and tax rate stay as they were.
                    DbCommand cmdUpdate = database.GetSqlStringCommand
                                           (@"update ch_fee_invoicedetail set TAXPRICE=@TAXPRICE 
                               ,PRICE=@PRICE,AMOUNT=@AMOUNT,TAX=@TAX where GID=@GID ");
                    // amount collects the signed sum of DoAmount: type-2 fees subtract, all others
                    // add. detailTaxRate ends as the rate of the last fee processed.
                    decimal amount = 0;
                    decimal detailTaxRate = 0;
                    string sBsNo;
                    decimal taxAmount;
                    if (bodyList != null)
                    {
                        foreach (BillChfeeDetail item in bodyList)
                        {
                            cmd.Parameters.Clear();
                            database.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            database.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            database.AddInParameter(cmd, "@BSNO", DbType.String, item.BSNO);
                            database.AddInParameter(cmd, "@MBLNO", DbType.String, item.MBLNO);
                            database.AddInParameter(cmd, "@HBLNO", DbType.String, item.HBLNO);
                            database.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, item.FeeObjName);
                            // The first seven characters of BSNO decide BSTYPE, true only for
                            // "topseae". A BSNO shorter than seven characters makes Substring
                            // throw, which rolls back the whole call.
                            sBsNo = item.BSNO.Substring(0, 7);
                            if (sBsNo == "topseae")
                                database.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                database.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            database.AddInParameter(cmd, "@FEEID", DbType.String, item.CH_ID);
                            database.AddInParameter(cmd, "@FEENAME", DbType.String, item.FeeName);
                            // CURRENCY is the invoice currency and AMOUNT is DoAmount rounded to
                            // two places. ORIGCURRENCY and ORIGAMOUNT keep the fee's own currency
                            // and the StlAmount taken from it.
                            database.AddInParameter(cmd, "@CURRENCY", DbType.String, curr);
                            database.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, Math.Round(item.DoAmount, 2));
                            database.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                            database.AddInParameter(cmd, "@FEETYPE", DbType.Int16, item.FeeType);
                            // CATEGORY 6, BILLSTATUS 1, ISDELETED false and an empty
                            // INVOICESETTLENO are fixed for every row created here. AddBill writes
                            // the same values.
                            database.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 6);
                            database.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            database.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            database.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            database.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, item.ExChangerate);
                            database.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, item.Currency);
                            database.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
                            database.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            database.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            database.ExecuteNonQuery(cmd, trans);

                            cmdUpdateFee.Parameters.Clear();
                            database.AddInParameter(cmdUpdateFee, "@GID", DbType.String, item.CH_ID);
                            // ORDERINVOICE grows by StlAmount in the fee's original currency, not
                            // by the converted DoAmount. DelFeeDo subtracts the stored ORIGAMOUNT,
                            // which holds the same StlAmount.
                            database.AddInParameter(cmdUpdateFee, "@ORDERINVOICE", DbType.Decimal, item.StlAmount);
                            database.ExecuteNonQuery(cmdUpdateFee, trans);


                            // In list mode each fee becomes its own line: quantity 1, unit 票,
                            // named after the fee, all with SerialNo 1 under head GID.
                            if (isList)
                            {
                                ////如果是外贸则明细到Body中
                                cmdInsert.Parameters.Clear();
                                database.AddInParameter(cmdInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(cmdInsert, "@PID", DbType.String, GID);
                                database.AddInParameter(cmdInsert, "@SerialNo", DbType.Int32, 1);
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, item.FeeName);
                                database.AddInParameter(cmdInsert, "@SPEC", DbType.String, "");
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, "票");
                                database.AddInParameter(cmdInsert, "@PKGS", DbType.Decimal, 1);
                                database.AddInParameter(cmdInsert, "@TAXPRICE", DbType.Decimal, item.DoAmount);
                                database.AddInParameter(cmdInsert, "@TAXRATE", DbType.Decimal, item.AccTaxRate);
                                // A zero rate puts the whole DoAmount in PRICE and AMOUNT with no
                                // tax. Otherwise DoAmount is treated as tax-inclusive: DoAmount
                                // 106 at rate 6 gives 106 / 1.06 = 100.00 net and 100.00 × 0.06 =
                                // 6.00 tax.
                                if (item.AccTaxRate == 0)
                                {
                                    database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, item.DoAmount);
                                    database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, item.DoAmount);
                                    database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, 0);
                                }
                                else
                                {
                                    taxAmount = Math.Round(item.DoAmount / (item.AccTaxRate / 100 + 1), 2);
                                    database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, taxAmount);
                                    database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, taxAmount);
                                    database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, Math.Round(taxAmount * (item.AccTaxRate / 100), 2));
                                }
                                database.AddInParameter(cmdInsert, "@Remark", DbType.String, "");
                                database.AddInParameter(cmdInsert, "@GOODCODE", DbType.String, "");
                                database.ExecuteNonQuery(cmdInsert, trans);
                            }
                            // Only the last fee's AccTaxRate survives the loop. The summary line
                            // below uses that one rate for the whole net amount.
                            detailTaxRate = item.AccTaxRate;
                            // For example, a type-1 fee of 500 and a type-2 fee of 200 leave
                            // amount at 300.
                            if (item.FeeType == 2)
                                amount -= item.DoAmount;
                            else
                                amount += item.DoAmount;
                        }
                    }
                    List<ChInvoiceDetail> bodyCh;
                    ChInvoiceDetail bodyChItem;
                    // Outside list mode the fees are merged into one line per application. An
                    // existing line is increased, or a line is created when none exists.
                    if (!isList)
                    {
                        ////更新ch_fee_invoicedetail明细
                        bodyCh = GetDetailList(" PID='" + SqlEscape(GID) + "'");
                        if (bodyCh.Count > 0)
                        {
                            // Only the first line in SerialNo order is adjusted. Any further lines
                            // under the same head are left untouched.
                            bodyChItem = bodyCh[0];
                            cmdUpdate.Parameters.Clear();
                            database.AddInParameter(cmdUpdate, "@GID", DbType.String, bodyChItem.GID);
                            // With no tax, the new total is the old AMOUNT plus the net amount,
                            // and price is total divided by PKGS. For example, 1000 + 300 = 1300
                            // over PKGS 2 gives TAXPRICE and PRICE 650.00.
                            if (detailTaxRate == 0)
                            {
                                database.AddInParameter(cmdUpdate, "@AMOUNT", DbType.Decimal, Math.Round(bodyChItem.AMOUNT + amount, 2));
                                // PKGS comes from the stored line. A stored PKGS of 0 makes this
                                // division throw DivideByZeroException, which rolls everything
                                // back.
                                database.AddInParameter(cmdUpdate, "@TAXPRICE", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + amount) / bodyChItem.PKGS, 2));
                                database.AddInParameter(cmdUpdate, "@PRICE", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + amount) / bodyChItem.PKGS, 2));
                                database.AddInParameter(cmdUpdate, "@TAXRATE", DbType.Decimal, 0);
                                database.AddInParameter(cmdUpdate, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                ////先算不含税总金额
                                taxAmount = amount / (detailTaxRate / 100 + 1);
                                database.AddInParameter(cmdUpdate, "@AMOUNT", DbType.Decimal, Math.Round(bodyChItem.AMOUNT + taxAmount , 2));
                                database.AddInParameter(cmdUpdate, "@TAXPRICE", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + taxAmount) / bodyChItem.PKGS * (detailTaxRate / 100 + 1), 2));
                                database.AddInParameter(cmdUpdate, "@PRICE", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + taxAmount) / bodyChItem.PKGS, 2));
                                database.AddInParameter(cmdUpdate, "@TAX", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + taxAmount) * (detailTaxRate / 100), 2));
                            }
                            database.ExecuteNonQuery(cmdUpdate, trans);
                        }
                        else
                        {
                            // With no existing line, one is created with quantity 1 whose
                            // tax-inclusive price is the rounded net amount of all fees.
                            cmdInsert.Parameters.Clear();
                            database.AddInParameter(cmdInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                            database.AddInParameter(cmdInsert, "@PID", DbType.String, GID);
                            database.AddInParameter(cmdInsert, "@SerialNo", DbType.Int32, 1);
                            // If the default goods record has an empty name, the literal name
                            // 代理运杂费 with unit 票 is stored. Otherwise the goods GID is stored in
                            // GOODSNAME, which GetDetailList resolves back to the catalogue name.
                            if (Good.GOODNAME == "")
                            {
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, "代理运杂费");
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, "票");
                            }
                            else
                            {
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, Good.GID);
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, Good.UNIT);
                            }
                            // SPEC and GOODCODE always come from the default goods record, even
                            // when the literal name was used.
                            database.AddInParameter(cmdInsert, "@SPEC", DbType.String, Good.SPEC);
                            database.AddInParameter(cmdInsert, "@PKGS", DbType.Decimal, 1);
                            database.AddInParameter(cmdInsert, "@TAXPRICE", DbType.Decimal, Math.Round(amount, 2));
                            database.AddInParameter(cmdInsert, "@TAXRATE", DbType.Decimal, detailTaxRate);
                            if (detailTaxRate == 0)
                            {
                                database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, Math.Round(amount, 2));
                                database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, Math.Round(amount, 2));
                                database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                ////先算不含税总金额
                                taxAmount = amount / (detailTaxRate / 100 + 1);
                                database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, Math.Round(taxAmount, 2));
                                database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, Math.Round(taxAmount, 2));
                                database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, Math.Round(taxAmount * (detailTaxRate / 100), 2));
                            }
                            database.AddInParameter(cmdInsert, "@Remark", DbType.String, "");
                            database.AddInParameter(cmdInsert, "@GOODCODE", DbType.String, Good.GOODCODE);
                            database.ExecuteNonQuery(cmdInsert, trans);
                        }
                    }
                    // Commit happens only after the ch_fee_do rows, the ORDERINVOICE updates and
                    // the invoice line all succeeded.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// 添加发票
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="curr"></param>
        /// <param name="feesql"></param>
        /// <param name="exratelist"></param>
        /// <returns></returns>
        public static DBResult AddBill(string billno,string billcust, string billcurr, string feesql,List<ChFeeExrate> exratelist,string companyid,bool isList,string GID, bool custgroup = false)
        {
            // Unlike AddDetail, the fees are not passed in. They are re-read with GetFeeDetailList
            // from feesql, invoiced at their full open balance, and converted to billcurr with the
            // rates in exratelist.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            //存放收支和币种的总金额
            decimal iTotalAmount = 0;
            decimal taxRate=0;
            // The default goods record supplies both the name fields and, outside list mode, the
            // tax rate of the summary line.
            CodeGoodInv goodInv=MsCodeGoodInvDAL.GetData(" ISDEF='1' ");
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // When not grouping by customer, the fee query is narrowed to billcust,
                    // escaped for SQL. In group mode every customer matched by feesql is included.
                    if (!custgroup)
                        feesql = feesql + " AND CUSTOMERNAME='" + SqlEscape(billcust) + "'";
                    ////获取费用明细
                    List<ChFeeDetail> list = GetFeeDetailList(feesql);
                    DbCommand cmd = database.GetSqlStringCommand
                                      (@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    DbCommand cmdUpdate = database.GetSqlStringCommand(@"UPDATE CH_FEE SET ORDERINVOICE=ISNULL(ORDERINVOICE,0)+@ORDERINVOICE WHERE GID=@GID ");

                    DbCommand cmdInsert = database.GetSqlStringCommand
                                      (@"insert into ch_fee_invoicedetail (GID,PID,SerialNo,GOODSNAME,SPEC,UNIT,PKGS,TAXPRICE,PRICE,AMOUNT,TAXRATE,TAX,Remark,GOODCODE) 
                                   values (@GID,@PID,@SerialNo,@GOODSNAME,@SPEC,@UNIT,@PKGS,@TAXPRICE,@PRICE,@AMOUNT,@TAXRATE,@TAX,@Remark,@GOODCODE) ");
                    DbCommand cmdDetailUpdate = database.GetSqlStringCommand
                                           (@"update ch_fee_invoicedetail set TAXPRICE=@TAXPRICE 
                               ,PRICE=@PRICE,AMOUNT=@AMOUNT,TAX=@TAX where GID=@GID ");
                    string sBsNo;
                    decimal taxAmount;
                    if (list!=null)
                    {
                        foreach (ChFeeDetail item in list)
                        {
                            cmd.Parameters.Clear();
                            database.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            database.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                            database.AddInParameter(cmd, "@BSNO", DbType.String, item.BSNO);
                            // MBLNO and HBLNO are stored empty because GetFeeDetailList selects no
                            // business columns.
                            database.AddInParameter(cmd, "@MBLNO", DbType.String, "");
                            database.AddInParameter(cmd, "@HBLNO", DbType.String, "");
                            database.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, item.CustomerName);
                            // As in AddDetail, the BSTYPE flag depends on a seven-character BSNO
                            // prefix. A shorter BSNO throws and rolls back the whole call.
                            sBsNo = item.BSNO.Substring(0, 7);
                            if (sBsNo == "topseae")
                                database.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                            else
                                database.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                            database.AddInParameter(cmd, "@FEEID", DbType.String, item.CH_ID);
                            database.AddInParameter(cmd, "@FEENAME", DbType.String, item.FeeName);
                            database.AddInParameter(cmd, "@CURRENCY", DbType.String, billcurr);
                            // Fees already in the invoice currency keep rate 1 and their rounded
                            // StlAmount. The currency comparison is exact and case-sensitive.
                            if (billcurr == item.Currency)
                            {
                                database.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, Math.Round(item.StlAmount, 2));
                                database.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0); ;
                                database.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, 1);
                                if (item.FeeType == 2)
                                    iTotalAmount -= item.StlAmount ;
                                else
                                    iTotalAmount += item.StlAmount;

                            }
                            else
                            {
                                // Other currencies are converted with the rate from exratelist.
                                // For example, USD 100 at 7.1 gives AMOUNT 710.00. If the currency
                                // is missing from the list, GetExrate returns 0, so AMOUNT is 0
                                // and the running total is unchanged.
                                decimal exrate = ChinvoiceapplicationDAL.GetExrate(item.Currency, exratelist);
                                database.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, Math.Round(item.StlAmount * exrate, 2));
                                database.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                database.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, exrate);
                                if (item.FeeType == 2)
                                    iTotalAmount -= item.StlAmount *exrate;
                                else
                                    iTotalAmount += item.StlAmount * exrate;

                            }
                            database.AddInParameter(cmd, "@FEETYPE", DbType.Int16, item.FeeType);
                            database.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, item.Currency);
                            // ORIGAMOUNT keeps the unconverted StlAmount, the same value added to
                            // ORDERINVOICE below. DelFeeDo can therefore reverse it exactly.
                            database.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
                            database.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 6);
                            database.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                            database.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                            database.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            database.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                            database.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                            database.ExecuteNonQuery(cmd, trans);

                            cmdUpdate.Parameters.Clear();
                            database.AddInParameter(cmdUpdate, "@GID", DbType.String, item.CH_ID);
                            // ORDERINVOICE grows by the original-currency amount, so the fee's
                            // open balance in its own currency drops to zero.
                            database.AddInParameter(cmdUpdate, "@ORDERINVOICE", DbType.Decimal, item.StlAmount);
                            database.ExecuteNonQuery(cmdUpdate, trans);
                        

                            // List mode creates one line per fee, as in AddDetail, using the fee's
                            // AccTaxRate and the converted amount.
                            if (isList)
                            {
                                cmdInsert.Parameters.Clear();
                                database.AddInParameter(cmdInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(cmdInsert, "@PID", DbType.String, GID);
                                database.AddInParameter(cmdInsert, "@SerialNo", DbType.Int32, 1);
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, item.FeeName);
                                database.AddInParameter(cmdInsert, "@SPEC", DbType.String, "");
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, "票");
                                database.AddInParameter(cmdInsert, "@PKGS", DbType.Decimal, 1);
                                database.AddInParameter(cmdInsert, "@TAXRATE", DbType.Decimal, item.AccTaxRate);

                                // Same-currency fees use StlAmount directly as the tax-inclusive
                                // price. The tax split follows the same formula as in AddDetail.
                                if (billcurr == item.Currency)
                                {
                                    database.AddInParameter(cmdInsert, "@TAXPRICE", DbType.Decimal, Math.Round(item.StlAmount, 2));
                                    if (item.AccTaxRate == 0)
                                    {
                                        database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, Math.Round(item.StlAmount, 2));
                                        database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, Math.Round(item.StlAmount, 2));
                                        database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, 0);
                                    }
                                    else
                                    {
                                        taxAmount = Math.Round(item.StlAmount / (item.AccTaxRate / 100 + 1), 2);
                                        database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, taxAmount);
                                        database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, taxAmount);
                                        database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, Math.Round(taxAmount * (item.AccTaxRate / 100) , 2));
                                    }
                                }
                                else
                                {
                                    // Each line looks up the rate again for its own amount. It
                                    // gets the same value the ch_fee_do row used.
                                    decimal exrate = ChinvoiceapplicationDAL.GetExrate(item.Currency, exratelist);
                                    database.AddInParameter(cmdInsert, "@TAXPRICE", DbType.Decimal, Math.Round(item.StlAmount * exrate, 2));
                                    if (item.AccTaxRate == 0)
                                    {
                                        database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, Math.Round(item.StlAmount * exrate, 2));
                                        database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, Math.Round(item.StlAmount * exrate, 2));
                                        database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, 0);
                                    }
                                    else
                                    {
                                        // The converted amount is split: USD 100 at rate 7.1 with
                                        // tax rate 6 gives 710 / 1.06 = 669.81 net and 669.81 ×
                                        // 0.06 = 40.19 tax.
                                        taxAmount = Math.Round(item.StlAmount * exrate / (item.AccTaxRate / 100 + 1),2);
                                        database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, taxAmount);
                                        database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, taxAmount);
                                        database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, Math.Round(taxAmount * (item.AccTaxRate / 100),2));
                                    }
                                }
                                database.AddInParameter(cmdInsert, "@Remark", DbType.String, "");
                                database.AddInParameter(cmdInsert, "@GOODCODE", DbType.String, "");
                                database.ExecuteNonQuery(cmdInsert, trans);
                                

                            }
                            // The fee's rate is kept for each fee, but outside list mode it is
                            // replaced by the goods record's rate just below.
                            taxRate = item.AccTaxRate;
                        }
                    }
                    List<ChInvoiceDetail> bodyCh;
                    ChInvoiceDetail bodyChItem;
                    if (!isList)
                    {
                        // The summary line uses the default goods record's TAXRATE for every fee,
                        // whatever their own AccTaxRate values are.
                        taxRate = goodInv.TAXRATE;
                        ////更新ch_fee_invoicedetail明细
                        bodyCh = GetDetailList(" PID='" + SqlEscape(GID) + "'");
                        if (bodyCh.Count > 0)
                        {
                            bodyChItem = bodyCh[0];
                            cmdDetailUpdate.Parameters.Clear();
                            database.AddInParameter(cmdDetailUpdate, "@GID", DbType.String, bodyChItem.GID);
                            // The zero-rate update mirrors AddDetail: the new total is the old
                            // AMOUNT plus iTotalAmount, and price is total over PKGS.
                            if (taxRate == 0)
                            {
                                database.AddInParameter(cmdDetailUpdate, "@AMOUNT", DbType.Decimal, Math.Round(bodyChItem.AMOUNT + iTotalAmount, 2));
                                database.AddInParameter(cmdDetailUpdate, "@TAXPRICE", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + iTotalAmount) / bodyChItem.PKGS, 2));
                                database.AddInParameter(cmdDetailUpdate, "@PRICE", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + iTotalAmount) / bodyChItem.PKGS, 2));
                                database.AddInParameter(cmdDetailUpdate, "@TAXRATE", DbType.Decimal, 0);
                                database.AddInParameter(cmdDetailUpdate, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                ////先算不含税总金额
                                taxAmount = Math.Round(iTotalAmount / (taxRate / 100 + 1), 2);
                                database.AddInParameter(cmdDetailUpdate, "@AMOUNT", DbType.Decimal, bodyChItem.AMOUNT + taxAmount);
                                database.AddInParameter(cmdDetailUpdate, "@TAXPRICE", DbType.Decimal, (bodyChItem.AMOUNT + taxAmount) / bodyChItem.PKGS * (taxRate / 100 + 1));
                                database.AddInParameter(cmdDetailUpdate, "@PRICE", DbType.Decimal, (bodyChItem.AMOUNT + taxAmount) / bodyChItem.PKGS);
                                database.AddInParameter(cmdDetailUpdate, "@TAX", DbType.Decimal, Math.Round((bodyChItem.AMOUNT + taxAmount) * (taxRate / 100), 2));
                            }
                            database.ExecuteNonQuery(cmdDetailUpdate, trans);
                        }
                        else
                        {
                            // A new line is created as in AddDetail, with quantity 1 and the goods
                            // record's name, unit, spec and code, priced at the rounded total.
                            cmdInsert.Parameters.Clear();
                            database.AddInParameter(cmdInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                            database.AddInParameter(cmdInsert, "@PID", DbType.String, GID);
                            database.AddInParameter(cmdInsert, "@SerialNo", DbType.Int32, 1);
                            if (goodInv.GOODNAME == "")
                            {
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, "代理运杂费");
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, "票");
                            }
                            else
                            {
                                database.AddInParameter(cmdInsert, "@GOODSNAME", DbType.String, goodInv.GID);
                                database.AddInParameter(cmdInsert, "@UNIT", DbType.String, goodInv.UNIT);
                            }
                            database.AddInParameter(cmdInsert, "@SPEC", DbType.String, goodInv.SPEC);
                            database.AddInParameter(cmdInsert, "@PKGS", DbType.Decimal, 1);
                            database.AddInParameter(cmdInsert, "@TAXPRICE", DbType.Decimal, Math.Round(iTotalAmount, 2));
                            database.AddInParameter(cmdInsert, "@TAXRATE", DbType.Decimal, taxRate);
                            if (taxRate == 0)
                            {
                                database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, Math.Round(iTotalAmount, 2));
                                database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, Math.Round(iTotalAmount, 2));
                                database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, 0);
                            }
                            else
                            {
                                ////先算不含税总金额
                                taxAmount = Math.Round(iTotalAmount / (taxRate / 100 + 1), 2);
                                database.AddInParameter(cmdInsert, "@PRICE", DbType.Decimal, taxAmount);
                                database.AddInParameter(cmdInsert, "@AMOUNT", DbType.Decimal, taxAmount);
                                database.AddInParameter(cmdInsert, "@TAX", DbType.Decimal, taxAmount * (taxRate / 100));
                            }
                            database.AddInParameter(cmdInsert, "@Remark", DbType.String, "");
                            database.AddInParameter(cmdInsert, "@GOODCODE", DbType.String, goodInv.GOODCODE);
                            database.ExecuteNonQuery(cmdInsert, trans);
                        }
                    }
                    // The result is filled before Commit, but the code after the using block
                    // overwrites the message with 保存成功 on the success path.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功"; 
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        public static decimal GetExrate(string curr,List<ChFeeExrate> exratelist)
        {
            // Scans the whole list. The last entry whose CURR equals curr exactly wins. With a
            // null list or no match the rate is 0, which callers multiply by without checking.
            decimal exrate = 0;
           if(exratelist!=null)
           {
               foreach(ChFeeExrate item in exratelist)
               {
                   if(item.CURR==curr)
                   {
                       exrate= item.EXRATE;
                   }
               }
           }
           return exrate;
        }

        /// <summary>
        /// 删除Feedo
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult DelFeeDo(List<Chfee_do_detail> boday)
        {
            // Removes fee-link rows and gives their amounts back to the source fees in one
            // transaction, reversing the writes of AddDetail and AddBill.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        // The commands are created only when a list is given. A null list commits
                        // an empty transaction and reports success.
                        DbCommand cmdDel = database.GetSqlStringCommand("delete from ch_fee_do where GID=@FEEDOID");
                        // Subtracts the stored ORIGAMOUNT from ORDERINVOICE, so the fee's open
                        // balance rises by what the link had taken.
                        DbCommand cmdUpdateFee = database.GetSqlStringCommand("update ch_fee set ORDERINVOICE=ORDERINVOICE-@ORIGAMOUNT where GID=@GID");
                        foreach (Chfee_do_detail item in boday)
                        {
                            cmdDel.Parameters.Clear();
                            // The link row is deleted by its own GID, exposed as FEEDOID. The fee
                            // update uses FEEID, so both fields must be filled on every item.
                            database.AddInParameter(cmdDel, "@FEEDOID", DbType.String, item.FEEDOID);
                            database.ExecuteNonQuery(cmdDel, trans);
                            cmdUpdateFee.Parameters.Clear();
                            database.AddInParameter(cmdUpdateFee, "@ORIGAMOUNT", DbType.Decimal, item.ORIGAMOUNT);
                            database.AddInParameter(cmdUpdateFee, "@GID", DbType.String, item.FEEID);
                            database.ExecuteNonQuery(cmdUpdateFee, trans);
                        }
                    }
                    // The message set here is replaced by 保存成功 after the using block when nothing
                    // threw.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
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
        /// 更新金额
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static int p_update_Amount(string billno, string GID)
        {
            // Recalculates the application's amounts by running p_update_invapplycation with the
            // bill number and head GID. It has no transaction of its own, so exceptions propagate
            // to the caller, and the return value is always 0.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetStoredProcCommand("p_update_invapplycation");
            database.AddInParameter(cmd, "@con_no", DbType.String, billno);//主单号
            database.AddInParameter(cmd, "@con_gid", DbType.String, GID);//主单GID
            database.ExecuteNonQuery(cmd);
            return 0;
        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DBResult SubmitAudit(string WorkFlowName, string USERID, string bill)
        {
            // Starts the workflow for one bill and moves the application's BILLSTATUS in the same
            // call. The status update runs inside a local transaction.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // WorkFlowStart is not given trans. Its effects are not undone by the rollback
                    // below if the status update fails.
                    Resultmb workFlowResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowStart(WorkFlowName, bill, USERID);
                    if (workFlowResult.Success)
                    {
                        DbCommand cmd = database.GetSqlStringCommand("BILLNO=@BILLNO");
                        // If the workflow reports that this was the last step, the bill goes
                        // straight to BILLSTATUS 0, the value AuditList sets on approval.
                        // Otherwise it goes to 2, the status AuditList and AuditBackList accept.
                        if (workFlowResult.islast)
                        {
                            cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                        }
                        else
                        {
                            cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                        }
                        cmd.Parameters.Clear();
                        database.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        database.ExecuteNonQuery(cmd, trans);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    else
                    {
                        // When the workflow refuses, no status is written. The empty transaction
                        // is committed and a failure message is returned.
                        result.Success = false;
                        result.Message = "提交审核错误!";
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 提交审核box
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DBResult SubmitAuditList(string WorkFlowName, string USERID, string bills)
        {
            // Splits the comma-separated bill numbers without trimming. Spaces around numbers are
            // kept, and an empty string yields one empty bill number.
            DBResult result = new DBResult();
            bool failed = false;
            String[] bill = bills.Split(',');
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (String item in bill)
                    {
                        // Each bill gets its own WorkFlowStart call. Bills whose workflow starts
                        // have their status updated even if other bills fail.
                        Resultmb workFlowResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowStart(WorkFlowName, item, USERID);
                        if (workFlowResult.Success)
                        {
                            DbCommand cmd = database.GetSqlStringCommand("BILLNO=@BILLNO");
                            if (workFlowResult.islast)
                            {
                                cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                            }
                            else
                            {
                                cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                            }
                            cmd.Parameters.Clear();
                            database.AddInParameter(cmd, "@BILLNO", DbType.String, item);
                            database.ExecuteNonQuery(cmd, trans);
                            // Once a bill fails, the failed flag stops later successes from
                            // replacing the failure result. For example, with bills A, B and C
                            // where only B fails, the result is false, but A and C are still
                            // updated and committed.
                            if (!failed)
                            {
                                result = new DBResult();
                                result.Success = true;
                                result.Message = "提交审核成功";
                            }
                        }
                        else
                        {
                            failed = true;
                            result.Success = false;
                            result.Message = "提交审核错误!";
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 撤销提交
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DBResult SubmitAuditBack(String WorkFlowName, string USERID, string bill)
        {
            // Resets the workflow for one bill. On success the application returns to BILLSTATUS
            // 1, the status AddDetail and AddBill write on new fee links.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // WorkFlowReset runs outside trans. Its outcome decides whether the status
                    // update happens at all.
                    Resultmb workFlowResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowReset(WorkFlowName, bill, USERID);
                    if (workFlowResult.Success)
                    {
                        DbCommand cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                        cmd.Parameters.Clear();
                        database.AddInParameter(cmd, "@BILLNO", DbType.String, bill);
                        database.ExecuteNonQuery(cmd, trans);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "撤销提交成功";
                    }
                    else
                    {
                        // A refused reset leaves the status unchanged. The message tells the user
                        // that part of the audit has already been done.
                        result = new DBResult();
                        result.Success = false;
                        result.Message = "已部分审核此业务,不允许撤回提交！";
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 撤销提交box
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DBResult SubmitAuditBackList(String WorkFlowName, string USERID, string bills)
        {
            // The batch version applies the single-bill rules to each comma-separated number in
            // turn, splitting without trimming as SubmitAuditList does.
            DBResult result = new DBResult();
            bool failed = false;
            String[] bill = bills.Split(',');
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (String item in bill)
                    {
                        Resultmb workFlowResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.WorkFlowReset(WorkFlowName, item, USERID);
                        if (workFlowResult.Success)
                        {
                            DbCommand cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                            cmd.Parameters.Clear();
                            database.AddInParameter(cmd, "@BILLNO", DbType.String, item);
                            database.ExecuteNonQuery(cmd, trans);
                            if (!failed)
                            {
                                result = new DBResult();
                                result.Success = true;
                                result.Message = "撤销提交成功";
                            }
                        }
                        else
                        {
                            // A refused reset marks the batch failed. Later successes keep
                            // updating their own bills but no longer change the returned result.
                            failed = true;
                            result = new DBResult();
                            result.Success = false;
                            result.Message = "已部分审核此业务,不允许撤回提交！";
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 审核列表，发票申请的状态更改为审核通过
        /// </summary>
        /// <param name="boday"></param>
        /// <returns></returns>
        public static DBResult AuditList(List<ChInvoiceapplication> boday, String USERID)
        {
            // Approves each listed application by recording a workflow step and setting BILLSTATUS
            // to 0. allDone tracks whether every eligible application was recorded.
            DBResult result = new DBResult();
            bool allDone = true;
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=0 where BILLNO=@BILLNO");
                        ////审核的时候，审核的流程也生成一个
                        foreach (ChInvoiceapplication item in boday)
                        {
                            // Only items whose BILLSTATUS, as passed in by the caller, is 2 or 4
                            // are handled; others are skipped silently. The status is not re-read
                            // from the database.
                            if (item.BILLSTATUS == 2 || item.BILLSTATUS == 4)
                            {
                                // A workflow step is recorded under the fixed name InvAudit for
                                // the acting user. Only when that succeeds does the status change,
                                // so a refused step leaves the bill as it was.
                                Resultmb workFlowResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.InsertWorkFlowDo("InvAudit", item.BILLNO, USERID);
                                if (workFlowResult.Success)
                                {
                                    cmd.Parameters.Clear();
                                    database.AddInParameter(cmd, "@BILLNO", DbType.String, item.BILLNO);
                                    database.ExecuteNonQuery(cmd, trans);
                                }
                                else
                                {
                                    allDone = false;
                                }
                            }
                        }
                    }

                    // This success message is provisional. After the using block it is replaced
                    // based on allDone.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核通过";
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "审核出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Success is false if any eligible item's workflow step failed, even though the other
            // items were committed.
            result.Success = allDone;
            result.Message = allDone ? "审核通过" : "审核出现错误，请重试或联系系统管理员";
            return result;
        }
        /// <summary>
        /// 驳回审核，发票申请的状态更改为驳回
        /// </summary>
        /// <param name="boday"></param>
        /// <returns></returns>
        public static DBResult AuditBackList(List<ChInvoiceapplication> boday, String USERID)
        {
            // Rejects each listed application by deleting its InvAudit workflow record and setting
            // BILLSTATUS to 4. Partial failures are tracked as in AuditList.
            DBResult result = new DBResult();
            bool allDone = true;
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmd = database.GetSqlStringCommand("update ch_fee_invoiceapplication set BILLSTATUS=4 where BILLNO=@BILLNO");
                        foreach (ChInvoiceapplication item in boday)
                        {
                            // Both status 2 and status 0 can be rejected, so an application
                            // already approved by AuditList can be sent back.
                            if (item.BILLSTATUS == 2 || item.BILLSTATUS == 0)
                            {
                                // The workflow record is deleted before the status change. A
                                // refused deletion leaves the bill's status unchanged and clears
                                // allDone.
                                Resultmb workFlowResult = CalbeRo.Areas.CommMng.DAL.WorkFlowDAL.DeleteWorkFlowDo("InvAudit", item.BILLNO, USERID, "");
                                if (workFlowResult.Success)
                                {
                                    cmd.Parameters.Clear();
                                    database.AddInParameter(cmd, "@BILLNO", DbType.String, item.BILLNO);
                                    database.ExecuteNonQuery(cmd, trans);
                                }
                                else
                                {
                                    allDone = false;
                                }
                            }
                        }
                    }

                    result = new DBResult();
                    result.Success = true;
                    result.Message = "完成驳回";
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "驳回出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // The final result follows allDone and replaces the provisional message set inside the
            // transaction.
            result.Success = allDone;
            result.Message = allDone ? "完成驳回" : "驳回出现错误，请重试或联系系统管理员";
            return result;
        }

        /// <summary>
        /// 审核列表查询
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChInvoiceapplication> GetAuditDataList(string strCondition, string userid, string isaudit,string companyid,string sort = null)
        {
            // Feeds the audit screens. It uses the same columns as GetDataList under the alias i
            // so SetData can map the rows, with INVOICENOREF returned as an empty constant.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT i.GID,i.BILLNO,i.BILLSTATUS,i.CUSTOMERNAME,i.ACTUALCUSTOMERNAME,i.CURRENCY,i.INVOICENO,i.INVOICECUSTNAME,i.INVOICECATEGORY ");
            strSql.Append(" ,i.BSNO,i.MBLNO,i.VESSELVOYAGE,i.POL,i.POD,i.ETD,i.APPLYAMOUNT,i.INVAMOUNT,i.AMOUNTCAPITAL,i.OTCURRAMOUNT");
            strSql.Append(" ,i.APPLICANT,i.APPLYTIME,i.ENTERTIME,i.OPERATOR,i.OPERATETIME,i.RECVCURR,i.FEEAMOUNT ");
            strSql.Append(" ,i.REMARK,i.COMPANYID,i.ISAPPLY,i.CUSTRATENO,i.CUSTADDRTEL,i.CUSTBANK,i.RATE,'' INVOICENOREF ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97010 and EnumValueID=i.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=i.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select ShowName from [user] where GID=i.APPLICANT) as APPLICANTNAME");
            strSql.Append(",i.PAYCOMPANYID,(select name from company where gid=i.PAYCOMPANYID) PAYCOMPANYREF");
            // The left join adds workflow_using data. A bill with several workflow_using rows
            // appears once per row.
            strSql.Append(" FROM ch_fee_invoiceapplication i left join workflow_using wu on wu.bsno=i.billno where 1=1 ");

            // isaudit "1" lists bills in status 2 where GetUsingStep gives the user a positive
            // value at the current step. isaudit "2" lists status-0 bills the user has audited
            // according to workflow_do.
            if (isaudit == "1")
                strSql.Append(" and i.BILLSTATUS=2 and dbo.[GetUsingStep](wu.WORKFLOWID,wu.currentid,'" + SqlEscape(userid) + "',wu.stepno)>0 ");
            else if (isaudit == "2")
                strSql.Append(" and i.BILLSTATUS=0 AND I.BILLNO IN (select distinct billno from workflow_do where auditor='" + SqlEscape(userid) + "' ) ");
            else if (isaudit == "")
            {
                // An empty isaudit applies the modInvoiceAppList visibility range, with companyid
                // passed as the company. Any other isaudit value adds no user filter at all.
                string strSqlRange = GetRangDAListStr("", userid, "", companyid);
                if (!string.IsNullOrEmpty(strSqlRange))
                {
                    strSql.Append(" and " + strSqlRange);
                }
            }
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // The default order shows the newest applications first.
                strSql.Append(" order by APPLYTIME desc ");
            }
            return SetData(strSql);
        }

        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            string strSqlRange = "";
            // The values are escaped before being quoted into both the authority query and the
            // predicates built below.
            userid = SqlEscape(userid);
            companyid = SqlEscape(companyid);

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The first matching authority row decides. If the user has none, VISIBLERANGE keeps
            // its default "4", so the user sees only applications where they are the applicant.
            strSql.Append("  where [NAME]='modInvoiceAppList' and USERID='" + userid + "' and ISDELETE=0");
            string strVISIBLERANGE = "4";//权限范围可见范围
            string strFUNCTIONNAME = "4";//权限范围操作范围
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strVISIBLERANGE = Convert.ToString(reader["VISIBLERANGE"]);
                    strFUNCTIONNAME = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            if (strVISIBLERANGE == "4")//自己批次
            {
                // Ranges "4" and "3" produce the same predicate. For example, user id u1 gives "
                // (APPLICANT='u1')".
                strSqlRange = " (APPLICANT='" + userid + "')";
            }
            else if (strVISIBLERANGE == "3")//自己
            {
                strSqlRange = " (APPLICANT='" + userid + "')";
            }
            else if (strVISIBLERANGE == "2")//城市-部门
            {
                // The department name comes from RangeDA and is escaped before quoting. The
                // applicant must belong to both the given company and that department.
                CalbeRo.EntityDA.RangeDA rangeDA = new EntityDA.RangeDA();
                string strDEPTNAME = SqlEscape(rangeDA.GetDEPTNAME(userid));
                strSqlRange = " APPLICANT in (select USERID from user_company where COMPANYID='" + companyid + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + strDEPTNAME + "')";
            }
            else if (strVISIBLERANGE == "1")//自己公司
            {
                strSqlRange = " APPLICANT in (select USERID from user_company where COMPANYID='" + companyid + "')";
            }
            else if (strVISIBLERANGE == "0")//集团公司
            {
                // The group range yields an always-true predicate, so callers still append " and
                // ", but nothing is filtered out.
                strSqlRange = " 1=1 ";
            }
            // A VISIBLERANGE other than 0 to 4 returns an empty string, and callers then add no
            // range filter.
            return strSqlRange;
        }
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string strSqlRange = "";
            userid = SqlEscape(userid);
            username = SqlEscape(username);
            companyid = SqlEscape(companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // Only the user id is used to find the authority row. The username matters only for
            // ranges "4" and "3".
            strSql.Append("  where [NAME]='modInvoiceAppSearch' and USERID='" + userid + "' and ISDELETE=0");
            string strVISIBLERANGE = "4";//权限范围可见范围
            string strFUNCTIONNAME = "4";//权限范围操作范围
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strVISIBLERANGE = Convert.ToString(reader["VISIBLERANGE"]);
                    strFUNCTIONNAME = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            if (strVISIBLERANGE == "4")//自己批次
            {

                // The caller's username is compared with the four staff columns. For example, "Li"
                // matches any business where Li is the operator, entry clerk, salesperson or
                // customer service.
                strSqlRange = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (strVISIBLERANGE == "3")//自己
            {
                strSqlRange = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (strVISIBLERANGE == "2")//城市-部门
            {

                CalbeRo.EntityDA.RangeDA rangeDA = new EntityDA.RangeDA();
                string strDEPTNAME = SqlEscape(rangeDA.GetDEPTNAME(userid));
                // Each staff column must hold the show name of a user in the given company and in
                // the requesting user's department. Department users are found through
                // user_company and user_baseinfo.
                strSqlRange = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + strDEPTNAME + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + strDEPTNAME + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + strDEPTNAME + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + strDEPTNAME + "')))";
            }
            else if (strVISIBLERANGE == "1")//自己公司
            {

                // Each staff column must hold the show name of any user linked to the given
                // company through user_company.
                strSqlRange = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')))";
            }
            else if (strVISIBLERANGE == "0")//集团公司
            {

                // The group range leaves every business visible.
                strSqlRange = " 1=1 ";
            }
            return strSqlRange;
        }

        /// <summary>
        /// SQL字符串常量转义
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted T-SQL literal, for
            // example a'b becomes a''b. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

/*
 * Lists settlement bills from ch_fee_settlement that have BILLSTATUS 1, for the customer
 * settlement ledger screen. GetDataList builds one SELECT. Subqueries in it turn status, mode and
 * type codes, user ids and bank ids into display names and add a NOINVOICE total. The method then
 * appends the caller's condition and sort order and passes the text to SetData. SetData maps each
 * row onto MsCwVouchersGlSettlementEntity. It also fills AMOUNT, ACCOUNT and ACCOUNTREF from
 * either the RMB or the USD columns, chosen by CURR.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCwVouchersGlSettlementEntity;
using CalbeRo.Areas.CommMng.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlSettlementDAL
{
    /// <summary>
    /// 客户结算总账DAL
    /// </summary>
    public class MsCwVouchersGlSettlementDAL
    {
        /// <summary>
        /// 根据条件返回list列表
        /// </summary>
        public static List<MsCwVouchersGlSettlementEntity> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLDATE,SETTLEMODE,CUSTOMERNAME,SETTLETYPE ,AMOUNTRMB,ACCOUNTRMB,RATE ");
            // BILLTYPENAME is computed in SQL: a BILLTYPE of 2 gives 应付结算, and any other value
            // gives 应收结算.
            strSql.Append(" ,AMOUNTUSD,ACCOUNTUSD,BILLTYPE,BILLTYPENAME=(case when BILLTYPE=2 then '应付结算' else '应收结算' end),VOUCHERNO,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME,CREATEUSER,CREATETIME");
            strSql.Append(" ,ISEXPORT,FINANCIALVOUCHER,BILLSTATUS,REMARK,COMPANYID,CUSTBANK,CUSTACCOUNT,VOUNO,ACCOUNTS_CURRENCY ");
            strSql.Append(" ,ACCOUNTS_RATE,ACCOUNTS_MONEY,PREPAY_CURRENCY,PREPAY_RATE,PREPAY_MONEY,AHSR_CURRENCY ");
            strSql.Append(" ,AHSR_RATE,AHSR_MONEY,FINANCIAL_CURRENCY,FINANCIAL_RATE,FINANCIAL_MONEY,ADVANCE_CURRENCY,ADVANCE_RATE,ADVANCE_MONEY,CURR ");
            // Each REF column is a correlated lookup that turns a stored code or id into a display
            // text. The enum lookups read LangId 0.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.SETTLEUSER) as SETTLEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select STLNAME from [code_stlmode] where STLCODE=cm.SETTLETYPE) as SETTLETYPEREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTRMB) as ACCOUNTRMBREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTUSD) as ACCOUNTUSDREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97007 and EnumValueID=cm.SETTLEMODE) as SETTLEMODEREF");
            // NOINVOICE adds up amount minus invoice, each NULL counted as 0, over this bill's
            // fees linked through ch_fee_do, leaving out fees with ISINVOICE 1. For example, fees
            // of 100 with 30 invoiced and 50 with 0 invoiced give 70 + 50 = 120. The outer ISNULL
            // turns "no fees" into 0.
            strSql.Append(",ISNULL((select sum(isnull(amount,0)-isnull(invoice,0)) as noinvoice from ch_fee where ISINVOICE<>1 and gid in (select feeid from ch_fee_do where BILLNO=cm.BILLNO)),0) as NOINVOICE");
            // Only bills with BILLSTATUS 1 are listed, and the caller's condition can only narrow
            // this further.
            strSql.Append(" FROM ch_fee_settlement cm where BILLSTATUS=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is added as raw SQL after " and ". It may refer to the table
                // through its alias cm.
                strSql.Append(" and " + strCondition);
            }

            string strsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsortstring))
            {
                // SETTLETIME DESC is always appended after the caller's sort, so rows that tie on
                // the chosen columns show the newest settlement first.
                strSql.Append(" order by " + strsortstring+",SETTLETIME DESC");
            }
            else
            {
                strSql.Append(" order by BILLTYPE,BILLNO DESC,SETTLETIME DESC");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// Runs the SQL against the default configured database. Column names must match the
        /// aliases in GetDataList's SELECT, including the REF and NOINVOICE columns.
        /// </summary>
        private static List<MsCwVouchersGlSettlementEntity> SetData(StringBuilder strSql)
        {
            List<MsCwVouchersGlSettlementEntity> List = new List<MsCwVouchersGlSettlementEntity>();
            Database objEducationConfig = DatabaseFactory.CreateDatabase();

            using (IDataReader objRS = objEducationConfig.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (objRS.Read())
                {
                    MsCwVouchersGlSettlementEntity model = new MsCwVouchersGlSettlementEntity();
                    model.GID = Convert.ToString(objRS["GID"]);
                    model.BILLNO = Convert.ToString(objRS["BILLNO"]);
                    // Columns guarded by a DBNull check keep the model's default when they are
                    // NULL. SETTLEMODE, BILLTYPE, BILLSTATUS and the currency-block decimals have
                    // no guard, so they must hold values. Convert.ToString turns a NULL text
                    // column into "".
                    if (objRS["BILLDATE"] != DBNull.Value)
                    {
                        model.BILLDATE = Convert.ToDateTime(objRS["BILLDATE"]);
                    }
                    model.SETTLEMODE = Convert.ToInt32(objRS["SETTLEMODE"]);
                    model.SETTLEMODEREF = Convert.ToString(objRS["SETTLEMODEREF"]);
                    model.CUSTOMERNAME = Convert.ToString(objRS["CUSTOMERNAME"]);
                    if (objRS["SETTLETYPE"] != DBNull.Value)
                        model.SETTLETYPE = Convert.ToInt32(objRS["SETTLETYPE"]);
                    model.SETTLETYPEREF = Convert.ToString(objRS["SETTLETYPEREF"]);
                    if (objRS["AMOUNTRMB"] != DBNull.Value)
                        model.AMOUNTRMB = Convert.ToDecimal(objRS["AMOUNTRMB"]);
                    model.ACCOUNTRMB = Convert.ToString(objRS["ACCOUNTRMB"]);
                    if (objRS["RATE"] != DBNull.Value)
                        model.RATE = Convert.ToDecimal(objRS["RATE"]);
                    if (objRS["AMOUNTUSD"] != DBNull.Value)
                        model.AMOUNTUSD = Convert.ToDecimal(objRS["AMOUNTUSD"]);
                    model.ACCOUNTUSD = Convert.ToString(objRS["ACCOUNTUSD"]);
                    model.CURR = Convert.ToString(objRS["CURR"]);

                    // The comparison is case-sensitive. Only a CURR of exactly "RMB" picks the RMB
                    // amount, account and bank name; any other value, including "", picks the USD
                    // columns.
                    if (model.CURR == "RMB")
                    {
                        model.AMOUNT = model.AMOUNTRMB;
                        model.ACCOUNT = model.ACCOUNTRMB;
                        model.ACCOUNTREF = Convert.ToString(objRS["ACCOUNTRMBREF"]);
                    }
                    else
                    {
                        model.AMOUNT = model.AMOUNTUSD;
                        model.ACCOUNT = model.ACCOUNTUSD;
                        model.ACCOUNTREF = Convert.ToString(objRS["ACCOUNTUSDREF"]);
                    }
                    model.BILLTYPE = Convert.ToInt32(objRS["BILLTYPE"]);
                    model.BILLTYPENAME = Convert.ToString(objRS["BILLTYPENAME"]);
                    model.VOUCHERNO = Convert.ToString(objRS["VOUCHERNO"]);
                    model.SETTLEUSER = Convert.ToString(objRS["SETTLEUSER"]);
                    model.SETTLEUSERREF = Convert.ToString(objRS["SETTLEUSERREF"]);
                    // SETTLETIME and CREATETIME are stored as yyyy-MM-dd text without the time.
                    // AUDITTIME stays a full DateTime.
                    if (objRS["SETTLETIME"] != DBNull.Value)
                        model.SETTLETIME = Convert.ToDateTime(objRS["SETTLETIME"]).ToString("yyyy-MM-dd");
                    model.CREATEUSER = Convert.ToString(objRS["CREATEUSER"]);
                    model.CREATEUSERREF = Convert.ToString(objRS["CREATEUSERREF"]);
                    if (objRS["CREATETIME"] != DBNull.Value)
                        model.CREATETIME = Convert.ToDateTime(objRS["CREATETIME"]).ToString("yyyy-MM-dd");
                    if (objRS["AUDITTIME"] != DBNull.Value)
                        model.AUDITTIME = Convert.ToDateTime(objRS["AUDITTIME"]);
                    model.AUDITUSER = Convert.ToString(objRS["AUDITUSER"]);
                    if (objRS["ISEXPORT"] != DBNull.Value)
                        model.ISEXPORT = Convert.ToBoolean(objRS["ISEXPORT"]);
                    model.FINANCIALVOUCHER = Convert.ToString(objRS["FINANCIALVOUCHER"]);
                    model.BILLSTATUS = Convert.ToInt32(objRS["BILLSTATUS"]);
                    model.BILLSTATUSREF = Convert.ToString(objRS["BILLSTATUSREF"]);
                    model.REMARK = Convert.ToString(objRS["REMARK"]);

                    model.COMPANYID = Convert.ToString(objRS["COMPANYID"]);
                    model.VOUNO = Convert.ToString(objRS["VOUNO"]);
                    model.CUSTBANK = Convert.ToString(objRS["CUSTBANK"]);
                    model.CUSTACCOUNT = Convert.ToString(objRS["CUSTACCOUNT"]);
                    model.ACCOUNTS_CURRENCY = Convert.ToString(objRS["ACCOUNTS_CURRENCY"]);
                    // The five currency blocks (accounts, prepay, AHSR, financial, advance) each
                    // give a currency code, a rate and an amount, and are copied as they are.
                    model.ACCOUNTS_RATE = Convert.ToDecimal(objRS["ACCOUNTS_RATE"]);
                    model.ACCOUNTS_MONEY = Convert.ToDecimal(objRS["ACCOUNTS_MONEY"]);
                    model.PREPAY_CURRENCY = Convert.ToString(objRS["PREPAY_CURRENCY"]);
                    model.PREPAY_RATE = Convert.ToDecimal(objRS["PREPAY_RATE"]);
                    model.PREPAY_MONEY = Convert.ToDecimal(objRS["PREPAY_MONEY"]);
                    model.AHSR_CURRENCY = Convert.ToString(objRS["AHSR_CURRENCY"]);
                    model.AHSR_RATE = Convert.ToDecimal(objRS["AHSR_RATE"]);
                    model.AHSR_MONEY = Convert.ToDecimal(objRS["AHSR_MONEY"]);
                    model.FINANCIAL_CURRENCY = Convert.ToString(objRS["FINANCIAL_CURRENCY"]);
                    model.FINANCIAL_RATE = Convert.ToDecimal(objRS["FINANCIAL_RATE"]);
                    model.FINANCIAL_MONEY = Convert.ToDecimal(objRS["FINANCIAL_MONEY"]);
                    model.ADVANCE_CURRENCY = Convert.ToString(objRS["ADVANCE_CURRENCY"]);
                    model.ADVANCE_RATE = Convert.ToDecimal(objRS["ADVANCE_RATE"]);
                    model.ADVANCE_MONEY = Convert.ToDecimal(objRS["ADVANCE_MONEY"]);

                    // Thanks to the ISNULL in the SELECT, NOINVOICE always has a value and needs
                    // no DBNull guard.
                    model.NOINVOICE = Convert.ToDecimal(objRS["NOINVOICE"]);
                    List.Add(model);
                }
                objRS.Close();
            }

            return List;
        }
    }
}

/*
 * Reads fee rows from the VW_FEE view for one company and maps them into entity lists for listing
 * and voucher work. GetDataList returns one row per fee line; GetDataListBS groups fees into one
 * row per business record for combined bookkeeping. Each public method builds its SQL text and
 * passes it to a private mapper, which opens a reader from the default Enterprise Library database
 * and copies every column into string properties. GetCodeCurrencyList adds each non-RMB currency
 * with a rate for the current accounting date. onIsCwVouchers rejects a selection when any fee in
 * it already carries a voucher number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCwVouchersGlChFeeEntity;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using HcUtility.Comm;
using WebSqlHelper;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlChFeeDAL
{
    public partial class MsCwVouchersGlChFeeDAL
    {
        /// <summary> 获取列表</summary>
        /// <returns></returns>
        public static List<MsCwVouchersGlChFeeEntity> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // The base SQL already filters by company and ends with an open WHERE clause, so the
            // ORDER BY below must be appended after it and nothing else may follow.
            string strAndSql = GetDataListSQL(strCondition, companyid);
            strSql.Append(strAndSql);

            // When the helper yields an empty string (for example, no sort requested), the fixed
            // fallback order applies instead.
            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                // Groups the lines by business category name and then customer number, and keeps
                // fee lines in LINENUM order within each group.
                strSql.Append(" order by OPLBNAME,CUSTNO,LINENUM");
            }
            return SetData(strSql);
        }

        /// <summary> 获取列表绑定数据</summary>
        /// <param name="strSql">SQL</param>
        /// <returns></returns>
        private static List<MsCwVouchersGlChFeeEntity> SetData(StringBuilder strSql)
        {
            List<MsCwVouchersGlChFeeEntity> listEntity = new List<MsCwVouchersGlChFeeEntity>();
            // Uses the default database from configuration, so the query runs against whichever
            // connection is marked as default.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when mapping throws, so the connection is
            // released on every path.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCwVouchersGlChFeeEntity item = new MsCwVouchersGlChFeeEntity();

                    // A database NULL arrives as DBNull, not null, and Convert.ToString turns it
                    // into an empty string, so every property ends up non-null. The query must
                    // return every column read below, or the indexer throws for the missing name.
                    item.BSNO = (dr["BSNO"] == null ? "" : Convert.ToString(dr["BSNO"]));
                    item.OPLB = (dr["OPLB"] == null ? "" : Convert.ToString(dr["OPLB"]));
                    item.OPLBNAME = (dr["OPLBNAME"] == null ? "" : Convert.ToString(dr["OPLBNAME"]));
                    item.MBLNO = (dr["MBLNO"] == null ? "" : Convert.ToString(dr["MBLNO"]));
                    item.ACCDATE = (dr["ACCDATE"] == null ? "" : Convert.ToString(dr["ACCDATE"]));
                    item.CUSTOMERNAME = (dr["CUSTOMERNAME"] == null ? "" : Convert.ToString(dr["CUSTOMERNAME"]));
                    item.CORPID = (dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]));
                    item.ETD = (dr["ETD"] == null ? "" : Convert.ToString(dr["ETD"]));
                    item.GID = (dr["GID"] == null ? "" : Convert.ToString(dr["GID"]));
                    item.FEETYPE = (dr["FEETYPE"] == null ? "" : Convert.ToString(dr["FEETYPE"]));
                    item.FEENAME = (dr["FEENAME"] == null ? "" : Convert.ToString(dr["FEENAME"]));
                    item.SETTLEMENTNAME = (dr["SETTLEMENTNAME"] == null ? "" : Convert.ToString(dr["SETTLEMENTNAME"]));
                    item.UNIT = (dr["UNIT"] == null ? "" : Convert.ToString(dr["UNIT"]));
                    item.UNITPRICE = (dr["UNITPRICE"] == null ? "" : Convert.ToString(dr["UNITPRICE"]));
                    item.QUANTITY = (dr["QUANTITY"] == null ? "" : Convert.ToString(dr["QUANTITY"]));
                    item.AMOUNTRMB = (dr["AMOUNTRMB"] == null ? "" : Convert.ToString(dr["AMOUNTRMB"]));
                    item.AMOUNTUSD = (dr["AMOUNTUSD"] == null ? "" : Convert.ToString(dr["AMOUNTUSD"]));
                    item.CURRENCY = (dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]));
                    item.EXCHANGERATE = (dr["EXCHANGERATE"] == null ? "" : Convert.ToString(dr["EXCHANGERATE"]));
                    item.TOTALRMB = (dr["TOTALRMB"] == null ? "" : Convert.ToString(dr["TOTALRMB"]));
                    item.REMARK = (dr["REMARK"] == null ? "" : Convert.ToString(dr["REMARK"]));
                    item.SETTLEMENT = (dr["SETTLEMENT"] == null ? "" : Convert.ToString(dr["SETTLEMENT"]));
                    item.INVOICE = (dr["INVOICE"] == null ? "" : Convert.ToString(dr["INVOICE"]));
                    item.INVOICENUM = (dr["INVOICENUM"] == null ? "" : Convert.ToString(dr["INVOICENUM"]));
                    item.CHEQUENUM = (dr["CHEQUENUM"] == null ? "" : Convert.ToString(dr["CHEQUENUM"]));
                    // Because all values are copied as strings, LINENUM, amounts and rates keep
                    // the database's text format, and callers must parse them to do any
                    // arithmetic.
                    item.LINENUM = (dr["LINENUM"] == null ? "" : Convert.ToString(dr["LINENUM"]));
                    item.ENTEROPERATOR = (dr["ENTEROPERATOR"] == null ? "" : Convert.ToString(dr["ENTEROPERATOR"]));
                    item.ENTERDATE = (dr["ENTERDATE"] == null ? "" : Convert.ToString(dr["ENTERDATE"]));
                    item.FEESTATUS = (dr["FEESTATUS"] == null ? "" : Convert.ToString(dr["FEESTATUS"]));
                    item.VOUALLNO = (dr["VOUALLNO"] == null ? "" : Convert.ToString(dr["VOUALLNO"]));
                    item.TAXRATE = (dr["TAXRATE"] == null ? "" : Convert.ToString(dr["TAXRATE"]));
                    item.TAXUNITPRICE = (dr["TAXUNITPRICE"] == null ? "" : Convert.ToString(dr["TAXUNITPRICE"]));
                    item.NOTAXAMOUNT = (dr["NOTAXAMOUNT"] == null ? "" : Convert.ToString(dr["NOTAXAMOUNT"]));
                    item.ACCTAXRATE = (dr["ACCTAXRATE"] == null ? "" : Convert.ToString(dr["ACCTAXRATE"]));
                    item.AMOUNT = (dr["AMOUNT"] == null ? "" : Convert.ToString(dr["AMOUNT"]));
                    item.CUSTNO = (dr["CUSTNO"] == null ? "" : Convert.ToString(dr["CUSTNO"]));
                    item.HBLNO = (dr["HBLNO"] == null ? "" : Convert.ToString(dr["HBLNO"]));
                    item.VESSEL = (dr["VESSEL"] == null ? "" : Convert.ToString(dr["VESSEL"]));
                    item.VOYNO = (dr["VOYNO"] == null ? "" : Convert.ToString(dr["VOYNO"]));
                    item.INPUTBY = (dr["INPUTBY"] == null ? "" : Convert.ToString(dr["INPUTBY"]));
                    item.CREATETIME = (dr["CREATETIME"] == null ? "" : Convert.ToString(dr["CREATETIME"]));
                    item.BSSTATUS = (dr["BSSTATUS"] == null ? "" : Convert.ToString(dr["BSSTATUS"]));
                    item.SALE = (dr["SALE"] == null ? "" : Convert.ToString(dr["SALE"]));
                    item.OP = (dr["OP"] == null ? "" : Convert.ToString(dr["OP"]));
                    item.DOC = (dr["DOC"] == null ? "" : Convert.ToString(dr["DOC"]));
                    item.CUSTSERVICE = (dr["CUSTSERVICE"] == null ? "" : Convert.ToString(dr["CUSTSERVICE"]));
                    item.PORTLOAD = (dr["PORTLOAD"] == null ? "" : Convert.ToString(dr["PORTLOAD"]));
                    item.PORTDISCHARGE = (dr["PORTDISCHARGE"] == null ? "" : Convert.ToString(dr["PORTDISCHARGE"]));
                    item.CUSTOMNO = (dr["CUSTOMNO"] == null ? "" : Convert.ToString(dr["CUSTOMNO"]));
                    item.BSSOURCE = (dr["BSSOURCE"] == null ? "" : Convert.ToString(dr["BSSOURCE"]));


                    // Rows are added in reader order, so the list keeps the ORDER BY applied by
                    // the caller.
                    listEntity.Add(item);
                }
                dr.Close();
            }
            return listEntity;
        }

        /// <summary>/// 获取分页列表SQL
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static string GetDataListSQL(string strCondition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // SELECT * means SetData depends on the view's column names. The constant 1=1 lets
            // every later filter start with " and ". Doubling single quotes keeps an id such as
            // O'Neil inside the literal as 'O''Neil'. A null company id becomes '', which matches
            // only rows whose CORPID is empty. NOLOCK reads without shared locks, so rows from
            // uncommitted transactions can appear.
            strSql.Append("select * from VW_FEE WITH(NOLOCK) where 1=1 and CORPID='" + (companyid ?? "").Replace("'", "''") + "'");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The caller's condition is inserted as written, so it must be a complete SQL
                // predicate that uses VW_FEE column names.
                strSql.Append(" and " + strCondition);
            }

            return strSql.ToString();
        }


        #region 合并做账
        /// <summary> 获取列表</summary>
        /// <returns></returns>
        public static List<MsCwVouchersGlChFeeEntity> GetDataListBS(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            string strAndSql = GetDataListSQLBS(strCondition, companyid);
            strSql.Append(strAndSql);

            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                // LINENUM is left out here because grouped rows no longer have a single fee line
                // to sort by.
                strSql.Append(" order by OPLBNAME,CUSTNO");
            }
            // Must use SetDataBS rather than SetData, because the grouped query returns only the
            // business-level columns and SetData would fail on FEETYPE and the other fee columns.
            return SetDataBS(strSql);
        }

        /// <summary> 获取列表绑定数据</summary>
        /// <param name="strSql">SQL</param>
        /// <returns></returns>
        private static List<MsCwVouchersGlChFeeEntity> SetDataBS(StringBuilder strSql)
        {
            List<MsCwVouchersGlChFeeEntity> listEntity = new List<MsCwVouchersGlChFeeEntity>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCwVouchersGlChFeeEntity item = new MsCwVouchersGlChFeeEntity();

                    // Fee-level properties such as amounts and currency are never set here and
                    // keep whatever defaults the entity gives them.
                    item.BSNO = (dr["BSNO"] == null ? "" : Convert.ToString(dr["BSNO"]));
                    item.OPLB = (dr["OPLB"] == null ? "" : Convert.ToString(dr["OPLB"]));
                    item.OPLBNAME = (dr["OPLBNAME"] == null ? "" : Convert.ToString(dr["OPLBNAME"]));
                    item.MBLNO = (dr["MBLNO"] == null ? "" : Convert.ToString(dr["MBLNO"]));
                    item.ACCDATE = (dr["ACCDATE"] == null ? "" : Convert.ToString(dr["ACCDATE"]));
                    item.CUSTOMERNAME = (dr["CUSTOMERNAME"] == null ? "" : Convert.ToString(dr["CUSTOMERNAME"]));
                    item.CORPID = (dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]));
                    item.ETD = (dr["ETD"] == null ? "" : Convert.ToString(dr["ETD"]));
                    item.CUSTNO = (dr["CUSTNO"] == null ? "" : Convert.ToString(dr["CUSTNO"]));
                    item.HBLNO = (dr["HBLNO"] == null ? "" : Convert.ToString(dr["HBLNO"]));
                    item.VESSEL = (dr["VESSEL"] == null ? "" : Convert.ToString(dr["VESSEL"]));
                    item.VOYNO = (dr["VOYNO"] == null ? "" : Convert.ToString(dr["VOYNO"]));
                    item.INPUTBY = (dr["INPUTBY"] == null ? "" : Convert.ToString(dr["INPUTBY"]));
                    item.CREATETIME = (dr["CREATETIME"] == null ? "" : Convert.ToString(dr["CREATETIME"]));
                    item.BSSTATUS = (dr["BSSTATUS"] == null ? "" : Convert.ToString(dr["BSSTATUS"]));
                    item.SALE = (dr["SALE"] == null ? "" : Convert.ToString(dr["SALE"]));
                    item.OP = (dr["OP"] == null ? "" : Convert.ToString(dr["OP"]));
                    item.DOC = (dr["DOC"] == null ? "" : Convert.ToString(dr["DOC"]));
                    item.CUSTSERVICE = (dr["CUSTSERVICE"] == null ? "" : Convert.ToString(dr["CUSTSERVICE"]));
                    item.PORTLOAD = (dr["PORTLOAD"] == null ? "" : Convert.ToString(dr["PORTLOAD"]));
                    item.PORTDISCHARGE = (dr["PORTDISCHARGE"] == null ? "" : Convert.ToString(dr["PORTDISCHARGE"]));
                    item.CUSTOMNO = (dr["CUSTOMNO"] == null ? "" : Convert.ToString(dr["CUSTOMNO"]));
                    item.BSSOURCE = (dr["BSSOURCE"] == null ? "" : Convert.ToString(dr["BSSOURCE"]));

                    // VOUALLNO is part of the grouping, so the UI can see whether a business
                    // record has a voucher. If its fees carry different voucher numbers, the
                    // record appears once for each distinct value.
                    item.VOUALLNO = (dr["VOUALLNO"] == null ? "" : Convert.ToString(dr["VOUALLNO"]));

                    listEntity.Add(item);
                }
                dr.Close();
            }
            return listEntity;
        }

        /// <summary>/// 获取分页列表SQL
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static string GetDataListSQLBS(string strCondition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // CONVERT with style 20 and char(10) cuts ETD to its yyyy-mm-dd date part, so a value
            // such as 2020-03-05 14:30 is shown as 2020-03-05.
            strSql.Append("SELECT BSNO, OPLB, OPLBNAME, MBLNO, ACCDATE, CUSTOMERNAME, CORPID, CONVERT(char(10), ETD, 20) AS ETD, BSSOURCE, CUSTNO, HBLNO, VESSEL, VOYNO, INPUTBY, CREATETIME, BSSTATUS, SALE, OP, DOC, CUSTSERVICE, PORTLOAD, PORTDISCHARGE, CUSTOMNO,VOUALLNO FROM VW_FEE WITH(NOLOCK) where 1=1 and CORPID='" + (companyid ?? "").Replace("'", "''") + "'");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            // Grouping on every selected column collapses each record's fee lines into one row.
            // The raw ETD column is grouped while its converted form is selected, which SQL Server
            // allows because the expression depends only on the grouped column. The group by comes
            // after the optional condition so that filters apply to individual fee rows before
            // grouping.
            strSql.Append(" group by BSNO, OPLB, OPLBNAME, MBLNO, ACCDATE, CUSTOMERNAME, CORPID, ETD, BSSOURCE, CUSTNO, HBLNO, VESSEL, VOYNO, INPUTBY, CREATETIME, BSSTATUS, SALE, OP, DOC, CUSTSERVICE, PORTLOAD, PORTDISCHARGE, CUSTOMNO,VOUALLNO");
            return strSql.ToString();
        }
        #endregion


        /// <summary>
        /// 获取汇率币种列表
        /// </summary>
        /// <param name="sAndGids"></param>
        /// <returns></returns>
        public static List<MsCwVouchersGl4> GetCodeCurrencyList(string sAndGids, string companyid)
        {
            // The accounting date from BasicDataRefDAL decides which period's rate table entry is
            // read for every currency.
            string acctime = BasicDataRefDAL.GetACCDATE();
            StringBuilder strSql = new StringBuilder();
            // For each non-RMB fee row, the correlated subquery finds the currency's GID in
            // code_currency and takes the first BEGRATE for that accounting date. If no rate row
            // exists, FCYEXRATE is NULL and later maps to an empty string.
            strSql.Append("select CURRENCY,(select top 1 BEGRATE from cw_currency_rate where ACCDATE='" + acctime + "' and LINKGID in (select GID from code_currency where CODENAME=VW_FEE.CURRENCY)) as FCYEXRATE from VW_FEE where CURRENCY<>'RMB'");

            if (!string.IsNullOrEmpty(sAndGids))
            {
                // No separator is added, so the fragment must begin with its own " and ", as in "
                // and GID in ('a','b')".
                strSql.Append(sAndGids);
            }
            else
            {
                // An always-false filter makes an empty selection return an empty list rather than
                // every currency in the view.
                strSql.Append(" and 1<0");
            }

            // Since the rate depends only on CURRENCY, grouping by it yields one row per currency,
            // sorted by code.
            strSql.Append(" group by CURRENCY order by CURRENCY");
            return SetCodeCurrencyData(strSql);
        }

        /// <summary> 获取列表绑定数据</summary>
        /// <param name="strSql">SQL</param>
        /// <returns></returns>
        private static List<MsCwVouchersGl4> SetCodeCurrencyData(StringBuilder strSql)
        {
            List<MsCwVouchersGl4> listEntity = new List<MsCwVouchersGl4>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCwVouchersGl4 item = new MsCwVouchersGl4();
                    // The CURRENCY column is stored in the CURR property of the voucher model, not
                    // under a property of the same name.
                    item.CURR = (dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]));
                    item.FCYEXRATE = (dr["FCYEXRATE"] == null ? "" : Convert.ToString(dr["FCYEXRATE"]));

                    listEntity.Add(item);
                }
                dr.Close();
            }
            return listEntity;
        }

        /// <summary>
        /// 判定是否已经产生了凭证
        /// </summary>
        /// <param name="strGids"></param>
        /// <returns></returns>
        public static DBResult onIsCwVouchers(string strGids)
        {
            DBResult result = new DBResult();
            T_ALL_DA objBase = new T_ALL_DA();

            // Turns a comma-separated id list into quoted SQL literals: "a1,b2" becomes 'a1','b2'.
            // Quotes inside ids are doubled first. Spaces around commas are kept, so " a1, b2"
            // gives 'a1',' b2', which matches no GID with a leading space. A null strGids throws
            // on Trim.
            strGids = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            // A fee counts as vouchered when VOUALLNO is both non-NULL and non-empty. The company
            // filter is not applied here, so only the given GIDs limit the count.
            string strSql = "SELECT count(*) as iNum From VW_FEE WHERE 1=1 and (VOUALLNO<>'' and VOUALLNO is not NULL) and GID in (" + strGids.Trim() + ")";

            // The count comes back as text under the iNum alias and is parsed as an integer.
            int iNum = int.Parse(objBase.GetStrSQL("iNum", strSql));

            result.Success = true;
            result.Message = "";

            // One vouchered fee in the selection is enough to reject the whole batch, with a
            // message asking the user to choose again.
            if (iNum > 0)
            {
                result.Success = false;
                result.Message = "有已经生成凭证的数据，不允许重复生成，请重新选择!";
                return result;
            }

            // Reached only when none of the given fees has a voucher number, so the caller may go
            // on to create vouchers.
            result.Success = true;
            result.Message = "";
            return result;
        }


    }
}

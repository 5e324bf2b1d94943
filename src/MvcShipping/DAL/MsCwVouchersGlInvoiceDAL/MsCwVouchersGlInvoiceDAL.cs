/*
 * Reads invoice records from ch_fee_invoice for listing and turns selected invoices into
 * general-ledger vouchers. The listing path builds a SELECT with lookup subqueries, appends a
 * condition and sort from the caller, and maps each reader row into an entity. Voucher generation
 * starts in onAddCwVouchers. It checks the account-set row in cw_design_gl, claims invoices by
 * writing a generated voucher number into their VOUNO, and then calls getSC. getSC selects the
 * claimed rows again by that number, builds debit lines for receivables and credit lines for
 * income and output tax, and saves a header followed by its lines. If saving fails, it clears
 * VOUNO again so the invoices can be claimed later.
 */
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using CalbeRo.MvcShipping.Models.MsCwVouchersGlInvoiceEntity;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlInvoiceDAL
{
    /// <summary>
    /// Holds only static members and keeps no instance state. Every query opens its own Database
    /// from DatabaseFactory or its own EntityDA.T_ALL_DA helper, so calls share nothing but the
    /// database.
    /// </summary>
    public class MsCwVouchersGlInvoiceDAL
    {
        /// <summary>
        /// 取得列表数据
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsCwVouchersGlInvoiceEntity> GetDataList(string strCondition, string companyid, string sort = null)
        {
            // Builds the invoice list query from the base columns plus display values resolved by
            // subqueries. It filters by the caller's condition and orders by the requested sort,
            // or by currency and newest operate time. SetData then runs the query and maps the
            // rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,INVOICENO,BILLNO,CUSTOMERNAME,ACTUALCUSTOMERNAME,INVOICECUSTNAME,INVOICEMAKETIME,BANK,ACCOUNT,BSNO,VESSELVOYAGE,ETD,POL,POD");
            strSql.Append(" ,FEEITEM,AMOUNT,INVAMOUNT,AMOUNTCAPITAL,OTCURRAMOUNT,CURRENCY,REMARK,APPLICANT,APPLYTIME,OPERATOR,LICENSECODE,TAXCODE,INVOICETYPE,BILLSTATUS");
            strSql.Append(" ,ISNEEDPRINT,ISNEEDFEE,OPERATETIME,MBLNO,EXCHANGERATE,PRINTCAPITAL,PRINTAMOUNT,PRINTTITLE,COMPANYID,VOUCHERNO ");
            strSql.Append(" ,CUSTRATENO,CUSTADDRTEL,CUSTBANK,INVOICECATEGORY,ISDELETE,DELETEOPERATOR,DELETETIME ");
            // The two enum lookups turn the category and type codes into names from tSysEnumValue,
            // with LangId 0 picking the language row. A code with no matching enum value gives
            // NULL, which SetData turns into an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=cm.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97009 and EnumValueID=cm.INVOICETYPE) as INVOICETYPEREF");
            // The lock text is worked out in SQL. BILLSTATUS 1 becomes 已锁定, and any other value,
            // NULL included, falls to the ELSE and becomes 未锁定, so BILLSTATUSREF is never empty.
            strSql.Append(",(case cm.billstatus when 1 then '已锁定' else '未锁定' end) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.OPERATOR) as OPERATORNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.DELETEOPERATOR) as DELOPERATORNAME");
            // NOSTL comes from the database function dbo.GetFeeNoStlByInvNo, which is called once
            // per row with that row's bill number.
            strSql.Append(",dbo.GetFeeNoStlByInvNo(cm.BILLNO) as NOSTL,FEEAMOUNT,VOUNO ");
            // The where 1=1 lets every optional filter be appended with a leading and, without
            // checking whether it is the first one.
            strSql.Append(" FROM ch_fee_invoice cm where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is inserted as raw SQL text after and, so it must be a complete
                // boolean expression over ch_fee_invoice columns; the alias cm is available. A
                // null or empty condition lists every row.
                strSql.Append(" and " + strCondition);
            }
            // Getsortstring turns the caller's sort argument into ORDER BY text. When its result
            // is null or empty, the default order below applies instead.
            string strV = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strV))
            {
                strSql.Append(" order by " + strV);
            }
            else
            {
                // Without a usable sort, rows come grouped by currency, with the most recent
                // operate time first inside each currency.
                strSql.Append(" order by CURRENCY,OPERATETIME DESC");
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Runs the given SELECT and maps every row to an entity, in reader order. The statement
        /// must return every column read below, including NOSTL, FEEAMOUNT and VOUNO, or the reader
        /// indexer throws. Columns read behind a DBNull check keep the entity default when NULL.
        /// Plain Convert.ToString reads turn NULL into an empty string.
        /// </summary>
        private static List<MsCwVouchersGlInvoiceEntity> SetData(StringBuilder strSql)
        {
            List<MsCwVouchersGlInvoiceEntity> listModel = new List<MsCwVouchersGlInvoiceEntity>();

            Database dbase = DatabaseFactory.CreateDatabase();

            // The using block disposes the reader even when a conversion throws partway through.
            // In that case the exception leaves the method, and the rows mapped so far are not
            // returned.
            using (IDataReader rdr = dbase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsCwVouchersGlInvoiceEntity entity = new MsCwVouchersGlInvoiceEntity();
                    entity.GID = Convert.ToString(rdr["GID"]);
                    entity.BILLNO = Convert.ToString(rdr["BILLNO"]);
                    entity.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    entity.ACTUALCUSTOMERNAME = Convert.ToString(rdr["ACTUALCUSTOMERNAME"]);
                    if (rdr["CURRENCY"] != DBNull.Value)
                        entity.CURRENCY = Convert.ToString(rdr["CURRENCY"]);
                    entity.INVOICENO = Convert.ToString(rdr["INVOICENO"]);
                    entity.INVOICECUSTNAME = Convert.ToString(rdr["INVOICECUSTNAME"]);
                    entity.INVOICECATEGORY = Convert.ToString(rdr["INVOICECATEGORY"]);
                    entity.INVOICECATEGORYREF = Convert.ToString(rdr["INVOICECATEGORYREF"]);
                    if (rdr["INVOICETYPE"] != DBNull.Value)
                        entity.INVOICETYPE = Convert.ToInt32(rdr["INVOICETYPE"]);
                    entity.INVOICETYPEREF = Convert.ToString(rdr["INVOICETYPEREF"]);
                    if (rdr["BILLSTATUS"] != DBNull.Value)
                        entity.BILLSTATUS = Convert.ToInt32(rdr["BILLSTATUS"]);
                    entity.BILLSTATUSREF = Convert.ToString(rdr["BILLSTATUSREF"]);
                    entity.BSNO = Convert.ToString(rdr["BSNO"]);
                    entity.MBLNO = Convert.ToString(rdr["MBLNO"]);
                    entity.VESSELVOYAGE = Convert.ToString(rdr["VESSELVOYAGE"]);
                    entity.ETD = Convert.ToString(rdr["ETD"]);
                    entity.POL = Convert.ToString(rdr["POL"]);
                    entity.POD = Convert.ToString(rdr["POD"]);
                    if (rdr["AMOUNT"] != DBNull.Value)
                        entity.AMOUNT = Convert.ToDecimal(rdr["AMOUNT"]);
                    if (rdr["INVAMOUNT"] != DBNull.Value)
                        entity.INVAMOUNT = Convert.ToDecimal(rdr["INVAMOUNT"]);
                    entity.AMOUNTCAPITAL = Convert.ToString(rdr["AMOUNTCAPITAL"]);
                    if (rdr["OTCURRAMOUNT"] != DBNull.Value)
                        entity.OTCURRAMOUNT = Convert.ToDecimal(rdr["OTCURRAMOUNT"]);
                    // Unlike the other nullable numbers, a NULL exchange rate is set to 0 on
                    // purpose rather than left at the entity default.
                    if (rdr["EXCHANGERATE"] != DBNull.Value)
                        entity.EXCHANGERATE = Convert.ToDecimal(rdr["EXCHANGERATE"]);
                    else
                         entity.EXCHANGERATE =0 ;
                    entity.APPLICANT = Convert.ToString(rdr["APPLICANT"]);
                    if (rdr["APPLYTIME"] != DBNull.Value)
                        entity.APPLYTIME = Convert.ToDateTime(rdr["APPLYTIME"]);
                    if (rdr["INVOICEMAKETIME"] != DBNull.Value)
                        entity.INVOICEMAKETIME = Convert.ToDateTime(rdr["INVOICEMAKETIME"]).ToString("yyyy-MM-dd");
                    entity.OPERATOR = Convert.ToString(rdr["OPERATOR"]);
                    entity.OPERATORNAME = Convert.ToString(rdr["OPERATORNAME"]);
                    entity.REMARK = Convert.ToString(rdr["REMARK"]);
                    entity.COMPANYID = Convert.ToString(rdr["COMPANYID"]);
                    entity.CUSTRATENO = Convert.ToString(rdr["CUSTRATENO"]);
                    entity.CUSTADDRTEL = Convert.ToString(rdr["CUSTADDRTEL"]);
                    entity.CUSTBANK = Convert.ToString(rdr["CUSTBANK"]);
                    if (rdr["ISNEEDPRINT"] != DBNull.Value)
                        entity.ISNEEDPRINT = Convert.ToString(rdr["ISNEEDPRINT"]);
                    if (rdr["ISNEEDFEE"] != DBNull.Value)
                        entity.ISNEEDFEE = Convert.ToString(rdr["ISNEEDFEE"]);
                    if (rdr["ISDELETE"] != DBNull.Value)
                        entity.ISDELETE = Convert.ToString(rdr["ISDELETE"]);
                    entity.DELETEOPERATOR = Convert.ToString(rdr["DELETEOPERATOR"]);
                    entity.DELOPERATORNAME = Convert.ToString(rdr["DELOPERATORNAME"]);
                    if (rdr["DELETETIME"] != DBNull.Value)
                        entity.DELETETIME = Convert.ToDateTime(rdr["DELETETIME"]);
                    entity.NOSTL = Convert.ToString(rdr["NOSTL"]);
                    entity.FEEAMOUNT = Convert.ToString(rdr["FEEAMOUNT"]);
                    // Convert.ToString of a DBNull VOUNO gives an empty string, so invoices
                    // without a voucher come back with an empty VOUNO.
                    entity.VOUNO = rdr["VOUNO"] == null ? "" : Convert.ToString(rdr["VOUNO"]);

                    listModel.Add(entity);
                }
                rdr.Close();
            }

            return listModel;
        }

        /// <summary>
        /// Returns the same SELECT text as GetDataList without running it and without any ORDER BY,
        /// so the caller gets the bare filtered statement. The condition follows the same rule: it
        /// is raw text appended after and.
        /// </summary>
        public static string GetDataListSQL(string strCondition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,INVOICENO,BILLNO,CUSTOMERNAME,ACTUALCUSTOMERNAME,INVOICECUSTNAME,INVOICEMAKETIME,BANK,ACCOUNT,BSNO,VESSELVOYAGE,ETD,POL,POD");
            strSql.Append(" ,FEEITEM,AMOUNT,INVAMOUNT,AMOUNTCAPITAL,OTCURRAMOUNT,CURRENCY,REMARK,APPLICANT,APPLYTIME,OPERATOR,LICENSECODE,TAXCODE,INVOICETYPE,BILLSTATUS");
            strSql.Append(" ,ISNEEDPRINT,ISNEEDFEE,OPERATETIME,MBLNO,EXCHANGERATE,PRINTCAPITAL,PRINTAMOUNT,PRINTTITLE,COMPANYID,VOUCHERNO ");
            strSql.Append(" ,CUSTRATENO,CUSTADDRTEL,CUSTBANK,INVOICECATEGORY,ISDELETE,DELETEOPERATOR,DELETETIME ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=cm.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97009 and EnumValueID=cm.INVOICETYPE) as INVOICETYPEREF");
            strSql.Append(",(case cm.billstatus when 1 then '已锁定' else '未锁定' end) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.OPERATOR) as OPERATORNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.DELETEOPERATOR) as DELOPERATORNAME");
            strSql.Append(",dbo.GetFeeNoStlByInvNo(cm.BILLNO) as NOSTL,FEEAMOUNT,VOUNO");
            strSql.Append(" FROM ch_fee_invoice cm where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            return strSql.ToString();
        }
        /// <summary>
        /// Lists each distinct non-RMB currency among the selected invoices, paired with a starting
        /// rate for the current accounting period. strGids is appended word for word after the
        /// WHERE clause, so it has to start with its own and. When strGids is empty, and 1&lt;0 is
        /// appended, so the query returns no rows instead of every foreign currency in the view.
        /// </summary>
        public static List<MsCwVouchersGl4> GetCodeCurrencyList(string strGids, string companyid)
        {
            // The rate subquery matches ACCDATE exactly against this value. If no rate row exists
            // for the period, FCYEXRATE comes back NULL.
            string strACCDATE = BasicDataRefDAL.GetACCDATE();
            StringBuilder strSql = new StringBuilder();
            // For each currency code, the subquery finds the code_currency GIDs with that CODENAME
            // and takes the top 1 BEGRATE linked to them. There is no ORDER BY, so when several
            // rows match, the database decides which one is taken.
            strSql.Append("select CURRENCY,(select top 1 BEGRATE from cw_currency_rate where ACCDATE='" + strACCDATE + "' and LINKGID in (select GID from code_currency where CODENAME=VW_ch_fee_invoice.CURRENCY)) as FCYEXRATE from VW_ch_fee_invoice where CURRENCY<>'RMB'");
            if (!string.IsNullOrEmpty(strGids))
            {
                strSql.Append(strGids);
            }
            else
            {
                strSql.Append(" and 1<0");
            }
            // Grouping by CURRENCY collapses the invoice rows to one line per currency. The rate
            // subquery depends only on the currency, so it gives the same value for every row in a
            // group.
            strSql.Append(" group by CURRENCY order by CURRENCY");
            return SetCodeCurrencyData(strSql);
        }
        /// <summary>
        /// Maps each currency row to an MsCwVouchersGl4 with CURR and FCYEXRATE as text.
        /// Convert.ToString turns a NULL rate into an empty string, and getSC's decimal.Parse would
        /// throw if such an entry reached it through bodyList.
        /// </summary>
        private static List<MsCwVouchersGl4> SetCodeCurrencyData(StringBuilder strSql)
        {
            List<MsCwVouchersGl4> listModel = new List<MsCwVouchersGl4>();

            Database dbase = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = dbase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsCwVouchersGl4 entity = new MsCwVouchersGl4();
                    entity.CURR = rdr["CURRENCY"] == null ? "" : Convert.ToString(rdr["CURRENCY"]);
                    entity.FCYEXRATE = rdr["FCYEXRATE"] == null ? "" : Convert.ToString(rdr["FCYEXRATE"]);
                    listModel.Add(entity);
                }
                rdr.Close();
            }

            return listModel;
        }

        /// <summary>
        /// Checks that none of the given invoices already has a voucher number. The result is
        /// Success false with a message when at least one selected row has a non-empty VOUNO, and
        /// Success true with an empty message otherwise.
        /// </summary>
        public static DBResult onIsCwVouchers(string strGids)
        {

            DBResult result = new DBResult();
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            // Single quotes are doubled first, then each comma becomes ',' and the whole string is
            // wrapped in quotes, so input a,b gives 'a','b'. Only the ends are trimmed: a, b gives
            // 'a',' b', and the second value keeps its leading space when compared with GID.
            strGids = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            //验证是否已经生成凭证的单
            string strSQLCW = @"SELECT count(*) as iNum From VW_ch_fee_invoice WHERE 1=1 and (VOUNO<>'' and VOUNO is not NULL) and GID in (" + strGids.Trim() + ")";
            // count(*) always returns exactly one row. int.Parse expects GetStrSQL to hand back
            // that count as digits.
            int iNumCW = int.Parse(T_ALL_DA.GetStrSQL("iNum", strSQLCW));
            result.Success = true;
            result.Message = "";
            //判断是否有生成凭证的数据,如有，返回出错信息～
            if (iNumCW > 0)
            {
                result.Success = false;
                result.Message = @"有已经生成凭证的数据，不允许重复生成，请重新选择!";
                return result;
            }
            else
            {
                result.Success = true;
                result.Message = "";
                return result;
            }
        }

        /// <summary>
        /// Entry point for voucher generation. It checks the account set, then works in one of two
        /// modes. In merged mode it claims all given invoices under one voucher number and builds
        /// one voucher. Otherwise it claims and builds one voucher per invoice. Only the
        /// configuration checks return Success false; after they pass, the result is always
        /// successful, and Message carries the counts of vouchers generated and failed.
        /// </summary>
        public static DBResult onAddCwVouchers(string strGids, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strSHOWNAME, string companyid)
        {
            Database dbase = DatabaseFactory.CreateDatabase();

            DBResult result = new DBResult();
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            string strSQL = "";
            int iReturnR = 0;
            string strReturnR = "";
            string strShow = @"操作完成！";

            // strAND is the GID filter shared by the claim update and by getSC. It is quoted the
            // same way as in onIsCwVouchers: a,b gives and GID in ('a','b').
            string strAND = " and GID in ('" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "')";

            // The account-set row must name AR, ARFC, MBINCOME, TMFCI and OUTPUTTAX accounts. top
            // 1 without ORDER BY takes any one qualifying row, and that row's values drive every
            // later step, including the whole of getSC.
            strSQL = @"SELECT top 1 * from cw_design_gl where AR<>'' and ARFC<>'' and MBINCOME<>'' and TMFCI<>'' and OUTPUTTAX<>''";
            DataSet ds = T_ALL_DA.GetAllSQL(strSQL);
            // Only a null DataSet counts as a missing account set here. result.Message is still
            // empty, so the returned message is just the prompt to set up the account set.
            if (ds == null)
            {
                result.Success = false;
                result.Message = @"请先设置帐套信息!" + result.Message;
                return result;
            }
            else
            {
                //判断核算项目
                strSQL = @"SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER),[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID]),[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID]) FROM [cw_design_gl_item] ORDER BY [ITEMCODE]";
                // dsDes maps a business type (OPTYPE) to a custom accounting item (ITEMGID,
                // ITEMNAME). It is passed to getSC, where null turns off every item lookup. A null
                // value here also triggers the extra account check below.
                DataSet dsDes = T_ALL_DA.GetAllSQL(strSQL);

                #region 判断外币科目是否设置币别信息
                // Counts, per foreign currency, the unclaimed selected invoices whose currency is
                // not registered under the ARFC account in cw_accitems_currency. GROUP BY gives
                // one row per missing currency. An empty or 0 result means nothing is missing. Any
                // other value stops generation with a message naming the ARFC account.
                strSQL = @"SELECT count(CURRENCY) as inum From VW_ch_fee_invoice WHERE 1=1 and (VOUNO='' OR VOUNO is NULL)" + strAND + " and CURRENCY<>'RMB' and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "')) GROUP BY CURRENCY ORDER BY CURRENCY";
                string strARFC = T_ALL_DA.GetStrSQL("inum", strSQL);
                if (strARFC != "" && strARFC != "0")
                {
                    result.Success = false;
                    result.Message = @"请先设置应收账款外币科目(" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + @")的币别信息!" + result.Message;
                    return result;
                }
                #endregion

                // With no item mappings, none of the posting accounts may require custom item
                // accounting. If any of AR, ARFC, MBINCOME, TMFCI, OUTPUTTAX or INPUTTAX has
                // ISITEMACC=1, generation stops. INPUTTAX is read from the same row even though
                // the account-set query does not require it to be non-empty.
                if (dsDes == null)
                {
                    #region 判断科目设置时否匹配核算项目
                    strSQL = @"SELECT COUNT(*) as inum from cw_accitems_gl where ISITEMACC=1 and ACCID in ('" + ds.Tables[0].Rows[0]["AR"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["TMFCI"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["OUTPUTTAX"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["INPUTTAX"].ToString().Trim() + "')";
                    string strInum = T_ALL_DA.GetStrSQL("inum", strSQL);
                    if (strInum != "" && strInum != "0")
                    {
                        result.Success = false;
                        result.Message = @"请先设置帐套信息中的核算项目匹配设置!" + result.Message;
                        return result;
                    }
                    #endregion
                }

                // strGid holds the single GIDs with empty entries removed, so a,,b counts as two.
                // That count feeds the summary messages in both modes.
                string[] strGid = strGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                #region 是否并账
                // ISCTGCIC True selects merged mode, in which every selected invoice shares one
                // voucher number and one voucher. Any other text, including False or an empty
                // value, builds one voucher per invoice.
                if (ds.Tables[0].Rows[0]["ISCTGCIC"].ToString().Trim() == "True")
                {
                    string strACCDATE = BasicDataRefDAL.GetACCDATE();
                    // The requested period is the first seven characters of VOUDATE, which assumes
                    // a yyyy-MM prefix. If that month is earlier than the open month from
                    // GetACCDATE, the open month is used instead. For example, a VOUDATE in month
                    // 02 with open month 03 of the same year asks GetCwVOUNO for a month-03
                    // number.
                    string strACCPERD = headData.VOUDATE.Substring(0, 7);
                    if (DateTime.Parse(strACCPERD + "-01") < DateTime.Parse(strACCDATE + "-01"))
                    {
                        strACCPERD = strACCDATE;
                    }
                    string strWORD = ds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                    // GetCwVOUNO returns a string whose parts are separated by ~. Only part 3,
                    // counting from zero, is used as the sequence. Because empty entries are
                    // removed, the result needs at least four non-empty parts or the index throws.
                    string strCFVOUNO = MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(strWORD, strACCPERD, true);
                    string strVOUALLNO = strCFVOUNO.Trim();
                    string[] strCFVOUNO1 = strVOUALLNO.Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                    string strVOUNO = strCFVOUNO1[3].ToString().Trim();
                    // The year and month in the voucher number come from VOUDATE itself, not from
                    // the possibly adjusted strACCPERD. The month is padded to two digits, so
                    // month 3 becomes 03.
                    string strMonth = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                    if (strMonth.ToString().Length == 1)
                    {
                        strMonth = "0" + strMonth.ToString();
                    }
                    // strCF is 记 followed by the four-digit year, the two-digit month and the
                    // sequence part. For example, month 03 with sequence 0015 ends in 030015.
                    // getSC later reads the sequence back from character 7 and replaces 记 with the
                    // voucher word.
                    string strCF = "记" + DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString() + strMonth + strVOUNO;
                    // Running the duplicate check again stops merged mode when any selected
                    // invoice already has a voucher. Its message becomes the final Message, but
                    // Success is set back to true at the end of the method.
                    result = MsCwVouchersGlInvoiceDAL.onIsCwVouchers(strGids);
                    if (!result.Success)
                    {
                        strShow = result.Message;
                    }
                    else
                    {
                        // The claim writes strCF into VOUNO only for selected rows that still have
                        // no voucher, and only when no other invoice already holds that exact
                        // number; otherwise zero rows change. getSC uses the stamped VOUNO to
                        // select these rows again.
                        strSQL = "update ch_fee_invoice set VOUNO='" + strCF + "' where 1=1" + strAND + " and (VOUNO='' OR VOUNO is NULL) and '" + strCF + "' NOT in (select VOUNO from ch_fee_invoice where VOUNO<>'' and VOUNO is not NULL)";
                        iReturnR = dbase.ExecuteNonQuery(CommandType.Text, strSQL);
                        bool blSave = T_ALL_DA.GetExecuteSqlCommand(strSQL);
                        // A non-zero row count means at least one invoice was claimed. Zero,
                        // because the number is already in use or every row already has a voucher,
                        // reports one failed voucher without calling getSC.
                        if (iReturnR != 0)
                        {
                            // getSC returns 1 on success and -2 or -3 on failure, and on failure
                            // it clears the claimed VOUNO itself. strReturnR starts empty, so
                            // after one call it reads ,1 or ,-2. The minus sign then sits at index
                            // 1, which the > 0 test detects.
                            iReturnR = getSC(ds, dsDes, strAND.Trim(), headData, bodyList, strUserID, companyid, strCF);
                            strReturnR = strReturnR + "," + iReturnR.ToString();
                            if (strReturnR.IndexOf("-") > 0)
                            {
                                // Merged mode counts one voucher however many invoices were
                                // selected, so the message always says 0 or 1 voucher generated.
                                strShow = "共" + strGid.Length.ToString() + "票发票单，生成0条凭证，失败1条凭证！";
                            }
                            else
                            {
                                strShow = "共" + strGid.Length.ToString() + "票发票单，生成1条凭证，失败0条凭证！";
                            }
                        }
                        else
                        {
                            strShow = "共" + strGid.Length.ToString() + "票发票单，生成0条凭证，失败1条凭证！";
                        }
                    }
                }
                else
                {
                    // Per-invoice mode gives each GID its own filter, its own voucher number and
                    // its own getSC call. iSaveCount counts the calls judged successful.
                    int iSaveCount = 0;
                    if (strGid.Length > 0)
                    {
                        for (int i = 0; i < strGid.Length; i++)
                        {
                            // strAND is narrowed to one quoted GID for this pass, for example and
                            // GID in ('a'). The multi-GID filter built earlier plays no further
                            // part in this branch.
                            strAND = " and GID in ('" + strGid[i].ToString().Trim().Replace("'", "''") + "')";
                            // The accounting date and a new voucher number are fetched inside the
                            // loop, so each invoice draws its own number from GetCwVOUNO under the
                            // same period rule as merged mode.
                            string strACCDATE = BasicDataRefDAL.GetACCDATE();
                            string strACCPERD = headData.VOUDATE.Substring(0, 7);
                            if (DateTime.Parse(strACCPERD + "-01") < DateTime.Parse(strACCDATE + "-01"))
                            {
                                strACCPERD = strACCDATE;
                            }
                            string strWORD = ds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                            string strCFVOUNO = MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(strWORD, strACCPERD, true);

                            string strVOUALLNO = strCFVOUNO.Trim();
                            string[] strCFVOUNO1 = strVOUALLNO.Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                            string strVOUNO = strCFVOUNO1[3].ToString().Trim();
                            string strMonth = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                            if (strMonth.ToString().Length == 1)
                            {
                                strMonth = "0" + strMonth.ToString();
                            }
                            string strCF = "记" + DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString() + strMonth + strVOUNO;
                            // Uses the same claim rule as merged mode, limited to one invoice.
                            // Zero rows changed means this invoice already has a voucher or the
                            // number is taken, and then getSC is skipped for it.
                            strSQL = "update ch_fee_invoice set VOUNO='" + strCF + "' where 1=1" + strAND + " and (VOUNO='' OR VOUNO is NULL) and '" + strCF + "' NOT in (select VOUNO from ch_fee_invoice where VOUNO<>'' and VOUNO is not NULL)";
                            iReturnR = dbase.ExecuteNonQuery(CommandType.Text, strSQL);
                            if (iReturnR != 0)
                            {
                                iReturnR = getSC(ds, dsDes, strAND, headData, bodyList, strUserID, companyid, strCF);
                                strReturnR = strReturnR + "," + iReturnR.ToString();
                                // strReturnR builds up every result of the loop, for example ,1,1.
                                // The test searches the whole built-up text for a minus sign, so
                                // ,1,1 counts this invoice, while any earlier negative code in the
                                // text stops the count.
                                if (strReturnR.IndexOf("-") < 0)
                                {
                                    iSaveCount += 1;
                                }
                            }
                            else
                            {
                                strShow = @"有已经生成凭证的数据，不允许重复生成，请重新选择!";
                            }
                        }
                    }
                    // The summary replaces any earlier message and counts failures as total GIDs
                    // minus saved ones. For example, three GIDs with two saves gives
                    // 共3票发票单，生成2条凭证，失败1条凭证！.
                    strShow = "共" + strGid.Length.ToString() + "票发票单，生成" + iSaveCount + "条凭证，失败" + (strGid.Length - iSaveCount) + "条凭证！";
                }
                // Once the configuration checks have passed, the result is always successful; how
                // each voucher fared appears only in the message text.
                result.Success = true;
                result.Message = strShow;
                return result;
                #endregion
            }
        }
        /// <summary>
        /// Builds and saves one voucher for the invoices whose VOUNO equals cfVOUALLNO and that
        /// match sAndGids. It loads the posting accounts and assembles up to six queries:
        /// receivable, income and tax, each split into RMB and foreign. It turns every result row
        /// into a voucher line, then saves a header followed by the lines. It returns 1 on success,
        /// -2 when a save fails and -3 when neither receivable query gave a DataSet; both failures
        /// clear VOUNO on those invoices first.
        /// </summary>
        protected static int getSC(DataSet dsCwDesign, DataSet dsCwDesignItem, string sAndGids, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strCompanyID, string cfVOUALLNO)
        {
            DBResult d;

            string strSQL_Gid = "";
            string strSQL_BS = "";
            string strExplan = "";
            // strCurrOld ends up holding the currency of the last foreign-currency line added, or
            // stays RMB when there is none. It becomes the header's FCY.
            string strCurrOld = "RMB";
            // money_Rate follows the most recent receivable line: 1 for an RMB line, or the row's
            // EXCHANGERATE for a foreign one.
            decimal money_Rate = 0.00M;
            decimal money_hj_cmb = 0.00M;
            decimal money_HJ_F2b = 0.00M;
            decimal money_HJ_TFB = 0.00M;
            decimal money_HJ_ZMB = 0.00M;
            decimal money_HJ_ZFB = 0.00M;

            // TVW is the account set's voucher word. It goes to the header as VKNO and replaces 记
            // in VOUALLNO.
            string strTVW = dsCwDesign.Tables[0].Rows[0]["TVW"].ToString().Trim();
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            //应收款
            string strACCDATE = BasicDataRefDAL.GetACCDATE();
            // Each posting account is read from cw_accitems_gl for the year given by the first
            // four characters of the accounting date. Every one of these DataSets needs a row,
            // because Rows[0] is read later without a check.
            strSQL_BS = @"SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
            DataSet dsAR= T_ALL_DA.GetAllSQL(strSQL_BS);
            //应收款外币
            strSQL_BS = @"SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "'";
            DataSet dsARFC = T_ALL_DA.GetAllSQL(strSQL_BS);
            //免税确认收入
            strSQL_BS = @"SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() + "'";
            // dsTMFCI holds the MBINCOME account and dsDACCID holds the TMFCI account. RMB income
            // lines take their metadata from dsTMFCI and foreign income lines from dsDACCID,
            // matching the ACCID each of them posts to.
            DataSet dsTMFCI = T_ALL_DA.GetAllSQL(strSQL_BS);
            //标准确认收入
            strSQL_BS = @"SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim() + "'";
            DataSet dsDACCID = T_ALL_DA.GetAllSQL(strSQL_BS);
            //销项税
            strSQL_BS = @"SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["OUTPUTTAX"].ToString().Trim() + "'";
            DataSet dsTAX = T_ALL_DA.GetAllSQL(strSQL_BS);

            // strExplan2 lists the summary columns added to the receivable queries, so every
            // receivable line can show customer, invoice number and bill number as configured. The
            // same columns also serve as ORDER BY keys.
            string strExplan2 = "";
            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
            {
                strExplan2 += ",CUSTOMERNAME";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
            {
                strExplan2 += ",INVOICENO";
            }
            if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
            {
                strExplan2 += ",MBLNO";
            }
            string strExplan3 = "";
            // strExplan3 carries the same columns for the income and tax queries, but only when
            // ISMBINCOME is False. Otherwise those queries group without the summary columns,
            // which gives fewer, combined credit lines.
            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
            {
                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                {
                    strExplan3 += ",CUSTOMERNAME";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                {
                    strExplan3 += ",INVOICENO";
                }
                if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                {
                    strExplan3 += ",MBLNO";
                }
            }
            // strSQL_Gid becomes the new voucher's ORDNO and is shared by the header and every
            // line.
            strSQL_Gid = getGid();
            List<MsCwVouitemsGl> cwVouitemsGlList = new List<MsCwVouitemsGl>();
            #region GET记录
            //应收款
            string strSQLMB = "";
            //应收款外币
            string strSQLZMB = "";
            //收入
            string strSQLFB = "";
            //收入外币
            string strSQLZFB = "";
            //销项税
            string strSQLSE = "";
            //销项税外币
            string strSQLZSE = "";
            // ISRATE True converts every row at the invoice's stored EXCHANGERATE. The other
            // branch converts through a CASE expression built from bodyList, where listed
            // currencies take the given rate and all others keep EXCHANGERATE.
            if (headData.ISRATE)
            {
                // When AR and ARFC name the same account, all receivables go to that one account.
                // Its ISFCY flag then decides whether RMB and foreign rows get separate queries.
                if (dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim())
                {
                    #region (A-A)
                    // strExplan collects the auxiliary columns the posting account requires:
                    // customer, salesperson, department and business type. It is rebuilt from
                    // empty before each query, so one account's settings never carry over into
                    // another account's query.
                    strExplan = "";

                    //相关核算
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            // CUSTOMERNAME is added only when strExplan2 does not already contain
                            // it, so the column is never selected or ordered twice.
                            if (strExplan2.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        // OPLBNAME is fetched only when item mappings exist, because the line
                        // builder compares it with OPTYPE only in that case.
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    if (dsAR.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {

                        // Receivable rows are not grouped, so each invoice row gives one line. je
                        // is the amount in the invoice currency, and hj is the amount times
                        // EXCHANGERATE rounded to two decimals: 100.00 at 7.1234 gives 712.34.
                        strSQLMB = @"SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY='RMB'";
                        strSQLMB = strSQLMB + " ORDER BY CURRENCY" + strExplan2 + strExplan;
                        strSQLZMB = @"SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY<>'RMB'";
                        strSQLZMB = strSQLZMB + " ORDER BY CURRENCY" + strExplan2 + strExplan;
                    }
                    else
                    {

                        // Without ISFCY, every invoice row, RMB or foreign, becomes an RMB debit
                        // on AR at its own rate. strSQLZMB stays empty, so the foreign receivable
                        // query never runs.
                        strSQLMB = @"SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + "";
                        strSQLMB = strSQLMB + " ORDER BY VOUNO" + strExplan2 + strExplan;

                    }
                    #endregion
                }
                else
                {
                    #region (A-A外)

        
                    // With separate accounts, RMB rows debit AR using AR's auxiliary settings and
                    // foreign rows debit ARFC using ARFC's, each query with its own strExplan.
                    strExplan = "";

                    //相关核算
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan2.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    strSQLMB = @"SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY='RMB'";
                    strSQLMB = strSQLMB + " ORDER BY VOUNO" + strExplan2 + strExplan;


                    strExplan = "";
                    //相关核算
                    if (dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan2.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    // The foreign query also returns EXCHANGERATE and CURRENCY, so the line
                    // builder can record the original amount, the currency and the rate.
                    strSQLZMB = @"SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY<>'RMB'";
                    strSQLZMB = strSQLZMB + " ORDER BY CURRENCY" + strExplan2 + strExplan;

                    #endregion
                }

                // When MBINCOME and TMFCI are the same account, that account's ISFCY flag decides
                // whether RMB and foreign income are split.
                if (dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim())
                {
                    #region (收入科目 == 收税科目 直接生成一笔)

                    strExplan = "";

                    //相关核算
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            // Income and tax queries check strExplan3 instead of strExplan2,
                            // because their select lists start with strExplan3.
                            if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    if (dsTMFCI.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {

                        // Income is grouped. je is total amount minus total tax in the invoice
                        // currency. hj subtracts per-row rounded converted tax from per-row
                        // rounded converted amount: AMOUNT 106 and TAX 6 at rate 1 give je 100 and
                        // hj 100. Grouping by CURRENCY and EXCHANGERATE gives one line per
                        // currency and rate.
                        strSQLFB = @"SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                        strSQLFB = strSQLFB + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                        strSQLFB = strSQLFB + " ORDER BY CURRENCY" + strExplan3 + strExplan;

                        strSQLZFB = @"SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                        strSQLZFB = strSQLZFB + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                        strSQLZFB = strSQLZFB + " ORDER BY CURRENCY" + strExplan3 + strExplan;
                    }
                    else
                    {

                        // Every selected row shares the same VOUNO, so grouping by VOUNO collapses
                        // everything into one income line per set of summary and auxiliary values,
                        // with all currencies together.
                        strSQLFB = @"SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + "";
                        strSQLFB = strSQLFB + " group BY VOUNO" + strExplan3 + strExplan;
                        strSQLFB = strSQLFB + " ORDER BY VOUNO" + strExplan3 + strExplan;

                    }
                    #endregion
                }
                else
                {
                    #region (收入科目 != 收税科目 分开生成,不同币种，分开生成)

                    // With different accounts, RMB income goes to MBINCOME and foreign income goes
                    // to TMFCI, grouped by currency and rate. Each query uses its own account's
                    // auxiliary settings.
                    strExplan = "";

                    //相关核算
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }
                    // RMB income here is grouped by VOUNO rather than by currency, since every row
                    // in it already has currency RMB.
                    strSQLFB = @"SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    strSQLFB = strSQLFB + " group BY VOUNO" + strExplan3 + strExplan;
                    strSQLFB = strSQLFB + " ORDER BY VOUNO" + strExplan3 + strExplan;


                    strExplan = "";

                    //相关核算

                    if (dsDACCID.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsDACCID.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsDACCID.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsDACCID.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }
                    strSQLZFB = @"SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    strSQLZFB = strSQLZFB + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                    strSQLZFB = strSQLZFB + " ORDER BY CURRENCY" + strExplan3 + strExplan;
                    #endregion
                }

                // Tax uses the OUTPUTTAX account's own auxiliary settings, again checked against
                // strExplan3.
                strExplan = "";

                //相关核算
                if (dsTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                    {
                        strExplan += ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                    }
                }
                if (dsTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    strExplan += ",SALE";
                }
                if (dsTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    strExplan += ",DEPTGID";
                }
                if (dsTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        strExplan += ",OPLBNAME";
                    }
                }


                if (dsTAX.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {

                    // Tax queries skip rows with TAX=0, so invoices without tax add no tax lines.
                    // je is total tax and hj is the sum of per-row rounded converted tax.
                    strSQLSE = @"SELECT EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    strSQLSE = strSQLSE + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;

                    strSQLSE = strSQLSE + " ORDER BY CURRENCY" + strExplan3 + strExplan;


                    strSQLZSE = @"SELECT EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    strSQLZSE = strSQLZSE + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                    strSQLZSE = strSQLZSE + " ORDER BY CURRENCY" + strExplan3 + strExplan;
                }
                else
                {

                    strSQLSE = @"SELECT SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + "";
                    strSQLSE = strSQLSE + " group BY VOUNO" + strExplan3 + strExplan;
                    strSQLSE = strSQLSE + " ORDER BY VOUNO" + strExplan3 + strExplan;

                }

            }
            else
            {
                #region 合并设置
                // strRateToSQL becomes the WHEN part of a CASE that maps each bodyList currency to
                // its given rate; CURR USD with FCYEXRATE 7.1 gives WHEN CURRENCY='USD' THEN 7.1.
                // Parsing uses the invariant culture, so a rate must use a dot as its decimal
                // separator. A non-numeric rate makes decimal.Parse throw FormatException.
                string strRateToSQL = "";
                if (bodyList != null)
                {
                    if (bodyList.Count > 0)
                    {
                        for (int item1 = 0; item1 < bodyList.Count; item1++)
                        {
                            decimal rateValue = decimal.Parse(bodyList[item1].FCYEXRATE.ToString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                            // Quotes in the currency code are doubled so the literal stays whole.
                            // The rate is written back with the invariant culture, so the SQL
                            // always sees a dot as the decimal separator.
                            strRateToSQL += " WHEN CURRENCY='" + bodyList[item1].CURR.ToString().Trim().Replace("'", "''") + "' THEN " + rateValue.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                // With no rates, the placeholder WHEN 1=0 keeps the CASE complete while always
                // falling through to ELSE EXCHANGERATE.
                if (strRateToSQL == "")
                    strRateToSQL = " WHEN 1=0 THEN EXCHANGERATE";
                // Uses the same account-selection rules as the stored-rate branch. The only
                // difference is which queries replace EXCHANGERATE with the CASE rate.
                if (dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim())
                {
                    strExplan = "";

                    //相关核算
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan2.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    if (dsAR.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {

                        strSQLMB = @"SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY='RMB'";
                        strSQLMB = strSQLMB + " ORDER BY CURRENCY" + strExplan2 + strExplan;


                        // The CASE appears both in the returned EXCHANGERATE and inside hj, so the
                        // rate recorded on the line matches the rate used for the converted
                        // amount.
                        strSQLZMB = "SELECT (CASE" + strRateToSQL + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY<>'RMB'";
                        strSQLZMB = strSQLZMB + " ORDER BY CURRENCY" + strExplan2 + strExplan;
                    }
                    else
                    {

                        // On the single-account path without ISFCY, every row, RMB included, goes
                        // through the CASE. A currency missing from bodyList keeps its
                        // EXCHANGERATE.
                        strSQLMB = "SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + "";
                        strSQLMB = strSQLMB + " ORDER BY VOUNO" + strExplan2 + strExplan;

                    }
                }
                else
                {
                    strExplan = "";

                    //相关核算
                    if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan2.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    // RMB receivables on the separate-account path keep EXCHANGERATE; only the
                    // foreign query below uses the bodyList rates.
                    strSQLMB = @"SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    strSQLMB = strSQLMB + " ORDER BY VOUNO" + strExplan2 + strExplan;


                    strExplan = "";

                    //相关核算
                    if (dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan2.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    strSQLZMB = "SELECT (CASE" + strRateToSQL + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))) AS hj " + strExplan2 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + @" and CURRENCY<>'RMB'";
                    strSQLZMB = strSQLZMB + " ORDER BY CURRENCY" + strExplan2 + strExplan;
                }

                // Income follows the same split as the stored-rate branch. Only the foreign query,
                // or the combined one without ISFCY, converts with the CASE rate.
                if (dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim())
                {
                    strExplan = "";

                    //相关核算
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }

                    if (dsTMFCI.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {

                        strSQLFB = @"SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                        strSQLFB = strSQLFB + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                        strSQLFB = strSQLFB + " ORDER BY CURRENCY" + strExplan3 + strExplan;

                        // Foreign income is grouped by the stored CURRENCY and EXCHANGERATE but
                        // converted with the CASE rate. Invoices in one currency with different
                        // stored rates therefore give separate lines, even though they convert at
                        // the same given rate.
                        strSQLZFB = "SELECT (CASE" + strRateToSQL + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))))-SUM(Convert(decimal(18,2),(TAX*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                        strSQLZFB = strSQLZFB + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                        strSQLZFB = strSQLZFB + " ORDER BY CURRENCY" + strExplan3 + strExplan;
                    }
                    else
                    {

                        strSQLFB = "SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))))-SUM(Convert(decimal(18,2),(TAX*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + "";
                        strSQLFB = strSQLFB + " group BY VOUNO" + strExplan3 + strExplan;
                        strSQLFB = strSQLFB + " ORDER BY VOUNO" + strExplan3 + strExplan;

                    }
                }
                else
                {
                    strExplan = "";

                    //相关核算
                    if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }
                    strSQLFB = @"SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    strSQLFB = strSQLFB + " group BY VOUNO" + strExplan3 + strExplan;
                    strSQLFB = strSQLFB + " ORDER BY VOUNO" + strExplan3 + strExplan;


                    strExplan = "";

                    //相关核算
                    if (dsDACCID.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                            {
                                strExplan += ",CUSTOMERNAME";
                            }
                        }
                    }
                    if (dsDACCID.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",SALE";
                    }
                    if (dsDACCID.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        strExplan += ",DEPTGID";
                    }
                    if (dsDACCID.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            strExplan += ",OPLBNAME";
                        }
                    }
                    strSQLZFB = "SELECT (CASE" + strRateToSQL + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))))-SUM(Convert(decimal(18,2),(TAX*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END))))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    strSQLZFB = strSQLZFB + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                    strSQLZFB = strSQLZFB + " ORDER BY CURRENCY" + strExplan3 + strExplan;
                }

                strExplan = "";

                //相关核算
                if (dsTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                    {
                        strExplan += ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (strExplan3.IndexOf("CUSTOMERNAME") < 0)
                        {
                            strExplan += ",CUSTOMERNAME";
                        }
                    }
                }
                if (dsTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    strExplan += ",SALE";
                }
                if (dsTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    strExplan += ",DEPTGID";
                }
                if (dsTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        strExplan += ",OPLBNAME";
                    }
                }


                if (dsTAX.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {

                    // RMB tax keeps the stored rate in both branches; only the foreign tax query
                    // uses the CASE rate.
                    strSQLSE = @"SELECT EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    strSQLSE = strSQLSE + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;

                    strSQLSE = strSQLSE + " ORDER BY CURRENCY" + strExplan3 + strExplan;

                    strSQLZSE = "SELECT (CASE" + strRateToSQL + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    strSQLZSE = strSQLZSE + " group BY CURRENCY,EXCHANGERATE" + strExplan3 + strExplan;
                    strSQLZSE = strSQLZSE + " ORDER BY CURRENCY" + strExplan3 + strExplan;
                }
                else
                {

                    // Without ISFCY, the single tax query applies the CASE rate to every row with
                    // non-zero tax.
                    strSQLSE = @"SELECT SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*(CASE" + strRateToSQL + " ELSE EXCHANGERATE END)))) AS hj " + strExplan3 + strExplan + " From VW_ch_fee_invoice WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + "";
                    strSQLSE = strSQLSE + " group BY VOUNO" + strExplan3 + strExplan;
                    strSQLSE = strSQLSE + " ORDER BY VOUNO" + strExplan3 + strExplan;

                }
                #endregion
            }
            #endregion

            // The three RMB-side queries always run. The foreign queries run only when their text
            // was built; otherwise their DataSet stays null and the matching loop is skipped.
            DataSet dsMB = T_ALL_DA.GetAllSQL(strSQLMB);
            DataSet dsZMB = null;
            if (strSQLZMB.Trim() != "")
            {
                dsZMB = T_ALL_DA.GetAllSQL(strSQLZMB);
            }
            DataSet dsFB = T_ALL_DA.GetAllSQL(strSQLFB);
            DataSet dsZFB = null;
            if (strSQLZFB.Trim() != "")
            {
                dsZFB = T_ALL_DA.GetAllSQL(strSQLZFB);
            }
            DataSet dsSE = T_ALL_DA.GetAllSQL(strSQLSE);
            DataSet dsACCT = null;
            if (strSQLZSE.Trim() != "")
            {
                dsACCT = T_ALL_DA.GetAllSQL(strSQLZSE);
            }
            string strSql_SHOWNAME = "";
            // When both receivable results are missing, control goes to the -3 path at the end,
            // which frees the claimed invoices. A receivable DataSet with zero rows still goes on
            // to build a voucher.
            if (dsMB != null || dsZMB != null)
            {
                if (dsMB != null)
                {
                    // Each RMB receivable row becomes a debit line on AR. AMTDR is hj, the foreign
                    // amounts are zero, and hj is added to the debit total.
                    for (int i = 0; i < dsMB.Tables[0].Rows.Count; i++)
                    {
                        // The summary joins the configured fields, each with a leading space, in
                        // the order customer, invoice number, bill number; customer X and invoice
                        // Y give the text " X Y".
                        strSql_SHOWNAME = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                        {
                            strSql_SHOWNAME += " " + dsMB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                        {
                            strSql_SHOWNAME += " " + dsMB.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            strSql_SHOWNAME += " " + dsMB.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        MsCwVouitemsGl cwvouitemsGl = new MsCwVouitemsGl();
                        cwvouitemsGl.ORDNO = strSQL_Gid.Trim();
                        // ITEMNO stays 0 while lines are built; the save loop numbers them from 1
                        // in list order.
                        cwvouitemsGl.ITEMNO = 0;// 分录行号
                        cwvouitemsGl.PACCID = "";// 上级科目GID
                        cwvouitemsGl.PROPERTY = 0;// 科目属性（0非末级科目、1末级科目）
                        cwvouitemsGl.GRADE = 0;// 科目级数
                        money_hj_cmb += decimal.Parse(dsMB.Tables[0].Rows[i]["hj"].ToString().Trim());
                        cwvouitemsGl.ACCID = dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim();

                        cwvouitemsGl.AMTDR = decimal.Parse(dsMB.Tables[0].Rows[i]["hj"].ToString().Trim());// 借方金额
                        cwvouitemsGl.AMTCR = new decimal(0.00);// 贷方金额
                        cwvouitemsGl.ISFCY = false;// 是否外币账
                        cwvouitemsGl.FCYNO = "RMB";// 外币币别
                        cwvouitemsGl.FCYDR = new decimal(0.00);// 借方外币金额
                        cwvouitemsGl.FCYCR = new decimal(0.00);// 贷方外币金额
                        money_HJ_ZMB += decimal.Parse(dsMB.Tables[0].Rows[i]["hj"].ToString().Trim());

                        cwvouitemsGl.ACCNAME = dsAR.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();//科目名称

                        // bool.Parse needs the account flags to read True or False in any case. An
                        // empty value in the account row throws FormatException.
                        cwvouitemsGl.ISDEPTACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());//部门核算
                        cwvouitemsGl.ISEMPLACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());//职员核算
                        cwvouitemsGl.ISCORPACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());//往来单位核算
                        cwvouitemsGl.ISITEMACC = bool.Parse(dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());//自定义核算
                        // The line's DC follows the account's normal balance side: 借 maps to D,
                        // and anything else, an empty value included, maps to C. The debit or
                        // credit amount is set separately.
                        if (dsAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwvouitemsGl.DC = "D";//借贷方向
                        }
                        else
                        {
                            cwvouitemsGl.DC = "C";
                        }
                        // strCoreName2 collects the names of the auxiliary values, each prefixed
                        // with ▁, and is appended to the account's full name to form ACCALL.
                        string strCoreName2 = "";
                        cwvouitemsGl.CORPID = "";
                        cwvouitemsGl.CUSTOMERNAME = "";
                        if (dsAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.CORPID = "";// 往来单位GID
                            cwvouitemsGl.CUSTOMERNAME = dsMB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            strCoreName2 += "▁" + cwvouitemsGl.CUSTOMERNAME;
                        }
                        if (dsAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.SALE = dsMB.Tables[0].Rows[i]["SALE"].ToString().Trim();// 职员GID
                            strCoreName2 += "▁" + cwvouitemsGl.SALE;
                        }
                        if (dsAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.DEPTGID = dsMB.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();// 部门GID
                            strCoreName2 += "▁" + dsMB.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ITEMGID = "";//自定义核算GID
                            #region 自定义科目
                            if (dsCwDesignItem != null)
                            {
                                // Every mapping whose OPTYPE equals the row's OPLBNAME is applied
                                // in turn. With duplicate OPTYPE rows, the last match sets
                                // ITEMGID, while every matching ITEMNAME is appended to the name.
                                for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                {
                                    if (dsMB.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                    {
                                        cwvouitemsGl.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                        strCoreName2 += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                            #endregion
                        }
                        // setCAGA receives the parent account GID and this account's name, and its
                        // result forms the front part of ACCALL.
                        cwvouitemsGl.ACCALL = BasicDataRefDAL.setCAGA(dsAR.Tables[0].Rows[0]["PACCGID"].ToString(), cwvouitemsGl.ACCNAME.ToString().Trim()) + strCoreName2;//科目全称
                        cwvouitemsGl.EXPLAN = strSql_SHOWNAME;//摘要
                        // RMB receivable lines always carry rate 1, whatever the row's
                        // EXCHANGERATE, because AMTDR already holds the converted hj.
                        cwvouitemsGl.FCYEXRATE = 1;//外币汇率
                        money_Rate = 1;
                        cwvouitemsGl.BLNO = "";
                        // BLNO is filled from MBLNO only when ISMBLNO is True; otherwise it stays
                        // empty.
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.BLNO = dsMB.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        // ISVBM True marks the line as not system-generated (ISSYS false). Any
                        // other value marks it system-generated.
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ISSYS = false;//是否系统生成
                        }
                        else
                        {
                            cwvouitemsGl.ISSYS = true;//是否系统生成
                        }
                        cwvouitemsGl.QTYUNIT = "";// 数量单位
                        cwvouitemsGl.QTYDR = 0;// 借方数量
                        cwvouitemsGl.QTYCR = 0;// 贷方数量
                        cwvouitemsGl.DEPTID = "";// 部门GID
                        cwvouitemsGl.EMPLID = "";// 职员GID
                        cwvouitemsGl.PITEMID = 0;// 上级自定义核算项目
                        cwvouitemsGl.ITEMID = "";// 自定义核算GID

                        cwvouitemsGl.FIELD1 = "";
                        cwvouitemsGl.FIELD2 = "";
                        cwvouitemsGl.FIELD3 = "";
                        cwvouitemsGl.FIELD4 = "";
                        cwvouitemsGl.FIELD5 = "";
                        cwvouitemsGl.FIELD6 = "";
                        cwvouitemsGl.FIELD7 = "";
                        cwvouitemsGl.FIELD8 = "";
                        cwvouitemsGl.FIELD9 = "";
                        cwvouitemsGl.FIELD10 = "";
                        cwvouitemsGl.FSETTLCODE = "";//账户类型
                        cwvouitemsGl.FSETTLENO = "";//账户
                        cwvouitemsGl.MODIFIEDUSER = strUserID;
                        cwVouitemsGlList.Add(cwvouitemsGl);
                    }
                }
                if (dsZMB != null)
                {
                    // Foreign receivable rows debit ARFC. AMTDR is the converted hj, FCYDR is the
                    // original je, FCYNO is the currency and FCYEXRATE is the row's rate: je
                    // 100.00 at 7.1234 gives AMTDR 712.34 and FCYDR 100.00. ISFCY is still set to
                    // false on these lines.
                    for (int i = 0; i < dsZMB.Tables[0].Rows.Count; i++)
                    {
                        strSql_SHOWNAME = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                        {
                            strSql_SHOWNAME += " " + dsZMB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                        {
                            strSql_SHOWNAME += " " + dsZMB.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            strSql_SHOWNAME += " " + dsZMB.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        MsCwVouitemsGl cwvouitemsGl = new MsCwVouitemsGl();
                        cwvouitemsGl.ORDNO = strSQL_Gid.Trim();
                        cwvouitemsGl.ITEMNO = 0;// 分录行号
                        cwvouitemsGl.PACCID = "";// 上级科目GID
                        cwvouitemsGl.PROPERTY = 0;// 科目属性（0非末级科目、1末级科目）
                        cwvouitemsGl.GRADE = 0;// 科目级数
                        money_hj_cmb += decimal.Parse(dsZMB.Tables[0].Rows[i]["hj"].ToString().Trim());
                        cwvouitemsGl.ACCID = dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim();

                        cwvouitemsGl.AMTDR = decimal.Parse(dsZMB.Tables[0].Rows[i]["hj"].ToString().Trim());// 借方金额
                        cwvouitemsGl.AMTCR = new decimal(0.00);// 贷方金额
                        cwvouitemsGl.ISFCY = false;// 是否外币账
                        cwvouitemsGl.FCYNO = dsZMB.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();// 外币币别
                        strCurrOld = cwvouitemsGl.FCYNO;
                        cwvouitemsGl.FCYDR = decimal.Parse(dsZMB.Tables[0].Rows[i]["je"].ToString().Trim());// 借方外币金额
                        cwvouitemsGl.FCYCR = new decimal(0.00);// 贷方外币金额
                        money_HJ_ZMB += decimal.Parse(dsZMB.Tables[0].Rows[i]["hj"].ToString().Trim());

                        cwvouitemsGl.ACCNAME = dsARFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();//科目名称

                        cwvouitemsGl.ISDEPTACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());//部门核算
                        cwvouitemsGl.ISEMPLACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());//职员核算
                        cwvouitemsGl.ISCORPACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());//往来单位核算
                        cwvouitemsGl.ISITEMACC = bool.Parse(dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());//自定义核算
                        if (dsARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwvouitemsGl.DC = "D";//借贷方向
                        }
                        else
                        {
                            cwvouitemsGl.DC = "C";
                        }
                        string strCoreName2 = "";
                        cwvouitemsGl.CORPID = "";
                        cwvouitemsGl.CUSTOMERNAME = "";
                        if (dsARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.CORPID = "";// 往来单位GID
                            cwvouitemsGl.CUSTOMERNAME = dsZMB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            strCoreName2 += "▁" + cwvouitemsGl.CUSTOMERNAME;
                        }
                        if (dsARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.SALE = dsZMB.Tables[0].Rows[i]["SALE"].ToString().Trim();// 职员GID
                            strCoreName2 += "▁" + cwvouitemsGl.SALE;
                        }
                        if (dsARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.DEPTGID = dsZMB.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();// 部门GID
                            strCoreName2 += "▁" + dsZMB.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ITEMGID = "";//自定义核算GID
                            #region 自定义科目
                            if (dsCwDesignItem != null)
                            {
                                for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                {
                                    if (dsZMB.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                    {
                                        cwvouitemsGl.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                        strCoreName2 += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                            #endregion
                        }
                        cwvouitemsGl.ACCALL = BasicDataRefDAL.setCAGA(dsARFC.Tables[0].Rows[0]["PACCGID"].ToString(), cwvouitemsGl.ACCNAME.ToString().Trim()) + strCoreName2;//科目全称
                        cwvouitemsGl.EXPLAN = strSql_SHOWNAME;//摘要
                        cwvouitemsGl.FCYEXRATE = decimal.Parse(dsZMB.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());//外币汇率
                        money_Rate = cwvouitemsGl.FCYEXRATE;
                        cwvouitemsGl.BLNO = "";
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.BLNO = dsZMB.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                        }
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ISSYS = false;//是否系统生成
                        }
                        else
                        {
                            cwvouitemsGl.ISSYS = true;//是否系统生成
                        }
                        cwvouitemsGl.QTYUNIT = "";// 数量单位
                        cwvouitemsGl.QTYDR = 0;// 借方数量
                        cwvouitemsGl.QTYCR = 0;// 贷方数量
                        cwvouitemsGl.DEPTID = "";// 部门GID
                        cwvouitemsGl.EMPLID = "";// 职员GID
                        cwvouitemsGl.PITEMID = 0;// 上级自定义核算项目
                        cwvouitemsGl.ITEMID = "";// 自定义核算GID

                        cwvouitemsGl.FIELD1 = "";
                        cwvouitemsGl.FIELD2 = "";
                        cwvouitemsGl.FIELD3 = "";
                        cwvouitemsGl.FIELD4 = "";
                        cwvouitemsGl.FIELD5 = "";
                        cwvouitemsGl.FIELD6 = "";
                        cwvouitemsGl.FIELD7 = "";
                        cwvouitemsGl.FIELD8 = "";
                        cwvouitemsGl.FIELD9 = "";
                        cwvouitemsGl.FIELD10 = "";
                        cwvouitemsGl.FSETTLCODE = "";//账户类型
                        cwvouitemsGl.FSETTLENO = "";//账户
                        cwvouitemsGl.MODIFIEDUSER = strUserID;
                        cwVouitemsGlList.Add(cwvouitemsGl);

                    }
                }
                // The totals are fixed here, before the credit loops. money_HJ_F2b, money_HJ_TFB
                // and money_HJ_ZFB are still at their initial zero, so the debit total equals the
                // sum of receivable hj values. The credit total starts at 0 and grows by each
                // credit line's AMTCR.
                decimal money_HJ_DR = money_HJ_ZMB + money_HJ_F2b * money_Rate;
                decimal money_HJ_CR = money_HJ_TFB + money_HJ_ZFB * money_Rate;
                if (dsFB != null)
                {
                    // RMB income rows become credit lines on MBINCOME with AMTCR = hj, and each
                    // one is added to the credit total.
                    for (int i = 0; i < dsFB.Tables[0].Rows.Count; i++)
                    {
                        // When ISMBINCOME is not False, the query leaves out the summary columns
                        // and the summary is not rebuilt. These lines then reuse the summary of
                        // the last line built before them.
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            strSql_SHOWNAME = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsFB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsFB.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsFB.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                            }
                        }
                        MsCwVouitemsGl cwvouitemsGl = new MsCwVouitemsGl();
                        cwvouitemsGl.ORDNO = strSQL_Gid.Trim();
                        cwvouitemsGl.ITEMNO = 0;// 分录行号
                        cwvouitemsGl.PACCID = "";// 上级科目GID
                        cwvouitemsGl.PROPERTY = 0;// 科目属性（0非末级科目、1末级科目）
                        cwvouitemsGl.GRADE = 0;// 科目级数
                        cwvouitemsGl.ACCID = dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim();
                        cwvouitemsGl.AMTDR = new decimal(0.00);// 借方金额
                        cwvouitemsGl.AMTCR = decimal.Parse(dsFB.Tables[0].Rows[i]["hj"].ToString().Trim());// 贷方金额
                        money_HJ_CR += cwvouitemsGl.AMTCR;
                        cwvouitemsGl.ISFCY = false;// 是否外币账
                        cwvouitemsGl.FCYNO = "RMB";// 外币币别
                        cwvouitemsGl.FCYDR = new decimal(0.00);// 借方外币金额
                        cwvouitemsGl.FCYCR = new decimal(0.00);// 贷方外币金额

                        cwvouitemsGl.ACCNAME = dsTMFCI.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();//科目名称

                        cwvouitemsGl.ISDEPTACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());//部门核算
                        cwvouitemsGl.ISEMPLACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());//职员核算
                        cwvouitemsGl.ISCORPACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());//往来单位核算
                        cwvouitemsGl.ISITEMACC = bool.Parse(dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());//自定义核算
                        if (dsTMFCI.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwvouitemsGl.DC = "D";//借贷方向
                        }
                        else
                        {
                            cwvouitemsGl.DC = "C";
                        }
                        string strCoreName2 = "";
                        cwvouitemsGl.CORPID = "";
                        cwvouitemsGl.CUSTOMERNAME = "";
                        if (dsTMFCI.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.CORPID = "";// 往来单位GID
                            cwvouitemsGl.CUSTOMERNAME = dsFB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            strCoreName2 += "▁" + cwvouitemsGl.CUSTOMERNAME;
                        }
                        if (dsTMFCI.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.SALE = dsFB.Tables[0].Rows[i]["SALE"].ToString().Trim();// 职员GID
                            strCoreName2 += "▁" + cwvouitemsGl.SALE;
                        }
                        if (dsTMFCI.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.DEPTGID = dsFB.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();// 部门GID
                            strCoreName2 += "▁" + dsFB.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsTMFCI.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ITEMGID = "";//自定义核算GID
                            #region 自定义科目
                            if (dsCwDesignItem != null)
                            {
                                for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                {
                                    if (dsFB.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                    {
                                        cwvouitemsGl.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                        strCoreName2 += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                            #endregion
                        }
                        cwvouitemsGl.ACCALL = BasicDataRefDAL.setCAGA(dsTMFCI.Tables[0].Rows[0]["PACCGID"].ToString(), cwvouitemsGl.ACCNAME.ToString().Trim()) + strCoreName2;//科目全称
                        // RMB income lines carry rate 1 and an empty BLNO, unlike receivable
                        // lines, which take MBLNO when ISMBLNO is set.
                        cwvouitemsGl.FCYEXRATE = 1;//外币汇率

                        cwvouitemsGl.EXPLAN = strSql_SHOWNAME;//摘要
                        cwvouitemsGl.BLNO = "";// 业务ID（业务编号）
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ISSYS = false;//是否系统生成
                        }
                        else
                        {
                            cwvouitemsGl.ISSYS = true;//是否系统生成
                        }
                        cwvouitemsGl.QTYUNIT = "";// 数量单位
                        cwvouitemsGl.QTYDR = 0;// 借方数量
                        cwvouitemsGl.QTYCR = 0;// 贷方数量
                        cwvouitemsGl.DEPTID = "";// 部门GID
                        cwvouitemsGl.EMPLID = "";// 职员GID
                        cwvouitemsGl.PITEMID = 0;// 上级自定义核算项目
                        cwvouitemsGl.ITEMID = "";// 自定义核算GID

                        cwvouitemsGl.FIELD1 = "";
                        cwvouitemsGl.FIELD2 = "";
                        cwvouitemsGl.FIELD3 = "";
                        cwvouitemsGl.FIELD4 = "";
                        cwvouitemsGl.FIELD5 = "";
                        cwvouitemsGl.FIELD6 = "";
                        cwvouitemsGl.FIELD7 = "";
                        cwvouitemsGl.FIELD8 = "";
                        cwvouitemsGl.FIELD9 = "";
                        cwvouitemsGl.FIELD10 = "";
                        cwvouitemsGl.FSETTLCODE = "";//账户类型
                        cwvouitemsGl.FSETTLENO = "";//账户
                        cwvouitemsGl.MODIFIEDUSER = strUserID;
                        cwVouitemsGlList.Add(cwvouitemsGl);
                    }
                }

                if (dsZFB != null)
                {
                    // Foreign income rows credit TMFCI. AMTCR is the converted hj and FCYCR is the
                    // original je, with the row's currency and rate.
                    for (int i = 0; i < dsZFB.Tables[0].Rows.Count; i++)
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            strSql_SHOWNAME = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsZFB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsZFB.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsZFB.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                            }
                        }
                        MsCwVouitemsGl cwvouitemsGl = new MsCwVouitemsGl();
                        cwvouitemsGl.ORDNO = strSQL_Gid.Trim();
                        cwvouitemsGl.ITEMNO = 0;// 分录行号
                        cwvouitemsGl.PACCID = "";// 上级科目GID
                        cwvouitemsGl.PROPERTY = 0;// 科目属性（0非末级科目、1末级科目）
                        cwvouitemsGl.GRADE = 0;// 科目级数
                        cwvouitemsGl.ACCID = dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim();
                        cwvouitemsGl.AMTDR = new decimal(0.00);// 借方金额
                        cwvouitemsGl.AMTCR = decimal.Parse(dsZFB.Tables[0].Rows[i]["hj"].ToString().Trim());// 贷方金额
                        money_HJ_CR += cwvouitemsGl.AMTCR;
                        cwvouitemsGl.ISFCY = false;// 是否外币账
                        cwvouitemsGl.FCYNO = dsZFB.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();// 外币币别
                        strCurrOld = cwvouitemsGl.FCYNO;
                        cwvouitemsGl.FCYDR = new decimal(0.00);// 借方外币金额
                        cwvouitemsGl.FCYCR = decimal.Parse(dsZFB.Tables[0].Rows[i]["je"].ToString().Trim());// 贷方外币金额

                        cwvouitemsGl.ACCNAME = dsDACCID.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();//科目名称

                        cwvouitemsGl.ISDEPTACC = bool.Parse(dsDACCID.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());//部门核算
                        cwvouitemsGl.ISEMPLACC = bool.Parse(dsDACCID.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());//职员核算
                        cwvouitemsGl.ISCORPACC = bool.Parse(dsDACCID.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());//往来单位核算
                        cwvouitemsGl.ISITEMACC = bool.Parse(dsDACCID.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());//自定义核算
                        if (dsDACCID.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwvouitemsGl.DC = "D";//借贷方向
                        }
                        else
                        {
                            cwvouitemsGl.DC = "C";
                        }
                        string strCoreName2 = "";
                        cwvouitemsGl.CORPID = "";
                        cwvouitemsGl.CUSTOMERNAME = "";
                        if (dsDACCID.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.CORPID = "";// 往来单位GID
                            cwvouitemsGl.CUSTOMERNAME = dsZFB.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            strCoreName2 += "▁" + cwvouitemsGl.CUSTOMERNAME;
                        }
                        if (dsDACCID.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.SALE = dsZFB.Tables[0].Rows[i]["SALE"].ToString().Trim();// 职员GID
                            strCoreName2 += "▁" + cwvouitemsGl.SALE;
                        }
                        if (dsDACCID.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.DEPTGID = dsZFB.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();// 部门GID
                            strCoreName2 += "▁" + dsZFB.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsDACCID.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ITEMGID = "";//自定义核算GID
                            #region 自定义科目
                            if (dsCwDesignItem != null)
                            {
                                for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                {
                                    if (dsZFB.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                    {
                                        cwvouitemsGl.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                        strCoreName2 += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                            #endregion
                        }
                        cwvouitemsGl.ACCALL = BasicDataRefDAL.setCAGA(dsDACCID.Tables[0].Rows[0]["PACCGID"].ToString(), cwvouitemsGl.ACCNAME.ToString().Trim()) + strCoreName2;//科目全称
                        // On the bodyList path, this EXCHANGERATE is the CASE result, so listed
                        // currencies show the given rate.
                        cwvouitemsGl.FCYEXRATE = decimal.Parse(dsZFB.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());//外币汇率

                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ISSYS = false;//是否系统生成
                        }
                        else
                        {
                            cwvouitemsGl.ISSYS = true;//是否系统生成
                        }
                        cwvouitemsGl.EXPLAN = strSql_SHOWNAME;//摘要
                        cwvouitemsGl.BLNO = "";// 业务ID（业务编号）
                        cwvouitemsGl.QTYUNIT = "";// 数量单位
                        cwvouitemsGl.QTYDR = 0;// 借方数量
                        cwvouitemsGl.QTYCR = 0;// 贷方数量
                        cwvouitemsGl.DEPTID = "";// 部门GID
                        cwvouitemsGl.EMPLID = "";// 职员GID
                        cwvouitemsGl.PITEMID = 0;// 上级自定义核算项目
                        cwvouitemsGl.ITEMID = "";// 自定义核算GID

                        cwvouitemsGl.FIELD1 = "";
                        cwvouitemsGl.FIELD2 = "";
                        cwvouitemsGl.FIELD3 = "";
                        cwvouitemsGl.FIELD4 = "";
                        cwvouitemsGl.FIELD5 = "";
                        cwvouitemsGl.FIELD6 = "";
                        cwvouitemsGl.FIELD7 = "";
                        cwvouitemsGl.FIELD8 = "";
                        cwvouitemsGl.FIELD9 = "";
                        cwvouitemsGl.FIELD10 = "";
                        cwvouitemsGl.FSETTLCODE = "";//账户类型
                        cwvouitemsGl.FSETTLENO = "";//账户
                        cwvouitemsGl.MODIFIEDUSER = strUserID;
                        cwVouitemsGlList.Add(cwvouitemsGl);
                    }
                }
                if (dsSE != null)
                {
                    // Tax rows credit OUTPUTTAX in RMB at rate 1, and each AMTCR is added to the
                    // credit total.
                    for (int i = 0; i < dsSE.Tables[0].Rows.Count; i++)
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            strSql_SHOWNAME = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsSE.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsSE.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsSE.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                            }
                        }
                        MsCwVouitemsGl cwvouitemsGl = new MsCwVouitemsGl();
                        cwvouitemsGl.ORDNO = strSQL_Gid.Trim();
                        cwvouitemsGl.ITEMNO = 0;// 分录行号
                        cwvouitemsGl.PACCID = "";// 上级科目GID
                        cwvouitemsGl.PROPERTY = 0;// 科目属性（0非末级科目、1末级科目）
                        cwvouitemsGl.GRADE = 0;// 科目级数
                        cwvouitemsGl.ACCID = dsCwDesign.Tables[0].Rows[0]["OUTPUTTAX"].ToString().Trim();
                        cwvouitemsGl.AMTDR = new decimal(0.00);// 借方金额
                        cwvouitemsGl.AMTCR = decimal.Parse(dsSE.Tables[0].Rows[i]["hj"].ToString().Trim());// 贷方金额
                        money_HJ_CR += cwvouitemsGl.AMTCR;
                        cwvouitemsGl.ISFCY = false;// 是否外币账
                        cwvouitemsGl.FCYNO = "RMB";// 外币币别
                        cwvouitemsGl.FCYDR = new decimal(0.00);// 借方外币金额
                        cwvouitemsGl.FCYCR = new decimal(0.00);// 贷方外币金额

                        cwvouitemsGl.ACCNAME = dsTAX.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();//科目名称

                        cwvouitemsGl.ISDEPTACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());//部门核算
                        cwvouitemsGl.ISEMPLACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());//职员核算
                        cwvouitemsGl.ISCORPACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());//往来单位核算
                        cwvouitemsGl.ISITEMACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());//自定义核算
                        if (dsTAX.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwvouitemsGl.DC = "D";//借贷方向
                        }
                        else
                        {
                            cwvouitemsGl.DC = "C";
                        }
                        string strCoreName2 = "";
                        cwvouitemsGl.CORPID = "";
                        cwvouitemsGl.CUSTOMERNAME = "";
                        if (dsTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.CORPID = "";// 往来单位GID
                            cwvouitemsGl.CUSTOMERNAME = dsSE.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            strCoreName2 += "▁" + cwvouitemsGl.CUSTOMERNAME;
                        }
                        if (dsTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.SALE = dsSE.Tables[0].Rows[i]["SALE"].ToString().Trim();// 职员GID
                            strCoreName2 += "▁" + cwvouitemsGl.SALE;
                        }
                        if (dsTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.DEPTGID = dsSE.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();// 部门GID
                            strCoreName2 += "▁" + dsSE.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ITEMGID = "";//自定义核算GID
                            #region 自定义科目
                            if (dsCwDesignItem != null)
                            {
                                for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                {
                                    if (dsSE.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                    {
                                        cwvouitemsGl.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                        strCoreName2 += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                            #endregion
                        }
                        cwvouitemsGl.ACCALL = BasicDataRefDAL.setCAGA(dsTAX.Tables[0].Rows[0]["PACCGID"].ToString(), cwvouitemsGl.ACCNAME.ToString().Trim()) + strCoreName2;//科目全称
                        cwvouitemsGl.FCYEXRATE = 1;//外币汇率

                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ISSYS = false;//是否系统生成
                        }
                        else
                        {
                            cwvouitemsGl.ISSYS = true;//是否系统生成
                        }
                        cwvouitemsGl.EXPLAN = strSql_SHOWNAME;//摘要
                        cwvouitemsGl.BLNO = "";// 业务ID（业务编号）
                        cwvouitemsGl.QTYUNIT = "";// 数量单位
                        cwvouitemsGl.QTYDR = 0;// 借方数量
                        cwvouitemsGl.QTYCR = 0;// 贷方数量
                        cwvouitemsGl.DEPTID = "";// 部门GID
                        cwvouitemsGl.EMPLID = "";// 职员GID
                        cwvouitemsGl.PITEMID = 0;// 上级自定义核算项目
                        cwvouitemsGl.ITEMID = "";// 自定义核算GID

                        cwvouitemsGl.FIELD1 = "";
                        cwvouitemsGl.FIELD2 = "";
                        cwvouitemsGl.FIELD3 = "";
                        cwvouitemsGl.FIELD4 = "";
                        cwvouitemsGl.FIELD5 = "";
                        cwvouitemsGl.FIELD6 = "";
                        cwvouitemsGl.FIELD7 = "";
                        cwvouitemsGl.FIELD8 = "";
                        cwvouitemsGl.FIELD9 = "";
                        cwvouitemsGl.FIELD10 = "";
                        cwvouitemsGl.FSETTLCODE = "";//账户类型
                        cwvouitemsGl.FSETTLENO = "";//账户
                        cwvouitemsGl.MODIFIEDUSER = strUserID;
                        cwVouitemsGlList.Add(cwvouitemsGl);
                    }
                }
                if (dsACCT != null)
                {
                    // Foreign tax rows also credit OUTPUTTAX, with the original tax as FCYCR and
                    // the row's currency and rate.
                    for (int i = 0; i < dsACCT.Tables[0].Rows.Count; i++)
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            strSql_SHOWNAME = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsACCT.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsACCT.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                            }
                            if (dsCwDesign.Tables[0].Rows[0]["ISMBLNO"].ToString().Trim() == "True")
                            {
                                strSql_SHOWNAME += " " + dsACCT.Tables[0].Rows[i]["MBLNO"].ToString().Trim();
                            }
                        }
                        MsCwVouitemsGl cwvouitemsGl = new MsCwVouitemsGl();
                        cwvouitemsGl.ORDNO = strSQL_Gid.Trim();
                        cwvouitemsGl.ITEMNO = 0;// 分录行号
                        cwvouitemsGl.PACCID = "";// 上级科目GID
                        cwvouitemsGl.PROPERTY = 0;// 科目属性（0非末级科目、1末级科目）
                        cwvouitemsGl.GRADE = 0;// 科目级数
                        cwvouitemsGl.ACCID = dsCwDesign.Tables[0].Rows[0]["OUTPUTTAX"].ToString().Trim();
                        cwvouitemsGl.AMTDR = new decimal(0.00);// 借方金额
                        cwvouitemsGl.AMTCR = decimal.Parse(dsACCT.Tables[0].Rows[i]["hj"].ToString().Trim());// 贷方金额
                        money_HJ_CR += cwvouitemsGl.AMTCR;
                        cwvouitemsGl.ISFCY = false;// 是否外币账
                        cwvouitemsGl.FCYNO = dsACCT.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();// 外币币别
                        strCurrOld = cwvouitemsGl.FCYNO;
                        cwvouitemsGl.FCYDR = new decimal(0.00);// 借方外币金额
                        cwvouitemsGl.FCYCR = decimal.Parse(dsACCT.Tables[0].Rows[i]["je"].ToString().Trim());// 贷方外币金额

                        cwvouitemsGl.ACCNAME = dsTAX.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();//科目名称

                        cwvouitemsGl.ISDEPTACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());//部门核算
                        cwvouitemsGl.ISEMPLACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());//职员核算
                        cwvouitemsGl.ISCORPACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());//往来单位核算
                        cwvouitemsGl.ISITEMACC = bool.Parse(dsTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());//自定义核算
                        if (dsTAX.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            cwvouitemsGl.DC = "D";//借贷方向
                        }
                        else
                        {
                            cwvouitemsGl.DC = "C";
                        }
                        string strCoreName2 = "";
                        cwvouitemsGl.CORPID = "";
                        cwvouitemsGl.CUSTOMERNAME = "";
                        if (dsTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.CORPID = "";// 往来单位GID
                            cwvouitemsGl.CUSTOMERNAME = dsACCT.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            strCoreName2 += "▁" + cwvouitemsGl.CUSTOMERNAME;
                        }
                        if (dsTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.SALE = dsACCT.Tables[0].Rows[i]["SALE"].ToString().Trim();// 职员GID
                            strCoreName2 += "▁" + cwvouitemsGl.SALE;
                        }
                        if (dsTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.DEPTGID = dsACCT.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();// 部门GID
                            strCoreName2 += "▁" + dsACCT.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }
                        if (dsTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ITEMGID = "";//自定义核算GID
                            #region 自定义科目
                            if (dsCwDesignItem != null)
                            {
                                for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++)
                                {
                                    if (dsACCT.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim())
                                    {
                                        cwvouitemsGl.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                        strCoreName2 += "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                            #endregion
                        }
                        cwvouitemsGl.ACCALL = BasicDataRefDAL.setCAGA(dsTAX.Tables[0].Rows[0]["PACCGID"].ToString(), cwvouitemsGl.ACCNAME.ToString().Trim()) + strCoreName2;//科目全称
                        cwvouitemsGl.FCYEXRATE = decimal.Parse(dsACCT.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());//外币汇率

                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            cwvouitemsGl.ISSYS = false;//是否系统生成
                        }
                        else
                        {
                            cwvouitemsGl.ISSYS = true;//是否系统生成
                        }
                        cwvouitemsGl.EXPLAN = strSql_SHOWNAME;//摘要
                        cwvouitemsGl.BLNO = "";// 业务ID（业务编号）
                        cwvouitemsGl.QTYUNIT = "";// 数量单位
                        cwvouitemsGl.QTYDR = 0;// 借方数量
                        cwvouitemsGl.QTYCR = 0;// 贷方数量
                        cwvouitemsGl.DEPTID = "";// 部门GID
                        cwvouitemsGl.EMPLID = "";// 职员GID
                        cwvouitemsGl.PITEMID = 0;// 上级自定义核算项目
                        cwvouitemsGl.ITEMID = "";// 自定义核算GID
                        cwvouitemsGl.FIELD1 = "";
                        cwvouitemsGl.FIELD2 = "";
                        cwvouitemsGl.FIELD3 = "";
                        cwvouitemsGl.FIELD4 = "";
                        cwvouitemsGl.FIELD5 = "";
                        cwvouitemsGl.FIELD6 = "";
                        cwvouitemsGl.FIELD7 = "";
                        cwvouitemsGl.FIELD8 = "";
                        cwvouitemsGl.FIELD9 = "";
                        cwvouitemsGl.FIELD10 = "";
                        cwvouitemsGl.FSETTLCODE = "";//账户类型
                        cwvouitemsGl.FSETTLENO = "";//账户
                        cwvouitemsGl.MODIFIEDUSER = strUserID;
                        cwVouitemsGlList.Add(cwvouitemsGl);
                    }
                }

                #region 需要向CW_VOUCHERS_GL主表增加一笔记录
                // The header is built only after every line has been assembled in memory. Apart
                // from the earlier VOUNO claim, nothing for this voucher is written before the
                // header save.
                MsCwVouchersGl cwVouchersGl = new MsCwVouchersGl();
                cwVouchersGl.ORDNO = strSQL_Gid.Trim();
                cwVouchersGl.VOUDATE = headData.VOUDATE;//凭证日期
                // VOUNO is read back from cfVOUALLNO. Characters 7 to 10 are the first four
                // characters of the sequence part, parsed to drop leading zeros, so ...030015
                // gives 15. The sequence must be at least four characters long or Substring
                // throws, and non-digits make int.Parse throw.
                cwVouchersGl.VOUNO = int.Parse(cfVOUALLNO.Substring(7, 4)).ToString();

                cwVouchersGl.ACCYEAR = DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString();

                // ACCYEAR and ACCMONTH come from VOUDATE, with the month padded to two digits, so
                // they match the digits inside VOUALLNO.
                cwVouchersGl.ACCMONTH = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                if (cwVouchersGl.ACCMONTH.ToString().Length == 1)
                {
                    cwVouchersGl.ACCMONTH = "0" + cwVouchersGl.ACCMONTH.ToString();
                }
                cwVouchersGl.VKNO = strTVW.Trim();//凭证字
                // VOUALLNO replaces 记 with the account set's voucher word; when TVW is itself 记,
                // the number is unchanged.
                cwVouchersGl.VOUALLNO = cfVOUALLNO.Replace("记", strTVW.Trim());
                cwVouchersGl.ATTACHS = 1;//附件数


                // AMTDR and AMTCR take the totals gathered from the lines' converted amounts, not
                // the foreign amounts.
                cwVouchersGl.AMTDR = money_HJ_DR;//借方合计
                cwVouchersGl.AMTCR = money_HJ_CR;//贷方合计
                cwVouchersGl.FCY = strCurrOld;//原币种
                cwVouchersGl.QTY = "";//数量
                cwVouchersGl.VOUPROP = "";//凭证属性
                cwVouchersGl.PREPARED = headData.PREPARED.ToString().Trim();//制单
                cwVouchersGl.CHECKED = "";//审核
                cwVouchersGl.ENTERED = "";//记账
                cwVouchersGl.ERRMSG = "";//信息
                cwVouchersGl.ISDELETE = false;//删除标志
                cwVouchersGl.DELETEUSER = "";//删除人
                cwVouchersGl.DbOperationType = DbOperationType.Add;
                ModelObjectDB modelDB = new ModelObjectDB();
                d = modelDB.Save(cwVouchersGl);
                // Lines are saved only after the header save succeeds, one at a time, each with
                // ITEMNO counting from 1. The order is the order in which they were built:
                // receivable RMB, receivable foreign, income RMB, income foreign, tax RMB, tax
                // foreign.
                if (d.Success)
                {
                    #region 批量处理凭证体
                    int icheck1 = 1;
                    foreach (var item in cwVouitemsGlList)
                    {
                        // Each line gets a new GUID of its own, while every line shares the
                        // header's ORDNO.
                        item.GID = Guid.NewGuid().ToString();
                        item.ITEMNO = icheck1;// 分录行号
                        item.DbOperationType = DbOperationType.Add;
                        ModelObjectDB modelDB2 = new ModelObjectDB();
                        d = modelDB2.Save(item);
                        // On the first line that fails to save, MsCwVouchersGlDAL.Delete is called
                        // with this ORDNO and the invoices' VOUNO is cleared so they can be
                        // claimed again. The method then returns -2 without trying the remaining
                        // lines.
                        if (!d.Success)
                        {
                            MsCwVouchersGlDAL.MsCwVouchersGlDAL.Delete(strSQL_Gid.Trim(), strUserID);
                            string strUpdate = @"update ch_fee_invoice set VOUNO='' where VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                            bool blSave = T_ALL_DA.GetExecuteSqlCommand(strUpdate);
                            return -2;
                        }
                        icheck1 += 1;
                    }
                    #endregion
                }
                else
                {
                    // A failed header save also clears VOUNO on the claimed invoices and returns
                    // -2, so onAddCwVouchers counts the voucher as failed.
                    string strUpdate = @"update ch_fee_invoice set VOUNO='' where VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                    bool blSave = T_ALL_DA.GetExecuteSqlCommand(strUpdate);
                    return -2;
                }
                #endregion
            }
            else
            {
                // The -3 case: neither receivable query gave a DataSet, and the claim is released
                // the same way.
                string strUpdate = @"update ch_fee_invoice set VOUNO='' where VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                bool blSave = T_ALL_DA.GetExecuteSqlCommand(strUpdate);
                return -3;
            }
            // Reaching this point means the header and every line saved.
            return 1;
        }
        /// <summary>
        /// Makes a voucher ORDNO: VOU followed by the 32 hexadecimal digits of a new GUID with
        /// hyphens removed, 35 characters in all.
        /// </summary>
        public static string getGid()
        {
            string vou = Guid.NewGuid().ToString();
            vou = vou.Replace("-", "");
            vou = "VOU" + vou;
            return vou;
        }
    }
}

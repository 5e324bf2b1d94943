/*
 * Reads rows from ch_fee_invoicehexiao and its view VW_ch_fee_invoicehexiao, and turns selected
 * bills into accounting vouchers made of a header and debit and credit lines. GetDataList and
 * GetDataListSQL build the same filtered select; SetData maps reader rows to entities.
 * GetCodeCurrencyList returns one rate per foreign currency on the chosen bills. onAddCwVouchers
 * checks the ledger setup, stamps a new voucher number into VOUNO on the bills, and then calls
 * getSC. getSC selects those bills by that VOUNO, builds and saves the voucher, and clears VOUNO
 * again if saving fails, so the stamping update must always run first.
 */
using CalbeRo.MvcShipping.Models.MsCwVouchersGlInvoiceHeXiaoEntity;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.EntityDA;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlInvoiceHeXiaoDAL
{
    /// <summary>
    /// Stateless holder of static query and voucher-building methods; each call creates its own
    /// Database or T_ALL_DA access object, and nothing is kept between calls.
    /// </summary>
    public class MsCwVouchersGlInvoiceHeXiaoDAL
    {
        /// <summary>
        /// Builds the list query over ch_fee_invoicehexiao, adds the caller's condition and an
        /// ordering, and hands the SQL to SetData to be read into entities. companyid is accepted
        /// but plays no part in the SQL built here.
        /// </summary>
        public static List<MsCwVouchersGlInvoiceHeXiaoEntity> GetDataList(string strCondition, string companyid, string sort = null)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [BILLNO],[BILLSTATUS],[CUSTOMERNAME],[INVNO],[INVOICECUSTNAME],[CURR],[AMOUNT],[REMARKS],");
            strSql.Append("INVDATE,[TAXCODE],[ADDRTEL],[BANK],[OP],OPDATE,INVAMOUNT,TAXRATE,TAX,BALBILLNO,ISAPP,VOUNO");
            // The "where 1=1" lets every optional filter be added with a leading " and " without
            // checking whether it is the first one.
            strSql.Append(" FROM ch_fee_invoicehexiao where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is raw SQL text placed straight into the statement, so it must be a
                // valid boolean expression over ch_fee_invoicehexiao columns.
                strSql.Append(" and " + strCondition);
            }
            // DatasetSort.Getsortstring turns the caller's sort argument into an ORDER BY list; an
            // empty result means no usable sort was given.
            string mysortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(mysortstr))
            {
                strSql.Append(" order by " + mysortstr);
            }
            else
            {
                // With no usable sort, the newest rows by OPDATE come first.
                strSql.Append(" order by OPDATE DESC");
            }

            // Runs the built statement and returns one entity per row, in the order the database
            // returns them.
            return SetData(strSql);
        }

        /// <summary>
        /// 返回列表数据集
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>列表</returns>
        private static List<MsCwVouchersGlInvoiceHeXiaoEntity> SetData(StringBuilder strSql)
        {
            // One entity is added per row, so an empty result gives an empty list rather than
            // null.
            List<MsCwVouchersGlInvoiceHeXiaoEntity> myList = new List<MsCwVouchersGlInvoiceHeXiaoEntity>();

            // The reader sits in a using block, so it is disposed even if a field conversion
            // throws partway through the rows.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCwVouchersGlInvoiceHeXiaoEntity model = new MsCwVouchersGlInvoiceHeXiaoEntity();

                    // Convert.ToString turns a DBNull column into an empty string, so the text
                    // fields never end up null on the model.
                    model.BILLNO = Convert.ToString(dr["BILLNO"]);
                    model.BILLSTATUS = Convert.ToString(dr["BILLSTATUS"]);
                    model.INVOICECUSTNAME = Convert.ToString(dr["INVOICECUSTNAME"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.INVNO = Convert.ToString(dr["INVNO"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.CURR = Convert.ToString(dr["CURR"]);

                    // The decimal fields are set only when the column is not DBNull; otherwise
                    // they keep whatever default the entity gives them.
                    if (dr["AMOUNT"] != DBNull.Value)
                        model.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    if (dr["INVAMOUNT"] != DBNull.Value)
                        model.INVAMOUNT = Convert.ToDecimal(dr["INVAMOUNT"]);
                    if (dr["TAXRATE"] != DBNull.Value)
                        model.TAXRATE = Convert.ToDecimal(dr["TAXRATE"]);
                    if (dr["TAX"] != DBNull.Value)
                        model.TAX = Convert.ToDecimal(dr["TAX"]);

                    // OPDATE and INVDATE are kept as text, so their format is whatever
                    // Convert.ToString yields for the column value under the current culture.
                    model.OPDATE = Convert.ToString(dr["OPDATE"]);
                    model.INVDATE = Convert.ToString(dr["INVDATE"]);
                    model.TAXCODE = Convert.ToString(dr["TAXCODE"]);

                    model.ADDRTEL = Convert.ToString(dr["ADDRTEL"]);
                    model.BANK = Convert.ToString(dr["BANK"]);
                    model.REMARKS = Convert.ToString(dr["REMARKS"]);
                    model.BALBILLNO = Convert.ToString(dr["BALBILLNO"]);

                    // ISAPP is set only for non-null values, using Convert.ToBoolean on the column
                    // value.
                    if (dr["ISAPP"] != DBNull.Value)
                        model.ISAPP = Convert.ToBoolean(dr["ISAPP"]);

                    model.VOUNO = dr["VOUNO"] == null ? "" : Convert.ToString(dr["VOUNO"]);

                    myList.Add(model);
                }
                dr.Close();
            }

            return myList;
        }


        /// <summary>
        /// 返回列表查询语句
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>SQL语句</returns>
        public static string GetDataListSQL(string strCondition, string companyid)
        {
            // Builds the same column list and filter as GetDataList but returns the SQL text
            // instead of running it, and adds no ORDER BY, so callers that run it get rows in no
            // set order.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [BILLNO],[BILLSTATUS],[CUSTOMERNAME],[INVNO],[INVOICECUSTNAME],[CURR],[AMOUNT],[REMARKS],");
            strSql.Append("INVDATE,[TAXCODE],[ADDRTEL],[BANK],[OP],OPDATE,INVAMOUNT,TAXRATE,TAX,BALBILLNO,ISAPP,VOUNO");
            strSql.Append(" FROM ch_fee_invoicehexiao where 1=1");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            // Only the condition is appended here; sorting is left to whoever runs the returned
            // text.
            return strSql.ToString();
        }

        /// <summary>
        /// 获取币别的数据版
        /// </summary>
        /// <param name="strBILLNOs">条件</param>
        /// <returns>列表</returns>
        public static List<MsCwVouchersGl4> GetCodeCurrencyList(string strBILLNOs, string companyid)
        {
            // Gets the current accounting period from BasicDataRefDAL.GetACCDATE; the rate
            // subquery below looks up rates only for that period.
            string sAccDate = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            //更新币别为非RMB的币别汇率
            StringBuilder strSql = new StringBuilder();
            // For each non-RMB row of the view, the subquery finds the currency's GID in
            // code_currency and takes one BEGRATE from cw_currency_rate for the accounting period;
            // a currency with no rate row for the period gets a NULL FCYEXRATE.
            strSql.Append("select CURRENCY,(select top 1 BEGRATE from cw_currency_rate where ACCDATE='" + sAccDate + "' and LINKGID in (select GID from code_currency where CODENAME=VW_ch_fee_invoicehexiao.CURRENCY)) as FCYEXRATE from VW_ch_fee_invoicehexiao where CURRENCY<>'RMB'");

            if (!string.IsNullOrEmpty(strBILLNOs))
            {
                // strBILLNOs is appended as-is, so it must already be a full SQL fragment that
                // starts with its own " and ", not a bare list of bill numbers.
                strSql.Append(strBILLNOs);
            }
            else
            {
                // With no filter, "1<0" is never true, so the query returns no rows and the method
                // returns an empty list instead of rates for every bill in the view.
                strSql.Append(" and 1<0");
            };

            // Grouping by CURRENCY gives one row per foreign currency however many bills use it,
            // ordered by currency code.
            strSql.Append(" group by CURRENCY order by CURRENCY");
            return SetCodeCurrencyData(strSql);
        }

        /// <summary>
        /// 返回列表数据集
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>列表</returns>
        private static List<MsCwVouchersGl4> SetCodeCurrencyData(StringBuilder strSql)
        {
            // Maps each currency row to an MsCwVouchersGl4 holding CURR and FCYEXRATE as strings,
            // the same pair that getSC later reads from bodyList to override rates.
            List<MsCwVouchersGl4> myList = new List<MsCwVouchersGl4>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCwVouchersGl4 model = new MsCwVouchersGl4();
                    // Both values are kept as text; getSC parses FCYEXRATE with the invariant
                    // culture and skips any entry whose rate does not parse.
                    model.CURR = dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]);
                    model.FCYEXRATE = dr["FCYEXRATE"] == null ? "" : Convert.ToString(dr["FCYEXRATE"]);
                    myList.Add(model);
                }
                dr.Close();
            }

            return myList;
        }


        /// <summary>
        /// 是否存在凭证
        /// </summary>
        /// <param name="strBILLNOs">凭证发票单</param>
        /// <returns>是否</returns>
        public static DBResult onIsCwVouchers(string strBILLNOs)
        {
            // Reports whether any of the given bills already has a voucher number; Success false
            // means at least one does and the caller should not create another.
            DBResult result = new DBResult();
            T_ALL_DA da = new T_ALL_DA();

            // Turns a comma-separated list into a quoted SQL list after doubling any apostrophes:
            // "A,B" becomes "'A','B'".
            strBILLNOs = "'" + strBILLNOs.Trim().Replace("'", "''").Replace(",", "','") + "'";

            // Counts bills in the list whose VOUNO is neither empty nor NULL, since those are the
            // ones that already belong to a voucher.
            string strSQL = "SELECT count(*) as iNum From VW_ch_fee_invoicehexiao WHERE 1=1 and (VOUNO<>'' and VOUNO is not NULL) and BILLNO in (" + strBILLNOs.Trim() + ")";

            int iNum = int.Parse(da.GetStrSQL("iNum", strSQL));

            result.Success = true;
            result.Message = "";
            // A single bill that already has a voucher number blocks the whole batch.
            if (iNum > 0)
            {
                result.Success = false;
                result.Message = "有已经生成凭证的数据，不允许重复生成，请重新选择!";
                return result;
            }

            result.Success = true;
            result.Message = "";
            return result;
        }


        /// <summary>
        /// Creates vouchers for a comma-separated list of bill numbers, either one voucher for all
        /// of them or one per bill depending on the ISCTGCIC flag. Result.Success is true whenever
        /// the setup checks pass, and the message reports how many vouchers were made.
        /// </summary>
        public static DBResult onAddCwVouchers(string strBILLNOs, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strSHOWNAME, string companyid)
        {
            // db runs the VOUNO update that claims a number for the bills; its return value is the
            // count of rows actually claimed.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult result = new DBResult();
            T_ALL_DA da = new T_ALL_DA();

            #region 步骤一

            string sSql = "";
            // iSC holds getSC's last return code (1 success, negative failure); sSCBAK collects
            // those codes as a comma-joined string.
            int iSC = 0;
            string sSCBAK = "";
            string strError = "操作完成！";
            // Quoted bill filter shared by the checks below, for example "A,B" becomes " and
            // BILLNO in ('A','B')", with apostrophes doubled.
            string sAndGids = " and BILLNO in ('" + strBILLNOs.Trim().Replace("'", "''").Replace(",", "','") + "')";
            #endregion

            #region 步骤二 帐套信息
            //取帐套信息
            sSql = "SELECT top 1 * from cw_design_gl where AP<>'' and APFC<>'' and MBSPENDING<>'' and TMSFC<>'' and INPUTTAX<>''";
            // Loads one setup row whose five account ids (AP, APFC, MBSPENDING, TMSFC, INPUTTAX)
            // are all non-empty; every later step reads accounts and flags from this row.
            DataSet CwDesignGLds = da.GetAllSQL(sSql);
            // A null result is treated as missing setup and stops the whole operation before any
            // bill is touched.
            if (CwDesignGLds == null)
            {
                result.Success = false;
                result.Message = "请先设置帐套信息!" + result.Message;
                return result;
            }

            //取帐套设置信息
            sSql = "SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER)";
            sSql += ",[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID])";
            sSql += ",[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID])";
            sSql += " FROM [cw_design_gl_item] ORDER BY [ITEMCODE]";
            // Loads the item mapping rows; getSC matches a row's OPLBNAME against OPTYPE here to
            // find ITEMGID and ITEMNAME for item-accounting lines.
            DataSet CwDesignGLItemds = da.GetAllSQL(sSql);

            //核查应付账款外币科目是否设置币别
            sSql = "SELECT count(CURRENCY) as inum From VW_ch_fee_invoicehexiao WHERE 1=1 and (VOUNO='' OR VOUNO is NULL)" + sAndGids;
            // Looks for currencies on the selected, not yet vouchered bills that are neither RMB
            // nor listed for the APFC account in cw_accitems_currency.
            sSql += " and CURRENCY<>'RMB' and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + CwDesignGLds.Tables[0].Rows[0]["APFC"].ToString().Trim() + "')) GROUP BY CURRENCY ORDER BY CURRENCY";
            string sCCYSum = da.GetStrSQL("inum", sSql);
            // Any non-empty, non-zero count means a currency has no setup on the APFC account, so
            // the method stops before stamping any bill.
            if (sCCYSum != "" && sCCYSum != "0")
            {
                result.Success = false;
                result.Message = "请先设置应付账款外币科目(" + CwDesignGLds.Tables[0].Rows[0]["APFC"].ToString().Trim() + ")的币别信息!" + result.Message;
                return result;
            }

            //核查核算项目匹配设置是否存在
            if (CwDesignGLItemds == null)
            {
                // When no item mapping could be loaded, this counts how many of the five setup
                // accounts need item accounting (ISITEMACC=1).
                sSql = "SELECT COUNT(*) as inum from cw_accitems_gl where ISITEMACC=1";
                sSql += " and ACCID in ('" + CwDesignGLds.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
                sSql += ",'" + CwDesignGLds.Tables[0].Rows[0]["APFC"].ToString().Trim() + "'";
                sSql += ",'" + CwDesignGLds.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() + "'";
                sSql += ",'" + CwDesignGLds.Tables[0].Rows[0]["TMSFC"].ToString().Trim() + "'";
                sSql += ",'" + CwDesignGLds.Tables[0].Rows[0]["INPUTTAX"].ToString().Trim() + "')";
                string sISSum = da.GetStrSQL("inum", sSql);
                // If any of those accounts needs item accounting, a line could not be given an
                // item, so the operation stops here.
                if (sISSum != "" && sISSum != "0")
                {
                    result.Success = false;
                    result.Message = "请先设置帐套信息中的核算项目匹配设置!" + result.Message;
                    return result;
                }
            }
            #endregion

            #region 步骤三
            //拆分多个发票单
            string[] sSplit = strBILLNOs.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            //所有发票单合并生成一条凭证
            if (CwDesignGLds.Tables[0].Rows[0]["ISCTGCIC"].ToString().Trim() == "True")
            {
                // Combined mode: all selected bills share one voucher number and one getSC call.
                // The accounting period is read fresh here for the month check below.
                string accdate = BasicDataRefDAL.GetACCDATE();
                string datemonth = headData.VOUDATE.Substring(0, 7);

                // A voucher month earlier than the accounting period is moved up to the period, so
                // numbers are never drawn from a closed month.
                if (DateTime.Parse(datemonth + "-01") < DateTime.Parse(accdate + "-01"))
                    datemonth = accdate;

                string vchtype = CwDesignGLds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                // GetCwVOUNO gets a number for the voucher type TVW and the chosen month; its
                // result is a "~"-separated string.
                string vouallno = MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(vchtype, datemonth, true);

                string[] vouno = vouallno.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                // The fourth "~"-separated piece (index 3) is the sequence part used in the
                // voucher number; fewer than four pieces would make this index throw.
                string cfVOUNO = vouno[3].ToString().Trim();
                // The month comes from VOUDATE itself, not the adjusted datemonth, and is padded
                // to two digits, so month 3 becomes "03".
                string month = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                if (month.ToString().Length == 1)
                {
                    month = "0" + month.ToString();
                }
                // The number is "记" followed by the four-digit year, the two-digit month and the
                // sequence; getSC later reads the sequence back from position 7 of this string.
                string cfVOUALLNO = "记" + DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString() + month + cfVOUNO;
                //判断发票单是否已生成凭证
                DBResult iSPostVoucher = onIsCwVouchers(strBILLNOs);
                // If any bill already has a voucher, only the message is set and nothing is
                // written.
                if (!iSPostVoucher.Success)
                {
                    strError = iSPostVoucher.Message;
                }
                else
                {
                    // Claims the number by writing it into VOUNO, only on bills that have no VOUNO
                    // yet and only if no other bill already holds this number.
                    sSql = "update ch_fee_invoicehexiao set VOUNO='" + cfVOUALLNO + "' where 1=1" + sAndGids;
                    sSql += " and (VOUNO='' OR VOUNO is NULL) and '" + cfVOUALLNO + "' NOT in (select VOUNO from ch_fee_invoicehexiao where VOUNO<>'' and VOUNO is not NULL)";
                    // iA is the number of bills that got the number; 0 means the number was
                    // already taken or every bill was already vouchered.
                    int iA = db.ExecuteNonQuery(CommandType.Text, sSql);
                    bool ba = da.GetExecuteSqlCommand(sSql);
                    if (iA != 0)
                    {
                        // getSC reads the bills back by the VOUNO just written, so it must run
                        // after the update above.
                        iSC = getSC(CwDesignGLds, CwDesignGLItemds, sAndGids.Trim(), headData, bodyList, strUserID, companyid, cfVOUALLNO);
                        sSCBAK = sSCBAK + "," + iSC;
                        // sSCBAK is "," plus the code, such as ",1" or ",-2"; a minus sign can
                        // only appear after that comma, so IndexOf("-") > 0 means getSC failed.
                        if (sSCBAK.IndexOf("-") > 0)
                        {
                            strError = "共" + sSplit.Length + "票发票单，生成0条凭证，失败1条凭证！";
                        }
                        else
                        {
                            strError = "共" + sSplit.Length + "票发票单，生成1条凭证，失败0条凭证！";
                        }
                    }
                    else
                    {
                        // When no bill was claimed, the message reports one failed voucher for the
                        // whole batch.
                        strError = "共" + sSplit.Length + "票发票单，生成0条凭证，失败1条凭证！";
                    }
                }
            }
            else
            {
                //拆分多个发票单生成多条凭证
                int iY = 0;//成功数
                // Split mode: each bill gets its own voucher number, VOUNO update and getSC call,
                // and iY counts successes.
                if (sSplit.Length > 0)
                {
                    //每个发票单生成一份凭证
                    for (int i = 0; i < sSplit.Length; i++)
                    {
                        // sAndGids is rebuilt to match this one bill, so both the update and getSC
                        // touch only it.
                        sAndGids = " and BILLNO in ('" + sSplit[i].ToString().Trim().Replace("'", "''") + "')";

                        // The period and number are fetched again for every bill, so each bill
                        // draws a new sequence value from GetCwVOUNO.
                        string accdate = BasicDataRefDAL.GetACCDATE();
                        string datemonth = headData.VOUDATE.Substring(0, 7);

                        if (DateTime.Parse(datemonth + "-01") < DateTime.Parse(accdate + "-01"))
                            datemonth = accdate;


                        string vchtype = CwDesignGLds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                        // Same voucher-type and month inputs as in combined mode, giving a new
                        // number each time round.
                        string vouallno = MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(vchtype, datemonth, true);

                        string[] vouno = vouallno.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                        string cfVOUNO = vouno[3].ToString().Trim();
                        string month = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                        if (month.ToString().Length == 1)
                        {
                            month = "0" + month.ToString();
                        }
                        string cfVOUALLNO = "记" + DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString() + month + cfVOUNO;

                        // Same claim rule as in combined mode: the bill must have no VOUNO and the
                        // number must not already be used by any bill.
                        sSql = "update ch_fee_invoicehexiao set VOUNO='" + cfVOUALLNO + "' where 1=1" + sAndGids;
                        sSql += " and (VOUNO='' OR VOUNO is NULL) and '" + cfVOUALLNO + "' NOT in (select VOUNO from ch_fee_invoicehexiao where VOUNO<>'' and VOUNO is not NULL)";
                        int iA = db.ExecuteNonQuery(CommandType.Text, sSql);
                        // A bill that could not be claimed is skipped and counts as a failure in
                        // the summary.
                        if (iA != 0)
                        {
                            // Builds and saves the voucher for this single bill under the number
                            // just claimed.
                            iSC = getSC(CwDesignGLds, CwDesignGLItemds, sAndGids, headData, bodyList, strUserID, companyid, cfVOUALLNO);
                            sSCBAK = sSCBAK + "," + iSC;
                            // Only a positive return code counts as a success.
                            if (iSC > 0)
                                iY++;
                        }
                        else
                        {
                            strError = "有已经生成凭证的数据，不允许重复生成，请重新选择!";
                        }
                    }
                }
                // Final summary, for example 3 bills with 2 successes gives
                // "共3票发票单，生成2条凭证，失败1条凭证！".
                strError = "共" + sSplit.Length + "票发票单，生成" + iY + "条凭证，失败" + (sSplit.Length - iY) + "条凭证！";
            }

            // Success is true for every path that gets here; per-bill outcomes are reported only
            // in the message text.
            result.Success = true;
            result.Message = strError;
            return result;
            #endregion
        }

        /// <summary>
        /// 自动生成会计凭证 
        /// </summary>
        /// <param name="sAndGids">单据ID或者数组</param>
        /// <param name="headData">主表信息</param>
        /// <param name="strUserID">用户ID</param>
        /// <param name="strCompanyID">企业ID</param>
        /// <returns>大于0成功，否则失败</returns>
        protected static int getSC(DataSet dsCwDesign, DataSet dsCwDesignItem, string sAndGids, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strCompanyID, string cfVOUALLNO)
        {
            // Builds one voucher from all bills carrying cfVOUALLNO: credit lines on the payable
            // accounts, then debit lines on the cost and input tax accounts, then a header, and
            // saves them. Returns 1 on success, -2 when a save fails (after undoing), and -3 when
            // no credit data was found.
            DBResult result = new DBResult();

            string sSqlCCY = "";
            string sContent = "";
            // sCCY starts as RMB and is overwritten by every foreign-currency line, so the
            // header's FCY is the currency of the last foreign line built, or RMB if there are
            // none.
            string sCCY = "RMB";

            // AR keeps the rate of the last credit line built and is used when the opening totals
            // are computed after the credit lines.
            decimal AR = 0;

            decimal AMTDR = 0;
            decimal AMTCR = 0;

            decimal AMTDRF = 0;
            decimal AMTCRF = 0;

            decimal zfAMTDR = 0;
            decimal zfAMTCR = 0;

            // TVW, the voucher type from setup, goes into the header's VKNO and replaces "记" in
            // VOUALLNO.
            string TVW = dsCwDesign.Tables[0].Rows[0]["TVW"].ToString().Trim();
            T_ALL_DA da = new T_ALL_DA();
            // The first four characters of the accounting date pick the year whose account rows
            // are loaded below.
            string sACCGL = BasicDataRefDAL.GetACCDATE();


            //取科目信息
            //应付账款
            sSqlCCY = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCGL + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
            // Each setup account id is looked up in cw_accitems_gl for that year; the row supplies
            // name, direction, parent and the flags for customer, staff, department, item and
            // currency accounting.
            DataSet dsAP = da.GetAllSQL(sSqlCCY);
            //应付账款-外币
            sSqlCCY = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCGL + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim() + "'";
            DataSet dsAPFC = da.GetAllSQL(sSqlCCY);
            sSqlCCY = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCGL + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() + "'";
            DataSet dsMBSPENDING = da.GetAllSQL(sSqlCCY);
            sSqlCCY = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCGL + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim() + "'";
            DataSet dsTMSFC = da.GetAllSQL(sSqlCCY);
            //增值税进项
            sSqlCCY = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCGL + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["INPUTTAX"].ToString().Trim() + "'";
            DataSet dsINPUTTAX = da.GetAllSQL(sSqlCCY);

            string PaperNo = "";
            string corpname = "";
            // PaperNo lists the extra columns that credit (payable) queries select and order by so
            // each line can carry customer name and invoice number in its summary.
            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                PaperNo += ",CUSTOMERNAME";
            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                PaperNo += ",INVOICENO";
            //是否合并金额为0的科目
            if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
            {
                // corpname holds the same columns for the cost and tax queries, but only when
                // ISMBINCOME is "False"; otherwise those queries group without them, merging bills
                // into fewer lines.
                if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                    corpname += ",CUSTOMERNAME";
                if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                    corpname += ",INVOICENO";
            }

            // One new ORDNO ties the header to all its lines.
            string ORDNO = getGid();

            string SQLDR0 = "";
            string SQLCR0 = "";
            string SQLDRF = "";
            string SQLCRF = "";
            string zfSQLDR = "";
            string zfSQLCR = "";

            // V1 collects the lines in build order, and that order becomes their ITEMNO when
            // saved.
            List<MsCwVouitemsGl> V1 = new List<MsCwVouitemsGl>();

            // With ISRATE true, every amount uses each row's own EXCHANGERATE; otherwise rates
            // from bodyList override it by currency.
            if (headData.ISRATE == true)
            {
                //取实际汇率
                if (dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim())
                {
                    // When the same account is used for RMB and foreign payables, one set of
                    // dimension columns built from the AP account serves both queries.
                    string conName = "";

                    //根据科目的类型判断
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        // A customer-accounted account needs CUSTOMERNAME in the query so each
                        // line can be tagged with its customer.
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            // If PaperNo already has CUSTOMERNAME, adding it again would repeat
                            // the column in the select and order lists.
                            if (PaperNo.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        // Staff-accounted accounts need SALE so the line can carry the staff
                        // value.
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        // OPLBNAME is selected only when mapping rows exist, because without them
                        // no item could be matched anyway.
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //检查币别科目
                    if (dsAP.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //本币
                        SQLDR0 = "SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                        // RMB payable rows, one per bill row with no grouping; hj is AMOUNT times
                        // EXCHANGERATE rounded to two decimals.
                        SQLDR0 = SQLDR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                        SQLDR0 = SQLDR0 + " ORDER BY CURRENCY" + PaperNo + conName;

                        //外币
                        SQLCR0 = "SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                        // Foreign payable rows, ordered by currency so lines of the same currency
                        // sit together.
                        SQLCR0 = SQLCR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                        SQLCR0 = SQLCR0 + " ORDER BY CURRENCY" + PaperNo + conName;
                    }
                    else
                    {
                        // For an account without currency accounting, a single query covers every
                        // currency and SQLCR0 stays empty, so no foreign credit lines are built.
                        SQLDR0 = "SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                        SQLDR0 = SQLDR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                        SQLDR0 = SQLDR0 + " ORDER BY VOUNO" + PaperNo + conName;
                    }
                }
                else
                {
                    // Separate RMB and foreign payable accounts: each query gets dimension columns
                    // built from its own account's flags.
                    string conName = "";

                    //根据科目的类型判断
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (PaperNo.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }
                    //应付账款本币
                    SQLDR0 = "SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                    // RMB rows for the AP account; the dimension columns come from the AP account
                    // row.
                    SQLDR0 = SQLDR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    SQLDR0 = SQLDR0 + " ORDER BY VOUNO" + PaperNo + conName;

                    //应付账款外币
                    conName = "";

                    //根据科目的类型判断
                    if (dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (PaperNo.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    // Foreign rows for the APFC account, with dimension columns rebuilt from the
                    // APFC account flags.
                    SQLCR0 = "SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                    SQLCR0 = SQLCR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    SQLCR0 = SQLCR0 + " ORDER BY CURRENCY" + PaperNo + conName;
                }

                // When one account handles RMB and foreign costs, a single set of dimension
                // columns built from the MBSPENDING account serves both.
                if (dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim())
                {
                    string conName = "";

                    //根据科目的类型判断
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        // The customer test uses corpname instead of PaperNo, because cost queries
                        // group by corpname's columns.
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (corpname.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //检查币别科目
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //本币
                        SQLDRF = "SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(AMOUNT)-SUM(TAX)) AS hj " + corpname + conName;
                        // RMB cost rows are grouped and net of tax; for RMB, hj equals je, so
                        // AMOUNT 1130 with TAX 130 gives 1000.
                        SQLDRF = SQLDRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                        SQLDRF = SQLDRF + " group BY CURRENCY,EXCHANGERATE" + corpname + conName;
                        SQLDRF = SQLDRF + " ORDER BY CURRENCY" + corpname + conName;

                        //外币
                        SQLCRF = "SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + corpname + conName;
                        // Foreign cost hj rounds each row's amount and tax at the rate before
                        // summing, matching how credit lines are rounded: amounts 100 and 50 with
                        // tax 13 at rate 7.1 give 710.00+355.00-92.30=972.70 with je 137.
                        SQLCRF = SQLCRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                        SQLCRF = SQLCRF + " group BY CURRENCY,EXCHANGERATE" + corpname + conName;
                        SQLCRF = SQLCRF + " ORDER BY CURRENCY" + corpname + conName;
                    }
                    else
                    {
                        // Without currency accounting, every currency is grouped together by VOUNO
                        // and SQLCRF stays empty, so no foreign cost lines are built.
                        SQLDRF = "SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + corpname + conName;
                        SQLDRF = SQLDRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                        SQLDRF = SQLDRF + " group BY VOUNO" + corpname + conName;
                        SQLDRF = SQLDRF + " ORDER BY VOUNO" + corpname + conName;
                    }
                }
                else
                {
                    // Separate cost accounts: the RMB query uses MBSPENDING's flags and the
                    // foreign query uses TMSFC's.
                    string conName = "";

                    //根据科目的类型判断
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (corpname.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //本币
                    SQLDRF = "SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(AMOUNT)-SUM(TAX)) AS hj " + corpname + conName;
                    // RMB costs for the MBSPENDING account, grouped by VOUNO and any dimension
                    // columns.
                    SQLDRF = SQLDRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    SQLDRF = SQLDRF + " group BY VOUNO" + corpname + conName;
                    SQLDRF = SQLDRF + " ORDER BY VOUNO" + corpname + conName;

                    conName = "";

                    //根据科目的类型判断
                    if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (corpname.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //外币
                    SQLCRF = "SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)))-SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE)))) AS hj " + corpname + conName;
                    // Foreign costs for TMSFC, grouped by currency and rate so each distinct rate
                    // gives its own line.
                    SQLCRF = SQLCRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    SQLCRF = SQLCRF + " group BY CURRENCY,EXCHANGERATE" + corpname + conName;
                    SQLCRF = SQLCRF + " ORDER BY CURRENCY" + corpname + conName;
                }

                //增值税进项
                string taxName = "";

                //根据科目的类型判断
                if (dsINPUTTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    // taxName gathers the dimension columns that the INPUTTAX account needs, using
                    // the same duplicate test against corpname.
                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                    {
                        taxName += ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (corpname.IndexOf("CUSTOMERNAME") < 0)
                        {
                            taxName += ",CUSTOMERNAME";
                        }
                    }
                }
                //判断类型是否是人员
                if (dsINPUTTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    taxName += ",SALE";
                }
                //判断类型是否是部门
                if (dsINPUTTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    taxName += ",DEPTGID";
                }
                //判断类型是否是核算项目
                if (dsINPUTTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        taxName += ",OPLBNAME";
                    }
                }

                //检查币别科目
                if (dsINPUTTAX.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    //本币
                    zfSQLDR = "SELECT EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(TAX*EXCHANGERATE) AS hj " + corpname + taxName;
                    // TAX<>0 drops bills with no tax, so a batch without tax gives no tax lines.
                    zfSQLDR = zfSQLDR + " From VW_ch_fee_invoicehexiao WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    zfSQLDR = zfSQLDR + " group BY CURRENCY,EXCHANGERATE" + corpname + taxName;
                    zfSQLDR = zfSQLDR + " ORDER BY CURRENCY" + corpname + taxName;

                    //外币
                    zfSQLCR = "SELECT EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE))) AS hj " + corpname + taxName;
                    // Foreign tax hj is each row's TAX times rate, rounded to two decimals and
                    // then summed.
                    zfSQLCR = zfSQLCR + " From VW_ch_fee_invoicehexiao WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    zfSQLCR = zfSQLCR + " group BY CURRENCY,EXCHANGERATE" + corpname + taxName;
                    zfSQLCR = zfSQLCR + " ORDER BY CURRENCY" + corpname + taxName;
                }
                else
                {
                    // Without currency accounting, one query covers every currency and zfSQLCR
                    // stays empty.
                    zfSQLDR = "SELECT SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*EXCHANGERATE))) AS hj " + corpname + taxName;
                    zfSQLDR = zfSQLDR + " From VW_ch_fee_invoicehexiao WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                    zfSQLDR = zfSQLDR + " group BY VOUNO" + corpname + taxName;
                    zfSQLDR = zfSQLDR + " ORDER BY VOUNO" + corpname + taxName;
                }
            }
            else
            {
                // Rrdm becomes the WHEN branches of a CASE expression that replaces EXCHANGERATE
                // by currency with rates supplied in bodyList.
                string Rrdm = "";

                if (bodyList != null)
                {
                    if (bodyList.Count > 0)
                    {
                        for (int i = 0; i < bodyList.Count; i++)
                        {
                            decimal dRate;
                            // Rates are parsed with the invariant culture; entries that fail to
                            // parse are skipped, so those currencies keep their row rate.
                            if (!decimal.TryParse(bodyList[i].FCYEXRATE.ToString().Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out dRate))
                                continue;
                            // Each entry adds one branch: CURR "USD" with FCYEXRATE "7.2" gives "
                            // WHEN CURRENCY='USD' THEN 7.2"; the currency code has apostrophes
                            // doubled.
                            Rrdm = Rrdm + " WHEN CURRENCY='" + bodyList[i].CURR.ToString().Trim().Replace("'", "''") + "' THEN " + dRate.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }

                // With no usable rates, this branch never matches, keeping "CASE ... ELSE
                // EXCHANGERATE END" valid SQL that always yields the row's own rate.
                if (Rrdm == "")
                    Rrdm = " WHEN 1=0 THEN EXCHANGERATE";

                //取暂估汇率
                if (dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim())
                {
                    // Shared payable account under override rates: dimension columns come from the
                    // AP account, as in the other mode.
                    string conName = "";

                    //根据科目的类型判断
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (PaperNo.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //检查币别科目
                    if (dsAP.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //本币
                        SQLDR0 = "SELECT EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                        SQLDR0 = SQLDR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                        SQLDR0 = SQLDR0 + " ORDER BY CURRENCY" + PaperNo + conName;

                        //外币
                        SQLCR0 = "SELECT (CASE" + Rrdm + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*(CASE" + Rrdm + " ELSE EXCHANGERATE END))) AS hj " + PaperNo + conName;
                        // The CASE expression appears both as the output EXCHANGERATE and inside
                        // hj, so the line's rate and amount use the same override.
                        SQLCR0 = SQLCR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                        SQLCR0 = SQLCR0 + " ORDER BY CURRENCY" + PaperNo + conName;
                    }
                    else
                    {
                        // Without currency accounting, all currencies go through one query and the
                        // override rate is applied to every row.
                        SQLDR0 = "SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*(CASE" + Rrdm + " ELSE EXCHANGERATE END))) AS hj " + PaperNo + conName;
                        SQLDR0 = SQLDR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                        SQLDR0 = SQLDR0 + " ORDER BY VOUNO" + PaperNo + conName;
                    }
                }
                else
                {
                    // Separate payable accounts under override rates; the RMB query keeps the row
                    // rate, since RMB gets no override.
                    string conName = "";

                    //根据科目的类型判断
                    if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (PaperNo.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }
                    //应付账款本币
                    SQLDR0 = "SELECT AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*EXCHANGERATE)) AS hj " + PaperNo + conName;
                    SQLDR0 = SQLDR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    SQLDR0 = SQLDR0 + " ORDER BY VOUNO" + PaperNo + conName;

                    conName = "";

                    //根据科目的类型判断
                    if (dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (PaperNo.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }
                    //应付账款外币
                    SQLCR0 = "SELECT (CASE" + Rrdm + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,AMOUNT AS je,Convert(decimal(18,2),(AMOUNT*(CASE" + Rrdm + " ELSE EXCHANGERATE END))) AS hj " + PaperNo + conName;
                    // Foreign payables for APFC with override rates; dimension columns come from
                    // the APFC account flags built just above.
                    SQLCR0 = SQLCR0 + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    SQLCR0 = SQLCR0 + " ORDER BY CURRENCY" + PaperNo + conName;
                }

                // Shared cost account under override rates; dimension columns come from
                // MBSPENDING.
                if (dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() == dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim())
                {
                    string conName = "";

                    //根据科目的类型判断
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (corpname.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //检查币别科目
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                    {
                        //本币
                        SQLDRF = "SELECT EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(AMOUNT)-SUM(TAX)) AS hj " + corpname + conName;
                        SQLDRF = SQLDRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                        SQLDRF = SQLDRF + " group BY CURRENCY,EXCHANGERATE" + corpname + conName;
                        SQLDRF = SQLDRF + " ORDER BY CURRENCY" + corpname + conName;

                        //外币
                        SQLCRF = "SELECT (CASE" + Rrdm + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + Rrdm + " ELSE EXCHANGERATE END))))-SUM(Convert(decimal(18,2),(TAX*(CASE" + Rrdm + " ELSE EXCHANGERATE END))))) AS hj " + corpname + conName;
                        // Amount and tax are each converted at the override rate and rounded per
                        // row before the net is summed.
                        SQLCRF = SQLCRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                        SQLCRF = SQLCRF + " group BY CURRENCY,EXCHANGERATE" + corpname + conName;
                        SQLCRF = SQLCRF + " ORDER BY CURRENCY" + corpname + conName;
                    }
                    else
                    {
                        // One grouped query for all currencies; the override applies to every row
                        // through the CASE.
                        SQLDRF = "SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + Rrdm + " ELSE EXCHANGERATE END))))-SUM(Convert(decimal(18,2),(TAX*(CASE" + Rrdm + " ELSE EXCHANGERATE END))))) AS hj " + corpname + conName;
                        SQLDRF = SQLDRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                        SQLDRF = SQLDRF + " group BY VOUNO" + corpname + conName;
                        SQLDRF = SQLDRF + " ORDER BY VOUNO" + corpname + conName;
                    }
                }
                else
                {
                    string conName = "";

                    //根据科目的类型判断
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (corpname.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //本币
                    SQLDRF = "SELECT (SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(AMOUNT)-SUM(TAX)) AS hj " + corpname + conName;
                    // RMB costs need no rate, so hj is just amount minus tax.
                    SQLDRF = SQLDRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    SQLDRF = SQLDRF + " group BY VOUNO" + corpname + conName;
                    SQLDRF = SQLDRF + " ORDER BY VOUNO" + corpname + conName;

                    conName = "";

                    //根据科目的类型判断
                    if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                        {
                            conName += ",CUSTOMERNAME";
                        }
                        else
                        {
                            if (corpname.IndexOf("CUSTOMERNAME") < 0)
                            {
                                conName += ",CUSTOMERNAME";
                            }
                        }
                    }
                    //判断类型是否是人员
                    if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                    {
                        conName += ",SALE";
                    }
                    //判断类型是否是部门
                    if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                    {
                        conName += ",DEPTGID";
                    }
                    //判断类型是否是核算项目
                    if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                    {
                        if (dsCwDesignItem != null)
                        {
                            conName += ",OPLBNAME";
                        }
                    }

                    //外币
                    SQLCRF = "SELECT (CASE" + Rrdm + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,(SUM(AMOUNT)-SUM(TAX)) AS je,(SUM(Convert(decimal(18,2),(AMOUNT*(CASE" + Rrdm + " ELSE EXCHANGERATE END))))-SUM(Convert(decimal(18,2),(TAX*(CASE" + Rrdm + " ELSE EXCHANGERATE END))))) AS hj " + corpname + conName;
                    // Foreign costs for TMSFC with override rates. The grouping still uses the
                    // row's original EXCHANGERATE, so rows that share a currency but had different
                    // rates become separate lines.
                    SQLCRF = SQLCRF + " From VW_ch_fee_invoicehexiao WHERE 1=1 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    SQLCRF = SQLCRF + " group BY CURRENCY,EXCHANGERATE" + corpname + conName;
                    SQLCRF = SQLCRF + " ORDER BY CURRENCY" + corpname + conName;
                }

                //增值税进项
                string taxName = "";

                //根据科目的类型判断
                if (dsINPUTTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() != "True")
                    {
                        taxName += ",CUSTOMERNAME";
                    }
                    else
                    {
                        if (corpname.IndexOf("CUSTOMERNAME") < 0)
                        {
                            taxName += ",CUSTOMERNAME";
                        }
                    }
                }
                //判断类型是否是人员
                if (dsINPUTTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                {
                    taxName += ",SALE";
                }
                //判断类型是否是部门
                if (dsINPUTTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                {
                    taxName += ",DEPTGID";
                }
                //判断类型是否是核算项目
                if (dsINPUTTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                {
                    if (dsCwDesignItem != null)
                    {
                        taxName += ",OPLBNAME";
                    }
                }

                //检查币别科目
                if (dsINPUTTAX.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    //本币
                    zfSQLDR = "SELECT EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(TAX) AS hj " + corpname + taxName;
                    // RMB tax amounts need no rate, so hj is simply the summed TAX.
                    zfSQLDR = zfSQLDR + " From VW_ch_fee_invoicehexiao WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY='RMB'";
                    zfSQLDR = zfSQLDR + " group BY CURRENCY,EXCHANGERATE" + corpname + taxName;
                    zfSQLDR = zfSQLDR + " ORDER BY CURRENCY" + corpname + taxName;

                    //外币
                    zfSQLCR = "SELECT (CASE" + Rrdm + " ELSE EXCHANGERATE END) as EXCHANGERATE,CURRENCY,SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*(CASE" + Rrdm + " ELSE EXCHANGERATE END)))) AS hj " + corpname + taxName;
                    // Foreign tax converted per row at the override rate and rounded before
                    // summing.
                    zfSQLCR = zfSQLCR + " From VW_ch_fee_invoicehexiao WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim() + " and CURRENCY<>'RMB'";
                    zfSQLCR = zfSQLCR + " group BY CURRENCY,EXCHANGERATE" + corpname + taxName;
                    zfSQLCR = zfSQLCR + " ORDER BY CURRENCY" + corpname + taxName;
                }
                else
                {
                    // Single tax query across currencies, using the override rate for each row.
                    zfSQLDR = "SELECT SUM(TAX) AS je,SUM(Convert(decimal(18,2),(TAX*(CASE" + Rrdm + " ELSE EXCHANGERATE END)))) AS hj " + corpname + taxName;
                    zfSQLDR = zfSQLDR + " From VW_ch_fee_invoicehexiao WHERE 1=1 and TAX<>0 and VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                    zfSQLDR = zfSQLDR + " group BY VOUNO" + corpname + taxName;
                    zfSQLDR = zfSQLDR + " ORDER BY VOUNO" + corpname + taxName;
                }
            }

            // All queries run only after every SQL string is built; the RMB payable, cost and tax
            // queries always run.
            DataSet DSDR0 = da.GetAllSQL(SQLDR0);
            DataSet DSCR0 = null;
            // An empty foreign query string means that branch built no foreign query, so the
            // dataset stays null and no lines are built from it.
            if (SQLCR0.Trim() != "")
                DSCR0 = da.GetAllSQL(SQLCR0);

            DataSet DSDRF = da.GetAllSQL(SQLDRF);
            DataSet DSCRF = null;
            if (SQLCRF.Trim() != "")
                DSCRF = da.GetAllSQL(SQLCRF);

            DataSet DSzf = da.GetAllSQL(zfSQLDR);
            DataSet DSzfCR = null;
            if (zfSQLCR.Trim() != "")
                DSzfCR = da.GetAllSQL(zfSQLCR);

            // Lines are built only if there is credit data; otherwise the claimed VOUNO is cleared
            // and -3 is returned.
            if (DSDR0 != null || DSCR0 != null)
            {
                #region 贷方应付账款本币科目
                // One RMB credit line on the AP account for each row.
                if (DSDR0 != null)
                {
                    for (int i = 0; i < DSDR0.Tables[0].Rows.Count; i++)
                    {
                        //取凭证分录明细内容
                        sContent = "";
                        // The summary is the customer name and/or invoice number from the row,
                        // each preceded by a space, depending on the setup flags.
                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            sContent += " " + DSDR0.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            sContent += " " + DSDR0.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();

                        // ITEMNO starts at 0 and is renumbered when saved; PACCID, PROPERTY and
                        // GRADE start empty or zero.
                        MsCwVouitemsGl ml = new MsCwVouitemsGl();
                        ml.ORDNO = ORDNO.Trim();
                        ml.ITEMNO = 0;            //序号[ITEMNO]
                        ml.PACCID = "";         //合并凭证的科目组ID[PACCID]
                        ml.PROPERTY = 0;          //汇总属性状态 0：未汇总 1：已汇总
                        ml.GRADE = 0;             //科目级别，供自动生成使用

                        AMTCR = AMTCR + decimal.Parse(DSDR0.Tables[0].Rows[i]["hj"].ToString().Trim());
                        ml.ACCID = dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim();       //科目id[V_ACCID]
                        ml.AMTDR = 0;      //借方发生额[AMTDR]
                        // The credit amount is the row's hj, its RMB value.
                        ml.AMTCR = decimal.Parse(DSDR0.Tables[0].Rows[i]["hj"].ToString().Trim());       //贷方发生额[AMTCR]
                        ml.ISFCY = false;         //启用币别 是真，否假[ISFCY]
                        // RMB lines carry currency "RMB" and no foreign amounts.
                        ml.FCYNO = "RMB";        //币别编号[V_FCYNO]
                        ml.FCYDR = 0;      //借方外币金额[FCYDR]
                        ml.FCYCR = 0;      //贷方外币金额[FCYCR]
                        // AMTCRF sums every credit line's hj and later becomes the header's credit
                        // total.
                        AMTCRF = AMTCRF + decimal.Parse(DSDR0.Tables[0].Rows[i]["hj"].ToString().Trim());

                        // Name and accounting flags come from the account row; bool.Parse throws
                        // if a flag column holds anything other than True or False text.
                        ml.ACCNAME = dsAP.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();      //科目名称[V_ACCNAME]
                        ml.ISDEPTACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());    //是否部门核算科目[ISDEPTACC]
                        ml.ISEMPLACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());    //是否职员核算科目[ISEMPLACC]
                        ml.ISCORPACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());    //是否往来科目[ISCORPACC]
                        ml.ISITEMACC = bool.Parse(dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());

                        //借贷方向D/C[DC]
                        if (dsAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            // An account whose direction is "借" is marked D; any other value is
                            // marked C.
                            ml.DC = "D";
                        }
                        else
                        {
                            ml.DC = "C";
                        }

                        //核算项目
                        string sACCITEMName = "";

                        ml.CORPID = "";         //往来单位id[V_CORPID]
                        ml.CUSTOMERNAME = "";   //往来单位名称[CUSTOMERNAME]
                        // Customer-accounted lines take CUSTOMERNAME from the row; CORPID stays
                        // empty.
                        if (dsAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            ml.CORPID = "";
                            ml.CUSTOMERNAME = DSDR0.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();  //往来单位名称
                            // Dimension names are joined with "▁" and added to ACCALL after the
                            // account path.
                            sACCITEMName += "▁" + ml.CUSTOMERNAME;
                        }
                        if (dsAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            ml.SALE = DSDR0.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            sACCITEMName += "▁" + ml.SALE;
                        }

                        if (dsAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            ml.DEPTGID = DSDR0.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            sACCITEMName += "▁" + DSDR0.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }

                        if (dsAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            ml.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                // Every mapping row whose OPTYPE equals the row's OPLBNAME adds
                                // its ITEMNAME; if several match, ITEMGID ends with the last one.
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if ((DSDR0.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim()))
                                    {
                                        ml.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        sACCITEMName += "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }

                        // ACCALL is the text BasicDataRefDAL.setCAGA builds from the account's
                        // PACCGID and name, followed by the dimension names.
                        ml.ACCALL = BasicDataRefDAL.setCAGA(dsAP.Tables[0].Rows[0]["PACCGID"].ToString(), ml.ACCNAME.ToString().Trim()) + sACCITEMName;
                        ml.EXPLAN = sContent;      //摘要[EXPLAN]

                        ml.FCYEXRATE = 1;      //外币汇率/单价[FCYEXRATE]    
                        // RMB lines use rate 1, so AR is reset to 1 here.
                        AR = 1;

                        ml.BLNO = "";            //票据号[BLNO]

                        // ISSYS is the opposite of the setup flag ISVBM.
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            ml.ISSYS = false;       //是否期初数据，暂无用[ISSYS]
                        }
                        else
                        {
                            ml.ISSYS = true;       //是否期初数据，暂无用[ISSYS]
                        }

                        ml.QTYUNIT = "";          //数量单位[QTYUNIT]
                        ml.QTYDR = 0;      //借方数量[QTYDR]
                        ml.QTYCR = 0;      //贷方数量[QTYCR]

                        ml.DEPTID = "";         //部门id[V_DEPTID]
                        ml.EMPLID = "";         //职员id[V_EMPLID]

                        ml.PITEMID = 0;           //父项目核算[PITEMID]
                        ml.ITEMID = "";

                        ml.FIELD1 = "";
                        ml.FIELD2 = "";
                        ml.FIELD3 = "";
                        ml.FIELD4 = "";
                        ml.FIELD5 = "";
                        ml.FIELD6 = "";
                        ml.FIELD7 = "";
                        ml.FIELD8 = "";
                        ml.FIELD9 = "";
                        ml.FIELD10 = "";

                        ml.FSETTLCODE = "";         //结算方式规则号[FSETTLCODE]
                        ml.FSETTLENO = "";         //结算方式规则编码[FSETTLENO]
                        ml.MODIFIEDUSER = strUserID;
                        // The line is only collected here; nothing is saved until the header save
                        // succeeds.
                        V1.Add(ml);
                    }
                }
                #endregion

                #region 贷方应付账款外币科目
                // Foreign credit lines on the APFC account, one per row, with both RMB and foreign
                // amounts.
                if (DSCR0 != null)
                {
                    for (int i = 0; i < DSCR0.Tables[0].Rows.Count; i++)
                    {
                        //取凭证分录明细内容
                        sContent = "";

                        if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                            sContent += " " + DSCR0.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                            sContent += " " + DSCR0.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();

                        MsCwVouitemsGl ml = new MsCwVouitemsGl();
                        ml.ORDNO = ORDNO.Trim();
                        ml.ITEMNO = 0;            //序号[ITEMNO]
                        ml.PACCID = "";         //合并凭证的科目组ID[PACCID]
                        ml.PROPERTY = 0;          //汇总属性状态 0：未汇总 1：已汇总
                        ml.GRADE = 0;             //科目级别，供自动生成使用

                        AMTCR = AMTCR + decimal.Parse(DSCR0.Tables[0].Rows[i]["hj"].ToString().Trim());
                        ml.ACCID = dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim();       //科目id[V_ACCID]
                        ml.AMTDR = 0;      //借方发生额[AMTDR]
                        ml.AMTCR = decimal.Parse(DSCR0.Tables[0].Rows[i]["hj"].ToString().Trim());       //贷方发生额[AMTCR]

                        ml.ISFCY = false;         //启用币别 是真，否假[ISFCY]
                        // The line's currency comes from the row and also becomes the header
                        // currency candidate.
                        ml.FCYNO = DSCR0.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();        //币别编号[V_FCYNO]
                        sCCY = ml.FCYNO;
                        ml.FCYDR = 0;      //借方外币金额[FCYDR]
                        // FCYCR is the foreign amount je, while AMTCR holds its converted hj.
                        ml.FCYCR = decimal.Parse(DSCR0.Tables[0].Rows[i]["je"].ToString().Trim());      //贷方外币金额[FCYCR]
                        AMTCRF = AMTCRF + decimal.Parse(DSCR0.Tables[0].Rows[i]["hj"].ToString().Trim());

                        ml.ACCNAME = dsAPFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();      //科目名称[V_ACCNAME]
                        ml.ISDEPTACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());    //是否部门核算科目[ISDEPTACC]
                        ml.ISEMPLACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());    //是否职员核算科目[ISEMPLACC]
                        ml.ISCORPACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());    //是否往来科目[ISCORPACC]
                        ml.ISITEMACC = bool.Parse(dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());

                        //借贷方向D/C[DC]
                        if (dsAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            ml.DC = "D";
                        }
                        else
                        {
                            ml.DC = "C";
                        }

                        //核算项目
                        string sACCITEMName = "";

                        ml.CORPID = "";         //往来单位id[V_CORPID]
                        ml.CUSTOMERNAME = "";   //往来单位名称[CUSTOMERNAME]
                        if (dsAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            ml.CORPID = "";
                            ml.CUSTOMERNAME = DSCR0.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();  //往来单位名称
                            sACCITEMName += "▁" + ml.CUSTOMERNAME;
                        }
                        if (dsAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            ml.SALE = DSCR0.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            sACCITEMName += "▁" + ml.SALE;
                        }

                        if (dsAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            ml.DEPTGID = DSCR0.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            sACCITEMName += "▁" + DSCR0.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }

                        if (dsAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            ml.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if ((DSCR0.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim()))
                                    {
                                        ml.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        sACCITEMName += "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }

                        ml.ACCALL = BasicDataRefDAL.setCAGA(dsAPFC.Tables[0].Rows[0]["PACCGID"].ToString(), ml.ACCNAME.ToString().Trim()) + sACCITEMName;
                        ml.EXPLAN = sContent;      //摘要[EXPLAN]

                        // The line's rate is the EXCHANGERATE column, which under override rates
                        // is already the CASE result.
                        ml.FCYEXRATE = decimal.Parse(DSCR0.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());      //外币汇率/单价[FCYEXRATE]    
                        // AR keeps this rate, so after the loop it holds the rate of the last
                        // foreign credit line.
                        AR = ml.FCYEXRATE;

                        ml.BLNO = "";            //票据号[BLNO]

                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            ml.ISSYS = false;       //是否期初数据，暂无用[ISSYS]
                        }
                        else
                        {
                            ml.ISSYS = true;       //是否期初数据，暂无用[ISSYS]
                        }

                        ml.QTYUNIT = "";          //数量单位[QTYUNIT]
                        ml.QTYDR = 0;      //借方数量[QTYDR]
                        ml.QTYCR = 0;      //贷方数量[QTYCR]

                        ml.DEPTID = "";         //部门id[V_DEPTID]
                        ml.EMPLID = "";         //职员id[V_EMPLID]

                        ml.PITEMID = 0;           //父项目核算[PITEMID]
                        ml.ITEMID = "";

                        ml.FIELD1 = "";
                        ml.FIELD2 = "";
                        ml.FIELD3 = "";
                        ml.FIELD4 = "";
                        ml.FIELD5 = "";
                        ml.FIELD6 = "";
                        ml.FIELD7 = "";
                        ml.FIELD8 = "";
                        ml.FIELD9 = "";
                        ml.FIELD10 = "";

                        ml.FSETTLCODE = "";         //结算方式规则号[FSETTLCODE]
                        ml.FSETTLENO = "";         //结算方式规则编码[FSETTLENO]
                        ml.MODIFIEDUSER = strUserID;
                        V1.Add(ml);
                    }
                }
                #endregion

                decimal dhXCYD = AMTDRF - AMTCRF;
                decimal dhXCYC = zfAMTDR - zfAMTCR;

                decimal itmpjfje = AMTDRF + zfAMTDR * AR;
                // itmpjfje starts the debit total, and each debit line below adds its AMTDR;
                // itmpdfje becomes the header credit total, built on AMTCRF, which already holds
                // every credit line's hj.
                decimal itmpdfje = AMTCRF + zfAMTCR * AR;

                #region 借方本币差异科目数据

                // RMB cost debit lines on the MBSPENDING account, one per grouped row.
                if (DSDRF != null)
                {
                    for (int i = 0; i < DSDRF.Tables[0].Rows.Count; i++)
                    {
                        //取凭证分录明细内容
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            // The summary is rebuilt only when ISMBINCOME is "False"; otherwise
                            // sContent keeps the text of the last line built before.
                            sContent = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                sContent += " " + DSDRF.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                sContent += " " + DSDRF.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                        }
                        MsCwVouitemsGl ml = new MsCwVouitemsGl();
                        ml.ORDNO = ORDNO.Trim();
                        ml.ITEMNO = 0;            //序号[ITEMNO]
                        ml.PACCID = "";         //合并凭证的科目组ID[PACCID]
                        ml.PROPERTY = 0;          //汇总属性状态 0：未汇总 1：已汇总
                        ml.GRADE = 0;             //科目级别，供自动生成使用

                        ml.ACCID = dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim();       //科目id[V_ACCID]
                        // Debit equals the row's net-of-tax hj, and the header debit total grows
                        // with it.
                        ml.AMTDR = decimal.Parse(DSDRF.Tables[0].Rows[i]["hj"].ToString().Trim());      //借方发生额[AMTDR]
                        ml.AMTCR = 0;       //贷方发生额[AMTCR]
                        itmpjfje = itmpjfje + ml.AMTDR;

                        ml.ISFCY = false;         //启用币别 是真，否假[ISFCY]
                        ml.FCYNO = "RMB";        //币别编号[V_FCYNO]
                        ml.FCYDR = 0;      //借方外币金额[FCYDR]
                        ml.FCYCR = 0;      //贷方外币金额[FCYCR]

                        ml.ACCNAME = dsMBSPENDING.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();      //科目名称[V_ACCNAME]
                        ml.ISDEPTACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());    //是否部门核算科目[ISDEPTACC]
                        ml.ISEMPLACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());    //是否职员核算科目[ISEMPLACC]
                        ml.ISCORPACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());    //是否往来科目[ISCORPACC]
                        ml.ISITEMACC = bool.Parse(dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                        //借贷方向D/C[DC]
                        if (dsMBSPENDING.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            ml.DC = "D";
                        }
                        else
                        {
                            ml.DC = "C";
                        }

                        //核算项目
                        string sACCITEMName = "";

                        ml.CORPID = "";         //往来单位id[V_CORPID]
                        ml.CUSTOMERNAME = "";   //往来单位名称[CUSTOMERNAME]
                        if (dsMBSPENDING.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            ml.CORPID = "";
                            ml.CUSTOMERNAME = DSDRF.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();  //往来单位名称
                            sACCITEMName += "▁" + ml.CUSTOMERNAME;
                        }
                        if (dsMBSPENDING.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            ml.SALE = DSDRF.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            sACCITEMName += "▁" + ml.SALE;
                        }

                        if (dsMBSPENDING.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            ml.DEPTGID = DSDRF.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            sACCITEMName += "▁" + DSDRF.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }

                        if (dsMBSPENDING.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            ml.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if ((DSDRF.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim()))
                                    {
                                        ml.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        sACCITEMName += "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }

                        ml.ACCALL = BasicDataRefDAL.setCAGA(dsMBSPENDING.Tables[0].Rows[0]["PACCGID"].ToString(), ml.ACCNAME.ToString().Trim()) + sACCITEMName;
                        ml.FCYEXRATE = 1;      //外币汇率/单价[FCYEXRATE]    

                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            ml.ISSYS = false;       //是否期初数据，暂无用[ISSYS]
                        }
                        else
                        {
                            ml.ISSYS = true;       //是否期初数据，暂无用[ISSYS]
                        }

                        ml.EXPLAN = sContent;      //摘要[EXPLAN]

                        ml.BLNO = "";            //票据号[BLNO]
                        ml.QTYUNIT = "";          //数量单位[QTYUNIT]
                        ml.QTYDR = 0;      //借方数量[QTYDR]
                        ml.QTYCR = 0;      //贷方数量[QTYCR]

                        ml.DEPTID = "";         //部门id[V_DEPTID]
                        ml.EMPLID = "";         //职员id[V_EMPLID]

                        ml.PITEMID = 0;           //父项目核算[PITEMID]
                        ml.ITEMID = "";

                        ml.FIELD1 = "";
                        ml.FIELD2 = "";
                        ml.FIELD3 = "";
                        ml.FIELD4 = "";
                        ml.FIELD5 = "";
                        ml.FIELD6 = "";
                        ml.FIELD7 = "";
                        ml.FIELD8 = "";
                        ml.FIELD9 = "";
                        ml.FIELD10 = "";

                        ml.FSETTLCODE = "";         //结算方式规则号[FSETTLCODE]
                        ml.FSETTLENO = "";         //结算方式规则编码[FSETTLENO]
                        ml.MODIFIEDUSER = strUserID;
                        V1.Add(ml);
                    }
                }
                #endregion

                #region 借方外币差异科目数据
                // Foreign cost debit lines on the TMSFC account, with the foreign net amount in
                // FCYDR.
                if (DSCRF != null)
                {
                    for (int i = 0; i < DSCRF.Tables[0].Rows.Count; i++)
                    {
                        //取凭证分录明细内容
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            sContent = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                sContent += " " + DSCRF.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                sContent += " " + DSCRF.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                        }
                        MsCwVouitemsGl ml = new MsCwVouitemsGl();
                        ml.ORDNO = ORDNO.Trim();
                        ml.ITEMNO = 0;            //序号[ITEMNO]
                        ml.PACCID = "";         //合并凭证的科目组ID[PACCID]
                        ml.PROPERTY = 0;          //汇总属性状态 0：未汇总 1：已汇总
                        ml.GRADE = 0;             //科目级别，供自动生成使用

                        ml.ACCID = dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim();       //科目id[V_ACCID]
                        // AMTDR is the rounded, converted net amount; it is also added to the
                        // header debit total.
                        ml.AMTDR = decimal.Parse(DSCRF.Tables[0].Rows[i]["hj"].ToString().Trim());      //借方发生额[AMTDR]
                        ml.AMTCR = 0;      //贷方发生额[AMTCR]
                        itmpjfje = itmpjfje + ml.AMTDR;

                        ml.ISFCY = false;         //启用币别 是真，否假[ISFCY]
                        ml.FCYNO = DSCRF.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();        //币别编号[V_FCYNO]
                        sCCY = ml.FCYNO;
                        // FCYDR is the foreign net amount je, amount minus tax in the bill's
                        // currency.
                        ml.FCYDR = decimal.Parse(DSCRF.Tables[0].Rows[i]["je"].ToString().Trim());      //借方外币金额[FCYDR]
                        ml.FCYCR = 0;      //贷方外币金额[FCYCR]

                        ml.ACCNAME = dsTMSFC.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();      //科目名称[V_ACCNAME]
                        ml.ISDEPTACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());    //是否部门核算科目[ISDEPTACC]
                        ml.ISEMPLACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());    //是否职员核算科目[ISEMPLACC]
                        ml.ISCORPACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());    //是否往来科目[ISCORPACC]
                        ml.ISITEMACC = bool.Parse(dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());

                        //借贷方向D/C[DC]
                        if (dsTMSFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            ml.DC = "D";
                        }
                        else
                        {
                            ml.DC = "C";
                        }

                        //核算项目
                        string sACCITEMName = "";

                        ml.CORPID = "";         //往来单位id[V_CORPID]
                        ml.CUSTOMERNAME = "";   //往来单位名称[CUSTOMERNAME]
                        if (dsTMSFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            ml.CORPID = "";
                            ml.CUSTOMERNAME = DSCRF.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();  //往来单位名称
                            sACCITEMName += "▁" + ml.CUSTOMERNAME;
                        }
                        if (dsTMSFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            ml.SALE = DSCRF.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            sACCITEMName += "▁" + ml.SALE;
                        }

                        if (dsTMSFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            ml.DEPTGID = DSCRF.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            sACCITEMName += "▁" + DSCRF.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }

                        if (dsTMSFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            ml.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if ((DSCRF.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim()))
                                    {
                                        ml.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        sACCITEMName += "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }

                        ml.ACCALL = BasicDataRefDAL.setCAGA(dsTMSFC.Tables[0].Rows[0]["PACCGID"].ToString(), ml.ACCNAME.ToString().Trim()) + sACCITEMName;

                        // The rate comes from the grouped row, which is grouped by currency and
                        // rate so it holds one value.
                        ml.FCYEXRATE = decimal.Parse(DSCRF.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());      //外币汇率/单价[FCYEXRATE] 

                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            ml.ISSYS = false;       //是否期初数据，暂无用[ISSYS]
                        }
                        else
                        {
                            ml.ISSYS = true;       //是否期初数据，暂无用[ISSYS]
                        }

                        ml.EXPLAN = sContent;      //摘要[EXPLAN]

                        ml.BLNO = "";            //票据号[BLNO]
                        ml.QTYUNIT = "";          //数量单位[QTYUNIT]
                        ml.QTYDR = 0;      //借方数量[QTYDR]
                        ml.QTYCR = 0;      //贷方数量[QTYCR]

                        ml.DEPTID = "";         //部门id[V_DEPTID]
                        ml.EMPLID = "";         //职员id[V_EMPLID]

                        ml.PITEMID = 0;           //父项目核算[PITEMID]
                        ml.ITEMID = "";

                        ml.FIELD1 = "";
                        ml.FIELD2 = "";
                        ml.FIELD3 = "";
                        ml.FIELD4 = "";
                        ml.FIELD5 = "";
                        ml.FIELD6 = "";
                        ml.FIELD7 = "";
                        ml.FIELD8 = "";
                        ml.FIELD9 = "";
                        ml.FIELD10 = "";

                        ml.FSETTLCODE = "";         //结算方式规则号[FSETTLCODE]
                        ml.FSETTLENO = "";         //结算方式规则编码[FSETTLENO]
                        ml.MODIFIEDUSER = strUserID;
                        V1.Add(ml);
                    }
                }
                #endregion

                #region 借方增值税进项本币科目数据
                // RMB input tax debit lines on the INPUTTAX account; only rows with non-zero tax
                // exist in this dataset.
                if (DSzf != null)
                {
                    for (int i = 0; i < DSzf.Tables[0].Rows.Count; i++)
                    {
                        //取凭证分录明细内容
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            sContent = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                sContent += " " + DSzf.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                sContent += " " + DSzf.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                        }

                        MsCwVouitemsGl ml = new MsCwVouitemsGl();
                        ml.ORDNO = ORDNO.Trim();
                        ml.ITEMNO = 0;            //序号[ITEMNO]
                        ml.PACCID = "";         //合并凭证的科目组ID[PACCID]
                        ml.PROPERTY = 0;          //汇总属性状态 0：未汇总 1：已汇总
                        ml.GRADE = 0;             //科目级别，供自动生成使用

                        ml.ACCID = dsCwDesign.Tables[0].Rows[0]["INPUTTAX"].ToString().Trim();       //科目id[V_ACCID]
                        // The tax debit is the summed tax hj and is added to the header debit
                        // total.
                        ml.AMTDR = decimal.Parse(DSzf.Tables[0].Rows[i]["hj"].ToString().Trim());      //借方发生额[AMTDR]
                        ml.AMTCR = 0;      //贷方发生额[AMTCR]
                        itmpjfje = itmpjfje + ml.AMTDR;

                        ml.ISFCY = false;         //启用币别 是真，否假[ISFCY]
                        ml.FCYNO = "RMB";        //币别编号[V_FCYNO]
                        ml.FCYDR = 0;      //借方外币金额[FCYDR]
                        ml.FCYCR = 0;      //贷方外币金额[FCYCR]

                        ml.ACCNAME = dsINPUTTAX.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();      //科目名称[V_ACCNAME]
                        ml.ISDEPTACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());    //是否部门核算科目[ISDEPTACC]
                        ml.ISEMPLACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());    //是否职员核算科目[ISEMPLACC]
                        ml.ISCORPACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());    //是否往来科目[ISCORPACC]
                        ml.ISITEMACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());

                        //借贷方向D/C[DC]
                        if (dsINPUTTAX.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            ml.DC = "D";
                        }
                        else
                        {
                            ml.DC = "C";
                        }

                        //核算项目
                        string sACCITEMName = "";

                        ml.CORPID = "";         //往来单位id[V_CORPID]
                        ml.CUSTOMERNAME = "";   //往来单位名称[CUSTOMERNAME]
                        if (dsINPUTTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            ml.CORPID = "";
                            ml.CUSTOMERNAME = DSzf.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();  //往来单位名称
                            sACCITEMName += "▁" + ml.CUSTOMERNAME;
                        }
                        if (dsINPUTTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            ml.SALE = DSzf.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            sACCITEMName += "▁" + ml.SALE;
                        }

                        if (dsINPUTTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            ml.DEPTGID = DSzf.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            sACCITEMName += "▁" + DSzf.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }

                        if (dsINPUTTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            ml.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if ((DSzf.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim()))
                                    {
                                        ml.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        sACCITEMName += "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }

                        ml.ACCALL = BasicDataRefDAL.setCAGA(dsINPUTTAX.Tables[0].Rows[0]["PACCGID"].ToString(), ml.ACCNAME.ToString().Trim()) + sACCITEMName;

                        ml.FCYEXRATE = 1;      //外币汇率/单价[FCYEXRATE]    
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            ml.ISSYS = false;       //是否期初数据，暂无用[ISSYS]
                        }
                        else
                        {
                            ml.ISSYS = true;       //是否期初数据，暂无用[ISSYS]
                        }
                        ml.EXPLAN = sContent;      //摘要[EXPLAN]

                        ml.BLNO = "";            //票据号[BLNO]
                        ml.QTYUNIT = "";          //数量单位[QTYUNIT]
                        ml.QTYDR = 0;      //借方数量[QTYDR]
                        ml.QTYCR = 0;      //贷方数量[QTYCR]

                        ml.DEPTID = "";         //部门id[V_DEPTID]
                        ml.EMPLID = "";         //职员id[V_EMPLID]

                        ml.PITEMID = 0;           //父项目核算[PITEMID]
                        ml.ITEMID = "";

                        ml.FIELD1 = "";
                        ml.FIELD2 = "";
                        ml.FIELD3 = "";
                        ml.FIELD4 = "";
                        ml.FIELD5 = "";
                        ml.FIELD6 = "";
                        ml.FIELD7 = "";
                        ml.FIELD8 = "";
                        ml.FIELD9 = "";
                        ml.FIELD10 = "";

                        ml.FSETTLCODE = "";         //结算方式规则号[FSETTLCODE]
                        ml.FSETTLENO = "";         //结算方式规则编码[FSETTLENO]
                        ml.MODIFIEDUSER = strUserID;
                        V1.Add(ml);
                    }
                }
                #endregion

                #region 借方增值税进项外币科目数据
                // Foreign input tax debit lines, also on INPUTTAX, keeping the tax in its own
                // currency in FCYDR.
                if (DSzfCR != null)
                {
                    for (int i = 0; i < DSzfCR.Tables[0].Rows.Count; i++)
                    {
                        //取凭证分录明细内容
                        if (dsCwDesign.Tables[0].Rows[0]["ISMBINCOME"].ToString().Trim() == "False")
                        {
                            sContent = "";
                            if (dsCwDesign.Tables[0].Rows[0]["ISCLIENTNAME"].ToString().Trim() == "True")
                                sContent += " " + DSzfCR.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                            if (dsCwDesign.Tables[0].Rows[0]["ISCUSTNO"].ToString().Trim() == "True")
                                sContent += " " + DSzfCR.Tables[0].Rows[i]["INVOICENO"].ToString().Trim();
                        }
                        MsCwVouitemsGl ml = new MsCwVouitemsGl();
                        ml.ORDNO = ORDNO.Trim();
                        ml.ITEMNO = 0;            //序号[ITEMNO]
                        ml.PACCID = "";         //合并凭证的科目组ID[PACCID]
                        ml.PROPERTY = 0;          //汇总属性状态 0：未汇总 1：已汇总
                        ml.GRADE = 0;             //科目级别，供自动生成使用

                        ml.ACCID = dsCwDesign.Tables[0].Rows[0]["INPUTTAX"].ToString().Trim();       //科目id[V_ACCID]
                        ml.AMTDR = decimal.Parse(DSzfCR.Tables[0].Rows[i]["hj"].ToString().Trim());      //借方发生额[AMTDR]
                        ml.AMTCR = 0;      //贷方发生额[AMTCR]
                        itmpjfje = itmpjfje + ml.AMTDR;

                        ml.ISFCY = false;         //启用币别 是真，否假[ISFCY]
                        ml.FCYNO = DSzfCR.Tables[0].Rows[i]["CURRENCY"].ToString().Trim();        //币别编号[V_FCYNO]
                        sCCY = ml.FCYNO;
                        // FCYDR is the summed foreign tax je; AMTDR holds its converted value.
                        ml.FCYDR = decimal.Parse(DSzfCR.Tables[0].Rows[i]["je"].ToString().Trim());      //借方外币金额[FCYDR]
                        ml.FCYCR = 0;      //贷方外币金额[FCYCR]

                        ml.ACCNAME = dsINPUTTAX.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();      //科目名称[V_ACCNAME]
                        ml.ISDEPTACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());    //是否部门核算科目[ISDEPTACC]
                        ml.ISEMPLACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());    //是否职员核算科目[ISEMPLACC]
                        ml.ISCORPACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());    //是否往来科目[ISCORPACC]
                        ml.ISITEMACC = bool.Parse(dsINPUTTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());

                        //借贷方向D/C[DC]
                        if (dsINPUTTAX.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                        {
                            ml.DC = "D";
                        }
                        else
                        {
                            ml.DC = "C";
                        }

                        //核算项目
                        string sACCITEMName = "";

                        ml.CORPID = "";         //往来单位id[V_CORPID]
                        ml.CUSTOMERNAME = "";   //往来单位名称[CUSTOMERNAME]
                        if (dsINPUTTAX.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                        {
                            ml.CORPID = "";
                            ml.CUSTOMERNAME = DSzfCR.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();  //往来单位名称
                            sACCITEMName += "▁" + ml.CUSTOMERNAME;
                        }
                        if (dsINPUTTAX.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim() == "True")
                        {
                            ml.SALE = DSzfCR.Tables[0].Rows[i]["SALE"].ToString().Trim();
                            sACCITEMName += "▁" + ml.SALE;
                        }

                        if (dsINPUTTAX.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim() == "True")
                        {
                            ml.DEPTGID = DSzfCR.Tables[0].Rows[i]["DEPTGID"].ToString().Trim();
                            sACCITEMName += "▁" + DSzfCR.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim();
                        }

                        if (dsINPUTTAX.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim() == "True")
                        {
                            ml.ITEMGID = "";
                            if (dsCwDesignItem != null)
                            {
                                for (int k = 0; k < dsCwDesignItem.Tables[0].Rows.Count; k++)
                                {
                                    if ((DSzfCR.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[k]["OPTYPE"].ToString().Trim()))
                                    {
                                        ml.ITEMGID = dsCwDesignItem.Tables[0].Rows[k]["ITEMGID"].ToString().Trim();
                                        sACCITEMName += "▁" + dsCwDesignItem.Tables[0].Rows[k]["ITEMNAME"].ToString().Trim();
                                    }
                                }
                            }
                        }

                        ml.ACCALL = BasicDataRefDAL.setCAGA(dsINPUTTAX.Tables[0].Rows[0]["PACCGID"].ToString(), ml.ACCNAME.ToString().Trim()) + sACCITEMName;

                        ml.FCYEXRATE = decimal.Parse(DSzfCR.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());      //外币汇率/单价[FCYEXRATE]    
                        if (dsCwDesign.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                        {
                            ml.ISSYS = false;       //是否期初数据，暂无用[ISSYS]
                        }
                        else
                        {
                            ml.ISSYS = true;       //是否期初数据，暂无用[ISSYS]
                        }
                        ml.EXPLAN = sContent;      //摘要[EXPLAN]

                        ml.BLNO = "";            //票据号[BLNO]
                        ml.QTYUNIT = "";          //数量单位[QTYUNIT]
                        ml.QTYDR = 0;      //借方数量[QTYDR]
                        ml.QTYCR = 0;      //贷方数量[QTYCR]

                        ml.DEPTID = "";         //部门id[V_DEPTID]
                        ml.EMPLID = "";         //职员id[V_EMPLID]

                        ml.PITEMID = 0;           //父项目核算[PITEMID]
                        ml.ITEMID = "";

                        ml.FIELD1 = "";
                        ml.FIELD2 = "";
                        ml.FIELD3 = "";
                        ml.FIELD4 = "";
                        ml.FIELD5 = "";
                        ml.FIELD6 = "";
                        ml.FIELD7 = "";
                        ml.FIELD8 = "";
                        ml.FIELD9 = "";
                        ml.FIELD10 = "";

                        ml.FSETTLCODE = "";         //结算方式规则号[FSETTLCODE]
                        ml.FSETTLENO = "";         //结算方式规则编码[FSETTLENO]
                        ml.MODIFIEDUSER = strUserID;
                        V1.Add(ml);
                    }
                }
                #endregion

                // The header uses the same ORDNO as the lines and takes its date, year and month
                // from VOUDATE.
                MsCwVouchersGl mh = new MsCwVouchersGl();
                mh.ORDNO = ORDNO.Trim();   //系统传票编码[ORDNO]
                mh.VOUDATE = headData.VOUDATE;    //传票日期[VOUDATE]
                // cfVOUALLNO is "记", four year digits and two month digits, so the sequence starts
                // at position 7; four characters such as "0012" become "12" after int.Parse.
                mh.VOUNO = int.Parse(cfVOUALLNO.Substring(7, 4)).ToString();        //顺序号[VOUNO]
                mh.ACCYEAR = DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString();   //会计年度[V_ACCYEAR]
                // The month is padded to two digits, so month 3 is stored as "03".
                mh.ACCMONTH = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString(); //会计期间[V_ACCMONTH]
                if (mh.ACCMONTH.ToString().Length == 1)
                {
                    mh.ACCMONTH = "0" + mh.ACCMONTH.ToString();
                }
                mh.VKNO = TVW.Trim();
                // VOUALLNO keeps the number but swaps the "记" prefix for the voucher type TVW.
                mh.VOUALLNO = cfVOUALLNO.Replace("记", TVW.Trim()); ;
                mh.ATTACHS = 1;       //附件张数[ATTACHS]

                // Header totals are the summed debit and credit amounts of the lines.
                mh.AMTDR = itmpjfje;      //借方金额合计[AMTDR]

                mh.AMTCR = itmpdfje;      //贷方金额合计[AMTCR]

                // The header currency is the currency of the last foreign line built, or RMB if
                // there was none.
                mh.FCY = sCCY;   //币别[V_FCY]

                mh.QTY = "";           //数量[QTY]
                mh.VOUPROP = "";        //传票种类[VOUPROP]
                mh.PREPARED = headData.PREPARED.ToString().Trim();      //制单人[PREPARED]
                mh.CHECKED = "";        //审核人[CHECKED]
                mh.ENTERED = "";        //记账人[ENTERED]

                mh.ERRMSG = "";        //错误信息[ERRMSG]
                mh.ISDELETE = false;     //删除标记[ISDELETE]
                mh.DELETEUSER = "";        //删除人[DELETEUSER]

                // Marks the header for insert when ModelObjectDB saves it.
                mh.DbOperationType = DbOperationType.Add;

                ModelObjectDB objCwVouchersadd = new ModelObjectDB();
                // The header is saved before any line, so a failed header save leaves no lines
                // behind.
                result = objCwVouchersadd.Save(mh);

                //判断凭证主表写入是否成功
                if (result.Success == true)
                {
                    // Lines are numbered 1, 2, 3 in V1 order: payable credits first, then cost,
                    // then tax debits.
                    int S = 1;
                    foreach (MsCwVouitemsGl ml in V1)
                    {
                        // Each line gets a fresh GID just before it is saved.
                        ml.GID = System.Guid.NewGuid().ToString();
                        ml.ITEMNO = S;
                        ml.DbOperationType = DbOperationType.Add;
                        ModelObjectDB objCwVouitemaddml = new ModelObjectDB();
                        DBResult resultml = objCwVouitemaddml.Save(ml);
                        if (!resultml.Success)
                        {
                            // A failed line save deletes the voucher by ORDNO and clears VOUNO on
                            // these bills so they can be vouchered again.
                            MsCwVouchersGlDAL.MsCwVouchersGlDAL.Delete(ORDNO.Trim(), strUserID);
                            string sSqlCW = "update ch_fee_invoicehexiao set VOUNO='' where VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                            bool bCW = da.GetExecuteSqlCommand(sSqlCW);
                            return -2;
                        }
                        S++;
                    }
                }
                else
                {
                    // If the header save fails, the claimed number is removed from the bills and
                    // nothing else is written.
                    string sSqlCW = "update ch_fee_invoicehexiao set VOUNO='' where VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                    bool bCW = da.GetExecuteSqlCommand(sSqlCW);
                    return -2;
                }
            }
            else
            {
                // No credit data means no voucher; the number is removed from the bills so they
                // are free again.
                string sSqlCW = "update ch_fee_invoicehexiao set VOUNO='' where VOUNO='" + cfVOUALLNO + "'" + sAndGids.Trim();
                bool bCW = da.GetExecuteSqlCommand(sSqlCW);

                return -3;
            }

            // Reached only when the header and every line saved successfully.
            return 1;

        }
        /// <summary>
        /// Returns "VOU" followed by a new GUID with its hyphens removed: 3 plus 32 hex characters,
        /// 35 in all.
        /// </summary>
        public static string getGid()
        {
            string gid = System.Guid.NewGuid().ToString();

            gid = gid.Replace("-", "");

            gid = "VOU" + gid;

            return gid;
        }
    }
}

/*
 * Holds the data access steps that check whether settlement bills can get accounting vouchers,
 * create those vouchers, and convert a foreign-currency settlement into RMB. onAddCwVouchersJK
 * reads the ledger design row, checks the bills with GetIsVoucher, and passes them to
 * CwVouchersAddingDo.getSC either together or one at a time. SavePAYRMB stores the RMB amount and
 * the handling and wire fees for a bill, then hands off by DoType. SavePAYRMB_CHFEE rewrites the
 * bill's fees in RMB. SavePAYRMB_SXDH groups payment lines with AddSXDH_Amount, splits the fees
 * with SetSXDH and inserts new fee rows built by getChfeeBuilder. Most SQL is built as text, with
 * text values escaped through SqlText.
 */
using System;
using System.Collections.Generic;
using HcUtility.Comm;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.CW;
using System.Text;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        /// <summary>
        /// 创建GID
        /// </summary>
        /// <returns></returns>
        public static string getGid()
        {
            // A GUID string is 36 characters; removing the four hyphens leaves 32 hex characters,
            // and the "VOU" prefix makes a 35-character id.
            string newId = System.Guid.NewGuid().ToString();

            newId = newId.Replace("-", "");

            //配合VOUALLNO
            newId = "VOU" + newId;
            return newId;
        }

        private static string SqlText(string value)
        {
            // Doubling each single quote lets the value sit inside a '...' SQL literal, so O'Neil
            // becomes O''Neil; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 结算单生成凭证
        /// <summary>
        /// 判断能否生成凭证【已锁定and 未生成凭证】
        /// </summary>
        /// <param name="strGids"></param>
        /// <returns></returns>
        public static DBResult GetIsVoucher(string strGids)
        {
            DBResult result = new DBResult();
            T_ALL_DA a = new T_ALL_DA();
            // Counts the selected bills that fail a rule: they have a voucher number, BILLSTATUS
            // is not 1, or the settlement mode is not cash and the bank name is empty. The bank
            // comes from ACCOUNTRMB when CURR is RMB and from ACCOUNTUSD otherwise. The comma list
            // "a,b" becomes ('a','b'). Under SQL comparison rules a NULL VOUCHERNO or a NULL bank
            // name does not match its test.
            string ab = "SELECT count(*) as inum from (select *,(select STLNAME from [code_stlmode] where STLCODE=ch_fee_settlement.SETTLETYPE) as SETTLETYPEREF," +
                "(case when CURR='RMB' then (select BANKNAME from [sys_bank] where GID=ch_fee_settlement.ACCOUNTRMB)" +
				" else (select BANKNAME from [sys_bank] where GID=ch_fee_settlement.ACCOUNTUSD) end) as ACCOUNTREF from ch_fee_settlement) as a where gid in " +
				"('" + SqlText(strGids.Trim()).Replace(",", "','") + "')and (VOUCHERNO<>'' " +
				"or BILLSTATUS<>1 OR (SETTLETYPEREF <> '现金' and ACCOUNTREF = ''))";
			// The count comes back as text and int.Parse turns it into a number, so a zero count
			// means every listed bill passed.
			int inum = int.Parse(a.GetStrSQL("inum", ab));

			// Success means no selected bill broke a rule. Otherwise the message asks the user to
			// pick locked bills that have a settlement account (cash excepted) and no voucher.
			if (inum == 0)
            {
                result.Success = true;
                result.Message = "";
            }
            else
            {
                result.Success = false;
                result.Message = "请选择已锁定、结算账户不为空（结算方式为现金除外），且未生成凭证的单据!";
            }
            return result;
        }

        public static DBResult onIsSettlementsopen()
        {
            DBResult results = new DBResult();
            T_ALL_DA dbalhelper = new T_ALL_DA();
            // Only the first cw_design_gl row is read. bool.Parse accepts only "True" or "False"
            // in any letter case and throws on any other text. Both branches leave Message empty,
            // so only Success carries the answer.
            string strSQL = "SELECT top 1 ISSETTLEMENTSOPEN from cw_design_gl";
            string inum = dbalhelper.GetStrSQL("ISSETTLEMENTSOPEN", strSQL);
          
            bool bl = bool.Parse(inum);
            if (bl)
            {
                results.Success = true;
                results.Message = "";
            }
            else
            {
                results.Success = false;
                results.Message = "";
            }
            return results;
        }
        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="strGIDS"></param>
        /// <param name="headData"></param>
        /// <param name="strUserID"></param>
        /// <param name="strSHOWNAME"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult onAddCwVouchersJK(string strGIDS, MsCwVouchersGl3 headData, string strUserID, string strSHOWNAME, string companyid)
        {
            DBResult results = new DBResult();

            T_ALL_DA dbalhelper = new T_ALL_DA();
            string strSQL = "";
            int result = 0;
            string strResult = "";
            string strMessage = "操作完成！";

            // A blank id list skips all work and reports success with the completion message.
            if (strGIDS.Trim() != "")
            {
                strSQL = "SELECT top 1 * from cw_design";
                DataSet dsDesign = dbalhelper.GetAllSQL(strSQL);
                // After this check the code reads Tables[0].Rows[0], so the design query must
                // return at least one row.
                if (dsDesign == null)
                {
                    results.Success = false;
                    results.Message = "请先设置帐套信息!" + results.Message;
                    return results;
                }

                // Turns "a,b" into "'a','b'", the quoted list form that getSC receives.
                string strGidX = strGIDS.Trim().Replace(",", "','");
                strGidX = "'" + strGidX.Trim() + "'";
                CwVouchersAddingDo vouchersAddingDo = new CwVouchersAddingDo();

                DBResult resultsVouch;

                // When ISMGSC is "True", all bills are checked and passed to getSC in one call. If
                // any bill fails the check, none of them is processed.
                if (dsDesign.Tables[0].Rows[0]["ISMGSC"].ToString().Trim() == "True")
                {
                    resultsVouch = GetIsVoucher(strGIDS);
                    if (!resultsVouch.Success)
                    {
                        result = -1;
                    }
                    else
                    {
                        //执行生成凭证的逻辑方法
                        result = vouchersAddingDo.getSC(dsDesign, strGidX.Trim(), "", headData.ISRATE, headData.ButtSettlement, headData.VOUDATE.ToString(), headData.PREPARED.ToString(), headData.RATE.ToString());
                    }

                    // strResult collects results as ",<value>", for example ",1" or ",-1"; a
                    // negative value marks a failure.
                    strResult += "," + result;
                }
                else//逐票逻辑
                {
                    // Splitting "'a','b'" on commas gives "'a'" and "'b'". Each quoted item goes
                    // to getSC. GetIsVoucher gets the item with its quotes removed, because it
                    // adds its own quotes.
                    string[] arrResult = strGidX.Trim().Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (arrResult.Length > 0)
                    {
                        for (int a = 0; a < arrResult.Length; a++)
                        {
                            resultsVouch = GetIsVoucher(arrResult[a].ToString().Trim().Replace("'", ""));
                            if (!resultsVouch.Success)
                            {
                                result = -1;
                            }
                            else
                            {
                                //执行生成凭证的逻辑方法
                                result = vouchersAddingDo.getSC(dsDesign, arrResult[a].ToString().Trim(), "", headData.ISRATE, headData.ButtSettlement, headData.VOUDATE.ToString(), headData.PREPARED.ToString(), headData.RATE.ToString());
                            }

                            strResult += "," + result;
                        }
                    }
                }

                //判断处理结果信息
                if (strResult.IndexOf("-") > 0)
                {
                    // strResult always starts with a comma, so any "-" it finds is past index 0.
                    // For example ",1,-1" finds the minus sign at index 3. The whole call then
                    // fails, even when some vouchers were created.
                    results.Success = false;
                    results.Message = "部分凭证生成出错!" + results.Message;
                    return results;
                }

            }

            results.Success = true;
            results.Message = strMessage;

            return results;
        }
        #endregion

        #region 得到凭证数
        public static DBResult GetIsVoucherJK(string strGids)
        {
            DBResult result = new DBResult();
            T_ALL_DA a = new T_ALL_DA();
            // Applies the same bill, status and account rules as GetIsVoucher, but looks for an
            // existing voucher in the VOUNO column instead of VOUCHERNO.
            string ab = "SELECT count(*) as inum from (select *,(select STLNAME from [code_stlmode] where STLCODE=ch_fee_settlement.SETTLETYPE) as SETTLETYPEREF," +
                "(case when CURR='RMB' then (select BANKNAME from [sys_bank] where GID=ch_fee_settlement.ACCOUNTRMB)" +
                " else (select BANKNAME from [sys_bank] where GID=ch_fee_settlement.ACCOUNTUSD) end) as ACCOUNTREF from ch_fee_settlement) as a where gid in " +
                "('" + SqlText(strGids.Trim()).Replace(",", "','") + "')and (VOUNO<>'' " +
                "or BILLSTATUS<>1 OR (SETTLETYPEREF <> '现金' and ACCOUNTREF = ''))";
            int inum = int.Parse(a.GetStrSQL("inum", ab));

            if (inum == 0)
            {
                result.Success = true;
                result.Message = "";
            }
            else
            {
                result.Success = false;
                result.Message = "请选择已锁定，且未生成凭证的单据!";
            }
            return result;
        }
        #endregion


        /// <summary>
        /// 得到结算凭证默认币种【对应事务发生日期的币种汇率最新的一笔】
        /// </summary>
        /// <returns></returns>
        public static List<MsCwVouchersGl4> GetCodeCurrencyListJK(string sVOUDATE, string companyid)
        {
            StringBuilder sb = new StringBuilder();

            // Takes one undeleted 'common' exchange rate for the company whose STARTTIME–ENDTIME
            // window holds the voucher date, and resolves the currency name from code_currency.
            sb.Append("select top 1 CURRENCY=(select top 1 CODENAME from code_currency where GID=currency_exchange.CURRENCYID),[VALUE] as FCYEXRATE" +
                " from currency_exchange where COMPANYID='" + SqlText(companyid) + "' and ISDELETE=0 and [type]='common'");
            if (!string.IsNullOrEmpty(sVOUDATE))
            {
                // The date is put in as a string literal, so SQL Server must be able to convert
                // the text to a date. An empty date switches the window test to GETDATE().
                sb.Append(" and STARTTIME<='" + SqlText(sVOUDATE) + "' and ENDTIME>='" + SqlText(sVOUDATE) + "'");
            }
            else
            {
                sb.Append(" and STARTTIME<=GETDATE() and ENDTIME>=GETDATE()");
            }

            // If several rate windows hold the date, the one with the latest ENDTIME wins.
            sb.Append(" order by ENDTIME desc");

            List<MsCwVouchersGl4> _Data = new List<MsCwVouchersGl4>();
            _Data = SetCodeCurrencyData(sb);

            // If no rate matches, the query is replaced with USD and its DEFAULTRATE from
            // code_currency.
            if (_Data.Count < 1)//如果币种不存在，带出使用频率最高的USD币种【DjCdCurrency】
            {
                sb.Clear();
                sb.Append("select top 1 CODENAME as CURRENCY,[DEFAULTRATE] as FCYEXRATE from code_currency where CODENAME='USD'");
            }

            // If the first query found a row, sb is unchanged, so that same query runs again here
            // and its result is returned.
            return SetCodeCurrencyData(sb);
        }

        public static DBResult onIsSettlementsopenJK()
        {
            DBResult results = new DBResult();
            T_ALL_DA dbalhelper = new T_ALL_DA();
            // Does the same as onIsSettlementsopen but reads the flag from cw_design instead of
            // cw_design_gl.
            string strSQL = "SELECT top 1 ISSETTLEMENTSOPEN from cw_design";
            string inum = dbalhelper.GetStrSQL("ISSETTLEMENTSOPEN", strSQL);

            bool bl = bool.Parse(inum);
            if (bl)
            {
                results.Success = true;
                results.Message = "";
            }
            else
            {
                results.Success = false;
                results.Message = "";
            }
            return results;
        }

        /// <summary>
        /// 外币转人民币--删除billno的PAYRMB
        /// </summary>
        /// <param name="BILLNO"></param>
        /// <returns></returns>
        public static int DelPAYRMB(string BILLNO)
        {
            StringBuilder sb = new StringBuilder();
            // Returns the number of rows that ExecuteNonQuery reports as deleted for the bill.
            sb.Append(" delete from [ch_fee_settlement_PAYRMB] where billno ='" + SqlText(BILLNO) + "'");

            int result = 0;
            Database DB = DatabaseFactory.CreateDatabase();
            result = DB.ExecuteNonQuery(CommandType.Text, sb.ToString());

            return result;
        }

        /// <summary>
        /// 外币转人民币
        /// </summary>
        /// <param name="_PAYRMB"></param>
        /// <returns></returns>
        public static DBResult SavePAYRMB(PAYRMBmb _PAYRMB, string DoType, string CUSTOMERNAME, string USERID, string Curr)
        {
            // The three text fields must parse as decimals, or decimal.Parse throws. If they sum
            // to zero, for example 0+0+0 or 100+(-100)+0, the call fails before the database is
            // touched.
            if (decimal.Parse(_PAYRMB.Amount) + decimal.Parse(_PAYRMB.SXF) + decimal.Parse(_PAYRMB.DHF) == 0)
            {
                DBResult _resultP = new DBResult();
                _resultP.Success = false;
                return _resultP;
            }
            StringBuilder sb = new StringBuilder();

            // Deleting and inserting in one batch keeps a single row per bill. The insert has no
            // column list, so it depends on the table's column order being BILLNO, Amount, SXF,
            // DHF.
            sb.Append(" delete from [ch_fee_settlement_PAYRMB] where billno =@BILLNO");

            sb.Append(" insert into [ch_fee_settlement_PAYRMB] ");
            sb.Append(" values (@BILLNO,@Amount,@SXF,@DHF)");

            int result = 0;
            Database DB = DatabaseFactory.CreateDatabase();
            using (var cmd = DB.GetSqlStringCommand(sb.ToString()))
            {
                // A null bill number is stored as an empty string.
                DB.AddInParameter(cmd, "@BILLNO", DbType.String, _PAYRMB.BILLNO ?? "");
                DB.AddInParameter(cmd, "@Amount", DbType.Decimal, decimal.Parse(_PAYRMB.Amount));
                DB.AddInParameter(cmd, "@SXF", DbType.Decimal, decimal.Parse(_PAYRMB.SXF));
                DB.AddInParameter(cmd, "@DHF", DbType.Decimal, decimal.Parse(_PAYRMB.DHF));
                // The affected-row count covers both statements in the batch, so a successful
                // insert makes it positive.
                result = DB.ExecuteNonQuery(cmd);
            }

            DBResult _result = new DBResult();
            if (result > 0)
            {
                _result.Success = true;
            }
            else
            {
                _result.Success = false;
            }
            if (_result.Success)
            {
                // The follow-up step runs only after the row is saved. Its returned DBResult is
                // not merged into _result, and any DoType other than these two values stops after
                // the row is saved.
                if (DoType == "购汇")
                {
                    SavePAYRMB_CHFEE(_PAYRMB);
                }
                if (DoType == "手续电汇")
                {
                    SavePAYRMB_SXDH(_PAYRMB, CUSTOMERNAME, USERID, Curr);
                }

            }


            return _result;
        }

        /// <summary>
        /// 外币转人民币写收支表和收支单
        /// </summary>
        /// <param name="_PAYRMB"></param>
        /// <returns></returns>
        public static DBResult SavePAYRMB_CHFEE(PAYRMBmb _PAYRMB)
        {
            // Loads the fee detail lines of this settlement bill; their AMOUNT values are still in
            // the original currency.
            List<Chfee_do_detail> _ChfeedodetailData = GetAppBodyList(" f.BILLNO='" + SqlText(_PAYRMB.BILLNO) + "'");

            decimal USDAmount = 0;
            // The RMB total includes the fees, so SXF and DHF are spread over the lines along with
            // the converted amount.
            decimal RMBAmount = decimal.Parse(_PAYRMB.Amount) + decimal.Parse(_PAYRMB.SXF) + decimal.Parse(_PAYRMB.DHF);
            USDAmount = 0;
            // Computes the signed foreign total: FEETYPE 1 lines subtract and the others add. For
            // example, lines of 60 and 40 plus a type-1 line of 10 give 90.
            foreach (Chfee_do_detail _ChfeedodetailModel in _ChfeedodetailData)
            {
                if (_ChfeedodetailModel.FEETYPE == 1)
                    USDAmount = USDAmount - _ChfeedodetailModel.AMOUNT;
                else
                    USDAmount = USDAmount + _ChfeedodetailModel.AMOUNT;
            }

            // The rate shown in remarks uses Amount alone, for example 650/100 gives 6.50000. If
            // there are no lines or the signed total is zero, this division throws
            // DivideByZeroException.
            string EXCHANGERATE = Convert.ToString(decimal.Round(decimal.Parse(_PAYRMB.Amount) / USDAmount, 5));

            // This factor includes the fees. For example, an RMB total of 660 over 100 gives 6.6
            // per unit.
            decimal Movey = RMBAmount / USDAmount;
            DBResult result = new DBResult();

            decimal currsum = 0;
            int PAYcurrtotals = _ChfeedodetailData.Count;
            int currcount = 0;
            foreach (Chfee_do_detail _Chfeedodetail in _ChfeedodetailData)
            {
                currcount = currcount + 1;
                string FEEID = _Chfeedodetail.FEEID;
                //当前正数金额
                decimal curramount = Convert.ToDecimal(Convert.ToDouble(Movey * _Chfeedodetail.AMOUNT).ToString("0.00"));
                // The running sum uses the same sign rule as the foreign total, so the two can be
                // compared.
                if (_Chfeedodetail.FEETYPE == 1)
                    currsum -= curramount;
                else
                    currsum += curramount;
                //出现尾差
                if (currcount == PAYcurrtotals)
                {
                    // The last line absorbs the rounding gap so the signed sum equals RMBAmount
                    // exactly. For example, 100 RMB over three lines of 1 gives 33.33 each, the
                    // sum is 99.99, and the last line becomes 33.34. For a FEETYPE 1 line the gap
                    // is subtracted, because that line counts as negative.
                    if (currsum != RMBAmount)
                    {
                        if (_Chfeedodetail.FEETYPE == 1)
                            curramount = curramount - (RMBAmount - currsum);
                        else
                            curramount = curramount + RMBAmount - currsum;
                    }
                }

                StringBuilder sbbody = new StringBuilder();

                // Rewrites the fee row in RMB at rate 1. The unit price is computed in SQL as the
                // amount divided by QUANTITY. The rate text is added to the remark only if the
                // remark does not already contain the rate marker, so a repeat run does not add it
                // twice.
                sbbody.Append(" update ch_fee set " +
                    "Currency='RMB',AMOUNT=" + curramount + ",UNITPRICE=" + curramount + "/QUANTITY ,EXCHANGERATE=1 ");
                sbbody.Append(" ,settlement=" + curramount + ",ordersettlement=" + curramount + ",orderamount=" + curramount + "");
                sbbody.Append(" ,remark=( case when CHARINDEX('汇率:',remark)>0 then remark else remark+'汇率:" + EXCHANGERATE + "' end )");
                sbbody.Append(" where gid='" + SqlText(FEEID) + "'");

                // Keeps the linked ch_fee_do row in step with the fee row above.
                sbbody.Append(" update ch_fee_do set " +
                      "Currency='RMB',AMOUNT=" + curramount + ",Doamount=" + curramount + " ,EXCHANGERATE=1 ");

                sbbody.Append(" where gid='" + SqlText(_Chfeedodetail.FEEDOID) + "'");

                int result2y = 0;
                Database DBY = DatabaseFactory.CreateDatabase();
                // Each line runs its own batch with no shared transaction, so a failure part way
                // through leaves the earlier lines already converted.
                result2y = DBY.ExecuteNonQuery(CommandType.Text, sbbody.ToString());

                // Each pass overwrites result, so the returned Success reflects only the last
                // line's batch.
                if (result2y > 0)
                {
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                }
            }

            StringBuilder sbH = new StringBuilder();
            // Switches every currency field of the settlement header to RMB at rate 1, sets
            // ACCOUNTS_MONEY and AMOUNTRMB to the RMB total, and clears PREPAY_MONEY.
            sbH.Append(" update ch_fee_settlement set AHSR_CURRENCY='RMB',AHSR_RATE=1");
            sbH.Append(" ,ACCOUNTS_CURRENCY='RMB',ACCOUNTS_RATE=1,ACCOUNTS_MONEY=" + RMBAmount + "");
            sbH.Append(" ,PREPAY_CURRENCY='RMB',PREPAY_RATE=1,PREPAY_MONEY=0");
            sbH.Append(" ,FINANCIAL_CURRENCY='RMB',CURR='RMB',ADVANCE_CURRENCY='RMB',FINANCIAL_RATE=1");
            sbH.Append(" ,AMOUNTRMB=" + RMBAmount + "");
            sbH.Append(" where billno='" + SqlText(_PAYRMB.BILLNO) + "'");

            int result2 = 0;
            Database DBH = DatabaseFactory.CreateDatabase();
            result2 = DBH.ExecuteNonQuery(CommandType.Text, sbH.ToString());

            // This runs after all line and header rows are rewritten, with the bill number and 2.
            p_update_Amount(_PAYRMB.BILLNO, 2);

            return result;
        }


        /// <summary>
        /// 删除外币转人民币操作手续费电汇时按金额比例生成的费用
        /// </summary>
        /// <param name="BILLNO"></param>
        /// <returns></returns>
        public static int DelMakeFee(string BILLNO)
        {
            // The bill number is escaped once here and then reused in all three statements.
            BILLNO = SqlText(BILLNO);
            StringBuilder sb = new StringBuilder();
            // Deletion runs from child to parent: link rows, then ch_fee_do, then ch_fee. The
            // child subqueries find their rows through ch_fee.f_no, so deleting ch_fee first would
            // leave them unreachable.
            sb.Append(" delete from ch_fee_do_payapplication where feedoid in(select gid from ch_fee_do where feeid in(select gid from ch_fee where f_no='" + BILLNO + "'))");
            sb.Append(" delete from ch_fee_do where feeid in(select gid from ch_fee where f_no='" + BILLNO + "')");
            sb.Append(" delete from ch_fee where f_no='" + BILLNO + "'");
            int result = 0;
            // The batch repeats until a pass affects no rows, so the method returns 0 whenever it
            // finishes normally.
            do
            {
                Database DB = DatabaseFactory.CreateDatabase();
                result = DB.ExecuteNonQuery(CommandType.Text, sb.ToString());
            } while (result > 0);

            return result;
        }

        /// <summary>
        /// 外币转人民币写收支表和收支单
        /// </summary>
        /// <param name="_PAYRMB"></param>
        /// <returns></returns>
        public static DBResult SavePAYRMB_SXDH(PAYRMBmb _PAYRMB, string CUSTOMERNAME, string USERID, string Curr)
        {
            string billNo = SqlText(_PAYRMB.BILLNO);
            // Loads the detail lines of the payment-application bills linked to this settlement
            // through ch_fee_do_payapplication.
            List<Chfee_do_detail> _ChfeedodetailData = PayAppGetBodyList("C.billno in (select paybillno from ch_fee_do_payapplication where billno='" + billNo + "')");

            DBResult result = new DBResult();

            List<PAYSXDHmb> PAYSXDH = new List<PAYSXDHmb>();

            string strCheak = "";
            // Merges the line amounts into one entry per (BSNO, BILLNO) pair. strCheak holds only
            // the "new" or "add" result of the last line.
            foreach (Chfee_do_detail _Data in _ChfeedodetailData)
            {
                strCheak = AddSXDH_Amount(PAYSXDH, _Data.BSNO, _Data.BILLNO, _Data.AMOUNT);
            }
            // Splits the handling fee and wire fee across the entries in proportion to their
            // amounts. Each entry's share is stored in its SXF and DHF.
            string strMess = SetSXDH(PAYSXDH, Convert.ToDecimal(_PAYRMB.SXF), Convert.ToDecimal(_PAYRMB.DHF));

           

            foreach (PAYSXDHmb _Data in PAYSXDH)
            {
                StringBuilder sbbody = new StringBuilder();

                // Clears links and ch_fee_do rows of fees created earlier for this settlement,
                // found by ch_fee.f_no, before new ones are inserted. This must run before the
                // ch_fee delete below, because the subqueries go through ch_fee.
                sbbody.Append(" delete from ch_fee_do_payapplication where feedoid in(select gid from ch_fee_do where feeid in(select gid from ch_fee where f_no='" + billNo + "'))");
                sbbody.Append(" delete from ch_fee_do where feeid in(select gid from ch_fee where f_no='" + billNo + "')");

                int result2y = 0;
                Database DBY = DatabaseFactory.CreateDatabase();
                result2y = DBY.ExecuteNonQuery(CommandType.Text, sbbody.ToString());

                if (result2y > 0)
                {
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                }
            }
            foreach (PAYSXDHmb _Data in PAYSXDH)
            {
                StringBuilder sbbody = new StringBuilder();

                // Removes the earlier generated ch_fee rows, repeating until nothing more is
                // deleted.
                sbbody.Append(" delete from ch_fee where f_no='" + billNo + "'");
                int result2y = 0;
                do
                {
                    Database DBY = DatabaseFactory.CreateDatabase();
                    result2y = DBY.ExecuteNonQuery(CommandType.Text, sbbody.ToString());
                } while (result2y > 0);
            }

            foreach (PAYSXDHmb _Data in PAYSXDH)
            {
                StringBuilder sbbody = new StringBuilder();


                // A fee row is built only when that fee's total is positive. The total is also
                // passed as text for the generated remark.
                if (Convert.ToDecimal(_PAYRMB.SXF) > 0)
                    sbbody.Append(getChfeeBuilder(_Data.BSNO, _Data.BILLNO, _PAYRMB.BILLNO, "手续费", _Data.SXF.ToString(), CUSTOMERNAME, USERID, _PAYRMB.SXF));
                if (Convert.ToDecimal(_PAYRMB.DHF) > 0)
                    sbbody.Append(getChfeeBuilder(_Data.BSNO, _Data.BILLNO, _PAYRMB.BILLNO, "电汇费", _Data.DHF.ToString(), CUSTOMERNAME, USERID, _PAYRMB.DHF));

                int result2y = 0;
                Database DBY = DatabaseFactory.CreateDatabase();
                // Both fee inserts for one entry run as one batch; result takes the outcome of the
                // last entry's batch.
                result2y = DBY.ExecuteNonQuery(CommandType.Text, sbbody.ToString());

                if (result2y > 0)
                {
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                }
            }
            p_update_Amount(_PAYRMB.BILLNO, 2);

            // For a non-RMB settlement, the fee total goes into FINANCIAL_MONEY in RMB and
            // AmountRMB is reset to 0. For example, SXF 50 and DHF 20 store '70'.
            decimal totalamount = Convert.ToDecimal(_PAYRMB.SXF) + Convert.ToDecimal(_PAYRMB.DHF);
            StringBuilder sbfin = new StringBuilder();
            if (Curr != "RMB")
            {
                sbfin.Append(" update ch_fee_settlement set ");
                sbfin.Append(" AmountRMB=0,FINANCIAL_CURRENCY='RMB',FINANCIAL_MONEY='" + totalamount.ToString() + "',FINANCIAL_RATE=1 ");
                sbfin.Append(" where billno='" + billNo + "'");

                int result2yfin = 0;
                Database DByfin = DatabaseFactory.CreateDatabase();
                result2yfin = DByfin.ExecuteNonQuery(CommandType.Text, sbfin.ToString());
            }

           

            return result;
        }


        /// <summary>
        /// Text arguments are escaped, but AMOUNT goes in unquoted as a numeric literal, so it must
        /// be number text.
        /// </summary>
        private static StringBuilder getChfeeBuilder(string BSNO, string PAYBILLNO, string SETTLEBILLNO, string FEENAME, string AMOUNT, string CUSTOMERNAME, string USERID, string TOTALAMOUNT)
        {
            BSNO = SqlText(BSNO);
            PAYBILLNO = SqlText(PAYBILLNO);
            SETTLEBILLNO = SqlText(SETTLEBILLNO);
            FEENAME = SqlText(FEENAME);
            CUSTOMERNAME = SqlText(CUSTOMERNAME);
            USERID = SqlText(USERID);
            TOTALAMOUNT = SqlText(TOTALAMOUNT);

            // There are three new ids: one for the fee, one for the ch_fee_do row on the payment
            // bill, and one for the ch_fee_do row on the settlement bill. The link row at the end
            // connects the two ch_fee_do rows.
            string Chfee = System.Guid.NewGuid().ToString();
            string PaySettle_DO = System.Guid.NewGuid().ToString();
            string SettlePay_DO = System.Guid.NewGuid().ToString();

            StringBuilder sb_Chfee = new StringBuilder();
            sb_Chfee.Append(" insert into ch_fee (GID,BSNO,FEETYPE,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,AMOUNT,CURRENCY,EXCHANGERATE ");
            sb_Chfee.Append(" ,COMMISSIONRATE,SETTLEMENT,INVOICE,ORDERAMOUNT,ORDERSETTLEMENT,ORDERINVOICE,ENTERDATE,ISDEBIT,ISOPEN,ISADVANCEDPAY,SORT,ISINVOICE ");
            sb_Chfee.Append(" ,FEESTATUS,ISCRMORDERFEE,AUDITSTATUS,LINENUM,TAXRATE,NOTAXAMOUNT,ACCTAXRATE,ISVOU,f_NO,MODIFIEDUSER,MODIFIEDTIME ");
            sb_Chfee.Append(" ,VOUALLNO,TAXUNITPRICE,feefrt,REMARK) ");
            // Inserts a FEETYPE 2 RMB fee of one unit at rate 1, priced at AMOUNT. f_NO is set to
            // the settlement bill, which is the key the delete statements use to find it later.
            sb_Chfee.Append(" values('" + Chfee + "','" + BSNO + "',2,'" + FEENAME + "','" + CUSTOMERNAME + "','票'," + AMOUNT + ",1," + AMOUNT + ",'RMB',1 ");
            sb_Chfee.Append(" ,0," + AMOUNT + ",0," + AMOUNT + "," + AMOUNT + ",0,getdate(),0,0,0,99,0 ");
            sb_Chfee.Append(" ,9,0,0,1,0," + AMOUNT + ",0,0,'" + SETTLEBILLNO + "','" + USERID + "',getdate() ");
            sb_Chfee.Append(" ,''," + AMOUNT + ",'pp','由结算单" + SETTLEBILLNO + "自动生成，单内总" + FEENAME + ":" + TOTALAMOUNT + "按比例生成') ");


            // The payment-bill ch_fee_do row carries the full amount as DOAMOUNT. Its company is
            // looked up from vw_user by the user id.
            sb_Chfee.Append(" insert into ch_fee_do (GID,BILLNO,BSNO,BSTYPE,FEEID,FEENAME,AMOUNT,DOAMOUNT,feetype,CATEGORY,BILLSTATUS,CURRENCY ");
            sb_Chfee.Append(" ,ISDELETED,CREATETIME,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,companyid) ");
            sb_Chfee.Append(" VALUES('" + PaySettle_DO + "','" + PAYBILLNO + "','" + BSNO + "',0,'" + Chfee + "','" + FEENAME + "'," + AMOUNT + "," + AMOUNT + ",2,4,1,'RMB' ");
            sb_Chfee.Append(" ,0,getdate(),1,'RMB'," + AMOUNT + ",(select companyid from vw_user where userid='" + USERID + "')) ");

            // The settlement-bill ch_fee_do row has the same amount but DOAMOUNT 0, and it uses
            // different CATEGORY and BILLSTATUS values.
            sb_Chfee.Append(" insert into ch_fee_do (GID,BILLNO,BSNO,BSTYPE,FEEID,FEENAME,AMOUNT,DOAMOUNT,feetype,CATEGORY,BILLSTATUS,CURRENCY ");
            sb_Chfee.Append(" ,ISDELETED,CREATETIME,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,companyid) ");
            sb_Chfee.Append(" VALUES('" + SettlePay_DO + "','" + SETTLEBILLNO + "','" + BSNO + "',0,'" + Chfee + "','" + FEENAME + "'," + AMOUNT + ",0,2,1,1,'RMB' ");
            sb_Chfee.Append(" ,0,getdate(),1,'RMB'," + AMOUNT + ",(select companyid from vw_user where userid='" + USERID + "')) ");

            // PAY_FEEDOID points to the settlement-bill row and FEEDOID to the payment-bill row.
            sb_Chfee.Append(" insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME,CURR,PAYDOAMOUNT) ");
            sb_Chfee.Append(" values(newid(),'" + SETTLEBILLNO + "','" + PAYBILLNO + "','" + SettlePay_DO + "','" + PaySettle_DO + "',getdate(),'RMB'," + AMOUNT + ") ");
            return sb_Chfee;
        }

        /// <summary>
        /// 根据billno得到外币转人民币实体
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<PAYRMBmb> GetPAYRMBData(string strCondition)
        {
            StringBuilder sb = new StringBuilder();

            // "1=1" lets an optional condition be appended with "and". strCondition is added as
            // raw SQL, so the caller must pass valid, already escaped text.
            sb.Append(" SELECT  *");
            sb.Append(" FROM ch_fee_settlement_PAYRMB where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }
            return SetPAYRMBData(sb);
        }

        /// <summary>
        /// All four columns are read as strings. A DBNull value becomes an empty string, which
        /// decimal.Parse in SavePAYRMB would reject.
        /// </summary>
        private static List<PAYRMBmb> SetPAYRMBData(StringBuilder strSql)
        {
            List<PAYRMBmb> _Data = new List<PAYRMBmb>();

            Database DB = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = DB.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    var _Model = new PAYRMBmb();
                    _Model.BILLNO = Convert.ToString(idr["BILLNO"]);
                    _Model.Amount = Convert.ToString(idr["Amount"]);
                    _Model.SXF = Convert.ToString(idr["SXF"]);
                    _Model.DHF = Convert.ToString(idr["DHF"]);

                    _Data.Add(_Model);
                }
                idr.Close();
            }
            return _Data;
        }

        public static PAYSXDHmb GetSXDH(List<PAYSXDHmb> _PAYSXDH, string BSNO, string BILLNO)
        {
            // Returns the last entry whose BSNO and BILLNO both match. If none matches, it returns
            // a new PAYSXDHmb that is not in the list.
            PAYSXDHmb _Model = new PAYSXDHmb();
            foreach (PAYSXDHmb _Data in _PAYSXDH)
            {
                if (BSNO == _Data.BSNO && BILLNO == _Data.BILLNO)
                {
                    _Model = _Data;
                }
            }
            return _Model;
        }

        public static string AddSXDH_Amount(List<PAYSXDHmb> _PAYSXDH, string BSNO, string BILLNO, decimal Amount)
        {
            string strMessage = "";

            PAYSXDHmb _Model = GetSXDH(_PAYSXDH, BSNO, BILLNO);
            // A null result or one with an empty BSNO counts as a new group, which is filled in
            // and appended. Otherwise the amount is added to the existing group, so 100 and 50 on
            // the same pair give one entry of 150.
            if (_Model == null || _Model.BSNO == "")
            {
                _Model.BSNO = BSNO;
                _Model.BILLNO = BILLNO;
                _Model.Amount = Amount;
                strMessage = "new";

                _PAYSXDH.Add(_Model);
            }
            else
            {
                _Model.Amount = _Model.Amount + Amount;

                strMessage = "add";
            }
            return strMessage;
        }

        public static string SetSXDH(List<PAYSXDHmb> _PAYSXDH, decimal SXF, decimal DHF)
        {
            // The denominator is the sum of each amount rounded to two decimals.
            decimal Totals = 0;
            foreach (PAYSXDHmb _Data in _PAYSXDH)
            {
                Totals += decimal.Round(_Data.Amount, 2);
            }

            int totalcount = 0;
            decimal totalSXF = SXF;
            decimal totalDHF = DHF;
            // Every entry except the last gets round(fee × amount / total, 2), and the last gets
            // what is left, so the shares add up exactly. For example, SXF 10 over three equal
            // amounts gives 3.33, 3.33 and 3.34. If the total is zero and there is more than one
            // entry, the division throws.
            foreach (PAYSXDHmb _Data in _PAYSXDH)
            {
                totalcount++;
                if (totalcount == _PAYSXDH.Count)
                {
                    _Data.SXF = totalSXF;
                    _Data.DHF = totalDHF;
                }
                else
                {
                    _Data.SXF = decimal.Round(SXF * (_Data.Amount / Totals), 2);
                    _Data.DHF = decimal.Round(DHF * (_Data.Amount / Totals), 2);
                    totalSXF = totalSXF - _Data.SXF;
                    totalDHF = totalDHF - _Data.DHF;
                }
            }

            // Returns the remaining SXF plus DHF after all but the last entry. For a non-empty
            // list this equals the last entry's share, and for an empty list it is the full fee
            // total.
            return (totalSXF + totalDHF).ToString();
        }

    }
}

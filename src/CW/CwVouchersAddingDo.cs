/*
 * Builds one accounting voucher from a set of settlement rows. getSC checks the exchange rate,
 * loads the rows, and adds a debit line and a credit line for each row through NewItem, which
 * fills the amounts and looks up the account's name and flags. The line totals become the header's
 * debit and credit sums. getVOUNO picks the next number for the voucher's year and month, and
 * CwVouchersDA.setInsertAll receives the header, the lines and the same GID filter. The design row
 * in ds supplies the counterpart account codes, voucher kind and attachment count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.CW
{
    /// <summary>
    /// 结算单生成凭证（按 cw_design 的科目设置）：收费结算借银行、贷应收，付费结算借应付、贷银行；
    /// 外币按结算单汇率（ISRATE）或给定汇率折成人民币。生成后结算单记下凭证号（VOUNO）。
    /// </summary>
    public class CwVouchersAddingDo
    {
        /// <summary>
        /// A single data-access object, named like its type, serves every lookup in getSC, NewItem
        /// and getVOUNO.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// 为 sGids（已加引号、逗号分隔的结算单GID）生成一张凭证；成功返回1，失败返回负数
        /// </summary>
        public int getSC(DataSet ds, string sGids, string strVESSEL, bool ISRATE, bool ButtSettlement, string VOUDATE, string PREPARED, string RATE)
        {
            // The first row of the first table in ds holds the account settings; an empty ds
            // throws here before anything else runs.
            DataRow design = ds.Tables[0].Rows[0];
            decimal dRate = 0;
            // With ISRATE false, RATE must parse as an invariant-culture decimal, so 6.85 works
            // but 6,85 fails and returns -1; null is treated as blank and fails too. With ISRATE
            // true, short-circuiting skips the parse and dRate stays 0, unused.
            if (!ISRATE && !decimal.TryParse((RATE ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out dRate))
            {
                return -1;
            }
            // sGids and strVESSEL enter the SQL text as given. sGids must already be a quoted,
            // comma-separated list, and strVESSEL must be empty or a condition that can follow the
            // IN clause.
            DataSet dsBill = T_ALL_DA.GetAllSQL("select GID,BILLNO,CUSTOMERNAME,CURR,AMOUNT,RATE,BILLTYPE,ACCOUNTRMB,ACCOUNTUSD from ch_fee_settlement where GID in(" + sGids + ") " + strVESSEL);
            // No matching rows means no voucher and a return of -1, before any voucher number is
            // taken.
            if (dsBill == null || dsBill.Tables[0].Rows.Count == 0)
            {
                return -1;
            }

            // One new GUID serves as ORDNO for the header and every line, which is what joins
            // them.
            string strORDNO = Guid.NewGuid().ToString();
            IList<CwVouitemsEntity> items = new List<CwVouitemsEntity>();
            decimal AmountDR = 0, AmountCR = 0;
            foreach (DataRow bill in dsBill.Tables[0].Rows)
            {
                string curr = bill["CURR"].ToString().Trim();
                // After trimming, only the exact code RMB counts as local. Every other currency is
                // treated as foreign and booked against ACCOUNTUSD.
                bool isFcy = curr != "RMB";
                decimal amount = bill["AMOUNT"] == DBNull.Value ? 0 : Convert.ToDecimal(bill["AMOUNT"]);
                // The rate is 1 for RMB. For foreign rows it is the row's RATE when ISRATE is set,
                // where a null RATE gives 0 and so a zero RMB amount; otherwise it is the parsed
                // dRate.
                decimal rate = !isFcy ? 1 : (ISRATE ? (bill["RATE"] == DBNull.Value ? 0 : Convert.ToDecimal(bill["RATE"])) : dRate);
                // Math.Round uses banker's rounding to two places: 1000 at 6.852356 gives 6852.36,
                // while 0.125 at rate 1 gives 0.12, not 0.13.
                decimal rmb = Math.Round(amount * rate, 2);
                string bankGid = isFcy ? bill["ACCOUNTUSD"].ToString() : bill["ACCOUNTRMB"].ToString();
                // The bank row's FINANCESOFTCODE becomes the bank-side account code. Quotes are
                // doubled before the GID goes into the SQL.
                string bankAcc = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", "select top 1 FINANCESOFTCODE from sys_bank where GID='" + bankGid.Replace("'", "''") + "'");
                // Only BILLTYPE 1 is a receipt; every other value is booked as a payment.
                bool isRecv = bill["BILLTYPE"].ToString().Trim() == "1";
                // Receipts take design column AR or ARFC and payments AP or APFC, with the FC
                // column chosen for foreign currency.
                string custAcc = isRecv ? design[isFcy ? "ARFC" : "AR"].ToString().Trim() : design[isFcy ? "APFC" : "AP"].ToString().Trim();
                string explan = (isRecv ? "收款" : "付款") + " " + bill["BILLNO"].ToString().Trim();
                string customer = bill["CUSTOMERNAME"].ToString().Trim();

                // 收费结算：借银行、贷应收；付费结算：借应付、贷银行
                items.Add(NewItem(strORDNO, items.Count + 1, isRecv ? bankAcc : custAcc, true, rmb, amount, isFcy, curr, rate, explan, customer, PREPARED));
                // items.Count + 1 is read after the debit line was added, so each pair gets
                // consecutive numbers: 1 and 2 for the first bill, 3 and 4 for the second.
                items.Add(NewItem(strORDNO, items.Count + 1, isRecv ? custAcc : bankAcc, false, rmb, amount, isFcy, curr, rate, explan, customer, PREPARED));
                // Both totals add the same rmb, so the header's debit and credit sums always
                // match.
                AmountDR += rmb;
                AmountCR += rmb;
            }

            // DateTime.Parse uses the current culture and throws on a bad VOUDATE. At that point
            // only reads have run and nothing has been written.
            DateTime vouDate = DateTime.Parse(VOUDATE);
            string strYear = vouDate.ToString("yyyy");
            string strMonth = vouDate.ToString("MM");
            // The year is four digits and the month two, so the next number is sought within that
            // year and month.
            string strVouno = getVOUNO(strYear, strMonth);
            CwVouchersEntity acc = new CwVouchersEntity();
            acc.ORDNO = strORDNO;
            acc.VOUDATE = vouDate;
            acc.ACCYEAR = strYear;
            acc.ACCMONTH = strMonth;
            acc.VOUNO = strVouno;
            // Joins year, month and the four-digit number, giving ten characters while the number
            // stays below 10000. The same value is passed to setInsertAll.
            acc.VOUALLNO = strYear + strMonth + strVouno;
            acc.VKNO = design["TVW"].ToString().Trim();
            // A null AFFIXNO gives 0 attachments.
            acc.ATTACHS = design["AFFIXNO"] == DBNull.Value ? 0 : Convert.ToInt32(design["AFFIXNO"]);
            acc.AMTDR = AmountDR;
            acc.AMTCR = AmountCR;
            acc.FCY = "";
            acc.QTY = "";
            acc.VOUPROP = "";
            acc.PREPARED = PREPARED;
            acc.CHECKED = "";
            acc.ENTERED = "";
            acc.ERRMSG = "";
            acc.ISDELETE = false;
            acc.DELETEUSER = "";
            CwVouchersDA inSC = new CwVouchersDA();
            // The filter repeats the GID list used to build the lines, and setInsertAll's result
            // is returned unchanged as getSC's result.
            return inSC.setInsertAll(acc, items, "ch_fee_settlement", acc.VOUALLNO, " and GID in(" + sGids + ")", PREPARED, 2);
        }

        /// <summary>
        /// Builds one voucher line. A debit puts rmb in AMTDR and the foreign amount in FCYDR, a
        /// credit uses AMTCR and FCYCR, and the other side stays 0. Foreign amounts stay 0 on RMB
        /// lines.
        /// </summary>
        private CwVouitemsEntity NewItem(string ordno, int itemno, string accid, bool debit, decimal rmb, decimal amount, bool isFcy, string curr, decimal rate, string explan, string customer, string user)
        {
            CwVouitemsEntity item = new CwVouitemsEntity();
            item.ORDNO = ordno;
            item.ITEMNO = itemno;
            item.ACCID = accid;
            item.PACCID = "";
            item.PROPERTY = 0;
            item.GRADE = 0;
            item.AMTDR = debit ? rmb : 0;
            item.AMTCR = debit ? 0 : rmb;
            item.ISFCY = isFcy;
            item.FCYNO = curr;
            item.FCYEXRATE = rate;
            item.FCYDR = isFcy && debit ? amount : 0;
            item.FCYCR = isFcy && !debit ? amount : 0;
            item.EXPLAN = explan;
            item.CUSTOMERNAME = customer;
            item.DC = debit ? "D" : "C";
            // Each line runs its own cw_accitems query; a null accid is searched as blank, and
            // quotes are doubled.
            DataSet dsAcc = T_ALL_DA.GetAllSQL("SELECT top 1 * from cw_accitems where ACCID='" + (accid ?? "").Replace("'", "''") + "'");
            if (dsAcc != null && dsAcc.Tables[0].Rows.Count > 0)
            {
                DataRow r = dsAcc.Tables[0].Rows[0];
                item.ACCNAME = r["ACCNAME"].ToString().Trim();
                // A bit column comes back as bool, whose ToString is True. These flags are
                // therefore true only then; DBNull or other text gives false.
                item.ISDEPTACC = r["ISDEPTACC"].ToString().Trim() == "True";
                item.ISEMPLACC = r["ISEMPLACC"].ToString().Trim() == "True";
                item.ISCORPACC = r["ISCORPACC"].ToString().Trim() == "True";
                item.ISITEMACC = r["ISITEMACC"].ToString().Trim() == "True";
            }
            else
            {
                // With no account row, the name is blank and the four flags keep their defaults.
                item.ACCNAME = "";
            }
            item.ISSYS = true;
            item.FSETTLCODE = "";
            item.FSETTLENO = "";
            item.MODIFIEDUSER = user;
            item.BLNO = "";
            return item;
        }

        /// <summary>
        /// 该年月下一个凭证号（四位流水）
        /// </summary>
        private string getVOUNO(string strY, string strM)
        {
            // Ordering by convert(decimal(10),VOUNO) compares numbers, so 10000 ranks above 9999,
            // where a text sort would not.
            string strRQ = T_ALL_DA.GetStrSQL("VOUNO", "select top 1 VOUNO from cw_vouchers where ACCYEAR='" + strY.Replace("'", "''") + "' and ACCMONTH='" + strM.Replace("'", "''") + "' order by convert(decimal(10),VOUNO) desc");
            // A blank result means the month has no voucher yet, so numbering starts at 0001.
            if (strRQ.Trim() == "")
            {
                return "0001";
            }
            // For example, 0041 gives 42 and then 0042. PadLeft never truncates, so 9999 is
            // followed by 10000.
            return (int.Parse(strRQ) + 1).ToString().PadLeft(4, '0');
        }
    }
}

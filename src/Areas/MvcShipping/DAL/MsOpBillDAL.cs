/*
 * Reads operation bills from the v_op_bill view and fee rows from several fee tables, turning each
 * result row into a model object. GetDataList and GetData build one SELECT over the same column
 * list, add a caller-supplied WHERE text, and pass the SQL to SetData. SetData runs it on the
 * default Enterprise Library database and maps each row. GetFeeDoList and GetInvHXFeeDoList do the
 * same for fee rows and share SetFeeDoData for mapping. Nothing is kept between calls; each call
 * creates its own database object and reader.
 */
using System.Collections.Generic;
using System.Data;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpBill;

namespace CalbeRo.Areas.MvcShipping.DAL
{
    /// <summary>
    /// MsOpBillDAL
    /// </summary> 
    public class MsOpBillDAL
    {
        /// <summary>
        /// 返回数据列表
        /// </summary>
        /// <param name="strCondition">SQL条件</param>
        /// <returns>List<MsOpBill></returns>
        public static List<MsOpBill> GetDataList(string strCondition, string userid, string usercode, string orgcode)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT ");
            strBuilder.Append("BSNO,OPLB,OPLBNAME,BSSTATUS,FEESTATUS,ACCDATE,MBLNO,HBLNO,CUSTNO");
            strBuilder.Append(",CUSTOMERNAME,BSSOURCE,BSSOURCEDETAIL,CUSTOMNO");
            strBuilder.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            strBuilder.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            // Both CASE columns turn a status of 1 into one label and any other value, NULL
            // included, into the other. So BSSTATUSREF and FEESTATUSREF are never empty even when
            // SetData leaves the boolean status unset.
            strBuilder.Append(",DOC,SALE,(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strBuilder.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strBuilder.Append(" from v_op_bill  ");            
            // strCondition goes into the SQL text unchanged after WHERE, so it must be a complete
            // predicate on the view's columns. A null or empty condition returns every row of
            // v_op_bill.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strBuilder.Append(" where " + strCondition);
            }           
            return SetData(strBuilder);
        }

        /// <summary>
        /// 按条件返回数据实体
        /// </summary>
        /// <param name="condition">SQL条件</param>
        /// <returns>MsOpBill</returns>
        public static MsOpBill GetData(string condition)
        {
            // This column list must match GetDataList's and every name SetData reads. The reader's
            // name indexer fails on a column that was not selected.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("SELECT ");
            strBuilder.Append("BSNO,OPLB,OPLBNAME,BSSTATUS,FEESTATUS,ACCDATE,MBLNO,HBLNO,CUSTNO");
            strBuilder.Append(",CUSTOMERNAME,BSSOURCE,BSSOURCEDETAIL,CUSTOMNO");
            strBuilder.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            strBuilder.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            strBuilder.Append(",DOC,SALE,(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strBuilder.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strBuilder.Append(" from v_op_bill ");
            if (!string.IsNullOrEmpty(condition))
            {
                strBuilder.Append(" where " + condition);
            }
            // SetData returns all matches, but only the first is used. When nothing matches, a new
            // MsOpBill with default values comes back instead of null, so callers cannot detect
            // "not found" with a null check.
            List<MsOpBill> list = SetData(strBuilder);
            if (list.Count > 0)
                return list[0];
            else
                return new MsOpBill();
        }

        private static List<MsOpBill> SetData(StringBuilder strSql)
        {
            List<MsOpBill> list = new List<MsOpBill>();
            // DatabaseFactory.CreateDatabase() with no name uses the default database from
            // configuration. The query is then run as plain text.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dr.Read())
                {
                    MsOpBill model = new MsOpBill();
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    // ETD keeps its default when the column is NULL. The other string columns go
                    // through Convert.ToString, which gives an empty string for DBNull.
                    if (dr["ETD"] != DBNull.Value)
                        model.ETD = Convert.ToString(dr["ETD"]);
                    model.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    model.OPLB = Convert.ToString(dr["OPLB"]);
                    model.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.HBLNO = Convert.ToString(dr["HBLNO"]);
                    model.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(dr["VESSEL"]);
                    model.VOYNO = Convert.ToString(dr["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    model.DOC = Convert.ToString(dr["DOC"]);
                    model.SALE = Convert.ToString(dr["SALE"]);
                    model.BSSOURCE = Convert.ToString(dr["BSSOURCE"]);
                    model.BSSOURCEDETAIL = Convert.ToString(dr["BSSOURCEDETAIL"]);
                    model.BSSTATUSREF = Convert.ToString(dr["BSSTATUSREF"]);
                    model.FEESTATUSREF = Convert.ToString(dr["FEESTATUSREF"]);
                    // The statuses are converted only when not NULL, so a NULL status leaves the
                    // model's default. A stored 1 becomes true and 0 becomes false.
                    if (dr["BSSTATUS"] != DBNull.Value)
                        model.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    if (dr["FEESTATUS"] != DBNull.Value)
                        model.FEESTATUS = Convert.ToBoolean(dr["FEESTATUS"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #region ======费用列表获取======


            /// <summary>
            /// 返回费用数据列表
            /// </summary>
            /// <param name="strCondition">SQL条件</param>
            /// <returns>List<Chfee_do></returns>
        public static List<CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do> GetFeeDoList(string strCondition, string dotype)
        {
            // dotype chooses three things: the joined table b, the columns read from b, and the
            // CATEGORY filter. Only "1", "4", "5", "6" and "7" add the INVNO, BILLDATE and
            // BILLUSER columns that SetFeeDoData reads by name, so callers must pass one of these.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(" SELECT c.GID,c.BSNO,c.BILLNO,c.CUSTOMERNAME,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            // FEETYPEREF maps 1 to one label and every other value to the other.
            strBuilder.Append(",c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            if (dotype == "1")
            {
                // For settlements, INVNO is a constant empty string. BILLUSER is found by looking
                // up the GID in b.SETTLEUSER in the user table. Types 4 to 6 do the same with
                // b.APPLICANT and use APPLYTIME as BILLDATE.
                strBuilder.Append(",'' INVNO,b.BILLDATE,(select ShowName from [user] where GID=b.SETTLEUSER) as BILLUSER");
            }
            if (dotype == "4" || dotype == "5" || dotype == "6")
            {
                strBuilder.Append(",'' INVNO,b.APPLYTIME BILLDATE,(select ShowName from [user] where GID=b.APPLICANT) as BILLUSER");
            }
            if (dotype == "7")
            {
                strBuilder.Append(",b.INVOICENO INVNO,b.INVOICEMAKETIME BILLDATE,(select ShowName from [user] where GID=b.APPLICANT) as BILLUSER");
            }
            strBuilder.Append(" FROM ch_fee_do c  ");
            // Each join is a LEFT JOIN on BILLNO, so a fee row with no matching bill is still
            // returned. Its b columns are NULL.
            if (dotype == "1")
            {
                strBuilder.Append(" left join ch_fee_settlement b on (b.BILLNO=c.BILLNO) ");
            }
            if (dotype == "5")
            {
                strBuilder.Append(" left join ch_fee_recvapplication b on (b.BILLNO=c.BILLNO) ");
            }
            if (dotype == "4")
            {
                strBuilder.Append(" left join ch_fee_payapplication b on (b.BILLNO=c.BILLNO) ");
            }
            if (dotype == "6")
            {
                strBuilder.Append(" left join ch_fee_invoiceapplication b on (b.BILLNO=c.BILLNO) ");
            }
            if (dotype == "7")
            {
                strBuilder.Append(" left join ch_fee_invoice b on (b.BILLNO=c.BILLNO) ");
            }
            // Only fee rows whose ISDELETED is 0 or NULL are kept. strCondition is appended after
            // AND, so it must be a bare predicate and may use the c and b aliases.
            strBuilder.Append("  where (c.ISDELETED=0 or c.ISDELETED IS NULL) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strBuilder.Append("  and " + strCondition);
            }
            // CATEGORY is filtered by dotype. "1" accepts categories 1, 2, 3, 8 and 9, and each
            // other type accepts only its own number. For example, dotype "4" joins
            // ch_fee_payapplication and adds CATEGORY=4.
            if (dotype == "1")
            {
                strBuilder.Append(" and CATEGORY in (1,2,3,8,9) ");
            }
            if (dotype == "4")
            {
                strBuilder.Append(" and CATEGORY=4 ");
            }
            if (dotype == "5")
            {
                strBuilder.Append(" and CATEGORY=5 ");
            }

            if (dotype == "6")
            {
                strBuilder.Append(" and CATEGORY=6 ");
            }
            if (dotype == "7")
            {
                strBuilder.Append(" and CATEGORY=7 ");
            }            
            // Rows come back in creation order, so the list order follows the order the fees were
            // entered.
            strBuilder.Append(" order by c.CREATETIME ");
            return SetFeeDoData(strBuilder);
        }

        public static List<CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do> GetInvHXFeeDoList(string strCondition)
        {
            // Works like GetFeeDoList, but reads from ch_fee_do_invoice joined to
            // ch_fee_invoicehexiao, with no dotype or category filter. BILLUSER is b.OP itself
            // rather than a user-name lookup. The column aliases match what SetFeeDoData expects.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(" SELECT c.GID,c.BILLNO,c.BSNO,c.CUSTOMERNAME,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            strBuilder.Append(",c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strBuilder.Append(",b.INVNO,b.INVDATE BILLDATE,b.OP as BILLUSER");            
            strBuilder.Append(" FROM ch_fee_do_invoice c  ");
            strBuilder.Append(" left join ch_fee_invoicehexiao b on (b.BILLNO=c.BILLNO) ");            
            strBuilder.Append("  where (c.ISDELETED=0 or c.ISDELETED IS NULL) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strBuilder.Append("  and " + strCondition);
            }            
            strBuilder.Append(" order by c.CREATETIME ");
            return SetFeeDoData(strBuilder);
        }

        private static List<CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do> SetFeeDoData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do> list = new List<CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do>();
            // This is the same default database and plain-text execution as SetData, and the
            // reader is disposed when the using block ends.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dr.Read())
                {
                    CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do model = new CalbeRo.Areas.Account.Models.Chfee_do.Chfee_do();
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    model.FEEID = Convert.ToString(dr["FEEID"]);
                    model.FEENAME = Convert.ToString(dr["FEENAME"]);
                    // FEETYPE, AMOUNT, DOAMOUNT and EXCHANGERATE are converted without a NULL
                    // check. Convert.ToInt16 and Convert.ToDecimal throw InvalidCastException on
                    // DBNull, so those columns must hold values in every returned row.
                    model.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    model.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    model.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    model.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);                    
                    // ORIGAMOUNT is guarded and keeps its default when NULL.
                    if (dr["ORIGAMOUNT"] != DBNull.Value)
                    {
                        model.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    }
                    model.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    model.BILLNO = Convert.ToString(dr["BILLNO"]);
                    // BILLDATE is NULL when the left join found no bill, and then it stays at the
                    // model default. Otherwise the date is stored as text in whatever format
                    // Convert.ToString gives for the column's type.
                    if (dr["BILLDATE"] != DBNull.Value)
                    {
                        model.BILLDATE = Convert.ToString(dr["BILLDATE"]);
                    }                  
                    // With no matching bill, BILLUSER and INVNO become empty strings through
                    // Convert.ToString rather than null.
                    model.BILLUSER = Convert.ToString(dr["BILLUSER"]);
                    model.INVNO = Convert.ToString(dr["INVNO"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        #endregion
    }
}

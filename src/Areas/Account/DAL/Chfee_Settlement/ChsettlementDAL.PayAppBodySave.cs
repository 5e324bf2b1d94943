/*
 * Reads fee settlement lines from ch_fee_do, joined to the v_op_bill view, into Chfee_do_detail
 * lists, and applies payment-application settlements to them. Each PayAppGetBodyList overload
 * builds one SELECT and passes it to the PayAppBodySetData overload with the same shape, which
 * maps each row to an item. The overload that takes a Database and DbTransaction reads inside the
 * caller's transaction; the other opens its own default database. AddAppDetail drives the write
 * path: in one transaction it reads each payment bill's open lines, spreads the settled amount
 * over them, updates the source lines and CH_FEE, creates new lines with link rows under the
 * target bill, and calls a stored procedure for each bill. Any exception rolls all of it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using HcUtility.Comm;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo;
using System.Text;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using System.Data.Common;
using System.Data.SqlClient;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {

        /// <summary>
        /// Maps every row of the given query into a Chfee_do_detail on a freshly created default
        /// database with no transaction; unlike the PayAppBodySetData overloads it also reads a
        /// COMPANYNAME column, so the query it gets must return that column.
        /// </summary>
        private static List<Chfee_do_detail> AppBodySetData(StringBuilder strSql)
        {
            var list = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            // The reader is used up in full and the list built before the method returns, so
            // callers get a materialized list and no open reader.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var item = new Chfee_do_detail();
                    item.BSNO = Convert.ToString(dr["BSNO"]);
                    item.FEEDOID = Convert.ToString(dr["GID"]);
                    item.FEEID = Convert.ToString(dr["FEEID"]);
                    item.FEENAME = Convert.ToString(dr["FEENAME"]);
                    item.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    // Convert.ToInt16 and Convert.ToDecimal throw InvalidCastException on DBNull,
                    // so FEETYPE and the amount columns must be non-null in every row;
                    // Convert.ToString turns DBNull into an empty string instead.
                    item.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    item.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    item.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    item.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    item.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    item.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]); 
                    item.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    item.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    item.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    // ETD is copied only when present, so a null ETD leaves the property at its
                    // default.
                    if (dr["ETD"] != DBNull.Value)
                    {
                        item.ETD = Convert.ToString(dr["ETD"]);
                    }
                    item.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    item.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    item.MBLNO = Convert.ToString(dr["MBLNO"]);
                    item.HBLNO = Convert.ToString(dr["HBLNO"]);
                    item.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    item.VESSEL = Convert.ToString(dr["VESSEL"]);
                    item.VOYNO = Convert.ToString(dr["VOYNO"]);
                    item.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    item.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    item.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    item.OP = Convert.ToString(dr["OP"]);
                    item.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    item.DOC = Convert.ToString(dr["DOC"]);
                    item.SALE = Convert.ToString(dr["SALE"]);
                    item.INVOICENO = Convert.ToString(dr["INVOICENO"]);
                    // BSSTATUS is guarded the same way because Convert.ToBoolean cannot take
                    // DBNull; with the left join, rows that have no matching bill come back with
                    // all b columns null.
                    if (dr["BSSTATUS"] != DBNull.Value) item.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    item.BILLNO = Convert.ToString(dr["BILLNO"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    item.COMPANYNAME=Convert.ToString(dr["COMPANYNAME"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// Builds the open-line query that AddAppDetail runs inside its own transaction, so the
        /// read sees that transaction's uncommitted updates. The condition is appended as raw SQL
        /// text and may refer to the aliases c (ch_fee_do) and b (v_op_bill).
        /// </summary>
        public static List<Chfee_do_detail> PayAppGetBodyList(string strCondition,Database db,DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            // ORIGSTLAMOUNT is wrapped in ISNULL so the reader's Convert.ToDecimal gets 0 instead
            // of DBNull for lines that have never been settled.
            strSql.Append(" SELECT c.BILLNO,c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // FEETYPEREF is a display label: FEETYPE 1 gives '收' and any other value, 2 included,
            // gives '付'.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            // Remark comes from the parent CH_FEE row through a correlated subquery on c.FEEID; it
            // is null, and maps to an empty string, when no fee matches.
            strSql.Append(",b.DOC,b.SALE,(select Remark from ch_fee where gid=c.feeid) Remark");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            // The ISDELETED filter is added only together with a condition; an empty condition
            // leaves no WHERE clause, so every ch_fee_do row comes back, deleted ones included.
            if (!string.IsNullOrEmpty(strCondition))
            { 
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition); 
            }
            // Reads through the caller's db and tran, so the command runs on the transaction's
            // connection.
            return PayAppBodySetData(strSql,db,tran);
        }
        /// <summary>
        /// Same SELECT as the transactional overload, but it opens its own default database and
        /// does not exclude deleted lines.
        /// </summary>
        public static List<Chfee_do_detail> PayAppGetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.BILLNO,c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,(select Remark from ch_fee where gid=c.feeid) Remark");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // "1=1 and" only joins the caller's condition onto the WHERE; unlike the other
                // overload no ISDELETED filter is added, so deleted lines show up unless the
                // condition excludes them.
                strSql.Append(" where 1=1 and " + strCondition);
            }
            return PayAppBodySetData(strSql);
        }

        /// <summary>
        /// Transactional reader used by PayAppGetBodyList: runs the query on tran's connection and
        /// maps the same columns as the non-transactional overload, but leaves COMPANYNAME unread
        /// because this SELECT does not return it.
        /// </summary>
        private static List<Chfee_do_detail> PayAppBodySetData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            var list = new List<Chfee_do_detail>();
            // The whole result is copied into the list, and the reader is disposed at the end of
            // this using, before AddAppDetail issues its update commands on the same connection.
            using (IDataReader dr = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var item = new Chfee_do_detail();
                    item.BSNO = Convert.ToString(dr["BSNO"]);
                    item.FEEDOID = Convert.ToString(dr["GID"]);
                    item.FEEID = Convert.ToString(dr["FEEID"]);
                    item.FEENAME = Convert.ToString(dr["FEENAME"]);
                    item.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    item.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    item.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    item.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    item.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    item.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    item.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    item.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    // Safe against DBNull only because the SELECT applies ISNULL to ORIGSTLAMOUNT;
                    // AMOUNT, DOAMOUNT, ORIGAMOUNT and EXCHANGERATE have no such guard.
                    item.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    item.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["ETD"] != DBNull.Value)
                    {
                        item.ETD = Convert.ToString(dr["ETD"]);
                    }
                    item.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    item.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    item.MBLNO = Convert.ToString(dr["MBLNO"]);
                    item.HBLNO = Convert.ToString(dr["HBLNO"]);
                    item.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    item.VESSEL = Convert.ToString(dr["VESSEL"]);
                    item.VOYNO = Convert.ToString(dr["VOYNO"]);
                    item.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    item.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    item.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    item.OP = Convert.ToString(dr["OP"]);
                    item.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    item.DOC = Convert.ToString(dr["DOC"]);
                    item.SALE = Convert.ToString(dr["SALE"]);
                    // Only a non-null BSSTATUS is copied; a null one leaves the property at its
                    // default.
                    if (dr["BSSTATUS"] != DBNull.Value) item.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    item.BILLNO = Convert.ToString(dr["BILLNO"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// Non-transactional reader for the single-argument PayAppGetBodyList: it creates the
        /// default database itself and maps the same columns as the transactional overload.
        /// </summary>
        private static List<Chfee_do_detail> PayAppBodySetData(StringBuilder strSql)
        {
            var list = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var item = new Chfee_do_detail();
                    item.BSNO = Convert.ToString(dr["BSNO"]);
                    item.FEEDOID = Convert.ToString(dr["GID"]);
                    item.FEEID = Convert.ToString(dr["FEEID"]);
                    item.FEENAME = Convert.ToString(dr["FEENAME"]);
                    item.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    item.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    item.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    item.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    item.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    item.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    item.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    item.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    item.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    item.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["ETD"] != DBNull.Value)
                    {
                        item.ETD = Convert.ToString(dr["ETD"]);
                    }
                    item.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    item.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    item.MBLNO = Convert.ToString(dr["MBLNO"]);
                    item.HBLNO = Convert.ToString(dr["HBLNO"]);
                    item.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    item.VESSEL = Convert.ToString(dr["VESSEL"]);
                    item.VOYNO = Convert.ToString(dr["VOYNO"]);
                    item.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    item.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    item.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    item.OP = Convert.ToString(dr["OP"]);
                    item.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    item.DOC = Convert.ToString(dr["DOC"]);
                    item.SALE = Convert.ToString(dr["SALE"]);
                    if (dr["BSSTATUS"] != DBNull.Value) item.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    item.BILLNO = Convert.ToString(dr["BILLNO"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// Settles the open lines of each payment bill in bodyList against that item's STLAMOUNT
        /// and records the settled parts as new lines under billno in currency curr for companyid.
        /// It returns a DBResult with Success true after commit; on any exception it returns
        /// Success false and a generic message, and the exception is discarded.
        /// </summary>
        public static DBResult AddAppDetail(string billno ,List<ChPaySettlement> bodyList,string curr,string companyid)
        {
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            { 
                conn.Open();
                // Every read and write below goes through this one transaction, so one commit or
                // rollback covers all pay items.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // Adds the settled amount to the source line's local and original-currency
                    // settled totals; ISNULL lets a line that has never been settled start from 0.
                    DbCommand o_stlCmd = db.GetSqlStringCommand(" update ch_fee_do set doamount=ISNULL(doamount,0)+@stlamount,origstlamount=ISNULL(origstlamount,0)+@origstlamount where gid=@gid");
                    // Creates the new line under the target bill; it gets its own GUID, which
                    // later links it back to the source line.
                    DbCommand o_chFeeDoCmd = db.GetSqlStringCommand("insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY\r\n" +
                                                        "                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME\r\n" +
                                                        "                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) \r\n" +
                                                        "                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY\r\n" +
                                                        "                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME\r\n" +
                                                        "                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // SQL Server evaluates SETTLEMENT on the right-hand side with its pre-update
                    // value, so the status test adds the parameter again to get the new total. The
                    // same value goes into five separately named parameters. Example: AMOUNT 100,
                    // SETTLEMENT 40, added 60 gives 100, so FEESTATUS becomes 9; added 20 gives
                    // 60, so it becomes 8; a zero AMOUNT or a zero new total leaves FEESTATUS
                    // unchanged.
                    DbCommand o_chInvsettleCmd = db.GetSqlStringCommand("UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,ORDERSETTLEMENT=ISNULL(ORDERSETTLEMENT,0)+@ORDERSETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");
                    // Link row that pairs the source line (PAY_FEEDOID) with the newly created
                    // line (FEEDOID) and the amount moved between them.
                    DbCommand o_chfeedoapplyCmd = db.GetSqlStringCommand("insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME,PAYDOAMOUNT) \r\n" +
                                                                     "                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME,@PAYDOAMOUNT) ");
                    // Called once per pay item with that item's bill number after its lines are
                    // processed, whether or not any line was settled.
                    DbCommand o_updatebillstatus = db.GetStoredProcCommand("p_update_payapplycation");
                    // A null bodyList skips all work, and the empty transaction is committed with
                    // a success result.
                    if (bodyList != null)
                    {
                        foreach (ChPaySettlement payitem in bodyList)
                        {
                            // Re-reads the bill's open lines (AMOUNT different from DOAMOUNT) for
                            // each pay item inside the transaction. Quotes in BILLNO are doubled
                            // before the value is spliced into the SQL text, and a null BILLNO
                            // becomes an empty string.
                            List<Chfee_do_detail> Bodylist= PayAppGetBodyList(" c.BILLNO='"+(payitem.BILLNO ?? "").Replace("'", "''")+"' AND c.AMOUNT<>c.DOAMOUNT ",db,tran);
                            // stlamount is the amount still to hand out; it changes as lines are
                            // consumed, and once it reaches 0 the remaining lines are skipped.
                            decimal stlamount = payitem.STLAMOUNT;
                            if (Bodylist != null)//找到应付申请单子项
                            {
                                foreach (Chfee_do_detail item in Bodylist)
                                {
                                    decimal arapamount = 0;//应收应付金额
                                    decimal orgiarapamount = 0;//外币金额
                                    // Each line either takes all it still owes or takes whatever
                                    // stlamount is left. Example with stlamount 1000: a FEETYPE 2
                                    // line owing 600 takes 600, leaving 400; the next line owing
                                    // 500 takes 400 and stlamount becomes 0. A line whose FEETYPE
                                    // is not 2 adds its remainder to stlamount instead, so in that
                                    // case the amount grows.
                                    if (stlamount != 0)
                                    {
                                        //判断是否需要分批认领
                                        if ((item.AMOUNT - item.DOAMOUNT) <= stlamount)//子项应付金额<=认领金额，子项全部认领完
                                        {
                                            //判断是收还是应付
                                            arapamount = (item.AMOUNT - item.DOAMOUNT);
                                            if (item.FEETYPE == 2)
                                                stlamount = stlamount - arapamount;
                                            else
                                                stlamount = stlamount + arapamount;
                                            // A fully settled line passes on all of its remaining
                                            // original-currency amount, which avoids rounding left
                                            // over from converting by the rate.
                                            orgiarapamount = item.ORIGAMOUNT - item.ORIGSTLAMOUNT;
                                        }
                                        else//子项应付金额>认领金额
                                        {
                                            // Partial settlement: the line takes the whole
                                            // remaining stlamount, so the next statement always
                                            // sets stlamount to 0.
                                            arapamount = stlamount;
                                            stlamount = stlamount - arapamount;
                                            // Converts the partial local amount back to original
                                            // currency, e.g. 400 at rate 7 gives about 57.14. A
                                            // zero EXCHANGERATE throws DivideByZeroException,
                                            // which rolls the whole transaction back.
                                            orgiarapamount = arapamount / item.EXCHANGERATE;
                                        }
                                        //更新CH_FEE_DO
                                        o_stlCmd.Parameters.Clear();
                                        // Parameters are cleared first because each command object
                                        // is reused for every line and AddInParameter appends.
                                        db.AddInParameter(o_stlCmd, "@stlamount", DbType.Decimal, arapamount);
                                        db.AddInParameter(o_stlCmd, "@origstlamount", DbType.Decimal, orgiarapamount);
                                        db.AddInParameter(o_stlCmd, "@gid", DbType.String, item.FEEDOID);
                                        db.ExecuteNonQuery(o_stlCmd, tran);
                                        //生成CH_FEE_DO
                                        string o_feedoid = Guid.NewGuid().ToString();
                                        o_chFeeDoCmd.Parameters.Clear();
                                        db.AddInParameter(o_chFeeDoCmd, "@GID", DbType.String, o_feedoid);
                                        db.AddInParameter(o_chFeeDoCmd, "@BILLNO", DbType.String, billno);
                                        db.AddInParameter(o_chFeeDoCmd, "@BSNO", DbType.String, item.BSNO);
                                        db.AddInParameter(o_chFeeDoCmd, "@MBLNO", DbType.String, item.MBLNO);
                                        db.AddInParameter(o_chFeeDoCmd, "@HBLNO", DbType.String, item.HBLNO);
                                        db.AddInParameter(o_chFeeDoCmd, "@CUSTOMERNAME", DbType.String, item.FEEOBJNAME);
                                        // Substring(0,7) throws when BSNO is shorter than seven
                                        // characters (an empty string for a null column), and the
                                        // throw rolls back everything. BSTYPE is true only when
                                        // those seven characters equal "topseae".
                                        string bsno = item.BSNO.Substring(0,7);
                                        if (bsno=="topseae")
                                            db.AddInParameter(o_chFeeDoCmd, "@BSTYPE", DbType.Boolean, true);
                                        else
                                            db.AddInParameter(o_chFeeDoCmd, "@BSTYPE", DbType.Boolean, false);
                                        db.AddInParameter(o_chFeeDoCmd, "@FEEID", DbType.String, item.FEEID);
                                        db.AddInParameter(o_chFeeDoCmd, "@FEENAME", DbType.String, item.FEENAME);
                                        // The new line takes the caller's currency, while
                                        // EXCHANGERATE and ORIGCURRENCY are copied from the source
                                        // line.
                                        db.AddInParameter(o_chFeeDoCmd, "@CURRENCY", DbType.String, curr);
                                        db.AddInParameter(o_chFeeDoCmd, "@AMOUNT", DbType.Decimal, arapamount);
                                        // The new line starts unsettled: its AMOUNT is the moved
                                        // amount and its DOAMOUNT is 0.
                                        db.AddInParameter(o_chFeeDoCmd, "@DOAMOUNT", DbType.Decimal, 0);
                                        db.AddInParameter(o_chFeeDoCmd, "@FEETYPE", DbType.Int16, item.FEETYPE);
                                        db.AddInParameter(o_chFeeDoCmd, "@CATEGORY", DbType.Int16, 1);
                                        db.AddInParameter(o_chFeeDoCmd, "@BILLSTATUS", DbType.Int16, 1);
                                        db.AddInParameter(o_chFeeDoCmd, "@ISDELETED", DbType.Boolean, false);
                                        db.AddInParameter(o_chFeeDoCmd, "@CREATETIME", DbType.DateTime, System.DateTime.Now);
                                        db.AddInParameter(o_chFeeDoCmd, "@EXCHANGERATE", DbType.Decimal, item.EXCHANGERATE);
                                        db.AddInParameter(o_chFeeDoCmd, "@ORIGCURRENCY", DbType.String, item.ORIGCURRENCY);
                                        db.AddInParameter(o_chFeeDoCmd, "@ORIGAMOUNT", DbType.Decimal, orgiarapamount);
                                        db.AddInParameter(o_chFeeDoCmd, "@INVOICESETTLENO", DbType.String, "");
                                        db.AddInParameter(o_chFeeDoCmd, "@COMPANYID", DbType.String, companyid);
                                        db.ExecuteNonQuery(o_chFeeDoCmd, tran);
                                        //更新CH_FEE
                                        o_chInvsettleCmd.Parameters.Clear();
                                        db.AddInParameter(o_chInvsettleCmd, "@GID", DbType.String, item.FEEID);
                                        // CH_FEE settlement totals are raised by the
                                        // original-currency amount, not the local amount that was
                                        // added to ch_fee_do.doamount.
                                        db.AddInParameter(o_chInvsettleCmd, "@SETTLEMENT", DbType.Decimal, orgiarapamount);
                                        db.AddInParameter(o_chInvsettleCmd, "@ORDERSETTLEMENT", DbType.Decimal, orgiarapamount);
                                        db.AddInParameter(o_chInvsettleCmd, "@SETTLEMENT2", DbType.Decimal, orgiarapamount);
                                        db.AddInParameter(o_chInvsettleCmd, "@SETTLEMENT3", DbType.Decimal, orgiarapamount);
                                        db.AddInParameter(o_chInvsettleCmd, "@SETTLEMENT4", DbType.Decimal, orgiarapamount);
                                        db.ExecuteNonQuery(o_chInvsettleCmd, tran);
                                        //更新CH_FEE_DO_PAYAPPLICATION
                                        o_chfeedoapplyCmd.Parameters.Clear();
                                        // Each link row gets its own GUID, separate from the new
                                        // line's id.
                                        db.AddInParameter(o_chfeedoapplyCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                        db.AddInParameter(o_chfeedoapplyCmd, "@BILLNO", DbType.String, billno);
                                        db.AddInParameter(o_chfeedoapplyCmd, "@PAYBILLNO", DbType.String, payitem.BILLNO);
                                        db.AddInParameter(o_chfeedoapplyCmd, "@PAY_FEEDOID", DbType.String, item.FEEDOID);
                                        db.AddInParameter(o_chfeedoapplyCmd, "@FEEDOID", DbType.String, o_feedoid);
                                        db.AddInParameter(o_chfeedoapplyCmd, "@CREATETIME", DbType.DateTime, System.DateTime.Now);
                                        db.AddInParameter(o_chfeedoapplyCmd, "@PAYDOAMOUNT", DbType.Decimal, arapamount);
                                        db.ExecuteNonQuery(o_chfeedoapplyCmd, tran);
                                    }
                                }
                            }
                            //更新Pay_application
                            o_updatebillstatus.Parameters.Clear();
                            // The stored procedure is keyed by the payment bill number, so it runs
                            // after all of that bill's lines have been updated in this
                            // transaction.
                            db.AddInParameter(o_updatebillstatus, "@con_no", DbType.String, payitem.BILLNO);
                            db.ExecuteNonQuery(o_updatebillstatus,tran);
                        }
                    }
                    // Commit happens only after every pay item has been processed, so a partial
                    // run never persists.
                    tran.Commit();
                    Result.Success = true;
                    // The success text is placed before whatever Message the DBResult already
                    // holds.
                    Result.Message = "保存成功" + Result.Message;
                    return Result;
                }
                catch (Exception)
                {
                    // Any failure (SQL error, bad cast, short BSNO, zero rate) undoes every update
                    // and insert made so far for all pay items.
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
        }
    }
}

/*
 * Lists approved invoice write-off bills and their linked fee rows, and records a receivable
 * settlement against a settlement bill. GetPayInvDataList and GetPayInvDetailList build SQL and
 * hand it to SetInvhxData for mapping. PayInvGetBodyList and PayInvBodySetData read fee rows
 * inside a caller's transaction. AddRecvAppDCDetail allocates each bill's settled amount across
 * its open fee-do rows in one transaction. For each allocation it raises the source row's
 * DOAMOUNT, inserts a new fee-do row under the settlement bill, raises ch_fee SETTLEMENT and
 * writes a link row. DelAppStl later reads and reverses these link rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using HcUtility;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    /// <summary>
    /// 〈结算单DAL〉
    /// </summary>
    public partial class ChsettlementDAL
    {   
        #region  付款申请数据层
        /// <summary>
        /// 获取应收账单列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChInvoicehexiao> GetPayInvDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            //获取查询权限
            string strrang = GetRangDAInvhxStr("", userid, usercode, orgcode);
            // The range string from GetRangDAInvhxStr is ANDed onto the caller's condition, or
            // used alone when the caller's condition is empty.
            if (!String.IsNullOrEmpty(strrang))
            {
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strrang;
                }
                else
                {
                    strCondition = strrang;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT BILLNO,BILLSTATUS,CUSTOMERNAME,INVNO,INVOICECUSTNAME, ");
            strSql.Append("CURR,AMOUNT,REMARKS,INVDATE,TAXCODE,");
            strSql.Append("ADDRTEL,BANK,OP,OPDATE");
            strSql.Append(" FROM ch_fee_invoicehexiao cm ");
            // A bill is excluded when any of its invoice fee rows points to a ch_fee row in status
            // 0, 8 or 9 that has a nonzero SETTLEMENT, ORDERAMOUNT or ORDERSETTLEMENT.
            strSql.Append("  where BILLSTATUS='审核通过' AND BILLNO NOT IN (SELECT distinct BILLNO FROM ch_fee_do_invoice where EXISTS ");
            strSql.Append(" (select 1 from ch_fee f where ch_fee_do_invoice.FEEID=f.GID and f.FEESTATUS IN (0,8,9)  ");
            strSql.Append(" and (f.SETTLEMENT<>0 or f.ORDERAMOUNT<>0 or ISNULL(f.ORDERSETTLEMENT,0)<>0))) ");

            if (!String.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended raw, so values inside it must already be quote-escaped.
                strSql.Append(" and " + strCondition);
            }
            string strorder = DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(strorder))
            {
                strSql.Append(" order by " + strorder);
            }
            else
            {
                strSql.Append(" order by OPDATE DESC");
            }
            return SetInvhxData(strSql);
        }
        /// <summary>
        /// 获得付款申请数据列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChInvoicehexiao> SetInvhxData(StringBuilder strSql)
        {
            // Opens its own connection outside any transaction. Text columns read as empty strings
            // when NULL through Convert.ToString. AMOUNT has no DBNull check, so every row must
            // carry an amount.
            List<ChInvoicehexiao> list = new List<ChInvoicehexiao>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChInvoicehexiao model = new ChInvoicehexiao();
                    model.BILLNO = Convert.ToString(dataReader["BILLNO"]);
                    model.BILLSTATUS = Convert.ToString(dataReader["BILLSTATUS"]);
                    model.INVOICECUSTNAME = Convert.ToString(dataReader["INVOICECUSTNAME"]);
                    model.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    model.INVNO = Convert.ToString(dataReader["INVNO"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.CURR = Convert.ToString(dataReader["CURR"]);
                    model.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    model.OPDATE = Convert.ToString(dataReader["OPDATE"]);
                    model.INVDATE = Convert.ToString(dataReader["INVDATE"]);
                    model.TAXCODE = Convert.ToString(dataReader["TAXCODE"]);
                    model.ADDRTEL = Convert.ToString(dataReader["ADDRTEL"]);
                    model.BANK = Convert.ToString(dataReader["BANK"]);
                    model.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取发票实体
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static List<ChInvoicehexiao> GetPayInvDetailList(string billno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT cm.BILLNO,cm.BILLSTATUS,cm.CUSTOMERNAME,cm.INVNO,cm.INVOICECUSTNAME, ");
            strSql.Append("cm.CURR,cm.AMOUNT,cm.REMARKS,cm.INVDATE,cm.TAXCODE,");
            strSql.Append("cm.ADDRTEL,cm.BANK,cm.OP,cm.OPDATE");
            // The left join keeps one row for each view row of this bill whose PAYBILLNO matches a
            // write-off bill. The bill number is quote-escaped before it is embedded in the SQL.
            strSql.Append(" FROM v_fee_do_payapplication f left join ch_fee_invoicehexiao cm on (cm.BILLNO=f.PAYBILLNO) where f.BILLNO='" + (billno ?? "").Replace("'", "''") + "'");
            return SetInvhxData(strSql);
        }
        /// <summary>
        /// 获取付款申请详细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="db"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> PayInvGetBodyList(string strCondition, Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do_invoice c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The ISDELETED filter is added only together with a condition. An empty condition
                // returns every row, deleted ones included.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            return PayInvBodySetData(strSql, db, tran);
        }
        /// <summary>
        ///  获得付款申请详细列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="db"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private static List<Chfee_do_detail> PayInvBodySetData(StringBuilder strSql, Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbTransaction tran)
        {
            List<Chfee_do_detail> list = new List<Chfee_do_detail>();
            // The reader runs on the caller's transaction. ETD and BSSTATUS are set only when not
            // NULL, and the other text columns become empty strings when NULL.
            using (IDataReader dataReader = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    Chfee_do_detail model = new Chfee_do_detail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    // GID of the fee-do row becomes FEEDOID, the key later updates use.
                    model.FEEDOID = Convert.ToString(dataReader["GID"]);
                    model.FEEID = Convert.ToString(dataReader["FEEID"]);
                    model.FEENAME = Convert.ToString(dataReader["FEENAME"]);
                    model.FEEOBJNAME = Convert.ToString(dataReader["FEEOBJNAME"]);
                    model.FEETYPE = Convert.ToInt16(dataReader["FEETYPE"]);
                    model.FEETYPEREF = Convert.ToString(dataReader["FEETYPEREF"]);
                    model.CURRENCY = Convert.ToString(dataReader["CURRENCY"]);
                    model.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    model.DOAMOUNT = Convert.ToDecimal(dataReader["DOAMOUNT"]);
                    model.ORIGCURRENCY = Convert.ToString(dataReader["ORIGCURRENCY"]);
                    model.ORIGAMOUNT = Convert.ToDecimal(dataReader["ORIGAMOUNT"]);
                    model.EXCHANGERATE = Convert.ToDecimal(dataReader["EXCHANGERATE"]);
                    if (dataReader["ETD"] != DBNull.Value)
                        model.ETD = Convert.ToString(dataReader["ETD"]);
                    model.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    model.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    model.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    model.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.CUSTOMERNAME =Convert.ToString(dataReader["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    model.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    model.DOC = Convert.ToString(dataReader["DOC"]);
                    model.SALE = Convert.ToString(dataReader["SALE"]);
                    if (dataReader["BSSTATUS"] != DBNull.Value) model.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }

        #endregion

        /// <summary>
        /// 付款申请
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="bodyList"></param>
        /// <param name="curr"></param>
        /// <param name="companyid"></param>
        /// <param name="addcurr"></param>
        /// <param name="exratelist"></param>
        /// <returns></returns>
        public static DBResult AddRecvAppDCDetail(string billno, List<ChPaySettlement> bodyList, string curr, string companyid, string addcurr, List<ChFeeExrate> exratelist)
        {
            // All updates and inserts share one transaction. Any exception rolls all of them back
            // and returns a generic failure message.
            DBResult dbresult = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (DbConnection dbconn = db.CreateConnection())
            {
                dbconn.Open();
                DbTransaction tran = dbconn.BeginTransaction();
                try
                {
                    // ISNULL treats a NULL running total as 0, so the first settlement on a row
                    // adds to zero.
                    DbCommand cmdbalamount = db.GetSqlStringCommand(" update ch_fee_do set doamount=ISNULL(doamount,0)+@stlamount,origstlamount=ISNULL(origstlamount,0)+@origstlamount where gid=@gid");
                    // Each allocation inserts a new fee-do row under the settlement bill, in
                    // currency curr, with DOAMOUNT 0, CATEGORY 9 and BILLSTATUS 1.
                    DbCommand cmdfee = db.GetSqlStringCommand(
                        @"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // SET expressions read the pre-update row, so the CASE adds the amount again
                    // through the three extra parameters. Example: AMOUNT 100, SETTLEMENT 40,
                    // adding 60 gives 100, so FEESTATUS becomes 9. Adding 20 gives 60, so it
                    // becomes 8. Otherwise FEESTATUS keeps its old value, whereas DelAppStl resets
                    // it to 0.
                    DbCommand cmdUpdateFee = db.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,ORDERSETTLEMENT=ISNULL(ORDERSETTLEMENT,0)+@ORDERSETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");
                    //基本商务费用付款申请
                    DbCommand cmdPayApplication = db.GetSqlStringCommand(@"insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME,PAYDOAMOUNT) 
                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME,@PAYDOAMOUNT) ");
                    // This stored procedure runs once per bill after its allocations.
                    DbCommand cmdupdaterecvcon = db.GetStoredProcCommand("p_update_recvapplycation");
                    if (bodyList != null)
                    {
                        decimal sumamount = 0;
                        decimal sumusdamount = 0;
                        
                        // Each bill has its own allocation pools; nothing carries over between
                        // bills.
                        foreach (ChPaySettlement m in bodyList)
                        {
                            string wherestr = "";
                            // A null addcurr also passes this test, and the filter then compares
                            // CURRENCY with an empty string.
                            if (addcurr != "")
                                wherestr = " and c.CURRENCY='" + (addcurr ?? "").Replace("'", "''") + "'";
                            // Only rows still open (AMOUNT differs from DOAMOUNT) of this bill are
                            // loaded, inside the same transaction.
                            List<Chfee_do_detail> chList = PayAppGetBodyList(" c.BILLNO='" + (m.BILLNO ?? "").Replace("'", "''") + "' AND c.AMOUNT<>c.DOAMOUNT " + wherestr, db, tran);
                            // sumamount is the RMB pool and sumusdamount the pool for every
                            // non-RMB row; both start from the amounts to settle on the bill.
                            sumamount = m.STLAMOUNT ;
                            sumusdamount = m.USDSTLAMOUNT;

                            bool isall=false;
                            // When both balances equal the amounts to settle, the whole bill is
                            // being settled and every open row is cleared regardless of the pools.
                            if(m.BALAMOUNT ==m.STLAMOUNT &&  m.USDBALAMOUNT==m.USDSTLAMOUNT)
                                isall=true;
                            if (chList != null)
                            {
                                foreach (Chfee_do_detail ch in chList)
                                {
                                    decimal amount = 0;
                                    decimal orgstlamount = 0;
                                    decimal stlamount = 0;
                                    decimal exrate = 0;
                                    //当前收款金额应大于账单金额才认领
                                    if ((sumamount != 0 && ch.CURRENCY == "RMB") || (sumusdamount != 0 && ch.CURRENCY == "USD")||isall)
                                    {
                                        {
                                            if (ch.CURRENCY == "RMB")
                                            {
                                                //汇总应计提>待认领金额则将汇总计提金额=0
                                                if (ch.AMOUNT - ch.DOAMOUNT <= sumamount || isall)
                                                {  //不小于，则结清这条费用单
                                                    orgstlamount = ch.ORIGAMOUNT - ch.ORIGSTLAMOUNT;
                                                    stlamount = ch.AMOUNT - ch.DOAMOUNT;
                                                    if (ch.FEETYPE == 1)
                                                        sumamount = sumamount - stlamount;
                                                    else
                                                        sumamount = sumamount + stlamount;
                                                }
                                                else    //部分结清
                                                {
                                                    // Partial settlement takes the whole pool, empties
                                                    // it and converts pro rata to the original currency,
                                                    // rounded to two places through the "f2" format.
                                                    // Example: AMOUNT 200, ORIGAMOUNT 30 and pool 50
                                                    // give 30 × 0.25 = 7.50.
                                                    stlamount = sumamount;
                                                    sumamount = 0;
                                                    orgstlamount = Convert.ToDecimal((ch.ORIGAMOUNT* (stlamount / ch.AMOUNT)).ToString("f2"));
                                                }

                                            }
                                            else if (ch.CURRENCY != "RMB")
                                            {
                                                //汇总应计提>待认领金额则将汇总计提金额=0
                                                if (ch.AMOUNT - ch.DOAMOUNT <= sumusdamount || isall)
                                                {  //不小于，则结清这条费用单
                                                    orgstlamount = ch.ORIGAMOUNT - ch.ORIGSTLAMOUNT;
                                                    stlamount = ch.AMOUNT - ch.DOAMOUNT;
                                                    if (ch.FEETYPE == 1)
                                                        sumusdamount = sumusdamount - stlamount;
                                                    else
                                                        sumusdamount = sumusdamount + stlamount;
                                                }
                                                else    //部分结清
                                                {
                                                    stlamount = sumusdamount;
                                                    sumusdamount = 0;
                                                    orgstlamount = Convert.ToDecimal((ch.ORIGAMOUNT * (stlamount / ch.AMOUNT)).ToString("f2"));
                                                }
                                            }



                                            //如果单据汇率获取到
                                            if (addcurr != "" || ch.CURRENCY == curr)
                                            {
                                                exrate = ch.EXCHANGERATE;
                                                amount = stlamount;
                                            }
                                            else
                                            {
                                                //如果单据汇率获取不到(单据，本位币，最近汇率)
                                                if (ch.ORIGCURRENCY != curr)
                                                {
                                                    exrate = GetExrate(ch.ORIGCURRENCY, exratelist);
                                                    // Example: orgstlamount 7.50 at an exratelist rate
                                                    // of 7 gives 52.50 in curr.
                                                    amount = orgstlamount * exrate;
                                                }
                                                else
                                                {
                                                    amount = orgstlamount;
                                                    exrate = 1;

                                                }
                                            }


                                            cmdbalamount.Parameters.Clear();
                                            db.AddInParameter(cmdbalamount, "@stlamount", DbType.Decimal, stlamount);
                                            db.AddInParameter(cmdbalamount, "@origstlamount", DbType.Decimal, orgstlamount);
                                            db.AddInParameter(cmdbalamount, "@gid", DbType.String, ch.FEEDOID);
                                            db.ExecuteNonQuery(cmdbalamount, tran);
                                            #region 基本商务中的费用负责录入
                                            // This key links the new fee-do row to the link row
                                            // inserted below, which DelAppStl later uses to find
                                            // and delete it.
                                            string feetypegid = Guid.NewGuid().ToString();
                                            cmdfee.Parameters.Clear();
                                            db.AddInParameter(cmdfee, "@GID", DbType.String, feetypegid);
                                            db.AddInParameter(cmdfee, "@BILLNO", DbType.String, billno);
                                            db.AddInParameter(cmdfee, "@BSNO", DbType.String, ch.BSNO);
                                            db.AddInParameter(cmdfee, "@MBLNO", DbType.String, ch.MBLNO);
                                            db.AddInParameter(cmdfee, "@HBLNO", DbType.String, ch.HBLNO);
                                            db.AddInParameter(cmdfee, "@CUSTOMERNAME", DbType.String, ch.FEEOBJNAME);
                                            // BSTYPE depends only on the first seven characters of
                                            // BSNO. A null BSNO or one shorter than seven
                                            // characters throws here and rolls back the whole
                                            // save.
                                            string temp = ch.BSNO.Substring(0, 7);
                                            if (temp == "topseae")
                                                db.AddInParameter(cmdfee, "@BSTYPE", DbType.Boolean, true);               //ratevoyage
                                            else
                                                db.AddInParameter(cmdfee, "@BSTYPE", DbType.Boolean, false);              //ratebill
                                            
                                            db.AddInParameter(cmdfee, "@FEEID", DbType.String, ch.FEEID);
                                            db.AddInParameter(cmdfee, "@FEENAME", DbType.String, ch.FEENAME);
                                            db.AddInParameter(cmdfee, "@CURRENCY", DbType.String, curr);
                                            db.AddInParameter(cmdfee, "@AMOUNT", DbType.Decimal, amount);
                                            db.AddInParameter(cmdfee, "@DOAMOUNT", DbType.Decimal, 0);
                                            db.AddInParameter(cmdfee, "@FEETYPE", DbType.Int16, ch.FEETYPE);
                                            db.AddInParameter(cmdfee, "@CATEGORY", DbType.Int16, 9);
                                            db.AddInParameter(cmdfee, "@BILLSTATUS", DbType.Int16, 1);

                                            db.AddInParameter(cmdfee, "@ISDELETED", DbType.Boolean, false);
                                            db.AddInParameter(cmdfee, "@CREATETIME", DbType.DateTime, System.DateTime.Now);

                                            db.AddInParameter(cmdfee, "@EXCHANGERATE", DbType.Decimal, exrate);
                                            
                                            db.AddInParameter(cmdfee, "@ORIGCURRENCY", DbType.String, ch.ORIGCURRENCY);
                                            db.AddInParameter(cmdfee, "@ORIGAMOUNT", DbType.Decimal, orgstlamount);
                                            db.AddInParameter(cmdfee, "@INVOICESETTLENO", DbType.String, "");
                                            db.AddInParameter(cmdfee, "@COMPANYID", DbType.String, companyid);

                                            db.ExecuteNonQuery(cmdfee, tran);

                                            cmdUpdateFee.Parameters.Clear();
                                            db.AddInParameter(cmdUpdateFee, "@GID", DbType.String, ch.FEEID);
                                            // ch_fee SETTLEMENT grows by the original-currency
                                            // amount, which equals the ORIGAMOUNT stored on the
                                            // new fee-do row. DelAppStl subtracts that ORIGAMOUNT
                                            // to undo it.
                                            db.AddInParameter(cmdUpdateFee, "@SETTLEMENT", DbType.Decimal, orgstlamount);
                                            db.AddInParameter(cmdUpdateFee, "@ORDERSETTLEMENT", DbType.Decimal, orgstlamount);
                                            db.AddInParameter(cmdUpdateFee, "@SETTLEMENT2", DbType.Decimal, orgstlamount);
                                            db.AddInParameter(cmdUpdateFee, "@SETTLEMENT3", DbType.Decimal, orgstlamount);
                                            db.AddInParameter(cmdUpdateFee, "@SETTLEMENT4", DbType.Decimal, orgstlamount);

                                            db.ExecuteNonQuery(cmdUpdateFee, tran);
                                            #endregion


                                            
                                            cmdPayApplication.Parameters.Clear();
                                            db.AddInParameter(cmdPayApplication, "@GID", DbType.String, Guid.NewGuid().ToString());
                                            db.AddInParameter(cmdPayApplication, "@BILLNO", DbType.String, billno);
                                            db.AddInParameter(cmdPayApplication, "@PAYBILLNO", DbType.String, m.BILLNO);

                                            // PAY_FEEDOID is the source row and FEEDOID the
                                            // generated row. PAYDOAMOUNT stores stlamount, the
                                            // value DelAppStl subtracts from the source row's
                                            // DOAMOUNT.
                                            db.AddInParameter(cmdPayApplication, "@PAY_FEEDOID", DbType.String, ch.FEEDOID);
                                            db.AddInParameter(cmdPayApplication, "@FEEDOID", DbType.String, feetypegid);

                                            db.AddInParameter(cmdPayApplication, "@CREATETIME", DbType.DateTime, System.DateTime.Now);
                                            db.AddInParameter(cmdPayApplication, "@PAYDOAMOUNT", DbType.Decimal, stlamount);
                                            db.ExecuteNonQuery(cmdPayApplication, tran);
                                            
                                        }
                                    }
                                }
                            }
                            //应收账单表中的发票金额和实际金额
                            cmdupdaterecvcon.Parameters.Clear();
                            // This runs for every bill, even when no rows were allocated.
                            db.AddInParameter(cmdupdaterecvcon, "@con_no", DbType.String, m.BILLNO);
                            db.ExecuteNonQuery(cmdupdaterecvcon, tran);
                        }
                    
                    }
                    // Commit happens only after every bill is processed, so a failure on any bill
                    // leaves none of them saved.
                    tran.Commit();
                    dbresult.Success = true;
                    dbresult.Message = "保存成功" + dbresult.Message;
                    return dbresult;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    dbresult.Success = false;
                    dbresult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbresult;
                }

            }
        }
    }
}

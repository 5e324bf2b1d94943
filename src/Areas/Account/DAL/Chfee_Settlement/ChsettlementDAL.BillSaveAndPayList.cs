/*
 * Saves settlement bills by copying fee amounts into ch_fee_do detail rows and crediting the
 * parent CH_FEE settlement. It also loads the payable-application lists and detail rows those
 * bills work with. AddDetail takes amounts the caller already converted, while AddBill loads fees
 * from a SQL condition and converts them with GetExrate. Both write in one transaction per call
 * and report errors through DBResult instead of throwing. Deletion and status refresh go through
 * stored procedures; the p_update_* wrappers run outside any transaction and let exceptions
 * through.
 */
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        /// <summary>
        /// 保存账单
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="bodyList"></param>
        /// <param name="curr"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList, string curr,string companyid)
        {
            // Inserts one detail row under billno for each BillChfeeDetail and adds its StlAmount
            // to the parent fee's SETTLEMENT. Each row records DoAmount in curr as AMOUNT and
            // StlAmount in the item's own currency as ORIGAMOUNT. It also carries the caller's
            // EXRATE and CATEGORY 8, with nothing yet written off. Any failure rolls back all rows
            // and returns a fixed message without the exception text.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Each row's insert and fee update share this transaction, so a bill is saved
                // whole or not at all.
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmdbody = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // This uses the same FEESTATUS rule as the write-off path. With AMOUNT 100 and
                    // SETTLEMENT 40, adding 60 sets status 9 and adding 30 sets status 8; the four
                    // parameters must carry the same amount. Unlike that path, ORDERSETTLEMENT is
                    // not touched.
                    DbCommand cmdfee = db.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");
                    if (bodyList != null)
                    {
                        string bsnotype;
                        foreach (BillChfeeDetail dr in bodyList)
                        {
                            cmdbody.Parameters.Clear();
                            db.AddInParameter(cmdbody, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdbody, "@BILLNO", System.Data.DbType.String, billno);
                            db.AddInParameter(cmdbody, "@BSNO", System.Data.DbType.String, dr.BSNO);
                            db.AddInParameter(cmdbody, "@MBLNO", System.Data.DbType.String, dr.MBLNO);
                            db.AddInParameter(cmdbody, "@HBLNO", System.Data.DbType.String, dr.HBLNO);
                            db.AddInParameter(cmdbody, "@CUSTOMERNAME", System.Data.DbType.String, dr.FeeObjName);
                            // BSTYPE is true only for a BSNO starting with topseae. A BSNO under
                            // seven characters throws and rolls the bill back.
                            bsnotype = dr.BSNO.Substring(0, 7);
                            if (bsnotype == "topseae") db.AddInParameter(cmdbody, "@BSTYPE", System.Data.DbType.Boolean, true);
                            else db.AddInParameter(cmdbody, "@BSTYPE", System.Data.DbType.Boolean, false);
                            db.AddInParameter(cmdbody, "@FEEID", System.Data.DbType.String, dr.CH_ID);
                            db.AddInParameter(cmdbody, "@FEENAME", System.Data.DbType.String, dr.FeeName);
                            db.AddInParameter(cmdbody, "@CURRENCY", System.Data.DbType.String, curr);
                            // AMOUNT is stored exactly as given; this method does no currency
                            // conversion.
                            db.AddInParameter(cmdbody, "@AMOUNT", System.Data.DbType.Decimal, dr.DoAmount);
                            db.AddInParameter(cmdbody, "@DOAMOUNT", System.Data.DbType.Decimal, 0);
                            db.AddInParameter(cmdbody, "@FEETYPE", System.Data.DbType.Int16, dr.FeeType);
                            db.AddInParameter(cmdbody, "@CATEGORY", System.Data.DbType.Int16, 8);
                            db.AddInParameter(cmdbody, "@BILLSTATUS", System.Data.DbType.Int16, 1);
                            db.AddInParameter(cmdbody, "@ISDELETED", System.Data.DbType.Boolean, false);
                            db.AddInParameter(cmdbody, "@CREATETIME", System.Data.DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmdbody, "@EXCHANGERATE", System.Data.DbType.Decimal, dr.EXRATE);
                            db.AddInParameter(cmdbody, "@ORIGCURRENCY", System.Data.DbType.String, dr.Currency);
                            db.AddInParameter(cmdbody, "@ORIGAMOUNT", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdbody, "@INVOICESETTLENO", System.Data.DbType.String, "");
                            db.AddInParameter(cmdbody, "@COMPANYID", System.Data.DbType.String, companyid);
                            db.ExecuteNonQuery(cmdbody, trans);

                            // Parameters are cleared before each rebind so the reused command
                            // carries only this row's values.
                            cmdfee.Parameters.Clear();
                            db.AddInParameter(cmdfee, "@GID", System.Data.DbType.String, dr.CH_ID);
                            db.AddInParameter(cmdfee, "@SETTLEMENT", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdfee, "@SETTLEMENT2", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdfee, "@SETTLEMENT3", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdfee, "@SETTLEMENT4", System.Data.DbType.Decimal, dr.StlAmount);
                            db.ExecuteNonQuery(cmdfee, trans);
                        }
                    }
                    trans.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
        }

        /// <summary>
        /// 保存账单
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="billcust"></param>
        /// <param name="billcurr"></param>
        /// <param name="feesql"></param>
        /// <param name="exratelist"></param>
        /// <param name="companyid"></param>
        /// <param name="custgroup"></param>
        /// <returns></returns>
        public static DBResult AddBill(string billno, string billcust, string billcurr,string feesql, List<Models.Chfee_Exrate.ChFeeExrate> exratelist, string companyid, bool custgroup = false)
        {
            // Builds a bill from the fees selected by feesql rather than from a caller list.
            // Unless custgroup is true, the selection is narrowed to fees whose CUSTOMERNAME
            // equals billcust, with quotes doubled. Each fee becomes a ch_fee_do row in billcurr,
            // with MBLNO and HBLNO left empty, and its StlAmount is added to the fee's SETTLEMENT.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if(!custgroup) feesql = feesql + " AND CUSTOMERNAME='" + (billcust ?? "").Replace("'", "''") + "' ";
                    List<ChFeeDetail> itemlist = GetFeeDetailList(feesql);
                    DbCommand cmdbody = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    DbCommand cmdfee = db.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");
                    if (itemlist != null)
                    {
                        string bsnotype;
                        decimal cexrate;
                        foreach (ChFeeDetail dr in itemlist)
                        {
                            cmdbody.Parameters.Clear();
                            db.AddInParameter(cmdbody, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdbody, "@BILLNO", System.Data.DbType.String, billno);
                            db.AddInParameter(cmdbody, "@BSNO", System.Data.DbType.String, dr.BSNO);
                            db.AddInParameter(cmdbody, "@MBLNO", System.Data.DbType.String, "");
                            db.AddInParameter(cmdbody, "@HBLNO", System.Data.DbType.String, "");
                            db.AddInParameter(cmdbody, "@CUSTOMERNAME", System.Data.DbType.String, dr.CustomerName);
                            bsnotype = dr.BSNO.Substring(0, 7);
                            if (bsnotype == "topseae") db.AddInParameter(cmdbody, "@BSTYPE", System.Data.DbType.Boolean, true);
                            else db.AddInParameter(cmdbody, "@BSTYPE", System.Data.DbType.Boolean, false);
                            db.AddInParameter(cmdbody, "@FEEID", System.Data.DbType.String, dr.CH_ID);
                            db.AddInParameter(cmdbody, "@FEENAME", System.Data.DbType.String, dr.FeeName);
                            db.AddInParameter(cmdbody, "@CURRENCY", System.Data.DbType.String, billcurr);
                            // A fee already in billcurr is copied at rate 1. Otherwise the amount
                            // is StlAmount times the rate GetExrate finds for the fee's currency:
                            // 100 at 7.1 gives 710. A currency missing from exratelist gives rate
                            // 0 and an amount of 0.
                            if(billcurr== dr.Currency )
                            {
                                db.AddInParameter(cmdbody, "@AMOUNT", System.Data.DbType.Decimal, dr.StlAmount);
                                db.AddInParameter(cmdbody, "@DOAMOUNT", System.Data.DbType.Decimal, 0);
                                db.AddInParameter(cmdbody, "@EXCHANGERATE", System.Data.DbType.Decimal, 1);
                            }
                            else
                            {
                                cexrate= GetExrate(dr.Currency, exratelist);
                                db.AddInParameter(cmdbody, "@AMOUNT", System.Data.DbType.Decimal, dr.StlAmount * cexrate);
                                db.AddInParameter(cmdbody, "@DOAMOUNT", System.Data.DbType.Decimal, 0);
                                db.AddInParameter(cmdbody, "@EXCHANGERATE", System.Data.DbType.Decimal, cexrate);
                            }
                            db.AddInParameter(cmdbody, "@FEETYPE", System.Data.DbType.Int16, dr.FeeType);
                            db.AddInParameter(cmdbody, "@ORIGCURRENCY", System.Data.DbType.String, dr.Currency);
                            // ORIGCURRENCY and ORIGAMOUNT keep the fee's own currency and
                            // StlAmount, which is what a later write-off pro-rates from.
                            db.AddInParameter(cmdbody, "@ORIGAMOUNT", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdbody, "@CATEGORY", System.Data.DbType.Int16, 8);
                            db.AddInParameter(cmdbody, "@BILLSTATUS", System.Data.DbType.Int16, 1);
                            db.AddInParameter(cmdbody, "@ISDELETED", System.Data.DbType.Boolean, false);
                            db.AddInParameter(cmdbody, "@CREATETIME", System.Data.DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmdbody, "@INVOICESETTLENO", System.Data.DbType.String, "");
                            db.AddInParameter(cmdbody, "@COMPANYID", System.Data.DbType.String, companyid);
                            db.ExecuteNonQuery(cmdbody, trans);

                            // The parent fee is credited in its own currency with StlAmount, not
                            // with the converted amount.
                            cmdfee.Parameters.Clear();
                            db.AddInParameter(cmdfee, "@GID", System.Data.DbType.String, dr.CH_ID);
                            db.AddInParameter(cmdfee, "@SETTLEMENT", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdfee, "@SETTLEMENT2", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdfee, "@SETTLEMENT3", System.Data.DbType.Decimal, dr.StlAmount);
                            db.AddInParameter(cmdfee, "@SETTLEMENT4", System.Data.DbType.Decimal, dr.StlAmount);
                            db.ExecuteNonQuery(cmdfee, trans);
                        }
                    }
                    // The message set here is replaced after the using block, so a successful call
                    // returns Success true with 保存成功.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    trans.Commit();
                }
                catch (Exception)
                {
                    // On failure the method returns here with the fixed message, and the exception
                    // text is dropped.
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
        /// 取本位币金额
        /// </summary>
        /// <param name="curr"></param>
        /// <param name="exratelist"></param>
        /// <returns></returns>
        public static decimal GetExrate(string curr, List<Models.Chfee_Exrate.ChFeeExrate> exratelist)
        {
            // Searches exratelist linearly for curr. If several entries match, the last one wins;
            // a null list or no match returns 0.
            decimal exrate = 0;
            if (exratelist != null)
            {
                foreach (Models.Chfee_Exrate.ChFeeExrate dr in exratelist)
                {
                    if (dr.CURR == curr)
                    {
                        exrate = dr.EXRATE;
                    }
                }
            }
            return exrate;
        }
        /// <summary>
        /// 删除账单明细
        /// </summary>
        /// <param name="boday"></param>
        /// <returns></returns>
        public static DBResult DelFeeDo(List<Chfee_do_detail> boday)
        {
            // Deletes each listed detail through p_del_stlfeedo, passing its detail ID and parent
            // fee ID. All calls share one transaction, so a failing call undoes the deletions
            // before it. A null or empty list commits nothing and still reports success. On error,
            // Message includes the exception text.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand cmdbill;
                        foreach (Chfee_do_detail dr in boday)
                        {
                            // A fresh command is created for each detail, so no parameters carry
                            // over.
                            cmdbill = db.GetStoredProcCommand("p_del_stlfeedo");
                            db.AddInParameter(cmdbill, "@feedoid", System.Data.DbType.String, dr.FEEDOID);
                            db.AddInParameter(cmdbill, "@feeid", System.Data.DbType.String, dr.FEEID);
                            db.ExecuteNonQuery(cmdbill, trans);
                        }
                    }
                    trans.Commit();
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                }
                catch (Exception exp)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误(" + exp.Message + ")，请重试或联系系统管理员";
                    return result;
                }
            }
            // This is reached only on success, so this message replaces the 成功 set inside the try.
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }
        //更改结算申请状态
        #region p_update_payapplycation
        public static int p_update_payapplycation(string billno, int billtype)
        {
            // Runs on its own connection outside any transaction. Exceptions propagate to the
            // caller, and the return value is always 0.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_update_payapplycation");
            db.AddInParameter(cmd, "@con_no", System.Data.DbType.String, billno); //申请ID
            db.ExecuteNonQuery(cmd);
            return 0;
        }
        #endregion
        #region p_update_recvapplycation
        public static int p_update_recvapplycation(string billno)
        {
            // Follows the same pattern for the receivable procedure: no transaction, exceptions
            // propagate, and the return value is always 0.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_update_recvapplycation");
            db.AddInParameter(cmd, "@con_no", System.Data.DbType.String, billno); //申请ID
            db.ExecuteNonQuery(cmd);
            return 0;
        }
        #endregion

        #region p_update_Amount
        public static int p_update_Amount(string billno, int billtype)
        {
            // Calls p_update_settlement with the bill number and billtype. There is no
            // transaction, and the return value is always 0.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_update_settlement");
            db.AddInParameter(cmd, "@con_no", System.Data.DbType.String, billno); //申请ID
            db.AddInParameter(cmd, "@billtype", System.Data.DbType.Int16, billtype); //1 应收账单，2 应付账单
            db.ExecuteNonQuery(cmd);
            return 0;
        }
        #endregion
        /// <summary>
        /// 更新账单委托单位
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static DBResult Set_BS_CUSTOMERNAME(string billno)
        {
            // Refreshes the bill's BS_CUSTOMERNAME in a transaction of its own, returning a
            // DBResult rather than throwing.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The scalar function dbo.F_chfeedo_Client is evaluated with the bill number,
                    // and its result is stored in BS_CUSTOMERNAME. The same bill number is bound
                    // twice: as @BILLNO for the function and as @BILLNO2 for the row filter.
                    DbCommand cmdbody = db.GetSqlStringCommand("update ch_fee_settlement set BS_CUSTOMERNAME=(select dbo.F_chfeedo_Client(@BILLNO)) where billno=@BILLNO2 ");
                    cmdbody.Parameters.Clear();
                    db.AddInParameter(cmdbody, "@BILLNO", System.Data.DbType.String, billno);
                    db.AddInParameter(cmdbody, "@BILLNO2", System.Data.DbType.String, billno);
                    db.ExecuteNonQuery(cmdbody, trans);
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
            result.Message = "保存成功" + result.Message; ;
            return result;
        }
        /// <summary>
        /// 获取付费申请列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<ChPaySettlement> GetPayDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // The clause from GetRangDAPayAppListStr for module modPaySettleAppList is joined with
            // the caller's condition by and; either may be empty.
            string rangsql = GetRangDAPayAppListStr("modPaySettleAppList",userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangsql))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangsql;
                }
                else
                {
                    strCondition = rangsql;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,CHEQUEPAYABLE,SETTLETYPE ");
            strSql.Append(" ,PAYABLETIME,AMOUNTRMB,RATE,AMOUNTUSD");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME ");
            strSql.Append(" ,REMARK,COMPANYID ");
            // DOAMOUNT is the sum written off across the bill's details, and it is NULL when the
            // bill has none.
            strSql.Append(",(select SUM(DOAMOUNT) from ch_fee_do where BILLNO=cm.BILLNO) as DOAMOUNT ");
            // PAYDOAMOUNT is always NULL here, so list rows leave STLAMOUNT unset; only
            // GetPayDetailList fills it.
            strSql.Append(",NULL as PAYDOAMOUNT ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            // Only payable applications with BILLSTATUS 0, 4 or 5 appear. Status 2, which the
            // receivable list includes, is excluded here.
            strSql.Append(" FROM ch_fee_payapplication cm where BILLSTATUS IN (0,4,5) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }            
            return SetPayData(strSql);
        }
        /// <summary>
        /// 取应付账单明细
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static List<ChPaySettlement> GetPayDetailList(string billno)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns one row per link in v_fee_do_payapplication for billno, joined to the
            // payable application named by PAYBILLNO. CURR, DOAMOUNT and PAYDOAMOUNT come from the
            // view; the rest comes from the application.
            strSql.Append(" SELECT cm.GID,cm.BILLNO,cm.BILLSTATUS,cm.CUSTOMERNAME,f.CURR,cm.CHEQUEPAYABLE,cm.SETTLETYPE ");
            strSql.Append(" ,cm.PAYABLETIME,cm.AMOUNTRMB,cm.RATE,cm.AMOUNTUSD");
            strSql.Append(" ,cm.APPLICANT,cm.APPLYTIME,cm.ENTERTIME,cm.SETTLEUSER,cm.SETTLETIME ");
            strSql.Append(" ,cm.REMARK,cm.COMPANYID ");
            strSql.Append(",f.AMOUNT as DOAMOUNT ");
            strSql.Append(",f.PAYDOAMOUNT as PAYDOAMOUNT ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(" FROM v_fee_do_payapplication f left join ch_fee_payapplication cm on (cm.BILLNO=f.PAYBILLNO) where f.BILLNO='" + (billno ?? "").Replace("'", "''") + "'");            
            return SetPayData(strSql);
        }
        /// <summary>
        /// Shared mapper for both payable queries. Unlike the receivable mapper, AMOUNT always
        /// takes AMOUNTRMB and USDAMOUNT takes AMOUNTUSD, each only when not NULL. BALAMOUNT is not
        /// computed.
        /// </summary>
        private static List<ChPaySettlement> SetPayData(StringBuilder strSql)
        {
            List<ChPaySettlement> List = new List<ChPaySettlement>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChPaySettlement model = new ChPaySettlement();
                    model.GID = Convert.ToString(rdr["GID"]);
                    model.BILLNO = Convert.ToString(rdr["BILLNO"]);
                    model.BILLSTATUS = Convert.ToInt32(rdr["BILLSTATUS"]);
                    model.BILLSTATUSREF = Convert.ToString(rdr["BILLSTATUSREF"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    if (rdr["CURR"] != DBNull.Value)
                        model.CURR = Convert.ToString(rdr["CURR"]);
                    if (rdr["PAYABLETIME"] != DBNull.Value)
                        model.PAYABLETIME = Convert.ToDateTime(rdr["PAYABLETIME"]).ToString("yyyy-MM-dd");
                    if (rdr["AMOUNTRMB"] != DBNull.Value)
                        model.AMOUNT = Convert.ToDecimal(rdr["AMOUNTRMB"]);
                    if (rdr["AMOUNTUSD"] != DBNull.Value)
                        model.USDAMOUNT = Convert.ToDecimal(rdr["AMOUNTUSD"]);
                    if (rdr["DOAMOUNT"] != DBNull.Value)
                        model.DOAMOUNT = Convert.ToDecimal(rdr["DOAMOUNT"]);
                    // The view's PAYDOAMOUNT becomes the settle amount.
                    if (rdr["PAYDOAMOUNT"] != DBNull.Value)
                        model.STLAMOUNT = Convert.ToDecimal(rdr["PAYDOAMOUNT"]);
                    model.APPLICANT = Convert.ToString(rdr["APPLICANT"]);
                    model.APPLICANTNAME = Convert.ToString(rdr["APPLICANTNAME"]);
                    if (rdr["APPLYTIME"] != DBNull.Value)
                        model.APPLYTIME = Convert.ToDateTime(rdr["APPLYTIME"]);
                    if (rdr["ENTERTIME"] != DBNull.Value)
                        model.ENTERTIME = Convert.ToDateTime(rdr["ENTERTIME"]);
                    if (rdr["SETTLETIME"] != DBNull.Value)
                        model.SETTLETIME = Convert.ToDateTime(rdr["SETTLETIME"]);
                    model.SETTLEUSER = Convert.ToString(rdr["SETTLEUSER"]);
                    model.REMARK = Convert.ToString(rdr["REMARK"]);
                    model.COMPANYID = Convert.ToString(rdr["COMPANYID"]);
                    List.Add(model);
                }
                rdr.Close();
            }
            return List;
        }
        /// <summary>
        /// 应付委托明细表身
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetAppBodyList(string strCondition)
        {
            // Starts from the link rows in ch_fee_do_payapplication and joins the detail each one
            // names as FEEDOID. The result therefore lists the details created on the target side
            // of a write-off. Shipment data, invoice number, fee remark and company name are added
            // by joins and subqueries.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            // INVOICENO is a scalar subquery that reaches ch_fee_invoicehexiao through the
            // ch_fee_do_invoice bills holding the parent fee.
            strSql.Append(",b.DOC,b.SALE,(select INVNO from ch_fee_invoicehexiao where BILLNO IN (SELECT BILLNO FROM ch_fee_do_invoice WHERE FEEID=c.FEEID)) INVOICENO");
            // Remark comes from the parent fee, and BILLNO from the detail itself, which is the
            // target bill.
            strSql.Append(",c.BILLNO,(select Remark from ch_fee where gid=c.feeid) Remark");
            strSql.Append(",(select name from company where GID=b.CORPID) COMPANYNAME");
            strSql.Append("  FROM ch_fee_do_payapplication f left join ch_fee_do c on (c.GID=f.FEEDOID) ");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // With an empty strCondition there is no WHERE clause, and every link row is
                // returned.
                strSql.Append(" where 1=1 and " + strCondition);
            }
            return AppBodySetData(strSql);
        }
    }
}

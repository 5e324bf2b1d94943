/*
 * Records and reverses invoice write-offs against fee lines, and lists invoice rows for the
 * pre-received invoice screens. Saving copies each source bill's fee-do lines (fetched by
 * PayInvGetBodyList) into new ch_fee_do rows under the target bill. It adds each line's original
 * amount to the fee's SETTLEMENT and writes a ch_fee_do_payapplication link from the new row back
 * to its source line. Deleting walks those links (found by GetPayBodyList) and undoes all three
 * steps, each method on one connection and transaction. The two invoice queries build SQL text and
 * share SetInvData, which maps every row to a ChInvoice.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using HcUtility.Comm;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        #region 发票核销
        // 保存--事前申请核销
        public static DBResult PayInvAddAppDetail(string billno, List<ChInvoicehexiao> bodyList, string curr, string companyid)
        {
            DBResult dbResult = new DBResult();
            // With no name given, Enterprise Library creates the database from the default
            // database entry in configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every read and write below is given this transaction, so the body lookups see
                // rows inserted earlier in the same loop, and all changes commit or roll back
                // together.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd;

                    // The three commands are prepared once and reused for every line; each
                    // iteration clears and re-adds their parameters, since adding the same names
                    // again without clearing would leave duplicates on the command.
                    cmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                    // SQL Server evaluates every SET expression against the row as it was before
                    // the update, so the CASE re-adds the amount to the old SETTLEMENT. Each
                    // placeholder is its own parameter bound to the same value. Example: AMOUNT
                    // 100, SETTLEMENT 40, ORIGAMOUNT 60 gives 100 and status 9; ORIGAMOUNT 30
                    // gives 70 and status 8; AMOUNT 0 leaves FEESTATUS as it was.
                    DbCommand cmdCh_fee = db.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");

                    // Link row: BILLNO is the bill being saved, PAYBILLNO the source bill,
                    // PAY_FEEDOID the source fee-do line and FEEDOID the copy created here;
                    // DelPayInvAppStl finds and removes these links.
                    DbCommand cmd_Pay = db.GetSqlStringCommand(@"insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME) 
                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME) ");
                    List<Chfee_do_detail> feedolist = null;
                    // A null list skips all work but still commits and reports success.
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // Fetches the source bill's fee-do lines; the bill number is quoted
                            // into the SQL text with single quotes doubled, and a null number
                            // becomes an empty string.
                            feedolist = PayInvGetBodyList(" c.BILLNO='" + (item.BILLNO ?? "").Replace("'", "''") + "'", db, tran);
                            if (feedolist != null)
                            {
                                foreach (var feedo in feedolist)
                                {
                                    // This GID is kept because the link row below stores it as
                                    // FEEDOID, tying the copy to its source line.
                                    var GID = Guid.NewGuid().ToString();
                                    cmd.Parameters.Clear();
                                    db.AddInParameter(cmd, "@GID", DbType.String, GID);
                                    db.AddInParameter(cmd, "@BILLNO", DbType.String, billno);
                                    db.AddInParameter(cmd, "@BSNO", DbType.String, feedo.BSNO);
                                    db.AddInParameter(cmd, "@MBLNO", DbType.String, feedo.MBLNO);
                                    db.AddInParameter(cmd, "@HBLNO", DbType.String, feedo.HBLNO);
                                    // The source line's FEEOBJNAME becomes the customer name of
                                    // the copy.
                                    db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, feedo.FEEOBJNAME);
                                    // BSTYPE is true only when the first seven characters of BSNO
                                    // equal the literal below; a BSNO that is null or shorter than
                                    // seven characters throws here, which rolls back the whole
                                    // save.
                                    var bsnoStr = feedo.BSNO.Substring(0, 7);
                                    if (bsnoStr == "topseae")
                                        db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, true);
                                    else
                                        db.AddInParameter(cmd, "@BSTYPE", DbType.Boolean, false);
                                    db.AddInParameter(cmd, "@FEEID", DbType.String, feedo.FEEID);
                                    db.AddInParameter(cmd, "@FEENAME", DbType.String, feedo.FEENAME);
                                    db.AddInParameter(cmd, "@CURRENCY", DbType.String, feedo.CURRENCY);
                                    db.AddInParameter(cmd, "@AMOUNT", DbType.Decimal, feedo.AMOUNT);
                                    // The copy starts with nothing written off, category 3, status
                                    // 1, not deleted and an empty invoice settle number.
                                    db.AddInParameter(cmd, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(cmd, "@FEETYPE", DbType.Int16, feedo.FEETYPE);
                                    db.AddInParameter(cmd, "@CATEGORY", DbType.Int16, 3);
                                    db.AddInParameter(cmd, "@BILLSTATUS", DbType.Int16, 1);
                                    db.AddInParameter(cmd, "@ISDELETED", DbType.Boolean, false);
                                    db.AddInParameter(cmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                    db.AddInParameter(cmd, "@EXCHANGERATE", DbType.Decimal, feedo.EXCHANGERATE);
                                    db.AddInParameter(cmd, "@ORIGCURRENCY", DbType.String, feedo.ORIGCURRENCY);
                                    db.AddInParameter(cmd, "@ORIGAMOUNT", DbType.Decimal, feedo.ORIGAMOUNT);
                                    db.AddInParameter(cmd, "@INVOICESETTLENO", DbType.String, "");
                                    db.AddInParameter(cmd, "@COMPANYID", DbType.String, companyid);
                                    db.ExecuteNonQuery(cmd, tran);
                                    cmdCh_fee.Parameters.Clear();
                                    // The fee row is addressed by the line's FEEID, and the line's
                                    // ORIGAMOUNT, not its AMOUNT, is what gets added to
                                    // SETTLEMENT.
                                    db.AddInParameter(cmdCh_fee, "@GID", DbType.String, feedo.FEEID);
                                    db.AddInParameter(cmdCh_fee, "@SETTLEMENT", DbType.Decimal, feedo.ORIGAMOUNT);
                                    db.AddInParameter(cmdCh_fee, "@SETTLEMENT2", DbType.Decimal, feedo.ORIGAMOUNT);
                                    db.AddInParameter(cmdCh_fee, "@SETTLEMENT3", DbType.Decimal, feedo.ORIGAMOUNT);
                                    db.AddInParameter(cmdCh_fee, "@SETTLEMENT4", DbType.Decimal, feedo.ORIGAMOUNT);
                                    // Runs once per copied line, so two lines on the same fee add
                                    // both amounts in turn, and the status reflects the running
                                    // total.
                                    db.ExecuteNonQuery(cmdCh_fee, tran);

                                    cmd_Pay.Parameters.Clear();
                                    db.AddInParameter(cmd_Pay, "@GID", DbType.String, Guid.NewGuid().ToString());
                                    db.AddInParameter(cmd_Pay, "@BILLNO", DbType.String, billno);
                                    db.AddInParameter(cmd_Pay, "@PAYBILLNO", DbType.String, item.BILLNO);
                                    db.AddInParameter(cmd_Pay, "@PAY_FEEDOID", DbType.String, feedo.FEEDOID);
                                    db.AddInParameter(cmd_Pay, "@FEEDOID", DbType.String, GID);
                                    db.AddInParameter(cmd_Pay, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                    db.ExecuteNonQuery(cmd_Pay, tran);
                                }
                            }
                        }
                    }
                    // Reached only after every line's insert, fee update and link insert
                    // succeeded.
                    tran.Commit();
                    dbResult.Success = true;
                    dbResult.Message = "保存成功" + dbResult.Message;
                    return dbResult;
                }
                catch (Exception)
                {
                    // Any exception, including one from the body lookup, undoes all lines; the
                    // exception itself is dropped and the caller only sees the generic message.
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
        }

        // 删除--费用核销单
        public static DBResult DelPayInvAppStl(List<ChInvoicehexiao> boday, string billno)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            /********************************** 删除金额和状态  ***********************************/
            string strSql = "update ch_fee set SETTLEMENT=SETTLEMENT-@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(SETTLEMENT-@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(SETTLEMENT-@SETTLEMENT3) AND (SETTLEMENT-@SETTLEMENT4)<>0 THEN 8 ELSE 0 end) where GID=@GID";
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // A null list commits an empty transaction and reports success.
                    if (boday != null)
                    {
                        // strSql reverses the save update: it subtracts the amount, then sets
                        // status 9 when fully covered, 8 when partly covered and non-zero, and
                        // otherwise 0 instead of keeping the old status. Example: AMOUNT 100,
                        // SETTLEMENT 100, ORIGAMOUNT 30 gives 70 and status 8; ORIGAMOUNT 100
                        // gives 0 and status 0.
                        DbCommand cmd_fee = db.GetSqlStringCommand(strSql);
                        List<Chfee_do_detail> feedolist = null;
                        // 删除应收核销单中子表根据核销单找到应收明细
                        DbCommand delCmd = db.GetSqlStringCommand("delete from ch_fee_do where GID=@GID");
                        // 明细表中删除前要根据bill 找到费用明细表中的数据

                        DbCommand cmd_fee_do_PayApplication = db.GetSqlStringCommand("delete from ch_fee_do_payapplication where BILLNO=@BILLNO AND PAY_FEEDOID=@PAYFEEDOID AND FEEDOID=@FEEDOID");

                        // 在删除发票核销时将和使用本系统发票核销明细（发票核销时写入到ch_fee_do中的和ch_fee_do_payapplication）


                        foreach (var item in boday)
                        {
                            // Finds the link rows this bill holds for the given source bill; both
                            // bill numbers are quoted with single quotes doubled. The lookup runs
                            // before any delete in this iteration, so the rows it returns still
                            // exist.
                            feedolist = GetPayBodyList(" p.BILLNO='" + (billno ?? "").Replace("'", "''") + "' and p.PAYBILLNO='" + (item.BILLNO ?? "").Replace("'", "''") + "'", db, tran);
                            if (feedolist != null)
                            {
                                foreach (var feedo in feedolist)
                                {
                                    // Each returned line is undone in three steps on the same
                                    // transaction: subtract its ORIGAMOUNT from the fee found by
                                    // FEEID, delete the ch_fee_do row, then delete the link.
                                    cmd_fee.Parameters.Clear();
                                    db.AddInParameter(cmd_fee, "@SETTLEMENT", DbType.Decimal, feedo.ORIGAMOUNT);         // 删除时金额
                                    db.AddInParameter(cmd_fee, "@SETTLEMENT2", DbType.Decimal, feedo.ORIGAMOUNT);       // 删除时金额
                                    db.AddInParameter(cmd_fee, "@SETTLEMENT3", DbType.Decimal, feedo.ORIGAMOUNT);       // 删除时金额
                                    db.AddInParameter(cmd_fee, "@SETTLEMENT4", DbType.Decimal, feedo.ORIGAMOUNT);       // 删除时金额
                                    db.AddInParameter(cmd_fee, "@GID", DbType.String, feedo.FEEID);
                                    db.ExecuteNonQuery(cmd_fee, tran);

                                    #region 删除应收核销明细
                                    delCmd.Parameters.Clear();
                                    // Deletes the ch_fee_do row whose GID is the line's FEEDOID;
                                    // the link delete below matches that same value.
                                    db.AddInParameter(delCmd, "@GID", DbType.String, feedo.FEEDOID);
                                    db.ExecuteNonQuery(delCmd, tran);
                                    #endregion

                                    cmd_fee_do_PayApplication.Parameters.Clear();
                                    db.AddInParameter(cmd_fee_do_PayApplication, "@BILLNO", DbType.String, billno);
                                    // The link row is matched on bill, pay fee-do id and fee-do id
                                    // together, so other links of the same bill stay in place.
                                    db.AddInParameter(cmd_fee_do_PayApplication, "@PAYFEEDOID", DbType.String, feedo.PAYFEEDOID);
                                    db.AddInParameter(cmd_fee_do_PayApplication, "@FEEDOID", DbType.String, feedo.FEEDOID);
                                    db.ExecuteNonQuery(cmd_fee_do_PayApplication, tran);     // 删除申请核销明细

                                }
                            }
                        }

                    }
                    // The message set here is replaced by '删除成功' after the using block, so the
                    // caller never sees '成功'.
                    dbResult = new DBResult();
                    dbResult.Success = true;
                    dbResult.Message = "成功";
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Rollback undoes every fee update and delete made so far; the exception is
                    // discarded.
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        #endregion



        #region 预收发票

        // 查找所有的发票数据
        public static List<ChInvoice> GetRecvInvDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // GetRangDAInvListStr yields an extra SQL predicate for the user and organisation; it
            // is joined to strCondition with 'and', or used alone when strCondition is empty.
            string strRang = GetRangDAInvListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Selects the columns SetInvData reads; every name it reads must appear here, or
            // reading the row fails.
            strSql.Append(@" SELECT GID,INVOICENO,BILLNO,CUSTOMERNAME,ACTUALCUSTOMERNAME,INVOICECUSTNAME,INVOICEMAKETIME,BANK,ACCOUNT,BSNO,VESSELVOYAGE,ETD,POL,POD");
            strSql.Append(" ,FEEITEM,AMOUNT,INVAMOUNT,AMOUNTCAPITAL,OTCURRAMOUNT,CURRENCY,REMARK,APPLICANT,APPLYTIME,OPERATOR,LICENSECODE,TAXCODE,INVOICETYPE,BILLSTATUS");
            strSql.Append(" ,ISNEEDPRINT,ISNEEDFEE,OPERATETIME,MBLNO,EXCHANGERATE,PRINTCAPITAL,PRINTAMOUNT,PRINTTITLE,COMPANYID,VOUCHERNO ");
            strSql.Append(" ,CUSTRATENO,CUSTADDRTEL,CUSTBANK,INVOICECATEGORY,ISDELETE,DELETEOPERATOR,DELETETIME ");
            // 参数表
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=cm.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97009 and EnumValueID=cm.INVOICETYPE) as INVOICETYPEREF");
            // Status 1 shows as locked; any other value, including NULL, shows as unlocked.
            strSql.Append(",(case cm.billstatus when 1 then '已锁定' else '未锁定' end) as BILLSTATUSREF");
            // 用户
            strSql.Append(",(select ShowName from [user] where GID=cm.OPERATOR) as OPERATORNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.DELETEOPERATOR) as DELOPERATORNAME");
            // Keeps only invoices whose bill number is on no ch_fee_do row tied to a fee with
            // status 0, 8 or 9 and a non-zero settled, ordered or order-settled amount. A NULL
            // ORDERSETTLEMENT counts as zero, while a NULL SETTLEMENT or ORDERAMOUNT fails its
            // comparison.
            strSql.Append(" FROM ch_fee_invoice cm where BILLNO NOT IN (SELECT distinct BILLNO FROM ch_fee_do where EXISTS ");
            strSql.Append(" (select 1 from ch_fee f where ch_fee_do.FEEID=f.GID and f.FEESTATUS IN (0,8,9)  ");
            strSql.Append(" and (f.SETTLEMENT<>0 or f.ORDERAMOUNT<>0 or ISNULL(f.ORDERSETTLEMENT,0)<>0))) ");

            // strCondition, including the range predicate, is appended verbatim as SQL text after
            // the fixed filter.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // A caller's sort comes first; APPLYTIME DESC is always the final tie-breaker, or the
            // only order when no sort string results.
            string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort + ",APPLYTIME DESC");
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }
            return SetInvData(strSql);
        }

        /// <summary>
        /// Runs the SQL text on its own connection, outside any transaction, and maps each row to a
        /// ChInvoice. Convert.ToString turns a NULL column into an empty string, so unguarded
        /// string fields are never null. Numeric and date fields are set only when non-NULL and
        /// otherwise keep the model's defaults, except EXCHANGERATE, which becomes 0. An empty
        /// result gives an empty list, never null.
        /// </summary>
        private static List<ChInvoice> SetInvData( StringBuilder strSql)
        { 
            List<ChInvoice> invlist = new List<ChInvoice>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChInvoice model = new ChInvoice();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.BILLNO = Convert.ToString(dr["BILLNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.ACTUALCUSTOMERNAME = Convert.ToString(dr["ACTUALCUSTOMERNAME"]);
                    // CURRENCY and the other guarded strings keep the model's default on NULL
                    // instead of becoming an empty string.
                    if (dr["CURRENCY"] != DBNull.Value) model.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    model.INVOICENO = Convert.ToString(dr["INVOICENO"]);
                    model.INVOICECUSTNAME = Convert.ToString(dr["INVOICECUSTNAME"]);
                    model.INVOICECATEGORY = Convert.ToString(dr["INVOICECATEGORY"]);
                    model.INVOICECATEGORYREF = Convert.ToString(dr["INVOICECATEGORYREF"]);
                    if (dr["INVOICETYPE"] != DBNull.Value) model.INVOICETYPE = Convert.ToInt32(dr["INVOICETYPE"]);
                    model.INVOICETYPEREF = Convert.ToString(dr["INVOICETYPEREF"]);
                    if (dr["BILLSTATUS"] != DBNull.Value) model.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    model.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.VESSELVOYAGE = Convert.ToString(dr["VESSELVOYAGE"]);
                    model.ETD = Convert.ToString(dr["ETD"]);
                    model.POL = Convert.ToString(dr["POL"]);
                    model.POD = Convert.ToString(dr["POD"]);
                    if (dr["AMOUNT"] != DBNull.Value) model.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    if (dr["INVAMOUNT"] != DBNull.Value) model.INVAMOUNT = Convert.ToDecimal(dr["INVAMOUNT"]);
                    model.AMOUNTCAPITAL = Convert.ToString(dr["AMOUNTCAPITAL"]);
                    if (dr["OTCURRAMOUNT"] != DBNull.Value) model.OTCURRAMOUNT = Convert.ToDecimal(dr["OTCURRAMOUNT"]);
                    if (dr["EXCHANGERATE"] != DBNull.Value) model.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]); else model.EXCHANGERATE = 0;
                    model.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    if (dr["APPLYTIME"] != DBNull.Value) model.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);
                    if (dr["INVOICEMAKETIME"] != DBNull.Value) model.INVOICEMAKETIME = Convert.ToString(dr["INVOICEMAKETIME"]);
                    model.OPERATOR = Convert.ToString(dr["OPERATOR"]);
                    model.OPERATORNAME = Convert.ToString(dr["OPERATORNAME"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    model.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    model.CUSTRATENO = Convert.ToString(dr["CUSTRATENO"]);
                    model.CUSTADDRTEL = Convert.ToString(dr["CUSTADDRTEL"]);
                    model.CUSTBANK = Convert.ToString(dr["CUSTBANK"]);
                    if (dr["ISNEEDPRINT"] != DBNull.Value) model.ISNEEDPRINT = Convert.ToString(dr["ISNEEDPRINT"]);
                    if (dr["ISNEEDFEE"] != DBNull.Value) model.ISNEEDFEE = Convert.ToString(dr["ISNEEDFEE"]);
                    if (dr["ISDELETE"] != DBNull.Value) model.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    model.DELETEOPERATOR = Convert.ToString(dr["DELETEOPERATOR"]);
                    model.DELOPERATORNAME = Convert.ToString(dr["DELOPERATORNAME"]);
                    if (dr["DELETETIME"] != DBNull.Value) model.DELETETIME = Convert.ToDateTime(dr["DELETETIME"]);

                    invlist.Add(model);
                }
                dr.Close();
            }
            return invlist;

        }









        // 查找固定的发票数据
        public static List<ChInvoice> GetRecvInvDetailList(string billno)
        {
            StringBuilder strSql = new StringBuilder();
            // Columns are qualified with cm because the view f has columns of the same names, such
            // as BILLNO.
            strSql.Append(@" SELECT cm.GID,cm.INVOICENO,cm.BILLNO,cm.CUSTOMERNAME,cm.ACTUALCUSTOMERNAME,cm.INVOICECUSTNAME,cm.INVOICEMAKETIME,cm.BANK,cm.ACCOUNT,cm.BSNO,cm.VESSELVOYAGE,cm.ETD,cm.POL,cm.POD");
            strSql.Append(" ,cm.FEEITEM,cm.AMOUNT,cm.INVAMOUNT,cm.AMOUNTCAPITAL,cm.OTCURRAMOUNT,cm.CURRENCY,cm.REMARK,cm.APPLICANT,cm.APPLYTIME,cm.OPERATOR,cm.LICENSECODE,cm.TAXCODE,cm.INVOICETYPE,cm.BILLSTATUS");
            strSql.Append(" ,cm.ISNEEDPRINT,cm.ISNEEDFEE,cm.OPERATETIME,cm.MBLNO,cm.EXCHANGERATE,cm.PRINTCAPITAL,cm.PRINTAMOUNT,cm.PRINTTITLE,cm.COMPANYID,cm.VOUCHERNO ");
            strSql.Append(" ,cm.CUSTRATENO,cm.CUSTADDRTEL,cm.CUSTBANK,cm.INVOICECATEGORY,cm.ISDELETE,cm.DELETEOPERATOR,cm.DELETETIME ");
            // 参数表
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=cm.INVOICECATEGORY) as INVOICECATEGORYREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97009 and EnumValueID=cm.INVOICETYPE) as INVOICETYPEREF");
            strSql.Append(",(case cm.billstatus when 1 then '已锁定' else '未锁定' end) as BILLSTATUSREF");
            // 用户
            strSql.Append(",(select ShowName from [user] where GID=cm.OPERATOR) as OPERATORNAME");
            strSql.Append(",(select ShowName from [user] where GID=cm.DELETEOPERATOR) as DELOPERATORNAME");
            //  核销
            strSql.Append(" FROM v_fee_do_payapplication f left join ch_fee_invoice cm on (cm.BILLNO=f.PAYBILLNO) where f.BILLNO='" + (billno ?? "").Replace("'", "''") + "'");
            return SetInvData(strSql);

        }


        /// <summary>
        /// 根据应付编号获取应付明细
        /// </summary>
        public static List<Chfee_do_detail> RecvInvGetBodyList(string strCondition, Database db, DbTransaction tran)
        {
            // Fetches ch_fee_do lines with their business record joined on BSNO; the left join
            // keeps lines that have no matching record, leaving those columns NULL.
            StringBuilder strSql = new StringBuilder();
            // AMOUNT应收 DOAMOUNT核销 ORIGAMOUNT原幣 ORIGSTLAMOUNT原幣已核销金额  EXCHANGERATE 匯率  FEETYPE不用显示为收入付出    
            strSql.Append(@" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // The line's own CUSTOMERNAME comes back as FEEOBJNAME, separate from the business
            // record's CUSTOMERNAME below. FEETYPE 1 shows as '收'; any other value, including
            // NULL, shows as '付'.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            // The deleted-row filter sits inside this branch, so an empty strCondition returns
            // every row with no WHERE at all. Otherwise strCondition is appended verbatim after
            // that filter.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + "(c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            // The caller's database and transaction are passed on to RecvInvBodySetData.
            return RecvInvBodySetData(strSql, db, tran);
        }
        #endregion


    }
}

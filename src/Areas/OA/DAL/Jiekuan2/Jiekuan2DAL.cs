/*
 * Reads cash-loan headers and their fee lines with SQL text built from a caller-supplied WHERE
 * fragment, and maps each reader row onto Jiekuan2mb or Jiekuan2Bodymb models. It also moves
 * batches of loans through the approval workflow. SubmitAuditNew, Audit and AuditBack each open
 * one connection and one transaction for the whole batch. For every bill they call the workflow
 * DAL, then rewrite JKSTATUS on OA_JieKuan and FeeSTATUS on the ch_fee rows whose JKGID is that
 * bill's GID. The workflow result's islast flag decides whether the bill gets its final status or
 * its in-progress status.
 */
using CalbeRo.Areas.OA.Models.Jiekuan;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;

namespace CalbeRo.Areas.OA.DAL.Jiekuan2
{
    public class Jiekuan2DAL
    {
        #region 获取借款2表头数据
        /// <summary>
        /// Builds the header query over VW_Jiekuan and hands the finished text to SetData. The
        /// query has no ORDER BY, so rows come back in whatever order the database returns them.
        /// </summary>
        public static List<Jiekuan2mb> GetDataList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();

            // The enum names are looked up in tSysEnumValue with LangId 0 (type 99024 for status,
            // 33 for loan type). auditor and audittime come from the workflow_do row with the
            // latest AUDITTIME for this GID. A bill with no workflow rows gets NULL there, which
            // SetData turns into an empty string.
            strSql.Append(" select jk.GID,jk.ENTEROPERATOR,u.showname" +
                ",dbo.trimdate(jk.ENTERDATE) ENTERDATE,jk.COMPANYID,jk.DEPTID,jk.AMOUNT" +
                ",sd.deptname,jk.ISDELETE,jk.DELETEUSER,jk.DELETETIME,jk.bsno,jk.JKSTATUS" +
                ",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=jk.JKSTATUS) as JKSTATUS_Ref " +
                ",jk.JKTYPE" +
                 ",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=33 and EnumValueID=jk.JKTYPE) as JKTYPE_Ref " +
                ",jk.remark+dbo.JK_Remark(jk.GID) remark" +
                ",convert(bigint ,jk.TimeMark) as TimeMark" +
                ",jk.RMBAMOUNT,jk.USDAMOUNT,jk.OTHERAMOUNT,jk.CHEQUENO" +
                ",jk.RMBAMOUNT_SETTLEMENT,jk.USDAMOUNT_SETTLEMENT,jk.OTHERAMOUNT_SETTLEMENT" +
                ",EXREPAYDATE,dbo.BX_SETTINFO(jk.GID) SETTINFO " +
                ",(select showname from vw_user where userid=(select top 1 auditor from workflow_do where billno=jk.GID order by AUDITTIME DESC )) auditor" +
                ",(select top 1 dbo.trimtime(AUDITTIME) from workflow_do where billno=jk.GID order by AUDITTIME DESC ) audittime" +
                " FROM VW_Jiekuan jk ");


            // Left joins keep loans that have no matching department or user, so DEPTNAME and
            // SHOWNAME simply come back empty for them.
            strSql.Append("left join sys_dept sd on sd.gid=jk.deptid ");
            strSql.Append("left join [user] u on u.gid=jk.ENTEROPERATOR ");


            // strCondition is appended verbatim after WHERE, so it must be a complete SQL
            // predicate over the aliases jk, sd and u. A null or empty value returns every row of
            // the view.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);

            }
            return SetData(strSql);
        }
        /// <summary>
        /// 获取单个数据
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public static Jiekuan2mb GetData(string condition)
        {
            // Never returns null. With no match the caller gets a blank model whose GID is unset,
            // and with several matches only the first row read is kept.
            List<Jiekuan2mb> ls = GetDataList(condition);
            if (ls.Count > 0)
                return ls[0];
            else
                return new Jiekuan2mb();
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql">sql</param>
        /// <returns></returns>
        private static List<Jiekuan2mb> SetData(StringBuilder strSql)
        {
            List<Jiekuan2mb> ls = new List<Jiekuan2mb>();
            // CreateDatabase() with no name uses the default database from the Enterprise Library
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Jiekuan2mb mdl = new Jiekuan2mb();
                    // Convert.ToString maps DBNull to an empty string, so every text field on the
                    // model is non-null even when the column is NULL.
                    mdl.GID = Convert.ToString(dr["GID"]);
                    mdl.ENTEROPERATOR = Convert.ToString(dr["ENTEROPERATOR"]);
                    mdl.ENTERDATE = Convert.ToString(dr["ENTERDATE"]);
                    mdl.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    mdl.DEPTID = Convert.ToString(dr["DEPTID"]);
                    mdl.DEPTNAME = Convert.ToString(dr["DEPTNAME"]);
                    mdl.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    mdl.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    mdl.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    mdl.SHOWNAME = Convert.ToString(dr["SHOWNAME"]);
                    mdl.BSNO = Convert.ToString(dr["BSNO"]);
                    mdl.JKTYPE = Convert.ToString(dr["JKTYPE"]);
                    mdl.JKTYPE_REF = Convert.ToString(dr["JKTYPE_Ref"]);
                    mdl.JKSTATUS = Convert.ToString(dr["JKSTATUS"]);
                    mdl.JKSTATUS_REF = Convert.ToString(dr["JKSTATUS_REF"]);
                    // TimeMark is cast to bigint in the SQL and read back as decimal.
                    // Convert.ToDecimal throws on DBNull, so this column must never be NULL for
                    // any returned row.
                    mdl.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    mdl.REMARK = Convert.ToString(dr["REMARK"]);
                    mdl.RMBAMOUNT = Convert.ToString(dr["RMBAMOUNT"]);
                    mdl.USDAMOUNT = Convert.ToString(dr["USDAMOUNT"]);
                    mdl.OTHERAMOUNT = Convert.ToString(dr["OTHERAMOUNT"]);
                    mdl.CHEQUENO = Convert.ToString(dr["CHEQUENO"]); 
                    mdl.RMBAMOUNT_SETTLEMENT = Convert.ToString(dr["RMBAMOUNT_SETTLEMENT"]);
                    mdl.USDAMOUNT_SETTLEMENT = Convert.ToString(dr["USDAMOUNT_SETTLEMENT"]);
                    mdl.OTHERAMOUNT_SETTLEMENT = Convert.ToString(dr["OTHERAMOUNT_SETTLEMENT"]);
                    mdl.EXREPAYDATE = Convert.ToString(dr["EXREPAYDATE"]);
                    mdl.SETTINFO = Convert.ToString(dr["SETTINFO"]);
                    mdl.AUDITOR = Convert.ToString(dr["AUDITOR"]);
                    mdl.AUDITTIME = Convert.ToString(dr["AUDITTIME"]);
                    ls.Add(mdl);
                }
                //注意如果mdataread没有关闭过程会一直returnErrCode-2146232060
                dr.Close();
            }
            return ls;
        }
        #endregion

        #region 获取借款2费用表数据
        /// <summary>
        /// 获取借款2费用表数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Jiekuan2Bodymb> GetJieKuan2Body(string condition)
        {
            StringBuilder strSql = new StringBuilder();

            // Fee lines in ch_fee, with the name of FeeType taken from enum type 99020 and the
            // name of FeeStatus from 99024, the same status enum the header uses.
            strSql.Append(" select GID,JKGID,BXGID ");
            strSql.Append(" ,FEETYPE,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=FeeType) FEETYPE_REF ");
            strSql.Append(" ,FEESTATUS,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=FeeStatus) FEESTATUS_REF ");
            strSql.Append(" ,BSNO,FEENAME,CURRENCY,AMOUNT,MODIFIEDUSER,MODIFIEDTIME,Remark,SETTLEMENT,SALESNO ");
            strSql.Append(" from ch_fee c  ");

            // Same contract as the header query: the condition is inserted raw after WHERE, and an
            // empty condition returns every fee row.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);

            }
            return SetJieKuan2Body(strSql);
        }

        /// <summary>
        ///  读取数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Jiekuan2Bodymb> SetJieKuan2Body(StringBuilder strSql)
        {
            List<Jiekuan2Bodymb> ls = new List<Jiekuan2Bodymb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Jiekuan2Bodymb mdl = new Jiekuan2Bodymb();
                    mdl.GID = Convert.ToString(dr["GID"]); ;
                    mdl.JKGID = Convert.ToString(dr["JKGID"]);
                    mdl.BXGID = Convert.ToString(dr["BXGID"]);
                    mdl.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    mdl.FEETYPE_REF = Convert.ToString(dr["FEETYPE_REF"]);
                    mdl.FEESTATUS = Convert.ToString(dr["FEESTATUS"]);
                    mdl.FEESTATUS_REF = Convert.ToString(dr["FEESTATUS_REF"]);
                    mdl.SALESNO = Convert.ToString(dr["SALESNO"]);
                    mdl.FEENAME = Convert.ToString(dr["FEENAME"]);
                    mdl.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    // AMOUNT and SETTLEMENT go through Convert.ToDecimal, which throws on DBNull,
                    // so a fee row with either column NULL aborts the whole read.
                    mdl.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    mdl.SETTLEMENT = Convert.ToDecimal(dr["SETTLEMENT"]);
                    mdl.MODIFIEDUSER = Convert.ToString(dr["MODIFIEDUSER"]);
                    mdl.MODIFIEDTIME = Convert.ToString(dr["MODIFIEDTIME"]);
                    mdl.Remark = Convert.ToString(dr["Remark"]);
                    mdl.SETTLEMENT = Convert.ToDecimal(dr["SETTLEMENT"]);
                    ls.Add(mdl);
                }
                //注意如果mdataread没有关闭过程会一直returnErrCode-2146232060
                dr.Close();
            }
            return ls;
        }


        #endregion

        #region 借款2流程操作
        /// <summary>
        /// Starts the approval workflow for each bill. A bill whose start succeeds has its header
        /// and all its fee lines moved to status 2. If that start was already the last step, they
        /// get their final status instead.
        /// </summary>
        public static DBResult SubmitAuditNew(string USERID, List<Jiekuan2mb> billList)
        {
            DBResult Rs = new DBResult();
            Rs.Success = true;
            string DocumentCode = "JieKuanAudit";
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                // All status updates in the batch share this one transaction. A thrown exception
                // therefore undoes every bill's update, not only the bill being processed.
                DbTransaction trans = con.BeginTransaction();
                try
                {

                    foreach (var item in billList)
                    {
                        // rs.islast tells whether this step completed the workflow. It selects
                        // between the final status (0 on the header) and the in-progress status 2.
                        Resultmb rs =
                            CommMng.DAL.WorkFlowDAL.WorkFlowStart(DocumentCode, item.GID, USERID);
                        //通过
                        if (rs.Success)
                        {
                            DbCommand dcom;

                            string updateSql = "";
                            if (rs.islast)
                            {

                                if (item.JKTYPE != "0")
                                {//内部借款
                                    updateSql = " update OA_JieKuan set JKSTATUS=0 where GID=@GID ";
                                    updateSql += " update ch_fee set FeeSTATUS=0 where JKGID=@GID2 ";
                                }
                                else
                                {//对外备用金 //更新费用明细表里的状态
                                    updateSql = " update OA_JieKuan set JKSTATUS=0 where GID=@GID ";
                                    updateSql += " update ch_fee set FeeSTATUS=9 where JKGID=@GID2 ";//已领用
                                }
                            }
                            else
                            {
                                //更新借款表里的状态
                                updateSql = " update OA_JieKuan set JKSTATUS=2 where GID=@GID ";
                                updateSql += " update ch_fee set FeeSTATUS=2 where JKGID=@GID2 ";//审核中
                            }
                            // Both UPDATE statements run as one batch. The header row and every
                            // ch_fee row keyed by JKGID therefore change together within the
                            // transaction.
                            dcom = db.GetSqlStringCommand(updateSql);
                            dcom.Parameters.Clear();
                            // @GID and @GID2 both carry item.GID. The first keys OA_JieKuan by
                            // GID, the second keys ch_fee by JKGID.
                            db.AddInParameter(dcom, "@GID", DbType.String, item.GID);
                            db.AddInParameter(dcom, "@GID2", DbType.String, item.GID);
                            db.ExecuteNonQuery(dcom, trans);
                        }
                        else
                        {
                            // A workflow failure does not stop the loop. Later bills are still
                            // processed, and the updates of bills that succeeded are still
                            // committed below. For example, with bills A, B and C where B fails, A
                            // and C change status and the call reports failure.
                            Rs.Success = false;
                            Rs.Message = "提交审核错误!";
                        }
                    }

                    // On full success Rs is replaced so that only the success message remains.
                    // After any failure the message from the last failing bill is kept.
                    if (Rs.Success)
                    {
                        Rs = new DBResult();
                        Rs.Success = true;
                        Rs.Message = "提交审核成功";
                    }
                    // Commit runs whether or not a bill failed. Only an exception leads to the
                    // rollback below.
                    trans.Commit();
                }
                catch (Exception Ex)
                {
                    // Any exception, including one thrown by Commit, rolls back the whole batch
                    // and replaces the message with a generic retry text.
                    trans.Rollback();

                    Rs.Success = false;
                    Rs.Message = "提交审核错误，请重试或联系系统管理员";
                    return Rs;
                }
            }
            return Rs;
        }
        /// <summary>
        ///     审核
        /// </summary>
        /// <param name="mlist"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult Audit(string USERID, List<Jiekuan2mb> billList)
        {
            DBResult Rs = new DBResult();
            Rs.Success = true;
            string DocumentCode = "JieKuanAudit";
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();
                try
                {

                    foreach (var item in billList)
                    {
                        // islast means this approval finished the workflow, so the branch below
                        // applies the same final statuses as a submit that completes immediately.
                        Resultmb rs =
                            CommMng.DAL.WorkFlowDAL.InsertWorkFlowDo(DocumentCode, item.GID, USERID);
                        //通过
                        if (rs.Success)
                        {
                            DbCommand dcom;

                            string updateSql = "";
                            if (rs.islast)
                            {
                                if (item.JKTYPE != "0")
                                {//内部借款
                                    updateSql = "update OA_JieKuan set JKSTATUS=0 where GID=@GID ";
                                    updateSql += "update ch_fee set FeeSTATUS=0 where JKGID=@GID2 ";
                                }
                                else
                                {//更新费用明细表里的状态  对外备用金
                                    updateSql = "update OA_JieKuan set JKSTATUS=0 where GID=@GID ";
                                    updateSql += "update ch_fee set FeeSTATUS=9 where JKGID=@GID2 ";
                                }
                            }
                            else
                            {
                                //更新借款明细表里的状态，2=审核中
                                updateSql = "update ch_fee set FEESTATUS=2 where GID=@GID ";
                                updateSql += "update ch_fee set FeeSTATUS=2 where JKGID=@GID2 ";
                            }
                            dcom = db.GetSqlStringCommand(updateSql);
                            dcom.Parameters.Clear();
                            db.AddInParameter(dcom, "@GID", DbType.String, item.GID);
                            db.AddInParameter(dcom, "@GID2", DbType.String, item.GID);
                            db.ExecuteNonQuery(dcom, trans);
                        }
                        else
                        {
                            Rs.Success = false;
                            Rs.Message = "审核错误!";
                        }
                    }

                    if (Rs.Success)
                    {
                        Rs = new DBResult();
                        Rs.Success = true;
                        Rs.Message = "审核成功";
                    }
                    trans.Commit();
                }
                catch (Exception Ex)
                {
                    trans.Rollback();

                    Rs.Success = false;
                    Rs.Message = "审核错误，请重试或联系系统管理员";
                    return Rs;
                }
            }
            return Rs;
        }


        /// <summary>
        ///     审核驳回
        /// </summary>
        /// <param name="mlist"></param>
        /// <param name="UserId"></param>
        /// <param name="reasean">驳回原因</param>
        /// <returns></returns>
        public static DBResult AuditBack(string USERID, List<Jiekuan2mb> billList, string reasean)
        {
            DBResult Rs = new DBResult();
            string DocumentCode = "JieKuanAudit";
            // Counts the bills whose workflow deletion failed. The count only feeds the summary
            // message.
            int totalCnt = 0;
            Rs.Success = true;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();
                try
                {

                    foreach (var item in billList)
                    {
                        Resultmb rs =
                            CommMng.DAL.WorkFlowDAL.DeleteWorkFlowDo(DocumentCode, item.GID, USERID, "");
                        //通过
                        if (rs.Success)
                        {

                            string updateSql = "";
                            // Status 6 is written to both the header and every fee line of the
                            // bill, with no islast branch, because a rejection ends the flow at
                            // any step.
                            updateSql = " update OA_JieKuan set JKSTATUS=6 where GID=@GID ";
                            updateSql += " update ch_fee set FeeSTATUS=6 where JKGID=@GID2 ";
                            DbCommand dcom = db.GetSqlStringCommand(updateSql);
                            dcom.Parameters.Clear();
                            db.AddInParameter(dcom, "@GID", DbType.String, item.GID);
                            db.AddInParameter(dcom, "@GID2", DbType.String, item.GID);
                            db.ExecuteNonQuery(dcom, trans);
                        }
                        else
                        {
                            // Only the last failing bill's message survives, since each failure
                            // overwrites Rs.Message.
                            totalCnt++;
                            Rs.Success = rs.Success;
                            Rs.Message = rs.Message;
                        }

                    }
                    if (Rs.Success)
                    {
                        Rs = new DBResult();
                        Rs.Success = true;
                        Rs.Message = "驳回提交成功";
                        trans.Commit();
                    }
                    else
                    {
                        // Partial failure still reports Success = true. For example, rejecting 3
                        // bills where 1 fails commits the other 2 and returns "驳回完成,其中1票驳回错误,错误信息"
                        // followed by that bill's workflow message.
                        Rs.Success = true;
                        Rs.Message = "驳回完成,其中" + totalCnt.ToString() + "票驳回错误,错误信息" + Rs.Message;
                        trans.Commit();
                    }
                }
                catch (Exception Ex)
                {
                    // Only an exception turns the result into a failure. It rolls back every
                    // rejection in the batch.
                    trans.Rollback();

                    Rs.Success = false;
                    Rs.Message = "驳回提交错误，请重试或联系系统管理员";
                    return Rs;
                }
            }
            return Rs;

        }
        #endregion

    }

}

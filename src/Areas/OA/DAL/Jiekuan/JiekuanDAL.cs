/*
 * Reads loan records and cheque records from the database into model lists, and moves loan records
 * to a new status. GetDataList and GetCHEQUE each build SQL text, append the caller's condition as
 * given, and pass it to SetData or SetDataCHEQUE. Those run the query and copy every column into a
 * new model as a string. GetData wraps GetDataList to return one match. Audit checks every
 * record's current status against the requested one and stops at the first mismatch; only when all
 * records pass does it write the new status to each of them inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.Areas.OA.Models.Jiekuan;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace CalbeRo.Areas.OA.DAL.Jiekuan
{
    public class JiekuanDAL
    {
        /// <summary>
        /// 查找借款记录
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Jiekuanmb> GetDataList(string strCondition)
        {

            // The base WHERE clause keeps rows whose isdelete is 0 or NULL, so every other
            // isdelete value is filtered out before the caller's condition applies.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select jk.GID,jk.ENTEROPERATOR,u.showname,dbo.trimdate(jk.ENTERDATE) ENTERDATE,jk.COMPANYID,jk.DEPTID,jk.AMOUNT");
            sb.Append(" ,sd.deptname,jk.ISDELETE,jk.DELETEUSER,jk.DELETETIME,jk.bsno,vs.CUSTNO,vs.MBLNO,jk.JKSTATUS");
            // The status display name comes from a correlated subquery on tSysEnumValue for enum
            // type 99024 and LangId 0. A status with no matching entry yields NULL, which SetData
            // turns into an empty string.
            sb.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=jk.JKSTATUS) as JKSTATUS_Ref ");
            // remain is always selected as an empty string literal, so REMAIN is empty on every
            // returned model.
            sb.Append(" ,'' remain,jk.remark");
            sb.Append(" FROM OA_Jiekuan jk ");
            sb.Append("left join sys_dept sd on sd.gid=jk.deptid ");
            sb.Append("left join [user] u on u.gid=jk.ENTEROPERATOR ");
            // All three joins are LEFT joins, so a record with no matching department, user or
            // settlement still appears, and those columns become empty strings after conversion.
            sb.Append("left join vw_settlement vs on vs.bsno=jk.bsno ");

            sb.Append(" where (jk.isdelete=0 or jk.isdelete is null) ");

            // Because a base WHERE already exists, the caller's condition is joined with AND. It
            // must be a complete SQL predicate and may use the jk, sd, u and vs aliases, e.g.
            // "jk.JKSTATUS=2".
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }
            return SetData(sb);
        }

        public static Jiekuanmb GetData(string condition)
        {
            // Callers always get a non-null model, and an empty new one when nothing matches. When
            // several rows match, only the first in reader order is returned, and the query has no
            // ORDER BY to fix that order.
            var lst= GetDataList(condition);
            if (lst.Count > 0) return lst[0];
            else return new Jiekuanmb();
        }

        private static List<Jiekuanmb> SetData(StringBuilder strSql)
        {
            List<Jiekuanmb> list = new List<Jiekuanmb>();
            // Uses the default database from the Enterprise Library configuration. The using block
            // disposes the reader even if a conversion throws part-way through.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Jiekuanmb jmb = new Jiekuanmb();
                    // Convert.ToString maps DBNull to an empty string, so nullable columns never
                    // produce null properties. The names SHOWNAME, DEPTNAME, JKSTATUS_REF and
                    // REMAIN differ in case from the SELECT aliases, so these lookups rely on the
                    // reader matching column names regardless of case.
                    jmb.GID = Convert.ToString(dr["GID"]);
                    jmb.ENTEROPERATOR = Convert.ToString(dr["ENTEROPERATOR"]);
                    jmb.ENTERDATE = Convert.ToString(dr["ENTERDATE"]);
                    jmb.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    jmb.DEPTID = Convert.ToString(dr["DEPTID"]);
                    jmb.DEPTNAME = Convert.ToString(dr["DEPTNAME"]);
                    jmb.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    jmb.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    jmb.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    jmb.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    jmb.SHOWNAME = Convert.ToString(dr["SHOWNAME"]);
                    jmb.BSNO = Convert.ToString(dr["BSNO"]);
                    jmb.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    jmb.MBLNO = Convert.ToString(dr["MBLNO"]);
                    jmb.JKSTATUS = Convert.ToString(dr["JKSTATUS"]);
                    jmb.JKSTATUS_REF = Convert.ToString(dr["JKSTATUS_REF"]);
                    jmb.REMAIN = Convert.ToString(dr["REMAIN"]);
                    jmb.REMARK = Convert.ToString(dr["REMARK"]);


                    list.Add(jmb);
                }
                dr.Close();
            }

            return list;
        }

        /// <summary>
        /// 查询支票记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<CHEQUEmb> GetCHEQUE(string condition)
        {

            // Unlike GetDataList, this query has no base WHERE. The caller's condition is added
            // with WHERE, and an empty condition returns every row of ch_fee_cheque.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select GID,BILLNO,CHEQUENO,CHEQUEAMOUNT,CHEQUEAMOUNTUPPER,MAKETIMEUPPER,PASSWORD,ModifiedTime, ");
            sb.Append(" dbo.trimdate(CHEQUEMAKETIME) CHEQUEMAKETIME,PRINTTIME,PRINTUSER,PURPOSE,CHEQUECUSTNAME,vs.MBLNO,cfc.customername ");
            sb.Append(" from ch_fee_cheque cfc  ");
            // The settlement view is joined on MAKETIMEUPPER, so MBLNO is filled only where
            // MAKETIMEUPPER holds a matching bsno.
            sb.Append(" left join vw_settlement vs on vs.bsno=cfc.MAKETIMEUPPER  ");

            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" where " + condition);
            }
            return SetDataCHEQUE(sb);
        }

        private static List<CHEQUEmb> SetDataCHEQUE(StringBuilder strSql)
        {
            List<CHEQUEmb> list = new List<CHEQUEmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CHEQUEmb jmb = new CHEQUEmb();
                    // Uses the same mapping as SetData: every column, including amounts and times,
                    // is read as a string, and NULLs become empty strings.
                    jmb.GID = Convert.ToString(dr["GID"]);
                    jmb.BILLNO = Convert.ToString(dr["BILLNO"]);
                    jmb.CHEQUECUSTNAME = Convert.ToString(dr["CHEQUECUSTNAME"]);
                    jmb.MAKETIMEUPPER = Convert.ToString(dr["MAKETIMEUPPER"]);
                    jmb.MBLNO = Convert.ToString(dr["MBLNO"]);
                    jmb.CHEQUENO = Convert.ToString(dr["CHEQUENO"]);
                    jmb.CHEQUEAMOUNTUPPER = Convert.ToString(dr["CHEQUEAMOUNTUPPER"]);
                    jmb.CHEQUEAMOUNT = Convert.ToString(dr["CHEQUEAMOUNT"]);
                    jmb.PASSWORD = Convert.ToString(dr["PASSWORD"]);
                    jmb.CHEQUEMAKETIME = Convert.ToString(dr["CHEQUEMAKETIME"]);
                    jmb.PRINTTIME = Convert.ToString(dr["PRINTTIME"]);
                    jmb.PRINTUSER = Convert.ToString(dr["PRINTUSER"]);
                    jmb.PURPOSE = Convert.ToString(dr["PURPOSE"]);
                    jmb.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    jmb.ModifiedTime = Convert.ToString(dr["ModifiedTime"]);
                    list.Add(jmb);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Validation runs over the whole list before any write, so one record in the wrong state
        /// ends the call with Success false and nothing updated. The allowed moves are: to 2 from 1
        /// or 6; to 0 from 2; to 6 from 0 or 2; to 8 or 9 from 0. Any other newStatus skips the
        /// check. For example, records in statuses 1 and 2 with newStatus 2 fail on the second
        /// record.
        /// </summary>
        internal static DBResult Audit(int newStatus, List<Jiekuanmb> JiekuanList)
        {
            DBResult res = new DBResult();
            foreach (var item in JiekuanList)
            {
                Jiekuanmb model = item as Jiekuanmb;

                // int.Parse throws on an empty or non-numeric JKSTATUS. This happens before any
                // connection opens, and the exception leaves the method.
                int op = int.Parse(model.JKSTATUS);
                bool chk = true;

                string gid = model.GID;

                if (newStatus == 2)
                {
                    chk = op == 1 || op == 6;
                }
                else if (newStatus == 0)
                {
                    chk = op == 2;
                }
                else if (newStatus == 6)
                {
                    chk = op == 0 || op == 2;
                }
                else if (newStatus == 8 || newStatus == 9)
                {
                    chk = op == 0;
                }
                    if (!chk)
                    {
                        res.Success = false;
                        if (newStatus == 2)
                            res.Message = "只有在'录入状态'和'驳回提交'状态下才能提交审核操作";
                        else if (newStatus == 0)
                        {
                            res.Message = "只有在‘提交审核’状态下才能进行‘审核通过’操作";
                        }
                        else if (newStatus == 6)
                        {
                            res.Message = "只有在‘审核通过’或‘提交审核’状态下才能进行此操作";
                        }
                        else if (newStatus == 8 || newStatus == 9)
                        {
                            res.Message = "只有在‘审核通过’状态下才能进行此操作";
                        }
                        return res;
                    }
            }

            Database db = DatabaseFactory.CreateDatabase();
            string strSql = @" update OA_Jiekuan set JKStatus=@JKStatus where GID=@GID ";

            using (DbConnection dbConn = db.CreateConnection())
            {
                dbConn.Open();
                try
                {
                    // The new status's display name is fetched once, outside the transaction, and
                    // returned in Data on success. If no enum entry exists, Data is an empty
                    // string.
                    DbCommand cmdTemp = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID");
                    db.AddInParameter(cmdTemp, "@EnumValueID", DbType.Int32, newStatus);
                    string jkstatus = Convert.ToString(db.ExecuteScalar(cmdTemp));


                    // All updates share one transaction, so either every GID gets the new status
                    // or, on any exception, none does. An empty list commits with no updates and
                    // reports success.
                    DbTransaction transaction = dbConn.BeginTransaction();
                    try
                    {
                        foreach (var item in JiekuanList)
                        {
                            Jiekuanmb model = item as Jiekuanmb;

                            DbCommand oSqlTransCommand = db.GetSqlStringCommand(strSql);

                            db.AddInParameter(oSqlTransCommand, "@JKStatus", DbType.Int32, newStatus);
                            db.AddInParameter(oSqlTransCommand, "@GID", DbType.String, model.GID);
                            db.ExecuteNonQuery(oSqlTransCommand, transaction);

                        }
                        transaction.Commit();
                        res.Success = true;
                        res.Message = "提交成功";
                        res.Data = jkstatus;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        res.Success = false;
                        // Only MsChFeeDealException messages reach the caller. Any other error is
                        // replaced by a generic retry message, and its details are dropped.
                        if (ex is MsChFeeDealException)
                            res.Message = ex.Message;
                        else

                            res.Message = "执行提交发生未知错误，请重试";
                    }
                }
                finally
                {
                    // The connection is closed whether the commit, the rollback or the enum lookup
                    // threw. An exception from the lookup is not caught here and propagates to the
                    // caller.
                    dbConn.Close();
                }
            }

            return res;
        }
    }
    /// <summary>
    /// Exception type whose message Audit passes through to the caller unchanged.
    /// </summary>
    class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(string message): base(message)
        {
        }
    }
}

/*
 * Provides data access for cheques, cheque books and the numbered cheque items in each book, as
 * static methods over Enterprise Library's default Database. Each read builds a SQL string,
 * appends a condition supplied by the caller and a sort, and hands it to a private reader routine
 * that maps every row to a model object. GetDataList also ANDs in a visibility filter that
 * GetRangDAListStr builds from the user's 'modCheque' authority row. Each write opens its own
 * connection, runs parameterised INSERT or UPDATE commands inside a transaction, and reports the
 * outcome in a DBResult instead of throwing. CreateBookitems generates a book's numbers, later
 * calls toggle their lock, make-out and delete flags, and GetChequeNo lists the numbers still
 * free.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using CalbeRo.Areas.Account.Models.Chfee_cheque;
using HcUtility.Comm;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.Account.DAL.Chfee_Cheque
{
    /// <summary>
    /// Holds no state: every method creates its own Database from the factory, so no two calls
    /// share a connection or a transaction, and each write commits on its own.
    /// </summary>
    public class ChChequeDAL
    {
        
        //支票列表
        public static List<ChCheque> GetDataList(string strCondition, string userid = "",string usercode = "",string orgcode = "",string sort = null)
        {
            // An empty filter leaves strCondition unchanged; otherwise the two are joined with
            // "and". For example, a condition "BANKID='x'" and a filter " COMPANYID='c' " become
            // "BANKID='x' and  COMPANYID='c' ".
            string strfilter = GetRangDAListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strfilter))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strfilter;
                }
                else
                {
                    strCondition = strfilter;
                }
            }
            // BILLSTATUSREF is the enum display name for BILLSTATUS, and CREATEUSERREF and
            // DELOPERATORNAME are user ShowNames. ISPRINT and ISDELETE are turned into '是' for 1
            // and an empty string otherwise, so the model receives text rather than a bit.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [GID],[CHEQUENO],[BILLNO],[PAYSETTLEBILLNO],[CUSTOMERNAME],[CHEQUECUSTNAME],[CHEQUEMAKETIME]");
            strSql.Append(" ,[MAKETIMEUPPER],[YEAR],[MONTH],[DAY],[YEARUPPER],[MONTHUPPER],[DAYUPPER],[PURPOSE],[PASSWORD]");
            strSql.Append(" ,[CHEQUECURRENCY],[CHEQUETYPE],[CHEQUEAMOUNT],[CHEQUEAMOUNTUPPER],[BAIYI],[SHIYI],[QIANWAN] ");
            strSql.Append(" ,[BAIWAN],[SHIWAN],[WAN],[QIAN],[BAI],[SHI],[YUAN],[JIAO],[FEN],[UNIT],[DELETEOPERATOR]");
            strSql.Append(",[DELETECAUSE],[DELETETIME],[PRINTTIME],[PRINTUSER],[PAYBANK],[PAYBANKACCOUNT]");
            strSql.Append(",[PAYEEBANK],[PAYEEBANKACCOUNT],[PAYEEADR],[ISAUDIT],[AUDITOPERATOR],[AUDITDATE] ,[CREATEUSER]");
            strSql.Append(",[CREATETIME],[MODIFIEDUSER] ,[MODIFIEDTIME],BILLSTATUS,REMARK,COMPANYID,BANKID");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=ch_fee_cheque.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_cheque.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_cheque.DELETEOPERATOR) as DELOPERATORNAME");
            strSql.Append(",CASE ISPRINT WHEN 1 THEN '是' ELSE '' END as ISPRINT");
            strSql.Append(",CASE ISDELETE WHEN 1 THEN '是' ELSE '' END as ISDELETE");
            // "where 1=1" lets every later clause begin with " and ", whether or not a condition
            // or filter is present.
            strSql.Append(" FROM ch_fee_cheque where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Getsortstring turns the caller's sort spec into an ORDER BY list; a null spec, or
            // one that yields an empty string, falls back to the default order below.
            string rtnstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(rtnstr))
            {
                strSql.Append(" order by " + rtnstr);
            }
            else
            {
                strSql.Append(" order by CHEQUEMAKETIME DESC");
            }
            // The finished SQL text is executed exactly as built; the read adds no parameters.
            return SetData(strSql);
        }
        /// <summary>
        /// 获取支票
        /// </summary>
        /// <returns></returns>
        public static ChCheque GetData(string condition,string userid = "", string usercode = "", string orgcode = "")
        {
            // An empty sort selects the default CHEQUEMAKETIME DESC order, so when several rows
            // match, the newest cheque is returned. No match yields a blank ChCheque rather than
            // null, so callers must test a field such as GID to detect that nothing was found.
            List<ChCheque> infolist = GetDataList(condition, userid, usercode,orgcode,"");
            if (infolist.Count > 0)
                return infolist[0];
            else
                return new ChCheque();
        }

        //数据集转实体类
        private static List<ChCheque> SetData(StringBuilder strSql)
        {
            // Maps the rows of the query built by GetDataList. Every column name read here must
            // appear in that SELECT, or the reader's indexer throws.
            List<ChCheque> infolist = new List<ChCheque>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if mapping a row throws; exceptions are not
            // caught here and reach the caller.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChCheque infoc = new ChCheque();
                    // Convert.ToString turns DBNull into an empty string, so text fields need no
                    // null check. Only the date, decimal, bool and Int16 conversions below are
                    // guarded, because those throw on DBNull; when one is skipped, the model keeps
                    // its default value.
                    infoc.GID = Convert.ToString(reader["GID"]);
                    infoc.BILLNO = Convert.ToString(reader["BILLNO"]);
                    infoc.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    infoc.CHEQUECUSTNAME = Convert.ToString(reader["CHEQUECUSTNAME"]);
                    // Stored as text formatted yyyy-MM-dd, which drops the time of day.
                    if (reader["CHEQUEMAKETIME"] != DBNull.Value)
                        infoc.CHEQUEMAKETIME = Convert.ToDateTime(reader["CHEQUEMAKETIME"]).ToString("yyyy-MM-dd");
                    infoc.CHEQUENO = Convert.ToString(reader["CHEQUENO"]);
                    infoc.MAKETIMEUPPER = Convert.ToString(reader["MAKETIMEUPPER"]);
                    infoc.YEAR = Convert.ToString(reader["YEAR"]);
                    infoc.MONTH = Convert.ToString(reader["MONTH"]);
                    infoc.DAY = Convert.ToString(reader["DAY"]);
                    infoc.YEARUPPER = Convert.ToString(reader["YEARUPPER"]);
                    infoc.MONTHUPPER = Convert.ToString(reader["MONTHUPPER"]);
                    infoc.DAYUPPER = Convert.ToString(reader["DAYUPPER"]);
                    infoc.PURPOSE = Convert.ToString(reader["PURPOSE"]);
                    infoc.PASSWORD = Convert.ToString(reader["PASSWORD"]);
                    infoc.CHEQUETYPE = Convert.ToString(reader["CHEQUETYPE"]);
                    if (reader["CHEQUEAMOUNT"] != DBNull.Value)
                        infoc.CHEQUEAMOUNT = Convert.ToDecimal(reader["CHEQUEAMOUNT"]);
                    infoc.CHEQUEAMOUNTUPPER = Convert.ToString(reader["CHEQUEAMOUNTUPPER"]);
                    infoc.BAIYI = Convert.ToString(reader["BAIYI"]);
                    infoc.SHIYI = Convert.ToString(reader["SHIYI"]);
                    infoc.QIANWAN = Convert.ToString(reader["QIANWAN"]);
                    infoc.BAIWAN = Convert.ToString(reader["BAIWAN"]);
                    infoc.SHIWAN = Convert.ToString(reader["SHIWAN"]);
                    infoc.WAN = Convert.ToString(reader["WAN"]);
                    infoc.QIAN = Convert.ToString(reader["QIAN"]);
                    infoc.BAI = Convert.ToString(reader["BAI"]);
                    infoc.SHI = Convert.ToString(reader["SHI"]);
                    infoc.YUAN = Convert.ToString(reader["YUAN"]);
                    infoc.JIAO = Convert.ToString(reader["JIAO"]);
                    infoc.FEN = Convert.ToString(reader["FEN"]);
                    // ISDELETE and ISPRINT come from the CASE expressions, so they hold '是' or an
                    // empty string.
                    if (reader["ISDELETE"] != DBNull.Value)
                        infoc.ISDELETE = Convert.ToString(reader["ISDELETE"]);
                    infoc.DELETEOPERATOR = Convert.ToString(reader["DELETEOPERATOR"]);
                    infoc.DELOPERATORNAME = Convert.ToString(reader["DELOPERATORNAME"]);
                    if (reader["ISPRINT"] != DBNull.Value)
                        infoc.ISPRINT = Convert.ToString(reader["ISPRINT"]);
                    infoc.PAYBANK = Convert.ToString(reader["PAYBANK"]);
                    infoc.PAYBANKACCOUNT = Convert.ToString(reader["PAYBANKACCOUNT"]);
                    infoc.PAYEEBANK = Convert.ToString(reader["PAYEEBANK"]);
                    infoc.PAYEEBANKACCOUNT = Convert.ToString(reader["PAYEEBANKACCOUNT"]);
                    infoc.PAYEEADR = Convert.ToString(reader["PAYEEADR"]);
                    // ISAUDIT is read as a bool, so the column must hold a bit or another value
                    // that Convert.ToBoolean accepts.
                    if (reader["ISAUDIT"] != DBNull.Value)
                        infoc.ISAUDIT = Convert.ToBoolean(reader["ISAUDIT"]);
                    infoc.AUDITOPERATOR = Convert.ToString(reader["AUDITOPERATOR"]);
                    if (reader["AUDITDATE"] != DBNull.Value)
                        infoc.AUDITDATE = Convert.ToString(reader["AUDITDATE"]);
                    infoc.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    infoc.CREATEUSERREF = Convert.ToString(reader["CREATEUSERREF"]);
                    // BILLSTATUS is set to 1 by Lock and LockList and back to 0 by UnLock and
                    // UnLockList.
                    if (reader["BILLSTATUS"] != DBNull.Value)
                        infoc.BILLSTATUS = Convert.ToInt16(reader["BILLSTATUS"]);
                    infoc.BILLSTATUSREF = Convert.ToString(reader["BILLSTATUSREF"]);
                    infoc.REMARK = Convert.ToString(reader["REMARK"]);
                    infoc.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    if (reader["CREATETIME"] != DBNull.Value)
                        infoc.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    infoc.BANKID = Convert.ToString(reader["BANKID"]);
                    infolist.Add(infoc);
                }
                reader.Close();
            }
            return infolist;
        }

        //支票本列表
        public static List<ChChequeBook> GetBookDataList(string strCondition, string COMPANYID, string sort = null)
        {
            // Unlike GetDataList, this applies no per-user visibility filter; books are scoped
            // only by COMPANYID, whose single quotes SqlText doubles before it is embedded. A null
            // COMPANYID concatenates as nothing, which gives COMPANYID=''.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [GID],[NAME],[DESCRIPTION],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME]");
            strSql.Append(" ,[CHEQUECODE],[CHEQUENUMSTART],[CHEQUENUMEND],[CHEQUETOTAL],[DELETEUSER]");
            strSql.Append(" ,[DELETETIME],[COMPANYID],[TYPE],[CURRENCY],BANKID");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_chequebooks.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_chequebooks.DELETEUSER) as DELETEUSERREF");
            strSql.Append(",CASE ISLOCK WHEN 1 THEN '是' ELSE '' END as ISLOCK");
            strSql.Append(",CASE ISDELETE WHEN 1 THEN '是' ELSE '' END as ISDELETE");
            // ACCOUNTNAME is the sys_bank account name for the book's BANKID and is empty when no
            // bank row matches.
            strSql.Append(",(select ACCOUNTNAME from [sys_bank] where GID=ch_fee_chequebooks.BANKID) as ACCOUNTNAME");
            strSql.Append(" FROM ch_fee_chequebooks where COMPANYID='"+ SqlText(COMPANYID) +"' ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string rtnstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(rtnstr))
            {
                strSql.Append(" order by " + rtnstr);
            }
            else
            {
                // With no usable sort, the newest book comes first.
                strSql.Append(" order by CREATETIME DESC");
            }
            // The row mapping happens in SetBookData, which runs the query built here.
            return SetBookData(strSql);
        }
        /// <summary>
        /// 获取支票本
        /// </summary>
        /// <returns></returns>
        public static ChChequeBook GetBookData(string condition,string companyid)
        {
            // No sort is passed, so the first match is the most recently created book. An empty
            // ChChequeBook stands for no match.
            List<ChChequeBook> infolist = GetBookDataList(condition, companyid, null);
            if (infolist.Count > 0)
                return infolist[0];
            else
                return new ChChequeBook();
        }

        //数据集转实体类
        private static List<ChChequeBook> SetBookData(StringBuilder strSql)
        {
            // Follows the same mapping pattern as SetData: text fields go through
            // Convert.ToString, while CREATETIME, CHEQUETOTAL and DELETETIME are set only when not
            // DBNull.
            List<ChChequeBook> infolist = new List<ChChequeBook>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChChequeBook infoc = new ChChequeBook();
                    infoc.GID = Convert.ToString(reader["GID"]);
                    infoc.NAME = Convert.ToString(reader["NAME"]);
                    infoc.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    infoc.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    infoc.CREATEUSERREF = Convert.ToString(reader["CREATEUSERREF"]);
                    if (reader["CREATETIME"] != DBNull.Value)
                        infoc.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    infoc.CHEQUECODE = Convert.ToString(reader["CHEQUECODE"]);
                    infoc.CHEQUENUMSTART = Convert.ToString(reader["CHEQUENUMSTART"]);
                    infoc.CHEQUENUMEND = Convert.ToString(reader["CHEQUENUMEND"]);
                    // CHEQUETOTAL is read as stored; no method in this class computes it or
                    // compares it with CHEQUENUMSTART and CHEQUENUMEND.
                    if (reader["CHEQUETOTAL"] != DBNull.Value)
                        infoc.CHEQUETOTAL = Convert.ToInt32(reader["CHEQUETOTAL"]);
                    infoc.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    infoc.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    infoc.TYPE = Convert.ToString(reader["TYPE"]);
                    infoc.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    infoc.DELETEUSER = Convert.ToString(reader["DELETEUSER"]);
                    infoc.DELETEUSERREF = Convert.ToString(reader["DELETEUSERREF"]);
                    if (reader["ISDELETE"] != DBNull.Value)
                        infoc.ISDELETE = Convert.ToString(reader["ISDELETE"]);
                    if (reader["DELETETIME"] != DBNull.Value)
                        infoc.DELETETIME = Convert.ToString(reader["DELETETIME"]);
                    infoc.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    infoc.BANKID = Convert.ToString(reader["BANKID"]);
                    infoc.ACCOUNTNAME = Convert.ToString(reader["ACCOUNTNAME"]);
                    infolist.Add(infoc);
                }
                reader.Close();
            }
            return infolist;
        }
        //支票本明细列表
        public static List<ChChequeBookdetail> GetBookitemsDataList(string strCondition, string sort = null)
        {
            // Lists rows of ch_fee_chequeitems, one per cheque number. strCondition is appended as
            // raw SQL, as in the other list methods; with no condition, every item of every book
            // is returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [GID],[BOOKID],[CHEQUENUM],[CREATEUSER],[CREATETIME]");
            strSql.Append(" ,[DELETEUSER],[DELETETIME],[MAKEOUTTIME],[MAKEOUTUSER]");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee_chequeitems.CREATEUSER) as CREATEUSERREF");
            // These flags also become '是' or empty text, which is why SetBookitemsData reads
            // ISLOCK, ISDELETE and ISMAKEOUT without DBNull checks.
            strSql.Append(",CASE ISLOCK WHEN 1 THEN '是' ELSE '' END as ISLOCK");
            strSql.Append(",CASE ISDELETE WHEN 1 THEN '是' ELSE '' END as ISDELETE");
            strSql.Append(",CASE ISMAKEOUT WHEN 1 THEN '是' ELSE '' END as ISMAKEOUT");
            strSql.Append(" FROM ch_fee_chequeitems where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string rtnstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(rtnstr))
            {
                strSql.Append(" order by " + rtnstr);
            }
            else
            {
                // The default order is by CHEQUENUM.
                strSql.Append(" order by CHEQUENUM ");
            }
            return SetBookitemsData(strSql);
        }

        //数据集转实体类
        private static List<ChChequeBookdetail> SetBookitemsData(StringBuilder strSql)
        {
            // Only CREATETIME, DELETETIME and MAKEOUTTIME are guarded against DBNull; every other
            // column goes through Convert.ToString.
            List<ChChequeBookdetail> infolist = new List<ChChequeBookdetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChChequeBookdetail infoc = new ChChequeBookdetail();
                    infoc.GID = Convert.ToString(reader["GID"]);
                    infoc.BOOKID = Convert.ToString(reader["BOOKID"]);
                    infoc.CHEQUENUM = Convert.ToString(reader["CHEQUENUM"]);
                    infoc.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    infoc.CREATEUSERREF = Convert.ToString(reader["CREATEUSERREF"]);
                    if (reader["CREATETIME"] != DBNull.Value)
                        infoc.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    infoc.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    infoc.ISDELETE = Convert.ToString(reader["ISDELETE"]);
                    infoc.DELETEUSER = Convert.ToString(reader["DELETEUSER"]);
                    if (reader["DELETETIME"] != DBNull.Value)
                        infoc.DELETETIME = Convert.ToString(reader["DELETETIME"]);
                    infoc.ISMAKEOUT = Convert.ToString(reader["ISMAKEOUT"]);
                    if (reader["MAKEOUTTIME"] != DBNull.Value)
                        infoc.MAKEOUTTIME = Convert.ToString(reader["MAKEOUTTIME"]);
                    infoc.MAKEOUTUSER = Convert.ToString(reader["MAKEOUTUSER"]);
                    infolist.Add(infoc);
                }
                reader.Close();
            }
            return infolist;
        }
        //生成支票号
        public static DBResult CreateBookitems(ChChequeBook CheBook, string userid)
        {
            // Inserts one item row for each number from CHEQUENUMSTART to CHEQUENUMEND for the
            // given book, all in one transaction, so a failure leaves no partial range behind.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // If either bound converts to 0 (a null string included, which Convert.ToInt64
                    // treats as 0), generation is skipped entirely, yet the call still reports
                    // success. A non-numeric bound throws FormatException, which the catch below
                    // reports as a failure.
                    if (Convert.ToInt64(CheBook.CHEQUENUMSTART) != 0 && Convert.ToInt64(CheBook.CHEQUENUMEND) != 0)
                    {
                        long min = Convert.ToInt64(CheBook.CHEQUENUMSTART);
                        long max = Convert.ToInt64(CheBook.CHEQUENUMEND);
                        
                        // The command is built once and reused; its parameters are cleared and
                        // added again on every pass.
                        DbCommand dbCommand = db.GetSqlStringCommand(@"insert into ch_fee_chequeitems (GID,BOOKID,CHEQUENUM,CREATEUSER,CREATETIME,ISLOCK
                                  ,ISDELETE,ISMAKEOUT) 
                                   values (@GID,@BOOKID,@CHEQUENUM,@CREATEUSER,@CREATETIME,@ISLOCK
                                  ,@ISDELETE,@ISMAKEOUT) ");
                        // Both ends are included, so start "00012345" and end "00012347" insert
                        // three rows. If the start exceeds the end, the loop does nothing and the
                        // call still succeeds.
                        for (long i = min; i <= max; i++)
                        {
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(dbCommand, "@BOOKID", DbType.String, CheBook.GID);
                            // Each number is left-padded with zeros to the trimmed length of the
                            // start string, which keeps leading zeros: i = 12346 with start
                            // "00012345" gives "00012346". A number with more digits than the
                            // start keeps all its digits.
                            db.AddInParameter(dbCommand, "@CHEQUENUM", DbType.String, Convert.ToString(i).PadLeft(CheBook.CHEQUENUMSTART.Trim().Length, '0'));
                            db.AddInParameter(dbCommand, "@CREATEUSER", DbType.String, userid);
                            // Each row records the time of its own insert, so rows in one batch
                            // can differ slightly.
                            db.AddInParameter(dbCommand, "@CREATETIME", DbType.String, DateTime.Now);
                            // New numbers begin unlocked, not deleted and not made out, which are
                            // exactly the conditions GetChequeNo needs to list them.
                            db.AddInParameter(dbCommand, "@ISLOCK", DbType.Boolean, false);
                            db.AddInParameter(dbCommand, "@ISDELETE", DbType.Boolean, false);
                            db.AddInParameter(dbCommand, "@ISMAKEOUT", DbType.Boolean, false);
                            db.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }
                    // The message set here is replaced after the using block; only the failure
                    // path returns from inside it.
                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // Any exception, whether from parsing or from the database, rolls back every
                    // row inserted so far and is reported only as a failed DBResult; the exception
                    // itself is discarded.
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "生成过程出现错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            // Reached only after a commit, by which point the using block has already closed the
            // connection.
            returnInfo.Success = true;
            returnInfo.Message = "生成成功";
            return returnInfo;
        }
        //锁定支票
        public static DBResult LockBookitems(List<ChChequeBookdetail> boday)
        {
            // Sets ISLOCK=1 on each given item, matched only by GID; the other fields of the
            // passed objects are ignored. GetChequeNo excludes locked items.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // A null list does nothing and still returns success, and so does an empty
                    // list.
                    if (boday != null)
                    {

                        DbCommand cd = db.GetSqlStringCommand(@"update ch_fee_chequeitems set ISLOCK=1 where GID=@GID");
                        foreach (var item in boday)
                        {
                            cd.Parameters.Clear();
                            db.AddInParameter(cd, "@GID", DbType.String, item.GID);

                            // All updates share one transaction, so a failure on any item undoes
                            // the locks this call has already applied.
                            db.ExecuteNonQuery(cd, transaction);
                        }
                    }
                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "锁定出现错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            returnInfo.Success = true;
            returnInfo.Message = "锁定成功";
            return returnInfo;
        }
        //撤消锁定支票
        public static DBResult CancelLockBookitems(List<ChChequeBookdetail> boday)
        {
            // Mirrors LockBookitems, setting ISLOCK back to 0 for each GID with the same
            // all-or-nothing transaction, and returns the same messages as the lock method.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {

                        DbCommand cd = db.GetSqlStringCommand(@"update ch_fee_chequeitems set ISLOCK=0 where GID=@GID");
                        foreach (var item in boday)
                        {
                            cd.Parameters.Clear();
                            db.AddInParameter(cd, "@GID", DbType.String, item.GID);

                            db.ExecuteNonQuery(cd, transaction);
                        }
                    }
                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "锁定出现错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            returnInfo.Success = true;
            returnInfo.Message = "锁定成功";
            return returnInfo;
        }
        //判断是支票是否可以删除
        public static bool GetMakeOutCount(string BSNO)
        {
            // Returns true when at least one item of the book whose GID is BSNO has been made out.
            // A null BSNO is sent as an empty string, so it matches only items whose BOOKID is
            // empty.
            bool hasMadeOutCheque = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee_chequeitems ");
            // Only ISMAKEOUT=1 counts here; locked or deleted items that were never made out do
            // not.
            strSql.Append(" where ISMAKEOUT=1 and BOOKID=@BOOKID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@BOOKID", DbType.String, BSNO ?? "");
            // COUNT(*) returns exactly one row, so this loop body runs once.
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    int count= Convert.ToInt32(reader["count"]);
                    if (count > 0)
                    {
                        hasMadeOutCheque = true;
                    }
                    
                }
                reader.Close();
            }
            return hasMadeOutCheque;
        }
        //获取支票号
       public static List<ChInvoiceNo> GetChequeNo(string strCondition)
        {
            // Lists the cheque numbers still free: the item is not locked, not deleted and not
            // made out, and its book is not deleted. NULL lock and delete flags count as false,
            // but ISMAKEOUT must be exactly 0, so an item with a NULL ISMAKEOUT is left out.
            StringBuilder strSql = new StringBuilder();
            // The LEFT JOIN keeps items whose BOOKID matches no book; b.isdelete is then NULL, so
            // those items pass the book check.
            strSql.Append("select i.CHEQUENUM from ch_fee_chequeitems i left join ch_fee_chequebooks b on (i.BOOKID=b.GID)");
            strSql.Append    (" where (i.ISLOCK=0 or i.ISLOCK is null) and (i.isdelete=0 or i.isdelete is null) and i.ismakeout=0 and (b.isdelete=0 or b.isdelete is null)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition may refer to either alias, i or b, for example to restrict the list
                // to one bank's books through b.BANKID.
                strSql.Append(" and " + strCondition);
            }
            // Numbers are ordered by CHEQUENUM, so the first entry is the lowest free number in
            // that order.
            strSql.Append(" order by i.CHEQUENUM ");
            Database db = DatabaseFactory.CreateDatabase();
            List<ChInvoiceNo> infolist = new List<ChInvoiceNo>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChInvoiceNo infoc = new ChInvoiceNo();
                    // Each number is returned in a ChInvoiceNo object, with the cheque number held
                    // in INVNO.
                    infoc.INVNO = Convert.ToString(reader["CHEQUENUM"]);
                    infolist.Add(infoc);
                }
                reader.Close();
            }
            return infolist;
        }
       //删除支票本
       public static DBResult DeleteUpBook(string billno, string userid)
       {
           // Soft-deletes a cheque book, matched by its GID (passed as billno), and records the
           // user and the time. Its item rows are left unchanged, but GetChequeNo hides them
           // through the book's ISDELETE.
           Database db = DatabaseFactory.CreateDatabase();
           DBResult returnInfo = new DBResult();
           using (DbConnection conn = db.CreateConnection())
           {
               conn.Open();
               DbTransaction transaction = conn.BeginTransaction();
               try
               {
                   // A GID that matches no book updates nothing, and the call still reports
                   // success.
                   DbCommand dbCommand = db.GetSqlStringCommand("UPDATE ch_fee_chequebooks set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=@DELETETIME where GID=@BILLNO");
                   dbCommand.Parameters.Clear();
                   db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                   db.AddInParameter(dbCommand, "@DELETEUSER", DbType.String, userid);
                   db.AddInParameter(dbCommand, "@DELETETIME", DbType.String, DateTime.Now);
                   db.ExecuteNonQuery(dbCommand, transaction);

                   returnInfo = new DBResult();
                   returnInfo.Success = true;
                   returnInfo.Message = "成功";
                   transaction.Commit();
               }
               catch (Exception)
               {
                   transaction.Rollback();
                   returnInfo.Success = false;
                   returnInfo.Message = "保存出现错误，请重试或联系系统管理员";
                   return returnInfo;
               }
           }
           returnInfo.Success = true;
           returnInfo.Message = "保存成功";
           return returnInfo;
       }
        //支票号设置为作废
       public static DBResult UpdateCheNoDelete(string billno, string bankid, string userid)
        {
            // Marks as void every item with this CHEQUENUM whose book belongs to bankid. The
            // subquery limits the match to that bank's books; if several of them share the number,
            // all their items are marked.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE ch_fee_chequeitems set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=@DELETETIME where CHEQUENUM=@BILLNO
                               AND BOOKID IN (SELECT GID FROM ch_fee_chequebooks WHERE BANKID=@BANKID)");
                    dbCommand.Parameters.Clear();
                    db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                    db.AddInParameter(dbCommand, "@DELETEUSER", DbType.String, userid);
                    db.AddInParameter(dbCommand, "@DELETETIME", DbType.String, DateTime.Now);
                    db.AddInParameter(dbCommand, "@BANKID", DbType.String, bankid);
                    // Zero matching rows is not treated as an error; the caller still receives
                    // success.
                    db.ExecuteNonQuery(dbCommand, transaction);
                    
                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "保存出现错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            returnInfo.Success = true;
            returnInfo.Message = "保存成功";
            return returnInfo;
        }
        //支票号设置为已用
       public static DBResult UpdateCheNoUse(string billno, string bankid, string userid)
       {
           // Marks the number as made out and fills MAKEOUTUSER and MAKEOUTTIME; the parameters
           // keep the @DELETEUSER and @DELETETIME names but feed those make-out columns.
           // Afterwards GetMakeOutCount counts the item and GetChequeNo no longer lists it.
           Database db = DatabaseFactory.CreateDatabase();
           DBResult returnInfo = new DBResult();
           using (DbConnection conn = db.CreateConnection())
           {
               conn.Open();
               DbTransaction transaction = conn.BeginTransaction();
               try
               {
                   DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE ch_fee_chequeitems set ISMAKEOUT=1,MAKEOUTUSER=@DELETEUSER,MAKEOUTTIME=@DELETETIME where CHEQUENUM=@BILLNO
                               AND BOOKID IN (SELECT GID FROM ch_fee_chequebooks WHERE BANKID=@BANKID)");
                   dbCommand.Parameters.Clear();
                   db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                   db.AddInParameter(dbCommand, "@DELETEUSER", DbType.String, userid);
                   db.AddInParameter(dbCommand, "@DELETETIME", DbType.String, DateTime.Now);
                   db.AddInParameter(dbCommand, "@BANKID", DbType.String, bankid);
                   db.ExecuteNonQuery(dbCommand, transaction);

                   returnInfo = new DBResult();
                   returnInfo.Success = true;
                   returnInfo.Message = "成功";
                   transaction.Commit();
               }
               catch (Exception)
               {
                   transaction.Rollback();
                   returnInfo.Success = false;
                   returnInfo.Message = "保存出现错误，请重试或联系系统管理员";
                   return returnInfo;
               }
           }
           returnInfo.Success = true;
           returnInfo.Message = "保存成功";
           return returnInfo;
       }
        //取消已用的支票号
       public static DBResult UpdateCheNoCancelUse(string billno,  string bankid)
       {
           // Reverses UpdateCheNoUse for the same number and bank: ISMAKEOUT goes back to 0,
           // MAKEOUTUSER is emptied and MAKEOUTTIME is set to NULL. If the item is neither locked
           // nor deleted, GetChequeNo lists the number again.
           Database db = DatabaseFactory.CreateDatabase();
           DBResult returnInfo = new DBResult();
           using (DbConnection conn = db.CreateConnection())
           {
               conn.Open();
               DbTransaction transaction = conn.BeginTransaction();
               try
               {
                   DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE ch_fee_chequeitems set ISMAKEOUT=0,MAKEOUTUSER='',MAKEOUTTIME=null where CHEQUENUM=@BILLNO
                               AND BOOKID IN (SELECT GID FROM ch_fee_chequebooks WHERE BANKID=@BANKID)");
                   dbCommand.Parameters.Clear();
                   db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                   db.AddInParameter(dbCommand, "@BANKID", DbType.String, bankid);
                   db.ExecuteNonQuery(dbCommand, transaction);

                   returnInfo = new DBResult();
                   returnInfo.Success = true;
                   returnInfo.Message = "成功";
                   transaction.Commit();
               }
               catch (Exception)
               {
                   transaction.Rollback();
                   returnInfo.Success = false;
                   returnInfo.Message = "保存出现错误，请重试或联系系统管理员";
                   return returnInfo;
               }
           }
           returnInfo.Success = true;
           returnInfo.Message = "保存成功";
           return returnInfo;
       }

        //设置已打印
       public static DBResult UpdatePrint(string billno)
        {
            // Sets ISPRINT=1 on every cheque with this BILLNO, which GetDataList then shows as
            // '是'.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE ch_fee_cheque set ISPRINT=1 where BILLNO=@BILLNO");
                    dbCommand.Parameters.Clear();
                    db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                    db.ExecuteNonQuery(dbCommand, transaction);
                    
                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "保存出现错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            returnInfo.Success = true;
            returnInfo.Message = "保存成功";
            return returnInfo;
        }
       //删除
    
       public static DBResult UpdateDelete(string billno, string userid)
       {
           // Soft-deletes the cheque by BILLNO and records the operator and the time; the row
           // stays, and GetDataList shows ISDELETE as '是'. Here DELETETIME is passed as
           // DbType.DateTime, and the cheque's number in ch_fee_chequeitems is not touched.
           Database db = DatabaseFactory.CreateDatabase();
           DBResult returnInfo = new DBResult();
           using (DbConnection conn = db.CreateConnection())
           {
               conn.Open();
               DbTransaction transaction = conn.BeginTransaction();
               try
               {
                   DbCommand dbCommand = db.GetSqlStringCommand(@"UPDATE ch_fee_cheque set ISDELETE=1,DELETEOPERATOR=@DELETEOPERATOR,DELETETIME=@DELETETIME where BILLNO=@BILLNO");
                   dbCommand.Parameters.Clear();
                   db.AddInParameter(dbCommand, "@DELETEOPERATOR", DbType.String, userid);
                   db.AddInParameter(dbCommand, "@DELETETIME", DbType.DateTime, DateTime.Now);
                   db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                   db.ExecuteNonQuery(dbCommand, transaction);
                   returnInfo = new DBResult();
                   returnInfo.Success = true;
                   returnInfo.Message = "成功";
                   transaction.Commit();
               }
               catch (Exception)
               {
                   transaction.Rollback();
                   returnInfo.Success = false;
                   returnInfo.Message = "保存出现错误，请重试或联系系统管理员";
                   return returnInfo;
               }
           }
           returnInfo.Success = true;
           returnInfo.Message = "保存成功";
           return returnInfo;
       }
        //锁定支票单
        public static DBResult Lock(string bill)
        {
            // Sets BILLSTATUS=1 for the cheque with this BILLNO; GetDataList looks up the label
            // shown for that status in tSysEnumValue.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    // The match is by BILLNO, so every row sharing that bill number changes
                    // together.
                    DbCommand cdl = db.GetSqlStringCommand(@"update ch_fee_cheque set BILLSTATUS=1 where BILLNO=@BILLNO");
                    cdl.Parameters.Clear();
                    db.AddInParameter(cdl, "@BILLNO", DbType.String,bill);
                    db.ExecuteNonQuery(cdl, transaction);

                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "锁定成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "锁定错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            // On success the message is the one set inside try; unlike the methods above, no
            // generic message overwrites it afterwards.
            return returnInfo;
        }
        //整体锁定支票单
        public static DBResult LockList(string bills)
        {
            // Locks every BILLNO in a comma-separated list inside one transaction, so a failure on
            // any entry leaves none of them locked.
            DBResult returnInfo = new DBResult();
            // Split keeps empty and space-padded entries as they are: "A,,B" runs three updates,
            // one of them for an empty BILLNO, and " B" does not match "B". A null bills throws
            // here, before the connection opens and outside the try.
            string[] bill = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string value in bill)
                    {
                        DbCommand cdl = db.GetSqlStringCommand(@"update ch_fee_cheque set BILLSTATUS=1 where BILLNO=@BILLNO");
                        cdl.Parameters.Clear();
                        db.AddInParameter(cdl, "@BILLNO", DbType.String, value);
                        db.ExecuteNonQuery(cdl, transaction);

                        // Success is set once per entry. Because Split always returns at least one
                        // element, the result returned after a commit always carries this message.
                        returnInfo = new DBResult();
                        returnInfo.Success = true;
                        returnInfo.Message = "锁定成功";
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "锁定错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            return returnInfo;
        }
        /*
            撤销锁定支票单
        */
        public static DBResult UnLock(string bill)
        {
            // Reverses Lock by setting BILLSTATUS back to 0 for the cheque with this BILLNO.
            Database db = DatabaseFactory.CreateDatabase();
            DBResult returnInfo = new DBResult();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    DbCommand cdl = db.GetSqlStringCommand(@"update ch_fee_cheque set BILLSTATUS=0 where BILLNO=@BILLNO");
                    cdl.Parameters.Clear();
                    db.AddInParameter(cdl, "@BILLNO", DbType.String, bill);
                    db.ExecuteNonQuery(cdl, transaction);

                    returnInfo = new DBResult();
                    returnInfo.Success = true;
                    returnInfo.Message = "撤销锁定成功";
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            return returnInfo;
        }
        /*
            整体撤销锁定支票单
        */
        public static DBResult UnLockList(string bills)
        {
            // Splits the list and applies it all-or-nothing exactly as LockList does, but sets
            // BILLSTATUS to 0.
            DBResult returnInfo = new DBResult();
            string[] bill = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction transaction = conn.BeginTransaction();
                try
                {
                    foreach (string value in bill)
                    {
                        DbCommand cdl = db.GetSqlStringCommand(@"update ch_fee_cheque set BILLSTATUS=0 where BILLNO=@BILLNO");
                        cdl.Parameters.Clear();
                        db.AddInParameter(cdl, "@BILLNO", DbType.String, value);
                        db.ExecuteNonQuery(cdl, transaction);

                        returnInfo = new DBResult();
                        returnInfo.Success = true;
                        returnInfo.Message = "撤销锁定成功";
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    returnInfo.Success = false;
                    returnInfo.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return returnInfo;
                }
            }
            return returnInfo;
        }
       //amount大写第几位
       public static string Amount2STR(string amount, int strindex,string curr)
        {
            // Returns the character of amount at position strindex counted from the right, where 1
            // is the last character. For amount "12345": strindex 1 gives "5", 5 gives "1", 6
            // gives "￥" ("$" when curr is "USD"), and 7 or more gives an empty string.
            string result = "";
            // The position just past the leftmost digit holds the currency sign, and anything
            // further left is blank.
            if (strindex <= amount.Length + 1)
            {
                if (strindex == amount.Length + 1)
                {
                    result = "￥";
                    if (curr == "USD")
                        result = "$";
                }
                else
                {
                    // strindex must be at least 1: 0 would start the substring at amount.Length
                    // and a negative value beyond it, and both throw ArgumentOutOfRangeException.
                    // A null amount throws on Length.
                    result = amount.Substring(amount.Length - strindex, 1);
                }
            }
            else
                result = "";
            return result;
        }
        

        //获取复杂的权限SQL
        public static string GetRangDAListStr(string tb, string userid,string username,string companyid)
        {
            // Builds a WHERE fragment that limits cheques according to the visibility range set
            // for the user on 'modCheque'; GetDataList ANDs it into its query.
            string databaserange = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modCheque' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4", so a user with no authority row, or a null userid (sent
            // as an empty string), sees only the cheques they created.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                // Only the first row is read; if several authority rows match, which one is used
                // depends on the order the view returns them in.
                while (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            // Values 4 and 3 produce the same filter, which limits rows to those created by
            // userid.
            if (visiblerange == "4")
            {
                databaserange = " (CREATEUSER='" + SqlText(userid) + "')";//自己操作的
            }
            else if (visiblerange == "3")
            {
                databaserange = " (CREATEUSER='" + SqlText(userid) + "')";//自己操作的
            }
            else if (visiblerange == "2")
            {
                // Range 2 looks up the user's department through RangeDA. It then allows rows
                // whose OPERATOR belongs to the given company and whose APPLICANT is in that
                // department.
                RangeDA rd = new RangeDA();
                string deptname = rd.GetDEPTNAME(userid);
                databaserange = " OPERATOR in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + SqlText(deptname) + "')";//相同组
            }
            else if (visiblerange == "1")
            {
                // Range 1 limits rows to the given company.
                databaserange = " COMPANYID='" + SqlText(companyid) + "' ";//所有
            }
            else if (visiblerange == "0")
            {
                // Range 0 adds a condition that is always true.
                databaserange = " 1=1 "; //能查看所有公司数据
            }
            // Any other value, including the empty string a NULL column converts to, returns an
            // empty string, and GetDataList then applies no filter.
            return databaserange;
        }

        //SQL字符串中的单引号转义
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a SQL string literal, for
            // example ab'c becomes ab''c; a null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

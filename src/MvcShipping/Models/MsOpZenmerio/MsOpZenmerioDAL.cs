/*
 * Reads and writes sea-import bills in op_zenmerio and their containers in op_ctn, the container
 * table that sea export also uses. List queries start from the shared SelectFields text on alias
 * B. The caller's raw SQL condition is ANDed with the visibility filter from GetRangDAStr, the
 * sort goes through AppendSort, and fee status codes are then turned into names. Container saves
 * run in one transaction and only afterwards ask SeaeDAL to recompute the bill's container totals.
 * Code rules, EDI checks, EDI generation and FTP upload are handed to SeaeDAL, with import bills
 * converted by ToSeae, and EDI manifest import builds new bills and their containers through
 * SaveDetail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.FtpSet;
using SeaeDAL = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL;

namespace CalbeRo.MvcShipping.Models.MsOpZenmerio
{
    using MsOpSeae = CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae;

    /// <summary>
    /// (数据访问类，放在它的调用者所用的命名空间里)
    /// 海运进口业务(op_zenmerio)与它的集装箱(op_ctn，与海运出口同一张表)。
    /// 编号规则、EDI的检查与生成、FTP发送与海运出口相同(MsOpSeaeDAL)：进口业务按同名字段转成出口业务交给它。
    /// </summary>
    public class MsOpZenmerioDAL
    {
        /// <summary>
        /// Shared head of every bill select: callers append extra columns and then " from
        /// op_zenmerio B", so the alias must stay B. A lock flag equal to 1 reads 锁定, and any other
        /// value, NULL included, reads 未锁定. OPSTATUS is the STATUS of the newest OP_STATUS row for
        /// the bill, ordered by COMPTIME and then INPUTTIME; a bill with no rows gets NULL.
        /// </summary>
        private const string SelectFields = "SELECT B.*"
            + ",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF"
            + ",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF"
            + ",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS";

        #region 业务
        /// <summary>
        /// 主单列表(MASTERNO=BSNO)，加上用户的可见范围
        /// </summary>
        public static List<MsOpZenmerio> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The range is joined after the caller's text without parentheses, so a condition with
            // a top-level OR must bring its own parentheses, or the range binds only to its last
            // branch. An empty range, meaning full visibility, leaves the condition unchanged.
            strCondition = AddCondition(strCondition, GetRangDAStr("index", userid, usercode, companyid));
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            // Both fee columns come back as codes from the two SQL functions; FeeStatusNames turns
            // them into names before the list is returned.
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS");
            strSql.Append(" from op_zenmerio B");
            // Keeps only rows whose MASTERNO equals their own BSNO, which is how ImportEdiList
            // marks the bills it creates.
            strSql.Append(" where MASTERNO=BSNO" + (string.IsNullOrEmpty(strCondition) ? "" : " AND " + strCondition));
            AppendSort(strSql, sort, "BSDATE desc");
            return FeeStatusNames(ModelReader.GetList<MsOpZenmerio>(strSql.ToString()));
        }

        /// <summary>
        /// 销售本人的业务列表(B.SALE为该销售)
        /// </summary>
        public static List<MsOpZenmerio> GetSaleDataList(string strCondition, string username, string companyid, string sort = null)
        {
            // Unlike the other lists this one adds no visibility range: the only built-in filter
            // is the salesperson name, bound as a parameter, plus the caller's raw condition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS");
            strSql.Append(" from op_zenmerio B where B.SALE=@SALE");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" AND " + strCondition);
            AppendSort(strSql, sort, "BSDATE desc");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null username binds as empty text, which matches only bills whose SALE is an empty
            // string.
            db.AddInParameter(cmd, "@SALE", DbType.String, username ?? "");
            return FeeStatusNames(ModelReader.GetList<MsOpZenmerio>(db, cmd));
        }

        /// <summary>
        /// 分单列表，加上用户的可见范围
        /// </summary>
        public static List<MsOpZenmerio> GetFenList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            strCondition = AddCondition(strCondition, GetRangDAStr("index", userid, usercode, companyid));
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS");
            // Same columns and range as GetDataList but without the MASTERNO=BSNO filter, so
            // narrowing the rows is left entirely to strCondition.
            strSql.Append(" from op_zenmerio B");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            AppendSort(strSql, sort, "BSDATE desc");
            return FeeStatusNames(ModelReader.GetList<MsOpZenmerio>(strSql.ToString()));
        }

        /// <summary>
        /// 列表查询的SQL文本(导出用)，加上用户的可见范围
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            strCondition = AddCondition(strCondition, GetRangDAStr("index", userid, usercode, companyid));
            StringBuilder strSql = new StringBuilder();
            // Builds query text for export rather than running it, and leaves out the fee status
            // columns, so nothing needs converting to names.
            strSql.Append(SelectFields);
            strSql.Append(" from op_zenmerio B");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);
            // The sort is appended verbatim here, not passed through DatasetSort.Getsortstring as
            // AppendSort does; with no sort the rows are ordered by ETA and then MBLNO.
            strSql.Append(" order by " + (string.IsNullOrEmpty(sort) ? "ETA,MBLNO" : sort));
            return strSql.ToString();
        }

        /// <summary>
        /// 取一票业务；没有时为null
        /// </summary>
        public static MsOpZenmerio GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SelectFields);
            // Blank fee status columns keep the list column set without calling the two fee
            // functions for a single bill; FeeStatusNames is not applied here.
            strSql.Append(",'' DRFEESTATUS,'' CRFEESTATUS");
            strSql.Append(" from op_zenmerio B");
            if (!string.IsNullOrEmpty(condition))
                strSql.Append(" where " + condition);
            // Only the first row is used. With an empty condition the whole table is read and an
            // unspecified first row is returned; no match gives null.
            List<MsOpZenmerio> list = ModelReader.GetList<MsOpZenmerio>(strSql.ToString());
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 记录条数
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Count(BSNO) skips rows whose BSNO is NULL. This count applies no visibility range,
            // and a blank or whitespace-only condition counts every row.
            strSql.Append("SELECT Count(BSNO) AS CT from op_zenmerio");
            if (!string.IsNullOrEmpty(strCondition) && strCondition.Trim() != "")
                strSql.Append(" where " + strCondition);
            Database db = DatabaseFactory.CreateDatabase();
            return Convert.ToInt32(db.ExecuteScalar(CommandType.Text, strSql.ToString()));
        }

        /// <summary>
        /// 业务是否已有费用
        /// </summary>
        public static bool GetFeeCount(string BSNO)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Any row in ch_fee for the bill makes the result true. A null BSNO binds as empty
            // text and so only matches fee rows with an empty BSNO.
            DbCommand cmd = db.GetSqlStringCommand("select count(*) from ch_fee where BSNO=@BSNO");
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO ?? "");
            return Convert.ToInt32(db.ExecuteScalar(cmd)) > 0;
        }

        /// <summary>
        /// 按编号规则生成编号(与海运出口同一规则)
        /// </summary>
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            // A straight pass-through, so import and export numbers come from one set of rules.
            return SeaeDAL.getCodeRule(strRULENAME, strfield, strETD, strACCDATE, strUserID, strCompanyID);
        }

        /// <summary>
        /// 用户在海运进口(modSeaImportList)上的可见范围，与海运出口的取法相同：
        /// 4无、3本人、2本部门(列表"index")或本公司、1本公司、其他全部
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string s = "";
            // With no authority row for the user the default "4" stays, and the filter becomes
            // 1=2, which hides every bill.
            string visiablerange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdAuthority = db.GetSqlStringCommand("SELECT VISIBLERANGE,OPERATERANGE from VW_User_Authority where [NAME]='modSeaImportList' and USERID=@userid and ISDELETE=0");
            db.AddInParameter(cmdAuthority, "@userid", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmdAuthority))
            {
                // Only the first matching authority row is read, and only its VISIBLERANGE decides
                // the filter below.
                if (dr.Read())
                    visiablerange = Convert.ToString(dr["VISIBLERANGE"]);
                dr.Close();
            }
            if (visiablerange == "4")
            {
                s = "1=2";
            }
            else if (visiablerange == "3")
            {
                // Range 3 shows a bill when the given name appears in any of the four role columns
                // OP, SALE, CUSTSERVICE or DOC. Quote doubles single quotes so the name stays
                // inside its literal.
                s = " (B.OP='" + Quote(username) + "' OR B.SALE='" + Quote(username) + "' OR B.CUSTSERVICE='" + Quote(username) + "' OR B.DOC='" + Quote(username) + "')";
            }
            else if (visiablerange == "2" && tb == "index")
            {
                // Range 2 on the list page collects every user in the same company whose
                // department name equals the one RangeDA reports for this user.
                string dept = new CalbeRo.EntityDA.RangeDA().GetDEPTNAME(userid);
                DbCommand cmdDept = db.GetSqlStringCommand("select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@companyid) and GID in (select userid from user_baseinfo where DEPTNAME=@deptname)");
                db.AddInParameter(cmdDept, "@companyid", DbType.String, companyid ?? "");
                db.AddInParameter(cmdDept, "@deptname", DbType.String, dept ?? "");
                using (IDataReader dr = db.ExecuteReader(cmdDept))
                {
                    while (dr.Read())
                    {
                        string showname = Quote(Convert.ToString(dr["SHOWNAME"]));
                        // Each user adds four role tests, all ORed inside one pair of parentheses.
                        // For users U1 and U2 the text becomes " (B.OP='U1' OR … OR B.DOC='U1' or
                        // B.OP='U2' OR … OR B.DOC='U2'", and the closing parenthesis is added
                        // after the loop.
                        s += (s == "" ? " (" : " or ") + "B.OP='" + showname + "' OR B.SALE='" + showname + "' OR B.CUSTSERVICE='" + showname + "' OR B.DOC='" + showname + "'";
                    }
                    dr.Close();
                }
                // If no users are found the result is 1=2, not an empty string, which AddCondition
                // would treat as full visibility.
                s = s == "" ? "1=2" : s + ")";
            }
            else if (visiablerange == "2" || visiablerange == "1")
            {
                // Range 1, and range 2 outside the list page, limit the rows to the company. Any
                // other VISIBLERANGE value returns an empty string, which AddCondition treats as
                // no restriction.
                s = " UPPER(B.Corpid)='" + Quote(companyid) + "'";
            }
            return s;
        }
        #endregion

        #region 集装箱
        /// <summary>
        /// 集装箱列表(op_ctn)
        /// </summary>
        public static List<MsOpZenmerioDetail> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // A NULL CTNCODE comes back as '1'. Rows are grouped by bill and then ordered by code
            // and box type.
            strSql.Append("SELECT CTN_ID,BSNO,isnull(CTNCODE,'1') as CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME from op_ctn");
            if (!string.IsNullOrEmpty(strCondition) && strCondition.Trim() != "")
                strSql.Append(" where " + strCondition);
            strSql.Append(" order by BSNO,CTNCODE,CTNALL");
            return ModelReader.GetList<MsOpZenmerioDetail>(strSql.ToString());
        }

        /// <summary>
        /// 保存业务的集装箱：BSNO为"*"的行新增，其他行修改，列表中没有的行删除；然后重算业务的箱量合计
        /// </summary>
        public static DBResult SaveDetail(MsOpZenmerio head, List<MsOpZenmerioDetail> bodyList, string userid)
        {
            DBResult result = new DBResult();
            string bsno = head.BSNO;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // All inserts, updates and the final delete share this transaction, so a failure
                // on any row leaves op_ctn as it was.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // A null list writes and deletes nothing, but the method still commits and
                    // recomputes totals. An empty list goes on to the delete and removes every
                    // container of the bill.
                    if (bodyList != null)
                    {
                        List<string> keep = new List<string>();
                        foreach (MsOpZenmerioDetail item in bodyList)
                        {
                            string ctnall = (item.CTNALL ?? "").Trim();
                            // CTNALL is read as two size digits followed by a type. "40HQ" gives
                            // SIZE 40 and CTN "HQ", and "20GP" gives 20 and "GP". Text shorter
                            // than two characters gives SIZE 0 and keeps the whole text as CTN.
                            // Non-digit leading characters make int.Parse throw, which rolls the
                            // whole save back.
                            int size = ctnall.Length >= 2 ? int.Parse(ctnall.Substring(0, 2)) : 0;
                            string ctn = ctnall.Length >= 2 ? ctnall.Substring(2) : ctnall;
                            // A box whose CTNALL starts with 4 counts as two TEU per box: 3 of
                            // "40HQ" give TEU 6, while 3 of "20GP" give 3.
                            int teu = ctnall.StartsWith("4") ? item.CTNNUM * 2 : item.CTNNUM;
                            // Missing or "*" ids get a fresh Guid before they enter the keep list,
                            // so new rows survive the delete below.
                            if (string.IsNullOrEmpty(item.CTN_ID) || item.CTN_ID == "*")
                                item.CTN_ID = Guid.NewGuid().ToString();
                            keep.Add(item.CTN_ID);
                            // Insert or update is chosen by the row's BSNO marker "*", not by
                            // CTN_ID. Every row is written under the head's BSNO, and an update
                            // only touches a row that already belongs to this bill.
                            string sql = item.BSNO == "*"
                                ? "insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME) values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,@GOODSNAME)"
                                : "update op_ctn set CTNCODE=@CTNCODE,[SIZE]=@SIZE,CTN=@CTN,CTNNUM=@CTNNUM,TEU=@TEU,CTNALL=@CTNALL,CNTRNO=@CNTRNO,SEALNO=@SEALNO,PKGS=@PKGS,KGS=@KGS,CBM=@CBM,REMARK=@REMARK,KINDPKGS=@KINDPKGS,TAREWEIGHT=@TAREWEIGHT,GOODSNAME=@GOODSNAME where BSNO=@BSNO AND CTN_ID=@CTN_ID";
                            DbCommand cmd = db.GetSqlStringCommand(sql);
                            db.AddInParameter(cmd, "@CTN_ID", DbType.String, item.CTN_ID);
                            db.AddInParameter(cmd, "@BSNO", DbType.String, bsno ?? "");
                            db.AddInParameter(cmd, "@CTNCODE", DbType.String, item.CTNCODE ?? "");
                            db.AddInParameter(cmd, "@SIZE", DbType.String, size.ToString());
                            db.AddInParameter(cmd, "@CTN", DbType.String, ctn);
                            db.AddInParameter(cmd, "@CTNNUM", DbType.Int32, item.CTNNUM);
                            db.AddInParameter(cmd, "@TEU", DbType.Int32, teu);
                            db.AddInParameter(cmd, "@CTNALL", DbType.String, ctnall);
                            db.AddInParameter(cmd, "@CNTRNO", DbType.String, item.CNTRNO ?? "");
                            db.AddInParameter(cmd, "@SEALNO", DbType.String, item.SEALNO ?? "");
                            db.AddInParameter(cmd, "@PKGS", DbType.Int32, item.PKGS);
                            db.AddInParameter(cmd, "@KGS", DbType.Decimal, item.KGS);
                            db.AddInParameter(cmd, "@CBM", DbType.Decimal, item.CBM);
                            db.AddInParameter(cmd, "@REMARK", DbType.String, item.REMARK ?? "");
                            db.AddInParameter(cmd, "@KINDPKGS", DbType.String, item.KINDPKGS ?? "");
                            db.AddInParameter(cmd, "@TAREWEIGHT", DbType.Decimal, item.TAREWEIGHT);
                            db.AddInParameter(cmd, "@GOODSNAME", DbType.String, item.GOODSNAME ?? "");
                            db.ExecuteNonQuery(cmd, tran);
                        }
                        // Removes the bill's rows whose ids were not in the list. With two kept
                        // ids the text is "delete from op_ctn where BSNO=@BSNO and CTN_ID not in
                        // (@K0,@K1)"; with none, the NOT IN part is left out.
                        StringBuilder del = new StringBuilder("delete from op_ctn where BSNO=@BSNO");
                        // The command starts with empty text because the text is only known after
                        // the parameter loop; it is set just before the command runs.
                        DbCommand cmdDel = db.GetSqlStringCommand("");
                        db.AddInParameter(cmdDel, "@BSNO", DbType.String, bsno ?? "");
                        for (int i = 0; i < keep.Count; i++)
                        {
                            del.Append(i == 0 ? " and CTN_ID not in (" : ",").Append("@K" + i);
                            db.AddInParameter(cmdDel, "@K" + i, DbType.String, keep[i]);
                        }
                        if (keep.Count > 0)
                            del.Append(")");
                        cmdDel.CommandText = del.ToString();
                        db.ExecuteNonQuery(cmdDel, tran);
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Any error rolls back and returns at once, so totals are never recomputed
                    // after a failed save.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Runs after the connection is closed and outside the transaction, once the container
            // rows are committed.
            SeaeDAL.getCNTRTOTAL(bsno, "op_zenmerio");
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        /// <summary>
        /// 删除一个集装箱，并重算业务的箱量合计
        /// </summary>
        public static DBResult DeleteDetail2(MsOpZenmerioDetail detail)
        {
            DBResult result = new DBResult();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetSqlStringCommand("delete from op_ctn where CTN_ID=@CTN_ID");
                db.AddInParameter(cmd, "@CTN_ID", DbType.String, detail.CTN_ID ?? "");
                db.ExecuteNonQuery(cmd);
                // Deletes by CTN_ID alone. Totals are recomputed only when the detail names its
                // bill, and only after the delete has succeeded.
                if (!string.IsNullOrEmpty(detail.BSNO))
                    SeaeDAL.getCNTRTOTAL(detail.BSNO, "op_zenmerio");
                result.Success = true;
                result.Message = "删除成功";
            }
            catch (Exception)
            {
                result.Success = false;
                result.Message = "删除出现错误，请重试或联系系统管理员";
            }
            return result;
        }

        /// <summary>
        /// 删除业务的全部集装箱(业务删除之后)
        /// </summary>
        public static DBResult DeleteDetail(MsOpZenmerio head)
        {
            DBResult result = new DBResult();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                // Totals are not recomputed here, and a null BSNO binds as empty text.
                DbCommand cmd = db.GetSqlStringCommand("delete from op_ctn where BSNO=@BSNO");
                db.AddInParameter(cmd, "@BSNO", DbType.String, head.BSNO ?? "");
                db.ExecuteNonQuery(cmd);
                result.Success = true;
                result.Message = "删除成功";
            }
            catch (Exception)
            {
                result.Success = false;
                result.Message = "删除出现错误，请重试或联系系统管理员";
            }
            return result;
        }
        #endregion

        #region EDI
        /// <summary>
        /// 导入EDI舱单文件：每票提单为一票海运进口业务(同公司已有同一主提单号、分提单号的跳过)，带上它的集装箱；返回新建的业务
        /// </summary>
        public static List<MsOpZenmerio> ImportEdiList(string filepath, string userid, string username, string companyid)
        {
            List<MsOpZenmerio> saved = new List<MsOpZenmerio>();
            // Bills come from SeaeDAL.ReadEdiManifest in file order. Each one is checked and saved
            // on its own, so one failure does not stop the rest.
            foreach (SeaeDAL.EdiManifestBill bill in SeaeDAL.ReadEdiManifest(filepath))
            {
                Database db = DatabaseFactory.CreateDatabase();
                // The duplicate test on MBLNO, HBLNO and company runs against saved rows, so a
                // second copy of a bill in the same file finds the first copy just inserted and is
                // skipped.
                DbCommand cmd = db.GetSqlStringCommand("select count(*) from op_zenmerio where MBLNO=@MBLNO and HBLNO=@HBLNO and CORPID=@CORPID");
                db.AddInParameter(cmd, "@MBLNO", DbType.String, bill.Head.MBLNO ?? "");
                db.AddInParameter(cmd, "@HBLNO", DbType.String, bill.Head.HBLNO ?? "");
                db.AddInParameter(cmd, "@CORPID", DbType.String, companyid ?? "");
                if (Convert.ToInt32(db.ExecuteScalar(cmd)) > 0)
                    continue;

                // Head fields come from the manifest bill through ModelReader.Copy. The key and
                // ownership fields are then set here.
                MsOpZenmerio head = ModelReader.Copy<MsOpZenmerio>(bill.Head);
                head.BSNO = Guid.NewGuid().ToString();
                // Setting MASTERNO equal to BSNO makes the new bill a master bill, so it appears
                // in GetDataList.
                head.MASTERNO = head.BSNO;
                head.BSTYPE = "2";
                head.ORDERTYPE = "EDI导入";
                head.CORPID = companyid;
                head.OP = username;
                head.INPUTBY = username;
                // Dates are stored as formatted text: BSDATE as a yyyy-MM-dd day, and CREATETIME
                // down to seconds.
                head.BSDATE = DateTime.Now.ToString("yyyy-MM-dd");
                head.CREATETIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                head.DbOperationType = DbOperationType.INSERT;
                DBResult res = new ModelObjectDB().Save(head);
                // A bill that fails to save is skipped without notice and does not appear in the
                // returned list.
                if (!res.Success)
                    continue;
                List<MsOpZenmerioDetail> ctns = new List<MsOpZenmerioDetail>();
                foreach (MsOpSeaeDetail c in bill.Containers)
                {
                    MsOpZenmerioDetail d = ModelReader.Copy<MsOpZenmerioDetail>(c);
                    // BSNO "*" makes SaveDetail insert each container, and SaveDetail stores them
                    // under the new bill's BSNO.
                    d.BSNO = "*";
                    d.CTN_ID = Guid.NewGuid().ToString();
                    ctns.Add(d);
                }
                // The result of SaveDetail is not checked, so a bill whose containers failed to
                // save is still returned.
                SaveDetail(head, ctns, userid);
                // Rereads the bill so the returned object carries the computed select columns. If
                // the reread finds nothing, the in-memory head is returned instead.
                saved.Add(GetData("BSNO='" + head.BSNO + "'") ?? head);
            }
            return saved;
        }

        /// <summary>
        /// 生成EDI前的检查(与海运出口相同)
        /// </summary>
        public static string IsCreateEdi(List<MsOpZenmerio> headData, string type, string filetype, string filerole, string carrier)
        {
            // Import bills are converted with ToSeae so the export checks run unchanged.
            return SeaeDAL.IsCreateEdi(ToSeae(headData), type, filetype, filerole, carrier);
        }

        /// <summary>
        /// 生成EDI文件(与海运出口相同的格式)，返回文件的完整路径；carrier处为船公司(IFTMBF)或装货港代码
        /// </summary>
        public static string CreateEdi(List<MsOpZenmerio> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type, int isbill, int isnotctn, string carrier, string portdischarge)
        {
            // The two trailing arguments are always passed as empty strings for import EDI.
            return SeaeDAL.CreateEdi(ToSeae(headData), usercode, path, mblno, filerole, ftpset, type, isbill, isnotctn, carrier, portdischarge, "", "");
        }

        /// <summary>
        /// Uploads the named file with the given FTP settings through SeaeDAL.FtpFile and returns
        /// that result unchanged.
        /// </summary>
        public static DBResult FtpFile(string filename, CodeFtpSet ftpset)
        {
            return SeaeDAL.FtpFile(filename, ftpset);
        }

        /// <summary>
        /// 进口业务按同名字段转成出口业务
        /// </summary>
        private static List<MsOpSeae> ToSeae(List<MsOpZenmerio> headData)
        {
            List<MsOpSeae> list = new List<MsOpSeae>();
            // A null input gives an empty list, so SeaeDAL never receives null from here.
            if (headData == null)
                return list;
            foreach (MsOpZenmerio item in headData)
            {
                MsOpSeae seae = ModelReader.Copy<MsOpSeae>(item);
                list.Add(seae);
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal: a'b becomes a''b,
        /// and null becomes empty text.
        /// </summary>
        private static string Quote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Joins two WHERE fragments with "and": "MBLNO like 'X%'" and "1=2" give "MBLNO like 'X%'
        /// and 1=2". An empty range returns the condition unchanged, and an empty condition returns
        /// the range alone.
        /// </summary>
        private static string AddCondition(string strCondition, string range)
        {
            if (string.IsNullOrEmpty(range))
                return strCondition;
            return string.IsNullOrEmpty(strCondition) ? range : strCondition + " and " + range;
        }

        /// <summary>
        /// 应收、应付费用状态(F_GetBillDrFeeStatus/F_GetBillCrFeeStatus的状态码)转成名称
        /// </summary>
        private static List<MsOpZenmerio> FeeStatusNames(List<MsOpZenmerio> list)
        {
            // Overwrites both status fields in place with the names getfeestatus gives for their
            // codes, passing a null code as empty text, and returns the same list.
            foreach (MsOpZenmerio item in list)
            {
                item.DRFEESTATUS = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.getfeestatus(item.DRFEESTATUS ?? "");
                item.CRFEESTATUS = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.getfeestatus(item.CRFEESTATUS ?? "");
            }
            return list;
        }

        private static void AppendSort(StringBuilder strSql, string sort, string defaultSort)
        {
            // The requested sort goes through DatasetSort.Getsortstring first; when that yields
            // nothing, the default order is used.
            string strSort = DatasetSort.Getsortstring(sort);
            strSql.Append(" order by " + (string.IsNullOrEmpty(strSort) ? defaultSort : strSort));
        }
    }
}

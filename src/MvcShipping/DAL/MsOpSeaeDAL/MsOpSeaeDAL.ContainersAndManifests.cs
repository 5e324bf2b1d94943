/*
 * Reads and writes the container (op_ctn), container-content (op_ctn_detail) and manifest
 * (op_manifest) rows of sea-export jobs. Each public getter builds a SELECT around a
 * caller-supplied WHERE fragment and passes the StringBuilder to a private Set* mapper. The mapper
 * runs it on the default database and copies each reader row into a model, skipping DBNull
 * numerics so they keep their model defaults. SaveDetail and SaveBillDetail write a job's
 * container list inside one transaction and share AddCtnParameters for the parameter set. The
 * leading digits of CTNALL drive the stored size code, type text and TEU, and the totals routines
 * run only after the commit.
 */
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 出口海运操作DAL
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        #region 设置分类
        /// <summary>
        /// 获取明细列表
        /// </summary>
        /// <param name="strSql">SQL串</param>
        /// <returns>单据泛型</returns>
        private static List<MsOpSeaeSum> SetDataSum(StringBuilder strSql)
        {
            // Maps an aggregated row set into MsOpSeaeSum objects. The query must return NOBILL,
            // CNTR1 to CNTR10, OTCNTR, TEU, KGS, PKGS and CBM by those names, because every column
            // is read through the reader's name indexer.
            List<MsOpSeaeSum> list = new List<MsOpSeaeSum>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsOpSeaeSum lo = new MsOpSeaeSum();



                    // NOBILL has no DBNull guard, so the query must never return NULL here;
                    // Convert.ToInt32 on DBNull.Value throws InvalidCastException and ends the
                    // whole read.
                    lo.NOBILL = Convert.ToInt32(rdr["NOBILL"]);
                    // The remaining counts and measures are guarded one by one, so a NULL column
                    // leaves that property at the model's own default instead of throwing.
                    if (rdr["CNTR1"] != DBNull.Value) lo.CNTR1 = Convert.ToInt32(rdr["CNTR1"]);
                    if (rdr["CNTR2"] != DBNull.Value) lo.CNTR2 = Convert.ToInt32(rdr["CNTR2"]);
                    if (rdr["CNTR3"] != DBNull.Value) lo.CNTR3 = Convert.ToInt32(rdr["CNTR3"]);
                    if (rdr["CNTR4"] != DBNull.Value) lo.CNTR4 = Convert.ToInt32(rdr["CNTR4"]);
                    if (rdr["CNTR5"] != DBNull.Value) lo.CNTR5 = Convert.ToInt32(rdr["CNTR5"]);
                    if (rdr["CNTR6"] != DBNull.Value) lo.CNTR6 = Convert.ToInt32(rdr["CNTR6"]);
                    if (rdr["CNTR7"] != DBNull.Value) lo.CNTR7 = Convert.ToInt32(rdr["CNTR7"]);
                    if (rdr["CNTR8"] != DBNull.Value) lo.CNTR8 = Convert.ToInt32(rdr["CNTR8"]);
                    if (rdr["CNTR9"] != DBNull.Value) lo.CNTR9 = Convert.ToInt32(rdr["CNTR9"]);
                    if (rdr["CNTR10"] != DBNull.Value) lo.CNTR10 = Convert.ToInt32(rdr["CNTR10"]);
                    if (rdr["OTCNTR"] != DBNull.Value) lo.OTCNTR = Convert.ToInt32(rdr["OTCNTR"]);
                    if (rdr["TEU"] != DBNull.Value) lo.TEU = Convert.ToInt32(rdr["TEU"]);
                    if (rdr["KGS"] != DBNull.Value) lo.KGS = Convert.ToDecimal(rdr["KGS"]);
                    if (rdr["PKGS"] != DBNull.Value) lo.PKGS = Convert.ToInt32(rdr["PKGS"]);
                    if (rdr["CBM"] != DBNull.Value) lo.CBM = Convert.ToDecimal(rdr["CBM"]);                    
                    
                    list.Add(lo);
                }
                rdr.Close();
            }

            return list;
        }
        #endregion

        #region 明细类
        /// <summary>
        /// 获取明细列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>货柜泛型</returns>
        public static List<MsOpSeaeDetail> GetBodyList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            // isnull(CTNCODE,1) makes a row with no container code read as 1, so both the ORDER BY
            // and the string mapping below see a value rather than NULL.
            strSql.Append("SELECT [CTN_ID],[BSNO],isnull(CTNCODE,1) as [CTNCODE],[SIZE],[CTN],[CTNNUM],[TEU],[CTNALL],[CNTRNO],[SEALNO],[PKGS],[KGS],[CBM],[REMARK],[KINDPKGS],[TAREWEIGHT],[GOODSNAME],CTNSTATUS,MASTERNO,WEIGHTYPE,WEIGHKGS,WEIGHATTN,WEIGHTEL,WEIGHSIGN,WEIGHDATE from op_ctn");
            // strCondition is appended as the WHERE body exactly as given. A blank or
            // whitespace-only value lists every op_ctn row, and a null value throws on Trim before
            // any query runs.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows come back grouped by job, then by container code and type string, and callers
            // receive the list in that order.
            strSql.Append(" order by BSNO,CTNCODE,CTNALL");

            return SetBodyData(strSql);

        }
        /// <summary>
        /// 设置货柜信息
        /// </summary>
        /// <param name="strSql">SQL串</param>
        /// <returns>货柜泛型</returns>
        private static List<MsOpSeaeDetail> SetBodyData(StringBuilder strSql)
        {
            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsOpSeaeDetail lo = new MsOpSeaeDetail();

                    // String columns go through Convert.ToString, which turns DBNull into an empty
                    // string, so they need no guard and never end up null.
                    lo.CTN_ID = Convert.ToString(rdr["CTN_ID"]);
                    lo.BSNO = Convert.ToString(rdr["BSNO"]);
                    lo.CTNCODE = Convert.ToString(rdr["CTNCODE"]);
                    lo.SIZE = Convert.ToString(rdr["SIZE"]);
                    lo.CTN = Convert.ToString(rdr["CTN"]);
                    // CTNNUM and TEU have no DBNull guard, unlike PKGS, KGS and CBM, so a NULL in
                    // either column makes the whole read throw.
                    lo.CTNNUM = Convert.ToInt32(rdr["CTNNUM"]);
                    lo.TEU = Convert.ToInt32(rdr["TEU"]);
                    lo.CTNALL = Convert.ToString(rdr["CTNALL"]);
                    lo.CNTRNO = Convert.ToString(rdr["CNTRNO"]);
                    lo.SEALNO = Convert.ToString(rdr["SEALNO"]);
                    if (rdr["PKGS"] != DBNull.Value) lo.PKGS = Convert.ToInt32(rdr["PKGS"]);
                    if (rdr["KGS"] != DBNull.Value) lo.KGS = Convert.ToDecimal(rdr["KGS"]);
                    if (rdr["CBM"] != DBNull.Value) lo.CBM = Convert.ToDecimal(rdr["CBM"]);
                    lo.REMARK = Convert.ToString(rdr["REMARK"]);
                    lo.KINDPKGS = Convert.ToString(rdr["KINDPKGS"]);
                    if (rdr["TAREWEIGHT"] != DBNull.Value) lo.TAREWEIGHT = Convert.ToDecimal(rdr["TAREWEIGHT"]);
                    lo.GOODSNAME = Convert.ToString(rdr["GOODSNAME"]);
                    lo.WEIGHTYPE = Convert.ToString(rdr["WEIGHTYPE"]);
                    if (rdr["WEIGHKGS"] != DBNull.Value) lo.WEIGHKGS = Convert.ToDecimal(rdr["WEIGHKGS"]);
                    lo.WEIGHATTN = Convert.ToString(rdr["WEIGHATTN"]);
                    lo.WEIGHTEL = Convert.ToString(rdr["WEIGHTEL"]);
                    lo.WEIGHSIGN = Convert.ToString(rdr["WEIGHSIGN"]);
                    // WEIGHDATE is kept as whatever text the provider gives for the column and is
                    // not reformatted to any date pattern.
                    lo.WEIGHDATE = Convert.ToString(rdr["WEIGHDATE"]);
                    lo.CTNSTATUS = Convert.ToString(rdr["CTNSTATUS"]);
                    lo.MASTERNO = Convert.ToString(rdr["MASTERNO"]);

                    list.Add(lo);
                }
                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// 获取明细列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>明细泛型</returns>
        public static List<MsOpSeaeDetail> GetBodyListSum(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            // Returns one row per distinct CTNALL with the counts, TEU, packages, weight and
            // volume summed. A SUM over only NULL values yields NULL, which the mapper tolerates
            // for PKGS, KGS and CBM but not for CTNNUM or TEU. For example, two 40HQ rows with
            // CTNNUM 1 and 2 give one row with CTNNUM 3.
            strSql.Append("SELECT SUM(CTNNUM) AS CTNNUM,[CTNALL],SUM(TEU) TEU,SUM(PKGS) PKGS,SUM(KGS) KGS,SUM(CBM) CBM from op_ctn");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // There is no ORDER BY, so the order of the groups is whatever the server returns.
            strSql.Append(" Group by CTNALL");

            return SetBodyDataSum(strSql);

        }
        /// <summary>
        /// 设置设置明细列表汇总
        /// </summary>
        /// <param name="strSql">SQL串</param>
        /// <returns>单据泛型</returns>
        private static List<MsOpSeaeDetail> SetBodyDataSum(StringBuilder strSql)
        {
            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsOpSeaeDetail lo = new MsOpSeaeDetail();

                    // Only the six aggregated fields are filled; every other detail field stays at
                    // its default, so each object is a per-type summary. GetCtnSum reuses this
                    // mapper with the same column names.
                    lo.CTNNUM = Convert.ToInt32(rdr["CTNNUM"]);
                    lo.CTNALL = Convert.ToString(rdr["CTNALL"]);
                    lo.TEU = Convert.ToInt32(rdr["TEU"]);
                    if (rdr["PKGS"] != DBNull.Value) lo.PKGS = Convert.ToInt32(rdr["PKGS"]);
                    if (rdr["KGS"] != DBNull.Value) lo.KGS = Convert.ToDecimal(rdr["KGS"]);
                    if (rdr["CBM"] != DBNull.Value) lo.CBM = Convert.ToDecimal(rdr["CBM"]);

                    list.Add(lo);
                }
                rdr.Close();
            }

            return list;
        }
        #endregion

        #region 集装箱内容
        /// <summary>
        /// 获取集装箱内容列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>集装箱内容泛型</returns>
        public static List<MsOpCtnDetail> GetOpCtnDetailList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Each content line takes its container number and type from op_ctn through correlated
            // subqueries on CTN_ID. top 1 keeps a repeated CTN_ID from making the subquery fail,
            // and a line with no matching container gets NULL in both columns.
            strSql.Append("SELECT *,CNTRNO=(select top 1 CNTRNO from op_ctn where [CTN_ID]=op_ctn_detail.[CTN_ID]),CTNALL=(select top 1 CTNALL from op_ctn where [CTN_ID]=op_ctn_detail.[CTN_ID]) from op_ctn_detail");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            else
            {
                // Unlike the other getters, a blank condition returns no rows instead of the whole
                // table, because 1<0 is always false.
                strSql.Append(" where 1<0");
            }
            // Lines are ordered per container and then by GID within each container.
            strSql.Append(" order by [CTN_ID],[GID]");

            return SetOpCtnDetailData(strSql);

        }
        /// <summary>
        /// 设置集装箱内容列表
        /// </summary>
        /// <param name="strSql">SQL串</param>
        /// <returns>集装箱内容泛型</returns>
        private static List<MsOpCtnDetail> SetOpCtnDetailData(StringBuilder strSql)
        {
            List<MsOpCtnDetail> list = new List<MsOpCtnDetail>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsOpCtnDetail lo = new MsOpCtnDetail();

                    // For a SQL NULL the reader gives DBNull, which Convert.ToString turns into an
                    // empty string, so these string fields come out empty for NULL either way.
                    lo.GID = rdr["GID"] == null ? "" : Convert.ToString(rdr["GID"]);
                    lo.CTN_ID = rdr["CTN_ID"] == null ? "" : Convert.ToString(rdr["CTN_ID"]);
                    // The numeric columns compare against DBNull explicitly and fall back to 0, so
                    // PKGS, KGS and CBM are never left unset.
                    lo.PKGS = rdr["PKGS"] == DBNull.Value ? 0 : Convert.ToInt32(rdr["PKGS"]);
                    lo.KINDPKGS = rdr["KINDPKGS"] == null ? "" : Convert.ToString(rdr["KINDPKGS"]);
                    lo.KGS = rdr["KGS"] == DBNull.Value ? 0 : Convert.ToDecimal(rdr["KGS"]);
                    lo.CBM = rdr["CBM"] == DBNull.Value ? 0 : Convert.ToDecimal(rdr["CBM"]);
                    lo.HSCODE = rdr["HSCODE"] == null ? "" : Convert.ToString(rdr["HSCODE"]);
                    lo.DESCRIPTION = rdr["DESCRIPTION"] == null ? "" : Convert.ToString(rdr["DESCRIPTION"]);
                    lo.MARKS = rdr["MARKS"] == null ? "" : Convert.ToString(rdr["MARKS"]);
                    lo.REMARK = rdr["REMARK"] == null ? "" : Convert.ToString(rdr["REMARK"]);
                    lo.CNTRNO = rdr["CNTRNO"] == null ? "" : Convert.ToString(rdr["CNTRNO"]);
                    lo.CTNALL = rdr["CTNALL"] == null ? "" : Convert.ToString(rdr["CTNALL"]);
                    list.Add(lo);
                }
                rdr.Close();
            }

            return list;
        }
        #endregion

        #region 舱单
        /// <summary>
        /// 获取舱单列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>舱单泛型</returns>
        public static List<MsOpSeaeManifest> GetManifestList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            // Lists the manifest lines of the matched jobs ordered by master bill number. A blank
            // condition returns every op_manifest row.
            strSql.Append("SELECT [GID],[BSNO],[MBLNO],[CNTRNO],[SEALNO],[PKGS],[KGS],[CBM],[REMARK],KINDPKGS,[DESCRIPTION] from op_manifest");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by MBLNO");

            return SetManifestData(strSql);

        }
        /// <summary>
        /// 获取舱单汇总列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>舱单汇总泛型</returns>
        public static List<MsOpSeaeManifest> GetManifestSumList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            // Collapses lines that share job, master bill, package kind and description into one
            // row. The blank literal columns keep the result shape the same as the detail query,
            // so SetManifestData can map both. For example, two lines of one MBLNO with PKGS 10
            // and 5 and the same kind and description give one row with PKGS 15; differing
            // descriptions stay separate rows.
            strSql.Append("SELECT '' GID,[BSNO],[MBLNO],'' CNTRNO,'' SEALNO,sum(PKGS) PKGS,SUM(KGS) KGS ,SUM(CBM) CBM,'' REMARK, KINDPKGS,DESCRIPTION from op_manifest");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" GROUP BY BSNO,MBLNO,KINDPKGS,DESCRIPTION ");
            strSql.Append(" order by MBLNO");

            return SetManifestData(strSql);
        }
        /// <summary>
        /// 获取舱单
        /// </summary>
        /// <param name="strSql">SQL串</param>
        /// <returns>舱单泛型</returns>
        private static List<MsOpSeaeManifest> SetManifestData(StringBuilder strSql)
        {
            List<MsOpSeaeManifest> list = new List<MsOpSeaeManifest>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsOpSeaeManifest lo = new MsOpSeaeManifest();

                    // For rows from the summary query, GID, CNTRNO, SEALNO and REMARK arrive as
                    // empty strings from the query literals rather than from stored data.
                    lo.GID = Convert.ToString(rdr["GID"]);
                    lo.BSNO = Convert.ToString(rdr["BSNO"]);
                    lo.CNTRNO = Convert.ToString(rdr["CNTRNO"]);
                    lo.SEALNO = Convert.ToString(rdr["SEALNO"]);
                    if (rdr["PKGS"] != DBNull.Value) lo.PKGS = Convert.ToInt32(rdr["PKGS"]);
                    if (rdr["KGS"] != DBNull.Value) lo.KGS = Convert.ToDecimal(rdr["KGS"]);
                    if (rdr["CBM"] != DBNull.Value) lo.CBM = Convert.ToDecimal(rdr["CBM"]);
                    lo.REMARK = Convert.ToString(rdr["REMARK"]);
                    lo.KINDPKGS = Convert.ToString(rdr["KINDPKGS"]);
                    lo.MBLNO = Convert.ToString(rdr["MBLNO"]);
                    lo.DESCRIPTION = Convert.ToString(rdr["DESCRIPTION"]);

                    list.Add(lo);
                }
                rdr.Close();
            }

            return list;
        }
        #endregion

        #region  保存
        /// <summary>
        /// 设置货柜参数
        /// </summary>
        private static void AddCtnParameters(Database db, DbCommand command, string bsno, MsOpSeaeDetail item, int size, string ctn, int teu)
        {
            // Adds the full op_ctn parameter set to the command. String values fall back to an
            // empty string, so no database NULL is sent for them. @BSNO comes from the bsno
            // argument and not from item.BSNO, so an item's "*" marker is never written to the
            // table.
            db.AddInParameter(command, "@CTN_ID", DbType.String, item.CTN_ID ?? "");
            db.AddInParameter(command, "@BSNO", DbType.String, bsno ?? "");
            db.AddInParameter(command, "@CTNCODE", DbType.String, item.CTNCODE ?? "");
            // Callers pass the two-digit prefix parsed from CTNALL as size, so for "40HQ" @SIZE
            // becomes the text "40", while @CTNCODE keeps item.CTNCODE unchanged.
            db.AddInParameter(command, "@SIZE", DbType.String, size.ToString());
            db.AddInParameter(command, "@CTN", DbType.String, ctn ?? "");
            db.AddInParameter(command, "@CTNNUM", DbType.Int32, item.CTNNUM);
            db.AddInParameter(command, "@TEU", DbType.Int32, teu);
            db.AddInParameter(command, "@CTNALL", DbType.String, item.CTNALL ?? "");
            db.AddInParameter(command, "@CNTRNO", DbType.String, item.CNTRNO ?? "");
            db.AddInParameter(command, "@SEALNO", DbType.String, item.SEALNO ?? "");
            db.AddInParameter(command, "@PKGS", DbType.Int32, item.PKGS);
            db.AddInParameter(command, "@KGS", DbType.Decimal, item.KGS);
            db.AddInParameter(command, "@CBM", DbType.Decimal, item.CBM);
            db.AddInParameter(command, "@REMARK", DbType.String, item.REMARK ?? "");
            db.AddInParameter(command, "@KINDPKGS", DbType.String, item.KINDPKGS ?? "");
            db.AddInParameter(command, "@TAREWEIGHT", DbType.Decimal, item.TAREWEIGHT);
            db.AddInParameter(command, "@CTNSTATUS", DbType.String, item.CTNSTATUS ?? "");
            db.AddInParameter(command, "@MASTERNO", DbType.String, item.MASTERNO ?? "");
            db.AddInParameter(command, "@WEIGHTYPE", DbType.String, item.WEIGHTYPE ?? "");
            db.AddInParameter(command, "@WEIGHKGS", DbType.Decimal, item.WEIGHKGS);
            db.AddInParameter(command, "@WEIGHATTN", DbType.String, item.WEIGHATTN ?? "");
            db.AddInParameter(command, "@WEIGHTEL", DbType.String, item.WEIGHTEL ?? "");
            db.AddInParameter(command, "@WEIGHSIGN", DbType.String, item.WEIGHSIGN ?? "");
            db.AddInParameter(command, "@WEIGHDATE", DbType.String, item.WEIGHDATE ?? "");
        }

        /// <summary>
        /// 保存出口信息
        /// </summary>
        /// <param name="bsno">单号</param>
        /// <param name="bodyList">货柜泛型</param>
        /// <param name="userid">操作人账户</param>
        /// <param name="updatetotal">是否更新总额</param>
        /// <param name="dbname">数据库名</param>
        /// <returns>单据处理结果</returns>
        public static DBResult SaveDetail(string bsno, List<MsOpSeaeDetail> bodyList, string userid, bool updatetotal, string dbname="")
        {
            
            DBResult reslut = new DBResult();
            // A non-empty dbname replaces the default database with the named connection; the
            // default is created first either way.
            Database db = DatabaseFactory.CreateDatabase();
            if (dbname != "") db = DatabaseFactory.CreateDatabase(dbname);
                using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                // Every insert, update and the trailing delete run in this one transaction, so a
                // failure on any item leaves op_ctn as it was before the call.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        //明细
                        string strinlist = "('1000'";
                        int CTNCODE;
                        string CTN;
                        int TEU;
                        int sizeint;
                        foreach (MsOpSeaeDetail item in bodyList)
                        {
                            // Each item's CTN_ID, with single quotes doubled, is added to the NOT
                            // IN list. The list is seeded with '1000' so it is never empty, which
                            // means an empty bodyList deletes every container of the job except
                            // one whose CTN_ID is 1000.
                            strinlist += ",'" + (Convert.ToString(item.CTN_ID) ?? "").Replace("'", "''") + "'";
                            // CTNALL must start with two digits: they become the size code and the
                            // rest becomes the type, so "40HQ" gives 40 and "HQ". A null, shorter
                            // or non-numeric value throws, and that rolls back the whole save.
                            CTNCODE = int.Parse(item.CTNALL.ToString().Trim().Substring(0, 2));
                            CTN = item.CTNALL.ToString().Trim().Substring(2);
                            TEU = item.CTNNUM;
                            sizeint = int.Parse(item.CTNALL.ToString().Trim().Substring(0, 1));
                            // TEU is the container count, doubled when the first digit is 4. Three
                            // "40HQ" give TEU 6, three "20GP" give 3, and any type whose first
                            // digit is 4, such as 45, also counts two per box.
                            if (sizeint == 4)
                            {
                                TEU = TEU * 2;
                            }
                            // An item with BSNO "*" is inserted as a new row. Any other value
                            // updates the row matched by job and CTN_ID, and an update that
                            // matches no row changes nothing.
                            if (item.BSNO == "*")
                            {
                                //插入针对所有业务
                                DbCommand command = db.GetSqlStringCommand("insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME,CTNSTATUS,MASTERNO,WEIGHTYPE,WEIGHKGS,WEIGHATTN,WEIGHTEL,WEIGHSIGN,WEIGHDATE) values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,'',@CTNSTATUS,@MASTERNO,@WEIGHTYPE,@WEIGHKGS,@WEIGHATTN,@WEIGHTEL,@WEIGHSIGN,@WEIGHDATE)");
                                // The insert writes GOODSNAME as an empty literal rather than
                                // taking it from the item.
                                AddCtnParameters(db, command, bsno, item, CTNCODE, CTN, TEU);
                                db.ExecuteNonQuery(command, tran);
                            }
                            else
                            {
                                // GOODSNAME is not in the SET list, so a value already stored
                                // there is kept when the row is updated.
                                DbCommand command = db.GetSqlStringCommand("update op_ctn set CTNCODE=@CTNCODE,[SIZE]=@SIZE,CTN=@CTN,CTNNUM=@CTNNUM,TEU=@TEU,CTNALL=@CTNALL,CNTRNO=@CNTRNO,SEALNO=@SEALNO,PKGS=@PKGS,KGS=@KGS,CBM=@CBM,REMARK=@REMARK,KINDPKGS=@KINDPKGS,TAREWEIGHT=@TAREWEIGHT,CTNSTATUS=@CTNSTATUS,MASTERNO=@MASTERNO,WEIGHTYPE=@WEIGHTYPE,WEIGHKGS=@WEIGHKGS,WEIGHATTN=@WEIGHATTN,WEIGHTEL=@WEIGHTEL,WEIGHSIGN=@WEIGHSIGN,WEIGHDATE=@WEIGHDATE where BSNO=@BSNO AND CTN_ID=@CTN_ID");
                                AddCtnParameters(db, command, bsno, item, CTNCODE, CTN, TEU);
                                db.ExecuteNonQuery(command, tran);
                            }
                        }
                        strinlist += ")";
                        //删除已经去掉的明细
                        DbCommand command1 = db.GetSqlStringCommand("delete from op_ctn where BSNO=@BSNO and CTN_ID not in " + strinlist);
                        db.AddInParameter(command1, "@BSNO", DbType.String, bsno ?? "");
                        db.ExecuteNonQuery(command1, tran);
                    }

                    tran.Commit();

                   

                }
                catch (Exception)
                {
                    // Any exception is turned into a generic failure result. The totals are not
                    // refreshed on this path, because the method returns before reaching them.
                    tran.Rollback();
                    reslut.Success = false;
                    reslut.Message = "保存出现错误，请重试或联系系统管理员";
                    return reslut;
                }
            }
            // Runs only after the commit and after the connection is disposed, so it is outside
            // the transaction. Any exception it raises is not caught here and is not rolled back
            // together with the containers.
            if (updatetotal) getCNTRTOTAL(bsno, "op_seae");
            reslut.Success = true;
            reslut.Message = "保存成功" + reslut.Message;
            return reslut;
        }
        /// <summary>
        /// 预览保存
        /// </summary>
        /// <param name="bsno">单号</param>
        /// <param name="bodyList">报表结构</param>
        /// <param name="userid">操作人登入账户</param>
        /// <returns>某个对象</returns>
        public static DBResult SaveBillDetail(string bsno, List<MsOpSeaeDetail> bodyList, string userid)
        {

            DBResult reslut = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        //删除已经有明细
                        DbCommand command1 = db.GetSqlStringCommand("delete from op_ctn where BSNO=@BSNO");
                        db.AddInParameter(command1, "@BSNO", DbType.String, bsno ?? "");
                        db.ExecuteNonQuery(command1, tran);

                        int CTNCODE;
                        string CTN;
                        int TEU;
                        int sizeint;
                        foreach (MsOpSeaeDetail item in bodyList)
                        {
                            // The same CTNALL parsing and TEU doubling as in SaveDetail; a
                            // malformed CTNALL throws and rolls back the delete as well as the
                            // inserts.
                            CTNCODE = int.Parse(item.CTNALL.ToString().Trim().Substring(0, 2));
                            CTN = item.CTNALL.ToString().Trim().Substring(2);
                            TEU = item.CTNNUM;
                            sizeint = int.Parse(item.CTNALL.ToString().Trim().Substring(0, 1));
                            if (sizeint == 4)
                            {
                                TEU = TEU * 2;
                            }

                            // CTNSTATUS and MASTERNO are not in this column list. AddCtnParameters
                            // still adds their parameters, and this statement does not reference
                            // them.
                            DbCommand command = db.GetSqlStringCommand("insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME,WEIGHTYPE,WEIGHKGS,WEIGHATTN,WEIGHTEL,WEIGHSIGN,WEIGHDATE) values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,'',@WEIGHTYPE,@WEIGHKGS,@WEIGHATTN,@WEIGHTEL,@WEIGHSIGN,@WEIGHDATE)");
                            AddCtnParameters(db, command, bsno, item, CTNCODE, CTN, TEU);
                            db.ExecuteNonQuery(command, tran);
                        }
                    }

                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    reslut.Success = false;
                    reslut.Message = "保存出现错误，请重试或联系系统管理员";
                    return reslut;
                }
            }
            // The totals are always refreshed here, through a different routine from SaveDetail's,
            // and again outside the transaction and outside the try block.
            getCNTRTOTALBill(bsno);
            reslut.Success = true;
            reslut.Message = "保存成功" + reslut.Message;
            return reslut;
        }
        #endregion
    }
}

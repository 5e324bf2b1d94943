/*
 * Rebuilds container summaries for a sea export booking from its op_ctn rows, and cancels, deletes
 * and batch-edits bookings. The three summary methods read every op_ctn row for one key and build
 * a container/seal list and a per-type count text, which they write back. Two of them also reset
 * and refill the ten CNTR columns plus OTCNTR of the table passed in, mapping each container type
 * through the first row of code_ctn_disp. DeleteDetail2 calls getCNTRTOTAL after its commit, so
 * removing one container refreshes the booking's totals. The remaining methods run their writes
 * inside transactions and report the outcome through a DBResult's Success flag and message.
 */
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;
    using CalbeRo.EntityDA;
    using HcUtility.Comm;
    using CalbeRo.MvcShipping.Models.MsOpSeae;
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Rebuilds the container totals of booking strBSNO: CNTR1 to CNTR10 and OTCNTR in table
        /// bstype, then CNTRTOTAL, CNTRSEALNO and TEU in op_seae. bstype is placed into the SQL
        /// text as given, so it must name a table that has those columns and a BSNO key.
        /// </summary>
        public static void getCNTRTOTAL(string strBSNO, string bstype)
        {
            // TEU and both texts start empty, so a booking with no containers ends with TEU 0 and
            // empty texts in the final op_seae update.
            int TEU = 0;
            string CNTRNO = "";
            string CNTRSEALNO = "";
            string sql = "";
            // Quotes in the key are doubled because it is pasted into SQL string literals below; a
            // null key is turned into an empty string first so Replace does not throw.
            strBSNO = (strBSNO ?? "").Replace("'", "''");

            T_ALL_DA mylotusdaall = new T_ALL_DA();
            // The first row of code_ctn_disp serves as the type table: its columns 1 to 10 hold
            // the container type names that feed CNTR1 to CNTR10, and column 0 is never read.
            DataSet dscode = mylotusdaall.GetAllSQL("select * from code_ctn_disp");

            DataSet ds = mylotusdaall.GetAllSQL("select * from op_ctn where BSNO='" + strBSNO + "'");
            if (ds != null)
            {
                // Only Tables[0] is checked; with zero rows the counters are not reset and the
                // final update writes empty texts and TEU 0.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each container adds one line "CNTRNO/SEALNO/CTNALL" ended by CR LF,
                            // in the order the query returns the rows.
                            CNTRSEALNO = CNTRSEALNO + dr["CNTRNO"].ToString().Trim() + "/" + dr["SEALNO"].ToString().Trim() + "/" + dr["CTNALL"].ToString().Trim() + "\r\n";
                            // TEU must be integer text in every row; int.Parse throws on an empty
                            // or decimal value, and at this point no update has run yet.
                            TEU = TEU + int.Parse(dr["TEU"].ToString().Trim());
                        }
                    }

                    // The counters are zeroed first because every later update only adds to them;
                    // without this reset each call would add the same containers on top of the
                    // previous totals.
                    sql = "update " + bstype + " set CNTR1=0,CNTR2=0,CNTR3=0,CNTR4=0,CNTR5=0,CNTR6=0,CNTR7=0,CNTR8=0,CNTR9=0,CNTR10=0,OTCNTR=0  where BSNO='" + strBSNO + "'";
                    bool xxxx = mylotusdaall.GetExecuteSqlCommand(sql);

                    // Grouping by CTNALL gives one row per container type, with hj as its total
                    // CTNNUM, ordered by type name, so each type is added to its column exactly
                    // once.
                    sql = "select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + strBSNO + "' group by CTNALL order by CTNALL";
                    ds = mylotusdaall.GetAllSQL(sql);
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Builds the type summary, e.g. types 20GP with hj 2 and 40HQ with hj
                            // 1 give "20GP*2 / 40HQ*1 / " before the trailing separator is cut.
                            CNTRNO = CNTRNO + dr["CTNALL"].ToString().Trim() + "*" + dr["hj"].ToString().Trim() + " / ";

                            string cntr = "";
                            int xhs = 0;
                            // Without a type table every type counts as other, so all quantities
                            // land in OTCNTR.
                            if (dscode == null)
                            {
                                cntr = mylotusdaall.GetStrSQL("hj", "select sum(CTNNUM) as hj from op_ctn where BSNO='" + strBSNO + "'");
                                sql = "update " + bstype + " set OTCNTR=OTCNTR+" + dr["hj"].ToString().Trim() + " where BSNO='" + strBSNO + "'";
                                bool xx = mylotusdaall.GetExecuteSqlCommand(sql);
                            }
                            else
                            {
                                // Scans columns 1 to 10 of the type row and stops at the first
                                // exact match after trimming; a type found in column 3 adds its hj
                                // to CNTR3.
                                for (int xh = 1; xh < 11; xh++)
                                {
                                    if (dscode.Tables[0].Rows[0][xh].ToString().Trim().Equals(dr["CTNALL"].ToString().Trim()))
                                    {
                                        sql = "update " + bstype + " set CNTR" + xh + "=CNTR" + xh + "+" + dr["hj"].ToString().Trim() + " where BSNO='" + strBSNO + "'";
                                        xhs = xhs + 1;
                                        break;
                                    }
                                }
                                // A type that matches none of the ten columns goes to OTCNTR
                                // instead, so every quantity is counted in exactly one column.
                                if (xhs == 0)
                                {
                                    sql = "update " + bstype + " set OTCNTR=OTCNTR+" + dr["hj"].ToString().Trim() + " where BSNO='" + strBSNO + "'";
                                }
                                // Each type is written by its own increment statement, one update
                                // per grouped row.
                                bool xx = mylotusdaall.GetExecuteSqlCommand(sql);
                            }
                        }
                    }
                    // Trim drops the final space and Substring drops the final slash, so "20GP*2 /
                    // 40HQ*1 / " becomes "20GP*2 / 40HQ*1 ", with the space before the removed
                    // slash kept.
                    CNTRNO = CNTRNO.Trim().Substring(0, CNTRNO.Trim().Length - 1);
                }
            }
            else
            {
                // GetAllSQL gives null, not an empty set, when the bill has no container left.
                sql = "update " + bstype + " set CNTR1=0,CNTR2=0,CNTR3=0,CNTR4=0,CNTR5=0,CNTR6=0,CNTR7=0,CNTR8=0,CNTR9=0,CNTR10=0,OTCNTR=0  where BSNO='" + strBSNO + "'";
                mylotusdaall.GetExecuteSqlCommand(sql);
            }
            // The summary always goes to op_seae, whatever table bstype names, and both texts get
            // their quotes doubled because they come from container data.
            sql = "update op_seae set CNTRTOTAL='" + CNTRNO.Replace("'", "''") + "',CNTRSEALNO='" + CNTRSEALNO.Replace("'", "''") + "',TEU=" + TEU + " where BSNO='" + strBSNO + "'";
            bool result = mylotusdaall.GetExecuteSqlCommand(sql);
        }


        /// <summary>
        /// Performs the same counter rebuild as getCNTRTOTAL and also sums packages, weight and
        /// volume of all containers into op_seae. Unlike getCNTRTOTAL, a null result from the
        /// container query resets no counters and only writes the zero totals.
        /// </summary>
        public static void getCNTRTOTAL2(string strBSNO, string bstype)
        {
            int TEU = 0;
            string CNTRNO = "";
            string CNTRSEALNO = "";
            string sql = "";
            strBSNO = (strBSNO ?? "").Replace("'", "''");

            decimal pkgs = 0;
            decimal kgs = 0;
            decimal cbm = 0;
            string kindpkgs = "";

            T_ALL_DA mylotusdaall = new T_ALL_DA();
            DataSet dscode = mylotusdaall.GetAllSQL("select * from code_ctn_disp");

            DataSet ds = mylotusdaall.GetAllSQL("select * from op_ctn where BSNO='" + strBSNO + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            CNTRSEALNO = CNTRSEALNO + dr["CNTRNO"].ToString().Trim() + "/" + dr["SEALNO"].ToString().Trim() + "/" + dr["CTNALL"].ToString().Trim() + "\r\n";
                            TEU = TEU + int.Parse(dr["TEU"].ToString().Trim());
                            // PKGS, KGS and CBM must be numeric text in every row;
                            // Convert.ToDecimal throws on empty text, so a container without a
                            // weight stops the method before any update runs.
                            pkgs = pkgs + System.Convert.ToDecimal(dr["PKGS"].ToString().Trim());
                            kgs = kgs + System.Convert.ToDecimal(dr["KGS"].ToString().Trim());
                            cbm = cbm + System.Convert.ToDecimal(dr["CBM"].ToString().Trim());

                            // Only the package kind of the last row read is kept, so containers
                            // with different kinds are reported under a single kind.
                            kindpkgs = dr["KINDPKGS"].ToString().Trim();
                        }
                    }

                    // Reset before the increments for the same reason as in getCNTRTOTAL.
                    sql = "update " + bstype + " set CNTR1=0,CNTR2=0,CNTR3=0,CNTR4=0,CNTR5=0,CNTR6=0,CNTR7=0,CNTR8=0,CNTR9=0,CNTR10=0,OTCNTR=0  where BSNO='" + strBSNO + "'";
                    bool result2 = mylotusdaall.GetExecuteSqlCommand(sql);

                    sql = "select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + strBSNO + "' group by CTNALL order by CTNALL";
                    ds = mylotusdaall.GetAllSQL(sql);
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            CNTRNO = CNTRNO + dr["CTNALL"].ToString().Trim() + "*" + dr["hj"].ToString().Trim() + " / ";

                            string cntr = "";
                            int xhs = 0;
                            if (dscode == null)
                            {
                                cntr = mylotusdaall.GetStrSQL("hj", "select sum(CTNNUM) as hj from op_ctn where BSNO='" + strBSNO + "'");
                                sql = "update " + bstype + " set OTCNTR=OTCNTR+" + dr["hj"].ToString().Trim() + " where BSNO='" + strBSNO + "'";
                                bool xx = mylotusdaall.GetExecuteSqlCommand(sql);
                            }
                            else
                            {
                                // The type lookup and the OTCNTR fallback mirror getCNTRTOTAL, so
                                // a change to the mapping has to be made in both methods.
                                for (int xh = 1; xh < 11; xh++)
                                {
                                    if (dscode.Tables[0].Rows[0][xh].ToString().Trim().Equals(dr["CTNALL"].ToString().Trim()))
                                    {
                                        sql = "update " + bstype + " set CNTR" + xh + "=CNTR" + xh + "+" + dr["hj"].ToString().Trim() + " where BSNO='" + strBSNO + "'";
                                        xhs = xhs + 1;
                                        break;
                                    }
                                }
                                if (xhs == 0)
                                {
                                    sql = "update " + bstype + " set OTCNTR=OTCNTR+" + dr["hj"].ToString().Trim() + " where BSNO='" + strBSNO + "'";
                                }
                                bool xx = mylotusdaall.GetExecuteSqlCommand(sql);
                            }
                        }
                    }
                    CNTRNO = CNTRNO.Trim().Substring(0, CNTRNO.Trim().Length - 1);
                }
            }
            // Amounts are written twice, as plain values in PKGS, KGS and CBM and as texts with
            // units: pkgs 10 with kind CTNS, kgs 1500.5 and cbm 20.3 give NOPKGS "10CTNS",
            // GROSSWEIGHT "1500.5KGS" and MEASUREMENT "20.3CBM". Decimal sums keep the scale of
            // their inputs, so 1.50 plus 2.00 shows as 3.50.
            sql = "update op_seae set CNTRTOTAL='" + CNTRNO.Replace("'", "''") + "',CNTRSEALNO='" + CNTRSEALNO.Replace("'", "''") + "',TEU=" + TEU + ",PKGS=" + pkgs + ",KGS=" + kgs + ",CBM=" + cbm + ",NOPKGS='" + pkgs.ToString() + kindpkgs.Replace("'", "''") + "',GROSSWEIGHT='" + kgs.ToString() + "KGS',MEASUREMENT='" + cbm.ToString() + "CBM' where BSNO='" + strBSNO + "'";
            bool result = mylotusdaall.GetExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Builds only the two container texts for a bill record in op_seae_billmanage, matched on
        /// AS_ID rather than BSNO, and leaves every counter column untouched.
        /// </summary>
        public static void getCNTRTOTALBill(string strBSNO)
        {
            int TEU = 0;
            string CNTRNO = "";
            string CNTRSEALNO = "";
            string sql = "";
            strBSNO = (strBSNO ?? "").Replace("'", "''");

            decimal pkgs = 0;
            decimal kgs = 0;
            decimal cbm = 0;
            string kindpkgs = "";

            T_ALL_DA mylotusdaall = new T_ALL_DA();
            DataSet dscode = mylotusdaall.GetAllSQL("select * from code_ctn_disp");

            DataSet ds = mylotusdaall.GetAllSQL("select * from op_ctn where BSNO='" + strBSNO + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Same container/seal line format as in the booking summaries.
                            CNTRSEALNO = CNTRSEALNO + dr["CNTRNO"].ToString().Trim() + "/" + dr["SEALNO"].ToString().Trim() + "/" + dr["CTNALL"].ToString().Trim() + "\r\n";
                            TEU = TEU + int.Parse(dr["TEU"].ToString().Trim());
                            pkgs = pkgs + System.Convert.ToDecimal(dr["PKGS"].ToString().Trim());
                            kgs = kgs + System.Convert.ToDecimal(dr["KGS"].ToString().Trim());
                            cbm = cbm + System.Convert.ToDecimal(dr["CBM"].ToString().Trim());

                            kindpkgs = dr["KINDPKGS"].ToString().Trim();
                        }
                    }

                    // Only the type summary text is needed here, so the grouped rows are read
                    // without any column updates.
                    sql = "select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + strBSNO + "' group by CTNALL order by CTNALL";
                    ds = mylotusdaall.GetAllSQL(sql);
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            CNTRNO = CNTRNO + dr["CTNALL"].ToString().Trim() + "*" + dr["hj"].ToString().Trim() + " / ";

                        }
                    }
                    CNTRNO = CNTRNO.Trim().Substring(0, CNTRNO.Trim().Length - 1);
                }
            }
            // strBSNO is matched against AS_ID; with no container rows both texts are written as
            // empty.
            sql = "update op_seae_billmanage set CNTRTOTAL='" + CNTRNO.Replace("'", "''") + "',CNTRSEALNO='" + CNTRSEALNO.Replace("'", "''") + "' where AS_ID='" + strBSNO + "'";
            bool result = mylotusdaall.GetExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Counts op_seae rows matching strCondition, which is appended after WHERE as raw SQL
        /// text; a blank condition counts every row, and a null one throws on Trim.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder sql = new StringBuilder();
            // NOLOCK reads without waiting on locks held by other sessions, so the count can
            // include rows from uncommitted work.
            sql.Append("SELECT Count(BSNO) AS CT from op_seae (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                sql.Append(" where " + strCondition);
            }
            int total = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader rd = db.ExecuteReader(CommandType.Text, sql.ToString()))
            {
                // The count query returns one row; the loop keeps the last CT read, and total
                // stays 0 if nothing comes back.
                while (rd.Read())
                {
                    total = Convert.ToInt32(rd["CT"]);
                }
                rd.Close();
            }
            return total;
        }

        /// <summary>
        /// 退舱
        /// </summary>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult CancelShippingOrder(string bsno)
        {
            // Cancelling touches two databases in turn, the default one and the one configured as
            // SHIPPINGBOX, each in its own transaction.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Records the cancel as a completed status row whose ST_ID and BSNO are both
                    // the booking number; both time columns get the current local time as text in
                    // the current culture's format.
                    DbCommand cmdSg = db.GetSqlStringCommand("insert into op_status(ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,INPUTTIME,STTYPE) values(@ST_ID,@BSNO,'退舱',1,@COMPTIME,@INPUTTIME,'1')");
                    db.AddInParameter(cmdSg, "@ST_ID", DbType.String, bsno ?? "");
                    db.AddInParameter(cmdSg, "@BSNO", DbType.String, bsno ?? "");
                    db.AddInParameter(cmdSg, "@COMPTIME", DbType.String, DateTime.Now.ToString());
                    db.AddInParameter(cmdSg, "@INPUTTIME", DbType.String, DateTime.Now.ToString());
                    db.ExecuteNonQuery(cmdSg, trans);//状态

                    // This commit is final before the second database is touched, so if the update
                    // below fails, the status row stays while the method reports an error.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // On failure the insert is rolled back, and the method returns before the
                    // second database is changed.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "退舱出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            Database dboldf = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            using (DbConnection connoldf = dboldf.CreateConnection())
            {
                connoldf.Open();
                DbTransaction transoldf = connoldf.BeginTransaction();
                try
                {
                    // Sets BSSTATUS of the booking in BookingCargoSpace to a fixed status code; if
                    // the booking is absent there, no rows change and this still counts as
                    // success.
                    DbCommand cmdSg = dboldf.GetSqlStringCommand("update BookingCargoSpace set BSSTATUS='CI20150711000007' where BSNO=@BSNO");
                    dboldf.AddInParameter(cmdSg, "@BSNO", DbType.String, bsno ?? "");
                    dboldf.ExecuteNonQuery(cmdSg, transoldf);//状态

                    transoldf.Commit();
                }
                catch (Exception)
                {
                    transoldf.Rollback();
                    result.Success = false;
                    result.Message = "退舱出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            // Success is reported only when both commits have gone through.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }


        /// <summary>
        /// 删除包括箱信息及箱明细
        /// </summary>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult DeleteDetail(string bsno)
        {
            // Removes everything attached to one booking in a single transaction, so either all
            // three deletes happen or none do.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Deletes containers by booking; unlike DeleteDetail2, this does not touch
                    // op_ctn_detail, and no summary columns are recomputed.
                    DbCommand cmdSg = db.GetSqlStringCommand("delete from op_ctn where BSNO=@BSNO");
                    db.AddInParameter(cmdSg, "@BSNO", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmdSg, trans);//箱唛

                    DbCommand cmdSgDtl = db.GetSqlStringCommand("delete from op_seae_ams where BSNO=@BSNO");
                    db.AddInParameter(cmdSgDtl, "@BSNO", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmdSgDtl, trans);//AMS

                    // Bill records are matched on BSNO here, not on AS_ID as in getCNTRTOTALBill.
                    DbCommand delRd = db.GetSqlStringCommand("delete from op_seae_billmanage where BSNO=@BSNO");
                    db.AddInParameter(delRd, "@BSNO", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(delRd, trans);//原提（修改）

                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// 删除包括箱信息及箱明细
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteDetail2(MsOpSeaeDetail headData)
        {
            // Removes one container, identified by CTN_ID, together with its detail rows, then
            // refreshes the booking totals.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // Detail rows are removed before their container row, both inside one
                    // transaction, so neither delete persists without the other.
                    DbCommand cmdSg = db.GetSqlStringCommand("delete from op_ctn_detail where CTN_ID=@CTN_ID");
                    db.AddInParameter(cmdSg, "@CTN_ID", DbType.String, headData.CTN_ID ?? "");
                    db.ExecuteNonQuery(cmdSg, trans);//箱唛明细
                    cmdSg = db.GetSqlStringCommand("delete from op_ctn where CTN_ID=@CTN_ID");
                    db.AddInParameter(cmdSg, "@CTN_ID", DbType.String, headData.CTN_ID ?? "");
                    db.ExecuteNonQuery(cmdSg, trans);//箱唛

                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Totals are rebuilt after the commit, outside both the transaction and the try, so an
            // exception from getCNTRTOTAL reaches the caller instead of becoming a DBResult; a
            // null BSNO on headData is treated as empty there.
            getCNTRTOTAL(headData.BSNO, "op_seae");
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }


        /// <summary>
        /// 批量修改
        /// </summary>
        /// <returns></returns>
        public static DBResult Modify(List<MsOpSeae> bodyList, MsOpSeae modifydata)
        {
            // Applies the same field values to every booking in bodyList in one transaction; a
            // field of modifydata is written only when it is neither null nor empty, so a blank
            // field keeps each booking's current value and can never clear it.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    StringBuilder sql = new StringBuilder();
                    // The no-op bsno=bsno lets every optional assignment start with a comma and
                    // keeps the statement valid when no field is set; with only VESSEL set it
                    // reads "update op_seae set bsno=bsno ,VESSEL=@VESSEL where BSNO=@BSNO ".
                    sql.Append("update op_seae set bsno=bsno ");
                    if (modifydata.YARD != "" && modifydata.YARD != null)
                        sql.Append(",YARD=@YARD");
                    if (modifydata.CARRIER != "" && modifydata.CARRIER != null)
                        sql.Append(",CARRIER=@CARRIER");
                    if (modifydata.FORWARDER != "" && modifydata.FORWARDER != null)
                        sql.Append(",FORWARDER=@FORWARDER");
                    if (modifydata.TRUCKER != "" && modifydata.TRUCKER != null)
                        sql.Append(",TRUCKER=@TRUCKER");
                    if (modifydata.CUSTOMSER != "" && modifydata.CUSTOMSER != null)
                        sql.Append(",CUSTOMSER=@CUSTOMSER");
                    if (modifydata.LANE != "" && modifydata.LANE != null)
                        sql.Append(",LANE=@LANE");
                    if (modifydata.AGENTID != "" && modifydata.AGENTID != null)
                        sql.Append(",AGENTID=@AGENTID");
                    if (modifydata.PORTLOAD != "" && modifydata.PORTLOAD != null)
                        sql.Append(",PORTLOAD=@PORTLOAD");
                    if (modifydata.PORTDISCHARGE != "" && modifydata.PORTDISCHARGE != null)
                        sql.Append(",PORTDISCHARGE=@PORTDISCHARGE");
                    if (modifydata.PORTLOADID != "" && modifydata.PORTLOADID != null)
                        sql.Append(",PORTLOADID=@PORTLOADID");
                    if (modifydata.PORTDISCHARGEID != "" && modifydata.PORTDISCHARGEID != null)
                        sql.Append(",PORTDISCHARGEID=@PORTDISCHARGEID");
                    if (modifydata.VESSEL != "" && modifydata.VESSEL != null)
                        sql.Append(",VESSEL=@VESSEL");
                    if (modifydata.VOYNO != "" && modifydata.VOYNO != null)
                        sql.Append(",VOYNO=@VOYNO");
                    if (modifydata.ETD != "" && modifydata.ETD != null)
                        sql.Append(",ETD=@ETD");
                    if (modifydata.AGENT != "" && modifydata.AGENT != null)
                        sql.Append(",AGENT=@AGENT");
                    if (modifydata.SHIPAGENCY != "" && modifydata.SHIPAGENCY != null)
                        sql.Append(",SHIPAGENCY=@SHIPAGENCY");

                    sql.Append(" where BSNO=@BSNO ");
                    // The SQL text is built once and reused for every booking, because which
                    // fields appear depends only on modifydata.
                    DbCommand cmd = db.GetSqlStringCommand(sql.ToString());

                    // A null bodyList commits an empty transaction and reports success.
                    if (bodyList != null)
                    {
                        foreach (MsOpSeae bod in bodyList)
                        {
                            // Parameters are cleared and re-added on each pass; these conditions
                            // must stay in step with those that built the text, since a
                            // placeholder without its parameter makes the statement fail.
                            cmd.Parameters.Clear();
                            if (modifydata.YARD != "" && modifydata.YARD != null)
                                db.AddInParameter(cmd, "@YARD", System.Data.DbType.String, modifydata.YARD);
                            if (modifydata.CARRIER != "" && modifydata.CARRIER != null)
                                db.AddInParameter(cmd, "@CARRIER", System.Data.DbType.String, modifydata.CARRIER);
                            if (modifydata.FORWARDER != "" && modifydata.FORWARDER != null)
                                db.AddInParameter(cmd, "@FORWARDER", System.Data.DbType.String, modifydata.FORWARDER);
                            if (modifydata.TRUCKER != "" && modifydata.TRUCKER != null)
                                db.AddInParameter(cmd, "@TRUCKER", System.Data.DbType.String, modifydata.TRUCKER);
                            if (modifydata.CUSTOMSER != "" && modifydata.CUSTOMSER != null)
                                db.AddInParameter(cmd, "@CUSTOMSER", System.Data.DbType.String, modifydata.CUSTOMSER);
                            if (modifydata.LANE != "" && modifydata.LANE != null)
                                db.AddInParameter(cmd, "@LANE", System.Data.DbType.String, modifydata.LANE);
                            if (modifydata.AGENTID != "" && modifydata.AGENTID != null)
                                db.AddInParameter(cmd, "@AGENTID", System.Data.DbType.String, modifydata.AGENTID);
                            if (modifydata.PORTLOAD != "" && modifydata.PORTLOAD != null)
                                db.AddInParameter(cmd, "@PORTLOAD", System.Data.DbType.String, modifydata.PORTLOAD);
                            if (modifydata.PORTDISCHARGE != "" && modifydata.PORTDISCHARGE != null)
                                db.AddInParameter(cmd, "@PORTDISCHARGE", System.Data.DbType.String, modifydata.PORTDISCHARGE);
                            if (modifydata.PORTLOADID != "" && modifydata.PORTLOADID != null)
                                db.AddInParameter(cmd, "@PORTLOADID", System.Data.DbType.String, modifydata.PORTLOADID);
                            if (modifydata.PORTDISCHARGEID != "" && modifydata.PORTDISCHARGEID != null)
                                db.AddInParameter(cmd, "@PORTDISCHARGEID", System.Data.DbType.String, modifydata.PORTDISCHARGEID);
                            if (modifydata.VESSEL != "" && modifydata.VESSEL != null)
                                db.AddInParameter(cmd, "@VESSEL", System.Data.DbType.String, modifydata.VESSEL);
                            if (modifydata.VOYNO != "" && modifydata.VOYNO != null)
                                db.AddInParameter(cmd, "@VOYNO", System.Data.DbType.String, modifydata.VOYNO);
                            if (modifydata.ETD != "" && modifydata.ETD != null)
                                db.AddInParameter(cmd, "@ETD", System.Data.DbType.String, modifydata.ETD);
                            if (modifydata.AGENT != "" && modifydata.AGENT != null)
                                db.AddInParameter(cmd, "@AGENT", System.Data.DbType.String, modifydata.AGENT);
                            if (modifydata.SHIPAGENCY != "" && modifydata.SHIPAGENCY != null)
                                db.AddInParameter(cmd, "@SHIPAGENCY", System.Data.DbType.String, modifydata.SHIPAGENCY);
                            // BSNO comes from each list entry and is the only value that differs
                            // between executions.
                            db.AddInParameter(cmd, "@BSNO", System.Data.DbType.String, bod.BSNO);

                            db.ExecuteNonQuery(cmd, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Any failure rolls back every booking changed so far, so the batch is all or
                    // nothing.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "修改出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "修改成功" + result.Message;
            return result;
        }
    }
}

/*
 * Saves and deletes container rows (op_seae_edi_ctn) and cargo rows (op_seae_edi_ctndetail), which
 * belong to a head record in op_seae_edi by MFNO. Each write or delete method opens its own
 * connection and transaction, so its statements all commit together or all roll back. After a
 * successful commit, SaveDetail calls getCNTRTOTAL, which rebuilds the head's CNTRTOTAL and
 * CNTRSEALNO text outside that transaction. SQL is built by string concatenation, and text values
 * go through SqlValue to double their single quotes. The rest covers a record count, AFR code
 * lookups, XML escaping of AFR text, and an AFR builder that expands master records into their
 * house records.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using System.Web;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    public partial class MsOpSeaeEdiDAL
    {
        #region 保存
        /// <summary>
        /// Saves the edited container and cargo rows in one transaction, then refreshes the head's
        /// summary fields. On any exception, including a parse failure on CTNALL inside the loop,
        /// it rolls back and returns early with Success false, so getCNTRTOTAL does not run.
        /// </summary>
        public static DBResult SaveDetail(MsOpSeaeEdi headData, List<MsOpSeaeEdiCtn> bodyList, List<MsOpSeaeEdiCtnDetail> cargoList)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    int size;
                    string ctn;

                    // A null list skips that section, so cargo rows can be saved without
                    // containers and containers without cargo.
                    if (bodyList != null)
                    {
                        foreach (MsOpSeaeEdiCtn item in bodyList)
                        {
                            // The first two characters of the trimmed CTNALL are parsed as the
                            // size. For example, "40HC" gives 40. A CTNALL shorter than two
                            // characters, or one whose first two characters are not digits, throws
                            // here and rolls back the whole save.
                            size = int.Parse(item.CTNALL.ToString().Trim().Substring(0, 2));
                            ctn = "";
                            // The length is checked on the untrimmed CTNALL, but the substring is
                            // taken from the trimmed one. With 5 characters the type starts at
                            // index 3; otherwise it starts at index 2. For example, "40HC" gives
                            // "HC".
                            if (item.CTNALL.Length == 5)
                            {
                                ctn = item.CTNALL.ToString().Trim().Substring(3);
                            }
                            else
                            {
                                ctn = item.CTNALL.ToString().Trim().Substring(2);
                            }
                            // TEU starts as the container count and is doubled when the leading
                            // digit is 4. For example, "40HC" with CTNNUM 3 stores TEU 6, and
                            // "20GP" with CTNNUM 3 stores 3.
                            int TEU = item.CTNNUM;
                            int IfJ = int.Parse(item.CTNALL.ToString().Trim().Substring(0, 1));
                            if (IfJ == 4)
                            {
                                TEU = TEU * 2;
                            }
                            // An MFNO of "*" marks a row not yet stored. It is inserted under the
                            // head's MFNO, so the row's own placeholder never reaches the table.
                            if (item.MFNO == "*")
                            {
                                DbCommand cmd = db.GetSqlStringCommand("insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,PO,SKU,SKUDESCRIP,DUNNO,HTS,CTOFORIGIN,CTNOWNER,GOODVALUE) values ('" + SqlValue(item.CTN_ID) + "','" + SqlValue(headData.MFNO) + "','" + SqlValue(item.CTNCODE) + "','" + size + "','" + SqlValue(ctn) + "'," + item.CTNNUM + "," + TEU + ",'" + item.CTNALL.Replace("'", "''") + "','" + SqlValue(item.CNTRNO) + "','" + SqlValue(item.SEALNO) + "','" + SqlValue(item.PKGS) + "'," + item.KGS + "," + item.CBM + ",'" + SqlValue(item.KINDPKGS) + "','" + item.MARKS.Replace("'", "''") + "','" + item.DESCRIPTION.Replace("'", "''") + "','" + SqlValue(item.PO) + "','" + SqlValue(item.SKU) + "','" + SqlValue(item.SKUDESCRIP) + "','" + SqlValue(item.DUNNO) + "','" + SqlValue(item.HTS) + "','" + SqlValue(item.CTOFORIGIN) + "','" + SqlValue(item.CTNOWNER) + "'," + item.GOODVALUE + ")");
                                db.ExecuteNonQuery(cmd, transaction);
                            }
                            else
                            {
                                // An existing container is matched on both MFNO and CTN_ID, so a
                                // CTN_ID under a different MFNO is not touched. If nothing
                                // matches, zero rows change and no error is raised.
                                DbCommand cmd1 = db.GetSqlStringCommand("update op_seae_edi_ctn set CTNCODE='" + SqlValue(item.CTNCODE) + "',[SIZE]='" + size + "',CTN='" + SqlValue(ctn) + "',CTNNUM=" + item.CTNNUM + ",TEU=" + TEU + ",CTNALL='" + item.CTNALL.Replace("'", "''") + "',CNTRNO='" + SqlValue(item.CNTRNO) + "',SEALNO='" + SqlValue(item.SEALNO) + "',PKGS='" + SqlValue(item.PKGS) + "',KGS=" + item.KGS + ",CBM=" + item.CBM + ",KINDPKGS='" + SqlValue(item.KINDPKGS) + "',MARKS='" + item.MARKS.Replace("'", "''") + "',DESCRIPTION='" + item.DESCRIPTION.Replace("'", "''") + "',PO='" + SqlValue(item.PO) + "',SKU='" + SqlValue(item.SKU) + "',SKUDESCRIP='" + SqlValue(item.SKUDESCRIP) + "',DUNNO='" + SqlValue(item.DUNNO) + "',HTS='" + SqlValue(item.HTS) + "',CTOFORIGIN='" + SqlValue(item.CTOFORIGIN) + "',CTNOWNER='" + SqlValue(item.CTNOWNER) + "',GOODVALUE=" + item.GOODVALUE + " where MFNO='" + SqlValue(item.MFNO) + "' AND CTN_ID='" + SqlValue(item.CTN_ID) + "'");
                                db.ExecuteNonQuery(cmd1, transaction);
                            }
                        }
                    }
                    if (cargoList != null)
                    {
                        foreach (MsOpSeaeEdiCtnDetail item in cargoList)
                        {
                            // Cargo rows follow the same "*" convention: new rows are inserted
                            // under the head's MFNO, and existing rows are updated by MFNO and
                            // GID.
                            if (item.MFNO == "*")
                            {
                                DbCommand cmd = db.GetSqlStringCommand("insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS,DUNNO,HTS,GOODVALUE) values ('" + SqlValue(item.GID) + "','" + SqlValue(headData.MFNO) + "','" + SqlValue(item.CTN_ID) + "'," + item.PKGS + "," + item.KGS + "," + item.CBM + ",'" + SqlValue(item.KINDPKGS) + "','" + SqlValue(item.DUNNO) + "','" + SqlValue(item.HTS) + "'," + item.GOODVALUE + ")");
                                db.ExecuteNonQuery(cmd, transaction);
                            }
                            else
                            {
                                // CTN_ID is in the SET list, so an update can move a cargo row to
                                // another container of the same MFNO.
                                DbCommand cmd1 = db.GetSqlStringCommand("update op_seae_edi_ctndetail set CTN_ID='" + SqlValue(item.CTN_ID) + "',PKGS=" + item.PKGS + ",KGS=" + item.KGS + ",CBM=" + item.CBM + ",KINDPKGS='" + SqlValue(item.KINDPKGS) + "',DUNNO='" + SqlValue(item.DUNNO) + "',HTS='" + SqlValue(item.HTS) + "',GOODVALUE=" + item.GOODVALUE + " where MFNO='" + SqlValue(item.MFNO) + "' AND GID='" + SqlValue(item.GID) + "'");
                                db.ExecuteNonQuery(cmd1, transaction);
                            }
                        }
                    }
                    // Commit runs only after every insert and update has succeeded, so a partial
                    // save is never kept.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // This runs after the connection is disposed, on its own connection through T_ALL_DA.
            // It is keyed by headData.BSNO, and a failure here is not caught by the rollback
            // above.
            getCNTRTOTAL(headData.BSNO, "op_seae_edi");
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, so null fields are stored as '' rather
        /// than NULL. Doubling single quotes keeps a value like O'Neil inside its SQL literal.
        /// </summary>
        private static string SqlValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds two text fields on the head. CNTRSEALNO gets one line per container, as
        /// "CNTRNO/SEALNO/CTNALL" followed by CRLF. CNTRTOTAL gets a per-type count summary taken
        /// from op_ctn. If no container rows are found, both fields are written as empty strings.
        /// </summary>
        public static void getCNTRTOTAL(string strBSNO, string bstype)
        {
            int teu = 0;
            string cntrtotal = "";
            string cntrsealno = "";
            string strSQL = "";
            bool boolrt;
            T_ALL_DA allda = new T_ALL_DA();
            // The dsMax result is not read afterwards.
            DataSet dsMax = allda.GetAllSQL("select * from code_ctn_disp");
            // Container rows are selected where MFNO equals the value passed in as strBSNO.
            DataSet ds = allda.GetAllSQL("select * from op_seae_edi_ctn where MFNO='" + SqlValue(strBSNO.Trim()) + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr1 in dt.Rows)
                        {
                            cntrsealno += dr1["CNTRNO"].ToString().Trim() + "/" + dr1["SEALNO"].ToString().Trim() + "/" + dr1["CTNALL"].ToString().Trim() + "\r\n";
                            // The teu total is accumulated here, but only the two text fields are
                            // written back. A non-numeric TEU value throws.
                            teu += int.Parse(dr1["TEU"].ToString().Trim());
                        }
                    }
                    // The count summary comes from op_ctn grouped by CTNALL, not from the EDI
                    // container rows, and its sort order fixes the order in the output.
                    strSQL = "select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + SqlValue(strBSNO.Trim()) + "' group by CTNALL order by CTNALL";
                    ds = allda.GetAllSQL(strSQL);
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr1 in dt.Rows)
                        {
                            // Each group adds "CTNALL*count / ". For example, groups 20GP with 2
                            // and 40HC with 1 give "20GP*2 / 40HC*1 / ".
                            cntrtotal += dr1["CTNALL"].ToString().Trim() + "*" + dr1["hj"].ToString().Trim() + " / ";
                        }
                    }
                    if (cntrtotal.Trim().Length > 0)
                    {
                        // Trimming removes the trailing space, and the Substring then drops the
                        // final slash. "20GP*2 / 40HC*1 /" becomes "20GP*2 / 40HC*1 " before it is
                        // stored.
                        cntrtotal = cntrtotal.Trim().Substring(0, cntrtotal.Trim().Length - 1);
                    }
                }
            }
            // The update always runs, even when no containers were found, so stale summaries are
            // cleared. The boolean result is not checked.
            strSQL = "update op_seae_edi set CNTRTOTAL='" + SqlValue(cntrtotal) + "',CNTRSEALNO='" + SqlValue(cntrsealno) + "' where BSNO='" + SqlValue(strBSNO.Trim()) + "'";
            boolrt = allda.GetExecuteSqlCommand(strSQL);
        }
        #endregion

        #region 查询
        /// <summary>
        /// Counts head records. A non-empty strCondition is appended verbatim after WHERE, so the
        /// caller supplies a complete SQL predicate. A null condition throws on Trim.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder stbSql = new StringBuilder();
            stbSql.Append("SELECT Count(BSNO) AS CT from op_seae_edi");
            if (strCondition.Trim() != string.Empty)
            {
                stbSql.Append(" where " + strCondition);
            }
            int intRds = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, stbSql.ToString()))
            {
                while (dr.Read())
                {
                    // Convert.ToInt16 throws an OverflowException for a count above 32767.
                    intRds = Convert.ToInt16(dr["CT"]);
                }
                dr.Close();
            }
            return intRds;
        }
        #endregion

        #region 批量删除
        /// <summary>
        /// Deletes each comma-separated MFNO together with its containers and cargo. All of them
        /// run in one transaction, so one failure keeps every record. An empty input yields a
        /// single empty key, which deletes rows whose MFNO is ''.
        /// </summary>
        public static DBResult DeletePiLiang(string bsnos)
        {
            DBResult result = new DBResult();
            string[] aa = bsnos.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    DbCommand cmd;
                    foreach (string item in aa)
                    {
                        //固定的表
                        cmd = db.GetSqlStringCommand("delete from op_seae_edi_ctn where MFNO='" + SqlValue(item) + "'");
                        // Child rows are deleted before the head row for each key.
                        db.ExecuteNonQuery(cmd, transaction);
                        cmd = db.GetSqlStringCommand("delete from op_seae_edi_ctndetail where MFNO='" + SqlValue(item) + "'");
                        db.ExecuteNonQuery(cmd, transaction);
                        cmd = db.GetSqlStringCommand("delete from op_seae_edi where MFNO='" + SqlValue(item) + "'");
                        db.ExecuteNonQuery(cmd, transaction);
                    }
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        #endregion

        #region 删除
        /// <summary>
        /// Clears all containers and cargo of one MFNO but leaves the head row in op_seae_edi in
        /// place.
        /// </summary>
        public static DBResult DeleteDetail(MsOpSeaeEdi headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("delete from op_seae_edi_ctn where MFNO='" + SqlValue(headData.MFNO) + "'");
                    db.ExecuteNonQuery(cmd, transaction);
                    cmd = db.GetSqlStringCommand("delete from op_seae_edi_ctndetail where MFNO='" + SqlValue(headData.MFNO) + "'");
                    db.ExecuteNonQuery(cmd, transaction);
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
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
        /// Deletes a single container by CTN_ID alone, with no MFNO filter. Cargo rows that point
        /// at that CTN_ID are left as they are.
        /// </summary>
        public static DBResult DeleteDetail2(MsOpSeaeEdiCtn headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("delete from op_seae_edi_ctn where CTN_ID='" + SqlValue(headData.CTN_ID) + "'");
                    db.ExecuteNonQuery(cmd, transaction);
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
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
        /// Deletes one cargo row by GID, without an MFNO filter.
        /// </summary>
        public static DBResult DeleteDetailCargo(MsOpSeaeEdiCtnDetail headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand("delete from op_seae_edi_ctndetail where GID='" + SqlValue(headData.GID) + "'");
                    db.ExecuteNonQuery(cmd, transaction);
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        #endregion

        #region 表单编码转换
        public static string formatAfrStr(string str)
        {
            // Escapes text for XML. The ampersand is replaced first so that the entities added
            // afterwards are not escaped again. The last replacement matches a doubled apostrophe
            // pair only: "A&B<C" becomes "A&amp;B&lt;C", and a single ' is left unchanged.
            return str.Replace("&", "&amp;").Replace("<", "&lt;").Replace("\"", "&quot;").Replace(">", "&gt;").Replace("''", "&apos;");
        }
        //申请单中包装类型代码
        public static string GetPackageAFRCode(string Package)
        {
            // Returns the AFRCODE mapped to a package name. If several rows match, the last one
            // read wins. If none match, the result is an empty string.
            string result = "";
            #region SQL
            StringBuilder stbSql = new StringBuilder();

            stbSql.Append("select AFRCODE from CODE_PACKAGE where PKGS='" + SqlValue(Package) + "'");

            #endregion
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader drb = db.ExecuteReader(CommandType.Text, stbSql.ToString()))
            {
                while (drb.Read())
                {
                    result = Convert.ToString(drb["AFRCODE"]);                    
                }
                drb.Close();
            }
            return result;
        }
        //申请单中箱型代码
        public static string GetCtnAFRCode(string Ctn)
        {
            string result = "";
            // The quote doubling is done inline here instead of through SqlValue, so a null Ctn
            // throws rather than becoming an empty string. The lookup otherwise matches
            // GetPackageAFRCode.
            Ctn = Ctn.Replace("'", "''");
            #region SQL
            StringBuilder stbSql = new StringBuilder();

            stbSql.Append("select AFRCODE from code_ctn where CTN='" + Ctn + "'");

            #endregion
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader drb = db.ExecuteReader(CommandType.Text, stbSql.ToString()))
            {
                while (drb.Read())
                {
                    result = Convert.ToString(drb["AFRCODE"]);
                }
                drb.Close();
            }
            return result;
        }
        #endregion

        #region 预录生成AFR
        /// <summary>
        /// Concatenates the per-record results of the single-record IsCreateAFR overload. Only when
        /// afrtype is "EFAFR" are MASTER records replaced by the records GetHouse returns for them.
        /// For any other afrtype the overload receives "" as its type, not the value passed in.
        /// </summary>
        public static string IsCreateAFR(List<MsOpSeaeEdi> headData, string afrtype = "")
        {
            string result = "";
            foreach (MsOpSeaeEdi item in headData)
            {
                if (afrtype == "EFAFR")
                {
                    if (item.PACKINGTYPE == "MASTER")
                    {
                        // The master itself is not passed to the overload, only its house records.
                        // An empty house list therefore adds nothing for that master.
                        List<MsOpSeaeEdi> dr = GetHouse(item);
                        foreach (MsOpSeaeEdi item2 in dr)
                        {
                            result += IsCreateAFR(item2, afrtype);
                        }
                    }
                    else
                        result += IsCreateAFR(item, afrtype);
                }
                else
                    result += IsCreateAFR(item, "");
            }
            return result;
        }
        #endregion
    }
}

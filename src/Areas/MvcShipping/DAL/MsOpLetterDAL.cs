/*
 * Reads and deletes contact-letter records: a head row in op_letter plus detail rows in
 * op_letter_yard, op_letter_truck, op_letter_sur and op_letter_change, all linked by LE_ID. Each
 * read family follows one path. A public Get...List builds a SELECT with an optional
 * caller-supplied where clause. A private Set... method runs it on the configured default database
 * and maps every row into a model of string fields. Get...Data then returns the first row or an
 * empty model. Writes open their own connection and transaction and report the outcome through a
 * DBResult with Success and Message instead of throwing. Removing a whole letter takes two
 * separate calls, DeleteDetail for the detail tables and DeletePc for the head row, and
 * GetFeeCount checks ch_fee for rows under a BSNO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpLetter;

namespace CalbeRo.Areas.MvcShipping.DAL
{
    /// <summary>
    /// 对象功能：联系单 数据访问类
    /// </summary>
    public class MsOpLetterDAL
    {
        /// <summary>
        /// strCondition is appended verbatim after " where ", so it must be a complete SQL
        /// predicate such as "LE_ID='A1'". A null or empty condition returns every row in
        /// op_letter. There is no ORDER BY, so row order is whatever the database returns.
        /// </summary>
        public static List<MsOpLetter> GetDataList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("LE_ID,BSNO,HEAD_TO,HEAD_ATTN,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime,");
            sbSql.Append("HEAD_ATTNTEL,HEAD_ATTNFAX,HEAD_FMTEL,HEAD_FMFAX,HEAD_FMEMAIL");
            sbSql.Append(" from op_letter  ");
            // Skipping the where keyword on an empty condition keeps the statement valid, because
            // a bare " where " would be a syntax error.
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }

            // The finished text goes to SetData, which both executes the query and maps the rows,
            // so the column list above must stay in step with the fields read there.
            return SetData(sbSql);
        }

        /// <summary>
        /// Never returns null. With no match it returns a freshly constructed MsOpLetter, so
        /// callers test a key field such as LE_ID rather than null. With several matches the row
        /// picked depends on database order, since GetDataList adds no ordering.
        /// </summary>
        public static MsOpLetter GetData(string condition)
        {
            List<MsOpLetter> list = GetDataList(condition);
            if (list.Count>0)
            {
                return list[0];
            }
            return new MsOpLetter();
        }

        /// <summary>
        /// Each column is read by name, so every name here must appear in the SELECT list, or the
        /// indexer throws on the first row. Convert.ToString turns a DBNull column into an empty
        /// string, so null columns arrive as "" and not null. INPUTTIME and UpdateTime use the
        /// current culture's default text form because no format is given.
        /// </summary>
        private static List<MsOpLetter> SetData(StringBuilder strSql)
        {
            List<MsOpLetter> list = new List<MsOpLetter>();

            // CreateDatabase with no name resolves the default database from the application's
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when a conversion inside the loop throws,
            // so a failed mapping does not leave the reader open.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpLetter model = new MsOpLetter
                    {
                        LE_ID = Convert.ToString(dr["LE_ID"]),
                        BSNO = Convert.ToString(dr["BSNO"]),
                        HEAD_TO = Convert.ToString(dr["HEAD_TO"]),
                        HEAD_ATTN = Convert.ToString(dr["HEAD_ATTN"]),
                        LETTERNAME = Convert.ToString(dr["LETTERNAME"]),
                        INPUTBY = Convert.ToString(dr["INPUTBY"]),
                        INPUTTIME = Convert.ToString(dr["INPUTTIME"]),
                        UpdateTime=Convert.ToString(dr["UpdateTime"]),
                        HEAD_ATTNTEL = Convert.ToString(dr["HEAD_ATTNTEL"]),
                        HEAD_ATTNFAX = Convert.ToString(dr["HEAD_ATTNFAX"]),
                        HEAD_FMTEL = Convert.ToString(dr["HEAD_FMTEL"]),
                        HEAD_FMFAX = Convert.ToString(dr["HEAD_FMFAX"]),
                        HEAD_FMEMAIL = Convert.ToString(dr["HEAD_FMEMAIL"])
                    };

                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Same pattern as GetDataList against op_letter_yard. DESCRIPTION and Address are
        /// bracketed so they are read as plain identifiers. CLOSINGDATE is selected here but is
        /// only filled after the initializer in SetYardData.
        /// </summary>
        public static List<MsOpLetterYard> GetYardList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("LE_ID,MBLNO,PORTDISCHARGE,VESSELVOYNO,ETD,PKC,CNTR,[DESCRIPTION],YARD,[Address],Tel,YARD2,Address2,Tel2,");
            sbSql.Append("DRQ,CLOSEDOCDATE,ExportCustoms,CustomsCode,DeclarationCode,REMARK,CLOSINGDATE,DOC,CHIEF,CHIEF2,DOCTEL,DOCFAX,DOCEMAIL,CLOSEVGMDATE");
            sbSql.Append(" from op_letter_yard  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }

            return SetYardData(sbSql);
        }

        public static MsOpLetterYard GetYardData(string condition)
        {
            List<MsOpLetterYard> list = GetYardList(condition);
            if (list.Count > 0)
            {
                return list[0];
            }
            return new MsOpLetterYard();
        }

        /// <summary>
        /// Fills every field as text first, then rewrites the three date columns in a fixed format.
        /// A field added to the initializer but missing from the SELECT in GetYardList fails on the
        /// first row.
        /// </summary>
        private static List<MsOpLetterYard> SetYardData(StringBuilder strSql)
        {
            List<MsOpLetterYard> list = new List<MsOpLetterYard>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpLetterYard model = new MsOpLetterYard
                    {
                        LE_ID = Convert.ToString(dr["LE_ID"]),
                        MBLNO = Convert.ToString(dr["MBLNO"]),
                        PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]),
                        VESSELVOYNO = Convert.ToString(dr["VESSELVOYNO"]),
                        ETD = Convert.ToString(dr["ETD"]),
                        PKC = Convert.ToString(dr["PKC"]),
                        CNTR = Convert.ToString(dr["CNTR"]),
                        DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]),
                        YARD = Convert.ToString(dr["YARD"]),
                        Address = Convert.ToString(dr["Address"]),
                        Tel = Convert.ToString(dr["Tel"]),
                        YARD2 = Convert.ToString(dr["YARD2"]),
                        Address2 = Convert.ToString(dr["Address2"]),
                        Tel2 = Convert.ToString(dr["Tel2"]),
                        DRQ = Convert.ToString(dr["DRQ"]),
                        CLOSEDOCDATE = Convert.ToString(dr["CLOSEDOCDATE"]),
                        ExportCustoms = Convert.ToString(dr["ExportCustoms"]),
                        CustomsCode = Convert.ToString(dr["CustomsCode"]),
                        DeclarationCode = Convert.ToString(dr["DeclarationCode"]),
                        REMARK = Convert.ToString(dr["REMARK"]),
                        DOC = Convert.ToString(dr["DOC"]),
                        CHIEF = Convert.ToString(dr["CHIEF"]),
                        CHIEF2 = Convert.ToString(dr["CHIEF2"]),
                        DOCTEL = Convert.ToString(dr["DOCTEL"]),
                        DOCFAX = Convert.ToString(dr["DOCFAX"]),
                        DOCEMAIL = Convert.ToString(dr["DOCEMAIL"]),
                        CLOSEVGMDATE = Convert.ToString(dr["CLOSEVGMDATE"])
                        
                    };

                    // A non-null CLOSEDOCDATE replaces the culture-dependent text from the
                    // initializer with yyyy-MM-dd HH:mm:ss, giving the same text on any server
                    // culture. A null keeps the "" already set. Convert.ToDateTime throws if the
                    // column holds a value it cannot read as a date.
                    if (!Convert.IsDBNull(dr["CLOSEDOCDATE"]))
                        model.CLOSEDOCDATE = Convert.ToDateTime(dr["CLOSEDOCDATE"]).ToString("yyyy-MM-dd HH:mm:ss");

                    // CLOSINGDATE is not in the initializer, so this is its only assignment. When
                    // the column is null, the property keeps whatever the model's constructor gave
                    // it, unlike the other two dates, which become "".
                    if (!Convert.IsDBNull(dr["CLOSINGDATE"]))
                        model.CLOSINGDATE = Convert.ToDateTime(dr["CLOSINGDATE"]).ToString("yyyy-MM-dd HH:mm:ss");

                    // Same rewrite as CLOSEDOCDATE. A null CLOSEVGMDATE keeps the "" from the
                    // initializer.
                    if (!Convert.IsDBNull(dr["CLOSEVGMDATE"]))
                        model.CLOSEVGMDATE = Convert.ToDateTime(dr["CLOSEVGMDATE"]).ToString("yyyy-MM-dd HH:mm:ss");

                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// The only list query here with an ordering. Newest INPUTTIME comes first, and the ORDER
        /// BY is appended after the optional where, so strCondition must not carry its own ORDER BY
        /// clause.
        /// </summary>
        public static List<MsOpLetterTruck> GetTruckList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("LE_ID,BSNO,TRUCK,CTNS,YARD,YARDATTN,YARDTEL,INPUTTIME,FACTRYNAME,FACTRYTIME,FACTRYATTN,FACTRYTEL,");
            sbSql.Append("FACTRYADDR,RETURNYARD,RETURNATTN,RETURNTEL,TRUCKDATE,TRUCKFEE,PAYTYPE,REMARK,TRUCKDETAIL,");
            sbSql.Append("CLOSINGDATE,TEAMTYPE,ISTEAMSTATUS,INPUTBY,TRUCKSTATUS,CARGODATE");
            sbSql.Append(" from op_letter_truck  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }

            // Placed after the where clause because SQL requires ORDER BY to follow it. Rows with
            // equal INPUTTIME have no defined order among themselves.
            sbSql.Append(" ORDER BY INPUTTIME DESC  ");

            return SetTruckData(sbSql);
        }

        /// <summary>
        /// Because GetTruckList sorts by INPUTTIME descending, this returns the most recently
        /// entered truck row that matches the condition, or an empty MsOpLetterTruck when none do.
        /// </summary>
        public static MsOpLetterTruck GetTruckData(string condition)
        {
            List<MsOpLetterTruck> list = GetTruckList(condition);
            if (list.Count > 0)
            {
                return list[0];
            }
            return new MsOpLetterTruck();
        }

        /// <summary>
        /// Unlike SetYardData, no column gets a fixed date format. TRUCKDATE, CLOSINGDATE,
        /// CARGODATE and INPUTTIME all come out in the current culture's default text form, and
        /// nulls become "".
        /// </summary>
        private static List<MsOpLetterTruck> SetTruckData(StringBuilder strSql)
        {
            List<MsOpLetterTruck> list = new List<MsOpLetterTruck>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpLetterTruck model = new MsOpLetterTruck
                    {
                        LE_ID = Convert.ToString(dr["LE_ID"]),
                        TRUCK = Convert.ToString(dr["TRUCK"]),
                        BSNO = Convert.ToString(dr["BSNO"]),
                        CTNS = Convert.ToString(dr["CTNS"]),
                        YARD = Convert.ToString(dr["YARD"]),
                        YARDATTN = Convert.ToString(dr["YARDATTN"]),
                        YARDTEL = Convert.ToString(dr["YARDTEL"]),
                        INPUTTIME = Convert.ToString(dr["INPUTTIME"]),
                        FACTRYNAME = Convert.ToString(dr["FACTRYNAME"]),
                        FACTRYTIME = Convert.ToString(dr["FACTRYTIME"]),
                        FACTRYATTN = Convert.ToString(dr["FACTRYATTN"]),
                        FACTRYTEL = Convert.ToString(dr["FACTRYTEL"]),
                        FACTRYADDR = Convert.ToString(dr["FACTRYADDR"]),
                        RETURNYARD = Convert.ToString(dr["RETURNYARD"]),
                        RETURNATTN = Convert.ToString(dr["RETURNATTN"]),
                        RETURNTEL = Convert.ToString(dr["RETURNTEL"]),
                        TRUCKDATE = Convert.ToString(dr["TRUCKDATE"]),
                        TRUCKFEE = Convert.ToString(dr["TRUCKFEE"]),
                        PAYTYPE = Convert.ToString(dr["PAYTYPE"]),
                        REMARK = Convert.ToString(dr["REMARK"]),
                        TRUCKDETAIL = Convert.ToString(dr["TRUCKDETAIL"]),
                        CLOSINGDATE = Convert.ToString(dr["CLOSINGDATE"]),
                        TEAMTYPE = Convert.ToString(dr["TEAMTYPE"]),
                        ISTEAMSTATUS = Convert.ToString(dr["ISTEAMSTATUS"]),
                        INPUTBY = Convert.ToString(dr["INPUTBY"]),
                        TRUCKSTATUS = Convert.ToString(dr["TRUCKSTATUS"]),
                        CARGODATE = Convert.ToString(dr["CARGODATE"])
                    };

                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Sets TRUCKSTATUS on every op_letter_truck row whose LE_ID equals the bsno argument. Null
        /// arguments are sent as "", so the parameters are never DBNull. The affected-row count is
        /// not checked, so matching zero rows still reports success.
        /// </summary>
        public static HcUtility.Comm.DBResult UpdateTruckStauts(string bsno,string status)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConn = db.CreateConnection())
            {
                dbConn.Open();
                // The single update runs inside an explicit transaction on this connection. The
                // command must be passed dbTran, or the provider rejects running it on a
                // connection with a pending transaction.
                DbTransaction dbTran = dbConn.BeginTransaction();
                try
                {
                    DbCommand dbCmd = db.GetSqlStringCommand("update op_letter_truck set TRUCKSTATUS=@TRUCKSTATUS where LE_ID=@LE_ID");
                    db.AddInParameter(dbCmd, "@TRUCKSTATUS", DbType.String, status ?? string.Empty);
                    db.AddInParameter(dbCmd, "@LE_ID", DbType.String, bsno ?? string.Empty);
                    db.ExecuteNonQuery(dbCmd, dbTran);
                    dbTran.Commit();
                }
                catch (Exception)
                {
                    // Any failure rolls back, and the exception is not rethrown. Callers see only
                    // Success false and the fixed message text.
                    dbTran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    // Returning from inside the using block still disposes the connection.
                    return result;
                }
            }
            // Reached only after Commit has succeeded.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// Same pattern against op_letter_sur, with no ordering. An empty condition returns every
        /// row.
        /// </summary>
        public static List<MsOpLetterSur> GetSurList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("LE_ID,MBLNO,PORTLOAD,PORTDISCHARGE,VESSELVOYNO,CONSIGNEE,REMARK");
            sbSql.Append(" from op_letter_sur  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }

            return SetSurData(sbSql);
        }

        public static MsOpLetterSur GetSurData(string condition)
        {
            List<MsOpLetterSur> list = GetSurList(condition);
            if (list.Count > 0)
            {
                return list[0];
            }
            return new MsOpLetterSur();
        }

        /// <summary>
        /// All seven columns are mapped straight to text, and nulls become "".
        /// </summary>
        private static List<MsOpLetterSur> SetSurData(StringBuilder strSql)
        {
            List<MsOpLetterSur> list = new List<MsOpLetterSur>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpLetterSur model = new MsOpLetterSur
                    {
                        LE_ID = Convert.ToString(dr["LE_ID"]),
                        MBLNO = Convert.ToString(dr["MBLNO"]),
                        PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]),
                        VESSELVOYNO = Convert.ToString(dr["VESSELVOYNO"]),
                        PORTLOAD = Convert.ToString(dr["PORTLOAD"]),
                        CONSIGNEE = Convert.ToString(dr["CONSIGNEE"]),
                        REMARK = Convert.ToString(dr["REMARK"])
                    };

                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Same pattern against op_letter_change. Each row carries a property name with its old and
        /// new values in ProName, ProOld and ProNew.
        /// </summary>
        public static List<MsOpLetterChange> GetChangeList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("LE_ID,MBLNO,PORTDISCHARGE,VESSELVOYNO,ETD,PKC,CNTR,ProName,ProOld,ProNew,REMARK");
            sbSql.Append(" from op_letter_change  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }

            return SetChangeData(sbSql);
        }

        /// <summary>
        /// Returns the first matching change row, or an empty MsOpLetterChange when none match, and
        /// never null.
        /// </summary>
        public static MsOpLetterChange GetChangeData(string condition)
        {
            List<MsOpLetterChange> list = GetChangeList(condition);
            if (list.Count > 0)
            {
                return list[0];
            }
            return new MsOpLetterChange();
        }

        /// <summary>
        /// Maps every column to text with no date formatting, so ETD keeps the culture's default
        /// form.
        /// </summary>
        private static List<MsOpLetterChange> SetChangeData(StringBuilder strSql)
        {
            List<MsOpLetterChange> list = new List<MsOpLetterChange>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpLetterChange model = new MsOpLetterChange
                    {
                        LE_ID = Convert.ToString(dr["LE_ID"]),
                        MBLNO = Convert.ToString(dr["MBLNO"]),
                        PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]),
                        VESSELVOYNO = Convert.ToString(dr["VESSELVOYNO"]),
                        ETD = Convert.ToString(dr["ETD"]),
                        PKC = Convert.ToString(dr["PKC"]),
                        CNTR = Convert.ToString(dr["CNTR"]),
                        ProName = Convert.ToString(dr["ProName"]),
                        ProOld = Convert.ToString(dr["ProOld"]),
                        ProNew = Convert.ToString(dr["ProNew"]),
                        REMARK = Convert.ToString(dr["REMARK"])
                    };

                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Removes all detail rows for headData.LE_ID from the four detail tables in one
        /// transaction, so either every delete applies or none does. Only LE_ID is read from
        /// headData, which must itself be non-null. A table with no rows for the id deletes nothing
        /// and still succeeds. The op_letter head row is left in place.
        /// </summary>
        public static HcUtility.Comm.DBResult DeleteDetail(MsOpLetter headData)
        {
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConn = db.CreateConnection())
            {
                dbConn.Open();
                DbTransaction dbTran = dbConn.BeginTransaction();
                try
                {
                    DbCommand dbCmd = db.GetSqlStringCommand("delete from op_letter_yard where LE_ID=@LE_ID");
                    db.AddInParameter(dbCmd, "@LE_ID", DbType.String, headData.LE_ID ?? string.Empty);
                    db.ExecuteNonQuery(dbCmd, dbTran);

                    // A fresh command is built for each table, so parameters from the previous
                    // statement do not carry over. Each command runs on the same dbTran.
                    dbCmd = db.GetSqlStringCommand("delete from op_letter_truck where LE_ID=@LE_ID");
                    db.AddInParameter(dbCmd, "@LE_ID", DbType.String, headData.LE_ID ?? string.Empty);
                    db.ExecuteNonQuery(dbCmd, dbTran);

                    dbCmd = db.GetSqlStringCommand("delete from op_letter_sur where LE_ID=@LE_ID");
                    db.AddInParameter(dbCmd, "@LE_ID", DbType.String, headData.LE_ID ?? string.Empty);
                    db.ExecuteNonQuery(dbCmd, dbTran);

                    dbCmd = db.GetSqlStringCommand("delete from op_letter_change where LE_ID=@LE_ID");
                    db.AddInParameter(dbCmd, "@LE_ID", DbType.String, headData.LE_ID ?? string.Empty);
                    db.ExecuteNonQuery(dbCmd, dbTran);

                    // Commit follows all four deletes, so a failure in any of them leaves every
                    // detail table unchanged.
                    dbTran.Commit();
                }
                catch (Exception)
                {
                    // Rolling back here undoes the deletes that already ran earlier in the try
                    // block.
                    dbTran.Rollback();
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
        /// 删除主记录
        /// </summary>
        /// <param name="LE_ID"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult DeletePc(string LE_ID)
        {
            // Deletes only the op_letter head row for LE_ID. Detail rows are removed separately by
            // DeleteDetail. A missing id deletes nothing and still returns Success true.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConn = db.CreateConnection())
            {
                dbConn.Open();
                DbTransaction dbTran = dbConn.BeginTransaction();
                try
                {
                    DbCommand dbCmd = db.GetSqlStringCommand("delete from op_letter where LE_ID=@LE_ID");
                    db.AddInParameter(dbCmd, "@LE_ID", DbType.String, LE_ID ?? string.Empty);
                    db.ExecuteNonQuery(dbCmd, dbTran);

                    dbTran.Commit();
                }
                catch (Exception)
                {
                    dbTran.Rollback();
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
        /// 检查当前委托单是否有费用资料
        /// </summary>
        /// <returns></returns>
        public static bool GetFeeCount(string BSNO)
        {
            // Starts false, so a query that yields no row also reports no fees.
            bool result = false;

            StringBuilder sbSql = new StringBuilder();
            // The count alias is what the reader looks up by name below, so the two must stay in
            // step.
            sbSql.Append("Select count(*) as count ");
            sbSql.Append(" from ch_fee ");
            sbSql.Append(" where BSNO=@BSNO");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = db.GetSqlStringCommand(sbSql.ToString());
            // BSNO is bound as a parameter. A null BSNO is sent as "" and counts only fees stored
            // under an empty BSNO.
            db.AddInParameter(dbCmd, "@BSNO", DbType.String, BSNO ?? string.Empty);
            using (IDataReader dr = db.ExecuteReader(dbCmd))
            {
                while (dr.Read())
                {
                    // COUNT(*) returns exactly one row, so the loop runs once. Any positive count
                    // gives true, for example 3 fee rows give true and 0 gives false.
                    int i = Convert.ToInt32(dr["count"]);
                    if (i > 0)
                    {
                        result = true;
                    }
                       
                }
                dr.Close();
            }

            return result;
        }

    }
}

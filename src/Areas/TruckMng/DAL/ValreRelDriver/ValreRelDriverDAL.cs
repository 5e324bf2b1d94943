/*
 * Reads driver records from tValreRelDriver, limited by a per-user data-range filter, and keeps
 * attachment rows in info_files. GetDataList joins the caller's WHERE text with the predicate from
 * GetRangDAStr, builds one SELECT with enum display-name lookups, and SetData maps each row into a
 * model; GetData keeps only the first row. The attachment writers run their statements inside a
 * SqlHelper transaction, commit or roll back, and call SqlHelper.CloseConnection in finally.
 * GetRangDAStr reads the user's VISIBLERANGE for the 'modTruckCar' authority and turns it into a
 * SQL predicate string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.Web.Script.Serialization;
using WebSqlHelper;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelDriver
{
    /// <summary>
    /// 司机数据访问类
    /// </summary>
    public class ValreRelDriverDAL
    {
        /// <summary>
        /// strCondition is raw SQL predicate text placed after WHERE, and sort goes through
        /// DatasetSort.Getsortstring. RowNumber is always numbered by OrgCode, but the rows
        /// themselves are only ordered when sort yields a non-empty order string.
        /// </summary>
        public static List<Models.ValreRelDriver> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // tb is "" here, so range 3 filters by OrgCode, not UserCode. Example: range "2" and
            // orgcode "ABC" with condition "DrvName like '%x%'" gives "DrvName like '%x%' and
            // UPPER(OrgCode)='ABC'". Range "4", or no authority row, gives "1=2", so nothing is
            // returned. Any other range value gives "", so the caller's condition is used alone.
            string rangstr = GetRangDAStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangstr;
                }
                else
                {
                    strCondition = rangstr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("ROW_NUMBER() OVER (ORDER BY OrgCode) AS RowNumber,OrgCode,DrvCode,DrvName,DrvClass,");
            // Looks up the DrvClass display name in tSysEnumValue for language 0 and this enum
            // type. When nothing matches, the column is NULL, and SetData turns it into "".
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99017 and EnumValueID=tValreRelDriver.DrvClass) as DrvClass_Ref");
            strSql.Append(",JzNo,LzDate,LimitDays,DriverYears,TruckType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99019 and EnumValueID=tValreRelDriver.TruckType) as TruckType_Ref");
            strSql.Append(",Licence,YearCheckDate,NextCheckDate,NoticeDays,Mobile,OffTel,Remark,CertificateNo,Addr,GID");
         
            strSql.Append(" from tValreRelDriver  ");
            // strCondition must be non-null here unless the range predicate has already replaced
            // it, because Trim is called on it directly.
            if (strCondition.Trim() != "")
            {
                strSql.Append(" where "+strCondition);
            }
            string orderstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstr))
            {
                strSql.Append(" order by " + orderstr);
            }

            return SetData(strSql);
        }

        /// <summary>
        /// When no row matches, the caller gets a new empty model rather than null, so an empty
        /// result has to be detected from the model's fields.
        /// </summary>
        public static Models.ValreRelDriver GetData(string condition, string userid, string usercode, string orgcode)
        {
            List<Models.ValreRelDriver> list = GetDataList(condition, userid, usercode, orgcode, null);
            if (list.Count > 0)
                return list[0];
            else
                return new Models.ValreRelDriver();
        }

        /// <summary>
        /// Runs the SQL text exactly as built. Convert.ToString turns DBNull into "", but
        /// Convert.ToDecimal throws InvalidCastException on DBNull, so LimitDays, DriverYears and
        /// NoticeDays must be non-null in every returned row.
        /// </summary>
        private static List<Models.ValreRelDriver> SetData(StringBuilder strSql)
        {
            List<Models.ValreRelDriver> list = new List<Models.ValreRelDriver>();
            // CreateDatabase with no name uses the database configured as the default in
            // Enterprise Library settings.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {

                    Models.ValreRelDriver emp = new Models.ValreRelDriver();

                    emp.RowNumber = Convert.ToString(dataReader["RowNumber"]);
                    emp.GID = Convert.ToString(dataReader["GID"]);
                    emp.OrgCode = Convert.ToString(dataReader["OrgCode"]);
                    emp.DrvCode = Convert.ToString(dataReader["DrvCode"]);
                    emp.DrvName = Convert.ToString(dataReader["DrvName"]);
                    emp.DrvClass = Convert.ToString(dataReader["DrvClass"]);
                    emp.DrvClass_Ref = Convert.ToString(dataReader["DrvClass_Ref"]);
                    emp.JzNo = Convert.ToString(dataReader["JzNo"]);
                    emp.LzDate = Convert.ToString(dataReader["LzDate"]);
                    emp.LimitDays = Convert.ToDecimal(dataReader["LimitDays"]);
                    emp.DriverYears = Convert.ToDecimal(dataReader["DriverYears"]);
                    emp.TruckType = Convert.ToString(dataReader["TruckType"]);
                    emp.TruckType_Ref = Convert.ToString(dataReader["TruckType_Ref"]);
                    emp.Licence = Convert.ToString(dataReader["Licence"]);
                    emp.YearCheckDate = Convert.ToString(dataReader["YearCheckDate"]);
                    emp.NextCheckDate = Convert.ToString(dataReader["NextCheckDate"]);
                    emp.NoticeDays = Convert.ToDecimal(dataReader["NoticeDays"]);
                    emp.Mobile = Convert.ToString(dataReader["Mobile"]);
                    emp.OffTel = Convert.ToString(dataReader["OffTel"]);
                    emp.Remark = Convert.ToString(dataReader["Remark"]);
                    emp.CertificateNo = Convert.ToString(dataReader["CertificateNo"]);
                    emp.Addr = Convert.ToString(dataReader["Addr"]);
                    list.Add(emp);
                }
                dataReader.Close();
            }
            return list;
        }
        #region 上传信息



        /// <summary>
        /// strCondition is raw predicate text. Null or empty selects every attachment row, and a
        /// PID condition narrows the list to one owner.
        /// </summary>
        public static List<Models.MsUpLoadFile> GetUpLoadFileList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,PID,FILENAME,FILETYPE,IMGFILE,UPLOADEMPLY,UPLOADDATE,FILEPATH");
            strSql.Append(" from info_files  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetUpLoadFileData(strSql);
        }

        /// <summary>
        /// The columns are read by name, so every one named here must be in the SELECT list. Dates
        /// come back as strings, in whatever format the provider converts them to.
        /// </summary>
        private static List<Models.MsUpLoadFile> SetUpLoadFileData(StringBuilder strSql)
        {
            List<Models.MsUpLoadFile> list = new List<Models.MsUpLoadFile>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {

                    Models.MsUpLoadFile emp = new Models.MsUpLoadFile();
                    emp.GID = Convert.ToString(dataReader["GID"]);
                    emp.PID = Convert.ToString(dataReader["PID"]);
                    emp.UPLOADEMPLY = Convert.ToString(dataReader["UPLOADEMPLY"]);
                    emp.UPLOADDATE = Convert.ToString(dataReader["UPLOADDATE"]);
                    emp.FILETYPE = Convert.ToString(dataReader["FILETYPE"]);
                    emp.FILENAME = Convert.ToString(dataReader["FILENAME"]);
                    emp.FILEPATH = Convert.ToString(dataReader["FILEPATH"]);
                    list.Add(emp);
                }
                dataReader.Close();
            }
            return list;
        }


        /// <summary>
        /// Reads the whole file at path filename into memory, then writes those bytes to IMGFILE
        /// and the path to FILEPATH on the info_files row whose id is GID. Errors while opening or
        /// reading the file happen before the try block, so they propagate to the caller instead of
        /// setting msg.
        /// </summary>
        public static bool UpdateFileData(HttpRequestBase request, string filename, string GID, out string msg)
        {
            bool isok = false;
            msg = "";
            System.IO.Stream iStream = new System.IO.FileStream(filename, System.IO.FileMode.Open);
            byte[] img = new byte[iStream.Length];
            iStream.Read(img, 0, img.Length);
            iStream.Close();

            // The update runs in its own transaction. It returns true after commit; any SQL error
            // rolls back, returns false, and puts the exception text in msg.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[]{
                        new SqlParameter("@GID",SqlDbType.VarChar), 
                         new SqlParameter("@Image",SqlDbType.Image), 
                          new SqlParameter("@FILEPATH",SqlDbType.VarChar) 
                };

                    parms[0].Value = GID;
                    parms[1].Value = img;
                    parms[2].Value = filename;


                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text,
                        "update info_files set IMGFILE=@Image,FILEPATH=@FILEPATH where GID=@GID", parms);
                    trans.Commit();
                    isok = true;
                }
                catch (Exception ex)
                {
                    isok = false;
                    trans.Rollback();
                    msg = ex.Message;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return isok;
        }

        /// <summary>
        /// 保存附件数据
        /// </summary>
        /// <param name="tempFileEntities">The temp file entities.</param>
        public static int SaveFileList(IList<Models.MsUpLoadFile> tempFileEntities, string tempBSNO)
        {
            // All entities are written in one transaction, so one failing statement rolls back
            // every insert and update in the batch. An empty list commits nothing and returns 1.
            // On any failure, the exception is rethrown after rollback, so a normal return always
            // carries 1.
            int flag = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {

                try
                {
                    // A PID of "*" or "" marks a temporary attachment. It is inserted as a new row
                    // and attached to tempBSNO. Any other PID, including null, only renames an
                    // existing row by GID. Example: entities with PIDs "*" and "B01" give one
                    // insert with PID = tempBSNO and one FILENAME update.
                    foreach (Models.MsUpLoadFile entity in tempFileEntities)
                    {
                        //临时数据，添加文件
                        if (entity.PID == "*" || entity.PID == "")
                        {
                            SqlParameter[] parms = new SqlParameter[]{
                        new SqlParameter("@GID",SqlDbType.VarChar), 
                        new SqlParameter("@PID",SqlDbType.VarChar), 
                        new SqlParameter("@UPLOADEMPLY",SqlDbType.VarChar), 
                        new SqlParameter("@UPLOADDATE",SqlDbType.VarChar), 
                        new SqlParameter("@FILENAME",SqlDbType.VarChar),
                        new SqlParameter("@FILETYPE",SqlDbType.VarChar)
                    };
                            parms[0].Value = entity.GID;
                            parms[1].Value = tempBSNO;
                            parms[2].Value = entity.UPLOADEMPLY;
                            parms[3].Value = entity.UPLOADDATE;
                            parms[4].Value = entity.FILENAME;
                            parms[5].Value = entity.FILETYPE;
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "insert info_files "
                                + "(GID,PID,UPLOADEMPLY,UPLOADDATE,FILENAME,FILETYPE) "
                                + "VALUES(@GID,@PID,@UPLOADEMPLY,@UPLOADDATE,@FILENAME,@FILETYPE) ", parms);
                        }
                        else
                        {
                            SqlParameter[] parms1 = new SqlParameter[]{
                        new SqlParameter("@FILENAME",SqlDbType.VarChar),
                        new SqlParameter("@GID",SqlDbType.VarChar)
                    };
                            parms1[0].Value = entity.FILENAME;
                            parms1[1].Value = entity.GID;
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "update info_files SET FILENAME=@FILENAME where GID=@GID", parms1);
                        }
                    }
                    trans.Commit();
                    flag = 1;
                }
                catch (Exception ex)
                {
                    flag = -1;
                    trans.Rollback();
                    flag = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return flag;
        }


        /// <summary>
        /// 删除情报文件
        /// </summary>
        public static int DeleteUploadFile(string tempGId)
        {
            // Deletes every info_files row whose id is in the comma-separated list tempGId, within
            // one transaction. It returns 1 after commit; after a rollback it rethrows.
            int flag = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder sql = new StringBuilder();
                    List<SqlParameter> parms = new List<SqlParameter>();
                    sql.Append("Delete from info_files where  ");
                    sql.Append(" GId in (");
                    // Each item is trimmed, one pair of surrounding single quotes is removed, and
                    // doubled quotes are collapsed, so both a,b and 'a','b' input forms work.
                    // Example: "'a', 'b''c',,d" yields the ids a, b'c and d.
                    string[] ids = (tempGId ?? "").Split(',');
                    for (int i = 0; i < ids.Length; i++)
                    {
                        string id = ids[i].Trim();
                        if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                        {
                            id = id.Substring(1, id.Length - 2).Replace("''", "'");
                        }
                        // Blank items, such as the one between two adjacent commas, are skipped
                        // and get no parameter.
                        if (id.Length == 0)
                        {
                            continue;
                        }
                        // Names are numbered by how many parameters have been added, so skipped
                        // blanks leave no gaps. The example above builds "GId in
                        // (@GID0,@GID1,@GID2)", and a comma goes only before the second and later
                        // names.
                        string name = "@GID" + parms.Count;
                        SqlParameter p = new SqlParameter(name, SqlDbType.VarChar);
                        p.Value = id;
                        if (parms.Count > 0)
                        {
                            sql.Append(",");
                        }
                        sql.Append(name);
                        parms.Add(p);
                    }
                    sql.Append(")");
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql.ToString(), parms.ToArray());
                    trans.Commit();
                    flag = 1;
                }
                catch (Exception ex)
                {
                    flag = -1;
                    trans.Rollback();
                    flag = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return flag;
        }
        #endregion

        #region 数据权限
        /// <summary>
        /// 获得数据权限字符串
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // The returned predicate starts with a space, or is "" or "1=2", so callers can append
            // it directly after " and " or use it as a whole condition.
            string strDataRang = "";
           
            StringBuilder strSql_Data = new StringBuilder();
            strSql_Data.Append("SELECT ");
            strSql_Data.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql_Data.Append("  from VW_User_Authority ");
            // Only the user's non-deleted authority row named 'modTruckCar' is read, so
            // permissions for other modules have no effect here.
            strSql_Data.Append("  where [NAME]='modTruckCar' and USERID=@USERID and ISDELETE=0");
            // Defaulting both ranges to "4" means a user with no matching row gets the deny-all
            // predicate "1=2".
            string visiblerange = "4"; string operaterange = "4";
            Database db1 = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db1.GetSqlStringCommand(strSql_Data.ToString());
            // A null userid is sent as DBNull. USERID=NULL matches no row, so the defaults stay at
            // "4".
            db1.AddInParameter(cmd, "@USERID", DbType.String, (object)userid ?? DBNull.Value);
            using (IDataReader dataReader = db1.ExecuteReader(cmd))
            {
                // Only the first row is used, and break skips the rest. The query has no ORDER BY,
                // so if a user has several rows, which one wins is not fixed.
                while (dataReader.Read())
                {
                    visiblerange = Convert.ToString(dataReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dataReader["OPERATERANGE"]);
                    break;
                }
                dataReader.Close();
            }

            // Range values map as follows: "4" denies all rows; "3" filters by UserCode for the
            // "index" view and by OrgCode otherwise; "2" and "1" both filter by OrgCode; any other
            // value returns "" and adds no restriction.
            if (visiblerange=="4")
            {
                strDataRang = "1=2";
            }
            else if (visiblerange=="3")
            {
                if (tb == "index")//司机索引
                {
                    strDataRang = " UserCode='" + SqlQuote(usercode) + "'";
                }
                else//司机编辑，2级权限以上可编辑
                {
                    // The column is upper-cased but orgcode is not, so rows match only when the
                    // caller passes orgcode already in upper case.
                    strDataRang = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")
            {
                strDataRang = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            else if (visiblerange == "1")
            {
                strDataRang = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            return strDataRang;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. Null stays null, and string concatenation treats null as empty,
        /// so a null orgcode gives " UPPER(OrgCode)=''".
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}

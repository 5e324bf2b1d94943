/*
 * Reads, saves and soft-deletes rows of the company table. The read methods build SELECT text that
 * always skips rows flagged ISDELETED, append a SQL condition from the caller and, for the two
 * list methods, a permission clause from GetRangDAStr. They then pass the text to SetData or
 * SetNoPicData, which map each row into an MsCompanysEntity; SetData also writes any LOGO bytes to
 * a file through getLOGO. Save inserts or updates one entity inside a SqlHelper transaction, and
 * setLog writes one sys_log row. Delete refuses while bank, department or settlement rows still
 * point at the company, and otherwise only sets ISDELETED.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsCompanys;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;
using HcUtility.Comm;
using System.IO;

namespace CalbeRo.MvcShipping.DAL.MsCompanysDAL
{
    /// <summary>
    ///存取组织数据
    /// </summary>
    public class MsCompanysDAL
    {
        /// <summary>
        /// 获取企业
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<MsCompanysEntity> GetDataList(string strPath, string strPhotoPath, string strCondition, string userid, string usercode,
            string companyid, string sort = null)
        {

            //判断权限
            string strrangda = GetRangDAStr("index", userid, usercode, companyid);
            // An empty permission clause adds no restriction, so the caller's condition is used
            // unchanged. GetRangDAStr returns empty only for a VISIBLERANGE value outside its
            // known cases.
            if (!string.IsNullOrEmpty(strrangda))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The caller's condition is wrapped in parentheses so that an OR inside it
                    // cannot get around the permission clause. Example: NAME='A' or NAME='B'
                    // combined with GID='x' gives (NAME='A' or NAME='B') and GID='x'. Without the
                    // brackets, AND binds first and every NAME='A' row would pass whatever its
                    // GID.
                    strCondition = "(" + strCondition + ") and " + strrangda;
                }
                else
                {
                    // With no condition from the caller, the permission clause alone becomes the
                    // filter. For ranges that yield 1<0, the query then returns no rows at all.
                    strCondition = strrangda;
                }
            }
            StringBuilder sb = new StringBuilder();
            // MODIFIEDUSERNAME is a correlated subquery that takes the SHOWNAME of the user whose
            // gid equals the row's MODIFIEDUSER. The top 1 keeps it to a single value. It is NULL
            // when no user matches, and SetData turns that into an empty string.
            sb.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[company].MODIFIEDUSER) FROM [company] ");
            // Soft-deleted rows are always left out, and a NULL ISDELETED counts as not deleted.
            // Disabled rows are still returned by this method, unlike GetDataListStr.
            sb.Append(" where (ISDELETED=0 or ISDELETED is null) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is raw SQL appended after "and". It must therefore be a complete
                // boolean expression over company columns, already combined with the permission
                // clause above.
                sb.Append(" and " + strCondition);
            }

            // DatasetSort.Getsortstring turns the sort argument into an order-by list. When it
            // returns empty, the fallback order below applies.
            string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                sb.Append(" order by " + strsort);
            }
            else
            {
                // Default order is by code, then by name, so rows with equal CODENAME come out in
                // NAME order.
                sb.Append(" order by [CODENAME],[NAME]");
            }

            // SetData runs the query and also writes a logo file for each row that has one. This
            // call therefore touches the file system as well as the database.
            return MsCompanysDAL.SetData(strPath, strPhotoPath, sb.ToString());
        }

        /// <summary>
        /// 获取企业
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetDataListStr(string strCondition, string userid, string usercode,
            string companyid, string sort = null)
        {

            //判断权限
            string strrangda = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strrangda))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Same bracketing as in GetDataList, so both methods apply identical
                    // permission filtering to the caller's condition.
                    strCondition = "(" + strCondition + ") and " + strrangda;
                }
                else
                {
                    strCondition = strrangda;
                }
            }
            StringBuilder sb = new StringBuilder();
            // Unlike GetDataList, this text also drops disabled rows, those with ISDISABLE set. A
            // NULL ISDISABLE counts as enabled.
            sb.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[company].MODIFIEDUSER) FROM [company] where (ISDELETED=0 or ISDELETED is null) and (ISDISABLE=0 or ISDISABLE is null)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }

            string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                // Same sort handling as GetDataList, so both produce the same ordering for the
                // same sort argument.
                sb.Append(" order by " + strsort);
            }
            else
            {
                sb.Append(" order by [CODENAME],[NAME]");
            }

            // Only the SQL text is returned and nothing is executed here. The caller runs it
            // itself, so no entity mapping and no logo file writing happen on this path.
            return sb.ToString();
        }


        /// <summary>
        /// 获取单一企业
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static MsCompanysEntity GetData(string strPath, string strPhotoPath, string strCondition)
        {
            StringBuilder sb = new StringBuilder();
            // No permission clause is added here, and disabled rows are kept. Only the soft-delete
            // filter and the caller's condition narrow the result.
            sb.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[company].MODIFIEDUSER) FROM [company] where (ISDELETED=0 or ISDELETED is null) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }

            // The full mapping runs for every matching row, including the logo file write, even
            // though only the first row is kept.
            List<MsCompanysEntity> lstMs = MsCompanysDAL.SetData(strPath, strPhotoPath, sb.ToString());
            if (lstMs.Count > 0)
            {
                // Without an order by, which row comes first when the condition matches several is
                // up to the server.
                return lstMs[0];
            }
            else
            {
                // A miss returns a new empty entity, never null. Callers tell a miss from a hit by
                // checking a field such as GID.
                return new MsCompanysEntity();
            }
        }

        /// <summary>
        /// 获取企业
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        //仅用于企业复制
        public static List<MsCompanysEntity> GetNoPicDataList(string strCondition)
        {
            StringBuilder sb = new StringBuilder();
            // No permission clause and no custom sort are applied here. Disabled rows are
            // included, unlike GetNoPicData.
            sb.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[company].MODIFIEDUSER) FROM [company] ");
            sb.Append(" where (ISDELETED=0 or ISDELETED is null) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }
            sb.Append(" order by [CODENAME],[NAME]");
            // SetNoPicData maps the rows without the logo, so no file is written. It also fills
            // DBNAME, which SetData does not read.
            return SetNoPicData(sb.ToString());
        }

        /// <summary>
        /// 获取单一企业
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        //仅用于企业复制
        public static MsCompanysEntity GetNoPicData(string strCondition)
        {
            StringBuilder sb = new StringBuilder();
            // This single-row read also drops disabled rows, while GetNoPicDataList keeps them.
            sb.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=[company].MODIFIEDUSER) FROM [company] where (ISDELETED=0 or ISDELETED is null) and (ISDISABLE=0 or ISDISABLE is null)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }

            // Same first-row rule as GetData: the first row returned is used, and a miss gives an
            // empty entity rather than null.
            List<MsCompanysEntity> lstMs = MsCompanysDAL.SetNoPicData(sb.ToString());
            if (lstMs.Count > 0)
            {
                return lstMs[0];
            }
            else
            {
                return new MsCompanysEntity();
            }
        }

        /// <summary>
        /// 返回序列
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCompanysEntity> SetData(string strPath, string strPhotoPath, string strSql)
        {
            List<MsCompanysEntity> lstdata = new List<MsCompanysEntity>();
            // CreateDatabase with no name uses the default database configured for the Enterprise
            // Library data block. Every read in this class goes to that database.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader when the loop ends or throws, which also happens
            // if a logo file write fails partway through.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCompanysEntity en = new MsCompanysEntity();
                    // Columns are read by name, so the query must return every column used below,
                    // or the indexer throws. A NULL column arrives as DBNull.Value, which
                    // Convert.ToString turns into an empty string, so each string property ends up
                    // non-null.
                    en.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    en.CODENAME = dr["CODENAME"] == null ? "" : Convert.ToString(dr["CODENAME"]);
                    en.NAME = dr["NAME"] == null ? "" : Convert.ToString(dr["NAME"]);
                    en.FULLNAME = dr["FULLNAME"] == null ? "" : Convert.ToString(dr["FULLNAME"]);
                    en.ENNAME = dr["ENNAME"] == null ? "" : Convert.ToString(dr["ENNAME"]);
                    en.ADDRESS = dr["ADDRESS"] == null ? "" : Convert.ToString(dr["ADDRESS"]);
                    en.ENADDRESS = dr["ENADDRESS"] == null ? "" : Convert.ToString(dr["ENADDRESS"]);
                    en.POSTCODE = dr["POSTCODE"] == null ? "" : Convert.ToString(dr["POSTCODE"]);
                    en.OFFICEPHONE = dr["OFFICEPHONE"] == null ? "" : Convert.ToString(dr["OFFICEPHONE"]);
                    en.FAX = dr["FAX"] == null ? "" : Convert.ToString(dr["FAX"]);
                    en.EMAIL = dr["EMAIL"] == null ? "" : Convert.ToString(dr["EMAIL"]);
                    en.WEBSITEURL = dr["WEBSITEURL"] == null ? "" : Convert.ToString(dr["WEBSITEURL"]);
                    en.LICENSECODE = dr["LICENSECODE"] == null ? "" : Convert.ToString(dr["LICENSECODE"]);
                    en.TAXCODE = dr["TAXCODE"] == null ? "" : Convert.ToString(dr["TAXCODE"]);
                    en.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    // Dates are set only when the column is not NULL. Otherwise the property keeps
                    // the value the new entity starts with.
                    if (dr["CREATETIME"] != DBNull.Value)
                        en.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    en.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != DBNull.Value)
                        en.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);

                    // A NULL flag reads as false. This matches the where clauses, which treat a
                    // NULL ISDELETED or ISDISABLE as not deleted and enabled.
                    en.ISDELETED = (dr["ISDELETED"] == null || dr["ISDELETED"] == DBNull.Value) ? false : Convert.ToBoolean(dr["ISDELETED"]);
                    en.ISDISABLE = (dr["ISDISABLE"] == null || dr["ISDISABLE"] == DBNull.Value) ? false : Convert.ToBoolean(dr["ISDISABLE"]);

                    en.PARENTID = dr["PARENTID"] == null ? "" : Convert.ToString(dr["PARENTID"]);
                    en.BILLRISES = dr["BILLRISES"] == null ? "" : Convert.ToString(dr["BILLRISES"]);
                    en.CHEQUEPAYABLE = dr["CHEQUEPAYABLE"] == null ? "" : Convert.ToString(dr["CHEQUEPAYABLE"]);

                    en.PRTHEADXML1 = dr["PRTHEADXML1"] == null ? "" : Convert.ToString(dr["PRTHEADXML1"]);
                    en.PRTHEADXML2 = dr["PRTHEADXML2"] == null ? "" : Convert.ToString(dr["PRTHEADXML2"]);
                    en.PRTHEADXML3 = dr["PRTHEADXML3"] == null ? "" : Convert.ToString(dr["PRTHEADXML3"]);
                    en.PRTHEADXML4 = dr["PRTHEADXML4"] == null ? "" : Convert.ToString(dr["PRTHEADXML4"]);
                    en.PRTHEADXML5 = dr["PRTHEADXML5"] == null ? "" : Convert.ToString(dr["PRTHEADXML5"]);

                    en.BANKSHEAD = dr["BANKSHEAD"] == null ? "" : Convert.ToString(dr["BANKSHEAD"]);

                    en.GPSUser = dr["GPSUser"] == null ? "" : Convert.ToString(dr["GPSUser"]);
                    // GPSUser and GPSPassWord are copied as stored, in the same way as the other
                    // string columns.
                    en.GPSPassWord = dr["GPSPassWord"] == null ? "" : Convert.ToString(dr["GPSPassWord"]);
                    en.ORGANIZATIONCODE = dr["ORGANIZATIONCODE"] == null ? "" : Convert.ToString(dr["ORGANIZATIONCODE"]);

                    // This is the alias computed by the subquery in the SELECT, not a column of
                    // company. It is empty when no user matches MODIFIEDUSER.
                    en.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);

                    // LOGO is reset to null first, so a NULL column leaves no image. Otherwise the
                    // cast requires the column to hold binary data, or it throws
                    // InvalidCastException.
                    en.LOGO = null;
                    if (dr["LOGO"] != DBNull.Value)                     
                    {
                        en.LOGO= (byte[])dr["LOGO"];
                    }
                    // getLOGO receives the row's bytes and GID. When there is a logo it writes a
                    // file and returns a path specific to this GID; when there is none, LOGOURL
                    // stays the unchanged template path.
                    en.LOGOURL = getLOGO(en.LOGO, en.GID, strPath, strPhotoPath);
                    lstdata.Add(en);
                }
                dr.Close();
            }
            // When no row matches, an empty list is returned, never null.
            return lstdata;
        }

        /// <summary>
        /// 返回序列,不返回logo
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        //仅用于企业复制
        private static List<MsCompanysEntity> SetNoPicData(string strSql)
        {
            List<MsCompanysEntity> lstdata = new List<MsCompanysEntity>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCompanysEntity en = new MsCompanysEntity();
                    // Maps the same columns as SetData except LOGO and LOGOURL, so entities read
                    // this way carry no image and no file is written.
                    en.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    en.CODENAME = dr["CODENAME"] == null ? "" : Convert.ToString(dr["CODENAME"]);
                    en.NAME = dr["NAME"] == null ? "" : Convert.ToString(dr["NAME"]);
                    en.FULLNAME = dr["FULLNAME"] == null ? "" : Convert.ToString(dr["FULLNAME"]);
                    en.ENNAME = dr["ENNAME"] == null ? "" : Convert.ToString(dr["ENNAME"]);
                    en.ADDRESS = dr["ADDRESS"] == null ? "" : Convert.ToString(dr["ADDRESS"]);
                    en.ENADDRESS = dr["ENADDRESS"] == null ? "" : Convert.ToString(dr["ENADDRESS"]);
                    en.POSTCODE = dr["POSTCODE"] == null ? "" : Convert.ToString(dr["POSTCODE"]);
                    en.OFFICEPHONE = dr["OFFICEPHONE"] == null ? "" : Convert.ToString(dr["OFFICEPHONE"]);
                    en.FAX = dr["FAX"] == null ? "" : Convert.ToString(dr["FAX"]);
                    en.EMAIL = dr["EMAIL"] == null ? "" : Convert.ToString(dr["EMAIL"]);
                    en.WEBSITEURL = dr["WEBSITEURL"] == null ? "" : Convert.ToString(dr["WEBSITEURL"]);
                    en.LICENSECODE = dr["LICENSECODE"] == null ? "" : Convert.ToString(dr["LICENSECODE"]);
                    en.TAXCODE = dr["TAXCODE"] == null ? "" : Convert.ToString(dr["TAXCODE"]);
                    en.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    if (dr["CREATETIME"] != DBNull.Value)
                        en.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    en.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != DBNull.Value)
                        en.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);

                    en.ISDELETED = (dr["ISDELETED"] == null || dr["ISDELETED"] == DBNull.Value) ? false : Convert.ToBoolean(dr["ISDELETED"]);
                    en.ISDISABLE = (dr["ISDISABLE"] == null || dr["ISDISABLE"] == DBNull.Value) ? false : Convert.ToBoolean(dr["ISDISABLE"]);

                    en.PARENTID = dr["PARENTID"] == null ? "" : Convert.ToString(dr["PARENTID"]);
                    en.BILLRISES = dr["BILLRISES"] == null ? "" : Convert.ToString(dr["BILLRISES"]);
                    en.CHEQUEPAYABLE = dr["CHEQUEPAYABLE"] == null ? "" : Convert.ToString(dr["CHEQUEPAYABLE"]);

                    en.PRTHEADXML1 = dr["PRTHEADXML1"] == null ? "" : Convert.ToString(dr["PRTHEADXML1"]);
                    en.PRTHEADXML2 = dr["PRTHEADXML2"] == null ? "" : Convert.ToString(dr["PRTHEADXML2"]);
                    en.PRTHEADXML3 = dr["PRTHEADXML3"] == null ? "" : Convert.ToString(dr["PRTHEADXML3"]);
                    en.PRTHEADXML4 = dr["PRTHEADXML4"] == null ? "" : Convert.ToString(dr["PRTHEADXML4"]);
                    en.PRTHEADXML5 = dr["PRTHEADXML5"] == null ? "" : Convert.ToString(dr["PRTHEADXML5"]);

                    en.BANKSHEAD = dr["BANKSHEAD"] == null ? "" : Convert.ToString(dr["BANKSHEAD"]);

                    en.GPSUser = dr["GPSUser"] == null ? "" : Convert.ToString(dr["GPSUser"]);
                    en.GPSPassWord = dr["GPSPassWord"] == null ? "" : Convert.ToString(dr["GPSPassWord"]);
                    en.ORGANIZATIONCODE = dr["ORGANIZATIONCODE"] == null ? "" : Convert.ToString(dr["ORGANIZATIONCODE"]);

                    en.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);

                    // DBNAME has no null check. Convert.ToString still gives an empty string for
                    // NULL, but the company table must have a DBNAME column or the indexer throws.
                    en.DBNAME = Convert.ToString(dr["DBNAME"]);
                    lstdata.Add(en);
                }
                dr.Close();
            }
            return lstdata;
        }

        /// <summary>
        /// 获取企业Logo图像信息
        /// </summary>
        /// <param name="gid"></param>
        /// <param name="strPath"></param>
        /// <param name="strPhotoPath"></param>
        /// <returns></returns>
        protected static string getLOGO(byte[] photo, string sGID, string strPath, string strPhotoPath)
        {
            // A blank GID skips both the rename and the write, so the template path is returned as
            // given. sGID must not be null; SetData always passes a string.
            if (sGID.Trim() != "")
            {
                if (photo != null)
                {
                    // Every "noImage" in both paths is replaced by the trimmed GID, so each
                    // company gets its own file. Example: strPath /logo/noImage.jpg with GID 7F2
                    // becomes /logo/7F2.jpg, and strPhotoPath is rewritten the same way. Both
                    // templates must contain the placeholder, or all companies would share one
                    // file.
                    strPath = strPath.Replace("noImage", sGID.Trim());
                    strPhotoPath = strPhotoPath.Replace("noImage", sGID.Trim());

                    // FileMode.Create overwrites an existing file of that name, so each read
                    // refreshes the logo from the database. The target directory must exist, or
                    // File.Open throws, and the exception escapes out of SetData.
                    using (BinaryWriter bw = new BinaryWriter(System.IO.File.Open(strPhotoPath, FileMode.Create)))
                    {
                        bw.Write(photo);
                        bw.Close();
                    }
                }
            }
            // strPath is returned and becomes LOGOURL. strPhotoPath is only the file location that
            // was written.
            return strPath;
        }

        #region 对数据权限的判断

        /// <summary>
        /// 按照用户数据权限获取企业数据
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // The result is a SQL fragment, starting with a space, that callers append after
            // "and". An empty string means callers add nothing.
            string strResult = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" VISIBLERANGE,OPERATERANGE");
            sb.Append(" from VW_User_Authority");
            // The view is filtered to the modCompanys entry and to non-deleted rights for this
            // USERID.
            sb.Append(" where [NAME]='modCompanys' and USERID=@USERID and ISDELETE=0");

            // Both ranges default to "4", so a user without a matching row falls into the same
            // branch as value 4. OPERATERANGE is read but does not affect the result.
            string strviebi = "4";
            string strcaobi = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            // USERID is sent as a parameter. A null userid is sent as an empty string, which
            // normally matches no row and so keeps the default of "4".
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    strviebi = Convert.ToString(dr["VISIBLERANGE"]);
                    strcaobi = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first row is read. If several rows match, the rest are ignored, and
                    // which one wins depends on the order the server returns.
                    break;
                }
                dr.Close();
            }

            if (strviebi == "4")
            {
                // Values 4, 3 and 2 all give 1<0, a condition false for every row, so list queries
                // under these ranges return nothing.
                strResult = " 1<0";
            }
            else if (strviebi == "3")
            {
                strResult = " 1<0";
            }
            else if (strviebi == "2")
            {
                strResult = " 1<0";
            }
            else if (strviebi == "1")
            {
                // Value 1 limits results to the caller's own company row. Single quotes are
                // doubled so the id stays inside the literal, for example a'b becomes GID='a''b'.
                // A null companyid gives GID='', which matches no company with a non-empty GID.
                strResult = " GID='" + (companyid ?? "").Replace("'", "''") + "'";
            }
            else if (strviebi == "0")
            {
                // Value 0 gives an always-true clause, so every non-deleted company is visible.
                strResult = " 1=1 ";
            }
            // Any other value, including an empty VISIBLERANGE from a NULL column, leaves
            // strResult empty. The list methods then add no permission clause.
            return strResult;
        }

        #endregion

        /// <summary>
        /// 保存企业日志
        /// </summary>
        /// <param name="modeldata"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public static DBResult setLog(MsCompanysEntity modeldata, string strUserID)
        {
            DBResult dbResult = new DBResult();
            // A null entity returns a failure result at once, without opening a transaction.
            if (modeldata == null)
            {
                dbResult.Success = false;
                dbResult.Message = "没有输入任何需要修改的数据";
                return dbResult;
            }

            Database db = DatabaseFactory.CreateDatabase();

            // The transaction comes from SqlHelper's local-transaction connection string, not from
            // the Enterprise Library db object. The insert below runs on that transaction's
            // connection.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder sbol = new StringBuilder();
                    // NAME and LOGTYPE are fixed literal texts written into every log row. Only
                    // the content and the user are parameters.
                    sbol.Append("insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values(");
                    sbol.Append("'删除信息'");
                    sbol.Append(",'更新操作'");
                    sbol.Append(",@LOGCONTENT");
                    sbol.Append(",@CREATEUSER)");

                    // The content is the company NAME followed by a fixed suffix. A null NAME
                    // concatenates as empty, so only the suffix is logged.
                    SqlParameter[] logParams = new SqlParameter[]{
                        new SqlParameter("@LOGCONTENT", modeldata.NAME + " 添加删除标志"),
                        new SqlParameter("@CREATEUSER", strUserID ?? "")
                    };

                    int intR = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sbol.ToString(), logParams);

                    // Commit happens only after the insert succeeds. Any exception rolls back and
                    // returns a generic message, and the exception detail is discarded.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "操作出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            // Success is reported only after a commit, since the catch returns early on any
            // failure.
            dbResult.Success = true;
            dbResult.Message = "操作数据成功";

            return dbResult;
        }

        /// <summary>
        /// 企业维护保存   返回数据：主键
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult Save(MsCompanysEntity headData)
        {
            // The result carries only Success and Message. No key is generated here, so
            // headData.GID must already hold the new or existing key.
            DBResult dbResult = new DBResult();

            // Every statement runs on this one transaction, so an insert or update either applies
            // fully or is rolled back in the catch.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //判断保存操作
                    if (headData.DbOperationType == DbOperationType.Add)
                    {
                        #region 新增

                        // The logo decides which insert runs. Without bytes, LOGO is left out of
                        // the column list, so the new row gets whatever default the column has.
                        if (headData.LOGO == null)
                        {

                            // The order of this array fixes the indexes used in the assignments
                            // below. Binding to the SQL is by name, so each Value must go to the
                            // index holding that name. Strings longer than a declared VarChar size
                            // are cut to that size when sent; for example, a seven-character
                            // CODENAME arrives as six.
                            SqlParameter[] sqlParams = new SqlParameter[]{
                                new SqlParameter("@GID", SqlDbType.VarChar,36),
                                new SqlParameter("@FAX", SqlDbType.VarChar, 50),
                                new SqlParameter("@EMAIL", SqlDbType.VarChar, 100),
                                new SqlParameter("@WEBSITEURL", SqlDbType.VarChar, 150),
                                new SqlParameter("@LICENSECODE", SqlDbType.VarChar, 30),
                                new SqlParameter("@TAXCODE", SqlDbType.VarChar, 30),
                                new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
                                new SqlParameter("@CREATETIME", SqlDbType.DateTime),
                                new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
                                new SqlParameter("@MODIFIEDTIME", SqlDbType.DateTime),
                                new SqlParameter("@CODENAME", SqlDbType.VarChar,6),
                                new SqlParameter("@ISDELETED", SqlDbType.Bit,1),
                                new SqlParameter("@ISDISABLE", SqlDbType.Bit,1),
                                new SqlParameter("@PARENTID", SqlDbType.VarChar,36),
                                new SqlParameter("@BILLRISES", SqlDbType.VarChar, 60),
                                new SqlParameter("@CHEQUEPAYABLE", SqlDbType.VarChar, 60),

                                new SqlParameter("@PRTHEADXML1", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML2", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML3", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML4", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML5", SqlDbType.VarChar, 1024),
                                new SqlParameter("@NAME", SqlDbType.VarChar, 150),
                                new SqlParameter("@BANKSHEAD", SqlDbType.VarChar, 3),
                                new SqlParameter("@GPSUser", SqlDbType.VarChar, 20),
                                new SqlParameter("@GPSPassWord", SqlDbType.VarChar, 20),

                                new SqlParameter("@FULLNAME", SqlDbType.VarChar, 150),
                                new SqlParameter("@ENNAME", SqlDbType.VarChar, 150),
                                new SqlParameter("@ADDRESS", SqlDbType.VarChar, 100),
                                new SqlParameter("@ENADDRESS", SqlDbType.VarChar, 100),
                                new SqlParameter("@POSTCODE", SqlDbType.VarChar, 50),
                                new SqlParameter("@OFFICEPHONE", SqlDbType.VarChar, 50),
                                new SqlParameter("@ORGANIZATIONCODE", SqlDbType.VarChar, 50)
                                
                        };
                            // The insert writes CREATEUSER, CREATETIME, ISDELETED, PARENTID,
                            // GPSUser and GPSPassWord. The update branches never change these
                            // columns afterwards.
                            sqlParams[0].Value = headData.GID;
                            sqlParams[1].Value = headData.FAX;
                            sqlParams[2].Value = headData.EMAIL;
                            sqlParams[3].Value = headData.WEBSITEURL;
                            sqlParams[4].Value = headData.LICENSECODE;
                            sqlParams[5].Value = headData.TAXCODE;
                            sqlParams[6].Value = headData.CREATEUSER;
                            sqlParams[7].Value = headData.CREATETIME;
                            sqlParams[8].Value = headData.MODIFIEDUSER;
                            sqlParams[9].Value = headData.MODIFIEDTIME;
                            sqlParams[10].Value = headData.CODENAME;
                            sqlParams[11].Value = headData.ISDELETED;
                            sqlParams[12].Value = headData.ISDISABLE;
                            sqlParams[13].Value = headData.PARENTID;
                            sqlParams[14].Value = headData.BILLRISES;
                            sqlParams[15].Value = headData.CHEQUEPAYABLE;

                            sqlParams[16].Value = headData.PRTHEADXML1;
                            sqlParams[17].Value = headData.PRTHEADXML2;
                            sqlParams[18].Value = headData.PRTHEADXML3;
                            sqlParams[19].Value = headData.PRTHEADXML4;
                            sqlParams[20].Value = headData.PRTHEADXML5;
                            sqlParams[21].Value = headData.NAME;
                            sqlParams[22].Value = headData.BANKSHEAD;
                            sqlParams[23].Value = headData.GPSUser;
                            sqlParams[24].Value = headData.GPSPassWord;

                            sqlParams[25].Value = headData.FULLNAME;
                            sqlParams[26].Value = headData.ENNAME;
                            sqlParams[27].Value = headData.ADDRESS;
                            sqlParams[28].Value = headData.ENADDRESS;
                            sqlParams[29].Value = headData.POSTCODE;
                            sqlParams[30].Value = headData.OFFICEPHONE;
                            sqlParams[31].Value = headData.ORGANIZATIONCODE;

                            string strAdd = "insert into company(GID,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,CODENAME,ISDELETED,ISDISABLE,PARENTID,BILLRISES,CHEQUEPAYABLE,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,NAME,BANKSHEAD,GPSUser,GPSPassWord,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,ORGANIZATIONCODE) values (@GID,@FAX,@EMAIL,@WEBSITEURL,@LICENSECODE,@TAXCODE,@CREATEUSER,@CREATETIME,@MODIFIEDUSER,@MODIFIEDTIME,@CODENAME,@ISDELETED,@ISDISABLE,@PARENTID,@BILLRISES,@CHEQUEPAYABLE,@PRTHEADXML1,@PRTHEADXML2,@PRTHEADXML3,@PRTHEADXML4,@PRTHEADXML5,@NAME,@BANKSHEAD,@GPSUser,@GPSPassWord,@FULLNAME,@ENNAME,@ADDRESS,@ENADDRESS,@POSTCODE,@OFFICEPHONE,@ORGANIZATIONCODE)";

                            // The row count is not checked. Success depends only on no exception
                            // being thrown before the commit.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strAdd, sqlParams);
                        }
                        else
                        {

                            // Same as the insert above, plus @LOGO at index 6. This shifts every
                            // later index up by one compared with the no-logo array.
                            SqlParameter[] sqlParams = new SqlParameter[]{
                                new SqlParameter("@GID", SqlDbType.VarChar,36),
                                new SqlParameter("@FAX", SqlDbType.VarChar, 50),
                                new SqlParameter("@EMAIL", SqlDbType.VarChar, 100),
                                new SqlParameter("@WEBSITEURL", SqlDbType.VarChar, 150),
                                new SqlParameter("@LICENSECODE", SqlDbType.VarChar, 30),
                                new SqlParameter("@TAXCODE", SqlDbType.VarChar, 30),
                                new SqlParameter("@LOGO", SqlDbType.Image),
                                new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
                                new SqlParameter("@CREATETIME", SqlDbType.DateTime),
                                new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
                                new SqlParameter("@MODIFIEDTIME", SqlDbType.DateTime),
                                new SqlParameter("@CODENAME", SqlDbType.VarChar,6),
                                new SqlParameter("@ISDELETED", SqlDbType.Bit,1),
                                new SqlParameter("@ISDISABLE", SqlDbType.Bit,1),
                                new SqlParameter("@PARENTID", SqlDbType.VarChar,36),
                                new SqlParameter("@BILLRISES", SqlDbType.VarChar, 60),
                                new SqlParameter("@CHEQUEPAYABLE", SqlDbType.VarChar, 60),

                                new SqlParameter("@PRTHEADXML1", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML2", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML3", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML4", SqlDbType.VarChar, 1024),
                                new SqlParameter("@PRTHEADXML5", SqlDbType.VarChar, 1024),
                                new SqlParameter("@NAME", SqlDbType.VarChar, 150),
                                new SqlParameter("@BANKSHEAD", SqlDbType.VarChar, 3),
                                new SqlParameter("@GPSUser", SqlDbType.VarChar, 20),
                                new SqlParameter("@GPSPassWord", SqlDbType.VarChar, 20),

                                new SqlParameter("@FULLNAME", SqlDbType.VarChar, 150),
                                new SqlParameter("@ENNAME", SqlDbType.VarChar, 150),
                                new SqlParameter("@ADDRESS", SqlDbType.VarChar, 100),
                                new SqlParameter("@ENADDRESS", SqlDbType.VarChar, 100),
                                new SqlParameter("@POSTCODE", SqlDbType.VarChar, 50),
                                new SqlParameter("@OFFICEPHONE", SqlDbType.VarChar, 50),
                                new SqlParameter("@ORGANIZATIONCODE", SqlDbType.VarChar, 50)
                        };
                            sqlParams[0].Value = headData.GID;
                            sqlParams[1].Value = headData.FAX;
                            sqlParams[2].Value = headData.EMAIL;
                            sqlParams[3].Value = headData.WEBSITEURL;
                            sqlParams[4].Value = headData.LICENSECODE;
                            sqlParams[5].Value = headData.TAXCODE;
                            // The byte array is sent whole as an Image parameter, and SetData
                            // later reads it back as byte[].
                            sqlParams[6].Value = headData.LOGO;
                            sqlParams[7].Value = headData.CREATEUSER;
                            sqlParams[8].Value = headData.CREATETIME;
                            sqlParams[9].Value = headData.MODIFIEDUSER;
                            sqlParams[10].Value = headData.MODIFIEDTIME;
                            sqlParams[11].Value = headData.CODENAME;
                            sqlParams[12].Value = headData.ISDELETED;
                            sqlParams[13].Value = headData.ISDISABLE;
                            sqlParams[14].Value = headData.PARENTID;
                            sqlParams[15].Value = headData.BILLRISES;
                            sqlParams[16].Value = headData.CHEQUEPAYABLE;

                            sqlParams[17].Value = headData.PRTHEADXML1;
                            sqlParams[18].Value = headData.PRTHEADXML2;
                            sqlParams[19].Value = headData.PRTHEADXML3;
                            sqlParams[20].Value = headData.PRTHEADXML4;
                            sqlParams[21].Value = headData.PRTHEADXML5;
                            sqlParams[22].Value = headData.NAME;
                            sqlParams[23].Value = headData.BANKSHEAD;
                            sqlParams[24].Value = headData.GPSUser;
                            sqlParams[25].Value = headData.GPSPassWord;
                            sqlParams[26].Value = headData.FULLNAME;
                            sqlParams[27].Value = headData.ENNAME;
                            sqlParams[28].Value = headData.ADDRESS;
                            sqlParams[29].Value = headData.ENADDRESS;
                            sqlParams[30].Value = headData.POSTCODE;
                            sqlParams[31].Value = headData.OFFICEPHONE;
                            sqlParams[32].Value = headData.ORGANIZATIONCODE;

                            string strAdd = "insert into company(GID,FAX,EMAIL,WEBSITEURL,LICENSECODE,TAXCODE,LOGO,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,CODENAME,ISDELETED,ISDISABLE,PARENTID,BILLRISES,CHEQUEPAYABLE,PRTHEADXML1,PRTHEADXML2,PRTHEADXML3,PRTHEADXML4,PRTHEADXML5,NAME,BANKSHEAD,GPSUser,GPSPassWord,FULLNAME,ENNAME,ADDRESS,ENADDRESS,POSTCODE,OFFICEPHONE,ORGANIZATIONCODE) values (@GID,@FAX,@EMAIL,@WEBSITEURL,@LICENSECODE,@TAXCODE,@LOGO,@CREATEUSER,@CREATETIME,@MODIFIEDUSER,@MODIFIEDTIME,@CODENAME,@ISDELETED,@ISDISABLE,@PARENTID,@BILLRISES,@CHEQUEPAYABLE,@PRTHEADXML1,@PRTHEADXML2,@PRTHEADXML3,@PRTHEADXML4,@PRTHEADXML5,@NAME,@BANKSHEAD,@GPSUser,@GPSPassWord,@FULLNAME,@ENNAME,@ADDRESS,@ENADDRESS,@POSTCODE,@OFFICEPHONE,@ORGANIZATIONCODE)";

                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strAdd, sqlParams);
                        }

                        #endregion

                    }
                    else if (headData.DbOperationType == DbOperationType.Update)
                    {

                        #region 修改

                        // On update, a null LOGO leaves the stored image in place instead of
                        // clearing it. Neither update branch can remove an existing logo.
                        if (headData.LOGO == null)
                        {
                            // 构建修改数据的字符串
                            StringBuilder strSql = new StringBuilder();
                            // This update leaves CREATEUSER, CREATETIME, ISDELETED, PARENTID,
                            // GPSUser and GPSPassWord unchanged. Soft deletion happens only
                            // through Delete.
                            strSql.Append("update [company] set ");
                            strSql.Append(" FAX = @FAX , ");
                            strSql.Append(" EMAIL = @EMAIL , ");
                            strSql.Append(" WEBSITEURL = @WEBSITEURL , ");
                            strSql.Append(" LICENSECODE = @LICENSECODE , ");
                            strSql.Append(" TAXCODE = @TAXCODE , ");
                            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
                            strSql.Append(" MODIFIEDTIME = @MODIFIEDTIME , ");
                            strSql.Append(" CODENAME = @CODENAME , ");
                            strSql.Append(" ISDISABLE = @ISDISABLE , ");
                            strSql.Append(" BILLRISES = @BILLRISES , ");
                            strSql.Append(" CHEQUEPAYABLE = @CHEQUEPAYABLE , ");
                            strSql.Append(" PRTHEADXML1 = @PRTHEADXML1 , ");
                            strSql.Append(" PRTHEADXML2 = @PRTHEADXML2 , ");
                            strSql.Append(" PRTHEADXML3 = @PRTHEADXML3 , ");
                            strSql.Append(" PRTHEADXML4 = @PRTHEADXML4 , ");
                            strSql.Append(" PRTHEADXML5 = @PRTHEADXML5 , ");
                            strSql.Append(" [NAME] = @NAME , ");
                            strSql.Append(" BANKSHEAD = @BANKSHEAD , ");

                            strSql.Append(" FULLNAME = @FULLNAME , ");
                            strSql.Append(" ENNAME = @ENNAME , ");
                            strSql.Append(" ADDRESS = @ADDRESS , ");
                            strSql.Append(" ENADDRESS = @ENADDRESS , ");
                            strSql.Append(" POSTCODE = @POSTCODE , ");
                            strSql.Append(" OFFICEPHONE = @OFFICEPHONE , ");
                            strSql.Append(" ORGANIZATIONCODE = @ORGANIZATIONCODE ");
                            // Only the row with this GID is changed. A GID that matches nothing
                            // updates zero rows and still reports success.
                            strSql.Append(" where GID=@GID  ");

                            SqlParameter[] sqlParams = new SqlParameter[]{
                                    new SqlParameter("@GID", SqlDbType.VarChar,36),
                                    new SqlParameter("@FAX", SqlDbType.VarChar, 50),
                                    new SqlParameter("@EMAIL", SqlDbType.VarChar, 100),
                                    new SqlParameter("@WEBSITEURL", SqlDbType.VarChar, 150),
                                    new SqlParameter("@LICENSECODE", SqlDbType.VarChar, 30),
                                    new SqlParameter("@TAXCODE", SqlDbType.VarChar, 30),
                                    new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
                                    new SqlParameter("@MODIFIEDTIME", SqlDbType.DateTime),
                                    new SqlParameter("@CODENAME", SqlDbType.VarChar,6),
                                    new SqlParameter("@ISDISABLE", SqlDbType.Bit,1),
                                    new SqlParameter("@BILLRISES", SqlDbType.VarChar, 60),
                                    new SqlParameter("@CHEQUEPAYABLE", SqlDbType.VarChar, 60),

                                    new SqlParameter("@PRTHEADXML1", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML2", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML3", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML4", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML5", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@NAME", SqlDbType.VarChar, 150),
                                    new SqlParameter("@BANKSHEAD", SqlDbType.VarChar, 3),
                                    new SqlParameter("@FULLNAME", SqlDbType.VarChar, 150),
                                    new SqlParameter("@ENNAME", SqlDbType.VarChar, 150),
                                    new SqlParameter("@ADDRESS", SqlDbType.VarChar, 100),
                                    new SqlParameter("@ENADDRESS", SqlDbType.VarChar, 100),
                                    new SqlParameter("@POSTCODE", SqlDbType.VarChar, 50),
                                    new SqlParameter("@OFFICEPHONE", SqlDbType.VarChar, 50),
                                    new SqlParameter("@ORGANIZATIONCODE", SqlDbType.VarChar, 50)
                            };
                            // These indexes follow the no-logo update array, where @ISDISABLE sits
                            // at 9 right after @CODENAME.
                            sqlParams[0].Value = headData.GID;
                            sqlParams[1].Value = headData.FAX;
                            sqlParams[2].Value = headData.EMAIL;
                            sqlParams[3].Value = headData.WEBSITEURL;
                            sqlParams[4].Value = headData.LICENSECODE;
                            sqlParams[5].Value = headData.TAXCODE;
                            sqlParams[6].Value = headData.MODIFIEDUSER;
                            sqlParams[7].Value = headData.MODIFIEDTIME;
                            sqlParams[8].Value = headData.CODENAME;
                            sqlParams[9].Value = headData.ISDISABLE;
                            sqlParams[10].Value = headData.BILLRISES;
                            sqlParams[11].Value = headData.CHEQUEPAYABLE;

                            sqlParams[12].Value = headData.PRTHEADXML1;
                            sqlParams[13].Value = headData.PRTHEADXML2;
                            sqlParams[14].Value = headData.PRTHEADXML3;
                            sqlParams[15].Value = headData.PRTHEADXML4;
                            sqlParams[16].Value = headData.PRTHEADXML5;
                            sqlParams[17].Value = headData.NAME;
                            sqlParams[18].Value = headData.BANKSHEAD;
                            sqlParams[19].Value = headData.FULLNAME;
                            sqlParams[20].Value = headData.ENNAME;
                            sqlParams[21].Value = headData.ADDRESS;
                            sqlParams[22].Value = headData.ENADDRESS;
                            sqlParams[23].Value = headData.POSTCODE;
                            sqlParams[24].Value = headData.OFFICEPHONE;
                            sqlParams[25].Value = headData.ORGANIZATIONCODE;

                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), sqlParams);

                        }
                        else
                        {
                            // 构建修改数据的字符串
                            StringBuilder strSql = new StringBuilder();
                            // Identical to the no-logo update except for the LOGO = @LOGO
                            // assignment.
                            strSql.Append("update [company] set ");
                            strSql.Append(" FAX = @FAX , ");
                            strSql.Append(" EMAIL = @EMAIL , ");
                            strSql.Append(" WEBSITEURL = @WEBSITEURL , ");
                            strSql.Append(" LICENSECODE = @LICENSECODE , ");
                            strSql.Append(" TAXCODE = @TAXCODE , ");
                            strSql.Append(" LOGO = @LOGO , ");
                            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
                            strSql.Append(" MODIFIEDTIME = @MODIFIEDTIME , ");
                            strSql.Append(" CODENAME = @CODENAME , ");
                            strSql.Append(" ISDISABLE = @ISDISABLE , ");
                            strSql.Append(" BILLRISES = @BILLRISES , ");
                            strSql.Append(" CHEQUEPAYABLE = @CHEQUEPAYABLE , ");
                            strSql.Append(" PRTHEADXML1 = @PRTHEADXML1 , ");
                            strSql.Append(" PRTHEADXML2 = @PRTHEADXML2 , ");
                            strSql.Append(" PRTHEADXML3 = @PRTHEADXML3 , ");
                            strSql.Append(" PRTHEADXML4 = @PRTHEADXML4 , ");
                            strSql.Append(" PRTHEADXML5 = @PRTHEADXML5 , ");
                            strSql.Append(" [NAME] = @NAME , ");
                            strSql.Append(" BANKSHEAD = @BANKSHEAD , ");

                            strSql.Append(" FULLNAME = @FULLNAME , ");
                            strSql.Append(" ENNAME = @ENNAME , ");
                            strSql.Append(" ADDRESS = @ADDRESS , ");
                            strSql.Append(" ENADDRESS = @ENADDRESS , ");
                            strSql.Append(" POSTCODE = @POSTCODE , ");
                            strSql.Append(" OFFICEPHONE = @OFFICEPHONE , ");
                            strSql.Append(" ORGANIZATIONCODE = @ORGANIZATIONCODE  ");
                            strSql.Append(" where GID=@GID  ");

                            // In this array @ISDISABLE is the last entry, at index 26, not placed
                            // after @CODENAME as in the other arrays. The assignments below follow
                            // that layout.
                            SqlParameter[] sqlParams = new SqlParameter[]{
                                    new SqlParameter("@GID", SqlDbType.VarChar,36),
                                    new SqlParameter("@FAX", SqlDbType.VarChar, 50),
                                    new SqlParameter("@EMAIL", SqlDbType.VarChar, 100),
                                    new SqlParameter("@WEBSITEURL", SqlDbType.VarChar, 150),
                                    new SqlParameter("@LICENSECODE", SqlDbType.VarChar, 30),
                                    new SqlParameter("@TAXCODE", SqlDbType.VarChar, 30),
                                    new SqlParameter("@LOGO", SqlDbType.Image),
                                    new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
                                    new SqlParameter("@MODIFIEDTIME", SqlDbType.DateTime),
                                    new SqlParameter("@CODENAME", SqlDbType.VarChar,6),
                                    new SqlParameter("@BILLRISES", SqlDbType.VarChar, 60),
                                    new SqlParameter("@CHEQUEPAYABLE", SqlDbType.VarChar, 60),

                                    new SqlParameter("@PRTHEADXML1", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML2", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML3", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML4", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@PRTHEADXML5", SqlDbType.VarChar, 1024),
                                    new SqlParameter("@NAME", SqlDbType.VarChar, 150),
                                    new SqlParameter("@BANKSHEAD", SqlDbType.VarChar, 3),
                                    new SqlParameter("@FULLNAME", SqlDbType.VarChar, 150),
                                    new SqlParameter("@ENNAME", SqlDbType.VarChar, 150),
                                    new SqlParameter("@ADDRESS", SqlDbType.VarChar, 100),
                                    new SqlParameter("@ENADDRESS", SqlDbType.VarChar, 100),
                                    new SqlParameter("@POSTCODE", SqlDbType.VarChar, 50),
                                    new SqlParameter("@OFFICEPHONE", SqlDbType.VarChar, 50),
                                    new SqlParameter("@ORGANIZATIONCODE", SqlDbType.VarChar, 50),
                                    new SqlParameter("@ISDISABLE", SqlDbType.Bit,1)
                            };
                            sqlParams[0].Value = headData.GID;
                            sqlParams[1].Value = headData.FAX;
                            sqlParams[2].Value = headData.EMAIL;
                            sqlParams[3].Value = headData.WEBSITEURL;
                            sqlParams[4].Value = headData.LICENSECODE;
                            sqlParams[5].Value = headData.TAXCODE;
                            sqlParams[6].Value = headData.LOGO;
                            // Index 26 is @ISDISABLE, the last array entry. The remaining
                            // assignments go in array order from 7.
                            sqlParams[26].Value = headData.ISDISABLE;
                            sqlParams[7].Value = headData.MODIFIEDUSER;
                            sqlParams[8].Value = headData.MODIFIEDTIME;
                            sqlParams[9].Value = headData.CODENAME;
                            sqlParams[10].Value = headData.BILLRISES;
                            sqlParams[11].Value = headData.CHEQUEPAYABLE;

                            sqlParams[12].Value = headData.PRTHEADXML1;
                            sqlParams[13].Value = headData.PRTHEADXML2;
                            sqlParams[14].Value = headData.PRTHEADXML3;
                            sqlParams[15].Value = headData.PRTHEADXML4;
                            sqlParams[16].Value = headData.PRTHEADXML5;
                            sqlParams[17].Value = headData.NAME;
                            sqlParams[18].Value = headData.BANKSHEAD;
                            sqlParams[19].Value = headData.FULLNAME;
                            sqlParams[20].Value = headData.ENNAME;
                            sqlParams[21].Value = headData.ADDRESS;
                            sqlParams[22].Value = headData.ENADDRESS;
                            sqlParams[23].Value = headData.POSTCODE;
                            sqlParams[24].Value = headData.OFFICEPHONE;
                            sqlParams[25].Value = headData.ORGANIZATIONCODE;

                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), sqlParams);
                        }

                        #endregion

                    }

                    // Control reaches the commit for Add, Update and any other operation type. For
                    // any other type no statement ran, yet the empty transaction commits and
                    // success is returned.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Any database error rolls back both inserts and updates. A generic message is
                    // returned, and the exception itself is discarded.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "操作错误，请重试！";
                    return dbResult;
                }
                finally
                {
                    // The finally runs on both paths, including the early return from the catch,
                    // so SqlHelper's connection is closed after every call.
                    SqlHelper.CloseConnection();
                }
            }

            // Success is reported after the commit, whether or not any row was actually inserted
            // or changed.
            dbResult.Success = true;
            dbResult.Message = "操作成功";

            return dbResult;
        }

        /// <summary>
        /// 删除作方式
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult Delete(MsCompanysEntity headData)
        {
            DBResult dbResult = new DBResult();

            // Quotes are doubled because the GID is pasted into SQL literals for the checks below;
            // for example, a'b becomes 'a''b'. A null GID becomes an empty string, which normally
            // matches no linked row.
            string strGID = (headData.GID ?? "").Replace("'", "''");

            T_ALL_DA all = new T_ALL_DA();
            string sql = "SELECT top 1 LINKID as CORPID from sys_bank where LINKID in ('" + strGID + "') group by LINKID";
            // The code treats a blank string from GetStrSQL as no linked row and anything else as
            // a hit. The top 1 and group by mean only existence matters.
            string strCount = all.GetStrSQL("CORPID", sql);
            // The first guard stops the delete while any sys_bank row has this company as its
            // LINKID.
            if (strCount.Trim() != "")
            {
                dbResult.Success = false;
                dbResult.Message = "企业拥有银行信息，请先删除！";
                return dbResult;
            }

            sql = "SELECT top 1 LINKID as CORPID from sys_dept where LINKID in ('" + strGID + "') group by LINKID";
            // The second guard does the same for sys_dept rows linked by LINKID.
            strCount = all.GetStrSQL("CORPID", sql);
            if (strCount.Trim() != "")
            {
                dbResult.Success = false;
                dbResult.Message = "企业拥有部门信息，请先删除！";
                return dbResult;
            }

            sql = "SELECT top 1 CORPID from VW_Settlement where CORPID in ('" + strGID + "') group by CORPID";
            // Business records are checked through VW_Settlement by CORPID. Any hit blocks the
            // delete and returns before the update.
            strCount = all.GetStrSQL("CORPID", sql);
            if (strCount.Trim() != "")
            {
                dbResult.Success = false;
                dbResult.Message = "企业拥有业务信息，请先删除！";
                return dbResult;
            }

            Database db = DatabaseFactory.CreateDatabase();

            // The guards above run before and outside this transaction. A linked row added between
            // the checks and the update is not seen.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();

                // 建立Transaction
                DbTransaction trans = conn.BeginTransaction();

                try
                {
                    // 构建修改数据的字符串
                    DbCommand cmd = db.GetSqlStringCommand("update [company] set ISDELETED=1 where GID=@GID");
                    // Here the GID is a real parameter and takes the unescaped value. The delete
                    // is soft: only ISDELETED becomes 1, so every read method in this class then
                    // skips the row while its other columns stay.
                    db.AddInParameter(cmd, "@GID", DbType.String, headData.GID ?? "");

                    // The command runs on the transaction's connection. The row count is ignored,
                    // so a GID that matches nothing still reports success.
                    db.ExecuteNonQuery(cmd, trans);

                    trans.Commit();

                }
                catch (Exception)
                {
                    // A failed update is rolled back and a generic message is returned. Disposing
                    // conn then closes the connection.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试";
                    return dbResult;
                }
            }

            // Success is reported once the soft-delete commits, after all three reference guards
            // have passed.
            dbResult.Success = true;
            dbResult.Message = "操作成功";

            return dbResult;
        }
    }
}
